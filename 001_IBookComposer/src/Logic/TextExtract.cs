using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using pdftron;
using pdftron.Common;
using pdftron.PDF;
using pdftron.SDF;
using IBookComposer.Data;

namespace IBookComposer.Logic
{
    internal class TextExtract
    {
        /// <summary>
        /// Event fired when the search moves on to another page
        /// </summary>
        internal event EventHandler<SearchProgressEventArgs> SearchedPageChanged;

        /// <summary>
        /// Raises the SearchedPageChanged event
        /// </summary>
        /// <param name="e">EventArgs to</param>
        protected virtual void OnSearchedPageChanged(SearchProgressEventArgs e)
        {
            // The event is raised only when there is at least one subscriber.
            if (SearchedPageChanged != null) { SearchedPageChanged(this, e); }
        }

        /// <summary>
        /// smanji string ukoliko je revnatljivo i pozovi SendWord(string selectedWord)
        /// </summary>
        /// <param name="selectedWord"></param>
        internal static void SendWord(string selectedWord)
        {
            // Null or empty input is ignored. After trimming, a whitespace-only word is also
            // dropped, so nothing is sent.
            if (!string.IsNullOrEmpty(selectedWord))
            {
                selectedWord = selectedWord.Trim();
                if (!string.IsNullOrEmpty(selectedWord))
                {
                    MessageSend messageSend = new MessageSend();
                    messageSend.SendWord(selectedWord);
                }
            }
        }

        /// <summary>
        /// Pretrazuje i vraca rec na osnovu kordinata miša
        /// </summary>
        /// <param name="doc">PDFDoc</param>
        /// <param name="curPage">int</param>
        /// <param name="x">double</param>
        /// <param name="y">double</param>
        /// <returns></returns>
        internal static string AdvancedPointTextSearch(PDFDoc doc, int curPage, double x, double y) 
        {
            try 
            {
                TextExtractor txt = new TextExtractor();
                PageIterator itr = doc.GetPageIterator(curPage);
                pdftron.PDF.Rect r = new pdftron.PDF.Rect(); 
                // If curPage does not reach a page, the method skips extraction and returns an
                // empty string.
                if (itr.HasNext()) 
                {
                    txt.Begin(itr.Current(), itr.Current().GetCropBox(), 0 /* no flags */);

                    // Extract all text on this page
                    string s = "";
                    string prevTmp = "";
                    bool isMoreThanOneLine = false;

                    // Get the first line on the page
                    TextExtractor.Line line = txt.GetFirstLine();
                    while (line.IsValid())
                    {
                        // Get the first word on the line
                        TextExtractor.Word word = line.GetFirstWord();
                        // Get all other words on the line
                        while (word.IsValid())
                        {
                            s = word.GetString();
                            r = word.GetBBox();
                            // The word under the pointer ended with a hyphen, so the word read
                            // right after it, which may be the first word of the next line, is
                            // taken as its second half. For example, "dic-" followed by "tionary"
                            // returns "dictionary".
                            if (isMoreThanOneLine)
                            {
                                s = prevTmp.Remove(prevTmp.Length - 1) + s;
                                return s;
                            }
                            if (r.Contains(x, y))
                            {
                                // If the pointer is on the second half of a hyphen-split word, the
                                // previous fragment loses its trailing hyphen and is put in front.
                                // For example, prevTmp "dic-" and s "tionary" give "dictionary".
                                if (!string.IsNullOrEmpty(prevTmp) && prevTmp[prevTmp.Length - 1] == '-')
                                {
                                    s = prevTmp.Remove(prevTmp.Length - 1) + s;
                                }
                                // A word under the pointer that itself ends with a hyphen is not
                                // returned yet. The next loop pass joins it with the following
                                // word.
                                if (!string.IsNullOrEmpty(s) && s[s.Length - 1] == '-')
                                {
                                    isMoreThanOneLine = true;
                                }
                                else
                                {
                                    return s;
                                }
                            }
                            // prevTmp always holds the last word read, hyphenated or not. Only a
                            // trailing hyphen makes it count in the check above.
                            prevTmp = s;
                            word = word.GetNextWord();
                        }
                        line = line.GetNextLine();
                    }
                }
            }
            catch (PDFNetException e) 
            {
                // A PDFNet failure is only logged, and the caller gets an empty string, the same
                // as when no word is under the pointer.
                Console.WriteLine(e.Message);
                return "";
            }
            // This is reached when the page iterator has no page or no word box contains the
            // point.
            return "";
        }

        /// <summary>
        /// Find words between specific pages in current document.
        /// </summary>
        /// <param name="pdfDoc"></param>
        /// <param name="startPage"></param>
        /// <param name="endPage"></param>
        /// <param name="searchedWord"></param>
        internal List<SearchedWordContext> FindTextBox(PDFDoc pdfDoc, int startPage, int endPage, string searchedWord)
        {
            //lista intenziteta u kojoj će se nalaziti koordinate pronađene reči
            List<pdftron.PDF.Rect> wordBoxes = new List<pdftron.PDF.Rect>();

            //Definiše alat za ekstraktovanje teksta
            TextExtractor txt = new TextExtractor();

            //postavlja iteratore prve stranice i stranice iza poslednje, da bi se pretražila i poslednja
            PageIterator startPageIterator = pdfDoc.GetPageIterator(startPage);
            PageIterator endPageIterator = pdfDoc.GetPageIterator(endPage + 1);

            //Inicijalizuje promenljivu u koju će se učitavati kordinate pojedinačnih pronađenih reči
            pdftron.PDF.Rect wordRect = new pdftron.PDF.Rect();

            //Iteracije se vrše zaključno sa poslednjom stranicom
            for (PageIterator itr = startPageIterator; itr != endPageIterator; itr.Next())
            {
                // Matches count only if they fall inside this page's content area, which is the
                // crop box minus the configured bars.
                pdftron.PDF.Rect searchArea = GetSearchArea(pdfDoc, itr.GetPageNumber()); 

                //Počinje ektraktovanje teksta i smeštanje u tekst editor
                txt.Begin(itr.Current(), itr.Current().GetCropBox(), 0);

                //tmp i prevTmp predstavljaju tekuću i prethodnu učitanu riječ
                //Ako se utvrdi da nedostaje dio prethodne riječi, poredi se cijela prethodna riječ sa traženom

                string tmp = "";
                string prevTmp = "";
                // A hyphenated fragment at the end of the previous page is not joined with this
                // page's first word, so its box is dropped too.
                wordBoxes.Clear();
                List<SearchedWordContext> searchedWordsContext = new List<SearchedWordContext>();

                // Počinje ekstrakcija teksta
                for (TextExtractor.Line line = txt.GetFirstLine(); line.IsValid(); line = line.GetNextLine())
                {
                    for (TextExtractor.Word word = line.GetFirstWord(); word.IsValid(); word = word.GetNextWord())
                    {
                        //uzimamo pojedinačne reči
                        tmp = word.GetString();
                        //uzimamo kordinate pojedinačnih reči
                        wordRect = word.GetBBox();

                        //ako reč koju smo učitali završava znakom "-" tada ne poredimo ovu reč sa traženom, već čuvamo u tmp promenljivu...
                        if (!string.IsNullOrEmpty(tmp) && tmp[tmp.Length - 1] == '-')
                        {
                            prevTmp = tmp;
                            // This fragment's box is kept so that a match of the joined word
                            // carries the boxes of both halves.
                            wordBoxes.Add(wordRect);
                        }
                        else //inače...
                        {
                            //...ukoliko je tmp prazan sledeća iteracija će vršit poređenje tmp reči sa traženom sa...
                            if (!string.IsNullOrEmpty(prevTmp) && prevTmp[prevTmp.Length - 1] == '-')//... ako je tmp popunjen i predhodna iteracija materijalizovalab tmp tada prevTmp i tmp treba spojiti
                            {
                                // The hyphen is dropped before joining, so "book-" then "case" is
                                // compared as "bookcase".
                                tmp = prevTmp.Remove(prevTmp.Length - 1) + tmp;
                                prevTmp = "";
                            }

                            //...ukoliko je tmp popunjen, cijela riječ će biti poređena sa traženom.
                            if (string.Compare(tmp, searchedWord, true) == 0)
                            {
                                // Both corners of the last word's box must be inside the search
                                // area. A word touching a margin bar is treated as no match.
                                if (searchArea.Contains(wordRect.x1, wordRect.y1) && searchArea.Contains(wordRect.x2, wordRect.y2))
                                {
                                    wordBoxes.Add(wordRect);
                                    SearchedWordContext swContext = new SearchedWordContext(itr.GetPageNumber(), wordBoxes, searchedWord);
                                    searchedWordsContext.Add(swContext);
                                    // A fresh list is started because the finished context keeps a
                                    // reference to the old one. Clearing that list would empty the
                                    // stored result.
                                    wordBoxes = new List<pdftron.PDF.Rect>();
                                }
                                else
                                {
                                    wordBoxes.Clear();
                                    prevTmp = "";
                                }
                            }
                            else // ako se rijeć ne poklapa, očisti se lista pronađenih rijeći
                            {
                                wordBoxes.Clear();
                                prevTmp = "";
                            }
                        }
                    }
                }
                //ako ništa nije naći pokušaj sa sledećom stranicom
                if (searchedWordsContext.Count > 0)
                {
                    return searchedWordsContext;
                }
            }//for ended

            // null, not an empty list, means no match on any searched page.
            return null;
        }

        /// <summary>
        /// This shrinks the crop box by the margin bars. For example, a crop box 0..612 wide with
        /// LeftBar 36 and RightBar 36 gives x from 36 to 576. Bars larger than the box leave an
        /// inverted rectangle that contains no point.
        /// </summary>
        private static pdftron.PDF.Rect GetSearchArea(PDFDoc pdfDoc, int curPage)
        {
            pdftron.PDF.Page pg = pdfDoc.GetPage(curPage);
            pdftron.PDF.Rect r = pg.GetBox(pdftron.PDF.Page.Box.e_crop);
            r.x1 += IBsettings.LeftBar;
            r.x2 -= IBsettings.RightBar;
            r.y1 += IBsettings.BottomBar;
            r.y2 -= IBsettings.TopBar;

            return r;
        }

        /// <summary>
        /// Find words after specific page, in current document.
        /// </summary>
        /// <param name="pdfDoc"></param>
        /// <param name="startPage"></param>
        /// <param name="lastSearchedWordsContext"></param>
        /// <param name="ignoreLastResult"></param>
        internal List<SearchedWordContext> FindNextTextBox(PDFDoc pdfDoc, int startPage, List<SearchedWordContext> lastSearchedWordsContext, bool ignoreLastResult)
        {
            //lista intenziteta u kojoj će se nalaziti koordinate pronađene reči
            List<pdftron.PDF.Rect> wordBoxes = new List<pdftron.PDF.Rect>();

            //Definiše alat za ekstraktovanje teksta
            TextExtractor txt = new TextExtractor();

            //postavlja iteratore prve pretražene stranice
            PageIterator startPageIterator = pdfDoc.GetPageIterator(startPage);

            //Inicijalizuje promenljivu u koju će se učitavati kordinate pojedinačnih pronađenih reči
            pdftron.PDF.Rect wordRect = new pdftron.PDF.Rect();

            //Iteracije se vrše do kraja dokumenta
            for (PageIterator itr = startPageIterator; itr.HasNext(); itr.Next())
            {
                // startPage itself is not searched, only the pages after it. Progress is still
                // raised for it below.
                if (itr.GetPageNumber() > startPage)
                {
                    //Počinje ektraktovanje teksta i smeštanje u tekst editor
                    txt.Begin(itr.Current(), itr.Current().GetCropBox(), 0);

                    //tmp i prevTmp predstavljaju tekuću i prethodnu učitanu riječ
                    //Ako se utvrdi da nedostaje dio prethodne riječi, poredi se cijela prethodna riječ sa traženom

                    string tmp = "";
                    string prevTmp = "";
                    wordBoxes.Clear();
                    List<SearchedWordContext> searchedWordsContext = new List<SearchedWordContext>();

                    for (TextExtractor.Line line = txt.GetFirstLine(); line.IsValid(); line = line.GetNextLine())
                    {
                        // Get the first word on the line
                        for (TextExtractor.Word word = line.GetFirstWord(); word.IsValid(); word = word.GetNextWord())
                        {

                            //uzimamo pojedinačne reči
                            tmp = word.GetString();
                            //uzimamo kordinate pojedinačnih reči
                            wordRect = word.GetBBox();

                            //ako reč koju smo učitali završava znakom "-" tada ne poredimo ovu reč sa traženom, već čuvamo u tmp promenljivu...
                            if (!string.IsNullOrEmpty(tmp) && tmp[tmp.Length - 1] == '-')
                            {
                                prevTmp = tmp;
                                // When earlier results are not ignored, a fragment box already
                                // present in a previous result is not collected again. This keeps
                                // the same hyphen-split word from being reported twice.
                                if (!ignoreLastResult)
                                {
                                    bool boxUnique = true;
                                    foreach (SearchedWordContext swContext in lastSearchedWordsContext)//provjeri da li razlikuje graničnu rijeć
                                    {
                                        foreach (pdftron.PDF.Rect box in swContext.WordBoxes)
                                        {
                                            // Boxes are matched by exact coordinate equality, so
                                            // only the identical box extracted from the same page
                                            // counts as already found.
                                            if (swContext.Page == itr.GetPageNumber() &&
                                                box.x1 == wordRect.x1 &&
                                                box.y1 == wordRect.y1 &&
                                                box.x2 == wordRect.x2 &&
                                                box.y2 == wordRect.y2)
                                            {
                                                boxUnique = false;
                                            }
                                        }
                                    }
                                    if (boxUnique)
                                    {
                                        wordBoxes.Add(wordRect);
                                    }
                                }
                                else
                                {
                                    wordBoxes.Add(wordRect);
                                }
                            }
                            else //inače...
                            {
                                //...ukoliko je tmp prazan sledeća iteracija će vršit poređenje tmp reči sa traženom sa...
                                if (!string.IsNullOrEmpty(prevTmp) && prevTmp[prevTmp.Length - 1] == '-')//... ako je tmp popunjen i predhodna iteracija materijalizovalab tmp tada prevTmp i tmp treba spojiti
                                {
                                    tmp = prevTmp.Remove(prevTmp.Length - 1) + tmp;
                                    prevTmp = "";
                                }

                                //...ukoliko je tmp popunjen, cijela riječ će biti poređena sa traženom.
                                if (string.Compare(tmp, lastSearchedWordsContext[0].Keyword, true) == 0)
                                {
                                    if (!ignoreLastResult)
                                    {
                                        bool boxUnique = true;
                                        foreach (SearchedWordContext swContext in lastSearchedWordsContext)
                                        {
                                            foreach (pdftron.PDF.Rect box in swContext.WordBoxes)
                                            {
                                                if (swContext.Page == itr.GetPageNumber() &&
                                                    box.x1 == wordRect.x1 &&
                                                    box.y1 == wordRect.y1 &&
                                                    box.x2 == wordRect.x2 &&
                                                    box.y2 == wordRect.y2)
                                                {
                                                    boxUnique = false;
                                                }
                                            }
                                        }
                                        // A match whose box was already reported is skipped.
                                        // Collected fragment boxes are then kept until the next
                                        // non-matching word clears them.
                                        if (boxUnique)
                                        {
                                            wordBoxes.Add(wordRect);

                                            SearchedWordContext swContext = new SearchedWordContext(itr.GetPageNumber(), wordBoxes, lastSearchedWordsContext[0].Keyword);
                                            searchedWordsContext.Add(swContext);
                                            // As in FindTextBox, a new list is started because the
                                            // stored context holds the old one.
                                            wordBoxes = new List<pdftron.PDF.Rect>();
                                        }
                                    }
                                    else
                                    {
                                        wordBoxes.Add(wordRect);
                                        SearchedWordContext swContext = new SearchedWordContext(itr.GetPageNumber(), wordBoxes, lastSearchedWordsContext[0].Keyword);
                                        searchedWordsContext.Add(swContext);
                                        wordBoxes = new List<pdftron.PDF.Rect>();
                                    }
                                }
                                else // ako se rijeć ne poklapa, očisti se lista pronađenih rijeći
                                {
                                    wordBoxes.Clear();
                                    prevTmp = "";
                                }
                            }
                        }
                    }
                    //ako ništa nije naći pokušaj sa sledećom stranicom
                    if (searchedWordsContext.Count > 0)
                    {
                        // The search stops at the first later page with any new match and returns
                        // only that page's results.
                        return searchedWordsContext;
                    }
                }
                //send progress to parent form
                SearchProgressEventArgs args = new SearchProgressEventArgs(itr.GetPageNumber(), lastSearchedWordsContext[0].Keyword);
                OnSearchedPageChanged(args);
            }


            // null means no later page held a new match.
            return null;
        }
    }
}
