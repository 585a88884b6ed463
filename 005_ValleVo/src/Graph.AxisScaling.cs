using System;
using System.Collections;
using System.Windows.Forms;
using NationalInstruments.UI;

namespace ValleVo
{
    public partial class Graph
    {
        /// <summary>
        /// Fits the X axis from 0 to the end of the pulse trace just built in dDataX, or to the
        /// axis' total pulse time when that is longer.
        /// </summary>
        private void UpdateXAxisScale(object objXAxis, string Axis)
        {
            try
            {
                ((XAxis)objXAxis).Range = new Range(0, UpperBound(dDataX, CalculateTotalInterval(Axis)));
            }
            catch (Exception e)
            {
                MessageBox.Show("Error occurred at UpdateXAxisScale(..) subroutine of graph.cs");
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Fits the Y axis from 0 to a tenth above the highest level in dDataY, so the plateau
        /// of the highest pulse stays inside the graph.
        /// </summary>
        private void UpdateYAxisScale(object objYAxis, string Axis)
        {
            try
            {
                ((YAxis)objYAxis).Range = new Range(0, UpperBound(dDataY, 0) * 1.1);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error occurred at UpdateYAxisScale(..) subroutine of graph.cs");
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Fits the X axis from 0 to the lid size, or to the last spot marker in ListX when it
        /// lies past the lid edge.
        /// </summary>
        private void UpdateXAxisScaleForSpotSpacing(object objXAxis, double dSize)
        {
            try
            {
                ((XAxis)objXAxis).Range = new Range(0, UpperBound(ListX, dSize));
            }
            catch (Exception e)
            {
                MessageBox.Show("Error occurred at UpdateXAxisScaleForSpotSpacing(..) subroutine of graph.cs");
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Largest of the values and dMinimum; 1 when that is not above 0, so the axis never
        /// collapses to a single point.
        /// </summary>
        private static double UpperBound(IEnumerable values, double dMinimum)
        {
            double dMax = dMinimum;
            foreach (object value in values)
                dMax = Math.Max(dMax, Convert.ToDouble(value));
            return dMax > 0 ? dMax : 1;
        }
    }
}
