/*
 * Moves weld schedule values between a Schedule object and the WinForms controls of the schedule
 * dialog. The populate methods walk a tab page's group boxes, match them by type name and control
 * name, and write schedule values into the matching NumericUpDown controls. The insert methods
 * walk the form from its top-level panels down to each tab page and copy control values back into
 * the schedule. A pair of switch mappings converts partial-weld percentages to combo-box indexes
 * and back. The methods share the _schedule field, the ISchedUtil control accessors, the fconv and
 * rconv factors, and a few cached NumericUpDown fields.
 */
using System;
using System.Windows.Forms;
using MELDERIX_INI_AF1250;
using System.Security.Cryptography;
using GarsaRix;

namespace CalraBex
{
    public partial class ScheduleUtility
    {
        /// <summary>
        /// Fills the Y-pass tab from sched by scanning its direct children, and the direct children
        /// of each group box, for known control names. sched is cast to HFPowerSuppy for the pulse,
        /// spacing and multiplier values and read as a plain Schedule for speed, rollback,
        /// over-travel, force and density. Setting NumericUpDown.Value outside the control's
        /// Minimum..Maximum throws ArgumentOutOfRangeException, so the designer ranges must cover
        /// every stored value after scaling.
        /// </summary>
        void PopulateDataForTabYPass(Schedule sched, TabPage tabYPass)
        {
            // Only the tab page's direct children are checked here, and only those of each matched
            // group box below. A control nested one level deeper, for example inside a panel
            // within a group box, is never reached.
            for (int i = 0; i < tabYPass.Controls.Count; i++)
            {
                // The comparison is on the exact simple runtime type name, so a class derived from
                // GroupBox under another name is skipped.
                if (tabYPass.Controls[i].GetType().Name.Equals("GroupBox"))
                {
                    // The group box names are compared with string.Equals, which is case-sensitive
                    // and ordinal. A renamed control silently stops being filled.
                    if (tabYPass.Controls[i].Name.Equals("grpbWeldSpecificationY"))
                    {
                        // Each child goes through the if/else chain below and matches at most one
                        // name. Children with no matching name keep whatever value they already
                        // had.
                        for (int j = 0; j < tabYPass.Controls[i].Controls.Count; j++)
                        {
                            // Checking the type name before casting means a non-NumericUpDown
                            // child that happens to share one of these names is ignored rather
                            // than causing an InvalidCastException.
                            if (tabYPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                // Pulse1UpSlopeY is the only weld-specification control whose
                                // reference is kept. The other nine are only given values.
                                if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse1UpSlopeY"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).Pulse1UpSlopeY);
                                    // This field is assigned only when the control is found. If
                                    // the tab has no such control, the field keeps its earlier
                                    // value, which may be null.
                                    _nudPulse1UpSlopeY = ((NumericUpDown)tabYPass.Controls[i].Controls[j]);
                                }
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse2UpSlopeY"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).Pulse2UpSlopeY);
                                }
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse1DownSlopeY"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).Pulse1DownSlopeY);
                                }
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse2DownSlopeY"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).Pulse2DownSlopeY);
                                }
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse1TimeY"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).Pulse1TimeY);
                                }
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse2TimeY"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).Pulse2TimeY);
                                }
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse1FeedbackY"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).Pulse1FeedbackY);
                                }
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse2FeedbackY"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).Pulse2FeedbackY);
                                }
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudCoolTimeY"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).CoolTimeY);
                                }
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudSqueezeTimeY"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).SqueezeTimeY);
                                }
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudHoldTimeY"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).HoldTimeY);
                                }
                            }
                        }
                    }
                    else if (tabYPass.Controls[i].Name.Equals("grpbSpotSpacingY"))
                    {
                        // The spot-spacing group holds a single relevant control, and its value is
                        // scaled by fconv before display.
                        for (int j = 0; j < tabYPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabYPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabYPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                                {
                                    // The stored SpotSpacingY is multiplied by fconv on the way
                                    // into the control. Reading it back therefore needs the
                                    // inverse scaling to return to the stored units.
                                    if (tabYPass.Controls[i].Controls[j].Name.Equals("nudSpotSpacingY"))
                                    {
                                        ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(((sched as HFPowerSuppy).SpotSpacingY) * fconv);
                                        // The field is set after Value is assigned, so if the
                                        // assignment throws for an out-of-range value, the field
                                        // is not updated.
                                        _nudSpotSpacingY = ((NumericUpDown)tabYPass.Controls[i].Controls[j]);
                                    }
                                }
                            }
                        }
                    }
                    else if (tabYPass.Controls[i].Name.Equals("grpbWeldSpeedY"))
                    {
                        // Weld speed is read from the base Schedule, not through the HFPowerSuppy
                        // cast, and it is scaled by fconv just like spacing.
                        for (int j = 0; j < tabYPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabYPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                // Convert.ToDecimal is applied after the multiplication, so the
                                // product of WeldSpeedY and fconv is what gets rounded into the
                                // decimal.
                                if (tabYPass.Controls[i].Controls[j].Name.Equals("nudWeldSpeedY"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(sched.WeldSpeedY  * fconv);
                                }
                            }
                        }
                    }
                    else if (tabYPass.Controls[i].Name.Equals("grpbRollbackY"))
                    {
                        // Rollback is shown multiplied by 100. A stored RollBackY of 0.25 appears
                        // as 25, and 1.0 appears as 100.
                        for (int j = 0; j < tabYPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabYPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabYPass.Controls[i].Controls[j].Name.Equals("nudRollbackY"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(sched.RollBackY * 100);
                                }
                            }
                        }
                    }
                    else if (tabYPass.Controls[i].Name.Equals("grpbOverTravelY"))
                    {
                        // Over-travel uses the same fconv scaling as speed and spacing.
                        for (int j = 0; j < tabYPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabYPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabYPass.Controls[i].Controls[j].Name.Equals("nudOverTravelY"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(sched.WeldOverTravelY * fconv);
                                }
                            }
                        }
                    }
                    else if (tabYPass.Controls[i].Name.Equals("grpbWeldForceY"))
                    {
                        // Weld force is copied without any scaling, so the control's range has to
                        // match the units of WeldForceYVolt directly.
                        for (int j = 0; j < tabYPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabYPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabYPass.Controls[i].Controls[j].Name.Equals("nudWeldForceY"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(sched.WeldForceYVolt );
                                }
                            }
                        }
                    }
                    else if (tabYPass.Controls[i].Name.Equals("grpbDensityY"))
                    {
                        // Density has two lengths, both scaled by fconv, and two multipliers that
                        // are copied unscaled from the HFPowerSuppy view.
                        for (int j = 0; j < tabYPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabYPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                // nudDensityY1 and nudDensityY2 pair with DensityLengthY1 and
                                // DensityLengthY2. nudMultiplierY1 and nudMultiplierY2 pair with
                                // MultiplierY1 and MultiplierY2 in the same numeric order.
                                if (tabYPass.Controls[i].Controls[j].Name.Equals("nudDensityY1"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(sched.DensityLengthY1  * fconv);
                                }
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudDensityY2"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(sched.DensityLengthY2 * fconv);
                                }
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudMultiplierY1"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).MultiplierY1);
                                }
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudMultiplierY2"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value =  Convert.ToDecimal((sched as HFPowerSuppy).MultiplierY2);
                                }
                            }
                        }
                    }
                }
            }
            // This reads the partial-weld percent from the _schedule field, not from the sched
            // argument, and it runs after the control loop. A percent outside the eleven mapped
            // values selects index 0, which the reverse mapping reads back as 100.
            ISchedUtil.CmbPartialWeldPercentY.SelectedIndex = GetComboBoxIndexFromPartialWeldPercent(_schedule.PartialWeldPercentY);
        }
        /// <summary>
        /// Fills the tack tab from sched using the same search by type name and control name as the
        /// Y-pass fill. The tack specification group has eight pulse controls, and hold and force
        /// each sit in their own group box. The pulse values come through the HFPowerSuppy cast,
        /// while TackHold and TackForce come from the base Schedule unscaled.
        /// </summary>
        void PopulateDataForTabTack(Schedule sched, TabPage tabTack)
        {
            // Only group boxes that are direct children of the tab page are examined. Any other
            // child control type is passed over.
            for (int i = 0; i < tabTack.Controls.Count; i++)
            {
                if (tabTack.Controls[i].GetType().Name.Equals("GroupBox"))
                {
                    // The tack pulse group has no cool, squeeze or hold-time entries, unlike the
                    // Y-pass weld-specification group.
                    if (tabTack.Controls[i].Name.Equals("grpbTackSpecificationT"))
                    {
                        for (int j = 0; j < tabTack.Controls[i].Controls.Count; j++)
                        {
                            if (tabTack.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                // Only the Pulse1UpSlopeT control is kept in a field, after its
                                // value has been set.
                                if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse1UpSlopeT"))
                                {
                                    ((NumericUpDown)tabTack.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).Pulse1UpSlopeT);
                                    // The field is left unchanged when the tab has no control with
                                    // this name.
                                    _nudPulse1UpSlopeT = ((NumericUpDown)tabTack.Controls[i].Controls[j]);
                                }
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse2UpSlopeT"))
                                {
                                    ((NumericUpDown)tabTack.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).Pulse2UpSlopeT);
                                }
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse1DownSlopeT"))
                                {
                                    ((NumericUpDown)tabTack.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).Pulse1DownSlopeT);
                                }
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse2DownSlopeT"))
                                {
                                    ((NumericUpDown)tabTack.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).Pulse2DownSlopeT);
                                }
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse1TimeT"))
                                {
                                    ((NumericUpDown)tabTack.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).Pulse1TimeT);
                                }
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse2TimeT"))
                                {
                                    ((NumericUpDown)tabTack.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).Pulse2TimeT);
                                }
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse1FeedbackT"))
                                {
                                    ((NumericUpDown)tabTack.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).Pulse1FeedbackT);
                                }
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse2FeedbackT"))
                                {
                                    ((NumericUpDown)tabTack.Controls[i].Controls[j]).Value = Convert.ToDecimal((sched as HFPowerSuppy).Pulse2FeedbackT);
                                }
                            }
                        }
                    }
                    else if (tabTack.Controls[i].Name.Equals("grpbTackHoldT"))
                    {
                        // Tack hold is a single value in its own group box, copied without
                        // scaling.
                        for (int j = 0; j < tabTack.Controls[i].Controls.Count; j++)
                        {
                            if (tabTack.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                // TackHold is passed to Convert.ToDecimal as-is. The reverse copy
                                // in InsertDataToScheduleFromTabTack casts it back to int.
                                if (tabTack.Controls[i].Controls[j].Name.Equals("nudTackHoldT"))
                                {
                                    ((NumericUpDown)tabTack.Controls[i].Controls[j]).Value = Convert.ToDecimal(sched.TackHold);
                                }
                            }
                        }
                    }
                    else if (tabTack.Controls[i].Name.Equals("grpbTackForceT"))
                    {
                        // Tack force also has its own group box and is copied without scaling.
                        for (int j = 0; j < tabTack.Controls[i].Controls.Count; j++)
                        {
                            if (tabTack.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                // Like every Value assignment here, this throws if TackForce falls
                                // outside the control's configured range.
                                if (tabTack.Controls[i].Controls[j].Name.Equals("nudTackForceT"))
                                {
                                    ((NumericUpDown)tabTack.Controls[i].Controls[j]).Value = Convert.ToDecimal(sched.TackForce);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Maps a partial-weld percent to its position in the partial-weld combo box. The list runs
        /// 100, 90, 80, 70, 60, 50 at indexes 0–5, then -50, -40, -30, -20, -10 at indexes 6–10.
        /// GetPartialWeldPercentFromComboIndex uses the same order in reverse, so the two must be
        /// changed together.
        /// </summary>
        int GetComboBoxIndexFromPartialWeldPercent(int partialWeldPercent)
        {
            // The initial 0 only matters on a path that does not set retValue. Every case below
            // sets it, and the default returns directly.
            int retValue = 0;
            switch (partialWeldPercent)
            {
                case 100:
                    retValue = 0;
                    break;
                case 90:
                    retValue = 1;
                    break;
                case 80:
                    retValue = 2;
                    break;
                case 70:
                    retValue = 3;
                    break;
                case 60:
                    retValue = 4;
                    break;
                case 50:
                    retValue = 5;
                    break;
                // Negative percents follow the positive ones. For example, -50 maps to index 6 and
                // -10 to index 10, which reverses the numeric order of the negative values.
                case -50:
                    retValue = 6;
                    break;
                case -40:
                    retValue = 7;
                    break;
                case -30:
                    retValue = 8;
                    break;
                case -20:
                    retValue = 9;
                    break;
                case -10:
                    retValue = 10;
                    break;
                // Any unmapped percent, such as 75, 0 or 110, gives index 0, so it is displayed as
                // 100 and saved as 100 on the next write-back.
                default:
                    return 0;
            }

            return retValue;
        }
        /// <summary>
        /// Inverse of GetComboBoxIndexFromPartialWeldPercent: turns a combo-box index back into a
        /// percent.
        /// </summary>
        int GetPartialWeldPercentFromComboIndex(int index)
        {
            // Starting at 100 matches the default case. Every path through the switch therefore
            // yields a percent from the eleven-value list.
            int retValue = 100;
            switch (index)
            {
                // Stacking case 0 with default means an index of -1, which is what
                // ComboBox.SelectedIndex holds when nothing is selected, gives 100. Any index
                // above 10 also gives 100.
                case 0:
                default:
                    retValue = 100;
                    break;
                case 1:
                    retValue = 90;
                    break;
                case 2:
                    retValue = 80;
                    break;
                case 3:
                    retValue = 70;
                    break;
                case 4:
                    retValue = 60;
                    break;
                case 5:
                    retValue = 50;
                    break;
                // Index 6 starts the negative run. Indexes 6 through 10 give -50, -40, -30, -20
                // and -10.
                case 6:
                    retValue = -50;
                    break;
                case 7:
                    retValue = -40;
                    break;
                case 8:
                    retValue = -30;
                    break;
                case 9:
                    retValue = -20;
                    break;
                case 10:
                    retValue = -10;
                    break;
            }
            // Round trip example: a percent of 70 gives index 3, and index 3 gives 70 again. A
            // percent of 75 gives index 0, which comes back as 100.
            return retValue;
        }
        /// <summary>
        /// Copies every edited value from the schedule dialog into Sched. It walks the form's
        /// top-level panels: the schedule-info panel supplies the description, and the tab panel's
        /// TabControl hands each known tab page to its own insert method. Sched is passed by ref
        /// all the way down, so each tab method writes into the same object the caller holds.
        /// </summary>
        void InsertDataFromAllControlsOfScheduleDialogToDatabase(ref Schedule Sched, object form)
        {
            // TabSchedule and Tabpage are reassigned on each match, so after the loop they refer
            // only to the last TabControl and tab page found.
            TabControl TabSchedule = null;
            TabPage Tabpage = null;
            string Retmsg = string.Empty;
            // The explicit cast throws InvalidCastException if form is not a Form. Only its direct
            // children are searched for panels.
            Form aForm = (Form)form;

            // Panels are handled in the order they appear in the form's Controls collection, and
            // tab pages in the TabControl's Controls order. Each tab page writes a different set
            // of schedule fields.
            for (int i = 0; i < aForm.Controls.Count; i++)
            {
                if ((aForm.Controls[i].GetType().Name).Equals("Panel"))
                {
                    // Within panelScheduleInfo, only a TextBox named txtDescription is read. Every
                    // other control in that panel is ignored.
                    if((aForm.Controls[i].Name).Equals("panelScheduleInfo"))
                    {
                        Panel PanelScheduleInfo = (Panel)aForm.Controls[i];
                        for(int j = 0; j < PanelScheduleInfo.Controls.Count; j++)
                        {
                            if ((PanelScheduleInfo.Controls[j].GetType().Name).Equals("TextBox"))
                            {
                                if ((PanelScheduleInfo.Controls[j].Name).Equals("txtDescription"))
                                {
                                    // The description text is stored exactly as entered, with no
                                    // trimming or length check.
                                    Sched.Notes = ((TextBox)PanelScheduleInfo.Controls[j]).Text;
                                }
                            }
                        }
                    }
                    else if ((aForm.Controls[i].Name).Equals("panelTab"))
                    {
                        // Inside panelTab, every direct child whose type name is TabControl is
                        // processed. If there were several, each would be walked in turn.
                        Panel PanelTab = (Panel)aForm.Controls[i];
                        for (int j = 0; j < PanelTab.Controls.Count; j++)
                        {
                            if ((PanelTab.Controls[j].GetType().Name).Equals("TabControl"))
                            {
                                TabSchedule = (TabControl)PanelTab.Controls[j];
                                // TabControl.Controls holds the tab pages, so k walks the pages
                                // themselves. Pages are matched by exact name, and any other page
                                // is skipped.
                                for (int k = 0; k < TabSchedule.Controls.Count; k++)
                                {
                                    // The specification page does its work through the ISchedUtil
                                    // accessors and the _schedule field rather than by scanning
                                    // this page's controls.
                                    if ((TabSchedule.Controls[k].Name).Equals("tpSpecification"))
                                    {
                                        Tabpage = (TabPage)TabSchedule.Controls[k];
                                        InsertDataToScheduleFromTabSpecification(ref Sched, Tabpage);
                                    }
                                    else if ((TabSchedule.Controls[k].Name).Equals("tpTack"))
                                    {
                                        Tabpage = (TabPage)TabSchedule.Controls[k];
                                        InsertDataToScheduleFromTabTack(ref Sched, Tabpage);
                                    }
                                    else if ((TabSchedule.Controls[k].Name).Equals("tpXPass"))
                                    {
                                        Tabpage = (TabPage)TabSchedule.Controls[k];
                                        InsertDataToScheduleFromTabXPass(ref Sched, Tabpage);
                                    }
                                    else if ((TabSchedule.Controls[k].Name).Equals("tpYPass"))
                                    {
                                        Tabpage = (TabPage)TabSchedule.Controls[k];
                                        InsertDataToScheduleFromTabYPass(ref Sched, Tabpage);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        void InsertDataToScheduleFromTabSpecification(ref Schedule sched, TabPage tabTack)
        {
            string msg = string.Empty;
            // Each checkbox's Checked state is copied directly onto one flag of _schedule.
            // ChkbTackRollback feeds NOTackRollback.
            _schedule.NOPickAndPlace = ISchedUtil.ChkbNoPickAndPlace.Checked == true ? true : false;
            _schedule.NOVision = ISchedUtil.ChkbNoVision.Checked == true ? true : false;
            _schedule.NOWeld = ISchedUtil.ChkbNoWeld.Checked == true ? true : false;
            _schedule.NOTackRollback = ISchedUtil.ChkbTackRollback.Checked == true ? true : false;
            _schedule.NOThetaRotation = ISchedUtil.ChkbNoThetaRotation.Checked == true ? true : false;
            _schedule.Is4PassWeld = ISchedUtil.Chkb4PassWeld.Checked == true ? true : false;
            _schedule.WeldArmCycle = ISchedUtil.ChkWeldArmCycle.Checked == true ? true : false;
            _schedule.IsLidMagazin = ISchedUtil.ChkbLidMagazin.Checked == true ? true : false;
            _schedule.FirstPassPause = ISchedUtil.ChkFirstPassPause.Checked == true ? true : false;
            // The cycle increment is written straight to the ini file through _initfile instead of
            // into the schedule, using the decimal's string form.
            _initfile.WriteIni(ISchedUtil.NudNoCycleIncrement.Value.ToString(), "NumberOfCycle", "WeldArmCycle", out msg);
            // Combo indexes go through GetPartialWeldPercentFromComboIndex, so a combo with no
            // selection stores 100.
            _schedule.PartialWeldPercentX = GetPartialWeldPercentFromComboIndex(ISchedUtil.CmbPartialWeldPercentX.SelectedIndex);
            _schedule.PartialWeldPercentY = GetPartialWeldPercentFromComboIndex(ISchedUtil.CmbPartialWeldPercentY.SelectedIndex);

            (_schedule as ScheduleAF1250).RArmOff = ISchedUtil.TxtRightArmOffset.Text.Length > 0 ? Convert.ToDouble(ISchedUtil.TxtRightArmOffset.Text) * rconv : 0;
            (_schedule as ScheduleAF1250).LArmOff = ISchedUtil.TxtLeftArmOffset.Text.Length > 0 ? Convert.ToDouble(ISchedUtil.TxtLeftArmOffset.Text) * rconv : 0;
        }
        /// <summary>
        /// Reads the tack tab back into sched: the eight pulse values through the HFPowerSuppy
        /// cast, and TackHold and TackForce on the base Schedule. It is the reverse of
        /// PopulateDataForTabTack and uses the same group and control names. No fconv scaling
        /// applies here, which matches the populate side, where tack values are unscaled.
        /// </summary>
        void InsertDataToScheduleFromTabTack(ref Schedule sched, TabPage tabTack)
        {
            // The same direct-children-only search as the populate methods, so a control that was
            // not found when populating is also skipped here.
            for (int i = 0; i < tabTack.Controls.Count; i++)
            {
                if (tabTack.Controls[i].GetType().Name.Equals("GroupBox"))
                {
                    // Each pulse control's decimal Value is cast to double and stored on the
                    // matching HFPowerSuppy property. The names pair one-to-one with
                    // PopulateDataForTabTack.
                    if (tabTack.Controls[i].Name.Equals("grpbTackSpecificationT"))
                    {
                        for (int j = 0; j < tabTack.Controls[i].Controls.Count; j++)
                        {
                            if (tabTack.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                // The decimal-to-double cast can introduce tiny binary rounding
                                // differences. For example, 0.1m becomes the nearest double to
                                // 0.1.
                                if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse1UpSlopeT"))
                                {
                                    (sched as HFPowerSuppy).Pulse1UpSlopeT = (double)((NumericUpDown)tabTack.Controls[i].Controls[j]).Value;
                                }
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse2UpSlopeT"))
                                {
                                    (sched as HFPowerSuppy).Pulse2UpSlopeT = (double)((NumericUpDown)tabTack.Controls[i].Controls[j]).Value;
                                }
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse1DownSlopeT"))
                                {
                                    (sched as HFPowerSuppy).Pulse1DownSlopeT = (double)((NumericUpDown)tabTack.Controls[i].Controls[j]).Value;
                                }
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse2DownSlopeT"))
                                {
                                    (sched as HFPowerSuppy).Pulse2DownSlopeT = (double)((NumericUpDown)tabTack.Controls[i].Controls[j]).Value;
                                }
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse1TimeT"))
                                {
                                    (sched as HFPowerSuppy).Pulse1TimeT = (double)((NumericUpDown)tabTack.Controls[i].Controls[j]).Value;
                                }
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse2TimeT"))
                                {
                                    (sched as HFPowerSuppy).Pulse2TimeT = (double)((NumericUpDown)tabTack.Controls[i].Controls[j]).Value;
                                }
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse1FeedbackT"))
                                {
                                    (sched as HFPowerSuppy).Pulse1FeedbackT = (double)((NumericUpDown)tabTack.Controls[i].Controls[j]).Value;
                                }
                                else if (tabTack.Controls[i].Controls[j].Name.Equals("nudPulse2FeedbackT"))
                                {
                                    (sched as HFPowerSuppy).Pulse2FeedbackT = (double)((NumericUpDown)tabTack.Controls[i].Controls[j]).Value;
                                }
                            }
                        }
                    }
                    else if (tabTack.Controls[i].Name.Equals("grpbTackHoldT"))
                    {
                        // Tack hold lives in its own group box and is stored as an int.
                        for (int j = 0; j < tabTack.Controls[i].Controls.Count; j++)
                        {
                            if (tabTack.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabTack.Controls[i].Controls[j].Name.Equals("nudTackHoldT"))
                                {
                                    // The cast to int truncates toward zero. A control value of
                                    // 12.7 is stored as 12, and -3.9 as -3.
                                    sched.TackHold = (int)((NumericUpDown)tabTack.Controls[i].Controls[j]).Value;
                                }
                            }
                        }
                    }
                    else if (tabTack.Controls[i].Name.Equals("grpbTackForceT"))
                    {
                        for (int j = 0; j < tabTack.Controls[i].Controls.Count; j++)
                        {
                            if (tabTack.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabTack.Controls[i].Controls[j].Name.Equals("nudTackForceT"))
                                {
                                    // Tack force is truncated to int the same way. The control
                                    // should use zero decimal places if fractional entries are not
                                    // meant to be dropped.
                                    sched.TackForce = (int)((NumericUpDown)tabTack.Controls[i].Controls[j]).Value;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
