/*
 * Runs the managed side of module startup and shutdown, plus small helpers that work on native
 * objects through raw pointers and fixed byte offsets. InitializeModule counts the module in
 * ModuleCount and runs the initialization steps. On failure it undoes the count through
 * CleanupAfterLoadFailure, then throws with the message last stored in the GCHandle slot of the
 * LanguageSupport object. OnAppDomainUnload, hooked to both domain unload and process exit, runs
 * the app exit callback once and calls UninitializeProcess when the count reaches 0. The remaining
 * methods handle several other jobs: an object installed through SetHandleObject and counted by
 * InitDepth guards the exit lists; stream writers, file sinks and a byte-keyed hash table are read
 * and written at fixed offsets; and ASF writer pointers stored at offset 48 are passed to the
 * native writer calls.
 */
using System;
using System.Configuration.Assemblies;
using System.Diagnostics;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;
using System.Security.Principal;
using System.Threading;

internal partial class Module1 {
	/// <summary>
	/// The first OnAppDomainUnload that passes the ExitRegistered check sets this to 1 through
	/// Interlocked.Exchange, so later unload or process exit events do nothing.
	/// FixedAddressValueType keeps each of these statics at one address for the life of the domain,
	/// so native code can hold pointers to them.
	/// </summary>
	[FixedAddressValueType]
	internal static int ExitOnce;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State StartupState;

	[FixedAddressValueType]
	internal static bool RegisteredUnload;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State ThreadState;

	/// <summary>
	/// Must be nonzero for OnAppDomainUnload to do anything; within this file only
	/// ResetExitRegistered writes it.
	/// </summary>
	[FixedAddressValueType]
	internal static int ExitRegistered;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State LoadState;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State InitState;

	/// <summary>
	/// Capacity of the app domain exit list: 32 entries in a 128-byte block, so 4 bytes each. Begin
	/// and end below start out equal, which marks the list empty.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	[FixedAddressValueType]
	internal unsafe static void* __onexitbegin_app_domain;

	[FixedAddressValueType]
	internal unsafe static void* __onexitend_app_domain;

	/// <summary>
	/// Raw GCHandle value that GetHandleValue rebuilds; EnsureHandle sets it to null before
	/// installing a new handle object.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* HandleValue;

	/// <summary>
	/// Nesting count for the handle object. EnsureHandle raises it, and ReleaseInitDepth lowers it
	/// and frees the object when it returns to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int InitDepth;

	/// <summary>
	/// True when __native_dllmain_reason is still uint.MaxValue, when __native_vcclrit_reason is
	/// not uint.MaxValue, or when the dllmain reason is neither 0 nor 1. For example, a dllmain
	/// reason of 1 with a vcclrit reason of uint.MaxValue gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool CanRunNativeInit() {
		return __native_dllmain_reason == uint.MaxValue || __native_vcclrit_reason != uint.MaxValue || (__native_dllmain_reason != 1u && __native_dllmain_reason != 0u);
	}

	/// <summary>
	/// Ignores cookie and returns 0; GC.KeepAlive receives a boxed int.MaxValue here, not the
	/// cookie.
	/// </summary>
	internal unsafe static int KeepAliveCookie(void* cookie) {
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True when process initialization exists but is not done, or when native initialization
	/// exists, is not done, and __native_startup_state still has its default value.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ShouldRunManagedExit() {
		return (HasProcessInitialization() && !ProcessInitialized) || (HasNativeInitialization() && !NativeInitialized && __native_startup_state == default(__enative_startup_state));
	}

	internal static void ResetExitRegistered() {
		ExitRegistered = 0;
	}

	internal static void ResetExitOnce() {
		ExitOnce = 0;
	}

	internal static void ClearRegisteredUnload() {
		RegisteredUnload = false;
	}

	internal static void ResetLoadState() {
		LoadState = default(CrtImplementationDetails.Progress.State);
	}

	internal static void ResetThreadState() {
		ThreadState = default(CrtImplementationDetails.Progress.State);
	}

	internal static void ResetInitState() {
		InitState = default(CrtImplementationDetails.Progress.State);
	}

	internal static void ResetStartupState() {
		StartupState = default(CrtImplementationDetails.Progress.State);
	}

	/// <summary>
	/// The failure text goes into the handle slot before the work runs, so if
	/// InitializeDefaultAppDomainCore throws, InitializeModule reports this message.
	/// </summary>
	internal unsafe static void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* t) {
		SetHandleMessage((HandleSlot*)t, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		InitializeDefaultAppDomainCore();
	}

	/// <summary>
	/// Stores its failure text first, then hooks OnAppDomainUnload to both DomainUnload and
	/// ProcessExit through RegisterModuleUninitializer.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void RegisterUnloadEvents(CrtImplementationDetails.LanguageSupport* t) {
		SetHandleMessage((HandleSlot*)t, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(new EventHandler(OnAppDomainUnload));
	}

	internal static void RunAppExitCallback() {
		_app_exit_callback();
	}

	/// <summary>
	/// _cexit and the reset of __native_startup_state run only while OwnsNativeStartup is set, and
	/// clearing that flag afterward makes a second call skip them. ProcessInitialized and
	/// NativeInitialized are cleared in every case, and the result is always 0.
	/// </summary>
	internal unsafe static int OnExitCallback(void* cookie) {
		_exit_callback();
		ProcessInitialized = false;
		if (OwnsNativeStartup)
		{
			_cexit();
			__native_startup_state = default(__enative_startup_state);
			OwnsNativeStartup = false;
		}
		NativeInitialized = false;
		return 0;
	}

	/// <summary>
	/// Exchange returns the old ExitOnce, so only the first caller sees 0, even when DomainUnload
	/// and ProcessExit both fire. ModuleCount is decremented before the app exit callback, and
	/// UninitializeProcess runs after it only if the decrement reached 0. A count of 2 drops to 1
	/// and skips UninitializeProcess; a count of 1 drops to 0 and runs it.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void OnAppDomainUnload(object source, EventArgs arguments) {
		if (ExitRegistered != 0 && Interlocked.Exchange(ref ExitOnce, 1) == 0)
		{
			bool lastInstance = Interlocked.Decrement(ref ModuleCount) == 0;
			_app_exit_callback();
			if (lastInstance)
			{
				UninitializeProcess();
			}
		}
	}

	/// <summary>
	/// Undoes the ModuleCount increment made by InitializeModule with the same steps as
	/// OnAppDomainUnload, but without the ExitOnce guard. A cleanup failure becomes an
	/// AggregateException that holds both the original failure and the cleanup failure. A thrown
	/// non-Exception object, seen as RuntimeWrappedException, is dropped, leaving only
	/// innerException.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void CleanupAfterLoadFailure(CrtImplementationDetails.LanguageSupport* t, Exception innerException) {
		try
		{
			bool lastInstance = Interlocked.Decrement(ref ModuleCount) == 0;
			RunAppExitCallback();
			if (lastInstance)
			{
				UninitializeProcess();
			}
		}
		catch (Exception ex) when (ex is RuntimeWrappedException)
		{
			ThrowNestedModuleLoadException(innerException, null);
		}
		catch (Exception exception)
		{
			ThrowNestedModuleLoadException(innerException, exception);
		}
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void InitializeModule(CrtImplementationDetails.LanguageSupport* t) {
		// Records whether the increment happened, so the catch blocks undo it only in that case. A
		// failure in SetHandleMessage comes before the increment and skips cleanup.
		bool countRaised = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetHandleMessage((HandleSlot*)t, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			// The increment runs in a finally block inside a constrained region, so a thread abort
			// cannot leave the count and countRaised out of step.
			try {} finally
			{
				Interlocked.Increment(ref ModuleCount);
				countRaised = true;
			}
			// The catch blocks read whichever message was stored in the slot last, such as the
			// text that InitializeDefaultAppDomain or RegisterUnloadEvents sets before its own
			// work.
			RunInitializationSteps(t);
		}
		catch (Exception ex) when (ex is RuntimeWrappedException)
		{
			// Wrapped non-Exception throws match this filter first and are passed on with a null
			// inner exception, so only the slot's message describes them.
			if (countRaised)
			{
				CleanupAfterLoadFailure(t, null);
			}
			ThrowModuleLoadException(GetHandleMessage((HandleSlot*)t), null);
		}
		catch (Exception exception)
		{
			if (countRaised)
			{
				CleanupAfterLoadFailure(t, exception);
			}
			ThrowModuleLoadException(GetHandleMessage((HandleSlot*)t), exception);
		}
	}

	/// <summary>
	/// The LanguageSupport object doubles as a HandleSlot. Its first four bytes hold a GCHandle,
	/// allocated here with a null target, that carries the failure message until
	/// DestroyLanguageSupport frees it.
	/// </summary>
	internal unsafe static CrtImplementationDetails.LanguageSupport* ConstructLanguageSupport(CrtImplementationDetails.LanguageSupport* t) {
		AllocHandleSlot((HandleSlot*)t);
		return t;
	}

	internal unsafe static void DestroyLanguageSupport(CrtImplementationDetails.LanguageSupport* t) {
		FreeHandleSlot((HandleSlot*)t);
	}

	/// <summary>
	/// The handle is stored as a 32-bit int in the first four bytes, and FreeHandleSlot,
	/// SetHandleMessage and GetHandleMessage rebuild it from those same bytes.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static HandleSlot* AllocHandleSlot(HandleSlot* t) {
		*(int*)t = ((IntPtr)GCHandle.Alloc(null)).ToInt32();
		return t;
	}

	/// <summary>
	/// Frees the handle and then zeroes the slot, so later readers see 0 rather than a freed handle
	/// value; the slot must hold a live handle when this is called.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void FreeHandleSlot(HandleSlot* t) {
		nint value = new IntPtr(*(int*)t);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Free();
		*(int*)t = 0;
	}

	/// <summary>
	/// Replaces the target of the existing handle without allocating a new one, and returns t.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static HandleSlot* SetHandleMessage(HandleSlot* t, string value) {
		nint value2 = new IntPtr(*(int*)t);
		GCHandle gCHandle = (GCHandle)value2;
		gCHandle.Target = value;
		return t;
	}

	/// <summary>
	/// Returns null while no message has been stored, since the handle starts with a null target; a
	/// non-string target would make the cast throw.
	/// </summary>
	internal unsafe static string GetHandleMessage(HandleSlot* t) {
		nint value = new IntPtr(*(int*)t);
		GCHandle gCHandle = (GCHandle)value;
		return (string)gCHandle.Target;
	}

	/// <summary>
	/// Boxes a GCHandle rebuilt from HandleValue, or returns null when HandleValue is null; the
	/// ValueType return is what lets null mean no handle.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static ValueType GetHandleValue() {
		if (HandleValue != null)
		{
			return GCHandle.FromIntPtr((IntPtr)HandleValue);
		}
		return null;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasHandle() {
		return GetHandleObject() != null;
	}

	/// <summary>
	/// When no handle object exists, a new one is installed and InitDepth restarts at 0 before the
	/// increment, so the first call leaves it at 1. Otherwise the count just rises, for example
	/// from 1 to 2. Each call is balanced by ReleaseInitDepth.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void EnsureHandle() {
		if (!HasHandle())
		{
			HandleValue = null;
			SetHandleObject(new object());
			InitDepth = 0;
		}
		InitDepth++;
	}

	/// <summary>
	/// Enters the Monitor only if a handle object exists and reports whether it did. Call
	/// TryExitHandleLock only after a true result, since Monitor.Exit throws for an object the
	/// thread does not hold.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterHandleLock() {
		bool result = false;
		if (HasHandle())
		{
			Monitor.Enter(GetHandleObject());
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitHandleLock() {
		bool result = false;
		if (HasHandle())
		{
			Monitor.Exit(GetHandleObject());
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool EnsureAndCheckHandle() {
		EnsureHandle();
		return HasHandle();
	}

	[DebuggerStepThrough]
	internal static void ReleaseInitDepth() {
		InitDepth--;
		if (InitDepth == 0)
		{
			FreeHandleObject();
		}
	}

	/// <summary>
	/// Allocates 128 bytes of unmanaged memory for 32 entries of 4 bytes and stores its encoded
	/// address as both begin and end, which marks the list empty. EnsureHandle raises InitDepth on
	/// every call. This returns 1 only if a handle object exists, while _initatexit_app_domain
	/// returns 1 either way.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m() {
		int result = 0;
		if (EnsureAndCheckHandle())
		{
			__onexitbegin_m = _encode_pointer(Marshal.AllocHGlobal(128).ToPointer());
			__onexitend_m = __onexitbegin_m;
			__exit_list_size_m = 32u;
			result = 1;
		}
		return result;
	}

	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain() {
		if (EnsureAndCheckHandle())
		{
			__onexitbegin_app_domain = _encode_pointer(Marshal.AllocHGlobal(128).ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle() {
		return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// The incoming pointer is never called. Its low 32 bits are treated as a method metadata token
	/// in this module, resolved through ModuleHandle.ResolveMethodHandle, and the method's native
	/// entry address is returned.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken) {
		IntPtr value = GetThisModuleHandle().ResolveMethodHandle((int)(void*)methodToken).GetFunctionPointer();
		return (delegate*<void*>)value.ToPointer();
	}

	/// <summary>
	/// Writes the number into the 16-bit field at byte offset 32 only when it is below 127;
	/// anything from 127 up stores 0. So 5 is kept and 200 becomes 0.
	/// </summary>
	internal unsafe static void SetStreamNumber(VMSASFAttribute* t, ushort streamNum) {
		if (streamNum < 127)
		{
			*(ushort*)((byte*)t + 32) = streamNum;
		}
		else
		{
			*(short*)((byte*)t + 32) = 0;
		}
	}

	/// <summary>
	/// Reads neither argument and returns 0.
	/// </summary>
	internal unsafe static int SetStreamName(CStreamWriter* t, sbyte* StreamName) {
		int num = 0;
		return num;
	}

	/// <summary>
	/// The writer for index streamId sits at byte offset 48 + 4 * streamId, so index 0 reads offset
	/// 48 and index 1 reads offset 52. A zero slot returns -2147467259 and leaves header and size
	/// as they were.
	/// </summary>
	internal unsafe static int GetStreamHeader(CStreamWriter* t, byte* header, int* size, int streamId) {
		int result;
		if (*(int*)((byte*)t + 48 + streamId * 4) == 0)
		{
			result = -2147467259;
		}
		else
		{
			GetHeader(*(VMSASFWriter**)((byte*)t + 48 + streamId * 4), header, size);
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Uses the same slot lookup and failure code as GetStreamHeader, but passes the size to the
	/// writer by value.
	/// </summary>
	internal unsafe static int SetStreamHeader(CStreamWriter* t, byte* header, int size, int streamId) {
		int result;
		if (*(int*)((byte*)t + 48 + streamId * 4) == 0)
		{
			result = -2147467259;
		}
		else
		{
			SetHeader(*(VMSASFWriter**)((byte*)t + 48 + streamId * 4), header, size);
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Stores the sink at offset 52 + 4 * streamId, four bytes past the writer slot of the same
	/// index, and returns 0.
	/// </summary>
	internal unsafe static int SetStreamSink(CStreamWriter* t, VMSASFWriterSink* sink, int streamId) {
		*(VMSASFWriterSink**)((byte*)t + 52 + streamId * 4) = sink;
		int num = 0;
		return num;
	}

	/// <summary>
	/// A sample is written only when the byte flag at offset 66 is nonzero, a writer sits at offset
	/// 48, and tStart is not negative; the &amp; operators evaluate all three tests. The loop
	/// covers writer index 0 alone. The counter at offset 56 rises once per accepted sample, and
	/// the result is 0 whatever WriteSample returns.
	/// </summary>
	internal unsafe static int WriteStreamSample(CStreamWriter* t, byte StreamId, long tStart, long tEnd, byte* pBuffer, int dataLength, int bIsIFrame, int bDiscon) {
		if ((*((byte*)t + 66) != 0) & (*(int*)((byte*)t + 48) != 0) & (tStart >= 0))
		{
			for (int i = 0; i < 1; i++)
			{
				long duration = tEnd - tStart;
				if (duration == 0L)
				{
					duration = uint.MaxValue;
				}
				WriteSample(*(VMSASFWriter**)((byte*)t + 48 + i * 4), StreamId, (uint)(tStart / 10000), (uint)duration, (byte)bIsIFrame, pBuffer, (uint)dataLength);
			}
			*(int*)((byte*)t + 56) = *(int*)((byte*)t + 56) + 1;
		}
		int result = 0;
		return result;
	}

	/// <summary>
	/// Does nothing unless the flag at offset 66 is set. Otherwise writer index 0 gets the
	/// GetStreamDuration value, and the result is 0 whatever SetWriterDuration reports.
	/// </summary>
	internal unsafe static int SetStreamTimes(CStreamWriter* t) {
		if (*((byte*)t + 66) != 0)
		{
			// Without a writer, CreateStreamAsfWriter is called first so that the duration loop has one
			// to use.
			if (*(int*)((byte*)t + 48) == 0)
			{
				CreateStreamAsfWriter(t, 0);
			}
			for (int i = 0; i < 1; i++)
			{
				int num = SetWriterDuration(*(VMSASFWriter**)((byte*)t + 48 + i * 4), (ulong)GetStreamDuration(t));
			}
		}
		int result = 0;
		return result;
	}

	/// <summary>
	/// Closes writer index 0 only when both the offset 66 flag and the writer pointer at offset 48
	/// are nonzero.
	/// </summary>
	internal unsafe static int CloseStreams(CStreamWriter* t) {
		if ((*((byte*)t + 66) != 0) & (*(int*)((byte*)t + 48) != 0))
		{
			for (int i = 0; i < 1; i++)
			{
				int num = CloseAsfWriter(*(VMSASFWriter**)((byte*)t + 48 + i * 4));
			}
		}
		int result = 0;
		return result;
	}

	/// <summary>
	/// Layout as the methods below use it: 0 bins (0 until GetOrCreateNode calls InitBins), 4
	/// element count, 8 bin count, and 12, 16, 20 the optimal, low and high load factors. Offsets
	/// 24 and 28 hold the high and low thresholds, 32 the rehash lock count, 36 the block size, 40
	/// the plex chain, and 44 the free node list. The high threshold starts at uint.MaxValue
	/// through -1, and with bRehashNow false SetLoadFactors only recomputes thresholds.
	/// </summary>
	internal unsafe static ATL.AtlHashTable* ConstructHashTable(ATL.AtlHashTable* t, uint nBins, float fOptimalLoad, float fLoThreshold, float fHiThreshold, uint nBlockSize) {
		*(int*)t = 0;
		*(int*)((byte*)t + 4) = 0;
		*(int*)((byte*)t + 8) = (int)nBins;
		*(float*)((byte*)t + 12) = fOptimalLoad;
		*(float*)((byte*)t + 16) = fLoThreshold;
		*(float*)((byte*)t + 20) = fHiThreshold;
		*(int*)((byte*)t + 24) = -1;
		*(int*)((byte*)t + 28) = 0;
		*(int*)((byte*)t + 32) = 0;
		*(int*)((byte*)t + 36) = (int)nBlockSize;
		*(int*)((byte*)t + 40) = 0;
		*(int*)((byte*)t + 44) = 0;
		SetLoadFactors(t, fOptimalLoad, fLoThreshold, fHiThreshold, false);
		return t;
	}

	/// <summary>
	/// With bRehashNow set, a count above the high threshold or below the low one triggers an
	/// immediate rehash to PickBinCount of the current count; otherwise only the thresholds change.
	/// </summary>
	internal unsafe static void SetLoadFactors(ATL.AtlHashTable* t, float fOptimalLoad, float fLoThreshold, float fHiThreshold, [MarshalAs(UnmanagedType.U1)] bool bRehashNow) {
		*(float*)((byte*)t + 12) = fOptimalLoad;
		*(float*)((byte*)t + 16) = fLoThreshold;
		*(float*)((byte*)t + 20) = fHiThreshold;
		UpdateThresholds(t);
		if (bRehashNow && (*(uint*)((byte*)t + 4) > *(uint*)((byte*)t + 24) || *(uint*)((byte*)t + 4) < *(uint*)((byte*)t + 28)))
		{
			Rehash(t, PickBinCount(t, *(uint*)((byte*)t + 4)));
		}
	}

	/// <summary>
	/// Bins are allocated on first use from the stored bin count; if InitBins fails,
	/// ThrowHResult(-2147024882) takes the AfxThrowMemoryException branch.
	/// </summary>
	internal unsafe static ATL.AtlHashTable.CNode* GetOrCreateNode(ATL.AtlHashTable* t, byte key, uint iBin, uint nHash) {
		if (*(int*)t == 0)
		{
			if (!InitBins(t, *(uint*)((byte*)t + 8), true))
			{
				ThrowHResult(-2147024882);
			}
		}
		return NewNode(t, key, iBin, nHash);
	}

	/// <summary>
	/// A byte key hashes to its own value, so key 65 hashes to 65 and two keys share a hash only
	/// when they are equal.
	/// </summary>
	internal unsafe static uint GetElementHash(byte* element) {
		return *element;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareElements(byte* element1, byte* element2) {
		return *element1 == *element2;
	}

	internal unsafe static uint GetNodeHash(ATL.AtlHashTable.CNode* t) {
		return *(uint*)((byte*)t + 12);
	}

	/// <summary>
	/// Enable lowers and Disable raises the lock count at offset 32. IsLocked stays true while it
	/// is nonzero, so nested Disable calls need as many Enable calls before FreeNode can shrink the
	/// table.
	/// </summary>
	internal unsafe static void EnableAutoRehash(ATL.AtlHashTable* t) {
		*(int*)((byte*)t + 32) = *(int*)((byte*)t + 32) - 1;
	}

	internal unsafe static void DisableAutoRehash(ATL.AtlHashTable* t) {
		*(int*)((byte*)t + 32) = *(int*)((byte*)t + 32) + 1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsLocked(ATL.AtlHashTable* t) {
		return *(int*)((byte*)t + 32) != 0;
	}

	/// <summary>
	/// A null node goes to ThrowHResult(-2147467259), which takes the AfxThrowOleException branch.
	/// Otherwise the node's offset 8 field takes the old free list head and the node becomes the
	/// head, then the count drops. A shrink rehash runs if the count falls below the low threshold
	/// while unlocked, and at a count of 0 ClearBuckets runs. Since low thresholds under 17 are
	/// zeroed, small tables never shrink here.
	/// </summary>
	internal unsafe static void FreeNode(ATL.AtlHashTable* t, ATL.AtlHashTable.CNode* pNode) {
		if (pNode == null)
		{
			ThrowHResult(-2147467259);
		}
		*(int*)((byte*)pNode + 8) = *(int*)((byte*)t + 44);
		*(ATL.AtlHashTable.CNode**)((byte*)t + 44) = pNode;
		*(int*)((byte*)t + 4) = *(int*)((byte*)t + 4) - 1;
		if (*(uint*)((byte*)t + 4) < *(uint*)((byte*)t + 28) && !IsLocked(t))
		{
			Rehash(t, PickBinCount(t, *(uint*)((byte*)t + 4)));
		}
		if (*(int*)((byte*)t + 4) == 0)
		{
			ClearBuckets(t);
		}
	}

	/// <summary>
	/// Zeroes the free list head, frees every plex block and zeroes the chain field; the bins at
	/// offset 0 and the bin count are left as they are.
	/// </summary>
	internal unsafe static void ClearBuckets(ATL.AtlHashTable* t) {
		*(int*)((byte*)t + 44) = 0;
		if (*(int*)((byte*)t + 40) != 0)
		{
			FreePlexChain(*(ATL.CAtlPlex**)((byte*)t + 40));
			*(int*)((byte*)t + 40) = 0;
		}
	}

	/// <summary>
	/// Each threshold is its load factor times the bin count, truncated. With 17 bins, a high
	/// factor of 2.0 and a low factor of 0.25, they are 34 and 4, and 4 is under 17 so the low
	/// threshold becomes 0; with 100 bins the low one is 25 and stays.
	/// </summary>
	internal unsafe static void UpdateThresholds(ATL.AtlHashTable* t) {
		*(uint*)((byte*)t + 24) = (uint)((double)*(float*)((byte*)t + 20) * (float)*(uint*)((byte*)t + 8));
		*(uint*)((byte*)t + 28) = (uint)((double)*(float*)((byte*)t + 16) * (float)*(uint*)((byte*)t + 8));
		if (*(uint*)((byte*)t + 28) < 17u)
		{
			*(int*)((byte*)t + 28) = 0;
		}
	}

	/// <summary>
	/// Stores the key in byte 0 through ConstructPair and the hash at offset 12, where GetNodeHash
	/// reads it back.
	/// </summary>
	internal unsafe static ATL.AtlHashTable.CNode* ConstructNode(ATL.AtlHashTable.CNode* t, byte key, uint nHash) {
		ConstructPair((ATL.AtlHashTable.CPair*)t, key);
		*(int*)((byte*)t + 12) = (int)nHash;
		return t;
	}

	internal unsafe static ATL.AtlHashTable.CPair* ConstructPair(ATL.AtlHashTable.CPair* t, byte key) {
		*(byte*)t = key;
		return t;
	}

	/// <summary>
	/// Each block's first field holds the next block's address, so it is read before free releases
	/// the block; GetPlexData returns the address 4 bytes past the block start.
	/// </summary>
	internal unsafe static void FreePlexChain(ATL.CAtlPlex* t) {
		ATL.CAtlPlex* ptr = t;
		while (ptr != null)
		{
			ATL.CAtlPlex* next = *(ATL.CAtlPlex**)ptr;
			free(ptr);
			ptr = next;
		}
	}

	/// <summary>
	/// Placement delete: releases nothing.
	/// </summary>
	internal unsafe static void delete(void* t, void* _0) {
	}

	/// <summary>
	/// Placement new: ignores the size and returns _Where, so the caller supplies the memory.
	/// </summary>
	internal unsafe static void* @new(uint _0, void* _Where) {
		return _Where;
	}

	internal unsafe static void* GetPlexData(ATL.CAtlPlex* t) {
		return (byte*)t + 4;
	}

	/// <summary>
	/// Multiplies in 64 bits so the check sees the true product. 65536 * 65536 = 4294967296 exceeds
	/// uint.MaxValue and returns -2147024809 with *piResult unchanged, while 1000 * 1000 stores
	/// 1000000 and returns 0.
	/// </summary>
	internal unsafe static int MultiplyUInt32Checked(uint* piResult, uint iLeft, uint iRight) {
		int result;
		ulong product = (ulong)iLeft * iRight;
		if (product > uint.MaxValue)
		{
			result = -2147024809;
		}
		else
		{
			*piResult = (uint)product;
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// The test uint.MaxValue - tLeft &lt; tRight cannot wrap. For tLeft 4294967295 and tRight 1
	/// the left side is 0, so it returns -2147024809 and leaves *ptResult as it was.
	/// </summary>
	internal unsafe static int AddUInt32Checked(uint* ptResult, uint tLeft, uint tRight) {
		int result;
		if (uint.MaxValue - tLeft < tRight)
		{
			result = -2147024809;
		}
		else
		{
			*ptResult = tLeft + tRight;
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Only -2147024882 goes to AfxThrowMemoryException; every other code, 0 included, goes to
	/// AfxThrowOleException.
	/// </summary>
	internal static void ThrowHResult(int hr) {
		if (hr == -2147024882)
		{
			AfxThrowMemoryException();
		}
		else
		{
			AfxThrowOleException(hr);
		}
	}

	/// <summary>
	/// Compares the whole structure byte by byte and returns 1 when identical, 0 otherwise.
	/// </summary>
	internal unsafe static int IsEqualGUID(_GUID* rguid1, _GUID* rguid2) {
		return memcmp(rguid1, rguid2, (uint)sizeof(_GUID)) == 0 ? 1 : 0;
	}

	internal unsafe static int AreGuidsEqual(_GUID* guidOne, _GUID* guidOther) {
		return IsEqualGUID(guidOne, guidOther);
	}

	/// <summary>
	/// Casts t directly to the critical section, so the section must sit at offset 0; returns 0 in
	/// every case.
	/// </summary>
	internal unsafe static int DeleteLock(ATL.CComCriticalSection* t) {
		DeleteCriticalSection((_RTL_CRITICAL_SECTION*)t);
		int num = 0;
		return num;
	}

	/// <summary>
	/// Returns t as given without writing to it.
	/// </summary>
	internal unsafe static ATL.CAtlReleaseManagedClassFactories* ConstructReleaseManagedClassFactories(ATL.CAtlReleaseManagedClassFactories* t) {
		return t;
	}

	/// <summary>
	/// outputId 1 selects the handle at offset 12 and any other id the one at offset 8, and a zero
	/// handle counts as success. Only the low 32 bits of offset are passed, with a null high part
	/// and FILE_BEGIN (0), and uint.MaxValue from SetFilePointer yields false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SeekOutput(CFileWriterSink* t, int outputId, long offset) {
		int num;
		if (outputId != 1)
		{
			num = *(int*)((byte*)t + 8);
		}
		else
		{
			num = *(int*)((byte*)t + 12);
		}
		void* ptr = (void*)num;
		bool result = true;
		if (ptr != null)
		{
			uint num2 = 0u;
			num2 = SetFilePointer(ptr, (int)offset, null, 0u);
			if (num2 == uint.MaxValue)
			{
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// Picks the handle the same way as SeekOutput; a zero handle is success, and a 0 from
	/// CloseHandle is failure.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CloseOutput(CFileWriterSink* t, int outputId) {
		int num;
		if (outputId != 1)
		{
			num = *(int*)((byte*)t + 8);
		}
		else
		{
			num = *(int*)((byte*)t + 12);
		}
		void* ptr = (void*)num;
		bool result = true;
		if (ptr != null)
		{
			if (CloseHandle(ptr) == 0)
			{
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// Works like WriteStreamSample but is gated by the byte at offset 78 and counts accepted
	/// samples at offset 68; the writer is still read from offset 48.
	/// </summary>
	internal unsafe static int WriteFileSample(CFileWriter* t, byte StreamId, long tStart, long tEnd, byte* pBuffer, int dataLength, int bIsIFrame, int bDiscon) {
		if ((*((byte*)t + 78) != 0) & (*(int*)((byte*)t + 48) != 0) & (tStart >= 0))
		{
			for (int i = 0; i < 1; i++)
			{
				long duration = tEnd - tStart;
				if (duration == 0L)
				{
					duration = uint.MaxValue;
				}
				WriteSample(*(VMSASFWriter**)((byte*)t + 48 + i * 4), StreamId, (uint)(tStart / 10000), (uint)duration, (byte)bIsIFrame, pBuffer, (uint)dataLength);
			}
			*(int*)((byte*)t + 68) = *(int*)((byte*)t + 68) + 1;
		}
		int result = 0;
		return result;
	}

	/// <summary>
	/// With the offset 78 flag set and no writer yet, CreateFileAsfWriter runs first so writer
	/// index 0 can take the GetFileDuration value; the result is 0 regardless.
	/// </summary>
	internal unsafe static int FinishFileWriter(CFileWriter* t) {
		if (*((byte*)t + 78) != 0)
		{
			if (*(int*)((byte*)t + 48) == 0)
			{
				CreateFileAsfWriter(t);
			}
			for (int i = 0; i < 1; i++)
			{
				int num = SetWriterDuration(*(VMSASFWriter**)((byte*)t + 48 + i * 4), (ulong)GetFileDuration(t));
			}
		}
		int result = 0;
		return result;
	}

	/// <summary>
	/// Closes writer index 0 only when both the offset 78 flag and the writer pointer at offset 48
	/// are nonzero.
	/// </summary>
	internal unsafe static int CloseFileStreams(CFileWriter* t) {
		if ((*((byte*)t + 78) != 0) & (*(int*)((byte*)t + 48) != 0))
		{
			for (int i = 0; i < 1; i++)
			{
				int num = CloseAsfWriter(*(VMSASFWriter**)((byte*)t + 48 + i * 4));
			}
		}
		int result = 0;
		return result;
	}
}
