/*
 * Holds the data layer's database settings: a provider name and a connection string, both read
 * lazily from one configuration entry and cached in static fields until DBUtil.SetDatabase or a
 * setter replaces them. CONN_MSSQL reads that entry again on every call and falls back to a fixed
 * local connection string. Trace writes messages such as SQL text to a shared trace source and
 * adds the COM+ transaction id when one is active.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.EnterpriseServices;

namespace de.ZentaVia.DALUtil
{
    public class DBConfig
    {
        /// <summary>
        /// Events go to whatever listeners the configuration assigns to the "DBTracing" source.
        /// </summary>
        public static TraceSource TraceSource = new TraceSource("DBTracing");
        
        private const string CONFIG_CONNSTRING_NAME = "CS_ZalmeZo";
        private static string _CurrentConnString = null;
        private static string _CurrentProvider = null;

        public static string CurrentConnString
        {
            get 
            {
                // Throws NullReferenceException when the "CS_ZalmeZo" entry is missing from
                // configuration. Once a value is cached, configuration is not read again until the
                // setter is used.
                if (_CurrentConnString == null)
                    _CurrentConnString = ConfigurationManager.ConnectionStrings[CONFIG_CONNSTRING_NAME].ConnectionString;
                return _CurrentConnString;
            }
            set
            {
                _CurrentConnString = value;
            }
        }

        public static string CurrentProvider
        {
            get
            {
                // Cached like the connection string, so a missing entry throws here in the same
                // way.
                if (_CurrentProvider == null)
                    _CurrentProvider = ConfigurationManager.ConnectionStrings[CONFIG_CONNSTRING_NAME].ProviderName;
                return _CurrentProvider;
            }
            set
            {
                _CurrentProvider = value;
            }
        }

        public static string CONN_MSSQL
        {
            get
            {
                string conn = "";
                // Any failure while reading configuration, including a missing entry, is swallowed
                // so the fallback below applies.
                try
                {
                    conn = ConfigurationManager.ConnectionStrings[CONFIG_CONNSTRING_NAME].ConnectionString;
                }
                catch
                {
                }

                // Covers a missing entry and an empty configured value alike; nothing is cached
                // here.
                if (conn == "")
                    conn = @"Data Source=.\SQLEXPRESS;AttachDbFilename=h:\www\Datenbanken\BrivaTo.mdf;Integrated Security=True;User Instance=true;";
                return conn;
            }
        }


        public static void Trace(string s)
        {
            if (ContextUtil.IsInTransaction)
            {
                s += " in Transaktion " + ContextUtil.TransactionId;
            }

            // Colors console output cyan while listeners write the event, then sets it to gray
            // whatever the color was before.
            Console.ForegroundColor = ConsoleColor.Cyan;
            TraceSource.TraceEvent(TraceEventType.Information, 2, s);
            Console.ForegroundColor = ConsoleColor.Gray;
        }
    }
}
