namespace BraveNo
{
    partial class frmManCmdInp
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmManCmdInp));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.menItUsrCmd = new System.Windows.Forms.ToolStripMenuItem();
            this.menItLdUsrCmd = new System.Windows.Forms.ToolStripMenuItem();
            this.menItSvUsrCmd = new System.Windows.Forms.ToolStripMenuItem();
            this.menItConfUsrCmd = new System.Windows.Forms.ToolStripMenuItem();
            this.COMTraceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.manualInput = new BraveNo.ManualInput();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menItUsrCmd,
            this.COMTraceToolStripMenuItem});
            resources.ApplyResources(this.menuStrip, "menuStrip");
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // menItUsrCmd
            // 
            this.menItUsrCmd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.menItUsrCmd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menItLdUsrCmd,
            this.menItSvUsrCmd,
            this.menItConfUsrCmd});
            this.menItUsrCmd.Name = "menItUsrCmd";
            resources.ApplyResources(this.menItUsrCmd, "menItUsrCmd");
            // 
            // menItLdUsrCmd
            // 
            this.menItLdUsrCmd.Name = "menItLdUsrCmd";
            resources.ApplyResources(this.menItLdUsrCmd, "menItLdUsrCmd");
            this.menItLdUsrCmd.Click += new System.EventHandler(this.menItLdUsrCmd_Click);
            // 
            // menItSvUsrCmd
            // 
            this.menItSvUsrCmd.Name = "menItSvUsrCmd";
            resources.ApplyResources(this.menItSvUsrCmd, "menItSvUsrCmd");
            this.menItSvUsrCmd.Click += new System.EventHandler(this.menItSvUsrCmd_Click);
            // 
            // menItConfUsrCmd
            // 
            this.menItConfUsrCmd.Name = "menItConfUsrCmd";
            resources.ApplyResources(this.menItConfUsrCmd, "menItConfUsrCmd");
            this.menItConfUsrCmd.Click += new System.EventHandler(this.menItConfUsrCmd_Click);
            // 
            // COMTraceToolStripMenuItem
            // 
            this.COMTraceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToFileToolStripMenuItem});
            this.COMTraceToolStripMenuItem.Name = "COMTraceToolStripMenuItem";
            resources.ApplyResources(this.COMTraceToolStripMenuItem, "COMTraceToolStripMenuItem");
            // 
            // saveToFileToolStripMenuItem
            // 
            this.saveToFileToolStripMenuItem.Name = "saveToFileToolStripMenuItem";
            resources.ApplyResources(this.saveToFileToolStripMenuItem, "saveToFileToolStripMenuItem");
            this.saveToFileToolStripMenuItem.Click += new System.EventHandler(this.saveToFileToolStripMenuItem_Click);
            // 
            // manualInput
            // 
            resources.ApplyResources(this.manualInput, "manualInput");
            this.manualInput.Name = "manualInput";
            // 
            // frmManCmdInp
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.manualInput);
            this.Controls.Add(this.menuStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "frmManCmdInp";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmManCmdInp_FormClosing);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.frmManCmdInp_Layout);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem menItUsrCmd;
        private System.Windows.Forms.ToolStripMenuItem menItLdUsrCmd;
        private System.Windows.Forms.ToolStripMenuItem menItSvUsrCmd;
        private System.Windows.Forms.ToolStripMenuItem menItConfUsrCmd;
        private System.Windows.Forms.ToolStripMenuItem COMTraceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToFileToolStripMenuItem;
        private ManualInput manualInput;
    }
}
