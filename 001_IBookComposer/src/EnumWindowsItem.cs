/*
 * Wraps one window handle and reads the window's title and visibility through user32 each time a
 * property is read, so the values follow the window's current state and nothing but the handle is
 * stored.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace IBookComposer
{
    /// <summary>
    /// Jedno okno zo zoznamu EnumWindows: handle, titulok a viditeľnosť.
    /// </summary>
    internal class EnumWindowsItem
    {
        private IntPtr hWnd = IntPtr.Zero;

        internal EnumWindowsItem(IntPtr hWnd)
        {
            this.hWnd = hWnd;
        }

        internal IntPtr Handle
        {
            get { return this.hWnd; }
        }

        /// <summary>
        /// Titulok okna.
        /// </summary>
        internal string Text
        {
            get
            {
                // The buffer is the title length plus one because GetWindowText counts the
                // terminating null in its capacity; without the extra slot the last character
                // would be cut off.
                StringBuilder title = new StringBuilder(UnManagedMethods.GetWindowTextLength(this.hWnd) + 1);
                UnManagedMethods.GetWindowText(this.hWnd, title, title.Capacity);
                return title.ToString();
            }
        }

        internal bool Visible
        {
            // IsWindowVisible returns a nonzero int for visible, so comparing with zero turns it
            // into a bool.
            get { return UnManagedMethods.IsWindowVisible(this.hWnd) != 0; }
        }

        /// <summary>
        /// Nested and private so that UnManagedMethods inside this class means these imports only.
        /// </summary>
        private class UnManagedMethods
        {
            /// <summary>
            /// The ANSI entry point returns the title in the system code page, matching the ANSI
            /// length call below.
            /// </summary>
            [DllImport("user32", EntryPoint = "GetWindowTextA", CharSet = CharSet.Ansi)]
            internal static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int cch);

            [DllImport("user32", EntryPoint = "GetWindowTextLengthA")]
            internal static extern int GetWindowTextLength(IntPtr hWnd);

            [DllImport("user32", EntryPoint = "IsWindowVisible")]
            internal static extern int IsWindowVisible(IntPtr hWnd);
        }
    }
}
