namespace de.ZalmeZo {
    using System;

    /// <summary>
    /// Forwards connection settings to de.ZalmeZo.DAL.Config, which holds the stored value.
    /// </summary>
    public class Config
    {
        public static void SetConnection(string ConnString) {
            de.ZalmeZo.DAL.Config.SetConnection(ConnString);
        }

        public static String GetConnection() {
            return de.ZalmeZo.DAL.Config.GetConnection();
        }
    }
}
