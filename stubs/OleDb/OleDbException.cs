// Stands for System.Data.OleDb.OleDbException as the Jet provider raises it; here it wraps the
// Mono.Data.Sqlite error. Jet reports its errors as E_FAIL, which LayerManager reads as a
// duplicate key.
using System.Data.Common;

namespace System.Data.OleDb
{
    internal class OleDbException : DbException
    {
        private const int E_FAIL = -2147467259;

        internal OleDbException(string message, Exception innerException)
            : base(message, innerException)
        {
            this.HResult = E_FAIL;
        }
    }
}
