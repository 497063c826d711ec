using System;
using System.Collections;
using System.Data;
using System.EnterpriseServices;  
//csc /target:library /reference:ZalmeZo_DAL.dll *.cs


namespace de.ZalmeZo
{
	/// <summary>
	/// Fluege ist eine Auflistung von Flügen (SortedList<long, Flug>). 
	/// Da wir uns spätestens beim CheckIn in einem verteilten System (Stau) befinden,
	/// sind globale Instanzen wie die folgende Liste nicht haltbar.
	/// 
	/// Gemäß unserem Ansatz, dem Backend die gesamte Verwaltung anzuvertrauen, bekommen
	/// wir die Listendaten als DataSet geliefert. Diese Methode nach dem Manager-Ansatz
	/// wurde vom DAL_Manager geleistet.
	/// 
	/// Leider ist die Conversion einer Access-Datenbank ein bißchen beschei....
	/// Jedoch haben wir die Datenbank dann nochmal ergänzt, um eine als Menge einfach
	/// abzufragende Sortierte Liste von objektorientierten Flugobjekten zu bekommen.
	/// </summary>

	[System.Serializable]
	[System.CLSCompliant(false)]
	[System.ComponentModel.DataObject]	// auch in der UI
	[System.Obsolete("Bitte verwenden Sie nur noch die Klasse Flugmenge")]
	public class Fluege : System.Collections.Generic.SortedList <long, Flug>
	{
		public static Fluege Alle()
		{
			// Keys are flight numbers, so two rows with the same number make Add throw.
			Fluege lFluege= new Fluege();
			foreach(DataRow dr in AlleFluege_DS().Tables[0].Rows)
			{
				// This constructor does not register the flight in Flug.Fluege.
				Flug f= new Flug(dr);
				lFluege.Add(f.FlugNr, f);
			}
			return lFluege;
		}		//	Alle

     	///<summary>imperfekte Rückgabewerte von Methoden in ZalmeZo.cs können leicht mit Overloads nachgebessert werden
     	///</summary>
		public static DataSet AlleFluege_DS()
		{
			return DAL.Flug_DataManager.AlleFluege_DS();
		}		//AlleFluege_DS()

		public static DataSet AlleFluege_DS(long von, long bis)
		{
			return DAL.Flug_DataManager.AlleFluege_DS(von, bis);
		}		//AlleFluege_DS(long von, long bis)

		public static DataSet AlleFluege_DS(string Abflugort)
		{
			return DAL.Flug_DataManager.AlleFluege_DS(Abflugort);
		}		//AlleFluege_DS(string Abflugort)

		/// <summary>
		/// ein seltsamer Effekt: der String-Array sortiert die Abflugorte außen, das DataSet jedoch nicht.
		/// Die Sortierung des DataSets wird derzeit noch von der Datenbank Datei FL_Fluege.mdb abgeleitet.
		/// </summary>
		/// <returns>Die Flughäfen als String-Array</returns>
		public static string[] Abflugorte()
		{
			return DAL.Flug_DataManager.AlleAbflughaefen();
		}		//Abflugorte

		public static DataSet Abflugorte_DS()
		{
			return DAL.Flug_DataManager.AlleAbflughaefen_DS();
		}		//Abflugorte_DS


		//	---   Update 	--- 
		// Funktioniert so: die Daten der Klasse einsammeln und für die Präsentation des Listendesigns einpacken
		// Störungen im System sollen mit Hilfe in Kundenrequests (CRs) nachgebessert werden können. 
		// Das Ding hier kriegt aller beim Kompilieren eins drübergebügelt.
		public static void Update_DS( DataSet ds  )
		{
			DAL.Flug_DataManager.Update( ds );
		}		// Update_DS


		#region "Konstruktoren"
		public Fluege()
		{
		}
		#endregion

	}
}
