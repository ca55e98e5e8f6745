/* Stand-in for the Windows mailslot calls of Zalronix.WEB.WebCtrl (CreateMailslot, ReadFile,
   CloseHandle from Kernel32; WebCtrl.dll.config maps them here). A mailslot is a local datagram
   socket named after the slot in Linux's abstract namespace; a handle is its descriptor.
   Built with -DWRITER it is mailslot-write SLOT MESSAGE, which writes one message into the slot
   as another program on the machine would. */
#include <stddef.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>
#include <sys/socket.h>
#include <sys/un.h>

static socklen_t slot_address(const char *name, struct sockaddr_un *addr)
{
	memset(addr, 0, sizeof(*addr));
	addr->sun_family = AF_UNIX;
	strncpy(addr->sun_path + 1, name, sizeof(addr->sun_path) - 2);
	return offsetof(struct sockaddr_un, sun_path) + 1 + strlen(addr->sun_path + 1);
}

#ifndef WRITER
/* The slot exists until its handle is closed; a second one of the same name fails, as on Windows.
   The read timeout is not kept: ReadFile returns at once when no message waits (timeout 0). */
long CreateMailslot(const char *name, unsigned max_size, unsigned read_timeout, void *security)
{
	struct sockaddr_un addr;
	int fd = socket(AF_UNIX, SOCK_DGRAM, 0);
	if (fd < 0) return -1;
	if (bind(fd, (struct sockaddr *)&addr, slot_address(name, &addr)) < 0) { close(fd); return -1; }
	return fd;
}

/* Reads the next whole message; FALSE when none waits. */
int ReadFile(long handle, void *buffer, unsigned size, unsigned *read, void *overlapped)
{
	ssize_t n = recv((int)handle, buffer, size, MSG_DONTWAIT);
	if (n < 0) return 0;
	*read = (unsigned)n;
	return 1;
}

int CloseHandle(long handle)
{
	return close((int)handle) == 0;
}
#else
int main(int argc, char **argv)
{
	struct sockaddr_un addr;
	int fd = socket(AF_UNIX, SOCK_DGRAM, 0);
	if (argc != 3) { fprintf(stderr, "usage: mailslot-write SLOT MESSAGE\n"); return 2; }
	if (sendto(fd, argv[2], strlen(argv[2]), 0, (struct sockaddr *)&addr, slot_address(argv[1], &addr)) < 0) { perror(argv[1]); return 1; }
	return 0;
}
#endif
