/* Device stand-in helper (not part of the product): an LD_PRELOAD library that lets Mono's
 * SerialPort open the pseudo-terminal of stubs/device.py.
 * - Mono sets the DTR/RTS modem lines when it opens a port; a pseudo-terminal has no modem lines
 *   and refuses those ioctl calls.
 * - A pseudo-terminal keeps no parity or character size, and glibc's tcsetattr reports the
 *   dropped settings (7E1) as EINVAL.
 * Only those calls are made to succeed, on a pseudo-terminal; every other call goes through.
 * Build: gcc -shared -fPIC -o stubs/ptyshim.so stubs/ptyshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <string.h>
#include <termios.h>
#include <unistd.h>
#include <sys/ioctl.h>

static int is_pty(int fd)
{
	char name[64];
	return ttyname_r(fd, name, sizeof name) == 0 && strncmp(name, "/dev/pts/", 9) == 0;
}

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, void *);
	va_list ap;
	void *arg;
	int rc;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
	rc = real_ioctl(fd, request, arg);
	if (rc == -1 && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC) && is_pty(fd)) {
		if (request == TIOCMGET)
			*(int *)arg = 0;
		return 0;
	}
	return rc;
}

int tcsetattr(int fd, int actions, const struct termios *settings)
{
	static int (*real_tcsetattr)(int, int, const struct termios *);
	int rc;

	if (!real_tcsetattr)
		real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
	rc = real_tcsetattr(fd, actions, settings);
	return rc == -1 && is_pty(fd) ? 0 : rc;
}
