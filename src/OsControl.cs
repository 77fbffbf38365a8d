using System;

namespace MibeNix
{
    /// <summary>
    /// Automation of a web browser uses the WebScript class. This class contains specific 
    /// automation information for a website like MOVEit including URL, field names and more.
    /// 
    /// In addition to web site specific information, the OS type in which the automation 
    /// software is running also affects how the automation should work. The OsControl class
    /// address the specifics of the operating system like cancel button, close button size/shape
    /// </summary>
    public class OsControl
    {
        /// <summary>
        /// The field initializers hold the XP values. Any OS the constructor does not recognise
        /// keeps them.
        /// </summary>
        public bool     bOsIsXp          = true;
        public bool     bOsIsVista       = false;

        public int      WM_SYSCOMMAND    = 0x112;
        public int      WM_COMMAND       = 0x111;
        public int      WM_LBUTTONDOWN   = 0x201;
        public int      WM_LBUTTONUP     = 0x202;
        public int      WM_KEYDOWN       = 0x100;
        public int      WM_KEYUP         = 0x101;
        public int      WM_SETFOCUS      = 0x7;
        public int      WM_SETTEXT       = 0xC;
        public int      WM_GETTEXT       = 0xD;
        /// <summary>
        /// Notification code sent in the high word of WM_COMMAND's wParam. The button id goes in
        /// the low word.
        /// </summary>
        public int      BN_CLICKED       = 0x0;

        public int      LVM_FIRST        = 0x1000;
        /// <summary>
        /// Each list view message is an offset from LVM_FIRST, for example 0x1000 + 5 = 0x1005.
        /// </summary>
        public int      LVM_GETTITEM     = (0x1000 + 5);
        public int      LVM_SETITEM      = (0x1000 + 6);
        public int      LVM_INSERTITEM   = (0x1000 + 7);

        public int      LVIF_TEXT      = 0x0001;
        public int      LVIF_IMAGE     = 0x0002;

        public int      VK_RETURN = 13;
        public int      VK_UP     = 38;
        public int      VK_RIGHT  = 39;
        public int      VK_DOWN   = 40;
        public int      VK_HOME   = 36;

        public int      MK_LBUTTON       = 0x0001;
        public int      SC_CLOSE         = 0xF060;

        public int      CB_ADDSTRING     = 0x143;
        public int      CB_SELECTSTRING  = 0x14D;

        public int      LSFW_LOCK        = 1;
        public int      LSFW_UNLOCK      = 2;
        public int      SW_RESTORE       = 9;

        public string   COMBO_BOX_CLASS      = "ComboBoxEx32";
        public string   BUTTON_CLASS         = "Button";
        /// <summary>
        /// 2 is the standard IDCANCEL control id for dialog buttons.
        /// </summary>
        public int      BUTTON_CANCEL        = 2;
        public int      BUTTON_CLOSE         = 2;
        /// <summary>
        /// Control id of the Save button in the browser's File Download dialog. It differs between
        /// XP (4424) and Vista (4427).
        /// </summary>
        public int      FILE_DOWNLOAD_SAVE_BUTTON = 4424;
        public int      SAVE_AS_SAVE_BUTTON   = 1;

        public OsControl()
        {
            OperatingSystem OSInfo = System.Environment.OSVersion;
            PlatformID os = OSInfo.Platform;

            switch( os )
            {
                case PlatformID.Win32Windows:
                    // WIN9X don't discuss due to MICROSOFT support
                    switch( OSInfo.Version.Minor )
                    {
                        case 0:
                        case 10:
                        case 90:
                        // Windows 9x versions fall through to the defaults, and nothing is
                        // changed.
                        default:
                            break;
                    }
                    break;

                case PlatformID.WinCE:
                default:
                    break;

                case PlatformID.Win32NT:
                    // WindowsNT
                    switch( OSInfo.Version.Major )
                    {
                        case 3:
                        case 4:
                        default:
                            break;

                        // Version 5.0 returns early and keeps the initializer values. 5.1 and
                        // later call SetOsControlForXp, which sets those same values.
                        case 5:
                            // NT WINNT Version 4.0, 5.0, 5.1, 5.2
                            if( OSInfo.Version.Minor == 0 )
                                return;
                            else
                                SetOsControlForXp();
                            break;

                        // Every 6.x minor version takes the Vista settings, not only 6.0.
                        case 6:
                            // Vista is Version 6.0
                            SetOsControlForVista();
                            break;
                    }
                    break;

            }
        }

        /// <summary>
        /// Resets every OS-dependent field, so calling this after the Vista settings fully restores
        /// the XP values.
        /// </summary>
        public void SetOsControlForXp()
        {
            bOsIsXp     = true;
            bOsIsVista  = false;

            COMBO_BOX_CLASS      = "ComboBoxEx32";
            BUTTON_CLASS         = "Button";
            BUTTON_CANCEL        = 2;
            BUTTON_CLOSE         = 2;
            FILE_DOWNLOAD_SAVE_BUTTON = 4424;
            SAVE_AS_SAVE_BUTTON   = 1;
        }

        /// <summary>
        /// Only the File Download Save button id differs from the XP settings.
        /// </summary>
        public void SetOsControlForVista()
        {
            bOsIsXp = false;
            bOsIsVista = true;

            COMBO_BOX_CLASS      = "ComboBoxEx32";
            BUTTON_CLASS         = "Button";
            BUTTON_CANCEL        = 2;
            BUTTON_CLOSE         = 2;

            FILE_DOWNLOAD_SAVE_BUTTON = 4427;
            SAVE_AS_SAVE_BUTTON   = 1;
        }
    }
}
