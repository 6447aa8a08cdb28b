using System;
using System.Data.OleDb;
using System.Windows.Forms;

namespace IBookComposer.Data
{
    /// <summary>
    /// Třída zajišťující připojení, pro získávání informací z databáze
    /// knihy ve formátu 1.0
    /// </summary>
    internal class DatabaseConnection
    {

        /// <summary>
        /// Objekt pro redirekci dotazu na funkci, která ho zpracuje
        /// </summary>
        private OleDbConnection oleConnection;

        /// <summary>
        /// Gets the OleDbConnection
        /// </summary>
        internal OleDbConnection OleConnection
        {
            get
            {
                return oleConnection;
            }
        }

        /// <summary>
        /// Objekt, který obsahuje dotaz, jenž bude proveden
        /// </summary>
        private OleDbCommand oleCommand;

        /// <summary>
        /// Cesta k souboru databáze
        /// </summary>
        internal static string PelmetecDatabasePath;

        /// <summary>
        /// Připojovací řetězec
        /// </summary>
        private string connectionString;

        /// <summary>
        /// Prvni instance
        /// </summary>
        private static DatabaseConnection firstInstance;

        /// <summary>
        /// Druha instance
        /// </summary>
        private static DatabaseConnection secondInstance;

        /// <summary>
        /// Třetí instance
        /// </summary>
        private static DatabaseConnection thirdInstance;

        /// <summary>
        /// Padlock
        /// </summary>
        private static readonly object padlock = new object();


        /// <summary>
        /// Vytvoří připojovací řetězec k databázi, připojí se k ní a tvoří
        /// instanci oleCommand, která obsahuje dotaz, který se má provést
        /// </summary>
        private DatabaseConnection()
        {
            // Only the viewer without a layer import adds Share Deny Write, which stops other
            // processes writing the file while this connection is open. Every other mode uses
            // Jet's default share mode.
            if (IBsettings.IsViewerMode)
            {
                if (IBsettings.LayerToImport == false)
                {
                    this.connectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + DatabaseConnection.PelmetecDatabasePath + "; Jet OLEDB:Database Password=" + Utils.DatabaseAccessKey + ";Mode=Share Deny Write";
                }
                else
                {
                    this.connectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + DatabaseConnection.PelmetecDatabasePath + "; Jet OLEDB:Database Password=" + Utils.DatabaseAccessKey;
                }
            }
            else
            {
                this.connectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + DatabaseConnection.PelmetecDatabasePath + "; Jet OLEDB:Database Password=" + Utils.DatabaseAccessKey;
            }

            // Navazuje připojení k databázi
            try
            {
                // Errors while opening or upgrading are caught here, so the instance is still
                // created and kept by the accessor even if its connection never opened.
                this.oleConnection = new OleDbConnection(this.connectionString);
                this.oleCommand = new OleDbCommand();
                this.oleCommand.Connection = this.oleConnection;
                this.oleConnection.Open();
                // CorrectOldDatabase runs on every new instance right after Open, before any query
                // this class sends.
                UpdateBookDatabase.CorrectOldDatabase(this.oleConnection);
            }
            catch (OleDbException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Gets or sets the first instance.
        /// </summary>
        internal static DatabaseConnection FirstInstance
        {
            get
            {
                // This is double-checked locking. The outer test skips the lock once the instance
                // exists, and the inner test stops two threads from both creating a connection.
                // All three accessors share one padlock.
                if (DatabaseConnection.firstInstance == null)
                {
                    lock (padlock)
                    {
                        if (DatabaseConnection.firstInstance == null)
                        {
                            DatabaseConnection.firstInstance = new DatabaseConnection();
                        }
                    }
                }

                return DatabaseConnection.firstInstance;
            }
            // Setting null makes the next get build a new connection from the current path and
            // settings.
            set
            {
                DatabaseConnection.firstInstance = value;
            }
        }

        /// <summary>
        /// Gets or sets the second instance.
        /// </summary>
        internal static DatabaseConnection SecondInstance
        {
            get
            {
                if (DatabaseConnection.secondInstance == null)
                {
                    lock (padlock)
                    {
                        if (DatabaseConnection.secondInstance == null)
                        {
                            DatabaseConnection.secondInstance = new DatabaseConnection();
                        }
                    }
                }

                return DatabaseConnection.secondInstance;
            }
            set
            {
                DatabaseConnection.secondInstance = value;
            }
        }

        /// <summary>
        /// Gets or sets the third instance.
        /// </summary>
        internal static DatabaseConnection ThirdInstance
        {
            get
            {
                if (DatabaseConnection.thirdInstance == null)
                {
                    lock (padlock)
                    {
                        if (DatabaseConnection.thirdInstance == null)
                        {
                            DatabaseConnection.thirdInstance = new DatabaseConnection();
                        }
                    }
                }

                return DatabaseConnection.thirdInstance;
            }

            set
            {
                DatabaseConnection.thirdInstance = value;
            }
        }

        /// <summary>
        /// Metoda, která provede dotaz do databáze
        /// </summary>
        /// <param name="query">Dotaz do databáze</param>
        /// <returns>Data z databáze</returns>
        internal OleDbDataReader GetSqlQuerry(string query)
        {
            // In viewer mode errors come back as null, and the caller must check for it. In edit
            // mode exceptions reach the caller.
            if (IBsettings.IsViewerMode)
            {
                try
                {
                    this.oleCommand = new OleDbCommand(query);
                    this.oleCommand.Connection = this.oleConnection;
                    // The reader stays open on this instance's connection. A later SetSqlQuery,
                    // SetSqlWithGetIDQuery or ConnectionRefresh on the same instance closes it.
                    return this.oleCommand.ExecuteReader();
                }

                catch (InvalidOperationException)
                {
                    return null;
                }
                catch (OleDbException)
                {
                    // After a database error the connection is closed and reopened before
                    // returning null.
                    this.ConnectionRefresh();
                    return null;
                }
            }
            else
            {
                this.oleCommand = new OleDbCommand(query);
                this.oleCommand.Connection = this.oleConnection;
                return this.oleCommand.ExecuteReader();
            }
        }

        /// <summary>
        /// Metoda, která provede dotaz do databáze
        /// </summary>
        /// <param name="query">Dotaz do databáze</param>
        /// <returns>Data z databáze</returns>
        internal object ScalarSqlQuerry(string query)
        {
            if (IBsettings.IsViewerMode)
            {
                try
                {
                    this.oleCommand = new OleDbCommand(query, this.oleConnection);
                    return this.oleCommand.ExecuteScalar();
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
                catch (OleDbException)
                {
                    return null;
                }
            }
            else
            {
                this.oleCommand = new OleDbCommand(query, this.oleConnection);
                return this.oleCommand.ExecuteScalar();
            }
        }

        /// <summary>
        /// Metoda pro insert, delete a update do databáze
        /// </summary>
        /// <param name="query">Dotaz do databáze</param>
        internal void SetSqlQuery(string query)
        {
            if (IBsettings.IsViewerMode)
            {
                try
                {
                    this.oleCommand = new OleDbCommand(query, this.oleConnection);
                    this.oleCommand.ExecuteNonQuery();
                    // Every write is followed by a close and reopen of the connection, which ends
                    // any reader still open on it.
                    this.ConnectionRefresh();
                }
                catch (InvalidOperationException)
                {
                }
                catch (OleDbException)
                {
                }
            }
            else
            {
                this.oleCommand = new OleDbCommand(query, this.oleConnection);
                this.oleCommand.ExecuteNonQuery();
                this.ConnectionRefresh();
            }
        }

        /// <summary>
        /// Metoda pro insert, delete a update do databáze
        /// </summary>
        /// <param name="query">Dotaz do databáze</param>
        internal int SetSqlQueryWithoutRefresh(string query)
        {
            // Returns 0 on success. An InvalidOperationException returns its HResult and an
            // OleDbException its ErrorCode. No refresh follows, so readers on this connection
            // stay open.
            try
            {
                this.oleCommand = new OleDbCommand(query, this.oleConnection);
                this.oleCommand.ExecuteNonQuery();
            }
            catch (InvalidOperationException ex)
            {
                return ex.HResult;
            }
            catch (OleDbException ex)
            {
                return ex.ErrorCode;
            }

            return 0;
        }

        /// <summary>
        /// Metoda pro insert, delete a update do databáze
        /// </summary>
        /// <param name="query">Dotaz do databáze</param>
        internal int SetSqlWithGetIDQuery(string query)
        {
            this.oleCommand = new OleDbCommand(query, this.oleConnection);
            this.oleCommand.ExecuteNonQuery();
            // @@IDENTITY is scoped to the connection, so it must be read on this same connection
            // before ConnectionRefresh closes it.
            this.oleCommand = new OleDbCommand("SELECT @@IDENTITY", this.oleConnection);
            OleDbDataReader reader = this.oleCommand.ExecuteReader();
            reader.Read();
            // The cast requires the identity value to come back as Int32, otherwise
            // InvalidCastException is thrown. Nothing in this method is caught, in any mode.
            int rtnValue = (int)reader[0];
            this.ConnectionRefresh();
            return rtnValue;
        }

        /// <summary>
        /// Metoda slouží k obnovení připojení k databázi
        /// </summary>
        internal void ConnectionRefresh()
        {
            try
            {
                // Close and Open act on the same object. Failures are caught, so the connection
                // may be left closed.
                this.oleConnection.Close();
                this.oleConnection.Open();
            }

            catch (OleDbException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

    }
}
