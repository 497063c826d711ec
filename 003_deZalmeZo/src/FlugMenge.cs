/*
 * Holds flights in memory as a typed list and also streams them from the database one page at a
 * time. FlugMengePaging first gets the total count from FlugBLManager. It then fetches each page
 * with FlugBLManager.HoleAlle and raises SeitenWechsel with a PagingInfo before yielding that
 * page's flights, so handlers see the page details before its items arrive.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using de.ZalmeZo.DAL;
using de.ZalmeZo.ORM;

namespace de.ZalmeZo
{
    /// <summary>
    /// Typisierte List der Klasse Flug
    /// </summary>
    public class FlugMenge : List<Flug>
    {
        public FlugMenge() : base() { }

    }
    public class PagingInfo : EventArgs
    {
        public PagingInfo(long AnzahlObjekteGesamt, long AnzahlSeiten,
            long SeitenGroesse, long AktuelleSeite, long AnzahlInAktuellerSeite)
        {
            this.AnzahlObjekteGesamt = AnzahlObjekteGesamt;
            this.AnzahlSeiten = AnzahlSeiten;
            this.SeitenGroesse = SeitenGroesse;
            this.AnzahlObjekteInAktuellerSeite  = AnzahlInAktuellerSeite;
            this.AktuelleSeite = AktuelleSeite;
           
        }
        public long AnzahlObjekteGesamt = 0;
        public long SeitenGroesse = 0;
        public long AnzahlSeiten = 0;
        public long AktuelleSeite = 0;
        public long AnzahlObjekteInAktuellerSeite = 0;
    }

    public class FlugMengePaging : IEnumerable<Flug>
    {
        public FlugMengePaging(int SeitenGroesse)
        {
            
            this.SeitenGroesse = SeitenGroesse;
            
        }
        /// <summary>
        /// The default of 10 is always overwritten, because the only constructor sets
        /// SeitenGroesse.
        /// </summary>
        int _SeitenGroesse = 10;  // default für den int

        public int SeitenGroesse
        {
            get { return _SeitenGroesse; }
            set { _SeitenGroesse = value; }
        }

        /// <summary>
        /// Erzwungene Methode (Implementierung des Interfaces)
        /// </summary>
        #region IEnumerable<Flug> Members

        public IEnumerator<Flug> GetEnumerator()
        {
            // This runs lazily on the first MoveNext, so every new foreach queries the count again
            // and fetches every page again.
            int AnzahlGesamt = new FlugBLManager().Count();
            // Rounds up so a partial last page still counts. For example, 25 flights at size 10
            // give (25 + 9) / 10 = 3 pages. A SeitenGroesse of 0 throws DivideByZeroException
            // here.
            int AnzahlSeiten = (AnzahlGesamt + SeitenGroesse - 1) / SeitenGroesse;
            for (int i = 0; i < AnzahlSeiten; i++)
            {
                // Start is one-based. At size 10, page index 0 starts at 1 and page index 1 starts
                // at 11. HoleAlle passes Start and Start + Anzahl on to the data layer.
                FlugMenge fm = FlugBLManager.HoleAlle(SeitenGroesse, i * SeitenGroesse + 1);
                // The event is raised only when at least one handler is attached, and it fires
                // even for a page that comes back empty.
                if (SeitenWechsel != null)
                    SeitenWechsel(this,
                        new PagingInfo(AnzahlGesamt, AnzahlSeiten, SeitenGroesse, i + 1, fm.Count)
                        );
                foreach (Flug f in fm)
                { yield return f; }
            }
        }
        #endregion

        /// <summary>
        /// Zwingend erforderliche Methode - Implementierung des Interfaces
        /// </summary>
        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Integration von Event in die FlugMenge
        /// </summary>
        #region EventImplementation

        /// <summary>
        /// Ereignis-Handler-Definition
        /// </summary>
        public event EventHandler<PagingInfo> SeitenWechsel;
        #endregion

    }
}
