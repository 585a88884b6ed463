/*
 * Draws a tray of parts as a grid of buttons inside one panel and lets the user select, clear and
 * lock positions with the mouse. CreatePlaceArrayControl is the public entry: it measures the tray
 * from part size and centre-to-centre pitch, then sizes and centres the panel by the number of
 * arrays. It then derives part and gap sizes and builds one button per position, plus row digits,
 * column letters and a label below. Each button's Tag holds its status as the decimal string of
 * one status constant, and its colour follows that status. Clicks, context-menu commands and the
 * public SetPart methods change Tag and colour together and report through the ICallbackClickEvent
 * given to SetInterfaceobject or through the public delegate fields, so SetInterfaceobject must be
 * called before any click or command that reports status.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace ZalveTra
{
    /// <summary>
    /// Hosts a single panel of part buttons, and each position's state lives only in its button's
    /// Tag string and BackColor. Buttons are added to the panel row by row, so the position at row
    /// r and column c sits at panel index (r-1)*_Column + (c-1). For example, row 2, column 3 of a
    /// 4-column tray is index 7.
    /// </summary>
    public class PlaceArrayCustomControl : UserControl
    {
        #region Part status constants

        /// <summary>
        /// The status codes are powers of two, but this control stores them in button Tags as
        /// decimal strings and compares them by exact string equality. A Tag is therefore read as
        /// one code at a time, never as a bit mask. NOTSELECTED pairs with a black button and Tag
        /// "0".
        /// </summary>
        public const int NOTSELECTED = 0;
        /// <summary>
        /// Pairs with Tag "1" and a white button; several places in the code write the literal 1
        /// for this status instead of the constant.
        /// </summary>
        public const int PARTSELECTED = 1;
        public const int PPINPROC = 2;
        public const int PPDONE = 4;
        public const int WELDPASS = 8;
        public const int WELDDONE = 16;
        /// <summary>
        /// Set by SetPartError with a colour chosen by the caller; ReselectAllErrorPart turns every
        /// position with this Tag back to selected.
        /// </summary>
        public const int PARTERROR = 32;
        /// <summary>
        /// Set by SetPartDone; ReselectAllWeldedPart turns every position with this Tag back to
        /// selected.
        /// </summary>
        public const int PARTDONE = 64;
        public const int WLDINPROC = 128;
        public const int SPARK = 256;
        /// <summary>
        /// A locked position is shown gray and is skipped by selecting and clearing, except by
        /// EnableAllPositions, which unlocks everything. Its Tag string "512" is also what gets
        /// written to the lock file.
        /// </summary>
        public const int POSLOCK = 512;

        #endregion

        /// <summary>
        /// Signature of the hook raised once after a left click on the empty panel area has
        /// selected all unlocked positions; the clearing half of that toggle does not raise it.
        /// </summary>
        public delegate void __delResetAllFlag();

        /// <summary>
        /// Signature used to report one position's new status by its zero-based panel index; both
        /// reselect menu commands call it with PARTSELECTED.
        /// </summary>
        public delegate void __delUpdatePartStatus(int index, int partStatus);
        public delegate void __delResetAllPartStatus(bool fSelectedPart);

        #region VARIABLE DECLARATION TO DRAW PLACEARRAY CONTROL

        /// <summary>
        /// Holds every part button. Its own Tag is the string "0" or "1" and flips on each left
        /// click on its empty area, which alternates that click between select-all and clear-all.
        /// The click handlers cast every child to Button, so only buttons may be added to it.
        /// </summary>
        Panel pnlPlaceArrayControl;
        /// <summary>
        /// Rows and columns of the current tray, set by CreatePlaceArrayControl. Button-name
        /// decoding, position arithmetic and the lock-file loops all read them, so they must match
        /// the buttons actually built.
        /// </summary>
        private int _Row;
        private int _Column;
        private int _TotalArray;
        /// <summary>
        /// _Gap and _ExtendedSize are written by GetWidthAndHeightOfPlaceControl. _GapX, _GapY,
        /// _Xsize and _Ysize are read when sizing single-row or single-column trays and when sizing
        /// a one-part tray.
        /// </summary>
        private double _Gap, _GapX, _GapY, _Xsize, _Ysize, _ExtendedSize;
        /// <summary>
        /// Set by CreatePlaceArrayControl from the overall tray extents; it decides whether rows or
        /// columns are fitted into the panel first.
        /// </summary>
        private bool _IsPlaceArraySizeYLarger;//If vertical height is greater then it is true
        /// <summary>
        /// Upper bound of the last offset band in SetLeftAndTopPositionOfPlaceControlArray; an
        /// offset beyond it in either direction falls in no band.
        /// </summary>
        private const int MaxOffsetX = 4;
        private const int MaxOffsetY = 4;
        private const int MinLeft = 90;
        private const int MinTop = 40;
        /// <summary>
        /// Receives per-position status changes, and CreateVisZipFile after the lock file is
        /// rewritten. It is set only through SetInterfaceobject and is called without a null check.
        /// </summary>
        ICallbackClickEvent _callBackClickEvent;
        #endregion

        /// <summary>
        /// Optional hooks assigned by the owner; each is checked for null before it is invoked.
        /// </summary>
        public __delUpdatePartStatus _delUpdatePartStatus;
        public __delResetAllPartStatus _delResetAllPartStatus;
        public __delResetAllFlag _delResetAllFlag;

        private System.ComponentModel.Container components = null;
        /// <summary>
        /// The button created most recently. After the build, CreateControlsInsidePlaceControlArray
        /// reads its height to check the panel height, relying on every button having the same
        /// size.
        /// </summary>
        Button _ledButton = null;
        /// <summary>
        /// The row label being placed, and the column label built for the first row. Both are
        /// rebuilt on each build and added to the user control itself, not to the panel.
        /// </summary>
        private Label _lblRow = null;
        private Label _lblCol = null;
        /// <summary>
        /// The context menu attached to the panel. A right click on the empty panel area fills it
        /// with five commands, and a mouse press on any part button empties it.
        /// </summary>
        ContextMenu contextMenu1;
        /// <summary>
        /// Label centred under the panel, recreated on every CreatePlaceArrayControl call.
        /// </summary>
        private Label _lblPlaceArray = null;

        #region Constructor
        /// <summary>
        /// Starts with an empty tray. CreatePlaceArrayControl must be called to build the buttons,
        /// and SetInterfaceobject before the user clicks.
        /// </summary>
        public PlaceArrayCustomControl()
            : base()
        {
            InitializeComponent();
            _Row = _Column = _TotalArray = 0;//initializing with default values
            _Gap = _GapX = _GapY = _Xsize = _Ysize = _ExtendedSize = 0;
            _IsPlaceArraySizeYLarger = false;
            // Stored as a string because the click handler compares it with 0.ToString(). An int
            // Tag would never match that string, and the first click would take the clear-all
            // path.
            pnlPlaceArrayControl.Tag = 0.ToString();
        }
        #endregion

        #region Dispose/Initz
        /// <summary>
        /// The component container is released only on an explicit dispose; the base class then
        /// disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }


        /// <summary>
        /// Designer layout. The panel position and the sizes set here are only starting values,
        /// because CreatePlaceArrayControl resizes and moves the panel. The panel's Click handler
        /// and context menu are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlPlaceArrayControl = new System.Windows.Forms.Panel();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.SuspendLayout();
            // 
            // pnlPlaceArrayControl
            // 
            this.pnlPlaceArrayControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlPlaceArrayControl.ContextMenu = this.contextMenu1;
            this.pnlPlaceArrayControl.Location = new System.Drawing.Point(32, 24);
            this.pnlPlaceArrayControl.Name = "pnlPlaceArrayControl";
            this.pnlPlaceArrayControl.Size = new System.Drawing.Size(219, 241);
            this.pnlPlaceArrayControl.TabIndex = 0;
            this.pnlPlaceArrayControl.Click += new System.EventHandler(this.pnlPlaceArrayControl_Click);
            // 
            // PlaceArrayCustomControl
            // 
            this.Controls.Add(this.pnlPlaceArrayControl);
            this.Name = "PlaceArrayCustomControl";
            this.Size = new System.Drawing.Size(285, 294);
            this.ResumeLayout(false);

        }
        #endregion



        /// <summary>
        /// Method that is executed if placed array panel control is clicked
        /// If left click occurred then color of the panel will be changed to 
        /// White from Black and viceversa
        /// If right click occurred then the context menu with selection
        /// commands will be built
        /// </summary>
        private void pnlPlaceArrayControl_Click(object sender, EventArgs e)
        {
            // Relies on Click being raised by a mouse button, for which WinForms passes a
            // MouseEventArgs; a Click raised with plain EventArgs would make this cast throw.
            MouseEventArgs me = (MouseEventArgs)e;
            // Only the right and left buttons act here; a middle click on the empty panel area
            // does nothing.
            if (me.Button == MouseButtons.Right)//Executes right click functionality
            {
                #region Code for reselact/ReselectErrorPart/EnableAllPositions/select all and clear all

                MenuItem mi_reselectparts, mi_selectallparts, mi_clearallparts, mi_reselectErrorparts, mi_enableallpositions;

                // Each command is wired to one of the public menu handlers further down, and those
                // handlers ignore their sender and e.
                mi_reselectparts = new MenuItem("Reselect Welded Parts", new EventHandler(this.ReselectAllWeldedPart));
                mi_selectallparts = new MenuItem("Select All Parts", new EventHandler(this.SelectAllPart));
                mi_clearallparts = new MenuItem("Clear All Parts", new EventHandler(this.ClearAllPart));
                mi_reselectErrorparts = new MenuItem("Reselect Error Parts", new EventHandler(this.ReselectAllErrorPart));
                mi_enableallpositions = new MenuItem("Enable All Positions", new EventHandler(this.EnableAllPositions));

                // Clearing first keeps repeated right clicks from appending the same five commands
                // again.
                this.contextMenu1.MenuItems.Clear();
                this.contextMenu1.MenuItems.Add(mi_reselectparts);
                this.contextMenu1.MenuItems.Add(mi_selectallparts);
                this.contextMenu1.MenuItems.Add(mi_clearallparts);
                this.contextMenu1.MenuItems.Add(mi_reselectErrorparts);
                this.contextMenu1.MenuItems.Add(mi_enableallpositions);
                #endregion
            }
            else if (me.Button == MouseButtons.Left)//Executes left click functionality
            {
                // A panel Tag of "0" means this click selects every unlocked position and sets the
                // Tag to "1". Any other value means the click clears them and sets the Tag back to
                // "0".
                if (pnlPlaceArrayControl.Tag.Equals(0.ToString()))
                {
                    // With no buttons built, the Tag stays as it is, so the toggle does not
                    // advance on an empty tray.
                    if (pnlPlaceArrayControl.Controls.Count > 0)
                    {
                        pnlPlaceArrayControl.Tag = 1.ToString();
                        for (int iIndex = 0; iIndex < pnlPlaceArrayControl.Controls.Count; iIndex++)
                        {
                            // Locked positions stay gray and are reported as POSLOCK again. Every
                            // other position becomes white with Tag "1" and is reported as
                            // PARTSELECTED whatever its previous status, so done and error marks
                            // are replaced.
                            if (((Button)pnlPlaceArrayControl.Controls[iIndex]).Tag.Equals(POSLOCK.ToString()))
                            {
                                ((Button)pnlPlaceArrayControl.Controls[iIndex]).BackColor
                                    = Color.Gray;
                                ((Button)pnlPlaceArrayControl.Controls[iIndex]).Tag = POSLOCK.ToString();
                                ((Button)pnlPlaceArrayControl.Controls[iIndex]).Text = string.Empty; 
                                // SetPartStatus is called once per position, with that position's
                                // zero-based panel index.
                                _callBackClickEvent.SetPartStatus(iIndex, POSLOCK);
                            }
                            else
                            {
                                ((Button)pnlPlaceArrayControl.Controls[iIndex]).BackColor
                                    = Color.White;
                                ((Button)pnlPlaceArrayControl.Controls[iIndex]).Tag = 1.ToString();
                                ((Button)pnlPlaceArrayControl.Controls[iIndex]).Text = string.Empty;
                                _callBackClickEvent.SetPartStatus(iIndex, PARTSELECTED);
                            }
                        }
                        // Raised once, after the whole grid has been updated, and only on the
                        // select path.
                        if (_delResetAllFlag != null) _delResetAllFlag();
                    }
                }
                else
                {
                    // The clear path mirrors the select loop: locked positions stay gray, and
                    // every other position turns black with Tag "0" and is reported as
                    // NOTSELECTED.
                    if (pnlPlaceArrayControl.Controls.Count > 0)
                    {
                        pnlPlaceArrayControl.Tag = 0.ToString();
                        for (int iIndex = 0; iIndex < pnlPlaceArrayControl.Controls.Count; iIndex++)
                        {
                            if (((Button)pnlPlaceArrayControl.Controls[iIndex]).Tag.Equals(POSLOCK.ToString()))
                            {
                                ((Button)pnlPlaceArrayControl.Controls[iIndex]).BackColor
                                    = Color.Gray;
                                ((Button)pnlPlaceArrayControl.Controls[iIndex]).Tag = POSLOCK.ToString();
                                ((Button)pnlPlaceArrayControl.Controls[iIndex]).Text = string.Empty; 
                                _callBackClickEvent.SetPartStatus(iIndex, POSLOCK);
                            }
                            else
                            {
                                ((Button)pnlPlaceArrayControl.Controls[iIndex]).BackColor
                                    = Color.Black;
                                ((Button)pnlPlaceArrayControl.Controls[iIndex]).Tag = 0.ToString();
                                ((Button)pnlPlaceArrayControl.Controls[iIndex]).Text = string.Empty;
                                _callBackClickEvent.SetPartStatus(iIndex, NOTSELECTED);
                            }
                        }
                    }
                }
            }
        }

        #region Event Handler for Array Controls
        /// <summary>
        /// Method called when ledbutton is Clicked
        /// Depending upon which button is clicked 
        /// it will evaluate current row and column
        /// </summary>
        private void _ledButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Handles all three mouse buttons on a part button. It decodes the button's Name into
            // a row and a column, turns them into a one-based position, and acts according to
            // which button went down, at the moment of the press.
            int clickValue;
            int rowValue;
            int colValue;
            MouseEventArgs mee = (MouseEventArgs)e;
            //Binding correct row,col value to be used further depending upon user input
            if (((Button)sender).Name.Length <= 2)
            {
                rowValue = Convert.ToInt32(((Button)sender).Name.Substring(0, 1));
                colValue = Convert.ToInt32(((Button)sender).Name.Substring(1, 1));
            }
            else if (((Button)sender).Name.Length == 3)
            {
                // A three-character name can split as 1+2 or 2+1 digits, and the split is picked
                // from the tray shape. With more rows than columns the row is taken as two digits;
                // otherwise the column is.
                if (_Row > _Column)
                {
                    // For trays with more than 10 rows, the 1+2 split is tried first and kept only
                    // when it yields a two-digit column that fits. For example, "123" with 12 rows
                    // and 3 columns first gives row 1, column 23; 23 exceeds 3, so the name is
                    // reread as row 12, column 3.
                    if (_Row > 10)
                    {
                        #region RowColumn Condition VI Beyond 9 where vertical array size is greater then horizontal size

                        rowValue = Convert.ToInt32(((Button)sender).Name.Substring(0, 1));
                        colValue = Convert.ToInt32(((Button)sender).Name.Substring(1, 2));
                        if ((rowValue < 10 && colValue < 10))
                        {
                            rowValue = Convert.ToInt32(((Button)sender).Name.Substring(0, 2));
                            colValue = Convert.ToInt32(((Button)sender).Name.Substring(2, 1));
                        }
                        else if (colValue > _Column)
                        {
                            rowValue = Convert.ToInt32(((Button)sender).Name.Substring(0, 2));
                            colValue = Convert.ToInt32(((Button)sender).Name.Substring(2, 1));
                        }

                        #endregion
                    }
                    else
                    {
                        rowValue = Convert.ToInt32(((Button)sender).Name.Substring(0, 2));
                        colValue = Convert.ToInt32(((Button)sender).Name.Substring(2, 1));
                    }
                }
                else
                {
                    rowValue = Convert.ToInt32(((Button)sender).Name.Substring(0, 1));
                    colValue = Convert.ToInt32(((Button)sender).Name.Substring(1, 2));
                }
            }
            else
            {
                // Names of four or more characters are read as a two-digit row then a two-digit
                // column, the form CreateArrayControls writes; for example "0305" is row 3, column
                // 5.
                rowValue = Convert.ToInt32(((Button)sender).Name.Substring(0, 2));
                colValue = Convert.ToInt32(((Button)sender).Name.Substring(2, 2));
            }
            //Calculation clicked position of control
            clickValue = (rowValue - 1) * _Column + colValue;

            switch (mee.Button)
            {
                // A right click walks backwards through the grid column by column. It moves upward
                // within a column, then jumps to the bottom of the previous column, selecting each
                // unlocked position it passes.
                case MouseButtons.Right:
                    #region Right click selects positions from the clicked one backwards until an already selected part is reached
                    // Any command list left over from an earlier right click on the empty panel
                    // area is removed whenever a part button is pressed, whichever mouse button is
                    // used.
                    if (this.contextMenu1.MenuItems.Count > 0)
                        this.contextMenu1.MenuItems.Clear();
                    // Each pass selects the current position unless it is locked, then takes one
                    // step. The walk ends when a step lands on an unlocked position already tagged
                    // "1", or when the position reaches 1. Trace on 3 rows by 2 columns, pressing
                    // row 2, column 2 (position 4) on an empty tray: positions 4, 2, 5, 3 and 1
                    // are selected in that order.
                    do
                    {
                        // Writes Tag "1" and white directly and sends the literal status 1, which
                        // is PARTSELECTED.
                        if (((Button)((Button)sender).Parent.Controls[clickValue - 1]).Tag.ToString() != POSLOCK.ToString())
                        {
                            ((Button)((Button)sender).Parent.Controls[clickValue - 1]).BackColor = Color.White;
                            ((Button)((Button)sender).Parent.Controls[clickValue - 1]).Tag = 1.ToString();
                            _callBackClickEvent.SetPartStatus(clickValue - 1, 1);
                        }
                        // Steps up one row in the same column. Reaching an unlocked position that
                        // is already selected breaks out of the loop, so nothing before that
                        // position is touched; locked positions are stepped over and the walk goes
                        // on.
                        if (rowValue > 1)
                        {
                            rowValue--;
                            clickValue = ((rowValue - 1) * _Column) + colValue;
                            if (((Button)((Button)sender).Parent.Controls[clickValue - 1]).Tag.ToString() != POSLOCK.ToString())
                            {
                                if (((Button)((Button)sender).Parent.Controls[clickValue - 1]).Tag.ToString() == 1.ToString())
                                    break;
                                ((Button)((Button)sender).Parent.Controls[clickValue - 1]).BackColor = Color.White;
                                ((Button)((Button)sender).Parent.Controls[clickValue - 1]).Tag = 1.ToString();
                                _callBackClickEvent.SetPartStatus(clickValue - 1, 1);
                            }
                        }
                        else
                        {
                            // At the top row the walk jumps to the bottom row of the previous
                            // column. At row 1, column 1 the position stays 1, and the loop
                            // condition then ends the walk.
                            rowValue = _Row;
                            if (colValue > 1)
                            {                                
                                colValue--;
                                clickValue = ((rowValue - 1) * _Column) + colValue;
                                if (((Button)((Button)sender).Parent.Controls[clickValue - 1]).Tag.ToString() != POSLOCK.ToString())
                                {
                                    if (((Button)((Button)sender).Parent.Controls[clickValue - 1]).Tag.ToString() == 1.ToString())
                                        break;
                                    ((Button)((Button)sender).Parent.Controls[clickValue - 1]).BackColor = Color.White;
                                    ((Button)((Button)sender).Parent.Controls[clickValue - 1]).Tag = 1.ToString();
                                    _callBackClickEvent.SetPartStatus(clickValue - 1, 1);
                                }
                            }
                        }
                    } while (clickValue != 1);
                    break;
                #endregion
                // A middle click toggles the lock on the pressed position and saves the lock set;
                // DisableEnablePosition takes the one-based position computed above.
                case MouseButtons.Middle:
                    #region CODE for Middle Click Functionality where requirement is to make position for MIDDLE click in Lock condition
                    if (this.contextMenu1.MenuItems.Count > 0)
                        this.contextMenu1.MenuItems.Clear();
                    DisableEnablePosition(null, null, clickValue);
                    #endregion
                    break;
                // A left click toggles one unlocked position. Tag "0" becomes selected and white,
                // and any other Tag, including done or error, becomes "0" and black. Left clicks
                // leave locked positions alone.
                case MouseButtons.Left:
                    #region Code for toggling selection of the clicked part
                    if (this.contextMenu1.MenuItems.Count > 0)
                        this.contextMenu1.MenuItems.Clear();
                    // This check reads the panel directly while the lines below go through the
                    // sender's parent; both refer to the same panel, because every part button is
                    // added to it.
                    if (!((Button)pnlPlaceArrayControl.Controls[clickValue - 1]).Tag.Equals(POSLOCK.ToString()))
                    {
                        if (((Button)((Button)sender).Parent.Controls[clickValue - 1]).Tag.ToString().Equals(0.ToString()))
                        {
                            ((Button)((Button)sender).Parent.Controls[clickValue - 1]).BackColor = Color.White;
                            ((Button)((Button)sender).Parent.Controls[clickValue - 1]).Tag = 1.ToString();
                            _callBackClickEvent.SetPartStatus(clickValue - 1, 1);
                        }
                        else
                        {
                            ((Button)((Button)sender).Parent.Controls[clickValue - 1]).BackColor = Color.Black;
                            ((Button)((Button)sender).Parent.Controls[clickValue - 1]).Tag = 0.ToString();
                            _callBackClickEvent.SetPartStatus(clickValue - 1, 0);
                        }
                    }
                    break;
                    #endregion
            }
        }

        #endregion

        #region Dyanamic Code Generation for creating Place Array Control
        //Dynamically creates labels
        private void CreateArrayControls(double PartSizeX, double PartSizeY, double GapbetweenX, double GapbetweenY, int NumOfRow, int NumOfColumn)
        {
            string temp = string.Empty;
            // Called off the UI thread, it returns without building anything, since WinForms
            // controls may only be changed on the thread that created them.
            if (InvokeRequired ==true) return;
            // Removes every direct child whose type is not exactly Panel, which covers the row
            // labels, the column labels and the label under the panel, and then empties the panel
            // itself. After each RemoveAt the index steps back, because the next child has shifted
            // into the same slot.
            for (int iIndex = 0; iIndex < this.Controls.Count; iIndex++)
            {
                if (!this.Controls[iIndex].GetType().Name.Equals("Panel"))
                {
                    this.Controls.RemoveAt(iIndex);
                    iIndex--;
                }
                else
                {
                    for (int jIndex = 0; jIndex < this.Controls[iIndex].Controls.Count; jIndex++)
                    {
                        this.Controls[iIndex].Controls.RemoveAt(jIndex);
                        jIndex--;
                    }
                }
            }

            /// 1. This for Loop is responsible for creating _ledButton
            for (int row = 1; row <= NumOfRow; row++)//Creates Array in this for loop
            {
                // One label per row, added to the user control beside the panel; it is sized and
                // placed when the first button of its row is built.
                _lblRow = new Label();
                _lblRow.Name = string.Format("Col{0}", row.ToString());
                this.Controls.Add(_lblRow);
                _lblRow.Text = row.ToString();
                _lblRow.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                _lblRow.ForeColor = System.Drawing.Color.Red;
                _lblRow.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;


                for (int column = 1; column <= NumOfColumn; column++)
                {

                    // Every new button starts unselected, with Tag "0" and a black background.
                    _ledButton = new Button();
                    _ledButton.Tag = 0.ToString();
                    temp = string.Format("{0:00}{1:00}", row, column);
                    // Row and column are written as two digits each with no separator, e.g.
                    // "1002" for row 10, column 2; _ledButton_MouseDown depends on this exact
                    // format to recover them.
                    _ledButton.Name = temp;
                    // Added to the panel at once, so the panel index follows creation order: row
                    // by row, left to right.
                    pnlPlaceArrayControl.Controls.Add(_ledButton);

                    // Each button corner advances by part size plus gap per step, offset 5 px
                    // inside the panel. With part width 30 and gap 10, column 3 sits at 30*2 +
                    // 10*2 + 5 = 85. Convert.ToInt32 rounds halves to the nearest even integer.
                    _ledButton.Left = Convert.ToInt32(PartSizeX * ((column - 1)) + GapbetweenX * ((column - 1))) + 5;
                    _ledButton.Top = Convert.ToInt32(PartSizeY * ((row - 1)) + GapbetweenY * ((row - 1))) + 5;
                    _ledButton.Height = Convert.ToInt32(PartSizeY);
                    _ledButton.Width = Convert.ToInt32(PartSizeX);
                    // MouseDown fires for every mouse button, which the handler needs in order to
                    // tell left, right and middle apart.
                    _ledButton.MouseDown += new MouseEventHandler(_ledButton_MouseDown);
                    _ledButton.Visible = true;
                    _ledButton.BackColor = Color.Black;


                    /// 2. Creating row lable at left side of the panel control
                    #region Creating row lable at left side of the panel control
                    if (column == 1)
                    {
                        // The row label takes the button height and is placed 10 px to the left of
                        // the panel; AutoSize then lets it fit its text.
                        _lblRow.Height = _ledButton.Height;
                        //makes _lblRow width to half of height
                        _lblRow.Width = _lblRow.Height / 2;
                        _lblRow.AutoSize = true;
                        _lblRow.Left = pnlPlaceArrayControl.Left - _lblRow.Width - 10;
                        // Row 1 aligns with the panel top. Later rows use a fresh label whose Top
                        // starts at 0, so the += gives the panel top plus this button's top.
                        if (row == 1)
                            _lblRow.Top = pnlPlaceArrayControl.Top;
                        else
                            _lblRow.Top += Convert.ToInt32(pnlPlaceArrayControl.Top + _ledButton.Top);
                    }
                    #endregion

                    /// 3. Creating column lables ON TOP of the panel control
                    #region Creating column lables ON TOP of the panel control
                    if (row == 1)
                    {
                        // Column labels are built only during the first row, one per column, and
                        // sit directly above the panel, lined up with that column's buttons.
                        _lblCol = new Label();
                        _lblCol.Name = string.Format("Row{0}", column.ToString());
                        //sets the height to half of height of _ledButton
                        _lblCol.Height = _ledButton.Height / 2;
                        //limits height to between 36 and 72
                        if (_lblCol.Height > 72)
                            _lblCol.Height = 72;
                        // Keeps the label height between 36 and 72 px. A 50 px button gives 25,
                        // which is raised here to 36; a 200 px button gives 100, which was cut to
                        // 72 just above.
                        if (_lblCol.Height < 36)
                            _lblCol.Height = 36;
                        _lblCol.Width = _ledButton.Width;
                        this.Controls.Add(_lblCol);
                        // Uses the same column formula as the buttons, but without their 5 px
                        // inset.
                        _lblCol.Left = Convert.ToInt32(pnlPlaceArrayControl.Left + PartSizeX * ((column - 1)) + GapbetweenX * ((column - 1)));
                        _lblCol.Top = pnlPlaceArrayControl.Top - _lblCol.Height;
                        _lblCol.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                        _lblCol.ForeColor = System.Drawing.Color.Blue;
                        _lblCol.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    }
                    #endregion

                    // Column letters start at A, so column 1 shows 'A' and column 3 shows 'C'.
                    // After the first row, _lblCol still refers to the last column's label, so
                    // later rows rewrite its text and end on the letter it already had.
                    _lblCol.Text = Convert.ToString((char)('A' + column - 1)); /// it will display index in character like ABCD
                }
            }
        }

        /// <summary>
        /// Method Called From Outside 
        /// Variables need to call method written there 
        /// will be bind over here and will be called as escaped variable
        /// </summary>
        private void CreateControlsInsidePlaceControlArray(double PartSizeX, double PartSizeY, double CenterToCenterX, double CenterToCenterY,
            double offsetX, double offsetY, int NumOfRow, int NumOfColumn)
        {
            // Fits part size and gap into the panel size chosen by SetWidthAndHeightOfPlaceArray,
            // resizes the panel to the result, re-centres it and builds the buttons. All results
            // are screen pixels; the real part sizes and pitches enter only through comparisons
            // that pick proportions and splits.
            double xGap = 0, yGap = 0, dPartHeight = 0, dPartWidth = 0, newGap = 0;
            int iTemp = 0;

            /// Method deals with drawing whole color panel
            /// what actually places array control it is important method
            /// if any change needs to done need to do here
            /// this will be take care of stacking of color panel inside 
            /// thier parnet container
            #region Code to handle PlaceArray Control and PartSize 
            try
            {
                // Part size minus pitch, which is the negative of the clear space between
                // neighbours; only its magnitude is compared with the part size. With part 10 and
                // pitch 25 it is -15, and 15 > 10 selects the split for gaps wider than parts.
                xGap = PartSizeX - CenterToCenterX;
                yGap = PartSizeY - CenterToCenterY;
                // In this branch the tray is taller than wide. Rows are fitted into the panel
                // height first, and the width-wise size is derived from that.
                if (_IsPlaceArraySizeYLarger)//vertical greater then horizontal
                {
                    // Rows are fitted into the current panel height: 60% parts and 40% gaps when
                    // gaps are wider than parts, otherwise 80% and 20%.
                    if (Math.Abs(yGap) > PartSizeY)
                        yGap = GetPartSize_With_PartSize_Lesser_GapBetweenPart(ref dPartHeight, NumOfRow, (double)this.pnlPlaceArrayControl.Height);
                    else
                        yGap = GetPartSize_With_PartSize_greater_GapBetweenPart(ref dPartHeight, NumOfRow, (double)this.pnlPlaceArrayControl.Height);
                    // The width is derived from the row height by the part's aspect, plus or minus
                    // 25%. Only dPartWidth matters from this call, because xGap is set equal to
                    // yGap a few steps later.
                    xGap = CalculateSizeXOrYBaseOnOneKnowSize(dPartHeight, "X", PartSizeX, PartSizeY,
                    Math.Abs(xGap) > PartSizeX ? true : false, ref dPartWidth);
                    // Rounding to whole pixels here makes every button edge computed later land on
                    // a whole pixel.
                    dPartWidth = Math.Round(dPartWidth);
                    dPartHeight = Math.Round(dPartHeight);
                    yGap = Math.Round(yGap);
                    
                    // The same gap is used in both directions, so the grid shows uniform spacing
                    // whatever the real pitches are.
                    xGap = (double)yGap;

                    #region Set PlaceArray Control Width
                    // If the gaps alone would be wider than the panel, the gap is recomputed from
                    // the width left after the parts. For a 300 px panel with 5 columns of 40 px
                    // and gap 90, 4*90 = 360 > 300, so the gap becomes (300 - 200) / 4 = 25.
                    double xx = ((NumOfColumn-1) * xGap);
                    if (xx > (double)this.pnlPlaceArrayControl.Width)
                    {
                        xGap = Math.Round(((double)this.pnlPlaceArrayControl.Width - (dPartWidth * NumOfColumn)) / (NumOfColumn - 1));
                    }
                    // The panel is resized to fit its content plus 12 px, which leaves room for
                    // the 5 px inset of the buttons.
                    this.pnlPlaceArrayControl.Width = 2 + Convert.ToInt32(dPartWidth * (double)NumOfColumn + (xGap * (double)(NumOfColumn - 1))) + 10;
                    this.pnlPlaceArrayControl.Height = 2 + Convert.ToInt32(dPartHeight * (double)NumOfRow + (yGap * (double)(NumOfRow - 1))) + 10;
                    if (NumOfColumn > 1 || NumOfRow > 1)
                    {
                        // Only a panel more than 1.5 times as wide as it is tall is shrunk. The
                        // loop cuts the part width by a tenth per pass until the panel is no wider
                        // than four tenths of this control. Integer division applies: a 285 px
                        // control gives 285/10*4 = 112.
                        if (((double)this.pnlPlaceArrayControl.Width / 1.5d) > (double)this.pnlPlaceArrayControl.Height)
                        {
                            while (this.pnlPlaceArrayControl.Width > (this.Width / 10 * 4))
                            {
                                dPartWidth -= dPartWidth / 10;
                                newGap = dPartWidth;
                                // The helper derives a size from the reduced width and writes it
                                // into dPartWidth and, as its return value, into xGap. The width
                                // computed next therefore uses that derived size for parts and
                                // gaps alike.
                                xGap = CalculateSizeXOrYBaseOnOneKnowSize(dPartWidth, "X", PartSizeX, PartSizeY,
                                    Math.Abs(xGap) > PartSizeX ? true : false, ref dPartWidth);
                                this.pnlPlaceArrayControl.Width = Convert.ToInt32(dPartWidth *
                                    (double)NumOfColumn + xGap * (double)(NumOfColumn - 1));
                                // This keeps dPartWidth from growing back above the value it had
                                // before the derive step, so each pass can only shrink it.
                                if (dPartWidth > newGap)
                                    dPartWidth = newGap;
                                else
                                    newGap = dPartWidth;
                            }
                            // If the part is now at least 1.5 times taller than it is wide, its
                            // height is reset to 1.2 times the width, and the row gap is
                            // recomputed so the rows still fill the current panel height. For a
                            // width of 20 the height becomes 24.
                            if (dPartHeight / 1.5d >= dPartWidth)
                            {
                                dPartHeight = (dPartWidth / 10) * 12;
                                yGap = ReCalculate_Gap_BaseOn_ControlSize_AndP_laceArraySize(dPartHeight, NumOfRow, this.pnlPlaceArrayControl.Height);
                            }
                        }
                    }
                    #endregion
                    //setting left and top position according to cross-hair position will called
                    SetLeftAndTopPositionOfPlaceControlArray(offsetX, offsetY);
                }
                else
                {
                    // In this branch the tray is as wide as it is tall, or wider. Columns are
                    // fitted into the panel width first, and the height-wise size is derived from
                    // that.
                    if (Math.Abs(xGap) > PartSizeX)
                        xGap = GetPartSize_With_PartSize_Lesser_GapBetweenPart(ref dPartWidth, NumOfColumn, (double)this.pnlPlaceArrayControl.Width);
                    else
                        xGap = GetPartSize_With_PartSize_greater_GapBetweenPart(ref dPartWidth, NumOfColumn, (double)this.pnlPlaceArrayControl.Width);
                    // Mirror of the tall branch: the height is derived from the fitted column
                    // width by the part's aspect. Only dPartHeight matters here, since yGap is set
                    // equal to xGap just below.
                    yGap = CalculateSizeXOrYBaseOnOneKnowSize(dPartWidth, "Y", PartSizeX, PartSizeY,
                    Math.Abs(yGap) > PartSizeY ? true : false, ref dPartHeight);
                    dPartWidth = Math.Round(dPartWidth);
                    dPartHeight = Math.Round(dPartHeight);
                    xGap = Math.Round(xGap);
                    yGap = xGap;
                    
                    #region Set PlaceArray Control Height
                    // Same overflow check as for the width: a row gap that alone exceeds the panel
                    // height is recomputed from the height left after the parts.
                    double yy = ((NumOfRow - 1) * yGap);
                    if (yy > (double)this.pnlPlaceArrayControl.Height)
                    {
                        yGap = Math.Round(((double)this.pnlPlaceArrayControl.Height - (dPartHeight * NumOfRow)) / (NumOfRow - 1));
                    }
                    this.pnlPlaceArrayControl.Height = 2 + Convert.ToInt32(dPartHeight * (double)NumOfRow + (yGap * (double)(NumOfRow - 1))) + 10;
                    this.pnlPlaceArrayControl.Width = 2 + Convert.ToInt32(dPartWidth * (double)NumOfColumn + (xGap * (double)(NumOfColumn - 1))) + 10;
                    if (NumOfColumn > 1 || NumOfRow > 1)
                    {
                        // Shrinks only a panel more than 1.5 times as tall as it is wide, cutting
                        // part height by a tenth per pass until the panel is no taller than four
                        // tenths of this control. Here each pass adds the 10 px margin back into
                        // the height.
                        if ((double)this.pnlPlaceArrayControl.Height / 1.5d > (double)this.pnlPlaceArrayControl.Width)
                        {
                            while (this.pnlPlaceArrayControl.Height > this.Height / 10 * 4)
                            {
                                dPartHeight -= dPartHeight / 10;
                                newGap = dPartHeight;
                                yGap = CalculateSizeXOrYBaseOnOneKnowSize(dPartHeight, "Y", PartSizeX, PartSizeY,
                                    Math.Abs(yGap) > PartSizeY ? true : false, ref dPartHeight);
                                this.pnlPlaceArrayControl.Height = Convert.ToInt32(dPartHeight *
                                    (double)NumOfRow + yGap * (double)(NumOfRow - 1)) + 10;
                                // Same ratchet as in the width loop: the height never rises above
                                // the value it had before the derive step.
                                if (dPartHeight > newGap)
                                    dPartHeight = newGap;
                                else
                                    newGap = dPartHeight;
                            }
                            // This branch resets the width once it reaches twice the height, where
                            // the tall branch uses 1.5. The new width is 1.2 times the height, and
                            // the column gap is refitted to the panel width.
                            if (dPartWidth / 2d >= dPartHeight)
                            {
                                dPartWidth = (dPartHeight / 10) * 12;
                                xGap = ReCalculate_Gap_BaseOn_ControlSize_AndP_laceArraySize(dPartWidth, NumOfColumn, this.pnlPlaceArrayControl.Width);
                            }
                        }
                    }
                    #endregion
                    //setting left and top position according to cross-hair position will called
                    SetLeftAndTopPositionOfPlaceControlArray(offsetX, offsetY);
                }
                // Part width is passed as X and part height as Y.
                CreateArrayControls(dPartWidth, dPartHeight, xGap, yGap, NumOfRow, NumOfColumn);

                //if any one part is interchanged at runtime causing part size change need to change dynamically
                #region Logic to se the part size of control dynamically
                for (int iIndex = 0; iIndex < this.pnlPlaceArrayControl.Controls.Count; iIndex++)
                {
                    // Forces every button to the final rounded size. The int size is compared with
                    // a double, so any fraction left over from shrinking counts as a difference.
                    if (this.pnlPlaceArrayControl.Controls[iIndex].Width != dPartWidth)
                        this.pnlPlaceArrayControl.Controls[iIndex].Width = Convert.ToInt32(dPartWidth);
                    if (this.pnlPlaceArrayControl.Controls[iIndex].Height != dPartHeight)
                        this.pnlPlaceArrayControl.Controls[iIndex].Height = Convert.ToInt32(dPartHeight);
                }

                //In case ON-TOP label of panel control gets hided then set the height of panel control equal to
                //size of label or button control
                iTemp = Convert.ToInt32((_ledButton.Height * NumOfRow) + ((NumOfRow - 1) * yGap));
                if (iTemp >
                    this.pnlPlaceArrayControl.Height)
                    this.pnlPlaceArrayControl.Height =
                        (iTemp + _ledButton.Height);
                #endregion
            }
            catch (Exception exc)//will throw exception if something went wrong in dynamic code generation
            {
                // Any failure is shown to the user and not rethrown, so the caller carries on with
                // whatever part of the grid was built.
                MessageBox.Show(exc.Message);
            }

            #endregion
        }

        #region Methods for Size Control

        /// <summary>
        /// Methods for setting gap between parts inside place array if width of
        /// part is lesser then its height
        /// or
        /// width of part is greater then its height
        /// </summary>
        private double GetPartSize_With_PartSize_Lesser_GapBetweenPart(ref double dSize, int iNumOfPart, double dPlaceArraySize)
        {
            // Used when the real gap is wider than the part. It splits the available length 60/40
            // between parts and gaps so that together they fill it exactly. Three parts in 300 px
            // give parts of 60 and gaps of (0.4*300)/2 = 60, and 3*60 + 2*60 = 300. The part size
            // comes back through ref and the gap as the result.
            double dGap = 0.0;
            // A single part takes the whole length with no gap, so the parts-minus-one divisor is
            // never zero here.
            if (iNumOfPart == 1)/// 1. if only one part in array whole area should be used to display that part
            {
                dSize = dPlaceArraySize;
                dGap = 0.0;
            }
            else/// 2. if more then 1 part then array responsibility is to adjust part size and gap
            {
                dSize = (0.6 * dPlaceArraySize) / iNumOfPart; /// 60% for displaying part
                dGap = (0.4 * dPlaceArraySize) / (iNumOfPart - 1);/// 40% for displaying gap
            }
            return dGap;
        }
        private double GetPartSize_With_PartSize_greater_GapBetweenPart(ref double dSize, int iNumOfPart, double dPlaceArraySize)
        {
            // Used when the part is at least as wide as the real gap: 80% goes to parts and 20% to
            // gaps. Four parts in 400 px give parts of 80 and gaps of 80/3, about 26.7.
            double dGap = 0.0;

            if (iNumOfPart == 1)/// 1. if only one part in array whole area should be used to display that part
            {
                dSize = dPlaceArraySize;
                dGap = 0.0;
            }
            else/// 2. if more then 1 part then array responsibility is to adjust part size and gap
            {
                dSize = (0.8 * dPlaceArraySize) / iNumOfPart; /// 80% for displaying part
                dGap = (0.2 * dPlaceArraySize) / (iNumOfPart - 1);/// 20% for displaying gap
            }
            return dGap;
        }

        /// <summary>
        /// Centres the panel in this control, then shifts it by a number of steps taken from the
        /// offset. A step is a tenth of half the control size. Offsets are banded in halves: (0,
        /// 0.5] moves 2 steps, (0.5, 1] moves 3, and so on up to (3.5, 4], which moves 9. Positive
        /// X moves the panel right, positive Y moves it down, and zero centres it exactly.
        /// </summary>
        private void SetLeftAndTopPositionOfPlaceControlArray(double OffsetX, double OffsetY)
        {
            /// Will find mid point of column panel
            double colCentreX = this.Width / 2;
            /// Will find mid point of row panel
            double rowCentreY = this.Height / 2;
            /// Will find mid point of place array control
            double placeArrayControlCentreX = pnlPlaceArrayControl.Width / 2;
            // Integer division throughout: a control 285 px wide gives 285/2 = 142, then 14 px per
            // step.
            double xTOffset = this.Width / 2 / 10,/// will be responsible to move control left-right in increnment of TOffset
            yTOffset = this.Height / 2 / 10;/// will be responsible to move control top-bottom in increnment of YTOffset

            /// will be responsible to set left co-ordination value
            /// so that centre corodination will always be alligned
            /// with place array control
            double TempCentreX = colCentreX - placeArrayControlCentreX;
            double placeArrayControlCentreY = 0.0;
            placeArrayControlCentreY = pnlPlaceArrayControl.Height / 2;

            // TempCentreX and TempCentreY are the Left and Top that centre the panel. For a
            // control 285 wide, a panel 120 wide and an offset of 1.2, the centred Left is 142 -
            // 60 = 82. The band (1, 1.5] gives 4 steps, so Left = 82 + 56 = 138.
            double TempCentreY = rowCentreY - placeArrayControlCentreY;
            /// will be responsible to set left co-orination value
            /// to convert all points of cross hair into one single
            /// integration point by which place array control will be moved
            #region Setting Left and Top Control based on OffsetX and OffsetY
            if (OffsetX > 0)/// will execute for 0 to +4
            {
                // Even a small positive offset such as 0.1 falls in (0, 0.5] and moves two steps,
                // not one. An offset above 4 matches no band, and Left keeps whatever value it
                // already had.
                if (OffsetX <= 0.0)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX + xTOffset);
                else if (OffsetX <= 0.5 && OffsetX > 0.0)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX + xTOffset * 2);
                else if (OffsetX <= 1.0 && OffsetX > 0.5)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX + xTOffset * 3);
                else if (OffsetX <= 1.5 && OffsetX > 1.0)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX + xTOffset * 4);
                else if (OffsetX <= 2.0 && OffsetX > 1.5)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX + xTOffset * 5);
                else if (OffsetX <= 2.5 && OffsetX > 2.0)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX + xTOffset * 6);
                else if (OffsetX <= 3.0 && OffsetX > 2.5)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX + xTOffset * 7);
                else if (OffsetX <= 3.5 && OffsetX > 3.0)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX + xTOffset * 8);
                else if (OffsetX <= 4.0 && OffsetX > 3.5)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX + xTOffset * 9);
                else if (OffsetX <= MaxOffsetX && OffsetX > 4.0)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX + xTOffset * 10);
            }
            else if (OffsetX == 0.0)/// Place Array in x-direction between 0
                pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX);
            else if (OffsetX < 0.0)/// will execute for 0 to -4
            {
                // Mirror for negative X: the bands use the magnitude and subtract steps, moving
                // the panel left. Below -4, Left is not changed.
                if (Math.Abs(OffsetX) <= 0.0)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX - xTOffset);
                else if (Math.Abs(OffsetX) <= 0.5 && Math.Abs(OffsetX) > 0.0)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX - xTOffset * 2);
                else if (Math.Abs(OffsetX) <= 1.0 && Math.Abs(OffsetX) > 0.5)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX - xTOffset * 3);
                else if (Math.Abs(OffsetX) <= 1.5 && Math.Abs(OffsetX) > 1.0)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX - xTOffset * 4);
                else if (Math.Abs(OffsetX) <= 2.0 && Math.Abs(OffsetX) > 1.5)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX - xTOffset * 5);
                else if (Math.Abs(OffsetX) <= 2.5 && Math.Abs(OffsetX) > 2.0)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX - xTOffset * 6);
                else if (Math.Abs(OffsetX) <= 3.0 && Math.Abs(OffsetX) > 2.5)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX - xTOffset * 7);
                else if (Math.Abs(OffsetX) <= 3.5 && Math.Abs(OffsetX) > 3.0)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX - xTOffset * 8);
                else if (Math.Abs(OffsetX) <= 4.0 && Math.Abs(OffsetX) > 3.5)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX - xTOffset * 9);
                else if (Math.Abs(OffsetX) <= MaxOffsetX && Math.Abs(OffsetX) > 4.0)
                    pnlPlaceArrayControl.Left = Convert.ToInt32(TempCentreX - xTOffset * 10);
            }
            #endregion
            /// Will execute for +4
            if (OffsetY > 0)  // 0 --> +4
            {
                // Same bands for Y. Positive offsets move the panel down, because Top grows
                // downward in WinForms.
                if (OffsetY <= 0.0)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY + yTOffset);
                else if (OffsetY <= 0.5 && OffsetY > 0.0)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY + yTOffset * 2);
                else if (OffsetY <= 1.0 && OffsetY > 0.5)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY + yTOffset * 3);
                else if (OffsetY <= 1.5 && OffsetY > 1.0)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY + yTOffset * 4);
                else if (OffsetY <= 2.0 && OffsetY > 1.5)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY + yTOffset * 5);
                else if (OffsetY <= 2.5 && OffsetY > 2.0)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY + yTOffset * 6);
                else if (OffsetY <= 3.0 && OffsetY > 2.5)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY + yTOffset * 7);
                else if (OffsetY <= 3.5 && OffsetY > 3.0)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY + yTOffset * 8);
                else if (OffsetY <= 4.0 && OffsetY > 3.5)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY + yTOffset * 9);
                else if (OffsetY <= MaxOffsetY && OffsetY > 4.0)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY + yTOffset * 10);
            }
            else if (OffsetY == 0.0)/// Place Array in x-azis is equal to 0
                pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY);
            else if (OffsetY < 0.0)
            {
                // A negative Y moves the panel up by the same step counts; below -4, Top is not
                // changed.
                if (Math.Abs(OffsetY) <= 0.0)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY - yTOffset);
                else if (Math.Abs(OffsetY) <= 0.5 && Math.Abs(OffsetY) > 0.0)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY - yTOffset * 2);
                else if (Math.Abs(OffsetY) <= 1.0 && Math.Abs(OffsetY) > 0.5)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY - yTOffset * 3);
                else if (Math.Abs(OffsetY) <= 1.5 && Math.Abs(OffsetY) > 1.0)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY - yTOffset * 4);
                else if (Math.Abs(OffsetY) <= 2.0 && Math.Abs(OffsetY) > 1.5)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY - yTOffset * 5);
                else if (Math.Abs(OffsetY) <= 2.5 && Math.Abs(OffsetY) > 2.0)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY - yTOffset * 6);
                else if (Math.Abs(OffsetY) <= 3.0 && Math.Abs(OffsetY) > 2.5)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY - yTOffset * 7);
                else if (Math.Abs(OffsetY) <= 3.5 && Math.Abs(OffsetY) > 3.0)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY - yTOffset * 8);
                else if (Math.Abs(OffsetY) <= 4.0 && Math.Abs(OffsetY) > 3.5)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY - yTOffset * 9);
                else if (Math.Abs(OffsetY) <= MaxOffsetY && Math.Abs(OffsetY) > 4.0)
                    pnlPlaceArrayControl.Top = Convert.ToInt32(TempCentreY - yTOffset * 10);
            }
        }

        /// <summary>
        /// Below method will set the size of place array given with reference to row and column
        /// </summary>
        private void SetWidthAndHeightOfPlaceArray(int NoOfPlaceArray,
            bool IsPlaceArrayYLarger, bool IsSizeYEqualSizeX,
            bool IsOnePartOnly, int NumOfRow, int NumOfCol)
        {
            // Chooses the panel size as a fraction of this control, based on the number of arrays
            // (1 to 8) and the tray shape. Any other count leaves the panel size unchanged. Any
            // exception is shown in a message box and swallowed.
            try
            {
                // The factor is 0 for square parts and 0.3 otherwise; it only feeds _ExtendedSize
                // through the sizing of single-row and single-column trays.
                double iFactor = 0;
                if (IsSizeYEqualSizeX)
                    iFactor = 0;
                else
                    iFactor = 0.3;
                switch (NoOfPlaceArray)
                {
                    case 1:
                        #region Set size for 1 PlaceArray in UI
                        // Single-row and single-column trays get their own sizing, and the early
                        // return skips the shape-based sizes below; every case opens with this
                        // same check.
                        if (CheckForSingleRowMultiColumnOrSingleColumnMultiRow(NumOfRow, NumOfCol, iFactor))
                            return;
                        #region Logic to set the dimension for horizontal and vertical allignment
                        // A single part with equal _Ysize and _Xsize gets a panel four tenths of
                        // this control in each direction.
                        if (IsOnePartOnly && _Ysize == _Xsize)
                        {
                            this.pnlPlaceArrayControl.Height = this.Height / 10 * 4;
                            this.pnlPlaceArrayControl.Width = this.Width / 10 * 4;
                        }
                        else
                        {
                            if (IsPlaceArrayYLarger)
                            {
                                // Integer division happens before the fractional factor. A height
                                // of 294 gives 294/10 = 29, then 29*8 = 232; a width of 285 gives
                                // 28*6.5 = 182.
                                this.pnlPlaceArrayControl.Height = Convert.ToInt32(this.Height / 10 * 8);
                                this.pnlPlaceArrayControl.Width = Convert.ToInt32(this.Width / 10 * 6.5);
                            }
                            else
                            {
                                this.pnlPlaceArrayControl.Height = Convert.ToInt32(this.Height / 10 * 6.5);
                                this.pnlPlaceArrayControl.Width = Convert.ToInt32(this.Width / 10 * 8);
                            }
                        }
                        #endregion
                        #endregion
                        break;
                    case 2:
                        #region Set size for 2 PlaceArray in UI
                        if (CheckForSingleRowMultiColumnOrSingleColumnMultiRow(NumOfRow, NumOfCol, iFactor))
                            return;
                        if (IsSizeYEqualSizeX & IsOnePartOnly)
                        {
                            // Two arrays: the panel takes seven tenths of half the control along
                            // its narrow side, and is square for one square part. A 285 px width
                            // gives 142, then 14*7 = 98.
                            pnlPlaceArrayControl.Width = this.Width / 2;
                            pnlPlaceArrayControl.Width = (pnlPlaceArrayControl.Width / 10) * 7;
                            pnlPlaceArrayControl.Height = pnlPlaceArrayControl.Width;
                        }
                        else if (IsPlaceArrayYLarger)
                        {
                            pnlPlaceArrayControl.Width = this.Width / 2;
                            pnlPlaceArrayControl.Width = (pnlPlaceArrayControl.Width / 10) * 7;
                            pnlPlaceArrayControl.Height = (this.Height / 10) * 5;
                        }
                        else
                        {
                            pnlPlaceArrayControl.Height = this.Height / 2;
                            pnlPlaceArrayControl.Height = (pnlPlaceArrayControl.Height / 10) * 7;
                            pnlPlaceArrayControl.Width = (this.Width / 10) * 5;
                        }
                        #endregion
                        break;
                    case 3:
                        #region Set size for 3 PlaceArray in UI
                        if (CheckForSingleRowMultiColumnOrSingleColumnMultiRow(NumOfRow, NumOfCol, iFactor))
                            return;
                        if (IsSizeYEqualSizeX & IsOnePartOnly)
                        {
                            // Three arrays use a third of the control as the base for the same
                            // scheme.
                            pnlPlaceArrayControl.Width = this.Width / 3;
                            pnlPlaceArrayControl.Width = (pnlPlaceArrayControl.Width / 10) * 7;
                            pnlPlaceArrayControl.Height = pnlPlaceArrayControl.Width;
                        }
                        else if (IsPlaceArrayYLarger)
                        {
                            pnlPlaceArrayControl.Width = this.Width / 3;
                            pnlPlaceArrayControl.Width = Convert.ToInt32((pnlPlaceArrayControl.Width / 10) * 7.5);
                            pnlPlaceArrayControl.Height = Convert.ToInt32((this.Height / 10) * 3.75);
                        }
                        else
                        {
                            pnlPlaceArrayControl.Height = this.Height / 3;
                            pnlPlaceArrayControl.Height = Convert.ToInt32((pnlPlaceArrayControl.Height / 10) * 7.5);
                            pnlPlaceArrayControl.Width = Convert.ToInt32((this.Width / 10) * 3.75);
                        }
                        #endregion
                        break;
                    case 4:
                        #region Set size for 4 PlaceArray in UI
                        if (CheckForSingleRowMultiColumnOrSingleColumnMultiRow(NumOfRow, NumOfCol, iFactor))
                            return;
                        // Four arrays use half the control as the base, as two arrays do; a tall
                        // tray gets 3.5 tenths of half the width.
                        if (IsSizeYEqualSizeX & IsOnePartOnly)
                        {
                            pnlPlaceArrayControl.Width = this.Width / 2;
                            pnlPlaceArrayControl.Width = (pnlPlaceArrayControl.Width / 10) * 7;
                            pnlPlaceArrayControl.Height = pnlPlaceArrayControl.Width;
                        }
                        else if (IsPlaceArrayYLarger)
                        {
                            pnlPlaceArrayControl.Width = this.Width / 2;
                            pnlPlaceArrayControl.Width = Convert.ToInt32((pnlPlaceArrayControl.Width / 10) * 3.5);
                            pnlPlaceArrayControl.Height = this.Height / 2;
                            pnlPlaceArrayControl.Height = this.Height / 10 * 6;
                        }
                        else
                        {
                            pnlPlaceArrayControl.Width = this.Width / 2;
                            pnlPlaceArrayControl.Width = (pnlPlaceArrayControl.Width / 10) * 7;
                            pnlPlaceArrayControl.Height = this.Height / 2;
                            pnlPlaceArrayControl.Height = Convert.ToInt32((this.Height / 10) * 3.5);
                        }
                        #endregion
                        break;
                    case 5:
                    // Five and six arrays share one layout.
                    case 6:
                        #region Set size for 5&6 PlaceArray in UI
                        if (CheckForSingleRowMultiColumnOrSingleColumnMultiRow(NumOfRow, NumOfCol, iFactor))
                            return;
                        if (IsSizeYEqualSizeX & IsOnePartOnly)
                        {
                            pnlPlaceArrayControl.Width = this.Width / 3;
                            pnlPlaceArrayControl.Width = (pnlPlaceArrayControl.Width / 10) * 7;
                            pnlPlaceArrayControl.Height = pnlPlaceArrayControl.Width;
                        }
                        else if (IsPlaceArrayYLarger)
                        {
                            pnlPlaceArrayControl.Width = this.Width / 3;
                            pnlPlaceArrayControl.Width = (pnlPlaceArrayControl.Width / 10) * 7;
                            pnlPlaceArrayControl.Height = this.Height / 2;
                            pnlPlaceArrayControl.Height = (pnlPlaceArrayControl.Height / 10) * 7;
                        }
                        else
                        {
                            pnlPlaceArrayControl.Width = this.Width / 2;
                            pnlPlaceArrayControl.Width = (pnlPlaceArrayControl.Width / 10) * 7;
                            pnlPlaceArrayControl.Height = this.Height / 3;
                            pnlPlaceArrayControl.Height = (pnlPlaceArrayControl.Height / 10) * 7;
                        }
                        #endregion
                        break;
                    case 7:
                    // Seven and eight arrays share one layout, which is the smallest of the fixed
                    // sizes.
                    case 8:
                        #region Set size for 7&8 PlaceArray in UI
                        if (CheckForSingleRowMultiColumnOrSingleColumnMultiRow(NumOfRow, NumOfCol, iFactor))
                            return;
                        if (IsSizeYEqualSizeX & IsOnePartOnly)
                        {
                            pnlPlaceArrayControl.Width = this.Width / 3;
                            pnlPlaceArrayControl.Width = (pnlPlaceArrayControl.Width / 10) * 7;
                            pnlPlaceArrayControl.Height = pnlPlaceArrayControl.Width;
                        }
                        else if (IsPlaceArrayYLarger)
                        {
                            pnlPlaceArrayControl.Width = this.Width / 3;
                            pnlPlaceArrayControl.Width = (pnlPlaceArrayControl.Width / 10) * 5;
                            pnlPlaceArrayControl.Height = this.Height / 3;
                            pnlPlaceArrayControl.Height = Convert.ToInt32((pnlPlaceArrayControl.Height / 10) * 7.5);
                        }
                        else
                        {
                            pnlPlaceArrayControl.Width = this.Width / 3;
                            pnlPlaceArrayControl.Width = Convert.ToInt32((pnlPlaceArrayControl.Width / 10) * 7.5);
                            pnlPlaceArrayControl.Height = this.Height / 3;
                            pnlPlaceArrayControl.Height = (pnlPlaceArrayControl.Height / 10) * 5;
                        }
                        #endregion
                        break;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Calculate Gap and Extended size on the basis for Horizontal
        /// or vertical alignment where gap is greater or lesser then size
        /// </summary>
        private void GetWidthAndHeightOfPlaceControl(bool bCalculatePlaceControlWidth,
            bool IsGapGreaterThanSize, int NumOfRow, int NumOfColumn, double Factor)
        {
            // For a single column, sets the panel width as a fraction of its height chosen by the
            // row count; for a single row, sets the height from the width by the column count.
            // _Gap is the length left after the parts, spread over count-1 gaps, and _ExtendedSize
            // is the derived side times Factor. Counts outside 2 to 10 leave the panel size and
            // _Gap unchanged, but _ExtendedSize is still recomputed.
            try
            {
                if (bCalculatePlaceControlWidth)/// 1. Width is calculated from the height for a single column
                {
                    switch (NumOfRow)
                    {
                        // With two rows there is a single gap, so _Gap is simply the height minus
                        // both parts' share.
                        case 2:
                            #region For 2 Parts
                            if (IsGapGreaterThanSize)
                            {
                                pnlPlaceArrayControl.Width = Convert.ToInt32((pnlPlaceArrayControl.Height / 10) * (3.2));
                                _Gap = pnlPlaceArrayControl.Height - ((pnlPlaceArrayControl.Height / 10) * (6));
                            }
                            else
                            {
                                pnlPlaceArrayControl.Width = (pnlPlaceArrayControl.Height / 10) * (4);
                                _Gap = pnlPlaceArrayControl.Height - ((pnlPlaceArrayControl.Height / 10) * (8));
                            }
                            #endregion
                            break;
                        case 3:
                            #region For 3 Parts
                            if (IsGapGreaterThanSize)
                            {
                                pnlPlaceArrayControl.Width = (pnlPlaceArrayControl.Height / 10) * (2);
                                _Gap = (pnlPlaceArrayControl.Height - (((pnlPlaceArrayControl.Height / 10)) * (2) * (3))) / (3 - 1);
                            }
                            else
                            {
                                pnlPlaceArrayControl.Width = Convert.ToInt32((pnlPlaceArrayControl.Height / 10) * (2.5));
                                _Gap = (pnlPlaceArrayControl.Height - (((pnlPlaceArrayControl.Height / 10)) * (2.5) * (3))) / (3 - 1);
                            }
                            #endregion
                            break;
                        case 4:
                            #region For 4 Parts
                            if (IsGapGreaterThanSize)
                            {
                                pnlPlaceArrayControl.Width = Convert.ToInt32((pnlPlaceArrayControl.Height / 10) * (1.5));
                                _Gap = (pnlPlaceArrayControl.Height - (((pnlPlaceArrayControl.Height / 10)) * (1.5) * (4))) / (4 - 1);
                            }
                            else
                            {
                                // Example with 4 rows and a height of 176: 176/10 = 17 in
                                // integers, and the width is 17*1.9 = 32.3, which rounds to 32.
                                // _Gap = (176 - 17*1.9*4)/3 = 15.6, because the gap uses the
                                // unrounded part share.
                                pnlPlaceArrayControl.Width = Convert.ToInt32((pnlPlaceArrayControl.Height / 10) * (1.9));
                                _Gap = (pnlPlaceArrayControl.Height - (((pnlPlaceArrayControl.Height / 10)) * (1.9) * (4))) / (4 - 1);
                            }
                            #endregion
                            break;
                        case 5:
                            #region For 5 Parts
                            if (IsGapGreaterThanSize)
                            {
                                pnlPlaceArrayControl.Width = Convert.ToInt32((pnlPlaceArrayControl.Height / 10) * (1.2));
                                _Gap = (pnlPlaceArrayControl.Height - (((pnlPlaceArrayControl.Height / 10)) * (1.2) * (5))) / (5 - 1);
                            }
                            else
                            {
                                pnlPlaceArrayControl.Width = Convert.ToInt32((pnlPlaceArrayControl.Height / 10) * (1.5));
                                _Gap = (pnlPlaceArrayControl.Height - (((pnlPlaceArrayControl.Height / 10)) * (1.5) * (5))) / (5 - 1);
                            }
                            #endregion
                            break;
                        case 6:
                            #region For 6 Parts
                            if (IsGapGreaterThanSize)
                            {
                                pnlPlaceArrayControl.Width = Convert.ToInt32((pnlPlaceArrayControl.Height / 10) * (1));
                                _Gap = (pnlPlaceArrayControl.Height - (((pnlPlaceArrayControl.Height / 10)) * (6))) / (6 - 1);
                            }
                            else
                            {
                                pnlPlaceArrayControl.Width = Convert.ToInt32((pnlPlaceArrayControl.Height / 10) * (1.3));
                                _Gap = (pnlPlaceArrayControl.Height - (((pnlPlaceArrayControl.Height / 10)) * (1.3) * (6))) / (6 - 1);
                            }
                            #endregion
                            break;
                        case 7:
                            #region For 7 Parts
                            if (IsGapGreaterThanSize)
                            {
                                pnlPlaceArrayControl.Width = Convert.ToInt32((pnlPlaceArrayControl.Height / 10) * (0.85));
                                _Gap = (pnlPlaceArrayControl.Height - (((pnlPlaceArrayControl.Height / 10)) * (0.85) * (7))) / (7 - 1);
                            }
                            else
                            {
                                pnlPlaceArrayControl.Width = Convert.ToInt32((pnlPlaceArrayControl.Height / 10) * (1.1));
                                _Gap = (pnlPlaceArrayControl.Height - (((pnlPlaceArrayControl.Height / 10)) * (1.1) * (7))) / (7 - 1);
                            }
                            #endregion
                            break;
                        case 8:
                            #region For 8 Parts
                            if (IsGapGreaterThanSize)
                            {
                                pnlPlaceArrayControl.Width = Convert.ToInt32((pnlPlaceArrayControl.Height / 10) * (0.8));
                                _Gap = (pnlPlaceArrayControl.Height - (((pnlPlaceArrayControl.Height / 10)) * (0.8) * (8))) / (8 - 1);
                            }
                            else
                            {
                                pnlPlaceArrayControl.Width = (pnlPlaceArrayControl.Height / 10);
                                _Gap = (pnlPlaceArrayControl.Height - (((pnlPlaceArrayControl.Height / 10)) * (8))) / (8 - 1);
                            }
                            #endregion
                            break;
                        case 9:
                            #region For 9 Parts
                            if (IsGapGreaterThanSize)
                            {
                                pnlPlaceArrayControl.Width = Convert.ToInt32((pnlPlaceArrayControl.Height / 10) * (0.7));
                                _Gap = (pnlPlaceArrayControl.Height - (((pnlPlaceArrayControl.Height / 10)) * (0.7) * (9))) / (9 - 1);
                            }
                            else
                            {
                                pnlPlaceArrayControl.Width = Convert.ToInt32((pnlPlaceArrayControl.Height / 10) * (0.9));
                                _Gap = (pnlPlaceArrayControl.Height - (((pnlPlaceArrayControl.Height / 10)) * (0.9) * (9))) / (9 - 1);
                            }
                            #endregion
                            break;
                        case 10:
                            #region For 10 Parts
                            if (IsGapGreaterThanSize)
                            {
                                pnlPlaceArrayControl.Width = Convert.ToInt32((pnlPlaceArrayControl.Height / 10) * (0.45));
                                _Gap = (pnlPlaceArrayControl.Height - (((pnlPlaceArrayControl.Height / 10)) * (0.45) * (10))) / (10 - 1);
                            }
                            else
                            {
                                pnlPlaceArrayControl.Width = Convert.ToInt32((pnlPlaceArrayControl.Height / 10) * (0.8));
                                _Gap = (pnlPlaceArrayControl.Height - (((pnlPlaceArrayControl.Height / 10)) * (0.8) * (10))) / (10 - 1);
                            }
                            #endregion
                            break;
                    }
                    // Computed after the switch, so it is updated for any row count.
                    _ExtendedSize = pnlPlaceArrayControl.Width * Factor;
                }
                else/// 2. Height is calculated from the width for a single row
                {
                    switch (NumOfColumn)
                    {
                        case 2:
                            #region For 2 Parts
                            if (IsGapGreaterThanSize)
                            {
                                // Single-row mirror, where heights come from the width. Two
                                // columns with wide gaps and a 300 px width give a height of 30*3
                                // = 90 and a _Gap of 300 - 180 = 120.
                                pnlPlaceArrayControl.Height = ((pnlPlaceArrayControl.Width / 10)) * (3);
                                _Gap = pnlPlaceArrayControl.Width - (((pnlPlaceArrayControl.Width / 10)) * (6));
                            }
                            else
                            {
                                pnlPlaceArrayControl.Height = ((pnlPlaceArrayControl.Width / 10)) * (4);
                                _Gap = pnlPlaceArrayControl.Width - (((pnlPlaceArrayControl.Width / 10)) * (8));
                            }
                            #endregion
                            break;
                        case 3:
                            #region For 3 Parts
                            if (IsGapGreaterThanSize)
                            {
                                pnlPlaceArrayControl.Height = Convert.ToInt32(((pnlPlaceArrayControl.Width / 10)) * (1.9));
                                _Gap = (pnlPlaceArrayControl.Width - (((pnlPlaceArrayControl.Width / 10)) * (1.9) * (3))) / (3 - 1);
                            }
                            else
                            {
                                pnlPlaceArrayControl.Height = Convert.ToInt32(((pnlPlaceArrayControl.Width / 10)) * (2.5));
                                _Gap = (pnlPlaceArrayControl.Width - (((pnlPlaceArrayControl.Width / 10)) * (2.5) * (3))) / (3 - 1);
                            }
                            #endregion
                            break;
                        case 4:
                            #region For 4 Parts
                            if (IsGapGreaterThanSize)
                            {
                                pnlPlaceArrayControl.Height = Convert.ToInt32(((pnlPlaceArrayControl.Width / 10)) * (1.4));
                                _Gap = (pnlPlaceArrayControl.Width - (((pnlPlaceArrayControl.Width / 10)) * (1.4) * (4))) / (4 - 1);
                            }
                            else
                            {
                                pnlPlaceArrayControl.Height = Convert.ToInt32(((pnlPlaceArrayControl.Width / 10)) * (1.75));
                                _Gap = (pnlPlaceArrayControl.Width - (((pnlPlaceArrayControl.Width / 10)) * (1.75) * (4))) / (4 - 1);
                            }
                            #endregion
                            break;
                        case 5:
                            #region For 5 Parts
                            if (IsGapGreaterThanSize)
                            {
                                pnlPlaceArrayControl.Height = Convert.ToInt32(((pnlPlaceArrayControl.Width / 10)) * (1.1));
                                _Gap = (pnlPlaceArrayControl.Width - (((pnlPlaceArrayControl.Width / 10)) * (1.1) * (5))) / (5 - 1);
                            }
                            else
                            {
                                pnlPlaceArrayControl.Height = Convert.ToInt32(((pnlPlaceArrayControl.Width / 10)) * (1.4));
                                _Gap = (pnlPlaceArrayControl.Width - (((pnlPlaceArrayControl.Width / 10)) * (1.4) * (5))) / (5 - 1);
                            }
                            #endregion
                            break;
                        case 6:
                            #region For 6 Parts
                            if (IsGapGreaterThanSize)
                            {
                                pnlPlaceArrayControl.Height = ((pnlPlaceArrayControl.Width / 10));
                                _Gap = (pnlPlaceArrayControl.Width - (((pnlPlaceArrayControl.Width / 10)) * (6))) / (6 - 1);
                            }
                            else
                            {
                                pnlPlaceArrayControl.Height = Convert.ToInt32(((pnlPlaceArrayControl.Width / 10)) * (1.3));
                                _Gap = (pnlPlaceArrayControl.Width - (((pnlPlaceArrayControl.Width / 10)) * (1.3) * (6))) / (6 - 1);
                            }
                            #endregion
                            break;
                        case 7:
                            #region For 7 Parts
                            if (IsGapGreaterThanSize)
                            {
                                pnlPlaceArrayControl.Height = Convert.ToInt32(((pnlPlaceArrayControl.Width / 10)) * (0.85));
                                _Gap = (pnlPlaceArrayControl.Width - (((pnlPlaceArrayControl.Width / 10)) * (0.85) * (7))) / (7 - 1);
                            }
                            else
                            {
                                pnlPlaceArrayControl.Height = Convert.ToInt32(((pnlPlaceArrayControl.Width / 10)) * (1.1));
                                _Gap = (pnlPlaceArrayControl.Width - (((pnlPlaceArrayControl.Width / 10)) * (1.1) * (7))) / (7 - 1);
                            }
                            #endregion
                            break;
                        case 8:
                            #region For 8 Parts
                            if (IsGapGreaterThanSize)
                            {
                                pnlPlaceArrayControl.Height = Convert.ToInt32(((pnlPlaceArrayControl.Width / 10)) * (0.75));
                                _Gap = (pnlPlaceArrayControl.Width - (((pnlPlaceArrayControl.Width / 10)) * (0.75) * (8))) / (8 - 1);
                            }
                            else
                            {
                                pnlPlaceArrayControl.Height = Convert.ToInt32(((pnlPlaceArrayControl.Width / 10)) * (0.99));
                                _Gap = (pnlPlaceArrayControl.Width - (((pnlPlaceArrayControl.Width / 10)) * (0.99) * (8))) / (8 - 1);
                            }
                            #endregion
                            break;
                        case 9:
                            #region For 9 Parts
                            if (IsGapGreaterThanSize)
                            {
                                pnlPlaceArrayControl.Height = Convert.ToInt32(((pnlPlaceArrayControl.Width / 10)) * (0.65));
                                _Gap = (pnlPlaceArrayControl.Width - (((pnlPlaceArrayControl.Width / 10)) * (0.65) * (9))) / (9 - 1);
                            }
                            else
                            {
                                pnlPlaceArrayControl.Height = Convert.ToInt32(((pnlPlaceArrayControl.Width / 10)) * (0.9));
                                _Gap = (pnlPlaceArrayControl.Width - (((pnlPlaceArrayControl.Width / 10)) * (0.9) * (9))) / (9 - 1);
                            }
                            #endregion
                            break;
                        case 10:
                            #region For 10 Parts
                            if (IsGapGreaterThanSize)
                            {
                                pnlPlaceArrayControl.Height = Convert.ToInt32(((pnlPlaceArrayControl.Width / 10)) * (0.5));
                                _Gap = (pnlPlaceArrayControl.Width - (((pnlPlaceArrayControl.Width / 10)) * (0.5) * (10))) / (10 - 1);
                            }
                            else
                            {
                                pnlPlaceArrayControl.Height = Convert.ToInt32(((pnlPlaceArrayControl.Width / 10)) * (0.8));
                                _Gap = (pnlPlaceArrayControl.Width - (((pnlPlaceArrayControl.Width / 10)) * (0.8) * (10))) / (10 - 1);
                            }
                            #endregion
                            break;
                    }
                    // Here the extended size follows the derived height.
                    _ExtendedSize = pnlPlaceArrayControl.Height * Factor;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// This method will check only for Horizontal or vertical allignment
        /// </summary>
        private bool CheckForSingleRowMultiColumnOrSingleColumnMultiRow(int NumOfRow, int NumOfCol, double Factor)
        {
            // Returns true when it has sized the panel for a one-row or one-column tray, which
            // tells SetWidthAndHeightOfPlaceArray to stop. A 1×1 tray or a full grid returns false
            // and is left to the caller.
            bool bstatus = false;
            try
            {
                if (NumOfRow == 1 && NumOfCol > 1)
                {
                    // A single row spans six tenths of the control width. Its height then comes
                    // from the column count, using the wide-gap table when _GapX exceeds _Xsize.
                    pnlPlaceArrayControl.Width = this.Width / 10 * 6;
                    if (_GapX <= _Xsize)
                    {
                        GetWidthAndHeightOfPlaceControl(false, false, NumOfRow, NumOfCol, Factor);
                    }
                    else
                    {
                        GetWidthAndHeightOfPlaceControl(false, true, NumOfRow, NumOfCol, Factor);
                    }
                    bstatus = true;
                }
                else if (NumOfRow > 1 && NumOfCol == 1)
                {
                    // A single column spans six tenths of the control height. Its width comes from
                    // the row count, using the wide-gap table when _GapY exceeds _Ysize.
                    pnlPlaceArrayControl.Height = this.Height / 10 * 6;
                    if (_GapY <= _Ysize)
                    {
                        GetWidthAndHeightOfPlaceControl(true, false, NumOfRow, NumOfCol, Factor);
                    }
                    else
                    {
                        GetWidthAndHeightOfPlaceControl(true, true, NumOfRow, NumOfCol, Factor);
                    }
                    bstatus = true;
                }
                else
                    bstatus = false;
                return bstatus;
            }
            catch (Exception exc)
            {
                // On failure the message is shown and false is returned, so the caller goes on
                // with its shape-based sizing.
                MessageBox.Show(exc.Message);
                return false;
            }
        }

        /// <summary>
        /// Derives the other side of a part from one known side using the part's orientation. It is
        /// 25% smaller going from the long side to the short side, 25% larger the other way, and
        /// equal for square parts. For a known side of 40 and a part 10 wide and 20 tall, asking
        /// for X gives 40 - 10 = 30. The result is written to UnknownSize and also returned.
        /// </summary>
        private double CalculateSizeXOrYBaseOnOneKnowSize(double KnownSize, string ControlSize,
            double PartSizeX, double PartSizeY, bool IsGapBigger, ref double UnknownSize)
        {
            try
            {
                // Any ControlSize other than "X" or "Y" leaves UnknownSize as it was passed in and
                // returns it.
                switch (ControlSize)
                {
                    case "X":
                        if (PartSizeY > PartSizeX)
                        {
                            UnknownSize = KnownSize - ((KnownSize / 10) * 2.5);

                        }
                        else if (PartSizeY == PartSizeX)
                            UnknownSize = KnownSize;
                        else
                            UnknownSize = KnownSize + ((KnownSize / 10) * 2.5);
                        break;
                    case "Y":
                        if (PartSizeY > PartSizeX)
                        {
                            UnknownSize = KnownSize + ((KnownSize / 10) * 2.5);
                        }
                        else if (PartSizeY == PartSizeX)
                            UnknownSize = KnownSize;
                        else
                            UnknownSize = KnownSize - ((KnownSize / 10) * 2.5);
                        break;
                }
                return UnknownSize;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return -1;
            }
        }

        /// <summary>
        /// Below function will evalulate gap betwen part and on the basis of control size
        /// and number of row/column them individual
        /// </summary>
        private double ReCalculate_Gap_BaseOn_ControlSize_AndP_laceArraySize(double SizeY, int NumOfRowOrColumn, double ParentControlSize)
        {
            // Spreads the length not used by parts over count-1 gaps: a 300 px panel with 4 parts
            // of 60 gives (300 - 240)/3 = 20. The division is in double, so a count of 1 gives an
            // infinite or NaN result rather than an exception. Parts longer than the panel give a
            // negative gap.
            double dGap = 0.0;
            dGap = (double)ParentControlSize - (SizeY * NumOfRowOrColumn);
            return dGap / (NumOfRowOrColumn - 1);
        }

        #endregion

        /// <summary>
        /// Below method is created on the basis of inpput for creating place array control 
        /// dynamically based on the row and column value
        /// </summary>
        public void CreatePlaceArrayControl(double PartSizeX, double PartSizeY,
            double CenterToCenterX, double CenterToCenterY, double OffsetX, double OffsetY,
            int NumOfRow, int NumOfColumn, int NumOfPlaceArray)
        {
            // Public entry that rebuilds the tray from scratch. It removes the old labels and
            // buttons, records rows and columns, picks the panel size and centres it by offset. It
            // then fits and builds the buttons and adds the label beneath. It must run on the UI
            // thread, because the button builder does nothing otherwise, and any exception is
            // shown and swallowed.
            try
            {
                double xValue, yValue;
                bool IsYXSizeEqualSize, IsOnePartOnly;
                /// 1. Remove previuos label if any which might get displayed top of the array
                #region Remove old label control from place control if any
                for (int iIndex = 0; iIndex < this.Controls.Count; iIndex++)
                {
                    // Resetting the index after every pass makes the next check land on the second
                    // child again. With the panel first among this control's children, as the
                    // layout here keeps it, labels in later slots are removed one at a time until
                    // only the panel is left.
                    if (this.Controls[iIndex].GetType().Name.Equals("Label"))
                        this.Controls.RemoveAt(iIndex);
                    iIndex = 0;
                }
                #endregion
                /// 2. In case place array control is created in before hence remove all child controls
                #region Remove old child controls of place array control if any
                if (pnlPlaceArrayControl.Controls.Count > 0)
                    pnlPlaceArrayControl.Controls.Clear();
                #endregion
                /// 3. initializing local variables used in subsequent functions for calculation
                #region Initializing dynamic variables
                _Row = NumOfRow;
                _Column = NumOfColumn;
                _TotalArray = NumOfPlaceArray;
                // Overall tray extent in the input units: n parts plus n-1 clear gaps, which
                // equals pitch*(n-1) plus the part size. Four columns of 10 at a pitch of 15 give
                // 40 + 3*5 = 55.
                xValue = PartSizeX * NumOfColumn + (NumOfColumn - 1) * (CenterToCenterX - PartSizeX);
                yValue = PartSizeY * NumOfRow + (NumOfRow - 1) * (CenterToCenterY - PartSizeY);
                // A tray taller than it is wide fits rows first; equal extents count as wide.
                _IsPlaceArraySizeYLarger = yValue > xValue ? true : false;
                // Exact double comparison, so sizes that differ only by rounding count as not
                // square.
                IsYXSizeEqualSize = PartSizeY == PartSizeX ? true : false;
                IsOnePartOnly = (NumOfRow * NumOfColumn) == 1 ? true : false;
                #endregion
                /// 4. setting height and width of place array
                #region Set Width and Height of place control
                SetWidthAndHeightOfPlaceArray(NumOfPlaceArray, _IsPlaceArraySizeYLarger, IsYXSizeEqualSize,
                    IsOnePartOnly, NumOfRow, NumOfColumn);
                #endregion
                /// 5. settting left and top position of place array
                #region Set Left Top Position of place control
                SetLeftAndTopPositionOfPlaceControlArray(OffsetX, OffsetY);
                #endregion
                /// 6. adjusting parts size and gap according
                #region Adjusting part size and gap inside the array
                CreateControlsInsidePlaceControlArray(PartSizeX, PartSizeY
                    , CenterToCenterX, CenterToCenterY, OffsetX, OffsetY, NumOfRow, NumOfColumn);
                #endregion
                /// 7. Displaying label below place control array
                #region Displaying Row or Column count when Place Array like 2,3 etc. in uI under place control
                _lblPlaceArray = new Label();
                // Added after the panel, so the label-removal loop at the start of the next build
                // finds it and removes it.
                _lblPlaceArray.Name = "PlaceLabel";
                this.Controls.Add(_lblPlaceArray);
                _lblPlaceArray.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                _lblPlaceArray.ForeColor = System.Drawing.Color.Green;
                _lblPlaceArray.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                // Centred under the panel using the label's default width, and placed half its
                // height below the panel's bottom edge.
                _lblPlaceArray.Left = this.pnlPlaceArrayControl.Left +
                    (this.pnlPlaceArrayControl.Width / 2) - (_lblPlaceArray.Width / 2);
                _lblPlaceArray.Top = this.pnlPlaceArrayControl.Bottom + (_lblPlaceArray.Height / 2);
                // The label always shows 1.
                _lblPlaceArray.Text = (1).ToString();
                #endregion
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }
        #endregion


        #region Menu Events
        /// <summary>
        /// Turns every done position back to selected: white, Tag "1" and no text. The status goes
        /// out through _delUpdatePartStatus, not the click callback, and only if a handler is
        /// assigned.
        /// </summary>
        public void ReselectAllWeldedPart(object sender, EventArgs e)
        {
            for (int iIndex = 0; iIndex < pnlPlaceArrayControl.Controls.Count; iIndex++)
            {
                if (((Button)pnlPlaceArrayControl.Controls[iIndex]).Tag.Equals(PARTDONE.ToString()))
                {
                    ((Button)pnlPlaceArrayControl.Controls[iIndex]).Tag = 1.ToString();
                    ((Button)pnlPlaceArrayControl.Controls[iIndex]).BackColor = Color.White;
                    ((Button)pnlPlaceArrayControl.Controls[iIndex]).Text = string.Empty;
                    if (_delUpdatePartStatus != null)
                        _delUpdatePartStatus((int)iIndex,PARTSELECTED);
                }
            }
        }
        /// <summary>
        /// Works like ReselectAllWeldedPart, for positions tagged PARTERROR.
        /// </summary>
        public void ReselectAllErrorPart(object sender, EventArgs e)
        {
            for (int iIndex = 0; iIndex < pnlPlaceArrayControl.Controls.Count; iIndex++)
            {
                if (((Button)pnlPlaceArrayControl.Controls[iIndex]).Tag.Equals(PARTERROR.ToString()))
                {
                    ((Button)pnlPlaceArrayControl.Controls[iIndex]).Tag = 1.ToString();
                    ((Button)pnlPlaceArrayControl.Controls[iIndex]).BackColor = Color.White;
                    ((Button)pnlPlaceArrayControl.Controls[iIndex]).Text = string.Empty;
                    if (_delUpdatePartStatus != null)
                        _delUpdatePartStatus((int)iIndex,PARTSELECTED);
                }
            }
        }
        /// <summary>
        /// Selects only positions whose Tag is "0"; selected, done, error and locked positions are
        /// left as they are. Unlike a left click on the empty panel area, it neither flips the
        /// panel Tag nor raises _delResetAllFlag.
        /// </summary>
        public void SelectAllPart(object sender, EventArgs e)
        {
            for (int iIndex = 0; iIndex < pnlPlaceArrayControl.Controls.Count; iIndex++)
            {
                if (((Button)pnlPlaceArrayControl.Controls[iIndex]).Tag.ToString().Equals("0"))
                {
                    ((Button)pnlPlaceArrayControl.Controls[iIndex]).BackColor = Color.White;
                    ((Button)pnlPlaceArrayControl.Controls[iIndex]).Tag = 1.ToString();
                    ((Button)pnlPlaceArrayControl.Controls[iIndex]).Text = string.Empty; 
                    _callBackClickEvent.SetPartStatus(iIndex, PARTSELECTED);
                }
            }
        }
        /// <summary>
        /// Clears every unlocked position to black and "0", done and error ones included, and
        /// reports NOTSELECTED for each. Locked positions stay gray.
        /// </summary>
        public void ClearAllPart(object sender, EventArgs e)
        {
            for (int iIndex = 0; iIndex < pnlPlaceArrayControl.Controls.Count; iIndex++)
            {
                if (!((Button)pnlPlaceArrayControl.Controls[iIndex]).Tag.Equals(POSLOCK.ToString()))
                {
                    ((Button)pnlPlaceArrayControl.Controls[iIndex]).BackColor = Color.Black;
                    ((Button)pnlPlaceArrayControl.Controls[iIndex]).Tag = 0.ToString();
                    ((Button)pnlPlaceArrayControl.Controls[iIndex]).Text = string.Empty;
                    _callBackClickEvent.SetPartStatus(iIndex, NOTSELECTED);
                }
            }
        }
        /// <summary>
        /// Toggles the lock on one position, given by its one-based index as produced by the
        /// button-name decoding. sender and e are not read, so callers pass null. Locking sets gray
        /// and POSLOCK, and unlocking sets black and NOTSELECTED; neither change is reported
        /// through SetPartStatus.
        /// </summary>
        public void DisableEnablePosition(object sender, EventArgs e, int index)
        {
            if (((Button)pnlPlaceArrayControl.Controls[index - 1]).Tag.Equals(POSLOCK.ToString()))
            {
                pnlPlaceArrayControl.Controls[index - 1].Tag = 0.ToString();
                SetPartColor(index - 1, Color.Black, NOTSELECTED);
            }
            else
            {
                pnlPlaceArrayControl.Controls[index - 1].Tag = POSLOCK.ToString();
                SetPartColor(index - 1, Color.Gray, POSLOCK);
            }

            // The lock set is saved only if LockPos.dat already exists in the Data folder under
            // the application start-up path. The file is deleted and rewritten with one line per
            // position, "512" for locked and "0" otherwise, and then CreateVisZipFile is called.
            // Without the file, nothing is written and the callback is not called.
            FileInfo fileInfo = new FileInfo(Application.StartupPath + "\\Data\\LockPos.dat");
            if (fileInfo.Exists)
            {
                fileInfo.Delete();
                StreamWriter swrite = new StreamWriter(Application.StartupPath + "\\Data\\LockPos.dat");
                // Writes _Row*_Column lines, so the line order matches the row-major panel index.
                for (int indx = 0; indx < (_Row * _Column); indx++)
                {
                    if (((Button)pnlPlaceArrayControl.Controls[indx]).Tag.Equals(POSLOCK.ToString()))
                        swrite.Write(POSLOCK + "\r\n");
                    else
                        swrite.Write(0 + "\r\n");
                }
                // Close flushes the buffered text to the file before CreateVisZipFile runs.
                swrite.Close();
                swrite = null;
                _callBackClickEvent.CreateVisZipFile();
            }
        }
        /// <summary>
        /// Unlocks and clears every position, done and error ones included, and reports status 0
        /// for each.
        /// </summary>
        public void EnableAllPositions(object sender, EventArgs e)
        {
            for (int iIndex = 0; iIndex < (_Row * _Column); iIndex++)
            {
                ((Button)pnlPlaceArrayControl.Controls[iIndex]).BackColor = Color.Black;
                ((Button)pnlPlaceArrayControl.Controls[iIndex]).Tag = 0.ToString();
                ((Button)pnlPlaceArrayControl.Controls[iIndex]).Text = string.Empty;
                _callBackClickEvent.SetPartStatus(iIndex, 0);
            }

            // Every Tag has just been reset to "0", so the rewritten file, if it exists, holds 0
            // on every line.
            FileInfo fileInfo = new FileInfo(Application.StartupPath + "\\Data\\LockPos.dat");
            if (fileInfo.Exists)
            {
                fileInfo.Delete();
                StreamWriter swrite = new StreamWriter(Application.StartupPath + "\\Data\\LockPos.dat");
                for (int iIndex = 0; iIndex < (_Row * _Column); iIndex++)
                {
                    if (((Button)pnlPlaceArrayControl.Controls[iIndex]).Tag.Equals(POSLOCK.ToString()))
                        swrite.Write(POSLOCK + "\r\n");
                    else
                        swrite.Write(0 + "\r\n");
                }
                swrite.Close();
                swrite = null;
                _callBackClickEvent.CreateVisZipFile();
            }
        }
        #endregion

        /// <summary>
        /// Marks one position, by zero-based panel index, as done in the caller's colour; nothing
        /// is reported through the callback.
        /// </summary>
        public void SetPartDone(int index, Color color)
        {
            pnlPlaceArrayControl.Controls[index].Tag = PARTDONE.ToString();
            SetPartColor(index, color, PARTDONE);
        }

        /// <summary>
        /// Works like SetPartDone, with PARTERROR as the status.
        /// </summary>
        public void SetPartError(int index, Color color)
        {
            pnlPlaceArrayControl.Controls[index].Tag = PARTERROR.ToString();
            SetPartColor(index, color, PARTERROR);
        }

        /// <summary>
        /// Sets a position's colour and, when TagValue is 0 or more, its Tag as a decimal string; a
        /// negative TagValue recolours it without changing its status. Errors such as an index past
        /// the panel's buttons go to debug output, which is written only in debug builds, and are
        /// swallowed.
        /// </summary>
        public void SetPartColor(int index, Color color, int TagValue)
        {
            try
            {
                ((Button)pnlPlaceArrayControl.Controls[index]).BackColor = color;
                if (TagValue > -1)
                    ((Button)pnlPlaceArrayControl.Controls[index]).Tag = TagValue.ToString();
            }
            catch (Exception exc)
            {
                Debug.WriteLine(exc.Message);
            }

        }
        /// <summary>
        /// Sets the caption of one position, and an empty string clears it. A null string fails at
        /// the Length check; the catch swallows the exception and the text stays unchanged.
        /// </summary>
        public void SetPartText(int index, string sText)
        {
            try
            {
                if (sText.Length > 0)
                {
                    ((Button)pnlPlaceArrayControl.Controls[index]).Text = sText;
                }
                else
                {
                    ((Button)pnlPlaceArrayControl.Controls[index]).Text = "";
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLine(exc.Message);
            }

        }
        /// <summary>
        /// Must be called before any click or menu command that reports status, since those call
        /// the callback without checking for null.
        /// </summary>
        public void SetInterfaceobject(ICallbackClickEvent parent)
        {
            _callBackClickEvent = parent;
        }

    }
}
