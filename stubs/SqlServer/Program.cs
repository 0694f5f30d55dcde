/*
 * A plain stand-in for the scanning application's SQL Server, which can't be had here. It listens
 * on 127.0.0.1 at the port given on its command line and speaks as much TDS (Microsoft's MS-TDS)
 * as Mono's System.Data.SqlClient needs to log in and run a stored procedure sent as an RPC
 * request. It answers two procedures from the tab-separated files in the folder given as its
 * second argument; a file's first line names its columns, "ID" is an INT, a name starting with
 * "Date" a DATETIME (yyyy-MM-dd HH:mm), and any other an NVARCHAR:
 *   SCIGetPatientIDFromClinicalRef: the ID column of patients.tsv rows whose Clinical Ref is the parameter;
 *   SCIGetDocumentsByPatient: every column of documents.tsv rows whose Clinical Ref is the parameter.
 * Any other procedure or request gets a TDS error. Usage: SqlServer.exe PORT DATA_FOLDER
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Evmeria.StandIn.SqlServer
{
    public static class Program
    {
        // Each procedure: its data file and how many of that file's columns, from the left, it returns.
        private static readonly Dictionary<string, Tuple<string, int>> Procedures = new Dictionary<string, Tuple<string, int>>
        {
            { "SCIGetPatientIDFromClinicalRef", Tuple.Create("patients.tsv", 1) },
            { "SCIGetDocumentsByPatient", Tuple.Create("documents.tsv", int.MaxValue) },
        };
        // Latin1_General_CI_AS: LCID 1033, sort id 52.
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static string dataFolder;

        public static void Main(string[] args)
        {
            dataFolder = args[1];
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("Stand-in SQL Server listening on 127.0.0.1:{0}, data in {1}", args[0], dataFolder);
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
                    byte type;
                    byte[] message;
                    while ((message = ReadMessage(stream, out type)) != null)
                    {
                        if (type == 0x12) Send(stream, PreLoginResponse());
                        else if (type == 0x10) Send(stream, Tokens(w => { EnvChangeCollation(w); LoginAck(w); Done(w, 0, 0); }));
                        else if (type == 0x03) Send(stream, Tokens(w => Rpc(w, message)));
                        else if (type == 0x06) Send(stream, Tokens(w => Done(w, 0x20, 0)));
                        else Send(stream, Tokens(w => Error(w, "The stand-in SQL Server answers stored procedure calls only.")));
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>Reads packets until the one marked end-of-message; null when the client has gone.</summary>
        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!ReadFully(stream, header, 8)) return null;
                type = header[0];
                byte[] body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFully(stream, body, body.Length)) return null;
                message.Write(body, 0, body.Length);
            } while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            for (int read = 0, n; read < count; read += n)
                if ((n = stream.Read(buffer, read, count - read)) == 0) return false;
            return true;
        }

        /// <summary>Sends a tabular response in packets of at most 4096 bytes.</summary>
        private static void Send(Stream stream, byte[] payload)
        {
            const int size = 4096 - 8;
            byte packetId = 1;
            for (int offset = 0; offset == 0 || offset < payload.Length; offset += size)
            {
                int length = Math.Min(size, payload.Length - offset);
                bool last = offset + length >= payload.Length;
                byte[] packet = new byte[length + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[6] = packetId++;
                Array.Copy(payload, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
            }
        }

        private static byte[] PreLoginResponse()
        {
            // VERSION (6 bytes at offset 11) and ENCRYPTION (1 byte at offset 17): 0x02, not supported.
            return new byte[] { 0x00, 0x00, 0x0B, 0x00, 0x06, 0x01, 0x00, 0x11, 0x00, 0x01, 0xFF, 0x0F, 0x00, 0x07, 0xD0, 0x00, 0x00, 0x02 };
        }

        private static byte[] Tokens(Action<BinaryWriter> write)
        {
            MemoryStream buffer = new MemoryStream();
            write(new BinaryWriter(buffer, Encoding.Unicode));
            return buffer.ToArray();
        }

        private static void EnvChangeCollation(BinaryWriter w)
        {
            w.Write((byte)0xE3);
            w.Write((ushort)(3 + Collation.Length));
            w.Write((byte)7);
            w.Write((byte)Collation.Length);
            w.Write(Collation);
            w.Write((byte)0);
        }

        private static void LoginAck(BinaryWriter w)
        {
            const string name = "Stand-in SQL Server";
            w.Write((byte)0xAD);
            w.Write((ushort)(1 + 4 + 1 + name.Length * 2 + 4));
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar(w, name);
            w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
        }

        private static void Done(BinaryWriter w, ushort status, long rowCount)
        {
            w.Write((byte)0xFD);
            w.Write(status);
            w.Write((ushort)0);
            w.Write(rowCount);
        }

        private static void Error(BinaryWriter w, string text)
        {
            const string server = "standin";
            w.Write((byte)0xAA);
            w.Write((ushort)(4 + 1 + 1 + 2 + text.Length * 2 + 1 + server.Length * 2 + 1 + 4));
            w.Write(50000);
            w.Write((byte)1);
            w.Write((byte)16);
            w.Write((ushort)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
            BVarChar(w, server);
            BVarChar(w, "");
            w.Write(1);
            Done(w, 0x02, 0);
        }

        private static void BVarChar(BinaryWriter w, string text)
        {
            w.Write((byte)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
        }

        /// <summary>Answers an RPC request: the procedure's name, then its first parameter's value.</summary>
        private static void Rpc(BinaryWriter w, byte[] request)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(request), Encoding.Unicode);
            r.BaseStream.Position = r.ReadInt32();
            int nameLength = r.ReadUInt16();
            string procedure = nameLength == 0xFFFF ? "#" + r.ReadUInt16() : Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
            r.ReadUInt16();
            string value = r.BaseStream.Position < request.Length ? ReadParameter(r) : null;

            Tuple<string, int> procedureData;
            if (!Procedures.TryGetValue(procedure, out procedureData))
            {
                Error(w, string.Format("Could not find stored procedure '{0}'.", procedure));
                return;
            }
            string[][] lines = File.ReadAllLines(Path.Combine(dataFolder, procedureData.Item1))
                .Where(l => l.Length > 0).Select(l => l.Split('\t')).ToArray();
            string[] columns = lines[0].Take(procedureData.Item2).ToArray();
            int key = Array.IndexOf(lines[0], "Clinical Ref");
            string[][] rows = lines.Skip(1).Where(f => f[key] == value).ToArray();

            w.Write((byte)0x81);
            w.Write((ushort)columns.Length);
            foreach (string column in columns)
            {
                // Nullable: the client reads INTN and DATETIMN values with their length byte only then.
                w.Write(0);
                w.Write((ushort)1);
                if (column == "ID") w.Write(new byte[] { 0x26, 4 });
                else if (column.StartsWith("Date")) w.Write(new byte[] { 0x6F, 8 });
                else
                {
                    w.Write((byte)0xE7);
                    w.Write((ushort)8000);
                    w.Write(Collation);
                }
                BVarChar(w, column);
            }
            foreach (string[] row in rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < columns.Length; i++)
                {
                    if (columns[i] == "ID")
                    {
                        w.Write((byte)4);
                        w.Write(int.Parse(row[i]));
                    }
                    else if (columns[i].StartsWith("Date"))
                    {
                        DateTime date = DateTime.ParseExact(row[i], "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                        w.Write((byte)8);
                        w.Write((date.Date - new DateTime(1900, 1, 1)).Days);
                        w.Write((int)(date.TimeOfDay.Ticks * 300 / TimeSpan.TicksPerSecond));
                    }
                    else
                    {
                        w.Write((ushort)(row[i].Length * 2));
                        w.Write(Encoding.Unicode.GetBytes(row[i]));
                    }
                }
            }
            Done(w, 0x10, rows.Length);
        }

        /// <summary>A character parameter's value as text; null for a null value or another type.</summary>
        private static string ReadParameter(BinaryReader r)
        {
            r.ReadBytes(r.ReadByte() * 2);
            r.ReadByte();
            byte type = r.ReadByte();
            if (type != 0xE7 && type != 0xA7 && type != 0xEF && type != 0xAF) return null;
            r.ReadUInt16();
            r.ReadBytes(5);
            int length = r.ReadUInt16();
            if (length == 0xFFFF) return null;
            byte[] data = r.ReadBytes(length);
            return (type == 0xE7 || type == 0xEF) ? Encoding.Unicode.GetString(data) : Encoding.ASCII.GetString(data);
        }
    }
}
