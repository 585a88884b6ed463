/*
 * Internal get/set contract for a pick array: its name, int PaCols/PaRows with
 * LastPaCols/LastPaRows, and double column/row centre, X/Y offset and X/Y lid-size values.
 */
namespace GarsaRix
{
    internal interface IPickArrayInterface
    {
        string PickArrayNameOfPickArray { get; set; }
        int PaCols { get; set; }
        int PaRows { get; set; }
        int LastPaCols { get; set; }
        int LastPaRows { get; set; }
        double ColCtr { get; set; }
        double RowCtr { get; set; }
        double ArrayOffsetX { get; set; }
        double ArrayOffsetY { get; set; }
        double LidSizeXPick { get; set; }
        double LidSizeYPick { get; set; }
    }
}
