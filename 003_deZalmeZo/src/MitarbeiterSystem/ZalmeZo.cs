/*
 * Employee model: Mitarbeiter adds employee number, hire date and current flight to Person,
 * Flugbegleiter adds a long-haul flag, and WeltraumPilot implements IPilot explicitly, so its
 * members are reachable only through an IPilot reference.
 */
using System;
using de.ZalmeZo.Fluggesellschaft;

namespace de.ZalmeZo.MitarbeiterSystem
{
	/// <summary>
	/// alle Mitarbeiter: Pilot und Flugbegleiter
	/// </summary>

	[Serializable]
	public class Mitarbeiter : Person
	{
		#region "Members"
		/// <summary>
		/// No constructor here sets it, so it is 0 until assigned.
		/// </summary>
		public long MitarbeiterNr;		// primary key
		#endregion
		public DateTime Einstellungsdatum;
		/// <summary>
		/// Pilot.FlugZuweisen writes this field.
		/// </summary>
		public Flug AktuellerFlug;
		/// <summary>
		/// Name goes to Person as the last name and vorname as the first name, matching
		/// Person(Nachname, Vorname).
		/// </summary>
		public Mitarbeiter(string Name, string vorname) : base(Name, vorname)
		{
		}

		public Mitarbeiter()
		{
		}
	}		//Mitarbeiter

	internal class Flugbegleiter : Mitarbeiter
	{
		/// <summary>
		/// New attendants start as not long-haul.
		/// </summary>
		public bool Langstrecke=false;	
		public Flugbegleiter() : base()
		{
		}

	}		//Flugbegleiter

	internal class WeltraumPilot : IPilot
	{
#region IPilot Member

DateTime IPilot.FlugscheinSeit
{
	get
	{
		throw new Exception("The method or operation is not implemented.");
	}
}		//IPilot.FlugscheinSeit

string IPilot.FlugscheinTyp
{
	get
	{
		throw new Exception("The method or operation is not implemented.");
	}
	set
	{
		throw new Exception("The method or operation is not implemented.");
	}
}		//IPilot.FlugscheinTyp

long IPilot.Flugstunden
{
	get
	{
		throw new Exception("The method or operation is not implemented.");
	}
	set
	{
		throw new Exception("The method or operation is not implemented.");
	}

}		//IPilot.Flugstunden

void IPilot.FlugZuweisen(Flug Flug)
{
	throw new Exception("The method or operation is not implemented.");
}		//IPilot.FlugZuweisen

#endregion
	}		//WeltraumPilot
}		//namespace ZalmeZo
