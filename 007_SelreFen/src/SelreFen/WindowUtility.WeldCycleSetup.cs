/*
 * Prepares and starts the motion controller's weld, tack and pick-and-place routines for the
 * current part schedule. The two setup methods find the next enabled weld pass and rotate the
 * table to that pass's axis. They then send force, speed, spacing, tack and power settings to the
 * controller and move to the first part. Both return true to stop the sequence and false to let it
 * go on. They share the pass pointer WldCycPtr, the part pointers and the rotation flag Rot with
 * the rest of the class. InitiateWeldCycle decides, on the first weld after
 * InitiateWeldCycleReset, whether electrode tracks are followed per axis or shared, and the
 * tracking methods read, step and store the track value per schedule in the database.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Drawing;
using MELDERIX_INI_AF1250;
using NSpring.Logging;
using MELDERIX_RS232;
using Cognex.VisionPro.CalibFix;
using Cognex.VisionPro.CalibFix.Controls;
using Cognex.VisionPro.Caliper;
using Cognex.VisionPro.Caliper.Controls;
using Cognex.VisionPro.Core;
using Cognex.VisionPro.Display;
using Cognex.VisionPro.Display.Controls;
using Cognex.VisionPro.Controls;
using Cognex.VisionPro.PMAlign;
using Cognex.VisionPro.PMAlign.Controls;
using Cognex.VisionPro.ToolGroup;
using Cognex.VisionPro.ToolGroup.Controls;
using Cognex.VisionPro.ImageFile.Controls;
using Cognex.VisionPro.ImageFile;
using Cognex.VisionPro.FGGigE;
using Cognex.VisionPro;
using NationalInstruments.UI.WindowsForms;
using MITATOR;
using ZalveTra;
using System.Drawing.Printing;
using GarsaRix;
using DALDATIX;
using MELDERIX_INI_AF1250;
using CalraBex;
namespace SelreFen
{
    public partial class WindowUtility
    {
        /// <summary>
        /// Setup variant that ends with SetPartPosAuerBoat. Compared with SetupWeldCycle, it pauses
        /// 50 ms while polling the rotation. On an empty part list it only shows a message box and
        /// resets the cycle flags, without parking or resetting part state. It picks the weld speed
        /// from Rot, loads the HF25 schedule only for tack passes, and sends the TGOBCK flag. It
        /// returns true on any failure, when nothing is left to weld, or on an exception, and false
        /// once the first part is positioned.
        /// </summary>
        public bool SetupWeldCycleAuerboat()
        {          
            //Purpose: To perform weld cycle setup

            double tempspd;
            string temp = string.Empty;

            // CurPartPtr restarts at zero on every call, before any early return.
            CurPartPtr = 0;
            try
            {

                //Find the next uncompleted weld pass, ignore the aborted ones......
                while (WldCycPtr < IWinutil.CurrentSchedule.WeldCnt)
                {
                    // The search skips disabled passes and stops at the first enabled pass or at a
                    // null slot. For example, WeldCnt 4 with passes 0 and 1 disabled leaves
                    // WldCycPtr at 2. If every remaining pass is disabled, WldCycPtr ends equal to
                    // WeldCnt.
                    if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr] == null)
                    {
                        break;
                    }
                    if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldEnable.Equals(true))
                    {
                        break;
                    }
                    WldCycPtr += 1;

                }

                // A pointer past the array's last index means no pass remains, so setup ends with
                // true.
                if (WldCycPtr > IWinutil.CurrentSchedule.WeldCyc.GetUpperBound(0)) return true;

                // This also ends setup when the pointer sits on or past the last counted pass and
                // that slot is disabled. For example, WeldCnt 3, a four-slot array and all passes
                // disabled leave the pointer at 3, which is at least 2, so it returns true.
                if (WldCycPtr >= (IWinutil.CurrentSchedule.WeldCnt - 1) && !IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldEnable)
                    return true;

                //Update I/O
                GetInputStatus();

                //Verify table is at correct constellation
                if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldAxis == "Y")
                {
                    // Rot, as refreshed by GetInputStatus just above, decides whether a rotate
                    // command is needed. If the table already matches this branch, nothing is
                    // sent.
                    if (Rot == true)
                    {
                        if (!SendDMCCommand("ROTATEX", out temp))
                            return true;
                        // This blocks until ChkDmcRun reports the controller idle, checking every
                        // 50 ms. ErrFlag set during the wait aborts the setup.
                        while (ChkDmcRun())
                        {
                            Thread.Sleep(50);
                            if (ErrFlag)
                                return true;
                        }
                        // Inputs are read again so Rot reflects the table after the move. An
                        // unchanged Rot below means the rotation did not complete.
                        if (!GetInputStatus()) return true;
                        //Verify table is in Y axis weld position
                        if (Rot == true)
                        {
                            SetAF1250CustomControlText(" Table would not rotate to X axis weld position!");
                            return true;
                        }
                    }
                }
                else
                {
                    // In this variant the non-Y branch sends ROTATEY when Rot is false, then
                    // expects Rot to read true afterwards.
                    if (Rot == false)
                    {
                        if (!SendDMCCommand("ROTATEY", out temp)) return true;
                        while (ChkDmcRun())
                        {
                            Thread.Sleep(50);
                            if (ErrFlag) return true;
                        }
                        // A failed input read is retried once before setup gives up.
                        if (!GetInputStatus())
                        {
                            if (!GetInputStatus()) return true;
                        }
                        // Verify table is in x axis weld position
                        if (Rot == false)
                        {
                            SetAF1250CustomControlText(" Table would not rotate to Y axis weld position!");
                            return true;
                        }
                    }
                }

                //Setup initial spot position
                if (SetNextSPos())
                {
                    // SetNextSPos returning true means no part is left to weld. The cycle flags
                    // are cleared, WldCycPtr restarts at 0, and CycCompleted marks the run as
                    // finished before returning true.
                    MessageBox.Show("No parts to weld");
                    CurPartPtr = 0;
                    PPCycle = false;
                    WeldCycle = false;
                    WldCycPtr = 0;
                    CycCompleted = true;
                    _fWeldInProcess = false;
                    return true;

                }

                // The weld is marked as in process only after a part was found, so the empty case
                // above leaves the flag false.
                _fWeldInProcess = true;
                //Save the weld force
                if (SetForce()) return true;

                //Load the welding velocity
                if (Rot) tempspd = IWinutil.CurrentSchedule.WeldSpeedX * 20000; //Convert to inches/sec
                else tempspd = IWinutil.CurrentSchedule.WeldSpeedY * 20000; //Convert to inches/sec

                // The tack schedule and tack hold time are downloaded only outside ChkMode. The
                // WTO and WTACK flags further down are sent in both modes.
                if (!ChkMode)
                {
                    //Perform tack if required
                    //read status that Tack? Tack electrodes?
                    if (((IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions & 0x100) == 0x100)
                        || ((IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions & TACKONLYTACKELECT) == TACKONLYTACKELECT))
                    {
                        //Load the Tack schedule
                        if (!LoadHF25Schedule(0))
                        {
                            MessageBox.Show("Error downloading weld schedule to HF25 supply for Tack");
                            return true;
                        }
                        // TackHold is sent as text after the THOLD assignment; for example, 25
                        // becomes THOLD=25.
                        DmcCmd = "THOLD=" + IWinutil.CurrentSchedule.TackHold.ToString();
                        if (!SendDMCCommand(DmcCmd, out temp))
                        {
                            // Each failed controller download pushes code 412 onto _errStack and
                            // aborts with true. Every send below follows the same pattern.
                            _errStack.Add(412);
                            return true;
                        }

                    }
                }


                // Rot selects whether the X or the Y set of partial weld percentage, spacing,
                // rollback, overtravel, multiplier and density values is sent.
                if (Rot == true)
                {
                    // WLDPCT, ROLLBCK and the multipliers go unscaled. The spacing, overtravel and
                    // density lengths are multiplied by 20000 first; for example, SpotSpacingX
                    // 0.05 becomes SSPTSPC=1000.
                    DmcCmd = "WLDPCT=" + IWinutil.CurrentSchedule.PartialWeldPercentX;
                    if (!SendDMCCommand(DmcCmd, out temp))
                    {
                        _errStack.Add(412);
                        return true;
                    }
                    //Download the overtravel
                    DmcCmd = "SSPTSPC=" + ((HFPowerSuppy)IWinutil.CurrentSchedule).SpotSpacingX * 20000;
                    DmcCmd += ";ROLLBCK=" + IWinutil.CurrentSchedule.RollBackX;
                    DmcCmd += ";OVERTRVL=" + IWinutil.CurrentSchedule.WeldOverTravelX * 20000;
                    if (!SendDMCCommand(DmcCmd, out temp))
                    {
                        _errStack.Add(412);
                        return true;
                    }
                    // The schedule is cast to HFPowerSuppy for the spacing and multiplier fields.
                    // A schedule of another type throws InvalidCastException, and the catch below
                    // turns it into a message box and true.
                    DmcCmd = "MULST=" + ((HFPowerSuppy)IWinutil.CurrentSchedule).MultiplierX2;
                    DmcCmd += ";MULED=" + ((HFPowerSuppy)IWinutil.CurrentSchedule).MultiplierX1;
                    // Assignments joined by semicolons go out in one send. MULST and DENST take
                    // the values ending in 2, while MULED and DENED take the values ending in 1.
                    DmcCmd += ";DENST=" + IWinutil.CurrentSchedule.DensityLengthX2 * 20000;
                    DmcCmd += ";DENED=" + IWinutil.CurrentSchedule.DensityLengthX1 * 20000;
                    if (!SendDMCCommand(DmcCmd, out temp))
                    {
                        _errStack.Add(412);
                        return true;
                    }
                }
                else
                {
                    DmcCmd = "WLDPCT=" + IWinutil.CurrentSchedule.PartialWeldPercentY;
                    if (!SendDMCCommand(DmcCmd, out temp))
                    {
                        _errStack.Add(412);
                        return true;
                    }
                    //Download the overtravel
                    DmcCmd = "SSPTSPC=" + ((HFPowerSuppy)IWinutil.CurrentSchedule).SpotSpacingY * 20000;
                    DmcCmd += ";ROLLBCK=" + IWinutil.CurrentSchedule.RollBackY;
                    DmcCmd += ";OVERTRVL=" + IWinutil.CurrentSchedule.WeldOverTravelY * 20000;
                    if (!SendDMCCommand(DmcCmd, out temp))
                    {
                        _errStack.Add(412);
                        return true;
                    }

                    DmcCmd = "MULST=" + ((HFPowerSuppy)IWinutil.CurrentSchedule).MultiplierY2;
                    DmcCmd += ";MULED=" + ((HFPowerSuppy)IWinutil.CurrentSchedule).MultiplierY1;
                    DmcCmd += ";DENST=" + IWinutil.CurrentSchedule.DensityLengthY2 * 20000;
                    DmcCmd += ";DENED=" + IWinutil.CurrentSchedule.DensityLengthY1 * 20000;
                    if (!SendDMCCommand(DmcCmd, out temp))
                    {
                        _errStack.Add(412);
                        return true;
                    }
                }


                // PCTIM=-1 travels with the speed. tempspd was already scaled by 20000, so
                // WeldSpeedY 0.5 gives WSPD=10000.
                DmcCmd = "WSPD=" + tempspd.ToString() + ";PCTIM=-1";
                if (!SendDMCCommand(DmcCmd, out temp))
                {
                    _errStack.Add(412);
                    return true;
                }

                //Set the tack flag
                if (((IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions & 0x100) == 0x100)
                    || ((IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions & TACKONLYTACKELECT) == TACKONLYTACKELECT))

                    DmcCmd = "WTO=1";
                else
                    DmcCmd = "WTO=0";
                // WTO is set when either tack bit is present, but WTACK only by bit 0x0080, so a
                // pass can carry both flags.
                if ((IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions & 0x0080) == 0x0080)
                    DmcCmd += ";WTACK=1";
                else
                    DmcCmd += ";WTACK=0";
                // TGOBCK mirrors NOTackRollback. SetupWeldCycle does not send this flag.
                if (IWinutil.CurrentSchedule.NOTackRollback.Equals(true))
                    DmcCmd += ";TGOBCK=1";
                else
                    DmcCmd += ";TGOBCK=0";

                //AF1250 - because bypass power use the field "PowerEnabled", init in PARTSCHEDULEEDIT.eventEnableWelding_CheckedChanged
                if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].PowerEnabled)
                    DmcCmd += ";WLDPWR=1";
                else
                    DmcCmd += ";WLDPWR=0";

                // This send carries the accumulated string of flags, from WTO through WLDPWR.
                if (!SendDMCCommand(DmcCmd, out temp))
                {
                    _errStack.Add(412);
                    return true;
                }
                if (IWinutil.CurrentSchedule.Is4PassWeld.Equals(true))
                    DmcCmd += ";VAR4PS=1";
                else
                    DmcCmd += ";VAR4PS=0";
                if (!SendDMCCommand(DmcCmd, out temp))
                {
                    _errStack.Add(412);
                    return true;
                }

                //Execute Weld Arm Drop Routine Here

                LiftWldArms = true;
                // LiftWldArms is set before the part move. A true result from SetPartPosAuerBoat
                // is passed straight back as an abort.
                if (SetPartPosAuerBoat(CurPart)) return true;

                // False tells the caller the pass is ready for the weld to start.
                return false;
            }

            catch (Exception ex)
            {
                // Any exception is reported together with the method name and treated as an abort.
                MessageBox.Show(ex.Message + " at SetupWeldCycleAuerboat Subroutine");
                return true;

            }

        }

        /// <summary>
        /// Weld setup for the standard table. It finds the next enabled pass and rotates the table
        /// to the pass axis. When SetNextSPos reports no part, it stops the controller, warns once
        /// about out-of-limit parts, resets pick and part counters, and parks the machine.
        /// Otherwise it downloads the force, weld arm cycling, HF25 schedule, axis geometry, speed
        /// and tack and power flags, then moves to CurPart with SetPartPos. It returns true to stop
        /// the sequence and false when the pass is ready to weld.
        /// </summary>
        public bool SetupWeldCycle()
        {
            //AF1250
            //Change the spot spacing, density length, rollback and overtravel according to power supply



            //Purpose: To perform weld cycle setup

            double tempspd;
            string temp = string.Empty;
            
            // The part pointer restarts at zero on every call, even when the setup returns early.
            CurPartPtr = 0;
            try
            {

                //Find the next uncompleted weld pass, ignore the aborted ones......
                while (WldCycPtr < IWinutil.CurrentSchedule.WeldCnt)
                {
                    // This is the same pass search as the Auerboat variant: disabled passes are
                    // skipped, and an enabled pass or a null slot ends the search.
                    if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr] == null)
                    {
                        break;
                    }
                    if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldEnable.Equals(true))
                    {
                        break;
                    }
                    WldCycPtr += 1;

                }

                // No pass is left within the array bounds, so setup returns true.
                if (WldCycPtr > IWinutil.CurrentSchedule.WeldCyc.GetUpperBound(0)) return true;

                // The pointer is on or past the last counted pass and that slot is disabled, so
                // there is nothing to weld.
                if (WldCycPtr >= (IWinutil.CurrentSchedule.WeldCnt - 1) && !IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldEnable)
                    return true;

                //Update I/O
                GetInputStatus();

                //Verify table is at correct constellation
                if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldAxis == "Y")
                {
                    // A Y pass needs Rot true, and ROTATEY is sent when it is false. An X pass
                    // needs Rot false, and ROTATEX is sent when it is true.
                    if (Rot == false)
                    {
                        if (!SendDMCCommand("ROTATEY", out temp))
                            return true;
                        // The wait polls ChkDmcRun without a pause until the controller's program
                        // finishes. ErrFlag aborts the wait.
                        while (ChkDmcRun())
                        {
                            if (ErrFlag)
                                return true;
                        }
                        // Rot is read again after the move. If it is still false, the table did
                        // not reach the Y position.
                        if (!GetInputStatus()) return true;
                        //Verify table is in Y axis weld position
                        if (Rot == false)
                        {
                            SetAF1250CustomControlText(" Table would not rotate\r\nto Y axis weld position!");
                            return true;
                        }
                    }
                }
                else
                {
                    if (Rot == true)
                    {
                        if (!SendDMCCommand("ROTATEX", out temp)) return true;
                        while (ChkDmcRun())
                        {
                            if (ErrFlag) return true;
                        }
                        // A failed input read gets one retry before setup aborts.
                        if (!GetInputStatus())
                        {
                            if (!GetInputStatus()) return true;
                        }
                        // Verify table is in x axis weld position
                        if (Rot == true)
                        {
                            SetAF1250CustomControlText(" Table would not rotate\r\nto X axis weld position!");
                            return true;
                        }
                    }
                }

                //Setup initial spot position
                if (SetNextSPos())
                {
                    // For an empty part list, the status control turns yellow with red text before
                    // the cleanup runs.
                    IWinutil.AF1250CustomControl.Color = Color.Yellow;
                    IWinutil.AF1250CustomControl.ForeColor = Color.Red;
                    SetAF1250CustomControlText("NO PARTS TO WELD!!!");
                    Thread.Sleep(100);
                    // Only the first part with status 0x100 triggers a stop and the warning
                    // dialog, because the loop breaks after it.
                    for (int partno = 0; !(partno > IWinutil.CurrentSchedule.Parts.GetUpperBound(0)); partno++)
                    {
                        if (IWinutil.CurrentSchedule.Parts[partno].Status == 0x100)
                        {
                            SendStopCommand(false);
                            //In case there are multiple stack of part pass out limit in the one schedule
                            //In that case we should only display the message box once
                            if (!_fDoNotShowMessage)
                            {
                                _fDoNotShowMessage = true;
                                _WldMessage = new WeldMonitorErrorMessage();
                                _WldMessage.ErrorMessage.Text = "Weld process out of limits\r\nClose this window to move\r\npallet and electrodes to park position. \r\nClick Start to continue\r\n";
                                // ShowDialog blocks here until the operator closes the window; the
                                // stop, counter resets and park below run after it.
                                _WldMessage.ShowDialog();
                            }
                            break;
                        }
                    }
                    //We are doing the clean-up now. this is whats happening in SetRoutineCompleted in 1250Main.cs but some times this one will call too fast and can be missalign.
                    //Is in Park position then position X 1 axis so hat the next schedule can always start from X1
                    if ((_inp[0] & 0x0050) == 0x0010)
                    {
                        // With input bit 0x0010 set and bit 0x0040 clear, Table0 is sent. Rot is
                        // forced false without reading the inputs again, so later code treats the
                        // table as unrotated.
                        _dmc.Table0();
                        Rot = false;
                        Thread.Sleep(100);
                    }
                    // Every pick array restarts counting from 1 column and 1 row.
                    for (int x = 0; x < IWinutil.CurrentSchedule.pickarray.GetUpperBound(0) + 1; x++)
                    {
                        IWinutil.CurrentSchedule.pickarray[x].LastPaCols = 1; //user pad counts as 1
                        IWinutil.CurrentSchedule.pickarray[x].LastPaRows = 1; //user pad counts as 1
                    }
                    // CompletedWldPass -1 marks every part as having no completed pass.
                    for (int partno = 0; !(partno > IWinutil.CurrentSchedule.Parts.GetUpperBound(0)); partno++)
                        IWinutil.CurrentSchedule.Parts[partno].CompletedWldPass = -1;
                    // The shared cycle state returns to the start, so the next run begins at pass
                    // 0 and part 0.
                    CurPartPtr = 0;
                    CurPart = 0;
                    PPCycle = false;
                    WeldCycle = false;
                    WldCycPtr = 0;
                    CycCompleted = true;
                    _fWeldInProcess = false;
                    // Stop is sent once a second until the controller reports no running program.
                    // DoEvents lets the UI repaint during this wait.
                    while (ChkDmcRun())
                    {
                        SendStopCommand(false);
                        Application.DoEvents();
                        Thread.Sleep(1000);
                    }
                    // Park is commanded only after the controller has stopped, and a one-second
                    // pause comes before the pick stem check.
                    SendParkCommand();
                    Thread.Sleep(1000);
                    // should check if it's lid on or lid off
                    CheckLidOnPickStem(true); //We dont have lid on or off for this tool, but this function do turn off the air pickup for both side so we should call it anyway. its hardcoded with bCheckLidOn = false to use the right sensor. 
                    // Returns true so the caller stops after the cleanup.
                    return true;


                }


                // The weld is marked as in process only after a part was found; SetForce returning
                // true then aborts the setup.
                _fWeldInProcess = true;
                //Save the weld force
                if (SetForce()) return true;

                //Load the welding velocity
                if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldAxis == "Y")
                    tempspd = IWinutil.CurrentSchedule.WeldSpeedX * 20000; //Convert to inches/sec
                else
                    tempspd = IWinutil.CurrentSchedule.WeldSpeedY * 20000; //Convert to inches/sec

                // WACYC defaults to 0, so the weld arm cycles only when the schedule enables it
                // and the interval has passed.
                DmcCmd = "WACYC=0";
                if (IWinutil.CurrentSchedule.WeldArmCycle)
                {
                    //Only cycle the Weld Arm if the configured interval has passed since last cycle
                    DateTime lastRunDate = Convert.ToDateTime(_initfile.ReadIni("LastRunDateTime", "WeldArmCycle"));
                    int cycleIntervalMin = Convert.ToInt32(_initfile.ReadIni("CycleIntervalMin", "WeldArmCycle"));
                    // A cycle is due when the current time is later than the last run plus the
                    // interval. For example, a last run at 08:00 with 60 minutes allows cycling
                    // after 09:00, using the count from NumberOfCycle. Values that fail to convert
                    // throw and end in the catch.
                    if (DateTime.Now > lastRunDate.AddMinutes(cycleIntervalMin))
                        DmcCmd = "WACYC=" + _initfile.ReadIni("NumberOfCycle", "WeldArmCycle");
                }
                if (!SendDMCCommand(DmcCmd, out temp))
                {
                    _errStack.Add(412);
                    return true;
                }

                // Outside ChkMode exactly one HF25 schedule is loaded. Schedule 0 is used for any
                // tack bit, including 0x0080; otherwise schedule 1 is used when Rot is true and
                // schedule 2 when it is false.
                if (ChkMode != true)
                {
                    //Perform tack if required
                    //read status that Tack? Tack electrodes? Weld Process? Weld Both?
                    if (((IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions & 0x100) == 0x100)
                        || ((IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions & TACKONLYTACKELECT) == TACKONLYTACKELECT)
                        || ((IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions & 0x0080) == 0x0080))
                    {
                        //Load the Tack schedule
                        if (!LoadHF25Schedule(0))
                        {
                            MessageBox.Show("Error downloading weld schedule to HF25 supply for Tack");
                            return true;
                        }
                        // The tack hold time is sent only with the tack schedule; pure weld passes
                        // do not set THOLD here.
                        DmcCmd = "THOLD=" + IWinutil.CurrentSchedule.TackHold.ToString();
                        if (!SendDMCCommand(DmcCmd, out temp))
                        {
                            _errStack.Add(412);
                            return true;
                        }
                    }
                    else
                    {
                        //Just assume Weld, load up weld schedule according to the axis

                        if (Rot == true) //'Y"
                        {
                            if (!LoadHF25Schedule(1))
                            {
                                MessageBox.Show(string.Format("Error downloading weld schedule to HF25 for weld Y pass {0}.", WldCycPtr));
                                return true;
                            }
                        }
                        else
                        {
                            if (!LoadHF25Schedule(2))
                            {
                                MessageBox.Show(string.Format("Error downloading weld schedule to HF25 for weld X pass {0}.", WldCycPtr));
                                return true;
                            }
                        }


                    }
                }

                // The pass axis decides which set of percentage, spacing, rollback, overtravel,
                // multiplier and density values is sent. Lengths are scaled by 20000, so an
                // overtravel of 0.1 becomes OVERTRVL=2000.
                if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldAxis == "Y")
                {
                    DmcCmd = "WLDPCT=" + IWinutil.CurrentSchedule.PartialWeldPercentX;
                    if (!SendDMCCommand(DmcCmd, out temp))
                    {
                        _errStack.Add(412);
                        return true;
                    }
                    //Download the overtravel
                    DmcCmd = "SSPTSPC=" + ((HFPowerSuppy)IWinutil.CurrentSchedule).SpotSpacingX * 20000;
                    DmcCmd += ";ROLLBCK=" + IWinutil.CurrentSchedule.RollBackX;
                    DmcCmd += ";OVERTRVL=" + IWinutil.CurrentSchedule.WeldOverTravelX * 20000;
                    if (!SendDMCCommand(DmcCmd, out temp))
                    {
                        _errStack.Add(412);
                        return true;
                    }
                    // These fields come from the HFPowerSuppy cast. A schedule of another type
                    // throws and ends in the catch with true.
                    DmcCmd = "MULST=" + ((HFPowerSuppy)IWinutil.CurrentSchedule).MultiplierX2;
                    DmcCmd += ";MULED=" + ((HFPowerSuppy)IWinutil.CurrentSchedule).MultiplierX1;
                    DmcCmd += ";DENST=" + IWinutil.CurrentSchedule.DensityLengthX2 * 20000;
                    DmcCmd += ";DENED=" + IWinutil.CurrentSchedule.DensityLengthX1 * 20000;
                    if (!SendDMCCommand(DmcCmd, out temp))
                    {
                        _errStack.Add(412);
                        return true;
                    }
                }
                else
                {
                    DmcCmd = "WLDPCT=" + IWinutil.CurrentSchedule.PartialWeldPercentY;
                    if (!SendDMCCommand(DmcCmd, out temp))
                    {
                        _errStack.Add(412);
                        return true;
                    }
                    //Download the overtravel
                    DmcCmd = "SSPTSPC=" + ((HFPowerSuppy)IWinutil.CurrentSchedule).SpotSpacingY * 20000;
                    DmcCmd += ";ROLLBCK=" + IWinutil.CurrentSchedule.RollBackY;
                    DmcCmd += ";OVERTRVL=" + IWinutil.CurrentSchedule.WeldOverTravelY * 20000;
                    if (!SendDMCCommand(DmcCmd, out temp))
                    {
                        _errStack.Add(412);
                        return true;
                    }

                    //marking
                    DmcCmd = "MULST=" + ((HFPowerSuppy)IWinutil.CurrentSchedule).MultiplierY2;
                    DmcCmd += ";MULED=" + ((HFPowerSuppy)IWinutil.CurrentSchedule).MultiplierY1;
                    DmcCmd += ";DENST=" + IWinutil.CurrentSchedule.DensityLengthY2 * 20000;
                    DmcCmd += ";DENED=" + IWinutil.CurrentSchedule.DensityLengthY1 * 20000;
                    if (!SendDMCCommand(DmcCmd, out temp))
                    {
                        _errStack.Add(412);
                        return true;
                    }
                }

                // The weld speed, already scaled by 20000, is sent with PCTIM=-1 in a single
                // command.
                DmcCmd = "WSPD=" + tempspd.ToString() + ";PCTIM=-1";
                if (!SendDMCCommand(DmcCmd, out temp))
                {
                    _errStack.Add(412);
                    return true;
                }

                //Because headless won't have power, we only use the field "PowerEnabled" in both case
                //Set the tack flag
                if (((IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions & 0x100) == 0x100)
                    || ((IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions & TACKONLYTACKELECT) == TACKONLYTACKELECT))

                    DmcCmd = "WTO=1";
                else
                    DmcCmd = "WTO=0";
                // WTACK follows only bit 0x0080, although that bit alone is enough above to load
                // the tack schedule.
                if ((IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions & 0x0080) == 0x0080)
                    DmcCmd += ";WTACK=1";
                else
                    DmcCmd += ";WTACK=0";

                //AF1250 - because bypass power use the field "PowerEnabled", init in PARTSCHEDULEEDIT.eventEnableWelding_CheckedChanged
                if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].PowerEnabled)
                    DmcCmd += ";WLDPWR=1";
                else
                    DmcCmd += ";WLDPWR=0";

                //by AF1250, don't use NO roll back, the only way to stop the table before go into place tack is by roll back

                if (!SendDMCCommand(DmcCmd, out temp))
                {
                    _errStack.Add(412);
                    return true;
                }
                if (IWinutil.CurrentSchedule.Is4PassWeld.Equals(true))
                    DmcCmd += ";VAR4PS=1";
                else
                    DmcCmd += ";VAR4PS=0";
                if (!SendDMCCommand(DmcCmd, out temp))
                {
                    _errStack.Add(412);
                    return true;
                }

                //Execute Weld Arm Drop Routine Here

                LiftWldArms = true;
                // The part move runs last. A true result from SetPartPos is returned as an abort.
                if (SetPartPos(CurPart)) return true;

                return false;
            }

            catch (Exception ex)
            {
                // Any exception shows its message with the method name and stops the sequence.
                MessageBox.Show(ex.Message + " at SetupWeldCycle Subroutine");
                return true;

            }

        }
        /// <summary>
        /// Starts the controller's #PTACK routine after setting NP from ChkMode. A pending
        /// fAdvanceNextLid is consumed, and the routine starts even when RunFlag is false.
        /// Otherwise a stopped run returns true without sending anything, while a running one first
        /// clears fFindLidBaseCommand. It returns true when nothing was started or the send failed,
        /// and false when the command went through.
        /// </summary>
        public bool InitiatePlaceTack()
        {
            string reply = string.Empty;
            string dmccommand = string.Empty; // XQ#PTACK command



            // NP is written on every call, before any branch, and its reply is not checked.
            if (ChkMode)
                _dmc.GetDMCApiObject.apiCommand("NP=1", ref reply);
            else
                _dmc.GetDMCApiObject.apiCommand("NP=0", ref reply);

            //if this is advance next lid case, only executed the command
            if (fAdvanceNextLid)
            {
                // The flag is cleared before sending, so one request advances exactly once.
                fAdvanceNextLid = false;
                dmccommand = "ST;XQ#PTACK";
                if (!SendDMCCommand(dmccommand, out reply))
                    return true;
                else
                    return false;
            }
            else if (!RunFlag)
            {

                return true;
            }
            else
            {

                // fFindLidBaseCommand is cleared only on this running path, not on the
                // advance-next-lid path.
                fFindLidBaseCommand = false;
                dmccommand = "ST;XQ#PTACK";
                if (!SendDMCCommand(dmccommand, out reply))
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// Follows the same flow and return meanings as InitiatePlaceTack, but starts the
        /// controller's #CYC routine instead of #PTACK.
        /// </summary>
        public bool InitiatePickPlace()
        {

            string reply = string.Empty;
            string dmccommand = string.Empty;


            // NP is set from ChkMode on every call, before the branches decide whether anything is
            // started.
            if (ChkMode)
                _dmc.GetDMCApiObject.apiCommand("NP=1", ref reply);
            else
                _dmc.GetDMCApiObject.apiCommand("NP=0", ref reply);
            //if this is advance next lid case, only executed the command
            if (fAdvanceNextLid)
            {
                // The advance-next-lid request is used up here and bypasses the RunFlag check.
                fAdvanceNextLid = false;
                dmccommand = "ST;XQ#CYC";

                if (!SendDMCCommand(dmccommand, out reply))
                    return true;
                else
                    return false;
            }
            else if (!RunFlag)
            {

                return true;
            }
            else
            {

                // Only a running cycle clears fFindLidBaseCommand before starting #CYC.
                fFindLidBaseCommand = false;
                dmccommand = "ST;XQ#CYC";

                if (!SendDMCCommand(dmccommand, out reply))
                    return true;
                else
                    return false;
            }

        }

        /// <summary>
        /// resets the saved track flags and the
        /// track directions
        /// </summary>
        public void InitiateWeldCycleReset()
        {
            // With both saved-track flags false, the next InitiateWeldCycle decides again between
            // separate and shared tracking. The first track lookup afterwards then uses the stored
            // value without stepping it.
            UseSavedTrack0 = false;
            UseSavedTrack1 = false;
            DirInc0 = true;
            DirInc1 = true;

        }

        /// <summary>
        /// Appends one line to logAF1250.txt in the application folder, creating the file if it is
        /// absent, and only when Debug equals 1. Only UnauthorizedAccessException is caught and
        /// shown; other I/O exceptions reach the caller.
        /// </summary>
        public void WToFile(string Buff)
        {

            //Setting Directory & Filename
            string pathfile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logAF1250.txt");

            //Purpose: To write buffer to a file for debug purposes
            try
            {
                // The path is built before this check, so nothing touches the disk when Debug is
                // not 1.
                if (Debug == 1)
                {
                    if (File.Exists(pathfile))
                    {
                        // Each call opens, writes, flushes and closes the file, so no writer stays
                        // open between calls.
                        StreamWriter sw = File.AppendText(pathfile);
                        sw.WriteLine(Buff);
                        sw.Flush();
                        sw.Close();
                    }
                    else
                    {
                        StreamWriter sw = File.CreateText(pathfile);
                        sw.WriteLine(Buff);
                        sw.Flush();
                        sw.Close();
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show("Failed to access " + pathfile + ". Check that the file exists.", "UnauthorizedAccessException", MessageBoxButtons.OK);
            }
        }
        /// <summary>
        /// Starts the #WCYC weld routine after the daily alarm bookkeeping, spark detection setup
        /// and electrode track selection. It returns false without sending when RunFlag is off or a
        /// bad-weld stop is pending, true when the send fails, and false after a successful send.
        /// DebuggerStepThrough makes the debugger step over this method.
        /// </summary>
        [DebuggerStepThrough]
        public bool InitiateWeldCycle()
        {
            string reply = string.Empty;
            string dmccommand = string.Empty;

            string replyH = string.Empty;

            // Clearing this flag lets the out-of-limit dialog in SetupWeldCycle appear once more
            // during the coming run.
            _fDoNotShowMessage = false;

            if (!RunFlag)
            {
                return false;
            }
            else
            {
                //Weld cycle, don't need to do anything here
                //Part is placed in PtPlce Subroutine
                //Weld is performed in WldCyc Subroutine

                DateTime curDateTime = DateTime.Now;
                // With no stored update time, both the last weld time and the update time are
                // seeded with the current time.
                string lastUpdateAlarmTime = _initfile.ReadIni("LastUpdateAlarmTime", "Alarm");

                if (string.IsNullOrEmpty(lastUpdateAlarmTime))
                {
                    DateTime newWeldDateTime = DateTime.Now;
                    _initfile.WriteIni("LASTWELDDATETIME", newWeldDateTime.ToString(), "ALARM");
                    _initfile.WriteIni("LastUpdateAlarmTime", DateTime.Now.ToString(), "ALARM");
                }
                else
                {
                    DateTime lastUpdateAlarm;
                    DateTime.TryParse(lastUpdateAlarmTime, out lastUpdateAlarm);

                    // Only the day of the month is compared. A stored time on the 5th and a
                    // current date of the 6th resets the day's weld count. A value that fails
                    // TryParse becomes DateTime.MinValue, which is day 1.
                    if (curDateTime.Day != lastUpdateAlarm.Day)
                        _initfile.WriteIni("TotalNumberOfWeldToday", "0", "ALARM");
                }

                // A pending bad-weld stop clears RunFlag here, and the weld program is not
                // started.
                if (bStop)
                {
                    // bStop is consumed here, so the next start proceeds unless the flag is set
                    // again.
                    bStop = false;
                    RunFlag = false;
                    MessageBox.Show("Error! bad weld, system stop", "ERROR BAD WELD", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                //Remove Sparkdetection flag on Dmc
                _dmc.GetDMCApiObject.apiCommand("WMENABL=0;", ref replyH);

                // Spark monitoring is always switched off first and switched back on only when
                // both WeldMonitorOption and SparkDetection are true.
                if (WeldMonitorOption)
                {
                    if (SparkDetection)
                        _dmc.GetDMCApiObject.apiCommand("WMENABL=1;", ref replyH);
                    else
                        _dmc.GetDMCApiObject.apiCommand("WMENABL=0;", ref replyH);
                }

                // The separate-or-shared choice is made only when neither saved-track flag is set,
                // which is the first weld after InitiateWeldCycleReset. Later cycles keep the
                // earlier choice.
                if (!UseSavedTrack0 && !UseSavedTrack1)
                {
                    TrackXYSeperately = CheckTrackXYSeperately();
                }

                if (TrackXYSeperately)
                    TrackXYSeperatly();
                else
                    TrackXYTogether();

                // The start time is taken just before the routine is sent, so it also covers a
                // start whose send fails.
                _weldStartTime = DateTime.Now;

                dmccommand = "ST;XQ#WCYC";

                if (!SendDMCCommand(dmccommand, out reply))
                    return true;
                else
                    return false;
            }

        }

        /// <summary>
        /// Per-axis tracking: an X pass uses side 0 and a Y pass side 1. The stored track for that
        /// axis and schedule is loaded from the database and checked by CheckTrackMinMax. It is
        /// then stepped up or down per ChkDir, but only if that side's saved flag is already set,
        /// so the first pass after a reset reuses the stored value. The result is saved, the side
        /// flag is set and the label is updated. Any other axis value changes only
        /// TrackXYSeperately.
        /// </summary>
        public void TrackXYSeperatly()
        {
            TrackXYSeperately = true;

            if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldAxis == "X")
            {
                IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack = _database.RetrieveCurrentTrackData(IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldAxis,
                    IWinutil.CurrentSchedule.ScheduleName);
                // CheckTrackMinMax runs before the step; this method does not call it again on the
                // stepped value.
                CheckTrackMinMax(WldCycPtr);

                if (!GetScheduleRoutineRunning) SetAF1250CustomControlText("Welding Pass " + Convert.ToString(WldCycPtr + 1) + " Part X axis.");
                if (ChkDir(WldCycPtr))
                {
                    if (UseSavedTrack0) IncrementTrack();
                    if (Debug == 1) WToFile("[WldCycPtr].CurTrack after IncrementTrack = " + IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack.ToString());
                }
                else
                {
                    if (UseSavedTrack0) DecrementTrack();
                    if (Debug == 1) WToFile("[WldCycPtr].CurTrack after DecrementTrack = " + IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack.ToString());
                }
                // SavedTrackSide0 and the database row are updated on every X pass, so the next X
                // weld starts from this value.
                SavedTrackSide0 = IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack;
                _database.UpdateCurrentTrackData(IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldAxis,
                    IWinutil.CurrentSchedule.ScheduleName, SavedTrackSide0);

                UseSavedTrack0 = true;
                // UIThread marshals the label update onto the control's thread. The value is shown
                // with three decimals, so 1.25 appears as 1.250.
                IWinutil.LabelTracks.UIThread(delegate { IWinutil.LabelTracks.Text = string.Format("{0:0.000}", IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack); });

            }
            if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldAxis == "Y")
            {

                IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack = _database.RetrieveCurrentTrackData(IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldAxis,
                    IWinutil.CurrentSchedule.ScheduleName);
                CheckTrackMinMax(WldCycPtr);

                if (!GetScheduleRoutineRunning) SetAF1250CustomControlText(" Welding Pass " + Convert.ToString(WldCycPtr + 1) + " Part Y axis.");
                if (ChkDir(WldCycPtr))
                {
                    if (UseSavedTrack1) IncrementTrack();
                    if (Debug == 1) WToFile("[WldCycPtr].CurTrack after IncrementTrack = " + IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack.ToString());
                }
                else
                {
                    if (UseSavedTrack1) DecrementTrack();
                    if (Debug == 1) WToFile("[WldCycPtr].CurTrack after DecrementTrack = " + IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack.ToString());
                }
                // The Y side keeps its own saved value and database row, independent of side 0.
                SavedTrackSide1 = IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack;
                _database.UpdateCurrentTrackData(IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldAxis,
                    IWinutil.CurrentSchedule.ScheduleName, SavedTrackSide1);

                UseSavedTrack1 = true;
                IWinutil.LabelTracks.UIThread(delegate { IWinutil.LabelTracks.Text = string.Format("{0:0.000}", IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack); });

            }

        }

        /// <summary>
        /// Shared tracking for both axes. The track value comes from pass WeldCyc0. It is stepped
        /// with IncValue or DecValue per ChkDir only when UseSavedTrack0 is set, then checked by
        /// CheckTrackMinMax, shown, appended to TrackList and stored under pass 0's axis. Both
        /// saved flags are set, so every later cycle steps from the stored value.
        /// </summary>
        public void TrackXYTogether()
        {
            TrackXYSeperately = false;
            if (Debug == 1) WToFile("TrackXYSeperately = false");
            Max0 = IWinutil.CurrentSchedule.WeldCyc[WeldCyc0].MaxTrack;
            Min0 = IWinutil.CurrentSchedule.WeldCyc[WeldCyc0].MinTrack;
            if (Debug == 1) WToFile("Max0 = " + Max0 + " Min0 = " + Min0);
            IWinutil.CurrentSchedule.WeldCyc[WeldCyc0].CurTrack = _database.RetrieveCurrentTrackData(IWinutil.CurrentSchedule.WeldCyc[WeldCyc0].WeldAxis,
                IWinutil.CurrentSchedule.ScheduleName);
            if (Debug == 1) WToFile("IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack = " + IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack);

            // Only the status text depends on the current pass axis; all the track arithmetic uses
            // WeldCyc0.
            if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldAxis == "X")
            {
                if (!GetScheduleRoutineRunning) SetAF1250CustomControlText(" Welding Pass " + Convert.ToString(WldCycPtr + 1) + " Part X axis.");
            }
            else
            {
                if (!GetScheduleRoutineRunning) SetAF1250CustomControlText(" Welding Pass " + Convert.ToString(WldCycPtr + 1) + " Part Y axis.");
            }

            if (ChkDir(WeldCyc0))
            {
                // Unlike the per-axis method, the step comes first and CheckTrackMinMax runs after
                // it, before the value is saved.
                if (UseSavedTrack0) IWinutil.CurrentSchedule.WeldCyc[WeldCyc0].CurTrack = IncValue(IWinutil.CurrentSchedule.WeldCyc[WeldCyc0].CurTrack);
                CheckTrackMinMax(WeldCyc0);
                if (Debug == 1) WToFile("[WldCycPtr].CurTrack after CheckTrackMinMax = " + IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack.ToString());
                SavedTrack = IWinutil.CurrentSchedule.WeldCyc[WeldCyc0].CurTrack;
            }
            else
            {
                if (UseSavedTrack0) IWinutil.CurrentSchedule.WeldCyc[WeldCyc0].CurTrack = DecValue(IWinutil.CurrentSchedule.WeldCyc[WeldCyc0].CurTrack);
                CheckTrackMinMax(WeldCyc0);
                if (Debug == 1) WToFile("[WldCycPtr].CurTrack after CheckTrackMinMax = " + IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack.ToString());
                SavedTrack = IWinutil.CurrentSchedule.WeldCyc[WeldCyc0].CurTrack;
            }

            // The value is formatted once and reused for the label and TrackList. For example, 1.2
            // gives "1.200", and right after a reset TrackList reads "Reset: , 1.200".
            string formattedTracks = string.Format("{0:0.000}", SavedTrack);
            IWinutil.LabelTracks.UIThread(() => IWinutil.LabelTracks.Text = formattedTracks);

            TrackList = TrackList + ", " + formattedTracks;
            if (Debug == 1) WToFile("TrackList = " + TrackList);
            UseSavedTrack0 = true;
            UseSavedTrack1 = true;
            // The shared value is stored under pass 0's axis and the schedule name.
            _database.UpdateCurrentTrackData(IWinutil.CurrentSchedule.WeldCyc[0].WeldAxis,
                IWinutil.CurrentSchedule.ScheduleName, SavedTrack);

        }

        /// <summary>
        /// Returns false, meaning shared tracking, only when passes 0 and 1 have equal MaxTrack and
        /// equal MinTrack. Limits of 1.0 to 2.0 on both passes give false, while 1.0 to 2.0 and 1.0
        /// to 2.5 give true. It also restarts TrackList with "Reset: ", and it needs at least two
        /// weld passes in the schedule.
        /// </summary>
        public bool CheckTrackXYSeperately()
        {
            TrackList = "Reset: ";
            //if maxtrack and min track are not the same, then tracks are seperate and return true!
            if (IWinutil.CurrentSchedule.WeldCyc[0].MaxTrack == IWinutil.CurrentSchedule.WeldCyc[1].MaxTrack
                && IWinutil.CurrentSchedule.WeldCyc[0].MinTrack == IWinutil.CurrentSchedule.WeldCyc[1].MinTrack)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Flattens an array, row and column into one part index: each pick array holds XarraySiz ×
        /// YarraySiz parts, and each row holds XarraySiz parts. For example, XarraySiz 4, YarraySiz
        /// 3, array 1, row 2 and column 1 give 12 + 8 + 1 = 21. Any result of zero or below returns
        /// 0.
        /// </summary>
        public int GetPartIndex(int pArray, int Col, int Row)
        {
            int Temp = 0;
            Temp = pArray * IWinutil.CurrentSchedule.XarraySiz * IWinutil.CurrentSchedule.YarraySiz + Row * IWinutil.CurrentSchedule.XarraySiz +
                Col;
            if (Temp > 0) return Temp; else return 0;
        }

    }

}
