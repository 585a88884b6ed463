/*
 * A flat property bag for one schedule with no behaviour of its own: values are only stored and
 * read, and nothing checks their ranges. Because it derives from PickArray, ToString on a Schedule
 * returns PickArrayNameOfPickArray, not ScheduleName. VisSched starts as a new VisionSchedule, so
 * its settings can be read at once.
 */
namespace GarsaRix
{
    /// <summary>
    /// A whole schedule: its own settings, and through its bases the HF pulse settings, one weld pass,
    /// one place array and one pick array. Strings start empty, child arrays start null.
    /// </summary>
    public class Schedule : PickArray, IScheduleInterface
    {
        public string ScheduleName { get; set; } = string.Empty;
        public string UserName { get; set; } = string.Empty;
        /// <summary>
        /// The dates are kept as text, and no format is imposed here.
        /// </summary>
        public string DateCreated { get; set; } = string.Empty;
        public string DateModified { get; set; } = string.Empty;
        public string ModifiedBy { get; set; } = string.Empty;
        public string Notes { get; set; } = string.Empty;
        public string ScheduleHelper { get; set; } = string.Empty;
        public double WeldOverTravelX { get; set; }
        public double WeldOverTravelY { get; set; }
        public double WeldSpeedX { get; set; }
        public double WeldSpeedY { get; set; }
        public double RollBackX { get; set; }
        public double RollBackY { get; set; }
        public int TackForce { get; set; }
        public int WeldForce { get; set; }
        public int WeldForceXVolt { get; set; }
        public int WeldForceYVolt { get; set; }
        public int WeldForceRVolt { get; set; }
        public int TackHold { get; set; }
        public string SpclTxt { get; set; } = string.Empty;
        public double XctrDist { get; set; }
        public double YctrDist { get; set; }
        public double PartXDim { get; set; }
        public double PartYDim { get; set; }
        public int XarraySiz { get; set; }
        public int YarraySiz { get; set; }
        public int ArrayCnt { get; set; }
        public int WeldCnt { get; set; }
        /// <summary>
        /// A bit field. ScheduleUtility.ScheduleOptFlags.PickArrayRfl (0x20) is one of its bits.
        /// </summary>
        public int Options { get; set; }
        public int FUOM { get; set; }
        public bool NOWeld { get; set; }
        public bool NOPickAndPlace { get; set; }
        public bool NOVision { get; set; }
        public bool NOThetaRotation { get; set; }
        public bool NOTackRollback { get; set; }
        public bool IsLidMagazin { get; set; }
        public bool Is4PassWeld { get; set; }
        public bool FixedPick { get; set; }
        public bool UOM { get; set; }
        public double LidAdjX { get; set; }
        public double LidAdjY { get; set; }
        public double LidAdjR { get; set; }
        public bool FixedLidPick { get; set; }
        public double LidPickOffX { get; set; }
        public double LidPickOffY { get; set; }
        public double LidPickOffR { get; set; }
        public bool Renest { get; set; }
        public double RenestOffX { get; set; }
        public double RenestOffY { get; set; }
        public int PickDelay { get; set; }
        public bool WeldArmCycle { get; set; }
        public bool FirstPassPause { get; set; }
        /// <summary>
        /// These are plain integers, and nothing here keeps them between 0 and 100.
        /// </summary>
        public int PartialWeldPercentX { get; set; }
        public int PartialWeldPercentY { get; set; }
        public VisionSchedule VisSched { get; set; } = new VisionSchedule();
        /// <summary>
        /// These four arrays start null, so check each one for null before indexing it or looping
        /// over it.
        /// </summary>
        public PickArray[] pickarray { get; set; }
        public Arrays[] arrays { get; set; }
        /// <summary>
        /// ScheduleUtility.PartStatus and PartTravelLimits give the values used in each element's
        /// Status and TravelLimits.
        /// </summary>
        public Parts[] Parts { get; set; }
        public ScheduleAF1250[] WeldCyc { get; set; }
    }
}
