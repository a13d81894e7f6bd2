/* Stand-in for the C runtime parts of the module's native half: operator new and delete[],
   pointer encoding for the exit lists, and _cexit. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/random.h>

static uintptr_t cookie;

__attribute__((constructor)) static void init_cookie(void) {
	getrandom(&cookie, sizeof cookie, 0);
}

void *new(unsigned size) { return malloc(size); }

void DeleteArray(void *p) { free(p); }

void *_encode_pointer(void *p) { return (void *)((uintptr_t)p ^ cookie); }

void *_decode_pointer(void *p) { return (void *)((uintptr_t)p ^ cookie); }

void *_encoded_null(void) { return _encode_pointer(NULL); }

void _cexit(void) { fflush(NULL); }
