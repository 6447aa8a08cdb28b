/*
 * Event data carrying one integer progress value, fixed at construction; no range is checked.
 */
using System;

namespace IBookComposer
{
    class ProgressEventArgs : System.EventArgs
    {
        private int progressValue;       
              
        internal int ProgressValue
        {
            get { return progressValue; }
        }       

        internal ProgressEventArgs(int progressValue)
        {
            this.progressValue = progressValue;
        }
    }
}
