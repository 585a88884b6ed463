/*
 * Copies the numeric settings on the X-pass and Y-pass tab pages into a GarsaRix.Schedule,
 * rebuilds the schedule tab control for rotary or non-rotary schedules, and puts the form's
 * controls back to their starting values. Every method finds its controls by walking Controls
 * collections and comparing control Name strings and GetType().Name strings, so renaming or
 * re-parenting a control in the designer makes it drop out of these methods without any error.
 * HideShowTabPages shares state with later calls of itself through _arrTabPages and
 * AddTabToContainer: the first call records the pages it takes off the tab control, and every
 * later call can only restore pages from that record. ReInitializeAllControls raises
 * IsControlsReInitialize while it resets the specification, tack, X-pass and Y-pass pages, then
 * lowers it and redraws the graphs once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CalraBex
{
    #region class definition
    public partial class ScheduleUtility
    {
        #region local methods
        /// <summary>
        /// Reads the X-pass page back into sched by scanning only the page's direct children for
        /// group boxes with known names, then scanning each such box's direct children for
        /// NumericUpDown controls with known names. A schedule field whose control is not found
        /// keeps its previous value. Most fields are written through a cast to
        /// GarsaRix.HFPowerSuppy, so sched must refer to that type for those assignments to work;
        /// WeldSpeedX, RollBackX, WeldOverTravelX, WeldForceXVolt and the density lengths are set
        /// on the Schedule type itself. The reference in sched is never reassigned; only members of
        /// the object it refers to change.
        /// </summary>
        private void InsertDataToScheduleFromTabXPass(ref GarsaRix.Schedule sched, System.Windows.Forms.TabPage tabXPass)
        {
            #region get user data
            // Types are matched on GetType().Name, which is the exact short class name, so a
            // control of a class derived from GroupBox under another name would not be visited.
            for (int i = 0; i < tabXPass.Controls.Count; i++)
            {
                if (tabXPass.Controls[i].GetType().Name.Equals("GroupBox"))
                {
                    // The weld specification box holds the pulse, slope, feedback, cool, squeeze
                    // and hold values, all copied without unit scaling.
                    if (tabXPass.Controls[i].Name.Equals("grpbWeldSpecificationX"))
                    {
                        for (int j = 0; j < tabXPass.Controls[i].Controls.Count; j++)
                        {
                            // The type name check comes before the cast below, so other controls
                            // in the box, such as labels, are skipped instead of causing a failed
                            // cast.
                            if (tabXPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                #region AF-1250 Numeric Up Down tweaks ***2011.03.24
                                
                                if (tabXPass.Controls[i].Controls[j].Name.Equals("nudPulse1UpSlopeX"))
                                    ((GarsaRix.HFPowerSuppy)sched).Pulse1UpSlopeX = Convert.ToDouble(((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudPulse2UpSlopeX"))
                                    ((GarsaRix.HFPowerSuppy)sched).Pulse2UpSlopeX = Convert.ToDouble(((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudPulse1DownSlopeX"))
                                    ((GarsaRix.HFPowerSuppy)sched).Pulse1DownSlopeX = Convert.ToDouble(((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudPulse2DownSlopeX"))
                                    ((GarsaRix.HFPowerSuppy)sched).Pulse2DownSlopeX = Convert.ToDouble(((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudPulse1TimeX"))
                                    ((GarsaRix.HFPowerSuppy)sched).Pulse1TimeX = Convert.ToDouble(((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudPulse2TimeX"))
                                    ((GarsaRix.HFPowerSuppy)sched).Pulse2TimeX = Convert.ToDouble(((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudPulse1FeedbackX"))
                                    ((GarsaRix.HFPowerSuppy)sched).Pulse1FeedbackX = Convert.ToDouble(((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value);

                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudPulse2FeedbackX"))
                                    ((GarsaRix.HFPowerSuppy)sched).Pulse2FeedbackX = Convert.ToDouble(((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudCoolTimeX"))
                                    ((GarsaRix.HFPowerSuppy)sched).CoolTimeX = Convert.ToDouble(((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudSqueezeTimeX"))
                                    ((GarsaRix.HFPowerSuppy)sched).SqueezeTimeX = Convert.ToDouble(((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudHoldTimeX"))
                                    ((GarsaRix.HFPowerSuppy)sched).HoldTimeX = Convert.ToDouble(((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value);
                                #endregion AF-1250 Numeric Up Down tweaks ***2011.03.24
                            }
                        }
                    }
                    else if (tabXPass.Controls[i].Name.Equals("grpbSpotSpacingX"))
                    {
                        // The spot spacing value is multiplied by rconv before it is stored, so a
                        // display of 3 stores 3 × rconv; reading it back for display needs the
                        // opposite conversion.
                        for (int k = 0; k < tabXPass.Controls[i].Controls.Count; k++)
                        {
                            if (tabXPass.Controls[i].Controls[k].GetType().Name.Equals("NumericUpDown"))
                            {
                                #region AF-1250 Numeric Up Down tweaks ***2011.03.24
                                if (tabXPass.Controls[i].Controls[k].GetType().Name.Equals("NumericUpDown"))
                                    if (tabXPass.Controls[i].Controls[k].Name.Equals("nudSpotSpacingX"))
                                        ((GarsaRix.HFPowerSuppy)sched).SpotSpacingX = Convert.ToDouble(((NumericUpDown)tabXPass.Controls[i].Controls[k]).Value) * rconv;
                                #endregion AF-1250 Numeric Up Down tweaks ***2011.03.24
                            }
                        }
                    }
                    else if (tabXPass.Controls[i].Name.Equals("grpbWeldSpeedX"))
                    {
                        for (int m = 0; m < tabXPass.Controls[i].Controls.Count; m++)
                        {
                            if (tabXPass.Controls[i].Controls[m].GetType().Name.Equals("NumericUpDown"))
                            {
                                #region AF-1250 Numeric Up Down tweaks ***2011.03.24
                                // Weld speed is scaled by rconv like spot spacing but is written
                                // to the Schedule type directly, without the HFPowerSuppy cast.
                                if (tabXPass.Controls[i].Controls[m].Name.Equals("nudWeldSpeedX"))
                                    sched.WeldSpeedX = Convert.ToDouble(((NumericUpDown)tabXPass.Controls[i].Controls[m]).Value) * rconv;
                                #endregion AF-1250 Numeric Up Down tweaks ***2011.03.24
                            }
                        }
                    }
                    else if (tabXPass.Controls[i].Name.Equals("grpbRollbackX"))
                    {
                        for (int a = 0; a < tabXPass.Controls[i].Controls.Count; a++)
                        {
                            if (tabXPass.Controls[i].Controls[a].GetType().Name.Equals("NumericUpDown"))
                            {
                                #region AF-1250 Numeric Up Down tweaks ***2011.03.24
                                // The rollback control holds a percentage and the schedule stores
                                // a fraction: a display of 25 is stored as 25 / 100 = 0.25.
                                if (tabXPass.Controls[i].Controls[a].Name.Equals("nudRollbackX"))
                                    sched.RollBackX = Convert.ToDouble(((NumericUpDown)tabXPass.Controls[i].Controls[a]).Value) / 100;
                                #endregion AF-1250 Numeric Up Down tweaks ***2011.03.24
                            }
                        }
                    }
                    else if (tabXPass.Controls[i].Name.Equals("grpbOverTravelX"))
                    {
                        for (int b = 0; b < tabXPass.Controls[i].Controls.Count; b++)
                        {
                            if (tabXPass.Controls[i].Controls[b].GetType().Name.Equals("NumericUpDown"))
                            {
                                #region AF-1250 Numeric Up Down tweaks ***2011.03.24
                                // Overtravel is scaled by rconv in the same way as the spacing and
                                // speed values.
                                if (tabXPass.Controls[i].Controls[b].Name.Equals("nudOverTravelX"))
                                    sched.WeldOverTravelX = Convert.ToDouble(((NumericUpDown)tabXPass.Controls[i].Controls[b]).Value) * rconv;
                                #endregion AF-1250 Numeric Up Down tweaks ***2011.03.24
                            }
                        }
                    }
                    else if (tabXPass.Controls[i].Name.Equals("grpbWeldForceX"))
                    {
                        for (int c = 0; c < tabXPass.Controls[i].Controls.Count; c++)
                        {
                            if (tabXPass.Controls[i].Controls[c].GetType().Name.Equals("NumericUpDown"))
                            {
                                #region AF-1250 Numeric Up Down tweaks ***2011.03.24
                                // Weld force is stored as an int with no rconv scaling; the
                                // decimal to int cast drops the fraction toward zero, so 12.9 is
                                // stored as 12.
                                if (tabXPass.Controls[i].Controls[c].Name.Equals("nudWeldForceX"))
                                    sched.WeldForceXVolt = (int)((NumericUpDown)tabXPass.Controls[i].Controls[c]).Value;
                                #endregion AF-1250 Numeric Up Down tweaks ***2011.03.24
                            }
                        }
                    }
                    else if (tabXPass.Controls[i].Name.Equals("grpbDensityX"))
                    {
                        for (int d = 0; d < tabXPass.Controls[i].Controls.Count; d++)
                        {
                            if (tabXPass.Controls[i].Controls[d].GetType().Name.Equals("NumericUpDown"))
                            {
                                #region AF-1250 Numeric Up Down tweaks ***2011.03.24
                                // The two density lengths are scaled by rconv, while the two
                                // multipliers are stored as shown and go through the HFPowerSuppy
                                // cast.
                                if (tabXPass.Controls[i].Controls[d].Name.Equals("nudDensityX1"))
                                    sched.DensityLengthX1 = Convert.ToDouble(((NumericUpDown)tabXPass.Controls[i].Controls[d]).Value) * rconv;
                                else if (tabXPass.Controls[i].Controls[d].Name.Equals("nudDensityX2"))
                                    sched.DensityLengthX2 = Convert.ToDouble(((NumericUpDown)tabXPass.Controls[i].Controls[d]).Value) * rconv;
                                else if (tabXPass.Controls[i].Controls[d].Name.Equals("nudMultiplierX1"))
                                    ((GarsaRix.HFPowerSuppy)sched).MultiplierX1 = Convert.ToDouble(((NumericUpDown)tabXPass.Controls[i].Controls[d]).Value);
                                else if (tabXPass.Controls[i].Controls[d].Name.Equals("nudMultiplierX2"))
                                    ((GarsaRix.HFPowerSuppy)sched).MultiplierX2 = Convert.ToDouble(((NumericUpDown)tabXPass.Controls[i].Controls[d]).Value);
                                #endregion AF-1250 Numeric Up Down tweaks ***2011.03.24
                            }
                        }
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// Y-pass counterpart of InsertDataToScheduleFromTabXPass. It walks the same group box and
        /// control layout with the suffix Y instead of X and writes the matching Y fields, using
        /// the same rules: unscaled pulse values, rconv for lengths and speed, percent to fraction
        /// for rollback, and truncation to int for force.
        /// </summary>
        private void InsertDataToScheduleFromTabYPass(ref GarsaRix.Schedule sched, System.Windows.Forms.TabPage tabYPass)
        {
            #region get user data
            // Only the page's direct children are checked, so a group box nested inside a panel on
            // this page would not be found.
            for (int i = 0; i < tabYPass.Controls.Count; i++)
            {
                if (tabYPass.Controls[i].GetType().Name.Equals("GroupBox"))
                {
                    // The eleven weld specification values for the Y pass are copied unscaled into
                    // HFPowerSuppy fields.
                    if (tabYPass.Controls[i].Name.Equals("grpbWeldSpecificationY"))
                    {
                        for (int j = 0; j < tabYPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabYPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                #region AF-1250 Numeric Up Down tweaks ***2011.03.24

                                if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse1UpSlopeY"))
                                    ((GarsaRix.HFPowerSuppy)sched).Pulse1UpSlopeY = Convert.ToDouble(((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse2UpSlopeY"))
                                    ((GarsaRix.HFPowerSuppy)sched).Pulse2UpSlopeY = Convert.ToDouble(((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse1DownSlopeY"))
                                    ((GarsaRix.HFPowerSuppy)sched).Pulse1DownSlopeY = Convert.ToDouble(((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse2DownSlopeY"))
                                    ((GarsaRix.HFPowerSuppy)sched).Pulse2DownSlopeY = Convert.ToDouble(((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse1TimeY"))
                                    ((GarsaRix.HFPowerSuppy)sched).Pulse1TimeY = Convert.ToDouble(((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse2TimeY"))
                                    ((GarsaRix.HFPowerSuppy)sched).Pulse2TimeY = Convert.ToDouble(((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse1FeedbackY"))
                                    ((GarsaRix.HFPowerSuppy)sched).Pulse1FeedbackY = Convert.ToDouble(((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value);

                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse2FeedbackY"))
                                    ((GarsaRix.HFPowerSuppy)sched).Pulse2FeedbackY = Convert.ToDouble(((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudCoolTimeY"))
                                    ((GarsaRix.HFPowerSuppy)sched).CoolTimeY = Convert.ToDouble(((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudSqueezeTimeY"))
                                    ((GarsaRix.HFPowerSuppy)sched).SqueezeTimeY = Convert.ToDouble(((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudHoldTimeY"))
                                    ((GarsaRix.HFPowerSuppy)sched).HoldTimeY = Convert.ToDouble(((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value);
                                #endregion AF-1250 Numeric Up Down tweaks ***2011.03.24
                            }
                        }
                    }
                    else if (tabYPass.Controls[i].Name.Equals("grpbSpotSpacingY"))
                    {
                        // The Y spot spacing stored is the display value times rconv.
                        for (int k = 0; k < tabYPass.Controls[i].Controls.Count; k++)
                        {
                            if (tabYPass.Controls[i].Controls[k].GetType().Name.Equals("NumericUpDown"))
                            {
                                #region AF-1250 Numeric Up Down tweaks ***2011.03.24
                                if (tabYPass.Controls[i].Controls[k].Name.Equals("nudSpotSpacingY"))
                                    ((GarsaRix.HFPowerSuppy)sched).SpotSpacingY = Convert.ToDouble(((NumericUpDown)tabYPass.Controls[i].Controls[k]).Value) * rconv;
                                #endregion AF-1250 Numeric Up Down tweaks ***2011.03.24
                            }
                        }
                    }
                    else if (tabYPass.Controls[i].Name.Equals("grpbWeldSpeedY"))
                    {
                        // The Y weld speed is written to the Schedule type directly and scaled by
                        // rconv.
                        for (int m = 0; m < tabYPass.Controls[i].Controls.Count; m++)
                        {
                            if (tabYPass.Controls[i].Controls[m].GetType().Name.Equals("NumericUpDown"))
                            {
                                #region AF-1250 Numeric Up Down tweaks ***2011.03.24
                                if (tabYPass.Controls[i].Controls[m].Name.Equals("nudWeldSpeedY"))
                                    sched.WeldSpeedY = Convert.ToDouble(((NumericUpDown)tabYPass.Controls[i].Controls[m]).Value) * rconv;
                                #endregion AF-1250 Numeric Up Down tweaks ***2011.03.24
                            }
                        }
                    }
                    else if (tabYPass.Controls[i].Name.Equals("grpbRollbackY"))
                    {
                        // A Y rollback display of 40 is stored as 0.4.
                        for (int a = 0; a < tabYPass.Controls[i].Controls.Count; a++)
                        {
                            if (tabYPass.Controls[i].Controls[a].GetType().Name.Equals("NumericUpDown"))
                            {
                                #region AF-1250 Numeric Up Down tweaks ***2011.03.24
                                if (tabYPass.Controls[i].Controls[a].Name.Equals("nudRollbackY"))
                                    sched.RollBackY = Convert.ToDouble(((NumericUpDown)tabYPass.Controls[i].Controls[a]).Value) / 100;
                                #endregion AF-1250 Numeric Up Down tweaks ***2011.03.24
                            }
                        }
                    }
                    else if (tabYPass.Controls[i].Name.Equals("grpbOverTravelY"))
                    {
                        // The Y overtravel is scaled by rconv before it is stored.
                        for (int b = 0; b < tabYPass.Controls[i].Controls.Count; b++)
                        {
                            if (tabYPass.Controls[i].Controls[b].GetType().Name.Equals("NumericUpDown"))
                            {
                                #region AF-1250 Numeric Up Down tweaks ***2011.03.24
                                if (tabYPass.Controls[i].Controls[b].Name.Equals("nudOverTravelY"))
                                {
                                    sched.WeldOverTravelY = Convert.ToDouble(((NumericUpDown)tabYPass.Controls[i].Controls[b]).Value) * rconv;
                                }
                                #endregion AF-1250 Numeric Up Down tweaks ***2011.03.24
                            }
                        }
                      
                    }
                    else if (tabYPass.Controls[i].Name.Equals("grpbWeldForceY"))
                    {
                        // The Y weld force is truncated to an int, so 7.5 is stored as 7.
                        for (int c = 0; c < tabYPass.Controls[i].Controls.Count; c++)
                        {
                            if (tabYPass.Controls[i].Controls[c].GetType().Name.Equals("NumericUpDown"))
                            {
                                #region AF-1250 Numeric Up Down tweaks ***2011.03.24
                                if (tabYPass.Controls[i].Controls[c].Name.Equals("nudWeldForceY"))
                                    sched.WeldForceYVolt = (int)((NumericUpDown)tabYPass.Controls[i].Controls[c]).Value;
                                #endregion AF-1250 Numeric Up Down tweaks ***2011.03.24
                            }
                        }
                    }
                    else if (tabYPass.Controls[i].Name.Equals("grpbDensityY"))
                    {
                        // The Y density lengths are scaled by rconv; the Y multipliers are stored
                        // as entered.
                        for (int d = 0; d < tabYPass.Controls[i].Controls.Count; d++)
                        {
                            if (tabYPass.Controls[i].Controls[d].GetType().Name.Equals("NumericUpDown"))
                            {
                                #region AF-1250 Numeric Up Down tweaks ***2011.03.24
                                if (tabYPass.Controls[i].Controls[d].Name.Equals("nudDensityY1"))
                                    sched.DensityLengthY1 = Convert.ToDouble(((NumericUpDown)tabYPass.Controls[i].Controls[d]).Value) * rconv;
                                else if (tabYPass.Controls[i].Controls[d].Name.Equals("nudDensityY2"))
                                    sched.DensityLengthY2 = Convert.ToDouble(((NumericUpDown)tabYPass.Controls[i].Controls[d]).Value) * rconv;
                                else if (tabYPass.Controls[i].Controls[d].Name.Equals("nudMultiplierY1"))
                                    ((GarsaRix.HFPowerSuppy)sched).MultiplierY1 = Convert.ToDouble(((NumericUpDown)tabYPass.Controls[i].Controls[d]).Value);
                                else if (tabYPass.Controls[i].Controls[d].Name.Equals("nudMultiplierY2"))
                                    ((GarsaRix.HFPowerSuppy)sched).MultiplierY2 = Convert.ToDouble(((NumericUpDown)tabYPass.Controls[i].Controls[d]).Value);
                                #endregion AF-1250 Numeric Up Down tweaks ***2011.03.24
                            }
                        }
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// Chooses the tab layout from the schedule type string. The match is exact and
        /// case-sensitive, so only "ROTARY" picks the rotary layout; "Rotary", an empty string or
        /// null all fall to the default branch and get the non-rotary layout.
        /// </summary>
        private void HideShowTabsByScheduleType(string sScheduleType, object frmObject)
        {
            #region check schedule type
            switch (sScheduleType)
            {
                case "ROTARY":
                    HideShowTabPages(true, frmObject);
                    break;

                default:
                    HideShowTabPages(false, frmObject);
                    break;
            }
            #endregion
        }
        /// <summary>
        /// Rebuilds the tcSchedule tab control inside the form's panelTab for either layout. It
        /// first adjusts the specification page for the layout, then takes tpSpecification, tpTack,
        /// tpXPass, tpYPass and tpRotary off the tab control, then adds back the pages for the
        /// chosen layout from _arrTabPages. Rotary shows specification, tack and rotary; non-rotary
        /// shows specification, tack, X pass and Y pass. Only a call made while AddTabToContainer
        /// is true records pages in _arrTabPages, so a page missing from the tab control at that
        /// point can never be shown by later calls.
        /// </summary>
        private void HideShowTabPages(bool bRotary, object frmObject)
        {
            #region enumerate tab pages
            // Holds each stored page in turn while the tab control is refilled.
            Control control = null;

            // frmObject must be a Form, because it is cast to Form before each use. Only panelTab
            // among the form's direct children is searched, and tcSchedule among panelTab's
            // children.
            for (int i = 0; i < ((System.Windows.Forms.Form)frmObject).Controls.Count; i++)
            {
                if (((System.Windows.Forms.Form)frmObject).Controls[i].Name.Equals("panelTab"))
                {
                    for (int j = 0; j < ((System.Windows.Forms.Form)frmObject).Controls[i].Controls.Count; j++)
                    {
                        if (((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Name.Equals("tcSchedule"))
                        {
                            // This loop runs to Count inclusive and does not stop at the end of
                            // the pages. When k reaches Count it wraps back to 0, and after each
                            // removal k is reset to 0 and then stepped to 1. The loop ends only
                            // when k passes Count right after a removal. With two named pages
                            // left, for example, one is removed, k becomes 1 with Count 1, the
                            // scan wraps to 0, the last one is removed, and 1 > 0 ends the loop.
                            for (int k = 0; k <= ((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls.Count; k++)
                            {
                                // Wrapping k to 0 makes the scan revisit page 0, which is skipped
                                // after every removal because k is stepped to 1.
                                if (k == ((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls.Count) k = 0;
                                // The specification page is adjusted for the chosen layout before
                                // it is removed, so it is already laid out when it is added back
                                // below.
                                if (((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Name.Equals("tpSpecification"))
                                {
                                    // Only direct children of the specification page are visited;
                                    // grpbSideXOption and panel20 to panel23 have to sit directly
                                    // on the page to be found.
                                    for (int l = 0; l < ((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Controls.Count; l++)
                                    {
                                        #region show / hide controls ***2011.03.24
                                        // For the rotary layout grpbSideXOption is moved to Left
                                        // 335, Top 288 in the page's coordinates and the four
                                        // panels are hidden.
                                        if (bRotary)
                                        {
                                            if (((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Controls[l].GetType().Name.Equals("GroupBox"))
                                            {
                                                GroupBox grpb = (GroupBox)((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Controls[l];
                                                if (grpb.Name.Equals("grpbSideXOption"))
                                                {
                                                    grpb.Left = 335;
                                                    grpb.Top = 288;
                                                }
                                            }
                                            else if (((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Controls[l].GetType().Name.Equals("Panel"))
                                                if ((((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Controls[l].Name.Equals("panel20")) ||
                                                    (((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Controls[l].Name.Equals("panel21")) ||
                                                    (((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Controls[l].Name.Equals("panel22")) ||
                                                    ((((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Controls[l].Name.Equals("panel23"))))
                                                {
                                                    ((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Controls[l].Visible = false;
                                                }
                                        }
                                        else
                                        {
                                            // For the non-rotary layout grpbSideXOption is moved
                                            // to Left 498, Top 343 and the same four panels are
                                            // shown again, which reverses the rotary changes.
                                            if (((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Controls[l].GetType().Name.Equals("GroupBox"))
                                            {
                                                GroupBox grpb = (GroupBox)((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Controls[l];
                                                if (grpb.Name.Equals("grpbSideXOption"))
                                                {
                                                    grpb.Left = 498;
                                                    grpb.Top = 343;
                                                }
                                            }
                                            else if (((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Controls[l].GetType().Name.Equals("Panel"))
                                                if ((((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Controls[l].Name.Equals("panel20")) ||
                                                    (((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Controls[l].Name.Equals("panel21")) ||
                                                    (((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Controls[l].Name.Equals("panel22")) ||
                                                    ((((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Controls[l].Name.Equals("panel23"))))
                                                {
                                                    ((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Controls[l].Visible = true;
                                                }
                                        }
                                        #endregion show / hide controls ***2011.03.24
                                    }
                                    // A page is recorded only while AddTabToContainer is true,
                                    // which keeps _arrTabPages from gaining a second copy of a
                                    // page on later calls. Removing the page shifts the later
                                    // pages down by one, which is why k is reset and the scan
                                    // starts over.
                                    if (AddTabToContainer) _arrTabPages.Add(((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k]);
                                    ((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls.Remove(((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k]); k = 0;
                                }
                                else if ((((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Name.Equals("tpTack")) ||
                                    (((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Name.Equals("tpXPass")) ||
                                    (((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Name.Equals("tpYPass")) ||
                                         (((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k].Name.Equals("tpRotary")))
                                {
                                    // tpTack, tpXPass, tpYPass and tpRotary are removed in the
                                    // same way for both layouts, so the tab control is filled
                                    // again from _arrTabPages below.
                                    if (AddTabToContainer) _arrTabPages.Add(((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k]);
                                    ((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls.Remove(((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j].Controls[k]); k = 0;
                                }
                            }
                            // Pages are added back in the order they sit in _arrTabPages, which is
                            // the order of removal on the recording call, so the tab order on
                            // screen follows that order and not this list of names.
                            if (bRotary)
                            {
                                for (int i2 = 0; i2 < _arrTabPages.Count; i2++)
                                {
                                    control = (Control)_arrTabPages[i2];
                                    if (control.Name.Equals("tpSpecification") ||
                                        control.Name.Equals("tpTack")
                                        || control.Name.Equals("tpRotary"))
                                        ((System.Windows.Forms.TabControl)((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j]).Controls.Add(control);
                                }
                            }
                            else
                            {
                                // The non-rotary set leaves tpRotary out; it stays only in
                                // _arrTabPages until a rotary layout adds it back.
                                for (int i2 = 0; i2 < _arrTabPages.Count; i2++)
                                {
                                    control = (Control)_arrTabPages[i2];
                                    if (control.Name.Equals("tpSpecification") ||
                                        control.Name.Equals("tpTack")
                                        || control.Name.Equals("tpXPass")
                                        || control.Name.Equals("tpYPass"))
                                        ((System.Windows.Forms.TabControl)((System.Windows.Forms.Form)frmObject).Controls[i].Controls[j]).Controls.Add(control);
                                }
                            }
                            // Stops recording after the first rebuild; _arrTabPages then holds the
                            // only references this code keeps to the pages currently off the tab
                            // control.
                            AddTabToContainer = false;
                        }
                    }
                }
            }
            #endregion
        }
        #endregion

        #region public methods
        /// <summary>
        /// Puts the form back to a blank schedule: it resets the schedule information panel, then
        /// each page currently on the schedule tab control, then redraws the graphs once. form must
        /// be a Form, since it is cast to one. Only direct children of the form that are Panels
        /// named panelScheduleInfo or panelTab are touched.
        /// </summary>
        public void ReInitializeAllControls(object form)
        {
            #region enumerate tab pages
            TabControl control = null;
            TabPage page = null;
            // IsControlsReInitialize stays true while the controls are being set and is set to
            // false before the graphs are redrawn.
            IsControlsReInitialize = true;
            Form frmAF1250S33 = (Form)form;

            for (int i = 0; i < frmAF1250S33.Controls.Count; i++)
            {
                #region panels for msys
                if (frmAF1250S33.Controls[i].GetType().Name.Equals("Panel"))
                {
                    // The info panel gets UserName as the creator, empty date, modified and
                    // modified-by fields, and an empty description that is enabled again. List
                    // boxes only lose their selection; their items stay.
                    if (frmAF1250S33.Controls[i].Name.Equals("panelScheduleInfo"))
                    {
                        Panel panelMain = (Panel)frmAF1250S33.Controls[i];
                        for (int j = 0; j < panelMain.Controls.Count; j++)
                        {
                            if (panelMain.Controls[j].GetType().Name.Equals("TextBox"))
                            {
                                if (panelMain.Controls[j].Name.Equals("txtCreated"))
                                    ((TextBox)panelMain.Controls[j]).Text = UserName;
                                else if (panelMain.Controls[j].Name.Equals("txtDate"))
                                    ((TextBox)panelMain.Controls[j]).Text = string.Empty;
                                else if (panelMain.Controls[j].Name.Equals("txtModified"))
                                    ((TextBox)panelMain.Controls[j]).Text = string.Empty;
                                else if (panelMain.Controls[j].Name.Equals("txtModifiedBy"))
                                    ((TextBox)panelMain.Controls[j]).Text = string.Empty;
                                else if (panelMain.Controls[j].Name.Equals("txtDescription"))
                                {
                                    ((TextBox)panelMain.Controls[j]).Text = string.Empty;
                                    ((TextBox)panelMain.Controls[j]).Enabled = true;
                                }
                            }
                            else if (panelMain.Controls[j].GetType().Name.Equals("ListBox"))
                            {
                                ((ListBox)panelMain.Controls[j]).ClearSelected();
                            }
                        }
                    }
                    else if (frmAF1250S33.Controls[i].Name.Equals("panelTab"))
                    {
                        Panel panelMain = (Panel)frmAF1250S33.Controls[i];
                        for (int j = 0; j < panelMain.Controls.Count; j++)
                        {
                            // The tab control is found by type rather than by name, so each
                            // TabControl placed directly in panelTab is processed.
                            if (panelMain.Controls[j].GetType().Name.Equals("TabControl"))
                            {
                                control = (TabControl)panelMain.Controls[j];
                                // Only pages currently on the tab control are reset. Pages taken
                                // off by HideShowTabPages are not visited, and tpRotary has no
                                // branch here, so it keeps its values.
                                for (int k = 0; k < control.Controls.Count; k++)
                                {
                                    if (control.Controls[k].Name.Equals("tpSpecification"))
                                    {
                                        page = (TabPage)control.Controls[k];
                                        ReInitializeTabSpecification(page);
                                    }
                                    else if (control.Controls[k].Name.Equals("tpTack"))
                                    {
                                        page = (TabPage)control.Controls[k];
                                        ReInitializeTabTack(page);
                                    }
                                    else if (control.Controls[k].Name.Equals("tpXPass"))
                                    {
                                        // fTabRotary is set to false before the X-pass page is
                                        // reset; the Y-pass branch does the same.
                                        fTabRotary = false;
                                        page = (TabPage)control.Controls[k];
                                        ReInitializeTabXPass(page);
                                    }
                                    else if (control.Controls[k].Name.Equals("tpYPass"))
                                    {
                                        fTabRotary = false;
                                        page = (TabPage)control.Controls[k];
                                        ReInitializeTabYPass(page);
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion panels for msys
            }
            // Lowered only after every page has been reset, so the single redraw that follows sees
            // the final values.
            IsControlsReInitialize = false;
            ReDrawAllTheGraphs();
            #endregion
        }
        /// <summary>
        /// The specification page is filled from the current _schedule through
        /// PopulateDataForTabSpecification rather than being set to fixed defaults, so it shows
        /// whatever _schedule holds at this point.
        /// </summary>
        private void ReInitializeTabSpecification(TabPage tabSpecification)
        {
            PopulateDataForTabSpecification(ref _schedule);
        }
        /// <summary>
        /// Sets the tack page controls to fixed defaults. Setting NumericUpDown.Value outside the
        /// control's Minimum to Maximum range throws ArgumentOutOfRangeException, so each default
        /// below must stay inside the range set for that control.
        /// </summary>
        private void ReInitializeTabTack(TabPage tabTack)
        {
            for (int i = 0; i < tabTack.Controls.Count; i++)
            {
                #region tack specification
                // Only group boxes directly on the tack page are visited, matched by their exact
                // names.
                if (tabTack.Controls[i].GetType().Name.Equals("GroupBox"))
                {
                    if (tabTack.Controls[i].Name.Equals("grpbTackSpecificationT"))
                    {
                        for (int j = 0; j < tabTack.Controls[i].Controls.Count; j++)
                        {
                            #region AF-1250 Numeric Up Down tweaks ***2011.03.24
                            // Tack specification defaults: both up slopes and both down slopes 0,
                            // pulse 1 time 4.0, pulse 2 time 0, pulse 1 feedback 0.4 and pulse 2
                            // feedback 0.1, each converted from double to decimal.
                            if (tabTack.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse1UpSlopeT"))
                                {
                                    ((NumericUpDown)tabTack.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                    // The reference to this control is stored in
                                    // _nudPulse1UpSlopeT on every reset, so the field points at
                                    // the control found on the page passed in.
                                    _nudPulse1UpSlopeT = (NumericUpDown)tabTack.Controls[i].Controls[j];
                                }
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse2UpSlopeT"))
                                    ((NumericUpDown)tabTack.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse1DownSlopeT"))
                                    ((NumericUpDown)tabTack.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse2DownSlopeT"))
                                    ((NumericUpDown)tabTack.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse1TimeT"))
                                    ((NumericUpDown)tabTack.Controls[i].Controls[j]).Value = Convert.ToDecimal(4.0);
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse2TimeT"))
                                    ((NumericUpDown)tabTack.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse1FeedbackT"))
                                    ((NumericUpDown)tabTack.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.4);
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse2FeedbackT"))
                                    ((NumericUpDown)tabTack.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.1);
                            }
                         #endregion AF-1250 Numeric Up Down tweaks ***2011.03.24
                        }
                    }
                    else if (tabTack.Controls[i].Name.Equals("grpbTackHoldT"))
                    {
                        for (int k = 0; k < tabTack.Controls[i].Controls.Count; k++)
                        {
                            #region AF-1250 Numeric Up Down tweaks ***2011.03.24
                            if (tabTack.Controls[i].Controls[k].GetType().Name.Equals("NumericUpDown"))
                            {
                                // Tack hold defaults to 10. The break stops the scan of this box
                                // after that one control is set.
                                if (tabTack.Controls[i].Controls[k].Name.Equals("nudTackHoldT"))
                                {
                                    ((NumericUpDown)tabTack.Controls[i].Controls[k]).Value = Convert.ToDecimal(10);
                                    break;
                                }
                            }
                            #endregion AF-1250 Numeric Up Down tweaks ***2011.03.24
                        }
                    }
                    else if (tabTack.Controls[i].Name.Equals("grpbTackForceT"))
                    {
                        for (int m = 0; m < tabTack.Controls[i].Controls.Count; m++)
                        {
                            #region AF-1250 Numeric Up Down tweaks ***2011.03.24
                            if (tabTack.Controls[i].Controls[m].GetType().Name.Equals("NumericUpDown"))
                            {
                                // Tack force defaults to 1400, and the scan of this box ends once
                                // that control is set.
                                if (tabTack.Controls[i].Controls[m].Name.Equals("nudTackForceT"))
                                {
                                    ((NumericUpDown)tabTack.Controls[i].Controls[m]).Value = Convert.ToDecimal(1400);
                                    break;
                                }
                            }
                            #endregion AF-1250 Numeric Up Down tweaks ***2011.03.24
                        }
                    }
                }
                #endregion
            }
        }
        #endregion
    }
    #endregion

}
