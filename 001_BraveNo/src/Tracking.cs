/*
 * Runs the tracking panel, which starts and stops continuous measurement on the connected device,
 * either for one sensor or for the user configuration chosen by Init. SetMain must run before Init
 * and before any click, because Init in user mode and both click handlers read state through the
 * frmMain reference. Starting sends a command that depends on the device generation, locks the
 * single-measurement and tracking-buffering panels and sets a started flag on frmMain. Stopping
 * sends a stop command, clears those flags and re-enables the panels. The Start and Stop buttons
 * are always set opposite to each other, and the sample-time box stays locked while tracking runs.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;


namespace BraveNo
{
   public partial class Tracking : System.Windows.Forms.UserControl
   {
      /// <summary>
      /// Passed as the wait limit to each WaitForAnswer call in the start handler.
      /// </summary>
      private const int AnswerTimeOut = 1000;
      /// <summary>
      /// Set by SetMain. Through it the panel reaches the connection, the resource strings, the
      /// sibling panels and the started flags that it shares with the other panels.
      /// </summary>
      private frmMain RefMain;
      internal System.Windows.Forms.Label lbAsFastAsPossible;
      public System.Windows.Forms.TextBox tbSampleTimeTr;
      internal System.Windows.Forms.Label lbSampleTimeTrUnit;
      internal System.Windows.Forms.Label lbSampleTimeTr;
      /// <summary>
      /// Set by Init. It selects the "uh" command family and the User panels and flags instead of
      /// the single-sensor ones.
      /// </summary>
      private bool m_bUser;     // user tracking or single sensor tracking

     public Tracking()
      {
         // Dieser Aufruf ist für den Windows Forms-Designer erforderlich.
         InitializeComponent();
      }


      public void SetMain(frmMain FrmMain)
      {
         RefMain = FrmMain;
      }


      /// <summary> 
      /// Die verwendeten Ressourcen bereinigen.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         base.Dispose( disposing );
      }


      /// <summary>
      ///  Set the tracking mode and the group box title
      /// </summary>
      public void Init(bool bUser)
      {
         // Each call appends a suffix to whatever title the group box holds, so a second call adds
         // a second suffix.
         m_bUser = bUser;
         if (bUser)
         {
            gbSingleSensorTracking.Text = RefMain.ResMsg.GetString("UserConfig") + " " +
                                          gbSingleSensorTracking.Text + " sNuh";
         }
         else // single sensor tracking
         {
            gbSingleSensorTracking.Text = gbSingleSensorTracking.Text + " sNh";
         }
      }


      public void Enable(bool bEnable)
      {
         // Enable Tracking Tab and all it's Children
         this.Enabled = bEnable;
      }


      /// <summary>
      /// Sets the buttons as a pair: true leaves only Start usable, false leaves only Stop usable.
      /// </summary>
      public void Started(bool bReady)
      {
         btStartTracking.Enabled = bReady;
         btStopTracking.Enabled = !bReady;
      }


      private void btStartTracking_Click(object sender, System.EventArgs e)
      {
         // Tracking already started
         if (RefMain.bTrackingStarted ||
             RefMain.bUserTrackingStarted ||
             RefMain.bAutoStartConfigStarted ||
             RefMain.bUserAutoStartConfigStarted)
         {
            // Any one of frmMain's four tracking or auto-start flags blocks the start, and the
            // Error_212 text goes to the status bar. The sample-time box is left as it is because
            // the return comes before it is locked.
            RefMain.SetStatusText(RefMain.ResErr.GetString("Error_212"), "Error", SEVERITY.Error);
            return;
         }

         // Re-enabled by btStopTracking_Click, or when the start is refused.
         tbSampleTimeTr.Enabled = false;
         
         // CALROREX-A or LM3
         if (RefMain.deviceGeneration == PageEnable.DeviceGeneration.CALROREX_A  ||
             RefMain.deviceGeneration == PageEnable.DeviceGeneration.LSM_3)
         {
            // CALROREX_A and LSM_3 take the bare "h" command and ignore the sample-time box, so no
            // parsing happens on this path and no reply is awaited.
            RefMain.connection.WriteComm("h", true);

            RefMain.singleMeas.Enable(false);
            RefMain.trackingBuffering.Enable(false, false);
            RefMain.bTrackingStarted = true;
         }

         // LM4 or ELM4
         else if (RefMain.deviceGeneration == PageEnable.DeviceGeneration.LSM4 ||
                  RefMain.deviceGeneration == PageEnable.DeviceGeneration.ELM4)
         {
            // LSM4 and ELM4 use "td" instead. This path also sends no sample time and awaits no
            // reply.
            RefMain.connection.WriteComm("td", true);

            RefMain.singleMeas.Enable(false);
            RefMain.trackingBuffering.Enable(false, false);
            RefMain.bTrackingStarted = true;
         }

         else
         {
            // other devices
            tbSampleTimeTr.Text = tbSampleTimeTr.Text.Replace(",", ".");

            // Detect module ID
            int nModuleID = RefMain.connection.ModuleID;
            int nVal = 0;

            // D_SERIES scales the sample time by 1000 and the others by 100, so "2" gives 2000 or
            // 200. Convert.ToInt32 rounds half to even. The text holds a dot as its decimal point
            // now, whatever the culture. Empty or non-numeric text, or a value too large, is
            // refused with a message and the box is usable again.
            try
            {
               if (RefMain.deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
               {
                  nVal = Convert.ToInt32(Convert.ToSingle(tbSampleTimeTr.Text, CultureInfo.InvariantCulture) * 1000);
               }
               else
               {
                  nVal = Convert.ToInt32(Convert.ToSingle(tbSampleTimeTr.Text, CultureInfo.InvariantCulture) * 100);
               }
            }
            catch (FormatException)
            {
               // The start is abandoned here. The buttons were never changed, so Start stays
               // usable.
               tbSampleTimeTr.Enabled = true;
               MessageBox.Show(RefMain.ResMsg.GetString("FormatCheck_Line1"), RefMain.ResMsg.GetString("FormatCheck_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
               return;
            }
            catch (OverflowException)
            {
               tbSampleTimeTr.Enabled = true;
               MessageBox.Show(RefMain.ResMsg.GetString("SampleTimeCheck_Line1"), RefMain.ResMsg.GetString("SampleTimeCheck_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
               return;
            }

            if (m_bUser)   // user tracking starting
            {
               // With module 3 and nVal 200 this sends "s3uh+200" and waits for "g3uh+". Only a
               // result of 2 together with device error 212 aborts. Any other outcome is treated
               // as a successful start.
               if (RefMain.connection.WaitForAnswer("s" + nModuleID.ToString() + "uh+" + nVal.ToString(),
                    "g" + nModuleID.ToString() + "uh+", AnswerTimeOut, false) == 2 &&
                    RefMain.connection.GetPrevErrorCode() == 212)
               {
                  Enable(true);
                  tbSampleTimeTr.Enabled = true;
                  return;
               }

               // Tracking now owns the device, so the user single-measurement and buffering panels
               // are locked. Enable(false, false) disables only the buffering group box and leaves
               // its children as they were.
               RefMain.UserSingleMeas.Enable(false);
               RefMain.UserTrackingBuffering.Enable(false, false);

               RefMain.connection.bUserTracking = true;
               // bUserDist is cleared in both modes; bUserTracking tells the connection which mode
               // is running.
               RefMain.connection.bUserDist = false;
               RefMain.bUserTrackingStarted = true;
            }
            else   // single sensor tracking starting
            {
               // The single-sensor form is "s3h+200", answered by "g3h+", with the same abort rule
               // as the user form.
               if (RefMain.connection.WaitForAnswer("s" + nModuleID.ToString() + "h+" + nVal.ToString(),
                   "g" + nModuleID.ToString() + "h+", AnswerTimeOut, false) == 2 &&
                   RefMain.connection.GetPrevErrorCode() == 212)
               {
                  Enable(true);
                  tbSampleTimeTr.Enabled = true;
                  return;
               }

               RefMain.singleMeas.Enable(false);
               RefMain.trackingBuffering.Enable(false, false);

               RefMain.connection.bUserTracking = false;
               RefMain.connection.bUserDist = false;
               RefMain.bTrackingStarted = true;
            }
         }

         // Every successful path reaches this point, including the two fixed-command generations.
         btStartTracking.Enabled = false;
         btStopTracking.Enabled = true;
      }


      /// <summary>
      /// All four start flags on frmMain are cleared, whichever mode started, so any start button
      /// passes the guard afterwards.
      /// </summary>
      private void btStopTracking_Click(object sender, System.EventArgs e)
      {
         RefMain.bTrackingStarted = false;
         RefMain.bUserTrackingStarted = false;
         RefMain.bAutoStartConfigStarted = false;
         RefMain.bUserAutoStartConfigStarted = false;

         tbSampleTimeTr.Enabled = true;

         if (RefMain.deviceGeneration == PageEnable.DeviceGeneration.CALROREX_A ||
             RefMain.deviceGeneration == PageEnable.DeviceGeneration.LSM_3 ||
             RefMain.deviceGeneration == PageEnable.DeviceGeneration.LSM4 ||
             RefMain.deviceGeneration == PageEnable.DeviceGeneration.ELM4)
         {
            // The older generations share one plain "c" stop and restore the single-sensor panels,
            // even in user mode.
            RefMain.connection.WriteComm("c", true);

            RefMain.singleMeas.Enable(true);
            RefMain.trackingBuffering.Enable(true, false);
         }
         else
         {
            // Detect module ID
            int nModuleID = RefMain.connection.ModuleID;
            // Module 3 gives "s3c". The buffering panel is re-enabled with its own started flag,
            // so a buffering run that is still active keeps its Stop button usable.
            RefMain.connection.WriteComm("s" + nModuleID.ToString() + "c", true);

            if (m_bUser)
            {
               RefMain.UserSingleMeas.Enable(true);
               RefMain.UserTrackingBuffering.Enable(true, RefMain.bUserTrackingBufferingStarted);
               RefMain.connection.bUserTracking = false;
            }
            else
            {
               RefMain.singleMeas.Enable(true);
               RefMain.trackingBuffering.Enable(true, RefMain.bTrackingBufferingStarted);
               RefMain.connection.bUserTracking = false;
            }
         }

         btStartTracking.Enabled = true;
         btStopTracking.Enabled = false;
      }


      /// <summary>
      /// The unit control hides its dims only in user mode with a user output protocol. The title
      /// then gets " h" for CALROREX_A and LSM_3 and " sNh" for the others.
      /// </summary>
      private void Tracking_VisibleChanged(object sender, System.EventArgs e)
      {
         if (m_bUser)
         {
            if (RefMain.outputProtocol.HasUserOutputProtocol())
            {
               measUnitControl_Tracking.HideDims();
            }
            else
            {
               measUnitControl_Tracking.ShowDims();
            }
         }
         else 
         {
            measUnitControl_Tracking.ShowDims();
         }

         if (RefMain != null)
         {
            if (RefMain.deviceGeneration == PageEnable.DeviceGeneration.CALROREX_A ||
                RefMain.deviceGeneration == PageEnable.DeviceGeneration.LSM_3)
            {
               // CALROREX-A or LSM3
               gbSingleSensorTracking.Text = gbSingleSensorTracking.Text.Replace(" sNh", " h");
            }
            else
            {
               // LSM4
               gbSingleSensorTracking.Text = gbSingleSensorTracking.Text.Replace(" h", " sNh");
            }
         }
      }

   }   // End Of Class
}
