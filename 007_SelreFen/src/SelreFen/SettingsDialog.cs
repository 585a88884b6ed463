using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SelreFen
{
    /// <summary>
    /// The layout the setting dialogs share (ForceControl, GetLimits, SystemConfig, LidAdjustment):
    /// one row a setting, a label and its control named after the setting, then OK and Cancel. A
    /// row given an AFLOW.ini section is read from the file when the dialog opens (a missing entry
    /// keeps the control's default) and written back on OK: a CheckBox as "True" / "False", a
    /// NumericUpDown as its number, a ComboBox as its item. OK then calls ApplySettings.
    /// </summary>
    public class SettingsDialog : System.Windows.Forms.Form
    {
        protected WindowUtility _utility;
        private readonly List<Control> _settings = new List<Control>();
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        protected SettingsDialog(WindowUtility utility)
        {
            _utility = utility;
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 30);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 30);
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Adds a row: sText, then ctlValue named sKey. sSection is its AFLOW.ini section, or null
        /// for a value the dialog loads and saves itself.
        /// </summary>
        protected Control AddSetting(Control ctlValue, string sKey, string sSection, string sText)
        {
            int iTop = 12 + _settings.Count * 30;
            Label lblSetting = new Label();
            lblSetting.Location = new System.Drawing.Point(12, iTop + 3);
            lblSetting.Size = new System.Drawing.Size(200, 21);
            lblSetting.Text = sText;
            ctlValue.Location = new System.Drawing.Point(220, iTop);
            ctlValue.Name = sKey;
            ctlValue.Size = new System.Drawing.Size(120, 21);
            ctlValue.TabIndex = _settings.Count;
            ctlValue.Tag = sSection;
            if (ctlValue is NumericUpDown)
            {
                ((NumericUpDown)ctlValue).DecimalPlaces = 4;
                ((NumericUpDown)ctlValue).Minimum = -1000;
                ((NumericUpDown)ctlValue).Maximum = 1000;
                ((NumericUpDown)ctlValue).Increment = 0.1M;
            }
            _settings.Add(ctlValue);
            this.Controls.Add(lblSetting);
            this.Controls.Add(ctlValue);
            this.btnOK.Location = new System.Drawing.Point(170, iTop + 40);
            this.btnCancel.Location = new System.Drawing.Point(260, iTop + 40);
            this.ClientSize = new System.Drawing.Size(352, iTop + 82);
            return ctlValue;
        }

        /// <summary>   A row that chooses one of sItems, the first by default. </summary>
        protected Control AddChoice(string sKey, string sSection, string sText, params string[] sItems)
        {
            ComboBox cboChoice = new ComboBox();
            cboChoice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboChoice.Items.AddRange(sItems);
            cboChoice.SelectedIndex = 0;
            return AddSetting(cboChoice, sKey, sSection, sText);
        }

        protected decimal Number(string sKey)
        {
            return ((NumericUpDown)this.Controls[sKey]).Value;
        }

        protected virtual void ApplySettings()
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            foreach (Control ctlValue in _settings)
            {
                if (ctlValue.Tag == null || _utility._initfile.ReadIni(ctlValue.Name, (string)ctlValue.Tag).Length == 0)
                    continue;
                string sValue = _utility._initfile.Value;
                if (ctlValue is CheckBox)
                    ((CheckBox)ctlValue).Checked = sValue == "True";
                else if (ctlValue is NumericUpDown)
                    ((NumericUpDown)ctlValue).Value = Convert.ToDecimal(sValue);
                else if (((ComboBox)ctlValue).FindStringExact(sValue) > -1)
                    ((ComboBox)ctlValue).SelectedIndex = ((ComboBox)ctlValue).FindStringExact(sValue);
            }
            base.OnLoad(e);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            string sMessage;
            try
            {
                foreach (Control ctlValue in _settings)
                {
                    if (ctlValue.Tag == null)
                        continue;
                    string sValue = ctlValue is CheckBox ? ((CheckBox)ctlValue).Checked.ToString()
                        : ctlValue is NumericUpDown ? ((NumericUpDown)ctlValue).Value.ToString() : ((ComboBox)ctlValue).Text;
                    _utility._initfile.WriteIni(sValue, ctlValue.Name, (string)ctlValue.Tag, out sMessage);
                }
                ApplySettings();
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message + " at " + this.Name + "::btnOK_Click Subroutine");
            }
        }
    }
}
