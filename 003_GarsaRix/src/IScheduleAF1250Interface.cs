/*
 * Internal get/set contract for weld settings; WeldPath and WeldAxis are strings, so their types
 * do not limit them to the WELDPATH values.
 */
namespace GarsaRix
{
    internal interface IScheduleAF1250Interface
    {
        string WeldPath { get; set; }
        string WeldAxis { get; set; }
        bool WeldEnable { get; set; }
        bool PowerEnabled { get; set; }
        int WeldSequence { get; set; }
        int WeldOptions { get; set; }
        double MinTrack { get; set; }
        double MaxTrack { get; set; }
        double TrkCtrDir { get; set; }
        double CurTrack { get; set; }
        double RArmOff { get; set; }
        double LArmOff { get; set; }
    }
}
