/*
 * A transparent user control that paints its Text in one of two ways. In static mode it draws a
 * shadowed caption sized to the control's width over a translucent tint. With Animate set, a
 * yellow caption grows and shrinks in one-point steps. A WinForms timer drives the animation by
 * invalidating the area stored by the last frame, and each resulting OnPaint calls
 * ManipulateFontSizeAndColor to advance the size counter and draw again. The static path rebuilds
 * the shared font field through GetFont on every paint, and the Rotate setter also calls GetFont
 * when it picks a caption and tint. When DrawBorder is set, a Bevel frame is painted last on
 * either path.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MITATOR
{
    public class SM8000CustomControl : UserControl
    {
        #region CREATE PARAMETERS - control advanced style 
        private const int WS_CLIPSIBLINGS = 0x04000000;    //don't paint the parent kids 
        private const int WS_CLIPCHILDREN = 0x02000000;    //don't paint our own kids 
        /// <summary>
        /// Applied in CreateParams. Together with the empty OnPaintBackground and the Opaque style,
        /// this lets windows beneath show through the unpainted areas.
        /// </summary>
        private const int WS_EX_TRANSPARENT = 0x20;        //paint after the siblings beneath us 
        #endregion
        #region SIZE OF THE FONT INCREMENT OR DECREMENT
        /// <summary>
        /// Used both as the number of one-point steps in each direction of the animation, and as
        /// the width in pixels that GetFont keeps free beside the text.
        /// </summary>
        private const int iFontLimit = 10;  //animation steps and text margin
        #endregion
        #region LOCAL VARIABLES
        private Shape _shape = Shape.Rectangular;
        private Rotate rotate;
        /// <summary>
        /// The starting position is never read: OnPaint and OnResize overwrite rc with
        /// ClientRectangle.
        /// </summary>
        private Rectangle rc;
        private Color color;
        private Color fontcolor;
        private Bevel bevel = null;
        SolidBrush brush = null;
        SolidBrush brushWhite = null;
        SolidBrush brushYellow = null;
        SolidBrush brushFontColor = null;
        SolidBrush brushRed = null;
        SolidBrush brushGreen = null;
        SizeF sizeText;
        Brush paintBackGround = null;
        Pen PenWindowColor;
        Brush fillBackground;
        Font font = null;
        /// <summary>
        /// Null means no animation cycle is running. The first animated paint clones font into it,
        /// and each static paint sets it back to null, so the next animation starts a fresh cycle.
        /// </summary>
        Font CurrentFont = null;
        bool bAnimate = false;
        bool _fDrawBorder = false;
        /// <summary>
        /// Once a cycle starts, exactly one of these two flags is true, and iFontCount stays
        /// between 0 and iFontLimit.
        /// </summary>
        bool bIncrementFont = false;
        bool bDecrementFont = false;
        string sText = string.Empty;
        int iFontCount = 0;
        float fFontSize = 0.0f;
        /// <summary>
        /// The text bounds from the last animated frame. This is the only area the timer
        /// invalidates.
        /// </summary>
        Rectangle rAnimateText;
        System.Windows.Forms.Timer animationTimer = null;
        #endregion
        #region CONTROL LIBRARY

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The brushes made here live for the whole control. Only brushFontColor is ever replaced,
        /// by the FontColor setter.
        /// </summary>
        public SM8000CustomControl()
        {
            InitializeComponent();

            rc = new Rectangle(iFontLimit, iFontLimit, 200, 100);   //Width and Height are not used.  
            brush = new SolidBrush(Color.Black);
            brushWhite = new SolidBrush(Color.White);
            brushYellow = new SolidBrush(Color.Yellow);
            brushRed = new SolidBrush(Color.Red);
            brushGreen = new SolidBrush(Color.Green);
            brushFontColor = new SolidBrush(Color.Gold);

            // UserPaint with AllPaintingInWmPaint and Opaque stops the framework from erasing the
            // background, so only what OnPaint draws changes the pixels.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.Opaque | ControlStyles.ResizeRedraw, true);
            this.BackColor = Color.Transparent;

            rotate = Rotate.RotateNone;
            bevel = new Bevel(BevelStyle.DoubleRaised, false, false);
            font = new Font("Time New Roman", 18);
            color = Color.Green;
            // Built at alpha 128 here, but each static paint replaces it with an alpha-50 brush in
            // the current Color.
            fillBackground = new SolidBrush(Color.FromArgb(128, color.R, color.G, color.B));
            PenWindowColor = new Pen(Color.FromArgb(250, 0, 0), 1);
            // Paces the animation at about four frames a second.
            animationTimer = new System.Windows.Forms.Timer();
            animationTimer.Interval = 250;
            // Each tick queues a repaint of only the last frame's text area. The next OnPaint then
            // draws the following frame.
            animationTimer.Tick += delegate { this.Invalidate(rAnimateText); };
            // Goes through the property, so the timer starts disabled and a first paint is queued.
            Animate = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Disposing the timer stops the Tick handler from invalidating a disposed control.
            if (disposing && animationTimer != null)
            {
                animationTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Animate picks the branch. Both branches take rc from the current client area, and both
        /// end with the optional bevel.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            rc = this.ClientRectangle;

            if (Animate)
            {
                // On the first animated paint the size starts at the current font's size and the
                // counter at iFontLimit, with shrinking selected.
                if (CurrentFont == null)
                {
                    CurrentFont = (Font)font.Clone();
                    fFontSize = CurrentFont.Size;
                    //first decrease in size, then increase, to show an animation
                    iFontCount = iFontLimit;
                    bDecrementFont = true;
                    bIncrementFont = false;
                }

                ManipulateFontSizeAndColor(e);
                // The animation timer invalidates the text area every 250 ms, which sets the
                // pace to about four frames a second.
            }
            else
            {
                // Reset to an 18-point font on every static paint, so that GetFont always starts
                // its search from the same size instead of from the last fitted one.
                CurrentFont = null;
                font.Dispose();
                font = null;
                font = new Font("Time New Roman", 18);

                // Calls the base class's background painting directly, since this class's own
                // override paints nothing.
                base.OnPaintBackground(e);
                // With empty Text no caption is drawn, and the font stays at its reset size.
                if (this.Text.Length > 0)
                {
                    //determine the font size
                    font = GetFont(this.Text, e.Graphics);

                    sizeText = e.Graphics.MeasureString(Text, font);

                    //draw the text centered at the location
                    e.Graphics.DrawString(Text, font, brush, (this.ClientRectangle.Width - sizeText.Width + 6) / 2, (this.ClientRectangle.Height - sizeText.Height + 6) / 2);
                    // The black layer is drawn one pixel to the right and below this gold one, so
                    // it shows as a shadow. Example: client width 200 and text width 150 put black
                    // at x = 28 and gold at x = 27.
                    e.Graphics.DrawString(Text, font, brushFontColor, (this.ClientRectangle.Width - sizeText.Width + 4) / 2, (this.ClientRectangle.Height - sizeText.Height + 4) / 2);
                }

                // The tint is filled after the text, so the caption is seen through the alpha-50
                // colour wash.
                fillBackground.Dispose();
                fillBackground = null;
                fillBackground = new SolidBrush(Color.FromArgb(50, color.R, color.G, color.B));
                
                if (this.Shape.Equals(Shape.Rectangular))
                    e.Graphics.FillRectangle(fillBackground, this.ClientRectangle);
                else
                    e.Graphics.FillEllipse(fillBackground, this.ClientRectangle);
                    
                // DrawBorder takes left, top, right and bottom in that order. RotateY draws
                // 8-pixel outset edges on all four sides, RotateX draws 8 pixels at left and right
                // and 1 pixel at top and bottom, and RotateNone draws none.
                if (rotate == Rotate.RotateY)
                {
                    ControlPaint.DrawBorder(e.Graphics,
                                             rc, 
                                             Color.Black, 
                                             8, 
                                             ButtonBorderStyle.Outset, 
                                             Color.Black,
                                             8, 
                                             ButtonBorderStyle.Outset, 
                                             Color.LightGray, 
                                             8, 
                                             ButtonBorderStyle.Outset, 
                                             Color.LightGray, 
                                             8,
                                             ButtonBorderStyle.Outset);                
                }
                else
                    if (rotate == Rotate.RotateX)
                    {
                        ControlPaint.DrawBorder(e.Graphics, 
                                                 rc, 
                                                 Color.Black, 
                                                 8,
                                                 ButtonBorderStyle.Outset, 
                                                 Color.Black, 
                                                 1,
                                                 ButtonBorderStyle.Outset,
                                                 Color.LightGray,
                                                 8,
                                                 ButtonBorderStyle.Outset,
                                                 Color.LightGray, 
                                                 1,
                                                 ButtonBorderStyle.Outset);
                    }
            }

            // Painted last on both paths, so the bevel lies on top of the text and the tint.
            if (DrawBorder)
                DrawCustomBorder(e.Graphics, this.ClientRectangle);
        }

        /// <summary>
        /// ResizeRedraw is already set, so this mainly keeps rc in step with the new client size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            rc = this.ClientRectangle;
            this.Invalidate();
        }
        
        /// <summary>
        /// WinForms reads this when it creates the window handle, so the extra extended style takes
        /// effect from handle creation onward.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= WS_EX_TRANSPARENT;    //paint after the siblings beneath us
                return cp;
            }
        }

        /// <summary>
        /// Left empty so that the transparent style can show what is beneath. The paint paths call
        /// base.OnPaintBackground themselves where they need it.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pe)
        {
            //Do not allow any background to be drawn!!
        }

        /// <summary>
        /// Searches one point at a time from the current font's size for the size at which the text
        /// width crosses ClientRectangle.Width - iFontLimit. It then steps back one more point.
        /// Every step disposes the previous font field and replaces it, so the returned Font is the
        /// font field itself, and any earlier reference to that field becomes invalid.
        /// </summary>
        protected Font GetFont(string sText, Graphics grp)
        {
            float fontSize = 8.0f;

            SizeF sizeText = grp.MeasureString(sText, font);

            fontSize = font.Size;

            // Example: width 200 gives a limit of 190. If the text is 120 wide at 18 points, the
            // loop grows the size until, say, 29 points is wider than 190, and the final step
            // returns 28 points.
            if (sizeText.Width < this.ClientRectangle.Width - iFontLimit)
            {
                while (true)
                {
                    fontSize++;

                    font.Dispose();
                    font = null;
                    font = new Font("Times New Roman", fontSize, FontStyle.Bold);

                    sizeText = grp.MeasureString(sText, font);

                    if (sizeText.Width > this.ClientRectangle.Width - iFontLimit)
                        break;
                }
            }
            else
            {
                while (true)
                {
                    // Shrinking stops at 2 points even if the text still does not fit. Otherwise
                    // it stops at the first size that fits, and the step below then takes one
                    // point more off.
                    if (fontSize <= 2.0f)
                        break;

                    fontSize--;

                    font.Dispose();
                    font = null;
                    font = new Font("Times New Roman", fontSize, FontStyle.Bold);

                    sizeText = grp.MeasureString(sText, font);

                    if (sizeText.Width < this.ClientRectangle.Width - iFontLimit)
                        break;
                }
            }

            // Steps back one point: from a size that overflows in the grow branch, and from the
            // first fitting size in the shrink branch.
            if (fontSize > 1.0f)
                fontSize--;

            font.Dispose();
            font = null;
            font = new Font("Times New Roman", fontSize, FontStyle.Bold);

            return font;
        }

        private void CreateGradientBrush(int iDirection)
        {
            if (paintBackGround != null)
            {
                paintBackGround.Dispose();
                paintBackGround = null;
            }
            
            switch (iDirection)
            {
                case 1:
                    paintBackGround = new LinearGradientBrush(new Point(this.ClientRectangle.Left, this.ClientRectangle.Top),
                                                              new Point(this.ClientRectangle.Bottom, this.ClientRectangle.Right),
                                                              Color.White,
                                                              Color.FromArgb(255, 128, 255));
                    break;
                case 2:
                    paintBackGround = new LinearGradientBrush(new Point(this.ClientRectangle.Left, this.ClientRectangle.Top),
                                                              new Point(this.ClientRectangle.Bottom, this.ClientRectangle.Right),
                                                              Color.White,
                                                              Color.FromArgb(125, 125, 0));
                    break;
                default:
                    paintBackGround = new SolidBrush(Color.Transparent);
                    break;
            }
        }

        private void DrawCustomBorder(Graphics g, Rectangle r)
        {
            // The rectangle is the display area less 2 pixels in each dimension. For a 200×100
            // control this is (0,0,198,98), so the bevel's far corner lands at (198,98).
            Rectangle rText = this.DisplayRectangle;
            rText.Size -= new Size(2, 2);
            bevel.Draw(g, rText, this.Text, this.Font, brush, new Point(r.Left, r.Top));
        }

        /// <summary>
        /// Advances one frame. Trace with an 18-point font: frames 1 to 9 count down and draw at 17
        /// down to 9 points. At frame 10 the count reaches 0 and the direction flips, so that frame
        /// draws at 10. The rise then caps at 18, and frame 20 flips back to shrinking. So the size
        /// cycles between 9 and 18 points.
        /// </summary>
        private void ManipulateFontSizeAndColor(PaintEventArgs e)
        {
            //determine minimal change state
            if ((iFontCount > 0) && bDecrementFont)
            {
                iFontCount--;

                if (iFontCount == 0)
                {
                    bIncrementFont = true;
                    bDecrementFont = false;
                }
            }
            else
                if ((iFontCount < iFontLimit) && bIncrementFont)
                {
                    iFontCount++;

                    if (iFontCount == iFontLimit)
                    {
                        bDecrementFont = true;
                        bIncrementFont = false;
                    }
                }

            //manipulate size
            if (bIncrementFont)
            {
                fFontSize = fFontSize + 1;

                // The rise never goes past the base font's size, which is whatever font held at
                // the last static paint or GetFont call.
                if (fFontSize > font.Size)
                    fFontSize = font.Size;

                CurrentFont.Dispose();
                CurrentFont = null;
                CurrentFont = new Font("Times New Roman", fFontSize, FontStyle.Bold);
            }
            else
            {
                fFontSize = fFontSize - 1;

                // The fall never goes below 8 points. This floor is reached only when the base
                // font is small enough that ten steps would go under it.
                if (fFontSize < 8.0f)
                    fFontSize = 8.0f;

                CurrentFont.Dispose();
                CurrentFont = null;
                CurrentFont = new Font("Times New Roman", fFontSize, FontStyle.Bold);
            }

            // Calls the base class's background painting to clear the text area before the new
            // frame is drawn.
            base.OnPaintBackground(e);

            sizeText = e.Graphics.MeasureString(Text, CurrentFont);

            // The text is centred and shifted right and down by 2 pixels. Its bounds are cast to
            // int and stored for the timer's next invalidation.
            Rectangle rText = new Rectangle((int)(this.ClientRectangle.Width - sizeText.Width + 4) / 2, (int)(this.ClientRectangle.Height - sizeText.Height + 4) / 2, (int)sizeText.Width, (int)sizeText.Height);
            e.Graphics.DrawString(Text, CurrentFont, brushYellow, (this.ClientRectangle.Width - sizeText.Width + 4) / 2, (this.ClientRectangle.Height - sizeText.Height + 4) / 2);
            // The animation timer invalidates this area to queue the next frame, for as long
            // as Animate stays true.
            rAnimateText = rText;
        }
        #endregion

        #region PUBLIC PROPERTIES

        /// <summary>
        /// RotateX and RotateY each set a fixed caption, fit the font to it and choose a tint.
        /// RotateNone only stores the value and keeps the current text and colour.
        /// </summary>
        [Category("Appearance")]
        [Description("Control's Attribute")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        public Rotate Rotate
        {
            get
            {
                return rotate;
            }
            set
            {
                rotate = value;

                if (rotate == Rotate.RotateX)
                {
                    this.Text = "WELD X SIDE COMPLETE";
                    // Fits the font through a Graphics made from the control's handle, so the
                    // caption is sized before the next paint.
                    font = GetFont(this.Text, this.CreateGraphics());
                    // The Color setter does not repaint, so the X branch invalidates explicitly.
                    // The Y branch relies on the repaint that the Text setter queues.
                    this.Color = Color.Yellow;
                    
                    this.Invalidate();
                }
                else
                    if (rotate == Rotate.RotateY)
                    {
                        this.Text = "WELD Y SIDE COMPLETE";
                        font = GetFont(this.Text, this.CreateGraphics());
                        this.Color = Color.Green;
                    }
            }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                this.Invalidate();
            }
        }
       
        /// <summary>
        /// Setting this does not repaint. The tint brush is rebuilt from it at the next static
        /// paint.
        /// </summary>
        [Category("Appearance")]
        [Description("Control's Back Color")]
        [Browsable(true)]
        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }

        /// <summary>
        /// Until this is set, the getter returns the default Color while the front text layer still
        /// paints gold.
        /// </summary>
        [Category("Appearance")]
        [Description("Control's Font Color")]
        [Browsable(true)]
        public Color FontColor
        {
            get
            {
                return fontcolor;
            }
            set
            {
                fontcolor = value;

                // The constructor creates the brush, so this replacement runs on every call after
                // construction. It is the brush for the front layer of the static caption.
                if (brushFontColor != null)
                {
                    brushFontColor.Dispose();
                    brushFontColor = null;
                    brushFontColor = new SolidBrush(fontcolor);
                }

                this.Invalidate();
            }
        }

        [Category("Appearance")]
        [Description("Text Animation")]
        [Browsable(true)]
        public bool Animate
        {
            get
            {
                return bAnimate;
            }
            set
            {
                // Turning Animate on starts the frame timer. Turning it off stops it, and the
                // next paint takes the static path.
                bAnimate = value;
                animationTimer.Enabled = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Chooses whether the static path fills the tint as a rectangle or as an ellipse over the
        /// client area. The animated path does not use it.
        /// </summary>
        [Category("Appearance")]
        [Description("Shape selection")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        public Shape Shape
        {
            get
            {
                return _shape;
            }
            set
            {
                _shape = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// When true, both paint paths end by drawing the Bevel inside the display rectangle.
        /// </summary>
        [Category("Appearance")]
        [Description("Draw Custom Border")]
        [Browsable(true)]
        public bool DrawBorder
        {
            get
            {
                return _fDrawBorder;
            }
            set
            {
                this._fDrawBorder = value;
                this.Invalidate();
            }
        }
        #endregion
    }
}
