// Stand-in for System.Management (Mono's throws NotImplementedException). It answers the tool's
// one WMI query, SELECT * FROM Win32_PnPEntity, with the simulated kit (SimulatedKit): the kit's
// USB entity while it runs its firmware, the bootloader's entity, captioned with its port, while
// it is in bootloader mode.
using System;
using System.Collections.Generic;
using Stubs;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string query;

        public ManagementObjectSearcher(string scope, string queryString)
        {
            query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            if (query != "SELECT * FROM Win32_PnPEntity")
                throw new NotSupportedException(query);
            var entities = new ManagementObjectCollection();
            var kit = SimulatedKit.Read();
            if (kit != null && kit.Mode == "bootloader")
                entities.Add(new ManagementObject(@"USB\VID_04D8&PID_E79B\1", kit.Port));
            else if (kit != null)
                entities.Add(new ManagementObject($@"USB\VID_{kit.Vid:X4}&PID_{kit.Pid:X4}\1", "USB Input Device"));
            return entities;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The query's results; the simulated entities hold nothing to release.
    /// </summary>
    public class ManagementObjectCollection : List<ManagementObject>, IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        internal ManagementObject(string pnpDeviceId, string caption)
        {
            properties["PNPDeviceID"] = pnpDeviceId;
            properties["Caption"] = caption;
        }

        public object this[string propertyName] => properties[propertyName];
    }
}
