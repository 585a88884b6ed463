/*
 * Holds the shared state of a machine controller: axis counts, I/O and status bit masks, option
 * flags, offsets, and handles to the motion controller, vision manager, ini file and loggers. The
 * one-argument constructor wires everything together. It keeps the parent interface, creates the
 * DMC wrapper and subscribes its response callbacks, and links the place-array control's events to
 * this class. It also opens a buffered data log, archiving the old one when it is large, and reads
 * the electrode usage settings. InitializeControlsImage must run after that constructor, because
 * it works through IWinutil: it sets every button image and tag, starts the motion system, and
 * loads the current schedule if one is selected. Much of the state is public and read or changed
 * by the other parts of this partial class and by the UI through IWinutil.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Threading;
using MELDERIX_INI_AF1250;
using GarsaRix;
using DALDATIX;
using MELDERIX_RS232;
using CalraBex;
using MITATOR;
using ZalveTra;
using Cognex.VisionPro;
using ValleVo;
using Cognex.VisionPro.ImageFile;
using NSpring.Logging;

namespace SelreFen
{
    public partial class WindowUtility
    {
        /// <summary>
        /// Public tuning and tracking state; the Max/Min pairs and the 0/1 suffixes keep separate
        /// values for two sides, each with its own direction and saved-track flag.
        /// </summary>
        public int Debug = 1;
        public bool TrackXYSeperately = false;
        public int WeldCyc0;

        public double
            Max0,
            Min0,
            Max1,
            Min1;

        public bool DirInc0 = true;
        public bool DirInc1 = true;
        public bool UseSavedTrack0 = false;
        public bool UseSavedTrack1 = false;
        public string TrackList = null;
        public bool DecSavedTrack = false;
        public double SavedTrackSide0;
        public double SavedTrackSide1;
        public double LastSavedTrackSide0;
        public double LastSavedTrackSide1;
        public double SavedTrack;
        public ArrayList arrChainScheduleName = null;

        /// <summary>
        /// Private flags guarding initialization and in-progress operations (weld, home, park,
        /// stop); they are set and cleared elsewhere in this partial class.
        /// </summary>
        private bool _fInitializeMotionController = false;
        private bool _fInitializePower = false;
        internal string sVisionScheduleSelection;
        public bool bNeedToHome = true;
        public bool _fStartChainSchedule = false;
        public bool PwrOn = false;
        public bool _fStopCommandClick = false;

        private bool _fNeedToCreatePlaceArrayControl = false;


        /// <summary>
        /// Created as soon as the instance is, even by the parameterless constructor.
        /// </summary>
        private GarsaRix.DatabaseCentre _database = new DatabaseCentre();
        private string _sCompare;

        /// <summary>
        /// 0 (New User)
        /// 1 (User)
        /// 2 (Admin)
        /// 3 (SuperUser)
        /// 4 (Distributor)
        /// </summary>
        public static int _iAccessPreviledge;
        /// <summary>
        /// Static, so one value is shared by every WindowUtility instance rather than kept per
        /// window.
        /// </summary>
        private int SpclVarCount;

        private int _timeout;

        private bool _fWeldInProcess = false;
        private bool _fHomeInProcess = false;
        private bool _fStop = false;
        private bool _fLoopForBoat = false;
        private bool _fParkInProcess = false;
        private bool _fDisableAllControls = false;
        private bool _fTabWasClicked;
        private bool _fBtnVision = false;
        private bool _fBtnPAndP = false;
        private bool _fStopWhenFinishPallet = false;
        private bool _fDoNotShowMessage = false;
        private bool _fNeedScheduleToRun = false;
        private bool _fNeedPlaceArraySchedule = false;
        private bool bUpdateWeldSchedule = true;
        private bool GetScheduleRoutineRunning = false;

        private bool _fResetPickArray = false;

        // Display type in dispense heard
        private bool bLabelType = false;

        private bool fNoPartSelect = true;
        private bool fFindBaseVisionErr = false;
        // Error that cannot communication DMC during checkmode,
        // so need to turn Auto Check to Manual Check
        private bool bFailCommunication = false;

        private bool bWeldOption = false;
        private bool bTackOption = false;
        private bool bTackAndWeldOption = false;
        private bool bStartWeldManual = false;

        private string sScheduleSelection = string.Empty;
        private string sDMCStatus = string.Empty;
        private string _sErrorMessage = string.Empty;
        private Form _FormObject = null;
        private Button btnEmergency = null;
        private Button btnPower = null;
        private Label lblPower = null;
        /// <summary>
        /// Worker thread and controller handle; _dmc is created only in the one-argument
        /// constructor, so an instance built with the parameterless constructor has none.
        /// </summary>
        private Thread _WeldThread = null;
        private DMC _dmc = null;
        private bool bDmcBusy = false;
        private WaitDownloadSchedule _WaitDlg = null;
        private string sMessage = string.Empty;
        private int _iCount = 0;
        private string _firstScheduleNameInChain = string.Empty;
        /// <summary>
        /// Public lock object, so code outside this class can serialize controller access on the
        /// same monitor.
        /// </summary>
        public object dmcLock = new object();
        private bool UserContinueRequired = false;

        // Reply Status
        public const int EXECUTINGPRGM = 128;
        /// <summary>
        /// Each reply status value is a single bit of one byte (128 down to 1), so a status byte
        /// can be tested against several of them at once with bitwise AND.
        /// </summary>
        public const int ISDAISYCHAINADD = 64;
        public const int CONTOURING = 32;
        public const int EXECUTINGERRLIMIT = 16;
        public const int INPUTINTENA = 8;
        public const int EXECUTINGINPUTINT = 4;
        public const int RESRVD = 2;
        public const int ECHOON = 1;

        /// <summary>
        /// Axis resolution in encoder counts per inch; all three axes share the same 20000 counts.
        /// </summary>
        public const double INCHCOUNT = 20000; // Count/inch
        public const double XCntInch = 20000; // XCount/inch
        public const double YCntInch = 20000; // YCount/inch
        public const double ZCntInch = 20000; // ZCount/inch

        /// <summary>
        /// Force limits in the units the force values use; the trailing comments give the
        /// equivalent pounds.
        /// </summary>
        public const int MinForce = 300; //3LBS
        public const int MaxForce = 1500; //15LBS

        public const int MAXPARTINCH = 3;
        /// <summary>
        /// Equals 20000 / 25.4 counts per mm, the per-inch resolution converted by the inch2mm
        /// factor; for example 10 mm gives about 7874 counts.
        /// </summary>
        public const double XCntmm = 787.40157480314960629921259842519685039370078740157489; // XCount/mm
        public const double YCntmm = 787.40157480314960629921259842519685039370078740157489; // YCount/mm
        public const double ZCntmm = 787.40157480314960629921259842519685039370078740157489; // ZCount/mm
        /// <summary>
        /// Equals MAXPARTINCH (3) times 25.4, so the inch and mm limits describe the same maximum
        /// part size.
        /// </summary>
        public const double MAXPARTMM = 76.19999999999999;

        public const double MINPARTINCH = 0.08;
        /// <summary>
        /// Derived from the inch minimum: 0.08 × 25.4 = 2.032 mm, so changing MINPARTINCH moves
        /// this value too.
        /// </summary>
        public const double MINPARTMM = MINPARTINCH * inch2mm;

        public const double THETACNTDEG = 64.66666666666667;
        /// <summary>
        /// Custom numeric formats: '#' drops a leading zero, so 1.5 formats as "1.5000 in" but 0.25
        /// as ".2500 in"; likewise 0.5 in the mm format gives ".500 mm".
        /// </summary>
        public const string UOMFmtInch = "#.0000 in";
        public const string UOMFmtMM = "###.000 mm";

        public string DmcCmd;
        public long rc;


        /// <summary>
        /// Raw controller handle, command text and return code kept as public fields for the rest
        /// of the class.
        /// </summary>
        public long hDmc;
        public RunMode _runMode;
        public int PACnt;

        // I/O section
        public int NumElements;
        /// <summary>
        /// I/O state arrays; their sizes are not set in this constructor, so they stay null until
        /// assigned elsewhere.
        /// </summary>
        public int offptr;
        public int[] _inp;
        public long[] _out;
        public double[] _analog;
        public bool IoChanged;

        public bool StatusChange;

        // I/O bit constants
        public const long obWldArmSol = 0x0001; // Out(0)
        /// <summary>
        /// Each output constant is one bit, with Out(n) equal to 1 &lt;&lt; n; for example Out(7)
        /// is 0x0080.
        /// </summary>
        public const long obPPHdSol = 0x0002; // Out(1), Parts toolbar
        public const int obFillSol = 0x0004; // Out(2)
        public const int obExhSol = 0x0008; // Out(3)
        public const int obPPVacSol = 0x0010; // out(4)
        public const int obThetaStep = 0x0020; // out(5)
        public const int obThetaDir = 0x0040; // out(6)
        public const int obTblRotSol = 0x0080; // out(7)

        /// <summary>
        /// These analog channel codes count up 1 to 6 rather than being single bits; by the
        /// trailing comments, code n stands for channel n - 1, so they cannot be combined with OR.
        /// </summary>
        public const int anSTEMVAC = 0x0001; // Ch(0)
        public const int anFILLPRESS = 0x0002; // Ch(1)
        public const int anNESTVAC = 0x0003; // ch(2)
        public const int anWLDPWR = 0x0004; // ch(3)
        public const int anCTRVAC = 0x0005; // ch(4)
        public const int anXFERVAC = 0x0006; // ch(5)


        /// <summary>
        /// Device enable flags come in pairs: the plain flag and a Manual variant;
        /// InitializeControlsImage sets the three Manual flags to true.
        /// </summary>
        public bool PickArray;
        public bool PickArrayReset;
        public bool ChkMode;
        public bool InitFlag;
        public bool PPDevOn;
        public bool ManualPPDevOn;
        public bool WeldDevOn;
        public bool ManualWeldDevOn;
        public bool VisDevOn;
        public bool ManualVisDevOn;

        /// <summary>
        /// Axis positions in controller counts (see the counts-per-inch constants above).
        /// </summary>
        public long XPosnCnt;
        public long YPosnCnt;
        public long YPosnCurrent;
        public long ZPosnCnt;
        public long WPosnCnt;
        public int MError;
        public bool SysHome;
        public bool WSeqDone;
        public bool WActive;
        public bool JogActive;
        public const int WELDCOUNT = 0x2;

        public const string XAXIS = "X";
        public const string YAXIS = "Y";

        private bool _runFlag;

        public bool ErrFlag;

        public bool fSystemJustStart;
        public bool fGetNewBoat;
        public double SysAirPress;
        public bool EmgStop;
        public bool CycOvr;
        public bool PPCycle;
        public bool WeldCycle;
        public bool CycCompleted;
        public bool ThetaOff;

        // From BitConfiguration tab, User define
        public const int NOPICK = 0x0001;
        /// <summary>
        /// Sixteen option bits from 0x0001 to 0x8000, each a distinct bit, so a schedule's option
        /// word fits in 16 bits and options combine with OR.
        /// </summary>
        public const int NOWELD = 0x0002;
        public const int NOVISION = 0x0004;
        public const int PROTECTED = 0x0008;
        public const int PCOOL = 0x0010;
        public const int LIDMAGAZINE = 0x0020;
        public const int NOTHETA = 0x0040;
        public const int TACKANDWELD = 0x0080;
        public const int TACKONLYWELDELECT = 0x0100;
        public const int LIFTWELDARMS = 0x0200;
        public const int WELDTACKLIFTWELDARMS = 0x0400;
        public const int TACKROLL = 0x0800;
        public const int SPCLDMCOPT = 0x1000;
        public const int BATCH_PROCESS = 0x2000;
        public const int FOUR_PASS = 0x4000;
        public const int TACKONLYTACKELECT = 0x8000;

        public const int LATCHSTATUS = 1;
        /// <summary>
        /// Axis status bits; each is one bit, so an axis status word can carry several at once (for
        /// example in motion and at the forward limit).
        /// </summary>
        public const int HOMELIMIT = 0x0002;
        public const int REVLIMIT = 0x0004;
        public const int FWDLIMIT = 0x0008;
        public const int MTROFF = 0x0020;
        public const int FOLLOWINGERR = 0x0040;
        public const int INMOTION = 0x0080;

        public const int ibEmgStop = 0x0001;
        /// <summary>
        /// The three input groups each restart at 0x0001, so the same value means a different
        /// signal depending on which input word it is tested against; for example 0x0001 is the
        /// emergency stop in this group but magazine at clamp in the next.
        /// </summary>
        public const int ibBoatDn = 0x0002;
        public const int ibLidLift = 0x0004;
        public const int ibTblAtXfer = 0x0008;
        public const int ibTblAtZero = 0x0010;
        public const int ibPPHdNotDn = 0x0020;
        public const int ibTblAt90 = 0x0040;
        public const int ibLidProx = 0x0080;

        public const int ibMagAtClamp = 0x0001;
        public const int ibMagAtUnClamp = 0x0002;
        public const int ibMagAtStore = 0x0004;
        public const int ibPickVacSw = 0x0008;
        public const int ibCtrVacSw = 0x0010;
        public const int ibLidXfrVacSw = 0x0020;
        public const int ibPPInhibit = 0x0040;
        public const int ibLidXfrOut = 0x0040;
        public const int ibLidXfrIn = 0x0080;

        public const int ibBoatOnTbl = 0x0001;
        public const int ibBoatAtXfrIn = 0x0002;
        public const int ibBoatAtXfrOut = 0x0004;
        public const int ibBoatGrabOut = 0x0008;
        public const int ibBoatGrabIn = 0x0010;
        public const int ibBoatRdyXfr = 0x0020;
        public const int ibMagLoaded = 0x0040;

        /// <summary>
        /// Key strings for named offset and limit values; the text is the lookup name, so renaming
        /// one changes which stored value is read.
        /// </summary>
        public const string isOffsets = "Offsets";
        public const string ivWELDOFF = "WeldOffset";
        public const string ivTBLX = "TableX";
        public const string ivTBLY = "TableY";
        public const string ivOFFPP = "P&POffset";
        public const string ivCAMOFF = "CameraOffset";
        public const string ivPARK = "Park";
        public const string ivYMAX = "YMax";
        public const string ivYMIN = "YMin";
        public const string ivXLMIN = "XLMin";
        public const string ivXRMIN = "XRMin";
        public const string ivXLMAX = "XLMax";
        public const string ivXRMAX = "XRMax";
        public const string ivLidAdjX = "LidAdjX";
        public const string ivLidAdjY = "LidAdjY";
        public const string ivThetaOffset = "ThetaOffset";
        public const string ivUseLidVision = "UseLidVision";
        public const string ivLidPickOffX = "LidPickOffX";
        public const string ivLidPickOffY = "LidPickOffY";
        public const string ivLidPickOffR = "LidPickOffR";
        public const string ivUseLidRenest = "UseLidRenest";
        public const string ivLidRenestX = "LidRenestX";
        public const string ivLidRenestY = "LidRenestY";
        public const string ivFIXPICK = "FixedPickPos";
        public const string ivEDTAB = "LASTTAB";

        public System.Collections.ArrayList _errStack;
        // control security variable
        public bool LidElevMtr;
        public bool BowlFeeder;
        public bool CenteringDev;
        public bool WeldMonitorOption;
        public bool VacuumChuckEnable;
        public bool _fSparkDetection = false;
        // Minimum Chuck Vacuum valuses
        public double MinPickVac;
        public double MinCtrVac;
        public double MinXferVac;
        /// <summary>
        /// Static flags and batch start time, shared across all instances.
        /// </summary>
        public static bool WideNest;
        public static bool BatchReportEnable;
        public static bool BatchReportStarted;
        public static DateTime _BatchReportStartTime;

        public bool MultiLidNest;

        public bool fStartWeldSeqInCheckMode;
        public const string sCRLFCRLF = "\r\n\r\n";

        // Force Sensor
        public int ForceTol;
        public bool ForceLoop;
        public double FrcPCal;
        public double FrcPBase;
        public double FrcWCal;
        public double FrcWBase;
        // End Force Sensor

        // Auer Boat Loader
        public bool AuerBoatLdr;
        public bool BoatLoaded;
        public bool MAGATSTORE;
        public bool MagOnLoader;
        public bool LoaderAuto;
        public bool LoaderHaltErr;
        public bool XferPosn;
        public bool ABLdrIoChngd;
        // End Auer Boat Loader

        // Mag Elevator
        public bool MagElevHome;
        // End Mag Elevator

        // SmartNest
        public bool SmartNest;

        public bool BoatDown;
        // conversion factor in/mm
        public const double mm2inch = 0.03937007874015748;
        public const double inch2mm = 25.40;
        public const string inchFmt = "#.0000 in.";
        public const string mmFmt = "###.000 mm";

        public const double PI = 3.14159265358979;
        public double MinNestVac;
        // Part error bit
        public const int NOTSELECTED = 0x00000000; // Not selected in part array
        /// <summary>
        /// Part status flags; NOTSELECTED is zero, meaning no bit is set, so it must be tested by
        /// equality rather than by AND.
        /// </summary>
        public const int PARTSELECTED = 0x00000001; // Selected
        public const int PPINPROC = 0x00000002;
        public const int PPDONE = 0x00000004;
        public const int WELDPASS = 0x00000008;
        public const int WELDDONE = 0x00000010;
        public const int PARTERROR = 0x00000020;
        public const int PARTDONE = 0x00000040;
        public const int WLDINPROC = 0x00000080;
        public const int SPARK = 0x00000100;
        public const int POSLOCK = 0x00000200; // Used when boat is on conveyer
        public const int PARTDONECNTR = 0x00000400;
        public bool HFSupply;
        public Array PickArrayEmpty;

        public int ResponseLength;
        public int RBKSGN;
        public string CmdResponse;
        public string DMCErrTxt;

        // Position offset
        public double Xpos;
        public double Ypos;
        // Fix Position
        public double PicXpos;
        public double PicYpos;
        public double TableX;
        public double TableY;
        public double TblCtrX;
        public double TblCtrY;
        public double ParkXL;
        public double ParkY;
        public double ParkXR;
        public double XLPPoffX;
        public double XLPPoffY;
        public double XLCoffX;
        public double XLCoffY;
        public double WeldoffXL;
        public double WeldoffY;
        public double WeldoffXR;

        public double PickPosX;
        public double XLPosn, YPosn, XRPosn;
        public double LPoffX, LPoffY;
        public double LVoffX, LVoffY;
        public double WoffXL, WoffXR, WoffY;
        public double LPKoffX;
        public double LPKoffY;
        public string[] OffsetMatrix;
        public double AoffX, AoffY;

        public int XStatus;
        public int YStatus;
        public int ZStatus;
        public int WStatus;

        public bool DMCComOk;

        public bool Rot;
        public bool HasRotate;
        public bool AnalogVacSense;

        public string AdditionalResponse;
        public string Response;
        public int CurPickArray;
        public int PlaceArrays;
        public int placeArraySize;

        // Part historgram
        public int[] Part0;
        public int[] Part90;
        public int CurPart;
        public int CurPartPtr;
        public int SelectedPartCount;
        // Used for odd time weld only
        public bool LiftWldArms;
        public int WldCycPtr;
        public string ReqStart;
        public bool bStop;
        public double TimeSt;
        public double Etime;
        public bool fAdvanceNextLid = false;

        /// <summary>
        /// Parent interface through which every UI control is reached; it is null after the
        /// parameterless constructor.
        /// </summary>
        public IWindowUtility IWinutil = null;

        public bool fInitiatePickPlace = false;
        public bool fChangeStatus = false;

        public bool _fParkOnly = false;
        // Window Status
        public string sStatus;
        // Window ErrorMessage
        public string sErrMessage;

        public long PPCount = 0;

        public double LidAdjX = 0.000;
        public double LidAdjY = 0.000;
        public double ThetaOffset = 0.000;

        public bool VisErr;
        public bool VisSkip;
        public bool ErrHaltCycComplete = false;
        public bool ErrHaltImmediate = false;
        public VisionManager VisionMgr = null;
        public VisionScheduleEdit _visionScheduleEdit = null;
        public WeldMonitorErrorMessage _WldMessage = null;

        public double Ymin;
        public double Ymax;
        public double XLMin;
        public double XRMin;
        public double XLMax;
        public double XRMax;

        public double SysRunTime;

        public bool bElectrodeCountEnable = false;
        public long iTotalPartsCnt = 0;
        public long iWldCount = 0;
        public long iElectrodeUsageMax = 0;
        public bool fClearSelect;
        public bool fLoadLidMag = false;

        public Ini _initfile = null;

        public string DispMsg;
        public bool fOpenMotionController;
        public string DmcFile;
        public string SpclDmcFile;
        public string CurDmcFile;

        public bool JogButInhibit;
        public bool JogCont;
        public bool XRJog;
        public bool XAllJog;
        public double JogIncX;
        public double JogIncY;
        public double ThetaJogInc;
        public double PosnOffXL;
        public double PosnOffY;
        public double PosnOffXR;
        public bool KeyJogFlag;

        public bool fFindBase;
        public bool fFindLid;
        public bool fFoundBase;
        public bool _fLidVisionError = false;
        public bool fByPassVision;

        /// <summary>
        /// Private helpers created lazily elsewhere; the constructor sets _forceCalibration to
        /// null.
        /// </summary>
        private SpclVariables[] _wshedSpc = null;
        private ForceCalibration _forceCalibration = null;
        private SystemConfig _systemConfig = null;

        public bool fVacuumError;
        public bool fIncTrackCount;
        public bool fIncTrackCountX;
        public bool fIncTrackCountY;
        public bool fResetTrackCountX;
        public bool fResetTrackCountY;
        public bool fFindLidBaseCommand;
        public bool fFindLidCommand;
        public bool fFindBaseCommand;
        public bool fFindBaseVision;
        public bool fEnterVision;
        public bool fExitVision;
        public bool fWaitMove;
        public int iLastPartIndex;
        public int iLastPaRow;
        public int iLastPaCol;
        public static bool fLidFound;

        public bool FixedLidPick;
        public double LidPickOffX;
        public double LidPickOffY;
        public double LidPickOffR;
        public bool Renest;
        public double RenestOffX;
        public double RenestOffY;

        public int PickDelay;
        public double Pick2CameraX;
        public double Pick2CameraY;
        public bool fLargePart;
        // Log Data
        public LogData _log;

        public bool StopOnVisionError;
        public bool SaveImages;
        /// <summary>
        /// Unit-of-measure switch and the forward and reverse conversion factors that go with it.
        /// </summary>
        public bool UOM;
        public double fconv, rconv;

        // Data Log file
        private Logger _logger = null;
        /// <summary>
        /// Path of the data log file, set by the constructor to Log\AF1250.LOG under the
        /// application start folder.
        /// </summary>
        string dataLogDirPath;
        DateTime _weldStartTime;
        private const string RETURN_LINEFEED = "\r\n";
        private const string LINEFEED = "\n";

        // HF25 Pulse Graph Communication Port
        private const string SCHEDULE_NO = "#01 ";
        /// <summary>
        /// Counter and limit for missed commands on the HF25 port.
        /// </summary>
        private int HF25MissedCommands;
        private const int MAXIMUM_HF25_MISSED_CMDS = 2;

        private Logger _commLogger = null;
        private int _lineCounter = 0;
        /// <summary>
        /// Line limit for the communication log, paired with _lineCounter.
        /// </summary>
        private int _MAX_LINE = 10000;
        private string _commLogPath = string.Empty;
        private Thread _ArchiveThread = null;
        private string _lastCommLogFile = string.Empty;
        private RS232COMM _rs232Comm = null;
        private bool _commportWasInitialized = false;
        private string _HF25Response = string.Empty;

        /// <summary>
        /// Setting RunFlag also enables or disables the jog button, so the button is usable only
        /// while not running; the setter needs IWinutil to be assigned, or it throws
        /// NullReferenceException.
        /// </summary>
        public bool RunFlag
        {
            get { return _runFlag; }
            set
            {
                _runFlag = value;
                IWinutil.BtnJog.Enabled = !value;
            }
        }

        /// <summary>
        /// Leaves IWinutil, _dmc and the loggers unset; members that reach UI controls through
        /// IWinutil cannot be used on such an instance.
        /// </summary>
        public WindowUtility()
        {
        }

        public WindowUtility(IWindowUtility Iparent)
        {
            // On a new instance IWinutil is always null here, so the parent is always stored.
            if (IWinutil == null)
                IWinutil = Iparent;

            // The vision manager receives this instance, so it can reach the shared state.
            VisionMgr = new VisionManager(this);
            fInitiatePickPlace = false;
            _fParkOnly = false;
            _initfile = new Ini(Application.StartupPath);

            // Always true in the constructor, so a new DMC is created and its callbacks are
            // subscribed exactly once per instance.
            if (_dmc == null)
            {
                _dmc = new DMC();
                if (_dmc.isSimulated)
                    MessageBox.Show("Warning: System Controller is simulated. All motion commands will not function.");

                // The first three callbacks go to methods of this class; the rest go to static
                // JogUtility methods, so status, position and analog replies update the jog
                // display directly.
                _dmc._delrespondedMessage += new DMC.__delRespondedMessage(UpdateRespondedMessageFromMotionController);
                _dmc._delupdateParkPosition += new DMC.__delUpdateParkPosition(UpdateParkPostion);
                _dmc._delrespondedOffsetMessage += new DMC.__delRespondedOffsetMessage(UpdateOffsetAxes);
                _dmc._delIOStatus += new DMC.__delRespondedIOStatus(JogUtility.ShowIOStatus);
                _dmc._delAxesPosition += new DMC.__delResponseAxesPosition(JogUtility.GetAxesPosition);
                _dmc._delAxesStatus += new DMC.__delResponseAxesStatus(JogUtility.GetAxesStatus);
                _dmc._delCalibrateStatus += new DMC.__delResponseCalibrateInfoStatus(JogUtility.GetCalibrateInfoStatus);
                _dmc._delAnalogStatus += new DMC.__delResponseAnalogStatus(JogUtility.GetAnalogStatus);
            }

            // Subscribes to the place-array control's events, so part-status changes and resets
            // made in that control update this class's state; PACustomControl must already exist
            // on the parent.
            IWinutil.PACustomControl._delUpdatePartStatus += new PlaceArrayCustomControl.__delUpdatePartStatus(UpdatePartStatus);
            IWinutil.PACustomControl._delResetAllPartStatus += new PlaceArrayCustomControl.__delResetAllPartStatus(ResetAllPartStatus);
            IWinutil.PACustomControl._delResetAllFlag += new PlaceArrayCustomControl.__delResetAllFlag(ResetAllflag);

            // InitializeMotionController is assigned through a property here;
            // InitializeControlsImage sets it again after trying to start the motion system.
            fOpenMotionController = false;
            InitializeMotionController = false;
            _fTabWasClicked = true;
            _forceCalibration = null;
            fByPassVision = true;
            sErrMessage = string.Empty;
            // Both track counters start flagged for reset.
            fResetTrackCountX = true;
            fResetTrackCountY = true;
            _log = new LogData();
            StopOnVisionError = false;

            // Data log file, archived when it grows too large
            string logDir = Application.StartupPath + "\\Log";
            // Creates the log folder on first run, so the file logger below has a folder to write
            // to.
            if (!Directory.Exists(logDir))
                Directory.CreateDirectory(logDir);

            dataLogDirPath = logDir + "\\AF1250.LOG";
            if (File.Exists(dataLogDirPath))
            {
                FileInfo logInfo = new FileInfo(dataLogDirPath);
                // Archives the log once it passes 512000 bytes: the file is copied to a
                // timestamped name in the same folder, then deleted, so the logger starts a new
                // file. Copy is called with overwrite false, so an archive name that already
                // exists makes it throw.
                if (logInfo.Length > 512000)
                {
                    string archivePath = logDir + "\\AF1250-" + string.Format("{0:d-M-yyyy HH-mm-ss}", DateTime.Now) + ".LOG";
                    File.Copy(dataLogDirPath, archivePath, false);
                    logInfo.Delete();
                }
            }

            if (_logger == null)
            {
                // Only the message text is written ("{msg}" format); with buffering on, up to 1000
                // entries are held in memory before they are written to the file.
                _logger = Logger.CreateFileLogger(dataLogDirPath, "{msg}");
                _logger.IsBufferingEnabled = true;
                _logger.BufferSize = 1000;
                _logger.Open();
            }

            fExitVision = false;
            fEnterVision = false;
            iLastPartIndex = 0;
            // fLidFound is static, so this resets it for every instance, not just this one.
            fLidFound = false;

            // Electrode counting is on only when the ini value is the exact string "True"; any
            // other value, including "true", leaves it off.
            if (_initfile.ReadIni("ElectrodeCountEnable", "ElectrodeUsage") == "True")
            {
                bElectrodeCountEnable = true;
                // The electrode usage label, count box and reset button are shown through the
                // UIThread helper, rather than by setting the controls directly.
                IWinutil.LabelElectrodeUsage.UIThread(() => IWinutil.LabelElectrodeUsage.Visible = true);
                IWinutil.TextboxtWeldCount.UIThread(() => IWinutil.TextboxtWeldCount.Visible = true);
                IWinutil.ButtonWeldCountReset.UIThread(() => IWinutil.ButtonWeldCountReset.Visible = true);

                try
                {
                    // Parsed with ToInt32 although the field is long, so a value outside the int
                    // range throws OverflowException and falls back to the default, as a
                    // non-numeric value does.
                    iTotalPartsCnt = Convert.ToInt32(_initfile.ReadIni("ElectrodeUsageCount", "ElectrodeUsage"));
                }
                catch
                {
                    int defaultCount = 0;
                    MessageBox.Show("Invalid Setting for ElectrodeUsageCount in AFLOW.ini. Default = " + defaultCount.ToString());
                    iTotalPartsCnt = defaultCount;
                }

                try
                {
                    // Same fallback pattern: a bad value shows a message and uses 1000.
                    iElectrodeUsageMax = Convert.ToInt32(_initfile.ReadIni("ElectrodeUsageMax", "ElectrodeUsage"));
                }
                catch
                {
                    int defaultMax = 1000;
                    MessageBox.Show("Invalid Setting for ElectrodeUsageMax in AFLOW.ini. Default = " + defaultMax.ToString());
                    iElectrodeUsageMax = defaultMax;
                }

                // Shows the remaining electrode uses, max minus used: with max 1000 and used 250,
                // the box shows "750"; a used count above max gives a negative number.
                IWinutil.TextboxtWeldCount.UIThread(() => IWinutil.TextboxtWeldCount.Text = string.Format("{0}", iElectrodeUsageMax - iTotalPartsCnt));
            }
            else
            {
                bElectrodeCountEnable = false;
            }
        }

        public void SetFormObject(object frmObject)
        {
            // Casts directly, so an argument that is not a Form throws InvalidCastException.
            _FormObject = (Form)frmObject;
        }

        public void InitializeControlsImage()
        {
            // Images are loaded from embedded resources named relative to this type's namespace; a
            // missing resource name makes the Bitmap constructor throw.
            IWinutil.PanelParent.BackgroundImage = new Bitmap(GetType(), "Resource.BackGroundParent.jpg");
            IWinutil.PanelStopWeld.BackgroundImage = new Bitmap(GetType(), "Resource.BackGroundHome.jpg");
            IWinutil.PanelPickPlaceAndVision.BackgroundImage = new Bitmap(GetType(), "Resource.BackGroundHome.jpg");

            IWinutil.BtnWeld.Image = new Bitmap(GetType(), "Resource.NoWeld.jpg");
            // Each button's Tag is reset to 0 with its initial image.
            IWinutil.BtnWeld.Tag = 0;
            IWinutil.BtnStop.Image = new Bitmap(GetType(), "Resource.StopUp.jpg");
            IWinutil.BtnStop.Tag = 0;

            IWinutil.PanelJog.Visible = true;
            IWinutil.PanelJog.BackgroundImage = new Bitmap(GetType(), "Resource.BackGroundFrame.jpg");
            IWinutil.BtnJog.Image = new Bitmap(GetType(), "Resource.JogUp.jpg");
            // CurrentUserInfo must be an AccessPrivilege, or the cast throws; access level 1 (User
            // in the level list above) hides the jog button.
            if (((AccessPrivilege)IWinutil.CurrentUserInfo).AccessLevel.Equals(1))
            {
                IWinutil.BtnJog.Visible = false;
            }
            else
            {
                IWinutil.BtnJog.Image = new Bitmap(GetType(), "Resource.JogUp.jpg");
                IWinutil.BtnJog.Tag = 0;
                IWinutil.BtnJog.Visible = true;
            }

            IWinutil.BtnClose.Image = new Bitmap(GetType(), "Resource.Close.jpg");
            IWinutil.BtnClose.Tag = 0;

            IWinutil.PanelHomePark.BackgroundImage = new Bitmap(GetType(), "Resource.BackGroundHome.jpg");
            IWinutil.BtnPark.Image = new Bitmap(GetType(), "Resource.ParkUp.jpg");
            IWinutil.BtnPark.Tag = 0;
            IWinutil.BtnHome.Image = new Bitmap(GetType(), "Resource.HomeUp.jpg");
            IWinutil.BtnHome.Tag = 0;

            IWinutil.PanelSchedule.BackgroundImage = new Bitmap(GetType(), "Resource.BackGroundFrame.jpg");
            IWinutil.BtnSchedule.Image = new Bitmap(GetType(), "Resource.ScheduleUp.jpg");
            IWinutil.BtnSchedule.Tag = 0;

            // Same access rule hides the check button for level 1.
            if (((AccessPrivilege)IWinutil.CurrentUserInfo).AccessLevel.Equals(1))
            {
                IWinutil.BtnCheck.Visible = false;
            }
            else
            {
                IWinutil.BtnCheck.Image = new Bitmap(GetType(), "Resource.NoCheck.jpg");
                IWinutil.BtnCheck.Tag = 0;
                IWinutil.BtnCheck.Visible = true;
            }

            IWinutil.BtnPower.Image = new Bitmap(GetType(), "Resource.OffSwitch.jpg");
            IWinutil.BtnPower.Tag = 0;

            IWinutil.BtnPickAndPlace.Image = new Bitmap(GetType(), "Resource.NoPickAndPlace.jpg");
            IWinutil.BtnPickAndPlace.Tag = 0;
            IWinutil.BtnPickAndPlace.Visible = true;

            IWinutil.BtnVision.Image = new Bitmap(GetType(), "Resource.NoVision.jpg");
            IWinutil.BtnVision.Tag = 0;
            IWinutil.BtnVision.Visible = true;

            // All three manual device flags start on before the motion system is started.
            ManualWeldDevOn = true;
            ManualPPDevOn = true;
            ManualVisDevOn = true;

            // If the motion system fails to start, the power button and label are forced to the
            // off state, PwrOn is cleared, and the no-weld-power checkbox is disabled. The
            // button's previous image is disposed first, because the image assigned a few lines
            // above would otherwise be replaced without being released.
            if (!InitializeMotionControlSystem())
            {
                InitializeMotionController = false;
                if (IWinutil.BtnPower.Image != null)
                    IWinutil.BtnPower.Image.Dispose();
                IWinutil.BtnPower.Image = new Bitmap(GetType(), "Resource.OffSwitch.jpg");
                IWinutil.BtnPower.Tag = 0;
                IWinutil.LabelPower.Text = "POWER OFF";
                IWinutil.LabelPower.ForeColor = Color.Red;
                PwrOn = false;
                IWinutil.CkbNoWeldPower.Enabled = false;
            }
            else
            {
                // Starting succeeded: system initialization runs before the status is sent and the
                // inputs are read. Run, home, weld-sequence and check-mode flags are cleared, and
                // the mode is set to AUTO. RunFlag = false also enables the jog button.
                ErrorMessage = string.Empty;
                InitializeMotionController = true;
                InitialSystem();
                SendDmcStatus();
                RunFlag = false;
                SysHome = false;
                WSeqDone = false;
                ChkMode = false;
                CycCompleted = true;
                RunModed = RunMode.AUTO;
                GetInputStatus();
            }

            // A schedule is loaded only when one is selected with a non-empty name; loading it
            // brings in the system offsets, tack/weld options, a track reset and lid options, in
            // that order.
            if (IWinutil.CurrentSchedule != null && IWinutil.CurrentSchedule.ScheduleName.Length > 0)
            {
                GetSchedule(IWinutil.CurrentSchedule.ScheduleName, false);
                GetSysOffsets();
                UpdateTackAndWeldOptionOnMainForm();
                ResetTrack();
                GetLidOptions();
            }
            else
            {
                // With no schedule selected, only the tack/weld option display on the main form is
                // refreshed.
                UpdateTackAndWeldOptionOnMainForm();
            }
        }
    }
}
