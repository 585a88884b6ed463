using System;

namespace MITATOR
{
    /// <summary>
    /// Outline of SM8000CustomControl's tint: Rectangular fills the client area, Ellipse the
    /// ellipse inside it.
    /// </summary>
    public enum Shape
    {
        Rectangular,
        Ellipse
    }

    /// <summary>
    /// Weld side shown by SM8000CustomControl. RotateX and RotateY set the "WELD X/Y SIDE
    /// COMPLETE" text, tint and border; RotateNone and YES (set when a weld starts) preset
    /// nothing and draw no border.
    /// </summary>
    public enum Rotate
    {
        RotateNone,
        RotateX,
        RotateY,
        YES
    }
}
