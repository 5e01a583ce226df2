namespace BraveNo
{
    partial class frmResetGuide_DSeries
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmResetGuide_DSeries));
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.lbResetFlow8 = new System.Windows.Forms.Label();
            this.lbResetFlow7 = new System.Windows.Forms.Label();
            this.lbResetFlow6 = new System.Windows.Forms.Label();
            this.lbResetFlow5 = new System.Windows.Forms.Label();
            this.lbResetFlow4 = new System.Windows.Forms.Label();
            this.lbResetFlow3 = new System.Windows.Forms.Label();
            this.lbResetFlow2 = new System.Windows.Forms.Label();
            this.lbResetFlow1 = new System.Windows.Forms.Label();
            this.lbResetTitle = new System.Windows.Forms.Label();
            this.pbReset = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbReset)).BeginInit();
            this.SuspendLayout();
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btOK
            // 
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Name = "btOK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // lbResetFlow8
            // 
            resources.ApplyResources(this.lbResetFlow8, "lbResetFlow8");
            this.lbResetFlow8.Name = "lbResetFlow8";
            // 
            // lbResetFlow7
            // 
            resources.ApplyResources(this.lbResetFlow7, "lbResetFlow7");
            this.lbResetFlow7.Name = "lbResetFlow7";
            // 
            // lbResetFlow6
            // 
            resources.ApplyResources(this.lbResetFlow6, "lbResetFlow6");
            this.lbResetFlow6.Name = "lbResetFlow6";
            // 
            // lbResetFlow5
            // 
            resources.ApplyResources(this.lbResetFlow5, "lbResetFlow5");
            this.lbResetFlow5.Name = "lbResetFlow5";
            // 
            // lbResetFlow4
            // 
            resources.ApplyResources(this.lbResetFlow4, "lbResetFlow4");
            this.lbResetFlow4.Name = "lbResetFlow4";
            // 
            // lbResetFlow3
            // 
            resources.ApplyResources(this.lbResetFlow3, "lbResetFlow3");
            this.lbResetFlow3.Name = "lbResetFlow3";
            // 
            // lbResetFlow2
            // 
            resources.ApplyResources(this.lbResetFlow2, "lbResetFlow2");
            this.lbResetFlow2.Name = "lbResetFlow2";
            // 
            // lbResetFlow1
            // 
            resources.ApplyResources(this.lbResetFlow1, "lbResetFlow1");
            this.lbResetFlow1.Name = "lbResetFlow1";
            // 
            // lbResetTitle
            // 
            resources.ApplyResources(this.lbResetTitle, "lbResetTitle");
            this.lbResetTitle.Name = "lbResetTitle";
            // 
            // pbReset
            // 
            resources.ApplyResources(this.pbReset, "pbReset");
            this.pbReset.Name = "pbReset";
            this.pbReset.TabStop = false;
            // 
            // frmResetGuide_DSeries
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ControlBox = false;
            this.Controls.Add(this.pbReset);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.lbResetFlow8);
            this.Controls.Add(this.lbResetFlow7);
            this.Controls.Add(this.lbResetFlow6);
            this.Controls.Add(this.lbResetFlow5);
            this.Controls.Add(this.lbResetFlow4);
            this.Controls.Add(this.lbResetFlow3);
            this.Controls.Add(this.lbResetFlow2);
            this.Controls.Add(this.lbResetFlow1);
            this.Controls.Add(this.lbResetTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmResetGuide_DSeries";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.pbReset)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Label lbResetFlow8;
        private System.Windows.Forms.Label lbResetFlow7;
        private System.Windows.Forms.Label lbResetFlow6;
        private System.Windows.Forms.Label lbResetFlow5;
        private System.Windows.Forms.Label lbResetFlow4;
        private System.Windows.Forms.Label lbResetFlow3;
        private System.Windows.Forms.Label lbResetFlow2;
        private System.Windows.Forms.Label lbResetFlow1;
        private System.Windows.Forms.Label lbResetTitle;
        private System.Windows.Forms.PictureBox pbReset;
    }
}
