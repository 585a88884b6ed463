using System;


namespace SelreFen
{
    // Small data types shared by VisionManager, VisionToolWrapper and VisionCalibration.

    /// <summary>
    /// What the tool wrapper runs. It is stored as an int (mLastRun starts at 0 = notrun).
    /// </summary>
    public enum RunVisMode
    {
        notrun = 0,
        LastRunv,
        LidFind,
        BaseFind,
        PlaceVerify,
        LidFindPM,
        BaseFindPM,
        LidFindTLC,
        LidFindBRC,
        BaseFindTLC,
        BaseFindBRC,
        PlaceVerifyTLC,
        PlaceVerifyBRC,
        TLCLidFindPM,
        BRCLidFindPM,
        TLCBaseFindPM,
        BRCBaseFindPM
    }

    /// <summary>   Where the wrapper takes its image from. </summary>
    public enum ImageDev
    {
        AcqFifo,
        ImageFile
    }

    /// <summary>
    /// A found lid or base pose, shared by reference: LastBase = BasePos names one object.
    /// </summary>
    public class PartData
    {
        public bool VisErr;
        public double XCtr, YCtr, Rot, XDim, YDim;
    }

    /// <summary>   Accepted size window for the single-corner view. </summary>
    public struct SearchRegion
    {
        public double MaxX, MinX, MaxY, MinY;
    }

    /// <summary>   One fitted edge line: its angle and a point on it. </summary>
    public struct LineFindResult
    {
        public double Angle, LineX, LineY;
    }

    /// <summary>   The crossing of two edge lines; the fields are filled as out arguments. </summary>
    public class CornerIntesect
    {
        public int NumPoints;
        public double X, Y, Rot;
    }

    /// <summary>   The calibrator and camera setup (AFLOW.ini section VisSetup). </summary>
    public class VisCalibration
    {
        public bool UOM, CoordHand, FixedCalibrator;
        public int CamOrientation, CalibType;
        public DateTime CalDate;
        public string Operator = "";
        public double FixedCalLocX, FixedCalLocY, CalibX, CalibY, CalibCFX, CalibCFY, CalibCFR;
        public string FixedCalVPP = "";
    }

    /// <summary>   Vision preferences (AFLOW.ini section VisPreferences). </summary>
    public class VisPreferences
    {
        public bool UOM;
        public int CaliperProjectionPixels;
        public double PartImageFillPcnt, PartTol, RotTol, EdgeAngleTol, NestTol, DfltSealRingReveal, LidHeightOff, LidPlaceMax;
    }

    // Field types of VisionManager that nothing uses.
    public class EdgeFindTool { }
    public class ImgAcq { }
    public interface IVisionScheduleEdit { }
}
