using System.Collections.Generic;

namespace de.ZalmeZo.PassagierSystem
{

	/// <summary>
	/// alle von einem Passagier gebuchten Flüge, situationsbedingt wird es wohl
	/// unterschiedliche Ausführungen geben
	/// </summary>
	[System.CLSCompliant(false)]
	public class BuchungsMenge : List<Buchung>
	{
		/// <summary>
		/// ein Buchungscode und Flugdaten
		/// </summary>
		public override string ToString()
		{
			// An empty list renders as "keine" instead of an empty string.
			if (Count == 0) return "keine";
			string sBuchungen= "";
			foreach( Buchung b in this) // jetzt vereinfachtes C#-Konstrukt für foreach
				sBuchungen+= b.Buchungscode + ": von " + b.Abflugort + " nach " + b.Zielort + "\n";
			return sBuchungen;
		}		//toString
	}		//class BuchungsMenge
}		//namespace de.ZalmeZo.PassagierSystem
