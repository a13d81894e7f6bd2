/*
 * Checks the stream and file writers through their raw fields: the writer pointer at +48 and the
 * sample counts. A writer exists only after SetStreamTimes or FinishFileWriter. A sample counts
 * only while the writer is enabled, a writer exists and the start is not negative. The reported
 * value is the furthest sample end in milliseconds, and it stops changing once the streams are
 * closed.
 */
using Xunit;

public unsafe class WriterTests {
	private const int E_FAIL = -2147467259;

	private static readonly byte* Data = (byte*)System.Runtime.InteropServices.Marshal.AllocHGlobal(4);

	/// <summary>
	/// Both writer structs keep their writer pointer at +48.
	/// </summary>
	private static VMSASFWriter* Writer(void* t) => *(VMSASFWriter**)((byte*)t + 48);

	private static int Count(CStreamWriter* t) => *(int*)((byte*)t + 56);

	[Fact]
	public void StreamWriterRecordsSamples() {
		CStreamWriter stream;
		Module1.ConstructStreamWriter(&stream);
		// The sink address is only compared, never read through.
		var sink = (VMSASFWriterSink*)0x1234;
		byte* header = stackalloc byte[] { 1, 2, 3 };
		byte* copy = stackalloc byte[8];
		int length = 0;
		Assert.Equal(0, Module1.SetStreamSink(&stream, sink, 0));
		Assert.Equal(E_FAIL, Module1.GetStreamHeader(&stream, copy, &length, 0));
		// Without a writer, both header calls return E_FAIL.
		Assert.Equal(E_FAIL, Module1.SetStreamHeader(&stream, header, 3, 0));

		// This creates writer 0 over the sink stored for index 0.
		Assert.Equal(0, Module1.SetStreamTimes(&stream));
		Assert.True(Writer(&stream) != null);
		// The ASF writer keeps the sink it was given first.
		Assert.True(*(VMSASFWriterSink**)Writer(&stream) == sink);
		Assert.Equal(0, Module1.SetStreamHeader(&stream, header, 3, 0));
		Assert.Equal(0, Module1.GetStreamHeader(&stream, copy, &length, 0));
		Assert.Equal(3, length);
		Assert.Equal(new byte[] { 1, 2, 3 }, new[] { copy[0], copy[1], copy[2] });

		Module1.WriteStreamSample(&stream, 1, 10000000, 10400000, Data, 4, 1, 0);
		Module1.WriteStreamSample(&stream, 1, 5000000, 5000000, Data, 4, 0, 0);
		Assert.Equal(2, Count(&stream));
		// 10400000 ticks of 100 ns is 1040 ms, and the second sample ends earlier, so the value
		// stays 1040.
		Assert.Equal(1040u, Module1.GetWriterValue(Writer(&stream)));
		Assert.Equal(0, Module1.SetStreamTimes(&stream));

		Assert.Equal(0, Module1.CloseStreams(&stream));
		Module1.WriteStreamSample(&stream, 1, 20000000, 20400000, Data, 4, 1, 0);
		// After CloseStreams, a later sample no longer moves the value.
		Assert.Equal(1040u, Module1.GetWriterValue(Writer(&stream)));
	}

	[Fact]
	public void WriteStreamSampleWritesOnlyWhenEnabledWithAWriterAndAStart() {
		CStreamWriter stream;
		Module1.ConstructStreamWriter(&stream);
		Module1.WriteStreamSample(&stream, 1, 10000000, 10400000, Data, 4, 1, 0);
		// No writer exists yet, so nothing is counted.
		Assert.Equal(0, Count(&stream));

		Module1.SetStreamTimes(&stream);
		// A negative start is dropped.
		Module1.WriteStreamSample(&stream, 1, -10000, 10400000, Data, 4, 1, 0);
		Assert.Equal(0, Count(&stream));
		*((byte*)&stream + 66) = 0;
		Module1.WriteStreamSample(&stream, 1, 10000000, 10400000, Data, 4, 1, 0);
		Assert.Equal(0, Count(&stream));
		Assert.Equal(0u, Module1.GetWriterValue(Writer(&stream)));

		*((byte*)&stream + 66) = 1;
		// 20000 ticks is 2 ms; a sample whose start equals its end still counts and sets the value
		// to 2.
		Module1.WriteStreamSample(&stream, 1, 20000, 20000, Data, 4, 1, 0);
		Assert.Equal(1, Count(&stream));
		Assert.Equal(2u, Module1.GetWriterValue(Writer(&stream)));
	}

	[Fact]
	public void FileWriterRecordsSamplesOverItsOwnSink() {
		CFileWriter file;
		Module1.ConstructFileWriter(&file);
		Module1.WriteFileSample(&file, 1, 10000000, 10400000, Data, 4, 1, 0);
		Assert.Equal(0, *(int*)((byte*)&file + 68));

		Assert.Equal(0, Module1.FinishFileWriter(&file));
		// The new writer's first field is the file writer's own sink at +52.
		Assert.True(*(void**)Writer(&file) == (byte*)&file + 52);
		Module1.WriteFileSample(&file, 1, 10000000, 10400000, Data, 4, 1, 0);
		// A start of -1 is dropped, so the count stays at 1.
		Module1.WriteFileSample(&file, 1, -1, 0, Data, 4, 1, 0);
		Assert.Equal(1, *(int*)((byte*)&file + 68));
		Assert.Equal(1040u, Module1.GetFileDuration(&file));
		Assert.Equal(0, Module1.FinishFileWriter(&file));

		Assert.Equal(0, Module1.CloseFileStreams(&file));
		Module1.WriteFileSample(&file, 1, 20000000, 20400000, Data, 4, 1, 0);
		// Once CloseFileStreams has run, the duration stays at 1040.
		Assert.Equal(1040u, Module1.GetFileDuration(&file));
	}
}
