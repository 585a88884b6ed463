/*
 * Saves the vision calibration form's settings and runs its three calibration steps. Handlers
 * write edits into the working copies TmpVisCal and TmpVisPrf and call SetCalChange or
 * SetPrefChange. SavVisCalibration, run by Apply or OK, copies the flagged copies into VisionMgr,
 * writes them out, and for setup changes serializes the acquisition and calibration tool group to
 * Data\CurrentCalibration.vpp, the file SetVisCalibrationTool reads back. In the steps, XCaliper
 * and YCaliper measure the target's X and Y extent, btnFindCorners turns that box into four
 * line-finder searches and intersects the edges into three corners, and btnCalibrate calls
 * Calibrate. Any caliper change clears CalCornersFound, so corners must be found again.
 */
using System;
using System.Windows.Forms;
using Cognex.VisionPro;
using Cognex.VisionPro.ToolGroup;
using Cognex.VisionPro.Caliper; 
using System.Resources; 
using DALDATIX;
using ZalveTra;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary; 
using Cognex.VisionPro.CalibFix;
using Cognex.VisionPro.ImageFile;
using Cognex.VisionPro.PMAlign;
using Cognex.VisionPro.Implementation;

namespace SelreFen
{
	/// <summary>
	/// Summary description for VisionCalibration.
	/// </summary>
	public partial class VisionCalibration : System.Windows.Forms.Form
	{
        #region Save routines
        /// <summary>
        /// Works through three flags in a fixed order: calibration, then preferences, then setup.
        /// The tool group is serialized last, after the setup has been saved.
        /// </summary>
        public void SavVisCalibration()
        {
            // The calibration is pushed only when both flags are set. A calibration change without
            // a setup change keeps VisCalChange true, so it is still pending on the next save.
            if (VisCalChange && VisSetupChange)
            {
                // VisionMgr must hold the new calibration before SavVisCalibrator runs, because
                // that method writes from _utility.VisionMgr.VisCal and not from TmpVisCal.
                _utility.VisionMgr.VisCal = TmpVisCal;
                SavVisCalibrator();
                VisCalChange = false; 
            }
            if (VisPrefChange)
            {
                // Every preference is read again from its control here rather than relying on the
                // TextChanged handlers. The values saved are therefore what the boxes show at save
                // time.
                TmpVisPrf.CaliperProjectionPixels = System.Convert.ToInt32(nudCaliperWidth.Value);
                // The box shows a percentage; AFLOW.ini keeps the fraction, so 80 gives 0.8.
                TmpVisPrf.PartImageFillPcnt       = System.Convert.ToDouble(nudCornerImageFill.Value) / 100;
                // Length preferences are multiplied by rconv on the way in, as in their
                // TextChanged handlers. RotTol is stored as typed, without that factor.
                TmpVisPrf.NestTol                 = System.Convert.ToDouble(nudNestAllowance.Value) * rconv;
                TmpVisPrf.PartTol                 = System.Convert.ToDouble(nudPartTol.Value) * rconv;
                TmpVisPrf.RotTol                  = System.Convert.ToDouble(nudRotRange.Value);
                TmpVisPrf.DfltSealRingReveal      = System.Convert.ToDouble(nudSealRingReveal.Value) * rconv;
                TmpVisPrf.LidHeightOff            = System.Convert.ToDouble(nudLidHOff.Value) * rconv;
                TmpVisPrf.LidPlaceMax             = System.Convert.ToDouble(nudLidPlaceMax.Value) * rconv; 
                // The working copy is assigned into VisionMgr and then SavVisPref writes it.
                _utility.VisionMgr.VisPrefs       = TmpVisPrf;
                _utility.VisionMgr.SavVisPref();
                VisPrefChange = false;
            }
            if (VisSetupChange)
            {
                _utility.VisionMgr.VisSetup = TmpVisSU;
                _utility.VisionMgr.SavCurVisSetup();
                VisSetupChange = false;
                // The setup is saved before the tool group, so both reflect the same Apply or OK.
                SavVisCalibrationTool();
            }
        }
        /// <summary>
        /// Stamps the calibration date and writes the calibration fields of VisionMgr.VisCal as
        /// strings under the VisSetup section. It returns true when an exception was caught and
        /// false otherwise. The error text each WriteIni returns through sErrMsg is overwritten by
        /// the next call and is not examined.
        /// </summary>
        public bool SavVisCalibrator()
        {
            bool     bSavError = default(bool);
            string   sErrMsg = string.Empty;
            try
            {
                // The date is set to the moment of saving, so the Date key records when the values
                // were written, not when calibration ran.
                _utility.VisionMgr.VisCal.CalDate = DateTime.Now;
                _utility.VisionMgr.IniFile.WriteIni(_utility.VisionMgr.UOM.ToString(), "UOM", "VisSetup", out sErrMsg);
                _utility.VisionMgr.IniFile.WriteIni(_utility.VisionMgr.VisCal.CalDate.ToString(), "Date", "VisSetup", out sErrMsg);
                _utility.VisionMgr.IniFile.WriteIni(_utility.VisionMgr.VisCal.Operator, "Operator", "VisSetup", out sErrMsg);
                _utility.VisionMgr.IniFile.WriteIni(_utility.VisionMgr.VisCal.CamOrientation.ToString(), "CamOrient", "VisSetup", out sErrMsg);
                _utility.VisionMgr.IniFile.WriteIni(_utility.VisionMgr.VisCal.CoordHand.ToString(), "CoordHand", "VisSetup", out sErrMsg);
                _utility.VisionMgr.IniFile.WriteIni(_utility.VisionMgr.VisCal.FixedCalibrator.ToString(), "FixCal", "VisSetup", out sErrMsg);
                // Only one set of location keys is written: FixCalX, FixCalY and FixCalVpp for a
                // fixed calibrator, or CalibX and CalibY otherwise. Keys of the other mode keep
                // whatever the file already holds.
                if (_utility.VisionMgr.VisCal.FixedCalibrator)
                {
                    _utility.VisionMgr.IniFile.WriteIni(_utility.VisionMgr.VisCal.FixedCalLocX.ToString(), "FixCalX", "VisSetup", out sErrMsg);
                    _utility.VisionMgr.IniFile.WriteIni(_utility.VisionMgr.VisCal.FixedCalLocY.ToString(), "FixCalY", "VisSetup", out sErrMsg);
                    _utility.VisionMgr.IniFile.WriteIni(_utility.VisionMgr.VisCal.FixedCalVPP.ToString(), "FixCalVpp", "VisSetup", out sErrMsg);
                }
                else
                {
                    _utility.VisionMgr.IniFile.WriteIni(_utility.VisionMgr.VisCal.CalibX.ToString(), "CalibX", "VisSetup", out sErrMsg);
                    _utility.VisionMgr.IniFile.WriteIni(_utility.VisionMgr.VisCal.CalibY.ToString(), "CalibY", "VisSetup", out sErrMsg);
                }
                // The CF values and the calibration type are written in both modes.
                _utility.VisionMgr.IniFile.WriteIni(_utility.VisionMgr.VisCal.CalibCFX.ToString(), "CalCFX", "VisSetup", out sErrMsg);
                _utility.VisionMgr.IniFile.WriteIni(_utility.VisionMgr.VisCal.CalibCFY.ToString(), "CalCFY", "VisSetup", out sErrMsg);
                _utility.VisionMgr.IniFile.WriteIni(_utility.VisionMgr.VisCal.CalibCFR.ToString(), "CalCFR", "VisSetup", out sErrMsg);
                _utility.VisionMgr.IniFile.WriteIni(_utility.VisionMgr.VisCal.CalibType.ToString(), "CalibType", "VisSetup", out sErrMsg);
            }
            catch(Exception e)
            {
                // An exception stops the remaining writes, and keys written before it stay in the
                // file.
                MessageBox.Show("UnHandled Error Saving Vision cal init data: " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); 
                bSavError = true;
            }
            return bSavError; 
        }
        /// <summary>
        /// Serializes the whole ToolGroup with minimum plus runtime-data options. It uses the same
        /// startup-relative path that SetVisCalibrationTool loads from.
        /// </summary>
        public void SavVisCalibrationTool() 
        {
            //Save run parameters
            CogSerializer.SaveObjectToFile(ToolGroup, Application.StartupPath + @"\Data\CurrentCalibration.vpp", typeof(BinaryFormatter), CogSerializationOptionsConstants.Minimum | CogSerializationOptionsConstants.RuntimeData);

        }
        /// <summary>
        /// Picks the acquisition and calibration tools, either from the saved .vpp file or from
        /// VisionMgr.VisTools. It then builds a fresh two-tool group around them, binds the
        /// acquisition tool to the editor, and publishes both tools back to VisionMgr.VisTools.
        /// </summary>
        public void SetVisCalibrationTool()
        {
            try
            {
                FileInfo fi = new FileInfo(Application.StartupPath + @"\Data\CurrentCalibration.vpp");
                if (fi.Exists)
                {
                    // Loading happens only when no group exists yet. An existing group is
                    // discarded instead, so the code falls back to the tools held in
                    // VisionMgr.VisTools.
                    if (ToolGroup == null)
                    {
                        try
                        {
                            ToolGroup = new CogToolGroup();
                            ToolGroup = (CogToolGroup)CogSerializer.LoadObjectFromFile(Application.StartupPath + @"\Data\CurrentCalibration.vpp", typeof(BinaryFormatter), CogSerializationOptionsConstants.Minimum | CogSerializationOptionsConstants.RuntimeData);
                            // Tools are matched by runtime type name, not by their Name property.
                            // Tools of other types are ignored, and if a type appears twice the
                            // later one wins.
                            for (int i = 0; i < ToolGroup.Tools.Count; i++)
                            {
                                if (ToolGroup.Tools[i].GetType().Name.Equals("CogAcqFifoTool"))
                                        AcqFifoTool = (CogAcqFifoTool)ToolGroup.Tools[i];
                                else if (ToolGroup.Tools[i].GetType().Name.Equals("CogCalibNPointToNPointTool"))
                                    CalTool = (CogCalibNPointToNPointTool)ToolGroup.Tools[i];
                            }
                        }
                        catch
                        {
                            // A failed load is treated like a missing file, so the fallback below
                            // supplies the tools.
                            ToolGroup = null;
                        }
                    }
                    else
                    {
                        ToolGroup = null;
                    }
                }
                else
                {
                    ToolGroup = null;
                }
                // ToolGroup is null here after a missing file, a failed load, or an existing
                // group. VisTools then fills each tool it holds, and otherwise the field keeps its
                // earlier value.
                if (ToolGroup == null)
                {
                    if (_utility.VisionMgr.VisTools.CogAcqFifoTool1 != null)
                        AcqFifoTool = _utility.VisionMgr.VisTools.CogAcqFifoTool1;

                    if (_utility.VisionMgr.VisTools.CogCalibNPointToNPointTool1 != null)
                        CalTool = _utility.VisionMgr.VisTools.CogCalibNPointToNPointTool1;
                }
                // The group is always rebuilt, even after a successful load, so it holds exactly
                // these two tools in this order.
                ToolGroup = null;
                ToolGroup = new CogToolGroup();
                // If neither the file nor VisTools supplied a tool, this Name assignment throws,
                // and the outer catch shows the load-failure message.
                AcqFifoTool.Name = "CogAcqFifoTool";
                CalTool.Name = "CogCalibNPointToNPointTool";
                ToolGroup.Name = "CogToolGroup";
                ToolGroup.Tools.Add(AcqFifoTool);
                ToolGroup.Tools.Add(CalTool);
                // The editor's Subject is the same tool object that is added to the group, so
                // editing it changes the tool that gets saved.
                CogAcqFifoEdit1.Subject = AcqFifoTool;
                // VisTools receives the editor's subject, which was just set to AcqFifoTool.
                // Edges_Click and btnFindCorners take their images from this tool.
                _utility.VisionMgr.VisTools.CogAcqFifoTool1 = CogAcqFifoEdit1.Subject;
                _utility.VisionMgr.VisTools.CogCalibNPointToNPointTool1 = CalTool;
            }
            catch (Exception e)
            {
                MessageBox.Show("Unable to load vision calibration file data, delete and recalibrate!\r\n" + e.Message);
            }
        }
        #endregion
        #region Manual Movement Routines
        private void cmdMovCam2Zero_Click(object sender, System.EventArgs e)
        {
            _utility.MoveCamera2Zero();
        }
        #endregion
        #region Step One

        /// <summary>
        /// Sends the latest acquired image to one of the four line-finder tools and shows that tool
        /// in the find-line editor. Each edge answers to two button names. A button name not listed
        /// here does nothing.
        /// </summary>
        private void Edges_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Without an acquisition tool there is no image to show, so the click is ignored.
                if (_utility.VisionMgr.VisTools.CogAcqFifoTool1 == null)
                    return;
                switch (((System.Windows.Forms.Button)sender).Name)
                {
                    case "btnLeftEdge":
                    case "btnLEdge":
                        // The cast assumes an 8-bit grey image. Any other image type throws here,
                        // and the catch shows the message.
                        FLLeft.InputImage = (CogImage8Grey)_utility.VisionMgr.VisTools.CogAcqFifoTool1.OutputImage;
                        CogFindLineEdit1.Subject = FLLeft;
                        break;
                    case "btnTopEdge":
                    case "btnTEdge":
                        FLTop.InputImage = (CogImage8Grey)_utility.VisionMgr.VisTools.CogAcqFifoTool1.OutputImage;
                        CogFindLineEdit1.Subject = FLTop;
                        break;
                    case "btnRightEdge":
                    case "btnREdge":
                        FLRight.InputImage = (CogImage8Grey)_utility.VisionMgr.VisTools.CogAcqFifoTool1.OutputImage;
                        CogFindLineEdit1.Subject = FLRight;
                        break;
                    case "btnBottom":
                    case "btnBEdge":
                        FLBot.InputImage = (CogImage8Grey)_utility.VisionMgr.VisTools.CogAcqFifoTool1.OutputImage;
                        CogFindLineEdit1.Subject = FLBot;
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show (ex.Message);
            }
        }
        #endregion
        #region Form Control Routines
        /// <summary>
        /// Closes the form without calling SavVisCalibration.
        /// </summary>
        private void btnCancel_Click(System.Object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Saves and leaves the form open, greying out Apply.
        /// </summary>
        private void btnApply_Click(System.Object sender, System.EventArgs e)
        {
            SavVisCalibration();
            btnApply.Enabled = false;
        }

        /// <summary>
        /// Saves first, so the form closes only after every flagged change has been written.
        /// </summary>
        private void btnOK_Click(System.Object sender, System.EventArgs e)
        {
            SavVisCalibration();
            Close();
        }
        #endregion
        #region Step Two
        /// <summary>
        /// Finds the calibration target's corners. The first X and Y caliper results give a box: X
        /// edge positions bound it left and right, Y edge positions bound it top and bottom. A
        /// line-finder runs along each side of the box, and pairs of the found lines are
        /// intersected into three corner points in _arrCornerIntersect.
        /// </summary>
        private void btnFindCorners_Click(object sender, System.EventArgs e)
        {
            CogLine tmpTop;
            CogLine tmpBot;
            int     lNumToIgnore = 0;

            if (_utility.VisionMgr.VisTools.CogAcqFifoTool1 == null)
                return;
            // Both calipers must have run with Accept and returned at least one result, since
            // their results index 0 are read below.
            if (XCaliper.RunStatus.Result == CogToolResultConstants.Accept && YCaliper.RunStatus.Result == CogToolResultConstants.Accept)
            {
                if (XCaliper.Results.Count == 0 || YCaliper.Results.Count == 0)
                {
                    MessageBox.Show("No results from Step 2 Calipers", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Switching to tab 2 runs the case 2 checks in
                    // tabControl2_SelectedIndexChanged when the index changes. Those checks show
                    // their own message and fall back to tab 0 when the calipers still lack
                    // results.
                    tabControl2.SelectedIndex = 2;
                    CalCornersFound = false;
                    return;
                }
            }
            else
            {
                MessageBox.Show("No results from Step 2 Calipers", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tabControl2.SelectedIndex = 2;
                CalCornersFound = false;
                return;
            }
            
            // All four finders work on the same acquired image.
            FLLeft.InputImage = (CogImage8Grey)_utility.VisionMgr.VisTools.CogAcqFifoTool1.OutputImage;
            FLTop.InputImage = (CogImage8Grey)_utility.VisionMgr.VisTools.CogAcqFifoTool1.OutputImage;
            FLRight.InputImage = (CogImage8Grey)_utility.VisionMgr.VisTools.CogAcqFifoTool1.OutputImage;
            FLBot.InputImage = (CogImage8Grey)_utility.VisionMgr.VisTools.CogAcqFifoTool1.OutputImage;
            //
            FLLeft.RunParams.CaliperProjectionLength = 20;
            // The projection length of 20 and search length of 50 are the same for all four edges.
            // Only the segment, the caliper count and the contrast and polarity settings differ.
            FLLeft.RunParams.CaliperSearchLength = 50;
            FLLeft.RunParams.CaliperSearchDirection = CogMisc.DegToRad(90);
            // NumToIgnore lets the finder drop up to two caliper results when fitting the line.
            FLLeft.RunParams.NumToIgnore = 2;
            // The left and right edges take contrast and polarity from XCaliper, and the top and
            // bottom edges take them from YCaliper.
            FLLeft.RunParams.CaliperRunParams.ContrastThreshold = XCaliper.RunParams.ContrastThreshold;
            FLLeft.RunParams.CaliperRunParams.Edge0Polarity = XCaliper.RunParams.Edge0Polarity;
            // The left segment runs along x = X Edge0, from Y Edge1 to Y Edge0. The four segments
            // go round the box in one turning order: left from Y1 to Y0, top from X0 to X1, right
            // from Y0 to Y1, bottom from X1 to X0. A 90-degree search direction relative to each
            // segment therefore points the same way relative to each edge.
            FLLeft.RunParams.ExpectedLineSegment.SetStartEnd(XCaliper.Results[0].Edge0.PositionX, YCaliper.Results[0].Edge1.PositionY, XCaliper.Results[0].Edge0.PositionX, YCaliper.Results[0].Edge0.PositionY);
            // The cast applies to Width before the integer division, and the result is used as the
            // caliper count. For example, a width of 430.7 becomes 430, and 430 / 21 gives 20
            // calipers. A width under 21 gives 0.
            lNumToIgnore = (int)YCaliper.Results[0].Width/21;
            FLLeft.RunParams.NumCalipers = lNumToIgnore;
            // Adding the input image and caliper graphics to the last-run record lets the edge
            // display show each search.
            FLLeft.LastRunRecordEnable |= CogFindLineLastRunRecordConstants.InputImage | CogFindLineLastRunRecordConstants.CaliperGraphics;
            FLLeft.Run();

            FLTop.RunParams.CaliperProjectionLength = 20;
            FLTop.RunParams.CaliperSearchLength = 50;
            FLTop.RunParams.CaliperSearchDirection = CogMisc.DegToRad(90);
            FLTop.RunParams.NumToIgnore = 2;
            FLTop.RunParams.CaliperRunParams.ContrastThreshold = YCaliper.RunParams.ContrastThreshold;
            FLTop.RunParams.CaliperRunParams.Edge0Polarity = YCaliper.RunParams.Edge0Polarity;
            // The top segment runs along y = Y Edge0, and its caliper count comes from the X width
            // because it spans the box horizontally.
            FLTop.RunParams.ExpectedLineSegment.SetStartEnd(XCaliper.Results[0].Edge0.PositionX, YCaliper.Results[0].Edge0.PositionY, XCaliper.Results[0].Edge1.PositionX, YCaliper.Results[0].Edge0.PositionY);
            lNumToIgnore = (int)XCaliper.Results[0].Width / 21;
            FLTop.RunParams.NumCalipers = lNumToIgnore;
            FLTop.LastRunRecordEnable |= CogFindLineLastRunRecordConstants.InputImage | CogFindLineLastRunRecordConstants.CaliperGraphics;
            FLTop.Run();

            FLRight.RunParams.CaliperProjectionLength = 20;
            FLRight.RunParams.CaliperSearchLength = 50;
            FLRight.RunParams.CaliperSearchDirection = CogMisc.DegToRad(90);
            FLRight.RunParams.NumToIgnore = 2;
            FLRight.RunParams.CaliperRunParams.ContrastThreshold = XCaliper.RunParams.ContrastThreshold;
            FLRight.RunParams.CaliperRunParams.Edge0Polarity = XCaliper.RunParams.Edge0Polarity;
            // The right segment runs along x = X Edge1, with its caliper count taken from the Y
            // width.
            FLRight.RunParams.ExpectedLineSegment.SetStartEnd(XCaliper.Results[0].Edge1.PositionX, YCaliper.Results[0].Edge0.PositionY, XCaliper.Results[0].Edge1.PositionX, YCaliper.Results[0].Edge1.PositionY);
            lNumToIgnore = (int)YCaliper.Results[0].Width / 21;
            FLRight.RunParams.NumCalipers = lNumToIgnore;
            FLRight.LastRunRecordEnable |= CogFindLineLastRunRecordConstants.InputImage | CogFindLineLastRunRecordConstants.CaliperGraphics;
            FLRight.Run();

            FLBot.RunParams.CaliperProjectionLength = 20;
            FLBot.RunParams.CaliperSearchLength = 50;
            FLBot.RunParams.CaliperSearchDirection = CogMisc.DegToRad(90);
            FLBot.RunParams.NumToIgnore = 2;
            FLBot.RunParams.CaliperRunParams.ContrastThreshold = YCaliper.RunParams.ContrastThreshold;
            FLBot.RunParams.CaliperRunParams.Edge0Polarity = YCaliper.RunParams.Edge0Polarity;
            // The bottom segment runs along y = Y Edge1, from X Edge1 back to X Edge0.
            FLBot.RunParams.ExpectedLineSegment.SetStartEnd(XCaliper.Results[0].Edge1.PositionX, YCaliper.Results[0].Edge1.PositionY, XCaliper.Results[0].Edge0.PositionX, YCaliper.Results[0].Edge1.PositionY);
            lNumToIgnore = (int)XCaliper.Results[0].Width / 21;
            FLBot.RunParams.NumCalipers = lNumToIgnore;
            FLBot.LastRunRecordEnable |= CogFindLineLastRunRecordConstants.InputImage | CogFindLineLastRunRecordConstants.CaliperGraphics;
            FLBot.Run();

            // All four finders must accept and each must return a line before GetLine is called on
            // their results.
            if (FLRight.RunStatus.Result == CogToolResultConstants.Accept && FLTop.RunStatus.Result == CogToolResultConstants.Accept && FLLeft.RunStatus.Result == CogToolResultConstants.Accept && FLBot.RunStatus.Result == CogToolResultConstants.Accept)
            {
                if (FLRight.Results.Count <= 0 || FLTop.Results.Count <= 0 || FLLeft.Results.Count <= 0 || FLBot.Results.Count <= 0)
                {
                    MessageBox.Show("Cannot Locate one or more corners", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    CalCornersFound = false;
                    return;
                }
            }
            else
            {
                MessageBox.Show("Cannot Locate one or more corners", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                CalCornersFound = false;
                return;
            }
            // The corner slots 0 to 2 always hold the same physical corners of the target, so the
            // image edges paired for each slot change with orientation. Orientations other than 0
            // to 3 leave the previous intersections in place. A failed intersection clears the
            // flag through CornerFindErr.
            CalCornersFound = true;
            // tmpTop and tmpBot only hold the two lines being intersected, whichever image edges
            // they are.
            switch (TmpVisCal.CamOrientation)
            {
                // Slot 0 is top with left, slot 1 is top with right, and slot 2 is bottom with
                // left.
                case 0: // ===X 0 degrees (Camera Looking Up)===
                    tmpTop = FLTop.Results.GetLine();
                    tmpBot = FLLeft.Results.GetLine();

                    if (!CogMath.IntersectLineLine(tmpTop, tmpBot, null, out _arrCornerIntersect[0].NumPoints, out _arrCornerIntersect[0].X, out _arrCornerIntersect[0].Y, out _arrCornerIntersect[0].Rot))
                        CornerFindErr();

                    tmpTop = FLTop.Results.GetLine();
                    tmpBot = FLRight.Results.GetLine();
                    if (!CogMath.IntersectLineLine(tmpTop, tmpBot, null, out _arrCornerIntersect[1].NumPoints, out _arrCornerIntersect[1].X, out _arrCornerIntersect[1].Y, out _arrCornerIntersect[1].Rot))
                        CornerFindErr();

                    tmpTop = FLBot.Results.GetLine();
                    tmpBot = FLLeft.Results.GetLine();
                    if (!CogMath.IntersectLineLine(tmpTop, tmpBot, null, out _arrCornerIntersect[2].NumPoints, out _arrCornerIntersect[2].X, out _arrCornerIntersect[2].Y, out _arrCornerIntersect[2].Rot))
                        CornerFindErr();

                    break;
                // Slot 0 is bottom with left, slot 1 is top with left, and slot 2 is bottom with
                // right.
                case 1: // ===Y 90 degrees (Camera Looking Left)===
                    tmpTop = FLBot.Results.GetLine();
                    tmpBot = FLLeft.Results.GetLine();
                    if (!CogMath.IntersectLineLine(tmpTop, tmpBot, null, out _arrCornerIntersect[0].NumPoints, out _arrCornerIntersect[0].X, out _arrCornerIntersect[0].Y, out _arrCornerIntersect[0].Rot))
                        CornerFindErr();

                    tmpTop = FLTop.Results.GetLine();
                    tmpBot = FLLeft.Results.GetLine();

                    if (!CogMath.IntersectLineLine(tmpTop, tmpBot, null, out _arrCornerIntersect[1].NumPoints, out _arrCornerIntersect[1].X, out _arrCornerIntersect[1].Y, out _arrCornerIntersect[1].Rot))
                        CornerFindErr();

                    tmpTop = FLBot.Results.GetLine();
                    tmpBot = FLRight.Results.GetLine();
                    if (!CogMath.IntersectLineLine(tmpTop, tmpBot, null, out _arrCornerIntersect[2].NumPoints, out _arrCornerIntersect[2].X, out _arrCornerIntersect[2].Y, out _arrCornerIntersect[2].Rot))
                        CornerFindErr();

                    break;
                // Slot 0 is bottom with right, slot 1 is bottom with left, and slot 2 is top with
                // right.
                case 2: // ===X -180 degrees (Camera Looking Down)===
                    tmpTop = FLBot.Results.GetLine();
                    tmpBot = FLRight.Results.GetLine();
                    if (!CogMath.IntersectLineLine(tmpTop, tmpBot, null, out _arrCornerIntersect[0].NumPoints, out _arrCornerIntersect[0].X, out _arrCornerIntersect[0].Y, out _arrCornerIntersect[0].Rot))
                        CornerFindErr();

                    tmpTop = FLBot.Results.GetLine();
                    tmpBot = FLLeft.Results.GetLine();
                    if (!CogMath.IntersectLineLine(tmpTop, tmpBot, null, out _arrCornerIntersect[1].NumPoints, out _arrCornerIntersect[1].X, out _arrCornerIntersect[1].Y, out _arrCornerIntersect[1].Rot))
                        CornerFindErr();

                    tmpTop = FLTop.Results.GetLine();
                    tmpBot = FLRight.Results.GetLine();
                    if (!CogMath.IntersectLineLine(tmpTop, tmpBot, null, out _arrCornerIntersect[2].NumPoints, out _arrCornerIntersect[2].X, out _arrCornerIntersect[2].Y, out _arrCornerIntersect[2].Rot))
                        CornerFindErr();

                    break;
                // Slot 0 is top with right, slot 1 is bottom with right, and slot 2 is top with
                // left.
                case 3: // ===Y -90 degrees (Camera Looking Right)===
                    tmpTop = FLTop.Results.GetLine();
                    tmpBot = FLRight.Results.GetLine();
                    if (!CogMath.IntersectLineLine(tmpTop, tmpBot, null, out _arrCornerIntersect[0].NumPoints, out _arrCornerIntersect[0].X, out _arrCornerIntersect[0].Y, out _arrCornerIntersect[0].Rot))
                        CornerFindErr();

                    tmpTop = FLBot.Results.GetLine();
                    tmpBot = FLRight.Results.GetLine();
                    if (!CogMath.IntersectLineLine(tmpTop, tmpBot, null, out _arrCornerIntersect[1].NumPoints, out _arrCornerIntersect[1].X, out _arrCornerIntersect[1].Y, out _arrCornerIntersect[1].Rot))
                        CornerFindErr();

                    tmpTop = FLTop.Results.GetLine();
                    tmpBot = FLLeft.Results.GetLine();
                    if (!CogMath.IntersectLineLine(tmpTop, tmpBot, null, out _arrCornerIntersect[2].NumPoints, out _arrCornerIntersect[2].X, out _arrCornerIntersect[2].Y, out _arrCornerIntersect[2].Rot))
                        CornerFindErr();

                    break;
            }
            // After a CornerFindErr the Calibrate button stays hidden, as on the other failures.
            if (!CalCornersFound)
                return;
            // On success the Calibrate button replaces Find Corners and the edge buttons appear.
            btnCalibrate.Visible = true;
            btnFindCorners.Visible = false;
            grpbShowEdgeFound.Visible = true;
            // Passing btnLeftEdge as the sender matches the btnLeftEdge case, so the left edge's
            // result opens in the editor. The event args are not read there, so null is accepted.
            Edges_Click(btnLeftEdge,null);
        }
        /// <summary>
        /// Each failing intersection calls this, so one click can show up to three messages. It
        /// only clears the flag, and the remaining intersections in btnFindCorners still run.
        /// </summary>
        private void CornerFindErr()
        {
            MessageBox.Show("Cannot Locate one or more corners", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            CalCornersFound = false;
        }
        /// <summary>
        /// Calibration runs only from this button, which btnFindCorners shows after the corners are
        /// found.
        /// </summary>
        private void btnCalibrate_Click(object sender, System.EventArgs e)
        {
            Calibrate();
        }
        #endregion
        #region Step Three
        /// <summary>
        /// Every orientation case makes the same choice: XCaliper when optAxisSelect0 is checked,
        /// otherwise YCaliper. An orientation outside 0 to 3 leaves CurCaliper unchanged before
        /// SetCurCaliper runs.
        /// </summary>
        private void optAxisSelect_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            switch(TmpVisCal.CamOrientation)
            {
                case 0: // ===X 0 degrees (Camera Looking Up)===
                    if(optAxisSelect0.Checked.Equals(true))
                    {
                        CurCaliper = XCaliper;
                    }
                    else
                    {
                        CurCaliper = YCaliper;
                    }
                    break;
                case 1: // ===Y 90 degrees (Camera Looking Left)===
                    if(optAxisSelect0.Checked.Equals(true))
                    {
                        CurCaliper = XCaliper;
                    }
                    else
                    {
                        CurCaliper = YCaliper;
                    }
                    break;
                case 2: // ===X -180 degrees (Camera Looking Down)===
                    if(optAxisSelect0.Checked.Equals(true))
                    {
                        CurCaliper = XCaliper;
                    }
                    else
                    {
                        CurCaliper = YCaliper;
                    }
                    break;
                case 3: // ===Y -90 degrees (Camera Looking Right)===
                    if(optAxisSelect0.Checked.Equals(true))
                    {
                        CurCaliper = XCaliper;
                    }
                    else
                    {
                        CurCaliper = YCaliper;
                    }
                    break;
            }
            SetCurCaliper();
        }
        
        /// <summary>
        /// Places the caliper's edge pair symmetrically around its center, so the expected pair
        /// width equals the value in the box. For example, a setting of 40 puts Edge0 at -20 and
        /// Edge1 at +20.
        /// </summary>
        private void cogCaliperSetting_ValueChanged(object sender, System.EventArgs e)
        {
            double CaliperSet2Sided = 0;
            double CaliperSet = 0;
            // cogCaliperSetting is used as a NumericUpDown, and its decimal Value is halved.
            CaliperSet = (double)(double)((System.Windows.Forms.NumericUpDown)cogCaliperSetting).Value / 2;
            CaliperSet2Sided = -CaliperSet;

            ((CogCaliperTool)CurCaliper).RunParams.Edge0Position = CaliperSet2Sided;
            ((CogCaliperTool)CurCaliper).RunParams.Edge1Position = CaliperSet;
            ((CogCaliperTool)CurCaliper).Run();
            UpdateScore();
            // Any caliper change invalidates the corners found earlier, so Find Corners must run
            // again.
            CalCornersFound = false;
        }
        /// <summary>
        /// Reruns the current caliper with its present run parameters, refreshes the score, and
        /// clears CalCornersFound.
        /// </summary>
        private void cogCaliperThreshold_ValueChanged(object sender, System.EventArgs e)
        {
            ((CogCaliperTool)CurCaliper).Run();
            UpdateScore();
            CalCornersFound = false;
        }
        /// <summary>
        /// Same as the threshold handler: rerun, rescore, and clear the corner flag.
        /// </summary>
        private void cogEdgeFilter_ValueChanged(object sender, System.EventArgs e)
        {
            ((CogCaliperTool)CurCaliper).Run();
            UpdateScore();
            CalCornersFound = false;
        }
        /// <summary>
        /// Writes straight into the calibration tool, not into TmpVisCal, and calls no
        /// SetCalChange. The comparison skips the write when the tool already holds the value.
        /// </summary>
        private void numCalOriginX_ValueChanged(object sender, System.EventArgs e)
        {
            if ((double)numCalOriginX.Value != CalTool.Calibration.CalibratedOriginX)
                CalTool.Calibration.CalibratedOriginX = (double)numCalOriginX.Value;
        }

        private void numCalOriginY_ValueChanged(object sender, System.EventArgs e)
        {
            if ((double)numCalOriginY.Value != CalTool.Calibration.CalibratedOriginY)
                CalTool.Calibration.CalibratedOriginY = (double)numCalOriginY.Value;
        }

        private void numCalOrgRot_ValueChanged(object sender, System.EventArgs e)
        {
            if ((double)numCalOrgRot.Value != CalTool.Calibration.CalibratedXAxisRotation)
                CalTool.Calibration.CalibratedXAxisRotation = (double)numCalOrgRot.Value;
        }
        #endregion
        #region Calibrator Selection

        /// <summary>
        /// Shows the calibration image recorded by the current run in the calibration display.
        /// </summary>
        private void btnShow_Click(object sender, System.EventArgs e)
        {
            cdCalibToolDisplay.SelectedRecordKey = "Current.CalibrationImage";
        }
        /// <summary>
        /// Opens the calibration editor modally, so this handler waits until it is closed.
        /// </summary>
        private void btnEditCalibration_Click(System.Object sender, System.EventArgs e)
        {
            CalibrationEdit fEdit = new CalibrationEdit();
            fEdit.ShowDialog();
        }

        /// <summary>
        /// bLoading suppresses the update while the form fills its controls, so loading does not
        /// flag a change. The box value is scaled by rconv before storing.
        /// </summary>
        private void nudCalLocX_ValueChanged(System.Object sender, System.EventArgs e)
        {
            if (!bLoading)
            {
                TmpVisCal.FixedCalLocX = (double)nudCalLocX.Value * rconv;
                SetCalChange();
            }
        }

        private void nudCalLocY_ValueChanged(System.Object sender, System.EventArgs e)
        {
            if (!bLoading)
            {
                TmpVisCal.FixedCalLocY = (double)nudCalLocY.Value * rconv;
                SetCalChange();
            }
        }

        private void ckbFixedCalibration_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            if (!bLoading)
            {
                // This flag decides which location keys SavVisCalibrator writes: FixCalX, FixCalY
                // and FixCalVpp, or CalibX and CalibY.
                TmpVisCal.FixedCalibrator = (ckbFixedCalibration.Checked.Equals(true) ? true : false);
                SetCalChange();
            }
        }

        /// <summary>
        /// Publishes the tool being edited to VisionMgr, where Edges_Click and btnFindCorners read
        /// their images from it. A null subject leaves the published tool as it is.
        /// </summary>
        private void cmdSetImageSource_Click(object sender, EventArgs e)
        {
            if(CogAcqFifoEdit1.Subject != null)
                _utility.VisionMgr.VisTools.CogAcqFifoTool1 = CogAcqFifoEdit1.Subject;
        }
        #endregion
        #region Tab Control Routines
        /// <summary>
        /// Each step tab runs its own setup when selected, after checking what that step needs.
        /// </summary>
        private void tabControl2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            switch (tabControl2.SelectedIndex)
            {
                case 0:
                    SetUpStepOne();
                    UpdateAxesLabelsBasedOnCamOrientation();
                    break;
                case 1:
                    // Step two needs a nonzero calibrator size. If either size is zero, only the
                    // error is shown, the tab stays selected, and SetUpStepTwo is not run.
                    if (TmpVisCal.CalibX == 0 || TmpVisCal.CalibY == 0)
                    {
                        MessageBox.Show("Calibrator size must be set", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                        SetUpStepTwo();
                    break;
                case 2:
                    // Step three needs both calipers accepted with at least one result each.
                    // Otherwise the error below is shown and the view returns to tab 0, which runs
                    // the case 0 setup again.
                    if (XCaliper.RunStatus.Result == CogToolResultConstants.Accept && YCaliper.RunStatus.Result == CogToolResultConstants.Accept)
                    {
                        // A null Y result collection shows its own message and breaks without
                        // moving the tab.
                        if(YCaliper.Results == null)
                        {
                            MessageBox.Show("Please calibrate Y axis as weld");
                            break;
                        }
                        if(XCaliper.Results.Count > 0 && YCaliper.Results.Count > 0)
                        {
                            SetUpStepThree();
                            break;
                        }
                    }
                    MessageBox.Show("Both X and Y calipers must be set to find part!", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    tabControl2.SelectedIndex = 0;
                    break;
            }
        }
        /// <summary>
        /// Only the Calibrator Setup tab reacts, by refreshing the axis labels. The other tabs do
        /// nothing here.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            switch (tabControl1.SelectedIndex)
            {
                case 0:// Calibrator Setup
                    // This check repeats the case condition, so it is always true at this point.
                    if (tabControl1.SelectedIndex == 0)
                        UpdateAxesLabelsBasedOnCamOrientation(); 
                    break;
                case 1:// Step 1
                    break;
                case 2:// Step 2 
                    break;
                case 3: //Step 3
                    break;
                case 4: //System Preferences
                    break; 
            }
        }
        #endregion
        #region General Property Event Controls
        /// <summary>
        /// Handlers in this region update one preference in TmpVisPrf and flag it;
        /// SavVisCalibration reads the boxes again when saving. This one is skipped while bLoading
        /// is set.
        /// </summary>
        private void txtNestAllowance_TextChanged(System.Object sender, System.EventArgs e)
        {
            if (!bLoading)
            {
                TmpVisPrf.NestTol = System.Convert.ToDouble(nudNestAllowance.Value) * rconv;
                SetPrefChange();
            }
        }

        /// <summary>
        /// No bLoading check here, so this also runs and flags a change while the form is being
        /// filled. The value is stored without rconv.
        /// </summary>
        private void txtRotRange_TextChanged(System.Object sender, System.EventArgs e)
        {
            TmpVisPrf.RotTol = System.Convert.ToDouble(nudRotRange.Value);
            SetPrefChange();
        }

        private void txtPartTol_TextChanged(System.Object sender, System.EventArgs e)
        {
            if (!bLoading)
            {
                TmpVisPrf.PartTol = System.Convert.ToDouble(nudPartTol.Value) * rconv;
                SetPrefChange();
            }
        }

        private void txtSealRingReveal_TextChanged(System.Object sender, System.EventArgs e)
        {
            if (!bLoading)
            {
                TmpVisPrf.DfltSealRingReveal = System.Convert.ToDouble(nudSealRingReveal.Value) * rconv;
                SetPrefChange();
            }
        }

        private void txtLidPlaceMax_TextChanged(System.Object sender, System.EventArgs e)
        {
            if (!bLoading)
            {
                TmpVisPrf.LidPlaceMax = System.Convert.ToDouble(nudLidPlaceMax.Value) * rconv;
                SetPrefChange();
            }
        }

        /// <summary>
        /// No bLoading check here, so loading the form also marks preferences changed.
        /// </summary>
        private void txtCornerImageFill_TextChanged(System.Object sender, System.EventArgs e)
        {
            // The fraction, as the save path stores it.
            TmpVisPrf.PartImageFillPcnt = System.Convert.ToDouble(nudCornerImageFill.Value) / 100;
            SetPrefChange();
        }

        private void txtLidHOff_TextChanged(System.Object sender, System.EventArgs e)
        {
            if (!bLoading)
            {
                TmpVisPrf.LidHeightOff = System.Convert.ToDouble(nudLidHOff.Value) * rconv;
                SetPrefChange();
            }
        }

        /// <summary>
        /// Convert.ToInt32 on a decimal rounds to the nearest integer with ties to even, so 2.5
        /// gives 2 and 3.5 gives 4. There is no bLoading check here either.
        /// </summary>
        private void txtCaliperWidth_TextChanged(System.Object sender, System.EventArgs e)
        {
            TmpVisPrf.CaliperProjectionPixels = System.Convert.ToInt32(nudCaliperWidth.Value);
            SetPrefChange(); 
        }

        /// <summary>
        /// The parsed text is scaled by rconv and flagged as a calibration change. SavVisCalibrator
        /// writes it under CalCFX.
        /// </summary>
        private void txtCalibCFX_TextChanged(System.Object sender, System.EventArgs e)
        {
            double dCalibCFX;
            if (!bLoading)
            {
                // Empty or non-numeric text leaves the stored value as it is, as for CalibCFR.
                if (!double.TryParse(txtCalibCFX.Text, out dCalibCFX))
                    return;
                TmpVisCal.CalibCFX = dCalibCFX * rconv;
                SetCalChange();
            }
        }

        /// <summary>
        /// Same as CalibCFX, writing CalibCFY, which is saved under CalCFY.
        /// </summary>
        private void txtCalibCFY_TextChanged(System.Object sender, System.EventArgs e)
        {
            double dCalibCFY;
            if (!bLoading)
            {
                // TryParse uses the current culture's number format, so the decimal separator
                // follows the machine's regional settings.
                if (!double.TryParse(txtCalibCFY.Text, out dCalibCFY))
                    return;
                TmpVisCal.CalibCFY = dCalibCFY * rconv;
                SetCalChange();
            }
        }

        #endregion

    }
}
