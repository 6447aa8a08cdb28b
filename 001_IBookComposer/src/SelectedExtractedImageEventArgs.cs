/*
 * Event data passing one Image to handlers by reference, so every holder works with the same image
 * object.
 */
using System;
using System.Drawing;

namespace IBookComposer
{
    class SelectedExtractedImageEventArgs : System.EventArgs
    {
        private Image selectedImage;
        internal Image SelectedImage
        {
            get { return selectedImage; }
        }
        internal SelectedExtractedImageEventArgs(Image selectedImage)
        {
            this.selectedImage = selectedImage;
        }
    }
}
