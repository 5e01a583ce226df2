using System.Windows.Forms;

namespace BraveNo
{
    using System;
    partial class SingleMeas : UserControl
    {
        // UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SingleMeas));
            this.gBDistMeas = new System.Windows.Forms.GroupBox();
            this.measUnitControl_Single = new BraveNo.MeasUnitControl();
            this.btStartDist = new System.Windows.Forms.Button();
            this.gBDistMeas.SuspendLayout();
            this.SuspendLayout();
            // 
            // gBDistMeas
            // 
            this.gBDistMeas.BackColor = System.Drawing.Color.Transparent;
            this.gBDistMeas.Controls.Add(this.measUnitControl_Single);
            this.gBDistMeas.Controls.Add(this.btStartDist);
            resources.ApplyResources(this.gBDistMeas, "gBDistMeas");
            this.gBDistMeas.Name = "gBDistMeas";
            this.gBDistMeas.TabStop = false;
            // 
            // measUnitControl_Single
            // 
            resources.ApplyResources(this.measUnitControl_Single, "measUnitControl_Single");
            this.measUnitControl_Single.Name = "measUnitControl_Single";
            // 
            // btStartDist
            // 
            this.btStartDist.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btStartDist, "btStartDist");
            this.btStartDist.Name = "btStartDist";
            this.btStartDist.UseVisualStyleBackColor = false;
            this.btStartDist.Click += new System.EventHandler(this.btStartDist_Click);
            // 
            // SingleMeas
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gBDistMeas);
            resources.ApplyResources(this, "$this");
            this.Name = "SingleMeas";
            this.VisibleChanged += new System.EventHandler(this.SingleMeas_VisibleChanged);
            this.gBDistMeas.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        internal System.Windows.Forms.GroupBox gBDistMeas;
        public MeasUnitControl measUnitControl_Single;
        internal System.Windows.Forms.Button btStartDist;
    }
}
