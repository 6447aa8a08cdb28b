namespace IBookComposer.Data
{
    using pdftron.PDF;
    using System.Collections.Generic;

    /// <summary>
    /// In this class there are stored data about position
    /// of the found word and its definition in dictionary.
    /// </summary>
    internal class SearchedWordContext
    {
        /// <summary>
        /// Page of the book
        /// </summary>
        private int page;

        /// <summary>
        /// Page index in the book where the keyword was found.
        /// </summary>
        internal int Page
        {
            get { return this.page; }
        }

        /// <summary>
        /// Position of the found keyword on the page with definitions
        /// of found keywords in page
        /// </summary>
        private List<Rect> wordBoxes = new List<Rect>();

        /// <summary>
        /// Returns the stored list itself, so changes made through this property are seen by every
        /// holder of the context.
        /// </summary>
        internal List<Rect> WordBoxes
        {
            get { return this.wordBoxes; }
        }

        /// <summary>
        /// Word definition
        /// </summary>
        private string keyword;

        internal string Keyword
        {
            get { return this.keyword; }
        }

        internal SearchedWordContext(int page, List<Rect> wordBoxes, string keyword)
        {
            this.page = page;
            // Replaces the initial empty list with the caller's list as given; passing null leaves
            // WordBoxes null.
            this.wordBoxes = wordBoxes;
            this.keyword = keyword;
        }
    }
}
