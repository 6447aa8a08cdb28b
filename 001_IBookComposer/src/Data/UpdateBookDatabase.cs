/*
 * Upgrades an older OleDb book database in place so that it matches the schema the rest of the
 * program reads. CorrectOldDatabase checks the Link table for the TextInfo and OfflineFile columns
 * and adds each missing one as TEXT(250) WITH COMPRESSION. It then requires the AddedLink table to
 * be present. Both checks read the provider's schema rowsets through GetOleDbSchemaTable and
 * compare names case-sensitively, so the connection must already be open.
 */
using System;
using System.Data.OleDb;
using System.Data;
using System.Windows.Forms;

namespace IBookComposer.Data
{
    class UpdateBookDatabase
    {
        /// <summary>
        /// Private constructor: the class is used only through its static methods.
        /// </summary>
        UpdateBookDatabase() { }

        internal static void CorrectOldDatabase(OleDbConnection oleConnection)
        {
            // Each column is added only when the schema reports it absent, so running this on an
            // already upgraded database issues no ALTER and changes nothing.
            if (!ColumnExist(oleConnection, "Link", "TextInfo"))
            {
                string commandUpdateLinkTableText = "ALTER TABLE Link ADD COLUMN TextInfo TEXT(250) WITH COMPRESSION";
                OleDbCommand commandUpdateLinkTable = new System.Data.OleDb.OleDbCommand(commandUpdateLinkTableText);
                commandUpdateLinkTable.Connection = oleConnection;
                // ExecuteScalar just runs the DDL here; its result is ignored.
                commandUpdateLinkTable.ExecuteScalar();
            }
            if (!ColumnExist(oleConnection, "Link", "OfflineFile"))
            {
                string commandUpdateLinkTableText = "ALTER TABLE Link ADD COLUMN OfflineFile TEXT(250) WITH COMPRESSION";
                OleDbCommand commandUpdateLinkTable = new System.Data.OleDb.OleDbCommand(commandUpdateLinkTableText);
                commandUpdateLinkTable.Connection = oleConnection;
                commandUpdateLinkTable.ExecuteScalar();
            }
            if (!TableExist(oleConnection, "AddedLink"))
            {
                // The message says the AddedLink table is missing and the application must be
                // closed. Application.Exit only asks the message loops to end and then returns, so
                // the caller carries on after this method returns.
                MessageBox.Show("V databázi chybí tabulka AddedLink a proto  je třeba aplikaci ukončit");
                Application.Exit();
            }
        }
        static bool  TableExist(OleDbConnection oleConnection, string neededTableName)
        {
            // The restriction array is catalog, schema, table name, table type. The "TABLE" type
            // limits the rows to user tables, leaving out views and system tables.
            DataTable userTables = oleConnection.GetOleDbSchemaTable(
                System.Data.OleDb.OleDbSchemaGuid.Tables,
                new object[] { null, null, null, "TABLE" });


            foreach (DataRow row in userTables.Rows)
            {
                string tableName = (string)row["TABLE_NAME"];
                // string.Compare is case-sensitive, so a table stored as "addedlink" would not
                // count as found.
                if (string.Compare(tableName, neededTableName) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        static bool ColumnExist(OleDbConnection oleConnection, string neededTableName, string neededColumnName)
        {
            // The table name goes in the third restriction, so only that table's columns come
            // back. If the table itself is absent there are no rows, and the result is false.
            DataTable userTables = oleConnection.GetOleDbSchemaTable(
                System.Data.OleDb.OleDbSchemaGuid.Columns,
                new object[] { null, null,neededTableName, null });


            foreach (DataRow row in userTables.Rows)
            {
                string columnName = (string)row["COLUMN_NAME"];
                if (string.Compare(columnName, neededColumnName) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        static void CreateAddedLinkTable(OleDbConnection oleConnection)
        {
            DataTable userTables = oleConnection.GetOleDbSchemaTable(
                System.Data.OleDb.OleDbSchemaGuid.Tables,
                new object[] { null, null, null, "TABLE" });


            DataTable userTablesForm = new DataTable("AddedLink");
            DataColumn dataColumn = new DataColumn();
            dataColumn.DataType = System.Type.GetType("System.Int64");
            dataColumn.AllowDBNull = false;
            dataColumn.Caption = "ID";
            dataColumn.ColumnName = "ID";
            dataColumn.DefaultValue = "=GenUniqueID()";
            userTablesForm.Columns.Add(dataColumn);
            userTables.Rows.Add(userTablesForm);
        
        }
         
    }
}
