// Stands for System.Data.OleDb.OleDbConnection with the Microsoft Jet 4.0 provider; the book
// database is an SQLite file here, opened through Mono.Data.Sqlite.
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Připojení k databázi knihy. Z Jet řetězce se bere jen Data Source, provider, heslo a mód
    /// se nepoužijí. Close zavře i čtečky otevřené na tomto připojení.
    /// </summary>
    internal class OleDbConnection
    {
        #region Member variables

        private string path;
        private SqliteConnection connection;
        private List<OleDbDataReader> readers = new List<OleDbDataReader>();

        #endregion Member variables

        #region Properties

        /// <summary>
        /// Otevřené SQLite připojení, null když je zavřeno.
        /// </summary>
        internal SqliteConnection Connection
        {
            get { return this.connection; }
        }

        internal List<OleDbDataReader> Readers
        {
            get { return this.readers; }
        }

        #endregion Properties

        #region Fabric methods

        public OleDbConnection(string connectionString)
        {
            foreach (string part in connectionString.Split(';'))
            {
                int equals = part.IndexOf('=');
                if (equals > 0 && string.Compare(part.Substring(0, equals).Trim(), "Data Source", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Cesty se skládají s '\', nativní SQLite je na Linuxu nepřeloží.
                    this.path = part.Substring(equals + 1).Trim().Replace('\\', Path.DirectorySeparatorChar);
                }
            }
        }

        #endregion Fabric methods

        #region Methods

        /// <summary>
        /// Chybějící soubor je chyba jako u Jetu, SQLite by jinak vytvořilo prázdnou databázi.
        /// </summary>
        public void Open()
        {
            if (this.connection != null)
            {
                throw new InvalidOperationException("The connection is already open.");
            }
            if (!File.Exists(this.path))
            {
                throw new OleDbException("Could not find file '" + this.path + "'.", null);
            }
            SqliteConnection sqliteConnection = new SqliteConnection("Data Source=" + this.path);
            try
            {
                sqliteConnection.Open();
            }
            catch (SqliteException ex)
            {
                sqliteConnection.Dispose();
                throw new OleDbException(ex.Message, ex);
            }
            this.connection = sqliteConnection;
        }

        public void Close()
        {
            foreach (OleDbDataReader reader in this.readers.ToArray())
            {
                reader.Close();
            }
            if (this.connection != null)
            {
                this.connection.Close();
                this.connection = null;
            }
        }

        /// <summary>
        /// Tables vrací uživatelské tabulky (TABLE_NAME), Columns sloupce tabulky z restrictions[2]
        /// (COLUMN_NAME).
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            DataTable table = new DataTable();
            string sql = "SELECT name FROM pragma_table_info(@table)";
            table.Columns.Add("COLUMN_NAME", typeof(string));
            if (schema == OleDbSchemaGuid.Tables)
            {
                sql = "SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%'";
                table.Columns[0].ColumnName = "TABLE_NAME";
            }
            using (SqliteCommand command = new SqliteCommand(sql, this.connection))
            {
                command.Parameters.AddWithValue("@table", restrictions[2]);
                try
                {
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            table.Rows.Add(reader.GetString(0));
                        }
                    }
                }
                catch (SqliteException ex)
                {
                    throw new OleDbException(ex.Message, ex);
                }
            }
            return table;
        }

        #endregion Methods
    }
}
