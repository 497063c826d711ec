using System;
using de.ZalmeZo;
using de.ZalmeZo.PassagierSystem;

namespace Buchungsbeispiel
{
	/// <summary>
	/// The booking window's path through the business layer: fill the database, find a
	/// passenger, book two flights, list the bookings, cancel one and list again.
	/// </summary>
	class Program
	{
		static void Main()
		{
			de.ZalmeZo.Test.InitDatabase.Init();

			long pid = Passagier_BLManager.HolePassagierNummer("Angela Merkel");
			Passagier passagier = Passagier_BLManager.HolePassagier(pid);
			Console.WriteLine("Passagier " + pid + ": " + passagier.GanzerName);

			Buchung hin = Buchung_BLManager.Buchen(pid, FlugBLManager.HoleAlle("Berlin", "Rom")[0].FlugNr);
			Buchung zurueck = Buchung_BLManager.Buchen(pid, FlugBLManager.HoleAlle("Rom", "Berlin")[0].FlugNr);
			Console.WriteLine(hin.DetailInfo);
			Console.WriteLine(zurueck.DetailInfo);

			Console.WriteLine("Buchungen:\n" + Buchung_BLManager.HoleBuchungenFuerPassagier(pid));
			Console.WriteLine("Storniert: " + Buchung_BLManager.BuchungenLoeschen(hin.Buchungscode));
			Console.WriteLine("Buchungen:\n" + Buchung_BLManager.HoleBuchungenFuerPassagier(pid));
			Console.WriteLine("Freie Plätze Rom -> Berlin: " + FlugBLManager.HoleFlug(zurueck.FlugNr).FreiePlaetze);
		}
	}
}
