using System;
using System.Data;
using System.Data.Common;
using de.ZentaVia.DALUtil;

namespace de.ZalmeZo.DAL
{
	/// <summary>
	/// DBUtil calls with the values as parameters @p0, @p1, ... in the order given. They run on
	/// DBUtil's shared connection and close it again, as DBUtil.GetDataSet and DBUtil.Execute do,
	/// holding the lock on the DBUtil type that those synchronized methods take.
	/// </summary>
	internal class DBParameter
	{
		private static DbCommand Command(string SQL, object[] Werte)
		{
			DbCommand cmd = DBUtil.GetCommand(SQL, DBUtil.GetConnection());
			for (int i = 0; i < Werte.Length; i++)
			{
				DbParameter p = cmd.CreateParameter();
				p.ParameterName = "@p" + i;
				p.Value = Werte[i];
				cmd.Parameters.Add(p);
			}
			return cmd;
		}

		/// <summary>
		/// Runs Aufruf on the command under the lock and closes the shared connection afterwards.
		/// </summary>
		private static T Ausfuehren<T>(string SQL, object[] Werte, Func<DbCommand, T> Aufruf)
		{
			lock (typeof(DBUtil))
			{
				DbCommand cmd = Command(SQL, Werte);
				T ergebnis = Aufruf(cmd);
				cmd.Connection.Close();
				return ergebnis;
			}
		}

		public static DataSet GetDataSet(string SQL, params object[] Werte)
		{
			return Ausfuehren(SQL, Werte, cmd =>
			{
				DataSet ds = new DataSet();
				DBUtil.GetAdapter(cmd, cmd.Connection).Fill(ds);
				return ds;
			});
		}

		public static long Execute(string SQL, params object[] Werte)
		{
			return Ausfuehren(SQL, Werte, cmd => (long)cmd.ExecuteNonQuery());
		}

		public static int Count(string SQL, params object[] Werte)
		{
			return Ausfuehren(SQL, Werte, cmd => Convert.ToInt32(cmd.ExecuteScalar()));
		}
	}
}
