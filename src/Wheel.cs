using System.Drawing;

namespace MivoVel
{
    public enum DisplayType
    {
        None,
        SevenSegment,
        OLED1,
        OLED2
    }

    /// <summary>
    /// The wheel on the kit, as the kit reports it and GetWheelDetails describes it.
    /// </summary>
    public class Wheel
    {
        public int ID { get; set; }
        public int Firmware { get; set; }
        public _Connection_Status Status { get; set; }
        public Bitmap Image { get; set; }
        public string Name { get; set; }
        public DisplayType Display { get; set; }
        public bool Leds { get; set; }
        public bool Rumble { get; set; }
    }
}
