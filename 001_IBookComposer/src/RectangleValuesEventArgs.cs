/*
 * Event data that describes a rectangle by a location and a size, all stored as doubles. The four
 * values are set only in the constructor and exposed through read-only properties.
 */
using System;

namespace IBookComposer
{
    class RectangleValuesEventArgs : System.EventArgs
    {
        private double xLocation;
        private double yLocation;
        private double rectWidth;
        private double rectHeight;

        internal double XLocation
        {
            get { return xLocation; }
        }
        internal double YLocation
        {
            get { return yLocation; }
        }
        internal double RectWidth
        {
            get { return rectWidth; }
        }
        internal double RectHeight
        {
            get { return rectHeight; }
        }
        /// <summary>
        /// Width and height are stored as given; zero or negative values are not rejected.
        /// </summary>
        internal RectangleValuesEventArgs(double xLocation, double yLocation, double rectWidth, double rectHeight)
        {
            this.xLocation = xLocation;
            this.yLocation = yLocation;
            this.rectWidth = rectWidth;
            this.rectHeight = rectHeight;
        }
    }
}
