using System;
using System.Data;

namespace de.ZalmeZo.ORM
{
    /// <summary>
    /// zwei Möglichkeiten der Persistenzschicht sind vorgesehen: Datensaatzmenge (TableView) und reiner Datensatz
    /// (TableView und DataReader)
    /// </summary>
    internal class ORM_Flug
    {
        /// <summary>
        /// siehe ORM_Passagier: der Flug mit Attributen aus dem Datastore holen!
        /// </summary>
        public static Flug MapRow(DataRow dr)
        {
            // Unlike the DataRow constructor of Flug, this also maps free seats and date but not
            // the non-smoking flag.
            Flug f = new Flug();
            f.FlugNr = Convert.ToInt64(dr["fl_flugnr"]);
            f.AbflugOrt = dr["fl_AbflugOrt"].ToString() ?? "n/a";
            f.ZielOrt = dr["fl_ZielOrt"].ToString() ?? "n/a";
            f.Plaetze = Convert.ToInt64(dr["fl_Plaetze"]);
            f.FreiePlaetze = Convert.ToInt64(dr["fl_FreiePlaetze"]);
            f.Datum = Convert.ToDateTime(dr["Fl_Datum"]);
            f.Status = ObjektStatus.alt;
            return f;
        }		//ORM_Flug.MapRow

        /// <summary>
        /// siehe ORM_Passagier: das Flugobjekt ist mit verschiedenen Attributen verbunden.
        /// Hier erkennen wir, wie die Daten aus der im DAL ausgelesenen Datenstruktur abgerufen werden.
        /// </summary>
        public static Flug MapRow(IDataReader dr)
        {
            Flug f = new Flug();
            f.FlugNr = Convert.ToInt64(dr["fl_flugnr"]);
            // No "n/a" fallback here; the result is the same since ToString never returns null.
            f.AbflugOrt = dr["fl_AbflugOrt"].ToString();
            f.ZielOrt = dr["fl_ZielOrt"].ToString() ?? "n/a";
            f.Plaetze = Convert.ToInt64(dr["fl_Plaetze"]);
            f.FreiePlaetze = Convert.ToInt64(dr["fl_FreiePlaetze"]);
            f.Datum = Convert.ToDateTime(dr["Fl_Datum"]);
            f.Status = ObjektStatus.alt;
            // The reader is closed after one row, so this maps a single record and the reader
            // cannot be reused.
            dr.Close();
            return f;
        }		//ORM_Flug.MapRow

        public static FlugMenge MapTable(DataTable dt)
        {
            FlugMenge lFluege = new FlugMenge();

            foreach (DataRow dr in dt.Rows)		// die Daten aus DataTable
            {
                Flug f = MapRow(dr);	//wandelt die individuellen, von der Datenbank aktuell gelieferten, in
                //die generischen Daten - f
                lFluege.Add(f);			//und  schiebt sie in die Menge
            }

            return lFluege;
        }		//ORM_Flug.MapTable

    }		//ORM_Flug
}		// namespace de.ZalmeZo.ORM
