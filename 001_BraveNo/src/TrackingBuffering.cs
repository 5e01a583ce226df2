/*
 * Runs the tracking-buffering panel, which starts and stops buffered tracking on the device in
 * single-sensor or user mode, as chosen by Init. An embedded BufferingControl shows the run's
 * status. SetMain must come first, because it passes frmMain on to the embedded control, and Init
 * and the handlers read through it. Starting parses the sample time, sends a set command and waits
 * for its answer. On success it locks the input, sets frmMain's buffering flag and disables the
 * single-measurement and tracking panels. Stopping sends the stop command, puts the embedded
 * control on hold, stops its read-out and reverses those steps.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace BraveNo
{
   public partial class TrackingBuffering : System.Windows.Forms.UserControl
   {
      /// <summary>
      /// Passed as the wait limit to both WaitForAnswer calls.
      /// </summary>
      private const int AnswerTimeOut = 1000;
      /// <summary> 
      /// Erforderliche Designervariable.
      /// </summary>
      private System.ComponentModel.Container components = null;
      private frmMain RefMain;
      private System.Windows.Forms.GroupBox gbTrackingBuffering;
      public BufferingControl trackingbufferingControl;
      public System.Windows.Forms.TextBox tbSampleTimeTrBuf;
      internal System.Windows.Forms.Label lbSampleTimeTrBufUnit;
      internal System.Windows.Forms.Label lbSampleTimeTrBuf;
      internal System.Windows.Forms.Label lbAsFastAsPossible;
      internal System.Windows.Forms.Button btStopTrackingBuffering;
      internal System.Windows.Forms.Button btStartTrackingBuffering;
      /// <summary>
      /// Set by Init. It picks the "uf" or "f" commands and the User or single-sensor panels and
      /// flags.
      /// </summary>
      private bool m_bUser;

      public TrackingBuffering()
      {
         InitializeComponent();
      }


      public void SetMain(frmMain FrmMain)
      {
         RefMain = FrmMain;
         // The embedded control gets the same frmMain here, so this has to happen before Init
         // calls trackingbufferingControl.Init.
         trackingbufferingControl.SetMain(RefMain);
      }


      /// <summary> 
      /// Die verwendeten Ressourcen bereinigen.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         if( disposing )
         {
            if(components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }


      /// <summary>
      ///  Set the buffering mode and the group box title
      /// </summary>
      public void Init(bool bUser)
      {
         m_bUser = bUser;

         trackingbufferingControl.Init(bUser);
         
         // In user mode the title is read through RefMain.ResMsg; each call appends another
         // suffix.
         if (bUser)
         {
            gbTrackingBuffering.Text = RefMain.ResMsg.GetString("UserConfig") + " " + 
                                       gbTrackingBuffering.Text + " sNuf";
         }
         else // single sensor
         {
            gbTrackingBuffering.Text = gbTrackingBuffering.Text + " sNf";
         }
      }


      /// <summary>
      /// With bEnable false only the group box is disabled, and the states of its children are
      /// kept. With true, bStarted decides the two buttons, the input box and the embedded status.
      /// For example, Enable(true, true) leaves only Stop usable and shows the status as Enabled.
      /// </summary>
      public void Enable(bool bEnable, bool bStarted)
      {
         gbTrackingBuffering.Enabled = bEnable;

         if (bEnable)
         {
            btStartTrackingBuffering.Enabled = !bStarted;
            btStopTrackingBuffering.Enabled = bStarted;
            trackingbufferingControl.Enable(bStarted ? (int)BufferingControl.Status.Enabled :
                                                       (int)BufferingControl.Status.Disabled);
            tbSampleTimeTrBuf.Enabled = !bStarted;
            lbAsFastAsPossible.Enabled = !bStarted;
            lbSampleTimeTrBufUnit.Enabled = !bStarted;
         }
      }


      /// <summary>
      /// Disables the whole user control rather than only the group box.
      /// </summary>
      public void Enable(bool bEnable)
      {
         // Enable Tracking Buffering Tab and all it's Children
         this.Enabled = bEnable;
      }


      private void btStartTrackingBuffering_Click(object sender, System.EventArgs e)
      {
         int nVal = 0;

         // Detect module ID
         int nModuleID = RefMain.connection.ModuleID;

         // The text in the box is rewritten with dots, so after the click the user sees the value
         // that was parsed.
         tbSampleTimeTrBuf.Text = tbSampleTimeTrBuf.Text.Replace(",", ".");
         // Same scaling as the tracking panel: D_SERIES times 1000, others times 100, so "2" gives
         // 2000 or 200. The dot is the decimal point whatever the culture. Empty or non-numeric
         // text, or a value too large, is refused with a message.
         try
         {
            if (RefMain.deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
            {
               nVal = Convert.ToInt32(Convert.ToSingle(tbSampleTimeTrBuf.Text, CultureInfo.InvariantCulture) * 1000);
            }
            else
            {
               nVal = Convert.ToInt32(Convert.ToSingle(tbSampleTimeTrBuf.Text, CultureInfo.InvariantCulture) * 100);
            }
         }
         catch (FormatException)
         {
            MessageBox.Show(RefMain.ResMsg.GetString("FormatCheck_Line1"), RefMain.ResMsg.GetString("FormatCheck_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
         }
         catch (OverflowException)
         {
            MessageBox.Show(RefMain.ResMsg.GetString("SampleTimeCheck_Line1"), RefMain.ResMsg.GetString("SampleTimeCheck_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
         }

         if (m_bUser)   // user tracking buffering starting
         {
            // Sends for example "s3uf+200" and expects "g3uf?". Here result 2 alone aborts, while
            // tracking also requires device error 212.
            if (RefMain.connection.WaitForAnswer("s" + nModuleID.ToString() + "uf+" + nVal.ToString(),
                "g" + nModuleID.ToString() + "uf?", AnswerTimeOut, true) == 2)
            {
               // A refused start restores the idle controls and puts the embedded control on hold
               // rather than Disabled.
               tbSampleTimeTrBuf.Enabled = true;
               lbAsFastAsPossible.Enabled = true;
               lbSampleTimeTrBuf.Enabled = true;
               lbSampleTimeTrBufUnit.Enabled = true;
               btStartTrackingBuffering.Enabled = true;
               btStopTrackingBuffering.Enabled = false;
               trackingbufferingControl.Enable((int)BufferingControl.Status.Onhold);
               RefMain.bUserTrackingBufferingStarted = false;
               return;
            }

            btStartTrackingBuffering.Enabled = false;
            btStopTrackingBuffering.Enabled = true;
            tbSampleTimeTrBuf.Enabled = false;
            lbAsFastAsPossible.Enabled = false;
            lbSampleTimeTrBuf.Enabled = false;
            lbSampleTimeTrBufUnit.Enabled = false;
            RefMain.bUserTrackingBufferingStarted = true;
            // Enable(true, true) repeats the states just set and also shows the embedded control
            // as Enabled.
            Enable(true, RefMain.bUserTrackingBufferingStarted);
            // These panels stay locked while buffering runs; the stop handler re-enables them.
            RefMain.UserSingleMeas.Enable(false);
            RefMain.UserTracking.Enable(false);
         }
         else     // single sensor tracking buffering starting
         {
            // Module 3 and nVal 200 give "s3f+200", with "g3f?" as the expected reply. A result of
            // 2 aborts.
            if (RefMain.connection.WaitForAnswer("s" + nModuleID.ToString() + "f+" + nVal.ToString(),
                "g" + nModuleID.ToString() + "f?", AnswerTimeOut, true) == 2)
            {
               tbSampleTimeTrBuf.Enabled = true;
               lbAsFastAsPossible.Enabled = true;
               lbSampleTimeTrBuf.Enabled = true;
               lbSampleTimeTrBufUnit.Enabled = true;
               btStartTrackingBuffering.Enabled = true;
               btStopTrackingBuffering.Enabled = false;
               trackingbufferingControl.Enable((int)BufferingControl.Status.Onhold);
               RefMain.bTrackingBufferingStarted = false;
               return;
            }

            btStartTrackingBuffering.Enabled = false;
            btStopTrackingBuffering.Enabled = true;
            tbSampleTimeTrBuf.Enabled = false;
            lbAsFastAsPossible.Enabled = false;
            lbSampleTimeTrBuf.Enabled = false;
            lbSampleTimeTrBufUnit.Enabled = false;
            RefMain.bTrackingBufferingStarted = true;
            Enable(true, RefMain.bTrackingBufferingStarted);
            RefMain.singleMeas.Enable(false);
            RefMain.tracking.Enable(false);
         }

         // Runs after either successful branch, because the refused branches return before it.
         trackingbufferingControl.Enable((int)BufferingControl.Status.Enabled);
      }


      private void btStopTrackingBuffering_Click(object sender, System.EventArgs e)
      {
         // 's' 'c'
         // Detect module ID
         int nModuleID = RefMain.connection.ModuleID;
         // Module 3 gives "s3c", and no reply is awaited. The embedded control goes on hold before
         // its read-out is stopped.
         RefMain.connection.WriteComm("s" + nModuleID.ToString() + "c", true);

         btStartTrackingBuffering.Enabled = true;
         btStopTrackingBuffering.Enabled = false;
         trackingbufferingControl.Enable((int)BufferingControl.Status.Onhold);
         trackingbufferingControl.StopReadOut();

         tbSampleTimeTrBuf.Enabled = true;
         lbAsFastAsPossible.Enabled = true;
         lbSampleTimeTrBuf.Enabled = true;
         lbSampleTimeTrBufUnit.Enabled = true;

         // Only this mode's panels and flag are restored, so a run in the other mode is left as it
         // is.
         if (m_bUser)
         {
            RefMain.UserSingleMeas.Enable(true);
            RefMain.UserTracking.Enable(true);
            RefMain.bUserTrackingBufferingStarted = false;
         }
         else
         {
            RefMain.singleMeas.Enable(true);
            RefMain.tracking.Enable(true);
            RefMain.bTrackingBufferingStarted = false;
         }

      }


   } // End Of Class
}
