using System;
using System.Data;
using System.Data.SqlClient;

namespace de.ZentaVia.DALUtil
{
    /// <summary>
    /// Utility Functions for 'straight' MSSQL Database access
    /// </summary>
    public class SQLUtil
    {
        #region GetReader
        /// <summary>
        /// The connection opened here stays open while the reader is in use, and closes when the
        /// caller closes the reader.
        /// </summary>
        public static SqlDataReader GetReader(string SQL)
        {
            SqlConnection conn = new SqlConnection(DBConfig.CONN_MSSQL);
            conn.Open();
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = SQL;
            return cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }
        #endregion GetReader

        #region GetDataSet
        /// <summary>
        /// Returns the first datatable of the result set of a given SQL query
        /// </summary>
        /// <param name="SQL">SQL Query</param>
        /// <returns>DataTable from given query</returns> 
        public static DataTable GetDataTable(string SQL)
        {
            return GetDataSet(SQL).Tables[0];
        }
        #endregion


        #region GetColumn
        /// <summary>
        /// Returns a single column from the first datatable of the result set of a given SQL query
        /// </summary>
        /// <param name="SQL">SQL Query</param>
        /// <returns>Values of the first column from given query</returns> 
        public static String[] GetColumn(string SQL)
        {
            DataTable dt = GetDataSet(SQL).Tables[0];

            String[] row = new String[dt.Rows.Count];

            for (int i = 0; i < dt.Rows.Count; i++)
                row[i] = dt.Rows[i].ItemArray[0].ToString();

            return row;
        }
        #endregion

        #region GetDataSet
        /// <summary>
        /// Returns a dataset for a SQL query to a database
        /// </summary>
        /// <param name="SQL">SQL Query</param>
        /// <returns>DataSet from given query</returns> 
        public static DataSet GetDataSet(string SQL)
        {
            // Every call opens its own connection from CONN_MSSQL, independent of the shared
            // connection and provider in DBUtil.
            DataSet ds = new DataSet();
            using (SqlConnection conn = new SqlConnection(DBConfig.CONN_MSSQL))
            {
                conn.Open();
                SqlCommand command = new SqlCommand(SQL, conn);

                SqlDataAdapter adapter = new SqlDataAdapter(command);

                adapter.Fill(ds); 
                conn.Close();
            }
           
            // Throws when the query returns no result set, so GetDataSet never returns an empty
            // DataSet.
            DataTable dt = ds.Tables[0];

            return ds;
            
        }
        #endregion


        #region Execute
        /// <summary>
        /// Executes an SQL query (UPDATE, INSERT, CREATE) on the database and returns the number of records affected
        /// </summary>
        /// <param name="SQL">SQL Query</param>
        /// <returns>Number of records affected</returns> 
        public static long Execute(string SQL)
        {
            using (SqlConnection conn = new SqlConnection(DBConfig.CONN_MSSQL))
            {
                conn.Open();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = SQL;

                long i = cmd.ExecuteNonQuery();

                conn.Close();

                return i;
            }
        }
        #endregion

        #region UpdateDS
        /// <summary>
        /// Updates the database for a changed dataset whose result set comes from a SQL query
        /// </summary>
        /// <param name="ds">DataSet to be updated</param>
        /// <param name="sql">SQL query</param>
        public static void UpdateDS(DataSet ds, string sql)
        {        
            using (SqlConnection conn = new SqlConnection(DBConfig.CONN_MSSQL))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand(sql, conn);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                // The builder registers itself with the adapter, so Update generates its commands
                // even though the variable is never read again.
                SqlCommandBuilder cmdb = new SqlCommandBuilder(adapter);
                adapter.Update(ds);
                conn.Close();
            }
        }
        #endregion

        #region Count
        /// <summary>
        /// Returns the number of records of a given SQL query
        /// </summary>
        /// <param name="SQL">SQL Query</param>
        /// <returns>'Select Count(*) ...' SQL Query 'result set'</returns>
        public static long Count(string SQL)
        {
            Object o;
            using (SqlConnection conn = new SqlConnection(DBConfig.CONN_MSSQL))
            {
                conn.Open();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = SQL;
                o = cmd.ExecuteScalar();
                conn.Close();
            }
            // A null scalar converts to 0. DBNull throws.
            return Convert.ToInt64(o);
        }
        #endregion

        #region DeclareQueryNotfication

        /// <summary>
        /// Returns the dependency after registering the query. The caller subscribes to OnChange to
        /// hear about data changes. The SQL has to meet the query notification rules, such as a
        /// two-part table name and an explicit column list.
        /// </summary>
        public static SqlDependency DeclareQueryNotfication(string SQL)
        {
            SqlConnection conn = new SqlConnection(DBConfig.CONN_MSSQL);
            conn.Open();
            SqlCommand cmd = new SqlCommand(SQL, conn);

            // The dependency is created before the command runs, because only executing the
            // command registers the notification.
            SqlDependency depend = new SqlDependency(cmd);
            try
            {
                // Starting the listener fails when the database does not support query
                // notifications. The failure is rethrown as an ApplicationException with an
                // explanatory message.
                SqlDependency.Start(conn.ConnectionString);
            }
            catch
            {
                conn.Close();
                throw new ApplicationException("Diese Datenbank unterstützt keine Query Notifications! Hinweis: SQL Server Express reicht für diese Funktion leider nicht!");
                
            }
            Console.WriteLine("SQLUtil.Dependency: " + SQL);
            // Executing the command registers the subscription, which outlasts the reader and
            // the connection closed with it.
            cmd.ExecuteReader(CommandBehavior.CloseConnection).Close();
            return depend;
        }
        #endregion

        public SQLUtil()
        {
            
        }
        
    }
}
