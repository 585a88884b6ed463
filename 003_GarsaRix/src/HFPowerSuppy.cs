/*
 * Stores a fixed set of timing, slope, feedback, multiplier and spacing parameters as doubles,
 * grouped by the suffixes X, Y, R and T, and exposes them as IHFPowerSupply properties over
 * private fields. The constructor gives every field its starting value. Each setter then either
 * stores the written value as given or first clamps it into a fixed range. A caller therefore
 * never gets an exception for an out-of-range value, but may read back a different number than it
 * wrote. There are no methods and no derived values, only this per-instance state.
 */
using System;

namespace GarsaRix
{
    /// <summary>
    /// Apart from the constructor, every member is a property over a private field, and the only
    /// logic anywhere is the clamping in some setters.
    /// </summary>
    public class HFPowerSuppy : IHFPowerSupply // class IHFPowerSupply
    {
        /// <summary>
        /// Squeeze, hold and cool values for X, Y and R; their properties do no range checking, so
        /// negative values are kept exactly as written.
        /// </summary>
        private double m_dCoolTimeX;
        private double m_dCoolTimeY;
        private double m_dCoolTimeR;
        private double m_dHoldTimeX;
        private double m_dHoldTimeY;
        private double m_dHoldTimeR;
        private double m_dSqueezeTimeX;
        private double m_dSqueezeTimeY;
        private double m_dSqueezeTimeR;
        /// <summary>
        /// Up and down slope values per pulse and suffix; their setters clamp into 0 to 99
        /// inclusive.
        /// </summary>
        private double m_dPulse1UpSlopeX;
        private double m_dPulse2UpSlopeX;
        private double m_dPulse1DownSlopeX;
        private double m_dPulse2DownSlopeX;
        private double m_dPulse1UpSlopeY;
        private double m_dPulse2UpSlopeY;
        private double m_dPulse1DownSlopeY;
        private double m_dPulse2DownSlopeY;
        private double m_dPulse1UpSlopeR;
        private double m_dPulse2UpSlopeR;
        private double m_dPulse1DownSlopeR;
        private double m_dPulse2DownSlopeR;
        /// <summary>
        /// Pulse times share the same 0 to 99 clamp that the slope setters use.
        /// </summary>
        private double m_dPulse1TimeX;
        private double m_dPulse2TimeX;
        private double m_dPulse1TimeY;
        private double m_dPulse2TimeY;
        private double m_dPulse1TimeR;
        private double m_dPulse2TimeR;

        /// <summary>
        /// Feedback values are clamped to 0.1 through 2.4, so neither the constructor nor any
        /// setter can leave 0.0 here.
        /// </summary>
        private double m_dPulse1FeedbackX;
        private double m_dPulse2FeedbackX;
        private double m_dPulse1FeedbackY;
        private double m_dPulse2FeedbackY;
        private double m_dPulse1FeedbackR;
        private double m_dPulse2FeedbackR;

        /// <summary>
        /// Current feedback fields take any double, with no bound on either side.
        /// </summary>
        private double m_dCurrent1FeedbackX;
        private double m_dCurrent2FeedbackX;
        private double m_dCurrent1FeedbackY;
        private double m_dCurrent2FeedbackY;
        private double m_dCurrent1FeedbackR;
        private double m_dCurrent2FeedbackR;

        /// <summary>
        /// Density lengths have only a lower bound of zero; any positive value, however large, is
        /// stored.
        /// </summary>
        private double m_dDensityLengthX1;
        private double m_dDensityLengthX2;
        private double m_dDensityLengthY1;
        private double m_dDensityLengthY2;

        /// <summary>
        /// Multipliers are clamped to 0.1 through 5.0 and start at the floor 0.1.
        /// </summary>
        private double m_dMultiplierX1;
        private double m_dMultiplierX2;
        private double m_dMultiplierY1;
        private double m_dMultiplierY2;
        /// <summary>
        /// Spot spacing is clamped to 0.001 through 1.0; the default 0.01 sits inside that range
        /// rather than at a bound.
        /// </summary>
        private double m_dSpotSpacingX;
        private double m_dSpotSpacingY;
        private double m_dSpotSpacingR;
        /// <summary>
        /// Integer option clamped to 1 through 3, the same numbers HF25SCHEDULE gives its members,
        /// though nothing in this class links the two.
        /// </summary>
        private int m_iHFWeldOption;

        /// <summary>
        /// T suffix slopes, times and feedback use the same ranges as their X, Y and R
        /// counterparts.
        /// </summary>
        private double m_dPulse1UpSlopeT;
        private double m_dPulse2UpSlopeT;
        private double m_dPulse1DownSlopeT;
        private double m_dPulse2DownSlopeT;
        private double m_dPulse1TimeT;
        private double m_dPulse2TimeT;
        private double m_dPulse1FeedbackT;
        private double m_dPulse2FeedbackT;

        /// <summary>
        /// The zero assignments match what C# already gives a new double field; only the non-zero
        /// lines change the starting state of a fresh instance.
        /// </summary>
        public HFPowerSuppy()
        {
            m_dCoolTimeX = 0.0;
            m_dCoolTimeY = 0.0;
            m_dCoolTimeR = 0.0;
            m_dHoldTimeX = 0.0;
            m_dHoldTimeY = 0.0;
            m_dHoldTimeR = 0.0;
            m_dSqueezeTimeX = 0.0;
            m_dSqueezeTimeY = 0.0;
            m_dSqueezeTimeR = 0.0;
            m_dPulse1UpSlopeX = 0.0;
            m_dPulse2UpSlopeX = 0.0;
            m_dPulse1DownSlopeX = 0.0;
            m_dPulse2DownSlopeX = 0.0;
            m_dPulse1UpSlopeY = 0.0;
            m_dPulse2UpSlopeY = 0.0;
            m_dPulse1DownSlopeY = 0.0;
            m_dPulse2DownSlopeY = 0.0;
            m_dPulse1UpSlopeR = 0.0;
            m_dPulse2UpSlopeR = 0.0;
            m_dPulse1DownSlopeR = 0.0;
            m_dPulse2DownSlopeR = 0.0;
            m_dPulse1TimeX = 0.0;
            m_dPulse2TimeX = 0.0;
            m_dPulse1TimeY = 0.0;
            m_dPulse2TimeY = 0.0;
            m_dPulse1TimeR = 0.0;
            m_dPulse2TimeR = 0.0;

            // 0.1 equals the feedback setter's lower bound, so a fresh instance holds the same
            // value that writing 0 through Pulse1FeedbackX would leave.
            m_dPulse1FeedbackX = 0.1;
            m_dPulse2FeedbackX = 0.1;
            m_dPulse1FeedbackY = 0.1;
            m_dPulse2FeedbackY = 0.1;
            m_dPulse1FeedbackR = 0.1;
            m_dPulse2FeedbackR = 0.1;

            m_dCurrent1FeedbackX = 0.0;
            m_dCurrent2FeedbackX = 0.0;
            m_dCurrent1FeedbackY = 0.0;
            m_dCurrent2FeedbackY = 0.0;
            m_dCurrent1FeedbackR = 0.0;
            m_dCurrent2FeedbackR = 0.0;

            m_dDensityLengthX1 = 0.0;
            m_dDensityLengthX2 = 0.0;
            m_dDensityLengthY1 = 0.0;
            m_dDensityLengthY2 = 0.0;

            // Likewise 0.1 is the multiplier floor; writing 0 through MultiplierX1 also ends up
            // storing 0.1.
            m_dMultiplierX1 = 0.1;
            m_dMultiplierX2 = 0.1;
            m_dMultiplierY1 = 0.1;
            m_dMultiplierY2 = 0.1;
            // The default spacing 0.01 lies inside 0.001 to 1.0, so reading it back before any
            // write returns 0.01 unchanged.
            m_dSpotSpacingX = 0.01;
            m_dSpotSpacingY = 0.01;
            m_dSpotSpacingR = 0.01;
            // 1 is the lowest value the HFWeldOption setter allows, so the default is already a
            // legal option.
            m_iHFWeldOption = 1;

            m_dPulse1UpSlopeT = 0.0;
            m_dPulse2UpSlopeT = 0.0;
            m_dPulse1DownSlopeT = 0.0;
            m_dPulse2DownSlopeT = 0.0;
            m_dPulse1TimeT = 0.0;
            m_dPulse2TimeT = 0.0;

            // T feedback starts at the same 0.1 floor as the X, Y and R feedback fields.
            m_dPulse1FeedbackT = 0.1;
            m_dPulse2FeedbackT = 0.1;
        }
        /// <summary>
        /// Squeeze, hold and cool properties store whatever is written, unlike the slope and time
        /// properties that follow, so range checks for these must happen in the caller.
        /// </summary>
        public Double CoolTimeX { get { return m_dCoolTimeX; } set { m_dCoolTimeX = value; } }
        public Double CoolTimeY { get { return m_dCoolTimeY; } set { m_dCoolTimeY = value; } }
        public Double CoolTimeR { get { return m_dCoolTimeR; } set { m_dCoolTimeR = value; } }
        public Double HoldTimeX { get { return m_dHoldTimeX; } set { m_dHoldTimeX = value; } }
        public Double HoldTimeY { get { return m_dHoldTimeY; } set { m_dHoldTimeY = value; } }
        public Double HoldTimeR { get { return m_dHoldTimeR; } set { m_dHoldTimeR = value; } }
        public Double SqueezeTimeX { get { return m_dSqueezeTimeX; } set { m_dSqueezeTimeX = value; } }
        public Double SqueezeTimeY { get { return m_dSqueezeTimeY; } set { m_dSqueezeTimeY = value; } }
        public Double SqueezeTimeR { get { return m_dSqueezeTimeR; } set { m_dSqueezeTimeR = value; } }

        /// <summary>
        /// Every slope and time setter below follows one pattern: below 0 becomes 0, above 99
        /// becomes 99, anything else is kept. Example: writing 120.5 stores 99, writing -3 stores
        /// 0, and writing 42.7 stores 42.7 unchanged.
        /// </summary>
        public Double Pulse1UpSlopeX
        {
            set
            {
                // Only one of the two branches can fire for a given value. A NaN fails both
                // comparisons, so it passes through and is stored as NaN.
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                // The clamped value, not the caller's original, is what the getter later returns.
                m_dPulse1UpSlopeX = value;
            }
            get
            {
                return m_dPulse1UpSlopeX;
            }
        }
        /// <summary>
        /// Same 0 to 99 clamp for the second pulse; writing 99.0001 reads back as 99.
        /// </summary>
        public Double Pulse2UpSlopeX
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse2UpSlopeX = value;
            }
            get
            {
                return m_dPulse2UpSlopeX;
            }
        }
        /// <summary>
        /// Down slopes clamp like up slopes; writing -0.5 stores 0.
        /// </summary>
        public Double Pulse1DownSlopeX
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse1DownSlopeX = value;
            }
            get
            {
                return m_dPulse1DownSlopeX;
            }
        }
        /// <summary>
        /// Second pulse down slope; writing 100 stores 99, while writing 99 stays at 99 because
        /// only values above 99 are replaced.
        /// </summary>
        public Double Pulse2DownSlopeX
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse2DownSlopeX = value;
            }
            get
            {
                return m_dPulse2DownSlopeX;
            }
        }
        /// <summary>
        /// Y slopes mirror the X pattern with the same 0 to 99 bounds.
        /// </summary>
        public Double Pulse1UpSlopeY
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse1UpSlopeY = value;
            }
            get
            {
                return m_dPulse1UpSlopeY;
            }
        }
        /// <summary>
        /// Writing 250 here stores 99, exactly as for the X slopes.
        /// </summary>
        public Double Pulse2UpSlopeY
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse2UpSlopeY = value;
            }
            get
            {
                return m_dPulse2UpSlopeY;
            }
        }
        /// <summary>
        /// Zero is a legal stored value, since the lower check is strictly less than 0.
        /// </summary>
        public Double Pulse1DownSlopeY
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse1DownSlopeY = value;
            }
            get
            {
                return m_dPulse1DownSlopeY;
            }
        }
        /// <summary>
        /// Last Y slope; out-of-range writes are silently replaced, never rejected.
        /// </summary>
        public Double Pulse2DownSlopeY
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse2DownSlopeY = value;
            }
            get
            {
                return m_dPulse2DownSlopeY;
            }
        }
        /// <summary>
        /// R slopes mirror X and Y exactly, with no separate limits.
        /// </summary>
        public Double Pulse1UpSlopeR
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse1UpSlopeR = value;
            }
            get
            {
                return m_dPulse1UpSlopeR;
            }
        }
        /// <summary>
        /// Writing -10 stores 0, writing 10 stores 10.
        /// </summary>
        public Double Pulse2UpSlopeR
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse2UpSlopeR = value;
            }
            get
            {
                return m_dPulse2UpSlopeR;
            }
        }
        /// <summary>
        /// Same clamp; bounds 0 and 99 themselves are kept as written.
        /// </summary>
        public Double Pulse1DownSlopeR
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse1DownSlopeR = value;
            }
            get
            {
                return m_dPulse1DownSlopeR;
            }
        }
        /// <summary>
        /// Last R slope, clamped into 0 to 99 like the rest.
        /// </summary>
        public Double Pulse2DownSlopeR
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse2DownSlopeR = value;
            }
            get
            {
                return m_dPulse2DownSlopeR;
            }
        }
        /// <summary>
        /// Pulse times clamp like slopes; for example writing 150 stores 99 and writing 12.5 keeps
        /// 12.5.
        /// </summary>
        public Double Pulse1TimeX
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse1TimeX = value;
            }
            get
            {
                return m_dPulse1TimeX;
            }
        }
        /// <summary>
        /// Second pulse time for X, also clamped to 0 to 99.
        /// </summary>
        public Double Pulse2TimeX
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse2TimeX = value;
            }
            get
            {
                return m_dPulse2TimeX;
            }
        }
        /// <summary>
        /// Y pulse times use the same bounds; writing -1 stores 0.
        /// </summary>
        public Double Pulse1TimeY
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse1TimeY = value;
            }
            get
            {
                return m_dPulse1TimeY;
            }
        }
        /// <summary>
        /// Same rule; the getter returns the clamped value, so writing 200 then reading gives 99.
        /// </summary>
        public Double Pulse2TimeY
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse2TimeY = value;
            }
            get
            {
                return m_dPulse2TimeY;
            }
        }
        /// <summary>
        /// R pulse times repeat the 0 to 99 clamp.
        /// </summary>
        public Double Pulse1TimeR
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse1TimeR = value;
            }
            get
            {
                return m_dPulse1TimeR;
            }
        }
        /// <summary>
        /// Last R pulse time; writing 99.5 stores 99.
        /// </summary>
        public Double Pulse2TimeR
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse2TimeR = value;
            }
            get
            {
                return m_dPulse2TimeR;
            }
        }

        /// <summary>
        /// Feedback setters clamp to 0.1 through 2.4: 0.05 stores 0.1, 3.0 stores 2.4, and 1.2
        /// stays 1.2.
        /// </summary>
        public Double Pulse1FeedbackX
        {
            set
            {
                // A NaN passes both checks unchanged here too, as in the other clamped setters.
                if (value < 0.1)
                    value = 0.1;
                else if (value > 2.4)
                    value = 2.4;
                m_dPulse1FeedbackX = value;
            }
            get
            {
                return m_dPulse1FeedbackX;
            }
        }
        /// <summary>
        /// Second pulse feedback for X uses the same 0.1 to 2.4 range.
        /// </summary>
        public Double Pulse2FeedbackX
        {
            set
            {
                if (value < 0.1)
                    value = 0.1;
                else if (value > 2.4)
                    value = 2.4;
                m_dPulse2FeedbackX = value;
            }
            get
            {
                return m_dPulse2FeedbackX;
            }
        }
        /// <summary>
        /// Y feedback; writing 0 stores 0.1, the same as the constructor default.
        /// </summary>
        public Double Pulse1FeedbackY
        {
            set
            {
                if (value < 0.1)
                    value = 0.1;
                else if (value > 2.4)
                    value = 2.4;
                m_dPulse1FeedbackY = value;
            }
            get
            {
                return m_dPulse1FeedbackY;
            }
        }
        /// <summary>
        /// Writing 2.5 stores 2.4; writing exactly 2.4 keeps it.
        /// </summary>
        public Double Pulse2FeedbackY
        {
            set
            {
                if (value < 0.1)
                    value = 0.1;
                else if (value > 2.4)
                    value = 2.4;
                m_dPulse2FeedbackY = value;
            }
            get
            {
                return m_dPulse2FeedbackY;
            }
        }
        /// <summary>
        /// R feedback follows the same 0.1 to 2.4 clamp.
        /// </summary>
        public Double Pulse1FeedbackR
        {
            set
            {
                if (value < 0.1)
                    value = 0.1;
                else if (value > 2.4)
                    value = 2.4;
                m_dPulse1FeedbackR = value;
            }
            get
            {
                return m_dPulse1FeedbackR;
            }
        }
        /// <summary>
        /// Last R feedback; out-of-range writes are replaced, never rejected.
        /// </summary>
        public Double Pulse2FeedbackR
        {
            set
            {
                if (value < 0.1)
                    value = 0.1;
                else if (value > 2.4)
                    value = 2.4;
                m_dPulse2FeedbackR = value;
            }
            get
            {
                return m_dPulse2FeedbackR;
            }
        }

        // m_dCurrent1FeedbackX 등의 상한 하한 체크는 하지 않음
        public Double Current1FeedbackX { set { m_dCurrent1FeedbackX = value; } get { return m_dCurrent1FeedbackX; } }
        public Double Current2FeedbackX { set { m_dCurrent2FeedbackX = value; } get { return m_dCurrent2FeedbackX; } }
        public Double Current1FeedbackY { set { m_dCurrent1FeedbackY = value; } get { return m_dCurrent1FeedbackY; } }
        public Double Current2FeedbackY { set { m_dCurrent2FeedbackY = value; } get { return m_dCurrent2FeedbackY; } }
        public Double Current1FeedbackR { set { m_dCurrent1FeedbackR = value; } get { return m_dCurrent1FeedbackR; } }
        public Double Current2FeedbackR { set { m_dCurrent2FeedbackR = value; } get { return m_dCurrent2FeedbackR; } }

        /// <summary>
        /// Density length clamps only from below: -2 stores 0, while 1e6 is stored as is, so any
        /// upper limit has to be enforced by the caller.
        /// </summary>
        public Double DensityLengthX1
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                m_dDensityLengthX1 = value;
            }
            get
            {
                return m_dDensityLengthX1;
            }
        }
        /// <summary>
        /// Same one-sided rule; writing -0.001 stores 0.
        /// </summary>
        public Double DensityLengthX2
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                m_dDensityLengthX2 = value;
            }
            get
            {
                return m_dDensityLengthX2;
            }
        }
        /// <summary>
        /// Y density lengths follow the same rule with no ceiling.
        /// </summary>
        public Double DensityLengthY1
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                m_dDensityLengthY1 = value;
            }
            get
            {
                return m_dDensityLengthY1;
            }
        }
        /// <summary>
        /// Writing 0 keeps 0, since the check is strictly less than zero.
        /// </summary>
        public Double DensityLengthY2
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                m_dDensityLengthY2 = value;
            }
            get
            {
                return m_dDensityLengthY2;
            }
        }

        /// <summary>
        /// Multipliers clamp to 0.1 through 5.0; writing 0 stores 0.1, so the stored multiplier is
        /// never zero or negative.
        /// </summary>
        public Double MultiplierX1
        {
            set
            {
                if (value < 0.1)
                    value = 0.1;
                else if (value > 5.0)
                    value = 5.0;
                m_dMultiplierX1 = value;
            }
            get
            {
                return m_dMultiplierX1;
            }
        }
        /// <summary>
        /// Writing 7 stores 5.0, writing 2.5 keeps 2.5.
        /// </summary>
        public Double MultiplierX2
        {
            set
            {
                if (value < 0.1)
                    value = 0.1;
                else if (value > 5.0)
                    value = 5.0;
                m_dMultiplierX2 = value;
            }
            get
            {
                return m_dMultiplierX2;
            }
        }
        /// <summary>
        /// Y multipliers use the same 0.1 to 5.0 range.
        /// </summary>
        public Double MultiplierY1
        {
            set
            {
                if (value < 0.1)
                    value = 0.1;
                else if (value > 5.0)
                    value = 5.0;
                m_dMultiplierY1 = value;
            }
            get
            {
                return m_dMultiplierY1;
            }
        }
        /// <summary>
        /// Writing -1 stores 0.1, the floor and the constructor default.
        /// </summary>
        public Double MultiplierY2
        {
            set
            {
                if (value < 0.1)
                    value = 0.1;
                else if (value > 5.0)
                    value = 5.0;
                m_dMultiplierY2 = value;
            }
            get
            {
                return m_dMultiplierY2;
            }
        }
        /// <summary>
        /// Spacing clamps to 0.001 through 1.0: 0 stores 0.001 and 2.5 stores 1.0, so no zero or
        /// negative spacing can be stored.
        /// </summary>
        public Double SpotSpacingX
        {
            set
            {
                if (value < 0.001)
                    value = 0.001;
                else if (value > 1.0)
                    value = 1.0;
                m_dSpotSpacingX = value;
            }
            get
            {
                return m_dSpotSpacingX;
            }
        }
        /// <summary>
        /// Y spacing uses the same range; writing 0.0005 stores 0.001.
        /// </summary>
        public Double SpotSpacingY
        {
            set
            {
                if (value < 0.001)
                    value = 0.001;
                else if (value > 1.0)
                    value = 1.0;
                m_dSpotSpacingY = value;
            }
            get
            {
                return m_dSpotSpacingY;
            }
        }
        /// <summary>
        /// R spacing is clamped identically; writing 1.0 keeps 1.0.
        /// </summary>
        public Double SpotSpacingR
        {
            set
            {
                if (value < 0.001)
                    value = 0.001;
                else if (value > 1.0)
                    value = 1.0;
                m_dSpotSpacingR = value;
            }
            get
            {
                return m_dSpotSpacingR;
            }
        }
        /// <summary>
        /// Integer clamp: 0 or any negative becomes 1, 4 or more becomes 3, and 2 is kept; there is
        /// no NaN case for Int32.
        /// </summary>
        public Int32 HFWeldOption
        {
            set
            {
                if (value < 1)
                    value = 1;
                else if (value > 3)
                    value = 3;
                m_iHFWeldOption = value;
            }
            get
            {
                return m_iHFWeldOption;
            }
        }

        /// <summary>
        /// T slopes and times repeat the 0 to 99 clamp; writing 120 stores 99.
        /// </summary>
        public Double Pulse1UpSlopeT
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse1UpSlopeT = value;
            }
            get
            {
                return m_dPulse1UpSlopeT;
            }
        }
        /// <summary>
        /// Same rule; writing -4 stores 0.
        /// </summary>
        public Double Pulse2UpSlopeT
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse2UpSlopeT = value;
            }
            get
            {
                return m_dPulse2UpSlopeT;
            }
        }
        /// <summary>
        /// T down slope, also bounded to 0 through 99.
        /// </summary>
        public Double Pulse1DownSlopeT
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse1DownSlopeT = value;
            }
            get
            {
                return m_dPulse1DownSlopeT;
            }
        }
        /// <summary>
        /// Writing 99.9 stores 99.
        /// </summary>
        public Double Pulse2DownSlopeT
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse2DownSlopeT = value;
            }
            get
            {
                return m_dPulse2DownSlopeT;
            }
        }
        /// <summary>
        /// T pulse time; writing 30 keeps 30, writing 300 stores 99.
        /// </summary>
        public Double Pulse1TimeT
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse1TimeT = value;
            }
            get
            {
                return m_dPulse1TimeT;
            }
        }
        /// <summary>
        /// Second T pulse time, same bounds.
        /// </summary>
        public Double Pulse2TimeT
        {
            set
            {
                if (value < 0.0)
                    value = 0.0;
                else if (value > 99.0)
                    value = 99.0;
                m_dPulse2TimeT = value;
            }
            get
            {
                return m_dPulse2TimeT;
            }
        }
        /// <summary>
        /// T feedback clamps to 0.1 through 2.4 like the X, Y and R feedback; writing 0 stores 0.1.
        /// </summary>
        public Double Pulse1FeedbackT
        {
            set
            {
                if (value < 0.1)
                    value = 0.1;
                else if (value > 2.4)
                    value = 2.4;
                m_dPulse1FeedbackT = value;
            }
            get
            {
                return m_dPulse1FeedbackT;
            }
        }
        /// <summary>
        /// Writing 5 stores 2.4, the ceiling.
        /// </summary>
        public Double Pulse2FeedbackT
        {
            set
            {
                if (value < 0.1)
                    value = 0.1;
                else if (value > 2.4)
                    value = 2.4;
                m_dPulse2FeedbackT = value;
            }
            get
            {
                return m_dPulse2FeedbackT;
            }
        }

        public Double Current1FeedbackT { set { m_dCurrent1FeedbackR = value; } get { return m_dCurrent1FeedbackR; } }
        public Double Current2FeedbackT { set { m_dCurrent2FeedbackR = value; } get { return m_dCurrent2FeedbackR; } }
    }
}
