/*
 * Reads and clears a device's error stack through the parent form's connection, and shows each
 * returned code with a text description in a fixed set of list rows. The parent must be passed to
 * SetMain before either button is clicked, and Init must be called before visibility changes have
 * any effect. Both button handlers first stop the parent's tracking, buffering and auto-start
 * readouts, then send their command and reset the rows. Reading then parses the parent's
 * sMoreAnswer string, a '+'-separated list of codes, into the rows.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraveNo
{
	/// <summary>
	/// Summary description for ErrorStack.
	/// </summary>
	public class ErrorStack : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Stays false until Init is called, so VisibilityChanged does nothing before then.
		/// </summary>
		private bool m_bInit;

		// Ref to the parent form
		private frmMain RefMain;
        /// <summary>
        /// Timeout passed to WaitForAnswer for the pre-commands and the clear command. The read
        /// command passes a literal 400 instead.
        /// </summary>
        private const int AnswerTimeOut = 200;

		private System.Windows.Forms.Button btClearErrorStack;
		private System.Windows.Forms.Button btgetErrorStack;
		private System.Windows.Forms.Label lbNumbersDescription;
		/// <summary>
		/// Its rows come from the designer resources. The number of rows caps how many codes can be
		/// shown.
		/// </summary>
		private System.Windows.Forms.ListView lvErrors1;
		private System.Windows.Forms.ColumnHeader Nb;
		private System.Windows.Forms.ColumnHeader Errors;
		private System.Windows.Forms.ColumnHeader Description;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ErrorStack()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			try
			{
				// Adds three blank sub-items to each resource-loaded row so that SubItems[1] and
				// SubItems[2] exist for FillErrors and the parse loop. Any exception here is
				// swallowed.
				for (int i=0; i<lvErrors1.Items.Count;i++)
				{
					lvErrors1.Items[i].SubItems.Add(" ");
					lvErrors1.Items[i].SubItems.Add(" ");
					lvErrors1.Items[i].SubItems.Add(" ");
				}
			}
			catch(Exception)
			{		
			}
		}

		public void SetMain(frmMain FrmMain)
		{
			RefMain = FrmMain;
		}

        // Initialisation of the component after connection to the terminal   
		public void Init()
		{
			m_bInit = true;
		}

		private void btgetErrorStack_Click(object sender, System.EventArgs e)
		{
			// loads the error stack into the listViewControl
			try
			{
				// The tab control stays disabled while the read runs. It is re-enabled after the
				// try/catch, so it comes back even when the read fails.
				RefMain.tabMain.Enabled = false;

				// EDS_C devices get an extra command first. A WaitForAnswer result of 0 counts as
				// no reply.
				if (RefMain.deviceGeneration == PageEnable.DeviceGeneration.EDS_C)
				{
					if (RefMain.connection.WaitForAnswer("s0c","g0?",AnswerTimeOut,true)==0) //si pas de reponse
					{
						throw new System.ApplicationException("no answer");	
					}			
				}
				string sID = RefMain.connection.ModuleID.ToString();
				// The command strings are built from the module ID. The codes are read from
				// sMoreAnswer after this call returns.
				if (RefMain.connection.WaitForAnswer("s"+sID+"re","g"+sID+"re",400,true)==0) //si pas de reponse
				{
					throw new System.ApplicationException("no answer");	
				}	

				// To solve the FIFO problem we stop the trackingBuffering and empty the buffer
				RefMain.bTrackingStarted = false ;
				RefMain.bUserTrackingStarted = false ;
				RefMain.bTrackingBufferingStarted = false ;
				RefMain.bUserTrackingBufferingStarted = false ;
				RefMain.bAutoStartConfigStarted = false;
				RefMain.bUserAutoStartConfigStarted = false;
				RefMain.AutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
				RefMain.autoStart.unCheck();
				RefMain.UserAutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
				RefMain.UserAutoStart.unCheck();
				RefMain.trackingBuffering.trackingbufferingControl.StopReadOut();
				RefMain.UserTrackingBuffering.trackingbufferingControl.StopReadOut();
				RefMain.AutoStartConfigBufferingControl.StopReadOut();
				RefMain.UserAutoStartConfigBufferingControl.StopReadOut();
				
				//reset Listview values to "---"
				FillErrors("---");
				// Delete ? to ease the loop process
				int i=RefMain.sMoreAnswer.IndexOf('?');
				if (i != -1)
				{
					RefMain.sMoreAnswer = RefMain.sMoreAnswer.Remove(i,1);
				}
				// Add + to ease the extraction process
				RefMain.sMoreAnswer+="+";
			
				// extract value until + to fill the listview 'lvErrors1'
				int a = 0;
				// For example, "?12+200" becomes "12+200+". The segment 0..2 puts 12 in row 0, the
				// segment 3..6 puts 200 in row 1, then IndexOf returns -1 and the loop ends.
				int b = RefMain.sMoreAnswer.IndexOf('+', a);
				int j = 0;

				while ((b!=-1))
				{
					if (j >= lvErrors1.Items.Count)
						break;
					int RetValue;
					// Empty segments such as "++" are skipped without using up a row.
					if ((b!= a))
					{
						// Text that is not a number, or a value outside the Int16 range, throws.
						// The status-text branch reports it, and the rows filled so far keep their
						// values.
						RetValue = Convert.ToInt16(RefMain.sMoreAnswer.Substring(a, b-a),10);
						lvErrors1.Items[j].SubItems[0].Text = (j+1).ToString();
						lvErrors1.Items[j].SubItems[1].Text = RetValue.ToString();
						lvErrors1.Items[j].SubItems[2].Text = GetErrorDescription(RetValue);
						j++;
					}
					a=b+1;
					b = RefMain.sMoreAnswer.IndexOf ('+', a);
				}	
			}
			catch (Exception exception)
			{		
				// This test compares message text, so every "no answer" throw must use that exact
				// string to get the dialog.
				if (exception.Message == "no answer")
				{
					MessageBox.Show(RefMain.ResMsg.GetString("VersionError_Line1") + "\r\n" + RefMain.ResMsg.GetString("DownloadError_Line2") + "\r\n" + RefMain.ResMsg.GetString("DownloadError_Line3"),RefMain.ResMsg.GetString("VersionError_Title"),MessageBoxButtons.OK,MessageBoxIcon.Exclamation);         	
				}
				else
					RefMain.SetStatusText("btgetErrorStack_Click: " + exception.Message,"Error",SEVERITY.Error);
			}
			RefMain.tabMain.Enabled = true;
		}

		/// <summary>
		/// Known codes map to the resource key "Error_" plus the code. Any other code gets the
		/// Error_Else text followed by BrandLabel. If a lookup throws, for example because RefMain
		/// is null, a fixed English string is returned.
		/// </summary>
		private string GetErrorDescription(int iErrorCode)
		{
			try
			{
			switch (iErrorCode)
			{
				case 200:
					return RefMain.ResErr.GetString("Error_200");
				case 203:
					return RefMain.ResErr.GetString("Error_203");
				case 210:
					return RefMain.ResErr.GetString("Error_210");
				case 211:
					return RefMain.ResErr.GetString("Error_211");
				case 212:
					return RefMain.ResErr.GetString("Error_212");
				case 220:
					return RefMain.ResErr.GetString("Error_220");
				case 230:
					return RefMain.ResErr.GetString("Error_230");
				case 231:
					return RefMain.ResErr.GetString("Error_231");
				case 232:
					return RefMain.ResErr.GetString("Error_232");
				case 233:
					return RefMain.ResErr.GetString("Error_233");
				case 234:
					return RefMain.ResErr.GetString("Error_234");
				case 236:
					return RefMain.ResErr.GetString("Error_236");
				case 252:
					return RefMain.ResErr.GetString("Error_252");
				case 253:
					return RefMain.ResErr.GetString("Error_253");
				case 254:
					return RefMain.ResErr.GetString("Error_254");
				case 255:
					return RefMain.ResErr.GetString("Error_255");
				case 256:
					return RefMain.ResErr.GetString("Error_256");
				case 257:
					return RefMain.ResErr.GetString("Error_257");
				case 260:
					return RefMain.ResErr.GetString("Error_260");
				case 360:
					return RefMain.ResErr.GetString("Error_360");
				case 361:
					return RefMain.ResErr.GetString("Error_361");
				case 0:
					return RefMain.ResErr.GetString("Error_0");
				default:
					return RefMain.ResErr.GetString("Error_Else")+" "+RefMain.BrandLabel;
			}
			}
			catch (Exception)
			{
				return "Unknown error.";
			}

		}

		/// <summary>
		/// Overwrites the number, code and description columns of every row. It needs the sub-items
		/// added in the constructor.
		/// </summary>
		private void FillErrors(string s)
		{
			for (int i=0; i<lvErrors1.Items.Count;i++)
			{
				lvErrors1.Items[i].Text = s;
				lvErrors1.Items[i].SubItems[1].Text = s;
				lvErrors1.Items[i].SubItems[2].Text = s;
				
			}
		}

		private void btClearErrorStack_Click(object sender, System.EventArgs e)
		{
			// Empties the error stack and fills the listViewControl with empty values
		
			try
			{
				// Follows the same pattern as the read, but sends the buffering stop before the
				// clear command instead of after it.
				if (RefMain.deviceGeneration == PageEnable.DeviceGeneration.EDS_C)
				{
					if (RefMain.connection.WaitForAnswer("s0c","g0?",AnswerTimeOut,true)==0) //si pas de reponse
					{
						throw new System.ApplicationException("no answer");	
					}			
				}

				// To solve the FIFO problem we stop the trackingBuffering and empty the buffer
				RefMain.bTrackingStarted = false ;
				RefMain.bUserTrackingStarted = false ;
				RefMain.bTrackingBufferingStarted = false ;
				RefMain.bUserTrackingBufferingStarted = false ;
				RefMain.bAutoStartConfigStarted = false;
				RefMain.bUserAutoStartConfigStarted = false;
				RefMain.AutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
				RefMain.autoStart.unCheck();
				RefMain.UserAutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
				RefMain.UserAutoStart.unCheck();
				RefMain.trackingBuffering.trackingbufferingControl.StopReadOut();
				RefMain.UserTrackingBuffering.trackingbufferingControl.StopReadOut();
				RefMain.AutoStartConfigBufferingControl.StopReadOut();
				RefMain.UserAutoStartConfigBufferingControl.StopReadOut();

				string sID = RefMain.connection.ModuleID.ToString();
				// The rows are reset to "---" only when the device answers. On a failure they keep
				// their previous contents.
				if (RefMain.connection.WaitForAnswer("s"+sID+"ce","g"+sID+"ce",AnswerTimeOut,true)==0) //no answer
				{
					throw new System.ApplicationException("no answer");	
				}	

				//reset Listview values to "---"
				FillErrors("---");
			}
			catch (Exception exception)
			{	
				if (exception.Message == "no answer")
				{
					MessageBox.Show(RefMain.ResMsg.GetString("VersionError_Line1") + "\r\n" + RefMain.ResMsg.GetString("DownloadError_Line2") + "\r\n" + RefMain.ResMsg.GetString("DownloadError_Line3"),RefMain.ResMsg.GetString("VersionError_Title"),MessageBoxButtons.OK,MessageBoxIcon.Exclamation);         	
				}
				else
					RefMain.SetStatusText("btClearErrorStack_Click: " + exception.Message,"Error",SEVERITY.Error);
			}
		}

		/// <summary>
		/// VisibleChanged fires on hiding as well as on showing. For the supported generations,
		/// each change resets the rows to "???" and discards values that were read earlier.
		/// </summary>
		private void VisibilityChanged(object sender, System.EventArgs e)
		{
			if (m_bInit)
			{
				// to enable button to check the behaviour of the device 
				switch (RefMain.deviceGeneration)
				{
					case PageEnable.DeviceGeneration.FLS_C:
					case PageEnable.DeviceGeneration.EDS_C:
					// These are the only generations that get the error-stack controls. All others
					// hide the buttons, the label and the list.
					case PageEnable.DeviceGeneration.D_SERIES:
						btgetErrorStack.Visible = true;
						btClearErrorStack.Visible = true;
						btgetErrorStack.Enabled = true;
						btClearErrorStack.Enabled = true;
						lbNumbersDescription.Visible = true;
						lvErrors1.Visible = true;
						FillErrors("???"); 
						break;     
					default:
						btgetErrorStack.Visible = false;
						btClearErrorStack.Visible = false;
						lvErrors1.Visible = false;
						lbNumbersDescription.Visible = false;
						break;     
				}
				// Repaints the control at once so the new visibility and the placeholder text
				// appear without waiting for the next paint.
				this.Update();
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container is released only on an explicit dispose, not during finalization.
			if( disposing )
			{
				if(components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorStack));
            this.btClearErrorStack = new System.Windows.Forms.Button();
            this.btgetErrorStack = new System.Windows.Forms.Button();
            this.lbNumbersDescription = new System.Windows.Forms.Label();
            this.lvErrors1 = new System.Windows.Forms.ListView();
            this.Nb = new System.Windows.Forms.ColumnHeader();
            this.Errors = new System.Windows.Forms.ColumnHeader();
            this.Description = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // btClearErrorStack
            // 
            resources.ApplyResources(this.btClearErrorStack, "btClearErrorStack");
            this.btClearErrorStack.Name = "btClearErrorStack";
            this.btClearErrorStack.Click += new System.EventHandler(this.btClearErrorStack_Click);
            // 
            // btgetErrorStack
            // 
            resources.ApplyResources(this.btgetErrorStack, "btgetErrorStack");
            this.btgetErrorStack.Name = "btgetErrorStack";
            this.btgetErrorStack.Click += new System.EventHandler(this.btgetErrorStack_Click);
            // 
            // lbNumbersDescription
            // 
            resources.ApplyResources(this.lbNumbersDescription, "lbNumbersDescription");
            this.lbNumbersDescription.Name = "lbNumbersDescription";
            // 
            // lvErrors1
            // 
            resources.ApplyResources(this.lvErrors1, "lvErrors1");
            this.lvErrors1.AutoArrange = false;
            this.lvErrors1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Nb,
            this.Errors,
            this.Description});
            this.lvErrors1.GridLines = true;
            this.lvErrors1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvErrors1.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors1.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors1.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors1.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors1.Items3"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors1.Items4"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors1.Items5"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors1.Items6"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors1.Items7"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors1.Items8"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors1.Items9"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors1.Items10"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors1.Items11"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors1.Items12"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors1.Items13"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors1.Items14"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors1.Items15")))});
            this.lvErrors1.MultiSelect = false;
            this.lvErrors1.Name = "lvErrors1";
            this.lvErrors1.UseCompatibleStateImageBehavior = false;
            this.lvErrors1.View = System.Windows.Forms.View.Details;
            // 
            // Nb
            // 
            resources.ApplyResources(this.Nb, "Nb");
            // 
            // Errors
            // 
            resources.ApplyResources(this.Errors, "Errors");
            // 
            // Description
            // 
            resources.ApplyResources(this.Description, "Description");
            // 
            // ErrorStack
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.lvErrors1);
            this.Controls.Add(this.lbNumbersDescription);
            this.Controls.Add(this.btClearErrorStack);
            this.Controls.Add(this.btgetErrorStack);
            this.Name = "ErrorStack";
            this.VisibleChanged += new System.EventHandler(this.VisibilityChanged);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
