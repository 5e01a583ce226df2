namespace BraveNo
{
    using System;
using System.IO;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Class implements the main window of the second UART interface
    /// </summary>
    public partial class frmManCmdInp : Form
    {
        /// <summary>
        /// Handle for main form
        /// </summary>
        private frmMain RefMain;
        
        /// <summary>
        /// Result of call to connection.CheckConnection()
        /// </summary>
        private bool m_bCommIFConnected;
        
        /// <summary>
        /// Standard constructor of form
        /// </summary>
        public frmManCmdInp()
        {
            // Designer method set up controls
            InitializeComponent();
        }

        /// <summary>
        /// Set reference to main form
        /// </summary>
        /// <param name="FrmMain">Handle of main window</param>
        public void SetMain(frmMain FrmMain)
        {
            // Save reference to main window
            this.RefMain = FrmMain;

            // Set reference in the ManualInput control too
            manualInput.SetMain(FrmMain);
        }

        /// <summary>
        /// Load default user command buttons from resource
        /// </summary>
        /// <param name="sDefButtonCfg">File with button configuration</param>
        public void Init(string sDefButtonCfg)
        {
            // Loads the default button set from the given configuration file before the form is
            // shown, so the buttons are filled even if the user never opens a file.
            manualInput.Init(sDefButtonCfg);
        }

        /// <summary>
        /// Start service of COM port
        /// </summary>
        /// <param name="bCommIFConnected">Indicate open comm state</param>
        public void StartComm(bool bCommIFConnected)
        {
            // Store commm IF connected state
            m_bCommIFConnected = bCommIFConnected;

            // Activate manual input service
            manualInput.InitializeComm();
        }

        /// <summary>
        /// Show user command buttons editor
        /// </summary>
        /// <param name="sender">Menu button</param>
        /// <param name="e">Unused</param>
        private void menItConfUsrCmd_Click(object sender, EventArgs e)
        {
            // Editing happens inside the manual input control, which owns the editor; this form
            // only forwards the menu click.
            manualInput.ShowUserCmdEditor();
        }

        /// <summary>
        /// Close connection to laser if user closes manual input window
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Unused</param>
        private void frmManCmdInp_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Starts true so that the connection check below runs only when the break command was
            // written without an exception.
            bool bCmdResult = true;

            // A failed write must not stop the form from closing, so any exception is caught and
            // only recorded in the flag.
            try
            {
                // Write break command to laser
                manualInput.WriteComm("c", false);
            }
            catch (Exception)
            {
                // Writing failed, so the port is assumed unusable and the connection check after
                // disconnecting is skipped.
                bCmdResult = false;
            }

            // Close terminal connections etc.
            manualInput.Disconnect();

            // Check laser connection if needed
            if (m_bCommIFConnected && bCmdResult)
            {
                // Check for connected CALROREX
                RefMain.connection.CheckConnection();
            }
        }

        /// <summary>
        /// Load user command buttons from file
        /// </summary>
        /// <param name="sender">Menu button</param>
        /// <param name="e">Unused</param>
        private void menItLdUsrCmd_Click(object sender, EventArgs e)
        {
            // The filter text is read from the resources before the try block, so a missing
            // resource string is not reported through the status text.
            string sFilter = RefMain.ResMsg.GetString("User_commands_files");   // "Files with user command defintions";

            // Made before the try, so the catch can dispose of it too.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            // Any failure from the dialog or from loading the file is shown in the main status bar
            // instead of being thrown to the menu handler.
            try
            {
                openFileDialog1.Filter = sFilter + " (*.bin)|*.bin";
                openFileDialog1.FilterIndex = 0;
                // Opens in the user's personal documents folder under DistanceLaser, the same
                // place the save dialog suggests.
                openFileDialog1.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                openFileDialog1.InitialDirectory += Path.DirectorySeparatorChar + "DistanceLaser";
                openFileDialog1.FileName = "UsrCmds.bin";
                // RestoreDirectory resets the process working directory after the dialog closes,
                // so relative paths used elsewhere are unaffected.
                openFileDialog1.RestoreDirectory = true;
                // Passing this as owner keeps the dialog modal to this window and not to the main
                // form.
                if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    // The editor's data is replaced first and then pushed to the buttons;
                    // reversing the two would show the old commands.
                    manualInput.usrCmdEditor.LoadData(openFileDialog1.FileName);

                    // Push file to buttons
                    manualInput.FillUsrCmd();
                }

                // Release resources
                openFileDialog1.Dispose();
            }
            catch (Exception exc)
            {
                openFileDialog1.Dispose();
                // Report errors to user
                RefMain.SetStatusText(@"menItLdUsrCmd_Click: " + exc.Message, "Error", SEVERITY.Error);
            }
        }

        /// <summary>
        /// Save user command buttons to file
        /// </summary>
        /// <param name="sender">Menu button</param>
        /// <param name="e">Unused</param>
        private void menItSvUsrCmd_Click(object sender, EventArgs e)
        {
            // Uses the same resource filter text as the load handler, so saved files show up in
            // the load dialog.
            string sFilter = RefMain.ResMsg.GetString("User_commands_files");   // "Files with user command defintions";

            // Made before the try, so the catch can dispose of it too.
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            // Write errors such as a missing folder or denied access end up in the status bar, not
            // as an unhandled exception.
            try
            {
                // Suggests the same default file name and folder as the load dialog, so save and
                // load round-trip without navigation.
                saveFileDialog1.Filter = sFilter + " (*.bin)|*.bin";
                saveFileDialog1.FilterIndex = 0;
                saveFileDialog1.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                saveFileDialog1.InitialDirectory += Path.DirectorySeparatorChar + "DistanceLaser";
                saveFileDialog1.FileName = "UsrCmds.bin";
                saveFileDialog1.RestoreDirectory = true;
                // Unlike the load dialog, this one is shown without an owner window.
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // Write definition of user commands to file
                    manualInput.usrCmdEditor.SaveData(saveFileDialog1.FileName);
                }

                // Release resources
                saveFileDialog1.Dispose();
            }
            catch (Exception exc)
            {
                saveFileDialog1.Dispose();
                // Report errors to user
                RefMain.SetStatusText(@"menItSvUsrCmd_Click: " + exc.Message, "Error", SEVERITY.Error);
            }
        }

        /// <summary>
        /// Save user commands to default data file
        /// </summary>
        private void SaveUsrCmdsDefault()
        {
            // The default file sits under the common program files folder, where writing can fail
            // without elevated rights; the error is reported and not rethrown.
            try
            {
                // Build path to default data file
                string sPath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles);
                // Concatenating with a backslash assumes the special folder path has no trailing
                // separator.
                sPath += Path.DirectorySeparatorChar + Path.Combine("DistanceLaser", "UsrCmds.bin");

                // Save configuration
                manualInput.usrCmdEditor.SaveData(sPath);
            }
            catch (Exception exc)
            {
                // Report errors to user
                RefMain.SetStatusText(@"SaveUsrCmdsDefault: " + exc.Message, "Error", SEVERITY.Error);
            }
        }

        /// <summary>
        /// Write COM trace to file in common documents
        /// </summary>
        /// <param name="sender">Menu entry</param>
        /// <param name="e">Unused</param>
        private void saveToFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Plain text filter, because the trace is written as text, unlike the binary command
            // files.
            string sFilter = RefMain.ResMsg.GetString("Text_files");   // "Simple text files";

            // Failures while writing the trace are reported under the name SaveCOMTraceToFile, not
            // under this handler's name.
            try
            {
                // The trace dialog starts in the common documents folder, unlike the command file
                // dialogs, which start in personal documents.
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Filter = sFilter + " (*.txt)|*.txt";
                saveFileDialog1.FilterIndex = 0;
                saveFileDialog1.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments);
                saveFileDialog1.InitialDirectory += Path.DirectorySeparatorChar + "DistanceLaser";
                saveFileDialog1.FileName = "COMTrace.txt";
                saveFileDialog1.RestoreDirectory = true;
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // Write COM trace to file
                    manualInput.SaveHistory(saveFileDialog1.FileName);
                }

                // Release resources
                saveFileDialog1.Dispose();
            }
            catch (Exception exc)
            {
                // Report errors to user
                RefMain.SetStatusText(@"SaveCOMTraceToFile: " + exc.Message, "Error", SEVERITY.Error);
            }
        }

        /// <summary>
        /// Center form when layout changed
        /// </summary>
        /// <param name="sender">Window</param>
        /// <param name="e">Unused</param>
        private void frmManCmdInp_Layout(object sender, LayoutEventArgs e)
        {
            // Center on parent window
            this.CenterToParent();
        }
    }
}
