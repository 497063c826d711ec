/*
 * Gives the rest of the program its reads and writes on the flight table Fl_Fluege. Each method
 * sends one SQL command and returns a DataSet, a count, a column of strings or nothing. Values go
 * in as the parameters @p0, @p1 and onward through DBParameter. Paged queries number the rows with
 * ROW_NUMBER over a sort column and keep the positions from von up to bis. The sort column is the
 * only part joined into the SQL text, and it always passes through Spalte first. The constructor
 * does nothing but point DBUtil at the MSSQL provider and connection.
 */
using System;
using System.Data;
using de.ZentaVia.DALUtil;

namespace de.ZalmeZo.DAL
{
	/// <summary>
	/// DataManager für Tabelle Fl_Fluege. Paged calls take a window von to bis-1 of positions
	/// counted from 1.
	/// </summary>
	public class Flug_DataManager
	{
		/// <summary>
		/// Update also hands this text to DBUtil.UpdateDS, so the DataSet written back must have
		/// the columns this query returns.
		/// </summary>
		private const string SQL_ALLE = "Select * from Fl_Fluege order by Fl_FlugNr";
		private const string SQL_FENSTER = "Select * from (Select *, ROW_NUMBER() OVER (order by {0}) as FL_Position "
			+ "from Fl_Fluege{1}) as Fenster where FL_Position >= @p0 and FL_Position < @p1 order by FL_Position";
		private const string WHERE_ABFLUGORT = " where FL_Abflugort = @p2";

		public Flug_DataManager()
		{
			// The instance holds no state of its own; constructing one only calls the static
			// DBUtil.SetDatabase.
			DBUtil.SetDatabase(DBUtil.Providers.MSSQL, DBConfig.CONN_MSSQL);
		}

		/// <summary>
		/// The column named by Sortierung, quoted as DBUtil.ClearTable quotes names; the flight
		/// number where it is empty.
		/// </summary>
		private static string Spalte(string Sortierung)
		{
			// Example: null or "" gives QuoteName("Fl_FlugNr"). "Fl_Zielort" is passed to
			// QuoteName as given and is not pasted into the SQL raw.
			return DBUtil.QuoteName(String.IsNullOrEmpty(Sortierung) ? "Fl_FlugNr" : Sortierung);
		}

		#region Insert / Update / Delete
		public static void Insert(string FL_Abflugort, string FL_ZielOrt, bool FL_NichtRaucherFlug,
			long FL_Plaetze, long FL_FreiePlaetze, DateTime FL_EingerichtetAm, DateTime FL_Datum, int FL_FlugNr)
		{
			// FL_FlugNr fills @p0 here although it is the method's last parameter. The arguments
			// are reordered to follow the placeholders, not the signature.
			DBParameter.Execute("Insert into Fl_Fluege (Fl_FlugNr, FL_Abflugort, Fl_Zielort, Fl_Plaetze, "
				+ "FL_FreiePlaetze, Fl_NichtraucherFlug, FL_EingerichtetAm, Fl_Datum) "
				+ "Values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
				FL_FlugNr, FL_Abflugort, FL_ZielOrt, FL_Plaetze, FL_FreiePlaetze, FL_NichtRaucherFlug,
				FL_EingerichtetAm, FL_Datum);
		}

		/// <summary>
		/// Writes back a DataSet from AlleFluege_DS().
		/// </summary>
		public static void Update(DataSet ds)
		{
			// Any other code that locks the same DBUtil type object must wait until the write-back
			// and the close have both finished.
			lock (typeof(DBUtil))
			{
				DBUtil.UpdateDS(ds, SQL_ALLE);
				DBUtil.GetConnection().Close();
			}
		}

		/// <summary>
		/// Changes only departure, destination and seat count. Free seats, the smoking flag and
		/// both dates keep their stored values.
		/// </summary>
		public static void Update(string FL_Abflugort, string FL_ZielOrt, long FL_Plaetze, long FL_FlugNr)
		{
			DBParameter.Execute("Update Fl_Fluege set FL_Abflugort = @p0, Fl_Zielort = @p1, Fl_Plaetze = @p2 "
				+ "where Fl_FlugNr = @p3", FL_Abflugort, FL_ZielOrt, FL_Plaetze, FL_FlugNr);
		}

		/// <summary>
		/// The row is found by original_Fl_FlugNr, and the flight number itself is never changed.
		/// </summary>
		public static void Update(string FL_Abflugort, string FL_ZielOrt, long FL_Plaetze,
			bool FL_NichtRaucherFlug, DateTime FL_EingerichtetAm, int original_Fl_FlugNr)
		{
			DBParameter.Execute("Update Fl_Fluege set FL_Abflugort = @p0, Fl_Zielort = @p1, Fl_Plaetze = @p2, "
				+ "Fl_NichtraucherFlug = @p3, FL_EingerichtetAm = @p4 where Fl_FlugNr = @p5",
				FL_Abflugort, FL_ZielOrt, FL_Plaetze, FL_NichtRaucherFlug, FL_EingerichtetAm, original_Fl_FlugNr);
		}

		public static void LoescheFlug(int FlugNr)
		{
			DBParameter.Execute("Delete from Fl_Fluege where Fl_FlugNr = @p0", FlugNr);
		}
		#endregion

		#region Abfragen
		public static DataSet AlleFluege_DS()
		{
			return DBUtil.GetDataSet(SQL_ALLE);
		}

		public static DataSet AlleFluege_DS(long von, long bis)
		{
			// Spalte("") falls back to Fl_FlugNr and {1} stays empty, so this pages over all
			// flights in flight-number order. Only @p0 and @p1 are bound.
			return DBParameter.GetDataSet(String.Format(SQL_FENSTER, Spalte(""), ""), von, bis);
		}

		public static DataSet AlleFluege_DS(string Abflugort)
		{
			return DBParameter.GetDataSet("Select * from Fl_Fluege where FL_Abflugort = @p0 order by Fl_FlugNr", Abflugort);
		}

		public static DataSet AlleFluege_DS(string Abflugort, string Sortierung, int von, int bis)
		{
			// Example: "Berlin", "Fl_Zielort", 1, 6 returns the Berlin flights at positions 1 to
			// 5, ordered by destination.
			return DBParameter.GetDataSet(String.Format(SQL_FENSTER, Spalte(Sortierung), WHERE_ABFLUGORT),
				von, bis, Abflugort);
		}

		public static DataSet AlleFluege_DS_Sort(string Abflugort, string Sortierung)
		{
			return DBParameter.GetDataSet("Select * from Fl_Fluege where FL_Abflugort = @p0 order by "
				+ Spalte(Sortierung), Abflugort);
		}

		public static DataSet AlleFluege_Strecke(string Abflugort, string Zielort)
		{
			return DBParameter.GetDataSet("Select * from Fl_Fluege where FL_Abflugort = @p0 and Fl_Zielort = @p1 "
				+ "order by Fl_FlugNr", Abflugort, Zielort);
		}

		/// <summary>
		/// Sorted here, outside the database; AlleAbflughaefen_DS is not sorted.
		/// </summary>
		public static string[] AlleAbflughaefen()
		{
			// The database gives the distinct names in no fixed order.
			string[] orte = DBUtil.GetColumn("Select distinct FL_Abflugort from Fl_Fluege");
			// Array.Sort on strings uses the current culture's comparison, which can order names
			// differently from the database collation.
			Array.Sort(orte);
			return orte;
		}

		public static DataSet AlleAbflughaefen_DS()
		{
			return DBUtil.GetDataSet("Select distinct FL_Abflugort from Fl_Fluege");
		}

		public static int Count()
		{
			return DBParameter.Count("Select count(*) from Fl_Fluege");
		}

		public static int Count(string Abflugort)
		{
			return DBParameter.Count("Select count(*) from Fl_Fluege where FL_Abflugort = @p0", Abflugort);
		}

		/// <summary>
		/// Throws when the flight does not exist, as DBUtil.GetDataRow does.
		/// </summary>
		public DataRow GetFlug(long FlugNr)
		{
			// An unknown FlugNr leaves Rows empty, so indexing Rows[0] throws rather than
			// returning null. Unlike the other queries, this one is an instance method.
			return DBParameter.GetDataSet("Select * from Fl_Fluege where Fl_FlugNr = @p0", FlugNr).Tables[0].Rows[0];
		}
		#endregion
	}
}
