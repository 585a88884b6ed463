using System;
using System.ComponentModel;

namespace MITATOR
{
    /// <summary>
    /// Bevel looks. Flat, Single, Lowered and Raised draw one ring; Double, the Double* and the
    /// Frame* styles draw two. None draws nothing.
    /// </summary>
    public enum BevelStyle
    {
        None,
        Flat,
        Single,
        Double,
        Lowered,
        Raised,
        DoubleLowered,
        DoubleRaised,
        FrameLowered,
        FrameRaised
    }

    /// <summary>
    /// Shows a Bevel in the property grid as an expandable entry with Style, OutterBorder and
    /// InnerBorder beneath it.
    /// </summary>
    public class BevelConverter : ExpandableObjectConverter
    {
    }
}
