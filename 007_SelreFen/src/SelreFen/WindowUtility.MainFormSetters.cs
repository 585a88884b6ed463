/*
 * Pushes main-form state into UI controls: the current part's row and column become 1-based label
 * text, force-calibration controls get enabled or checked, the first tab gets selected, and the
 * start button's tag and value get reset. All of these read or write through IWinutil,
 * _forceCalibration and CurPart.
 */
using System;
using System.Windows.Forms;

namespace SelreFen
{
    public partial class WindowUtility
    {
        public enum RunMode
        {
            AUTO,
            MANUAL,
            STEP
        }
        private delegate void __DisabledButton();
        private delegate void __EnabledButton();
        private delegate void setCustomControlEnableDelegate(bool bEnable);

        /// <summary>
        /// Adds 1 to the zero-based Row, so row 0 displays as "1". CurPart is cast through uint to
        /// int to index Parts.
        /// </summary>
        private void UpdateLabelRow()
        {
            IWinutil.LabelRowMain.Text =
            Convert.ToString(
                IWinutil.CurrentSchedule.Parts[
                (int)(uint)CurPart].Row + 1);
        }

        /// <summary>
        /// Column counterpart of UpdateLabelRow: Col 4 displays as "5".
        /// </summary>
        private void UpdateLabelCol()
        {
            IWinutil.LabelColumnMain.Text =
            Convert.ToString(
                IWinutil.CurrentSchedule.Parts[
                (int)(uint)CurPart].Col + 1);
        }

        private void txtForceTimerEnableOn()
        {
            _forceCalibration.ForceTimer.Enabled = true;
        }

        private void checkBoxForceCheckEnableOn()
        {
            _forceCalibration.ForceCheck.Enabled = true;
        }

        private void checkBoxForceCheckOn()
        {
            _forceCalibration.ForceCheck.Checked = true;
        }

        private void TabcontrolMain()
        {
            IWinutil.TabcontrolMain.SelectedIndex = 0;
        }

        private void SetButtonStatus()
        {
            ((Control)IWinutil.StartButton).Tag = 0;
        }

        /// <summary>
        /// The cast throws InvalidCastException unless StartButton is a National Instruments
        /// Boolean control.
        /// </summary>
        private void ResetStartButtonValue()
        {
            ((NationalInstruments.UI.WindowsForms.Boolean)IWinutil.StartButton).Value = false;
        }
    }
}
