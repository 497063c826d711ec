/*
 * Checks the flight classes against the 240 seeded flights. The tests cover queries and counts
 * through FlugBLManager, FlughaefenBLManager, FlugBLManager_DataSet and the obsolete Fluege, as
 * well as paged and sorted lists. They also check that a sort value other than a column name is
 * rejected, and they test changes and deletes on an added flight, Flug.Save, and page-by-page
 * enumeration with FlugMengePaging. Tests that add or delete flights restore the table in finally
 * blocks, because the other tests count on exactly 240 flights.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using de.ZalmeZo;
using de.ZalmeZo.DAL;
using de.ZentaVia.DALUtil;
using Xunit;

namespace BrivaTo.Tests
{
	public class FlugTests : MitTestDatenbank
	{
		[Fact]
		public void Fluege_abfragen_und_zaehlen()
		{
			Assert.Equal(240, FlugBLManager.HoleAlle().Count);
			Assert.All(FlugBLManager.HoleAlle("Berlin"), f => Assert.Equal("Berlin", f.AbflugOrt));
			Assert.Equal(15, FlugBLManager.HoleAlle("Berlin").Count);
			Assert.Equal(105, Assert.Single(FlugBLManager.HoleAlle("Berlin", "Rom")).FlugNr);

			Flug flug = FlugBLManager.HoleFlug(101);
			Assert.Equal("Berlin", flug.AbflugOrt);
			Assert.Equal("Frankfurt", flug.ZielOrt);
			Assert.Equal(250, flug.FreiePlaetze);
			// Flight 0 does not exist, and HoleFlug returns null for it, whereas
			// Flug_DataManager.GetFlug throws on an unknown number.
			Assert.Null(FlugBLManager.HoleFlug(0));

			Assert.Equal(240, FlugBLManager.AnzFluege());
			Assert.Equal(15, new FlugBLManager().Count("Rom"));

			string[] orte = FlugBLManager.Abflugorte();
			Assert.Equal(16, orte.Length);
			Assert.Equal(orte.OrderBy(o => o).ToArray(), orte);
			Assert.Equal(orte, FlughaefenBLManager.Abflughaefen());
			Assert.Equal(16, FlugBLManager.Abflugorte_DS().Tables[0].Rows.Count);

			string[] ziele = FlughaefenBLManager.Ziele_Fuer_Abflugort("Berlin");
			Assert.Equal(15, ziele.Distinct().Count());
			// The destinations from Berlin never include Berlin itself: 15 distinct cities.
			Assert.DoesNotContain("Berlin", ziele);
			Assert.Equal(ziele, FlugBLManager.Ziele_Fuer_Abflugort("Berlin"));

			Assert.Equal(240, FlugBLManager_DataSet.AlleFluege_DS().Tables[0].Rows.Count);
			Assert.Equal(15, FlugBLManager_DataSet.AlleFluege_DS("Rom").Tables[0].Rows.Count);
#pragma warning disable 618
			Assert.Equal(240, Fluege.Alle().Count);
			Assert.Equal(orte, Fluege.Abflugorte());
#pragma warning restore 618
		}

		[Fact]
		public void Fluege_seitenweise_und_sortiert()
		{
			FlugMenge alle = FlugBLManager.HoleAlle();
			// Here the first number is the page size and the second the start position counted
			// from 1. So (10, 11) gives positions 11 to 20, which equals Skip(10).Take(10).
			Assert.Equal(alle.Skip(10).Take(10).Select(f => f.FlugNr), FlugBLManager.HoleAlle(10, 11).Select(f => f.FlugNr));
			// A size of -1 returns every flight.
			Assert.Equal(240, FlugBLManager.HoleAlle(-1, 0).Count);
			// The DataSet call keeps Flug_DataManager's window instead: 1 to 11 means positions 1
			// to 10.
			Assert.Equal(10, FlugBLManager_DataSet.AlleFluege_DS(1, 11).Tables[0].Rows.Count);

			// The expected order uses ordinal comparison, which must match how the database sorts
			// these destination names.
			List<string> nachZiel = FlugBLManager.HoleAlle("Berlin").Select(f => f.ZielOrt).OrderBy(z => z, StringComparer.Ordinal).ToList();
			Assert.Equal(nachZiel.Take(5), FlugBLManager.HoleAlle("Berlin", "Fl_Zielort", 5, 1).Select(f => f.ZielOrt));
			Assert.Equal(nachZiel.Skip(5).Take(5), FlugBLManager.HoleAlle("Berlin", "Fl_Zielort", 5, 6).Select(f => f.ZielOrt));
			Assert.Equal(nachZiel, FlugBLManager.HoleAlle("Berlin", "Fl_Zielort", -1, 0).Select(f => f.ZielOrt));

			// Without Sortierung, paged or not, the flights come in flight-number order.
			Assert.Equal(new long[] { 101, 102, 103, 104, 105 }, FlugBLManager.HoleAlle("Berlin", 5, 1).Select(f => f.FlugNr));
			// An empty Sortierung falls back to flight number, so the first Berlin flight is 101.
			Assert.Equal(101, FlugBLManager.HoleAlle("Berlin", "", -1, 0)[0].FlugNr);
		}

		[Fact]
		public void Sortierung_ist_nur_ein_Spaltenname()
		{
			// The sort value with a statement appended makes the whole call throw. The flight
			// count afterwards shows that the delete never ran.
			Assert.ThrowsAny<Exception>(() => FlugBLManager.HoleAlle("Berlin", "Fl_Zielort; delete from Fl_Fluege", 5, 1));
			DBUtil.GetConnection().Close();
			Assert.Equal(240, FlugBLManager.AnzFluege());
		}

		[Fact]
		public void Fluege_aendern_und_loeschen()
		{
			// Flight 901 is not in the seed, and it is deleted again in finally.
			Flug_DataManager.Insert("Bremen", "Sylt", false, 50, 50, new DateTime(2026, 1, 2), new DateTime(2026, 3, 4), 901);
			try
			{
				Flug flug = FlugBLManager.HoleFlug(901);
				flug.ZielOrt = "Föhr";
				flug.Plaetze = 60;
				FlugBLManager.SpeichereFlug(flug);
				Assert.Equal("Föhr", FlugBLManager.HoleFlug(901).ZielOrt);
				Assert.Equal(60, FlugBLManager.HoleFlug(901).Plaetze);

				// This overload also sets the non-smoking flag and the setup date, which are then
				// read back straight from the row.
				FlugBLManager.SpeichereFlug("Bremen", "Amrum", 70, true, new DateTime(2026, 5, 6), 901);
				DataRow zeile = DBUtil.GetDataRow("select * from Fl_Fluege where Fl_FlugNr = 901");
				Assert.Equal("Amrum", zeile["Fl_Zielort"]);
				Assert.Equal(true, zeile["Fl_NichtraucherFlug"]);
				Assert.Equal(new DateTime(2026, 5, 6), zeile["FL_EingerichtetAm"]);

				DataSet ds = FlugBLManager_DataSet.AlleFluege_DS();
				ds.Tables[0].Select("Fl_FlugNr = 901")[0]["FL_FreiePlaetze"] = 11;
				FlugBLManager_DataSet.Update_DS(ds);
				Assert.Equal(11, FreiePlaetze(901));
			}
			finally
			{
				FlugBLManager.LoescheFlug(new Flug { FlugNr = 901 });
			}
			Assert.Equal(240, FlugBLManager.AnzFluege());
		}

		[Fact]
		public void Save_schreibt_Fluege_aus_der_Datenbank_und_keine_neuen()
		{
			Flug gelesen = FlugBLManager.HoleFlug(107);
			gelesen.ZielOrt = "Paris-Orly";
			// Save writes the change back for a flight loaded through HoleFlug.
			gelesen.Save();
			Assert.Equal("Paris-Orly", FlugBLManager.HoleFlug(107).ZielOrt);

			DataRow zeile = DBUtil.GetDataRow("select * from Fl_Fluege where Fl_FlugNr = 107");
			Flug ausZeile = new Flug(zeile);
			ausZeile.ZielOrt = "Paris";
			// A Flug built from a DataRow is saved the same way.
			ausZeile.Save();
			Assert.Equal("Paris", FlugBLManager.HoleFlug(107).ZielOrt);

			zeile["Fl_Zielort"] = DBNull.Value;
			zeile["Fl_Plaetze"] = DBNull.Value;
			Flug ohneAngaben = new Flug(zeile);
			// DBNull fields become defaults: "n/a" for the destination and 0 for the seats.
			Assert.Equal("n/a", ohneAngaben.ZielOrt);
			Assert.Equal(0, ohneAngaben.Plaetze);

			// A Flug made with this constructor is not written by Save, so flight 108 keeps its
			// destination Mailand.
			new Flug(108, "Berlin", "Nirgendwo").Save();
			Assert.Equal("Mailand", FlugBLManager.HoleFlug(108).ZielOrt);
		}

		[Fact]
		public void FlugMengePaging_liefert_jede_Seite_mit_SeitenWechsel()
		{
			FlugMenge alle = FlugBLManager.HoleAlle();
			try
			{
				// Leaves only the first 25 flights, so pages of 10 split them into 10, 10 and 5.
				foreach (Flug f in alle.Skip(25))
					FlugBLManager.LoescheFlug(f);
				var seiten = new List<PagingInfo>();
				var paging = new FlugMengePaging(10);
				// SeitenWechsel fires once per page as enumeration reaches it, giving the page
				// number counted from 1, the total number of pages and the objects on that page.
				paging.SeitenWechsel += (sender, info) => seiten.Add(info);

				Assert.Equal(alle.Take(25).Select(f => f.FlugNr), paging.Select(f => f.FlugNr));
				Assert.Equal(new long[] { 10, 10, 5 }, seiten.Select(s => s.AnzahlObjekteInAktuellerSeite));
				Assert.Equal(new long[] { 1, 2, 3 }, seiten.Select(s => s.AktuelleSeite));
				Assert.All(seiten, s => Assert.Equal(3, s.AnzahlSeiten));
			}
			finally
			{
				// InitFluege puts back the deleted flights and PlaetzeZuruecksetzen follows, so
				// the 240 flights are restored for the other tests.
				de.ZalmeZo.Test.InitDatabase.InitFluege();
				new DAL_TestInit().PlaetzeZuruecksetzen();
			}
		}
	}
}
