/* Stand-in for Windows' wininet.dll: the one call the updater's Downloader makes.
   Built into stubs/bin/libwininet.so; Mono finds it for "wininet.dll" on LD_LIBRARY_PATH.
   It reports a LAN connection, through a proxy when the http_proxy variable is set. */
#include <stdlib.h>

#define INTERNET_CONNECTION_LAN 0x2
#define INTERNET_CONNECTION_PROXY 0x4

int InternetGetConnectedState(int *flags, int reserved)
{
    *flags = INTERNET_CONNECTION_LAN;
    if (getenv("http_proxy") != NULL)
        *flags |= INTERNET_CONNECTION_PROXY;
    return 1;
}
