/*
 * Runs the cycle progression of a pick-and-place and weld machine. It logs process parameters and
 * per-placement CSV data, updates the lid and base vision indicators, sets axis travel limits on
 * the motion controller, and steps through parts, pick arrays and weld passes. DoNextLidPlace and
 * GetNextLid advance the pick-and-place sequence; when the place positions run out they stop,
 * park, or hand over to the weld cycle through BeginWeldSeq and StartWeldcyc. SetNewWeldPart steps
 * through the parts of a weld pass, moves on to the next enabled pass, and finishes in
 * WeldCycCompleted. Shared flags such as RunFlag, PPCycle, WeldCycle, CurPartPtr and WldCycPtr
 * carry the state between these calls.
 */
using System;
using MELDERIX_INI_AF1250;
using System.Windows.Forms;
using ZalveTra;
using System.IO;
using System.Drawing;
using DALDATIX;
using NationalInstruments.UI;
using NationalInstruments.UI.WindowsForms;

namespace SelreFen
{
    public partial class WindowUtility
    {
        /// <summary>
        /// Requires CurrentSchedule to be a GarsaRix.HFPowerSuppy, because current and spot spacing
        /// are read through that cast; any other schedule type makes the cast throw
        /// InvalidCastException. Weld speeds are read from the base schedule type directly.
        /// </summary>
        public void ReadAndLogProcessParam()
        {
            double CurrentX = ((GarsaRix.HFPowerSuppy)IWinutil.CurrentSchedule).Current1FeedbackX;
            double CurrentY = ((GarsaRix.HFPowerSuppy)IWinutil.CurrentSchedule).Current1FeedbackY;
            double WeldSpdX = IWinutil.CurrentSchedule.WeldSpeedX;
            double WeldSpdY = IWinutil.CurrentSchedule.WeldSpeedY;
            double SpacingX = ((GarsaRix.HFPowerSuppy)IWinutil.CurrentSchedule).SpotSpacingX;
            double SpacingY = ((GarsaRix.HFPowerSuppy)IWinutil.CurrentSchedule).SpotSpacingY;

            string logStr = string.Format("Process Params: CurrentX[{0}] CurrentY[{1}], WeldSpeedX[{2}], WeldSpeedY[{3}], SpacingX[{4}], SpacingY[{5}]",
                                          CurrentX, CurrentY, WeldSpdX, WeldSpdY, SpacingX, SpacingY);
            // Routed through LogProcessParam so the entry gets a line number, a timestamp and file
            // rollover.
            LogProcessParam(logStr);
        }

        #region Log Process Variable
        /// <summary>
        /// write a line to the process parameter log, starting a new file when the current one is full
        /// </summary>
        /// <param name="str"></param>
        public void LogProcessParam(string str)
        {
            // Serializes writers on this instance. The recursive call during rollover re-enters
            // this lock on the same thread, which Monitor allows.
            lock (this)
            {
                // Day and month have no leading zeros, and time parts are joined with dashes
                // instead of colons, so the same string can go into a file name.
                string currDate = string.Format("{0:d-M-yyyy HH-mm-ss}", DateTime.Now);

                // The logger is created on the first call and again after each rollover, which
                // sets it back to null.
                if (_commLogger == null)
                {
                    // The timestamp in the name gives each rollover its own file. The Log folder
                    // is not created here; WriteLogData creates it.
                    _commLogPath = Application.StartupPath + "\\Log\\ProcessParams_" + currDate + ".LOG";

                    _commLogger = NSpring.Logging.Logger.CreateFileLogger(_commLogPath, "{msg}");
                    _commLogger.IsBufferingEnabled = true;
                    _commLogger.BufferSize = 1000;
                    _commLogger.Open();

                    // The "START FILE" header written next is not numbered, so numbered data lines
                    // start at 1.
                    _lineCounter = 1;
                    _commLogger.Log("START FILE");
                }

                if (_lineCounter > _MAX_LINE)
                {
                    // The path is saved before the logger is dropped, because the next logger
                    // creation overwrites _commLogPath and the archive thread needs the old name.
                    _lastCommLogFile = _commLogPath;
                    _commLogger.Log("END FILE");
                    _commLogger.Close();
                    _commLogger = null;

                    // Compression and deletion run on a separate thread so the caller holding the
                    // lock is not held up by zipping.
                    _ArchiveThread = new System.Threading.Thread(ArchiveCommLogFile);
                    _ArchiveThread.Priority = System.Threading.ThreadPriority.Normal;
                    _ArchiveThread.Start();
                    LogProcessParam(str);
                }
                else
                {
                    _commLogger.Log(_lineCounter.ToString() + " " + currDate + " " + str);
                    _lineCounter = _lineCounter + 1;
                }
            }
        }

        /// <summary>
        /// Reads _lastCommLogFile when the thread runs, zips that file to the same path with ".zip"
        /// appended, and then deletes the uncompressed log.
        /// </summary>
        private void ArchiveCommLogFile()
        {
            // zip the old log file
            using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
            {
                // An empty directory path places the entry at the root of the archive.
                zip.AddFile(_lastCommLogFile, "");
                zip.Save(_lastCommLogFile + ".zip");
            }

            // delete the file
            File.Delete(_lastCommLogFile);
        }

        #endregion

        /// <summary>
        /// Appends one CSV row built from _log to PPData.CSV, rotating the file when it grows past
        /// 1,000,000 bytes. It then replaces _log with a new LogData so the next cycle starts with
        /// empty values.
        /// </summary>
        public void WriteLogData()
        {
            string LogFolder = Application.StartupPath + "\\Log";
            if (!Directory.Exists(LogFolder))
                Directory.CreateDirectory(LogFolder);
            string LogFile = LogFolder + "\\PPData.CSV";

            if (File.Exists(LogFile))
            {
                System.IO.FileInfo fileinfo = new System.IO.FileInfo(LogFile);
                // Rotation copies the file to a timestamped name and deletes the original, so the
                // check below finds no file and writes a fresh header. File.Copy with overwrite
                // false throws IOException if the target name already exists.
                if (fileinfo.Length > 1000000)
                {
                    string NewLogFile = LogFolder + "\\PPData-" + string.Format("{0:d-M-yyyy HH-mm-ss}", DateTime.Now) + ".CSV";
                    File.Copy(LogFile, NewLogFile, false);
                    fileinfo.Delete();
                }
                fileinfo = null;
            }

            // The header row is written only when the file is missing: on first use or right after
            // a rotation.
            if (!File.Exists(LogFile))
            {
                using (StreamWriter sw = File.CreateText(LogFile))
                {
                    string line = "Pick Time,Place Time,Schedule Name,Pick Array Position,Place Array Position,"
                                      + "PartDimX,PartDimY,LidAdjustX,LidAdjustY,LidAdjustRot,"
                                      + "LidTLCornerX,LidTLCornerY,LidBRCornerX,LidBRCornerY,LidCenterX,LidCenterY,LidRot,LidDimX,LidDimY,"
                                      + "BaseTLCornerX,BaseTLCornerY,BaseBRCornerX,BaseBRCornerY,BaseCenterX,BaseCenterY,BaseRot,BaseDimX,BaseDimY";
                    sw.WriteLine(line);
                    sw.Close();
                }
            }

            using (StreamWriter sw = File.AppendText(LogFile))
            {
                // The fields must stay in the same order as the header columns above. Times use
                // the same dash-separated timestamp format as the process log.
                string line =
                    string.Format("{0:d-M-yyyy HH-mm-ss}", _log.PickTime) + "," +
                    string.Format("{0:d-M-yyyy HH-mm-ss}", _log.PlaceTime) + "," +
                    _log.ScheduleName + "," +
                    _log.PickArrayPos.ToString() + "," +
                    _log.PlaceArrayPos.ToString() + "," +
                    _log.PartXDim.ToString() + "," +
                    _log.PartYDim.ToString() + "," +
                    _log.LidAdjustX.ToString() + "," +
                    _log.LidAdjustY.ToString() + "," +
                    _log.LidAdjustRot.ToString() + "," +
                    _log.LidTLCornerX.ToString() + "," +
                    _log.LidTLCornerY.ToString() + "," +
                    _log.LidBRCornerX.ToString() + "," +
                    _log.LidBRCornerY.ToString() + "," +
                    _log.LidCenterX.ToString() + "," +
                    _log.LidCenterY.ToString() + "," +
                    _log.LidRot.ToString() + "," +
                    _log.LidDimX.ToString() + "," +
                    _log.LidDimY.ToString() + "," +
                    _log.BaseTLCornerX.ToString() + "," +
                    _log.BaseTLCornerY.ToString() + "," +
                    _log.BaseBRCornerX.ToString() + "," +
                    _log.BaseBRCornerY.ToString() + "," +
                    _log.BaseCenterX.ToString() + "," +
                    _log.BaseCenterY.ToString() + "," +
                    _log.BaseRot.ToString() + "," +
                    _log.BaseDimX.ToString() + "," +
                    _log.BaseDimY.ToString();
                sw.WriteLine(line);
                sw.Close();
            }

            // A fresh LogData is needed because each CSV row is meant to hold one pick-and-place
            // record.
            _log = null;
            _log = new LogData();
        }

        /// <summary>
        /// Updates the lid indicator for lid find modes and the base indicator for base find and
        /// place verify modes. It then shows the vision results, saves the image if enabled, and
        /// releases the vision busy flag.
        /// </summary>
        public void UpdateVisStatus(RunVisMode VMode)
        {
            // fFindLid forces the lid indicator update whatever the mode is, and it is cleared
            // once used.
            if ((fFindLid) || (VMode == RunVisMode.LidFind) || (VMode == RunVisMode.LidFindBRC)
                || (VMode == RunVisMode.LidFindTLC))
            {
                fFindLid = false;
                
                if (VisionMgr.LidPos.VisErr)
                {
                    IWinutil.LidFound.UIThread(() => IWinutil.LidFound.Text = "Lid Error");
                    // Bitmap(Type, string) loads an embedded resource from the assembly of this
                    // type, with the name qualified by that type's namespace. A new Bitmap is
                    // created on every update.
                    IWinutil.LidFound.UIThread(() => IWinutil.LidFound.Image = new Bitmap(this.GetType(), "Resource.LidBaseError.jpg"));
                }
                else
                {
                    IWinutil.LidFound.UIThread(() => IWinutil.LidFound.Text = "Lid Found");
                    IWinutil.LidFound.UIThread(() => IWinutil.LidFound.Image = new Bitmap(this.GetType(), "Resource.LidBaseFound.jpg"));
                }
            }

            // The place verify modes also refresh the base indicator, so a place check reports
            // through the base result.
            if ((fFindBase) || (VMode == RunVisMode.BaseFind) || (VMode == RunVisMode.BaseFindBRC)
                || (VMode == RunVisMode.BaseFindTLC)
                || (VMode == RunVisMode.PlaceVerify) || (VMode == RunVisMode.PlaceVerifyBRC) || (VMode == RunVisMode.PlaceVerifyTLC))
            {
                fFindBase = false;
                if (VisionMgr.BasePos.VisErr)
                {
                    IWinutil.BaseFound.UIThread(() => IWinutil.BaseFound.Text = "Base Error");
                    IWinutil.BaseFound.UIThread(() => IWinutil.BaseFound.Image = new Bitmap(this.GetType(), "Resource.LidBaseError.jpg"));
                }
                else
                {
                    IWinutil.BaseFound.UIThread(() => IWinutil.BaseFound.Text = "Base Found");
                    IWinutil.BaseFound.UIThread(() => IWinutil.BaseFound.Image = new Bitmap(this.GetType(), "Resource.LidBaseFound.jpg"));
                }
            }

            // VisSch is passed by reference, so ShowResultsDisplay can change the shared vision
            // schedule.
            VisionMgr.ShowResultsDisplay(ref VisionMgr.VisSch, VMode, IWinutil.VisDisplayMain, IWinutil.VisToolDisplay);
            
            if (SaveImages == true)
            {
                VisionMgr.SaveDisplayedImage(IWinutil.VisDisplayMain);
            }
            
            // Cleared only after the display and the optional image save have run, and just before
            // the find buttons are enabled again.
            VisionMgr.VisionBusy = false;
            IWinutil.EnabledFindLidFindBaseButton();
        }

        /// <summary>
        /// Scales each stored limit by 20000 and sends the lower bounds and upper bounds to the
        /// motion controller in one command. The third value comes from XRMin and XRMax.
        /// </summary>
        public void SetTravelLimits()
        {
            string strrsp = string.Empty;
            double x_lower_bound = 0;
            double y_lower_bound = 0;
            double z_lower_bound = 0;
            double x_upper_bound = 0;
            double y_upper_bound = 0;
            double z_upper_bound = 0;

            x_lower_bound = XLMin * 20000;
            y_lower_bound = Ymin * 20000;
            z_lower_bound = XRMin * 20000;
            x_upper_bound = XLMax * 20000;
            y_upper_bound = Ymax * 20000;
            z_upper_bound = XRMax * 20000;

            // For example, XLMin 1.5, Ymin 0, XRMin 2, XLMax 10, Ymax 5, XRMax 12 give
            // "BL30000,0,40000;FL200000,100000,240000". The doubles are formatted with the current
            // culture.
            DmcCmd = "BL" + x_lower_bound + "," + y_lower_bound + "," + z_lower_bound;
            DmcCmd = DmcCmd + ";FL" + x_upper_bound + "," + y_upper_bound + "," + z_upper_bound;

            // The controller response in strrsp is not checked.
            _dmc.GetDMCApiObject.apiCommand(DmcCmd, ref strrsp);
        }

        /// <summary>
        /// Returns true when a next part has been positioned and marked Selected. Returns false
        /// when the run stopped, finished, or handed over to the weld cycle.
        /// </summary>
        public bool DoNextLidPlace()
        {
            bool rvalue = false;
            bool Increment;
            int errstat = 0;
            bool rslt;
            string rsp = "";

            // Without a pick array, the method continues only when a centering device is present.
            if (IWinutil.CurrentSchedule.pickarray == null)
            {
                if (!CenteringDev)
                    return rvalue;
            }
            // Advances the place position repeatedly until it reaches a part whose skip flags are
            // not set, marking each skipped part on the way.
            do
            {
                Increment = false;
                // Everything inside this block handles the end of the place array; CurPartPtr is
                // rewound to 0 first.
                if (SetNextSPos()) // place array done, get next array
                {
                    CurPartPtr = 0;
                    // A cleared RunFlag means the run was stopped, so end-of-array handling is
                    // skipped.
                    if (RunFlag == false)
                        return rvalue;
                    errstat = ChkErrStatus();
                    // Unless the PickArrayRfl option is set, the last pick slot is marked empty.
                    // LastPaCols and LastPaRows are 1-based: with cols 3 and rows 2 the element
                    // set is [CurPickArray, 2, 1].
                    if (PickArray)
                    {
                        if ((IWinutil.CurrentSchedule.Options & CalraBex.ScheduleUtility.ScheduleOptFlags.PickArrayRfl) == 0)
                            PickArrayEmpty.SetValue(true, CurPickArray, IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols - 1, IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows - 1);
                        // A true result means the pick array is exhausted and all pick arrays are
                        // reset. Otherwise the pick head is moved to the new pick position, and a
                        // true result from SetPickPos is a communication error.
                        if (SetNextPickPos()) // pick array done, start weld cycle
                        {
                            ResetPickArrays();
                        }
                        else
                        {
                            if (SetPickPos())
                            {
                                SetAF1250CustomControlText("Communication error with Motor controller when set Pick position, DoNextLidPlace");
                            }
                        }
                    }
                    // Outside AUTO mode the run stops, and WeldCycle is set so that the next Start
                    // goes on to welding. PPCycle was just set to false, so this returns false.
                    if (RunModed != RunMode.AUTO) // place done, return to run
                    {
                        RunFlag = false;
                        SetAF1250CustomControlText( " Cycle done, Waiting for Start to Continue");
                        PPCycle = false;
                        WeldCycle = true;
                        SendStopCommand(false);
                        return PPCycle;
                    }
                    // The inner branch runs only when PPCycle is also set; without PPCycle the
                    // pick-and-place run is closed out below without welding.
                    if (WeldDevOn)
                    {
                        if (WeldDevOn && PPCycle)
                        {
                            if (ErrHaltCycComplete && errstat != 0)
                            {
                                SetAF1250CustomControlText("Errors in Pick & Place cycle, system stopped!");
                            }
                            SetAF1250CustomControlText( " Pick & Place Program Completed, Starting weld Cycle!");

                            // Motion is stopped before the weld cycle is restored and started.
                            DmcCmd = "ST";
                            _dmc.GetDMCApiObject.apiCommand(DmcCmd, ref rsp);

                            WldCycPtr = 0;
                            CurPartPtr = 0;
                            RestoreWeldCycle();
                            // For WeldSequence 2, the first two weld cycle entries are swapped in
                            // place in the current schedule after RestoreWeldCycle, so the second
                            // pass runs first.
                            if (IWinutil.CurrentSchedule.WeldCyc[0].WeldSequence == 2)
                            { // weldarm cycle ramp -> descend
                                GarsaRix.ScheduleAF1250 tmpsch = new GarsaRix.ScheduleAF1250();
                                tmpsch = IWinutil.CurrentSchedule.WeldCyc[0];
                                IWinutil.CurrentSchedule.WeldCyc[0] = IWinutil.CurrentSchedule.WeldCyc[1];
                                IWinutil.CurrentSchedule.WeldCyc[1] = tmpsch;
                            }
                            // A true result from BeginWeldSeq means there is no part to weld, so
                            // the run is marked complete. Otherwise StartWeldcyc starts or waits
                            // for the weld. Both paths return false.
                            if (BeginWeldSeq())
                            {
                                RunFlag = false; // reset process status
                                WeldCycle = false;
                                CycCompleted = true;
                                SetCustomControlBehavior("Weld Completed!!!.\r\nNo more part to weld\r\nPlease select parts", Color.Yellow, Color.Red);

                                ReadAndLogProcessParam();
                                SendStopCommand(false);
                            }
                            else
                                StartWeldcyc();
                            return false;
                        }
                        // CurPartPtr -1 marks that no part is current. With the boat loader a new
                        // boat is requested unless ChkMode is set; otherwise the axes are parked
                        // and the cycle flags are cleared.
                        CurPartPtr = -1;
                        SetAF1250CustomControlText(" Pick & Place Program Completed.");
                        if (AuerBoatLdr)
                        {
                            if (!ChkMode)
                            {
                                fGetNewBoat = true;
                                ReqStart = "New Boat";
                            }
                        }
                        else
                        {
                            if (!fFindBase && !fFindLid)
                            {
                                // Stops motion and runs the PARK program, then blocks until the
                                // controller is done. This is skipped while a lid or base find is
                                // pending.
                                dmcObject.GetDMCApiObject.apiCommand("ST;XQ#PARK", ref rsp);
                                WaitDmcDone();
                            }
                            PPCycle = false;
                            WeldCycle = false;
                        }
                        RunFlag = false;
                        CycCompleted = true;
                        // Tag 0 and Value false put the start button back to its idle state.
                        IWinutil.StartButton.Tag = 0;
                        IWinutil.StartButton.Value = false;
                        return false;
                    }
                    // With welding off, the end of the place array ends the pick-and-place run.
                    if (PPCycle)
                    {
                        CurPartPtr = -1;
                        // The message depends on whether the current weld cycle is tack-only.
                        if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions == TACKONLYTACKELECT)
                            SetAF1250CustomControlText("Tack Program Completed.");
                        else
                            SetAF1250CustomControlText("Pick & Place Program Completed.");
                        ReadAndLogProcessParam();
                        IWinutil.EnableDisableLiveImage();
                        // Lets pending UI messages run before the park wait below blocks the
                        // thread.
                        System.Windows.Forms.Application.DoEvents();

                        if (AuerBoatLdr)
                        {
                            // With the boat loader, a new boat is requested only when welding is
                            // off and ChkMode is clear. With welding on, the request is cleared.
                            if (!WeldDevOn)
                            {
                                if (!ChkMode)
                                {
                                    fGetNewBoat = true;
                                    ReqStart = "New Boat";
                                }
                            }
                            else
                            {
                                fGetNewBoat = false;
                                ReqStart = "";
                            }
                        }
                        else
                        {
                            if (!fFindBase && !fFindLid)
                            {
                                dmcObject.GetDMCApiObject.apiCommand("ST;XQ#PARK", ref rsp);
                                WaitDmcDone();
                            }
                            PPCycle = false;
                            WeldCycle = false;
                        }

                        RunFlag = false;
                        CycCompleted = true;
                        return false;
                    }
                }
                // Only the part's flags are tested: Skip_If_Visfail applies only while vision is
                // enabled, and Skip_If_out applies always. A skipped part keeps the loop going to
                // the next place position.
                if ((VisDevOn && ((IWinutil.CurrentSchedule.Parts[CurPart].TravelLimits & CalraBex.ScheduleUtility.PartTravelLimits.Skip_If_Visfail) != 0))
                    || ((IWinutil.CurrentSchedule.Parts[CurPart].TravelLimits & CalraBex.ScheduleUtility.PartTravelLimits.Skip_If_out) != 0))
                {
                    SetPartStatus(CurPart, CalraBex.ScheduleUtility.PartStatus.Skipped);
                    Increment = true;
                }
                else
                    Increment = false;

            } while (Increment.Equals(true));

            // A true result means a communication error; the part is still marked Selected and the
            // method returns true.
            if (AuerBoatLdr)
                rslt = SetPartPosAuerBoat(CurPart);
            else
                rslt = SetPartPos(CurPart);
            if (rslt)
            { // communication error with the motor controller
                SetAF1250CustomControlText("Communication error with Motor controller when set Part Position, DoNextLidPlace");
            }
            // Set current part status Selected
                DisplayPartStatus(CurPart, CalraBex.ScheduleUtility.PartStatus.Selected);
            // Set Status bar
            IWinutil.LEDMain.OffColor = Color.Yellow;
            // On and off colors are both yellow, so the LED shows yellow in either state.
            IWinutil.LEDMain.OnColor = Color.Yellow;
            return true;
        }

        /// <summary>
        /// Requests the next lid from the pick array. When the array runs out, it either starts
        /// welding the completed parts or stops and parks. Otherwise it starts the next
        /// pick-and-place or tack move, checking vacuum first when the run was stopped.
        /// </summary>
        public void GetNextLid()
        {
            string sMessage = string.Empty;
            String rsp = "";
            if (IWinutil.CurrentSchedule.pickarray == null)
            {
                if (!CenteringDev)
                    return;
            }
            // The head is raised before any pick position change.
            if (fAdvanceNextLid)
            {
                SendDMCCommand("HEADUP", out rsp);
                sMessage = "Get Next Lid....";
                SetCustomControlBehavior(sMessage, Color.Yellow, Color.Lime);
            }
            // With a pick array and the pick-and-place device, the used slot is marked empty
            // (unless PickArrayRfl is set) and the pick position advances.
            if (PickArray && PPDevOn)
            {
                if ((IWinutil.CurrentSchedule.Options & CalraBex.ScheduleUtility.ScheduleOptFlags.PickArrayRfl) == 0)
                    PickArrayEmpty.SetValue(true, CurPickArray, IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols - 1, IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows - 1);
                // The pick array is exhausted. Unless welding starts below, the method stops,
                // parks and returns.
                if (SetNextPickPos())
                {
                    PickArrayReset = true;
                    // With welding off, only the message is set; the stop-and-park sequence below
                    // still runs.
                    if (!WeldDevOn)  // sequence complete could be resumed after unloading panel
                    {
                        sMessage = "No lids Available\r\nPress Start to continue";
                        SetCustomControlBehavior(sMessage, Color.Yellow, Color.Red);
                    }
                    else
                    {
                        PPCycle = false;
                        // The first part with Completed status starts the weld process, and the
                        // method returns. If no part is completed, the loop ends and the
                        // stop-and-park sequence runs.
                        for (int j = 0; j <= IWinutil.CurrentSchedule.Parts.GetUpperBound(0); j++)
                        {
                            if (IWinutil.CurrentSchedule.Parts[j].Status != CalraBex.ScheduleUtility.PartStatus.None && IWinutil.CurrentSchedule.Parts[j].Status == CalraBex.ScheduleUtility.PartStatus.Completed)
                            {
                                sMessage = "No lids Available\r\nStart Weld process";
                                SetCustomControlBehavior(sMessage, Color.Yellow, Color.Lime);
                                CurPartPtr = 0;
                                fFoundBase = true;
                                if (WeldDevOn)
                                {
                                    sMessage = "Begin Weld process....";
                                    SetCustomControlBehavior(sMessage, Color.Yellow, Color.Lime);
                                    ReadAndLogProcessParam();
                                    GetInputStatus();
                                    // A false result from BeginWeldSeq means there are parts to
                                    // weld, so the run is started; a true result from
                                    // InitiateWeldCycle means it failed to start.
                                    if (!BeginWeldSeq())// start loop weld process
                                    {
                                        if (WeldCycle) DisplayPartStatus(CurPart, CalraBex.ScheduleUtility.PartStatus.WeldSelected);
                                        RunFlag = true;
                                        if (InitiateWeldCycle())
                                        {
                                            SetAF1250CustomControlText("Couldn't start Weld Cycle process");
                                            WeldCycle = false;
                                            return;
                                        }
                                    }
                                    else
                                        WeldCycle = false;
                                }
                                return;
                            }
                        }
                    }
                    // Stops and waits for the controller, marks the move as park-only, resets the
                    // pick arrays, clears the advance and run flags, and parks after a 100 ms
                    // pause.
                    System.Windows.Forms.Application.DoEvents();
                    SendStopCommand(false);
                    WaitDmcDone();
                    _fParkOnly = true;
                    ResetPickArrays();
                    fAdvanceNextLid = false;
                    RunFlag = false;
                    System.Threading.Thread.Sleep(100);
                    SendParkCommand();
                    return;
                }
                else
                {
                    PickArrayReset = false;
                    // For a multi-lid nest where a lid was found, the saved row and column are
                    // written back to the pick array, and the found flag is cleared.
                    if (fLidFound && MultiLidNest) { IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows = iLastPaRow; IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols = iLastPaCol; fLidFound = false; }
                    if (SetPickPos())
                        SetAF1250CustomControlText("Communication error with Motor controller when set Pick position, GetNextLid");
                }
            }
            // In AUTO mode with an advance pending, VVR=0 is sent to the controller before
            // pick-and-place starts.
            if (fAdvanceNextLid && PPDevOn && RunModed == RunMode.AUTO)
            {
                SendDMCCommand("VVR=0", out rsp);
                if (InitiatePickPlace())
                    SetAF1250CustomControlText("Communication error with Motor controller during Pick & Place process, GetNextLid");
            }
            // Outside AUTO mode, a lid vision error retries the pick-and-place at once; otherwise
            // the run stops and waits for Start.
            if (RunModed != RunMode.AUTO)
            {
                if (_fLidVisionError)
                {
                    SetAF1250CustomControlText("Get Next Lid");
                    InitiatePickPlace();
                    return;
                }
                else
                {
                    SetAF1250CustomControlText( " Cycle done, Waiting for Start to Continue");
                    RunFlag = false;
                    return;
                }
            }

            // When the run was stopped, a pick-and-place cycle resumes only after a vacuum check.
            // Without a pick-and-place cycle or pick array, the current part is closed as
            // completed.
            if (!RunFlag)
            {
                if (PPCycle && PickArray)
                {
                    ReadAnalogs(1, CalraBex.ScheduleUtility.AnalogNFlags.AN_VAC);
                    // A low reading is checked a second time after 500 ms, and the error is raised
                    // only if both readings are below MinPickVac. For example, with a minimum of
                    // 50, readings 45 then 52 let the cycle continue.
                    if (MinPickVac > _analog[1]) // _analog[1]
                    {
                        System.Threading.Thread.Sleep(500);
                        ReadAnalogs(1, CalraBex.ScheduleUtility.AnalogNFlags.AN_VAC);
                        if (MinPickVac > _analog[1])
                        {
                            sMessage = "Insufficient Vacuum Error!";
                            SetCustomControlBehavior(sMessage, Color.Yellow, Color.Red);
                            IWinutil.TabcontrolMain.UIThread(() => IWinutil.TabcontrolMain.SelectedIndex = 0);
                            RunFlag = false;
                            ErrFlag = true;
                            fVacuumError = true;
                            return;
                        }
                    }
                    // A true result produces the no-lid message. Execution still continues to the
                    // code below, which starts the pick-and-place or tack move again.
                    if (InitiatePickPlace())
                    {
                        sMessage = "NO LID FOUND!!!!, GetNextLid";
                        SetCustomControlBehavior(sMessage, Color.Yellow, Color.Red);
                    }
                }
                else
                {
                    // Marks the part completed, resets the start button, and sets both LED colors
                    // to the same fixed blue.
                    DisplayPartStatus(CurPart, CalraBex.ScheduleUtility.PartStatus.Completed);
                    IWinutil.StartButton.Tag = 0;
                    IWinutil.StartButton.Value = false;
                    IWinutil.LEDMain.OffColor = Color.FromArgb(0, 78, 152);
                    IWinutil.LEDMain.OnColor = Color.FromArgb(0, 78, 152);
                    return;
                }
            }
            // From here the run is active again and any earlier error flag is cleared.
            RunFlag = true;
            ErrFlag = false;

            if (PPDevOn || VisDevOn)
            {
                // In ChkMode with vision on, PKVON=1 is sent before the move starts.
                if (ChkMode && VisDevOn) SendDMCCommand("PKVON=1", out rsp);

                // Tack-only weld cycles run the place-and-tack routine instead of pick-and-place.
                if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions == TACKONLYTACKELECT)
                {
                    if (InitiatePlaceTack())
                        SetAF1250CustomControlText("Communication error with Motor controller during Tack process, GetNextLid");
                }
                else
                {
                    if (InitiatePickPlace())
                        SetAF1250CustomControlText("Communication error with Motor controller during Pick and Place process, GetNextLid");
                }
            }

        }

        /// <summary>
        /// Advances welding to the next part of the current pass. When the pass has no parts left,
        /// it moves to the next enabled pass, pauses for the user, starts a chained schedule, or
        /// ends the weld cycle.
        /// </summary>
        public void SetNewWeldPart()
        {
            bool rslt = false;
            string rsp = string.Empty;
            // A true result means the current pass has no more parts.
            if (SetNextSPos())
            {
                // Clean up electrode
                if (SparkDetection)
                {
                     // With spark detection, HX4 is sent and followed by a 100 ms pause before the
                     // pass logic runs.
                     _dmc.GetDMCApiObject.apiCommand("HX4", ref rsp);
                     System.Threading.Thread.Sleep(100);
                }
                // Pauses for the user on pass 0 or the last pass when FirstPassPause is set. For
                // example, with WeldCnt 3, passes 0 and 2 qualify: the first call sets
                // UserContinueRequired and parks, and the next call finds it set, takes the else
                // branch and clears it.
                if (((WldCycPtr >= (IWinutil.CurrentSchedule.WeldCnt - 1)) || (WldCycPtr == 0)) && !UserContinueRequired)
                {
                    if (IWinutil.CurrentSchedule.FirstPassPause)
                    {
                        UserContinueRequired = true;
                        _fParkOnly = true;
                        RunFlag = false;
                        System.Threading.Thread.Sleep(100);
                        SendParkCommand();
                    }
                }
                else
                {
                    UserContinueRequired = false;
                }

                // Welding is finished after the last pass, or after pass 0 when pass 1 is
                // disabled. This requires WeldCyc to have at least two entries.
                if (WldCycPtr >= (IWinutil.CurrentSchedule.WeldCnt - 1) || ((WldCycPtr == 0) && !IWinutil.CurrentSchedule.WeldCyc[1].WeldEnable))
                {
                    WeldCycCompleted();
                    IWinutil.StartButton.Tag = 0;
                    IWinutil.StartButton.Value = false;
                    _fWeldInProcess = false;
                    {
                        SendStopCommand(false);
                        System.Windows.Forms.Application.DoEvents();
                        // Write current datetime to ini file
                        _initfile.WriteIni(DateTime.Now.ToString(), "LastRunDateTime", "WeldArmCycle", out sMessage);

                        // If chained schedules remain, the next one is loaded, removed from the
                        // list and started with reset arrays and part status. Otherwise the chain
                        // is cleared and, if a chain ran, the first schedule is reloaded.
                        if (arrChainScheduleName != null && arrChainScheduleName.Count > 0)
                        {
                            _fStartChainSchedule = true;
                            StartingWeldChainSchedule(arrChainScheduleName[0].ToString());
                            arrChainScheduleName.RemoveAt(0);
                            ResetPickArrays();
                            ResetAllPartStatus(true);
                            _fNeedToCreatePlaceArrayControl = true;
                            DoStartSw();
                            SetActiveInactiveButtonOnMainform(IWinutil.BtnVision, "BUTTON_VISION", 0);
                            SetActiveInactiveButtonOnMainform(IWinutil.BtnPickAndPlace, "BUTTON_PICKANDPLACE", 0);
                        }
                        else
                        {
                            arrChainScheduleName = null;
                            ResetPickArrays();
                            if (_fStartChainSchedule)
                            {
                                _fStartChainSchedule = false;
                                _fNeedToCreatePlaceArrayControl = false;
                                ResetAllPartStatus(true);
                                GetSchedule(_firstScheduleNameInChain, false);
                                UpdateTackAndWeldOptionOnMainForm();
                            }
                            if(!ChkMode && AuerBoatLdr)
                                fGetNewBoat = true;
                            IWinutil.EnableDisableLiveImage();
                        }
                    }
                    // The first part found with WeldFailed status stops motion and shows the
                    // limits dialog. _fDoNotShowMessage is set before the dialog opens and is not
                    // cleared here, so later passes do not show it again.
                    for (int j = 0; j <= IWinutil.CurrentSchedule.Parts.GetUpperBound(0); j++)
                    {
                        if (IWinutil.CurrentSchedule.Parts[j].Status == CalraBex.ScheduleUtility.PartStatus.WeldFailed)
                        {
                            SendStopCommand(false);
                            if (!this._fDoNotShowMessage)
                            {
                                this._fDoNotShowMessage = true;
                                _WldMessage = new WeldMonitorErrorMessage();
                                _WldMessage.ErrorMessage.Text = "Weld process out of limits\r\nClose this window to move\r\npallet and electrodes to park position. \r\nClick Start to continue\r\n";
                                _WldMessage.ShowDialog();
                            }
                            break;
                        }
                    }
                }
                else
                {
                    // Moves WldCycPtr to the next enabled pass, stopping at a null entry or at
                    // WeldCnt - 1. For example, with WeldCnt 4, WldCycPtr 0, pass 1 disabled and
                    // pass 2 enabled, it ends at 2.
                    while (this.WldCycPtr < (IWinutil.CurrentSchedule.WeldCnt - 1))
                    {
                        this.WldCycPtr++;
                        if (IWinutil.CurrentSchedule.WeldCyc[this.WldCycPtr] == null)
                        {
                            break;
                        }
                        if (IWinutil.CurrentSchedule.WeldCyc[this.WldCycPtr].WeldEnable.Equals(true))
                        {
                            break;
                        }
                    }
                    // Outside AUTO mode the run stops after moving to the next pass.
                    if (RunModed != RunMode.AUTO)
                    {
                        RunFlag = false;
                        SendStopCommand(false);
                    }
                    else if (WldCycPtr <= (IWinutil.CurrentSchedule.WeldCyc.GetUpperBound(0)+1)
                        && IWinutil.CurrentSchedule.WeldCyc[this.WldCycPtr] != null
                        && !IWinutil.CurrentSchedule.WeldCyc[this.WldCycPtr].WeldStatus && IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldEnable)
                    {
                        // The pass starts only if it exists, is enabled and has not already run.
                        // WeldStatus is set before setup, so this pass is not started a second
                        // time.
                        IWinutil.CurrentSchedule.WeldCyc[this.WldCycPtr].WeldStatus = true;
                        this.CurPartPtr = 0;

                        // While a user continue is pending, the pass is marked and the part
                        // pointer rewound, but setup waits for the next Start.
                        if (UserContinueRequired)
                            return;

                        // A true result from setup leads to an optional ROTATEX, polled every 50
                        // ms and abandoned on ErrFlag, then a stop and park. A false result starts
                        // the weld cycle.
                        if (AuerBoatLdr)
                            rslt = SetupWeldCycleAuerboat();
                        else
                            rslt = SetupWeldCycle();
                        // Parameters are logged after setup, whether or not it returned true.
                        ReadAndLogProcessParam();
                        if (rslt)
                        { // reset motion controller for reset ang flip, potential bad camera angle
                            if (Rot)
                            {
                                if (!SendDMCCommand("ROTATEX", out rsp))
                                    return;
                                while (ChkDmcRun())
                                {
                                    System.Threading.Thread.Sleep(50);
                                    if (ErrFlag)
                                        return;
                                }
                            }
                            RunFlag = false;
                            SendStopCommand(false);
                            System.Windows.Forms.Application.DoEvents();
                            System.Threading.Thread.Sleep(100);
                            SendParkCommand();
                        }
                        else
                        {
                           StartWeldcyc();
                        }
                    }
                    else
                    { // complete weld process
                        // No enabled pass is left, so the weld cycle is closed out. A new boat is
                        // requested unless ChkMode is set.
                        if (!ChkMode) fGetNewBoat = true;
                        WeldCycCompleted();
                        _fWeldInProcess = false;
                        SendStopCommand(false);
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(500);
                        IWinutil.EnableDisableLiveImage();
                    }
                }
            }
            else
            {
                // A Skip_Weld part is marked Skipped and the method calls itself to handle the
                // next part; each run of consecutive skipped parts adds one nested call per part.
                if ((IWinutil.CurrentSchedule.Parts[CurPart].TravelLimits & CalraBex.ScheduleUtility.PartTravelLimits.Skip_Weld) != 0)
                {
                    SetPartStatus(CurPart, CalraBex.ScheduleUtility.PartStatus.Skipped);
                    // The recursive call positions and starts the next part, so this call
                    // returns right after it.
                    SetNewWeldPart();
                    return;
                }
                if (AuerBoatLdr)
                    rslt = SetPartPosAuerBoat(CurPart);
                else
                    rslt = SetPartPos(CurPart);
                // A true result means a communication error; the part is still marked WeldSelected
                // in AUTO mode.
                if (rslt)
                {
                    SetAF1250CustomControlText("Communication error with Motor controller when set part position, SetNewWeldPart");
                }
                // Change current part status Selected (red=failed;yellow=selected;blue=skipped;green=completed)
                if (RunModed == RunMode.AUTO) DisplayPartStatus(CurPart, CalraBex.ScheduleUtility.PartStatus.WeldSelected);
                // Outside AUTO mode the run stops after each part is positioned.
                if (RunModed != RunMode.AUTO)// weld done, back return to run
                {
                    RunFlag = false;
                    SetAF1250CustomControlText( " Cycle done, Waiting for Start to Continue");
                    SendStopCommand(false);
                }
                else
                {
                    // In AUTO mode the weld starts only if RunFlag is still set, so a stop made
                    // during positioning takes effect here.
                    if (!RunFlag) return;
                    RunFlag = true;
                    ErrFlag = false;
                    if (InitiateWeldCycle())
                        SetAF1250CustomControlText("Communication error with Motor controller during Weld Cycle, SetNewWeldPart");
                }
            }

        }

        /// <summary>
        /// In STEP mode the run stops and waits for Start; in every other mode the weld cycle is
        /// started at once. The error text names SetNewWeldPart whichever method called this one.
        /// </summary>
        public void StartWeldcyc()
        {
            string rsp = string.Empty;
            if (RunModed == RunMode.STEP) // wait for resume
            {
                SetAF1250CustomControlText( " Cycle done, Waiting for Start to Continue");
                SendStopCommand(false);
                RunFlag = false;
            }
            else
            {
                if (InitiateWeldCycle())
                    SetAF1250CustomControlText( "Communication error with Motor controller during Weld Cycle, SetNewWeldPart");
            }
        }

        public void WeldCycCompleted()
        { // Weld cycle complete handler, clear variables and reset parking point
            int errstat = 0;
            string rsp = string.Empty;
            sMessage = " Program Completed.";
            SetCustomControlBehavior(sMessage, Color.Yellow, Color.Lime);
            ReadAndLogProcessParam();
            // In ChkMode the part pointer is kept; otherwise -1 marks that no part is current.
            if (!ChkMode) CurPartPtr = -1;
            PPCycle = false;
            WeldCycle = false;
            WldCycPtr = 0;
            CurPart = 0;
            _fWeldInProcess = false;
            errstat = ChkErrStatus();

            // With the boat loader, a new boat is requested and the pick arrays are reset if
            // pick-and-place is on. Otherwise the machine waits, parks, waits, rotates and waits
            // again.
            if (AuerBoatLdr)
            {
                ReqStart = "New Boat";
                if (PPDevOn)
                    ResetPickArrays();
            }
            else
            {
                // A true result from WaitDmcDone ends the method early, so the pass reset, the run
                // flags and the lid check below are skipped.
                if (WaitDmcDone())
                    return;
                SendDMCCommand("PARK", out CmdResponse);
                if (WaitDmcDone())
                    return;
                SendDMCCommand("ROTATEX", out CmdResponse);
                WaitDmcDone();
            }
            // Reinit the completed weld pass of all parts
            for (int j = 0; j <= IWinutil.CurrentSchedule.Parts.GetUpperBound(0); j++)
                IWinutil.CurrentSchedule.Parts[j].CompletedWldPass = -1;
            // Runs after every part's completed weld pass has been reset to -1; the cycle is then
            // marked complete and stopped.
            RunFlag = false;
            CycCompleted = true;
            // The lid check on the pick stem is the last step of completion.
            CheckLidOnPickStem(true);
        }
    }
}
