/*
 * Turns passenger rows into Passagier objects, one row via MapRow or a whole table via MapTable,
 * keeping row order.
 */
using System;
using System.Data;
using de.ZalmeZo.PassagierSystem;

namespace de.ZalmeZo.ORM
{
	internal class ORM_Passagier
	{
		public static Passagier MapRow(DataRow dr)
		{
			// The parameterless constructor leaves the static Passagiere list untouched; PID comes
			// from PS_ID instead.
			Passagier p= new Passagier();
			p.Nachname= dr["PE_Name"].ToString();
			p.Vorname= dr["PE_Vorname"].ToString();
			p.PID= Convert.ToInt64(dr["PS_ID"]);
			p.PersonalausweisNr= dr["PS_PE_Personalausweisnummer"].ToString();
			return p;
		}		//ORM_Passagier.MapRow

		public static PassagierMenge MapTable(DataTable dt)
		{
			PassagierMenge lPassagiere= new PassagierMenge();

			foreach(DataRow dr in dt.Rows)
			{
				Passagier p= MapRow(dr);
				lPassagiere.Add(p);
			}
			return lPassagiere;
		}		//ORM_Passagier.MapTable

	}		//ORM_Passagier
}		//namespace de.ZalmeZo.ORM
