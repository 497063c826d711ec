/*
 * xUnit tests for an airline object model: a flight registry keyed by flight number, consecutive
 * passenger IDs, bookings made with + or Buchen, check-in events, console info output, pilot
 * assignment, and component diagnostics inside a COM+ service domain. The tests share static state
 * (Flug.Fluege, Passagier.Passagiere and the static check-in events), so each test uses its own
 * flight numbers and removes its handlers in finally.
 */
using System;
using System.Collections.Generic;
using System.EnterpriseServices;
using System.IO;
using System.Threading;
using de.ZalmeZo;
using de.ZalmeZo.MitarbeiterSystem;
using de.ZalmeZo.PassagierSystem;
using de.ZentaVia.DALUtil;
using Xunit;

namespace BrivaTo.Tests
{
	public class ObjektmodellTests
	{
		[Fact]
		public void Flugregister_und_Passagiernummern()
		{
			Flug erster = new Flug(7001, "Berlin", "Rom");
			Assert.Same(erster, Flug.Fluege[7001]);
			// A second Flug with the same number replaces the first one in the static registry.
			Flug zweiter = new Flug(7001, "Berlin", "Prag", new DateTime(2026, 1, 1));
			Assert.Same(zweiter, Flug.Fluege[7001]);

			Passagier p1 = new Passagier("Mustermann", "Max");
			Passagier p2 = new Passagier("Muster", "Moritz");
			Assert.Equal(p1.PID + 1, p2.PID);
			Assert.Same(p2, Passagier.Passagiere[p2.PID]);
		}

		[Fact]
		public void Flug_plus_Passagier_bucht_im_Speicher()
		{
			Flug flug = new Flug(7002, "Berlin", "Rom", new DateTime(2026, 8, 1, 10, 0, 0));
			Passagier p = new Passagier(42);
			// The + operator books the passenger and returns the same flight, so booking it again
			// through Buchen must throw.
			Assert.Same(flug, flug + p);
			Assert.Same(flug, p.Fluege[7002]);
			Assert.Throws<ArgumentException>(() => p.Buchen(flug));

			Buchung buchung = new Buchung(flug, p);
			// The expected code is the flight number followed by the passenger ID padded to ten
			// digits: 7002 * 10^10 + 42 = 70020000000042.
			Assert.Equal(70020000000042, buchung.Buchungscode);
			Assert.Equal("Gebucht ist der Flug 7002 am " + flug.Datum + " von Berlin nach Rom über 1 Teilstrecken mit Buchungscode 70020000000042!",
				buchung.DetailInfo);
			// Each booking is written as its code, a colon and the route, ending with "\n".
			Assert.Equal("70020000000042: von Berlin nach Rom\n", new BuchungsMenge { buchung }.ToString());
			// Flight 1001 with passenger 2345 and flight 100 with passenger 12345 are two bookings.
			Assert.NotEqual(new Buchung(new Flug { FlugNr = 1001 }, new Passagier(2345)).Buchungscode,
				new Buchung(new Flug { FlugNr = 100 }, new Passagier(12345)).Buchungscode);
			// An empty set prints "keine" instead of an empty string.
			Assert.Equal("keine", new BuchungsMenge().ToString());
		}

		[Fact]
		public void CheckIn_meldet_Start_und_Ende_und_verweigert_ungebuchte_Fluege()
		{
			Flug flug = new Flug(7003, "Berlin", "Prag");
			Flug anderer = new Flug(7004, "Berlin", "Wien");
			Passagier p = new Passagier(43);
			p.Buchen(flug);
			var ereignisse = new List<string>();
			var fertig = new ManualResetEventSlim();
			// The events are static, so the handlers ignore every passenger except p.
			Passagier.CheckInStartHandler start = x => { if (x == p) ereignisse.Add("Start"); };
			Passagier.CheckInEndeHandler ende = x => { if (x == p) { ereignisse.Add("Ende"); fertig.Set(); } };
			Passagier.CheckInStart += start;
			Passagier.CheckInEnde += ende;
			try
			{
				Assert.Same(flug, p.CheckIn(7003));
				Assert.Equal(new[] { "Start", "Ende" }, ereignisse);
				Assert.Same(flug, p.AktuellerFlug);
				p.Arrive();
				Assert.Null(p.AktuellerFlug);

				ereignisse.Clear();
				// For an unbooked flight, Start is still raised, but Ende is not and AktuellerFlug
				// stays null.
				Assert.Throws<PassagierNichtAufFlugGebucht>(() => p.CheckIn(7004));
				Assert.Equal(new[] { "Start" }, ereignisse);
				Assert.Null(p.AktuellerFlug);

				// Arrive clears the current flight first, so the check at the end can only pass
				// through the async check-in.
				p.Arrive();
				fertig.Reset();
				p.CheckInAsync(7003);
				// Waits up to ten seconds for Ende from the async path; on timeout Wait returns
				// false and the test fails.
				Assert.True(fertig.Wait(10000));
				Assert.Same(flug, p.AktuellerFlug);
			}
			finally
			{
				Passagier.CheckInStart -= start;
				Passagier.CheckInEnde -= ende;
			}
		}

		[Fact]
		public void Person_Name_Alter_und_Info()
		{
			// Thirty years back lands about two days past the thirtieth birthday, because only
			// seven or eight leap days fall in that span, so Alter is 30.
			Person person = new Person("Mustermann", "Erika") { Geburtsdatum = DateTime.Now.AddDays(-(30 * 365 + 10)) };
			Assert.Equal("Erika Mustermann", person.GanzerName);
			Assert.Equal(30, person.Alter);

			var ausgabe = new StringWriter();
			TextWriter vorher = Console.Out;
			// Console output is captured to check Info and is restored in finally, even if Info
			// throws.
			Console.SetOut(ausgabe);
			try
			{
				person.Info();
				new Passagier(44) { Vorname = "Max", Nachname = "Muster" }.Info();
			}
			finally
			{
				Console.SetOut(vorher);
			}
			Assert.Equal("Person: Erika Mustermann" + Environment.NewLine + "Passagier: Max Muster" + Environment.NewLine, ausgabe.ToString());
		}

		[Fact]
		public void Pilot_bekommt_einen_Flug_zugewiesen()
		{
			Pilot pilot = new Pilot("Kirk", "James");
			Flug flug = new Flug(7005, "Berlin", "Paris");
			pilot.FlugZuweisen(flug);
			Assert.Same(flug, pilot.AktuellerFlug);
			Assert.Equal("James Kirk", pilot.GanzerName);
			// Assigning the flight to the pilot does not set the flight's Pilot back.
			Assert.Null(flug.Pilot);
		}

		[Fact]
		public void Diagnose_Ping_Speicherzaehlung_und_Komponenteninfo()
		{
			FlugBLManager manager = new FlugBLManager();
			Assert.True(manager.Ping());
			Assert.Contains("deZalmeZo, Version=", manager.FlugListe);
			int imSpeicher = manager.Count_RAM();
			new Flug(7006, "Berlin", "Madrid");
			Assert.Equal(imSpeicher + 1, manager.Count_RAM());

			var info = new de.ZalmeZo.Test.Info();
			Assert.Equal("0 ZalmeZo_DALBL not in Application Server!", info.GetComponentInfoString());
			// Outside a service domain no context exists; with a required transaction, the info
			// reports the connection string and a closed connection.
			ServiceDomain.Enter(new ServiceConfig { Transaction = TransactionOption.Required });
			try
			{
				string imKontext = info.GetComponentInfoString();
				Assert.Contains("Datenbank:" + DBConfig.CurrentConnString, imKontext);
				Assert.Contains("Datenbankverbindungszustand:Closed", imKontext);
			}
			finally
			{
				ServiceDomain.Leave();
			}
		}
	}
}
