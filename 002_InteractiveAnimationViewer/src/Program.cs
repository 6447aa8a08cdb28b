/*
 * Starts the viewer by setting visual styles and text rendering defaults, then runs the message
 * loop on the main form with the command-line arguments.
 */
using System;
using System.Windows.Forms;

namespace InteractiveAnimationViewer
{//-----------------------------------------------------------------------------   
    static class Program
    {
        /// <summary>
        /// Hlavný vstupný bod aplikácie.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // This has to run before any window is created.
            Application.SetCompatibleTextRenderingDefault(false);
            //spustenie prehravaca  
            Application.Run(new InteractiveAnimationViewerFrm(args));
        }
    }
}
