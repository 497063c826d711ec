/*
 * Maps booking rows to Buchung objects: MapRow builds one booking per row and MapTable does that
 * for every row, keeping their order.
 */
using System;
using System.Data;

namespace de.ZalmeZo.ORM
{

	internal class ORM_Buchung
	{
		/// <summary>
		/// Buchungen
		/// </summary>
		public static PassagierSystem.Buchung MapRow(DataRow dr)	// "object-relation-persistency-mapper"
		{
			// The constructor loads flight and passenger through the managers and generates a
			// code; the stored GF_Buchungscode then replaces that generated code.
			PassagierSystem.Buchung b= new PassagierSystem.Buchung(Convert.ToInt64(dr["GF_FL_FlugNr"]),
				Convert.ToInt64(dr["GF_PS_ID"]) );
			b.Buchungscode=Convert.ToInt64(dr["GF_Buchungscode"]);
			return b;
		}		//ORM_Buchung.MapRow


		public static PassagierSystem.BuchungsMenge MapTable(DataTable dt)
		{
			PassagierSystem.BuchungsMenge lBuchungen= new PassagierSystem.BuchungsMenge();																	
			foreach(DataRow dr in dt.Rows)
			{
				PassagierSystem.Buchung b= MapRow(dr);
				lBuchungen.Add(b);
			}
			return lBuchungen;
		}		//ORM_Buchung.MapTable

	}		//ORM_Buchung
}		//namespace de.ZalmeZo.ORM
