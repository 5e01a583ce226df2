/*
 * Guides the user through a three-step troubleshooting checklist and then asks whether the problem
 * is solved. Each checkbox change re-tests whether all three boxes are ticked, and only then is
 * the status group enabled. A "still a problem" answer shows contact links chosen by the main
 * form's brand label, while "solved" closes the form. SetMain must be called before the user
 * answers or opens the reset guide, since both read the stored main form.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Drawing;

namespace BraveNo
{
    public class frmServiceFlow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Main form, set through SetMain; it supplies the brand label, the device generation and
        /// the reset guide forms.
        /// </summary>
        frmMain RefMain;
        private string sLinkCompanyRMA = "http://www.vendor.example/UtilitySWRMA";
        private string sLinkDistributor = "http://www.vendor.example/Distr";
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox cbCOMPort;
        private System.Windows.Forms.CheckBox cbCabeling;
        private System.Windows.Forms.CheckBox cbReset;
        private System.Windows.Forms.Button btResetWindow;
        private System.Windows.Forms.GroupBox gbProblemStatus;
        private System.Windows.Forms.RadioButton rbProblemSolved;
        private System.Windows.Forms.RadioButton rbStillProblem;
        private System.Windows.Forms.LinkLabel lblkRMA;
        private System.Windows.Forms.Button btDone;
        private System.Windows.Forms.Label lbFillIn;
        private System.Windows.Forms.Label lbContactDealer;
        private System.Windows.Forms.TextBox tbServiceFlowGuide;
        private System.Windows.Forms.LinkLabel linkDistributor;
        private System.Windows.Forms.Label lbContactDealerNeutral;

	public frmServiceFlow()
	{
            InitializeComponent();
            // Each link label's first link gets the default address as its data, so the click
            // handlers open the same text the label shows.
            lblkRMA.Links[0].LinkData = sLinkCompanyRMA;
            lblkRMA.Text = sLinkCompanyRMA;
            linkDistributor.Links[0].LinkData = sLinkDistributor;
            linkDistributor.Text = sLinkDistributor;
	}

    /***********************************************
     *  utility functions
     ***********************************************/

    public void SetMain(frmMain FrmMain)
    {
        RefMain = FrmMain;
    }

    /// <summary>
    /// Fills a {0} placeholder in the checkbox text loaded from resources; once it is filled, a
    /// later call finds no placeholder and leaves the text unchanged.
    /// </summary>
    public void SetCOM(int iCOM)
    {
        this.cbCOMPort.Text = String.Format(this.cbCOMPort.Text, iCOM);
    }

    /***********************************************
     *  methods
     ***********************************************/
    private void cbCOMPort_CheckedChanged(object sender, EventArgs e)
    {
        if (AllActionsDone())
        {
            ShowStatus();
        }
    }

    private void cbCabeling_CheckedChanged(object sender, EventArgs e)
    {
        if (AllActionsDone())
        {
            ShowStatus();
        }
    }

    private void cbReset_CheckedChanged(object sender, EventArgs e)
    {
        if (AllActionsDone())
        {
            ShowStatus();
        }
    }

    /// <summary>
    /// All three checkbox handlers call this, so the order in which the boxes are ticked does not
    /// matter.
    /// </summary>
    private bool AllActionsDone()
    {
        return (cbCabeling.Checked && cbCOMPort.Checked && cbReset.Checked);
    }

    /// <summary>
    /// Nothing disables these controls again, so unchecking a box afterwards leaves the status
    /// group enabled.
    /// </summary>
    private void ShowStatus()
    {
        gbProblemStatus.Enabled = true;
        rbStillProblem.Enabled = true;
        rbProblemSolved.Enabled = true;
    }

    /// <summary>
    /// Runs on every checked change of the radio button, and reads RefMain, so SetMain must already
    /// have been called.
    /// </summary>
    private void rbStillProblem_CheckedChanged(object sender, EventArgs e)
    {
        if (RefMain.BrandLabel == "Dormevo")
        {
            lbFillIn.Show();
            lblkRMA.Show();
            lbContactDealer.Show();
            linkDistributor.Show();
        }
        else if (RefMain.BrandLabel == "Nordenia")
        {
            lbContactDealerNeutral.Show();
            // Reuses the RMA link label with a different address, so its data and text are both
            // replaced to stay in step.
            lblkRMA.Links[0].LinkData = "http://www.partner-one.example/contact/product.php";
            lblkRMA.Text = "http://www.partner-one.example/contact/product.php";
            lblkRMA.Show();
        }
        else if (RefMain.BrandLabel == "Tailspin")
        {
            lbContactDealerNeutral.Text = "Please contact Brightgauge support:";
            lbContactDealerNeutral.Show();
            lblkRMA.Links[0].LinkData = "http://www.partner-two.example/sales-support/";
            lblkRMA.Text = "http://www.partner-two.example/sales-support/";
            lblkRMA.Show();
        }
        // Hiding both radio buttons locks in the answer; for a brand label matching no branch,
        // only the Done button appears.
        btDone.Show();
        rbProblemSolved.Hide();
        rbStillProblem.Hide();
    }

    /// <summary>
    /// Fires whenever the radio button's checked state changes.
    /// </summary>
    private void rbProblemSolved_CheckedChanged(object sender, EventArgs e)
    {
        Close();
    }

    private void lblkRMA_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // Marks the clicked link as visited, so it is drawn in the visited link colour.
        this.lblkRMA.Links[lblkRMA.Links.IndexOf(e.Link)].Visited = true;

        // Navigate to a URL.
        String target = e.Link.LinkData as String;

        if (null != target)
        {
                if (target.StartsWith("www") || target.StartsWith(@"http://www"))
            {
                System.Diagnostics.Process.Start(target);
            }
        }
    }

    private void linkDistributor_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        this.linkDistributor.Links[linkDistributor.Links.IndexOf(e.Link)].Visited = true;

        // Navigate to a URL.
        String target = e.Link.LinkData as String;

        if (null != target)
        {
            if (target.StartsWith("www") || target.StartsWith(@"http://www"))
            {
                System.Diagnostics.Process.Start(target);
            }
        }
    }

    private void btDone_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void btResetWindow_Click(object sender, EventArgs e)
    {
        try
        {
            // Picks the reset guide that matches the device generation and shows it modally, so
            // this form waits until the guide closes.
            if (RefMain.deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
            {
                RefMain.formResetGuide_DSeries.Center();
                RefMain.formResetGuide_DSeries.ShowDialog();
            }
            else
            {
                RefMain.formResetGuide.Center();
                RefMain.formResetGuide.ShowDialog();
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Lets the main form center this dialog on the screen before showing it.
    /// </summary>
    public void Center()
    {
        CenterToScreen();
    }

    /// <summary>
    /// Disposes the designer's component container, if there is one, before the base form releases
    /// its controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: the checkbox, radio, link and button events are wired to the handlers
    /// above, and the text and placement of each control come from the form's resources.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmServiceFlow));
            this.cbCOMPort = new System.Windows.Forms.CheckBox();
            this.cbCabeling = new System.Windows.Forms.CheckBox();
            this.cbReset = new System.Windows.Forms.CheckBox();
            this.btResetWindow = new System.Windows.Forms.Button();
            this.gbProblemStatus = new System.Windows.Forms.GroupBox();
            this.lbContactDealerNeutral = new System.Windows.Forms.Label();
            this.lbFillIn = new System.Windows.Forms.Label();
            this.linkDistributor = new System.Windows.Forms.LinkLabel();
            this.lbContactDealer = new System.Windows.Forms.Label();
            this.btDone = new System.Windows.Forms.Button();
            this.lblkRMA = new System.Windows.Forms.LinkLabel();
            this.rbProblemSolved = new System.Windows.Forms.RadioButton();
            this.rbStillProblem = new System.Windows.Forms.RadioButton();
            this.tbServiceFlowGuide = new System.Windows.Forms.TextBox();
            this.gbProblemStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbCOMPort
            // 
            resources.ApplyResources(this.cbCOMPort, "cbCOMPort");
            this.cbCOMPort.Name = "cbCOMPort";
            this.cbCOMPort.UseVisualStyleBackColor = true;
            this.cbCOMPort.CheckedChanged += new System.EventHandler(this.cbCOMPort_CheckedChanged);
            // 
            // cbCabeling
            // 
            resources.ApplyResources(this.cbCabeling, "cbCabeling");
            this.cbCabeling.Name = "cbCabeling";
            this.cbCabeling.UseVisualStyleBackColor = true;
            this.cbCabeling.CheckedChanged += new System.EventHandler(this.cbCabeling_CheckedChanged);
            // 
            // cbReset
            // 
            resources.ApplyResources(this.cbReset, "cbReset");
            this.cbReset.Name = "cbReset";
            this.cbReset.UseVisualStyleBackColor = true;
            this.cbReset.CheckedChanged += new System.EventHandler(this.cbReset_CheckedChanged);
            // 
            // btResetWindow
            // 
            resources.ApplyResources(this.btResetWindow, "btResetWindow");
            this.btResetWindow.Name = "btResetWindow";
            this.btResetWindow.UseVisualStyleBackColor = true;
            this.btResetWindow.Click += new System.EventHandler(this.btResetWindow_Click);
            // 
            // gbProblemStatus
            // 
            this.gbProblemStatus.Controls.Add(this.lbContactDealerNeutral);
            this.gbProblemStatus.Controls.Add(this.lbFillIn);
            this.gbProblemStatus.Controls.Add(this.linkDistributor);
            this.gbProblemStatus.Controls.Add(this.lbContactDealer);
            this.gbProblemStatus.Controls.Add(this.btDone);
            this.gbProblemStatus.Controls.Add(this.lblkRMA);
            this.gbProblemStatus.Controls.Add(this.rbProblemSolved);
            this.gbProblemStatus.Controls.Add(this.rbStillProblem);
            resources.ApplyResources(this.gbProblemStatus, "gbProblemStatus");
            this.gbProblemStatus.Name = "gbProblemStatus";
            this.gbProblemStatus.TabStop = false;
            // 
            // lbContactDealerNeutral
            // 
            resources.ApplyResources(this.lbContactDealerNeutral, "lbContactDealerNeutral");
            this.lbContactDealerNeutral.Name = "lbContactDealerNeutral";
            // 
            // lbFillIn
            // 
            resources.ApplyResources(this.lbFillIn, "lbFillIn");
            this.lbFillIn.Name = "lbFillIn";
            // 
            // linkDistributor
            // 
            resources.ApplyResources(this.linkDistributor, "linkDistributor");
            this.linkDistributor.Name = "linkDistributor";
            this.linkDistributor.TabStop = true;
            this.linkDistributor.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkDistributor_LinkClicked);
            // 
            // lbContactDealer
            // 
            resources.ApplyResources(this.lbContactDealer, "lbContactDealer");
            this.lbContactDealer.Name = "lbContactDealer";
            // 
            // btDone
            // 
            resources.ApplyResources(this.btDone, "btDone");
            this.btDone.Name = "btDone";
            this.btDone.UseVisualStyleBackColor = true;
            this.btDone.Click += new System.EventHandler(this.btDone_Click);
            // 
            // lblkRMA
            // 
            resources.ApplyResources(this.lblkRMA, "lblkRMA");
            this.lblkRMA.Name = "lblkRMA";
            this.lblkRMA.TabStop = true;
            this.lblkRMA.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblkRMA_LinkClicked);
            // 
            // rbProblemSolved
            // 
            resources.ApplyResources(this.rbProblemSolved, "rbProblemSolved");
            this.rbProblemSolved.Name = "rbProblemSolved";
            this.rbProblemSolved.TabStop = true;
            this.rbProblemSolved.UseVisualStyleBackColor = true;
            this.rbProblemSolved.CheckedChanged += new System.EventHandler(this.rbProblemSolved_CheckedChanged);
            // 
            // rbStillProblem
            // 
            resources.ApplyResources(this.rbStillProblem, "rbStillProblem");
            this.rbStillProblem.Name = "rbStillProblem";
            this.rbStillProblem.TabStop = true;
            this.rbStillProblem.UseVisualStyleBackColor = true;
            this.rbStillProblem.CheckedChanged += new System.EventHandler(this.rbStillProblem_CheckedChanged);
            // 
            // tbServiceFlowGuide
            // 
            this.tbServiceFlowGuide.BackColor = System.Drawing.SystemColors.Control;
            this.tbServiceFlowGuide.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbServiceFlowGuide, "tbServiceFlowGuide");
            this.tbServiceFlowGuide.Name = "tbServiceFlowGuide";
            // 
            // frmServiceFlow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tbServiceFlowGuide);
            this.Controls.Add(this.btResetWindow);
            this.Controls.Add(this.cbReset);
            this.Controls.Add(this.cbCabeling);
            this.Controls.Add(this.cbCOMPort);
            this.Controls.Add(this.gbProblemStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmServiceFlow";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.gbProblemStatus.ResumeLayout(false);
            this.gbProblemStatus.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
    }
    }
}
