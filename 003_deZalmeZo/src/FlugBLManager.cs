using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using de.ZalmeZo.DAL;
using de.ZalmeZo.ORM;
using de.ZalmeZo;
using de.ZalmeZo.Manager;
using System.Windows.Forms;

namespace  de.ZalmeZo
{
    /// <summary>
    /// The DataObject and DataObjectMethod attributes let design-time data source tools offer these
    /// methods for select, update and delete. Because the class derives from MarshalByRefObject,
    /// callers in another application domain can reach an instance through a proxy.
    /// </summary>
    [DataObject]
    public class FlugBLManager : MarshalByRefObject, IFlugBLManager
    {
        /// <summary>
        /// Diagnostic text that names the executing assembly and the application's start folder, to
        /// show on which side a proxied call ran.
        /// </summary>
        public string FlugListe {
            get {
                
                string Information = "Abruf der Flugliste im Prozess ";
                Information += "Diese Objekt läuft in der Assembly ";
                Information += System.Reflection.Assembly.GetExecutingAssembly().GetName().FullName;
                Information += " in dem Prozess " + Application.StartupPath;
                return Information;
            }
        }
        /// <summary>
        /// Einen Array aller Abflughäfen
        /// </summary>
        public static string[] Abflugorte() {
            return Flug_DataManager.AlleAbflughaefen();

        }

        /// <summary>
        /// Einen Array aller Zielflughäfen zu einem Abflughafen
        /// </summary>
        public static string[] Ziele_Fuer_Abflugort(string Abflugort) {

            // Die Funktionalität können Sie auch in der BL programmieren
            // in diesem Fall würde Prevalenz in der BL platziert werden 
            DataTable dt = Flug_DataManager.AlleFluege_DS(Abflugort).Tables[0];
            List<string> ls = new List<string>();

            // Each destination is kept once, in the order it first appears. The comparison is case
            // sensitive, and a database null becomes an empty string.
            for (int i = 0; i < dt.Rows.Count; i++) {
                string zielort = dt.Rows[i]["Fl_Zielort"].ToString();
                if (!ls.Contains(zielort)) ls.Add(zielort);
            }
            return ls.ToArray();
        }

        /// <summary>
        /// Ein DataSet mit Abflughäfen
        /// </summary>
        public static System.Data.DataSet Abflugorte_DS() {
            return Flug_DataManager.AlleAbflughaefen_DS();
        }
        /// <summary>
        /// Anzahl der Flüge in der DB
        /// </summary>
        [Obsolete("Bitte verwenden Sie AnzFluege()!")]
        public int Count() {
            return Flug_DataManager.Count();
        }

        public static int AnzFluege() {
            return Flug_DataManager.Count();
        }
        /// <summary>
        /// Anzahl der Flüge in der Flugmenge im Speicher
        /// </summary>
        public int Count_RAM() {
            // Counts only the flights held in memory, which can differ from the database count.
            return Flug.Fluege.Count;
        }
        /// <summary>
        /// Anzahl der Flüge von einem Flughafen
        /// </summary>
        public int Count(string Abflugort) {
            return Flug_DataManager.Count(Abflugort);
        }
        /// <summary>
        /// Abruf aller Flüge
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static FlugMenge HoleAlle() {
            

            return ORM_Flug.MapTable(Flug_DataManager.AlleFluege_DS().Tables[0]);
         }
        /// <summary>
        /// Abruf aller Flüge von einem Flughafen
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static FlugMenge HoleAlle(string FL_Abflughafen) {
            return ORM_Flug.MapTable(
                Flug_DataManager.AlleFluege_DS(FL_Abflughafen).Tables[0]);
        }
        /// <summary>
        /// Abruf aller Flüge von einem Flughafen zu einem Zielhafen
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static FlugMenge HoleAlle(string FL_Abflughafen, string FL_Zielhafen) {
            return ORM_Flug.MapTable(
                Flug_DataManager.AlleFluege_Strecke(FL_Abflughafen, FL_Zielhafen).Tables[0]);
        }
        /// <summary>
        /// Abruf aller Flüge - Paging
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static FlugMenge HoleAlle(int Anzahl, int Start) {
            // An Anzahl of -1 turns paging off and returns all flights.
            if (Anzahl == -1) return FlugBLManager.HoleAlle();
            DataTable dt = Flug_DataManager.AlleFluege_DS(Start, Start + Anzahl).Tables[0];
            FlugMenge fm_rueck = new FlugMenge();
            foreach (DataRow dr in dt.Rows) {
                Flug f = ORM_Flug.MapRow(dr);
                fm_rueck.Add(f);
            }
            return fm_rueck;
        }
        /// <summary>
        /// Abruf aller Flüge von einem Flughafen - Paging
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static FlugMenge HoleAlle(string Abflugort, int Anzahl, int Start) {
            return HoleAlle(Abflugort, "", Anzahl, Start);
        }
        /// <summary>
        /// Abruf aller Flüge von einem Flughafen - Paging - Sortierung
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static FlugMenge HoleAlle(string Abflugort, string Sortierung, int Anzahl, int Start) {
            FlugMenge fm_Rueck = new FlugMenge();

            // A count of zero or more fetches the range Start to Start + Anzahl, so Start 11 with
            // Anzahl 10 passes 11 and 21. A negative count loads the whole sorted list instead.
            if (Anzahl >= 0) {
                fm_Rueck = ORM_Flug.MapTable(
                  Flug_DataManager.AlleFluege_DS(Abflugort, Sortierung, Start, Start + Anzahl).Tables[0]);
            } else {
                // Only the unpaged branch falls back to sorting by flight number; the paged branch
                // passes Sortierung on as given.
                if (Sortierung == "") Sortierung = "Fl_FlugNr";
                fm_Rueck = ORM_Flug.MapTable(
                        Flug_DataManager.AlleFluege_DS_Sort(Abflugort, Sortierung).Tables[0]);
            }
            return fm_Rueck;
        }
        /// <summary>
        /// Holt Flug aus DB
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static Flug HoleFlug(long FlugNr) {
            // A zero or negative number returns null without querying the database.
            if (FlugNr <= 0) return null;
            DataRow dr = new Flug_DataManager().GetFlug(FlugNr);
            return ORM_Flug.MapRow(dr);
        }

        #region Crud

        /// <summary>
        /// Update übermittlung im 3-Schicht-Modell
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static void SpeichereFlug(Flug f) {
            Flug_DataManager.Update(
                f.AbflugOrt, f.ZielOrt,f.Plaetze,
                f.FlugNr);
        }
     
        /// <summary>
        /// Löschen eines Fluges
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void LoescheFlug(Flug f) {
            // The data layer takes the flight number as an int.
            Flug_DataManager.LoescheFlug((int) f.FlugNr);
        }
        /// <summary>
        /// Update und Insert übermittlung im 2-Schicht-Modell
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static void SpeichereFlug(
             string FL_Abflugort, string FL_ZielOrt,
            long FL_Plaetze, bool FL_NichtRaucherFlug,
            DateTime FL_EingerichtetAm, int original_Fl_FlugNr) {
            // The key is passed separately as original_Fl_FlugNr, so the row is found by the
            // number it had when it was loaded.
            Flug_DataManager.Update(
                FL_Abflugort, FL_ZielOrt, FL_Plaetze, FL_NichtRaucherFlug,
                FL_EingerichtetAm, original_Fl_FlugNr);
        }

        #endregion

      
        /// <summary>
        /// Always returns true, so a successful call shows the object can be reached.
        /// </summary>
        public bool Ping()
	    {
        	return true;
        }
    }
}
