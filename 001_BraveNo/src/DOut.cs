/*
 * A settings page for two digital outputs: an output type (NPN, PNP or push-pull) and, for each
 * output, on and off levels, a source, and a hysteresis or pulse function with a pulse width.
 * Every edit redraws that output's preview through ChangeDO1 or ChangeDO2 and turns the download
 * button gold through ChangeDownloadColor. The download handler sends the values to the device
 * through RefMain.connection in a fixed order: device check, stop read-outs, levels, advanced
 * settings, output type, save to flash. SetMain must run before any user edit or download, because
 * the handlers read RefMain. Sources 0 and 3 are sent in tenths, so their levels and widths are
 * scaled by 10 in both directions.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;


namespace BraveNo
{
	public class DOut : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Timeout passed to every WaitForAnswer call in the download sequence.
		/// </summary>
		private const Int32 AnswerTimeOut = 800;
		private System.Windows.Forms.Button btDownloadDigital;
		private System.Windows.Forms.Label lbDescriptionOutputType;
		private System.Windows.Forms.PictureBox pbImageNPN;
		/// <summary>
		/// Set only by SetMain; supplies the connection, resource strings, device generation and
		/// the shared tracking/buffering state.
		/// </summary>
		private frmMain RefMain;
        private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rbPushPull;
		private System.Windows.Forms.RadioButton rbPNP;
		private System.Windows.Forms.RadioButton rbNPN;
		/// <summary>
		/// Backing value for DoType; sent unchanged to the device in the "ot+" command on D_SERIES
		/// devices.
		/// </summary>
		int _DoType = 0;
		private System.Windows.Forms.PictureBox pbImagePushPull;
		private System.Windows.Forms.PictureBox pbImagePNP;
		internal System.Windows.Forms.TextBox tbLevelOn1;
		internal System.Windows.Forms.Label lbUnit1Out1;
		internal System.Windows.Forms.TextBox tbLevelOff1;
		internal System.Windows.Forms.Label lbUnit2Out1;
		internal System.Windows.Forms.Label Label31;
		internal System.Windows.Forms.Label Label38;
		internal System.Windows.Forms.TextBox tbLevelOn2;
		internal System.Windows.Forms.Label lbUnit1Out2;
		internal System.Windows.Forms.TextBox tbLevelOff2;
		internal System.Windows.Forms.Label lbUnit2Out2;
		internal System.Windows.Forms.Label Label40;
		internal System.Windows.Forms.Label Label39;
		private System.Windows.Forms.PictureBox DO1_Graphics;
		private System.Windows.Forms.PictureBox DO2_Graphics;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label labelDO1_L;
		private System.Windows.Forms.Label labelDO1_R;
		private System.Windows.Forms.Label labelDO2_L;
		private System.Windows.Forms.Label labelDO2_R;
		private System.Windows.Forms.PictureBox pictBoxDO1;
		private System.Windows.Forms.PictureBox pictBoxDO2;
		internal System.Windows.Forms.Label Label43;
		private System.Windows.Forms.Label MinDO1;
		private System.Windows.Forms.Label MaxDO1;
		private System.Windows.Forms.Label MinDO2;
		private System.Windows.Forms.Label MaxDO2;
		private System.Windows.Forms.Label lbSourceGraph2;
		private System.Windows.Forms.Label lbSourceGraph1;
		public System.Windows.Forms.GroupBox GroupBox10;
		private System.Windows.Forms.ComboBox cbSource1;
		private System.Windows.Forms.Label lbSource1;
		private System.Windows.Forms.RadioButton rBPuls1;
		private System.Windows.Forms.RadioButton rBHysterese1;
		private System.Windows.Forms.Label lbPulseWidth1;
		internal System.Windows.Forms.Label lbUnit3Out1;
		private System.Windows.Forms.TextBox tbWidth1;
		private System.Windows.Forms.Label lbWidthView1;
		private System.Windows.Forms.PictureBox DO_PulseLowLevel;
		private System.Windows.Forms.PictureBox DO_PulseHighLevel;
		private System.Windows.Forms.Label lbPulseWidth2;
		internal System.Windows.Forms.Label lbUnit3Out2;
		private System.Windows.Forms.TextBox tbWidth2;
		private System.Windows.Forms.Label lbWidthView2;
		private System.Windows.Forms.ComboBox cbSource2;
		private System.Windows.Forms.Label lbSource2;
		private System.Windows.Forms.RadioButton rBPuls2;
		private System.Windows.Forms.RadioButton rBHysterese2;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		internal System.Windows.Forms.Label Label37;
		private System.Windows.Forms.Label lbFunction1;
		private System.Windows.Forms.Label lbFunction2;
		/// <summary>
		/// Stays false until SetMain runs, so ChangeDownloadColor does nothing while the control is
		/// built and its initial selections fire events.
		/// </summary>
		private bool ChangeSettings = false;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// DoType = 0 checks rbNPN, which fires rbNPN_CheckedChanged_1; that handler's
		/// ChangeDownloadColor is a no-op here because ChangeSettings is still false.
		/// </summary>
		public DOut()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			DoType = 0;
		}

		/// <summary>
		/// Must be called before the control takes input: it stores the main form and enables the
		/// gold "unsaved changes" marking.
		/// </summary>
		public void SetMain(frmMain FrmMain)
		{
			RefMain = FrmMain;
			ChangeSettings = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DOut));
			this.btDownloadDigital = new System.Windows.Forms.Button();
			this.lbDescriptionOutputType = new System.Windows.Forms.Label();
			this.pbImageNPN = new System.Windows.Forms.PictureBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rbPushPull = new System.Windows.Forms.RadioButton();
			this.rbPNP = new System.Windows.Forms.RadioButton();
			this.rbNPN = new System.Windows.Forms.RadioButton();
			this.pbImagePushPull = new System.Windows.Forms.PictureBox();
			this.pbImagePNP = new System.Windows.Forms.PictureBox();
			this.tbLevelOn1 = new System.Windows.Forms.TextBox();
			this.lbUnit1Out1 = new System.Windows.Forms.Label();
			this.tbLevelOff1 = new System.Windows.Forms.TextBox();
			this.lbUnit2Out1 = new System.Windows.Forms.Label();
			this.Label31 = new System.Windows.Forms.Label();
			this.Label38 = new System.Windows.Forms.Label();
			this.tbLevelOn2 = new System.Windows.Forms.TextBox();
			this.lbUnit1Out2 = new System.Windows.Forms.Label();
			this.tbLevelOff2 = new System.Windows.Forms.TextBox();
			this.lbUnit2Out2 = new System.Windows.Forms.Label();
			this.Label40 = new System.Windows.Forms.Label();
			this.Label39 = new System.Windows.Forms.Label();
			this.DO1_Graphics = new System.Windows.Forms.PictureBox();
			this.DO2_Graphics = new System.Windows.Forms.PictureBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.labelDO1_L = new System.Windows.Forms.Label();
			this.labelDO1_R = new System.Windows.Forms.Label();
			this.labelDO2_L = new System.Windows.Forms.Label();
			this.labelDO2_R = new System.Windows.Forms.Label();
			this.pictBoxDO1 = new System.Windows.Forms.PictureBox();
			this.pictBoxDO2 = new System.Windows.Forms.PictureBox();
			this.Label43 = new System.Windows.Forms.Label();
			this.MinDO1 = new System.Windows.Forms.Label();
			this.MaxDO1 = new System.Windows.Forms.Label();
			this.MinDO2 = new System.Windows.Forms.Label();
			this.MaxDO2 = new System.Windows.Forms.Label();
			this.lbSourceGraph2 = new System.Windows.Forms.Label();
			this.lbSourceGraph1 = new System.Windows.Forms.Label();
			this.GroupBox10 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.lbFunction2 = new System.Windows.Forms.Label();
			this.rBPuls2 = new System.Windows.Forms.RadioButton();
			this.rBHysterese2 = new System.Windows.Forms.RadioButton();
			this.lbUnit3Out2 = new System.Windows.Forms.Label();
			this.tbWidth2 = new System.Windows.Forms.TextBox();
			this.lbWidthView2 = new System.Windows.Forms.Label();
			this.cbSource2 = new System.Windows.Forms.ComboBox();
			this.lbSource2 = new System.Windows.Forms.Label();
			this.lbPulseWidth2 = new System.Windows.Forms.Label();
			this.DO_PulseHighLevel = new System.Windows.Forms.PictureBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.lbFunction1 = new System.Windows.Forms.Label();
			this.lbUnit3Out1 = new System.Windows.Forms.Label();
			this.tbWidth1 = new System.Windows.Forms.TextBox();
			this.lbWidthView1 = new System.Windows.Forms.Label();
			this.lbPulseWidth1 = new System.Windows.Forms.Label();
			this.cbSource1 = new System.Windows.Forms.ComboBox();
			this.lbSource1 = new System.Windows.Forms.Label();
			this.rBHysterese1 = new System.Windows.Forms.RadioButton();
			this.rBPuls1 = new System.Windows.Forms.RadioButton();
			this.Label37 = new System.Windows.Forms.Label();
			this.DO_PulseLowLevel = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pbImageNPN)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbImagePushPull)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbImagePNP)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DO1_Graphics)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DO2_Graphics)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxDO1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxDO2)).BeginInit();
			this.GroupBox10.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.DO_PulseHighLevel)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.DO_PulseLowLevel)).BeginInit();
			this.SuspendLayout();
			// 
			// btDownloadDigital
			// 
			resources.ApplyResources(this.btDownloadDigital, "btDownloadDigital");
			this.btDownloadDigital.Name = "btDownloadDigital";
			this.btDownloadDigital.Click += new System.EventHandler(this.btDownloadDigital_Click);
			// 
			// lbDescriptionOutputType
			// 
			resources.ApplyResources(this.lbDescriptionOutputType, "lbDescriptionOutputType");
			this.lbDescriptionOutputType.Name = "lbDescriptionOutputType";
			// 
			// pbImageNPN
			// 
			this.pbImageNPN.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.pbImageNPN, "pbImageNPN");
			this.pbImageNPN.Name = "pbImageNPN";
			this.pbImageNPN.TabStop = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rbPushPull);
			this.groupBox1.Controls.Add(this.rbPNP);
			this.groupBox1.Controls.Add(this.rbNPN);
			this.groupBox1.Controls.Add(this.lbDescriptionOutputType);
			this.groupBox1.Controls.Add(this.pbImagePushPull);
			this.groupBox1.Controls.Add(this.pbImagePNP);
			this.groupBox1.Controls.Add(this.pbImageNPN);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// rbPushPull
			// 
			resources.ApplyResources(this.rbPushPull, "rbPushPull");
			this.rbPushPull.Name = "rbPushPull";
			this.rbPushPull.TabStop = true;
			this.rbPushPull.UseVisualStyleBackColor = true;
			this.rbPushPull.CheckedChanged += new System.EventHandler(this.rbPushPull_CheckedChanged);
			// 
			// rbPNP
			// 
			resources.ApplyResources(this.rbPNP, "rbPNP");
			this.rbPNP.Name = "rbPNP";
			this.rbPNP.TabStop = true;
			this.rbPNP.UseVisualStyleBackColor = true;
			this.rbPNP.CheckedChanged += new System.EventHandler(this.rbPNP_CheckedChanged);
			// 
			// rbNPN
			// 
			resources.ApplyResources(this.rbNPN, "rbNPN");
			this.rbNPN.Name = "rbNPN";
			this.rbNPN.TabStop = true;
			this.rbNPN.UseVisualStyleBackColor = true;
			this.rbNPN.CheckedChanged += new System.EventHandler(this.rbNPN_CheckedChanged_1);
			// 
			// pbImagePushPull
			// 
			this.pbImagePushPull.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.pbImagePushPull, "pbImagePushPull");
			this.pbImagePushPull.Name = "pbImagePushPull";
			this.pbImagePushPull.TabStop = false;
			// 
			// pbImagePNP
			// 
			this.pbImagePNP.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.pbImagePNP, "pbImagePNP");
			this.pbImagePNP.Name = "pbImagePNP";
			this.pbImagePNP.TabStop = false;
			// 
			// tbLevelOn1
			// 
			resources.ApplyResources(this.tbLevelOn1, "tbLevelOn1");
			this.tbLevelOn1.Name = "tbLevelOn1";
			this.tbLevelOn1.TextChanged += new System.EventHandler(this.tbLevelOn1_TextChanged);
			// 
			// lbUnit1Out1
			// 
			resources.ApplyResources(this.lbUnit1Out1, "lbUnit1Out1");
			this.lbUnit1Out1.Name = "lbUnit1Out1";
			// 
			// tbLevelOff1
			// 
			resources.ApplyResources(this.tbLevelOff1, "tbLevelOff1");
			this.tbLevelOff1.Name = "tbLevelOff1";
			this.tbLevelOff1.TextChanged += new System.EventHandler(this.tbLevelOff1_TextChanged);
			// 
			// lbUnit2Out1
			// 
			resources.ApplyResources(this.lbUnit2Out1, "lbUnit2Out1");
			this.lbUnit2Out1.Name = "lbUnit2Out1";
			// 
			// Label31
			// 
			resources.ApplyResources(this.Label31, "Label31");
			this.Label31.Name = "Label31";
			// 
			// Label38
			// 
			resources.ApplyResources(this.Label38, "Label38");
			this.Label38.Name = "Label38";
			// 
			// tbLevelOn2
			// 
			resources.ApplyResources(this.tbLevelOn2, "tbLevelOn2");
			this.tbLevelOn2.Name = "tbLevelOn2";
			this.tbLevelOn2.TextChanged += new System.EventHandler(this.tbLevelOn2_TextChanged);
			// 
			// lbUnit1Out2
			// 
			resources.ApplyResources(this.lbUnit1Out2, "lbUnit1Out2");
			this.lbUnit1Out2.Name = "lbUnit1Out2";
			// 
			// tbLevelOff2
			// 
			resources.ApplyResources(this.tbLevelOff2, "tbLevelOff2");
			this.tbLevelOff2.Name = "tbLevelOff2";
			this.tbLevelOff2.TextChanged += new System.EventHandler(this.tbLevelOff2_TextChanged);
			// 
			// lbUnit2Out2
			// 
			resources.ApplyResources(this.lbUnit2Out2, "lbUnit2Out2");
			this.lbUnit2Out2.Name = "lbUnit2Out2";
			// 
			// Label40
			// 
			resources.ApplyResources(this.Label40, "Label40");
			this.Label40.Name = "Label40";
			// 
			// Label39
			// 
			resources.ApplyResources(this.Label39, "Label39");
			this.Label39.Name = "Label39";
			// 
			// DO1_Graphics
			// 
			resources.ApplyResources(this.DO1_Graphics, "DO1_Graphics");
			this.DO1_Graphics.Name = "DO1_Graphics";
			this.DO1_Graphics.TabStop = false;
			// 
			// DO2_Graphics
			// 
			resources.ApplyResources(this.DO2_Graphics, "DO2_Graphics");
			this.DO2_Graphics.Name = "DO2_Graphics";
			this.DO2_Graphics.TabStop = false;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// labelDO1_L
			// 
			resources.ApplyResources(this.labelDO1_L, "labelDO1_L");
			this.labelDO1_L.Name = "labelDO1_L";
			// 
			// labelDO1_R
			// 
			resources.ApplyResources(this.labelDO1_R, "labelDO1_R");
			this.labelDO1_R.Name = "labelDO1_R";
			// 
			// labelDO2_L
			// 
			resources.ApplyResources(this.labelDO2_L, "labelDO2_L");
			this.labelDO2_L.Name = "labelDO2_L";
			// 
			// labelDO2_R
			// 
			resources.ApplyResources(this.labelDO2_R, "labelDO2_R");
			this.labelDO2_R.Name = "labelDO2_R";
			// 
			// pictBoxDO1
			// 
			resources.ApplyResources(this.pictBoxDO1, "pictBoxDO1");
			this.pictBoxDO1.Name = "pictBoxDO1";
			this.pictBoxDO1.TabStop = false;
			// 
			// pictBoxDO2
			// 
			resources.ApplyResources(this.pictBoxDO2, "pictBoxDO2");
			this.pictBoxDO2.Name = "pictBoxDO2";
			this.pictBoxDO2.TabStop = false;
			// 
			// Label43
			// 
			resources.ApplyResources(this.Label43, "Label43");
			this.Label43.Name = "Label43";
			// 
			// MinDO1
			// 
			this.MinDO1.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.MinDO1, "MinDO1");
			this.MinDO1.Name = "MinDO1";
			// 
			// MaxDO1
			// 
			this.MaxDO1.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.MaxDO1, "MaxDO1");
			this.MaxDO1.Name = "MaxDO1";
			// 
			// MinDO2
			// 
			this.MinDO2.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.MinDO2, "MinDO2");
			this.MinDO2.Name = "MinDO2";
			// 
			// MaxDO2
			// 
			this.MaxDO2.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.MaxDO2, "MaxDO2");
			this.MaxDO2.Name = "MaxDO2";
			// 
			// lbSourceGraph2
			// 
			resources.ApplyResources(this.lbSourceGraph2, "lbSourceGraph2");
			this.lbSourceGraph2.Name = "lbSourceGraph2";
			// 
			// lbSourceGraph1
			// 
			resources.ApplyResources(this.lbSourceGraph1, "lbSourceGraph1");
			this.lbSourceGraph1.Name = "lbSourceGraph1";
			// 
			// GroupBox10
			// 
			this.GroupBox10.Controls.Add(this.groupBox3);
			this.GroupBox10.Controls.Add(this.groupBox2);
			resources.ApplyResources(this.GroupBox10, "GroupBox10");
			this.GroupBox10.Name = "GroupBox10";
			this.GroupBox10.TabStop = false;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.lbFunction2);
			this.groupBox3.Controls.Add(this.rBPuls2);
			this.groupBox3.Controls.Add(this.rBHysterese2);
			this.groupBox3.Controls.Add(this.lbUnit3Out2);
			this.groupBox3.Controls.Add(this.tbWidth2);
			this.groupBox3.Controls.Add(this.lbWidthView2);
			this.groupBox3.Controls.Add(this.cbSource2);
			this.groupBox3.Controls.Add(this.lbSource2);
			this.groupBox3.Controls.Add(this.lbPulseWidth2);
			this.groupBox3.Controls.Add(this.lbSourceGraph2);
			this.groupBox3.Controls.Add(this.MaxDO2);
			this.groupBox3.Controls.Add(this.MinDO2);
			this.groupBox3.Controls.Add(this.Label43);
			this.groupBox3.Controls.Add(this.labelDO2_R);
			this.groupBox3.Controls.Add(this.labelDO2_L);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Controls.Add(this.label8);
			this.groupBox3.Controls.Add(this.Label39);
			this.groupBox3.Controls.Add(this.Label40);
			this.groupBox3.Controls.Add(this.lbUnit2Out2);
			this.groupBox3.Controls.Add(this.tbLevelOff2);
			this.groupBox3.Controls.Add(this.lbUnit1Out2);
			this.groupBox3.Controls.Add(this.tbLevelOn2);
			this.groupBox3.Controls.Add(this.pictBoxDO2);
			this.groupBox3.Controls.Add(this.DO2_Graphics);
			this.groupBox3.Controls.Add(this.DO_PulseHighLevel);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// lbFunction2
			// 
			resources.ApplyResources(this.lbFunction2, "lbFunction2");
			this.lbFunction2.Name = "lbFunction2";
			// 
			// rBPuls2
			// 
			resources.ApplyResources(this.rBPuls2, "rBPuls2");
			this.rBPuls2.Name = "rBPuls2";
			this.rBPuls2.UseVisualStyleBackColor = true;
			this.rBPuls2.CheckedChanged += new System.EventHandler(this.rBPuls2_CheckedChanged);
			// 
			// rBHysterese2
			// 
			this.rBHysterese2.Checked = true;
			resources.ApplyResources(this.rBHysterese2, "rBHysterese2");
			this.rBHysterese2.Name = "rBHysterese2";
			this.rBHysterese2.TabStop = true;
			this.rBHysterese2.UseVisualStyleBackColor = true;
			this.rBHysterese2.CheckedChanged += new System.EventHandler(this.rBHysterese2_CheckedChanged);
			// 
			// lbUnit3Out2
			// 
			resources.ApplyResources(this.lbUnit3Out2, "lbUnit3Out2");
			this.lbUnit3Out2.Name = "lbUnit3Out2";
			// 
			// tbWidth2
			// 
			resources.ApplyResources(this.tbWidth2, "tbWidth2");
			this.tbWidth2.Name = "tbWidth2";
			this.tbWidth2.TextChanged += new System.EventHandler(this.tbWidth2_TextChanged);
			// 
			// lbWidthView2
			// 
			resources.ApplyResources(this.lbWidthView2, "lbWidthView2");
			this.lbWidthView2.Name = "lbWidthView2";
			// 
			// cbSource2
			// 
			this.cbSource2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSource2.Items.AddRange(new object[] {
            resources.GetString("cbSource2.Items"),
            resources.GetString("cbSource2.Items1"),
            resources.GetString("cbSource2.Items2"),
            resources.GetString("cbSource2.Items3")});
			resources.ApplyResources(this.cbSource2, "cbSource2");
			this.cbSource2.Name = "cbSource2";
			this.cbSource2.SelectedIndexChanged += new System.EventHandler(this.cbSource2_SelectedIndexChanged);
			// 
			// lbSource2
			// 
			resources.ApplyResources(this.lbSource2, "lbSource2");
			this.lbSource2.Name = "lbSource2";
			// 
			// lbPulseWidth2
			// 
			this.lbPulseWidth2.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.lbPulseWidth2, "lbPulseWidth2");
			this.lbPulseWidth2.Name = "lbPulseWidth2";
			// 
			// DO_PulseHighLevel
			// 
			resources.ApplyResources(this.DO_PulseHighLevel, "DO_PulseHighLevel");
			this.DO_PulseHighLevel.Name = "DO_PulseHighLevel";
			this.DO_PulseHighLevel.TabStop = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.lbFunction1);
			this.groupBox2.Controls.Add(this.lbUnit3Out1);
			this.groupBox2.Controls.Add(this.tbWidth1);
			this.groupBox2.Controls.Add(this.lbWidthView1);
			this.groupBox2.Controls.Add(this.lbPulseWidth1);
			this.groupBox2.Controls.Add(this.cbSource1);
			this.groupBox2.Controls.Add(this.lbSource1);
			this.groupBox2.Controls.Add(this.rBHysterese1);
			this.groupBox2.Controls.Add(this.lbSourceGraph1);
			this.groupBox2.Controls.Add(this.MinDO1);
			this.groupBox2.Controls.Add(this.rBPuls1);
			this.groupBox2.Controls.Add(this.labelDO1_R);
			this.groupBox2.Controls.Add(this.labelDO1_L);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.Label38);
			this.groupBox2.Controls.Add(this.Label31);
			this.groupBox2.Controls.Add(this.lbUnit2Out1);
			this.groupBox2.Controls.Add(this.tbLevelOff1);
			this.groupBox2.Controls.Add(this.lbUnit1Out1);
			this.groupBox2.Controls.Add(this.tbLevelOn1);
			this.groupBox2.Controls.Add(this.Label37);
			this.groupBox2.Controls.Add(this.MaxDO1);
			this.groupBox2.Controls.Add(this.pictBoxDO1);
			this.groupBox2.Controls.Add(this.DO_PulseLowLevel);
			this.groupBox2.Controls.Add(this.DO1_Graphics);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// lbFunction1
			// 
			resources.ApplyResources(this.lbFunction1, "lbFunction1");
			this.lbFunction1.Name = "lbFunction1";
			// 
			// lbUnit3Out1
			// 
			resources.ApplyResources(this.lbUnit3Out1, "lbUnit3Out1");
			this.lbUnit3Out1.Name = "lbUnit3Out1";
			// 
			// tbWidth1
			// 
			resources.ApplyResources(this.tbWidth1, "tbWidth1");
			this.tbWidth1.Name = "tbWidth1";
			this.tbWidth1.TextChanged += new System.EventHandler(this.tbWidth1_TextChanged);
			// 
			// lbWidthView1
			// 
			resources.ApplyResources(this.lbWidthView1, "lbWidthView1");
			this.lbWidthView1.Name = "lbWidthView1";
			// 
			// lbPulseWidth1
			// 
			this.lbPulseWidth1.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.lbPulseWidth1, "lbPulseWidth1");
			this.lbPulseWidth1.Name = "lbPulseWidth1";
			// 
			// cbSource1
			// 
			this.cbSource1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSource1.Items.AddRange(new object[] {
            resources.GetString("cbSource1.Items"),
            resources.GetString("cbSource1.Items1"),
            resources.GetString("cbSource1.Items2"),
            resources.GetString("cbSource1.Items3")});
			resources.ApplyResources(this.cbSource1, "cbSource1");
			this.cbSource1.Name = "cbSource1";
			this.cbSource1.SelectedIndexChanged += new System.EventHandler(this.cbSource1_SelectedIndexChanged);
			// 
			// lbSource1
			// 
			resources.ApplyResources(this.lbSource1, "lbSource1");
			this.lbSource1.Name = "lbSource1";
			// 
			// rBHysterese1
			// 
			this.rBHysterese1.Checked = true;
			resources.ApplyResources(this.rBHysterese1, "rBHysterese1");
			this.rBHysterese1.Name = "rBHysterese1";
			this.rBHysterese1.TabStop = true;
			this.rBHysterese1.UseVisualStyleBackColor = true;
			this.rBHysterese1.CheckedChanged += new System.EventHandler(this.rBHysterese1_CheckedChanged);
			// 
			// rBPuls1
			// 
			resources.ApplyResources(this.rBPuls1, "rBPuls1");
			this.rBPuls1.Name = "rBPuls1";
			this.rBPuls1.UseVisualStyleBackColor = true;
			this.rBPuls1.CheckedChanged += new System.EventHandler(this.rBPuls1_CheckedChanged);
			// 
			// Label37
			// 
			resources.ApplyResources(this.Label37, "Label37");
			this.Label37.Name = "Label37";
			// 
			// DO_PulseLowLevel
			// 
			resources.ApplyResources(this.DO_PulseLowLevel, "DO_PulseLowLevel");
			this.DO_PulseLowLevel.Name = "DO_PulseLowLevel";
			this.DO_PulseLowLevel.TabStop = false;
			// 
			// DOut
			// 
			this.Controls.Add(this.btDownloadDigital);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.GroupBox10);
			resources.ApplyResources(this, "$this");
			this.Name = "DOut";
			((System.ComponentModel.ISupportInitialize)(this.pbImageNPN)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbImagePushPull)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbImagePNP)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DO1_Graphics)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DO2_Graphics)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxDO1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBoxDO2)).EndInit();
			this.GroupBox10.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.DO_PulseHighLevel)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.DO_PulseLowLevel)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// On devices other than D_SERIES, any '-' in the text replaces the whole entry with "0".
		/// That assignment raises TextChanged again, and the second pass finds no '-'. The preview
		/// then refreshes and the download button is marked as changed.
		/// </summary>
		private void tbLevelOn1_TextChanged(object sender, System.EventArgs e)
		{
			if(tbLevelOn1.Text.Contains("-") && RefMain.deviceGeneration != PageEnable.DeviceGeneration.D_SERIES)
				tbLevelOn1.Text = "0";
			ChangeDO1();
			ChangeDownloadColor(false);
		}

		/// <summary>
		/// Same negative-value rule as tbLevelOn1_TextChanged, for the off level of output 1.
		/// </summary>
		private void tbLevelOff1_TextChanged(object sender, System.EventArgs e)
		{
			if(tbLevelOff1.Text.Contains("-") && RefMain.deviceGeneration != PageEnable.DeviceGeneration.D_SERIES)
				tbLevelOff1.Text = "0";
			ChangeDO1();
			ChangeDownloadColor(false);
		}

		/// <summary>
		/// Same negative-value rule, for the on level of output 2, refreshing that output's
		/// preview.
		/// </summary>
		private void tbLevelOn2_TextChanged(object sender, System.EventArgs e)
		{
			if(tbLevelOn2.Text.Contains("-") && RefMain.deviceGeneration != PageEnable.DeviceGeneration.D_SERIES)
				tbLevelOn2.Text = "0";
			ChangeDO2();
			ChangeDownloadColor(false);
		}

		/// <summary>
		/// Same negative-value rule, for the off level of output 2.
		/// </summary>
		private void tbLevelOff2_TextChanged(object sender, System.EventArgs e)
		{
			if(tbLevelOff2.Text.Contains("-") && RefMain.deviceGeneration != PageEnable.DeviceGeneration.D_SERIES)
				tbLevelOff2.Text = "0";
			ChangeDO2();
			ChangeDownloadColor(false);
		}

		/// <summary>
		/// Redraws the preview for output 1 from the two level boxes, the unit label and the
		/// function radios. Writing "0" into an empty box re-raises TextChanged, which re-enters
		/// this method before the outer call goes on.
		/// </summary>
		public void ChangeDO1()
		{
			string unit1 = " " + lbUnit1Out1.Text;
			lbPulseWidth1.Text = "";

			if (tbLevelOn1.Text == "")
				tbLevelOn1.Text = "0";
			if (tbLevelOff1.Text == "")
				tbLevelOff1.Text = "0";
            // A lone "+" or "-" skips the update so the user can type a signed number without it
            // being parsed or reset.
            if ((tbLevelOff1.Text != "+") && (tbLevelOff1.Text != "-") && (tbLevelOn1.Text != "+") && (tbLevelOn1.Text != "-"))
            {
                try
                {
                    // The left label shows the smaller level and the right label the larger. With
                    // on 5 and off 2, left reads "2 unit" and right "5 unit". Convert.ToSingle
                    // parses with the current culture.
                    labelDO1_L.Text = Math.Min(Convert.ToSingle(tbLevelOn1.Text), Convert.ToSingle(tbLevelOff1.Text)) + unit1;
                }
                catch (Exception)
                {
                    // Unparsable input resets both levels to 100 and 200 and stops. The new Text
                    // values raise TextChanged, which redraws from the reset values.
                    labelDO1_L.Text = "100" + unit1;
                    labelDO1_R.Text = "200" + unit1;
                    tbLevelOn1.Text = "100";
                    tbLevelOff1.Text = "200";
                    return;
                }

                try
                {
                    labelDO1_R.Text = Math.Max(Convert.ToSingle(tbLevelOn1.Text), Convert.ToSingle(tbLevelOff1.Text)) + unit1;
                }
                catch (Exception)
                {
                    labelDO1_L.Text = "100" + unit1;
                    labelDO1_R.Text = "200" + unit1;
                    tbLevelOn1.Text = "100";
                    tbLevelOff1.Text = "200";
                    return;
                }

                // The width line is filled only in pulse mode; it was cleared above, so hysteresis
                // mode leaves it empty.
                if (rBPuls1.Checked == true)
                {
                    try
                    {
                        lbPulseWidth1.Text = RefMain.ResMsg.GetString("Width") + ": " + tbWidth1.Text + unit1;
                    }
                    catch (Exception)
                    {
                        lbPulseWidth1.Text = RefMain.ResMsg.GetString("Width") + ": 100" + unit1;
                        tbLevelOn1.Text = "100";
                        tbLevelOff1.Text = "200";
                        tbWidth1.Text = "100";
                        return;
                    }
                }

                // On above off means the output switches on at the high end: the min side reads
                // OFF and the max side ON. Equal levels fall to the else branch.
                if (Convert.ToSingle(tbLevelOn1.Text) > Convert.ToSingle(tbLevelOff1.Text))
                {
                    try
                    {
                        MinDO1.Text = RefMain.ResMsg.GetString("OFF");
                        MaxDO1.Text = RefMain.ResMsg.GetString("ON");

                        if (rBHysterese1.Checked == true)
                        {
                            // DO1_Graphics and DO_PulseLowLevel are hidden template images chosen
                            // by level order, not by output. A copy is made with white turned
                            // transparent before it goes into pictBoxDO1. A failure here shows the
                            // No_Bitmap message.
                            Bitmap btm = new Bitmap(DO1_Graphics.Image);
                            btm.MakeTransparent(Color.White);
                            this.pictBoxDO1.Image = btm;
                        }
                        else
                        {
                            Bitmap btm = new Bitmap(DO_PulseLowLevel.Image);
                            btm.MakeTransparent(Color.White);
                            this.pictBoxDO1.Image = btm;
                        }
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(RefMain.ResMsg.GetString("No_Bitmap"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                    try
                    {
                        MinDO1.Text = RefMain.ResMsg.GetString("ON");
                        MaxDO1.Text = RefMain.ResMsg.GetString("OFF");

                        if (rBHysterese1.Checked == true)
                        {
                            Bitmap btm = new Bitmap(DO2_Graphics.Image);
                            btm.MakeTransparent(Color.White);
                            this.pictBoxDO1.Image = btm;
                        }
                        else
                        {
                            Bitmap btm = new Bitmap(DO_PulseHighLevel.Image);
                            btm.MakeTransparent(Color.White);
                            this.pictBoxDO1.Image = btm;
                        }
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(RefMain.ResMsg.GetString("No_Bitmap"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
        }

		/// <summary>
		/// Same preview logic as ChangeDO1 for output 2. It uses the same four template images,
		/// which are chosen by whether on is above off and by function.
		/// </summary>
		public void ChangeDO2()
		{
			string unit2 = " " + lbUnit1Out2.Text;
			lbPulseWidth2.Text = "";

			if (tbLevelOn2.Text == "")
				tbLevelOn2.Text = "0";
			if (tbLevelOff2.Text == "")
				tbLevelOff2.Text = "0";
            if ((tbLevelOff2.Text != "+") && (tbLevelOff2.Text != "-") && (tbLevelOn2.Text != "+") && (tbLevelOn2.Text != "-"))
            {
                try
                {
                    labelDO2_L.Text = Math.Min(Convert.ToSingle(tbLevelOn2.Text), Convert.ToSingle(tbLevelOff2.Text)) + unit2;
                }
                catch (Exception)
                {
                    labelDO2_L.Text = "100" + unit2;
                    labelDO2_R.Text = "200" + unit2;
                    tbLevelOn2.Text = "100";
                    tbLevelOff2.Text = "200";
                    return;
                }
                try
                {
                    labelDO2_R.Text = Math.Max(Convert.ToSingle(tbLevelOn2.Text), Convert.ToSingle(tbLevelOff2.Text)) + unit2;
                }
                catch (Exception)
                {
                    labelDO2_L.Text = "100" + unit2;
                    labelDO2_R.Text = "200" + unit2;
                    tbLevelOn2.Text = "100";
                    tbLevelOff2.Text = "200";
                    return;
                }

                if (rBPuls2.Checked == true)
                {
                    try
                    {
                        lbPulseWidth2.Text = RefMain.ResMsg.GetString("Width") + ": " + tbWidth2.Text + unit2;
                    }
                    catch (Exception)
                    {
                        lbPulseWidth2.Text = RefMain.ResMsg.GetString("Width") + ": 100" + unit2;
                        tbLevelOn2.Text = "100";
                        tbLevelOff2.Text = "200";
                        tbWidth2.Text = "100";
                        return;
                    }
                }

                if (Convert.ToSingle(tbLevelOn2.Text) > Convert.ToSingle(tbLevelOff2.Text))
                {
                    try
                    {
                        MinDO2.Text = RefMain.ResMsg.GetString("OFF");
                        MaxDO2.Text = RefMain.ResMsg.GetString("ON");

                        if (rBHysterese2.Checked == true)
                        {
                            Bitmap btm = new Bitmap(DO1_Graphics.Image);
                            btm.MakeTransparent(Color.White);
                            this.pictBoxDO2.Image = btm;
                        }
                        else
                        {
                            Bitmap btm = new Bitmap(DO_PulseLowLevel.Image);
                            btm.MakeTransparent(Color.White);
                            this.pictBoxDO2.Image = btm;
                        }
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(RefMain.ResMsg.GetString("No_Bitmap"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                    try
                    {
                        MinDO2.Text = RefMain.ResMsg.GetString("ON");
                        MaxDO2.Text = RefMain.ResMsg.GetString("OFF");

                        if (rBHysterese2.Checked == true)
                        {
                            Bitmap btm = new Bitmap(DO2_Graphics.Image);
                            btm.MakeTransparent(Color.White);
                            this.pictBoxDO2.Image = btm;
                        }

                        else
                        {
                            Bitmap btm = new Bitmap(DO_PulseHighLevel.Image);
                            btm.MakeTransparent(Color.White);
                            this.pictBoxDO2.Image = btm;
                        }
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(RefMain.ResMsg.GetString("No_Bitmap"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
		}

		/// <summary>
		/// Makes white transparent in the three output-type images and selects source 0 in both
		/// combos. Each selection raises SelectedIndexChanged, which fills the unit labels and
		/// redraws both previews, so RefMain must already be set. DoEvents then lets the shown tab
		/// paint.
		/// </summary>
		public void InitFormElements()
		{
			Bitmap btm = new Bitmap(pbImageNPN.Image);
			btm.MakeTransparent(Color.White);
			this.pbImageNPN.Image = btm;

			btm = new Bitmap(pbImagePNP.Image);
			btm.MakeTransparent(Color.White);
			this.pbImagePNP.Image = btm;

			btm = new Bitmap(pbImagePushPull.Image);
			btm.MakeTransparent(Color.White);
			this.pbImagePushPull.Image = btm;

			cbSource1.SelectedIndex = 0;
			cbSource2.SelectedIndex = 0;

			RefMain.tabMain.Show();

			System.Windows.Forms.Application.DoEvents();
		}

		/// <summary>
		/// Sends all settings to the module and saves them. Any step where WaitForAnswer returns 0
		/// throws ApplicationException, so later steps are skipped and the download error box is
		/// shown.
		/// </summary>
		private void btDownloadDigital_Click(object sender, System.EventArgs e)
		{
			Int32		value_L1, value_R1, value_L2, value_R2;
			Int32		source1, source2, pulseWidth1, pulseWidth2, function1, function2;
			string		sign_L1 = "+", sign_R1 = "+", sign_L2 = "+", sign_R2 = "+";
			string		unit1 = lbUnit1Out1.Text, unit2 = lbUnit1Out2.Text;
			
			try
			{
				// The main tabs stay disabled for the whole exchange and are re-enabled after the
				// catch blocks on every path.
				RefMain.tabMain.Enabled = false;
				int chassisType = RefMain.connection.ModuleID;
				
				//Check the device
				if (RefMain.connection.WaitForAnswer("s" + chassisType + "c", "g" + chassisType, AnswerTimeOut, false) == 0)
					throw new System.ApplicationException("no answer");

				//Stop the read out of tracking- and buffering-Control
				RefMain.bTrackingStarted = false;
				RefMain.bUserTrackingStarted = false;
				RefMain.bTrackingBufferingStarted = false;
				RefMain.bUserTrackingBufferingStarted = false;
				RefMain.bAutoStartConfigStarted = false;
				RefMain.bUserAutoStartConfigStarted = false;
				// Readouts and auto-start buffering are stopped and their flags cleared before
				// configuration commands are sent.
				RefMain.AutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
				RefMain.autoStart.unCheck();

				RefMain.UserAutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
				RefMain.UserAutoStart.unCheck();
                RefMain.trackingBuffering.trackingbufferingControl.StopReadOut();
                RefMain.UserTrackingBuffering.trackingbufferingControl.StopReadOut();
                RefMain.AutoStartConfigBufferingControl.StopReadOut();
                RefMain.UserAutoStartConfigBufferingControl.StopReadOut();

                // Levels and advanced settings are sent only when the connection does not report
                // the digital output as off; the type and save commands below are sent either way.
                if (!RefMain.connection.digitalOutputOff)
				{
					//Parse levels and signs from textboxes
					sign_L1 = "+";
					sign_R1 = "+";
					// Levels are sent as a sign character plus the absolute integer. With source
					// 0, an on level of "-1.5" becomes -15, giving sign "-" and value 15.
					value_L1 = (int)GetLevelOn1();
					value_R1 = (int)GetLevelOff1();
					if (value_L1 < 0)
						sign_L1 =  "-";
					if (value_R1 < 0)
						sign_R1 =  "-";

					sign_L2 = "+";
					sign_R2 = "+";
					value_L2 = (int)GetLevelOn2();
					value_R2 = (int)GetLevelOff2();
					if (value_L2 < 0)
						sign_L2 = "-";
					if (value_R2 < 0)
						sign_R2 = "-";

					// Output 1 command: module id, "1", then the signed on and off values, each
					// formatted by ConvertInt with width 8. Output 2 follows in the same form.
					if (RefMain.connection.WaitForAnswer("s" + chassisType + "1" +sign_L1 + RefMain.ConvertInt(System.Math.Abs(value_L1),8) + sign_R1 + RefMain.ConvertInt(System.Math.Abs(value_R1),8),
						                                  "g" + chassisType + "1?", AnswerTimeOut, false) == 0)
						throw new System.ApplicationException("no answer");
					if (RefMain.connection.WaitForAnswer("s" + chassisType + "2" +sign_L2 + RefMain.ConvertInt(System.Math.Abs(value_L2),8) + sign_R2 + RefMain.ConvertInt(System.Math.Abs(value_R2),8),
						                                  "g" + chassisType + "2?", AnswerTimeOut, false) == 0)
						throw new System.ApplicationException("no answer");
				
					//Transfer the Advanced Settings for DO1 and DO2
					if (RefMain.deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
					{
						// Advanced settings, namely source index, function code (0 hysteresis, 1
						// pulse) and scaled width, apply to D_SERIES devices only.
						source1 = (int)GetSource1();
						pulseWidth1 = (int)GetPulseWidth1();
						function1 = (int)GetFunction1();
						source2 = (int)GetSource2();
						pulseWidth2 = (int)GetPulseWidth2();
						function2 = (int)GetFunction2();

						// Distance between the scaled on and off levels, which the pulse width
						// must exceed.
						Int32 valueAbsOut1 = System.Math.Abs(value_L1-value_R1);
						Int32 valueAbsOut2 = System.Math.Abs(value_L2-value_R2);
						// Both outputs must pass: either hysteresis, or pulse width greater than
						// the level gap. With source 1, on 100, off 200 and width 150, the check
						// passes; with width 50 it fails.
						if((pulseWidth1 > valueAbsOut1 || function1 == 0) && (pulseWidth2 > valueAbsOut2 || function2 == 0)) 
						{

							// A return of 2 shows an advanced-settings warning but does not stop
							// the sequence; only 0 aborts.
							if (RefMain.connection.WaitForAnswer("s" + chassisType + "ado+1+" + RefMain.ConvertInt(source1,3) + "+" + RefMain.ConvertInt(function1,3) + "+" + RefMain.ConvertInt(pulseWidth1,8),
								"g" + chassisType + "ado+1?", AnswerTimeOut, false) == 2)
								MessageBox.Show(RefMain.ResMsg.GetString("DO_AdvancedSettings_Line1") + "\r\n" + RefMain.ResMsg.GetString("DO_AdvancedSettings_Line2"), RefMain.ResMsg.GetString("DO_AdvancedSettings_Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							if (RefMain.connection.WaitForAnswer("s" + chassisType + "ado+2+" + RefMain.ConvertInt(source2,3) + "+" + RefMain.ConvertInt(function2,3) + "+" + RefMain.ConvertInt(pulseWidth2,8),
								"g" + chassisType + "ado+2?", AnswerTimeOut, false) == 2)
								MessageBox.Show(RefMain.ResMsg.GetString("DO_AdvancedSettings_Line1") + "\r\n" + RefMain.ResMsg.GetString("DO_AdvancedSettings_Line2"), RefMain.ResMsg.GetString("DO_AdvancedSettings_Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						} 
						else 
						{
							// Shows both outputs' width-versus-gap comparisons, then throws a
							// plain Exception. The empty catch-all swallows it, so nothing is sent
							// or saved and no second message appears.
							MessageBox.Show(RefMain.ResMsg.GetString("WidthError_Line1") + "\r\n" + RefMain.ResMsg.GetString("WidthError_Line2") + " " + tbWidth1.Text + unit1 + " > |" + tbLevelOn1.Text + unit1 + " - " + tbLevelOff1.Text + unit1 + "|\r\n" + RefMain.ResMsg.GetString("WidthError_Line3") + " " + tbWidth2.Text + unit2 + " > |" + tbLevelOn2.Text + unit2 + " - " + tbLevelOff2.Text + unit2 + "|", RefMain.ResMsg.GetString("WidthError_Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							throw new System.Exception();
						}
					}
				}
				// The output type is sent only to D_SERIES devices, as a single digit from
				// _DoType.
				if ((RefMain.deviceGeneration == PageEnable.DeviceGeneration.D_SERIES) && 
					(RefMain.connection.WaitForAnswer("s" + chassisType + "ot+" + RefMain.ConvertInt(_DoType,1),
					"g" + chassisType + "ot?", AnswerTimeOut, false) == 0))
					throw new System.ApplicationException("no answer");
			
				//Save the settings in flash
				if (RefMain.connection.WaitForAnswer("s" + chassisType + "s", "g" + chassisType + "s?", AnswerTimeOut, false) == 0)
					throw new System.ApplicationException("no answer");

				// Success only after the save command is acknowledged; the button colour is then
				// reset to mark the settings as sent.
				RefMain.lbStatusLine.Text = RefMain.ResMsg.GetString("Status_DownloadOk");
				ChangeDownloadColor(true);
				
			}
			catch(System.InvalidCastException)
			{
				// Raised by numeric conversion of the text boxes in the Get methods.
				MessageBox.Show(RefMain.ResMsg.GetString("FormatCheck_Line1"), RefMain.ResMsg.GetString("FormatCheck_Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			catch(System.FormatException)
			{
				// Convert.ToSingle throws this for non-numeric level or width text.
				MessageBox.Show(RefMain.ResMsg.GetString("FormatCheck_Line1"), RefMain.ResMsg.GetString("FormatCheck_Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			catch(System.ApplicationException)
			{
				// Every "no answer" from the device ends up here.
				MessageBox.Show(RefMain.ResMsg.GetString("DownloadError_Line1") + "\r\n" + RefMain.ResMsg.GetString("DownloadError_Line2") + "\r\n" + RefMain.ResMsg.GetString("DownloadError_Line3"), RefMain.ResMsg.GetString("DownloadError_Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			catch(Exception) 
			{
			}

			// Reached after any caught exception, so the tabs are not left disabled.
			RefMain.tabMain.Enabled = true;
		}

		/// <summary>
		/// Returns the on level of output 1 in device units. Sources 0 and 3 are multiplied by 10,
		/// so "2.5" becomes 25. Other sources are rounded by Convert.ToInt32, which rounds halves
		/// to even: "2.5" becomes 2.
		/// </summary>
		public float GetLevelOn1()
		{
			if (GetSource1() == 0 || GetSource1() == 3) 
				return Convert.ToInt32(Convert.ToSingle(tbLevelOn1.Text) * 10);
			else return Convert.ToInt32(Convert.ToSingle(tbLevelOn1.Text));
		}

		/// <summary>
		/// Off level of output 1, scaled as in GetLevelOn1.
		/// </summary>
		public float GetLevelOff1()
		{
			if (GetSource1() == 0 || GetSource1() == 3) 
				return Convert.ToInt32(Convert.ToSingle(tbLevelOff1.Text) * 10);
			else return Convert.ToInt32(Convert.ToSingle(tbLevelOff1.Text));
		}

		/// <summary>
		/// On level of output 2, scaled by cbSource2 the same way.
		/// </summary>
		public float GetLevelOn2()
		{
			if (GetSource2() == 0 || GetSource2() == 3) 
				return Convert.ToInt32(Convert.ToSingle(tbLevelOn2.Text) * 10);
			else return Convert.ToInt32(Convert.ToSingle(tbLevelOn2.Text));
		}

		/// <summary>
		/// Off level of output 2, scaled by cbSource2.
		/// </summary>
		public float GetLevelOff2()
		{
			if (GetSource2() == 0 || GetSource2() == 3) 
				return Convert.ToInt32(Convert.ToSingle(tbLevelOff2.Text) * 10);
			else return Convert.ToInt32(Convert.ToSingle(tbLevelOff2.Text));
		}

		/// <summary>
		/// Combo index returned as float; -1 when nothing is selected, which takes the unscaled
		/// branch in the level getters.
		/// </summary>
		public float GetSource1()
		{
			return cbSource1.SelectedIndex;
		}

		/// <summary>
		/// Function code sent to the device: 0 for hysteresis, 1 for pulse. SetFunction1 uses the
		/// same mapping.
		/// </summary>
		public float GetFunction1()
		{
			if (rBHysterese1.Checked == true)
				return 0;
			else return 1;
		}

		/// <summary>
		/// Pulse width of output 1, scaled by 10 for sources 0 and 3 like the levels.
		/// </summary>
		public float GetPulseWidth1()
		{
			if (GetSource1() == 0 || GetSource1() == 3) 
				return Convert.ToInt32(Convert.ToSingle(tbWidth1.Text) * 10);
			else return Convert.ToInt32(Convert.ToSingle(tbWidth1.Text));
		}

		/// <summary>
		/// Selected index of cbSource2 as float.
		/// </summary>
		public float GetSource2()
		{
			return cbSource2.SelectedIndex;
		}

		/// <summary>
		/// Function code of output 2, same mapping as GetFunction1.
		/// </summary>
		public float GetFunction2()
		{
			if (rBHysterese2.Checked == true)
				return 0;
			else return 1;
		}

		/// <summary>
		/// Pulse width of output 2, scaled by cbSource2.
		/// </summary>
		public float GetPulseWidth2()
		{
			if (GetSource2() == 0 || GetSource2() == 3)
				return Convert.ToInt32(Convert.ToSingle(tbWidth2.Text) * 10);
			else return Convert.ToInt32(Convert.ToSingle(tbWidth2.Text));
		}

		/// <summary>
		/// Setting the index raises SelectedIndexChanged, which updates units and the preview. Call
		/// this before the SetLevel and SetPulseWidth methods, since they read the source to decide
		/// whether to divide by 10.
		/// </summary>
		public void SetSource1(int Source1)
		{
			cbSource1.SelectedIndex = Source1;
			ChangeDownloadColor(false);
		}

		/// <summary>
		/// Checks exactly one of the two function radios; their CheckedChanged handlers then toggle
		/// the width controls and redraw.
		/// </summary>
		public void SetFunction1(int Function1)
		{
			if (Function1 == 0)
			{
				rBHysterese1.Checked = true;
				rBPuls1.Checked = false;
			}
			else 
			{
				rBHysterese1.Checked = false;
				rBPuls1.Checked = true;
			}
			ChangeDownloadColor(false);
		}

		/// <summary>
		/// Integer division for sources 0 and 3: 125 shows as "12". A width of 5 shows as "0",
		/// which tbWidth1_TextChanged then replaces with "1".
		/// </summary>
		public void SetPulseWidth1(int Width1)
		{
			if (GetSource1() == 0 || GetSource1() == 3) 
			{
				tbWidth1.Text = (Width1 / 10).ToString();
			} 
			else 
			{
				tbWidth1.Text = Width1.ToString();
			}
			ChangeDownloadColor(false);
		}

		/// <summary>
		/// Same as SetSource1 for output 2.
		/// </summary>
		public void SetSource2(int Source2)
		{
			cbSource2.SelectedIndex = Source2;
			ChangeDownloadColor(false);
		}

		/// <summary>
		/// Same as SetFunction1 for output 2.
		/// </summary>
		public void SetFunction2(int Function2)
		{
			if (Function2 == 0)
			{
				rBHysterese2.Checked = true;
				rBPuls2.Checked = false;
			}
			else 
			{
				rBHysterese2.Checked = false;
				rBPuls2.Checked = true;
			}
			ChangeDownloadColor(false);
		}

		/// <summary>
		/// Same truncating division as SetPulseWidth1, for output 2.
		/// </summary>
		public void SetPulseWidth2(int Width2)
		{
			if (GetSource2() == 0 || GetSource2() == 3) 
			{
				tbWidth2.Text = (Width2 / 10).ToString();
			} 
			else 
			{
				tbWidth2.Text = Width2.ToString();
			}
			ChangeDownloadColor(false);
		}

		/// <summary>
		/// Float division keeps tenths, so 25 shows as "2.5" for sources 0 and 3. ToString uses the
		/// current culture, matching the parse in Convert.ToSingle.
		/// </summary>
		public void SetLevelOn1(float On1)
		{
			if (GetSource1() == 0 || GetSource1() == 3) 
			{
				tbLevelOn1.Text = (On1 / 10).ToString();
			}
			else 
			{
				tbLevelOn1.Text = On1.ToString();
			}
			ChangeDownloadColor(false);
		}

		/// <summary>
		/// Off level of output 1, divided by 10 for sources 0 and 3.
		/// </summary>
		public void SetLevelOff1(float Off1)
		{
			if (GetSource1() == 0 || GetSource1() == 3) 
			{
				tbLevelOff1.Text = (Off1 / 10).ToString();
			} 
			else 
			{
				tbLevelOff1.Text = Off1.ToString();
			}
			ChangeDownloadColor(false);
		}

		/// <summary>
		/// On level of output 2, scaled by cbSource2.
		/// </summary>
		public void SetLevelOn2(float On2)
		{
			if (GetSource2() == 0 || GetSource2() == 3) 
			{
				tbLevelOn2.Text = (On2 / 10).ToString();
			}
			else 
			{
				tbLevelOn2.Text = On2.ToString();
			}
			ChangeDownloadColor(false);
		}

		/// <summary>
		/// Off level of output 2, scaled by cbSource2.
		/// </summary>
		public void SetLevelOff2(float Off2)
		{
			if (GetSource2() == 0 || GetSource2() == 3) 
			{
				tbLevelOff2.Text = (Off2 / 10).ToString();
			} 
			else 
			{
				tbLevelOff2.Text = Off2.ToString();
			}
			ChangeDownloadColor(false);
		}

		/// <summary>
		/// The setter checks the matching radio and shows only that type's image. 0 is NPN and 1 is
		/// PNP; any other value shows push-pull, but the raw value is kept and sent. Checking the
		/// radio re-enters the setter through its handler with the same value, which ends at once
		/// because the radio is already checked.
		/// </summary>
		public int DoType
		{
			get
			{
				return _DoType;
			}
			set
			{
				_DoType = value;

				if (_DoType == 0)
				{
					rbNPN.Checked = true;
					pbImageNPN.Show();
					pbImagePNP.Hide();
					pbImagePushPull.Hide();
				}
				else if (_DoType == 1)
				{
					rbPNP.Checked = true;
					pbImageNPN.Hide();
					pbImagePNP.Show();
					pbImagePushPull.Hide();
				}
				else
				{
					rbPushPull.Checked = true;
					pbImageNPN.Hide();
					pbImagePNP.Hide();
					pbImagePushPull.Show();
				}
			}

		}

		/// <summary>
		/// Only D_SERIES devices may change output type, pulse function or source. Others get these
		/// controls disabled and both outputs forced to hysteresis, matching the download path that
		/// sends advanced settings and type only for D_SERIES.
		/// </summary>
		public void SetDoTypeAccess() 
		{
			if (RefMain.deviceGeneration == PageEnable.DeviceGeneration.D_SERIES) 
			{
				rbNPN.Enabled = true;
				rbPNP.Enabled = true;
				rbPushPull.Enabled = true;
				rBPuls1.Enabled = true;
				rBPuls2.Enabled = true;
                cbSource1.Enabled = true;
                cbSource2.Enabled = true;
			} 
			else 
			{
				rbNPN.Enabled = false;
				rbPNP.Enabled = false;
				rbPushPull.Enabled = false;
                rBPuls1.Enabled = false;
				rBPuls2.Enabled = false;
                cbSource1.Enabled = false;
                cbSource2.Enabled = false;
				rBHysterese1.Checked = true;
				rBHysterese2.Checked = true;
			}
		}

		/// <summary>
		/// CheckedChanged fires for both the button being cleared and the one being set. Only the
		/// checked one updates DoType, but both mark settings as changed.
		/// </summary>
		private void rbNPN_CheckedChanged_1(object sender, System.EventArgs e)
		{
			if(rbNPN.Checked == true)
				this.DoType = 0;
			ChangeDownloadColor(false);
		}

		/// <summary>
		/// PNP selection maps to type 1.
		/// </summary>
		private void rbPNP_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rbPNP.Checked == true)
				this.DoType = 1;
			ChangeDownloadColor(false);
		}

		/// <summary>
		/// Push-pull selection maps to type 2.
		/// </summary>
		private void rbPushPull_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rbPushPull.Checked == true)
				this.DoType = 2;
			ChangeDownloadColor(false);
		}

        /// <summary>
        /// Item text is split on spaces: the first word is dropped, the second becomes the source
        /// name, and the rest becomes the unit. "a b c d" gives name "b" and unit "c d". Text with
        /// one space gives a name and an empty unit. Text with no space keeps the whole string as
        /// the name, since IndexOf returns -1 and Substring starts at 0.
        /// </summary>
        private void cbSource1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string name = "", unit = "";

            string selStr = cbSource1.SelectedItem.ToString();
            int i = selStr.IndexOf(" ");
            string speStr = selStr.Substring(i + 1, selStr.Length - i - 1);
            i = speStr.IndexOf(" ");
            if (i != -1)
            {
                try
                {
                    name = speStr.Substring(0, i);
                    unit = speStr.Substring(i + 1, speStr.Length - i - 1);
                }
                catch (Exception)
                { }
            }
            else
            {
                name = speStr;
                unit = "";
            }

            // All three unit labels of output 1 follow the source; ChangeDO1 reads lbUnit1Out1 for
            // its preview text.
            lbUnit1Out1.Text = unit;
            lbUnit2Out1.Text = unit;
            lbUnit3Out1.Text = unit;
            lbSourceGraph1.Text = name;
            this.ChangeDO1();
            ChangeDownloadColor(false);
        }

        /// <summary>
        /// Width controls appear only in pulse mode. Both radios' handlers run on each toggle and
        /// set the same visibility.
        /// </summary>
        private void rBHysterese1_CheckedChanged(object sender, System.EventArgs e)
        {
            lbWidthView1.Visible = !rBHysterese1.Checked;
            tbWidth1.Visible = !rBHysterese1.Checked;
            lbUnit3Out1.Visible = !rBHysterese1.Checked;
            lbPulseWidth1.Visible = !rBHysterese1.Checked;
            this.ChangeDO1();
            ChangeDownloadColor(false);
        }

        /// <summary>
        /// Mirror of rBHysterese1_CheckedChanged, keyed on the pulse radio.
        /// </summary>
        private void rBPuls1_CheckedChanged(object sender, System.EventArgs e)
        {
            lbWidthView1.Visible = rBPuls1.Checked;
            tbWidth1.Visible = rBPuls1.Checked;
            lbUnit3Out1.Visible = rBPuls1.Checked;
            lbPulseWidth1.Visible = rBPuls1.Checked;
            this.ChangeDO1();
            ChangeDownloadColor(false);
        }

        /// <summary>
        /// Widths must be whole numbers of at least 1. "0", "-3", "" and "2.5" all become "1", and
        /// that assignment re-raises this handler once with a valid value.
        /// </summary>
        private void tbWidth1_TextChanged(object sender, System.EventArgs e)
        {
            int width;
            if (Int32.TryParse(tbWidth1.Text, out width))
            {
                if (width < 1)
                    tbWidth1.Text = "1";
            }
            else
            {
                tbWidth1.Text = "1";
            }
            this.ChangeDO1();
            ChangeDownloadColor(false);
        }

        /// <summary>
        /// Width controls of output 2 are visible only in pulse mode.
        /// </summary>
        private void rBHysterese2_CheckedChanged(object sender, System.EventArgs e)
        {
            lbWidthView2.Visible = !rBHysterese2.Checked;
            tbWidth2.Visible = !rBHysterese2.Checked;
            lbUnit3Out2.Visible = !rBHysterese2.Checked;
            lbPulseWidth2.Visible = !rBHysterese2.Checked;
            this.ChangeDO2();
            ChangeDownloadColor(false);
        }

        /// <summary>
        /// Mirror of rBHysterese2_CheckedChanged for the pulse radio.
        /// </summary>
        private void rBPuls2_CheckedChanged(object sender, System.EventArgs e)
        {
            lbWidthView2.Visible = rBPuls2.Checked;
            tbWidth2.Visible = rBPuls2.Checked;
            lbUnit3Out2.Visible = rBPuls2.Checked;
            lbPulseWidth2.Visible = rBPuls2.Checked;
            this.ChangeDO2();
            ChangeDownloadColor(false);
        }

        /// <summary>
        /// Same minimum-1 integer rule as tbWidth1_TextChanged, for output 2.
        /// </summary>
        private void tbWidth2_TextChanged(object sender, System.EventArgs e)
        {
            int width;
            if (Int32.TryParse(tbWidth2.Text, out width))
            {
                if (width < 1)
                    tbWidth2.Text = "1";
            }
            else
            {
                tbWidth2.Text = "1";
            }
            this.ChangeDO2();
            ChangeDownloadColor(false);
        }

        /// <summary>
        /// Same name and unit split as cbSource1_SelectedIndexChanged, feeding output 2's labels
        /// and preview.
        /// </summary>
        private void cbSource2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string name = "", unit = "";

            string selStr = cbSource2.SelectedItem.ToString();
            int i = selStr.IndexOf(" ");
            string speStr = selStr.Substring(i + 1, selStr.Length - i - 1);
            i = speStr.IndexOf(" ");
            if (i != -1)
            {
                name = speStr.Substring(0, i);
                unit = speStr.Substring(i + 1, speStr.Length - i - 1);
            }
            else
            {
                name = speStr;
                unit = "";
            }

            lbUnit1Out2.Text = unit;
            lbUnit2Out2.Text = unit;
            lbUnit3Out2.Text = unit;
            lbSourceGraph2.Text = name;
            this.ChangeDO2();
            ChangeDownloadColor(false);
        }

        /// <summary>
        /// false paints the download button gold to mark unsent changes; true assigns an empty
        /// Color, returning it to its default colour. Does nothing before SetMain has run.
        /// </summary>
        public void ChangeDownloadColor(bool reset)
        {
            if (this.ChangeSettings)
            {
                if (reset) { this.btDownloadDigital.BackColor = new Color(); }
                else { btDownloadDigital.BackColor = Color.Gold; }
            }
        }
	}
}
