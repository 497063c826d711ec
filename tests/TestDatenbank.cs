using System.Collections.Generic;
using System.Diagnostics;
using de.ZalmeZo;
using de.ZalmeZo.DAL;
using de.ZentaVia.DALUtil;
using Xunit;

// The database tests share one database, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrivaTo.Tests
{
	/// <summary>
	/// Test data, made once per run through the program's own InitDatabase; before each test the
	/// bookings go and every flight gets its 250 seats back.
	/// </summary>
	public abstract class MitTestDatenbank
	{
		static bool gefuellt;

		protected MitTestDatenbank()
		{
			if (!gefuellt)
			{
				foreach (string tabelle in new[] { "GF_GebuchteFluege", "PS_Passagier", "PE_Person", "Fl_Fluege" })
					DBUtil.ClearTable(tabelle);
				de.ZalmeZo.Test.InitDatabase.Init();
				gefuellt = true;
			}
			Buchung_BLManager.AlleBuchungenLoeschen();
			new DAL_TestInit().PlaetzeZuruecksetzen();
		}

		protected static long MaxMueller
		{
			get { return Passagier_BLManager.HolePassagierNummer("Max", "Müller"); }
		}

		protected static long FreiePlaetze(long FlugNr)
		{
			return FlugBLManager.HoleFlug(FlugNr).FreiePlaetze;
		}
	}

	/// <summary>
	/// Collects what DBConfig.Trace writes while it is not disposed.
	/// </summary>
	public class Mitschrift : TraceListener
	{
		public List<string> Zeilen = new List<string>();

		public Mitschrift()
		{
			DBConfig.TraceSource.Switch.Level = SourceLevels.Information;
			DBConfig.TraceSource.Listeners.Add(this);
		}

		public override void Write(string message) { }
		public override void WriteLine(string message) { Zeilen.Add(message); }

		protected override void Dispose(bool disposing)
		{
			DBConfig.TraceSource.Listeners.Remove(this);
			base.Dispose(disposing);
		}
	}
}
