// Stand-in for National Instruments Measurement Studio's plot objects (NationalInstruments.UI: ScatterPlot, XAxis,
// YAxis, Range), which can't be had here: a plot keeps the points given to PlotXY, an axis keeps its Range, and the
// ScatterGraph that holds them is redrawn when either changes.
using System.Windows.Forms;

namespace NationalInstruments.UI
{
    /// <summary>The span an axis shows.</summary>
    public class Range
    {
        public Range(double minimum, double maximum) { Minimum = minimum; Maximum = maximum; }
        public double Minimum { get; private set; }
        public double Maximum { get; private set; }
    }

    /// <summary>Part of a graph: tells the graph that holds it to redraw.</summary>
    public abstract class GraphElement
    {
        internal Control Owner;
        protected void Redraw() { if (Owner != null) Owner.Invalidate(); }
    }

    public abstract class Axis : GraphElement
    {
        Range _range = new Range(0, 10);
        public Range Range { get { return _range; } set { _range = value; Redraw(); } }
    }

    public class XAxis : Axis { }

    public class YAxis : Axis { }

    public class ScatterPlot : GraphElement
    {
        public XAxis XAxis { get; set; }
        public YAxis YAxis { get; set; }
        public double[] XData { get; private set; } = new double[0];
        public double[] YData { get; private set; } = new double[0];

        /// <summary>Replaces the plotted points with the pairs (x[i], y[i]).</summary>
        public void PlotXY(double[] xData, double[] yData)
        {
            XData = (double[])xData.Clone();
            YData = (double[])yData.Clone();
            Redraw();
        }
    }
}
