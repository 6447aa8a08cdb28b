// Stand-in for the maker's CryptoLib, which decodes the book licence files. Those cannot be
// decoded here: every file yields a reader with no lines, so no licence is ever found.
using System.IO;

namespace CryptoLib
{
    internal static class CryptoHelp
    {
        internal static StreamReader DecryptFile(string path, string key)
        {
            return new StreamReader(new MemoryStream());
        }
    }
}
