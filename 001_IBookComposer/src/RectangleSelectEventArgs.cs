/*
 * Event data that carries one pdftron.PDF Rect as passed, read back through the SelectionRectangle
 * property.
 */
using System;
using pdftron.PDF;

namespace IBookComposer
{
    class RectangleSelectEventArgs : System.EventArgs
    {
        private Rect selectionRectangle;
        internal Rect SelectionRectangle
        {
            get { return selectionRectangle; }
        }
        internal RectangleSelectEventArgs(Rect selectionRectangle)
        {
            this.selectionRectangle = selectionRectangle;
        }
    }
}
