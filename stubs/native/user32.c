/* Stand-in for the two Windows user32 entry points that FormMainBase calls when it adds the About
 * item to the system menu. Under Mono on Linux there is no system menu: the window's menu handle
 * is the window handle itself and appending an item succeeds without showing anything. The About
 * box is still reached through WndProc with WM_SYSCOMMAND / IDM_ABOUT. */
#include <stdint.h>

intptr_t GetSystemMenu(intptr_t hWnd, int bRevert)
{
    return hWnd;
}

int AppendMenu(intptr_t hMenu, int wFlags, intptr_t wIDNewItem, const char *lpNewItem)
{
    return hMenu != 0;
}
