using System;
using System.EnterpriseServices;

namespace de.ZalmeZo.PassagierSystem
{
	/// <summary>
	/// Buchung: Ein Flug kann mehrmals gebucht worden sein, es wird für jede Buchung ein neuer Buchungscode im Datenbestand generiert.
	/// </summary>
	[Serializable]
	public class Buchung
	{
		#region "Members"

		private long buchungscode=0;										
		private string klasse="M";	

		#endregion

		public Buchung( long FlugNr, long PassagierNummer )		// übernehmen wir die beiden relevanten Argumente
		{	
			// zwei Checkups auf Existenz
			this.Fluege.Add( FlugBLManager.HoleFlug(FlugNr) );	
			this.Passagier= Passagier_BLManager.HolePassagier(PassagierNummer);
			// Runs last, so the code is built from the arguments even if a lookup above returned
			// nothing.
			GeneriereBuchungscode(FlugNr, PassagierNummer);			// der Buchungscode ist nicht änderbar sondern besteht aus den Argumenten	
		}		//Buchung

		public Buchung( Flug Flug, Passagier Passagier )		// übernehmen wir die beiden relevanten Argumente
		{	
			this.Fluege.Add( Flug );	
			this.Passagier= Passagier;
			// Reads Flug.FlugNr and Passagier.PID, so neither argument may be null.
			GeneriereBuchungscode(Flug.FlugNr, Passagier.PID);			// der Buchungscode ist nicht änderbar sondern besteht aus den Argumenten	
		}		//Buchung

		/// <summary>
		/// Only the first flight number is used; FlugNr must hold at least one element or indexing
		/// throws.
		/// </summary>
		public Buchung (long[] FlugNr, long PassagierNummer) : this(FlugNr[0],PassagierNummer)
		{
		}
		private void GeneriereBuchungscode( long FlugNr, long PassagierNummer )
		{
			// The code is the flight number padded to at least three digits followed by the
			// passenger number padded to ten, the width of any passenger id, read as one number:
			// flight 12 and passenger 345 give "012"+"0000000345", so 120000000345. The fixed
			// width keeps the codes of two flight/passenger pairs apart.
			Buchungscode= Convert.ToInt64( FlugNr.ToString("000") + PassagierNummer.ToString("0000000000"));	
		}		//GenerieBuchungscode

		#region public Properties

		public long Buchungscode
		{
			get { return buchungscode; }
			set { buchungscode = value;}
		}		//Buchungscode

		public string Klasse													
		{
			get { return klasse; }
			set { klasse = value; }
		}		//Klasse


		#endregion

		#region Readonly
		public string Abflugort
		{
			// Start, date and flight number come from the first leg and the destination from the
			// last, so Fluege must not be empty.
			get { return this.Fluege[0].AbflugOrt; }
		}

		public string Zielort
		{
			get { return this.Fluege[this.Fluege.Count-1].ZielOrt; }
		}

		public DateTime Datum
		{
			get { return this.Fluege[0].Datum; }
		}

		public long FlugNr
		{
			get { return this.Fluege[0].FlugNr; }
		}

		public int Teilstrecken
		{
			get { return this.Fluege.Count; }
		}

		public string DetailInfo
		{
			get 
			{
				return String.Format("Gebucht ist der Flug {0} am {1} von {2} nach {3} über {4} Teilstrecken mit Buchungscode {5}!", 
					this.FlugNr, this.Datum, this.Abflugort, this.Zielort, this.Teilstrecken, this.Buchungscode);
			}
		}
		#endregion


		#region zugeordnete Objekte

		public 	FlugMenge Fluege =new FlugMenge();
		public 	Passagier Passagier= null;					// Passagierdaten


		#endregion
	}
}
