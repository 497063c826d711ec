/*
 * Pairs a chief with an assistant, both Mitarbeiter subtypes, in one serializable object. The
 * three closed subclasses fix the pair types; they declare no constructor, so they only get the
 * parameterless base one and both fields stay null.
 */
using System;
using System.EnterpriseServices;

namespace de.ZalmeZo.MitarbeiterSystem
{
	/// <summary>
	/// Zusammenfassung für Mitarbeiterzuordnung.
	/// </summary>
	[System.CLSCompliant(false)]
	[Serializable]
	public class Mitarbeiterzuordnung<ChefTyp, AssistentTyp> 
		where ChefTyp : Mitarbeiter
		where AssistentTyp : Mitarbeiter
	{
		private ChefTyp Chef;
		private AssistentTyp Assi;

		/// <summary>
		/// Only this constructor fills the pair; neither field can be read or changed afterwards.
		/// </summary>
		public Mitarbeiterzuordnung( ChefTyp Chef, AssistentTyp Assi)
		{
			this.Chef = Chef;
			this.Assi = Assi;
		}

		public Mitarbeiterzuordnung()
		{
		}
	}		// public class Mitarbeiterzuordnung


	class Mitarbeiterzuordnung_Pilot_Pilot : Mitarbeiterzuordnung<Pilot, Pilot>
	{}

	class Mitarbeiterzuordnung_Pilot_Flugbegleiter : Mitarbeiterzuordnung<Pilot, Flugbegleiter>
	{}

	class Mitarbeiterzuordnung_Mitarbeiter_Mitarbeiter : Mitarbeiterzuordnung<Mitarbeiter, Mitarbeiter>
	{}
}
