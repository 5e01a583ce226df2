/*
 * Drives the EDS_Startup Form1 through its private handlers against a DeviceStandIn on port 12
 * that is set to report error codes 234 and 255. xUnit makes a new instance for each test, so the
 * constructor's device, icon copy and shown form, and the Dispose that removes them, bracket every
 * single test. Controls are reached by field name through FormDriver. Answering counts and closes
 * the modal boxes a handler opens. Each test checks status-bar texts, trace lines and field
 * values.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EDS_Startup;
using Xunit;
using static Tests.FormDriver;

namespace Tests
{
	public class EDSStartupTests : IDisposable
	{
		/// <summary>
		/// Port 12 matches combo index 11 chosen in the constructor. Index n selects port n+1, as
		/// the message for port 19 after index 18 shows.
		/// </summary>
		readonly DeviceStandIn device = new DeviceStandIn(12, "--generation EDS_C --errors 234,255");
		readonly string brandIcon = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Icn.ico");
		readonly Form1 form;

		public EDSStartupTests()
		{
			// Startup reads the branding icon next to the running exe, here the test host.
			File.Copy("Icn.ico", brandIcon, true);
			form = new Form1();
			Field<ComboBox>(form, "cbPort").SelectedIndex = 11;
			form.Show();
		}

		public void Dispose()
		{
			form.Dispose();
			device.Dispose();
			File.Delete(brandIcon);
		}

		/// <summary>
		/// Shorthands that read or set any control's Text by its field name, and read the status
		/// bar's text.
		/// </summary>
		string Text(string control) { return Field<Control>(form, control).Text; }
		void Enter(string control, string text) { Field<Control>(form, control).Text = text; }
		string Status { get { return Field<StatusBar>(form, "statusBar").Text; } }

		[Fact]
		public void ReadFromDeviceFillsTheFieldsFromTheStoredValues()
		{
			// Nothing is entered first, so every value checked comes from what the device holds at
			// start.
			Click(form, "btLoadDevice_Click");
			Assert.True(Field<RadioButton>(form, "rbMinLevel4").Checked);
			Assert.Equal("3.5", Text("tbAnalogErrorLevel"));
			Assert.Equal("0.5", Text("tbMinDist"));
			Assert.Equal("30", Text("tbMaxDist"));
			Assert.Equal("0.1", Text("tbAutoSampleTime"));
			Assert.Equal("Settings read from the device", Status);
		}

		[Fact]
		public void DownloadSendsTheValuesAndDefaultsBringBackTheDevicesOwn()
		{
			// Each value set here differs from the starting values seen in the first test (level
			// 4, 30 as max), so the later read-back shows the download stored them.
			Field<RadioButton>(form, "rbMinLevel0").Checked = true;
			Field<RadioButton>(form, "radioLastValue").Checked = true;
			Enter("tbMinDist", "1.5");
			Enter("tbMaxDist", "12");
			Enter("tbAutoSampleTime", "2.5");
			Click(form, "btDownloadAnalog_Click");
			Assert.Equal("Settings downloaded to the device", Status);

			// The box is set to 0 after the download, so the 1.5 seen after loading must come from
			// the device, not from the box.
			Enter("tbMinDist", "0");
			Click(form, "btLoadDevice_Click");
			Assert.True(Field<RadioButton>(form, "rbMinLevel0").Checked);
			Assert.True(Field<RadioButton>(form, "radioLastValue").Checked);
			// With level 0 chosen, the analog error level box is expected to be disabled.
			Assert.False(Field<TextBox>(form, "tbAnalogErrorLevel").Enabled);
			Assert.Equal("1.5", Text("tbMinDist"));
			Assert.Equal("12", Text("tbMaxDist"));
			Assert.Equal("2.5", Text("tbAutoSampleTime"));

			// Defaults bring back the starting level 4 and 30, not the values downloaded above.
			Click(form, "btSetDefault_Click");
			Assert.True(Field<RadioButton>(form, "rbMinLevel4").Checked);
			Assert.Equal("30", Text("tbMaxDist"));
			Assert.Equal("Factory defaults restored", Status);
		}

		[Fact]
		public void ANonNumericEntryEndsTheDownloadBeforeTheDistancesAreSent()
		{
			// Trace is ticked so the exchange can be checked line by line after the error.
			Field<CheckBox>(form, "cbCOMTrace").Checked = true;
			Enter("tbMinDist", "abc");
			// Exactly one modal box, the error message, is expected; Answering closes it so Click
			// can return.
			Assert.Single(Answering(() => Click(form, "btDownloadAnalog_Click")));
			Assert.StartsWith("Error: ", Status);
			ListView trace = Field<ListView>(form, "lvTrace");
			// The port is still closed even though the download stopped early.
			Assert.Equal("Close COM port", trace.Items[trace.Items.Count - 1].Text);
			// No traced line may hold s0v+, the prefix this test takes as the distance command.
			foreach (ListViewItem line in trace.Items)
				Assert.DoesNotContain("s0v+", line.Text);
		}

		[Fact]
		public void DeviceInfoShowsSerialNumberAndVersions()
		{
			Click(form, "btReadInfo_Click");
			Assert.Equal("14001234", Text("txtVerSerialNumber"));
			Assert.Equal("1.2", Text("txtVerSWInterface"));
			Assert.Equal("52", Text("txtVerSWModule"));
		}

		[Fact]
		public void ErrorStackShowsCodesWithTextsAndClearEmptiesIt()
		{
			ListView errors = Field<ListView>(form, "lvErrors");
			Click(form, "btgetErrorStack_Click");
			// Rows follow the order given with --errors. A row without a known text shows ---, as
			// the third row does.
			Assert.Equal("234", errors.Items[0].SubItems[1].Text);
			Assert.Equal("Distance out of the measuring range", errors.Items[0].SubItems[2].Text);
			Assert.Equal("255", errors.Items[1].SubItems[1].Text);
			Assert.Equal("---", errors.Items[2].SubItems[2].Text);

			// After clearing, a fresh read gives one row with code 0 and --- rather than an empty
			// list.
			Click(form, "btClearErrorStack_Click");
			Click(form, "btgetErrorStack_Click");
			Assert.Equal("0", errors.Items[0].SubItems[1].Text);
			Assert.Equal("---", errors.Items[0].SubItems[2].Text);
		}

		[Fact]
		public void ConfigurationFileSavesAndLoadsAndRefusesAnotherKind()
		{
			string file = Path.GetFullPath("eds-test.sus");
			Enter("tbMaxDist", "17.5");
			Field<RadioButton>(form, "radioLastValue").Checked = true;
			// Both methods are called with a path and return true on success. The values are then
			// changed so that the read must restore 17.5 and the radio choice.
			Assert.True((bool)Call(form, "WriteConfigFile", file));
			Enter("tbMaxDist", "1");
			Field<RadioButton>(form, "radioReplaceValue").Checked = true;
			Assert.True((bool)Call(form, "ReadConfigFile", file));
			Assert.Equal("17.5", Text("tbMaxDist"));
			Assert.True(Field<RadioButton>(form, "radioLastValue").Checked);

			// Text that is not in the file's format gives one message box, a false result and the
			// status text below.
			File.WriteAllText(file, "[not a startup file]");
			bool read = true;
			Assert.Single(Answering(() => read = (bool)Call(form, "ReadConfigFile", file)));
			Assert.False(read);
			Assert.Equal("The file is not a configuration file of this program", Status);
			File.Delete(file);
		}

		[Fact]
		public void ComTraceShowsTheExchangeWhenTickedAndClearEmptiesIt()
		{
			ListView trace = Field<ListView>(form, "lvTrace");
			Field<CheckBox>(form, "cbCOMTrace").Checked = true;
			Assert.True(trace.Visible);
			Click(form, "btReadInfo_Click");
			// Cast is the local extension below, which yields item texts. s0sn is the request and
			// g0sn+14001234 the answer carrying the serial number.
			Assert.Contains(trace.Items.Cast(), item => item == "s0sn");
			Assert.Contains(trace.Items.Cast(), item => item == "g0sn+14001234");
			Click(form, "btnClear_Click");
			Assert.Empty(trace.Items);
		}

		[Fact]
		public void InfoBoxOpensWithItsTexts()
		{
			string texts = "";
			// The look callback gathers every control text of the box before Answering closes it.
			Answering(() => Click(form, "menuItemInfo_Click"), box =>
			{
				foreach (Control c in box.Controls)
					texts += c.Text + "|";
			});
			Assert.Contains("Configuration software for:", texts);
			Assert.Contains("OK", texts);
		}

		[Fact]
		public void NoDeviceOnThePortIsReportedAndTheProgramStaysUsable()
		{
			// Index 18 selects port 19, where nothing answers, so one error box appears. Going
			// back to index 11 shows the form still works without a restart.
			Field<ComboBox>(form, "cbPort").SelectedIndex = 18;
			Assert.Single(Answering(() => Click(form, "btReadInfo_Click")));
			Assert.Equal("Error: COM port not available: 19.", Status);

			Field<ComboBox>(form, "cbPort").SelectedIndex = 11;
			Click(form, "btReadInfo_Click");
			Assert.Equal("Device information read", Status);
		}
	}

	/// <summary>
	/// Yields a ListView's items as their texts, so Assert.Contains can take a predicate on
	/// strings.
	/// </summary>
	static class ListViewItems
	{
		public static System.Collections.Generic.IEnumerable<string> Cast(this ListView.ListViewItemCollection items)
		{
			foreach (ListViewItem item in items)
				yield return item.Text;
		}
	}
}
