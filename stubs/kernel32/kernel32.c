/* Stand-in for the two calls of Windows' kernel32.dll that Timer.cs makes, which Mono on Linux
   lacks. Built into a shared library and loaded with LD_PRELOAD (see build.sh). */
#include <time.h>

int QueryPerformanceCounter(long long *count)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    *count = (long long)now.tv_sec * 1000000000LL + now.tv_nsec;
    return 1;
}

int QueryPerformanceFrequency(long long *frequency)
{
    *frequency = 1000000000LL;
    return 1;
}
