using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BraveNo
{
    /// <summary>
    /// About box of the main window: the brand's program title, version, copyright, the
    /// supported products and the links from frmMain.CompanyInfo. An empty link hides its line.
    /// </summary>
    public class frmAbout : Form
    {
        #region InitializeC#
        private System.Windows.Forms.PictureBox pbIcon;
        private System.Windows.Forms.Label lbAppTitle;
        private System.Windows.Forms.Label lbVersion;
        private System.Windows.Forms.Label lbCopyRight;
        private System.Windows.Forms.Label lbConfig;
        private System.Windows.Forms.Label lbProducts;
        private System.Windows.Forms.Label lbFurtherInfo;
        private System.Windows.Forms.LinkLabel linkCompany;
        private System.Windows.Forms.LinkLabel linkSW;
        private System.Windows.Forms.Button btOK;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// InitializeComponent must run first, because it creates the controls that the following
        /// lines fill.
        /// </summary>
        public frmAbout(string sAppTitle, string sAppVers, string sCopyRight, string sAboutTitle, string sLinkCompany, string sLinkSW, string sSupportedProducts, Icon icon, PageEnable.DeviceGeneration deviceGeneration)
        {
            InitializeComponent();
            this.Text = sAboutTitle;
            this.Icon = icon;
            // The picture box gets an image only when an icon is given; the form's Icon is set
            // either way.
            if (icon != null)
                pbIcon.Image = icon.ToBitmap();
            lbAppTitle.Text = sAppTitle;
            lbVersion.Text = sAppVers;
            lbCopyRight.Text = sCopyRight;
            lbProducts.Text = sSupportedProducts;
            SetLink(linkCompany, sLinkCompany);
            SetLink(linkSW, sLinkSW);
            // The heading above the links shows while at least one link is non-empty; when both
            // are empty, SetLink has hidden both links and the heading goes as well.
            lbFurtherInfo.Visible = sLinkCompany != "" || sLinkSW != "";
        }

        private static void SetLink(LinkLabel link, string sLink)
        {
            link.Text = sLink;
            link.Links.Clear();
            link.Links.Add(0, sLink.Length, sLink);
            link.Visible = sLink != "";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout));
            this.pbIcon = new System.Windows.Forms.PictureBox();
            this.lbAppTitle = new System.Windows.Forms.Label();
            this.lbVersion = new System.Windows.Forms.Label();
            this.lbCopyRight = new System.Windows.Forms.Label();
            this.lbConfig = new System.Windows.Forms.Label();
            this.lbProducts = new System.Windows.Forms.Label();
            this.lbFurtherInfo = new System.Windows.Forms.Label();
            this.linkCompany = new System.Windows.Forms.LinkLabel();
            this.linkSW = new System.Windows.Forms.LinkLabel();
            this.btOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.pbIcon, "pbIcon");
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.TabStop = false;
            resources.ApplyResources(this.lbAppTitle, "lbAppTitle");
            this.lbAppTitle.Name = "lbAppTitle";
            resources.ApplyResources(this.lbVersion, "lbVersion");
            this.lbVersion.Name = "lbVersion";
            resources.ApplyResources(this.lbCopyRight, "lbCopyRight");
            this.lbCopyRight.Name = "lbCopyRight";
            resources.ApplyResources(this.lbConfig, "lbConfig");
            this.lbConfig.Name = "lbConfig";
            resources.ApplyResources(this.lbProducts, "lbProducts");
            this.lbProducts.Name = "lbProducts";
            resources.ApplyResources(this.lbFurtherInfo, "lbFurtherInfo");
            this.lbFurtherInfo.Name = "lbFurtherInfo";
            resources.ApplyResources(this.linkCompany, "linkCompany");
            this.linkCompany.Name = "linkCompany";
            this.linkCompany.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_LinkClicked);
            resources.ApplyResources(this.linkSW, "linkSW");
            this.linkSW.Name = "linkSW";
            this.linkSW.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_LinkClicked);
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.Name = "btOK";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            this.AcceptButton = this.btOK;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.linkSW);
            this.Controls.Add(this.linkCompany);
            this.Controls.Add(this.lbFurtherInfo);
            this.Controls.Add(this.lbProducts);
            this.Controls.Add(this.lbConfig);
            this.Controls.Add(this.lbCopyRight);
            this.Controls.Add(this.lbVersion);
            this.Controls.Add(this.lbAppTitle);
            this.Controls.Add(this.pbIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region Event Handlers
        private void btOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            e.Link.Visited = true;
            // The cast gives null for a link without string data, and the check below skips it.
            String target = e.Link.LinkData as String;
            // Only targets beginning with "www" are opened with the shell's default handler.
            if ((null != target) && (target.StartsWith("www")))
                System.Diagnostics.Process.Start(target);
        }
        #endregion
    }
}
