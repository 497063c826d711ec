/*
 * Books flights in COM+ transactions without deriving from ServicedComponent. Each booking method
 * enters a service domain whose ServiceConfig requires a transaction, votes with SetComplete or
 * SetAbort, and leaves the domain in finally, which ends the transaction by that vote. Buche
 * checks and lowers the flight's free seats and inserts the booking, the same steps as
 * Passagier_DataManager_ST.Buche.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.EnterpriseServices;
using de.ZentaVia.DALUtil;

namespace de.ZalmeZo.DAL
{
	public class Passagier_DataManager_SWC
	{
		private const string CONN_MSSQL = "Integrated Security=SSPI;Persist Security Info=False;Initial Catalog=BrivaTo;Data Source=dbhost.example\\sqlexpress";
		private const string CONN_ACCESS = @"Provider='Microsoft.Jet.OLEDB.4.0';Data Source='E:\N2C\BrivaTo\Datenbanken\BrivaTo.mdb'";

		public Passagier_DataManager_SWC() 
		{
			DBUtil.SetDatabase(DBUtil.Providers.MSSQL,  DBConfig.CONN_MSSQL);
		}

		public long Buchung(long PS_ID, long FL_ID)
		{
			try 
			{
				// Enables tracking under the application name BrivaTo_SWC, with this class's full
				// name as the component name.
				ServiceConfig cfg = new ServiceConfig();
				cfg.TrackingEnabled = true;
				cfg.TrackingAppName = "BrivaTo_SWC";
				cfg.TrackingComponentName = this.GetType().FullName;
				cfg.Transaction = TransactionOption.Required;
				ServiceDomain.Enter(cfg);

				try 
				{
					long freiePlaetze = Buche(PS_ID, FL_ID);
					ContextUtil.SetComplete();
					return freiePlaetze;
				} 
				catch (Exception ex) 
				{
					// The abort vote makes Leave roll back the seat update and insert of Buche.
					ContextUtil.SetAbort();
					throw ex;
				}
			}
			finally
			{
				// Runs after an exception too, closing the domain that was entered above.
				ServiceDomain.Leave();
			}	
		}

		/// <summary>
		/// Like Buchung, all flights in one COM+ service domain with a required transaction: one
		/// failure aborts it and so undoes every booking made earlier in the loop.
		/// </summary>
		[AutoComplete]
		public void MehrfachBuchung(long PS_ID, long[] FL_IDs) 
		{
			ServiceConfig cfg = new ServiceConfig();
			cfg.Transaction = TransactionOption.Required;
			// Enter runs before try, so Leave is reached only once the domain was entered.
			ServiceDomain.Enter(cfg);
			try 
			{
				foreach (long FL_ID in FL_IDs) 
				{
					Buche(PS_ID, FL_ID);
				}
				ContextUtil.SetComplete();
			} 
			catch 
			{
				ContextUtil.SetAbort();
				throw;
			}
			finally
			{
				ServiceDomain.Leave();
			}
		}
		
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
				DBUtil.Execute(sqlIns);
			} 
			catch (Exception ex) 
			{
				throw new ApplicationException("Fehler beim Buchen für Flug " + FL_ID, ex);
			}

			// The seats left after this booking; for example, 5 free seats become 4.
			return nFreiePlaetze;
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
