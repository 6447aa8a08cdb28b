/*
 * Mirrors the Win32 SHFILEOPSTRUCT for platform invoke: fields in declaration order, one-byte
 * packing, and strings marshalled per CharSet.Auto.
 */
namespace IBookComposer {
    using System.Runtime.InteropServices;
    
    
    [StructLayoutAttribute(LayoutKind.Sequential, Pack=1, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
    internal struct SHFILEOPSTRUCT {
        
        internal System.IntPtr hwnd;
        
        [MarshalAs(UnmanagedType.U4)]
        internal int wFunc;
        
        internal string pFrom;
        
        internal string pTo;
        
        internal short fFlags;
        
        /// <summary>
        /// Marshalled as a four-byte Win32 BOOL, not a one-byte value.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        internal bool fAnyOperationsAborted;
        
        internal System.IntPtr hNameMappings;
        
        internal string lpszProgressTitle;
    }
}
