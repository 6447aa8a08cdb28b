/*
 * Carries a book path and a page number as event data; both are fixed in the constructor and can
 * only be read afterward.
 */
using System;

namespace IBookComposer
{
    class BookToOpenEventArgs : System.EventArgs
    {
        private string bookPath;
        private int page;
        internal string BookPath {
            get { return bookPath;}
        }
        internal int Page
        {
            get { return page; }
        }
        internal BookToOpenEventArgs(string bookPath, int page) {
            this.bookPath = bookPath;
            this.page = page;
        }
    }
}
