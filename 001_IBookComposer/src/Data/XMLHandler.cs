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


        internal static void CreateBookRegFile() { 
            // The folder under CommonApplicationData may not exist yet.
            Directory.CreateDirectory(IBsettings.BooksRegFolder);
            FileStream fileStream = new FileStream(IBsettings.BooksRegFolder + "\\"+ IBsettings.BooksRegFileName, FileMode.Create, FileAccess.Write);
            XmlWriter xmlWriter = new XmlTextWriter(fileStream, Encoding.UTF8);

            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("Books");
            xmlWriter.WriteEndElement();

            xmlWriter.Close(); ////write to the file
            fileStream.Close();
            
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

        internal static void UpdateOrAppendBook() {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(IBsettings.BooksRegFolder + "\\" + IBsettings.BooksRegFileName);
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("Book");

            bool foundBookTagWithEan = false;
            bool updated = false;
            foreach (XmlNode xmlNode in xmlNodeList)
            {
                foreach (XmlNode xmlNode1 in xmlNode.ChildNodes)
                {
                    if (xmlNode1.Name == "EAN")
                    {
                        string destEan = xmlNode1.InnerText;
                        if (destEan == IBsettings.BookEan)
                        {
                            foundBookTagWithEan = true;
                        }
                    }
                    if (xmlNode1.Name == "Path")
                    {
                        if (foundBookTagWithEan)
                        {
                            xmlNode1.InnerText = IBsettings.OpenedBookPath;
                            foundBookTagWithEan = false;
                            updated = true;
                        }
                    }

                }
            }
            if (!updated)
            {//no EAN book in reg. file
                XmlNode root = xmlDoc.GetElementsByTagName("Books")[0];
                XmlElement xmlElement1 = xmlDoc.CreateElement("EAN");
                xmlElement1.InnerText = IBsettings.BookEan;
                XmlElement xmlElement2 = xmlDoc.CreateElement("Path");
                xmlElement2.InnerText = IBsettings.OpenedBookPath;

                XmlElement xmlElement3 = xmlDoc.CreateElement("Book");
                xmlElement3.AppendChild(xmlElement1);
                xmlElement3.AppendChild(xmlElement2);

                root.AppendChild(xmlElement3);
            }
            xmlDoc.Save(IBsettings.BooksRegFolder + "\\" + IBsettings.BooksRegFileName);
        }
        internal static string ReadPathOfBook(string destEan)
        {
            bool bookEanFound = false;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(IBsettings.BooksRegFolder + "\\" + IBsettings.BooksRegFileName);
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("Book");
            foreach (XmlNode xmlNode in xmlNodeList)
            {
                foreach (XmlNode xmlNode1 in xmlNode.ChildNodes)
                {

                    if (xmlNode1.Name == "EAN")
                    {
                        string ean = xmlNode1.InnerText;
                        if (ean == destEan)
                        {
                            bookEanFound = true;
                        }
                    }
                    if (xmlNode1.Name == "Path")
                    {
                        if (bookEanFound)
                        {
                            string path = xmlNode1.InnerText;
                            return path;
                        }
                    }

                }

            }
            return null;
        }

        
    }
}
