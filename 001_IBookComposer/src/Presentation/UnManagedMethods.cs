/*
 * Declares the user32 calls and the two Win32 structs used to repaint the MDI client window and to
 * find it under a parent form. The structs are laid out sequentially so they marshal field for
 * field into the native calls.
 */
using System;
using System.Runtime.InteropServices;

namespace IBookComposer.Presentation
{
    /// <summary>
    /// Volania user32 pre kreslenie do okna MDI klienta (IBookComposerForm.WndProc) a jeho
    /// vyhľadanie (MDIClientWindow).
    /// </summary>
    internal class UnManagedMethods
    {
        /// <summary>
        /// Message number of a paint request, compared with Message.Msg in a window procedure.
        /// </summary>
        internal const int WM_PAINT = 0x000F;

        /// <summary>
        /// Fills the PAINTSTRUCT with the device context and the area to repaint; each call must be
        /// paired with EndPaint on the same struct.
        /// </summary>
        [DllImport("user32")]
        internal static extern IntPtr BeginPaint(IntPtr hWnd, ref PAINTSTRUCT lpPaint);

        [DllImport("user32")]
        internal static extern int EndPaint(IntPtr hWnd, ref PAINTSTRUCT lpPaint);

        [DllImport("user32")]
        internal static extern int GetClientRect(IntPtr hWnd, ref RECT lpRect);

        /// <summary>
        /// Adds the rectangle to the window's update region; a nonzero bErase also erases its
        /// background.
        /// </summary>
        [DllImport("user32")]
        internal static extern int InvalidateRect(IntPtr hWnd, ref RECT lpRect, int bErase);

        /// <summary>
        /// With a zero hwndChildAfter the search starts at the first child; returns zero when no
        /// child of that class exists.
        /// </summary>
        [DllImport("user32", EntryPoint = "FindWindowExA", CharSet = CharSet.Ansi)]
        internal static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);
    }

    /// <summary>
    /// Win32 RECT.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct RECT
    {
        /// <summary>
        /// Field order must match the native RECT because the struct is marshalled sequentially.
        /// </summary>
        internal int left;
        internal int top;
        internal int right;
        internal int bottom;
    }

    /// <summary>
    /// Win32 PAINTSTRUCT.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct PAINTSTRUCT
    {
        internal IntPtr hdc;
        internal int fErase;
        internal RECT rcPaint;
        internal int fRestore;
        internal int fIncUpdate;
        /// <summary>
        /// A fixed 32-byte array keeps the struct's size equal to the native PAINTSTRUCT.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        internal byte[] rgbReserved;
    }
}
