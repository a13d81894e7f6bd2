/*
 * Checks the small helpers: checked 32-bit multiply and add, byte-wise GUID comparison, the cap on
 * ASF stream numbers, releasing a lock, and turning a method's metadata token into a callable
 * function pointer.
 */
using Xunit;

public unsafe class HelperTests {
	private const int E_INVALIDARG = -2147024809;

	[Fact]
	public void CheckedArithmeticLeavesTheResultOnOverflow() {
		uint result = 7;
		Assert.Equal(0, Module1.MultiplyUInt32Checked(&result, 6, 9));
		Assert.Equal(54u, result);
		// 65536 × 65536 is 2^32, one past the uint range, so the call returns E_INVALIDARG and
		// result keeps 54.
		Assert.Equal(E_INVALIDARG, Module1.MultiplyUInt32Checked(&result, 65536, 65536));
		Assert.Equal(0, Module1.AddUInt32Checked(&result, uint.MaxValue - 1, 1));
		Assert.Equal(uint.MaxValue, result);
		// MaxValue + 1 wraps, so the call fails and result keeps its earlier value.
		Assert.Equal(E_INVALIDARG, Module1.AddUInt32Checked(&result, uint.MaxValue, 1));
		Assert.Equal(uint.MaxValue, result);
	}

	[Fact]
	public void GuidsAreEqualOnlyWhenEveryByteIs() {
		byte* one = stackalloc byte[16];
		byte* other = stackalloc byte[16];
		for (int i = 0; i < 16; i++)
		{
			one[i] = other[i] = (byte)(i * 17);
		}
		Assert.Equal(1, Module1.IsEqualGUID((_GUID*)one, (_GUID*)other));
		// Changing only the last bit of the last byte is enough to make the GUIDs unequal.
		other[15] ^= 1;
		Assert.Equal(0, Module1.IsEqualGUID((_GUID*)one, (_GUID*)other));
		Assert.Equal(0, Module1.AreGuidsEqual((_GUID*)one, (_GUID*)other));
	}

	[Fact]
	public void StreamNumbersAbove126AreStoredAsZero() {
		VMSASFAttribute attribute;
		ushort* number = (ushort*)((byte*)&attribute + 32);
		Module1.SetStreamNumber(&attribute, 126);
		Assert.Equal(126, *number);
		// 127 is above the allowed range, so the number at +32 is stored as 0.
		Module1.SetStreamNumber(&attribute, 127);
		Assert.Equal(0, *number);
	}

	[Fact]
	public void DeleteLockReleasesTheLock() {
		ATL.CComCriticalSection section;
		*(int*)&section = 1;
		// The first int of the section goes from 1 to 0.
		Assert.Equal(0, Module1.DeleteLock(&section));
		Assert.Equal(0, *(int*)&section);
	}

	[Fact]
	public void MethodTokenResolvesToACallableMethod() {
		int token = typeof(Module1).GetMethod(nameof(Module1.CanRunNativeInit), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).MetadataToken;
		// The token passes through as a pointer, and the method it resolves to is called directly.
		var method = (delegate*<bool>)Module1.ResolveMethodPointer((delegate*<void*>)token);
		Assert.True(method());
	}
}
