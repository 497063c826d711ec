/*
 * COM+ serviced component that writes passengers and flight bookings with SQL text built by
 * concatenation, passing each quoted string through SqlText. Public methods run in a required COM+
 * transaction and vote through ContextUtil or AutoComplete. Buchung and MehrfachBuchung hand each
 * flight to Buche, which removes an earlier booking of the same passenger and flight, lowers the
 * flight's free seats and inserts the new booking. The default constructor points DBUtil at the
 * configured SQL Server database before any query runs.
 */
using System;
using System.EnterpriseServices;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Data.SqlClient;
using System.Data;
using de.ZentaVia.DALUtil;

namespace de.ZalmeZo.DAL
{
	[Transaction(TransactionOption.Required)]
	[Synchronization(SynchronizationOption.Required)]
	[Guid("9C74BA6A-9D1C-4fe7-808E-04E6665D0250")]
	[ObjectPooling (true, 0, 20)]
	[Description("DataManager für Tabelle PS_Passagiere")]
	[EventTrackingEnabled(true)]
	public class Passagier_DataManager : ServicedComponent
	{
		public Passagier_DataManager() 
		{
			DBUtil.SetDatabase(DBUtil.Providers.MSSQL,  DBConfig.CONN_MSSQL);
		}

		/// <summary>
		/// Leaves DBUtil's database setting as it is.
		/// </summary>
		public Passagier_DataManager(string x) 
		{
		}

		private static string SqlText(string text)
		{
			// Doubles single quotes, so O'Neil becomes O''Neil and stays inside its quoted
			// literal.
			return text == null ? null : text.Replace("'", "''");
		}

		public static void Insert (string FL_Abflugort, string FL_ZielOrt, bool FL_NichtRaucherFlug, 
			long FL_Plaetze, DateTime FL_EingerichtetAm, int FL_FlugNr) 
		{
			// The bool is written into the quotes as the text True or False.
			string sql="Insert into Fl_Fluege (Fl_Flugnr, FL_Abflugort, Fl_Zielort, "
				+"Fl_Plaetze, Fl_NichtraucherFlug) "
				+"Values ("
				+FL_FlugNr + ",'"
				+SqlText(FL_Abflugort) + "', '" 
				+SqlText(FL_ZielOrt) +"', "
				+FL_Plaetze +", '"
				+FL_NichtRaucherFlug+ "')";
			SQLUtil.Execute(sql);
		}

		public static void Anlegen(long Personalausweisnummer, string Vorname, string Nachname, 
			string Land, Byte Kundenstatus, DateTime KundenstatusSeit) 
		{
			// A failing person insert, for example for a number that already exists, is ignored so
			// that the passenger row below is still written.
			try 
			{
				string sql = "Insert into PE_Person "
					+"(PE_PersonalausweisNr, PE_Vorname, PE_Name, PE_Land) "
					+"Values (" + Personalausweisnummer 
					+ ",'" + SqlText(Vorname)
					+ "', '" + SqlText(Nachname)
					+ "', '" + SqlText(Land) + "')"; 
				SQLUtil.Execute(sql);
			}
			catch (Exception) 
			{
			}

			string sql2 = "Insert into PS_Passagier "
				+"(PS_PE_Personalausweisnummer, PS_Kundenstatus, PS_KundenstatusSeit) "
				+"Values (" + Personalausweisnummer 
				+ "," + Kundenstatus
				+ ",'" + KundenstatusSeit.ToString(new System.Globalization.CultureInfo("en-us"))
				+ "')"; 
			SQLUtil.Execute(sql2);
		}
		

		public static long HolePassagierNummer(string Vorname, string Nachname)
		{
			string sql = "Select PS_ID from AllePassagiere where PE_Vorname='" + SqlText(Vorname) + "' and PE_Name = '" 
				+ SqlText(Nachname) + "'";
			DataSet ds=SQLUtil.GetDataSet(sql);
			// Returns 0 when no passenger matches, and the PS_ID of the first returned row when
			// several match.
			if (ds.Tables[0].Rows.Count == 0) return 0;
			return Convert.ToInt64(ds.Tables[0].Rows[0][0]);
		}

		/// <summary>
		/// Returns the booking code that Buche generates, not a seat count.
		/// </summary>
		public long Buchung(long PS_ID, long FL_ID)
		{
			long freiePlaetze = 0;
			try 
			{
				freiePlaetze = Buche(PS_ID, FL_ID);
				ContextUtil.SetComplete();
			} 
			catch (Exception ex) 
			{
				ContextUtil.SetAbort();
				throw ex;
			}
			return freiePlaetze;
		}
		

		/// <summary>
		/// AutoComplete commits when every flight is booked and aborts on the first exception,
		/// undoing the bookings this call made earlier in the same transaction.
		/// </summary>
		[AutoComplete]
		public void MehrfachBuchung(long PS_ID, long[] FL_IDs) 
		{
			foreach (long FL_ID in FL_IDs) 
			{
				Buche(PS_ID, FL_ID);
			}
		}
		
		private long Buche(long PS_ID, long FL_ID) 
		{			
			long tmpKey = new Random().Next(1000);
			// The code is FL_ID's digits followed by a random 0 to 999; for example, flight 105
			// and 42 give 10542.
			string buchungsKey=FL_ID.ToString()+tmpKey;
			long buchungscode = Convert.ToInt64(buchungsKey);
			// Falls noch vorhanden
			string sqlDel="delete from GF_GebuchteFluege where GF_FL_FlugNr="+FL_ID+" and GF_PS_ID= "+PS_ID;
			// ret counts the deleted earlier bookings, whose seats are given back below.
			long ret=SQLUtil.Execute(sqlDel);
			// Buchen
			string sqlSel ="Select * From FL_Fluege where FL_Flugnr="
				+FL_ID;
			string sqlIns="INSERT INTO GF_GebuchteFluege " 
				+ "([GF_PS_ID], [GF_FL_FlugNr], [GF_Preis], [GF_Klasse], [GF_Buchungscode]) "
				+ "VALUES (" + PS_ID+ "," + FL_ID + ", 0, 'F'," + buchungsKey + ")";
			DataSet ds=DBUtil.GetDataSet(sqlSel);
			
			if (ds.Tables[0].Rows.Count == 0)
				throw new ApplicationException("Flug nicht vorhanden: "+FL_ID);
						
			// The seat of a booking deleted above is free again.
			long nFreiePlaetze = Convert.ToInt32(ds.Tables[0].Rows[0]["FL_FreiePlaetze"]) + ret;

			// Example: 0 free seats and no earlier booking throws. With one earlier booking, 0
			// becomes 1, so the rebooking goes through and 0 is stored again.
			if (nFreiePlaetze == 0)
				throw new ApplicationException("Keine Plätze vorhanden für Flug " + FL_ID);

			nFreiePlaetze--;
			ds.Tables[0].Rows[0]["FL_FreiePlaetze"]=nFreiePlaetze;

			try 
			{
				DBUtil.UpdateDS(ds, sqlSel);
			} 
			catch (Exception ex2) 
			{
				throw new ApplicationException("Platzreduzierung nicht erfolgreich. Flug="+FL_ID+" "+ex2.Message);
			}

			try 
			{
				DBUtil.Execute(sqlIns);
			} 
			catch (Exception ex) 
			{
				throw new ApplicationException("Fehler beim Buchen von Flug "+FL_ID+ " für Passagier "
					+PS_ID +": "+ ex.Message, ex);
			}

			return buchungscode;
		}

		[AutoComplete]
		public long AlleBuchungenLoeschen(long PS_ID) 
		{
			string sql = "Delete from GF_GebuchteFluege where GF_PS_ID = " + PS_ID;
			// Returns the number of deleted bookings.
			return SQLUtil.Execute(sql);		
		}

		public SqlDataReader AlleBuchungen(long PS_ID)
		{	
			string sql = "Select * from GF_GebuchteFluege where GF_PS_ID = " + PS_ID;
			return SQLUtil.GetReader(sql);
		}
	}
}
