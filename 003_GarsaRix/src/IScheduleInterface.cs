/*
 * Internal get/set contract for a complete schedule: identity and audit text, per-axis weld
 * speeds, forces and over-travel, part and array dimensions, the NO* switches, lid pick and renest
 * offsets, and child collections at the end. The four array properties link a schedule to its pick
 * arrays, arrays, parts and weld-cycle entries, so one implementing object carries the whole
 * setup. Because every member needs both accessors, adding one forces a change in each
 * implementer.
 */
namespace GarsaRix
{
    internal interface IScheduleInterface
    {
        string ScheduleName { get; set; }
        string UserName { get; set; }
        /// <summary>
        /// Dates are plain strings, so their format is set by whoever writes them, not by this
        /// type.
        /// </summary>
        string DateCreated { get; set; }
        string DateModified { get; set; }
        string ModifiedBy { get; set; }
        string Notes { get; set; }
        string ScheduleHelper { get; set; }
        double WeldOverTravelX { get; set; }
        double WeldOverTravelY { get; set; }
        double WeldSpeedX { get; set; }
        double WeldSpeedY { get; set; }
        double RollBackX { get; set; }
        double RollBackY { get; set; }
        int TackForce { get; set; }
        int WeldForce { get; set; }
        int WeldForceXVolt { get; set; }
        int WeldForceYVolt { get; set; }
        int WeldForceRVolt { get; set; }
        int TackHold { get; set; }
        string SpclTxt { get; set; }
        double XctrDist { get; set; }
        double YctrDist { get; set; }
        double PartXDim { get; set; }
        double PartYDim { get; set; }
        int XarraySiz { get; set; }
        int YarraySiz { get; set; }
        int ArrayCnt { get; set; }
        int WeldCnt { get; set; }
        int Options { get; set; }
        int FUOM { get; set; }
        bool NOWeld { get; set; }
        bool NOPickAndPlace { get; set; }
        bool NOVision { get; set; }
        bool NOThetaRotation { get; set; }
        bool NOTackRollback { get; set; }
        bool IsLidMagazin { get; set; }
        bool Is4PassWeld { get; set; }
        bool FixedPick { get; set; }
        bool UOM { get; set; }
        double LidAdjX { get; set; }
        double LidAdjY { get; set; }
        double LidAdjR { get; set; }
        bool FixedLidPick { get; set; }
        double LidPickOffX { get; set; }
        double LidPickOffY { get; set; }
        double LidPickOffR { get; set; }
        bool Renest { get; set; }
        double RenestOffX { get; set; }
        double RenestOffY { get; set; }
        int PickDelay { get; set; }
        bool WeldArmCycle { get; set; }
        /// <summary>
        /// The contract fixes no length for these arrays; their sizes come from whatever the
        /// implementer assigns.
        /// </summary>
        PickArray[] pickarray { get; set; }
        Arrays[] arrays { get; set; }
        Parts[] Parts { get; set; }
        ScheduleAF1250[] WeldCyc { get; set; }
    }
}
