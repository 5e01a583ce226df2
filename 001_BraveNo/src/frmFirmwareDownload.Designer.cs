namespace BraveNo
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using System;

    /// <summary>
    /// Description of frmFirmwareDownload.
    /// </summary>
    public class frmFirmwareDownload : Form
    {
        private frmMain RefMain;
        private IContainer components;
        public FWDownload fwDownload;

        /// <summary>
        /// Initializes a new instance of the <see cref="frmFirmwareDownload"/> class.
        /// </summary>
        public frmFirmwareDownload()
        {
            // The InitializeComponent() call is required for Windows Forms designer support.
            this.InitializeComponent();
        }

        /// <summary>
        /// Sets main.
        /// </summary>
        /// <param name="FrmMain">
        /// A frm main.
        /// </param>
        public void SetMain(frmMain FrmMain)
        {
            this.RefMain = FrmMain;
            this.fwDownload.SetMain(FrmMain);
            this.fwDownload.Init();
        }

        /// <summary>
        /// Reset version.
        /// </summary>
        public void ResetVersion()
        {
            this.fwDownload.SetVersionText("-");
        }

        public void Actualize()
        {
            if (RefMain.bFWModuleHalfFreq)
                fwDownload.SetModuleHalfFreq();
            else fwDownload.ClearModuleHalfFreq();
            
            fwDownload.SetFWDLMode(RefMain.bFWDLMode);
            
            fwDownload.btDownloadIF.Enabled=RefMain.bFWbtDownloadIFEnbaled;
            fwDownload.buttonModule.Enabled=RefMain.bFWbtDownloadModuleEnbaled;
            fwDownload.btDownloadIndustrialEthernet.Visible=RefMain.bFWbtDownloadIndustrialEnabled;
        }
        
        #region Designer Events

        private void frmFirmwareDownload_Load(object sender, EventArgs e)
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

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFirmwareDownload));
            this.fwDownload = new FWDownload();
            this.SuspendLayout();
            
            resources.ApplyResources(this.fwDownload, "fwDownload");
            this.fwDownload.Name = "fwDownload";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.fwDownload);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFirmwareDownload";
            this.Load += new System.EventHandler(this.frmFirmwareDownload_Load);
            this.ResumeLayout(false);
        }
    }
}
