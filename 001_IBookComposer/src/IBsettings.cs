/*
 * Process-wide settings kept as static state: the viewer or composer mode flag, the active tool
 * and link type, drawing colors and sizes, file and folder locations, page margins, DPI values and
 * search page ranges. Most members are mutable static fields with no locking, so any code may
 * change them and every later reader sees the change. The readonly path fields are computed once,
 * during type initialization. That step also reads the registry and the executing assembly's
 * location, so a failure there surfaces as a TypeInitializationException on any access to the
 * class.
 */
using System;
using System.Windows;
using System.Reflection;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing;
using System.Xml.XPath;
using System.Security.Cryptography;
using System.IO;
using pdftron.Common;
using Microsoft.Win32;

namespace IBookComposer
{
    static class IBsettings
    {
        /// <summary>
        /// Tool that mouse input is routed to; toolMode starts at Pan.
        /// </summary>
        internal enum CustomToolMode { Pan, Draw, LinkCreate, ZoomIn, ZoomOut, Search, ButtonLink, CustomShapeLink, BlockSelect, ControlMove, Precise, CustomShapeNavigation, LeadXMove, LeadYMove, MbeTextStructSelect, GoogleTextStructSelect };
        internal const string KeyFileExtension = ".key";
        /// <summary>
        /// The result follows IsViewerMode at the moment of the call, so it only names the composer
        /// after startup has cleared that flag.
        /// </summary>
        internal static string GetAppName()
        {
            if (IsViewerMode)
                return "IBookViewer.exe";
            else
                return "IBookComposer.exe";
        }
        /// <summary>
        /// Defaults to viewer mode. The composer clears this flag in Program.Main.
        /// </summary>
        internal static bool IsViewerMode = true;
        internal static bool LayerToImport = false;
        internal static bool IsConnected = true;
        internal static bool IsMultilicence = true;
        internal static CustomToolMode toolMode = CustomToolMode.Pan;
        internal static Data.LinkTypeEnum linkType = Data.LinkTypeEnum.CustomShape;
        
        /// <summary>
        /// FromArgb with three arguments gives full opacity, so both ends of this color pair are
        /// opaque.
        /// </summary>
        internal static Color StartColor = System.Drawing.Color.FromArgb(237, 126, 26);
        internal static Color EndColor = System.Drawing.Color.FromArgb(243, 224, 37);
        internal const int MaxThumbnailsHeight = 570;
        internal const int MaxImageThumbnailWidth = 100;
        internal const int MaxImageThumbnailHeight = 100;
        internal static String OpenedBookDir;
        internal static string OpenedBookPath;
        internal static string OpenedBookName;
        internal static string BookEan;
        internal static int ImageLinkBtnWidth = 16;
        internal static int ImageLinkBtnHeight = 16;
        internal static float DefaultNavigationBtnFontSize = 7;
        internal static int CornerLength = 10;
        internal static int CornerDistance = 2;
        internal static float SelectedRectLineWidth = 1.6f;

        /// <summary>
        /// Built from the directory of the first module of the executing assembly, so pdfnet.res is
        /// looked up beside the program binary and not in the working directory.
        /// </summary>
        internal static readonly string PDFNetResFile = Path.GetDirectoryName(Assembly.GetExecutingAssembly().
            GetModules()[0].FullyQualifiedName) + "\\pdfnet.res";
        
        /// <summary>
        /// The path ends with a backslash and the derived folders below start with another, so they
        /// contain two separators in a row, as in IBook\\LayersImport.
        /// </summary>
        internal static readonly string ApplicationDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Pelmetec\\IBook\\";
        /// <summary>
        /// Registry.GetValue returns the empty-string default when the value name is missing but
        /// null when the key itself is absent, so this field can be null; the read happens during
        /// type initialization.
        /// </summary>
        internal static readonly string MbeAppFolder = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Pelmetec\multiBANK Explorer\application", "InstallationPath", "");
        internal static readonly string LayersImportFolder = ApplicationDataFolder + "\\LayersImport";
        internal static readonly string BooksRegFolder = ApplicationDataFolder + "\\BooksReg";
        internal static readonly string BooksRegFileName = "BooksRegistry.xml";
        internal static readonly string LicenseFileName = "License.xml";
        internal static readonly string SettingsFileName = "Settings.xml";
        internal static readonly string NotFoundSound = "NotFoundSound.mp3";
        internal static readonly string XmlInternetConnectionElement = "InternetConnection";
        /// <summary>
        /// Relative paths such as these two resolve against the process's current directory, not
        /// the folder of the executable.
        /// </summary>
        internal static readonly string BookName = @"..\Kniha\MojPrvySlovnikSJ.wcb";
        internal static readonly String HelpFilePath = @"..\Prirucka\prirucka.pdf";
        internal static readonly String MenuProcessName = "MpsSjMenu";
        internal static bool IsOddFirstPage;

        /// <summary>
        /// The pdftron Rect takes corner coordinates x1, y1, x2, y2, so this spans 636 units wide
        /// and 55 high.
        /// </summary>
        internal static pdftron.PDF.Rect NavigationRect = new pdftron.PDF.Rect(0, 55, 636, 0);
        internal static int MenuHeight = 40;
        internal static double LeftBar = 30;
        internal static double TopBar = 45;
        internal static double RightBar = 30;
        internal static double BottomBar = 65;
        internal static int TextDPI = 160;
        internal static int ImageDPI = 254;
        internal static int FirstPartPage = 97;
        internal static int SecondPartPage = 99;
        /// <summary>
        /// SearchStartPage and SearchEndPage bound the whole span from 72 to 96, and every prefixed
        /// pair below lies inside it. In every pair the end page is not below the start page.
        /// Neighbouring pairs overlap where they share a page; for example, A covers 72 to 73 and B
        /// covers 72 to 74.
        /// </summary>
        internal static int SearchStartPage = 72;
        internal static int SearchEndPage = 96;
        /// <summary>
        /// The pairs are not in strict order: NN (83 to 84) is listed before N (82 to 84), and DD
        /// before D, so code must look them up by name and not by position.
        /// </summary>
        internal static int ASearchStartPage = 72;
        internal static int ASearchEndPage = 73;
        internal static int BSearchStartPage = 72;
        internal static int BSearchEndPage = 74;
        internal static int CSearchStartPage = 73;
        internal static int CSearchEndPage = 74;
        internal static int CCSearchStartPage = 73;
        internal static int CCSearchEndPage = 75;
        internal static int DDSearchStartPage = 75;
        internal static int DDSearchEndPage = 76;
        internal static int DSearchStartPage = 74;
        internal static int DSearchEndPage = 76;
        internal static int ESearchStartPage = 75;
        internal static int ESearchEndPage = 76;
        internal static int FSearchStartPage = 75;                                                     
        internal static int FSearchEndPage = 76;
        internal static int GSearchStartPage = 75;
        internal static int GSearchEndPage = 77;
        internal static int HSearchStartPage = 76;
        internal static int HSearchEndPage = 78;
        internal static int CHSearchStartPage = 77;
        internal static int CHSearchEndPage = 78;
        internal static int ISearchStartPage = 77;
        internal static int ISearchEndPage = 78;
        internal static int JSearchStartPage = 77;
        internal static int JSearchEndPage = 79;
        internal static int KSearchStartPage = 78;
        internal static int KSearchEndPage = 81;
        internal static int LSearchStartPage = 80;
        internal static int LSearchEndPage = 82;
        internal static int LLSearchStartPage = 81;
        internal static int LLSearchEndPage = 82;
        internal static int MSearchStartPage = 81;
        internal static int MSearchEndPage = 83;
        internal static int NNSearchStartPage = 83;
        internal static int NNSearchEndPage = 84;
        internal static int NSearchStartPage = 82;
        internal static int NSearchEndPage = 84;
        internal static int OSearchStartPage = 83;
        internal static int OSearchEndPage = 85;
        internal static int PSearchStartPage = 84;
        internal static int PSearchEndPage = 88;
        internal static int QSearchStartPage = 87;
        internal static int QSearchEndPage = 88;
        internal static int RSearchStartPage = 87;
        internal static int RSearchEndPage = 89;
        internal static int SSearchStartPage = 88;
        internal static int SSearchEndPage = 91;
        internal static int SSSearchStartPage = 90;
        internal static int SSSearchEndPage = 91;
        internal static int TSearchStartPage = 90;
        internal static int TSearchEndPage = 92;
        internal static int USearchStartPage = 91;
        internal static int USearchEndPage = 93;
        internal static int VSearchStartPage = 92;
        internal static int VSearchEndPage = 94;
        internal static int WSearchStartPage = 93;
        internal static int WSearchEndPage = 94;
        internal static int XSearchStartPage = 93;
        internal static int XSearchEndPage = 94;
        internal static int YSearchStartPage = 94;
        internal static int YSearchEndPage = 95;
        internal static int ZSearchStartPage = 94;
        internal static int ZSearchEndPage = 96;
        internal static int ZZSearchStartPage = 95;
        internal static int ZZSearchEndPage = 96;
        internal static int LastPage = 95;

        internal static double OnCanvasSpaceForLeadsX = 50;
        internal static double OnCanvasSpaceForLeadsY = 50;
        internal static double PageWidth = 600;
        internal static double PageHeight = 800;
        internal static int MaxZoom = 10;
        /// <summary>
        /// The starting count of 8 sits below the cap of 20; CircleStep is a float, unlike the two
        /// integer counts.
        /// </summary>
        internal static int MaxNumberOfCirclesAroundSearchedWord = 20;
        internal static int StartCirclesCount = 8;
        internal static float CircleStep = 2.5f;
    }
}
