/*
 * Static business layer for passengers: each method passes its arguments to a DAL data manager
 * and, where rows come back, maps them through ORM_Passagier into a Passagier or a PassagierMenge.
 */
using System;
using System.EnterpriseServices;  
//csc /target:library /reference:ZalmeZo_DAL.dll *.cs

namespace de.ZalmeZo
{
	/// <summary>
	/// Die Passagierverwaltung, alles statisch. Jede BL-Struktur bekommt eine eigene Verwaltung.
	/// </summary>
	public class Passagier_BLManager
	{
		#region Anlegemethoden
		public static void NeuerPassagier(long Personalausweisnummer, string Vorname, string Nachname, string Land, byte Kundenstatus, DateTime KundenstatusSeit)
		{
			DAL.Passagier_DataManager.Anlegen(Personalausweisnummer, Vorname, Nachname, Land, Kundenstatus, KundenstatusSeit) ;
		}

		public static void NeuerPassagier(string Name, string EMail)
		{
		}
		#endregion

		#region Getter
		public static long HolePassagierNummer(string Vorname, string Nachname)
		{
			return DAL.Passagier_DataManager.HolePassagierNummer(Vorname, Nachname);
		}

		/// <summary>
		/// Name needs at least one space: the first word becomes the first name, the second the
		/// last name, and any further words are dropped. "Anna Maria Schmidt" looks up Vorname
		/// "Anna", Nachname "Maria".
		/// </summary>
		public static long HolePassagierNummer(string Name)
		{
			string Vorname = Name.Split(' ')[0];
			string Nachname = Name.Split(' ')[1];
			return DAL.Passagier_DataManager.HolePassagierNummer(Vorname, Nachname);
		}

		/// <summary>
		/// The row comes from the DAL and is mapped, so it must carry the columns MapRow reads.
		/// </summary>
		public static PassagierSystem.Passagier HolePassagier( long PassagierNummer )
		{
			System.Data.DataRow dr= DAL.Passagier_DataManager_ST.HolePassagier( PassagierNummer );
			return ORM.ORM_Passagier.MapRow(dr);
		}
		#endregion

		#region Auflistungen/Infos
		public static PassagierSystem.PassagierMenge HoleAlle()
		{
			System.Data.DataTable dt= DAL.Passagier_DataManager_ST.AllePassagiere();

			return ORM.ORM_Passagier.MapTable(dt);
		}
		#endregion

		#region Statistiken

		public static int AnzahlPassagiere()
		{
			return DAL.Passagier_DataManager_ST.CountPassagiere();
		}

		#endregion


	}		// public class Passagier_BLManager
}		// namespace de.ZalmeZo
