using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IBookComposer;
using IBookComposer.Data;
using IBookComposer.Presentation;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Writer;

namespace Tests
{
    /// <summary>
    /// A small book of the tests' own: Kniha/Test.wcb, Kniha/EAN/Test.wcp (a 100-page PDF with a
    /// word per page and a few extra words, all at one place) and Kniha/EAN/Test.wcd (a copy of BaseDB.mdb).
    /// </summary>
    class Book : IDisposable
    {
        internal const string Ean = "8580000000016";
        internal static readonly Dictionary<int, string> Words = new Dictionary<int, string>
        {
            { 73, "auto" }, { 88, "slon" }, { 90, "slon" }
        };

        internal readonly string Root = Path.Combine(Path.GetTempPath(), "kniha" + Guid.NewGuid().ToString("N"));
        internal string Wcb { get { return Path.Combine(Root, "Kniha", "Test.wcb"); } }
        internal string Dir { get { return Path.Combine(Root, "Kniha", Ean); } }
        internal string Wcp { get { return Path.Combine(Dir, "Test.wcp"); } }
        internal string Wcd { get { return Path.Combine(Dir, "Test.wcd"); } }
        internal IBookComposerForm Main;

        internal Book()
        {
            Directory.CreateDirectory(Dir);
            File.WriteAllLines(Wcb, new[] { Ean, "False", "Testovacia kniha" });
            File.WriteAllBytes(Wcp, Pdf(100));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BaseDB.mdb"), Wcd);
            DatabaseConnection.FirstInstance = DatabaseConnection.SecondInstance = DatabaseConnection.ThirdInstance = null;
            DatabaseConnection.PelmetecDatabasePath = Wcd;
            IBsettings.IsViewerMode = false;
            IBsettings.BookEan = Ean;
        }

        internal static byte[] Pdf(int pages)
        {
            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            for (int i = 1; i <= pages; i++)
            {
                var page = builder.AddPage(PageSize.A4);
                page.AddText("strana" + i, 12, new PdfPoint(100, 700), font);
                if (Words.ContainsKey(i))
                    page.AddText(Words[i], 12, new PdfPoint(100, 300), font);
            }
            return builder.Build();
        }

        /// <summary>
        /// Opens the book view as the main form does once the licence check has passed: the
        /// check itself stays and refuses every book here, so this starts behind it. Another EAN
        /// opens the same files as another book.
        /// </summary>
        internal PDFViewForm Open(int page = 1, string ean = Ean)
        {
            if (Main != null)
                Main.Dispose();
            Main = new IBookComposerForm(new string[0]);
            Main.Show();
            IBsettings.BookEan = ean;
            IBsettings.IsOddFirstPage = false;
            IBsettings.OpenedBookDir = Dir;
            IBsettings.OpenedBookPath = Wcb;
            IBsettings.OpenedBookName = "Test.wcb";
            Priv.Call(Main, "LoadPDF", Wcp, "Testovacia kniha", "", page);
            return (PDFViewForm)Main.ActiveMdiChild;
        }

        internal static LinkButton BackButton(PDFViewForm view)
        {
            return view.Controls.OfType<LinkButton>().Single(b => b.BtnLink.LinkType == LinkTypeEnum.BackNavigation);
        }

        public void Dispose()
        {
            if (Main != null)
                Main.Dispose();
            DatabaseConnection.FirstInstance = DatabaseConnection.SecondInstance = DatabaseConnection.ThirdInstance = null;
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
