using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace EDS_Startup
{
    public class InfoPage : Form
    {
        #region InitializeC#
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbVersion;
        private System.Windows.Forms.Label lbCopyRight;
        private System.Windows.Forms.Label lbConfig;
        private System.Windows.Forms.Label lbEDS;
        private System.Windows.Forms.Label lbFurtherInfo;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.LinkLabel linkDormevo;
        private System.Windows.Forms.LinkLabel lbLinkStartup;
        private System.Windows.Forms.Label lbStartupSW;
        private System.Windows.Forms.Label lb_Version;
        private System.ComponentModel.Container components = null;

        public InfoPage()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Default target until SetProgramInfo replaces it. Links[0] relies on the label having
            // at least one link once InitializeComponent has run.
            linkDormevo.Links[0].LinkData = ("www.sensor-maker.example");
            lbLinkStartup.Links[0].LinkData = ("www.sensor-maker.example/StartupSW");
        }
        protected override void Dispose(bool disposing)
        {
            // The link labels are window controls, so they are disposed only from Dispose(),
            // never from the finalizer.
            if (disposing)
            {
                linkDormevo.Dispose();
                lbLinkStartup.Dispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Text, position and size of each control come from the resource file under its name.
        /// SuspendLayout and ResumeLayout hold back layout until every control is added. With
        /// ControlBox off, the OK button is the only visible way to close.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoPage));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbStartupSW = new System.Windows.Forms.Label();
            this.lbVersion = new System.Windows.Forms.Label();
            this.lbCopyRight = new System.Windows.Forms.Label();
            this.lbConfig = new System.Windows.Forms.Label();
            this.lbEDS = new System.Windows.Forms.Label();
            this.lbFurtherInfo = new System.Windows.Forms.Label();
            this.btOK = new System.Windows.Forms.Button();
            this.linkDormevo = new System.Windows.Forms.LinkLabel();
            this.lbLinkStartup = new System.Windows.Forms.LinkLabel();
            this.lb_Version = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lbStartupSW
            // 
            resources.ApplyResources(this.lbStartupSW, "lbStartupSW");
            this.lbStartupSW.Name = "lbStartupSW";
            // 
            // lbVersion
            // 
            resources.ApplyResources(this.lbVersion, "lbVersion");
            this.lbVersion.Name = "lbVersion";
            // 
            // lbCopyRight
            // 
            resources.ApplyResources(this.lbCopyRight, "lbCopyRight");
            this.lbCopyRight.Name = "lbCopyRight";
            // 
            // lbConfig
            // 
            resources.ApplyResources(this.lbConfig, "lbConfig");
            this.lbConfig.Name = "lbConfig";
            // 
            // lbEDS
            // 
            resources.ApplyResources(this.lbEDS, "lbEDS");
            this.lbEDS.Name = "lbEDS";
            // 
            // lbFurtherInfo
            // 
            resources.ApplyResources(this.lbFurtherInfo, "lbFurtherInfo");
            this.lbFurtherInfo.Name = "lbFurtherInfo";
            // 
            // btOK
            // 
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.Name = "btOK";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // linkDormevo
            // 
            resources.ApplyResources(this.linkDormevo, "linkDormevo");
            this.linkDormevo.Name = "linkDormevo";
            this.linkDormevo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkDormevo_LinkClicked);
            // 
            // lbLinkStartup
            // 
            resources.ApplyResources(this.lbLinkStartup, "lbLinkStartup");
            this.lbLinkStartup.Name = "lbLinkStartup";
            this.lbLinkStartup.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lbLinkStartup_LinkClicked);
            // 
            // lb_Version
            // 
            resources.ApplyResources(this.lb_Version, "lb_Version");
            this.lb_Version.Name = "lb_Version";
            // 
            // InfoPage
            // 
            this.AcceptButton = this.btOK;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.lb_Version);
            this.Controls.Add(this.lbLinkStartup);
            this.Controls.Add(this.linkDormevo);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.lbFurtherInfo);
            this.Controls.Add(this.lbEDS);
            this.Controls.Add(this.lbConfig);
            this.Controls.Add(this.lbCopyRight);
            this.Controls.Add(this.lbVersion);
            this.Controls.Add(this.lbStartupSW);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InfoPage";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Event Handlers
        private void btOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void linkDormevo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // IndexOf finds the clicked link in the collection, so the visited colour applies to
            // that link alone.
            linkDormevo.Links[linkDormevo.Links.IndexOf(e.Link)].Visited = true;
            String target = e.Link.LinkData as String;
            if ((null != target) && (target.StartsWith("www")))
                System.Diagnostics.Process.Start(target);
        }

        private void lbLinkStartup_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Same visited marking and "www" check as the manufacturer link.
            lbLinkStartup.Links[lbLinkStartup.Links.IndexOf(e.Link)].Visited = true;
            String target = e.Link.LinkData as String;
            if ((null != target) && (target.StartsWith("www")))
                System.Diagnostics.Process.Start(target);
        }
        #endregion
        
        /// <summary>
            /// displays local info string and link  
            /// </summary>
        public void SetProgramInfo(String sWindowName, String sProgramDescription, String sCopyright, String SupportedProducts, String sManufacturerLink, String sManualsLink)
        {
            this.Text = sWindowName;

            lbStartupSW.Text = sProgramDescription;
            lbCopyRight.Text = sCopyright;
            lbEDS.Text = SupportedProducts;

            // The shown text and the target are the same value, so a link that lacks "www" is
            // still displayed but does nothing when clicked.
            linkDormevo.Links[0].LinkData = sManufacturerLink;
            linkDormevo.Text = sManufacturerLink;

            lbLinkStartup.Links[0].LinkData = sManualsLink;
            lbLinkStartup.Text = sManualsLink;
            // Only the empty string hides the manual text and link; null does not. Nothing here
            // shows them again after a later call with a non-empty link.
            if (sManualsLink == "")
            {   // hide info to manual
                lbFurtherInfo.Hide();
                lbLinkStartup.Hide();
            }
        }

    }
}
