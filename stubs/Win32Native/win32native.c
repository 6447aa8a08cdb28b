/*
 * Stand-in for the user32 and shell32 functions that the two programs call and Mono lacks.
 * It stands for a desktop with no other Windows programs: window enumeration and window lookups
 * find nothing, messages are delivered nowhere and the painting calls do nothing.
 * SHFileOperation does the real work: FO_COPY copies the source folder into the target folder
 * and FO_DELETE deletes it, with '\' in paths read as '/'.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/wait.h>
#include <spawn.h>

#define FO_COPY 2
#define FO_DELETE 3

typedef void *HWND;

int EnumWindows(void *proc, intptr_t lParam) { return 1; }
int EnumChildWindows(HWND parent, void *proc, intptr_t lParam) { return 1; }
intptr_t SendMessageA(HWND hWnd, int msg, intptr_t wParam, intptr_t lParam) { return 0; }
int ShowWindow(HWND hWnd, int nCmdShow) { return 0; }
int IsWindowVisible(HWND hWnd) { return 0; }
int GetWindowTextA(HWND hWnd, char *text, int max) { if (text && max > 0) text[0] = 0; return 0; }
int GetWindowTextLengthA(HWND hWnd) { return 0; }
HWND FindWindowExA(HWND parent, HWND after, const char *cls, const char *title) { return 0; }
HWND GetWindow(HWND hWnd, int cmd) { return 0; }
intptr_t GetWindowLongA(HWND hWnd, int index) { return 0; }
HWND GetDC(HWND hWnd) { return 0; }
int ReleaseDC(HWND hWnd, void *dc) { return 0; }
void *BeginPaint(HWND hWnd, void *ps) { return 0; }
int EndPaint(HWND hWnd, void *ps) { return 1; }
int GetClientRect(HWND hWnd, void *rect) { return 0; }
int InvalidateRect(HWND hWnd, void *rect, int erase) { return 1; }

#pragma pack(push, 1)
typedef struct {
    HWND hwnd;
    uint32_t wFunc;
    const char *pFrom;
    const char *pTo;
    short fFlags;
    int fAnyOperationsAborted;
    void *hNameMappings;
    const char *lpszProgressTitle;
} SHFILEOPSTRUCT;
#pragma pack(pop)

static char *unix_path(const char *path)
{
    char *p = strdup(path ? path : ""), *c;
    for (c = p; *c; c++)
        if (*c == '\\') *c = '/';
    return p;
}

static int run(char *const argv[])
{
    pid_t pid;
    int status;
    extern char **environ;
    if (posix_spawnp(&pid, argv[0], 0, 0, argv, environ) != 0)
        return 1;
    if (waitpid(pid, &status, 0) < 0)
        return 1;
    return WIFEXITED(status) ? WEXITSTATUS(status) : 1;
}

int SHFileOperation(SHFILEOPSTRUCT *op)
{
    int result = 1;
    char *from = unix_path(op->pFrom), *to = unix_path(op->pTo);
    if (op->wFunc == FO_COPY) {
        char *argv[] = { "cp", "-R", from, to, 0 };
        result = run(argv);
    } else if (op->wFunc == FO_DELETE) {
        char *argv[] = { "rm", "-rf", from, 0 };
        result = run(argv);
    }
    free(from);
    free(to);
    return result;
}
