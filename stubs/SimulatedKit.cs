// Stand-in for the SELNEZO conversion kit itself: a simulated kit whose state is read live from the
// text file named by the environment variable KIT_STUB, one key=value a line (see README). The
// HidLibrary, System.Management and ds30Loader stand-ins all see the kit through this class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Stubs
{
    internal class SimulatedKit
    {
        /// <summary>
        /// Counts the kit's resets (into its firmware or its bootloader). A device handle opened
        /// before the last one has gone, as the kit left the bus.
        /// </summary>
        internal static int Resets;

        private Dictionary<string, string> keys;

        internal int Vid => Hex("vid");
        internal int Pid => Hex("pid");
        internal int Version => Hex("version");
        internal byte Wheel => byte.Parse(Get("wheel", "0"));
        internal byte Firmware => byte.Parse(Get("firmware", "0"));
        internal string Mode => Get("mode", "hid");
        internal string Port => Get("port", "");

        internal IEnumerable<int> Buttons =>
            Get("buttons", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(b => int.Parse(b.Trim()));

        /// <summary>
        /// The kit as its file describes it now, or null when no kit is plugged in.
        /// </summary>
        internal static SimulatedKit Read()
        {
            var path = Environment.GetEnvironmentVariable("KIT_STUB");
            string[] lines;
            try
            {
                lines = File.ReadAllLines(path);
            }
            catch (Exception e) when (e is IOException || e is ArgumentException)
            {
                return null;
            }
            return new SimulatedKit
            {
                keys = lines.Where(l => l.Contains('='))
                    .ToDictionary(l => l.Substring(0, l.IndexOf('=')).Trim(), l => l.Substring(l.IndexOf('=') + 1).Trim())
            };
        }

        /// <summary>
        /// The kit switches between its firmware ("hid") and its bootloader ("bootloader"): the file
        /// is rewritten whole and then renamed over the old one, so a reader never sees it half written.
        /// </summary>
        internal static void SetMode(string mode)
        {
            var path = Environment.GetEnvironmentVariable("KIT_STUB");
            var lines = File.ReadAllLines(path).Where(l => !l.StartsWith("mode=")).Concat(new[] { "mode=" + mode });
            File.WriteAllLines(path + ".new", lines);
            File.Replace(path + ".new", path, null);
            Resets++;
        }

        private string Get(string key, string otherwise) => keys.TryGetValue(key, out var value) ? value : otherwise;

        private int Hex(string key) => int.Parse(Get(key, "0"), NumberStyles.HexNumber);
    }
}
