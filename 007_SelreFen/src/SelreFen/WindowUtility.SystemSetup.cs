/*
 * Loads machine options and geometric offsets from the ini file, converts them to controller
 * counts and sends them to the motion controller. It also keeps per-part position, travel-limit
 * and status data for the current schedule. InitialSystem is the startup path: it reads option
 * flags and vacuum minimums, then calls LdSysDat (force settings and SetMinVacuum), GetSysOffsets
 * (table, weld, camera, park and limit offsets) and GetStopOnVisionError in that order. GetPartPos
 * turns a part's array, row and column into table coordinates, and ChkPartTrvlLimits uses those
 * positions with the offsets to flag parts that are out of reach. Shared state lives in fields of
 * the partial class and in IWinutil.CurrentSchedule, which most methods read or write directly.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using GarsaRix;
using CalraBex;

namespace SelreFen
{
    #region Utility

    public partial class WindowUtility
    {

        /// <summary>
        /// Samples analog channel 2 until it settles and converts the final reading to a whole
        /// number, which is stored in SysAirPress and returned. It returns 0 when WaitDmcDone
        /// reports an error or when the final reading is 1 or less, and -1 when any command fails
        /// to send.
        /// </summary>
        public int ChkSysPress()
        {

            double LVal=0;
            double SVal, delta;
            long Start;
            int I = 0;
            string Temp = string.Empty;

            // Waits for the controller to stop running first; a true result means ErrFlag was set,
            // and 0 is returned without sampling.
            if( WaitDmcDone() == true)
                return 0;
            DmcCmd = "CB4;SB3";
            if (SendDMCCommand(DmcCmd, out Temp) == false)
                return -1;
            Thread.Sleep(100);
            DmcCmd = "MG,@AN[2]";
            if (SendDMCCommand(DmcCmd, out Temp) == false)
                return -1;
            // The value is parsed from CmdResponse, not from the out string Temp. A reply that is
            // not a number throws out of this method, since there is no catch here.
            SVal = Convert.ToDouble(CmdResponse);

            delta = SVal;
            LVal = SVal;
            // TickCount is in milliseconds, so dividing by 1000 gives whole seconds. Because of
            // that truncation the loop can run for somewhere between about 5 and 6 seconds before
            // the deadline test fails.
            Start =  Environment.TickCount / 1000 + 5;
            // The reading is polled every 100 ms until it changes by at least 0.05 or the deadline
            // passes. Because delta starts as the first reading, a first reading of 0.05 or more
            // skips the loop, and the result is taken from that first reading.
            while ((delta < 0.05) && ((Environment.TickCount / 1000) <= Start))
            {
                ++I;
                Thread.Sleep(100);
                DmcCmd = "MG,@AN[2]";
                if (SendDMCCommand(DmcCmd, out Temp) == false)
                    return -1;
                LVal = Convert.ToDouble(CmdResponse);
                // delta is the change between consecutive samples, not the change from the first
                // sample, so a slow drift of under 0.05 per 100 ms keeps the loop going until the
                // deadline.
                delta = Math.Abs (SVal - LVal);
                SVal = LVal; 
            }

            DmcCmd = "CB3;SB4";
            if (SendDMCCommand(DmcCmd, out Temp) == false)
                return -1;
            // Example: a final reading of 2.0 gives (2.0 - 1) / 0.066666 ≈ 15.0002, which
            // Convert.ToInt32 rounds to 15. SysAirPress is assigned even when the reading is 1 or
            // less, so it can hold 0 or a negative value while the method returns 0.
            SysAirPress = Convert.ToInt32((LVal - 1) / 0.066666);
            if (LVal > 1)
                return Convert.ToInt32(SysAirPress);
            else
                return 0;
        }

     

        /// <summary>
        /// Blocks the calling thread, polling every 10 ms, until ChkDmcRun reports the controller
        /// is no longer running or ErrFlag becomes set. The return value is ErrFlag, so true means
        /// it stopped on an error; it returns only when one of those two conditions occurs.
        /// </summary>
        public bool WaitDmcDone()
        {
            while (true)
            {
                if (ChkDmcRun() == false)
                    break;
                Thread.Sleep(10);
                // ErrFlag is tested after the sleep, so a run that has already ended exits at the
                // first test and still returns the current ErrFlag.
                if (ErrFlag)
                    break;
            }

            return ErrFlag;
        }

        /// <summary>
        /// Counts parts whose array is enabled and whose Status equals exactly 32. A status with 32
        /// combined with other bits is not counted, unlike the bit test used in ResetAllPartStatus
        /// and UpdatePartStatus.
        /// </summary>
        public int ChkErrStatus()
        {
            int ErrCnt = 0;

            for (int I = 0; I <= IWinutil.CurrentSchedule.Parts.GetUpperBound(0); ++I)
            {
                  if( IWinutil.CurrentSchedule.arrays[IWinutil.CurrentSchedule.Parts[I].ArrayNo].ArrayEnable == true)
                    {
                        if (IWinutil.CurrentSchedule.Parts[I].Status == 32)
                            ++ErrCnt;
                    }
                }
            return ErrCnt;
        }


        /// <summary>
        /// Startup routine. When IsInifileExist fails, nothing is read and no controller command is
        /// sent. Any exception is shown in a message box, and the remaining steps are skipped.
        /// </summary>
        public void InitialSystem()
        {
            string SendStr = string.Empty;
            try
            {
                if (_initfile.IsInifileExist(out SendStr) == false)
                    return;
                // UOM is true when the value contains "True" anywhere, not only when it equals it.
                // True selects inch units with both conversion factors set to 1.
                UOM = (_initfile.ReadIni("UOM", "System").IndexOf("True") > -1 ? true : false);
                // The list is rebuilt on each call. Index 0 is blank, 1 is Cols / Rows, 2 is
                // Continuous, and indices 3 to 10 hold the eight step sizes for the chosen unit,
                // so selection by index sees the same layout in both units.
                IWinutil.CboSpeed.Items.Clear();
                IWinutil.CboSpeed.Items.Add("");
                IWinutil.CboSpeed.Items.Add("Cols / Rows");
                IWinutil.CboSpeed.Items.Add("Continuous");
                if (UOM)
                {
                    fconv = rconv =  1;
                    IWinutil.CboSpeed.Items.Add("   1 inch");
                    IWinutil.CboSpeed.Items.Add("   0.5 inch");
                    IWinutil.CboSpeed.Items.Add("   0.1 inch");
                    IWinutil.CboSpeed.Items.Add("   0.05 inch");
                    IWinutil.CboSpeed.Items.Add("   0.01 inch");
                    IWinutil.CboSpeed.Items.Add("   0.005 inch");
                    IWinutil.CboSpeed.Items.Add("   0.001 inch");
                    IWinutil.CboSpeed.Items.Add("   0.0001 inch");
                }
                else
                {
                    // In metric mode fconv holds the inch-to-millimetre factor and rconv the
                    // reverse.
                    fconv = inch2mm;
                    rconv = mm2inch;
                    IWinutil.CboSpeed.Items.Add("     20 mm");
                    IWinutil.CboSpeed.Items.Add("     10 mm");
                    IWinutil.CboSpeed.Items.Add("     1 mm");
                    IWinutil.CboSpeed.Items.Add("     0.5 mm");
                    IWinutil.CboSpeed.Items.Add("     0.1 mm");
                    IWinutil.CboSpeed.Items.Add("     0.05 mm");
                    IWinutil.CboSpeed.Items.Add("     0.01 mm");
                    IWinutil.CboSpeed.Items.Add("     0.002 mm");
                }

                //Auer Load
                if (_initfile.ReadIni("AuerBoatLoader", "Options") == "True")
                {
                    AuerBoatLdr = true;
                }
                else
                {
                    AuerBoatLdr = false;
                }
                // SmartNest is assigned only when the boat loader is enabled; otherwise it keeps
                // its previous value. Here a missing key gives true, but GetSysOffsets, called
                // later in this method, sets it true only for "True".
                if (AuerBoatLdr == true)
                {
                    if (_initfile.ReadIni("Smartnest", "Options") == "False")
                    {
                        SmartNest = false;
                    }
                    else SmartNest = true;
                }

                // ReadIni also leaves its result in _initfile.Value, which the switch reads
                // instead of calling ReadIni again.
                if (_initfile.ReadIni("Lid_Feeder", "Options") == "False")
                {
                    LidElevMtr = false;
                    BowlFeeder = false;
                    DmcCmd = "MAGELV = 0";
                }
                else
                    switch (_initfile.Value)
                    {
                        case "LidMagazine":
                            BowlFeeder = false;
                            LidElevMtr = true;
                            DmcCmd = "MAGELV = 1";
                            break;
                        case "BowlFeeder":
                            LidElevMtr = false;
                            BowlFeeder = true;
                            break;
                        default:
                            BowlFeeder = false;
                            LidElevMtr = false;
                            DmcCmd = "MAGELV = 0";
                            break;
                    }

                // The DmcCmd built above is sent straight through the API object, and neither its
                // reply nor its return value is checked.
                _dmc.GetDMCApiObject.apiCommand(DmcCmd, ref SendStr);

                if (_initfile.ReadIni("Lid_Centering", "Options") == "True")
                    CenteringDev = true;
                else
                    CenteringDev = false;
                if (_initfile.ReadIni("WeldMonitor", "Options") == "True")
                    WeldMonitorOption = true;
                else
                    WeldMonitorOption = false;
                // VacuumChuckEnable is true here only for "True". GetSysOffsets later makes it
                // true for anything but "False" and overrides this value.
                if (_initfile.ReadIni("VacuumChuckEnable", "Options") == "True")
                    VacuumChuckEnable = true;
                else
                    VacuumChuckEnable = false;
                // The next three options share a pattern. An empty value writes "False" back to
                // the ini file, only the exact string "True" enables the option, and any other
                // value leaves it off.
                SendStr = _initfile.ReadIni("MultiLidNest", "Options");
                MultiLidNest = false;

                if (SendStr == "")
                    _initfile.WriteIni("False", "MultiLidNest", "Options", out SendStr);
                else if (SendStr == "True")
                    MultiLidNest = true;

                SendStr = _initfile.ReadIni("WideNest", "Options");
                WideNest = false;
                if (SendStr == "")
                    _initfile.WriteIni("False", "WideNest", "Options", out SendStr);
                else if (SendStr == "True")
                    WideNest = true;

                SendStr = _initfile.ReadIni("BatchRpt", "Options");
                BatchReportEnable = false;
                if (SendStr == "")
                    _initfile.WriteIni("False", "BatchRpt", "Options", out SendStr);
                else if (SendStr == "True")
                    BatchReportEnable = true;

                // Always using analog vacuum sensing.
                AnalogVacSense = true;

                
                // AnalogVacSense was just set true, so MinPickVac is always loaded. An empty key
                // gives 1.8, and a non-numeric value throws into the catch below.
                if (AnalogVacSense)
                {
                    if(_initfile.ReadIni("MinPickVac", "Options") == "")
                        MinPickVac = 1.8;
                    else
                        MinPickVac = Convert.ToDouble(_initfile.Value);
                }
                // The centering and transfer minimums are loaded only when the centering device is
                // fitted; otherwise they keep their previous values, and SetMinVacuum sends 0 for
                // them.
                if( CenteringDev)
                {
                    if (_initfile.ReadIni("MinCtrVac", "Options") == "")
                        MinCtrVac = 1.8;
                    else
                        MinCtrVac = Convert.ToDouble(_initfile.Value);
                    if (_initfile.ReadIni("MinXferVac", "Options") == "")
                        MinXferVac = 1.8;
                    else
                        MinXferVac = Convert.ToDouble(_initfile.Value);
                }

                // HFSupply is false only for the exact value "AC"; a missing key selects true.
                HFSupply = false;
                if (_initfile.ReadIni("WeldSupply", "Options") == "AC")
                    HFSupply = false;
                else
                    HFSupply = true;

                if (_initfile.ReadIni("MinNestVac", "Options") == "")
                    MinNestVac = 1.8;
                else
                    MinNestVac = Convert.ToDouble(_initfile.Value);
                
                // HasRotate is forced true here, and GetSysOffsets then turns it off only when
                // RotaryTable is exactly "False".
                HasRotate = true;
               

                // Order matters here. LdSysDat calls SetMinVacuum, which uses the minimums and
                // SmartNest as set above, before GetSysOffsets re-reads several option keys with
                // its own rules.
                LdSysDat();

                GetSysOffsets();

                GetStopOnVisionError();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message + " at InitialSystem Subroutine");
            }
        }

        /// <summary>
        /// Copies the current lid adjustment into the in-memory schedule and then persists it by
        /// schedule name, storing ThetaOffset as the schedule's LidAdjR. The status string from the
        /// update is discarded.
        /// </summary>
        public void SaveLidAdjustment()
        {
            IWinutil.CurrentSchedule.LidAdjX = LidAdjX;
            IWinutil.CurrentSchedule.LidAdjY = LidAdjY;
            IWinutil.CurrentSchedule.LidAdjR = ThetaOffset;
            _database.UpdateLidAdjustment(IWinutil.CurrentSchedule.ScheduleName, LidAdjX, LidAdjY, ThetaOffset, out string temp);
        }

        /// <summary>
        /// Handles the lid pick and renest options the same way as SaveLidAdjustment: the schedule
        /// object is updated first, then the database record for the same schedule name.
        /// </summary>
        public void SaveLidOptions()
        {
            IWinutil.CurrentSchedule.FixedLidPick = FixedLidPick;
            IWinutil.CurrentSchedule.LidPickOffX = LidPickOffX;
            IWinutil.CurrentSchedule.LidPickOffY = LidPickOffY;
            IWinutil.CurrentSchedule.LidPickOffR = LidPickOffR;
            IWinutil.CurrentSchedule.Renest = Renest;
            IWinutil.CurrentSchedule.RenestOffX = RenestOffX;
            IWinutil.CurrentSchedule.RenestOffY = RenestOffY;
            IWinutil.CurrentSchedule.PickDelay = PickDelay;
            _database.UpdateLidOptions(IWinutil.CurrentSchedule.ScheduleName, 
                FixedLidPick, LidPickOffX, LidPickOffY, LidPickOffR, 
                Renest, RenestOffX, RenestOffY,
                PickDelay,out string temp);
        }

        /// <summary>
        /// Reverse of both save methods. It loads the adjustment and lid options from the in-memory
        /// schedule, not from the database, with LidAdjR going back into ThetaOffset.
        /// </summary>
        public void GetLidOptions()
        {
            LidAdjX = IWinutil.CurrentSchedule.LidAdjX;
            LidAdjY = IWinutil.CurrentSchedule.LidAdjY;
            ThetaOffset = IWinutil.CurrentSchedule.LidAdjR;
            FixedLidPick = IWinutil.CurrentSchedule.FixedLidPick;
            LidPickOffX = IWinutil.CurrentSchedule.LidPickOffX;
            LidPickOffY = IWinutil.CurrentSchedule.LidPickOffY;
            LidPickOffR = IWinutil.CurrentSchedule.LidPickOffR;
            Renest = IWinutil.CurrentSchedule.Renest;
            RenestOffX = IWinutil.CurrentSchedule.RenestOffX;
            RenestOffY = IWinutil.CurrentSchedule.RenestOffY;
            PickDelay = IWinutil.CurrentSchedule.PickDelay;
        }


        /// <summary>
        /// Re-reads the option flags and all table offsets from the ini file and derives the
        /// working limits. When a motion controller is present, it also sends the offsets to it as
        /// counts. Returns true only when the controller branch ran, and false when there is no
        /// controller or an exception was shown. Failed controller writes push error codes onto the
        /// error stack instead of changing the return value.
        /// </summary>
        public  bool GetSysOffsets()
        {
            string SendStr;
            string Response = string.Empty;
            bool tempbool;

            try
            {
                if (_initfile.ReadIni("AuerBoatLoader", "Options") == "True")
                    AuerBoatLdr = true;
                else
                    AuerBoatLdr = false;
                // Unlike InitialSystem, a missing Smartnest key gives false here, and SmartNest is
                // left unchanged when the boat loader is off.
                if (AuerBoatLdr == true)
                {
                    if (_initfile.ReadIni("Smartnest", "Options") == "True")
                        SmartNest = true;
                    else
                        SmartNest = false;
                }

                if (_initfile.ReadIni("Lid_Feeder", "Options") == "False")
                {
                    LidElevMtr = false;
                    BowlFeeder = false;
                }
                else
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
                if ( _initfile.ReadIni("Lid_Centering", "Options") == "True")
                    CenteringDev = true;
                else
                    CenteringDev = false;
                // HasRotate becomes false only for the exact value "False", so a missing key
                // leaves rotation available.
                if ( _initfile.ReadIni("RotaryTable", "Options") == "False")
                    HasRotate = false;
                else
                    HasRotate = true;

                if( _initfile.ReadIni("VacuumChuckEnable", "Options") == "False")
                    VacuumChuckEnable = false;
                else
                    VacuumChuckEnable = true;

                SendStr = _initfile.ReadIni("MultiLidNest", "Options");
                MultiLidNest = false;
                
                if (SendStr == "")
                    _initfile.WriteIni("False", "MultiLidNest", "Options", out string temp1);
                else if (SendStr == "True")
                    MultiLidNest = true;

                // Spark detection and stop-after-pallet are read only when the weld monitor is on;
                // otherwise they keep their previous values.
                if (_initfile.ReadIni("WeldMonitor", "Options") == "True")
                {
                    WeldMonitorOption = true;
                    if (_initfile.ReadIni("SparkDetection", "WeldMonitor") == "True")
                        SparkDetection = true;
                    else
                        SparkDetection = false;

                    if (_initfile.ReadIni("CompletePallet", "WeldMonitor") == "True")
                        StopWhenFinishPallet = true;
                    else
                        StopWhenFinishPallet = false;
                }
                else
                     WeldMonitorOption = false;

                // TableX and TableY have no default, so an empty or non-numeric value throws into
                // the catch and none of the later offsets are set. The table centre is half of
                // each dimension.
                TableX = Convert.ToDouble(_initfile.ReadIni(ivTBLX,isOffsets));
                TableY = Convert.ToDouble(_initfile.ReadIni(ivTBLY, isOffsets));
                TblCtrX = TableX / 2;
                TblCtrY = TableY / 2;
                // Weld offsets are stored as three fixed-width fields: characters 0 to 8, 10 to
                // 18, and 20 to the end, with one separator character between each pair.
                SendStr = _initfile.ReadIni(ivWELDOFF, isOffsets);
                if (SendStr.Length > 0)
                {
                    // Short strings are padded with '0' to 26 characters so that the third
                    // Substring has characters to take. Example: "1.2345678,2.3456789,3.45" is 24
                    // characters long and ends in "3.4500" after padding, giving 1.2345678,
                    // 2.3456789 and 3.45.
                    if (SendStr.Length < 26)
                        while (SendStr.Length < 26)
                            SendStr = SendStr + "0";

                    WeldoffXL = Convert.ToDouble(SendStr.Substring(0, 9));
                    WeldoffY = Convert.ToDouble(SendStr.Substring(10, 9));
                    WeldoffXR = Convert.ToDouble(SendStr.Substring(20, SendStr.Length - 20));
                }
                else
                {
                    // With no entry, all three weld offsets default to 5, which also makes the
                    // default XLMax below 9.875.
                    WeldoffXL = 5;
                    WeldoffY = 5;
                    WeldoffXR = 5;
                }
                // Pick-place and camera offsets use two fields: characters 0 to 8 and 10 to the
                // end. These strings are not padded, so each must be at least 11 characters long
                // to parse.
                SendStr = _initfile.ReadIni(ivOFFPP, isOffsets);
                if (SendStr.Length > 0)
                {
                    XLPPoffX = Convert.ToDouble(SendStr.Substring(0, 9));
                    XLPPoffY = Convert.ToDouble(SendStr.Substring(10,SendStr.Length - 10));
                }
                else
                {
                    XLPPoffX = 5.5;
                    XLPPoffY = 4.0;
                }
                SendStr = _initfile.ReadIni(ivCAMOFF, isOffsets);
                if (SendStr.Length > 0)
                {
                    XLCoffX = Convert.ToDouble(SendStr.Substring(0, 9));
                    XLCoffY = Convert.ToDouble(SendStr.Substring(10, SendStr.Length - 10));
                }
                else
                {
                    XLCoffX = 6.0;
                    XLCoffY = 4.0;
                }

                // Pick2Camera is the absolute distance between the camera and pick-place offsets.
                // With both defaults it is 0.5 in X and 0 in Y.
                Pick2CameraX = Math.Abs(XLCoffX - XLPPoffX);
                Pick2CameraY = Math.Abs(XLCoffY - XLPPoffY);

                SendStr = _initfile.ReadIni(ivFIXPICK, isOffsets);
                // PickPosX keeps its previous value when the key is empty.
                if (SendStr.Length > 0)
                    PickPosX = Convert.ToDouble(SendStr.Substring(0, SendStr.Length));

                // Park uses the same three-field layout as the weld offsets but without padding,
                // so a stored value needs at least 21 characters.
                SendStr = _initfile.ReadIni(ivPARK, isOffsets);
                if (SendStr.Length > 0)
                {
                    ParkXL = Convert.ToDouble(SendStr.Substring(0, 9));
                    ParkY = Convert.ToDouble(SendStr.Substring(10, 9));
                    ParkXR = Convert.ToDouble(SendStr.Substring(20, SendStr.Length - 20));
                }
                else
                {
                    ParkXL = 1;
                    ParkY = 0;
                    ParkXR = 0;
                }
                // Empty limit keys fall back to defaults, some derived from the table and weld
                // offsets. For example, a TableY of 10 gives Ymax 11.2.
                SendStr = _initfile.ReadIni(ivYMAX, isOffsets);
                if (SendStr.Length > 0)
                    Ymax = Convert.ToDouble(SendStr);
                else
                    Ymax = TableY + 1.2;

                SendStr = _initfile.ReadIni(ivYMIN, isOffsets);
                if (SendStr.Length > 0)
                    Ymin = Convert.ToDouble(SendStr);
                else
                    Ymin = -0.3;

                SendStr = _initfile.ReadIni(ivXLMIN, isOffsets);
                if (SendStr.Length > 0)
                    XLMin = Convert.ToDouble(SendStr);
                else
                    XLMin = -0.3;

                SendStr = _initfile.ReadIni(ivXLMAX, isOffsets);
                if (SendStr.Length > 0)
                    XLMax = Convert.ToDouble(SendStr);
                else
                    XLMax = WeldoffXL + WeldoffXR - 0.125;

                SendStr = _initfile.ReadIni(ivXRMIN, isOffsets);
                if (SendStr.Length > 0)
                    XRMin = Convert.ToDouble(SendStr);
                else
                    XRMin = -0.3;

                // The right-side maximum always mirrors the left maximum; it has no key of its
                // own.
                XRMax = XLMax;

                // Offsets become counts relative to the table centre, at 20000 counts per unit as
                // in Count2Units. Example: TableX 10 gives TblCtrX 5, and XLPPoffX 5.5 then gives
                // LPoffX = (5.5 - 5) * 20000 = 10000.
                if (PickArray)
                {
                    LPoffX = (XLPPoffX - TblCtrX) * 20000;
                    LPoffY = (XLPPoffY - TblCtrY) * 20000;
                    LVoffX = (XLCoffX - TblCtrX) * 20000;
                    LVoffY = (XLCoffY - TblCtrY) * 20000;
                }
                else
                {
                    LPoffX = (XLPPoffX - TblCtrX) * 20000;
                    LPoffY = (XLPPoffY - TblCtrY) * 20000;
                    LVoffX = (XLCoffX - TblCtrX) * 20000;
                    LVoffY = (XLCoffY - TblCtrY) * 20000;
                }

                // The weld, pick, park and lid offsets are written only when a controller is
                // present. Each write that returns null adds a code from 400 to 404 to the error
                // stack, and the remaining writes still run.
                if (_dmc.NoMotionCotroller == false)
                {
                    WoffXL = (WeldoffXL - TblCtrX) * 20000;
                    // The right weld offset adds the table centre instead of subtracting it. This
                    // matches ChkPartTrvlLimits, which measures right-side travel as WeldoffXR +
                    // TblCtrX - WXR.
                    WoffXR = (WeldoffXR + TblCtrX) * 20000;
                    WoffY = (WeldoffY - TblCtrY) * 20000;

                    SendStr = "WXL=" + WoffXL + ";WXR=" + WoffXR + ";WY=" + WoffY;

                    // PickPosX is rounded to whole counts with Convert.ToInt32, while the other
                    // values are concatenated with any fractional part they have.
                    SendStr = SendStr + ";PPXL=" + Convert.ToInt32(PickPosX * 20000);
                    if (_dmc.GetDMCApiObject.apiCommand(SendStr ,ref Response) == null)
                        _errStack.Add(402);

                    SendStr = "PKXL=" + Convert.ToDouble(ParkXL * 20000) + ";PKY=" + Convert.ToDouble(ParkY * 20000) + ";PKXR=" + Convert.ToDouble(ParkXR * 20000);
                    if (_dmc.GetDMCApiObject.apiCommand(SendStr, ref Response) == null)
                        _errStack.Add(403);

                    SendStr = "LPX=" + Convert.ToString(LPoffX) +";LPY=" + Convert.ToString(LPoffY);
                    if (_dmc.GetDMCApiObject.apiCommand(SendStr, ref Response) == null)
                        ErrStack.Add(400);
                    SendStr = "LUVX=" + Convert.ToString(LVoffX) +";LUVY=" + Convert.ToString(LVoffY);
                    if (_dmc.GetDMCApiObject.apiCommand(SendStr, ref Response) == null)
                        ErrStack.Add(401);

                    // Wide nest control logic
                    if (WideNest)
                    {
                        if (_dmc.GetDMCApiObject.apiCommand("WNEST=1", ref Response) == null)
                            _errStack.Add(404);
                    }
                    else
                    {
                        if (_dmc.GetDMCApiObject.apiCommand("WNEST=0", ref Response) == null)
                            _errStack.Add(404);
                    }

                    tempbool = true;

                }
                else
                    tempbool = false;

                return tempbool;
            }
            catch( Exception exc)
            {
                MessageBox.Show(exc.Message + " at GetSysOffsets Subroutine");
                return false;
            }
        }

        /// <summary>
        /// Recomputes TravelLimits for every part and returns true if any part is out of reach.
        /// Flag 1 marks pick-place travel, 2 camera travel and 4 weld travel, and the flags combine
        /// by OR. The do-while reads Parts[0] before testing the bound, so the schedule needs at
        /// least one part.
        /// </summary>
        public bool ChkPartTrvlLimits()
        {
            int  I;
            PartPosition PartPos = new PartPosition();
            bool   tempbool = false;
            
            I = 0;
            do
            {
                // Cleared first so that flags from an earlier check do not survive. The pick-place
                // test below can then assign 1 directly, because it runs before any other flag is
                // set.
                IWinutil.CurrentSchedule.Parts[I].TravelLimits = 0;

                GetPartPos(I, ref PartPos);

                if (PPDevOn)
                {
                    // For pick-place and camera, the X upper limit is XLMax plus the size of
                    // XRMin. Example: XLMax 9.875 and XRMin -0.3 allow X up to 10.175.
                    if ((PartPos.X + (XLPPoffX - TblCtrX) < XLMin) || (PartPos.X + (XLPPoffX - TblCtrX) > (XLMax + Math.Abs(XRMin)))) 
                        IWinutil.CurrentSchedule.Parts[I].TravelLimits = 1;
                    if ((PartPos.Y + (XLPPoffY - TblCtrY) < Ymin) || (PartPos.Y + (XLPPoffY - TblCtrY) > Ymax)) 
                            IWinutil.CurrentSchedule.Parts[I].TravelLimits = 1;
                }

                if (VisDevOn)
                {
                    if ((PartPos.X + (XLCoffX - TblCtrX) < XLMin) || (PartPos.X + (XLCoffX - TblCtrX) > (XLMax + Math.Abs(XRMin)))) 
                        IWinutil.CurrentSchedule.Parts[I].TravelLimits |= 2;
                    if ((PartPos.Y + (XLCoffY - TblCtrY) < Ymin) || (PartPos.Y + (XLCoffY - TblCtrY) > Ymax)) 
                            IWinutil.CurrentSchedule.Parts[I].TravelLimits |= 2;
                }
                
                if (WeldDevOn)
                {

                    // Weld X is checked on each side separately: the left edge WXL against XLMin
                    // to XLMax, and the right edge, measured from the right weld offset, against
                    // XRMin to XRMax.
                    if ((PartPos.WXL + (WeldoffXL - TblCtrX) < XLMin) || (PartPos.WXL + (WeldoffXL - TblCtrX) > XLMax)) 
                        IWinutil.CurrentSchedule.Parts[I].TravelLimits |= 4;
                    if ((WeldoffXR + TblCtrX - PartPos.WXR < XRMin) || (WeldoffXR + TblCtrX - PartPos.WXR > XRMax))
                        IWinutil.CurrentSchedule.Parts[I].TravelLimits |= 4;
                    // Both branches of GetPartPos set WYStart and WYEnd, and PartPos is created
                    // once and reused for every part in this loop.
                    if ((PartPos.WYStart + (WeldoffY - TblCtrY) < Ymin) || (PartPos.WYStart + (WeldoffY - TblCtrY) > Ymax))
                        IWinutil.CurrentSchedule.Parts[I].TravelLimits |= 4;
                    if ((PartPos.WYEnd + (WeldoffY - TblCtrY) < Ymin) || (PartPos.WYEnd + (WeldoffY - TblCtrY) > Ymax))
                        IWinutil.CurrentSchedule.Parts[I].TravelLimits |= 4;
                }

                if (IWinutil.CurrentSchedule.Parts[I].TravelLimits != 0) 
                    tempbool = true;
                I = I + 1;
            }
            while (I <= IWinutil.CurrentSchedule.Parts.GetUpperBound(0));

            return tempbool;
        }

        /// <summary>
        /// Fills PartData with the table position of one part from its array offset, row and
        /// column, plus its weld edges when the weld device is on. The method always returns true.
        /// PartData is updated in place, so weld fields not set in a call keep the values from the
        /// previous part.
        /// </summary>
        public bool GetPartPos(int PartPntr, ref PartPosition PartData)
        {
            double PStart, PEnd, PWide, PRad;
          
            double castDist = 0;
            int PArCnt=0, pRow=0, pCol=0;
            bool tempbool=false;

            // castDist pulls both weld edges 0.01 toward the part centre.
            castDist = 0.01;
          
            PArCnt = IWinutil.CurrentSchedule.Parts[PartPntr].ArrayNo;
            pRow = IWinutil.CurrentSchedule.Parts[PartPntr].Row;
            pCol = IWinutil.CurrentSchedule.Parts[PartPntr].Col;

            double tempAS = 0, tempASbY = 0;
            // Array-space offsets are dropped when one array is placed at a time, PACnt - 1 equals
            // the last array index and the schedule has a single array. Otherwise the part's own
            // array offsets apply.
            if (PlaceArrays == 1 && (PACnt - 1) == IWinutil.CurrentSchedule.arrays.GetUpperBound(0) && IWinutil.CurrentSchedule.ArrayCnt == 1) //Place 1 array at a time -> 1 array schedule
            {
                tempAS = 0;
                tempASbY = 0;
            }
            else
            {
                tempAS = IWinutil.CurrentSchedule.arrays[PArCnt].ASoffX;
                tempASbY = IWinutil.CurrentSchedule.arrays[PArCnt].ASoffY;
            }

            // With rotation active and available, rows run along X and columns along Y, and the
            // boat loader variant reverses the sign of every term. Example without rotation:
            // TblCtrX 5, AoffX 2, no array offset, column 3 and XctrDist 0.5 give X = 5 - 2 + 3 *
            // 0.5 = 4.5.
            if (Rot == true && HasRotate == true)
            {
                if (AuerBoatLdr)
                {
                    PartData.X = TblCtrX + AoffY - tempASbY - ( pRow * IWinutil.CurrentSchedule.YctrDist); 
                    PartData.Y = TblCtrY - AoffX + tempAS + (pCol * IWinutil.CurrentSchedule.XctrDist); 
                }
                else
                {
                    PartData.X = TblCtrX - AoffY + tempASbY + (pRow * IWinutil.CurrentSchedule.YctrDist);  // Add arraySpace offset to part position if array space is defined.
                    PartData.Y = TblCtrY + AoffX - tempAS - (pCol * IWinutil.CurrentSchedule.XctrDist); // Add arraySpace offset to part position if array space is defined.
                }
            }
            else
            {
                PartData.X = TblCtrX - AoffX + tempAS + (pCol * IWinutil.CurrentSchedule.XctrDist); // Add arraySpace offset to part position if array space is defined.
                PartData.Y = TblCtrY - AoffY + tempASbY + (pRow * IWinutil.CurrentSchedule.YctrDist);  // Add arraySpace offset to part position if array space is defined.
            }

            if (WeldDevOn)
            {
                // The weld span along Y is the part width: PartXDim when rotated without the boat
                // loader, otherwise PartYDim. Half of the other dimension becomes the radius used
                // for the X edges.
                if ((Rot == true) && (AuerBoatLdr == false))
                {
                    PWide = IWinutil.CurrentSchedule.PartXDim;
                    PRad = IWinutil.CurrentSchedule.PartYDim / 2;
                    PStart = PartData.Y - (PWide / 2);
                    PEnd = PartData.Y + (PWide / 2);
                    PartData.WYStart = PStart;
                    PartData.WYEnd = PEnd;
                }
                else
                {
                    PWide = IWinutil.CurrentSchedule.PartYDim;
                    PRad = IWinutil.CurrentSchedule.PartXDim / 2;
                    PStart = PartData.Y - (PWide / 2);
                    PEnd = PartData.Y + (PWide / 2);
                    PartData.WYStart = PStart;
                    PartData.WYEnd = PEnd;
                }

                // Example: X 4.5 and a PRad of 0.25 give WXL = 4.5 + 0.01 - 0.25 = 4.26 and WXR =
                // 4.5 - 0.01 + 0.25 = 4.74.
                PartData.WXL = (PartData.X + castDist) - PRad;
                PartData.WXR = (PartData.X - castDist) + PRad;
            }
            tempbool = true;

            return tempbool;
        }

        /// <summary>
        /// Resets every part's display and status, rotates the table back if needed, then clears
        /// run flags through ResetAllflag. With fSelectPart false, only the display is set to 0 and
        /// Status is untouched. With fSelectPart true, every part is set to status 1, except in a
        /// chained schedule, where parts with bit 32 set or with status 0 keep their state.
        /// </summary>
        public void ResetAllPartStatus(bool fSelectPart)
        {
            int I = 0;
            string RevFlag = string.Empty;

            do
            {
                if (!fSelectPart)
                {
                    DisplayPartStatus(I, 0);
                }
                else
                {
                    if (_fStartChainSchedule == true)
                    {
                        if ((IWinutil.CurrentSchedule.Parts[I].Status & 32) == 32)
                        {
                            DisplayPartStatus(I, 32);
                            I = I + 1;
                            continue;
                        }

                        if (IWinutil.CurrentSchedule.Parts[I].Status == 0)
                        {
                            DisplayPartStatus(I, 0);
                            I = I + 1;
                            continue;
                        }
                        DisplayPartStatus(I, 1);
                        UpdatePartStatus(I, 1);
                    }
                    else
                    {
                        DisplayPartStatus(I, 1);
                        UpdatePartStatus(I, 1);
                    }

                }
                IWinutil.PACustomControl.SetPartText(I, string.Empty);
                I = I + 1;
            }
            while (I <= IWinutil.CurrentSchedule.Parts.GetUpperBound(0));

            // A rotated table is rotated back, and Rot is cleared, before ResetAllflag runs.
            if (Rot)
            {
                SendDMCCommand("ROTATEX", out RevFlag);
                Rot = false;
            }
            //Init global flag
            ResetAllflag();
        }

        /// <summary>
        /// Resets cycle pointers and flags and marks every weld cycle as not done. WldCycPtr is
        /// zeroed before it indexes WeldCyc, so the axis is reset on cycle 0, and WeldCyc must have
        /// at least one entry.
        /// </summary>
        public void ResetAllflag()
        {
            CurPart = 0;
            WldCycPtr = 0;
            WeldCycle = false;
            CurPartPtr = 0;
            IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldAxis = "X";
            CycCompleted = true;
            Rot = false;
            for (int I = 0; I <= IWinutil.CurrentSchedule.WeldCyc.GetUpperBound(0); ++I)
            {
              IWinutil.CurrentSchedule.WeldCyc[I].WeldStatus = false;
            }
            
        }
        /// <summary>
        /// Writes a part's status unless base-vision finding is active. In a chained schedule, a
        /// part with bit 32 set is frozen and cannot be overwritten, not even back to 0.
        /// </summary>
        public void UpdatePartStatus(int index, int partStatus)        
        {
            if (fFindBaseVision)
                return;

            if (_fStartChainSchedule == true)
            {
                if ((IWinutil.CurrentSchedule.Parts[index].Status & 32) == 32)
                    return;

                IWinutil.CurrentSchedule.Parts[index].Status = partStatus;
            }
            else
                IWinutil.CurrentSchedule.Parts[index].Status = partStatus;
        }
        /// <summary>
        /// Writes the status without the chained-schedule guard. A negative partStatus leaves the
        /// status unchanged, so -1 skips the write.
        /// </summary>
        public void DispPartStatus(int partIndex, int partStatus)
        {
            if (fFindBaseVision) return;

            if (partStatus > -1)
                IWinutil.CurrentSchedule.Parts[partIndex].Status = partStatus;
        }

        /// <summary>
        /// Converts controller counts to units at 20000 counts per unit for X, Y and Z; any other
        /// axis, and a count of 0, both give 0. Example: 30000 counts on Y gives 1.5.
        /// </summary>
        public double Count2Units(AxesId Axis, long count)
        {
            double dCountsPerUnit;
            double result = 0;

            if( count == 0)
                return 0;

            switch( Axis)
            {
                case AxesId.dmcX:
                    dCountsPerUnit = 20000;
                    break;
                case AxesId.dmcY:
                    dCountsPerUnit = 20000;
                    break;
                case AxesId.dmcZ:
                    dCountsPerUnit = 20000;
                    break;
                default:
                    return 0;

            }
            
            // count is converted to double before the division, so the result keeps its fraction.
            result = count / dCountsPerUnit;

            return result;
        }

        /// <summary>
        /// Loads the force tolerance and calibration values. It returns false after loading and
        /// true only when an exception was shown, so false means success here.
        /// </summary>
        public bool LdSysDat()
        {
            string Temp;
            char[] separator = { ',' };

            try
            {
                Temp = _initfile.ReadIni("Force_Tol", "System");
                if (Temp.Length > 0)
                {
                    // Example: "8,True" gives ForceTol 8 and ForceLoop true. ForceLoop looks for
                    // "True" anywhere in the raw string, not only after the comma, and a first
                    // field that is not an integer throws into the catch.
                    string[] strParts = Temp.Split(separator, 2);

                    ForceTol = Convert.ToInt32(strParts[0]);
                    if (Temp.IndexOf("True") > -1)
                        ForceLoop = true;
                    else
                        ForceLoop = false;
                }
                else
                {
                    ForceTol = 8;
                    ForceLoop = true;
                }

                Temp = _initfile.ReadIni("ForcePickCal", "System");
                // Each empty key falls back to its own default. A non-numeric value throws and
                // skips the remaining keys as well as SetMinVacuum.
                FrcPCal = (Temp.Length > 0 ? Convert.ToDouble(Temp) : 0.000943);
                Temp = _initfile.ReadIni("ForcePickBase", "System");
                FrcPBase = (Temp.Length > 0 ? Convert.ToDouble(Temp) : 1.0);
                Temp = _initfile.ReadIni("ForceWeldCal", "System");
                FrcWCal = (Temp.Length > 0 ? Convert.ToDouble(Temp) : 0.000943);
                Temp = _initfile.ReadIni("ForceWeldBase", "System");
                FrcWBase = (Temp.Length > 0 ? Convert.ToDouble(Temp) : 1.0);

                SetMinVacuum();

                return false;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message + " at LdSysDat Subroutine");
                return true;
            }
        }

        /// <summary>
        /// Sends all vacuum minimums in one command, with minimums for devices that are not fitted
        /// sent as 0. Example: MinPickVac 1.8 with no centering device and no SmartNest sends
        /// "MVP=1.8;MVC=0;MVX=0;MVN=0".
        /// </summary>
        public void SetMinVacuum()
        {
            String Response = String.Empty;

            DmcCmd = "MVP=" + MinPickVac.ToString();
            if (CenteringDev == true)
                DmcCmd = DmcCmd + ";MVC=" + MinCtrVac.ToString() + ";MVX=" + MinXferVac.ToString();
            else
                DmcCmd = DmcCmd + ";MVC=0;MVX=0";

            if (SmartNest == true)
                DmcCmd = DmcCmd + ";MVN=" + MinNestVac.ToString();
            else
                DmcCmd = DmcCmd + ";MVN=0";

            // A null reply triggers one resend, and the result of that resend is not checked.
            if (_dmc.GetDMCApiObject.apiCommand(DmcCmd, ref Response) == null)
                _dmc.GetDMCApiObject.apiCommand(DmcCmd, ref Response);
        }


        /// <summary>
        /// Reads analog channels into _analog with one query per channel, removes the reply
        /// terminator and clamps readings below 0.009 to 0. Every path returns false, including
        /// after a controller failure, so the values must be read from _analog.
        /// </summary>
        public bool ReadAnalogs(int StartChan, int EndChan)
        {
            int I, sta;
            string VoltStr = string.Empty;
            string TmpStr = string.Empty;

            try
            {
                // The buffer is created once with 8 entries, so channel numbers must be 0 to 7.
                if (_analog == null) _analog = new double[8];
                if (StartChan == EndChan)
                {
                    I = StartChan;
                    TmpStr = "MG,@AN[" + I.ToString() + "]{F1.3}";

                    if (dmcObject.GetDMCApiObject.apiCommand(TmpStr, ref VoltStr) == null)
                        return false;

                    // The "\r\n:" form is removed first; the RETURN_LINEFEED constant is removed
                    // only when that form is absent.
                    if (VoltStr.IndexOf("\r\n:") > -1) VoltStr = VoltStr.Replace("\r\n:", "");
                    else if (VoltStr.IndexOf(RETURN_LINEFEED) > -1) VoltStr = VoltStr.Replace(RETURN_LINEFEED, "");

                    // In the single-channel path, a reply that does not parse throws to the outer
                    // catch, which shows a message.
                    _analog[I] = double.Parse(VoltStr);

                    if (_analog[I] < 0.009)
                        _analog[I] = 0;
                }
                else
                {
                    // Reversed bounds are swapped; for example, (5, 2) reads channels 2 to 5.
                    if (StartChan > EndChan)
                    {
                        sta = EndChan;
                        EndChan = StartChan;
                    }
                    else
                        sta = StartChan;

                    for (I = sta; I <= EndChan; ++I)
                    {
                        TmpStr = "MG,@AN[" + I.ToString() + "]{F1.3}";
                        // In the range path, the same channel is queried again until its reply
                        // parses, so a bad reply is retried rather than reported. The loop ends
                        // only on a successful parse or a null reply.
                        while (true)
                        {
                            if (dmcObject.GetDMCApiObject.apiCommand(TmpStr, ref VoltStr) == null)
                                return false;

                            if (VoltStr.IndexOf("\r\n:") > -1) VoltStr = VoltStr.Replace("\r\n:", "");
                                else if (VoltStr.IndexOf(RETURN_LINEFEED) > -1) VoltStr = VoltStr.Replace(RETURN_LINEFEED, "");

                            try
                            {
                                _analog[I] = double.Parse(VoltStr);
                                break;
                            }
                            catch
                            {
                                ;
                            }
                        }
                        if (_analog[I] < 0.009)
                            _analog[I] = 0;
                    }
                }
                return false;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message + " at ReadAnalogs Subroutine");
                return false;
            }
        }

        /// <summary>
        /// Menu handler for the I/O menu. Any user whose access level is not Operator gets the
        /// chosen dialog, opened modally, while an operator gets an error box; unmatched menu text
        /// does nothing.
        /// </summary>
        public void IOControlMenuMemberClick(object sender, EventArgs e)
        {
            if (((AccessPrivilege)IWinutil.CurrentUserInfo).AccessLevel != (int)AccessPrivilege.UserLevel.Operator)
            {
                MenuItem SelectedMenu = (MenuItem)sender;
                switch (SelectedMenu.Text)
                {
                    case "IO Status Display":
                        Diagnostic diagnostic = new Diagnostic(this, _dmc, _database, IWinutil.CurrentSchedule);
                        diagnostic.ShowDialog();
                        break;
                    case "Vacuum SetPoint":
                        ForceControl forcecontrol = new ForceControl(this, _dmc, _database, IWinutil.CurrentSchedule);
                        forcecontrol.ShowDialog();
                        break;
                    case "Motion Limit Setting":
                        GetLimits limit = new GetLimits(this, _dmc, _database, IWinutil.CurrentSchedule);
                        limit.ShowDialog();
                        break;

                    case "Force Calibration":
                        _forceCalibration = new ForceCalibration(this, _dmc, _database, IWinutil.CurrentSchedule);
                        _forceCalibration.ShowDialog();
                        break;

                    case "System Configuration":
                        _systemConfig = new SystemConfig(this);
                        _systemConfig.ShowDialog();
                        // After the configuration dialog closes, the options and offsets are
                        // re-read and, when a controller is present, sent to it again.
                        GetSysOffsets();
                        break;
                }
            }
            else
            {
                MessageBox.Show("You cannot access this feature with this access privilege", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

    }

    #endregion Utility
}
