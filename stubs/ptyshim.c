/* Stand-in for the modem-control lines of a real serial port.
 * Mono's SerialPort sets and reads DTR/RTS with TIOCMBIS/TIOCMBIC/TIOCMGET/TIOCMSET, which a pty
 * refuses, so it will not open one. Preloaded (LD_PRELOAD=stubs/build/libptyshim.so), this lets
 * those four ioctls succeed on a terminal that has no modem lines; every other call is untouched. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result < 0 && (errno == ENOTTY || errno == EINVAL) &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET && arg)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
