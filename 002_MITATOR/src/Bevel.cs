/*
 * Holds a bevel style and two border flags, and uses them to draw a frame of one-pixel lines
 * inside a rectangle with GDI+. GetMargin reports how many pixels that frame eats into each side,
 * and Draw paints it in that same layout: an optional black outer ring, one or two bevel rings,
 * then an optional black inner ring. Both methods read the same three fields and keep no other
 * state. So a change made through the properties takes effect at the next call.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace MITATOR
{
    /// <summary>
    /// BevelConverter handles designer editing of a Bevel value. NotifyParentProperty on the
    /// properties below makes a change to one sub-value refresh the owning property in the grid.
    /// </summary>
    [TypeConverter(typeof(BevelConverter))]
    public class Bevel
    {
        private BevelStyle style;
        private bool outterBorder = false;
        private bool innerBorder = false;

        public Bevel(BevelStyle style, bool outterBorder, bool innerBorder)
        {
            this.style = style;
            this.innerBorder = innerBorder;
            this.outterBorder = outterBorder;
        }

        /// <summary>
        /// Counts one pixel per ring that Draw paints. Example: DoubleRaised with both borders
        /// gives 2 + 1 + 1 = 4, and Flat with only the outer border gives 1 + 1 = 2.
        /// </summary>
        public int GetMargin()
        {
            int margin = 0;

            // Single-ring styles take 1. Double, DoubleRaised, DoubleLowered, FrameLowered,
            // FrameRaised and any other value fall to the else branch and take 2.
            if (style == BevelStyle.None)
                margin = 0;
            else if (style == BevelStyle.Flat ||
                style == BevelStyle.Single ||
                style == BevelStyle.Raised ||
                style == BevelStyle.Lowered)
                margin = 1;
            else
                margin = 2;

            if (outterBorder)
                margin++;

            if (innerBorder)
                margin++;

            return margin;
        }

        /// <summary>
        /// For BevelStyle.None nothing is drawn. Otherwise each ring is four DrawLine calls between
        /// the topLeft and bottomRight corners, and the corners move one pixel inward after each
        /// ring.
        /// </summary>
        public void Draw(Graphics g, Rectangle r, string sText, Font font, Brush brush, Point point)
        {
            if (style != BevelStyle.None)
            {
                Point topLeft = r.Location;
                // One past the last pixel of r. For r = (10,10,100,50) the corners are (10,10) and
                // (110,60), which match the edges DrawRectangle draws for r.
                Point bottomRight = r.Location + r.Size;

                // After the black outer ring the corners step inward, so the bevel lines start on
                // the next pixel in: (11,11) and (109,59) in the example above.
                if (outterBorder)
                {
                    g.DrawRectangle(Pens.Black, r);
                    topLeft.X++;
                    topLeft.Y++;
                    bottomRight.X--;
                    bottomRight.Y--;
                }

                // These are shared pens from Pens and SystemPens, so Draw creates nothing that
                // needs disposing.
                Pen lightPen = SystemPens.ControlLightLight;
                Pen darkPen = SystemPens.ControlDark;
                Pen topLeftPen = Pens.Black;
                Pen bottomRightPen = Pens.Black;

                // Lowered styles put the dark pen on the top and left edges and the light pen on
                // the bottom and right. Raised styles reverse this. A value not listed here keeps
                // the black pens set above.
                switch (style)
                {
                    case BevelStyle.Flat:
                        topLeftPen = darkPen;
                        bottomRightPen = darkPen;
                        break;
                    case BevelStyle.Single:
                        topLeftPen = Pens.Black;
                        bottomRightPen = Pens.Black;
                        break;
                    case BevelStyle.Double:
                        topLeftPen = Pens.Black;
                        bottomRightPen = Pens.Black;
                        break;
                    case BevelStyle.Lowered:
                        topLeftPen = darkPen;
                        bottomRightPen = lightPen;
                        break;
                    case BevelStyle.Raised:
                        topLeftPen = lightPen;
                        bottomRightPen = darkPen;
                        break;
                    case BevelStyle.DoubleLowered:
                        topLeftPen = darkPen;
                        bottomRightPen = lightPen;
                        break;
                    case BevelStyle.DoubleRaised:
                        topLeftPen = lightPen;
                        bottomRightPen = darkPen;
                        break;
                    case BevelStyle.FrameLowered:
                        topLeftPen = darkPen;
                        bottomRightPen = lightPen;
                        break;
                    case BevelStyle.FrameRaised:
                        topLeftPen = lightPen;
                        bottomRightPen = darkPen;
                        break;
                } //end of switch

                //draw left & top
                g.DrawLine(topLeftPen, topLeft.X, topLeft.Y, topLeft.X, bottomRight.Y);
                g.DrawLine(topLeftPen, topLeft.X, topLeft.Y, bottomRight.X, topLeft.Y);

                //draw right & bottom
                g.DrawLine(bottomRightPen, topLeft.X, bottomRight.Y, bottomRight.X, bottomRight.Y);
                g.DrawLine(bottomRightPen, bottomRight.X, topLeft.Y, bottomRight.X, bottomRight.Y);

                //add second border if 3D effect
                if (style == BevelStyle.Double ||
                    style == BevelStyle.DoubleRaised ||
                    style == BevelStyle.DoubleLowered ||
                    style == BevelStyle.FrameLowered ||
                    style == BevelStyle.FrameRaised)
                {
                    // Frame styles swap the pens for the second ring, so the two rings shade in
                    // opposite directions. Double and the DoubleRaised and DoubleLowered styles
                    // repeat the first ring's pens.
                    if (style == BevelStyle.FrameLowered || style == BevelStyle.FrameRaised)
                    {
                        Pen temp = topLeftPen;
                        topLeftPen = bottomRightPen;
                        bottomRightPen = temp;
                    }

                    // The second ring sits one pixel inside the first, which is why GetMargin
                    // counts these styles as 2.
                    topLeft.X++;
                    topLeft.Y++;
                    bottomRight.X--;
                    bottomRight.Y--;

                    //draw left & top
                    g.DrawLine(topLeftPen, topLeft.X, topLeft.Y, topLeft.X, bottomRight.Y);
                    g.DrawLine(topLeftPen, topLeft.X, topLeft.Y, bottomRight.X, topLeft.Y);

                    //draw right & bottom
                    g.DrawLine(bottomRightPen, topLeft.X, bottomRight.Y, bottomRight.X, bottomRight.Y);
                    g.DrawLine(bottomRightPen, bottomRight.X, topLeft.Y, bottomRight.X, bottomRight.Y);
                }

                if (innerBorder)
                {
                    // Sits on the pixel just inside the last ring. With corners (11,11) and
                    // (109,59) this gives (12,12,96,46), whose right edge DrawRectangle puts at x
                    // = 108.
                    Rectangle rc = new Rectangle(topLeft.X + 1, topLeft.Y + 1, bottomRight.X - topLeft.X - 2, bottomRight.Y - topLeft.Y - 2);
                    g.DrawRectangle(Pens.Black, rc);
                }
            } //end if (style != BevelStyle.None)
        } //end of Draw()

        /// <summary>
        /// None of these setters triggers a repaint; the owning control must redraw for a change to
        /// show.
        /// </summary>
        [Category("Appearance")]
        [Description("Style of control's bevel")]
        [NotifyParentProperty(true)]
        public BevelStyle Style
        {
            get { return style; }
            set { style = value; }
        }

        [Category("Appearance")]
        [Description("Indicate whether the outter border should be drawn")]
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        public bool OutterBorder
        {
            get { return outterBorder; }
            set { outterBorder = value; }
        }

        [Category("Appearance")]
        [Description("Indicate whether the inner border should be drawn")]
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        public bool InnerBorder
        {
            get { return innerBorder; }
            set { innerBorder = value; }
        }
    }
}
