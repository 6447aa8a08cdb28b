/*
 * Holds one vertex: an identifier, a link identifier, a corner type and a pair of coordinates.
 * Only ID, X and Y can be changed after construction. LinkID and CornerType are fixed by whichever
 * constructor is used. Any constructor that omits id or linkID leaves that value at 0.
 */
namespace IBookComposer.Data
{
    /// <summary>
    /// class describe creator vertex, 
    /// it had basic properites which can be use for transfer information about it
    /// </summary>
    internal class Corner
    {
        #region Member variables

        private int id;
        /// <summary>
        /// Set only by the five-argument constructor, so it stays 0 for corners built with either
        /// of the other two.
        /// </summary>
        private int linkID;
        private CornerTypes cornerType;
        private double x;
        private double y;

        #endregion Member variables

        #region Properties

        internal int ID
        {
            get { return this.id; }
            set { this.id = value; }
        }

        internal int LinkID
        {
            get { return this.linkID; }
        }

        internal CornerTypes CornerType
        {
            get { return this.cornerType; }
        }

        internal double X
        {
            get { return this.x; }
            set { this.x = value; }
        }

        internal double Y
        {
            get { return this.y; }
            set { this.y = value; }
        }

        #endregion Properties

        #region Fabric methods

        internal Corner(int id, CornerTypes cornerType, double x, double y)
        {
            this.id = id;
            this.cornerType = cornerType;
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Leaves id at 0; a caller can assign the real value later through the ID setter.
        /// </summary>
        internal Corner(CornerTypes cornerType, double x, double y)
        {
            this.cornerType = cornerType;
            this.x = x;
            this.y = y;
        }

        internal Corner(int id, int linkID, CornerTypes cornerType, double x, double y)
        {
            this.id = id;
            this.linkID = linkID;
            this.cornerType = cornerType;
            this.x = x;
            this.y = y;
        }
        #endregion Fabric methods
    }
}
