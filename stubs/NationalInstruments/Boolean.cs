// Stand-in for National Instruments Measurement Studio's Boolean controls (NationalInstruments.UI.WindowsForms:
// Boolean, Led, Switch), which can't be had here: plain WinForms controls that keep an on/off Value and paint it
// in OnColor / OffColor. Led and Switch keep exactly these class names, since the program tests type names.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NationalInstruments.UI.WindowsForms
{
    public abstract class Boolean : Control
    {
        bool _value;
        Color _onColor = Color.Lime, _offColor = Color.DarkGreen;

        protected Boolean()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public bool Value
        {
            get { return _value; }
            set
            {
                if (_value == value) return;
                _value = value;
                Invalidate();
            }
        }

        public Color OnColor { get { return _onColor; } set { _onColor = value; Invalidate(); } }
        public Color OffColor { get { return _offColor; } set { _offColor = value; Invalidate(); } }

        protected Color CurrentColor { get { return _value ? _onColor : _offColor; } }
    }

    /// <summary>A round lamp in OnColor when Value is true, else OffColor.</summary>
    public class Led : Boolean
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(1, 1, Math.Max(1, Width - 3), Math.Max(1, Height - 3));
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            using (Brush b = new SolidBrush(CurrentColor)) e.Graphics.FillEllipse(b, r);
            e.Graphics.DrawEllipse(Pens.Gray, r);
        }
    }

    /// <summary>A push switch: a click toggles Value; it shows its state in OnColor / OffColor.</summary>
    public class Switch : Boolean
    {
        protected override void OnClick(EventArgs e)
        {
            Value = !Value;
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(0, 0, Math.Max(1, Width - 1), Math.Max(1, Height - 1));
            using (Brush b = new SolidBrush(CurrentColor)) e.Graphics.FillRectangle(b, r);
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Value ? Border3DStyle.Sunken : Border3DStyle.Raised);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
