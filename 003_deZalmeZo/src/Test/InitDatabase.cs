using de.ZalmeZo.DAL;


namespace de.ZalmeZo.Test
{
	/// demo class
   	public class InitDatabase
   	{
		/// <summary>
		/// Initialisierung: Kombination der Initialisierungsmethoden
		/// </summary>
		public static void Init()
		{
			InitFluege();
			InitPassagiere();
		}
		/// <summary>
		/// Initialisierung: die Flüge ohne Parameter werden erzeugt und anschließend mit zufälligen Plätzen versehen
		/// </summary>
		public static void InitFluege()
		{
			new DAL_TestInit().Init();
		}

		/// <summary>
		/// Fills the flights with random seat counts not below Mindestwert.
		/// </summary>
		public static void InitFluegePlaetze(byte Mindestwert)
		{
			new DAL_TestInit().PlaetzeZufaellig(Mindestwert);
		}

		public static void InitPassagiere()
		{
			new DAL_TestInit().InitPassagiere();
		}
	}
}
