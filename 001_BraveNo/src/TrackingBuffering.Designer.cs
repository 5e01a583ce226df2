namespace BraveNo
{
   partial class TrackingBuffering
   {
      #region Vom Komponenten-Designer generierter Code

      /// <summary> 
      /// Erforderliche Methode für die Designerunterstützung. 
      /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrackingBuffering));
         this.gbTrackingBuffering = new System.Windows.Forms.GroupBox();
         this.lbSampleTimeTrBuf = new System.Windows.Forms.Label();
         this.lbAsFastAsPossible = new System.Windows.Forms.Label();
         this.trackingbufferingControl = new BraveNo.BufferingControl();
         this.tbSampleTimeTrBuf = new System.Windows.Forms.TextBox();
         this.lbSampleTimeTrBufUnit = new System.Windows.Forms.Label();
         this.btStopTrackingBuffering = new System.Windows.Forms.Button();
         this.btStartTrackingBuffering = new System.Windows.Forms.Button();
         this.gbTrackingBuffering.SuspendLayout();
         this.SuspendLayout();
         // 
         // gbTrackingBuffering
         // 
         this.gbTrackingBuffering.BackColor = System.Drawing.Color.Transparent;
         this.gbTrackingBuffering.Controls.Add(this.lbSampleTimeTrBuf);
         this.gbTrackingBuffering.Controls.Add(this.lbAsFastAsPossible);
         this.gbTrackingBuffering.Controls.Add(this.trackingbufferingControl);
         this.gbTrackingBuffering.Controls.Add(this.tbSampleTimeTrBuf);
         this.gbTrackingBuffering.Controls.Add(this.lbSampleTimeTrBufUnit);
         this.gbTrackingBuffering.Controls.Add(this.btStopTrackingBuffering);
         this.gbTrackingBuffering.Controls.Add(this.btStartTrackingBuffering);
         resources.ApplyResources(this.gbTrackingBuffering, "gbTrackingBuffering");
         this.gbTrackingBuffering.Name = "gbTrackingBuffering";
         this.gbTrackingBuffering.TabStop = false;
         // 
         // lbSampleTimeTrBuf
         // 
         resources.ApplyResources(this.lbSampleTimeTrBuf, "lbSampleTimeTrBuf");
         this.lbSampleTimeTrBuf.Name = "lbSampleTimeTrBuf";
         // 
         // lbAsFastAsPossible
         // 
         resources.ApplyResources(this.lbAsFastAsPossible, "lbAsFastAsPossible");
         this.lbAsFastAsPossible.Name = "lbAsFastAsPossible";
         // 
         // trackingbufferingControl
         // 
         this.trackingbufferingControl.BackColor = System.Drawing.Color.Transparent;
         resources.ApplyResources(this.trackingbufferingControl, "trackingbufferingControl");
         this.trackingbufferingControl.Name = "trackingbufferingControl";
         // 
         // tbSampleTimeTrBuf
         // 
         resources.ApplyResources(this.tbSampleTimeTrBuf, "tbSampleTimeTrBuf");
         this.tbSampleTimeTrBuf.Name = "tbSampleTimeTrBuf";
         // 
         // lbSampleTimeTrBufUnit
         // 
         resources.ApplyResources(this.lbSampleTimeTrBufUnit, "lbSampleTimeTrBufUnit");
         this.lbSampleTimeTrBufUnit.Name = "lbSampleTimeTrBufUnit";
         // 
         // btStopTrackingBuffering
         // 
         this.btStopTrackingBuffering.BackColor = System.Drawing.SystemColors.Control;
         resources.ApplyResources(this.btStopTrackingBuffering, "btStopTrackingBuffering");
         this.btStopTrackingBuffering.Name = "btStopTrackingBuffering";
         this.btStopTrackingBuffering.UseVisualStyleBackColor = false;
         this.btStopTrackingBuffering.Click += new System.EventHandler(this.btStopTrackingBuffering_Click);
         // 
         // btStartTrackingBuffering
         // 
         this.btStartTrackingBuffering.BackColor = System.Drawing.SystemColors.Control;
         resources.ApplyResources(this.btStartTrackingBuffering, "btStartTrackingBuffering");
         this.btStartTrackingBuffering.Name = "btStartTrackingBuffering";
         this.btStartTrackingBuffering.UseVisualStyleBackColor = false;
         this.btStartTrackingBuffering.Click += new System.EventHandler(this.btStartTrackingBuffering_Click);
         // 
         // TrackingBuffering
         // 
         this.BackColor = System.Drawing.Color.Transparent;
         this.Controls.Add(this.gbTrackingBuffering);
         resources.ApplyResources(this, "$this");
         this.Name = "TrackingBuffering";
         this.gbTrackingBuffering.ResumeLayout(false);
         this.gbTrackingBuffering.PerformLayout();
         this.ResumeLayout(false);
      }


      #endregion
   }
}
