// Stand-in for National Instruments Measurement Studio's ScatterGraph control (NationalInstruments.UI.WindowsForms),
// which can't be had here: a plain WinForms control holding plots and axes, drawing each plot's points joined by
// lines within its axes' ranges.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace NationalInstruments.UI.WindowsForms
{
    public class ScatterGraph : Control
    {
        public ScatterGraph()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.Black;
            ForeColor = Color.Lime;
            Plots = new ElementCollection<ScatterPlot>(this);
            XAxes = new ElementCollection<XAxis>(this);
            YAxes = new ElementCollection<YAxis>(this);
        }

        public ElementCollection<ScatterPlot> Plots { get; private set; }
        public ElementCollection<XAxis> XAxes { get; private set; }
        public ElementCollection<YAxis> YAxes { get; private set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle area = new Rectangle(4, 4, Width - 9, Height - 9);
            if (area.Width < 1 || area.Height < 1) return;
            e.Graphics.DrawRectangle(Pens.Gray, area);
            foreach (ScatterPlot plot in Plots)
            {
                Range rx = (plot.XAxis ?? (XAxes.Count > 0 ? XAxes[0] : new XAxis())).Range;
                Range ry = (plot.YAxis ?? (YAxes.Count > 0 ? YAxes[0] : new YAxis())).Range;
                int n = Math.Min(plot.XData.Length, plot.YData.Length);
                PointF[] pts = new PointF[n];
                for (int i = 0; i < n; i++)
                    pts[i] = new PointF(Scale(plot.XData[i], rx, area.Left, area.Right),
                                        Scale(plot.YData[i], ry, area.Bottom, area.Top));
                using (Pen pen = new Pen(ForeColor))
                {
                    if (n > 1) e.Graphics.DrawLines(pen, pts);
                    foreach (PointF p in pts) e.Graphics.DrawRectangle(pen, p.X - 1, p.Y - 1, 2, 2);
                }
            }
        }

        static float Scale(double v, Range r, int from, int to)
        {
            double span = r.Maximum - r.Minimum;
            double f = span == 0 ? 0 : (v - r.Minimum) / span;
            return (float)(from + Math.Max(-1, Math.Min(2, f)) * (to - from));
        }
    }

    /// <summary>Plots or axes of one graph; adding one makes the graph redraw when it changes.</summary>
    public class ElementCollection<T> : Collection<T> where T : GraphElement
    {
        readonly Control _owner;
        internal ElementCollection(Control owner) { _owner = owner; }

        public void AddRange(T[] items) { foreach (T item in items) Add(item); }

        protected override void InsertItem(int index, T item)
        {
            item.Owner = _owner;
            base.InsertItem(index, item);
            _owner.Invalidate();
        }
    }
}
