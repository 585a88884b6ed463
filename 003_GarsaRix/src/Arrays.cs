namespace GarsaRix
{
    /// <summary>
    /// One place array: offsets, type, order and the pick array it is linked to.
    /// </summary>
    public class Arrays : ScheduleAF1250, IArrayInterface
    {
        public double ASoffX { get; set; }
        public double ASoffY { get; set; }
        public int ArrayType { get; set; }
        public int ArrayOrder { get; set; }
        public string PlaceArrayName { get; set; } = string.Empty;
        public string PickArrayName { get; set; } = string.Empty;
        /// <summary>
        /// Starts true: nothing sets it, and parts of a disabled array are never run.
        /// </summary>
        public bool ArrayEnable { get; set; } = true;
    }
}
