using System;
using System.IO;
using System.Runtime.InteropServices;
using MibeNix;

namespace MibeNixExample
{
    /// <summary>
    /// Plays the part of the automation program that uses MibeNix: answers the browser's
    /// download pop-ups with the settings of OsControl and WebScript.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: Example <download folder> <process name>");
                return 1;
            }

            OsControl os = new OsControl();
            Console.WriteLine("{0} settings, File Download Save button id {1}", os.bOsIsVista ? "Vista" : "XP", os.FILE_DOWNLOAD_SAVE_BUTTON);

            WebScript script = new WebScript();
            script.FileDownloadDialogTitle   = "File Download";
            script.DownloadSaveAsDialogTitle = "Save As";
            script.SecurityAlertDialogTitle  = "Security Alert";
            script.SaveButtonCaption         = "Save";
            script.YesButtonCaption          = "Yes";
            script.DownloadDirectory         = args[0];

            ListProcesses(args[1]);

            // File Download: bring it to the front and press Save.
            IntPtr download = FindDialog(script.FileDownloadDialogTitle);
            if (download != IntPtr.Zero)
            {
                NativeWin32.GetClassName(download, out NativeWin32.STRINGBUFFER className, 256);
                NativeWin32.RECT rect = new NativeWin32.RECT();
                NativeWin32.GetWindowRect(download, ref rect);
                Console.WriteLine("  class {0}, at {1},{2} size {3}x{4}", className.szText, rect.left, rect.top, rect.right - rect.left, rect.bottom - rect.top);

                int thread = NativeWin32.GetWindowThreadProcessId(download, out _);
                int self = NativeWin32.GetCurrentThreadId();
                NativeWin32.AttachThreadInput(self, thread, true);
                NativeWin32.ShowWindow(download, os.SW_RESTORE);
                NativeWin32.SetForegroundWindow(download);
                NativeWin32.AttachThreadInput(self, thread, false);

                NativeWin32.SendMessage(download, os.WM_COMMAND, (os.BN_CLICKED << 16) | os.FILE_DOWNLOAD_SAVE_BUTTON, 0);
                Console.WriteLine("  Save pressed, dialog {0}", NativeWin32.IsWindow(download) ? "still open" : "closed");
            }

            // Save As: put the download folder before the proposed file name and save.
            IntPtr saveAs = FindDialog(script.DownloadSaveAsDialogTitle);
            if (saveAs != IntPtr.Zero)
            {
                IntPtr combo = NativeWin32.FindWindowEx(saveAs, IntPtr.Zero, os.COMBO_BOX_CLASS, IntPtr.Zero);
                NativeWin32.GetWindowText(combo, out NativeWin32.STRINGBUFFER fileName, 256);
                NativeWin32.SendMessage(combo, os.WM_SETTEXT, 0, Path.Combine(script.DownloadDirectory, fileName.szText));
                IntPtr buffer = Marshal.AllocHGlobal(256 * 4);
                NativeWin32.SendMessage(combo, os.WM_GETTEXT, 256, buffer);
                Console.WriteLine("  file name set to {0}", Marshal.PtrToStringAuto(buffer));
                Marshal.FreeHGlobal(buffer);
                NativeWin32.SendMessage(saveAs, os.WM_COMMAND, (os.BN_CLICKED << 16) | os.SAVE_AS_SAVE_BUTTON, 0);
                Console.WriteLine("  Save pressed, dialog {0}", NativeWin32.IsWindow(saveAs) ? "still open" : "closed");
            }

            // Security Alert: click Yes with the mouse.
            IntPtr alert = FindDialog(script.SecurityAlertDialogTitle);
            if (alert != IntPtr.Zero)
            {
                IntPtr yes = NativeWin32.FindWindowEx(alert, IntPtr.Zero, os.BUTTON_CLASS, script.YesButtonCaption);
                NativeWin32.SendMessage(yes, os.WM_LBUTTONDOWN, os.MK_LBUTTON, 0);
                NativeWin32.SendMessage(yes, os.WM_LBUTTONUP, os.MK_LBUTTON, 0);
                Console.WriteLine("  {0} clicked, alert {1}", script.YesButtonCaption, NativeWin32.IsWindow(alert) ? "still open" : "closed");
            }
            return 0;
        }

        static IntPtr FindDialog(string title)
        {
            IntPtr dialog = NativeWin32.FindWindowEx(IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, title);
            Console.WriteLine("{0}: {1}", title, dialog == IntPtr.Zero ? "not open" : "open");
            return dialog;
        }

        static void ListProcesses(string name)
        {
            IntPtr snapshot = NativeWin32.CreateToolhelp32Snapshot(NativeWin32.TH32CS_SNAPPROCESS, 0);
            NativeWin32.PROCESSENTRY32 process = new NativeWin32.PROCESSENTRY32();
            process.dwSize = (uint)Marshal.SizeOf(typeof(NativeWin32.PROCESSENTRY32));
            Console.WriteLine("Processes named {0}:", name);
            for (bool more = NativeWin32.Process32First(snapshot, ref process); more; more = NativeWin32.Process32Next(snapshot, ref process))
                if (string.Equals(process.szExeFile, name, StringComparison.OrdinalIgnoreCase))
                    Console.WriteLine("  id {0}, {1} threads", process.th32ProcessId, process.cntThreads);
            NativeWin32.CloseHandle(snapshot);
        }
    }
}
