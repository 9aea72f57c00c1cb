/* Replacement of the Windows kernel32 calls that the engine makes, for running under Mono on
 * Linux: the file calls of its operating system file layer (Units/edbosfilemgr.cs), the loading
 * of external modules (LoadLibrary, GetProcAddress, FreeLibrary) and the text of an OS error
 * (FormatMessage). Files are opened, read, written, sized, flushed and byte-range locked through
 * POSIX calls. Share modes become whole-file flock locks and LockFile ranges become
 * open-file-description locks, both held per handle; as on Windows, a range that overlaps one
 * already locked is refused on the same handle too, and UnlockFile releases only a locked range.
 * Failures set errno to the Windows error code, which Mono hands to GetLastWin32Error. */
#define _GNU_SOURCE
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/types.h>
#include <unistd.h>

#define INVALID_HANDLE ((intptr_t)-1)
#define GENERIC_READ 0x80000000u
#define GENERIC_WRITE 0x40000000u

static int win_error(int e)
{
	switch (e) {
	case ENOENT: return 2;           /* ERROR_FILE_NOT_FOUND */
	case ENOTDIR: return 3;          /* ERROR_PATH_NOT_FOUND */
	case EMFILE: case ENFILE: return 4;
	case EACCES: case EPERM: case EROFS: return 5;
	case EBADF: return 6;
	case EEXIST: return 80;          /* ERROR_FILE_EXISTS */
	case ENOSPC: return 112;         /* ERROR_DISK_FULL */
	default: return 31;              /* ERROR_GEN_FAILURE */
	}
}

static int fail(int code)
{
	errno = code;
	return 0;
}

/* The path arrives as UTF-16 (CharSet.Unicode); it is turned into UTF-8 for open(), and a
 * backslash separates folders as on Windows. */
static char *utf8_path(const uint16_t *s)
{
	size_t n = 0, o = 0;
	while (s[n]) n++;
	char *r = malloc(n * 3 + 1);
	for (size_t i = 0; i < n; i++) {
		uint32_t c = s[i];
		if (c >= 0xD800 && c < 0xDC00 && i + 1 < n)
			c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
		if (c == '\\') r[o++] = '/';
		else if (c < 0x80) r[o++] = (char)c;
		else if (c < 0x800) { r[o++] = 0xC0 | (c >> 6); r[o++] = 0x80 | (c & 0x3F); }
		else if (c < 0x10000) { r[o++] = 0xE0 | (c >> 12); r[o++] = 0x80 | ((c >> 6) & 0x3F); r[o++] = 0x80 | (c & 0x3F); }
		else { r[o++] = 0xF0 | (c >> 18); r[o++] = 0x80 | ((c >> 12) & 0x3F); r[o++] = 0x80 | ((c >> 6) & 0x3F); r[o++] = 0x80 | (c & 0x3F); }
	}
	r[o] = 0;
	return r;
}

intptr_t CreateFile(const uint16_t *name, uint32_t access, uint32_t share, void *security,
	uint32_t disposition, uint32_t flags, intptr_t template_file)
{
	int mode = (access & GENERIC_WRITE) ? ((access & GENERIC_READ) ? O_RDWR : O_WRONLY) : O_RDONLY;
	switch (disposition) {
	case 1: mode |= O_CREAT | O_EXCL; break;  /* CREATE_NEW */
	case 2: case 4: mode |= O_CREAT; break;   /* CREATE_ALWAYS, OPEN_ALWAYS */
	}
	char *path = utf8_path(name);
	int fd = open(path, mode | O_CLOEXEC, 0666);
	free(path);
	if (fd < 0) {
		errno = win_error(errno);
		return INVALID_HANDLE;
	}
	/* A share mode of 0 denies every other opener; any other share mode admits other sharers. */
	if (flock(fd, (share == 0 ? LOCK_EX : LOCK_SH) | LOCK_NB) != 0) {
		close(fd);
		errno = 32;                      /* ERROR_SHARING_VIOLATION */
		return INVALID_HANDLE;
	}
	if ((disposition == 2 || disposition == 5) && ftruncate(fd, 0) != 0) {
		int e = win_error(errno);
		close(fd);
		errno = e;
		return INVALID_HANDLE;
	}
	return fd;
}

int ReadFile(intptr_t file, uint8_t *buffer, uint32_t count, uint32_t *done, void *overlapped)
{
	uint32_t total = 0;
	while (total < count) {
		ssize_t n = read((int)file, buffer + total, count - total);
		if (n < 0 && errno == EINTR) continue;
		if (n < 0) { *done = total; return fail(win_error(errno)); }
		if (n == 0) break;
		total += (uint32_t)n;
	}
	*done = total;
	return 1;
}

int WriteFile(intptr_t file, const uint8_t *buffer, uint32_t count, uint32_t *done, void *overlapped)
{
	uint32_t total = 0;
	while (total < count) {
		ssize_t n = write((int)file, buffer + total, count - total);
		if (n < 0 && errno == EINTR) continue;
		if (n < 0) { *done = total; return fail(win_error(errno)); }
		total += (uint32_t)n;
	}
	*done = total;
	return 1;
}

/* Moves the file pointer; the high half of the distance comes in and the high half of the new
 * position goes out through distance_high when it is given. Returns the low half, or 0xFFFFFFFF. */
uint32_t SetFilePointer(intptr_t file, int32_t distance, int32_t *distance_high, uint32_t method)
{
	int64_t offset = distance_high ? (((int64_t)*distance_high) << 32) | (uint32_t)distance : distance;
	off_t pos = lseek((int)file, offset, method == 0 ? SEEK_SET : method == 1 ? SEEK_CUR : SEEK_END);
	if (pos < 0) {
		errno = win_error(errno);
		return 0xFFFFFFFFu;
	}
	if (distance_high) *distance_high = (int32_t)((int64_t)pos >> 32);
	errno = 0;
	return (uint32_t)pos;
}

int SetEndOfFile(intptr_t file)
{
	off_t pos = lseek((int)file, 0, SEEK_CUR);
	if (pos < 0 || ftruncate((int)file, pos) != 0) return fail(win_error(errno));
	return 1;
}

int FlushFileBuffers(intptr_t file)
{
	if (fsync((int)file) != 0) return fail(win_error(errno));
	return 1;
}

static int lock_range(intptr_t file, short type, uint32_t off_low, uint32_t off_high,
	uint32_t len_low, uint32_t len_high)
{
	struct flock fl;
	memset(&fl, 0, sizeof fl);
	fl.l_type = type;
	fl.l_whence = SEEK_SET;
	fl.l_start = (off_t)(((uint64_t)off_high << 32) | off_low);
	fl.l_len = (off_t)(((uint64_t)len_high << 32) | len_low);
	if (fcntl((int)file, F_OFD_SETLK, &fl) != 0)
		return fail(errno == EAGAIN || errno == EACCES ? 33 : win_error(errno));  /* ERROR_LOCK_VIOLATION */
	return 1;
}

/* The ranges locked in this process, by handle. Another handle's open-file-description lock
 * refuses an overlapping range, but a handle's own does not, so a range that overlaps one held
 * here is refused; UnlockFile releases only a range held exactly, and CloseHandle drops the
 * handle's ranges with its locks. */
static struct locked { intptr_t file; uint64_t start, len; } *locked;
static size_t locked_count;
static pthread_mutex_t locked_mutex = PTHREAD_MUTEX_INITIALIZER;

int LockFile(intptr_t file, uint32_t off_low, uint32_t off_high, uint32_t len_low, uint32_t len_high)
{
	uint64_t start = ((uint64_t)off_high << 32) | off_low, len = ((uint64_t)len_high << 32) | len_low;
	int result = 1;
	pthread_mutex_lock(&locked_mutex);
	for (size_t i = 0; result && i < locked_count; i++)
		if (locked[i].file == file && start < locked[i].start + locked[i].len && locked[i].start < start + len)
			result = fail(33);           /* ERROR_LOCK_VIOLATION */
	if (result && (result = lock_range(file, F_WRLCK, off_low, off_high, len_low, len_high))) {
		locked = realloc(locked, (locked_count + 1) * sizeof *locked);
		locked[locked_count++] = (struct locked){ file, start, len };
	}
	pthread_mutex_unlock(&locked_mutex);
	return result;
}

int UnlockFile(intptr_t file, uint32_t off_low, uint32_t off_high, uint32_t len_low, uint32_t len_high)
{
	uint64_t start = ((uint64_t)off_high << 32) | off_low, len = ((uint64_t)len_high << 32) | len_low;
	int result = fail(158);              /* ERROR_NOT_LOCKED */
	pthread_mutex_lock(&locked_mutex);
	for (size_t i = 0; i < locked_count; i++)
		if (locked[i].file == file && locked[i].start == start && locked[i].len == len) {
			result = lock_range(file, F_UNLCK, off_low, off_high, len_low, len_high);
			if (result) locked[i] = locked[--locked_count];
			break;
		}
	pthread_mutex_unlock(&locked_mutex);
	return result;
}

int CloseHandle(intptr_t handle)
{
	pthread_mutex_lock(&locked_mutex);
	for (size_t i = locked_count; i-- > 0;)
		if (locked[i].file == handle) locked[i] = locked[--locked_count];
	pthread_mutex_unlock(&locked_mutex);
	if (close((int)handle) != 0) return fail(win_error(errno));
	return 1;
}

/* External modules and error texts: LoadLibrary, GetProcAddress and FreeLibrary on dlopen, dlsym
 * and dlclose; FormatMessage gives the text of a Windows error code that these calls set, from
 * strerror, and for a failed load or lookup dlerror's text, which names the file. */
#include <dlfcn.h>

static __thread char dl_error[512];

static void *dl_fail(int code)
{
	strncpy(dl_error, dlerror(), sizeof dl_error - 1);
	errno = code;
	return NULL;
}

intptr_t LoadLibrary(const uint16_t *name)
{
	char *path = utf8_path(name);
	void *module = dlopen(path, RTLD_NOW | RTLD_LOCAL);
	free(path);
	return (intptr_t)(module ? module : dl_fail(126));  /* ERROR_MOD_NOT_FOUND */
}

void *GetProcAddress(intptr_t module, const char *name)
{
	void *proc = dlsym((void *)module, name);
	return proc ? proc : dl_fail(127);                  /* ERROR_PROC_NOT_FOUND */
}

int FreeLibrary(intptr_t module)
{
	if (dlclose((void *)module) != 0) return fail(6);  /* ERROR_INVALID_HANDLE */
	return 1;
}

/* The POSIX error behind a Windows error code that win_error and these calls give. */
static int posix_error(uint32_t code)
{
	switch (code) {
	case 0: return 0;
	case 2: return ENOENT;
	case 3: return ENOTDIR;
	case 4: return EMFILE;
	case 5: return EACCES;
	case 6: return EBADF;
	case 32: return EBUSY;           /* ERROR_SHARING_VIOLATION */
	case 33: return EAGAIN;          /* ERROR_LOCK_VIOLATION */
	case 80: return EEXIST;
	case 112: return ENOSPC;
	case 158: return ENOLCK;         /* ERROR_NOT_LOCKED */
	default: return EIO;             /* ERROR_GEN_FAILURE */
	}
}

/* The text goes into the UTF-16 buffer (CharSet.Unicode) of size characters, ending with a 0. */
uint32_t FormatMessage(uint32_t flags, const void *source, uint32_t code, uint32_t language,
	uint16_t *buffer, uint32_t size, void *arguments)
{
	const char *text = code == 126 || code == 127 ? dl_error : strerror(posix_error(code));
	const unsigned char *s = (const unsigned char *)text;
	uint32_t n = 0;
	while (*s && n + 2 < size) {
		uint32_t c = *s++;
		int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
		c &= 0xFF >> (more ? more + 2 : 0);
		while (more-- > 0 && (*s & 0xC0) == 0x80) c = (c << 6) | (*s++ & 0x3F);
		if (c >= 0x10000) { buffer[n++] = 0xD800 + ((c - 0x10000) >> 10); c = 0xDC00 + (c & 0x3FF); }
		buffer[n++] = (uint16_t)c;
	}
	buffer[n] = 0;
	return n;
}
