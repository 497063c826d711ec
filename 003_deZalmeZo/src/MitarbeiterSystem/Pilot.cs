using System;
using de.ZalmeZo.DAL;
using de.ZalmeZo.Fluggesellschaft;

namespace de.ZalmeZo.MitarbeiterSystem
{
	/// <summary>
	/// Soll alles Pilotenspezifische erledigen
	/// </summary>
	[Serializable]
	public class Pilot : Mitarbeiter, IPilot
	{
		#region "Members"
		[CLSCompliant(false)]
		public long _Flugstunden;		// zusätzliche Mitarbeiterdaten...
		private DateTime _FlugscheinSeit;
		private string _FlugscheinTyp;
		#endregion

		#region Properties
		/// <summary>
		/// Read-only and never assigned in this class, so it stays at the default date.
		/// </summary>
		public DateTime FlugscheinSeit						{	get { return this._FlugscheinSeit;}	}		//FlugscheinSeit

		public string FlugscheinTyp							
		{	
			get { return this._FlugscheinTyp; }	
			set { this._FlugscheinTyp = value; }	
		}		//FlugscheinTyp

		public long Flugstunden								
		{	
			get { return this._Flugstunden; }	
			set { this._Flugstunden=value; } 	
		}		//Flugstunden
		#endregion

		public Pilot()
		{
		}

		private string fluglehrer;
		public string Fluglehrer
		{
			get { return fluglehrer; }
			set { fluglehrer = value; }
		}

		public Pilot(string Name, string Vorname) : base(Name, Vorname)		// Kurznotation
		{
		}		// real simple

		/// <summary>
		/// The flight becomes the pilot's AktuellerFlug.
		/// </summary>
		public void FlugZuweisen(Flug Flug)
		{
			this.AktuellerFlug = Flug;
		}	
	}		//Pilot

}		//namespace de.ZalmeZo
