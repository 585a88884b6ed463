/*
 * Registers eleven [Options] rows with the shared settings dialog, which loads them when it opens
 * and writes them on OK. Rotary table and vacuum chuck start checked, so a missing entry leaves
 * them on, and each choice row defaults to its first item.
 */
using System;
using System.Windows.Forms;

namespace SelreFen
{
    /// <summary>
    /// System configuration, opened from the IO menu: the device options WindowUtility reads from
    /// AFLOW.ini [Options]. The caller reloads the offsets after it closes (GetSysOffsets); the rest
    /// are read at the next start (InitialSystem).
    /// </summary>
    public class SystemConfig : SettingsDialog
    {

        public SystemConfig(WindowUtility utility) : base(utility)
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.Windows.Forms.CheckBox chkRotaryTable = new System.Windows.Forms.CheckBox();
            System.Windows.Forms.CheckBox chkVacuumChuckEnable = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            chkRotaryTable.Checked = true;
            chkVacuumChuckEnable.Checked = true;
            this.AddSetting(new System.Windows.Forms.CheckBox(), "AuerBoatLoader", "Options", "Auer boat loader");
            this.AddSetting(new System.Windows.Forms.CheckBox(), "Smartnest", "Options", "Smart nest");
            this.AddChoice("Lid_Feeder", "Options", "Lid feeder", "False", "LidMagazine", "BowlFeeder");
            this.AddSetting(new System.Windows.Forms.CheckBox(), "Lid_Centering", "Options", "Lid centering device");
            this.AddSetting(chkRotaryTable, "RotaryTable", "Options", "Rotary table");
            this.AddChoice("WeldSupply", "Options", "Weld supply", "HF", "AC");
            this.AddSetting(new System.Windows.Forms.CheckBox(), "WeldMonitor", "Options", "Weld monitor");
            this.AddSetting(chkVacuumChuckEnable, "VacuumChuckEnable", "Options", "Vacuum chuck");
            this.AddSetting(new System.Windows.Forms.CheckBox(), "MultiLidNest", "Options", "Multi lid nest");
            this.AddSetting(new System.Windows.Forms.CheckBox(), "WideNest", "Options", "Wide nest");
            this.AddSetting(new System.Windows.Forms.CheckBox(), "BatchRpt", "Options", "Batch report");
            this.Name = "SystemConfig";
            this.Text = "System Configuration";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
