/*
 * Passes text and window messages to other running programs through the Win32 SendMessage call.
 * SendWord wraps a word as UTF-16 in a COPYDATASTRUCT. It then looks among the visible windows
 * listed by EnumWindows for one whose title is on a fixed list. If a process named
 * IBsettings.MenuProcessName is running, it delivers the word to that window with WM_COPYDATA.
 * SendEvent sends a bare message with zero parameters to the main window of every process with a
 * given name. Unmanaged buffers made by VarPtr are freed by the caller after the synchronous send.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Diagnostics;
namespace IBookComposer
{
    class MessageSend
    {
        /// <summary>
        /// Two bindings to the ANSI SendMessageA entry: the int one for plain messages such as
        /// WM_CLOSE, and the IntPtr one for handing a pointer in lParam.
        /// </summary>
        [DllImport("user32", EntryPoint = "SendMessageA")]
        private static extern int SendMessage(IntPtr Hwnd,
               int wMsg, int wParam, int lParam);
        [DllImport("user32", EntryPoint = "SendMessageA")]
        private static extern IntPtr SendMessage(IntPtr Hwnd,
               int wMsg, IntPtr wParam, IntPtr lParam);


        /// <summary>
        /// Standard Win32 message ids: WM_COPYDATA (0x4A) carries a COPYDATASTRUCT pointer in
        /// lParam, and WM_CLOSE asks a window to close.
        /// </summary>
        static int WM_COPYDATA = 0x4a;
        static internal int WM_CLOSE = 0x0010;
        /// <summary>
        /// Field order and types mirror the Win32 COPYDATASTRUCT (tag, byte count, data pointer),
        /// so it can be marshalled straight into unmanaged memory.
        /// </summary>
        internal struct COPYDATASTRUCT
        {
            internal IntPtr dwData;
            internal int cbData;
            internal IntPtr lpData;
        }

        /// <summary>
        /// Copies the text or the structure into unmanaged memory, which stays where it is until
        /// the caller frees it with Marshal.FreeHGlobal once the message has been sent.
        /// </summary>
        IntPtr VarPtr(object e)
        {
            if (e is string)
                return Marshal.StringToHGlobalUni((string)e);
            IntPtr hGlobal = Marshal.AllocHGlobal(Marshal.SizeOf(e));
            // fDeleteOld is false because the block is freshly allocated and holds no earlier
            // structure to release.
            Marshal.StructureToPtr(e, hGlobal, false);
            return hGlobal;
        }

        #region Metody pro Poslání stránky
        internal void SendWord(string word)
        {
            COPYDATASTRUCT cds;
            cds = new COPYDATASTRUCT();

            // The explicit terminator is counted in cbData, so the receiver gets a zero-ended
            // string. For "pes", w has 4 chars and cbData is 4 × 2 = 8 bytes of UTF-16.
            string w = word + '\0';
            cds.dwData = (IntPtr)0x547;
            cds.lpData = VarPtr(w);
            cds.cbData = w.Length * 2;

            EnumWindows windows = new EnumWindows();
            windows.GetWindows();
            EnumWindowsCollection enWindows = windows.Items;

            IntPtr myHandle = IntPtr.Zero;
            // There is no break: when several visible windows carry listed titles, the handle of
            // the last one in enumeration order is kept.
            foreach (EnumWindowsItem window in enWindows)
            {
                if (window.Visible)
                {
                    // Only windows with one of these exact titles are accepted; any other title
                    // reaches default and skips to the next window.
                    switch (window.Text)
                    {
                        case "Hlavné menu": break;
                        case "Menu cvičení": break;
                        case "Menu slovníka": break;
                        case "O Programe": break;
                        case "Pre prvákov": break;
                        case "Pre druhákov a tretiakov (ť)": break;
                        case "Pre druhákov a tretiakov (ľ)": break;
                        default: continue;

                    }

                    myHandle = window.Handle;
                }//if window vis
            }//foreach
            //jednou by to melo stacit, pokud v menu je, protoze v puvodni aplikaci je v jednom metode jedno posilani
            Process[] ps = Process.GetProcessesByName(IBsettings.MenuProcessName);
            // The menu process only gates the send. The message goes to the handle found above,
            // not to that process's own window.
            if (ps.Length > 0)
            {
                foreach (Process p in ps)
                {
                    // The word goes to the chosen window once, however many processes have the
                    // menu name.
                    IntPtr pCds = VarPtr(cds);
                    // SendMessage waits until the receiver has handled the message, so freeing the
                    // structure right after is allowed.
                    SendMessage(myHandle, WM_COPYDATA, IntPtr.Zero, pCds);
                    Marshal.FreeHGlobal(pCds);
                    break;
                }
            }
            // The string buffer is freed whether or not a send happened.
            Marshal.FreeHGlobal(cds.lpData);



        }
        #endregion

        #region Metody pro zavreni aplikace

        /// <summary>
        /// Nothing happens when no process has that name. A process without a main window yields a
        /// zero handle.
        /// </summary>
        internal void SendEvent(string app,int eventConst)
        {
            Process[] ps = Process.GetProcessesByName(app);
            if (ps.Length > 0)
            {
                foreach (Process p in ps)
                {
                    SendMessage(p.MainWindowHandle, eventConst, 0, 0);

                }
            }
        }
        #endregion
    }
}
