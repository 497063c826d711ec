using System;
using de.ZalmeZo.MitarbeiterSystem;

namespace de.ZalmeZo
{
	// Serializable... für Remoting usw.
	/// <summary>
	/// Für Mitarbeiter und Passagiere
	/// </summary>
	[Serializable]
	public class Person
	{
		#region "Members"
		private string _PersonalausweisNr;											
		private string _Vorname, _Nachname;
		private DateTime _Geburtsdatum;
		#endregion

		#region Properties		
		public string PersonalausweisNr						
		{	
			get { return this._PersonalausweisNr;}	
			set { this._PersonalausweisNr = value; }	
		}		//Personalausweisnummer

		public string Vorname								
		{	
			get { return this._Vorname; }	
			set { this._Vorname = value; }	
		}		//Vorname

		public string Nachname								
		{	
			get { return this._Nachname; }	
			set { this._Nachname = value; }	
		}		//Nachname

		public DateTime Geburtsdatum								
		{	
			get { return this._Geburtsdatum; }	
			set { this._Geburtsdatum=value; }	
		}		//Geburtsdatum

		/// <summary>
		/// A missing part shows as empty text around the single space.
		/// </summary>
		public	string GanzerName
		{
			get { return Vorname + " " + Nachname; }
		}

		public int Alter
		{
			// Years are whole 365-day blocks, so leap days are ignored and the result can be a day
			// off near a birthday; an unset birth date gives the age since year 1.
			get 
			{
				TimeSpan td = System.DateTime.Now - Geburtsdatum;
                return td.Days / 365;
			}
		}		//Alter
		#endregion

		#region Konstruktoren
		public Person()
		{
		}		//Person

		/// <summary>
		/// Argument order is last name first, the reverse of the property order.
		/// </summary>
		public Person(string Nachname, string Vorname)
		{
			this.Vorname=Vorname;
			this.Nachname=Nachname;
		}		//Person
		#endregion

		/// <summary>
		/// Keine Abstrakte Klasse, in C++ gab es jedoch die Virtuellen Funktionsgruppen, die auch noch implementiert werden könnten.
		/// </summary>
		public virtual void Info()
		{
			Console.WriteLine("Person: " + GanzerName);
		}		//Info

	}		//Person 
}		//namespace ZalmeZo
