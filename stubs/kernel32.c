/* Stand-in for Windows' kernel32.dll, for runs and tests on Linux: the calls that
 * src/NativeWin32.cs declares, with snapshots of the processes and threads read from /proc. */
#define _GNU_SOURCE
#include <dirent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define TH32CS_SNAPPROCESS 2
#define TH32CS_SNAPTHREAD 4

typedef struct {
    unsigned dwSize, cntUsage, th32ProcessID; intptr_t th32DefaultHeapID;
    unsigned th32ModuleID, cntThreads, th32ParentProcessID; int pcPriClassBase;
    unsigned dwFlags; char szExeFile[260];
} PROCESSENTRY32;
typedef struct {
    unsigned dwSize, cntUsage, th32ThreadID, th32OwnerProcessID, tpBasePri, tpDeltaPri, dwFlags;
} THREADENTRY32;
typedef struct {
    PROCESSENTRY32 *processes; THREADENTRY32 *threads;
    int process_count, thread_count, next_process, next_thread;
} Snapshot;

int GetCurrentThreadId(void) { return gettid(); }
int ExitProcess(int code) { exit(code); }

/* Reads /proc/PID/stat: the name between the parentheses, the parent and the thread count. */
static int read_process(int pid, PROCESSENTRY32 *p)
{
    char path[64], line[1024], *open, *close;
    FILE *f;
    snprintf(path, sizeof path, "/proc/%d/stat", pid);
    if (!(f = fopen(path, "r")))
        return 0;
    open = fgets(line, sizeof line, f) ? strchr(line, '(') : NULL;
    close = open ? strrchr(line, ')') : NULL;
    fclose(f);
    if (!close)
        return 0;
    *p = (PROCESSENTRY32){ .dwSize = sizeof *p, .th32ProcessID = pid };
    snprintf(p->szExeFile, sizeof p->szExeFile, "%.*s", (int)(close - open - 1), open + 1);
    return sscanf(close + 2, "%*c %u %*d %*d %*d %*d %*u %*u %*u %*u %*u %*u %*u %*d %*d %*d %*d %u",
                  &p->th32ParentProcessID, &p->cntThreads) == 2;
}

static void add_threads(Snapshot *s, int pid)
{
    char path[64];
    struct dirent *e;
    DIR *d;
    snprintf(path, sizeof path, "/proc/%d/task", pid);
    if (!(d = opendir(path)))
        return;
    while ((e = readdir(d)))
        if (atoi(e->d_name) > 0) {
            s->threads = realloc(s->threads, (s->thread_count + 1) * sizeof *s->threads);
            s->threads[s->thread_count++] = (THREADENTRY32){ .dwSize = sizeof(THREADENTRY32),
                .th32ThreadID = atoi(e->d_name), .th32OwnerProcessID = pid };
        }
    closedir(d);
}

intptr_t CreateToolhelp32Snapshot(unsigned flags, unsigned process_id)
{
    Snapshot *s;
    struct dirent *e;
    DIR *d = flags & (TH32CS_SNAPPROCESS | TH32CS_SNAPTHREAD) ? opendir("/proc") : NULL;
    if (!d)
        return -1;
    s = calloc(1, sizeof *s);
    while ((e = readdir(d))) {
        int pid = atoi(e->d_name);
        PROCESSENTRY32 p;
        if (pid <= 0 || !read_process(pid, &p))
            continue;
        if (flags & TH32CS_SNAPPROCESS) {
            s->processes = realloc(s->processes, (s->process_count + 1) * sizeof p);
            s->processes[s->process_count++] = p;
        }
        if (flags & TH32CS_SNAPTHREAD)
            add_threads(s, pid);
    }
    closedir(d);
    return (intptr_t)s;
}

int Process32Next(intptr_t handle, PROCESSENTRY32 *p)
{
    Snapshot *s = (Snapshot *)handle;
    if (p->dwSize != sizeof *p || s->next_process >= s->process_count)
        return 0;
    *p = s->processes[s->next_process++];
    return 1;
}

int Process32First(intptr_t handle, PROCESSENTRY32 *p)
{
    ((Snapshot *)handle)->next_process = 0;
    return Process32Next(handle, p);
}

int Thread32Next(intptr_t handle, THREADENTRY32 *t)
{
    Snapshot *s = (Snapshot *)handle;
    if (t->dwSize != sizeof *t || s->next_thread >= s->thread_count)
        return 0;
    *t = s->threads[s->next_thread++];
    return 1;
}

int Thread32First(intptr_t handle, THREADENTRY32 *t)
{
    ((Snapshot *)handle)->next_thread = 0;
    return Thread32Next(handle, t);
}

int CloseHandle(intptr_t handle)
{
    Snapshot *s = (Snapshot *)handle;
    if (!handle || handle == -1)
        return 0;
    free(s->processes);
    free(s->threads);
    free(s);
    return 1;
}
