/* Stand-in for the native ASF writer. It keeps its state in the caller's storage (VMSASFWriter,
   64 bytes) and counts what it is given instead of encoding an ASF file. */
#include <limits.h>
#include <stdlib.h>
#include <string.h>

#define THISCALL __attribute__((thiscall))
#define E_FAIL ((int)0x80004005)

typedef struct { unsigned char bytes[16]; } guid;

typedef struct {
	void *sink;
	void *logger;
	guid file_id;
	unsigned samples;
	unsigned long long bytes;
	unsigned end_ms; /* the furthest end of the samples taken */
	unsigned long long duration;
	unsigned char *header;
	int header_length;
	int closed;
} asf_writer;

_Static_assert(sizeof(asf_writer) <= 64, "VMSASFWriter in src/Types.cs holds 64 bytes");

asf_writer *THISCALL ConstructAsfWriter(asf_writer *w) {
	return memset(w, 0, sizeof *w);
}

int THISCALL InitializeAsfWriter(asf_writer *w, void *sink, void *logger, guid file_id, int a,
	unsigned b, unsigned short c, unsigned d, unsigned e, _Bool f) {
	w->sink = sink;
	w->logger = logger;
	w->file_id = file_id;
	return 0;
}

/* start is in ms, duration in 100-ns units; UINT_MAX means the sample has none. */
int THISCALL WriteSample(asf_writer *w, unsigned stream, unsigned start, unsigned duration,
	unsigned char key_frame, void *data, unsigned length) {
	if (w->closed)
		return E_FAIL;
	unsigned end = start + (duration == UINT_MAX ? 0 : duration / 10000);
	w->samples++;
	w->bytes += length;
	if (end > w->end_ms)
		w->end_ms = end;
	return 0;
}

void THISCALL SetHeader(asf_writer *w, unsigned char *header, int length) {
	free(w->header);
	w->header = malloc(length);
	memcpy(w->header, header, length);
	w->header_length = length;
}

void THISCALL GetHeader(asf_writer *w, unsigned char *header, int *length) {
	memcpy(header, w->header, w->header_length);
	*length = w->header_length;
}

int THISCALL SetWriterDuration(asf_writer *w, unsigned long long duration) {
	w->duration = duration;
	return 0;
}

unsigned THISCALL GetWriterValue(asf_writer *w) { return w->end_ms; }

int THISCALL CloseAsfWriter(asf_writer *w) {
	w->closed = 1;
	return 0;
}
