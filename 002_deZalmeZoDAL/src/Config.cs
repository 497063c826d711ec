/*
 * Passes a connection string through to DBConfig.CurrentConnString and reads it back from that
 * same property.
 */
using System;

namespace de.ZalmeZo.DAL
{
    public class Config
    {
        public static void SetConnection(String ConnString) {
            de.ZentaVia.DALUtil.DBConfig.CurrentConnString = ConnString;
        }
        public static String GetConnection(){
            return de.ZentaVia.DALUtil.DBConfig.CurrentConnString;
        }
    }
}
