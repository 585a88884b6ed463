/*
 * Bridges the motion controller, reached through _dmc and dmcObject, with the main window.
 * DispatchCommand takes each text response the controller sends and matches it by substring in a
 * fixed order. It turns each response into state flags, further controller commands, vision runs,
 * weld-schedule downloads, batch-report records and status-line text. Vision results reach the
 * controller as counts built by Unit2Cnt and Deg2Cnt, and the button toggles in
 * SetActiveInactiveButtonOnMainform set the device flags PPDevOn, VisDevOn and WeldDevOn that
 * DispatchCommand later reads. Many fields are shared across these methods, such as RunFlag,
 * CurPart, WldCycPtr, _fStopCommandClick and _sCompare, so a handler's behaviour depends on what
 * earlier responses and clicks left behind.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Cognex.VisionPro;
using Cognex.VisionPro.Caliper;
using Cognex.VisionPro.CalibFix;
using Cognex.VisionPro.Display;
using Cognex.VisionPro.ImageFile;
using Cognex.VisionPro.PMAlign;
using Cognex.VisionPro.Controls;
using Cognex.VisionPro.FGGigE;
using DALDATIX;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using ZalveTra;
using MELDERIX_INI_AF1250;
using NationalInstruments.UI.WindowsForms;

namespace SelreFen
{
    public partial class WindowUtility
    {
        #region "Housekeeping"
        /// <summary>
        /// Shows the on or off picture on a mode button and sets the matching device flags. An
        /// active value of 1 means on and any other value means off. Called from another thread, it
        /// re-posts itself with BeginInvoke and returns at once, so the change lands later on the
        /// form's thread.
        /// </summary>
        private void SetActiveInactiveButtonOnMainform(object sender, string sControlName, int active)
        {
            if (_FormObject.InvokeRequired)
            {
                _FormObject.BeginInvoke(new MethodInvoker(() => SetActiveInactiveButtonOnMainform(sender, sControlName, active)));
            }
            else{
                string sCmd = string.Empty;
                System.Windows.Forms.Button oBtn = (System.Windows.Forms.Button)sender;
                // The old picture is disposed before a new one is loaded, so repeated toggles do
                // not pile up bitmaps. An sControlName matching none of the three names below
                // leaves the button with no picture.
                if (oBtn.Image != null)
                {
                    oBtn.Image.Dispose();
                    oBtn.Image = null;
                }

                // The weld toggle only changes local flags; unlike the other two toggles it sends
                // no controller command.
                if (sControlName.Equals("BUTTON_WELD"))
                {
                    if (active == 1)
                    {
                        // The image is loaded from an embedded resource located through this
                        // class's type. Tag mirrors the state as 1 or 0.
                        oBtn.Image = new Bitmap(GetType(), "Resource.Weld.jpg");
                        oBtn.Tag = 1;
                        // The manual flag and the run-time flag are always set together, so a
                        // toggle overrides whatever the run-time flag held before.
                        ManualWeldDevOn = WeldDevOn = true;
                    }
                    else
                    {
                        oBtn.Image = new Bitmap(GetType(), "Resource.NoWeld.jpg");
                        oBtn.Tag = 0;
                        ManualWeldDevOn = WeldDevOn = false;
                    }
                }
                else if (sControlName.Equals("BUTTON_PICKANDPLACE"))
                {
                    if (active == 1)
                    {
                        oBtn.Image = new Bitmap(GetType(), "Resource.PickAndPlace.jpg");
                        oBtn.Tag = 1;
                        // Turning pick and place on sends PPOFF=0 and clears WeldCycle; turning it
                        // off sends PPOFF=1 and leaves WeldCycle as it was.
                        ManualPPDevOn = PPDevOn = true;
                        DmcCmd = "PPOFF=0";
                        WeldCycle = false;
                    }
                    else
                    {
                        oBtn.Image = new Bitmap(GetType(), "Resource.NoPickAndPlace.jpg");
                        oBtn.Tag = 0;
                        ManualPPDevOn = PPDevOn = false;
                        DmcCmd = "PPOFF=1";
                    }

                    // DmcCmd is a shared member, so it keeps the last command built here. The send
                    // is skipped when NoMotionCotroller is set, and the reply written to sCmd is
                    // not examined.
                    if (!_dmc.NoMotionCotroller) _dmc.GetDMCApiObject.apiCommand(DmcCmd, ref sCmd);
                }
                else if (sControlName.Equals("BUTTON_VISION"))
                {
                    if (active == 1)
                    {
                        oBtn.Image = new Bitmap(GetType(), "Resource.Vision.jpg");
                        oBtn.Tag = 1;
                        ManualVisDevOn = VisDevOn = true;
                        DmcCmd = "NV=0";
                        // Exactly two tabs means the vision page is not present, so switching
                        // vision on adds it back. With any other tab count the tab set is left
                        // alone.
                        if (IWinutil.TabcontrolMain.Controls.Count == 2)
                            IWinutil.TabcontrolMain.Controls.Add(IWinutil.TabpageVision);
                    }
                    else
                    {
                        oBtn.Image = new Bitmap(GetType(), "Resource.NoVision.jpg");
                        oBtn.Tag = 0;
                        ManualVisDevOn = VisDevOn = false;
                        DmcCmd = "NV=1";
                    }

                    // As with pick and place, NV=0 or NV=1 goes to the controller only when a
                    // motion controller is attached.
                    if (!_dmc.NoMotionCotroller) _dmc.GetDMCApiObject.apiCommand(DmcCmd, ref sCmd);
                }
            }
        }

        /// <summary>
        /// Converts degrees to controller counts by multiplying by THETACNTDEG. The cast drops the
        /// fraction toward zero. Because of checked, a product outside the long range throws
        /// OverflowException instead of wrapping.
        /// </summary>
        public long Deg2Cnt(double RotAmt)
        {
            return checked((long)(RotAmt * THETACNTDEG));
        }

        /// <summary>
        /// Converts a distance on the X, Y or Z axis to counts at 20000 counts per unit, so 0.75
        /// units gives 15000. Any other axis yields 0. The result stays a double, so fractional
        /// counts are not rounded.
        /// </summary>
        public double Unit2Cnt(AxesId Axis, double Units)
        {
            // Zero returns before the axis is examined, so even an unsupported axis gives 0 here.
            if (Units == 0) return 0;

            double cntPerUnit;
            switch (Axis)
            {
                case AxesId.dmcX:
                    cntPerUnit = 20000;
                    break;

                case AxesId.dmcY:
                    cntPerUnit = 20000;
                    break;

                case AxesId.dmcZ:
                    cntPerUnit = 20000;
                    break;

                default:
                    return 0;
            }

            return Units * cntPerUnit;
        }
        #endregion

        #region "DMC Interface"
        /// <summary>
        /// Process deferred responses to commands sent to the DMC.
        /// </summary>
        /// <param name="response">Response received from the DMC.</param>
        public void DispatchCommand(string response)
        {
            string cmd = string.Empty;
            string sStatus = string.Empty;
            int iScanPos = 0;
            int iRow = 0;
            int iCol = 0;
            // IsBatchReportTack is cleared on every call. Only the WTDN and DONE branches set it,
            // so the WELDED branch always sees it false.
            IsBatchReportTack = false;
            // The exact responses PIKVIS, PLAVIS and TOPLACE first check nest vacuum when the
            // machine is homed, running and has the vacuum chuck enabled. Responses that only
            // contain those words, and every other response, skip this block.
            if (SysHome && RunFlag && VacuumChuckEnable &&
                (response == "PIKVIS" || response == "PLAVIS" || response == "TOPLACE"))
            {
                //SM8500 has I/O board only. It does not have CB bitwise control
                //So, there is no need to send the enable/disable bitwise command to DMC
                //just check for OUT56
                dmcObject.GetDMCApiObject.apiCommand("MG @OUT[56]", ref cmd);
                // When the queried output reads back as 0.0000 it is set with SB56. The 500 ms
                // pause with DoEvents lets the vacuum build before the reading below.
                if (cmd.IndexOf("0.0000") > -1)
                {
                    dmcObject.GetDMCApiObject.apiCommand("SB56", ref cmd);
                    Application.DoEvents();
                    Thread.Sleep(500);
                }

                ReadAnalogs(1, 6);
                // After ReadAnalogs(1, 6), _analog[3] is compared with MinNestVac. A lower reading
                // stops the run with an error, and the response is not processed any further.
                if (MinNestVac > _analog[3])
                {
                    sMessage = "Insufficient Nest Vacuum Error!";
                    SetCustomControlBehavior(sMessage, Color.Yellow, Color.Red);
                    IWinutil.TabcontrolMain.SelectedIndex = 0;

                    RunFlag = false;
                    ErrFlag = true;
                    SendStopCommand(false);
                    return;
                }
            }

            // A SPARK response is handled only when it differs from the previous response kept in
            // _sCompare. A repeat of the identical text is not treated as a new spark and falls
            // into the else branch below instead.
            if ((response.IndexOf("SPARK") > -1) && (_sCompare != response))
            {   
                 if (WeldMonitorOption)
                   {
                    if (SparkDetection)
                    {
                        // Part status 256 is shown once if any child of PACustomControl is a
                        // Panel; the loop stops at the first match.
                        for (int i = 0; i < IWinutil.PACustomControl.Controls.Count; i++)
                        {
                            if (IWinutil.PACustomControl.Controls[i].GetType().Name.Equals("Panel"))
                            {
                                DisplayPartStatus(CurPart, 256);
                                break;
                            }
                        }
                        // With StopWhenFinishPallet set, the spark is only recorded and the cycle
                        // carries on. Otherwise the machine is stopped here.
                        if (!StopWhenFinishPallet)
                            {
                                _sCompare = response;
                                SendStopCommand(false);                               

                                // _fDoNotShowMessage is set before the dialog, so while it stays
                                // set, further sparks stop the machine without a second dialog.
                                // ShowDialog blocks until the operator closes it, and only then
                                // are the park command and the lid check sent.
                                if (!_fDoNotShowMessage)
                                {
                                    _fDoNotShowMessage = true;
                                    _WldMessage = new WeldMonitorErrorMessage();
                                    _WldMessage.ErrorMessage.Text = "Weld process out of limits\r\nClose this window to move\r\npallet and electrodes to park position. \r\nClick Start to continue\r\n";
                                    _WldMessage.ShowDialog();
                                    SendParkCommand();
                                    CheckLidOnPickStem(true);
                                }
                                return;
                            }
                    }
                 }

                // When monitoring is off or the stop is deferred, the spark response is only
                // remembered; nothing else in this method runs for it.
                _sCompare = response;
            }
            else
            {
                // Every non-spark response becomes the new comparison value for the spark test
                // above.
                _sCompare = response;

                // A question mark marks a command the controller rejected. The message box blocks
                // this thread until dismissed. The response then skips the named handlers and
                // still passes through the VERVIS-to-fallback chain below.
                if (response.IndexOf("?") > -1)
                    MessageBox.Show("DMC Command Error : " + response);
                else
                {
                    // Each handler in this chain matches by substring and returns when it matches.
                    // Only responses matching none of them reach the chain after it, so the order
                    // of tests decides which handler wins.
                    if (response.IndexOf("PON") > -1)
                    {
                        PwrOn = true;
                        SetCustomControlBehavior("POWER ON!!!", Color.Navy, Color.Yellow);
                        EnableNoPowerControl(true);
                        return;
                    }
                    else if (response.IndexOf("POFF") > -1)
                    {
                        // Power loss also clears SysHome, so the machine must be homed again. The
                        // message is shown only when InitializeMotionController is true.
                        PwrOn = false;
                        SysHome = false;
                        if (InitializeMotionController.Equals(true))
                            SetCustomControlBehavior("POWER OFF!!!", Color.Navy, Color.Red);
                        return;
                    }
                    else if (response.IndexOf("HOMED") > -1)
                    {
                        // On homing, RunFlag is cleared so the cycle waits for Start. Travel
                        // limits are then sent, the home button picture is reset, and jog and
                        // start are enabled again.
                        SysHome = true;
                        RunFlag = false;
                        SetTravelLimits();
                        SetCustomControlBehavior("Welder Home reference established!", Color.Navy, Color.Yellow);
                        IWinutil.BtnHome.Image.Dispose();
                        IWinutil.BtnHome.Image = new Bitmap(GetType(), "Resource.HomeUp.jpg");
                        IWinutil.BtnHome.Tag = 0;
                        SetCustomControlEnable(true);
                        IWinutil.BtnJog.Enabled = true;
                        IWinutil.StartButton.Enabled = true;
                        return;
                    }
                    else if (response.IndexOf("WTFIN") > -1)
                    {
                        // Rot picks the weld schedule for the next pass: 1 for an X pass, 2 for a
                        // Y pass. The pass number shown is WldCycPtr plus one, so pointer 0 reads
                        // as pass 1.
                        if (Rot)
                        {
                            if (!LoadHF25Schedule(1))
                            MessageBox.Show(string.Format("Error downloading weld schedule to HF25 for weld X pass {0}.", WldCycPtr + 1));
                        }
                        else
                        {
                            if (!LoadHF25Schedule(2))
                            MessageBox.Show(string.Format("Error downloading weld schedule to HF25 for weld Y pass {0}.", WldCycPtr + 1));
                        }
                        return;
                    }
                    else if (response.IndexOf("WTDN") > -1)
                    {
                        // After a tack weld, a TW batch record spans from _weldStartTime to now,
                        // with one-based row and column. IsBatchReportTack stays set for the rest
                        // of this call.
                        IsBatchReportTack = true;
                        if (IsBatchReportStarted)
                        {
                            iRow = IWinutil.CurrentSchedule.Parts[(int)CurPart].Row + 1;
                            iCol = IWinutil.CurrentSchedule.Parts[(int)CurPart].Col + 1;
                            IWinutil.AddRecordToBatchData(_weldStartTime, DateTime.Now, CurPart, "TW", iRow, iCol, 2);
                        }
                        DmcCmd = "THOLD=" + IWinutil.CurrentSchedule.TackHold;
                        // A failed THOLD send pushes 412 onto _errStack without stopping the
                        // method. Schedule 0 is still loaded afterwards.
                        if (!SendDMCCommand(DmcCmd, out cmd))
                            _errStack.Add(412);

                        if (!LoadHF25Schedule(0))
                            MessageBox.Show(string.Format("Error downloading weld schedule to HF25 for weld Y pass {0}", WldCycPtr + 1));
                        return;
                    }
                    else if (response.IndexOf("TOPLACE") > -1)
                    {
                        // The row and column labels are updated through the UIThread helper, shown
                        // one-based.
                        AcknowledgeDMCRcv();
                        string sCmd = string.Empty;
                        this.IWinutil.LabelRowMain.UIThread(delegate { IWinutil.LabelRowMain.Text = Convert.ToString(IWinutil.CurrentSchedule.Parts[(int)CurPart].Row + 1); });
                        this.IWinutil.LabelColumnMain.UIThread(delegate { IWinutil.LabelColumnMain.Text = Convert.ToString(IWinutil.CurrentSchedule.Parts[(int)CurPart].Col + 1); });
                        // A pending Stop click is consumed here, and no place command is sent for
                        // this part.
                        if (_fStopCommandClick)
                        {
                            _fStopCommandClick = false;
                            return;
                        }
                        ReadAnalogs(1, 6);
                        // Pick vacuum is checked unless the weld option is TACKONLYTACKELECT. A
                        // low reading is retried once after 500 ms, and only a second low reading
                        // stops the run.
                        if ((IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions != TACKONLYTACKELECT) && (MinPickVac > _analog[1]))
                        {
                            Thread.Sleep(500);
                            ReadAnalogs(1, 6);
                            if (MinPickVac > _analog[1])
                            {
                                sMessage = "Insufficient Vacuum Error!";
                                SetCustomControlBehavior(sMessage, Color.Yellow, Color.Red);
                                this.IWinutil.TabcontrolMain.UIThread(delegate { IWinutil.TabcontrolMain.SelectedIndex = 0; });
                                RunFlag = false;
                                ErrFlag = true;
                                SendStopCommand(false);
                                return;
                            }
                        }
                        // OffsetMatrix holds a per-part string split on colon or comma, which must
                        // have at least four fields: a value parsed into lidAT, then the X, Y and
                        // rotation offsets. For example, 0:0.5,-0.25,1.5 gives lidXT 0.5, lidYT
                        // -0.25 and lidTT 1.5.
                        char[] sep = new char[] { ':', ',' };
                        double lidAT;
                        double lidXT = 0;
                        double lidYT = 0;
                        double lidTT= 0;

                        if (OffsetMatrix[CurPart] != null)
                         {
                            string cusomLidOffsets = OffsetMatrix[CurPart];
                            string[] split = cusomLidOffsets.Split(sep);
                            bool offsetSuccess = true;
                            // The TryParse calls run in sequence and stop at the first failure.
                            // Any failure logs and resets all three offsets to zero, so the part
                            // is placed with no custom offset rather than a partial one.
                            if (offsetSuccess)
                                offsetSuccess = double.TryParse(split[0], out lidAT);
                            if (offsetSuccess)
                                offsetSuccess = double.TryParse(split[1], out lidXT);
                            if (offsetSuccess)
                                offsetSuccess = double.TryParse(split[2], out lidYT);
                            if (offsetSuccess)
                                offsetSuccess = double.TryParse(split[3], out lidTT);
                            if (!offsetSuccess)
                            {
                                _logger.Log("Custom Lid Offsets failed to Parse");
                                lidXT = 0;
                                lidYT = 0;
                                lidTT= 0;
                            }
                           
                         }

                        // In manual run mode with the base found, the lid adjustment is sent at
                        // once. Adjustments within 0.0001 of zero are flattened to 0 first.
                        if (((int)RunModed != 0) && (RunModed == RunMode.MANUAL) && (!fFindBaseVisionErr))
                        {
                            LidAdjX = Math.Abs(LidAdjX) > 0.0001 ? LidAdjX : 0;
                            LidAdjY = Math.Abs(LidAdjY) > 0.0001 ? LidAdjY : 0;
                            // The three adjustments and WTPLACE=1 go out as one
                            // semicolon-separated command. For example, LidAdjX 0.5 plus lidXT
                            // 0.25 sends V_LDADJX=15000. The rotation is ThetaOffset plus lidTT in
                            // degrees, converted by Deg2Cnt.
                            sCmd = "V_LDADJX=" + Convert.ToString(Unit2Cnt(AxesId.dmcX, LidAdjX + lidXT)) + ";V_LDADJY=" + Convert.ToString(Unit2Cnt(AxesId.dmcY, LidAdjY + lidYT)) + ";V_LDADJR=" + Convert.ToString(Deg2Cnt(Convert.ToDouble(ThetaOffset + lidTT))) + ";WTPLACE=1";
                            SendDMCCommand(sCmd, out cmd);
                            // The same count values are stored in _log for WriteLogData, which the
                            // DONE branch calls when pick and place is on.
                            _log.LidAdjustRot = Deg2Cnt(Convert.ToDouble(ThetaOffset + lidTT));
                            _log.LidAdjustX =  Unit2Cnt(AxesId.dmcX, LidAdjX + lidXT); 
                            _log.LidAdjustY = Unit2Cnt(AxesId.dmcY, LidAdjY + lidYT);                             
                            return;
                        }

                        // When place vision failed to find the base, this part is skipped.
                        // DoNextLidPlace advances, a completed cycle parks and checks the lid
                        // stem, and pick and place restarts if still cycling. The flag is then
                        // cleared so the next TOPLACE is not taken as a failure.
                        if (fFindBaseVisionErr)
                        {
                            sMessage = "Couldn't find Part base!!!";
                            SetCustomControlBehavior(sMessage, Color.Yellow, Color.Red);
                            DoNextLidPlace();
                            if (CycCompleted)
                            {
                                SendParkCommand();
                                Thread.Sleep(1000);
                                CheckLidOnPickStem(true);
                            }
                            if ((PPCycle) && (PPDevOn || VisDevOn)) InitiatePickPlace();
                            fFindBaseVisionErr = false;
                            return;
                        }
                        // Non-manual modes send the same adjustment and place command, without
                        // flattening tiny adjustments.
                        sCmd = "V_LDADJX=" + Convert.ToString(Unit2Cnt(AxesId.dmcX, LidAdjX + lidXT)) + ";V_LDADJY=" + Convert.ToString(Unit2Cnt(AxesId.dmcY, LidAdjY + lidYT)) + ";V_LDADJR=" + Convert.ToString(Deg2Cnt(Convert.ToDouble(ThetaOffset+lidTT))) + ";WTPLACE=1";
                        SendDMCCommand(sCmd, out cmd);
                        _log.LidAdjustRot = Deg2Cnt(Convert.ToDouble(ThetaOffset+lidTT));
                        _log.LidAdjustX = Unit2Cnt(AxesId.dmcX, LidAdjX + lidXT);
                        _log.LidAdjustY =  Unit2Cnt(AxesId.dmcY, LidAdjY + lidYT);
                        return;
                    }
                    else if (response.IndexOf("PIKVIS") > -1)
                    {
                        // PIKVIS
                        AcknowledgeDMCRcv();
                        string sVisCmd = string.Empty;
                        var Vok = false;
                        // A Stop click is consumed only outside lid-find and base-find modes; in
                        // those modes the vision step still runs.
                        if (_fStopCommandClick && !fFindLid && !fFindBase)
                        {
                            _fStopCommandClick = false;
                            return;
                        }
                        // In lid-find mode, STEP=1;PPOFF=1 is sent through the raw API before
                        // vision runs.
                        if (fFindLid)
                            dmcObject.GetDMCApiObject.apiCommand("STEP=1;PPOFF=1", ref cmd);
                        // fWaitMove adds a 200 ms settle before vision runs and is then cleared,
                        // so it applies only once.
                        if (fWaitMove)
                        {
                            Thread.Sleep(200);
                            fWaitMove = false;
                        }

                        // Cycle check mode runs pick vision with false as its last argument and
                        // answers VVR=9. While parts remain and vision is on, it bypasses vision
                        // and starts the next pick and place.
                        if (ChkMode)
                        {
                            VisionMgr.PickVision(ref VisionMgr.VisSch, IWinutil.VisDisplayMain, false);
                            SendDMCCommand("VVR=9", out cmd);
                            if (CurPartPtr <= (IWinutil.CurrentSchedule.Parts.GetUpperBound(0)) && VisDevOn)
                            {
                                fByPassVision = true;
                                BeginPPSeq();
                                InitiatePickPlace();
                            }
                            //  Cycle Check Mode
                            return;
                        }
                        // A true result from PickVision takes the lid error path below; false
                        // means the lid was found.
                        Vok = VisionMgr.PickVision(ref VisionMgr.VisSch, IWinutil.VisDisplayMain, true);
                        if (Vok)
                        {
                            _fLidVisionError = true;
                            SendDMCCommand("VVR=9", out cmd);
                            // Outside lid-find mode, the failed lid is skipped by fetching
                            // another. fVacuumError is cleared first and checked after, so only a
                            // vacuum error raised during GetNextLid stops the machine.
                            if (!fFindLid)
                            {
                                fVacuumError = false;
                                GetNextLid();
                                if (fVacuumError)
                                    SendStopCommand(false);

                            }

                            UpdateVisStatus(RunVisMode.LidFind);
                            SetAF1250CustomControlText("Error locating lid");
                            if (StopOnVisionError)
                                SendStopCommand(false);

                            fLidFound = false;
                            return;
                        }
                        // When the lid is found, VVR=1 goes first, then the lid centre in counts;
                        // an XCtr of 1.25 sends VCX=25000. VAROT is Deg2Cnt(0), which is 0,
                        // because the lid rotation is folded into VAROT at PLAVIS.
                        fLidFound = true;
                        Vok = SendDMCCommand("VVR=1", out cmd);
                        sVisCmd = "VCX=" + Convert.ToString(Unit2Cnt(AxesId.dmcX, VisionMgr.LidPos.XCtr)) + ";VCY=" + Convert.ToString(Unit2Cnt(AxesId.dmcY, VisionMgr.LidPos.YCtr)) + ";VAROT=" + Convert.ToString(Deg2Cnt(0));
                        SendDMCCommand(sVisCmd, out cmd);
                        // PickTime is stamped only on a successful pick vision.
                        _log.PickTime = DateTime.Now;
                        UpdateVisStatus(RunVisMode.LidFind);
                        return;
                    }
                    else if (response.IndexOf("PLAVIS") > -1)
                    {
                        // PLAVIS
                        AcknowledgeDMCRcv();
                        // Stop and settle handling mirrors PIKVIS, with STEP=1 sent in base-find
                        // mode.
                        bool Ok = false;
                        string sCmd = string.Empty;
                        if (_fStopCommandClick && !fFindLid && !fFindBase)
                        {
                            _fStopCommandClick = false;
                            return;
                        }
                        if (fFindBase)
                            dmcObject.GetDMCApiObject.apiCommand("STEP=1", ref cmd);
                        if (fWaitMove)
                        {
                            Thread.Sleep(200);
                            fWaitMove = false;
                        }

                        // In cycle check mode, reaching the last part with welding off ends the
                        // place array.
                        if (ChkMode)
                        {
                            Ok =  VisionMgr.PlaceVision(ref VisionMgr.VisSch, IWinutil.VisDisplayMain, false);
                            sCmd = "VVR=9";
                            SendDMCCommand(sCmd, out cmd);
                            if (CurPartPtr == (IWinutil.CurrentSchedule.Parts.GetUpperBound(0)) && !WeldDevOn)
                                EndOfPlaceArray();
                            //Cycle check mode
                            return;
                        }
                        // As with pick vision, a true result here means the base was not located.
                        Ok = VisionMgr.PlaceVision(ref VisionMgr.VisSch, IWinutil.VisDisplayMain, true);
                        if (Ok)
                        {
                            // fFindBaseVisionErr is read by the next TOPLACE and PARK responses.
                            // With ErrHaltImmediate the run halts; otherwise the place array is
                            // ended.
                            fFindBaseVisionErr = true;
                            if (ErrHaltImmediate)
                            {
                                sMessage = "Error locating Base!!!";
                                SetCustomControlBehavior(ErrorMessage, Color.Yellow, Color.Red);
                                RunFlag = false;
                            }
                            else
                                EndOfPlaceArray();

                            UpdateVisStatus(RunVisMode.BaseFind);
                            sCmd = "VVR=9";
                            SendDMCCommand(sCmd, out cmd);
                            SetAF1250CustomControlText("Error locating Base");
                            // Status 32 is what the failure paths in this method give a part, and
                            // the DONE branch tests for it.
                            DisplayPartStatus(CurPart, 32);
                            if (StopOnVisionError)
                                SendStopCommand(false);
                            return;
                        }
                        //  Place vision okay
                        if (fFindBase)
                            DisplayPartStatus(CurPart, 4);
                        UpdateVisStatus(RunVisMode.BaseFind);
                        double ROT = 0;
                        // The lid must turn by the difference of the two found angles. A base at
                        // 3.5 degrees and a lid at 1.0 degree send VAROT as Deg2Cnt(2.5).
                        ROT = VisionMgr.BasePos.Rot - VisionMgr.LidPos.Rot;
                        sCmd = "VCX=" + Convert.ToString(Unit2Cnt(AxesId.dmcX, VisionMgr.BasePos.XCtr)) + ";VCY=" + Convert.ToString(Unit2Cnt(AxesId.dmcY, VisionMgr.BasePos.YCtr)) + ";VAROT=" + Convert.ToString(Deg2Cnt(ROT)) + ";VVR=1";
                        SendDMCCommand(sCmd, out cmd);
                        _log.PlaceArrayPos = CurPart;
                        // The pick position is the zero-based row-major index of the last pick.
                        // With 5 columns, LastPaRows 3 and LastPaCols 2, it is 5 times 2 plus 1,
                        // which is 11.
                        _log.PickArrayPos = (IWinutil.CurrentSchedule.pickarray[CurPickArray].PaCols * (IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows - 1) + (IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols - 1));
                        _log.PlaceTime = DateTime.Now;
                        // The log records the first schedule in the chain, not necessarily the one
                        // currently running.
                        _log.ScheduleName = _firstScheduleNameInChain;
                        return;
                    }
                }


                if (response.IndexOf("VERVIS") > -1)
                {
                    // VERVIS
                    string sCmd = string.Empty;
                    // A pending Stop click is consumed, and no VVR reply is sent for this
                    // verification.
                    if (_fStopCommandClick)
                    {
                        _fStopCommandClick = false;
                        return;
                    }

                    // A true result means the placement check failed, and only VVR=9 is sent then.
                    if (VisionMgr.VerifyPlaceVision(ref VisionMgr.VisSch))
                    {
                        SetAF1250CustomControlText("Error Verifying lid placement!");
                        DisplayPartStatus(CurPart, 32);
                        UpdateVisStatus(RunVisMode.PlaceVerify);
                        sCmd = "VVR=9";
                        SendDMCCommand(sCmd, out cmd);
                        // ErrHaltImmediate halts the run without moving on; otherwise
                        // DoNextLidPlace advances to the next part.
                        if (ErrHaltImmediate)
                        {
                            SetAF1250CustomControlText("Error Verifying Lid Placement!");
                            RunFlag = false;
                            // Waits for reset, no retry
                        }
                        else
                        {
                            DoNextLidPlace();
                            // Waits for reset, retry without lid
                        }
                        return;
                    }
                    // A verified placement answers VVR=1, and the method ends since no later
                    // branch can match.
                    UpdateVisStatus(RunVisMode.PlaceVerify);
                    sCmd = "VVR=1";
                    SendDMCCommand(sCmd, out cmd);
                }
                else if (response.IndexOf("DONE") > -1)
                {
                    // DONE
                    AcknowledgeDMCRcv();
                    // WriteLogData runs before the Stop check, so the pick and place record is
                    // written even when the stop flag is then consumed.
                    if (PPDevOn)
                        WriteLogData();
                    if (_fStopCommandClick)
                    {
                        _fStopCommandClick = false;
                        return;
                    }
                    // With the run already stopped, nothing after the log write happens.
                    if (!RunFlag)
                        return;
                    // Elapsed time is in whole seconds from Environment.TickCount divided by 1000.
                    // A tick count of 125000 with TimeSt 120 gives Etime 5, which is added to
                    // SysRunTime before TimeSt restarts.
                    if ((!ChkMode) && (PPDevOn))
                    {
                        PPCount += 1;
                        Etime = Environment.TickCount / 1000 - TimeSt;
                        if (!ChkMode)
                        {
                            SysRunTime += Etime;
                        }
                        TimeSt = Environment.TickCount / 1000;
                    }
                    // A part already marked 32 by a vision or controller error keeps that status.
                    // Any other part is marked 4, the LED colours are reset and both vision error
                    // flags are cleared.
                    if (IWinutil.CurrentSchedule.Parts[(int)CurPart].Status != 32)
                    {
                        DisplayPartStatus(CurPart, 4);
                        ((NationalInstruments.UI.WindowsForms.Boolean)IWinutil.LEDMain).OffColor = Color.FromArgb(0, 78, 152);
                        ((NationalInstruments.UI.WindowsForms.Boolean)IWinutil.LEDMain).OnColor = Color.FromArgb(0, 78, 152);
                        fFindBaseVisionErr = false;
                        this._fLidVisionError = false;
                    }
                    // A weld sequence started in check mode consumes this DONE and stops here.
                    if (fStartWeldSeqInCheckMode)
                    {
                        fStartWeldSeqInCheckMode = false;
                        return;
                    }
                    IsBatchReportTack = true;
                    if (IsBatchReportStarted)
                    {
                        iRow = IWinutil.CurrentSchedule.Parts[(int)CurPart].Row + 1;
                        iCol = IWinutil.CurrentSchedule.Parts[(int)CurPart].Col + 1;
                        // The pick and place batch record uses a one-second window ending now,
                        // with the type TPP.
                        DateTime dtFin = DateTime.Now;
                        DateTime dtStart = dtFin.AddSeconds(-1);
                        IWinutil.AddRecordToBatchData(dtStart, dtFin, CurPart, "TPP", iRow, iCol, 2);
                    }
                    // On a false result the method stops here. When AuerBoatLdr and fGetNewBoat
                    // are both set, DoStartSw first runs synchronously on this thread through the
                    // delegate.
                    if (!DoNextLidPlace())
                    {
                        if (AuerBoatLdr && fGetNewBoat)
                        {
                            __StartNewDoStartSeq startSeq = new __StartNewDoStartSeq(DoStartSw);
                            startSeq.Invoke();
                        }
                        return;
                    }
                    fVacuumError = false;
                    GetNextLid();
                    if (fVacuumError)
                        SendStopCommand(false);

                    // Any run mode whose value is not 0 clears RunFlag after each place, so the
                    // next part needs a new start.
                    if ((int)RunModed != 0) RunFlag = false;

                    // On the last part, with neither weld nor vision on, the place array is ended
                    // here.
                    if (CurPartPtr == IWinutil.CurrentSchedule.Parts.GetUpperBound(0) && !WeldDevOn && !VisDevOn)
                        EndOfPlaceArray();
                }
                else if (response.IndexOf("WELDED") > -1)
                {
                    // WELDED
                    AcknowledgeDMCRcv();
                    this.IWinutil.LabelRowMain.UIThread(delegate { IWinutil.LabelRowMain.Text = Convert.ToString(IWinutil.CurrentSchedule.Parts[(int)CurPart].Row + 1); });
                    this.IWinutil.LabelColumnMain.UIThread(delegate { IWinutil.LabelColumnMain.Text = Convert.ToString(IWinutil.CurrentSchedule.Parts[(int)CurPart].Col + 1); });

                    // With spark monitoring on, this branch pauses 877 ms while pumping messages
                    // before the pass is recorded.
                    if (WeldMonitorOption)
                    {
                        if (SparkDetection)
                        {
                            Application.DoEvents();
                            Thread.Sleep(877);
                        }
                    }

                    // A pending Stop click is consumed, and this pass is neither counted nor
                    // recorded.
                    if (_fStopCommandClick)
                    {
                        _fStopCommandClick = false;
                    }
                    else
                    {
                        if (!ChkMode && WeldDevOn)
                        {
                            iWldCount += 1;
                            Etime = Environment.TickCount / 1000 - TimeSt;
                            TimeSt = Environment.TickCount / 1000;
                        }
                        if (WeldMonitorOption)
                        {
                           
                            // With weld monitoring on, CB35;CB36 is sent after each pass, followed
                            // by a 10 ms pause.
                            SendDMCCommand("CB35;CB36", out cmd);
                            Thread.Sleep(10);
                           
                        }
                        // CompletedWldPass holds the zero-based pass index. With WeldCnt 3,
                        // pointer 2 is the last pass and the part gets 64; pointers 0 and 1 give
                        // 8.
                        IWinutil.CurrentSchedule.Parts[(int)CurPart].CompletedWldPass = WldCycPtr;
                        if ((WldCycPtr + 1) == IWinutil.CurrentSchedule.WeldCnt)
                        {
                            // IsBatchReportTack was cleared at the top of this call and this
                            // branch never sets it. The weld record is therefore written whenever
                            // a batch report is running, with the pass index as its type.
                            if (!IsBatchReportTack)
                            {
                                if (IsBatchReportStarted)
                                {
                                    iRow = IWinutil.CurrentSchedule.Parts[(int)CurPart].Row + 1;
                                    iCol = IWinutil.CurrentSchedule.Parts[(int)CurPart].Col + 1;
                                    IWinutil.AddRecordToBatchData(_weldStartTime, DateTime.Now, CurPart, (IWinutil.CurrentSchedule.Parts[(int)CurPart].CompletedWldPass).ToString(), iRow, iCol, 2);
                                }
                            }
                            DisplayPartStatus(CurPart, 64);
                            BatchReport_TotPassed += 1;
                            // In a chain schedule, a part finished with status 64 is promoted to
                            // 1024.
                            if (_fStartChainSchedule)
                            {
                                if (IWinutil.CurrentSchedule.Parts[(int)CurPart].Status == 64)
                                    IWinutil.CurrentSchedule.Parts[(int)CurPart].Status = 1024;
                            }
                        }
                        else
                        {
                            if (!IsBatchReportTack)
                            {
                                if (IsBatchReportStarted)
                                {
                                    iRow = IWinutil.CurrentSchedule.Parts[(int)CurPart].Row + 1;
                                    iCol = IWinutil.CurrentSchedule.Parts[(int)CurPart].Col + 1;
                                    IWinutil.AddRecordToBatchData(_weldStartTime, DateTime.Now, CurPart, (IWinutil.CurrentSchedule.Parts[(int)CurPart].CompletedWldPass).ToString(), iRow, iCol, 2);
                                }
                            }
                            DisplayPartStatus(CurPart, 8);
                        }
                        IsBatchReportTack = false;
                        // SetNewWeldPart may clear _fWeldInProcess; if it stays set, the method
                        // returns. If it is cleared, check mode ends the place array, or the boat
                        // loader starts a new sequence.
                        if (_fWeldInProcess)
                        {
                            //Flag that the finishing Part Number has been Checked
                            SetNewWeldPart();
                            if (!_fWeldInProcess)
                            {
                                if (ChkMode)
                                {
                                    //Cycle check mode
                                    EndOfPlaceArray();
                                }
                                else if (AuerBoatLdr && fGetNewBoat)
                                {
                                    __StartNewDoStartSeq startSeq = new __StartNewDoStartSeq(DoStartSw);
                                    startSeq.Invoke();
                                }
                                else
                                {
                                    // Stream mode, cycle stopped
                                }
                            }
                            else
                                return;
                        }
                    }
                }
                else
                {
                    // MError is cleared for every response that reaches this point, so a response
                    // without ERROR leaves it at 0.
                    MError = 0;
                    if (response.IndexOf("ERROR") > -1)
                    {
                        //Critical assumption in SendDMCcommand, it picks up these responses 
                        //Firts, then it checks the queued responses, so, they get seen, but not
                        //Executed.
                        IWinutil.StartButton.Tag = 0;
                        IWinutil.StartButton.Value = false;

                        // The code is the text after the first space, so ERROR 101 yields 101.
                        // Convert.ToInt32 throws FormatException when that text is not an integer.
                        if (response.IndexOf(" ") > -1)
                            iScanPos = response.IndexOf(" ");

                        MError = Convert.ToInt32(response.Substring(iScanPos + 1, response.Length - iScanPos - 1));
                        if (MError == 95)
                            SetAF1250CustomControlText("Error communicating with DMC");

                        // Codes of 100 and above go through the switch, and unlisted codes do
                        // nothing. Codes 101 and 103 return before MError is reset, so it keeps
                        // their value.
                        if (MError >= 100)
                        {
                            switch (MError)
                            {
                                case 100: CycOvr = true; /*Cycle Overrun*/ break;
                                case 101:
                                    SetAF1250CustomControlText(" Waiting for Lid at Ready Position");
                                    return;
                                case 103:
                                    // Code 103 enables the force calibration timer and ticks its
                                    // check box when that window exists, each step through
                                    // UIThread.
                                    if (_forceCalibration != null)
                                    {
                                        _forceCalibration.UIThread(delegate { _forceCalibration.ForceTimer.Enabled = true; });
                                        _forceCalibration.UIThread(delegate { _forceCalibration.ForceCheck.Enabled = true; });
                                        _forceCalibration.UIThread(delegate { _forceCalibration.ForceCheck.Checked = true; });
                                    }
                                    return;
                                case 110:
                                    SetAF1250CustomControlText("Magazine Elevator Home!");
                                    break;
                                case 117:
                                    SetAF1250CustomControlText("Cannot sense any Magazine to Load!");
                                    break;

                                case 200:
                                    SetAF1250CustomControlText("Special Control file error.");
                                    RunFlag = false;
                                    ErrFlag = true;
                                    break;
                                case 800:
                                    SetAF1250CustomControlText("Pick & Place Inhibit input active!");
                                    RunFlag = false;
                                    break;
                            }
                            MError = 0;
                            System.Windows.Forms.Application.DoEvents();
                        }
                        else
                        {
                            // Codes below 100 stop the run and set ErrFlag. A homed machine also
                            // marks the current part 32. Code 3 gets no status message here, and
                            // the next lid is fetched when fAdvanceNextLid is set.
                            if (SysHome)
                            {
                                if (RunFlag)
                                    sStatus = "REDO";
                                DisplayPartStatus(CurPart, 32);
                            }
                            RunFlag = false;
                            ErrFlag = true;
                            if (MError != 3) // Motion error not announced here
                                SetAF1250CustomControlText("Error communicating with DMC");
                            DoDmcError();
                            if (fAdvanceNextLid)
                            {
                                fVacuumError = false;
                                GetNextLid();
                                if (fVacuumError)
                                    SendStopCommand(false);
                            }
                        }
                    }
                    else if (response.IndexOf("SD") > -1)
                    {
                        // Any response holding SD that matched nothing earlier marks the weld
                        // sequence done, stops the run, reports status and releases the start
                        // button.
                        WSeqDone = true;
                        RunFlag = false;
                        SendDmcStatus();
                            IWinutil.StartButton.Tag = 0;
                            IWinutil.StartButton.Value = false;
                       
                    }
                    else
                    {
                        if (response.IndexOf("LID HOME") > -1)
                        {
                            SetAF1250CustomControlText(" Lid Elevator Home!");
                        }
                        else if (response.IndexOf("PARK") > -1)
                        {
                            // The else binds to the inner if. With a base vision error, no message
                            // is shown; otherwise UserContinueRequired chooses between the
                            // continue prompt and Parked!. The run stops in every case.
                            if (!fFindBaseVisionErr)
                                if (UserContinueRequired)
                            {

                                SetCustomControlBehavior("First Pass Complete.\r\nPress Start to continue.", Color.Navy, Color.Yellow);
                                IWinutil.TabcontrolMain.UIThread(delegate { IWinutil.TabcontrolMain.SelectedIndex = 0; });
                            }
                                else
                                    SetAF1250CustomControlText(" Parked!");
                            RunFlag = false;
                            IWinutil.StartButton.UIThread(delegate { IWinutil.StartButton.Tag = 0; });
                            IWinutil.StartButton.UIThread(delegate { IWinutil.StartButton.Value = false; });
                        }
                        else
                        {
                            // Any response not recognised above is shown as is on the status line.
                            SetAF1250CustomControlText(response);
                        }
                        System.Windows.Forms.Application.DoEvents();
                    }
                }
            }
        }
        #endregion

        #region "User Interface"
        /// <summary>Disable the interface except Stop, run control and mode buttons</summary>
        /// <param name="bEnable"></param>
        /// <remarks>
        /// <list>
        /// <item>Run control buttons are [Load], [Start], [Reset], [Jog], and [Home].</item>
        /// <item>Mode buttons are [Pick & Place], [Vision], and [Weld] and [Single schedule/Chain schedule] button.</item>
        /// </list>
        /// </remarks>
        public void SetCustomControlEnable(bool bEnable)
        {
            // Invoke, unlike the BeginInvoke used elsewhere here, blocks the caller until the
            // controls have changed on the start button's thread.
            if (IWinutil.StartButton.InvokeRequired)
            {
                setCustomControlEnableDelegate d = SetCustomControlEnable;
                object[] args = { bEnable };
                IWinutil.StartButton.Invoke(d, args);
                
            }
            else
            {
                // Only the menu, start, jog and tab controls change. The 100 ms sleep with
                // DoEvents runs on the UI thread right after the change.
                IWinutil.MenuIO.Enabled = bEnable;
                IWinutil.StartButton.Enabled = bEnable;
                IWinutil.BtnJog.Enabled = bEnable;
                IWinutil.TabcontrolMain.Enabled = bEnable;
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(100);
            }
            
        }

        /// <summary>
        /// Update the Status line at the bottom of the Main window
        /// </summary>
        /// <param name="text"></param>
        private void SetAF1250CustomControlText(string text)
        {
            // The update is posted with BeginInvoke, so callers on other threads return before the
            // text changes, and posted messages apply in posting order.
            if (this._FormObject.InvokeRequired)
            {
                this._FormObject.BeginInvoke(new MethodInvoker(() => SetAF1250CustomControlText(text)));
            }
            else
                if (IWinutil.AF1250CustomControl.Text != text)
            {
                 // Text equal to the current status is ignored and not logged, so a message
                 // repeated many times is logged once until a different message replaces it.
                 IWinutil.AF1250CustomControl.Text = text;
                    LogProcessParam(text);

            }
        }

#endregion
    }
}
