using System;
using System.Windows.Forms;
using DALDATIX;
using GarsaRix;

namespace SelreFen
{
    /// <summary>
    /// Motion limit setting, opened from the IO menu: the travel limits GetSysOffsets reads from
    /// AFLOW.ini [Offsets]. OK stores them there, reloads them and sends them to the controller as
    /// SetTravelLimits does after homing.
    /// </summary>
    public class GetLimits : SettingsDialog
    {

        public GetLimits(WindowUtility utility, DMC dmc, DatabaseCentre database, Schedule schedule) : base(utility)
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AddSetting(new System.Windows.Forms.NumericUpDown(), WindowUtility.ivYMAX, WindowUtility.isOffsets, "Y maximum");
            this.AddSetting(new System.Windows.Forms.NumericUpDown(), WindowUtility.ivYMIN, WindowUtility.isOffsets, "Y minimum");
            this.AddSetting(new System.Windows.Forms.NumericUpDown(), WindowUtility.ivXLMIN, WindowUtility.isOffsets, "X left minimum");
            this.AddSetting(new System.Windows.Forms.NumericUpDown(), WindowUtility.ivXLMAX, WindowUtility.isOffsets, "X left (and right) maximum");
            this.AddSetting(new System.Windows.Forms.NumericUpDown(), WindowUtility.ivXRMIN, WindowUtility.isOffsets, "X right minimum");
            this.Name = "GetLimits";
            this.Text = "Motion Limit Setting";
            this.ResumeLayout(false);
        }
        #endregion

        protected override void ApplySettings()
        {
            _utility.GetSysOffsets();
            _utility.SetTravelLimits();
        }
    }
}
