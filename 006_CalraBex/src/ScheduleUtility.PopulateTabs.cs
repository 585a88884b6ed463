/*
 * Copies one schedule's stored values into the controls of a schedule dialog, then nudges a few
 * numeric controls so that their change handling runs once.
 * PopulateDataForAllControlsOfScheduleDialog finds panels, text boxes and tab pages by their
 * control names and hands each tab to its own populator. The specification tab also loads the
 * weld-cycle rows into _weldCycle, inserting two default rows first when none are found. The
 * X-pass populator keeps references to its pulse-1 up-slope and spot-spacing controls in fields,
 * which ReDrawAllTheGraphs then uses. IsControlsReInitialize is held true while values are written
 * and set false only for the final restoring moves.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using MELDERIX_INI_AF1250;
using GarsaRix;

namespace CalraBex
{
    public partial class ScheduleUtility
    {
        #region private functions started
        // Populating the values in schedule controls started
        private void PopulateDataForAllControlsOfScheduleDialog(Schedule Sched, object form)
        {
            // Walks the dialog's top-level controls once, filling panelScheduleInfo from Sched and
            // sending each named tab page in panelTab to its populator, then redraws. form must be
            // a Form or the cast below throws; tab pages with other names are skipped.
            TabControl tabControlSchedule = null;
            TabPage schedulePage = null;
            Form frmScheduleDlg = (Form)form;
            // Held true for the whole fill, so code that checks this flag can tell these
            // programmatic writes from user edits; it is cleared below before the redraw.
            IsControlsReInitialize = true;
            for (int controlIndex = 0; controlIndex < frmScheduleDlg.Controls.Count; controlIndex++)
            {
                // Compares the exact runtime type name, so a control of a class derived from Panel
                // does not match and its children are never visited.
                if (frmScheduleDlg.Controls[controlIndex].GetType().Name.Equals("Panel"))
                {
                    if (frmScheduleDlg.Controls[controlIndex].Name.Equals("panelScheduleInfo"))
                    {
                        Panel panelSchedule = (Panel)frmScheduleDlg.Controls[controlIndex];
                        for (int innerControlIndex = 0; innerControlIndex < panelSchedule.Controls.Count; innerControlIndex++)
                        {
                            if (panelSchedule.Controls[innerControlIndex].GetType().Name.Equals("TextBox"))
                            {
                                if (panelSchedule.Controls[innerControlIndex].Name.Equals("txtCreated"))
                                    ((TextBox)panelSchedule.Controls[innerControlIndex]).Text = Sched.UserName;
                                else if (panelSchedule.Controls[innerControlIndex].Name.Equals("txtDate"))
                                    ((TextBox)panelSchedule.Controls[innerControlIndex]).Text = Sched.DateCreated;
                                else if (panelSchedule.Controls[innerControlIndex].Name.Equals("txtModified"))
                                    ((TextBox)panelSchedule.Controls[innerControlIndex]).Text = Sched.DateModified;
                                else if (panelSchedule.Controls[innerControlIndex].Name.Equals("txtModifiedBy"))
                                    ((TextBox)panelSchedule.Controls[innerControlIndex]).Text = Sched.ModifiedBy;
                                else if (panelSchedule.Controls[innerControlIndex].Name.Equals("txtDescription"))
                                    ((TextBox)panelSchedule.Controls[innerControlIndex]).Text = Sched.Notes;
                            }
                            else if(panelSchedule.Controls[innerControlIndex].GetType().Name.Equals("ListBox"))
                            {
                                // Reads from the control rather than writing to it: the ListBox's
                                // current text is copied into ScheduleNameFromTree, and if there
                                // is more than one ListBox the last one visited wins.
                                ScheduleNameFromTree = ((ListBox)panelSchedule.Controls[innerControlIndex]).Text;
                            }
                        }
                    }
                    else if (frmScheduleDlg.Controls[controlIndex].Name.Equals("panelTab"))
                    {
                        Panel panelSchedule = (Panel)frmScheduleDlg.Controls[controlIndex];
                        for (int innerControlIndex = 0; innerControlIndex < panelSchedule.Controls.Count; innerControlIndex++)
                        {
                            // Tab pages are dispatched in the order they appear in the
                            // TabControl's Controls collection, so the per-tab populators run in
                            // that order.
                            if(panelSchedule.Controls[innerControlIndex].GetType().Name.Equals("TabControl"))
                            {
                                tabControlSchedule = (TabControl)panelSchedule.Controls[innerControlIndex];
                                for(int tabPage=0;tabPage<tabControlSchedule.Controls.Count;tabPage++)
                                {
                                    if (tabControlSchedule.Controls[tabPage].Name.Equals("tpTack"))
                                    {
                                        schedulePage = (TabPage)tabControlSchedule.Controls[tabPage];
                                        PopulateDataForTabTack(Sched, schedulePage);
                                    }
                                    else if (tabControlSchedule.Controls[tabPage].Name.Equals("tpSpecification"))
                                    {
                                        schedulePage = (TabPage)tabControlSchedule.Controls[tabPage];
                                        // Only this populator takes Sched by ref, because it
                                        // writes the array names back onto the schedule; it
                                        // reaches its controls through ISchedUtil instead of
                                        // through schedulePage.
                                        PopulateDataForTabSpecification(ref Sched);
                                    }
                                    else if (tabControlSchedule.Controls[tabPage].Name.Equals("tpXPass"))
                                    {
                                        schedulePage = (TabPage)tabControlSchedule.Controls[tabPage];
                                        PopulateDataForTabXPass(Sched, schedulePage);
                                    }
                                    else if (tabControlSchedule.Controls[tabPage].Name.Equals("tpYPass"))
                                    {
                                        schedulePage = (TabPage)tabControlSchedule.Controls[tabPage];
                                        PopulateDataForTabYPass(Sched, schedulePage);
                                    }
                                    
                                }
                            }
                        }
                    }
                    
                }  
            }
            // The flag is cleared before the redraw, because ReDrawAllTheGraphs sets and clears it
            // on its own, and its restoring moves have to run with the flag false.
            IsControlsReInitialize = false;
            // Must come after the tab loop, since the redraw acts only on the NumericUpDown
            // references that the tab populators have just stored; any still null is skipped.
            ReDrawAllTheGraphs();
        }
        // Populating the values in schedule controls ended
        #region private functions for populate data for schedule dialog controls started
        /// <summary>
        /// Redrawing the graphs on parameter value changed started
        /// </summary>

        private void ReDrawAllTheGraphs()
        {
            // Moves each stored NumericUpDown one Increment away from its value while
            // IsControlsReInitialize is true, then one Increment back with the flag false, so
            // every value ends where it began. Each flag records whether the first move went up,
            // so the second move goes the opposite way.
            bool fPulse1XBump = false, fSpotSpacingXBump = false, fPulse1YBump = false, fSpotSpacingYBump = false, fPulse1TBump = false;
            // The first moves run with the flag true, so only the restoring moves below are seen
            // as real changes by code that checks it.
            IsControlsReInitialize = true;
            //To remove unexpected lags we are not adjust x&y graphs if we are in the rotaryTab
            if (!fTabRotary)
            {
                #region Bump X-axis when Parameters change	
                // Steps down when there is room for a full Increment, otherwise up. Example with
                // Increment 1: Value 5 goes to 4 (flag false) and is later put back to 5; Value
                // 0.5 goes to 1.5 (flag true) and is later put back to 0.5.
                if (_nudPulse1UpSlopeX != null)
                {
                    if (_nudPulse1UpSlopeX.Value >= _nudPulse1UpSlopeX.Increment)
                    {
                        _nudPulse1UpSlopeX.Value -= _nudPulse1UpSlopeX.Increment;
                        fPulse1XBump = false;
                    }
                    else
                    {
                        _nudPulse1UpSlopeX.Value += _nudPulse1UpSlopeX.Increment;
                        fPulse1XBump = true;
                    }
                }
                #endregion
                #region Bump Y-axis when Parameters change
                if (_nudPulse1UpSlopeY != null)
                {
                    if (_nudPulse1UpSlopeY.Value >= _nudPulse1UpSlopeY.Increment)
                    {
                        _nudPulse1UpSlopeY.Value -= _nudPulse1UpSlopeY.Increment;
                        fPulse1YBump = false;
                    }
                    else
                    {
                        _nudPulse1UpSlopeY.Value += _nudPulse1UpSlopeY.Increment;
                        fPulse1YBump = true;
                    }
                }
                #endregion
                #region Bump Time when Parameters change
                if (_nudPulse1UpSlopeT != null)
                {
                    if (_nudPulse1UpSlopeT.Value >= _nudPulse1UpSlopeT.Increment)
                    {
                        _nudPulse1UpSlopeT.Value -= _nudPulse1UpSlopeT.Increment;
                        fPulse1TBump = false;
                    }
                    else
                    {
                        _nudPulse1UpSlopeT.Value += _nudPulse1UpSlopeT.Increment;
                        fPulse1TBump = true;
                    }
                }
                #endregion
                #region Spot Spacing X Bump
                // Uses a strict greater-than, unlike the pulse controls. With Increment 0.001:
                // Value 0.005 goes down to 0.004; Value 0.001 is not greater, so it goes up to
                // 0.002; either way it is restored in the second phase.
                if (_nudSpotSpacingX != null)
                {
                    if (_nudSpotSpacingX.Value > _nudSpotSpacingX.Increment)
                    {
                        // Example with Increment 0.001 and Value 0.002: this branch steps up to
                        // 0.003 and sets the flag, so the restoring move brings it back to 0.002
                        // instead of first stepping down to 0.001.
                        if (_nudSpotSpacingX.Value == (Decimal)0.002)
                        {
                            _nudSpotSpacingX.Value = (Decimal)0.002;
                            // Stepped up instead, so the second round moves it back down.
                            _nudSpotSpacingX.Value += _nudSpotSpacingX.Increment;
                            fSpotSpacingXBump = true;
                        }
                        else
                        {
                            _nudSpotSpacingX.Value -= _nudSpotSpacingX.Increment;
                            fSpotSpacingXBump = false;
                        }
                    }
                    else
                    {
                        // A value at or below one Increment is always stepped up, which keeps the
                        // first move from going toward zero.
                        _nudSpotSpacingX.Value += _nudSpotSpacingX.Increment;
                        fSpotSpacingXBump = true;

                    }
                }
                #endregion
                #region Spot Spacing Y Bump
                if (_nudSpotSpacingY != null)
                {
                    if (_nudSpotSpacingY.Value > _nudSpotSpacingY.Increment)
                    {
                        if (_nudSpotSpacingY.Value == (Decimal)0.002)
                        {
                            _nudSpotSpacingY.Value = (Decimal)0.002;
                            // Stepped up as on the X side, so the second round moves it back down.
                            _nudSpotSpacingY.Value += _nudSpotSpacingY.Increment;
                            fSpotSpacingYBump = true;
                        }
                        else
                        {
                            _nudSpotSpacingY.Value -= _nudSpotSpacingY.Increment;
                            fSpotSpacingYBump = false;
                        }
                    }
                    else
                    {
                        _nudSpotSpacingY.Value += _nudSpotSpacingY.Increment;
                        fSpotSpacingYBump = true;
                    }
                }
                #endregion
            }

            // From here on, value changes happen with IsControlsReInitialize false. When
            // fTabRotary is true, neither phase runs and the flag just goes from true back to
            // false.
            IsControlsReInitialize = false;
            //To remove unexpected lags we are not adjust x&y graphs if we are in the rotaryTab
            if (!fTabRotary)
            {
                // Restores the controls in a fixed order (spot spacing X, spot spacing Y, then
                // pulse-1 up-slope X, Y and T), each by one Increment opposite to its first move.
                if (_nudSpotSpacingX != null)
                {
                    if (!fSpotSpacingXBump)
                        _nudSpotSpacingX.Value += _nudSpotSpacingX.Increment;
                    else
                        _nudSpotSpacingX.Value -= _nudSpotSpacingX.Increment;

                    // Blocks the calling thread for 20 ms after each restored control, so up to
                    // 100 ms in total when all five references are set.
                    System.Threading.Thread.Sleep(20);
                }
                if (_nudSpotSpacingY != null)
                {
                    if (!fSpotSpacingYBump)
                        _nudSpotSpacingY.Value += _nudSpotSpacingY.Increment;
                    else
                        _nudSpotSpacingY.Value -= _nudSpotSpacingY.Increment;
                    System.Threading.Thread.Sleep(20);
                }
                if (_nudPulse1UpSlopeX != null)
                {
                    if (!fPulse1XBump)
                        _nudPulse1UpSlopeX.Value += _nudPulse1UpSlopeX.Increment;
                    else
                        _nudPulse1UpSlopeX.Value -= _nudPulse1UpSlopeX.Increment;
                    System.Threading.Thread.Sleep(20);
                }
                if (_nudPulse1UpSlopeY != null)
                {
                    if (!fPulse1YBump)
                        _nudPulse1UpSlopeY.Value += _nudPulse1UpSlopeY.Increment;
                    else
                        _nudPulse1UpSlopeY.Value -= _nudPulse1UpSlopeY.Increment;
                    System.Threading.Thread.Sleep(20);
                }
                if (_nudPulse1UpSlopeT != null)
                {
                    if (!fPulse1TBump)
                        _nudPulse1UpSlopeT.Value += _nudPulse1UpSlopeT.Increment;
                    else
                        _nudPulse1UpSlopeT.Value -= _nudPulse1UpSlopeT.Increment;
                    System.Threading.Thread.Sleep(20);
                }
            }
        }
        /// <summary>
        /// Populating the related Weldcycle record if there is no record in WeldCycle table
        /// </summary>
        private void SetDefaultValueForWeldCycleRecord(string schedName)
        {
            // Inserts two default weld-cycle rows for schedName, axis X as sequence 1 and axis Y
            // as sequence 2, then reloads them into _weldCycle. Setting NumericUpDown.Value
            // outside its Minimum..Maximum throws, but no control is touched here.
            string strWeldAxis = string.Empty, strMessage = string.Empty;
            int weldSeqNo = 0;
            while (weldSeqNo < 2)
            {
                if (weldSeqNo == 0)
                    strWeldAxis = "X";
                else
                    strWeldAxis = "Y";
                // Each row is written with zero numeric values and the WELDTACK option. Whether
                // the insert succeeds or fails has no effect, and strMessage is not read.
                if (_database.InsertDataForWeldCycleTable(schedName, true, strWeldAxis, weldSeqNo + 1, "S", 0, 0, 0, 0, WELDTACK, true, out strMessage))
                {
                }
                else
                {
                }
                weldSeqNo++;
            }
            // Reloads even when an insert fails, so _weldCycle holds whatever the database returns
            // for schedName afterwards.
            _database.RetrieveWeldCycleRecord(schedName, ref _weldCycle);
        }
        /// <summary>
        /// Populating data for the tabSpecification start
        /// </summary>
        private void PopulateDataForTabSpecification(ref Schedule sched)
        {
            // Fills the specification tab in order: the place and pick array trees, the option
            // checkboxes, the weld-cycle rows, and finally the weld option, track limits and pass
            // selection taken from those rows.
            string strWeldAxis = string.Empty, strMessage = string.Empty;
            ArrayList alPlaceArray = new ArrayList();
            ArrayList alPickArray = new ArrayList();
            // The trees and sched are only touched when this lookup reports success. Otherwise the
            // array names on sched keep their previous values.
            if (_database.RetrieveAllPlaceArrayName(ref alPlaceArray, ref alPickArray, sched.ScheduleName))
            {
                // Only the first name of each list is stored on sched. A null or empty list leaves
                // the matching property unchanged.
                if (alPlaceArray != null)
                    if (alPlaceArray.Count > 0)
                        sched.PickArrayName = alPlaceArray[0].ToString();
                if (alPickArray != null)
                    if (alPickArray.Count > 0)
                        sched.PlaceArrayName = alPickArray[0].ToString();
                PopulateDataForPlaceArrayTree(alPlaceArray, alPickArray, ISchedUtil.TVPlaceArray);
                PopulateDataForPickArrayTree(ref alPlaceArray, ISchedUtil.TVPickArray);
            }
            // Note the direction: an empty ScheduleName loads the checkboxes from the _schedule
            // field (not the sched argument), while a non-empty ScheduleName resets them to fixed
            // defaults and clears the place tree.
            if (!(ScheduleName.Length > 0))
            {
                ISchedUtil.ChkbNoPickAndPlace.Checked = _schedule.NOPickAndPlace;
                ISchedUtil.ChkbNoVision.Checked = _schedule.NOVision;
                ISchedUtil.ChkbNoWeld.Checked = _schedule.NOWeld;
                ISchedUtil.ChkbTackRollback.Checked = _schedule.NOTackRollback;
                ISchedUtil.ChkbNoThetaRotation.Checked = _schedule.NOThetaRotation;
                ISchedUtil.Chkb4PassWeld.Checked = _schedule.Is4PassWeld;
                ISchedUtil.ChkbLidMagazin.Checked = _schedule.IsLidMagazin;
                ISchedUtil.ChkWeldArmCycle.Checked = _schedule.WeldArmCycle;
                ISchedUtil.NudNoCycleIncrement.Enabled = _schedule.WeldArmCycle;
                ISchedUtil.LblNoCycle.Enabled = _schedule.WeldArmCycle;
                ISchedUtil.ChkFirstPassPause.Checked = _schedule.FirstPassPause;
            }
            else
            {
                // In the reset path only the weld-arm cycle option starts checked, and its
                // cycle-increment control and label are enabled to match.
                ISchedUtil.ChkbNoPickAndPlace.Checked = false;
                ISchedUtil.ChkbNoVision.Checked =false;
                ISchedUtil.ChkbNoWeld.Checked = false;
                ISchedUtil.ChkbTackRollback.Checked = false;
                ISchedUtil.ChkbNoThetaRotation.Checked=false;
                ISchedUtil.Chkb4PassWeld.Checked = false;
                ISchedUtil.ChkbLidMagazin.Checked = false;
                ISchedUtil.ChkFixedPick.Checked = false;
                ISchedUtil.ChkWeldArmCycle.Checked = true;
                ISchedUtil.NudNoCycleIncrement.Enabled = true;
                ISchedUtil.LblNoCycle.Enabled = true;
                ISchedUtil.ChkFirstPassPause.Checked = false;
                ISchedUtil.TxtLeftArmOffset.Text =string.Empty;
                ISchedUtil.TxtRightArmOffset.Text = string.Empty;
                // The track range starts at 0.0 to 0.1. Each value must lie within the control's
                // Minimum..Maximum, or setting Value throws.
                ISchedUtil.NudTrackSpecsMin.Value = (decimal)0.0;
                ISchedUtil.NudTrackSpecsMax.Value = (Decimal)0.1;
                ISchedUtil.TVPlaceArray.Nodes.Clear();
            }
           
            #region populating data for phase-2 controls started
            
                // A non-empty ScheduleName only creates default weld-cycle rows when none exist;
                // _weldCycle is refreshed inside SetDefaultValueForWeldCycleRecord. If rows
                // already exist, they are used as _weldCycle.
                if (ScheduleName.Length > 0)
                {
                    // The rows are read into a temporary array first, so an existing _weldCycle is
                    // replaced only when rows are found. If the read finds nothing, two default
                    // rows are inserted under ScheduleName.
                    ScheduleAF1250[] weldCycleTemp = null;
                    _database.RetrieveWeldCycleRecord(ScheduleName, ref weldCycleTemp);
                    if (weldCycleTemp == null)
                        SetDefaultValueForWeldCycleRecord(ScheduleName);
                    else
                        _weldCycle = weldCycleTemp;

                }
                else
                    _database.RetrieveWeldCycleRecord(_schedule.ScheduleName, ref _weldCycle);

                // Everything below reads indexes 0 and 1, so at least two weld-cycle rows are
                // needed. When none are loaded, the else branch inserts defaults rather than
                // filling controls.
                if (_weldCycle != null)
                {
                    // If row 0 is the X axis, X is row 0 and Y is row 1; otherwise X is taken to
                    // be row 1 and Y row 0.
                    if (_weldCycle[0].WeldAxis.Equals("X"))
                    {
                        Xindex = 0;
                        Yindex = 1;
                    }
                    else
                    {
                        Xindex = 1;
                        Yindex = 0;
                    }
                    // If row 0 is "X", Xindex is 0 and this test is true. The Y branch runs only
                    // when neither of the first two rows has axis "X".
                    if (_weldCycle[Xindex].WeldAxis.Equals("X"))
                    {
                        // Each WeldOptions constant checks one radio button. Any value not matched
                        // here falls through to the tack, weld and lift-arm button.
                        if (_weldCycle[Xindex].WeldOptions == WELDONLY)
                            ISchedUtil.RbnWeldOnly.Checked = true;
                        else if (_weldCycle[Xindex].WeldOptions == TACKONLYTACKELECT)
                            ISchedUtil.RbnTackOnlyTackElect.Checked = true;
                        else if (_weldCycle[Xindex].WeldOptions == TACKONLYWELDELECT)
                            ISchedUtil.RbnTackOnlyWeldElect.Checked = true;
                        else if (_weldCycle[Xindex].WeldOptions == WELDTACK)
                            ISchedUtil.RbnTackAndWeld.Checked = true;
                        else if (_weldCycle[Xindex].WeldOptions == LIFTWELDARMS)
                            ISchedUtil.RbnLiftArm.Checked = true;
                        else
                            ISchedUtil.RbnTackWeldLiftArm.Checked = true;
                        // fDonotUpdate is raised only while the min and max track values are
                        // written, so code that checks it can skip reacting to these two writes.
                        // The values are scaled by fconv.
                        fDonotUpdate = true;
                        ISchedUtil.NudTrackSpecsMin.Value = (decimal)(_weldCycle[Xindex].MinTrack * fconv);
                        ISchedUtil.NudTrackSpecsMax.Value = (decimal)(_weldCycle[Xindex].MaxTrack * fconv);
                        fDonotUpdate = false;

                       

                            // A zero track increment is replaced by 0.001 in the cached row
                            // itself, so later reads of _weldCycle see 0.001 and not zero.
                            if (_weldCycle[Xindex].TrackIncrement == 0)
                                _weldCycle[Xindex].TrackIncrement = 0.001;
                            ISchedUtil.NudTrackSpecsIncrement.Value = (decimal)_weldCycle[Xindex].TrackIncrement;
                        
                    }
                    else
                    {
                        // Same weld option mapping as the X branch, but here fDonotUpdate is not
                        // raised around the track values, and the arm offset text boxes are also
                        // filled.
                        if (_weldCycle[Yindex].WeldOptions == WELDONLY)
                            ISchedUtil.RbnWeldOnly.Checked = true;
                        else if (_weldCycle[Yindex].WeldOptions == TACKONLYTACKELECT)
                            ISchedUtil.RbnTackOnlyTackElect.Checked = true;
                        else if (_weldCycle[Yindex].WeldOptions == TACKONLYWELDELECT)
                            ISchedUtil.RbnTackOnlyWeldElect.Checked = true;
                        else if (_weldCycle[Yindex].WeldOptions == WELDTACK)
                            ISchedUtil.RbnTackAndWeld.Checked = true;
                        else if (_weldCycle[Yindex].WeldOptions == LIFTWELDARMS)
                            ISchedUtil.RbnLiftArm.Checked = true;
                        else
                            ISchedUtil.RbnTackWeldLiftArm.Checked = true;
                        ISchedUtil.NudTrackSpecsMin.Value = (decimal)(_weldCycle[Yindex].MinTrack * fconv);
                        ISchedUtil.NudTrackSpecsMax.Value = (decimal)(_weldCycle[Yindex].MaxTrack * fconv);
                            if (_weldCycle[Yindex].TrackIncrement == 0)
                                _weldCycle[Yindex].TrackIncrement = 0.001;
                            ISchedUtil.NudTrackSpecsIncrement.Value = (decimal)_weldCycle[Yindex].TrackIncrement;
                        // The offsets are scaled by fconv and shown with the default
                        // double-to-string format.
                        ISchedUtil.TxtLeftArmOffset.Text = (_weldCycle[Yindex].LArmOff * fconv).ToString();
                        ISchedUtil.TxtRightArmOffset.Text = (_weldCycle[Yindex].RArmOff * fconv).ToString();
                    }
                    // Only row 0's WeldSequence picks the pass. A value of 1 selects combo index 0
                    // and the first pass; any other value selects index 1 and the second pass.
                    if (_weldCycle[0].WeldSequence == 1)
                    {
                        ISchedUtil.CobAxis.SelectedIndex = 0;
                        PopulateDataWhenSideChanged("First Pass");
                    }
                    else
                    {
                        ISchedUtil.CobAxis.SelectedIndex = 1;
                        PopulateDataWhenSideChanged("Second Pass");
                    }
                }
                else
                {
                    // Reached when no rows could be loaded. Two default rows (X as sequence 1, Y
                    // as sequence 2) are inserted under _schedule.ScheduleName, with non-zero
                    // values unlike the defaults used in SetDefaultValueForWeldCycleRecord.
                    int weldSeqNo = 0;
                    while (weldSeqNo < 2)
                    {
                        if (weldSeqNo == 0)
                            strWeldAxis = "X";
                        else
                            strWeldAxis = "Y";
                        // _weldCycle is still null on both passes, since it is reloaded only after
                        // the loop, so each insert is attempted. The result is ignored either way.
                        if (_weldCycle == null && _database.InsertDataForWeldCycleTable(_schedule.ScheduleName, true, strWeldAxis, weldSeqNo + 1, "S", (Double)0.5, 1, (Double)0.050, (Double)0.050, WELDTACK, true, out strMessage))
                        {
                        }
                        else
                        {
                        }
                        weldSeqNo++;
                    }
                    // The reloaded rows are not applied to the controls during this call.
                    _database.RetrieveWeldCycleRecord(_schedule.ScheduleName, ref _weldCycle);
                }
            #endregion
        }
        /// <summary>
        /// Populating data for the tab X pass
        /// </summary>
        /// <param name="sched"></param>
        /// <param name="tabXPass"></param>
        private void PopulateDataForTabXPass(Schedule sched, TabPage tabXPass)
        {
            // Fills the NumericUpDowns inside named group boxes on the X-pass tab from sched.
            // Length-type values are scaled by fconv, rollback is multiplied by 100, and the rest
            // are copied as they are. Every value must fit its control's Minimum..Maximum, or
            // setting Value throws.
            for (int ctrl_index = 0; ctrl_index < tabXPass.Controls.Count; ctrl_index++)
            {
                // Matches the exact runtime type name, so a control derived from GroupBox is
                // skipped along with everything inside it.
                if (tabXPass.Controls[ctrl_index].GetType().Name.Equals("GroupBox"))
                {
                    if (tabXPass.Controls[ctrl_index].Name.Equals("grpbWeldSpecificationX"))
                    {
                        for (int innerctrl_Index = 0; innerctrl_Index < tabXPass.Controls[ctrl_index].Controls.Count; innerctrl_Index++)
                        {
                            if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].GetType().Name.Equals("NumericUpDown"))
                            {
                                // The value is written first and then the control is stored in
                                // _nudPulse1UpSlopeX, which ReDrawAllTheGraphs needs for its X
                                // pulse move; if no control of this name exists, the field keeps
                                // its earlier value.
                                if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudPulse1UpSlopeX"))
                                {
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal(sched.Pulse1UpSlopeX);
                                    _nudPulse1UpSlopeX = ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]);
                                }
                                else if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudPulse2UpSlopeX"))
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal(sched.Pulse2UpSlopeX);
                                else if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudPulse1DownSlopeX"))
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal(sched.Pulse1DownSlopeX);
                                else if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudPulse2DownSlopeX"))
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal(sched.Pulse2DownSlopeX);
                                else if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudPulse1TimeX"))
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal(sched.Pulse1TimeX);
                                else if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudPulse2TimeX"))
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal(sched.Pulse2TimeX);
                                else if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudPulse1FeedbackX"))
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal(sched.Pulse1FeedbackX);
                                else if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudPulse2FeedbackX"))
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal(sched.Pulse2FeedbackX);
                                else if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudCoolTimeX"))
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal(sched.CoolTimeX);
                                else if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudSqueezeTimeX"))
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal(sched.SqueezeTimeX);
                                else if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudHoldTimeX"))
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal(sched.HoldTimeX);
                            }
                        }
                    }
                    else if (tabXPass.Controls[ctrl_index].Name.Equals("grpbSpotSpacingX"))
                    {
                        for (int innerctrl_Index = 0; innerctrl_Index < tabXPass.Controls[ctrl_index].Controls.Count; innerctrl_Index++)
                        {
                            if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].GetType().Name.Equals("NumericUpDown"))
                            {
                                // Stored in _nudSpotSpacingX after its fconv-scaled value is
                                // written, so the redraw can move this control as well.
                                if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudSpotSpacingX"))
                                {
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal(sched.SpotSpacingX * fconv);
                                    _nudSpotSpacingX = ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]);
                                }
                            }
                        }
                    }
                    else if (tabXPass.Controls[ctrl_index].Name.Equals("grpbWeldSpeedX"))
                    {
                        for (int innerctrl_Index = 0; innerctrl_Index < tabXPass.Controls[ctrl_index].Controls.Count; innerctrl_Index++)
                        {
                            if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudWeldSpeedX"))
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal((sched.WeldSpeedX * fconv));
                            }
                        }
                    }

                    else if (tabXPass.Controls[ctrl_index].Name.Equals("grpbRollbackX"))
                    {
                        for (int innerctrl_Index = 0; innerctrl_Index < tabXPass.Controls[ctrl_index].Controls.Count; innerctrl_Index++)
                        {
                            if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].GetType().Name.Equals("NumericUpDown"))
                            {
                                // The stored rollback is shown multiplied by 100, so a stored 0.25
                                // appears as 25.
                                if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudRollbackX"))
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal(sched.RollBackX * 100);
                            }
                        }
                    }
                    else if (tabXPass.Controls[ctrl_index].Name.Equals("grpbOverTravelX"))
                    {
                        for (int innerctrl_Index = 0; innerctrl_Index < tabXPass.Controls[ctrl_index].Controls.Count; innerctrl_Index++)
                        {
                            if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudOverTravelX"))
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal(sched.WeldOverTravelX * fconv);
                            }
                        }
                    }
                    else if (tabXPass.Controls[ctrl_index].Name.Equals("grpbWeldForceX"))
                    {
                        for (int innerctrl_Index = 0; innerctrl_Index < tabXPass.Controls[ctrl_index].Controls.Count; innerctrl_Index++)
                        {
                            if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudWeldForceX"))
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal(sched.WeldForceXVolt);
                            }
                        }
                    }
                    else if (tabXPass.Controls[ctrl_index].Name.Equals("grpbDensityX"))
                    {
                        for (int innerctrl_Index = 0; innerctrl_Index < tabXPass.Controls[ctrl_index].Controls.Count; innerctrl_Index++)
                        {
                            if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudDensityX1"))
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal(sched.DensityLengthX1 * fconv);
                                else if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudDensityX2"))
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal(sched.DensityLengthX2 * fconv);
                                else if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudMultiplierX1"))
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal(sched.MultiplierX1);
                                else if (tabXPass.Controls[ctrl_index].Controls[innerctrl_Index].Name.Equals("nudMultiplierX2"))
                                    ((NumericUpDown)tabXPass.Controls[ctrl_index].Controls[innerctrl_Index]).Value = Convert.ToDecimal(sched.MultiplierX2);
                            }
                        }
                    }
                }
            }
            // The partial-weld percentage comes from the _schedule field rather than the sched
            // argument, converted to a combo index by GetComboBoxIndexFromPartialWeldPercent.
            ISchedUtil.CmbPartialWeldPercentX.SelectedIndex = GetComboBoxIndexFromPartialWeldPercent(_schedule.PartialWeldPercentX);
        }
        #endregion private functions for populate data for schedule dialog controls ended
        #endregion private functions ended



    }
}
