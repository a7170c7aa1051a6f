/* Stand-in for a real serial device's modem lines: preloaded (LD_PRELOAD), it lets the ioctls
 * that read and set DTR/RTS succeed on a pseudo-terminal, which has no such lines, so that Mono's
 * SerialPort opens it. Every other ioctl goes through unchanged.
 * Build: gcc -shared -fPIC -o modemlines.so modemlines.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real)(int, unsigned long, void *);
	va_list ap;
	void *arg;
	int result;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!real)
		real = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
	result = real(fd, request, arg);
	if (result != 0 && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
		if (request == TIOCMGET)
			*(int *)arg = 0;
		result = 0;
	}
	return result;
}
