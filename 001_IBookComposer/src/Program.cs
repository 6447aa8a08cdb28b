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
            // PDFNet must be initialized before any form uses it. It is terminated only after
            // Application.Run returns, once the main form has closed.
            PDFNet.Initialize("PDFNET_LICENSE_KEY_PLACEHOLDER");
            // This program is the composer, not the viewer.
            IBsettings.IsViewerMode = false;
           
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new IBookComposer.Presentation.IBookComposerForm(args));
            PDFNet.Terminate();
        }
    }
}
