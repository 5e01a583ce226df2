/*
 * Hosts the main window of a distance-sensor utility. It builds the tab pages and dialogs, hands
 * each a reference back to this form, and keeps the shared state they coordinate through: the
 * deviceGeneration field, the connection control and the flags that say which measurement mode is
 * running. Settings move along three paths. WriteConfigFile and ReadConfigFile save and load a
 * binary .cfg file, LoadFromDevice queries a connected sensor with "s<ID>…" commands and fills the
 * same controls from its "g<ID>…" answers, and dwnlFileToDevice_Click turns a .cfg file into
 * commands for the sensor. Main must store the command-line values in static fields before the
 * form is built. The tab handlers re-apply per-generation rules from a PageEnable table each time
 * a page is shown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Text;
using System.IO;
using System.Resources;
using System.Globalization;
using System.Reflection;

namespace BraveNo
{
    /// <summary>
    /// Every child page and dialog receives this instance through SetMain in the constructor, so
    /// the public fields below are what those controls can reach.
    /// </summary>
    public class frmMain : System.Windows.Forms.Form
    {
		#region Attributes

        /// <summary>
        /// Passed as the timeout to every WaitForAnswer call. In dwnlFileToDevice_Click it is also
        /// the pause in milliseconds after each stop command sent with WriteComm, because those
        /// writes are not followed by an answer check.
        /// </summary>
        private const int AnswerTimeOut = 300;

		// Constants
		private const bool DefAutoMode = false;
		/// <summary>
		/// Default values that only SetDefault reads. Changing them affects a fresh start and the
		/// set-default menu item, but not files already saved or values read from a device.
		/// </summary>
		private const Int16 DefAutoSampleTime = 1;
		private const byte DefDistUnit = 1;
		private const float DefSampleTimeTrackingBuf = 1;
		private const float DefSampleTimeTracking = 1;
		private const byte DefDistUnitTracking = 1;
		/// <summary>
		/// DI1 mode kept outside the DI control. ReadConfigFile and SetDI1Mode store it,
		/// WriteConfigFile saves it as a 16-bit value, and layout_DI1 pushes it into the control
		/// every time the manual-start page lays out.
		/// </summary>
		private Int16 iDIMode;
        /// <summary>
        /// Set by CompanyInfo from the first brand icon file found beside the executable. If it
        /// stays empty, CompanyInfo reports a corrupt installation. A single space marks the
        /// generic branding and still passes that length check.
        /// </summary>
        public string BrandLabel = "";

		/// <summary>
		/// Status-line colour captured at the end of construction. timerErrorAccent_Tick puts it
		/// back one second after SetStatusText has painted an error.
		/// </summary>
		private Color colOldErrorAccent;
	
		/// <summary>
		/// These About-dialog texts are filled per brand by CompanyInfo and passed unchanged to
		/// frmAbout. The version string gets its localized prefix there.
		/// </summary>
		private string _CopyRight = "";
		private string _AboutTitle = "About ";
		private string _AppTitle = "Utility Software";
		private string _LinkSW = "";
		private string _AppVers = "2.4.1";
		private string _LinkCompany = "";
		private string _SupportedProducts = "";
		/// <summary>
		/// Copy of the form icon taken after CompanyInfo has replaced it, handed to the About
		/// dialog.
		/// </summary>
		private Icon _Icon;
		/// <summary>
		/// Product name per brand. CompanyInfo prefixes it to the window title and to _AppTitle.
		/// </summary>
		public string _ProductName = "";

		/// <summary>
		/// Set by CompanyInfo when a service marker file sits beside the executable. While it is
		/// true and m_bCustomerMode is false, the controlled-mode and stand-alone handlers enable
		/// the selected page even where the PageEnable table says no.
		/// </summary>
		private bool m_bDormevoMode;
		/// <summary>
		/// Toggled from the menu by menuItemCustomer_Click. It only matters while m_bDormevoMode is
		/// set, where turning it on brings back the normal per-generation page rules.
		/// </summary>
		private bool m_bCustomerMode;
	
		/// <summary>
		/// Payload of the latest device answer. LoadFromDevice and CheckForMovingTarget parse it
		/// right after the exchange that produced it, before the next exchange. LoadFromDevice sets
		/// it to "" when an "ado" query fails, so the defaults apply.
		/// </summary>
		public string sMoreAnswer = "";
		/// <summary>
		/// Full path of the file last chosen in mnuLoadConfig_Click. SaveConfiguration offers it as
		/// the default name, and mISetDefaultConfig_Click clears it.
		/// </summary>
		private string sOpenConfigurationFile = "";
		/// <summary>
		/// Static because Main fills it from the command line before any frmMain exists. The
		/// constructor loads it as a file name inside the common program files DistanceLaser
		/// folder.
		/// </summary>
		private static string sStartupConfig = "";
        /// <summary>
        /// Also filled by Main. It is passed to the manual command form whenever that form is
        /// initialised, and when it is non-empty OnClosing skips the save-on-exit question.
        /// </summary>
        private static string sStartupCmdButtonConfig = "";
		/// <summary>
		/// Window title built by CompanyInfo. SetDeviceTypeText rebuilds the caption from it plus
		/// the connection state, so the caption starts with nothing if CompanyInfo fails before its
		/// last assignment.
		/// </summary>
		private string sProgramTitle = "";
	
		public bool bFWbtDownloadIFEnbaled = true;
		public bool bFWbtDownloadModuleEnbaled = true;
		public bool bFWbtDownloadIndustrialEnabled = true;
		public int iGCTemp = -1000;

		public bool bSSIActive = true;
		public bool bFilterActive = true;

		// Deklarationen der Module
		private System.Windows.Forms.Label lbComTrace;
		/// <summary>
		/// Container that owns the menu and both timers created in InitializeComponent. Dispose
		/// releases it only when disposing is true.
		/// </summary>
		private System.ComponentModel.Container components = null;
		internal System.Windows.Forms.Label lbStatusLine;
		internal System.Windows.Forms.Label Label3;
		internal System.Windows.Forms.Button btnClear;
		internal System.Windows.Forms.Button btDefault;

		// Forms
		private frmErrorStack formErrorStack;
		/// <summary>
		/// All dialogs are created once in the constructor. The menu handlers rebuild the error
		/// stack, firmware, general-command and manual-command forms once they are disposed, and
		/// rebuild the service-flow form on every open.
		/// </summary>
		public frmFirmwareDownload formFwDownload;
		public frmGeneralCmds formGeneralCmds;
		public frmManCmdInp formManCmdInp;
		public frmServiceFlow formServiceFlow;
        public frmResetGuide formResetGuide;
        public frmResetGuide_DSeries formResetGuide_DSeries;

		// Sonstiges
		public PageEnable.DeviceGeneration deviceGeneration;

		/// <summary>
		/// Feature switches for EDS_C devices: RS232 measurement, digital I/O and analog out. The
		/// constructor sets all three to true. When one is false, the matching pages are disabled
		/// or hidden and LoadFromDevice skips the matching queries for EDS_C.
		/// </summary>
		public bool bEDS_EnableRS232;
		public bool bEDS_DIO;
		public bool bEDS_AO;

		public bool bDL_SentSuccessfully;
		/// <summary>
		/// Run flags for the six measurement modes. A measurement control is enabled only while all
		/// the other modes' flags are false. LoadFromDevice sets the two auto-start flags, and
		/// timerStop_Tick clears all six whenever it sends its command.
		/// </summary>
		public bool bTrackingStarted;
		public bool bUserTrackingStarted;
		public bool bTrackingBufferingStarted;
		public bool bUserTrackingBufferingStarted;
		public bool bAutoStartConfigStarted;
		public bool bUserAutoStartConfigStarted;

		public bool bSSIAvailabe;
		public bool bNewSSIAvailabe;

		public bool bFWModuleHalfFreq;
		public bool bFWDLMode;
		/// <summary>
		/// Set to true by CheckForMovingTarget for an FLS_C sensor that already uses, or accepts,
		/// mean-value count 2. The characteristic page shows the moving-target option from it, and
		/// nothing in this class sets it back to false.
		/// </summary>
		public bool bMovingTargetModeAvailabe;


		/// <summary>
		/// Selects which action timerStop_Tick performs when the timer fires. It has to be set
		/// before the timer is started, as btDefault_Click does.
		/// </summary>
		public TIMERUSERS TimerUsers;
		/// <summary>
		/// String tables embedded in this assembly. ResMsg supplies every status, dialog and
		/// caption text. GetString returns null for an unknown key, and SetStatusText then shows
		/// the key itself.
		/// </summary>
		public System.Resources.ResourceManager ResErr;
		public System.Resources.ResourceManager ResMsg;

		// Controls
		public System.Windows.Forms.TabControl tabMain;
		public System.Windows.Forms.TabPage tbControlledMode;
		public System.Windows.Forms.TabPage tbStandAloneMode;
		public System.Windows.Forms.TabPage tbConnection;
		public System.Windows.Forms.TabPage tbConfig;
		public System.Windows.Forms.TabControl tabCtrlControlledMode;
		public System.Windows.Forms.TabPage tpUserMeasurements;
		public System.Windows.Forms.TabPage tpAutoStartConfig;
		public System.Windows.Forms.TabPage tpUserAutoStartConfig;
		public System.Windows.Forms.TabPage tpMeasurements;
		public System.Windows.Forms.TabControl tbCtrConfig;
		public System.Windows.Forms.TabPage tpMeasCharacteristics;
		public System.Windows.Forms.TabPage tpFilter;
		public System.Windows.Forms.TabPage tpA0;
		public System.Windows.Forms.TabPage tpDO;
		public System.Windows.Forms.TabPage tpSSI;
		public System.Windows.Forms.TabPage tpUserOffset_Gain;
		public System.Windows.Forms.TabPage tpOutputProt;
		public System.Windows.Forms.TabControl tabCtrlStand_aloneMode;
		public System.Windows.Forms.TabPage tpManualStartConfig;
		/// <summary>
		/// Measurement and auto-start pages come in pairs: the plain instance is initialised with
		/// Init(false) and its User twin with Init(true). On the controlled-mode pages they map to
		/// PageEnable indices 0, 2 and 3 (plain) and 1, 4 and 5 (user).
		/// </summary>
		public SingleMeas singleMeas;
		public TrackingBuffering trackingBuffering;
		public TrackingBuffering UserTrackingBuffering;
		public Tracking UserTracking;
		public SingleMeas UserSingleMeas;
		public DI di;
		public Tracking tracking;
		public BufferingControl AutoStartConfigBufferingControl;
		public BufferingControl UserAutoStartConfigBufferingControl;
		public AutoStart UserAutoStart;
		public Analog analog;
		public DOut dOut;
		public SSI ssi;
		public OffsetGain offsetGain;
		public OutputProtocol outputProtocol;
		public Connection connection;
		private MeasCharacteristics characteristic;
		private Filter filter;
		/// <summary>
		/// Table of which pages and menu items a generation supports, keyed by page group and
		/// index. It is created in the constructor after every SetMain call and queried by the tab,
		/// layout and popup handlers.
		/// </summary>
		private PageEnable PageEn;
		internal System.Windows.Forms.PictureBox pbDormevo;
		private System.Windows.Forms.ListView lvTrace;
		private System.Windows.Forms.ColumnHeader lvtraceHeader;
		private System.Windows.Forms.Label lbNoMeas;
		internal System.Windows.Forms.PictureBox pbMRC;
		internal System.Windows.Forms.PictureBox pbTR;
		private System.Windows.Forms.PictureBox pbMK;
		private System.Windows.Forms.PictureBox pbLASE;
		/// <summary>
		/// One-shot timer. SetStatusText starts it with a 1000 ms interval when it paints an error
		/// on the status line, and its tick restores the old colour.
		/// </summary>
		private System.Windows.Forms.Timer timerErrorAccent;
		/// <summary>
		/// Delayed-action timer driven by TimerUsers. After btDefault_Click has disabled tabMain
		/// for an EDS_C reset, only this timer's tick enables it again.
		/// </summary>
		public System.Windows.Forms.Timer timerStop;
		private System.Windows.Forms.MainMenu mainMenu;
		public System.Windows.Forms.MenuItem mnuSaveConfig;
		private System.Windows.Forms.MenuItem mnuFile;
		public System.Windows.Forms.MenuItem mnuLoadConfig;
		public System.Windows.Forms.MenuItem mILoadfromDev;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.MenuItem menuItemDormevo;
		private System.Windows.Forms.MenuItem menuItemCustomer;
		public System.Windows.Forms.MenuItem dwnlFileToDevice;
		public System.Windows.Forms.MenuItem mISetDefaultConfig;
		private System.Windows.Forms.MenuItem mITools;
		private System.Windows.Forms.MenuItem mIFirmwareDownload;
		private System.Windows.Forms.MenuItem mIGeneralCmds;
		private System.Windows.Forms.MenuItem miManCmdInp;
		private System.Windows.Forms.MenuItem mIServiceProcedure;
		public System.Windows.Forms.TabPage tpDeviceId;
		private DeviceId deviceId;
		private MeasCharacteristics_DSeries characteristicDSeries;
		public OutputProtocol_DSeries outputProtocolDSeries;
		public NordeniaMode nordeniaMode;
		public System.Windows.Forms.TabPage tpNordeniaMode;
		private System.Windows.Forms.PictureBox pbNordenia;
		public AutoStart autoStart;

        public System.Windows.Forms.TabPage tpAdditionalFeatures;
		private AdditionalFeatures additionalFeatures;
		internal System.Windows.Forms.PictureBox pbAcuity;
        private Label lbAppVers;
        private MenuItem mIErrorStack;

        /// <summary>
        /// Lavender brush the DrawItem handlers use for the user-parameter tabs, matching the
        /// Lavender BackColor those pages get in InitializeComponent.
        /// </summary>
        public SolidBrush myUserTab = new SolidBrush(Color.FromName("Lavender"));

		#endregion
		#region Designer generated

        /// <summary>
        /// Order matters here. InitializeComponent creates the child controls. The dialogs and
        /// string tables come next, and every child gets its SetMain call before any Init.
        /// CompanyInfo runs before SetDeviceTypeText because the caption is built from
        /// sProgramTitle. A startup file is loaded last so it overrides the defaults. Any failure
        /// is rethrown as ApplicationException, so Main's Application.Run(new frmMain()) never
        /// shows a window.
        /// </summary>
        public frmMain()
        {
            try
            {
                //
                // Erforderlich für die Windows Form-Designerunterstützung
                //
                InitializeComponent();
                // Dialogs are built before the SetMain block so they receive the main pointer with
                // the rest. formFwDownload must exist before SetDeviceTypeText, which calls its
                // Actualize.
                formErrorStack = new frmErrorStack();
                formFwDownload = new frmFirmwareDownload();
                formGeneralCmds = new frmGeneralCmds();
                formServiceFlow = new frmServiceFlow();
                formResetGuide = new frmResetGuide();
                formResetGuide_DSeries = new frmResetGuide_DSeries();
                formManCmdInp = new frmManCmdInp();
                // Tables are found by base name in this assembly. Lookups resolve against the UI
                // culture that Main has set on this thread before the constructor runs.
                ResErr = new ResourceManager("BraveNo.ErrorStrings", System.Reflection.Assembly.GetExecutingAssembly());
                ResMsg = new ResourceManager("BraveNo.MessageStrings", System.Reflection.Assembly.GetExecutingAssembly());

                // Set main pointer
                connection.SetMain(this);
                // Every child gets its main pointer before the Init calls and SetDefault below use
                // it.
                formFwDownload.SetMain(this);
                singleMeas.SetMain(this);
                tracking.SetMain(this);
                trackingBuffering.SetMain(this);
                autoStart.SetMain(this);
                UserAutoStart.SetMain(this);
                dOut.SetMain(this);
                analog.SetMain(this);
                AutoStartConfigBufferingControl.SetMain(this);
                UserAutoStartConfigBufferingControl.SetMain(this);
                outputProtocol.SetMain(this);
                outputProtocolDSeries.SetMain(this);
                offsetGain.SetMain(this);
                ssi.SetMain(this);
                characteristic.SetMain(this);
                characteristicDSeries.SetMain(this);
                filter.SetMain(this);
                deviceId.SetMain(this);
                nordeniaMode.SetMain(this);
                additionalFeatures.SetMain(this);
                formErrorStack.SetMain(this);
                formGeneralCmds.SetMain(this);
                formResetGuide.SetMain(this);
                formResetGuide_DSeries.SetMain(this);
                UserSingleMeas.SetMain(this);
                UserTracking.SetMain(this);
                UserTrackingBuffering.SetMain(this);
                di.SetMain(this);
                formManCmdInp.SetMain(this);
                formServiceFlow.SetMain(this);

                // Created after all SetMain calls. The popup, layout and tab handlers query it
                // every time they run.
                PageEn = new PageEnable();

                bEDS_EnableRS232 = true;
                bEDS_DIO = true;
                bEDS_AO = true;

                bDL_SentSuccessfully = false;
                bTrackingBufferingStarted = false;
                bUserTrackingBufferingStarted = false;
                bTrackingStarted = false;
                bUserTrackingStarted = false;
                bAutoStartConfigStarted = false;
                bUserAutoStartConfigStarted = false;

                bSSIAvailabe = true;
                bNewSSIAvailabe = true;

                // Initialize all object & check boxes
                AutoStartConfigBufferingControl.Init(false);
                // The flag passed to Init separates the plain instance (false) from its User twin
                // (true).
                UserAutoStartConfigBufferingControl.Init(true);
                singleMeas.Init(false);
                UserSingleMeas.Init(true);
                tracking.Init(false);
                UserTracking.Init(true);
                trackingBuffering.Init(false);
                UserTrackingBuffering.Init(true);
                autoStart.Init(false);
                UserAutoStart.Init(true);
                di.Init();
                offsetGain.Init();
                outputProtocol.Init();
                outputProtocolDSeries.Init();
                // The manual command form gets the button file named on the command line, or an
                // empty name when none was given.
                formManCmdInp.Init(sStartupCmdButtonConfig);
                connection.Init();
                formResetGuide.Init();
                formResetGuide_DSeries.Init();

                // CompanyInfo sets the icon, branding and base title, and SetDefault then fills
                // every page with factory values.
                CompanyInfo();
                SetDefault();
                dOut.InitFormElements();

                bFWbtDownloadIFEnbaled = false;
                bFWbtDownloadModuleEnbaled = false;
                bFWbtDownloadIndustrialEnabled = false;

                // Shows the disconnected caption, built from sProgramTitle and the Unconnected
                // text, and refreshes the firmware dialog.
                SetDeviceTypeText(false, "");

                // Captured only after CompanyInfo and SetDefault, which report their own failures
                // through SetStatusText. This is the colour timerErrorAccent_Tick restores.
                colOldErrorAccent = lbStatusLine.BackColor;

                // Main sets sStartupConfig only for an argument containing ".cfg". An empty value
                // skips the load and leaves the SetDefault values in place.
                if (sStartupConfig != "")
                {
                    LoadConfigDefault(sStartupConfig);
                }
            }
            catch (Exception ex)
            {
                // Only the inner message text survives; its exception type and stack are replaced
                // by this ApplicationException.
                throw new ApplicationException("frmMain constructor: " + ex.Message);
            }
        }

        /// <summary>
        /// Resolves a bare file name under the common program files folder, so "a.cfg" becomes
        /// &lt;common files&gt;\DistanceLaser\a.cfg. A missing file is reported, but the read is
        /// still attempted, and ReadConfigFile's own catch then reports the read failure as well.
        /// </summary>
        private void LoadConfigDefault(string sFileName)
        {
            string sApplicationPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles);
            sApplicationPath += Path.DirectorySeparatorChar + "DistanceLaser" + Path.DirectorySeparatorChar;
            sApplicationPath += sFileName;

            if (!File.Exists(sApplicationPath))
            {
                // The text starts with 'L', not 'E', so SetStatusText shows it in an error dialog
                // rather than on the status line.
                SetStatusText("LoadConfigDefault: Given configuration file \" " + sApplicationPath + " \" does not exist.", "Error", SEVERITY.Error);
            }

            try
            {
                // Resets the status line before the read, so only messages from this load stay
                // visible.
                lbStatusLine.Text = ResMsg.GetString("Status_OK");
                // Read configuration file
                ReadConfigFile(sApplicationPath);

            }
            catch (Exception e)
            {
                SetStatusText("LoadConfigDefault: " + e.Message, "Error", SEVERITY.Error);
            }
        }

        /// <summary>
        /// Search and read default configuration file
        /// </summary>
        /// <param name="FileName"></param>
        private void ReadConfigFile(string FileName)
        {
            // Copies a .cfg file into the page controls in the layout WriteConfigFile produces,
            // reading every field in file order. Fields that don't apply to the current
            // deviceGeneration are still read and then dropped, because skipping a read would
            // shift every later field. A failed read, such as one on a truncated file, is
            // reported. Controls set before the failure keep their new values.
            FileStream FileToRead = null;
            BinaryReader BinReader = null;

            // Configuration file format check
            // BinaryReader automatically stores as little endian !!
            try
            {
                int iFileFormat = 0;
                FileToRead = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                BinReader = new BinaryReader(FileToRead);
                lbStatusLine.Text = ResMsg.GetString("Status_OK");

                // WriteConfigFile always starts a file with this marker.
                int iNewConfigFormat = 4;

                // (ID automatically saved at datapoints of newer devices)
                // Read Format Check
                int iFormatMarker = BinReader.ReadInt32();

                // The first 32-bit word selects the layout: 4 and 3 map to themselves, 12345678
                // maps to format 2, and any other value means format 1, whose first word is the
                // module ID itself. Example: a file starting with 7 is read as format 1 with
                // module ID 7.
                if (iFormatMarker == iNewConfigFormat)
                {
                    iFileFormat = 4;
                }
                else if (iFormatMarker == 3)
                {
                    iFileFormat = 3;
                }
                else if (iFormatMarker == 12345678) //From version 1.0.6
                {
                    iFileFormat = 2;
                }
                else
                {
                    iFileFormat = 1;
                }

                // Device ID
                int iDeviceId = 0;
                if (iFileFormat == 1)
                {
                    connection.SetModuleID(iFormatMarker);
                }
                else
                {
                    // Device ID
                    iDeviceId = BinReader.ReadInt32();

                    // From format 3, two ID words follow the marker. D_SERIES puts the second word
                    // on the device-ID page and leaves the module ID alone. Other generations take
                    // the first word as module ID and drop the second. Format 2 has one ID word,
                    // which becomes the module ID.
                    if (iFileFormat >= 3)
                    {
                        if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                        {
                            iDeviceId = BinReader.ReadInt32();
                            deviceId.SetDeviceIdCheckBox(iDeviceId);
                        }
                        else
                        {
                            connection.SetModuleID(iDeviceId);
                            //EDS-C ID: Set but no driver
                            BinReader.ReadInt32();
                        }
                    }
                    else
                    {
                        connection.SetModuleID(iDeviceId);
                    }
                }

                // COM Port
                BinReader.ReadInt32();

                // COM Port Settings
                int iPortSettings;
                // The saved COM port number is read and ignored; only the port settings are
                // applied. Startup is set to 1 around SetActivePortSettings and back to 0 after
                // it.
                iPortSettings = BinReader.ReadInt32();
                connection.Startup = 1;
                connection.SetActivePortSettings(iPortSettings, false);
                connection.Startup = 0;

                // Measurement characteristic 
                singleMeas.measUnitControl_Single.SetCheckUnit(BinReader.ReadByte());
                // Unit bytes follow in this order: plain single, user single, plain tracking, then
                // (format 3 and 4 only) the tracking sample time, then user tracking.
                UserSingleMeas.measUnitControl_Single.SetCheckUnit(BinReader.ReadByte());

                tracking.measUnitControl_Tracking.SetCheckUnit(BinReader.ReadByte());
                if (iFileFormat >= 3)
                {
                    // Only format 3 and 4 files hold the tracking sample time at this point.
                    // Reading it from an older file would take the next unit byte and three bytes
                    // beyond it.
                    tracking.tbSampleTimeTr.Text = BinReader.ReadSingle().ToString();
                }
                UserTracking.measUnitControl_Tracking.SetCheckUnit(BinReader.ReadByte());

                // Auto-start block: sample time, unit, auto-mode flag, an extra flag that only
                // format 1 has and that is dropped, the buffering sample time, and from format 4
                // the serial-output flag.
                autoStart.tbAutoSampleTime.Text = (BinReader.ReadSingle()).ToString();
                AutoStartConfigBufferingControl.GetMeasUnitControl().SetCheckUnit(BinReader.ReadByte());
                autoStart.cbAutoMode.Checked = BinReader.ReadBoolean();
                if (iFileFormat == 1)
                {
                    BinReader.ReadBoolean();
                }
                AutoStartConfigBufferingControl.SetSampleTime(BinReader.ReadSingle());

                if (iFileFormat == 4)
                {
                    autoStart.cbAutoStartSerialOutput.Checked = BinReader.ReadBoolean();
                }

                // This test is true for every format except 1.
                if (iFileFormat == 2 || iFileFormat >= 3)
                {
                    UserAutoStart.tbAutoSampleTime.Text = (BinReader.ReadSingle()).ToString();
                    UserAutoStartConfigBufferingControl.GetMeasUnitControl().SetCheckUnit(BinReader.ReadByte());
                    UserAutoStart.cbAutoMode.Checked = BinReader.ReadBoolean();
                    UserAutoStartConfigBufferingControl.SetSampleTime(BinReader.ReadSingle());
                }
                else
                {
                    // Format 1 files have no user auto-start block, so fixed values are used. The
                    // last assignments leave the text at "1", auto mode off, unit 0 and buffering
                    // sample time 2.
                    UserAutoStart.tbAutoSampleTime.Text = "2";
                    UserAutoStart.cbAutoMode.Checked = false;
                    UserAutoStart.tbAutoSampleTime.Text = ((Int16)1).ToString();

                    UserAutoStart.tbAutoSampleTime.Text = "1";
                    UserAutoStartConfigBufferingControl.GetMeasUnitControl().SetCheckUnit(0);
                    UserAutoStart.cbAutoMode.Checked = false;
                    UserAutoStartConfigBufferingControl.SetSampleTime(2);
                }

                // Tracking-buffering block, read once for the plain page and once for the user
                // page: sample-time text, a flag present only in format 1 and dropped, a unit
                // byte, and the buffering sample time.
                trackingBuffering.tbSampleTimeTrBuf.Text = (BinReader.ReadSingle()).ToString();
                if (iFileFormat == 1)
                {
                    BinReader.ReadBoolean();
                }
                trackingBuffering.trackingbufferingControl.GetMeasUnitControl().SetCheckUnit(BinReader.ReadByte());
                trackingBuffering.trackingbufferingControl.SetSampleTime(BinReader.ReadSingle());

                UserTrackingBuffering.tbSampleTimeTrBuf.Text = (BinReader.ReadSingle()).ToString();
                if (iFileFormat == 1)
                {
                    BinReader.ReadBoolean();
                }
                UserTrackingBuffering.trackingbufferingControl.GetMeasUnitControl().SetCheckUnit(BinReader.ReadByte());
                UserTrackingBuffering.trackingbufferingControl.SetSampleTime(BinReader.ReadSingle());

                // Analog Out settings
                analog.CheckMinLevel(BinReader.ReadBoolean());
                analog.CheckKeepLastValue(BinReader.ReadBoolean());
                analog.SetErrorLevel(BinReader.ReadSingle());
                // Analog out: min-level flag, keep-last flag, error level, then min and max
                // distance. The two reads in this call run left to right, because C# evaluates
                // arguments in order, so min is read before max.
                analog.SetMinMaxDist(BinReader.ReadSingle(), BinReader.ReadSingle());

                // 0 = DI1, 1 = DO1, 2 = DO2
                if (iFileFormat >= 3)
                {
                    // DoType exists only from format 3. Older files leave the value the control
                    // already has, which is 0 after SetDefault.
                    dOut.DoType = BinReader.ReadInt32();
                }

                if (iFileFormat == 4)
                {
                    // Format 4 stores source, function and pulse width of both outputs as floats.
                    // Each is truncated to an int before it is applied.
                    dOut.SetSource1((Int32)BinReader.ReadSingle());
                    dOut.SetFunction1((Int32)BinReader.ReadSingle());
                    dOut.SetPulseWidth1((Int32)BinReader.ReadSingle());
                    dOut.SetSource2((Int32)BinReader.ReadSingle());
                    dOut.SetFunction2((Int32)BinReader.ReadSingle());
                    dOut.SetPulseWidth2((Int32)BinReader.ReadSingle());
                }

                // Digital Out settings
                dOut.SetLevelOn1(BinReader.ReadSingle());
                // Switch levels for both outputs, on then off for each, are present in every
                // format.
                dOut.SetLevelOff1(BinReader.ReadSingle());
                dOut.SetLevelOn2(BinReader.ReadSingle());
                dOut.SetLevelOff2(BinReader.ReadSingle());

                // Digital In settings
                iDIMode = BinReader.ReadInt16();

                // Load sample time DI 1
                float fSampleTimeDI1 = BinReader.ReadSingle();
                // The 16-bit DI1 mode read just above is not pushed to the DI control here.
                // layout_DI1 applies iDIMode the next time the manual-start page lays out.
                di.SetSampleTime(fSampleTimeDI1);

                float fSampleTimeUserDI1 = BinReader.ReadSingle();
                di.SetUserSampleTime(fSampleTimeUserDI1);

                // Measuring characteristics
                if (iFileFormat == 2 || iFileFormat >= 3)
                {
                    // Formats 2 to 4 hold the characteristic word or words and three filter
                    // values. Only CALROREX_C and FLS_C apply the first word. From format 3 a
                    // D_SERIES characteristic follows, which only D_SERIES applies.
                    if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C)
                    {
                        characteristic.SetCharacteristic(BinReader.ReadInt32());
                    }
                    else
                    {
                        BinReader.ReadInt32();
                    }

                    if (iFileFormat >= 3)
                    {
                        if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                        {
                            characteristicDSeries.SetCharacteristic(BinReader.ReadInt32());
                        }
                        else
                        {
                            BinReader.ReadInt32();
                        }
                    }
                    // The filter values go to SetFilter in the order they are read.
                    filter.SetFilter(BinReader.ReadInt32(), BinReader.ReadInt32(), BinReader.ReadInt32());
                }
                else
                {
                    // Format 1 has no characteristic or filter fields, so the characteristic page
                    // of the current generation and all three filter values are reset to 0.
                    if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        characteristicDSeries.SetCharacteristic(0);
                    }
                    else
                    {
                        characteristic.SetCharacteristic(0);
                    }
                    filter.SetFilter(0, 0, 0);
                }
                // From here on, from format 3, each plain-page value is followed by its D_SERIES
                // twin: offset, gain numerator and denominator, output value, mode, precision and
                // unit. Other generations read the twin and drop it to stay aligned.
                offsetGain.SetOffset(BinReader.ReadSingle());
                if (iFileFormat >= 3)
                {
                    if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        outputProtocolDSeries.SetOffset(BinReader.ReadSingle());
                    }
                    else
                    {
                        BinReader.ReadSingle();
                    }
                }
                offsetGain.SetGain(BinReader.ReadInt32(), BinReader.ReadInt32());
                if (iFileFormat >= 3)
                {
                    if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        outputProtocolDSeries.SetGain(BinReader.ReadInt32(), BinReader.ReadInt32());
                    }
                    else
                    {
                        BinReader.ReadInt32();
                        BinReader.ReadInt32();
                    }
                }
                outputProtocol.SetuoValue(BinReader.ReadInt32());
                if (iFileFormat >= 3)
                {
                    if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        outputProtocolDSeries.SetuoValue(BinReader.ReadInt32());
                    }
                    else
                    {
                        BinReader.ReadInt32();
                    }
                }
                outputProtocol.SetMode(BinReader.ReadBoolean());
                if (iFileFormat >= 3)
                {
                    if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        outputProtocolDSeries.SetMode(BinReader.ReadBoolean());
                    }
                    else
                    {
                        BinReader.ReadBoolean();
                    }
                }
                outputProtocol.SetPrec(BinReader.ReadInt32());
                if (iFileFormat >= 3)
                {
                    if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        outputProtocolDSeries.SetPrec(BinReader.ReadInt32());
                    }
                    else
                    {
                        BinReader.ReadInt32();
                    }
                }
                outputProtocol.SetUnit(BinReader.ReadInt32());
                if (iFileFormat >= 3)
                {
                    if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        outputProtocolDSeries.SetUnit(BinReader.ReadInt32());
                    }
                    else
                    {
                        BinReader.ReadInt32();
                    }
                }

                // Format 1 stored SSI as a flag, which becomes config 1 or 0. Later formats store
                // the config number as an int.
                int iSSI;
                if (iFileFormat == 1)
                {
                    bool bSSI;
                    bSSI = BinReader.ReadBoolean();
                    ssi.SetSSIConfig(bSSI == true ? 1 : 0);
                }
                else
                {
                    iSSI = BinReader.ReadInt32();
                    ssi.SetSSIConfig(iSSI);
                }

                // The SSI error value is present in every format.
                ssi.SetSSIErrorValue(BinReader.ReadInt32());
                ssi.EnableSSI();

                if (iFileFormat == 4)
                {
                    // Distance jump is the last field and exists only in format 4. Older files
                    // leave that page as it was.
                    additionalFeatures.SetDistanceJump(BinReader.ReadInt32());
                }
                FileToRead.Close();
                BinReader.Close();
            }
            catch (Exception)
            {
                // The key is resolved through ResMsg. Whether it appears on the status line or in
                // a dialog depends on whether the resolved text starts with 'E'.
                SetStatusText("Status_ReadFileError", "Error", SEVERITY.Error);
                if (FileToRead != null) { FileToRead.Close(); }
                if (BinReader != null) { BinReader.Close(); }
            }

        }

        /// <summary>
        /// Always writes the format 4 layout that ReadConfigFile and dwnlFileToDevice_Click parse.
        /// Every value is written for both the plain page and the D_SERIES page, whatever the
        /// current generation. The field order here must stay in step with both readers, because
        /// they locate each value only by its position after the marker.
        /// </summary>
        private void WriteConfigFile(string FileName)
        {
            FileStream FileToWrite = null;
            BinaryWriter BinWriter = null;
            try
            {
                string User = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                string sFileName;
                // A name without a directory separator is saved under Documents\DistanceLaser. A
                // full path is used as given.
                if (FileName.IndexOf(Path.DirectorySeparatorChar) != -1)
                {
                    sFileName = FileName;
                }
                else
                {
                    User += Path.DirectorySeparatorChar + "DistanceLaser" + Path.DirectorySeparatorChar;

                    sFileName = User + FileName;
                }

                // Check if given user path exists, if not create it
                if (!(Directory.Exists(User)))
                    Directory.CreateDirectory(User);

                // For a full path, User still holds the plain Documents folder, so the directory
                // check above never creates the target's own folder; a missing folder makes this
                // constructor throw into the generic write-error catch. FileMode.Create truncates
                // an existing file at once, so a later failure leaves only the part written so
                // far.
                FileToWrite = new FileStream(sFileName, FileMode.Create);
                BinWriter = new BinaryWriter(FileToWrite);

                // Format marker of new configuration files
                int iNewConfigFormat = 4;

                // Format Check
                // (ID automatically saved at datapoints of newer devices)
                BinWriter.Write(iNewConfigFormat);

                // Device ID
                BinWriter.Write(connection.ModuleID);
                // Two ID words: the connection's module ID, then the D_SERIES device-ID page
                // value. The active COM port and port settings follow. Both readers skip the port
                // number.
                BinWriter.Write(deviceId.GetDeviceIdCheckBox());

                // COM Port
                BinWriter.Write(connection.GetActivePort());

                // Get COM port settings
                BinWriter.Write(connection.GetActivePortSettings());

                // Dist. unit
                byte iUnit;
                iUnit = singleMeas.measUnitControl_Single.GetCheckUnit();
                BinWriter.Write(iUnit);
                iUnit = UserSingleMeas.measUnitControl_Single.GetCheckUnit();
                BinWriter.Write(iUnit);

                // Track
                iUnit = tracking.measUnitControl_Tracking.GetCheckUnit();
                BinWriter.Write(iUnit);
                // Tracking sample times accept either decimal mark: "1,5" becomes "1.5" and parses
                // under the invariant culture as 1.5.
                BinWriter.Write(Convert.ToSingle(tracking.tbSampleTimeTr.Text.Replace(",", "."), CultureInfo.InvariantCulture));
                iUnit = UserTracking.measUnitControl_Tracking.GetCheckUnit();
                BinWriter.Write(iUnit);

                // Track buffer
                BinWriter.Write(Convert.ToSingle(autoStart.tbAutoSampleTime.Text));
                // The auto-start sample-time text on the line above goes through Convert.ToSingle
                // without a culture, so it is parsed with the current culture. A text that doesn't
                // parse throws FormatException, which is handled below. The user auto-start text
                // is treated the same way.
                BinWriter.Write(AutoStartConfigBufferingControl.GetMeasUnitControl().GetCheckUnit());
                BinWriter.Write(autoStart.cbAutoMode.Checked);
                BinWriter.Write(AutoStartConfigBufferingControl.GetSampleTime());
                // The serial-output flag is the format 4 addition. Both readers take it only when
                // the marker is 4.
                BinWriter.Write(autoStart.cbAutoStartSerialOutput.Checked);

                BinWriter.Write(Convert.ToSingle(UserAutoStart.tbAutoSampleTime.Text));
                BinWriter.Write(UserAutoStartConfigBufferingControl.GetMeasUnitControl().GetCheckUnit());
                BinWriter.Write(UserAutoStart.cbAutoMode.Checked);
                BinWriter.Write(UserAutoStartConfigBufferingControl.GetSampleTime());

                BinWriter.Write(Convert.ToSingle(trackingBuffering.tbSampleTimeTrBuf.Text.Replace(",", "."), CultureInfo.InvariantCulture));
                BinWriter.Write(trackingBuffering.trackingbufferingControl.GetMeasUnitControl().GetCheckUnit());
                BinWriter.Write(trackingBuffering.trackingbufferingControl.GetSampleTime());

                BinWriter.Write(Convert.ToSingle(UserTrackingBuffering.tbSampleTimeTrBuf.Text.Replace(",", "."), CultureInfo.InvariantCulture));
                BinWriter.Write(UserTrackingBuffering.trackingbufferingControl.GetMeasUnitControl().GetCheckUnit());
                BinWriter.Write(UserTrackingBuffering.trackingbufferingControl.GetSampleTime());

                // Analog Out
                BinWriter.Write(analog.GetCheckMinLevel());
                BinWriter.Write(analog.GetCheckKeepLastValue());
                BinWriter.Write(analog.GetErroLevel());
                BinWriter.Write(analog.GetMinDist());
                BinWriter.Write(analog.GetMaxDist());

                // 0 = DI1, 1 = DO1, 2 = DO2
                BinWriter.Write(dOut.DoType);

                // Digital Out
                BinWriter.Write(dOut.GetSource1());
                BinWriter.Write(dOut.GetFunction1());
                BinWriter.Write(dOut.GetPulseWidth1());
                BinWriter.Write(dOut.GetSource2());
                BinWriter.Write(dOut.GetFunction2());
                BinWriter.Write(dOut.GetPulseWidth2());
                BinWriter.Write(dOut.GetLevelOn1());
                BinWriter.Write(dOut.GetLevelOff1());
                BinWriter.Write(dOut.GetLevelOn2());
                BinWriter.Write(dOut.GetLevelOff2());

                // Write Digital In (why not a BIT)
                BinWriter.Write(iDIMode);
                BinWriter.Write(di.GetSampleTime());
                BinWriter.Write(di.GetUserSampleTime());

                // Characteristic words for both page types, then filter length, spike suppression
                // and error suppression, in that order.
                BinWriter.Write(characteristic.GetCharacteristic());
                BinWriter.Write(characteristicDSeries.GetCharacteristic());
                BinWriter.Write(filter.GetFilterLen());
                BinWriter.Write(filter.GetFilterSpikeSuppr());
                BinWriter.Write(filter.GetFilterErrorSuppr());
                // Offset, gain numerator and denominator, output value, mode, precision and unit
                // alternate between the plain page and its D_SERIES twin, the pairing
                // ReadConfigFile expects from format 3.
                BinWriter.Write(offsetGain.GetOffset());
                BinWriter.Write(outputProtocolDSeries.GetOffset());
                BinWriter.Write(offsetGain.GetGainNum());
                BinWriter.Write(offsetGain.GetGainDen());
                BinWriter.Write(outputProtocolDSeries.GetGainNum());
                BinWriter.Write(outputProtocolDSeries.GetGainDen());
                BinWriter.Write(outputProtocol.GetuoValue());
                BinWriter.Write(outputProtocolDSeries.GetuoValue());
                BinWriter.Write(outputProtocol.GetMode());
                BinWriter.Write(outputProtocolDSeries.GetMode());
                BinWriter.Write(outputProtocol.GetPrec());
                BinWriter.Write(outputProtocolDSeries.GetPrec());
                BinWriter.Write(outputProtocol.GetUnit());
                BinWriter.Write(outputProtocolDSeries.GetUnit());

                BinWriter.Write(ssi.GetSSIConfig());
                BinWriter.Write(ssi.GetSSIErrorValue());
                // Last field of format 4. ReadConfigFile reads it only when the marker is 4.
                BinWriter.Write(additionalFeatures.GetDistanceJump());

                //Close streams
                FileToWrite.Close();
                BinWriter.Close();
            }

            catch (System.InvalidCastException)
            {
                // InvalidCastException and FormatException come from the text conversions above
                // and get the format-check warning. Any other failure, including I/O errors and a
                // missing folder, gets the generic write error. Each handler closes what was
                // opened.
                MessageBox.Show(ResMsg.GetString("FormatCheck_Line1"), ResMsg.GetString("FormatCheck_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                if (FileToWrite != null) { FileToWrite.Close(); }
                if (BinWriter != null) { BinWriter.Close(); }
            }
            catch (System.FormatException)
            {
                MessageBox.Show(ResMsg.GetString("FormatCheck_Line1"), ResMsg.GetString("FormatCheck_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                if (FileToWrite != null) { FileToWrite.Close(); }
                if (BinWriter != null) { BinWriter.Close(); }
            }
            catch (Exception)
            {
                MessageBox.Show(ResMsg.GetString("Status_WriteFileError"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                if (FileToWrite != null) { FileToWrite.Close(); }
                if (BinWriter != null) { BinWriter.Close(); }
            }
        }

        /// <summary>
        /// Button configuration file named on the command line, or an empty string when none was
        /// given.
        /// </summary>
        public string StartupCmdButtonConfig
        {
            get { return sStartupCmdButtonConfig; }
        }

        /// <summary>
        /// Asks for a target .cfg starting in Documents\DistanceLaser and proposes the last loaded
        /// file. The dialog returns a full path, which contains a separator, so WriteConfigFile
        /// uses it as given. Cancel writes nothing.
        /// </summary>
        private void SaveConfiguration()
        {
            try
            {
                string User = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                string defFileName;
                SaveFileDialog mySaveFileDialog = new SaveFileDialog();
                string s = ResMsg.GetString("Config_Files");

                mySaveFileDialog.Filter = s + " (*.cfg)|*.cfg";
                mySaveFileDialog.FilterIndex = 0;
                mySaveFileDialog.InitialDirectory = User;

                mySaveFileDialog.InitialDirectory += Path.DirectorySeparatorChar + "DistanceLaser";
                mySaveFileDialog.RestoreDirectory = true;

                //load old configuration
                if (sOpenConfigurationFile != "")
                {
                    mySaveFileDialog.FileName = sOpenConfigurationFile;
                }

                if (mySaveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    defFileName = mySaveFileDialog.FileName;
                    if (defFileName != "")
                    {
                        WriteConfigFile(defFileName);
                    }
                }
                // Also reached after a cancel. WriteConfigFile handles its own exceptions, so the
                // dialog is released after a failed write too.
                mySaveFileDialog.Dispose();
            }
            catch (Exception)
            {
                MessageBox.Show(ResMsg.GetString("Status_WriteFileError"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The three forms are disposed on every call, before the component container. An
			// exception here is reported through SetStatusText, which swallows its own failures,
			// and base.Dispose is then skipped.
			try
			{
				formManCmdInp.Dispose();
                formResetGuide.Dispose();
                formResetGuide_DSeries.Dispose();
				if( disposing )
				{
					if (components != null) 
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}
			catch (Exception ex)
			{
				SetStatusText("Dispose: " + ex.Message, "Error", SEVERITY.Error);
			}
		}
		#region Windows Form-Designer generated code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.lbComTrace = new System.Windows.Forms.Label();
            this.lbStatusLine = new System.Windows.Forms.Label();
            this.Label3 = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.btDefault = new System.Windows.Forms.Button();
            this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
            this.mnuFile = new System.Windows.Forms.MenuItem();
            this.mnuLoadConfig = new System.Windows.Forms.MenuItem();
            this.mnuSaveConfig = new System.Windows.Forms.MenuItem();
            this.mISetDefaultConfig = new System.Windows.Forms.MenuItem();
            this.mILoadfromDev = new System.Windows.Forms.MenuItem();
            this.dwnlFileToDevice = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.menuItemDormevo = new System.Windows.Forms.MenuItem();
            this.menuItemCustomer = new System.Windows.Forms.MenuItem();
            this.mITools = new System.Windows.Forms.MenuItem();
            this.mIErrorStack = new System.Windows.Forms.MenuItem();
            this.mIFirmwareDownload = new System.Windows.Forms.MenuItem();
            this.mIGeneralCmds = new System.Windows.Forms.MenuItem();
            this.miManCmdInp = new System.Windows.Forms.MenuItem();
            this.mIServiceProcedure = new System.Windows.Forms.MenuItem();
            this.mnuAbout = new System.Windows.Forms.MenuItem();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tbConnection = new System.Windows.Forms.TabPage();
            this.connection = new Connection();
            this.tbControlledMode = new System.Windows.Forms.TabPage();
            this.tabCtrlControlledMode = new System.Windows.Forms.TabControl();
            this.tpMeasurements = new System.Windows.Forms.TabPage();
            this.tracking = new Tracking();
            this.trackingBuffering = new TrackingBuffering();
            this.singleMeas = new SingleMeas();
            this.lbNoMeas = new System.Windows.Forms.Label();
            this.tpUserMeasurements = new System.Windows.Forms.TabPage();
            this.UserTracking = new Tracking();
            this.UserSingleMeas = new SingleMeas();
            this.UserTrackingBuffering = new TrackingBuffering();
            this.tbStandAloneMode = new System.Windows.Forms.TabPage();
            this.tabCtrlStand_aloneMode = new System.Windows.Forms.TabControl();
            this.tpAutoStartConfig = new System.Windows.Forms.TabPage();
            this.AutoStartConfigBufferingControl = new BufferingControl();
            this.autoStart = new AutoStart();
            this.tpUserAutoStartConfig = new System.Windows.Forms.TabPage();
            this.UserAutoStartConfigBufferingControl = new BufferingControl();
            this.UserAutoStart = new AutoStart();
            this.tpManualStartConfig = new System.Windows.Forms.TabPage();
            this.di = new DI();
            this.tbConfig = new System.Windows.Forms.TabPage();
            this.tbCtrConfig = new System.Windows.Forms.TabControl();
            this.tpMeasCharacteristics = new System.Windows.Forms.TabPage();
            this.characteristic = new MeasCharacteristics();
            this.characteristicDSeries = new MeasCharacteristics_DSeries();
            this.tpFilter = new System.Windows.Forms.TabPage();
            this.filter = new Filter();
            this.tpA0 = new System.Windows.Forms.TabPage();
            this.analog = new Analog();
            this.tpDO = new System.Windows.Forms.TabPage();
            this.dOut = new DOut();
            this.tpSSI = new System.Windows.Forms.TabPage();
            this.ssi = new SSI();
            this.tpOutputProt = new System.Windows.Forms.TabPage();
            this.outputProtocolDSeries = new OutputProtocol_DSeries();
            this.outputProtocol = new OutputProtocol();
            this.tpUserOffset_Gain = new System.Windows.Forms.TabPage();
            this.offsetGain = new OffsetGain();
            this.tpDeviceId = new System.Windows.Forms.TabPage();
            this.deviceId = new DeviceId();
            this.tpNordeniaMode = new System.Windows.Forms.TabPage();
            this.nordeniaMode = new NordeniaMode();
            this.tpAdditionalFeatures = new System.Windows.Forms.TabPage();
            this.additionalFeatures = new AdditionalFeatures();
            this.pbDormevo = new System.Windows.Forms.PictureBox();
            this.lvTrace = new System.Windows.Forms.ListView();
            this.lvtraceHeader = new System.Windows.Forms.ColumnHeader();
            this.pbMRC = new System.Windows.Forms.PictureBox();
            this.pbTR = new System.Windows.Forms.PictureBox();
            this.pbMK = new System.Windows.Forms.PictureBox();
            this.pbLASE = new System.Windows.Forms.PictureBox();
            this.timerErrorAccent = new System.Windows.Forms.Timer(this.components);
            this.timerStop = new System.Windows.Forms.Timer(this.components);
            this.pbNordenia = new System.Windows.Forms.PictureBox();
            this.pbAcuity = new System.Windows.Forms.PictureBox();
            this.lbAppVers = new System.Windows.Forms.Label();
            this.tabMain.SuspendLayout();
            this.tbConnection.SuspendLayout();
            this.tbControlledMode.SuspendLayout();
            this.tabCtrlControlledMode.SuspendLayout();
            this.tpMeasurements.SuspendLayout();
            this.tpUserMeasurements.SuspendLayout();
            this.tbStandAloneMode.SuspendLayout();
            this.tabCtrlStand_aloneMode.SuspendLayout();
            this.tpAutoStartConfig.SuspendLayout();
            this.tpUserAutoStartConfig.SuspendLayout();
            this.tpManualStartConfig.SuspendLayout();
            this.tbConfig.SuspendLayout();
            this.tbCtrConfig.SuspendLayout();
            this.tpMeasCharacteristics.SuspendLayout();
            this.tpFilter.SuspendLayout();
            this.tpA0.SuspendLayout();
            this.tpDO.SuspendLayout();
            this.tpSSI.SuspendLayout();
            this.tpOutputProt.SuspendLayout();
            this.tpUserOffset_Gain.SuspendLayout();
            this.tpDeviceId.SuspendLayout();
            this.tpNordeniaMode.SuspendLayout();
            this.tpAdditionalFeatures.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDormevo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMRC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLASE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNordenia)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAcuity)).BeginInit();
            this.SuspendLayout();
            // 
            // lbComTrace
            // 
            this.lbComTrace.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lbComTrace, "lbComTrace");
            this.lbComTrace.Name = "lbComTrace";
            // 
            // lbStatusLine
            // 
            this.lbStatusLine.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lbStatusLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lbStatusLine, "lbStatusLine");
            this.lbStatusLine.Name = "lbStatusLine";
            // 
            // Label3
            // 
            resources.ApplyResources(this.Label3, "Label3");
            this.Label3.Name = "Label3";
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btDefault
            // 
            resources.ApplyResources(this.btDefault, "btDefault");
            this.btDefault.Name = "btDefault";
            this.btDefault.Click += new System.EventHandler(this.btDefault_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFile,
            this.menuItemDormevo,
            this.mITools,
            this.mnuAbout});
            // 
            // mnuFile
            // 
            this.mnuFile.Index = 0;
            this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuLoadConfig,
            this.mnuSaveConfig,
            this.mISetDefaultConfig,
            this.mILoadfromDev,
            this.dwnlFileToDevice,
            this.mnuExit});
            resources.ApplyResources(this.mnuFile, "mnuFile");
            this.mnuFile.Popup += new System.EventHandler(this.mnuFile_Popup);
            // 
            // mnuLoadConfig
            // 
            this.mnuLoadConfig.Index = 0;
            resources.ApplyResources(this.mnuLoadConfig, "mnuLoadConfig");
            this.mnuLoadConfig.Click += new System.EventHandler(this.mnuLoadConfig_Click);
            // 
            // mnuSaveConfig
            // 
            this.mnuSaveConfig.Index = 1;
            resources.ApplyResources(this.mnuSaveConfig, "mnuSaveConfig");
            this.mnuSaveConfig.Click += new System.EventHandler(this.mnuSaveConfig_Click);
            // 
            // mISetDefaultConfig
            // 
            this.mISetDefaultConfig.Index = 2;
            resources.ApplyResources(this.mISetDefaultConfig, "mISetDefaultConfig");
            this.mISetDefaultConfig.Click += new System.EventHandler(this.mISetDefaultConfig_Click);
            // 
            // mILoadfromDev
            // 
            this.mILoadfromDev.Index = 3;
            resources.ApplyResources(this.mILoadfromDev, "mILoadfromDev");
            this.mILoadfromDev.Click += new System.EventHandler(this.mILoadfromDev_Click);
            // 
            // dwnlFileToDevice
            // 
            this.dwnlFileToDevice.Index = 4;
            resources.ApplyResources(this.dwnlFileToDevice, "dwnlFileToDevice");
            this.dwnlFileToDevice.Click += new System.EventHandler(this.dwnlFileToDevice_Click);
            // 
            // mnuExit
            // 
            this.mnuExit.Index = 5;
            resources.ApplyResources(this.mnuExit, "mnuExit");
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // menuItemDormevo
            // 
            this.menuItemDormevo.Index = 1;
            this.menuItemDormevo.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCustomer});
            resources.ApplyResources(this.menuItemDormevo, "menuItemDormevo");
            // 
            // menuItemCustomer
            // 
            this.menuItemCustomer.Index = 0;
            resources.ApplyResources(this.menuItemCustomer, "menuItemCustomer");
            this.menuItemCustomer.Click += new System.EventHandler(this.menuItemCustomer_Click);
            // 
            // mITools
            // 
            this.mITools.Index = 2;
            this.mITools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mIErrorStack,
            this.mIFirmwareDownload,
            this.mIGeneralCmds,
            this.miManCmdInp,
            this.mIServiceProcedure});
            resources.ApplyResources(this.mITools, "mITools");
            this.mITools.Popup += new System.EventHandler(this.mITools_Popup);
            // 
            // mIErrorStack
            // 
            this.mIErrorStack.Index = 0;
            resources.ApplyResources(this.mIErrorStack, "mIErrorStack");
            this.mIErrorStack.Click += new System.EventHandler(this.mIErrorStack_Click);
            // 
            // mIFirmwareDownload
            // 
            resources.ApplyResources(this.mIFirmwareDownload, "mIFirmwareDownload");
            this.mIFirmwareDownload.Index = 1;
            this.mIFirmwareDownload.Click += new System.EventHandler(this.mIFirmwareDownload_Click);
            // 
            // mIGeneralCmds
            // 
            this.mIGeneralCmds.Index = 2;
            resources.ApplyResources(this.mIGeneralCmds, "mIGeneralCmds");
            this.mIGeneralCmds.Click += new System.EventHandler(this.mIGeneralCmds_Click);
            // 
            // miManCmdInp
            // 
            this.miManCmdInp.Index = 3;
            resources.ApplyResources(this.miManCmdInp, "miManCmdInp");
            this.miManCmdInp.Click += new System.EventHandler(this.miManCmdInp_Click);
            // 
            // mIServiceProcedure
            // 
            this.mIServiceProcedure.Index = 4;
            resources.ApplyResources(this.mIServiceProcedure, "mIServiceProcedure");
            this.mIServiceProcedure.Click += new System.EventHandler(this.mIServiceFlow_Click);
            // 
            // mnuAbout
            // 
            this.mnuAbout.Index = 3;
            resources.ApplyResources(this.mnuAbout, "mnuAbout");
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tbConnection);
            this.tabMain.Controls.Add(this.tbControlledMode);
            this.tabMain.Controls.Add(this.tbStandAloneMode);
            this.tabMain.Controls.Add(this.tbConfig);
            this.tabMain.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            resources.ApplyResources(this.tabMain, "tabMain");
            this.tabMain.Multiline = true;
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabMain.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabMain_DrawItem);
            this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
            // 
            // tbConnection
            // 
            this.tbConnection.BackColor = System.Drawing.SystemColors.Control;
            this.tbConnection.Controls.Add(this.connection);
            resources.ApplyResources(this.tbConnection, "tbConnection");
            this.tbConnection.Name = "tbConnection";
            // 
            // connection
            // 
            this.connection.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.connection, "connection");
            this.connection.ModuleID = 0;
            this.connection.Name = "connection";
            // 
            // tbControlledMode
            // 
            this.tbControlledMode.BackColor = System.Drawing.SystemColors.Control;
            this.tbControlledMode.Controls.Add(this.tabCtrlControlledMode);
            resources.ApplyResources(this.tbControlledMode, "tbControlledMode");
            this.tbControlledMode.Name = "tbControlledMode";
            // 
            // tabCtrlControlledMode
            // 
            resources.ApplyResources(this.tabCtrlControlledMode, "tabCtrlControlledMode");
            this.tabCtrlControlledMode.Controls.Add(this.tpMeasurements);
            this.tabCtrlControlledMode.Controls.Add(this.tpUserMeasurements);
            this.tabCtrlControlledMode.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabCtrlControlledMode.Multiline = true;
            this.tabCtrlControlledMode.Name = "tabCtrlControlledMode";
            this.tabCtrlControlledMode.SelectedIndex = 0;
            this.tabCtrlControlledMode.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabCtrlControlledMode.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabCtrlControlledMode_DrawItem);
            this.tabCtrlControlledMode.SelectedIndexChanged += new System.EventHandler(this.tabCtrlControlledMode_SelectedIndexChanged);
            this.tabCtrlControlledMode.VisibleChanged += new System.EventHandler(this.tabCtrlControlledMode_VisibleChanged);
            // 
            // tpMeasurements
            // 
            this.tpMeasurements.Controls.Add(this.tracking);
            this.tpMeasurements.Controls.Add(this.trackingBuffering);
            this.tpMeasurements.Controls.Add(this.singleMeas);
            this.tpMeasurements.Controls.Add(this.lbNoMeas);
            resources.ApplyResources(this.tpMeasurements, "tpMeasurements");
            this.tpMeasurements.Name = "tpMeasurements";
            // 
            // tracking
            // 
            this.tracking.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tracking, "tracking");
            this.tracking.Name = "tracking";
            // 
            // trackingBuffering
            // 
            this.trackingBuffering.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.trackingBuffering, "trackingBuffering");
            this.trackingBuffering.Name = "trackingBuffering";
            // 
            // singleMeas
            // 
            this.singleMeas.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.singleMeas, "singleMeas");
            this.singleMeas.Name = "singleMeas";
            // 
            // lbNoMeas
            // 
            resources.ApplyResources(this.lbNoMeas, "lbNoMeas");
            this.lbNoMeas.Name = "lbNoMeas";
            // 
            // tpUserMeasurements
            // 
            this.tpUserMeasurements.BackColor = System.Drawing.Color.Lavender;
            this.tpUserMeasurements.Controls.Add(this.UserTracking);
            this.tpUserMeasurements.Controls.Add(this.UserSingleMeas);
            this.tpUserMeasurements.Controls.Add(this.UserTrackingBuffering);
            resources.ApplyResources(this.tpUserMeasurements, "tpUserMeasurements");
            this.tpUserMeasurements.Name = "tpUserMeasurements";
            // 
            // UserTracking
            // 
            this.UserTracking.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.UserTracking, "UserTracking");
            this.UserTracking.Name = "UserTracking";
            // 
            // UserSingleMeas
            // 
            this.UserSingleMeas.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.UserSingleMeas, "UserSingleMeas");
            this.UserSingleMeas.Name = "UserSingleMeas";
            // 
            // UserTrackingBuffering
            // 
            this.UserTrackingBuffering.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.UserTrackingBuffering, "UserTrackingBuffering");
            this.UserTrackingBuffering.Name = "UserTrackingBuffering";
            // 
            // tbStandAloneMode
            // 
            this.tbStandAloneMode.BackColor = System.Drawing.SystemColors.Control;
            this.tbStandAloneMode.Controls.Add(this.tabCtrlStand_aloneMode);
            resources.ApplyResources(this.tbStandAloneMode, "tbStandAloneMode");
            this.tbStandAloneMode.Name = "tbStandAloneMode";
            // 
            // tabCtrlStand_aloneMode
            // 
            resources.ApplyResources(this.tabCtrlStand_aloneMode, "tabCtrlStand_aloneMode");
            this.tabCtrlStand_aloneMode.Controls.Add(this.tpAutoStartConfig);
            this.tabCtrlStand_aloneMode.Controls.Add(this.tpUserAutoStartConfig);
            this.tabCtrlStand_aloneMode.Controls.Add(this.tpManualStartConfig);
            this.tabCtrlStand_aloneMode.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabCtrlStand_aloneMode.Multiline = true;
            this.tabCtrlStand_aloneMode.Name = "tabCtrlStand_aloneMode";
            this.tabCtrlStand_aloneMode.SelectedIndex = 0;
            this.tabCtrlStand_aloneMode.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabCtrlStand_aloneMode.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabCtrlStand_aloneMode_DrawItem);
            this.tabCtrlStand_aloneMode.SelectedIndexChanged += new System.EventHandler(this.tabCtrlStand_aloneModeSelectedIndexChanged);
            this.tabCtrlStand_aloneMode.Layout += new System.Windows.Forms.LayoutEventHandler(this.tabCtrlStand_aloneMode_Layout);
            // 
            // tpAutoStartConfig
            // 
            this.tpAutoStartConfig.BackColor = System.Drawing.SystemColors.Control;
            this.tpAutoStartConfig.Controls.Add(this.AutoStartConfigBufferingControl);
            this.tpAutoStartConfig.Controls.Add(this.autoStart);
            resources.ApplyResources(this.tpAutoStartConfig, "tpAutoStartConfig");
            this.tpAutoStartConfig.Name = "tpAutoStartConfig";
            // 
            // AutoStartConfigBufferingControl
            // 
            this.AutoStartConfigBufferingControl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.AutoStartConfigBufferingControl, "AutoStartConfigBufferingControl");
            this.AutoStartConfigBufferingControl.Name = "AutoStartConfigBufferingControl";
            // 
            // autoStart
            // 
            this.autoStart.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.autoStart, "autoStart");
            this.autoStart.Name = "autoStart";
            // 
            // tpUserAutoStartConfig
            // 
            this.tpUserAutoStartConfig.BackColor = System.Drawing.Color.Lavender;
            this.tpUserAutoStartConfig.Controls.Add(this.UserAutoStartConfigBufferingControl);
            this.tpUserAutoStartConfig.Controls.Add(this.UserAutoStart);
            resources.ApplyResources(this.tpUserAutoStartConfig, "tpUserAutoStartConfig");
            this.tpUserAutoStartConfig.Name = "tpUserAutoStartConfig";
            // 
            // UserAutoStartConfigBufferingControl
            // 
            this.UserAutoStartConfigBufferingControl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.UserAutoStartConfigBufferingControl, "UserAutoStartConfigBufferingControl");
            this.UserAutoStartConfigBufferingControl.Name = "UserAutoStartConfigBufferingControl";
            // 
            // UserAutoStart
            // 
            this.UserAutoStart.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.UserAutoStart, "UserAutoStart");
            this.UserAutoStart.Name = "UserAutoStart";
            // 
            // tpManualStartConfig
            // 
            this.tpManualStartConfig.Controls.Add(this.di);
            resources.ApplyResources(this.tpManualStartConfig, "tpManualStartConfig");
            this.tpManualStartConfig.Name = "tpManualStartConfig";
            this.tpManualStartConfig.Layout += new System.Windows.Forms.LayoutEventHandler(this.layout_DI1);
            // 
            // di
            // 
            resources.ApplyResources(this.di, "di");
            this.di.Name = "di";
            // 
            // tbConfig
            // 
            this.tbConfig.BackColor = System.Drawing.SystemColors.Control;
            this.tbConfig.Controls.Add(this.tbCtrConfig);
            resources.ApplyResources(this.tbConfig, "tbConfig");
            this.tbConfig.Name = "tbConfig";
            // 
            // tbCtrConfig
            // 
            resources.ApplyResources(this.tbCtrConfig, "tbCtrConfig");
            this.tbCtrConfig.Controls.Add(this.tpMeasCharacteristics);
            this.tbCtrConfig.Controls.Add(this.tpFilter);
            this.tbCtrConfig.Controls.Add(this.tpA0);
            this.tbCtrConfig.Controls.Add(this.tpDO);
            this.tbCtrConfig.Controls.Add(this.tpSSI);
            this.tbCtrConfig.Controls.Add(this.tpOutputProt);
            this.tbCtrConfig.Controls.Add(this.tpUserOffset_Gain);
            this.tbCtrConfig.Controls.Add(this.tpDeviceId);
            this.tbCtrConfig.Controls.Add(this.tpNordeniaMode);
            this.tbCtrConfig.Controls.Add(this.tpAdditionalFeatures);
            this.tbCtrConfig.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tbCtrConfig.Multiline = true;
            this.tbCtrConfig.Name = "tbCtrConfig";
            this.tbCtrConfig.SelectedIndex = 0;
            this.tbCtrConfig.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tbCtrConfig.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tbCtrConfig_DrawItem);
            this.tbCtrConfig.SelectedIndexChanged += new System.EventHandler(this.tbCtrConfig_SelectedIndexChanged);
            this.tbCtrConfig.Layout += new System.Windows.Forms.LayoutEventHandler(this.tbCtrConfig_Layout);
            // 
            // tpMeasCharacteristics
            // 
            this.tpMeasCharacteristics.BackColor = System.Drawing.SystemColors.Control;
            this.tpMeasCharacteristics.Controls.Add(this.characteristic);
            this.tpMeasCharacteristics.Controls.Add(this.characteristicDSeries);
            resources.ApplyResources(this.tpMeasCharacteristics, "tpMeasCharacteristics");
            this.tpMeasCharacteristics.Name = "tpMeasCharacteristics";
            // 
            // characteristic
            // 
            resources.ApplyResources(this.characteristic, "characteristic");
            this.characteristic.Name = "characteristic";
            // 
            // characteristicDSeries
            // 
            resources.ApplyResources(this.characteristicDSeries, "characteristicDSeries");
            this.characteristicDSeries.Name = "characteristicDSeries";
            // 
            // tpFilter
            // 
            this.tpFilter.BackColor = System.Drawing.SystemColors.Control;
            this.tpFilter.Controls.Add(this.filter);
            resources.ApplyResources(this.tpFilter, "tpFilter");
            this.tpFilter.Name = "tpFilter";
            this.tpFilter.Layout += new System.Windows.Forms.LayoutEventHandler(this.tpFilter_Layout);
            // 
            // filter
            // 
            resources.ApplyResources(this.filter, "filter");
            this.filter.Name = "filter";
            // 
            // tpA0
            // 
            this.tpA0.Controls.Add(this.analog);
            resources.ApplyResources(this.tpA0, "tpA0");
            this.tpA0.Name = "tpA0";
            this.tpA0.Layout += new System.Windows.Forms.LayoutEventHandler(this.Layout_Analog_Out);
            // 
            // analog
            // 
            resources.ApplyResources(this.analog, "analog");
            this.analog.Name = "analog";
            // 
            // tpDO
            // 
            this.tpDO.Controls.Add(this.dOut);
            resources.ApplyResources(this.tpDO, "tpDO");
            this.tpDO.Name = "tpDO";
            this.tpDO.Layout += new System.Windows.Forms.LayoutEventHandler(this.Layout_DO);
            // 
            // dOut
            // 
            this.dOut.DoType = 0;
            resources.ApplyResources(this.dOut, "dOut");
            this.dOut.Name = "dOut";
            // 
            // tpSSI
            // 
            this.tpSSI.Controls.Add(this.ssi);
            resources.ApplyResources(this.tpSSI, "tpSSI");
            this.tpSSI.Name = "tpSSI";
            this.tpSSI.Layout += new System.Windows.Forms.LayoutEventHandler(this.Layout_SSI);
            // 
            // ssi
            // 
            resources.ApplyResources(this.ssi, "ssi");
            this.ssi.Name = "ssi";
            // 
            // tpOutputProt
            // 
            this.tpOutputProt.BackColor = System.Drawing.Color.Lavender;
            this.tpOutputProt.Controls.Add(this.outputProtocolDSeries);
            this.tpOutputProt.Controls.Add(this.outputProtocol);
            resources.ApplyResources(this.tpOutputProt, "tpOutputProt");
            this.tpOutputProt.Name = "tpOutputProt";
            // 
            // outputProtocolDSeries
            // 
            this.outputProtocolDSeries.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.outputProtocolDSeries, "outputProtocolDSeries");
            this.outputProtocolDSeries.Name = "outputProtocolDSeries";
            // 
            // outputProtocol
            // 
            this.outputProtocol.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.outputProtocol, "outputProtocol");
            this.outputProtocol.Name = "outputProtocol";
            // 
            // tpUserOffset_Gain
            // 
            this.tpUserOffset_Gain.BackColor = System.Drawing.Color.Lavender;
            this.tpUserOffset_Gain.Controls.Add(this.offsetGain);
            resources.ApplyResources(this.tpUserOffset_Gain, "tpUserOffset_Gain");
            this.tpUserOffset_Gain.Name = "tpUserOffset_Gain";
            // 
            // offsetGain
            // 
            this.offsetGain.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.offsetGain, "offsetGain");
            this.offsetGain.Name = "offsetGain";
            // 
            // tpDeviceId
            // 
            this.tpDeviceId.BackColor = System.Drawing.SystemColors.Control;
            this.tpDeviceId.Controls.Add(this.deviceId);
            resources.ApplyResources(this.tpDeviceId, "tpDeviceId");
            this.tpDeviceId.Name = "tpDeviceId";
            // 
            // deviceId
            // 
            resources.ApplyResources(this.deviceId, "deviceId");
            this.deviceId.Name = "deviceId";
            // 
            // tpNordeniaMode
            // 
            this.tpNordeniaMode.Controls.Add(this.nordeniaMode);
            resources.ApplyResources(this.tpNordeniaMode, "tpNordeniaMode");
            this.tpNordeniaMode.Name = "tpNordeniaMode";
            // 
            // nordeniaMode
            // 
            resources.ApplyResources(this.nordeniaMode, "nordeniaMode");
            this.nordeniaMode.Name = "nordeniaMode";
            // 
            // tpAdditionalFeatures
            // 
            this.tpAdditionalFeatures.Controls.Add(this.additionalFeatures);
            resources.ApplyResources(this.tpAdditionalFeatures, "tpAdditionalFeatures");
            this.tpAdditionalFeatures.Name = "tpAdditionalFeatures";
            // 
            // additionalFeatures
            // 
            resources.ApplyResources(this.additionalFeatures, "additionalFeatures");
            this.additionalFeatures.Name = "additionalFeatures";
            // 
            // pbDormevo
            // 
            resources.ApplyResources(this.pbDormevo, "pbDormevo");
            this.pbDormevo.Name = "pbDormevo";
            this.pbDormevo.TabStop = false;
            // 
            // lvTrace
            // 
            this.lvTrace.AutoArrange = false;
            this.lvTrace.BackColor = System.Drawing.SystemColors.Control;
            this.lvTrace.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvtraceHeader});
            resources.ApplyResources(this.lvTrace, "lvTrace");
            this.lvTrace.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvTrace.MultiSelect = false;
            this.lvTrace.Name = "lvTrace";
            this.lvTrace.UseCompatibleStateImageBehavior = false;
            this.lvTrace.View = System.Windows.Forms.View.Details;
            // 
            // lvtraceHeader
            // 
            resources.ApplyResources(this.lvtraceHeader, "lvtraceHeader");
            // 
            // pbMRC
            // 
            resources.ApplyResources(this.pbMRC, "pbMRC");
            this.pbMRC.Name = "pbMRC";
            this.pbMRC.TabStop = false;
            // 
            // pbTR
            // 
            this.pbTR.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pbTR, "pbTR");
            this.pbTR.Name = "pbTR";
            this.pbTR.TabStop = false;
            // 
            // pbMK
            // 
            resources.ApplyResources(this.pbMK, "pbMK");
            this.pbMK.Name = "pbMK";
            this.pbMK.TabStop = false;
            // 
            // pbLASE
            // 
            resources.ApplyResources(this.pbLASE, "pbLASE");
            this.pbLASE.Name = "pbLASE";
            this.pbLASE.TabStop = false;
            // 
            // timerErrorAccent
            // 
            this.timerErrorAccent.Tick += new System.EventHandler(this.timerErrorAccent_Tick);
            // 
            // timerStop
            // 
            this.timerStop.Tick += new System.EventHandler(this.timerStop_Tick);
            // 
            // pbNordenia
            // 
            resources.ApplyResources(this.pbNordenia, "pbNordenia");
            this.pbNordenia.Name = "pbNordenia";
            this.pbNordenia.TabStop = false;
            // 
            // pbAcuity
            // 
            resources.ApplyResources(this.pbAcuity, "pbAcuity");
            this.pbAcuity.Name = "pbAcuity";
            this.pbAcuity.TabStop = false;
            // 
            // lbAppVers
            // 
            resources.ApplyResources(this.lbAppVers, "lbAppVers");
            this.lbAppVers.Name = "lbAppVers";
            // 
            // frmMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lbAppVers);
            this.Controls.Add(this.pbAcuity);
            this.Controls.Add(this.lvTrace);
            this.Controls.Add(this.lbStatusLine);
            this.Controls.Add(this.Label3);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btDefault);
            this.Controls.Add(this.lbComTrace);
            this.Controls.Add(this.pbDormevo);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.pbNordenia);
            this.Controls.Add(this.pbMRC);
            this.Controls.Add(this.pbTR);
            this.Controls.Add(this.pbLASE);
            this.Controls.Add(this.pbMK);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Menu = this.mainMenu;
            this.Name = "frmMain";
            this.tabMain.ResumeLayout(false);
            this.tbConnection.ResumeLayout(false);
            this.tbControlledMode.ResumeLayout(false);
            this.tabCtrlControlledMode.ResumeLayout(false);
            this.tpMeasurements.ResumeLayout(false);
            this.tpUserMeasurements.ResumeLayout(false);
            this.tbStandAloneMode.ResumeLayout(false);
            this.tabCtrlStand_aloneMode.ResumeLayout(false);
            this.tpAutoStartConfig.ResumeLayout(false);
            this.tpUserAutoStartConfig.ResumeLayout(false);
            this.tpManualStartConfig.ResumeLayout(false);
            this.tbConfig.ResumeLayout(false);
            this.tbCtrConfig.ResumeLayout(false);
            this.tpMeasCharacteristics.ResumeLayout(false);
            this.tpFilter.ResumeLayout(false);
            this.tpA0.ResumeLayout(false);
            this.tpDO.ResumeLayout(false);
            this.tpSSI.ResumeLayout(false);
            this.tpOutputProt.ResumeLayout(false);
            this.tpUserOffset_Gain.ResumeLayout(false);
            this.tpDeviceId.ResumeLayout(false);
            this.tpNordeniaMode.ResumeLayout(false);
            this.tpAdditionalFeatures.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbDormevo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMRC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLASE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNordenia)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAcuity)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		#endregion
		#region  Program entry point 
/// <summary>
/// Der Haupteinstiegspunkt für die Anwendung.
/// </summary>
[STAThread]
static void Main(string[] args)
{
    // Static entry point. It has to fill the static startup fields and set the UI culture before
    // frmMain is constructed, because the constructor reads both.
    string strCulture = "";
    string myCulture;
    string strPersonalDataPath;

    /////////////////////////////////////////
    // Handle arguments given to the program
    /////////////////////////////////////////
    if (args.Length != 0)
    {
        // Each argument is checked in turn. One containing ".cfg" becomes the startup
        // configuration, one containing ".bin" the button file, and any other argument of length 2
        // or 5 the culture code. A later match overwrites an earlier one. Example: the arguments
        // "de-CH" and "settings.cfg" set culture "de-CH" and sStartupConfig "settings.cfg".
        foreach (var strArg in args)
        {
            // Configuration file
            if (strArg.Contains(".cfg"))
            {
                sStartupConfig = strArg;
            }
            // Button configuration
            else if (strArg.Contains(".bin"))
            {
                sStartupCmdButtonConfig = strArg;
            }
            // Culture info (max five letters like xx-XX)
            else if (strArg.Length == 2 || strArg.Length == 5)
            {
                strCulture = strArg;
            }
        }
    }

    // Switch to culture given
    if (strCulture != "")
    {
        try
        {
            // Only the UI culture changes. Resource strings follow the argument, while parsing
            // calls such as Convert.ToSingle still use the thread's current culture.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(strCulture);
            myCulture = Thread.CurrentThread.CurrentCulture.ToString();
        }
        catch (CultureNotFoundException)
        {
            // An unknown code is reported, and the UI culture falls back to the name of the
            // current culture.
            MessageBox.Show("Given culture code " + strCulture + " does not exist.");
            myCulture = Thread.CurrentThread.CurrentCulture.ToString();
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(myCulture);
        }
    }
    else
    {
        // Executing path
        string ExePath = Application.ExecutablePath;
        // Cuts the path after its last separator, then appends one if none is left: a path ending
        // in \tools\app.exe becomes one ending in \tools\.
        int last = ExePath.LastIndexOf(Path.DirectorySeparatorChar);
        if (last != -1)
        {
            ExePath = ExePath.Substring(0, last);
        }
        if (ExePath.Substring(ExePath.Length - 1, 1) != Path.DirectorySeparatorChar.ToString())
        {
            ExePath = ExePath + Path.DirectorySeparatorChar;
        }
        // If either of two brand icon files is beside the executable, English resources are used
        // whatever the system culture.
        if (File.Exists(ExePath + "MKIcon.ico") || File.Exists(ExePath + "Acuity.ico"))
        {
            myCulture = "en-us";
        }
        else
        {
            /////////////////////////////////////////
            // Determine non-specific culture for specific culture ID
            /////////////////////////////////////////
            myCulture = Thread.CurrentThread.CurrentCulture.ToString();
        }
        Thread.CurrentThread.CurrentUICulture = new CultureInfo(myCulture);
    }

    strPersonalDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
    strPersonalDataPath += Path.DirectorySeparatorChar + "DistanceLaser" + Path.DirectorySeparatorChar;
    try
    {
        // Creation errors are ignored. The existence test below turns a failure into a warning,
        // and the program starts anyway.
        Directory.CreateDirectory(strPersonalDataPath);
    }
    catch (Exception) { }
    if (!Directory.Exists(strPersonalDataPath))
    {
        MessageBox.Show("Not enough rights to create personal data folder under the current user's documents!", "Personal data folder", MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }
    // Run application
    Application.Run(new frmMain());

}
		#endregion
		#region Basic utility function

        /// <summary>
        /// Adds a new entry to the utility trace.
        /// Deletes the first entry when trace is full.
        /// </summary>
        /// <param name="message">Message to add.</param>
        public void WriteMessage(string message, bool linefeed)
        {
            // Splits the message into 35-character lines. Whenever more than 32 entries are
            // present before an add, the oldest is removed first, so the list never holds more
            // than 33 entries. Example: an 80-character message adds lines of 35, 35 and 10
            // characters.
            try
            {
                if (lvTrace.Items.Count > 32)
                {
                    lvTrace.Items.RemoveAt(0);
                }
                while (message.Length > 35)
                {
                    String show = message.Substring(0, 35);
                    lvTrace.Items.Add(show);
                    message = message.Substring(35, (message.Length - 35));
                    if (lvTrace.Items.Count > 32)
                    {
                        lvTrace.Items.RemoveAt(0);
                    }
                }
                lvTrace.Items.Add(message);
            }
            catch (Exception e)
            {
                // Rethrown as a plain Exception that keeps only the message text, prefixed with
                // the method name.
                throw new Exception("WriteMessage: " + e.Message);
            }
        }
		/// <summary>
		/// Set new statustext without opening a messagebox.
		/// </summary>
		/// <param name="sTextRef">Reference used for GetString</param>
		public void SetStatusText(string sTextRef)
		{
			// Short form for an Information message: the text goes to the status line and no
			// dialog opens.
			SetStatusText(sTextRef, "", SEVERITY.Information);
		}

		/// <summary>
		/// Sets new statustext for this form. 
		/// </summary>
		/// <param name="sTextRef">Reference used for GetString()-method.</param>
		public void SetStatusText(string sTextRef, string sTitleRef, SEVERITY sev)
		{
			// Keys are resolved through ResMsg. An unknown key, for which GetString returns null,
			// is shown as it stands, which is how callers pass literal text such as "SetDefault:
			// …".
			try
			{
				string sText = ResMsg.GetString(sTextRef);
				string InfoColor = ResMsg.GetString("Status_Color_Information");
				string ErrColor = ResMsg.GetString("Status_Color_Error");
				if( sText == null )
				{
					sText = sTextRef;
				}
				string sTitle = ResMsg.GetString(sTitleRef);
				if( sTitle== null )
					sTitle= sTitleRef;
				switch(sev)
				{
					case SEVERITY.Message:
						MessageBox.Show(sText, sTitle, MessageBoxButtons.OK, MessageBoxIcon.None);
						break;
					case SEVERITY.Information:
						// An error highlight is cleared by the next Information message only while
						// the colour still equals the error colour.
						if ( lbStatusLine.BackColor == Color.FromName(ErrColor) )
						{
							lbStatusLine.BackColor = Color.FromName(InfoColor);
						}
						lbStatusLine.Text = sText;
						lbStatusLine.Update();
						break;
					case SEVERITY.Warning:
						MessageBox.Show(sText, sTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						break;
					case SEVERITY.Error:
						// An Error whose resolved text starts with 'E' goes to the status line in
						// the error colour, which the timer restores after 1000 ms. Any other
						// Error opens a dialog. Example: "LoadFromDevice: …" starts with 'L' and
						// opens a dialog. An empty text throws here and is swallowed by the catch,
						// so nothing is shown.
						if (sText[0]=='E')
						{
							lbStatusLine.Text = sText;
							lbStatusLine.BackColor = Color.FromName(ErrColor);
							lbStatusLine.Update();
							timerErrorAccent.Interval = 1000;
							timerErrorAccent.Enabled = true;
						}
						else
							MessageBox.Show(sText, sTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
						break;
				}
			}
			catch (Exception)
			{
				// there could something be wrong with the callee
				// it is senseless to call itself, so we skip the exception here
			}
		}
		/// <summary>
		/// Updates device type indication.
		/// </summary>
		/// <param name="bConnected">Device connected?</param>
		/// <param name="sDeviceType">Device type.</param>
		public void SetDeviceTypeText(bool bConnected, string sDeviceType)
		{
			// A run of spaces separates the program title from the connection state in the
			// caption.
			string s = "                                                                           ";
			if (bConnected)
			{
				this.Text = sProgramTitle + s + ResMsg.GetString("Connected_with") + ": " + sDeviceType;
				connection.SetDeviceTypeText(sDeviceType);
			}
			else
			{
				this.Text = sProgramTitle + s + ResMsg.GetString("Unconnected");
				connection.SetDeviceTypeText(ResMsg.GetString("Unconnected"));
			}
			// The firmware dialog is refreshed on every connect and disconnect, so it must exist
			// before the first call.
			formFwDownload.Actualize();
		}

		private void btnClear_Click(object sender, System.EventArgs e)
		{
			lvTrace.Items.Clear();
			// DoEvents lets the cleared list repaint at once.
			Application.DoEvents();
		}

		/// <summary>
		/// Puts every page back to fixed factory values, then marks each page with
		/// ChangeDownloadColor(true). Where a box is assigned more than once, the last assignment
		/// is the value that stays; both auto-start sample times end as "1". An exception stops the
		/// sequence part way and is reported, and the pages after that point keep their old values.
		/// </summary>
		private void SetDefault()
		{
			try
			{
				// Sets all user parameters to default values
                singleMeas.measUnitControl_Single.SetCheckUnit(DefDistUnit);
                UserSingleMeas.measUnitControl_Single.SetCheckUnit(DefDistUnit);
				tracking.measUnitControl_Tracking.SetCheckUnit(DefDistUnitTracking);
				UserTracking.measUnitControl_Tracking.SetCheckUnit(DefDistUnitTracking);
				tracking.tbSampleTimeTr.Text = DefSampleTimeTracking.ToString();
				trackingBuffering.tbSampleTimeTrBuf.Text = DefSampleTimeTrackingBuf.ToString();
				UserTrackingBuffering.tbSampleTimeTrBuf.Text = DefSampleTimeTrackingBuf.ToString();
				autoStart.tbAutoSampleTime.Text = "2";
				UserAutoStart.tbAutoSampleTime.Text = "2";
				autoStart.cbAutoMode.Checked = DefAutoMode;
				autoStart.tbAutoSampleTime.Text = DefAutoSampleTime.ToString();

				UserAutoStart.cbAutoMode.Checked = DefAutoMode;
				UserAutoStart.tbAutoSampleTime.Text = DefAutoSampleTime.ToString();

				// The device-ID page is reset only for D_SERIES; the module ID is reset for every
				// generation.
				if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
				{
					deviceId.SetDeviceIdCheckBox(0);
				}
				connection.SetModuleID(0);
				// Port-settings index 7 is the same value timerStop_Tick forces after an EDS_C
				// reset.
				connection.SetActivePortSettings(7, false);
				autoStart.tbAutoSampleTime.Text = "1";
				AutoStartConfigBufferingControl.GetMeasUnitControl().SetCheckUnit(0);
				autoStart.cbAutoMode.Checked = false;
				autoStart.cbAutoStartSerialOutput.Checked = false;
				AutoStartConfigBufferingControl.SetSampleTime(2);

				UserAutoStart.tbAutoSampleTime.Text = "1";
				UserAutoStartConfigBufferingControl.GetMeasUnitControl().SetCheckUnit(0);
				UserAutoStart.cbAutoMode.Checked = false;
				UserAutoStartConfigBufferingControl.SetSampleTime(2);

				trackingBuffering.trackingbufferingControl.GetMeasUnitControl().SetCheckUnit(0);
				trackingBuffering.trackingbufferingControl.SetSampleTime(2);

				UserTrackingBuffering.trackingbufferingControl.GetMeasUnitControl().SetCheckUnit(0);
				UserTrackingBuffering.trackingbufferingControl.SetSampleTime(2);

				analog.CheckMinLevel(true);
				analog.CheckKeepLastValue(false);
				analog.SetErrorLevel(0);
				// Analog range 0 to 10000. dwnlFileToDevice_Click multiplies each end by 10 before
				// it sends them.
				analog.SetMinMaxDist(0, 10000);

				dOut.SetSource1(0);
				dOut.SetSource2(0);
				dOut.SetFunction1(0);
				dOut.SetFunction2(0);
				dOut.SetPulseWidth1(1000);
				dOut.SetPulseWidth2(1000);

				// Output 1 switches on above its off level and output 2 below it: 20050/19950
				// against 9950/10050, each pair 100 apart.
				dOut.SetLevelOn1(20050);
				dOut.SetLevelOff1(19950);
				dOut.SetLevelOn2(9950);
				dOut.SetLevelOff2(10050);

				dOut.DoType = 0;
				// iDIMode and the DI control are reset together, so the next layout_DI1 can't
				// bring back an older mode.
				iDIMode = 0;
				di.SetSampleTime(1);
				di.SetUserSampleTime(1);
                di.SetMode(0);
				di.UpdateDI1Check();
				di.UpdateDI1Mode();
				offsetGain.SetOffset(0);
				outputProtocolDSeries.SetOffset(0);
				outputProtocolDSeries.SetGainOffsetCheck(false);
				outputProtocolDSeries.SetOutputProtocolOn(false);
				outputProtocolDSeries.cbExtendedTemperature.Checked = false;
				outputProtocolDSeries.cbExtendedSpeed.Checked = false;
				offsetGain.SetGain(1, 1);
				outputProtocolDSeries.SetGain(1, 1);
				// Init runs before the values are set, so the values assigned after it are the
				// ones that remain.
				outputProtocol.Init();
				outputProtocol.SetuoValue(0);
				outputProtocol.SetMode(true);
				outputProtocol.SetPrec(3);
				outputProtocol.SetUnit(0);
				outputProtocolDSeries.Init();
				outputProtocolDSeries.SetuoValue(0);
				outputProtocolDSeries.SetMode(true);
				outputProtocolDSeries.SetPrec(3);
				outputProtocolDSeries.SetUnit(0);
				ssi.SetSSIConfig(0);
				ssi.SetSSIErrorValue(0);
				ssi.EnableSSI();
				characteristic.SetCharacteristic(0);
				characteristicDSeries.SetCharacteristic(0);
				filter.SetFilter(0, 0, 0);
				additionalFeatures.SetDistanceJump(0);
                // Each page is marked only after all values above are in place.
                dOut.ChangeDownloadColor(true);
				additionalFeatures.ChangeDownloadColor(true);
				analog.ChangeDownloadColor(true);
                autoStart.ChangeDownloadColor(true);
                UserAutoStart.ChangeDownloadColor(true);
				deviceId.ChangeDownloadColor(true);
				di.ChangeDownloadColor(true);
				characteristic.ChangeDownloadColor(true); 
				characteristicDSeries.ChangeDownloadColor(true);
				offsetGain.ChangeDownloadColorGain(true);
				offsetGain.ChangeDownloadColorOffset(true);
				outputProtocol.ChangeDownloadColor(true);
				outputProtocolDSeries.ChangeDownloadColor(true);
				ssi.ChangeDownloadColor(true);
				filter.ChangeDownloadColor(true);
			}
			catch (Exception ex)
			{
				SetStatusText("SetDefault: " + ex.Message, "Error", SEVERITY.Error);
			}
		}
		#endregion menu_eventhandlers

		#region GUI-event handler

		private void btDefault_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Tabs stay disabled during a reset. For EDS_C they come back only when
				// timerStop_Tick fires; for other generations they come back as soon as the modal
				// guide closes.
				tabMain.Enabled = false;
				if (deviceGeneration == PageEnable.DeviceGeneration.EDS_C)
				{
					// EDS_C gets "s0c" now. One second later the EDS_Default branch of
					// timerStop_Tick sends "s0d", clears the run flags and reconnects with port
					// settings 7.
					connection.WriteComm("s0c", true);
					TimerUsers = TIMERUSERS.EDS_Default;
					timerStop.Interval = 1000;
					timerStop.Enabled = true;
					timerStop.Start();
				}
				else
				{
                    if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        formResetGuide_DSeries.Center();
                        if (formResetGuide_DSeries.ShowDialog() == DialogResult.OK)
                        {
                            // The already resolved text is passed as the key. Unless it happens to
                            // match a key, SetStatusText shows it unchanged on the status line.
                            SetStatusText(ResMsg.GetString("Trace_Default"));
                        }
                    }
                    else
                    {
                        formResetGuide.Center();
                        if (formResetGuide.ShowDialog() == DialogResult.OK)
                        {
                            SetStatusText(ResMsg.GetString("Trace_Default"));
                        }
                    }
					tabMain.Enabled = true;
				}
			}
			catch (Exception ex)
			{
				SetStatusText("btDefault_Click: " + ex.Message, "Error", SEVERITY.Error);
				tabMain.Enabled = true;
				return;
			}
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// Buffer readouts stop before the connection is disposed. The save prompt appears
				// only when no button file was named on the command line. base.OnClosing runs even
				// after a failure, and e is not changed here.
				trackingBuffering.trackingbufferingControl.StopReadOut();
				UserTrackingBuffering.trackingbufferingControl.StopReadOut();
				AutoStartConfigBufferingControl.StopReadOut();
				UserAutoStartConfigBufferingControl.StopReadOut();
				connection.Dispose();
                if (sStartupCmdButtonConfig == "")
                {
                    CloseSaveConfig();
                }
			}
			catch (Exception ex)
			{
				SetStatusText("OnClosing: " + ex.Message, "Error", SEVERITY.Error);
			}
			base.OnClosing(e);
		}

        private void CloseSaveConfig()
        {
            try
            {
                 // Yes opens the normal save dialog. Cancelling that dialog still lets the window
                 // close.
                 if (MessageBox.Show(ResMsg.GetString("SaveConfigToDefault"),
                    ResMsg.GetString("SaveConfigToDefaultTitle"),
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                 {
                    SaveConfiguration();
                 }
            }
            catch (Exception ex)
            {
                SetStatusText("CloseSaveConfig: " + ex.Message, "Error", SEVERITY.Error);
            }
        }
		#endregion GUI-event handler
        #region CompanyInfo

        /// <summary>
        /// Checks branding via file and sets form title etc.
        /// </summary>
        private void CompanyInfo()
        {
            try
            {
                // Builds the executable's folder with a trailing separator, in the same way as
                // Main.
                string ExePath = Application.ExecutablePath;
                int last = ExePath.LastIndexOf(Path.DirectorySeparatorChar);
                if (last != -1)
                {
                    ExePath = ExePath.Substring(0, last);
                }
                if (ExePath.Substring(ExePath.Length - 1, 1) != Path.DirectorySeparatorChar.ToString())
                {
                    ExePath = ExePath + Path.DirectorySeparatorChar;
                }
                // Check for Dormevo service feature
                if (File.Exists(ExePath + "DormevoFile.dim"))
                {
                    // A marker file turns on the service menu and the page overrides in the tab
                    // handlers.
                    m_bDormevoMode = true;
                    menuItemDormevo.Visible = true;
                }
                // Icon files are tried in a fixed order. The first one present sets BrandLabel and
                // the window icon, and any others are ignored.
                if (File.Exists(ExePath + "Icon.ico"))
                {
                    BrandLabel = "Dormevo";
                    Icon ico = new Icon(ExePath + "Icon.ico");
                    this.Icon = ico;
                }
                else if (File.Exists(ExePath + "TRIcon.ico"))
                {
                    BrandLabel = "Northwind Devices";
                    Icon ico = new Icon(ExePath + "TRIcon.ico");
                    this.Icon = ico;
                }
                else if (File.Exists(ExePath + "MRLIcon.ico"))
                {
                    BrandLabel = "Contoso Gauges";
                    Icon ico = new Icon(ExePath + "MRLIcon.ico");
                    this.Icon = ico;
                }
                else if (File.Exists(ExePath + "MKIcon.ico"))
                {
                    BrandLabel = "Dalritia Giken Co.";
                    Icon ico = new Icon(ExePath + "MKIcon.ico");
                    this.Icon = ico;
                }
                else if (File.Exists(ExePath + "LASEIcon.ico"))
                {
                    BrandLabel = "Litware Optics";
                    Icon ico = new Icon(ExePath + "LASEIcon.ico");
                    this.Icon = ico;
                }
                else if (File.Exists(ExePath + "NordeniaIcon.ico"))
                {
                    BrandLabel = "Nordenia";
                    Icon ico = new Icon(ExePath + "NordeniaIcon.ico");
                    this.Icon = ico;
                }
                else if (File.Exists(ExePath + "Acuity.ico"))
                {
                    BrandLabel = "Tailspin";
                    Icon ico = new Icon(ExePath + "Acuity.ico");
                    this.Icon = ico;
                }
                else if (File.Exists(ExePath + "LaserIcon.ico"))
                {
                    BrandLabel = " ";
                    Icon ico = new Icon(ExePath + "LaserIcon.ico");
                    this.Icon = ico;
                }
                _Icon = this.Icon;
                // The localized utility name is the base caption; each brand branch below prefixes
                // its product name.
                this.Text = ResMsg.GetString("strUtility");

                // No icon file leaves BrandLabel empty. The catch matches this message text to
                // show the Install_Corrupt resource instead of the raw message, and sProgramTitle
                // then stays empty.
                if (BrandLabel.Length < 1)
                {
                    throw new Exception("Installation corrupt");
                }

                _AppTitle = ResMsg.GetString("strAppDescription");
                // Each branch shows its logo, fills the About data and builds _AppTitle from
                // brand, product and description. The generic single-space branch leaves the brand
                // out of _AppTitle.
                if (BrandLabel == "Dormevo")
                {
                    string s = "Switzerland";

                    pbDormevo.Visible = true;
                    mnuAbout.Text = ResMsg.GetString("strProgramInfo");
                    _AboutTitle = ResMsg.GetString("strProgramInfo");
                    _ProductName = "Laser Sensor";
                    _AppTitle = BrandLabel + " " + _ProductName + " " + _AppTitle;
                    _AppVers = ResMsg.GetString("Version") + " " + _AppVers;
                    _CopyRight = "(c) Dormevo AG, ";
                    s = ResMsg.GetString("strSwitzerland");

                    _CopyRight += s;
                    _LinkCompany = "www.dormevo.com";
                    _LinkSW = "www.dormevo.com/UtilitySW";
                    _SupportedProducts = "CALROREX-A(H) XX\r\nCALROREX-B(H) XX\r\nCALROREX-C(H) XX\r\nFLS-C(H) XX\r\nEDS-C XX\r\nD-Series";
                    this.Text = _ProductName + " " + this.Text;
                }
                else if (BrandLabel == "Northwind Devices")
                {
                    pbTR.Visible = true;
                    mnuAbout.Text = ResMsg.GetString("strProgramInfo");
                    _AboutTitle = ResMsg.GetString("strProgramInfo");
                    _ProductName = "LLB";
                    _AppTitle = BrandLabel + " " + _ProductName + " " + _AppTitle;
                    _AppVers = ResMsg.GetString("Version") + " " + _AppVers;
                    _CopyRight = "(c)Northwind Devices. Deutschland";
                    _LinkCompany = "www.northwind.example";
                    _LinkSW = "";
                    _SupportedProducts = "LLB30-006XX\r\nLLB60-006XX\r\nLLB65-006XX\r\nLLB500-006XX\r\nLLB30S-006XX\r\nLLB502-XXXXX";
                    this.Text = _ProductName + " " + this.Text;
                }
                else if (BrandLabel == "Contoso Gauges")
                {
                    pbMRC.Visible = true;
                    mnuAbout.Text = ResMsg.GetString("strProgramInfo");
                    _AboutTitle = ResMsg.GetString("strProgramInfo");
                    _ProductName = "MRL";
                    _AppTitle = BrandLabel + " " + _ProductName + " " + _AppTitle;
                    _AppVers = ResMsg.GetString("Version") + " " + _AppVers;
                    _CopyRight = "(c) Contoso Gauges, U.S.A.";
                    _LinkCompany = "www.contoso.example";
                    _LinkSW = "";
                    _SupportedProducts = "MRL1(H)XX\r\nMRL2(H)XX\r\nMRL3(H)XX\r\nMRF3(H)XX\r\nMRL-MLX";
                    this.Text = _ProductName + " " + this.Text;
                }
                else if (BrandLabel == "Dalritia Giken Co.")
                {
                    pbMK.Visible = true;
                    mnuAbout.Text = ResMsg.GetString("strProgramInfo");
                    _AboutTitle = ResMsg.GetString("strProgramInfo");
                    _ProductName = "LDS";
                    _AppTitle = BrandLabel + " " + _ProductName + " " + _AppTitle;
                    _AppVers = ResMsg.GetString("Version") + " " + _AppVers;
                    _CopyRight = "(c) Dalritia Giken Co., Japan";
                    _LinkCompany = "www.dalritiagiken.co.jp";
                    _LinkSW = "";
                    _SupportedProducts = "LDS-7H(L)";
                    this.Text = _ProductName + " " + this.Text;
                }
                else if (BrandLabel == "Litware Optics")
                {
                    string s = "Germany";

                    pbLASE.Visible = true;
                    mnuAbout.Text = ResMsg.GetString("strProgramInfo");
                    _AboutTitle = ResMsg.GetString("strProgramInfo");
                    _ProductName = "ELD";
                    _AppTitle = BrandLabel + " " + _ProductName + " " + _AppTitle;
                    _AppVers = ResMsg.GetString("Version") + " " + _AppVers;
                    _CopyRight = "(c) Litware Optics. ";
                    s = ResMsg.GetString("strGermany");

                    _CopyRight += s;
                    _LinkCompany = "www.litware.example";
                    _LinkSW = "";
                    _SupportedProducts = "ELD 1500";
                    this.Text = _ProductName + " " + this.Text;
                }
                else if (BrandLabel == "Nordenia")
                {
                    pbNordenia.Visible = true;
                    mnuAbout.Text = ResMsg.GetString("strProgramInfo");
                    _AboutTitle = ResMsg.GetString("strProgramInfo");
                    _ProductName = "Distance Sensor";
                    _AppTitle = BrandLabel + " " + _ProductName + " " + _AppTitle;
                    _AppVers = ResMsg.GetString("Version") + " " + _AppVers;
                    _CopyRight = "(c) Nordenia Automatic";
                    // The link fields depend on whether the UI language is Japanese.
                    if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToString() == "ja")
                    {
                        _LinkCompany = "www.nordenia-aut.co.jp";
                        _LinkSW = "www.nordenia-aut.co.jp";
                    }
                    else
                    {
                        _LinkCompany = "www.nordenia-aut.jp";
                        _LinkSW = "www.nordenia-aut.jp";
                    }
                    _SupportedProducts = "PGL 050W3\r\nPGL 180W3";
                    this.Text = _ProductName + " " + this.Text;
                }
                else if (BrandLabel == "Tailspin")
                {
                    pbAcuity.Visible = true;
                    mnuAbout.Text = ResMsg.GetString("strProgramInfo");
                    _AboutTitle = ResMsg.GetString("strProgramInfo");
                    _ProductName = "Distance Sensor";
                    _AppTitle = BrandLabel + " " + _ProductName + " " + _AppTitle;
                    _AppVers = ResMsg.GetString("Version") + " " + _AppVers;
                    _CopyRight = "(c) Tailspin Optics, USA";
                    _LinkCompany = "www.tailspin.example";
                    _LinkSW = "www.tailspin.example/UtilitySW";
                    _SupportedProducts = "AS2100";
                    this.Text = _ProductName + " " + this.Text;
                }
                else if (BrandLabel == " ")
                {
                    mnuAbout.Text = ResMsg.GetString("strProgramInfo");
                    _AboutTitle = ResMsg.GetString("strProgramInfo");
                    _ProductName = "Laser";
                    _AppTitle = _ProductName + " " + _AppTitle;
                    _AppVers = ResMsg.GetString("Version") + " " + _AppVers;
                    _CopyRight = "";
                    _LinkCompany = "";
                    _LinkSW = "";
                    _SupportedProducts = "Distance Laser Sensor";
                    this.Text = _ProductName + " " + this.Text;
                }
                // Saved for SetDeviceTypeText, which rebuilds the caption from it on every
                // connection change.
                sProgramTitle = this.Text;
            }
            catch (Exception ex)
            {
                if (ex.Message == "Installation corrupt")
                    SetStatusText("Install_Corrupt", "Install_Corrupt", SEVERITY.Error);
                else
                    SetStatusText("CompanyInfo: " + ex.Message, "Error", SEVERITY.Error);
            }
        }

        public bool IsInDormevoServiceMode()
        {
            // Read-only access to m_bDormevoMode for other classes.
            return m_bDormevoMode;
        }
        #endregion
        #region Other functions

        /// <summary>
        /// Formats a value as zero-padded digits, at least Size characters long. Examples: (42, 5)
        /// gives "00042", (-42, 5) gives "-0042" and (-12345, 3) gives "-12345". Math.Abs throws
        /// OverflowException for Int32.MinValue, which is rethrown wrapped. The command builders in
        /// dwnlFileToDevice_Click rely on this fixed width.
        /// </summary>
        public string ConvertInt(int ValueInt, int Size)
        {
            String ValueString;
            try
            {
                ValueString = System.Math.Abs(ValueInt).ToString();

                if (ValueString.Length < Size)
                {
                    // Prepends one zero per missing digit: for a length of 2 and Size 5 the loop
                    // runs for i = 3, 4 and 5.
                    for (int i = ValueString.Length + 1; i <= Size; i++)
                    {
                        ValueString = "0" + ValueString;
                    }
                }
                // The sign takes the place of a leading zero; a value with no zero to spare keeps
                // all its digits.
                if (ValueInt < 0)
                {
                    ValueString = "-" + (ValueString[0] == '0' ? ValueString.Remove(0, 1) : ValueString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ConvertInt: " + ex.Message);
            }
            return ValueString;
        }

        public void SetDI1Mode(Int16 iDI1)
        {
            // Only stored; it is written to the next config file and applied by layout_DI1.
            iDIMode = iDI1;
        }
		#endregion

		#region Menu-event handler

		private void mILoadfromDev_Click(object sender, System.EventArgs e)
		{
			// Tabs are disabled while the device is read, and DoEvents repaints them before the
			// blocking exchanges start. They are enabled again whatever the outcome.
			tabMain.Enabled = false;
			try
			{
				Application.DoEvents();
				if (!LoadFromDevice())
				{
					MessageBox.Show(ResMsg.GetString("DeviceLoadErr"), ResMsg.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			catch (Exception ex)
			{
				SetStatusText("mILoadfromDev_Click" + ex.Message, "Error", SEVERITY.Error);
			}
			tabMain.Enabled = true;
		}

        /// <summary>
        /// Reads the connected sensor's settings into the pages. Each exchange sends
        /// "s&lt;ID&gt;&lt;cmd&gt;", waits up to AnswerTimeOut for "g&lt;ID&gt;…" and parses
        /// sMoreAnswer. The first mandatory query that fails returns false; optional ones fall back
        /// to defaults. The "c" exchange midway is the command dwnlFileToDevice_Click labels as
        /// stopping auto measurement, so running auto modes are detected first and their sample
        /// times are sent again at the end.
        /// </summary>
        public Boolean LoadFromDevice()
        {
            int iID = connection.ModuleID;

            try
            {
                bool bAutoStarted = false;
                bool bUserAutoStarted = false;
                bool bSerialOutput = false;

                connection.MyRS232.ClearBuffer();
                // Return value 1 means the expected answer arrived, which here marks auto-start as
                // running. Return value 2 also counts as running unless the previous error code is
                // 210 or 212.
                int returnValue = connection.WaitForAnswer("s" + iID.ToString() + "q", "g" + iID.ToString(), AnswerTimeOut, false);
                if (returnValue == 1)
                {
                    bAutoStarted = true;
                }
                else if (returnValue == 2)
                {
                    // Incrorrect sensor status is only error we accept here
                    if (connection.GetPrevErrorCode() != 210 && connection.GetPrevErrorCode() != 212)
                        bAutoStarted = true;
                }
                // Only CALROREX_C and FLS_C get the user auto-start query.
                if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C)
                {
                    returnValue = connection.WaitForAnswer("s" + iID.ToString() + "uq", "g" + iID.ToString(), AnswerTimeOut, false);
                    if (returnValue == 1)
                    {
                        bUserAutoStarted = true;
                    }
                    else if (returnValue == 2)
                    {
                        if (connection.GetPrevErrorCode() != 210 && connection.GetPrevErrorCode() != 212)
                            bUserAutoStarted = true;
                    }
                }

                // For LSM_3 both auto-start flags are forced to false, and the status query is the
                // bare "c" expecting "?".
                if (deviceGeneration == PageEnable.DeviceGeneration.LSM_3)
                {
                    bAutoStarted = false;
                    bUserAutoStarted = false;
                    if (!(connection.CheckAnswer(connection.WaitForAnswer("c", "?", AnswerTimeOut, false))))
                    {
                        return false;
                    }
                }
                else
                {
                    Thread.Sleep(100);
                    // Read device status
                    connection.MyRS232.ClearBuffer();
                    if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "c", "g" + iID.ToString() + "?", AnswerTimeOut, false))))
                    {
                        return false;
                    }

                    // SerialOutput
                    if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        Thread.Sleep(100);
                        // Read device status
                        connection.MyRS232.ClearBuffer();
                        // On D_SERIES, an "um" payload of 2 means serial output is on, and it also
                        // counts as auto-start running. Any other number or a failed query leaves
                        // serial output off. A non-numeric payload throws, and the method ends
                        // with false.
                        returnValue = connection.WaitForAnswer("s" + iID.ToString() + "um", "g" + iID.ToString() + "um+", AnswerTimeOut, false);
                        if (returnValue == 1)
                        {
                            if (Convert.ToInt32(sMoreAnswer) == 2)
                            {
                                bAutoStarted = true;
                                bSerialOutput = true;
                            }
                            else bSerialOutput = false;
                        }
                        else bSerialOutput = false;
                    }
                }
                // Results go into the shared run flags before the auto-start controls are ticked
                // or cleared.
                bAutoStartConfigStarted = bAutoStarted;
                bUserAutoStartConfigStarted = bUserAutoStarted;
                autoStart.cbAutoStartSerialOutput.Checked = bSerialOutput;
                if (bAutoStarted)
                {
                    autoStart.Check();
                }
                else
                {
                    autoStart.unCheck();
                }

                if (bUserAutoStarted)
                {
                    UserAutoStart.Check();
                }
                else
                {
                    UserAutoStart.unCheck();
                }

                autoStart.Refresh();
                UserAutoStart.Refresh();

                // Auto sample times are read only for modes found running. The existing comment
                // gives the unit per generation.
                if (deviceGeneration == PageEnable.DeviceGeneration.EDS_C || deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C || deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                {
                    if (bAutoStarted)
                    {
                        if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "A", "g" + iID.ToString() + "A+", AnswerTimeOut, false))))
                        {
                            return false;
                        }
                        if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                        {
                            // Sample times come in steps of 1/1000 s from a D-Series device and
                            // 1/100 s from other devices. Example: "150" gives 1.5 on CALROREX-C, and a
                            // D-Series device sends "1500" for the same 1.5.
                            autoStart.tbAutoSampleTime.Text = ((float)Convert.ToInt32(sMoreAnswer) / 1000).ToString();
                        }
                        else
                        {
                            autoStart.tbAutoSampleTime.Text = ((float)Convert.ToInt32(sMoreAnswer) / 100).ToString();
                        }
                    }

                    if (bUserAutoStarted)
                    {
                        if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "uA", "g" + iID.ToString() + "uA+", AnswerTimeOut, false))))
                        {
                            return false;
                        }
                        // bUserAutoStarted can only be true for CALROREX_C and FLS_C, so this
                        // value is always in 1/100 s.
                        UserAutoStart.tbAutoSampleTime.Text = ((float)Convert.ToInt32(sMoreAnswer) / 100).ToString();
                    }

                    if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C)
                    {
                        if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "uf", "g" + iID.ToString() + "uf+", AnswerTimeOut, false))))
                        {
                            return false;
                        }
                        UserTrackingBuffering.tbSampleTimeTrBuf.Text = ((float)Convert.ToInt32(sMoreAnswer) / 100).ToString();
                    }
                }

                float fSampleTime;

                fSampleTime = 0;

                // The tracking sample time fills both tracking boxes. Example: "250" gives 2.5 on
                // CALROREX_B and 0.25 on D_SERIES.
                if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_B || deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C || deviceGeneration == PageEnable.DeviceGeneration.D_SERIES || (deviceGeneration == PageEnable.DeviceGeneration.EDS_C && bEDS_EnableRS232))
                {
                    if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "f", "g" + iID.ToString() + "f+", AnswerTimeOut, false))))
                    {
                        return false;
                    }
                    if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        fSampleTime = (float)Convert.ToInt32(sMoreAnswer) / 1000;
                    }
                    else
                    {
                        fSampleTime = (float)Convert.ToInt32(sMoreAnswer) / 100;
                    }
                    trackingBuffering.tbSampleTimeTrBuf.Text = fSampleTime.ToString();
                    tracking.tbSampleTimeTr.Text = fSampleTime.ToString();
                }

                // The user buffering sample time is in 1/100 s for all three generations.
                if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_B || deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C)
                {
                    if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "uf", "g" + iID.ToString() + "uf+", AnswerTimeOut, false))))
                    {
                        return false;
                    }
                    fSampleTime = (float)Convert.ToInt32(sMoreAnswer) / 100;
                    UserTrackingBuffering.tbSampleTimeTrBuf.Text = fSampleTime.ToString();
                }

                if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_B || deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C || deviceGeneration == PageEnable.DeviceGeneration.D_SERIES || (deviceGeneration == PageEnable.DeviceGeneration.EDS_C && bEDS_AO))
                {
                    // Analog queries run only when the connection reports an analog output.
                    if (!(connection.analogOutputOff))
                    {
                        if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "vm", "g" + iID.ToString() + "vm+", AnswerTimeOut, false))))
                        {
                            return false;
                        }
                        analog.CheckMinLevel(sMoreAnswer == "1" ? true : false);

                        if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "ve", "g" + iID.ToString() + "ve+", AnswerTimeOut, false))))
                        {
                            return false;
                        }
                        int iVE = Convert.ToInt32(sMoreAnswer);
                        // "ve" is in tenths, so 45 gives an error level of 4.5. The value 999 also
                        // ticks keep-last-value, as the index 999 that dwnlFileToDevice_Click
                        // sends.
                        analog.SetErrorLevel((float)iVE / 10);
                        // keep last value
                        analog.CheckKeepLastValue(iVE == 999 ? true : false);

                        if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "v", "g" + iID.ToString() + "v", AnswerTimeOut, false))))
                        {
                            return false;
                        }
                        // Two 9-character signed fields, each in tenths. Example:
                        // "+00001000+00100000" gives 100 and 10000. An answer containing '@'
                        // leaves the range as it was.
                        if (sMoreAnswer.IndexOf("@") == -1)
                        {
                            analog.SetMinMaxDist((float)Convert.ToInt32(sMoreAnswer.Substring(0, 9)) / 10, (float)Convert.ToInt32(sMoreAnswer.Substring(9, 9)) / 10);
                        }
                    }
                }
                if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                {
                    if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "ot", "g" + iID.ToString() + "ot+", AnswerTimeOut, false))))
                    {
                        return false;
                    }
                    // DO type is read only for D_SERIES; other generations keep the current value.
                    dOut.DoType = Convert.ToInt32(sMoreAnswer);
                }

                if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_B || deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C || deviceGeneration == PageEnable.DeviceGeneration.D_SERIES || (deviceGeneration == PageEnable.DeviceGeneration.EDS_C && bEDS_DIO))
                {
                    if (!(connection.digitalOutputOff))
                    {
                        int iIndex = 0;

                        if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                        {
                            // A failed "ado" query sets the payload to "". The default branch then
                            // applies instead of ending the load.
                            if(!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "ado+1", "g" + iID.ToString() + "ado+1+", AnswerTimeOut, false))))
                            {
                                sMoreAnswer = "";
                            }
                            // Source is the text before the first '+', function the 3 characters
                            // after it, and pulse width 8 characters after one more separator.
                            // Example: "001+002+00001000" gives source 1, function 2 and pulse
                            // width 1000.
                            iIndex = sMoreAnswer.IndexOf("+");
                            if (iIndex != -1)
                            {
                                dOut.SetSource1(Convert.ToInt32(sMoreAnswer.Substring(0, iIndex)));
								dOut.SetFunction1(Convert.ToInt32(sMoreAnswer.Substring(iIndex + 1, 3)));
								dOut.SetPulseWidth1(Convert.ToInt32(sMoreAnswer.Substring(iIndex + 1 + 3 + 1, 8)));
                            }
                            else
                            {
                                dOut.SetFunction1(0);
                                dOut.SetPulseWidth1(1000);
                                dOut.SetSource1(0);
                            }

                            if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "ado+2", "g" + iID.ToString() + "ado+2+", AnswerTimeOut, false))))
                            {
                                sMoreAnswer = "";
                            }
                            iIndex = sMoreAnswer.IndexOf("+");
                            if (iIndex != -1)
                            {
                                dOut.SetSource2(Convert.ToInt32(sMoreAnswer.Substring(0, iIndex)));
								dOut.SetFunction2(Convert.ToInt32(sMoreAnswer.Substring(iIndex + 1, 3)));
								dOut.SetPulseWidth2(Convert.ToInt32(sMoreAnswer.Substring(iIndex + 1 + 3 + 1, 8)));
                            }
                            else
                            {
                                dOut.SetFunction2(0);
                                dOut.SetPulseWidth2(1000);
                                dOut.SetSource2(0);
                            }
                        }

                        // Switch levels use the same two 9-character fields as the analog range,
                        // without scaling: "+00020050+00019950" gives on 20050 and off 19950.
                        if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "1", "g" + iID.ToString() + "1", AnswerTimeOut, false))))
                        {
                            return false;
                        }
                        if (!(sMoreAnswer.Contains("@")))
                        {
                            dOut.SetLevelOn1(Convert.ToInt32(sMoreAnswer.Substring(0, 9)));
                            dOut.SetLevelOff1(Convert.ToInt32(sMoreAnswer.Substring(9, 9)));
                        }

                        // EDS_C skips the output 2 query.
                        if (deviceGeneration != PageEnable.DeviceGeneration.EDS_C)
                        {
                            if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "2", "g" + iID.ToString() + "2", AnswerTimeOut, false))))
                            {
                                return false;
                            }
                            if (!(sMoreAnswer.Contains("@")))
                            {
                                dOut.SetLevelOn2(Convert.ToInt32(sMoreAnswer.Substring(0, 9)));
                                dOut.SetLevelOff2(Convert.ToInt32(sMoreAnswer.Substring(9, 9)));
                            }
                        }
                    }

                    // CheckDigitalIn
                    if (!(connection.digitalInputOff))
                    {
                        // The DI1 mode decides which sample time is fetched next. Modes 4 and 8
                        // read "f" into the DI sample time, modes 7 and 9 read "uf" into the user
                        // one, and other modes read none.
                        if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "DI1", "g" + iID.ToString() + "DI1+", AnswerTimeOut, false))))
                        {
                            return false;
                        }
                        Int16 iDI1Ans = (Int16)Convert.ToInt32(sMoreAnswer);
                        di.SetMode(iDI1Ans);
                        di.UpdateDI1Check();
                        di.UpdateDI1Mode();

                        if ((iDI1Ans == 4) || (iDI1Ans == 8))
                        {
                            // Get sample time DI1
                            if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "f", "g" + iID.ToString() + "f+", AnswerTimeOut, false))))
                            {
                                return false;
                            }
                            float f = 0;
                            if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                            {
                                // D_SERIES uses 1/1000 s and other generations 1/100 s, as for the
                                // tracking sample time. Convert.ToInt16 throws for a payload above
                                // 32767, which ends the load with false.
                                f = ((float)Convert.ToInt16(sMoreAnswer)) / 1000;
                            }
                            else
                            {
                                f = ((float)Convert.ToInt16(sMoreAnswer)) / 100;
                            }
                            di.SetSampleTime(f);
                        }
                        else if ((iDI1Ans == 7) || (iDI1Ans == 9))
                        {
                            // Get sample time DI1
                            if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "uf", "g" + iID.ToString() + "uf+", AnswerTimeOut, false))))
                            {
                                return false;
                            }
                            float f = ((float)Convert.ToInt16(sMoreAnswer)) / 100;
                            di.SetUserSampleTime(f);
                        }
                    }
                }

                if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_B || deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C)
                {
                    // A failed "uc" query resets the characteristic to 0 instead of failing the
                    // load.
                    if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "uc", "g" + iID.ToString() + "uc+", AnswerTimeOut, false))))
                    {
                        characteristic.SetCharacteristic(0);
                    }
                    else
                    {
                        int meanValueTimes = Convert.ToInt32(sMoreAnswer.Substring(0, 8));
                        int averagingTime = Convert.ToInt32(sMoreAnswer.Substring(9, 8));
                        // The two 8-digit fields are packed into one value, with the mean-value
                        // count in the upper 4 bits. Example: "00000002+00000003" gives 2*16+3 =
                        // 35, which dwnlFileToDevice_Click splits back into 2 and 3.
                        characteristic.SetCharacteristic(meanValueTimes * 16 + averagingTime);
                    }
                }
                if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES && !(connection.measuringCharacteristicOff))
                {
                    if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "mc", "g" + iID.ToString() + "mc+", AnswerTimeOut, false))))
                    {
                        characteristicDSeries.SetCharacteristic(0);
                    }
                    else
                    {
                        // D_SERIES keeps only the first 8-digit field as its characteristic.
                        int meanValueTimes = Convert.ToInt32(sMoreAnswer.Substring(0, 8));
                        characteristicDSeries.SetCharacteristic(meanValueTimes);
                    }
                }

                if (deviceGeneration == PageEnable.DeviceGeneration.FLS_C || deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                {
                    if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "fi", "g" + iID.ToString() + "fi+", AnswerTimeOut, false))))
                    {
                        filter.SetFilter(0, 0, 0);
                    }
                    else
                    {
                        // Three 2-digit fields at offsets 0, 3 and 6. Example: "05+02+03" gives
                        // length 5, error suppression 2 and spike suppression 3. A failed query
                        // resets all three to 0.
                        int filterlen = Convert.ToInt32(sMoreAnswer.Substring(0, 2));
                        int errorsuppr = Convert.ToInt32(sMoreAnswer.Substring(3, 2));
                        int spikesuppr = Convert.ToInt32(sMoreAnswer.Substring(6, 2));

                        filter.SetFilter(filterlen, errorsuppr, spikesuppr);
                    }
                }

                if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_B || deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C || deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                {
                    // The D_SERIES gain/offset box starts unchecked and is ticked below only when
                    // the gain read is not 1/1.
                    outputProtocolDSeries.SetGainOffsetCheck(false);

                    if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "uof", "g" + iID.ToString() + "uof", AnswerTimeOut, false))))
                    {
                        return false;
                    }
                    // The offset is in tenths and is applied to both pages: "-25" gives -2.5.
                    offsetGain.SetOffset((float)Convert.ToInt32(sMoreAnswer) / 10);
                    outputProtocolDSeries.SetOffset((float)Convert.ToInt32(sMoreAnswer) / 10);

                    if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "uga", "g" + iID.ToString() + "uga", AnswerTimeOut, false))))
                    {
                        return false;
                    }

                    // Finds the sign that starts the denominator, skipping a sign at position 0.
                    // Examples: "+3+4" splits at index 2 into 3 and +4. "-1-1" finds '-' at 0,
                    // then no later '+', then '-' at 2. "1-2" splits at index 1. With no inner
                    // sign the gain is left as it was.
                    int iIndex = sMoreAnswer.IndexOf("+");
                    if (iIndex == -1)
                    {
                        iIndex = sMoreAnswer.IndexOf("-");
                    }

                    if (iIndex == 0)
                    {
                        iIndex = sMoreAnswer.IndexOf("+", 1);
                    }
                    if (iIndex == -1)
                    {
                        iIndex = sMoreAnswer.IndexOf("-", 1);
                    }

                    if (iIndex != -1)
                    {
                        offsetGain.SetGain(Convert.ToInt32(sMoreAnswer.Substring(0, iIndex)), Convert.ToInt32(sMoreAnswer.Substring(iIndex, sMoreAnswer.Length - iIndex)));
                        outputProtocolDSeries.SetGain(Convert.ToInt32(sMoreAnswer.Substring(0, iIndex)), Convert.ToInt32(sMoreAnswer.Substring(iIndex, sMoreAnswer.Length - iIndex)));
                        // The denominator is read again without its sign, so a denominator of -1
                        // still counts as 1 here.
                        if ((Convert.ToInt32(sMoreAnswer.Substring(0, iIndex)) != 1) || (Convert.ToInt32(sMoreAnswer.Substring(iIndex + 1, sMoreAnswer.Length - iIndex - 1)) != 1)) 
                        {
                            outputProtocolDSeries.SetGainOffsetCheck(true);
                        }
                    }

                    if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "uo", "g" + iID.ToString() + "uo", AnswerTimeOut, false))))
                    {
                        return false;
                    }
                    // After stripping any leading '+', an 8-character answer starting "00000"
                    // gives its last three digits: "+00000101" gives 101. Otherwise the first
                    // three digits are used, or a single digit as it is. D_SERIES values go to the
                    // D_SERIES page and others to the plain page, but the one-digit case always
                    // goes to the plain page.
                    sMoreAnswer = sMoreAnswer.TrimStart(new char[] { '+' });
                    if (sMoreAnswer.Length == 8 && sMoreAnswer.Substring(0, 5) == "00000")
                    {
                        if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                        {
                            outputProtocolDSeries.SetuoValue(Convert.ToInt32(sMoreAnswer.Substring(5, 3)));
                        }
                        else
                        {
                            outputProtocol.SetuoValue(Convert.ToInt32(sMoreAnswer.Substring(5, 3)));
                        }
                    }
                    else if (sMoreAnswer.Length >= 3 && deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        outputProtocolDSeries.SetuoValue(Convert.ToInt32(sMoreAnswer.Substring(0, 3)));
                    }
                    else if (sMoreAnswer.Length >= 3)
                    {
                        outputProtocol.SetuoValue(Convert.ToInt32(sMoreAnswer.Substring(0, 3)));
                    }
                    else if (sMoreAnswer.Length == 1)
                    {
                        outputProtocol.SetuoValue(Convert.ToInt32(sMoreAnswer));
                    }
                }

                // SSI settings are read only for FLS_C and D_SERIES, and only when the connection
                // reports an SSI interface or RS422/485. The SSI error value needs the SSI
                // interface itself.
                if (connection.ssiInterface || !(connection.rs422Rs485Off))
                {
                    if (deviceGeneration == PageEnable.DeviceGeneration.FLS_C || deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        // Get SSI Interface config
                        if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "SSI", "g" + iID.ToString() + "SSI+", AnswerTimeOut, false))))
                        {
                            return false;
                        }
                        ssi.SetSSIConfig(Convert.ToInt32(sMoreAnswer));

                        if (connection.ssiInterface)
                        {
                            if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "SSIe", "g" + iID.ToString() + "SSIe", AnswerTimeOut, false))))
                            {
                                return false;
                            }
                            ssi.SetSSIErrorValue(Convert.ToInt32(sMoreAnswer));
                        }
                    }
                }

                if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                {
                    // On D_SERIES the device-ID page takes the module ID used for these exchanges.
                    deviceId.SetDeviceIdCheckBox(iID);

                    // The distance-jump query is optional: any return value other than 1 leaves
                    // the page unchanged.
                    returnValue = connection.WaitForAnswer("s" + iID.ToString() + "afi+1", "g" + iID.ToString() + "afi+1+", AnswerTimeOut, false);
                    if (returnValue == 1)
                    {
                        additionalFeatures.SetDistanceJump(Convert.ToInt32(sMoreAnswer));
                    }
                }
                // CheckForMovingTarget throws when an FLS_C sensor doesn't answer, and the catch
                // below turns that into a false result.
                CheckForMovingTarget();

                // Set auto sample time
                if (bAutoStarted)
                {
                    // The text is parsed with the current culture, scaled back to device units and
                    // truncated: "1.5" sends 1500 to D_SERIES and 150 to other generations. When
                    // serial output is on, D_SERIES gets "um+2" first.
                    int n = 0;
                    double dSampleTime = Convert.ToDouble(autoStart.tbAutoSampleTime.Text);
                    if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        dSampleTime *= 1000;
                    }
                    else
                    {
                        dSampleTime *= 100;
                    }
                    n = (int)Math.Floor(dSampleTime);

                    // Sets serial output on / off
                    if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        if (bSerialOutput)
                        {
                            connection.WaitForAnswer("s" + iID.ToString() + "um+" + 2, "g" + iID.ToString() + "um?", AnswerTimeOut, false);
                        }
                    }

                    if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "A+" + n.ToString(), "g" + iID.ToString() + "A?", AnswerTimeOut, false))))
                    {
                        return false;
                    }
                }
                // Set user auto sample time
                if (bUserAutoStarted)
                {
                    // The user auto sample time is always scaled by 100, so "2" is sent as 200.
                    int n = (int)Math.Floor(Convert.ToDouble(UserAutoStart.tbAutoSampleTime.Text) * 100);

                    if (!(connection.CheckAnswer(connection.WaitForAnswer("s" + iID.ToString() + "uA+" + n.ToString(), "g" + iID.ToString() + "uA?", AnswerTimeOut, false))))
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Payload parse errors from any step above end here too, with false.
                SetStatusText("LoadFromDevice: " + ex.Message, "Error", SEVERITY.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks whether an FLS_C sensor supports the moving-target characteristic, mean-value
        /// count 2. A sensor already set to 2 qualifies at once. Otherwise 2/0 is written, the raw
        /// reply read after 200 ms must equal "g&lt;ID&gt;uc+00000002+00000000", and on a match the
        /// original values are written back. Other generations are left untouched.
        /// </summary>
        public void CheckForMovingTarget()
        {
            int iID = connection.ModuleID;
            string sID = iID.ToString();

            if (deviceGeneration == PageEnable.DeviceGeneration.FLS_C)
            {
                if (connection.WaitForAnswer("s" + sID + "uc", "g" + sID + "uc+", AnswerTimeOut, true) == 0)
                {
                    throw new System.ApplicationException("no answer");
                }

                int meanValueTimes = Convert.ToInt32(sMoreAnswer.Substring(0, 8));
                // Substring(8) keeps the '+' separator, which Convert.ToInt32 accepts as a sign:
                // "00000005+00000001" gives 5 and 1.
                int averagingTime = Convert.ToInt32(sMoreAnswer.Substring(8));
                if (meanValueTimes != 2)
                {
                    connection.WriteComm("s" + sID + "uc+2+0", true);
                    Thread.Sleep(200);
                    string buffer;
                    connection.MyRS232.GetString(out buffer, "\r\n");
                    if (buffer == "g" + sID + "uc+00000002+00000000")
                    {
                        bMovingTargetModeAvailabe = true;
                        // Writes the sensor's own values back, for example "uc+5+1" for the answer
                        // above.
                        connection.WriteComm("s" + sID + "uc+" + meanValueTimes.ToString() + "+" + averagingTime.ToString(), true);
                    }
                }
                else
                {
                    bMovingTargetModeAvailabe = true;
                }
            }
        }

		#endregion Menu-event handler

		#region GUI-event handler

		/// <summary>
		/// Wired to the SSI page's Layout event, so EnableSSI runs whenever that page lays out, not
		/// only when it is selected.
		/// </summary>
		private void Layout_SSI(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			ssi.EnableSSI();
		}

		private void tpFilter_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			filter.EnableFilter(true);
		}

		/// <summary>
		/// Pushes iDIMode into the DI control on each layout, so a mode read from a file or set by
		/// SetDI1Mode shows up when the manual-start page appears.
		/// </summary>
		private void layout_DI1(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			di.SetMode(iDIMode);
			di.UpdateDI1Check();
			di.UpdateDI1Mode();
		}

		/// <summary>
		/// Both outputs are refreshed on each layout of the DO page.
		/// </summary>
		private void Layout_DO(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
            dOut.ChangeDO1();
            dOut.ChangeDO2();
		}

		private void Layout_Analog_Out(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			analog.EnableAnalogErrorReplace();
		}

		private void Layout_OutputProtocol(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			outputProtocol.Enable();
		}

		/// <summary>
		/// Enables only the selected stand-alone page, from the PageEnable table alone.
		/// </summary>
		private void tabCtrlStand_aloneMode_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			tabCtrlStand_aloneMode.GetControl(tabCtrlStand_aloneMode.SelectedIndex).Enabled =
				PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgStand_alone_mode, tabCtrlStand_aloneMode.SelectedIndex);
		}

		/// <summary>
		/// Enables the selected configuration page from the table on each layout.
		/// </summary>
		private void tbCtrConfig_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled =
				PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConfiguration, tbCtrConfig.SelectedIndex);
		}

		/// <summary>
		/// The selected page is enabled by the generation table or, in Dormevo mode outside
		/// customer mode, always.
		/// </summary>
		private void tabCtrlControlledMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Example: the table says false, m_bDormevoMode is true and m_bCustomerMode is false,
			// so the page is enabled anyway.
			bool bIsEnable = PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgControlledMode, tabCtrlControlledMode.SelectedIndex)
				|| m_bDormevoMode && !m_bCustomerMode;
			tabCtrlControlledMode.GetControl(tabCtrlControlledMode.SelectedIndex).Enabled = bIsEnable;

			if(tabCtrlControlledMode.SelectedTab.Name == tpMeasurements.Name)
			{
                // The no-measurement notice applies to customer view or to non-Dormevo use only.
                if (m_bDormevoMode && m_bCustomerMode || !m_bDormevoMode && !m_bCustomerMode)
				{
					if (deviceGeneration == PageEnable.DeviceGeneration.EDS_C && !bEDS_EnableRS232)  // Physical RS232 not supported by this device
					{
						lbNoMeas.Show();
						lbNoMeas.BringToFront();
						return;
					}
				}
			}
			lbNoMeas.Hide();


			if(tabCtrlControlledMode.SelectedTab.Name == tpMeasurements.Name)
			{
				// The table settles each control first. The mutual-exclusion calls below then
				// decide the state that stays.
				if (PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgControlledMode, 0))
				{
					singleMeas.Enable(true);
				}
				else
				{
					singleMeas.Enable(false);
				}
				if (PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgControlledMode, 2))
				{
					tracking.Enable(true);
				}
				else
				{
					tracking.Enable(false);
				}
				if (PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgControlledMode, 3))
				{
					trackingBuffering.Enable(true);
				}
				else
				{
					trackingBuffering.Enable(false);
				}
                
                // Each control is enabled only while no other mode's flag is set. Its own flag is
                // left out so a running mode stays usable, and Started gets the inverse of that
                // flag. Example: with only bTrackingStarted set, single measurement and buffering
                // are disabled while tracking stays enabled.
                singleMeas.measUnitControl_Single.lbDist.Text = "-";
				singleMeas.Enable(!(bTrackingStarted || bUserTrackingStarted || bTrackingBufferingStarted ||
					bUserTrackingBufferingStarted
					|| bAutoStartConfigStarted || bUserAutoStartConfigStarted));
				tracking.Started(!bTrackingStarted);
				tracking.Enable(!(bUserTrackingStarted || bTrackingBufferingStarted || bUserTrackingBufferingStarted ||
					bAutoStartConfigStarted || bUserAutoStartConfigStarted));
				trackingBuffering.Enable(!(bTrackingStarted || bUserTrackingStarted || bUserTrackingBufferingStarted ||
					bAutoStartConfigStarted || bUserAutoStartConfigStarted),
                    bTrackingBufferingStarted);

				// An EDS_C without RS232 disables all three controls whatever the flags say.
				if (deviceGeneration == PageEnable.DeviceGeneration.EDS_C && !bEDS_EnableRS232)
				{  //Physical RS232 not supported by this device
					singleMeas.Enable(false);
					tracking.Enable(false);
					trackingBuffering.Enable(false, false);
				}
			}
			else if (tabCtrlControlledMode.SelectedTab.Name == tpUserMeasurements.Name)
			{

				if (PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgControlledMode, 1))
				{
					UserSingleMeas.Enable(true);
				}
				else
				{
					UserSingleMeas.Enable(false);
				}

				if (PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgControlledMode, 4))
				{
					UserTracking.Enable(true);
				}
				else
				{
					UserTracking.Enable(false);
				}

				if (PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgControlledMode, 5))
				{
					UserTrackingBuffering.Enable(true);
				}
				else
				{
					UserTrackingBuffering.Enable(false);
				}
				
                // The user page follows the same rule with the user twins.
                UserSingleMeas.measUnitControl_Single.lbDist.Text = "-";
				UserSingleMeas.Enable(!(bTrackingStarted || bUserTrackingStarted || bTrackingBufferingStarted ||
					bUserTrackingBufferingStarted || bAutoStartConfigStarted || bUserAutoStartConfigStarted));
				UserTracking.Started(!bUserTrackingStarted);
				UserTracking.Enable(!(bTrackingStarted || bTrackingBufferingStarted || bUserTrackingBufferingStarted ||
					bAutoStartConfigStarted || bUserAutoStartConfigStarted));
				UserTrackingBuffering.Enable(!(bTrackingStarted || bUserTrackingStarted || bTrackingBufferingStarted ||
					bAutoStartConfigStarted || bUserAutoStartConfigStarted),
					bUserTrackingBufferingStarted);
				if (deviceGeneration == PageEnable.DeviceGeneration.EDS_C && !bEDS_EnableRS232)
				{  //Physical RS232 not supported by this device
					UserSingleMeas.Enable(false);
					UserTracking.Enable(false);
					UserTrackingBuffering.Enable(false, false);
				}
			}
		}

		private void tabCtrlStand_aloneModeSelectedIndexChanged(object sender, System.EventArgs e)
		{
            // Same service-mode override as on the controlled-mode pages.
            bool bIsEnable = PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgStand_alone_mode, tabCtrlStand_aloneMode.SelectedIndex)
            || m_bDormevoMode && !m_bCustomerMode;
			tabCtrlStand_aloneMode.GetControl(tabCtrlStand_aloneMode.SelectedIndex).Enabled = bIsEnable;

            if (tabCtrlStand_aloneMode.SelectedTab.Name == tpAutoStartConfig.Name)
            {
                // The auto-mode box mirrors the run flag that LoadFromDevice sets and
                // timerStop_Tick clears.
                autoStart.cbAutoMode.Checked = bAutoStartConfigStarted;
                if (deviceGeneration == PageEnable.DeviceGeneration.EDS_C && !bEDS_EnableRS232)
                {
                    AutoStartConfigBufferingControl.Hide();
                }
                else
                {
                    AutoStartConfigBufferingControl.Show();
                    autoStart.Refresh();
                }
            }
            else if (tabCtrlStand_aloneMode.SelectedTab.Name == tpUserAutoStartConfig.Name)
            {
                UserAutoStart.cbAutoMode.Checked = bUserAutoStartConfigStarted;
                // For EDS_C and D_SERIES both user auto-start controls are hidden.
                if (deviceGeneration == PageEnable.DeviceGeneration.EDS_C || deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                {
                    UserAutoStartConfigBufferingControl.Hide();
                    UserAutoStart.Hide();
                }
                else
                {
                    UserAutoStartConfigBufferingControl.Show();
                    UserAutoStart.Show();
                    UserAutoStart.Refresh();
                }
            }
            else if (tabCtrlStand_aloneMode.SelectedTab.Name == tpManualStartConfig.Name)
            {
                // EDS_C follows bEDS_DIO and also ticks the matching radio button. The four listed
                // generations always enable DI1, and any other generation disables it.
                if (deviceGeneration == PageEnable.DeviceGeneration.EDS_C)
                {
                    di.Enabled = bEDS_DIO;
                    if (!(bEDS_DIO)) // Digital IOs not supported by this device
                    {
                        di.rbDI1Inactive.Checked = true; // required at startup because method is also called at startup
                    }
                    else
                    {
                        di.rbDI1Active.Checked = true; // required at startup because method is also called at startup
                    }
                    di.UpdateDI1Mode();
                }
                else if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_B || deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C || deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                {
                    // Any software DI1 mode available
                    di.Enabled = true;
                    di.UpdateDI1Mode();
                }
                else
                {
                    di.Enabled = false;
                }
            }
		}

		/// <summary>
		/// The notice is shown only on the first page, for an EDS_C without RS232, and only when
		/// service mode and customer mode are both on or both off.
		/// </summary>
		private void tabCtrlControlledMode_VisibleChanged(object sender, System.EventArgs e)
		{
			// Notwendig, wenn im Modus Device-Settings-Fenster geöffnet und im DormevoMode der Kunden-Mode (de-)aktiviert wird
			if(tabCtrlControlledMode.SelectedIndex==0)
			{
                if (m_bDormevoMode && m_bCustomerMode || !m_bDormevoMode && !m_bCustomerMode) 
				{
					if (deviceGeneration == PageEnable.DeviceGeneration.EDS_C & !bEDS_EnableRS232)  // Physical RS232 not supported by this device
					{
						lbNoMeas.Show();
						lbNoMeas.BringToFront();
						return;
					}
				}
			}
			lbNoMeas.Hide();
		}

		/// <summary>
		/// Index 0 is the connection tab, 1 controlled mode, 2 stand-alone and 3 configuration.
		/// Each case repeats its group's own SelectedIndexChanged logic for the sub-page already
		/// selected, because changing only the main tab doesn't raise the inner tab control's
		/// event.
		/// </summary>
		private void tabMain_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				switch(tabMain.SelectedIndex)
				{
					case 0:
						// Do nothing, Connect now on Connection tab
						break;
					case 1:
						tabCtrlControlledMode.GetControl(tabCtrlControlledMode.SelectedIndex).Enabled =
							PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgControlledMode, tabCtrlControlledMode.SelectedIndex)
                            || m_bDormevoMode && !m_bCustomerMode;
						if(tabCtrlControlledMode.SelectedTab.Name == tpMeasurements.Name)
						{
							if (PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgControlledMode, 0))
							{
								singleMeas.Enable(true);
							}
							else
							{
								singleMeas.Enable(false);
							}
							if (PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgControlledMode, 2))
							{
								tracking.Enable(true);
							}
							else
							{
								tracking.Enable(false);
							}
							if (PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgControlledMode, 3))
							{
								trackingBuffering.Enable(true);
							}
							else
							{
								trackingBuffering.Enable(false);
							}
							
                            singleMeas.measUnitControl_Single.lbDist.Text = "-";
							singleMeas.Enable(!(bTrackingStarted || bUserTrackingStarted || bTrackingBufferingStarted ||
								bUserTrackingBufferingStarted || bAutoStartConfigStarted || bUserAutoStartConfigStarted));
							tracking.Started(!bTrackingStarted);
							tracking.Enable(!(bUserTrackingStarted || bTrackingBufferingStarted || bUserTrackingBufferingStarted ||
								bAutoStartConfigStarted || bUserAutoStartConfigStarted));
							trackingBuffering.Enable(!(bTrackingStarted || bUserTrackingStarted || bUserTrackingBufferingStarted ||
								bAutoStartConfigStarted || bUserAutoStartConfigStarted), bTrackingBufferingStarted);

                            if (deviceGeneration == PageEnable.DeviceGeneration.EDS_C && !bEDS_EnableRS232)
							{  //Physical RS232 not supported by this device
								singleMeas.Enable(false);
								tracking.Enable(false);
								trackingBuffering.Enable(false, false);
							}
						}
						else if (tabCtrlControlledMode.SelectedTab.Name == tpUserMeasurements.Name)
						{
							// On the user page the enable state is set again from the table alone,
							// replacing the override computed above.
							tabCtrlControlledMode.GetControl(tabCtrlControlledMode.SelectedIndex).Enabled =
								PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgControlledMode, tabCtrlControlledMode.SelectedIndex);

							if (PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgControlledMode, 1))
							{
								UserSingleMeas.Enable(true);
							}
							else
							{
								UserSingleMeas.Enable(false);
							}

							if (PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgControlledMode, 4))
							{
								UserTracking.Enable(true);
							}
							else
							{
								UserTracking.Enable(false);
							}
							if (PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgControlledMode, 5))
							{
								UserTrackingBuffering.Enable(true);
							}
							else
							{
								UserTrackingBuffering.Enable(false);
							}
							
                            UserSingleMeas.measUnitControl_Single.lbDist.Text = "-";
							UserSingleMeas.Enable(!(bTrackingStarted || bUserTrackingStarted || bTrackingBufferingStarted ||
								bUserTrackingBufferingStarted || bAutoStartConfigStarted || bUserAutoStartConfigStarted));
							UserTracking.Started(!bUserTrackingStarted);
							UserTracking.Enable(!(bTrackingStarted || bTrackingBufferingStarted || bUserTrackingBufferingStarted ||
								bAutoStartConfigStarted || bUserAutoStartConfigStarted));
							UserTrackingBuffering.Enable(!(bTrackingStarted || bUserTrackingStarted || bTrackingBufferingStarted ||
								bAutoStartConfigStarted || bUserAutoStartConfigStarted), bUserTrackingBufferingStarted);
						}
						break;
					case 2:
						// Here the stand-alone page follows the table alone; the service-mode
						// override is not applied.
						tabCtrlStand_aloneMode.GetControl(tabCtrlStand_aloneMode.SelectedIndex).Enabled =
							PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgStand_alone_mode,
							tabCtrlStand_aloneMode.SelectedIndex);

						if(tabCtrlStand_aloneMode.SelectedTab.Name == tpAutoStartConfig.Name)
						{
							autoStart.cbAutoMode.Checked = bAutoStartConfigStarted;
							if (deviceGeneration == PageEnable.DeviceGeneration.EDS_C && !bEDS_EnableRS232)
							{
								AutoStartConfigBufferingControl.Hide();
							}
							else
							{
								AutoStartConfigBufferingControl.Show();
								autoStart.Refresh();
							}
						}
						else if(tabCtrlStand_aloneMode.SelectedTab.Name == tpUserAutoStartConfig.Name)
						{
							UserAutoStart.cbAutoMode.Checked = bUserAutoStartConfigStarted;
							if (deviceGeneration == PageEnable.DeviceGeneration.EDS_C || deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
							{
								UserAutoStartConfigBufferingControl.Hide();
								UserAutoStart.Hide();
							}
							else
							{
								UserAutoStartConfigBufferingControl.Show();
								UserAutoStart.Show();
								UserAutoStart.Refresh();
							}
					}
						else if(tabCtrlStand_aloneMode.SelectedTab.Name == tpManualStartConfig.Name)
						{															
							if (deviceGeneration == PageEnable.DeviceGeneration.EDS_C)
							{
								di.Enabled = bEDS_DIO;
								if (!(bEDS_DIO)) // Digital IOs not supported by this device
								{
									di.rbDI1Inactive.Checked = true; // required at startup because method is also called at startup
								}
								else
								{
									di.rbDI1Active.Checked = true; // required at startup because method is also called at startup
								}
								di.UpdateDI1Mode();
							}
							else if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_B || deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C || deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
							{
								 // Any software DI1 mode available
                                di.Enabled = true;
								di.UpdateDI1Mode();
							}
							else
							{
								di.Enabled = false;
							}
						}
						break;
					case 3:
						// Same per-page rules as tbCtrConfig_SelectedIndexChanged.
						if(tbCtrConfig.SelectedTab.Name == tpMeasCharacteristics.Name)
						{
							tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled =
								PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConfiguration, tbCtrConfig.SelectedIndex);
							if(deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
							{
								characteristic.Hide();
								characteristicDSeries.Show();
							}
							else
							{
								characteristicDSeries.Hide();
								characteristic.Show();
								characteristic.SetCALROREX_C_Mode(deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C);
								characteristic.ShowMovingTarget(bMovingTargetModeAvailabe);
							}
						}
						else if(tbCtrConfig.SelectedTab.Name == tpFilter.Name)
						{
							tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled =
								PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConfiguration, tbCtrConfig.SelectedIndex);
						}
						else if(tbCtrConfig.SelectedTab.Name == tpA0.Name)
						{
							if (deviceGeneration == PageEnable.DeviceGeneration.EDS_C)
							{
								// EDS_C uses its own analog-out and DO switches instead of the
								// table.
								tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled = bEDS_AO;  // Analog Out not supported by this device
							}
							else
							{
								tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled =
									PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConfiguration, tbCtrConfig.SelectedIndex);
							}
						}
						else if(tbCtrConfig.SelectedTab.Name == tpDO.Name)
						{
							if (deviceGeneration == PageEnable.DeviceGeneration.EDS_C)
							{
								tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled = bEDS_DIO;  // Digital in/out not supported by this device
							}
							else
							{
								tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled =
									PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConfiguration, tbCtrConfig.SelectedIndex);
							}
							dOut.SetDoTypeAccess();
						}
						else if(tbCtrConfig.SelectedTab.Name == tpSSI.Name)
						{
							tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled = PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConfiguration, tbCtrConfig.SelectedIndex);
						}
						else if(tbCtrConfig.SelectedTab.Name == tpOutputProt.Name)
						{
							// D_SERIES swaps in its own output-protocol control, hides the plain
							// offset/gain control and leaves the page's enable state as it was.
							if(deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
							{
								outputProtocol.Hide();
								outputProtocolDSeries.Show();
							}
							else
							{
								outputProtocolDSeries.Hide();
								outputProtocol.Show();
							    tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled =
								    PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConfiguration, tbCtrConfig.SelectedIndex);
                            }
						}
						else if(tbCtrConfig.SelectedTab.Name == tpUserOffset_Gain.Name)
						{
							if(deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
							{
								offsetGain.Hide();
							}
							else
							{
								offsetGain.Show();
								tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled =
									PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConfiguration, tbCtrConfig.SelectedIndex);
							}
						}
						else if(tbCtrConfig.SelectedTab.Name == tpDeviceId.Name)
						{
							tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled =
								PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConfiguration, tbCtrConfig.SelectedIndex);
						}
						break;
				}
			}
			catch(Exception ex)
			{
				SetStatusText("tabMain_SelectedIndexChanged" + ex.Message, "Error", SEVERITY.Error);
			}
		}

		/// <summary>
		/// Sets visibility and enable state of the newly selected configuration page. The
		/// characteristic and output-protocol pages swap between the plain and D_SERIES controls,
		/// EDS_C gates analog out and DO with its own switches, and the remaining listed pages
		/// follow the PageEnable table. Pages not listed here keep their state.
		/// </summary>
		private void tbCtrConfig_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(tbCtrConfig.SelectedTab.Name == tpMeasCharacteristics.Name)
			{
				tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled =
					PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConfiguration, tbCtrConfig.SelectedIndex);
				if(deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
				{
					characteristic.Hide();
					characteristicDSeries.Show();
				}
				else
				{
					characteristicDSeries.Hide();
					characteristic.Show();
					// The moving-target option follows the latest CheckForMovingTarget result.
					characteristic.SetCALROREX_C_Mode(deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C);
					characteristic.ShowMovingTarget(bMovingTargetModeAvailabe);
				}
			}
			else if(tbCtrConfig.SelectedTab.Name == tpFilter.Name)
			{
				tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled =
					PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConfiguration, tbCtrConfig.SelectedIndex);
			}
			else if(tbCtrConfig.SelectedTab.Name == tpA0.Name)
			{
				if (deviceGeneration == PageEnable.DeviceGeneration.EDS_C)
				{
					tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled = bEDS_AO;  // Analog Out not supported by this device
				}
				else
				{
					tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled =
						PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConfiguration, tbCtrConfig.SelectedIndex);
				}
			}
			else if(tbCtrConfig.SelectedTab.Name == tpDO.Name)
			{
				if (deviceGeneration == PageEnable.DeviceGeneration.EDS_C)
				{
					tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled = bEDS_DIO;  // Digital in/out not supported by this device
				}
				else
				{
					tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled =
						PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConfiguration, tbCtrConfig.SelectedIndex);
				}
				dOut.SetDoTypeAccess();
			}
			else if(tbCtrConfig.SelectedTab.Name == tpSSI.Name)
			{
				tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled = PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConfiguration, tbCtrConfig.SelectedIndex);
			}
			else if(tbCtrConfig.SelectedTab.Name == tpOutputProt.Name)
			{
				if(deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
				{
					outputProtocol.Hide();
					outputProtocolDSeries.Show();
				}
				else
				{
					outputProtocolDSeries.Hide();
					outputProtocol.Show();
				    tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled =
					    PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConfiguration, tbCtrConfig.SelectedIndex);
                }
			}
			else if(tbCtrConfig.SelectedTab.Name == tpUserOffset_Gain.Name)
			{
				if(deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
				{
					offsetGain.Hide();
				}
				else
				{
					offsetGain.Show();
					tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled =
						PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConfiguration, tbCtrConfig.SelectedIndex);
				}
			}
			else if(tbCtrConfig.SelectedTab.Name == tpDeviceId.Name)
			{
				tbCtrConfig.GetControl(tbCtrConfig.SelectedIndex).Enabled =
					PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConfiguration, tbCtrConfig.SelectedIndex);
			}
		}

		/// <summary>
		/// Streams a .cfg file to the connected sensor. The file is read in the same field order as
		/// ReadConfigFile, and each applicable value becomes an "s&lt;ID&gt;…" command. Values the
		/// generation or the connection's feature flags rule out are read and dropped. Last,
		/// measuring is started and the saved sample-time or auto mode is restored. Any unexpected
		/// answer throws "wrong command", and commands already sent stay in effect.
		/// </summary>
		private void dwnlFileToDevice_Click(object sender, System.EventArgs e)
		{
			FileStream FileToRead = null;
			BinaryReader BinReader = null;
			try
			{
				int iID = connection.ModuleID;
				int iConfigFormat = 0;
				// A user sample time of 100, in 1/100 s, is 1 s; it is kept for files without the
				// user block.
				int iUserSampleTime = 100;
				bool bUserAutoStarted = false;
				string FileName = "";

				OpenFileDialog myOpenFileDialog = new OpenFileDialog( );
				string s = ResMsg.GetString("Config_Files");
				myOpenFileDialog.Filter= s + " (*.cfg)|*.cfg";
				myOpenFileDialog.FilterIndex=0;
				string User = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				myOpenFileDialog.InitialDirectory = User;
				myOpenFileDialog.InitialDirectory += Path.DirectorySeparatorChar + "DistanceLaser";
				myOpenFileDialog.RestoreDirectory=true ;
				if(myOpenFileDialog.ShowDialog()!=DialogResult.OK)
				{
					return;
				}
				FileName = myOpenFileDialog.FileName;
				myOpenFileDialog.Dispose();
				if(FileName == "") { return; }
				FileToRead = new FileStream(FileName, FileMode.Open, FileAccess.Read);
				BinReader = new BinaryReader(FileToRead);
				
				lbStatusLine.Text = ResMsg.GetString("Status_OK");

				// Check Format, BinaryReader automaticaly converts to little edian!!
				int iNewConfigFormat = 4;
				// Same marker mapping as ReadConfigFile.
				int iFormatMarker = BinReader.ReadInt32();
				if(iFormatMarker == iNewConfigFormat)
				{
					iConfigFormat = 4;
				}
				else if(iFormatMarker == 3)
				{
					iConfigFormat = 3;
				}
				else if(iFormatMarker == 12345678) //From version 1.0.6
				{
					iConfigFormat = 2;
				}
				else 
				{
					iConfigFormat = 1;
				}

				// Set Device ID to upload from
				if(connection.WaitForAnswer("s" + iID.ToString() + "c", "g" + iID.ToString() + "?", AnswerTimeOut, false) != 1)
				{
					// The "c" exchange just above must return 1 before anything else is sent.
					throw new System.ApplicationException("wrong command");
				}

				// Device ID
				if(iConfigFormat != 1)
				{
					// For formats 3 and 4, a D_SERIES sensor is sent the second ID word as its new
					// ID ("id+<n>"). The rest of the download then addresses that ID, and the
					// connection's ModuleID is updated to match.
					int ID = BinReader.ReadInt32();
					if(iConfigFormat >= 3)
					{
						ID = BinReader.ReadInt32();
						if(deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
						{
							if(connection.WaitForAnswer("s" + iID.ToString() + "id+" + ID.ToString(), "g" + iID.ToString() + "id?", AnswerTimeOut, false) != 1)
							{
								throw new System.ApplicationException("wrong command");
							}
							iID = ID;
							connection.ModuleID = iID;
						}
					}
				}

				// Read COM port
				BinReader.ReadInt32();

				// Ignore portsettings to remain connected
				BinReader.ReadInt32();

				// Measurement units
				byte DMUnit;
				// Unit bytes and the tracking sample time are read and dropped; nothing is sent
				// for them.
				DMUnit = BinReader.ReadByte();
				DMUnit = BinReader.ReadByte();
				DMUnit = BinReader.ReadByte();
                //
                // Track
                if (iConfigFormat >= 3)
				{
					BinReader.ReadSingle(); // throw away in download mode, only used when loaded
				}
                DMUnit = BinReader.ReadByte();

                // Track buffer
                int iOutputInterval = 0;
                // The auto-start sample time becomes the output interval, truncated to an int: 1.5
                // gives 1500 on D_SERIES and 150 elsewhere.
                if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                {
                    iOutputInterval = (int)(BinReader.ReadSingle() * 1000);
                }
                else
                {
                    iOutputInterval = (int)(BinReader.ReadSingle() * 100);
                }
                DMUnit = BinReader.ReadByte();
                bool bAutoMode = BinReader.ReadBoolean();
                bool bSerialOutput = false;

                if (iConfigFormat == 1)
                {
                    // No display on / off present till format 2
                    BinReader.ReadBoolean();
                }
                // Buffering sample time of the auto-start page, dropped.
                BinReader.ReadSingle();

                if (iConfigFormat == 4)
                {
                    bSerialOutput = BinReader.ReadBoolean();
                }

                if (iConfigFormat == 2 || iConfigFormat >= 3)
                {
                    //
                    // User track buffer
                    iUserSampleTime = (int)(BinReader.ReadSingle() * 100);
                    DMUnit = BinReader.ReadByte();
                    bUserAutoStarted = BinReader.ReadBoolean();
                    BinReader.ReadSingle(); // sample time of user auto mode
                }

                int iOutputIntervalDI1;
                // This float is the plain tracking-buffering sample time from the file, scaled to
                // 1/100 s, so 2.5 gives 250. In format 1, a set flag after it replaces it with 0.
                iOutputIntervalDI1 = (int)(BinReader.ReadSingle() * 100);
                if (iConfigFormat == 1)
                {
                    if (BinReader.ReadBoolean())
                    {
                        // Software DI1
                        iOutputIntervalDI1 = 0;
                    }
                }
                DMUnit = BinReader.ReadByte();

                // The buffering control's own sample time, dropped.
                BinReader.ReadSingle();
                // Each write here is followed by a fixed pause instead of an answer check: 200 ms
                // after "f" and AnswerTimeOut ms after "c".
                if (deviceGeneration != PageEnable.DeviceGeneration.D_SERIES)
                {
                    // Sets the value for sample time DO1
                    // The device sets the output values for the D-Series
                    // so it is skipped here.
                    connection.WriteComm("s" + iID.ToString() + "f+" + iOutputIntervalDI1.ToString(), true);
                    System.Threading.Thread.Sleep(200);

                    // Stop auto measurement
                    connection.WriteComm("s" + iID.ToString() + "c", true);
                    System.Threading.Thread.Sleep(AnswerTimeOut);
                }

                int iOutputIntervalDO2;
                // The user tracking-buffering sample time in 1/100 s. It is treated like the plain
                // one, but only CALROREX_B, CALROREX_C and FLS_C are sent it, as "uf".
                iOutputIntervalDO2 = (int)(BinReader.ReadSingle() * 100);
                if (iConfigFormat == 1)
                {
                    if (BinReader.ReadBoolean())
                    {
                        // Software DO2
                        iOutputIntervalDO2 = 0;
                    }
                }
                DMUnit = BinReader.ReadByte();
                BinReader.ReadSingle();		// sample interval of HW filter setting
                if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_B || deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C)
                {
                    // Sets the value for sample time DO2
                    // The device sets the output values for the D-Series
                    // so it is skipped here.
                    connection.WriteComm("s" + iID.ToString() + "uf+" + iOutputIntervalDO2.ToString(), true);
                    Thread.Sleep(200);
                }

                // Stop auto measurement
                connection.WriteComm("s" + iID.ToString() + "c", true);
                Thread.Sleep(AnswerTimeOut);

                // Analog values are read even when the sensor has no analog output, to keep the
                // file position right. Only the commands depend on analogOutputOff.
                bool bAnalogOut = BinReader.ReadBoolean();
                string sAnalogOut = "";
                if (!(connection.analogOutputOff)) // only performed when the device has Analog Out
                {
                    if (bAnalogOut)
                    {
                        sAnalogOut = "s" + iID.ToString() + "vm+1";
                    }
                    else
                    {
                        sAnalogOut = "s" + iID.ToString() + "vm+0";
                    }

                    // Analog Out: Min or Zero
                    if (connection.WaitForAnswer(sAnalogOut, "g" + iID.ToString() + "vm?", AnswerTimeOut, false) != 1)
                    {
                        throw new System.ApplicationException("wrong command");
                    }
                }
                bool bAnalogKeepLastValue = BinReader.ReadBoolean();
                int iErrorStatus = (int)(BinReader.ReadSingle() * 10);
                int index = 0;
                if (!(connection.analogOutputOff)) // only performed when the device has Analog Out
                {
                    if (bAnalogKeepLastValue == true)
                    {
                        // Keep-last is sent as error index 999 on these three generations, and
                        // elsewhere the error level is sent. Example: 4.5 becomes 45 and goes out
                        // as "ve+045".
                        if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C || deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                        {
                            // Keep last value featrue for CALROREX-C
                            index = 999;
                        }
                        else
                        {
                            index = iErrorStatus;
                        }
                    }
                    else
                    {
                        index = iErrorStatus;
                    }

                    if (connection.WaitForAnswer("s" + iID.ToString() + "ve+" + ConvertInt(index, 3), "g" + iID.ToString() + "ve?", AnswerTimeOut, false) != 1)
                    {
                        throw new System.ApplicationException("wrong command");
                    }
                }
                // Range ends in tenths, rounded by Convert.ToInt32, each sent as a sign plus 8
                // digits. Example: 0 and 10000 give "v+00000000+00100000", the layout
                // LoadFromDevice reads back.
                int DMin = Convert.ToInt32(BinReader.ReadSingle() * 10.0);
                int DMax = Convert.ToInt32(BinReader.ReadSingle() * 10.0);
                string strDcoff = "+";
                string strDcGain = "+";
                if (DMin < 0)
                {
                    strDcoff = "-";
                    DMin = Math.Abs(DMin);
                }
                if (DMax < 0)
                {
                    strDcGain = "-";
                    DMax = Math.Abs(DMax);
                }
                if (!(connection.analogOutputOff)) // only performed when the device has Analog Out
                {
                    if (connection.WaitForAnswer("s" + iID.ToString() + "v" + strDcoff + ConvertInt(DMin, 8) + strDcGain + ConvertInt(DMax, 8), "g" + iID.ToString() + "v?", AnswerTimeOut, false) != 1)
                    {
                        throw new System.ApplicationException("wrong command");
                    }
                }

                //DO Type selection
                if (iConfigFormat >= 3)
                {
                    // DoType exists from format 3 and is sent only to D_SERIES with a digital
                    // output.
                    int DoType = BinReader.ReadInt32();
                    if (!(connection.digitalOutputOff) && deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        if (connection.WaitForAnswer("s" + iID.ToString() + "ot+" + DoType, "g" + iID.ToString() + "ot?", AnswerTimeOut, false) != 1)
                        {
                            throw new System.ApplicationException("wrong command");
                        }
                    }
                }

                int iSource1 = 0;
                int iFunction1 = 0;
                int iTime1 = 100;
                int iSource2 = 0;
                int iFunction2 = 0;
                int iTime2 = 100;

                // Without format 4 data, both outputs keep source 0, function 0 and time 100.
                if (iConfigFormat == 4)
                {
                    iSource1 = (int)BinReader.ReadSingle();
                    iFunction1 = (int)BinReader.ReadSingle();
                    iTime1 = (int)BinReader.ReadSingle();
                    iSource2 = (int)BinReader.ReadSingle();
                    iFunction2 = (int)BinReader.ReadSingle();
                    iTime2 = (int)BinReader.ReadSingle();
                }
                // Levels are stored as floats and truncated to ints.
                int LevelOn1 = (int)BinReader.ReadSingle();
                int LevelOff1 = (int)BinReader.ReadSingle();
                int LevelOn2 = (int)BinReader.ReadSingle();
                int LevelOff2 = (int)BinReader.ReadSingle();
                
                if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_A || deviceGeneration == PageEnable.DeviceGeneration.CALROREX_B || deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C || deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                {
                    if (!(connection.digitalOutputOff))
                    {
                        string sn1 = "+";
                        string sn2 = "+";
                        string sn3 = "+";
                        string sn4 = "+";

                        // Negative levels get '-' only on D_SERIES. Other generations always send
                        // '+' with the absolute value.
                        if (LevelOn1 < 0 && deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                        {
                            sn1 = "-";
                        }
                        if (LevelOff1 < 0 && deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                        {
                            sn2 = "-";
                        }
                        if (LevelOn2 < 0 && deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                        {
                            sn3 = "-";
                        }
                        if (LevelOff2 < 0 && deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                        {
                            sn4 = "-";
                        }

                        // Example: on 20050 and off 19950 give "1+00020050+00019950".
                        if (connection.WaitForAnswer("s" + iID.ToString() + "1" + sn1 + ConvertInt(Math.Abs(LevelOn1), 8) + sn2 + ConvertInt(Math.Abs(LevelOff1), 8), "g" + iID.ToString() + "1?", AnswerTimeOut, false) != 1)
                        {
                            throw new System.ApplicationException("wrong command");
                        }
                        if (connection.WaitForAnswer("s" + iID.ToString() + "2" + sn3 + ConvertInt(Math.Abs(LevelOn2), 8) + sn4 + ConvertInt(Math.Abs(LevelOff2), 8), "g" + iID.ToString() + "2?", AnswerTimeOut, false) != 1)
                        {
                            throw new System.ApplicationException("wrong command");
                        }

                        // Send DO1 and DO2 settings
                        if (iConfigFormat == 4)
                        {
                            // The two "ado" commands go out only if each output has function 0 or
                            // a pulse time above its on/off difference. Otherwise neither is sent
                            // and no error is raised. Example: levels 20050 and 19950 differ by
                            // 100, so a time of 1000 passes. The answers to both commands are not
                            // checked.
                            int iDifference = Math.Abs(LevelOn1 - LevelOff1);
                            int iDifference2 = Math.Abs(LevelOn2 - LevelOff2);
                            if (iTime1 > iDifference || iFunction1 == 0)
                            {
                                if (iTime2 > iDifference2 || iFunction2 == 0)
                                {
                                    connection.WaitForAnswer("s" + iID.ToString() + "ado+1+" + ConvertInt(iSource1, 3) + "+" + ConvertInt(iFunction1, 3) + "+" + ConvertInt(iTime1, 8), "g" + iID.ToString() + "ado+1?", AnswerTimeOut, false);
                                    connection.WaitForAnswer("s" + iID.ToString() + "ado+2+" + ConvertInt(iSource2, 3) + "+" + ConvertInt(iFunction2, 3) + "+" + ConvertInt(iTime2, 8), "g" + iID.ToString() + "ado+2?", AnswerTimeOut, false);
                                }
                            }
                        }
                    }
                }

                ////////////////////////////////////////////////////////////////////////////////////////////////////
                // Digital input settings
                Int16 iDI1 = BinReader.ReadInt16();
                // The DI1 mode read just above goes out as 8 digits, so 4 is sent as
                // "DI1+00000004". It also chooses the closing step after the start command.
                if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_B || deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C || deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                {
                    if (!(connection.digitalInputOff))
                    {
                        if (connection.WaitForAnswer("s" + iID.ToString() + "DI1+" + ConvertInt(iDI1, 8), "g" + iID.ToString() + "DI1", AnswerTimeOut, false) != 1)
                        {
                            throw new System.ApplicationException("wrong command");
                        }
                    }
                }
                // Load sample time DI1
                int iOIDI1 = 0;
                // DI1 sample time is in 1/1000 s on D_SERIES and 1/100 s elsewhere; the user DI1
                // time is always in 1/100 s.
                if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                {
                    iOIDI1 = (int)(BinReader.ReadSingle() * 1000);
                }
                else
                {
                    iOIDI1 = (int)(BinReader.ReadSingle() * 100);
                }
                // Load sample time user DI1
                int iOIUDI1 = (int)(BinReader.ReadSingle() * 100);

                ////////////////////////////////////////////////////////////////////////////////////////////////////////
                // Measurement characteristics
                if (iConfigFormat == 2 || iConfigFormat >= 3)
                {
                    // Example: a stored 35 unpacks to 2 and 3. It is sent as "uc+2+3", and
                    // "g<ID>uc+00000002+00000003" must come back.
                    int mvtimes = BinReader.ReadInt32();
                    // Minimum sample time = 10 * (Measurement duration + Number of repeating measurements)
                    int ave = ((mvtimes & 0xF0) >> 4);
                    int mvtime = mvtimes & 0x0F;

                    if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C)
                    {
                        if (connection.WaitForAnswer("s" + iID.ToString() + "uc+" + ave.ToString() + "+" + mvtime.ToString(), "g" + iID.ToString() + "uc+" + ave.ToString("00000000") + "+" + mvtime.ToString("00000000"), AnswerTimeOut, false) != 1)
                        {
                            throw new System.ApplicationException("wrong command");
                        }
                    }
                    // CALROREX-B has no OptimizeCharacteristic function
                }

                if (iConfigFormat >= 3)
                {
                    // Formats 3 and 4 hold the D_SERIES characteristic. It is sent as "mc+<n>"
                    // when the connection doesn't rule it out.
                    int Measuringcharacteristic = BinReader.ReadInt32();
                    if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES && !(connection.measuringCharacteristicOff))
                    {
                        if (connection.WaitForAnswer("s" + iID.ToString() + "mc+" + Measuringcharacteristic.ToString(), "g" + iID.ToString() + "mc?", AnswerTimeOut, false) != 1)
                        {
                            throw new System.ApplicationException("wrong command");
                        }
                    }
                }


                // Filter
                if (iConfigFormat == 2 || iConfigFormat >= 3)
                {
                    // FilterLen
                    int filterlen = BinReader.ReadInt32();
                    // ErrorSuppr
                    int errorsuppr = BinReader.ReadInt32();
                    // SpikeSuppr
                    int spikesuppr = BinReader.ReadInt32();

                    // The three values go out in the order they were read, as "fi+<a>+<b>+<c>".
                    if (deviceGeneration == PageEnable.DeviceGeneration.FLS_C || deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        if (connection.WaitForAnswer("s" + iID.ToString() + "fi+" + filterlen.ToString() + "+" + errorsuppr.ToString() + "+" + spikesuppr.ToString(), "g" + iID.ToString() + "fi?", AnswerTimeOut, false) != 1)
                        {
                            throw new System.ApplicationException("wrong command");
                        }
                    }
                    // CALROREX-B has no OptimizeCharacteristic function
                }

                // Offset
                int Offsetint;
                // Offset in tenths: -2.5 gives 25 with '-' and is sent as "uof-25".
                Offsetint = (int)(BinReader.ReadSingle() * 10);
                if (iConfigFormat >= 3)
                {
                    if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        // The Offset and Scale setting in the old versions works incorrect
                        // We use the new 10mm offset setting here.
                        Offsetint = (int)(BinReader.ReadSingle() * 10);
                    }
                    else
                    {
                        // Do not overwrite user Offset with recently switched D-series value
                        BinReader.ReadSingle();
                    }
                }
                char charOffset = '+';
                if (Offsetint < 0)
                {
                    charOffset = '-';
                }
                Offsetint = Math.Abs(Offsetint);
                if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_B || deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C || deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                {
                    if (connection.WaitForAnswer("s" + iID.ToString() + "uof" + charOffset + Offsetint, "g" + iID.ToString() + "uof?", AnswerTimeOut, false) != 1)
                    {
                        throw new System.ApplicationException("wrong command");
                    }
                }

                // Gain
                int Gainint1 = BinReader.ReadInt32();
                int Gainint2 = BinReader.ReadInt32();
                // The D-Series entries exist from format 3 on; the other devices' gain, output
                // protocol and unit entries are in every format.
                if (iConfigFormat >= 3 || deviceGeneration != PageEnable.DeviceGeneration.D_SERIES)
                {
                    // D_SERIES replaces the first gain pair with its own pair and sends the output
                    // value read next as "uo+<n>" before the gain.
                    if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        Gainint1 = BinReader.ReadInt32();
                        Gainint2 = BinReader.ReadInt32();
                        int iLaserOffsetUnit = 0;
                        int iLaserOffsetMult = 0;
                        int iLaserOffsetDiv = 0;
                        char charGain1 = '+';
                        if (Gainint1 < 0)
                        {
                            charGain1 = '-';
                        }
                        Gainint1 = Math.Abs(Gainint1);
                        char charGain2 = '+';
                        if (Gainint2 < 0)
                        {
                            charGain2 = '-';
                        }
                        Gainint2 = Math.Abs(Gainint2);
                        BinReader.ReadInt32();
                        int iCheckLaserOffset = BinReader.ReadInt32();
                        if (connection.WaitForAnswer("s" + iID.ToString() + "uo+" + iCheckLaserOffset.ToString(), "g" + iID.ToString() + "uo", AnswerTimeOut, false) != 1)
                        {
                            throw new System.ApplicationException("wrong command");
                        }
                        BinReader.ReadBoolean(); // Temperate break check is performed in calling function
                        if (iConfigFormat >= 3)
                        {
                            BinReader.ReadBoolean(); // Temperate break delay check is performed in calling function
                        }
                        BinReader.ReadInt32();
                        if (iConfigFormat >= 3)
                        {
                            iLaserOffsetUnit = BinReader.ReadInt32();
                        }
                        BinReader.ReadInt32();
                        if (iConfigFormat >= 3)
                        {
                            BinReader.ReadInt32();
                        }
                        // For a user output format (uo 1xx) the unit sets the divisor: 0 gives 10000,
                        // 1 gives 1000, 2 gives 100, 3 gives 10 and 4 gives 1. The divisor is then
                        // scaled by the gain. Example: unit 2 with gain 3/4 sends "+3+400". Gain and
                        // offset alone (200), temperature (300) and speed (301) send the gain as is.
                        if (iCheckLaserOffset >= 100 && iCheckLaserOffset < 200)
                        {
                            switch (iLaserOffsetUnit)
                            {
                                case 0:
                                    iLaserOffsetMult = 1;
                                    iLaserOffsetDiv = 10000;
                                    break;
                                case 1:
                                    iLaserOffsetMult = 1;
                                    iLaserOffsetDiv = 1000;
                                    break;
                                case 2:
                                    iLaserOffsetMult = 1;
                                    iLaserOffsetDiv = 100;
                                    break;
                                case 3:
                                    iLaserOffsetMult = 1;
                                    iLaserOffsetDiv = 10;
                                    break;
                                case 4:
                                    iLaserOffsetMult = 1;
                                    iLaserOffsetDiv = 1;
                                    break;
                            }
                            // The factors from the existing table are scaled by the gain. A unit
                            // outside 0 to 4 leaves both factors at 0, so the gain goes out as 0
                            // over 0.
                            iLaserOffsetMult *= Gainint1;
                            iLaserOffsetDiv *= Gainint2;
                        }
                        else
                        {
                            iLaserOffsetMult = Gainint1;
                            iLaserOffsetDiv = Gainint2;
                        }
                        // Sign characters come from the stored gain, and the magnitudes from the
                        // factors computed above.
                        if (connection.WaitForAnswer("s" + iID.ToString() + "uga" + charGain1 + iLaserOffsetMult + charGain2 + iLaserOffsetDiv, "g" + iID.ToString() + "uga?", AnswerTimeOut, false) != 1)
                        {
                            throw new System.ApplicationException("wrong command");
                        }
                    }
                    else
                    {
                        // Other generations drop the D_SERIES gain pair. Only CALROREX_B,
                        // CALROREX_C and FLS_C are sent the plain gain and the plain output value,
                        // as "uga" and "uo".
                        if (iConfigFormat >= 3)
                        {
                            BinReader.ReadInt32();
                            BinReader.ReadInt32();
                        }
                        char charGain1 = '+';
                        if (Gainint1 < 0)
                        {
                            charGain1 = '-';
                        }
                        Gainint1 = Math.Abs(Gainint1);
                        char charGain2 = '+';
                        if (Gainint2 < 0)
                        {
                            charGain2 = '-';
                        }
                        Gainint2 = Math.Abs(Gainint2);
                        if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_B || deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C)
                        {
                            if (connection.WaitForAnswer("s" + iID.ToString() + "uga" + charGain1 + Gainint1 + charGain2 + Gainint2, "g" + iID.ToString() + "uga?", AnswerTimeOut, false) != 1)
                            {
                                throw new System.ApplicationException("wrong command");
                            }

                            int iCheckLaserOffset = BinReader.ReadInt32();
                            if (iConfigFormat >= 3)
                            {
                                BinReader.ReadInt32();
                            }
                            if (connection.WaitForAnswer("s" + iID.ToString() + "uo+" + iCheckLaserOffset.ToString(), "g" + iID.ToString() + "uo", AnswerTimeOut, false) != 1)
                            {
                                throw new System.ApplicationException("wrong command");
                            }
                        }
                        // The remaining mode, precision and unit fields are read and dropped.
                        BinReader.ReadBoolean(); // Temperate break check is performed in calling function
                        if (iConfigFormat >= 3)
                        {
                            BinReader.ReadBoolean(); // Temperate break delay check is performed in calling function
                        }
                        BinReader.ReadInt32();
                        if (iConfigFormat >= 3)
                        {
                            BinReader.ReadInt32();
                        }
                        BinReader.ReadInt32();
                        if (iConfigFormat >= 3)
                        {
                            BinReader.ReadInt32();
                        }
                    }
                }
                else
                {
                    // A format 1 or 2 file holds no D-Series entries: its output protocol, mode,
                    // precision and unit are passed over, as ReadConfigFile leaves the D-Series
                    // page alone.
                    BinReader.ReadInt32();
                    BinReader.ReadBoolean();
                    BinReader.ReadInt32();
                    BinReader.ReadInt32();
                }

                // SSI and 422/485
                int iSSI = 0;
                // A format 1 SSI flag becomes mode 1 or 0; later formats store the mode number.
                if (iConfigFormat == 1)
                {
                    if (BinReader.ReadBoolean())
                    {
                        iSSI = 1;
                    }
                    else
                    {
                        iSSI = 0;
                    }
                }
                else
                {
                    iSSI = BinReader.ReadInt32();
                }
                int SSIErrorVal = BinReader.ReadInt32();
                if (deviceGeneration == PageEnable.DeviceGeneration.FLS_C || deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                {
                    // A mode above 0 is sent only to a sensor with an SSI interface, error value
                    // first. Mode 0 goes out as "SSI+0" together with the error value when
                    // RS422/485 is present.
                    if (iSSI > 0)
                    {
                        if (connection.ssiInterface)
                        {
                            string sVal="+";
                            if(SSIErrorVal < 0)
                            {
                                sVal = "-";
                            }
                            if (connection.WaitForAnswer("s" + iID.ToString() + "SSIe" + sVal + Math.Abs(SSIErrorVal).ToString(), "g" + iID.ToString() + "SSIe?", AnswerTimeOut, false) != 1)
                            {
                                throw new System.ApplicationException("wrong command");
                            }
                            if (connection.WaitForAnswer("s" + iID.ToString() + "SSI+" + iSSI.ToString(), "g" + iID.ToString() + "SSI?", AnswerTimeOut, false) != 1)
                            {
                                throw new System.ApplicationException("wrong command");
                            }
                        }
                    }
                    else
                    {
                        // Only when SSi Value has been written and not the 422/455
                        if (connection.rs422Rs485Off == false)
                        {
                            if (connection.WaitForAnswer("s" + iID.ToString() + "SSIe+" + SSIErrorVal.ToString(), "g" + iID.ToString() + "SSIe?", AnswerTimeOut, false) != 1)
                            {
                                throw new System.ApplicationException("wrong command");
                            }
                            if (connection.WaitForAnswer("s" + iID.ToString() + "SSI+0", "g" + iID.ToString() + "SSI?", AnswerTimeOut, false) != 1)
                            {
                                throw new System.ApplicationException("wrong command");
                            }
                        }
                    }
                }

                if (iConfigFormat == 4 && deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                {
                    // Format 4 distance jump for D_SERIES, sent as 8 digits. Its answer isn't
                    // checked.
                    connection.WaitForAnswer("s" + iID.ToString() + "afi+1+" + ConvertInt(BinReader.ReadInt32(), 8), "g" + iID.ToString() + "afi+1?", AnswerTimeOut, false);

                }
				
				// The file is closed before the start command. The catch closes it again if an
				// exception reaches it.
				FileToRead.Close();
				BinReader.Close();

                // Start measuring process
                if (connection.WaitForAnswer("s" + iID.ToString() + "s", "g" + iID.ToString() + "s", AnswerTimeOut, false) != 1)
                {
                    // The start command must be confirmed before the closing step runs.
                    throw new System.ApplicationException("wrong command");
                }

                // Closing step by DI1 mode. Modes 4 and 8 set the "f" time, wait and stop. Modes 7
                // and 9 do the same with "uf" on three generations. Otherwise auto mode from the
                // file restarts "A", with D_SERIES setting serial output first, or else the user
                // auto mode "uA" is started on CALROREX_C and FLS_C.
                if (iDI1 == 4 || iDI1 == 8)
                {
                    if (connection.WaitForAnswer("s" + iID.ToString() + "f+" + iOIDI1.ToString(), "g" + iID.ToString(), AnswerTimeOut, false) != 1)
                    {
                        throw new System.ApplicationException("wrong command");
                    }
                    if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        // The wait in milliseconds equals the interval on other generations and a
                        // tenth of it on D_SERIES, so 1.5 s waits 150 ms on both.
                        iOIDI1 = iOIDI1 / 10;
                    }
                    System.Threading.Thread.Sleep(iOIDI1);
                    connection.WriteComm("s" + iID.ToString() + "c", true); // stop auto
                    System.Threading.Thread.Sleep(AnswerTimeOut);
                }
                else if (iDI1 == 7 || iDI1 == 9)
                {
                    if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_B || deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C)
                    {
                        if (connection.WaitForAnswer("s" + iID.ToString() + "uf+" + iOIUDI1.ToString(), "g" + iID.ToString(), AnswerTimeOut, false) != 1)
                        {
                            throw new System.ApplicationException("wrong command");
                        }
                        System.Threading.Thread.Sleep(iOIUDI1);
                        connection.WriteComm("s" + iID.ToString() + "c", true); // stop auto
                        System.Threading.Thread.Sleep(AnswerTimeOut);
                    }
                }
                else if (bAutoMode)
                {
                    if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_B || deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C || deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        // Set serial output on / off
                        if (deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                        {
                            if (bSerialOutput)
                            {
                                connection.WaitForAnswer("s" + iID.ToString() + "um+" + 2, "g" + iID.ToString() + "um?", AnswerTimeOut, false);
                            }
                            else
                            {
                                connection.WaitForAnswer("s" + iID.ToString() + "um+0", "g" + iID.ToString() + "um?", AnswerTimeOut, false);
                            }
                        }
                        // Example: interval 1500 goes out as "A+00001500".
                        if (connection.WaitForAnswer("s" + iID.ToString() + "A+" + ConvertInt(iOutputInterval, 8), "g" + iID.ToString() + "A?", AnswerTimeOut, false) != 1)
                        {
                            throw new System.ApplicationException("wrong command");
                        }
                    }
                }
                else if (bUserAutoStarted)
                {
                    if (deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || deviceGeneration == PageEnable.DeviceGeneration.FLS_C)
                    {
                        if (connection.WaitForAnswer("s" + iID.ToString() + "uA+" + ConvertInt(iUserSampleTime, 8), "g" + iID.ToString() + "uA?", AnswerTimeOut, false) != 1)
                        {
                            throw new System.ApplicationException("wrong command");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message text tells a bad sensor answer apart from other failures, such as a
                // short file or a parse error.
                if (ex.Message == "wrong command")
                {
                    SetStatusText("Status_Error_CMD_Sensor", "Error", SEVERITY.Error);
                }
                else
                {
                    SetStatusText("dwnlFileToDevice_Click" + ex.Message, "Error", SEVERITY.Error);
                }
                if (FileToRead != null) { FileToRead.Close(); }
                if (BinReader != null) { BinReader.Close(); }
            }
        }
		#endregion

		#region timer-event handler

		/// <summary>
		/// One-shot: the timer is disabled first, then the colour from before the error comes back.
		/// </summary>
		private void timerErrorAccent_Tick(object sender, System.EventArgs e)
		{
			timerErrorAccent.Enabled = false;
			lbStatusLine.BackColor = colOldErrorAccent;
			lbStatusLine.Update();
		}

		/// <summary>
		/// Runs once per start and performs the action TimerUsers names. Each named action resets
		/// all run flags, disables both auto-start buffering controls, stops every buffer readout
		/// and sends its command: "o", "c" or "t", bare for LSM_3 and LSM_C and as "s&lt;ID&gt;…"
		/// otherwise. EDS_Default sends "s0d" and reconnects. tabMain is enabled again 200 ms
		/// later.
		/// </summary>
		private void timerStop_Tick(object sender, System.EventArgs e)
		{
			int iID = connection.ModuleID;

            timerStop.Enabled = false;
			try
			{
				switch(TimerUsers)
				{
					case TIMERUSERS.PointingOn :
						bTrackingStarted = false;
						bUserTrackingStarted = false;
						bTrackingBufferingStarted = false;
						bUserTrackingBufferingStarted = false;
						bAutoStartConfigStarted = false;
						bUserAutoStartConfigStarted = false;
						AutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
						autoStart.unCheck();
						UserAutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
						UserAutoStart.unCheck();
                        trackingBuffering.trackingbufferingControl.StopReadOut();
						UserTrackingBuffering.trackingbufferingControl.StopReadOut();
						AutoStartConfigBufferingControl.StopReadOut();
						UserAutoStartConfigBufferingControl.StopReadOut();
						if (deviceGeneration == PageEnable.DeviceGeneration.LSM_3 || deviceGeneration == PageEnable.DeviceGeneration.LSM_C)
						{
							connection.WriteComm("o", true);
						}
						else
						{
							connection.WriteComm("s" + iID.ToString() + "o", true);
						}
						break;
					case TIMERUSERS.PointingOff :
						bTrackingStarted = false;
						bUserTrackingStarted = false;
						bTrackingBufferingStarted = false;
						bUserTrackingBufferingStarted = false;
						bAutoStartConfigStarted = false;
						bUserAutoStartConfigStarted = false;
						AutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
						autoStart.unCheck();
						UserAutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
						UserAutoStart.unCheck();
						trackingBuffering.trackingbufferingControl.StopReadOut();
						UserTrackingBuffering.trackingbufferingControl.StopReadOut();
						AutoStartConfigBufferingControl.StopReadOut();
						UserAutoStartConfigBufferingControl.StopReadOut();
						if (deviceGeneration == PageEnable.DeviceGeneration.LSM_3 || deviceGeneration == PageEnable.DeviceGeneration.LSM_C)
						{
							connection.WriteComm("c", true); 
						}
						else
						{
							connection.WriteComm("s" + iID.ToString() + "c", true); 
						}
						break;
					case TIMERUSERS.GetTemp:
						bTrackingStarted = false;
						bUserTrackingStarted = false;
						bTrackingBufferingStarted = false;
						bUserTrackingBufferingStarted = false;
						bAutoStartConfigStarted = false;
						bUserAutoStartConfigStarted = false;
						AutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
						autoStart.unCheck();
						UserAutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
						UserAutoStart.unCheck();
						trackingBuffering.trackingbufferingControl.StopReadOut();
						UserTrackingBuffering.trackingbufferingControl.StopReadOut();
						AutoStartConfigBufferingControl.StopReadOut();
						UserAutoStartConfigBufferingControl.StopReadOut();
						if (deviceGeneration == PageEnable.DeviceGeneration.LSM_3 || deviceGeneration == PageEnable.DeviceGeneration.LSM_C)
						{
							connection.WriteComm("t", true);
						}
						else
						{
							connection.WriteComm("s" + iID.ToString() + "t", true);
						}
						break;
					case TIMERUSERS.EDS_Default:
						connection.WriteComm("s0d", true);
						bTrackingStarted = false;
						bUserTrackingStarted = false;
						bTrackingBufferingStarted = false;
						bUserTrackingBufferingStarted = false;
						bAutoStartConfigStarted = false;
						bUserAutoStartConfigStarted = false;
						autoStart.unCheck();
						AutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
						UserAutoStart.unCheck();
						UserAutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
						trackingBuffering.trackingbufferingControl.StopReadOut();
						UserTrackingBuffering.trackingbufferingControl.StopReadOut();
						AutoStartConfigBufferingControl.StopReadOut();
						UserAutoStartConfigBufferingControl.StopReadOut();
						// Force connect state after backing up
						connection.SetActivePortSettings(7, true);
						break;
					default :
                        Thread.Sleep(200);
						tabMain.Enabled = true;
						break;
				}
			}
			catch (Exception ex)
			{
				// The exception is rethrown out of the tick handler, and tabMain then stays
				// disabled.
				throw new ApplicationException("timerStop_Tick: " + ex.Message);
			}
			// Wait before enabling tabMain
			Thread.Sleep(200);
			tabMain.Enabled = true;
		}

		#endregion

		/// <summary>
		/// ReadConfigFile reports its own errors, so the name is remembered for the next save even
		/// when the read failed. This catch covers the dialog.
		/// </summary>
		private void mnuLoadConfig_Click(object sender, System.EventArgs e)
		{
			string defFileName = "";

			try
			{
				OpenFileDialog myOpenFileDialog = new OpenFileDialog( );
				string s = ResMsg.GetString("Config_Files");
				myOpenFileDialog.Filter= s + " (*.cfg)|*.cfg";
				myOpenFileDialog.FilterIndex=0;
				string strPersonalPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				myOpenFileDialog.InitialDirectory = strPersonalPath;
				myOpenFileDialog.InitialDirectory += Path.DirectorySeparatorChar + "DistanceLaser";
				myOpenFileDialog.RestoreDirectory=true ;
				if(myOpenFileDialog.ShowDialog()==DialogResult.OK)
				{
					defFileName = myOpenFileDialog.FileName;
					if(defFileName != "") 
					{ 
						ReadConfigFile(defFileName);
						sOpenConfigurationFile = defFileName;
					}
				}
				myOpenFileDialog.Dispose();
			}
			catch (Exception)
			{
				MessageBox.Show(ResMsg.GetString("Status_ReadFileError"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void mnuSaveConfig_Click(object sender, System.EventArgs e)
		{
			SaveConfiguration();
		}

		/// <summary>
		/// Defaults replace the page values and the remembered file is forgotten, so the next save
		/// dialog opens without a proposed name.
		/// </summary>
		private void mISetDefaultConfig_Click(object sender, System.EventArgs e)
		{
            SetDefault();
            sOpenConfigurationFile = "";
        }

		/// <summary>
		/// Close raises OnClosing, which stops readouts and may ask to save.
		/// </summary>
		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
            // The About dialog gets the brand data CompanyInfo prepared and is disposed after it
            // closes.
            frmAbout formAbout = new frmAbout(_AppTitle, _AppVers, _CopyRight, _AboutTitle, _LinkCompany, _LinkSW, _SupportedProducts, _Icon, deviceGeneration);
            formAbout.ShowDialog(this);
            formAbout.Dispose();
        }

		private void menuItemCustomer_Click(object sender, System.EventArgs e)
		{
			// Only flips the flag. Page enable states change at the next tab selection.
			m_bCustomerMode = !m_bCustomerMode;
			menuItemCustomer.Checked = m_bCustomerMode;
		}

		private void mIErrorStack_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A form shown with Show is disposed when the user closes it, so it is rebuilt and
				// given the main pointer again.
				if (formErrorStack.IsDisposed)
				{
					formErrorStack = new frmErrorStack();
					formErrorStack.SetMain(this);
				}
				formErrorStack.Show(this);
				formErrorStack.BringToFront();
			}
			catch (Exception ex)
			{
				SetStatusText("mIErrorStack_Click: " + ex.Message, "Error", SEVERITY.Error);
			}
		}

		private void mIFirmwareDownload_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Actualize runs before every modal show.
				if (formFwDownload.IsDisposed)
				{
					formFwDownload = new frmFirmwareDownload();
					formFwDownload.SetMain(this);
				}
				formFwDownload.Actualize();
				formFwDownload.ShowDialog(this);
			}
			catch (Exception ex)
			{
				SetStatusText("mIFirmwareDownload_Click: " + ex.Message, "Error", SEVERITY.Error);
			}
		}

		private void mIGeneralCmds_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (formGeneralCmds.IsDisposed)
				{
					formGeneralCmds = new frmGeneralCmds();
					formGeneralCmds.SetMain(this);
				}
				formGeneralCmds.ShowDialog(this);
				formGeneralCmds.BringToFront();
			}
			catch (Exception ex)
			{
				SetStatusText("mIGeneralCmds_Click: " + ex.Message, "Error", SEVERITY.Error);
			}
		}

		private void mIServiceFlow_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The service-flow form is always disposed and rebuilt, so each open starts from a
				// fresh instance. It gets the active port of the main connection.
				if (!formServiceFlow.IsDisposed)
				{
					formServiceFlow.Dispose();
				}
				if (formServiceFlow.IsDisposed)
				{
					formServiceFlow = new frmServiceFlow();
					formServiceFlow.SetMain(this);
				}
				formServiceFlow.SetCOM(connection.GetActivePort());	
				// compute windows position somewhere in the middle of the parent
				int iX = 0;
				int iY = 0;
				Screen s=Screen.PrimaryScreen;
				int iWidth = s.Bounds.Right;
				int iHeight = s.Bounds.Bottom;
				// Centres the form on whichever main-window edge has more screen room and keeps it
				// on the primary screen. Example: screen width 1920, main form from 100 to 900,
				// form width 600. Since 100 < 1020, iX = 900 - 300 = 600, and 600 + 600 fits.
				// Vertical placement follows the same rule with top and bottom.
				if (Bounds.Left < iWidth-Bounds.Right)
				{
					iX = Bounds.Right-formServiceFlow.Bounds.Width/2;
					if (iX+formServiceFlow.Bounds.Width>iWidth)
						iX = iWidth-formServiceFlow.Bounds.Width;
				}
				else
				{
					iX = Bounds.Left-formServiceFlow.Bounds.Width/2;
					if (iX<0)
						iX=0;
				}
				if (Bounds.Top < iHeight-Bounds.Bottom)
				{
					iY = Bounds.Bottom-formServiceFlow.Bounds.Height/2;
					if (iY+formServiceFlow.Bounds.Height>iHeight)
						iY = iHeight-formServiceFlow.Bounds.Height;
				}
				else
				{
					iY = Bounds.Top-formServiceFlow.Bounds.Height/2;
					if (iY<0)
						iY=0;
				}
				formServiceFlow.Location = new System.Drawing.Point(iX, iY);
				formServiceFlow.Show();
				
				formServiceFlow.Location = new System.Drawing.Point(iX, iY);
			}
			catch (Exception ex)
			{
				SetStatusText("mIServiceFlow_Click: " + ex.Message, "Error", SEVERITY.Error);
			}
		}

		private void miManCmdInp_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (formManCmdInp.IsDisposed)
				{
					formManCmdInp = new frmManCmdInp();
					formManCmdInp.SetMain(this);
				}
                // Reloaded with the command-line button file on each open.
                formManCmdInp.Init(sStartupCmdButtonConfig);
				// return here, when moved to COM-port "clicking"
				if (connection.IsConnected())
				{
					// An open main connection is closed first, and the form is told so by
					// StartComm(true); otherwise it gets StartComm(false).
					connection.Disconnect();
					formManCmdInp.StartComm(true);
				}
				else
				{
					formManCmdInp.StartComm(false);
				}
				formManCmdInp.ShowDialog(this);
				formManCmdInp.BringToFront();
			}
			catch (Exception ex)
			{
				SetStatusText("miManCmdInp_Click: " + ex.Message, "Error", SEVERITY.Error);
			}
		}

		private void mITools_Popup(object sender, System.EventArgs e)
		{
            // Tools items follow pgConnection entries 1 to 4 of the table and are checked each
            // time the menu opens.
            mIGeneralCmds.Enabled = PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConnection, 2);
            mIErrorStack.Enabled = PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConnection, 3);
            miManCmdInp.Enabled = PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConnection, 1);
            mIFirmwareDownload.Enabled = PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConnection, 4);
		}

		private void mnuFile_Popup(object sender, System.EventArgs e)
		{
            // All three file items share pgConnection entry 2, the same entry as the general
            // commands item.
            mILoadfromDev.Enabled = PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConnection, 2);
            dwnlFileToDevice.Enabled = PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConnection, 2);
            mnuLoadConfig.Enabled = PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConnection, 2);
		}

		/// <summary>
		/// Owner-drawn main tabs: every tab gets the control colour and a bold 10-point centred
		/// caption. A drawing error is swallowed and that tab is left as drawn so far.
		/// </summary>
		private void tabMain_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			System.Drawing.Graphics g = e.Graphics;
			try
			{
				TabPage tabPg = tabMain.TabPages[e.Index];
				Rectangle r = tabMain.GetTabRect(e.Index);

				if (e.State == System.Windows.Forms.DrawItemState.Selected)
				{
					g.FillRectangle(SystemBrushes.Control, e.Bounds);
				}
				else
				{
					g.FillRectangle(SystemBrushes.Control, e.Bounds);
				}

				SolidBrush br = new SolidBrush(Color.Black);
				Font f = new Font("Microsoft Sans Serif", 10, FontStyle.Bold, GraphicsUnit.Point);

				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString(tabPg.Text, f, br, r, new StringFormat(sf));
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Tab 1, the user measurements page, is filled lavender whether or not it is selected; the
		/// other tabs use the control colour.
		/// </summary>
		private void tabCtrlControlledMode_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			System.Drawing.Graphics g = e.Graphics;
			try
			{
				TabPage tabPg = tabCtrlControlledMode.TabPages[e.Index];
				Rectangle r = tabCtrlControlledMode.GetTabRect(e.Index);

				if (e.State == System.Windows.Forms.DrawItemState.Selected)
				{
					if (tabCtrlControlledMode.SelectedTab.Name == tpUserMeasurements.Name)
					{
						g.FillRectangle(myUserTab, e.Bounds);
                        bool isUserEnabled = PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgControlledMode, tabCtrlControlledMode.SelectedIndex);
                    }
					else
					{
						g.FillRectangle(SystemBrushes.Control, e.Bounds);
					}
				}
				else
				{
					if (e.Index == 1)
					{
						g.FillRectangle(myUserTab, e.Bounds);
                        bool isUserEnabled = PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgControlledMode, e.Index);
                    }
					else
					{
						g.FillRectangle(SystemBrushes.Control, e.Bounds);
					}
				}

				SolidBrush br = new SolidBrush(Color.Black);
				Font f = new Font("Microsoft Sans Serif", 9, FontStyle.Regular, GraphicsUnit.Point);

				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString(tabPg.Text, f, br, r, new StringFormat(sf));
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Tab 1, the user auto-start page, is filled lavender in the same way.
		/// </summary>
		private void tabCtrlStand_aloneMode_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			System.Drawing.Graphics g = e.Graphics;
			try
			{
				TabPage tabPg = tabCtrlStand_aloneMode.TabPages[e.Index];
				Rectangle r = tabCtrlStand_aloneMode.GetTabRect(e.Index);

				if (e.State == System.Windows.Forms.DrawItemState.Selected)
				{
					if (tabCtrlStand_aloneMode.SelectedTab.Name == tpUserAutoStartConfig.Name)
					{
						g.FillRectangle(myUserTab, e.Bounds);
                        bool isUserEnabled = PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgStand_alone_mode, tabCtrlStand_aloneMode.SelectedIndex);
                    }
					else
					{
						g.FillRectangle(SystemBrushes.Control, e.Bounds);
					}
				}
				else
				{
					if (e.Index == 1)
					{
						g.FillRectangle(myUserTab, e.Bounds);
                        bool isUserEnabled = PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgStand_alone_mode, e.Index);
                    }
					else
					{
						g.FillRectangle(SystemBrushes.Control, e.Bounds);
					}
				}

				SolidBrush br = new SolidBrush(Color.Black);
				Font f = new Font("Microsoft Sans Serif", 9, FontStyle.Regular, GraphicsUnit.Point);

				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString(tabPg.Text, f, br, r, new StringFormat(sf));
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Indices 5 and 6 are the output-protocol and user offset/gain pages, in the order
		/// InitializeComponent adds them, which matches their Lavender page colour.
		/// </summary>
		private void tbCtrConfig_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			System.Drawing.Graphics g = e.Graphics;
			try
			{
				TabPage tabPg = tbCtrConfig.TabPages[e.Index];
				Rectangle r = tbCtrConfig.GetTabRect(e.Index);

				if (e.State == System.Windows.Forms.DrawItemState.Selected)
				{																
                    if (tbCtrConfig.SelectedTab.Name == tpUserOffset_Gain.Name || tbCtrConfig.SelectedTab.Name == tpOutputProt.Name)
					{
						g.FillRectangle(myUserTab, e.Bounds);
						bool isUserEnabled = PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConfiguration, tbCtrConfig.SelectedIndex);
					}
					else
					{
						g.FillRectangle(SystemBrushes.Control, e.Bounds);
					}
				}
				else
				{
					if (e.Index == 5 ||
						e.Index == 6)
					{		
						g.FillRectangle(myUserTab, e.Bounds);
						bool isUserEnabled = PageEn.GetEnable(deviceGeneration, PageEnable.Pages.pgConfiguration, e.Index);
					}
					else
					{
						g.FillRectangle(SystemBrushes.Control, e.Bounds);
					}
				}

				SolidBrush br = new SolidBrush(Color.Black);
				Font f = new Font("Microsoft Sans Serif", 9, FontStyle.Regular, GraphicsUnit.Point);

				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString(tabPg.Text, f, br, r, new StringFormat(sf));
			}
			catch (Exception)
			{
			}
		}

    }
}
