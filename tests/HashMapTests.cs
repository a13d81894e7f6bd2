/*
 * Tests the ATL-style hash map by reading its fields at their raw offsets. Insert finds the bin
 * the same way the example program does, and Remove unlinks a node from its chain before handing
 * it to FreeNode. Together they check growth and shrinkage of the bin count, chain membership, the
 * release of plex blocks once the map is empty, and how locking holds off a rehash until
 * SetLoadFactors asks for one.
 */
using Xunit;
using CNode = ATL.AtlHashTable.CNode;

public unsafe class HashMapTests {
	private static int Field(ATL.AtlHashTable* map, int offset) => *(int*)((byte*)map + offset);

	private static CNode** Bins(ATL.AtlHashTable* map) => *(CNode***)map;

	private static CNode* Next(CNode* node) => *(CNode**)((byte*)node + 8);

	/// <summary>
	/// The bin is the hash modulo the current bin count at +8, so it has to be read again on every
	/// insert.
	/// </summary>
	private static CNode* Insert(ATL.AtlHashTable* map, byte key) {
		uint hash = Module1.GetElementHash(&key);
		return Module1.GetOrCreateNode(map, key, hash % (uint)Field(map, 8), hash);
	}

	// Takes the node out of its bin before it is freed, as a removal does.
	private static void Remove(ATL.AtlHashTable* map, CNode* node) {
		// Starts at the bin slot and walks the next pointers at +8 until it reaches the link that
		// points at the node.
		CNode** link = Bins(map) + Module1.GetNodeHash(node) % (uint)Field(map, 8);
		while (*link != node)
		{
			link = (CNode**)((byte*)*link + 8);
		}
		*link = Next(node);
		Module1.FreeNode(map, node);
	}

	private static ATL.AtlHashTable Construct() {
		ATL.AtlHashTable map;
		Module1.ConstructHashTable(&map, 17, 0.75f, 0.25f, 2.25f, 10);
		return map;
	}

	[Fact]
	public void NodesGrowTheBinsAndSitInTheChainOfTheirHash() {
		ATL.AtlHashTable map = Construct();
		// Construction allocates no bins; they are created with the first node.
		Assert.True(Bins(&map) == null);
		for (int i = 0; i < 60; i++)
		{
			Insert(&map, (byte)(i * 3));
		}
		Assert.Equal(60, Field(&map, 4));
		// The 39th node passes 17 × 2.25, and the map rehashes to the first prime at or above 39 /
		// 0.75 = 52, which is 53.
		Assert.Equal(53, Field(&map, 8));
		// The high threshold is 53 × 2.25 = 119.25 rounded down, so 60 nodes cause no further
		// growth.
		Assert.Equal(119, Field(&map, 24));
		int found = 0;
		for (uint bin = 0; bin < 53; bin++)
		{
			for (CNode* node = Bins(&map)[bin]; node != null; node = Next(node), found++)
			{
				byte key = *(byte*)node;
				Assert.Equal(0, key % 3);
				// The hash of a byte key equals the key, so each node's bin is key mod 53.
				Assert.Equal(key, Module1.GetNodeHash(node));
				Assert.Equal(bin, key % 53u);
			}
		}
		Assert.Equal(60, found);
	}

	[Fact]
	public void FreeingShrinksTheBinsAndAnEmptyMapDropsItsBlocks() {
		ATL.AtlHashTable map = Construct();
		var nodes = new System.Collections.Generic.List<System.IntPtr>();
		for (int i = 0; i < 200; i++)
		{
			nodes.Add((System.IntPtr)Insert(&map, (byte)i));
		}
		// The 120th node passes 119 and rehashes to 120 / 0.75 = 160, whose next prime is 163.
		Assert.Equal(163, Field(&map, 8));
		Assert.True(Field(&map, 40) != 0);
		for (int i = 0; i < 160; i++)
		{
			Remove(&map, (CNode*)nodes[i]);
		}
		// 40 nodes remain, which is not below 163 × 0.25 = 40.75 rounded down to 40.
		Assert.Equal(163, Field(&map, 8));
		Remove(&map, (CNode*)nodes[160]);
		// With 39 nodes left, the map shrinks to the prime at or above 52, which is 53.
		Assert.Equal(53, Field(&map, 8));
		for (int i = 161; i < 200; i++)
		{
			Remove(&map, (CNode*)nodes[i]);
		}
		Assert.Equal(0, Field(&map, 4));
		// Once the last node is freed, the plex chain at +40 and the free list at +44 are both
		// emptied.
		Assert.Equal(0, Field(&map, 40));
		Assert.Equal(0, Field(&map, 44));
	}

	[Fact]
	public void LockedMapKeepsItsBinsUntilSetLoadFactorsRehashes() {
		ATL.AtlHashTable map = Construct();
		// With the map locked, NewNode's IsLocked check skips every rehash, so 60 nodes stay in 17
		// bins.
		Module1.DisableAutoRehash(&map);
		for (int i = 0; i < 60; i++)
		{
			Insert(&map, (byte)i);
		}
		Module1.EnableAutoRehash(&map);
		// Unlocking alone does not rehash.
		Assert.Equal(17, Field(&map, 8));

		Module1.SetLoadFactors(&map, 0.75f, 0.25f, 2.25f, false);
		Assert.Equal(17, Field(&map, 8));
		// Rehashing now gives 60 / 0.75 = 80, whose next prime is 83.
		Module1.SetLoadFactors(&map, 0.75f, 0.25f, 2.25f, true);
		Assert.Equal(83, Field(&map, 8));
		Module1.SetLoadFactors(&map, 0.75f, 0.5f, 1f, true);
		// The optimal load is unchanged, so the bin count stays the same and Rehash returns early.
		Assert.Equal(83, Field(&map, 8));
		Module1.SetLoadFactors(&map, 0.5f, 0.75f, 1f, true);
		// An optimal load of 0.5 gives 120, whose next prime is 127.
		Assert.Equal(127, Field(&map, 8));
	}
}
