using System;
using System.Windows.Forms;

namespace IBookComposer.Presentation
{
    /// <summary>
    /// Zachytáva správy okna MDI klienta daného formulára a posiela ich cez IMDIClientNotify.
    /// Keď sa MDI klient nenájde, nerobí nič.
    /// </summary>
    internal class MDIClientWindow : NativeWindow
    {
        #region Member variables

        private IMDIClientNotify notify;

        #endregion Member variables

        internal MDIClientWindow(IMDIClientNotify notify, IntPtr parentHandle)
        {
            this.notify = notify;
            IntPtr mdiClientHandle = UnManagedMethods.FindWindowEx(parentHandle, IntPtr.Zero, "MDICLIENT", null);
            if (mdiClientHandle != IntPtr.Zero)
            {
                this.AssignHandle(mdiClientHandle);
            }
        }

        /// <summary>
        /// Predvolené spracovanie sa vykoná, len ak ho notify nevypne (doDefault = false).
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            bool doDefault = true;
            this.notify.WndProc(ref m, ref doDefault);
            if (doDefault)
            {
                base.WndProc(ref m);
            }
        }
    }
}
