// Stand-in for Microsoft SQL Server: the TDS protocol (MS-TDS, version 7.4) as far as the managed
// System.Data.SqlClient of Mono uses it: packets, pre-login (no encryption), login7, SQL batch, RPC
// (table-valued parameters too), bulk load, transaction manager requests, attention; and the response tokens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Wire types the stand-in answers with (the simplest nullable TDS types).</summary>
    enum WT { Int, BigInt, SmallInt, TinyInt, Bit, Float, Decimal, DateTime, Guid, NVarChar, VarBinary }

    class ColInfo
    {
        public string Name; public WT T; public byte Prec = 38, Scale; public bool Max;
        public ushort Flags = 0x0009; public string BaseTable, BaseColumn; public bool Key; // browse mode
        public ColInfo(string name, WT t) { Name = name; T = t; }
    }

    /// <summary>One parameter of an RPC request.</summary>
    class RpcParam { public string Name; public bool Output, Default; public object Value; public string SqlType; }

    /// <summary>TYPE_INFO as read: the wire type, its length, precision and scale, the T-SQL type's name; a table-valued
    /// parameter's columns.</summary>
    class TypeInfo { public byte T; public int Max; public byte Prec, Scale; public string Name; public bool Default; public List<TypeInfo> Columns; }

    /// <summary>The value of a table-valued parameter: its type and its rows.</summary>
    class TableValue { public TypeInfo Type; public List<object[]> Rows; public string Source; }

    class RpcRequest { public string Proc; public int ProcId; public List<RpcParam> Params = new List<RpcParam>(); }

    class TdsMessage { public byte Type; public byte Status; public byte[] Data; }

    /// <summary>Reads request messages and writes response packets on one connection.</summary>
    class TdsConnection
    {
        readonly Stream s;
        public int PacketSize = 4096;
        public TdsConnection(Stream stream) { s = stream; }

        void ReadFull(byte[] b, int off, int n)
        {
            while (n > 0) { int r = s.Read(b, off, n); if (r <= 0) throw new EndOfStreamException(); off += r; n -= r; }
        }

        public TdsMessage Read()
        {
            var ms = new MemoryStream(); var hdr = new byte[8]; var msg = new TdsMessage();
            bool first = true;
            while (true)
            {
                ReadFull(hdr, 0, 8);
                int len = (hdr[2] << 8) | hdr[3];
                var body = new byte[len - 8]; ReadFull(body, 0, body.Length);
                if (first) { msg.Type = hdr[0]; msg.Status = hdr[1]; first = false; }
                ms.Write(body, 0, body.Length);
                if ((hdr[1] & 1) != 0) break;
            }
            msg.Data = ms.ToArray();
            return msg;
        }

        public void Send(byte type, byte[] payload)
        {
            int max = PacketSize - 8, off = 0; byte id = 1;
            do
            {
                int n = Math.Min(max, payload.Length - off);
                var p = new byte[n + 8];
                p[0] = type; p[1] = (byte)(off + n >= payload.Length ? 1 : 0);
                // Bytes 4 and 5 of the header carry the SPID, and here every packet of every
                // connection carries the same fixed value, whereas SQL Server puts the session's
                // own SPID there, so clients that show or log the SPID see one number for all
                // connections.
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[4] = 0; p[5] = 51; p[6] = id++; p[7] = 0;
                Array.Copy(payload, off, p, 8, n);
                s.Write(p, 0, p.Length);
                off += n;
            } while (off < payload.Length);
            s.Flush();
        }
    }

    /// <summary>Little-endian reader of request payloads.</summary>
    class TdsReader
    {
        public readonly byte[] B; public int P;
        public TdsReader(byte[] b, int p = 0) { B = b; P = p; }
        public bool End => P >= B.Length;
        public byte U8() => B[P++];
        public ushort U16() { var v = BitConverter.ToUInt16(B, P); P += 2; return v; }
        public int I32() { var v = BitConverter.ToInt32(B, P); P += 4; return v; }
        public uint U32() { var v = BitConverter.ToUInt32(B, P); P += 4; return v; }
        public long I64() { var v = BitConverter.ToInt64(B, P); P += 8; return v; }
        public byte[] Bytes(int n) { var r = new byte[n]; Array.Copy(B, P, r, 0, n); P += n; return r; }
        public string UStr(int chars) { var r = Encoding.Unicode.GetString(B, P, chars * 2); P += chars * 2; return r; }
        public string BVarChar() => UStr(U8());
        public void SkipAllHeaders() { int total = BitConverter.ToInt32(B, P); P += total; }
    }

    static class Tds
    {
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // Latin1_General_CI_AS
        static readonly DateTime Base1900 = new DateTime(1900, 1, 1);

        /// <summary>Pre-login answer: version, encryption not supported, no MARS.</summary>
        public static byte[] PreLoginResponse()
        {
            var opts = new List<(byte, byte[])> {
                (0, new byte[] { 14, 0, 0x0C, 0x1C, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }),
                (3, new byte[0]), (4, new byte[] { 0 }) };
            var ms = new MemoryStream(); int off = opts.Count * 5 + 1;
            foreach (var (t, d) in opts) { ms.WriteByte(t); ms.WriteByte((byte)(off >> 8)); ms.WriteByte((byte)off); ms.WriteByte((byte)(d.Length >> 8)); ms.WriteByte((byte)d.Length); off += d.Length; }
            ms.WriteByte(0xFF);
            foreach (var (_, d) in opts) ms.Write(d, 0, d.Length);
            return ms.ToArray();
        }

        /// <summary>Login7: the database asked for, the user name and the packet size.</summary>
        public static (string db, string user, string app, int packetSize) ParseLogin(byte[] b)
        {
            var r = new TdsReader(b);
            int packetSize = BitConverter.ToInt32(b, 8);
            string Str(int at) { int off = BitConverter.ToUInt16(b, at), n = BitConverter.ToUInt16(b, at + 2); return Encoding.Unicode.GetString(b, off, n * 2); }
            // Only the user, application and database names and the packet size are read. The
            // password string, whose offset and length sit at 44, is never read, so no credentials
            // are checked, whereas SQL Server verifies the password of a SQL login before it sends
            // LOGINACK.
            return (Str(68), Str(40), Str(48), packetSize);
        }

        /// <summary>A request of type RPC: one or more calls.</summary>
        public static List<RpcRequest> ParseRpc(byte[] b)
        {
            var r = new TdsReader(b); r.SkipAllHeaders();
            var list = new List<RpcRequest>();
            while (!r.End)
            {
                var req = new RpcRequest();
                int n = r.U16();
                if (n == 0xFFFF) req.ProcId = r.U16(); else req.Proc = r.UStr(n);
                r.U16(); // option flags
                while (!r.End && r.B[r.P] != 0x80 && r.B[r.P] != 0xFF)
                {
                    var p = new RpcParam { Name = r.BVarChar() };
                    byte st = r.U8(); p.Output = (st & 1) != 0; p.Default = (st & 2) != 0;
                    (p.Value, p.SqlType) = ReadTypedValue(r);
                    req.Params.Add(p);
                }
                list.Add(req);
                if (!r.End) r.U8();
            }
            return list;
        }

        static byte[] ReadPlp(TdsReader r)
        {
            ulong total = (ulong)r.I64();
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            while (true) { int c = r.I32(); if (c == 0) break; ms.Write(r.B, r.P, c); r.P += c; }
            return ms.ToArray();
        }

        static DateTime FromDays(int days, long timeUnits, int scale)
        {
            var d = new DateTime(1, 1, 1).AddDays(days);
            return d.AddTicks(timeUnits * (long)Math.Pow(10, 7 - scale));
        }

        static long LE(byte[] b, int off, int n) { long v = 0; for (int i = n - 1; i >= 0; i--) v = (v << 8) | b[off + i]; return v; }

        /// <summary>Reads TYPE_INFO and the value that follows (parameters of RPC calls).</summary>
        public static (object, string) ReadTypedValue(TdsReader r)
        {
            var ti = ReadTypeInfo(r);
            return (ReadValue(r, ti), ti.Name);
        }

        /// <summary>TYPE_INFO of a parameter, of a column of a table-valued parameter or of a bulk load.</summary>
        public static TypeInfo ReadTypeInfo(TdsReader r)
        {
            var ti = new TypeInfo { T = r.U8() };
            byte t = ti.T;
            switch (t)
            {
                case 0x1F: ti.Name = "sql_variant"; break;
                case 0x30: ti.Name = "tinyint"; break;
                case 0x32: ti.Name = "bit"; break;
                case 0x34: ti.Name = "smallint"; break;
                case 0x38: ti.Name = "int"; break;
                case 0x7F: ti.Name = "bigint"; break;
                case 0x3E: ti.Name = "float"; break;
                case 0x3B: ti.Name = "real"; break;
                case 0x3D: ti.Name = "datetime"; break;
                case 0x3A: ti.Name = "smalldatetime"; break;
                case 0x3C: ti.Name = "money"; break;
                case 0x7A: ti.Name = "smallmoney"; break;
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                    {
                        int n = r.U8(); ti.Max = n;
                        ti.Name = t == 0x26 ? (n == 8 ? "bigint" : n == 2 ? "smallint" : n == 1 ? "tinyint" : "int") : t == 0x68 ? "bit" : t == 0x6D ? "float" : t == 0x6E ? "money" : t == 0x6F ? "datetime" : "uniqueidentifier";
                        break;
                    }
                case 0x6A: case 0x6C: r.U8(); ti.Prec = r.U8(); ti.Scale = r.U8(); ti.Name = $"decimal({ti.Prec},{ti.Scale})"; break;
                case 0x28: ti.Name = "date"; break;
                case 0x29: case 0x2A: case 0x2B: ti.Scale = r.U8(); ti.Name = t == 0x29 ? "time" : t == 0x2A ? "datetime2" : "datetimeoffset"; break;
                case 0xE7: case 0xA7: case 0xEF: case 0xAF:
                    {
                        int max = r.U16(); r.Bytes(5); ti.Max = max;
                        bool uni = t == 0xE7 || t == 0xEF;
                        ti.Name = (uni ? "nvarchar" : "varchar") + (max == 0xFFFF ? "(max)" : $"({(uni ? max / 2 : max)})");
                        break;
                    }
                case 0xA5: case 0xAD: { int max = r.U16(); ti.Max = max; ti.Name = "varbinary" + (max == 0xFFFF ? "(max)" : $"({max})"); break; }
                case 0x63: case 0x23: case 0x22: r.I32(); if (t != 0x22) r.Bytes(5); ti.Name = t == 0x22 ? "image" : "ntext"; break;
                case 0xF1: if (r.U8() != 0) { r.BVarChar(); r.BVarChar(); r.UStr(r.U16()); } ti.Name = "xml"; break;
                case 0xF3:
                    {
                        // TVP_TYPE_INFO: the type's three-part name, the columns, optional ordering tokens
                        var db = r.BVarChar(); var schema = r.BVarChar(); var name = r.BVarChar();
                        ti.Name = string.Join(".", new[] { db, schema, name }.Where(x => x.Length > 0));
                        ti.Columns = new List<TypeInfo>();
                        int n = r.U16();
                        if (n != 0xFFFF)
                            for (int i = 0; i < n; i++)
                            {
                                r.U32(); ushort flags = r.U16();
                                var c = ReadTypeInfo(r); c.Default = (flags & 0x0200) != 0; r.BVarChar();
                                ti.Columns.Add(c);
                            }
                        for (byte k = r.U8(); k != 0; k = r.U8())
                        {
                            int cnt = r.U16();
                            r.P += cnt * (k == 0x10 ? 3 : 2);
                        }
                        break;
                    }
                // Type codes not listed above throw here, whereas SQL Server accepts them; CLR
                // user-defined types (0xF0) are one example.
                default: throw new NotSupportedException($"parameter type 0x{t:X2} is not supported by the stand-in");
            }
            return ti;
        }

        /// <summary>The value that follows a TYPE_INFO (TYPE_VARBYTE), as the .NET value that it carries.</summary>
        public static object ReadValue(TdsReader r, TypeInfo ti)
        {
            byte t = ti.T;
            switch (t)
            {
                case 0x1F: return null;
                case 0x30: return r.U8();
                case 0x32: return r.U8() != 0;
                case 0x34: return (short)r.U16();
                case 0x38: return r.I32();
                case 0x7F: return r.I64();
                case 0x3E: { var v = BitConverter.ToDouble(r.B, r.P); r.P += 8; return v; }
                case 0x3B: { var v = BitConverter.ToSingle(r.B, r.P); r.P += 4; return (double)v; }
                case 0x3D: { int d = r.I32(); uint tk = r.U32(); return Base1900.AddDays(d).AddMilliseconds(tk / 0.3); }
                case 0x3A: { int d = r.U16(); int m = r.U16(); return Base1900.AddDays(d).AddMinutes(m); }
                case 0x3C: { long hi = r.I32(); uint lo = r.U32(); return (decimal)((hi << 32) | lo) / 10000m; }
                case 0x7A: return (decimal)r.I32() / 10000m;
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                    {
                        int n = r.U8();
                        if (n == 0) return null;
                        var b = r.Bytes(n);
                        switch (t)
                        {
                            case 0x26: return n == 1 ? b[0] : n == 2 ? BitConverter.ToInt16(b, 0) : n == 4 ? BitConverter.ToInt32(b, 0) : (object)BitConverter.ToInt64(b, 0);
                            case 0x68: return b[0] != 0;
                            case 0x6D: return n == 4 ? BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
                            case 0x6E: return n == 4 ? BitConverter.ToInt32(b, 0) / 10000m : (decimal)(((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4)) / 10000m;
                            case 0x6F: return n == 4 ? Base1900.AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2)) : Base1900.AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) / 0.3));
                            default: return new Guid(b);
                        }
                    }
                case 0x6A: case 0x6C:
                    {
                        int n = r.U8();
                        if (n == 0) return null;
                        byte sign = r.U8(); var mag = r.Bytes(n - 1);
                        var bi = new BigInteger(mag, isUnsigned: true, isBigEndian: false);
                        decimal v = (decimal)bi / (decimal)BigInteger.Pow(10, ti.Scale);
                        return sign == 1 ? v : -v;
                    }
                case 0x28: { int n = r.U8(); if (n == 0) return null; return FromDays((int)LE(r.Bytes(3), 0, 3), 0, 7); }
                case 0x29: case 0x2A: case 0x2B:
                    {
                        int scale = ti.Scale; int n = r.U8();
                        if (n == 0) return null;
                        var b = r.Bytes(n); int tl = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                        long units = LE(b, 0, tl);
                        if (t == 0x29) return new TimeSpan(units * (long)Math.Pow(10, 7 - scale)).ToString();
                        var dt = FromDays((int)LE(b, tl, 3), units, scale);
                        if (t == 0x2B) dt = dt.AddMinutes(BitConverter.ToInt16(b, tl + 3));
                        return dt;
                    }
                case 0xE7: case 0xA7: case 0xEF: case 0xAF:
                    {
                        bool uni = t == 0xE7 || t == 0xEF;
                        byte[] b;
                        if (ti.Max == 0xFFFF) b = ReadPlp(r);
                        else { int n = r.U16(); b = n == 0xFFFF ? null : r.Bytes(n); }
                        if (b == null) return null;
                        return uni ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);
                    }
                case 0xA5: case 0xAD:
                    {
                        if (ti.Max == 0xFFFF) return ReadPlp(r);
                        int n = r.U16(); return n == 0xFFFF ? null : r.Bytes(n);
                    }
                case 0x63: case 0x23: case 0x22:
                    {
                        int n = r.I32(); if (n == -1) return null;
                        var b = r.Bytes(n);
                        return t == 0x22 ? b : t == 0x63 ? Encoding.Unicode.GetString(b) : (object)Encoding.Latin1.GetString(b);
                    }
                case 0xF1: { var b = ReadPlp(r); return b == null ? null : Encoding.Unicode.GetString(b); }
                case 0xF3:
                    {
                        // TVP rows: TVP_ROW_TOKEN and the columns' values (a column sent as default has none), up to TVP_END_TOKEN
                        var rows = new List<object[]>();
                        for (byte k = r.U8(); k == 0x01; k = r.U8())
                            rows.Add(ti.Columns.Select(c => c.Default ? null : ReadValue(r, c)).ToArray());
                        return new TableValue { Type = ti, Rows = rows };
                    }
                default: throw new NotSupportedException($"parameter type 0x{t:X2} is not supported by the stand-in");
            }
        }

        /// <summary>A bulk load (BulkLoadBCP): COLMETADATA, then a ROW token per row, then DONE.</summary>
        public static (List<(string name, TypeInfo type)> cols, List<object[]> rows) ParseBulkLoad(byte[] b)
        {
            var r = new TdsReader(b); var cols = new List<(string, TypeInfo)>(); var rows = new List<object[]>();
            while (!r.End)
            {
                byte tok = r.U8();
                if (tok == 0x81)
                {
                    int n = r.U16(); if (n == 0xFFFF) n = 0;
                    for (int i = 0; i < n; i++)
                    {
                        r.U32(); r.U16();
                        var ti = ReadTypeInfo(r);
                        if (ti.T == 0x63 || ti.T == 0x23 || ti.T == 0x22) r.UStr(r.U16()); // table name of a text column
                        cols.Add((r.BVarChar(), ti));
                    }
                }
                else if (tok == 0xD1)
                {
                    var row = new object[cols.Count];
                    for (int i = 0; i < cols.Count; i++)
                    {
                        var ti = cols[i].Item2;
                        // a text, ntext or image value comes with a text pointer and a time stamp (no pointer: null)
                        if (ti.T == 0x63 || ti.T == 0x23 || ti.T == 0x22) { int pl = r.U8(); if (pl == 0) { row[i] = null; continue; } r.P += pl + 8; }
                        row[i] = ReadValue(r, ti);
                    }
                    rows.Add(row);
                }
                else if (tok == 0xFD) break;
                else throw new NotSupportedException($"bulk load token 0x{tok:X2} is not supported by the stand-in");
            }
            return (cols, rows);
        }
    }

    /// <summary>Builds the token stream of one response.</summary>
    class TokenWriter
    {
        readonly MemoryStream ms = new MemoryStream();
        readonly BinaryWriter w;
        int lastDone = -1;
        public TokenWriter() { w = new BinaryWriter(ms, Encoding.Unicode); }
        public long Length => ms.Length;

        void BVar(string s) { s ??= ""; w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
        void UsVar(string s) { s ??= ""; w.Write((ushort)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

        public void EnvChange(byte type, string newV, string oldV)
        {
            var n = Encoding.Unicode.GetBytes(newV ?? ""); var o = Encoding.Unicode.GetBytes(oldV ?? "");
            w.Write((byte)0xE3); w.Write((ushort)(1 + 1 + n.Length + 1 + o.Length)); w.Write(type);
            w.Write((byte)(newV ?? "").Length); w.Write(n); w.Write((byte)(oldV ?? "").Length); w.Write(o);
        }

        public void EnvChangeBytes(byte type, byte[] newV, byte[] oldV)
        {
            w.Write((byte)0xE3); w.Write((ushort)(3 + newV.Length + oldV.Length)); w.Write(type);
            w.Write((byte)newV.Length); w.Write(newV); w.Write((byte)oldV.Length); w.Write(oldV);
        }

        public void LoginAck()
        {
            const string prog = "Microsoft SQL Server";
            w.Write((byte)0xAD); w.Write((ushort)(1 + 4 + 1 + prog.Length * 2 + 4));
            // The TDS version and the server version sent here are fixed and repeat the version in
            // the pre-login answer, whereas SQL Server reports the build it actually runs. Client
            // code that reads ServerVersion therefore always sees the same value.
            w.Write((byte)1); w.Write(new byte[] { 0x74, 0, 0, 4 }); BVar(prog); w.Write(new byte[] { 14, 0, 0x0C, 0x1C });
        }

        public void Message(bool error, int number, byte cls, string text, string proc = "", int line = 1, byte state = 1)
        {
            text ??= ""; if (text.Length > 4000) text = text.Substring(0, 4000);
            // Every INFO and ERROR token names this fixed server, and callers that give no
            // procedure, line or state get empty, 1 and 1. SQL Server sends its own instance name
            // and the real procedure, line and state of the message.
            const string server = "STANDIN";
            w.Write((byte)(error ? 0xAA : 0xAB));
            w.Write((ushort)(4 + 1 + 1 + 2 + text.Length * 2 + 1 + server.Length * 2 + 1 + (proc ?? "").Length * 2 + 4));
            w.Write(number); w.Write(state); w.Write(cls); UsVar(text); BVar(server); BVar(proc); w.Write(line);
        }

        public const ushort More = 1, Error = 2, Count = 0x10, Attn = 0x20;
        /// <summary>
        /// The current-command field defaults to one fixed value for every DONE, whatever statement
        /// produced it, whereas SQL Server reports the command of the statement that actually
        /// finished.
        /// </summary>
        public void Done(byte token, ushort status, long count, ushort curCmd = 0xC1)
        {
            lastDone = (int)ms.Length;
            w.Write(token); w.Write(status); w.Write(curCmd); w.Write(count);
        }
        /// <summary>Marks the last DONE as not followed by more results, or adds a final one.</summary>
        public void Final(byte token, bool error)
        {
            if (lastDone >= 0 && !error && ms.GetBuffer()[lastDone] == token && lastDone + 13 == ms.Length)
            { ms.GetBuffer()[lastDone + 1] &= 0xFE; return; }
            Done(token, (ushort)(error ? Error : 0), 0);
        }
        /// <summary>Turns the last DONE into one that announces more results.</summary>
        public void MoreAfterLast() { if (lastDone >= 0) ms.GetBuffer()[lastDone + 1] |= 1; }

        public void ReturnStatus(int v) { w.Write((byte)0x79); w.Write(v); }

        void TypeInfo(ColInfo c)
        {
            switch (c.T)
            {
                case WT.Int: w.Write((byte)0x26); w.Write((byte)4); break;
                case WT.BigInt: w.Write((byte)0x26); w.Write((byte)8); break;
                case WT.SmallInt: w.Write((byte)0x26); w.Write((byte)2); break;
                case WT.TinyInt: w.Write((byte)0x26); w.Write((byte)1); break;
                case WT.Bit: w.Write((byte)0x68); w.Write((byte)1); break;
                case WT.Float: w.Write((byte)0x6D); w.Write((byte)8); break;
                case WT.Decimal: w.Write((byte)0x6C); w.Write((byte)17); w.Write(c.Prec); w.Write(c.Scale); break;
                case WT.DateTime: w.Write((byte)0x6F); w.Write((byte)8); break;
                case WT.Guid: w.Write((byte)0x24); w.Write((byte)16); break;
                case WT.NVarChar: w.Write((byte)0xE7); w.Write((ushort)(c.Max ? 0xFFFF : 8000)); w.Write(Tds.Collation); break;
                case WT.VarBinary: w.Write((byte)0xA5); w.Write((ushort)(c.Max ? 0xFFFF : 8000)); break;
            }
        }

        public void ColMetadata(IList<ColInfo> cols)
        {
            w.Write((byte)0x81); w.Write((ushort)cols.Count);
            foreach (var c in cols) { w.Write(0); w.Write(c.Flags); TypeInfo(c); BVar(c.Name != null && c.Name.Length > 128 ? c.Name.Substring(0, 128) : c.Name); }
        }

        /// <summary>Browse mode (SET NO_BROWSETABLE ON): base tables and key columns, for SqlCommandBuilder.</summary>
        public void BrowseInfo(IList<ColInfo> cols)
        {
            var tables = cols.Where(c => !string.IsNullOrEmpty(c.BaseTable)).Select(c => c.BaseTable).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            var tb = new MemoryStream(); var tw = new BinaryWriter(tb);
            foreach (var t in tables) { tw.Write((byte)1); tw.Write((ushort)t.Length); tw.Write(Encoding.Unicode.GetBytes(t)); }
            w.Write((byte)0xA4); w.Write((ushort)tb.Length); w.Write(tb.ToArray());
            var cb = new MemoryStream(); var cw = new BinaryWriter(cb);
            for (int i = 0; i < cols.Count; i++)
            {
                var c = cols[i]; int tn = string.IsNullOrEmpty(c.BaseTable) ? 0 : tables.FindIndex(t => t.Equals(c.BaseTable, StringComparison.OrdinalIgnoreCase)) + 1;
                bool diff = tn > 0 && !string.IsNullOrEmpty(c.BaseColumn) && c.BaseColumn != c.Name;
                cw.Write((byte)(i + 1)); cw.Write((byte)tn); cw.Write((byte)((tn == 0 ? 0x04 : 0) | (c.Key ? 0x08 : 0) | (diff ? 0x20 : 0)));
                if (diff) { cw.Write((byte)c.BaseColumn.Length); cw.Write(Encoding.Unicode.GetBytes(c.BaseColumn)); }
            }
            w.Write((byte)0xA5); w.Write((ushort)cb.Length); w.Write(cb.ToArray());
        }

        public void Row(IList<ColInfo> cols, object[] vals)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < cols.Count; i++) Value(cols[i], vals[i]);
        }

        public void ReturnValue(int ordinal, string name, ColInfo c, object v)
        {
            w.Write((byte)0xAC); w.Write((ushort)ordinal); BVar(name); w.Write((byte)1); w.Write(0); w.Write((ushort)0x0009);
            TypeInfo(c); Value(c, v);
        }

        static readonly DateTime Base1900 = new DateTime(1900, 1, 1);

        void Value(ColInfo c, object v)
        {
            v = Values.To(c, v);
            if (v == null)
            {
                if (c.T == WT.NVarChar || c.T == WT.VarBinary) { if (c.Max) w.Write(ulong.MaxValue); else w.Write((ushort)0xFFFF); }
                else w.Write((byte)0);
                return;
            }
            switch (c.T)
            {
                case WT.Int: w.Write((byte)4); w.Write((int)v); break;
                case WT.BigInt: w.Write((byte)8); w.Write((long)v); break;
                case WT.SmallInt: w.Write((byte)2); w.Write((short)v); break;
                case WT.TinyInt: w.Write((byte)1); w.Write((byte)v); break;
                case WT.Bit: w.Write((byte)1); w.Write((byte)((bool)v ? 1 : 0)); break;
                case WT.Float: w.Write((byte)8); w.Write((double)v); break;
                case WT.Decimal:
                    {
                        var d = (decimal)v;
                        var bi = new BigInteger(Math.Round(Math.Abs(d) * Pow10(c.Scale)));
                        var mag = bi.ToByteArray(isUnsigned: true, isBigEndian: false);
                        var buf = new byte[16]; Array.Copy(mag, buf, Math.Min(16, mag.Length));
                        w.Write((byte)17); w.Write((byte)(d < 0 ? 0 : 1)); w.Write(buf); break;
                    }
                case WT.DateTime:
                    {
                        var dt = (DateTime)v; if (dt < new DateTime(1753, 1, 1)) dt = new DateTime(1753, 1, 1);
                        int days = (dt.Date - Base1900).Days; long t = (long)Math.Round(dt.TimeOfDay.Ticks / 10000.0 * 0.3);
                        if (t >= 25920000) { days++; t = 0; }
                        w.Write((byte)8); w.Write(days); w.Write((uint)t); break;
                    }
                case WT.Guid: w.Write((byte)16); w.Write(((Guid)v).ToByteArray()); break;
                case WT.NVarChar: Var(c, Encoding.Unicode.GetBytes((string)v)); break;
                case WT.VarBinary: Var(c, (byte[])v); break;
            }
        }

        static decimal Pow10(int n) { decimal r = 1; while (n-- > 0) r *= 10; return r; }

        void Var(ColInfo c, byte[] b)
        {
            if (!c.Max) { w.Write((ushort)b.Length); w.Write(b); return; }
            w.Write((ulong)b.Length);
            if (b.Length > 0) { w.Write(b.Length); w.Write(b); }
            w.Write(0);
        }

        public byte[] ToArray() { w.Flush(); return ms.ToArray(); }
    }
}
