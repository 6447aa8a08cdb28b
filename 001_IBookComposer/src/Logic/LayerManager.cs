/*
 * Moves one layer of the open book, with its links, added links, rectangles, corners and media
 * folder, between the book's database and a standalone .wcd database file, and keeps the in-memory
 * layer list and active layer ID. GetLayers refreshes the shared layer list from the book through
 * DatabaseConnection.FirstInstance and raises LayersEvidenceChanged. ExportLayer copies a template
 * database into a book-specific folder, reads the layer's rows from the book and inserts them
 * through a second OleDbConnection. AddLayer runs the other way: it reads the rows from a .wcd
 * file over its own connection and writes them into the book, turning duplicate-key inserts into
 * updates. Both paths report progress through ExportLayerProgress and hand the media folder to the
 * Windows shell for copying, and DeleteLayerFromImportFolder removes an import folder the same
 * way.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;
using pdftron;
using pdftron.Common;
using pdftron.Filters;
using pdftron.SDF;
using pdftron.PDF;
using IBookComposer.Data;

namespace IBookComposer.Logic
{
    /// <summary>
    /// The layer list and active ID are only current after GetLayers has run. ExportLayer and
    /// AddLayer read and write the databases directly and never touch them, so an imported layer
    /// appears in the list only after GetLayers is called again.
    /// </summary>
    class LayerManager
    {
        // Shell file operation codes and flags.
        private const int FO_COPY = 2;
        /// <summary>
        /// FO_DELETE is used by DeleteLayerFromImportFolder; FO_COPY is used by the media copies in
        /// ExportLayer and AddLayer.
        /// </summary>
        private const int FO_DELETE = 3;
        /// <summary>
        /// The flags are bit values combined with |. The media copies set 0x200 | 0x80 | 0x40 |
        /// 0x10, which is 0x2D0 in a single field.
        /// </summary>
        private const int FOF_NOCONFIRMATION = 0x10;
        private const int FOF_ALLOWUNDO = 0x40;
        private const int FOF_FILESONLY = 0x80;
        private const int FOF_NOCONFIRMMKDIR = 0x200;

        // Result of a failed insert, e.g. when the key already exists.
        private const int DUPLICATE_KEY = -2147467259;

        // A list of all Layers in the open Book.
        private List<LayerEvidence> layersEvidence = new List<LayerEvidence>();
        /// <summary>
        /// -1 means no layer has been chosen yet. GetLayers replaces any value that matches no
        /// layer ID in the book with the ID of the last layer, so after a successful GetLayers it
        /// names a listed layer.
        /// </summary>
        private int activeLayerID = -1;
        /// <summary>
        /// Column list shared by ExportLayer and AddLayer; each appends one parenthesised value
        /// tuple in exactly this order. Booleans are concatenated as True or False and the name is
        /// quoted after escaping, for example (4,True,255,0,0,'Teacher''s notes',False).
        /// </summary>
        private static string InsertLayerQueryStaticPart = "INSERT INTO Layer (ID,Visibility,ColorR,ColorG,ColorB,Name,Locked) VALUES";
        // Read all layers from the database and raises the event: DropDown.
        internal void GetLayers()
        {

            // Reads through the book's shared connection object, the same one the other book-side
            // readers and writers use.
            DatabaseConnection objDatabaseConnection = DatabaseConnection.FirstInstance;
            string strQuerry = "";

            // The existing list is cleared rather than replaced, so the reference handed out by
            // LayersEvidence and by earlier event arguments sees the new contents.
            layersEvidence.Clear();

            // Read all layers from the database and create a list of layers
            strQuerry = "SELECT * FROM Layer ORDER BY ID";

            OleDbDataReader myReader = objDatabaseConnection.GetSqlQuerry(strQuerry);
            // Depth is the position in ID order, not the ID itself: layers with IDs 3, 7 and 9 get
            // depths 0, 1 and 2.
            int depthNr = 0;
            while (myReader.Read())
            {

                // Positions 0 to 6 follow the order of InsertLayerQueryStaticPart: ID, visibility,
                // the three colour bytes, name and locked flag. The casts require exactly these
                // column types; any other type makes the cast throw InvalidCastException and ends
                // the read.
                LayerEvidence objLay = new LayerEvidence((int)myReader[0],
                ((bool)myReader[1]),
                Color.FromArgb((byte)myReader[2],
                (byte)myReader[3],
                (byte)myReader[4]),
                myReader[5].ToString(),
                (bool)myReader[6]);
                objLay.LayerDepth = depthNr;
                layersEvidence.Add(objLay);
                depthNr++;
            }

            // Check if the current project contains the active layer.
            // If not, select the last one.
            bool activeLayerFound = false;
            // The loop does not stop at a match. It only records whether the current ActiveLayerID
            // is still present, which may not be the case after a different book was opened.
            foreach (var item in layersEvidence)
            {
                if (item.LayerID == ActiveLayerID)
                {
                    activeLayerFound = true;
                }
            }
            if (!activeLayerFound)
            {
                // Precondition: the Layer table must return at least one row; otherwise Count - 1
                // is -1 and the indexer throws. Example: with IDs 3, 7 and 9 and an active ID of
                // 5, the active layer becomes 9.
                activeLayerID = layersEvidence[layersEvidence.Count - 1].LayerID;
            }


            // Event for update the DropDown Layers List. 
            LayerDropDownEventArgs dropDownEventArgs = new LayerDropDownEventArgs(LayersEvidence);
            // Raised only after the active ID has been settled, so handlers that rebuild the
            // drop-down can select ActiveLayerID straight away.
            OnLayersEvidenceChanged(dropDownEventArgs);
        }


        /// <summary>
        /// Raised at the end of every GetLayers call and carries the shared layer list.
        /// </summary>
        internal event EventHandler<LayerDropDownEventArgs> LayersEvidenceChanged;

        /// <summary>
        /// The null check lets the manager run with no subscribers. Handlers run synchronously,
        /// before GetLayers returns.
        /// </summary>
        protected virtual void OnLayersEvidenceChanged(LayerDropDownEventArgs e)
        {
            if (LayersEvidenceChanged != null)
                LayersEvidenceChanged(this, e);
        }

        // Evenements for updating the Layer-Export-ProgressBar.
        internal event EventHandler<ProgressEventArgs> ExportLayerProgress;


        /// <summary>
        /// Used by both ExportLayer and AddLayer. The values they pass rise through 10, 40, 70,
        /// 100, 130, 160 and 200 as each stage finishes.
        /// </summary>
        protected virtual void OnExportLayerProgress(ProgressEventArgs e)
        {
            if (ExportLayerProgress != null)
                ExportLayerProgress(this, e);
        }


        // Get a list of layers from the database.
        internal List<LayerEvidence> LayersEvidence
        {
            // Returns the live list, not a copy, so changes a caller makes persist here until the
            // next GetLayers clears it.
            get { return layersEvidence; }
        }

        // The active layer for the current project.
        internal int ActiveLayerID
        {
            get { return activeLayerID; }
            // No check is made that the value names an existing layer; GetLayers replaces an
            // unknown ID the next time it runs.
            set { activeLayerID = value; }
        }

        // Doubles single quotes so that text can be placed inside an SQL string literal.
        private static string EscapeSql(string value)
        {
            // Example: Teacher's becomes Teacher''s. A null value stays null, and concatenating
            // null into the queries below adds nothing, so the column receives an empty quoted
            // string.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the layer whose ID matches, or null when there is none. If several rows matched,
        /// the last one read would win. ExportLayer treats null as nothing to export.
        /// </summary>
        private LayerEvidence GetLayer(int id)
        {
            LayerEvidence objLay = null;

            DatabaseConnection objDatabaseConnection = DatabaseConnection.FirstInstance;
            string strQuerry = "";

            // Read the layer with the given ID from the database
            strQuerry = "SELECT * FROM Layer WHERE ID=" + id;

            OleDbDataReader myReader = objDatabaseConnection.GetSqlQuerry(strQuerry);
            while (myReader.Read())
            {
                 objLay = new LayerEvidence((int)myReader[0],
                 ((bool)myReader[1]),
                 Color.FromArgb((byte)myReader[2],
                 (byte)myReader[3],
                 (byte)myReader[4]),
                 myReader[5].ToString(),
                 (bool)myReader[6]);
            }

            return objLay;
        }

        // Export layer, with all links, corners and rechtangles.
        // Folder with images and videos.
        internal void ExportLayer(int id, string destDir)
        {
            LayerEvidence objLay = GetLayer(id);
            // An unknown ID ends the export without creating any folder or file and without
            // raising any progress event.
            if (objLay != null)
            {
                // Layer or Media are existing, check
                FileInfo templateDbFile = new FileInfo("BaseLayerDB.mdb");
                // The file is named after the layer inside a folder named by IBsettings.BookEan.
                // For example, destDir Out, BookEan 123 and layer Notes give Out\123\Notes.wcd.
                // Characters in the layer name that are invalid in a path make CopyTo throw, and
                // that throw is caught below.
                string newDbFileName = destDir + "\\" + IBsettings.BookEan + "\\" + objLay.LayerName + ".wcd";
                DirectoryInfo dInfDestDir = new DirectoryInfo(destDir + "\\" + IBsettings.BookEan);
                // The folder is created before the template check, so it exists even when the
                // template is missing and nothing else is written.
                if(!dInfDestDir.Exists)dInfDestDir.Create();

                // The template is looked up relative to the process's current directory. Without
                // it, the export silently does nothing further and reports no progress.
                if (templateDbFile.Exists)
                {
                    // Copy the basic database to the new location. 
                    // And set the new layer.
                    bool blnResult = true;
                    try
                    {
                        // Overwrites an earlier export of a layer with the same name, so its old
                        // rows are replaced by a fresh copy of the template rather than merged.
                        templateDbFile.CopyTo(newDbFileName, true);

                    }
                    catch (System.ArgumentException) { blnResult = false; }
                    catch (System.Security.SecurityException) { blnResult = false; }
                    catch (System.IO.PathTooLongException) { blnResult = false; }
                    catch (System.IO.IOException) { blnResult = false; }
                    catch (System.NotSupportedException) { blnResult = false; }
                    catch (System.UnauthorizedAccessException) { blnResult = false; }
                    // Copy succeed, write the new layer into the export database.
                    if (blnResult)
                    {
                        // Same provider and password as AddLayer uses, so an exported file can be
                        // opened again by the import.
                        string conString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source="
                        + newDbFileName + "; Jet OLEDB:Database Password=" + Utils.DatabaseAccessKey;
                        OleDbConnection objConnection = new OleDbConnection(conString);

                        // Open a connection to the database.
                        objConnection.Open();

                        // The layer keeps its book ID in the file, and AddLayer later reinserts it
                        // under that same ID.
                        string SQL = InsertLayerQueryStaticPart + "(" + objLay.LayerID + ","
                            + objLay.LayerVisibility + "," + objLay.LayerColor.R + "," + objLay.LayerColor.G + "," + objLay.LayerColor.B + ","
                            + "'" + EscapeSql(objLay.LayerName) + "',"
                            + objLay.Locked
                            + ")";
                        OleDbCommand oleCmd = new OleDbCommand(SQL, objConnection);
                        oleCmd.ExecuteNonQuery();

                        // Close connection.
                        objConnection.Close();

                        // Get all links for the indicated layer.
                        objConnection.Open();

                        // The steps up to 100 cover reading from the book. The writes to the file
                        // are reported from 130 onwards.
                        OnExportLayerProgress(new ProgressEventArgs(10));

                        // These four lists are read through the book's shared connection.
                        // objConnection stays open on the export file meanwhile and is used only
                        // for the writes.
                        List<Link> listLink = GetLinks(objLay.LayerID);
                        
                        List<AddedLink> listAddedLink = GetAddedLinks(objLay.LayerID);
                        OnExportLayerProgress(new ProgressEventArgs(40));
                        List<RectangleData> listRect = GetRectangles(objLay.LayerID);
                        OnExportLayerProgress(new ProgressEventArgs(70));
                        List<Corner> listCorn = GetCorners(objLay.LayerID);
                        OnExportLayerProgress(new ProgressEventArgs(100));

                        // Links are written before the added links, rectangles and corners, which
                        // refer to them through their LinkID columns.
                        foreach (Link item in listLink)
                        {
                            WriteLink(item, objConnection);
                        }
                        // The export connection is closed and reopened between groups, while every
                        // write within a group goes through the one connection passed in.
                        objConnection.Close();
                        objConnection.Open();
                        foreach (AddedLink item in listAddedLink)
                        {
                            WriteAddedLink(item, objConnection);
                        }
                        objConnection.Close();
                        objConnection.Open();
                        OnExportLayerProgress(new ProgressEventArgs(130));
                        foreach (RectangleData item in listRect)
                        {
                            WriteRectangle(item, objConnection);
                        }
                        objConnection.Close();
                        objConnection.Open();
                        OnExportLayerProgress(new ProgressEventArgs(160));
                        foreach (Corner item in listCorn)
                        {
                            WriteCorner(item, objConnection);
                        }
                        objConnection.Close();
                       
                       
                      

                        OnExportLayerProgress(new ProgressEventArgs(200));



                        // Dir. with media, must be copied (images and films)
                        DirectoryInfo dirMedia = new DirectoryInfo(IBsettings.OpenedBookDir + "\\Media\\L" + objLay.LayerID);
                        // A layer's media live in a folder named L followed by the layer ID, for
                        // example L4 for layer 4. Without that folder, only the .wcd file is
                        // exported.
                        if (dirMedia.Exists)
                        {
                            // Media exist, look if the export folder contais a media folder
                            string strNewMediaFolder = destDir + "\\" + IBsettings.BookEan + "\\Media";
                            dInfDestDir = new DirectoryInfo(strNewMediaFolder);
                            if (!dInfDestDir.Exists)
                            {
                                // A missing parent directory is ignored here, and the shell copy
                                // runs regardless.
                                try { dInfDestDir.Create(); }
                                catch (DirectoryNotFoundException) { }
                            }
                            // Outward now to shell mechanism to take advantage of 
                            // shells copy progress dialog
                            
                                SHFILEOPSTRUCT FileOp = new SHFILEOPSTRUCT();
                                // The shell copies the whole L folder into Media, so the export
                                // gets Media\L4, which is the path AddLayer looks for next to the
                                // .wcd file.
                                FileOp.wFunc = FO_COPY;
                                // pFrom is a list of null-separated paths closed by an extra null,
                                // which is why two terminators follow the single source path.
                                FileOp.pFrom = dirMedia.FullName + '\0' + '\0';
                                FileOp.pTo = strNewMediaFolder;
                                // No prompts are shown for overwrites or new folders, so
                                // re-exporting replaces existing media files without asking.
                                FileOp.fFlags = FOF_NOCONFIRMMKDIR | FOF_FILESONLY | FOF_ALLOWUNDO | FOF_NOCONFIRMATION;
                                // Its return value is not used.
                                Utils.SHFileOperation(ref FileOp);
                           
                            
                        }
                    }
                }
            }
        }

       



        /// <summary>
        /// Builds Link objects for one layer of the book, ordered by page, and chooses one of three
        /// constructors by the type in column 3. The positions match those ImportLayer reads from
        /// Link alone, so the joined Layer columns trail after them and are not read.
        /// </summary>
        private List<Link> GetLinks(int layerID)
        {
            List<Link> listLink = new List<Link>();

            DatabaseConnection objDatabaseConnection = DatabaseConnection.FirstInstance;
            string strQuerry = "";

            // Read all Links from the database and create a list of type link
            strQuerry = "SELECT * FROM Link,Layer " +
            "WHERE Link.Layer = Layer.ID AND Link.Layer=" + layerID +
            " ORDER BY Link.Page";
            OleDbDataReader myReader = objDatabaseConnection.GetSqlQuerry(strQuerry);
            while (myReader.Read())
            {
                // This test must come before the != CustomShape test. A CustomShapeNavigation link
                // also differs from CustomShape, and it would otherwise take the coordinate
                // branch.
                if ((LinkTypeEnum)myReader[3] == LinkTypeEnum.CustomShapeNavigation)
                {
                    // Left empty. The shape's rectangles and corners travel in their own tables
                    // and are read by GetRectangles and GetCorners.
                    List<Rect> customShapeRectangles = new List<Rect>();
                    List<int> rectanglesID = new List<int>();

                    Link objLink = new Link((int)myReader[0], ((int)myReader[1]),
                    ((int)myReader[2]),
                    (LinkTypeEnum)myReader[3],
                    myReader[4].ToString(),
                     myReader[12].ToString(),
                    (int)myReader[5],
                    myReader[6].ToString(),
                    customShapeRectangles,
                        rectanglesID,
                        myReader[11].ToString());

                    listLink.Add(objLink);
                }
                else if ((LinkTypeEnum)myReader[3] != LinkTypeEnum.CustomShape)
                {
                    // Every other type except CustomShape carries one point, read from columns 7
                    // and 8 as doubles.
                    Link objLink = new Link(
                    (int)myReader[0],
                    ((int)myReader[1]),
                    ((int)myReader[2]),
                    (LinkTypeEnum)myReader[3],
                    myReader[4].ToString(),
                    myReader[12].ToString(),
                    (int)myReader[5],
                    myReader[6].ToString(),
                    (double)myReader[7],
                    (double)myReader[8],
                        myReader[11].ToString()
                        );
                    listLink.Add(objLink);
                }
                else if ((LinkTypeEnum)myReader[3] == LinkTypeEnum.CustomShape)
                {
                    // Reached only for CustomShape. Here column 10 supplies a boolean, and the
                    // navigation and coordinate columns are not read.
                    List<Rect> customShapeRectangles = new List<Rect>();
                    List<int> rectanglesID = new List<int>();
                    List<Corner> cornerList = new List<Corner>();
                    Link objLink = new Link((int)myReader[0], ((int)myReader[1]),
                    ((int)myReader[2]),
                    (LinkTypeEnum)myReader[3],
                    myReader[4].ToString(),
                    myReader[12].ToString(),
                    customShapeRectangles,
                    rectanglesID,
                    cornerList,
                    (bool)myReader[10],
                    myReader[11].ToString());
                    listLink.Add(objLink);
                }
            }
            // Don't forget to close the database!!!
            objDatabaseConnection.ConnectionRefresh();
            return listLink;
        }

        /// <summary>
        /// Joins AddedLink to Link only to filter by layer. AddedLink is listed first, so positions
        /// 0 to 7 are its own columns. Column 7 is passed as the fifth argument, ahead of columns 4
        /// to 6.
        /// </summary>
        private List<AddedLink> GetAddedLinks(int layerID)
        {
            List<AddedLink> listAdd = new List<AddedLink>();

            DatabaseConnection objDatabaseConnection = DatabaseConnection.FirstInstance;
            string strQuerry = "";

            // Read all Links from the database and create a new list.
            strQuerry = "SELECT * FROM AddedLink,Link " +
            " WHERE AddedLink.LinkID = Link.ID AND Link.Layer=" + layerID;
            OleDbDataReader myReader = objDatabaseConnection.GetSqlQuerry(strQuerry);
            while (myReader.Read())
            {
                AddedLink objLink = new AddedLink(
                (int)myReader[0],
                (int)myReader[1],
                (LinkTypeEnum)myReader[2],
                myReader[3].ToString(),
                myReader[7].ToString(),
                (int)myReader[4],
                myReader[5].ToString(),
                myReader[6].ToString()
                );
                listAdd.Add(objLink);
            }
            myReader.Close();
            return listAdd;
        }


        /// <summary>
        /// Reads the rectangles whose link belongs to the layer. Positions 0 to 5 line up with
        /// WriteRectangle's columns ID, LinkID, X1, Y1, X2 and Y2.
        /// </summary>
        private List<RectangleData> GetRectangles(int layerID)
        {
            DatabaseConnection objDatabaseConnection = DatabaseConnection.FirstInstance;
            List<RectangleData> listRect = new List<RectangleData>();

            string strQuerry = "SELECT * FROM Rectangle,Link " +
            " WHERE Rectangle.LinkID = Link.ID AND Link.Layer =" + layerID;
            OleDbDataReader myReader = objDatabaseConnection.GetSqlQuerry(strQuerry);
            while (myReader.Read())
            {
                RectangleData objRect = new RectangleData(
                    (int)myReader[0],
                    (int)myReader[1],
                    (double)myReader[2],
                    (double)myReader[3],
                    (double)myReader[4],
                    (double)myReader[5]
                );
                listRect.Add(objRect);
            }
            // Don't forget to close the database!!!
            objDatabaseConnection.ConnectionRefresh();

            return listRect;
        }

        /// <summary>
        /// Same pattern for corners: positions 0 to 4 map to ID, LinkID, Type, X and Y, and the
        /// stored type number is cast to CornerTypes.
        /// </summary>
        private List<Corner> GetCorners(int layerID)
        {
            DatabaseConnection objDatabaseConnection = DatabaseConnection.FirstInstance;
            List<Corner> listCorner = new List<Corner>();

            string strQuerry = "SELECT * FROM Corner,Link " +
           " WHERE Corner.LinkID = Link.ID AND Link.Layer =" + layerID;
            OleDbDataReader myReader = objDatabaseConnection.GetSqlQuerry(strQuerry);
            while (myReader.Read())
            {
                Corner objCorner = new Corner(
                    (int)myReader[0],
                    (int)myReader[1],
                    (CornerTypes)myReader[2],
                    (double)myReader[3],
                    (double)myReader[4]
                );
                listCorner.Add(objCorner);
            }
            // Don't forget to close the database!!!
            objDatabaseConnection.ConnectionRefresh();

            return listCorner;
        }

        /// <summary>
        /// Writes one link into the export file with one of three column sets chosen by type. The
        /// branches come in the same order as in GetLinks, so each type is written to the columns
        /// that GetLinks and ImportLayer read back for it.
        /// </summary>
        private void WriteLink(Link link, OleDbConnection oleConnection)
        {
            // Write a new link.
            string strDbQryFirstPart =
           "INSERT INTO Link (ID,Page,Layer,Type,Path,NavPage,Ean,X1,Y1) VALUES";

            string strDbQryFirstPartCustomShape =
            "INSERT INTO Link(ID,Page,Layer,Type,Path,LinkNr,Stripe) VALUES";

            string strDbQryFirstPartCustomShapeNav =
            "INSERT INTO Link(ID,Page,Layer,Type,Path,NavPage,Ean) VALUES";

            string strQuerry = "";

            // The type is written as the text of its integer value inside quotes, through the
            // (int) cast.
            if (link.LinkType == LinkTypeEnum.CustomShapeNavigation)
            {
                strQuerry = strDbQryFirstPartCustomShapeNav + "(" +
                            link.LinkID + "," + link.Page + "," + link.LayerID +
                            ",'" +
                            ((int)link.LinkType) +
                            "','" + EscapeSql(link.Path) + "'," +
                            link.LinkToPageNr + ",'" + EscapeSql(link.Ean) + "')";

                OleDbCommand oleCmd = new OleDbCommand(strQuerry, oleConnection);
                oleCmd.ExecuteNonQuery();
            }



            else if (link.LinkType != LinkTypeEnum.CustomShape)
            {
                // Coordinates are concatenated in their default string form and quoted.
                strQuerry = strDbQryFirstPart +
                            "(" + link.LinkID + "," + link.Page + "," + link.LayerID +
                            ",'" + ((int)link.LinkType) +
                            "','" + EscapeSql(link.Path) + "'," +
                            link.LinkToPageNr + ",'" +
                            EscapeSql(link.Ean) + "','" +
                            link.XLocation + "','" + link.YLocation + "')";

                OleDbCommand oleCmd = new OleDbCommand(strQuerry, oleConnection);
                oleCmd.ExecuteNonQuery();
            }
            else if (link.LinkType == LinkTypeEnum.CustomShape)
            {
                // Custom shapes store LinkNr and Stripe instead of the navigation target, Ean and
                // coordinates.
                strQuerry = strDbQryFirstPartCustomShape +
                            "(" + link.LinkID + "," + link.Page + "," + link.LayerID +
                            ",'" + ((int)link.LinkType) + "','" + EscapeSql(link.Path) + "'," +
                             link.OnPageLinkNr + "," + link.WhiteStripe + ")";

                OleDbCommand oleCmd = new OleDbCommand(strQuerry, oleConnection);
                oleCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Writes one added link. Type and text columns are quoted, and NavPage is written unquoted
        /// as a number.
        /// </summary>
        private void WriteAddedLink(AddedLink addedLink, OleDbConnection oleConnection)
        {
            // Write a new added link.
            string strDbQryFirstPart =
               "INSERT INTO AddedLink(ID,LinkID,Type,Path,NavPage,Ean,TextInfo) VALUES";

            string strQuerry = strDbQryFirstPart +
                  "(" + addedLink.AddedLinkID + "," + addedLink.LinkID + ",'" +
                  ((int)addedLink.LinkType) + "','" +
                  EscapeSql(addedLink.Path) + "'," + addedLink.LinkToPageNr + ",'" +
                  EscapeSql(addedLink.Ean) + "','" + EscapeSql(addedLink.TextInfo) + "')";

            OleDbCommand oleCmd = new OleDbCommand(strQuerry, oleConnection);
            oleCmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Writes the rectangle's two corner points as quoted text in the column order that
        /// GetRectangles and GetRectanglesFromLayerDB read back.
        /// </summary>
        private void WriteRectangle(RectangleData rectangleData, OleDbConnection oleConnection)
        {
            // Write a new rectangle.
            string strDbQryFirstPart =
               "INSERT INTO Rectangle(ID,LinkID,X1,Y1,X2,Y2) VALUES";

            string strQuerry = strDbQryFirstPart +
                  "(" + rectangleData.ID + "," + rectangleData.LinkID + ",'" +
                  rectangleData.X1 + "','" + rectangleData.Y1 + "','" +
                  rectangleData.X2 + "','" + rectangleData.Y2 + "')";

            OleDbCommand oleCmd = new OleDbCommand(strQuerry, oleConnection);
            oleCmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Writes a corner. The type goes in unquoted as its integer value, while X and Y are
        /// quoted.
        /// </summary>
        private void WriteCorner(Corner cornerData, OleDbConnection oleConnection)
        {
            // Write a new corner.
            string strDbQryFirstPart =
               "INSERT INTO Corner(ID,LinkID,Type,X,Y) VALUES";

            string strQuerry = strDbQryFirstPart +
                  "(" + cornerData.ID + "," + cornerData.LinkID + "," +
                  ((int)cornerData.CornerType) +
                  ",'" + cornerData.X + "','" + cornerData.Y + "')";

            OleDbCommand oleCmd = new OleDbCommand(strQuerry, oleConnection);
            oleCmd.ExecuteNonQuery();
        }

        // Import a layer-wcd file, an the accompanied media items. 
        // Copy this media items into the open book. 
        internal void AddLayer(string sourceDir)
        {
            // Stays empty when the folder is missing or holds no .wcd file, and in that case the
            // import does nothing and raises no progress event.
            string newDbFileName = "";
            DirectoryInfo dirSource = new DirectoryInfo(sourceDir);
            if (dirSource.Exists)
            {
                // Only the top level is searched and only the first file returned is used; any
                // further .wcd files are ignored.
                FileInfo[] wcdFiles = dirSource.GetFiles(
                    "*.wcd", SearchOption.TopDirectoryOnly);
                if (wcdFiles.Length > 0)
                {
                    FileInfo fiWcd = wcdFiles[0];
                    newDbFileName = fiWcd.FullName;
                }
            }
            if (!string.IsNullOrEmpty(newDbFileName))
            {
                // Get the Layer from the new file.
                string conString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source="
+ newDbFileName + "; Jet OLEDB:Database Password=" + Utils.DatabaseAccessKey;
                // A separate connection to the package file; everything written to the book goes
                // through DatabaseConnection.FirstInstance instead.
                OleDbConnection objConnection = new OleDbConnection(conString);

                // Open a connection to the database.
                objConnection.Open();

                ProgressEventArgs progressArgs = new ProgressEventArgs(10);
                OnExportLayerProgress(progressArgs);

                LayerEvidence objLay = null;
                string strQuerry = "";

                // Read the layer from the db.
                strQuerry = "SELECT * FROM Layer";
                OleDbCommand oleLayerCmd = new OleDbCommand(strQuerry, objConnection);
                // CommandBehavior.CloseConnection ties the connection to the reader. The explicit
                // Close and Open that follow leave a freshly opened connection for the next
                // queries.
                OleDbDataReader myReader = oleLayerCmd.ExecuteReader(
                    CommandBehavior.CloseConnection);
                // Each row overwrites objLay, so if the file held several layers, only the last
                // one read is imported.
                while (myReader.Read())
                {
                    objLay = new LayerEvidence((int)myReader[0],
                    ((bool)myReader[1]),
                    Color.FromArgb((byte)myReader[2],
                    (byte)myReader[3],
                    (byte)myReader[4]),
                    myReader[5].ToString(),
                    (bool)myReader[6]);
                }
                objConnection.Close();

                // Reopen connection
                objConnection.Open();
                // A file with no Layer rows leaves objLay null, and the import stops after the
                // first progress report.
                if (objLay != null)
                {
                    // Get all links for the found layer from the db.
                    List<Link> listLink = ImportLayer(objLay.LayerID, objConnection);

                    List<AddedLink> listAddedLink = GetAddedLinksFromLayerDB(
                        objLay.LayerID, objConnection);

                    progressArgs = new ProgressEventArgs(40);
                    OnExportLayerProgress(progressArgs);

                    List<RectangleData> listRect = GetRectanglesFromLayerDB(
                        objLay.LayerID, objConnection);

                    progressArgs = new ProgressEventArgs(70);
                    OnExportLayerProgress(progressArgs);

                    List<Corner> listCorn = GetCornersFromLayerDB(
                        objLay.LayerID, objConnection);

                    progressArgs = new ProgressEventArgs(100);
                    OnExportLayerProgress(progressArgs);

                    // Open a new connection to the Open Book, because the db-reader object isn't finished.
                    DatabaseConnection objDatabaseConnection = DatabaseConnection.FirstInstance;
                    // First the import layer into the current file.
                    strQuerry = InsertLayerQueryStaticPart + "(" + objLay.LayerID + ","
                        + objLay.LayerVisibility + "," + objLay.LayerColor.R + "," + objLay.LayerColor.G + "," + objLay.LayerColor.B + ","
                        + "'" + EscapeSql(objLay.LayerName) + "',"
                        + objLay.Locked
                        + ")";
                    // The layer row is inserted under its ID from the file. The return value is
                    // not checked here, unlike the link and shape writes below, which react to
                    // DUPLICATE_KEY.
                    objDatabaseConnection.SetSqlQueryWithoutRefresh(strQuerry);

                    // Delete first all link in the layer with the same ID for the new link.
                    DeleteAllLinksFromLayer(objLay.LayerID);

                    // Runs after the delete, so this layer's links in the book become the file's
                    // links. A link ID that still belongs to another layer's link hits
                    // DUPLICATE_KEY and is updated by WriteLinkToBook, which moves that row to
                    // this layer.
                    foreach (Link item in listLink)
                    {
                        WriteLinkToBook(item);
                    }
                    // The file connection is cycled between groups even though these writes go
                    // through the book's connection.
                    objConnection.Close();
                    objConnection.Open();

                    // Added links, rectangles and corners are not deleted first. Rows with
                    // matching IDs are overwritten, and all other rows in the book stay.
                    foreach (AddedLink item in listAddedLink)
                    {
                        WriteAddedLinkToBook(item);
                    }
                    objConnection.Close();
                    objConnection.Open();

                    progressArgs = new ProgressEventArgs(130);
                    OnExportLayerProgress(progressArgs);

                    foreach (RectangleData item in listRect)
                    {
                        WriteRectangleToBook(item);
                    }
                    objConnection.Close();
                    objConnection.Open();

                    progressArgs = new ProgressEventArgs(160);
                    OnExportLayerProgress(progressArgs);

                    foreach (Corner item in listCorn)
                    {
                        WriteCornerToBook(item);
                    }
                    objConnection.Close();

                    progressArgs = new ProgressEventArgs(200);
                    OnExportLayerProgress(progressArgs);

                    // Media folder must be copied to the currently open project
                    DirectoryInfo dirMedia = new DirectoryInfo(sourceDir + "\\Media\\L" + objLay.LayerID);
                    // Expects the layout ExportLayer produces: Media\L followed by the layer ID,
                    // in the same folder as the .wcd file.
                    if (dirMedia.Exists)
                    {
                        // Media exist, look if the export folder contais a media folder
                        string strNewMediaFolder = IBsettings.OpenedBookDir + "\\Media";
                        DirectoryInfo dInfDestDir = new DirectoryInfo(strNewMediaFolder);
                        if (!dInfDestDir.Exists)
                        {
                            try { dInfDestDir.Create(); }
                            catch (DirectoryNotFoundException) { }
                        }

                        // Outward now to shell mechanism to take advantage of 
                        // shells copy progress dialog

                        SHFILEOPSTRUCT FileOp = new SHFILEOPSTRUCT();
                        // Copies the L folder into the book's Media folder, replacing same-named
                        // files without prompting.
                        FileOp.wFunc = FO_COPY;
                        FileOp.pFrom = dirMedia.FullName + '\0' + '\0';
                        FileOp.pTo = strNewMediaFolder;
                        FileOp.fFlags = FOF_NOCONFIRMMKDIR | FOF_FILESONLY | FOF_ALLOWUNDO | FOF_NOCONFIRMATION;
                        Utils.SHFileOperation(ref FileOp);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the package file's links for one layer, with the same column positions and
        /// three-way split as GetLinks; nothing is written.
        /// </summary>
        private List<Link> ImportLayer(int layerID, OleDbConnection oleConnection)
        {
            List<Link> listLink = new List<Link>();

            string strQuerry = "";

            // Read all Links from the database and create a list of type link
            strQuerry = "SELECT * FROM Link " +
            "WHERE Link.Layer = " + layerID +
            " ORDER BY Link.Page";
            OleDbCommand oleCmd = new OleDbCommand(strQuerry, oleConnection);
            // The reader owns the connection. Closing the connection below ends both, and
            // reopening hands the caller an open connection for GetAddedLinksFromLayerDB.
            OleDbDataReader myReader = oleCmd.ExecuteReader(CommandBehavior.CloseConnection);
           
            while (myReader.Read())
            {
                // Same branch order as in GetLinks, for the same reason: CustomShapeNavigation
                // must be caught before the != CustomShape test.
                if ((LinkTypeEnum)myReader[3] == LinkTypeEnum.CustomShapeNavigation)
                {
                    List<Rect> customShapeRectangles = new List<Rect>();
                    List<int> rectanglesID = new List<int>();

                    Link objLink = new Link((int)myReader[0], ((int)myReader[1]),
                    ((int)myReader[2]),
                    (LinkTypeEnum)myReader[3],
                    myReader[4].ToString(),
                     myReader[12].ToString(),
                    (int)myReader[5],
                    myReader[6].ToString(),
                    customShapeRectangles,
                        rectanglesID,
                        myReader[11].ToString());
                    listLink.Add(objLink);
                }
                else if ((LinkTypeEnum)myReader[3] != LinkTypeEnum.CustomShape)
                {
                    Link objLink = new Link(
                    (int)myReader[0],
                    ((int)myReader[1]),
                    ((int)myReader[2]),
                    (LinkTypeEnum)myReader[3],
                    myReader[4].ToString(),
                    myReader[12].ToString(),  // OfflineFile
                    (int)myReader[5],
                    myReader[6].ToString(),
                    (double)myReader[7],
                    (double)myReader[8],
                    myReader[11].ToString()
                        );
                    listLink.Add(objLink);
                }
                else if ((LinkTypeEnum)myReader[3] == LinkTypeEnum.CustomShape)
                {
                    List<Rect> customShapeRectangles = new List<Rect>();
                    List<int> rectanglesID = new List<int>();
                    List<Corner> cornerList = new List<Corner>();
                    Link objLink = new Link((int)myReader[0], ((int)myReader[1]),
                    ((int)myReader[2]),
                    (LinkTypeEnum)myReader[3],
                    myReader[4].ToString(),
                    myReader[12].ToString(),
                    customShapeRectangles,
                    rectanglesID,
                    cornerList,
                    (bool)myReader[10],
                    myReader[11].ToString());
                    listLink.Add(objLink);
                }
            }
            // Don't forget to close the database!!!
            oleConnection.Close();
            // Reopen.
            oleConnection.Open();
            return listLink;
        }

        /// <summary>
        /// The reader closes the package connection when it is closed, so it is reopened for the
        /// caller's next query.
        /// </summary>
        private List<AddedLink> GetAddedLinksFromLayerDB(int layerID, OleDbConnection oleConnection)
        {
            List<AddedLink> listAdd = new List<AddedLink>();

            string strQuerry = "";

            // Read all Links from the database and create a new list.
            strQuerry = "SELECT * FROM AddedLink,Link " +
            " WHERE AddedLink.LinkID = Link.ID AND Link.Layer=" + layerID;
            OleDbCommand oleCmd = new OleDbCommand(strQuerry, oleConnection);
            // Positions 0 to 7 are read exactly as in GetAddedLinks, so the file's AddedLink table
            // must have the book's column layout.
            OleDbDataReader myReader = oleCmd.ExecuteReader(CommandBehavior.CloseConnection);
            
            while (myReader.Read())
            {
                AddedLink objLink = new AddedLink(
                (int)myReader[0],
                (int)myReader[1],
                (LinkTypeEnum)myReader[2],
                myReader[3].ToString(),
                myReader[7].ToString(),
                (int)myReader[4],
                myReader[5].ToString(),
                myReader[6].ToString()
                );
                listAdd.Add(objLink);
            }
            myReader.Close();
            // Reopen.
            oleConnection.Open();
            return listAdd;
        }

        /// <summary>
        /// Reads the file's rectangles for the layer. Like the other file readers, it returns with
        /// the connection open again.
        /// </summary>
        private List<RectangleData> GetRectanglesFromLayerDB(int layerID, OleDbConnection oleConnection)
        {
            List<RectangleData> listRect = new List<RectangleData>();

            string strQuerry = "SELECT * FROM Rectangle,Link " +
            " WHERE Rectangle.LinkID = Link.ID AND Link.Layer =" + layerID;
            OleDbCommand oleCmd = new OleDbCommand(strQuerry, oleConnection);
            OleDbDataReader myReader = oleCmd.ExecuteReader(CommandBehavior.CloseConnection);

            while (myReader.Read())
            {
                RectangleData objRect = new RectangleData(
                    (int)myReader[0],
                    (int)myReader[1],
                    (double)myReader[2],
                    (double)myReader[3],
                    (double)myReader[4],
                    (double)myReader[5]
                );
                listRect.Add(objRect);
            }
            // Don't forget to close the database!!!
            oleConnection.Close();
            // Reopen.
            oleConnection.Open();

            return listRect;
        }

        /// <summary>
        /// Reads the file's corners for the layer, with the same positions as GetCorners, and
        /// leaves the connection reopened for the caller.
        /// </summary>
        private List<Corner> GetCornersFromLayerDB(int layerID, OleDbConnection oleConnection)
        {
            List<Corner> listCorner = new List<Corner>();

            string strQuerry = "SELECT * FROM Corner,Link " +
           " WHERE Corner.LinkID = Link.ID AND Link.Layer =" + layerID;
            OleDbCommand oleCmd = new OleDbCommand(strQuerry, oleConnection);
            OleDbDataReader myReader = oleCmd.ExecuteReader(CommandBehavior.CloseConnection);
            while (myReader.Read())
            {
                Corner objCorner = new Corner(
                    (int)myReader[0],
                    (int)myReader[1],
                    (CornerTypes)myReader[2],
                    (double)myReader[3],
                    (double)myReader[4]
                );
                listCorner.Add(objCorner);
            }
            // Don't forget to close the database!!!
            oleConnection.Close();
            // Reopen.
            oleConnection.Open();

            return listCorner;
        }

        /// <summary>
        /// The statement removes only Link rows with this layer ID. AddedLink, Rectangle and Corner
        /// rows are handled by their own writes afterwards.
        /// </summary>
        private void DeleteAllLinksFromLayer(int layerID)
        {
            DatabaseConnection objDatabaseConnection = DatabaseConnection.FirstInstance;

            // Delete all link depending on layer ID.
            string strQuerry = "DELETE FROM Link WHERE Link.Layer = " + layerID;
            objDatabaseConnection.SetSqlQuery(strQuerry);
        }

        /// <summary>
        /// Inserts a link into the book. When the insert returns DUPLICATE_KEY, it updates the
        /// existing row with that ID instead, so importing the same file twice does not stop at the
        /// first existing ID.
        /// </summary>
        private void WriteLinkToBook(Link link)
        {
            DatabaseConnection objDatabaseConnection = DatabaseConnection.FirstInstance;

            // Write a new link.
            string strDbQryFirstPart =
           "INSERT INTO Link (ID,Page,Layer,Type,Path,NavPage,Ean,X1,Y1) VALUES";

            string strDbQryFirstPartCustomShape =
            "INSERT INTO Link(ID,Page,Layer,Type,Path,LinkNr,Stripe) VALUES";

            string strDbQryFirstPartCustomShapeNav =
            "INSERT INTO Link(ID,Page,Layer,Type,Path,NavPage,Ean) VALUES";

            string strQuerry = "";
            int intResult;
            // Example: importing link 12 while the book already holds link 12 on another layer.
            // The insert returns DUPLICATE_KEY, the UPDATE rewrites page, layer, type, path and
            // Ean of row 12, and the method returns.
            if (link.LinkType == LinkTypeEnum.CustomShapeNavigation)
            {
                strQuerry = strDbQryFirstPartCustomShapeNav + "(" +
                            link.LinkID + "," + link.Page + "," + link.LayerID +
                            ",'" +
                            ((int)link.LinkType) +
                            "','" + EscapeSql(link.Path) + "'," +
                            link.LinkToPageNr + ",'" + EscapeSql(link.Ean) + "')";
                intResult = objDatabaseConnection.SetSqlQueryWithoutRefresh(strQuerry);

                // Update a existing Link.
                if (intResult == DUPLICATE_KEY)
                {
                    strQuerry = "UPDATE Link SET " +
                    "Page = " + link.Page +
                    ", Layer = " + link.LayerID +
                    ", Type = '" + ((int)link.LinkType) + "'" +
                    ", Path = '" + EscapeSql(link.Path) + "'" +
                    ", Ean='" + EscapeSql(link.Ean) + "'"
                    + " WHERE ID=" + link.LinkID;

                    objDatabaseConnection.SetSqlQueryWithoutRefresh(strQuerry);
                    return;
                }
            }



            else if (link.LinkType != LinkTypeEnum.CustomShape)
            {
                strQuerry = strDbQryFirstPart +
                            "(" + link.LinkID + "," + link.Page + "," + link.LayerID +
                            ",'" + ((int)link.LinkType) +
                            "','" + EscapeSql(link.Path) + "'," +
                            link.LinkToPageNr + ",'" +
                            EscapeSql(link.Ean) + "','" +
                            link.XLocation + "','" + link.YLocation + "')";

                intResult = objDatabaseConnection.SetSqlQueryWithoutRefresh(strQuerry);

                // Update a existing Link.
                if (intResult == DUPLICATE_KEY)
                {
                    // In this branch the point is updated too, along with page, layer, type, path
                    // and Ean.
                    strQuerry = "UPDATE Link SET " +
                    "Page = " + link.Page +
                    ", Layer = " + link.LayerID +
                    ", Type = '" + ((int)link.LinkType) + "'" +
                    ", Path = '" + EscapeSql(link.Path) + "'" +
                    ", X1 = '" + link.XLocation + "'" +
                    ", Y1 = '" + link.YLocation + "'" +
                    ", Ean='" + EscapeSql(link.Ean) + "'"
                    + " WHERE ID=" + link.LinkID;

                    objDatabaseConnection.SetSqlQueryWithoutRefresh(strQuerry);
                    return;
                }
            }
            else if (link.LinkType == LinkTypeEnum.CustomShape)
            {
                strQuerry = strDbQryFirstPartCustomShape +
                            "(" + link.LinkID + "," + link.Page + "," + link.LayerID +
                            ",'" + ((int)link.LinkType) + "','" + EscapeSql(link.Path) + "'," +
                             link.OnPageLinkNr + "," + link.WhiteStripe + ")";

                intResult = objDatabaseConnection.SetSqlQueryWithoutRefresh(strQuerry);

                // Update a existing Link.
                if (intResult == DUPLICATE_KEY)
                {
                    // For custom shapes, the update rewrites page, layer, type, path and Stripe of
                    // the row with the same ID.
                    strQuerry = "UPDATE Link SET " +
                    "Page = " + link.Page +
                    ", Layer = " + link.LayerID +
                    ", Type = '" + ((int)link.LinkType) + "'" +
                    ", Path = '" + EscapeSql(link.Path) + "'" +
                    ", Stripe =" + link.WhiteStripe +
                    " WHERE ID=" + link.LinkID;

                    objDatabaseConnection.SetSqlQueryWithoutRefresh(strQuerry);
                }
            }
        }

        /// <summary>
        /// Same insert-then-update pattern. On a duplicate ID, every column, including LinkID, is
        /// replaced with the imported values.
        /// </summary>
        private void WriteAddedLinkToBook(AddedLink addedLink)
        {
            DatabaseConnection objDatabaseConnection = DatabaseConnection.FirstInstance;
            // Write a new added link.
            string strDbQryFirstPart =
               "INSERT INTO AddedLink(ID,LinkID,Type,Path,NavPage,Ean,TextInfo) VALUES";

            string strQuerry = strDbQryFirstPart +
                  "(" + addedLink.AddedLinkID + "," + addedLink.LinkID + ",'" +
                  ((int)addedLink.LinkType) + "','" +
                  EscapeSql(addedLink.Path) + "'," + addedLink.LinkToPageNr + ",'" +
                  EscapeSql(addedLink.Ean) + "','" + EscapeSql(addedLink.TextInfo) + "')";

            int intResult = objDatabaseConnection.SetSqlQueryWithoutRefresh(strQuerry);

            // Update an existing Added Link.
            if (intResult == DUPLICATE_KEY)
            {
                strQuerry = "UPDATE AddedLink SET "
                + "LinkID = " + addedLink.LinkID
                + ", Type='" + ((int)addedLink.LinkType) + "'"
                + ", Path='" + EscapeSql(addedLink.Path) + "'"
                + ", NavPage=" + addedLink.LinkToPageNr
                + ", Ean='" + EscapeSql(addedLink.Ean) + "'"
                + ", TextInfo ='" + EscapeSql(addedLink.TextInfo) + "'"
               + " WHERE ID=" + addedLink.AddedLinkID;
                objDatabaseConnection.SetSqlQueryWithoutRefresh(strQuerry);
            }
        }

        /// <summary>
        /// Inserts the rectangle, or overwrites the rectangle with the same ID when the insert
        /// returns DUPLICATE_KEY.
        /// </summary>
        private void WriteRectangleToBook(RectangleData rectangleData)
        {
            DatabaseConnection objDatabaseConnection = DatabaseConnection.FirstInstance;
            // Write a new rectangle.
            string strDbQryFirstPart =
               "INSERT INTO Rectangle(ID,LinkID,X1,Y1,X2,Y2) VALUES";

            string strQuerry = strDbQryFirstPart +
                  "(" + rectangleData.ID + "," + rectangleData.LinkID + ",'" +
                  rectangleData.X1 + "','" + rectangleData.Y1 + "','" +
                  rectangleData.X2 + "','" + rectangleData.Y2 + "')";

            int intResult = objDatabaseConnection.SetSqlQueryWithoutRefresh(strQuerry);

            // Update an existing Rectangle.
            if (intResult == DUPLICATE_KEY)
            {
                // The imported rectangle takes the place of the existing one, with its link.
                strQuerry = "UPDATE Rectangle SET " +
                "LinkID = " + rectangleData.LinkID
                + ", X1 = '" + rectangleData.X1 + "'"
                + ", Y1='" + rectangleData.Y1 + "'"
                + ", X2='" + rectangleData.X2 + "'"
                + ", Y2='" + rectangleData.Y2 + "'"
                + " WHERE ID=" + rectangleData.ID;

                objDatabaseConnection.SetSqlQueryWithoutRefresh(strQuerry);
            }
        }

        /// <summary>
        /// Inserts the corner, or overwrites the corner with the same ID when the insert returns
        /// DUPLICATE_KEY.
        /// </summary>
        private void WriteCornerToBook(Corner cornerData)
        {
            DatabaseConnection objDatabaseConnection = DatabaseConnection.FirstInstance;

            // Write a new corner.
            string strDbQryFirstPart =
               "INSERT INTO Corner(ID,LinkID,Type,X,Y) VALUES";

            string strQuerry = strDbQryFirstPart +
                  "(" + cornerData.ID + "," + cornerData.LinkID + "," +
                  ((int)cornerData.CornerType) +
                  ",'" + cornerData.X + "','" + cornerData.Y + "')";

            int intResult = objDatabaseConnection.SetSqlQueryWithoutRefresh(strQuerry);

            // Update an existing Corner.
            if (intResult == DUPLICATE_KEY)
            {
                // The imported corner takes the place of the existing one, with its type and link.
                strQuerry = "UPDATE Corner SET " +
                "LinkID = " + cornerData.LinkID
                + ", Type = " + ((int)cornerData.CornerType)
                + ", X='" + cornerData.X + "'"
                + ", Y='" + cornerData.Y + "'"
                + " WHERE Corner.ID=" + cornerData.ID;

                objDatabaseConnection.SetSqlQueryWithoutRefresh(strQuerry);
            }
        }

        // Delete the layerflier from the Import-Folder.
        internal void DeleteLayerFromImportFolder(string dirPath)
        {
            // Hands the whole folder to the shell for deletion. FOF_ALLOWUNDO sends it to the
            // Recycle Bin where the shell can, and FOF_NOCONFIRMATION suppresses the prompt.
            SHFILEOPSTRUCT FileOp = new SHFILEOPSTRUCT();
            FileOp.wFunc = FO_DELETE;
            // Uses the same double null terminator on pFrom as the media copies; pTo is not needed
            // for a delete.
            FileOp.pFrom = dirPath + '\0' + '\0';
            FileOp.fFlags = FOF_ALLOWUNDO | FOF_NOCONFIRMATION;
            Utils.SHFileOperation(ref FileOp);
        }
    }
}
