using System;
using System.Windows.Forms;
using System.Data.OleDb;
using pdftron;

namespace IBookComposer
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // PDFNet must be initialized before any form uses it. It is terminated once the main
            // form has closed.
            PDFNet.Initialize("PDFNET_LICENSE_KEY_PLACEHOLDER");
            // This program is the composer, not the viewer.
            IBsettings.IsViewerMode = false;
           
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            IBookComposer.Presentation.IBookComposerForm mainForm = new IBookComposer.Presentation.IBookComposerForm(args);
            // Cancelling the licence prompt closes the form while it is constructed: then the
            // program ends without running it.
            if (!mainForm.IsDisposed)
            {
                Application.Run(mainForm);
            }
            PDFNet.Terminate();
        }
    }
}
