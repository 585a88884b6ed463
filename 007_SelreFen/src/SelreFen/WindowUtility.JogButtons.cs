/*
 * Drives the main operator panel of a part-processing machine. It colours part cells from each
 * part's status code, enables the home, park, stop and jog buttons from the power, home, run and
 * error flags, turns controller error codes into panel messages, and jogs the X, Y and Z axes. Jog
 * requests enter through JogXYButton on mouse down and mouse up, which refreshes axis positions
 * and status, maps the button name to an index and calls JogButtons. JogButtons checks OkToMove,
 * the inhibit flag, the soft limits and the axis status bits before it sends a command.
 * JogXYButtonSpeed must run first on a speed change, because it sets JogCont and the JogIncX and
 * JogIncY step sizes that JogButtons reads. Part status, cycle pointers and run flags are shared
 * fields that DisplayPartStatus, SetPartStatus and EndOfPlaceArray read and reset.
 */
#region

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Collections;
using GarsaRix;
using DALDATIX;
using Cognex.VisionPro;
using Cognex.VisionPro.Display;
using Cognex.VisionPro.ImageFile;
using NationalInstruments.UI.WindowsForms;
using NationalInstruments.UI;
using System.Timers;
using Cognex.VisionPro.PMAlign;
using Timer = System.Timers.Timer;
using MELDERIX_INI_AF1250;
using Ionic.Zip;

#endregion

namespace SelreFen
{
    public partial class WindowUtility
    {
        #region Application SM200 MAIN Panel control

        /// <summary>
        /// Optionally stores a new status for the part at index, then paints its cell and the main
        /// LED from the stored status rather than from the argument. Passing -1 for status repaints
        /// without changing anything. Stored codes are matched as whole numbers (0, 1, 2, 4 ...
        /// 256), so a combined value such as 3 matches no case and the switch paints nothing.
        /// </summary>
        public void DisplayPartStatus(int index, int status)
        {
            var nWeldCycPtr = -1;

            // Finds the first child of the part control whose type is Panel. If any child of that
            // panel is not a Button, the whole method returns before touching status or colours.
            // Only that first Panel is checked, and then the loop breaks.
            for (var i = 0; i < IWinutil.PACustomControl.Controls.Count; i++)
            {
                if (IWinutil.PACustomControl.Controls[i].GetType().Name.Equals("Panel"))
                {
                    for (var j = 0; j < IWinutil.PACustomControl.Controls[i].Controls.Count; j++)
                    {
                        var dButton = IWinutil.PACustomControl.Controls[i].Controls[j] as Button;
                        if (dButton == null)
                            return;
                    }
                    break;
                }
            }

            // The new status is written only when status is not -1 and fFindBaseVision is off.
            // With SparkDetection on, a stored 256 is sticky: a part already at 256 stays 256 even
            // if, for example, status 64 arrives.
            if (status != -1)
            {
                if (fFindBaseVision != true)
                {
                    if (!SparkDetection)
                        IWinutil.CurrentSchedule.Parts[index].Status = status;
                    else
                    {
                        if (IWinutil.CurrentSchedule.Parts[index].Status != 256)

                            IWinutil.CurrentSchedule.Parts[index].Status = status;
                    }
                }
            }

            // A travel-limit flag on the part overrides every status colour, but only for a device
            // that is on: bit 1 with PPDevOn, bit 2 with VisDevOn, bit 4 with WeldDevOn.
            // TravelLimits 6 with only WeldDevOn set still turns the cell yellow, through bit 4.
            if ((PPDevOn && ((IWinutil.CurrentSchedule.Parts[index].TravelLimits & 1) == 1))
                || (VisDevOn && ((IWinutil.CurrentSchedule.Parts[index].TravelLimits & 2) == 2))
                || (WeldDevOn &&
                    ((IWinutil.CurrentSchedule.Parts[index].TravelLimits & 4) == 4)))
            {
                IWinutil.PACustomControl.SetPartColor(index, Color.Yellow, -1);
            }
            else
            {
                // fClearSelect paints this part black with code 0 whatever its status, and returns
                // before the LED colour or the counters are touched.
                if (fClearSelect == true)
                {
                    IWinutil.PACustomControl.SetPartColor(index, Color.Black, 0);
                    return;
                }

                // Each case passes the status code as the third argument to SetPartColor. Most
                // cases also set both LED colours to the same value, so LEDMain shows that colour
                // whether it is on or off. Case 32 hands the part to UpdatePartStatus instead.
                switch (IWinutil.CurrentSchedule.Parts[index].Status)
                {
                    case 0: // clear status				
                        IWinutil.PACustomControl.SetPartColor(index, Color.Black, 0);
                        // Clearing also resets CompletedWldPass to -1, so the part's weld pass
                        // tracking starts over.
                        IWinutil.CurrentSchedule.Parts[index].CompletedWldPass = -1;
                        break;
                    case 1: // select status				
                        IWinutil.PACustomControl.SetPartColor(index, Color.White, 1);
                        break;
                    case 2: // setup Weld station lift (station needed, yxchk needed)				
                    case 128:
                        IWinutil.PACustomControl.SetPartColor(index, Color.Yellow, 128);
                        IWinutil.LEDMain.OffColor = Color.Yellow;
                        IWinutil.LEDMain.OnColor = Color.Yellow;
                        break;
                    case 4: // setup for Ultrasonic weld (station needed, Yxchk_r needed, screen offset needed)
                        // The cell is purple when the pick-and-place device is on and dark blue
                        // otherwise, but the LED below is set to the dark blue in both cases.
                        if (PPDevOn)
                            IWinutil.PACustomControl.SetPartColor(index, Color.Purple, 4);
                        else
                            IWinutil.PACustomControl.SetPartColor(index, Color.FromArgb(0, 78, 152), 4);
                        IWinutil.LEDMain.OffColor = Color.FromArgb(0, 78, 152);
                        IWinutil.LEDMain.OnColor = Color.FromArgb(0, 78, 152);
                        break;
                    case 8: // complete Ultrasonic weld and started on next weld
                        // Math.DivRem gives the remainder of WldCycPtr divided by 2. Odd pointers
                        // pick the lighter tint (light blue for a Y weld axis, light red
                        // otherwise) and even pointers pick Aqua. For example WldCycPtr 3 gives
                        // remainder 1 and the tint, 4 gives 0 and Aqua, and a negative odd pointer
                        // gives -1 and also Aqua.
                        if (IWinutil.CurrentSchedule.WeldAxis.Equals("Y"))
                        {
                            Math.DivRem(WldCycPtr, 2, out nWeldCycPtr);
                            if (nWeldCycPtr > 0)
                                IWinutil.PACustomControl.SetPartColor(index, Color.FromArgb(0x80, 0xC0, 0xFF), 8);
                            else
                                IWinutil.PACustomControl.SetPartColor(index, Color.Aqua, 8);
                        }
                        else
                        {
                            Math.DivRem(WldCycPtr, 2, out nWeldCycPtr);
                            if (nWeldCycPtr > 0)
                                IWinutil.PACustomControl.SetPartColor(index, Color.FromArgb(0xFF, 0x80, 0x80), 8);
                            else
                                IWinutil.PACustomControl.SetPartColor(index, Color.Aqua, 8);
                        }
                        IWinutil.LEDMain.OffColor = Color.Aqua;
                        IWinutil.LEDMain.OnColor = Color.Aqua;
                        break;
                    case 16: // Ultrasonic weld timed out (station-xxxx-yxxxx)
                        IWinutil.PACustomControl.SetPartColor(index, Color.Green, 16);
                        IWinutil.LEDMain.OffColor = Color.Green;
                        IWinutil.LEDMain.OnColor = Color.Green;
                        break;
                    case 32: // Ultrasonic weld complete (station,yxchk_r,screen offset, scrap xxx)
                        IWinutil.PACustomControl.SetPartColor(index, Color.Red, 32);
                        UpdatePartStatus(index, 32);
                        break;
                    case 64: // Unit complete all activities(done)
                        IWinutil.PACustomControl.SetPartColor(index, Color.Lime, 64);
                        IWinutil.LEDMain.OffColor = Color.Lime;
                        IWinutil.LEDMain.OnColor = Color.Lime;
                        // The part counter only advances outside ChkMode. With electrode counting
                        // enabled, the text box shows the remaining uses, iElectrodeUsageMax minus
                        // the new count: a maximum of 500 and a count of 120 shows 380. The count
                        // is then passed to WriteIni with the names ElectrodeUsageCount and
                        // ElectrodeUsage.
                        if (ChkMode == false)
                        {
                            iTotalPartsCnt = iTotalPartsCnt + 1;
                            if (bElectrodeCountEnable == true)
                            {
                                IWinutil.TextboxtWeldCount.UIThread(() =>
                                    IWinutil.TextboxtWeldCount.Text =
                                        string.Format("{0}", iElectrodeUsageMax - iTotalPartsCnt));
                                _initfile.WriteIni(iTotalPartsCnt.ToString(), "ElectrodeUsageCount", "ElectrodeUsage",
                                    out sMessage);
                            }
                        }
                        break;
                    case 256: // Ignore(scrap not welding) (done) Orange
                        // Scrap parts are shown orange with an X, their weld pass is reset, and
                        // the status is forced to 256. The SparkDetection rule above then keeps
                        // that 256 from being overwritten.
                        IWinutil.PACustomControl.SetPartColor(index, Color.Orange, 256);
                        IWinutil.PACustomControl.SetPartText(index, "X");

                        IWinutil.CurrentSchedule.Parts[index].CompletedWldPass = -1;
                        IWinutil.CurrentSchedule.Parts[index].Status = 256;
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the operator message and the Stop, Home, Park and Jog buttons from PwrOn, SysHome,
        /// RunFlag, ErrFlag, WSeqDone and JogActive. The branches are tested in order: powered, not
        /// homed and not running; then powered and running; then the error and idle cases. With
        /// power off, only the final branch is entered and none of its conditions hold, so nothing
        /// changes.
        /// </summary>
        public void ApplicationMainControl()
        {
            //checked if Power ,Home,Reset all status then enable the home button.
            //if the real state is stop then we need to open the park and home

            if (PwrOn && !SysHome && !RunFlag)
            {
                RunFlag = false;
                WSeqDone = false;
                // An active emergency stop replaces the home prompt. ShowEmgStop calls back into
                // this method only when EmgStop is false, so this path does not loop between the
                // two.
                if (!EmgStop)
                    SetAF1250CustomControlText("Home system required!");
                else
                    ShowEmgStop();
                // DoEvents lets the panel text repaint before the method returns.
                Application.DoEvents();
            }
            else if (PwrOn && RunFlag)
            {
                // While running, only Stop is usable; Home, Park and Jog are disabled so no manual
                // motion is started during the cycle.
                IWinutil.BtnStop.Enabled = true;
                IWinutil.BtnHome.Enabled = false;
                IWinutil.BtnPark.Enabled = false;
                IWinutil.BtnJog.Enabled = false;
            }
            else
            {
                if (PwrOn && ErrFlag)
                {
                    IWinutil.BtnHome.Enabled = true;
                    if (SysHome)
                        IWinutil.BtnPark.Enabled = true;
                    else
                        IWinutil.BtnPark.Enabled = false;
                    IWinutil.BtnStop.Enabled = true;
                    // During a jog the error is cleared and the method returns, so the idle checks
                    // below do not run on this call. Otherwise Stop receives focus and the checks
                    // continue.
                    if (!JogActive)
                        IWinutil.BtnStop.Focus();
                    else
                    {
                        ErrFlag = false;
                        return;
                    }
                }

                // Homed and idle with no finished step sequence enables Home and Park. With
                // WSeqDone set, it instead prompts for the next STEP and leaves the buttons as
                // they were.
                if (PwrOn && SysHome && !RunFlag && !WSeqDone)
                {
                    IWinutil.BtnHome.Enabled = true;
                    IWinutil.BtnPark.Enabled = true;
                }
                else if (PwrOn && SysHome && WSeqDone && !RunFlag)
                {
                    SetAF1250CustomControlText(" Start for next cycle STEP, Stop to abort!");
                }
            }
        }

        /// <summary>
        /// Shows the emergency message and clears RunFlag when EmgStop is set. Otherwise it falls
        /// back to the normal button and message logic in ApplicationMainControl.
        /// </summary>
        public void ShowEmgStop()
        {
            if (EmgStop)
            {
                SetAF1250CustomControlText(" Emergency Stop Activated!!");
                RunFlag = false;
            }
            else
                ApplicationMainControl();
        }

        /// <summary>
        /// Writes the part status directly, without the fFindBaseVision and SparkDetection guards
        /// of DisplayPartStatus and without repainting. Selecting (status 1) resets
        /// CompletedWldPass to -1. When the schedule holds a single part (XarraySiz and YarraySiz
        /// both 1), selecting also resets the cycle pointers and run flags and marks the cycle
        /// completed, the same reset EndOfPlaceArray performs in ChkMode.
        /// </summary>
        public void SetPartStatus(int index, int partStatus)
        {
            IWinutil.CurrentSchedule.Parts[index].Status = partStatus;

            if (partStatus == 1)
                IWinutil.CurrentSchedule.Parts[index].CompletedWldPass = -1;

            if ((partStatus == 1) &&
                (IWinutil.CurrentSchedule.XarraySiz == 1) &&
                (IWinutil.CurrentSchedule.YarraySiz == 1))
            {
                CurPartPtr = 0;
                PPCycle = false;
                WeldCycle = false;
                WldCycPtr = 0;
                CurPart = 0;
                _fWeldInProcess = false;
                RunFlag = false;
                CycCompleted = true;
            }
        }

        /// <summary>
        /// Packs the vision tool file and the lock position file from the Data folder into a zip
        /// named after the current schedule, under Data\VisionData. The empty directory argument to
        /// AddFile places both files at the root of the archive, and the using block disposes the
        /// ZipFile after Save.
        /// </summary>
        public void CreateVisZipFile()
        {
            using (ZipFile _zip = new ZipFile())
            {
                _zip.AddFile(Application.StartupPath + @"\Data\VisTools.vpp",
                    "");
                _zip.AddFile(Application.StartupPath + @"\Data\LockPos.dat",
                    "");
                _zip.Save(Application.StartupPath + @"\Data\VisionData\" + IWinutil.CurrentSchedule.ScheduleName +
                          ".zip");
            }
        }

        /// <summary>
        /// Turns the error code in MError into a panel message, performs the extra action some
        /// codes need, then blocks until ChkDmcRun returns false. Codes 4, 97 and 99 clear SysHome,
        /// so ApplicationMainControl will then require homing. Codes 70, 73, 74 and 76 also call
        /// SendStopCommand(false), and 95 and 99 send a command string straight to the controller.
        /// </summary>
        public void DoDmcError()
        {
            var sTimeOut = string.Empty;
            var sCommand = string.Empty;
            var sCommandsReply = string.Empty;
            sTimeOut = "Time out waiting for ";

            switch (MError)
            {
                case 1:
                    SetAF1250CustomControlText("Pick & Place Head NOT down!");
                    break;
                case 2:
                    SetAF1250CustomControlText("Pick & Place Head NOT up!");
                    break;
                case 3:
                    // For code 3 the message is suppressed whenever fAdvanceNextLid is set. The
                    // flag is set here when PPDevOn and PickArray are both on, or it may be left
                    // set from earlier; this method never clears it.
                    if ((PPDevOn) && (PickArray)) //set flag to true for vacuum check retry
                        fAdvanceNextLid = true;

                    if (!fAdvanceNextLid)
                        SetAF1250CustomControlText("No Lid detected by vacuum switch!");
                    break;
                case 4:
                    SetAF1250CustomControlText("System Home reference has been lost!");
                    SysHome = false;
                    break;
                case 5:
                    SetAF1250CustomControlText(sTimeOut + "Lid in Ready Position!");
                    break;
                case 30:
                    SetAF1250CustomControlText(sTimeOut + "Boat Grabber to extend!");
                    break;
                case 31:
                    SetAF1250CustomControlText(sTimeOut + "Boat at Xfer Output!");
                    break;
                case 32:
                    SetAF1250CustomControlText(sTimeOut + "Boat at Xfer Input!");
                    break;
                case 33:
                    SetAF1250CustomControlText(sTimeOut + "Lid Elevator to Load Position!");
                    break;
                case 34:
                    SetAF1250CustomControlText(sTimeOut + "Boat to arrive at table load position!");
                    break;
                case 35:
                    SetAF1250CustomControlText("Attempted Xfer of Boat to Table with sensor indicating Boat in Table!");
                    break;
                case 36:
                    SetAF1250CustomControlText(sTimeOut + "Boat Xfer grabber to retract!");
                    break;
                case 39:
                    SetAF1250CustomControlText(sTimeOut + "Boat loader to clear bottom sensor!");
                    break;
                case 41:
                    SetAF1250CustomControlText(sTimeOut + " Table not in correct boat transfer position!");
                    break;
                case 42:
                    SetAF1250CustomControlText(sTimeOut + "Table to rotate to X position!");
                    break;
                case 43:
                    SetAF1250CustomControlText(sTimeOut + "Table to rotate to Y position!");
                    break;
                case 44:
                    SetAF1250CustomControlText("No Boat Loaded!");
                    break;
                case 45:
                    SetAF1250CustomControlText(sTimeOut + "Auer Boat Magazine loader to Home!");
                    break;
                case 48:
                    SetAF1250CustomControlText("No Auer Boat Magazine loaded!");
                    break;
                case 49:
                    SetAF1250CustomControlText("Cannot transfer Boat to magazine, Boat already in Magazine at this position!");
                    break;
                case 50:
                    SetAF1250CustomControlText(sTimeOut + "Confirmation of Boat in Magazine!");
                    break;
                case 60:
                    SetAF1250CustomControlText(sTimeOut + "Confirmation of Weld or Tack Force setting!");
                    break;
                case 66: //not an error
                    Application.DoEvents();
                    break;
                case 70:
                    SetAF1250CustomControlText(sTimeOut + " Lid Magazine at ready position OR Lid Magazine was EMPTY!");
                    SendStopCommand(false);
                    break;
                case 71:
                    SetAF1250CustomControlText(sTimeOut + "Lid Magazine Home!");
                    break;
                case 72:
                    SetAF1250CustomControlText(sTimeOut + "Lid Xfer Slide to Retract!");
                    break;
                case 73:
                case 74:
                case 76:
                    SetAF1250CustomControlText(sTimeOut + "Lid Xfer Slide Vacuum Switch!");
                    SendStopCommand(false);
                    break;
                case 75:
                    SetAF1250CustomControlText(sTimeOut + "Lid Xfer Slide to Extend!");
                    break;
                case 77:
                    SetAF1250CustomControlText(sTimeOut + "Centering Vacuum Switch!");
                    break;
                case 78:
                    SetAF1250CustomControlText("Lid magazine at Load Position!");
                    break;
                case 80:
                    SetAF1250CustomControlText("Nest Vacuum below minimum setpoint!");
                    break;
                case 81:
                    SetAF1250CustomControlText("Sensors indicate Boat Not Down on Nest!");
                    break;
                case 90:
                    SetAF1250CustomControlText("Unable to Home Boat Xfer Not Clear!");
                    break;
                case 95:
                    SetAF1250CustomControlText("Emergency Stop Activated, Please restart the application!!");
                    sCommand = "ST;ALX;TL1,1,1";
                    _dmc.GetDMCApiObject.apiCommand(sCommand,ref sCommandsReply);
                    break;
                case 97:
                    SetAF1250CustomControlText("Servo Time out waiting for IN POSITION! HOME system required.");
                    SysHome = false;
                    break;
                case 98:
                    SetAF1250CustomControlText("Excess Servo Following Error! - Correct Problem and Home");
                    break;
                case 99:
                    SetAF1250CustomControlText("Travel Limit Switch Hit! HOME system required!");
                    SysHome = false;
                    sCommand = "ST;ALX";
                    _dmc.GetDMCApiObject.apiCommand(sCommand,ref sCommandsReply);
                    break;
                case 200:
                // Code 200 and every unlisted code land here. Unlisted codes from 30 to 50, such
                // as 37, 40 or 46, get the generic boat loader message. Anything else, including
                // 200, raises a modal message box that shows the number.
                default:
                    if ((MError >= 30) && (MError <= 50))
                        SetAF1250CustomControlText("Boat Loader Error ");
                    else
                    {
                        MessageBox.Show(String.Format("Unknown error code from Dmc: {0}.", MError));
                    }

                    break;
            }

            // DoEvents lets the message paint before the loop spins with Sleep(0) until ChkDmcRun
            // returns false; the calling thread does nothing else during that wait.
            Application.DoEvents();
            do
            {
                Thread.Sleep(0);
            } while (ChkDmcRun());

            // Code 48 is followed up only after the wait, by sending sCommand and a stop, and only
            // when fAdvanceNextLid is not set.
            if (MError == 48)
            {
                if (!fAdvanceNextLid)
                {
                    _dmc.GetDMCApiObject.apiCommand(sCommand, ref sCommandsReply);
                    SendStopCommand(false);
                }
            }
        }

        /// <summary>
        ///   starting weld power supply sequence.
        /// </summary>
        private void StartingWeldChainSchedule(string schedName)
        {
            // GetSchedule runs before any download, and the download step sends
            // IWinutil.CurrentSchedule.
            GetSchedule(schedName, false);
            // A port that is already initialised and held in _rs232Comm is reused; otherwise the
            // port is initialised here before the download.
            if (_commportWasInitialized.Equals(true) && _rs232Comm != null)
            {
                DownloadScheduleToHFPowerSupply(IWinutil.CurrentSchedule);
            }
            else
            {
                // On a failed port open, the port state is reset so the next call will try to
                // initialise it again. A successful open downloads the schedule.
                if (!InitializeSerialPortCommunication())
                {
                    _commportWasInitialized = false;
                    _rs232Comm = null;

                    // The failure is shown in the panel control as red text on yellow, and
                    // DoEvents makes it paint at once.
                    IWinutil.AF1250CustomControl.Color = Color.Yellow;
                    IWinutil.AF1250CustomControl.FontColor = Color.Red;
                    ErrorMessage = string.Empty;

                    ErrorMessage = string.Format("COULDN//T COMMUNICATE WITH{0}POWER SUPPLY!!!", "\n");

                    IWinutil.AF1250CustomControl.Text = ErrorMessage;
                    Application.DoEvents();
                }
                else
                    DownloadScheduleToHFPowerSupply(IWinutil.CurrentSchedule);
            }
            // Runs on every path, including after a failed port open.
            UpdateTackAndWeldOptionOnMainForm(); //10.30.2014
        }

        /// <summary>
        ///   Functionality for the end of the Place array.
        /// </summary>
        private void EndOfPlaceArray()
        {
            var sCommand = string.Empty;


            // Acts only when the current part pointer is on the last element of Parts.
            // GetUpperBound(0) is the last index, for example 11 for 12 parts. For any earlier
            // part the method does nothing.
            if (CurPartPtr == IWinutil.CurrentSchedule.Parts.GetUpperBound(0))
            {
                // In ChkMode the whole cycle is reset, all parts are reselected, the head parks,
                // and DoStartSw starts the sequence again with fGetNewBoat false. The park and
                // start calls go through delegate variables but run synchronously here.
                if (ChkMode)
                {
                    CurPartPtr = 0;
                    PPCycle = false;
                    WeldCycle = false;
                    WldCycPtr = 0;
                    CurPart = 0;
                    _fWeldInProcess = false;
                    RunFlag = false;
                    CycCompleted = true;
                    ResetPickArrays();
                    IWinutil.PACustomControl.SelectAllPart(null, null);
                    fGetNewBoat = false;
                    __StartNewProcess pro = SendParkCommand;
                    pro(); //delegate
                    __StartNewDoStartSeq start = DoStartSw;
                    start();
                    return;
                }

                // When no base was found and WeldDevOn is set, the method returns without parking.
                // Otherwise it parks, and with the boat loader it sets fGetNewBoat and starts the
                // sequence again. When a base was found, fFoundBase is only cleared for the next
                // pass and no park is sent.
                if (!fFoundBase)
                {
                    if (WeldDevOn == true)
                        return;
                    __StartNewProcess pro = SendParkCommand;
                    pro(); //delegate
                    if (AuerBoatLdr)
                    {
                        if (!ChkMode)
                        {
                            fGetNewBoat = true;
                            __StartNewDoStartSeq start = DoStartSw;
                            start();
                        }
                        
                    }
                }
                else
                    fFoundBase = false;
            }
        }

        /// <summary>
        ///   returns vacuum value > 0 if Lid on Pickstem - TEST ONLY
        /// </summary>
        public double CheckLidOnPickStem(bool showdialog)
        {
            var sCommand = string.Empty;
            var sCommandsReply = string.Empty;

            // Sends the reading query to the controller. A null return from apiCommand ends the
            // method with 0 and no dialog.
            sCommand = "MG,@AN[1]{F1.3}";
            if (dmcObject.GetDMCApiObject.apiCommand(sCommand, ref sCommandsReply) == null)
                return 0;

            // The "\r\n:" sequence is removed if present, otherwise RETURN_LINEFEED is removed,
            // and then the reply is parsed. double.Parse throws FormatException if anything
            // non-numeric remains.
            if (sCommandsReply.IndexOf("\r\n:") > -1)
                sCommandsReply = sCommandsReply.Replace("\r\n:", "");
            else if (sCommandsReply.IndexOf(RETURN_LINEFEED) > -1)
                sCommandsReply = sCommandsReply.Replace(RETURN_LINEFEED, "");

            // A reading above MinPickVac shows the lid message when showdialog is true, and the
            // modal dialog blocks until it is closed. The parsed value is returned whether or not
            // the dialog was shown.
            if (double.Parse(sCommandsReply) > MinPickVac)
                if (showdialog)
                {
                    _WldMessage = new WeldMonitorErrorMessage();
                    _WldMessage.ErrorMessage.Font = new Font("Times New Roman", 36, FontStyle.Bold, GraphicsUnit.Point, 0);
                    _WldMessage.ErrorMessage.Text = "Lid on Pickstem\r\nPlease remove Lid or\r\nClick Start to continue\r\n";
                    _WldMessage.ShowDialog();
                }

            return (double.Parse(sCommandsReply));
        }


        /// <summary>
        ///   will need a chk to check status of communication
        /// </summary>
        private void AcknowledgeDMCRcv()
        {
            // Sends ACK=1 through SendDMCCommand; the reply is not examined.
            string reply;
            SendDMCCommand("ACK=1", out reply);
        }

        /// <summary>
        ///   check if pickplace head is down before perform any motion.
        ///   check if welder is down before un down the XR axes.
        /// </summary>
        /// <returns> true to move, otherwise false. </returns>
        public bool OkToMove(int index)
        {
            // Bit value 2 set in _out[0], or bit value 32 clear in _inp[0], blocks every move with
            // the head-down message. For example, _out[0] = 3 fails here before the weld check is
            // reached.
            if (((_out[0] & 2) > 0) || ((_inp[0] & 32) == 0))
            {
                MessageBox.Show(" Pick & Place Head is Down!");
                return false;
            }

            // Indexes 2 and above are the X moves, and they also need bit value 1 of _out[0]
            // clear. Y moves (0 and 1) skip this check.
            if (index >= 2)
            {
                if ((_out[0] & 1) > 0)
                {
                    MessageBox.Show(" Weld Arms are Down!"); // welder is down.
                    return false;
                }
            }


            return true;
        }

        /// <summary>
        ///   Control the JogButtons.
        /// </summary>
        /// <param name="index"> 0 is main up moving, 1 is main down moving, 2 is Xl axis moving and 3 is Xr axis moving. </param>
        public void JogButtons(int index, bool IsRowAndColumn)
        {
            var sCommand = string.Empty;
            var sCommandsReply = string.Empty;
            var sCommand1 = string.Empty;
         

            // OkToMove is checked before JogButInhibit, so a blocked head is still reported while
            // a continuous jog holds the inhibit.
            if (!OkToMove(index))
                return;

            if (JogButInhibit)
                return;

            // Continuous mode starts an open-ended jog and leaves JogButInhibit set; the Mouse_Up
            // path of JogXYButton stops all axes and clears it. Incremental mode moves by JogIncX
            // or JogIncY counts and clears the inhibit after a sleep.
            if (JogCont)
            {

                switch (index)
                {
                    case 0: // Y pos
                        // Continuous jogs check only a 0.02 margin from the limit. A set 0x80 bit
                        // refuses the move, and the bit for the direction of travel (8 for
                        // positive, 4 for negative) must be set.
                        if (YPosn + .02 > Ymax)
                        {
                            MessageBox.Show(">>>>> Move will exceed Positive Y travel limit! <<<<<<");
                            return;
                        }
                        if (((YStatus & 0x80) != 0) || ((YStatus & 8) == 0)) //10.25.2014
                            // neg limit (positive movement) - 0010 00-00			inmotion error 1000 0000
                            return;

                        sCommand = "JG,8000" + ";BGY";
                        break;
                    case 1:
                        if (YPosn - .02 < Ymin)
                        {
                            MessageBox.Show(">>>>> Move will exceed Minus Y travel limit! <<<<<<");
                            return;
                        }
                        if (((YStatus & 0x80) != 0) || ((YStatus & 4) == 0)) //10.25.2014
                            // neg limit (neg movement - 0001 0000			10.25.2014
                            return;
                        sCommand = "JG,-8000" + ";BGY";
                        break;

                    // Index 3 depends on the jog mode. With XAllJog it sends a command naming both
                    // X and Z, and needs X free to move negative (bit 4) and Z free to move
                    // positive (bit 8). With XRJog it jogs Z positive. Otherwise it jogs X alone
                    // in the negative direction.
                    case 3: //XL - neg
                        if (XAllJog)//4
                        {
                            if (XLPosn < XLMin + .02)
                            {
                                MessageBox.Show("No Jog, Safe travel limit would be exceeded!");
                                return;
                            }

                            if ((((XStatus & 0x80) == 0)) && ((XStatus & 4) != 0) && (((ZStatus & 0x80) == 0)) &&
                                                ((ZStatus & 8) != 0)) // input 2 left, input 3 right
                            {
                                sCommand = "GA,,X;GRZ=-1;JG-8000;BGX";
                            }
                            else
                                return;
                        }
                        else if(XRJog)
                        {
                            // Under XRJog this button checks XR against its maximum, because the
                            // jog drives Z in the positive direction.
                            if (XRPosn > XRMax - .02)
                            {

                                MessageBox.Show("No Jog, Safe travel limit would be exceeded!");
                                return;
                            }

                            if (((ZStatus & 0x80) != 0) || ((ZStatus & 8) == 0)) //10.25.2014
                                // neg limit (positive movement) - 0010 00-00			inmotion error 1000 0000
                                return;
                            sCommand = "JG,,8000" + ";BGZ";

                        }
                        else
                        {
                            if (XLPosn < XLMin + .02)
                            {
                                MessageBox.Show("No Jog, Safe travel limit would be exceeded!");
                                return;
                            }

                            if (((XStatus & 0x80) != 0) || ((XStatus & 4) == 0)) //input 2 left,2 right				//neg limit (neg movement - 0001 0000			10.25.2014
                                return;
                            
                            sCommand = "JG-8000" + ";BGX";
                        }
                        break;
                    // Index 2 mirrors index 3. XAllJog needs X bit 8 and Z bit 4 and checks XR
                    // against XRMin. XRJog jogs Z negative. Otherwise X alone jogs positive
                    // against XLMax.
                    case 2: //XR - pos
                        if (XAllJog)
                        {
                            if (XRPosn < XRMin + .02)
                            {

                                MessageBox.Show("No Jog, Safe travel limit would be exceeded!");
                                return;
                            }

                            if ((((XStatus & 0x80) == 0)) && ((XStatus & 8) != 0) && (((ZStatus & 0x80) == 0)) &&
                                ((ZStatus & 4) != 0)) // input 2 left, input 3 right
                            {
                                sCommand = "GA,,X;GRZ=-1;JG8000;BGX";
                            }
                            else
                                return;
                        }
                        else if (XRJog)
                        {
                            if (XRPosn < XRMin + .02)
                            {

                                MessageBox.Show("No Jog, Safe travel limit would be exceeded!");
                                return;
                            }

                            if (((ZStatus & 0x80) != 0) || ((ZStatus & 4) == 0)) //10.25.2014
                                // neg limit (positive movement) - 0010 00-00			inmotion error 1000 0000
                                return;
                            sCommand = "JG,,-8000" + ";BGZ";

                        }
                        else
                        {
                            if (XLPosn > XLMax - .02)
                            {
                                MessageBox.Show(" No Jog, Safe travel limit would be exceeded!");
                                return;
                            }

                            if (((XStatus & 0x80) != 0) || ((XStatus & 8) == 0))		//00100000  //10.25.2014
                                return;
                            sCommand = "JG8000" + ";BGX";
                            
                        }
                        break;
                }
                // The inhibit is set before the command, so further Mouse_Down events are ignored
                // until Mouse_Up clears it.
                JogButInhibit = true;
                _dmc.GetDMCApiObject.apiCommand(sCommand,ref sCommandsReply);
            }
            else
            {
                // iDelay keeps 3000 ms only when index matches no case. The motion profile string
                // is sent before any limit check, so it stays in effect even when the move is then
                // refused.
                var iDelay = 3000;
                sCommand = "SP5000000,5000000,5000000;AC100000,100000,100000;DC100000,100000,100000";
                _dmc.GetDMCApiObject.apiCommand(sCommand,ref sCommandsReply);
                switch (index)
                {
                    case 0: //YPos()
                        // Row and column mode (JogSpeed index 1) stores a negative JogIncY, so the
                        // check uses its absolute value with the direction reversed: index 0 sends
                        // PRY=JogIncY, a move toward Ymin. For example, JogIncY -20000 is 1.0
                        // unit; from YPosn 0.5 with Ymin 0 the result -0.5 is below Ymin, so the
                        // move is refused.
                        if (IsRowAndColumn)
                        {
                            if (YPosn - Math.Abs(JogIncY)/20000.00 < Ymin) //YPosn - Ozval(JogIncY/20000) < Ymin//10.25.2014
                            {
                                MessageBox.Show(">>>>> Move will exceed Positive Y travel limit! <<<<<<");
                                return;
                            }

                        }
                        else
                        {
                            if (YPosn + JogIncY/20000.00 > Ymax) //YPosn + Ozval(JogIncY/20000) > Ymax//13.14.2014
                            {
                                MessageBox.Show(">>>>> Move will exceed Positive Y travel limit! <<<<<<");
                                return;
                            }
                        }
                        // After the range check, Y uses the same status gate as in continuous
                        // mode.
                        if (((YStatus & 0x80) != 0) || ((YStatus & 8) == 0)) //10.25.2014
                            // neg limit (positive movement) - 0010 00-00			inmotion error 1000 0000
                            return;

                        sCommand = "PRY=" + Convert.ToString(JogIncY) + ";BGY;AMY";
                        // iDelay is JogIncX times 0.09, truncated to int; JogIncX 20000 gives 1800
                        // ms.
                        iDelay = (int) (JogIncX*.09);
                        break;
                    case 1:
                        if (IsRowAndColumn)
                        {
                            if (YPosn + Math.Abs(JogIncY)/20000.00 > Ymax) //YPosn +  Ozval(JogIncY/20000) > Ymax//10.25.2014
                            {
                                MessageBox.Show(">>>>> Move will exceed Minus Y travel limit! <<<<<<");
                                return;
                            }
                        }
                        else
                        {
                            if (YPosn - JogIncY/20000.00 < Ymin) //YPosn -  Ozval(JogIncY/20000) < Ymin //10.25.2014
                            {
                                MessageBox.Show(">>>>> Move will exceed Minus Y travel limit! <<<<<<");
                                return;
                            }

                        }
                        if (((YStatus & 0x80) != 0) || ((YStatus & 4) == 0)) //10.25.2014
                            // neg limit (neg movement - 0010 00-00			inmotion error 1000 0000
                            return;

                        sCommand = "PRY=" + Convert.ToString(-JogIncY) + ";BGY;AMY";
                        iDelay = (int) (JogIncX*.09);
                        break;
                    case 3: //XL()
                        // With XRJog and not XAllJog, the XL button drives Z by +JogIncX, and the
                        // sum XLPosn + XRPosn plus the step must stay 0.02 below XLMax. Otherwise
                        // X moves by -JogIncX and must stay above XLMin.
                        if ((XRJog) && (!XAllJog))
                        {
                            if (XLPosn + XRPosn + JogIncX/20000.00 > XLMax - .02) //XpartOAxisXL + ZPosn + Ozval(JogIncX/20000) > MAXXL) 10.25.2014
                            {
                                MessageBox.Show(">>>>> Move will exceed Positive X travel limit! <<<<<<");
                                return;
                            }

                            if (((ZStatus & 0x80) != 0) || ((ZStatus & 8) == 0)) //10.25.2014
                                // neg limit (positive movement) - 0010 00-00			inmotion error 1000 0000
                                return;

                            sCommand = "PRZ=" + Convert.ToString(JogIncX) + ";BGZ;AMZ";
                        }
                        else
                        {
                            if (XLPosn - JogIncX/20000.00 < XLMin) //XpartOAxisXL - Ozval(JogIncX/20000) < MINXL - 10
                            {
                                MessageBox.Show(">>>>> Move will exceed Minus X travel limit! <<<<<<");
                                return;
                            }

                            if (((XStatus & 0x80) != 0) || ((XStatus & 4) == 0)) //10.25.2014
                                // neg limit (neg movement - 0001 0000
                                return;


                            sCommand = "PRX=" + Convert.ToString(-JogIncX) + ";BGX;AMX";
                        }
                        // X moves sleep for JogIncX times MINPARTINCH milliseconds, truncated to
                        // int.
                        iDelay = (int) (JogIncX*MINPARTINCH);
                        break;
                    case 2: //XR()
                        // Under XRJog without XAllJog, the XR button moves Z by -JogIncX and keeps
                        // it above XRMin. Otherwise it moves X by +JogIncX.
                        if ((XRJog) && (!XAllJog))
                        {
                            if (XRPosn - JogIncX/20000.00 < XRMin) //XpartOAxisXL - Ozval(JogIncX/20000) < MINXL - 10
                            {
                                MessageBox.Show(">>>>> Move will exceed Minus XR travel limit! <<<<<<");
                                return;
                            }
						if (((ZStatus & 0x80) != 0) || ((ZStatus & 4) == 0)) //10.25.2014
                                // neg limit (neg movement - 0001 0000
                                return;

                           

                            sCommand = "PRZ=" + Convert.ToString(-JogIncX) + ";BGZ;AMZ";
                        }
                        else
                        {
                            // When XRPosn is zero or above, a Z positioning command is sent before
                            // the X limit checks, so it runs even if the X move is then refused.
                            if (XRPosn >= 0)
                            {

                                _dmc.GetDMCApiObject.apiCommand("PAZ=_BLZ+2000;BGZ;MCZ" , ref sCommandsReply);

                              
                            }

                            // Without XAllJog the X step is limited by the sum XLPosn + XRPosn;
                            // with XAllJog it is limited by XR against XRMin instead.
                            if ((!XAllJog) &&
                                (XLPosn + XRPosn + JogIncX/20000.00 > XLMax - .02)) //XpartOAxisXL + ZPosn + Ozval(JogIncX/20000) > MAXXL) 10.25.2014
                            {
                                MessageBox.Show(">>>>> Move will exceed Positive X travel limit! <<<<<<");
                                return;
                            }

                            if ((XAllJog) && (XRPosn - JogIncX/20000.00 < XRMin)) //XpartOAxisXL - Ozval(JogIncX/20000) < MINXL - 20
                            {
                                MessageBox.Show(">>>>> Move will exceed Minus XR travel limit! <<<<<<");
                                return;
                            }

                            if (((XStatus & 0x80) != 0) || ((XStatus & 8) == 0)) //10.25.2014
                                // neg limit (neg movement - 0001 0000
                                return;

                            sCommand = "PRX=" + Convert.ToString(JogIncX) + ";BGX;AMX";
                        }
                        iDelay = (int) (JogIncX*MINPARTINCH);
                        break;
                }
                // The thread sleeps for iDelay after sending the move, and only then is
                // JogButInhibit cleared.
                _dmc.GetDMCApiObject.apiCommand(sCommand, ref sCommandsReply);
                Thread.Sleep(iDelay); // (300);
                JogButInhibit = false;
            }
        }

        /// <summary>
        ///   Control the JogButtons.
        /// </summary>
        public void JogXYButton(object sender, string sMode)
        {
            // These constants map the four buttons to the JogButtons indexes: left is 3, right is
            // 2, Y back is 0 and Y forward is 1.
            const int INDEX_XL = 3;
            const int INDEX_XR = 2;
            const int INDEX_Y_BACK = 0;
            const int INDEX_Y_FORWARD = 1;
            var sCommand = string.Empty;
            var sCommandsReply = string.Empty;

            // Only Mouse_Down starts a move, and Mouse_Up ends a continuous one. Any other mode
            // string returns at once. In incremental mode Mouse_Up does nothing, because the step
            // has already finished inside JogButtons.
            switch (sMode)
            {
                case "Mouse_Down":
                    if (JogButInhibit)
                        return;
                    break;

                case "Mouse_Up":
                    if (JogCont)
                    {
                        JogButInhibit = false;
                        sCommand = "STXYZ";
                        _dmc.GetDMCApiObject.apiCommand(sCommand, ref sCommandsReply);
                    }
                    return;

                default:
                    return;
            }

            // A true result from either call aborts the jog. Because of ||, GetAxesStatus is not
            // called when GetAxesPosn already returned true.
            if (GetAxesPosn() || GetAxesStatus())
                return;

            GetOutPutStatus();
            // Controller counts are converted to units for the limit checks in JogButtons. The Z
            // count becomes XRPosn, so the right X axis is the controller's Z axis.
            XLPosn = Count2Units(AxesId.dmcX, XPosnCnt);
            YPosn = Count2Units(AxesId.dmcY, YPosnCnt);
            XRPosn = Count2Units(AxesId.dmcZ, ZPosnCnt);
            var nMode = -1;
            // An unrecognised button name leaves nMode at -1. OkToMove then checks only the head,
            // and JogButtons matches no case.
            switch (((Button) sender).Name)
            {
                case "btnXleft":
                    nMode = INDEX_XL;
                    break;
                case "btnXRight":
                    nMode = INDEX_XR;
                    break;
                case "btnTableYMoveBack":
                    nMode = INDEX_Y_BACK;
                    break;
                case "btnTableYMoveForward":
                    nMode = INDEX_Y_FORWARD;
                    break;
            }
            // The second argument is true only for JogSpeed index 1, the row and column step set
            // by JogXYButtonSpeed.
            JogButtons(nMode, IWinutil.JogSpeed.SelectedIndex == 1);
        }

        /// <summary>
        ///   Jog Speed control
        /// </summary>
        public void JogXYButtonSpeed(object sender, EventArgs e)
        {
            // Every speed change first turns continuous jogging off, and only index 2 turns it
            // back on. Except for index 1 and a refused index 0, JogIncY ends equal to JogIncX.
            JogCont = false;
            var dMM = 0.0;
            switch (((ComboBox) sender).SelectedIndex)
            {
                case 0:
                    // Index 0 is refused unless bNeedToHome is set. A refusal shows an error and
                    // returns, leaving the previous step sizes in place.
                    if (!bNeedToHome)
                    {
                        MessageBox.Show("Please select speed", "Speed Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    break;
                case 1: //001
                    // Row and column steps come from the schedule's XctrDist and YctrDist
                    // converted to counts, with the Y step negated. Rot swaps which distance
                    // drives which increment, and AuerBoatLdr reverses that swap, so the loader
                    // with Rot gives the same result as no loader without Rot.
                    if (AuerBoatLdr)
                    {
                        //XL..negXCTRDist and is the YCTRDist then both negative.
                        if (Rot)
                        {
                            JogIncY = -Unit2Cnt(AxesId.dmcY, IWinutil.CurrentSchedule.YctrDist);
                            JogIncX = Unit2Cnt(AxesId.dmcX, IWinutil.CurrentSchedule.XctrDist);
                        }
                        else
                        {
                            JogIncX = Unit2Cnt(AxesId.dmcY, IWinutil.CurrentSchedule.YctrDist);
                            JogIncY = -Unit2Cnt(AxesId.dmcX, IWinutil.CurrentSchedule.XctrDist);
                        }
                    }
                    else
                    {
                        if (Rot)
                        {
                            JogIncX = Unit2Cnt(AxesId.dmcY, IWinutil.CurrentSchedule.YctrDist);
                            JogIncY = -Unit2Cnt(AxesId.dmcX, IWinutil.CurrentSchedule.XctrDist);
                        }
                        else
                        {
                            JogIncY = -Unit2Cnt(AxesId.dmcY, IWinutil.CurrentSchedule.YctrDist);
                            JogIncX = Unit2Cnt(AxesId.dmcX, IWinutil.CurrentSchedule.XctrDist);
                        }
                    }
                    // The row and column case returns early, with or without the boat loader, so
                    // that both step sizes are kept; every other path falls through and copies
                    // JogIncX into JogIncY.
                    return;
                case 2: //cong
                    JogCont = true;
                    break;
                case 3: //1.00
                    // UOM selects between the two values in each case: the first when true, the
                    // second when false. The chosen value is scaled by rconv and converted to X
                    // axis counts; for example, index 4 with UOM true passes 0.5 times rconv to
                    // Unit2Cnt.
                    if (UOM)
                        dMM = 1;
                    else
                        dMM = 20;
                    JogIncX = Unit2Cnt(AxesId.dmcX, dMM*rconv);
                    break;
                case 4: //0.50
                    if (UOM)
                        dMM = .5;
                    else
                        dMM = 10;
                    JogIncX = Unit2Cnt(AxesId.dmcX, dMM*rconv);
                    break;
                case 5: //0.10
                    if (UOM)
                        dMM = .1;
                    else
                        dMM = 1;
                    JogIncX = Unit2Cnt(AxesId.dmcX, dMM*rconv);
                    break;
                case 6: //0.05
                    if (UOM)
                        dMM = .05;
                    else
                        dMM = .5;
                    JogIncX = Unit2Cnt(AxesId.dmcX, dMM*rconv);
                    break;
                case 7: //0.01
                    if (UOM)
                        dMM = .01;
                    else
                        dMM = .1;
                    JogIncX = Unit2Cnt(AxesId.dmcX, dMM*rconv);
                    break;
                case 8: //0.005
                    if (UOM)
                        dMM = .005;
                    else
                        dMM = .05;
                    JogIncX = Unit2Cnt(AxesId.dmcX, dMM*rconv);
                    break;
                case 9: //0.001
                    if (UOM)
                        dMM = .001;
                    else
                        dMM = .01;
                    JogIncX = Unit2Cnt(AxesId.dmcX, dMM*rconv);
                    break;
                case 10: //0.0001
                    if (UOM)
                        dMM = .0001;
                    else
                        dMM = .002;
                    JogIncX = Unit2Cnt(AxesId.dmcX, dMM*rconv);
                    break;
            }
            JogIncY = JogIncX;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The list is created on first read, so this property never returns null, and later reads
        /// return the same list.
        /// </summary>
        public ArrayList ErrStack
        {
            get
            {
                if (_errStack == null)
                    _errStack = new ArrayList();

                return _errStack;
            }
        }

        /// <summary>
        /// These batch report properties pass straight through to their fields without any checks.
        /// </summary>
        public bool IsBatchReportEnable
        {
            get { return BatchReportEnable; }
            set { BatchReportEnable = value; }
        }

        public bool IsBatchReportStarted
        {
            get { return BatchReportStarted; }
            set { BatchReportStarted = value; }
        }

        public bool IsBatchReportTack
        {
            get { return BatchReportTack; }
            set { BatchReportTack = value; }
        }

        public bool IsBatchReportElectodeChangemode
        {
            get { return BatchReportChangeElectode; }
            set { BatchReportChangeElectode = value; }
        }

        public string BatchReportFilePath
        {
            get { return _BatchReportFilePath; }
            set { _BatchReportFilePath = value; }
        }

        public int BatchReport_TotCount
        {
            get { return _BatchReport_TotCount; }
            set { _BatchReport_TotCount = value; }
        }

        public int BatchReport_TotPassed
        {
            get { return _BatchReport_TotPassed; }
            set { _BatchReport_TotPassed = value; }
        }

        public int BatchReport_TotElecChangedCount
        {
            get { return _BatchReport_TotElecChangedCount; }
            set { _BatchReport_TotElecChangedCount = value; }
        }

        public DateTime BatchReportStartTime
        {
            get { return _BatchReportStartTime; }
            set { _BatchReportStartTime = value; }
        }

        #endregion

        #region Public install var definations and functions.

        public bool IsWideNest
        {
            get { return WideNest; }
            set { WideNest = value; }
        }

        #region public wendsday april 08, 2015 UI changes

        /// <summary>
        /// Read-only view of _fWeldInProcess, which SetPartStatus and EndOfPlaceArray clear when
        /// they reset the cycle.
        /// </summary>
        public bool WeldInProcess
        {
            get { return _fWeldInProcess; }
        }

        /// <summary>
        /// Reads TackForce from whichever schedule is current at the time of the call, so the value
        /// follows schedule changes.
        /// </summary>
        public double TackForces
        {
            get { return IWinutil.CurrentSchedule.TackForce; }
        }

        #endregion

        #endregion
    }
}
