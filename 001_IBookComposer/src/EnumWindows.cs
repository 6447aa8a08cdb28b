/*
 * Gathers window handles through the user32 EnumWindows and EnumChildWindows calls. Each
 * GetWindows overload first replaces items with an empty collection. The native call then invokes
 * WindowEnum once per window, and WindowEnum hands each handle to OnWindowEnum. The base
 * OnWindowEnum appends the handle and returns true, so enumeration runs to the end. Items exposes
 * whatever the most recent call collected.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace IBookComposer
{

    #region Class EnumWindows *****************************

    internal class EnumWindows
    {
        private EnumWindowsCollection items;

        private class UnManagedMethods
        {
            [DllImport("user32")]
            internal static extern int EnumWindows(EnumWindowsProc lpEnumFunc, int lParam);
            [DllImport("user32")]
            internal static extern int EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, int lParam);
        }

        internal EnumWindowsCollection Items
        {
            get { return (this.items); }
        }

        /// <summary>
        /// Matches the native callback shape: returning nonzero asks the system for the next
        /// window, and returning 0 stops the enumeration.
        /// </summary>
        private delegate int EnumWindowsProc(IntPtr hwnd, int lParam);

        internal void GetWindows()
        {
            // The collection must exist before the native call, because every callback adds to it
            // during that call.
            this.items = new EnumWindowsCollection();
            UnManagedMethods.EnumWindows(new EnumWindowsProc(WindowEnum), 0);
        }

        internal void GetWindows(IntPtr hWndParent)
        {
            this.items = new EnumWindowsCollection();
            UnManagedMethods.EnumChildWindows(hWndParent, new EnumWindowsProc(WindowEnum), 0);
        }

        private int WindowEnum(IntPtr hWnd, int lParam)
        {
            if (this.OnWindowEnum(hWnd))
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// An override can filter windows or stop early by returning false, which WindowEnum turns
        /// into 0. An override that does not call the base adds nothing to Items.
        /// </summary>
        protected virtual bool OnWindowEnum(IntPtr hWnd)
        {
            this.items.Add(hWnd);
            return (true);
        }
    }

    /// <summary>
    /// Read-only for outside code, since Add is internal and only the enumeration callback uses it.
    /// </summary>
    internal class EnumWindowsCollection : System.Collections.ReadOnlyCollectionBase
    {
        internal void Add(IntPtr hWnd)
        {
            EnumWindowsItem newItem = new EnumWindowsItem(hWnd);
            this.InnerList.Add(newItem);
        }

        internal EnumWindowsItem this[int index]
        {
            get { return ((EnumWindowsItem)this.InnerList[index]); }
        }
    }

    #endregion
}
