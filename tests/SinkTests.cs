/*
 * Drives CFileWriterSink against real files. The handles it stores are read as file descriptors,
 * and their offsets and open state are checked through /proc/self/fdinfo. Output 1 keeps its
 * handle at +12 and every other output at +8. Opening into a missing directory fails, and a
 * negative seek fails.
 */
using System.IO;
using System.Text;
using Xunit;

public unsafe class SinkTests {
	private static bool Open(CFileWriterSink* sink, int outputId, string path) {
		fixed (byte* name = Encoding.ASCII.GetBytes(path + "\0"))
		{
			return Module1.OpenOutput(sink, outputId, (sbyte*)name);
		}
	}

	private static int Descriptor(CFileWriterSink* sink, int offset) => *(int*)((byte*)sink + offset);

	/// <summary>
	/// The first line of a descriptor's fdinfo is its position, shown as "pos:" followed by a tab
	/// and the offset.
	/// </summary>
	private static string Position(int fd) => File.ReadAllLines($"/proc/self/fdinfo/{fd}")[0];

	[Fact]
	public void OpensSeeksAndClosesEachOutput() {
		var sink = new CFileWriterSink();
		string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
		// On a sink that has never been opened, both seek and close report success.
		Assert.True(Module1.SeekOutput(&sink, 0, 10));
		Assert.True(Module1.CloseOutput(&sink, 1));

		Assert.True(Open(&sink, 0, Path.Combine(dir, "video.asf")));
		Assert.True(Open(&sink, 1, Path.Combine(dir, "audio.asf")));
		Assert.True(File.Exists(Path.Combine(dir, "video.asf")) && File.Exists(Path.Combine(dir, "audio.asf")));
		// Output 0's descriptor is at +8 and output 1's at +12.
		int video = Descriptor(&sink, 8), audio = Descriptor(&sink, 12);
		Assert.True(Module1.SeekOutput(&sink, 0, 100));
		Assert.True(Module1.SeekOutput(&sink, 1, 200));
		Assert.Equal("pos:\t100", Position(video));
		Assert.Equal("pos:\t200", Position(audio));

		Assert.True(Module1.CloseOutput(&sink, 0));
		Assert.True(Module1.CloseOutput(&sink, 1));
		// After closing, neither descriptor has an fdinfo entry.
		Assert.False(File.Exists($"/proc/self/fdinfo/{video}") || File.Exists($"/proc/self/fdinfo/{audio}"));
		Directory.Delete(dir, true);
	}

	[Fact]
	public void FailedSeekAndFailedOpenReturnFalse() {
		var sink = new CFileWriterSink();
		string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Assert.False(Open(&sink, 0, Path.Combine(path, "missing", "video.asf")));
		// A failed open leaves the slot untouched, still at 0.
		Assert.Equal(0, Descriptor(&sink, 8));

		// Output 2 is not 1, so it shares the +8 slot.
		Assert.True(Open(&sink, 2, path));
		Assert.False(Module1.SeekOutput(&sink, 2, -1));
		Assert.True(Module1.CloseOutput(&sink, 2));
		File.Delete(path);
	}
}
