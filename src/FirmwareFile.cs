namespace MivoVel
{
    /// <summary>
    /// A kit firmware image offered in the firmware list, read from the Firmware folder.
    /// </summary>
    public class FirmwareFile
    {
        public string DisplayName { get; set; }
        public string FileName { get; set; }
        public double Version { get; set; }
    }
}
