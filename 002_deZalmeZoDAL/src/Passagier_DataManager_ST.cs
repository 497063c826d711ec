/*
 * Books flights through System.Transactions: each public booking method wraps its writes in a
 * TransactionScope and calls Complete only after all of them succeed. An exception leaves the
 * scope uncompleted, and disposing it rolls the writes back. Buche does the work on every booking
 * path: it checks and lowers the flight's free seats and inserts a booking row. SetzeBuchungscode
 * then stamps a shared code, which BuchungenLoeschen and AlleBuchungenMitCode_DataTable select by.
 * The static helpers read, count and delete bookings and passengers, mostly through DBParameter
 * with @p0-style parameters.
 */
using System;
using System.Transactions;
using System.Data.SqlClient;
using System.Data;
using de.ZentaVia.DALUtil;

namespace de.ZalmeZo.DAL
{
	public class Passagier_DataManager_ST
	{
		private const string CONN_MSSQL = "Integrated Security=SSPI;Persist Security Info=False;Initial Catalog=BrivaTo;Data Source=.\\sqlexpress";
		private const string CONN_ACCESS = @"Provider='Microsoft.Jet.OLEDB.4.0';Data Source='h:\www\Datenbanken\BrivaTo.mdb'";

		public Passagier_DataManager_ST() 
		{
			DBUtil.SetDatabase(DBUtil.Providers.MSSQL,  DBConfig.CONN_MSSQL);
		}

		/// <summary>
		/// Complete runs only when Buche returns normally; a scope disposed without it rolls back
		/// both writes. The using block disposes the scope when Buche throws, too.
		/// </summary>
		public long Buchung(long PS_ID, long FL_ID)
		{
			using (TransactionScope ts = new TransactionScope())
			{
				long freiePlaetze = Buche(PS_ID, FL_ID);
				ts.Complete();
				return freiePlaetze;
			}
		}

		/// <summary>
		/// Books like Buchung2 and stores the business layer's Buchungscode on the booking.
		/// </summary>
		public long Buchung(long Buchungscode, long PS_ID, long FL_ID)
		{
			using (TransactionScope ts = new TransactionScope())
			{
				long freiePlaetze = Buche(PS_ID, FL_ID);
				// Runs after Buche, so the row Buche inserted exists to be updated.
				SetzeBuchungscode(Buchungscode, PS_ID, FL_ID);
				ts.Complete();
				return freiePlaetze;
			}
		}

		/// <summary>
		/// Books like MehrfachBuchung, every flight under the one Buchungscode.
		/// </summary>
		public static void MehrfachBuchung(long Buchungscode, long PS_ID, long[] FL_IDs)
		{
			// Buche is an instance method, so the static method needs an instance; creating it
			// also sets DBUtil's database.
			Passagier_DataManager_ST dm = new Passagier_DataManager_ST();
			using (TransactionScope ts = new TransactionScope())
			{
				// An empty FL_IDs completes an empty scope and writes nothing.
				foreach (long FL_ID in FL_IDs)
				{
					dm.Buche(PS_ID, FL_ID);
					SetzeBuchungscode(Buchungscode, PS_ID, FL_ID);
				}
				ts.Complete();
			}
		}

		/// <summary>
		/// A passenger books a flight once, so passenger and flight find the row Buche wrote.
		/// </summary>
		private static void SetzeBuchungscode(long Buchungscode, long PS_ID, long FL_ID)
		{
			DBParameter.Execute("Update GF_GebuchteFluege set GF_Buchungscode = @p0 "
				+ "where GF_PS_ID = @p1 and GF_FL_FlugNr = @p2", Buchungscode, PS_ID, FL_ID);
		}

		/// <summary>
		/// Same steps as Buchung(PS_ID, FL_ID).
		/// </summary>
		public long Buchung2(long PS_ID, long FL_ID)
		{
			using (TransactionScope ts = new TransactionScope())
			{
				long freiePlaetze = Buche(PS_ID, FL_ID);
				ts.Complete();
				return freiePlaetze;
			}
		}

		public void MehrfachBuchung(long PS_ID, long[] FL_IDs) 
		{
			// try/finally with Dispose does what using does in the overloads above: disposing a
			// scope without Complete rolls back every booking of the loop.
			TransactionScope ts = new TransactionScope();
			try 
			{
				foreach (long FL_ID in FL_IDs) 
				{
					Buche(PS_ID, FL_ID);
				}
				ts.Complete();
			}
			finally 
			{
				if (ts != null) ts.Dispose();
			}
		}
		
		/// <summary>
		/// Unlike Passagier_DataManager.Buche, no earlier booking is deleted and no seat is given
		/// back. The returned value is the seat count left after this booking.
		/// </summary>
		private long Buche(long PS_ID, long FL_ID) 
		{			
			// Buchen
			string sqlSel ="Select * From FL_Fluege where FL_Flugnr="
				+FL_ID;
			string sqlIns="INSERT INTO GF_GebuchteFluege " 
				+ "([GF_PS_ID], [GF_FL_FlugNr], [GF_Preis], [GF_Klasse]) "
				+ "VALUES (" + PS_ID+ "," + FL_ID + ", 0, 'F')";
			DataSet ds=DBUtil.GetDataSet(sqlSel);
			
			if (ds.Tables[0].Rows.Count == 0)
				throw new ApplicationException("Flug nicht vorhanden: "+FL_ID);
						
			long nFreiePlaetze = Convert.ToInt32(ds.Tables[0].Rows[0]["FL_FreiePlaetze"]);

			// Example: 1 free seat is stored as 0 and 0 is returned, and the next booking of that
			// flight throws here.
			if (nFreiePlaetze == 0)
				throw new ApplicationException("Keine Plätze vorhanden für Flug " + FL_ID);

			nFreiePlaetze--;
			ds.Tables[0].Rows[0]["FL_FreiePlaetze"]=nFreiePlaetze;

			try 
			{
				DBUtil.UpdateDS(ds, sqlSel);
			} 
			catch 
			{
				throw new ApplicationException("Platzreduzierung nicht erfolgreich. Flug="+FL_ID);
			}

			try 
			{
				// The insert follows the seat update, and a failure here undoes that update only
				// through the caller's scope.
				DBUtil.Execute(sqlIns);
			} 
			catch (Exception ex) 
			{
				throw new ApplicationException("Fehler beim Buchen für Flug " + FL_ID, ex);
			}

			return nFreiePlaetze;
		}

		public static long AlleBuchungenLoeschen(long PS_ID) 
		{
			string sql = "Delete from GF_GebuchteFluege where GF_PS_ID = " + PS_ID;
			return SQLUtil.Execute(sql);		
		}

		public SqlDataReader AlleBuchungen(long PS_ID)
		{	
			string sql = "Select * from GF_GebuchteFluege where GF_PS_ID = " + PS_ID;
			return SQLUtil.GetReader(sql);
		}

		public static long AlleBuchungenLoeschen()
		{
			// Deletes every booking of all passengers and returns the row count.
			return DBUtil.Execute("Delete from GF_GebuchteFluege");
		}

		public static long BuchungenLoeschen(long Buchungscode)
		{
			// Removes all bookings stamped with this code, for example every flight of one static
			// MehrfachBuchung call.
			return DBParameter.Execute("Delete from GF_GebuchteFluege where GF_Buchungscode = @p0", Buchungscode);
		}

		public static DataTable AlleBuchungen_DataTable(long PS_ID)
		{
			return DBParameter.GetDataSet("Select * from GF_GebuchteFluege where GF_PS_ID = @p0", PS_ID).Tables[0];
		}

		public static DataTable AlleBuchungenMitCode_DataTable(long Buchungscode)
		{
			return DBParameter.GetDataSet("Select * from GF_GebuchteFluege where GF_Buchungscode = @p0", Buchungscode).Tables[0];
		}

		public static int CountBuchungen()
		{
			return DBParameter.Count("Select count(*) from GF_GebuchteFluege");
		}

		/// <summary>
		/// Throws when the passenger does not exist, as DBUtil.GetDataRow does.
		/// </summary>
		public static DataRow HolePassagier(long PS_ID)
		{
			return DBParameter.GetDataSet("Select * from AllePassagiere where PS_ID = @p0", PS_ID).Tables[0].Rows[0];
		}

		public static DataTable AllePassagiere()
		{
			return DBUtil.GetDataTable("Select * from AllePassagiere order by PS_ID");
		}

		public static int CountPassagiere()
		{
			// Counts PS_Passagier rows only, not PE_Person rows.
			return DBParameter.Count("Select count(*) from PS_Passagier");
		}

	}
}
