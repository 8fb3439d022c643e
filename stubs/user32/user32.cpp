// Stand-in for Windows' user32 (not Windows' code): the window functions the project's code
// imports, answering as a desktop without Win32 windows would. There is no active window,
// enumerating the top-level windows finds none, and a call on a window handle fails (FALSE,
// 0, empty text), as it does for a handle that names no window. Mono finds this library for
// DllImport("user32.dll") and DllImport("user32") as libuser32.so beside the calling assembly.
#include <cstdint>

typedef void* HWND;
typedef int BOOL;
typedef int (*WNDENUMPROC)(HWND, intptr_t);

extern "C" {

HWND GetActiveWindow() { return nullptr; }

BOOL EnumWindows(WNDENUMPROC, intptr_t) { return 1; }

BOOL BringWindowToTop(HWND) { return 0; }

BOOL ShowWindow(HWND, int) { return 0; }

BOOL SetForegroundWindow(HWND) { return 0; }

uint32_t GetWindowThreadProcessId(HWND, uint32_t* processId)
{
    if (processId) *processId = 0;
    return 0;
}

int GetWindowTextW(HWND, char16_t* text, int maxCount)
{
    if (text && maxCount > 0) text[0] = 0;
    return 0;
}

int GetWindowTextA(HWND, char* text, int maxCount)
{
    if (text && maxCount > 0) text[0] = 0;
    return 0;
}

BOOL GetWindowPlacement(HWND, void*) { return 0; }

BOOL SetWindowPlacement(HWND, const void*) { return 0; }

BOOL EndDialog(HWND, intptr_t) { return 0; }

}
