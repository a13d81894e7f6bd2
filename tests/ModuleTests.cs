/*
 * Checks the state that the static constructor leaves after module load, and then the unload path.
 * Entries are appended to both exit lists in their encoded form. Two unload events are raised, and
 * the test checks that the entries ran once, last to first, with the app-domain list before the
 * process list, and that every flag, counter and handle went back to its unloaded value.
 */
using System;
using System.Collections.Generic;
using Xunit;

public unsafe class ModuleTests {
	private static readonly List<string> Calls = new List<string>();

	private static void First() { Calls.Add("first"); }

	private static void Second() { Calls.Add("second"); }

	private static void Process() { Calls.Add("process"); }

	// Appends an entry to an exit list the way an at-exit registration stores it: encoded.
	private static void Append(ref void* encodedEnd, void* entry) {
		// The list end is kept encoded, so it is decoded to write the entry and encoded again
		// after it moves one slot forward.
		void** end = (void**)Module1._decode_pointer(encodedEnd);
		*end = entry == null ? null : Module1._encode_pointer(entry);
		encodedEnd = Module1._encode_pointer(end + 1);
	}

	[Fact]
	public void LoadRegistersExitListsAndUnloadRunsThemOnce() {
		Assert.Equal(1, Module1.ExitRegistered);
		Assert.Equal(CrtImplementationDetails.Progress.State.Finished, Module1.StartupState);
		Assert.Equal(CrtImplementationDetails.Progress.State.Finished, Module1.LoadState);
		Assert.Equal(CrtImplementationDetails.Progress.State.Finished, Module1.InitState);
		Assert.Equal(__enative_startup_state.Done, Module1.__native_startup_state);
		Assert.True(Module1.ProcessInitialized && Module1.NativeInitialized && Module1.OwnsNativeStartup);
		// Both exit lists start with room for 32 entries.
		Assert.Equal(32u, Module1.__exit_list_size_m);
		Assert.Equal(32u, Module1.__exit_list_size_app_domain);
		Assert.True(Module1.HasHandle());
		// Each of the two exit lists raised the depth once, and RunExitList lowers it once per
		// list.
		Assert.Equal(2, Module1.InitDepth);

		Append(ref Module1.__onexitend_app_domain, (delegate*<void>)&First);
		Append(ref Module1.__onexitend_app_domain, null);
		Append(ref Module1.__onexitend_app_domain, (delegate*<void>)&Second);
		Append(ref Module1.__onexitend_m, (delegate*<void>)&Process);
		Module1.OnAppDomainUnload(null, EventArgs.Empty);
		// A second unload must not call any entry again, because each entry was overwritten with
		// the encoded null before its call.
		Module1.OnAppDomainUnload(null, EventArgs.Empty);

		// The app-domain list runs first, from last entry to first, then the process list.
		Assert.Equal(new[] { "second", "first", "process" }, Calls);
		Assert.False(Module1.ProcessInitialized || Module1.NativeInitialized || Module1.OwnsNativeStartup);
		Assert.Equal(__enative_startup_state.NotStarted, Module1.__native_startup_state);
		Assert.Equal(0, Module1.ModuleCount);
		Assert.Equal(0, Module1.InitDepth);
		Assert.False(Module1.HasHandle());
	}
}
