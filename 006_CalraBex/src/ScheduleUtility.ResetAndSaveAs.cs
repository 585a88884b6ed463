/*
 * Resets the X and Y pass tab pages to default weld values, copies an existing schedule and its
 * related database rows under a new name, and pushes checkbox and radio button edits into the
 * in-memory weld cycle entries. Every method finds its controls by walking Controls collections
 * and matching exact runtime type names and control names. Renaming a designer control, or nesting
 * it one level deeper, therefore makes the lookup skip it without any error. The copy routine uses
 * the shared _schedule object as a working buffer: database calls fill it by ref, it is renamed
 * for the inserts, and its original names are put back at the end. The weld cycle handlers choose
 * the X or Y entry of _weldCycle from the text of ISchedUtil.CobAxis, so that combo box must show
 * the pass being edited when they run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GarsaRix;
using Microsoft.Win32;
using MELDERIX_INI_AF1250;

namespace CalraBex
{
    public partial class ScheduleUtility
    {
        #region INITIALIZING/RE-INITIALIZING
        /// <summary>
        /// Puts the X pass fields back to their defaults by scanning the tab page's direct children
        /// for named group boxes, then each box's direct NumericUpDown children. A control outside
        /// one of these boxes, or with any other name, keeps its current value. Each Value
        /// assignment raises that control's ValueChanged event. It throws
        /// ArgumentOutOfRangeException if the default lies outside the control's Minimum..Maximum.
        /// </summary>
        private void ReInitializeTabXPass(TabPage tabXPass)
        {
            for (int i = 0; i < tabXPass.Controls.Count; i++)
            {
                // GetType().Name compares the exact runtime class name, so a class derived from
                // GroupBox would not match and its fields would not be reset.
                if (tabXPass.Controls[i].GetType().Name.Equals("GroupBox"))
                {
                    // The else-if chain means each top-level child can match at most one box name.
                    // Each box is searched only for the fields listed under its own branch.
                    if (tabXPass.Controls[i].Name.Equals("grpbWeldSpecificationX"))
                    {
                        for (int j = 0; j < tabXPass.Controls[i].Controls.Count; j++)
                        {
                            // In this box, pulse 1 time defaults to 2, pulse 1 feedback to 0.4 and
                            // pulse 2 feedback to 0.1. Every other listed field returns to 0.
                            // Convert.ToDecimal on a double rounds to 15 significant digits, so
                            // 0.4 becomes exactly 0.4m.
                            if (tabXPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                // Besides zeroing the up slope, this branch keeps the control in
                                // _nudPulse1UpSlopeX so it can be reached later without another
                                // search. If no control of that name is found, the field keeps
                                // whatever it held before.
                                if (tabXPass.Controls[i].Controls[j].Name.Equals("nudPulse1UpSlopeX"))
                                {
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                    _nudPulse1UpSlopeX = (NumericUpDown)tabXPass.Controls[i].Controls[j];
                                }
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudPulse2UpSlopeX"))
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudPulse1DownSlopeX"))
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudPulse2DownSlopeX"))
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudPulse1TimeX"))
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(2);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudPulse2TimeX"))
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudPulse1FeedbackX"))
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.4);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudPulse2FeedbackX"))
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.1);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudCoolTimeX"))
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudSqueezeTimeX"))
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudHoldTimeX"))
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                            }
                        }
                    }
                    else if (tabXPass.Controls[i].Name.Equals("grpbSpotSpacingX"))
                    {
                        for (int j = 0; j < tabXPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabXPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                // Spot spacing defaults to 0.008 multiplied by fconv. With fconv
                                // at 1000 the control gets 8. With fconv at 1 it gets 0.008, which
                                // a control with fewer decimal places shows rounded.
                                if (tabXPass.Controls[i].Controls[j].Name.Equals("nudSpotSpacingX"))
                                {
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.008*fconv);
                                    // Cached the same way as the up slope control, and likewise
                                    // left unchanged when the control is absent.
                                    _nudSpotSpacingX = (NumericUpDown)tabXPass.Controls[i].Controls[j];
                                }
                            }
                        }
                    }
                    else if (tabXPass.Controls[i].Name.Equals("grpbTackHoldX"))
                    {
                        for (int j = 0; j < tabXPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabXPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                // Tack hold resets to 10 and, unlike spot spacing, is not scaled
                                // by fconv.
                                if (tabXPass.Controls[i].Controls[j].Name.Equals("nudTackHoldX"))
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(10);
                            }
                        }
                    }
                    else if (tabXPass.Controls[i].Name.Equals("grpbWeldSpeedX"))
                    {
                        for (int j = 0; j < tabXPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabXPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                // Weld speed uses the same fconv factor: 0.5 × fconv, so 0.5 when
                                // fconv is 1 and 500 when it is 1000.
                                if (tabXPass.Controls[i].Controls[j].Name.Equals("nudWeldSpeedX"))
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.5*fconv);
                            }
                        }
                    }
                    else if (tabXPass.Controls[i].Name.Equals("grpbRollbackX"))
                    {
                        for (int j = 0; j < tabXPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabXPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabXPass.Controls[i].Controls[j].Name.Equals("nudRollbackX"))
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                            }
                        }
                    }
                    else if (tabXPass.Controls[i].Name.Equals("grpbOverTravelX"))
                    {
                        for (int j = 0; j < tabXPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabXPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabXPass.Controls[i].Controls[j].Name.Equals("nudOverTravelX"))
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                            }
                        }
                    }
                    else if (tabXPass.Controls[i].Name.Equals("grpbWeldForceX"))
                    {
                        for (int j = 0; j < tabXPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabXPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                // Weld force resets to a fixed 1400 with no fconv scaling.
                                if (tabXPass.Controls[i].Controls[j].Name.Equals("nudWeldForceX"))
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(1400);
                            }
                        }
                    }
                    else if (tabXPass.Controls[i].Name.Equals("grpbDensityX"))
                    {
                        for (int j = 0; j < tabXPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabXPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                // Both densities return to 0 and both multipliers to 1.0.
                                if (tabXPass.Controls[i].Controls[j].Name.Equals("nudDensityX1"))
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudDensityX2"))
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudMultiplierX1"))
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(1.0);
                                else if (tabXPass.Controls[i].Controls[j].Name.Equals("nudMultiplierX2"))
                                    ((NumericUpDown)tabXPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(1.0);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same walk and the same default values as ReInitializeTabXPass, applied to controls whose
        /// names end in Y. The two methods share no constants, so a default changed in one must be
        /// changed in the other to keep the passes alike.
        /// </summary>
        private void ReInitializeTabYPass(TabPage tabYPass)
        {
            for (int i = 0; i < tabYPass.Controls.Count; i++)
            {
                if (tabYPass.Controls[i].GetType().Name.Equals("GroupBox"))
                {
                    if (tabYPass.Controls[i].Name.Equals("grpbWeldSpecificationY"))
                    {
                        for (int j = 0; j < tabYPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabYPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse1UpSlopeY"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                    // Cached in _nudPulse1UpSlopeY, mirroring the X pass field.
                                    _nudPulse1UpSlopeY = (NumericUpDown)tabYPass.Controls[i].Controls[j];
                                }
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse2UpSlopeY"))
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse1DownSlopeY"))
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse2DownSlopeY"))
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse1TimeY"))
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(2);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse2TimeY"))
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse1FeedbackY"))
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.4);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudPulse2FeedbackY"))
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.1);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudCoolTimeY"))
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudSqueezeTimeY"))
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudHoldTimeY"))
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                            }
                        }
                    }
                    else if (tabYPass.Controls[i].Name.Equals("grpbSpotSpacingY"))
                    {
                        for (int j = 0; j < tabYPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabYPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabYPass.Controls[i].Controls[j].Name.Equals("nudSpotSpacingY"))
                                {
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.008 * fconv);
                                    // Cached in _nudSpotSpacingY. The value follows the same 0.008
                                    // × fconv rule as the X pass.
                                    _nudSpotSpacingY = (NumericUpDown)tabYPass.Controls[i].Controls[j];
                                }
                            }
                        }
                    }
                    else if (tabYPass.Controls[i].Name.Equals("grpbTackHoldY"))
                    {
                        for (int j = 0; j < tabYPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabYPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabYPass.Controls[i].Controls[j].Name.Equals("nudTackHoldY"))
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(10);
                            }
                        }
                    }
                    else if (tabYPass.Controls[i].Name.Equals("grpbWeldSpeedY"))
                    {
                        for (int j = 0; j < tabYPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabYPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabYPass.Controls[i].Controls[j].Name.Equals("nudWeldSpeedY"))
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.5*fconv);
                            }
                        }
                    }
                    else if (tabYPass.Controls[i].Name.Equals("grpbRollbackY"))
                    {
                        for (int j = 0; j < tabYPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabYPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabYPass.Controls[i].Controls[j].Name.Equals("nudRollbackY"))
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                            }
                        }
                    }
                    else if (tabYPass.Controls[i].Name.Equals("grpbOverTravelY"))
                    {
                        for (int j = 0; j < tabYPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabYPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabYPass.Controls[i].Controls[j].Name.Equals("nudOverTravelY"))
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                            }
                        }
                    }
                    else if (tabYPass.Controls[i].Name.Equals("grpbWeldForceY"))
                    {
                        for (int j = 0; j < tabYPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabYPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabYPass.Controls[i].Controls[j].Name.Equals("nudWeldForceY"))
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(1400);
                            }
                        }
                    }
                    else if (tabYPass.Controls[i].Name.Equals("grpbDensityY"))
                    {
                        for (int j = 0; j < tabYPass.Controls[i].Controls.Count; j++)
                        {
                            if (tabYPass.Controls[i].Controls[j].GetType().Name.Equals("NumericUpDown"))
                            {
                                if (tabYPass.Controls[i].Controls[j].Name.Equals("nudDensityY1"))
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudDensityY2"))
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(0.0);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudMultiplierY1"))
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(1.0);
                                else if (tabYPass.Controls[i].Controls[j].Name.Equals("nudMultiplierY2"))
                                    ((NumericUpDown)tabYPass.Controls[i].Controls[j]).Value = Convert.ToDecimal(1.0);
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region HELPER METHODS
        /// <summary>
        /// Returns the first Button named btnEdit that is a direct child of a Panel named
        /// panelButton, which itself sits directly on the form. It returns null when no such pair
        /// exists, so callers must check the result. The argument is cast to Form, and anything
        /// else throws InvalidCastException.
        /// </summary>
        private Control GetEditButtonControl(object form)
        {
            Form currentForm = (Form)form;
            for (int k = 0; k < currentForm.Controls.Count; k++)
            {

                // Only panels placed directly on the form are searched. A panel nested inside
                // another container is not found.
                if (currentForm.Controls[k].GetType().Name.Equals("Panel"))
                {
                    if (currentForm.Controls[k].Name.Equals("panelButton"))
                    {
                        Panel localPanel = (Panel)currentForm.Controls[k];
                        for (int m = 0; m < localPanel.Controls.Count; m++)
                        {
                            if (localPanel.Controls[m].GetType().Name.Equals("Button"))
                            {
                                if (((Button)localPanel.Controls[m]).Name.Equals("btnEdit"))
                                    return localPanel.Controls[m];
                            }

                        }
                    }
                }
            }
            return null;
        }
        #endregion
        #region EVENT METHODS
        /// <summary>
        /// Acts only when the sender is a CheckBox. It takes the checkbox's grandparent as the
        /// feedback GroupBox and picks out, by name, the pulse 1 and pulse 2 feedback
        /// NumericUpDowns for the X, Y and R passes into local variables.
        /// </summary>
        private void UpdatePulseFeedBack(object sender, object frmObject)
        {
            CheckBox ckb = null;
            NumericUpDown nudFeedBackPulse1X = null;
            NumericUpDown nudFeedBackPulse2X = null;

            NumericUpDown nudFeedBackPulse1Y = null;
            NumericUpDown nudFeedBackPulse2Y = null;

            NumericUpDown nudFeedBackPulse1R = null;
            NumericUpDown nudFeedBackPulse2R = null;

            // The cast to Control comes before the type test, so a sender that is not a Control
            // throws InvalidCastException even though only checkboxes are handled.
            Control ctl = (Control)sender;
            #region FEEDBACK GROUPBOX
            if (ctl.GetType().Name.Equals("CheckBox"))
            {
                ckb = (CheckBox)sender;
                // Parent.Parent assumes the checkbox sits in an intermediate container that is
                // itself inside the group box. A checkbox placed straight into the group box would
                // make this cast target the box's own parent, and the cast throws unless that
                // parent is a GroupBox too.
                GroupBox grpbFeedBack = (GroupBox)ckb.Parent.Parent;

                for (int i = 0; i < grpbFeedBack.Controls.Count; i++)
                {
                    if (grpbFeedBack.Controls[i].GetType().Name.Equals("NumericUpDown"))
                    {

                        // A name that matches none of the six is skipped, so each local stays null
                        // unless its control is a direct child of that box.
                        if (grpbFeedBack.Controls[i].Name.Equals("nudPulse1FeedbackX"))
                            nudFeedBackPulse1X = (NumericUpDown)grpbFeedBack.Controls[i];
                        else if (grpbFeedBack.Controls[i].Name.Equals("nudPulse2FeedbackX"))
                            nudFeedBackPulse2X = (NumericUpDown)grpbFeedBack.Controls[i];
                        else if (grpbFeedBack.Controls[i].Name.Equals("nudPulse1FeedbackY"))
                            nudFeedBackPulse1Y = (NumericUpDown)grpbFeedBack.Controls[i];
                        else if (grpbFeedBack.Controls[i].Name.Equals("nudPulse2FeedbackY"))
                            nudFeedBackPulse2Y = (NumericUpDown)grpbFeedBack.Controls[i];
                        else if (grpbFeedBack.Controls[i].Name.Equals("nudPulse1FeedbackR"))
                            nudFeedBackPulse1R = (NumericUpDown)grpbFeedBack.Controls[i];
                        else if (grpbFeedBack.Controls[i].Name.Equals("nudPulse2FeedbackR"))
                            nudFeedBackPulse2R = (NumericUpDown)grpbFeedBack.Controls[i];
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Writes the given date and user strings unchanged into the txtModified and txtModifiedBy
        /// text boxes of the panelScheduleInfo panel. It uses the same top-level panel search as
        /// GetEditButtonControl. If either text box or the panel is missing, that value is not
        /// shown and no error is raised.
        /// </summary>
        private void UpdateModifiedByAndDateModified(string sDateModified, string sModifiedBy, object form)
        {
            Form currentForm = (Form)form;
            for (int k = 0; k < currentForm.Controls.Count; k++)
            {

                if (currentForm.Controls[k].GetType().Name.Equals("Panel"))
                {
                    if (currentForm.Controls[k].Name.Equals("panelScheduleInfo"))
                    {
                        Panel localPanel = (Panel)currentForm.Controls[k];
                        #region UPDATE SCHEDULE INFO
                        for (int m = 0; m < localPanel.Controls.Count; m++)
                        {
                            if (localPanel.Controls[m].GetType().Name.Equals("TextBox"))
                            {
                                // Other text boxes in the panel are untouched. Assigning null to
                                // Text leaves the box empty.
                                if (((TextBox)localPanel.Controls[m]).Name.Equals("txtModified"))
                                    ((TextBox)localPanel.Controls[m]).Text = sDateModified;
                                else if (((TextBox)localPanel.Controls[m]).Name.Equals("txtModifiedBy"))
                                    ((TextBox)localPanel.Controls[m]).Text = sModifiedBy;
                            }

                        }
                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Copies the chosen schedule under a name the user enters, then restores _schedule's
        /// original names. It inserts a schedule row, a place array, a pick array, the weld cycle
        /// rows and any vision record, each keyed to the new name. The later stages depend on the
        /// schedule and place array inserts succeeding. The pick array and weld cycle stages do not
        /// stop the stages after them. Callers must pass the Button that opened the dialog as
        /// sender and the containing Form as form, since both are cast.
        /// </summary>
        private void CreateNewScheduleBaseOnExistingSchedule(
            string sScheduleName,
            object sender,
            object form)
        {
            // An empty name means nothing is selected and only the error box is shown. A null name
            // throws here instead.
            if (sScheduleName.Length <= 0)
                MessageBox.Show("Please select schedule from the list you want to save",
                    "Save As ERROR",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            else
            {
                Form currentForm = (Form)form;
                // NewSchedule is built with this instance and reports the entered name through its
                // ScheduleName property after it closes.
                NewSchedule newSchedule = new NewSchedule(this);
                // Converts the button position to screen coordinates: the button's Left within its
                // parent, plus the parent's Left, plus the form's desktop X, plus 5. A button at
                // 20 in a panel at 300 on a form at X 100 gives 425.
                newSchedule.Left = ((Button)sender).Left + ((Button)sender).Parent.Left + currentForm.DesktopLocation.X + 5;
                // Sets the dialog's bottom edge 100 pixels below the button's top. With button Top
                // 10, panel Top 500, form Y 50 and dialog height 200, Top is 10 + 500 + 50 - 200 +
                // 100 = 460, so the bottom is at 660 against a button top of 560.
                newSchedule.Top = ((Button)sender).Top + ((Button)sender).Parent.Top + currentForm.DesktopLocation.Y - newSchedule.Height + 100;
                // ShowDialog blocks until the dialog closes, so ScheduleName is read only after
                // the user has finished.
                newSchedule.ShowDialog();
                // An empty name is treated as a cancel, and the method ends with no database
                // change.
                if (newSchedule.ScheduleName.Length > 0)
                {
                    //
                    //DECLARATION/INITIALIZATION AREA
                    //
                    string[] sErrMsgAry = new string[] { "", "", "", "", "", "", "", "","" };
                    // sErrMsgAry's slots are used as follows: index 0 holds the schedule insert
                    // error and is later overwritten by the vision insert. Index 3 holds the place
                    // array insert error, 5 the pick array insert error and 6 each weld cycle
                    // insert error.
                    string sScheduleName2 = string.Empty;
                    string sPlaceArrayNameOfSchedule = string.Empty;
                    string sPlaceArrayName = string.Empty;
                    string sPickArrayName = string.Empty;
                    string selectedScheduleName = string.Empty;
                    string sPickArrayNameOfSchedule = string.Empty;
                    int iFilteredResult = 0;
                    //
                    //END OF DECLARATION/INITIALIZATION AREA
                    //
                    //GETTING THE SELECTED SCHEDULE OF USER TO RESTORE IT LATER
                    selectedScheduleName = _schedule.ScheduleName;
                    //RETRIEVING PLACE ARRAY NAME OF THE SCHEDULE
                    sPlaceArrayNameOfSchedule = _schedule.PlaceArrayName;
                    // These captured names are what _schedule is reset to at the end. The later
                    // retrieve calls and the rename overwrite _schedule's fields in the meantime.
                    sPickArrayNameOfSchedule = _schedule.PickArrayName;

                    // Loads the source schedule's place array into the shared _placeArray field,
                    // and only element 0 is read. A false return ends the copy with the
                    // corrupted-data message before anything is inserted.
                    if (_database.RetrievePlaceArrayRecord(
                        selectedScheduleName,
                        ref iFilteredResult,
                        ref _placeArray))
                    {
                        // A place array that is missing or whose name is empty counts as corrupted
                        // data. The copy stops here, before any insert.
                        if (_placeArray[0] == null || !(_placeArray[0].PlaceArrayName.Length > 0))
                        {
                            MessageBox.Show("Cannot create new schedule using\r\nexisting schedule, data is corrupted.");
                            return;
                        }

                        //RETRIEVING PLACEARRAYNAME
                        sPlaceArrayNameOfSchedule = _placeArray[0].PlaceArrayName;
                        //GETTING ANOTHER VARIABLES BELOGING TO SCHEDULE
                        _schedule.ArrayType = _placeArray[0].ArrayType;
                        // ArrayType and both ASoff values come from the source place array and are
                        // set on _schedule. _schedule is the object later passed to
                        // InsertDataForPlaceArrayTable.
                        _schedule.ASoffX = _placeArray[0].ASoffX;
                        _schedule.ASoffY = _placeArray[0].ASoffY;

                    }
                    else
                    {
                        MessageBox.Show("Cannot create new schedule using\r\nexisting schedule, data is corrupted.");
                        return;
                    }

                    //RETRIEVING PICKARRAYNAME
                    if (sPickArrayNameOfSchedule.Length <= 0)
                    {
                        // When the schedule has no pick array name of its own, the place array
                        // record is loaded into _schedule by its name and PickArrayNameOfPickArray
                        // supplies it. If that lookup fails, the copy ends before any insert.
                        if (_database.RetrieveSingleRecordPlaceArray(sPlaceArrayNameOfSchedule, ref _schedule))
                            sPickArrayNameOfSchedule = _schedule.PickArrayNameOfPickArray;
                        else
                        {
                            MessageBox.Show("Cannot create new schedule using\r\nexisting schedule, data is corrupted."); 
                            return;
                        }
                    }
                    //ASSIGNING NAME FOR SCHEDULE, PLACEARRAY NAME, PICKARRAYNAME
                    sScheduleName2 =
                        _schedule.ScheduleName =
                        newSchedule.ScheduleName;
                    // Derived names append fixed suffixes: a new schedule named Lid42 gets place
                    // array Lid42Place and pick array Lid42Pick.
                    sPlaceArrayName =
                        sScheduleName2 + "Place";
                    sPickArrayName =
                        sScheduleName2 + "Pick";
                    _schedule.PlaceArrayName = sPlaceArrayName;
                    _schedule.PickArrayName = sPickArrayName;

                    //FIRST STAGE
                    //INSERT AS NEW SCHEDULE
                    _schedule.UserName = UserName;
                    // First stage. If the schedule row insert fails, its error text from
                    // sErrMsgAry[0] is shown and no other table is touched. The names are still
                    // restored below.
                    if (_database.InsertDataForScheduleTable(ref _schedule, out sErrMsgAry[0]))
                    {
                        // The tree node is added as soon as the schedule row exists, so it stays
                        // even if a later stage fails.
                        InsertOrDeleteScheduleTree(true, _schedule.ScheduleName, form);

                        //SECOND STAGE
                        //INSERT AS NEW PLACE ARRAY
                        if (_database.InsertDataForPlaceArrayTable(_schedule, out sErrMsgAry[3]))
                        {
                            //RETRIEVE SINGLE RECORD OF PICKARRAY BASE ON
                            //THE PICKARRAYNAME OF THE SCHEDULE AND INSERT IT 
                            //AS A NEW PICKARRAY FOR THE NEW SCHEDULE
                            if (_database.RetrievePickArraySingleRecord(
                                sPickArrayNameOfSchedule,
                                ref _schedule))
                            {
                                // RetrievePickArraySingleRecord loads the source pick array into
                                // _schedule. Its grid fields are then written as strings under the
                                // new pick name and linked to the new place array name. A failed
                                // insert shows a message. A failed retrieve skips the insert with
                                // no message. In both cases the weld cycle stage still runs.
                                if (!_database.InsertDataForPickArrayTable(
                                      sPickArrayName,
                                      _schedule.PaCols.ToString(),
                                      _schedule.PaRows.ToString(),
                                      _schedule.ColCtr.ToString(),
                                      _schedule.RowCtr.ToString(),
                                      _schedule.ArrayOffsetX.ToString(),
                                      _schedule.ArrayOffsetY.ToString(),
                                      _schedule.LidSizeXPick.ToString(),
                                      _schedule.LidSizeYPick.ToString(),
                                      sPlaceArrayName,
                                      out sErrMsgAry[5]))
                                    MessageBox.Show(
                                        String.Format("Fail to creat {0} new PickArray",
                                        sPickArrayName));

                            }
                            //LAST STAGE
                            //INSERT AS NEW WELD CYCLE
                            ScheduleAF1250[] weldCycleRecords = null;
                            // This stage and the vision stage sit inside the place array success
                            // branch, so a failed place array insert skips both. Only a null
                            // result from this retrieve is tested, not its return value.
                            _database.RetrieveWeldCycleRecord(
                                    selectedScheduleName,
                                    ref weldCycleRecords);


                            // With no source rows, SetDefaultValueForWeldCycleRecord receives the
                            // source schedule's name, not the new one.
                            if (weldCycleRecords == null)
                                SetDefaultValueForWeldCycleRecord(selectedScheduleName);
                            else
                            {
                                // Copies exactly rows 0 and 1. The source must have at least two
                                // weld cycle records, or an IndexOutOfRangeException follows, and
                                // any further rows are not copied.
                                for (int i = 0; i < 2; i++)
                                {
                                    // Sequence numbers come from the current combo selection, not
                                    // from the source rows. With "First Pass" selected, row 0 gets
                                    // sequence 1 and row 1 gets 2. With any other selection the
                                    // two are swapped. SelectedItem must not be null here, or
                                    // ToString throws.
                                    if (ISchedUtil.CobAxis.SelectedItem.ToString() == "First Pass")
                                    {
                                        if (i == 0)
                                            weldCycleRecords[i].WeldSequence = 1;
                                        else
                                            weldCycleRecords[i].WeldSequence = 2;
                                    }
                                    else
                                    {
                                        if (i == 0)
                                            weldCycleRecords[i].WeldSequence = 2;
                                        else
                                            weldCycleRecords[i].WeldSequence = 1;
                                    }
                                    // Every other field is copied as read, under sScheduleName2.
                                    // Each insert's error text lands in sErrMsgAry[6], which the
                                    // next iteration overwrites and which is never shown.
                                    _database.InsertDataForWeldCycleTable(
                                           sScheduleName2,
                                           weldCycleRecords[i].WeldEnable,
                                           weldCycleRecords[i].WeldAxis,
                                           weldCycleRecords[i].WeldSequence,
                                           weldCycleRecords[i].WeldPath,
                                           weldCycleRecords[i].MinTrack,
                                           weldCycleRecords[i].MaxTrack,
                                           weldCycleRecords[i].LArmOff,
                                           weldCycleRecords[i].RArmOff,
                                           weldCycleRecords[i].WeldOptions,
                                           weldCycleRecords[i].PowerEnabled,
                                           out sErrMsgAry[6],
                                           weldCycleRecords[i].CurTrack,
                                           weldCycleRecords[i].TrackIncrement);
                                }
                            }
                            //CHECK VISION
                            if (_database.RetrieveVisionRecord(
                                selectedScheduleName,
                                ref _schedule))
                            {
                                // RetrieveVisionRecord filled _schedule.VisSched from the source.
                                // Renaming it to the new schedule makes the insert create a
                                // separate vision record.
                                _schedule.VisSched.VisionName = sScheduleName2;
                                // Only SealRingSizeX is tested. When it is 0, both seal ring sizes
                                // are replaced by the part dimensions, so PartXDim 12 and PartYDim
                                // 8 give seal ring sizes 12 and 8, even if SealRingSizeY was
                                // nonzero.
                                if (_schedule.VisSched.SealRingSizeX == 0)
                                {
                                    _schedule.VisSched.SealRingSizeX = _schedule.VisSched.PartXDim;
                                    _schedule.VisSched.SealRingSizeY = _schedule.VisSched.PartYDim;
                                }
                                // The vision insert's return value is not checked, so the zip copy
                                // below runs whether or not it succeeded.
                                _database.InsertDataForVisionhTable(_schedule.VisSched, out sErrMsgAry[0]);
                                // Vision data is a zip named after the schedule under
                                // Data\VisionData in the application's startup folder, for example
                                // Data\VisionData\Lid42.zip for a copy named Lid42.
                                FileInfo fInfo =
                                    new FileInfo(Application.StartupPath + "\\Data\\VisionData\\" + selectedScheduleName + ".zip");
                                
                                // A source without a zip is skipped. CopyTo with true overwrites
                                // an existing zip under the new name, and an I/O failure here
                                // throws out of this method.
                                if (fInfo.Exists)
                                    fInfo.CopyTo(
                                        Application.StartupPath + "\\Data\\VisionData\\" + sScheduleName2 + ".zip",
                                        true);
                            }
                        }
                    }
                    else
                        MessageBox.Show(sErrMsgAry[0],
                            "ADD SCHEDULE ERROR",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    // Runs whether or not the copy succeeded, so _schedule again carries the
                    // source schedule's names. Both pick array name properties get the source pick
                    // name, which may be the one found through the place array record. Other
                    // fields filled during the copy were read from the source schedule and stay as
                    // loaded.
                    _schedule.ScheduleName = selectedScheduleName;
                    _schedule.PlaceArrayName = sPlaceArrayNameOfSchedule;
                    _schedule.PickArrayNameOfPickArray = sPickArrayNameOfSchedule;
                    _schedule.PickArrayName = sPickArrayNameOfSchedule;
                }
            }
        }
        #endregion
        #region UPDATE WELD SPECIFICATION X PASS & Y PASS
        /// <summary>
        /// Copies the ckbEnable state into WeldEnable of one _weldCycle entry. The Xindex entry is
        /// used when CobAxis shows exactly "First Pass", and the Yindex entry for any other text.
        /// Only the in-memory entry changes, and nothing is written to the database here. Other
        /// checkbox names and non-CheckBox senders are ignored.
        /// </summary>
        public void UpdateWeldEnabled(object sender, object formObject)
        {
            if (sender.GetType().Name.Equals("CheckBox"))
            {
                switch (((CheckBox)sender).Name)
                {
                    case "ckbEnable":
                        // The two branches together assign the checkbox's current state, true or
                        // false, and both pick the entry the same way.
                        if (((CheckBox)sender).Checked.Equals(true))
                        {
                            if (ISchedUtil.CobAxis.Text.Equals("First Pass"))
                                _weldCycle[Xindex].WeldEnable = true;
                            else
                                _weldCycle[Yindex].WeldEnable = true;
                        }
                        else
                        {
                            if (ISchedUtil.CobAxis.Text.Equals("First Pass"))
                                _weldCycle[Xindex].WeldEnable = false;
                            else
                                _weldCycle[Yindex].WeldEnable = false;
                        }
                        break;
                }
            }

        }
        /// <summary>
        /// Same pattern as UpdateWeldEnabled, but for ckbPowerEnabled, writing PowerEnabled on the
        /// Xindex or Yindex entry.
        /// </summary>
        public void UpdatePowerEnabled(object sender, object formObject)
        {
            if (sender.GetType().Name.Equals("CheckBox"))
            {
                switch (((CheckBox)sender).Name)
                {
                    case "ckbPowerEnabled":
                        if (((CheckBox)sender).Checked.Equals(true))
                        {
                            if (ISchedUtil.CobAxis.Text.Equals("First Pass"))
                                _weldCycle[Xindex].PowerEnabled = true;
                            else
                                _weldCycle[Yindex].PowerEnabled = true;
                        }
                        else
                        {
                            if (ISchedUtil.CobAxis.Text.Equals("First Pass"))
                                _weldCycle[Xindex].PowerEnabled = false;
                            else
                                _weldCycle[Yindex].PowerEnabled = false;
                        }
                        break;
                }
            }

        }
        /// <summary>
        /// Sets WeldPath of the selected pass's _weldCycle entry to "F", "R" or "S" for rbnFront,
        /// rbnRear and rbnShortest. Only a button that is now checked writes. When the group
        /// switches, the button losing its check leaves the value alone and the newly checked one
        /// sets it.
        /// </summary>
        public void UpdateWeldPath(object sender, object formObject)
        {
            if (sender.GetType().Name.Equals("RadioButton"))
            {
                switch (((RadioButton)sender).Name)
                {
                    case "rbnFront":
                        if (((RadioButton)sender).Checked.Equals(true))
                        {
                            // The pass is chosen from CobAxis.Text here, while the schedule copy
                            // reads SelectedItem. Both compare against the exact string "First
                            // Pass", including case and spacing.
                            if (ISchedUtil.CobAxis.Text.Equals("First Pass"))
                                _weldCycle[Xindex].WeldPath = "F";
                            else
                                _weldCycle[Yindex].WeldPath = "F";
                        }
                        break;
                    case "rbnRear":
                        if (((RadioButton)sender).Checked.Equals(true))
                        {
                            if (ISchedUtil.CobAxis.Text.Equals("First Pass"))
                                _weldCycle[Xindex].WeldPath = "R";
                            else
                                _weldCycle[Yindex].WeldPath = "R";
                        }
                        break;
                    case "rbnShortest":
                        if (((RadioButton)sender).Checked.Equals(true))
                        {
                            if (ISchedUtil.CobAxis.Text.Equals("First Pass"))
                                _weldCycle[Xindex].WeldPath = "S";
                            else
                                _weldCycle[Yindex].WeldPath = "S";
                        }
                        break;
                }
            }

        }
        #endregion
    }
}
