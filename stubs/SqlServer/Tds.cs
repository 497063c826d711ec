// Stand-in for SQL Server (see Program.cs): one TDS 7.4 session, as much of the protocol as
// Mono's System.Data.SqlClient needs for this code. No TLS, any login is accepted.
using System.Buffers.Binary;
using System.Globalization;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

/// <summary>
/// Builds the tokens of one response, little-endian as TDS wants them.
/// </summary>
sealed class Schreiber
{
	public readonly MemoryStream Daten = new();
	public void B(int b) => Daten.WriteByte((byte)b);
	public void Bytes(byte[] b) => Daten.Write(b);
	public void U16(int v) { B(v); B(v >> 8); }
	public void I32(long v) { for (int i = 0; i < 4; i++) B((int)(v >> (8 * i))); }
	public void I64(long v) { I32(v); I32(v >> 32); }
	public void BVarChar(string s) { B(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
	public void UsVarChar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
	public byte[] ToArray() => Daten.ToArray();
}

sealed class TdsSitzung
{
	static readonly byte[] Kollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
	const int PaketGroesse = 4096;
	const int DoneMehr = 0x01, DoneFehler = 0x02, DoneAnzahl = 0x10;
	const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;

	readonly NetworkStream strom;
	readonly Datenbank db;

	public TdsSitzung(TcpClient client, Datenbank db)
	{
		strom = client.GetStream();
		this.db = db;
	}

	public void Laufen()
	{
		try
		{
			while (true)
			{
				byte typ;
				byte[] daten = LeseNachricht(out typ);
				if (daten == null) return;
				switch (typ)
				{
					case 0x12: Sende(PreLogin()); break;
					case 0x10: Sende(Login()); break;
					case 0x01: Sende(SqlBatch(daten)); break;
					case 0x03: Sende(Rpc(daten)); break;
					case 0x06:
						var w = new Schreiber();
						DoneToken(w, Done, 0x20, 0);
						Sende(w);
						break;
					default:
						var f = new Schreiber();
						Fehler(f, "Nicht unterstützter TDS-Pakettyp " + typ);
						DoneToken(f, Done, DoneFehler, 0);
						Sende(f);
						break;
				}
			}
		}
		catch (IOException) { }
		finally { strom.Dispose(); }
	}

	#region Pakete
	byte[] LeseNachricht(out byte typ)
	{
		var nachricht = new MemoryStream();
		var kopf = new byte[8];
		typ = 0;
		while (true)
		{
			if (!LeseGenau(kopf)) return null;
			typ = kopf[0];
			var teil = new byte[BinaryPrimitives.ReadUInt16BigEndian(kopf.AsSpan(2)) - 8];
			if (!LeseGenau(teil)) return null;
			nachricht.Write(teil);
			if ((kopf[1] & 0x01) != 0) return nachricht.ToArray();
		}
	}

	bool LeseGenau(byte[] puffer)
	{
		int gelesen = 0;
		while (gelesen < puffer.Length)
		{
			int n = strom.Read(puffer, gelesen, puffer.Length - gelesen);
			if (n == 0) return false;
			gelesen += n;
		}
		return true;
	}

	void Sende(Schreiber w)
	{
		byte[] daten = w.ToArray();
		int pos = 0, nr = 1;
		do
		{
			int laenge = Math.Min(PaketGroesse - 8, daten.Length - pos);
			var paket = new byte[laenge + 8];
			paket[0] = 0x04;
			paket[1] = (byte)(pos + laenge == daten.Length ? 0x01 : 0x00);
			BinaryPrimitives.WriteUInt16BigEndian(paket.AsSpan(2), (ushort)paket.Length);
			paket[6] = (byte)nr++;
			Array.Copy(daten, pos, paket, 8, laenge);
			strom.Write(paket);
			pos += laenge;
		} while (pos < daten.Length);
	}
	#endregion

	#region Anmeldung
	static Schreiber PreLogin()
	{
		// VERSION, ENCRYPTION = NOT_SUP, INSTOPT, THREADID, MARS; then the terminator.
		byte[][] werte = { new byte[] { 16, 0, 0, 0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
		var w = new Schreiber();
		int offset = werte.Length * 5 + 1;
		for (int i = 0; i < werte.Length; i++)
		{
			w.B(i);
			w.B(offset >> 8); w.B(offset);
			w.B(0); w.B(werte[i].Length);
			offset += werte[i].Length;
		}
		w.B(0xFF);
		foreach (byte[] wert in werte) w.Bytes(wert);
		return w;
	}

	static Schreiber Login()
	{
		var w = new Schreiber();
		w.B(0xE3); w.U16(8); w.B(7); w.B(5); w.Bytes(Kollation); w.B(0);
		const string name = "SQL Server stand-in";
		w.B(0xAD); w.U16(1 + 4 + 1 + name.Length * 2 + 4);
		w.B(1); w.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); w.BVarChar(name);
		w.Bytes(new byte[] { 16, 0, 0, 0 });
		DoneToken(w, Done, 0, 0);
		return w;
	}
	#endregion

	#region Anfragen
	Schreiber SqlBatch(byte[] daten)
	{
		int kopf = BitConverter.ToInt32(daten, 0);
		string sql = Encoding.Unicode.GetString(daten, kopf, daten.Length - kopf);
		var w = new Schreiber();
		Ausfuehren(w, sql, new List<KeyValuePair<string, object>>(), Done);
		return w;
	}

	Schreiber Rpc(byte[] daten)
	{
		var l = new Leser(daten, BitConverter.ToInt32(daten, 0));
		int nameLaenge = l.U16();
		string proc = nameLaenge == 0xFFFF ? "#" + l.U16() : l.Text(nameLaenge);
		l.U16();
		var werte = new List<KeyValuePair<string, object>>();
		while (l.Pos < daten.Length && daten[l.Pos] != 0xFF && daten[l.Pos] != 0x80)
		{
			string name = l.Text(l.B());
			l.B();
			werte.Add(new(name, l.Wert()));
		}
		var w = new Schreiber();
		// Only sp_executesql, called by name or as procedure id 10, is run. Any other stored
		// procedure gets an error here instead of being executed, as SQL Server would do.
		if (proc != "#10" && !proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
		{
			Fehler(w, "Nur sp_executesql wird unterstützt, nicht " + proc);
			DoneToken(w, DoneProc, DoneFehler, 0);
			return w;
		}
		string sql = (string)werte[0].Value;
		Ausfuehren(w, sql, werte.Skip(2).ToList(), DoneInProc);
		// The return status sent after every procedure call is always 0.
		w.B(0x79); w.I32(0);
		DoneToken(w, DoneProc, 0, 0);
		return w;
	}

	/// <summary>
	/// With SET FMTONLY ON only the metadata is sent; with SET NO_BROWSETABLE ON the table and
	/// key facts follow it, as SqlCommandBuilder asks for them.
	/// </summary>
	void Ausfuehren(Schreiber w, string sql, List<KeyValuePair<string, object>> werte, byte doneTyp)
	{
		bool nurMetadaten = Regex.IsMatch(sql, @"SET\s+FMTONLY\s+ON", RegexOptions.IgnoreCase);
		bool schluessel = Regex.IsMatch(sql, @"SET\s+NO_BROWSETABLE\s+ON", RegexOptions.IgnoreCase);
		int mehr = doneTyp == Done ? 0 : DoneMehr;
		List<Ergebnis> ergebnisse;
		try
		{
			ergebnisse = db.Ausfuehren(sql, werte);
		}
		catch (SqliteException ex)
		{
			// The error text is SQLite's message, not the message SQL Server would give for the
			// same statement.
			Fehler(w, ex.Message);
			DoneToken(w, doneTyp, DoneFehler | mehr, 0);
			return;
		}
		foreach (Ergebnis e in ergebnisse)
		{
			bool letztes = e == ergebnisse[^1];
			if (e.Spalten == null)
			{
				if (letztes)
					DoneToken(w, doneTyp, (e.Geaendert >= 0 ? DoneAnzahl : 0) | mehr, Math.Max(e.Geaendert, 0));
				continue;
			}
			Metadaten(w, e, schluessel);
			if (!nurMetadaten)
				foreach (object[] zeile in e.Zeilen)
				{
					w.B(0xD1);
					for (int i = 0; i < zeile.Length; i++) Wert(w, e.Spalten[i].Typ, zeile[i]);
				}
			DoneToken(w, doneTyp, DoneAnzahl | DoneMehr, nurMetadaten ? 0 : e.Zeilen.Count);
		}
	}
	#endregion

	#region Antworten
	static void DoneToken(Schreiber w, byte token, int status, long anzahl)
	{
		w.B(token); w.U16(status); w.U16(0); w.I64(anzahl);
	}

	static void Fehler(Schreiber w, string text)
	{
		const string server = "BrivaTo";
		w.B(0xAA);
		w.U16(4 + 1 + 1 + 2 + text.Length * 2 + 1 + server.Length * 2 + 1 + 4);
		// Every error carries number 50000, state 1 and class 16 whatever went wrong, whereas SQL
		// Server sends the real error number and severity.
		w.I32(50000); w.B(1); w.B(16);
		w.UsVarChar(text); w.BVarChar(server); w.BVarChar(""); w.I32(1);
	}

	static void Metadaten(Schreiber w, Ergebnis e, bool schluessel)
	{
		w.B(0x81); w.U16(e.Spalten.Count);
		foreach (Spalte s in e.Spalten)
		{
			w.I32(0);
			// Every column is flagged nullable and updatable, whatever the table defines, whereas
			// SQL Server reports each column's real nullability.
			w.U16(0x01 | 0x08 | (s.Identitaet ? 0x10 : 0));
			switch (s.Typ)
			{
				case SpaltenTyp.Int1: w.B(0x26); w.B(1); break;
				case SpaltenTyp.Int2: w.B(0x26); w.B(2); break;
				case SpaltenTyp.Int4: w.B(0x26); w.B(4); break;
				case SpaltenTyp.Int8: w.B(0x26); w.B(8); break;
				case SpaltenTyp.Bit: w.B(0x68); w.B(1); break;
				case SpaltenTyp.Float: w.B(0x6D); w.B(8); break;
				case SpaltenTyp.DateTime2: w.B(0x2A); w.B(7); break;
				// Every type not listed above is described as nvarchar(4000) with the same
				// collation, so the client receives all such values as text.
				default: w.B(0xE7); w.U16(8000); w.Bytes(Kollation); break;
			}
			w.BVarChar(s.Name);
		}
		if (!schluessel) return;
		var tabellen = e.Spalten.Where(s => s.Tabelle != null).Select(s => s.Tabelle).Distinct().ToList();
		var t = new Schreiber();
		foreach (string tabelle in tabellen) { t.B(1); t.UsVarChar(tabelle); }
		w.B(0xA4); w.U16((int)t.Daten.Length); w.Bytes(t.ToArray());
		w.B(0xA5); w.U16(e.Spalten.Count * 3);
		for (int i = 0; i < e.Spalten.Count; i++)
		{
			Spalte s = e.Spalten[i];
			w.B(i + 1);
			w.B(tabellen.IndexOf(s.Tabelle) + 1);
			w.B(s.Tabelle == null ? 0x04 : s.Schluessel ? 0x08 : 0);
		}
	}

	static void Wert(Schreiber w, SpaltenTyp typ, object v)
	{
		if (v == null || v is DBNull)
		{
			if (typ == SpaltenTyp.NVarChar) w.U16(0xFFFF); else w.B(0);
			return;
		}
		var inv = CultureInfo.InvariantCulture;
		switch (typ)
		{
			case SpaltenTyp.Int1: w.B(1); w.B((int)Convert.ToInt64(v, inv)); break;
			case SpaltenTyp.Int2: w.B(2); w.U16((int)Convert.ToInt64(v, inv)); break;
			case SpaltenTyp.Int4: w.B(4); w.I32(Convert.ToInt64(v, inv)); break;
			case SpaltenTyp.Int8: w.B(8); w.I64(Convert.ToInt64(v, inv)); break;
			case SpaltenTyp.Bit: w.B(1); w.B(Convert.ToDouble(v, inv) != 0 ? 1 : 0); break;
			case SpaltenTyp.Float: w.B(8); w.I64(BitConverter.DoubleToInt64Bits(Convert.ToDouble(v, inv))); break;
			case SpaltenTyp.DateTime2:
				DateTime d = DateTime.Parse(Convert.ToString(v, inv), inv);
				w.B(8);
				long zeit = d.TimeOfDay.Ticks;
				for (int i = 0; i < 5; i++) w.B((int)(zeit >> (8 * i)));
				int tage = (int)(d.Date.Ticks / TimeSpan.TicksPerDay);
				w.B(tage); w.B(tage >> 8); w.B(tage >> 16);
				break;
			default:
				byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(v, inv));
				w.U16(text.Length); w.Bytes(text);
				break;
		}
	}
	#endregion
}

/// <summary>
/// Reads the parameters of an RPC request. Datetimes become the canonical text in which the
/// database keeps them, bits 0 and 1.
/// </summary>
sealed class Leser
{
	readonly byte[] d;
	public int Pos;

	public Leser(byte[] daten, int pos) { d = daten; Pos = pos; }

	public int B() => d[Pos++];
	public int U16() { int v = BitConverter.ToUInt16(d, Pos); Pos += 2; return v; }
	public int I32() { int v = BitConverter.ToInt32(d, Pos); Pos += 4; return v; }
	public string Text(int zeichen) { string s = Encoding.Unicode.GetString(d, Pos, zeichen * 2); Pos += zeichen * 2; return s; }

	long Zahl(int laenge)
	{
		long v = 0;
		for (int i = 0; i < laenge; i++) v |= (long)d[Pos + i] << (8 * i);
		Pos += laenge;
		return v;
	}

	static string Datum(DateTime t) => t.ToString(Datenbank.DatumsFormat, CultureInfo.InvariantCulture);

	public object Wert()
	{
		int typ = B();
		int laenge;
		switch (typ)
		{
			case 0x26:
				B(); laenge = B();
				if (laenge == 0) return null;
				long z = Zahl(laenge);
				return laenge switch { 2 => (long)(short)z, 4 => (long)(int)z, _ => z };
			case 0x68:
				B(); laenge = B();
				return laenge == 0 ? null : (object)(long)(Zahl(1) != 0 ? 1 : 0);
			case 0x6D:
				B(); laenge = B();
				if (laenge == 0) return null;
				double f = laenge == 4 ? BitConverter.ToSingle(d, Pos) : BitConverter.ToDouble(d, Pos);
				Pos += laenge;
				return f;
			case 0x6F:
				B(); laenge = B();
				if (laenge == 0) return null;
				if (laenge == 4)
					return Datum(new DateTime(1900, 1, 1).AddDays(Zahl(2)).AddMinutes(Zahl(2)));
				int tage = I32();
				long dreihundertstel = (uint)I32();
				return Datum(new DateTime(1900, 1, 1).AddDays(tage).AddTicks(dreihundertstel * TimeSpan.TicksPerSecond / 300));
			case 0x2A:
				int scale = B(); laenge = B();
				if (laenge == 0) return null;
				long zeit = Zahl(laenge - 3);
				for (int i = scale; i < 7; i++) zeit *= 10;
				return Datum(new DateTime(Zahl(3) * TimeSpan.TicksPerDay + zeit));
			case 0xE7: case 0xEF: case 0xA7: case 0xAF:
				bool unicode = typ == 0xE7 || typ == 0xEF;
				int max = U16();
				Pos += 5;
				byte[] bytes;
				if (max == 0xFFFF)
				{
					long gesamt = Zahl(8);
					if (gesamt == -1) return null;
					var m = new MemoryStream();
					for (int teil = I32(); teil != 0; teil = I32()) { m.Write(d, Pos, teil); Pos += teil; }
					bytes = m.ToArray();
				}
				else
				{
					laenge = U16();
					if (laenge == 0xFFFF) return null;
					bytes = d[Pos..(Pos + laenge)];
					Pos += laenge;
				}
				return unicode ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes);
			case 0x63:
				I32(); Pos += 5;
				laenge = I32();
				if (laenge == -1) return null;
				string ntext = Encoding.Unicode.GetString(d, Pos, laenge);
				Pos += laenge;
				return ntext;
			default:
				throw new IOException("Nicht unterstützter Parametertyp 0x" + typ.ToString("X2"));
		}
	}
}
