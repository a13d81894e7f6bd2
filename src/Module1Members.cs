using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1 {
	/// <summary>
	/// Module instances loaded. InitializeModule raises it and OnAppDomainUnload lowers it.
	/// </summary>
	[FixedAddressValueType]
	internal static int ModuleCount;

	/// <summary>
	/// The per-process step is done.
	/// </summary>
	[FixedAddressValueType]
	internal static bool ProcessInitialized;

	/// <summary>
	/// The native step is done.
	/// </summary>
	[FixedAddressValueType]
	internal static bool NativeInitialized;

	/// <summary>
	/// Native startup was run by this module, so its exit processing is this module's too.
	/// </summary>
	[FixedAddressValueType]
	internal static bool OwnsNativeStartup;

	/// <summary>
	/// Encoded begin and end of the process exit list, and its capacity in entries.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* __onexitbegin_m;

	[FixedAddressValueType]
	internal unsafe static void* __onexitend_m;

	[FixedAddressValueType]
	internal static uint __exit_list_size_m;

	/// <summary>
	/// uint.MaxValue: native init never runs inside a DllMain here.
	/// </summary>
	internal static uint __native_dllmain_reason = uint.MaxValue;

	internal static uint __native_vcclrit_reason = uint.MaxValue;

	internal static __enative_startup_state __native_startup_state;

	/// <summary>
	/// The module starts when it is first used, as a mixed module's initializer does.
	/// </summary>
	unsafe static Module1() {
		CrtImplementationDetails.LanguageSupport languageSupport;
		ConstructLanguageSupport(&languageSupport);
		try
		{
			InitializeModule(&languageSupport);
		}
		finally
		{
			DestroyLanguageSupport(&languageSupport);
		}
	}

	/// <summary>
	/// The module has a per-process step: the process exit list.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasProcessInitialization() {
		return true;
	}

	/// <summary>
	/// The module has a native step: its native startup.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasNativeInitialization() {
		return true;
	}

	internal unsafe static void RunInitializationSteps(CrtImplementationDetails.LanguageSupport* t) {
		if (!AppDomain.CurrentDomain.IsDefaultAppDomain() && ShouldRunManagedExit())
		{
			ThreadState = CrtImplementationDetails.Progress.State.Started;
			InitializeDefaultAppDomain(t);
			ThreadState = CrtImplementationDetails.Progress.State.Finished;
		}
		if (HasNativeInitialization() && !NativeInitialized)
		{
			SetHandleMessage((HandleSlot*)t, "The C++ module failed to load during native initialization.\n");
			StartupState = CrtImplementationDetails.Progress.State.Started;
			if (!CanRunNativeInit())
			{
				ThrowModuleLoadException(GetHandleMessage((HandleSlot*)t));
			}
			__native_startup_state = __enative_startup_state.Done;
			OwnsNativeStartup = true;
			NativeInitialized = true;
			StartupState = CrtImplementationDetails.Progress.State.Finished;
		}
		if (HasProcessInitialization() && !ProcessInitialized)
		{
			SetHandleMessage((HandleSlot*)t, "The C++ module failed to load during process initialization.\n");
			LoadState = CrtImplementationDetails.Progress.State.Started;
			_initatexit_m();
			ProcessInitialized = true;
			LoadState = CrtImplementationDetails.Progress.State.Finished;
		}
		SetHandleMessage((HandleSlot*)t, "The C++ module failed to load during appdomain initialization.\n");
		InitState = CrtImplementationDetails.Progress.State.Started;
		_initatexit_app_domain();
		InitState = CrtImplementationDetails.Progress.State.Finished;
		ExitRegistered = 1;
		RegisterUnloadEvents(t);
	}

	internal unsafe static void InitializeDefaultAppDomainCore() {
		KeepAliveCookie(null);
	}

	internal unsafe static void UninitializeProcess() {
		if (ProcessInitialized || NativeInitialized)
		{
			OnExitCallback(null);
		}
	}

	internal static object GetHandleObject() {
		ValueType handle = GetHandleValue();
		return handle == null ? null : ((GCHandle)handle).Target;
	}

	internal unsafe static void SetHandleObject(object value) {
		if (HandleValue == null)
		{
			HandleValue = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
		}
		else
		{
			GCHandle handle = (GCHandle)GetHandleValue();
			handle.Target = value;
		}
	}

	internal unsafe static void FreeHandleObject() {
		if (HandleValue != null)
		{
			((GCHandle)GetHandleValue()).Free();
			HandleValue = null;
		}
	}

	internal unsafe static void _app_exit_callback() {
		RunExitList(__exit_list_size_app_domain, __onexitbegin_app_domain, __onexitend_app_domain);
	}

	internal unsafe static void _exit_callback() {
		RunExitList(__exit_list_size_m, __onexitbegin_m, __onexitend_m);
	}

	/// <summary>
	/// Calls the entries of an exit list from last to first, then frees the list and lowers the
	/// depth that _initatexit_* raised. Each entry is replaced by the encoded null before its call.
	/// </summary>
	internal unsafe static void RunExitList(uint size, void* encodedBegin, void* encodedEnd) {
		if (size == 0)
		{
			return;
		}
		void** begin = (void**)_decode_pointer(encodedBegin);
		void** end = (void**)_decode_pointer(encodedEnd);
		while (--end >= begin)
		{
			void* entry = *end;
			if (entry != null && entry != _encoded_null())
			{
				*end = _encoded_null();
				((delegate*<void>)_decode_pointer(entry))();
			}
		}
		Marshal.FreeHGlobal((IntPtr)begin);
		ReleaseInitDepth();
	}

	internal unsafe static CStreamWriter* ConstructStreamWriter(CStreamWriter* t) {
		memset(t, 0, (uint)sizeof(CStreamWriter));
		*((byte*)t + 66) = 1;
		return t;
	}

	internal unsafe static CFileWriter* ConstructFileWriter(CFileWriter* t) {
		memset(t, 0, (uint)sizeof(CFileWriter));
		*((byte*)t + 78) = 1;
		return t;
	}

	/// <summary>
	/// Creates stream writer i over sink i.
	/// </summary>
	internal unsafe static void CreateStreamAsfWriter(CStreamWriter* t, int i) {
		*(VMSASFWriter**)((byte*)t + 48 + i * 4) = CreateAsfWriter(*(VMSASFWriterSink**)((byte*)t + 52 + i * 4));
	}

	/// <summary>
	/// Creates the file writer's writer over its own sink at +52.
	/// </summary>
	internal unsafe static void CreateFileAsfWriter(CFileWriter* t) {
		*(VMSASFWriter**)((byte*)t + 48) = CreateAsfWriter((VMSASFWriterSink*)((byte*)t + 52));
	}

	internal unsafe static VMSASFWriter* CreateAsfWriter(VMSASFWriterSink* sink) {
		VMSASFWriter* writer = ConstructAsfWriter((VMSASFWriter*)@new((uint)sizeof(VMSASFWriter)));
		_GUID fileId;
		UuidCreate(&fileId);
		InitializeAsfWriter(writer, sink, null, *(_GUID_ASF*)&fileId, 0, 0u, 0, 0u, 0u, false);
		return writer;
	}

	/// <summary>
	/// The duration to record: the end of the furthest sample that writer 0 took.
	/// </summary>
	internal unsafe static uint GetStreamDuration(CStreamWriter* t) {
		return GetWriterValue(*(VMSASFWriter**)((byte*)t + 48));
	}

	internal unsafe static uint GetFileDuration(CFileWriter* t) {
		return GetWriterValue(*(VMSASFWriter**)((byte*)t + 48));
	}

	/// <summary>
	/// Creates the file for writing and keeps its handle where SeekOutput and CloseOutput read it.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool OpenOutput(CFileWriterSink* t, int outputId, sbyte* fileName) {
		// GENERIC_WRITE, FILE_SHARE_READ, CREATE_ALWAYS, FILE_ATTRIBUTE_NORMAL.
		void* handle = CreateFileA(fileName, 0x40000000u, 1u, null, 2u, 0x80u, null);
		if (handle == (void*)-1)
		{
			return false;
		}
		*(void**)((byte*)t + (outputId != 1 ? 8 : 12)) = handle;
		return true;
	}

	/// <summary>
	/// Drops the old bins and, when asked, allocates nBins zeroed ones. False when their size
	/// overflows.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool InitBins(ATL.AtlHashTable* t, uint nBins, [MarshalAs(UnmanagedType.U1)] bool bAllocNow) {
		if (*(int*)t != 0)
		{
			DeleteArray(*(void**)t);
			*(int*)t = 0;
		}
		if (bAllocNow)
		{
			uint size;
			if (MultiplyUInt32Checked(&size, nBins, 4u) < 0)
			{
				return false;
			}
			*(void**)t = memset(@new(size), 0, size);
		}
		*(int*)((byte*)t + 8) = (int)nBins;
		UpdateThresholds(t);
		return true;
	}

	/// <summary>
	/// Takes a node off the free list, filling the list from a new plex block when it is empty,
	/// and pushes it at the head of bin iBin.
	/// </summary>
	internal unsafe static ATL.AtlHashTable.CNode* NewNode(ATL.AtlHashTable* t, byte key, uint iBin, uint nHash) {
		if (*(int*)((byte*)t + 44) == 0)
		{
			uint nBlockSize = *(uint*)((byte*)t + 36);
			uint size;
			ATL.CAtlPlex* plex = null;
			if (MultiplyUInt32Checked(&size, nBlockSize, (uint)sizeof(ATL.AtlHashTable.CNode)) < 0 || AddUInt32Checked(&size, size, (uint)sizeof(ATL.CAtlPlex)) < 0 || (plex = (ATL.CAtlPlex*)malloc(size)) == null)
			{
				ThrowHResult(-2147024882);
			}
			*(ATL.CAtlPlex**)plex = *(ATL.CAtlPlex**)((byte*)t + 40);
			*(ATL.CAtlPlex**)((byte*)t + 40) = plex;
			ATL.AtlHashTable.CNode* node = (ATL.AtlHashTable.CNode*)GetPlexData(plex) + nBlockSize;
			while (node-- > (ATL.AtlHashTable.CNode*)GetPlexData(plex))
			{
				*(ATL.AtlHashTable.CNode**)((byte*)node + 8) = *(ATL.AtlHashTable.CNode**)((byte*)t + 44);
				*(ATL.AtlHashTable.CNode**)((byte*)t + 44) = node;
			}
		}
		ATL.AtlHashTable.CNode* pNewNode = *(ATL.AtlHashTable.CNode**)((byte*)t + 44);
		*(ATL.AtlHashTable.CNode**)((byte*)t + 44) = *(ATL.AtlHashTable.CNode**)((byte*)pNewNode + 8);
		ConstructNode(pNewNode, key, nHash);
		*(int*)((byte*)t + 4) = *(int*)((byte*)t + 4) + 1;
		ATL.AtlHashTable.CNode** bin = *(ATL.AtlHashTable.CNode***)t + iBin;
		*(ATL.AtlHashTable.CNode**)((byte*)pNewNode + 8) = *bin;
		*bin = pNewNode;
		if (*(uint*)((byte*)t + 4) > *(uint*)((byte*)t + 24) && !IsLocked(t))
		{
			Rehash(t, PickBinCount(t, *(uint*)((byte*)t + 4)));
		}
		return pNewNode;
	}

	/// <summary>
	/// Rehashes into nBins bins; 0 picks the bin count for the current count.
	/// </summary>
	internal unsafe static void Rehash(ATL.AtlHashTable* t, uint nBins) {
		if (nBins == 0)
		{
			nBins = PickBinCount(t, *(uint*)((byte*)t + 4));
		}
		if (nBins == *(uint*)((byte*)t + 8))
		{
			return;
		}
		if (*(int*)t == 0)
		{
			InitBins(t, nBins, false);
			return;
		}
		ATL.AtlHashTable.CNode** ppBins = (ATL.AtlHashTable.CNode**)memset(@new(nBins * 4u), 0, nBins * 4u);
		ATL.AtlHashTable.CNode** oldBins = *(ATL.AtlHashTable.CNode***)t;
		for (uint i = 0; i < *(uint*)((byte*)t + 8); i++)
		{
			ATL.AtlHashTable.CNode* node = oldBins[i];
			while (node != null)
			{
				ATL.AtlHashTable.CNode* next = *(ATL.AtlHashTable.CNode**)((byte*)node + 8);
				uint iDestBin = GetNodeHash(node) % nBins;
				*(ATL.AtlHashTable.CNode**)((byte*)node + 8) = ppBins[iDestBin];
				ppBins[iDestBin] = node;
				node = next;
			}
		}
		DeleteArray(oldBins);
		*(ATL.AtlHashTable.CNode***)t = ppBins;
		*(int*)((byte*)t + 8) = (int)nBins;
		UpdateThresholds(t);
	}

	/// <summary>
	/// The bin count for n elements: the smallest prime, 17 or more, not below n / optimal load.
	/// </summary>
	internal unsafe static uint PickBinCount(ATL.AtlHashTable* t, uint n) {
		uint nBins = (uint)Math.Ceiling(n / (double)(*(float*)((byte*)t + 12)));
		for (uint p = Math.Max(nBins, 17u); ; p++)
		{
			uint d = 2;
			while (d * d <= p && p % d != 0)
			{
				d++;
			}
			if (d * d > p)
			{
				return p;
			}
		}
	}
}
