/*
 * Holds a rectangle given by two points, (X1, Y1) and (X2, Y2), together with an ID and a LinkID.
 * All six values are set only in the constructor and read through getters.
 */
namespace IBookComposer.Data
{
    class RectangleData
    {
        private int id;
        private int linkID;
        private double x1;
        private double y1;
        private double x2;
        private double y2;

        internal int ID
        {
            get { return id; }
        }
        internal int LinkID
        {
            get { return linkID; }
        }
        internal double X1
        {
            get { return x1; }
        }
        internal double Y1
        {
            get { return y1; }
        }
        internal double X2
        {
            get { return x2; }
        }
        internal double Y2
        {
            get { return y2; }
        }
        /// <summary>
        /// No order is enforced between the two points, so X1 may be larger than X2 and Y1 larger
        /// than Y2.
        /// </summary>
        internal RectangleData(int id, int linkID, double x1, double y1, double x2, double y2)
        {
            this.id = id;
            this.linkID = linkID;
            this.x1 = x1;
            this.y1 = y1;
            this.x2 = x2;
            this.y2 = y2;
        }
    }
}
