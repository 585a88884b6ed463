using System;
using System.Windows.Forms;
using Cognex.VisionPro.Display;
using Cognex.VisionPro;
using System.Drawing;                                                                  // For Point structure

using Cognex.VisionPro.CalibFix;

namespace SelreFen
{
    public partial class VisionCalibration : Form
    {

        #region Settings - Calibration

        /// <summary>
        /// Stores the typed calibration value only when the whole text parses as an integer, so
        /// partial or empty input leaves the stored value unchanged.
        /// </summary>
        private void txtCalibCFR_TextChanged(object sender, EventArgs e)
        {
            int calibCFR;
            if (!int.TryParse(txtCalibCFR.Text, out calibCFR))
                return;
            TmpVisCal.CalibCFR = calibCFR;
            // Runs only after a successful parse, so the change is flagged only when a value was
            // actually stored.
            SetCalChange();
        }

        //Setup displays to match fixture setup for left hand / right hand load (all displays are 90 degrees off)
        //Image and calibration display will match whether its X or Y axis is pointed lateral or vertical. 
        //Regardless of camera orientation, we always want the solution to be illustrated where Left to right is X positive and zero is on the left side of the screen
        //and the Y axis is positive for upward displacement in the image.

        private void cdCalibToolDisplay_RecordChange(object sender, EventArgs e)
        {
            // Labels depend on which record is shown, so they are recomputed every time the
            // selected record changes.
            UpdateAxesLabelsBasedOnCamOrientation();
        }



    
        private void UpdateAxesLabelsBasedOnCamOrientation()
        {
            // The raw and output images keep the camera's own axes, while other records use the
            // fixture frame, so the mapping below is inverted between the two branches.
            if (cdCalibToolDisplay.SelectedRecordKey == "Current.InputImage" || cdCalibToolDisplay.SelectedRecordKey == "LastRun.OutputImage")
            {
                // Orientations 1 and 3 are treated as rotated 90 degrees, which swaps which size
                // field is X and which is Y.
                if (TmpVisCal.CamOrientation == 1 || TmpVisCal.CamOrientation == 3)
                {
                    label30.Text = "Calibrator Size Y";
                    label31.Text = "X";
                }
                else
                {
                    label30.Text = "Calibrator Size X";
                    label31.Text = "Y";
                }
            }
            else
            {
                if (TmpVisCal.CamOrientation == 1 || TmpVisCal.CamOrientation == 3)
                {
                    label30.Text = "Calibrator Size X";
                    label31.Text = "Y";
                }
                else
                {
                    label30.Text = "Calibrator Size Y";
                    label31.Text = "X";
                }
            }
        }
        #endregion //Settings - Calibration

    }
}
