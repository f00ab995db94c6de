// Stand-in for the ds30 Loader library (not served by a registry here). It parses Intel HEX files
// for real and writes their pages to the simulated kit's bootloader (SimulatedKit) on the port
// that bootloader shows under; the bootloader then starts the kit's firmware again.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using Stubs;

namespace ds30Loader
{
    public static class Ds30Loader
    {
        public static void Initialize(string path, int debugLevel, ref bool result)
        {
            result = true;
        }

        public static void InitializePorts(string path, int debugLevel, ref bool result)
        {
            var kit = SimulatedKit.Read();
            Ds30Ports.AvailablePortNames = new List<string>();
            if (kit != null && kit.Mode == "bootloader")
                Ds30Ports.AvailablePortNames.Add(kit.Port);
            result = true;
        }

        /// <summary>
        /// Nothing goes over a serial port here: each page is only logged, the baud rate, parity,
        /// stop bits, flow control and WriteFlash settings are ignored, and written turns true with
        /// no reply checked. The real loader sends the pages to the bootloader over the serial
        /// port.
        /// </summary>
        public static void WriteDevice(Ds30Hex hex, Ds30Settings settings, int debugLevel, ref bool written)
        {
            var kit = SimulatedKit.Read();
            if (kit == null || kit.Mode != "bootloader" || kit.Port != settings.PortName)
                return;
            var pages = hex.Pages;
            Ds30Events.Raise(Ds30EventArgs.StatusT.Start, "Writing " + pages.Count + " pages", 0, pages.Count);
            var count = 0;
            foreach (var page in pages)
            {
                Console.WriteLine("Bootloader on " + settings.PortName + " received page 0x" + page.Key.ToString("X6") + ", " + page.Value.Length + " bytes");
                count++;
                Ds30Events.Raise(Ds30EventArgs.StatusT.Progress, count + " of " + pages.Count + " pages written", count, pages.Count);
            }
            Ds30Events.Raise(Ds30EventArgs.StatusT.End, "Write finished", count, pages.Count);
            SimulatedKit.SetMode("hid");
            written = true;
        }
    }

    public static class Ds30Ports
    {
        public static List<string> AvailablePortNames { get; internal set; } = new List<string>();
    }

    public class Ds30Device
    {
        public string Name { get; internal set; }

        /// <summary>
        /// Bytes of the HEX file's address space in one flash page.
        /// </summary>
        public int PageSize { get; internal set; }
    }

    public static class Ds30DeviceDb
    {
        // One page of 512 instructions, each 4 bytes in the HEX file.
        private static readonly Ds30Device[] Devices = { new Ds30Device { Name = "PIC24FJ64GB202", PageSize = 2048 } };

        public static Ds30Device DeviceGet(string name)
        {
            return Devices.FirstOrDefault(d => d.Name == name);
        }
    }

    public class Ds30ParseSettings
    {
        public Ds30Device Device { get; set; }
        public bool AddChecksum { get; set; }
        public bool AllowBlOverwrite { get; set; }
        public bool DontWriteEmptyPages { get; set; }
        public bool NoGotoBl { get; set; }
        public bool NoGotoUserApp { get; set; }
        public bool WriteConfigs { get; set; }
        public int BlPlacementP { get; set; }
        public int BlSizeP { get; set; }
    }

    public class Ds30Settings
    {
        public string AcceptedDeviceNames { get; set; }
        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public bool WriteFlash { get; set; }
        public bool CustomBl { get; set; }
        public int CustomBlPlacementP { get; set; }
        public int CustomBlSizeP { get; set; }
        public StopBits StopBits { get; set; }
        public Handshake FlowControl { get; set; }
        public Parity Parity { get; set; }
    }

    public class Ds30Hex
    {
        private readonly string fileName;

        public Ds30Hex(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// The parsed image by page address; bytes the file leaves out stay erased (0xFF).
        /// </summary>
        internal SortedDictionary<long, byte[]> Pages { get; } = new SortedDictionary<long, byte[]>();

        /// <summary>
        /// Reads every record of the Intel HEX file (length, type, checksum): data, extended
        /// address and end-of-file records. valid is false for a missing file, a bad record or no
        /// end-of-file record. The flag is not used here.
        /// </summary>
        public void ParseHexFile(Ds30ParseSettings settings, bool flag, int debugLevel, ref bool valid)
        {
            valid = false;
            Pages.Clear();
            if (!File.Exists(fileName))
                return;
            long upper = 0;
            var end = false;
            foreach (var line in File.ReadAllLines(fileName).Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                if (end || line[0] != ':' || line.Length % 2 == 0)
                    return;
                var record = new byte[(line.Length - 1) / 2];
                for (var i = 0; i < record.Length; i++)
                    if (!byte.TryParse(line.Substring(1 + 2 * i, 2), NumberStyles.HexNumber, null, out record[i]))
                        return;
                if (record.Length < 5 || record.Length != record[0] + 5 || record.Sum(b => b) % 256 != 0)
                    return;
                var address = record[1] << 8 | record[2];
                switch (record[3])
                {
                    case 0:
                        for (var i = 0; i < record[0]; i++)
                            Store(upper + address + i, record[4 + i], settings.Device.PageSize);
                        break;
                    case 1:
                        end = true;
                        break;
                    case 2:
                        upper = (record[4] << 8 | record[5]) << 4;
                        break;
                    case 4:
                        upper = (long)(record[4] << 8 | record[5]) << 16;
                        break;
                    case 3:
                    case 5:
                        break;
                    default:
                        return;
                }
            }
            valid = end;
        }

        private void Store(long address, byte value, int pageSize)
        {
            var start = address - address % pageSize;
            if (!Pages.TryGetValue(start, out var page))
                Pages[start] = page = Enumerable.Repeat((byte)0xFF, pageSize).ToArray();
            page[address - start] = value;
        }
    }

    public class Ds30EventArgs : EventArgs
    {
        public enum StatusT
        {
            Information,
            Warning,
            Error,
            Success,
            Fail,
            Start,
            Progress,
            End,
            OperationCanceled
        }

        public enum OperationT
        {
            Write,
            Verify
        }

        public StatusT Status { get; internal set; }
        public OperationT Operation { get; internal set; }
        public string Message { get; internal set; }
        public object Data1 { get; internal set; }
        public object Data2 { get; internal set; }
        public object Data3 { get; internal set; }
    }

    public static class Ds30Events
    {
        public static event EventHandler<Ds30EventArgs> Ds30Event;

        internal static void Raise(Ds30EventArgs.StatusT status, string message, int data1, int data2)
        {
            Ds30Event?.Invoke(null, new Ds30EventArgs
            {
                Status = status, Operation = Ds30EventArgs.OperationT.Write, Message = message, Data1 = data1, Data2 = data2
            });
        }
    }
}
