namespace GarsaRix
{
    /// <summary>
    /// One part position of the running schedule; built at run time, not stored.
    /// </summary>
    public class Parts : IPartsInterface
    {
        public double PosX { get; set; }
        public double PosY { get; set; }
        public int ArrayNo { get; set; }
        public int Row { get; set; }
        public int Col { get; set; }
        public int Status { get; set; }
        public int VisError { get; set; }
        public int ProcError { get; set; }
        public int CompletedWldPass { get; set; }
        public int TravelLimits { get; set; }
    }
}
