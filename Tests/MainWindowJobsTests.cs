using System.IO;
using System.Windows.Forms;
using BraveNo;
using Xunit;
using static Tests.FormDriver;

namespace Tests
{
	/// <summary>Configuration files, load from / download to device, defaults, About, closing.</summary>
	public class MainWindowJobsTests
	{
		static MainWindow Connected(string generation)
		{
			MainWindow main = new MainWindow(17, "--generation " + generation);
			Assert.True(main.Connection.CheckConnection());
			return main;
		}

		static string Stored(MainWindow main, string name)
		{
			Assert.Equal(1, main.Connection.WaitForAnswer("s0" + name, "g0" + name, 300, false));
			return main.Form.sMoreAnswer;
		}

		/// <summary>Answers a file dialog with the given file and its Open button.</summary>
		static void ChooseFile(Form dialog, string file)
		{
			foreach (Control c in All(dialog))
				if (c is ComboBox && c.Visible && c.Enabled)
					c.Text = file;
			foreach (Control c in All(dialog))
				if (c is Button && c.Text.Replace("&", "") == "Open")
					((Button)c).PerformClick();
		}

		static System.Collections.Generic.IEnumerable<Control> All(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				yield return c;
				foreach (Control d in All(c))
					yield return d;
			}
		}

		[Fact]
		public void ConfigurationFileKeepsEveryPageAndTheDistanceJumpSwitch()
		{
			using (MainWindow main = Connected("D_SERIES"))
			{
				string file = Path.GetFullPath("test.cfg");
				AdditionalFeatures jump = Field<AdditionalFeatures>(main.Form, "additionalFeatures");
				main.Form.analog.SetMinMaxDist(150, 2500);
				Field<Filter>(main.Form, "filter").SetFilter(20, 2, 3);
				main.Form.dOut.SetLevelOn1(1500);
				jump.SetDistanceJump(250);
				Call(main.Form, "WriteConfigFile", file);

				main.Form.analog.SetMinMaxDist(0, 0);
				Field<Filter>(main.Form, "filter").SetFilter(0, 0, 0);
				main.Form.dOut.SetLevelOn1(0);
				jump.SetDistanceJump(0);
				Call(main.Form, "ReadConfigFile", file);
				Assert.Equal(2500f, main.Form.analog.GetMaxDist());
				Assert.Equal(20, Field<Filter>(main.Form, "filter").GetFilterLen());
				Assert.Equal(1500f, main.Form.dOut.GetLevelOn1());
				Assert.Equal(250, jump.GetDistanceJump());

				Field<RadioButton>(jump, "rbOffDistanceJump").Checked = true;
				Call(main.Form, "WriteConfigFile", file);
				Call(main.Form, "ReadConfigFile", file);
				Assert.True(Field<RadioButton>(jump, "rbOffDistanceJump").Checked);
				File.Delete(file);
			}
		}

		[Fact]
		public void DownloadFileToDeviceSendsTheStoredFieldsAndSaves()
		{
			using (MainWindow main = Connected("D_SERIES"))
			{
				string file = Path.GetFullPath("download.cfg");
				main.Form.analog.SetMinMaxDist(150, 2500);
				Field<Filter>(main.Form, "filter").SetFilter(20, 2, 3);
				Call(main.Form, "WriteConfigFile", file);

				Answering(() => Click(main.Form, "dwnlFileToDevice_Click"), dialog => ChooseFile(dialog, file));
				Assert.Equal("+00001500+00025000", Stored(main, "v"));
				Assert.Equal("+20+02+03", Stored(main, "fi"));
				File.Delete(file);
			}
		}

		[Fact]
		public void LoadFromDeviceWithoutAnswerReportsAndKeepsThePages()
		{
			using (MainWindow main = Connected("D_SERIES"))
			{
				main.Form.analog.SetMinMaxDist(150, 2500);
				main.Connection.Disconnect();
				Assert.Single(Answering(() => Click(main.Form, "mILoadfromDev_Click")));
				Assert.Equal(2500f, main.Form.analog.GetMaxDist());
			}
		}

		[Fact]
		public void ResetButtonOfEdsCRestoresTheDefaultsAndReconnects()
		{
			using (MainWindow main = Connected("EDS_C"))
			{
				Assert.Equal(1, main.Connection.WaitForAnswer("s0vm+0", "g0vm?", 300, false));
				Click(main.Form, "btDefault_Click");
				main.Pump(2500);
				Assert.True(main.Connection.IsConnected());
				Assert.Equal("+1", Stored(main, "vm"));
			}
		}

		[Fact]
		public void AboutShowsTheUnbrandedTexts()
		{
			using (MainWindow main = Connected("D_SERIES"))
			{
				string texts = "";
				Answering(() => Click(main.Form, "mnuAbout_Click"), box =>
				{
					foreach (Control c in box.Controls)
						if (c.Visible)
							texts += c.Text + "|";
				});
				Assert.Contains("Laser Configuration Utility|", texts);
				Assert.Contains("Version 2.4.1|", texts);
				Assert.Contains("Distance Laser Sensor|", texts);
			}
		}

		[Fact]
		public void ClosingAsksToSaveStopsReadOutsAndClosesThePort()
		{
			using (MainWindow main = Connected("D_SERIES"))
			{
				Assert.Single(Answering(() => main.Form.Close()));
				Assert.Equal(0, main.Connection.WaitForAnswer("s0c", "g0?", 200, false));
			}
		}
	}
}
