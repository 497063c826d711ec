/*
 * Runs booking scenarios on the test database from MitTestDatenbank. The tests create passengers
 * and book single flights and groups of flights, then list and cancel the bookings. They also
 * check the errors raised for an unknown flight, a full flight and a second booking of the same
 * flight. Results are checked through the business managers and through the free seats of each
 * flight, which start at 250 and drop by one per booking. The last two tests call
 * Passagier_DataManager and the COM+ class Passagier_DataManager_SWC directly, and use Mitschrift
 * to catch the log lines that show each booking ran in a transaction.
 */
using System;
using System.Collections.Generic;
using System.EnterpriseServices;
using System.Linq;
using de.ZalmeZo;
using de.ZalmeZo.DAL;
using de.ZalmeZo.PassagierSystem;
using de.ZentaVia.DALUtil;
using Xunit;

namespace BrivaTo.Tests
{
	public class BuchungTests : MitTestDatenbank
	{
		[Fact]
		public void Passagiere_anlegen_finden_und_zaehlen()
		{
			int vorher = Passagier_BLManager.AnzahlPassagiere();
			// The Kundenstatus date carries a time of day, so the check further down proves the
			// time is stored as well as the date.
			Passagier_BLManager.NeuerPassagier(5001, "Erika", "Mustermann", "DE", 2, new DateTime(2026, 7, 1, 13, 45, 0));
			Assert.Equal(vorher + 1, Passagier_BLManager.AnzahlPassagiere());
			Assert.Equal(vorher + 1, Passagier_BLManager.HoleAlle().Count);

			long nr = Passagier_BLManager.HolePassagierNummer("Erika", "Mustermann");
			// The one-string lookup takes first and last name joined by a space and must find the
			// same number.
			Assert.Equal(nr, Passagier_BLManager.HolePassagierNummer("Erika Mustermann"));
			Passagier p = Passagier_BLManager.HolePassagier(nr);
			Assert.Equal("Erika Mustermann", p.GanzerName);
			Assert.Equal("5001", p.PersonalausweisNr);
			Assert.Equal(nr, p.PID);
			Assert.Equal(new DateTime(2026, 7, 1, 13, 45, 0),
				Passagier_DataManager_ST.HolePassagier(nr)["PS_KundenstatusSeit"]);
			// An unknown name yields 0 rather than an exception.
			Assert.Equal(0, Passagier_BLManager.HolePassagierNummer("Nie", "Gesehen"));
		}

		[Fact]
		public void Buchen_auflisten_und_stornieren()
		{
			long pid = MaxMueller;
			Buchung einzeln = Buchung_BLManager.Buchen(pid, 101);
			// Example: flight 101 and pid 42 give "101" + "0000000042", that is 1010000000042. The
			// code is the flight number followed by the pid padded to ten digits.
			Assert.Equal(Convert.ToInt64("101" + pid.ToString("0000000000")), einzeln.Buchungscode);
			Assert.Equal(249, FreiePlaetze(101));

			// Booking several flights returns one code for the whole group; HoleBuchungen and
			// BuchungenLoeschen take that code.
			long code = Buchung_BLManager.Buchen(new long[] { 102, 103 }, pid);
			Assert.Equal(249, FreiePlaetze(103));
			Assert.Equal(3, Buchung_BLManager.HoleBuchungenFuerPassagier(pid).Count);
			Assert.Equal(new[] { "München", "Hamburg" }, Buchung_BLManager.HoleBuchungen(code).Select(b => b.Zielort));
			Assert.Equal(3, Buchung_BLManager.AnzahlBuchungen());

			// Cancelling by the group code removes both of its bookings and leaves the single
			// booking on 101.
			Assert.Equal(2, Buchung_BLManager.BuchungenLoeschen(code));
			Assert.Equal(einzeln.Buchungscode, Assert.Single(Buchung_BLManager.HoleBuchungenFuerPassagier(pid)).Buchungscode);

			Buchung_BLManager.Buchen(FlugBLManager.HoleFlug(104), Passagier_BLManager.HolePassagier(pid));
			// Two bookings are removed: the one on 101 and the one just made on 104.
			Assert.Equal(2, Buchung_BLManager.AlleBuchungenLoeschenFuerPassagier(pid));
			Assert.Equal(0, Buchung_BLManager.AnzahlBuchungen());
		}

		[Fact]
		public void Passagier_bucht_und_storniert_selbst()
		{
			Passagier p = Passagier_BLManager.HolePassagier(MaxMueller);
			long code = p.Buchen(105);
			p.Buchen(new long[] { 106, 107 });
			BuchungsMenge buchungen = p.AlleBuchungen();
			Assert.Equal(new long[] { 105, 106, 107 }, buchungen.Select(b => b.FlugNr).OrderBy(n => n));
			// ToString writes each booking as its code, a colon, "von X nach Y" and a newline;
			// flight 105 goes from Berlin to Rom.
			Assert.Contains(code + ": von Berlin nach Rom\n", buchungen.ToString());

			Assert.Equal(3, p.AlleBuchungenLoeschen());
			Assert.Equal("keine", p.AlleBuchungen().ToString());
		}

		[Fact]
		public void Fehlgeschlagene_Buchungen_melden_ihren_Fehler()
		{
			long pid = MaxMueller;
			// The three-argument Buchung raises an ApplicationException that names the unknown
			// flight.
			var unbekannt = Assert.Throws<ApplicationException>(() => new Passagier_DataManager_ST().Buchung(1, pid, 9999));
			Assert.Equal("Flug nicht vorhanden: 9999", unbekannt.Message);
			Assert.Throws<ApplicationException>(() => new Passagier_DataManager_ST().Buchung(pid, 9999));
			// After the failed booking, no System.Transactions transaction is left open on this
			// thread.
			Assert.Null(System.Transactions.Transaction.Current);
			Assert.ThrowsAny<Exception>(() => Buchung_BLManager.Buchen(pid, 9999));

			// Sets flight 110 to no free seats directly in the table, so the next booking finds it
			// full.
			DBUtil.Execute("update Fl_Fluege set FL_FreiePlaetze = 0 where Fl_FlugNr = 110");
			var voll = Assert.Throws<ApplicationException>(() => Buchung_BLManager.Buchen(pid, 110));
			Assert.Equal("Keine Plätze vorhanden für Flug 110", voll.Message);

			Buchung_BLManager.Buchen(pid, 111);
			var doppelt = Assert.Throws<ApplicationException>(() => Buchung_BLManager.Buchen(pid, 111));
			// A second booking of the same flight fails here, unlike Passagier_DataManager below,
			// where it replaces the older booking.
			Assert.Equal("Fehler beim Buchen für Flug 111", doppelt.Message);
			// As after other failing calls in these tests, the shared connection is closed before
			// the next query.
			DBUtil.GetConnection().Close();
			Assert.Equal(1, Buchung_BLManager.AnzahlBuchungen());
		}

		[Fact]
		public void Passagier_DataManager_bucht_ersetzt_und_loescht()
		{
			// This Insert takes no free-seat count, and the new flight starts with 0 free seats,
			// so the test sets 20 by hand.
			Passagier_DataManager.Insert("Bremen", "Juist", true, 20, new DateTime(2026, 1, 1), 950);
			try
			{
				Assert.Equal(0, FreiePlaetze(950));
				Assert.True(new Flug(DBUtil.GetDataRow("select * from Fl_Fluege where Fl_FlugNr = 950")).Nichtraucherflug);
				DBUtil.Execute("update Fl_Fluege set FL_FreiePlaetze = 20 where Fl_FlugNr = 950");

				Passagier_DataManager.Anlegen(5002, "Otto", "Normal", "AT", 1, new DateTime(2026, 2, 3));
				long pid = Passagier_DataManager.HolePassagierNummer("Otto", "Normal");
				var dm = new Passagier_DataManager();
				Assert.StartsWith("950", dm.Buchung(pid, 950).ToString());
				Assert.Equal(19, FreiePlaetze(950));
				// Booking the same flight again replaces the older booking.
				dm.Buchung(pid, 950);
				dm.MehrfachBuchung(pid, new long[] { 120, 121 });

				var fluege = new List<long>();
				using (var dr = dm.AlleBuchungen(pid))
					while (dr.Read()) fluege.Add(Convert.ToInt64(dr["GF_FL_FlugNr"]));
				Assert.Equal(new long[] { 120, 121, 950 }, fluege.OrderBy(n => n));
				// Still 19: replacing the booking did not take a second seat.
				Assert.Equal(19, FreiePlaetze(950));
				Assert.Equal(3, dm.AlleBuchungenLoeschen(pid));
			}
			finally
			{
				// Deletes the added flight even when an assert fails, so the table keeps the 240
				// flights the other tests count on.
				FlugBLManager.LoescheFlug(new Flug { FlugNr = 950 });
			}
		}

		[Fact]
		public void Passagier_DataManager_SWC_bucht_im_COM_Plus_Kontext()
		{
			long pid = MaxMueller;
			var dm = new Passagier_DataManager_SWC();
			using (var mitschrift = new Mitschrift())
			{
				// 249 is the flight's free seats after this one booking.
				Assert.Equal(249, dm.Buchung(pid, 122));
				Assert.Contains(mitschrift.Zeilen, z => z.Contains("FL_Flugnr=122 in Transaktion "));
			}
			// Once the call returns, the caller's COM+ context is not in a transaction, and the
			// failed call below leaves none open either.
			Assert.False(ContextUtil.IsInTransaction);

			Assert.Throws<ApplicationException>(() => dm.Buchung(pid, 9999));
			Assert.False(ContextUtil.IsInTransaction);

			using (var mitschrift = new Mitschrift())
			{
				dm.MehrfachBuchung(pid, new long[] { 123 });
				Assert.Contains(mitschrift.Zeilen, z => z.Contains("FL_Flugnr=123 in Transaktion "));
			}
			Assert.False(ContextUtil.IsInTransaction);
			using (var dr = dm.AlleBuchungen(pid))
			{
				// Exactly two bookings remain, on 122 and 123; the failed booking on 9999 added
				// none.
				Assert.True(dr.Read() && dr.Read());
				Assert.False(dr.Read());
			}
			Assert.Equal(2, dm.AlleBuchungenLoeschen(pid));
		}
	}
}
