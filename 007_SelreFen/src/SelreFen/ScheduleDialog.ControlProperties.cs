/*
 * Holds part of a schedule dialog form. A right mouse press on a tree view reuses the New button
 * handler while a flag is raised. Two numeric boxes are clamped to their limits when focus leaves
 * them. Two pairs of array center boxes are zeroed and locked when their size boxes both read
 * exactly 1. The rest exposes two mode strings and the form's controls through public read-only
 * properties.
 */
using System;
using System.Windows.Forms;
using CalraBex;

namespace SelreFen
{
	
	public partial class ScheduleDialog : System.Windows.Forms.Form, IScheduleUtility, ValleVo.IScheduleControl
	{
		/// <summary>
		/// Only the right button acts; left and middle presses fall through with no effect.
		/// </summary>
		private void treeView1_MouseDown(object sender,
			System.Windows.Forms.MouseEventArgs e)
		{
			if((e.Button == MouseButtons.Right) )
			{
				// The flag is true only while btnNew_Click runs, so that handler, or code it
				// calls, can tell this path from a real button press. Clearing it afterwards keeps
				// later ordinary clicks from seeing it.
				_fRightMouseClick=true;

				// The tree view and its MouseEventArgs are passed on as sender and args, so
				// btnNew_Click gets them instead of a button and plain EventArgs.
				btnNew_Click(sender,e);

				_fRightMouseClick=false; 
			}
		}

		/// <summary>
		/// Clamps the value into Minimum..Maximum when focus leaves. For example, with Maximum 10 a
		/// value of 12 becomes 10, and with Minimum 0 a value of -3 becomes 0.
		/// </summary>
		private void nudOverTravelY_Leave(object sender, System.EventArgs e)
		{

			if(this.nudOverTravelY.Value>this.nudOverTravelY.Maximum)
				this.nudOverTravelY.Value=this.nudOverTravelY.Maximum;
			else if(this.nudOverTravelY.Value<this.nudOverTravelY.Minimum)
				this.nudOverTravelY.Value=this.nudOverTravelY.Minimum;

		}

		/// <summary>
		/// Same clamp as the Y box, applied to the X over-travel control.
		/// </summary>
		private void nudOverTravelX_Leave(object sender, System.EventArgs e)
		{

			if(this.nudOverTravelX.Value>this.nudOverTravelX.Maximum)
				this.nudOverTravelX.Value=this.nudOverTravelX.Maximum;
			else if(this.nudOverTravelX.Value<this.nudOverTravelX.Minimum)
				this.nudOverTravelX.Value=this.nudOverTravelX.Minimum;
		}

		/// <summary>
		/// Nothing changes unless both pick size boxes have text, so the center boxes keep their
		/// last enabled state while either is empty. For example, X "1" with Y "3" enables the
		/// centers, and X "1" with Y "1" zeroes and disables them.
		/// </summary>
		private void txtArraySizeXPick_Leave(object sender, System.EventArgs e)
		{
			if(this.txtArraySizeXPick.Text.Length>0)
			{
				if(this.txtArraySizeYPick.Text.Length>0)
				{
					// Text that is not a number, such as "1x", does not count as 1 and takes the
					// else branch. Only an exact 1 by 1 array counts as a single part; "1.0"
					// parses to 1 and also matches.
					if(IsSizeOne(txtArraySizeYPick.Text) && IsSizeOne(txtArraySizeXPick.Text))
					{
						// Center is forced to 0,0 because a single part has no array center to
						// set.
						this.txtCenterXPick.Text="0";
						this.txtCenterYPick.Text="0";
						this.txtCenterXPick.Enabled=false;
						this.txtCenterYPick.Enabled=false;
						// Focus jumps past the now disabled center boxes to the next editable
						// field.
						this.txtOffsetXPick.Focus();
					}
					else
					{
						// Re-enabling leaves whatever center text is present. After a switch away
						// from 1 by 1 the boxes still show the zeros written earlier.
						this.txtCenterXPick.Enabled=true;
						this.txtCenterYPick.Enabled=true;
					}
				}
			}
		}

		/// <summary>
		/// Mirrors the X handler, so the outcome is the same whichever size box the user leaves
		/// last.
		/// </summary>
		private void txtArraySizeYPick_Leave(object sender, System.EventArgs e)
		{
			if(this.txtArraySizeYPick.Text.Length>0)
			{
				if(this.txtArraySizeXPick.Text.Length>0)
				{
					if(IsSizeOne(txtArraySizeYPick.Text) && IsSizeOne(txtArraySizeXPick.Text))
					{
						this.txtCenterXPick.Text="0";
						this.txtCenterYPick.Text="0";
						this.txtCenterXPick.Enabled=false;
						this.txtCenterYPick.Enabled=false;
						this.txtOffsetXPick.Focus();
					}
					else
					{
						this.txtCenterXPick.Enabled=true;
						this.txtCenterYPick.Enabled=true;
					}
				}
			}

		}

		/// <summary>
		/// Runs the same rule on the other size pair, txtArraySizeX and txtArraySizeY, which drive
		/// txtCenterArrayX and txtCenterArrayY.
		/// </summary>
		private void txtArraySizeX_Leave(object sender, System.EventArgs e)
		{
			if(this.txtArraySizeX.Text.Length>0)
			{
				if(this.txtArraySizeY.Text.Length>0)
				{
					// The same 1 by 1 test as for pick arrays, with non-numeric text treated the
					// same way.
					if(IsSizeOne(txtArraySizeY.Text) && IsSizeOne(txtArraySizeX.Text))
					{
						this.txtCenterArrayX.Text="0";
						this.txtCenterArrayY.Text="0";
						this.txtCenterArrayX.Enabled=false;
						this.txtCenterArrayY.Enabled=false;
						// Focus moves to the lid size field, past the locked center boxes.
						this.txtLidSizeX.Focus();
					}
					else
					{
						this.txtCenterArrayX.Enabled=true;
						this.txtCenterArrayY.Enabled=true;
					}
				}
			}

		}

		/// <summary>
		/// Mirrors txtArraySizeX_Leave so either size box can trigger the check.
		/// </summary>
		private void txtArraySizeY_Leave(object sender, System.EventArgs e)
		{
			if(this.txtArraySizeY.Text.Length>0)
			{
				if(this.txtArraySizeX.Text.Length>0)
				{
					if(IsSizeOne(txtArraySizeY.Text) && IsSizeOne(txtArraySizeX.Text))
					{
						this.txtCenterArrayX.Text="0";
						this.txtCenterArrayY.Text="0";
						this.txtCenterArrayX.Enabled=false;
						this.txtCenterArrayY.Enabled=false;
						this.txtLidSizeX.Focus();
					}
					else
					{
						this.txtCenterArrayX.Enabled=true;
						this.txtCenterArrayY.Enabled=true;
					}
				}
			}

		}




		/// <summary>
		/// Double.TryParse with no culture argument uses the current culture, so surrounding spaces
		/// are accepted, and in a culture with a comma decimal separator "1,0" also counts. Null or
		/// unparsable text gives false rather than an exception. The comparison is exact, so
		/// "0.9999" fails.
		/// </summary>
		private static bool IsSizeOne(string sText)
		{
			double dValue;
			return System.Double.TryParse(sText, out dValue) && dValue==1;
		}

		/// <summary>
		/// Plain wrapper over sCurrentMode with no checks. Any string, including null, is stored as
		/// given.
		/// </summary>
		public string CurrentMode
		{    get	{        return sCurrentMode;    }
			 set{        sCurrentMode=value;}
		}

		/// <summary>
		/// Plain wrapper over sPreviousMode. Nothing here copies CurrentMode into it; callers must
		/// set it themselves.
		/// </summary>
		public string PreviousMode
		{    get	{        return sPreviousMode;    }
			 set{        sPreviousMode=value;}
		}

		/// <summary>
		/// Each accessor from here on returns the live control, so callers that change Text, Value
		/// or Enabled change the form itself.
		/// </summary>
		public Label LabelScheduleName
		{
			get {        return lblScheduleName;    }
		}

		public RadioButton RbnTackOnlyWeldElect
		{
			get{        return rbnTackOnlyWeldElect;    }
		}

		public RadioButton RbnTackOnlyTackElect
		{
			get{        return rbnTackOnlyTackElect;    }
		}

		public RadioButton RbnWeldOnly
		{
			get{        return rbnWeldOnly;    }
		}

		public RadioButton RbnTackAndWeld
		{
			get{        return rbnTackAndWeld;    }
		}

		public RadioButton RbnLiftArm
		{
			get{        return rbnLiftArm;    }
		}

		public RadioButton RbnTackWeldLiftArm
		{
			get{        return rbnTackWeldLiftArm;    }
		}

		public RadioButton RbnFront
		{
			get{        return rbnFront;    }
		}

		public RadioButton RbnRear
		{
			get{        return rbnRear;    }
		}

		public RadioButton RbnShortest
		{
			get{        return rbnShortest;    }
		}

		/// <summary>
		/// Read-only access to ckbEnable. Callers change its state through the returned control,
		/// not the property.
		/// </summary>
		public CheckBox CkbEnable
		{
			get
			{
				return ckbEnable;
			}
		}
		public CheckBox CkbPowerEnabled
		{
			get
			{
				return ckbPowerEnabled;
			}
		}

		public CheckBox ChkbNoPickAndPlace
		{
			get{        return chkbNoPickAndPlace;    }
		}

		public CheckBox ChkbNoVision
		{
			get{        return chkbNoVision;    }
		}

		public CheckBox ChkbNoWeld
		{
			get{        return chkbNoWeld;    }
		}

		public CheckBox ChkbLidMagazin
		{
			get{        return chkbLidMagazin;    }
		}

		public CheckBox ChkbNoThetaRotation
		{
			get{        return chkbNoThetaRotation;    }
		}

		public CheckBox ChkbTackRollback
		{
			get{        return chkbTackRollback;    }
		}

		public CheckBox Chkb4PassWeld
		{
			get{        return chkb4PassWeld;    }
		}
		public CheckBox ChkFixedPick
		{
			get{        return chkFixedPick;    }
		}

		public CheckBox ChkFirstPassPause
		{
			get{        return chkFirstPassPause;    }
		}

		public CheckBox ChkWeldArmCycle
		{
			get{        return chkWeldArmCycle;    }
		}
		public NumericUpDown NudNoCycleIncrement
		{
			get{        return nudNoCycleIncrement;    }
		}
		public Label LblNoCycle
		{
			get{        return lblNoCycle;    }
		}
		public NumericUpDown NudTrackSpecsMin
		{
			get{        return nudTrackSpecsMin;    }
		}

		public NumericUpDown NudTrackSpecsMax
		{
			get{        return nudTrackSpecsMax;    }
		}

		public NumericUpDown NudTrackSpecsIncrement
		{
			get{        return nudTrackSpecsIncrement;    }
		}

		public TextBox TxtLeftArmOffset
		{
			get{        return txtLeftArmOffset;    }
		}

		public TextBox TxtRightArmOffset
		{
			get{        return txtRightArmOffset;    }
		}

		/// <summary>
		/// The size boxes exposed here feed the Leave handlers above. Setting their Text in code
		/// raises no Leave event, so the center boxes are not updated by that alone.
		/// </summary>
		public TextBox TxtArraySizeX
		{
			get	{        return txtArraySizeX;    }
		}

		public TextBox TxtArraySizeY
		{
			get	{        return txtArraySizeY;    }
		}

		/// <summary>
		/// Enabled and Text of this box are overwritten by the size Leave handlers. A value set
		/// through this property can be reset to "0" once focus leaves a size box.
		/// </summary>
		public TextBox TxtCenterArrayX
		{
			get	{        return txtCenterArrayX;    }
		}

		public TextBox TxtCenterArrayY
		{
			get	{        return txtCenterArrayY;    }
		}

		public TextBox TxtLidSizeX
		{
			get	{        return txtLidSizeX;    }
		}

		public TextBox TxtLidSizeY
		{
			get	{        return txtLidSizeY;    }
		}

		public TextBox TxtArrayOffsetX
		{
			get	{        return txtArrayOffsetX;    }
		}

		public TextBox TxtArrayOffsetY
		{
			get	{        return txtArrayOffsetY;    }
		}

		public TextBox TxtPickArrayName
		{
			get	{        return txtPickArrayName;    }
		}

		public TextBox TxtPlaceArrayName
		{
			get	{        return txtPlaceArrayName;    }
		}

		public Button BtnAddPickArray
		{
			get{        return btnAddPickArray;    }
		}

		/// <summary>
		/// Like TxtCenterArrayX, the pick center boxes are zeroed and disabled by the pick size
		/// handlers whenever both pick sizes are 1.
		/// </summary>
		public TextBox TxtCenterXPick
		{
			get{        return txtCenterXPick;    }
		}

		public TextBox TxtCenterYPick
		{
			get{        return txtCenterYPick;    }
		}

		public TextBox TxtOffsetXPick
		{
			get{        return txtOffsetXPick;    }
		}

		public TextBox TxtOffsetYPick
		{
			get{        return txtOffsetYPick;    }
		}

		public TextBox TxtArraySizeXPick
		{
			get	{        return txtArraySizeXPick;    }
		}

		public TextBox TxtArraySizeYPick
		{
			get	{        return txtArraySizeYPick;    }
		}

		public Button BtnEditPickArray
		{
			get	{        return btnEditPickArray;    }
		}

		public Button BtnDeletePickArray
		{
			get	{        return btnDeletePickArray;    }
		}

		public Button BtnAddPlaceArray
		{
			get	{        return btnAddPlaceArray;    }
		}

		public Button BtnEditPlaceArray
		{
			get	{        return btnEditPlaceArray;    }
		}

		public Button BtnDeletePlaceArray
		{
			get	{        return btnDeletePlaceArray;    }
		}

		public Button BtnViewPlaceArray
		{
			get	{        return btnViewPlaceArray;    }
		}

		public Button BtnViewPickArray
		{
			get{        return btnViewPickArray;    }
		}

		public ComboBox CobAxis
		{
			get{        return cobAxis;    }
		}

		public ComboBox CobPickArray
		{
			get	{        return cobPickArray;    }
		}

		public TreeView TVPlaceArray
		{
			get	{        return tvPlaceArray;    }
		}

		public TreeView TVPickArray
		{
			get	{        return tvPickArray;    }
		}

		public TreeView TVScheduleList
		{
			get	{        return tvScheduleList;    }
		}

		public Button BtnAdd
		{
			get	{        return btnAdd;    }
		}

		public Button BtnEdit
		{
			get	{        return btnEdit;    }
		}

		public Button BtnDelete
		{
			get	{        return btnDelete;    }
		}

		public Button BtnSelect
		{
			get	{        return btnSelect;    }
		}

		public Button BtnSaveAs
		{
			get	{        return btnSaveAs;    }
		}

		public Button BtnClose
		{
			get	{        return btnClose;    }
		}

		public Label Label11
		{
			get	{        return label11;    }
		}

		public Label Label13
		{
			get	{        return label13;    }
		}

		public Label Label15
		{
			get	{        return label15;    }
		}

		/// <summary>
		/// Returns the combo box field cmbParialWeldPercentX.
		/// </summary>
		public ComboBox CmbPartialWeldPercentX
		{
			get	{        return cmbParialWeldPercentX;    }
		}

		public NumericUpDown NudDensityY1
		{
			get	{        return nudDensityY1;    }
		}

		public NumericUpDown NudDensityY2
		{
			get	{        return nudDensityY2;    }
		}

		public NumericUpDown NudSpotSpacingY
		{
			get	{        return nudSpotSpacingY;    }
		}

		public NumericUpDown NudWeldSpeedY
		{
			get	{        return nudWeldSpeedY;    }
		}

		/// <summary>
		/// This is the same control that nudOverTravelY_Leave clamps on focus loss.
		/// </summary>
		public NumericUpDown NudOverTravelY
		{
			get	{        return nudOverTravelY;    }
		}

		public ComboBox CmbPartialWeldPercentY
		{
			get	{        return cmbParialWeldPercentY;    }
		}

		public NumericUpDown NudDensityX1
		{
			get	{        return nudDensityX1;    }
		}

		public NumericUpDown NudDensityX2
		{
			get	{        return nudDensityX2;    }
		}

		public NumericUpDown NudSpotSpacingX
		{
			get{        return nudSpotSpacingX;    }
		}

		public NumericUpDown NudWeldSpeedX
		{
			get	{        return nudWeldSpeedX;    }
		}

		public NumericUpDown NudOverTravelX
		{
			get	{        return nudOverTravelX;    }
		}
		/// <summary>
		/// The property name differs from its field: InitVariable returns the label lblVarUpdate.
		/// </summary>
		public System.Windows.Forms.Label InitVariable
		{
			get	{        return lblVarUpdate;    }
		}

		/// <summary>
		/// The pulse accessors come in X, Y and T groups for pulse 1 and pulse 2, covering up
		/// slope, down slope, time and feedback. Each returns its own numeric control.
		/// </summary>
		public NumericUpDown IPulse1UpSlopeX
		{
			get	{        return nudPulse1UpSlopeX;    }
		}

		public NumericUpDown IPulse1UpSlopeY
		{
			get	{        return nudPulse1UpSlopeY;    }
		}

		public NumericUpDown IPulse1UpSlopeT
		{
			get	{        return nudPulse1UpSlopeT;    }
		}

		public NumericUpDown IPulse2UpSlopeX
		{
			get	{        return nudPulse2UpSlopeX;    }
		}

		public NumericUpDown IPulse2UpSlopeY
		{
			get	{        return nudPulse2UpSlopeY;    }
		}
		public NumericUpDown IPulse2UpSlopeT
		{
			get	{        return nudPulse2UpSlopeT;    }
		}

		public NumericUpDown IPulse1DownSlopeX
		{
			get	{        return nudPulse1DownSlopeX;    }
		}

		public NumericUpDown IPulse1DownSlopeY
		{
			get	{        return nudPulse1DownSlopeY;   }
		}

		public NumericUpDown IPulse1DownSlopeT
		{
			get	{        return nudPulse1DownSlopeT;    }
		}

		public NumericUpDown IPulse2DownSlopeX
		{
			get	{        return nudPulse2DownSlopeX;    }
		}

		public NumericUpDown IPulse2DownSlopeY
		{
			get	{        return nudPulse2DownSlopeY;    }
		}

		public NumericUpDown IPulse2DownSlopeT
		{
			get 	{        return nudPulse2DownSlopeT;    }
		}

		public NumericUpDown IPulse1TimeX
		{
			get{        return nudPulse1TimeX;    }
		}

		public NumericUpDown IPulse1TimeY
		{
			get	{        return nudPulse1TimeY;    }
		}

		public NumericUpDown IPulse1TimeT
		{
			get{        return nudPulse1TimeT;    }
		}

		public NumericUpDown IPulse2TimeX
		{
			get{        return nudPulse2TimeX;    }
		}

		public NumericUpDown IPulse2TimeY
		{
			get	{        return nudPulse2TimeY;    }
		}
		public NumericUpDown IPulse2TimeT
		{
			get	{        return nudPulse2TimeT;    }
		}

		public NumericUpDown IPulse1FeedbackX
		{
			get	{        return nudPulse1FeedbackX;    }
		}

		public NumericUpDown IPulse1FeedbackY
		{
			get	{        return nudPulse1FeedbackY;    }
		}

		public NumericUpDown IPulse1FeedbackT
		{
			get	{        return nudPulse1FeedbackT;    }
		}

		public NumericUpDown IPulse2FeedbackX
		{
			get	{        return nudPulse2FeedbackX;    }
		}

		public NumericUpDown IPulse2FeedbackY
		{
			get	{        return nudPulse2FeedbackY;    }
		}

		public NumericUpDown IPulse2FeedbackT
		{
			get	{        return nudPulse2FeedbackT;    }
		}

		/// <summary>
		/// ISpotSpacingX and NudSpotSpacingX return the same control, so a change made through
		/// either name shows in both.
		/// </summary>
		public NumericUpDown ISpotSpacingX
		{
			get	{        return nudSpotSpacingX;    }
		}

		public NumericUpDown ISpotSpacingY
		{
			get	{        return nudSpotSpacingY;    }
		}

		/// <summary>
		/// IWeldSpeedX and IWeldSpeedY return the same controls as NudWeldSpeedX and NudWeldSpeedY;
		/// the names are two ways to reach one pair of controls.
		/// </summary>
		public NumericUpDown IWeldSpeedX
		{
			get	{        return nudWeldSpeedX;    }
		}

		public NumericUpDown IWeldSpeedY
		{
			get	{        return nudWeldSpeedY;    }
		}
	}
}
