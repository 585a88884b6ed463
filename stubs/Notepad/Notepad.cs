// Stand-in for Windows Notepad (Notepad.exe), which WindowUtility.OpenXMLFile starts, and waits for,
// so that the user edits the HF25 and Configuration XML files before the program stores them. A plain
// text editor: it shows the file named on its command line; File > Save (Ctrl+S) writes the text back;
// closing the window ends it. Notepad.targets builds it into stubs/Notepad/bin/Notepad.exe; with that
// folder on PATH, Mono's Process.Start finds it by the name the code gives.
using System;
using System.IO;
using System.Windows.Forms;

static class Notepad
{
    [STAThread]
    static void Main(string[] args)
    {
        string sFileName = string.Join(" ", args);
        Form frmNotepad = new Form();
        TextBox txtFile = new TextBox();
        txtFile.AcceptsReturn = true;
        txtFile.AcceptsTab = true;
        txtFile.Dock = DockStyle.Fill;
        txtFile.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 10);
        txtFile.Multiline = true;
        txtFile.Name = "txtFile";
        txtFile.ScrollBars = ScrollBars.Both;
        txtFile.WordWrap = false;
        if (File.Exists(sFileName))
            txtFile.Text = File.ReadAllText(sFileName);
        MenuItem mnuFile = new MenuItem("&File");
        mnuFile.MenuItems.Add(new MenuItem("&Save", delegate { File.WriteAllText(sFileName, txtFile.Text); }, Shortcut.CtrlS));
        mnuFile.MenuItems.Add(new MenuItem("E&xit", delegate { frmNotepad.Close(); }));
        frmNotepad.Menu = new MainMenu(new MenuItem[] { mnuFile });
        frmNotepad.Controls.Add(txtFile);
        frmNotepad.ClientSize = new System.Drawing.Size(640, 480);
        frmNotepad.Text = Path.GetFileName(sFileName) + " - Notepad";
        Application.Run(frmNotepad);
    }
}
