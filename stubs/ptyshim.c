/*
 * Stand-in for a real serial device's modem lines, for tests and tries against stubs/radio.py.
 * Built as a preload library (LD_PRELOAD): Mono's SerialPort.Open sets DTR and RTS, and on a
 * pseudo-terminal those ioctls answer ENOTTY, so Open throws. Where the device answers ENOTTY to
 * TIOCMGET, TIOCMSET, TIOCMBIS or TIOCMBIC, this answers success (TIOCMGET: no lines set); every
 * other call goes to the C library unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *) = 0;
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
    {
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    }
    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY
        && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
        {
            *(int *)arg = 0;
        }
        errno = 0;
        return 0;
    }
    return result;
}
