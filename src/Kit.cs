using HidLibrary;

namespace MivoVel
{
    public enum _Connection_Status
    {
        NeverConnected,
        Ready_to_Connect,
        Currently_Connected,
        Ready_to_Disconnect,
        Currently_Disconnected,
        Ready_to_Bootloader,
        In_Bootloader
    }

    /// <summary>
    /// The conversion kit: its HID device, the name shown for it and the firmware version it reports.
    /// </summary>
    public class Kit
    {
        public HidDevice HID { get; set; }
        public string Name { get; set; }
        public _Connection_Status Status { get; set; }
        public double Version { get; set; }
        public int PID { get; set; }
    }
}
