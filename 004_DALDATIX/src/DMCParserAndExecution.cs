using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Drawing;


namespace DALDATIX
{
    #region Parser and Execution Module
    /// <summary>
    /// This class is used to load Subroutine Content from Galil motion controller.
    /// </summary>
    public class DMCParserAndExecution
    {
        #region Global Variable
        /// <summary>
        /// Kept as object and cast to Form only inside GetChildControlFromParent, so a parent that
        /// is not a Form fails there with an InvalidCastException.
        /// </summary>
        private object _Parent = null;

        /// <summary>
        /// Holds the full text of the file last parsed for subroutine names; each parse replaces it
        /// rather than appending.
        /// </summary>
        private string _sDMCContent = string.Empty;

        /// <summary>
        /// Like the other control fields, stays null until GetChildControlFromParent finds it
        /// inside its group box.
        /// </summary>
        private RichTextBox _richTextBox = null;
        private ListBox _listSubRoutineName = null;

        private ListView _lvVariable = null;
        /// <summary>
        /// Rebuilt with one slot per variable name on each load; the same items are also added to
        /// the list view.
        /// </summary>
        private ListViewItem[] _lvItem = null;
        private System.Windows.Forms.ColumnHeader _colVariableName;
        private System.Windows.Forms.ColumnHeader _colVariableValue;


        private Button btnExecuteSubroutine = null;
        private Button _btnShowSubRoutineName = null;
        private Button _btnEditContent = null;
        private Button _btnSendDMCCommand = null;
        private Button _btnUpdateVariableValue = null;
        private Button _btnRestoreDefault = null;
        private Button _btnRefresh = null;
        private Button _btnPrint = null;
        private Button _btnShowAllContent = null;
        private Button _btnEditVariable = null;
        private Button _btnCancelEdit = null;
        private Button _btnSave = null;
        private Button _btnDownload = null;

        private Label _lblVariableName = null;
        private TextBox _txtVariableValue = null;
        private TextBox _txtSendDMCCommand = null;

        /// <summary>
        /// Shared reader over the DMC program: replaced by GetDMCFileContent, rewound by
        /// ShowAllContent and FindSubroutineContent, and closed by the restore method before the
        /// Data file is overwritten.
        /// </summary>
        private StreamReader _streamReader = null;
        /// <summary>
        /// The name list and the raw reply list fill in step during LoadAllVariables and are
        /// emptied at the end of a successful load, so the next load starts from empty lists.
        /// </summary>
        private ArrayList _arrlistVariables = null;
        private ArrayList _arrlistVariablesValue = null;

        /// <summary>
        /// When false, UserTryEditContent moves focus away from the text box on mouse down and
        /// shows the default cursor over it.
        /// </summary>
        private bool _EditContent = false;
        /// <summary>
        /// Set to true each time GetDMCFileContent creates a reader; nothing in this class sets it
        /// back to false.
        /// </summary>
        private bool _bDMCAlreadyOpen = false;
        

        /// <summary>
        /// Every controller command in this class goes through apiCommand on this object.
        /// </summary>
        private gclib _objAPI = null;
        #endregion

        #region Main Entry Point
        /// <summary>
        /// Only stores the parent and the API object; no controls are bound yet, so the
        /// control-based methods need GetChildControlFromParent, reached through LoadAllVariables,
        /// to run first.
        /// </summary>
        public DMCParserAndExecution(object parent,ref DMC objDMC)
        {
            _Parent = parent;
            _objAPI = objDMC.GetDMCApiObject;
        }
        #endregion

        #region Local Private Subroutine
        /// <summary>
        /// Get all child controls on this GreenModule Form. 
        /// </summary>
        private void GetChildControlFromParent()
        {
            // Binding runs once: after the subroutine ListBox is found, later calls skip the scan,
            // so changing Parent afterwards does not rebind controls. If that group box holds no
            // ListBox, the scan repeats on every call.
            if (_listSubRoutineName == null)
            {

                // Only group boxes that are direct children of the form are searched, one level
                // deep; controls nested further inside are not found. Type tests compare the
                // runtime type's simple name, so a subclass of GroupBox or Button with another
                // type name is not matched.
                for (int i = 0; i < ((Form)_Parent).Controls.Count; i++)
                {
                    if (((Form)_Parent).Controls[i].GetType().Name.Equals("GroupBox"))
                    {
                        // Subroutine Name group box
                        if (((Form)_Parent).Controls[i].Name.Equals("grpbSubRoutineName"))
                        {
                            for (int j = 0; j < ((Form)_Parent).Controls[i].Controls.Count; j++)
                            {
                                
                                // Matched by type alone, so if the group holds several list boxes
                                // the last one in the collection is kept.
                                if (((Form)_Parent).Controls[i].Controls[j].GetType().Name.Equals("ListBox"))
                                   _listSubRoutineName = (ListBox)((Form)_Parent).Controls[i].Controls[j];
                                
                                if (((Form)_Parent).Controls[i].Controls[j].GetType().Name.Equals("Button"))
                                {
                                    if (((Form)_Parent).Controls[i].Controls[j].Name.Equals("btnSubroutine"))
                                        _btnShowSubRoutineName = (Button)((Form)_Parent).Controls[i].Controls[j];
                                    else if (((Form)_Parent).Controls[i].Controls[j].Name.Equals("btnExecuteSubroutine"))
                                        btnExecuteSubroutine = (Button)((Form)_Parent).Controls[i].Controls[j];
                                }
                            }
                        }
                        // Subroutine Content group box
                        else if (((Form)_Parent).Controls[i].Name.Equals("grpbSubroutineContent"))
                        {
                            for (int j = 0; j < ((Form)_Parent).Controls[i].Controls.Count; j++)
                            {
                                if (((Form)_Parent).Controls[i].Controls[j].GetType().Name.Equals("RichTextBox"))
                                    _richTextBox = (RichTextBox)((Form)_Parent).Controls[i].Controls[j];
                                if (((Form)_Parent).Controls[i].Controls[j].GetType().Name.Equals("Button"))
                                {
                                    if (((Form)_Parent).Controls[i].Controls[j].Name.Equals("btnEditContent"))
                                        _btnEditContent = (Button)((Form)_Parent).Controls[i].Controls[j];
                                    else if (((Form)_Parent).Controls[i].Controls[j].Name.Equals("btnShowAllContent"))
                                        _btnShowAllContent = (Button)((Form)_Parent).Controls[i].Controls[j];
                                    else if (((Form)_Parent).Controls[i].Controls[j].Name.Equals("btnCancelEdit"))
                                        _btnCancelEdit = (Button)((Form)_Parent).Controls[i].Controls[j];
                                    // child controls
                                    else if (((Form)_Parent).Controls[i].Controls[j].Name.Equals("btnSave"))
                                        _btnSave = (Button)((Form)_Parent).Controls[i].Controls[j];
                                    else if (((Form)_Parent).Controls[i].Controls[j].Name.Equals("btnDownload"))
                                        _btnDownload = (Button)((Form)_Parent).Controls[i].Controls[j];
                                }
                            }
                        }
                        // Variables group box
                        else if (((Form)_Parent).Controls[i].Name.Equals("grpbVariable"))
                        {
                            for (int j = 0; j < ((Form)_Parent).Controls[i].Controls.Count; j++)
                            {
                                if (((Form)_Parent).Controls[i].Controls[j].GetType().Name.Equals("ListView"))
                                    _lvVariable = (ListView)((Form)_Parent).Controls[i].Controls[j];
                                else if (((Form)_Parent).Controls[i].Controls[j].GetType().Name.Equals("Button"))
                                {
                                    if (((Form)_Parent).Controls[i].Controls[j].Name.Equals("btnEditVariable"))
                                        _btnEditVariable = (Button)((Form)_Parent).Controls[i].Controls[j];
                                    else if (((Form)_Parent).Controls[i].Controls[j].Name.Equals("btnRefresh"))
                                        _btnRefresh = (Button)((Form)_Parent).Controls[i].Controls[j];
                                    else if (((Form)_Parent).Controls[i].Controls[j].Name.Equals("btnPrint"))
                                        _btnPrint = (Button)((Form)_Parent).Controls[i].Controls[j];
                                }

                            }
                        }
                        // Edit Variable group box
                        else if (((Form)_Parent).Controls[i].Name.Equals("grpbEditVariable"))
                        {
                            for (int j = 0; j < ((Form)_Parent).Controls[i].Controls.Count; j++)
                            {
                                // Every match in this group is by type only, so the last label,
                                // the last button and the last text box in the group are the ones
                                // kept.
                                if (((Form)_Parent).Controls[i].Controls[j].GetType().Name.Equals("Label"))
                                    _lblVariableName = (Label)((Form)_Parent).Controls[i].Controls[j];
                                else if (((Form)_Parent).Controls[i].Controls[j].GetType().Name.Equals("Button"))
                                    _btnUpdateVariableValue = (Button)((Form)_Parent).Controls[i].Controls[j];
                                else if (((Form)_Parent).Controls[i].Controls[j].GetType().Name.Equals("TextBox"))
                                    _txtVariableValue = (TextBox)((Form)_Parent).Controls[i].Controls[j];
                            }
                        }
                        // Restore Default group box
                        else if (((Form)_Parent).Controls[i].Name.Equals("grpbRestoreDefault"))
                        {
                            for (int j = 0; j < ((Form)_Parent).Controls[i].Controls.Count; j++)
                            {
                                if (((Form)_Parent).Controls[i].Controls[j].GetType().Name.Equals("Button"))
                                    _btnRestoreDefault = (Button)((Form)_Parent).Controls[i].Controls[j];
                            }
                        }
                        // Send DMC Command group box
                        else if (((Form)_Parent).Controls[i].Name.Equals("grpbSendDMCCommand"))
                        {
                            for (int j = 0; j < ((Form)_Parent).Controls[i].Controls.Count; j++)
                            {
                                if (((Form)_Parent).Controls[i].Controls[j].GetType().Name.Equals("Button"))
                                    _btnSendDMCCommand = (Button)((Form)_Parent).Controls[i].Controls[j];
                                else if (((Form)_Parent).Controls[i].Controls[j].GetType().Name.Equals("TextBox"))
                                    _txtSendDMCCommand = (TextBox)((Form)_Parent).Controls[i].Controls[j];
                            }
                        }

                    }
                }
            }
        }
		
		  
        #endregion

        #region Public routine
        /// <summary>
        /// This method is used to read *.dmc file and parse out manual subroutine name.
        /// </summary>
        public void ReadDMC_File_And_Parse_SubRoutine_Name(object sender, object Parent)
        {
            // sFormFeedPreviousWords holds the two characters just before a '#', and bFormFeed
            // marks that the '#' itself has already been added to the name being built.
            string sSubRoutineName = string.Empty;
            string sOneData = string.Empty;
            string sFormFeedPreviousWords = string.Empty;
            bool bFormFeed = false;
            ArrayList arrlistDMCsubRoutineNames = new ArrayList();

            // This passes null, which reopens the program's Data file, except after Browse, where
            // OpenDMCFile has already given the reader the file the user picked.
            if (!((Control)sender).Name.Equals("btnBrowse"))
                GetDMCFileContent(null);

            
            // Fetch all contents of SM8K.dmc file!
            DMCContent = _streamReader.ReadToEnd();

            // read the text file 
            for (int i = 0; i < DMCContent.Length; i++)
            {
                // see if it's new page
                if ((DMCContent[i].Equals('#')))
                {
                    // check Use of subroutine is JP or JS string AND SubRoutine Name of XQ or ET

                    if (i >= 2)
                        sFormFeedPreviousWords += DMCContent[i - 2].ToString();
                    // Together with the line above, this looks back at most two characters, so a
                    // '#' at the very start of the file is checked against an empty string and
                    // accepted as a label.
                    if (i >= 1)
                        sFormFeedPreviousWords += DMCContent[i - 1].ToString();

                    // A '#' right after JS, JP or XQ names a jump or call target rather than
                    // defining a label, so it is dropped: "JP#LOOP" is skipped, while "#LOOP" at
                    // the start of a line starts a name. Only the two characters directly before
                    // '#' are looked at, so "JP #LOOP" with a space is taken as a label.
                    if (!((sFormFeedPreviousWords.IndexOf("JS") <= -1) && (sFormFeedPreviousWords.IndexOf("JP") <= -1))
                        || (sFormFeedPreviousWords.IndexOf("XQ") > -1))
                    {
                        sSubRoutineName = string.Empty;
                        sFormFeedPreviousWords = string.Empty;
                    }
                    else
                    {
                        // The name starts with the '#', so list entries keep it, e.g. "#SETUP".
                        sSubRoutineName += DMCContent[i].ToString();
                        bFormFeed = true;
                        sFormFeedPreviousWords = string.Empty;
                    }                   
                }

                if (sSubRoutineName.Length > 0)
                {
                    // The '#' was appended above on this same character, so the flag only keeps it
                    // from being appended a second time.
                    if (bFormFeed.Equals(true))
                    {
                        bFormFeed = false;
                    }
                    else if (!DMCContent[i].Equals(';') & !DMCContent[i].Equals(','))
                    {
                        // A CR or LF ends the name and stores it. In "#SETUP\r\n" the CR stores
                        // "#SETUP" and the following LF finds an empty name and does nothing. A
                        // name still open when the file ends is not stored.
                        if (Convert.ToInt32(DMCContent[i]).Equals(10) //'\n'
                            || Convert.ToInt32(DMCContent[i]).Equals(13)) //'\r'
                        {
                            arrlistDMCsubRoutineNames.Add(sSubRoutineName);
                            sSubRoutineName = string.Empty;
                        }
                        else
                            sSubRoutineName += DMCContent[i].ToString();
                    }
                    else // if either ; or , show subroutine name which enables finding subroutine similar easily
                    {

                        // A ';' stores the name collected so far, while a ',' discards it, so
                        // "#A;" lists "#A" but "#A,x" lists nothing. Both reset the name, and a
                        // label found twice is listed twice.
                        if (!DMCContent[i].Equals(','))
                          arrlistDMCsubRoutineNames.Add(sSubRoutineName);

                        sSubRoutineName = string.Empty;

                    }
                }

            }

            // The list is emptied before refilling, so each parse replaces the previous file's
            // names; _listSubRoutineName must already be bound.
            _listSubRoutineName.Items.Clear();
            
            for (int i = 0; i < arrlistDMCsubRoutineNames.Count; i++)
            {
                _listSubRoutineName.Items.Add(arrlistDMCsubRoutineNames[i]);
            }
        }

        /// <summary>
        /// Puts a new reader in _streamReader. A null stream means the default program at
        /// Data\SM8K.DMC under the application base directory, and any other stream is wrapped as
        /// given.
        /// </summary>
        private void GetDMCFileContent(Stream stream)
        {
            string sAllContent = string.Empty;

            if (stream == null)
            {
                _streamReader = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + @"Data\SM8K.DMC");
            }
            else
            {
                // The previous reader is closed before a chosen stream replaces it.
                if (_streamReader != null)
                {
                    _streamReader.Close();
                }
                _streamReader = null;
                _streamReader = new StreamReader(stream);
            }


            IsDMCAlreadyOpen = true;
        }

        /// <summary>
        /// This method is used to display all dmc contents on the pre-defined rich textbox.
        /// </summary>
        /// <param name="sender">Button that user click to show all dmc contents, we have to make sure whether the user clicks on btnShowAllContent.</param>
        /// <param name="parent"></param>
        public void ShowAllContent(object sender, object parent)
        {
            // Only a Button named btnShowAllContent triggers the display; any other sender leaves
            // the text box unchanged.
            if (sender.GetType().Name.Equals("Button"))
            {
                if (((Button)sender).Name.Equals("btnShowAllContent"))
                {
                    _richTextBox.Clear();

                    // The stream is rewound because earlier parsing or searching may have read it
                    // to the end. Without the rewind, ReadToEnd would return an empty string. The
                    // reader's buffer is dropped with it, or text read ahead would come first.
                    if (_streamReader != null)
                    {
                        _streamReader.BaseStream.Position = 0;
                        _streamReader.DiscardBufferedData();
                    }
                    else
                        GetDMCFileContent(null);

                    // ReadToEnd returns text from the current position, so this depends on the
                    // rewind or the fresh reader above.
                    _richTextBox.Text = _streamReader.ReadToEnd();

                    // Editing is offered only while the whole program is shown;
                    // ShowSubroutineContent turns this button off again.
                    if (_btnEditContent.Enabled.Equals(false))
                        _btnEditContent.Enabled = true;
                }
            }
        }

        /// <summary>
        /// This method is used to display subroutine content precisely according to which subroutine selected by user from left ListBox.
        /// </summary>
        /// <param name="sender">This maybe a SelectedIndexChanged event of Button OR MouseDown event of ListBox ALL OF THEM ARE OBJECTS</param>
        /// <param name="parent"></param>
        public void ShowSubroutineContent(object sender, object parent)
        {
            // Only a ListBox sender is handled, and only the one named lbSubRoutine triggers the
            // lookup; its Text is the selected label, including the leading '#'.
            if (sender.GetType().Name.Equals("ListBox"))
            {
                if (_btnEditContent.Enabled.Equals(true))
                    _btnEditContent.Enabled = false;

                if (((ListBox)sender).Name.Equals("lbSubRoutine"))
                    FindSubroutineContent(((ListBox)sender).Text);


                // The execute button becomes usable once a subroutine has been picked.
                if (btnExecuteSubroutine.Enabled.Equals(false))
                    btnExecuteSubroutine.Enabled = true;
            }

        }

        /// <summary>
        /// Builds the command from the selected label, so "#SETUP" becomes "XQ#SETUP". The reply
        /// text is not shown; only an exception raised by apiCommand reaches the user, as a message
        /// box.
        /// </summary>
        public void ExecuteSubroutine(object sender, object parent)
        {
            string statusMessageReturned = string.Empty;
            string command_FETCH_RETURN_CALL_BACK = string.Empty;

            if (sender.GetType().Name.Equals("Button"))
            {
                // call subrountine
                command_FETCH_RETURN_CALL_BACK = "XQ" + _listSubRoutineName.Text;
                try
                {
                    _objAPI.apiCommand(command_FETCH_RETURN_CALL_BACK, out statusMessageReturned);
                }
                catch (Exception excep)
                {
                    System.Windows.Forms.MessageBox.Show(excep.Message);
                }
            }
        }

        /// <summary>
        /// Needs _streamReader to exist, since it is rewound without a null check. The label is
        /// matched as a line prefix, so "#A" also matches a line starting with "#AB", and the first
        /// matching line wins.
        /// </summary>
        public void FindSubroutineContent(string sSubroutineName)
        {
            string sDMCContent = string.Empty;
            string sWordsForJumpEnd = string.Empty;
         

            // Rewinding the base stream and dropping the buffer lets every lookup search from the
            // first line, even after a parse or an earlier lookup read further.
            _streamReader.BaseStream.Position = 0;
            _streamReader.DiscardBufferedData();
            // ReadLine strips the line breaks, so the collected lines are joined with nothing
            // between them in the text box.
            string sOneData = _streamReader.ReadLine();

            while (sOneData != null)
            {
                // A line shorter than the label cannot start with it, and skipping it keeps the
                // Substring below in range.
                if (sOneData.Length < sSubroutineName.Length)
                {
                    sOneData = _streamReader.ReadLine();
                }
                else
                {
                    if (sSubroutineName.Equals(sOneData.Substring(0, sSubroutineName.Length)))
                    {
                      
                        while (sOneData != null)
                        {
                            // The last two characters of each line are tested; a line of fewer
                            // than two characters leaves the test string empty and cannot end the
                            // block.
                            if (sOneData.Length >= 2)
                            {
                                sWordsForJumpEnd += sOneData[sOneData.Length - 2].ToString();
                                sWordsForJumpEnd += sOneData[sOneData.Length - 1].ToString();
                            }
                            // jump onto this subroutine content!
                            if (sWordsForJumpEnd.IndexOf("EN") > -1)
                            {
                                // A line ending in "EN" closes the block: it is included, the text
                                // box is replaced, and the method returns. For the lines "#SETUP",
                                // "SP 1000", "EN" the box shows "#SETUPSP 1000EN".
                                sDMCContent += sOneData;
                                _richTextBox.Clear();
                                _richTextBox.Text = sDMCContent;
                                return;
                            }

                            sDMCContent += sOneData;
                            sOneData = _streamReader.ReadLine();
                            sWordsForJumpEnd = string.Empty;
                        }

                    }

                    // If the file ends before an "EN" line, or the label is never found, the loops
                    // end without touching the text box, which keeps its old content.
                    sOneData = _streamReader.ReadLine();
                }
            }

        }
        /// <summary>
        /// This method is used to notify/warm the user who tries to edit the dmc content with current permission status.
        /// </summary>
        /// <param name="sender">Where user types and edits</param>
        /// <param name="sEventType">Button event</param>
        public void UserTryEditContent(object sender, string sEventType)
        {
            // The event names are plain strings, and an unknown one only resets the cursor. None
            // of the cases writes a file or sends a command; they only change the flag, the cursor
            // and which buttons are enabled.
            switch (sEventType)
            {
                case "MOUSEDOWN":
                    // EditContent is compared through its text form, "False", so this holds only
                    // when editing is off. Moving focus to the subroutine list keeps a click from
                    // leaving focus in the text box; its ReadOnly property is not changed here.
                    if (EditContent.ToString().Equals(false.ToString()))
                        _listSubRoutineName.Focus();
                    break;
                case "MOUSEENTER":
                    if (EditContent.ToString().Equals(false.ToString()))
                    {
                        _richTextBox.Cursor = Cursors.Default;
                    }
                    else
                        _richTextBox.Cursor = Cursors.IBeam;
                    break;
                // Entering edit mode disables Edit and enables Cancel, Save and Download.
                case "EDITCONTENT":
                    EditContent = true;
                    _btnEditContent.Enabled = false;
                    _btnCancelEdit.Enabled = true;
                    _btnSave.Enabled = true;
                    _btnDownload.Enabled = true;
                    _richTextBox.Cursor = Cursors.IBeam;
                    break;
                case "CANCEL":
                    _richTextBox.Cursor = Cursors.Default;
                    EditContent = false;
                    _btnCancelEdit.Enabled = false;
                    _btnDownload.Enabled = false;
                    _btnSave.Enabled = false;
                    _btnEditContent.Enabled = true;
                    break;
                // After a save, Download stays enabled so the saved text can still be sent, while
                // Save and Cancel are turned off.
                case "SAVE":
                    EditContent = false;
                    _richTextBox.Cursor = Cursors.Default;
                    _btnEditContent.Enabled = true;
                    _btnCancelEdit.Enabled = false;
                    _btnDownload.Enabled = true;
                    _btnSave.Enabled = false;
                    break;
                // After a download only Edit remains enabled.
                case "DOWNLOAD":
                    EditContent = false;
                    _richTextBox.Cursor = Cursors.Default;
                    _btnEditContent.Enabled = true;
                    _btnCancelEdit.Enabled = false;
                    _btnDownload.Enabled = false;
                    _btnSave.Enabled = false;
                    break;
                default:
                    _richTextBox.Cursor = Cursors.Default;
                    break;
            }
        }

        public void OpenDMCFile(object sender, object parent)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // The dialog opens in the Data folder under the application base directory.
            openFileDialog.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory + "Data";
            openFileDialog.Filter = "dmc files (*.dmc)|*.dmc|All files (*.*)|*.*";
            // FilterIndex is 1-based, so 2 preselects "All files (*.*)" rather than the dmc
            // filter.
            openFileDialog.FilterIndex = 2;
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The chosen stream is handed to the reader, and the parse call that follows lists
                // its subroutines.
                GetDMCFileContent(openFileDialog.OpenFile());
                // The sender is passed on unchanged, and the parse method skips reopening the
                // default file only when that sender is named btnBrowse. So the chosen stream is
                // what gets parsed only when this is called from that button.
                ReadDMC_File_And_Parse_SubRoutine_Name(sender, parent);

            }
        }


        #region *** Update Variables ***

        /// <summary>
        /// This method is used to load all variables from Galil's motion controller.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="parent"></param>
        public void LoadAllVariables(object sender, object parent)
        {
            // Get all Child Controls.
            GetChildControlFromParent();

            Stream stream = null;
            StreamReader streamReader = null;
            StreamWriter sw = null;
            int iCount = 0;
            string sVariableName = string.Empty;
            string sVarValueCommand = string.Empty;
            string statusMessageReturned = string.Empty;
            Assembly myAssembly = Assembly.GetExecutingAssembly();

            try
            {
                // load all variable names from the embedded variable text file.
                stream = myAssembly.GetManifestResourceStream("MELDERIX_DMCAF1250.Variable.txt");
                // If the resource name is not found, GetManifestResourceStream returns null and
                // the StreamReader constructor throws, which lands in the catch below.
                streamReader = new StreamReader(stream);

                // create new one
                if (_arrlistVariables == null)
                {
                    // Both lists are created on the first call only; later calls reuse them.
                    _arrlistVariables = new ArrayList();
                    _arrlistVariablesValue = new ArrayList();               
                }

                // load data into the ArrayList called _arrlistVariables
                while (iCount <= streamReader.BaseStream.Length)
                {
                    // The count compared with the stream length adds only line lengths without
                    // line breaks, so the null from ReadLine at the end of the resource is what
                    // stops the loop. For "A\r\nB\r\n" (length 6) the count reaches 2 and the
                    // third read returns null.
                    sVariableName = streamReader.ReadLine();

                    if (sVariableName == null)
                    {
                        break;
                    }

                    // track how many data the user reads
                    iCount += sVariableName.Length;

                    _arrlistVariables.Add(sVariableName);
                }


                // Adds two columns each time it runs, which is why RefreshAllVariables clears the
                // list view first.
                InitializeListViewControl();

                _lvItem = new ListViewItem[_arrlistVariables.Count];

                string  sAllVariableWithValuePair = string.Empty;

                // The output file is created before any query is sent. If a query throws, the
                // error branch closes it empty.
                sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"DMCVar.txt");
                // load variable value from opening galil ether-net module
                for (int i = 0; i < _arrlistVariables.Count; i++)
                {

                    // Each variable is queried with "name=?", e.g. "SPEED=?". A throw from
                    // apiCommand stops the loop and goes to the catch, with the rows added so far
                    // left in place.
                    sVarValueCommand = _arrlistVariables[i] + "=?";
                    
                    // send DMC command to the motion controller
                    _objAPI.apiCommand(sVarValueCommand, out statusMessageReturned);
                   

                    _arrlistVariablesValue.Add(statusMessageReturned);

                    _lvItem[i] = new ListViewItem();
                    _lvItem[i].Text = Convert.ToString(_arrlistVariables[i]);

                    // Name and raw reply are joined with no separator, and the reply keeps any
                    // line break it carries, which is then the only thing between pairs in
                    // DMCVar.txt.
                    sAllVariableWithValuePair += Convert.ToString(_arrlistVariables[i]) + statusMessageReturned;

                    // Whenever the reply contains a CR LF pair, its last three characters are
                    // removed, whatever they are; a 7-character reply leaves its first 4
                    // characters in the value column.
                    if (statusMessageReturned.IndexOf("\r\n") > -1)
                            statusMessageReturned = statusMessageReturned.Remove(statusMessageReturned.Length - 3, 3); 

                    _lvItem[i].SubItems.Add(statusMessageReturned);


                    // Because Sorting is set to Ascending, rows appear in name order rather than
                    // in the order of the resource file.
                    _lvVariable.Items.Add(_lvItem[i]);
                }

                // Emptying the lists keeps the next load from appending to this one's names; the
                // reader over the resource is closed here on success.
                _arrlistVariables.Clear();
                _arrlistVariablesValue.Clear();
                streamReader.Close();
                streamReader = null;

                // finally output it as DMCVar.txt to the computer
                sw.Write(sAllVariableWithValuePair);
                sw.Close();
                sw = null;


            }
            catch (Exception excep)
            {
                if (sw != null) sw.Close();
                if (streamReader != null) streamReader.Close();
                // The edit, refresh, print and update buttons are enabled only if at least one row
                // reached the list view before the failure.
                if (_lvVariable.Items.Count > 0)
                {
                    _btnUpdateVariableValue.Enabled = true;
                    _btnRefresh.Enabled = true;
                    _btnEditVariable.Enabled = true;
                    _btnPrint.Enabled = true;
                }
                else
                {
                    _btnUpdateVariableValue.Enabled = false;
                    _btnRefresh.Enabled = false;
                    _btnEditVariable.Enabled = false;
                    _btnPrint.Enabled = false;
                }
                // Three message boxes follow one another: the exception text, the method name, and
                // a communication error.
                System.Windows.Forms.MessageBox.Show(excep.Message);
                System.Windows.Forms.MessageBox.Show("Error occurred at LoadAllVariables() subroutine of DMCMain");
                System.Windows.Forms.MessageBox.Show("Couldn't communicate with motion controller!", "ERROR LOAD VARIABLE",
                   MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs three steps in order, each only if the previous apiCommand returned a non-null
        /// status: first one string of three semicolon-separated commands, then "CB3", then
        /// apiClose. Any exception is caught and kept only in a local, so the caller gets no sign
        /// of failure.
        /// </summary>
        public void DisconnectFromGalil()
        {
            string statusMessageReturned = null;
            try
            {
                string status = _objAPI.apiCommand("ST;HX;MO", out statusMessageReturned);
                if (status != null)
                {
                    status = null;
                    status = _objAPI.apiCommand("CB3", out statusMessageReturned);

                    if (status != null)
                    {
                        status = null;
                        _objAPI.apiClose();
                    }
                }
            }
            catch (Exception excep)
            {
                statusMessageReturned = excep.Message;
            }

        }

        /// <summary>
        /// Sets up a details view with full-row selection and grid lines, then appends two centered
        /// 140-pixel columns; AddRange adds to any columns already present.
        /// </summary>
        private void InitializeListViewControl()
        {
            _lvVariable.View = View.Details;
            _lvVariable.LabelEdit = false;
            _lvVariable.AllowColumnReorder = false;
            _lvVariable.CheckBoxes = false;
            _lvVariable.FullRowSelect = true;
            _lvVariable.GridLines = true;
            // Ascending sorting makes the list view place rows by their first-column text as they
            // are added.
            _lvVariable.Sorting = SortOrder.Ascending;

            _colVariableName = new ColumnHeader();
            _colVariableName.Text = "Variable Name";
            _colVariableName.TextAlign = HorizontalAlignment.Center;
            _colVariableName.Width = 140;

            _colVariableValue = new ColumnHeader();
            _colVariableValue.Text = "Variable Value";
            _colVariableValue.TextAlign = HorizontalAlignment.Center;
            _colVariableValue.Width = 140;

            _lvVariable.Columns.AddRange(new ColumnHeader[] { _colVariableName, _colVariableValue });
        }

        /// <summary>
        /// This method is used to edit/change variable value through the input user has given.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="parent"></param>
        public void EditListItem(object sender, object parent)
        {
            // Needs a focused row in the list view, since FocusedItem is used without a null
            // check. The label gets a trailing '=' so UpdateVariableValue can form the assignment
            // by plain concatenation.
            if (sender.GetType().Name.Equals("Button"))
            {
                _lblVariableName.Text = _lvVariable.FocusedItem.Text + "=";
                _txtVariableValue.Text = _lvVariable.FocusedItem.SubItems[1].Text;
            }

        }
        /// <summary>
        /// This method is used to update variable to Galil's motion controller.
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="parent"></param>
        public void UpdateVariableValue(object sender, object parent)
        {
            string updateVariableCommand = string.Empty;
            string statusMessageReturned = string.Empty;

            if (sender.GetType().Name.Equals("Button"))
            {
                // An empty label or an empty value is rejected with an error box and nothing is
                // sent.
                if (_lblVariableName.Text.Length <= 0)
                {
                    System.Windows.Forms.MessageBox.Show("Please select Variable from the list.", "VARIABLE ERROR",
                       MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (_txtVariableValue.Text.Length <= 0)
                {
                    System.Windows.Forms.MessageBox.Show("Please enter value for Variable.", "VALUE ERROR",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else // user fill in valid variable value
                {
                    // The label "SPEED=" and the value "500" give the command "SPEED=500".
                    updateVariableCommand = _lblVariableName.Text + _txtVariableValue.Text;

                    // The list view shows the new value only if apiCommand returns without
                    // throwing; the reply text itself is not checked.
                    try
                    {
                        // modify its value
                        _objAPI.apiCommand(updateVariableCommand, out statusMessageReturned);
                        // display on list view
                        _lvVariable.FocusedItem.SubItems[1].Text = _txtVariableValue.Text;

                    }
                    catch (Exception excep)
                    {
                        System.Windows.Forms.MessageBox.Show(excep.Message);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// This method is used to restore default DMC file which is built-in the Resource folder Data.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="parent"></param>
        public void RestoreDefaultManufactoringSettingOfDMCFile(object sender, object parent)
        {
            // Copies the embedded default program over Data\SM8K.DMC and then lists the
            // subroutines again from the rewritten file.
            Stream stream = null;
            StreamReader streamReader = null;
            StreamWriter streamWriter = null;
            string updateVariableCommand = string.Empty;
            string statusMessageReturned = string.Empty;
            string dmc = string.Empty;

            Assembly myAssembly = Assembly.GetExecutingAssembly();
            string[] files = myAssembly.GetManifestResourceNames();
           

            // below SM8K.dmc is default file which are built-in the MELDERIX_Resource folder Data
            try
            {
                stream = myAssembly.GetManifestResourceStream("MELDERIX_DMCAF1250.SM8K.dmc");
                streamReader = new StreamReader(stream);
                // Create new DMC program to DALDATIX.exe's Directory, once the reader of the listed
                // file has let go of it.
                if (_streamReader != null) _streamReader.Close();
                // Opening the writer truncates the existing Data file, which is why the shared
                // reader is closed on the line above.
                streamWriter = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"Data\SM8K.DMC");

                if (streamWriter != null)
                {
                    streamWriter.Write(streamReader.ReadToEnd());
                    streamWriter.Close();
                    streamWriter = null;
                }
                // Unless the sender is named btnBrowse, the parse call that follows reopens the
                // Data file and so reads the restored text.
                streamReader.Close();
                streamReader = null;


                // Subroutines are listed again from the file that was just written.
                ReadDMC_File_And_Parse_SubRoutine_Name(sender, parent);
            }
            catch (Exception excep)
            {
                System.Windows.Forms.MessageBox.Show(excep.Message);
            }

        }

        /// <summary>
        /// This method is used to reload all variables and display on the list view.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="parent"></param>
        public void RefreshAllVariables(object sender, object parent)
        {
            string updateVariableCommand = string.Empty;
            string statusMessageReturned = string.Empty;

            // Only a Button sender triggers the reload.
            if (sender.GetType().Name.Equals("Button"))
            {

                // reset list view and load variables again.
                _lvVariable.SuspendLayout();
                // Clear removes both rows and columns, so LoadAllVariables can add its two columns
                // again without duplicating them.
                _lvVariable.Clear();
                _lvVariable.ResumeLayout(false);

                // The reload sends a fresh "name=?" query for every variable and rewrites
                // DMCVar.txt.
                LoadAllVariables(sender, parent);
            }
        }

        /// <summary>
        /// Row index kept between PrintPage calls, so each page continues from the row after the
        /// last one printed; it goes back to 0 after the last row, so the next print job starts at
        /// the top.
        /// </summary>
        private int _iIndex = 0;
        /// <summary>
        /// This method is used to print variable content on List View to papers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void PrintListViewContent(object sender, PrintPageEventArgs e)
        {
            float yPos = 0;
            int iCount = 0;
            float iLinesPerPage;
            float _leftMargin = e.MarginBounds.Left;
            float _topMargin = e.MarginBounds.Top;
            string _sLine = null;
            // The line height of this 14-point Arial font sets both the row spacing and the number
            // of rows per page.
            Font _printFont = new Font("Arial", 14, FontStyle.Regular);
           
            // Rows per page is the margin height divided by the line height, kept as a float; a
            // 900-unit margin with a 22.5-unit line height gives 40, so 40 rows fit on the page.
            iLinesPerPage = e.MarginBounds.Height / _printFont.GetHeight(e.Graphics);

            // The list view must hold at least one row, because row _iIndex is read before any
            // count check.
            _sLine = _lvVariable.Items[_iIndex].Text;

            while (iCount < iLinesPerPage && _sLine != null)
            {
                yPos = _topMargin + (iCount * _printFont.GetHeight(e.Graphics));
                // print each line of the file
                if (iCount > 0)
                    _sLine = _lvVariable.Items[_iIndex].Text;

                // Names are drawn at the left margin and values 150 units to the right of it.
                e.Graphics.DrawString(_sLine, _printFont, Brushes.Black, _leftMargin, yPos, new StringFormat());

                _sLine = _lvVariable.Items[_iIndex].SubItems[1].Text;
                e.Graphics.DrawString(_sLine, _printFont, Brushes.Black, _leftMargin + 150, yPos, new StringFormat());

                _iIndex++;

                // After the last row the job ends and the index resets. With 50 rows and 40 per
                // page, page one prints rows 0 to 39 and asks for another page, and page two
                // prints rows 40 to 49 and stops.
                if (_iIndex >= _lvVariable.Items.Count)
                {
                    e.HasMorePages = false;

                    _iIndex = 0;

                    return;
                }

                iCount++; // prepare next line as ListView has 1 row
                
            } // end While

            // Reaching here means the page filled before the rows ran out; a non-null _sLine
            // requests another page, and the next call resumes at _iIndex.
            if (_sLine != null)
                e.HasMorePages = true;
            else
                e.HasMorePages = false;


        }
        

        /// <summary>
        /// This method is used to send DMC command of user manually through user's input.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="parent"></param>
        public void SendDMCCommand(object sender, object parent)
        {
            // The text box content is sent exactly as typed; the reply is discarded and only an
            // exception is reported.
            string statusMessageReturned = string.Empty;
            if (sender.GetType().Name.Equals("Button"))
            {

                if (_txtSendDMCCommand.Text.Length <= 0)
                    System.Windows.Forms.MessageBox.Show("Nothing to send!", "SEND ERROR",
                         MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                {

                    // send DMC command to the motion controller
                    try
                    {
                        _objAPI.apiCommand(_txtSendDMCCommand.Text, out statusMessageReturned);
                    }
                    catch (Exception excep)
                    {
                        System.Windows.Forms.MessageBox.Show(excep.Message);
                    }

                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Holds the whole text read by the last subroutine-name parse.
        /// </summary>
        public string DMCContent
        {
            get { return _sDMCContent; }
            set { _sDMCContent = value; }
        }
        
        /// <summary>
        /// Setting a new parent after controls are bound does not rebind them, because
        /// GetChildControlFromParent scans only while the subroutine list is still null.
        /// </summary>
        public object Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        /// <summary>
        /// Read by UserTryEditContent in its mouse-down and mouse-enter cases and set by its edit,
        /// cancel, save and download cases.
        /// </summary>
        public bool EditContent
        {
            get { return _EditContent; }
            set { _EditContent = value; }
        }

        /// <summary>
        /// Set to true by GetDMCFileContent; nothing in this class clears it.
        /// </summary>
        public bool IsDMCAlreadyOpen
        {
            get { return _bDMCAlreadyOpen; }
            set { _bDMCAlreadyOpen = value; }
        }
        #endregion

    }
    #endregion
}
