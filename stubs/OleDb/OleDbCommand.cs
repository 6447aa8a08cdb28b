// Stands for System.Data.OleDb.OleDbCommand with the Microsoft Jet 4.0 provider; the SQL runs on
// SQLite through Mono.Data.Sqlite. The given Jet SQL runs as written except two forms that are
// translated: SELECT @@IDENTITY and WITH COMPRESSION.
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal class OleDbCommand
    {
        #region Member variables

        private string commandText;
        private OleDbConnection connection;

        #endregion Member variables

        #region Properties

        public OleDbConnection Connection
        {
            get { return this.connection; }
            set { this.connection = value; }
        }

        #endregion Properties

        #region Fabric methods

        public OleDbCommand()
        {
        }

        public OleDbCommand(string commandText)
        {
            this.commandText = commandText;
        }

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            this.commandText = commandText;
            this.connection = connection;
        }

        #endregion Fabric methods

        #region Methods

        public OleDbDataReader ExecuteReader()
        {
            return this.ExecuteReader(CommandBehavior.Default);
        }

        /// <summary>
        /// CloseConnection: zavření čtečky zavře i připojení.
        /// </summary>
        public OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            SqliteCommand command = this.CreateCommand();
            try
            {
                return new OleDbDataReader(command, this.connection, behavior == CommandBehavior.CloseConnection);
            }
            catch (SqliteException ex)
            {
                command.Dispose();
                throw new OleDbException(ex.Message, ex);
            }
        }

        /// <summary>
        /// První sloupec prvního řádku (DBNull pro NULL), null když není žádný řádek.
        /// </summary>
        public object ExecuteScalar()
        {
            OleDbDataReader reader = this.ExecuteReader();
            object value = null;
            if (reader.Read())
            {
                value = reader[0];
            }
            reader.Close();
            return value;
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = this.CreateCommand())
            {
                try
                {
                    return command.ExecuteNonQuery();
                }
                catch (SqliteException ex)
                {
                    throw new OleDbException(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Jako OleDb vyžaduje otevřené připojení. @@IDENTITY je poslední vložené ID na tomto
        /// připojení, WITH COMPRESSION SQLite nezná.
        /// </summary>
        private SqliteCommand CreateCommand()
        {
            if (this.connection == null || this.connection.Connection == null)
            {
                throw new InvalidOperationException("The command requires an open connection.");
            }
            string sql = Regex.Replace(this.commandText, @"^\s*SELECT\s+@@IDENTITY\s*$", "SELECT last_insert_rowid()", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\s+WITH\s+COMPRESSION\s*$", "", RegexOptions.IgnoreCase);
            return new SqliteCommand(sql, this.connection.Connection);
        }

        #endregion Methods
    }
}
