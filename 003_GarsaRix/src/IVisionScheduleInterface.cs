/*
 * Internal get/set contract for a vision setup linked to a schedule by the ScheduleName string:
 * int camera orientation and caliper projection pixels, bool flags PickVis, PlaceVis,
 * LidPlaceVerify, PatternMatch and TwoCornerVis, and double tolerances, image offsets, seal-ring
 * sizes and centre offsets.
 */
namespace GarsaRix
{
    internal interface IVisionScheduleInterface
    {
        string VisionName  { get; set; }
        string ScheduleName { get; set; }
        int CamOrientation { get; set; }
        int CaliperProjectionPixels { get; set; }
        bool PickVis { get; set; }
        bool PlaceVis { get; set; }
        bool LidPlaceVerify { get; set; }
        bool PatternMatch { get; set; }
        bool TwoCornerVis { get; set; }
        double ImageFill { get; set; }
        double ImageOffsetX { get; set; }
        double ImageOffsetY { get; set; }
        double PartTol { get; set; }
        double NestTol { get; set; }
        double RotTol { get; set; }
        double EdgeAngTol { get; set; }
        double SealRingSizeX { get; set; }
        double SealRingSizeY { get; set; }
        double BaseCtrOffsetX { get; set; }
        double BaseCtrOffsetY { get; set; }
        double SealRingReveal { get; set; }
        double PartCtrOffsetX { get; set; }
        double PartCtrOffsetY { get; set; }
        double LidHeightOff { get; set; }
        double LidPlaceMax { get; set; }
        /// <summary>
        /// Members from _positionTol down are public properties despite the underscore, and all are
        /// doubles, including _loaded.
        /// </summary>
        double _positionTol { get; set; }
        double _rotationTolX { get; set; }
        double _rotationTolY { get; set; }
        double _imageScale { get; set; }
        double _partXDim { get; set; }
        double _partYDim { get; set; }
        double _loaded { get; set; }
    }
}
