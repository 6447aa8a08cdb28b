/*
 * Decrypts a book licence file with Utils.SecondaryAccessKey and reads three lines from it: code,
 * name and end date. A LicenceData is built only when the code equals IBsettings.BookEan. A
 * missing file, a mismatched code or any of the caught exceptions all make the method return null.
 */
using System;
using System.IO;

namespace IBookComposer.Data
{
    internal class DataDecrypt
    {
        /// <summary>
        /// Private so the class cannot be instantiated; its only member is static.
        /// </summary>
        private DataDecrypt()
        {

        }

        internal static LicenceData DecryptBookLicenceFile(string bookLicenceFilePath)
        {
            LicenceData key = null;

            FileInfo info = new FileInfo(bookLicenceFilePath);
            if (info.Exists)
            {
                try
                {
                    StreamReader reader = CryptoLib.CryptoHelp.DecryptFile(bookLicenceFilePath, Utils.SecondaryAccessKey);
                    string Code = reader.ReadLine();
                    string Name = reader.ReadLine();
                    string DateOfEnd = reader.ReadLine();

                    // A file that decrypts and reads correctly but carries a different code still
                    // yields null, the same result as a missing file.
                    if (Code == IBsettings.BookEan)
                    {
                        key = new LicenceData(Code, Name, DateOfEnd);
                    }
                    reader.BaseStream.Close();
                    reader.Close();
                }
                catch (NullReferenceException)
                {
                }
                catch (ArgumentNullException)
                {
                }
                catch (ArgumentException)
                {
                }
                catch (IOException)
                {
                }
                catch (OutOfMemoryException)
                {
                }
                catch (FormatException)
                {
                }
            }
            return (key);
        }
    }
}
