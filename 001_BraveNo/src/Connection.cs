using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Serial_IF;

namespace BraveNo
{
	/// <summary>
	/// Connection page: owns the serial link to the sensor. Every other page sends its commands
	/// through WaitForAnswer and WriteComm; the answers to WriteComm arrive asynchronously and are
	/// handed to the page that asked (receive timer).
	/// </summary>
	public class Connection : System.Windows.Forms.UserControl
	{
		private const int AnswerTimeOut = 300;

		/// <summary>
		/// Firmware download state of the connected device.
		/// </summary>
		public enum FWDL_STATE
		{
			FWDL_OFF,
			FWDL_CORRUPT,
			FWDL_PORT_ERROR,
			FWDL_READY_CALROREX_IF,
			FWDL_READY_DSERIES_IF,
			FWDL_READY_R8C_EDS_IF,
			FWDL_READY_R8C_LSM3,
			FWDL_READY_R8C_LSMC,
			FWDL_READY_R8C_UNKNOWN,
			FWDL_READY_LSMD_LSM4_ELM4,
			FWDL_READY_IndustrialEthernet
		}

		// Port settings 0..11: baud rate and data bits; 7 data bits go with even parity, 8 with none.
		private static readonly int[] Baud = { 1200, 9600, 19200, 1200, 2400, 4800, 9600, 19200, 38400, 38400, 115200, 115200 };
		private static readonly int[] DataBits = { 8, 8, 8, 7, 7, 7, 7, 7, 8, 7, 8, 7 };

		// Generation codes: the first two digits of the serial number (see Identify).
		private static readonly PageEnable.DeviceGeneration[] Generations = {
			PageEnable.DeviceGeneration.CALROREX_A, PageEnable.DeviceGeneration.CALROREX_B, PageEnable.DeviceGeneration.CALROREX_C,
			PageEnable.DeviceGeneration.FLS_C, PageEnable.DeviceGeneration.EDS_C, PageEnable.DeviceGeneration.D_SERIES,
			PageEnable.DeviceGeneration.LSM_3, PageEnable.DeviceGeneration.LSM_C, PageEnable.DeviceGeneration.LSM4, PageEnable.DeviceGeneration.ELM4 };
		private static readonly string[] TypeNames = {
			"CALROREX-A", "CALROREX-B", "CALROREX-C", "FLS-C", "EDS-C", "D-Series", "LSM-3", "LSM-C", "LSM4", "ELM4" };

		// An asynchronous answer: "g", module id, "u" for user output, command, value.
		private static readonly Regex AsyncAnswer = new Regex(@"^g(\d*)(u?)(g|h|sd|td|q|t)([+-].*)$");

		#region Controls
		private System.Windows.Forms.GroupBox gbInterface;
		private System.Windows.Forms.Label lbPort;
		private System.Windows.Forms.ComboBox cbPort;
		private System.Windows.Forms.Label lbPortSettings;
		private System.Windows.Forms.ComboBox cbPortSettings;
		private System.Windows.Forms.Label lbModuleID;
		private System.Windows.Forms.NumericUpDown nudModuleID;
		private System.Windows.Forms.Button btConnect;
		public System.Windows.Forms.Button btDisconnect;
		private System.Windows.Forms.GroupBox gbDevice;
		private System.Windows.Forms.Label lbDeviceType;
		private System.Windows.Forms.Label lbDeviceTypeValue;
		private System.Windows.Forms.Timer tmrReceive;
		private System.ComponentModel.IContainer components;
		#endregion

		#region Public state
		/// <summary>serial comm class; stays the same object for the firmware download</summary>
		public Serial_Class MyRS232 = new Serial_Class(Serial_Class.ConnectionTypes.SerialPortFixed);
		/// <summary>the next asynchronous distance goes to the user page</summary>
		public bool bUserDist;
		/// <summary>the next asynchronous distance answers the Nordenia mode's RQ</summary>
		public bool bNordeniaRQ;
		/// <summary>the asynchronous tracking distances go to the user page</summary>
		public bool bUserTracking;
		/// <summary>set by the baud rate detection dialog's stop button</summary>
		public bool bStopBaudRateDetection;
		/// <summary>the interface board answers but its module has no firmware</summary>
		public bool bModuleCorrupt;
		/// <summary>1 while a configuration is loaded: SetActivePortSettings then does not connect</summary>
		public int Startup;
		public FWDL_STATE FWDLMode = FWDL_STATE.FWDL_OFF;

		public bool ssiInterface { get; private set; }
		public bool rs422Rs485Off { get; private set; }
		public bool analogOutputOff { get; private set; }
		public bool digitalOutputOff { get; private set; }
		public bool digitalInputOff { get; private set; }
		public bool measuringCharacteristicOff { get; private set; }
		#endregion

		private frmMain RefMain;
		private int m_iModuleID;
		private int iActivePort = 1;
		private int iPortSettings = 7;
		private bool bConnected;
		private bool bBusy;
		private int iPrevErrorCode;

		public Connection()
		{
			InitializeComponent();
		}

		/// <summary>
		/// set reference to the applications MainForm
		/// </summary>
		public void SetMain(frmMain FrmMain)
		{
			RefMain = FrmMain;
		}

		/// <summary>
		/// Fills the port lists; the selection shows the active port and settings.
		/// </summary>
		public void Init()
		{
			for (int i = 1; i <= 19; i++)
				cbPort.Items.Add("COM" + i.ToString());
			for (int i = 0; i < Baud.Length; i++)
				cbPortSettings.Items.Add(SettingsText(i));
			cbPort.SelectedIndex = iActivePort - 1;
			cbPortSettings.SelectedIndex = iPortSettings;
			EnableButtons();
		}

		#region Port and module ID
		/// <summary>Module address N of "sN..." / "gN...".</summary>
		public int ModuleID
		{
			get { return m_iModuleID; }
			set
			{
				// The box refuses an ID outside 0..99 before it is stored.
				if (nudModuleID != null && !nudModuleID.IsDisposed && nudModuleID.Value != value)
					nudModuleID.Value = value;
				m_iModuleID = value;
			}
		}

		public void SetModuleID(int iID)
		{
			ModuleID = iID;
		}

		/// <summary>1-based COM port number.</summary>
		public int GetActivePort()
		{
			return iActivePort;
		}

		/// <summary>Port settings index 0..11.</summary>
		public int GetActivePortSettings()
		{
			return iPortSettings;
		}

		/// <summary>
		/// Selects the port settings; bConnect connects at once with them, except while Startup is set.
		/// </summary>
		public void SetActivePortSettings(int iIndex, bool bConnect)
		{
			iPortSettings = iIndex;
			if (cbPortSettings.Items.Count > iIndex)
				cbPortSettings.SelectedIndex = iIndex;
			if (bConnect && Startup == 0)
			{
				Disconnect();
				CheckConnection();
			}
		}

		private static string SettingsText(int i)
		{
			return Baud[i].ToString() + " Baud, " + DataBits[i].ToString() + (DataBits[i] == 7 ? "E1" : "N1");
		}
		#endregion

		#region Connect and disconnect
		public bool IsConnected()
		{
			return bConnected;
		}

		/// <summary>
		/// Connects with the active port and settings and identifies the device. When the port
		/// opens but nothing answers, the other port settings are tried (baud rate detection).
		/// </summary>
		public bool CheckConnection()
		{
			CloseComm();
			bModuleCorrupt = false;
			if (!OpenComm(iPortSettings))
			{
				FWDLMode = FWDL_STATE.FWDL_PORT_ERROR;
				Connected(false, null);
				RefMain.SetStatusText("Error_Opening_COM", "Error", SEVERITY.Error);
				return false;
			}
			FWDLMode = FWDL_STATE.FWDL_OFF;
			string sType = Identify();
			if (sType == null)
				sType = DetectBaudRate();
			Connected(sType != null, sType);
			return sType != null;
		}

		/// <summary>
		/// Releases the port so that the manual input or the firmware download can open it.
		/// MyRS232, the port values and FWDLMode stay.
		/// </summary>
		public void Disconnect()
		{
			CloseComm();
			bConnected = false;
			EnableButtons();
		}

		/// <summary>Closes only the port.</summary>
		public void CloseComm()
		{
			tmrReceive.Stop();
			MyRS232.Close();
		}

		private bool OpenComm(int iSettings)
		{
			try
			{
				MyRS232.Open(iActivePort, Baud[iSettings], DataBits[iSettings],
					DataBits[iSettings] == 7 ? Serial_Class.Parity.Even : Serial_Class.Parity.None, Serial_Class.Stop.One);
				bConnected = true;
				return true;
			}
			catch (Exception)
			{
				bConnected = false;
				return false;
			}
		}

		private void Connected(bool bOK, string sType)
		{
			bConnected = bOK;
			if (!bOK)
			{
				CloseComm();
				RefMain.deviceGeneration = PageEnable.DeviceGeneration.NONE;
			}
			PageEnable.DeviceGeneration gen = RefMain.deviceGeneration;
			RefMain.bFWbtDownloadIFEnbaled = bOK && gen != PageEnable.DeviceGeneration.LSM_3 && gen != PageEnable.DeviceGeneration.LSM_C
				&& gen != PageEnable.DeviceGeneration.LSM4 && gen != PageEnable.DeviceGeneration.ELM4;
			RefMain.bFWbtDownloadModuleEnbaled = bOK;
			RefMain.bFWbtDownloadIndustrialEnabled = bOK && gen == PageEnable.DeviceGeneration.D_SERIES;
			EnableButtons();
			RefMain.SetDeviceTypeText(bOK, sType);
			RefMain.lbStatusLine.Text = RefMain.ResMsg.GetString(bOK ? "Status_ConnectOk" : "Status_ConnectFail");
			if (bOK)
				tmrReceive.Start();
		}

		/// <summary>
		/// Identifies the device on the open port and sets frmMain.deviceGeneration and the option
		/// flags; gives the type text, or null when nothing answers.
		/// The rule: the first two of the serial number's 8 digits name the generation:
		/// 10 CALROREX-A, 11 CALROREX-B, 12 CALROREX-C, 13 FLS-C, 14 EDS-C, 15 D-Series, 16 LSM-3,
		/// 17 LSM-C, 18 LSM4, 19 ELM4. An addressed device answers the stop "s&lt;id&gt;c" with
		/// "g&lt;id&gt;?" and the serial query "s&lt;id&gt;sn" with "g&lt;id&gt;sn+&lt;serial&gt;" (EDS-C as module 0);
		/// a device with bare commands answers "c" with "?" and "N02N" with "12&lt;serial&gt;". A module
		/// version 0000 in "s&lt;id&gt;sv" means the interface board answers without module firmware.
		/// SSI and RS-422 are the interfaces of FLS-C and D-Series; every device has the other options.
		/// </summary>
		private string Identify()
		{
			string sID = ModuleID.ToString();
			string sSerial = AskSerial(sID);
			if (sSerial == null && sID != "0")
			{
				sID = "0";
				sSerial = AskSerial(sID);
			}
			bool bAddressed = sSerial != null;
			if (!bAddressed && WaitForAnswer("c", "?", AnswerTimeOut, true) == 1
				&& WaitForAnswer("N02N", "12", AnswerTimeOut, true) == 1)
				sSerial = RefMain.sMoreAnswer;
			if (sSerial == null)
				return null;

			int iCode;
			sSerial = sSerial.PadLeft(8, '0');
			if (!int.TryParse(sSerial.Substring(0, 2), out iCode) || iCode < 10 || iCode - 10 >= Generations.Length)
			{
				RefMain.SetStatusText("Unknown_type", "Error", SEVERITY.Error);
				return null;
			}
			PageEnable.DeviceGeneration gen = Generations[iCode - 10];
			ModuleID = int.Parse(sID);
			RefMain.deviceGeneration = gen;
			ssiInterface = gen == PageEnable.DeviceGeneration.FLS_C || gen == PageEnable.DeviceGeneration.D_SERIES;
			rs422Rs485Off = !ssiInterface;
			analogOutputOff = false;
			digitalOutputOff = false;
			digitalInputOff = false;
			measuringCharacteristicOff = false;
			RefMain.ssi.SetActivSSIInterface(ssiInterface);
			RefMain.ssi.SetActiv422Interface(ssiInterface);
			if (bAddressed && WaitForAnswer("s" + ModuleID.ToString() + "sv", "g" + ModuleID.ToString() + "sv+", AnswerTimeOut, true) == 1)
				bModuleCorrupt = RefMain.sMoreAnswer.EndsWith("0000");
			return TypeNames[iCode - 10] + " (" + sSerial + ")";
		}

		private string AskSerial(string sID)
		{
			if (WaitForAnswer("s" + sID + "c", "g" + sID + "?", AnswerTimeOut, true) == 1
				&& WaitForAnswer("s" + sID + "sn", "g" + sID + "sn+", AnswerTimeOut, true) == 1)
				return RefMain.sMoreAnswer;
			return null;
		}

		/// <summary>
		/// Tries the other port settings until a device answers or the dialog's stop button is
		/// clicked; gives the type text of the device found, or null.
		/// </summary>
		private string DetectBaudRate()
		{
			string sType = null;
			bStopBaudRateDetection = false;
			FrmBaudRateDetect formDetect = new FrmBaudRateDetect(RefMain);
			formDetect.Show(this);
			formDetect.AddString(RefMain.ResMsg.GetString("BaudRateDetectionStarted"));
			for (int i = 0; i < Baud.Length && sType == null && !bStopBaudRateDetection; i++)
			{
				if (i == iPortSettings)
					continue;
				formDetect.AddString(RefMain.ResMsg.GetString("BaudrateCheck") + " " + SettingsText(i));
				CloseComm();
				if (OpenComm(i))
				{
					sType = Identify();
					if (sType != null)
						SetActivePortSettings(i, false);
				}
			}
			formDetect.AddString(RefMain.ResMsg.GetString(sType != null ? "Detected" : (bStopBaudRateDetection ? "BaudRateDetectionStopped" : "BaudRateNone")));
			if (!formDetect.IsDisposed)
				formDetect.Close();
			return sType;
		}

		private void EnableButtons()
		{
			btConnect.Enabled = !bConnected;
			btDisconnect.Enabled = bConnected;
			cbPort.Enabled = !bConnected;
			cbPortSettings.Enabled = !bConnected;
			nudModuleID.Enabled = !bConnected;
		}

		public void SetDeviceTypeText(string sDeviceType)
		{
			lbDeviceTypeValue.Text = sDeviceType;
		}
		#endregion

		#region Commands and answers
		/// <summary>
		/// Sends sCmd and waits up to iTimeOut ms for its answer. Gives 1 when an answer starts
		/// with sAnswer (the rest goes to frmMain.sMoreAnswer), 2 when the device answers with an
		/// error "@E&lt;code&gt;" (GetPrevErrorCode), 0 when no such answer comes. bTrace writes the
		/// exchange to the COM trace.
		/// </summary>
		public int WaitForAnswer(string sCmd, string sAnswer, int iTimeOut, bool bTrace)
		{
			if (!bConnected)
				return 0;
			bBusy = true;
			try
			{
				MyRS232.ClearBuffer();
				MyRS232.SendString(sCmd, "\r\n");
				if (bTrace)
					RefMain.WriteMessage("> " + sCmd, true);
				DateTime end = DateTime.Now.AddMilliseconds(iTimeOut);
				do
				{
					string sLine;
					MyRS232.GetString(out sLine, "\r\n");
					if (sLine != "")
					{
						if (bTrace)
							RefMain.WriteMessage("< " + sLine, true);
						// An error answer "g<id>@E<code>" also starts with a short prefix such as "g<id>".
						int iError = sLine.IndexOf("@E");
						if (iError != -1)
						{
							int.TryParse(sLine.Substring(iError + 2), out iPrevErrorCode);
							return 2;
						}
						if (sLine.StartsWith(sAnswer))
						{
							RefMain.sMoreAnswer = sLine.Substring(sAnswer.Length);
							return 1;
						}
					}
					else
						Thread.Sleep(5);
				} while (DateTime.Now < end);
				return 0;
			}
			catch (Exception)
			{
				return 0;
			}
			finally
			{
				bBusy = false;
			}
		}

		/// <summary>True when WaitForAnswer's result means a usable answer.</summary>
		public bool CheckAnswer(int iResult)
		{
			return iResult == 1;
		}

		/// <summary>Code of the last error answer "@E&lt;code&gt;".</summary>
		public int GetPrevErrorCode()
		{
			return iPrevErrorCode;
		}

		/// <summary>
		/// Sends sCmd without waiting; its answers come through the receive timer, unless the caller
		/// reads MyRS232 itself before the window handles its messages again.
		/// WriteStatusSent: Flag for writing command info to the COM trace.
		/// </summary>
		public void WriteComm(string sCmd, bool WriteStatusSent)
		{
			if (!bConnected)
				return;
			try
			{
				MyRS232.ClearBuffer();
				MyRS232.SendString(sCmd, "\r\n");
				if (WriteStatusSent)
					RefMain.WriteMessage("> " + sCmd, true);
			}
			catch (Exception exc)
			{
				RefMain.SetStatusText("WriteComm: " + exc.Message, "Error", SEVERITY.Error);
			}
		}

		/// <summary>
		/// Takes the answers to WriteComm, unless WaitForAnswer or the firmware download use the port.
		/// </summary>
		private void tmrReceive_Tick(object sender, EventArgs e)
		{
			if (!bConnected || bBusy || RefMain.deviceGeneration == PageEnable.DeviceGeneration.FW_DL)
				return;
			try
			{
				string sLine;
				MyRS232.GetString(out sLine, "\r\n");
				while (sLine != "")
				{
					RefMain.WriteMessage("< " + sLine, true);
					Receive(sLine);
					MyRS232.GetString(out sLine, "\r\n");
				}
			}
			catch (Exception exc)
			{
				// The port is gone (an unplugged adapter): end the connection once, as Disconnect does.
				btDisconnect_Click(this, EventArgs.Empty);
				RefMain.SetStatusText("Connection: " + exc.Message, "Error", SEVERITY.Error);
			}
		}

		/// <summary>
		/// Hands an answer to the page that asked: distances ("g", "sd", also the answer to the
		/// Nordenia RQ), tracking ("h", "td"), buffered values ("q", "uq") and the temperature
		/// ("t", 1/10 degree C).
		/// </summary>
		private void Receive(string sLine)
		{
			Match m = AsyncAnswer.Match(sLine);
			float fValue;
			if (!m.Success || !float.TryParse(m.Groups[4].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
				return;
			switch (m.Groups[3].Value)
			{
				case "g":
				case "sd":
					if (bNordeniaRQ)
					{
						bNordeniaRQ = false;
						RefMain.nordeniaMode.measUnitNordenia.SetDist(fValue, true);
					}
					else if (bUserDist)
					{
						RefMain.UserSingleMeas.measUnitControl_Single.SetDist(fValue, true);
						RefMain.outputProtocol.SetDist(m.Groups[4].Value.TrimStart('+'));
						RefMain.outputProtocolDSeries.SetDist(m.Groups[4].Value.TrimStart('+'));
					}
					else
						RefMain.singleMeas.measUnitControl_Single.SetDist(fValue, true);
					break;
				case "h":
				case "td":
					(bUserTracking ? RefMain.UserTracking : RefMain.tracking).measUnitControl_Tracking.SetDist(fValue, true);
					break;
				case "q":
					BufferingControl[] candidates = m.Groups[2].Value == "u"
						? new BufferingControl[] { RefMain.UserTrackingBuffering.trackingbufferingControl, RefMain.UserAutoStartConfigBufferingControl }
						: new BufferingControl[] { RefMain.trackingBuffering.trackingbufferingControl, RefMain.AutoStartConfigBufferingControl };
					foreach (BufferingControl control in candidates)
					{
						if (control.GetStatus())
						{
							control.GetMeasUnitControl().SetDist(fValue, true);
							control.SetNewMessage(RefMain.ResMsg.GetString("Tracking_Yes"));
							break;
						}
					}
					break;
				case "t":
					RefMain.iGCTemp = (int)fValue;
					RefMain.formGeneralCmds.Actualize();
					break;
			}
		}
		#endregion

		#region Events
		private void btConnect_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			CheckConnection();
			Cursor = Cursors.Default;
		}

		private void btDisconnect_Click(object sender, EventArgs e)
		{
			Disconnect();
			RefMain.deviceGeneration = PageEnable.DeviceGeneration.NONE;
			RefMain.SetDeviceTypeText(false, "");
		}

		private void cbPort_SelectedIndexChanged(object sender, EventArgs e)
		{
			iActivePort = cbPort.SelectedIndex + 1;
		}

		private void cbPortSettings_SelectedIndexChanged(object sender, EventArgs e)
		{
			iPortSettings = cbPortSettings.SelectedIndex;
		}

		private void nudModuleID_ValueChanged(object sender, EventArgs e)
		{
			m_iModuleID = (int)nudModuleID.Value;
		}
		#endregion

		/// <summary>
		/// Closes the port. ModuleID and the port values stay readable for the configuration file.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				CloseComm();
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Connection));
			this.gbInterface = new System.Windows.Forms.GroupBox();
			this.lbPort = new System.Windows.Forms.Label();
			this.cbPort = new System.Windows.Forms.ComboBox();
			this.lbPortSettings = new System.Windows.Forms.Label();
			this.cbPortSettings = new System.Windows.Forms.ComboBox();
			this.lbModuleID = new System.Windows.Forms.Label();
			this.nudModuleID = new System.Windows.Forms.NumericUpDown();
			this.btConnect = new System.Windows.Forms.Button();
			this.btDisconnect = new System.Windows.Forms.Button();
			this.gbDevice = new System.Windows.Forms.GroupBox();
			this.lbDeviceType = new System.Windows.Forms.Label();
			this.lbDeviceTypeValue = new System.Windows.Forms.Label();
			this.tmrReceive = new System.Windows.Forms.Timer(this.components);
			this.gbInterface.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudModuleID)).BeginInit();
			this.gbDevice.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbInterface
			// 
			this.gbInterface.Controls.Add(this.lbPort);
			this.gbInterface.Controls.Add(this.cbPort);
			this.gbInterface.Controls.Add(this.lbPortSettings);
			this.gbInterface.Controls.Add(this.cbPortSettings);
			this.gbInterface.Controls.Add(this.lbModuleID);
			this.gbInterface.Controls.Add(this.nudModuleID);
			this.gbInterface.Controls.Add(this.btConnect);
			this.gbInterface.Controls.Add(this.btDisconnect);
			resources.ApplyResources(this.gbInterface, "gbInterface");
			this.gbInterface.Name = "gbInterface";
			this.gbInterface.TabStop = false;
			resources.ApplyResources(this.lbPort, "lbPort");
			this.lbPort.Name = "lbPort";
			this.cbPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbPort, "cbPort");
			this.cbPort.Name = "cbPort";
			this.cbPort.SelectedIndexChanged += new System.EventHandler(this.cbPort_SelectedIndexChanged);
			resources.ApplyResources(this.lbPortSettings, "lbPortSettings");
			this.lbPortSettings.Name = "lbPortSettings";
			this.cbPortSettings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbPortSettings, "cbPortSettings");
			this.cbPortSettings.Name = "cbPortSettings";
			this.cbPortSettings.SelectedIndexChanged += new System.EventHandler(this.cbPortSettings_SelectedIndexChanged);
			resources.ApplyResources(this.lbModuleID, "lbModuleID");
			this.lbModuleID.Name = "lbModuleID";
			resources.ApplyResources(this.nudModuleID, "nudModuleID");
			this.nudModuleID.Maximum = 99;
			this.nudModuleID.Name = "nudModuleID";
			this.nudModuleID.ValueChanged += new System.EventHandler(this.nudModuleID_ValueChanged);
			resources.ApplyResources(this.btConnect, "btConnect");
			this.btConnect.Name = "btConnect";
			this.btConnect.Click += new System.EventHandler(this.btConnect_Click);
			resources.ApplyResources(this.btDisconnect, "btDisconnect");
			this.btDisconnect.Name = "btDisconnect";
			this.btDisconnect.Click += new System.EventHandler(this.btDisconnect_Click);
			// 
			// gbDevice
			// 
			this.gbDevice.Controls.Add(this.lbDeviceType);
			this.gbDevice.Controls.Add(this.lbDeviceTypeValue);
			resources.ApplyResources(this.gbDevice, "gbDevice");
			this.gbDevice.Name = "gbDevice";
			this.gbDevice.TabStop = false;
			resources.ApplyResources(this.lbDeviceType, "lbDeviceType");
			this.lbDeviceType.Name = "lbDeviceType";
			resources.ApplyResources(this.lbDeviceTypeValue, "lbDeviceTypeValue");
			this.lbDeviceTypeValue.Name = "lbDeviceTypeValue";
			// 
			// tmrReceive
			// 
			this.tmrReceive.Interval = 50;
			this.tmrReceive.Tick += new System.EventHandler(this.tmrReceive_Tick);
			// 
			// Connection
			// 
			this.Controls.Add(this.gbInterface);
			this.Controls.Add(this.gbDevice);
			resources.ApplyResources(this, "$this");
			this.Name = "Connection";
			this.gbInterface.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudModuleID)).EndInit();
			this.gbDevice.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
