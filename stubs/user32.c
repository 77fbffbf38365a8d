/* Stand-in for Windows' user32.dll, for runs and tests on Linux: a desktop of other programs'
 * windows read from the file named by USER32_DESKTOP, one window a line:
 *   handle parent process thread id left top right bottom class caption
 * The calls that src/NativeWin32.cs declares answer from that table. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define MAX_WINDOWS 256
#define MAX_ITEMS 32
#define TEXT_SIZE 256
#define DESKTOP 0x10010

typedef struct { int left, top, right, bottom; } RECT;
typedef struct {
    unsigned mask; int iItem, iSubItem; unsigned state; int stateMask;
    char *pszText; int cchTextMax, iImage; intptr_t lParam;
} LVITEM;
typedef struct {
    intptr_t handle, parent; int process, thread, id, alive, visible, count;
    RECT rect; char cls[TEXT_SIZE], text[TEXT_SIZE], items[MAX_ITEMS][TEXT_SIZE];
} Window;
typedef int (*EnumProc)(intptr_t hwnd, intptr_t lParam);

static Window windows[MAX_WINDOWS];
static int window_count = -1;
static intptr_t foreground, active, focus;

static void copy_text(char *to, const char *from, int size)
{
    snprintf(to, size, "%s", from ? from : "");
}

static void load_desktop(void)
{
    char line[1024];
    const char *path = getenv("USER32_DESKTOP");
    FILE *f = path ? fopen(path, "r") : NULL;
    window_count = 1;
    windows[0] = (Window){ .handle = DESKTOP, .alive = 1, .visible = 1, .cls = "#32769" };
    while (f && window_count < MAX_WINDOWS && fgets(line, sizeof line, f)) {
        Window *w = &windows[window_count];
        int caption = (int)strcspn(line, "\r\n");
        line[caption] = 0;
        if (line[0] == '#' || sscanf(line, "%li %li %i %i %i %i %i %i %i %255s %n", &w->handle, &w->parent,
                &w->process, &w->thread, &w->id, &w->rect.left, &w->rect.top, &w->rect.right, &w->rect.bottom,
                w->cls, &caption) < 10)
            continue;
        copy_text(w->text, line + caption, TEXT_SIZE);
        if (!w->parent)
            w->parent = DESKTOP;
        w->alive = w->visible = 1;
        window_count++;
    }
    if (f)
        fclose(f);
}

static Window *find(intptr_t hwnd)
{
    if (window_count < 0)
        load_desktop();
    for (int i = 0; i < window_count; i++)
        if (windows[i].handle == hwnd && windows[i].alive)
            return &windows[i];
    return NULL;
}

static void end_window(intptr_t hwnd)
{
    find(hwnd)->alive = 0;
    for (int i = 0; i < window_count; i++)
        if (windows[i].parent == hwnd && windows[i].alive)
            end_window(windows[i].handle);
}

static int copy_out(const char *from, char *to, int max)
{
    if (max <= 0)
        return 0;
    copy_text(to, from, max);
    return (int)strlen(to);
}

int IsWindow(intptr_t hwnd) { return find(hwnd) != NULL; }
intptr_t GetDesktopWindow(void) { return DESKTOP; }
intptr_t GetForegroundWindow(void) { return foreground; }

int ShowWindow(intptr_t hwnd, int command)
{
    Window *w = find(hwnd);
    int was = w && w->visible;
    if (w)
        w->visible = command != 0;
    return was;
}

static intptr_t remember(intptr_t *slot, intptr_t hwnd)
{
    intptr_t previous = *slot;
    if (!find(hwnd))
        return 0;
    *slot = hwnd;
    return previous;
}

intptr_t SetForegroundWindow(intptr_t hwnd) { remember(&foreground, hwnd); return find(hwnd) != NULL; }
intptr_t SetActiveWindow(intptr_t hwnd) { return remember(&active, hwnd); }
intptr_t SetFocus(intptr_t hwnd) { return remember(&focus, hwnd); }
int LockSetForegroundWindow(int code) { return 1; }
intptr_t SetCursorPos(int x, int y) { return 1; }

int AttachThreadInput(int from, int to, int attach) { return from != to; }

intptr_t BringWindowToTop(intptr_t hwnd)
{
    Window *w = find(hwnd), moved;
    int i = w ? (int)(w - windows) : 0, first = 0;
    if (!w)
        return 0;
    while (windows[first].parent != w->parent)
        first++;
    moved = *w;
    memmove(&windows[first + 1], &windows[first], (i - first) * sizeof(Window));
    windows[first] = moved;
    return 1;
}

int GetWindowText(intptr_t hwnd, char *text, int max)
{
    Window *w = find(hwnd);
    return w ? copy_out(w->text, text, max) : 0;
}

int InternalGetWindowText(intptr_t hwnd, char *text, int max) { return GetWindowText(hwnd, text, max); }

int GetClassName(intptr_t hwnd, char *cls, int max)
{
    Window *w = find(hwnd);
    return w ? copy_out(w->cls, cls, max) : 0;
}

int SetWindowText(intptr_t hwnd, const char *text)
{
    Window *w = find(hwnd);
    if (w)
        copy_text(w->text, text, TEXT_SIZE);
    return w != NULL;
}

intptr_t GetParent(intptr_t hwnd)
{
    Window *w = find(hwnd);
    return w && w->parent != DESKTOP ? w->parent : 0;
}

int GetWindowRect(intptr_t hwnd, RECT *rect)
{
    Window *w = find(hwnd);
    if (w)
        *rect = w->rect;
    return w != NULL;
}

int GetWindowThreadProcessId(intptr_t hwnd, int *process_id)
{
    Window *w = find(hwnd);
    if (w && process_id)
        *process_id = w->process;
    return w ? w->thread : 0;
}

intptr_t FindWindowEx(intptr_t parent, intptr_t next, const char *cls, const char *text)
{
    int i = 0;
    if (!find(parent ? parent : DESKTOP))
        return 0;
    if (next)
        while (i < window_count && windows[i].handle != next)
            i++;
    for (i = next ? i + 1 : 0; i < window_count; i++) {
        Window *w = &windows[i];
        if (w->alive && w->parent == (parent ? parent : DESKTOP) && (!cls || !strcasecmp(cls, w->cls))
                && (!text || !strcasecmp(text, w->text)))
            return w->handle;
    }
    return 0;
}

static int enum_children(intptr_t parent, EnumProc callback, intptr_t lParam)
{
    for (int i = 0; i < window_count; i++)
        if (windows[i].parent == parent && windows[i].alive)
            if (!callback(windows[i].handle, lParam) || !enum_children(windows[i].handle, callback, lParam))
                return 0;
    return 1;
}

int EnumChildWindows(intptr_t hwnd, EnumProc callback, intptr_t lParam)
{
    if (find(hwnd ? hwnd : DESKTOP))
        enum_children(hwnd ? hwnd : DESKTOP, callback, lParam);
    return 1;
}

int EnumThreadWindows(int thread, EnumProc callback, intptr_t lParam)
{
    int found = 0;
    find(DESKTOP);
    for (int i = 0; i < window_count; i++)
        if (windows[i].parent == DESKTOP && windows[i].alive && windows[i].thread == thread) {
            found = 1;
            if (!callback(windows[i].handle, lParam))
                return 0;
        }
    return found;
}

intptr_t SendMessage(intptr_t hwnd, int msg, int wParam, intptr_t lParam)
{
    Window *w = find(hwnd);
    LVITEM *item = (LVITEM *)lParam;
    int i;
    if (!w)
        return 0;
    switch (msg) {
    case 0xC: /* WM_SETTEXT */
        return SetWindowText(hwnd, (const char *)lParam);
    case 0xD: /* WM_GETTEXT */
        return copy_out(w->text, (char *)lParam, wParam);
    case 0x111: /* WM_COMMAND: BN_CLICKED (0) in the high word, a child's control id in the low */
        if ((wParam >> 16 & 0xFFFF) == 0)
            for (i = 0; i < window_count; i++)
                if (windows[i].parent == hwnd && windows[i].alive && windows[i].id == (wParam & 0xFFFF)) {
                    end_window(hwnd);
                    break;
                }
        return 0;
    case 0x112: /* WM_SYSCOMMAND */
        if ((wParam & 0xFFF0) == 0xF060) /* SC_CLOSE */
            end_window(hwnd);
        return 0;
    case 0x202: /* WM_LBUTTONUP */
        if (!strcasecmp(w->cls, "Button"))
            SendMessage(w->parent, 0x111, w->id & 0xFFFF, hwnd);
        return 0;
    case 0x143: /* CB_ADDSTRING */
        if (w->count == MAX_ITEMS)
            return -1;
        copy_text(w->items[w->count], (const char *)lParam, TEXT_SIZE);
        return w->count++;
    case 0x1007: /* LVM_INSERTITEM: at iItem, or last when iItem is past the end */
        if (w->count == MAX_ITEMS || item->iItem < 0)
            return -1;
        i = item->iItem < w->count ? item->iItem : w->count;
        memmove(w->items[i + 1], w->items[i], (w->count++ - i) * sizeof w->items[0]);
        copy_text(w->items[i], item->pszText, TEXT_SIZE);
        return i;
    case 0x1006: /* LVM_SETITEM */
        if (item->iItem < 0 || item->iItem >= w->count)
            return 0;
        copy_text(w->items[item->iItem], item->pszText, TEXT_SIZE);
        return 1;
    case 0x1005: /* LVM_GETITEM */
        if (item->iItem < 0 || item->iItem >= w->count)
            return 0;
        copy_out(w->items[item->iItem], item->pszText, item->cchTextMax);
        return 1;
    case 0x14D: /* CB_SELECTSTRING */
        for (i = 0; i < w->count; i++)
            if (!strncasecmp(w->items[i], (const char *)lParam, strlen((const char *)lParam))) {
                copy_text(w->text, w->items[i], TEXT_SIZE);
                return i;
            }
        return -1; /* CB_ERR */
    }
    return 0;
}

intptr_t PostMessage(intptr_t hwnd, int msg, int wParam, intptr_t lParam)
{
    if (!find(hwnd))
        return 0;
    SendMessage(hwnd, msg, wParam, lParam);
    return 1;
}
