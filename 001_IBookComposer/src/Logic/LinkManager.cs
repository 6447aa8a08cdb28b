/*
 * Stores a book's page links in an OLE DB database and loads them back one page at a time. The
 * static write, update and delete methods build SQL text by concatenation, pass string values
 * through SqlText, and run the query on the first shared database connection. In WriteLink the
 * Link row is inserted first, because its generated ID keys the Rectangle, Corner and AddedLink
 * rows written after it. GetLinks fills the instance's LinkList for one page. It opens nested
 * readers for rectangles and corners and keeps only links whose layer the given LayerManager marks
 * visible. The constructor only fills LinkTypeInfoList.
 */
using System.Collections.Generic;
using System.Data.OleDb;
using System.Globalization;
using IBookComposer.Data;
using pdftron.PDF;

namespace IBookComposer.Logic
{
    class LinkManager
    {
        /// <summary>
        /// Filled by GetLinks. The getter returns the field itself, so callers see and can change
        /// the same list.
        /// </summary>
        internal List<Link> LinkList
        {
            get { return linkList; }
        }
        readonly List<Link> linkList = new List<Link>();

        /// <summary>
        /// Display entries for link types, built once by the constructor in a fixed order.
        /// </summary>
        internal List<LinkTypeInfo> LinkTypeInfoList
        {
            get { return linkTypeInfoList; }
        }
        readonly List<LinkTypeInfo> linkTypeInfoList = new List<LinkTypeInfo>();

        /// <summary>
        /// Inserts default link types
        /// </summary>
        internal LinkManager()
        {
            CreateLinkTypeInfoList();
        }

        /// <summary>
        /// Adds fourteen entries, each with true as its third argument, in the order of these
        /// calls. CustomShape, CustomShapeNavigation, OfflineWeb and SoundToPlay are handled by
        /// other methods here but get no entry in this list.
        /// </summary>
        private void CreateLinkTypeInfoList()
        {
            LinkTypeInfo linkType = new LinkTypeInfo(LinkTypeEnum.Document, "Dokument", true);
            linkTypeInfoList.Add(linkType);
            linkType = new LinkTypeInfo(LinkTypeEnum.ExcerciseBook, "Cvičení z knihy", true);
            linkTypeInfoList.Add(linkType);
            linkType = new LinkTypeInfo(LinkTypeEnum.ExcerciseSheet, "Cvičení ze sešitu", true);
            linkTypeInfoList.Add(linkType);
            linkType = new LinkTypeInfo(LinkTypeEnum.ExcerciseOther, "Další cvičení", true);
            linkTypeInfoList.Add(linkType);
            linkType = new LinkTypeInfo(LinkTypeEnum.Test, "Test", true);
            linkTypeInfoList.Add(linkType);
            linkType = new LinkTypeInfo(LinkTypeEnum.Web, "Webový odkaz", true);
            linkTypeInfoList.Add(linkType);
            linkType = new LinkTypeInfo(LinkTypeEnum.Navigation, "Navigace", true);
            linkTypeInfoList.Add(linkType);
            linkType = new LinkTypeInfo(LinkTypeEnum.Image, "Obrázek", true);
            linkTypeInfoList.Add(linkType);
            linkType = new LinkTypeInfo(LinkTypeEnum.Audio, "Audio", true);
            linkTypeInfoList.Add(linkType);
            linkType = new LinkTypeInfo(LinkTypeEnum.Video, "Video", true);
            linkTypeInfoList.Add(linkType);
            linkType = new LinkTypeInfo(LinkTypeEnum.Animation, "Animace", true);
            linkTypeInfoList.Add(linkType);
            linkType = new LinkTypeInfo(LinkTypeEnum.Interactive, "Interaktivní animace", true);
            linkTypeInfoList.Add(linkType); 
            linkType = new LinkTypeInfo(LinkTypeEnum.TextNote, "Textová poznámka", true);
            linkTypeInfoList.Add(linkType);
            linkType = new LinkTypeInfo(LinkTypeEnum.AudioNote, "Mluvená poznámka", true);
            linkTypeInfoList.Add(linkType);
        }

        /// <summary>
        /// Prepares a value for a single-quoted SQL literal. Null becomes an empty string and each
        /// apostrophe is doubled, so it's becomes it''s.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        #region Write Methods
        /// <summary>
        /// Column lists for the INSERT statements. Each method appends a parenthesized value list
        /// whose order must match these columns exactly.
        /// </summary>
        private static string InsertButtonQueryStaticPart = "INSERT INTO Link (Page,Layer,Type,Path,NavPage,Ean,X1,Y1,TextInfo,OfflineFile) VALUES";
        private static string InsertCustomShapeQueryStaticPart = "INSERT INTO Link(Page,Layer,Type,Path,LinkNr,Stripe,TextInfo,OfflineFile) VALUES";
        private static string InsertCustomShapeNavigationQueryStaticPart =
            "INSERT INTO Link(Page,Layer,Type,Path,NavPage,Ean,TextInfo) VALUES";
        private static string InsertRectangleQueryStaticPart = "INSERT INTO Rectangle(LinkID,X1,Y1,X2,Y2) VALUES";
        private static string InsertCornerQueryStaticPart = "INSERT INTO Corner(LinkID,Type,X,Y) VALUES";
        private static string InsertAddedLinkQueryStaticPart = "INSERT INTO AddedLink (LinkID,Type,Path,NavPage,Ean,TextInfo,OfflineFile) VALUES";

        /// <summary>
        /// Inserts one link and its child rows, then returns the new Link ID. LinkType picks the
        /// branch and so the columns. Navigation shapes store NavPage and Ean but no point. Buttons
        /// store one X1/Y1 point plus OfflineFile. Custom shapes store LinkNr and Stripe instead of
        /// NavPage and Ean.
        /// </summary>
        internal static int WriteLink(Link link)
        {
            DatabaseConnection dbConnection = DatabaseConnection.FirstInstance;
            string insertQuery = "";
            int newLinkID = 0;
            if (link.LinkType == LinkTypeEnum.CustomShapeNavigation)
            {
                // Page, Layer and NavPage go in unquoted, while Type is written as its integer
                // value inside quotes.
                insertQuery = InsertCustomShapeNavigationQueryStaticPart + "(" + link.Page + "," + link.LayerID + ",'" + (int)link.LinkType + "','" +
                              SqlText(link.Path) + "'," + link.LinkToPageNr  + ",'" + SqlText(link.Ean) + "','" + SqlText(link.TextInfo) + "')";
                newLinkID = dbConnection.SetSqlWithGetIDQuery(insertQuery);
                // Each Rectangle row references the ID just generated, so the Link insert has to
                // run before this loop.
                foreach (Rect rect in link.CustomShapeRectangles)
                {
                    insertQuery = InsertRectangleQueryStaticPart + "(" + newLinkID + ",'" + rect.x1 + "','" + rect.y1 +
                                  "','" + rect.x2 + "','" + rect.y2 + "')";
                    dbConnection.SetSqlQuery(insertQuery);

                }
            }
            else
            {
                if (link.LinkType != LinkTypeEnum.CustomShape)
                {
                    insertQuery = InsertButtonQueryStaticPart + "(" + link.Page + "," + link.LayerID + ",'" +
                                  (int)link.LinkType + "','" +
                                  SqlText(link.Path) + "'," + link.LinkToPageNr + ",'" + SqlText(link.Ean) + "','" +
                                  link.XLocation + "','" + link.YLocation + "','" + SqlText(link.TextInfo) + "','" + SqlText(link.OfflineFile) + "')";
                    newLinkID = dbConnection.SetSqlWithGetIDQuery(insertQuery);
                }
                else
                {
                    // LinkNr takes OnPageLinkNr, the column whose per-page maximum
                    // GetPageMaxLinkNr reads.
                    insertQuery = InsertCustomShapeQueryStaticPart + "(" + link.Page + "," + link.LayerID + ",'" + (int)link.LinkType + "','" +
                                  SqlText(link.Path) + "'," + link.OnPageLinkNr + "," + link.WhiteStripe + ",'" + SqlText(link.TextInfo) + "','" + SqlText(link.OfflineFile) + "')";
                    newLinkID = dbConnection.SetSqlWithGetIDQuery(insertQuery);
                    foreach (Rect rect in link.CustomShapeRectangles)
                    {
                        insertQuery = InsertRectangleQueryStaticPart + "(" + newLinkID + ",'" + rect.x1 + "','" + rect.y1 + 
                            "','" + rect.x2 + "','" + rect.y2 + "')";
                        dbConnection.SetSqlQuery(insertQuery);
                    }
                    // Corners are inserted after the rectangles, and both sets are keyed by
                    // newLinkID.
                    foreach (Corner corner in link.CornersList)
                    {
                        insertQuery = InsertCornerQueryStaticPart + "("+newLinkID+","+(int)corner.CornerType+",'"+corner.X+"','"
                            +corner.Y+"')";
                        dbConnection.SetSqlQuery(insertQuery);
                    }

                }
            }
            // Added links are written under the new link's ID.
            WriteAddedLink(link.AddedLinks, newLinkID);
            return newLinkID;


        }

        /// <summary>
        /// Inserts only added links whose AddedLinkID is 0. Entries with a nonzero ID, as GetLinks
        /// assigns from the table, are skipped. A parent id of 0 writes nothing at all, and an
        /// empty list issues no query.
        /// </summary>
        internal static void WriteAddedLink(List<AddedLink> addedLinks, int id)
        {
            if(id!=0)
            {
                DatabaseConnection dbConnection = DatabaseConnection.FirstInstance;
                foreach (AddedLink addedLink in addedLinks)
                {
                    if (addedLink.AddedLinkID == 0)
                    {
                        if(addedLink.Ean == null)
                        {
                            // A missing Ean is set to IBsettings.BookEan on the object itself, so
                            // the caller's AddedLink keeps this value after the call.
                            addedLink.Ean = IBsettings.BookEan;
                        }
                        string insertQuery = InsertAddedLinkQueryStaticPart + "(" + id + ",'" +
                              (int)addedLink.LinkType + "','" +
                              SqlText(addedLink.Path) + "'," + addedLink.LinkToPageNr + ",'" + SqlText(addedLink.Ean) + "','" + SqlText(addedLink.TextInfo) + "','"
                              + SqlText(addedLink.OfflineFile) + "')";
                        dbConnection.SetSqlQuery(insertQuery);
                        
                    }
                }
            }
        }

        /// <summary>
        /// Adds one rectangle to the link whose ID is given and returns the new Rectangle row ID,
        /// which UpdateRectangle and DeleteRectangle take.
        /// </summary>
        internal static int WriteRectangle(Rect rectangle, int id)
        {
            DatabaseConnection dbConnection = DatabaseConnection.FirstInstance;
            string insertQuery = InsertRectangleQueryStaticPart + "(" + id + ",'" + rectangle.x1 + "','" + rectangle.y1 +
                "','" + rectangle.x2 + "','" + rectangle.y2 + "')";
            return dbConnection.SetSqlWithGetIDQuery(insertQuery);
        }

        #endregion

        #region Update Methods

        /// <summary>
        /// Rewrites an existing Link row found by LinkID, choosing columns per type as WriteLink
        /// does, then inserts any added links with ID 0. Rectangles are not touched here;
        /// WriteRectangle, UpdateRectangle and DeleteRectangle change them separately.
        /// </summary>
        internal static void UpdateLink(Link link, double oldLocationX, double oldLocationY)
        {
            DatabaseConnection dbConnection = DatabaseConnection.FirstInstance;
            string updateQuery = "";
            if (link.LinkType == LinkTypeEnum.CustomShapeNavigation)
            {
                // This update sets no NavPage column, so the database keeps the NavPage value it
                // already holds.
                updateQuery = "UPDATE Link SET Page = " + link.Page + ", Layer = " + link.LayerID +
                              ", Type = '" + (int) link.LinkType + "', Path = '" +
                              SqlText(link.Path) + "', Ean='" + SqlText(link.Ean) + "', TextInfo='" + SqlText(link.TextInfo) + "' WHERE ID=" + link.LinkID;

                dbConnection.SetSqlQuery(updateQuery);
            }
            else
            {
                if (link.LinkType != LinkTypeEnum.CustomShape)
                {
                    // Web and offline web links are found by their ID and their old X1/Y1 position,
                    // so oldLocationX and oldLocationY must be the stored position before the
                    // move. Type and Path are not changed for these links.
                    if((link.LinkType == LinkTypeEnum.Web)||(link.LinkType== LinkTypeEnum.OfflineWeb))
                    {
                        // en-US formatting gives a period as the decimal separator (for example
                        // 12.5), so the old coordinates form numeric literals in the WHERE clause.
                        CultureInfo cultureInfo = new CultureInfo("en-US");
                        updateQuery = "UPDATE Link SET Page = " + link.Page + ", Layer = " + link.LayerID +
                              ", X1 = '" + link.XLocation + "', Y1 = '" + link.YLocation + "', Ean='" + SqlText(link.Ean) + "', TextInfo='" + SqlText(link.TextInfo)
                              + "' WHERE X1=" + oldLocationX.ToString(cultureInfo.NumberFormat) + " AND Y1=" + oldLocationY.ToString(cultureInfo.NumberFormat) + " AND ID=" + link.LinkID;
                    }
                    else
                    {
                        // Other buttons are matched by ID alone, and their Type and Path are
                        // rewritten too.
                        updateQuery = "UPDATE Link SET Page = " + link.Page + ", Layer = " + link.LayerID +
                              ", Type = '" + (int)link.LinkType + "', Path = '" + SqlText(link.Path) + "', X1 = '" + link.XLocation + "', Y1 = '" + link.YLocation +
                              "', Ean='" + SqlText(link.Ean) + "', TextInfo='" + SqlText(link.TextInfo)  + "' WHERE ID=" + link.LinkID;
                    }
                    
                    dbConnection.SetSqlQuery(updateQuery);
                }
                else
                {
                    updateQuery = "UPDATE Link SET Page = " + link.Page + ", Layer = " + link.LayerID + ", Type = '" + (int)link.LinkType + "', Path = '" + SqlText(link.Path)
                        + "', Stripe =" + link.WhiteStripe +
                        ", TextInfo='" + SqlText(link.TextInfo) + "' WHERE ID=" + link.LinkID;
                    dbConnection.SetSqlQuery(updateQuery);
                    // Corners are replaced rather than edited. All stored corners of the link are
                    // deleted and CornersList is inserted again, so the rows get new IDs and
                    // Corner.ID values held from an earlier GetLinks no longer match any row.
                    updateQuery = "DELETE FROM Corner WHERE Corner.LinkID = " + link.LinkID;
                    dbConnection.SetSqlQuery(updateQuery);
                    foreach(Corner corner in link.CornersList)
                    {
                        updateQuery = InsertCornerQueryStaticPart + "(" + link.LinkID + "," + (int)corner.CornerType + ",'" + corner.X + "','"
                            + corner.Y + "')";
                        dbConnection.SetSqlQuery(updateQuery);
                    }
                    
                }
            }
            // New added links are written under the existing LinkID.
            WriteAddedLink(link.AddedLinks, link.LinkID);

        }

        /// <summary>
        /// Finds the Rectangle row by its own ID, as returned by WriteRectangle or loaded by
        /// GetLinks, not by LinkID.
        /// </summary>
        internal static void UpdateRectangle(Rect rect, int rectID)
        {
            DatabaseConnection dbConnection = DatabaseConnection.FirstInstance;
            string updateQuery = "UPDATE Rectangle SET X1 = '" + rect.x1 + "', Y1='" + rect.y1 + "', X2='" + rect.x2 +
                                 "', Y2='" + rect.y2 + "' WHERE ID=" + rectID;
            dbConnection.SetSqlQuery(updateQuery);
        }

        /// <summary>
        /// Moves each corner by its Corner.ID and changes only X and Y. An empty list issues no
        /// query.
        /// </summary>
        internal static void UpdateCorners(List<Corner> cornersList)
        {
            foreach (Corner corner in cornersList)
            {
                DatabaseConnection dbConnection = DatabaseConnection.FirstInstance;
                string updateQuery = "UPDATE Corner SET X='" + corner.X + "', Y='" + corner.Y + "' WHERE Corner.ID=" +
                                     corner.ID;
                dbConnection.SetSqlQuery(updateQuery);
            }
        }

        /// <summary>
        /// Changes only TextInfo and leaves position, type and child rows as stored.
        /// </summary>
        internal static void UpdateTextInfo(Link updateLink)
        {
            DatabaseConnection dbConnection = DatabaseConnection.FirstInstance;
            string updateQuery = "";
            updateQuery = "UPDATE Link SET TextInfo='" + SqlText(updateLink.TextInfo) + "' WHERE Link.ID = " + updateLink.LinkID;
            dbConnection.SetSqlQuery(updateQuery);
        }

        #endregion

        #region Delete Methods

        /// <summary>
        /// Issues a delete for the Link row only. This method sends no delete for its Rectangle,
        /// Corner or AddedLink rows.
        /// </summary>
        internal static void DeleteLink(Link deletedLink)
        {
            DatabaseConnection dbConnection = DatabaseConnection.FirstInstance;
            string deleteQuery = "";
            deleteQuery = "DELETE FROM Link WHERE ID = " + deletedLink.LinkID;
            dbConnection.SetSqlQuery(deleteQuery);
        }

        /// <summary>
        /// Removes one AddedLink row by its own ID, which GetLinks reads from the table.
        /// </summary>
        internal static void DeleteAddedLink(AddedLink deletedAddedLink)
        {
            DatabaseConnection dbConnection = DatabaseConnection.FirstInstance;
            string deleteQuery = "";
            deleteQuery = "DELETE FROM AddedLink WHERE ID = " + deletedAddedLink.AddedLinkID;
            dbConnection.SetSqlQuery(deleteQuery);
        }

        /// <summary>
        /// Removes one Rectangle row by its own ID, not by the ID of the link that owns it.
        /// </summary>
        internal static void DeleteRectangle(int id)
        {
            DatabaseConnection dbConnection = DatabaseConnection.FirstInstance;
            string deleteQuery = "";
            deleteQuery = "DELETE FROM Rectangle WHERE ID = " + id;
            dbConnection.SetSqlQuery(deleteQuery);
        }

        #endregion

        #region Read Methods
        /// <summary>
        /// Loads one page's links into LinkList, adding to the current contents unless clear is
        /// true. Each Link row starts nested rectangle and corner queries while its reader is still
        /// open. For that reason the rectangle and corner queries run on the second and third
        /// connections.
        /// </summary>
        internal void GetLinks(int pageNumber, bool clear, LayerManager layerManager)
        {
            DatabaseConnection dbConnection = DatabaseConnection.FirstInstance;
            DatabaseConnection linkDBConnection = DatabaseConnection.SecondInstance;
            DatabaseConnection linkDBConnectionForCorners = DatabaseConnection.ThirdInstance;
            string selectQuery = "";
            if (clear)
            {
                linkList.Clear();
            }
            // Returns only links on layers stored as visible, ordered by Link.ID, so LinkList gets
            // them in ID order.
            selectQuery = "SELECT * FROM Link,Layer WHERE Link.Layer = Layer.ID AND Layer.Visibility = TRUE AND " +
                          " Link.Page=" + pageNumber + " ORDER BY Link.ID"; 
            OleDbDataReader linksReader = dbConnection.GetSqlQuerry(selectQuery);
            while (linksReader.Read())
            {
                Link loadedLink = null;
                // Columns are read by position from the joined row, so the code depends on the
                // Link table's column order. A changed table layout shifts what each index reads.
                // Navigation shapes and sounds to play share a constructor that takes rectangles
                // but no corners.
                if ((LinkTypeEnum) linksReader[3] == LinkTypeEnum.CustomShapeNavigation ||
                    (LinkTypeEnum) linksReader[3] == LinkTypeEnum.SoundToPlay)
                {
                    selectQuery = "SELECT Rectangle.ID,Rectangle.X1,Rectangle.Y1,Rectangle.X2,Rectangle.Y2 FROM " +
                                  "Rectangle WHERE Rectangle.LinkID =" + (int) linksReader[0];
                    OleDbDataReader rectanglesReader = linkDBConnection.GetSqlQuerry(selectQuery);

                    // If the rectangle reader is null, loadedLink stays null and the row is
                    // skipped further down.
                    if (rectanglesReader != null)
                    {
                        List<Rect> rectanglesList = new List<Rect>();
                        List<int> rectanglesIDList = new List<int>();
                        while (rectanglesReader.Read())
                        {
                            rectanglesIDList.Add((int) rectanglesReader[0]);
                            Rect rect = new Rect((double) rectanglesReader[1], (double) rectanglesReader[2],
                                (double) rectanglesReader[3], (double) rectanglesReader[4]);
                            rectanglesList.Add(rect);
                        }
                        rectanglesReader.Close();

                        loadedLink = new Link((int) linksReader[0], (int) linksReader[1],
                            (int) linksReader[2], (LinkTypeEnum) linksReader[3], linksReader[4].ToString(),
                            linksReader[12].ToString(), (int) linksReader[5], linksReader[6].ToString(),
                            rectanglesList, rectanglesIDList, linksReader[11].ToString());
                    }
                }
                else if ((LinkTypeEnum) linksReader[3] != LinkTypeEnum.CustomShape)
                {
                    // The remaining non-custom types are single-point buttons built from columns 7
                    // and 8 as doubles.
                    loadedLink = new Link((int) linksReader[0], (int) linksReader[1],
                        (int) linksReader[2], (LinkTypeEnum) linksReader[3], linksReader[4].ToString(),
                        linksReader[12].ToString(), (int) linksReader[5], linksReader[6].ToString(), (double)linksReader[7],
                        (double)linksReader[8], linksReader[11].ToString());
                }
                else if ((LinkTypeEnum)linksReader[3] == LinkTypeEnum.CustomShape)
                {
                    selectQuery = "SELECT Rectangle.ID,Rectangle.X1,Rectangle.Y1,Rectangle.X2,Rectangle.Y2 FROM " +
                                  "Rectangle WHERE Rectangle.LinkID =" + (int) linksReader[0];
                    OleDbDataReader rectanglesReader = linkDBConnection.GetSqlQuerry(selectQuery);
                    if (rectanglesReader != null)
                    {
                        List<Rect> rectanglesList = new List<Rect>();
                        List<int> rectanglesIDList = new List<int>();
                        Rect rect;
                        while (rectanglesReader.Read())
                        {
                            rectanglesIDList.Add((int)rectanglesReader[0]);
                            rect = new Rect((double)rectanglesReader[1], (double)rectanglesReader[2],
                                (double)rectanglesReader[3], (double)rectanglesReader[4]);
                            rectanglesList.Add(rect);
                        }
                        rectanglesReader.Close();
                        selectQuery =
                            "SELECT Corner.ID,Corner.Type,Corner.X,Corner.Y FROM Corner WHERE Corner.LinkID =" +
                            (int) linksReader[0];
                        // Corners run on the third connection while the outer link reader is still
                        // open on the first.
                        OleDbDataReader cornersReader = linkDBConnectionForCorners.GetSqlQuerry(selectQuery);
                        if (cornersReader != null)
                        {
                            List<Corner> cornersList = new List<Corner>();
                            while (cornersReader.Read())
                            {
                                Corner corner = new Corner((int) cornersReader[0],
                                    (CornerTypes) cornersReader[1], (double) cornersReader[2], (double) cornersReader[3]);
                                cornersList.Add(corner);
                            }
                            cornersReader.Close();
                            // The custom shape is built only when both the rectangle reader and
                            // the corner reader were obtained. Column 10 must hold a boolean for
                            // this cast.
                            loadedLink = new Link((int) linksReader[0], (int) linksReader[1],
                                (int) linksReader[2], (LinkTypeEnum) linksReader[3], linksReader[4].ToString(),
                                linksReader[12].ToString(), rectanglesList, rectanglesIDList, cornersList,
                                (bool) linksReader[10], linksReader[11].ToString());
                        }
                    }
                }
                // A link is kept only when its layer is visible both in the stored Layer row and
                // in the LayerManager's current state. Added links are loaded only for kept links.
                if (loadedLink != null && GetLinkLayerVisibility(loadedLink,layerManager))
                {
                    selectQuery = "SELECT * FROM AddedLink WHERE AddedLink.LinkID =" + loadedLink.LinkID;
                    OleDbDataReader addedLinksReader = dbConnection.GetSqlQuerry(selectQuery);
                    if (addedLinksReader != null)
                    {
                        List<AddedLink> addedLinks = new List<AddedLink>();
                        while (addedLinksReader.Read())
                        {
                            AddedLink addedLink = new AddedLink((int)addedLinksReader[0], (int)addedLinksReader[1],
                                (LinkTypeEnum)addedLinksReader[2], addedLinksReader[3].ToString(), addedLinksReader[7].ToString(), (int)addedLinksReader[4], 
                                addedLinksReader[5].ToString(), addedLinksReader[6].ToString());
                            addedLinks.Add(addedLink);
                        }
                        addedLinksReader.Close();
                        loadedLink.AddedLinks = addedLinks;
                    }
                    linkList.Add(loadedLink);
                }
            }
            // All three connections are refreshed after the whole page has been read.
            dbConnection.ConnectionRefresh();
            linkDBConnection.ConnectionRefresh();
            linkDBConnectionForCorners.ConnectionRefresh();
        }

        /// <summary>
        /// Searches the layer manager for the link's LayerID. If several layers match, the last
        /// match decides. A link whose layer is absent counts as hidden.
        /// </summary>
        private bool GetLinkLayerVisibility(Link link, LayerManager layerManager)
        {
            LayerEvidence linkLayer = null;
            foreach(LayerEvidence layer in layerManager.LayersEvidence)
            {
                if(layer.LayerID == link.LayerID)
                {
                    linkLayer = layer;
                }
            }
            if(linkLayer!=null)
            {
                if(linkLayer.LayerVisibility)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the highest LinkNr on the page, or -1 when MAX yields NULL because no LinkNr
        /// values exist there. For example, LinkNr values 0 and 3 give 3.
        /// </summary>
        internal static int GetPageMaxLinkNr(int pageNr)
        {
            DatabaseConnection dbConnection = DatabaseConnection.FirstInstance;
            string selectQuery = "";
            selectQuery = "SELECT MAX(LinkNr) FROM Link WHERE Page = " + pageNr;
            object result = dbConnection.ScalarSqlQuerry(selectQuery);
            if (!(result is System.DBNull))
            {
                return (int)result;
            }
            return -1;
        }

        /// <summary>
        /// Counts Link rows whose Path equals linkPath exactly; AddedLink paths are not counted.
        /// Returns -1 if the scalar comes back as DBNull.
        /// </summary>
        internal static int GetLinksCountWithSameFile(string linkPath)
        {
            DatabaseConnection dbConnection = DatabaseConnection.FirstInstance;
            string selectQuery = "";
            selectQuery = "SELECT COUNT(*) FROM Link WHERE Path='" + SqlText(linkPath) + "'";
            object result = dbConnection.ScalarSqlQuerry(selectQuery);
            if (!(result is System.DBNull))
            {
                return (int)result;
            }
            return -1;
        }

        #endregion
    }
}
