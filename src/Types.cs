using System.Runtime.InteropServices;

// Native types the module only points at. Layouts are read off the code that uses them; a size is
// given only where managed code allocates, embeds or passes one by value.

internal static class ThisAssembly {
	/// <summary>
	/// The native half of the module, libProgramNative.so beside the assemblies.
	/// </summary>
	internal const string Native = "ProgramNative";
}

internal enum __enative_startup_state {
	NotStarted,
	Starting,
	Done
}

/// <summary>
/// A GC handle kept as a 4-byte int.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HandleSlot { }

/// <summary>
/// Writer i at +48+4i, sink i at +52+4i, sample count +56, enable byte +66.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 68)]
internal struct CStreamWriter { }

/// <summary>
/// Writer at +48, its own CFileWriterSink at +52, sample count +68, enable byte +78.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 80)]
internal struct CFileWriter { }

/// <summary>
/// Output 1's handle at +12, every other output's at +8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct CFileWriterSink { }

/// <summary>
/// Storage for the native ASF writer; 64 bytes hold the stand-in's state.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct VMSASFWriter { }

internal struct VMSASFWriterSink { }

internal struct VMSASFLogger { }

internal struct VMSASFAttributeManager { }

/// <summary>
/// The stream number is at +32.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 34)]
internal struct VMSASFAttribute { }

internal struct VMSASFStreamConfigurationData { }

internal struct VMSASFAudioStreamConfigurationData { }

internal struct VMSASFVideoStreamConfigurationData { }

internal struct tagBITMAPINFOHEADER { }

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _GUID { }

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _GUID_ASF { }

internal struct _SYSTEMTIME { }

internal struct _FILETIME { }

internal struct _LARGE_INTEGER { }

internal struct _SECURITY_ATTRIBUTES { }

internal struct _OVERLAPPED { }

internal struct _EXCEPTION_POINTERS { }

internal struct _s__ThrowInfo { }

internal struct CException { }

[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct _RTL_CRITICAL_SECTION { }

namespace CrtImplementationDetails {
	/// <summary>
	/// Holds the GC handle of the current stage message at +0.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct LanguageSupport { }

	internal static class Progress {
		internal enum State {
			NotStarted,
			Started,
			Finished
		}
	}

	/// <summary>
	/// Its Module is this module.
	/// </summary>
	internal class ThisModule { }
}

namespace std {
	internal struct StdNode { }

	internal struct StdBuffer { }

	internal struct exception { }
}

namespace ATL {
	/// <summary>
	/// Bins +0, count +4, bin count +8, optimal/low/high load +12/+16/+20, high and low thresholds
	/// +24/+28, lock count +32, block size +36, plex chain +40, free list +44.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 48)]
	internal struct AtlHashTable {
		/// <summary>
		/// Key byte +0 (a 4-byte value at +4), next +8, hash +12.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 16)]
		internal struct CNode { }

		[StructLayout(LayoutKind.Sequential, Size = 8)]
		internal struct CPair { }
	}

	/// <summary>
	/// A next pointer, the block's data after it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct CAtlPlex { }

	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct CComCriticalSection { }

	internal struct CAtlReleaseManagedClassFactories { }

	internal struct PointerBox { }

	internal struct AtlStringBuffer { }

	internal struct IAtlStringMgr { }
}
