namespace BraveNo
{
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Description of frmGeneralCmds.
    /// </summary>
    public class frmGeneralCmds : Form
    {
        private frmMain RefMain;
        private IContainer components;

        /// <summary>
        /// Sets main.
        /// </summary>
        /// <param name="FrmMain">
        /// A frm main.
        /// </param>
        public void SetMain(frmMain FrmMain)
        {
            this.RefMain = FrmMain;
            this.Actualize();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="frmGeneralCmds"/> class.
        /// </summary>
        public frmGeneralCmds()
        {
            // The InitializeComponent() call is required for Windows Forms designer support.
            this.InitializeComponent();
        }

        public void Actualize()
        {
            float fTemp = RefMain.iGCTemp * 0.1f;
            
            if(RefMain.iGCTemp == -1000)
            {
                this.tbTemp.Text = "-" ;
            }
            else
            {
                this.tbTemp.Text = fTemp.ToString();
            }
        }

        #region Buttons Events
        void BtLaserOnClick(object sender, System.EventArgs e)
        {
         
			RefMain.tabMain.Enabled = false;
            
            int iModuleID = RefMain.connection.ModuleID;
            if (this.RefMain.deviceGeneration == PageEnable.DeviceGeneration.EDS_C)
            {
                this.RefMain.connection.WriteComm("s0c", true);
            }
            else if (this.RefMain.deviceGeneration == PageEnable.DeviceGeneration.LSM_3 || this.RefMain.deviceGeneration == PageEnable.DeviceGeneration.LSM_C)
            {
                this.RefMain.connection.WriteComm("c", true);
            }
            else
            {
                this.RefMain.connection.WriteComm("s" + iModuleID.ToString() + "c", true);
            }
            
            RefMain.TimerUsers = TIMERUSERS.PointingOn;
			RefMain.timerStop.Interval = 1000;
			this.RefMain.timerStop.Enabled = true;
			RefMain.timerStop.Start();

        }
        void BtLaserOffClick(object sender, System.EventArgs e)
        {

			RefMain.tabMain.Enabled = false;
            
            int iModuleID = RefMain.connection.ModuleID;
            if (this.RefMain.deviceGeneration == PageEnable.DeviceGeneration.EDS_C)
            {
                this.RefMain.connection.WriteComm("s0c", true);
            }
            else if (this.RefMain.deviceGeneration == PageEnable.DeviceGeneration.LSM_3 || this.RefMain.deviceGeneration == PageEnable.DeviceGeneration.LSM_C)
            {
                this.RefMain.connection.WriteComm("c", true);
            }
            else
            {
                this.RefMain.connection.WriteComm("s" + iModuleID.ToString() + "c", true);
            }
            
            RefMain.TimerUsers = TIMERUSERS.PointingOff;
			RefMain.timerStop.Interval = 1000;
			this.RefMain.timerStop.Enabled = true;
			RefMain.timerStop.Start();

        }		
        void BtTempClick(object sender, System.EventArgs e)
        {
			RefMain.tabMain.Enabled = false;

            int iModuleID = RefMain.connection.ModuleID;
            if (this.RefMain.deviceGeneration == PageEnable.DeviceGeneration.EDS_C)
            {
                this.RefMain.connection.WriteComm("s0c", true);
            }
            else if (this.RefMain.deviceGeneration == PageEnable.DeviceGeneration.LSM_3 || this.RefMain.deviceGeneration == PageEnable.DeviceGeneration.LSM_C)
            {
                this.RefMain.connection.WriteComm("c", true);
            }
            else
            {
                this.RefMain.connection.WriteComm("s" + iModuleID.ToString() + "c", true);
            }

            RefMain.TimerUsers = TIMERUSERS.GetTemp;
			RefMain.timerStop.Interval = 1000;
			this.RefMain.timerStop.Enabled = true;
			RefMain.timerStop.Start();

        }   
        #endregion

        #region Designer Events

        private void frmGeneralCmds_Layout(object sender, LayoutEventArgs e)
        {
            this.CenterToParent();
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be
        /// disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
        internal System.Windows.Forms.GroupBox groupBox2;
		internal System.Windows.Forms.Button btLaserOn;
		internal System.Windows.Forms.Button btLaserOff;
        internal System.Windows.Forms.GroupBox groupBox5;
        internal System.Windows.Forms.Button btTemp;
        internal System.Windows.Forms.Label lbDegCelsius;
        private System.Windows.Forms.TextBox tbTemp;
        
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGeneralCmds));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btLaserOn = new System.Windows.Forms.Button();
            this.btLaserOff = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.tbTemp = new System.Windows.Forms.TextBox();
            this.btTemp = new System.Windows.Forms.Button();
            this.lbDegCelsius = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.btLaserOn);
            this.groupBox2.Controls.Add(this.btLaserOff);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
			
			resources.ApplyResources(this.btLaserOn,"btLaserOn");
            this.btLaserOn.Name = "btLaserOn";
            this.btLaserOn.Click += new System.EventHandler(this.BtLaserOnClick);
            
            resources.ApplyResources(this.btLaserOff, "btLaserOff");
            this.btLaserOff.Name = "btLaserOff";
            this.btLaserOff.Click += new System.EventHandler(this.BtLaserOffClick);

            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Controls.Add(this.tbTemp);
            this.groupBox5.Controls.Add(this.btTemp);
            this.groupBox5.Controls.Add(this.lbDegCelsius);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;

            resources.ApplyResources(this.tbTemp, "tbTemp");
            this.tbTemp.Name = "tbTemp";
            
            resources.ApplyResources(this.btTemp,"btTemp");
            this.btTemp.Name = "btTemp";
            this.btTemp.Click += new System.EventHandler(this.BtTempClick);

            resources.ApplyResources(this.lbDegCelsius, "lbDegCelsius");
            this.lbDegCelsius.Name = "lbDegCelsius";
            
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox5);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmGeneralCmds";
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.frmGeneralCmds_Layout);
            this.groupBox2.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
