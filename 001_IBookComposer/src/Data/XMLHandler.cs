/*
 * Keeps an XML registry file under IBsettings.BooksRegFolder that maps each book's EAN to a file
 * path. Both readers call Load on that file directly, so it must already exist, and
 * CreateBookRegFile is what produces it. UpdateOrAppendBook stores IBsettings.OpenedBookPath under
 * IBsettings.BookEan, and ReadPathOfBook looks a path up by EAN. The class has no state and cannot
 * be instantiated; every path comes from IBsettings.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Security.AccessControl;
using System.Windows.Forms;

namespace IBookComposer.Data
{
    class XMLHandler
    {

        private XMLHandler()
        { 
            //do not allow creation of instances of this class
        }


        /// <summary>
        /// FileMode.Create truncates an existing file, so calling this replaces any earlier
        /// registry with an empty Books root and its entries are lost.
        /// </summary>
        internal static void CreateBookRegFile() { 
            // The folder under CommonApplicationData may not exist yet.
            Directory.CreateDirectory(IBsettings.BooksRegFolder);
            FileStream fileStream = new FileStream(IBsettings.BooksRegFolder + "\\"+ IBsettings.BooksRegFileName, FileMode.Create, FileAccess.Write);
            XmlWriter xmlWriter = new XmlTextWriter(fileStream, Encoding.UTF8);

            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("Books");
            xmlWriter.WriteEndElement();

            // Closing the writer flushes the XML into the stream, and the stream is closed next so
            // the file is released before its ACL is read and changed below.
            xmlWriter.Close(); ////write to the file
            fileStream.Close();
            
            // Adds an allow rule giving the everyone account full control of the file; if the
            // process may not change the ACL, the exception is swallowed and the file keeps its
            // default permissions.
            try
            {
                FileSecurity myFileSecurity;
                myFileSecurity = File.GetAccessControl(IBsettings.BooksRegFolder + "\\" + IBsettings.BooksRegFileName);
                myFileSecurity.AddAccessRule(new FileSystemAccessRule("everyone", FileSystemRights.FullControl, AccessControlType.Allow));
                File.SetAccessControl(IBsettings.BooksRegFolder + "\\" + IBsettings.BooksRegFileName, myFileSecurity);
            }
            catch (UnauthorizedAccessException)
            {
            }
            // Mono keeps no ACLs: the file is written, its rule is not.
            catch (PlatformNotSupportedException)
            {
            }
        }

        /// <summary>
        /// An EAN child equal to IBsettings.BookEan sets a flag, and the next Path child seen while
        /// the flag is set receives IBsettings.OpenedBookPath. The loop does not stop at a match,
        /// so every matching Book is updated. Example:
        /// &lt;Book&gt;&lt;EAN&gt;123&lt;/EAN&gt;&lt;Path&gt;a&lt;/Path&gt;&lt;/Book&gt; with
        /// BookEan 123 and OpenedBookPath b ends with Path b.
        /// </summary>
        internal static void UpdateOrAppendBook() {
            XmlDocument xmlDoc = new XmlDocument();
            // A null XmlResolver keeps Load from fetching external DTDs or entities.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(IBsettings.BooksRegFolder + "\\" + IBsettings.BooksRegFileName);
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("Book");

            bool foundBookTagWithEan = false;
            bool updated = false;
            foreach (XmlNode xmlNode in xmlNodeList)
            {
                foreach (XmlNode childNode in xmlNode.ChildNodes)
                {
                    if (childNode.Name == "EAN")
                    {
                        string destEan = childNode.InnerText;
                        if (destEan == IBsettings.BookEan)
                        {
                            foundBookTagWithEan = true;
                        }
                    }
                    if (childNode.Name == "Path")
                    {
                        if (foundBookTagWithEan)
                        {
                            childNode.InnerText = IBsettings.OpenedBookPath;
                            foundBookTagWithEan = false;
                            updated = true;
                        }
                    }

                }
            }
            // With no matching entry, a new Book is appended whose EAN child comes before its Path
            // child, the order both lookups rely on.
            if (!updated)
            {//no EAN book in reg. file
                XmlNode root = xmlDoc.GetElementsByTagName("Books")[0];
                XmlElement eanElement = xmlDoc.CreateElement("EAN");
                eanElement.InnerText = IBsettings.BookEan;
                XmlElement pathElement = xmlDoc.CreateElement("Path");
                pathElement.InnerText = IBsettings.OpenedBookPath;

                XmlElement bookElement = xmlDoc.CreateElement("Book");
                bookElement.AppendChild(eanElement);
                bookElement.AppendChild(pathElement);

                root.AppendChild(bookElement);
            }
            // The whole file is rewritten here whether an existing entry was changed or a new one
            // was added.
            xmlDoc.Save(IBsettings.BooksRegFolder + "\\" + IBsettings.BooksRegFileName);
        }
        /// <summary>
        /// Returns the Path text of the first Book whose EAN equals destEan, or null if no such
        /// entry exists; a Path is returned only when it follows the matching EAN.
        /// </summary>
        internal static string ReadPathOfBook(string destEan)
        {
            bool bookEanFound = false;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(IBsettings.BooksRegFolder + "\\" + IBsettings.BooksRegFileName);
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("Book");
            foreach (XmlNode xmlNode in xmlNodeList)
            {
                foreach (XmlNode childNode in xmlNode.ChildNodes)
                {

                    if (childNode.Name == "EAN")
                    {
                        string ean = childNode.InnerText;
                        if (ean == destEan)
                        {
                            bookEanFound = true;
                        }
                    }
                    if (childNode.Name == "Path")
                    {
                        if (bookEanFound)
                        {
                            return childNode.InnerText;
                        }
                    }

                }

            }
            return null;
        }

        
    }
}
