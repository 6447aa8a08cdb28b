// Stands for the PDF SDK's rectangle pdftron.PDF.Rect: a class (found in lists by reference) whose
// corners stay as given; the code often keeps the upper edge in y1.
using System;

namespace pdftron.PDF
{
    public class Rect
    {
        #region Member variables

        public double x1;
        public double y1;
        public double x2;
        public double y2;

        #endregion Member variables

        public Rect()
        {
        }

        public Rect(double x1, double y1, double x2, double y2)
        {
            this.x1 = x1;
            this.y1 = y1;
            this.x2 = x2;
            this.y2 = y2;
        }

        internal double Width
        {
            get { return Math.Abs(this.x2 - this.x1); }
        }

        internal double Height
        {
            get { return Math.Abs(this.y2 - this.y1); }
        }

        /// <summary>
        /// True for a point inside or on the edge, whatever the order of the corners.
        /// </summary>
        public bool Contains(double x, double y)
        {
            return x >= Math.Min(this.x1, this.x2) && x <= Math.Max(this.x1, this.x2)
                && y >= Math.Min(this.y1, this.y2) && y <= Math.Max(this.y1, this.y2);
        }

        /// <summary>
        /// Copy with x1 &lt;= x2 and y1 &lt;= y2 (lower-left and upper-right corner).
        /// </summary>
        internal Rect Normalized()
        {
            return new Rect(Math.Min(this.x1, this.x2), Math.Min(this.y1, this.y2),
                Math.Max(this.x1, this.x2), Math.Max(this.y1, this.y2));
        }
    }
}
