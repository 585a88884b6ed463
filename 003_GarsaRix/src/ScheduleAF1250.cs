namespace GarsaRix
{
    /// <summary>
    /// One weld pass of a schedule (axis X or Y) with its tracking values, on top of the HF pulse settings.
    /// </summary>
    public class ScheduleAF1250 : HFPowerSuppy, IScheduleAF1250Interface
    {
        public string WeldPath { get; set; } = string.Empty;
        public string WeldAxis { get; set; } = string.Empty;
        public bool WeldEnable { get; set; }
        public bool PowerEnabled { get; set; }
        public int WeldSequence { get; set; }
        public int WeldOptions { get; set; }
        public double MinTrack { get; set; }
        public double MaxTrack { get; set; }
        public double TrkCtrDir { get; set; }
        public double CurTrack { get; set; }
        public double RArmOff { get; set; }
        public double LArmOff { get; set; }
        public double TrackIncrement { get; set; }
        /// <summary>
        /// Set while the pass runs; not stored.
        /// </summary>
        public bool WeldStatus { get; set; }
    }
}
