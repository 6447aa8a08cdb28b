/*
 * Collects window handles by having user32's EnumWindows or EnumChildWindows call back into
 * managed code once per window. Each GetWindows call replaces Items with a fresh collection. The
 * private WindowEnum callback passes each handle to OnWindowEnum, which adds it and returns true
 * so the enumeration goes on.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

class NameTables
{
     internal static Dictionary<string, int> Primary;
     internal static Dictionary<string, int> Secondary;
}

namespace InteractiveAnimationViewer
{  
    internal class EnumWindows
    {
        private EnumWindowsCollection items;

        internal EnumWindowsCollection Items
        {
            get { return items; }
        }

        internal void GetWindows()
        {
            items = new EnumWindowsCollection();
            // The delegate only has to stay alive for this call, because EnumWindows invokes it
            // synchronously and returns only after the last window.
            UnManagedMethods.EnumWindows(new EnumWindowsProc(WindowEnum), 0);
        }

        internal void GetWindows(IntPtr hWndParent)
        {
            items = new EnumWindowsCollection();
            UnManagedMethods.EnumChildWindows(hWndParent, new EnumWindowsProc(WindowEnum), 0);
        }

        /// <summary>
        /// Returning 1 tells Windows to continue with the next window, and 0 stops the enumeration.
        /// </summary>
        private int WindowEnum(IntPtr hWnd, int lParam)
        {
            if (OnWindowEnum(hWnd))
                return 1;
            return 0;
        }

        /// <summary>
        /// An override that returns false ends the enumeration early, and Items keeps whatever was
        /// added before that.
        /// </summary>
        protected virtual bool OnWindowEnum(IntPtr hWnd)
        {
            items.Add(hWnd);
            return true;
        }

        private class UnManagedMethods
        {
            [DllImport("user32", EntryPoint = "EnumWindows")]
            internal static extern int EnumWindows(EnumWindowsProc lpEnumFunc, Int32 lParam);

            [DllImport("user32", EntryPoint = "EnumChildWindows")]
            internal static extern int EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, Int32 lParam);

        }

        private delegate int EnumWindowsProc(IntPtr hwnd, int lParam);
    }

    // Class EnumWindowsCollection
    // 

    /// <summary>
    /// supports a simple iteration over a collection.
    /// </summary>
    internal class EnumWindowsCollection : System.Collections.ReadOnlyCollectionBase
    {
        /// <summary>
        /// ReadOnlyCollectionBase has no public add, so this internal method fills InnerList with
        /// one EnumWindowsItem per handle.
        /// </summary>
        internal void Add(IntPtr hWnd)
        {
            EnumWindowsItem item = new EnumWindowsItem(hWnd);
            InnerList.Add(item);
        }

        internal EnumWindowsItem this[int index]
        {
            // get the element at the given index
            get { return (EnumWindowsItem)InnerList[index]; }
        }
    }
}
