/*
 * Sends messages to windows of other processes that are found by process name. SendWord packs a
 * string into a COPYDATASTRUCT and delivers it with WM_COPYDATA. SendEvent sends a bare message
 * number with zero parameters, and BringAppToForward restores main windows. For the menu process,
 * the target is a visible top-level window whose caption matches one of a fixed set of menu
 * titles, found with EnumWindows. The other process's main window is not used there. Buffers
 * returned by VarPtr belong to the caller and are freed right after SendMessage, which blocks
 * until the target has handled the message.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace InteractiveAnimationViewer
{//-----------------------------------------------------------------------------   
    /// <summary>
    /// Trieda pre prácu s Windows správami (messages) 
    /// </summary>
    class UnmanagedMethods
    {
        /// <summary>
        /// The int overload serves SendEvent, whose messages carry zero in both parameters. The
        /// IntPtr overload below carries a pointer in lParam for WM_COPYDATA.
        /// </summary>
        [DllImport("user32", EntryPoint = "SendMessageA")]
        private static extern int SendMessage(IntPtr Hwnd, int wMsg, int wParam, int lParam);
        /// <summary>
        /// Pointers are passed as IntPtr, so this signature and COPYDATASTRUCT fit a 32-bit and a
        /// 64-bit process.
        /// </summary>
        [DllImport("user32", EntryPoint = "SendMessageA")]
        private static extern IntPtr SendMessage(IntPtr Hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("User32.dll", EntryPoint = "GetDC")]
        public static extern IntPtr GetDC(IntPtr hwnd);
        [DllImport("User32.dll", EntryPoint = "ReleaseDC")]
        public static extern void ReleaseDC(IntPtr hwnd, IntPtr dc);

        /// <summary>
        /// Mirrors the Win32 COPYDATASTRUCT field order. A C# struct is sequential by default, so
        /// StructureToPtr writes the fields in this order with platform padding.
        /// </summary>
        internal struct COPYDATASTRUCT
        {
            internal IntPtr dwData;
            internal int cbData;
            internal IntPtr lpData;
        }

        /// <summary>
        /// These are standard Win32 message numbers plus a ShowWindow command. SendEvent takes such
        /// a number as eventConst.
        /// </summary>
        internal static int WM_COPYDATA = 0x4a;
        internal static int WM_CLOSE = 0x10;
        internal static int WM_ACTIVATE = 0x6;

        internal static int WM_ACTIVATEAPP = 0x1C;

        internal static int SW_RESTORE = 9;

        // Prepočíta adresu Dim param As String tak, aby sa dala odoslať cez SendMessage ako param:
        // a copy in unmanaged memory that stays put until the caller frees it with
        // Marshal.FreeHGlobal once the message has been sent.
        private IntPtr VarPtr(object obj)
        {
            // Strings are copied as UTF-16 with their own terminator. Any other object is
            // marshalled into a block of Marshal.SizeOf bytes, so it has to be a struct that
            // Marshal can lay out, such as COPYDATASTRUCT.
            if (obj is string)
                return Marshal.StringToHGlobalUni((string)obj);
            IntPtr pObject = Marshal.AllocHGlobal(Marshal.SizeOf(obj));
            Marshal.StructureToPtr(obj, pObject, false);
            return pObject;
        }

        internal void SendWord(string app, string param)
        {

            UnmanagedMethods.COPYDATASTRUCT cds;
            cds = new UnmanagedMethods.COPYDATASTRUCT();

            string cmd = param + "\0";

            cds.dwData = (IntPtr)1351;
            cds.lpData = VarPtr(cmd);
            // cbData counts UTF-16 bytes, two per char, including the appended null. For param
            // "mama", cmd has 5 chars and cbData is 10.
            cds.cbData = cmd.Length * 2;

            {
                EnumWindows vw = new EnumWindows(); //zoznam vsetkych windows
                vw.GetWindows();
                EnumWindowsCollection wcol = vw.Items;
                IntPtr ihnd=IntPtr.Zero;//uchovavam si hnadla okna, v ktromm s nachadzam

                //najprv vyberiem aktualne otvorene okno
                if (app == IViewerSettings.MenuProcessName)
                {
                    // This break only leaves the switch, not the foreach. With several matching
                    // visible windows, the last one enumerated wins, and with none, ihnd stays
                    // IntPtr.Zero.
                    foreach (EnumWindowsItem w in wcol)
                    {
                        if (w.Visible == true)
                        {
                            switch (w.Text)
                            {
                                case "Hlavné menu":
                                case "Menu cvičení":
                                case "Menu slovníka":
                                case "O Programe":
                                case "Pre prvákov":
                                case "Pre druhákov a tretiakov (ť)":
                                case "Pre druhákov a tretiakov (ľ)":
                                    ihnd = w.Handle;
                                    break;
                                default:
                                    break;

                            }
                        }
                    }
                    //odosielam spravu MpsSjMenu
                    Process[] procs = Process.GetProcessesByName(app);
                    // ihnd gets the message once, however many menu processes run. The method
                    // returns early only when the menu process exists.
                    if (procs.Length > 0)
                    {
                        foreach (Process proc in procs)
                        {
                            // lParam of WM_COPYDATA must point to the structure, so it is copied
                            // to unmanaged memory and freed as soon as SendMessage returns.
                            IntPtr pCds = VarPtr(cds);
                            SendMessage(ihnd, UnmanagedMethods.WM_COPYDATA, IntPtr.Zero, pCds);
                            Marshal.FreeHGlobal(pCds);
                            break;
                        }
                        // The string buffer is freed here because the early return skips the
                        // shared free below.
                        Marshal.FreeHGlobal(cds.lpData);
                        return;//ukončim metódu po úspešnom odoslaní správy
                    }
                }
                else//inak
                {
                    Process[] procs = Process.GetProcessesByName(app);
                    if (procs.Length > 0)
                    {
                        foreach (Process proc in procs)
                        {
                            //odosielam spravu hlavnemu oknu procesu
                            IntPtr pCds = VarPtr(cds);
                            // Each process with that name gets its own send to its main window,
                            // and all sends reuse the same string buffer.
                            SendMessage(proc.MainWindowHandle, UnmanagedMethods.WM_COPYDATA, IntPtr.Zero, pCds);
                            Marshal.FreeHGlobal(pCds);
                        }
                    }
                }
                // Reached when the menu process is not running or after the loop over other
                // processes, so the string buffer is freed once on every path.
                Marshal.FreeHGlobal(cds.lpData);
             }
        }

        /// <summary>
        /// Uses the same menu window lookup as SendWord but sends eventConst with zero parameters,
        /// so there is no buffer to free. Here ihnd gets one message per running menu process.
        /// </summary>
        internal void SendEvent(string app, int eventConst)
        {
            EnumWindows vw = new EnumWindows(); //zoznam vsetkych windows
            vw.GetWindows();
            EnumWindowsCollection wcol = vw.Items;
            IntPtr ihnd = IntPtr.Zero;

            if (app == IViewerSettings.MenuProcessName)
            {
                foreach (EnumWindowsItem w in wcol)
                {
                    if (w.Visible == true)
                    {
                        switch (w.Text)
                        {
                            case "Hlavné menu":
                            case "Menu cvičení":
                            case "Menu slovníka":
                            case "O Programe":
                            case "Pre prvákov":
                            case "Pre druhákov a tretiakov (ť)":
                            case "Pre druhákov a tretiakov (ľ)":
                                ihnd = w.Handle;
                                break;
                            default:
                                break;

                        }
                    }
                }
                //Proces odosielania spravy MpsSjMenu
                Process[] procs = Process.GetProcessesByName(app);
                if (procs.Length > 0)
                {
                    foreach (Process proc in procs)
                    {
                        SendMessage(ihnd, eventConst, 0, 0);
                    }
                    return; //v prípade úspechu metódu ukončím
                }
            }
            else
            {
                Process[] procs = Process.GetProcessesByName(app);
                if (procs.Length > 0)
                {
                    foreach (Process proc in procs)
                    {
                        SendMessage(proc.MainWindowHandle, eventConst, 0, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Calls ShowWindow with SW_RESTORE on the main window of every process with that name. An
        /// empty process list does nothing.
        /// </summary>
        internal void BringAppToForward(string app)
        {
            Process[] aProcesses = Process.GetProcessesByName(app);

            if (aProcesses.Length > 0)
            {
                foreach (Process otherProcess in aProcesses)
                {
                    ShowWindow(otherProcess.MainWindowHandle, SW_RESTORE);
                }
            }
        }
    }
}
