/* Stand-in for the user32, gdi32 and kernel32 calls of part 004's ComputerInfo off Windows
   (mapped by 004's Intuit.Analytics.Client.Internal.Helper.dll.config under Mono): the screen
   device context is the X display, its density comes from the X screen, free disk space from
   statvfs. */
#include <stdint.h>
#include <sys/statvfs.h>

typedef struct _XDisplay Display;
Display *XOpenDisplay(const char *name);
int XCloseDisplay(Display *display);
int XDefaultScreen(Display *display);
int XDisplayWidth(Display *display, int screen);
int XDisplayWidthMM(Display *display, int screen);
int XDisplayHeight(Display *display, int screen);
int XDisplayHeightMM(Display *display, int screen);

enum { LOGPIXELSX = 88, LOGPIXELSY = 90 };

/* Only the whole screen (hWnd NULL) has a device context here; NULL fails as on Windows. */
void *GetDC(void *hWnd)
{
    return hWnd ? 0 : XOpenDisplay(0);
}

int ReleaseDC(void *hWnd, void *hDC)
{
    XCloseDisplay(hDC);
    return 1;
}

/* Dots per inch of the screen, rounded; 0 for any other index, as for an unknown one. */
int GetDeviceCaps(void *hdc, int index)
{
    Display *d = hdc;
    int s = XDefaultScreen(d);
    if (index == LOGPIXELSX)
        return (int)(XDisplayWidth(d, s) * 25.4 / XDisplayWidthMM(d, s) + 0.5);
    if (index == LOGPIXELSY)
        return (int)(XDisplayHeight(d, s) * 25.4 / XDisplayHeightMM(d, s) + 0.5);
    return 0;
}

int GetDiskFreeSpaceEx(const char *directory, uint64_t *freeBytesAvailable, uint64_t *totalBytes, uint64_t *totalFreeBytes)
{
    struct statvfs st;
    if (statvfs(directory, &st) != 0)
        return 0;
    *freeBytesAvailable = (uint64_t)st.f_bavail * st.f_frsize;
    *totalBytes = (uint64_t)st.f_blocks * st.f_frsize;
    *totalFreeBytes = (uint64_t)st.f_bfree * st.f_frsize;
    return 1;
}
