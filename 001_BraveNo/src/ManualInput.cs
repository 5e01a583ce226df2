using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using Serial_IF;

namespace BraveNo {
	/// <summary>
	/// Manual Input module for User Interface. Interface between communication unit and initiator.
	/// Allows to initialize the serial interface, shows history of sent initiator commands, direct input of 
	/// sent initiator command, allows to execute predefined commands by pressing special buttons.
	/// Module has direct access to serial interface to execute initiator commands.
	/// </summary>
	public class ManualInput : System.Windows.Forms.UserControl{
		/// <summary>
		/// These defaults match settings index 7 and are overwritten by SetPortSettings when the
		/// port is opened.
		/// </summary>
		private  int BaudRate=19200;
		private  const int DefActivePort=1;
		private  int DataBit=7;
		private  Serial_Class.Parity Parity=Serial_Class.Parity.Even;
		private  const int DefActivePortSettings=7;
		private  Serial_Class.Stop StopBit = Serial_Class.Stop.One;
		private const int DefModuleID = 0;

		private System.Windows.Forms.TextBox tBManCmdInput;
		private frmMain RefMain;		// reference to the Main Form
		private System.Windows.Forms.ListView ManualInputHistorylistView;
		private System.Windows.Forms.ColumnHeader MycolumnHeader;
		private System.Windows.Forms.Button btUsrCmd1;
		private System.Windows.Forms.Button btUsrCmd2;
		private System.Windows.Forms.Button btUsrCmd3;
		private System.Windows.Forms.Button btUsrCmd4;
		private System.Windows.Forms.Button btUsrCmd5;
		private System.Windows.Forms.Button btUsrCmd6;
		private System.Windows.Forms.Button btUsrCmd7;
		private System.Windows.Forms.Button btUsrCmd8;
		private System.Windows.Forms.Button btUsrCmd9;
		private System.Windows.Forms.Button btUsrCmd10;
		public UserCommandsEditor usrCmdEditor;
		private System.Windows.Forms.Button btClearCOMTrace;
		public  Serial_Class MyRS232; //serial comm class
        public int ModuleID = 0;      // unique ID to select module (future implementation)
        private System.Windows.Forms.Timer tmrReadCommPort;
		private System.Windows.Forms.ListView lvTrace;
		private System.Windows.Forms.ColumnHeader lvtraceHeader;
		internal System.Windows.Forms.Button btnClearCmdHist;
		private System.Windows.Forms.Label lbComTrace;
		private System.Windows.Forms.Label lbCommandHistory;
		private System.Windows.Forms.Label lbComSettings;
		private System.ComponentModel.IContainer components;

		public bool disconnectWrong=false;  

		public ManualInput() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			//create non-resizable .net serial class  RS232	
			MyRS232 = new Serial_Class(Serial_Class.ConnectionTypes.SerialPortFixed);
		}

		// Clean up any resources being used.
		protected override void Dispose( bool disposing ) {
			// Free serial interface
			MyRS232.Dispose();
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Disconnect from serial interface
		/// </summary>
		public void Disconnect() {
			CloseComm();
		}

		/// <summary>
		/// Set the main form reference
		/// </summary>
		/// <param name="FrmMain"></param>
		public void SetMain(frmMain FrmMain) {
			// Init, InitializeComm and ShowUserCmdEditor use this reference, so it must be set
			// before calling them.
			RefMain=FrmMain;
			usrCmdEditor.SetMain(RefMain);
		}

		/// <summary>
		/// Open Manual Input Interface
		/// </summary>
		public void Open() {
			InitializeComm();
		}

		/// <summary>
		/// Initalize Manual Input
		/// </summary>
		public void Init(string sDefButtonCfg) {
			//Load default configuration manual input commands
			usrCmdEditor.Init();
			//checks provided file name for correctness and loads file
			string sUsrCmd="";
			// A given file name is looked up in the DistanceLaser folder under the user's
			// documents; a missing file is only reported, and loading is still attempted.
			if (sDefButtonCfg!="") {
				sUsrCmd=System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
				sUsrCmd+=Path.DirectorySeparatorChar + "DistanceLaser" + Path.DirectorySeparatorChar;
				sUsrCmd+=sDefButtonCfg;
				if(!System.IO.File.Exists(sUsrCmd))
					RefMain.SetStatusText("ManualInput::Init(): Given manual input command button configuration file \" "+sUsrCmd+" \" does not exist.","Error",SEVERITY.Error);
			}	
			else {
				// With no file name given, the default UsrCmds.bin in the same folder is used.
				sUsrCmd=System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
				sUsrCmd+=Path.DirectorySeparatorChar + Path.Combine("DistanceLaser", "UsrCmds.bin");
			}
			usrCmdEditor.LoadData(sUsrCmd);	
			//fill the 10 user command buttons
			FillUsrCmd();
		}

		private void SetPortSettings (int PortSettings) {
			switch(PortSettings) {
				case 0: BaudRate=1200;
						DataBit=8;
						Parity =Serial_Class.Parity.None;break;
				case 1: BaudRate=9600;
						DataBit=8;
						Parity=Serial_Class.Parity.None;break; 
				case 2: BaudRate=19200; 
						DataBit=8;
						Parity=Serial_Class.Parity.None;break; 
				case 3: BaudRate=1200; 
						DataBit=7;
						Parity =Serial_Class.Parity.Even;break; 
				case 4: BaudRate=2400;
						DataBit=7;
						Parity =Serial_Class.Parity.Even;break;
				case 5: BaudRate=4800;
						DataBit=7;
						Parity=Serial_Class.Parity.Even;break;
				case 6: BaudRate=9600;
						DataBit=7;
						Parity=Serial_Class.Parity.Even;break;
				case 7: BaudRate=19200;
						DataBit=7;
						Parity=Serial_Class.Parity.Even;break;
				case 8: BaudRate=38400;
						DataBit=8;
						Parity=Serial_Class.Parity.None;break;
				case 9: BaudRate=38400;
						DataBit=7;
						Parity=Serial_Class.Parity.Even;break;
				case 10: BaudRate=115200;
						DataBit=8;
						Parity=Serial_Class.Parity.None;break;
				case 11: BaudRate=115200;
						DataBit=7;
						Parity=Serial_Class.Parity.Even;break;
				}
		}

		/// <summary>
		/// Initalizes Manual Input Serial Interface
		/// </summary>
		public bool InitializeComm() {
			// The port is closed first so that calling this again reopens with the current
			// settings.
			try {
				//Open RS232 Interface
				CloseComm();

				// The settings index picks baud rate, data bits and parity through
				// SetPortSettings; an index outside 0 to 11 keeps the previous values.
				int PortSettings = RefMain.connection.GetActivePortSettings();
				SetPortSettings(PortSettings);				

				int ActivePort = RefMain.connection.GetActivePort();

				// The value 15 stands for 1.5 stop bits so that an int can hold it; it is turned
				// back into "1.5" when formatted.
				int tStopBit= 0;
				string tParity ="";
				switch (this.Parity){
					case Serial_Class.Parity.None: tParity = RefMain.ResMsg.GetString("Parity_none");break;
					case Serial_Class.Parity.Even: tParity = RefMain.ResMsg.GetString("Parity_even");break;
					case Serial_Class.Parity.Odd: tParity = RefMain.ResMsg.GetString("Parity_odd");break;
					default: tParity = RefMain.ResMsg.GetString("Parity_none");break;
				}
			
				MyRS232.Open(ActivePort,this.BaudRate,this.DataBit,this.Parity,this.StopBit);
				// The summary resource text has "Q" replaced by the parity name, then positional
				// placeholders filled with port, baud rate, data bits and stop bits.
				string sMsg = RefMain.ResMsg.GetString("COM_Settings_Summary");
				sMsg = sMsg.Replace("Q",tParity);

				//fomatting for the messages box entry
				//choose the right Baudrate, DataBit, Stopbit and Parity
				switch (this.StopBit){
					case Serial_Class.Stop.One: tStopBit=1;break;
					case Serial_Class.Stop.OnePointFive: tStopBit=15;break;
					case Serial_Class.Stop.Two: tStopBit=2;break;
					default: tStopBit=1; break;
				}
				lbComSettings.Text =  String.Format(sMsg,ActivePort,BaudRate,DataBit,(tStopBit==15 ? "1.5" : tStopBit.ToString()));

				// Stale bytes from before the open are discarded so the first timer tick shows
				// only new traffic.
				MyRS232.ClearBuffer();	

				// start receiving timer
				tmrReadCommPort.Enabled = true;
			}
			catch (Exception) {
				// Every failure, including a missing main form reference, is reported only as
				// false.
				return false;
			}
			return true;
		}

		/// <summary>
		/// De-Initialize Manual Input Serial Interface
		/// </summary>
		public void CloseComm() {
			try {
				// The timer is stopped before closing so a tick cannot read from a port being
				// closed.
				tmrReadCommPort.Enabled = false;
				MyRS232.Close();
				// Pending messages are processed so queued UI work runs before returning; errors
				// from closing are ignored.
				Application.DoEvents();
			}
			catch (Exception){
			}
		}

		/// <summary>
		/// Adds line to verbose
		/// </summary>
		/// <param name="sLine">Line to add</param>
		private void InsertTextLine(string sLine) {
			try {	
				//adds line to history
				if (sLine.Length!=0) {	
					AddInputHistoryLine(sLine);	
				}
			}
			catch (Exception) {
			}		
		
		}

		/// <summary>
		/// Readout buffers for display.
		/// </summary>
		private void tmrReadCommPort_Tick(object sender, System.EventArgs e) {
			// Each tick drains every complete line already buffered, so a burst of replies is
			// shown in one tick rather than one line per tick.
			string sString = "";

			try {
				// readout buffer once
				MyRS232.GetString(out sString,"\r\n");
				// GetString yields an empty string when no terminated line is left, which ends the
				// loop; a partial line stays buffered for a later tick.
				while(sString.Length>0) {
					string sMessage = "";

					// separate string at <cr>
					sMessage = sString+"<\\r\\n>";
					
					InsertTextLine(sMessage);
					
					// readout buffer again
					MyRS232.GetString(out sString,"\r\n");
				}
			}
			catch(Exception) {}
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManualInput));
			this.tBManCmdInput = new System.Windows.Forms.TextBox();
			this.ManualInputHistorylistView = new System.Windows.Forms.ListView();
			this.MycolumnHeader = new System.Windows.Forms.ColumnHeader();
			this.btUsrCmd1 = new System.Windows.Forms.Button();
			this.btUsrCmd2 = new System.Windows.Forms.Button();
			this.btUsrCmd3 = new System.Windows.Forms.Button();
			this.btUsrCmd4 = new System.Windows.Forms.Button();
			this.btUsrCmd5 = new System.Windows.Forms.Button();
			this.btUsrCmd6 = new System.Windows.Forms.Button();
			this.btUsrCmd7 = new System.Windows.Forms.Button();
			this.btUsrCmd8 = new System.Windows.Forms.Button();
			this.btUsrCmd9 = new System.Windows.Forms.Button();
			this.btUsrCmd10 = new System.Windows.Forms.Button();
			this.btClearCOMTrace = new System.Windows.Forms.Button();
			this.tmrReadCommPort = new System.Windows.Forms.Timer(this.components);
			this.lvTrace = new System.Windows.Forms.ListView();
			this.lvtraceHeader = new System.Windows.Forms.ColumnHeader();
			this.btnClearCmdHist = new System.Windows.Forms.Button();
			this.lbComTrace = new System.Windows.Forms.Label();
			this.lbCommandHistory = new System.Windows.Forms.Label();
			this.lbComSettings = new System.Windows.Forms.Label();
			this.usrCmdEditor = new BraveNo.UserCommandsEditor();
			this.SuspendLayout();
			// 
			// tBManCmdInput
			// 
			resources.ApplyResources(this.tBManCmdInput, "tBManCmdInput");
			this.tBManCmdInput.Name = "tBManCmdInput";
			this.tBManCmdInput.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tBManCmdInput_KeyPress);
			// 
			// ManualInputHistorylistView
			// 
			this.ManualInputHistorylistView.BackColor = System.Drawing.SystemColors.ControlLight;
			this.ManualInputHistorylistView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.MycolumnHeader});
			resources.ApplyResources(this.ManualInputHistorylistView, "ManualInputHistorylistView");
			this.ManualInputHistorylistView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.ManualInputHistorylistView.Name = "ManualInputHistorylistView";
			this.ManualInputHistorylistView.ShowItemToolTips = true;
			this.ManualInputHistorylistView.TabStop = false;
			this.ManualInputHistorylistView.UseCompatibleStateImageBehavior = false;
			this.ManualInputHistorylistView.View = System.Windows.Forms.View.Details;
			this.ManualInputHistorylistView.DoubleClick += new System.EventHandler(this.DoubleClickOldCmd);
			// 
			// MycolumnHeader
			// 
			resources.ApplyResources(this.MycolumnHeader, "MycolumnHeader");
			// 
			// btUsrCmd1
			// 
			resources.ApplyResources(this.btUsrCmd1, "btUsrCmd1");
			this.btUsrCmd1.Name = "btUsrCmd1";
			this.btUsrCmd1.Click += new System.EventHandler(this.btUsrCmd1_Click);
			// 
			// btUsrCmd2
			// 
			resources.ApplyResources(this.btUsrCmd2, "btUsrCmd2");
			this.btUsrCmd2.Name = "btUsrCmd2";
			this.btUsrCmd2.Click += new System.EventHandler(this.btUsrCmd2_Click);
			// 
			// btUsrCmd3
			// 
			resources.ApplyResources(this.btUsrCmd3, "btUsrCmd3");
			this.btUsrCmd3.Name = "btUsrCmd3";
			this.btUsrCmd3.Click += new System.EventHandler(this.btUsrCmd3_Click);
			// 
			// btUsrCmd4
			// 
			resources.ApplyResources(this.btUsrCmd4, "btUsrCmd4");
			this.btUsrCmd4.Name = "btUsrCmd4";
			this.btUsrCmd4.Click += new System.EventHandler(this.btUsrCmd4_Click);
			// 
			// btUsrCmd5
			// 
			resources.ApplyResources(this.btUsrCmd5, "btUsrCmd5");
			this.btUsrCmd5.Name = "btUsrCmd5";
			this.btUsrCmd5.Click += new System.EventHandler(this.btUsrCmd5_Click);
			// 
			// btUsrCmd6
			// 
			resources.ApplyResources(this.btUsrCmd6, "btUsrCmd6");
			this.btUsrCmd6.Name = "btUsrCmd6";
			this.btUsrCmd6.Click += new System.EventHandler(this.btUsrCmd6_Click);
			// 
			// btUsrCmd7
			// 
			resources.ApplyResources(this.btUsrCmd7, "btUsrCmd7");
			this.btUsrCmd7.Name = "btUsrCmd7";
			this.btUsrCmd7.Click += new System.EventHandler(this.btUsrCmd7_Click);
			// 
			// btUsrCmd8
			// 
			resources.ApplyResources(this.btUsrCmd8, "btUsrCmd8");
			this.btUsrCmd8.Name = "btUsrCmd8";
			this.btUsrCmd8.Click += new System.EventHandler(this.btUsrCmd8_Click);
			// 
			// btUsrCmd9
			// 
			resources.ApplyResources(this.btUsrCmd9, "btUsrCmd9");
			this.btUsrCmd9.Name = "btUsrCmd9";
			this.btUsrCmd9.Click += new System.EventHandler(this.btUsrCmd9_Click);
			// 
			// btUsrCmd10
			// 
			resources.ApplyResources(this.btUsrCmd10, "btUsrCmd10");
			this.btUsrCmd10.Name = "btUsrCmd10";
			this.btUsrCmd10.Click += new System.EventHandler(this.btUsrCmd10_Click);
			// 
			// btClearCOMTrace
			// 
			resources.ApplyResources(this.btClearCOMTrace, "btClearCOMTrace");
			this.btClearCOMTrace.Name = "btClearCOMTrace";
			this.btClearCOMTrace.Click += new System.EventHandler(this.btClearWindow_Click);
			// 
			// tmrReadCommPort
			// 
			this.tmrReadCommPort.Tick += new System.EventHandler(this.tmrReadCommPort_Tick);
			// 
			// lvTrace
			// 
			this.lvTrace.AutoArrange = false;
			this.lvTrace.BackColor = System.Drawing.SystemColors.ControlLight;
			this.lvTrace.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvtraceHeader});
			resources.ApplyResources(this.lvTrace, "lvTrace");
			this.lvTrace.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvTrace.MultiSelect = false;
			this.lvTrace.Name = "lvTrace";
			this.lvTrace.UseCompatibleStateImageBehavior = false;
			this.lvTrace.View = System.Windows.Forms.View.Details;
			this.lvTrace.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvTrace_MouseDoubleClick);
			// 
			// lvtraceHeader
			// 
			resources.ApplyResources(this.lvtraceHeader, "lvtraceHeader");
			// 
			// btnClearCmdHist
			// 
			resources.ApplyResources(this.btnClearCmdHist, "btnClearCmdHist");
			this.btnClearCmdHist.Name = "btnClearCmdHist";
			this.btnClearCmdHist.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// lbComTrace
			// 
			resources.ApplyResources(this.lbComTrace, "lbComTrace");
			this.lbComTrace.Name = "lbComTrace";
			// 
			// lbCommandHistory
			// 
			resources.ApplyResources(this.lbCommandHistory, "lbCommandHistory");
			this.lbCommandHistory.Name = "lbCommandHistory";
			// 
			// lbComSettings
			// 
			resources.ApplyResources(this.lbComSettings, "lbComSettings");
			this.lbComSettings.Name = "lbComSettings";
			// 
			// usrCmdEditor
			// 
			this.usrCmdEditor.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.usrCmdEditor, "usrCmdEditor");
			this.usrCmdEditor.ControlBox = false;
			this.usrCmdEditor.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.usrCmdEditor.MaximizeBox = false;
			this.usrCmdEditor.MinimizeBox = false;
			this.usrCmdEditor.Name = "usrCmdEditor";
			this.usrCmdEditor.ShowInTaskbar = false;
			this.usrCmdEditor.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			// 
			// ManualInput
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.lbComSettings);
			this.Controls.Add(this.lbCommandHistory);
			this.Controls.Add(this.lvTrace);
			this.Controls.Add(this.btnClearCmdHist);
			this.Controls.Add(this.lbComTrace);
			this.Controls.Add(this.btClearCOMTrace);
			this.Controls.Add(this.btUsrCmd10);
			this.Controls.Add(this.btUsrCmd9);
			this.Controls.Add(this.btUsrCmd8);
			this.Controls.Add(this.btUsrCmd7);
			this.Controls.Add(this.btUsrCmd6);
			this.Controls.Add(this.btUsrCmd5);
			this.Controls.Add(this.btUsrCmd4);
			this.Controls.Add(this.btUsrCmd3);
			this.Controls.Add(this.btUsrCmd2);
			this.Controls.Add(this.btUsrCmd1);
			this.Controls.Add(this.ManualInputHistorylistView);
			this.Controls.Add(this.tBManCmdInput);
			resources.ApplyResources(this, "$this");
			this.Name = "ManualInput";
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tBManCmdInput_KeyPress);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.tbLayout_Manual_Input);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// This event handler captures keys pressed and executes the corresponding cmd methods.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="arg"></param>
		private void tBManCmdInput_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs arg) {
			try
			{
                // Enter sends the typed text and clears the input; Handled stops the key from
                // reaching the text box, and empty input sends nothing.
                if (arg.KeyChar == '\r' || arg.KeyChar == '\n')
                {
                    arg.Handled = true;
                    if (tBManCmdInput.Text != "")
                    {
                        ExecuteCmd(tBManCmdInput.Text);
                        tBManCmdInput.Text = "";
                    }
                }
                else {
                    arg.Handled = false;
                }
			}
			catch (Exception ex){
				// Exceptions from sending are rethrown with the handler name prefixed to the
				// message.
				throw new ApplicationException("tBManCmdInput_KeyPress: "+ex.Message);
			}
		}
		
		/// <summary>
		/// Method for writing buffer content to the serial interface
		/// </summary>
		/// <param name="Cmd">Command to write</param>
		/// <param name="WriteStatusSent">Flag for writing command info to status text window</param>
		public void WriteComm(string Cmd, bool WriteStatusSent){
			try {
                // The receive buffer is cleared before sending so that a later read sees only the
                // reply to this command.
                MyRS232.ClearBuffer();
                // Every command is sent with a CR LF terminator appended; callers pass the bare
                // command text.
                MyRS232.SendString(Cmd, "\r\n");
                Application.DoEvents();
			}
			catch (Exception){
				throw;
			}
		}

		/// <summary>
		/// Executes the command after double-clicking on one of the list items.
		/// </summary>
		/// <param name="sText"></param>
		private void ExecuteCmd(string sText) {
			// The command is traced and added to the history before it is sent, so it appears even
			// if sending throws.
			WriteMessage(sText,true);
			InsertTextLine(sText);
			WriteComm(sText,false);
		}

		/// <summary>
		/// Adds string to verbose
		/// </summary>
		/// <param name="message">Text to add</param>
		/// <param name="linefeed">if true then verbose is refreshed and scrolled to end of text, if false </param>
		public void WriteMessage(string message, bool linefeed){
	 		try{
		 
                // Only one old entry is dropped per call, while long messages may add several, so
                // the count can briefly exceed 25 before later calls trim it.
                if (lvTrace.Items.Count > 24) lvTrace.Items.RemoveAt(0);
				// Messages are split into 80-character rows; for example a 170-character message
				// becomes rows of 80, 80 and 10.
				while(message.Length>80) { 
					lvTrace.Items.Add(message.Substring(0,80));
					message = message.Substring(80,message.Length-80);
					// During splitting the trace is trimmed to at most 23 rows before the next
					// chunk is added.
					if(lvTrace.Items.Count>22) lvTrace.Items.RemoveAt(0);
				}
				lvTrace.Items.Add(message);
			}

			catch (Exception){			
			}	
		}


		/// <summary>
		/// Sorts the controls after layout is done
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tbLayout_Manual_Input(object sender, System.Windows.Forms.LayoutEventArgs e) {
			tBManCmdInput.Focus();
		}

		/// <summary>
		/// This event handler allows double-clicking on one of the entries in the Command History list.
		/// It copies the content of a clicked entry to the Command Input line.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DoubleClickOldCmd(object sender, System.EventArgs e) {
			// This throws if nothing is selected when the list is double-clicked.
			string sCmd = ManualInputHistorylistView.SelectedItems[0].Text;

			tBManCmdInput.Text = sCmd;
			tBManCmdInput.Focus();
			tBManCmdInput.Select (tBManCmdInput.Text.Length, 0);	
		}

		/// <summary>
		/// This event handler allows to select a predefined user command.
		/// It copies the content of the predefined command to the Manual Input cmd line.
		/// If the command attribute '<exe>' is set, the command is directly executed, i.e.
		/// the command string is executed until occurence of '<exe>'
		/// </summary>
		/// <param name="iCmd">Nmbr of predefined command (0-9)</param>
		private void CopyUserCmd(int iCmd) {
			string sCmd = usrCmdEditor.GetCmdString(iCmd);

			// if command attribute '<exe>' set, execute message
			int i = sCmd.IndexOf("<exe>");
			if (i!=-1) {
				sCmd = sCmd.Substring(0,i);
				this.ExecuteCmd(sCmd);
				tBManCmdInput.Focus();
			}
			else { 
				tBManCmdInput.Text = sCmd;
				tBManCmdInput.Focus();
				tBManCmdInput.Select (tBManCmdInput.Text.Length, 0);	
			}
		}

		private void btUsrCmd1_Click(object sender, System.EventArgs e) {
		 CopyUserCmd(0);
		}

		private void btUsrCmd2_Click(object sender, System.EventArgs e) {
			CopyUserCmd(1);
		}
		
		private void btUsrCmd3_Click(object sender, System.EventArgs e) {
			CopyUserCmd(2);
		}

		private void btUsrCmd4_Click(object sender, System.EventArgs e) {
			CopyUserCmd(3);
		}

		private void btUsrCmd5_Click(object sender, System.EventArgs e) {
			CopyUserCmd(4);
		}

		private void btUsrCmd6_Click(object sender, System.EventArgs e) {
			CopyUserCmd(5);
		}

		private void btUsrCmd7_Click(object sender, System.EventArgs e) {
			CopyUserCmd(6);
		}
		
		private void btUsrCmd8_Click(object sender, System.EventArgs e) {
			CopyUserCmd(7);
		}
		
		private void btUsrCmd9_Click(object sender, System.EventArgs e) {
			CopyUserCmd(8);
		}

		private void btUsrCmd10_Click(object sender, System.EventArgs e) {
			CopyUserCmd(9);
		}

		/// <summary>
		/// Fill User Command buttons with new user commands
		/// </summary>
		public void FillUsrCmd() {
			btUsrCmd1.Text = usrCmdEditor.GetCmdName(0);
			btUsrCmd2.Text = usrCmdEditor.GetCmdName(1);
			btUsrCmd3.Text = usrCmdEditor.GetCmdName(2);
			btUsrCmd4.Text = usrCmdEditor.GetCmdName(3);
			btUsrCmd5.Text = usrCmdEditor.GetCmdName(4);
			btUsrCmd6.Text = usrCmdEditor.GetCmdName(5);
			btUsrCmd7.Text = usrCmdEditor.GetCmdName(6);
			btUsrCmd8.Text = usrCmdEditor.GetCmdName(7);
			btUsrCmd9.Text = usrCmdEditor.GetCmdName(8);
			btUsrCmd10.Text = usrCmdEditor.GetCmdName(9);
		}

		/// <summary>
		/// Shows the User Commands Editor enabling the user to edit and store
		/// the user commands. To these commands the 10 user buttons can 
		/// be assigned.
		/// </summary>
		public void ShowUserCmdEditor() {
			usrCmdEditor.Text  = RefMain.ResMsg.GetString("UserCommandsEditor");//"User Command Editor";
			if (usrCmdEditor.ShowDialog()==DialogResult.OK) {
				FillUsrCmd();
			}
		}

		/// <summary>
		/// Adds a new line at the end of the Command History verbose
		/// </summary>
		/// <param name="sLine">Line to add</param>
		public void AddInputHistoryLine(string sLine) {
				ManualInputHistorylistView.Items.Add(sLine);
				// Scrolls so the newest line stays visible.
				ManualInputHistorylistView.EnsureVisible(ManualInputHistorylistView.Items.Count-1);
		}
		
		/// <summary>
		/// Appends a string to the last line of the Command History verbose
		/// </summary>
		///<param name="sLineAppend">Line to append</param>
		public void AppendLastInputHistoryLine(string sLineAppend) {
			// This throws when the history is empty, since there is no last item to append to.
			ManualInputHistorylistView.Items[ManualInputHistorylistView.Items.Count-1].Text +=sLineAppend;
		}

		/// <summary>
		/// Event handler for Clear button 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btClearWindow_Click(object sender, System.EventArgs e) {
			ManualInputHistorylistView.Items.Clear();
		}

		/// <summary>
		/// copies Text to the command input window
		/// </summary>
		/// <param name="sText"></param>
		public void SetCmdInputTxt(string sText){
			tBManCmdInput.Text = sText;
			tBManCmdInput.Focus();
			tBManCmdInput.Select (tBManCmdInput.Text.Length, 0);
		}

		/// <summary>
		/// clears the trace window
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnClear_Click(object sender, System.EventArgs e)
		{
			lvTrace.Items.Clear();
		}

		/// <summary>
		/// double click in trace window
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lvTrace_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try{
				// Only a single selected trace row is copied into the input line; other cases do
				// nothing.
				if(lvTrace.SelectedItems.Count==1){
					string sLine = lvTrace.Items[lvTrace.SelectedIndices[0]].Text;
					SetCmdInputTxt(sLine);
				}
			}
			catch (Exception){
			}
		}

		/// <summary>
		/// Saves the command history
		/// </summary>
		/// <param name="sFileName">The Filename with absolute Path</param>
		public void SaveHistory(string sFileName){
			System.IO.TextWriter twrite = new System.IO.StreamWriter(sFileName);
			// One history entry is written per line in list order; a write failure leaves the
			// writer unclosed.
			foreach (ListViewItem item in ManualInputHistorylistView.Items)
				twrite.WriteLine(item.Text);
			twrite.Close();
		}
	    
	}
}
