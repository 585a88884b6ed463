/*
 * The constructor copies the lid adjustment and lid options from WindowUtility into controls that
 * InitializeComponent builds through the base class's AddSetting. ApplySettings then writes the
 * control values back in two groups, each followed by its save call. Values are held as decimal in
 * the controls and as double or int on WindowUtility.
 */
using System;
using System.Windows.Forms;

namespace SelreFen
{
    /// <summary>
    /// Lid adjustment, opened by the remove boat button when there is no Auer boat loader: the
    /// current schedule's lid adjustment (X, Y, R) and lid options as WindowUtility holds them
    /// (GetLidOptions). OK hands them back and stores them with the schedule (SaveLidAdjustment,
    /// SaveLidOptions).
    /// </summary>
    public class LidAdjustment : SettingsDialog
    {
        private System.Windows.Forms.NumericUpDown nudLidAdjX;
        private System.Windows.Forms.NumericUpDown nudLidAdjY;
        private System.Windows.Forms.NumericUpDown nudLidAdjR;
        private System.Windows.Forms.CheckBox chkFixedLidPick;
        private System.Windows.Forms.NumericUpDown nudLidPickOffX;
        private System.Windows.Forms.NumericUpDown nudLidPickOffY;
        private System.Windows.Forms.NumericUpDown nudLidPickOffR;
        private System.Windows.Forms.CheckBox chkRenest;
        private System.Windows.Forms.NumericUpDown nudRenestOffX;
        private System.Windows.Forms.NumericUpDown nudRenestOffY;
        private System.Windows.Forms.NumericUpDown nudPickDelay;

        public LidAdjustment(WindowUtility utility) : base(utility)
        {
            // This must run first, because the control fields stay null until AddSetting creates
            // them here.
            InitializeComponent();
            nudLidAdjX.Value = (decimal)_utility.LidAdjX;
            nudLidAdjY.Value = (decimal)_utility.LidAdjY;
            nudLidAdjR.Value = (decimal)_utility.ThetaOffset;
            chkFixedLidPick.Checked = _utility.FixedLidPick;
            nudLidPickOffX.Value = (decimal)_utility.LidPickOffX;
            nudLidPickOffY.Value = (decimal)_utility.LidPickOffY;
            nudLidPickOffR.Value = (decimal)_utility.LidPickOffR;
            chkRenest.Checked = _utility.Renest;
            nudRenestOffX.Value = (decimal)_utility.RenestOffX;
            nudRenestOffY.Value = (decimal)_utility.RenestOffY;
            // The limits of 0 to 100000 are set in InitializeComponent, so a PickDelay outside
            // that range makes the Value setter throw ArgumentOutOfRangeException.
            nudPickDelay.Value = _utility.PickDelay;
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.nudLidAdjX = (System.Windows.Forms.NumericUpDown)this.AddSetting(new System.Windows.Forms.NumericUpDown(), "nudLidAdjX", null, "Lid adjustment X (inch)");
            this.nudLidAdjY = (System.Windows.Forms.NumericUpDown)this.AddSetting(new System.Windows.Forms.NumericUpDown(), "nudLidAdjY", null, "Lid adjustment Y (inch)");
            this.nudLidAdjR = (System.Windows.Forms.NumericUpDown)this.AddSetting(new System.Windows.Forms.NumericUpDown(), "nudLidAdjR", null, "Lid adjustment R (degree)");
            this.chkFixedLidPick = (System.Windows.Forms.CheckBox)this.AddSetting(new System.Windows.Forms.CheckBox(), "chkFixedLidPick", null, "Fixed lid pick");
            this.nudLidPickOffX = (System.Windows.Forms.NumericUpDown)this.AddSetting(new System.Windows.Forms.NumericUpDown(), "nudLidPickOffX", null, "Lid pick offset X (inch)");
            this.nudLidPickOffY = (System.Windows.Forms.NumericUpDown)this.AddSetting(new System.Windows.Forms.NumericUpDown(), "nudLidPickOffY", null, "Lid pick offset Y (inch)");
            this.nudLidPickOffR = (System.Windows.Forms.NumericUpDown)this.AddSetting(new System.Windows.Forms.NumericUpDown(), "nudLidPickOffR", null, "Lid pick offset R (degree)");
            this.chkRenest = (System.Windows.Forms.CheckBox)this.AddSetting(new System.Windows.Forms.CheckBox(), "chkRenest", null, "Renest");
            this.nudRenestOffX = (System.Windows.Forms.NumericUpDown)this.AddSetting(new System.Windows.Forms.NumericUpDown(), "nudRenestOffX", null, "Renest offset X (inch)");
            this.nudRenestOffY = (System.Windows.Forms.NumericUpDown)this.AddSetting(new System.Windows.Forms.NumericUpDown(), "nudRenestOffY", null, "Renest offset Y (inch)");
            this.nudPickDelay = (System.Windows.Forms.NumericUpDown)this.AddSetting(new System.Windows.Forms.NumericUpDown(), "nudPickDelay", null, "Pick delay");
            this.nudPickDelay.DecimalPlaces = 0;
            this.nudPickDelay.Increment = 1;
            this.nudPickDelay.Minimum = 0;
            this.nudPickDelay.Maximum = 100000;
            this.Name = "LidAdjustment";
            this.Text = "Lid Adjustment";
            this.ResumeLayout(false);
        }
        #endregion

        protected override void ApplySettings()
        {
            _utility.LidAdjX = (double)nudLidAdjX.Value;
            _utility.LidAdjY = (double)nudLidAdjY.Value;
            // The R control is kept in ThetaOffset, not in a property of its own.
            _utility.ThetaOffset = (double)nudLidAdjR.Value;
            // Each save follows the properties of its group, so a new lid adjustment value must be
            // set before this call and a new lid option before SaveLidOptions.
            _utility.SaveLidAdjustment();
            _utility.FixedLidPick = chkFixedLidPick.Checked;
            _utility.LidPickOffX = (double)nudLidPickOffX.Value;
            _utility.LidPickOffY = (double)nudLidPickOffY.Value;
            _utility.LidPickOffR = (double)nudLidPickOffR.Value;
            _utility.Renest = chkRenest.Checked;
            _utility.RenestOffX = (double)nudRenestOffX.Value;
            _utility.RenestOffY = (double)nudRenestOffY.Value;
            _utility.PickDelay = (int)nudPickDelay.Value;
            _utility.SaveLidOptions();
        }
    }
}
