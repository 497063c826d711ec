using System;
using System.EnterpriseServices;
using System.Runtime.CompilerServices;
using System.Threading;

namespace de.ZalmeZo.PassagierSystem
{
	/// <summary>
	/// alles, was Passagiere betrifft
	/// </summary>

	[Serializable]
	public class Passagier : Person
	{
		public long PID=0;						// PassagierenIDentitätsNummer


		/// <summary>Die Liste aller Passagiere. Wir versuchen derzeit, das gesamte Projekt so zu
		/// strukturieren, als gäbe es einen zentralen Leitrechner. Dum halt, in der Tat ist der 
		/// Leitrechner so verteilt, daß es keinen mehhr gibt... Die Alternative wäre, ein
		/// singleton zurückzuliefern, dann haben wir aber Probleme mit der Erzeugung dieser
		/// Instanz im Code... Also meinen wir, wir sind auf dem Weg zum Strukturieren, selbst
		/// die Funktionalität der Instatiierung wird in diesem verflixten Remotingszeitalter
		/// nochmal völlig umgestaltet.
		/// </summary>
		[CLSCompliant(false)]
		public static Passagiere Passagiere= new Passagiere();					// Liste der Passagiere

		#region "Members"
		#region Collections etc.:Flug
		private Flug _AktuellerFlug=null;

		[CLSCompliant(false)]
		public Fluege Fluege= new Fluege();	
		public Flug AktuellerFlug
		{
			get { return _AktuellerFlug; }
		}	//AktuellerFlug
		#endregion
		#endregion

		#region Events

		#region deklarieren einem Delegatentyp: hier Ereignishandler
		// Delegate (Typen...) alle Delegate sind von Delegate/MarshalByRefObject abgeleitet...
		// Delegatentypen werden wie Funktionen deklariert und sind daher überladbar
		public delegate Flug CheckInDelegate( long Flugnummer );

		// Ereignisdelegate:
		// genauer, die Definition des Ereignishandlers. Mehrere Instanzen des Delegatentyps können benutzt werden
		// wir brauchen 2 Ereignishandler, zwei Methoden dafür. die Ereignishandler gibt es in der Benutzung mehrfach, zur Verdeutlichung:
		// "der Passagier geht zum Flugschalter": die GUI benutzt Ereignishandler-Instanzen
		public delegate void CheckInStartHandler( Passagier p );
		public delegate void CheckInEndeHandler( Passagier p );
		#endregion

		#region Events an die Ereignisdelegate ketten (chain)
		//	was tun wir beim Einchecken. Ganz einfach (hier): Rauf auf die Waage...
		static CheckInStartHandler _CheckInStart= null;
		static CheckInEndeHandler _CheckInEnde= null;
		// Event: public Event-Delegatentyp Eventname { add {} remove {} }
		// für die Technikfreaks: die Methoden add und remove werden einfach zusammengebunden

		public static event CheckInStartHandler CheckInStart
		{
			// Synchronized add and remove keep concurrent subscriptions from losing handlers; on a
			// static event this locks on the type.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_CheckInStart+= value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_CheckInStart-= value;
			}
		}		//CheckInStart

		public static event CheckInEndeHandler CheckInEnde
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_CheckInEnde+= value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_CheckInEnde-= value;
			}
		}		//CheckInEnde
		#endregion


		#endregion

		#region "Konstruktoren"
		public Passagier()
			: base()	// obsoleter Konstruktor
		{
		}

		public Passagier(string Name, string Vorname) : base(Name, Vorname)
		{
			// Registering in the static list assigns the PID, so every passenger built this way
			// stays referenced by that list.
			PID= Passagier.Passagiere.Add(this);		//add erzeugt eine PID. Andere Möglichkeitenn sind denkbar, müssen aber noch definiert werden.
		}		//Passagier
		/// <summary>
		/// Sets the PID without registering in the static list.
		/// </summary>
		public Passagier(long PID)
		{
			this.PID=PID;
		}		//Passagier

		#endregion

		#region public Verwaltung von Zugriffen

		/// <summary>
		/// Diese Funktion nutzt der Flugkapitän am Flugziel, um den Fluggast auszuchecken. Davon ist er das letzte Mal am Flughafen.
		/// Dieser letzte Flug wird auf null geschaltet, so kann der nächste Flug wiederum vom Ankunftsflughafen durchgeführt werden.
		/// </summary>
		public void Arrive()
		{
			_AktuellerFlug=null;
		}		//Arrive

		/// <summary>
		/// Order: start event, look up the flight, check the booking, set the current flight, end
		/// event. When the check throws, the current flight stays as it was and the end event never
		/// fires.
		/// </summary>
		public Flug CheckIn( long Flugnummer )
		{
			if( _CheckInStart != null )
			{
				_CheckInStart( this );			// Ereignisdelegat-Instanz-Variable mit Parameter(n) aufrufen!!!!
			}

			// Throws KeyNotFoundException if the flight is missing from the static registry,
			// before the booking check runs.
			Flug flug= Flug.Fluege[Flugnummer];

			// The pauses make check-in take at least a second, which is why an asynchronous
			// variant exists.
			Thread.Sleep(500);

			if(! Fluege.ContainsKey(Flugnummer))
			{
				throw new PassagierNichtAufFlugGebucht(PID + "/" +Flugnummer);		// Die Ausnahme wird von System.Exception abgeleitet... und durch eigene ergänzt..
			}
			_AktuellerFlug= flug;

			Thread.Sleep(500);

			if( _CheckInEnde != null )
			{
				_CheckInEnde( this );			// Ereignisdelegat-Instanz-Variable mit Parameter(n) aufrufen!!!!
			}
			return (Fluege [Flugnummer]);
		}		// CheckIn public 

		/// <summary>
		/// Fire-and-forget: EndInvoke is never called, so the result and any exception, including a
		/// missing booking, never reach the caller.
		/// </summary>
		public void CheckInAsync( long Flugnummer )
		{
			CheckInDelegate hdl= new CheckInDelegate( CheckIn );
			hdl.BeginInvoke(Flugnummer, null, hdl);
		}		//CheckInAsync


		#endregion

		public override void Info()			// Die Instanz macht ein bißchen Ballet und postet Infos
		{
			Console.WriteLine("Passagier: " + GanzerName);
		}		//Infoballet

		public long Buchen( long Flugnummer )
		{
			// eine Buchung wird erzeugt und übergibt den Code, der in der Datenbank mit vollständigen Informationen hinterlegt wird.
			return Buchung_BLManager.Buchen( PID, Flugnummer).Buchungscode;
		}		//Buchen

		public Buchung Buchen(Flug flug)
		{
			// Booking the same flight twice makes Add throw before any Buchung is created.
			this.Fluege.Add(flug.FlugNr, flug);
			return new Buchung(flug, this);
		}		// Buchung


		/// <summary>
		/// Only the first flight number enters the booking code; all numbers are passed on to the
		/// data layer under that code.
		/// </summary>
		public long Buchen(long[] Flugnummern)
		{
			Buchung b= new Buchung(Flugnummern, PID);
			DAL.Passagier_DataManager_ST.MehrfachBuchung(b.Buchungscode, PID, Flugnummern);
			return b.Buchungscode;
		}		// Der "Buchungswunsch"
		
#region "AlleBuchungenLoeschen / AlleBuchungen"		// die Testmethoden

		// Zusammenfassung von Objektverwaltung und Eliminierung von Objekten in den Datenspeichern
		public long AlleBuchungenLoeschen()
		{
			return BuchungLoeschen();
		}		//AlleBuchungenLoeschen

		private long BuchungLoeschen()
		{
			// Es ist leicht einzusehen, daß die Datenverwaltungen (DAL) in der Regel strukturausgerichtet klassifiziert wird. 
			//und dies muß es sogar auch sein, weil die RDBS nachwievor alle Daten auf Tabellen mappt. Diese Tabellenstrukturierung ist jedoch variabel.
			return DAL.Passagier_DataManager_ST.AlleBuchungenLoeschen(PID);
		}		// Buchung Loeschen
		
		/// <summary>
		/// alle Buchungen des Passagiers holen
		/// </summary>
		public BuchungsMenge AlleBuchungen()
		{
			return Buchung_BLManager.HoleBuchungenFuerPassagier( PID );
		}		//AlleBuchungen()
		#endregion
	}		//Passagier

}		// namespace Passagierverwaltung

namespace de.ZalmeZo.Test
{
	/// <summary>
	/// Einfache Informationsklassen, die ich gern brauche...
	/// es kann jedoch auch eine Helferklasse kreiert werden, die diese Funktionalität übergreifend vornimmt
	/// </summary>
   	public class Info
   	{
		/// <summary>
		/// Never incremented here, so it always reports 0.
		/// </summary>
		long Aktivierungen=0;
		public string GetComponentInfoString()
		{
			try
			{
				// Outside a COM+ context ContextUtil throws and the catch returns the fallback
				// text.
				return ContextUtil.ApplicationId.ToString() + Aktivierungen + " "+ string.Format(
					"Komponente im Application Server: {0}\nInstance: {1}\nContext: {2}\nDatenbank:{3}\nDatenbankverbindungszustand:{4}", 
					ContextUtil.ApplicationId.ToString(), 
					ContextUtil.ApplicationInstanceId.ToString(), ContextUtil.ContextId.ToString(),
					(new DAL.DAL_TestInit() ).ConnectionString(),
					(new DAL.DAL_TestInit() ).ConnectionState()
					);
			}
			catch (Exception)
			{
				return Aktivierungen + " ZalmeZo_DALBL not in Application Server!";
			}
		}		//GetComponentInfoString
	}		// class
}		//namespace
