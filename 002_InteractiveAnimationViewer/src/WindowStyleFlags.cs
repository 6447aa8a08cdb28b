/*
 * Lists Win32 window style bits as flag enums, to be combined with | and tested with masks.
 * Extended styles fit in int, while basic styles need uint because WS_POPUP is 0x80000000.
 */
using System;

namespace InteractiveAnimationViewer
{  
    [Flags]
    internal enum ExtendedWindowStyleFlags : int
    {
        WS_EX_DLGMODALFRAME =0x00000001,
        WS_EX_NOPARENTNOTIFY=0x00000004,
        WS_EX_TOPMOST =0x00000008,
        WS_EX_ACCEPTFILES=0x00000010,
        WS_EX_TRANSPARENT=0x00000020,

        WS_EX_MDICHILD=0x00000040,
        WS_EX_TOOLWINDOW =0x00000080,   //Un tool window non dovrebbe apparire sulla Taskbar
        WS_EX_WINDOWEDGE  =0x00000100,
        WS_EX_CLIENTEDGE =0x00000200,
        WS_EX_CONTEXTHELP =0x00000400,

        WS_EX_RIGHT  =0x00001000,
        /// <summary>
        /// WS_EX_LEFT, WS_EX_LTRREADING, WS_EX_RIGHTSCROLLBAR and WS_OVERLAPPED are zero and name
        /// the default, so HasFlag on them is always true.
        /// </summary>
        WS_EX_LEFT =0x00000000,
        WS_EX_RTLREADING  =0x00002000,
        WS_EX_LTRREADING  =0x00000000,
        WS_EX_LEFTSCROLLBAR =0x00004000,
        WS_EX_RIGHTSCROLLBAR = 0x00000000,

        WS_EX_CONTROLPARENT = 0x00010000,
        WS_EX_STATICEDGE = 0x00020000,
        WS_EX_APPWINDOW   = 0x00040000,

        WS_EX_LAYERED  = 0x00080000,
        WS_EX_NOINHERITLAYOUT = 0x00100000,
        WS_EX_LAYOUTRTL =0x00400000,
        WS_EX_COMPOSITED =0x02000000,
        WS_EX_NOACTIVATE  =0x08000000
    }

    [Flags]
    internal enum WindowStyleFlags : uint
    {
        WS_OVERLAPPED = (0x00000000),
        WS_POPUP = (0x80000000),
        WS_CHILD = (0x40000000),
        WS_MINIMIZE = (0x20000000),
        WS_VISIBLE = (0x10000000),

        WS_DISABLED = (0x08000000),
        WS_CLIPSIBLINGS = (0x04000000),
        WS_CLIPCHILDREN = (0x02000000),
        WS_MAXIMIZE = (0x01000000),
        WS_BORDER = (0x00800000),

        WS_DLGFRAME = (0x00400000),
        WS_VSCROLL = (0x00200000),
        WS_HSCROLL = (0x00100000),
        WS_SYSMENU = (0x00080000),
        WS_THICKFRAME = (0x00040000),

        /// <summary>
        /// WS_GROUP shares its value with WS_MINIMIZEBOX, and WS_TABSTOP shares its value with
        /// WS_MAXIMIZEBOX. Win32 reads them by context, so ToString may print either name.
        /// </summary>
        WS_GROUP = (0x00020000),
        WS_TABSTOP = (0x00010000),
        WS_MINIMIZEBOX = (0x00020000),
        WS_MAXIMIZEBOX = (0x00010000)
    }
}
