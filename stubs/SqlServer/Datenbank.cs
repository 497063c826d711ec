// Stand-in for SQL Server (see Program.cs): the SQLite side. Rewrites the few T-SQL forms that
// this code uses, runs the statements through Microsoft.Data.Sqlite and hands back rows and
// column facts for the TDS side.
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

enum SpaltenTyp { Int1, Int2, Int4, Int8, Bit, Float, DateTime2, NVarChar }

sealed class Spalte
{
	public string Name;
	public SpaltenTyp Typ;
	public string Tabelle;
	public bool Schluessel;
	public bool Identitaet;
}

sealed class Ergebnis
{
	public List<Spalte> Spalten;
	public List<object[]> Zeilen = new();
	public long Geaendert = -1;
}

sealed class Datenbank
{
	public const string DatumsFormat = "yyyy-MM-dd HH:mm:ss.FFFFFFF";
	readonly SqliteConnection conn;

	public Datenbank(string datei, string schema)
	{
		bool neu = !File.Exists(datei);
		conn = new SqliteConnection("Data Source=" + datei);
		conn.Open();
		conn.CreateFunction("tds_datum", (object v) => v is string s ? Kanonisch(s) : v);
		conn.CreateFunction("tds_bit", (object v) => v switch
		{
			null or DBNull => v,
			string s => s.Equals("true", StringComparison.OrdinalIgnoreCase) || s == "1" ? 1L : 0L,
			_ => Convert.ToDouble(v, CultureInfo.InvariantCulture) != 0 ? 1L : 0L,
		});
		if (neu && schema != null)
			foreach (string batch in Regex.Split(File.ReadAllText(schema), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase)
				.Select(Umschreiben).Where(b => b.Trim().Length > 0))
				Befehl(batch).ExecuteNonQuery();
		Normalisierung();
	}

	/// <summary>
	/// Bits are stored as 0/1 and datetimes as canonical text, also when a statement writes a
	/// literal such as 'True' or an en-US date, so that values round-trip exactly.
	/// </summary>
	void Normalisierung()
	{
		var spalten = new List<(string tabelle, string spalte, string funktion)>();
		foreach (string tabelle in Spalte0("select name from sqlite_master where type = 'table' and name not like 'sqlite_%'"))
			using (var r = Befehl("pragma table_info([" + tabelle + "])").ExecuteReader())
				while (r.Read())
				{
					SpaltenTyp typ = TypAusDeklaration(r.GetString(2));
					if (typ == SpaltenTyp.Bit || typ == SpaltenTyp.DateTime2)
						spalten.Add((tabelle, r.GetString(1), typ == SpaltenTyp.Bit ? "tds_bit" : "tds_datum"));
				}
		foreach (var (t, s, f) in spalten)
		{
			string update = $"update [{t}] set [{s}] = {f}([{s}]) where rowid = new.rowid; end";
			Befehl($"create trigger if not exists [tds_{t}_{s}_i] after insert on [{t}] begin {update}").ExecuteNonQuery();
			Befehl($"create trigger if not exists [tds_{t}_{s}_u] after update of [{s}] on [{t}] begin {update}").ExecuteNonQuery();
		}
	}

	List<string> Spalte0(string sql)
	{
		var liste = new List<string>();
		using var r = Befehl(sql).ExecuteReader();
		while (r.Read()) liste.Add(r.GetString(0));
		return liste;
	}

	SqliteCommand Befehl(string sql)
	{
		var cmd = conn.CreateCommand();
		cmd.CommandText = sql;
		return cmd;
	}

	public static string Kanonisch(string s)
	{
		return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d)
			? d.ToString(DatumsFormat, CultureInfo.InvariantCulture) : s;
	}

	static readonly Regex SetOption = new(@"\bSET\s+(?:TRANSACTION\s+ISOLATION\s+LEVEL\s+(?:READ\s+\w+|REPEATABLE\s+READ|SNAPSHOT|SERIALIZABLE)"
		+ @"|(?:ANSI_\w+|QUOTED_IDENTIFIER|NOCOUNT|ARITHABORT|CONCAT_NULL_YIELDS_NULL|NUMERIC_ROUNDABORT|XACT_ABORT|IMPLICIT_TRANSACTIONS|FMTONLY|NO_BROWSETABLE)\s+(?:ON|OFF)"
		+ @"|(?:TEXTSIZE|LOCK_TIMEOUT)\s+-?\d+|(?:DATEFORMAT|LANGUAGE|DATEFIRST)\s+\w+)\s*;?", RegexOptions.IgnoreCase);

	/// <summary>
	/// T-SQL to SQLite: SET option statements go, IDENTITY keys become AUTOINCREMENT keys and
	/// N'...' literals plain ones.
	/// </summary>
	public static string Umschreiben(string sql)
	{
		sql = SetOption.Replace(sql, "");
		sql = Regex.Replace(sql, @"\bint\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)\s+(?:NOT\s+NULL\s+)?PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
		return Regex.Replace(sql, @"(?<![\w'])N'", "'");
	}

	public static SpaltenTyp TypAusDeklaration(string d)
	{
		d = (d ?? "").ToUpperInvariant();
		if (d.Contains("BIGINT")) return SpaltenTyp.Int8;
		if (d.Contains("TINYINT")) return SpaltenTyp.Int1;
		if (d.Contains("SMALLINT")) return SpaltenTyp.Int2;
		if (d.Contains("INT")) return SpaltenTyp.Int4;
		if (d.Contains("BIT")) return SpaltenTyp.Bit;
		if (d.Contains("DATE") || d.Contains("TIME")) return SpaltenTyp.DateTime2;
		if (d.Contains("FLOAT") || d.Contains("REAL") || d.Contains("DECIMAL") || d.Contains("MONEY") || d.Contains("NUMERIC") || d.Contains("DOUBLE"))
			return SpaltenTyp.Float;
		return SpaltenTyp.NVarChar;
	}

	/// <summary>
	/// An expression without a declared type is typed by its values: INT4 where they fit.
	/// </summary>
	static SpaltenTyp TypAusWerten(List<object[]> zeilen, int i)
	{
		SpaltenTyp typ = SpaltenTyp.Int4;
		foreach (object[] z in zeilen)
		{
			if (z[i] is string) return SpaltenTyp.NVarChar;
			if (z[i] is double) typ = SpaltenTyp.Float;
			else if (z[i] is long l && (l < int.MinValue || l > int.MaxValue) && typ == SpaltenTyp.Int4) typ = SpaltenTyp.Int8;
		}
		return typ;
	}

	/// <summary>
	/// Runs one request. Every result set comes back with its rows; the last element carries the
	/// rows changed by INSERT, UPDATE and DELETE.
	/// </summary>
	public List<Ergebnis> Ausfuehren(string sql, List<KeyValuePair<string, object>> parameter)
	{
		lock (this)
		{
			using var cmd = Befehl(Umschreiben(sql));
			foreach (var p in parameter)
				cmd.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
			var ergebnisse = new List<Ergebnis>();
			using (var r = cmd.ExecuteReader())
			{
				do
				{
					if (r.FieldCount == 0) continue;
					var e = new Ergebnis { Spalten = new List<Spalte>() };
					DataTable schema = r.GetSchemaTable();
					while (r.Read())
					{
						var werte = new object[r.FieldCount];
						r.GetValues(werte);
						e.Zeilen.Add(werte);
					}
					for (int i = 0; i < r.FieldCount; i++)
					{
						DataRow s = schema.Rows[i];
						string tabelle = s["BaseTableName"] as string;
						string dekl = s["DataTypeName"] as string;
						e.Spalten.Add(new Spalte
						{
							Name = r.GetName(i),
							Tabelle = string.IsNullOrEmpty(tabelle) ? null : tabelle,
							Typ = string.IsNullOrEmpty(tabelle) ? TypAusWerten(e.Zeilen, i) : TypAusDeklaration(dekl),
							Schluessel = s["IsKey"] is true,
							Identitaet = s["IsAutoIncrement"] is true,
						});
					}
					ergebnisse.Add(e);
				} while (r.NextResult());
				var letztes = new Ergebnis();
				if (Regex.IsMatch(sql, @"^\s*(insert|update|delete)\b", RegexOptions.IgnoreCase))
					letztes.Geaendert = r.RecordsAffected;
				ergebnisse.Add(letztes);
			}
			return ergebnisse;
		}
	}
}
