/*
 * Calibration form for a camera: the operator picks a camera orientation, calibrator size, unit
 * and calibration type, tunes an X and a Y caliper, grabs an image and runs a three-point
 * N-point-to-N-point calibration. Load takes the setup, calibration and preference objects from
 * the vision manager into the Tmp fields, fills the controls scaled by fconv, builds both calipers
 * and binds the display. Edits raise change flags through SetCalChange, SetVisSetupChange or
 * SetPrefChange. Calibration edits clear CalCornersFound, which Calibrate requires for calibration
 * types 0 and 1. Calibrate checks the RMS error and aspect ratio, then writes the computed results
 * to the text boxes.
 */
using Cognex.VisionPro;
using Cognex.VisionPro.CalibFix;
using Cognex.VisionPro.Caliper;
using Cognex.VisionPro.Display;
using Cognex.VisionPro.PMAlign;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cognex.VisionPro.ImageFile;

namespace SelreFen
{
  public partial class VisionCalibration : Form
  {
    /// <summary>
    /// Shared handler for the four orientation buttons. It stores 0 to 3 in CamOrientation, which
    /// Calibrate later uses to order the image points for type 2 and passes to GetCurVisSetup. The
    /// chosen button gets the InfoText background and the other three get Control, so only one
    /// button looks selected.
    /// </summary>
    private void cmdCamOrientation_Click(object sender, EventArgs e)
    {
      // Dispatches on the button's Name rather than the instance, so a sender with an unlisted
      // name changes nothing.
      switch (((Button)sender).Name)
      {
        case "cmdOrientation0":
          TmpVisCal.CamOrientation = 0;
          this.cmdOrientation0.BackColor = SystemColors.InfoText;
          this.cmdOrientation1.BackColor = SystemColors.Control;
          this.cmdOrientation2.BackColor = SystemColors.Control;
          this.cmdOrientation3.BackColor = SystemColors.Control;
          break;
        case "cmdOrientation1":
          TmpVisCal.CamOrientation = 1;
          this.cmdOrientation0.BackColor = SystemColors.Control;
          this.cmdOrientation1.BackColor = SystemColors.InfoText;
          this.cmdOrientation2.BackColor = SystemColors.Control;
          this.cmdOrientation3.BackColor = SystemColors.Control;
          break;
        case "cmdOrientation2":
          TmpVisCal.CamOrientation = 2;
          this.cmdOrientation0.BackColor = SystemColors.Control;
          this.cmdOrientation1.BackColor = SystemColors.Control;
          this.cmdOrientation2.BackColor = SystemColors.InfoText;
          this.cmdOrientation3.BackColor = SystemColors.Control;
          break;
        case "cmdOrientation3":
          TmpVisCal.CamOrientation = 3;
          this.cmdOrientation0.BackColor = SystemColors.Control;
          this.cmdOrientation1.BackColor = SystemColors.Control;
          this.cmdOrientation2.BackColor = SystemColors.Control;
          this.cmdOrientation3.BackColor = SystemColors.InfoText;
          break;
      }
    }

    /// <summary>
    /// Sets the leading edge polarity on the current caliper, then reruns it. Any change makes
    /// found corners stale.
    /// </summary>
    private void CogEdge0Polarity_CheckedChanged(object sender, EventArgs e)
    {
      // The three radio buttons map in order to DarkToLight, LightToDark and DontCare for the
      // leading edge of whichever caliper CurCaliper holds.
      switch (((RadioButton)sender).Name)
      {
        case "CogEdge0Polarity0":
          ((CogCaliperTool) CurCaliper).RunParams.Edge0Polarity = CogCaliperPolarityConstants.DarkToLight;
          break;
        case "CogEdge0Polarity1":
          ((CogCaliperTool) CurCaliper).RunParams.Edge0Polarity = CogCaliperPolarityConstants.LightToDark;
          break;
        case "CogEdge0Polarity2":
          ((CogCaliperTool) CurCaliper).RunParams.Edge0Polarity = CogCaliperPolarityConstants.DontCare;
          break;
      }
      ((CogCaliperTool) CurCaliper).Run();
      this.CalCornersFound = false;
    }

    /// <summary>
    /// Sets the trailing edge polarity on the current caliper. Corners must be found again
    /// afterwards.
    /// </summary>
    private void CogEdge1Polarity_CheckedChanged(object sender, EventArgs e)
    {
      // Same mapping as the leading-edge handler, applied to Edge1Polarity of the current caliper.
      switch (((RadioButton)sender).Name)
      {
        case "CogEdge1Polarity0":
          ((CogCaliperTool) CurCaliper).RunParams.Edge1Polarity = CogCaliperPolarityConstants.DarkToLight;
          break;
        case "CogEdge1Polarity1":
          ((CogCaliperTool) CurCaliper).RunParams.Edge1Polarity = CogCaliperPolarityConstants.LightToDark;
          break;
        case "CogEdge1Polarity2":
          ((CogCaliperTool) CurCaliper).RunParams.Edge1Polarity = CogCaliperPolarityConstants.DontCare;
          break;
      }
      ((CogCaliperTool) CurCaliper).Run();
      this.CalCornersFound = false;
    }

    /// <summary>
    /// Keeps the calibrator's X size in step with the text box. The edited value drives the nominal
    /// calibration points in Calibrate.
    /// </summary>
    private void txtCalibratorX_TextChanged(object sender, EventArgs e)
    {
      double dCalibX;
      // bLoading is true while Load fills the box with CalibX * fconv, so that fill neither flags
      // a calibration change nor clears found corners.
      if (!this.bLoading)
      {
        // Empty or non-numeric text, as while the box is retyped, leaves the stored value as it
        // is. The value is stored in internal units through rconv.
        if (!double.TryParse(this.txtCalibratorX.Text, out dCalibX))
          return;
        // For example, if rconv were 2, typing 1.5 would store 3.0. SetCalChange then marks the
        // corners stale.
        this.TmpVisCal.CalibX = dCalibX * this.rconv;
        this.SetCalChange();
      }
    }

    /// <summary>
    /// Y counterpart of txtCalibratorX_TextChanged: unparsable text is ignored, and a valid value
    /// is scaled by rconv into CalibY.
    /// </summary>
    private void txtCalibratorY_TextChanged(object sender, EventArgs e)
    {
      double dCalibY;
      if (!this.bLoading)
      {
        if (!double.TryParse(this.txtCalibratorY.Text, out dCalibY))
          return;
        this.TmpVisCal.CalibY = dCalibY * this.rconv;
        this.SetCalChange();
      }
    }

    /// <summary>
    /// Reads rbnCalibratorUOM0 instead of the sender, so the stored flag is the same whichever
    /// button of the pair raised the event.
    /// </summary>
    private void rbnCalibratorUOM_CheckedChanged(object sender, EventArgs e)
    {
      if (this.rbnCalibratorUOM0.Checked.Equals(true))
        this.TmpVisCal.UOM = true;
      else
        this.TmpVisCal.UOM = false;
      this.SetCalChange();
    }

    /// <summary>
    /// Maps the three calibrator options to CalibType 0, 1 or 2. If none is checked, CalibType
    /// keeps its old value but a change is still flagged. Type 2 is the mode that Calibrate lets
    /// run without found corners.
    /// </summary>
    private void optCalibrator_CheckedChanged(object sender, EventArgs e)
    {
      if (this.optCalibrator0.Checked.Equals(true))
        this.TmpVisCal.CalibType = 0;
      else if (this.optCalibrator1.Checked.Equals(true))
        this.TmpVisCal.CalibType = 1;
      else if (this.optCalibrator2.Checked.Equals(true))
        this.TmpVisCal.CalibType = 2;
      this.SetCalChange();
    }

    /// <summary>
    /// Grabs one frame and makes it the shared current image. The calibration tool's input and
    /// calibration images and both calipers' inputs then all refer to that same frame.
    /// </summary>
    private void cmdGetImage_Click(object sender, EventArgs e)
    {
      try
      {
        // Without an acquisition tool there is nothing to grab, so the handler returns quietly.
        if (this._utility.VisionMgr.VisTools.CogAcqFifoTool1 == null)
          return;
        this._utility.VisionMgr.VisTools.CogAcqFifoTool1.Run();
        // The cast requires an 8-bit grey output. Any other image type throws and ends up in the
        // message box below.
        this._utility.VisionMgr.VisTools.CurrentImage = (CogImage8Grey) this._utility.VisionMgr.VisTools.CogAcqFifoTool1.OutputImage;
        this._utility.VisionMgr.VisTools.CogCalibNPointToNPointTool1.InputImage = (ICogImage) null;
        this._utility.VisionMgr.VisTools.CogCalibNPointToNPointTool1.InputImage = (ICogImage) this._utility.VisionMgr.VisTools.CurrentImage;
        this._utility.VisionMgr.VisTools.CogCalibNPointToNPointTool1.CalibrationImage = (ICogImage) null;
        this._utility.VisionMgr.VisTools.CogCalibNPointToNPointTool1.CalibrationImage = (ICogImage) this._utility.VisionMgr.VisTools.CurrentImage;
        this.XCaliper.InputImage = (CogImage8Grey) null;
        this.XCaliper.InputImage = this._utility.VisionMgr.VisTools.CurrentImage;
        this.YCaliper.InputImage = (CogImage8Grey) null;
        this.YCaliper.InputImage = this._utility.VisionMgr.VisTools.CurrentImage;
        this.cdCalibToolDisplay.Display.Image = (ICogImage) this._utility.VisionMgr.VisTools.CurrentImage;
        // Shows the input image of whichever tool the display is currently bound to.
        this.cdCalibToolDisplay.SelectedRecordKey = "Current.InputImage";
      }
      catch (Exception ex)
      {
        int num = (int) MessageBox.Show(ex.Message);
      }
    }

    /// <summary>
    /// Builds a three-point correspondence between nominal calibrator corners and image positions,
    /// calibrates the tool, and then validates and publishes the result. Image points come from the
    /// found corner intersections for types 0 and 1, or from the caliper widths around the image
    /// centre for type 2. Any exception, including a caliper with no result, is reported in one
    /// message box.
    /// </summary>
    private void Calibrate()
    {
      double num1 = 0.0;
      double num2 = 0.0;
      double num3 = 0.0;
      double num4 = 0.0;
      string str = string.Empty;
      try
      {
        // Types 0 and 1 need corners found after the last calibration edit. Otherwise the user is
        // sent back to the Find Corners step by swapping which button is visible.
        if (this.TmpVisCal.CalibType != 2 && !this.CalCornersFound)
        {
          int num5 = (int) MessageBox.Show("You must find corners before calibrating!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          this.btnFindCorners.Visible = true;
          this.btnCalibrate.Visible = false;
        }
        else
        {
          // All degrees of freedom are solved from exactly three point pairs. The loop below fills
          // indices 0 to 2 only.
          this.CalTool.Calibration.DOFsToCompute = CogNPointToNPointDOFConstants.All;
          this.CalTool.Calibration.NumPoints = 3;
          // Half sizes place the calibrator centre at the origin. With CalibX 20 and CalibY 10 the
          // nominal points are (-10, 5), (10, 5) and (-10, -5).
          num1 = this.TmpVisCal.CalibX / 2.0;
          num2 = this.TmpVisCal.CalibY / 2.0;
          this.TmpVisSU.CalPoints[0, 0] = -num1;
          this.TmpVisSU.CalPoints[0, 1] = num2;
          this.TmpVisSU.CalPoints[1, 0] = num1;
          this.TmpVisSU.CalPoints[1, 1] = num2;
          this.TmpVisSU.CalPoints[2, 0] = -num1;
          this.TmpVisSU.CalPoints[2, 1] = -num2;
          // Corner intersections must be stored in the same order as the nominal points, because
          // index i of one set is paired with index i of the other.
          if (this.TmpVisCal.CalibType != 2)
          {
            this.TmpVisSU.CalMapPoints[0, 0] = this._arrCornerIntersect[0].X;
            this.TmpVisSU.CalMapPoints[0, 1] = this._arrCornerIntersect[0].Y;
            this.TmpVisSU.CalMapPoints[1, 0] = this._arrCornerIntersect[1].X;
            this.TmpVisSU.CalMapPoints[1, 1] = this._arrCornerIntersect[1].Y;
            this.TmpVisSU.CalMapPoints[2, 0] = this._arrCornerIntersect[2].X;
            this.TmpVisSU.CalMapPoints[2, 1] = this._arrCornerIntersect[2].Y;
          }
          else
          {
            // Integer division happens before the cast. A 1280 x 960 image gives a centre of (640,
            // 480), and an odd width of 1279 gives 639.
            num3 = (double) (this._utility.VisionMgr.VisTools.CogAcqFifoTool1.OutputImage.Width / 2);
            num4 = (double) (this._utility.VisionMgr.VisTools.CogAcqFifoTool1.OutputImage.Height / 2);
            // The x offset always uses the X caliper width and the y offset always uses the Y
            // caliper width. Only the signs follow the orientation. Going from case 0 to 1, 1 to 2
            // or 2 to 3, each point's offset (dx, dy) becomes (dy, -dx), a quarter turn.
            switch (this.TmpVisCal.CamOrientation)
            {
              case 0:
                // Orientation 0 with X width 400, Y width 300 and centre (640, 480) yields (440,
                // 330), (840, 330) and (440, 630).
                this.TmpVisSU.CalMapPoints[0, 0] = num3 - this.XCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[0, 1] = num4 - this.YCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[1, 0] = num3 + this.XCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[1, 1] = num4 - this.YCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[2, 0] = num3 - this.XCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[2, 1] = num4 + this.YCaliper.Results[0].Width / 2.0;
                break;
              case 1:
                this.TmpVisSU.CalMapPoints[0, 0] = num3 - this.XCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[0, 1] = num4 + this.YCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[1, 0] = num3 - this.XCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[1, 1] = num4 - this.YCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[2, 0] = num3 + this.XCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[2, 1] = num4 + this.YCaliper.Results[0].Width / 2.0;
                break;
              case 2:
                this.TmpVisSU.CalMapPoints[0, 0] = num3 + this.XCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[0, 1] = num4 + this.YCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[1, 0] = num3 - this.XCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[1, 1] = num4 + this.YCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[2, 0] = num3 + this.XCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[2, 1] = num4 - this.YCaliper.Results[0].Width / 2.0;
                break;
              case 3:
                this.TmpVisSU.CalMapPoints[0, 0] = num3 + this.XCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[0, 1] = num4 - this.YCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[1, 0] = num3 + this.XCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[1, 1] = num4 + this.YCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[2, 0] = num3 - this.XCaliper.Results[0].Width / 2.0;
                this.TmpVisSU.CalMapPoints[2, 1] = num4 - this.YCaliper.Results[0].Width / 2.0;
                break;
            }
          }
          int numPoints = this.CalTool.Calibration.NumPoints;
          // Each index pairs a nominal calibrator point, set as raw calibrated, with its image
          // pixel position, set as uncalibrated.
          for (int index = 0; index <= 2; ++index)
          {
            this.CalTool.Calibration.SetRawCalibratedPoint(index, this.TmpVisSU.CalPoints[index, 0], this.TmpVisSU.CalPoints[index, 1]);
            this.CalTool.Calibration.SetUncalibratedPoint(index, this.TmpVisSU.CalMapPoints[index, 0], this.TmpVisSU.CalMapPoints[index, 1]);
          }
          // Type 0 keeps the calibrator centre as origin with no rotation. Type 1 shifts the
          // origin and rotation by CalibCFX, CalibCFY and CalibCFR in calibrated space. Type 2
          // puts the origin at the image's integer centre pixel and shows the camera-centre group.
          switch (this.TmpVisCal.CalibType)
          {
            case 0:
              this.CalTool.Calibration.CalibratedOriginSpace = CogCalibNPointAdjustmentSpaceConstants.RawCalibrated;
              this.CalTool.Calibration.CalibratedXAxisRotationSpace = CogCalibNPointAdjustmentSpaceConstants.RawCalibrated;
              this.CalTool.Calibration.CalibratedOriginX = 0.0;
              this.CalTool.Calibration.CalibratedOriginY = 0.0;
              this.CalTool.Calibration.CalibratedXAxisRotation = 0.0;
              break;
            case 1:
              this.CalTool.Calibration.CalibratedOriginSpace = CogCalibNPointAdjustmentSpaceConstants.RawCalibrated;
              this.CalTool.Calibration.CalibratedXAxisRotationSpace = CogCalibNPointAdjustmentSpaceConstants.RawCalibrated;
              this.CalTool.Calibration.CalibratedOriginX = this.TmpVisCal.CalibCFX;
              this.CalTool.Calibration.CalibratedOriginY = this.TmpVisCal.CalibCFY;
              this.CalTool.Calibration.CalibratedXAxisRotation = this.TmpVisCal.CalibCFR;
              break;
            case 2:
              this.CalTool.Calibration.CalibratedOriginSpace = CogCalibNPointAdjustmentSpaceConstants.Uncalibrated;
              this.CalTool.Calibration.CalibratedXAxisRotationSpace = CogCalibNPointAdjustmentSpaceConstants.RawCalibrated;
              this.CalTool.Calibration.CalibratedOriginX = (double) (this.CalTool.InputImage.Width / 2);
              this.CalTool.Calibration.CalibratedOriginY = (double) (this.CalTool.InputImage.Height / 2);
              this.CalTool.Calibration.CalibratedXAxisRotation = 0.0;
              this.grpbCalibCamCenter.Visible = true;
              break;
          }
          this.CalTool.Calibration.Calibrate();
          if (this.CalTool.Calibration.Calibrated)
          {
            // The 0.04 limit applies to the RMS residual of the three point pairs. A failed fit
            // clears CalCornersFound, so corners must be found again before retrying.
            if (this.CalTool.Calibration.ComputedRMSError > 0.04)
            {
              // The leading # characters drop a zero integer part, so 0.0523 displays as .052.
              str = this.CalTool.Calibration.ComputedRMSError.ToString("####.000");
              int num5 = (int) MessageBox.Show("Large RMS error - " + str + "\r\nCalibration points do not match Calibrator", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              this.CalCornersFound = false;
            }
            else
            {
              // Runs the calibrated tool on its input and grabs a fresh frame, then shows the
              // calibration image record.
              this.CalTool.Run();
              this._utility.VisionMgr.VisTools.CogAcqFifoTool1.Run();
              this.cdCalibToolDisplay.SelectedRecordKey = "Current.CalibrationImage";
              // The result fields are filled only when GetCurVisSetup returns false. It receives
              // the Tmp setup object and the chosen orientation.
              if (!this._utility.VisionMgr.GetCurVisSetup(this.TmpVisSU, this.TmpVisCal.CamOrientation))
              {
                // FOV values are multiplied by fconv, while the image scale below is divided by
                // it. Rotation and skew are shown in degrees.
                this.txtCalFov0.Text = string.Format(this.UOMFmt, (object) (this.TmpVisSU.XFov * this.fconv));
                this.txtCalFov1.Text = string.Format(this.UOMFmt, (object) (this.TmpVisSU.YFov * this.fconv));
                this.txtCalOffset0.Text = this.TmpVisSU.OriginX.ToString("#.000");
                this.txtCalOffset1.Text = this.TmpVisSU.OriginY.ToString("#.000");
                this.txtCalRot.Text = this.TmpVisSU.CalRot.ToString("###.000 Deg.");
                this.txtCalScale.Text = string.Format(this.UOMFmt, (object) (this.TmpVisSU.ImageScale / this.fconv));
                this.txtCalSkew.Text = this.TmpVisSU.Skew.ToString("###.000 Deg.");
                this.txtCalAspect.Text = this.TmpVisSU.Aspect.ToString("##.000");
                // The aspect ratio must lie within 0.9 percent of 1. A value of 1.012 raises the
                // warning, but the results stay on screen and the setup is still flagged as
                // changed.
                if ((double) this.TmpVisSU.Aspect < 0.991 || (double) this.TmpVisSU.Aspect > 1.009)
                {
                  str = this.TmpVisSU.Aspect.ToString("##.000");
                  int num5 = (int) MessageBox.Show("Large Aspect error - " + str + "\r\nCalibration Aspect ratio (X/Y) does not match Calibrator Aspect Ratio! ", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                this.SetVisSetupChange();
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        int num5 = (int) MessageBox.Show("Error setting Calibration tool! " + ex.Message);
      }
    }

    /// <summary>
    /// Fills every control from the vision manager's setup, calibration and preference objects. The
    /// two calipers are built with fixed search regions, and the form opens on the current tab
    /// step. bLoading stays true for the whole fill so that guarded text handlers ignore it.
    /// </summary>
    private void VisionCalibration_Load(object sender, EventArgs e)
    {
      this.TmpVisSU = this._utility.VisionMgr.VisSetup;
      this.TmpVisCal = this._utility.VisionMgr.VisCal;
      this.TmpVisPrf = this._utility.VisionMgr.VisPrefs;
      this.UOM = this.TmpVisCal.UOM;
      this.fconv = this._utility.fconv;
      this.rconv = this._utility.rconv;
      this.bLoading = true;
      // Four decimals are shown when UOM is true and three otherwise. UOMFmt is reused by
      // Calibrate for the FOV and scale boxes.
      if (this.UOM)
        this.UOMFmt = "{0:0.0000}";
      else
        this.UOMFmt = "{0:0.000}";
      if (this._utility.VisionMgr.VisTools.CogAcqFifoTool1 != null)
        this.CurImageSrc = this._utility.VisionMgr.VisTools.CogAcqFifoTool1;
      // The designer maxima are scaled before any Value is assigned below, because a NumericUpDown
      // throws when Value exceeds Maximum.
      this.nudPartTol.Maximum = Convert.ToDecimal((double) this.nudPartTol.Maximum * this.fconv);
      this.nudNestAllowance.Maximum = Convert.ToDecimal((double) this.nudNestAllowance.Maximum * this.fconv);
      this.nudSealRingReveal.Maximum = Convert.ToDecimal((double) this.nudSealRingReveal.Maximum * this.fconv);
      this.nudLidPlaceMax.Maximum = Convert.ToDecimal((double) this.nudLidPlaceMax.Maximum * this.fconv);
      this.nudLidHOff.Maximum = Convert.ToDecimal((double) this.nudLidHOff.Maximum * this.fconv);
      // The fill fraction is shown as a percentage, so 0.85 becomes 85.
      this.nudCornerImageFill.Value = Convert.ToDecimal(this.TmpVisPrf.PartImageFillPcnt * 100.0);
      this.nudCaliperWidth.Value = Convert.ToDecimal(this.TmpVisPrf.CaliperProjectionPixels);
      this.nudPartTol.Value = Convert.ToDecimal(this.TmpVisPrf.PartTol * this.fconv);
      this.nudNestAllowance.Value = Convert.ToDecimal(this.TmpVisPrf.NestTol * this.fconv);
      this.nudRotRange.Value = Convert.ToDecimal(this.TmpVisPrf.RotTol);
      this.nudSealRingReveal.Value = Convert.ToDecimal(this.TmpVisPrf.DfltSealRingReveal * this.fconv);
      this.nudLidPlaceMax.Value = Convert.ToDecimal(this.TmpVisPrf.LidPlaceMax * this.fconv);
      this.nudLidHOff.Value = Convert.ToDecimal(this.TmpVisPrf.LidHeightOff * this.fconv);
      // Only the matching button is highlighted. An orientation outside 0 to 3 leaves none
      // highlighted.
      switch (this.TmpVisCal.CamOrientation)
      {
        case 0:
          this.cmdOrientation0.BackColor = SystemColors.InfoText;
          break;
        case 1:
          this.cmdOrientation1.BackColor = SystemColors.InfoText;
          break;
        case 2:
          this.cmdOrientation2.BackColor = SystemColors.InfoText;
          break;
        case 3:
          this.cmdOrientation3.BackColor = SystemColors.InfoText;
          break;
      }
      this.ckbFixedCalibration.Checked = this.TmpVisCal.FixedCalibrator;
      this.nudCalLocX.Value = Convert.ToDecimal(this.TmpVisCal.FixedCalLocX * this.fconv);
      this.nudCalLocY.Value = Convert.ToDecimal(this.TmpVisCal.FixedCalLocY * this.fconv);
      this.txtCalibratorX.Text = Convert.ToString(this.TmpVisCal.CalibX * this.fconv);
      this.txtCalibratorY.Text = Convert.ToString(this.TmpVisCal.CalibY * this.fconv);
      if (this.UOM)
        this.rbnCalibratorUOM0.Checked = true;
      else
        this.rbnCalibratorUOM1.Checked = true;
      // The unit is shown but locked, so it cannot be changed on this form.
      this.rbnCalibratorUOM0.Enabled = false;
      this.rbnCalibratorUOM1.Enabled = false;
      this.txtCalibCFR.Text = this.TmpVisCal.CalibCFR.ToString();
      this.txtCalibCFX.Text = Convert.ToString(this.TmpVisCal.CalibCFX * this.fconv);
      this.txtCalibCFY.Text = Convert.ToString(this.TmpVisCal.CalibCFY * this.fconv);
      switch (this.TmpVisCal.CalibType)
      {
        case 0:
          this.optCalibrator0.Checked = true;
          break;
        case 1:
          this.optCalibrator1.Checked = true;
          break;
        case 2:
          this.optCalibrator2.Checked = true;
          break;
      }
      // The X caliper looks for one edge pair, dark-to-light then light-to-dark, with an expected
      // spacing of 500 pixels (edges at -250 and +250). Its region runs 525 pixels along x from
      // (377.5, 470) and is 84 pixels tall. Calibrate uses its first result's Width as the
      // calibrator's pixel span in x.
      this.XCaliper = new CogCaliperTool();
      this.XCaliper.RunParams.ContrastThreshold = 75.0;
      this.XCaliper.RunParams.EdgeMode = CogCaliperEdgeModeConstants.Pair;
      this.XCaliper.RunParams.Edge0Polarity = CogCaliperPolarityConstants.DarkToLight;
      this.XCaliper.RunParams.Edge1Polarity = CogCaliperPolarityConstants.LightToDark;
      this.XCaliper.RunParams.FilterHalfSizeInPixels = 1;
      this.XCaliper.RunParams.MaxResults = 1;
      this.XCaliper.RunParams.Edge0Position = -250.0;
      this.XCaliper.RunParams.Edge1Position = 250.0;
      this.XCaliper.Region.SetOriginCornerXCornerY(377.5, 470.0, 902.5, 470.0, 377.5, 554.0);
      // Same pair settings as the X caliper. The region from (690, 249.5) runs 525 pixels along y
      // to (690, 774.5) and is 100 pixels wide, so its width result measures the calibrator's
      // pixel span in y.
      this.YCaliper = new CogCaliperTool();
      this.YCaliper.RunParams.ContrastThreshold = 75.0;
      this.YCaliper.RunParams.EdgeMode = CogCaliperEdgeModeConstants.Pair;
      this.YCaliper.RunParams.Edge0Polarity = CogCaliperPolarityConstants.DarkToLight;
      this.YCaliper.RunParams.Edge1Polarity = CogCaliperPolarityConstants.LightToDark;
      this.YCaliper.RunParams.FilterHalfSizeInPixels = 1;
      this.YCaliper.Region.Rotation = CogMisc.DegToRad(90.0);
      this.YCaliper.RunParams.MaxResults = 1;
      this.YCaliper.RunParams.Edge0Position = -250.0;
      this.YCaliper.RunParams.Edge1Position = 250.0;
      this.YCaliper.Region.SetOriginCornerXCornerY(690.0, 249.5, 690.0, 774.5, 590.0, 249.5);
      this.SetVisCalibrationTool();
      // Three points match the three index slots that Calibrate fills.
      this.CalTool.Calibration.NumPoints = 3;
      this.CurCaliper = this.YCaliper;
      this.optAxisSelect0.Checked = true;
      this.cdCalibToolDisplay.Tool = (ICogTool) this.CalTool;
      this.cdCalibToolDisplay.SelectedRecordKey = "Current.CalibrationImage";
      this.txtCalSetupDate.Text = this.TmpVisCal.CalDate.ToString();
      this.txtSetupBy.Text = this.TmpVisCal.Operator;
      this.txtLastCalibrated.Text = this.TmpVisSU.calDate.ToString();
      this.CogEdge0Polarity0.Enabled = true;
      this.CogEdge0Polarity1.Enabled = true;
      this.CogEdge0Polarity2.Enabled = true;
      this.CogEdge1Polarity0.Enabled = true;
      this.CogEdge1Polarity1.Enabled = true;
      this.CogEdge1Polarity2.Enabled = true;
      this.cogCaliperSetting.Enabled = true;
      this.cogCaliperThreshold.Enabled = true;
      this.cogEdgeFilter.Enabled = true;
      this.numCalOriginX.Enabled = true;
      this.numCalOriginY.Enabled = true;
      this.numCalOrgRot.Enabled = true;
      // Clears the preference flag once the controls hold the stored values, so Apply reflects
      // only later edits.
      this.VisPrefChange = false;
      this.bLoading = false;
      // Called directly with a null EventArgs after loading ends, so the form starts on the setup
      // step of the tab that is currently selected.
      this.tabControl2_SelectedIndexChanged((object) this.tabControl2, (EventArgs) null);
    }

    /// <summary>
    /// Rebinds the display, region editor, threshold editor and filter editor to whichever caliper
    /// CurCaliper holds. It then enables all records and runs the caliper, so the display shows
    /// fresh results for that axis.
    /// </summary>
    private void SetCurCaliper()
    {
      double d1 = 0.0;
      double num = 0.0;
      this.cdCalibToolDisplay.Tool = (ICogTool) this.CurCaliper;
      this.cdCalibToolDisplay.SelectedRecordKey = "Current.InputImage";
      this.CalAffineEdit.Subject = ((CogCaliperTool) this.CurCaliper).Region;
      this.cogCaliperThreshold.Subject = (object) ((CogCaliperTool) this.CurCaliper).RunParams;
      this.cogCaliperThreshold.Value = Convert.ToDecimal(((CogCaliperTool) this.CurCaliper).RunParams.ContrastThreshold);
      this.cogCaliperThreshold.Path = "ContrastThreshold";
      this.cogEdgeFilter.Subject = (object) ((CogCaliperTool) this.CurCaliper).RunParams;
      this.cogEdgeFilter.Value = Convert.ToDecimal(((CogCaliperTool) this.CurCaliper).RunParams.FilterHalfSizeInPixels);
      this.cogEdgeFilter.Path = "FilterHalfSizeInPixels";
      d1 = Math.Abs(((CogCaliperTool) this.CurCaliper).RunParams.Edge0Position);
      num = ((CogCaliperTool) this.CurCaliper).RunParams.Edge1Position;
      // The setting shows the full pair span, so edge positions of -250 and +250 give 500.
      this.cogCaliperSetting.Value = Convert.ToDecimal(d1 + num);
      ((CogCaliperTool) this.CurCaliper).CurrentRecordEnable = CogCaliperCurrentRecordConstants.All;
      ((CogCaliperTool) this.CurCaliper).LastRunRecordEnable = CogCaliperLastRunRecordConstants.All;
      ((CogCaliperTool) this.CurCaliper).LastRunRecordDiagEnable |= CogCaliperLastRunRecordDiagConstants.Intermediate;
      ((CogCaliperTool) this.CurCaliper).Run();
    }

    /// <summary>
    /// Marks the vision setup as changed and allows Apply. Calibrate calls it after successful
    /// results are written.
    /// </summary>
    private void SetVisSetupChange()
    {
      this.VisSetupChange = true;
      this.btnApply.Enabled = true;
    }

    /// <summary>
    /// Calibrator edits make found corners stale, so Calibrate refuses types 0 and 1 until corners
    /// are found again.
    /// </summary>
    private void SetCalChange()
    {
      this.VisCalChange = true;
      this.CalCornersFound = false;
    }

    /// <summary>
    /// Marks the preferences as changed and allows Apply.
    /// </summary>
    private void SetPrefChange()
    {
      this.VisPrefChange = true;
      this.btnApply.Enabled = true;
    }

    /// <summary>
    /// Prepares the image step: the display shows the acquisition tool's last output image if that
    /// tool exists, and the calibration date, operator and last-calibrated date are refreshed.
    /// </summary>
    private void SetUpStepOne()
    {
      try
      {
        if (this._utility.VisionMgr.VisTools.CogAcqFifoTool1 != null)
        {
          this.cdCalibToolDisplay.Tool = (ICogTool) this._utility.VisionMgr.VisTools.CogAcqFifoTool1;
          this.cdCalibToolDisplay.SelectedRecordKey = "LastRun.OutputImage";
        }
        this.txtCalSetupDate.Text = this.TmpVisCal.CalDate.ToString();
        this.txtSetupBy.Text = this.TmpVisCal.Operator;
        this.txtLastCalibrated.Text = this.TmpVisSU.calDate.ToString();
      }
      catch (Exception ex)
      {
        int num = (int) MessageBox.Show("Error setting tab controls!" + ex.Message);
      }
    }

    /// <summary>
    /// Prepares the caliper step by binding the editors to the current caliper. Any error is
    /// reported rather than thrown out of the tab change.
    /// </summary>
    private void SetUpStepTwo()
    {
      try
      {
        this.SetCurCaliper();
      }
      catch (Exception ex)
      {
        int num = (int) MessageBox.Show("Error setting tab controls!" + ex.Message);
      }
    }

    /// <summary>
    /// Prepares the calibrate step. The visible buttons follow the calibration type and whether
    /// corners were found, and the three origin editors are bound to the calibration's origin and
    /// rotation.
    /// </summary>
    private void SetUpStepThree()
    {
      try
      {
        // For types 0 and 1 the step shows either Find Corners or Calibrate, never both, depending
        // on CalCornersFound.
        if (this.TmpVisCal.CalibType != 2)
        {
          this.grpbCalibCamCenter.Visible = false;
          if (this.CalCornersFound)
          {
            this.btnFindCorners.Visible = false;
            this.btnCalibrate.Visible = true;
            this.grpbShowEdgeFound.Visible = true;
          }
          else
          {
            this.btnFindCorners.Visible = true;
            this.btnCalibrate.Visible = false;
            this.grpbShowEdgeFound.Visible = false;
          }
        }
        else
        {
          this.grpbCalibCamCenter.Visible = true;
          // For type 2 the origin is reset to the integer image centre, for example (640, 480) for
          // a 1280 x 960 image. Calibrate is offered directly.
          this.CalTool.Calibration.CalibratedOriginX = (double) (this.CalTool.InputImage.Width / 2);
          this.CalTool.Calibration.CalibratedOriginY = (double) (this.CalTool.InputImage.Height / 2);
          this.CalTool.Calibration.CalibratedXAxisRotation = 0.0;
          this.btnFindCorners.Visible = false;
          this.btnCalibrate.Visible = true;
          this.grpbShowEdgeFound.Visible = false;
        }
        this.cdCalibToolDisplay.SelectedRecordKey = "Current.InputImage";
        // Each editor gets its Value from the calibration before its Path names the bound
        // property.
        this.numCalOriginX.Value = (Decimal) this.CalTool.Calibration.CalibratedOriginX;
        this.numCalOriginX.Path = "CalibratedOriginX";
        this.numCalOriginY.Value = (Decimal) this.CalTool.Calibration.CalibratedOriginY;
        this.numCalOriginY.Path = "CalibratedOriginY";
        this.numCalOrgRot.Value = (Decimal) this.CalTool.Calibration.CalibratedXAxisRotation;
        this.numCalOrgRot.Path = "CalibratedXAxisRotation";
      }
      catch (Exception ex)
      {
        int num = (int) MessageBox.Show("Error setting tab controls!" + ex.Message);
      }
    }

    /// <summary>
    /// Shows the current caliper's first score, an edge position and the pair width in the X or Y
    /// boxes, chosen by the axis option. It does nothing when the caliper has no results.
    /// </summary>
    private void UpdateScore()
    {
      if (((CogCaliperTool) this.CurCaliper).Results == null || ((CogCaliperTool) this.CurCaliper).Results.Count <= 0)
        return;
      int count = ((CogCaliperTool) this.CurCaliper).Results.Count;
      if (this.optAxisSelect0.Checked.Equals(true))
      {
        this.txtScoreX.Text = ((CogCaliperTool) this.CurCaliper).Results[0].Score.ToString("F4");
        // With MaxResults of 1, count is 1, so count - 1 reads index 0.
        this.txtPositionXX.Text = ((CogCaliperTool) this.CurCaliper).Results.Edges[count - 1].PositionX.ToString("F4");
        this.txtPositionXY.Text = ((CogCaliperTool) this.CurCaliper).Results.Edges[count - 1].PositionY.ToString("F4");
        this.txtWidthX.Text = ((CogCaliperTool) this.CurCaliper).Results[0].Width.ToString("F4");
      }
      else
      {
        // Unlike the X box, the Y score uses default formatting rather than four decimals.
        this.txtScoreY.Text = ((CogCaliperTool) this.CurCaliper).Results[0].Score.ToString();
        this.txtPositionYX.Text = ((CogCaliperTool) this.CurCaliper).Results.Edges[count - 1].PositionX.ToString("F4");
        this.txtPositionYY.Text = ((CogCaliperTool) this.CurCaliper).Results.Edges[count - 1].PositionY.ToString("F4");
        this.txtWidthY.Text = ((CogCaliperTool) this.CurCaliper).Results[0].Width.ToString("F4");
      }
    }
  }
}
