namespace BraveNo
{
   partial class Tracking
   {
      private System.Windows.Forms.GroupBox gbSingleSensorTracking;
      public MeasUnitControl measUnitControl_Tracking;
      internal System.Windows.Forms.Button btStartTracking;
      internal System.Windows.Forms.Button btStopTracking;
      
      #region Vom Komponenten-Designer generierter Code

      /// <summary> 
      /// Erforderliche Methode für die Designerunterstützung. 
      /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Tracking));
         this.gbSingleSensorTracking = new System.Windows.Forms.GroupBox();
         this.lbAsFastAsPossible = new System.Windows.Forms.Label();
         this.tbSampleTimeTr = new System.Windows.Forms.TextBox();
         this.lbSampleTimeTrUnit = new System.Windows.Forms.Label();
         this.lbSampleTimeTr = new System.Windows.Forms.Label();
         this.btStartTracking = new System.Windows.Forms.Button();
         this.btStopTracking = new System.Windows.Forms.Button();
         this.measUnitControl_Tracking = new BraveNo.MeasUnitControl();
         this.gbSingleSensorTracking.SuspendLayout();
         this.SuspendLayout();
         // 
         // gbSingleSensorTracking
         // 
         this.gbSingleSensorTracking.BackColor = System.Drawing.Color.Transparent;
         this.gbSingleSensorTracking.Controls.Add(this.lbAsFastAsPossible);
         this.gbSingleSensorTracking.Controls.Add(this.tbSampleTimeTr);
         this.gbSingleSensorTracking.Controls.Add(this.lbSampleTimeTrUnit);
         this.gbSingleSensorTracking.Controls.Add(this.lbSampleTimeTr);
         this.gbSingleSensorTracking.Controls.Add(this.measUnitControl_Tracking);
         this.gbSingleSensorTracking.Controls.Add(this.btStartTracking);
         this.gbSingleSensorTracking.Controls.Add(this.btStopTracking);
         resources.ApplyResources(this.gbSingleSensorTracking, "gbSingleSensorTracking");
         this.gbSingleSensorTracking.Name = "gbSingleSensorTracking";
         this.gbSingleSensorTracking.TabStop = false;
         // 
         // lbAsFastAsPossible
         // 
         resources.ApplyResources(this.lbAsFastAsPossible, "lbAsFastAsPossible");
         this.lbAsFastAsPossible.Name = "lbAsFastAsPossible";
         // 
         // tbSampleTimeTr
         // 
         resources.ApplyResources(this.tbSampleTimeTr, "tbSampleTimeTr");
         this.tbSampleTimeTr.Name = "tbSampleTimeTr";
         // 
         // lbSampleTimeTrUnit
         // 
         resources.ApplyResources(this.lbSampleTimeTrUnit, "lbSampleTimeTrUnit");
         this.lbSampleTimeTrUnit.Name = "lbSampleTimeTrUnit";
         // 
         // lbSampleTimeTr
         // 
         resources.ApplyResources(this.lbSampleTimeTr, "lbSampleTimeTr");
         this.lbSampleTimeTr.Name = "lbSampleTimeTr";
         // 
         // btStartTracking
         // 
         this.btStartTracking.BackColor = System.Drawing.SystemColors.Control;
         resources.ApplyResources(this.btStartTracking, "btStartTracking");
         this.btStartTracking.Name = "btStartTracking";
         this.btStartTracking.UseVisualStyleBackColor = false;
         this.btStartTracking.Click += new System.EventHandler(this.btStartTracking_Click);
         // 
         // btStopTracking
         // 
         this.btStopTracking.BackColor = System.Drawing.SystemColors.Control;
         resources.ApplyResources(this.btStopTracking, "btStopTracking");
         this.btStopTracking.Name = "btStopTracking";
         this.btStopTracking.UseVisualStyleBackColor = false;
         this.btStopTracking.Click += new System.EventHandler(this.btStopTracking_Click);
         // 
         // measUnitControl_Tracking
         // 
         resources.ApplyResources(this.measUnitControl_Tracking, "measUnitControl_Tracking");
         this.measUnitControl_Tracking.Name = "measUnitControl_Tracking";
         // 
         // Tracking
         // 
         this.BackColor = System.Drawing.Color.Transparent;
         this.Controls.Add(this.gbSingleSensorTracking);
         resources.ApplyResources(this, "$this");
         this.Name = "Tracking";
         this.VisibleChanged += new System.EventHandler(this.Tracking_VisibleChanged);
         this.gbSingleSensorTracking.ResumeLayout(false);
         this.gbSingleSensorTracking.PerformLayout();
         this.ResumeLayout(false);
      }

      #endregion
   }
}
