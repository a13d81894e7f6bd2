/*
 * Declares the native entry points that Module1 calls, plus three small managed helpers for load
 * failures and unload registration. Most declarations bind by name into the ThisAssembly.Native
 * library through DllImport, each with the calling convention its native side expects: Cdecl for
 * free functions such as malloc and memcpy, StdCall for Win32 style routines such as Sleep and
 * CreateFileA, and ThisCall for member functions whose first pointer argument is the object. Every
 * DllImport here sets SetLastError, so the runtime saves the thread's last error after each call
 * for Marshal.GetLastWin32Error. A few declarations carry only MethodImpl(Unmanaged | PreserveSig)
 * and no DllImport. The methods in src/Module1Methods.cs drive these declarations: ASF writer
 * calls for samples, durations and closing, file handle calls for sink outputs, pointer encoding
 * for the exit lists, and the throw helpers on load failure.
 */
using System;
using System.Configuration.Assemblies;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;
using System.Security.Principal;

internal partial class Module1 {
	/// <summary>
	/// Returns a raw pointer. It has no DllImport, only MethodImpl Unmanaged and PreserveSig, and
	/// PreserveSig keeps the signature exactly as written with no HRESULT translation.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void* _getFiberPtrId();

	/// <summary>
	/// Takes a single int code; with Cdecl the managed caller clears the argument from the stack
	/// after the call returns.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void _amsg_exit(
		int _0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void __security_init_cookie();

	/// <summary>
	/// Has the StdCall shape of the Win32 Sleep, whose uint argument is a wait in milliseconds; the
	/// calling thread blocks for that time.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void Sleep(
		uint _0);

	/// <summary>
	/// Always throws a plain System.Exception carrying the message and the inner exception, so
	/// callers such as InitializeModule never continue past the call; a null innerException just
	/// gives an exception with no inner one.
	/// </summary>
	public static void ThrowModuleLoadException(
		string message,
		System.Exception innerException) {
		throw new Exception(message, innerException);
	}

	/// <summary>
	/// Same as the overload above but with no inner exception; InitializeModule itself always uses
	/// the two-argument form, passing null when it has nothing to wrap.
	/// </summary>
	public static void ThrowModuleLoadException(
		string message) {
		throw new Exception(message);
	}

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void RunNativeStartup();

	/// <summary>
	/// Array.FindAll drops null entries before the AggregateException is built. With
	/// cleanupException null the aggregate holds only innerException. With both null, as when
	/// CleanupAfterLoadFailure ran with a null innerException and its cleanup threw a wrapped
	/// non-Exception object, the aggregate holds no inner exceptions at all.
	/// </summary>
	public static void ThrowNestedModuleLoadException(
		System.Exception innerException,
		System.Exception cleanupException) {
		throw new AggregateException("The C++ module failed to load, and the cleanup after the failure failed too.\n", Array.FindAll(new[] { innerException, cleanupException }, e => e != null));
	}

	/// <summary>
	/// Subscribes the same handler to both DomainUnload and ProcessExit, so it can be invoked
	/// twice; OnAppDomainUnload guards against that with ExitOnce. Nothing here unsubscribes, so
	/// each call adds the handler to both events again.
	/// </summary>
	public static void RegisterModuleUninitializer(
		System.EventHandler handler) {
		AppDomain.CurrentDomain.DomainUnload += handler;
		AppDomain.CurrentDomain.ProcessExit += handler;
	}

	/// <summary>
	/// OnExitCallback calls this only while OwnsNativeStartup is set, and before it resets the
	/// native startup state.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void _cexit();

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void terminate();

	/// <summary>
	/// _initatexit_m and _initatexit_app_domain pass the address of each new exit list through
	/// this. Their begin and end fields therefore hold encoded values, not the raw HGlobal address,
	/// and _decode_pointer is the matching reverse call.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void* _encode_pointer(
		void* _0);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void* _decode_pointer(
		void* _0);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void* _encoded_null();

	/// <summary>
	/// ThisCall hands the first pointer to the native member function as its object, so it must be
	/// the address of a constructed object of that type; the same holds for every ThisCall
	/// declaration below.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void DestroyStdNode(
		std.StdNode* _0);

	/// <summary>
	/// The @ prefix lets the C# keyword serve as the method name. This overload takes a uint byte
	/// count, while the managed overload in Module1Methods takes an address and returns it without
	/// allocating.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void* @new(
		uint _0);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void delete(
		void* _0);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void DeleteArray(
		void* _0);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe std.exception* CopyException(
		std.exception* _0,
		std.exception* _1);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void DestroyException(
		std.exception* _0);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int __FrameUnwindFilter(
		_EXCEPTION_POINTERS* _0);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static int _purecall();

	/// <summary>
	/// FreePlexChain releases every plex block through this, so those blocks must come from the
	/// matching C allocator.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void free(
		void* _0);

	/// <summary>
	/// The size is a uint, so a request is limited to 32 bits; MultiplyUInt32Checked and
	/// AddUInt32Checked in Module1Methods report products and sums that would not fit that range.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void* malloc(
		uint _0);

	/// <summary>
	/// Follows the C library: fills _2 bytes with the low byte of _1 and returns the destination
	/// pointer.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void* memset(
		void* _0,
		int _1,
		uint _2);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void DeleteException(
		CException* _0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void* AllocateMemory(
		uint _0);

	/// <summary>
	/// ThrowHResult calls this for the code -2147024882 and AfxThrowOleException for every other
	/// code. These two are the failure paths of the hash table helpers in GetOrCreateNode and
	/// FreeNode.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void AfxThrowMemoryException();

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void AfxThrowOleException(
		int _0);

	/// <summary>
	/// Returns an int that is nonzero on success, following the Win32 BOOL convention, and writes
	/// its result into the _FILETIME the second pointer names.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int SystemTimeToFileTime(
		_SYSTEMTIME* _0,
		_FILETIME* _1);

	/// <summary>
	/// Fills the structure the pointer names; the caller owns that memory.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void GetLocalTime(
		_SYSTEMTIME* _0);

	/// <summary>
	/// CloseStreams and CloseFileStreams call this on the writer held at offset 48 of their
	/// objects. PreserveSig keeps the int status as a plain return value instead of turning a
	/// failure into an exception.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int CloseAsfWriter(
		VMSASFWriter* _0);

	/// <summary>
	/// The ulong duration reaches here from GetStreamDuration through SetStreamTimes, or from
	/// GetFileDuration through FinishFileWriter.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int SetWriterDuration(
		VMSASFWriter* _0,
		ulong _1);

	/// <summary>
	/// The final bool is marshaled as a single byte (U1), matching a one-byte native bool rather
	/// than the four-byte default used for Win32 BOOL.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int InitializeAsfWriter(
		VMSASFWriter* _0,
		VMSASFWriterSink* _1,
		VMSASFLogger* _2,
		_GUID_ASF _3,
		int _4,
		uint _5,
		ushort _6,
		uint _7,
		uint _8,
		[MarshalAs(UnmanagedType.U1)] 
		bool _9);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int ConfigureWriterStream(
		VMSASFWriter* _0,
		uint _1,
		ushort _2,
		uint* _3);

	/// <summary>
	/// With ThisCall, the pointer passed is the object being constructed, so the caller provides
	/// its storage.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe VMSASFWriter* ConstructAsfWriter(
		VMSASFWriter* _0);

	/// <summary>
	/// Fills the _GUID the pointer names; the int result is an RPC status, where 0 means success.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int UuidCreate(
		_GUID* _0);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe uint GetWriterValue(
		VMSASFWriter* _0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void DestroyVideoStreamConfig(
		VMSASFVideoStreamConfigurationData* _0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe VMSASFVideoStreamConfigurationData* ConstructVideoStreamConfig(
		VMSASFVideoStreamConfigurationData* _0,
		tagBITMAPINFOHEADER* _1,
		uint _2,
		uint _3,
		uint _4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe VMSASFAttributeManager* GetAttributeManager(
		VMSASFWriter* _0);

	/// <summary>
	/// The return is marshaled from one byte (U1), so any nonzero native byte reads as true.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public extern static unsafe bool AddAttribute(
		VMSASFAttributeManager* _0,
		VMSASFAttribute* _1);

	/// <summary>
	/// Overload that takes a char pointer; the other ConstructStdBuffer takes a pointer to another
	/// StdBuffer. Both take the buffer being built as the ThisCall object.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe std.StdBuffer* ConstructStdBuffer(
		std.StdBuffer* _0,
		char* _1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int AddStream(
		VMSASFWriter* _0,
		VMSASFStreamConfigurationData* _1,
		uint* _2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void DestroyAudioStreamConfig(
		VMSASFAudioStreamConfigurationData* _0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe VMSASFAudioStreamConfigurationData* ConstructAudioStreamConfig(
		VMSASFAudioStreamConfigurationData* _0,
		ushort _1,
		ushort _2,
		uint _3,
		uint _4,
		ushort _5,
		ushort _6,
		ushort _7,
		byte* _8,
		uint _9);

	/// <summary>
	/// IsEqualGUID compares sizeof(_GUID) bytes with this and treats only a zero result as equal.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int memcmp(
		void* _0,
		void* _1,
		uint _2);

	/// <summary>
	/// WriteStreamSample and WriteFileSample pass tStart divided by 10000 as the first uint time
	/// and tEnd minus tStart, undivided, as the second. For tStart 20000000 and tEnd 20400000 these
	/// are 2000 and 400000, and a zero span is sent as uint.MaxValue.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int WriteSample(
		VMSASFWriter* _0,
		uint _1,
		uint _2,
		uint _3,
		byte _4,
		void* _5,
		uint _6);

	/// <summary>
	/// Takes the header size by value, while GetHeader below receives it through an int pointer.
	/// SetStreamHeader and GetStreamHeader skip both calls when the writer slot is zero.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void SetHeader(
		VMSASFWriter* _0,
		byte* _1,
		int _2);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void GetHeader(
		VMSASFWriter* _0,
		byte* _1,
		int* _2);

	/// <summary>
	/// Follows the C library: copies _2 bytes from the second pointer to the first and returns the
	/// destination; the two regions must not overlap.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void* memcpy(
		void* _0,
		void* _1,
		uint _2);

	/// <summary>
	/// The sbyte pointer is a null-terminated ANSI string handed to an attached debugger.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void OutputDebugStringA(
		sbyte* _0);

	/// <summary>
	/// The uint is the buffer size in characters, and the last sbyte pointer carries the variable
	/// argument list as a raw pointer.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int _vsnprintf(
		sbyte* _0,
		uint _1,
		sbyte* _2,
		sbyte* _3);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void DestroyStdBuffer(
		std.StdBuffer* _0);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe sbyte* GetExceptionMessage(
		std.exception* _0);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void __CxxUnregisterExceptionObject(
		void* _0,
		int _1);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static int __CxxQueryExceptionSize();

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int __CxxDetectRethrow(
		void* _0);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int __CxxRegisterExceptionObject(
		void* _0,
		void* _1);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int __CxxExceptionFilter(
		void* _0,
		void* _1,
		int _2,
		void* _3);

	/// <summary>
	/// StdCall, unlike the Cdecl __Cxx helpers declared just before it.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void _CxxThrowException(
		void* _0,
		_s__ThrowInfo* _1);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe std.StdBuffer* ConstructStdBuffer(
		std.StdBuffer* _0,
		std.StdBuffer* _1);

	/// <summary>
	/// ConstructPointerBox has four overloads that differ only in the second argument: none, a
	/// string manager, another box, or an sbyte string.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe ATL.PointerBox* ConstructPointerBox(
		ATL.PointerBox* _0);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void DestroyPointerBox(
		ATL.PointerBox* _0);

	/// <summary>
	/// Returns nonzero on success; CloseOutput reports false when this returns 0.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int CloseHandle(
		void* _0);

	/// <summary>
	/// DeleteLock passes its CComCriticalSection pointer straight to this, so it relies on the
	/// critical section sitting at the start of that object.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void DeleteCriticalSection(
		_RTL_CRITICAL_SECTION* _0);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe ATL.PointerBox* FormatPointerBox(
		ATL.PointerBox* _0,
		sbyte* _1);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void ConcatStrings(
		ATL.AtlStringBuffer* _0,
		sbyte* _1,
		int _2,
		sbyte* _3,
		int _4);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe ATL.PointerBox* ConstructPointerBox(
		ATL.PointerBox* _0,
		ATL.IAtlStringMgr* _1);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe ATL.IAtlStringMgr* GetStringManager(
		ATL.PointerBox* _0);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe ATL.PointerBox* ConstructPointerBox(
		ATL.PointerBox* _0,
		ATL.PointerBox* _1);

	/// <summary>
	/// Two overloads: this one takes another box, and the other takes an sbyte string.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe ATL.PointerBox* AssignPointerBox(
		ATL.PointerBox* _0,
		ATL.PointerBox* _1);

	/// <summary>
	/// Follows Win32: the uint pointer receives the number of bytes written, and the last argument
	/// is the overlapped structure, or null for a synchronous write.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int WriteFile(
		void* _0,
		void* _1,
		uint _2,
		uint* _3,
		_OVERLAPPED* _4);

	/// <summary>
	/// Takes the distance as a 64-bit _LARGE_INTEGER by value, while SetFilePointer below splits it
	/// into a low int and an optional pointer to the high part.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int SetFilePointerEx(
		void* _0,
		_LARGE_INTEGER _1,
		_LARGE_INTEGER* _2,
		uint _3);

	/// <summary>
	/// Returns uint.MaxValue on failure, which SeekOutput checks. With a null high-part pointer the
	/// distance is a signed 32-bit value.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe uint SetFilePointer(
		void* _0,
		int _1,
		int* _2,
		uint _3);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe sbyte* GetStringBuffer(
		ATL.AtlStringBuffer* _0);

	/// <summary>
	/// Returns the file handle as a raw pointer; the name is a null-terminated ANSI string passed
	/// as an sbyte pointer.
	/// </summary>
	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void* CreateFileA(
		sbyte* _0,
		uint _1,
		uint _2,
		_SECURITY_ATTRIBUTES* _3,
		uint _4,
		uint _5,
		void* _6);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int GetStringLength(
		ATL.AtlStringBuffer* _0);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int GetTextLength(
		sbyte* _0);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe ATL.PointerBox* AssignPointerBox(
		ATL.PointerBox* _0,
		sbyte* _1);

	[DllImport(ThisAssembly.Native, SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe ATL.PointerBox* ConstructPointerBox(
		ATL.PointerBox* _0,
		sbyte* _1);
}
