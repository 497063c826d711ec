using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using de.ZalmeZo.DAL;

namespace de.ZalmeZo
{
    /// <summary>
    /// Offers the airport lookups separately from the flight manager.
    /// </summary>
    [DataObject]
    public class FlughaefenBLManager
    {
        /// <summary>
        /// Einen Array aller Abflughäfen
        /// </summary>
        public static string[] Abflughaefen() {
            return Flug_DataManager.AlleAbflughaefen();
        }

        /// <summary>
        /// Einen Array aller Zielflughäfen zu einem Abflughafen
        /// </summary>
        public static string[] Ziele_Fuer_Abflugort(string Abflugort) {

            // Die Funktionalität können Sie auch in der BL programmieren
            // in diesem Fall würde Prevalenz in der BL platziert werden 
            DataTable dt = Flug_DataManager.AlleFluege_DS(Abflugort).Tables[0];
            // Each destination is kept once, in the order it first appears, and the comparison is
            // case sensitive.
            List<string> ls = new List<string>();

            for (int i = 0; i < dt.Rows.Count; i++) {
                string zielort = dt.Rows[i]["Fl_Zielort"].ToString();
                if (!ls.Contains(zielort)) ls.Add(zielort);
            }
            return ls.ToArray();
        }

     
    }
}
