using System;
using System.Collections.Generic;
using pdftron.PDF;

namespace IBookComposer.Data
{
    /// <summary>
    /// Jeden riadok tabuľky Link spolu s jeho obdĺžnikmi, rohmi a pridanými odkazmi.
    /// Obdĺžniky sú v súradniciach stránky, x1/y1 je ľavý horný roh a x2/y2 pravý dolný
    /// (y1 je väčšie ako y2, ako ich kreslí PDFViewComponent).
    /// </summary>
    internal class Link
    {
        #region Member variables

        private int linkID;
        private int page;
        private int layerID;
        private LinkTypeEnum linkType;
        private string path;
        private int linkToPageNr;
        private string ean;
        private double xLocation;
        private double yLocation;
        private int onPageLinkNr;
        private bool whiteStripe;
        private string textInfo;
        private string offlineFile;
        private List<Rect> customShapeRectangles = new List<Rect>();
        private List<int> rectanglesID = new List<int>();
        private List<Corner> cornersList = new List<Corner>();
        private List<AddedLink> addedLinks = new List<AddedLink>();

        #endregion Member variables

        #region Properties

        internal int LinkID
        {
            get { return this.linkID; }
        }

        internal int Page
        {
            get { return this.page; }
        }

        internal int LayerID
        {
            get { return this.layerID; }
            set { this.layerID = value; }
        }

        internal LinkTypeEnum LinkType
        {
            get { return this.linkType; }
            set { this.linkType = value; }
        }

        internal string Path
        {
            get { return this.path; }
            set { this.path = value; }
        }

        /// <summary>
        /// Stĺpec NavPage: cieľová stránka navigácie.
        /// </summary>
        internal int LinkToPageNr
        {
            get { return this.linkToPageNr; }
            set { this.linkToPageNr = value; }
        }

        internal string Ean
        {
            get { return this.ean; }
            set { this.ean = value; }
        }

        /// <summary>
        /// Stĺpce X1 a Y1: poloha tlačidla v súradniciach stránky.
        /// </summary>
        internal double XLocation
        {
            get { return this.xLocation; }
            set { this.xLocation = value; }
        }

        internal double YLocation
        {
            get { return this.yLocation; }
            set { this.yLocation = value; }
        }

        /// <summary>
        /// Stĺpec LinkNr: poradové číslo linku na stránke.
        /// </summary>
        internal int OnPageLinkNr
        {
            get { return this.onPageLinkNr; }
            set { this.onPageLinkNr = value; }
        }

        /// <summary>
        /// Stĺpec Stripe: výrez má biely pruh.
        /// </summary>
        internal bool WhiteStripe
        {
            get { return this.whiteStripe; }
            set { this.whiteStripe = value; }
        }

        internal string TextInfo
        {
            get { return this.textInfo; }
            set { this.textInfo = value; }
        }

        internal string OfflineFile
        {
            get { return this.offlineFile; }
        }

        internal List<Rect> CustomShapeRectangles
        {
            get { return this.customShapeRectangles; }
            set { this.customShapeRectangles = value; }
        }

        /// <summary>
        /// ID obdĺžnikov v databáze, na rovnakých indexoch ako CustomShapeRectangles.
        /// </summary>
        internal List<int> RectanglesID
        {
            get { return this.rectanglesID; }
        }

        internal List<Corner> CornersList
        {
            get { return this.cornersList; }
        }

        internal List<AddedLink> AddedLinks
        {
            get { return this.addedLinks; }
            set { this.addedLinks = value; }
        }

        #endregion Properties

        #region Fabric methods

        /// <summary>
        /// Link zadaný obdĺžnikmi (navigácia vlastným tvarom, zvuk).
        /// </summary>
        internal Link(int linkID, int page, int layerID, LinkTypeEnum linkType, string path, string offlineFile,
            int linkToPageNr, string ean, List<Rect> customShapeRectangles, List<int> rectanglesID, string textInfo)
        {
            this.linkID = linkID;
            this.page = page;
            this.layerID = layerID;
            this.linkType = linkType;
            this.path = path;
            this.offlineFile = offlineFile;
            this.linkToPageNr = linkToPageNr;
            this.ean = ean;
            this.customShapeRectangles = customShapeRectangles;
            this.rectanglesID = rectanglesID;
            this.textInfo = textInfo;
        }

        /// <summary>
        /// Tlačidlo na pozícii x, y.
        /// </summary>
        internal Link(int linkID, int page, int layerID, LinkTypeEnum linkType, string path, string offlineFile,
            int linkToPageNr, string ean, double xLocation, double yLocation, string textInfo)
            : this(linkID, page, layerID, linkType, path, offlineFile, linkToPageNr, ean, new List<Rect>(), new List<int>(), textInfo)
        {
            this.xLocation = xLocation;
            this.yLocation = yLocation;
        }

        /// <summary>
        /// Architektonický link (vlastný tvar) s rohmi a bielym pruhom.
        /// </summary>
        internal Link(int linkID, int page, int layerID, LinkTypeEnum linkType, string path, string offlineFile,
            List<Rect> customShapeRectangles, List<int> rectanglesID, List<Corner> cornersList, bool whiteStripe, string textInfo)
            : this(linkID, page, layerID, linkType, path, offlineFile, 0, null, customShapeRectangles, rectanglesID, textInfo)
        {
            this.cornersList = cornersList;
            this.whiteStripe = whiteStripe;
        }

        /// <summary>
        /// Nový, ešte neuložený tvar; obdĺžniky sa doplnia cez CustomShapeRectangles.
        /// </summary>
        internal Link(LinkTypeEnum linkType, int page)
        {
            this.linkType = linkType;
            this.page = page;
        }

        /// <summary>
        /// Nové, ešte neuložené tlačidlo (ID 0).
        /// </summary>
        internal Link(int page, LinkTypeEnum linkType, string path, string offlineFile, int linkToPageNr, string ean,
            double xLocation, double yLocation, string textInfo)
            : this(0, page, 0, linkType, path, offlineFile, linkToPageNr, ean, xLocation, yLocation, textInfo)
        {
        }

        #endregion Fabric methods

        #region Methods

        /// <summary>
        /// Obdĺžnik, ktorý obopína všetky obdĺžniky linku, v tvare (vľavo, hore, vpravo, dole).
        /// </summary>
        internal Rect GetWholeRectangle()
        {
            double left = double.MaxValue, bottom = double.MaxValue;
            double right = double.MinValue, top = double.MinValue;
            foreach (Rect rect in this.customShapeRectangles)
            {
                left = Math.Min(left, Math.Min(rect.x1, rect.x2));
                right = Math.Max(right, Math.Max(rect.x1, rect.x2));
                bottom = Math.Min(bottom, Math.Min(rect.y1, rect.y2));
                top = Math.Max(top, Math.Max(rect.y1, rect.y2));
            }
            return new Rect(left, top, right, bottom);
        }

        internal Corner GetUpperLeftCorner()
        {
            Rect whole = this.GetWholeRectangle();
            return new Corner(CornerTypes.UpperLeft, whole.x1, whole.y1);
        }

        internal Corner GetLowerRightCorner()
        {
            Rect whole = this.GetWholeRectangle();
            return new Corner(CornerTypes.LowerRight, whole.x2, whole.y2);
        }

        /// <summary>
        /// Roh, na ktorého značku (ramená dĺžky CornerLength, s presahom CornerDistance)
        /// bod x, y padne, inak null. Ľavý horný roh sa kreslí doprava a dole, pravý dolný
        /// doľava a hore.
        /// </summary>
        internal Corner GetHittedCorner(double x, double y)
        {
            double length = IBsettings.CornerLength;
            double distance = IBsettings.CornerDistance;
            foreach (Corner corner in this.cornersList)
            {
                double dx = x - corner.X;
                double dy = y - corner.Y;
                if (corner.CornerType == CornerTypes.UpperLeft
                    && dx >= -distance && dx <= length && dy <= distance && dy >= -length)
                {
                    return corner;
                }
                if (corner.CornerType == CornerTypes.LowerRight
                    && dx <= distance && dx >= -length && dy >= -distance && dy <= length)
                {
                    return corner;
                }
            }
            return null;
        }

        /// <summary>
        /// Zasiahnutý obdĺžnik linku, alebo null.
        /// </summary>
        internal Rect GetHittedLink(double x, double y)
        {
            return this.GetHittedRectangle(x, y);
        }

        /// <summary>
        /// Samotný objekt obdĺžnika zo CustomShapeRectangles, ktorý obsahuje bod, inak null.
        /// </summary>
        internal Rect GetHittedRectangle(double x, double y)
        {
            foreach (Rect rect in this.customShapeRectangles)
            {
                if (rect.Contains(x, y))
                {
                    return rect;
                }
            }
            return null;
        }

        internal bool GetHitTest(double x, double y)
        {
            return this.GetHittedRectangle(x, y) != null;
        }

        #endregion Methods
    }
}
