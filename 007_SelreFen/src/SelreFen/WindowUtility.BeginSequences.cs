/*
 * Queries and sets controller I/O, and prepares pick-and-place and weld cycles on a motion
 * controller by sending semicolon-joined text commands and parsing the text replies.
 * GetInputStatus and GetOutPutStatus poll the controller into the shared _inp and _out arrays, and
 * bDmcBusy keeps them from overlapping. GetInputStatus also refreshes Rot, EmgStop and the
 * I/O-change flags, and the cycle setup methods call it before they read Rot. BeginPPSeq and
 * BeginWeldSeq set the PPCycle/WeldCycle mode first, then pick the next part, rotate, set force
 * and send positions. Most bool methods here return true on failure; GetInputStatus is the
 * exception and returns true on success.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using GarsaRix;
using CalraBex;
using DALDATIX;

namespace SelreFen
{
    public partial class WindowUtility
    {
        #region Windows Functions

        /// <summary>
        /// Reads the three input words and the abort state in one round trip, stores them in _inp,
        /// and derives EmgStop, Rot, IoChanged and ABLdrIoChngd from them. Returns true on success,
        /// and false on a send failure, a bad reply, a rejected command or an exception.
        /// </summary>
        public bool GetInputStatus()
        {
            string sReply = string.Empty, sCommand = string.Empty;
            bool fRejected = false;
            int oldin = -1;
            int oldin2 = -1;
            int oldin3 = -1;
            double dAbortValue = 0;
            int iRetry = 0;
            int abort;
            string[] rmin;
            char[] rmsep = { ':' };
            char[] rmsep2 = { ',' };

            // bDmcBusy keeps a second poll from interleaving with this one. When the flag is
            // already set, the call returns false without querying and clears the flag on the way
            // out.
            if (!bDmcBusy)
            {
                bDmcBusy = true;
                try
                {
                    // The previous input words are kept in oldin..oldin3 so that the change flags
                    // further down can compare old and new values. On the very first call _inp is
                    // freshly zeroed, so the old values read as 0.
                    if (_inp == null)
                        _inp = new int[3];

                    if (_inp != null)
                    {
                        oldin = _inp[0];
                        oldin2 = _inp[1];
                        oldin3 = _inp[2];
                    }

                    while (true)
                    {
                        // Five queries are sent in one line. A complete reply therefore carries
                        // exactly five carriage returns, and anything else is re-sent after a
                        // pause of MinForce milliseconds, up to 10 times, before the read fails.
                        sCommand = "TI;TI2;TI3;MG,_ALX;MG,_AB";
                        // SendDMCCommand returns false on a send failure, and that ends the read
                        // at once without retrying.
                        if (!SendDMCCommand(sCommand, out CmdResponse))
                        {
                            bDmcBusy = false;
                            return false;
                        }

                        // Counting "\r" is how the loop tells that a reply is complete. With ten
                        // failed counts there are ten sends and nine pauses.
                        if (System.Text.RegularExpressions.Regex.Matches(CmdResponse, "\r").Count == 5)
                            break;
                        sReply = string.Empty;
                        iRetry += 1;
                        if (iRetry == 10)
                        {
                            bDmcBusy = false;
                            return false;
                        }
                        System.Threading.Thread.Sleep(MinForce);
                    }

                    sReply = CmdResponse;

                    if (!(sReply.Length > 0))
                    {
                        bDmcBusy = false;
                        return false;
                    }

                    // Any '?' anywhere in the reply marks it as rejected. The split below still
                    // runs, but a rejected reply then takes the failure branch.
                    for (int i = 0; i < sReply.Length; i++)
                    {
                        if (sReply[i].CompareTo('?') == 0)
                            fRejected = true;
                    }

                    // With a count of 5, Split stops after four ':' separators, so piece 4 holds
                    // the rest of the reply, including any later ':' characters. That is why
                    // "\r\n:" is stripped from it separately.
                    rmin = sReply.Split(rmsep, 5);

                    // GetUpperBound(0) > 1 needs at least three pieces. Pieces 0 to 2 are the
                    // three input words; piece 3 (the _ALX reply) is not used.
                    if (rmin.GetUpperBound(0) > 1 && !fRejected)
                    {
                        // Each value is parsed as a double and then rounded to int, because the
                        // controller may reply with a fractional form such as "12.0000".
                        _inp[0] = Convert.ToInt32(Convert.ToDouble(rmin[0].Replace(RETURN_LINEFEED, ""))); 
                        _inp[1] = Convert.ToInt32(Convert.ToDouble(rmin[1].Replace(RETURN_LINEFEED, "")));
                        _inp[2] = Convert.ToInt32(Convert.ToDouble(rmin[2].Replace(RETURN_LINEFEED, "")));

                        sReply = rmin[4].Replace("\r\n:", "");
                        dAbortValue = Convert.ToDouble(sReply);
                        abort = Convert.ToInt32(dAbortValue);
                        // When abort is 0, every bit of the first input word except bit 0 is
                        // cleared. This also clears bit 6, so Rot then comes out true.
                        if (abort == 0)
                            _inp[0] = _inp[0] & 1;
                    }
                    else
                    {
                        bDmcBusy = false;
                        return false;
                    }

                    // EmgStop changes only on an edge: it is set when abort first reads 0 and
                    // cleared when abort reads 1 while it is set. The UI text is refreshed with
                    // Application.DoEvents so that it shows while this thread keeps running.
                    if (abort == 0 && !EmgStop)
                    {
                        EmgStop = true;
                        IWinutil.AF1250CustomControl.Text = " Emergency Stop Activated!";
                        Application.DoEvents();
                    }
                    else if (abort == 1 && EmgStop)
                    {
                        EmgStop = false;
                        IWinutil.AF1250CustomControl.Text = " Emergency Stop Activated!";
                        Application.DoEvents();
                    }

                    if (HasRotate)
                    {
                        if ((_inp[0] & 64) == 64)
                            Rot = false;
                        else
                            Rot = true;
                    }
                    else
                        Rot = false;

                    // Rot follows bit 6 (value 64) of the first input word: a clear bit gives Rot
                    // true, a set bit gives Rot false.
                    if ((_inp[0] & 64) == 64)
                        Rot = false;
                    else
                        Rot = true;

                    // IoChanged is true whenever any input word differs from the previous poll, or
                    // when ABLdrIoChngd is already set.
                    if (oldin != _inp[0] || oldin2 != _inp[1] || oldin3 != _inp[2] || ABLdrIoChngd)
                    {  
                        IoChanged = true;

                        // ABLdrIoChngd is set only by certain changes: mask 10 (bits 1 and 3) of
                        // word 0, any bit of word 1, or mask 7 (bits 0–2) of word 2. For example,
                        // oldin = 2 and a new value of 0 gives (2 ^ 0) & 10 = 2, so the flag is
                        // set.
                        if ((((oldin ^ _inp[0]) & 10) > 0) || ((oldin2 ^ _inp[1]) > 0) || (((oldin3 ^ _inp[2]) & 7) > 0))
                            ABLdrIoChngd = true; 
                    }
                    else 
                    {
                        IoChanged = false;
                        ABLdrIoChngd = false;
                    }

                    bDmcBusy = false;
                    return true;
                }
                catch
                {
                    bDmcBusy = false;
                    return false;
                }
            }
            else
            {
                // This is the busy path, where no query was sent.
                bDmcBusy = false;
                return false;
            }
        }

        /// <summary>
        /// Reads the output registers into _out. It returns false on success, and true on an API
        /// failure, a short reply, an exception (after showing a message box) or when the
        /// controller is busy.
        /// </summary>
        public bool GetOutPutStatus()
        {
            long oldout = 0;
            long oldout2 = 0;
            long currout = 0;
            string msgreturn = string.Empty, fh = string.Empty;
            string[] rmin;
            char[] rmsep = { ':' };
            char[] rmsep1 = { ',' };
            char[] rmcks = { Convert.ToChar(13) };

            if (!bDmcBusy)
            {
                bDmcBusy = true;
                try
                {
                    if (_out == null)
                        _out = new long[4];

                    // This loop has no retry limit. It repeats every 500 ms until a reply has no
                    // commas and exactly two carriage returns.
                    while (true)
                    {
                        DmcCmd = "MG_OP0;MG_OP2";
                        // A null result from apiCommand is treated as a failed call. The error
                        // text is fetched, but the result is not kept.
                        if (_dmc.GetDMCApiObject.apiCommand(DmcCmd, ref fh) == null)
                        {
                            GetDMCErrtxt();
                            bDmcBusy = false;
                            return true;
                        }

                        // A comma in the reply, or any count of "\r" other than 2, is taken as a
                        // reply that is not in the expected two-value form.
                        if (System.Text.RegularExpressions.Regex.Matches(fh, ",").Count == 0 &&
                            System.Text.RegularExpressions.Regex.Matches(fh, "\r").Count == 2)
                            break;

                        Thread.Sleep(500);
                    }

                    // A count of 3 gives at most three pieces: the first value, the second value,
                    // and whatever follows.
                    rmin = fh.Split(rmsep, 3);

                    if (rmin.GetUpperBound(0) > 0)
                    {
                        // Each piece may still carry the "\r\n:" prompt or a plain line end, so
                        // whichever one is present is stripped before the number is parsed.
                        if ((rmin[0]).IndexOf("\r\n:") > -1)
                            _out[0] = currout = (long)Convert.ToDouble(rmin[0].Replace("\r\n:", "")); 
                        else
                            _out[0] = currout = (long)Convert.ToDouble((rmin[0]).Replace(RETURN_LINEFEED, "")); 

                        if (rmin[1].Length > 0)
                        {
                            if ((rmin[1]).IndexOf("\r\n:") > -1)
                                oldout = (long)Convert.ToDouble(rmin[1].Replace("\r\n:", ""));
                            else
                                oldout = (long)Convert.ToDouble(rmin[1].Replace(RETURN_LINEFEED, "")); 
                        }
                        // After this swap, _out[0] holds the smaller of the first two values and
                        // oldout holds the larger. For example, currout 9 and oldout 5 give
                        // _out[0] = 5 and oldout = 9.
                        if (currout > oldout)
                        {   _out[0] = oldout; 
                            oldout = currout;
                        } 

                        // The third piece exists only when the reply had more after the second
                        // separator.
                        if (rmin[2] != null && rmin[2].Length > 0)
                        {
                            if ((rmin[2]).IndexOf("\r\n:") > -1)
                                oldout2 = (long)Convert.ToDouble(rmin[2].Replace("\r\n:", ""));
                            else
                                oldout2 = (long)Convert.ToDouble(rmin[2].Replace(RETURN_LINEFEED, "")); 
                        }
                    }
                    else
                    {
                        bDmcBusy = false;
                        return true;
                    }

                    // The larger value is split into bytes: _out[1] gets the low byte and _out[2]
                    // the next byte. For example, oldout 0x1234 gives _out[1] = 0x34 and _out[2] =
                    // 0x12.
                    _out[1] = oldout & Convert.ToInt32("0FF", 16); 
                    _out[2] = oldout & Convert.ToInt32("FF00", 16);

                    if (_out[2] != 0)
                        _out[2] = (_out[2] / 256) & Convert.ToInt32("0FF", 16); 

                    // When oldout2 is not positive, _out[3] keeps the value from the previous
                    // call.
                    if (oldout2 > 0) 
                        _out[3] = oldout2 & Convert.ToInt32("0FF", 16); 

                    // Returning false here means success, which is the reverse of GetInputStatus.
                    bDmcBusy = false;
                    return false;
                }
                catch (Exception dm)
                {
                    System.Windows.Forms.MessageBox.Show(@dm.Message + " at Utility::GetOutPutStatus Subroutine");
                    bDmcBusy = false;
                    return true;
                }
            }
            else
            {
                bDmcBusy = false;
                return true;
            }
        }

        /// <summary>
        /// Converts a non-negative number to its binary digits with no leading zeros. For example,
        /// 6 gives the remainders 0, 1, 1, so the text "011" is reversed to "110". An input of 0 or
        /// any negative number gives an empty string, because the loop never runs.
        /// </summary>
        public string ToBinary(long Decimal)
        {
            long BinaryResult;
            char[] Binary;
            string HoldBinary = "";
            // The digits are appended least significant first, so they are reversed afterwards.
            while (Decimal > 0)
            {
                BinaryResult = Decimal % 2;
                HoldBinary = HoldBinary + BinaryResult;
                Decimal = Decimal / 2;
            }
            Binary = HoldBinary.ToCharArray();
            Array.Reverse(Binary);
            HoldBinary = new string(Binary);
            return HoldBinary;
        }

        /// <summary>
        /// Empties ErrStack, taking codes from the end of the list, so the most recently added code
        /// is handled first. Each code is turned into a descriptive critical-error text.
        /// </summary>
        public void DoSysErr()
        {
            string sFullMessage = string.Empty, sDetail = string.Empty;
            int iErrorCode;

            // Each code is converted to int, and every pass replaces sDetail and sFullMessage.
            while (ErrStack.Count != 0)
            {
                iErrorCode = Convert.ToInt32(ErrStack[ErrStack.Count - 1]);
                ErrStack.RemoveAt(ErrStack.Count - 1);
                // A code that no case below matches keeps this default text, with its number
                // appended.
                sDetail = "Error Detail Not Available for Error #".ToString() + iErrorCode;

                switch (iErrorCode)
                {
                    case 1:
                        sDetail = "The Schedule Database failed on open, Use DataBase Repair function";
                        break;

                    case 2:
                        sDetail = "The Schedule Table failed on open, Use DataBase Repair function";
                        break;

                    case 100:
                        sDetail = "Part Schedule was not found in database.";
                        break;

                    case 101:
                    case 102:
                        sDetail = "One or all of the Weld Cycles where not found in the Database.";
                        break;

                    case 103:
                        sDetail = "One or all of the Pick Arrays could not be loaded from the Database";
                        break;

                    // Code 150 reads the live pressure through ChkSysPress at the time the message
                    // is built.
                    case 150:
                        sDetail = "System Pnuematic pressure below 50 PSI minimum!" +
                                   "\r\n\r\nPressure transducer indicates an actual pressure of " + Convert.ToString(ChkSysPress()) + " PSI.";
                        break;

                    case 200:
                    case 300:
                        sDetail = "The Calibration Offsets could not be loaded from Aflow.ini" +
                                           "\r\nPerform the system calibration routines to correct";
                        break;

                    case 400:
                    case 401:
                    case 402:
                    case 403:
                        sDetail = "Unable to upload Axes Offsets to motion controller!!";
                        break;

                    case 412:
                        sDetail = "Unable to upload Force settings to motion controller!!";
                        break;

                    case 500:
                        sDetail = "The Weld Power setting table is invalid" +
                                    "\r\nRun Weld Power Calibration to repair";
                        break;

                    case 505:
                        sDetail = "Unable to set Weld Voltage, Is Energy Switch on?";
                        break;

                    case 700:
                        sDetail = "Unable to read Force Calibration data, Recalibrate Force!";
                        break;

                    case 999:
                        sDetail = "A unknown database error occured while loading the Schedule!" +
                                           "\r\nUse Database Repair function.";
                        break;
                }

                sFullMessage = "Critical System Error!" +
                               "\r\n\r\n" + sDetail + "\r\n\r\nError must be corrected before Automatic operation can proceed!";
            }
        }

        /// <summary>
        /// Sends the step-mode, pick-and-place and NP switches to the controller. It updates
        /// PPDevOn and WeldDevOn from the UI buttons, returns true on a send failure, and returns
        /// false and clears StatusChange on success.
        /// </summary>
        public bool SendDmcStatus()  
        {
            string ki = string.Empty;
            // MANUAL and AUTO both send STEP=0; only STEP mode sends STEP=1.
            switch (_runMode)
            {
                case RunMode.MANUAL:
                    DmcCmd = "STEP=0";
                    break;

                case RunMode.AUTO:
                    DmcCmd = "STEP=0";
                    break;

                case RunMode.STEP:
                    DmcCmd = "STEP=1";
                    break;
            }

            // Tag.Equals(1) matches only a boxed int 1. A Tag holding a string "1" or a long would
            // count as off.
            if (IWinutil.BtnPickAndPlace.Tag.Equals(1))
            { 
               PPDevOn = true;
               DmcCmd += ";PPOFF=0"; 
            }
            else
            { 
                PPDevOn = false;
                DmcCmd += ";PPOFF=1"; 
            }

            if (IWinutil.BtnWeld.Tag.Equals(1))
                WeldDevOn = true;
            else
                WeldDevOn = false;

            // A first send carries only STEP and PPOFF. The second send repeats them with NP
            // appended, so both sends go through the same builder string.
            if (!SendDMCCommand(DmcCmd, out sStatus))
                return true;

            // NP follows ChkMode: 1 when ChkMode is set, 0 otherwise.
            if (ChkMode)
                DmcCmd += ";NP=1";
            else
                DmcCmd += ";NP=0";

            if (!SendDMCCommand(DmcCmd, out sStatus))
                return true;

            StatusChange = false;
            return false;
        }

        /// <summary>
        /// Resets pick-array progress for the current schedule and rebuilds PickArrayEmpty as a
        /// cleared PACnt × maxcol × maxrow bool grid. It then restarts at array 0 and pushes the
        /// first pick position. Nothing happens when the schedule has no pick arrays.
        /// </summary>
        public void ResetPickArrays()
        {
            int shot;
            int maxcol = 0;
            int maxrow = 0;
            int iArray;
            int iCol;
            int iRow;
            string SqlCmd = string.Empty;

            if (IWinutil.CurrentSchedule.pickarray == null)
                return;

            // Each of the first PACnt arrays has its last column and row set back to 0, and the
            // largest column and row counts are tracked. For example, arrays of 3×4 and 5×2 give
            // maxcol 5 and maxrow 4.
            for (shot = 0; shot <= (PACnt - 1); shot++)
            {
                IWinutil.CurrentSchedule.pickarray[shot].LastPaCols = 0;
                IWinutil.CurrentSchedule.pickarray[shot].LastPaRows = 0;

                if (IWinutil.CurrentSchedule.pickarray[shot].PaCols > maxcol)
                    maxcol = IWinutil.CurrentSchedule.pickarray[shot].PaCols;
                if (IWinutil.CurrentSchedule.pickarray[shot].PaRows > maxrow)
                    maxrow = IWinutil.CurrentSchedule.pickarray[shot].PaRows; 
            }

            // Each dimension is kept at 1 or more so that the grid can be created. PACnt itself is
            // raised to 1 here, and that change stays after the method ends.
            if (PACnt == 0) PACnt = 1; 
            if (maxrow == 0) maxrow = 1; 
            if (maxcol == 0) maxcol = 1; 

            PickArrayEmpty = null;
            // A single rectangular grid sized to the largest array holds every array, so smaller
            // arrays leave unused cells.
            PickArrayEmpty = Array.CreateInstance(typeof(bool), PACnt, maxcol, maxrow);

            for (iArray = PickArrayEmpty.GetLowerBound(0); iArray <= PickArrayEmpty.GetUpperBound(0); iArray++)
            {
                for (iCol = PickArrayEmpty.GetLowerBound(1); iCol <= PickArrayEmpty.GetUpperBound(1); iCol++)
                {
                    for (iRow = PickArrayEmpty.GetLowerBound(2); iRow <= PickArrayEmpty.GetUpperBound(2); iRow++)
                        PickArrayEmpty.SetValue(false, iArray, iCol, iRow); 
                }
            }
            // SetNextPickPos and SetPickPos run after the grid is rebuilt, because they work from
            // the cleared state and from CurPickArray 0.
            CurPickArray = 0;
            SetNextPickPos();
            SetPickPos();
            PickArrayReset = false; 
            _fResetPickArray = true;
        }

        /// <summary>
        /// Sends the tack pressure window, and the weld pressure window when welding applies.
        /// Returns true if either send failed.
        /// </summary>
        public bool SetForce()
        {
            double charge, mincharge, maxcharge;
            double dTackForce = 0;
            double dWeldCharge;
            double min;
            double max;
            double volt = 0;
            bool error;
            string msg = string.Empty;
 
            dTackForce = IWinutil.CurrentSchedule.TackForce;
            error = false;

            // The tack charge is linear in the tack force and is floored at 1. For example,
            // TackForce 10, FrcPCal 2 and FrcPBase 5 give a charge of 25.
            charge = dTackForce * FrcPCal + FrcPBase;
            if (charge < 1)
                charge = 1;

            // With ForceLoop set, the band is ForceTol percent of the force scaled by FrcPCal. For
            // example, 10 % gives 25 ± 10·0.1·2, which is 23 to 27. Without it the band is ±5 % of
            // the charge, which is 23.75 to 26.25.
            if (ForceLoop)
            {
                maxcharge = charge + dTackForce * (ForceTol / 100d) * FrcPCal;
                mincharge = charge - dTackForce * (ForceTol / 100d) * FrcPCal;
            }
            else
            {
                maxcharge = charge + charge * 0.05;
                mincharge = charge - charge * 0.05;
            }

            // Invariant culture keeps '.' as the decimal separator in the command, whatever the PC
            // locale is.
            DmcCmd = string.Format(System.Globalization.CultureInfo.InvariantCulture, "THIP={0};TLOP={1}", maxcharge, mincharge);
            if (!SendDMCCommand(DmcCmd, out msg))
                error = true;

            // The weld window is sent only with welding enabled, at least one weld cycle, and a
            // non-negative WldCycPtr that selects the cycle.
            if (WeldDevOn)    
            {
                if (IWinutil.CurrentSchedule.WeldCnt > 0)
                {
                    if (!(WldCycPtr < 0))
                    {
                        if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldAxis == "Y")
                            volt = IWinutil.CurrentSchedule.WeldForceYVolt;
                        else
                            volt = IWinutil.CurrentSchedule.WeldForceXVolt;

                        // The voltage comes from the Y or the X weld setting depending on the
                        // cycle's axis; any axis other than "Y" uses X. The same floor at 1 and
                        // the same tolerance rules apply as for the tack charge.
                        dWeldCharge = volt * FrcWCal + FrcWBase;
                        if (dWeldCharge < 1)
                            dWeldCharge = 1;

                        if (ForceLoop)
                        {
                            max = dWeldCharge + volt * (ForceTol / 100d) * FrcWCal;
                            min = dWeldCharge - volt * (ForceTol / 100d) * FrcWCal;
                        }
                        else
                        {
                            max = dWeldCharge + dWeldCharge * 0.05;
                            min = dWeldCharge - dWeldCharge * 0.05;
                        }

                        // This send uses the API directly, and a null result counts as an error.
                        DmcCmd = string.Format(System.Globalization.CultureInfo.InvariantCulture, "WHIP={0};WLOP={1}", max, min);
                        if (_dmc.GetDMCApiObject.apiCommand(DmcCmd, ref msg) == null)
                            error = true;
                    }
                }
            }

            return error;
        }

        /// <summary>
        /// Prepares a pick-and-place cycle: it picks the next usable part, rotates the table, sets
        /// force, hold time and positions, and loads the vision switches into the controller.
        /// Returns true at the first failure, and false with CycCompleted cleared when everything
        /// has been sent.
        /// </summary>
        public bool BeginPPSeq()
        {
            PPCycle = true;
            WeldCycle = false;

            string duk = string.Empty, dk = string.Empty;
            bool sp = false;

            RestoreWeldCycle();

            // When input 7 is on, a controller program is started and the method then waits,
            // keeping the UI responsive, until the input drops. This wait has no timeout.
            if (AuerBoatLdr)
            {
                if (GetInput(7).Equals(1))
                    dmcObject.GetDMCApiObject.apiCommand("XQ#PRC90,7", ref dk);
                while (GetInput(7).Equals(1))
                {
                    Application.DoEvents();
                    Thread.Sleep(250);
                }
            }

            // Parts are skipped while their TravelLimits bit 0 is set, or bit 1 is set with vision
            // on. Skipped parts are marked with status 32. SetNextSPos returning true ends the
            // setup with a failure.
            CurPartPtr = 0;
            while (true)
            {
                if (SetNextSPos())
                    return true;

                if ((VisDevOn && (IWinutil.CurrentSchedule.Parts[CurPart].TravelLimits & 2) != 0) ||
                    (IWinutil.CurrentSchedule.Parts[CurPart].TravelLimits & 1) != 0)
                {
                    SetPartStatus(CurPart, 32);
                }
                else
                    break;
            }

            // The table rotation follows the first weld cycle's sequence: sequence 2 rotates to Y,
            // any other value to X. The 100 ms pause comes before the controller is polled for
            // completion.
            if (IWinutil.CurrentSchedule.WeldCyc[0].WeldSequence == 2)
            {
                if (!SendDMCCommand("ROTATEY", out dk))
                    return true;
                Thread.Sleep(100);
                if (WaitDmcDone())
                    return true;
            }
            else
            {
                if (!SendDMCCommand("ROTATEX", out dk))
                    return true;
                Thread.Sleep(100);
                if (WaitDmcDone())
                    return true;
            }

            // The inputs are read again after rotating so that Rot matches the table before the
            // position and vision offsets use it.
            GetInputStatus();

            // The HF25 schedule is loaded only when ChkMode is off and pick-and-place is enabled.
            if (!ChkMode && PPDevOn)
            {
                if (!LoadHF25Schedule(0))
                    return true;
            }

            if (SetForce())
                return true;

            DmcCmd = "THOLD=" + IWinutil.CurrentSchedule.TackHold.ToString();
            if (!SendDMCCommand(DmcCmd, out dk))
            {
                duk = " REDO ErrStack.Push 407;";
                return true;
            }

            // Only the Auer boat path reports a positioning failure. The result of SetPartPos is
            // not used, so sp stays false on that path.
            if (AuerBoatLdr)
                sp = SetPartPosAuerBoat(CurPart);
            else
                SetPartPos(CurPart);

            if (sp)
                return true;

            // A failure to set the pick position only shows a message and does not stop the
            // sequence.
            if (PickArray)
            { 
                if(PPDevOn) 
                {
                    if(SetPickPos()) 
                        System.Windows.Forms.MessageBox.Show("Communication error with motion controller when set Pick position, BeginPPSeq");
                }
            }

            // With vision off, every vision offset and vision switch is sent as zero.
            if (VisDevOn) 
            {
                // The bypass applies once: it sends zero offsets with only PLVON on, then clears
                // fByPassVision.
                if(ChkMode && fByPassVision) 
                {
                    DmcCmd = "VPOX=0;VPOY=0;PKVON=0;PLVON=1;PVVON=0"; 
                    fByPassVision = false;
                }
                else 
                {
                    // Offsets are negated and converted by Unit2Cnt. When the table is rotated,
                    // the X and Y source offsets are swapped, so the part's Y offset drives VPOX.
                    if(VisionMgr.VisSch.TwoCornerVis) 
                    {
                        if(!Rot) 
                            DmcCmd = "VPOX=" + System.Convert.ToString(Unit2Cnt(AxesId.dmcX, -VisionMgr.VisSch.PartCtrOffsetX)) + 
                                ";VPOY=" + System.Convert.ToString(Unit2Cnt(AxesId.dmcY, -VisionMgr.VisSch.PartCtrOffsetY)) +
                                ";VPOX1=" + System.Convert.ToString(Unit2Cnt(AxesId.dmcX, -VisionMgr.VisSch.BaseCtrOffsetX)) + 
                                ";VPOY1=" + System.Convert.ToString(Unit2Cnt(AxesId.dmcY, -VisionMgr.VisSch.BaseCtrOffsetY));
                        else 
                            DmcCmd = "VPOX=" + System.Convert.ToString(Unit2Cnt(AxesId.dmcX, -VisionMgr.VisSch.PartCtrOffsetY)) +
                                ";VPOY=" + System.Convert.ToString(Unit2Cnt(AxesId.dmcY, -VisionMgr.VisSch.PartCtrOffsetX)) +
                                ";VPOX1=" + System.Convert.ToString(Unit2Cnt(AxesId.dmcX, -VisionMgr.VisSch.BaseCtrOffsetY)) +
                                ";VPOY1=" + System.Convert.ToString(Unit2Cnt(AxesId.dmcY, -VisionMgr.VisSch.BaseCtrOffsetX));
                    }
                    else 
                        DmcCmd = "VPOX=0;VPOY=0;VPOX1=0;VPOY1=0"; 
                    // PKVON and PLVON are switched on only while the base or the lid has not been
                    // found (fFindBase or fFindLid false).
                    if (!fFindBase)
                        DmcCmd += ";PKVON=1"; 
                    else
                        DmcCmd += ";PKVON=0";

                    if(!fFindLid) 
                        DmcCmd += ";PLVON=1"; 
                    else 
                        DmcCmd += ";PLVON=0";

                    if(VisionMgr.VisSch.LidPlaceVerify) 
                        DmcCmd += ";PVVON=1"; 
                    else 
                        DmcCmd += ";PVVON=0";
                }
            }
            else 
            {
                DmcCmd = "VPOX=0;VPOY=0;PKVON=0;PLVON=0;PVVON=0";
            }

            // All vision values go in one send, and a failure here ends the setup.
            if (!SendDMCCommand(DmcCmd, out dk))
                return true;

            CycCompleted = false;
            return false;
        }

        /// <summary>
        /// Prepares a weld cycle. It needs at least one enabled weld pass, then selects the next
        /// weldable part, sends status, sets up the cycle and logs process parameters. Returns true
        /// on any failure, and false with CycCompleted cleared once the controller reports done.
        /// </summary>
        public bool BeginWeldSeq()    
        {
            int cnt = 0;
            bool bwo = false;

            cnt = 0;
            // Every weld cycle's WeldStatus is cleared and the enabled passes are counted. When
            // none are enabled, the mode flags stay as they were.
            if (IWinutil.CurrentSchedule.WeldCnt > 0)
            {
                for (int i = 0; i <= IWinutil.CurrentSchedule.WeldCyc.GetUpperBound(0); i++)
                {
                    IWinutil.CurrentSchedule.WeldCyc[i].WeldStatus = false;
                    if (IWinutil.CurrentSchedule.WeldCyc[i].WeldEnable)
                        cnt++;
                }

                if (cnt < 1)
                {
                    SetAF1250CustomControlText("No Active weld Passes! ");
                    return true;
                }

                WeldCycle = true;
                PPCycle = false;
            }
            else
            {
                WeldCycle = false;
                PPCycle = false;
                return true;
            }

            // The weld pointer is restarted at the first cycle, and any pending arm lift is
            // dropped before positioning.
            LiftWldArms = false;
            WldCycPtr = 0;

            if (SelectNewWeldPart())
                return true;

            // The return value of SendDmcStatus is not checked here.
            SendDmcStatus();
            if (AuerBoatLdr)
                bwo = SetupWeldCycleAuerboat();
            else
                bwo = SetupWeldCycle();

            // ReadAndLogProcessParam runs whether or not the setup succeeded.
            ReadAndLogProcessParam();

            // A failed setup clears WeldCycle. After a successful setup the method waits for the
            // controller to finish the motion.
            if (bwo)
            {
                WeldCycle = false;
                return true;
            }
            else if (WaitDmcDone())
                return true;
            else
            {
                CycCompleted = false;
                return false;
            }
        }

        /// <summary>
        /// Advances SetNextSPos past parts whose TravelLimits bit 2 (value 4) is set, marking each
        /// one with status 32. Returns true only when SetNextSPos does.
        /// </summary>
        public bool SelectNewWeldPart()
        {
            bool ext = false;
            do
            {
                if (SetNextSPos())
                    return true;

                if ((IWinutil.CurrentSchedule.Parts[CurPart].TravelLimits & 4) != 0)
                {
                    SetPartStatus(CurPart, 32);
                    ext = true;
                }
                else
                    ext = false;
            } while (ext); 
            return false;
        }

        /// <summary>
        /// Asks the controller API for the text that belongs to the stored code rc.
        /// </summary>
        public string GetDMCErrtxt()
        {
            string hy = string.Empty;
            hy = _dmc.GetDMCApiObject.GError(rc);
            return hy;
        }

        /// <summary>
        /// Computes the part's table position, and sends either the pick point (during a pick
        /// cycle) or the full weld stroke and arm positions (during a weld cycle). Returns true on
        /// failure, and false otherwise, including when nothing is sent.
        /// </summary>
        public bool SetPartPosAuerBoat(int index)
        {
            string errormessage = string.Empty;
            long lRightArmX = 0;
            long lLeftArmX = 0;
            long pick1x;
            long pick1y;
            long lWeldStartY;
            long lWeldEndY;
            long lStrokeLowY;
            long lStrokeHighY;

            double dStrokeLength;
            double offsetx;
            double offsety;
            double dTrackOffset;
            double offsetter = 0;
            int iParity = -1;
            int array = IWinutil.CurrentSchedule.Parts[index].ArrayNo;
            int row = IWinutil.CurrentSchedule.Parts[index].Row;
            int col = IWinutil.CurrentSchedule.Parts[index].Col;

            // The track offset comes from the current weld cycle only when the schedule has two or
            // more weld cycles; otherwise it is 0.
            if (IWinutil.CurrentSchedule.WeldCyc.GetUpperBound(0) > 0)
                dTrackOffset = IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack; 
            else
                dTrackOffset = 0;

            offsetx = IWinutil.CurrentSchedule.arrays[array].ASoffX;
            offsety = IWinutil.CurrentSchedule.arrays[array].ASoffY;

            GetInputStatus();

            // The position is the table centre, plus calibration and array offsets, plus the row
            // or column pitch. For example, TblCtrX 5, AoffX 1, offsetx 0.5, col 2 and XctrDist
            // 1.5 give Xpos 7.5. In the two unrotated layouts the row and column roles change
            // axes.
            if (Rot && HasRotate)
            {
                Xpos = TblCtrX - AoffX + offsetx + (col * IWinutil.CurrentSchedule.XctrDist);
                Ypos = TblCtrY - AoffY + offsety + (row * IWinutil.CurrentSchedule.YctrDist);
            }
            else
            {
                if (AuerBoatLdr)
                {
                    Xpos = TblCtrX + AoffY - offsety - (row * IWinutil.CurrentSchedule.YctrDist);
                    Ypos = TblCtrY - AoffX + offsetx + (col * IWinutil.CurrentSchedule.XctrDist);
                }
                else
                {
                    Xpos = TblCtrX - AoffY + offsety + (row * IWinutil.CurrentSchedule.YctrDist);
                    Ypos = TblCtrY + AoffX - offsetx - (col * IWinutil.CurrentSchedule.XctrDist);
                }
            }

            // Positions are scaled by 20000 and truncated to whole numbers for the controller. For
            // example, Xpos 7.5 gives 150000.
            pick1x = (long)(Xpos * 20000);
            pick1y = (long)(Ypos * 20000);

            //Check if the part is large part
            if (Pick2CameraX > Pick2CameraY)
            {
                // The larger of the two pick-to-camera distances is compared with half the part
                // size on the same axis; a distance below that half marks a large part.
                if (Pick2CameraX < (IWinutil.CurrentSchedule.PartXDim / 2))
                    fLargePart = true;
                else
                    fLargePart = false;
            }
            else
            {
                if (Pick2CameraY < (IWinutil.CurrentSchedule.PartYDim / 2))
                    fLargePart = true;
                else
                    fLargePart = false;
            }

            // A pick cycle sends only the pick point and returns.
            if (PPCycle == true)
            {
                DmcCmd = "YP=" + pick1y.ToString() + ";XP=" + pick1x.ToString(); 

                if (!SendDMCCommand(DmcCmd, out errormessage))
                    return true;
                else
                    return false;
            }
            else   
            {
                // Weld data is sent only with welding enabled, WeldCycle set, and at least two
                // weld cycles. Otherwise the method returns false without sending anything.
                if (WeldDevOn)
                {
                    if (WeldCycle == true && IWinutil.CurrentSchedule.WeldCyc.GetUpperBound(0) > 0)
                    {
                        // The table is turned so that it matches the weld axis: an unrotated table
                        // with an X weld is sent ROTATEY, and a rotated table with a Y weld is
                        // sent ROTATEX. The motion is polled every 50 ms, and ErrFlag ends the
                        // wait.
                        if(Rot == false && IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldAxis == "X")
                        {
                            SendDMCCommand("ROTATEY", out errormessage);                         
                            do
                            {
                                Thread.Sleep(50);
                                if (ErrFlag) 
                                    return true;
                            } while (ChkDmcRun());
                            
                            GetInputStatus();
                            
                            // If the fresh input read shows that the rotation did not happen,
                            // ErrFlag is set and positioning stops.
                            if (Rot == false)
                            { ErrFlag = true; return true; }
                        }
                        else if(Rot == true && IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldAxis == "Y")
                        {
                            SendDMCCommand("ROTATEX", out errormessage);
                            do
                            {
                                Thread.Sleep(50);
                                if (ErrFlag) 
                                    return true;
                            } while (ChkDmcRun());
                            
                            GetInputStatus();
                            
                            if (Rot == true)
                            { ErrFlag = true; return true; }
                        }

                        if (Rot == false)
                        {
                            dStrokeLength = IWinutil.CurrentSchedule.PartXDim + IWinutil.CurrentSchedule.WeldOverTravelX * 2; //Setup New start and end offset from prox center
                            offsetter = (IWinutil.CurrentSchedule.PartYDim / 2);

                            // The stroke is centred on Ypos. For example, PartXDim 2 with an
                            // overtravel of 0.5 gives a stroke of 3, so Ypos 10 gives 170000 to
                            // 230000.
                            lStrokeLowY = (long)((Ypos - dStrokeLength / 2) * 20000); 
                            lStrokeHighY = (long)((Ypos + dStrokeLength / 2) * 20000);
                            // "R" welds from low to high and "F" from high to low. Each of them
                            // lifts the arms on alternate rows: "R" on odd rows and "F" on even
                            // rows.
                            switch (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldPath)
                            {
                                case "R":
                                    lWeldStartY = lStrokeLowY;
                                    lWeldEndY = lStrokeHighY;
                                    Math.DivRem(row, 2, out iParity);

                                    if (iParity == 1)
                                        LiftWldArms = true;
                                    break;

                                case "F":
                                    lWeldStartY = lStrokeHighY;
                                    lWeldEndY = lStrokeLowY;
                                    Math.DivRem(row, 2, out iParity);
                                    if (iParity == 0)
                                        LiftWldArms = true;
                                    break;

                                // Any other path alternates direction by row parity: even rows run
                                // from high to low and odd rows from low to high.
                                default:
                                    if (AuerBoatLdr)
                                    {
                                        Math.DivRem(row, 2, out iParity);
                                        if (iParity == 0)
                                        {
                                            lWeldStartY = lStrokeHighY;
                                            lWeldEndY = lStrokeLowY;
                                        } 
                                        else 
                                        {
                                            lWeldStartY = lStrokeLowY;
                                            lWeldEndY = lStrokeHighY;
                                        }
                                    }
                                    else
                                    {
                                        Math.DivRem(row, 2, out iParity);
                                        if (iParity == 0)
                                        {
                                            lWeldStartY = lStrokeHighY;
                                            lWeldEndY = lStrokeLowY;
                                        }
                                        else
                                        {
                                            lWeldStartY = lStrokeLowY;
                                            lWeldEndY = lStrokeHighY;
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // When rotated, the stroke uses the Y dimension and the Y overtravel,
                            // and row parity is replaced by column parity.
                            dStrokeLength = IWinutil.CurrentSchedule.PartYDim + IWinutil.CurrentSchedule.WeldOverTravelY * 2; 
                           
                            offsetter = (IWinutil.CurrentSchedule.PartXDim / 2);
                           
                            lStrokeLowY = (long)((Ypos - dStrokeLength / 2) * 20000); 
                            lStrokeHighY = (long)((Ypos + dStrokeLength / 2) * 20000);
                            
                            // When rotated, "R" lifts the arms on even columns and "F" on odd
                            // columns.
                            switch (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldPath)
                            {
                                case "R":
                                    lWeldStartY = lStrokeLowY;
                                    lWeldEndY = lStrokeHighY;
                                    Math.DivRem(col, 2, out iParity);
                                    if (iParity == 0)
                                        LiftWldArms = true;
                                    break;

                                case "F":
                                    lWeldStartY = lStrokeHighY;
                                    lWeldEndY = lStrokeLowY;
                                    Math.DivRem(col, 2, out iParity);
                                    if (iParity == 1)
                                        LiftWldArms = true;
                                    break;

                                // When rotated, the default path runs even columns from low to
                                // high, the reverse of the unrotated serpentine.
                                default:
                                    Math.DivRem(col, 2, out iParity);
                                    if (iParity == 0)
                                    {
                                        lWeldStartY = lStrokeLowY;
                                        lWeldEndY = lStrokeHighY;
                                    }
                                    else
                                    {
                                        lWeldStartY = lStrokeHighY;
                                        lWeldEndY = lStrokeLowY;
                                    }
                                    break;
                            }
                        }
                         // The arms are placed either side of the part by half the cross dimension
                         // plus each arm's offset, with the track offset added on the left and
                         // taken off on the right. For example, Xpos 7.5, half-width 1 and arm
                         // offsets 0.2 give 134000 and 166000.
                         lLeftArmX = (long)((Xpos + (double)IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].LArmOff + dTrackOffset - offsetter) * 20000);
                         lRightArmX = (long)((Xpos - (double)IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].RArmOff - dTrackOffset + offsetter) * 20000); 

                        DmcCmd = "XLW=" + lLeftArmX + ";XRW=" + lRightArmX 
                            + ";YWS=" + lWeldStartY + ";YWE=" + lWeldEndY
                            + ";YP=" + pick1y.ToString() + ";XP=" + pick1x.ToString();

                        // WeldOptions is compared for equality, not as a bit mask: 1024 adds the
                        // tack flag, and 512 or a pending lift raises the arms.
                        if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions == 1024)   
                            DmcCmd += ";LWA=1;WTACK=1"; 
                        else if (LiftWldArms || IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions == 512) 
                        {
                            DmcCmd += ";LWA=1"; 
                        }
                        else
                            DmcCmd += ";LWA=0";  
                        // LiftWldArms is cleared once it has been used so that the lift does not
                        // carry over to the next part.
                        LiftWldArms = false; 
                        // The weld data goes in one API send, and a null result reports failure.
                        if (_dmc.GetDMCApiObject.apiCommand(DmcCmd, ref errormessage) == null) 
                            return true; 
                    }
                }
                
                // This path is reached after a successful weld send, or when weld data did not
                // apply.
                return false;
            }
        }
    
        #endregion Windows Functions
    }
}
