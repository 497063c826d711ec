/*
 * Fills and resets the flight and passenger tables with test data, writing progress and row counts
 * to the console. The seat methods give FL_FreiePlaetze one shared value on every flight.
 * InitPassagiere and Init build rows from fixed name and city lists through
 * Passagier_DataManager.Anlegen and Flug_DataManager.Insert. Every Random is seeded with the
 * current millisecond, so seeds range from 0 to 999.
 */
using System;
using System.EnterpriseServices;
using de.ZentaVia.DALUtil;

namespace de.ZalmeZo.DAL
{
	public class DAL_TestInit
	{
		[AutoComplete]
		public void PlaetzeZuruecksetzen() 
		{
			// Sets every flight back to 250 free seats, the same seat count Init passes for each
			// flight.
			SQLUtil.Execute("UPDATE Fl_Fluege SET FL_FreiePlaetze = 250");
		}

		[AutoComplete]
		public void PlaetzeZufaellig() 
		{
			// Next(250) yields 0 to 249, and this one value is concatenated into the statement for
			// all rows.
			long ret=SQLUtil.Execute("UPDATE Fl_Fluege SET FL_FreiePlaetze = " +
				new System.Random(System.DateTime.Now.Millisecond).Next(250));	
			Console.WriteLine("Rows Affected: "+ret);
			
		}
		
		/// <summary>
		/// Like PlaetzeZufaellig(), one random value for every flight, here from Mindestwert to 249.
		/// </summary>
		[AutoComplete]
		public void PlaetzeZufaellig(byte Mindestwert) 
		{
			long ret=DBParameter.Execute("UPDATE Fl_Fluege SET FL_FreiePlaetze = @p0",
				new System.Random(System.DateTime.Now.Millisecond).Next(Mindestwert, 250));
			Console.WriteLine("Rows Affected: "+ret);
		}

		/// <summary>
		/// The connection string of DBUtil's shared connection.
		/// </summary>
		public string ConnectionString()
		{
			return DBConfig.CurrentConnString;
		}

		/// <summary>
		/// The state of DBUtil's shared connection; Closed before it is first created.
		/// </summary>
		public System.Data.ConnectionState ConnectionState()
		{
			return DBUtil.AktiveConnection == null ? System.Data.ConnectionState.Closed : DBUtil.AktiveConnection.State;
		}

		[AutoComplete]
		public void InitPassagiere() 
		{
			string[] Nachnamen={"Müller", "Meier", "Schulze", "Hirsch", "Kohl", "Schröder", "Merkel",
								 "Fischer", "Westerwelle", "Gysi"};
			string[] Vornamen={"Max", "Hans", "Helmut", "Gerhard", "Angela", 
								  "Joschka", "Guido", "Gregor"};
			
			Console.WriteLine ("Passagiere werden initialisiert...");
			Console.WriteLine ("Anzahl Passagiere vorher: " +DBUtil.Count("Select * from PS_Passagier"));
			
			// Every first name is paired with every last name: 8 times 10 gives 80 passengers,
			// numbered 1000 to 1079.
			int nr=1000;
			foreach (string vorname in Vornamen) 
			{
				foreach (string nachname in Nachnamen) 
				{
					// The status date lies 0 to 4999 minutes after now.
					DateTime statusSeit =DateTime.Now.AddMinutes(new System.Random(System.DateTime.Now.Millisecond).Next(5000));
					Passagier_DataManager.Anlegen(nr, vorname, nachname, "DE", 1, statusSeit);
					Console.WriteLine (nr+": "+ vorname+ " "+ nachname);
					nr++;
				}
			}
			
			Console.WriteLine ("Anzahl Passagiere nacher: "+DBUtil.Count("Select * from PS_Passagier"));
		}
		
		[AutoComplete]
		public void Init() 
		{
			string[] Orte={"Berlin", "Frankfurt", "München", "Hamburg", "Köln/Bonn","Rom","London", "Paris", "Mailand",
							  "Prag", "Moskau", "New York", "Seattle", "Essen/Mülheim", "Kapstadt", "Madrid"};
		
			Console.WriteLine ("Tabelle FL_Fluege wird initialisiert...");
			Console.WriteLine ("Anzahl Flüge vorher: " +DBUtil.Count("Select * from Fl_Fluege"));

			// flugnr advances for every pair, same-city pairs included, so 16 cities use numbers
			// 100 to 355. Berlin->Berlin takes 100 and is never inserted, and Berlin->Frankfurt
			// gets 101.
			int flugnr = 100;
			foreach (string ort1 in Orte) 
			{
				foreach (string ort2 in Orte) 
				{
					// A failure for one pair, such as an insert the database rejects, is swallowed
					// so the remaining pairs are still tried.
					try
					{
						if (ort1 != ort2) 
						{
							// Flug anlegen
							DateTime eingerichtetAm =DateTime.Now.AddMinutes(new System.Random(System.DateTime.Now.Millisecond).Next(5000));
							Flug_DataManager.Insert(ort1, ort2, true, 250, 
								new System.Random(System.DateTime.Now.Millisecond).Next(200),
								eingerichtetAm,
								DateTime.Now,
								flugnr);
							Console.WriteLine (flugnr+": "+ort1 +"->"+ort2);
							Console.WriteLine ("Anzahl Flüge nun: " +DBUtil.Count("Select * from Fl_Fluege"));
							// Votes commit after each flight that was inserted.
							ContextUtil.SetComplete();
						}
					}
					catch 
					{}
					flugnr++;
				}
				
				// Printed once per departure city, after all of its pairs.
				Console.WriteLine ("Anzahl Flüge nacher: " +DBUtil.Count("Select * from Fl_Fluege"));
			}
			
		}
	}
}
