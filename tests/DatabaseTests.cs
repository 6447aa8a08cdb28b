/*
 * Writes links through LinkManager into the test book's fresh database copy and reads them back.
 * The tests check every stored field, added links, shape rectangles and corners, updates, the
 * schema upgrade for an old Link table, and viewer-mode queries on a missing file. Reads go
 * through a new LinkManager, whose GetLinks takes a page and a LayerManager already filled by
 * GetLayers.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IBookComposer;
using IBookComposer.Data;
using IBookComposer.Logic;
using pdftron.PDF;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Shares the UI collection because these tests clear the static DatabaseConnection instances.
    /// </summary>
    [Collection("UI")]
    public class DatabaseTests
    {
        [Fact]
        public void WrittenLinksComeBackForTheirPage()
        {
            using (var book = new Book())
            {
                // The first argument 0 marks a link not yet stored; the update test below puts the
                // ID returned by WriteLink there instead.
                var button = new Link(0, 5, 1, LinkTypeEnum.Document, "doc.pdf", "off.pdf", 0, Book.Ean, 12.5, 300.25, "info");
                // The image added link has no EAN of its own and must read back with the book's
                // EAN, while the navigation one keeps 123.
                button.AddedLinks.Add(new AddedLink(LinkTypeEnum.Image, "a.png", "", 0, null, "obrázok"));
                button.AddedLinks.Add(new AddedLink(LinkTypeEnum.Navigation, "", "", 9, "123", ""));
                var shape = new Link(0, 5, 1, LinkTypeEnum.CustomShape, "#1.png", "", new List<Rect> { new Rect(10, 200, 110, 100), new Rect(110, 150, 160, 100) },
                    new List<int>(), new List<Corner> { new Corner(CornerTypes.UpperLeft, 10, 200), new Corner(CornerTypes.LowerRight, 160, 100) }, true, "");
                int buttonID = LinkManager.WriteLink(button);
                int shapeID = LinkManager.WriteLink(shape);
                Assert.NotEqual(buttonID, shapeID);

                var manager = new LinkManager();
                var layers = new LayerManager();
                layers.GetLayers();
                // Loading page 6 must add nothing and leave both page-5 links in the list, so the
                // count stays 2.
                manager.GetLinks(5, true, layers);
                manager.GetLinks(6, false, layers);
                Assert.Equal(2, manager.LinkList.Count);
                Link readButton = manager.LinkList.Single(l => l.LinkID == buttonID);
                Assert.Equal(new object[] { 5, 1, LinkTypeEnum.Document, "doc.pdf", "off.pdf", Book.Ean, 12.5, 300.25, "info" },
                    new object[] { readButton.Page, readButton.LayerID, readButton.LinkType, readButton.Path, readButton.OfflineFile, readButton.Ean, readButton.XLocation, readButton.YLocation, readButton.TextInfo });
                Assert.Equal(new[] { "a.png:" + Book.Ean, ":123" }, readButton.AddedLinks.Select(a => a.Path + ":" + a.Ean));
                Assert.Equal(9, readButton.AddedLinks[1].LinkToPageNr);

                Link readShape = manager.LinkList.Single(l => l.LinkID == shapeID);
                Assert.True(readShape.WhiteStripe);
                // Rectangles come back in the order written, each as x1, y1, x2, y2, and each gets
                // its own row ID.
                Assert.Equal(new[] { 10.0, 200, 110, 100, 110, 150, 160, 100 }, readShape.CustomShapeRectangles.SelectMany(r => new[] { r.x1, r.y1, r.x2, r.y2 }));
                Assert.Equal(2, readShape.RectanglesID.Distinct().Count());
                Assert.Equal(new[] { (int)CornerTypes.UpperLeft, (int)CornerTypes.LowerRight }, readShape.CornersList.Select(c => (int)c.CornerType));
                Assert.Equal(160, readShape.CornersList[1].X);
            }
        }

        [Fact]
        public void NavigationAreaWithTwoRectanglesReloadsWithBoth()
        {
            using (var book = new Book())
            {
                // A navigation area to page 20 with two separate rectangles must reload as one
                // link holding both. Its one added link must be stored as a single AddedLink row.
                var area = new Link(0, 7, 1, LinkTypeEnum.CustomShapeNavigation, "", "", 20, Book.Ean,
                    new List<Rect> { new Rect(10, 200, 110, 100), new Rect(300, 200, 400, 100) }, new List<int>(), "");
                area.AddedLinks.Add(new AddedLink(LinkTypeEnum.Web, "http://example.org", "", 0, Book.Ean, ""));
                int id = LinkManager.WriteLink(area);

                var manager = new LinkManager();
                var layers = new LayerManager();
                layers.GetLayers();
                manager.GetLinks(7, true, layers);
                Link read = manager.LinkList.Single();
                Assert.Equal(id, read.LinkID);
                Assert.Equal(20, read.LinkToPageNr);
                Assert.Equal(new[] { 10.0, 300 }, read.CustomShapeRectangles.Select(r => r.x1));
                Assert.Equal(1, (int)DatabaseConnection.FirstInstance.ScalarSqlQuerry("SELECT COUNT(*) FROM AddedLink WHERE LinkID=" + id));
            }
        }

        [Fact]
        public void MovedWebLinkChangesOnlyItsOwnRow()
        {
            using (var book = new Book())
            {
                int id = LinkManager.WriteLink(new Link(0, 3, 1, LinkTypeEnum.Web, "http://a.sk", "", 0, Book.Ean, 50, 60, "a"));
                LinkManager.WriteLink(new Link(0, 8, 1, LinkTypeEnum.Web, "http://b.sk", "", 0, Book.Ean, 50, 60, "b"));
                // The update passes the old position 50, 60. The other link, on page 8 at the same
                // position, must keep X1 50, so the update may touch only this link's row.
                LinkManager.UpdateLink(new Link(id, 3, 1, LinkTypeEnum.Web, "http://a.sk", "", 0, Book.Ean, 70, 60, "a"), 50, 60);
                Assert.Equal(1, (int)DatabaseConnection.FirstInstance.ScalarSqlQuerry("SELECT COUNT(*) FROM Link WHERE X1=50 AND Page=8 AND TextInfo='b'"));
            }
        }

        [Fact]
        public void OldLinkTableGetsTextInfoAndOfflineFile()
        {
            using (var book = new Book())
            {
                // Dropping both columns mimics an older database, and after that a query naming
                // TextInfo fails.
                DatabaseConnection.FirstInstance.SetSqlQuery("ALTER TABLE Link DROP COLUMN TextInfo");
                DatabaseConnection.FirstInstance.SetSqlQuery("ALTER TABLE Link DROP COLUMN OfflineFile");
                Assert.ThrowsAny<System.Exception>(() => DatabaseConnection.FirstInstance.GetSqlQuerry("SELECT TextInfo FROM Link"));
                // Clearing the instance makes the next read of FirstInstance open the database
                // again. That reopening must add both columns back so the query runs.
                DatabaseConnection.FirstInstance = null;
                DatabaseConnection.FirstInstance.GetSqlQuerry("SELECT TextInfo, OfflineFile FROM Link").Close();
            }
        }

        [Fact]
        public void ViewerQueriesOnAMissingDatabaseGiveNull()
        {
            using (var book = new Book())
            {
                // In viewer mode a missing database must give null for reads and scalars without
                // creating the file. Book's Dispose leaves IsViewerMode alone, so finally resets
                // it.
                DatabaseConnection.PelmetecDatabasePath = book.Wcd + ".missing";
                IBsettings.IsViewerMode = true;
                try
                {
                    Assert.Null(DatabaseConnection.FirstInstance.GetSqlQuerry("SELECT * FROM Link"));
                    Assert.Null(DatabaseConnection.FirstInstance.ScalarSqlQuerry("SELECT COUNT(*) FROM Link"));
                    Assert.False(File.Exists(book.Wcd + ".missing"));
                }
                finally
                {
                    IBsettings.IsViewerMode = false;
                }
            }
        }
    }
}
