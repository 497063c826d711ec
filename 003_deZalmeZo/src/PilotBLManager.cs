using de.ZalmeZo.DAL;
using de.ZalmeZo.MitarbeiterSystem;

namespace de.ZalmeZo
{
	/// <summary>
	/// nach organisatorischem Art: manager-Klasse für Pilot
	/// </summary>
	public class PilotBLManager
	{
		/// <summary>
		/// Always returns null, so Flug.Pilot is always null.
		/// </summary>
		public static Pilot Hole(int MitarbeiterNr)
		{
			return null;
		}		//PilotBLManager.Hole()
	}		//PilotBLManager
}		//namespace de.ZalmeZo
