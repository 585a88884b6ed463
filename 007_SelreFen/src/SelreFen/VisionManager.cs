/*
 * Finds a rectangular lid through camera 1 and a base through camera 2, using VisionPro caliper
 * line-finders or pattern-match tools, and turns the found edges or poses into a centre offset,
 * rotation and size. When a part does not fit one view, it also moves an XY stage between two
 * corner views by sending relative-move strings to a motion controller. Calibration and
 * preferences are kept in an INI file, schedules in the owner's database, and the tool group as
 * Data\VisTools.vpp, which is zipped per schedule under Data\VisionData. Callers first run
 * RestoreVisSch or SetupVisSch to get VisSch and VisTools, which ComputeVisSch configures from
 * calibration; then PickVision, PlaceVision or VerifyPlaceVision fill LidPos and BasePos for
 * ShowResultsDisplay to draw. The retry shifts, LineA, LineB and CalImage are shared fields that
 * every measurement overwrites, and most bool methods return true for failure.
 */
using System;
using System.IO;
using System.Drawing;
using Cognex.VisionPro;
using Cognex.VisionPro.Caliper;
using Cognex.VisionPro.PMAlign;
using Cognex.VisionPro.CalibFix;
using GarsaRix;
using MELDERIX_INI_AF1250;
using Ionic.Zip;
using System.Windows.Forms;


namespace SelreFen
{
    /// <summary>
    /// One instance holds the calibration, preferences, active schedule, tool wrapper, display
    /// graphics and the last lid and base results. Nearly every method reads or writes these fields
    /// instead of passing values along, so methods depend on which ones ran before them.
    /// </summary>
    public class VisionManager
    {
        #region fields

        /// <summary>
        /// Constants starting with "is" name INI sections, and the "iv" constants after each one
        /// name keys in that section, as passed to ReadIni(key, section) and WriteIni(value, key,
        /// section). ReadVisCalabration reads this first section, and no method in this class
        /// writes it.
        /// </summary>
        public const string isVisSU = "VisSetup";
        public const string ivOp = "Operator";
        public const string ivCamOrient = "CamOrient";
        public const string ivCoordHand = "CoordHand";
        public const string ivFixCal = "FixCal";
        public const string ivFixCalX = "FixCalX";
        public const string ivFixCalY = "FixCalY";
        public const string ivFixCalVpp = "FixCalVpp";
        public const string ivCalibX = "CalibX";
        public const string ivCalibY = "CalibY";
        public const string ivCalCFX = "CalCFX";
        public const string ivCalCFY = "CalCFY";
        public const string ivCalCFR = "CalCFR";
        public const string ivCalType = "CalibType";

        /// <summary>
        /// Keys under the calibration section are written together by SavCurVisSetup and read back
        /// by ReadVisCalabration. ShowResultsDisplay also rereads the Aspect key on each
        /// pattern-match draw.
        /// </summary>
        public const string isVisCal = "VisCalibration";
        public const string ivScaling = "Scale";
        public const string ivRot = "Rot";
        public const string ivSkew = "Skew";
        public const string ivXCtr = "XCtr";
        public const string ivYCtr = "YCtr";
        public const string ivImgHieght = "ImgHieght";
        public const string ivImgWidth = "ImgWidth";
        public const string ivOrigX = "OrigX";
        public const string ivOrigY = "OrigY";
        public const string ivOrigRot = "OrigRot";
        public const string ivCalMP0 = "CalMP0";
        public const string ivCalMP1 = "CalMP1";
        public const string ivCalMP2 = "CalMP2";
        public const string ivCalPnt0 = "CalPnt0";
        public const string ivCalPnt1 = "CalPnt1";
        public const string ivCalPnt2 = "CalPnt2";
        public const string ivAspect = "Aspect";
        public const string ivCalDate = "Date";
        public const string ivXFov = "XFov";
        public const string ivYFov = "YFov";

        /// <summary>
        /// Keys under the preferences section are written by SavVisPref and read by ReadVisPref,
        /// which puts in a default when a key is empty. The constructor reads the UOM key from the
        /// "System" section, not this one.
        /// </summary>
        public const string isVisPref = "VisPreferences";
        public const string ivImgFilPct = "ImageFillPcnt";
        public const string ivCaliperProj = "CaliperProj";
        public const string ivPartTol = "PartTol";
        public const string ivRotTol = "RotTol";
        public const string ivEdgeAngTol = "EdgeAngTol";
        public const string ivSealRingSizeX = "SealRingSizeX";
        public const string ivSealRingSizeY = "SealRingSizeY";
        public const string ivNestTol = "NestTol";
        public const string ivReveal = "SealRingReveal";
        public const string ivLidHOff = "LidHOff";
        public const string ivLidPlaMax = "LidPlaMax";
        public const string ivUOM = "UOM";

        public const string isVisFloat = "VisionFloatPosn";
        public const string ivtop = "Top";
        public const string ivLeft = "Left";
        public const string ivHeight = "Height";
        public const string ivWidth = "Width";

        public LineFindResult lineResult;
        public CornerIntesect cornerIntersect;
        public EdgeFindTool edgeFindTool;
        /// <summary>
        /// The active schedule. RestoreVisSch replaces it with the stored database record,
        /// SetupVisSch fills it from preferences, and ComputeVisSch and CheckVisSch update it in
        /// place.
        /// </summary>
        public GarsaRix.VisionSchedule VisSch;
        public ImgAcq imgAcq;
        /// <summary>
        /// Holds the acquisition, N-point calibration, caliper line-finder and pattern-match tools.
        /// It stays null until SetupVisSch or RestoreVisSch creates it, and most measuring methods
        /// use it without a null check.
        /// </summary>
        public VisionToolWrapper VisTools;
        /// <summary>
        /// Calibration geometry in use: pixel centre of the calibrated origin, scale, rotation,
        /// skew, aspect, field of view and the three point pairs. ReadVisCalabration loads it from
        /// INI and SavCurVisSetup writes it back.
        /// </summary>
        public VisionSetup VisSetup;
        /// <summary>
        /// Preferences loaded by ReadVisPref. SetupVisSch copies them into a new schedule.
        /// </summary>
        public VisPreferences VisPrefs;
        /// <summary>
        /// Setup values from the VisSetup section, such as camera orientation, calibrator type and
        /// calibration locations. ComputeVisSch and CheckVisSch read its CamOrientation.
        /// </summary>
        public VisCalibration VisCal;
        /// <summary>
        /// Output image of the calibration tool, used as the coordinate space for line
        /// intersections. Each compute method sets it before intersecting and sets it back to null
        /// before returning.
        /// </summary>
        public ICogImage CalImage;
        /// <summary>
        /// Stored by VerifyPlaceVision after the top-left verify run in two-corner mode.
        /// </summary>
        public ICogImage Lid2CImage;
        public ICogImage Base2CImage;
        /// <summary>
        /// Scratch lines shared by the corner and compute methods. Each call overwrites them, so
        /// their values only hold until the next measurement.
        /// </summary>
        public CogLine LineA;
        public CogLine LineB;
        /// <summary>
        /// Last lid and base results. VisErr is true when the last measurement failed; PickVision
        /// and PlaceVision set it to true first and clear it only through a compute method.
        /// </summary>
        public PartData LidPos;
        public PartData BasePos;
        /// <summary>
        /// Receives BasePos after each successful place measurement. VerifyPlaceVision compares the
        /// new base size against it and updates it only when the check passes.
        /// </summary>
        public PartData LastBase;

        /// <summary>
        /// Graphics objects created once and reused by every draw. Each draw sets colour, space and
        /// geometry again, then adds the same object to the display.
        /// </summary>
        public CogRectangleAffine cXhairH;
        public CogRectangleAffine cXhairV;
        public CogRectangleAffine cLidRect;
        public CogRectangleAffine cBaseRect;
        public CogRectangleAffine cBaseSearchMax;
        public CogRectangleAffine cBaseSearchMin;
        public CogRectangleAffine cLidSearchMax;
        public CogRectangleAffine cLidSearchMin;
        /// <summary>
        /// The blue circle marks the nominal centre (0,0); the green circle marks a found centre or
        /// corner.
        /// </summary>
        public CogCircle cCtrPntCircle;
        public CogCircle cCtrFindCircle;
        /// <summary>
        /// Minimum and maximum size envelopes filled by SetSearchRegion. ShowResultsDisplay draws
        /// them in blue, and their smaller minimum side sets the radius of the marker circles.
        /// </summary>
        public SearchRegion BaseSearch;
        public SearchRegion LidSearch;
        /// <summary>
        /// INI access rooted at the application startup folder.
        /// </summary>
        public Ini IniFile;
        public IVisionScheduleEdit IVisSchedEdit;

        private double _partXDim;
        private double _partYDim;
        private double _xArraySiz;
        private double _yArraySiz;
        /// <summary>
        /// Chooses the inch format string when true and the millimetre one when false.
        /// SetVisUOM2SchUom updates it when it changes the calibration's units.
        /// </summary>
        public bool UOM;
        public string LinFmt;
        /// <summary>
        /// Custom numeric format string; with String.Format, 1.5 becomes "1.5000 inch" and 2.5
        /// becomes "2.500 mm".
        /// </summary>
        public string UOMFmt;
        /// <summary>
        /// The two masks combine to 0x50, the mask that DrawCorner applies to _utility._inp[0] when
        /// it picks which side gets the X length.
        /// </summary>
        public const int ibTblAtZero = 0x10;
        public const int ibTblAt90 = 0x40;
        /// <summary>
        /// The owner object, giving access to the current schedule, database, motion controller,
        /// run log, units and the flags that steer measurement.
        /// </summary>
        private WindowUtility _utility;
        /// <summary>
        /// Working tool-group file under Data. The constructor deletes it, RestoreVisSch extracts
        /// it from the schedule's zip, and SaveVisSch packs it back into a zip.
        /// </summary>
        private string VisToolGroupFileName;
        /// <summary>
        /// Retry shifts in schedule units. A corner method sets a pair to 0.01 when its first pair
        /// of edges is not square and moves the stage by that amount. PickVision and PlaceVision
        /// reset them to zero, and the two-point compute methods subtract them from the corner
        /// coordinates.
        /// </summary>
        private double TLVertOffset;
        private double TLHorzOffset;
        private double BRVertOffset;
        private double BRHorzOffset;
        private bool _visionBusy;
        #endregion fields

        #region Constructor/Destructor

        /// <summary>
        /// Starts with empty part sizes and no tool wrapper, releases frame-grabber connections,
        /// loads calibration from INI and picks the unit format. VisTools stays null until
        /// SetupVisSch or RestoreVisSch runs.
        /// </summary>
        public VisionManager(WindowUtility utility)
        {
            // Part and array sizes stay zero until RestoreVisSch copies the part size from the
            // current schedule.
            _partXDim = 0.0;
            _partYDim = 0.0;
            _xArraySiz = 0.0;
            _yArraySiz = 0.0;

            // Removes any tool group left over from a previous run. This forces RestoreVisSch to
            // find no VisTools.vpp and unpack the schedule's own zip instead of reusing stale
            // tools.
            if (File.Exists(Application.StartupPath + "\\Data\\VisTools.vpp"))
                File.Delete(Application.StartupPath + "\\Data\\VisTools.vpp");
            // Pumps pending window messages after the file delete and before the slower setup
            // below.
            Application.DoEvents();
            // Later steps compare, delete, copy and zip this same path.
            VisToolGroupFileName = Application.StartupPath + "\\Data\\VisTools.vpp";
            IniFile = new Ini(Application.StartupPath);
            VisCal = new VisCalibration();
            VisSetup = new VisionSetup();
            VisSch = new GarsaRix.VisionSchedule();
            VisPrefs = new VisPreferences();
            LidPos = new PartData();
            BasePos = new PartData();
            LastBase = new PartData();
            _utility = utility;

            // Goes through every frame grabber VisionPro enumerates and disconnects each one, so
            // acquisition starts with no open connections.
            CogFrameGrabbers grabbers = new CogFrameGrabbers();
            foreach (ICogFrameGrabber grabber in grabbers)
                grabber.Disconnect(false);
            cXhairH = new CogRectangleAffine();
            cXhairV = new CogRectangleAffine();
            cLidRect = new CogRectangleAffine();
            cBaseRect = new CogRectangleAffine();
            cBaseSearchMax = new CogRectangleAffine();
            cBaseSearchMin = new CogRectangleAffine();
            cLidSearchMax = new CogRectangleAffine();
            cLidSearchMin = new CogRectangleAffine();
            cCtrPntCircle = new CogCircle();
            cCtrFindCircle = new CogCircle();

            // Needs VisCal and VisSetup, both constructed above. A bad or missing key shows a
            // message and leaves the remaining values at their defaults.
            ReadVisCalabration();
            // True only when the System section's UOM text contains "True". An empty value makes
            // IndexOf return -1, which gives false and the millimetre format.
            UOM = IniFile.ReadIni(ivUOM, "System").IndexOf("True") > -1;
            if (UOM)
            {
                UOMFmt = "{0:0.0000 inch}";
            }
            else
            {
                UOMFmt = "{0:0.000 mm}";
            }
        }

        /// <summary>
        /// Runs on the finalizer thread when the instance is collected. It disconnects all frame
        /// grabbers again and drops its references.
        /// </summary>
        ~VisionManager()
        {
            CogFrameGrabbers grabbers = new CogFrameGrabbers();
            foreach (ICogFrameGrabber grabber in grabbers)
                grabber.Disconnect(false);

            IniFile = null;
            VisSetup = null;
            VisSch = null;
            cLidRect = null;
            cBaseRect = null;
            cBaseSearchMax = null;
            cBaseSearchMin = null;
            cCtrPntCircle = null;
            cCtrFindCircle = null;
            VisTools = null;
        }

        #endregion Constructor/Destructor

        #region Methods

        /// <summary>
        /// Copies the live calibration into VisSU. The calibrated-to-pixel transform supplies the
        /// pixel position of the calibrated origin, rotation in degrees, scaling, skew and aspect.
        /// The field of view is image size divided by scaling, and the first three point pairs are
        /// read back. Returns true when reading throws.
        /// </summary>
        public bool GetCurVisSetup(VisionSetup VisSU, int CamOrientation)
        {
            bool Ret = false;
            // The axes graphic only holds the transform so its origin and rotation can be read
            // back.
            CogCoordinateAxes cAxes = new CogCoordinateAxes();

            try
            {
                if (VisTools.CogCalibNPointToNPointTool1.Calibration.Calibrated == false)
                {
                    DispMsg("Vision is not calibrated");
                    Ret = true;
                }
                // The cast to a linear 2D transform throws if the computed transform is another
                // kind; the catch below turns that into a true return.
                cAxes.Transform = (CogTransform2DLinear)VisTools.CogCalibNPointToNPointTool1.Calibration.GetComputedUncalibratedFromCalibratedTransform();
                VisSU.ImageHeight = VisTools.CogAcqFifoTool1.OutputImage.Height;
                VisSU.ImageWidth = VisTools.CogAcqFifoTool1.OutputImage.Width;
                VisSU.CtrX = cAxes.Transform.TranslationX;
                VisSU.CtrY = cAxes.Transform.TranslationY;
                VisSU.CalRot = CogMisc.RadToDeg(cAxes.Transform.Rotation);
                // Scaling acts as pixels per calibrated unit, since field of view is pixels
                // divided by it. For example, 1280 pixels at 400 gives an XFov of 3.2 units.
                VisSU.ImageScale = cAxes.Transform.Scaling;
                VisSU.Skew = cAxes.Transform.Skew;
                VisSU.Aspect = cAxes.Transform.Aspect;
                VisSU.OriginX = cAxes.OriginX;
                VisSU.OriginY = cAxes.OriginY;
                VisSU.OriginRot = cAxes.Rotation;
                // Orientations 0 and 2 map image width to X. Any other value maps width to Y and
                // height to X.
                if (CamOrientation == 0 || CamOrientation == 2)
                {
                    VisSU.XFov = VisSU.ImageWidth / VisSU.ImageScale;
                    VisSU.YFov = VisSU.ImageHeight / VisSU.ImageScale;
                }
                else
                {
                    VisSU.YFov = VisSU.ImageWidth / VisSU.ImageScale;
                    VisSU.XFov = VisSU.ImageHeight / VisSU.ImageScale;
                }
                // Only indices 0 to 2 are copied: the uncalibrated (pixel) points into
                // CalMapPoints and the raw calibrated points into CalPoints.
                VisSU.CalMapPoints[0, 0] = (double)VisTools.CogCalibNPointToNPointTool1.Calibration.GetUncalibratedPointX(0);
                VisSU.CalMapPoints[0, 1] = (double)VisTools.CogCalibNPointToNPointTool1.Calibration.GetUncalibratedPointY(0);
                VisSU.CalMapPoints[1, 0] = (double)VisTools.CogCalibNPointToNPointTool1.Calibration.GetUncalibratedPointX(1);
                VisSU.CalMapPoints[1, 1] = (double)VisTools.CogCalibNPointToNPointTool1.Calibration.GetUncalibratedPointY(1);
                VisSU.CalMapPoints[2, 0] = (double)VisTools.CogCalibNPointToNPointTool1.Calibration.GetUncalibratedPointX(2);
                VisSU.CalMapPoints[2, 1] = (double)VisTools.CogCalibNPointToNPointTool1.Calibration.GetUncalibratedPointY(2);
                VisSU.CalPoints[0, 0] = (double)VisTools.CogCalibNPointToNPointTool1.Calibration.GetRawCalibratedPointX(0);
                VisSU.CalPoints[0, 1] = (double)VisTools.CogCalibNPointToNPointTool1.Calibration.GetRawCalibratedPointY(0);
                VisSU.CalPoints[1, 0] = (double)VisTools.CogCalibNPointToNPointTool1.Calibration.GetRawCalibratedPointX(1);
                VisSU.CalPoints[1, 1] = (double)VisTools.CogCalibNPointToNPointTool1.Calibration.GetRawCalibratedPointY(1);
                VisSU.CalPoints[2, 0] = (double)VisTools.CogCalibNPointToNPointTool1.Calibration.GetRawCalibratedPointX(2);
                VisSU.CalPoints[2, 1] = (double)VisTools.CogCalibNPointToNPointTool1.Calibration.GetRawCalibratedPointY(2);
                Ret = false;
            }
            catch (Exception e)
            {
                Ret = true;
                MessageBox.Show("UnHandled error reading Calibration Data! " + e.Message);
            }
            return Ret;
        }

        /// <summary>
        /// Writes every VisSetup value into the calibration section as its ToString text, stamping
        /// the current time as the calibration date. The six points are stored as "x,y" strings,
        /// which is the form ReadVisCalabration splits. Returns true only when an exception is
        /// caught.
        /// </summary>
        public bool SavCurVisSetup()
        {
            bool Ret = false;
            int i;
            string x, y;
            string[] MapPnts = new string[3];
            string[] Pnts = new string[3];
            string err = String.Empty;

            try
            {
                // The date is taken here, so the stored date is the time of saving.
                VisSetup.calDate = System.DateTime.Now;
                IniFile.WriteIni(VisSetup.ImageScale.ToString(), VisionManager.ivScaling, VisionManager.isVisCal, out err);
                IniFile.WriteIni(VisSetup.calDate.ToString(), VisionManager.ivCalDate, VisionManager.isVisCal, out err);
                IniFile.WriteIni(VisSetup.CalRot.ToString(), VisionManager.ivRot, VisionManager.isVisCal, out err);
                IniFile.WriteIni(VisSetup.Skew.ToString(), VisionManager.ivSkew, VisionManager.isVisCal, out err);
                IniFile.WriteIni(VisSetup.Aspect.ToString(), VisionManager.ivAspect, VisionManager.isVisCal, out err);
                IniFile.WriteIni(VisSetup.CtrX.ToString(), VisionManager.ivXCtr, VisionManager.isVisCal, out err);
                IniFile.WriteIni(VisSetup.CtrY.ToString(), VisionManager.ivYCtr, VisionManager.isVisCal, out err);
                IniFile.WriteIni(VisSetup.ImageHeight.ToString(), VisionManager.ivImgHieght, VisionManager.isVisCal, out err);
                IniFile.WriteIni(VisSetup.ImageWidth.ToString(), VisionManager.ivImgWidth, VisionManager.isVisCal, out err);
                IniFile.WriteIni(VisSetup.OriginX.ToString(), VisionManager.ivOrigX, VisionManager.isVisCal, out err);
                IniFile.WriteIni(VisSetup.OriginY.ToString(), VisionManager.ivOrigY, VisionManager.isVisCal, out err);
                IniFile.WriteIni(VisSetup.OriginRot.ToString(), VisionManager.ivOrigRot, VisionManager.isVisCal, out err);
                IniFile.WriteIni(VisSetup.XFov.ToString(), VisionManager.ivXFov, VisionManager.isVisCal, out err);
                IniFile.WriteIni(VisSetup.YFov.ToString(), VisionManager.ivYFov, VisionManager.isVisCal, out err);

                // Builds one "x,y" string per point; for example a map point (512.25, 384) becomes
                // "512.25,384".
                for (i = 0; i <= 2; i++)
                {
                    x = VisSetup.CalMapPoints[i, 0].ToString();
                    y = VisSetup.CalMapPoints[i, 1].ToString();
                    MapPnts[i] = x + "," + y;
                    x = VisSetup.CalPoints[i, 0].ToString();
                    y = VisSetup.CalPoints[i, 1].ToString();
                    Pnts[i] = x + "," + y;
                }
                IniFile.WriteIni(MapPnts[0], VisionManager.ivCalMP0, VisionManager.isVisCal, out err);
                IniFile.WriteIni(MapPnts[1], VisionManager.ivCalMP1, VisionManager.isVisCal, out err);
                IniFile.WriteIni(MapPnts[2], VisionManager.ivCalMP2, VisionManager.isVisCal, out err);
                IniFile.WriteIni(Pnts[0], VisionManager.ivCalPnt0, VisionManager.isVisCal, out err);
                IniFile.WriteIni(Pnts[1], VisionManager.ivCalPnt1, VisionManager.isVisCal, out err);
                IniFile.WriteIni(Pnts[2], VisionManager.ivCalPnt2, VisionManager.isVisCal, out err);
            }
            catch (Exception e)
            {
                MessageBox.Show("UnHandled error saving vision cal init data: " + e.Message, "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A failure partway through leaves the keys written before it in place.
                Ret = true;
            }
            return Ret;
        }

        /// <summary>
        /// Loads the VisSetup section into VisCal and the calibration section into VisSetup,
        /// converting each value with System.Convert. The first key that is missing or unparsable
        /// throws, shows its message and leaves every later field at its previous value, so the
        /// order of reads matters.
        /// </summary>
        public void ReadVisCalabration()
        {
            char[] sep = {','};
            string[] strarray;
            string dummy = String.Empty;

            try
            {
                // Copies the manager's current unit flag; the INI holds no unit value for this
                // object.
                VisCal.UOM = UOM;
                // Both sections use the same key name "Date"; this reads it from the setup
                // section.
                VisCal.CalDate = System.Convert.ToDateTime(IniFile.ReadIni(VisionManager.ivCalDate, VisionManager.isVisSU));
                VisCal.Operator = IniFile.ReadIni(VisionManager.ivOp, VisionManager.isVisSU);
                VisCal.CamOrientation = System.Convert.ToInt32(IniFile.ReadIni(VisionManager.ivCamOrient, VisionManager.isVisSU));
                VisCal.CoordHand = System.Convert.ToBoolean(IniFile.ReadIni(VisionManager.ivCoordHand, VisionManager.isVisSU));
                VisCal.FixedCalibrator = System.Convert.ToBoolean(IniFile.ReadIni(VisionManager.ivFixCal, VisionManager.isVisSU));
                // Only one set of location keys is read: fixed X, Y and vpp path when the fixed
                // calibrator flag is set, otherwise CalibX and CalibY. The other set keeps its
                // earlier value.
                if (VisCal.FixedCalibrator)
                {
                    VisCal.FixedCalLocX = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivFixCalX, VisionManager.isVisSU));
                    VisCal.FixedCalLocY = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivFixCalY, VisionManager.isVisSU));
                    VisCal.FixedCalVPP = IniFile.ReadIni(VisionManager.ivFixCalVpp, VisionManager.isVisSU);
                }
                else
                {
                    VisCal.CalibX = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivCalibX, VisionManager.isVisSU));
                    VisCal.CalibY = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivCalibY, VisionManager.isVisSU));
                }
                // The CF keys and calibration type are read in both cases.
                VisCal.CalibCFX = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivCalCFX, VisionManager.isVisSU));
                VisCal.CalibCFY = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivCalCFY, VisionManager.isVisSU));
                VisCal.CalibCFR = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivCalCFR, VisionManager.isVisSU));
                VisCal.CalibType = System.Convert.ToInt32(IniFile.ReadIni(VisionManager.ivCalType, VisionManager.isVisSU));

                // This block mirrors the keys SavCurVisSetup writes, in the same section.
                VisSetup.ImageScale = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivScaling, VisionManager.isVisCal));
                VisSetup.calDate = System.Convert.ToDateTime(IniFile.ReadIni(VisionManager.ivCalDate, VisionManager.isVisCal));
                VisSetup.CalRot = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivRot, VisionManager.isVisCal));
                VisSetup.Skew = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivSkew, VisionManager.isVisCal));
                VisSetup.Aspect = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivAspect, VisionManager.isVisCal));
                VisSetup.CtrX = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivXCtr, VisionManager.isVisCal));
                VisSetup.CtrY = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivYCtr, VisionManager.isVisCal));
                VisSetup.ImageHeight = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivImgHieght, VisionManager.isVisCal));
                VisSetup.ImageWidth = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivImgWidth, VisionManager.isVisCal));
                VisSetup.OriginX = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivOrigX, VisionManager.isVisCal));
                VisSetup.OriginY = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivOrigY, VisionManager.isVisCal));
                VisSetup.OriginRot = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivOrigRot, VisionManager.isVisCal));
                VisSetup.XFov = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivXFov, VisionManager.isVisCal));
                VisSetup.YFov = System.Convert.ToDouble(IniFile.ReadIni(VisionManager.ivYFov, VisionManager.isVisCal));

                // Split with a count of 2 gives at most two parts, so "512.25,384" becomes
                // ["512.25","384"]. A value with no comma gives one part, and strarray[1] then
                // throws and ends the read.
                dummy = IniFile.ReadIni(VisionManager.ivCalMP0, VisionManager.isVisCal);
                strarray = dummy.Split(sep, 2);
                VisSetup.CalMapPoints[0, 0] = System.Convert.ToDouble(strarray[0]);
                VisSetup.CalMapPoints[0, 1] = System.Convert.ToDouble(strarray[1]);

                dummy = IniFile.ReadIni(VisionManager.ivCalMP1, VisionManager.isVisCal);
                strarray = dummy.Split(sep, 2);
                VisSetup.CalMapPoints[1, 0] = System.Convert.ToDouble(strarray[0]);
                VisSetup.CalMapPoints[1, 1] = System.Convert.ToDouble(strarray[1]);

                dummy = IniFile.ReadIni(VisionManager.ivCalMP2, VisionManager.isVisCal);
                strarray = dummy.Split(sep, 2);
                VisSetup.CalMapPoints[2, 0] = System.Convert.ToDouble(strarray[0]);
                VisSetup.CalMapPoints[2, 1] = System.Convert.ToDouble(strarray[1]);

                dummy = IniFile.ReadIni(VisionManager.ivCalPnt0, VisionManager.isVisCal);
                strarray = dummy.Split(sep, 2);
                VisSetup.CalPoints[0, 0] = System.Convert.ToDouble(strarray[0]);
                VisSetup.CalPoints[0, 1] = System.Convert.ToDouble(strarray[1]);

                dummy = IniFile.ReadIni(VisionManager.ivCalPnt1, VisionManager.isVisCal);
                strarray = dummy.Split(sep, 2);
                VisSetup.CalPoints[1, 0] = System.Convert.ToDouble(strarray[0]);
                VisSetup.CalPoints[1, 1] = System.Convert.ToDouble(strarray[1]);

                dummy = IniFile.ReadIni(VisionManager.ivCalPnt2, VisionManager.isVisCal);
                strarray = dummy.Split(sep, 2);
                VisSetup.CalPoints[2, 0] = System.Convert.ToDouble(strarray[0]);
                VisSetup.CalPoints[2, 1] = System.Convert.ToDouble(strarray[1]);
            }
            catch (Exception e)
            {
                // Any failure above shows only the exception text; values read before it stay
                // applied.
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Copies the manager's unit flag into the preferences and writes each preference as
        /// ToString text, in the same keys ReadVisPref reads.
        /// </summary>
        public void SavVisPref()
        {
            string err = String.Empty;
            // The preference unit always mirrors the manager's flag at save time, whatever was
            // loaded.
            VisPrefs.UOM = UOM;
            IniFile.WriteIni(VisPrefs.UOM.ToString(), VisionManager.ivUOM, VisionManager.isVisPref, out err);
            IniFile.WriteIni(VisPrefs.PartImageFillPcnt.ToString(), VisionManager.ivImgFilPct, VisionManager.isVisPref, out err);
            IniFile.WriteIni(VisPrefs.CaliperProjectionPixels.ToString(), VisionManager.ivCaliperProj, VisionManager.isVisPref, out err);
            IniFile.WriteIni(VisPrefs.PartTol.ToString(), VisionManager.ivPartTol, VisionManager.isVisPref, out err);
            IniFile.WriteIni(VisPrefs.RotTol.ToString(), VisionManager.ivRotTol, VisionManager.isVisPref, out err);
            IniFile.WriteIni(VisPrefs.EdgeAngleTol.ToString(), VisionManager.ivEdgeAngTol, VisionManager.isVisPref, out err);
            IniFile.WriteIni(VisPrefs.NestTol.ToString(), VisionManager.ivNestTol, VisionManager.isVisPref, out err);
            IniFile.WriteIni(VisPrefs.DfltSealRingReveal.ToString(), VisionManager.ivReveal, VisionManager.isVisPref, out err);
            IniFile.WriteIni(VisPrefs.LidHeightOff.ToString(), VisionManager.ivLidHOff, VisionManager.isVisPref, out err);
            IniFile.WriteIni(VisPrefs.LidPlaceMax.ToString(), VisionManager.ivLidPlaMax, VisionManager.isVisPref, out err);
        }

        /// <summary>
        /// Reads each preference and uses a built-in default when the stored text is empty: 0.8
        /// image fill, 20 caliper projection pixels, 0.005 part and nest tolerance, 3.0 rotation
        /// and edge-angle tolerance, and 0.002 for reveal, lid height offset and lid place maximum.
        /// Text that does not parse throws out of the method, since nothing here catches it.
        /// </summary>
        public void ReadVisPref()
        {
            string dummy = String.Empty;
            // An empty string stands for a missing key throughout this method.
            dummy = IniFile.ReadIni(VisionManager.ivImgFilPct, VisionManager.isVisPref);
            if (dummy.Length <= 0)
                VisPrefs.PartImageFillPcnt = 0.8;
            else
                VisPrefs.PartImageFillPcnt = System.Convert.ToDouble(dummy);

            dummy = string.Empty;
            dummy = IniFile.ReadIni(VisionManager.ivCaliperProj, VisionManager.isVisPref);
            if (dummy.Length <= 0)
                VisPrefs.CaliperProjectionPixels = 20;
            else
                VisPrefs.CaliperProjectionPixels = System.Int32.Parse(dummy);

            dummy = string.Empty;
            // An empty unit key takes the manager's current flag instead of a fixed default.
            dummy = IniFile.ReadIni(VisionManager.ivUOM, VisionManager.isVisPref);
            if (dummy.Length <= 0)
                VisPrefs.UOM = UOM;        //true = inches
            else
                VisPrefs.UOM = System.Convert.ToBoolean(dummy);

            dummy = string.Empty;
            dummy = IniFile.ReadIni(VisionManager.ivPartTol, VisionManager.isVisPref);
            if (dummy.Length <= 0)
                VisPrefs.PartTol = 0.005;
            else
                VisPrefs.PartTol = System.Convert.ToDouble(dummy);

            dummy = string.Empty;
            dummy = IniFile.ReadIni(VisionManager.ivRotTol, VisionManager.isVisPref);
            if (dummy.Length <= 0)
                VisPrefs.RotTol = 3.0;
            else
                VisPrefs.RotTol = System.Convert.ToDouble(dummy);

            dummy = string.Empty;
            dummy = IniFile.ReadIni(VisionManager.ivEdgeAngTol, VisionManager.isVisPref);
            if (dummy.Length <= 0)
                VisPrefs.EdgeAngleTol = 3.0;
            else
                VisPrefs.EdgeAngleTol = System.Convert.ToDouble(dummy);

            dummy = string.Empty;
            dummy = IniFile.ReadIni(VisionManager.ivNestTol, VisionManager.isVisPref);
            if (dummy.Length <= 0)
                VisPrefs.NestTol = 0.005;
            else
                VisPrefs.NestTol = System.Convert.ToDouble(dummy);

            dummy = string.Empty;
            dummy = IniFile.ReadIni(VisionManager.ivReveal, VisionManager.isVisPref);
            if (dummy.Length <= 0)
                VisPrefs.DfltSealRingReveal = 0.002;
            else
                VisPrefs.DfltSealRingReveal = System.Convert.ToDouble(dummy);

            dummy = string.Empty;
            dummy = IniFile.ReadIni(VisionManager.ivLidHOff, VisionManager.isVisPref);
            if (dummy.Length <= 0)
                VisPrefs.LidHeightOff = 0.002;
            else
                VisPrefs.LidHeightOff = System.Convert.ToDouble(dummy);

            dummy = string.Empty;
            dummy = IniFile.ReadIni(VisionManager.ivLidPlaMax, VisionManager.isVisPref);
            if (dummy.Length <= 0)
                VisPrefs.LidPlaceMax = 0.002;
            else
                VisPrefs.LidPlaceMax = System.Convert.ToDouble(dummy);
         }

        /// <summary>
        /// Derives the schedule tolerances, decides between one view and two corner views, and
        /// builds four expected edge segments. It configures the four lid caliper tools, widens the
        /// segments by the seal-ring reveal, configures the four base tools, then refreshes the
        /// size envelopes. Returns false on success and true after an exception; it also returns
        /// false, doing nothing, when VisTools is null.
        /// </summary>
        public bool ComputeVisSch(ref GarsaRix.VisionSchedule VisSch)
        {
            double xOffset = 0.0;               //offset to move to next search area
            double SrchDist = 0.0;              // search distance to find edge points

            double ixOffset = 0.0;
            double iyOffset = 0.0;
            double sszX = 0.0;
            double sszy = 0.0;

            // Rows 0 to 3 drive the top-left vertical, top-left horizontal, bottom-right vertical
            // and bottom-right horizontal tools. Columns hold start X, start Y and length, as
            // passed to SetStartLengthRotation.
            double[,] search = new double[4, 3];

            try
            {
                // Nothing can be configured without tools; callers see the same false as for
                // success.
                if (VisTools == null) return false;

                int iPoints;
                // Every expected segment is placed in this calibrated space, so the start points
                // and lengths below are in calibrated units.
                string SelSpace = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                SelSpace = "@\\" + SelSpace;
                VisSch.CamOrientation = VisCal.CamOrientation;
                VisSch.ImageScale = VisSetup.ImageScale;
                // Position tolerance is nest plus part tolerance plus a fixed 0.003; the defaults
                // give 0.005 + 0.005 + 0.003 = 0.013.
                VisSch.PositionTol = VisSch.NestTol + VisSch.PartTol + 0.003;
                // The factor converts RotTol from degrees to radians, so this is the sideways
                // shift of a part edge when turned by RotTol. For example, a 0.5 part at 3 degrees
                // gives 0.5 × sin(3°) ≈ 0.0262.
                VisSch.RotationTolX = PartXDim * (Math.Sin(VisSch.RotTol * 0.017453292519943278));
                VisSch.RotationTolY = PartYDim * (Math.Sin(VisSch.RotTol * 0.017453292519943278));

                // Weld sequence 1 compares part X with the X field of view, and any other sequence
                // compares the swapped axes. For example, 0.5 + 0.013 + 0.0262 = 0.539 fits an
                // XFov of 0.6 in one view but needs two corners with an XFov of 0.5.
                if (_utility.IWinutil.CurrentSchedule.WeldCyc[0].WeldSequence == 1)
                {
                    if (PartXDim + VisSch.PositionTol + VisSch.RotationTolX > VisSetup.XFov || PartYDim + VisSch.PositionTol + VisSch.RotationTolY > VisSetup.YFov)
                        VisSch.TwoCornerVis = true;
                    else
                        VisSch.TwoCornerVis = false;
                }
                else
                {
                    // Part Y is checked against XFov and part X against YFov for the other weld
                    // sequences.
                    if (PartYDim + VisSch.PositionTol + VisSch.RotationTolY > VisSetup.XFov || PartXDim + VisSch.PositionTol + VisSch.RotationTolX > VisSetup.YFov)
                        VisSch.TwoCornerVis = true;
                    else
                        VisSch.TwoCornerVis = false;
                }

                // Orientations 0 and 2 compute the same values, and 1 and 3 swap the roles of CtrX
                // and CtrY. Any other value leaves every offset at zero.
                switch (VisSch.CamOrientation)
                {
                    case 0:
                        // Offset from the calibrated origin to the edge of the filled image area.
                        // With CtrX 640, width 1280, fill 0.8 and scale 400, it is -(640 - 256) /
                        // 400 = -0.96.
                        VisSch.ImageOffsetX = -(VisSetup.CtrX - VisSetup.ImageWidth * (1 - VisSch.ImageFill)) / VisSetup.ImageScale;
                        VisSch.ImageOffsetY = (VisSetup.CtrY - VisSetup.ImageHeight * (1 - VisSch.ImageFill)) / VisSetup.ImageScale;
                        // Negative distance from the image's left edge to the calibrated origin in
                        // calibrated units; a CtrX of 640 at scale 400 gives -1.6.
                        ixOffset = -(VisSetup.CtrX / VisSetup.ImageScale);
                        sszX = VisSetup.XFov + ixOffset;
                        iyOffset = -(VisSetup.CtrY / VisSetup.ImageScale);
                        sszy = VisSetup.YFov + iyOffset;
                        break;
                    // A turned camera measures the image offsets along the other pixel axis, so
                    // CtrX feeds the Y offset and CtrY feeds the X offset.
                    case 1:
                        VisSch.ImageOffsetY = (VisSetup.CtrX - VisSetup.ImageWidth * (1 - VisSch.ImageFill)) / VisSetup.ImageScale;
                        VisSch.ImageOffsetX = -(VisSetup.CtrY - VisSetup.ImageHeight * (1 - VisSch.ImageFill)) / VisSetup.ImageScale;
                        ixOffset = -(VisSetup.CtrY / VisSetup.ImageScale);
                        sszX = VisSetup.XFov + ixOffset;
                        iyOffset = -(VisSetup.CtrX / VisSetup.ImageScale);
                        sszy = VisSetup.YFov + iyOffset;
                        break;
                    case 2:
                        VisSch.ImageOffsetX = -(VisSetup.CtrX - VisSetup.ImageWidth * (1 - VisSch.ImageFill)) / VisSetup.ImageScale;
                        VisSch.ImageOffsetY = (VisSetup.CtrY - VisSetup.ImageHeight * (1 - VisSch.ImageFill)) / VisSetup.ImageScale;
                        ixOffset = -(VisSetup.CtrX / VisSetup.ImageScale);
                        sszX = VisSetup.XFov + ixOffset;
                        iyOffset = -(VisSetup.CtrY / VisSetup.ImageScale);
                        sszy = VisSetup.YFov + iyOffset;
                        break;
                    case 3:
                        VisSch.ImageOffsetY = (VisSetup.CtrX - VisSetup.ImageWidth * (1 - VisSch.ImageFill)) / VisSetup.ImageScale; ;
                        VisSch.ImageOffsetX = -(VisSetup.CtrY - VisSetup.ImageHeight * (1 - VisSch.ImageFill)) / VisSetup.ImageScale;
                        ixOffset = -(VisSetup.CtrY / VisSetup.ImageScale);
                        sszX = VisSetup.XFov + ixOffset;
                        iyOffset = -(VisSetup.CtrX / VisSetup.ImageScale);
                        sszy = VisSetup.YFov + iyOffset;
                        break;
                }

                // Two-corner mode stores how far the stage must be from the part centre for a
                // corner to sit at the fill point of the view. For example, part X 1.0, XFov 0.6
                // and fill 0.8 give 0.5 - (0.48 - 0.3) = 0.32.
                if (VisSch.TwoCornerVis == true)
                {
                    VisSch.PartCtrOffsetX = (PartXDim / 2) - ((VisSetup.XFov * VisSch.ImageFill) - (VisSetup.XFov / 2));
                    VisSch.PartCtrOffsetY = (PartYDim / 2) - ((VisSetup.YFov * VisSch.ImageFill) - (VisSetup.YFov / 2));
                    // The base offsets use the seal-ring size in place of the part size, so place
                    // moves can differ from pick moves.
                    VisSch.BaseCtrOffsetX = (VisSch.SealRingSizeX / 2) - ((VisSetup.XFov * VisSch.ImageFill) - (VisSetup.XFov / 2));
                    VisSch.BaseCtrOffsetY = (VisSch.SealRingSizeY / 2) - ((VisSetup.YFov * VisSch.ImageFill) - (VisSetup.YFov / 2));

                    
                    //Set search areafor lid corners
                    xOffset = (VisSch.PositionTol + (VisSch.RotationTolX * (Math.Abs(VisSch.ImageOffsetX) * 2) / PartXDim)) * 2 * VisSetup.ImageScale; ;
                    // Search distance in pixels: position tolerance plus the rotation tolerance
                    // scaled by how far the view extends from the centre relative to part size,
                    // doubled and multiplied by the image scale.
                    SrchDist = (VisSch.PositionTol + (VisSch.RotationTolY * (Math.Abs(VisSch.ImageOffsetY) * 2) / PartYDim)) * 2 * VisSetup.ImageScale;

                    // In two-corner mode the segments are laid from the image offsets, with each
                    // length set by the filled share of the view. The bottom-right rows mirror the
                    // top-left ones by changing the offsets' signs.
                    search[0, 0] = VisSch.ImageOffsetX;
                    search[0, 1] = iyOffset;
                    search[0, 2] = VisSetup.YFov * VisSch.ImageFill;

                    search[1, 0] = VisSch.ImageOffsetX;
                    search[1, 1] = VisSch.ImageOffsetY;
                    search[1, 2] = VisSetup.XFov * VisSch.ImageFill;

                    // Row 2 starts at the mirrored offsets, and row 3 starts at the image's X edge
                    // offset.
                    search[2, 0] = -VisSch.ImageOffsetX;
                    search[2, 1] = -VisSch.ImageOffsetY;
                    search[2, 2] = VisSetup.YFov * VisSch.ImageFill;

                    search[3, 0] = ixOffset;
                    search[3, 1] = -VisSch.ImageOffsetY;
                    search[3, 2] = VisSetup.XFov * VisSch.ImageFill;
                }
                else
                {
                    // In one view the part is measured where it sits, so no stage offsets are
                    // needed.
                    VisSch.PartCtrOffsetX = 0;
                    VisSch.PartCtrOffsetY = 0;
                    VisSch.BaseCtrOffsetX = 0;
                    VisSch.BaseCtrOffsetY = 0;

                    // Convert.ToInt32 rounds to a whole pixel count, with halves going to the even
                    // number; (0.013 + 0.0262) × 2 × 400 = 31.36 becomes 31.
                    xOffset = Convert.ToInt32((VisSch.PositionTol + VisSch.RotationTolX) * 2 * VisSetup.ImageScale);
                    SrchDist = Convert.ToInt32((VisSch.PositionTol + VisSch.RotationTolY) * 2 * VisSetup.ImageScale);

                    // One-view segments trace the nominal outline centred on the origin. For a 0.5
                    // × 0.4 part, row 0 is (-0.25, -0.2, length 0.4): the left edge running up
                    // from the bottom-left corner.
                    search[0, 0] = -PartXDim / 2;
                    search[0, 1] = -PartYDim / 2;
                    search[0, 2] = PartYDim;

                    // Row 1 starts at the same X and runs along the top edge at y = +Y/2 for the
                    // full X length, giving (-0.25, 0.2, 0.5).
                    search[1, 0] = search[0, 0];
                    search[1, 1] = PartYDim / 2;
                    search[1, 2] = PartXDim;

                    // Row 2 is the right edge, (0.25, -0.2, 0.4), with the same length as row 0.
                    search[2, 0] = PartXDim / 2;
                    search[2, 1] = -PartYDim / 2;
                    search[2, 2] = search[0, 2];

                    // Row 3 takes row 1's X and length and row 2's Y, so for the same part it runs
                    // along the bottom edge at (-0.25, -0.2, 0.5).
                    search[3, 0] = search[1, 0];
                    search[3, 1] = search[2, 1];
                    search[3, 2] = search[1, 2];
                }

                //Configure lid vertical search
                if (VisTools != null)
                {
                    // Every tool gets the preferred caliper projection width and the same search
                    // distance in pixels.
                    VisTools.TLLidVertEdgeFind.RunParams.CaliperProjectionLength = VisSch.CaliperProjectionPixels;
                    VisTools.TLLidVertEdgeFind.RunParams.CaliperSearchLength = SrchDist;
                    VisTools.TLLidVertEdgeFind.RunParams.ExpectedLineSegment.SelectedSpaceName = SelSpace;
                    // Vertical edges use segments turned 90 degrees and horizontal edges use 0.
                    VisTools.TLLidVertEdgeFind.RunParams.ExpectedLineSegment.SetStartLengthRotation(search[0, 0], search[0, 1], search[0, 2], CogMisc.DegToRad(90));
                    // About one caliper per projection width along the segment. For length 0.4,
                    // scale 400 and 20 pixels, 160 / 20 + 1 = 9 rounds to 9, minus 1 gives 8
                    // calipers.
                    iPoints = Convert.ToInt32(search[0, 2] * VisSetup.ImageScale / VisSch.CaliperProjectionPixels + 1) - 1;
                    VisTools.TLLidVertEdgeFind.RunParams.NumCalipers = iPoints;
                    // Ignores about 22 percent of the calipers plus two; 8 calipers gives
                    // round(1.76) + 2 = 4.
                    VisTools.TLLidVertEdgeFind.RunParams.NumToIgnore = Convert.ToInt32(iPoints * .22) + 2;
                    VisTools.TLLidVertEdgeFind.RunParams.CaliperRunParams.Edge0Position = 0;


                    //Configure lid horizontal search
                    VisTools.TLLidHorzEdgeFind.RunParams.CaliperProjectionLength = VisSch.CaliperProjectionPixels;
                    VisTools.TLLidHorzEdgeFind.RunParams.CaliperSearchLength = SrchDist;
                    VisTools.TLLidHorzEdgeFind.RunParams.ExpectedLineSegment.SelectedSpaceName = SelSpace;
                    // Horizontal edges take the unturned segment from row 1.
                    VisTools.TLLidHorzEdgeFind.RunParams.ExpectedLineSegment.SetStartLengthRotation(search[1, 0], search[1, 1], search[1, 2], 0);
                    iPoints = Convert.ToInt32 (search[1, 2] * VisSetup.ImageScale / VisSch.CaliperProjectionPixels + 1) - 1;
                    VisTools.TLLidHorzEdgeFind.RunParams.NumCalipers = iPoints;
                    VisTools.TLLidHorzEdgeFind.RunParams.NumToIgnore = Convert.ToInt32(iPoints * .22) + 2;
                    VisTools.TLLidHorzEdgeFind.RunParams.CaliperRunParams.Edge0Position = 0;


                    //Configure bottom Right lid vertical search
                    VisTools.BRLidVertEdgeFind.RunParams.CaliperProjectionLength = VisSch.CaliperProjectionPixels;
                    VisTools.BRLidVertEdgeFind.RunParams.CaliperSearchLength = SrchDist;
                    VisTools.BRLidVertEdgeFind.RunParams.ExpectedLineSegment.SelectedSpaceName = SelSpace;
                    VisTools.BRLidVertEdgeFind.RunParams.ExpectedLineSegment.SetStartLengthRotation(search[2, 0], search[2, 1], search[2, 2], CogMisc.DegToRad(90));
                    iPoints = Convert.ToInt32(search[2, 2] * VisSetup.ImageScale / VisSch.CaliperProjectionPixels + 1) - 1;
                    VisTools.BRLidVertEdgeFind.RunParams.NumCalipers = iPoints;
                    VisTools.BRLidVertEdgeFind.RunParams.NumToIgnore = Convert.ToInt32(iPoints * .22) + 2;
                    VisTools.BRLidVertEdgeFind.RunParams.CaliperRunParams.Edge0Position = 0;


                    //Configure lid horizontal search
                    VisTools.BRLidHorzEdgeFind.RunParams.CaliperProjectionLength = VisSch.CaliperProjectionPixels;
                    VisTools.BRLidHorzEdgeFind.RunParams.CaliperSearchLength = SrchDist;
                    VisTools.BRLidHorzEdgeFind.RunParams.ExpectedLineSegment.SelectedSpaceName = SelSpace;
                    VisTools.BRLidHorzEdgeFind.RunParams.ExpectedLineSegment.SetStartLengthRotation(search[3, 0], search[3, 1], search[3, 2], 0);
                    iPoints = Convert.ToInt32(search[3, 2] * VisSetup.ImageScale / VisSch.CaliperProjectionPixels + 1) - 1;
                    VisTools.BRLidHorzEdgeFind.RunParams.NumCalipers = iPoints;
                    VisTools.BRLidHorzEdgeFind.RunParams.NumToIgnore = Convert.ToInt32(iPoints * .22) + 2;
                    VisTools.BRLidHorzEdgeFind.RunParams.CaliperRunParams.Edge0Position = 0;
                }

                // Base segments are widened by the seal-ring reveal so the base tools search
                // outside the lid outline. The lid tools were configured above from the unwidened
                // rows.
                if (VisSch.TwoCornerVis == true)
                {
                    // Two-corner mode moves each start outward by one reveal and adds one reveal
                    // to the lengths, and row 2 copies row 0's new length.
                    search[0, 0] = search[0, 0] - VisSch.SealRingReveal;
                    search[0, 2] = search[0, 2] + VisSch.SealRingReveal;
                    search[1, 0] = search[1, 0] - VisSch.SealRingReveal;
                    search[1, 1] = search[1, 1] + VisSch.SealRingReveal;
                    search[1, 2] = search[1, 2] + VisSch.SealRingReveal;
                    search[2, 0] = search[2, 0] + VisSch.SealRingReveal;
                    search[2, 1] = search[2, 1] - VisSch.SealRingReveal;
                    search[2, 2] = search[0, 2];
                    search[3, 1] = search[3, 1] - VisSch.SealRingReveal;
                    search[3, 2] = search[3, 2] + VisSch.SealRingReveal;
                }
                else
                {
                    // One-view mode moves every start outward by one reveal and adds two reveals
                    // to every length. With reveal 0.002, the 0.5 × 0.4 example's row 0 becomes
                    // (-0.252, -0.202, 0.404).
                    search[0, 0] = search[0, 0] - VisSch.SealRingReveal;
                    search[0, 1] = search[0, 1] - VisSch.SealRingReveal;
                    search[0, 2] = search[0, 2] + (VisSch.SealRingReveal * 2);
                    search[1, 0] = search[1, 0] - VisSch.SealRingReveal;
                    search[1, 1] = search[1, 1] + VisSch.SealRingReveal;
                    search[1, 2] = search[1, 2] + (VisSch.SealRingReveal * 2);
                    search[2, 0] = search[2, 0] + VisSch.SealRingReveal;
                    search[2, 1] = search[2, 1] - VisSch.SealRingReveal;
                    search[2, 2] = search[0, 2];
                    // Row 3 is rebuilt from rows 1 and 2 after their update, giving (-0.252,
                    // -0.202, 0.504) in the same example.
                    search[3, 0] = search[1, 0];
                    search[3, 1] = search[2, 1];
                    search[3, 2] = search[1, 2];
                }

                //Configure base vertical search
                if (VisTools != null)
                {
                    // The base tools reuse the lid's search distance; only the segments differ.
                    VisTools.TLBaseVertEdgeFind.RunParams.CaliperProjectionLength = VisSch.CaliperProjectionPixels;
                    VisTools.TLBaseVertEdgeFind.RunParams.CaliperSearchLength = SrchDist;
                    VisTools.TLBaseVertEdgeFind.RunParams.ExpectedLineSegment.SelectedSpaceName = SelSpace;
                    VisTools.TLBaseVertEdgeFind.RunParams.ExpectedLineSegment.SetStartLengthRotation(search[0, 0], search[0, 1], search[0, 2], CogMisc.DegToRad(90));
                    iPoints = Convert.ToInt32(search[0, 2] * VisSetup.ImageScale / VisSch.CaliperProjectionPixels + 1) - 1;
                    VisTools.TLBaseVertEdgeFind.RunParams.NumCalipers = iPoints;
                    VisTools.TLBaseVertEdgeFind.RunParams.NumToIgnore = Convert.ToInt32(iPoints * .22) + 2;
                    VisTools.TLBaseVertEdgeFind.RunParams.CaliperRunParams.Edge0Position = 0;

                    //Configure base horizontal search
                    VisTools.TLBaseHorzEdgeFind.RunParams.CaliperProjectionLength = VisSch.CaliperProjectionPixels;
                    VisTools.TLBaseHorzEdgeFind.RunParams.CaliperSearchLength = SrchDist;
                    VisTools.TLBaseHorzEdgeFind.RunParams.ExpectedLineSegment.SelectedSpaceName = SelSpace;
                    VisTools.TLBaseHorzEdgeFind.RunParams.ExpectedLineSegment.SetStartLengthRotation(search[1, 0], search[1, 1], search[1, 2], 0);
                    iPoints = Convert.ToInt32(search[1, 2] * VisSetup.ImageScale / VisSch.CaliperProjectionPixels + 1) - 1;
                    VisTools.TLBaseHorzEdgeFind.RunParams.NumCalipers = iPoints;
                    VisTools.TLBaseHorzEdgeFind.RunParams.NumToIgnore = Convert.ToInt32(iPoints * .22) + 2;
                    VisTools.TLBaseHorzEdgeFind.RunParams.CaliperRunParams.Edge0Position = 0;


                    //Configure Top Right base vertical search
                    VisTools.BRBaseVertEdgeFind.RunParams.CaliperProjectionLength = VisSch.CaliperProjectionPixels;
                    VisTools.BRBaseVertEdgeFind.RunParams.CaliperSearchLength = SrchDist;
                    VisTools.BRBaseVertEdgeFind.RunParams.ExpectedLineSegment.SelectedSpaceName = SelSpace;
                    VisTools.BRBaseVertEdgeFind.RunParams.ExpectedLineSegment.SetStartLengthRotation(search[2, 0], search[2, 1], search[2, 2], CogMisc.DegToRad(90));
                    iPoints = Convert.ToInt32(search[2, 2] * VisSetup.ImageScale / VisSch.CaliperProjectionPixels + 1) - 1;
                    VisTools.BRBaseVertEdgeFind.RunParams.NumCalipers = iPoints;
                    VisTools.BRBaseVertEdgeFind.RunParams.NumToIgnore = Convert.ToInt32(iPoints * .22) + 2;
                    VisTools.BRBaseVertEdgeFind.RunParams.CaliperRunParams.Edge0Position = 0;

                    //Configure base horizontal search
                    VisTools.BRBaseHorzEdgeFind.RunParams.CaliperProjectionLength = VisSch.CaliperProjectionPixels;
                    VisTools.BRBaseHorzEdgeFind.RunParams.CaliperSearchLength = SrchDist;
                    VisTools.BRBaseHorzEdgeFind.RunParams.ExpectedLineSegment.SelectedSpaceName = SelSpace;
                    VisTools.BRBaseHorzEdgeFind.RunParams.ExpectedLineSegment.SetStartLengthRotation(search[3, 0], search[3, 1], search[3, 2], 0);
                    iPoints = Convert.ToInt32(search[3, 2] * VisSetup.ImageScale / VisSch.CaliperProjectionPixels + 1) - 1;
                    VisTools.BRBaseHorzEdgeFind.RunParams.NumCalipers = iPoints;
                    VisTools.BRBaseHorzEdgeFind.RunParams.NumToIgnore = Convert.ToInt32(iPoints * .22) + 2;
                    VisTools.BRBaseHorzEdgeFind.RunParams.CaliperRunParams.Edge0Position = 0;
                }
                // Refreshes the envelopes from the updated tolerances before returning success.
                SetSearchRegion(VisSch);
                return false;
            }
            catch (Exception e)
            {
                // Any exception during configuration reports as failure; tools already set keep
                // their new parameters.
                MessageBox.Show("Unhandled error computing vision schedule!\r\n" + e.Message);
                return true;
            }
        }

        /// <summary>
        /// Brings calibration into the schedule's unit when the manager's UOM differs from the
        /// utility's. FOV values are scaled in place. The three calibrated points are scaled in
        /// place by 0.0394 (mm to inch) or 25.4 (inch to mm), and the tool is
        /// then recalibrated. Nothing happens when the units already match.
        /// </summary>
        public void SetVisUOM2SchUom()
        {
            if (UOM != _utility.UOM)
            {
                int i;
                if (!UOM)
                {
                    VisSetup.XFov *= WindowUtility.mm2inch;
                    VisSetup.YFov *= WindowUtility.mm2inch;
                    for (i = 0; i <= 2; i++)
                    {
                        VisSetup.CalPoints[i, 0] *= WindowUtility.mm2inch;
                        VisSetup.CalPoints[i, 1] *= WindowUtility.mm2inch;
                    }
                }
                else
                {
                    VisSetup.XFov *= WindowUtility.inch2mm;
                    VisSetup.YFov *= WindowUtility.inch2mm;
                    for (i = 0; i <= 2; i++)
                    {
                        VisSetup.CalPoints[i, 0] *= WindowUtility.inch2mm;
                        VisSetup.CalPoints[i, 1] *= WindowUtility.inch2mm;
                    }
                }
                // Updated before recalibrating, so a second call with unchanged units does
                // nothing.
                UOM = _utility.UOM;
                for (i = 0; i <= 2; i++)
                {
                    // Only the calibrated points change and the pixel points stay, so the refit
                    // scale comes out in the new unit.
                    VisTools.CogCalibNPointToNPointTool1.Calibration.SetRawCalibratedPoint(i, VisSetup.CalPoints[i, 0], VisSetup.CalPoints[i, 1]);
                }
                VisTools.CogCalibNPointToNPointTool1.Calibration.Calibrate();
            }
        }

        /// <summary>
        /// Fills the base and lid size envelopes: nominal size plus or minus position tolerance and
        /// twice the rotation tolerance, with the base also allowing for the seal-ring reveal. Weld
        /// sequence 1 takes the lid's X range from PartYDim and its Y range from PartXDim while the
        /// base keeps its own axes; the other sequences do the reverse.
        /// </summary>
        public void SetSearchRegion(GarsaRix.VisionSchedule VisSch)
        {
            if (_utility.IWinutil.CurrentSchedule.WeldCyc[0].WeldSequence == 1)
            {
                // For a 0.5 seal ring, PositionTol 0.013, RotationTolX 0.026 and reveal 0.002,
                // MaxX = 0.5 + 0.013 + 0.052 + 0.004 = 0.569.
                BaseSearch.MaxX = VisSch.SealRingSizeX + (VisSch.PositionTol + (2.0 * VisSch.RotationTolX) + (2.0 * VisSch.SealRingReveal));
                // The reveal term is subtracted inside the brackets, so it raises the minimum: 0.5
                // - (0.013 + 0.052 - 0.004) = 0.439.
                BaseSearch.MinX = VisSch.SealRingSizeX - (VisSch.PositionTol + (2.0 * VisSch.RotationTolX) - (2.0 * VisSch.SealRingReveal));
                BaseSearch.MaxY = VisSch.SealRingSizeY + (VisSch.PositionTol + (2.0 * VisSch.RotationTolY) + (2.0 * VisSch.SealRingReveal));
                BaseSearch.MinY = VisSch.SealRingSizeY - (VisSch.PositionTol + (2.0 * VisSch.RotationTolY) - (2.0 * VisSch.SealRingReveal));
                // Lid limits have no reveal term; for a 0.5 part with the same tolerances, the
                // range is 0.435 to 0.565.
                LidSearch.MaxX = PartYDim + (VisSch.PositionTol + (2.0 * VisSch.RotationTolX));
                LidSearch.MinX = PartYDim - (VisSch.PositionTol + (2.0 * VisSch.RotationTolX));
                LidSearch.MaxY = PartXDim + (VisSch.PositionTol + (2.0 * VisSch.RotationTolY));
                LidSearch.MinY = PartXDim - (VisSch.PositionTol + (2.0 * VisSch.RotationTolY));
            }
            else
            {
                // This branch bases the base's X range on SealRingSizeY and its Y range on
                // SealRingSizeX.
                BaseSearch.MaxX = VisSch.SealRingSizeY + (VisSch.PositionTol + (2.0 * VisSch.RotationTolY) + (2.0 * VisSch.SealRingReveal));
                BaseSearch.MinX = VisSch.SealRingSizeY - (VisSch.PositionTol + (2.0 * VisSch.RotationTolY) - (2.0 * VisSch.SealRingReveal));
                BaseSearch.MaxY = VisSch.SealRingSizeX + (VisSch.PositionTol + (2.0 * VisSch.RotationTolX) + (2.0 * VisSch.SealRingReveal));
                BaseSearch.MinY = VisSch.SealRingSizeX - (VisSch.PositionTol + (2.0 * VisSch.RotationTolX) - (2.0 * VisSch.SealRingReveal));
                LidSearch.MaxX = PartXDim + (VisSch.PositionTol + (2.0 * VisSch.RotationTolX));
                LidSearch.MinX = PartXDim - (VisSch.PositionTol + (2.0 * VisSch.RotationTolX));
                LidSearch.MaxY = PartYDim + (VisSch.PositionTol + (2.0 * VisSch.RotationTolY));
                LidSearch.MinY = PartYDim - (VisSch.PositionTol + (2.0 * VisSch.RotationTolY));
            }
        }

        /// <summary>
        /// Builds a new schedule from preferences and the current part size, replaces VisTools with
        /// a fresh wrapper, gives every caliper tool its fixed edge settings, then runs
        /// ComputeVisSch. The schedule and tools are saved only when that succeeds. Returns true on
        /// failure.
        /// </summary>
        public bool SetupVisSch()
        {
            bool ret = false;
            try
            {
                // Preference values are copied, so later preference edits do not reach this
                // schedule until it is set up again.
                VisSch.ImageFill = VisPrefs.PartImageFillPcnt;
                VisSch.CaliperProjectionPixels = VisPrefs.CaliperProjectionPixels;
                VisSch.PartTol = VisPrefs.PartTol;
                VisSch.NestTol = VisPrefs.NestTol;
                VisSch.RotTol = VisPrefs.RotTol;
                VisSch.EdgeAngTol = VisPrefs.EdgeAngleTol;
                // The seal ring starts at the part size; SaveVisSch relies on it being non-zero to
                // keep these values.
                VisSch.SealRingSizeX = PartXDim;
                VisSch.SealRingSizeY = PartYDim;
                VisSch.SealRingReveal = VisPrefs.DfltSealRingReveal;
                VisSch.LidHeightOff = VisPrefs.LidHeightOff;
                VisSch.LidPlaceMax = VisPrefs.LidPlaceMax;
                // Pick and place vision are on, and verification and pattern matching are off, so
                // a new schedule uses the edge tools.
                VisSch.PickVis = true;
                VisSch.PlaceVis = true;
                VisSch.LidPlaceVerify = false;
                VisSch.PatternMatch = false;

                // The old wrapper is dropped before the new one is built; all caliper settings
                // below apply to the new wrapper.
                VisTools = null;
                VisTools = new VisionToolWrapper(true);
                if (VisTools != null)
                {
                    //Configure top left vertical search
                    VisTools.TLLidVertEdgeFind.RunParams.CaliperSearchDirection = CogMisc.DegToRad(-90);
                    VisTools.TLLidVertEdgeFind.RunParams.NumToIgnore = 2;
                    VisTools.TLLidVertEdgeFind.RunParams.DecrementNumToIgnore = true;
                    VisTools.TLLidVertEdgeFind.RunParams.CaliperRunParams.FilterHalfSizeInPixels = 6;
                    VisTools.TLLidVertEdgeFind.RunParams.CaliperRunParams.ContrastThreshold = 75;
                    VisTools.TLLidVertEdgeFind.RunParams.CaliperRunParams.EdgeMode = CogCaliperEdgeModeConstants.SingleEdge;
                    VisTools.TLLidVertEdgeFind.RunParams.CaliperRunParams.Edge0Polarity = CogCaliperPolarityConstants.LightToDark;
                    VisTools.TLLidVertEdgeFind.RunParams.CaliperRunParams.Edge0Position = 0;

                    //Configure top left horizontal search
                    VisTools.TLLidHorzEdgeFind.RunParams.CaliperSearchDirection = CogMisc.DegToRad(-90);
                    VisTools.TLLidHorzEdgeFind.RunParams.NumToIgnore = 2;
                    VisTools.TLLidHorzEdgeFind.RunParams.DecrementNumToIgnore = true;
                    VisTools.TLLidHorzEdgeFind.RunParams.CaliperRunParams.FilterHalfSizeInPixels = 6;
                    VisTools.TLLidHorzEdgeFind.RunParams.CaliperRunParams.ContrastThreshold = 75;
                    VisTools.TLLidHorzEdgeFind.RunParams.CaliperRunParams.EdgeMode = CogCaliperEdgeModeConstants.SingleEdge;
                    VisTools.TLLidHorzEdgeFind.RunParams.CaliperRunParams.Edge0Polarity = CogCaliperPolarityConstants.LightToDark;
                    VisTools.TLLidHorzEdgeFind.RunParams.CaliperRunParams.Edge0Position = 0;

                    //Configure bottom right lid vertical search
                    VisTools.BRLidVertEdgeFind.RunParams.CaliperSearchDirection = CogMisc.DegToRad(90);
                    VisTools.BRLidVertEdgeFind.RunParams.DecrementNumToIgnore = true;
                    VisTools.BRLidVertEdgeFind.RunParams.NumToIgnore = 2;
                    VisTools.BRLidVertEdgeFind.RunParams.CaliperRunParams.FilterHalfSizeInPixels = 6;
                    VisTools.BRLidVertEdgeFind.RunParams.CaliperRunParams.ContrastThreshold = 75;
                    VisTools.BRLidVertEdgeFind.RunParams.CaliperRunParams.EdgeMode = CogCaliperEdgeModeConstants.SingleEdge;
                    VisTools.BRLidVertEdgeFind.RunParams.CaliperRunParams.Edge0Polarity = CogCaliperPolarityConstants.LightToDark;
                    VisTools.BRLidVertEdgeFind.RunParams.CaliperRunParams.Edge0Position = 0;

                    //Configure bottom Right lid horizontal search
                    VisTools.BRLidHorzEdgeFind.RunParams.CaliperSearchDirection = CogMisc.DegToRad(90);
                    VisTools.BRLidHorzEdgeFind.RunParams.NumToIgnore = 2;
                    VisTools.BRLidHorzEdgeFind.RunParams.DecrementNumToIgnore = true;
                    VisTools.BRLidHorzEdgeFind.RunParams.CaliperRunParams.FilterHalfSizeInPixels = 6;
                    VisTools.BRLidHorzEdgeFind.RunParams.CaliperRunParams.ContrastThreshold = 75;
                    VisTools.BRLidHorzEdgeFind.RunParams.CaliperRunParams.EdgeMode = CogCaliperEdgeModeConstants.SingleEdge;
                    VisTools.BRLidHorzEdgeFind.RunParams.CaliperRunParams.Edge0Polarity = CogCaliperPolarityConstants.LightToDark;
                    VisTools.BRLidHorzEdgeFind.RunParams.CaliperRunParams.Edge0Position = 0;

                    //Configure top left base vertical search
                    VisTools.TLBaseVertEdgeFind.RunParams.CaliperSearchDirection = CogMisc.DegToRad(90);
                    VisTools.TLBaseVertEdgeFind.RunParams.NumToIgnore = 2;
                    VisTools.TLBaseVertEdgeFind.RunParams.DecrementNumToIgnore = true;
                    VisTools.TLBaseVertEdgeFind.RunParams.CaliperRunParams.FilterHalfSizeInPixels = 6;
                    VisTools.TLBaseVertEdgeFind.RunParams.CaliperRunParams.ContrastThreshold = 75;
                    VisTools.TLBaseVertEdgeFind.RunParams.CaliperRunParams.EdgeMode = CogCaliperEdgeModeConstants.SingleEdge;
                    VisTools.TLBaseVertEdgeFind.RunParams.CaliperRunParams.Edge0Polarity = CogCaliperPolarityConstants.DarkToLight;
                    VisTools.TLBaseVertEdgeFind.RunParams.CaliperRunParams.Edge0Position = 0;

                    //Configure top left base horizontal search
                    VisTools.TLBaseHorzEdgeFind.RunParams.CaliperSearchDirection = CogMisc.DegToRad(90);
                    VisTools.TLBaseHorzEdgeFind.RunParams.NumToIgnore = 2;
                    VisTools.TLBaseHorzEdgeFind.RunParams.DecrementNumToIgnore = true;
                    VisTools.TLBaseHorzEdgeFind.RunParams.CaliperRunParams.FilterHalfSizeInPixels = 6;
                    VisTools.TLBaseHorzEdgeFind.RunParams.CaliperRunParams.ContrastThreshold = 75;
                    VisTools.TLBaseHorzEdgeFind.RunParams.CaliperRunParams.EdgeMode = CogCaliperEdgeModeConstants.SingleEdge;
                    VisTools.TLBaseHorzEdgeFind.RunParams.CaliperRunParams.Edge0Polarity = CogCaliperPolarityConstants.DarkToLight;
                    VisTools.TLBaseHorzEdgeFind.RunParams.CaliperRunParams.Edge0Position = 0;

                    //Configure bottom right base vertical search
                    VisTools.BRBaseVertEdgeFind.RunParams.CaliperSearchDirection = CogMisc.DegToRad(-90);
                    VisTools.BRBaseVertEdgeFind.RunParams.NumToIgnore = 2;
                    VisTools.BRBaseVertEdgeFind.RunParams.DecrementNumToIgnore = true;
                    VisTools.BRBaseVertEdgeFind.RunParams.CaliperRunParams.FilterHalfSizeInPixels = 6;
                    VisTools.BRBaseVertEdgeFind.RunParams.CaliperRunParams.ContrastThreshold = 75;
                    VisTools.BRBaseVertEdgeFind.RunParams.CaliperRunParams.EdgeMode = CogCaliperEdgeModeConstants.SingleEdge;
                    VisTools.BRBaseVertEdgeFind.RunParams.CaliperRunParams.Edge0Polarity = CogCaliperPolarityConstants.DarkToLight;
                    VisTools.BRBaseVertEdgeFind.RunParams.CaliperRunParams.Edge0Position = 0;

                    //Configure bottom Right base horizontal search
                    VisTools.BRBaseHorzEdgeFind.RunParams.CaliperSearchDirection = CogMisc.DegToRad(-90);
                    VisTools.BRBaseHorzEdgeFind.RunParams.NumToIgnore = 2;
                    VisTools.BRBaseHorzEdgeFind.RunParams.DecrementNumToIgnore = true;
                    VisTools.BRBaseHorzEdgeFind.RunParams.CaliperRunParams.FilterHalfSizeInPixels = 6;
                    VisTools.BRBaseHorzEdgeFind.RunParams.CaliperRunParams.ContrastThreshold = 75;
                    VisTools.BRBaseHorzEdgeFind.RunParams.CaliperRunParams.EdgeMode = CogCaliperEdgeModeConstants.SingleEdge;
                    VisTools.BRBaseHorzEdgeFind.RunParams.CaliperRunParams.Edge0Polarity = CogCaliperPolarityConstants.DarkToLight;
                    VisTools.BRBaseHorzEdgeFind.RunParams.CaliperRunParams.Edge0Position = 0;
                }

                // ComputeVisSch returns true on failure; only a successful computation writes the
                // tool zip and database record.
                if (this.ComputeVisSch(ref VisSch))
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                    SaveVisSch();
                }

            }
            catch (Exception e)
            {
                MessageBox.Show("Unhandled error setting up vision schedule!\r\n" + e.Message);
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Copies the part size from the current schedule and loads its vision record. When one
        /// exists, tolerances and the one-view or two-corner choice are recomputed as in
        /// ComputeVisSch; otherwise SetupVisSch builds and saves defaults. It then makes sure the
        /// tool-group file exists, extracting it from the schedule's zip if needed, rebuilds the
        /// wrapper and refreshes the envelopes.
        /// </summary>
        public void RestoreVisSch()
        {
            bool RetVal = true;
            try
            {
                // PartXDim and PartYDim must be set before SetupVisSch, CheckVisSch and
                // SetSearchRegion, which all read them.
                PartXDim = _utility.IWinutil.CurrentSchedule.PartXDim;
                PartYDim = _utility.IWinutil.CurrentSchedule.PartYDim;
                // Passed by ref so the database lookup can fill the schedule with its stored
                // vision record.
                GarsaRix.Schedule currentSchedule = _utility.IWinutil.CurrentSchedule;
                if (_utility.Database.RetrieveVisionRecord(_utility.IWinutil.CurrentSchedule.ScheduleName, ref currentSchedule))
                {
                    // The loaded record replaces the active schedule, and VisionName is forced to
                    // the schedule name, which the zip lookup below uses.
                    VisSch = currentSchedule.VisSched;
                    VisSch.VisionName = _utility.IWinutil.CurrentSchedule.ScheduleName;
                    // Same tolerance formulas as ComputeVisSch, recomputed from the stored
                    // tolerance settings; the rotation terms use the schedule's part size.
                    VisSch.PositionTol = VisSch.NestTol + VisSch.PartTol + 0.003;
                    VisSch.RotationTolX = currentSchedule.PartXDim * (Math.Sin(VisSch.RotTol * 0.017453292519943278));
                    VisSch.RotationTolY = currentSchedule.PartYDim * Math.Sin(VisSch.RotTol * 0.017453292519943278);

                    // Without weld cycles, the stored TwoCornerVis flag and offsets are kept as
                    // loaded.
                    if (currentSchedule.WeldCyc != null)
                    {
                        // Same fit test and offset formulas as ComputeVisSch, so a changed field
                        // of view can switch a stored schedule between modes.
                        if (currentSchedule.WeldCyc[0].WeldSequence == 1)
                        {
                            if (PartXDim + VisSch.PositionTol + VisSch.RotationTolX > VisSetup.XFov || PartYDim + VisSch.PositionTol + VisSch.RotationTolY > VisSetup.YFov)
                            {
                                VisSch.TwoCornerVis = true;
                                VisSch.PartCtrOffsetX = (PartXDim / 2) - ((VisSetup.XFov * VisSch.ImageFill) - (VisSetup.XFov / 2));
                                VisSch.PartCtrOffsetY = (PartYDim / 2) - ((VisSetup.YFov * VisSch.ImageFill) - (VisSetup.YFov / 2));
                                VisSch.BaseCtrOffsetX = (VisSch.SealRingSizeX / 2) - ((VisSetup.XFov * VisSch.ImageFill) - (VisSetup.XFov / 2));
                                VisSch.BaseCtrOffsetY = (VisSch.SealRingSizeY / 2) - ((VisSetup.YFov * VisSch.ImageFill) - (VisSetup.YFov / 2));
                            }
                            else
                            {
                                VisSch.TwoCornerVis = false;
                                VisSch.PartCtrOffsetX = 0;
                                VisSch.PartCtrOffsetY = 0;
                                VisSch.BaseCtrOffsetX = 0;
                                VisSch.BaseCtrOffsetY = 0;
                            }
                        }
                        else
                        {
                            // Non-1 weld sequences compare the swapped part axes, as ComputeVisSch
                            // does.
                            if (PartYDim + VisSch.PositionTol + VisSch.RotationTolY > VisSetup.XFov || PartXDim + VisSch.PositionTol + VisSch.RotationTolX > VisSetup.YFov)
                            {
                                VisSch.TwoCornerVis = true;
                                VisSch.PartCtrOffsetX = (PartXDim / 2) - ((VisSetup.XFov * VisSch.ImageFill) - (VisSetup.XFov / 2));
                                VisSch.PartCtrOffsetY = (PartYDim / 2) - ((VisSetup.YFov * VisSch.ImageFill) - (VisSetup.YFov / 2));
                                VisSch.BaseCtrOffsetX = (VisSch.SealRingSizeX / 2) - ((VisSetup.XFov * VisSch.ImageFill) - (VisSetup.XFov / 2));
                                VisSch.BaseCtrOffsetY = (VisSch.SealRingSizeY / 2) - ((VisSetup.YFov * VisSch.ImageFill) - (VisSetup.YFov / 2));
                            }
                            else
                            {
                                VisSch.TwoCornerVis = false;
                                VisSch.PartCtrOffsetX = 0;
                                VisSch.PartCtrOffsetY = 0;
                                VisSch.BaseCtrOffsetX = 0;
                                VisSch.BaseCtrOffsetY = 0;
                            }
                        }
                    }

                    // Only set on the database path; schedules built by SetupVisSch do not get
                    // this flag here.
                    VisSch.Loaded = true;
                }
                else
                {
                    // With no stored record, a default schedule is built, configured and saved,
                    // which also writes a new zip for this schedule.
                    SetupVisSch();
                }
                // The constructor deletes this file, so on the first restore the schedule's zip is
                // always unpacked. On later restores it is deleted here when the schedule has its
                // own zip, so that zip is unpacked instead of keeping another schedule's tools.
                if (File.Exists(Application.StartupPath + "\\Data\\VisionData\\" + VisSch.VisionName + ".zip") && File.Exists(VisToolGroupFileName))
                    File.Delete(VisToolGroupFileName);
                // When the working tool file exists, no extraction happens and the wrapper below
                // uses that file as it is.
                FileInfo filReader1 = new System.IO.FileInfo(VisToolGroupFileName);
                if (filReader1.Exists)
                    RetVal = true;
                else
                    RetVal = false;

                // Extraction is tried only when the working file is missing and the schedule's zip
                // exists; otherwise nothing is extracted.
                if (!RetVal)
                {
                    FileInfo filReader2 = new System.IO.FileInfo(Application.StartupPath + "\\Data\\VisionData\\" + VisSch.VisionName + ".zip");
                    if (filReader2.Exists)
                    {
                        using (ZipFile zip = ZipFile.Read(Application.StartupPath + "\\Data\\VisionData\\" + VisSch.VisionName + ".zip"))
                        {
                            // An empty archive stops the restore here, so the wrapper, CheckVisSch
                            // and SetSearchRegion below do not run.
                            if (zip.Entries.Count == 0)
                            {
                                MessageBox.Show("Unable to Restore Vision File for this schedule!");
                                return;
                            }

                            // SaveVisSch stores VisTools.vpp at the archive root, so extracting
                            // into Data puts it back at VisToolGroupFileName, replacing any
                            // existing copy.
                            zip.ExtractAll(Application.StartupPath + @"\Data", ExtractExistingFileAction.OverwriteSilently);
                        }
                    }
                }

                VisTools = new VisionToolWrapper(false);
                // Recomputes and saves the schedule, with the tools just loaded, when the camera
                // orientation, scale or part size has changed since it was stored.
                CheckVisSch();
                // Envelopes are recomputed last, from the part size set above and the final
                // tolerances.
                SetSearchRegion(VisSch);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error reading vision schedule!\r\n" + e.Message);
            }
        }

        /// <summary>
        /// Saves in two independent stages. First it records the acquisition brightness, contrast
        /// and exposure, saves the tool group and zips Data\VisTools.vpp as &lt;schedule
        /// name&gt;.zip under Data\VisionData. Then it updates or inserts the schedule's vision
        /// record in the database. Each stage catches its own errors, so a failed zip still lets
        /// the database save run.
        /// </summary>
        public void SaveVisSch()
        {
            string dummy = String.Empty;
            // A second copy of the tool group, kept under VisionData next to the zips.
            string filename = Application.StartupPath + "\\Data\\VisionData\\VisTools.vpp";
            // The working file path is read through the owner's manager reference, not this
            // instance's field.
            string copyFilename = _utility.VisionMgr.VisToolGroupFileName;
            string fileLoc = string.Empty;
            FileInfo fileCopied = null;
            FileInfo fileEditing = null;
            DirectoryInfo di;

            // Acquisition settings of both cameras are copied into the wrapper's fields before
            // SaveTools. This runs outside the try block, so a failure here ends the method with
            // an exception.
            if (_utility.VisionMgr.VisTools.CogAcqFifoTool1 != null)
            {
                _utility.VisionMgr.VisTools.lidBrightness = _utility.VisionMgr.VisTools.CogAcqFifoTool1.Operator.OwnedBrightnessParams.Brightness;
                _utility.VisionMgr.VisTools.lidContrast = _utility.VisionMgr.VisTools.CogAcqFifoTool1.Operator.OwnedContrastParams.Contrast;
                _utility.VisionMgr.VisTools.lidExposure = _utility.VisionMgr.VisTools.CogAcqFifoTool1.Operator.OwnedExposureParams.Exposure;
            }
            if (_utility.VisionMgr.VisTools.CogAcqFifoTool2 != null)
            {
                _utility.VisionMgr.VisTools.baseBrightness = _utility.VisionMgr.VisTools.CogAcqFifoTool2.Operator.OwnedBrightnessParams.Brightness;
                _utility.VisionMgr.VisTools.baseContrast = _utility.VisionMgr.VisTools.CogAcqFifoTool2.Operator.OwnedContrastParams.Contrast;
                _utility.VisionMgr.VisTools.baseExposure = _utility.VisionMgr.VisTools.CogAcqFifoTool2.Operator.OwnedExposureParams.Exposure;
            }

            try 
            {
                // A missing wrapper is replaced by a fresh one so there is always something to
                // save.
                if (VisTools == null)
                    VisTools = new VisionToolWrapper(true);

                // Writes the tool group to disk before it is copied and zipped.
                VisTools.SaveTools();

                

                // The VisionData folder is created below if missing, before the zip is written
                // into it.
                di = new DirectoryInfo(Application.StartupPath + "\\Data\\VisionData");
                
                fileCopied = new FileInfo(filename);
                fileEditing = new FileInfo(copyFilename);
                // The VisionData copy is refreshed only when both the working file and an earlier
                // copy already exist.
                if (fileEditing.Exists)
                {
                    if (fileCopied.Exists)
                        File.Copy(_utility.VisionMgr.VisToolGroupFileName, filename, true);
                }

                if(!di.Exists)
                    di.Create();

                FileInfo fileInfo = new FileInfo(Application.StartupPath + "\\Data\\VisionData\\" + fileLoc);
                if (fileInfo.Exists)
                {
                    fileInfo.Delete();
                }

                // One archive per schedule, named after the schedule; RestoreVisSch looks for the
                // same name through VisionName.
                fileLoc = _utility.IWinutil.CurrentSchedule.ScheduleName + ".zip";

                // The archive holds only the working tool file.
                using (ZipFile zip = new ZipFile())
                {
                    // The empty directory argument stores the file at the archive root, which
                    // RestoreVisSch relies on when it extracts to Data.
                    zip.AddFile(Application.StartupPath + @"\Data" + @"\VisTools.vpp", "");
                    
                    zip.Save(Application.StartupPath + "\\Data\\VisionData\\" + fileLoc);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            // Database stage: runs even when the zip stage failed.
            try
            {
                // An existing record is updated from the current schedule with this schedule
                // attached.
                if (_utility.Database.VisionName_Exist(_utility.IWinutil.CurrentSchedule.ScheduleName))
                {
                    _utility.IWinutil.CurrentSchedule.VisSched = VisSch;
                    _utility.Database.UpdateDataForVisionTable(_utility.IWinutil.CurrentSchedule, out dummy);
                }
                else
                {
                    // A new record gets the schedule name and part size from the current schedule;
                    // a seal ring of zero X falls back to the part size in both axes.
                    if (VisSch.ScheduleName.Length <= 0)
                        VisSch.ScheduleName = _utility.IWinutil.CurrentSchedule.ScheduleName;
                    _utility.IWinutil.CurrentSchedule.VisSched = VisSch;
                    VisSch.VisionName = _utility.IWinutil.CurrentSchedule.ScheduleName;
                    VisSch.PartXDim = _utility.IWinutil.CurrentSchedule.PartXDim;
                    VisSch.PartYDim = _utility.IWinutil.CurrentSchedule.PartYDim;
                    if (VisSch.SealRingSizeX == 0)
                    {
                        VisSch.SealRingSizeX = VisSch.PartXDim;
                        VisSch.SealRingSizeY = VisSch.PartYDim;
                    }
                    // The current schedule is pointed at this vision schedule both before and
                    // after the insert.
                    _utility.Database.InsertDataForVisionhTable(VisSch, out dummy);
                    _utility.IWinutil.CurrentSchedule.VisSched = VisSch;
                }
            }
            catch
            {
                MessageBox.Show("Error saving vision schedule: Error: " + Environment.NewLine,
                        "Error saving Vision",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Measures the lid with camera 1. It clears the display, resets retry shifts, marks the
        /// lid as failed and acquires an image. In two-corner mode it measures the top-left corner,
        /// moves to the bottom-right view, measures there and combines the corners; in one view it
        /// measures once. With fCheck false it only moves the stage to the bottom-right view and
        /// returns false. Returns LidPos.VisErr, so true means failure.
        /// </summary>
        public bool PickVision(ref GarsaRix.VisionSchedule VisSch, Cognex.VisionPro.Display.CogDisplay cogDisplay, bool fCheck)
        {
            cogDisplay.UIThread(() => cogDisplay.InteractiveGraphics.Clear());
            cogDisplay.UIThread(() => cogDisplay.StaticGraphics.Clear());
            // Shifts from a previous measurement must not carry into this one's corner
            // coordinates.
            TLVertOffset = 0;
            TLHorzOffset = 0;
            BRVertOffset = 0;
            BRHorzOffset = 0;
            // Starts as failed, so any early return or exception leaves the lid marked bad.
            LidPos.VisErr = true;
            try
            {
                // Clearing the image first lets the loop below run at least once.
                VisTools.CurrentImage = null;
                while (VisTools.CurrentImage == null)
                {
                    VisTools.CogAcqFifoTool1.Run();
                    // The cast throws for an image that is not 8-bit grey; the catch below then
                    // returns failure. The loop blocks until the acquisition returns an image,
                    // pausing 500 ms and pumping messages on each pass.
                    VisTools.CurrentImage = (CogImage8Grey)VisTools.CogAcqFifoTool1.OutputImage;
                    System.Threading.Thread.Sleep(500);
                    Application.DoEvents();
                }
                // fCheck false skips measurement entirely; only the stage move to the bottom-right
                // view runs.
                if (fCheck)
                {
                    // Two-corner mode needs the stage move between corners, so the order is
                    // top-left, move, bottom-right.
                    if (VisSch.TwoCornerVis)
                    {
                        bool TPCVisErr = false;
                        bool BPCVisErr = false;

                        if (VisSch.PatternMatch)
                        {
                            // The top-left result is held back until after the move, so the stage
                            // moves to the bottom-right view even when the top-left measurement
                            // failed.
                            TPCVisErr = DoTopLeftCornerPickVisionPM(ref VisSch, cogDisplay);
                        }
                        else
                        {
                            TPCVisErr = DoTopLeftCornerPickVision(ref VisSch, cogDisplay);
                        }

                        // A failed move ends the measurement before the bottom-right tools run.
                        if (Mov2BRCorner(ref VisSch, false) == true)
                        {
                            LidPos.VisErr = true;
                            return true;
                        }

                        // The same method family (pattern or edge) is used at both corners.
                        if (VisSch.PatternMatch)
                        {
                            BPCVisErr = DoBottomRightCornerPickVisionPM(ref VisSch, cogDisplay);
                        }
                        else
                        {
                            BPCVisErr = DoBottomRightCornerPickVision(ref VisSch, cogDisplay);
                        }

                        // The corners are combined only when both were found.
                        if (TPCVisErr || BPCVisErr)
                        {
                            LidPos.VisErr = true;
                            return true;
                        }

                        // The compute methods return true when the corners are out of tolerance,
                        // and that becomes the lid's error state.
                        if (VisSch.PatternMatch)
                        {
                            LidPos.VisErr = ComputeLidCenterAndRotationUsing2PointFromPM(ref VisSch);
                        }
                        else
                        {
                            LidPos.VisErr = ComputeLidCenterAndRotationUsing2PointFromEdges(ref VisSch);
                        }
                        // Logs whatever LidPos holds, including values from a failed tolerance
                        // check.
                        LogLidInfo();

                        // When requested, moves the stage by -PartCtrOffset so the part centre
                        // returns under the camera.
                        if (_utility.fFindLid)
                            Mov2Center(ref VisSch);
                        return LidPos.VisErr;
                    }
                    else
                    {
                        // One-view mode runs the whole-lid tools on the image acquired above.
                        if (VisSch.PatternMatch)
                        {
                            if (RunVis(RunVisMode.LidFindPM))
                            {
                                LidPos.VisErr = true;                          
                            }
                            else
                            {
                                cogDisplay.UIThread(() => cogDisplay.InteractiveGraphics.Clear());
                                cogDisplay.UIThread(() => cogDisplay.Image = VisTools.CogAcqFifoTool1.OutputImage);
                                cogDisplay.UIThread(() => cogDisplay.Fit(true));
                                // A pattern run without errors can still find nothing; an empty
                                // result list counts as a failed lid.
                                if (VisTools.LidPatMatch.Results != null && VisTools.LidPatMatch.Results.Count != 0)
                                {
                                    LidPos.VisErr = ComputeLidCenterAndRotationFromPM(ref VisSch);
                                    LogLidInfo();
                                    DrawResultPattern(VisTools.LidPatMatch, cogDisplay);
                                }
                                else
                                {
                                    LidPos.VisErr = true;
                                }
                            }
                        }
                        else
                        {
                            // An edge run error returns at once; otherwise the four edges are
                            // combined into centre, rotation and size.
                            if (RunVis(RunVisMode.LidFind))
                            {
                                LidPos.VisErr = true;
                                return true;
                            }
                            cogDisplay.UIThread(() => cogDisplay.InteractiveGraphics.Clear());
                            cogDisplay.UIThread(() => cogDisplay.Image = VisTools.CogAcqFifoTool1.OutputImage);
                            cogDisplay.UIThread(() => cogDisplay.Fit(true));
                            // Only the method's return value sets the error state here; no
                            // separate check of found points is made first.
                            LidPos.VisErr = ComputeLidCenterAndRotationFromEdges(ref VisSch);                         
                        }
                        LogLidInfo();
                    }
                }
                else
                {
                    // Sends the bottom-right move with the lid offsets; in one-view schedules
                    // these offsets are zero.
                    Mov2BRCorner(ref VisSch, false);
                    return false;
                }
                // False only when a compute method cleared the error.
                return LidPos.VisErr;
            }
            catch
            {
                LidPos.VisErr = true;
                return true;
            }
        }

        /// <summary>
        /// Copies the lid result into the owner's run log.
        /// </summary>
        private void LogLidInfo()
        {
            _utility.Log.LidCenterX = LidPos.XCtr;
            _utility.Log.LidCenterY = LidPos.YCtr;
            _utility.Log.LidRot = LidPos.Rot;
            _utility.Log.LidDimX = LidPos.XDim;
            _utility.Log.LidDimY = LidPos.YDim;
        }

        /// <summary>
        /// Runs the top-left lid tools and checks that the two found edges are square. If they are
        /// not within EdgeAngTol, it shifts the stage by 0.01 in both axes and runs once more. When
        /// the edges pass, it intersects them and marks the corner on the display. Returns true on
        /// failure.
        /// </summary>
        private bool DoTopLeftCornerPickVision(ref GarsaRix.VisionSchedule VisSch, Cognex.VisionPro.Display.CogDisplay cogDisplay)
        {
            bool tempError = false;
            double a1 = 0;
            double a2 = 0;
            double aDif;
            CornerIntesect iLidCorner = new CornerIntesect();

            //Setup and run lid search preset to top left
            if (RunVis(RunVisMode.LidFindTLC))
            {
                // A tool error marks the lid failed and skips the image save below.
                LidPos.VisErr = true;
                return true;
            }
            // The display shows the freshly acquired image before any marker is added.
            cogDisplay.UIThread(() => cogDisplay.InteractiveGraphics.Clear());
            cogDisplay.UIThread(() => cogDisplay.Image = VisTools.CogAcqFifoTool1.OutputImage);
            cogDisplay.UIThread(() => cogDisplay.Fit(true));
            // Both edges must produce a line, or the corner fails.
            if (VisTools.TLLidVertEdgeFind.Results.GetLine() != null && VisTools.TLLidHorzEdgeFind.Results.GetLine() != null)
            {
                LineA = VisTools.TLLidVertEdgeFind.Results.GetLine();
                LineB = VisTools.TLLidHorzEdgeFind.Results.GetLine();
                a1 = CogMisc.RadToDeg(LineA.Rotation);
                a2 = CogMisc.RadToDeg(LineB.Rotation);
                // Deviation from a right angle: a vertical edge at 92 degrees and a horizontal
                // edge at 0 give |-92 + 0 + 90| = 2, which passes a 3-degree tolerance.
                aDif = Math.Abs(-a1 + a2 + 90);
                if (aDif > VisSch.EdgeAngTol)
                {
                    // The shift is kept in these fields so
                    // ComputeLidCenterAndRotationUsing2PointFromEdges can subtract it from the
                    // corner later.
                    TLVertOffset = 0.01;
                    TLHorzOffset = 0.01;

                    // Relative move of 0.01 × 20000 = 200 on each axis; its result is not checked.
                    Mov2NewSpot(TLHorzOffset * 20000, TLVertOffset * 20000);

                    // The retry uses the same tools at the shifted stage position.
                    if (RunVis(RunVisMode.LidFindTLC))
                    {
                        BasePos.VisErr = true;
                        return true;
                    }
                    cogDisplay.UIThread(() => cogDisplay.InteractiveGraphics.Clear());
                    cogDisplay.UIThread(() => cogDisplay.Image = VisTools.CogAcqFifoTool1.OutputImage);
                    cogDisplay.UIThread(() => cogDisplay.Fit(true));
                    
                    // The second attempt fails if either line is missing or the angle still
                    // exceeds tolerance; no third attempt is made.
                    if (VisTools.TLLidVertEdgeFind.Results.GetLine() != null && VisTools.TLLidHorzEdgeFind.Results.GetLine() != null)
                    {
                        LineA = VisTools.TLLidVertEdgeFind.Results.GetLine();
                        LineB = VisTools.TLLidHorzEdgeFind.Results.GetLine();

                        a1 = CogMisc.RadToDeg(LineA.Rotation);
                        a2 = CogMisc.RadToDeg(LineB.Rotation);
                        aDif = Math.Abs(-a1 + a2 + 90);
                        if (aDif > VisSch.EdgeAngTol)
                        {
                            tempError = true;
                        }
                    }
                    else
                    {
                        tempError = true;
                    }
                }

                // The corner is intersected and drawn only for edges that passed the checks.
                if (tempError == false)
                {
                    // The calibration tool's output image gives the coordinate space for the
                    // intersection, so the corner comes out in calibrated units.
                    CalImage = VisTools.CogCalibNPointToNPointTool1.OutputImage;
                    string SelSpace = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                    // A false result from the intersection, such as for parallel lines, counts as
                    // a failure.
                    tempError = !CogMath.IntersectLineLine(LineA, LineB, CalImage, out iLidCorner.NumPoints, out iLidCorner.X, out iLidCorner.Y, out iLidCorner.Rot);
                    DrawSmallXCircle(iLidCorner.X, iLidCorner.Y, SelSpace, cogDisplay);
                }
            }
            else
            {
                tempError = true;
            }

            // The image is saved when the option is on, whether the corner passed or failed.
            if (_utility.SaveImages)
            {
                SaveDisplayedImage(cogDisplay);
            }
            return tempError;
        }

        /// <summary>
        /// Runs the top-left lid pattern tool and requires exactly one match with a pose, then
        /// marks its position and match region. Zero or several matches count as a failure. Returns
        /// true on failure.
        /// </summary>
        private bool DoTopLeftCornerPickVisionPM(ref GarsaRix.VisionSchedule VisSch, Cognex.VisionPro.Display.CogDisplay cogDisplay)
        {
            bool tempError = false;
            //Setup and run lid search preset to top left
            if (RunVis(RunVisMode.TLCLidFindPM))
            {
                LidPos.VisErr = true;
                tempError = true;
            }
            // The display is updated even after a failed run, showing the tool's input image.
            cogDisplay.UIThread(() => cogDisplay.Image = VisTools.TLCLidPatMatch.InputImage);
            cogDisplay.UIThread(() => cogDisplay.Fit(true));

            // Exactly one result is required here, since the two-point compute reads Results[0] as
            // the corner.
            if (VisTools.TLCLidPatMatch.Results != null && VisTools.TLCLidPatMatch.Results.Count == 1 &&
                VisTools.TLCLidPatMatch.Results[0].GetPose() != null)
            {
                string SelSpace = VisTools.TLCLidPatMatch.InputImage.SelectedSpaceName;
                double TransX = VisTools.TLCLidPatMatch.Results[0].GetPose().TranslationX;
                double TransY = VisTools.TLCLidPatMatch.Results[0].GetPose().TranslationY;
                DrawSmallXCircle(TransX, TransY, SelSpace, cogDisplay);
                DrawResultPattern(VisTools.TLCLidPatMatch, cogDisplay);
            }
            else
            {
                LidPos.VisErr = true;
                tempError = true;
            }

            if (_utility.SaveImages)
            {
                SaveDisplayedImage(cogDisplay);
            }
            return tempError;
        }

        /// <summary>
        /// Runs the bottom-right lid tools with the same square-edge check and single retry as the
        /// top-left corner, storing its shift in the BR fields. It only validates the edges: the
        /// corner is not intersected, drawn or saved here. Returns true on failure.
        /// </summary>
        private bool DoBottomRightCornerPickVision(ref GarsaRix.VisionSchedule VisSch, Cognex.VisionPro.Display.CogDisplay cogDisplay)
        {
            bool tempError = false;
            double a1 = 0;
            double a2 = 0;

            //Setup and run lid search preset to bot right
            if (RunVis(RunVisMode.LidFindBRC))
            {
                LidPos.VisErr = true;
                return true;
            }
            cogDisplay.UIThread(() => cogDisplay.InteractiveGraphics.Clear());
            cogDisplay.UIThread(() => cogDisplay.StaticGraphics.Clear());
            cogDisplay.UIThread(() => cogDisplay.Image = VisTools.CogAcqFifoTool1.OutputImage);
            cogDisplay.UIThread(() => cogDisplay.Fit(true));

            // Both bottom-right edges must give lines, or the corner fails.
            if (VisTools.BRLidVertEdgeFind.Results.GetLine() != null && VisTools.BRLidHorzEdgeFind.Results.GetLine() != null)
            {
                LineA = VisTools.BRLidVertEdgeFind.Results.GetLine();
                LineB = VisTools.BRLidHorzEdgeFind.Results.GetLine();
                a1 = CogMisc.RadToDeg(LineA.Rotation);
                a2 = CogMisc.RadToDeg(LineB.Rotation);
                // Same right-angle deviation as the top-left check; 90 and 0 degrees give |-90 + 0
                // + 90| = 0.
                double aDif = Math.Abs(-a1 + a2 + 90);
                if (aDif > VisSch.EdgeAngTol)
                {
                    // This shift is made from the bottom-right view and adds to any top-left shift
                    // already taken.
                    BRVertOffset = 0.01;
                    BRHorzOffset = 0.01;

                    Mov2NewSpot(BRHorzOffset * 20000, BRVertOffset * 20000);

                    if (RunVis(RunVisMode.LidFindBRC))
                    {
                        LidPos.VisErr = true;
                        return true;
                    }
                    cogDisplay.UIThread(() => cogDisplay.InteractiveGraphics.Clear());
                    cogDisplay.UIThread(() => cogDisplay.Image = VisTools.CogAcqFifoTool1.OutputImage);
                    cogDisplay.UIThread(() => cogDisplay.Fit(true));
                    if (VisTools.BRLidVertEdgeFind.Results.GetLine() != null && VisTools.BRLidHorzEdgeFind.Results.GetLine() != null)
                    {
                        LineA = VisTools.BRLidVertEdgeFind.Results.GetLine();
                        LineB = VisTools.BRLidHorzEdgeFind.Results.GetLine();

                        a1 = CogMisc.RadToDeg(LineA.Rotation);
                        a2 = CogMisc.RadToDeg(LineB.Rotation);
                        aDif = Math.Abs(-a1 + a2 + 90);
                        if (aDif > VisSch.EdgeAngTol)
                        {
                            tempError = true;
                        }
                    }
                    else
                    {
                        tempError = true;
                    }
                }
            }
            else
            {
                tempError = true;
            }
            // Returns without saving an image, unlike the top-left method.
            return tempError;
        }

        /// <summary>
        /// Runs the bottom-right lid pattern tool and fails only when there is no match. Any
        /// non-zero count passes, and later code reads Results[0].
        /// </summary>
        private bool DoBottomRightCornerPickVisionPM(ref GarsaRix.VisionSchedule VisSch, Cognex.VisionPro.Display.CogDisplay cogDisplay)
        {
            bool tempError = false;
            //Setup and run lid search preset to bot right
            if (RunVis(RunVisMode.BRCLidFindPM))
            {
                LidPos.VisErr = true;
                tempError = true;
            }
            cogDisplay.UIThread(() => cogDisplay.InteractiveGraphics.Clear());
            cogDisplay.UIThread(() => cogDisplay.StaticGraphics.Clear());
            cogDisplay.UIThread(() => cogDisplay.Image = VisTools.BRCLidPatMatch.InputImage);
            cogDisplay.UIThread(() => cogDisplay.Fit(true));
            // A missing or empty result list is a failure; no pose check is made here.
            if (VisTools.BRCLidPatMatch.Results == null || VisTools.BRCLidPatMatch.Results.Count == 0)
            {
                LidPos.VisErr = true;
                tempError = true;
            }
            return tempError;
        }

        /// <summary>
        /// Measures the base with camera 2, following the same steps as PickVision but with the
        /// base tools, base offsets and BasePos. After a good two-corner measurement it stores
        /// LastBase and can move the stage back to the base centre. Returns BasePos.VisErr, so true
        /// means failure.
        /// </summary>
        public bool PlaceVision(ref GarsaRix.VisionSchedule VisSch, Cognex.VisionPro.Display.CogDisplay cogDisplay, bool fCheck)
        {
            cogDisplay.UIThread(() => cogDisplay.InteractiveGraphics.Clear());
            cogDisplay.UIThread(() => cogDisplay.StaticGraphics.Clear());
            TLVertOffset = 0;
            TLHorzOffset = 0;
            BRVertOffset = 0;
            BRHorzOffset = 0;
            BasePos.VisErr = true;

            try
            {
                // Same blocking acquisition loop as PickVision, on the second acquisition tool.
                VisTools.CurrentImage = null;
                while (VisTools.CurrentImage == null)
                {
                    VisTools.CogAcqFifoTool2.Run();
                    VisTools.CurrentImage = (CogImage8Grey)VisTools.CogAcqFifoTool2.OutputImage;
                    System.Threading.Thread.Sleep(500);
                    Application.DoEvents();
                }
                // fCheck false only moves to the bottom-right view, using the base offsets.
                if (fCheck)
                {
                    if (VisSch.TwoCornerVis)
                    {
                        bool TPCVisErr = false;
                        bool BPCVisErr = false;

                        if (VisSch.PatternMatch)
                        {
                            TPCVisErr = DoTopLeftCornerPlaceVisionPM(ref VisSch, cogDisplay);
                        }
                        else
                        {
                            TPCVisErr = DoTopLeftCornerPlaceVision(ref VisSch, cogDisplay);
                        }

                        // true selects the base offsets for the move between corners.
                        if (Mov2BRCorner(ref VisSch, true) == true)
                        {
                            BasePos.VisErr = true;
                            return true;
                        }

                        if (VisSch.PatternMatch)
                        {
                            BPCVisErr = DoBottomRightCornerPlaceVisionPM(ref VisSch, cogDisplay);
                        }
                        else
                        {
                            BPCVisErr = DoBottomRightCornerPlaceVision(ref VisSch, cogDisplay);
                        }

                        if (TPCVisErr || BPCVisErr)
                        {
                            BasePos.VisErr = true;
                            return true;
                        }
                        if (VisSch.PatternMatch)
                        {
                            BasePos.VisErr = ComputeBaseCenterAndRotationUsing2PointFromPM(ref VisSch);
                        }
                        else
                        {
                            BasePos.VisErr = ComputeBaseCenterAndRotationUsing2PointFromEdges(ref VisSch);
                        }

                        // LastBase is stored even when the tolerance check failed;
                        // VerifyPlaceVision later compares sizes against it.
                        LastBase = BasePos;
                        LogBaseInfo();
                        // Moves by -BaseCtrOffset × 20000, with the axes swapped when the owner
                        // reports a rotated part.
                        if (_utility.fFindBase)
                        {
                            if (_utility.Rotated == false)
                                Mov2NewSpot(-VisSch.BaseCtrOffsetX * 20000, -VisSch.BaseCtrOffsetY * 20000);
                            else
                                Mov2NewSpot(-VisSch.BaseCtrOffsetY * 20000, -VisSch.BaseCtrOffsetX * 20000);
                        }
                        return BasePos.VisErr;
                    }
                    else
                    {
                        // One-view pattern mode uses the whole-base pattern tool on the image
                        // acquired above.
                        if (VisSch.PatternMatch)
                        {
                            if (RunVis(RunVisMode.BaseFindPM))
                            {
                                BasePos.VisErr = true;
                            }
                            else
                            {
                                cogDisplay.UIThread(() => cogDisplay.InteractiveGraphics.Clear());
                                cogDisplay.UIThread(() => cogDisplay.Image = VisTools.CogAcqFifoTool2.OutputImage);
                                cogDisplay.UIThread(() => cogDisplay.Fit(true));
                                if (VisTools.BasePatMatch.Results != null && VisTools.BasePatMatch.Results.Count != 0)
                                {
                                    BasePos.VisErr = ComputeBaseCenterAndRotationFromPM(ref VisSch);
                                    LastBase = BasePos;
                                    LogBaseInfo();
                                    DrawResultPattern(VisTools.BasePatMatch, cogDisplay);
                                }
                                else
                                {
                                    BasePos.VisErr = true;
                                }
                            }
                        }
                        else
                        {
                            if (RunVis(RunVisMode.BaseFind))
                            {
                                BasePos.VisErr = true;
                                return true;
                            }
                            cogDisplay.UIThread(() => cogDisplay.InteractiveGraphics.Clear());
                            cogDisplay.UIThread(() => cogDisplay.Image = VisTools.CogAcqFifoTool2.OutputImage);
                            cogDisplay.UIThread(() => cogDisplay.Fit(true));
                            BasePos.VisErr = ComputeBaseCenterAndRotationFromEdges(ref VisSch);
                            LastBase = BasePos;
                        }
                        LogBaseInfo();
                    }
                }
                else
                {
                    // BasePos.VisErr stays true from the start of the method, although false is
                    // returned.
                    Mov2BRCorner(ref VisSch, true);
                    return false;
                }
                return BasePos.VisErr;
            }
            catch
            {
                BasePos.VisErr = true;
                return true;
            }
        }


        /// <summary>
        /// Copies the base result into the owner's run log.
        /// </summary>
        private void LogBaseInfo()
        {
            _utility.Log.BaseCenterX = BasePos.XCtr;
            _utility.Log.BaseCenterY = BasePos.YCtr;
            _utility.Log.BaseRot = BasePos.Rot;
            _utility.Log.BaseDimX = BasePos.XDim;
            _utility.Log.BaseDimY = BasePos.YDim;
        }

        /// <summary>
        /// Runs the top-left base tools with the same square-edge check and single 0.01 retry as
        /// the lid version, then intersects and marks the corner. The intersection uses the
        /// calibration tool's output image, the same space as for the lid. Returns true on failure.
        /// </summary>
        private bool DoTopLeftCornerPlaceVision(ref GarsaRix.VisionSchedule VisSch, Cognex.VisionPro.Display.CogDisplay cogDisplay)
        {
            bool tempError = false;
            double a1 = 0;
            double a2 = 0;
            double aDif;
            CornerIntesect iBaseCorner = new CornerIntesect();

            //Setup and run lid search preset to top left
            if (RunVis(RunVisMode.BaseFindTLC))
            {
                BasePos.VisErr = true;
                return true;
            }
            // Unlike the bottom-right method, the display's graphics are not cleared before the
            // image is shown.
            cogDisplay.UIThread(() => cogDisplay.Image = VisTools.CogAcqFifoTool2.OutputImage);
            cogDisplay.UIThread(() => cogDisplay.Fit(true));
            if (VisTools.TLBaseVertEdgeFind.Results.GetLine() != null && VisTools.TLBaseHorzEdgeFind.Results.GetLine() != null)
            {
                LineA = VisTools.TLBaseVertEdgeFind.Results.GetLine();
                LineB = VisTools.TLBaseHorzEdgeFind.Results.GetLine();
                a1 = CogMisc.RadToDeg(LineA.Rotation);
                a2 = CogMisc.RadToDeg(LineB.Rotation);
                aDif = Math.Abs(-a1 + a2 + 90);
                // Same right-angle test as for the lid: |-a1 + a2 + 90| against EdgeAngTol.
                if (aDif > VisSch.EdgeAngTol)
                {
                    TLVertOffset = 0.01;
                    TLHorzOffset = 0.01;

                    Mov2NewSpot(TLHorzOffset * 20000, TLVertOffset * 20000);

                    if (RunVis(RunVisMode.BaseFindTLC))
                    {
                        BasePos.VisErr = true;
                        return true;
                    }
                    cogDisplay.UIThread(() => cogDisplay.Image = VisTools.CogAcqFifoTool2.OutputImage);
                    cogDisplay.UIThread(() => cogDisplay.Fit(true));
                    if (VisTools.TLBaseVertEdgeFind.Results.GetLine() != null && VisTools.TLBaseHorzEdgeFind.Results.GetLine() != null)
                    {
                        LineA = VisTools.TLBaseVertEdgeFind.Results.GetLine();
                        LineB = VisTools.TLBaseHorzEdgeFind.Results.GetLine();

                        a1 = CogMisc.RadToDeg(LineA.Rotation);
                        a2 = CogMisc.RadToDeg(LineB.Rotation);
                        aDif = Math.Abs(-a1 + a2 + 90);
                        if (aDif > VisSch.EdgeAngTol)
                            tempError = true;
                    }
                    else
                    {
                        tempError = true;
                    }
                }
                if (tempError == false)
                {
                    // The corner is computed only for the intersection marker; the compute methods
                    // intersect the lines again later.
                    CalImage = VisTools.CogCalibNPointToNPointTool1.OutputImage;
                    string SelSpace = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                    tempError = !CogMath.IntersectLineLine(LineA, LineB, CalImage, out iBaseCorner.NumPoints, out iBaseCorner.X, out iBaseCorner.Y, out iBaseCorner.Rot);
                    DrawSmallXCircle(iBaseCorner.X, iBaseCorner.Y, SelSpace, cogDisplay);
                }

            }
            else
                tempError = true;
            // The image is saved when the option is on, whatever the outcome.
            if (_utility.SaveImages)
                SaveDisplayedImage(cogDisplay);
            return tempError;
        }

        /// <summary>
        /// Runs the top-left base pattern tool, requiring exactly one match with a pose before
        /// marking it. Returns true on failure.
        /// </summary>
        private bool DoTopLeftCornerPlaceVisionPM(ref GarsaRix.VisionSchedule VisSch, Cognex.VisionPro.Display.CogDisplay cogDisplay)
        {
            bool tempError = false;
            //Setup and run lid search preset to top left
            if (RunVis(RunVisMode.TLCBaseFindPM))
            {
                LidPos.VisErr = true;
                tempError = true;
            }
            cogDisplay.UIThread(() => cogDisplay.Image = VisTools.TLCBasePatMatch.InputImage);
            cogDisplay.UIThread(() => cogDisplay.Fit(true));
            // Exactly one match is needed, since the two-point compute reads Results[0].
            if (VisTools.TLCBasePatMatch.Results != null && VisTools.TLCBasePatMatch.Results.Count == 1 &&
                VisTools.TLCBasePatMatch.Results[0].GetPose() != null)
            {
                string SelSpace = VisTools.TLCBasePatMatch.InputImage.SelectedSpaceName;
                double TransX = VisTools.TLCBasePatMatch.Results[0].GetPose().TranslationX;
                double TransY = VisTools.TLCBasePatMatch.Results[0].GetPose().TranslationY;
                DrawSmallXCircle(TransX, TransY, SelSpace, cogDisplay);
                DrawResultPattern(VisTools.TLCBasePatMatch, cogDisplay);
            }
            else
            {
                BasePos.VisErr = true;
                tempError = true;
            }
            if (_utility.SaveImages)
            {
                SaveDisplayedImage(cogDisplay);
            }
            return tempError;
        }

        /// <summary>
        /// Runs the bottom-right base tools with the square-edge check and single retry, recording
        /// the BR shift. It neither intersects nor draws the corner. Returns true on failure.
        /// </summary>
        private bool DoBottomRightCornerPlaceVision(ref GarsaRix.VisionSchedule VisSch, Cognex.VisionPro.Display.CogDisplay cogDisplay)
        {
            bool tempError = false;
            double a1 = 0;
            double a2 = 0;

            //Setup and run lid search preset to top left
            if (RunVis(RunVisMode.BaseFindBRC))
            {
                BasePos.VisErr = true;
                return true;
            }
            cogDisplay.UIThread(() => cogDisplay.InteractiveGraphics.Clear());
            cogDisplay.UIThread(() => cogDisplay.StaticGraphics.Clear());
            cogDisplay.UIThread(() => cogDisplay.Image = VisTools.CogAcqFifoTool2.OutputImage);
            cogDisplay.UIThread(() => cogDisplay.Fit(true));
            if (VisTools.BRBaseVertEdgeFind.Results.GetLine() != null && VisTools.BRBaseHorzEdgeFind.Results.GetLine() != null)
            {
                LineA = VisTools.BRBaseVertEdgeFind.Results.GetLine();
                LineB = VisTools.BRBaseHorzEdgeFind.Results.GetLine();
                a1 = CogMisc.RadToDeg(LineA.Rotation);
                a2 = CogMisc.RadToDeg(LineB.Rotation);
                double aDif = Math.Abs(-a1 + a2 + 90);
                // A deviation over EdgeAngTol triggers the 200-unit shift and one retry.
                if (aDif > VisSch.EdgeAngTol)
                {
                    BRVertOffset = 0.01;
                    BRHorzOffset = 0.01;

                    Mov2NewSpot(BRHorzOffset * 20000, BRVertOffset * 20000);

                    if (RunVis(RunVisMode.BaseFindBRC))
                    {
                        BasePos.VisErr = true;
                        return true;
                    }

                    cogDisplay.UIThread(() => cogDisplay.InteractiveGraphics.Clear());
                    cogDisplay.UIThread(() => cogDisplay.Image = VisTools.CogAcqFifoTool2.OutputImage);
                    cogDisplay.UIThread(() => cogDisplay.Fit(true));

                    if (VisTools.BRBaseVertEdgeFind.Results.GetLine() != null && VisTools.BRBaseHorzEdgeFind.Results.GetLine() != null)
                    {
                        LineA = VisTools.BRBaseVertEdgeFind.Results.GetLine();
                        LineB = VisTools.BRBaseHorzEdgeFind.Results.GetLine();

                        a1 = CogMisc.RadToDeg(LineA.Rotation);
                        a2 = CogMisc.RadToDeg(LineB.Rotation);
                        aDif = Math.Abs(-a1 + a2 + 90);
                        if (aDif > VisSch.EdgeAngTol)
                            tempError = true;
                    }
                    else
                    {
                        tempError = true;
                    }
                }
            }
            else
            {
                tempError = true;
            }
            return tempError;
        }

        /// <summary>
        /// Runs the bottom-right base pattern tool and fails only when no match was found.
        /// </summary>
        private bool DoBottomRightCornerPlaceVisionPM(ref GarsaRix.VisionSchedule VisSch, Cognex.VisionPro.Display.CogDisplay cogDisplay)
        {
            bool tempError = false;
            //Setup and run lid search preset to top left
            if (RunVis(RunVisMode.BRCBaseFindPM))
            {
                LidPos.VisErr = true;
                tempError = true;
            }
            cogDisplay.UIThread(() => cogDisplay.InteractiveGraphics.Clear());
            cogDisplay.UIThread(() => cogDisplay.StaticGraphics.Clear());
            cogDisplay.UIThread(() => cogDisplay.Image = VisTools.BRCBasePatMatch.InputImage);
            cogDisplay.UIThread(() => cogDisplay.Fit(true));
            // Any non-zero match count passes.
            if (VisTools.BRCBasePatMatch.Results == null || VisTools.BRCBasePatMatch.Results.Count == 0)
            {
                LidPos.VisErr = true;
                tempError = true;
            }
            return tempError;
        }

        /// <summary>
        /// Adds the match-region outline of the tool's first result as a static graphic. Callers
        /// check that a result exists first, since indexing an empty result list throws.
        /// </summary>
        private void DrawResultPattern(CogPMAlignTool tool, Cognex.VisionPro.Display.CogDisplay display)
        {
            // Only the first match is drawn, even when the tool found more.
            CogCompositeShape resultPattern = tool.Results[0].CreateResultGraphics(CogPMAlignResultGraphicConstants.MatchRegion);
            display.UIThread(() => display.StaticGraphics.Add(resultPattern, "Result Pattern"));
        }

        /// <summary>
        /// Draws a green, non-interactive rectangle anchored at a found corner, in the given space,
        /// turned by the measured rotation. Lid and base each reuse their own shared rectangle.
        /// </summary>
        private void DrawCorner(double cornerX, double cornerY, double xLen, double yLen, double rotation, string spaceName,
            bool isLid, bool isTopLeft, Cognex.VisionPro.Display.CogDisplay cogDisplay)
        {
            double rot = 0;

            // Top-left corners turn by rotation - 90 degrees and the other corners by 90 -
            // rotation; for a rotation of 1.5, a bottom-right corner gets 88.5 degrees.
            if (isTopLeft)
                rot = CogMisc.DegToRad(rotation - 90);
            else
                rot = CogMisc.DegToRad(90 - rotation);

            if (isLid)
            {
                cLidRect.Interactive = false;
                cLidRect.Color = CogColorConstants.Green;
                cLidRect.SelectedSpaceName = spaceName;
                // The test holds only when bit 0x10 is set and bit 0x40 is clear; then xLen is
                // passed as the first length, otherwise the lengths are swapped.
                if ((_utility._inp[0] & 0x50) == 0x10)
                    cLidRect.SetOriginLengthsRotationSkew(cornerX, cornerY, xLen, yLen, rot, 0);
                else
                    cLidRect.SetOriginLengthsRotationSkew(cornerX, cornerY, yLen, xLen, rot, 0);
                cogDisplay.UIThread(() => cogDisplay.InteractiveGraphics.Add(cLidRect, "ResultRectangle", false));
            }
            else
            {
                cBaseRect.Interactive = false;
                cBaseRect.Color = CogColorConstants.Green;
                cBaseRect.SelectedSpaceName = spaceName;
                // The base rectangle uses the same input-bit test to order its lengths.
                if ((_utility._inp[0] & 0x50) == 0x10)
                    cBaseRect.SetOriginLengthsRotationSkew(cornerX, cornerY, xLen, yLen, rot, 0);
                else
                    cBaseRect.SetOriginLengthsRotationSkew(cornerX, cornerY, yLen, xLen, rot, 0);
                cogDisplay.UIThread(() => cogDisplay.InteractiveGraphics.Add(cBaseRect, "ResultRectangle", false));
            }
        }

        /// <summary>
        /// Marks a point with a small green circle and crosshair in the given space. The radius is
        /// 5 percent of the smaller LidSearch minimum, also when marking base corners.
        /// </summary>
        private void DrawSmallXCircle(double cornerX, double cornerY, string spaceName, Cognex.VisionPro.Display.CogDisplay cogDisplay)
        {
            // This starting value is always replaced by one of the two branches below.
            double circleRad = _utility.VisionMgr.VisSetup.XFov / 100;

            // Picks the smaller minimum: MinX 0.44 and MinY 0.45 give 0.05 × 0.44 = 0.022.
            if (LidSearch.MinY > LidSearch.MinX)
            {
                circleRad = 0.05 * LidSearch.MinX;
            }
            else
            {
                circleRad = 0.05 * LidSearch.MinY;
            }

            cCtrFindCircle.Interactive = false;
            cCtrFindCircle.Color = CogColorConstants.Green;
            cCtrFindCircle.SelectedSpaceName = spaceName;
            cCtrFindCircle.SetCenterRadius(cornerX, cornerY, circleRad);
            cogDisplay.UIThread(() => cogDisplay.InteractiveGraphics.Add(cCtrFindCircle, "ResultCircle", false));

            cXhairV.Color = CogColorConstants.Green;
            // Each crosshair arm is a rectangle two radii long and 0.00001 thick, so it draws as a
            // line.
            cXhairV.SetCenterLengthsRotationSkew(cornerX, cornerY, 2 * circleRad, 0.00001, 0, 0);
            cogDisplay.UIThread(() => cogDisplay.InteractiveGraphics.Add(cXhairV, "ResultRectangle", false));

            cXhairH.Color = CogColorConstants.Green;
            // The second arm is the same rectangle turned 90 degrees.
            cXhairH.SetCenterLengthsRotationSkew(cornerX, cornerY, 2 * circleRad, 0.00001, CogMisc.DegToRad(90), 0);
            cogDisplay.UIThread(() => cogDisplay.InteractiveGraphics.Add(cXhairH, "ResultRectangle", false));
        }

        /// <summary>
        /// Checks a placed lid by measuring again after placement. It fails when either measurement
        /// fails or when the measured base outline is wider than allowed. The limit is the
        /// reference size plus LidHeightOff plus LidPlaceMax, where the reference is the part size
        /// for a single-part two-corner schedule and otherwise LastBase. Sets both error flags on
        /// failure and returns true.
        /// </summary>
        public bool VerifyPlaceVision(ref GarsaRix.VisionSchedule VisSch)
        {
            // Starts as passed, unlike PickVision and PlaceVision, and every failure path sets it
            // to true.
            BasePos.VisErr = false;
            try
            {
                // Two-corner mode runs the top-left check, moves with the base offsets, runs the
                // bottom-right check, then uses the four-corner edge methods on both sets of
                // tools.
                if (VisSch.TwoCornerVis)
                {
                    //check in top left corner
                    if (RunVis(RunVisMode.PlaceVerifyTLC))
                    {
                        LidPos.VisErr = true;
                        BasePos.VisErr = true;
                        return true;
                    }
                    // Keeps the top-left calibrated image before the stage moves.
                    Lid2CImage = VisTools.CogCalibNPointToNPointTool1.OutputImage;

                    //move to and check for bottom right corner.
                    if (Mov2BRCorner(ref VisSch, true) == true)
                    {
                        LidPos.VisErr = true;
                        BasePos.VisErr = true;
                        return true;
                    }

                    // The bottom-right verify run must succeed before any computing.
                    if (RunVis(RunVisMode.PlaceVerifyBRC))
                    {
                        LidPos.VisErr = true;
                        BasePos.VisErr = true;
                        return true;
                    }
                    // The lid must also pass its own tolerance check here.
                    if (ComputeLidCenterAndRotationFromEdges(ref VisSch))
                    {
                        LidPos.VisErr = true;
                        BasePos.VisErr = true;
                        return true;

                    }

                    //return to base measurment area
                    if (ComputeBaseCenterAndRotationFromEdges(ref VisSch))
                    {
                        LidPos.VisErr = true;
                        BasePos.VisErr = true;
                        return true;
                    }

                    // The two-corner flag is already known to be true here, so only the array
                    // sizes choose the reference. For example, with part X 0.5 and 0.002 for both
                    // allowances, a measured XDim above 0.504 fails.
                    if (VisSch.TwoCornerVis && XarraySiz == 1 && YarraySiz == 1)
                    {
                        // Either axis over its limit fails the check.
                        if (BasePos.XDim > PartXDim + VisSch.LidHeightOff + VisSch.LidPlaceMax || BasePos.YDim > PartYDim + VisSch.LidHeightOff + VisSch.LidPlaceMax)
                        {
                            LidPos.VisErr = true;
                            BasePos.VisErr = true;
                            return true;
                        }
                    }
                    else if (BasePos.XDim > LastBase.XDim + VisSch.LidHeightOff + VisSch.LidPlaceMax || BasePos.YDim > LastBase.YDim + VisSch.LidHeightOff + VisSch.LidPlaceMax)
                    {
                        LidPos.VisErr = true;
                        BasePos.VisErr = true;
                        return true;
                    }
                    // A passing check makes this measurement the reference for the next verify.
                    LastBase = BasePos;

                    return false;
                }
                else
                {
                    // One-view mode runs the single verify mode once.
                    if (RunVis(RunVisMode.PlaceVerify))
                    {
                        LidPos.VisErr = true;
                        BasePos.VisErr = true;
                        return true;
                    }
                    // Its return value does not affect the result; only the base measurement and
                    // size check below decide it.
                    this.ComputeLidCenterAndRotationFromEdges(ref VisSch);
                    if (ComputeBaseCenterAndRotationFromEdges(ref VisSch))
                    {
                        LidPos.VisErr = true;
                        BasePos.VisErr = true;
                        return true;
                    }
                    // Compared with the previous base measurement; for example, LastBase.YDim 0.4
                    // with 0.002 allowances fails above 0.404.
                    if (BasePos.XDim > LastBase.XDim + VisSch.LidHeightOff + VisSch.LidPlaceMax || BasePos.YDim > LastBase.YDim + VisSch.LidHeightOff + VisSch.LidPlaceMax)
                    {
                        LidPos.VisErr = true;
                        BasePos.VisErr = true;
                        return true;
                    }

                    // LastBase is not updated on this path.
                    LidPos.VisErr = false;
                    BasePos.VisErr = false;
                    return false;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                LidPos.VisErr = true;
                BasePos.VisErr = true;
                return true;
            }
        }

        /// <summary>
        /// Moves the stage by twice the centre offset to go from the top-left view to the
        /// bottom-right view. It sends a relative-move string to the motion controller and waits
        /// for XY motion to finish. Returns true when the command returns null or anything throws.
        /// </summary>
        public bool Mov2BRCorner(ref GarsaRix.VisionSchedule VisSch, bool Base)
        {
            double xOffset = 0.0;
            double yOffset = 0.0;
            string MsgS = "";
            string Response = "";
            try
            {
                // The offsets are doubled and scaled by 20000 into move-command values;
                // PartCtrOffsetX 0.32 gives 2 × 0.32 × 20000 = 12800.
                if (Base)
                {
                    xOffset = 2 * VisSch.BaseCtrOffsetX * 20000;
                    yOffset = 2 * VisSch.BaseCtrOffsetY * 20000;
                }
                else
                {
                    xOffset = 2 * VisSch.PartCtrOffsetX * 20000;
                    yOffset = 2 * VisSch.PartCtrOffsetY * 20000;
                }

                // A rotated part swaps which offset goes to the first axis. Math.Round rounds
                // halves to even, so 12800.5 becomes 12800.
                if (_utility.Rotated == false)
                    MsgS = "PR " + Convert.ToString(Math.Round(xOffset)) + "," +
                    Convert.ToString(Math.Round(yOffset)) + ";BGXY;MCXY";
                else
                    MsgS = "PR " + Convert.ToString(Math.Round(yOffset)) + "," +
                    Convert.ToString(Math.Round(xOffset)) + ";BGXY;MCXY";

                // A null return from the command is treated as a failed move, and no wait is done.
                if (_utility.dmcObject.GetDMCApiObject.apiCommand(MsgS, ref Response) == null)
                {
                    return true;
                }
                // Blocks until XY motion completes, then pumps messages and pauses 100 ms before
                // the next image.
                _utility.dmcObject.GetDMCApiObject.GMotionComplete("XY");
                Application.DoEvents();
                 System.Threading.Thread.Sleep(100);
                return false;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return true;
            }
        }

        /// <summary>
        /// Sends a relative move of (x, y), already in move-command values, and waits for
        /// completion. Unlike the corner and centre moves, it never swaps axes, so callers must
        /// pass values in controller order.
        /// </summary>
        public bool Mov2NewSpot(double x, double y)
        {

            string MsgS = "";
            string Response = "";
            try
            {
                // Each value is rounded to a whole number with halves going to even; 200.4 becomes
                // 200.
                MsgS = "PR " + Convert.ToString(Math.Round(x)) + "," +
                    Convert.ToString(Math.Round(y)) + ";BGXY;MCXY";
                if (_utility.dmcObject.GetDMCApiObject.apiCommand(MsgS, ref Response) == null)
                {
                    return true;
                }
                _utility.dmcObject.GetDMCApiObject.GMotionComplete("XY");
                Application.DoEvents();
                System.Threading.Thread.Sleep(100);
                return false;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return true;
            }
        }

        /// <summary>
        /// Moves the stage by the negated part-centre offset, so a two-corner lid measurement ends
        /// with the part centre under the camera. Axes are swapped for a rotated part. Returns true
        /// on failure.
        /// </summary>
        public bool Mov2Center(ref GarsaRix.VisionSchedule VisSch)
        {
            double xOffset = 0.0;
            double yOffset = 0.0;
            string MsgS = "";
            string Response = "";

            try
            {
                // For example, PartCtrOffsetX 0.32 gives -6400 on the first axis when not rotated.
                if (_utility.Rotated == false)
                {
                    xOffset = (-VisSch.PartCtrOffsetX) * 20000;
                    yOffset = (-VisSch.PartCtrOffsetY) * 20000;
                }
                else
                {
                    yOffset = (-VisSch.PartCtrOffsetX) * 20000;
                    xOffset = (-VisSch.PartCtrOffsetY) * 20000;
                }

                MsgS = "PR " + Convert.ToString(Math.Round(xOffset)) + "," +
                    Convert.ToString(Math.Round(yOffset)) + ";BGXY;MCXY";

                // A null command result is reported as failure before any wait.
                if (_utility.dmcObject.GetDMCApiObject.apiCommand(MsgS, ref Response) == null)
                    return true;
                // Returns right after motion completes, with no message pumping or pause, unlike
                // the other move methods.
                _utility.dmcObject.GetDMCApiObject.GMotionComplete("XY");
                return false;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return true;
            }
        }

        /// <summary>
        /// Runs the tool wrapper in the given mode through the owner's manager. Only a status of
        /// Error counts as failure; any other result returns false.
        /// </summary>
        public bool RunVis(RunVisMode mode)
        {
            bool Ret = false;
            ICogRunStatus toolRun;

            // The run goes through _utility.VisionMgr, so it uses that manager's wrapper.
            toolRun = _utility.VisionMgr.VisTools.Run(mode);

            // The status message goes to DispMsg before failure is returned.
            if (toolRun.Result == CogToolResultConstants.Error)
            {
                DispMsg(_utility.VisionMgr.VisTools.RunStatus.Message);
                Ret = true;
            }
            return Ret;
        }

        /// <summary>
        /// Combines the top-left and bottom-right lid corners from the two views into a centre,
        /// rotation and size in part-centred coordinates, then rejects the lid when it is outside
        /// tolerance. Returns true on any failure and always sets CalImage back to null.
        /// </summary>
        public bool ComputeLidCenterAndRotationUsing2PointFromEdges(ref GarsaRix.VisionSchedule VisSch)
        {
            CornerIntesect ilCorner = new CornerIntesect();
            CornerIntesect irCorner = new CornerIntesect();

            try
            {
                //Check for errors
                if (ChkEdgePntsFound(VisTools.TLLidVertEdgeFind) || ChkEdgePntsFound(VisTools.TLLidHorzEdgeFind) || ChkEdgePntsFound(VisTools.BRLidVertEdgeFind) || ChkEdgePntsFound(VisTools.BRLidHorzEdgeFind))
                {
                    // Any tool that found too few points, or too many consecutive misses, fails
                    // before any geometry is done.
                    CalImage = null;
                    return true;
                }

                // Calculate intnersect point 1
                CalImage = VisTools.CogCalibNPointToNPointTool1.OutputImage;
                // Each corner is the intersection of its view's vertical and horizontal lines in
                // the calibrated image space.
                LineA = VisTools.TLLidVertEdgeFind.Results.GetLine();
                LineB = VisTools.TLLidHorzEdgeFind.Results.GetLine();
                if (!CogMath.IntersectLineLine(LineA, LineB, CalImage, out ilCorner.NumPoints, out ilCorner.X, out ilCorner.Y, out ilCorner.Rot))
                {
                    CalImage = null;
                    return true;
                }

                // Calculate intnersect point 4
                LineA = VisTools.BRLidVertEdgeFind.Results.GetLine();
                // The bottom-right lines come from the tools' latest run, made after the stage
                // moved.
                LineB = VisTools.BRLidHorzEdgeFind.Results.GetLine();
                if (!CogMath.IntersectLineLine(LineA, LineB, CalImage, out irCorner.NumPoints, out irCorner.X, out irCorner.Y, out irCorner.Rot))
                {
                    CalImage = null;
                    return true;
                }

                // Each corner is moved from its own view's coordinates into part-centred
                // coordinates by adding or subtracting the centre offset. The retry shift is
                // removed as well. The bottom-right corner removes both the TL shift and its own
                // BR shift.
                if (_utility.Rotated == false)
                {
                    ilCorner.X -= VisSch.PartCtrOffsetX + TLVertOffset;
                    ilCorner.Y += VisSch.PartCtrOffsetY - TLHorzOffset;
                    irCorner.X += VisSch.PartCtrOffsetX - TLVertOffset - BRVertOffset;
                    irCorner.Y -= VisSch.PartCtrOffsetY + TLHorzOffset + BRHorzOffset;
                }
                else
                {
                    ilCorner.X -= VisSch.PartCtrOffsetY + TLVertOffset;
                    ilCorner.Y += VisSch.PartCtrOffsetX - TLHorzOffset;
                    irCorner.X += VisSch.PartCtrOffsetY - TLVertOffset - BRVertOffset;
                    irCorner.Y -= VisSch.PartCtrOffsetX + TLHorzOffset + BRHorzOffset;
                }

                // Convert rotation of corners to degrees
                ilCorner.Rot = CogMisc.RadToDeg(ilCorner.Rot);
                irCorner.Rot = CogMisc.RadToDeg(irCorner.Rot);
                string SelSpace = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                // Builds the line bisecting the two corners in calibrated space; its angle drives
                // the rotation below.
                LineA = CogMath.CreateLineBisectingPointPoint(ilCorner.X, ilCorner.Y, irCorner.X, irCorner.Y, SelSpace);

                // Compute lid center and resulting offset
                double cX = (ilCorner.X + irCorner.X) / 2;
                // The centre is the midpoint of the two corners; corners at (-0.25, 0.2) and
                // (0.25, -0.2) give (0, 0).
                double cY = (ilCorner.Y + irCorner.Y) / 2;
                double l1;

                // Nominal diagonal angle in degrees from the part's proportions: a square part
                // gives 45, and a rotated part uses the inverse ratio.
                if (_utility.Rotated == false)
                    l1 = CogMisc.RadToDeg(Math.Atan(VisSch.PartXDim / VisSch.PartYDim));
                else
                    l1 = CogMisc.RadToDeg(Math.Atan(VisSch.PartYDim / VisSch.PartXDim)); 

                // Rotation is the nominal diagonal angle minus the angle of the bisecting line.
                double pRot = l1 - CogMisc.RadToDeg(LineA.Rotation);

                LidPos.Rot = pRot;
                LidPos.XCtr = cX;
                LidPos.YCtr = cY;

                // With a fixed pick and no find command, the fixed pick offsets replace the
                // measured rotation and centre; the tolerance check below still tests them.
                if (_utility.FixedLidPick && !_utility.fFindLidBaseCommand)
                {
                    LidPos.Rot = _utility.LidPickOffR;
                    LidPos.XCtr = _utility.LidPickOffX;
                    LidPos.YCtr = _utility.LidPickOffY;
                }

                // The log gets the corners after the centre-offset shift.
                _utility.Log.LidTLCornerX = ilCorner.X;
                _utility.Log.LidTLCornerY = ilCorner.Y;
                _utility.Log.LidBRCornerX = irCorner.X;
                _utility.Log.LidBRCornerY = irCorner.Y;

                // The measured diagonal is split in the nominal proportions. For a 0.5 × 0.4 part,
                // a diagonal of 0.6403 times sin(atan(1.25)) gives 0.5, and times the cosine gives
                // 0.4.
                double hyp = Math.Sqrt(Math.Pow(irCorner.X - ilCorner.X, 2) + Math.Pow(irCorner.Y - ilCorner.Y, 2));
                // Always uses the X/Y ratio, even for a rotated part.
                LidPos.XDim = hyp * Math.Sin(Math.Atan(VisSch.PartXDim / VisSch.PartYDim));
                LidPos.YDim = hyp * Math.Cos(Math.Atan(VisSch.PartXDim / VisSch.PartYDim));

                //Check for bad part
                if (Math.Abs(LidPos.Rot) > 1.2 * VisSch.RotTol ||
                        Math.Abs(LidPos.XCtr) > (VisSch.PositionTol + (VisSch.RotationTolX * 2)) ||
                        Math.Abs(LidPos.YCtr) > (VisSch.PositionTol + (VisSch.RotationTolY * 2)))
                {
                    // Rejects rotation over 1.2 × RotTol (3.6 degrees for 3) or a centre beyond
                    // PositionTol + 2 × RotationTol on either axis, for example 0.013 + 0.052 =
                    // 0.065.
                    CalImage = null;
                    return true;
                }
                CalImage = null;
                return false;
            }
            catch (Exception exc)
            {
                CalImage = null;
                MessageBox.Show(exc.Message);
                return true;
            }
        }

         /// <summary>
         /// Same result as the two-point edge method, but the corners come from the poses of the
         /// top-left and bottom-right pattern matches. Indexing an empty result throws and is
         /// reported as failure. Sets LidPos.VisErr only in the tolerance branch.
         /// </summary>
         public bool ComputeLidCenterAndRotationUsing2PointFromPM(ref GarsaRix.VisionSchedule VisSch)
        {
            bool ret = false;
            CornerIntesect ilCorner = new CornerIntesect();
            ilCorner.X = 0.0;
            ilCorner.Y = 0.0;
            ilCorner.Rot = 0.0;
            CornerIntesect irCorner = new CornerIntesect();
            irCorner.X = 0.0;
            irCorner.Y = 0.0;
            irCorner.Rot = 0.0;
            try
            {
                // Corner position is the first match's pose translation in its input image space.
                ilCorner.X = VisTools.TLCLidPatMatch.Results[0].GetPose().TranslationX;
                ilCorner.Y = VisTools.TLCLidPatMatch.Results[0].GetPose().TranslationY;
                // The corner rotations are offset by +90 and -90 degrees.
                ilCorner.Rot = CogMisc.RadToDeg(VisTools.TLCLidPatMatch.Results[0].GetPose().Rotation) + 90;

                // The bottom-right pose comes from the pattern run after the stage moved.
                irCorner.X = VisTools.BRCLidPatMatch.Results[0].GetPose().TranslationX;
                irCorner.Y = VisTools.BRCLidPatMatch.Results[0].GetPose().TranslationY;
                irCorner.Rot = CogMisc.RadToDeg(VisTools.BRCLidPatMatch.Results[0].GetPose().Rotation) - 90;

                // The corners are shifted into part-centred coordinates; the bottom-right shift
                // here subtracts only the top-left retry shifts.
                if (_utility.Rotated == false)
                {
                    ilCorner.X -= VisSch.PartCtrOffsetX + TLVertOffset;
                    ilCorner.Y += VisSch.PartCtrOffsetY - TLHorzOffset;
                    irCorner.X += VisSch.PartCtrOffsetX - TLVertOffset;
                    irCorner.Y -= VisSch.PartCtrOffsetY + TLHorzOffset;
                }
                else
                {
                    ilCorner.X -= VisSch.PartCtrOffsetY + TLVertOffset;
                    ilCorner.Y += VisSch.PartCtrOffsetX - TLHorzOffset;
                    irCorner.X += VisSch.PartCtrOffsetY - TLVertOffset;
                    irCorner.Y -= VisSch.PartCtrOffsetX + TLHorzOffset;
                }

                // Compute lid center and resulting offset
                LidPos.XCtr = (ilCorner.X + irCorner.X) / 2;
                // Midpoint of the two shifted corners.
                LidPos.YCtr = (ilCorner.Y + irCorner.Y) / 2;
                double l2;
                double l3 = 0;

                // Returns the corner-to-corner distance and gives the line's angle, in radians,
                // through l2.
                l3 = CogMath.DistancePointPoint(ilCorner.X, ilCorner.Y, irCorner.X, irCorner.Y, out l2);

                double l1;
                if (_utility.Rotated == false)
                    l1 = CogMisc.RadToDeg(Math.Atan(VisSch.PartXDim / VisSch.PartYDim));
                else
                    l1 = CogMisc.RadToDeg(Math.Atan(VisSch.PartYDim / VisSch.PartXDim));
                // Arithmetic check: with l1 45 degrees and an angle of -45 degrees, the rotation
                // is 45 + 45 - 90 = 0.
                LidPos.Rot = l1 - CogMisc.RadToDeg(l2) - 90;

                // Diagonal split in the nominal X/Y proportions, as in the edge version.
                LidPos.XDim = l3 * Math.Sin(Math.Atan(VisSch.PartXDim / VisSch.PartYDim));
                LidPos.YDim = l3 * Math.Cos(Math.Atan(VisSch.PartXDim / VisSch.PartYDim));

                // Fixed pick offsets replace the measured rotation and centre when there is no
                // find command.
                if (_utility.FixedLidPick && !_utility.fFindLidBaseCommand)
                {
                    LidPos.Rot = _utility.LidPickOffR;
                    LidPos.XCtr = _utility.LidPickOffX;
                    LidPos.YCtr = _utility.LidPickOffY;
                }

                _utility.Log.LidTLCornerX = ilCorner.X;
                _utility.Log.LidTLCornerY = ilCorner.Y;
                _utility.Log.LidBRCornerX = irCorner.X;
                _utility.Log.LidBRCornerY = irCorner.Y;
                _utility.Log.PartXDim = VisSch.PartXDim;
                _utility.Log.PartYDim = VisSch.PartYDim;

                //Check for bad part
                if (Math.Abs(LidPos.Rot) > 1.2 * VisSch.RotTol ||
                        Math.Abs(LidPos.XCtr) > (VisSch.PositionTol + (VisSch.RotationTolX * 2)) ||
                        Math.Abs(LidPos.YCtr) > (VisSch.PositionTol + (VisSch.RotationTolY * 2)))
                {
                    // Same limits as the edge version: 1.2 × RotTol and PositionTol + 2 ×
                    // RotationTol.
                    LidPos.VisErr = true;
                    ret = true;
                }
            }
            catch (Exception exc)
            {
                ret = true;
                MessageBox.Show(exc.Message);
            }
            // Reached on every path, including after the catch.
            CalImage = null;
            return ret;
        }
        /// <summary>
        /// Builds all four lid corners from the four found edges and finds the centre where the
        /// lines through opposite corners cross. Rotation is the mean of the four edge angles, and
        /// size comes from the corner coordinates. In two-corner mode each corner is first shifted
        /// by ±PartCtrOffset into part-centred coordinates. Returns true on failure and sets
        /// CalImage back to null.
        /// </summary>
        public bool ComputeLidCenterAndRotationFromEdges(ref GarsaRix.VisionSchedule VisSch)
        {
            CornerIntesect tlCorner = new CornerIntesect();
            CornerIntesect trCorner = new CornerIntesect();
            CornerIntesect blCorner = new CornerIntesect();
            CornerIntesect brCorner = new CornerIntesect();
            CornerIntesect cCorner = new CornerIntesect();
            LineFindResult gotTlHor;
            LineFindResult gotTlVert;
            LineFindResult gotBrHor;
            LineFindResult gotBrVert;

            try
            {
                //Check for errors
                if (ChkEdgePntsFound(VisTools.TLLidVertEdgeFind) || ChkEdgePntsFound(VisTools.TLLidHorzEdgeFind) || ChkEdgePntsFound(VisTools.BRLidVertEdgeFind) || ChkEdgePntsFound(VisTools.BRLidHorzEdgeFind))
                {
                    CalImage = null;
                    return true;
                }

                //Compute intersect points
                LineB = VisTools.TLLidHorzEdgeFind.Results.GetLine();
                // The top-right corner pairs the top-left horizontal edge with the bottom-right
                // vertical edge; both angles are kept for the rotation mean.
                LineA = VisTools.BRLidVertEdgeFind.Results.GetLine();
                gotTlHor.Angle = CogMisc.RadToDeg(LineB.Rotation);
                gotTlHor.LineX = LineB.X;
                gotTlHor.LineY = LineB.Y;
                gotBrVert.Angle = CogMisc.RadToDeg(LineA.Rotation);
                gotBrVert.LineX = LineA.X;
                gotBrVert.LineY = LineA.Y;
                
                // All four intersections use the calibration tool's output image as their space.
                CalImage = VisTools.CogCalibNPointToNPointTool1.OutputImage;
                // A failed intersection ends the method with failure before the other corners are
                // computed.
                if (!CogMath.IntersectLineLine(LineA, LineB, CalImage, out trCorner.NumPoints, out trCorner.X, out trCorner.Y, out trCorner.Rot))
                {
                    CalImage = null;
                    return true;
                }

                // The bottom-left corner pairs the top-left vertical edge with the bottom-right
                // horizontal edge.
                LineA = VisTools.TLLidVertEdgeFind.Results.GetLine();
                LineB = VisTools.BRLidHorzEdgeFind.Results.GetLine();
                gotTlVert.Angle = CogMisc.RadToDeg(LineA.Rotation);
                gotTlVert.LineX = LineA.X;
                gotTlVert.LineY = LineA.Y;
                gotBrHor.Angle = CogMisc.RadToDeg(LineB.Rotation);
                gotBrHor.LineX = LineB.X;
                gotBrHor.LineY = LineB.Y;

                if (!CogMath.IntersectLineLine(LineA, LineB, CalImage, out blCorner.NumPoints, out blCorner.X, out blCorner.Y, out blCorner.Rot))
                {
                    CalImage = null;
                    return true;
                }

                // The top-left and bottom-right corners use each view's own edge pair.
                LineA = VisTools.TLLidVertEdgeFind.Results.GetLine();
                LineB = VisTools.TLLidHorzEdgeFind.Results.GetLine();
                if (!CogMath.IntersectLineLine(LineA, LineB, CalImage, out tlCorner.NumPoints, out tlCorner.X, out tlCorner.Y, out tlCorner.Rot))
                {
                    CalImage = null;
                    return true;
                }

                // After this, all four corners exist in the views' coordinates.
                LineA = VisTools.BRLidVertEdgeFind.Results.GetLine();
                LineB = VisTools.BRLidHorzEdgeFind.Results.GetLine();
                if (!CogMath.IntersectLineLine(LineA, LineB, CalImage, out brCorner.NumPoints, out brCorner.X, out brCorner.Y, out brCorner.Rot))
                {
                    CalImage = null;
                    return true;
                }

                // Moves each corner out by the centre offset in its own direction; one-view
                // schedules are already centred and skip this.
                if (VisSch.TwoCornerVis)
                {
                    tlCorner.X -= VisSch.PartCtrOffsetX;
                    tlCorner.Y += VisSch.PartCtrOffsetY;
                    trCorner.X += VisSch.PartCtrOffsetX;
                    trCorner.Y += VisSch.PartCtrOffsetY;
                    blCorner.X -= VisSch.PartCtrOffsetX;
                    blCorner.Y -= VisSch.PartCtrOffsetY;
                    brCorner.X += VisSch.PartCtrOffsetX;
                    brCorner.Y -= VisSch.PartCtrOffsetY;
                }

                //Convert rotaion of all corners to degrees
                trCorner.Rot = CogMisc.RadToDeg(trCorner.Rot);
                tlCorner.Rot = CogMisc.RadToDeg(tlCorner.Rot);
                brCorner.Rot = CogMisc.RadToDeg(brCorner.Rot);
                blCorner.Rot = CogMisc.RadToDeg(blCorner.Rot);

                // Check for good part and compute lid
                string SelSpace = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                // Two lines built from the opposite corner pairs (top-left with bottom-right,
                // top-right with bottom-left).
                LineA = CogMath.CreateLineBisectingPointPoint(tlCorner.X, tlCorner.Y, brCorner.X, brCorner.Y, SelSpace);
                LineB = CogMath.CreateLineBisectingPointPoint(trCorner.X, trCorner.Y, blCorner.X, blCorner.Y, SelSpace);

                // When these two lines do not meet, LidPos keeps its earlier values and the
                // tolerance check below tests those.
                if (CogMath.IntersectLineLine(LineA, LineB, CalImage, out cCorner.NumPoints, out cCorner.X, out cCorner.Y, out cCorner.Rot))
                {
                    // Horizontal edges get 90 degrees added before averaging; if both verticals
                    // read -90 and both horizontals 0, the mean is (90 + 90 - 90 - 90) / 4 = 0.
                    LidPos.Rot = ((gotTlHor.Angle + 90) + (gotBrHor.Angle + 90) + gotTlVert.Angle + gotBrVert.Angle) / 4;
                    LidPos.XCtr = cCorner.X;
                    LidPos.YCtr = cCorner.Y;
                    // For a centred rectangle of width W: W/2 + W/2 + W/2 + W/2 = 2W, halved gives
                    // W.
                    LidPos.XDim = (Math.Abs(tlCorner.X) + trCorner.X + brCorner.X + Math.Abs(blCorner.X)) / 2;
                    // Height uses the top corners' Y and the magnitude of the bottom pair's sum:
                    // H/2 + H/2 + |-H| = 2H, halved gives H.
                    LidPos.YDim = (tlCorner.Y + trCorner.Y + Math.Abs(brCorner.Y + blCorner.Y)) / 2;
                }
                // Here the fixed pick offsets apply whenever FixedLidPick is set, whether or not a
                // find command is active.
                if (_utility.FixedLidPick)
                {
                    LidPos.Rot = _utility.LidPickOffR;
                    LidPos.XCtr = _utility.LidPickOffX;
                    LidPos.YCtr = _utility.LidPickOffY;
                }

                _utility.Log.LidTLCornerX = tlCorner.X;
                _utility.Log.LidTLCornerY = tlCorner.Y;
                _utility.Log.LidBRCornerX = brCorner.X;
                _utility.Log.LidBRCornerY = brCorner.Y;

                //Check for bad part
                if ((Math.Abs(LidPos.Rot) > (1.2 * VisSch.RotTol)) ||
                        (Math.Abs(LidPos.XCtr) > (VisSch.PositionTol + (VisSch.RotationTolX * 2))) ||
                        (Math.Abs(LidPos.YCtr) > (VisSch.PositionTol + (VisSch.RotationTolY * 2))))
                {
                    // Same rejection limits as the two-point methods: 1.2 × RotTol, and
                    // PositionTol + 2 × RotationTol for the centre.
                    CalImage = null;
                    return true;
                }

                CalImage = null;
                return false;
            }
            catch (Exception exc)
            {
                CalImage = null;
                MessageBox.Show(exc.Message);
                return true;
            }
        }

        /// <summary>
        /// Takes the first whole-lid match's pose as the lid centre, with its rotation negated and
        /// in degrees; the size is the nominal part size. It always returns false, and an empty
        /// result list throws to the caller.
        /// </summary>
        public bool ComputeLidCenterAndRotationFromPM(ref GarsaRix.VisionSchedule VisSch)
        {
            bool ret = false;
            // Pose rotation is in radians, converted and negated below.
            double rot = VisTools.LidPatMatch.Results[0].GetPose().Rotation;
            LidPos.Rot = -CogMisc.RadToDeg(rot);
            LidPos.XCtr = VisTools.LidPatMatch.Results[0].GetPose().TranslationX;
            LidPos.YCtr = VisTools.LidPatMatch.Results[0].GetPose().TranslationY;
            // No size is measured in pattern mode, so the nominal part size is reported.
            LidPos.XDim = VisSch.PartXDim;
            LidPos.YDim = VisSch.PartYDim;
            return ret;
        }

        /// <summary>
        /// Combines the top-left and bottom-right base corners from the two views into centre,
        /// rotation and size in seal-ring proportions. It rejects the base using wider limits than
        /// the lid: 1.25 × RotTol, with the reveal added to the centre limits. Returns true on
        /// failure.
        /// </summary>
        public bool ComputeBaseCenterAndRotationUsing2PointFromEdges(ref GarsaRix.VisionSchedule VisSch)
        {
            CornerIntesect blCorner = new CornerIntesect();
            CornerIntesect brCorner = new CornerIntesect();
            bool ret = false;
            string SelSpace;
            double l1;
            double pRot;
            double hyp;
            try
            {
                //Check for errors
                if (ChkEdgePntsFound(VisTools.TLBaseVertEdgeFind) || ChkEdgePntsFound(VisTools.TLBaseHorzEdgeFind) || ChkEdgePntsFound(VisTools.BRBaseVertEdgeFind) || ChkEdgePntsFound(VisTools.BRBaseHorzEdgeFind))
                {
                    CalImage = null;
                    return true;
                }

                //Compute base centerline and rotation

                // Calculate base point 1
                CalImage = VisTools.CogCalibNPointToNPointTool1.OutputImage;
                // The first corner is the top-left view's edge pair, although its variable is
                // named for the bottom-left.
                LineA = VisTools.TLBaseVertEdgeFind.Results.GetLine();
                LineB = VisTools.TLBaseHorzEdgeFind.Results.GetLine();
                if (!CogMath.IntersectLineLine(LineA, LineB, CalImage, out blCorner.NumPoints, out blCorner.X, out blCorner.Y, out blCorner.Rot))
                {
                    BasePos.VisErr = true;
                    CalImage = null;
                    return true;
                }

                // Calculate base point 4
                LineA = VisTools.BRBaseVertEdgeFind.Results.GetLine();
                LineB = VisTools.BRBaseHorzEdgeFind.Results.GetLine();
                if (!CogMath.IntersectLineLine(LineA, LineB, CalImage, out brCorner.NumPoints, out brCorner.X, out brCorner.Y, out brCorner.Rot))
                {
                    BasePos.VisErr = true;
                    CalImage = null;
                    return true;
                }

                // The corners are moved into base-centred coordinates with the base offsets. The
                // top-left corner removes the TL retry shifts and the bottom-right corner removes
                // only the BR shifts.
                if (_utility.Rotated == false)
                {
                    blCorner.X -= VisSch.BaseCtrOffsetX + TLVertOffset;
                    blCorner.Y += VisSch.BaseCtrOffsetY - TLHorzOffset;
                    brCorner.X += VisSch.BaseCtrOffsetX - BRVertOffset;
                    brCorner.Y -= VisSch.BaseCtrOffsetY + BRHorzOffset;
                }
                else
                {
                    blCorner.X -= VisSch.BaseCtrOffsetY + TLVertOffset;
                    blCorner.Y += VisSch.BaseCtrOffsetX - TLHorzOffset;
                    brCorner.X += VisSch.BaseCtrOffsetY - BRVertOffset;
                    brCorner.Y -= VisSch.BaseCtrOffsetX + BRHorzOffset;
                }

                // Convert rotation of corners to degrees

                blCorner.Rot = CogMisc.RadToDeg(blCorner.Rot);
                brCorner.Rot = CogMisc.RadToDeg(brCorner.Rot);
                SelSpace = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                // Line bisecting the two corners, whose angle sets the base rotation.
                LineA = CogMath.CreateLineBisectingPointPoint(blCorner.X, blCorner.Y, brCorner.X, brCorner.Y, SelSpace);

                // Compute base center and resulting offset
                double cX = (blCorner.X + brCorner.X) / 2;
                // Base centre is the midpoint of the two shifted corners.
                double cY = (blCorner.Y + brCorner.Y) / 2;
                // Nominal diagonal angle from the seal-ring proportions; a rotated part uses the
                // inverse ratio.
                if (_utility.Rotated == false)
                    l1 = CogMisc.RadToDeg(Math.Atan(VisSch.SealRingSizeX / VisSch.SealRingSizeY));
                else
                    l1 = CogMisc.RadToDeg(Math.Atan(VisSch.SealRingSizeY / VisSch.SealRingSizeX));
                // Rotation is the nominal diagonal angle minus the bisecting line's angle.
                pRot = l1 - CogMisc.RadToDeg(LineA.Rotation);

                BasePos.Rot = pRot;
                BasePos.XCtr = cX;
                BasePos.YCtr = cY;

                //Check for bad part
                _utility.Log.BaseTLCornerX = blCorner.X;
                _utility.Log.BaseTLCornerY = blCorner.Y;
                _utility.Log.BaseBRCornerX = brCorner.X;
                _utility.Log.BaseBRCornerY = brCorner.Y;
                _utility.Log.PartXDim = VisSch.SealRingSizeX;
                _utility.Log.PartYDim = VisSch.SealRingSizeY;
               
                // Diagonal split in seal-ring proportions; a 0.5 × 0.5 ring with a diagonal of
                // 0.7071 gives 0.5 on each axis.
                hyp = Math.Sqrt(Math.Pow(brCorner.X - blCorner.X, 2) + Math.Pow(brCorner.Y - blCorner.Y, 2));
                BasePos.XDim = hyp * Math.Sin(Math.Atan(VisSch.SealRingSizeX / VisSch.SealRingSizeY));
                BasePos.YDim = hyp * Math.Cos(Math.Atan(VisSch.SealRingSizeX / VisSch.SealRingSizeY));

                if ((Math.Abs(BasePos.Rot) > (1.25 * VisSch.RotTol)) ||
                    (Math.Abs(BasePos.XCtr) > (VisSch.PositionTol + (VisSch.RotationTolX * 2) + VisSch.SealRingReveal)) ||
                    (Math.Abs(BasePos.YCtr) > (VisSch.PositionTol + (VisSch.RotationTolY * 2) + VisSch.SealRingReveal)))
                {
                    // For 3 degrees, the rotation limit is 3.75; the centre limit is PositionTol +
                    // 2 × RotationTol + reveal, e.g. 0.013 + 0.052 + 0.002 = 0.067.
                    BasePos.VisErr = true;
                    CalImage = null;
                    return true;
                }
                CalImage = null;
                return false;
            }
            catch (System.Exception exc)
            {
                ret = true;
                CalImage = null;
                MessageBox.Show(exc.Message);
                return ret;
            }
        }

        /// <summary>
        /// Base version of the two-point pattern method: corners from the top-left and bottom-right
        /// base matches, base offsets, seal-ring proportions and the wider base limits. Sets
        /// BasePos.VisErr only in the tolerance branch and returns true on failure.
        /// </summary>
        public bool ComputeBaseCenterAndRotationUsing2PointFromPM(ref GarsaRix.VisionSchedule VisSch)
        {
            bool ret = false;
            CornerIntesect ilCorner = new CornerIntesect();
            ilCorner.X = 0.0;
            ilCorner.Y = 0.0;
            ilCorner.Rot = 0.0;
            CornerIntesect irCorner = new CornerIntesect();
            irCorner.X = 0.0;
            irCorner.Y = 0.0;
            irCorner.Rot = 0.0;
            try
            {
                // An empty result list throws here and is reported as failure by the catch.
                ilCorner.X = VisTools.TLCBasePatMatch.Results[0].GetPose().TranslationX;
                ilCorner.Y = VisTools.TLCBasePatMatch.Results[0].GetPose().TranslationY;
                ilCorner.Rot = CogMisc.RadToDeg(VisTools.TLCBasePatMatch.Results[0].GetPose().Rotation) + 90;

                irCorner.X = VisTools.BRCBasePatMatch.Results[0].GetPose().TranslationX;
                irCorner.Y = VisTools.BRCBasePatMatch.Results[0].GetPose().TranslationY;
                irCorner.Rot = CogMisc.RadToDeg(VisTools.BRCBasePatMatch.Results[0].GetPose().Rotation) - 90;

                // Top-left removes its TL shifts and bottom-right its BR shifts, with axes swapped
                // for a rotated part.
                if (_utility.Rotated == false)
                {
                    ilCorner.X -= VisSch.BaseCtrOffsetX + TLVertOffset;
                    ilCorner.Y += VisSch.BaseCtrOffsetY - TLHorzOffset;
                    irCorner.X += VisSch.BaseCtrOffsetX - BRVertOffset;
                    irCorner.Y -= VisSch.BaseCtrOffsetY + BRHorzOffset;
                }
                else
                {
                    ilCorner.X -= VisSch.BaseCtrOffsetY + TLVertOffset;
                    ilCorner.Y += VisSch.BaseCtrOffsetX - TLHorzOffset;
                    irCorner.X += VisSch.BaseCtrOffsetY - BRVertOffset;
                    irCorner.Y -= VisSch.BaseCtrOffsetX + BRHorzOffset;
                }

                // Compute lid center and resulting offset
                BasePos.XCtr = (ilCorner.X + irCorner.X) / 2;
                BasePos.YCtr = (ilCorner.Y + irCorner.Y) / 2;
                double l2;
                double l3 = 0;

                // Corner distance, plus the line's angle in radians through l2.
                l3 = CogMath.DistancePointPoint(ilCorner.X, ilCorner.Y, irCorner.X, irCorner.Y, out l2);

                double l1;
                if (_utility.Rotated == false)
                    l1 = CogMisc.RadToDeg(Math.Atan(VisSch.SealRingSizeX / VisSch.SealRingSizeY));
                else
                    l1 = CogMisc.RadToDeg(Math.Atan(VisSch.SealRingSizeY / VisSch.SealRingSizeX));
                // Same angle formula as the lid pattern version, using seal-ring proportions.
                BasePos.Rot = l1 - CogMisc.RadToDeg(l2) - 90;

                _utility.Log.BaseTLCornerX = ilCorner.X;
                _utility.Log.BaseTLCornerY = ilCorner.Y;
                _utility.Log.BaseBRCornerX = irCorner.X;
                _utility.Log.BaseBRCornerY = irCorner.Y;
                _utility.Log.PartXDim = VisSch.SealRingSizeX;
                _utility.Log.PartYDim = VisSch.SealRingSizeY;
                double hyp = Math.Sqrt(Math.Pow(irCorner.X - ilCorner.X, 2) + Math.Pow(irCorner.Y - ilCorner.Y, 2));
                BasePos.XDim = hyp * Math.Sin(Math.Atan(VisSch.SealRingSizeX / VisSch.SealRingSizeY));
                BasePos.YDim = hyp * Math.Cos(Math.Atan(VisSch.SealRingSizeX / VisSch.SealRingSizeY));

                // Same 1.25 × RotTol and reveal-widened centre limits as the edge version.
                if ((Math.Abs(BasePos.Rot) > (1.25 * VisSch.RotTol)) ||
                    (Math.Abs(BasePos.XCtr) > (VisSch.PositionTol + (VisSch.RotationTolX * 2) + VisSch.SealRingReveal)) ||
                    (Math.Abs(BasePos.YCtr) > (VisSch.PositionTol + (VisSch.RotationTolY * 2) + VisSch.SealRingReveal)))
                {
                    BasePos.VisErr = true;
                    ret = true;
                }
            }
            catch (Exception exc)
            {
                ret = true;
                MessageBox.Show(exc.Message);
            }

            return ret;
        }

        /// <summary>
        /// Base counterpart of the four-corner lid method: four corners from the base edges, centre
        /// where the lines through opposite corners cross, rotation as the mean of the edge angles,
        /// and size from corner coordinates. It rejects the base using the wider base limits.
        /// Returns true on failure.
        /// </summary>
        public bool ComputeBaseCenterAndRotationFromEdges(ref GarsaRix.VisionSchedule VisSch)
        {
            CornerIntesect tlCorner = new CornerIntesect();
            CornerIntesect trCorner = new CornerIntesect();
            CornerIntesect blCorner = new CornerIntesect();
            CornerIntesect brCorner = new CornerIntesect();
            CornerIntesect cCorner = new CornerIntesect();
            bool ret = false;
            LineFindResult gotTlHor;
            LineFindResult gotTlVert;
            LineFindResult gotBrHor;
            LineFindResult gotBrVert;
            string SelSpace;

            try
            {
                //Check for errors
                if (ChkEdgePntsFound(VisTools.TLBaseVertEdgeFind) || ChkEdgePntsFound(VisTools.TLBaseHorzEdgeFind) || ChkEdgePntsFound(VisTools.BRBaseVertEdgeFind) || ChkEdgePntsFound(VisTools.BRBaseHorzEdgeFind))
                {
                    CalImage = null;
                    return true;
                }

                //Compute intersect point
                LineB = VisTools.TLBaseHorzEdgeFind.Results.GetLine();
                // Top-right corner from the top-left horizontal and bottom-right vertical base
                // edges.
                LineA = VisTools.BRBaseVertEdgeFind.Results.GetLine();
                gotTlHor.Angle = CogMisc.RadToDeg(LineB.Rotation);
                gotTlHor.LineX = LineB.X;
                gotTlHor.LineY = LineB.Y;
                gotBrVert.Angle = CogMisc.RadToDeg(LineA.Rotation);
                gotBrVert.LineX = LineA.X;
                gotBrVert.LineY = LineA.Y;
                
                // All base intersections use the calibration tool's output image as their space.
                CalImage = VisTools.CogCalibNPointToNPointTool1.OutputImage;
                if (!CogMath.IntersectLineLine(LineA, LineB, CalImage, out trCorner.NumPoints, out trCorner.X, out trCorner.Y, out trCorner.Rot))
                {
                    BasePos.VisErr = true;
                    CalImage = null;
                    return true;
                }

                LineA = VisTools.TLBaseVertEdgeFind.Results.GetLine();
                LineB = VisTools.BRBaseHorzEdgeFind.Results.GetLine();
                gotTlVert.Angle = CogMisc.RadToDeg(LineA.Rotation);
                gotTlVert.LineX = LineA.X;
                gotTlVert.LineY = LineA.Y;
                gotBrHor.Angle = CogMisc.RadToDeg(LineB.Rotation);
                gotBrHor.LineX = LineB.X;
                gotBrHor.LineY = LineB.Y;

                // A failed bottom-left intersection throws, and the catch reports it as failure.
                if (!CogMath.IntersectLineLine(LineA, LineB, CalImage, out blCorner.NumPoints, out blCorner.X, out blCorner.Y, out blCorner.Rot))
                    throw new Exception();

                LineA = VisTools.TLBaseVertEdgeFind.Results.GetLine();
                LineB = VisTools.TLBaseHorzEdgeFind.Results.GetLine();
                if (!CogMath.IntersectLineLine(LineA, LineB, CalImage, out tlCorner.NumPoints, out tlCorner.X, out tlCorner.Y, out tlCorner.Rot))
                {
                    BasePos.VisErr = true;
                    CalImage = null;
                    return true;
                }

                LineA = VisTools.BRBaseVertEdgeFind.Results.GetLine();
                LineB = VisTools.BRBaseHorzEdgeFind.Results.GetLine();
                if (!CogMath.IntersectLineLine(LineA, LineB, CalImage, out brCorner.NumPoints, out brCorner.X, out brCorner.Y, out brCorner.Rot))
                {
                    BasePos.VisErr = true;
                    CalImage = null;
                    return true;
                }

                // In two-corner mode the corners are shifted by the part offsets, not the base
                // offsets.
                if (VisSch.TwoCornerVis)
                {
                    tlCorner.X -= VisSch.PartCtrOffsetX;
                    tlCorner.Y += VisSch.PartCtrOffsetY;
                    trCorner.X += VisSch.PartCtrOffsetX;
                    trCorner.Y += VisSch.PartCtrOffsetY;
                    blCorner.X -= VisSch.PartCtrOffsetX;
                    blCorner.Y -= VisSch.PartCtrOffsetY;
                    brCorner.X += VisSch.PartCtrOffsetX;
                    brCorner.Y -= VisSch.PartCtrOffsetY;
                }

                // Convert rotation of corners to degrees

                trCorner.Rot = CogMisc.RadToDeg(trCorner.Rot);
                tlCorner.Rot = CogMisc.RadToDeg(tlCorner.Rot);
                brCorner.Rot = CogMisc.RadToDeg(brCorner.Rot);
                blCorner.Rot = CogMisc.RadToDeg(blCorner.Rot);
                SelSpace = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                // Lines from the opposite corner pairs, whose crossing gives the base centre.
                LineA = CogMath.CreateLineBisectingPointPoint(tlCorner.X, tlCorner.Y, brCorner.X, brCorner.Y, SelSpace);
                LineB = CogMath.CreateLineBisectingPointPoint(trCorner.X, trCorner.Y, blCorner.X, blCorner.Y, SelSpace);

                // When they do not meet, BasePos keeps its earlier values for the check below.
                if (CogMath.IntersectLineLine(LineA, LineB, CalImage, out cCorner.NumPoints, out cCorner.X, out cCorner.Y, out cCorner.Rot))
                {
                    // Same four-angle mean as the lid version, with 90 added to each horizontal
                    // edge.
                    BasePos.Rot = ((gotTlHor.Angle + 90) + (gotBrHor.Angle + 90) + gotTlVert.Angle + gotBrVert.Angle) / 4;
                    BasePos.XCtr = cCorner.X;
                    BasePos.YCtr = cCorner.Y;
                    // Same corner-sum size formulas as the lid version; a centred W × H outline
                    // gives W and H.
                    BasePos.XDim = (Math.Abs(tlCorner.X) + trCorner.X + brCorner.X + Math.Abs(blCorner.X)) / 2;
                    BasePos.YDim = (tlCorner.Y + trCorner.Y + Math.Abs(brCorner.Y + blCorner.Y)) / 2;
                }

                _utility.Log.BaseTLCornerX = tlCorner.X;
                _utility.Log.BaseTLCornerY = tlCorner.Y;
                _utility.Log.BaseBRCornerX = brCorner.X;
                _utility.Log.BaseBRCornerY = brCorner.Y;

                //Check for bad part
                if ((Math.Abs(BasePos.Rot) > (1.25 * VisSch.RotTol)) ||
                    (Math.Abs(BasePos.XCtr) > (VisSch.PositionTol + (VisSch.RotationTolX * 2) + VisSch.SealRingReveal)) ||
                    (Math.Abs(BasePos.YCtr) > (VisSch.PositionTol + (VisSch.RotationTolY * 2) + VisSch.SealRingReveal)))
                {
                    // Rejects rotation over 1.25 × RotTol or a centre beyond PositionTol + 2 ×
                    // RotationTol + reveal.
                    BasePos.VisErr = true;
                    CalImage = null;
                    return true;
                }

                CalImage = null;
                return false;
            }
            catch (System.Exception exc)
            {
                ret = true;
                CalImage = null;
                MessageBox.Show(exc.Message);
                return ret;
            }
        }

        /// <summary>
        /// Takes the first whole-base match's pose as the base centre, with rotation negated in
        /// degrees, and reports the nominal seal-ring size. It always returns false, and an empty
        /// result list throws to the caller.
        /// </summary>
        public bool ComputeBaseCenterAndRotationFromPM(ref GarsaRix.VisionSchedule VisSch)
        {
            bool ret = false;
            // Radians from the pose, negated and converted below.
            double rot = VisTools.BasePatMatch.Results[0].GetPose().Rotation;
            BasePos.Rot = -CogMisc.RadToDeg(rot);
            BasePos.XCtr = VisTools.BasePatMatch.Results[0].GetPose().TranslationX;
            BasePos.YCtr = VisTools.BasePatMatch.Results[0].GetPose().TranslationY;
            BasePos.XDim = VisSch.SealRingSizeX;
            BasePos.YDim = VisSch.SealRingSizeY;
            return ret;
        }

        /// <summary>
        /// Draws the last results on RDisp and hides Tdisp. Pattern and two-corner modes draw the
        /// matched corner; one-view modes draw the found outline and centre, and the edge modes
        /// also draw the blue size envelopes. Nothing is drawn for a result marked failed or with a
        /// zero size.
        /// </summary>
        public void ShowResultsDisplay(ref GarsaRix.VisionSchedule VisSch, RunVisMode VMode, Cognex.VisionPro.Display.CogDisplay RDisp, Cognex.VisionPro.CogToolDisplay Tdisp)
        {
            //Show results
            double circleRad = _utility.VisionMgr.VisSetup.XFov / 100;

            // A pattern schedule redirects the plain find modes to their pattern versions.
            if (VisSch.PatternMatch)
            {
                if (VMode == RunVisMode.LidFind) VMode = RunVisMode.LidFindPM;
                if (VMode == RunVisMode.BaseFind) VMode = RunVisMode.BaseFindPM;
            }

            // LastRunv stands for the wrapper's most recent mode, and notrun means there is
            // nothing to draw.
            if (VMode == RunVisMode.LastRunv)
            {
                VMode = (RunVisMode)VisTools.LastRun;
                if (VMode == RunVisMode.notrun) return;

            }

            // Modes not listed in any case draw nothing.
            switch (VMode)
            {
                case RunVisMode.LidFindPM:
                case RunVisMode.TLCLidFindPM:
                case RunVisMode.BRCLidFindPM:
                    RDisp.UIThread(() => RDisp.Visible = true);
                    Tdisp.UIThread(() => Tdisp.Visible = false);
                    double orient;
                    // Reread from INI on every call; an Aspect of 2 scales the corner rectangle by
                    // 0.5, and unparsable text throws to the caller.
                    orient = 1 / Convert.ToDouble(IniFile.ReadIni(VisionManager.ivAspect, VisionManager.isVisCal));
                    string SelSpace;
                    // In two-corner mode only the bottom-right match is drawn, anchored at its
                    // pose.
                    if (VisSch.TwoCornerVis)
                    {
                        if (VisTools.BRCLidPatMatch.Results != null && VisTools.BRCLidPatMatch.Results.Count == 1 &&
                            VisTools.BRCLidPatMatch.Results[0].GetPose() != null)
                        {
                            SelSpace = VisTools.BRCLidPatMatch.InputImage.SelectedSpaceName;
                            double TransX = VisTools.BRCLidPatMatch.Results[0].GetPose().TranslationX;
                            double TransY = VisTools.BRCLidPatMatch.Results[0].GetPose().TranslationY;
                            DrawCorner(TransX, TransY, VisSch.PartXDim * orient, VisSch.PartYDim * orient, LidPos.Rot, SelSpace, true, false, RDisp);
                            DrawResultPattern(VisTools.BRCLidPatMatch, RDisp);
                        }
                    }
                    else
                    {
                        // One-view pattern mode clears the display before drawing the result.
                        RDisp.UIThread(() => RDisp.InteractiveGraphics.Clear());
                        RDisp.UIThread(() => RDisp.Fit(false));

                        // A failed or empty result draws nothing and shows no label.
                        if (LidPos.VisErr || LidPos.XDim == 0 || LidPos.YDim == 0)
                            return;
                        cLidRect.Interactive = false;
                        cLidRect.Color = CogColorConstants.Green;
                        cLidRect.SelectedSpaceName = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                        // The rectangle is turned by the negated rotation, matching the sign flip
                        // made in the compute methods.
                        cLidRect.SetCenterLengthsRotationSkew(LidPos.XCtr, LidPos.YCtr, LidPos.XDim, LidPos.YDim, CogMisc.DegToRad(-LidPos.Rot), 0);
                        RDisp.UIThread(() => RDisp.InteractiveGraphics.Add(cLidRect, "ResultRectangle", false));
                        cCtrFindCircle.Interactive = false;
                        cCtrFindCircle.Color = CogColorConstants.Green;
                        cCtrFindCircle.SelectedSpaceName = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                        cCtrFindCircle.SetCenterRadius(LidPos.XCtr, LidPos.YCtr, circleRad);
                        RDisp.UIThread(() => RDisp.InteractiveGraphics.Add(cCtrFindCircle, "ResultCircle", false));
                    }
                    LidLabel(VisSch, ref RDisp);
                    break;
                case RunVisMode.BaseFindPM:
                case RunVisMode.TLCBaseFindPM:
                case RunVisMode.BRCBaseFindPM:
                    RDisp.UIThread(() => RDisp.Visible = true);
                    Tdisp.UIThread(() => Tdisp.Visible = false);
                    orient = 1 / Convert.ToDouble(IniFile.ReadIni(VisionManager.ivAspect, VisionManager.isVisCal));
                    if (VisSch.TwoCornerVis)
                    {
                        if (VisTools.BRCBasePatMatch.Results != null && VisTools.BRCBasePatMatch.Results.Count == 1 &&
                            VisTools.BRCBasePatMatch.Results[0].GetPose() != null)
                        {
                            SelSpace = VisTools.BRCBasePatMatch.InputImage.SelectedSpaceName;
                            double TransX = VisTools.BRCBasePatMatch.Results[0].GetPose().TranslationX;
                            double TransY = VisTools.BRCBasePatMatch.Results[0].GetPose().TranslationY;
                            DrawCorner(TransX, TransY, VisSch.SealRingSizeX * orient, VisSch.SealRingSizeY * orient, BasePos.Rot, SelSpace, false, false, RDisp);
                            DrawResultPattern(VisTools.BRCBasePatMatch, RDisp);
                        }
                    }
                    else
                    {
                        RDisp.UIThread(() => RDisp.InteractiveGraphics.Clear());
                        RDisp.UIThread(() => RDisp.Fit(false));

                        if (BasePos.VisErr || BasePos.XDim == 0 || BasePos.YDim == 0)
                            return;

                        cBaseRect.Interactive = false;
                        cBaseRect.Color = CogColorConstants.Green;
                        cBaseRect.SelectedSpaceName = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                        cBaseRect.SetCenterLengthsRotationSkew(BasePos.XCtr, BasePos.YCtr, BasePos.XDim, BasePos.YDim, CogMisc.DegToRad(-BasePos.Rot), 0);
                        RDisp.UIThread(() => RDisp.InteractiveGraphics.Add(cBaseRect, "ResultRectangle", false));
                        cCtrFindCircle.Interactive = false;
                        cCtrFindCircle.Color = CogColorConstants.Green;
                        cCtrFindCircle.SelectedSpaceName = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                        cCtrFindCircle.SetCenterRadius(BasePos.XCtr, BasePos.YCtr, circleRad);
                        RDisp.UIThread(() => RDisp.InteractiveGraphics.Add(cCtrFindCircle, "ResultCircle", false));
                    }
                    BaseLabel(VisSch, VMode, ref RDisp);
                    break;
                case RunVisMode.LidFind:
                case RunVisMode.LidFindTLC:
                case RunVisMode.LidFindBRC:
                    RDisp.UIThread(() => RDisp.Visible = true);
                    Tdisp.UIThread(() => Tdisp.Visible = false);
                    // Two-corner edge results draw the bottom-right corner rectangle from the last
                    // run's lines.
                    if (VisSch.TwoCornerVis)
                    {
                        // A failed lid draws nothing, not even the label.
                        if (LidPos.VisErr) return;

                        // Both lines must exist before intersecting.
                        if (VisTools.BRLidVertEdgeFind.Results != null && VisTools.BRLidVertEdgeFind.Results.GetLine() != null &&
                        VisTools.BRLidHorzEdgeFind.Results != null && VisTools.BRLidHorzEdgeFind.Results.GetLine() != null)
                        {

                            LineA = VisTools.BRLidVertEdgeFind.Results.GetLine();
                            LineB = VisTools.BRLidHorzEdgeFind.Results.GetLine();

                            CalImage = VisTools.CogCalibNPointToNPointTool1.OutputImage;
                            SelSpace = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;

                            CornerIntesect iLidCorner = new CornerIntesect();
                            if (CogMath.IntersectLineLine(LineA, LineB, CalImage, out iLidCorner.NumPoints, out iLidCorner.X, out iLidCorner.Y, out iLidCorner.Rot))
                            {
                                DrawCorner(iLidCorner.X, iLidCorner.Y, VisSch.PartXDim, VisSch.PartYDim, LidPos.Rot, SelSpace, true, false, RDisp);
                            }
                        }
                        LidLabel(VisSch, ref RDisp);
                    }
                    else
                    {
                        // One-view edge mode first draws the blue envelopes around the origin,
                        // then the green result.
                        cLidSearchMax.Interactive = false;
                        cLidSearchMax.Color = CogColorConstants.Blue;
                        cLidSearchMax.SelectedSpaceName = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                        // The lid envelope uses Y as its first length and X as its second, while
                        // the base envelope below uses X then Y.
                        cLidSearchMax.SetCenterLengthsRotationSkew(0.0, 0.0, LidSearch.MaxY, LidSearch.MaxX, 0, 0);
                        RDisp.UIThread(() => RDisp.InteractiveGraphics.Add(cLidSearchMax, "Rectangle", false));
                        cLidSearchMin.Interactive = false;
                        cLidSearchMin.Color = CogColorConstants.Blue;
                        cLidSearchMin.SelectedSpaceName = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                        // Inner envelope: the smallest accepted lid outline.
                        cLidSearchMin.SetCenterLengthsRotationSkew(0.0, 0.0, LidSearch.MinY, LidSearch.MinX, 0, 0);
                        RDisp.UIThread(() => RDisp.InteractiveGraphics.Add(cLidSearchMin, "Rectangle", false));

                        // The circle radius is 5 percent of the smaller minimum side.
                        if (LidSearch.MinY > LidSearch.MinX)
                        {
                            circleRad = 0.05 * LidSearch.MinX;
                        }
                        else
                        {
                            circleRad = 0.05 * LidSearch.MinY;
                        }

                        cCtrPntCircle.Interactive = false;
                        cCtrPntCircle.Color = CogColorConstants.Blue;
                        cCtrPntCircle.SelectedSpaceName = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                        cCtrPntCircle.SetCenterRadius(0.0, 0.0, circleRad);
                        RDisp.UIThread(() => RDisp.InteractiveGraphics.Add(cCtrPntCircle, "Circle", false));

                        // The envelopes and origin circle stay on screen even when the result is
                        // not drawn.
                        if (LidPos.VisErr || LidPos.XDim == 0 || LidPos.YDim == 0)
                            return;

                        cLidRect.Interactive = false;
                        cLidRect.Color = CogColorConstants.Green;
                        cLidRect.SelectedSpaceName = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                        cLidRect.SetCenterLengthsRotationSkew(LidPos.XCtr, LidPos.YCtr, LidPos.XDim, LidPos.YDim, CogMisc.DegToRad(-LidPos.Rot), 0);
                        RDisp.UIThread(() => RDisp.InteractiveGraphics.Add(cLidRect, "ResultRectangle", false));

                        cCtrFindCircle.Interactive = false;
                        cCtrFindCircle.Color = CogColorConstants.Green;
                        cCtrFindCircle.SelectedSpaceName = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                        cCtrFindCircle.SetCenterRadius(LidPos.XCtr, LidPos.YCtr, circleRad);

                        RDisp.UIThread(() => RDisp.InteractiveGraphics.Add(cCtrFindCircle, "ResultCircle", false));
                        LidLabel(VisSch, ref RDisp);
                    }
                    break;
                case RunVisMode.BaseFind:
                case RunVisMode.PlaceVerify:
                case RunVisMode.BaseFindTLC:
                case RunVisMode.BaseFindBRC:
                case RunVisMode.PlaceVerifyTLC:
                case RunVisMode.PlaceVerifyBRC:
                    RDisp.UIThread(() => RDisp.Visible = true);
                    Tdisp.UIThread(() => Tdisp.Visible = false);
                    // The base and verify modes share this drawing path.
                    if (VisSch.TwoCornerVis)
                    {
                        if (BasePos.VisErr) return;
                        if (VisTools.BRBaseVertEdgeFind.Results != null && VisTools.BRBaseVertEdgeFind.Results.GetLine() != null &&
                        VisTools.BRBaseHorzEdgeFind.Results != null && VisTools.BRBaseHorzEdgeFind.Results.GetLine() != null)
                        {

                            LineA = VisTools.BRBaseVertEdgeFind.Results.GetLine();
                            LineB = VisTools.BRBaseHorzEdgeFind.Results.GetLine();
                            CalImage = VisTools.CogCalibNPointToNPointTool1.OutputImage;
                            SelSpace = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                            CornerIntesect iBaseCorner = new CornerIntesect();
                            if (CogMath.IntersectLineLine(LineA, LineB, CalImage, out iBaseCorner.NumPoints, out iBaseCorner.X, out iBaseCorner.Y, out iBaseCorner.Rot))
                            {
                                DrawCorner(iBaseCorner.X, iBaseCorner.Y, VisSch.SealRingSizeX, VisSch.SealRingSizeY, BasePos.Rot, SelSpace, false, false, RDisp);
                            }
                        }
                        BaseLabel(VisSch, VMode, ref RDisp);
                    }
                    else
                    {
                        cBaseSearchMax.Interactive = false;
                        cBaseSearchMax.Color = CogColorConstants.Blue;
                        cBaseSearchMax.SelectedSpaceName = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                        // Outer base envelope, sized from BaseSearch with X as the first length.
                        cBaseSearchMax.SetCenterLengthsRotationSkew(0, 0, BaseSearch.MaxX, BaseSearch.MaxY, 0, 0);
                        RDisp.UIThread(() => RDisp.InteractiveGraphics.Add(cBaseSearchMax, "Rectangle", false));
                        cBaseSearchMin.Interactive = false;
                        cBaseSearchMin.Color = CogColorConstants.Blue;
                        cBaseSearchMin.SelectedSpaceName = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                        // Inner base envelope.
                        cBaseSearchMin.SetCenterLengthsRotationSkew(0, 0, BaseSearch.MinX, BaseSearch.MinY, 0, 0);
                        RDisp.UIThread(() => RDisp.InteractiveGraphics.Add(cBaseSearchMin, "Rectangle", false));

                        // 5 percent of the smaller base minimum; MinX 0.44 and MinY 0.45 give
                        // 0.022.
                        if (BaseSearch.MinX > BaseSearch.MinY)
                        {
                            circleRad = 0.05 * BaseSearch.MinY;
                        }
                        else
                        {
                            circleRad = 0.05 * BaseSearch.MinX;
                        }

                        cCtrPntCircle.Interactive = false;
                        cCtrPntCircle.Color = CogColorConstants.Blue;
                        cCtrPntCircle.SelectedSpaceName = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                        cCtrPntCircle.SetCenterRadius(0.0, 0.0, circleRad);
                        RDisp.UIThread(() => RDisp.InteractiveGraphics.Add(cCtrPntCircle, "Circle", false));

                        // Envelopes stay drawn when the result is missing or failed.
                        if (BasePos.VisErr || BasePos.XDim == 0 || BasePos.YDim == 0)
                            return;
                        cBaseRect.Interactive = false;
                        cBaseRect.Color = CogColorConstants.Green;
                        cBaseRect.SelectedSpaceName = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                        cBaseRect.SetCenterLengthsRotationSkew(BasePos.XCtr, BasePos.YCtr, BasePos.XDim, BasePos.YDim, CogMisc.DegToRad(-BasePos.Rot), 0);
                        RDisp.UIThread(() => RDisp.InteractiveGraphics.Add(cBaseRect, "ResultRectangle", false));

                        cCtrFindCircle.Interactive = false;
                        cCtrFindCircle.Color = CogColorConstants.Green;
                        cCtrFindCircle.SelectedSpaceName = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
                        cCtrFindCircle.SetCenterRadius(BasePos.XCtr, BasePos.YCtr, circleRad);
                        RDisp.UIThread(() => RDisp.InteractiveGraphics.Add(cCtrFindCircle, "ResultCircle", false));
                        BaseLabel(VisSch, VMode, ref RDisp);
                    }
                    break;
            }
        }
        /// <summary>
        /// Shows three label lines for the lid: rotation, centre offset and size. Lengths are
        /// multiplied by the owner's conversion factor fconv and rounded to 4 places.
        /// </summary>
        public void LidLabel(GarsaRix.VisionSchedule visSch, ref Cognex.VisionPro.Display.CogDisplay rDisp)
        {
            string line1 = string.Empty;
            string line2 = string.Empty;
            string line3 = string.Empty;

            // Weld sequence 1 shows the size as X then Y, and other sequences show the measured Y
            // first.
            if (_utility.IWinutil.CurrentSchedule.WeldCyc[0].WeldSequence == 1)
            {
                line1 = string.Format("Lid Rotation {0} Deg.", Math.Round(LidPos.Rot, 4));
                line2 = string.Format("Center offset X {0}, Y {1}", Math.Round((LidPos.XCtr * _utility.fconv), 4), Math.Round((LidPos.YCtr * _utility.fconv), 4));
                line3 = string.Format("Size X {0}, Y {1}", Math.Round((LidPos.XDim * _utility.fconv), 4), Math.Round((LidPos.YDim * _utility.fconv), 4));
            }
            else
            {
                line1 = string.Format("Lid Rotation {0} Deg.", Math.Round(LidPos.Rot, 4));
                line2 = string.Format("Center offset X {0}, Y {1}", Math.Round((LidPos.XCtr * _utility.fconv), 4), Math.Round((LidPos.YCtr * _utility.fconv), 4));
                // For XDim 0.5, YDim 0.4 and fconv 1, the label reads "Size X 0.4, Y 0.5".
                line3 = string.Format("Size X {0}, Y {1}", Math.Round((LidPos.YDim * _utility.fconv), 4), Math.Round((LidPos.XDim * _utility.fconv), 4));
            }

            ShowText(line1, line2, line3, visSch, rDisp);
        }

        /// <summary>
        /// Shows three label lines for the base. The first two depend on the mode: rotation and
        /// centre for find modes, and the verify limits for verify modes. The size line is swapped
        /// for sequences other than 1.
        /// </summary>
        public void BaseLabel(GarsaRix.VisionSchedule visSch, RunVisMode VMode, ref Cognex.VisionPro.Display.CogDisplay rDisp)
        {
            string line1 = string.Empty;
            string line2 = string.Empty;
            string line3 = string.Empty;
            // Unlisted modes, including the top-left ones, leave the first two lines empty.
            switch (VMode)
            {
                case RunVisMode.BaseFindPM:
                case RunVisMode.BaseFind:
                case RunVisMode.BaseFindBRC:
                    line1 = string.Format("Base Rotation {0} Deg.", Math.Round(BasePos.Rot, 2));
                    line2 = string.Format("Center offset X {0}, Y {1}", Math.Round((BasePos.XCtr * _utility.fconv), 4), Math.Round((BasePos.YCtr * _utility.fconv), 4));
                    break;
                case RunVisMode.PlaceVerify:
                case RunVisMode.PlaceVerifyBRC:
                    // Verify modes show the limit values instead of rotation and centre.
                    line1 = string.Format("Lid Center Verify");
                    // X shows the measured base width, while Y shows the verify limit from
                    // LastBase.YDim plus both allowances.
                    line2 = string.Format("Max. X {0}, Y {1}", Math.Round(( BasePos.XDim * _utility.fconv), 4),
                        Math.Round((( LastBase.YDim + visSch.LidHeightOff + visSch.LidPlaceMax) * _utility.fconv), 4));
                    break;
                case RunVisMode.LidFind:
                default:
                    break;
            }

            // The size line is the measured base size in display units.
            if (_utility.IWinutil.CurrentSchedule.WeldCyc[0].WeldSequence == 1)
                line3 = string.Format("Size X {0}, Y {1}", Math.Round((BasePos.XDim * _utility.fconv), 4), Math.Round((BasePos.YDim * _utility.fconv), 4));
            else
                line3 = string.Format("Size X {0}, Y {1}", Math.Round((BasePos.YDim * _utility.fconv), 4), Math.Round((BasePos.XDim * _utility.fconv), 4));

            ShowText(line1, line2, line3, visSch, rDisp);
        }

        /// <summary>
        /// Places three orange labels in the calibrated space at a corner of the view chosen by
        /// camera orientation. The labels are turned with the camera and stepped line by line; the
        /// set is added to the display's static graphics.
        /// </summary>
        public void ShowText(string line1, string line2, string line3, GarsaRix.VisionSchedule VisSch, Cognex.VisionPro.Display.CogDisplay rDisp)
        {
            CogGraphicLabel lowLabel = new CogGraphicLabel();
            CogGraphicLabel midLabel = new CogGraphicLabel();
            CogGraphicLabel highLabel = new CogGraphicLabel();
            double xPos = 0.0;
            double yPos = 0.0;
            double rot = 0.0;
            double lineOffX = 0.0;
            double lineOffY = 0.0;

            // Each orientation sets the text rotation, the anchor as a share of the field of view,
            // and a per-line step; two-corner views use a smaller step.
            switch (VisSch.CamOrientation)
            {
                // For XFov 0.6 and YFov 0.45, the first line sits at (0.06, -0.135), and each
                // following line is 0.031 lower in one view.
                case 0:
                    rot = CogMisc.DegToRad(0);
                    xPos = (this.VisSetup.XFov / 2) * 0.2;
                    yPos = -(this.VisSetup.YFov / 2) * 0.6;
                    lineOffX = 0;
                    if (!VisSch.TwoCornerVis)
                    {
                        lineOffY = -0.031;
                    }
                    else
                    {
                        lineOffY = -0.021;
                    }
                    break;
                // Turned -90 degrees; the lines step along X instead of Y.
                case 1:
                    rot = CogMisc.DegToRad(-90);
                    xPos = -(this.VisSetup.XFov / 2) * 0.6;
                    yPos = -(this.VisSetup.YFov / 2) * 0.2;
                    if (!VisSch.TwoCornerVis)
                        lineOffX = -0.031;
                    else
                        lineOffX = -0.021;
                    lineOffY = 0;
                    break;
                // Upside down; in two-corner mode the step is +0.0021, otherwise -0.031.
                case 2:
                    rot = CogMisc.DegToRad(-180);
                    xPos = -(this.VisSetup.XFov / 2) * 0.2;
                    yPos = (this.VisSetup.YFov / 2) * 0.6;
                    lineOffX = 0;
                    if (VisSch.TwoCornerVis)
                        lineOffY = 0.0021;
                    else
                        lineOffY = -0.031;
                    break;
                // Turned +90 degrees, with the lines stepping along X.
                case 3:
                    rot = CogMisc.DegToRad(90);
                    xPos = (this.VisSetup.XFov / 2) * 0.6;
                    yPos = (this.VisSetup.YFov / 2) * 0.2;
                    if (VisSch.TwoCornerVis)
                        lineOffX = 0.0021;
                    else
                        lineOffX = -0.031;
                    lineOffY = 0;
                    break;
            }
            // All three labels share font, alignment, rotation, colour and space; only position
            // and text differ.
            lowLabel.Font = new Font("Arial", 10.0F, FontStyle.Regular);
            lowLabel.Alignment = CogGraphicLabelAlignmentConstants.BottomLeft;
            lowLabel.Rotation = rot;
            lowLabel.Color = CogColorConstants.Orange;
            lowLabel.SelectedSpaceName = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
            lowLabel.X = xPos;
            lowLabel.Y = yPos;
            lowLabel.Text = line1;
            midLabel.Font = new Font("Arial", 10.0F, FontStyle.Regular);
            midLabel.Alignment = CogGraphicLabelAlignmentConstants.BottomLeft;
            midLabel.Rotation = rot;
            midLabel.Color = CogColorConstants.Orange;
            midLabel.SelectedSpaceName = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
            // The second line is one step from the first.
            midLabel.X = xPos + lineOffX;
            midLabel.Y = yPos + lineOffY;
            midLabel.Text = line2;
            highLabel.Font = new Font("Arial", 10.0F, FontStyle.Regular);
            highLabel.Alignment = CogGraphicLabelAlignmentConstants.BottomLeft;
            highLabel.Rotation = rot;
            highLabel.Color = CogColorConstants.Orange;
            highLabel.SelectedSpaceName = VisTools.CogCalibNPointToNPointTool1.RunParams.CalibratedSpaceName;
            // The third line is two steps from the first.
            highLabel.X = xPos + (lineOffX * 2);
            highLabel.Y = yPos + (lineOffY * 2);
            highLabel.Text = line3;
            // Grouped so all three are added with one call on the display's UI thread.
            CogGraphicCollection textGraphics = new CogGraphicCollection();
            textGraphics.Add(lowLabel);
            textGraphics.Add(midLabel);
            textGraphics.Add(highLabel);
            rDisp.UIThread(() => rDisp.StaticGraphics.AddList(textGraphics, "Text"));
        }

        /// <summary>
        /// Returns true when a line-finder result is too poor to use: no results, fewer than two
        /// points found, or a run of consecutive missed calipers longer than NumToIgnore. The
        /// argument must be a CogFindLineTool, or the cast throws.
        /// </summary>
        public bool ChkEdgePntsFound(object eTool)
        {
            long calPntCount, totCalipers , nToIg;
            int pNotFoundCount = 0;
            int nCnt = 0;


                    // No results at all is a failure.
                    if (((CogFindLineTool)eTool).Results == null) return true;
                    else
                    {
                        calPntCount = ((CogFindLineTool)eTool).Results.NumPointsFound;
                        // A line needs at least two found points.
                        if (calPntCount < 2) return true;
                        else
                        {
                            // The scan limits come from the tool's own settings, as set in
                            // ComputeVisSch.
                            totCalipers = ((CogFindLineTool)eTool).RunParams.NumCalipers;
                            nToIg = ((CogFindLineTool)eTool).RunParams.NumToIgnore;
                            // Walks the calipers in order, resetting the miss count on each found
                            // point and stopping at the last caliper or once the misses exceed the
                            // limit.
                            do
                            {
                                // With NumToIgnore 4, five misses in a row end the scan, while
                                // four misses then a hit reset the count to 0.
                                if (((CogFindLineTool)eTool).Results[nCnt].Found) pNotFoundCount = 0; else pNotFoundCount++;
                                nCnt++;
                            } while (!((nCnt == totCalipers) | (pNotFoundCount > nToIg)));

                            // Scattered misses pass; only a run longer than NumToIgnore fails.
                            if (pNotFoundCount > nToIg) return true;
                            else return false;
                        }
                    }

        }

        /// <summary>
        /// Compares the stored schedule with the current calibration and part size and copies the
        /// current scale and size into it. When something changed, an edge schedule is recomputed
        /// and saved, and a pattern schedule only gets a message asking for a manual check.
        /// </summary>
        public void CheckVisSch()
        {
            bool ChgMade = false;

            try
            {
                // Exact comparisons, so any difference in scale or size counts as a change.
                if (VisSch.CamOrientation != VisCal.CamOrientation) ChgMade = true;
                if (VisSch.ImageScale != VisSetup.ImageScale) ChgMade = true;
                if (VisSch.PartXDim != PartXDim || VisSch.PartYDim != PartYDim) ChgMade = true;
                // Overwritten whether or not anything changed, so later checks compare against
                // these values.
                VisSch.ImageScale = VisSetup.ImageScale;
                VisSch.PartXDim = PartXDim;
                VisSch.PartYDim = PartYDim;
                // A recompute is done only when orientation, scale or part size changed.
                if (ChgMade)
                {
                    // Edge schedules can be rebuilt from geometry; pattern tools need manual
                    // checking.
                    if (!VisSch.PatternMatch)
                    {
                        DispMsg("Updating vision schedule with current calibration settings.");
                        if (ComputeVisSch(ref VisSch) == false)
                            SaveVisSch();
                    }
                    else
                    {
                        // Pattern schedules are not recomputed or saved here.
                        MessageBox.Show("Changes in the current calibration will require that the Vision\r\nPattern Matching tools be checked. Verify with vision schedule edit function.");
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        private void DispMsg(string message)
        {
        }

        /// <summary>
        /// Acquires from camera 1 until an image arrives, pumping messages between tries, then
        /// shows it fitted in the display. The display is accessed directly, not through UIThread,
        /// so the caller must be on the UI thread.
        /// </summary>
        public void GetImage(ref Cognex.VisionPro.Display.CogDisplay cogDisplay)
        {
            VisTools.CurrentImage = null;
            // Unlike PickVision, this loop does not pause between attempts.
            while (VisTools.CurrentImage == null)
            {
                VisTools.CogAcqFifoTool1.Run();
                VisTools.CurrentImage = (CogImage8Grey)VisTools.CogAcqFifoTool1.OutputImage;
                System.Windows.Forms.Application.DoEvents();
            }
            // The acquired image becomes the display's image.
            cogDisplay.Image = VisTools.CurrentImage;
            cogDisplay.Fit(true);
        }

        /// <summary>
        /// Saves everything the display shows, including its graphics, as a BMP under the Images
        /// folder, named by the current time to a tenth of a second. Failures show a message and
        /// are not passed on.
        /// </summary>
        public void SaveDisplayedImage(Cognex.VisionPro.Display.CogDisplay cogDisplay)
        {
            //Save the current image in the display.
            try
            {
                // An empty display saves nothing.
                if (cogDisplay.Image != null)
                {
                    string path = Application.StartupPath + @"\Images";
                    bool isExists = System.IO.Directory.Exists(path);

                    if (!isExists)
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }

                    // "hh" is the 12-hour clock, and File.Create replaces an existing file of the
                    // same name.
                    string filename = string.Format("{0:yyyy-MM-dd hh-mm-ss-f}", System.DateTime.Now);

                    string fullPath = path + string.Format(@"\{0}.bmp", filename);

                    // Complete content includes the display's graphics along with the image.
                    Cognex.VisionPro.Display.CogDisplayContentBitmapConstants desiredContent = Cognex.VisionPro.Display.CogDisplayContentBitmapConstants.Complete;

                    // Renders the display's content into a new bitmap.
                    System.Drawing.Bitmap bitmap = cogDisplay.CreateContentBitmap(desiredContent, null, 0);
                    // Through a file stream, so the path takes the same form as every other file's.
                    using (System.IO.FileStream stream = System.IO.File.Create(fullPath))
                        bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }
        #endregion Methods

        #region Properties

        /// <summary>
        /// Set by RestoreVisSch from the current schedule; ComputeVisSch, SetSearchRegion and
        /// CheckVisSch read it.
        /// </summary>
        public double PartXDim
        {
            get { return _partXDim; }
            set { _partXDim = value; }
        }

        /// <summary>
        /// Set with PartXDim; CheckVisSch copies both into the schedule.
        /// </summary>
        public double PartYDim
        {
            get { return _partYDim; }
            set { _partYDim = value; }
        }

        /// <summary>
        /// VerifyPlaceVision uses the part-size limit only when both array sizes are exactly 1.
        /// </summary>
        public double XarraySiz
        {
            get { return _xArraySiz; }
            set { _xArraySiz = value; }
        }

        public double YarraySiz
        {
            get { return _yArraySiz; }
            set { _yArraySiz = value; }
        }

        /// <summary>
        /// Plain flag holder; this class neither sets nor reads it.
        /// </summary>
        public bool VisionBusy
        {
            get { return _visionBusy; }
            set { _visionBusy = value; }
        }

        #endregion Properties
    }
}
