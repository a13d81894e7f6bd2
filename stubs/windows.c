/* Stand-in for the Windows API calls the module makes: files (a file descriptor is the handle,
   -1 the invalid one), critical sections and UuidCreate. */
#define _FILE_OFFSET_BITS 64
#include <fcntl.h>
#include <string.h>
#include <sys/random.h>
#include <unistd.h>

#define WINAPI __attribute__((stdcall))

void *WINAPI CreateFileA(const char *name, unsigned access, unsigned share, void *security,
	unsigned disposition, unsigned flags, void *template_file) {
	/* GENERIC_READ 0x80000000, GENERIC_WRITE 0x40000000. */
	int mode = (access & 0x80000000u) ? ((access & 0x40000000u) ? O_RDWR : O_RDONLY) : O_WRONLY;
	/* CREATE_NEW 1, CREATE_ALWAYS 2, OPEN_EXISTING 3, OPEN_ALWAYS 4, TRUNCATE_EXISTING 5. */
	static const int dispositions[] = { 0, O_CREAT | O_EXCL, O_CREAT | O_TRUNC, 0, O_CREAT, O_TRUNC };
	return (void *)open(name, mode | (disposition <= 5 ? dispositions[disposition] : 0), 0666);
}

unsigned WINAPI SetFilePointer(void *handle, int distance, int *distance_high, unsigned method) {
	long long offset = distance_high ? ((long long)*distance_high << 32) | (unsigned)distance : distance;
	long long position = lseek((int)handle, offset, (int)method);
	if (position < 0)
		return 0xFFFFFFFFu;
	if (distance_high)
		*distance_high = (int)(position >> 32);
	return (unsigned)position;
}

int WINAPI CloseHandle(void *handle) { return close((int)handle) == 0; }

/* No lock is ever taken through this stand-in, so deleting one only clears it. */
void WINAPI DeleteCriticalSection(void *section) { memset(section, 0, 24); }

int WINAPI UuidCreate(unsigned char *uuid) { return getrandom(uuid, 16, 0) == 16 ? 0 : 1; }
