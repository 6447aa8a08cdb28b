// Stands for System.Data.OleDb.OleDbSchemaGuid (the two schema rowsets the book database code
// asks the Jet provider for); answered from SQLite by OleDbConnection.GetOleDbSchemaTable.
namespace System.Data.OleDb
{
    internal static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");

        public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
    }
}
