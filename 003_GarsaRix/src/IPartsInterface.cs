/*
 * Internal get/set contract for a part: double PosX/PosY, int ArrayNo, Row and Col, and int
 * Status, VisError, ProcError, CompletedWldPass and TravelLimits fields.
 */
namespace GarsaRix
{
    internal interface IPartsInterface
    {
        double PosX { get; set; }
        double PosY { get; set; }
        int ArrayNo { get; set; }
        int Row { get; set; }
        int Col { get; set; }
        int Status { get; set; }
        int VisError { get; set; }
        int ProcError { get; set; }
        int CompletedWldPass { get; set; }
        int TravelLimits { get; set; }
    }
}
