/*
 * Event data carrying a collection of images; the constructor keeps the given Collection reference
 * itself, so both sides share one collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace IBookComposer
{
    class ImagesExtractedEventArgs : System.EventArgs
    {
        private Collection<Image> imagesList;
        internal Collection<Image> ImagesList {
            get { return imagesList;}
        }
        internal ImagesExtractedEventArgs(Collection<Image> imagesList)
        {
            this.imagesList = imagesList;
        }
    }
}
