/*
 * Loads a named schedule from the database with its place arrays, pick array and weld cycles,
 * turns it into a per-part table, and pushes the derived settings to the motion controller.
 * GetSchedule drives the sequence. Once the records are read, it calls SetCurSch, which sets
 * PlaceArrays and NumElements, calls DoSchedCalc to send controller settings, calls SetSchArray to
 * lay out the parts and their two visiting orders, and then restores vision, lid offset and
 * locked-part data from the Data folder. The chain flag _fStartChainSchedule is checked throughout
 * so that a schedule reached through a chain can keep the part statuses of the one before.
 * ChkDmcRun, GetAxesStatus and GetAxesPosn poll the controller and return true when it is busy,
 * moving or cannot be read, with bDmcBusy keeping the two axis reads from overlapping.
 */
using System;

using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Schema;
using Cognex.VisionPro;
using Cognex.VisionPro.Caliper;
using Cognex.VisionPro.CalibFix;
using Cognex.VisionPro.Controls;
using Cognex.VisionPro.Display;
using Cognex.VisionPro.ImageFile;
using Cognex.VisionPro.PMAlign;
using Cognex.VisionPro.ToolGroup;
using GarsaRix;

namespace SelreFen
{
    public partial class WindowUtility
    {
        /// <summary>
        /// The value of a field of the schedule's special control text: what follows the field name
        /// on its line, without the separating blanks, '=' or ':'.
        /// </summary>
        public string ParseSpecialText(string identify, string Sptxt)
        {
            int indexof = 0;
            int iLineEnd = 0;
            string result = string.Empty;
            // The first occurrence anywhere in the text counts, so a field name that also appears
            // inside an earlier word or value is matched there.
            indexof = Sptxt.IndexOf(identify);
            if (indexof < 0)
            {
                // A missing field is reported to the operator and yields an empty string rather
                // than an exception, so callers must handle an empty value.
                MessageBox.Show(string.Format("Required field for special control file not found {0}.",identify));
                return (string)("");
            }
            // Everything after the name is kept, then cut at the first CR or LF so only the rest
            // of that line remains; on a last line with no line break the whole tail is used.
            result = Sptxt.Substring(indexof + identify.Length);
            iLineEnd = result.IndexOfAny(new char[] { '\r', '\n' });
            if (iLineEnd > -1)
                result = result.Substring(0, iLineEnd);

           // Only blanks, tabs, '=' and ':' are trimmed, from both ends: for the text GAP : 3
           // followed by a line break and identify GAP, the tail " : 3" becomes "3".
           return result.Trim(' ', '\t', '=', ':');
        }


        #region "Process Schedule"

        /// <summary>
        /// Makes scheduleName the current schedule and fills in its arrays and weld cycles;
        /// initialize true skips the vision set-up near the end. Failures at each stage are shown
        /// in a message box and recorded in _fNeedScheduleToRun or _fNeedPlaceArraySchedule instead
        /// of being thrown, and any exception is caught and shown with the method name.
        /// </summary>
        public void GetSchedule(string scheduleName, bool initialize)
        {
            string err = string.Empty;
            ScheduleAF1250[] wc = null;
            Arrays[] pa = null;

            int palen = 0;

            try
            {
                // The outgoing schedule's parts are kept only while a chain is running, so
                // SetCurSch can carry their statuses over to the next schedule in the chain.
                Parts[] prevousParts = null;

                if (IWinutil.CurrentSchedule != null)
                {
                    if (_fStartChainSchedule)
                    {
                        prevousParts = IWinutil.CurrentSchedule.Parts;
                    }
                }

                Schedule sh = new Schedule();

                // The basic record is stored as current first, so the button states below still
                // have a schedule to read even when the edit retrieval fails.
                if (_database.Retrieve_Schedule(scheduleName, ref sh))
                {
                    IWinutil.CurrentSchedule = sh;

                    //get into the schedule
                    if (_database.RetriveScheduleForEdit(scheduleName, ref sh,out err))
                    {
                        IWinutil.CurrentSchedule = sh;

                        // PACnt is reset so a schedule without place array records is treated as
                        // having none.
                        PACnt = 0;

                        //retrieve chain schedule only if this is first in the chain schedule
                        if (_fStartChainSchedule.Equals(false))
                        {
                            // The chain list and first name are read only at the start of a chain;
                            // while the chain runs they stay as loaded for its first schedule.
                            _database.RetrieveChainSchedule(out arrChainScheduleName, scheduleName);

                            _firstScheduleNameInChain = scheduleName;
                        }

                        if (_database.RetrievePlaceArrayRecord(scheduleName, ref palen, ref pa))
                        {
                            PACnt = palen;
                            IWinutil.CurrentSchedule.arrays = null;
                            IWinutil.CurrentSchedule.arrays = pa;

                            // For each place array, the pick array record is read into sh, which
                            // then becomes the current schedule, and its pick fields are converted
                            // into a single-element pickarray.
                            for (int i = 0; i <= IWinutil.CurrentSchedule.arrays.GetUpperBound(0); i++)
                            {
                                if (_database.RetrievePickArraySingleRecord(IWinutil.CurrentSchedule.arrays[0].PickArrayName, ref sh))
                                {
                                    IWinutil.CurrentSchedule = sh;
                                    PickArray[] tempp = new PickArray[1];
                                    tempp[0] = new PickArray();
                                    tempp[0].PickArrayName = IWinutil.CurrentSchedule.PickArrayName;
                                    tempp[0].PaCols = Convert.ToInt32(IWinutil.CurrentSchedule.PaCols);
                                    tempp[0].PaRows = Convert.ToInt32(IWinutil.CurrentSchedule.PaRows);
                                    tempp[0].ColCtr = Convert.ToDouble(IWinutil.CurrentSchedule.ColCtr);
                                    tempp[0].RowCtr = Convert.ToDouble(IWinutil.CurrentSchedule.RowCtr);
                                    tempp[0].ArrayOffsetX = Convert.ToDouble(IWinutil.CurrentSchedule.ArrayOffsetX);
                                    tempp[0].ArrayOffsetY = Convert.ToDouble(IWinutil.CurrentSchedule.ArrayOffsetY);
                                    tempp[0].LidSizeXPick = Convert.ToDouble(IWinutil.CurrentSchedule.LidSizeXPick);
                                    tempp[0].LidSizeYPick = Convert.ToDouble(IWinutil.CurrentSchedule.LidSizeYPick);

                                    IWinutil.CurrentSchedule.pickarray = null;
                                    IWinutil.CurrentSchedule.pickarray = tempp;
                                }
                            }

                            // Weld cycles are looked up by the current schedule's own name; only
                            // when they exist is the schedule turned into parts through SetCurSch
                            // with the saved previous parts.
                            if (Database.RetrieveWeldCycleRecord(IWinutil.CurrentSchedule.ScheduleName, ref wc))
                            {
                                IWinutil.CurrentSchedule.WeldCyc = null;
                                IWinutil.CurrentSchedule.WeldCyc = wc;
                                if (IWinutil.CurrentSchedule.WeldCyc != null)
                                {
                                    // Every weld cycle's stored TrkCtrDir is replaced by this
                                    // fixed value on load.
                                    for (int iDx = 0; iDx < IWinutil.CurrentSchedule.WeldCyc.GetUpperBound(0) + 1; iDx++)
                                        IWinutil.CurrentSchedule.WeldCyc[iDx].TrkCtrDir = 0.001; // 0.001 = up 
                                }
                                SetCurSch(prevousParts);
                                // Both need flags are cleared only on this full success path.
                                _fNeedScheduleToRun = false;
                                _fNeedPlaceArraySchedule = false;
                            }
                            else
                            {
                                MessageBox.Show("No Weld Schedule associated with this schedule.\r\nPlease select difference schedule", "Schedule Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                _fNeedScheduleToRun = true;
                            }
                        }
                        else
                        {
                            MessageBox.Show("No PlaceArray associated with this schedule.\r\nPlease create PlaceArray schedule", "Schedule Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            _fNeedPlaceArraySchedule = true;
                        }
                    }
                    //Disable Weld/Pick and Place/Vision Set Up Button
                    if (IWinutil.CurrentSchedule.NOWeld.Equals(true) || ManualWeldDevOn == false)
                        SetActiveInactiveButtonOnMainform(IWinutil.BtnWeld, "BUTTON_WELD", 0);
                    else
                        SetActiveInactiveButtonOnMainform(IWinutil.BtnWeld, "BUTTON_WELD", 1);

                    // As with the weld button, each button is turned off (0) when the schedule
                    // opts out of that function or its manual device is off, and on (1) otherwise;
                    // this runs even when the edit retrieval above failed.
                    if (IWinutil.CurrentSchedule.NOPickAndPlace.Equals(true) || ManualPPDevOn == false)
                        SetActiveInactiveButtonOnMainform(IWinutil.BtnPickAndPlace, "BUTTON_PICKANDPLACE", 0);
                    else
                        SetActiveInactiveButtonOnMainform(IWinutil.BtnPickAndPlace, "BUTTON_PICKANDPLACE", 1);

                    if (IWinutil.CurrentSchedule.NOVision.Equals(true) || ManualVisDevOn == false)
                        SetActiveInactiveButtonOnMainform(IWinutil.BtnVision, "BUTTON_VISION", 0);
                    else
                        SetActiveInactiveButtonOnMainform(IWinutil.BtnVision, "BUTTON_VISION", 1);


                    // Vision set-up runs only when initialize is false. The manager is created
                    // once and reused, and the vision schedule is restored only for schedules that
                    // use vision.
                    if (!initialize)
                    {
                        if (VisionMgr == null)
                            VisionMgr = new VisionManager(this);

                        InitializeVisionData();
                        if (IWinutil.CurrentSchedule.NOVision.Equals(false))
                            VisionMgr.RestoreVisSch();

                    }
                }

                else
                {
                    MessageBox.Show("Failed to retreieve schedule " + scheduleName + ". Check that the schedule exists.");
                }



                // Track set-up runs only once the comm port is up. GetScheduleRoutineRunning is
                // true for its duration, and CheckTrackXYSeperately decides whether X and Y are
                // tracked separately or together.
                if (_commportWasInitialized.Equals(true))
                {
                    GetScheduleRoutineRunning = true;
                    TrackXYSeperately = CheckTrackXYSeperately();

                    if (TrackXYSeperately)
                        TrackXYSeperatly();
                    else
                        TrackXYTogether();


                    GetScheduleRoutineRunning = false;
                }

                // Saved tracks are written back under this schedule name. With separate tracking,
                // X always gets SavedTrackSide0 and Y SavedTrackSide1; WeldSequence 1 on the first
                // weld cycle sends saved track 0 to X and track 1 to Y, and any other sequence
                // swaps them.
                if (UseSavedTrack0)
                {
                    if (TrackXYSeperately)
                    {
                        if (IWinutil.CurrentSchedule.WeldCyc[0].WeldSequence == 1)
                            _database.UpdateCurrentTrackData("X", scheduleName, SavedTrackSide0);
                        else
                            Database.UpdateCurrentTrackData("Y", scheduleName, SavedTrackSide1);

                        if(Debug == 1)
                            WToFile("SavedTrackSide0: " + SavedTrackSide0.ToString() + "  SavedTrackSide1: " + SavedTrackSide1.ToString() );
                    }
                    else
                    {
                        // Together mode writes the single SavedTrack value to the axis chosen by
                        // the sequence.
                        if (IWinutil.CurrentSchedule.WeldCyc[0].WeldSequence == 1)
                            Database.UpdateCurrentTrackData("X", scheduleName, SavedTrack);
                        else
                            Database.UpdateCurrentTrackData("Y", scheduleName, SavedTrack);
                    }
                }

                // Both saved-track flags may be set, in which case both axes are updated.
                if (UseSavedTrack1)
                {
                    if (TrackXYSeperately)
                    {
                        if (IWinutil.CurrentSchedule.WeldCyc[0].WeldSequence == 1)
                            Database.UpdateCurrentTrackData("Y", scheduleName, SavedTrackSide1);
                        else
                            Database.UpdateCurrentTrackData("X", scheduleName, SavedTrackSide0);

                        if (Debug == 1)
                            WToFile("SavedTrackSide0: " + SavedTrackSide0.ToString() + "  SavedTrackSide1: " + SavedTrackSide1.ToString());
                    }
                    else
                    {
                        if (IWinutil.CurrentSchedule.WeldCyc[0].WeldSequence == 1)
                            Database.UpdateCurrentTrackData("Y", scheduleName, SavedTrack);
                        else
                            Database.UpdateCurrentTrackData("X", scheduleName, SavedTrack);
                    }
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + " at GetSchedule Subroutine");
            }
        }
        #endregion

        /// <summary>
        /// Lays out every part of every place array in a fresh Parts table and builds two visiting
        /// orders over it: Part90 row by row and Part0 column by column. It reads PlaceArrays and
        /// NumElements, so they must be set first. Each do-while body runs at least once, so the
        /// schedule needs at least one entry in arrays.
        /// </summary>
        public void SetSchArray()
        {
            int arrIdx = 0, row = 0, col = 0, iptr = 0;
            double posX = 0, posY = 0;

            arrIdx = 0;
            // With no elements nothing is rebuilt, and the previous Parts, Part0 and Part90 stay
            // in place.
            if (NumElements == 0)
                return;
            if (IWinutil.CurrentSchedule.Parts != null)
            {
                //ensure partis already defined and retained for the chained schedule when multiple place arrays exist
                if (IWinutil.CurrentSchedule.Parts.GetUpperBound(0) + 1 == PlaceArrays * NumElements)
                {
                    // A chained schedule whose table already has the right size keeps it, with its
                    // statuses; otherwise the table is rebuilt and statuses are reset from
                    // ArrayEnable.
                    if (_fStartChainSchedule)
                        return;

                }
            }
           

            IWinutil.CurrentSchedule.Parts = null;
            IWinutil.CurrentSchedule.Parts = new Parts[PlaceArrays * NumElements];
            // Part0 and Part90 hold indexes into Parts, one entry per part, and are filled by the
            // two serpentine passes below.
            Part0 = new int[PlaceArrays * NumElements];
            Part90 = new int[PlaceArrays * NumElements];

          

            arrIdx = 0;
            iptr = 0;
            do
            {
                for (row = 0; row < IWinutil.CurrentSchedule.YarraySiz; row++)
                {
                    for (col = 0; col < IWinutil.CurrentSchedule.XarraySiz; col++)
                    {
                        // Positions are relative to each array's own offset: for column 2,
                        // XctrDist 0.5 and ASoffX 1.0, PosX is 2 × 0.5 + 1.0 = 2.0. Parts are
                        // stored array by array and row-major, so array a, row r, column c lands
                        // at a × NumElements + r × XarraySiz + c.
                        posX = col * IWinutil.CurrentSchedule.XctrDist + IWinutil.CurrentSchedule.arrays[arrIdx].ASoffX;
                        posY = row * IWinutil.CurrentSchedule.YctrDist + IWinutil.CurrentSchedule.arrays[arrIdx].ASoffY;
                        IWinutil.CurrentSchedule.Parts[iptr] = new Parts();
                        IWinutil.CurrentSchedule.Parts[iptr].ArrayNo = arrIdx;
                        IWinutil.CurrentSchedule.Parts[iptr].Row = row;
                        IWinutil.CurrentSchedule.Parts[iptr].Col = col;
                        IWinutil.CurrentSchedule.Parts[iptr].PosX = posX;
                        IWinutil.CurrentSchedule.Parts[iptr].PosY = posY;
						// Parts in a disabled array start with Status 0 and all others with 1;
						// CompletedWldPass starts at -1.
						IWinutil.CurrentSchedule.Parts[iptr].Status = IWinutil.CurrentSchedule.arrays[arrIdx].ArrayEnable ? 1 : 0;
                        IWinutil.CurrentSchedule.Parts[iptr].ProcError = 0;
                        IWinutil.CurrentSchedule.Parts[iptr].CompletedWldPass = -1;
                        iptr++;
						
                    }
                }
                arrIdx++;
            } while (arrIdx < PlaceArrays);



            arrIdx = 0;
            iptr = 0;
            int result = -1;
            do
            {
                for (row = 0; row < IWinutil.CurrentSchedule.YarraySiz; row++)
                {
                    // Odd rows counted from 1 run left to right and even rows right to left,
                    // giving a serpentine path. For 3 columns and 2 rows the order is (c0,r0),
                    // (c1,r0), (c2,r0), (c2,r1), (c1,r1), (c0,r1), each index taken from
                    // GetPartIndex.
                    Math.DivRem((row + 1), 2, out result);
                    if (result != 0)
                    {
                        for (col = 0; col < IWinutil.CurrentSchedule.XarraySiz; col++)
                        {
                            Part90[iptr] = GetPartIndex(arrIdx, col, row);
                            iptr++;
                        }
                    }

                    else
                    {
                        for (col = (IWinutil.CurrentSchedule.XarraySiz - 1) ; col >= 0 ; col--)
                        {
                            Part90[iptr] = GetPartIndex(arrIdx, col, row);
                            iptr++;
                        }
                    }
                }
                arrIdx++;
            } while (arrIdx < PlaceArrays);


            arrIdx = 0;
            iptr = 0;
             result = -1;
            do
            {
                for (col = 0; col < IWinutil.CurrentSchedule.XarraySiz; col++)
                {
                    result = 0;
                    // The same serpentine, by columns: odd columns take rows in increasing order
                    // and even columns in decreasing order, so 2 columns by 3 rows gives (c0,r0),
                    // (c0,r1), (c0,r2), (c1,r2), (c1,r1), (c1,r0).
                    Math.DivRem((col + 1), 2, out result);
                    if (result != 0)
                    {
                        for (row = 0; row < IWinutil.CurrentSchedule.YarraySiz; row++)
                        {
                            Part0[iptr] = GetPartIndex(arrIdx, col, row);
                            iptr++;
                        }
                    }

                    else
                    {
                        for (row = (IWinutil.CurrentSchedule.YarraySiz - 1); row >= 0; row--)
                        {
                            Part0[iptr] = GetPartIndex(arrIdx, col, row);
                            iptr++;
                        }
                    }
                }


                arrIdx = arrIdx + 1;
            }

            while ((arrIdx < PlaceArrays));
            // Processing restarts at the first entry of the visiting orders.
            CurPartPtr = 0;

        }

        /// <summary>
        /// Applies the current schedule's options, sizes and derived settings, rebuilds the part
        /// table, then restores the on-disk vision, lid offset and lock data for it. previousParts
        /// is used only while a chain is running, to copy part statuses over when the part count
        /// matches.
        /// </summary>
        public void SetCurSch(Parts[] previousParts)
        { 
            int iArr = 0;
       
            string result=string.Empty ;
            string XyAddition = string.Empty;


            // Special control text is used only when the SPCLDMCOPT bit is set in Options and the
            // text is longer than 10 characters; otherwise the optional hardware flags are read
            // from the INI file instead.
            if (((IWinutil.CurrentSchedule.Options & SPCLDMCOPT) == SPCLDMCOPT)
                && IWinutil.CurrentSchedule.SpclTxt.Length > 10)
            {
                // A true result from GetSpclTxt ends SetCurSch here, so none of the sizing, part
                // table or file restore below happens.
                if (GetSpclTxt())
                    return;
                if (SpclVarCount>0)
                {
                    // _wshedSpc is used from index 1 to SpclVarCount, and each entry is sent to
                    // the controller as Label=value. INCH values are scaled by 20000 and rounded,
                    // so 0.5 becomes 10000; BOOL and INTEGER are rounded; FLOAT and DOUBLE pass
                    // unchanged. An unknown unit leaves XyAddition as it was for the previous
                    // entry.
                    for (int i=1;i<=SpclVarCount;i++)
                    {
                        switch(_wshedSpc[i].Unit)
                        {
                            case "INCH":
                                XyAddition = Convert.ToString(Convert.ToInt32(_wshedSpc[i].Value * 20000));
                                break;
                            case "BOOL":
                            case "INTEGER":
                                XyAddition = Convert.ToString(Convert.ToInt32(_wshedSpc[i].Value));      
                                break;
                            case "FLOAT":
                            case "DOUBLE":
                                XyAddition = Convert.ToString(_wshedSpc[i].Value);                            
                                break;
                        }
                        DmcCmd =
                          _wshedSpc[i].Label + "=" +XyAddition;
                        _dmc.GetDMCApiObject.apiCommand(DmcCmd, ref result);
                    }
                }
            }
            else
            {

                //For optional features.
                if (_initfile.ReadIni("AuerBoatLoader", "Options") == "True")
                    AuerBoatLdr = true;
                else
                    AuerBoatLdr = false;

                // SmartNest is read only when the boat loader option is on; otherwise it keeps its
                // earlier value.
                if (AuerBoatLdr)
                {
                    if (_initfile.ReadIni("Smartnest", "Options") == "True")
                        SmartNest = true;
                    else
                        SmartNest = false;
                }
                // Any value other than False is matched against _initfile.Value: LidMagazine
                // enables the lid elevator motor, BowlFeeder enables the bowl feeder, and anything
                // else enables neither.
                if (_initfile.ReadIni("Lid_Feeder", "Options") == "False")
                {
                    LidElevMtr = false;
                    BowlFeeder = false;
                }
                else
                {
                    switch (_initfile.Value)
                    {
                        case "LidMagazine":
                            BowlFeeder = false;
                            LidElevMtr = true;
                            break;
                        case "BowlFeeder":
                            LidElevMtr = false;
                            BowlFeeder = true;
                            break;
                        default:
                            BowlFeeder = false;
                            LidElevMtr = false;
                            break;
                    }
                }
                if (_initfile.ReadIni("Lid_Centering", "Options") == "True")
                    CenteringDev = true;
                else
                    CenteringDev = false;

                if (_initfile.ReadIni("WeldMonitor", "Options") == "True")
                    WeldMonitorOption = true;
                else
                    WeldMonitorOption = false;
            }


            // Number of place arrays handled. With PACnt above 0 and PACnt + 1 below ArrayCnt, it
            // is the arrays count minus PACnt, so 4 arrays with PACnt 1 and ArrayCnt 4 give 3.
            // With PACnt 0 and more than one array, it is the full count; otherwise it is 1.
            if (PACnt > 0 && (PACnt + 1 < IWinutil.CurrentSchedule.ArrayCnt))
                PlaceArrays = IWinutil.CurrentSchedule.arrays.GetUpperBound(0) + 1 - PACnt;

            else if ((PACnt == 0) && (IWinutil.CurrentSchedule.arrays.GetUpperBound(0) > 0))
                PlaceArrays = IWinutil.CurrentSchedule.arrays.GetUpperBound(0) + 1;
            else
                PlaceArrays = 1;

            // NumElements is one array's part count; SetSchArray multiplies it by PlaceArrays to
            // size the table.
            NumElements = IWinutil.CurrentSchedule.YarraySiz * IWinutil.CurrentSchedule.XarraySiz;

            // Do Common Calculation
            DoSchedCalc();

            // Runs after DoSchedCalc and after both size settings above, since SetSchArray sizes
            // the part table from PlaceArrays and NumElements.
            SetSchArray();

            iArr = 0;
            XyAddition = string.Empty;
            if (IWinutil.CurrentSchedule != null)
            {
                if (IWinutil.CurrentSchedule.ScheduleName.Length > 0)
                {
                     
                    // The schedule's vision archive, if present, is unpacked over the Data folder.
                    // LockPos.dat is deleted beforehand, so any copy found afterwards came from
                    // the archive.
                    FileInfo fi = new FileInfo(Application.StartupPath + @"\Data\VisionData\" + IWinutil.CurrentSchedule.ScheduleName + ".zip");
                    if ((fi.Exists))
                    {
                        using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(Application.StartupPath + @"\Data\VisionData\" + IWinutil.CurrentSchedule.ScheduleName + ".zip"))
                        {
                            if (zip.Entries.Count == 0)
                            {
                                MessageBox.Show("Unable to Restore Vision File for this schedule!");
                            }
                            else
                            {
                                FileInfo _fi = new FileInfo(Application.StartupPath + @"\Data\LockPos.dat");
                                if ((_fi.Exists))
                                    _fi.Delete();
                                zip.ExtractAll(Application.StartupPath + @"\Data", Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                                FileInfo fi1 = new FileInfo(Application.StartupPath + @"\Data\LockPos.dat");
                                // If the archive had no LockPos.dat, a new one is written with a 0
                                // line for each part of one array, YarraySiz × XarraySiz lines.
                                if (!(fi1.Exists))
                                {
                                    StreamWriter pw = new StreamWriter(Application.StartupPath + @"\Data\LockPos.dat");
                                    for (int rr = 0; rr < IWinutil.CurrentSchedule.YarraySiz; rr++)
                                    {
                                        for (int cc = 0; cc < IWinutil.CurrentSchedule.XarraySiz; cc++)
                                        {
                                            pw.Write(0 + RETURN_LINEFEED);
                                        }
                                    }
                                    pw.Close();
                                    pw = null;
                                }


                                // Read or Create Lid Offset Data File           ' v1.45
                                string partOffsetFile = Application.StartupPath + @"\Data\Lid Offsets\" + IWinutil.CurrentSchedule.ScheduleName + ".txt";
                                // The lid offset file is created only when the camera is enabled
                                // and no file exists: a header line, then one line per part of one
                                // array, numbered from 1, such as 1:0.0,0.0,0.0.
                                if (isCameraEnabled && !System.IO.File.Exists(partOffsetFile))
                                {
                                    StreamWriter pw = new StreamWriter(partOffsetFile);
                                    pw.Write("X(inch),Y(inch),R(degree) - Left to right and down order on fixture. Do not delete this line." + "\r\n");
                                    for (int rr = 0; rr < IWinutil.CurrentSchedule.XarraySiz * IWinutil.CurrentSchedule.YarraySiz; rr++)
                                    {
                                        pw.Write(String.Format("{0}:0.0,0.0,0.0\r\n", rr + 1));
                                    }
                                    pw.Close();
                                    pw = null;
                                }
                            }
                        }


                    }



                }
            }
            // The lid offsets read back for TOPLACE: line n+1 of the file, after its header, is part n's "n:X,Y,R".
            string sLidOffsetFile = Application.StartupPath + @"\Data\Lid Offsets\" + IWinutil.CurrentSchedule.ScheduleName + ".txt";
            // A missing file gives a one-element array, so nothing is copied and every
            // OffsetMatrix entry stays null. A file with fewer lines than parts leaves the
            // remaining entries null, and extra lines are ignored.
            string[] sLidOffsets = System.IO.File.Exists(sLidOffsetFile) ? System.IO.File.ReadAllLines(sLidOffsetFile) : new string[1];
            OffsetMatrix = new string[IWinutil.CurrentSchedule.Parts.Length];
            Array.Copy(sLidOffsets, 1, OffsetMatrix, 0, Math.Min(OffsetMatrix.Length, sLidOffsets.Length - 1));
            //Retrieve Lock Part Status
            FileInfo f = new FileInfo(Application.StartupPath + @"\Data\LockPos.dat");
            if ((f.Exists))
            {
                using (StreamReader rd = new StreamReader(Application.StartupPath + @"\Data\LockPos.dat"))
                {
                    // One status line is read per part. ReadLine returns null past the end of the
                    // file and Convert.ToInt32 turns null into 0, so parts beyond the lines in the
                    // file get status 0.
                    for (iArr = 0; iArr <= IWinutil.CurrentSchedule.Parts.GetUpperBound(0); iArr++)
                    {
                        if (IWinutil.CurrentSchedule.Parts[iArr] == null)
                            IWinutil.CurrentSchedule.Parts[iArr] = new Parts();
                        if (!_fStartChainSchedule)
                        {
                            XyAddition = rd.ReadLine();
                            IWinutil.CurrentSchedule.Parts[iArr].Status = Convert.ToInt32(XyAddition);
                        }
                        else
                        {
                            // In a chain the file is not read. Statuses come from the previous
                            // schedule's parts when the counts match; otherwise the values set by
                            // SetSchArray remain.
                            if (previousParts != null)
                            {
                                if (previousParts.Length == IWinutil.CurrentSchedule.Parts.Length)
                                   IWinutil.CurrentSchedule.Parts[iArr].Status = previousParts[iArr].Status;
                            }
                        }

                    }
                    rd.Close();
                }


            }
            else
            {
                // Without a lock file, every part's status is 0 outside a chain; inside a chain
                // the same copy rule as above applies.
                for (iArr = 0; iArr <= IWinutil.CurrentSchedule.Parts.GetUpperBound(0) ; iArr++)
                {
                    if (IWinutil.CurrentSchedule.Parts[iArr] == null)
                        IWinutil.CurrentSchedule.Parts[iArr] = new Parts();

                    if (!_fStartChainSchedule)
                        IWinutil.CurrentSchedule.Parts[iArr].Status = 0;
                    else
                    {
                        if (previousParts != null)
                        {
                            if (previousParts.Length == IWinutil.CurrentSchedule.Parts.Length)
                                IWinutil.CurrentSchedule.Parts[iArr].Status = previousParts[iArr].Status;
                        }
                    }
                }
            }
            // Part pointers restart at 0 and the pick array reset flag is cleared for the new
            // schedule.
            CurPartPtr = 0;
            iLastPartIndex = 0;
            _fResetPickArray = false;
        }

        /// <summary>
        /// Moves to the camera offsets XLCoffX and XLCoffY with the third axis at 0. The move is
        /// skipped entirely if ChkDmcRun reports the controller busy, moving or unreachable.
        /// </summary>
        public void MoveCamera2Zero()
        {
            string result = string.Empty, cmd = string.Empty;

            if (ChkDmcRun())
                return ;

            // One command string: PA with both offsets scaled by 20000 and rounded (an offset of
            // 0.25 becomes 5000) and 0, then BGXYZ and MCXYZ, separated by semicolons.
            cmd = "PA" + Convert.ToString(Convert.ToInt32(XLCoffX * 20000)) + "," + Convert.ToString(Convert.ToInt32(XLCoffY * 20000)) + ",0" + ";"
                + "BGXYZ" + ";"
                + "MCXYZ";
            dmcObject.GetDMCApiObject.apiCommand(cmd, ref result);

            // v1.37 Wait for current move done.
            WaitDmcDone();

        }

        /// <summary>
        /// Derives the units, array centre offsets and pick-array mode from the current schedule
        /// and sends the resulting settings to the motion controller. It uses VisionMgr without
        /// creating it, and any exception is shown in a message box instead of propagating.
        /// </summary>
        public void DoSchedCalc()
        {
            string CmdResponse = string.Empty;

            try
            {

                // UOM is true when the System UOM INI value contains True; true selects inchFmt
                // for VisionMgr and false selects the millimetre format.
                IWinutil.CurrentSchedule.UOM = _initfile.ReadIni("UOM", "System").IndexOf("True") > -1 ? true : false;
                VisionMgr.LinFmt = IWinutil.CurrentSchedule.UOM ? inchFmt : "###.000 mm";

                placeArraySize = IWinutil.CurrentSchedule.XarraySiz * IWinutil.CurrentSchedule.YarraySiz;
               // Half the span between the first and last part centres: 5 columns at XctrDist 2
               // give (4 × 2) / 2 = 4.
               AoffX = ((IWinutil.CurrentSchedule.XarraySiz - 1) * IWinutil.CurrentSchedule.XctrDist) / 2;
                    AoffY = ((IWinutil.CurrentSchedule.YarraySiz - 1) * IWinutil.CurrentSchedule.YctrDist) / 2;

                // With PACnt above 0, the pick arrays are reset and FPP=0 is sent. Otherwise FPP=1
                // is sent with the pick position PPXL, scaled by 20000 and rounded, so PickPosX
                // 1.25 gives PPXL=25000. fLoadLidMag changes only when InitFlag is false.
                if (PACnt > 0)
                {
                    PickArray = true;
                    CurPickArray = 0;
                    ResetPickArrays();
                    DmcCmd = "FPP=0"; // Signify we have PA
                    if (!InitFlag)
                        fLoadLidMag = false;
                }
                else
                {
                    PickArray = false;
                    DmcCmd = "FPP=1";
                    DmcCmd += ";PPXL=" + Convert.ToString(Convert.ToInt32(PickPosX * 20000));
                    if (!InitFlag)
                        fLoadLidMag = true;
                    
                }

                // Options bit 64 sets ThetaOff. Bit 32 adds LMAG=1, and NOTackRollback adds RBT=1;
                // otherwise those two are sent as 0.
                if ((IWinutil.CurrentSchedule.Options & 64) > 0)
                    ThetaOff = true;
                else
                    ThetaOff = false;

                if ((IWinutil.CurrentSchedule.Options & 32) > 0)
                    DmcCmd += ";LMAG=1";
                else
                    DmcCmd += ";LMAG=0"; // Not using

                if (IWinutil.CurrentSchedule.NOTackRollback)
                    DmcCmd += ";RBT=1";
                else
                    DmcCmd += ";RBT=0";

                // If no controller is open, one attempt is made to open it. All sends below are
                // skipped when it is still absent, which also leaves the cycle state untouched.
                if (_dmc.NoMotionCotroller)
                    _dmc.OpenMotionController();

                if (!_dmc.NoMotionCotroller)
                {
                    // A null reply pushes 410 onto _errStack, and the code carries on.
                    if (_dmc.GetDMCApiObject.apiCommand(DmcCmd, ref CmdResponse) == null)
                        _errStack.Add(410);

                    // THOLD is appended to the same string, so the second send repeats every
                    // setting from the first along with the tack hold; a null reply pushes 407.
                    DmcCmd += ";THOLD=" + IWinutil.CurrentSchedule.TackHold.ToString();
                    if (_dmc.GetDMCApiObject.apiCommand(DmcCmd, ref CmdResponse) == null)
                        _errStack.Add(407);
                    SetForce();



                    WldCycPtr = 0;

                    WeldCycle = false;
                    PPCycle = false;
                    CycCompleted = true;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + " at DoSchedCalc Subroutine");
            }
        }


        /// <summary>
        /// Returns true when the controller cannot be used now: the connection is lost and not
        /// restored, a program is running, an axis status read fails, or an axis is moving. False
        /// means the controller is idle and reachable.
        /// </summary>
        public bool ChkDmcRun()
        {
            string result = string.Empty;
            string result1 = string.Empty;

            try
            {

                // A disconnect recorded earlier in sErrMessage triggers one reconnect attempt; if
                // it fails, ErrFlag is set, the message is cleared and the check ends as busy.
                if (sErrMessage.IndexOf("Controller has been disconnected") > -1)
                {
                    bool istherecomm = _dmc.ConnectMotionController();
                    if (istherecomm == false)
                    {
                        ErrFlag = true;
                        sErrMessage = string.Empty;
                        return true; // if machine was not connected or Controller disconnected the statement could not execute.
                    }
                }


                // TB is polled until its reply parses as an integer. A reply containing a comma is
                // waited on for a second and asked for again. Otherwise, characters up to the
                // first CR or LF are kept, colons are removed and the rest is parsed, so a reply
                // of :5 then CR LF gives 5. A failed parse clears result1 and waits a second. The
                // loop ends only when a parse succeeds or a reconnect fails.
                while (true)
                {
                    if (_dmc.GetDMCApiObject.apiCommand("TB", ref result) == null)
                    {
                        if (!_dmc.ConnectMotionController())
                        {
                            ErrFlag = true;
                            return true;
                        }
                    }
                    if (Regex.Matches(result, ",").Count > 0)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                    else
                    {
                        for (int i = 0; i < result.Length; i++)
                        {
                            if ((int)result[i] == 13 || (int)result[i] == 10)
                            {
                                break;
                            }
                            else
                                result1 += result[i];
                        }
                        try
                        {
                            result1 = result1.Replace(":", "");
                            int a = Convert.ToInt32(result1);
                            break;

                        }
                        catch
                        {  
                            result1 = string.Empty;
                            System.Threading.Thread.Sleep(1000);
                        }
                    }

                }
                // When the DMC_PROG_BUSY bit of the parsed value is set, the controller counts as
                // busy without reading the axes.
                if ((Convert.ToInt32(result1) & (int)DMC_STATUS.DMC_PROG_BUSY)==0)
                {
                    // GetAxesStatus refreshes XStatus, YStatus and ZStatus; if that read fails,
                    // ErrFlag is set.
                    if (GetAxesStatus())
                    {
                        ErrFlag = true; // Set Vision & Motion error flag
                        return true;
                    }

                    // Only the MOVING bit of each axis is kept and ORed, so result2 is either 0 or
                    // MOVING. The fourth axis W is included only with the boat loader option.
                    int result2 = XStatus & (int)AXIS_STATUS.MOVING;
                    result2 |= YStatus & (int)AXIS_STATUS.MOVING;
                    result2 |= ZStatus & (int)AXIS_STATUS.MOVING;
                    if (AuerBoatLdr)
                    {
                        result2 |= WStatus & (int)AXIS_STATUS.MOVING;
                    }
                    if (result2 == (int)AXIS_STATUS.MOVING)
                        return true;
                    return false;
                }
                return true;

            }
            // When DMC disconnected and it could not detect the wrong and gives the incorrect answer. 30-May-2011
            catch (Exception ex)
            {
                // An exception whose message reports a disconnect is recorded in sErrMessage, so
                // the next call attempts a reconnect. The lost-communication dialog is shown
                // modally unless one with that text already exists, and PwrOn is cleared.
                if (ex.Message.IndexOf("Controller has been disconnected") > -1)
                {
                    ErrFlag = true; // Set Vision & Motion error flag
                    sErrMessage = "Controller has been disconnected";
                }

                if (_WldMessage == null || _WldMessage.ErrorMessage.Text.Contains("System lost communication") == false)
                {
                    _WldMessage = new WeldMonitorErrorMessage();
                    _WldMessage.ErrorMessage.Text = "System lost communication with \r\nmotion controller.\r\nPlease check motion controller \r\nand restart application software";
                    _WldMessage.ShowDialog();
                }
                PwrOn = false;
                return true;
            }
        }

        /// <summary>
        /// Builds the text from the limit bits of XStatus and YStatus as last read: each cleared
        /// NEG_LIMIT or POS_LIMIT bit adds that axis and sign, so a cleared X negative bit alone
        /// gives "-X Limit(s) Hit". The text is shown through SetAF1250CustomControlText before
        /// WaitDmcDone is called.
        /// </summary>
        public void DoLimitMsg()
        {
            string Msg = string.Empty;

            if ((XStatus & (int)AXIS_STATUS.NEG_LIMIT) == 0)
                Msg = "-X ";
            if ((XStatus & (int)AXIS_STATUS.POS_LIMIT) == 0)
                Msg += "+X ";
            if ((YStatus & (int)AXIS_STATUS.NEG_LIMIT) == 0)
                Msg += "-Y ";
            if ((YStatus & (int)AXIS_STATUS.POS_LIMIT) == 0)
                Msg += "+Y ";
            Msg += "Limit(s) Hit";
            SetAF1250CustomControlText(Msg);
            WaitDmcDone();
        }

        /// <summary>
        /// Reads the TSXYZ status of X, Y and Z into XStatus, YStatus and ZStatus, returning false
        /// on success and true on any failure. bDmcBusy marks a read in progress: if it is already
        /// set the call fails at once, and every exit path clears it.
        /// </summary>
        public bool GetAxesStatus()
        {
            string cmd = string.Empty;
            string result = string.Empty, CmdResponseValid = string.Empty;
            bool isError = false;
            int iRetry = 0;
            string[] CmdResponseArr = null;
            char[] bkslashQ = { ':' };
            char[] comma = { ',' };

            if (!bDmcBusy)
            {
                bDmcBusy = true;
                try
                {
                    // The outer loop re-sends TSXYZ after a parse failure below. iRetry is never
                    // reset, so the limit of 10 bad replies covers the whole call.
                    while (true)
                    {
                        cmd = "TSXYZ";
                        while (true)
                        {
                            // The reply goes into the CmdResponse field rather than a local, and a
                            // null reply from the API ends the read as failed.
                            if (_dmc.GetDMCApiObject.apiCommand(cmd, ref CmdResponse) == null)
                            {
                                bDmcBusy = false;
                                return true;
                            }
                             // A valid reply has exactly three comma-separated values and one CR.
                             // Anything else is asked for again after a pause of MinForce
                             // milliseconds, up to 10 times, before the read fails.
                             if ((Regex.Matches(CmdResponse, ",").Count != 2) || (Regex.Matches(CmdResponse, "\r").Count != 1))
                             {
                                CmdResponseValid = string.Empty;
                                iRetry += 1;
                                if (iRetry == 10)
                                {
                                    bDmcBusy = false;
                                    return true;
                                }
                                 Thread.Sleep(MinForce);
                             }
                             else
                                break;
                        }

                        // The trailing CR LF and prompt colon are stripped, then any other colons;
                        // the rest splits into at most three fields.
                        CmdResponseValid = CmdResponse.Replace("\r\n:", "");
                        CmdResponseValid = CmdResponseValid.Replace(":", "");


                        CmdResponseArr = CmdResponseValid.Split(comma, 3);
                        if (cmd.IndexOf("?") > -1)
                            isError = true;
                        if (isError)
                        {
                            break;
                        }
                        CmdResponseArr = CmdResponseValid.Split(comma, 3);
                        if (CmdResponseArr == null)
                        {
                            bDmcBusy = false;
                            return true;
                        }

                            try
                            {
                                if (CmdResponseArr.GetUpperBound(0) >= 2)
                                {
                                    // Each field is parsed as a double and converted to int, so a
                                    // value like 1024.0 is accepted. A parse failure waits 500 ms
                                    // and repeats the whole TSXYZ read.
                                    XStatus = Convert.ToInt32(Convert.ToDouble(CmdResponseArr[0].Replace(RETURN_LINEFEED, "")));
                                    YStatus = Convert.ToInt32(Convert.ToDouble(CmdResponseArr[1].Replace(RETURN_LINEFEED, "")));
                                    ZStatus = Convert.ToInt32(Convert.ToDouble(CmdResponseArr[2].Replace(RETURN_LINEFEED, "")));
                                    System.Diagnostics.Trace.WriteLine(string.Format("XStatus is: {0}, YStatus is: {1}, ZStatus is: {2}", XStatus, YStatus, ZStatus));
                                }
                                break;
                            }
                            catch
                            {
                                Thread.Sleep(500);
                            }
                        
                    }
                    if (isError == true)
                    {
                        bDmcBusy = false;
                        return true;
                    }

                        else
                        {
                            bDmcBusy = false;
                            return false;
                        }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + " at GetAxesStatus Subroutine");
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
        /// Reads the TPXYZ positions of X, Y and Z into XPosnCnt, YPosnCnt and ZPosnCnt, where
        /// false means success. It shares bDmcBusy with GetAxesStatus, so it fails at once while
        /// another read holds the flag.
        /// </summary>
        public bool GetAxesPosn()
        {
            string cmd = string.Empty;
            string result = string.Empty, CmdResponseValid = string.Empty;
            int iRetry = 0;
            string[] CmdResponseArr = null;
            char[] comma = { ',' };

            if (!bDmcBusy)
            {
                bDmcBusy = true;
                try
                {                        
                        cmd = "TPXYZ";
                        while (true)
                        {
                            if (_dmc.GetDMCApiObject.apiCommand(cmd, ref result) == null)
                            {
                                bDmcBusy = false;
                                return true;
                            }
                            // The reply is asked for again until it has three fields and one CR, up
                            // to 10 times. A reply containing "?" is reported as a failed read.
                            if ((Regex.Matches(result, ",").Count != 2) || (Regex.Matches(result, "\r").Count != 1))
                            {
                                CmdResponseValid = string.Empty;
                                iRetry += 1;
                                if (iRetry == 10)
                                {
                                    bDmcBusy = false;
                                    return true;
                                }
                                Thread.Sleep(MinForce);
                            }
                            else
                                break;
                        }

                        // For a reply of 1000,-250,0 followed by CR LF and a colon, stripping
                        // leaves 1000,-250,0, which splits into three fields.
                        CmdResponseValid = result.Replace("\r\n:", "");
                        CmdResponseValid = CmdResponseValid.Replace(":", "");

                        
                        CmdResponseArr = CmdResponseValid.Split(comma, 3);
                        if ((CmdResponseArr.GetUpperBound(0) > 0) && (result.IndexOf("?") == -1))
                        {
                            if (CmdResponseArr.GetUpperBound(0) == 2)
                            {
                                // Values pass through double, so decimal replies are accepted. The
                                // checked conversion throws on values outside the range of long,
                                // and the catch below reports that as a failed read.
                                XPosnCnt = checked((long)Convert.ToDouble(CmdResponseArr[0]));
                                YPosnCnt = checked((long)Convert.ToDouble(CmdResponseArr[1]));
                                ZPosnCnt = checked((long)Convert.ToDouble(CmdResponseArr[2]));
                            }
                            bDmcBusy = false;
                            return false;
                        }
                        else
                        {
                            bDmcBusy = false;
                            return true;
                        }
                    }
                
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + " at GetAxesPosn Subroutine");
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
    }
}
