using System;
using System.Diagnostics;
using System.EnterpriseServices;  
//csc /target:library /reference:ZalmeZo_DAL.dll *.cs

namespace de.ZalmeZo
{

	[Serializable]
	[EventTrackingEnabled(true)]
	[ObjectPooling(true, 10, 20)]
	[Description("Flug-Klasse")] 
	[Transaction(TransactionOption.Required)]


	[DebuggerDisplay("Flug Nr={FlugNr} von {AbflugOrt} nach {ZielOrt}")]
    public class Flug : MarshalByRefObject
    {
		#region "Members"
		private long flugNr;
		private string abflugOrt;
		private string zielOrt;
		private long plaetze;
		private long freiePlaetze;
		private bool nichtraucherflug;

		[CLSCompliant(true)]
		public static Fluege Fluege= new Fluege();

		[NonSerialized]
		private MitarbeiterSystem.Pilot pilot;		// kann nicht serialisiert werden, darum lassen wir es weg

		internal ObjektStatus Status= ObjektStatus.neu;
		private DateTime _Datum=DateTime.Now;	// Datum  und Uhrzeit sprechen für sich
		private int MitarbeiterNr=0;	// referenzielle Integrität, Fremdschlüssel auf Pilot
		#endregion
	
		#region "Konstruktoren, schnelle Info"

		/// <summary>
		/// Rows mapped here are not entered in the static Fluege registry, unlike the
		/// three-argument constructor.
		/// </summary>
		public Flug(System.Data.DataRow dr)
		{
			this.FlugNr=Convert.ToInt64(dr["fl_flugnr"]);
			// A DBNull column falls back to "n/a" for the places and to 0 for the seats.
			this.AbflugOrt= dr["fl_AbflugOrt"] as string ?? "n/a";
			this.ZielOrt= dr["fl_ZielOrt"] as string ?? "n/a";
			this.Plaetze= Convert.ToInt64(dr.IsNull("fl_Plaetze") ? "0" : dr["fl_Plaetze"].ToString());
			this.Nichtraucherflug= Convert.ToBoolean(dr["fl_nichtraucherflug"]);
			this.Status= ObjektStatus.alt;
		}

		public Flug() {}

		public Flug(long FlugNr, string AbflugOrt, string ZielOrt)		// Kurznotation
		{
			this.FlugNr = FlugNr;
			this.AbflugOrt = AbflugOrt;
			this.ZielOrt = ZielOrt;

			// The static registry keeps one Flug per number: a later instance with the same number
			// replaces the earlier one.
			if (Fluege.ContainsKey(this.FlugNr))
				Fluege.Remove(this.FlugNr);			// wieso kommen hier duplicate long-Schlüssel rein...???
			Fluege.Add(this.FlugNr, this);	// wir speichern die Instanz an sich
			Console.WriteLine("Flug-Objekt wurde instanziiert: " + this.FlugNr) ;
		}		//   Konstruktor Flug

		public Flug(long FlugNr, string AbflugOrt, string ZielOrt, DateTime Datum)		// Kurznotation
			: this(FlugNr, AbflugOrt, ZielOrt)
		{
			this.Datum = Datum;
		}		//   Konstruktor Flug


		/// <summary>
		/// Adding a passenger to a flight books it for that passenger and returns the same flight,
		/// so the operator changes the passenger, not the flight.
		/// </summary>
		public static Flug operator + (Flug flug, PassagierSystem.Passagier pass)		// defaultinstance(?)
		{
			pass.Buchen(flug);
			return flug;
		}

		public override string ToString()		// defaultinstance(?)
		{
			return "von " + this.AbflugOrt + " nach " + this.ZielOrt;
		}

		public void Save()						// Objekt meldet sich beim den DAL-Manager wie die meisten anderen auch
		{
			// Only objects in status alt, read from the database, are written; new ones are
			// skipped.
			if (this.Status==ObjektStatus.alt)
				FlugBLManager.SpeichereFlug(this);
		}
		#endregion
		

		#region "public Properties": FlugNr, AbflugOrt, ZielOrt and Datum
		public	long FlugNr						{	
			get { return this.flugNr;}	
			set { this.flugNr = value; }	
		}		//FlugNr

		public	string AbflugOrt						
		{	
			get { return this.abflugOrt;}	
			set { this.abflugOrt = value; }	
		}		//AbflugOrt

		public	string ZielOrt					
		{	
			get { return this.zielOrt;}	
			set { this.zielOrt = value; }	
		}		//ZielOrt

		public	long Plaetze					
		{	
			get { return this.plaetze;}	
			set { this.plaetze = value; }	
		}		//Plaetze

		public	long FreiePlaetze					
		{	
			get { return this.freiePlaetze; }	
			set { this.freiePlaetze = value; }	
		}		//FreiePlaetze

		public	bool Nichtraucherflug						
		{	
			get { return this.nichtraucherflug; }	
			set { this.nichtraucherflug = value; }	
		}		//Nichtraucherflug

		public DateTime Datum
		{
			get { return _Datum; }
			set
			{
				_Datum = value;
			}
		}		//Datum

		#endregion

		#region Beziehungen
// sukzessive Aufklappbarkeit von Variablen im Inspector einstellen
        [DebuggerBrowsable(DebuggerBrowsableState.Collapsed)]
        [DebuggerDisplay("Pilot={Pilot.GanzerName}")]			
        public MitarbeiterSystem.Pilot Pilot
        {
            get
            {
				// The pilot is loaded lazily on first access and cached; a null result is fetched
				// again on every later access.
				if (pilot==null)				// der Manager eilt zur Hilfe
					pilot= PilotBLManager.Hole(MitarbeiterNr);
				return pilot;
            }
        }		//Pilot

#endregion

    }		//Flug

}		// namespace de.ZalmeZo

namespace de.ZalmeZo.PassagierSystem
{
	[System.CLSCompliant(false)]
	public class PassagierMenge : System.Collections.Generic.List<Passagier> 
	{
	}		// class PassagierMenge

	[System.CLSCompliant(false)]
	public class Passagiere : System.Collections.Generic.SortedList<long, Passagier>
	{
		/// <summary>
		/// The next number is one past the largest key, so gaps from removals are not refilled; an
		/// empty list starts at 1.
		/// </summary>
		private long NaechstePassagierNummer()
		{
			if (Count == 0)
				return 1;
			// Keys are sorted, so the last key is the maximum.
			return Keys[Count - 1] + 1;
		}		//NaechstePassagierNummer

		/// <summary>
		/// Hides the base Add and returns the generated key, which callers store as the passenger's
		/// identity.
		/// </summary>
		public long Add(Passagier P)
		{
			long nummer= NaechstePassagierNummer();
			base.Add(nummer, P);
			return nummer;
		}		//Add
	}		// class Passagiere
}
