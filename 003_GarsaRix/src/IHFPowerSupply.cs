/*
 * Internal contract for weld timing and feedback values, all get/set and all doubles except the
 * int HFWeldOption. Most quantities repeat for the suffixes X, Y and R, and the pulse quantities
 * are declared twice, as Pulse1 and Pulse2. A further T-suffixed pulse set follows HFWeldOption.
 * Every member needs both accessors, so adding one here forces each implementing class to add it
 * too.
 */
namespace GarsaRix
{
    internal interface IHFPowerSupply
    {
        /// <summary>
        /// Cool, hold and squeeze times exist only for X, Y and R; the T suffix has no counterpart
        /// for them.
        /// </summary>
        double CoolTimeX { get; set; }
        double CoolTimeY { get; set; }
        double CoolTimeR { get; set; }
        double HoldTimeX { get; set; }
        double HoldTimeY { get; set; }
        double HoldTimeR { get; set; }
        double SqueezeTimeX { get; set; }
        double SqueezeTimeY { get; set; }
        double SqueezeTimeR { get; set; }
        double Pulse1UpSlopeX { get; set; }
        double Pulse1DownSlopeX { get; set; }
        double Pulse1UpSlopeY { get; set; }
        double Pulse1DownSlopeY { get; set; }
        double Pulse1UpSlopeR { get; set; }
        double Pulse1DownSlopeR { get; set; }
        double Pulse2UpSlopeX { get; set; }
        double Pulse2DownSlopeX { get; set; }
        double Pulse2UpSlopeY { get; set; }
        double Pulse2DownSlopeY { get; set; }
        double Pulse2UpSlopeR { get; set; }
        double Pulse2DownSlopeR { get; set; }
        double Pulse1TimeX { get; set; }
        double Pulse2TimeX { get; set; }
        double Pulse1TimeY { get; set; }
        double Pulse2TimeY { get; set; }
        double Pulse1TimeR { get; set; }
        double Pulse2TimeR { get; set; }
        double Pulse1FeedbackX { get; set; }
        double Pulse2FeedbackX { get; set; }
        double Pulse1FeedbackY { get; set; }
        double Pulse2FeedbackY { get; set; }
        double Pulse1FeedbackR { get; set; }
        double Pulse2FeedbackR { get; set; }
        double Current1FeedbackX { get; set; }
        double Current2FeedbackX { get; set; }
        double Current1FeedbackY { get; set; }
        double Current2FeedbackY { get; set; }
        double Current1FeedbackR { get; set; }
        double Current2FeedbackR { get; set; }
        /// <summary>
        /// Density lengths and multipliers are numbered 1 and 2 and cover only X and Y, with no R
        /// or T variants.
        /// </summary>
        double DensityLengthX1 { get; set; }
        double DensityLengthX2 { get; set; }
        double DensityLengthY1 { get; set; }
        double DensityLengthY2 { get; set; }
        double MultiplierX1 { get; set; }
        double MultiplierX2 { get; set; }
        double MultiplierY1 { get; set; }
        double MultiplierY2 { get; set; }
        double SpotSpacingX { get; set; }
        double SpotSpacingY { get; set; }
        int HFWeldOption { get; set; }
        /// <summary>
        /// This T group mirrors the Pulse1/Pulse2 slope, time, feedback and current members
        /// declared above, one member per name.
        /// </summary>
        double Pulse1UpSlopeT { get; set; }
        double Pulse1DownSlopeT { get; set; }
        double Pulse2UpSlopeT { get; set; }
        double Pulse2DownSlopeT { get; set; }
        double Pulse1TimeT { get; set; }
        double Pulse2TimeT { get; set; }
        double Pulse1FeedbackT { get; set; }
        double Pulse2FeedbackT { get; set; }
        double Current1FeedbackT { get; set; }
        double Current2FeedbackT { get; set; }
    }
}
