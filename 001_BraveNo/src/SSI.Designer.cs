namespace BraveNo
{
    partial class SSI
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SSI));
            this.gbErrorSSI = new System.Windows.Forms.GroupBox();
            this.tbSSIErrorDec = new System.Windows.Forms.TextBox();
            this.rbErrorCode = new System.Windows.Forms.RadioButton();
            this.rbLatestValid = new System.Windows.Forms.RadioButton();
            this.rbReplacementVal = new System.Windows.Forms.RadioButton();
            this.lbRange24 = new System.Windows.Forms.Label();
            this.lbRange23 = new System.Windows.Forms.Label();
            this.btDownloadSSI = new System.Windows.Forms.Button();
            this.gBSerialPort = new System.Windows.Forms.GroupBox();
            this.gbDataCoding = new System.Windows.Forms.GroupBox();
            this.rbGray = new System.Windows.Forms.RadioButton();
            this.rbBinary = new System.Windows.Forms.RadioButton();
            this.gb24bit = new System.Windows.Forms.GroupBox();
            this.rb23bit = new System.Windows.Forms.RadioButton();
            this.rb24bit = new System.Windows.Forms.RadioButton();
            this.cbAttachErrCode = new System.Windows.Forms.CheckBox();
            this.cbAttachErrBit = new System.Windows.Forms.CheckBox();
            this.rBSSI = new System.Windows.Forms.RadioButton();
            this.rBRS422 = new System.Windows.Forms.RadioButton();
            this.gbErrorSSI.SuspendLayout();
            this.gBSerialPort.SuspendLayout();
            this.gbDataCoding.SuspendLayout();
            this.gb24bit.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbErrorSSI
            // 
            this.gbErrorSSI.Controls.Add(this.tbSSIErrorDec);
            this.gbErrorSSI.Controls.Add(this.rbErrorCode);
            this.gbErrorSSI.Controls.Add(this.rbLatestValid);
            this.gbErrorSSI.Controls.Add(this.rbReplacementVal);
            this.gbErrorSSI.Controls.Add(this.lbRange24);
            this.gbErrorSSI.Controls.Add(this.lbRange23);
            resources.ApplyResources(this.gbErrorSSI, "gbErrorSSI");
            this.gbErrorSSI.Name = "gbErrorSSI";
            this.gbErrorSSI.TabStop = false;
            // 
            // tbSSIErrorDec
            // 
            resources.ApplyResources(this.tbSSIErrorDec, "tbSSIErrorDec");
            this.tbSSIErrorDec.Name = "tbSSIErrorDec";
            this.tbSSIErrorDec.TextChanged += new System.EventHandler(this.tbSSIErrorDec_TextChanged);
            this.tbSSIErrorDec.TextChanged += new System.EventHandler(this.tbSSIErrorDec_TextChanged_1);
            // 
            // rbErrorCode
            // 
            resources.ApplyResources(this.rbErrorCode, "rbErrorCode");
            this.rbErrorCode.Name = "rbErrorCode";
            this.rbErrorCode.UseVisualStyleBackColor = true;
            this.rbErrorCode.CheckedChanged += new System.EventHandler(this.rbErrorCode_CheckedChanged);
            // 
            // rbLatestValid
            // 
            resources.ApplyResources(this.rbLatestValid, "rbLatestValid");
            this.rbLatestValid.Name = "rbLatestValid";
            this.rbLatestValid.UseVisualStyleBackColor = true;
            this.rbLatestValid.CheckedChanged += new System.EventHandler(this.rbLatestValid_CheckedChanged);
            // 
            // rbReplacementVal
            // 
            this.rbReplacementVal.Checked = true;
            resources.ApplyResources(this.rbReplacementVal, "rbReplacementVal");
            this.rbReplacementVal.Name = "rbReplacementVal";
            this.rbReplacementVal.TabStop = true;
            this.rbReplacementVal.UseVisualStyleBackColor = true;
            this.rbReplacementVal.CheckedChanged += new System.EventHandler(this.rbErrorVal_CheckedChanged);
            // 
            // lbRange24
            // 
            resources.ApplyResources(this.lbRange24, "lbRange24");
            this.lbRange24.Name = "lbRange24";
            // 
            // lbRange23
            // 
            resources.ApplyResources(this.lbRange23, "lbRange23");
            this.lbRange23.Name = "lbRange23";
            // 
            // btDownloadSSI
            // 
            resources.ApplyResources(this.btDownloadSSI, "btDownloadSSI");
            this.btDownloadSSI.Name = "btDownloadSSI";
            this.btDownloadSSI.Click += new System.EventHandler(this.btDownloadSSI_Click);
            // 
            // gBSerialPort
            // 
            this.gBSerialPort.Controls.Add(this.gbDataCoding);
            this.gBSerialPort.Controls.Add(this.gb24bit);
            this.gBSerialPort.Controls.Add(this.cbAttachErrCode);
            this.gBSerialPort.Controls.Add(this.cbAttachErrBit);
            this.gBSerialPort.Controls.Add(this.rBSSI);
            this.gBSerialPort.Controls.Add(this.rBRS422);
            resources.ApplyResources(this.gBSerialPort, "gBSerialPort");
            this.gBSerialPort.Name = "gBSerialPort";
            this.gBSerialPort.TabStop = false;
            // 
            // gbDataCoding
            // 
            this.gbDataCoding.Controls.Add(this.rbGray);
            this.gbDataCoding.Controls.Add(this.rbBinary);
            resources.ApplyResources(this.gbDataCoding, "gbDataCoding");
            this.gbDataCoding.Name = "gbDataCoding";
            this.gbDataCoding.TabStop = false;
            // 
            // rbGray
            // 
            resources.ApplyResources(this.rbGray, "rbGray");
            this.rbGray.Name = "rbGray";
            this.rbGray.TabStop = true;
            this.rbGray.UseVisualStyleBackColor = true;
            this.rbGray.CheckedChanged += new System.EventHandler(this.rbGray_CheckedChanged);
            // 
            // rbBinary
            // 
            this.rbBinary.Checked = true;
            resources.ApplyResources(this.rbBinary, "rbBinary");
            this.rbBinary.Name = "rbBinary";
            this.rbBinary.TabStop = true;
            this.rbBinary.UseVisualStyleBackColor = true;
            this.rbBinary.CheckedChanged += new System.EventHandler(this.rbBinary_CheckedChanged);
            // 
            // gb24bit
            // 
            this.gb24bit.Controls.Add(this.rb23bit);
            this.gb24bit.Controls.Add(this.rb24bit);
            resources.ApplyResources(this.gb24bit, "gb24bit");
            this.gb24bit.Name = "gb24bit";
            this.gb24bit.TabStop = false;
            // 
            // rb23bit
            // 
            resources.ApplyResources(this.rb23bit, "rb23bit");
            this.rb23bit.Name = "rb23bit";
            this.rb23bit.TabStop = true;
            this.rb23bit.UseVisualStyleBackColor = true;
            this.rb23bit.CheckedChanged += new System.EventHandler(this.rb23bit_CheckedChanged);
            // 
            // rb24bit
            // 
            resources.ApplyResources(this.rb24bit, "rb24bit");
            this.rb24bit.Checked = true;
            this.rb24bit.Name = "rb24bit";
            this.rb24bit.TabStop = true;
            this.rb24bit.UseVisualStyleBackColor = true;
            this.rb24bit.CheckedChanged += new System.EventHandler(this.rb24bit_CheckedChanged);
            // 
            // cbAttachErrCode
            // 
            resources.ApplyResources(this.cbAttachErrCode, "cbAttachErrCode");
            this.cbAttachErrCode.Name = "cbAttachErrCode";
            this.cbAttachErrCode.UseVisualStyleBackColor = true;
            this.cbAttachErrCode.CheckedChanged += new System.EventHandler(this.cbAttachErrCode_CheckedChanged);
            // 
            // cbAttachErrBit
            // 
            resources.ApplyResources(this.cbAttachErrBit, "cbAttachErrBit");
            this.cbAttachErrBit.Name = "cbAttachErrBit";
            this.cbAttachErrBit.UseVisualStyleBackColor = true;
            this.cbAttachErrBit.CheckedChanged += new System.EventHandler(this.cbAttachErrBit_CheckedChanged);
            // 
            // rBSSI
            // 
            resources.ApplyResources(this.rBSSI, "rBSSI");
            this.rBSSI.Name = "rBSSI";
            this.rBSSI.CheckedChanged += new System.EventHandler(this.rBSSI_CheckedChanged);
            // 
            // rBRS422
            // 
            this.rBRS422.Checked = true;
            resources.ApplyResources(this.rBRS422, "rBRS422");
            this.rBRS422.Name = "rBRS422";
            this.rBRS422.TabStop = true;
            this.rBRS422.CheckedChanged += new System.EventHandler(this.rBRS422_CheckedChanged);
            // 
            // SSI
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbErrorSSI);
            this.Controls.Add(this.btDownloadSSI);
            this.Controls.Add(this.gBSerialPort);
            this.Name = "SSI";
            this.gbErrorSSI.ResumeLayout(false);
            this.gbErrorSSI.PerformLayout();
            this.gBSerialPort.ResumeLayout(false);
            this.gbDataCoding.ResumeLayout(false);
            this.gb24bit.ResumeLayout(false);
            this.gb24bit.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gbErrorSSI;
        private System.Windows.Forms.RadioButton rbErrorCode;
        private System.Windows.Forms.RadioButton rbLatestValid;
        private System.Windows.Forms.Label lbRange23;
        private System.Windows.Forms.RadioButton rbReplacementVal;
        private System.Windows.Forms.Button btDownloadSSI;
        private System.Windows.Forms.GroupBox gBSerialPort;
        private System.Windows.Forms.GroupBox gb24bit;
        private System.Windows.Forms.RadioButton rb23bit;
        private System.Windows.Forms.RadioButton rb24bit;
        private System.Windows.Forms.CheckBox cbAttachErrCode;
        private System.Windows.Forms.CheckBox cbAttachErrBit;
        private System.Windows.Forms.RadioButton rBSSI;
        private System.Windows.Forms.RadioButton rBRS422;
        private System.Windows.Forms.Label lbRange24;
        private System.Windows.Forms.TextBox tbSSIErrorDec;
        private System.Windows.Forms.GroupBox gbDataCoding;
        private System.Windows.Forms.RadioButton rbGray;
        private System.Windows.Forms.RadioButton rbBinary;
    }
}
