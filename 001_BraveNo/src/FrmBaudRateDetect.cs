/*
 * Shows a dialog that lists progress lines of the baud rate detection, appended one at a time
 * through AddString. Its stop button, which is also the cancel button, sets a flag on the main
 * form's connection and closes the dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraveNo
{
	/// <summary>
	/// Dialog that lists the progress of the baud rate detection.
	/// </summary>
	public class FrmBaudRateDetect : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView lvBaudRateDet;
        private System.Windows.Forms.ColumnHeader MyColumnHeader;
        private System.Windows.Forms.Button btStopBaudRateDetection;

        private frmMain RefMain;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmBaudRateDetect(frmMain FrmMain)
		{
			RefMain = FrmMain;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null)  components.Dispose();
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BraveNo.FrmBaudRateDetect));
            this.btStopBaudRateDetection = new System.Windows.Forms.Button();
            this.lvBaudRateDet = new System.Windows.Forms.ListView();
            this.MyColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // btStopBaudRateDetection
            // 
            resources.ApplyResources(this.btStopBaudRateDetection, "btStopBaudRateDetection");
            this.btStopBaudRateDetection.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btStopBaudRateDetection.Name = "btStopBaudRateDetection";
            this.btStopBaudRateDetection.Click += new System.EventHandler(this.btStopBaudRateDetection_Click);
            // 
            // lvBaudRateDet
            // 
            resources.ApplyResources(this.lvBaudRateDet, "lvBaudRateDet");
            this.lvBaudRateDet.AllowDrop = true;
            this.lvBaudRateDet.AutoArrange = false;
            this.lvBaudRateDet.BackColor = System.Drawing.SystemColors.Control;
            this.lvBaudRateDet.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.MyColumnHeader});
            this.lvBaudRateDet.GridLines = true;
            this.lvBaudRateDet.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvBaudRateDet.MultiSelect = false;
            this.lvBaudRateDet.Name = "lvBaudRateDet";
            this.lvBaudRateDet.TabStop = false;
            this.lvBaudRateDet.UseCompatibleStateImageBehavior = false;
            this.lvBaudRateDet.View = System.Windows.Forms.View.Details;
            // 
            // MyColumnHeader
            // 
            resources.ApplyResources(this.MyColumnHeader, "MyColumnHeader");
            // 
            // FrmBaudRateDetect
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btStopBaudRateDetection;
            this.ControlBox = false;
            this.Controls.Add(this.lvBaudRateDet);
            this.Controls.Add(this.btStopBaudRateDetection);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmBaudRateDetect";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

		}
		#endregion

		public void AddString(string s)
		{
			lvBaudRateDet.Items.Add(s);
			// Scrolls the list so the newest line stays in view.
			lvBaudRateDet.EnsureVisible(lvBaudRateDet.Items.Count - 1);

			// Processes pending window messages so the new line is painted and a click on the stop
			// button can be handled while the caller is still running.
			Application.DoEvents();
		}

		public void Clear()
		{
			lvBaudRateDet.Items.Clear();
		}

		private void btStopBaudRateDetection_Click(object sender, System.EventArgs e)
		{
			// The flag is set before the dialog closes.
			RefMain.connection.bStopBaudRateDetection = true;
			Close();
		}
	}
}
