/*
 * Nearly every control event on this form is forwarded to one DMCParserAndExecution helper, built
 * in the constructor around the caller's DMC object; most calls hand it both the sender and the
 * form so it can read and change the controls. The rich text box's mouse events and the Edit,
 * Cancel, Save and Download buttons all go through UserTryEditContent, each with its own action
 * tag. Printing is split: the form starts the job, and the helper draws each page. Variables are
 * loaded when the form first loads.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
namespace DALDATIX
{
    public partial class frmDMCDiagnostic : Form
    {
        /// <summary>
        /// Created once in the constructor and shared by every handler below, so all parsing,
        /// editing and execution work goes through this one instance.
        /// </summary>
        DMCParserAndExecution dmcContent;
        //*****************************************************************
        public frmDMCDiagnostic(ref DMC objdmc)
        {
            InitializeComponent();
            // Runs after InitializeComponent so the controls already exist when the form is passed
            // to the helper; the DMC reference is forwarded by ref.
            dmcContent = new DMCParserAndExecution(this,ref objdmc);
            
        }
        //*****************************************************************
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on explicit disposal, not on the finalizer
            // path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private void ParseSubroutineName_Click(object sender, System.EventArgs e)
        {
            dmcContent.ReadDMC_File_And_Parse_SubRoutine_Name(sender, this);
        }
        private void ShowSubroutineContent_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            dmcContent.ShowSubroutineContent(sender, this);

        }

        private void ExecuteSubroutine_Click(object sender, System.EventArgs e)
        {
            dmcContent.ExecuteSubroutine(sender, this);
        }


        private void btnShowAllContent_Click(object sender, System.EventArgs e)
        {
            dmcContent.ShowAllContent(sender, this);
        }

        private void rtxtSubroutineContent_MouseLeave(object sender, EventArgs e)
        {
            // Unlike most handlers, these edit-related calls pass only the sender and an
            // upper-case tag naming the event, not the form.
            dmcContent.UserTryEditContent(sender, "MOUSELEAVE");
            
        }

        private void rtxtSubroutineContent_MouseEnter(object sender, EventArgs e)
        {
            dmcContent.UserTryEditContent(sender, "MOUSEENTER");
        }

        private void rtxtSubroutineContent_MouseDown(object sender, MouseEventArgs e)
        {
            dmcContent.UserTryEditContent(sender, "MOUSEDOWN");
        }

        private void rtxtSubroutineContent_KeyPress(object sender, KeyPressEventArgs e)
        {
            
        }

        private void EditContent_Click(object sender, EventArgs e)
        {
            dmcContent.UserTryEditContent(sender, "EDITCONTENT");
            
        }

        private void CancelEdit_Click(object sender, System.EventArgs e)
        {
            dmcContent.UserTryEditContent(sender, "CANCEL");
           
        }

        private void SaveDMCFile_Click(object sender, System.EventArgs e)
        {
            dmcContent.UserTryEditContent(sender, "SAVE");
        }

        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            dmcContent.OpenDMCFile(sender, this);
            
        }

        private void btnDownload_Click(object sender, System.EventArgs e)
        {
            dmcContent.UserTryEditContent(sender, "DOWNLOAD");
           
        }

        private void frmDMCDiagnostic_Load(object sender, System.EventArgs e)
        {
           
            // Filling the variable list here means it is populated before the user can press Edit,
            // Update or Refresh.
            dmcContent.LoadAllVariables(sender, this);
        }

        private void EditListItem_Click(object sender, EventArgs e)
        {
            dmcContent.EditListItem(sender, this);
        }

        private void UpdateVariableValue_Click(object sender, EventArgs e)
        {
            dmcContent.UpdateVariableValue(sender, this);
        }

        private void btnRestoreDefault_Click(object sender, EventArgs e)
        {
            dmcContent.RestoreDefaultManufactoringSettingOfDMCFile(sender, this);
        }

        private void Refresh_Click(object sender, EventArgs e)
        {
            dmcContent.RefreshAllVariables(sender, this);
        }

        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            dmcContent.PrintListViewContent(sender, e);
          
        }
        /// <summary>
        /// Exposes the form's print document outside the form.
        /// </summary>
        public PrintDocument Printer
        {
            get
            {
                return printDocument1;
            }
        }

        private void Print_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Print raises PrintPage, which the handler above passes to the helper for
                // drawing; any exception from the job is shown in a message box instead of
                // propagating.
                printDocument1.Print();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
            }
        }

        private void btnSendDMCCommand_Click(object sender, EventArgs e)
        {
            dmcContent.SendDMCCommand(sender, this);
        }
    }
}
