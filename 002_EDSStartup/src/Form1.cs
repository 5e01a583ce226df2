/*
 * Implements a Windows Forms tool that reads, edits and writes the settings of a device reached
 * over a serial port, and stores those settings in a binary file. Each device button follows the
 * same pattern. It calls OpenComm, claims the device with "s0c", and exchanges one line at a time
 * through SetCmd (reply must match exactly) or GetCmd (reply carries numbers). Most handlers then
 * send the sample time again with "s0A" before calling CloseComm. Text-box values go to the device
 * and the file as scaled integers: distances and error level in tenths, sample time in hundredths.
 * At construction, Startup picks the window icon, title and info-page texts from the icon files
 * found beside the executable.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Globalization;


namespace EDS_Startup
{
    /// <summary>
    /// The main window. All serial exchanges run on the UI thread and wait by sleeping, so the form
    /// repaints during an exchange only where Update is called.
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {		
        internal System.Windows.Forms.ComboBox cbPort;
        internal System.Windows.Forms.Label Label15;
        private System.Windows.Forms.GroupBox groupBox1;
        internal System.Windows.Forms.TextBox tbAnalogErrorLevel;
        internal System.Windows.Forms.RadioButton rbMinLevel0;
        internal System.Windows.Forms.Label lbAnalogErrorLevel;
        internal System.Windows.Forms.RadioButton rbMinLevel4;
        internal System.Windows.Forms.Label Label24;
        internal System.Windows.Forms.Label Label28;
        internal System.Windows.Forms.TextBox tbMaxDist;
        internal System.Windows.Forms.Label Label25;
        internal System.Windows.Forms.Label Label23;
        internal System.Windows.Forms.Label Label22;
        internal System.Windows.Forms.TextBox tbMinDist;
        internal System.Windows.Forms.Button btDownloadAnalog;
        /// <summary>
        /// ResErr supplies error-code descriptions for GetErrorDescription, and ResMsg supplies
        /// status, trace and exception texts. Both are created in the constructor before Startup
        /// runs.
        /// </summary>
        private System.Resources.ResourceManager ResErr;
        private System.Resources.ResourceManager ResMsg;
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.Label lbAutoSampleTime;
        internal System.Windows.Forms.Label lbAutoSampleTimeUnit;
        internal System.Windows.Forms.TextBox tbAutoSampleTime;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem File;
        private System.Windows.Forms.GroupBox gBDeviceInfo;
        internal System.Windows.Forms.Label txtVerSWModule;
        internal System.Windows.Forms.Label Label;
        internal System.Windows.Forms.Label txtVerSWInterface;
        internal System.Windows.Forms.Label label12;
        internal System.Windows.Forms.Label txtVerSerialNumber;
        internal System.Windows.Forms.Label label17;
        internal System.Windows.Forms.Button btLoadDevice;
        private System.Windows.Forms.Button btClearErrorStack;
        private System.Windows.Forms.ListView lvErrors;
        private System.Windows.Forms.ColumnHeader Nb;
        private System.Windows.Forms.ColumnHeader Errors;
        private System.Windows.Forms.ColumnHeader Description;
        private System.Windows.Forms.Button btgetErrorStack;
        private System.Windows.Forms.MenuItem mILoadConfigFromFile;
        private System.Windows.Forms.MenuItem mISaveConfigToFile;
        private System.Windows.Forms.MenuItem mIExit;
        private System.Windows.Forms.Button btSetDefault;
        internal System.Windows.Forms.Label Label3;
        internal System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.RadioButton radioLastValue;
        private System.Windows.Forms.RadioButton radioReplaceValue;
        private System.Windows.Forms.ListView lvTrace;
        private System.Windows.Forms.ColumnHeader lvtraceHeader;
        internal System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.CheckBox cbCOMTrace;
        internal System.Windows.Forms.Button btReadInfo;
        internal System.Windows.Forms.PictureBox pbDormevo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.MenuItem menuItemInfo;
        private InfoPage infopage;
        internal System.Windows.Forms.PictureBox pbTR;
        /// <summary>
        /// Created once in the constructor, opened and closed around every device action by
        /// OpenComm and CloseComm, and disposed in Dispose.
        /// </summary>
        public Serial_IF.Serial_Class MyRS232;
        private System.Drawing.Icon _Icon;
        internal System.Windows.Forms.PictureBox pbMRC;
        private System.Windows.Forms.Label lbNumbersDescription;

        /// <summary>
        /// Chooses the branding from which icon files exist in the executable's folder, then shows
        /// the matching picture box and fills the strings later passed to InfoPage.
        /// </summary>
        private void Startup()
        {
            // Reduces the full executable path to its folder. For example, "C:\Tools\app.exe"
            // becomes "C:\Tools", and then "C:\Tools\" after the separator check.
            string ExePath = Application.ExecutablePath;
            int n = ExePath.LastIndexOf(Path.DirectorySeparatorChar);
            if( n != -1)
                ExePath = ExePath.Substring(0, n);
            // Adds a trailing separator so that the icon file names can be appended directly.
            if( ExePath.Substring(ExePath.Length-1,1) != Path.DirectorySeparatorChar.ToString())
                ExePath += Path.DirectorySeparatorChar;


            //Select program and form content depending on icon file resource in exe path
            if(System.IO.File.Exists(ExePath+"Icon.ico"))
            {
                _BrandLabel = "Dormevo";
                System.Drawing.Icon appicon = new System.Drawing.Icon(ExePath+"Icon.ico");
                this.Icon = appicon;
            }			
            else
                if(System.IO.File.Exists(ExePath+"Icn.ico"))
                {
                    _BrandLabel = " ";
                    System.Drawing.Icon appicon = new System.Drawing.Icon(ExePath+"Icn.ico");
                    this.Icon = appicon;
                }

            // This second check runs whether or not the first one matched, so either of these two
            // icons overrides the label and icon set above.
            if(System.IO.File.Exists(ExePath+"TRIcon.ico"))
            {
                _BrandLabel = "JalnoMex";
                System.Drawing.Icon appicon = new System.Drawing.Icon(ExePath+"TRIcon.ico");
                this.Icon = appicon;
            }
            else
                if(System.IO.File.Exists(ExePath+"MRLIcon.ico"))
                {
                    _BrandLabel = "LansaRix Co.";
                    System.Drawing.Icon appicon = new System.Drawing.Icon(ExePath+"MRLIcon.ico");
                    this.Icon = appicon;
                }

            // If none of the four icon files exists, _BrandLabel is still empty, and the throw
            // below aborts construction of the form.
            _Icon = this.Icon;


            //Place pictures according the type of devicee
            if(_BrandLabel.Length < 1)throw new Exception("Installation corrupt");
            // Each recognised label returns from its own block. The single-space label from
            // Icn.ico passes the length check but matches no block, so the designer title and the
            // empty info strings stay in place.
            if(_BrandLabel == "Dormevo")
            {
                pbDormevo.Visible = true;
                this.Text = "EDS Startup";
                _sWindowName = this.Text;
                _sProgramDescription = "Dormevo EDS Startup Software";
                _sCopyright = "(c) Dormevo AG, Schweiz";
                _sManufacturerLink = @"www.dormevo.example";
                _ManualsLink = @"www.dormevo.example/StartupSW";
                _SupportedProducts = "EDS-C";
                return;
            }

            if(_BrandLabel == "JalnoMex")
            {
                pbTR.Visible = true;
                this.Text = "LLB30S Startup";
                _sWindowName = this.Text;
                _sProgramDescription = "JalnoMex LLB30S Startup Software";
                _sCopyright = "(c) JalnoMex. Deutschland";
                _sManufacturerLink = @"www.tr-electronic.example";
                _ManualsLink = @"";
                _SupportedProducts = "LLB30S";
                return;
            }

            if(_BrandLabel == "LansaRix Co.")
            {
                pbMRC.Visible = true;
                this.Text = "MRL-ML Startup";
                _sWindowName = this.Text;
                _sProgramDescription = "LansaRix Co. MRL-ML Startup Software";
                _sCopyright = "(c) LansaRix Co., U.S.A.";
                _sManufacturerLink = @"www.lansarix.example";
                _ManualsLink = @"";
                _SupportedProducts = "MRL-ML";
                return;
            }
        }//Startup



        /// <summary>
        /// Set only by Startup. It stays empty until then, and an empty value after the icon checks
        /// makes Startup throw.
        /// </summary>
        public string _BrandLabel = "";
        /// <summary>
        /// These six strings are passed unchanged to InfoPage.SetProgramInfo when the info menu
        /// item is clicked.
        /// </summary>
        private string _sWindowName = "";
        private string _sProgramDescription = "";
        private string _sCopyright = "";
        private string _sManufacturerLink = @"";
        private string _ManualsLink = @"";
        private string _SupportedProducts = "";


        /// <summary>
        /// InitializeComponent must run first because Startup and the list setup touch controls it
        /// creates. Startup runs last, and its exception propagates out of the constructor.
        /// </summary>
        public Form1()
        {
            InitializeComponent();

            // Index 0 maps to port number 1 in OpenComm, which adds one to the selected index.
            cbPort.SelectedIndex = 0;

            // Adds three sub-items to each error row so that indices 1 and 2 exist when FillErrors
            // and the error-stack handler write to them.
            for(int i = 0; i <lvErrors.Items.Count; i++)
            {
                lvErrors.Items[i].SubItems.Add(" ");
                lvErrors.Items[i].SubItems.Add(" ");
                lvErrors.Items[i].SubItems.Add(" ");
            }

            //Set-up serial interface
            MyRS232 = new Serial_IF.Serial_Class(Serial_IF.Serial_Class.ConnectionTypes.RS232);
            ResErr = new ResourceManager("EDS_Startup.ErrorStrings", Assembly.GetExecutingAssembly());
            ResMsg = new ResourceManager("EDS_Startup.MessageStrings", Assembly.GetExecutingAssembly());

            Startup();
        }


        /// <summary>
        /// The serial object is disposed on every call, and the designer components only when
        /// disposing is true.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            MyRS232.Dispose();
            if( disposing && components != null)
                components.Dispose();
            base.Dispose( disposing );
        }


		
        /// <summary>
        /// Opens the port selected in cbPort (index + 1) with the fixed line settings below. Any
        /// failure is replaced by a single "port not available" exception that names the port
        /// number.
        /// </summary>
        public void OpenComm()
        {
            //try to open port
            try
            {
                //19200Baud,7 bits, even parity, 1 stopbit
                MyRS232.Open(cbPort.SelectedIndex+1, 19200, 7, Serial_IF.Serial_Class.Parity.p_even, Serial_IF.Serial_Class.Stop.s_1);
                // After opening, the line is given 100 ms, any bytes already buffered are
                // discarded so they cannot be read as a reply, and a further 100 ms pause follows.
                InsertStringToTrace((ResMsg.GetString("Open_COM_Port") + " " + (cbPort.SelectedIndex+1) +" @ 19200Baud, 7 bits, even."));
                Thread.Sleep(100);
                MyRS232.ClearBuffer();
                Thread.Sleep(100);
                statusBar.Text = ResMsg.GetString("COM_PORT_opened") + ": " + (cbPort.SelectedIndex+1)+".";
            }
            catch(Exception)
            {
                // The original exception's message is dropped, so callers see only the localized
                // port message.
                throw new Exception(
                    ResMsg.GetString("COM_PORT_NOT_AVAILABLE") + ": " + (cbPort.SelectedIndex+1)+".");
            }
        }//OpenComm





        /// <summary>
        /// Logs to the trace, closes the port, clears the buffer and waits 500 ms. Any failure is
        /// rethrown as a new exception carrying only the original message.
        /// </summary>
        public void CloseComm()
        {
            //close port
            try
            {
                InsertStringToTrace(ResMsg.GetString("COM_PORT_Close"));
                MyRS232.Close();
                //Clear buffer
                MyRS232.ClearBuffer();
                Thread.Sleep(500);
            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
        }//CloseComm


		
        /// <summary>
        /// Does nothing unless the trace checkbox is ticked. Otherwise it appends the line and
        /// trims the list to its 21 newest entries, removing from the top.
        /// </summary>
        private void InsertStringToTrace(string s)
        {
            if(cbCOMTrace.Checked)
            {
                lvTrace.Items.Insert(lvTrace.Items.Count, s);
                // Forces a repaint now, because the caller keeps the UI thread busy polling the
                // port.
                lvTrace.Update();

                //delete oldest entries...
                while(lvTrace.Items.Count > 21)
                    lvTrace.Items[0].Remove();
                // Scrolls so the newest line is visible.
                lvTrace.EnsureVisible(lvTrace.Items.Count -1);
            }
        }







        /// <summary>
        /// Sends one command line terminated by CR LF, then polls every 10 ms until a CR LF
        /// terminated reply arrives or iTimeout_ms runs out. It returns only if the reply equals
        /// sAnswer exactly, for example "s0vm+1" must be answered by "g0vm?". A timeout and a wrong
        /// reply both throw the same exception.
        /// </summary>
        public void SetCmd(string sCmd, string sAnswer, int iTimeout_ms)
        {
            // iCnt counts elapsed milliseconds in steps of 10. With a timeout of 500, up to 50
            // polls run, and iCnt reaches 500 only when no terminator was seen.
            int iCnt = 0;
            string sRet = "";

            //Clear buffer
            MyRS232.ClearBuffer();

            //send command
            MyRS232.SendString(sCmd, "\r\n");
            InsertStringToTrace(sCmd);

            //wait for response until timeout
            for(iCnt = 0; iCnt < iTimeout_ms; iCnt+=10)
            {
                // Breaking here leaves iCnt below the timeout, which the validity test after the
                // read uses to tell a reply from a timeout.
                if(MyRS232.TestTerm("\r\n"))
                    break;
                Thread.Sleep(10);
            }
            
            //Get response
            MyRS232.GetString(out sRet, "\r\n");

            //Test validity of response
            if(iCnt < iTimeout_ms)
            {
                //Firstly, check aswer
                InsertStringToTrace(sRet);
                // The reply is read even after a timeout, but it is checked and traced only when
                // the terminator arrived in time.
                if(sRet == sAnswer)
                {
                    statusBar.Text = ResMsg.GetString("CMD_SENT") +": " +sCmd;
                    return;
                }
            }
            throw new Exception(ResMsg.GetString("WRONG_ANSWER_TIMEOUT"));
        }//SetCmd

		
        /// <summary>
        /// Sends a query and parses the numbers from a reply of the form "&lt;sAnswer&gt;+n1+n2…"
        /// into iNumber, filling from index 0. A timeout, a reply without the sAnswer prefix, a
        /// non-numeric part, or more numbers than iNumber holds all end in an exception for the
        /// caller's catch.
        /// </summary>
        public void GetCmd(string sCmd, string sAnswer, ref int[] iNumber, int iTimeout_ms)
        {
            int iCnt = 0;
            string sRet = "";

            //clear buffer
            foreach(int iiCnt in iNumber)
                iNumber[iiCnt] = 0;

            //Send command
            InsertStringToTrace(sCmd);
            // Unlike SetCmd, the command is traced before the buffer is cleared and the line sent.
            MyRS232.ClearBuffer();
            MyRS232.SendString(sCmd, "\r\n");

            //wait for response until timeout
            for(iCnt = 0; iCnt < iTimeout_ms; iCnt+=10)
            {
                if(MyRS232.TestTerm("\r\n"))
                    break;
                Thread.Sleep(10);
            }

            //Get response
            MyRS232.GetString(out sRet, "\r\n");

            //Test validity of response
            if(iCnt < iTimeout_ms)
            {
                // The form "<sAnswer>?" is rewritten as "<sAnswer>+" before parsing. For example,
                // "g0ve?" becomes "g0ve+", which parses as a reply with no numbers.
                InsertStringToTrace(sRet);
                //First change answer-ID because of EDS special meaning
                if(sRet == (sAnswer + "?"))
                    sRet = sAnswer + "+";
                
                //Now check if the received sratns with the correct answer
                if(sRet.IndexOf(sAnswer) == 0)
                {
                    //eliminate Command
                    sRet = sRet.Replace(sAnswer + "+", "");
                    // A reply that carried only the prefix leaves iNumber as it was and returns
                    // without updating the status bar.
                    if(sRet == "")return;
                    // Splits into at most 16 parts. For example, "g0v+100+2500" becomes "100+2500"
                    // after the prefix is removed, and then iNumber[0]=100 and iNumber[1]=2500.
                    string[] theNumbers = sRet.Split(new Char [] {'+'}, 16);
                    int iCnt2 = 0;
                    foreach(string sNumber in theNumbers)
                    {
                        // Convert.ToInt32 throws on any non-numeric part. The array index throws
                        // once the reply holds more numbers than iNumber has slots.
                        iNumber[iCnt2++] = Convert.ToInt32(sNumber);
                    }
                    statusBar.Text = ResMsg.GetString("CMD_SENT") +": " +sCmd;
                    return;
                }
            }
            throw new Exception(ResMsg.GetString("WRONG_ANSWER_TIMEOUT"));
        }//GetCmd
		
        /// <summary>
        /// Builds and lays out every control. Texts, sizes and list contents come from the form's
        /// resources, so they follow the UI culture set in Main. cbPort receives 19 entries and
        /// lvErrors receives 15 rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.cbPort = new System.Windows.Forms.ComboBox();
            this.Label15 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.radioLastValue = new System.Windows.Forms.RadioButton();
            this.radioReplaceValue = new System.Windows.Forms.RadioButton();
            this.tbAnalogErrorLevel = new System.Windows.Forms.TextBox();
            this.lbAnalogErrorLevel = new System.Windows.Forms.Label();
            this.btLoadDevice = new System.Windows.Forms.Button();
            this.lbAutoSampleTime = new System.Windows.Forms.Label();
            this.lbAutoSampleTimeUnit = new System.Windows.Forms.Label();
            this.tbAutoSampleTime = new System.Windows.Forms.TextBox();
            this.btDownloadAnalog = new System.Windows.Forms.Button();
            this.rbMinLevel0 = new System.Windows.Forms.RadioButton();
            this.rbMinLevel4 = new System.Windows.Forms.RadioButton();
            this.Label24 = new System.Windows.Forms.Label();
            this.Label28 = new System.Windows.Forms.Label();
            this.tbMaxDist = new System.Windows.Forms.TextBox();
            this.Label25 = new System.Windows.Forms.Label();
            this.Label23 = new System.Windows.Forms.Label();
            this.Label22 = new System.Windows.Forms.Label();
            this.tbMinDist = new System.Windows.Forms.TextBox();
            this.btSetDefault = new System.Windows.Forms.Button();
            this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
            this.File = new System.Windows.Forms.MenuItem();
            this.mILoadConfigFromFile = new System.Windows.Forms.MenuItem();
            this.mISaveConfigToFile = new System.Windows.Forms.MenuItem();
            this.mIExit = new System.Windows.Forms.MenuItem();
            this.menuItemInfo = new System.Windows.Forms.MenuItem();
            this.gBDeviceInfo = new System.Windows.Forms.GroupBox();
            this.lbNumbersDescription = new System.Windows.Forms.Label();
            this.btClearErrorStack = new System.Windows.Forms.Button();
            this.lvErrors = new System.Windows.Forms.ListView();
            this.Nb = new System.Windows.Forms.ColumnHeader();
            this.Errors = new System.Windows.Forms.ColumnHeader();
            this.Description = new System.Windows.Forms.ColumnHeader();
            this.btgetErrorStack = new System.Windows.Forms.Button();
            this.txtVerSWModule = new System.Windows.Forms.Label();
            this.Label = new System.Windows.Forms.Label();
            this.txtVerSWInterface = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.txtVerSerialNumber = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.btReadInfo = new System.Windows.Forms.Button();
            this.Label3 = new System.Windows.Forms.Label();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.lvTrace = new System.Windows.Forms.ListView();
            this.lvtraceHeader = new System.Windows.Forms.ColumnHeader();
            this.btnClear = new System.Windows.Forms.Button();
            this.cbCOMTrace = new System.Windows.Forms.CheckBox();
            this.pbDormevo = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pbTR = new System.Windows.Forms.PictureBox();
            this.pbMRC = new System.Windows.Forms.PictureBox();
            this.groupBox1.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.gBDeviceInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDormevo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMRC)).BeginInit();
            this.SuspendLayout();
            // 
            // cbPort
            // 
            resources.ApplyResources(this.cbPort, "cbPort");
            this.cbPort.Items.AddRange(new object[] {
            resources.GetString("cbPort.Items"),
            resources.GetString("cbPort.Items1"),
            resources.GetString("cbPort.Items2"),
            resources.GetString("cbPort.Items3"),
            resources.GetString("cbPort.Items4"),
            resources.GetString("cbPort.Items5"),
            resources.GetString("cbPort.Items6"),
            resources.GetString("cbPort.Items7"),
            resources.GetString("cbPort.Items8"),
            resources.GetString("cbPort.Items9"),
            resources.GetString("cbPort.Items10"),
            resources.GetString("cbPort.Items11"),
            resources.GetString("cbPort.Items12"),
            resources.GetString("cbPort.Items13"),
            resources.GetString("cbPort.Items14"),
            resources.GetString("cbPort.Items15"),
            resources.GetString("cbPort.Items16"),
            resources.GetString("cbPort.Items17"),
            resources.GetString("cbPort.Items18")});
            this.cbPort.Name = "cbPort";
            // 
            // Label15
            // 
            resources.ApplyResources(this.Label15, "Label15");
            this.Label15.Name = "Label15";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBox7);
            this.groupBox1.Controls.Add(this.btLoadDevice);
            this.groupBox1.Controls.Add(this.lbAutoSampleTime);
            this.groupBox1.Controls.Add(this.lbAutoSampleTimeUnit);
            this.groupBox1.Controls.Add(this.tbAutoSampleTime);
            this.groupBox1.Controls.Add(this.btDownloadAnalog);
            this.groupBox1.Controls.Add(this.rbMinLevel0);
            this.groupBox1.Controls.Add(this.rbMinLevel4);
            this.groupBox1.Controls.Add(this.Label24);
            this.groupBox1.Controls.Add(this.Label28);
            this.groupBox1.Controls.Add(this.tbMaxDist);
            this.groupBox1.Controls.Add(this.Label25);
            this.groupBox1.Controls.Add(this.Label23);
            this.groupBox1.Controls.Add(this.Label22);
            this.groupBox1.Controls.Add(this.tbMinDist);
            this.groupBox1.Controls.Add(this.btSetDefault);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.radioLastValue);
            this.groupBox7.Controls.Add(this.radioReplaceValue);
            this.groupBox7.Controls.Add(this.tbAnalogErrorLevel);
            this.groupBox7.Controls.Add(this.lbAnalogErrorLevel);
            resources.ApplyResources(this.groupBox7, "groupBox7");
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.TabStop = false;
            // 
            // radioLastValue
            // 
            resources.ApplyResources(this.radioLastValue, "radioLastValue");
            this.radioLastValue.Name = "radioLastValue";
            this.radioLastValue.CheckedChanged += new System.EventHandler(this.radioLastValue_CheckedChanged);
            // 
            // radioReplaceValue
            // 
            this.radioReplaceValue.Checked = true;
            resources.ApplyResources(this.radioReplaceValue, "radioReplaceValue");
            this.radioReplaceValue.Name = "radioReplaceValue";
            this.radioReplaceValue.TabStop = true;
            // 
            // tbAnalogErrorLevel
            // 
            resources.ApplyResources(this.tbAnalogErrorLevel, "tbAnalogErrorLevel");
            this.tbAnalogErrorLevel.Name = "tbAnalogErrorLevel";
            // 
            // lbAnalogErrorLevel
            // 
            resources.ApplyResources(this.lbAnalogErrorLevel, "lbAnalogErrorLevel");
            this.lbAnalogErrorLevel.Name = "lbAnalogErrorLevel";
            // 
            // btLoadDevice
            // 
            resources.ApplyResources(this.btLoadDevice, "btLoadDevice");
            this.btLoadDevice.Name = "btLoadDevice";
            this.btLoadDevice.Click += new System.EventHandler(this.btLoadDevice_Click);
            // 
            // lbAutoSampleTime
            // 
            resources.ApplyResources(this.lbAutoSampleTime, "lbAutoSampleTime");
            this.lbAutoSampleTime.Name = "lbAutoSampleTime";
            // 
            // lbAutoSampleTimeUnit
            // 
            resources.ApplyResources(this.lbAutoSampleTimeUnit, "lbAutoSampleTimeUnit");
            this.lbAutoSampleTimeUnit.Name = "lbAutoSampleTimeUnit";
            // 
            // tbAutoSampleTime
            // 
            resources.ApplyResources(this.tbAutoSampleTime, "tbAutoSampleTime");
            this.tbAutoSampleTime.Name = "tbAutoSampleTime";
            // 
            // btDownloadAnalog
            // 
            resources.ApplyResources(this.btDownloadAnalog, "btDownloadAnalog");
            this.btDownloadAnalog.Name = "btDownloadAnalog";
            this.btDownloadAnalog.Click += new System.EventHandler(this.btDownloadAnalog_Click);
            // 
            // rbMinLevel0
            // 
            resources.ApplyResources(this.rbMinLevel0, "rbMinLevel0");
            this.rbMinLevel0.Name = "rbMinLevel0";
            // 
            // rbMinLevel4
            // 
            this.rbMinLevel4.Checked = true;
            resources.ApplyResources(this.rbMinLevel4, "rbMinLevel4");
            this.rbMinLevel4.Name = "rbMinLevel4";
            this.rbMinLevel4.TabStop = true;
            // 
            // Label24
            // 
            resources.ApplyResources(this.Label24, "Label24");
            this.Label24.Name = "Label24";
            // 
            // Label28
            // 
            resources.ApplyResources(this.Label28, "Label28");
            this.Label28.Name = "Label28";
            // 
            // tbMaxDist
            // 
            resources.ApplyResources(this.tbMaxDist, "tbMaxDist");
            this.tbMaxDist.Name = "tbMaxDist";
            // 
            // Label25
            // 
            resources.ApplyResources(this.Label25, "Label25");
            this.Label25.Name = "Label25";
            // 
            // Label23
            // 
            resources.ApplyResources(this.Label23, "Label23");
            this.Label23.Name = "Label23";
            // 
            // Label22
            // 
            resources.ApplyResources(this.Label22, "Label22");
            this.Label22.Name = "Label22";
            // 
            // tbMinDist
            // 
            resources.ApplyResources(this.tbMinDist, "tbMinDist");
            this.tbMinDist.Name = "tbMinDist";
            // 
            // btSetDefault
            // 
            resources.ApplyResources(this.btSetDefault, "btSetDefault");
            this.btSetDefault.Name = "btSetDefault";
            this.btSetDefault.Click += new System.EventHandler(this.btSetDefault_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.File,
            this.menuItemInfo});
            // 
            // File
            // 
            this.File.Index = 0;
            this.File.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mILoadConfigFromFile,
            this.mISaveConfigToFile,
            this.mIExit});
            resources.ApplyResources(this.File, "File");
            // 
            // mILoadConfigFromFile
            // 
            this.mILoadConfigFromFile.Index = 0;
            resources.ApplyResources(this.mILoadConfigFromFile, "mILoadConfigFromFile");
            this.mILoadConfigFromFile.Click += new System.EventHandler(this.mILoadConfigFromFile_Click);
            // 
            // mISaveConfigToFile
            // 
            this.mISaveConfigToFile.Index = 1;
            resources.ApplyResources(this.mISaveConfigToFile, "mISaveConfigToFile");
            this.mISaveConfigToFile.Click += new System.EventHandler(this.mISaveConfigToFile_Click);
            // 
            // mIExit
            // 
            this.mIExit.Index = 2;
            resources.ApplyResources(this.mIExit, "mIExit");
            this.mIExit.Click += new System.EventHandler(this.mIExit_Click);
            // 
            // menuItemInfo
            // 
            this.menuItemInfo.Index = 1;
            resources.ApplyResources(this.menuItemInfo, "menuItemInfo");
            this.menuItemInfo.Click += new System.EventHandler(this.menuItemInfo_Click);
            // 
            // gBDeviceInfo
            // 
            this.gBDeviceInfo.Controls.Add(this.lbNumbersDescription);
            this.gBDeviceInfo.Controls.Add(this.btClearErrorStack);
            this.gBDeviceInfo.Controls.Add(this.lvErrors);
            this.gBDeviceInfo.Controls.Add(this.btgetErrorStack);
            this.gBDeviceInfo.Controls.Add(this.txtVerSWModule);
            this.gBDeviceInfo.Controls.Add(this.Label);
            this.gBDeviceInfo.Controls.Add(this.txtVerSWInterface);
            this.gBDeviceInfo.Controls.Add(this.label12);
            this.gBDeviceInfo.Controls.Add(this.txtVerSerialNumber);
            this.gBDeviceInfo.Controls.Add(this.label17);
            this.gBDeviceInfo.Controls.Add(this.btReadInfo);
            resources.ApplyResources(this.gBDeviceInfo, "gBDeviceInfo");
            this.gBDeviceInfo.Name = "gBDeviceInfo";
            this.gBDeviceInfo.TabStop = false;
            // 
            // lbNumbersDescription
            // 
            resources.ApplyResources(this.lbNumbersDescription, "lbNumbersDescription");
            this.lbNumbersDescription.Name = "lbNumbersDescription";
            // 
            // btClearErrorStack
            // 
            resources.ApplyResources(this.btClearErrorStack, "btClearErrorStack");
            this.btClearErrorStack.Name = "btClearErrorStack";
            this.btClearErrorStack.Click += new System.EventHandler(this.btClearErrorStack_Click);
            // 
            // lvErrors
            // 
            this.lvErrors.AutoArrange = false;
            this.lvErrors.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Nb,
            this.Errors,
            this.Description});
            this.lvErrors.GridLines = true;
            this.lvErrors.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvErrors.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items3"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items4"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items5"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items6"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items7"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items8"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items9"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items10"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items11"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items12"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items13"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items14")))});
            resources.ApplyResources(this.lvErrors, "lvErrors");
            this.lvErrors.MultiSelect = false;
            this.lvErrors.Name = "lvErrors";
            this.lvErrors.TabStop = false;
            this.lvErrors.UseCompatibleStateImageBehavior = false;
            this.lvErrors.View = System.Windows.Forms.View.Details;
            // 
            // Nb
            // 
            resources.ApplyResources(this.Nb, "Nb");
            // 
            // Errors
            // 
            resources.ApplyResources(this.Errors, "Errors");
            // 
            // Description
            // 
            resources.ApplyResources(this.Description, "Description");
            // 
            // btgetErrorStack
            // 
            resources.ApplyResources(this.btgetErrorStack, "btgetErrorStack");
            this.btgetErrorStack.Name = "btgetErrorStack";
            this.btgetErrorStack.Click += new System.EventHandler(this.btgetErrorStack_Click);
            // 
            // txtVerSWModule
            // 
            this.txtVerSWModule.BackColor = System.Drawing.SystemColors.ControlLight;
            this.txtVerSWModule.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.txtVerSWModule, "txtVerSWModule");
            this.txtVerSWModule.Name = "txtVerSWModule";
            // 
            // Label
            // 
            resources.ApplyResources(this.Label, "Label");
            this.Label.Name = "Label";
            // 
            // txtVerSWInterface
            // 
            this.txtVerSWInterface.BackColor = System.Drawing.SystemColors.ControlLight;
            this.txtVerSWInterface.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.txtVerSWInterface, "txtVerSWInterface");
            this.txtVerSWInterface.Name = "txtVerSWInterface";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // txtVerSerialNumber
            // 
            this.txtVerSerialNumber.BackColor = System.Drawing.SystemColors.ControlLight;
            this.txtVerSerialNumber.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.txtVerSerialNumber, "txtVerSerialNumber");
            this.txtVerSerialNumber.Name = "txtVerSerialNumber";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // btReadInfo
            // 
            resources.ApplyResources(this.btReadInfo, "btReadInfo");
            this.btReadInfo.Name = "btReadInfo";
            this.btReadInfo.Click += new System.EventHandler(this.btReadInfo_Click);
            // 
            // Label3
            // 
            resources.ApplyResources(this.Label3, "Label3");
            this.Label3.Name = "Label3";
            // 
            // statusBar
            // 
            resources.ApplyResources(this.statusBar, "statusBar");
            this.statusBar.Name = "statusBar";
            this.statusBar.SizingGrip = false;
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
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // cbCOMTrace
            // 
            resources.ApplyResources(this.cbCOMTrace, "cbCOMTrace");
            this.cbCOMTrace.Name = "cbCOMTrace";
            this.cbCOMTrace.CheckedChanged += new System.EventHandler(this.cbCOMTrace_CheckedChanged);
            // 
            // pbDormevo
            // 
            resources.ApplyResources(this.pbDormevo, "pbDormevo");
            this.pbDormevo.Name = "pbDormevo";
            this.pbDormevo.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pbTR
            // 
            resources.ApplyResources(this.pbTR, "pbTR");
            this.pbTR.Name = "pbTR";
            this.pbTR.TabStop = false;
            // 
            // pbMRC
            // 
            resources.ApplyResources(this.pbMRC, "pbMRC");
            this.pbMRC.Name = "pbMRC";
            this.pbMRC.TabStop = false;
            // 
            // Form1
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pbDormevo);
            this.Controls.Add(this.cbPort);
            this.Controls.Add(this.pbTR);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbCOMTrace);
            this.Controls.Add(this.lvTrace);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.Label3);
            this.Controls.Add(this.gBDeviceInfo);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.Label15);
            this.Controls.Add(this.pbMRC);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.gBDeviceInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbDormevo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMRC)).EndInit();
            this.ResumeLayout(false);
        }
        [STAThread]
        static void Main()
        {
            // Copies the current culture into the UI culture so that both ResourceManagers and the
            // form resources load strings for the user's locale.
            string strCurrCulture = Thread.CurrentThread.CurrentCulture.ToString();
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(strCurrCulture );
            Application.Run(new Form1());  
        }


        /// <summary>
        /// Writes the edited settings to the device in a fixed order: claim with "s0c", start
        /// behaviour, error level, min/max distance, then sample time. Any conversion or device
        /// error stops the sequence at that point and is shown in a message box and the status bar.
        /// </summary>
        private void btDownloadAnalog_Click(object sender, System.EventArgs e)
        {
            try
            {
                OpenComm();

                //get semaphore
                SetCmd("s0c", "g0?", 2000);

                //set startup_behav
                if(rbMinLevel0.Checked)
                    SetCmd("s0vm+0", "g0vm?", 500);
                else
                    SetCmd("s0vm+1", "g0vm?", 500);

                // The value 999 tells the device to keep the last value. Otherwise the entered
                // level is sent in tenths.
                if(radioLastValue.Checked)
                    SetCmd("s0ve+999", "g0ve?", 500);
                else
                {
                    int iErrorLevel = Convert.ToInt32(Convert.ToDouble(tbAnalogErrorLevel.Text)*10);
                    SetCmd("s0ve+" +iErrorLevel.ToString(), "g0ve?", 500);
                }

                //set min.distance, set max.distance
                int iMin = Convert.ToInt32(Convert.ToDouble(tbMinDist.Text)*10);
                // With min "10.0" and max "250.0", the command sent is "s0v+100+2500".
                int iMax = Convert.ToInt32(Convert.ToDouble(tbMaxDist.Text)*10);
                SetCmd("s0v+" +iMin.ToString()+"+" +iMax.ToString(), "g0v?", 500);

                // The sample time is sent in hundredths. For example, "0.5" becomes 50 and is sent
                // as "s0A+50".
                int i = Convert.ToInt32(Convert.ToDouble(tbAutoSampleTime.Text)*100);
                SetCmd("s0A+" +i.ToString(), "g0A?", 500);

                CloseComm();
                statusBar.Text = ResMsg.GetString("DWL_SUCCESS");
            }

            catch(Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(exc.Message);
                CloseComm();
                statusBar.Text = ResMsg.GetString("ERROR") +": " +exc.Message;
            }
        }//btDownloadAnalog_Click

        /// <summary>
        /// Delegates to LoadFromDevice, which handles its own errors.
        /// </summary>
        private void btLoadDevice_Click(object sender, System.EventArgs e)
        {
            LoadFromDevice();
        }//btLoadDevice_Click


        /// <summary>
        /// Locks or unlocks the settings inputs while the device is read, and repaints at once so
        /// the change shows before the blocking exchange starts.
        /// </summary>
        private void EnableFields(bool bEnable)
        {
            rbMinLevel0.Enabled = bEnable;
            rbMinLevel4.Enabled = bEnable;
            radioLastValue.Enabled = bEnable;
            radioReplaceValue.Enabled = bEnable;
            // The level stays locked while the last value is kept.
            tbAnalogErrorLevel.Enabled = bEnable && !radioLastValue.Checked;
            tbMinDist.Enabled = bEnable;
            tbMaxDist.Enabled = bEnable;
            tbAutoSampleTime.Enabled = bEnable;
            this.Update();
        }//EnableFields


		
        /// <summary>
        /// Reads the device settings into the inputs, using the reverse of the scaling in
        /// btDownloadAnalog_Click. The fields are re-enabled on both the success and the error
        /// path.
        /// </summary>
        private void LoadFromDevice()
        {
            try
            {
                EnableFields(false);

                OpenComm();
			
                //get semaphore
                SetCmd("s0c", "g0?", 2000);
				
                // Each reply array has two slots. GetCmd fills from index 0, and only index 0 is
                // read here.
                int[] iStart_Behav = new int[2];
                //get Startup_Behavior
                GetCmd("s0vm", "g0vm", ref iStart_Behav, 500);
                // A start behaviour of 1 selects rbMinLevel4. Any other value selects rbMinLevel0.
                if(iStart_Behav[0] == 1)
                    rbMinLevel4.Checked = true;
                else
                    rbMinLevel0.Checked = true;

                int[] iErrorLevel = new int[2];
                //Error_Level in Case of error
                GetCmd("s0ve", "g0ve", ref iErrorLevel, 500);
                // The value 999 means keep the last value. Setting radioLastValue here also fires
                // its CheckedChanged handler, which disables the level box.
                if(iErrorLevel[0] == 999)
                {
                    radioLastValue.Checked = true;
                    tbAnalogErrorLevel.Text = "0.0";
                }
                else
                {
                    radioReplaceValue.Checked = true;
                    // Tenths back to text. For example, 25 becomes "2.5".
                    tbAnalogErrorLevel.Text = (iErrorLevel[0] /10.0).ToString();
                }
					
                int[] iMinMaxDist = new int[2];
                //get min.distance, get max.distance
                GetCmd("s0v", "g0v", ref iMinMaxDist, 500);
                // The first number is the minimum and the second the maximum, both in tenths.
                tbMinDist.Text = (iMinMaxDist[0] /10.0).ToString();
                tbMaxDist.Text = (iMinMaxDist[1] /10.0).ToString();

                int[] iAutoTime = new int[2];
                //AutoTime
                GetCmd("s0A", "g0A", ref iAutoTime, 500);
                // Hundredths back to text. For example, 50 becomes "0.5". The same raw value is
                // then sent back with "s0A".
                tbAutoSampleTime.Text = (iAutoTime[0] /100.0).ToString();
                SetCmd("s0A+" +iAutoTime[0], "g0A?", 500);
				
                CloseComm();
                statusBar.Text = ResMsg.GetString("DEV_LOAD_SUCCESS");

                // Re-enabling also restores the level box's locked state according to
                // radioLastValue.
                EnableFields(true);
            } 
            catch(Exception exc)
            {
                EnableFields(true);
                System.Windows.Forms.MessageBox.Show(ResMsg.GetString("ERROR") +": " +exc.Message);
                CloseComm();
                statusBar.Text = ResMsg.GetString("ERROR") +": " +exc.Message;
            }
        }//LoadFromDevice

        /// <summary>
        /// Claims the device, sends "s0o", reads the serial number and version into the info
        /// labels, then sends the sample time from the text box.
        /// </summary>
        private void btReadInfo_Click(object sender, System.EventArgs e)
        {
            try
            {
                OpenComm();
			

                //get semaphore
                SetCmd("s0c", "g0?", 2000);

                //open semaphore (Analog and RS232)
                SetCmd("s0o", "g0?", 2000);

                // Only the first number of the serial-number reply is shown.
                int[] iNumber = new int[2];
                //get Number
                GetCmd("s0sn", "g0sn", ref iNumber, 500);
                txtVerSerialNumber.Text = iNumber[0].ToString();

                int[] iVersion = new int[2];
                //get Version
                GetCmd("s0sv", "g0sv", ref iVersion, 500);
                // The version packs two numbers into one value. For example, 1230045 gives
                // 123/10.0 = 12.3 for the interface and 45/10.0 = 4.5 for the module.
                txtVerSWInterface.Text = (iVersion[0]/10000/10.0).ToString();
                txtVerSWModule.Text = ((iVersion[0]%10000)/10.0).ToString();

                //keep alive timer
                int iKA = Convert.ToInt32(Convert.ToDouble(tbAutoSampleTime.Text)*100);
                // Sends the sample time from the text box in hundredths, as the other handlers do
                // before closing.
                SetCmd("s0A+" +iKA.ToString(), "g0A?", 500);

                CloseComm();
                statusBar.Text = ResMsg.GetString("READ_DEVICE_INFO_SUCCESS");
            } 
            catch(Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(ResMsg.GetString("ERROR") +": " +exc.Message);
                CloseComm();
                statusBar.Text = ResMsg.GetString("ERROR") +": " +exc.Message;
            }
        }//btReadInfo_Click

        /// <summary>
        /// Reads up to 16 error codes and fills the error list. Rows are reset to "---" first, so
        /// rows beyond the codes written by GetCmd keep that text.
        /// </summary>
        private void btgetErrorStack_Click(object sender, System.EventArgs e)
        {
            try
            {
                OpenComm();

                //get semaphore
                SetCmd("s0c", "g0?", 2000);
                
                // Slots the reply does not fill keep the zero from creation, and
                // GetErrorDescription maps 0 to "---".
                int[] iError = new int[16];
                //Read Error
                GetCmd("s0re", "g0re", ref iError, 2000);

                //Show occured errors. Erase error fields first.
                FillErrors("---");
                int iErrCnt = 0;
                // The loop variable is not used. iErrCnt indexes both the array and the list rows.
                foreach(int iError2 in iError)
                {
                    // The list has 15 rows, so a 16th code is never shown.
                    if(iErrCnt >= lvErrors.Items.Count)break;

                    int i = iError[iErrCnt];
                    lvErrors.Items[iErrCnt].SubItems[0].Text = (iErrCnt+1).ToString();
                    lvErrors.Items[iErrCnt].SubItems[1].Text = i.ToString();
                    // Unknown codes get the generic "else" description.
                    lvErrors.Items[iErrCnt].SubItems[2].Text = GetErrorDescription(i);
                    iErrCnt++;
                }

                //AutoTime
                int iAutoTime = Convert.ToInt32(Convert.ToDouble(tbAutoSampleTime.Text)*100);
                SetCmd("s0A+" +iAutoTime.ToString(), "g0A?", 500);

                CloseComm();
                statusBar.Text = ResMsg.GetString("GET_ERROR_STACK_SUCCESS");
            } 
            catch(Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(exc.Message);
                CloseComm();
                statusBar.Text = ResMsg.GetString("ERROR") +": " +exc.Message;
            }
        }//btgetErrorStack_Click

		

        /// <summary>
        /// Writes s into the row text and both sub-items of every error row. The row text is the
        /// same cell as SubItems[0].
        /// </summary>
        private void FillErrors(string s)
        {
            for(int iCnt = 0; iCnt<lvErrors.Items.Count; iCnt++)
            {
                lvErrors.Items[iCnt].Text = s;
                lvErrors.Items[iCnt].SubItems[1].Text = s;
                lvErrors.Items[iCnt].SubItems[2].Text = s;
            }
        }//FillErrors

        /// <summary>
        /// Claims the device, clears its error stack with "s0ce", blanks the list and sends the
        /// sample time. If any step throws, the list is left as it was.
        /// </summary>
        private void btClearErrorStack_Click(object sender, System.EventArgs e)
        {
            try
            {
                OpenComm();
				
                //Set semaphore
                SetCmd("s0c", "g0?", 2000);

                //Clear Stack
                SetCmd("s0ce", "g0ce?", 500);

                //Clear error description in ListView
                FillErrors("---");

                //AutoTime
                int iAutoTime = Convert.ToInt32(Convert.ToDouble(tbAutoSampleTime.Text)*100);
                SetCmd("s0A+" +iAutoTime.ToString(), "g0A?", 500);

                CloseComm();
                statusBar.Text = ResMsg.GetString("CLEAR_ERROR_STACK_SUCCESS");
            } 
            catch(Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(ResMsg.GetString("ERROR") +": " +exc.Message);
                CloseComm();
                statusBar.Text = ResMsg.GetString("ERROR") +": " +exc.Message;
            }
        }//btClearErrorStack_Click

        //File ->Configuration from File...
        private void mILoadConfigFromFile_Click(object sender, System.EventArgs e)
        {
            // bRet stays false when the dialog is cancelled or reading fails. In either case the
            // status bar keeps whatever ReadConfigFile or earlier actions left there.
            string sFN = "";
            bool bRet = false;
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "config files (*.sus)|*.sus";
                ofd.FilterIndex = 0;
                ofd.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                // Starts the dialog in a "DistanceLaser" folder under the user's documents folder.
                // RestoreDirectory puts the process's current directory back afterwards.
                ofd.InitialDirectory += Path.DirectorySeparatorChar + "DistanceLaser";
                ofd.RestoreDirectory = true;
                if(ofd.ShowDialog() == DialogResult.OK)
                {
                    sFN = ofd.FileName;
                    if(sFN != "")
                        bRet = ReadConfigFile(sFN);
                }
                ofd.Dispose();
				
                if(bRet)
                    statusBar.Text = ResMsg.GetString("LOAD_FILE_CONFIG_SUCCESS");
            }
            catch(Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(ResMsg.GetString("ERROR") +": " +exc.Message);
                statusBar.Text = ResMsg.GetString("ERROR") +": " +exc.Message;
            }
        }//mILoadConfigFromFile_Click

        //File ->Config to File...
        private void mISaveConfigToFile_Click(object sender, System.EventArgs e)
        {
            try
            {
                string sFN;
                // The save dialog is set up the same way as the load dialog, with the same filter
                // and starting folder.
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "config files (*.sus)|*.sus";
                sfd.FilterIndex = 0;
                sfd.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                sfd.InitialDirectory += Path.DirectorySeparatorChar + "DistanceLaser";
                sfd.RestoreDirectory = true;
                if(sfd.ShowDialog() == DialogResult.OK)
                {
                    sFN = sfd.FileName;
                    // WriteConfigFile reports its own failures in the status bar without throwing.
                    if(sFN != "" && WriteConfigFile(sFN))
                        statusBar.Text = ResMsg.GetString("SAVE_FILE_CONFIG_SUCCESS");
                }
                sfd.Dispose();
            }
            catch(Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(ResMsg.GetString("ERROR") +": " +exc.Message);
                statusBar.Text = ResMsg.GetString("ERROR") +": " +exc.Message;
            }
        }

        //File ->Exit
        private void mIExit_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Maps a device error code to its localized text from ErrorStrings. 0 means no error, and
        /// any code not listed maps to "Error_Else". An exception from the lookup is reported in
        /// the status bar and an empty string is returned.
        /// </summary>
        private string GetErrorDescription(int iErrorCode)
        {
            try
            {
                switch(iErrorCode)
                {
                    case 200: return ResErr.GetString("Error_200");
                    case 203: return ResErr.GetString("Error_203");
                    case 210: return ResErr.GetString("Error_210");
                    case 211: return ResErr.GetString("Error_211");
                    case 212: return ResErr.GetString("Error_212");
                    case 220: return ResErr.GetString("Error_220");
                    case 234: return ResErr.GetString("Error_234");
                    case 252: return ResErr.GetString("Error_252");
                    case 253: return ResErr.GetString("Error_253");
                    case 255: return ResErr.GetString("Error_255");
                    case 256: return ResErr.GetString("Error_256");
                    case 257: return ResErr.GetString("Error_257"); 
                    case 260: return ResErr.GetString("Error_260"); 
                    case 0:   return "---";
                    default:  return ResErr.GetString("Error_Else"); 
                }
            }
            catch(Exception exc)
            {
                statusBar.Text = ResMsg.GetString("ERROR_UNKNOWN") +": " +exc.Message;
                return "";
            }
        }//GetErrorDescription



        /// <summary>
        /// Loads a settings file written by WriteConfigFile into the inputs and returns true. A bad
        /// header shows a message and returns false. Any read, format or range error, such as a
        /// port index outside cbPort, sets the read-error status and returns false.
        /// </summary>
        private bool ReadConfigFile(string FileName)
        {
            System.IO.FileStream fs = null;
            try
            {
                fs = new System.IO.FileStream(FileName, FileMode.Open, FileAccess.Read);
                // BinaryWriter.Write(string) stores a length prefix before the header text. For
                // this 21-character header that prefix is one byte, which the ReadChar below
                // consumes before the 21 characters are read.
                System.IO.BinaryReader sr = new System.IO.BinaryReader(fs);

                statusBar.Text = ResMsg.GetString("READING_FILE");

                //Get number of trailing 0-Bytes
                sr.ReadChar(); //bytes

                //Read header
                char[] ch = sr.ReadChars(21);
                string s="";
                foreach(char c in ch)
                    s+=c;

                //Test header
                if(s != "Startup_Software_File")
                {
                    System.Windows.Forms.MessageBox.Show(ResMsg.GetString("FILE_INVALID"));
                    statusBar.Text = ResMsg.GetString("FILE_INVALID");
                    fs.Close();
                    sr.Close();
                    return false;
                }

                // After the header come six Int32 values in this order: port index, start
                // behaviour, error level (999 means keep the last value), min×10, max×10 and
                // sample time×100.
                cbPort.SelectedIndex = sr.ReadInt32();

                int iTemp = sr.ReadInt32();
                if(iTemp == 0)
                    rbMinLevel0.Checked = true;
                else
                    rbMinLevel4.Checked = true;

                int iErrorLevel = sr.ReadInt32();
                if(iErrorLevel == 999)
                {
                    radioLastValue.Checked = true;
                    tbAnalogErrorLevel.Text = "0.0";
                }
                else
                {
                    radioReplaceValue.Checked = true;
                    tbAnalogErrorLevel.Text = (iErrorLevel /10.0).ToString();
                }

                tbMinDist.Text = (sr.ReadInt32()/10.0).ToString();
                tbMaxDist.Text = (sr.ReadInt32()/10.0).ToString();
                tbAutoSampleTime.Text = (sr.ReadInt32()/100.0).ToString();
				
                // Controls already updated before a failure keep their new values, because the
                // fields are written as they are read.
                fs.Close();
                sr.Close();
                return true;
            } 
            catch(Exception)
            {
                if(fs != null)
                    fs.Close();
                statusBar.Text = ResMsg.GetString("ERROR_FILE_READ");
                return false;
            }
        }//ReadConfigFile




        /// <summary>
        /// Writes the current inputs in the layout ReadConfigFile expects and returns true. Any
        /// failure, including a text box that does not parse as a number, sets the write-error
        /// status and returns false.
        /// </summary>
        private bool WriteConfigFile(string FileName)
        {
            System.IO.FileStream fs = null;
            try
            {
                string sPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

                string sFullName;

                // A name containing a separator, as the save dialog returns, is used as given, and
                // then sPath stays the documents folder. A bare name is placed in the
                // "DistanceLaser" folder, which is created if missing.
                if(FileName.IndexOf(Path.DirectorySeparatorChar) != -1)
                    sFullName = FileName;
                else
                {
                    sPath = Path.Combine(sPath, "DistanceLaser") + Path.DirectorySeparatorChar;
                    sFullName = sPath +FileName;
                }

                //create path
                if(!Directory.Exists(sPath))
                    Directory.CreateDirectory(sPath);

                //Open file
                fs = new System.IO.FileStream(sFullName, FileMode.Create);
                // FileMode.Create above replaces an existing file of the same name.
                System.IO.BinaryWriter sw = new System.IO.BinaryWriter(fs);

                //Write Header
                sw.Write("Startup_Software_File");

                int i = cbPort.SelectedIndex;
                sw.Write(i);

                int iTemp;
                if(rbMinLevel4.Checked)iTemp = 1; else iTemp = 0;
                sw.Write(iTemp);

                // Stores 999 for keep-last-value, which ReadConfigFile and the device both treat
                // as that mode.
                if(radioLastValue.Checked)
                    sw.Write(999);
                else
                {
                    int iErrorLevel = Convert.ToInt32(Convert.ToDouble(tbAnalogErrorLevel.Text)*10);
                    sw.Write(iErrorLevel);
                }

                int iMin = Convert.ToInt32(Convert.ToDouble(tbMinDist.Text)*10);
                sw.Write(iMin);

                int iMax = Convert.ToInt32(Convert.ToDouble(tbMaxDist.Text)*10);
                sw.Write(iMax);

                int iAuto = Convert.ToInt32(Convert.ToDouble(tbAutoSampleTime.Text)*100);
                sw.Write(iAuto);

                // All six integers are written using the same scaling as the device commands.
                fs.Close();
                sw.Close();
                return true;
            }
            catch(Exception)
            {
                if(fs != null)
                    fs.Close();
                statusBar.Text = ResMsg.GetString("ERROR_FILE_WRITE");
                return false;
            }
        }//WriteConfigFile

        /// <summary>
        /// Claims the device, restores factory defaults with "s0d", stores them with "s0s", closes
        /// the port, then reloads the inputs through LoadFromDevice, which opens the port again.
        /// </summary>
        private void btSetDefault_Click(object sender, System.EventArgs e)
        {
            try
            {
                OpenComm();
                //Get semaphore
                SetCmd("s0c", "g0?", 2000);
                //Set factory defaults
                SetCmd("s0d", "g0?", 500);
                //Store settings
                SetCmd("s0s", "g0s?", 500);
                CloseComm();
                // LoadFromDevice catches its own errors, so the success status below is set after
                // it returns either way.
                LoadFromDevice();
                statusBar.Text = ResMsg.GetString("DEF_SUCCESS");
            } 
            catch(Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(ResMsg.GetString("ERROR") +": " +exc.Message);
                CloseComm();
                statusBar.Text = ResMsg.GetString("ERROR") +": " +exc.Message;
            }
        }

        /// <summary>
        /// Also fires when the button is unchecked by selecting radioReplaceValue, which re-enables
        /// the level box. Checking it resets the level text to "0.0".
        /// </summary>
        private void radioLastValue_CheckedChanged(object sender, System.EventArgs e)
        {
            if(radioLastValue.Checked)
            {
                tbAnalogErrorLevel.Enabled = false;
                tbAnalogErrorLevel.Text = "0.0";
            }
            else
                tbAnalogErrorLevel.Enabled = true;
        }

        /// <summary>
        /// Turning the trace off clears its entries and hides the list and its clear button.
        /// Turning it on only shows them again.
        /// </summary>
        private void cbCOMTrace_CheckedChanged(object sender, System.EventArgs e)
        {
            if(cbCOMTrace.Checked)
            {
                lvTrace.Visible = true;
                btnClear.Visible = true;
            }
            else
            {
                lvTrace.Items.Clear();
                lvTrace.Visible = false;
                btnClear.Visible = false;
            }
        }

        private void btnClear_Click(object sender, System.EventArgs e)
        {
            lvTrace.Items.Clear();
        }

        /// <summary>
        /// A new InfoPage is built on each click, shown modally with the branding strings from
        /// Startup, and disposed when it closes. Errors only reach the status bar.
        /// </summary>
        private void menuItemInfo_Click(object sender, System.EventArgs e)
        {
            try
            {
                infopage = new InfoPage(); 

                infopage.SetProgramInfo(_sWindowName, _sProgramDescription, _sCopyright, _SupportedProducts, _sManufacturerLink, _ManualsLink);
                infopage.ShowDialog(this);
                infopage.Dispose();
            }
            catch(Exception exc)
            {
                this.statusBar.Text = exc.Message;
            }		
        }     
    }//class

}//namespace
