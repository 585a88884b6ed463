/*
 * Drives a machine's boat transfer, lid and base vision searches, and the export and import of
 * schedule packages, using a motion controller reached through dmcObject and the form controls
 * reached through IWinutil. Boat handling is built from GetInput, which reads one controller input
 * as 1, 0 or -1 on error, plus loops that poll inputs every 100 ms while Application.DoEvents
 * keeps the window responsive. GetBoat and RemoveBoat rotate the table clear, park, then call
 * UnLoadBoat, UnloadDone and LoadBoat in that order. The export unpacks the schedule's vision
 * archive into Data\Temp, adds database tables as XML, a lid offset file and Version.txt, and zips
 * them as an .afm file. The import checks that Version.txt and writes the files back.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;

using System.Reflection;
using nControls = NationalInstruments.UI.WindowsForms;

using Ionic.Zip;
using Cognex.VisionPro.ToolBlock;
using Cognex.VisionPro.ToolGroup;
using ValleVo;

namespace SelreFen
{
    /// <summary>   Window utility. </summary>
    public partial class WindowUtility
    {
        /// <summary>   The dmc object. </summary>
        public DALDATIX.DMC dmcObject
        {
            // Returns the _dmc field; every controller call in this code goes through
            // dmcObject.GetDMCApiObject.apiCommand.
            get { return _dmc; }
        }

        /// <summary>   Gets a value indicating whether this  is tab page click. </summary>
        public bool IsTabPageClick
        {
            get
            { return _fTabWasClicked; }
            set
            { _fTabWasClicked = value; }
        }

        /// <summary>   Gets a value indicating whether this  is spark detection. </summary>
        public bool SparkDetection
        {
            get
            { return _fSparkDetection; }
            set
            { _fSparkDetection = value; }
        }

        /// <summary>   Gets/sets a value indicating whether this  is stop when finish pallet. </summary>
        public bool StopWhenFinishPallet
        {
            get
            { return _fStopWhenFinishPallet; }
            set
            { _fStopWhenFinishPallet = value; }
        }

        /// <summary>   Gets a value indicating whether this  is need schedule to run. </summary>
        public bool IsNeedScheduleToRun
        {
            get
            { return _fNeedScheduleToRun; }
        }

        /// <summary>   Gets a value indicating whether this  is need place array schedule. </summary>
        public bool IsNeedPlaceArraySchedule
        {
            get
            { return _fNeedPlaceArraySchedule; }
        }
        
        /// <summary>   Gets/sets a value indicating whether this  is need to create place array control. </summary>
        public bool IsNeedToCreatePlaceArrayControl
        {
            get
            { return _fNeedToCreatePlaceArrayControl; }
            set
            { _fNeedToCreatePlaceArrayControl = value; }
        }

        /// <summary>   true if this object is camera enabled. </summary>
        public static bool isCameraEnabled = true;

        /// <summary>   true to batch report tack. </summary>
        public static bool BatchReportTack = false;
        /// <summary>   true to batch report change electode. </summary>
        public static bool BatchReportChangeElectode = false;
        /// <summary>   Full pathname of the batch report file. </summary>
        public static string _BatchReportFilePath = "";
        /// <summary>   Number of batch report totals. </summary>
        public static int _BatchReport_TotCount = 0;
        /// <summary>   The batch report total passed. </summary>
        public static int _BatchReport_TotPassed = 0;
        /// <summary>   The batch report total electrode changed count. </summary>
        public static int _BatchReport_TotElecChangedCount = 0;

        /// <summary>   Initializes the vision data. </summary>
        public void InitializeVisionData()
        {
            // Read calibration data when the software starts.
            VisionMgr.ReadVisCalabration();
            // Vision preferences are read after the calibration data.
            VisionMgr.ReadVisPref();
        }

        /// <summary>   Displays vision options. </summary>
        ///
        /// <param name="frmObject">    The form object. </param>

        private void OpenVisionOptionDialog(object frmObject)
        {
            // Never read here; it is only declared.
            string sMessage = string.Empty;

            // The dialog stays closed while a weld or a homing run is active, so vision settings
            // cannot change during motion.
            if (_fWeldInProcess || _fHomeInProcess)
                return;

            // Determine which vision option (Teach-in, Calibrate, or Lid Offsets)
            VisionScheduleOption visionScheduleOption = new VisionScheduleOption();
            // Places the dialog just right of the vision schedule button in screen coordinates:
            // with button Left 10, parent Left 20, form X 100 and button width 80, Left becomes 10
            // + 20 + 100 + 80 + 4 = 214.
            visionScheduleOption.Left = IWinutil.BtnVisionSchedule.Left + IWinutil.BtnVisionSchedule.Parent.Left + ((Form)frmObject).DesktopLocation.X + IWinutil.BtnVisionSchedule.Width + 4;
            // The vertical offset adds the button's Top and Height to the form's Y plus 11, which
            // puts the dialog below the button.
            visionScheduleOption.Top = ((Form)frmObject).DesktopLocation.Y + IWinutil.BtnVisionSchedule.Top + IWinutil.BtnVisionSchedule.Height + 11;
            // The dialog receives the logged-in user's access level.
            visionScheduleOption.AccessLevel = IWinutil.CurrentUserInfo.AccessLevel;

            // Shown modally, so the code below runs only after the operator picks an option or
            // cancels.
            visionScheduleOption.ShowDialog();
            // "CANCEL" leaves everything unchanged; "CALIBRATE" opens calibration, and any other
            // option opens the schedule editor.
            if (!visionScheduleOption.SelectedOption.Equals("CANCEL"))
            {
                // Keeps the chosen option in sVisionScheduleSelection for use outside this method.
                sVisionScheduleSelection = visionScheduleOption.SelectedOption;
                if (!visionScheduleOption.SelectedOption.Equals("CALIBRATE"))
                {
                    // The editor is disposed and set to null after each use, so a new one is built
                    // on every open.
                    if (_visionScheduleEdit == null)
                        _visionScheduleEdit = new VisionScheduleEdit(this, dmcObject);

                    // fEnterVision and fExitVision are set around the modal editor; fExitVision is
                    // cleared again only after the schedule has been reloaded below.
                    fEnterVision = true;
                    _visionScheduleEdit.ShowDialog();
                    _visionScheduleEdit.Dispose();
                    _visionScheduleEdit = null;
                    fExitVision = true;

                    //Re-set pickarray to update vision tools
                    if (IWinutil.CurrentSchedule.pickarray != null)
                    {
                        // Reads the current pick array entry and writes it back to the same index,
                        // the step the comment above calls a re-set.
                        GarsaRix.PickArray temp = IWinutil.CurrentSchedule.pickarray[CurPickArray];
                        IWinutil.CurrentSchedule.pickarray[CurPickArray] = temp;
                    }

                    // Reloads the current schedule by name so the edits made in the editor are in
                    // effect.
                    GetSchedule(IWinutil.CurrentSchedule.ScheduleName, false);
                    // The four find flags are cleared after the reload so that no lid or base
                    // search is still pending.
                    fFindLidBaseCommand = false;
                    fFindLidCommand = false;
                    fFindBaseCommand = false;
                    fFindBaseVision = false;
                    fExitVision = false;
                }
                else
                {
                    // Calibration is shown modally and disposed before the vision schedule is
                    // restored.
                    VisionCalibration visionCalibration = new VisionCalibration(this);
                    visionCalibration.ShowDialog();
                    visionCalibration.Dispose();
                    visionCalibration = null;

                    // Called only after the calibration dialog has closed.
                    VisionMgr.RestoreVisSch(); //Restore schedule
                }
            }
        }

        /// <summary>   Find base. </summary>

        public void FindBase()
        {
            // sMessage receives controller replies and is not inspected.
            string sMessage = string.Empty;
            bool bVisCommandWasIssued = false;

            // The find flags are exclusive: a base search sets fFindBase and clears fFindLid.
            fFindBase = true;
            fFindLid = false;

            // Turn vision on before issuing commands, if it is off
            if (!VisDevOn)
            {
                // bVisCommandWasIssued records whether vision was switched on here, so only a
                // state this method changed is restored at the end.
                VisDevOn = true;
                bVisCommandWasIssued = true;
            }

            // ErrFlag is cleared before the sequence starts.
            ErrFlag = false;
            try
            {
                //temporarily turn off the power for safety
                if (!SendDMCCommand("PPOFF=1", out sMessage))
                    return;

                // Unlike the other find methods, FindBase stops here when BeginPPSeq returns true.
                if (BeginPPSeq()) return;

                // RunFlag is set before InitiatePickPlace runs the sequence, and WSeqDone is
                // cleared after it.
                RunFlag = true;
                InitiatePickPlace();
                
                WSeqDone = false;

                // Restore vision to original state
                if (bVisCommandWasIssued)
                {
                    VisDevOn = false;
                    // NV=1 goes to the controller only when vision was off on entry, matching the
                    // flag reset above.
                    SendDMCCommand("NV=1", out sMessage);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + " at FindBase Subroutine");
            }
        }

        /// <summary>   Find base vision. </summary>

        public void FindBaseVision()
        {
            // Follows the same steps as FindBase, except that the result of BeginPPSeq is not
            // checked.
            string sMessage = string.Empty;
            bool bVisCommandWasIssued = false;

            fFindBase = true;
            fFindLid = false;

            // Turn vision on before issuing commands, if it is off
            if (!VisDevOn)
            {
                VisDevOn = true;
                bVisCommandWasIssued = true;
            }

            ErrFlag = false;
            try
            {
                //temporarily turn off the power for safety
                if (!SendDMCCommand("PPOFF=1", out sMessage))
                    return;

                // The return value is ignored, so the sequence starts whatever BeginPPSeq returns.
                BeginPPSeq();

                RunFlag = true;
                InitiatePickPlace();
                
                WSeqDone = false;

                // Restore vision to original state
                if (bVisCommandWasIssued)
                {
                    VisDevOn = false;
                    // Vision is switched off again only if this method switched it on.
                    SendDMCCommand("NV=1", out sMessage);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + " at FindBaseVision Subroutine");
            }
        }

        /// <summary>   Find lid vision. </summary>

        public void FindLidVision()
        {
            // Unlike FindLid, no flags are kept for restoring, so power and vision stay on after
            // this method.
            string sMessage = string.Empty;

            // A lid search sets fFindLid and clears fFindBase.
            fFindLid = true;
            fFindBase = false;

            ErrFlag = false;

            // Sets PPDevOn and VisDevOn to true before the single controller command that turns
            // both on.
            if (!PPDevOn)
                PPDevOn = true;

            if (!VisDevOn)
                VisDevOn = true;

            try
            {
                //Turn on power and vision
                if (!SendDMCCommand("PPOFF=0;NV=0", out sMessage))
                    return;

                // Stores the last pick row and column into the current pick array before the
                // sequence begins.
                IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows = iLastPaRow;
                IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols = iLastPaCol;
                BeginPPSeq();

                RunFlag = true;
                InitiatePickPlace();

                WSeqDone = false;

                // Pumps pending window messages, then pauses 100 ms before returning to the
                // caller.
                Application.DoEvents();

                Thread.Sleep(100);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + " at FindLidVision Subroutine");
            }
        }

        /// <summary>   Find lid. </summary>

        public void FindLid()
        {
            // Like FindLidVision, but it remembers which devices it switched on and, after the
            // search, moves to the next pick position and restores them.
            string sMessage = string.Empty;
            bool bVisCommandWasIssued = false;
            bool bPowerCommandWasIssued = false;

            fFindLid = true;
            fFindBase = false;

            ErrFlag = false;

            // Turn power on before issuing commands, if it is off
            if (!PPDevOn)
            {
                // bPowerCommandWasIssued makes sure power is turned off again only if it was off
                // on entry.
                PPDevOn = true;
                bPowerCommandWasIssued = true;
            }

            // Turn vision on before issuing commands, if it is off
            if (!VisDevOn)
            {
                VisDevOn = true;
                bVisCommandWasIssued = true;
            }

            try
            {
                //Turn on power and vision
                if (!SendDMCCommand("PPOFF=0;NV=0", out sMessage))
                    return;

                BeginPPSeq();

                RunFlag = true;
                InitiatePickPlace();
                
                WSeqDone = false;

                Application.DoEvents();

                // Waits 200 ms after the sequence before moving on to the next pick position.
                Thread.Sleep(200);

                // The pick position advances before power and vision are restored.
                SetNextPickPos();

                // Restore vision and power to original state
                if (bPowerCommandWasIssued)
                    PPDevOn = false;

                if (bVisCommandWasIssued)
                {
                    VisDevOn = false;
                    SendDMCCommand("NV=1", out sMessage);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + " at FindLid Subroutine");
            }

        }

        /// <summary>   Gets an input. </summary>
        ///
        /// <param name="ioNum">    The io number. </param>
        ///
        /// <returns>   The input. </returns>

        public int GetInput(int ioNum)
        {
            // Returns 1 or 0 for the state of input ioNum, or -1 after showing an error message
            // when the controller call fails or its reply cannot be read.
            string DmcCmd = string.Empty;
            string Result = string.Empty;
            string sValue = string.Empty;

            try
            {
                // Asks the controller to print input ioNum; for ioNum 17 the command is "MG,
                // @IN[17]".
                DmcCmd = string.Format("MG, @IN[{0}]", ioNum);
                // A null return from apiCommand marks a failed call; Result then holds the text
                // shown to the operator.
                if (dmcObject.GetDMCApiObject.apiCommand(DmcCmd, ref Result) == null)
                {
                    MessageBox.Show("Error reading Digital Input status!!\r\n" + Result, "DMC Communication Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return -1;
                }
                else
                    sValue = Result;

                // Spaces are removed and only the first character is kept: a reply " 1.0000"
                // becomes "1.0000", then "1", which returns 1.
                sValue = sValue.Replace(" ", "");
                // An empty reply makes Substring throw, which the catch below turns into -1.
                sValue = sValue.Substring(0, 1);

                // Any digit other than 1 returns 0; a first character that is not a digit throws
                // and returns -1.
                if (Convert.ToInt32(sValue).Equals(1))
                    return 1;
                else
                    return 0;
            }
            catch (Exception ex)
            {
                // Callers that compare the result with 1 or 0 treat the -1 from this path as
                // neither state.
                MessageBox.Show(ex.Message + " at GetInput Subroutine");
                return -1;
            }
        }

        /// <summary>   Unload boat. </summary>
        ///
        /// <returns>   true if it succeeds, false if it fails. </returns>

        private bool UnLoadBoat()
        {
            // Returns true once input 17 reads 1, with the message that the boat went back to the
            // magazine; returns false after about ten seconds without it.
            int retry = 0;
            int count = 0;
            string result = string.Empty;

            // Output 47 is cleared and output 56 is cleared before the unload request is signalled
            // on output 48.
            dmcObject.GetDMCApiObject.apiCommand("CB47", ref result);

            sMessage = "Send UnLoadRequest";
            SetCustomControlBehavior(sMessage, Color.Navy, Color.Yellow);

            dmcObject.GetDMCApiObject.apiCommand("CB56", ref result);

            // Each wait pumps window messages first so the form keeps repainting during the 100 ms
            // pause.
            Application.DoEvents();
            Thread.Sleep(100);

            // The inner loop returns in both of its outcomes, so SB48 is sent once per call and
            // retry is never incremented.
            while (retry < 50) //retry 50 times
            {
                // Sets output 48 to signal the unload request.
                dmcObject.GetDMCApiObject.apiCommand("SB48", ref result);

                Application.DoEvents();
                Thread.Sleep(100);

                // Polls input 17 up to 100 times at 100 ms; a -1 from GetInput counts as not
                // arrived.
                while (count < 100)
                {
                    // Input 17 reading 1 is taken as the boat having reached the magazine.
                    if (GetInput(17).Equals(1))
                    {
                        sMessage = "Boat was transfer\r\nback to magazine";
                        SetCustomControlBehavior(sMessage, Color.Yellow, Color.Lime);

                        // On arrival, output 50 is cleared, and output 48 is cleared 100 ms later,
                        // which ends the request.
                        dmcObject.GetDMCApiObject.apiCommand("CB50", ref result);

                        Thread.Sleep(100);

                        dmcObject.GetDMCApiObject.apiCommand("CB48", ref result);

                        return true;
                    }
                    // count is incremented before the check, so the 100th failed read returns
                    // false without another sleep.
                    count += 1;
                    
                    if (count == 100)
                    {
                        sMessage = "Unable to unload boat";
                        SetCustomControlBehavior(sMessage, Color.Yellow, Color.Red);

                        return false;
                    }

                    Application.DoEvents();
                    Thread.Sleep(100);
                }
            }
            // Reached only if the loop exits without returning, which the inner loop's returns do
            // not allow.
            return false;

        }

        /// <summary>   Clear column main. </summary>
        private void ClearColumnMain() => this.IWinutil.LabelColumnMain.Text = string.Empty;

        /// <summary>   Clear row main. </summary>
        private void ClearRowMain() => this.IWinutil.LabelRowMain.Text = string.Empty;

        /// <summary>   Led off color main. </summary>
        private void SetLedMainOffColor() => ((nControls.Boolean)this.IWinutil.LEDMain).OffColor = Color.Black;

        /// <summary>   Led on color main. </summary>
        private void SetLedMainOnColor() => ((nControls.Boolean)this.IWinutil.LEDMain).OnColor = Color.Black;

        /// <summary>   Select all part. </summary>
        private void SelectAllParts1() => this.IWinutil.PACustomControl.SelectAllPart((object)null, (EventArgs)null);

        /// <summary>   Select all part. </summary>
        private void SelectAllParts2() => this.IWinutil.PACustomControl.SelectAllPart((object)null, (EventArgs)null);

        /// <summary>   Start button tag. </summary>
        private void ResetStartButtonTag1() => this.IWinutil.StartButton.Tag = 0;

        /// <summary>   Start button value main. </summary>
        private void ResetStartButtonValue1() => ((nControls.Boolean)this.IWinutil.StartButton).Value = false;

        /// <summary>   Tab control main selected index. </summary>
        private void SelectFirstMainTab1() => this.IWinutil.TabcontrolMain.SelectedIndex = 0;

        /// <summary>   Select all part part array custom control. </summary>
        private void SelectAllParts3() => this.IWinutil.PACustomControl.SelectAllPart((object)null, (EventArgs)null);

        /// <summary>   Select all part part array custom control. </summary>
        private void SelectAllParts4() => this.IWinutil.PACustomControl.SelectAllPart((object)null, (EventArgs)null);

        /// <summary>   Select all part part array custom control, sent by the control itself. </summary>
        private void SelectAllPartsFromControl() => this.IWinutil.PACustomControl.SelectAllPart((object)this.IWinutil.PACustomControl, (EventArgs)null);

        /// <summary>   Start button 1 tag. </summary>
        private void ResetStartButtonTag2() => this.IWinutil.StartButton.Tag = 0;

        /// <summary>   Start button 1 value main. </summary>
        private void ResetStartButtonValue2() => ((nControls.Boolean)this.IWinutil.StartButton).Value = false;

        /// <summary>   Tab control main 1 selected index. </summary>
        private void SelectFirstMainTab2() => this.IWinutil.TabcontrolMain.SelectedIndex = 0;

        /// <summary>   Label row main text. </summary>
        private void ShowCurrentPartRow() => this.IWinutil.LabelRowMain.Text = Convert.ToString(this.IWinutil.CurrentSchedule.Parts[this.CurPart].Row + 1);

        /// <summary>   Label column main text. </summary>
        private void ShowCurrentPartColumn() => this.IWinutil.LabelColumnMain.Text = Convert.ToString(this.IWinutil.CurrentSchedule.Parts[this.CurPart].Col + 1);

        /// <summary>   Tab control main selected index. </summary>
        private void SelectFirstMainTab3() => this.IWinutil.TabcontrolMain.SelectedIndex = 0;

        /// <summary>
        /// Read-only view of Rot; nothing in this code sets it.
        /// </summary>
        public bool Rotated
        {
            get
            {
                return Rot;
            }
        }

        /// <summary>
        /// Returns true at once unless input 29 reads 1; in that case it waits up to 150 polls at
        /// 100 ms, about 15 s, for input 29 to drop to 0.
        /// </summary>
        private bool UnloadDone()
        {
            int retry = 0;
            int status = -1;

            // A -1 read error on this first read counts as not 1, so the method returns true.
            status = GetInput(29);

            Application.DoEvents();
            Thread.Sleep(100);

            if (status == 1)
            {
                for (; retry < 150; retry += 1)
                {
                    // A later read of -1 does not equal 0, so errors keep the wait going until the
                    // retry limit.
                    if (GetInput(29) == 0)
                        return true;

                    Application.DoEvents();
                    Thread.Sleep(100);
                }
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Waits for the magazine to signal load ready on input 28, requests a boat, and waits for
        /// input 17 to read 0 before running the rotation program; returns true only on that path.
        /// </summary>
        private bool LoadBoat()
        {
            int retry = 0;
            int count = 0;
            int Ready = -7;
            string result = string.Empty;
            bool boolValue1 = false;
            bool boolValue2 = false;

            // boolValue1 and boolValue2 make each status message and the SB47 request happen once
            // per call, not on every poll.
            sMessage = "Check LoadReady";
            SetCustomControlBehavior(sMessage, Color.Navy, Color.Yellow);

            // retry is reset to 0 at 50 below, so this condition stays true while input 28 reads
            // 1; the loop ends through _fStop, a read error or a result.
            while (retry < 50) //retry 50 times
            {
                // _fStop is consumed here and _fLoopForBoat cleared before the method returns
                // false.
                if (_fStop)
                {
                    _fStop = false;
                    _fLoopForBoat = false;
                    break;
                }

                // _fLoopForBoat is set while the method waits and cleared on the stop and success
                // paths.
                _fLoopForBoat = true;

                // Input 28 reading 0 is treated as load ready; 1 means the magazine is not ready
                // yet.
                Ready = GetInput(28);
                Application.DoEvents();
                Thread.Sleep(100);

                // A controller read error ends the method at once with false.
                if (Ready == -1)
                    return false;
                else if (Ready == 0)
                {
                    // The load request on output 47 is set the first time input 28 reads 0.
                    if (boolValue1.Equals(false))
                    {
                        sMessage = "Load Ready";
                        SetCustomControlBehavior(sMessage, Color.Yellow, Color.Red);
                        sMessage = "Send Load Request";
                        SetCustomControlBehavior(sMessage, Color.Navy, Color.Yellow);

                        dmcObject.GetDMCApiObject.apiCommand("SB47", ref result);

                        boolValue1 = true;
                    }

                    // Output 50 is cleared before polling for the boat, and set again once the
                    // boat arrives.
                    dmcObject.GetDMCApiObject.apiCommand("CB50", ref result);

                    // count is reset to 0 each time it reaches 50, so this loop ends on its count
                    // only when MinForce is 50 or less; otherwise only input 17 or _fStop end it.
                    while (count < MinForce)
                    {
                        if (_fStop)
                        {
                            break;
                        }

                        if (boolValue2.Equals(false))
                        {
                            sMessage = "Check boat at \r\ntransfer position";
                            SetCustomControlBehavior(sMessage, Color.NavajoWhite, Color.Yellow);
                            boolValue2 = true;
                        }

                        // Input 17 reading 0 is taken as the boat sitting at the transfer
                        // position.
                        if (GetInput(17).Equals(0))
                        {
                            sMessage = "Boat at transfer position";
                            SetCustomControlBehavior(sMessage, Color.Yellow, Color.Lime);

                            // On arrival, output 50 is set and BoatLoaded marked before the
                            // request on output 47 is cleared.
                            dmcObject.GetDMCApiObject.apiCommand("SB50", ref result);

                            // BoatLoaded is set here; nothing in this code clears it.
                            BoatLoaded = true;
                            dmcObject.GetDMCApiObject.apiCommand("CB47", ref result);

                            Application.DoEvents();
                            Thread.Sleep(100);
                            // Output 56 is set 100 ms after the request is cleared.
                            dmcObject.GetDMCApiObject.apiCommand("SB56", ref result);

                            Application.DoEvents();
                            Thread.Sleep(100);

                            // Starts the controller program labelled #PRC90.
                            dmcObject.GetDMCApiObject.apiCommand("XQ#PRC90", ref result);

                            // Waits in 250 ms steps while input 7 reads 1; a -1 error also ends
                            // the wait.
                            while (GetInput(7).Equals(1))
                            {
                                Application.DoEvents();
                                Thread.Sleep(250);
                            }

                            // _fLoopForBoat is cleared only on this success path, and after a stop
                            // that is caught at the loop top.
                            _fLoopForBoat = false;

                            return true;
                        }
                        count += 1;

                        // Every 50 failed polls, about five seconds, the operator is asked to
                        // check the boat, and the count starts over.
                        if (count == 50)
                        {
                            sMessage = "Boat couldn't transfer\r\nto tableplease check boat \r\nat transfer position";
                            SetCustomControlBehavior(sMessage, Color.Yellow, Color.Red);
                            count = 0;
                        }

                        Application.DoEvents();
                        Thread.Sleep(100);
                    }
                    // Leaving the inner loop without the boat, or on _fStop, ends the outer loop
                    // too, and the method returns false.
                    break;
                }
                else if (Ready >= 0)
                {
                    // GetInput returns only -1, 0 or 1, so this branch handles input 28 reading 1.
                    retry += 1;
                    
                    // Every 50 polls, about five seconds, the magazine warning is shown again and
                    // retry is reset.
                    if (retry == 50)
                    {
                        sMessage = "Boat wasn't load\r\nplease check Auerboat Magazine";
                        SetCustomControlBehavior(sMessage, Color.Yellow, Color.Red);
                        retry = 0;
                    }
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
            }
             // Reached through either break: a stop request or an inner loop that ended without
             // the boat.
             return false;
        }

        /// <summary>
        /// When called off the UI thread, it queues itself on the checkbox's thread with
        /// BeginInvoke, without blocking, and that second call sets Enabled.
        /// </summary>
        public void EnableNoPowerControl(bool enable) {
            if (IWinutil.CkbNoWeldPower.InvokeRequired)
                IWinutil.CkbNoWeldPower.BeginInvoke(new __delEnableNoPowerControl(EnableNoPowerControl), new object[] { enable });
            else
                IWinutil.CkbNoWeldPower.Enabled = enable;
        }

        /// <summary>
        /// Uses input 17 to choose: when it reads 1 the table is rotated clear and a boat is
        /// loaded; otherwise the boat on the table is unloaded first and a new one loaded after
        /// that.
        /// </summary>
        private void GetBoat()
        {
            string result = string.Empty;
            // In UnLoadBoat and RemoveBoat, input 17 reading 1 means the boat is back in the
            // magazine, so here there is nothing to unload.
            if (GetInput(17).Equals(1))
            {
                // While input 5 reads 1, the #ROTXPOS program runs again and each run is awaited
                // in one-second steps through ChkDmcRun.
                while (GetInput(5).Equals(1))
                {
                    // The rotation command is sent once per outer pass and then awaited before
                    // input 5 is checked again.
                    dmcObject.GetDMCApiObject.apiCommand("XQ#ROTXPOS", ref result);
                    
                    while (ChkDmcRun())
                    {
                        Application.DoEvents();
                        Thread.Sleep(1000);
                    }

                    // A stop from the IO board abandons the load between rotation runs and clears
                    // the flag for the next use.
                    if (_fStopCommandClick)
                    {// If the IO board issues a Stop Command, abort the process 
                        _fStopCommandClick = false;
                        return;
                    }
                }
                // The axes are parked before LoadBoat begins; its result is not used in this
                // branch.
                SendParkCommand();
                LoadBoat();
            }
            else
            {
                // This rotation loop does not check _fStopCommandClick, unlike the one in the
                // first branch.
                while (GetInput(5).Equals(1))
                {
                    dmcObject.GetDMCApiObject.apiCommand("XQ#ROTXPOS;", ref result);

                    while (ChkDmcRun())
                    { 
                    Application.DoEvents();
                    Thread.Sleep(1000);
                    }
                }

                // Output 56 is cleared before parking, and UnLoadBoat clears it again.
                dmcObject.GetDMCApiObject.apiCommand("CB56", ref result);

                Application.DoEvents();
                Thread.Sleep(100);

                // WaitDmcDone follows the park command here so that unloading starts only after
                // the controller finishes.
                SendParkCommand();
                WaitDmcDone();
                // Loading runs only after a successful unload and an unload-done signal; without
                // the signal, the operator is asked to unload by hand.
                if (UnLoadBoat())
                {
                    sMessage = "UnloadDone success";
                    SetCustomControlBehavior(sMessage, Color.Yellow, Color.Lime);
                    // UnloadDone is false only when input 29 stays 1 for its whole wait.
                    if (UnloadDone())
                    {
                        // The return on a failed load leaves the message LoadBoat last displayed.
                        if (!LoadBoat()) return;
                    }
                    else
                    {
                        sMessage = "Wait for Unload Done\r\nplease Unload Boat\r\nat transfer position";
                        SetCustomControlBehavior(sMessage, Color.Yellow, Color.Red);
                    }
                }
                else
                {
                    // A failed unload sets the status control's colours and text directly, not
                    // through SetCustomControlBehavior.
                    this.IWinutil.AF1250CustomControl.Color = Color.Yellow;
                    this.IWinutil.AF1250CustomControl.FontColor = Color.Red;
                    this.IWinutil.AF1250CustomControl.Text = "Unload Boat Fail\r\nplease check Boat\r\nat transfer position";
                }
            }
        }
        /// <summary>
        /// Runs the unload half of GetBoat without loading a new boat; with input 17 at 1 it only
        /// reports that there is nothing to remove.
        /// </summary>
        private void RemoveBoat()
        {
            string result = string.Empty;
            if (GetInput(17).Equals(1))
            {
                sMessage = "NO Boat to remove!!!";
                SetCustomControlBehavior(sMessage, Color.Yellow, Color.Red);
            }
            else
            {
                // Same rotate-clear loop as GetBoat, including the stop check between runs.
                while (GetInput(5).Equals(1))
                {
                    dmcObject.GetDMCApiObject.apiCommand("XQ#ROTXPOS;", ref result);

                    while (ChkDmcRun())
                    { 
                        Application.DoEvents();
                        Thread.Sleep(1000);
                    }

                    if (_fStopCommandClick)
                    {// If the IO board issues a Stop Command, abort the process 
                        _fStopCommandClick = false;
                        return;
                    }
                }
                // Output 56 is cleared, then the axes are parked and awaited before the unload
                // starts.
                dmcObject.GetDMCApiObject.apiCommand("CB56", ref result);

                Application.DoEvents();
                Thread.Sleep(100);
                SendParkCommand();
                WaitDmcDone();
                // The unload result is not used, so failure is reported only by UnLoadBoat's own
                // message.
                UnLoadBoat();
            }
        }

        /// <summary>
        /// Sends nothing unless LidElevMtr is true.
        /// </summary>
        private void LoadLidMagazine()
        {
            string result = string.Empty;
            if (LidElevMtr)
            {
                // Halts controller thread 2 and starts the #GLIDE program on that thread, in one
                // command.
                DmcCmd = "HX2;XQ#GLIDE,2";
                dmcObject.GetDMCApiObject.apiCommand(DmcCmd, ref result);
            }
        }

        /// <summary>   Schedule export. </summary>
        ///
        /// <param name="sFolderPath">      Full pathname of the folder file. </param>
        /// <param name="sScheduleName">    Name of the schedule. </param>

        public void ScheduleExport(string sFolderPath, string sScheduleName)
        {
            // The guard tests the current schedule's name, while every path below uses the
            // sScheduleName argument.
            if (IWinutil.CurrentSchedule.ScheduleName.Length > 0)
            {
                // An .afm of the same name left in Data is deleted before a new package is built.
                FileInfo fileExist = new FileInfo(Application.StartupPath + "\\Data\\" + sScheduleName + ".afm");
                
                if (fileExist.Exists)
                    fileExist.Delete();

                // Without the schedule's vision archive, the method does nothing and shows no
                // message.
                FileInfo fileInfo = new FileInfo(Application.StartupPath + "\\Data\\VisionData\\" + sScheduleName + ".zip");
                
                if (fileInfo.Exists)
                {
                    // The schedule's vision archive is unpacked into Temp first, so the table XML
                    // files, the lid offset text and Version.txt all end up beside its contents
                    // and are zipped together as one directory. What an earlier failed export or
                    // import left there is cleared first, as the import does.
                    if (Directory.Exists(Application.StartupPath + "\\Data\\Temp"))
                        Directory.Delete(Application.StartupPath + "\\Data\\Temp", true);
                    // Extraction throws IOException if an entry would land outside Temp, which
                    // ends the export.
                    ExtractArchive(Application.StartupPath + "\\Data\\VisionData\\" + sScheduleName + ".zip", Application.StartupPath + "\\Data\\Temp");

                    //
                    // The lid offsets are exported as a text file and zipped with the schedule
                    //
                    string sScheduleLidOffsetFileName = Application.StartupPath + "\\Data\\Lid Offsets\\" + sScheduleName + ".txt";
                    // The offset file has a header line and one line per fixture position.
                    if (!File.Exists(sScheduleLidOffsetFileName))
                    {//Create Lid Offset File if it does not Exist for exporting.
                        // A missing offset file is created with zero offsets so the package always
                        // carries one.
                        StreamWriter sw2 = new StreamWriter(sScheduleLidOffsetFileName);
                        sw2.Write("X(inch),Y(inch),R(degree) - Left to right and down order on fixture. Do not delete this line." + "\r\n");

                        // Writes XarraySiz × YarraySiz lines: a 3 × 2 fixture gives lines
                        // "1:0.0,0.0,0.0" through "6:0.0,0.0,0.0".
                        for (int i = 0; i < IWinutil.CurrentSchedule.XarraySiz * IWinutil.CurrentSchedule.YarraySiz; i++)
                            sw2.Write("{0}:0.0,0.0,0.0" + "\r\n", i + 1);
                        sw2.Close();
                        sw2 = null;
                    }
                    // The overwrite flag is false, so this throws if the schedule's vision archive
                    // itself holds a text file of this name.
                    File.Copy(sScheduleLidOffsetFileName, Application.StartupPath + "\\Data\\Temp\\" + sScheduleName + ".txt", false);

                    // Each call exports the rows of one table that match the key column and value.
                    _database.SingleTableToXml("ChainScheduleTable", "ScheduleName", sScheduleName);
                    _database.SingleTableToXml("HFPowerSupply", "ScheduleName", sScheduleName);
                    // PlaceArray is exported before PickArray because GetPickArrayNameFromXML
                    // reads Data\Temp\PlaceArray.xml to find the pick array key.
                    _database.SingleTableToXml("PlaceArray", "ScheduleName", sScheduleName);
                    // The pick array table is keyed by the name stored in the schedule's place
                    // array, not by the schedule name.
                    _database.SingleTableToXml("PickArray", "PickArrayName", GetPickArrayNameFromXML());
                    _database.SingleTableToXml("Schedule", "ScheduleName", sScheduleName);
                    _database.SingleTableToXml("TreeScheduleTable", "ItemName", sScheduleName);
                    _database.SingleTableToXml("Vision", "VisionName", sScheduleName);
                    _database.SingleTableToXml("WeldSchedule", "ScheduleName", sScheduleName);

                    // Version.txt holds two lines, the entry assembly version and then the OS
                    // string, which ScheduleImport reads in that order.
                    StreamWriter sw = new StreamWriter(Application.StartupPath + "\\Data\\Temp" + "\\Version.txt");

                    string version = string.Empty;
                    string os = string.Empty;
                    // GetVersion fills both strings; the OS string is always "32-Bit".
                    GetVersion(ref version, ref os);

                    sw.Write(version + RETURN_LINEFEED);
                    sw.Write(os + RETURN_LINEFEED);

                    sw.Close();
                    sw = null;

                    // Temp's contents are added at the root of the archive, so the import finds
                    // Version.txt and VisTools.vpp without any folder prefix.
                    using (ZipFile exportZip = new ZipFile())
                    {
                        // The archive is first saved in Data as <name>.zip and then moved and
                        // renamed to .afm in the target folder.
                        exportZip.AddDirectory(Application.StartupPath + "\\Data\\Temp", "");
                        exportZip.Save(Application.StartupPath + "\\Data\\" + sScheduleName + ".zip");
                    }

                    // tempFile is the archive just saved; outputFile is the destination chosen by
                    // the caller.
                    FileInfo tempFile = new FileInfo(Application.StartupPath + "\\Data\\" + sScheduleName + ".zip");
                    FileInfo outputFile = new FileInfo(sFolderPath + "\\" + sScheduleName + ".afm");
                    
                    // An existing destination is replaced only after the operator confirms.
                    if (outputFile.Exists)
                    {
                        DialogResult result = MessageBox.Show("Schedule " + sScheduleName + ".afm already exist!  Would you like to overwrite it?", "Schedule Warning",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                        
                        // On No, the package stays in Data as <name>.zip and no export message is
                        // shown.
                        if (result == DialogResult.Yes)
                        {
                            outputFile.Delete();
                            tempFile.MoveTo(sFolderPath + "\\" + sScheduleName + ".afm");
                            SetAF1250CustomControlText("Schedule " + sScheduleName + ".afm Exported");
                        }
                    }
                    else
                    {
                        // The move fails if sFolderPath does not exist, leaving Temp behind.
                        tempFile.MoveTo(sFolderPath + "\\" + sScheduleName + ".afm");
                        SetAF1250CustomControlText("Schedule " + sScheduleName + ".afm Exported");
                    }

                    // Temp is removed only on this path. If anything above throws, Temp stays, and
                    // the next export or import deletes it first.
                    Directory.Delete(Application.StartupPath + "\\Data\\Temp", true);
                }
            }
        }

        /// <summary>   Gets the pick array name from XML. </summary>
        ///
        /// <returns>   The pick array name from XML. </returns>

        private string GetPickArrayNameFromXML()
        {
            // Returns the text between <PickArrayName> and its closing tag in PlaceArray.xml,
            // which ScheduleExport has just written into Data\Temp.
            string lineString = string.Empty;
            // The path is built from the application base directory, not from
            // Application.StartupPath as elsewhere.
            string strpath = AppDomain.CurrentDomain.BaseDirectory + "Data\\Temp\\PlaceArray.xml";

            string[] strSplitterArr = null;
            string value = string.Empty;
            // Splitting at the first '>' and then at the first '<' isolates the element text.
            char[] charSplitter = new char[] { '>' };
            char[] useMachineSplitter = new char[] { '<' };

            // Every line is scanned, so if the tag appears more than once the last match wins.
            using (StreamReader sr = new StreamReader(strpath))
            {
                while (sr.Peek() >= 0)
                {
                    lineString = sr.ReadLine();

                    // A line holding the opening or the closing tag is parsed.
                    if (lineString.IndexOf("<PickArrayName>") > -1 || lineString.IndexOf("</PickArrayName>") > -1)
                    {
                        // "  <PickArrayName>Tray A</PickArrayName>" splits at the first '>' into "
                        // <PickArrayName" and "Tray A</PickArrayName>".
                        strSplitterArr = lineString.Split(charSplitter, 2);
                        value = strSplitterArr[1];
                        // The second part split at its first '<' gives "Tray A" as element 0.
                        strSplitterArr = value.Split(useMachineSplitter, 2);
                    }
                }
                sr.Close();
            }

            // With no matching line, strSplitterArr is still null and this throws
            // NullReferenceException.
            return strSplitterArr[0];
        }

        /// <summary>   Schedule import. </summary>
        ///
        /// <param name="sFullScheduleName">    Full pathname of the full schedule file. </param>

        public void ScheduleImport(string sFullScheduleName)
        {
            // fOverWrite becomes true only when both the vision archive and the database entry
            // exist and the operator agrees to update; it is passed to every table import.
            bool fOverWrite = false;
            // The schedule name is taken from the file name, so "C:\Out\Part1.afm" gives "Part1".
            string sScheduleName = Path.GetFileNameWithoutExtension(sFullScheduleName);

            FileInfo file = new FileInfo(sFullScheduleName);

            // A missing file only shows an error; nothing on disk changes.
            if (file.Exists)
            {
                FileInfo vppExist = new FileInfo(Application.StartupPath + "\\Data\\VisionData\\" + sScheduleName + ".zip");

                // A schedule counts as existing only when both its vision archive and its database
                // entry are there.
                if (vppExist.Exists && _database.Schedule_Exist(sScheduleName))
                {
                    DialogResult result = MessageBox.Show("Schedule " + sScheduleName + " already exist!  Would you like to update it?",
                        "Schedule Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

                    // Declining the update leaves everything untouched.
                    if (result == DialogResult.No)
                        return;
                    else
                        fOverWrite = true;
                }

                // Leftovers from an earlier run are removed first: the copied archive here and the
                // Temp folder below.
                FileInfo tempAFM = new FileInfo(Application.StartupPath + "\\Data\\" + sScheduleName + ".zip");

                if (tempAFM.Exists)
                    tempAFM.Delete();

                if (Directory.Exists(Application.StartupPath + "\\Data\\Temp"))
                    Directory.Delete(Application.StartupPath + "\\Data\\Temp", true);

                // The .afm is copied into Data as a .zip and unpacked from there, so the source
                // file is never changed.
                File.Copy(sFullScheduleName, Application.StartupPath + "\\Data\\" + sScheduleName + ".zip");

                // A path check in ExtractArchive throws before any entry that would leave Temp is
                // written.
                ExtractArchive(Application.StartupPath + "\\Data\\" + sScheduleName + ".zip", Application.StartupPath + "\\Data\\Temp");

                // Version.txt is read as two lines: version first, OS second, the order
                // ScheduleExport writes them.
                using (StreamReader sr = new StreamReader(Path.Combine(Application.StartupPath + "\\Data\\Temp", "Version.txt")))
                {
                    string line_version = sr.ReadLine();
                    string line_OS = sr.ReadLine();

                    // An empty version line skips the version check; the OS check below still
                    // applies.
                    if (line_version != string.Empty)
                    {
                        char[] charSplitter = new char[] { '.' };
                        string[] strSplitterArr = null;

                        strSplitterArr = line_version.Split(charSplitter, 4);

                        if (Convert.ToInt32(strSplitterArr[0]) != 3 || Convert.ToInt32(strSplitterArr[1]) != 4 || Convert.ToInt32(strSplitterArr[2]) < 28)
                        {
                            MessageBox.Show("Schedule file " + sScheduleName + " is older than Version 3.4.28.0!  It is not compatible with this 64-Bit software.",
                                "Schedule Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                            sr.Close();

                            Directory.Delete(Application.StartupPath + "\\Data\\Temp", true);
                            File.Delete(Application.StartupPath + "\\Data\\" + sScheduleName + ".zip");
                            

                            return;
                        }
                    }

                    // The OS line must be exactly "32-Bit", the value GetVersion always writes;
                    // anything else rejects the file and deletes the extracted copy.
                    if (line_OS != "32-Bit")
                    {
                        MessageBox.Show("Schedule file " + sScheduleName + ".afm is 64-Bit!  It is not compatible with this 32-Bit software.",
                            "Schedule Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                        sr.Close();

                        Directory.Delete(Application.StartupPath + "\\Data\\Temp", true);
                        File.Delete(Application.StartupPath + "\\Data\\" + sScheduleName + ".zip");

                        return;
                    }

                    sr.Close();
                }

                // The Lid Offset file is exported along with the schedule

                FileInfo visionFile = new FileInfo(Application.StartupPath + "\\Data\\Lid Offsets\\" + sScheduleName + ".txt");
                // Ask if user would like to restore offsets if the schedule already has one.
                if (isCameraEnabled && visionFile.Exists)
                {
                    // This question is asked only when the camera is enabled and this machine
                    // already has offsets for the schedule; with the camera disabled, the existing
                    // file is kept.
                    DialogResult result = MessageBox.Show("Would you like to overwrite the existing " + sScheduleName + ".txt lid offset file?\r\nNote: Lid offsets are not valid from machine to machine.", "Schedule Warning",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                    // On Yes, the exported offsets replace the local file; on No, the local file
                    // stays.
                    if (result == DialogResult.Yes)
                    {
                        // The overwrite flag is true here, since the file is known to exist.
                        File.Copy(Application.StartupPath + "\\Data\\Temp\\" + sScheduleName + ".txt", Application.StartupPath + "\\Data\\Lid Offsets\\" + sScheduleName + ".txt", true);
                    }
                }
                // A schedule without offsets on this machine takes the exported ones.
                else if (!visionFile.Exists)
                    File.Copy(Application.StartupPath + "\\Data\\Temp\\" + sScheduleName + ".txt", Application.StartupPath + "\\Data\\Lid Offsets\\" + sScheduleName + ".txt");

                // When updating, the schedule's vision archive is replaced only after a second
                // confirmation; a new schedule always gets one.
                if (fOverWrite)
                {
                    DialogResult result = MessageBox.Show("Would you like to update Schedule " + sScheduleName + "'s Vision file?", "Schedule Warning",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

                    // On No, the existing vision archive stays while the database tables are still
                    // updated below.
                    if (result == DialogResult.Yes)
                    {
                        // The archive holds only VisTools.vpp at its root, so the other package
                        // files in Temp are not added to it.
                        using (ZipFile zip = new ZipFile()) //The imported vision tool file is zipped into the VisionData folder
                        {
                            zip.AddFile(Application.StartupPath + "\\Data\\Temp\\VisTools.vpp", "");
                            zip.Save(Application.StartupPath + "\\Data\\VisionData\\" + sScheduleName + ".zip"); 
                        }
                    }
                }
                else
                {
                    // A new schedule's vision archive is written without asking, replacing any
                    // archive already under that name.
                    using (ZipFile zip = new ZipFile())
                    {
                        zip.AddFile(Application.StartupPath + "\\Data\\Temp\\VisTools.vpp", ""); //Zip up the vision tool
                        zip.Save(Application.StartupPath + "\\Data\\VisionData\\" + sScheduleName + ".zip"); //Save the Zip file with the new VPP inside
                    }
                }

                // Each table is imported from the XML in Temp with the same overwrite flag; the
                // order is weld, vision, tree, place, pick, chain, then schedule.
                _database.XmlToWeldScheduleTable(fOverWrite);
                _database.XmlToVisionTable(fOverWrite);
                _database.XmlToTreeScheduleTableTable(fOverWrite);

                _database.XmlToPlaceArrayTable(fOverWrite);
                _database.XmlToPickArrayTable(fOverWrite);
                _database.XmlToChainScheduleTableTable(fOverWrite);
                _database.XmlToScheduleTable(fOverWrite);
                
                // Temp and the copied archive are removed only when every step above has
                // succeeded; an exception leaves them for the next import or export to clear.
                Directory.Delete(Application.StartupPath + "\\Data\\Temp", true);
                File.Delete(Application.StartupPath + "\\Data\\" + sScheduleName + ".zip");

                SetAF1250CustomControlText("Schedule " + sScheduleName + ".afm Imported");
            }
            else
                MessageBox.Show("Schedule file " + sScheduleName + ".afm does not exist!", "Schedule Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>   Extracts all entries of an archive into the given folder. </summary>
        ///
        /// <param name="sZipPath">         Full pathname of the archive. </param>
        /// <param name="sTargetFolder">    Folder to extract into. </param>

        private static void ExtractArchive(string sZipPath, string sTargetFolder)
        {
            // The base path ends in a separator, so a sibling folder such as Data\Temp2 cannot
            // pass the prefix test for Data\Temp.
            string sBase = Path.GetFullPath(sTargetFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

            // Entries are checked and extracted one at a time, so entries before a rejected one
            // are already on disk when the exception is thrown.
            using (ZipFile zip = ZipFile.Read(sZipPath))
            {
                foreach (ZipEntry entry in zip)
                {
                    // Each entry name is resolved against the base: with base C:\App\Data\Temp\,
                    // "..\x.txt" becomes C:\App\Data\x.txt and is rejected.
                    string sTarget = Path.GetFullPath(Path.Combine(sBase, entry.FileName));
                    // The comparison ignores case, as Windows paths do.
                    if (!sTarget.StartsWith(sBase, StringComparison.OrdinalIgnoreCase))
                        throw new IOException("Archive entry " + entry.FileName + " is outside the extraction folder.");

                    // Existing files of the same name are replaced without asking.
                    entry.Extract(sTargetFolder, ExtractExistingFileAction.OverwriteSilently);
                }
            }
        }

        /// <summary>   Gets the version. </summary>
        ///
        /// <param name="version">  [in,out] The version. </param>
        /// <param name="os">       [in,out] The operating system. </param>

        public void GetVersion(ref string version, ref string os)
        {
            Version version_Info = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
            version = version_Info.ToString();

            // The OS string is always "32-Bit", the only value ScheduleImport accepts.
            os = "32-Bit";
        }

    }

}
