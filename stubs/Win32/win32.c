/* A stand-in for the few kernel32/user32 calls the code makes, for Mono on Linux.
   A named pipe \\server\pipe\NAME (or any other name) is a Unix-domain socket
   $XDG_RUNTIME_DIR (or /tmp) /pipe-name, lower-cased; the server part is ignored.
   Every instance of one name shares one listening socket; an instance holds one accepted client.
   Overlapped calls finish on a thread that sets the caller's .NET event through the embedding
   API of the running Mono. Errors come back through errno, set to the Win32 code. */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/eventfd.h>
#include <sys/socket.h>
#include <sys/un.h>
#include <unistd.h>

enum { FILE_NOT_FOUND = 2, INVALID_HANDLE = 6, GEN_FAILURE = 31, BROKEN_PIPE = 109, BAD_PATHNAME = 161,
	PIPE_BUSY = 231, NO_DATA = 232, PIPE_CONNECTED = 535, ABORTED = 995, IO_INCOMPLETE = 996,
	IO_PENDING = 997, PENDING = 0x103 };
typedef struct { uintptr_t Internal, InternalHigh; uint32_t Offset, OffsetHigh; void *hEvent; } OVERLAPPED;
typedef struct Listener { struct Listener *next; char path[sizeof(((struct sockaddr_un *)0)->sun_path)]; int fd, refs; } Listener;
typedef struct { Listener *l; int fd, cancel, busy, len; pthread_t th; OVERLAPPED *ov; void *buf; } Pipe;
#define INVALID ((void *)-1)

static Listener *listeners;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static int fail(int code) { errno = code; return 0; }
static int win(int e) {
	switch (e) {
	case ENOENT: case ECONNREFUSED: return FILE_NOT_FOUND;
	case EAGAIN: return PIPE_BUSY;
	case EPIPE: return NO_DATA;
	case ECONNRESET: return BROKEN_PIPE;
	case ENAMETOOLONG: return BAD_PATHNAME;
	default: return GEN_FAILURE;
	}
}

/* Sets (or resets) a Mono wait handle with System.Threading.NativeEventCalls, found at run time. */
static void *(*invoke)(void *, void *, void **, void **), *(*attach)(void *), *(*root)(void), *m_set, *m_reset;
static void (*detach)(void *);
static pthread_once_t once = PTHREAD_ONCE_INIT;
static void init(void) {
	void *(*corlib)(void) = dlsym(RTLD_DEFAULT, "mono_get_corlib");
	void *(*cls)(void *, const char *, const char *) = dlsym(RTLD_DEFAULT, "mono_class_from_name");
	void *(*method)(void *, const char *, int) = dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
	invoke = dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
	attach = dlsym(RTLD_DEFAULT, "mono_thread_attach");
	detach = dlsym(RTLD_DEFAULT, "mono_thread_detach");
	root = dlsym(RTLD_DEFAULT, "mono_get_root_domain");
	if (!corlib || !cls || !method) return;
	void *c = cls(corlib(), "System.Threading", "NativeEventCalls");
	m_set = method(c, "SetEvent_internal", 1);
	m_reset = method(c, "ResetEvent_internal", 1);
}
static void event(void *h, int set) {
	pthread_once(&once, init);
	void *arg = &h;
	if (h && m_set) invoke(set ? m_set : m_reset, NULL, &arg, NULL);
}

static int path_of(const char *name, struct sockaddr_un *a) {
	const char *p = strcasestr(name, "\\pipe\\"), *dir = getenv("XDG_RUNTIME_DIR");
	if (p && !strncmp(name, "\\\\", 2)) name = p + 6;
	int n = snprintf(a->sun_path, sizeof a->sun_path, "%s/pipe-", dir ? dir : "/tmp");
	if (n + strlen(name) >= sizeof a->sun_path) return fail(ENAMETOOLONG);
	for (char *d = a->sun_path + n; *name; name++) *d++ = *name == '/' ? '_' : tolower((unsigned char)*name);
	a->sun_family = AF_UNIX;
	return 1;
}

static Pipe *new_pipe(Listener *l, int fd) {
	Pipe *p = calloc(1, sizeof *p);
	p->l = l; p->fd = fd; p->cancel = eventfd(0, EFD_NONBLOCK | EFD_CLOEXEC);
	return p;
}

/* The pending operation: accept a client (no buffer) or read into buf; sets the event when done. */
static void *run(void *arg) {
	Pipe *p = arg;
	struct pollfd f[2] = { { p->buf ? p->fd : p->l->fd, POLLIN }, { p->cancel, POLLIN } };
	int n = 0, err = ABORTED;
	while (poll(f, 2, -1) >= 0 || errno == EINTR) {
		if (f[1].revents) break;
		n = p->buf ? recv(p->fd, p->buf, p->len, MSG_DONTWAIT) : accept4(p->l->fd, NULL, NULL, SOCK_CLOEXEC);
		if (n < 0 && errno == EAGAIN) continue;
		err = n < 0 ? win(errno) : p->buf ? (n ? 0 : BROKEN_PIPE) : 0;
		if (!p->buf && n >= 0) p->fd = n, n = 0;
		break;
	}
	p->ov->InternalHigh = n < 0 ? 0 : n;
	__atomic_store_n(&p->ov->Internal, err, __ATOMIC_RELEASE);
	void *t = attach ? attach(root()) : NULL;
	event(p->ov->hEvent, 1);
	if (t) detach(t);
	return NULL;
}
static void join(Pipe *p, int cancel) {
	if (!p->busy) return;
	uint64_t one = 1;
	if (cancel) write(p->cancel, &one, 8);
	pthread_join(p->th, NULL);
	read(p->cancel, &one, 8);
	p->busy = 0;
}
static int start(Pipe *p, OVERLAPPED *ov, void *buf, int len) {
	p->ov = ov; p->buf = buf; p->len = len; p->busy = 1;
	ov->Internal = PENDING; ov->InternalHigh = 0;
	pthread_create(&p->th, NULL, run, p);
	return fail(IO_PENDING);
}

void *CreateNamedPipe(const char *name, uint32_t mode, uint32_t type, uint32_t instances, uint32_t out, uint32_t in, uint32_t timeout, void *sa) {
	struct sockaddr_un a = {0};
	if (!path_of(name, &a)) return INVALID;
	pthread_mutex_lock(&lock);
	Listener *l = listeners;
	while (l && strcmp(l->path, a.sun_path)) l = l->next;
	if (!l) {
		int fd = socket(AF_UNIX, SOCK_STREAM | SOCK_NONBLOCK | SOCK_CLOEXEC, 0);
		unlink(a.sun_path);
		if (bind(fd, (struct sockaddr *)&a, sizeof a) || listen(fd, instances)) {
			int e = win(errno);
			close(fd);
			pthread_mutex_unlock(&lock);
			errno = e;
			return INVALID;
		}
		l = calloc(1, sizeof *l);
		strcpy(l->path, a.sun_path); l->fd = fd; l->next = listeners; listeners = l;
	}
	l->refs++;
	pthread_mutex_unlock(&lock);
	return new_pipe(l, -1);
}

int ConnectNamedPipe(Pipe *p, OVERLAPPED *ov) {
	join(p, 0);
	event(ov->hEvent, 0);
	int fd = accept4(p->l->fd, NULL, NULL, SOCK_CLOEXEC);
	if (fd >= 0) { p->fd = fd; return fail(PIPE_CONNECTED); }
	return errno == EAGAIN ? start(p, ov, NULL, 0) : fail(win(errno)); /* the code always passes an OVERLAPPED */
}

int DisconnectNamedPipe(Pipe *p) {
	join(p, 1);
	if (p->fd >= 0) close(p->fd);
	p->fd = -1;
	return 1;
}

int CloseHandle(Pipe *p) {
	if (!p || p == INVALID) return fail(INVALID_HANDLE);
	DisconnectNamedPipe(p);
	close(p->cancel);
	if (p->l) {
		pthread_mutex_lock(&lock);
		if (!--p->l->refs) {
			Listener **q = &listeners;
			while (*q != p->l) q = &(*q)->next;
			*q = p->l->next;
			close(p->l->fd); unlink(p->l->path); free(p->l);
		}
		pthread_mutex_unlock(&lock);
	}
	free(p);
	return 1;
}

void *CreateFile(const char *name, uint32_t access, uint32_t share, void *sa, uint32_t disposition, uint32_t flags, void *tmpl) {
	struct sockaddr_un a = {0};
	if (!path_of(name, &a)) return INVALID;
	int fd = socket(AF_UNIX, SOCK_STREAM | SOCK_NONBLOCK | SOCK_CLOEXEC, 0);
	if (connect(fd, (struct sockaddr *)&a, sizeof a)) {
		int e = win(errno);
		close(fd);
		errno = e;
		return INVALID;
	}
	fcntl(fd, F_SETFL, 0);
	return new_pipe(NULL, fd);
}

int SetNamedPipeHandleState(Pipe *p, int *mode, void *count, void *timeout) { return 1; }

int WriteFile(Pipe *p, const char *buf, int len, int *written, void *ov) {
	*written = 0;
	while (*written < len) {
		int n = send(p->fd, buf + *written, len - *written, MSG_NOSIGNAL);
		if (n < 0 && errno != EINTR) return fail(win(errno));
		if (n > 0) *written += n;
	}
	return 1;
}

int ReadFile(Pipe *p, void *buf, int len, int *got, OVERLAPPED *ov) {
	join(p, 0);
	*got = 0;
	if (ov) event(ov->hEvent, 0);
	int n;
	while ((n = recv(p->fd, buf, len, ov ? MSG_DONTWAIT : 0)) < 0 && errno == EINTR) ;
	if (n < 0 && errno == EAGAIN && ov) return start(p, ov, buf, len);
	if (n <= 0) return fail(n ? win(errno) : BROKEN_PIPE);
	if (ov) { ov->Internal = 0; ov->InternalHigh = n; event(ov->hEvent, 1); }
	*got = n;
	return 1;
}

int GetOverlappedResult(Pipe *p, OVERLAPPED *ov, int *got, int wait) {
	if (__atomic_load_n(&ov->Internal, __ATOMIC_ACQUIRE) == PENDING) {
		if (!wait) return fail(IO_INCOMPLETE);
		join(p, 0);
	}
	*got = ov->InternalHigh;
	return ov->Internal ? fail(ov->Internal) : 1;
}

int FormatMessage(int flags, void *src, int code, int lang, char *buf, int size, void *args) {
	static const struct { int code; const char *text; } texts[] = {
		{ FILE_NOT_FOUND, "The system cannot find the file specified." }, { INVALID_HANDLE, "The handle is invalid." },
		{ GEN_FAILURE, "A device attached to the system is not functioning." }, { BROKEN_PIPE, "The pipe has been ended." },
		{ BAD_PATHNAME, "The specified path is invalid." }, { PIPE_BUSY, "All pipe instances are busy." },
		{ NO_DATA, "The pipe is being closed." }, { PIPE_CONNECTED, "There is a process on other end of the pipe." },
		{ ABORTED, "The I/O operation has been aborted because of either a thread exit or an application request." },
		{ IO_INCOMPLETE, "Overlapped I/O event is not in a signaled state." }, { IO_PENDING, "Overlapped I/O operation is in progress." } };
	for (size_t i = 0; i < sizeof texts / sizeof *texts; i++)
		if (texts[i].code == code) return snprintf(buf, size, "%s", texts[i].text), strlen(buf);
	return 0;
}

void OutputDebugString(const char *text) { } /* no debugger attached: the text is lost, as on Windows */
int DestroyIcon(void *icon) { return 1; }   /* the handle from Bitmap.GetHicon owns no native icon here */
