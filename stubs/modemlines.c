/* Stand-in for a USB serial adapter's modem lines (RTS, DTR, ...). Mono's SerialPort sets them with
   TIOCMGET/TIOCMSET, which a pseudo-terminal refuses with ENOTTY. Built into stubs/bin/libmodemlines.so
   and loaded with LD_PRELOAD: its ioctl calls the real one and, where that fails so for a modem-line
   request, keeps the line bits itself. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lineBits;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*realIoctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    int *bits = va_arg(args, int *);
    va_end(args);
    if (!realIoctl)
        realIoctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    int result = realIoctl(fd, request, bits);
    if (result != -1 || errno != ENOTTY)
        return result;
    switch (request)
    {
    case TIOCMGET: *bits = lineBits; return 0;
    case TIOCMSET: lineBits = *bits; return 0;
    case TIOCMBIS: lineBits |= *bits; return 0;
    case TIOCMBIC: lineBits &= ~*bits; return 0;
    }
    return result;
}
