// Stands for System.Data.OleDb.OleDbDataReader with the Microsoft Jet 4.0 provider; reads an
// SQLite result through Mono.Data.Sqlite and gives the values the types Jet gives them.
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal class OleDbDataReader
    {
        #region Member variables

        private SqliteCommand command;
        private SqliteDataReader reader;
        private OleDbConnection connection;
        private bool closeConnection;

        #endregion Member variables

        #region Properties

        /// <summary>
        /// Mono vrací BOOLEAN jako Boolean, TINYINT jako Byte, DOUBLE jako Double a TEXT jako
        /// String podle deklarace sloupce, ale INTEGER a výrazy (MAX, COUNT, ID) jako Int64;
        /// Jet je vrací jako Int32.
        /// </summary>
        public object this[int index]
        {
            get
            {
                object value = this.reader.GetValue(index);
                if (value is long)
                {
                    return Convert.ToInt32(value);
                }
                return value;
            }
        }

        #endregion Properties

        #region Fabric methods

        internal OleDbDataReader(SqliteCommand command, OleDbConnection connection, bool closeConnection)
        {
            this.command = command;
            this.reader = command.ExecuteReader();
            this.connection = connection;
            this.closeConnection = closeConnection;
            connection.Readers.Add(this);
        }

        #endregion Fabric methods

        #region Methods

        public bool Read()
        {
            try
            {
                return this.reader.Read();
            }
            catch (SqliteException ex)
            {
                throw new OleDbException(ex.Message, ex);
            }
        }

        public void Close()
        {
            if (this.connection.Readers.Remove(this))
            {
                this.reader.Close();
                this.command.Dispose();
                if (this.closeConnection)
                {
                    this.connection.Close();
                }
            }
        }

        #endregion Methods
    }
}
