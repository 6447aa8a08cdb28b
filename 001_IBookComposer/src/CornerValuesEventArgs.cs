/*
 * Event data holding one X and one Y coordinate as doubles; both values are set once in the
 * constructor and are read-only after that.
 */
using System;

namespace IBookComposer
{
    class CornerValuesEventArgs : System.EventArgs
    {
        private double xLocation;
        private double yLocation;
        
        internal double XLocation
        {
            get { return xLocation; }
        }
        internal double YLocation
        {
            get { return yLocation; }
        }

        internal CornerValuesEventArgs(double xLocation, double yLocation)
        {
            this.xLocation = xLocation;
            this.yLocation = yLocation;
        }
    }
}
