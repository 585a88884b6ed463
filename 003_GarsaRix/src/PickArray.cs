namespace GarsaRix
{
    /// <summary>
    /// One pick array grid. ToString gives its name, as shown in the pick array list.
    /// </summary>
    public class PickArray : Arrays, IPickArrayInterface
    {
        public string PickArrayNameOfPickArray { get; set; } = string.Empty;
        public int PaCols { get; set; }
        public int PaRows { get; set; }
        public int LastPaCols { get; set; }
        public int LastPaRows { get; set; }
        public double ColCtr { get; set; }
        public double RowCtr { get; set; }
        public double ArrayOffsetX { get; set; }
        public double ArrayOffsetY { get; set; }
        public double LidSizeXPick { get; set; }
        public double LidSizeYPick { get; set; }

        public override string ToString()
        {
            return PickArrayNameOfPickArray;
        }
    }
}
