/*
 * Builds the point sets that a NationalInstruments ScatterPlot draws for a two-pulse weld schedule
 * and for a row of weld spots, reading schedule values from NumericUpDown controls that the parent
 * form exposes through IScheduleControl. The public DrawGraph first clamps the schedule against a
 * limit derived from weld speed over spot spacing, then calls the private DrawGraph once per
 * pulse. Both calls append to the shared ListX and ListY and advance the shared
 * Xintervalaccumulate, so pulse 2 continues where pulse 1 ended. The lists are copied into arrays,
 * plotted and cleared. DrawSpotSpacing and CheckWeldSpeed enforce two caps on weld speed over spot
 * spacing, and Name must be "tpXPass" or "tpYPass" for any of these limits to take effect.
 */
using System;
using System.Collections;        
using System.Windows.Forms;
using NationalInstruments.UI;
using System.Resources;

namespace ValleVo
{
    /// <summary>
    /// The parent form must implement this contract; the Graph constructor casts its argument to
    /// it, and every schedule value is read from these controls' decimal Value and converted to
    /// double. Pulse 1 and pulse 2 each have an up slope, a time and a down slope, whose sum per
    /// axis is the total interval, plus a feedback value that sets the pulse's plateau height.
    /// </summary>
    public interface IScheduleControl
    {
        NumericUpDown IPulse1UpSlopeX { get; }
        NumericUpDown IPulse2UpSlopeX { get; }

        NumericUpDown IPulse1DownSlopeX { get; }
        NumericUpDown IPulse2DownSlopeX { get; }

        NumericUpDown IPulse1UpSlopeY { get; }
        NumericUpDown IPulse2UpSlopeY { get; }

        NumericUpDown IPulse1DownSlopeY { get; }
        NumericUpDown IPulse2DownSlopeY { get; }

        /*r-align with z*/
        NumericUpDown IPulse1UpSlopeT { get; }
        NumericUpDown IPulse2UpSlopeT { get; }

        NumericUpDown IPulse1DownSlopeT { get; }
        NumericUpDown IPulse2DownSlopeT { get; }
        /*r-align with z*/

        NumericUpDown IPulse1TimeX { get; }
        NumericUpDown IPulse2TimeX { get; }

        NumericUpDown IPulse1TimeY { get; }
        NumericUpDown IPulse2TimeY { get; }

        /*r-align with z*/
        NumericUpDown IPulse1TimeT { get; }
        NumericUpDown IPulse2TimeT { get; }
        /*r-align with z*/

        NumericUpDown IPulse1FeedbackX { get; }
        NumericUpDown IPulse2FeedbackX { get; }

        NumericUpDown IPulse1FeedbackY { get; }
        NumericUpDown IPulse2FeedbackY { get; }

        /*r-align with z*/
        NumericUpDown IPulse1FeedbackT { get; }
        NumericUpDown IPulse2FeedbackT { get; }
        /*r-align with z*/
        
        NumericUpDown ISpotSpacingX { get; }
        NumericUpDown ISpotSpacingY { get; }
        NumericUpDown IWeldSpeedX { get; }
        NumericUpDown IWeldSpeedY { get; }
    }

    public partial class Graph
    {
        /// <summary>
        /// This is set once by the constructor, and every schedule read goes through it. If the
        /// cast failed it stays null, and later reads throw into the calling method's catch block.
        /// </summary>
        IScheduleControl _ISchedCtrl = null;
        /// <summary>
        /// These hold the arrays from the last public DrawGraph, exposed through X and Y.
        /// DrawSpotSpacing uses its own local arrays and leaves these unchanged.
        /// </summary>
        double[] dDataX = null, dDataY = null;
        
        /// <summary>
        /// These are working lists of boxed doubles. Entries are always added in X/Y pairs and read
        /// by the same index, so both lists must stay the same length.
        /// </summary>
        ArrayList arrListX, arrListY;

        /// <summary>
        /// Xintervalaccumulate is the running X position of the last point. It carries over between
        /// the two private DrawGraph calls and is reset only when a call is told it is drawing the
        /// first pulse.
        /// </summary>
        double  Xintervalaccumulate     = 0,
                _dTotalInterval = 0;
        /// <summary>
        /// This backs IsFirstPulseDrew. The public DrawGraph uses it to decide whether pulse 2
        /// continues after pulse 1 or starts at the origin.
        /// </summary>
        bool _bDrawFirstPulse = false;
        string _sTabPageSender = string.Empty;

        /// <summary>
        /// This backs Name and is compared with "tpXPass" and "tpYPass" to choose which axis's weld
        /// speed and spot spacing drive the limits. Any other value gives a pulse factor of 0 and
        /// makes CheckWeldSpeed do nothing.
        /// </summary>
        string _sName = string.Empty;

        /// <summary>
        /// The lists are created before the cast, so they exist even when objParent does not
        /// implement IScheduleControl. In that case the InvalidCastException is shown in two
        /// message boxes and _ISchedCtrl stays null.
        /// </summary>
        public Graph(object objParent)
        {
            try
            {
                arrListX = new ArrayList();
                arrListY = new ArrayList();
                _ISchedCtrl = (IScheduleControl)objParent;
            }
            catch (Exception e)
            {
                MessageBox.Show("Error occurred at Constructor(..) subroutine of graph.cs");
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Sums the six pulse durations of one axis ("X", "Y" or "T"); any other string yields 0.
        /// Example: up slopes 2 and 1, times 5 and 0, and down slopes 3 and 0 give 11. There is no
        /// handler here, so a failed read surfaces in the caller's catch.
        /// </summary>
        private double CalculateTotalInterval(string Axis)
        {
            if(Axis.Equals("X"))
                return (double)_ISchedCtrl.IPulse1UpSlopeX.Value +
                       (double)_ISchedCtrl.IPulse1DownSlopeX.Value +
                       (double)_ISchedCtrl.IPulse1TimeX.Value +
                       (double)_ISchedCtrl.IPulse2UpSlopeX.Value +
                       (double)_ISchedCtrl.IPulse2DownSlopeX.Value +
                       (double)_ISchedCtrl.IPulse2TimeX.Value;
            else if (Axis.Equals("Y"))
                return (double)_ISchedCtrl.IPulse1UpSlopeY.Value +
                       (double)_ISchedCtrl.IPulse1DownSlopeY.Value +
                       (double)_ISchedCtrl.IPulse1TimeY.Value +
                       (double)_ISchedCtrl.IPulse2UpSlopeY.Value +
                       (double)_ISchedCtrl.IPulse2DownSlopeY.Value +
                       (double)_ISchedCtrl.IPulse2TimeY.Value;
            else if (Axis.Equals("T"))//r-align with z
                return (double)_ISchedCtrl.IPulse1UpSlopeT.Value +
                       (double)_ISchedCtrl.IPulse1DownSlopeT.Value +
                       (double)_ISchedCtrl.IPulse1TimeT.Value +
                       (double)_ISchedCtrl.IPulse2UpSlopeT.Value +
                       (double)_ISchedCtrl.IPulse2DownSlopeT.Value +
                       (double)_ISchedCtrl.IPulse2TimeT.Value;
            else
                return 0;
        }

        /// <summary>
        /// Returns the X step used to subdivide slopes and hold times: a tenth of the axis total,
        /// or 0.1 when the total is 1 or less. Example: a total of 10 gives 1.0, and a total of 0.8
        /// gives 0.1. The total is read from the controls twice.
        /// </summary>
        private double CalculateSingleInterval(string Axis)
        {
            try
            {
                if (CalculateTotalInterval(Axis) > 1)
                    return CalculateTotalInterval(Axis) / 10;
                else
                    return 0.1;
            }
            catch (Exception e)
            {
                MessageBox.Show("Error occurred at CalculateSingleInterval(..) subroutine of graph.cs");
                MessageBox.Show(e.Message);
                return 0.1;
            }
        }

        /// <summary>
        /// Appends one trapezoidal pulse to ListX/ListY, starting at Xintervalaccumulate: a rise
        /// from bup to bdown over slope1up, a hold at bdown for timeTravel, a fall back to bup over
        /// slope2down, then a drop to 0. Traced with 2, 5, 3, step 1 and bFirstPulse true, it gives
        /// (0,0), (0,bup), (2,bdown), bdown points at X 2 to 7, (10,bup) and (10,0). The step only
        /// decides how many points the hold gets; each phase always spans its full duration.
        /// </summary>
        private void DrawGraph(double   slope1up,
                               double   timeTravel,
                               double   slope2down,
                               double   bup,
                               double   bdown,
                               double   Xsingleinterval,
                               bool     bFirstPulse)
        {
            double  ldXslopeup      = slope1up,
                    ldXslopedown    = slope2down,
                    ldtimetravel    = timeTravel;
            // The loops below also round after each step. This lets a duration that is an exact
            // multiple of the step end with a remainder of 0 rather than a tiny residue that would
            // still pass the comparisons.
            Xsingleinterval         = Math.Round(Xsingleinterval, 3);
            
            try
            {
                // A first pulse restarts X at 0 and begins with an origin point. A continued pulse
                // skips this and joins the previous pulse's final point.
                if (bFirstPulse)
                {
                    Xintervalaccumulate = 0;
                    ListX.Add(0.0);           //x
                    ListY.Add(0.0);           //y
                }
                    
                // This adds the start-level point at bup. For a continued pulse it sits at the X
                // where the previous pulse dropped to 0, which draws a vertical rise.
                if (bFirstPulse)
                {
                    ListX.Add(0.0);           //x
                    ListY.Add(bup);             //y
                }
                else
                {
                    ListX.Add(Xintervalaccumulate);           //x
                    ListY.Add(bup);             //y
                }

                // The up slope is walked in whole steps only to advance the accumulator; no points
                // are added, so it is drawn as one straight segment. The leftover, less than one
                // step, stays in ldXslopeup; for example, 2.5 with step 1 advances by 2 and leaves
                // 0.5.
                if (ldXslopeup >= Xsingleinterval)
                {
                    do
                    {
                        ldXslopeup -= Xsingleinterval;
                        Xintervalaccumulate += Xsingleinterval;
                        Xintervalaccumulate = Math.Round(Xintervalaccumulate, 3);
                        ldXslopeup = Math.Round(ldXslopeup, 2);
                    } while (ldXslopeup >= Xsingleinterval);
                }

                // Adding the leftover puts the top of the slope at start plus slope1up. When
                // neither a hold nor a down slope follows, the pulse ends here with a drop to 0.
                if (slope1up >= Xsingleinterval)
                {
                    Xintervalaccumulate += ldXslopeup;
                    ListX.Add(Xintervalaccumulate);           //x
                    ListY.Add(bdown);                        //y
                    if (timeTravel == 0 && slope2down == 0)
                    {
                        ListX.Add(Xintervalaccumulate);             //x
                        ListY.Add(0.0);                        //y
                    }
                }
                else
                {
                    // A slope shorter than one step skips the loop and is added whole. A slope of
                    // 0 adds no point, so the plateau begins with a vertical edge at the start X.
                    if (slope1up > 0)
                    {
                        Xintervalaccumulate += slope1up;
                        ListX.Add(Xintervalaccumulate);
                        ListY.Add(bdown);
                        if (timeTravel == 0 && slope2down == 0)
                        {
                            ListX.Add(Xintervalaccumulate);
                            ListY.Add(0.0);
                        }
                    }
                }

                // Adds one plateau point per whole step, plus a closing point once the remainder
                // falls below a step. Example: with the accumulator at 2, a time of 5 and step 1,
                // it adds X 2, 3, 4, 5, 6 and then 7, leaving a remainder of 0. The accumulator is
                // not rounded in this loop.
                if (ldtimetravel >= Xsingleinterval)
                {
                    do
                    {
                        ListX.Add(Xintervalaccumulate);           //x
                        ListY.Add(bdown);
                        ldtimetravel -= Xsingleinterval;
                        ldtimetravel = Math.Round(ldtimetravel, 3);
                        Xintervalaccumulate += Xsingleinterval;
                        if (ldtimetravel < Xsingleinterval)
                        {
                            ListX.Add(Xintervalaccumulate);               //x
                            ListY.Add(bdown);
                        }
                    } while (ldtimetravel >= Xsingleinterval);
                }

                // Any leftover fraction of the hold becomes one final plateau point. With no down
                // slope the pulse ends by dropping to 0 at that X.
                if (timeTravel >= Xsingleinterval)
                {
                    if (ldtimetravel > 0)
                    {
                        Xintervalaccumulate += ldtimetravel;
                        ListX.Add(Xintervalaccumulate);               //x
                        ListY.Add(bdown);
                    }

                    if (slope2down == 0)
                    {
                        ListX.Add(Xintervalaccumulate);             //x
                        ListY.Add(0.00);
                    }
                }
                else
                {
                    // A hold shorter than one step is drawn as two points, one at its start and
                    // one at its end.
                    if (timeTravel > 0)
                    {
                        ListX.Add(Xintervalaccumulate);             //x
                        ListY.Add(bdown);
                        Xintervalaccumulate += timeTravel;
                        ListX.Add(Xintervalaccumulate);               //x
                        ListY.Add(bdown);
                        if (slope2down == 0)
                        {
                            ListX.Add(Xintervalaccumulate);             //x
                            ListY.Add(0.00);
                        }
                    }
                }

                // As with the up slope, the fall advances the accumulator in whole steps without
                // adding points. The leading bdown point marks where the fall begins.
                if (ldXslopedown >= Xsingleinterval)
                {
                    ListX.Add(Xintervalaccumulate);           //x
                    ListY.Add(bdown);
                    do
                    {
                        ldXslopedown -= Xsingleinterval;
                        ldXslopedown = Math.Round(ldXslopedown, 3);
                        Xintervalaccumulate += Xsingleinterval;
                        Xintervalaccumulate = Math.Round(Xintervalaccumulate, 3);                           
                    }
                    while (ldXslopedown >= Xsingleinterval);
                }

                // The fall ends at bup and then drops to 0 at the same X, which leaves the
                // accumulator at the pulse end for a following pulse. Example: a fall of 3 steps
                // from X 7 ends with (10,bup) and (10,0).
                if (slope2down >= Xsingleinterval)
                {
                    Xintervalaccumulate += ldXslopedown;
                    ListX.Add(Xintervalaccumulate);           //x
                    ListY.Add(bup);
                    ListX.Add(Xintervalaccumulate);           //x
                    ListY.Add(0.0);                         //y
                    
                }
                else
                {
                    // When the fall is shorter than one step, the loop above did not run, so
                    // ldXslopedown still equals slope2down and is added whole.
                    if (ldXslopedown > 0)
                    {
                        ListX.Add(Xintervalaccumulate);
                        ListY.Add(bdown);
                        Xintervalaccumulate += slope2down;
                        ListX.Add(Xintervalaccumulate);
                        ListY.Add(bup);
                        ListX.Add(Xintervalaccumulate);
                        ListY.Add(0.0);
                    }
                }               
            }
            catch (Exception e)
            {
                // The exception is caught here, so the public caller goes on to plot whatever
                // points were appended before the failure.
                MessageBox.Show("Error occurred at DrawGraph(..) subroutine of graph.cs");
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Redraws the pulse waveform of one axis. It only acts when sender's runtime type name is
        /// exactly NumericUpDown, so a subclass or any other sender leaves the plot unchanged.
        /// objScatterPlot must be a ScatterPlot, and the two axis objects are passed to the scale
        /// helpers.
        /// </summary>
        public void DrawGraph(object    sender,
                              object    objXAxis,
                              object    objYAxis,
                              object    objScatterPlot,
                              string    Axis)
        {
            bool    bDrawAgain      = false;
            double  lPulseFactor    = 0.0;
            double  totalinterval   = 0.0;
            decimal incrementMTime  = 0;
            double  updatedMTime    = 0.0;
            try
            {
                if (sender.GetType().Name.Equals("NumericUpDown"))
                {
                    // The total interval must stay below 432.504 × factor^-1.1011. Example: a
                    // factor of 10 gives a limit of about 34.26, so a total of 35 is rejected.
                    // When Name selects no pass the factor is 0, Math.Pow returns positive
                    // infinity, and no total is rejected.
                    lPulseFactor = ComputePulseFactor();
                    totalinterval = 432.504 * Math.Pow(lPulseFactor, -1.1011);
                    if (CalculateTotalInterval(Axis) >= totalinterval)
                    {
                        MessageBox.Show(GetSenderName(sender),
                                        "ERROR OUT OF BOUND",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                        // Counts how many of the sender's Increments must come off the total to
                        // get under the limit, then lowers the sender by that amount in one step.
                        // Example: with a limit of 34.26, a total of 35 and Increment 0.5, two
                        // increments are needed, so the sender drops by 1.0. The reduction goes to
                        // whichever control raised the event.
                        updatedMTime = CalculateTotalInterval(Axis);
                        while (updatedMTime >= 432.504 * Math.Pow(ComputePulseFactor(), -1.1011))
                        {
                            updatedMTime = updatedMTime - (double)((NumericUpDown)sender).Increment;
                            incrementMTime = incrementMTime + ((NumericUpDown)sender).Increment;
                        }  
                        ((NumericUpDown)sender).Value -= incrementMTime; 
                    }

                    // This is reset so the pulse 2 decision depends only on the current redraw.
                    IsFirstPulseDrew = false;
                    if (Axis.Equals("X"))
                    {
                        // Pulse 1 is drawn when any of its three durations is non-zero, and it is
                        // always drawn as a first pulse that resets X. The 0.1 passed as bup is
                        // the level each pulse rises from and falls back to before dropping to 0;
                        // the feedback control sets the plateau height.
                        if (!(((double)_ISchedCtrl.IPulse1UpSlopeX.Value == 0) &&
                            ((double)_ISchedCtrl.IPulse1TimeX.Value == 0)) ||
                            ((double)_ISchedCtrl.IPulse1DownSlopeX.Value != 0))
                        {
                            DrawGraph((double)_ISchedCtrl.IPulse1UpSlopeX.Value,
                                      (double)_ISchedCtrl.IPulse1TimeX.Value,
                                      (double)_ISchedCtrl.IPulse1DownSlopeX.Value,
                                      0.1,
                                      (double)_ISchedCtrl.IPulse1FeedbackX.Value,
                                      CalculateSingleInterval("X"),
                                      true);
                            IsFirstPulseDrew = true;
                        }

                        // Pulse 2 is drawn when any of its durations is positive. It continues
                        // after pulse 1 if pulse 1 was drawn; otherwise it is drawn as the first
                        // pulse, so pulse 1 all zero with a pulse 2 up slope of 1 gives a curve
                        // starting at (0,0).
                        if (((double)_ISchedCtrl.IPulse2UpSlopeX.Value > 0 ||
                             (double)_ISchedCtrl.IPulse2TimeX.Value > 0) ||
                             (double)_ISchedCtrl.IPulse2DownSlopeX.Value > 0)
                        {
                            if (IsFirstPulseDrew)
                                bDrawAgain = false;
                            else
                                bDrawAgain = true;

                            DrawGraph((double)_ISchedCtrl.IPulse2UpSlopeX.Value,
                                      (double)_ISchedCtrl.IPulse2TimeX.Value,
                                      (double)_ISchedCtrl.IPulse2DownSlopeX.Value,
                                      0.1,
                                      (double)_ISchedCtrl.IPulse2FeedbackX.Value,
                                      CalculateSingleInterval("X"),
                                      bDrawAgain);
                            // After a redraw the flag is true only when pulse 1 was drawn and
                            // pulse 2 was not.
                            IsFirstPulseDrew = false;
                        }
                    }
                    else if (Axis.Equals("Y"))
                    {
                        // The Y branch repeats the X logic using the Y controls.
                        if (!(((double)_ISchedCtrl.IPulse1UpSlopeY.Value == 0) &&
                            ((double)_ISchedCtrl.IPulse1TimeY.Value == 0)) ||
                            ((double)_ISchedCtrl.IPulse1DownSlopeY.Value != 0))
                        {
                            DrawGraph((double)_ISchedCtrl.IPulse1UpSlopeY.Value,
                                      (double)_ISchedCtrl.IPulse1TimeY.Value,
                                      (double)_ISchedCtrl.IPulse1DownSlopeY.Value,
                                      0.1,
                                      (double)_ISchedCtrl.IPulse1FeedbackY.Value,
                                      CalculateSingleInterval("Y"),
                                      true);
                            IsFirstPulseDrew = true;
                        }

                        if (((double)_ISchedCtrl.IPulse2UpSlopeY.Value > 0 ||
                             (double)_ISchedCtrl.IPulse2TimeY.Value > 0) ||
                             (double)_ISchedCtrl.IPulse2DownSlopeY.Value > 0)
                        {
                            if (IsFirstPulseDrew)
                                bDrawAgain = false;
                            else
                                bDrawAgain = true;

                            DrawGraph((double)_ISchedCtrl.IPulse2UpSlopeY.Value,
                                      (double)_ISchedCtrl.IPulse2TimeY.Value,
                                      (double)_ISchedCtrl.IPulse2DownSlopeY.Value,
                                      0.1,
                                      (double)_ISchedCtrl.IPulse2FeedbackY.Value,
                                      CalculateSingleInterval("Y"),
                                      bDrawAgain);
                            IsFirstPulseDrew = false;
                        }
                    }
                    else if (Axis.Equals("T"))//r-align with z
                    {
                        // The T branch repeats the X logic using the T controls. Any other Axis
                        // string draws no pulse and falls through to the single origin point
                        // below.
                        if (!(((double)_ISchedCtrl.IPulse1UpSlopeT.Value == 0) &&
                            ((double)_ISchedCtrl.IPulse1TimeT.Value == 0)) ||
                            ((double)_ISchedCtrl.IPulse1DownSlopeT.Value != 0))
                        {
                            DrawGraph((double)_ISchedCtrl.IPulse1UpSlopeT.Value,
                                      (double)_ISchedCtrl.IPulse1TimeT.Value,
                                      (double)_ISchedCtrl.IPulse1DownSlopeT.Value,
                                      0.1,
                                      (double)_ISchedCtrl.IPulse1FeedbackT.Value,
                                      CalculateSingleInterval("T"),
                                      true);
                            IsFirstPulseDrew = true;
                        }

                        if (((double)_ISchedCtrl.IPulse2UpSlopeT.Value > 0 ||
                             (double)_ISchedCtrl.IPulse2TimeT.Value > 0) ||
                             (double)_ISchedCtrl.IPulse2DownSlopeT.Value > 0)
                        {
                            if (IsFirstPulseDrew)
                                bDrawAgain = false;
                            else
                                bDrawAgain = true;

                            DrawGraph((double)_ISchedCtrl.IPulse2UpSlopeT.Value,
                                      (double)_ISchedCtrl.IPulse2TimeT.Value,
                                      (double)_ISchedCtrl.IPulse2DownSlopeT.Value,
                                      0.1,
                                      (double)_ISchedCtrl.IPulse2FeedbackT.Value,
                                      CalculateSingleInterval("T"),
                                      bDrawAgain);
                            IsFirstPulseDrew = false;
                        }
                    }

                    // With no pulse drawn the lists are empty, so a single point at the origin is
                    // plotted instead of empty arrays. Otherwise both arrays get the same length,
                    // because points are always added in pairs.
                    if (ListX.Count > 0)
                    {
                        dDataX = new double[ListX.Count];               /* Size the dDataX array to accomodatee all the points in ListX arrayList*/
                        dDataY = new double[ListY.Count];               /* Size the dDataY array to accomodatee all the points in ListY arrayList*/
                    }
                    else
                    {
                        dDataX = new double[1];                        /* Size the dDataX array to accomodatee just one point*/
                        dDataY = new double[1];                        /* Size the dDataY array to accomodatee  just one point*/

                        /*  Initialize */
                        dDataX[0] = 0;
                        dDataY[0] = 0;
                    }

                    // Unboxes each stored double. For empty lists the loop does not run and the
                    // origin point is kept.
                    for (int i = 0; i < ListX.Count; i++)
                    {
                        dDataX[i] = Convert.ToDouble(ListX[i]);
                        dDataY[i] = Convert.ToDouble(ListY[i]);
                    }

                    /* Update X-axis and Y-axis scales so all data points can be plotted */
                    UpdateXAxisScale(objXAxis, Axis);
                    UpdateYAxisScale(objYAxis, Axis);
                    
                    // The arrays plotted here are the ones the X and Y properties return until the
                    // next redraw.
                    ScatterPlot sp = (ScatterPlot)objScatterPlot;
                    sp.PlotXY(dDataX, dDataY);

                    /*empty both arraylists*/
                    ListX.Clear();
                    // The lists end up empty for the next redraw, which may start with either
                    // pulse.
                    ListY.Clear();
                }
            }
            catch (Exception e)
            {
                // An exception anywhere above, including a failed cast of the plot object, skips
                // every remaining step, including clearing the lists.
                MessageBox.Show("Error occurred at DrawGraph(..) subroutine of graph.cs");
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Plots a marker at Y 0.5 for each weld spot along a length dSize. Before plotting, if
        /// weld speed over the sender's value breaks a cap, the sender is raised by whole
        /// Increments until the ratio is under both caps. Example: dSize 10 and spacing 3 give X 3,
        /// 6, 9 and 12.
        /// </summary>
        public void DrawSpotSpacing(object       sender,
                                    object       objXAxis,
                                    object       objYAxis,
                                    object       objScatterPlot,
                                    double       dSize,
                                    string       Axis)
        {
            double  dOffset = 0,        //current data point
                    dSpacing = 0,       //distance between each data point
                    dWeldSpeedFactor = 0;
            double[] Dx, Dy;
            bool bOverBound = false;
            string sType = string.Empty;

            NumericUpDown nudWeldSpeedFactor = null;

            try
            {
                if (sender.GetType().Name.Equals("NumericUpDown"))
                {
                   // CheckWeldSpeed is called with fDecrementWeldSpeed false, so it only reports a
                   // breach through bOverBound and changes no control; which spacing it compares
                   // against follows Name, not Axis. An Axis other than X or Y leaves bOverBound
                   // false, so nudWeldSpeedFactor is never used while null.
                   switch(Axis)
                   {
                       case "X":
                        nudWeldSpeedFactor = _ISchedCtrl.IWeldSpeedX;
                        CheckWeldSpeed(_ISchedCtrl.IWeldSpeedX,
                                        false, 
                                        ref bOverBound, 
                                        "X");
                        break;
                       case "Y":
                        nudWeldSpeedFactor = _ISchedCtrl.IWeldSpeedY;
                        CheckWeldSpeed(_ISchedCtrl.IWeldSpeedY,
                                        false,
                                        ref bOverBound,
                                        "Y");
                        break;                       
                   }

                   // Starting one Increment above the sender's value, the loop raises it until
                   // weld speed divided by it is below 243.891 × total^-0.9039. Example: a total
                   // interval of 10 gives about 30.43, so for weld speed 100 starting at 3.0 with
                   // Increment 0.1, the loop stops at 3.3 (ratio 30.30).
                   if (bOverBound)
                   {
                       MessageBox.Show(GetSenderName(sender),
                                        "ERROR OUT OF BOUND",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                       dWeldSpeedFactor = Convert.ToDouble(((NumericUpDown)sender).Value + ((NumericUpDown)sender).Increment);
                       while ((Convert.ToDouble(nudWeldSpeedFactor.Value) / dWeldSpeedFactor) >= (243.89100000000002 * Math.Pow(CalculateTotalInterval(Axis), -0.9039)))
                       {
                           dWeldSpeedFactor += Convert.ToDouble(((NumericUpDown)sender).Increment);
                       }

                       ((NumericUpDown)sender).Value = Convert.ToDecimal(dWeldSpeedFactor);

                       // A second cap of 241 is checked after the curve correction. It can only
                       // trip when the curve limit is at least 241, which with these constants
                       // means a total interval of about 1.013 or less, including 0, where
                       // Math.Pow gives infinity.
                       if ((Convert.ToDouble(nudWeldSpeedFactor.Value) / Convert.ToDouble(((NumericUpDown)sender).Value)) >= 241)
                       {
                           dWeldSpeedFactor = Convert.ToDouble(((NumericUpDown)sender).Value + ((NumericUpDown)sender).Increment);
                           while ((Convert.ToDouble(nudWeldSpeedFactor.Value) / dWeldSpeedFactor) >= 241)
                           {
                               dWeldSpeedFactor += Convert.ToDouble(((NumericUpDown)sender).Increment);
                           }

                           ((NumericUpDown)sender).Value = Convert.ToDecimal(dWeldSpeedFactor);
                       }
                   }

                   // The Y spacing is used for "Y", and the X spacing for every other Axis.
                   switch(Axis)
                   {
                       case "Y":
                        dSpacing = Convert.ToDouble(_ISchedCtrl.ISpotSpacingY.Value);
                           break;
                       default:
                        dSpacing = Convert.ToDouble(_ISchedCtrl.ISpotSpacingX.Value);
                           break;
                   }
                   
                   /*empty arraylists every time before draw*/
                   ListX.Clear();
                   ListY.Clear();

                    // Each point is added after the offset advances, so the first spot sits at one
                    // spacing rather than at 0. For a positive spacing the loop runs until the
                    // offset passes dSize, so the last point always lies beyond dSize; with dSize
                    // 9 and spacing 3 the points are 3, 6, 9 and 12.
                    while (dOffset <= dSize)
                    {
                        dOffset += dSpacing;
                        ListX.Add(Convert.ToDouble(dOffset));
                        ListY.Add(Convert.ToDouble(0.5));
                    }

                    Dx = new double[ListX.Count];               /* Size the Dx array to accomodatee all the points in ListX arrayList*/
                    Dy = new double[ListY.Count];               /* Size the Dy array to accomodatee all the points in ListY arrayList*/

                    for (int i = 0; i < ListX.Count; i++)
                    {
                        Dx[i] = Convert.ToDouble(ListX[i]);
                        Dy[i] = Convert.ToDouble(ListY[i]);
                    }

                    // Only the X scale is updated, and only from dSize; objYAxis is not used by
                    // this method.
                    UpdateXAxisScaleForSpotSpacing(objXAxis, dSize);

                    ScatterPlot sp = (ScatterPlot)objScatterPlot;
                    sp.PlotXY(Dx, Dy);

                    /*empty both arraylists*/
                    ListX.Clear();
                    ListY.Clear();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error occurred at DrawSpotSpacing(..) subroutine of graph.cs");
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Returns weld speed divided by spot spacing for the pass chosen by Name, and 0 for any
        /// other Name. Example: a weld speed of 50 and a spacing of 5 give 10. A failed control
        /// read is caught and also returns 0.
        /// </summary>
        private double ComputePulseFactor()
        {
            try
            {
                switch (_sName)
                {
                    case "tpXPass":
                        return (Convert.ToDouble(_ISchedCtrl.IWeldSpeedX.Value) / Convert.ToDouble(_ISchedCtrl.ISpotSpacingX.Value));
                    case "tpYPass":
                        return (Convert.ToDouble(_ISchedCtrl.IWeldSpeedY.Value) / Convert.ToDouble(_ISchedCtrl.ISpotSpacingY.Value));
                    default:
                        return 0;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error occurred at ComputePulseFactor(..) subroutine of graph.cs");
                MessageBox.Show(e.Message);
                return 0;
            }
        }

        /// <summary>
        /// Checks the weld speed in sender against two caps on weld speed over spot spacing for the
        /// pass chosen by Name: 243.891 × total^-0.9039 and 241. With fDecrementWeldSpeed false it
        /// only sets foverBound true on a breach and never sets it false, so the caller must start
        /// it false. With true it shows an error, sets foverBound false and lowers the sender by
        /// whole Increments until the ratio is under the cap; Axis only selects the total interval.
        /// </summary>
        public void CheckWeldSpeed(object   sender, 
                                   bool     fDecrementWeldSpeed, 
                                   ref bool foverBound,
                                   string Axis)
        {
            double dWeldSpeedFactor = 0;
            string type = string.Empty;

            try
            {
                if (sender.GetType().Name.Equals("NumericUpDown"))
                {
                    switch (_sName)
                    {
                        case "tpXPass":
                            // Example: a spacing of 2 and a total interval of 10 give a curve cap
                            // of about 30.43, so a weld speed of 61 (ratio 30.5) breaches it.
                            if ((Convert.ToDouble(((NumericUpDown)sender).Value) / Convert.ToDouble(_ISchedCtrl.ISpotSpacingX.Value)) >= 243.89100000000002 * Math.Pow(CalculateTotalInterval(Axis), -0.9039))
                            {
                                if (fDecrementWeldSpeed)
                                {
                                    MessageBox.Show(GetSenderName(sender),
                                                    "ERROR OUT OF BOUND",
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Error);
                                    foverBound = false;
                                    // The search starts one Increment below the current value. In
                                    // this X branch the final assignment subtracts one more
                                    // Increment from the first passing value: with a cap of 30.43,
                                    // spacing 2, value 61 and Increment 1, the value 60 passes, so
                                    // 59 is stored.
                                    dWeldSpeedFactor = Convert.ToDouble(((NumericUpDown)sender).Value) - Convert.ToDouble(((NumericUpDown)sender).Increment);
                                    while (((dWeldSpeedFactor / Convert.ToDouble(_ISchedCtrl.ISpotSpacingX.Value)) >= 243.89100000000002 * Math.Pow(CalculateTotalInterval(Axis), -0.9039)))
                                    {
                                        dWeldSpeedFactor = dWeldSpeedFactor - Convert.ToDouble(((NumericUpDown)sender).Increment);
                                    }

                                    ((NumericUpDown)sender).Value = Convert.ToDecimal(dWeldSpeedFactor) - ((NumericUpDown)sender).Increment;
                                }
                                else
                                    foverBound = true;
                            }

                            // The 241 cap is tested on the value as it stands after the curve
                            // check, so in decrement mode it sees any value already lowered above.
                            if (Convert.ToDouble(((NumericUpDown)sender).Value) / Convert.ToDouble(_ISchedCtrl.ISpotSpacingX.Value) >= 241)
                            {
                                if (fDecrementWeldSpeed)
                                {
                                    MessageBox.Show(GetSenderName(sender),
                                                    "ERROR OUT OF BOUND",
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Error);
                                    foverBound = false;
                                    // Lowers the value in whole Increments, starting one below the
                                    // current value, and stores the first value whose ratio is
                                    // under 241.
                                    dWeldSpeedFactor = Convert.ToDouble(((NumericUpDown)sender).Value) - Convert.ToDouble(((NumericUpDown)sender).Increment);

                                    while (((dWeldSpeedFactor / Convert.ToDouble(_ISchedCtrl.ISpotSpacingX.Value)) >= 241))
                                    {
                                        dWeldSpeedFactor = dWeldSpeedFactor - Convert.ToDouble(((NumericUpDown)sender).Increment);
                                    }

                                    ((NumericUpDown)sender).Value = Convert.ToDecimal(dWeldSpeedFactor);
                                }
                                else
                                    foverBound = true;
                            }
                            break;
                        case "tpYPass":
                            if ((Convert.ToDouble(((NumericUpDown)sender).Value) / Convert.ToDouble(_ISchedCtrl.ISpotSpacingY.Value)) >= 243.89100000000002 * Math.Pow(CalculateTotalInterval(Axis), -0.9039))
                            {
                                if (fDecrementWeldSpeed)
                                {
                                    MessageBox.Show(GetSenderName(sender),
                                                    "ERROR OUT OF BOUND",
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Error);
                                    foverBound = false;
                                    // Unlike the X branch, the Y branch stores the first passing
                                    // value itself; the example above would store 60.
                                    dWeldSpeedFactor = Convert.ToDouble(((NumericUpDown)sender).Value) - Convert.ToDouble(((NumericUpDown)sender).Increment);
                                    while (((dWeldSpeedFactor / Convert.ToDouble(_ISchedCtrl.ISpotSpacingY.Value)) >= 243.89100000000002 * Math.Pow(CalculateTotalInterval(Axis), -0.9039)))
                                    {
                                        dWeldSpeedFactor = dWeldSpeedFactor - Convert.ToDouble(((NumericUpDown)sender).Increment);
                                    }

                                    ((NumericUpDown)sender).Value = Convert.ToDecimal(dWeldSpeedFactor);
                                }
                                else
                                    foverBound = true;
                            }

                            if (Convert.ToDouble(((NumericUpDown)sender).Value) / Convert.ToDouble(_ISchedCtrl.ISpotSpacingY.Value) >= 241)
                            {
                                if (fDecrementWeldSpeed)
                                {
                                    MessageBox.Show(GetSenderName(sender),
                                                    "ERROR OUT OF BOUND",
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Error);
                                    foverBound = false;
                                    // As in the X branch, this stores the first value one or more
                                    // Increments down whose ratio is under 241.
                                    dWeldSpeedFactor = Convert.ToDouble(((NumericUpDown)sender).Value) - Convert.ToDouble(((NumericUpDown)sender).Increment);
                                    while (((dWeldSpeedFactor / Convert.ToDouble(_ISchedCtrl.ISpotSpacingY.Value)) >= 241))
                                    {
                                        dWeldSpeedFactor = dWeldSpeedFactor - Convert.ToDouble(((NumericUpDown)sender).Increment);
                                    }

                                    ((NumericUpDown)sender).Value = Convert.ToDecimal(dWeldSpeedFactor);
                                }
                                else
                                    foverBound = true;
                            }
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error occurred at CheckWeldSpeed(..) subroutine of graph.cs");
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Maps a control's Name to a readable label for the out-of-bound message. An unlisted name
        /// leaves the label empty, so the message begins with " caused". The cast assumes a
        /// NumericUpDown, which every caller checks before calling.
        /// </summary>
        private string GetSenderName(object sender)
        {
            string objSender = string.Empty;
            switch (((NumericUpDown)sender).Name)
            {
                case "nudSpotSpacingX": objSender = "Spot Spacing X-Axis"; break;
                case "nudSpotSpacingY": objSender = "Spot Spacing Y-Axis"; break;
                case "nudSpotSpacingR": objSender = "Spot Spacing R-Axis"; break;

                case "nudWeldSpeedX": objSender = "Weld Speed X-Axis"; break;
                case "nudWeldSpeedY": objSender = "Weld Speed Y-Axis"; break;
                case "nudWeldSpeedR": objSender = "Weld Speed R-Axis"; break;

                case "nudPulse1UpSlopeX": objSender = "Pulse 1 upslope X-Axis"; break;
                case "nudPulse1DownSlopeX": objSender = "Pulse 1 downslope X-Axis"; break;
                case "nudPulse2UpSlopeX": objSender = "Pulse 2 upslope X-Axis"; break;
                case "nudPulse2DownSlopeX": objSender = "Pulse 2 downslope X-Axis"; break;

                case "nudPulse1TimeX": objSender = "Pulse 1 Weld X-Axis"; break;
                case "nudPulse2TimeX": objSender = "Pulse 2 Weld X-Axis"; break;

                case "nudPulse1FeedbackX": objSender = "Pulse 1 feedback X-Axis"; break;
                case "nudPulse2FeedbackX": objSender = "Pulse 2 feedback X-Axis"; break;


                case "nudPulse1UpSlopeY": objSender = "Pulse 1 upslope Y-Axis"; break;
                case "nudPulse1DownSlopeY": objSender = "Pulse 1 downslope Y-Axis"; break;
                case "nudPulse2UpSlopeY": objSender = "Pulse 2 upslope Y-Axis"; break;
                case "nudPulse2DownSlopeY": objSender = "Pulse 2 downslope Y-Axis"; break;
                
                case "nudPulse1TimeY": objSender = "Pulse 1 Weld Y-Axis"; break;
                case "nudPulse2TimeY": objSender = "Pulse 2 Weld Y-Axis"; break;

                case "nudPulse1FeedbackY": objSender = "Pulse 1 feedback Y-Axis"; break;
                case "nudPulse2FeedbackY": objSender = "Pulse 2 feedback Y-Axis"; break;

                /*r-align with z*/
                case "nudPulse1UpSlopeR": objSender = "Pulse 1 upslope R-Axis"; break;
                case "nudPulse1DownSlopeR": objSender = "Pulse 1 downslope R-Axis"; break;
                case "nudPulse2UpSlopeR": objSender = "Pulse 2 upslope R-Axis"; break;
                case "nudPulse2DownSlopeR": objSender = "Pulse 2 downslope R-Axis"; break;

                case "nudPulse1TimeR": objSender = "Pulse 1 Weld R-Axis"; break;
                case "nudPulse2TimeR": objSender = "Pulse 2 Weld R-Axis"; break;

                case "nudPulse1FeedbackR": objSender = "Pulse 1 feedback R-Axis"; break;
                case "nudPulse2FeedbackR": objSender = "Pulse 2 feedback R-Axis"; break;
                /*r-align with z*/

            }
            return objSender += " caused Weld Power Supply out of bound";
        }

        /* public methods & properties */
        public double TotalInterval
        {
            // Only stores the value; the limit checks in this class recompute the total from the
            // controls and do not read this property.
            set { _dTotalInterval = value; }
            get { return _dTotalInterval; }
        }

        public double[] X
        {
            // A value set here is returned until the next public DrawGraph replaces the array;
            // DrawSpotSpacing does not touch it.
            set { dDataX = value; }
            get { return dDataX; }
        }

        public double[] Y
        {
            set { dDataY = value; }
            get { return dDataY; }
        }


        public ArrayList ListX
        {
            // Returns the live list, not a copy. The drawing methods clear it after each plot, so
            // it is normally empty between redraws.
            get { return arrListX; }
        }

        public ArrayList ListY
        {
            get { return arrListY; }
        }

        public bool IsFirstPulseDrew
        {
            // The public DrawGraph overwrites this on every redraw, so a value set from outside
            // does not carry into the next one.
            get { return _bDrawFirstPulse; }
            set { _bDrawFirstPulse = value; }
        }

        public string Name
        {
            // Set this before drawing; ComputePulseFactor and CheckWeldSpeed read it on every
            // call.
            get { return _sName; }
            set { _sName = value; }
        }
    }
}
