/*
 * Event data pairing an integer progress value with a keyword string; both are set in the
 * constructor and can only be read afterward.
 */
using System;

namespace IBookComposer
{
    class SearchProgressEventArgs : System.EventArgs
    {
        private int progressValue;
        private string keyword;

        internal int ProgressValue
        {
            get { return progressValue; }
        }

        internal string Keyword
        {
            get { return keyword; }
        }

        internal SearchProgressEventArgs(int progressValue, string keyword)
        {
            this.progressValue = progressValue;
            this.keyword = keyword;
        }
    }
}
