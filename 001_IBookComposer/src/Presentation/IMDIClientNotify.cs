/*
 * Declares a hook taking a Windows Forms message and a doDefault flag, both by reference.
 */
namespace IBookComposer.Presentation {
    using System.Windows.Forms;
    
    
    interface IMDIClientNotify {
        
        void WndProc(ref Message m, ref bool doDefault);
    }
}
