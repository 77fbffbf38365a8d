using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Xunit;

namespace MibeNix.Tests
{
    /// <summary>
    /// Runs on the stand-in for user32 and kernel32 in stubs/, with the sample desktop that
    /// test.runsettings names.
    /// </summary>
    public class NativeWin32Tests
    {
        private readonly OsControl os = new OsControl();

        [Fact]
        public void FindsADialogAndItsButtonAndReadsThem()
        {
            IntPtr alert = NativeWin32.FindWindowEx(IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, "Security Alert");
            Assert.True(NativeWin32.IsWindow(alert));
            IntPtr yes = NativeWin32.FindWindowEx(alert, IntPtr.Zero, os.BUTTON_CLASS, "Yes");
            Assert.NotEqual(IntPtr.Zero, yes);
            Assert.Equal(IntPtr.Zero, NativeWin32.FindWindowEx(alert, yes, os.BUTTON_CLASS, "Yes"));

            Assert.Equal(6, NativeWin32.GetClassName(alert, out NativeWin32.STRINGBUFFER name, 256));
            Assert.Equal("#32770", name.szText);
            NativeWin32.GetWindowText(alert, out NativeWin32.STRINGBUFFER caption, 256);
            Assert.Equal("Security Alert", caption.szText);
            NativeWin32.GetClassName(yes, out name, 256);
            Assert.Equal(os.BUTTON_CLASS, name.szText);
            Assert.Equal(2, NativeWin32.InternalGetWindowText(yes, out caption, 3));
            Assert.Equal("Ye", caption.szText);
            Assert.Equal(alert, NativeWin32.GetParent(yes));
        }

        [Fact]
        public void DrivesDialogsWithMessages()
        {
            IntPtr saveAs = NativeWin32.FindWindowEx(IntPtr.Zero, IntPtr.Zero, "#32770", "Save As");
            IntPtr combo = NativeWin32.FindWindowEx(saveAs, IntPtr.Zero, os.COMBO_BOX_CLASS, IntPtr.Zero);
            NativeWin32.SendMessage(combo, os.WM_SETTEXT, 0, "/tmp/report.zip");
            IntPtr buffer = Marshal.AllocHGlobal(256);
            Assert.Equal(15, NativeWin32.SendMessage(combo, os.WM_GETTEXT, 256, buffer).ToInt32());
            Assert.Equal("/tmp/report.zip", Marshal.PtrToStringAnsi(buffer));
            Marshal.FreeHGlobal(buffer);

            IntPtr list = NativeWin32.FindWindowEx(saveAs, IntPtr.Zero, "SysListView32", IntPtr.Zero);
            NativeWin32.LVITEM item = new NativeWin32.LVITEM { iMask = (uint)os.LVIF_TEXT, pszText = "b.zip" };
            NativeWin32.SendMessage(list, os.LVM_INSERTITEM, 0, ref item);
            item.pszText = "a.zip";
            NativeWin32.SendMessage(list, os.LVM_INSERTITEM, 0, ref item);
            item.iItem = 1;
            item.pszText = "c.zip";
            Assert.Equal(1, NativeWin32.SendMessage(list, os.LVM_SETITEM, 0, ref item).ToInt32());
            item.iItem = 0;
            item.pszText = new string(' ', 256);
            item.iTextMax = 256;
            NativeWin32.SendMessage(list, os.LVM_GETTITEM, 0, ref item);
            Assert.Equal("a.zip", item.pszText);
            item.iItem = 1;
            item.pszText = new string(' ', 256);
            item.iTextMax = 3;
            NativeWin32.SendMessage(list, os.LVM_GETTITEM, 0, ref item);
            Assert.Equal("c.", item.pszText);

            IntPtr download = NativeWin32.FindWindowEx(IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, "File Download");
            int click = os.BN_CLICKED << 16;
            NativeWin32.SendMessage(download, os.WM_COMMAND, click | 9999, 0);
            Assert.True(NativeWin32.IsWindow(download));
            NativeWin32.SendMessage(download, os.WM_COMMAND, click | os.FILE_DOWNLOAD_SAVE_BUTTON, 0);
            Assert.False(NativeWin32.IsWindow(download));
            Assert.Equal(IntPtr.Zero, NativeWin32.FindWindowEx(download, IntPtr.Zero, os.BUTTON_CLASS, "Save"));
        }

        [Fact]
        public void SnapshotHoldsThisProcessAndItsThread()
        {
            Process self = Process.GetCurrentProcess();
            IntPtr snapshot = NativeWin32.CreateToolhelp32Snapshot(NativeWin32.TH32CS_SNAPPROCESS | 4, 0);
            NativeWin32.PROCESSENTRY32 process = new NativeWin32.PROCESSENTRY32();
            Assert.False(NativeWin32.Process32First(snapshot, ref process));
            process.dwSize = (uint)Marshal.SizeOf(typeof(NativeWin32.PROCESSENTRY32));
            bool found = false;
            for (bool more = NativeWin32.Process32First(snapshot, ref process); more; more = NativeWin32.Process32Next(snapshot, ref process))
                if (process.th32ProcessId == self.Id)
                {
                    found = true;
                    Assert.Equal(self.ProcessName, process.szExeFile);
                    Assert.True(process.cntThreads > 0);
                }
            Assert.True(found);

            NativeWin32.THREADENTRY32 thread = new NativeWin32.THREADENTRY32();
            thread.dwSize = (uint)Marshal.SizeOf(typeof(NativeWin32.THREADENTRY32));
            int current = NativeWin32.GetCurrentThreadId();
            found = false;
            for (bool more = NativeWin32.Thread32First(snapshot, ref thread); more; more = NativeWin32.Thread32Next(snapshot, ref thread))
                found |= thread.th32ThreadId == current && thread.th32OwnerProcessId == self.Id;
            Assert.True(found);
            Assert.True(NativeWin32.CloseHandle(snapshot));
        }
    }
}
