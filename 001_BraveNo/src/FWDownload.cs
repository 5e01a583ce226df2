using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Security.Cryptography;
using Serial_IF;

namespace BraveNo
{
    /// <summary>
    /// Class to handle the first part of the F/W download for all  
    /// CALROREX and LSM / ELM devices.
    /// </summary>
    public class FWDownload : UserControl
    {
        #region Local Flags
        /// <summary>
        /// Gate for SetStatusText and visibleChanged: while false, both return without doing
        /// anything, so status calls and VisibleChanged events that arrive before Init are dropped,
        /// error dialogs included.
        /// </summary>
        private bool m_bInit = false;
        /// <summary>
        /// Download engine, created anew at the start of each Download_* method with a reference to
        /// this control. It is kept in a field so the catch blocks of those methods can close its
        /// port before mapping the error.
        /// </summary>
        private MyFlash_Download_Class FDL;
        private System.Windows.Forms.GroupBox gbFWDwnl;
        private System.Windows.Forms.TextBox tbVersion;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Bar for the current download phase; its maximum is set per file through SetProgressMax,
        /// and it is advanced with PerformStep or set directly.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar;
        /// <summary>
        /// Overall bar, driven by SetOverallProgress with the values 0, 5, 10, 60, 80 and 100 used
        /// in this control.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar2;
        /// <summary>
        /// True when the device is taken to be already in download mode. While false, the click
        /// handlers derive the download state from the device generation and send the
        /// enter-download command before disconnecting; while true, they only disconnect. The catch
        /// branches update it and copy it into RefMain.bFWDLMode.
        /// </summary>
        private bool m_bInFWDLMode = false;
        /// <summary>
        /// Set by SetMain; almost every member dereferences it, so SetMain must be called before
        /// any button can be clicked or status text set after Init.
        /// </summary>
        private frmMain RefMain;
        /// <summary>
        /// Progress step count computed by SelectFWFile from the file length and the block size of
        /// the chosen format; it is applied only when SetProgressMax is called with -1.
        /// </summary>
        private int iProgressSteps = 0;
        public Button btDownloadIF;
        public Button buttonModule;
        /// <summary>
        /// Device generation saved at the start of each click, put back into
        /// RefMain.deviceGeneration on the recoverable outcomes, and reset to NONE when the handler
        /// ends.
        /// </summary>
        public PageEnable.DeviceGeneration pEnOld;
        /// <summary>
        /// 0x800 = 2048 bytes. This is the CALROREX block size and the offset at which the CALROREX checksum
        /// starts.
        /// </summary>
        const int icBlockLen = 0x800;
        /// <summary>
        /// 0x16 is 22; here it only divides the file length into progress steps for the R8C and EDS
        /// file formats.
        /// </summary>
        const int iLSMBlockLen = 0x16;
        /// <summary>
        /// Timeout passed to WaitForAnswer for the "s0c" and "dlif" commands.
        /// </summary>
        private const int AnswerTimeOut = 200;
        /// <summary>
        /// Used both as a sleep time in milliseconds after "dlif" and as the iteration limit of the
        /// Industrial Ethernet polling loops. Each poll sleeps at least 1 ms, so a loop waits no
        /// less than about two seconds before throwing "Timeout:".
        /// </summary>
        const int timeOutIE = 2000;
        /// <summary>
        /// When set, Download_CALROREX_File opens the port at 19200 * 3 = 57600 baud instead of
        /// 38400 * 3 = 115200 baud; the interface click handler clears it after every attempt, on
        /// success and on error.
        /// </summary>
        private bool bModuleHalfFreq = false;
        /// <summary>
        /// Filled in by Download_Velaro_File from the active port settings index, together with the
        /// local baud rate and data bit count.
        /// </summary>
        private Serial_IF.Serial_Class.Parity activeParity;
        /// <summary>
        /// Number of bytes actually read from the last selected file; it is reset to 0 at each
        /// SelectFWFile call and gives the transfer length for the Velaro and Industrial Ethernet
        /// downloads.
        /// </summary>
        private int iBufferLength;
        public Button btDownloadIndustrialEthernet;
        /// <summary>
        /// File name without its path from the last successful file selection; only
        /// Download_Velaro_File passes it on to the download engine.
        /// </summary>
        private string ModulFWName;
        #endregion
        #region Properties
        /// <summary>
        /// Set from the identification answer in the Industrial Ethernet state machine, before
        /// SelectFWFile, so the open dialog offers the file type that matches the connected part.
        /// </summary>
        public RtePartNoEnum RtePartNumber { get; set; }
        #endregion
        /// <summary>
        /// Enumeration to handle the reading state machine.
        /// </summary>
        private enum RteDownloadStateEnum
        {
            /// <summary>
            /// Final state: the do-while loop of btDownloadIndustrialEthernet_Click exits as soon
            /// as the state is IDLE, which FINISHED sets after a successful transfer.
            /// </summary>
            FW_DL_RTE_ST_IDLE,
            /// <summary>
            /// Starting state: it sends "dlrte" and waits for the "dlrte?" echo.
            /// </summary>
            FW_DL_RTE_ST_INIT,
            FW_DL_RTE_ST_ID,
            FW_DL_RTE_ST_ID_WAIT,
            FW_DL_RTE_ST_ID_ACK,
            /// <summary>
            /// Waits for the "STARTDWLD" answer to the "D" length command before the first block is
            /// sent.
            /// </summary>
            FW_DL_RTE_ST_DOWNLOAD_START,
            /// <summary>
            /// Sends one block per pass and stays in this state until the last byte has been sent.
            /// </summary>
            FW_DL_RTE_ST_DOWNLOAD_WAIT,
            FW_DL_RTE_ST_DOWNLOAD_ACK,
            FW_DL_RTE_ST_MD5_WAIT,
            FW_DL_RTE_ST_FINISHED,
            FW_DL_RTE_ST_FAILED
        };

        /// <summary>
        /// The values equal the six-digit number read from the start of the device identification
        /// answer, which is cast straight to this type; a number not listed yields an unnamed
        /// value, and SelectFWFile then falls back to the .BIN filter.
        /// </summary>
        public enum RtePartNoEnum
        {
            RTE_PARTNO_NONE = 0,
            RTE_PARTNO_PROFINET = 500700,
            RTE_PARTNO_ETHERNETIP = 500701,
            RTE_PARTNO_ETHERCAT = 500702
        };
        /// <summary>
        /// Constructor with initialization of the user controls
        /// </summary>
        public FWDownload()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Init function to hand over the reference to the main
        /// programm for status update
        /// </summary>
        /// <param name="FrmMain"></param>
        public void SetMain(frmMain FrmMain)
        {
            // Must run before anything else uses RefMain; SetStatusText, the file selection and
            // all three click handlers read the main form's connection, resources and flags
            // through it.
            RefMain = FrmMain;
        }
        /// <summary>
        /// Mandatory dispose function for user controls
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Auto - Desinger generated component initialization
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FWDownload));
            this.gbFWDwnl = new System.Windows.Forms.GroupBox();
            this.btDownloadIndustrialEthernet = new System.Windows.Forms.Button();
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.buttonModule = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.tbVersion = new System.Windows.Forms.TextBox();
            this.btDownloadIF = new System.Windows.Forms.Button();
            this.gbFWDwnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbFWDwnl
            // 
            this.gbFWDwnl.Controls.Add(this.btDownloadIndustrialEthernet);
            this.gbFWDwnl.Controls.Add(this.progressBar2);
            this.gbFWDwnl.Controls.Add(this.buttonModule);
            this.gbFWDwnl.Controls.Add(this.progressBar);
            this.gbFWDwnl.Controls.Add(this.tbVersion);
            this.gbFWDwnl.Controls.Add(this.btDownloadIF);
            resources.ApplyResources(this.gbFWDwnl, "gbFWDwnl");
            this.gbFWDwnl.Name = "gbFWDwnl";
            this.gbFWDwnl.TabStop = false;
            // 
            // btDownloadIndustrialEthernet
            // 
            resources.ApplyResources(this.btDownloadIndustrialEthernet, "btDownloadIndustrialEthernet");
            this.btDownloadIndustrialEthernet.Name = "btDownloadIndustrialEthernet";
            this.btDownloadIndustrialEthernet.VisibleChanged += new System.EventHandler(this.visibleChanged);
            this.btDownloadIndustrialEthernet.Click += new System.EventHandler(this.btDownloadIndustrialEthernet_Click);
            // 
            // progressBar2
            // 
            resources.ApplyResources(this.progressBar2, "progressBar2");
            this.progressBar2.Name = "progressBar2";
            this.progressBar2.Step = 1;
            // 
            // buttonModule
            // 
            resources.ApplyResources(this.buttonModule, "buttonModule");
            this.buttonModule.Name = "buttonModule";
            this.buttonModule.VisibleChanged += new System.EventHandler(this.visibleChanged);
            this.buttonModule.Click += new System.EventHandler(this.buttonModule_Click);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            // 
            // tbVersion
            // 
            resources.ApplyResources(this.tbVersion, "tbVersion");
            this.tbVersion.Name = "tbVersion";
            this.tbVersion.ReadOnly = true;
            // 
            // btDownloadIF
            // 
            resources.ApplyResources(this.btDownloadIF, "btDownloadIF");
            this.btDownloadIF.Name = "btDownloadIF";
            this.btDownloadIF.VisibleChanged += new System.EventHandler(this.visibleChanged);
            this.btDownloadIF.Click += new System.EventHandler(this.btDownloadIF_Click);
            // 
            // FWDownload
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.gbFWDwnl);
            resources.ApplyResources(this, "$this");
            this.Name = "FWDownload";
            this.gbFWDwnl.ResumeLayout(false);
            this.gbFWDwnl.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Local init flag to prevent a unwanted visiblechange event
        /// </summary>
        public void Init()
        {
            // From here on, SetStatusText produces output and visibleChanged adjusts the buttons;
            // before this call both are silent.
            m_bInit = true;
        }
        /// <summary>
        /// File name without its path, set by SelectFWFile only in the Industrial Ethernet state
        /// and shown in the version box while that download runs.
        /// </summary>
        private string RteDownloadFileName = "";

        #region User interface / user action related functions
        /// <summary>
        /// Updates the Progress bar of the download dialog 
        /// </summary>
        public void ProgressBarStep()
        {
            // Advances by progressBar.Step, which SelectFWFile sets to 1; the Industrial Ethernet
            // transfer calls this once per byte sent.
            progressBar.PerformStep();
        }
        /// <summary>
        /// Updates the download dialog
        /// </summary>
        public void DoUpdate()
        {
            // Control.Update repaints any invalidated area at once, which matters while the UI
            // thread is busy inside a blocking download.
            Update();
        }
        /// <summary>
        /// Update command to force some user interface actions
        /// like switichung the colour of the text or a special paint
        /// command.
        /// It's protected in a separate functions because of its
        /// importance to the whole process
        /// </summary>
        public void MyDoEvents()
        {
            // Processes pending window messages so the dialog can repaint and react while the
            // download runs on the UI thread.
            Application.DoEvents();
        }
        /// <summary>
        /// sets the progress bar of one phase of the download
        /// </summary>
        /// <param name="iPos"></param>
        public void SetProgressBar(int iPos)
        {
            // iPos must lie between the bar's Minimum and Maximum, or setting Value throws an
            // ArgumentOutOfRangeException.
            progressBar.Value = iPos;
        }
        /// <summary>
        /// sets the progress top of phase to max
        /// </summary>
        public void SetProgressToMax()
        {
            progressBar.Value = progressBar.Maximum;
        }
        /// <summary>
        /// Updates the progress bar control
        /// </summary>
        public void UpdateProgressBar()
        {
            progressBar.Update();
        }
        /// <summary>
        /// Updates the maximum value for the progress bar of one download 
        /// phase.
        /// Depends on the size of the downloaded file
        /// </summary>
        /// <param name="iMax"></param>
        public void SetProgressMax(int iMax)
        {
            // -1 means "use the step count prepared by SelectFWFile". For example, a 10000 byte
            // D-Series file gives 10000 / 1030 + 1 = 10 steps, so the bar maximum becomes 10.
            if (iMax == -1)
            {
                progressBar.Maximum = iProgressSteps;
            }
            else
            {
                // Any other value, 0 included, becomes the maximum directly; the click handlers
                // pass 0 to collapse the bar before and after a download.
                progressBar.Maximum = iMax;
            }
        }
        /// <summary>
        /// sets the value of the overall progress bar of the download dlg
        /// </summary>
        /// <param name="iStepNumb"></param>
        public void SetOverallProgress(int iStepNumb)
        {
            // Sets the overall bar and repaints it at once, because no message processing takes
            // place between download steps.
            progressBar2.Value = iStepNumb;
            progressBar2.Update();
        }
        /// <summary>
        /// Wrapper function to update the status bar of the main tool with
        /// comprehensiv output.
        /// </summary>
        /// <param name="sTextRef"></param>
        public void SetStatusText(string sTextRef)
        {
            // Information severity writes to the main status line and opens no dialog.
            SetStatusText(sTextRef, "", SEVERITY.Information);
        }
        /// <summary>
        /// Wrapper function to update the status bar of the main tool with
        /// comprehensiv output.
        /// </summary>
        /// <param name="sTextRef"></param>
        /// <param name="sev"></param>
        public void SetStatusText(string sTextRef, SEVERITY sev)
        {
            SetStatusText(sTextRef, "", sev);
        }
        /// <summary>
        /// Wrapper function to update the status bar of the main tool with
        /// comprehensiv output.
        /// </summary>
        /// <param name="sTextRef"></param>
        /// <param name="sTitleRef"></param>
        /// <param name="sev"></param>
        public void SetStatusText(string sTextRef, string sTitleRef, SEVERITY sev)
        {
            // Before Init every call is dropped, including error dialogs raised during a failed
            // download.
            if (!m_bInit)
            {
                return;
            }
            // sTextRef is first looked up as a resource key; when no resource exists the text
            // itself is shown, so a composed text such as "btDownloadIF_Click: " plus a message
            // appears literally.
            string sMsg = RefMain.ResMsg.GetString(sTextRef);
            if (sMsg == null)
            {
                sMsg = sTextRef;
            }
            // The title follows the same rule: the key is looked up and the raw text is used when
            // no resource is found.
            string sWindowTitle = RefMain.ResMsg.GetString(sTitleRef);
            if (sWindowTitle == null)
            {
                sWindowTitle = sTitleRef;
            }

            // Message, Warning and Error open modal boxes that block until OK is pressed;
            // Information only replaces and repaints the status line. Callers often make two calls
            // with one key, first for the status line and then for the dialog.
            switch (sev)
            {
                case SEVERITY.Message:
                    MessageBox.Show(sMsg, sWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.None);
                    break;
                case SEVERITY.Information:
                    RefMain.lbStatusLine.Text = sMsg;
                    RefMain.lbStatusLine.Update();
                    break;
                case SEVERITY.Warning:
                    MessageBox.Show(sMsg, sWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                case SEVERITY.Error:
                    MessageBox.Show(sMsg, sWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    break;
                // Any other severity value produces no output.
                default:
                    break;
            }
        }
        /// <summary>
        /// sets the version text in the download dialog
        /// </summary>
        /// <param name="sText"></param>
        public void SetVersionText(string sText)
        {
            // The box is read-only for the user; the Industrial Ethernet handler shows the
            // selected file name here and resets it to "-" when it ends.
            tbVersion.Text = sText;
            tbVersion.Update();
        }
        /// <summary>
        /// Displaying a warning if the old downloadable firmware is new than the actual
        /// device firmware.
        /// </summary>
        /// <param name="iVersOld"></param>
        /// <param name="iVersNew"></param>
        /// <returns></returns>
        public bool AskUserForceDownload(int iVersOld, int iVersNew)
        {
            // Builds a Yes/No warning that shows the device version next to the file version,
            // using texts from the main form's resources.
            string sHint = RefMain.ResMsg.GetString("Inv_Soft_Vers_Proceed");
            string sDev = RefMain.ResMsg.GetString("Exist_SW_Vers");
            string sFile = RefMain.ResMsg.GetString("DWL_SW_Vers");
            string sOld = "";
            string sNew = "";
            switch (RefMain.connection.FWDLMode)
            {
                case Connection.FWDL_STATE.FWDL_READY_CALROREX_IF:
                case Connection.FWDL_STATE.FWDL_READY_DSERIES_IF:
                    // Interface versions are stored in hundredths: 123 is shown as "1.23".
                    sOld = (iVersOld / 100d).ToString("0.00");
                    sNew = (iVersNew / 100d).ToString("0.00");
                    break;
                case Connection.FWDL_STATE.FWDL_READY_R8C_EDS_IF:
                case Connection.FWDL_STATE.FWDL_READY_R8C_LSM3:
                case Connection.FWDL_STATE.FWDL_READY_R8C_LSMC:
                case Connection.FWDL_STATE.FWDL_READY_R8C_UNKNOWN:
                    // R8C versions are stored in tenths: 123 is shown as "12.3".
                    sOld = (iVersOld / 10d).ToString("0.0");
                    sNew = (iVersNew / 10d).ToString("0.0");
                    break;
                // In these states both version strings stay empty, so the dialog shows only the
                // labels.
                case Connection.FWDL_STATE.FWDL_OFF:
                    break;
                case Connection.FWDL_STATE.FWDL_CORRUPT:
                    break;
                case Connection.FWDL_STATE.FWDL_READY_LSMD_LSM4_ELM4:
                    break;
                case Connection.FWDL_STATE.FWDL_PORT_ERROR:
                    break;
                default:
                    break;
            }
            // Returns true only when the user answers Yes; closing the box or answering No gives
            // false.
            return (MessageBox.Show(sHint + "\r\n" + sDev + " : " + sOld + "\r\n" + sFile + " : " + sNew,
                RefMain.ResMsg.GetString("Inv_Soft_Vers"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes);

        }
        /// <summary>
        /// User forcing setting the download mode bit
        /// </summary>
        /// <param name="bStarted"></param>
        public void SetFWDLMode(bool bStarted)
        {
            // Lets the caller declare that the device is already in download mode, so the next
            // click skips the generation-based state selection and the enter-download command.
            m_bInFWDLMode = bStarted;
        }

        public void SetModuleHalfFreq()
        {
            // Selects the lower interface baud rate for the next interface download;
            // btDownloadIF_Click clears it again afterwards.
            bModuleHalfFreq = true;
        }
        public void ClearModuleHalfFreq()
        {
            bModuleHalfFreq = false;
        }
        /// <summary>
        /// User forced file selection for download
        /// The whole file is loaded from the user selected file and
        /// stored into the arry buffer.
        /// </summary>
        /// <param name="buffer"></param>
        public void SelectFWFile(ref Byte[] buffer, bool bModule)
        {
            // preparing the standard open file dialog for the download process 
            OpenFileDialog openFileDialog = new OpenFileDialog();

            // The filter depends on the download state, so the caller must set
            // RefMain.connection.FWDLMode before calling. States without a case leave the filter
            // empty, and the dialog then lists every file.
            switch (RefMain.connection.FWDLMode)
            {
                case Connection.FWDL_STATE.FWDL_READY_R8C_LSM3:
                    SetStatusText("Select_MOD");
                    openFileDialog.Filter = RefMain.ResMsg.GetString("Module_FW_Files") + " (*.lsm)|*.lsm";
                    break;
                case Connection.FWDL_STATE.FWDL_READY_R8C_LSMC:
                    SetStatusText("Select_MOD");
                    openFileDialog.Filter = RefMain.ResMsg.GetString("Module_FW_Files") + " (*.dlm)|*.dlm";
                    break;
                case Connection.FWDL_STATE.FWDL_READY_R8C_UNKNOWN:
                    SetStatusText("Select_MOD");
                    // The visible description names *.lsm, but the pattern accepts .lsm, .dlm and
                    // .eds files.
                    openFileDialog.Filter = RefMain.ResMsg.GetString("Module_FW_Files") + " (*.lsm)|*.lsm;*.dlm;*.eds";
                    break;
                case Connection.FWDL_STATE.FWDL_READY_LSMD_LSM4_ELM4:
                    SetStatusText("Select_MOD");
                    openFileDialog.Filter = RefMain.ResMsg.GetString("Module_FW_Files") + " (*.dlm)|*.dlm";
                    break;
                case Connection.FWDL_STATE.FWDL_READY_R8C_EDS_IF:
                    SetStatusText("Select_IF");
                    openFileDialog.Filter = RefMain.ResMsg.GetString("IF_Files") + " (*.eds)|*.eds";
                    break;
                case Connection.FWDL_STATE.FWDL_READY_CALROREX_IF:
                case Connection.FWDL_STATE.FWDL_READY_DSERIES_IF:
                    SetStatusText("Select_IF");
                    openFileDialog.Filter = RefMain.ResMsg.GetString("IF_Files") + " (*.calrorex)|*.calrorex";
                    break;
                case Connection.FWDL_STATE.FWDL_READY_IndustrialEthernet:
                    SetStatusText("Select_IE");
                    // The Industrial Ethernet extension follows the part number read from the
                    // device; an unknown or unset number falls back to *.BIN.
                    switch (RtePartNumber)
                    {
                        case RtePartNoEnum.RTE_PARTNO_PROFINET:
                            openFileDialog.Filter = RefMain.ResMsg.GetString("PN_Files") + " (*.PN)|*.PN";
                            break;
                        case RtePartNoEnum.RTE_PARTNO_ETHERNETIP:
                            openFileDialog.Filter = RefMain.ResMsg.GetString("EIP_Files") + " (*.EIP)|*.EIP";
                            break;
                        case RtePartNoEnum.RTE_PARTNO_ETHERCAT:
                            openFileDialog.Filter = RefMain.ResMsg.GetString("ECAT_Files") + " (*.ECAT)|*.ECAT";
                            break;
                        default:
                            openFileDialog.Filter = RefMain.ResMsg.GetString("IE_Files") + " (*.BIN)|*.BIN";
                            break;
                    }
                    break;
                default:
                    break;
            }
            // setting the default installation directory as file choice default 
            openFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            openFileDialog.InitialDirectory += Path.DirectorySeparatorChar + "DistanceLaser";
            openFileDialog.FilterIndex = 1;
            // RestoreDirectory puts the process working directory back after the dialog closes, so
            // the file choice does not change later relative paths.
            openFileDialog.RestoreDirectory = true;
            // just testing, the user can abort and get back to the safe download mode
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                openFileDialog.Dispose();
                SetStatusText("File_Choice_Cancelled");
                switch (RefMain.connection.FWDLMode)
                {
                    case Connection.FWDL_STATE.FWDL_READY_IndustrialEthernet:
                        throw new Exception("Cancelled:");
                    default:
                        throw new Exception("Cancelled.");
                }
            }
            Stream myStream;
            int iBytesRead = 0;

            // Cleared first, so a failed selection leaves no stale length from an earlier file.
            iBufferLength = 0;
            // open the file and copy it into the buffer arry
            // if the file operation exits with an exception the
            // saving frame has to be imported. This is the reason for
            // using exceptions in this case
            if ((myStream = openFileDialog.OpenFile()) != null)
            {
                long fileLength = myStream.Length;
                int starter = 0;
                // Requests the whole file in one Read at offset 0. The buffer size comes from the
                // caller: 0x100000 = 1048576 bytes for the interface and Industrial Ethernet paths
                // and 0x40000 = 262144 bytes for modules. A longer file makes Read throw an
                // ArgumentException, which reaches the caller's default branch.
                iBytesRead = myStream.Read(buffer, starter, (int)fileLength);
                // Records the count Read returned, which the Velaro and Industrial Ethernet
                // transfers use as the data length.
                iBufferLength = iBytesRead;
                fileLength = myStream.Position;
                // check for a complete arry of data
                if (iBytesRead < 2048)
                {
                    myStream.Close();
                    openFileDialog.Dispose();
                    SetStatusText("Invalid_Flash_File");
                    SetStatusText("Invalid_Flash_File", "Flash_file_error", SEVERITY.Error);
                    throw new Exception("OfflineFWDL.");
                }
                myStream.Close();
                // Kept only after a successful read; Download_Velaro_File hands it to the download
                // engine.
                ModulFWName = Path.GetFileName(openFileDialog.FileName);
            }
            else
            {
                openFileDialog.Dispose();
                SetStatusText("File_Open_Error");
                SetStatusText("File_Open_Error", "Flash_file_error", SEVERITY.Error);
                throw new Exception("OfflineFWDL.");
            }
            // LSMD / LSM4 / ELM4 files skip the checksum test and the progress setup, so
            // iProgressSteps keeps its value from the previous selection.
            if (RefMain.connection.FWDLMode != Connection.FWDL_STATE.FWDL_READY_LSMD_LSM4_ELM4)
            {
                // Testing the file checksum
                FileInfo myFile = new FileInfo(openFileDialog.FileName);
                // LRF / FLS is checked for the file checksum
                if (RefMain.connection.FWDLMode == Connection.FWDL_STATE.FWDL_READY_CALROREX_IF)
                {
                    // CALROREX files are summed from offset 0x800 onward, and the expected value
                    // sits at bytes 100 and 101.
                    TestCALROREXCheckSum(buffer, (int)myFile.Length);
                }
                else if (RefMain.connection.FWDLMode == Connection.FWDL_STATE.FWDL_READY_DSERIES_IF)
                {
                    // D-Series interface files are summed from offset 1030 onward, and the
                    // expected value sits at bytes 120 and 121.
                    TestCheckSum(buffer, 1030, (int)myFile.Length);
                }
                else if (RefMain.connection.FWDLMode == Connection.FWDL_STATE.FWDL_READY_IndustrialEthernet)
                {
                    // Industrial Ethernet files get no checksum test here; the transfer is checked
                    // later by comparing MD5 digests with the device.
                    string path = openFileDialog.FileName;
                    RteDownloadFileName = Path.GetFileName(path);
                }
                else
                {
                    // Every remaining state (the R8C module and EDS interface formats) uses the
                    // trailing two-byte checksum.
                    TestR8CCheckSum(buffer, (int)myFile.Length);
                    // toggle the last two digits to force the module to reset
                    // to normal mode
                    buffer.SetValue((Byte)0x00, myFile.Length - 2);
                    buffer.SetValue((Byte)0x00, myFile.Length - 1);
                }
                // setting the progressbars to the according values
                progressBar.Step = 1;
                // A provisional maximum of 20; the click handlers later call SetProgressMax to
                // replace it.
                progressBar.Maximum = 20;
                progressBar.Value = 0;
                // calculating the download steps for use in the 
                // step download
                if (RefMain.connection.FWDLMode == Connection.FWDL_STATE.FWDL_READY_CALROREX_IF)
                {
                    // Progress steps equal the number of blocks plus one. For example, a 10 000
                    // byte CALROREX file gives 10000 / 2048 + 1 = 5 steps. SetProgressMax(-1) later
                    // applies this count as the bar maximum.
                    iProgressSteps = ((int)myFile.Length / icBlockLen) + 1;
                }
                else if (RefMain.connection.FWDLMode == Connection.FWDL_STATE.FWDL_READY_DSERIES_IF
                    || RefMain.connection.FWDLMode == Connection.FWDL_STATE.FWDL_READY_IndustrialEthernet)
                {
                    // D-Series and Industrial Ethernet files share the 1030 divisor; for example,
                    // a 5000 byte file gives 5000 / 1030 + 1 = 5 steps.
                    iProgressSteps = ((int)myFile.Length / 1030) + 1;
                }
                else
                {
                    // R8C formats use the 22 byte divisor; for example, a 1000 byte file gives
                    // 1000 / 22 + 1 = 46 steps.
                    iProgressSteps = ((int)myFile.Length / iLSMBlockLen) + 1;
                }
            }
            // Disposed here for every file type, the LSMD / LSM4 / ELM4 path included.
            openFileDialog.Dispose();
        }
        #endregion
        #region file checksum testing
        /// <summary>
        /// this function is adding all CALROREX c file words but starting at the second block
        /// to check the overall checksum of the file.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="iLen"></param>
        private void TestCALROREXCheckSum(Byte[] buffer, int iLen)
        {
            // The sum is 16 bits wide and wraps modulo 65536, so a sum of 65537 compares as 1.
            UInt16 ui16Sum = 0;
            // The file must be longer than the 0x800 byte block; otherwise there is nothing to
            // sum, and "OfflineFWDL." is thrown after the error dialog.
            if (iLen > icBlockLen)
            {
                try
                {
                    // Adds single bytes, not words: trailing bytes 0x01, 0x02 and 0xFF give 0x0102
                    // = 258.
                    for (int kk = icBlockLen; kk < iLen; kk++)
                    {
                        ui16Sum += buffer[kk];
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                SetStatusText("File_too_short");
                SetStatusText("File_too_short", "Flash_file_error", SEVERITY.Error);
                throw new Exception("OfflineFWDL.");
            }
            // The expected CALROREX checksum is stored big-endian: byte 100 is the high byte and byte
            // 101 the low byte.
            if (ui16Sum != (UInt16)((buffer[100] << 8) | (buffer[101])))
            {
                SetStatusText("File_check_sum_wrong");
                SetStatusText("File_check_sum_wrong", "Flash_file_error", SEVERITY.Error);
                throw new Exception("OfflineFWDL.");
            }
            SetStatusText("File_Checksum_OK");
            // The half-second pause keeps "File_Checksum_OK" visible on the status line before the
            // next message replaces it; it blocks the UI thread.
            Thread.Sleep(500);
        }
        /// <summary>
        /// this function is adding all CALROREX c file words but starting at the second block
        /// to check the overall checksum of the file.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="iLen"></param>
        private void TestCheckSum(Byte[] buffer, int iBlockLength, int iLen)
        {
            // Same rule as TestCALROREXCheckSum, but the summed range starts at iBlockLength, which is
            // 1030 for D-Series interface files.
            UInt16 ui16Sum = 0;
            // iLen must exceed iBlockLength; for a 1040 byte D-Series file, only bytes 1030 to
            // 1039 are summed.
            if (iLen > iBlockLength)
            {
                try
                {
                    for (int kk = iBlockLength; kk < iLen; kk++)
                    {
                        // Byte-wise 16-bit wrapping sum, as in the CALROREX test.
                        ui16Sum += buffer[kk];
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                SetStatusText("File_too_short");
                SetStatusText("File_too_short", "Flash_file_error", SEVERITY.Error);
                throw new Exception("OfflineFWDL.");
            }
            // Unlike the CALROREX format, this checksum is stored little-endian: byte 120 is the low
            // byte and byte 121 the high byte.
            if (ui16Sum != (UInt16)((buffer[120]) | (buffer[121] << 8)))
            {
                SetStatusText("File_check_sum_wrong");
                SetStatusText("File_check_sum_wrong", "Flash_file_error", SEVERITY.Error);
                throw new Exception("OfflineFWDL.");
            }
            SetStatusText("File_Checksum_OK");
            // Same half-second pause as the other checksum tests, so the OK message stays
            // readable.
            Thread.Sleep(500);
        }
        /// <summary>
        /// this function is adding all R8C file words but starting at the first block
        /// to check the overall checksum of the file.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="iLen"></param>
        private void TestR8CCheckSum(Byte[] buffer, int iLen)
        {
            UInt16 ui16Sum = 0;
            // Guards on the array size; SelectFWFile has already rejected files shorter than 2048
            // bytes before this runs.
            if (buffer.Length > 2)
            {
                // Sums every byte except the last two, which hold the expected value; for the
                // bytes 10, 20, 30, 0x00, 0x3C the sum of 60 equals 0x003C.
                for (int kk = 0; kk < iLen - 2; kk++)
                {
                    ui16Sum += buffer[kk];
                }
            }
            else
            {
                SetStatusText("File_too_short");
                SetStatusText("File_too_short", "Flash_file_error", SEVERITY.Error);
                throw new Exception("OfflineFWDL.");
            }
            // The expected value is big-endian: the second-to-last byte is the high byte and the
            // last byte the low byte.
            UInt16 ui16Soll = (UInt16)((buffer[iLen - 2] << 8) | buffer[iLen - 1]);
            if (ui16Sum != ui16Soll)
            {
                SetStatusText("File_check_sum_wrong");
                SetStatusText("File_check_sum_wrong", "Flash_file_error", SEVERITY.Error);
                throw new Exception("OfflineFWDL.");
            }
            SetStatusText("File_Checksum_OK");
            // Same half-second pause so the OK message stays visible.
            Thread.Sleep(500);
        }
        #endregion
        /// <summary>
        /// Called when the user starts the download of eds3 / LRF / FLS IF module
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btDownloadIF_Click(Object sender, EventArgs e)
        {
            // The current generation is saved so the recoverable outcomes can restore it, and the
            // main form is disabled so no other input reaches it while the blocking download runs.
            pEnOld = RefMain.deviceGeneration;
            RefMain.Enabled = false;

            // The three button states are captured before anything changes, so Online, OnlineWait
            // and Cancelled can give them back.
            bool bDLIFButtonState = this.btDownloadIF.Enabled;
            bool bDLButtonState = this.buttonModule.Enabled;
            bool bDLIndustrialEthernetButtonState = this.btDownloadIndustrialEthernet.Enabled;
            try
            {
                // trying to load the flash stream into the buffer
                byte[] buffer = new Byte[0x100000];
                // in offline mode the correct FWUP state is found for unknown modules
                if (m_bInFWDLMode == false)
                {
                    // Offline start: the download state is derived from the device generation.
                    // EDS_C selects the R8C interface path, D_SERIES selects the D-Series
                    // interface path, and everything else selects CALROREX. Online (m_bInFWDLMode)
                    // keeps the state that is already set.
                    if (RefMain.deviceGeneration == PageEnable.DeviceGeneration.EDS_C)
                    {
                        RefMain.connection.FWDLMode = Connection.FWDL_STATE.FWDL_READY_R8C_EDS_IF;
                    }
                    else if (RefMain.deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        RefMain.connection.FWDLMode = Connection.FWDL_STATE.FWDL_READY_DSERIES_IF;
                    }
                    else
                    {
                        RefMain.connection.FWDLMode = Connection.FWDL_STATE.FWDL_READY_CALROREX_IF;
                    }
                }
                // Buttons are disabled before the file dialog opens, so the Cancelled branch
                // re-enables them from the saved states.
                btDownloadIF.Enabled = false;
                buttonModule.Enabled = false;
                btDownloadIndustrialEthernet.Enabled = false;
                // Any failed or cancelled selection throws here and skips every device command
                // below, leaving the device untouched.
                SelectFWFile(ref buffer, false);
                // FW_DL makes visibleChanged leave the buttons alone for as long as the download
                // runs.
                RefMain.deviceGeneration = PageEnable.DeviceGeneration.FW_DL;
                // For an EDS interface whose RS232 switch is off, any running tracking is stopped
                // with "s0c", and all tracking, auto-start and buffering flags and readouts are
                // cleared before the link is dropped.
                if ((RefMain.connection.FWDLMode == Connection.FWDL_STATE.FWDL_READY_R8C_EDS_IF) &&
                    (RefMain.bEDS_EnableRS232 == false))
                {
                    // The WaitForAnswer result is not checked here; the sequence continues either
                    // way.
                    RefMain.connection.WaitForAnswer("s0c", "g0?", AnswerTimeOut, false);
                    RefMain.bTrackingStarted = false;
                    RefMain.bUserTrackingStarted = false;
                    RefMain.bTrackingBufferingStarted = false;
                    RefMain.bUserTrackingBufferingStarted = false;
                    RefMain.bAutoStartConfigStarted = false;
                    RefMain.bUserAutoStartConfigStarted = false;
                    RefMain.AutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
                    RefMain.autoStart.unCheck();
                    RefMain.UserAutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
                    RefMain.UserAutoStart.unCheck();
                    RefMain.trackingBuffering.trackingbufferingControl.StopReadOut();
                    RefMain.UserTrackingBuffering.trackingbufferingControl.StopReadOut();
                    RefMain.AutoStartConfigBufferingControl.StopReadOut();
                    RefMain.UserAutoStartConfigBufferingControl.StopReadOut();

                }
                // The "do not switch off" warning is shown only when no startup command button
                // configuration is set.
                if (RefMain.StartupCmdButtonConfig == String.Empty)
                {
                    SetStatusText("DONT_SWITCH_OFF");
                    SetStatusText("DONT_SWITCH_OFF", "Start_Dwnld", SEVERITY.Warning);
                }
                SetOverallProgress(5);
                // A maximum of 0 collapses the phase bar until the download engine sets its own
                // range.
                SetProgressMax(0);
                // if the programm is in offline mode then the module has to be set in
                // download mode before the communication is closed
                if (false == m_bInFWDLMode)
                {
                    // full check for new CALROREX_C / FLS modules.
                    // with some testing the new generation of laser modules are getting ready for
                    // individual and fast downloading too.
                    // It would be nice to know the version, but stopping the laser operation is
                    // not wanted just for this information.
                    // 
                    int iResult = RefMain.connection.WaitForAnswer("dlif", "dlif?", AnswerTimeOut, false);
                    if (0 == iResult)
                    {
                        SetStatusText("DL_Enter_Seq_Stall");
                        SetStatusText("DL_Enter_Seq_Stall", "Download_error", SEVERITY.Error);
                        throw new Exception("Restart.");
                    }
                    // The device is left in download mode and the main connection is closed; the
                    // pause below reuses timeOutIE as 2000 milliseconds.
                    RefMain.connection.Disconnect();
                    // to avoid a very slow DLM / EDSC module to have problems with repeated communication
                    // start it is bedtime now.
                    Thread.Sleep(timeOutIE);
                }
                else
                {
                    // Already in download mode: only the connection is released so the download
                    // engine can open the port itself.
                    RefMain.connection.Disconnect();
                }
                // Cleared for the whole transfer; the catch block copies m_bInFWDLMode back
                // afterwards, while a run that returns without an exception leaves it false.
                RefMain.bFWDLMode = false;
                //Handling for the  download type using 
                // HSCAN instead of the standard RS232 calls
                if (RefMain.connection.FWDLMode == Connection.FWDL_STATE.FWDL_READY_CALROREX_IF
                    || RefMain.connection.FWDLMode == Connection.FWDL_STATE.FWDL_READY_DSERIES_IF)
                {
                    // CALROREX and D-Series interfaces use the fast interface download; every
                    // other interface state, in practice the EDS R8C interface, uses the R8C
                    // download.
                    Download_CALROREX_File(RefMain.connection.MyRS232, buffer, bModuleHalfFreq);
                }
                else
                {
                    Download_R8C_File(RefMain.connection.MyRS232, buffer);
                }
                // Reset after every attempt, so the lower baud rate has to be selected again
                // before each interface download.
                bModuleHalfFreq = false;
            }
            catch (Exception ExSeri)
            {
                // since all serial exceptions are filtered by the main programm using the switch statement the
                // unique error has to be downsized to the unique part of the those strings.
                string sTmp = (ExSeri.ToString().Replace("System.Exception: ", ""));
                // Exception.ToString starts with the type name and message and ends with the stack
                // trace. After the prefix is removed, "Online.\r\n   at ..." is cut at the first
                // dot to "Online". A text with no dot, or a dot at index 0, gives an empty key and
                // reaches the default branch.
                int iDot = sTmp.IndexOf('.');
                sTmp = (iDot > 0) ? sTmp.Substring(0, iDot) : "";
                bModuleHalfFreq = false;
                SetOverallProgress(0);
                SetProgressMax(0);
                // The outcome words come from the Download_* methods, the file selection and the
                // entry sequence above; an exception of another type keeps its own type name in
                // front and also falls to the default branch.
                switch (sTmp)
                {
                    // some low error can be directly handled down here
                    case "Online":
                        // Recoverable error: the old generation is restored, the tool stays in
                        // download mode, and the buttons are re-enabled for a retry.
                        RefMain.deviceGeneration = pEnOld;
                        m_bInFWDLMode = true;
                        btDownloadIF.Enabled = bDLIFButtonState;
                        buttonModule.Enabled = bDLButtonState;
                        btDownloadIndustrialEthernet.Enabled = bDLIndustrialEthernetButtonState;
                        break;
                    case "OfflineFWDL":
                        // The file was rejected before the device was contacted, so only the
                        // generation and the mode flag are reset; the button states are left as
                        // they are.
                        RefMain.deviceGeneration = pEnOld;
                        m_bInFWDLMode = false;
                        break;
                    case "OnlineWait":
                        // some devices require a power cycle to safely switch back to 
                        // normal operation mode
                        RefMain.deviceGeneration = pEnOld;
                        m_bInFWDLMode = true;
                        // The instruction dialog is modal, so the user must acknowledge it before
                        // the buttons become usable again.
                        SetStatusText("Wait_Yellow_LED");
                        SetStatusText("Wait_Yellow_LED", "Instruction", SEVERITY.Message);
                        btDownloadIF.Enabled = bDLIFButtonState;
                        buttonModule.Enabled = bDLButtonState;
                        btDownloadIndustrialEthernet.Enabled = bDLIndustrialEthernetButtonState;
                        break;
                    // Reached both after a successful download (FD_Err_124) and for a CALROREX
                    // timeout; EndDownload resets the UI and CheckConnection is asked to
                    // re-establish the normal connection.
                    case "Offline":
                        // transparent tell the user to try in offline mode
                        // this error is only thrown for not existing / cabled modules
                        // so no error message needed here
                        // this flag is set to avoid automatic reconnect
                        EndDownload();
                        m_bInFWDLMode = false;
                        RefMain.connection.CheckConnection();
                        break;
                    // EndDownload resets the UI, and two modal instruction dialogs ask the user to
                    // restart the device.
                    case "Restart":
                        // the downloading is also possible after retart, but
                        // is not yet supported.
                        EndDownload();
                        m_bInFWDLMode = false;
                        SetStatusText("Restart_Device");
                        SetStatusText("Restart_Device", "Instruction", SEVERITY.Message);
                        SetStatusText("DownloadError_Line3");
                        SetStatusText("DownloadError_Line3", "Instruction", SEVERITY.Message);
                        break;
                    // Raised for port errors (FD_Err_126); the user is told to restart this
                    // program.
                    case "UtilityRestart":
                        // the downloading is also possible after retart, but
                        // is not yet supported.
                        EndDownload();
                        m_bInFWDLMode = false;
                        SetStatusText("Restart_Util_SW");
                        SetStatusText("Restart_Util_SW", "Instruction", SEVERITY.Message);
                        break;
                    // Nothing reached the device, so only the buttons are restored; the FWDLMode
                    // set above stays as it is.
                    case "Cancelled":
                        btDownloadIF.Enabled = bDLIFButtonState;
                        buttonModule.Enabled = bDLButtonState;
                        btDownloadIndustrialEthernet.Enabled = bDLIndustrialEthernetButtonState;
                        break;
                    default:
                        // The raw exception message is shown in an error dialog; the generation
                        // stays FW_DL if the failure happened after the file selection.
                        SetStatusText("btDownloadIF_Click: " + ExSeri.Message, "Error", SEVERITY.Error);
                        break;
                }
                // The main form mirrors the final mode flag, so it knows whether the device is
                // still in download mode.
                RefMain.bFWDLMode = m_bInFWDLMode;
            }
            // Runs after both the normal path and every handled error, giving input back to the
            // main form.
            pEnOld = PageEnable.DeviceGeneration.NONE;
            RefMain.Enabled = true;
        }
        /// <summary>
        /// Setting the download state to off and allow a new download condition
        /// </summary>
        private void EndDownload()
        {
            // Leaves download mode, zeroes both bars and sets the generation to NONE, so
            // visibleChanged disables the interface and Industrial Ethernet buttons on its next
            // call.
            m_bInFWDLMode = false;
            SetProgressBar(0);
            SetOverallProgress(0);
            RefMain.deviceGeneration = PageEnable.DeviceGeneration.NONE;
            // Switches the main form back to its first tab and re-enables the tab control, then
            // processes pending messages so the change is drawn at once.
            RefMain.tabMain.SelectedIndex = 0;
            RefMain.tabMain.Enabled = true;
            Application.DoEvents();
        }
        /// <summary>
        /// This function downloads the modules that follow the E-Phone protocol
        /// using the active port settings.
        /// </summary>
        private void Download_Velaro_File(Serial_IF.Serial_Class RS232, byte[] buffer)
        {
            int result = 0;
            int iBaudRate = 0;
            int iBits = 0;
            try
            {
                // A fresh engine receives this control, the serial object and the module file name
                // for each download.
                FDL = new MyFlash_Download_Class(this);
                FDL.SetSerialClassRef(ref RS232);
                FDL.SetModulFWName(ModulFWName);
                // The main connection closes its port, and the short pause separates closing and
                // reopening the same port.
                RefMain.connection.CloseComm();
                System.Threading.Thread.Sleep(100);
                // The returned index selects the port settings: for example, 4 gives 2400 baud
                // with 7 data bits and even parity, and any index outside 0 to 11 gives 115200
                // baud with 8 data bits and no parity.
                result = RefMain.connection.GetActivePortSettings();
                switch (result)
                {
                    case 0:
                        iBaudRate = 1200;
                        iBits = 8;
                        activeParity = Serial_Class.Parity.NOPARITY;
                        break;
                    case 1:
                        iBaudRate = 9600;
                        iBits = 8;
                        activeParity = Serial_Class.Parity.NOPARITY;
                        break;
                    case 2:
                        iBaudRate = 19200;
                        iBits = 8;
                        activeParity = Serial_Class.Parity.NOPARITY;
                        break;
                    case 3:
                        iBaudRate = 1200;
                        iBits = 7;
                        activeParity = Serial_Class.Parity.EVENPARITY;
                        break;
                    case 4:
                        iBaudRate = 2400;
                        iBits = 7;
                        activeParity = Serial_Class.Parity.EVENPARITY;
                        break;
                    case 5:
                        iBaudRate = 4800;
                        iBits = 7;
                        activeParity = Serial_Class.Parity.EVENPARITY;
                        break;
                    case 6:
                        iBaudRate = 9600;
                        iBits = 7;
                        activeParity = Serial_Class.Parity.EVENPARITY;
                        break;
                    case 7:
                        iBaudRate = 19200;
                        iBits = 7;
                        activeParity = Serial_Class.Parity.EVENPARITY;
                        break;
                    case 8:
                        iBaudRate = 38400;
                        iBits = 8;
                        activeParity = Serial_Class.Parity.NOPARITY;
                        break;
                    case 9:
                        iBaudRate = 38400;
                        iBits = 7;
                        activeParity = Serial_Class.Parity.EVENPARITY;
                        break;
                    case 10:
                        iBaudRate = 115200;
                        iBits = 8;
                        activeParity = Serial_Class.Parity.NOPARITY;
                        break;
                    case 11:
                        iBaudRate = 115200;
                        iBits = 7;
                        activeParity = Serial_Class.Parity.EVENPARITY;
                        break;
                    default:
                        iBaudRate = 115200;
                        iBits = 8;
                        activeParity = Serial_Class.Parity.NOPARITY;
                        break;
                }
                // A failed open is turned into an "FD_Err_126" text, which the catch below reports
                // and rethrows as "Restart.".
                if (FDL.OpenPort(RefMain.connection.GetActivePort(), iBaudRate, iBits, activeParity) == false)
                {
                    throw new Exception("FD_Err_126: Port error.");
                }
                // The transfer runs only in the LSMD / LSM4 / ELM4 state; in any other state the
                // port is opened and closed again without sending data.
                if (RefMain.connection.FWDLMode == Connection.FWDL_STATE.FWDL_READY_LSMD_LSM4_ELM4)
                {
                    FDL.Download_Velaro_Modul(buffer, iBufferLength);
                }
                FDL.ClosePort();
                // A return without an exception counts as finished: the generation is set to NONE
                // and the caller skips its catch block.
                RefMain.deviceGeneration = PageEnable.DeviceGeneration.NONE;
                return;
            }
            catch (System.Exception e)
            {
                // The port is closed first, as in Download_R8C_File, so a retry can open it again.
                FDL.ClosePort();
                // The key is the text before the first ':', so "FD_Err_125: ..." becomes
                // "FD_Err_125".
                string sTmp = (e.ToString().Replace("System.Exception: ", ""));
                int i = sTmp.IndexOf(':');
                string sOut = sTmp;
                if (i > 0)
                {
                    sOut = sTmp.Substring(0, i);
                }
                switch (sOut)
                {
                    case "FD_Err_104":
                        SetStatusText("Wrong_Sys_Param_Vers");
                        SetStatusText("Wrong_Sys_Param_Vers", "Flash_file_error", SEVERITY.Warning);
                        throw new Exception("Restart.");
                    case "FD_Err_125":
                        SetStatusText("Checksum_Failed");
                        SetStatusText("Checksum_Failed", "Download_error", SEVERITY.Warning);
                        throw new Exception("Restart.");
                    // The engine reports success as the exception FD_Err_124, which becomes
                    // "Offline." so the caller runs EndDownload and reconnects.
                    case "FD_Err_124":
                        SetStatusText("Download_Successful");
                        throw new Exception("Offline.");
                    default:
                        // For any other code, the text after ": " through the next '.' is shown as
                        // the status and error message, and the caller is told "Restart.".
                        int iPos = sTmp.IndexOf('.', i, sTmp.Length - i);
                        if (iPos > 0)
                        {
                            sTmp = sTmp.Substring(i + 2, iPos - i - 1);
                        }
                        SetStatusText(sTmp);
                        SetStatusText(sTmp, "Error", SEVERITY.Error);
                        throw new Exception("Restart.");
                }
            }
        }
        /// <summary>
        /// This function download the R8C module using the flash download procedure
        /// </summary>
        private void Download_R8C_File(Serial_IF.Serial_Class RS232, byte[] buffer)
        {
            try
            {
                // Same setup as the Velaro download, but the port is opened at a fixed 38400 baud
                // with the engine's default framing.
                FDL = new MyFlash_Download_Class(this);
                FDL.SetSerialClassRef(ref RS232);
                RefMain.connection.CloseComm();
                // The overall bar moves to 10 percent before the port is reopened.
                SetOverallProgress(10);
                System.Threading.Thread.Sleep(100);
                if (FDL.OpenPort(RefMain.connection.GetActivePort(), 38400) == false)
                {
                    throw new Exception("FD_Err_126: Port error.");
                }
                // On success the engine returns without an exception, the port is closed and the
                // method returns normally.
                FDL.Download_R8C(buffer);
                FDL.ClosePort();
            }
            catch (System.Exception e)
            {
                FDL.ClosePort();
                string sTmp = (e.ToString().Replace("System.Exception: ", ""));
                int i = sTmp.IndexOf(':');
                string sOut = sTmp;
                if (i > 0)
                {
                    sOut = sTmp.Substring(0, i);
                }
                // In the R8C mapping, most device errors end in "Restart.", a wrong start
                // character (FD_Err_100) in "Online.", a port error (FD_Err_126) in
                // "UtilityRestart." and success (FD_Err_124) in "Offline.".
                switch (sOut)
                {
                    case "FD_Err_100":
                        SetStatusText("Wrong_Start_Character");
                        SetStatusText("Wrong_Start_Character", "Flash_file_error", SEVERITY.Warning);
                        throw new Exception("Online.");
                    case "FD_Err_101":
                        SetStatusText("Start_Char_No_Answer");
                        SetStatusText("Start_Char_No_Answer", "Flash_file_error", SEVERITY.Warning);
                        throw new Exception("Restart.");
                    case "FD_Err_102":
                        SetStatusText("Wrong_Start_Sequence");
                        SetStatusText("Wrong_Start_Sequence", "Flash_file_error", SEVERITY.Warning);
                        throw new Exception("Restart.");
                    case "FD_Err_103":
                        SetStatusText("Wrong_Dev_Gen");
                        SetStatusText("Wrong_Dev_Gen", "Flash_file_error", SEVERITY.Warning);
                        throw new Exception("Restart.");
                    case "FD_Err_104":
                        SetStatusText("Wrong_Sys_Param_Vers");
                        SetStatusText("Wrong_Sys_Param_Vers", "Flash_file_error", SEVERITY.Warning);
                        throw new Exception("Restart.");
                    case "FD_Err_105":
                        // Only the status line is updated for this code; no dialog is shown before
                        // the restart instructions.
                        SetStatusText("Inv_Soft_Vers");
                        throw new Exception("Restart.");
                    case "FD_Err_111":
                        SetStatusText("Wrong_Flash_API_Ver");
                        SetStatusText("Wrong_Flash_API_Ver", "Download_error", SEVERITY.Error);
                        throw new Exception("Restart.");
                    case "FD_Err_120":
                        SetStatusText("Device_Timeout");
                        SetStatusText("Device_Timeout", "Download_error", SEVERITY.Error);
                        throw new Exception("Restart.");
                    case "FD_Err_121":
                        SetStatusText("Large_RAM_Block");
                        SetStatusText("Large_RAM_Block", "Download_error", SEVERITY.Error);
                        throw new Exception("Restart.");
                    case "FD_Err_122":
                        SetStatusText("RAM_Program");
                        SetStatusText("RAM_Program", "Download_error", SEVERITY.Error);
                        throw new Exception("Restart.");
                    case "FD_Err_124":
                        SetStatusText("Download_Successful");
                        throw new Exception("Offline.");
                    case "FD_Err_125":
                        SetStatusText("Checksum_Failed");
                        SetStatusText("Checksum_Failed", "Download_error", SEVERITY.Warning);
                        throw new Exception("Restart.");
                    case "FD_Err_126":
                        SetStatusText("Port_Error");
                        SetStatusText("Port_Error", "Download_error", SEVERITY.Error);
                        throw new Exception("UtilityRestart.");
                    case "FD_Err_137":
                        SetStatusText("API_Fail_Erase");
                        SetStatusText("API_Fail_Erase", "Download_error", SEVERITY.Error);
                        throw new Exception("Restart.");
                    case "FD_Err_140":
                        SetStatusText("API_Fail_Program");
                        SetStatusText("API_Fail_Program", "Download_error", SEVERITY.Error);
                        throw new Exception("Restart.");
                    default:
                        // For any other code, the text after ": " through the next '.' is shown,
                        // and the outcome is "Restart.".
                        int iPos = sTmp.IndexOf('.', i, sTmp.Length - i);
                        if (iPos > 0)
                        {
                            sTmp = sTmp.Substring(i + 2, iPos - i - 1);
                        }
                        SetStatusText(sTmp);
                        SetStatusText(sTmp, "Error", SEVERITY.Error);
                        throw new Exception("Restart.");
                }
            }
        }
        /// <summary>
        /// This function downloads the CALROREX-C / FLS-C modules.
        /// Increased Baudrate to 115200 Baud because of some compile errors
        /// which disturbed the download mode
        /// </summary>
        private void Download_CALROREX_File(Serial_IF.Serial_Class RS232, byte[] buffer, bool bModuleHalfFreq)
        {
            try
            {
                // The engine is built and the main connection closed before the pause, so the port
                // is free when it is opened at the interface rate.
                FDL = new MyFlash_Download_Class(this);
                FDL.SetSerialClassRef(ref RS232);
                SetOverallProgress(10);
                RefMain.connection.CloseComm();
                // allow some more time for the OS to poll the system resources
                Thread.Sleep(1000);
                // bModuleHalfFreq picks 57600 instead of 115200 baud; the argument shadows the
                // field of the same name.
                if (FDL.OpenPort(RefMain.connection.GetActivePort(), (bModuleHalfFreq == false) ? (38400 * 3) : (19200 * 3)) == false)
                {
                    throw new Exception("FD_Err_126: Port error.");
                }
                // D-Series interface boards and CALROREX interfaces share this setup but use
                // different engine routines.
                if (RefMain.connection.FWDLMode == Connection.FWDL_STATE.FWDL_READY_DSERIES_IF)
                {
                    FDL.Download_DSeries_IfBoard(buffer);
                }
                else
                {
                    FDL.Download_CALROREX(buffer);
                }
                FDL.ClosePort();
                // Only a normal return sets the generation to NONE; all errors leave it to the
                // caller.
                RefMain.deviceGeneration = PageEnable.DeviceGeneration.NONE;
                return;
            }
            catch (System.Exception e)
            {
                // The port is closed first, as in Download_R8C_File, so a retry can open it again.
                FDL.ClosePort();
                // The CALROREX / D-Series mapping differs from the R8C mapping. Most device errors map
                // to "Online" or "OnlineWait", which keep the tool in download mode so the user
                // can retry. Only a timeout and a success (FD_Err_124) map to "Offline", and a
                // port error maps to "UtilityRestart".
                string sTmp = (e.ToString().Replace("System.Exception: ", ""));
                int i = sTmp.IndexOf(':');
                // Both bars are zeroed before the mapping, so every outcome starts from an empty
                // display.
                SetOverallProgress(0);
                SetProgressMax(0);
                string sOut = sTmp;
                if (i > 0)
                {
                    sOut = sTmp.Substring(0, i);
                }
                switch (sOut)
                {
                    case "FD_Err_100":
                        SetStatusText("Wrong_Start_Character");
                        SetStatusText("Wrong_Start_Character", "Flash_file_error", SEVERITY.Warning);
                        throw new Exception("Online.");
                    case "FD_Err_101":
                        SetStatusText("Start_Char_No_Answer");
                        SetStatusText("Start_Char_No_Answer", "Flash_file_error", SEVERITY.Warning);
                        // "OnlineWait." makes the caller keep download mode and show the
                        // Wait_Yellow_LED instruction before the buttons return.
                        throw new Exception("OnlineWait.");
                    case "FD_Err_102":
                        SetStatusText("Wrong_Start_Sequence");
                        SetStatusText("Wrong_Start_Sequence", "Flash_file_error", SEVERITY.Warning);
                        throw new Exception("OnlineWait.");
                    case "FD_Err_103":
                        SetStatusText("Wrong_Dev_Gen");
                        SetStatusText("Wrong_Dev_Gen", "Flash_file_error", SEVERITY.Warning);
                        throw new Exception("OnlineWait.");
                    case "FD_Err_104":
                        SetStatusText("Wrong_Sys_Param_Vers");
                        SetStatusText("Wrong_Sys_Param_Vers", "Flash_file_error", SEVERITY.Warning);
                        throw new Exception("OnlineWait.");
                    case "FD_Err_105":
                        SetStatusText("Inv_Soft_Vers");
                        throw new Exception("Online.");
                    case "FD_Err_110":
                        SetStatusText("Wrong_Flash_API_Ver_Hex");
                        SetStatusText("Wrong_Flash_API_Ver_Hex", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_111":
                        SetStatusText("Wrong_Flash_API_Ver");
                        SetStatusText("Wrong_Flash_API_Ver", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_112":
                        SetStatusText("Large_Block");
                        SetStatusText("Large_Block", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_113":
                        SetStatusText("Host_No_Reply");
                        SetStatusText("Host_No_Reply", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_114":
                        SetStatusText("I2C_Err");
                        SetStatusText("I2C_Err", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_115":
                        SetStatusText("Lost_Arbit_I2C");
                        SetStatusText("Lost_Arbit_I2C", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_116":
                        SetStatusText("NACK_I2C");
                        SetStatusText("NACK_I2C", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_117":
                        SetStatusText("I2C_Busy");
                        SetStatusText("I2C_Busy", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_118":
                        SetStatusText("I2C_EEPROM_Size");
                        SetStatusText("I2C_EEPROM_Size", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_119":
                        SetStatusText("I2C_EEPROM_Read");
                        SetStatusText("I2C_EEPROM_Read", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_120":
                        SetStatusText("Device_Timeout");
                        SetStatusText("Device_Timeout", "Download_error", SEVERITY.Error);
                        // Unlike the other device errors here, a timeout ends download mode,
                        // because the caller's Offline branch runs EndDownload.
                        throw new Exception("Offline.");
                    case "FD_Err_121":
                        SetStatusText("Large_RAM_Block");
                        SetStatusText("Large_RAM_Block", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_122":
                        SetStatusText("RAM_Program");
                        SetStatusText("RAM_Program", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_124":
                        SetStatusText("Download_Successful");
                        throw new Exception("Offline.");
                    case "FD_Err_125":
                        SetStatusText("Checksum_Failed");
                        SetStatusText("Checksum_Failed", "Download_error", SEVERITY.Warning);
                        throw new Exception("OnlineWait.");
                    case "FD_Err_126":
                        SetStatusText("Port_Error");
                        SetStatusText("Port_Error", "Download_error", SEVERITY.Error);
                        throw new Exception("UtilityRestart.");
                    case "FD_Err_128":
                        SetStatusText("Flash_Addr_Err");
                        SetStatusText("Flash_Addr_Err", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_129":
                        SetStatusText("Flash_Block_Size_Err");
                        SetStatusText("Flash_Block_Size_Err", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_130":
                        SetStatusText("API_CSM_Locked");
                        SetStatusText("API_CSM_Locked", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_131":
                        SetStatusText("API_Revid_Invalid");
                        SetStatusText("API_Revid_Invalid", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_132":
                        SetStatusText("API_Addr_Invalid");
                        SetStatusText("API_Addr_Invalid", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_133":
                        SetStatusText("API_Part_ID_Mismatch");
                        SetStatusText("API_Part_ID_Mismatch", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_134":
                        SetStatusText("API_Silicon_Mismatch");
                        SetStatusText("API_Silicon_Mismatch", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_135":
                        SetStatusText("API_No_Sector");
                        SetStatusText("API_No_Sector", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_136":
                        SetStatusText("API_Fail_Precondition");
                        SetStatusText("API_Fail_Precondition", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_137":
                        SetStatusText("API_Fail_Erase");
                        SetStatusText("API_Fail_Erase", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_138":
                        SetStatusText("API_Fail_Compact");
                        SetStatusText("API_Fail_Compact", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_139":
                        SetStatusText("API_Fail_Precompact");
                        SetStatusText("API_Fail_Precompact", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_140":
                        SetStatusText("API_Fail_Program");
                        SetStatusText("API_Fail_Program", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_141":
                        SetStatusText("API_Fail_Zero_Bit_Err");
                        SetStatusText("API_Fail_Zero_Bit_Err", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_142":
                        SetStatusText("API_Fail_Verify");
                        SetStatusText("API_Fail_Verify", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    case "FD_Err_143":
                        SetStatusText("API_Busy");
                        SetStatusText("API_Busy", "Download_error", SEVERITY.Error);
                        throw new Exception("Online.");
                    default:
                        int iPos = sTmp.IndexOf('.', i, sTmp.Length - i);
                        if (iPos > 0)
                        {
                            sTmp = sTmp.Substring(i + 2, iPos - i - 1);
                        }
                        // The fallback shows the message with an empty title and keeps the tool in
                        // download mode through "Online.".
                        SetStatusText(sTmp, SEVERITY.Error);
                        throw new Exception("Online.");
                }
            }
        }

        /// <summary>
        /// The FWDownloader changes between enable / disable of some button according
        /// to what is doable / alloed at the actual time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void visibleChanged(object sender, EventArgs e)
        {
            // Hooked to the VisibleChanged event of all three buttons; it has no effect before
            // Init and does not change buttonModule.
            if (m_bInit)
            {
                switch (RefMain.deviceGeneration)
                {
                    case PageEnable.DeviceGeneration.CALROREX_C:
                    case PageEnable.DeviceGeneration.FLS_C:
                        // CALROREX and FLS devices get only the interface download.
                        btDownloadIF.Enabled = true;
                        btDownloadIndustrialEthernet.Enabled = false;
                        break;
                    case PageEnable.DeviceGeneration.D_SERIES:
                        // D-Series devices get both the interface and the Industrial Ethernet
                        // download.
                        btDownloadIF.Enabled = true;
                        btDownloadIndustrialEthernet.Enabled = true;
                        break;
                    case PageEnable.DeviceGeneration.EDS_C:
                        btDownloadIndustrialEthernet.Enabled = false;
                        btDownloadIF.Enabled = true;
                        break;
                    case PageEnable.DeviceGeneration.FW_DL:
                        // inside the download process all buttons are disabled
                        break;
                    default:
                        // Any other generation, NONE included, disables both buttons.
                        btDownloadIndustrialEthernet.Enabled = false;
                        btDownloadIF.Enabled = false;
                        break;
                }
                // Repaints at once so the new button states are visible immediately.
                Update();
            }
        }
        /// <summary>
        /// Button event for the module download dialog box.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonModule_Click(Object sender, EventArgs e)
        {
            // The three button states are saved, and all buttons are disabled at once, before the
            // device state is chosen.
            bool bDLIFButtonState = this.btDownloadIF.Enabled;
            bool bDLButtonState = this.buttonModule.Enabled;
            bool bDLIndustrialEthernetButtonState = this.btDownloadIndustrialEthernet.Enabled;
            this.btDownloadIF.Enabled = false;
            this.buttonModule.Enabled = false;
            this.btDownloadIndustrialEthernet.Enabled = false;
            // Set to true for most errors; at the end it forces the generation to NONE, overriding
            // the restore done by the Online branch.
            bool bCleanUpInterface = false;
            // The main form is disabled until the download ends.
            RefMain.Enabled = false;
            // needed for weird bluetooth IF modules which need this sequence to wake up.
            // also the ATOL testers need this
            pEnOld = RefMain.deviceGeneration;
            try
            {
                // trying to load the flash stream into the buffer
                byte[] buffer = new Byte[0x40000];
                if (m_bInFWDLMode == false)
                {
                    // EDS_C and LSM_3 both select the LSM3 state, CALROREX_C, FLS_C and LSM_C the
                    // LSMC state, and D_SERIES, LSM4 and ELM4 the Velaro state. Any other
                    // generation keeps the current FWDLMode.
                    switch (RefMain.deviceGeneration)
                    {
                        case PageEnable.DeviceGeneration.EDS_C:
                            RefMain.connection.FWDLMode = Connection.FWDL_STATE.FWDL_READY_R8C_LSM3;
                            break;
                        case PageEnable.DeviceGeneration.LSM_3:
                            RefMain.connection.FWDLMode = Connection.FWDL_STATE.FWDL_READY_R8C_LSM3;
                            break;
                        case PageEnable.DeviceGeneration.CALROREX_C:
                        case PageEnable.DeviceGeneration.FLS_C:
                        case PageEnable.DeviceGeneration.LSM_C:
                            RefMain.connection.FWDLMode = Connection.FWDL_STATE.FWDL_READY_R8C_LSMC;
                            break;
                        case PageEnable.DeviceGeneration.D_SERIES:
                        case PageEnable.DeviceGeneration.LSM4:
                        case PageEnable.DeviceGeneration.ELM4:
                            RefMain.connection.FWDLMode = Connection.FWDL_STATE.FWDL_READY_LSMD_LSM4_ELM4;
                            break;
                    }
                }
                // A cancel or a file error throws before any device command is sent.
                SelectFWFile(ref buffer, true);
                RefMain.deviceGeneration = PageEnable.DeviceGeneration.FW_DL;
                if (m_bInFWDLMode == false)
                {
                    // the very old hATOLmer needs to be closed before access is possible 
                    if ((PageEnable.DeviceGeneration.EDS_C == pEnOld) &&
                        (RefMain.bEDS_EnableRS232 == false))
                    {
                        // closing a possible active tracking
                        RefMain.connection.WaitForAnswer("s0c", "g0?", AnswerTimeOut, false);
                        // sanity checks for allowed dialogs to be open
                        RefMain.bTrackingStarted = false;
                        RefMain.bUserTrackingStarted = false;
                        RefMain.bTrackingBufferingStarted = false;
                        RefMain.bUserTrackingBufferingStarted = false;
                        RefMain.bAutoStartConfigStarted = false;
                        RefMain.bUserAutoStartConfigStarted = false;
                        RefMain.AutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
                        RefMain.autoStart.unCheck();
                        RefMain.UserAutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
                        RefMain.UserAutoStart.unCheck();
                        RefMain.trackingBuffering.trackingbufferingControl.StopReadOut();
                        RefMain.UserTrackingBuffering.trackingbufferingControl.StopReadOut();
                        RefMain.AutoStartConfigBufferingControl.StopReadOut();
                        RefMain.UserAutoStartConfigBufferingControl.StopReadOut();
                    }
                    // The half-second pause separates the tracking stop from the download entry
                    // command.
                    Thread.Sleep(500);
                    // A corrupt module gets "dl" without an expected answer, and the result is
                    // ignored.
                    if (RefMain.connection.bModuleCorrupt == true)
                    {
                        // in the case the module is corrupt no more check is possible.
                        // the only way to escape from this trap is download now.
                        RefMain.connection.WaitForAnswer("dl", "", 120/*0x78*/, false);

                    }
                    else
                    {
                        // if the download was successfully sent once, sending it twice
                        // should be no problem as long as the download modul is not used yet.

                        if ((RefMain.bDL_SentSuccessfully == false) &&
                            (RefMain.connection.WaitForAnswer("dl", "dl?", 120/*0x78*/, false) != 1))
                        {
                            SetStatusText("DL_Transparent_Seq_Stall");
                            SetStatusText("DL_Transparent_Seq_Stall", "Download_error", SEVERITY.Error);
                            throw new Exception("Restart.");
                        }
                        RefMain.bDL_SentSuccessfully = false;
                    }
                }
                if (RefMain.StartupCmdButtonConfig == String.Empty)
                {
                    SetStatusText("DONT_SWITCH_OFF");
                    SetStatusText("DONT_SWITCH_OFF", "Start_Dwnld", SEVERITY.Warning);
                }
                // The connection is released in both modes, so the download engine can reopen the
                // port.
                RefMain.connection.Disconnect();
                RefMain.bFWDLMode = false;

                // Depending on the state handling for D-Series devices using the
                // E-Phone protocol change
                if ((PageEnable.DeviceGeneration.LSM4 == pEnOld) ||
                    (PageEnable.DeviceGeneration.ELM4 == pEnOld) ||
                    (PageEnable.DeviceGeneration.D_SERIES == pEnOld))
                {
                    Download_Velaro_File(RefMain.connection.MyRS232, buffer);
                }
                else
                {
                    Download_R8C_File(RefMain.connection.MyRS232, buffer);
                }
                bModuleHalfFreq = false;
            }
            catch (Exception ExSeri)
            {
                // since all serial exceptions are filtered by the main programm using the switch statement the
                // unique error has to be downsized to the unique part of the those strings.
                string sTmp = (ExSeri.ToString().Replace("System.Exception: ", ""));
                // The key is cut at the first dot. A text without a dot keeps its whole length,
                // stack trace included, and therefore ends in the default branch.
                int iDot = sTmp.IndexOf('.');
                if (iDot > 0)
                {
                    sTmp = sTmp.Substring(0, iDot);
                }
                bCleanUpInterface = true;
                switch (sTmp)
                {
                    // some low error can be directly handled down here
                    case "Online":
                        // The old generation is restored, but because bCleanUpInterface stays true
                        // it is set to NONE after the catch block, and the buttons stay disabled.
                        RefMain.deviceGeneration = pEnOld;
                        m_bInFWDLMode = true;
                        break;
                    case "OfflineFWDL":
                        // The file was rejected before the device was contacted, so the generation
                        // survives the cleanup.
                        RefMain.deviceGeneration = pEnOld;
                        bCleanUpInterface = false;
                        m_bInFWDLMode = false;
                        break;
                    case "Offline":
                        // transparent tell the user to try in offline mode
                        // this error is only thrown for not existing / cabled modules
                        // so no error message needed here
                        EndDownload();
                        m_bInFWDLMode = false;
                        RefMain.connection.CheckConnection();
                        bCleanUpInterface = false;
                        break;
                    case "Restart":
                        // the downloading is also possible after retart, but
                        // is not yet supported.
                        EndDownload();
                        m_bInFWDLMode = false;
                        SetStatusText("Restart_Device");
                        SetStatusText("Restart_Device", "Instruction", SEVERITY.Message);
                        SetStatusText("DownloadError_Line3");
                        SetStatusText("DownloadError_Line3", "Instruction", SEVERITY.Message);
                        break;
                    case "UtilityRestart":
                        // the downloading is also possible after retart, but
                        // is not yet supported.
                        EndDownload();
                        m_bInFWDLMode = false;
                        SetStatusText("Restart_Util_SW");
                        SetStatusText("Restart_Util_SW", "Instruction", SEVERITY.Message);
                        break;
                    case "Cancelled":
                        // Only the buttons come back; nothing was sent to the device.
                        btDownloadIF.Enabled = bDLIFButtonState;
                        buttonModule.Enabled = bDLButtonState;
                        btDownloadIndustrialEthernet.Enabled = bDLIndustrialEthernetButtonState;
                        bCleanUpInterface = false;
                        break;
                    default:
                        // Unknown failures show the raw message; the generation is then set to
                        // NONE by the cleanup below.
                        SetStatusText("buttonModule_Click: " + ExSeri.Message, "Error", SEVERITY.Error);
                        break;
                }
                // The main form mirrors the final mode flag.
                RefMain.bFWDLMode = m_bInFWDLMode;
            }
            RefMain.Enabled = true;
            // after the modul download ended in some errors the state has to be released to
            // prevent crashing of the download dialog
            if (bCleanUpInterface == true)
            {
                // After an error the generation is set to NONE, so the dialog does not keep acting
                // on the old device type.
                RefMain.deviceGeneration = PageEnable.DeviceGeneration.NONE;
            }
            pEnOld = PageEnable.DeviceGeneration.NONE;
        }
        /// <summary>
        /// Button handling for the Industrial Ethernet Download procedure
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btDownloadIndustrialEthernet_Click(Object sender, EventArgs e)
        {
            // Unlike the other handlers, this one talks to the serial object directly and never
            // uses the download engine.
            pEnOld = RefMain.deviceGeneration;
            RefMain.Enabled = false;
            bool bDLIFButtonState = this.btDownloadIF.Enabled;
            bool bDLButtonState = this.buttonModule.Enabled;
            bool bDLIndustrialEthernetButtonState = this.btDownloadIndustrialEthernet.Enabled;
            string sResponse = "";
            string sSendFile = "";
            int iMaxBytes = 0;
            // Byte index into the file; it persists across passes of the block state, so each pass
            // continues where the last one stopped.
            int i = 0;
            // Block size chosen from the identification answer in ID_WAIT.
            int iBytesPerBlock = 0;
            byte[] buffer = new Byte[0x100000];
            // Counts 1 ms polls in each wait loop; it is reset before every loop and compared with
            // timeOutIE.
            int iResponseTimer = 0;


            RteDownloadStateEnum RteDownloadState = RteDownloadStateEnum.FW_DL_RTE_ST_INIT;
            try
            {
                // Each pass handles one state: INIT, ID, ID_WAIT, ID_ACK, DOWNLOAD_START,
                // DOWNLOAD_WAIT (once per block), DOWNLOAD_ACK, MD5_WAIT, FINISHED, then IDLE. Any
                // failure throws out of the loop into the catch block.
                do
                {
                    switch (RteDownloadState)
                    {
                        case RteDownloadStateEnum.FW_DL_RTE_ST_INIT:
                            sResponse = "";
                            // The receive buffer is cleared before each command, so the checks
                            // below see only this command's reply.
                            RefMain.connection.MyRS232.ClearBuffer();
                            // Only this command gets a CRLF terminator; the later single-letter
                            // commands and data blocks are sent without one.
                            RefMain.connection.MyRS232.SendString("dlrte", "\r\n");
                            iResponseTimer = 0;
                            while (true)
                            {
                                System.Threading.Thread.Sleep(1);
                                RefMain.connection.MyRS232.GetBufferContent(out sResponse);
                                // The buffer is reread each millisecond until it holds the
                                // "dlrte?" echo.
                                if ((sResponse.Length >= 6) && (sResponse.Contains("dlrte?")))
                                {
                                    break;
                                }
                                if ((sResponse.Length >= 10) && (sResponse.Contains("ERROR")))
                                {
                                    SetOverallProgress(0);
                                    SetProgressBar(0);
                                    // A device error text is thrown as the exception message
                                    // itself, so the catch block can use the device code as its
                                    // key.
                                    throw new System.Exception(sResponse);
                                }
                                if ((sResponse.Length >= 5) && (sResponse.Contains("@E")))
                                {
                                    SetOverallProgress(0);
                                    SetProgressBar(0);
                                    throw new System.Exception(sResponse);
                                }

                                if (iResponseTimer >= timeOutIE)
                                {
                                    SetOverallProgress(0);
                                    SetProgressBar(0);
                                    // The trailing ':' makes the catch block cut this text to
                                    // "Timeout".
                                    throw new System.Exception("Timeout:");
                                }
                                iResponseTimer++;
                            }
                            RteDownloadState = RteDownloadStateEnum.FW_DL_RTE_ST_ID;
                            break;

                        case RteDownloadStateEnum.FW_DL_RTE_ST_ID:
                            //enter Idle mode
                            RefMain.connection.MyRS232.ClearBuffer();
                            // "I" asks the device for its identification.
                            RefMain.connection.MyRS232.SendString("I", "");
                            RteDownloadState = RteDownloadStateEnum.FW_DL_RTE_ST_ID_WAIT;
                            break;

                        case RteDownloadStateEnum.FW_DL_RTE_ST_ID_WAIT:
                            sResponse = "";
                            iResponseTimer = 0;
                            while (true)
                            {
                                Thread.Sleep(1);
                                RefMain.connection.MyRS232.GetBufferContent(out sResponse);
                                if (sResponse.Length >= 0x11)// answer for I => RTE identification (format: "<partnumber>S/B<version>,<status>")
                                {
                                    break;
                                }
                                if ((sResponse.Length >= 10) && (sResponse.Contains("ERROR")))
                                {
                                    SetOverallProgress(0);
                                    SetProgressBar(0);
                                    throw new System.Exception(sResponse);
                                }
                                if (iResponseTimer >= timeOutIE)
                                {
                                    SetOverallProgress(0);
                                    SetProgressBar(0);
                                    throw new System.Exception("Timeout:");
                                }
                                iResponseTimer++;
                            }
                            // The first six characters are parsed as the part number, so "500700"
                            // maps to RTE_PARTNO_PROFINET. Non-digits there throw a
                            // FormatException, which ends in the default error branch.
                            RtePartNumber = (RtePartNoEnum)System.Convert.ToUInt32(sResponse.Substring(0, 6));  // get the current partnumber
                            // Characters 9 to 16 must parse as a number even though the value is
                            // discarded; a non-numeric version also ends in the default branch.
                            System.Convert.ToUInt32(sResponse.Substring(9, 8));                                 // get the current version (ignore it at the moment)

                            // check if the IE in question is still unprogrammed - block 1K buffer -  or programmed (block 64 buffer)
                            if (sResponse[7] == 'S')														       // response character for request "I" => block 1K buffer
                            {
                                // Character 7 selects the block size: 'S' gives 1548 bytes per
                                // block and 'B' gives 76.
                                iBytesPerBlock = 1548;
                            }
                            else if (sResponse[7] == 'B')											// response character for request "I" => block 64 Bytes buffer
                            {
                                iBytesPerBlock = 76;
                            }
                            else
                            {
                                // Any other character aborts; the catch block cuts the text at ':'
                                // to "Wrong answer", which falls to the default branch.
                                throw new System.Exception("Wrong answer: " + sResponse);
                            }
                            RteDownloadState = RteDownloadStateEnum.FW_DL_RTE_ST_ID_ACK;
                            break;

                        case RteDownloadStateEnum.FW_DL_RTE_ST_ID_ACK:
                            // The state is switched before SelectFWFile, so the Industrial
                            // Ethernet filter and file handling apply.
                            RefMain.connection.FWDLMode = Connection.FWDL_STATE.FWDL_READY_IndustrialEthernet;
                            btDownloadIF.Enabled = false;
                            buttonModule.Enabled = false;
                            btDownloadIndustrialEthernet.Enabled = false;
                            // Cancelling here throws "Cancelled:" after the device has already
                            // answered "dlrte", which is why the Cancelled branch sends an abort
                            // command.
                            SelectFWFile(ref buffer, false);
                            SetVersionText(RteDownloadFileName);													// displays the selected file name in the Utility
                            // The transfer length is the byte count actually read from the file.
                            iMaxBytes = iBufferLength;

                            // Only the file's bytes are copied, so the MD5 covers the file and not
                            // the unused tail of the 1 MiB buffer.
                            byte[] cmpData = new byte[iBufferLength];												// create an own byte array (result arr is bigger due to other stuff like arrows and so on)
                            for (int j = 0; j < iBufferLength; j++)
                            {
                                cmpData[j] = buffer[j];
                            }
                            // The local digest is kept as 32 uppercase hex characters for the
                            // comparison in MD5_WAIT.
                            sSendFile = GetMD5HashFromFile(cmpData);												// extract MD5 hash from *.BIN

                            RefMain.connection.MyRS232.ClearBuffer();
                            // The length is zero-padded to at least six digits: a 123456 byte file
                            // sends "D123456" and a 2000 byte file sends "D002000".
                            RefMain.connection.MyRS232.SendString("D" + iBufferLength.ToString("000000"), "");		// start transfer by sending size of the *.BIN
                            RteDownloadState = RteDownloadStateEnum.FW_DL_RTE_ST_DOWNLOAD_START;
                            break;

                        case RteDownloadStateEnum.FW_DL_RTE_ST_DOWNLOAD_START:
                            sResponse = "";
                            // The phase bar counts single bytes, because the block state steps it
                            // once per byte.
                            SetProgressMax(iMaxBytes - 1);
                            SetOverallProgress(0);
                            if (RefMain.StartupCmdButtonConfig == String.Empty)
                            {
                                SetStatusText("DONT_SWITCH_OFF");
                                SetStatusText("DONT_SWITCH_OFF", "Start_Dwnld", SEVERITY.Warning);
                            }
                            // The status line is written directly rather than through
                            // SetStatusText, so this message appears even before Init.
                            RefMain.lbStatusLine.Text = RefMain.ResMsg.GetString("Download_Program_Data");
                            RefMain.lbStatusLine.Update();
                            iResponseTimer = 0;
                            while (true)
                            {
                                Thread.Sleep(1);
                                RefMain.connection.MyRS232.GetBufferContent(out sResponse);
                                if ((sResponse.Length >= 0x9) && (sResponse.Contains("STARTDWLD")))   //response for D
                                {
                                    break;
                                }
                                if ((sResponse.Length >= 10) && (sResponse.Contains("ERROR")))
                                {
                                    SetOverallProgress(0);
                                    SetProgressBar(0);
                                    throw new System.Exception(sResponse);
                                }
                                if (iResponseTimer >= timeOutIE)
                                {
                                    SetOverallProgress(0);
                                    SetProgressBar(0);
                                    throw new System.Exception("Timeout:");
                                }
                                iResponseTimer++;
                            }
                            // The overall bar reaches 10 percent once the device accepts the
                            // length.
                            SetOverallProgress(10);
                            RteDownloadState = RteDownloadStateEnum.FW_DL_RTE_ST_DOWNLOAD_WAIT;
                            break;

                        case RteDownloadStateEnum.FW_DL_RTE_ST_DOWNLOAD_WAIT:
                            sResponse = "";
                            string sTestString = "";
                            // Each byte is appended as one char, giving a string of up to
                            // iBytesPerBlock characters. A 2000 byte file with 1548 byte blocks
                            // sends bytes 0 to 1547, then 1548 to 1999 on the next pass.
                            for (int j = 0; (j < iBytesPerBlock) && (i <= iMaxBytes - 1); j++)					// send one block
                            {
                                sTestString += ((Char)buffer[i]);
                                i++;
                                ProgressBarStep();
                            }

                            RefMain.connection.MyRS232.ClearBuffer();
                            RefMain.connection.MyRS232.SendString(sTestString, "");

                            // After the last block there is no "NEXTDATA" wait; the state moves on
                            // to the MD5 answer instead.
                            if (i > iMaxBytes - 1)
                            {
                                SetOverallProgress(60);
                                RteDownloadState = RteDownloadStateEnum.FW_DL_RTE_ST_DOWNLOAD_ACK;
                                break;
                            }
                            iResponseTimer = 0;
                            while (true)
                            {
                                Thread.Sleep(1);
                                RefMain.connection.MyRS232.GetBufferContent(out sResponse);
                                // Between blocks the device must confirm with "NEXTDATA" before
                                // the next block is sent.
                                if ((sResponse.Length >= 0x8) && (sResponse.Contains("NEXTDATA")))	// response for D<block of 64 <1K> Bytes)
                                {
                                    break;
                                }
                                if ((sResponse.Length >= 10) && (sResponse.Contains("ERROR")))
                                {
                                    SetOverallProgress(0);
                                    SetProgressBar(0);
                                    throw new System.Exception(sResponse);
                                }
                                if (iResponseTimer >= timeOutIE)
                                {
                                    SetOverallProgress(0);
                                    SetProgressBar(0);
                                    throw new System.Exception("Timeout:");
                                }
                                iResponseTimer++;
                            }
                            // The state stays DOWNLOAD_WAIT, so the next pass sends the following
                            // block.
                            break;

                        case RteDownloadStateEnum.FW_DL_RTE_ST_DOWNLOAD_ACK:
                            // Only updates the status line before the MD5 answer is awaited.
                            RefMain.lbStatusLine.Text = RefMain.ResMsg.GetString("Downloader_Transmitted");
                            RefMain.lbStatusLine.Update();
                            RteDownloadState = RteDownloadStateEnum.FW_DL_RTE_ST_MD5_WAIT;
                            break;

                        case RteDownloadStateEnum.FW_DL_RTE_ST_MD5_WAIT:
                            sResponse = "";
                            iResponseTimer = 0;
                            while (true)
                            {
                                Thread.Sleep(1);
                                RefMain.connection.MyRS232.GetBufferContent(out sResponse);
                                // The answer must be at least 20 characters long and contain
                                // "MD5:".
                                if ((sResponse.Length >= 20) && (sResponse.Contains("MD5:")))	//response for MD5:
                                {
                                    break;
                                }
                                if ((sResponse.Length >= 10) && (sResponse.Contains("ERROR")))
                                {
                                    SetOverallProgress(0);
                                    SetProgressBar(0);
                                    RefMain.lbStatusLine.Text = RefMain.ResMsg.GetString("DownloadError_Line1");
                                    RefMain.lbStatusLine.Update();
                                    throw new System.Exception(sResponse);
                                }
                                if (iResponseTimer >= timeOutIE)
                                {
                                    SetOverallProgress(0);
                                    SetProgressBar(0);
                                    RefMain.lbStatusLine.Text = RefMain.ResMsg.GetString("DownloadError_Line1");
                                    RefMain.lbStatusLine.Update();
                                    throw new System.Exception("Timeout:");
                                }
                                iResponseTimer++;
                            }
                            SetOverallProgress(80);

                            // IE transmit tthe MD5 checksum as text so we neeed to convert it to a Byte array
                            string sMd5Rcvd = sResponse.Substring(0x4, 0x10);
                            Byte[] MD5arr = new byte[0x10];
                            for (int j = 0; j < 0x10; j++)
                            {
                                MD5arr[j] = (Byte)sMd5Rcvd[j];
                            }
                            // Both sides are 32 uppercase hex characters with the dashes removed,
                            // so equal digests compare as 0.
                            if (BitConverter.ToString(MD5arr).Replace("-", "").CompareTo(sSendFile) == 0) // MD5 checksum valid ?
                            {

                                SetProgressToMax();
                                SetOverallProgress(100);
                                RteDownloadState = RteDownloadStateEnum.FW_DL_RTE_ST_FINISHED;
                                RefMain.lbStatusLine.Text = RefMain.ResMsg.GetString("Download_Successful");
                                RefMain.lbStatusLine.Update();
                                // Both bars are zeroed right after showing full progress, ready
                                // for the next download.
                                SetOverallProgress(0);
                                SetProgressBar(0);
                                break;
                            }
                            else
                            {
                                SetOverallProgress(0);
                                SetProgressBar(0);
                                // The ':' cuts this text to "Checksumme" in the catch block.
                                throw new System.Exception("Checksumme:");
                            }

                        case RteDownloadStateEnum.FW_DL_RTE_ST_FINISHED:
                            RefMain.lbStatusLine.Text = RefMain.ResMsg.GetString("Status_DownloadOk");
                            RefMain.lbStatusLine.Update();
                            // After a successful transfer the connection is closed, the user is
                            // informed, and the main form's download form is disposed before the
                            // final instruction.
                            RefMain.connection.Disconnect();
                            SetStatusText("IE_Download_Success", "Instruction", SEVERITY.Message);
                            RefMain.formFwDownload.Dispose();
                            SetStatusText("DownloadError_Line3", "Instruction", SEVERITY.Message);
                            // IDLE ends the loop; the code after the try block then restores the
                            // buttons.
                            RteDownloadState = RteDownloadStateEnum.FW_DL_RTE_ST_IDLE;
                            break;

                        case RteDownloadStateEnum.FW_DL_RTE_ST_IDLE:
                            break;
                    }
                } while (RteDownloadStateEnum.FW_DL_RTE_ST_IDLE != RteDownloadState);


            }
            catch (System.Exception ExSeri)
            {
                // since all serial exceptions are filtered by the main programm using the switch statement the
                // unique error has to be downsized to the unique part of the those strings.
                string sTmp = (ExSeri.ToString().Replace("System.Exception: ", ""));
                // Device error texts ("ERROR:1001 ...", "@E400...") are kept whole here, because
                // their own ':' is part of the key. Internally thrown texts such as "Timeout:",
                // "Checksumme:" and "Cancelled:" are cut at their ':' to give "Timeout",
                // "Checksumme" and "Cancelled". A message with neither ':' nor a device tag is kept
                // whole.
                string sErrorKey = sTmp;
                if ((sTmp.Contains("ERROR:") == false) && (sTmp.Contains("@E") == false))
                {
                    int iColon = sTmp.IndexOf(':');
                    if (iColon > 0)
                        sErrorKey = sTmp.Substring(0, iColon);
                }
                // When the key still holds a line break, meaning a device text or a whole text
                // with its stack trace, it is cut at the first CRLF. If that line holds '@', the
                // five characters from it are kept, so "@E401 ..." becomes "@E401".
                if (sErrorKey.Contains("\r\n") == true)
                {
                    int iLineEnd = sTmp.IndexOf("\r\n");
                    sErrorKey = sTmp.Substring(0, iLineEnd);
                    if (sErrorKey.Contains("@") == true)
                    {
                        int iTag = sErrorKey.IndexOf("@");
                        sErrorKey = sErrorKey.Substring(iTag, 5);
                    }
                }

                switch (sErrorKey)
                {

                    case "ERROR:1001":
                    case "ERROR:1002":
                        // user breaks download procedure (best send an X if > 1K to module)
                        btDownloadIF.Enabled = bDLIFButtonState;
                        buttonModule.Enabled = bDLButtonState;
                        btDownloadIndustrialEthernet.Enabled = bDLIndustrialEthernetButtonState;
                        RteDownloadState = RteDownloadStateEnum.FW_DL_RTE_ST_IDLE;
                        SetStatusText(sErrorKey + ": " + RefMain.ResMsg.GetString("IE_Download_Stop_User"));
                        SetStatusText("IE_Download_Stop_User", "Instruction", SEVERITY.Message);
                        break;

                    // Connection, device and checksum failures: the buttons are restored, the
                    // cause is reported, the connection is closed, and the user is told to restart
                    // the device.
                    case "@E400":
                    case "ERROR:1003":
                    case "ERROR:1020":
                    case "ERROR:1021":
                    case "ERROR:1040":
                    case "ERROR:1041":
                    case "ERROR:1060":
                    case "ERROR:1061":
                    case "ERROR:1062":
                    case "ERROR:1080":
                    case "ERROR:1081":
                    case "Timeout":
                    case "Checksumme":
                        btDownloadIF.Enabled = bDLIFButtonState;
                        buttonModule.Enabled = bDLButtonState;
                        btDownloadIndustrialEthernet.Enabled = bDLIndustrialEthernetButtonState;
                        if (sErrorKey == "Checksumme")
                        {
                            SetStatusText(sErrorKey + ": " + RefMain.ResMsg.GetString("Checksum_Failed"));
                            SetStatusText("Checksum_Failed", "Industrial Ethernet download failed", SEVERITY.Warning);
                        }
                        else if (sErrorKey == "@E400")
                        {
                            SetStatusText(sErrorKey + ": " + RefMain.ResMsg.GetString("IE_Download_RTE_Lost"));
                            SetStatusText("IE_Download_RTE_Lost", "Industrial Ethernet download failed", SEVERITY.Warning);
                        }
                        else
                        {
                            SetStatusText(sErrorKey + ": " + RefMain.ResMsg.GetString("Status_ConnectFail"));
                            SetStatusText("Status_ConnectFail", "Industrial Ethernet download failed", SEVERITY.Warning);
                        }
                        RteDownloadState = RteDownloadStateEnum.FW_DL_RTE_ST_IDLE;

                        RefMain.connection.Disconnect();
                        SetStatusText("Restart_Device", "Instruction", SEVERITY.Message);
                        RefMain.formFwDownload.Dispose();
                        SetStatusText("DownloadError_Line3", "Instruction", SEVERITY.Message);
                        break;

                    // The device may still wait for data, so "A000000" asks it to stop the
                    // transfer; "ERROR:1003" is accepted as its confirmation.
                    case "@E401":
                    case "ERROR:1000":
                    case "Cancelled":
                        btDownloadIF.Enabled = bDLIFButtonState;
                        buttonModule.Enabled = bDLButtonState;
                        btDownloadIndustrialEthernet.Enabled = bDLIndustrialEthernetButtonState;
                        RteDownloadState = RteDownloadStateEnum.FW_DL_RTE_ST_IDLE;

                        if (sErrorKey == "ERROR:1000" || sErrorKey == "@E401")
                        {
                            SetStatusText(sErrorKey + ": " + RefMain.ResMsg.GetString("Status_ConnectFail"));
                        }
                        else if (sErrorKey == "Cancelled")
                        {
                            SetStatusText(sErrorKey + ": " + RefMain.ResMsg.GetString("File_Choice_Cancelled"));
                        }
                        RefMain.connection.MyRS232.ClearBuffer();
                        // An abort request with a zero length, sent without a terminator like the
                        // other commands.
                        RefMain.connection.MyRS232.SendString("A000000", "");										// termincate transfer within RTE


                        iResponseTimer = 0;
                        while (true)
                        {
                            System.Threading.Thread.Sleep(1);
                            RefMain.connection.MyRS232.GetBufferContent(out sResponse);
                            // Without a confirmation within timeOutIE polls, the connection is
                            // closed and the user gets the restart instructions; with a
                            // confirmation, nothing further is done here.
                            if (iResponseTimer >= timeOutIE)
                            {
                                RefMain.connection.Disconnect();

                                SetStatusText("Restart_Device", "Instruction", SEVERITY.Message);
                                RefMain.formFwDownload.Dispose();
                                SetStatusText("DownloadError_Line3", "Instruction", SEVERITY.Message);
                                break;
                            }
                            else if ((sResponse.Length >= 10) && (sResponse.Contains("ERROR:1003")))	// get the answer for an "A" interrupt request
                            {
                                break;
                            }
                            iResponseTimer++;
                        }

                        break;

                    default:
                        // Unlisted keys, such as a FormatException from parsing or "Wrong answer",
                        // show the key and the message, then close the connection and the download
                        // form.
                        SetStatusText(sErrorKey + ": btDownloadIndustrialEthernet: " + ExSeri.Message, "Error", SEVERITY.Error);
                        RteDownloadState = RteDownloadStateEnum.FW_DL_RTE_ST_IDLE;
                        RefMain.connection.Disconnect();
                        SetStatusText("Restart_Device", "Instruction", SEVERITY.Message);
                        RefMain.formFwDownload.Dispose();
                        SetStatusText("DownloadError_Line3", "Instruction", SEVERITY.Message);
                        break;
                }
            }
            // Runs after success and after every handled error: the main form is re-enabled, the
            // buttons get back the states saved on entry, and the version box is reset.
            RefMain.Enabled = true;
            btDownloadIF.Enabled = bDLIFButtonState;
            buttonModule.Enabled = bDLButtonState;
            btDownloadIndustrialEthernet.Enabled = bDLIndustrialEthernetButtonState;
            SetVersionText("-");
        }
        #region Additional functions for Industrial Ethernet 

        /// <summary>
        /// Calculating the md5 checksum of the RTE firmware file
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        protected String GetMD5HashFromFile(Byte[] buffer)
        {
            // Hashes the whole array with MD5; the using block disposes the hash object
            // afterwards.
            using (MD5 md5 = MD5.Create())
            {
                Byte[] retVal = md5.ComputeHash(buffer);
                // BitConverter gives uppercase pairs joined by dashes, such as "AB-01-...", and
                // removing the dashes leaves 32 hex characters.
                return BitConverter.ToString(retVal).Replace("-", String.Empty);
            }
        }


        #endregion
    }
}
