/*
 * Declares three internal contracts: person name and identity data, pilot licence details with
 * flight assignment, and the counting and ping operations that FlugBLManager implements.
 */
using System;
using de.ZalmeZo;
using de.ZalmeZo.Fluggesellschaft;

namespace de.ZalmeZo
{
    interface IPersonenKlasse {
        string GanzerName { get;}
	string Nachname { get;set;}
	string PersonalausweisNr { get;set;}
        string Geb { get; set; }
    }
}
namespace de.ZalmeZo.Fluggesellschaft
{
    /// <summary>
    /// Stellt Methoden für Piloten und CoPiloten zur Verfügung
    /// </summary>
    interface IPilot
    {
        string FlugscheinTyp { get;set;}
        DateTime FlugscheinSeit{ get;}
        long Flugstunden { get;set;}
        void FlugZuweisen(Flug Flug);
    }
}

namespace de.ZalmeZo.Manager
{
    /// <summary>
    /// FlugBLManager implements Count() under an Obsolete attribute that points callers to the
    /// static AnzFluege().
    /// </summary>
    interface IFlugBLManager
    {
        int Count();
        int Count(string Abflugort);
        int Count_RAM();
        bool Ping();
    }
}
