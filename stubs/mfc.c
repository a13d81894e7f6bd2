/* Stand-in for MFC's exception throws. No exception can cross into Mono from here, so each
   writes what would be thrown to stderr and aborts, as an unhandled C++ exception ends a process. */
#include <stdio.h>
#include <stdlib.h>

void __attribute__((stdcall)) AfxThrowMemoryException(void) {
	fprintf(stderr, "unhandled CMemoryException\n");
	abort();
}

void __attribute__((stdcall)) AfxThrowOleException(int sc) {
	fprintf(stderr, "unhandled COleException: 0x%08X\n", (unsigned)sc);
	abort();
}
