/*
 * Holds one schedule's vision settings as plain values. Six properties wrap public underscore
 * auto-properties, so each wrapper and its underscore twin are one value: setting PositionTol to
 * 0.05 makes _positionTol read 0.05 too. Strings start empty, and numbers and flags start at zero
 * or false.
 */
namespace GarsaRix
{
    /// <summary>
    /// Vision settings of one schedule (VisionName is the schedule name). The plain-named properties
    /// wrap the underscore members of the interface.
    /// </summary>
    public class VisionSchedule : IVisionScheduleInterface
    {
        public string VisionName { get; set; } = string.Empty;
        public string ScheduleName { get; set; } = string.Empty;
        /// <summary>
        /// An integer code, and no range is enforced here.
        /// </summary>
        public int CamOrientation { get; set; }
        public int CaliperProjectionPixels { get; set; }
        public bool PickVis { get; set; }
        public bool PlaceVis { get; set; }
        public bool LidPlaceVerify { get; set; }
        public bool PatternMatch { get; set; }
        public bool TwoCornerVis { get; set; }
        public double ImageFill { get; set; }
        public double ImageOffsetX { get; set; }
        public double ImageOffsetY { get; set; }
        public double PartTol { get; set; }
        public double NestTol { get; set; }
        public double RotTol { get; set; }
        public double EdgeAngTol { get; set; }
        public double SealRingSizeX { get; set; }
        public double SealRingSizeY { get; set; }
        public double BaseCtrOffsetX { get; set; }
        public double BaseCtrOffsetY { get; set; }
        public double SealRingReveal { get; set; }
        public double PartCtrOffsetX { get; set; }
        public double PartCtrOffsetY { get; set; }
        public double LidHeightOff { get; set; }
        public double LidPlaceMax { get; set; }
        /// <summary>
        /// These are public as well, so code can read or set the same values through either name.
        /// </summary>
        public double _positionTol { get; set; }
        public double _rotationTolX { get; set; }
        public double _rotationTolY { get; set; }
        public double _imageScale { get; set; }
        public double _partXDim { get; set; }
        public double _partYDim { get; set; }
        /// <summary>
        /// _loaded is a double with no wrapper. The bool Loaded below is separate storage, so
        /// setting one leaves the other unchanged.
        /// </summary>
        public double _loaded { get; set; }

        public double PositionTol { get { return _positionTol; } set { _positionTol = value; } }
        public double RotationTolX { get { return _rotationTolX; } set { _rotationTolX = value; } }
        public double RotationTolY { get { return _rotationTolY; } set { _rotationTolY = value; } }
        public double ImageScale { get { return _imageScale; } set { _imageScale = value; } }
        public double PartXDim { get { return _partXDim; } set { _partXDim = value; } }
        public double PartYDim { get { return _partYDim; } set { _partYDim = value; } }
        /// <summary>
        /// Set once the record is read for the running schedule; not stored.
        /// </summary>
        public bool Loaded { get; set; }
    }
}
