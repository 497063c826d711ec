using de.ZalmeZo.PassagierSystem;
using de.ZalmeZo.DAL;
using de.ZalmeZo.ORM;

namespace de.ZalmeZo
{
    public class Buchung_BLManager
    {
        #region Buchen

        /// <summary>
        /// Passagier bucht einen Flug
        /// </summary>
        /// <param name="PassagierNummer"></param>
        /// <param name="Flugnummer"></param>
        public static Buchung Buchen( long PassagierNummer, 
            long Flugnummer) {
            // Buchungscode erstellen: Auf Basis der Flugplätze / Passagiernummern
            Buchung buchung = new Buchung(Flugnummer, PassagierNummer);
            // DB
            new Passagier_DataManager_ST().Buchung(buchung.Buchungscode,
                PassagierNummer, Flugnummer);
            // The returned booking is the object built here, not one read back from the database.
            return buchung;
        }

        /// <summary>
        /// Passagier bucht einen Flug
        /// </summary>
        public static Buchung Buchen(Flug flug, 
            Passagier passagier) {
            // The booking code comes from the Buchung constructor before the database write. A
            // null flug or passagier fails as soon as its number is read.
            Buchung buchung = new Buchung(flug, passagier);
            new Passagier_DataManager_ST().Buchung(buchung.Buchungscode,
                passagier.PID, flug.FlugNr);
            return buchung;
        }

        /// <summary>
        /// Books several flights under one shared booking code and returns only that code.
        /// </summary>
        public static long Buchen(long[] Flugnummern, long PassagierNummer) {
            Buchung buchung = new Buchung(Flugnummern, PassagierNummer);
            Passagier_DataManager_ST.MehrfachBuchung(buchung.Buchungscode, PassagierNummer, Flugnummern);
           
            return buchung.Buchungscode;
        }
        #endregion

        #region Stornieren
        /// <summary>
        /// Löscht ALLE Buchungen einen Passagiers
        /// </summary>
        public static long AlleBuchungenLoeschenFuerPassagier(long PassagierID) {
            // The count comes from the data layer and is returned unchanged.
            return Passagier_DataManager_ST.AlleBuchungenLoeschen(PassagierID);
        }
        /// <summary>
        /// Löscht ALLE Buchungen
        /// </summary>
        public static long AlleBuchungenLoeschen() {
            // Removes the bookings of every passenger, not of one.
            return Passagier_DataManager_ST.AlleBuchungenLoeschen();
        }
        /// <summary>
        /// Löscht eine einzelne Buchung
        /// </summary>
        public static long BuchungenLoeschen(long BuchungsCode) {
            // Löschvorgang auf DB
            return Passagier_DataManager_ST.BuchungenLoeschen(BuchungsCode);
        }
        #endregion

        #region Abrufen
        /// <summary>
        /// Abruf der Buchungen eines einzelnen Passasiers
        /// </summary>
        /// <param name="PassagierID"></param>
        /// <returns> Einen BuchungsMenge als Cluster Fachklasse</returns>
        public static BuchungsMenge HoleBuchungenFuerPassagier(long PassagierID) {
            return ORM_Buchung.MapTable(Passagier_DataManager_ST.
                AlleBuchungen_DataTable(PassagierID));
        }
        /// <summary>
        /// Abruf der Buchungen mit einem Buchungscode
        /// </summary>
        /// <param name="Buchungscode"></param>
        /// <returns>Einen BuchungsMenge als Cluster Fachklasse</returns>
        public static BuchungsMenge HoleBuchungen(long Buchungscode) {
            // One code can cover several rows, because a multiple booking stores all its flights
            // under the same code.
            return ORM_Buchung.MapTable(Passagier_DataManager_ST.
                AlleBuchungenMitCode_DataTable(Buchungscode));
        }

        /// <summary>
        /// Liefert die Anzahl der Buchungen in der DB
        /// </summary>
        public static int AnzahlBuchungen() {
            // Counts the bookings in the database.
            return Passagier_DataManager_ST.CountBuchungen();
        }


        #endregion



    }
}
