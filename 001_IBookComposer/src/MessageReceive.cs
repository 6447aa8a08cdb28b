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
            
            COPYDATASTRUCT mystr = new COPYDATASTRUCT();
            Type mytype = mystr.GetType();
            mystr = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, mytype);
            
            string book = Marshal.PtrToStringUni(mystr.lpData);
             return book;
        }
    }
}
