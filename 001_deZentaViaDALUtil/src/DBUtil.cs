/*
 * Runs SQL through ADO.NET provider factories chosen by DBConfig.CurrentProvider, all over one
 * process-wide connection. That connection is created once, so SetDatabase only shapes it if it
 * runs before the first GetConnection. The query helpers get the shared connection from
 * GetConnection and build a command with GetCommand, which traces the SQL. They then fill a
 * DataSet, execute the command or return a reader. GetDataSet and Execute close the connection
 * afterwards, while GetReader, UpdateDS and Count leave it open for the next caller.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace de.ZentaVia.DALUtil
{
    public class DBUtil
    {
        public enum Providers { MSSQL, ACCESS };

        /// <summary>
        /// A value outside the two enum members, such as a cast int, matches no case and leaves the
        /// settings unchanged.
        /// </summary>
        public static void SetDatabase(Providers Provider, string ConnString)
        {
            switch (Provider)
            {
                case Providers.ACCESS:
                    DBConfig.CurrentProvider = "System.Data.OleDb";
                    DBConfig.CurrentConnString = ConnString;
                    break;

                case Providers.MSSQL:
                    DBConfig.CurrentProvider = "System.Data.SqlClient";
                    DBConfig.CurrentConnString = ConnString;
                    break;
            }
        }


        #region Verbindung

        /// <summary>
        /// One connection shared by every caller in the process. Methods that close it leave it
        /// reusable, because GetConnection reopens it when it is closed. The methods that use it
        /// are synchronized on the DBUtil type, so one thread at a time creates, runs and closes
        /// it.
        /// </summary>
        internal static DbConnection AktiveConnection = null;

        public static DbConnection GetConnection()
        {
            return GetConnection(DBConfig.CurrentConnString);
        }
    
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static DbConnection GetConnection(string CONNECTIONSTRING)
        {
            // The string argument is applied only when the shared connection is first created;
            // later calls with a different string still get the same connection.
            if (AktiveConnection == null)
            {
                DbProviderFactory factory = DbProviderFactories.GetFactory(DBConfig.CurrentProvider);
                AktiveConnection = factory.CreateConnection();
                AktiveConnection.ConnectionString = CONNECTIONSTRING;
            }

            // Reopens a connection that an earlier GetDataSet or Execute closed; a connection in
            // any other state is returned as it is.
            if (AktiveConnection.State == ConnectionState.Closed)
            {
                AktiveConnection.Open();
            }

            return AktiveConnection;
        }

        public static DbCommand GetCommand(string SQL, DbConnection conn)
        {
            // The factory is resolved on each call, so a provider change made by SetDatabase
            // affects commands created afterwards.
            DbProviderFactory factory = DbProviderFactories.GetFactory(DBConfig.CurrentProvider);
            DBConfig.Trace("SQL: " + SQL);
            DbCommand cmd = factory.CreateCommand();
            cmd.CommandText = SQL;            
            cmd.Connection = conn;
            return cmd;
        }
        #endregion


        #region GetAdapter

        public static DbDataAdapter GetAdapter(string SQL, DbConnection conn)
        {
            // The command is bound to the shared connection from GetConnection, which opens it if
            // it is closed.
            return GetAdapter( GetCommand(SQL, GetConnection()) , conn);
        }
        public static DbDataAdapter GetAdapter(DbCommand command, DbConnection conn)
        {
            DbProviderFactory factory = DbProviderFactories.GetFactory(DBConfig.CurrentProvider);
            DbDataAdapter  adapter = factory.CreateDataAdapter();
            // Only the select command is set; UpdateDS attaches a command builder to derive the
            // write commands.
            adapter.SelectCommand = command;

            return adapter;
        }
        #endregion


        #region Reader

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static DbDataReader GetReader(string SQL)
        {
            // No CommandBehavior is passed, so the shared connection stays open after the reader
            // is returned, and closing the reader does not close it; the type lock is released on
            // return.
            return GetCommand(SQL, GetConnection()).ExecuteReader();
        }

        #endregion



        #region Commandbuilder
        public static DbCommandBuilder GetCommandBuilder()
        {
            DbProviderFactory factory = DbProviderFactories.GetFactory(DBConfig.CurrentProvider);
            return factory.CreateCommandBuilder();
        }
        #endregion

        #region GetDataSet

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static DataSet GetDataSet(string SQL)
        {
            DbConnection conn = GetConnection();
            DbDataAdapter adapter = GetAdapter(SQL, conn);
            DataSet ds = new DataSet();
            // Fill leaves an already open connection open, so it is closed explicitly here, and
            // the next GetConnection reopens it.
            adapter.Fill(ds); 
            conn.Close();
            return ds;
        }

        #endregion


        #region GetDataTable
        public static DataTable GetDataTable(string SQL)
        {
            // Throws when the query yields no result set, because Tables is then empty.
            return GetDataSet(SQL).Tables[0];
        }
        #endregion


        #region GetColumn
        public static String[] GetColumn(string SQL)
        {
        DataTable dt = GetDataSet(SQL).Tables[0];

        String[] row = new String[dt.Rows.Count];

        // Example: rows (7,'a') and (NULL,'b') give {"7", ""}, since DBNull converts to an empty
        // string.
        for (int i=0;i<dt.Rows.Count;i++)
            row[i] = dt.Rows[i].ItemArray[0].ToString();
	
	return row;
        }
        #endregion


        #region GetRow

        public static DataRow GetDataRow(string SQL)
        {
            DataSet ds = GetDataSet(SQL);
            // Throws IndexOutOfRangeException when the query returns no rows.
            return ds.Tables[0].Rows[0]; 
        }
        #endregion


        #region Execute
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static long Execute(string SQL)
        {
            DbConnection conn = GetConnection();
            DbCommand cmd = GetCommand(SQL, conn);

            // The affected row count; ADO.NET returns -1 for statements other than INSERT, UPDATE
            // and DELETE.
            long i = cmd.ExecuteNonQuery();

            conn.Close();

            return i;
        }
        
        public static long ClearTable(string table)
        {
            return Execute("delete from " + QuoteName(table));
        }

        internal static string QuoteName(string name)
        {
            // Splits on every dot, so a dot inside a name counts as a separator; null becomes the
            // single empty name [].
            string[] parts = (name ?? "").Split('.');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = "[" + parts[i].Trim().TrimStart('[').TrimEnd(']').Replace("]", "]]") + "]";
            return string.Join(".", parts);
        }


        #endregion


        #region UpdateDS

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void UpdateDS(DataSet ds, string SQL)
        {
            DbDataAdapter adapter = GetAdapter(SQL, GetConnection());
            DbCommandBuilder cmdb = GetCommandBuilder();
            // Linking the adapter lets the builder generate INSERT, UPDATE and DELETE commands
            // from the SELECT when Update runs; the connection is left open.
            cmdb.DataAdapter = adapter;
            adapter.Update(ds);
        }
        
        #endregion


        #region Count
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static long Count(string SQL)
        {
            DbCommand command = GetCommand(SQL, GetConnection());
            // Takes the first column of the first row; a query with no rows yields null, which
            // converts to 0.
            return Convert.ToInt64(command.ExecuteScalar());
        }
        #endregion


        #region GetValue
        /// <summary>
        /// The value of column Spalte in the reader's current row; null for DBNull.
        /// </summary>
        public static Object GetValue(IDataReader dr, string Spalte)
        {
            Object o = dr[Spalte];
            // Returning null for DBNull lets callers test for a missing value with == null.
            return o == DBNull.Value ? null : o;
        }
        #endregion
    }
}
