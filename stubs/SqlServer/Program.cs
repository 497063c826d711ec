// Stand-in for SQL Server, which can't be had here. It is not a SQL Server: a small console
// program that listens on 127.0.0.1, speaks enough TDS 7.4 for Mono's System.Data.SqlClient and
// hands the SQL to SQLite through Microsoft.Data.Sqlite, which does the real work.
// Usage: SqlServerStandIn <port> <SQLite file> [schema script, run when the file is new]
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn;

static class Program
{
	static int Main(string[] args)
	{
		if (args.Length < 2)
		{
			Console.Error.WriteLine("Aufruf: SqlServerStandIn <Port> <SQLite-Datei> [Schema-Skript]");
			return 2;
		}
		var db = new Datenbank(args[1], args.Length > 2 ? args[2] : null);
		var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
		listener.Start();
		Console.WriteLine("SQL Server stand-in auf 127.0.0.1:" + args[0] + ", Datenbank " + args[1]);
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			client.NoDelay = true;
			new Thread(() => new TdsSitzung(client, db).Laufen()) { IsBackground = true }.Start();
		}
	}
}
