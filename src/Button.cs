using System.Drawing;

namespace MivoVel
{
    public enum BType
    {
        button,
        hatpress
    }

    /// <summary>
    /// A wheel button's marker: its kind and where it stands on the wheel picture.
    /// </summary>
    public class Button
    {
        public BType _Type { get; set; }
        public Point _Loc { get; set; }
    }
}
