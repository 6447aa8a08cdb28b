// Stands for the PDF SDK's text extraction pdftron.PDF.TextExtractor with its Line and Word, done with
// PdfPig: words with boxes in page space, grouped in lines and ordered by Docstrum blocks and the
// unsupervised reading order detector.
using System.Collections.Generic;
using System.Linq;
using UglyToad.PdfPig.DocumentLayoutAnalysis.PageSegmenter;
using UglyToad.PdfPig.DocumentLayoutAnalysis.ReadingOrderDetector;

namespace pdftron.PDF
{
    public class TextExtractor
    {
        private List<List<UglyToad.PdfPig.Content.Word>> lines = new List<List<UglyToad.PdfPig.Content.Word>>();

        /// <summary>
        /// Reads the page's words whose centre lies in the clip rectangle; flags are not used.
        /// </summary>
        public void Begin(Page page, Rect clip, int flags)
        {
            this.lines = page.Document.WithPigPage(page.GetIndex(), pigPage =>
            {
                var words = pigPage.GetWords().Where(w => clip == null || clip.Contains(
                    w.BoundingBox.Centroid.X, w.BoundingBox.Centroid.Y)).ToList();
                if (words.Count == 0)
                {
                    return new List<List<UglyToad.PdfPig.Content.Word>>();
                }
                var blocks = DocstrumBoundingBoxes.Instance.GetBlocks(words);
                return UnsupervisedReadingOrderDetector.Instance.Get(blocks).OrderBy(b => b.ReadingOrder)
                    .SelectMany(b => b.TextLines).Select(l => l.Words.ToList()).ToList();
            });
        }

        /// <summary>
        /// First line, or an invalid one when the page has no text.
        /// </summary>
        public Line GetFirstLine()
        {
            return new Line(this, 0);
        }

        public class Line
        {
            private TextExtractor extractor;
            private int index;

            internal Line(TextExtractor extractor, int index)
            {
                this.extractor = extractor;
                this.index = index;
            }

            public bool IsValid()
            {
                return this.index < this.extractor.lines.Count;
            }

            public Word GetFirstWord()
            {
                return new Word(this.IsValid() ? this.extractor.lines[this.index] : new List<UglyToad.PdfPig.Content.Word>(), 0);
            }

            public Line GetNextLine()
            {
                return new Line(this.extractor, this.index + 1);
            }
        }

        public class Word
        {
            private List<UglyToad.PdfPig.Content.Word> words;
            private int index;

            internal Word(List<UglyToad.PdfPig.Content.Word> words, int index)
            {
                this.words = words;
                this.index = index;
            }

            public bool IsValid()
            {
                return this.index < this.words.Count;
            }

            public string GetString()
            {
                return this.IsValid() ? this.words[this.index].Text : "";
            }

            /// <summary>
            /// New rectangle in page space: (x1, y1) lower left, (x2, y2) upper right.
            /// </summary>
            public Rect GetBBox()
            {
                if (!this.IsValid())
                {
                    return new Rect();
                }
                var box = this.words[this.index].BoundingBox;
                return new Rect(box.Left, box.Bottom, box.Right, box.Top);
            }

            public Word GetNextWord()
            {
                return new Word(this.words, this.index + 1);
            }
        }
    }
}
