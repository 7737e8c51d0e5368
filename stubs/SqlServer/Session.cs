// Stand-in for SQL Server: one client connection, answering the TDS 7.4 messages that the
// framework's SqlClient sends (PRELOGIN, LOGIN7, SQL batch, RPC sp_executesql, transaction
// manager requests, attention) by running the SQL on SQLite.
using System.Globalization;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// Serves one client connection on its own thread: Run reads each request message, joining its
    /// packets, passes it to a handler chosen by message type, and sends back what the handler
    /// wrote, split into packets of at most PacketSize bytes. Batch and Rpc both end in Execute,
    /// which runs the SQL through Program.Rewrite on a SQLite connection of its own and writes each
    /// result set as column metadata and rows. Transaction keeps the open SqliteTransaction in _tx,
    /// which Execute attaches to each command. Unlike SQL Server, it runs SQLite's dialect, not
    /// T-SQL, apart from those few rewrites.
    /// </summary>
    public class Session
    {
        const int PacketSize = 4096;
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static readonly DateTime BaseDate = new DateTime(1900, 1, 1);

        readonly TcpClient _client;
        readonly NetworkStream _stream;
        readonly SqliteConnection _db;
        SqliteTransaction _tx;

        enum Col { Bit, Int, BigInt, Float, DateTime, NVarChar }

        public Session(TcpClient client, string connectionString)
        {
            _client = client;
            _stream = client.GetStream();
            _db = new SqliteConnection(connectionString);
        }

        public void Run()
        {
            try
            {
                _db.Open();
                while (true)
                {
                    byte status;
                    byte[] payload;
                    int type = ReadMessage(out status, out payload);
                    if (type < 0) break;
                    // Unlike SQL Server, which also resets the session's settings and state, a
                    // reset here only rolls back an open transaction.
                    if ((status & 0x08) != 0 && _tx != null)
                    {
                        // RESETCONNECTION: a pooled connection is handed out again.
                        _tx.Rollback();
                        _tx = null;
                    }
                    var w = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
                    switch (type)
                    {
                        case 0x12: PreLogin(w); break;
                        // Unlike SQL Server, the login payload is not read at all: no user,
                        // password or database is checked, and the packet size sent back is
                        // PacketSize whatever the client asked for.
                        case 0x10: Login(w); break;
                        case 0x01: Batch(w, payload); break;
                        case 0x03: Rpc(w, payload); break;
                        case 0x0E: Transaction(w, payload); break;
                        // Unlike SQL Server, which stops the running request, attention is only
                        // acknowledged: each request is answered in full before the next message
                        // is read, so nothing is running to cancel.
                        case 0x06: Done(w, 0x20, 0, 0); break;
                        default: Error(w, "unsupported TDS message " + type); break;
                    }
                    Send(((MemoryStream)w.BaseStream).ToArray());
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            finally
            {
                _db.Dispose();
                _client.Close();
            }
        }

        #region Packets
        int ReadMessage(out byte status, out byte[] payload)
        {
            var body = new MemoryStream();
            byte[] header = new byte[8];
            int type = -1;
            status = 0;
            byte first = 0xFF;
            do
            {
                if (!ReadFully(header, 8)) { payload = null; return -1; }
                type = header[0];
                status = header[1];
                if (first == 0xFF) first = status;
                int length = (header[2] << 8) | header[3];
                byte[] part = new byte[length - 8];
                if (!ReadFully(part, part.Length)) { payload = null; return -1; }
                body.Write(part, 0, part.Length);
            } while ((status & 0x01) == 0);
            status = first;
            payload = body.ToArray();
            return type;
        }

        bool ReadFully(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = _stream.Read(buffer, read, count - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        void Send(byte[] data)
        {
            int offset = 0;
            byte id = 1;
            do
            {
                int size = Math.Min(PacketSize - 8, data.Length - offset);
                bool last = offset + size >= data.Length;
                byte[] packet = new byte[size + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((size + 8) >> 8);
                packet[3] = (byte)(size + 8);
                packet[6] = id++;
                Array.Copy(data, offset, packet, 8, size);
                _stream.Write(packet, 0, packet.Length);
                offset += size;
            } while (offset < data.Length);
        }
        #endregion

        #region Login
        static void PreLogin(BinaryWriter w)
        {
            // VERSION, ENCRYPTION (NOT_SUP), INSTOPT, MARS, then the terminator.
            byte[][] options = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[] { 0 } };
            byte[] tokens = { 0, 1, 2, 4 };
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                w.Write(tokens[i]);
                WriteBigEndian(w, offset);
                WriteBigEndian(w, options[i].Length);
                offset += options[i].Length;
            }
            w.Write((byte)0xFF);
            foreach (byte[] option in options) w.Write(option);
        }

        static void Login(BinaryWriter w)
        {
            // ENVCHANGE: collation, then packet size.
            w.Write((byte)0xE3); w.Write((ushort)(3 + Collation.Length)); w.Write((byte)7);
            w.Write((byte)Collation.Length); w.Write(Collation); w.Write((byte)0);
            byte[] size = Encoding.Unicode.GetBytes(PacketSize.ToString());
            w.Write((byte)0xE3); w.Write((ushort)(3 + 2 * size.Length)); w.Write((byte)4);
            w.Write((byte)(size.Length / 2)); w.Write(size); w.Write((byte)(size.Length / 2)); w.Write(size);
            // LOGINACK for TDS 7.4.
            byte[] name = Encoding.Unicode.GetBytes("SqlServerStandIn");
            w.Write((byte)0xAD); w.Write((ushort)(1 + 4 + 1 + name.Length + 4));
            w.Write((byte)1); w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            w.Write((byte)(name.Length / 2)); w.Write(name);
            w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            Done(w, 0, 0, 0);
        }

        static void WriteBigEndian(BinaryWriter w, int value)
        {
            w.Write((byte)(value >> 8));
            w.Write((byte)value);
        }
        #endregion

        #region Requests
        static int SkipAllHeaders(byte[] payload)
        {
            return BitConverter.ToInt32(payload, 0);
        }

        void Batch(BinaryWriter w, byte[] payload)
        {
            int start = SkipAllHeaders(payload);
            Execute(w, Encoding.Unicode.GetString(payload, start, payload.Length - start), new Dictionary<string, object>());
        }

        void Rpc(BinaryWriter w, byte[] payload)
        {
            var r = new BinaryReader(new MemoryStream(payload), Encoding.Unicode);
            r.BaseStream.Position = SkipAllHeaders(payload);
            ushort nameLength = r.ReadUInt16();
            string proc = nameLength == 0xFFFF ? "#" + r.ReadUInt16() : new string(r.ReadChars(nameLength));
            r.ReadUInt16();
            // Unlike SQL Server, which runs any stored procedure, only sp_executesql is accepted,
            // by name or as procedure id 10.
            if (proc != "#10" && !proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                Error(w, "only sp_executesql is supported, not " + proc);
                return;
            }
            var values = new List<KeyValuePair<string, object>>();
            while (r.BaseStream.Position < r.BaseStream.Length)
            {
                string name = new string(r.ReadChars(r.ReadByte()));
                r.ReadByte();
                values.Add(new KeyValuePair<string, object>(name, ReadValue(r)));
            }
            var parameters = new Dictionary<string, object>();
            for (int i = 2; i < values.Count; i++) parameters[values[i].Key] = values[i].Value;
            Execute(w, (string)values[0].Value, parameters);
        }

        static object ReadValue(BinaryReader r)
        {
            byte type = r.ReadByte();
            switch (type)
            {
                case 0xE7: // NVARCHAR
                    {
                        ushort max = r.ReadUInt16();
                        r.ReadBytes(5);
                        byte[] bytes = max == 0xFFFF ? ReadPlp(r) : ReadShortBytes(r);
                        return bytes == null ? null : Encoding.Unicode.GetString(bytes);
                    }
                case 0x63: // NTEXT, for a statement longer than 4000 characters
                    {
                        r.ReadInt32();
                        r.ReadBytes(5);
                        int length = r.ReadInt32();
                        return length < 0 ? null : Encoding.Unicode.GetString(r.ReadBytes(length));
                    }
                case 0x26: // INTN
                case 0x68: // BITN
                case 0x6D: // FLTN
                case 0x6F: // DATETIMN
                case 0x24: // GUIDN
                    {
                        r.ReadByte();
                        byte[] v = r.ReadBytes(r.ReadByte());
                        if (v.Length == 0) return null;
                        switch (type)
                        {
                            case 0x26: return v.Length == 1 ? v[0] : v.Length == 2 ? BitConverter.ToInt16(v, 0) : v.Length == 4 ? BitConverter.ToInt32(v, 0) : BitConverter.ToInt64(v, 0);
                            case 0x68: return v[0] != 0;
                            case 0x6D: return v.Length == 4 ? BitConverter.ToSingle(v, 0) : BitConverter.ToDouble(v, 0);
                            case 0x24: return new Guid(v).ToString();
                            default:
                                DateTime date = v.Length == 4
                                    ? BaseDate.AddDays(BitConverter.ToUInt16(v, 0)).AddMinutes(BitConverter.ToUInt16(v, 2))
                                    : BaseDate.AddDays(BitConverter.ToInt32(v, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(v, 4) / 0.3));
                                return date.ToString(date.Millisecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                        }
                    }
                default:
                    throw new NotSupportedException("parameter type 0x" + type.ToString("X2") + " is not supported");
            }
        }

        static byte[] ReadShortBytes(BinaryReader r)
        {
            ushort length = r.ReadUInt16();
            return length == 0xFFFF ? null : r.ReadBytes(length);
        }

        static byte[] ReadPlp(BinaryReader r)
        {
            if (r.ReadUInt64() == ulong.MaxValue) return null;
            var data = new MemoryStream();
            for (int chunk = r.ReadInt32(); chunk > 0; chunk = r.ReadInt32()) data.Write(r.ReadBytes(chunk));
            return data.ToArray();
        }

        void Transaction(BinaryWriter w, byte[] payload)
        {
            ushort request = BitConverter.ToUInt16(payload, SkipAllHeaders(payload));
            // Unlike SQL Server, every transaction gets the same descriptor, 1, and only the
            // begin, commit and rollback requests are handled.
            byte[] descriptor = BitConverter.GetBytes(1L);
            try
            {
                if (request == 5)
                {
                    _tx = _db.BeginTransaction();
                    EnvChange(w, 8, descriptor, new byte[0]);
                }
                else if (request == 7 || request == 8)
                {
                    if (request == 7) _tx.Commit(); else _tx.Rollback();
                    _tx = null;
                    EnvChange(w, (byte)(request == 7 ? 9 : 10), new byte[0], descriptor);
                }
                else
                {
                    Error(w, "unsupported transaction request " + request);
                    return;
                }
                Done(w, 0, 0, 0);
            }
            catch (Exception ex)
            {
                Error(w, ex.Message);
            }
        }

        static void EnvChange(BinaryWriter w, byte type, byte[] newValue, byte[] oldValue)
        {
            w.Write((byte)0xE3); w.Write((ushort)(3 + newValue.Length + oldValue.Length)); w.Write(type);
            w.Write((byte)newValue.Length); w.Write(newValue); w.Write((byte)oldValue.Length); w.Write(oldValue);
        }
        #endregion

        #region Results
        void Execute(BinaryWriter w, string sql, Dictionary<string, object> parameters)
        {
            var results = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
            try
            {
                using (var cmd = _db.CreateCommand())
                {
                    cmd.CommandText = Program.Rewrite(sql);
                    cmd.Transaction = _tx;
                    foreach (var p in parameters) cmd.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
                    using (var reader = cmd.ExecuteReader())
                    {
                        do
                        {
                            if (reader.FieldCount > 0) WriteResult(results, reader);
                        } while (reader.NextResult());
                        int affected = reader.RecordsAffected;
                        Done(results, (ushort)(affected >= 0 ? 0x10 : 0), 0xC3, affected >= 0 ? affected : 0);
                    }
                }
                w.Write(((MemoryStream)results.BaseStream).ToArray());
            }
            catch (Exception ex)
            {
                Error(w, ex.Message);
            }
        }

        static void WriteResult(BinaryWriter w, SqliteDataReader reader)
        {
            int count = reader.FieldCount;
            var rows = new List<object[]>();
            string[] declared = new string[count];
            for (int i = 0; i < count; i++) declared[i] = DeclaredType(reader, i);
            while (reader.Read())
            {
                object[] row = new object[count];
                reader.GetValues(row);
                rows.Add(row);
            }

            Col[] types = new Col[count];
            w.Write((byte)0x81);
            w.Write((ushort)count);
            for (int i = 0; i < count; i++)
            {
                types[i] = ColumnType(declared[i], rows, i);
                w.Write(0); w.Write((ushort)0x0001);
                // Unlike SQL Server, which describes each column by its declared type, only these
                // six types are sent, and every other column goes out as NVARCHAR.
                switch (types[i])
                {
                    case Col.Bit: w.Write((byte)0x68); w.Write((byte)1); break;
                    case Col.Int: w.Write((byte)0x26); w.Write((byte)4); break;
                    case Col.BigInt: w.Write((byte)0x26); w.Write((byte)8); break;
                    case Col.Float: w.Write((byte)0x6D); w.Write((byte)8); break;
                    case Col.DateTime: w.Write((byte)0x6F); w.Write((byte)8); break;
                    default: w.Write((byte)0xE7); w.Write((ushort)0xFFFF); w.Write(Collation); break;
                }
                string name = reader.GetName(i);
                w.Write((byte)name.Length);
                w.Write(name.ToCharArray());
            }

            foreach (object[] row in rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < count; i++) WriteCell(w, types[i], row[i]);
            }
            Done(w, 0x11, 0xC1, rows.Count);
        }

        static string DeclaredType(SqliteDataReader reader, int i)
        {
            try
            {
                return reader.GetDataTypeName(i).ToUpperInvariant();
            }
            catch (InvalidOperationException)
            {
                return "";
            }
        }

        /// <summary>
        /// The column's declared type decides; an expression with no declared type is typed by its
        /// values.
        /// </summary>
        static Col ColumnType(string declared, List<object[]> rows, int i)
        {
            if (declared.Contains("BIT")) return Col.Bit;
            if (declared.Contains("BIGINT")) return Col.BigInt;
            if (declared.Contains("INT")) return Col.Int;
            if (declared.Contains("FLOAT") || declared.Contains("REAL") || declared.Contains("DOUBLE")) return Col.Float;
            if (declared.Contains("DATE")) return Col.DateTime;
            if (declared != "" && declared != "TEXT" && declared != "BLOB") return Col.NVarChar;
            var values = rows.Select(row => row[i]).Where(v => v != DBNull.Value).ToList();
            if (values.Count > 0 && values.All(v => v is long)) return values.All(v => (long)v >= int.MinValue && (long)v <= int.MaxValue) ? Col.Int : Col.BigInt;
            if (values.Count > 0 && values.All(v => v is double || v is long)) return Col.Float;
            return Col.NVarChar;
        }

        static void WriteCell(BinaryWriter w, Col type, object value)
        {
            value = Convert(type, value);
            if (type == Col.NVarChar)
            {
                if (value == null) { w.Write(ulong.MaxValue); return; }
                byte[] text = Encoding.Unicode.GetBytes((string)value);
                w.Write((ulong)text.Length);
                if (text.Length > 0) { w.Write(text.Length); w.Write(text); }
                w.Write(0);
                return;
            }
            if (value == null) { w.Write((byte)0); return; }
            switch (type)
            {
                case Col.Bit: w.Write((byte)1); w.Write((bool)value ? (byte)1 : (byte)0); break;
                case Col.Int: w.Write((byte)4); w.Write((int)(long)value); break;
                case Col.BigInt: w.Write((byte)8); w.Write((long)value); break;
                case Col.Float: w.Write((byte)8); w.Write((double)value); break;
                default:
                    DateTime date = (DateTime)value;
                    w.Write((byte)8);
                    w.Write((date.Date - BaseDate).Days);
                    w.Write((uint)Math.Min(25919999, Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3)));
                    break;
            }
        }

        /// <summary>
        /// Turns a SQLite value into the column's type; a value that does not fit is sent as NULL.
        /// </summary>
        static object Convert(Col type, object value)
        {
            if (value == null || value == DBNull.Value) return null;
            string text = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            switch (type)
            {
                case Col.Bit:
                    if (value is long) return (long)value != 0;
                    return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
                case Col.Int:
                case Col.BigInt:
                    long number;
                    if (value is long) return value;
                    return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? (object)number : null;
                case Col.Float:
                    double real;
                    return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out real) ? (object)real : null;
                case Col.DateTime:
                    DateTime date;
                    return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? (object)date : null;
                default:
                    return text;
            }
        }

        static void Done(BinaryWriter w, ushort status, ushort command, long rows)
        {
            w.Write((byte)0xFD); w.Write(status); w.Write(command); w.Write(rows);
        }

        /// <summary>
        /// An ERROR token of class 16 followed by DONE_ERROR, so the client raises a SqlException.
        /// </summary>
        static void Error(BinaryWriter w, string message)
        {
            byte[] text = Encoding.Unicode.GetBytes(message);
            byte[] server = Encoding.Unicode.GetBytes("SqlServerStandIn");
            w.Write((byte)0xAA);
            w.Write((ushort)(4 + 1 + 1 + 2 + text.Length + 1 + server.Length + 1 + 4));
            // Unlike SQL Server, which sends each error's own number and state, every error here
            // is number 50000, state 1, class 16, with SQLite's or this code's message as text.
            w.Write(50000); w.Write((byte)1); w.Write((byte)16);
            w.Write((ushort)(text.Length / 2)); w.Write(text);
            w.Write((byte)(server.Length / 2)); w.Write(server);
            w.Write((byte)0);
            w.Write(1);
            Done(w, 0x02, 0, 0);
        }
        #endregion
    }
}
