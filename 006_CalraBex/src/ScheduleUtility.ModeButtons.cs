/*
 * Drives a schedule editor's button panel as a small state machine and keeps the schedule tree and
 * list controls in step with it. SetDisabledEnabledScheduleButtons takes the requested mode, the
 * previous mode and the pressed button. It walks every button in the form's "panelButton" panel
 * and renames, relabels, enables or disables each one, so a single physical button cycles
 * New→Save→New or Edit→Save→Edit while Close toggles with Cancel. Saving copies the form's values
 * into the shared _schedule, adds layout taken from the held place-array records, and writes
 * schedule, weld-cycle and place-array rows through _database. The remaining helpers find controls
 * by walking the form's top-level panels by exact type name and control name, then toggle, fill or
 * read them, or build the schedule TreeView. Progress is recorded as "ADD", "EDIT" or "SAVE" in
 * _sCurrentMode.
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
        /// <summary>
        /// Applies one button press to the whole panel. The sender's Name at click time chooses the
        /// branch: "btnAdd" and "btnEdit" mean a first press, and any other name (such as "btnSave"
        /// or "btnCancel") means the press is finishing or abandoning that action. Because buttons
        /// are renamed as the state changes, the same control reaches a different branch on its
        /// next click. sMode picks the switch case and is re-evaluated for each button.
        /// sPreviousMode is read only when a Cancel button is restored. form must be a Form, and
        /// the outer loop reads only its direct children.
        /// </summary>
        private void SetDisabledEnabledScheduleButtons(String sMode, String sPreviousMode, Button sender, Object form)
        {
            String ss = string.Empty;
            String sLine = string.Empty;
            // Working copy of the mode, so the ADD branch can switch the rest of the walk to CLOSE
            // handling without changing sMode.
            String sModeStar = sMode;
            bool bSaveAs = false;
            bool bAdd = false;
            bool bClose = false;
            Button clickedButton = null;
            Form f = (Form)form;

            // Exact, case-sensitive name tests. After btnEdit has been renamed "btnSave", its next
            // click leaves bSaveAs false and the EDIT case takes its save branch.
            if (sender.Name.Equals("btnEdit")) bSaveAs = true;
            else bSaveAs = false;

            if (sender.Name.Equals("btnAdd")) bAdd = true;
            else bAdd = false;

            if (sender.Name.Equals("btnClose")) bClose = true;
            else bClose = false;

            // Only the form's top-level controls are scanned. GetType().Name must equal "Panel"
            // exactly, so a control of a class derived from Panel is skipped even when its name is
            // "panelButton".
            for (int k = 0; k < f.Controls.Count; k++)
            {
                if (f.Controls[k].GetType().Name.Equals("Panel"))
                {
                    if (f.Controls[k].Name.Equals("panelButton"))
                    {
                        Panel tmpPanel = (Panel)f.Controls[k];
                        // The index j is reset from inside the ADD branch to restart this scan, so
                        // it must stay a plain loop counter.
                        for (int j = 0; j < tmpPanel.Controls.Count; j++)
                        {
                            if (tmpPanel.Controls[j].GetType().Name.Equals("Button"))
                            {
                                clickedButton = (Button)tmpPanel.Controls[j];
                                // The switch runs once for every button in the panel. Each case
                                // therefore decides, button by button, what happens to that
                                // particular control for the current press.
                                switch (sModeStar)
                                {
                                    case "ADD":
                                        #region  ADD DATA MODE       

                                        // bAdd is true only when the press came from the button
                                        // still named "btnAdd", meaning a new schedule is being
                                        // started rather than saved.
                                        if (bAdd)
                                        {
                                            if (clickedButton.Name.Equals("btnAdd"))
                                            {
                                                // The rename comes first so the next click on this
                                                // control arrives as "btnSave". The "ADD" tag is
                                                // what later lets the CLOSE branch restore the "New"
                                                // caption instead of "Edit".
                                                clickedButton.Name = "btnSave";
                                                clickedButton.Text = "Save";
                                                clickedButton.Tag = "ADD";

                                                NewSchedule frmNew = new NewSchedule(this);
                                                // Screen position computed from the button, its
                                                // parent panel and the form's desktop location.
                                                // Example: button Left 20 in a panel at Left 10 on a
                                                // form at X 100 gives 20 + 10 + 100 + 5 = 135.
                                                frmNew.Left = (clickedButton.Left + clickedButton.Parent.Left) + f.DesktopLocation.X + 5;
                                                frmNew.Top = (clickedButton.Top + clickedButton.Parent.Top) + f.DesktopLocation.Y - 10;
                                                // Shown modally, so the rest of the walk waits until
                                                // the name dialog closes.
                                                frmNew.ShowDialog();

                                                bool bOkBut = frmNew.OKClick;
                                                // Confirming the name opens the form for input:
                                                // fields are reset, the tab control and description
                                                // box are enabled, and the schedule list is locked
                                                // so the selection cannot change while the new
                                                // schedule is unsaved.
                                                if (bOkBut.Equals(true))
                                                {
                                                    // The name is kept in ScheduleName until the Save
                                                    // press, which writes it into _schedule and every
                                                    // place-array row.
                                                    ScheduleName = frmNew.ScheduleName;
                                                    #region  .  CLEAR CONTRLOS_TEXTBOX   .
                                                    ReInitializeAllControls(f);
                                                    #endregion
                                                    #region .   ENABLED TAB CONTROLS  .
                                                    DisabledAndEnabledTabControlControls(true, f);
                                                    #endregion
                                                    #region  .  ENABLE CONTROLS_TEXTBOX   .
                                                    DisableEnableEditControl(true, f);
                                                    #endregion
                                                    #region  .  DISABLE CONTROLS_LIST   .
                                                    DisableEnableListControl(false, f);
                                                    #endregion
                                                    #region .   INITIALIZE VALUES    .
                                                    // The place-array tree, the place-array text boxes
                                                    // and both hold lists are emptied so that records
                                                    // from an earlier schedule cannot be saved under the
                                                    // new one.
                                                    ISchedUtil.TVPlaceArray.Nodes.Clear();
                                                    _sCurrentMode = "ADD";
                                                    ClearPlaceArrayControlsText();

                                                    if (_arrHoldPickArray != null)
                                                        _arrHoldPickArray.Clear();

                                                    if (_arrHoldPlaceArray != null)
                                                        _arrHoldPlaceArray.Clear();

                                                    #endregion
                                                }
                                                else
                                                {
                                                    // Cancelling the name dialog switches the walk to
                                                    // CLOSE rules. Setting j to -1 makes the loop's
                                                    // increment restart at 0, so every button, including
                                                    // those already handled, is processed again. Because
                                                    // the sender is not btnClose, the cancel branch
                                                    // runs, and the "ADD" tag just set turns this
                                                    // control back into "New".
                                                    sModeStar = "CLOSE";
                                                    j = -1;
                                                }
                                            }
                                            else if (clickedButton.Name.Equals("btnDelete") ||
                                                    clickedButton.Name.Equals("btnSelect") ||
                                                    clickedButton.Name.Equals("btnSaveAs") ||
                                                    clickedButton.Name.Equals("btnEdit"))
                                            {
                                                // While a new schedule is pending, Delete, Select,
                                                // SaveAs and Edit stay disabled. They are re-enabled
                                                // by the save branch below or by the CLOSE cancel
                                                // branch.
                                                clickedButton.Enabled = false;
                                            }
                                            // This is a separate test rather than part of the
                                            // else-if chain, so it applies whenever the current
                                            // button is btnClose, whatever happened to the btnAdd
                                            // button earlier in the walk.
                                            if (clickedButton.Name.Equals("btnClose"))
                                            {
                                                clickedButton.Name = "btnCancel";
                                                clickedButton.Text = "Cancel";
                                            }
                                        }
                                        #endregion
                                        #region .	SAVE DATA FOR NEW SCHEDULE	XXXXXXXXXXXXXXXXXXXXXXXXXXXX
                                        else
                                        {
                                            #region  SAVE MODE          
                                            // button Save was pressed
                                            if (clickedButton.Name.Equals("btnSave"))
                                            {
                                                // A blank name forces a re-prompt. The loop repeats
                                                // until a non-empty name is confirmed; Cancel clears
                                                // the name and leaves the loop, and the save is then
                                                // skipped because the test below fails.
                                                if (ScheduleName.Length <= 0)
                                                {
                                                    while (ScheduleName.Length <= 0)
                                                    {
                                                        MessageBox.Show("Schedule name cannot be blank!");

                                                        NewSchedule frmNew = new NewSchedule(this);
                                                        frmNew.Left = (clickedButton.Left + clickedButton.Parent.Left) + f.DesktopLocation.X + 5;
                                                        // This position is placed relative to the dialog's
                                                        // own height. Example: button Top 8, panel Top 400,
                                                        // form Y 50 and dialog Height 150 give 8 + 400 + 50
                                                        // - 150 + 46 = 354.
                                                        frmNew.Top = (clickedButton.Top + clickedButton.Parent.Top) + f.DesktopLocation.Y - frmNew.Height + 46;
                                                        frmNew.ShowDialog();

                                                        bool bOkBut = frmNew.OKClick;
                                                        if (bOkBut.Equals(false))
                                                        {
                                                            ScheduleName = string.Empty;
                                                            break;
                                                        }
                                                        ScheduleName = frmNew.ScheduleName;
                                                    }
                                                }

                                                // Saving requires a name and at least one held
                                                // place-array record. With no records, the else
                                                // branch at the end reports the problem and keeps
                                                // the form in ADD mode.
                                                if (ScheduleName.Length > 0)
                                                {
                                                    if (_arrHoldPlaceArray != null && _arrHoldPlaceArray.Count > 0)
                                                    {
                                                        // A pick array is needed unless "no pick and place"
                                                        // is checked. When the pick list is missing but
                                                        // fixed pick is checked, the save continues.
                                                        if (ISchedUtil.ChkbNoPickAndPlace.Checked.Equals(false))
                                                        {
                                                            if (_arrHoldPickArray == null)
                                                            {
                                                                // suspend save process because no pick array 
                                                                DisabledControls(f);
                                                                _sCurrentMode = "ADD";

                                                                // make sure it has fixed pick array and tray
                                                                if (ISchedUtil.ChkFixedPick.Checked.Equals(false))
                                                                {
                                                                    MessageBox.Show("No PickArray associated with Place array\r\nPlease create PickArray",
                                                                                       "ERROR Save Schedule", MessageBoxButtons.OK, MessageBoxIcon.Error);

                                                                    // The Close button is relabelled Cancel so the
                                                                    // pending new schedule can still be abandoned
                                                                    // through the CLOSE cancel branch.
                                                                    ISchedUtil.BtnClose.Name = "btnCancel";
                                                                    ISchedUtil.BtnClose.Text = "Cancel";
                                                                    return;
                                                                }
                                                            }
                                                        }
                                                        #region    .   INSERT SCHEDULE DATA    .
                                                        _schedule.UserName = UserName;
                                                        // The clicked button returns to "New" before the
                                                        // insert is tried, so it reads "New" even if the
                                                        // database insert fails below.
                                                        clickedButton.Name = "btnAdd";
                                                        clickedButton.Text = "New";
                                                        DisabledAndEnabledTabControlControls(false, f);
                                                        DisableEnableEditControl(false, f);

                                                        // Convert.ToString(DateTime.Now) formats the time
                                                        // with the current culture. "NONE" marks a schedule
                                                        // that has never been modified.
                                                        _schedule.DateCreated = Convert.ToString(DateTime.Now);
                                                        _schedule.DateModified = "NONE";
                                                        _schedule.ModifiedBy = "NONE";

                                                        // Control values are gathered first. The assignments
                                                        // that follow replace whatever this call wrote to
                                                        // the same fields, so the name, array geometry and
                                                        // defaults below take precedence.
                                                        InsertDataFromAllControlsOfScheduleDialogToDatabase(ref _schedule, form);
                                                        _schedule.ScheduleName = ScheduleName;
                                                        // The array geometry comes from the first held
                                                        // place-array record only, and the count comes from
                                                        // all of them. Example: three records whose first
                                                        // has XarraySiz 4 and YarraySiz 3 give a schedule
                                                        // with 4, 3 and ArrayCnt 3.
                                                        _schedule.XarraySiz = ((Schedule)_arrHoldPlaceArray[0]).XarraySiz;
                                                        _schedule.YarraySiz = ((Schedule)_arrHoldPlaceArray[0]).YarraySiz;
                                                        _schedule.XctrDist = ((Schedule)_arrHoldPlaceArray[0]).XctrDist;
                                                        _schedule.YctrDist = ((Schedule)_arrHoldPlaceArray[0]).YctrDist;
                                                        _schedule.PartXDim = ((Schedule)_arrHoldPlaceArray[0]).PartXDim;
                                                        _schedule.PartYDim = ((Schedule)_arrHoldPlaceArray[0]).PartYDim;
                                                        _schedule.ArrayCnt = _arrHoldPlaceArray.Count;
                                                        // The fixed count of 2 matches the two weld-cycle
                                                        // rows written after the schedule row.
                                                        _schedule.WeldCnt = 2;
                                                        // A new schedule starts with zero lid adjustment, no
                                                        // fixed lid pick, no renest, the weld arm cycle on
                                                        // and no pick delay. These fields are not taken from
                                                        // the form here.
                                                        _schedule.LidAdjX = 0.0;
                                                        _schedule.LidAdjY = 0.0;
                                                        _schedule.LidAdjR = 0.0;

                                                        _schedule.FixedLidPick = false;
                                                        _schedule.LidPickOffX = 0.0;
                                                        _schedule.LidPickOffY = 0.0;
                                                        _schedule.LidPickOffR = 0.0;

                                                        _schedule.Renest = false;
                                                        _schedule.RenestOffX = 0.0;
                                                        _schedule.RenestOffY = 0.0;

                                                        _schedule.WeldArmCycle = true;
                                                        _schedule.PickDelay = 0;
                                                        #endregion

                                                        if (_arrHoldPlaceArray == null)
                                                        {
                                                            MessageBox.Show("Please create PlaceArray");
                                                            return;
                                                        }

                                                        if (ISchedUtil.ChkbNoPickAndPlace.Checked.Equals(false) && ISchedUtil.ChkFixedPick.Checked.Equals(false) && _arrHoldPickArray == null)
                                                        {
                                                            MessageBox.Show("Please create PickArray");
                                                            return;
                                                        }

                                                        // Only when the schedule row is inserted does the
                                                        // code add the tree node and write the weld-cycle
                                                        // and place-array rows. On failure, ss carries the
                                                        // message shown in the else branch.
                                                        if (_database.InsertDataForScheduleTable(ref _schedule, out ss)) // INSERT schedule DATA
                                                        {
                                                            InsertOrDeleteScheduleTree(true, ScheduleName, form);

                                                            #region    .   INSERT WELD CYCLE, DATA  .
                                                            ScheduleAF1250[] weldCycle = null;
                                                            // Any weld-cycle rows already stored under this name
                                                            // are deleted, so the two rows written next replace
                                                            // them rather than adding to them.
                                                            _database.RetrieveWeldCycleRecord(ScheduleName, ref weldCycle);

                                                            // if it exist then delete the current record
                                                            if( weldCycle != null)
                                                                _database.DeleteWeldCyc(ScheduleName);

                                                            // Exactly two entries of _weldCycle are written, so
                                                            // it must hold at least two, and CobAxis must have a
                                                            // selected item. Their order is set from the combo:
                                                            // "First Pass" gives entry 0 sequence 1 and entry 1
                                                            // sequence 2, and any other selection gives entry 0
                                                            // sequence 2 and entry 1 sequence 1.
                                                            for (int i = 0; i < 2; i++)
                                                            {
                                                                if (ISchedUtil.CobAxis.SelectedItem.ToString() == "First Pass")
                                                                    if (i == 0)
                                                                        _weldCycle[i].WeldSequence = 1;
                                                                    else
                                                                        _weldCycle[i].WeldSequence = 2;
                                                                else
                                                                    if (i == 0)
                                                                        _weldCycle[i].WeldSequence = 2;
                                                                    else
                                                                        _weldCycle[i].WeldSequence = 1;
                                                                
                                                                // Each row is keyed by the new schedule name and
                                                                // takes its enable, axis, sequence, path, track
                                                                // limits, arm offsets, options, power and track
                                                                // settings from _weldCycle[i].
                                                                if (_database.InsertDataForWeldCycleTable(ScheduleName,
                                                                                                           _weldCycle[i].WeldEnable,
                                                                                                           _weldCycle[i].WeldAxis,
                                                                                                           _weldCycle[i].WeldSequence,
                                                                                                           _weldCycle[i].WeldPath,
                                                                                                           _weldCycle[i].MinTrack,
                                                                                                           _weldCycle[i].MaxTrack,
                                                                                                           _weldCycle[i].LArmOff,
                                                                                                           _weldCycle[i].RArmOff,
                                                                                                           _weldCycle[i].WeldOptions,
                                                                                                           _weldCycle[i].PowerEnabled,
                                                                                                           out sLine,
                                                                                                           _weldCycle[i].CurTrack,
                                                                                                           _weldCycle[i].TrackIncrement))
                                                                { }
                                                                else
                                                                { }
                                                            }
                                                            #endregion
                                                            #region    .   INSERT PLACE ARRAY DATA  .
                                                            if (_arrHoldPlaceArray != null)
                                                            {
                                                                // Each held place-array record is stamped with the
                                                                // new schedule name before insertion, so the rows
                                                                // link to the schedule just written.
                                                                for (int i = 0; i < _arrHoldPlaceArray.Count; i++)
                                                                {
                                                                    ((Schedule)_arrHoldPlaceArray[i]).ScheduleName = ScheduleName;

                                                                    // A record that names a pick array gets ArrayType 1.
                                                                    // Records with an empty PickArrayName keep whatever
                                                                    // ArrayType they already had.
                                                                    if (((Schedule)_arrHoldPlaceArray[i]).PickArrayName.Length > 0)
                                                                        ((Schedule)_arrHoldPlaceArray[i]).ArrayType = 1;

                                                                    _database.InsertDataForPlaceArrayTable(((Schedule)_arrHoldPlaceArray[i]), out ss);
                                                                }
                                                            }
                                                            #endregion

                                                            #region .   reset all ARRAY's   .

                                                            // The hold lists are emptied after their rows are
                                                            // written, so the next New press starts without
                                                            // leftover arrays.
                                                            if (_arrHoldPickArray != null)
                                                                _arrHoldPickArray.Clear();

                                                            if (_arrHoldPlaceArray != null)
                                                                _arrHoldPlaceArray.Clear();
                                                            #endregion
                                                            #region .	DISPLAY SCHEDULE NAME	.
                                                            // The label shows the saved name before ScheduleName
                                                            // is reset to empty; after the reset, the next Save
                                                            // with no name goes back to the prompt loop.
                                                            ControlExtensions.UIThread(ISchedUtil.LabelScheduleName, delegate
                                                            {
                                                                ISchedUtil.LabelScheduleName.Text = ScheduleName;
                                                            });

                                                            ScheduleName = string.Empty;
                                                            #endregion
                                                            #region .   UPDATE TREE VIEW SAVE   .
                                                            // Writes the schedule tree back after the new node
                                                            // has been added.
                                                            SaveTreeSchedule(f);
                                                            #endregion

                                                            // The method returns here, so buttons later in the
                                                            // panel are not visited by this press. These four
                                                            // are therefore enabled directly rather than by the
                                                            // loop.
                                                            ISchedUtil.BtnEdit.Enabled = true;
                                                            ISchedUtil.BtnSelect.Enabled = true;
                                                            ISchedUtil.BtnClose.Enabled = true;
                                                            ISchedUtil.BtnSaveAs.Enabled = true;
                                                            return;
                                                        }
                                                        else
                                                        {
                                                            // After an insert error, no rows beyond the failed
                                                            // attempt are written. The walk goes on to the
                                                            // remaining buttons, re-enabling them and turning
                                                            // Cancel back into Close.
                                                            MessageBox.Show(ss, "ADD SCHEDULE ERROR",
                                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // With no place-array records, nothing is saved.
                                                        // Editing stays open in "ADD" mode and Close reads
                                                        // Cancel, so the user can either create a place
                                                        // array or abandon the schedule.
                                                        DisabledControls(f);
                                                        _sCurrentMode = "ADD";

                                                        MessageBox.Show("No PlaceArray associated with this schedule\r\nPlease create a PlaceArray",
                                                                           "ERROR Save New Schedule", MessageBoxButtons.OK, MessageBoxIcon.Error);

                                                        ISchedUtil.BtnClose.Name = "btnCancel";
                                                        ISchedUtil.BtnClose.Text = "Cancel";
                                                        return;
                                                    }
                                                }
                                            }
                                            else if (clickedButton.Name.Equals("btnDelete") ||
                                                    clickedButton.Name.Equals("btnSelect") ||
                                                    clickedButton.Name.Equals("btnSaveAs") ||
                                                    clickedButton.Name.Equals("btnEdit"))
                                            {
                                                // In the save branch, the buttons that were disabled
                                                // when New was pressed become usable again as the
                                                // walk reaches them.
                                                clickedButton.Enabled = true;
                                            }

                                            if (clickedButton.Name.Equals("btnCancel"))
                                            {
                                                clickedButton.Name = "btnClose";
                                                clickedButton.Text = "Close";
                                            }
                                            #endregion
                                        }
                                        #endregion
                                        break;
                                    // The tree selection is checked on every button of the walk,
                                    // not once per press, because this code sits inside the loop.
                                    case "EDIT":
                                        TreeNode tNode = null;
                                        String strSchedName = string.Empty;
                                        // An empty result means no schedule is selected in the
                                        // tree. When Initial is set, the tree is asked to select
                                        // ScheduleNameFromTree and the walk continues. Otherwise
                                        // an error is shown and the method stops at the first
                                        // button.
                                        if (GetSelectedScheduleFromTree(form, ref tNode, false, out strSchedName).Length <= 0)
                                        {
                                            if (Initial)
                                            {
                                                SelectScheduleItemInTheTree(ScheduleNameFromTree, f);
                                            }
                                            else
                                            {
                                                MessageBox.Show("Please select a schedule from Tree to edit", "ERROR EDIT", 
                                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                return;
                                            }
                                        }

                                        #region  EDIT MODE  XXXXXXXXXXXXXXXXXXXX
                                        // bSaveAs is true only when the press came from the button
                                        // named "btnEdit", which starts editing. Any other sender
                                        // takes the save branch below.
                                        if (bSaveAs)
                                        {
                                            if (clickedButton.Name.Equals("btnEdit"))
                                            {
                                                // ScheduleName is cleared when editing starts. The
                                                // edit save below writes through _schedule and does
                                                // not read ScheduleName.
                                                ScheduleName = string.Empty;

                                                // The "EDIT" tag lets the CLOSE cancel branch turn
                                                // this control back into "Edit" instead of "New".
                                                clickedButton.Name = "btnSave";
                                                clickedButton.Text = "Save";
                                                clickedButton.Tag = "EDIT";

                                                #region  .  ENABLE CONTROLS_TEXTBOX   .
                                                DisableEnableEditControl(true, f);
                                                #endregion
                                                #region .	DISABLE TREE VIEW	.
                                                // The tree is locked so the selected schedule cannot
                                                // change while its fields are being edited. Both the
                                                // edit save and the cancel branch unlock it.
                                                DisableEnableTreeControl(false, f);
                                                #endregion
                                            }
                                            else if (clickedButton.Name.Equals("btnDelete") ||
                                                    clickedButton.Name.Equals("btnSelect") ||
                                                    clickedButton.Name.Equals("btnAdd") ||
                                                    clickedButton.Name.Equals("btnSaveAs"))
                                            {
                                                // While editing, Delete, Select, Add and SaveAs stay
                                                // disabled, mirroring the New flow with Add in place
                                                // of Edit.
                                                clickedButton.Enabled = false;
                                            }

                                            if (clickedButton.Name.Equals("btnClose"))
                                            {
                                                clickedButton.Name = "btnCancel";
                                                clickedButton.Text = "Cancel";
                                            }

                                            // This runs once for every button in the walk. The
                                            // final value is the same, "EDIT".
                                            _sCurrentMode = "EDIT";

                                        }
                                        #endregion 
                                        #region .	SAVE	XXXXXXXXXXXXXXXXXXXXX
                                        else
                                        {
                                            #region  SAVE MODE
                                            // The edit save reads the form into _schedule, stamps
                                            // the modifier and the time, and updates the existing
                                            // row rather than inserting a new one.
                                            if (clickedButton.Name.Equals("btnSave"))
                                            {
                                                clickedButton.Name = "btnEdit";
                                                clickedButton.Text = "Edit";

                                                #region  .  SAVE DATA TO DATABASE    .
                                                InsertDataFromAllControlsOfScheduleDialogToDatabase(ref _schedule, form);

                                                _schedule.ModifiedBy = UserName;
                                                _schedule.DateModified = Convert.ToString(System.DateTime.Now);

                                                if (_database.UpdateDataForScheduleTable(ref _schedule, out ss))
                                                {
                                                    // The modified-by and modified-date display changes
                                                    // only when the update succeeds, and the weld-cycle
                                                    // rows are updated only in that case.
                                                    UpdateModifiedByAndDateModified(_schedule.DateModified, _schedule.ModifiedBy, form);

                                                    // Unlike the New save, this loop covers every entry
                                                    // of _weldCycle, because GetUpperBound(0) is the
                                                    // last index. The sequence values use the same
                                                    // "First Pass" mapping, so a two-entry array gets
                                                    // 1/2 or 2/1.
                                                    for (int ii = 0; ii <= _weldCycle.GetUpperBound(0); ii++)
                                                    {
                                                        if (ISchedUtil.CobAxis.SelectedItem.ToString() == "First Pass")
                                                            if (ii == 0)
                                                                _weldCycle[ii].WeldSequence = 1;
                                                            else
                                                                _weldCycle[ii].WeldSequence = 2;
                                                        else
                                                            if (ii == 0)
                                                                _weldCycle[ii].WeldSequence = 2;
                                                            else
                                                                _weldCycle[ii].WeldSequence = 1;
                                                        
                                                        
                                                        // Each update receives the axis, the entry index,
                                                        // the schedule name and the whole _weldCycle array.
                                                        _database.UpdateDataForWeldCycTable(_weldCycle[ii].WeldAxis, ii, _schedule.ScheduleName, _weldCycle, out ss);
                                                    }
                                                }
                                                else
                                                {
                                                    MessageBox.Show(ss, "UPDATE SCHEDULE ERROR",
                                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                }

                                                #endregion

                                                // Editing is locked again and the tree unlocked
                                                // whether or not the update succeeded. The mode
                                                // becomes "SAVE" in both cases.
                                                DisabledAndEnabledTabControlControls(false, f);
                                                DisableEnableEditControl(false, f);
                                                DisableEnableTreeControl(true,f);
                                                _sCurrentMode = "SAVE";
                                            }
                                            else if (clickedButton.Name.Equals("btnDelete") ||
                                                    clickedButton.Name.Equals("btnSelect") ||
                                                    clickedButton.Name.Equals("btnAdd") ||
                                                    clickedButton.Name.Equals("btnSaveAs"))
                                            {
                                                // In the edit save branch, the buttons disabled by
                                                // Edit become usable again, and a Cancel button is
                                                // turned back into Close.
                                                clickedButton.Enabled = true;
                                            }
                                            if (clickedButton.Name.Equals("btnCancel"))
                                            {
                                                clickedButton.Name = "btnClose";
                                                clickedButton.Text = "Close";
                                            }
                                            #endregion
                                        }
                                        #endregion 
                                        
                                        break;
                                    // Reached when the caller passes "CLOSE", or when a cancelled
                                    // New dialog switches the walk to CLOSE rules.
                                    case "CLOSE":
                                        #region .	FORM CLOSING	.
                                        // A real Close press is handled on the first button of the
                                        // walk, whichever button that is, and ends the method. Any
                                        // other press that reaches CLOSE is treated as a cancel.
                                        if (bClose)
                                        {
                                            // The prompt names the schedule currently held in
                                            // _schedule.
                                            String s = string.Format("Would you like to select: \"{0}\" as your current schedule ?", _schedule.ScheduleName);
                                            DialogResult dr = MessageBox.Show(null, s, "INFO", MessageBoxButtons.YesNo);
                                            if (dr == DialogResult.No)
                                            {
                                                f.DialogResult = DialogResult.No;
                                            }
                                            else
                                            {
                                                f.DialogResult = DialogResult.Yes;
                                                // Only a Yes stores the schedule as the user's
                                                // current one and copies its name into
                                                // _scheduleName. The tree is saved and _FormParent
                                                // is closed after either answer.
                                                _database.UpdateUserTableWithSelectedSchedule(_schedule.ScheduleName, UserName);
                                                _scheduleName = _schedule.ScheduleName;
                                            }
                                            #region .	TREE UPDATE	.
                                            SaveTreeSchedule(f);

                                            #endregion

                                            _FormParent.Close(); // close MAIN FORM
                                            return;
                                        }
                                        else
                                        {
                                            // Cancel path: editing is locked and the list and tree
                                            // are unlocked. Each button is then returned to its
                                            // idle caption and enabled state as the walk reaches
                                            // it.
                                            DisabledAndEnabledTabControlControls(false, f);
                                            DisableEnableEditControl(false, f);
                                            DisableEnableListControl(true, f);
                                            DisableEnableTreeControl(true, f);
                                            if (clickedButton.Name.Equals("btnDelete") ||
                                                    clickedButton.Name.Equals("btnSelect") ||
                                                    clickedButton.Name.Equals("btnAdd") ||
                                                    clickedButton.Name.Equals("btnSaveAs") ||
                                                    clickedButton.Name.Equals("btnEdit"))
                                            {
                                                clickedButton.Enabled = true;
                                            }
                                            else if (clickedButton.Name.Equals("btnSave"))
                                            {
                                                // The Tag set when the button became "Save" ("ADD"
                                                // at the New press, "EDIT" at the Edit press)
                                                // decides whether it goes back to "New" or "Edit".
                                                if (clickedButton.Tag.Equals("ADD"))
                                                {
                                                    clickedButton.Name = "btnAdd";
                                                    clickedButton.Text = "New";
                                                }
                                                else
                                                {
                                                    clickedButton.Name = "btnEdit";
                                                    clickedButton.Text = "Edit";
                                                }
                                            }
                                            if (clickedButton.Name.Equals("btnCancel"))
                                            {
                                                // IndexOf matches substrings, so any previous mode
                                                // containing "EDIT" or "INDEXCHANGE" offers to save
                                                // the pending changes. Cancelling a New, with a
                                                // previous mode such as "ADD", simply discards the
                                                // input.
                                                if ((sPreviousMode.IndexOf("EDIT") > -1) || (sPreviousMode.IndexOf("INDEXCHANGE") > -1))
                                                {
                                                    String sTmp = "Would you like to save?";
                                                    DialogResult dr = MessageBox.Show(sTmp, "SAVE RECORD", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                                                    if (dr == DialogResult.Yes)
                                                    {

                                                        #region .   SAVE DATA TO DATABASE    .
                                                        // Yes performs the same schedule-row update as the
                                                        // edit save but does not touch the weld-cycle rows.
                                                        InsertDataFromAllControlsOfScheduleDialogToDatabase(ref _schedule, form);

                                                        _schedule.ModifiedBy = UserName;
                                                        _schedule.DateModified = Convert.ToString(DateTime.Now);

                                                        if (_database.UpdateDataForScheduleTable(ref _schedule, out ss))
                                                        {
                                                            UpdateModifiedByAndDateModified(_schedule.DateModified, _schedule.ModifiedBy, form);
                                                        }
                                                        else
                                                        {
                                                            MessageBox.Show(ss, "UPDATE SCHEDULE ERROR",
                                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                        }

                                                        #endregion

                                                        DisabledAndEnabledTabControlControls(false, f);
                                                        DisableEnableEditControl(false, f);
                                                        DisableEnableListControl(true, f);
                                                        _sCurrentMode = "SAVE";
                                                    }
                                                }

                                                // Cancel becomes Close again whatever the answer to
                                                // the save prompt.
                                                clickedButton.Name = "btnClose";
                                                clickedButton.Text = "Close";
                                            }
                                        }
                                        #endregion

                                        break;
                                    // Any other mode string leaves every button unchanged.
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        #region .   CONTROLS SETTINGS (ENABLED/DISABLED/LIST/TEXTBOX)   .

        /// <summary>
        /// Enables or disables the first control whose type name is exactly "TabControl" inside the
        /// top-level "panelTab" panel, then returns. If no such panel or control exists, nothing
        /// happens.
        /// </summary>
        private void DisabledAndEnabledTabControlControls(bool bEnabled, Object form)
        {
            Form f = (Form)form;
            for (int i = 0; i < f.Controls.Count; i++)
            {
                if (f.Controls[i].GetType().Name.Equals("Panel"))
                {
                    if (f.Controls[i].Name.Equals("panelTab"))
                    {
                        Panel tmpPanel = (Panel)f.Controls[i];
                        for (int j = 0; j < tmpPanel.Controls.Count; j++)
                        {
                            if (tmpPanel.Controls[j].GetType().Name.Equals("TabControl"))
                            {
                                if (bEnabled) ((TabControl)tmpPanel.Controls[j]).Enabled = true;
                                else ((TabControl)tmpPanel.Controls[j]).Enabled = false;
                                return;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets the enabled state of the ListBox named "scheduleListBox" in "panelScheduleInfo".
        /// The scan does not stop at a match, so every direct child with that type and name is
        /// affected.
        /// </summary>
        private void DisableEnableListControl(bool bEnabled, Object form)
        {
            Form f = (Form)form;
            for (int i = 0; i < f.Controls.Count; i++)
            {
                if (f.Controls[i].GetType().Name.Equals("Panel"))
                {
                    if (f.Controls[i].Name.Equals("panelScheduleInfo"))
                    {
                        Panel tmpPanel = (Panel)f.Controls[i];
                        for (int j = 0; j < tmpPanel.Controls.Count; j++)
                        {
                            if (tmpPanel.Controls[j].GetType().Name.Equals("ListBox"))
                            {
                                if (tmpPanel.Controls[j].Name.Equals("scheduleListBox"))
                                {
                                    if (bEnabled) ((ListBox)tmpPanel.Controls[j]).Enabled = true;
                                    else ((ListBox)tmpPanel.Controls[j]).Enabled = false;
                                }
                            }
                        }
                    }
                }
            }
        }
        #region .	TREE CONTROL ENABLE/DISABLE	XXXXXXXXXXXXXXXXXXXX
        /// <summary>
        /// Enables or disables the first TreeView found in "panelScheduleInfo", matched by type
        /// alone rather than by name, and returns after it.
        /// </summary>
        private void DisableEnableTreeControl(bool bEnabled, Object form)
        {
            Form f = (Form)form;
            for (int i = 0; i < f.Controls.Count; i++)
            {
                if (f.Controls[i].GetType().Name.Equals("Panel"))
                {
                    if (f.Controls[i].Name.Equals("panelScheduleInfo"))
                    {
                        Panel tmpPanel = (Panel)f.Controls[i];
                        for (int j = 0; j < tmpPanel.Controls.Count; j++)
                        {
                            if (tmpPanel.Controls[j].GetType().Name.Equals("TreeView"))
                            {
                                    if (bEnabled) ((TreeView)tmpPanel.Controls[j]).Enabled = true;
                                    else ((TreeView)tmpPanel.Controls[j]).Enabled = false;

                                    return;  
                            }
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Affects only the TextBox named "txtDescription" in "panelScheduleInfo". The other text
        /// boxes in that panel keep their state.
        /// </summary>
        private void DisableEnableEditControl(bool bEnabled, Object form)
        {
            Form f = (Form)form;
            for (int i = 0; i < f.Controls.Count; i++)
            {
                if (f.Controls[i].GetType().Name.Equals("Panel"))
                {
                    if (f.Controls[i].Name.Equals("panelScheduleInfo"))
                    {
                        Panel tmpPanel = (Panel)f.Controls[i];
                        for (int j = 0; j < tmpPanel.Controls.Count; j++)
                        {
                            if (tmpPanel.Controls[j].GetType().Name.Equals("TextBox"))
                            {
                                if (((TextBox)tmpPanel.Controls[j]).Name.Equals("txtDescription"))
                                {
                                    if (bEnabled) ((TextBox)tmpPanel.Controls[j]).Enabled = true;
                                    else ((TextBox)tmpPanel.Controls[j]).Enabled = false;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Opens the form for input and blocks other actions: the tab control and description box
        /// are enabled, while the schedule list and the Delete, Edit, SaveAs and Select buttons are
        /// disabled. The save branches use it when a Save press has to be repeated.
        /// </summary>
        private void DisabledControls(Object form)
        {
            Form f = (Form)form;
            DisabledAndEnabledTabControlControls(true, f);
            DisableEnableEditControl(true, f);
            DisableEnableListControl(false, f);
            ISchedUtil.BtnDelete.Enabled = false;
            ISchedUtil.BtnEdit.Enabled = false;
            ISchedUtil.BtnSaveAs.Enabled = false;
            ISchedUtil.BtnSelect.Enabled = false;
        }
        /// <summary>
        /// Blanks the nine place-array text boxes, covering array size, array center, lid size and
        /// array offset on both axes, plus the place-array name.
        /// </summary>
        private void ClearPlaceArrayControlsText()
        {
            ISchedUtil.TxtArraySizeX.Text = string.Empty;
            ISchedUtil.TxtArraySizeY.Text = string.Empty;
            ISchedUtil.TxtCenterArrayX.Text = string.Empty;
            ISchedUtil.TxtCenterArrayY.Text = string.Empty;
            ISchedUtil.TxtLidSizeX.Text = string.Empty;
            ISchedUtil.TxtLidSizeY.Text = string.Empty;
            ISchedUtil.TxtArrayOffsetX.Text = string.Empty;
            ISchedUtil.TxtArrayOffsetY.Text = string.Empty;
            ISchedUtil.TxtPlaceArrayName.Text = string.Empty;
        }
        #endregion

        /// <summary>
        /// FindString returns the first item beginning with sItemName, ignoring case, or -1 when
        /// none matches. Assigning -1 clears the selection, and a prefix such as "Sch" selects the
        /// first item starting with it.
        /// </summary>
        private void SelectScheduleItemInTheList(string sItemName, Object form)
        {
            Form f = (Form)form;
            for (int i = 0; i < f.Controls.Count; i++)
            {
                if (f.Controls[i].GetType().Name.Equals("Panel"))
                {
                    if (f.Controls[i].Name.Equals("panelScheduleInfo"))
                    {
                        Panel tmpPanel = (Panel)f.Controls[i];
                        for (int j = 0; j < tmpPanel.Controls.Count; j++)
                        {
                            if (tmpPanel.Controls[j].GetType().Name.Equals("ListBox"))
                            {
                                if (tmpPanel.Controls[j].Name.Equals("scheduleListBox"))
                                {
                                    ((ListBox)tmpPanel.Controls[j]).SelectedIndex = ((ListBox)tmpPanel.Controls[j]).FindString(sItemName);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Appends every entry's ToString() to the first ListBox in "panelScheduleInfo", whatever
        /// its name, and does not clear the items already there.
        /// </summary>
        private void AddScheduleNameToCombo(ref ArrayList arrSchedName, Object form)
        {
            Form f = (Form)form;
            for (int i = 0; i < f.Controls.Count; i++)
            {
                if (f.Controls[i].GetType().Name.Equals("Panel"))
                {
                    if (f.Controls[i].Name.Equals("panelScheduleInfo"))
                    {
                        Panel tmpPanel = (Panel)f.Controls[i];
                        for (int j = 0; j < tmpPanel.Controls.Count; j++)
                        {
                            if (tmpPanel.Controls[j].GetType().Name.Equals("ListBox"))
                            {
                                for (int jj = 0; jj < arrSchedName.Count; jj++)
                                    ((ListBox)tmpPanel.Controls[j]).Items.Add(arrSchedName[jj].ToString());
                                return;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the Text of the first ListBox in "panelScheduleInfo", which is the selected
        /// item's text, and also stores it in ScheduleNameFromTree. If the panel or list is not
        /// found, it returns an empty string and leaves ScheduleNameFromTree unchanged.
        /// </summary>
        private String GetSelectedScheduleFromList(Object form)
        {
            Form f = (Form)form;
            for (int i = 0; i < f.Controls.Count; i++)
            {
                if (f.Controls[i].GetType().Name.Equals("Panel"))
                {
                    if (f.Controls[i].Name.Equals("panelScheduleInfo"))
                    {
                        Panel tmpPanel = (Panel)f.Controls[i];
                        for (int j = 0; j < tmpPanel.Controls.Count; j++)
                        {
                            if (tmpPanel.Controls[j].GetType().Name.Equals("ListBox"))
                            {
                                ListBox tmpBox = (ListBox)tmpPanel.Controls[j];
                                return ScheduleNameFromTree = tmpBox.Text;
                            }
                        }
                    }
                }
            }
            return ("");
        }
        /// <summary>
        /// Insert adds sSchedName to the first ListBox. Remove ignores sSchedName and deletes the
        /// currently selected item, so an item must be selected: with none, SelectedIndex is -1 and
        /// RemoveAt throws.
        /// </summary>
        private void UpdateScheduleList(bool bInsert, String sSchedName, Object form)
        {
            Form f = (Form)form;
            for (int i = 0; i < f.Controls.Count; i++)
            {
                if (f.Controls[i].GetType().Name.Equals("Panel"))
                {
                    if (f.Controls[i].Name.Equals("panelScheduleInfo"))
                    {
                        Panel tmpPanel = (Panel)f.Controls[i];
                        for (int j = 0; j < tmpPanel.Controls.Count; j++)
                        {
                            if (tmpPanel.Controls[j].GetType().Name.Equals("ListBox"))
                            {
                                if (bInsert)
                                    ((ListBox)tmpPanel.Controls[j]).Items.Add(sSchedName);
                                else
                                {
                                    ((ListBox)tmpPanel.Controls[j]).Items.RemoveAt(((ListBox)tmpPanel.Controls[j]).SelectedIndex);
                                }

                                return;
                            }
                        }
                    }
                }
            }
        }
        #region .	TREEVIEW FUNCTION	.
        /// <summary>
        /// Builds TVScheduleList from the stored tree records when any exist. Otherwise it creates
        /// one branch under _nodeParent containing the given schedule names. Container nodes use
        /// images 4/3 and schedule nodes 0/1, and each node's Tag holds its TreeInfo.
        /// </summary>
        public void PopulateScheduleTree(ArrayList arrSchedName,Object form)
        {
            TreeNode tnParent = null;
            TreeNode tn = null;

            Form f = (Form)form;
            #region .   TREEVIEW SCHEDULE FILE   .
            ArrayList arrList = null;
            _database.RetrieveTreeSchedule(out arrList);

            // Stored records are read in order, so a "CONTAINER" record must come before its
            // items. A level-1 item arriving with no earlier container would dereference a null
            // parent.
            if (arrList != null && arrList.Count > 0) // populate TreeView from Table 
            {
                for (int i = 0; i < arrList.Count; i++)
                {
                    TreeInfo tdInf = (TreeInfo)arrList[i];
                    if (tdInf.ItemData.Equals("CONTAINER"))
                    {
                        // Each container becomes a new root and the parent for the level-1 items
                        // that follow it. Its TreeInfo is tagged with level 0.
                        tnParent = new TreeNode(tdInf.ItemName); 
                        tdInf.ItemData = "CONTAINER";
                        tdInf.ItemIdentLevel = 0;
                        tnParent.Tag = tdInf;
                        tnParent.ImageIndex = 4;
                        tnParent.SelectedImageIndex = 3;

                        ISchedUtil.TVScheduleList.Nodes.Add(tnParent);
                    }
                    else
                    {
                        // Level 1 attaches to the latest container. Any other level attaches to
                        // the item added just before it. Example: records A (container), x level
                        // 1, y level 2, z level 1 give A>x>y and A>z, while two level-2 records in
                        // a row would chain, the second under the first.
                        if (tdInf.ItemIdentLevel.Equals(1))
                            tn = tnParent.Nodes.Add(tdInf.ItemName);
                        else
                            tn = tn.Nodes.Add(tdInf.ItemName);

                        // Every non-container record is re-tagged "SCHEDULENAME", whatever
                        // ItemData it was stored with.
                        tdInf.ItemData = "SCHEDULENAME";
                        tn.Tag = tdInf;
                        tn.ImageIndex = 0;
                        tn.SelectedImageIndex = 1;
                        
                    }
                  
                }

                // Only the image list is assigned in this branch. Sorting and the tree-wide
                // default images are set only when the tree is built from names.
                ISchedUtil.TVScheduleList.ImageList = _imageList;
            }
            #endregion
            #region .   CREATE NEW TERE FILE   .
            else // create TreeView from the schedule names
            {

                // Fallback when no tree is stored: each schedule name becomes a level-1 child of
                // _nodeParent with a fresh TreeInfo. With an empty name list, _nodeParent is added
                // with no children.
                for (int i = 0; i < arrSchedName.Count; i++)
                {
                    tn = _nodeParent.Nodes.Add(arrSchedName[i].ToString());
                    TreeInfo sched = new TreeInfo();
                    sched.ItemName = arrSchedName[i].ToString();
                    sched.ItemData = "SCHEDULENAME";
                    sched.ItemIdentLevel = 1;
                    tn.Tag = sched;
                    tn.ImageIndex = 0;
                    tn.SelectedImageIndex = 1;
                }

                // _nodeParent is attached only after its children are added. Sorted = true then
                // orders the nodes alphabetically by text.
                ISchedUtil.TVScheduleList.Nodes.Add(_nodeParent);
                ISchedUtil.TVScheduleList.ImageList = _imageList;
                ISchedUtil.TVScheduleList.ImageIndex = 4;
                ISchedUtil.TVScheduleList.SelectedImageIndex = 3;
                ISchedUtil.TVScheduleList.Sorted = true;
            }
            #endregion
        }
        /// <summary>
        /// Adds four fixed child groups under tn, in this order: SPECIFICATION (filled as
        /// "RECTANGLE"), TACK, X and Y. Each uses images 5/6 and is filled by its own populate
        /// method from sched.
        /// </summary>
        private void PopulateDataForTreeNode(TreeNode tn, Schedule sched)
        {
            try
            {
                #region .   TREEVIEW LIST ITEMS  .
                TreeNode[] tnN = new TreeNode[4];
                tnN[0] = new TreeNode("SPECIFICATION");
                tnN[0].ImageIndex = 5;
                tnN[0].SelectedImageIndex = 6;
                tn.Nodes.Add(tnN[0]);
                PopulateNodesForSpecification(tnN[0], "RECTANGLE", sched);

                tnN[1] = new TreeNode("TACK");
                tnN[1].ImageIndex = 5;
                tnN[1].SelectedImageIndex = 6;
                tn.Nodes.Add(tnN[1]);
                PopulateNodesForTack(tnN[1], sched);

                tnN[2] = new TreeNode("X");
                tnN[2].ImageIndex = 5;
                tnN[2].SelectedImageIndex = 6;
                tn.Nodes.Add(tnN[2]);
                PopulateNodesForX(tnN[2], sched);

                tnN[3] = new TreeNode("Y");
                tnN[3].ImageIndex = 5;
                tnN[3].SelectedImageIndex = 6;
                tn.Nodes.Add(tnN[3]);
                PopulateNodesForY(tnN[3], sched);
                #endregion
            }
            catch (Exception exc)
            {
                // An exception from any group is shown as a message box instead of propagating.
                // Groups added before the failure stay in the tree, and the rest are not created.
                MessageBox.Show(exc.Message);
            }
        }

        #endregion
    }
}
