namespace IBookComposer.Data
{
    /// <summary>
    /// Jeden riadok tabuľky AddedLink: ďalší odkaz pridaný k hlavnému linku.
    /// </summary>
    internal class AddedLink
    {
        /// <summary>
        /// Druhy pridaných odkazov v ponuke LinkSettingsForm. Poradie určuje význam:
        /// 0 navigácia s EAN, 1 navigácia bez EAN, 2 web, 3 obrázok, 4 audio, 5 video,
        /// 6 animácia, 7 interaktívna animácia, 8 dokument.
        /// </summary>
        internal static string[] AddedLinkType = new string[]
        {
            "Navigace s EAN", "Navigace bez EAN", "Webový odkaz", "Obrázek", "Audio", "Video",
            "Animace", "Interaktivní animace", "Dokument"
        };

        #region Member variables

        private int addedLinkID;
        private int linkID;
        private LinkTypeEnum linkType;
        private string path;
        private string offlineFile;
        private int linkToPageNr;
        private string ean;
        private string textInfo;

        #endregion Member variables

        #region Properties

        /// <summary>
        /// 0, kým odkaz nie je uložený v databáze.
        /// </summary>
        internal int AddedLinkID
        {
            get { return this.addedLinkID; }
        }

        internal int LinkID
        {
            get { return this.linkID; }
        }

        internal LinkTypeEnum LinkType
        {
            get { return this.linkType; }
        }

        internal string Path
        {
            get { return this.path; }
        }

        internal string OfflineFile
        {
            get { return this.offlineFile; }
        }

        internal int LinkToPageNr
        {
            get { return this.linkToPageNr; }
        }

        internal string Ean
        {
            get { return this.ean; }
            set { this.ean = value; }
        }

        internal string TextInfo
        {
            get { return this.textInfo; }
        }

        #endregion Properties

        #region Fabric methods

        internal AddedLink(int addedLinkID, int linkID, LinkTypeEnum linkType, string path, string offlineFile,
            int linkToPageNr, string ean, string textInfo)
        {
            this.addedLinkID = addedLinkID;
            this.linkID = linkID;
            this.linkType = linkType;
            this.path = path;
            this.offlineFile = offlineFile;
            this.linkToPageNr = linkToPageNr;
            this.ean = ean;
            this.textInfo = textInfo;
        }

        /// <summary>
        /// Nový, ešte neuložený odkaz (ID 0, LinkID dostane pri zápise).
        /// </summary>
        internal AddedLink(LinkTypeEnum linkType, string path, string offlineFile, int linkToPageNr, string ean,
            string textInfo)
            : this(0, 0, linkType, path, offlineFile, linkToPageNr, ean, textInfo)
        {
        }

        #endregion Fabric methods
    }
}
