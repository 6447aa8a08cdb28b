/*
 * Reads text that another window sends through a WM_COPYDATA message. GetTextFromMessage copies
 * the COPYDATASTRUCT that the message's LParam points to, then reads the buffer named by its data
 * pointer as a UTF-16 string.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace IBookComposer
{
    class MessageReceive
    {
        internal const int WM_COPYDATA = 0x4A;
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr LocalFree(IntPtr p);
        /// <summary>
        /// Managed layout of the Win32 COPYDATA structure: a caller-defined value, the byte count
        /// of the data, and a pointer to the data.
        /// </summary>
        internal struct COPYDATASTRUCT : IDisposable
        {
            internal IntPtr dwData;
            internal int cbData;
            internal IntPtr lpData;
            public void Dispose()
            {
                if (lpData != IntPtr.Zero)
                {
                    LocalFree(lpData);
                    lpData = IntPtr.Zero;
                }
            }
        }

        private MessageReceive()
        {
            //do not allow creation of instances of this class
        }

        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        internal static string GetTextFromMessage(Message m)
        {
            
            COPYDATASTRUCT copyData = new COPYDATASTRUCT();
            Type copyDataType = copyData.GetType();
            // PtrToStructure copies the structure, but lpData still points into memory the sender
            // owns, which is valid only while the message is being handled.
            copyData = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, copyDataType);
            
            // cbData is not consulted; the string ends at the first null character in the buffer.
            return Marshal.PtrToStringUni(copyData.lpData);
        }
    }
}
