/* Part of the HF25 stand-in: a pseudo-terminal has no modem lines (DTR, RTS, CTS...), so Linux answers
 * their ioctls with ENOTTY, and Mono's SerialPort.Open (Mono 6.8), which always sets DTR and RTS, fails
 * on the stand-in's port. Preloaded (LD_PRELOAD) into the Mono process that opens that port, it lets
 * the modem-line requests on a pseudo-terminal succeed with no line set; every other ioctl is left as is. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY
        && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
