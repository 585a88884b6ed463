/*
 * Computes machine positions for parts and lids and sends them to the motion controller as text
 * commands through SendDMCCommand, at 20000 counts per unit. SetNextSPos chooses the next part
 * (CurPart, CurPartPtr) and can set LiftWldArms. SetPartPos turns a part index into table
 * coordinates plus weld travel and arm positions, and clears LiftWldArms once it is part of the
 * weld command; it also sets fLargePart, which SetPickPos later sends. SetNextPickPos walks the
 * lid pick arrays in serpentine order through LastPaCols/LastPaRows and the PickArrayEmpty table,
 * helped by FindNextLid, ExitHere and ExitNoLids, and SetPickPos sends the resulting lid position.
 * The remaining methods move the weld track offset between its limits and load options and
 * special-control parameters from the ini file and schedule text.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SelreFen
{
    public partial class WindowUtility
    {
        /// <summary>
        /// Places the part at index: its row and column, multiplied by the schedule's centre
        /// spacings, are offset from the table centre by the global and per-array offsets, with the
        /// axes swapped when rotated. Returns true only when a controller command fails or a rotate
        /// step sets or meets ErrFlag, and false otherwise, including after a plain pick-and-place
        /// move.
        /// </summary>
        public bool SetPartPos(int index)
        {
            string sCmd = string.Empty;
            string sResp = string.Empty;
            long tempWldStartX;
            long tempWldStopX;
            long tempWldStartY;
            long tempWldStopY;
            long lXPosCounts;
            long lYPosCounts;
            double dWeldLenX;
            double dWeldCenY;
            double arrayOffsetY;
            double arrayOffsetXactual;
            double dTrackOffset;
            int iParity = -1;

            //   need to transpose for correct quadrant
            int tempAry = IWinutil.CurrentSchedule.Parts[index].ArrayNo;
            int tempRow = IWinutil.CurrentSchedule.Parts[index].Row;
            int tempCol = IWinutil.CurrentSchedule.Parts[index].Col;
            // The track offset comes from the current weld cycle only when the schedule holds more
            // than one weld cycle (upper bound above zero); with a single cycle the arms get no
            // track shift.
            if (IWinutil.CurrentSchedule.WeldCyc.GetUpperBound(0) > 0)
                dTrackOffset = IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack;
            else
                dTrackOffset = 0;
            arrayOffsetXactual = IWinutil.CurrentSchedule.arrays[tempAry].ASoffX;
            arrayOffsetY = IWinutil.CurrentSchedule.arrays[tempAry].ASoffY;

            // Rotated placement needs both the Rot state and the HasRotate capability; row spacing
            // then drives X and column spacing drives Y.
            if (Rot == true && HasRotate == true)
            {
                // The boat loader case mirrors the signs of the other rotated case. For example,
                // row 2 with YctrDist 1.5 moves X by -3 here and by +3 in the else branch.
                if (AuerBoatLdr)
                {
                    Xpos = TblCtrX + AoffY - arrayOffsetY - tempRow * IWinutil.CurrentSchedule.YctrDist;
                    Ypos = TblCtrY - AoffX + arrayOffsetXactual + tempCol * IWinutil.CurrentSchedule.XctrDist;
                }
                else
                {
                    Xpos = TblCtrX - AoffY + arrayOffsetY + tempRow * IWinutil.CurrentSchedule.YctrDist;
                    Ypos = TblCtrY + AoffX - arrayOffsetXactual - tempCol * IWinutil.CurrentSchedule.XctrDist;

                    if (WeldMonitorOption)
                    {
                        // The weld monitor command differs between the rotated (SB35) and
                        // unrotated (CB35) layouts; a failed send returns true before any position
                        // is sent.
                        sCmd = "SB35";
                        if (!SendDMCCommand(sCmd, out sResp)) return true;
                    }
                }
            }
            else
            {
                Xpos = TblCtrX - AoffX + arrayOffsetXactual + tempCol * IWinutil.CurrentSchedule.XctrDist;
                Ypos = TblCtrY - AoffY + arrayOffsetY + tempRow * IWinutil.CurrentSchedule.YctrDist;
                if (WeldMonitorOption)
                {
                    sCmd = "CB35;";
                    if (!SendDMCCommand(sCmd, out sResp)) return true;
                }
            }

            // Positions become controller counts at 20000 per unit, and the cast truncates toward
            // zero: Xpos 1.23456 gives 24691.
            lXPosCounts = (long)(Xpos * 20000);
            lYPosCounts = (long)(Ypos * 20000);

            // fLargePart is judged on whichever pick-to-camera distance is larger, against half
            // the part's size on that axis: Pick2CameraX 0.3 over Pick2CameraY 0.1 with PartXDim
            // 1.0 gives 0.3 < 0.5, so true. SetPickPos sends this flag as LRGPRT.
            if (Pick2CameraX > Pick2CameraY)
            {
                if (Pick2CameraX < IWinutil.CurrentSchedule.PartXDim / 2)
                    fLargePart = true;
                else
                    fLargePart = false;
            }
            else
            {
                if (Pick2CameraY < IWinutil.CurrentSchedule.PartYDim / 2)
                    fLargePart = true;
                else
                    fLargePart = false;
            }
            // A pick-and-place cycle needs only the part position, so all weld parameters below
            // are skipped.
            if (PPCycle == true)
            {
                sCmd = "YP=" + lYPosCounts + ";" + "XP=" + lXPosCounts;
                if (!SendDMCCommand(sCmd, out sResp)) return true;

                return false;
            }
            // Send weld setup parameters to DMC
            if (WeldDevOn)
            {
                // Weld setup runs only with the weld device on, a weld cycle active and more than
                // one weld cycle defined.
                if (WeldCycle && IWinutil.CurrentSchedule.WeldCyc.GetUpperBound(0) > 0)
                {
                    // When the table orientation does not match the cycle's weld axis, the
                    // controller is told to rotate and the method waits until its program stops
                    // running.
                    if (Rot == true && IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldAxis == "X")
                    {
                        SendDMCCommand("ROTATEX", out sResp);
                        // Polls every 50 ms while ChkDmcRun reports the controller busy; ErrFlag
                        // set during the wait returns true. GetInputStatus after the loop is a
                        // separate statement and runs once.
                        do
                        {
                            Thread.Sleep(50);
                            if (ErrFlag) return true;
                        }
                        while (ChkDmcRun()); GetInputStatus();

                        // Rot is read again after GetInputStatus; if it still shows rotated
                        // without the boat loader, ErrFlag is set and the method returns true.
                        if (Rot == true && AuerBoatLdr == false)
                        {
                            ErrFlag = true;
                            return true;
                        }
                    }
                        else
                    {
                        // Mirror of the X case: an unrotated table with a Y weld axis is rotated,
                        // and Rot still false afterwards sets ErrFlag and returns true.
                        if (Rot == false && IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldAxis == "Y")
                        {
                            SendDMCCommand("ROTATEY", out sResp);
                            do
                            {
                                Thread.Sleep(50);
                                if (ErrFlag) return true;
                            }
                            while (ChkDmcRun()); GetInputStatus();

                            if (Rot == false)
                            {
                                ErrFlag = true;
                                return true;
                            }
                        }
                    }

                    // Weld travel spans the part length plus over-travel at each end, centred on
                    // Ypos: Ypos 10, PartXDim 2 and WeldOverTravelX 0.5 give length 3, start 8.5
                    // and stop 11.5, i.e. 170000 and 230000 counts.
                    if (Rot)
                    {
                        // length of weld table travel
                        dWeldLenX = IWinutil.CurrentSchedule.PartXDim + IWinutil.CurrentSchedule.WeldOverTravelX * 2;
                        //  y dim of part 
                        dWeldCenY = IWinutil.CurrentSchedule.PartYDim / 2;
                        // zero referenced part start position for  weld table
                        tempWldStartX = (long)((Ypos - dWeldLenX / 2) * 20000);
                        // zero referenced weld table stop position
                        tempWldStopX = (long)((Ypos + dWeldLenX / 2) * 20000);

                        // WeldPath R welds start-to-stop, F welds stop-to-start, and any other
                        // value alternates by row parity; R sets LiftWldArms on odd rows, F on
                        // even rows.
                        switch (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldPath)
                        {
                            case "R":
                                tempWldStartY = tempWldStartX;
                                tempWldStopY = tempWldStopX;
                                Math.DivRem(tempRow, 2, out iParity);
                                if (iParity == 1) LiftWldArms = true;
                                break;
                            case "F":
                                tempWldStartY = tempWldStopX;
                                tempWldStopY = tempWldStartX;
                                Math.DivRem(tempRow, 2, out iParity);
                                if (iParity == 0) LiftWldArms = true;
                                break;
                            // Both loader settings give the same serpentine here: even rows run
                            // stop-to-start, odd rows start-to-stop.
                            default:
                                if (AuerBoatLdr)
                                {
                                    Math.DivRem(tempRow, 2, out iParity);
                                    if (iParity == 0)
                                    {
                                        tempWldStartY = tempWldStopX;
                                        tempWldStopY = tempWldStartX;
                                    }
                                    else
                                    {
                                        tempWldStartY = tempWldStartX;
                                        tempWldStopY = tempWldStopX;
                                    }
                                }
                                else
                                {

                                    Math.DivRem(tempRow, 2, out iParity);
                                    if (iParity == 0)
                                    {
                                        tempWldStartY = tempWldStopX;
                                        tempWldStopY = tempWldStartX;
                                    }
                                    else
                                    {
                                        tempWldStartY = tempWldStartX;
                                        tempWldStopY = tempWldStopX;
                                    }
                                }
                                break;
                        }

                    }
                    else
                    {
                        // Y Axis Motion
                        //  length of weld table travel
                        dWeldLenX = IWinutil.CurrentSchedule.PartYDim + IWinutil.CurrentSchedule.WeldOverTravelY * 2;
                        // x dim of part 
                        dWeldCenY = IWinutil.CurrentSchedule.PartXDim / 2;
                        // zero referenced part start position for weld station
                        tempWldStartX = (long)((Ypos - dWeldLenX / 2) * 20000);
                        // zero referenced part stop position
                        tempWldStopX = (long)((Ypos + dWeldLenX / 2) * 20000);
                        // Unrotated, parity is taken on the column and is the reverse of the
                        // rotated case: R lifts arms on even columns, F on odd columns, and the
                        // default runs even columns start-to-stop. Travel length uses PartYDim and
                        // WeldOverTravelY but is still centred on Ypos.
                        switch (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldPath)
                        {
                            case "R":
                                tempWldStartY = tempWldStartX;
                                tempWldStopY = tempWldStopX;
                                Math.DivRem(tempCol, 2, out iParity);
                                if (iParity == 0) LiftWldArms = true;
                                break;
                            case "F":
                                tempWldStartY = tempWldStopX;
                                tempWldStopY = tempWldStartX;
                                Math.DivRem(tempCol, 2, out iParity);
                                if (iParity == 1) LiftWldArms = true;
                                break;
                            default:
                                Math.DivRem(tempCol, 2, out iParity);
                                if (iParity == 0)
                                {
                                    tempWldStartY = tempWldStartX;
                                    tempWldStopY = tempWldStopX;
                                }
                                else
                                {
                                    tempWldStartY = tempWldStopX;
                                    tempWldStopY = tempWldStartX;
                                }
                                break;
                        }
                    }
                    //  L arm relative position in weld table area
                    tempWldStartX = (long)((Xpos + IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].LArmOff + dTrackOffset - dWeldCenY) * 20000);
                    // R arm relative position in table area
                    tempWldStopX = (long)((Xpos - IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].RArmOff - dTrackOffset + dWeldCenY) * 20000);

                    // tempWldStartX and tempWldStopX now hold the left and right arm positions,
                    // not travel ends: each arm sits half the part's cross dimension (dWeldCenY)
                    // inside Xpos, shifted by its arm offset and, in opposite directions, by the
                    // track offset. Example: Xpos 5, LArmOff 0.1, track 0.02 and half width 0.5
                    // give 4.62, i.e. 92400 counts.
                    sCmd = "XLW=" + tempWldStartX + ";" + "XRW=" + tempWldStopX + ";" + "YWS=" + tempWldStartY + ";" +
                               "YWE=" + tempWldStopY + ";" + "YP=" + lYPosCounts + ";" + "XP=" + lXPosCounts;
                    // WeldOptions 1024 sends an arm lift plus WTACK=1; 512 or a pending
                    // LiftWldArms sends only the lift.
                    if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions == 1024) sCmd += ";LWA=1;WTACK=1";
                    else if (LiftWldArms || (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions == 512)) { sCmd += ";LWA=1"; }
                    else sCmd += ";LWA=0";

                    // LiftWldArms is one-shot: it is cleared once folded into this command, so a
                    // lift requested during part selection applies to one part only.
                    LiftWldArms = false;
                    // RBKSGN gives the travel direction: 1 when the weld runs from a higher to a
                    // lower count, -1 otherwise, including equal counts.
                    if (tempWldStartY > tempWldStopY) sCmd += ";RBKSGN=1";
                    else sCmd += ";RBKSGN=-1";                 
                    if (!SendDMCCommand(sCmd, out sResp)) return true;
                }
            }
            // Also reached when welding is off or its conditions are not met, in which case
            // nothing beyond any SB35/CB35 was sent.
            return false;
        }

        /// <summary>
        /// Sends the lid pick position for the current pick array and its cell
        /// LastPaCols/LastPaRows. Returns true only when the final position command fails; the
        /// result of the first option command is not checked.
        /// </summary>
        public bool SetPickPos()
        {
            long LidPosX;
            long LidPosY;
            double arrayOffSetX = 0;
            double arrayOffsetY = 0;
            double CtrLidX = 0;
            double CtrLidY = 0;
            string sResp = string.Empty;

            // With no pick arrays, PicXpos and PicYpos keep the values they held before this call.
            if (IWinutil.CurrentSchedule.pickarray != null)
            {
                // A cell of 0,0 means the array has not started; it is moved to the first cell 1,1
                // so the position below is valid.
                if (IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows == 0 && IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols == 0)
                {
                    IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows = 1;
                    IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols = 1;
                }

                arrayOffSetX = IWinutil.CurrentSchedule.pickarray[CurPickArray].ArrayOffsetX;
                arrayOffsetY = IWinutil.CurrentSchedule.pickarray[CurPickArray].ArrayOffsetY;
                // CtrLidX and CtrLidY are half the array's span, so cells are measured from the
                // array centre: PaCols 3 and ColCtr 2 give CtrLidX 2, putting column 1 at -2 and
                // column 3 at +2 from the array offset.
                CtrLidX = (IWinutil.CurrentSchedule.pickarray[CurPickArray].PaCols - 1) * IWinutil.CurrentSchedule.pickarray[CurPickArray].ColCtr / 2;
                CtrLidY = (IWinutil.CurrentSchedule.pickarray[CurPickArray].PaRows - 1) * IWinutil.CurrentSchedule.pickarray[CurPickArray].RowCtr / 2;
            
                // Without the boat loader, rotation swaps the axes: rows run along X and columns
                // along Y in the negative direction.
                if (Rot && !AuerBoatLdr)
                {
                    PicXpos = TblCtrX + arrayOffsetY - CtrLidY + (IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows - 1) * IWinutil.CurrentSchedule.pickarray[CurPickArray].RowCtr;
                    PicYpos = TblCtrY - arrayOffSetX + CtrLidX - (IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols - 1) * IWinutil.CurrentSchedule.pickarray[CurPickArray].ColCtr;
                }
                else
                {
                    PicXpos = TblCtrX + arrayOffSetX - CtrLidX + (IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols - 1) * IWinutil.CurrentSchedule.pickarray[CurPickArray].ColCtr;
                    PicYpos = TblCtrY + arrayOffsetY - CtrLidY + (IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows - 1) * IWinutil.CurrentSchedule.pickarray[CurPickArray].RowCtr;
                }
            }

            // Lid vision is requested except for fixed-position picks and find-lid-base moves.
            if (!FixedLidPick && !fFindLidBaseCommand) DmcCmd = "LIDVIS=1";
            else DmcCmd = "LIDVIS=0";
            // Renest offsets are converted to counts through Unit2Cnt rather than the 20000 factor
            // used for positions.
            if (Renest) DmcCmd = DmcCmd + ";LDRNST=1;RNESTX=" + Convert.ToString(Unit2Cnt(AxesId.dmcY, RenestOffX)) + ";RNESTY=" + Convert.ToString(Unit2Cnt(AxesId.dmcY, RenestOffY));
            else DmcCmd += ";LDRNST=0";

            // fLargePart holds the value from the last SetPartPos call.
            if (fLargePart && !fFindLidBaseCommand) DmcCmd += ";LRGPRT=1";
            else DmcCmd += ";LRGPRT=0";
            
            DmcCmd = DmcCmd + ";PIKDLY=" + PickDelay;

            // The options go out first, then a 100 ms wait comes before the position command is
            // built and sent.
            SendDMCCommand(DmcCmd, out sResp);
            Thread.Sleep(100);
            // Convert.ToInt32 rounds to nearest, ties to even, where SetPartPos truncates, and it
            // throws OverflowException for positions beyond the int range, about 107374 units.
            LidPosX = Convert.ToInt32(PicXpos * 20000);
            LidPosY = Convert.ToInt32(PicYpos * 20000);
            DmcCmd = "XLPP=" + LidPosX + ";YPP=" + LidPosY;

            //  for resetting the lididindex counter 
            if (fFindLidBaseCommand)
            {
                // The find-lid-base flag is consumed here, so only one call takes this branch per
                // request.
                fFindLidBaseCommand = false;
                // Serpentine order ends at the top row of the last column when the column count is
                // odd and at row 1 when it is even; once that cell is reached the counters go back
                // to 0,0 so the next call restarts at 1,1. The command already built still targets
                // the current cell.
                int iColRemainder = IWinutil.CurrentSchedule.pickarray[CurPickArray].PaCols % 2;
                if (iColRemainder == 1)
                {
                    if (IWinutil.CurrentSchedule.pickarray[CurPickArray].PaCols == IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols &&
                        IWinutil.CurrentSchedule.pickarray[CurPickArray].PaRows == IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows)
                    {
                        IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols = 0;
                        IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows = 0;
                    }
                }
                else
                {
                    if (IWinutil.CurrentSchedule.pickarray[CurPickArray].PaCols == IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols &&
                        IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows == 1)
                    {
                        IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols = 0;
                        IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows = 0;
                    }

                }
            }

            if (!SendDMCCommand(DmcCmd, out sResp)) return true;

            return false;
        }

        /// <summary>
        /// Advances the current pick array's cell to the next lid and moves to other arrays when
        /// one is used up. Returns false when a cell is ready, or with no pick arrays when
        /// CenteringDev is set; returns true on an ExitHere stop, when no lids remain, or with no
        /// pick arrays otherwise.
        /// </summary>
        public bool SetNextPickPos()
        {
            int pickCol;
            int pickRow;
            bool fIncrement;
            bool fCheckNextLid;
            bool fGoFindNextLid;
            bool fErrCond;
            bool fEvenNumber2;
            bool fOddColumn;
            int iRemainder = -1;

            // fCheckNextLid is handed to FindNextLid and records a wrap back to the first array
            // during this call, so a second wrap ends with ExitNoLids. fIncrement keeps the loop
            // going and is changed only by ExitHere.
            fCheckNextLid = false;
            fIncrement = true;
            fGoFindNextLid = true;
            fErrCond = false;

            if (IWinutil.CurrentSchedule.pickarray == null || IWinutil.CurrentSchedule.pickarray.Length == 0)
            {
                if (!CenteringDev) return true;
                return false;
            }

            // Options bit 0x20 changes how used-up arrays are marked empty below.
            if ((IWinutil.CurrentSchedule.Options & 0x20) == 0x20) fEvenNumber2 = true;
            else fEvenNumber2 = false;

            do
            {
                // offptr is the place array paired with this pick array: the same index when
                // PlaceArrays is 1 and PACnt-1 is within the array list, otherwise shifted by
                // PlaceArrays. A missing or disabled place array skips to the next pick array.
                if (PlaceArrays == 1 && (PACnt - 1) <= IWinutil.CurrentSchedule.arrays.GetUpperBound(0)) offptr = CurPickArray;
                else offptr = CurPickArray + PlaceArrays;

                if (offptr > IWinutil.CurrentSchedule.arrays.GetUpperBound(0))
                {
                    // continue in a do-while jumps to the fIncrement test, which is still true
                    // here unless ExitHere has cleared it.
                    FindNextLid(ref fCheckNextLid);
                    continue;
                }

                if (IWinutil.CurrentSchedule.arrays[offptr].ArrayEnable == false)
                {
                    FindNextLid(ref fCheckNextLid);
                    continue;
                }
                pickCol = IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols;
                pickRow = IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows;
                fErrCond = false;

                // In odd columns rows count upward.
                Math.DivRem(pickCol, 2, out iRemainder);
                // Even columns therefore count rows downward from PaRows to 1.
                if (iRemainder != 0) fOddColumn = true;
                else fOddColumn = false;

                // Empty Array Condition
                if (IWinutil.CurrentSchedule.pickarray[CurPickArray].PaCols == 1 && IWinutil.CurrentSchedule.pickarray[CurPickArray].PaRows == 1)
                {
                    // A one-cell array already picked: with a single array and option 0x20 it
                    // stays usable until its cell is marked empty, after which ExitNoLids ends the
                    // run; with several arrays it is marked empty and the next array is tried.
                    if (pickCol >= 1 && pickRow >= 1)
                    {
                        if ((PACnt == 1) && fEvenNumber2)
                        {
                            if (!Convert.ToBoolean(PickArrayEmpty.GetValue(CurPickArray, 0, 0)))
                            {
                                if (ExitHere(ref fIncrement, ref fGoFindNextLid, ref fErrCond)) return true;
                                if (fGoFindNextLid) FindNextLid(ref fCheckNextLid);
                                else continue;
                            }
                            else
                            {
                                ExitNoLids();
                                return true;
                            }
                        }
                        else if (PACnt > 1)
                        {
                            PickArrayEmpty.SetValue(true, CurPickArray, 0, 0);
                            FindNextLid(ref fCheckNextLid);
                            continue;
                        }
                    }
                    // Otherwise the single cell is selected as 1,1 and ExitHere decides whether it
                    // can be picked.
                    IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols = 1;
                    IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows = 1;
                    if (ExitHere(ref fIncrement, ref fGoFindNextLid, ref fErrCond)) return true;
                    if (fGoFindNextLid) FindNextLid(ref fCheckNextLid);
                    if (fIncrement) continue;
                    break;
                }

                //  Need to get PaRows and PaCols to change correctly
                else if (pickCol >= IWinutil.CurrentSchedule.pickarray[CurPickArray].PaCols &&
                        ((pickRow >= IWinutil.CurrentSchedule.pickarray[CurPickArray].PaRows && fOddColumn) ||
                         (pickRow == 1 && !fOddColumn)))
                {
                    // Normal condition
                    //  This changes the Lastpacols after it get past the last pass
                    if (!fEvenNumber2) PickArrayEmpty.SetValue(true, CurPickArray, 0, 0);
                    // The serpentine's last cell has been passed (last column, top row if odd, row
                    // 1 if even): the array is marked empty unless option 0x20 is set, and the
                    // next array is started.
                    FindNextLid(ref fCheckNextLid);
                    continue;
                }
                else
                {
                    // An unstarted cell (either index 0) or one past both limits restarts the
                    // array at 1,1.
                    if (pickCol == 0 || pickRow == 0 ||
                        (pickCol > IWinutil.CurrentSchedule.pickarray[CurPickArray].PaCols &&
                        pickRow > IWinutil.CurrentSchedule.pickarray[CurPickArray].PaRows))
                    {
                        IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols = 1;
                        IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows = 1;
                        if (ExitHere(ref fIncrement, ref fGoFindNextLid, ref fErrCond)) return true;
                        if (fGoFindNextLid) FindNextLid(ref fCheckNextLid);
                        else continue;
                    }
                    // A single-column array steps upward by row only; row PaRows+1 makes ExitHere
                    // send the search to the next array, and a row already past PaRows starts the
                    // loop over.
                    if (IWinutil.CurrentSchedule.pickarray[CurPickArray].PaCols == 1)
                    {
                        IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols = 1;
                        if (pickRow <= IWinutil.CurrentSchedule.pickarray[CurPickArray].PaRows)
                            IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows = pickRow + 1;
                        if (pickRow > IWinutil.CurrentSchedule.pickarray[CurPickArray].PaRows)
                        {
                            pickRow = 0;
                            pickCol = 0;
                            continue;
                        }
                        if (ExitHere(ref fIncrement, ref fGoFindNextLid, ref fErrCond)) return true;
                        if (fGoFindNextLid) FindNextLid(ref fCheckNextLid);
                        else continue;
                    }
                    // iLastPaRow and iLastPaCol keep the cell before the step. The step moves rows
                    // up in odd columns and down in even ones, changing column at the end while
                    // keeping the row: with PaRows 3 the order is
                    // (1,1),(1,2),(1,3),(2,3),(2,2),(2,1),(3,1).
                    iLastPaRow = IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows;
                    iLastPaCol = IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols;
                    // Update the pass number (LastPaRow, LastPaCol)
                    if (fOddColumn)
                        if (pickRow < IWinutil.CurrentSchedule.pickarray[CurPickArray].PaRows) IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows++;
                        else IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols++;
                    else
                        if (pickRow > 1) IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows = pickRow - 1;
                    else IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols++;
                    // ExitHere clears fIncrement when the new cell can be picked, which ends the
                    // loop and returns false.
                    if (ExitHere(ref fIncrement, ref fGoFindNextLid, ref fErrCond)) return true;
                    if (fGoFindNextLid) FindNextLid(ref fCheckNextLid);
                    if (fIncrement) continue;
                    break;
                }
            } while (fIncrement);
            return false;
        }

        /// <summary>
        /// Moves CurPickArray to the next pick array, wrapping to 0 past the last; fFlag marks a
        /// wrap, and a wrap with fFlag already set calls ExitNoLids first. With PACnt at least one,
        /// the body leaves CurPickArray in range, so the loop test is false and the body runs once.
        /// The chosen array's cell is then cleared to 0,0 so it starts from its first cell.
        /// </summary>
        public void FindNextLid(ref bool fFlag)
        {
            // With no pick arrays it returns at once unless CenteringDev is set.
            if (IWinutil.CurrentSchedule.pickarray == null)
            {
                if (!CenteringDev) return;
            }
            do
            {
                if (CurPickArray <= (PACnt - 1)) CurPickArray = CurPickArray + 1;
                if (CurPickArray > (PACnt - 1))
                {
                    if (fFlag) ExitNoLids();
                    CurPickArray = 0;
                    fFlag = true;
                }
            }
            while (CurPickArray > (PACnt - 1) && Convert.ToBoolean(PickArrayEmpty.GetValue(CurPickArray, 0, 0)));

            IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols = 0;
            IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows = 0;
        }

        /// <summary>
        /// Judges the cell now in LastPaCols/LastPaRows. All three flags are cleared first, so
        /// false with none set means the cell can be picked. Past either limit it asks for the next
        /// array and keeps looping. For a cell marked in PickArrayEmpty: if every cell is marked, a
        /// lone array ends through ExitNoLids and several arrays mark the array and move on;
        /// otherwise it returns true with fCheckNextLid set.
        /// </summary>
        public bool ExitHere(ref bool fCheckNextLid, ref bool fGoFindNextLid, ref bool fErrCond)
        {
            fCheckNextLid = false;
            fGoFindNextLid = false;
            fErrCond = false;

            try
            {
                // Set next lid pick if paactual is higher or equal to pacols or parows
                // so that it will proc. PickArrayEmpty.
                if (IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols > IWinutil.CurrentSchedule.pickarray[CurPickArray].PaCols ||
                   IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows > IWinutil.CurrentSchedule.pickarray[CurPickArray].PaRows)
                {
                    fGoFindNextLid = true;
                    fCheckNextLid = true;
                    return false;
                }

                // PickArrayEmpty is indexed [array, column-1, row-1]; element [array,0,0] is also
                // what FindNextLid and ExitNoLids read as the whole array's empty mark.
                if (PickArrayEmpty != null)
                {
                    if (Convert.ToBoolean(PickArrayEmpty.GetValue(CurPickArray, IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols - 1, IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows - 1)))
                    {
                        fErrCond = true;
                        // fErrCond starts true and is ANDed with every cell, so one unmarked cell
                        // makes it false.
                        for (int colIndex = 0; colIndex < IWinutil.CurrentSchedule.pickarray[CurPickArray].PaCols; colIndex++)
                        {
                            for (int rowIndex = 0; rowIndex < IWinutil.CurrentSchedule.pickarray[CurPickArray].PaRows; rowIndex++)
                                fErrCond &= Convert.ToBoolean(PickArrayEmpty.GetValue(CurPickArray, colIndex, rowIndex));
                        }

                        if (fErrCond && PACnt == 1)
                            return ExitNoLids();
                        else if (fErrCond && PACnt > 1)
                        {
                            PickArrayEmpty.SetValue(true, CurPickArray, 0, 0);
                            fGoFindNextLid = true;
                            return false;
                        }
                        else
                        {
                            fCheckNextLid = true;
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                // Any exception, such as an index outside PickArrayEmpty's bounds, is shown to the
                // operator and returns true so the caller stops.
                MessageBox.Show(e.Message + " at Utility::ExitHere Subroutine");
                return true;
            }
        }

        /// <summary>
        /// Restarts picking at the first array's start and sets PickArrayReset. offptr ends as the
        /// place index of the highest-numbered array marked empty, by the same pairing as
        /// SetNextPickPos except that PACnt-1 must equal the array list's upper bound. Always
        /// returns true.
        /// </summary>
        public bool ExitNoLids()
        {
            for (int arrayIndex = 0; arrayIndex <= (PACnt - 1); arrayIndex++)
            {
                if (Convert.ToBoolean(PickArrayEmpty.GetValue(arrayIndex, 0, 0)))
                {
                    if (PlaceArrays == 1 && (PACnt - 1) == IWinutil.CurrentSchedule.arrays.GetUpperBound(0)) offptr = arrayIndex;
                    else offptr = arrayIndex + PlaceArrays;
                }
            }

            CurPickArray = 0;
            if (IWinutil.CurrentSchedule.pickarray != null)
            {
                IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaCols = 0;                    // End of array, restart
                IWinutil.CurrentSchedule.pickarray[CurPickArray].LastPaRows = 0;                    // End of array, restart
            }
            return PickArrayReset = true;
        }

        /// <summary>
        /// Finds the next part to process from CurPartPtr onward through a part order table (Part0
        /// or Part90), storing the part in CurPart and its position in CurPartPtr. Returns false
        /// when a part is chosen, and true when none is or when neither a pick-and-place nor a weld
        /// cycle is active.
        /// </summary>
        public bool SetNextSPos()
        {
            // fNoPartSelect stays true unless a part matches the weld status mask; it decides
            // whether the no-selection message is shown.
            fNoPartSelect = true;
            int k;
            int j;
            int tempindx;
            int tempLastPartIndex = CurPart;                                 // Last good partindex


            // Options bit 0x200 starts LiftWldArms set for the selection; steps below may also set
            // it, and SetPartPos clears it.
            LiftWldArms = ((IWinutil.CurrentSchedule.Options & 0x0200) == 0x0200) ? true : false;

            if (CurPartPtr < 0) CurPartPtr = 0;
            int kPartStatus;

            if (PPCycle)
            {
                // A find-lid-base request with a pending find-lid request consumes the find-lid
                // flag and keeps the current part.
                if(fFindLidBaseCommand && fFindLidCommand)
                {
                    fFindLidCommand = false;
                    return false;
                }
                else if (fFindBaseVision)
                {
                    // Base vision reuses the part found by the previous pick-and-place selection.
                    CurPart = Part0[iLastPartIndex];
                    CurPartPtr = iLastPartIndex;
                    return false;
                }
                else
                {
                    // Parts are visited in Part0 order and the first with either of the two low
                    // status bits set is chosen. If CurPartPtr is already past the list, the loop
                    // does not run and true is returned without the message.
                    for (k = CurPartPtr; k <= IWinutil.CurrentSchedule.Parts.GetUpperBound(0); k++)
                    {
                        j = Part0[k];
                        if ((IWinutil.CurrentSchedule.Parts[j].Status & 3) != 0)
                        {
                            iLastPartIndex = k;
                            CurPart = Part0[k];
                            CurPartPtr = k;
                            return false;
                        }
                        else
                        {
                            if (k == IWinutil.CurrentSchedule.Parts.GetUpperBound(0))
                            {
                                // After the last part is rejected, the operator is told, the find
                                // buttons are enabled through the delegate and the main tab
                                // returns to its first page through UIThread.
                                sMessage = "NO parts was selected!!!\r\nPlease select parts.";
                                SetCustomControlBehavior(sMessage, (Color.Yellow), (Color.Red));
                                fInitiatePickPlace = false;

                                __EnabledButton del = new __EnabledButton(IWinutil.EnabledFindLidFindBaseButton);
                                del();
                                IWinutil.TabcontrolMain.UIThread(() => IWinutil.TabcontrolMain.SelectedIndex = 0);

                                return true;
                            }
                        }
                    }
                    return true;
                }
            }
            else if (WeldCycle)
            {
                // Weld selection walks the order for the current orientation: Part90 when rotated
                // without the boat loader, Part0 otherwise.
                for (k = CurPartPtr; k <= IWinutil.CurrentSchedule.Parts.GetUpperBound(0); k++)
                {
                    // Use existing program
                    if (!AuerBoatLdr)
                        j = Rot ? Part90[k] : Part0[k];
                    else
                        j = Part0[k];

                    // The status mask depends on the devices: 0x8D with pick-and-place or vision,
                    // otherwise 0x89, or 393 (0x189) with spark detection. A part whose status
                    // shares no bit with it is not chosen.
                    if (PPDevOn || VisDevOn) tempindx = 0x8D;
                    else
                    {
                        if (!SparkDetection) tempindx = 0x89;
                        else tempindx = 393;
                    }

                    kPartStatus = IWinutil.CurrentSchedule.Parts[j].Status;
                    if ((kPartStatus & tempindx) != 0)
                    {
                        fNoPartSelect = false;
                        // With pick-and-place on, only a masked status of exactly 4 or 8
                        // qualifies; otherwise the status is narrowed to the 0x188 bits.
                        if (PPDevOn)
                        {
                            kPartStatus = IWinutil.CurrentSchedule.Parts[j].Status & tempindx;
                            if (kPartStatus != 4 && kPartStatus  != 8) continue;
                        }
                        else kPartStatus = (IWinutil.CurrentSchedule.Parts[j].Status & 0x188);

                        // A non-zero narrowed status also needs the part not to have finished this
                        // weld pass (CompletedWldPass differs from WldCycPtr), and finished parts
                        // fall through to the next k; a zero narrowed status is chosen at once.
                        // Example without devices: status 0x81 narrows to 0x80 and takes the pass
                        // check, status 0x01 narrows to 0 and is chosen.
                        if (kPartStatus != 0)
                        {
                            if (IWinutil.CurrentSchedule.Parts[j].CompletedWldPass != WldCycPtr)
                            {
                                // A jump of more than one position from CurPartPtr lifts the arms
                                // for the move.
                                if ((k - CurPartPtr) > 1) LiftWldArms = true;
                                if (Rot && !AuerBoatLdr)
                                {
                                    CurPart = Part90[k];
                                    // A narrowed status of exactly 256 leaves CurPart set but
                                    // skips the part, lifts the arms and re-arms the no-selection
                                    // message.
                                    if (kPartStatus == 256) 
                                    {
                                        LiftWldArms = true;
                                        fNoPartSelect = true;
                                        continue;
                                    }
                                }
                                else
                                {
                                    CurPart = Part0[k];
                                    if (kPartStatus == 256)
                                    {
                                        LiftWldArms = true;
                                        fNoPartSelect = true;
                                        continue;
                                    }
                                }
                                CurPartPtr = k;
                                return false;
                            }
                        }
                        else
                        {
                            if ((k - CurPartPtr) > 1) LiftWldArms = true;
                            if (Rot && !AuerBoatLdr)
                            {
                                CurPart = Part90[k];
                            }
                            else
                            {
                                CurPart = Part0[k];
                            }
                            CurPartPtr = k;
                            return false; 
                        }
                    }
                    else
                    {
                        // Checked on the last part only: any part with status bit 0x20 ends with
                        // true and no message; otherwise, if no part matched, the operator is told
                        // and a stop is sent.
                        if (k == IWinutil.CurrentSchedule.Parts.GetUpperBound(0))
                        {
                            for (int hi = 0; hi <= IWinutil.CurrentSchedule.Parts.GetUpperBound(0); hi++)
                                if ((IWinutil.CurrentSchedule.Parts[hi].Status & 0x20) == 0x20) return true;

                            if (fNoPartSelect)
                            {
                                sMessage = "NO parts was selected!!!\r\nPlease select parts.";
                                SetCustomControlBehavior(sMessage, (Color.Yellow), (Color.Red));
                                fInitiatePickPlace = false;
                                SendStopCommand(false);
                                return true;
                            }
                        }
                    }
                }
                // Reached when the scan ends without a choice, including when the last part
                // matched but was skipped.
                return true;
            }
            else 
                return true;
        }

        /// <summary>
        /// Sets the track direction for weld cycle Index from where CurTrack lies: at or below
        /// MinTrack it becomes increasing, at or above MaxTrack decreasing, and between them it is
        /// unchanged. Equal limits pin CurTrack to MinTrack and make the direction increasing.
        /// ChkDir reads the direction back.
        /// </summary>
        public void CheckTrackMinMax(int Index)
        {
            double Curtrack = IWinutil.CurrentSchedule.WeldCyc[Index].CurTrack;
            double tempMax;
            double tempMin;
            int tempIndex = Index;
            // With Debug at 1, the index and the track before and after are written through
            // WToFile.
            if (Debug == 1) WToFile("Index = " + Index);
            if (Debug == 1) WToFile("WeldCyc[Index].CurTrack CheckTrackMinMax " + Curtrack.ToString());
            tempMax = IWinutil.CurrentSchedule.WeldCyc[Index].MaxTrack;          
            tempMin = IWinutil.CurrentSchedule.WeldCyc[Index].MinTrack;
            if (tempMax == tempMin)               
            {
                IWinutil.CurrentSchedule.WeldCyc[Index].CurTrack = tempMin;
                SelAndSetDir(Index, true);
            }
            else if (Curtrack <= tempMin)
            {
                Curtrack = tempMin;                   
                SelAndSetDir(Index, true);
            }
            else if (Curtrack >= tempMax)
            {
                Curtrack = tempMax;
                SelAndSetDir(Index, false);
            }
            if (Debug == 1) WToFile("WeldCyc[Index].CurTrack CheckTrackMinMax " + IWinutil.CurrentSchedule.WeldCyc[Index].CurTrack.ToString());
        }

        /// <summary>
        /// Index 0 uses DirInc0; any other index, not only 1, uses DirInc1.
        /// </summary>
        public void SelAndSetDir(int Index, bool Value)
        {
            if (Index == 0) DirInc0 = Value;
            else DirInc1 = Value;
        }

        /// <summary>
        /// Same index mapping as SelAndSetDir.
        /// </summary>
        public bool ChkDir(int Index)
        {
            if (Index == 0) return DirInc0;
            else return DirInc1;
        }

        /// <summary>
        /// Only for a named schedule: resets the weld cycle, then stores each cycle's MinTrack as
        /// its current track in the database (X for cycle 0, Y for cycle 1 when a second cycle
        /// exists) and in SavedTrackSide0/1.
        /// </summary>
        public void ResetTrack()
        {
            if (IWinutil.CurrentSchedule.ScheduleName.Length > 0)
            {
                InitiateWeldCycleReset();
                Database.UpdateCurrentTrackData("X", IWinutil.CurrentSchedule.ScheduleName, IWinutil.CurrentSchedule.WeldCyc[0].MinTrack);
                if (IWinutil.CurrentSchedule.WeldCyc.GetUpperBound(0) > 0)
                    Database.UpdateCurrentTrackData("Y", IWinutil.CurrentSchedule.ScheduleName, IWinutil.CurrentSchedule.WeldCyc[1].MinTrack);
                SavedTrackSide0 = IWinutil.CurrentSchedule.WeldCyc[0].MinTrack;
                if (IWinutil.CurrentSchedule.WeldCyc.GetUpperBound(0) > 0)
                    SavedTrackSide1 = IWinutil.CurrentSchedule.WeldCyc[1].MinTrack;
            }
        }

        /// <summary>
        /// Steps the current cycle's track by one thousandth; see IncValue.
        /// </summary>
        public void IncrementTrack()
        {
            IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack = IncValue(IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack);
        }

        public void DecrementTrack()
        {
            IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack = DecValue(IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].CurTrack);
        }

        /// <summary>
        /// Adds 0.001 by working in thousandths: 0.250 gives (250+1)/1000 = 0.251. The result is a
        /// double, so it may not be exact.
        /// </summary>
        public double IncValue(double Value)
        {
            return ((Value * 1000.0 + 1.0) / 1000.0);
        }

        /// <summary>
        /// Subtracts 0.001 the same way; no limit is applied here.
        /// </summary>
        public double DecValue(double Value)
        {
            return ((Value * 1000.0 - 1.0) / 1000.0);
        }

        /// <summary>
        /// Only the exact ini text True enables the option, and the checkbox is then updated. Any
        /// exception leaves the option off and writes the message to the debug output.
        /// </summary>
        public void GetStopOnVisionError()
        {
            try
            {
                if (_initfile.ReadIni("StopOnVisionError", "Options") == "True") StopOnVisionError = true;
                else StopOnVisionError = false;

                IWinutil.ChkStopOnVisionError.Checked = StopOnVisionError;
            }
            catch (Exception ex)
            {
                StopOnVisionError = false;
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Applies the schedule's special control text: option switches in it override ini
        /// settings, then the control file name and parameter definitions are parsed. Returns false
        /// when the text is empty (after a message), when the parameter count is zero or less, and
        /// after a full parse; returns true when no control file name is found.
        /// </summary>
        public bool GetSpclTxt()
        {
            string sRes = string.Empty;
            string sIndx = string.Empty;
            string sNum = string.Empty;
            string sText = string.Empty;

            sRes = IWinutil.CurrentSchedule.SpclTxt;
            if (sRes == "")
            {
                MessageBox.Show("Special Control file Text Missing in Notes");
                return false;
            }
            else
            {
                //check for any lines which contain /L* to enable flags
                // stand alone boat loader option
                if (sRes.IndexOf("/LOADEROFF") > -1) AuerBoatLdr = false;
                else if (_initfile.ReadIni("AuerBoatLoader", "Options") == "True") AuerBoatLdr = true;
                else AuerBoatLdr = false;
                //autoflow boat loader option
                if (sRes.IndexOf("/NOVACNEST") > -1) SmartNest = false;
                else
                    if (AuerBoatLdr)
                    if (_initfile.ReadIni("Smartnest", "Options") == "") SmartNest = false;
                    else SmartNest = true;
                //Lid feeder options
                if (sRes.IndexOf("/NOLIDFEED") > -1)
                {
                    // /NOLIDFEED turns off both feeder kinds and centering. Before this,
                    // /LOADEROFF forced the boat loader off and /NOVACNEST forced SmartNest off;
                    // without that switch SmartNest follows the ini Smartnest entry only with the
                    // boat loader, and otherwise keeps its earlier value.
                    LidElevMtr = false;
                    BowlFeeder = false;
                    CenteringDev = false;
                }
                else
                {
                    // An empty Lid_Feeder entry disables both feeders; otherwise _initfile.Value
                    // selects LidMagazine or BowlFeeder, and any other text disables both.
                    if (_initfile.ReadIni("Lid_Feeder", "Options") == "")
                    {
                        LidElevMtr = false;
                        BowlFeeder = false;
                    }
                    else
                    {
                        if (_initfile.Value == "LidMagazine")
                        {
                            BowlFeeder = false;
                            LidElevMtr = true;
                        }
                        else if (_initfile.Value == "BowlFeeder")
                        {
                            LidElevMtr = false;
                            BowlFeeder = true;
                        }
                        else
                        {
                            BowlFeeder = false;
                            LidElevMtr = false;
                        }
                    }
                    // Centering is on when the Lid_Centering entry is empty and off when it holds
                    // any text.
                    if (_initfile.ReadIni("Lid_Centering", "Options") == "") CenteringDev = true;
                    else CenteringDev = false;
                }

                //Control File and Number of variables passed
                sText = "/*CONTROL FILE";
                // The control file name is taken relative to the DATA folder under the application
                // start path.
                sIndx = ParseSpecialText(sText, sRes);
                if (sIndx != "")
                    SpclDmcFile = Application.StartupPath + @"\DATA\" + sIndx;
                else
                {
                    MessageBox.Show("No control file name found in Special Control Text");
                    return true;
                }
                sText = "/*PARAMETERS";
                sIndx = ParseSpecialText(sText, sRes);
                // Convert.ToInt32 throws for non-numeric parameter count text.
                SpclVarCount = Convert.ToInt32(sIndx);
                // The array has one extra slot so parameters are 1-based and slot 0 stays unset: a
                // count of 2 gives 3 slots, filled at 1 and 2.
                if (SpclVarCount > 0) _wshedSpc = new SpclVariables[SpclVarCount + 1];
                else return false;


                for (int i = 1; i <= SpclVarCount; i++)
                {
                    _wshedSpc[i] = new SpclVariables();
                    sNum = "/*P." + i;
                    sText = sNum + ".LABEL";
                    sIndx = ParseSpecialText(sText, sRes);
                    _wshedSpc[i].Label = sIndx;
                    sText = sNum + ".UNIT";
                    sIndx = ParseSpecialText(sText, sRes);
                    _wshedSpc[i].Unit = sIndx;
                    sText = sNum + ".MIN";
                    sIndx = ParseSpecialText(sText, sRes);
                    _wshedSpc[i].Min = Convert.ToDouble(sIndx);
                    sText = sNum + ".MAX";
                    sIndx = ParseSpecialText(sText, sRes);
                    _wshedSpc[i].Max = Convert.ToDouble(sIndx);
                    sText = sNum + ".VALUE";
                    sIndx = ParseSpecialText(sText, sRes);
                    _wshedSpc[i].Value = Convert.ToDouble(sIndx);
                }
                return false;
            }
        }
    }
}
