using System;
using System.Runtime.InteropServices;

namespace MibeNix
{
    /// <summary>
    /// Static P/Invoke declarations for user32 and kernel32, used to find, focus and drive windows
    /// that belong to other processes, such as browser pop-up dialogs.
    /// </summary>
    public class NativeWin32
    {
        #region Imported Methods
        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern bool IsWindow(IntPtr hWnd);

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern bool ShowWindow(IntPtr hWnd, int iCommand);

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern IntPtr SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern bool LockSetForegroundWindow(int iLockCode);

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern IntPtr SetActiveWindow(IntPtr hWnd);

        /// <summary>
        /// The buffer holds at most 256 characters, so nMaxCount should not exceed 256. A larger
        /// count would let the call write past the marshalled buffer.
        /// </summary>
        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern int GetWindowText(IntPtr hWnd, out STRINGBUFFER WindowText, int nMaxCount);

        /// <summary>
        /// Same 256-character limit as GetWindowText. This variant reads the stored caption instead
        /// of sending WM_GETTEXT to the window.
        /// </summary>
        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern int InternalGetWindowText(IntPtr hWnd, out STRINGBUFFER WindowText, int nMaxCount);

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern int SetWindowText(IntPtr hWnd, string S);

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern int GetClassName(IntPtr hWnd, out STRINGBUFFER ClassName, int nMaxCount);

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern IntPtr GetParent(IntPtr hWnd);

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern IntPtr SetFocus(IntPtr hWnd);

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern IntPtr BringWindowToTop(IntPtr hWnd);

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern int GetWindowRect(IntPtr hwnd, ref RECT rc);

        /// <summary>
        /// The SendMessage overloads differ only in how lParam is marshalled: as an int, a string,
        /// a raw pointer or an LVITEM by reference. Choose the overload that matches what the
        /// message expects in lParam.
        /// </summary>
        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
        
        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern IntPtr GetDesktopWindow();
        
        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern IntPtr SetCursorPos(int X, int Y);

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, string lParam);

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, ref LVITEM lParam);

        /// <summary>
        /// PostMessage queues the message and returns at once. Nothing waits for the target window
        /// to handle it, unlike SendMessage.
        /// </summary>
        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern IntPtr PostMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

        /// <summary>
        /// There are two overloads because thread ids reach callers both as int
        /// (GetCurrentThreadId) and as uint (THREADENTRY32.th32ThreadId).
        /// </summary>
        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern bool EnumThreadWindows(int threadId, EnumThreadProc pfnEnum, IntPtr lParam);
        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern bool EnumThreadWindows(uint threadId, EnumThreadProc pfnEnum, IntPtr lParam);

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern bool EnumChildWindows(IntPtr hWnd, WndEnumProc pfnEnum, IntPtr lParam);

        /// <summary>
        /// Passing IntPtr.Zero for the title matches any caption. Starting from IntPtr.Zero for
        /// next searches from the first child.
        /// </summary>
        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindowEx(IntPtr parent, IntPtr next, string sClassName, IntPtr sWindowTitle);
        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindowEx(IntPtr parent, IntPtr next, string sClassName, string sWindowTitle);
        /// <summary>
        /// This overload allows an IntPtr.Zero class name, so the search matches by caption alone.
        /// </summary>
        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindowEx(IntPtr parent, IntPtr next, IntPtr sClassName, string sWindowTitle);

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern int GetWindowThreadProcessId(IntPtr hWnd, out int iProcessId);

        /// <summary>
        /// Attaching one thread's input to another's lets focus and foreground calls made for a
        /// window of a different thread take effect. Detach again with bAttach false afterwards.
        /// </summary>
        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern int AttachThreadInput(int iIdAttach, int iIdAttachTo, bool bAttach);

        [DllImport("kernel32")]
        public static extern int GetCurrentThreadId();

        [DllImport("kernel32")]
        public static extern int ExitProcess(int iExitCode);

        /// <summary>
        /// The snapshot handle this returns must be released with CloseHandle once the enumeration
        /// is finished.
        /// </summary>
        [DllImport("kernel32")]
        public static extern IntPtr CreateToolhelp32Snapshot(uint dwFlags, uint th32ProcessID);

        /// <summary>
        /// lppe.dwSize must be set to the marshalled size of PROCESSENTRY32 before the first call,
        /// or the call fails.
        /// </summary>
        [DllImport("kernel32")]
        public static extern bool Process32First(IntPtr hSnapshot, ref PROCESSENTRY32 lppe);

        [DllImport("kernel32")]
        public static extern bool Process32Next(IntPtr hSnapshot, ref PROCESSENTRY32 lppe);

        /// <summary>
        /// As with Process32First, lpte.dwSize must be set before the first call.
        /// </summary>
        [DllImport("kernel32")]
        public static extern bool Thread32First(IntPtr hSnapshot, ref THREADENTRY32 lpte);

        [DllImport("kernel32")]
        public static extern bool Thread32Next(IntPtr hSnapshot, ref THREADENTRY32 lpte);

        [DllImport("kernel32")]
        public static extern bool CloseHandle(IntPtr hSnapshot);
        #endregion

        #region Structures
        // RECT structure used by GetWindowRect
        public struct RECT
        {
            /// <summary>
            /// Screen coordinates from GetWindowRect. Width is right - left, for example 500 - 100
            /// = 400.
            /// </summary>
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        // Class name buffer
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct STRINGBUFFER
        {
            //Buffer used for storing string returned from a NativeMethod
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string szText;
        }

        // ListView Item Structure
        public struct LVITEM
        {
            public uint iMask;
            public int iItem;
            public int iSubitem;
            public uint iState;
            public int iStateMask;
            // Text to display when iMask has LVIF_TEXT
            // LVIF_TEXT = get text
            // if LVM_GETITEM then must be pointer to a writtable string buffer
            // if LVM_SETITEM then must point to string to set
            public string pszText;

            // Size of text buffer if LVM_GETITEM
            public int iTextMax;

            // Image
            public int iImage;
            /// <summary>
            /// Application-defined value stored with the list view item.
            /// </summary>
            public IntPtr lparam;
        }

        // Structure used by CreateToolhelp32Snapshot to enum processes.
        // The enumeration of processes requires a call to this function, which returns a 
        // handle to an internal snapshot object. The first process in the snapshot is obtained
        // by using the handle returned by CreateToolhelp32Snapshot in a subsequent call to 
        // the Process32First function. You use the handle, together with the Process32Next 
        // function, to step through the processes recorded in the snapshot.
        public struct PROCESSENTRY32
        {
            public uint dwSize;
            public uint cntUsage;
            public uint th32ProcessId;
            public IntPtr th32DefaultHeapId;
            public uint th32ModuleID;
            public uint cntThreads;
            public uint th32ParentProcessId;
            public Int32 pcPriClassBase;
            public uint dwFlags;
            /// <summary>
            /// 260 characters is the Win32 MAX_PATH length for the executable name.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szExeFile;
        }

        public struct THREADENTRY32
        {
            public uint dwSize;
            public uint cntUsage;
            public uint th32ThreadId;
            public uint th32OwnerProcessId;
            public uint tpBasePri;
            public uint tpDeltaPri;
            public uint dwFlags;
        }
        #endregion

        #region Constants, Delegate Declarations, and ValueTypes
        public delegate bool WndEnumProc(IntPtr hwnd, IntPtr lParam);
        public delegate bool EnumThreadProc(IntPtr hwnd, IntPtr lParam);

        /// <summary>
        /// Flag for CreateToolhelp32Snapshot that includes every process in the snapshot.
        /// </summary>
        public const uint TH32CS_SNAPPROCESS = 0x00000002;
        #endregion
    }
}
