// Stand-in for a weighing scale device: a TCP server on 127.0.0.1 that speaks the scale agent's
// frames, keeps the records written to it and answers reads and deletes from them.
//
// Usage: ScaleStandIn.exe <port> <scaleType> [--key TT=OFF:LEN[:ORD]]... [--record TT:KEYHEX:DATAHEX]... [--dump FILE]
//   port        TCP port on 127.0.0.1 (0 picks a free one); "Listening 127.0.0.1:<port>" is printed when ready
//   scaleType   model code the type probe answers with: a number (12, 0x12) or a ScaleTypeEnum name
//   --key       where the record key sits in the records, read and delete requests of table TT (hex):
//               LEN bytes at OFF; the last ORD of them (default LEN) are a little-endian number that a
//               read may step over, the others must match exactly. Default 0:2. LEN 0: one record only.
//   --record    a record the scale holds from the start (e.g. device information, sales reports)
//   --dump      FILE gets every stored record as "TT KEYHEX DATAHEX" lines after each change
//
// Frame (both directions, little-endian):
//   off 0  Start 0x02
//   off 1  TotalLength u16 = 8 + payload length (the bytes from cmdrsp to the end of the payload)
//   off 3  PageNum u16 = record count; off 5 PageLength u16 = length of one record
//   off 7  cmdrsp u8 (0 request, 1 reply)
//   off 8  Command u16: high byte the table, low byte 1 update, 2 read, 3 delete; 0x00EE type probe
//   off 10 Control u16: request low nibble 1 write, 2 read, 3 delete, 4 delete all;
//          reply bits 12-15 response code (0 OK, 0xC000 end of data), bits 4-11 scale model code
//   off 12 DepartNo u16, off 14 DeviceNo u8, off 15 payload
//   end    CRC-16 (poly 0x1021, init 0, not reflected, no final xor) of bytes 1 to the end of the
//          payload, high byte first
// Every reply is one send: ACK 0x66 followed by a frame; a frame that fails its checks gets NAK 0x15.
// Update: the PageNum records are stored (a record with the same key is replaced); the reply carries them
// back. Read: the reply carries the stored record of that table with the least key at or above the
// requested one, or no payload and response 0xC000 when there is none. Delete: the record with the key
// goes. Delete all: every record of the table goes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ScaleStandIn
{
    internal static class Program
    {
        private const byte STX = 0x02;
        private const byte ACK = 0x66;
        private const byte NAK = 0x15;
        private const int HeaderSize = 15;
        private const ushort ProbeCommand = 0x00EE;
        private const ushort EndOfData = 0xC000;
        private const ushort UnknownRequest = 0x4000;

        private static readonly object _lock = new object();
        private static readonly List<Record> _records = new List<Record>();
        private static readonly Dictionary<byte, int[]> _keys = new Dictionary<byte, int[]>();
        private static ushort _scaleType;
        private static string _dumpFile;

        private class Record
        {
            public byte Table;
            public byte[] Key;
            public byte[] Data;
        }

        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: ScaleStandIn <port> <scaleType> [--key TT=OFF:LEN[:ORD]] [--record TT:KEYHEX:DATAHEX] [--dump FILE]");
                return 2;
            }
            int port = int.Parse(args[0]);
            _scaleType = ParseScaleType(args[1]);
            for (int i = 2; i + 1 < args.Length; i += 2)
            {
                string value = args[i + 1];
                switch (args[i])
                {
                    case "--key":
                        string[] kv = value.Split('=');
                        int[] spec = kv[1].Split(':').Select(int.Parse).ToArray();
                        _keys[Hex(kv[0])[0]] = new[] { spec[0], spec[1], spec.Length > 2 ? spec[2] : spec[1] };
                        break;
                    case "--record":
                        string[] parts = value.Split(':');
                        _records.Add(new Record { Table = Hex(parts[0])[0], Key = Hex(parts[1]), Data = Hex(parts[2]) });
                        break;
                    case "--dump":
                        _dumpFile = value;
                        break;
                    default:
                        throw new ArgumentException("unknown option " + args[i]);
                }
            }
            Dump();

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Listening 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// A model code as a number, or a ScaleTypeEnum name looked up in MTStdDataExchange beside this program.
        /// </summary>
        private static ushort ParseScaleType(string text)
        {
            ushort code;
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return ushort.Parse(text.Substring(2), NumberStyles.HexNumber);
            if (ushort.TryParse(text, out code))
                return code;
            Type type = Type.GetType("MTStdDataExchange.Entity.ScaleTypeEnum, MTStdDataExchange", true);
            return Convert.ToUInt16(Enum.Parse(type, text));
        }

        /// <summary>
        /// Answers the frames of one connection until the agent closes it.
        /// </summary>
        private static void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    while (true)
                    {
                        byte[] header = new byte[3];
                        if (!ReadFull(stream, header, 0, 3))
                            return;
                        if (header[0] != STX)
                        {
                            // Not a frame start: whatever came with it is dropped and refused.
                            while (stream.DataAvailable)
                                stream.ReadByte();
                            stream.Write(new[] { NAK }, 0, 1);
                            continue;
                        }
                        int total = BitConverter.ToUInt16(header, 1);
                        byte[] frame = new byte[total + 9];
                        Array.Copy(header, frame, 3);
                        if (total < 8 || !ReadFull(stream, frame, 3, frame.Length - 3))
                            return;
                        byte[] reply = Answer(frame);
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private static bool ReadFull(NetworkStream stream, byte[] buf, int offset, int count)
        {
            while (count > 0)
            {
                int n = stream.Read(buf, offset, count);
                if (n <= 0)
                    return false;
                offset += n;
                count -= n;
            }
            return true;
        }

        /// <summary>
        /// The reply to one whole frame (start byte to CRC).
        /// </summary>
        private static byte[] Answer(byte[] frame)
        {
            int length = frame.Length - HeaderSize - 2;
            ushort pageNum = BitConverter.ToUInt16(frame, 3);
            ushort pageLength = BitConverter.ToUInt16(frame, 5);
            ushort command = BitConverter.ToUInt16(frame, 8);
            ushort control = BitConverter.ToUInt16(frame, 10);
            ushort crc = CalcCRC16(frame, 1, frame.Length - 2);
            if (frame[frame.Length - 2] != (byte)(crc >> 8) || frame[frame.Length - 1] != (byte)crc
                || (pageNum > 0 && pageNum * pageLength != length))
            {
                Console.WriteLine("Refused frame " + BitConverter.ToString(frame));
                return new[] { NAK };
            }
            byte[] payload = new byte[length];
            Array.Copy(frame, HeaderSize, payload, 0, length);
            byte table = (byte)(command >> 8);
            int op = control & 0x0F;
            if (command == ProbeCommand)
            {
                Console.WriteLine("Type probe");
                return Reply(frame, 0, control, null);
            }
            Console.WriteLine("Command 0x" + command.ToString("X4") + " control 0x" + control.ToString("X4") + " records " + pageNum
                + " payload " + length + " key " + ToHex(KeyOf(table, payload)));

            lock (_lock)
            {
                switch (op)
                {
                    case 1:
                        for (int i = 0; i < pageNum; i++)
                        {
                            byte[] data = new byte[pageLength];
                            Array.Copy(payload, i * pageLength, data, 0, pageLength);
                            Record record = new Record { Table = table, Key = KeyOf(table, data), Data = data };
                            _records.RemoveAll(r => Same(r, record.Table, record.Key));
                            _records.Add(record);
                        }
                        Dump();
                        return Reply(frame, 0, control, payload, pageNum);
                    case 2:
                        Record found = Next(table, KeyOf(table, payload));
                        return found == null ? Reply(frame, EndOfData, control, null) : Reply(frame, 0, control, found.Data);
                    case 3:
                        byte[] key = KeyOf(table, payload);
                        _records.RemoveAll(r => Same(r, table, key));
                        Dump();
                        return Reply(frame, 0, control, null);
                    case 4:
                        _records.RemoveAll(r => r.Table == table);
                        Dump();
                        return Reply(frame, 0, control, null);
                    default:
                        return Reply(frame, UnknownRequest, control, null);
                }
            }
        }

        /// <summary>
        /// ACK and a frame with the request's command, the response code and this scale's model code.
        /// </summary>
        private static byte[] Reply(byte[] request, ushort response, ushort control, byte[] payload, int count = 1)
        {
            payload = payload ?? new byte[0];
            byte[] reply = new byte[1 + HeaderSize + payload.Length + 2];
            reply[0] = ACK;
            reply[1] = STX;
            BitConverter.GetBytes((ushort)(8 + payload.Length)).CopyTo(reply, 2);
            count = payload.Length > 0 ? count : 0;
            BitConverter.GetBytes((ushort)count).CopyTo(reply, 4);
            BitConverter.GetBytes((ushort)(count > 0 ? payload.Length / count : 0)).CopyTo(reply, 6);
            reply[8] = 1;
            Array.Copy(request, 8, reply, 9, 2);
            BitConverter.GetBytes((ushort)(response | (_scaleType & 0xFF) << 4 | control & 0x0F)).CopyTo(reply, 11);
            Array.Copy(request, 12, reply, 13, 3);
            payload.CopyTo(reply, 1 + HeaderSize);
            ushort crc = CalcCRC16(reply, 2, reply.Length - 2);
            reply[reply.Length - 2] = (byte)(crc >> 8);
            reply[reply.Length - 1] = (byte)crc;
            return reply;
        }

        private static int[] KeySpec(byte table)
        {
            int[] spec;
            return _keys.TryGetValue(table, out spec) ? spec : new[] { 0, 2, 2 };
        }

        private static byte[] KeyOf(byte table, byte[] data)
        {
            int[] spec = KeySpec(table);
            byte[] key = new byte[spec[1]];
            Array.Copy(data, spec[0], key, 0, Math.Min(spec[1], Math.Max(0, data.Length - spec[0])));
            return key;
        }

        private static bool Same(Record r, byte table, byte[] key)
        {
            return r.Table == table && r.Key.SequenceEqual(key);
        }

        /// <summary>
        /// The record of the table whose fixed key bytes equal the request's and whose ordered part is the
        /// least at or above the requested one.
        /// </summary>
        private static Record Next(byte table, byte[] key)
        {
            int fixedLength = key.Length - KeySpec(table)[2];
            return _records
                .Where(r => r.Table == table && r.Key.Length == key.Length
                    && r.Key.Take(fixedLength).SequenceEqual(key.Take(fixedLength))
                    && Compare(r.Key, key, fixedLength) >= 0)
                .OrderBy(r => r.Key, Comparer<byte[]>.Create((a, b) => Compare(a, b, fixedLength)))
                .FirstOrDefault();
        }

        /// <summary>
        /// Compares key bytes from fixedLength on as little-endian unsigned numbers.
        /// </summary>
        private static int Compare(byte[] a, byte[] b, int fixedLength)
        {
            for (int i = a.Length - 1; i >= fixedLength; i--)
            {
                if (a[i] != b[i])
                    return a[i].CompareTo(b[i]);
            }
            return 0;
        }

        private static void Dump()
        {
            if (_dumpFile == null)
                return;
            StringBuilder text = new StringBuilder();
            foreach (Record r in _records.OrderBy(r => r.Table).ThenBy(r => r.Key, Comparer<byte[]>.Create((a, b) => Compare(a, b, 0))))
                text.AppendLine(r.Table.ToString("X2") + " " + ToHex(r.Key) + " " + ToHex(r.Data));
            string temp = _dumpFile + ".tmp";
            File.WriteAllText(temp, text.ToString());
            if (File.Exists(_dumpFile))
                File.Replace(temp, _dumpFile, null);
            else
                File.Move(temp, _dumpFile);
        }

        /// <summary>
        /// CRC-16, polynomial 0x1021, initial value 0, of buf[start] up to, not including, buf[end].
        /// </summary>
        private static ushort CalcCRC16(byte[] buf, int start, int end)
        {
            ushort crc = 0;
            for (int i = start; i < end; i++)
            {
                crc ^= (ushort)(buf[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return crc;
        }

        private static byte[] Hex(string text)
        {
            byte[] bytes = new byte[text.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = byte.Parse(text.Substring(2 * i, 2), NumberStyles.HexNumber);
            return bytes;
        }

        private static string ToHex(byte[] bytes)
        {
            return bytes.Length == 0 ? "-" : BitConverter.ToString(bytes).Replace("-", "");
        }
    }
}
