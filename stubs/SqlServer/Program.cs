// Stand-in for the host's SQL Server account database, which these machines lack. It is no SQL
// Server: a small TDS server on 127.0.0.1 that answers what the tool's SqlClient sends (PRELOGIN,
// LOGIN7, SQL batches, stored procedure calls) and hands the SQL to SQLite. It keeps the bodies of
// CREATE PROCEDURE itself and runs them on SQLite with the parameters bound by name.
// Usage: SqlServer [port] [data file]; by default port 14333 and an in-memory database. A data file
// that does not exist yet, and the in-memory database, start from schema.sql beside the program.
namespace SqlServer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using Microsoft.Data.Sqlite;

    public static class Program
    {
        private const int PacketSize = 4096;
        private const byte INTN = 0x26, BITN = 0x68, FLTN = 0x6D, DATETIMEN = 0x6F, NVARCHAR = 0xE7;
        private const ushort DONE_MORE = 0x01, DONE_ERROR = 0x02, DONE_COUNT = 0x10;
        // SQL_Latin1_General_CP1_CI_AS: LCID 0x0409 with its flags, then sort id 52.
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly DateTime SqlEpoch = new DateTime(1900, 1, 1);

        private static SqliteConnection db;
        /// <summary>
        /// Procedures live only in this dictionary, in memory, unlike SQL Server, which stores them
        /// in the database.
        /// </summary>
        private static readonly Dictionary<string, (string[] Names, string Body)> procedures =
            new Dictionary<string, (string[], string)>(StringComparer.OrdinalIgnoreCase);

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 14333;
            string dataFile = args.Length > 1 ? args[1] : ":memory:";
            bool fresh = dataFile == ":memory:" || !File.Exists(dataFile);
            db = new SqliteConnection("Data Source=" + dataFile);
            db.Open();
            if (fresh)
            {
                string schema = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql"));
                foreach (string batch in Regex.Split(schema, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    Batch(batch);
                }
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    while (true)
                    {
                        byte type;
                        byte[] message = ReadMessage(stream, out type);
                        if (message == null)
                        {
                            return;
                        }
                        byte[] reply;
                        try
                        {
                            switch (type)
                            {
                                case 18: reply = PreLogin(); break;
                                case 16: reply = Login(); break;
                                case 1: reply = Batch(Encoding.Unicode.GetString(message, HeadersLength(message), message.Length - HeadersLength(message))); break;
                                case 3: reply = Rpc(message); break;
                                // Answers an attention at once; each request here runs to its end
                                // before the next message is read, so nothing is cancelled.
                                case 6: reply = Done(0xFD, 0x20, 0); break;
                                // Other requests, such as transaction manager requests, get an
                                // error here, where SQL Server answers them.
                                default: throw new NotSupportedException("Unsupported request type " + type);
                            }
                        }
                        catch (Exception ex)
                        {
                            reply = Error(ex.Message);
                        }
                        Send(stream, reply);
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!ReadFully(stream, header, 8))
                {
                    return null;
                }
                type = header[0];
                byte[] body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFully(stream, body, body.Length))
                {
                    return null;
                }
                message.Write(body, 0, body.Length);
            }
            while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        private static void Send(Stream stream, byte[] reply)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int length = Math.Min(PacketSize - 8, reply.Length - offset);
                bool last = offset + length == reply.Length;
                byte[] packet = new byte[length + 8];
                packet[0] = 4;
                packet[1] = (byte)(last ? 1 : 0);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[6] = packetId++;
                Array.Copy(reply, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                offset += length;
            }
            while (offset < reply.Length);
        }

        private static int HeadersLength(byte[] message)
        {
            return BitConverter.ToInt32(message, 0);
        }

        /// <summary>
        /// Answers ENCRYPTION with 2, not supported, unlike SQL Server, which can encrypt the login
        /// or the whole connection; a client that requires encryption cannot connect.
        /// </summary>
        private static byte[] PreLogin()
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS (off).
            byte[][] options = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
            MemoryStream data = new MemoryStream();
            BinaryWriter w = new BinaryWriter(data);
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                w.Write((byte)i);
                WriteBigEndian(w, offset);
                WriteBigEndian(w, options[i].Length);
                offset += options[i].Length;
            }
            w.Write((byte)0xFF);
            foreach (byte[] option in options)
            {
                w.Write(option);
            }
            return data.ToArray();
        }

        private static void WriteBigEndian(BinaryWriter w, int value)
        {
            w.Write((byte)(value >> 8));
            w.Write((byte)value);
        }

        /// <summary>
        /// Accepts every login unread: user, password and requested database are ignored and the
        /// answer always names master, where SQL Server checks the credentials and opens the
        /// database the login asks for.
        /// </summary>
        private static byte[] Login()
        {
            MemoryStream data = new MemoryStream();
            BinaryWriter w = new BinaryWriter(data);
            EnvChange(w, 1, BVarChar("master"), BVarChar("master"));
            EnvChange(w, 7, new byte[] { 5 }.Concat(Collation).ToArray(), new byte[] { 0 });
            EnvChange(w, 4, BVarChar(PacketSize.ToString()), BVarChar(PacketSize.ToString()));
            byte[] name = BVarChar("SQL Server stand-in");
            w.Write((byte)0xAD);
            w.Write((ushort)(1 + 4 + name.Length + 4));
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            w.Write(name);
            w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            w.Write(Done(0xFD, 0, 0));
            return data.ToArray();
        }

        private static void EnvChange(BinaryWriter w, byte type, byte[] newValue, byte[] oldValue)
        {
            w.Write((byte)0xE3);
            w.Write((ushort)(1 + newValue.Length + oldValue.Length));
            w.Write(type);
            w.Write(newValue);
            w.Write(oldValue);
        }

        private static byte[] BVarChar(string text)
        {
            return new[] { (byte)text.Length }.Concat(Encoding.Unicode.GetBytes(text)).ToArray();
        }

        private static byte[] Done(byte token, ushort status, long rows)
        {
            MemoryStream data = new MemoryStream();
            BinaryWriter w = new BinaryWriter(data);
            w.Write(token);
            w.Write(status);
            w.Write((ushort)0);
            w.Write(rows);
            return data.ToArray();
        }

        private static byte[] Error(string message)
        {
            MemoryStream data = new MemoryStream();
            BinaryWriter w = new BinaryWriter(data);
            byte[] text = Encoding.Unicode.GetBytes(message);
            w.Write((byte)0xAA);
            w.Write((ushort)(4 + 1 + 1 + 2 + text.Length + 1 + 1 + 4));
            w.Write(50000);
            w.Write((byte)1);
            w.Write((byte)16);
            w.Write((ushort)message.Length);
            w.Write(text);
            w.Write((byte)0);
            w.Write((byte)0);
            w.Write(1);
            w.Write(Done(0xFD, DONE_ERROR, 0));
            return data.ToArray();
        }

        /// <summary>
        /// Keeps or forgets a procedure, or runs the batch on SQLite.
        /// </summary>
        private static byte[] Batch(string sql)
        {
            // ISNULL is a keyword of SQLite, whose IFNULL is T-SQL's ISNULL.
            sql = Regex.Replace(sql, @"\bisnull\s*\(", "ifnull(", RegexOptions.IgnoreCase);
            // Only a batch that begins with CREATE PROCEDURE is kept, and its body is not checked
            // until a call runs it, where SQL Server parses it at creation.
            Match create = Regex.Match(sql, @"^\s*CREATE\s+PROC(?:EDURE)?\s+(?:\[?dbo\]?\.)?\[?(\w+)\]?(.*?)\bAS\b(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Match drop = Regex.Match(sql, @"\bDROP\s+PROC(?:EDURE)?\s+(?:\[?dbo\]?\.)?\[?(\w+)", RegexOptions.IgnoreCase);
            lock (procedures)
            {
                if (create.Success)
                {
                    string[] names = Regex.Matches(create.Groups[2].Value, @"@\w+").Select(m => m.Value).ToArray();
                    procedures[create.Groups[1].Value] = (names, create.Groups[3].Value);
                    return Done(0xFD, 0, 0);
                }
                if (drop.Success)
                {
                    procedures.Remove(drop.Groups[1].Value);
                    return Done(0xFD, 0, 0);
                }
                if (sql.Trim().Length == 0)
                {
                    return Done(0xFD, 0, 0);
                }
                return Run(sql);
            }
        }

        /// <summary>
        /// Runs a stored procedure call: its name, then each parameter's name, status, type and value.
        /// </summary>
        private static byte[] Rpc(byte[] message)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(message));
            r.BaseStream.Position = HeadersLength(message);
            int nameLength = r.ReadUInt16();
            string name = nameLength == 0xFFFF ? "#" + r.ReadUInt16() : Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
            r.ReadUInt16();
            Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            while (r.BaseStream.Position < message.Length && message[r.BaseStream.Position] < 0x80)
            {
                string parameter = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
                r.ReadByte();
                values[parameter] = ReadValue(r);
            }
            lock (procedures)
            {
                (string[] Names, string Body) procedure;
                if (!procedures.TryGetValue(name, out procedure))
                {
                    return Error("Could not find stored procedure '" + name + "'.");
                }
                using (SqliteCommand command = db.CreateCommand())
                {
                    command.CommandText = procedure.Body;
                    foreach (string parameter in procedure.Names)
                    {
                        object value;
                        // A parameter the call leaves out is bound to NULL and one the procedure
                        // does not declare is dropped; SQL Server reports an error for an
                        // undeclared one and for a missing one without a default.
                        command.Parameters.AddWithValue(parameter, values.TryGetValue(parameter, out value) && value != null ? value : DBNull.Value);
                    }
                    // The body runs with ExecuteNonQuery, so a SELECT in it sends no rows, the
                    // return status is always 0 and output parameters never come back, unlike SQL
                    // Server.
                    int rows = command.ExecuteNonQuery();
                    return new byte[] { 0x79, 0, 0, 0, 0 }.Concat(Done(0xFE, DONE_COUNT, Math.Max(rows, 0))).ToArray();
                }
            }
        }

        private static object ReadValue(BinaryReader r)
        {
            byte type = r.ReadByte();
            switch (type)
            {
                case INTN:
                case BITN:
                case FLTN:
                case DATETIMEN:
                    r.ReadByte();
                    int length = r.ReadByte();
                    if (length == 0)
                    {
                        return null;
                    }
                    byte[] bytes = r.ReadBytes(length);
                    if (type == BITN)
                    {
                        return bytes[0] != 0;
                    }
                    if (type == FLTN)
                    {
                        return length == 4 ? BitConverter.ToSingle(bytes, 0) : BitConverter.ToDouble(bytes, 0);
                    }
                    if (type == DATETIMEN)
                    {
                        return length == 4
                            ? SqlEpoch.AddDays(BitConverter.ToUInt16(bytes, 0)).AddMinutes(BitConverter.ToUInt16(bytes, 2))
                            : SqlEpoch.AddDays(BitConverter.ToInt32(bytes, 0)).AddMilliseconds(BitConverter.ToUInt32(bytes, 4) / 0.3);
                    }
                    return length == 1 ? bytes[0] : length == 2 ? BitConverter.ToInt16(bytes, 0) : length == 4 ? BitConverter.ToInt32(bytes, 0) : BitConverter.ToInt64(bytes, 0);
                case 0x6A:
                case 0x6C:
                    r.ReadByte();
                    r.ReadByte();
                    byte scale = r.ReadByte();
                    int size = r.ReadByte();
                    if (size == 0)
                    {
                        return null;
                    }
                    bool positive = r.ReadByte() == 1;
                    byte[] magnitude = new byte[16];
                    r.ReadBytes(size - 1).CopyTo(magnitude, 0);
                    return new decimal(BitConverter.ToInt32(magnitude, 0), BitConverter.ToInt32(magnitude, 4), BitConverter.ToInt32(magnitude, 8), !positive, scale);
                case NVARCHAR:
                case 0xEF:
                case 0xA7:
                case 0xAF:
                    int maxLength = r.ReadUInt16();
                    r.ReadBytes(5);
                    Encoding encoding = type == NVARCHAR || type == 0xEF ? Encoding.Unicode : Encoding.Latin1;
                    if (maxLength != 0xFFFF)
                    {
                        int textLength = r.ReadUInt16();
                        return textLength == 0xFFFF ? null : encoding.GetString(r.ReadBytes(textLength));
                    }
                    if (r.ReadUInt64() == ulong.MaxValue)
                    {
                        return null;
                    }
                    MemoryStream text = new MemoryStream();
                    for (int chunk = r.ReadInt32(); chunk > 0; chunk = r.ReadInt32())
                    {
                        text.Write(r.ReadBytes(chunk), 0, chunk);
                    }
                    return encoding.GetString(text.ToArray());
                default:
                    throw new NotSupportedException("Unsupported parameter type 0x" + type.ToString("X2"));
            }
        }

        /// <summary>
        /// Runs a batch on SQLite: each result set as COLMETADATA, ROW tokens and DONE, or one DONE
        /// with the rows affected.
        /// </summary>
        private static byte[] Run(string sql)
        {
            MemoryStream data = new MemoryStream();
            BinaryWriter w = new BinaryWriter(data);
            using (SqliteCommand command = db.CreateCommand())
            {
                command.CommandText = sql;
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    bool more = reader.FieldCount > 0;
                    while (more)
                    {
                        List<object[]> rows = new List<object[]>();
                        byte[] types = Enumerable.Repeat(NVARCHAR, reader.FieldCount).ToArray();
                        while (reader.Read())
                        {
                            object[] row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            if (rows.Count == 0)
                            {
                                for (int i = 0; i < types.Length; i++)
                                {
                                    // Types are taken at the first row; a result with no rows
                                    // sends every column as nvarchar, where SQL Server sends each
                                    // column's own type.
                                    types[i] = TypeOf(reader.GetDataTypeName(i));
                                }
                            }
                            rows.Add(row);
                        }
                        WriteColumns(w, reader, types);
                        foreach (object[] row in rows)
                        {
                            w.Write((byte)0xD1);
                            for (int i = 0; i < row.Length; i++)
                            {
                                WriteValue(w, types[i], row[i]);
                            }
                        }
                        more = reader.NextResult() && reader.FieldCount > 0;
                        w.Write(Done(0xFD, (ushort)(DONE_COUNT | (more ? DONE_MORE : 0)), rows.Count));
                    }
                    if (data.Length == 0)
                    {
                        w.Write(Done(0xFD, DONE_COUNT, Math.Max(reader.RecordsAffected, 0)));
                    }
                }
            }
            return data.ToArray();
        }

        /// <summary>
        /// The type sent for a column: from its declared type, else from SQLite's type of its value.
        /// </summary>
        private static byte TypeOf(string declared)
        {
            declared = declared.ToUpperInvariant();
            if (declared == "BIT")
            {
                return BITN;
            }
            if (declared.Contains("INT"))
            {
                return INTN;
            }
            if (declared.Contains("DATE"))
            {
                return DATETIMEN;
            }
            // Decimal, numeric and money columns go out as float, so the client reads a double
            // where SQL Server would send decimal or money.
            if (new[] { "DEC", "NUM", "REAL", "FLOA", "DOUB", "MONEY" }.Any(declared.Contains))
            {
                return FLTN;
            }
            return NVARCHAR;
        }

        private static void WriteColumns(BinaryWriter w, SqliteDataReader reader, byte[] types)
        {
            w.Write((byte)0x81);
            w.Write((ushort)types.Length);
            for (int i = 0; i < types.Length; i++)
            {
                w.Write(0);
                w.Write((ushort)0x0001);
                w.Write(types[i]);
                if (types[i] == NVARCHAR)
                {
                    // Text columns always go out as nvarchar of 8000 bytes, whatever length they
                    // were declared with.
                    w.Write((ushort)8000);
                    w.Write(Collation);
                }
                else
                {
                    // Integers always go out as 4-byte int, where SQL Server sends bigint for a
                    // bigint column.
                    w.Write((byte)(types[i] == INTN ? 4 : types[i] == BITN ? 1 : 8));
                }
                w.Write(BVarChar(reader.GetName(i)));
            }
        }

        private static void WriteValue(BinaryWriter w, byte type, object value)
        {
            DateTime date = DateTime.MinValue;
            bool isNull = value == null || value is DBNull
                || (type == DATETIMEN && !DateTime.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out date));
            if (type == NVARCHAR)
            {
                byte[] text = isNull ? null : Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                w.Write((ushort)(isNull ? 0xFFFF : text.Length));
                w.Write(text ?? new byte[0]);
                return;
            }
            if (isNull)
            {
                w.Write((byte)0);
            }
            else if (type == INTN)
            {
                w.Write((byte)4);
                w.Write(Convert.ToInt32(value, CultureInfo.InvariantCulture));
            }
            else if (type == BITN)
            {
                w.Write((byte)1);
                w.Write((byte)(Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0 ? 1 : 0));
            }
            else if (type == FLTN)
            {
                w.Write((byte)8);
                w.Write(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
            else
            {
                w.Write((byte)8);
                w.Write((date - SqlEpoch).Days);
                w.Write((uint)Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3));
            }
        }
    }
}
