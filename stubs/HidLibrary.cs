// Stand-in for the HidLibrary package (Windows-only, and not served by the registry here). The one
// HID device it finds is the simulated kit (SimulatedKit), while that kit runs its firmware.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Stubs;

namespace HidLibrary
{
    public static class HidDevices
    {
        public static IEnumerable<HidDevice> Enumerate(int vendorId, int productId)
        {
            var kit = SimulatedKit.Read();
            if (kit != null && kit.Mode == "hid" && kit.Vid == vendorId && kit.Pid == productId)
                yield return new HidDevice(kit);
        }
    }

    public class HidDeviceCapabilities
    {
        public int InputReportByteLength { get; internal set; }
        public int OutputReportByteLength { get; internal set; }
        public int FeatureReportByteLength { get; internal set; }
    }

    public class HidDeviceAttributes
    {
        public int Version { get; internal set; }
    }

    public class HidReport
    {
        public HidReport(int reportSize)
        {
            Data = new byte[reportSize - 1];
        }

        public byte ReportId { get; set; }

        /// <summary>
        /// The report without its report ID byte.
        /// </summary>
        public byte[] Data { get; set; }
    }

    public class HidDevice : IDisposable
    {
        private const int Pid2011 = 0x2011;
        private readonly int vendorId;
        private readonly int productId;
        private readonly int resets = SimulatedKit.Resets;
        private readonly Queue<byte[]> reports = new Queue<byte[]>();
        private SimulatedKit reported;
        private bool monitoring;
        private bool disposed;

        internal HidDevice(SimulatedKit kit)
        {
            vendorId = kit.Vid;
            productId = kit.Pid;
            reported = kit;
            // The PID 0005 kit's interface that the tool opens has a 64-byte input report.
            Capabilities = new HidDeviceCapabilities
            {
                InputReportByteLength = productId == 5 ? 64 : 65,
                OutputReportByteLength = 65,
                FeatureReportByteLength = 65
            };
            Attributes = new HidDeviceAttributes { Version = kit.Version };
        }

        public HidDeviceCapabilities Capabilities { get; }
        public HidDeviceAttributes Attributes { get; }

        public event Action Inserted;
        public event Action Removed;

        /// <summary>
        /// While true, a thread watches the kit and raises Inserted when it is (or becomes) present
        /// and Removed when it goes.
        /// </summary>
        public bool MonitorDeviceEvents
        {
            get { return monitoring; }
            set
            {
                var start = value && !monitoring;
                monitoring = value;
                if (start)
                    new Thread(Monitor) { IsBackground = true }.Start();
            }
        }

        public void OpenDevice()
        {
        }

        /// <summary>
        /// Calls back once, on another thread, with the kit's next input report; never, if the kit
        /// goes first.
        /// </summary>
        public void ReadReport(Action<HidReport> callback)
        {
            new Thread(() =>
            {
                byte[] report;
                while ((report = NextReport()) == null)
                {
                    if (!Present())
                        return;
                    Thread.Sleep(20);
                }
                callback(new HidReport(report.Length) { ReportId = report[0], Data = report.Skip(1).ToArray() });
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Writes an output report, report ID first; the kit reads its command from bytes 2-4.
        /// </summary>
        public bool Write(byte[] data)
        {
            return Receive(data, 2);
        }

        public bool WriteReport(HidReport report)
        {
            return Receive(new[] { report.ReportId }.Concat(report.Data).ToArray(), 2);
        }

        /// <summary>
        /// Writes a feature report; the kit reads its command from bytes 1-3.
        /// </summary>
        public bool WriteFeatureData(byte[] data)
        {
            return Receive(data, 1);
        }

        public void Dispose()
        {
            disposed = true;
            monitoring = false;
        }

        private bool Present()
        {
            var kit = SimulatedKit.Read();
            return !disposed && resets == SimulatedKit.Resets && kit != null && kit.Mode == "hid" &&
                   kit.Vid == vendorId && kit.Pid == productId;
        }

        private void Monitor()
        {
            var connected = false;
            while (monitoring)
            {
                var present = Present();
                if (present != connected && monitoring)
                    (present ? Inserted : Removed)?.Invoke();
                connected = present;
                Thread.Sleep(100);
            }
        }

        private bool Receive(byte[] data, int command)
        {
            if (!Present())
                return false;
            Console.WriteLine("Kit received " + BitConverter.ToString(data).Replace('-', ' '));
            if (data[command] == 0xDE && data[command + 1] == 0xFA)
            {
                switch (data[command + 2])
                {
                    case 0xAD:
                        lock (reports)
                            reports.Enqueue(InputReport(SimulatedKit.Read(), true));
                        break;
                    case 0xAC:
                        SimulatedKit.Resets++;
                        break;
                    case 0xCE:
                        SimulatedKit.SetMode("bootloader");
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// The next report the kit sends: one asked for, or one the kit sends on its own when its
        /// wheel or buttons change.
        /// </summary>
        private byte[] NextReport()
        {
            var kit = SimulatedKit.Read();
            lock (reports)
            {
                if (kit != null)
                {
                    var wheel = kit.Wheel != reported.Wheel || kit.Firmware != reported.Firmware;
                    if (wheel || !kit.Buttons.SequenceEqual(reported.Buttons))
                        reports.Enqueue(InputReport(kit, wheel));
                    reported = kit;
                }
                return reports.Count > 0 ? reports.Dequeue() : null;
            }
        }

        /// <summary>
        /// PID 0E03 and 0005 kits report [221, release high byte, low byte, wheel, firmware]. The
        /// PID 2011 kit reports its button bits in Data[0..15] and, with wheel, Data[61] = 1 and the
        /// wheel and firmware in Data[62..63].
        /// </summary>
        private byte[] InputReport(SimulatedKit kit, bool wheel)
        {
            var report = new byte[Capabilities.InputReportByteLength];
            if (productId == Pid2011)
            {
                foreach (var button in kit.Buttons)
                    report[1 + button / 8] |= (byte)(1 << (button % 8));
                if (wheel)
                {
                    report[62] = 1;
                    report[63] = kit.Wheel;
                    report[64] = kit.Firmware;
                }
            }
            else
            {
                report[1] = 221;
                report[2] = (byte)(kit.Version >> 8);
                report[3] = (byte)kit.Version;
                report[4] = kit.Wheel;
                report[5] = kit.Firmware;
            }
            return report;
        }
    }
}
