/*
 * Stand-in for Windows' network connection API (mpr.dll), which can't be had here.
 * A share is a directory path, and a connection is a symbolic link from the local name to it.
 * Credentials are not checked: no sign-in service is rebuilt.
 */
#include <limits.h>
#include <stdlib.h>
#include <sys/stat.h>
#include <unistd.h>

typedef struct
{
    unsigned int dwScope, dwType, dwDisplayType, dwUsage;
    char *lpLocalName, *lpRemoteName, *lpComment, *lpProvider;
} NETRESOURCEA;

#define ERROR_BAD_NET_NAME 67
#define ERROR_ALREADY_ASSIGNED 85
#define ERROR_BAD_DEVICE 1200
#define ERROR_NOT_CONNECTED 2250

unsigned int WNetAddConnection2A(NETRESOURCEA *pNetResource, const char *csPassword, const char *csUser,
                                 unsigned int iFlags)
{
    struct stat st;
    char csShare[PATH_MAX];
    if (lstat(pNetResource->lpLocalName, &st) == 0)
        return ERROR_ALREADY_ASSIGNED;
    if (realpath(pNetResource->lpRemoteName, csShare) == NULL || stat(csShare, &st) != 0 || !S_ISDIR(st.st_mode))
        return ERROR_BAD_NET_NAME;
    if (symlink(csShare, pNetResource->lpLocalName) != 0)
        return ERROR_BAD_DEVICE;
    return 0;
}

unsigned int WNetCancelConnection2A(const char *csName, unsigned int iFlags, int bForce)
{
    struct stat st;
    if (lstat(csName, &st) != 0 || !S_ISLNK(st.st_mode) || unlink(csName) != 0)
        return ERROR_NOT_CONNECTED;
    return 0;
}
