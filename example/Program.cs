/*
 * Runs each part of the module once and prints what every call returns. A stream writer gets a
 * sink, gains a writer at SetStreamTimes, takes a header and two samples, and is closed. A file
 * writer gains its writer at FinishFileWriter, takes one sample and is closed. The sink inside the
 * file writer then opens, seeks and closes a temporary file, and a hash map takes 40 byte keys
 * before a rehash is forced. Sample times are in 100-nanosecond units, and durations are read back
 * in milliseconds.
 */
using System;
using System.IO;

// Records a few samples through a stream writer and a file writer, opens, seeks and closes a sink
// output, and keeps a few keys in the hash map, printing what each call returns.
internal static unsafe class Example {
	private static void Main() {
		byte* sample = stackalloc byte[4];
		byte* header = stackalloc byte[] { 0x30, 0x26, 0xB2, 0x75 };
		byte* headerCopy = stackalloc byte[16];
		int length = 0;

		Console.WriteLine("Stream writer");
		CStreamWriter stream;
		// Zeroes the struct and sets the enable byte at +66, so WriteStreamSample can record once
		// a writer exists.
		Module1.ConstructStreamWriter(&stream);
		Console.WriteLine($"  SetStreamSink: {Module1.SetStreamSink(&stream, null, 0)}");
		// No writer exists yet, so this fails; printing it as hex shows the failure code.
		Console.WriteLine($"  GetStreamHeader before a writer: 0x{Module1.GetStreamHeader(&stream, headerCopy, &length, 0):X8}");
		Console.WriteLine($"  SetStreamTimes: {Module1.SetStreamTimes(&stream)}");
		Console.WriteLine($"  SetStreamHeader: {Module1.SetStreamHeader(&stream, header, 4, 0)}");
		Console.WriteLine($"  GetStreamHeader: {Module1.GetStreamHeader(&stream, headerCopy, &length, 0)}, {length} bytes, first 0x{headerCopy[0]:X2}");
		// Runs from 10000000 to 10400000 ticks, so GetStreamDuration later reports 1040 ms.
		Console.WriteLine($"  WriteStreamSample 1 s to 1.04 s: {Module1.WriteStreamSample(&stream, 1, 10000000, 10400000, sample, 4, 1, 0)}");
		// Ends at 0.5 s, before the first sample's 1.04 s, so the count rises to 2 and the
		// duration stays 1040.
		Console.WriteLine($"  WriteStreamSample at 0.5 s, no duration: {Module1.WriteStreamSample(&stream, 1, 5000000, 5000000, sample, 4, 0, 0)}");
		// Reads the sample count at +56 of the stream writer directly.
		Console.WriteLine($"  samples counted: {*(int*)((byte*)&stream + 56)}, recorded up to {Module1.GetStreamDuration(&stream)} ms");
		Console.WriteLine($"  SetStreamTimes: {Module1.SetStreamTimes(&stream)}");
		Console.WriteLine($"  CloseStreams: {Module1.CloseStreams(&stream)}");

		Console.WriteLine("File writer");
		CFileWriter file;
		Module1.ConstructFileWriter(&file);
		// Creates the writer over the sink at +52; a sample written before this call would not be
		// counted.
		Console.WriteLine($"  FinishFileWriter: {Module1.FinishFileWriter(&file)}");
		// Ends at 25000000 ticks, so the count becomes 1 and the duration 2500 ms.
		Console.WriteLine($"  WriteFileSample 2 s to 2.5 s: {Module1.WriteFileSample(&file, 1, 20000000, 25000000, sample, 4, 1, 0)}");
		Console.WriteLine($"  samples counted: {*(int*)((byte*)&file + 68)}, recorded up to {Module1.GetFileDuration(&file)} ms");
		Console.WriteLine($"  FinishFileWriter: {Module1.FinishFileWriter(&file)}");
		Console.WriteLine($"  CloseFileStreams: {Module1.CloseFileStreams(&file)}");

		Console.WriteLine("File writer sink");
		string path = Path.Combine(Path.GetTempPath(), "example-output-0.asf");
		// The file writer embeds its CFileWriterSink at +52, so this address is the sink itself.
		CFileWriterSink* sink = (CFileWriterSink*)((byte*)&file + 52);
		// OpenOutput takes a NUL-terminated ANSI name, so a terminator is appended and the bytes
		// are pinned for the call.
		fixed (byte* name = System.Text.Encoding.ASCII.GetBytes(path + "\0"))
		{
			// Any output id other than 1 keeps its handle at +8, and this seek and close read that
			// slot.
			Console.WriteLine($"  OpenOutput {path}: {Module1.OpenOutput(sink, 0, (sbyte*)name)}");
		}
		Console.WriteLine($"  SeekOutput to 1024: {Module1.SeekOutput(sink, 0, 1024)}");
		// A negative offset is refused, so this prints False.
		Console.WriteLine($"  SeekOutput to -1: {Module1.SeekOutput(sink, 0, -1)}");
		Console.WriteLine($"  CloseOutput: {Module1.CloseOutput(sink, 0)}");
		File.Delete(path);

		Console.WriteLine("Hash map");
		ATL.AtlHashTable map;
		// Builds a map with 17 bins and the load factors 0.75, 0.25 and 2.25, the same arguments
		// the tests use.
		Module1.ConstructHashTable(&map, 17, 0.75f, 0.25f, 2.25f, 10);
		for (int i = 0; i < 40; i++)
		{
			// The byte wraps past 255, but the 40 keys stay distinct: 0 through 252 in steps of 7,
			// then 3, 10 and 17.
			byte key = (byte)(i * 7);
			uint hash = Module1.GetElementHash(&key);
			// The bin index uses the bin count read at +8 at the time of the call, because a
			// rehash can change it between calls.
			Module1.GetOrCreateNode(&map, key, hash % *(uint*)((byte*)&map + 8), hash);
		}
		// Prints 40 nodes in 53 bins: the 39th node passes 17 × 2.25 = 38.25, and the rehash picks
		// the first prime at or above 39 / 0.75 = 52.
		Console.WriteLine($"  GetOrCreateNode for 40 keys: {*(int*)((byte*)&map + 4)} nodes in {*(int*)((byte*)&map + 8)} bins");
		// Passing true rehashes now, with bins sized by PickBinCount: 40 / 0.75 rounds up to 54,
		// and the first prime from 54 is 59.
		Module1.SetLoadFactors(&map, 0.75f, 0.5f, 0.75f, true);
		Console.WriteLine($"  SetLoadFactors 0.75 / 0.5 / 0.75, rehash now: {*(int*)((byte*)&map + 8)} bins");
	}
}
