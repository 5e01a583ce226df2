/*
 * Shows a distance in a label and lets the user pick mm, cm or m by radio button. Each unit maps
 * to a gain (0.1, 0.01, 0.0001) kept in DistGain, which SetDist uses both to scale raw values and
 * to choose the number of decimals. Switching units reparses the displayed text, divides out the
 * old gain and redisplays the value with the new one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace BraveNo
{
	public class MeasUnitControl : UserControl
	{
		#region "Data Fields"

		/// <summary>
		/// Starts at 0.1, matching mm, which the designer checks by default.
		/// </summary>
		float DistGain = 0.1f;
		
		#endregion
		#region "Windows Form Designer generated code"

		private Container components;
		internal Label lbDist;
		internal RadioButton rbUnitM;
		internal RadioButton rbUnitCm;
		internal RadioButton rbUnitMm;

		#endregion

		public MeasUnitControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Distance value 
		/// </summary>
		public void SetDist(float MsgValue, bool bGain)
		{
			string MsgOut = "0";

			float Distance = MsgValue;
			// Raw 1234 with bGain at gain 0.1 gives "123.4". Only the three known gains pick a
			// format; any other gain leaves "0" in the label.
			if (bGain == true)
			{
				Distance *= DistGain;
			}

			//Display value depending on resolution
			if (Math.Abs(DistGain - 0.1f) < 0.001f)
			{
				MsgOut = String.Format("{0:0.0}", Distance);
			}
			else if (Math.Abs(DistGain - 0.01f) < 0.0001f)
			{
				MsgOut = String.Format("{0:0.00}", Distance);
			}
			else if (Math.Abs(DistGain - 0.0001f) < 0.00001f)
			{
				MsgOut = String.Format("{0:0.0000}", Distance);
			}
			lbDist.Text = MsgOut;
		}

		public void HideDims()
		{
			rbUnitM.Hide();
			rbUnitCm.Hide();
			rbUnitMm.Hide();
		}

		public void ShowDims()
		{
			rbUnitM.Show();
			rbUnitCm.Show();
			rbUnitMm.Show();
		}

		public void SetCheckUnit(byte Unit)
		{
			// Codes are 1 mm, 2 cm, 3 m. Any other value leaves the selection unchanged.
			switch (Unit)
			{
				case 1:
					rbUnitMm.Checked = true;
					return;
				case 2:
					rbUnitCm.Checked = true;
					return;
				case 3:
					rbUnitM.Checked = true;
					return;
			}
		}

		public byte GetCheckUnit()
		{
			// Uses the same codes as SetCheckUnit and returns 0 when no button is checked.
			byte Unit = 0;
			if	(rbUnitMm.Checked)
			{
				Unit = 1;				
			}
			else if	(rbUnitCm.Checked)
			{
				Unit = 2;				
			}
			else if	(rbUnitM.Checked)
			{
				Unit = 3;				
			}
			return Unit;
		}

		#region "Event Handler"
		#region "Dispose"
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if( components != null )
				{
                    components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region "InitializeComponent"
		private void InitializeComponent()
		{
			System.Resources.ResourceManager MeasUnitControlResources = new System.Resources.ResourceManager(typeof(MeasUnitControl));
			this.lbDist = new System.Windows.Forms.Label();
			this.rbUnitM = new System.Windows.Forms.RadioButton();
			this.rbUnitCm = new System.Windows.Forms.RadioButton();
			this.rbUnitMm = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// lbDist
			// 
			this.lbDist.AccessibleDescription = MeasUnitControlResources.GetString("lbDist.AccessibleDescription");
			this.lbDist.AccessibleName = MeasUnitControlResources.GetString("lbDist.AccessibleName");
			this.lbDist.Anchor = ((System.Windows.Forms.AnchorStyles)(MeasUnitControlResources.GetObject("lbDist.Anchor")));
			this.lbDist.AutoSize = ((bool)(MeasUnitControlResources.GetObject("lbDist.AutoSize")));
			this.lbDist.BackColor = System.Drawing.SystemColors.ControlLight;
			this.lbDist.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbDist.Dock = ((System.Windows.Forms.DockStyle)(MeasUnitControlResources.GetObject("lbDist.Dock")));
			this.lbDist.Enabled = ((bool)(MeasUnitControlResources.GetObject("lbDist.Enabled")));
			this.lbDist.Font = ((System.Drawing.Font)(MeasUnitControlResources.GetObject("lbDist.Font")));
			this.lbDist.Image = ((System.Drawing.Image)(MeasUnitControlResources.GetObject("lbDist.Image")));
			this.lbDist.ImageAlign = ((System.Drawing.ContentAlignment)(MeasUnitControlResources.GetObject("lbDist.ImageAlign")));
			this.lbDist.ImageIndex = ((int)(MeasUnitControlResources.GetObject("lbDist.ImageIndex")));
			this.lbDist.ImeMode = ((System.Windows.Forms.ImeMode)(MeasUnitControlResources.GetObject("lbDist.ImeMode")));
			this.lbDist.Location = ((System.Drawing.Point)(MeasUnitControlResources.GetObject("lbDist.Location")));
			this.lbDist.Name = "lbDist";
			this.lbDist.RightToLeft = ((System.Windows.Forms.RightToLeft)(MeasUnitControlResources.GetObject("lbDist.RightToLeft")));
			this.lbDist.Size = ((System.Drawing.Size)(MeasUnitControlResources.GetObject("lbDist.Size")));
			this.lbDist.TabIndex = ((int)(MeasUnitControlResources.GetObject("lbDist.TabIndex")));
			this.lbDist.Text = MeasUnitControlResources.GetString("lbDist.Text");
			this.lbDist.TextAlign = ((System.Drawing.ContentAlignment)(MeasUnitControlResources.GetObject("lbDist.TextAlign")));
			this.lbDist.Visible = ((bool)(MeasUnitControlResources.GetObject("lbDist.Visible")));
			// 
			// rbUnitM
			// 
			this.rbUnitM.AccessibleDescription = MeasUnitControlResources.GetString("rbUnitM.AccessibleDescription");
			this.rbUnitM.AccessibleName = MeasUnitControlResources.GetString("rbUnitM.AccessibleName");
			this.rbUnitM.Anchor = ((System.Windows.Forms.AnchorStyles)(MeasUnitControlResources.GetObject("rbUnitM.Anchor")));
			this.rbUnitM.Appearance = ((System.Windows.Forms.Appearance)(MeasUnitControlResources.GetObject("rbUnitM.Appearance")));
			this.rbUnitM.BackgroundImage = ((System.Drawing.Image)(MeasUnitControlResources.GetObject("rbUnitM.BackgroundImage")));
			this.rbUnitM.CheckAlign = ((System.Drawing.ContentAlignment)(MeasUnitControlResources.GetObject("rbUnitM.CheckAlign")));
			this.rbUnitM.Dock = ((System.Windows.Forms.DockStyle)(MeasUnitControlResources.GetObject("rbUnitM.Dock")));
			this.rbUnitM.Enabled = ((bool)(MeasUnitControlResources.GetObject("rbUnitM.Enabled")));
			this.rbUnitM.FlatStyle = ((System.Windows.Forms.FlatStyle)(MeasUnitControlResources.GetObject("rbUnitM.FlatStyle")));
			this.rbUnitM.Font = ((System.Drawing.Font)(MeasUnitControlResources.GetObject("rbUnitM.Font")));
			this.rbUnitM.Image = ((System.Drawing.Image)(MeasUnitControlResources.GetObject("rbUnitM.Image")));
			this.rbUnitM.ImageAlign = ((System.Drawing.ContentAlignment)(MeasUnitControlResources.GetObject("rbUnitM.ImageAlign")));
			this.rbUnitM.ImageIndex = ((int)(MeasUnitControlResources.GetObject("rbUnitM.ImageIndex")));
			this.rbUnitM.ImeMode = ((System.Windows.Forms.ImeMode)(MeasUnitControlResources.GetObject("rbUnitM.ImeMode")));
			this.rbUnitM.Location = ((System.Drawing.Point)(MeasUnitControlResources.GetObject("rbUnitM.Location")));
			this.rbUnitM.Name = "rbUnitM";
			this.rbUnitM.RightToLeft = ((System.Windows.Forms.RightToLeft)(MeasUnitControlResources.GetObject("rbUnitM.RightToLeft")));
			this.rbUnitM.Size = ((System.Drawing.Size)(MeasUnitControlResources.GetObject("rbUnitM.Size")));
			this.rbUnitM.TabIndex = ((int)(MeasUnitControlResources.GetObject("rbUnitM.TabIndex")));
			this.rbUnitM.Text = MeasUnitControlResources.GetString("rbUnitM.Text");
			this.rbUnitM.TextAlign = ((System.Drawing.ContentAlignment)(MeasUnitControlResources.GetObject("rbUnitM.TextAlign")));
			this.rbUnitM.Visible = ((bool)(MeasUnitControlResources.GetObject("rbUnitM.Visible")));
			this.rbUnitM.CheckedChanged += new System.EventHandler(this.rbUnitM_CheckedChanged);
			// 
			// rbUnitCm
			// 
			this.rbUnitCm.AccessibleDescription = MeasUnitControlResources.GetString("rbUnitCm.AccessibleDescription");
			this.rbUnitCm.AccessibleName = MeasUnitControlResources.GetString("rbUnitCm.AccessibleName");
			this.rbUnitCm.Anchor = ((System.Windows.Forms.AnchorStyles)(MeasUnitControlResources.GetObject("rbUnitCm.Anchor")));
			this.rbUnitCm.Appearance = ((System.Windows.Forms.Appearance)(MeasUnitControlResources.GetObject("rbUnitCm.Appearance")));
			this.rbUnitCm.BackgroundImage = ((System.Drawing.Image)(MeasUnitControlResources.GetObject("rbUnitCm.BackgroundImage")));
			this.rbUnitCm.CheckAlign = ((System.Drawing.ContentAlignment)(MeasUnitControlResources.GetObject("rbUnitCm.CheckAlign")));
			this.rbUnitCm.Dock = ((System.Windows.Forms.DockStyle)(MeasUnitControlResources.GetObject("rbUnitCm.Dock")));
			this.rbUnitCm.Enabled = ((bool)(MeasUnitControlResources.GetObject("rbUnitCm.Enabled")));
			this.rbUnitCm.FlatStyle = ((System.Windows.Forms.FlatStyle)(MeasUnitControlResources.GetObject("rbUnitCm.FlatStyle")));
			this.rbUnitCm.Font = ((System.Drawing.Font)(MeasUnitControlResources.GetObject("rbUnitCm.Font")));
			this.rbUnitCm.Image = ((System.Drawing.Image)(MeasUnitControlResources.GetObject("rbUnitCm.Image")));
			this.rbUnitCm.ImageAlign = ((System.Drawing.ContentAlignment)(MeasUnitControlResources.GetObject("rbUnitCm.ImageAlign")));
			this.rbUnitCm.ImageIndex = ((int)(MeasUnitControlResources.GetObject("rbUnitCm.ImageIndex")));
			this.rbUnitCm.ImeMode = ((System.Windows.Forms.ImeMode)(MeasUnitControlResources.GetObject("rbUnitCm.ImeMode")));
			this.rbUnitCm.Location = ((System.Drawing.Point)(MeasUnitControlResources.GetObject("rbUnitCm.Location")));
			this.rbUnitCm.Name = "rbUnitCm";
			this.rbUnitCm.RightToLeft = ((System.Windows.Forms.RightToLeft)(MeasUnitControlResources.GetObject("rbUnitCm.RightToLeft")));
			this.rbUnitCm.Size = ((System.Drawing.Size)(MeasUnitControlResources.GetObject("rbUnitCm.Size")));
			this.rbUnitCm.TabIndex = ((int)(MeasUnitControlResources.GetObject("rbUnitCm.TabIndex")));
			this.rbUnitCm.Text = MeasUnitControlResources.GetString("rbUnitCm.Text");
			this.rbUnitCm.TextAlign = ((System.Drawing.ContentAlignment)(MeasUnitControlResources.GetObject("rbUnitCm.TextAlign")));
			this.rbUnitCm.Visible = ((bool)(MeasUnitControlResources.GetObject("rbUnitCm.Visible")));
			this.rbUnitCm.CheckedChanged += new System.EventHandler(this.rbUnitCm_CheckedChanged);
			// 
			// rbUnitMm
			// 
			this.rbUnitMm.AccessibleDescription = MeasUnitControlResources.GetString("rbUnitMm.AccessibleDescription");
			this.rbUnitMm.AccessibleName = MeasUnitControlResources.GetString("rbUnitMm.AccessibleName");
			this.rbUnitMm.Anchor = ((System.Windows.Forms.AnchorStyles)(MeasUnitControlResources.GetObject("rbUnitMm.Anchor")));
			this.rbUnitMm.Appearance = ((System.Windows.Forms.Appearance)(MeasUnitControlResources.GetObject("rbUnitMm.Appearance")));
			this.rbUnitMm.BackgroundImage = ((System.Drawing.Image)(MeasUnitControlResources.GetObject("rbUnitMm.BackgroundImage")));
			this.rbUnitMm.CheckAlign = ((System.Drawing.ContentAlignment)(MeasUnitControlResources.GetObject("rbUnitMm.CheckAlign")));
			this.rbUnitMm.Checked = true;
			this.rbUnitMm.Dock = ((System.Windows.Forms.DockStyle)(MeasUnitControlResources.GetObject("rbUnitMm.Dock")));
			this.rbUnitMm.Enabled = ((bool)(MeasUnitControlResources.GetObject("rbUnitMm.Enabled")));
			this.rbUnitMm.FlatStyle = ((System.Windows.Forms.FlatStyle)(MeasUnitControlResources.GetObject("rbUnitMm.FlatStyle")));
			this.rbUnitMm.Font = ((System.Drawing.Font)(MeasUnitControlResources.GetObject("rbUnitMm.Font")));
			this.rbUnitMm.Image = ((System.Drawing.Image)(MeasUnitControlResources.GetObject("rbUnitMm.Image")));
			this.rbUnitMm.ImageAlign = ((System.Drawing.ContentAlignment)(MeasUnitControlResources.GetObject("rbUnitMm.ImageAlign")));
			this.rbUnitMm.ImageIndex = ((int)(MeasUnitControlResources.GetObject("rbUnitMm.ImageIndex")));
			this.rbUnitMm.ImeMode = ((System.Windows.Forms.ImeMode)(MeasUnitControlResources.GetObject("rbUnitMm.ImeMode")));
			this.rbUnitMm.Location = ((System.Drawing.Point)(MeasUnitControlResources.GetObject("rbUnitMm.Location")));
			this.rbUnitMm.Name = "rbUnitMm";
			this.rbUnitMm.RightToLeft = ((System.Windows.Forms.RightToLeft)(MeasUnitControlResources.GetObject("rbUnitMm.RightToLeft")));
			this.rbUnitMm.Size = ((System.Drawing.Size)(MeasUnitControlResources.GetObject("rbUnitMm.Size")));
			this.rbUnitMm.TabIndex = ((int)(MeasUnitControlResources.GetObject("rbUnitMm.TabIndex")));
			this.rbUnitMm.TabStop = true;
			this.rbUnitMm.Text = MeasUnitControlResources.GetString("rbUnitMm.Text");
			this.rbUnitMm.TextAlign = ((System.Drawing.ContentAlignment)(MeasUnitControlResources.GetObject("rbUnitMm.TextAlign")));
			this.rbUnitMm.Visible = ((bool)(MeasUnitControlResources.GetObject("rbUnitMm.Visible")));
			this.rbUnitMm.CheckedChanged += new System.EventHandler(this.rbUnitMm_CheckedChanged);
			// 
			// MeasUnitControl
			// 
			this.AccessibleDescription = MeasUnitControlResources.GetString("$this.AccessibleDescription");
			this.AccessibleName = MeasUnitControlResources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(MeasUnitControlResources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(MeasUnitControlResources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(MeasUnitControlResources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(MeasUnitControlResources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.lbDist);
			this.Controls.Add(this.rbUnitM);
			this.Controls.Add(this.rbUnitCm);
			this.Controls.Add(this.rbUnitMm);
			this.Enabled = ((bool)(MeasUnitControlResources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(MeasUnitControlResources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(MeasUnitControlResources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(MeasUnitControlResources.GetObject("$this.Location")));
			this.Name = "MeasUnitControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(MeasUnitControlResources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(MeasUnitControlResources.GetObject("$this.Size")));
			this.ResumeLayout(false);

		}
		#endregion
		#region "Control EventHandler"
		/// <summary>
		/// Each handler acts only for the button that becomes checked, so a unit switch converts
		/// once even though two buttons fire.
		/// </summary>
		private void rbUnitMm_CheckedChanged(object sender, System.EventArgs e)
		{
			if	(rbUnitMm.Checked)
			{
				UnitChanged(0.1f);
			}
		}

		private void rbUnitCm_CheckedChanged(object sender, System.EventArgs e)
		{
			if	(rbUnitCm.Checked)
			{
				UnitChanged(0.01f);
			}
		}

		private void rbUnitM_CheckedChanged(object sender, System.EventArgs e)
		{
			if	(rbUnitM.Checked)
			{
				UnitChanged(0.0001f);
			}
		}
		
		/// <summary>
		/// Change Distance unit
		/// </summary>
		private void UnitChanged(float NewDistGain)
		{
			try
			{
				// The raw value is recovered from the shown text: "123.4" at gain 0.1 is 1234,
				// which redisplays at cm gain 0.01 as "12.34". If parsing fails the exception is
				// swallowed, but DistGain has already changed, so the next SetDist uses the new
				// unit.
				float LastDist;
				float LastDistGain = DistGain;
				DistGain = NewDistGain;
				LastDist = Convert.ToSingle(lbDist.Text);
				LastDist /= LastDistGain;
				SetDist(LastDist, true);
			}
			catch (Exception)
			{
			}
		}
		#endregion
		#endregion


	}
}
