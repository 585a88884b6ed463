/*
 * Internal contract whose implementers expose, with get and set, the ASoffX/ASoffY doubles, two
 * int fields, pick and place array names and an enable flag.
 */
namespace GarsaRix
{
    internal interface IArrayInterface
    {
        double ASoffX { get; set; }
        double ASoffY { get; set; }
        int ArrayType { get; set; }
        int ArrayOrder { get; set; }
        string PlaceArrayName { get; set; }
        string PickArrayName { get; set; }
        bool ArrayEnable { get; set; }
    }
}
