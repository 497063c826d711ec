/*
 * Exercises the data-access helpers against the seeded test database. One group of tests covers
 * the connection string in the configuration and DBUtil's calls on its shared connection,
 * including SQL logging, failure cases and use from many threads at once. Another covers SQLUtil,
 * whose calls each work on a connection of their own, and a last one the seeding code in
 * DAL_TestInit and InitDatabase. The figures checked come from the seed: 240 flights from 16
 * departure cities, 15 flights from each, each with 250 free seats.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using de.ZalmeZo;
using de.ZalmeZo.DAL;
using de.ZentaVia.DALUtil;
using Xunit;

namespace BrivaTo.Tests
{
	public class DatenzugriffTests : MitTestDatenbank
	{
		[Fact]
		public void Konfiguration_liest_CS_ZalmeZo_und_laesst_sich_setzen()
		{
			string aus_config = System.Configuration.ConfigurationManager.ConnectionStrings["CS_ZalmeZo"].ConnectionString;
			// Sets DBUtil to MSSQL and the configured connection first, so the values compared
			// below are the configured ones.
			DBUtil.SetDatabase(DBUtil.Providers.MSSQL, DBConfig.CONN_MSSQL);
			Assert.Equal(aus_config, de.ZalmeZo.Config.GetConnection());
			Assert.Equal("System.Data.SqlClient", DBConfig.CurrentProvider);
			try
			{
				// A connection set through de.ZalmeZo.Config shows up in both DBConfig and
				// de.ZalmeZo.DAL.Config.
				de.ZalmeZo.Config.SetConnection("Data Source=anders");
				Assert.Equal("Data Source=anders", DBConfig.CurrentConnString);
				Assert.Equal("Data Source=anders", de.ZalmeZo.DAL.Config.GetConnection());
			}
			finally
			{
				// Restores the configured string in finally; otherwise every later test would
				// connect to "anders".
				de.ZalmeZo.Config.SetConnection(aus_config);
			}
			Assert.Equal(240, DBUtil.Count("select count(*) from Fl_Fluege"));
		}

		[Fact]
		public void DBUtil_fuehrt_jeden_Aufruf_aus_und_protokolliert_das_SQL()
		{
			// The log capture is disposed in finally, before its lines are checked, so capturing
			// stops whatever the outcome.
			var mitschrift = new Mitschrift();
			try
			{
				Assert.Equal(15, DBUtil.GetDataSet("select * from Fl_Fluege where FL_Abflugort = 'Berlin'").Tables[0].Rows.Count);
				Assert.Equal("Frankfurt", DBUtil.GetDataTable("select * from Fl_Fluege where Fl_FlugNr = 101").Rows[0]["Fl_Zielort"]);
				Assert.Equal(new[] { "101", "102" }, DBUtil.GetColumn("select Fl_FlugNr from Fl_Fluege where Fl_FlugNr < 103 order by Fl_FlugNr"));
				Assert.Equal(250, Convert.ToInt32(DBUtil.GetDataRow("select * from Fl_Fluege where Fl_FlugNr = 102")["FL_FreiePlaetze"]));
				Assert.Equal(1, DBUtil.Execute("update Fl_Fluege set FL_FreiePlaetze = 9 where Fl_FlugNr = 102"));
				// Count gives the first value the query returns, here the seat count 9, not a
				// number of rows.
				Assert.Equal(9, DBUtil.Count("select FL_FreiePlaetze from Fl_Fluege where Fl_FlugNr = 102"));

				string sql = "select * from Fl_Fluege where Fl_FlugNr = 103";
				DataSet ds = DBUtil.GetDataSet(sql);
				ds.Tables[0].Rows[0]["FL_FreiePlaetze"] = 7;
				// UpdateDS gets the same select text that filled the DataSet.
				DBUtil.UpdateDS(ds, sql);
				Assert.Equal(7, FreiePlaetze(103));

				using (IDataReader dr = DBUtil.GetReader(sql))
				{
					Assert.True(dr.Read());
					Assert.Equal("Hamburg", DBUtil.GetValue(dr, "Fl_Zielort"));
				}
				// Disposing the reader does not close DBUtil's connection, so it is closed by
				// hand.
				DBUtil.GetConnection().Close();

				Buchung_BLManager.Buchen(MaxMueller, 104);
				// ClearTable deletes every row and returns how many it removed, here the one
				// booking just made. It logs the delete with the table name exactly as given.
				Assert.Equal(1, DBUtil.ClearTable("[GF_GebuchteFluege]"));
			}
			finally
			{
				mitschrift.Dispose();
			}
			Assert.Contains(mitschrift.Zeilen, z => z.Contains("SQL: update Fl_Fluege set FL_FreiePlaetze = 9 where Fl_FlugNr = 102"));
			Assert.Contains(mitschrift.Zeilen, z => z.Contains("SQL: delete from [GF_GebuchteFluege]"));
		}

		[Fact]
		public void DBUtil_Fehlerfaelle()
		{
			// GetDataRow on an empty result throws IndexOutOfRangeException rather than returning
			// null.
			Assert.Throws<IndexOutOfRangeException>(() => DBUtil.GetDataRow("select * from Fl_Fluege where Fl_FlugNr = 1"));
			DataTableReader leer = DBUtil.GetDataTable("select null as Leer").CreateDataReader();
			leer.Read();
			// A database NULL comes back as null, not as DBNull.
			Assert.Null(DBUtil.GetValue(leer, "Leer"));
			// Execute lets the SqlException through, so the shared connection is closed before the
			// next query.
			Assert.Throws<System.Data.SqlClient.SqlException>(() => DBUtil.Execute("select * from GibtEsNicht"));
			DBUtil.GetConnection().Close();
			Assert.Equal(240, FlugBLManager.AnzFluege());
		}

		[Fact]
		public void DBUtil_teilt_seine_Verbindung_zwischen_Threads()
		{
			// 200 calls run at once, half through DBUtil and half through FlugBLManager, and each
			// must still see 15 rows.
			System.Threading.Tasks.Parallel.For(0, 200, i =>
			{
				if (i % 2 == 0)
					Assert.Equal(15, DBUtil.GetDataSet("select * from Fl_Fluege where FL_Abflugort = 'Berlin'").Tables[0].Rows.Count);
				else
					Assert.Equal(15, FlugBLManager.HoleAlle("Rom").Count);
			});
		}

		[Fact]
		public void SQLUtil_fuehrt_jeden_Aufruf_direkt_aus()
		{
			IDbConnection verbindung;
			using (var dr = SQLUtil.GetReader("select Fl_Zielort from Fl_Fluege where Fl_FlugNr = 101"))
			{
				Assert.True(dr.Read());
				Assert.Equal("Frankfurt", dr.GetString(0));
				// The reader's own connection, which the caller cannot reach otherwise.
				verbindung = (IDbConnection)dr.GetType().GetProperty("Connection",
					System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dr, null);
			}
			// Disposing the reader closed the connection SQLUtil had opened for it.
			Assert.Equal(ConnectionState.Closed, verbindung.State);
			Assert.Equal(15, SQLUtil.GetDataSet("select * from Fl_Fluege where FL_Abflugort = 'Rom'").Tables[0].Rows.Count);
			Assert.Equal(15, SQLUtil.GetDataTable("select * from Fl_Fluege where Fl_Zielort = 'Rom'").Rows.Count);
			Assert.Equal(16, SQLUtil.GetColumn("select distinct FL_Abflugort from Fl_Fluege").Length);
			Assert.Equal(1, SQLUtil.Execute("update Fl_Fluege set FL_FreiePlaetze = 5 where Fl_FlugNr = 105"));
			Assert.Equal(5, SQLUtil.Count("select FL_FreiePlaetze from Fl_Fluege where Fl_FlugNr = 105"));

			string sql = "select * from Fl_Fluege where Fl_FlugNr = 106";
			DataSet ds = SQLUtil.GetDataSet(sql);
			ds.Tables[0].Rows[0]["FL_FreiePlaetze"] = 3;
			SQLUtil.UpdateDS(ds, sql);
			Assert.Equal(3, FreiePlaetze(106));

			// Query notifications are refused with an ApplicationException whose message names
			// them.
			var ex = Assert.Throws<ApplicationException>(() => SQLUtil.DeclareQueryNotfication("select Fl_FlugNr from dbo.Fl_Fluege"));
			Assert.Contains("Query Notifications", ex.Message);
		}

		[Fact]
		public void TestInit_fuellt_die_Datenbank_und_setzt_Plaetze()
		{
			Assert.Equal(240, FlugBLManager.AnzFluege());
			Assert.Equal(80, Passagier_BLManager.HoleAlle().Count(p => long.Parse(p.PersonalausweisNr) < 1080));
			// Before any change, every flight has 250 free seats.
			Assert.Equal(new[] { "250" }, SQLUtil.GetColumn("select distinct FL_FreiePlaetze from Fl_Fluege"));

			// After PlaetzeZufaellig all flights share one value between 0 and 249.
			new DAL_TestInit().PlaetzeZufaellig();
			string[] zufaellig = SQLUtil.GetColumn("select distinct FL_FreiePlaetze from Fl_Fluege");
			Assert.Single(zufaellig);
			Assert.InRange(int.Parse(zufaellig[0]), 0, 249);

			// With 240 as its argument, all flights again share one value, now between 240 and
			// 249.
			de.ZalmeZo.Test.InitDatabase.InitFluegePlaetze(240);
			zufaellig = SQLUtil.GetColumn("select distinct FL_FreiePlaetze from Fl_Fluege");
			Assert.Single(zufaellig);
			Assert.InRange(int.Parse(zufaellig[0]), 240, 249);

			// A second run finds every flight there already and adds none.
			de.ZalmeZo.Test.InitDatabase.InitFluege();
			Assert.Equal(240, FlugBLManager.AnzFluege());
		}
	}

}
