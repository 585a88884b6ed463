using System;
using System.Windows.Forms;
using DALDATIX;
using GarsaRix;

namespace SelreFen
{
    /// <summary>
    /// Vacuum set points, opened from the IO menu: the vacuum minimums InitialSystem reads from
    /// AFLOW.ini [Options]. OK stores them there and sends them to the controller as SetMinVacuum does.
    /// </summary>
    public class ForceControl : SettingsDialog
    {

        public ForceControl(WindowUtility utility, DMC dmc, DatabaseCentre database, Schedule schedule) : base(utility)
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AddSetting(new System.Windows.Forms.NumericUpDown(), "MinPickVac", "Options", "Minimum pick vacuum");
            this.AddSetting(new System.Windows.Forms.NumericUpDown(), "MinCtrVac", "Options", "Minimum centering vacuum");
            this.AddSetting(new System.Windows.Forms.NumericUpDown(), "MinXferVac", "Options", "Minimum transfer vacuum");
            this.AddSetting(new System.Windows.Forms.NumericUpDown(), "MinNestVac", "Options", "Minimum nest vacuum");
            this.Name = "ForceControl";
            this.Text = "Vacuum SetPoint";
            this.ResumeLayout(false);
        }
        #endregion

        protected override void ApplySettings()
        {
            _utility.MinPickVac = (double)Number("MinPickVac");
            _utility.MinCtrVac = (double)Number("MinCtrVac");
            _utility.MinXferVac = (double)Number("MinXferVac");
            _utility.MinNestVac = (double)Number("MinNestVac");
            _utility.SetMinVacuum();
        }
    }
}
