/*
 * Exercises the measuring pages of frmMain against a DeviceStandIn on port 15, with the generation
 * and extra options passed per test. Results are checked on the distance labels of
 * MeasUnitControl, on the trace list, where sent lines start with "> " and received lines with "<
 * ", and by reading stored values back with WaitForAnswer and sMoreAnswer. Pump lets replies and
 * timers be handled between a click and a check. Culture changes are undone in a finally block so
 * that later tests are not affected.
 */
using System.Diagnostics;
using System.Windows.Forms;
using BraveNo;
using Xunit;
using static Tests.FormDriver;

namespace Tests
{
	/// <summary>Controlled mode, stand-alone mode and general commands against the stand-in.</summary>
	public class MeasuringTests
	{
		/// <summary>
		/// Port 15 with the generation and any extra device options, such as --input or
		/// --temperature. The connection must be confirmed first.
		/// </summary>
		static MainWindow Connected(string generation, string more = "")
		{
			MainWindow main = new MainWindow(15, "--generation " + generation + " " + more);
			Assert.True(main.Connection.CheckConnection());
			return main;
		}

		/// <summary>
		/// The shown distance is the lbDist label inside the display control.
		/// </summary>
		static string Shown(MeasUnitControl display) { return Field<Label>(display, "lbDist").Text; }

		/// <summary>
		/// Matches whole trace lines exactly, so the direction prefix must be part of line.
		/// </summary>
		static bool Traced(MainWindow main, string line)
		{
			foreach (ListViewItem item in Field<ListView>(main.Form, "lvTrace").Items)
				if (item.Text == line)
					return true;
			return false;
		}

		/// <summary>
		/// LSM_3 is expected to send a bare g, while the other generations send s0g.
		/// </summary>
		[Theory]
		[InlineData("D_SERIES", "> s0g")]
		[InlineData("CALROREX_C", "> s0g")]
		[InlineData("LSM_3", "> g")]
		public void SingleMeasurementShowsTheDistanceInTheChosenUnit(string generation, string command)
		{
			using (MainWindow main = Connected(generation))
			{
				MeasUnitControl display = main.Form.singleMeas.measUnitControl_Single;
				Click(main.Form.singleMeas, "btStartDist_Click");
				// Pump lets the reply arrive and be shown before the label is read.
				main.Pump(400);
				Assert.True(Traced(main, command));
				Assert.Equal("1234.5", Shown(display));

				Field<RadioButton>(display, "rbUnitM").Checked = true;
				Click(main.Form.singleMeas, "btStartDist_Click");
				main.Pump(400);
				// 1234.5 in the default unit becomes 1.2345 in metres, which is a factor of 1000.
				Assert.Equal("1.2345", Shown(display));
			}
		}

		[Fact]
		public void UserSingleMeasurementGoesToTheUserPage()
		{
			using (MainWindow main = Connected("FLS_C"))
			{
				Click(main.Form.UserSingleMeas, "btStartDist_Click");
				main.Pump(400);
				Assert.True(Traced(main, "> s0ug"));
				Assert.Equal("1234.5", Shown(main.Form.UserSingleMeas.measUnitControl_Single));
				// The operator page's display keeps its "-", so the user command writes only to
				// its own page.
				Assert.Equal("-", Shown(main.Form.singleMeas.measUnitControl_Single));
			}
		}

		[Theory]
		[InlineData("D_SERIES")]
		[InlineData("LSM_3")]
		public void TrackingDeliversDistancesUntilStopped(string generation)
		{
			using (MainWindow main = Connected(generation))
			{
				MeasUnitControl display = main.Form.tracking.measUnitControl_Tracking;
				Field<TextBox>(main.Form.tracking, "tbSampleTimeTr").Text = "0.1";
				Click(main.Form.tracking, "btStartTracking_Click");
				main.Pump(500);
				// Two reads 500 ms apart must differ, so new distances keep arriving at a 0.1 s
				// sample time.
				string first = Shown(display);
				main.Pump(500);
				Assert.NotEqual(first, Shown(display));

				Click(main.Form.tracking, "btStopTracking_Click");
				// 400 ms lets any last reply land; after that the label must not change.
				main.Pump(400);
				string stopped = Shown(display);
				main.Pump(500);
				Assert.Equal(stopped, Shown(display));

				// A sample time that is no number is refused where one is sent; the box stays usable.
				TextBox sampleTime = Field<TextBox>(main.Form.tracking, "tbSampleTimeTr");
				sampleTime.Text = "";
				// Only the D_SERIES run checks the refusal; for LSM_3 the empty box is left
				// without a check.
				if (generation == "D_SERIES")
				{
					Assert.Single(Answering(() => Click(main.Form.tracking, "btStartTracking_Click")));
					Assert.True(sampleTime.Enabled);
				}
			}
		}

		[Fact]
		public void TrackingWithBufferingIsReadOut()
		{
			using (MainWindow main = Connected("CALROREX_C"))
			{
				TrackingBuffering page = main.Form.trackingBuffering;
				// 1e12 gives one error box and buffering is not started.
				Field<TextBox>(page, "tbSampleTimeTrBuf").Text = "1e12";
				Assert.Single(Answering(() => Click(page, "btStartTrackingBuffering_Click")));
				Assert.False(main.Form.bTrackingBufferingStarted);

				// Under a culture with a decimal comma, 0,1 s is sent and read out as 0.1 s.
				System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
				// de-DE reads a comma as the decimal separator. The culture saved above is put
				// back in finally, even if an assertion fails.
				System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
				try
				{
					Field<TextBox>(page, "tbSampleTimeTrBuf").Text = "0,1";
					Stopwatch start = Stopwatch.StartNew();
					Click(page, "btStartTrackingBuffering_Click");
					// The start must return within a second.
					Assert.True(start.ElapsedMilliseconds < 1000, "the start waited for an answer the device never sends");
					Assert.True(main.Form.bTrackingBufferingStarted);
					Assert.Equal(1, main.Connection.WaitForAnswer("s0f", "g0f+", 300, false));
					// The 0,1 s entered is expected as 10 in the answer to s0f.
					Assert.Equal("10", main.Form.sMoreAnswer);
					Field<TextBox>(page.trackingbufferingControl, "tbSampleTimeReadOut").Text = "0,2";
					Click(page.trackingbufferingControl, "btStartSampledReadOut_Click");
					// 0,2 s gives a 200 ms interval; a WinForms Timer's Interval is in
					// milliseconds.
					Assert.Equal(200, Field<Timer>(page.trackingbufferingControl, "tmrSampledReadOut").Interval);
					Click(page.trackingbufferingControl, "btStopSampledReadOut_Click");
				}
				finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
				// Back under the earlier culture, a manual read-out shows 1235.5.
				Click(page.trackingbufferingControl, "btManualReadOut_Click");
				main.Pump(400);
				Assert.Equal("1235.5", Shown(Field<MeasUnitControl>(page.trackingbufferingControl, "measUnitControl")));
			}
		}

		[Fact]
		public void UserTrackingWithBufferingIsReadOutByTheTimer()
		{
			using (MainWindow main = Connected("FLS_C"))
			{
				TrackingBuffering page = main.Form.UserTrackingBuffering;
				Field<TextBox>(page, "tbSampleTimeTrBuf").Text = "0.1";
				Stopwatch start = Stopwatch.StartNew();
				Click(page, "btStartTrackingBuffering_Click");
				Assert.True(start.ElapsedMilliseconds < 1000, "the start waited for an answer the device never sends");
				Assert.True(main.Form.bUserTrackingBufferingStarted);
				BufferingControl readOut = page.trackingbufferingControl;
				Field<TextBox>(readOut, "tbSampleTimeReadOut").Text = "0.2";
				Click(readOut, "btStartSampledReadOut_Click");
				main.Pump(500);
				MeasUnitControl display = Field<MeasUnitControl>(readOut, "measUnitControl");
				string first = Shown(display);
				main.Pump(500);
				Assert.NotEqual(first, Shown(display));
				// The received line carries 00012355, the value other read-outs show as 1235.5.
				Assert.True(Traced(main, "< g0uq+00012355"));

				Click(readOut, "btStopSampledReadOut_Click");
				main.Pump(300);
				string stopped = Shown(display);
				main.Pump(500);
				Assert.Equal(stopped, Shown(display));
			}
		}

		[Fact]
		public void AutoStartDownloadsWithSerialOutputAndIsReadOut()
		{
			using (MainWindow main = Connected("D_SERIES"))
			{
				// Auto mode with serial output. The 0.5 s sample time is later read back as
				// 00000500 through s0A.
				Field<CheckBox>(main.Form.autoStart, "cbAutoMode").Checked = true;
				Field<TextBox>(main.Form.autoStart, "tbAutoSampleTime").Text = "0.5";
				Field<CheckBox>(main.Form.autoStart, "cbAutoStartSerialOutput").Checked = true;
				Click(main.Form.autoStart, "btDownloadAutomatic_Click");
				Assert.True(main.Form.bAutoStartConfigStarted);
				Assert.Equal(1, main.Connection.WaitForAnswer("s0um", "g0um+", 300, false));
				// With serial output ticked, um is expected to hold 2.
				Assert.Equal("2", main.Form.sMoreAnswer);

				BufferingControl readOut = main.Form.AutoStartConfigBufferingControl;
				Click(readOut, "btManualReadOut_Click");
				main.Pump(400);
				Assert.Equal("1235.5", Shown(Field<MeasUnitControl>(readOut, "measUnitControl")));
				Assert.Equal(1, main.Connection.WaitForAnswer("s0A", "g0A+", 300, false));
				Assert.Equal("00000500", main.Form.sMoreAnswer);
			}
		}

		[Fact]
		public void UserAutoStartSendsUA()
		{
			using (MainWindow main = Connected("FLS_C"))
			{
				Field<CheckBox>(main.Form.UserAutoStart, "cbAutoMode").Checked = true;
				Field<TextBox>(main.Form.UserAutoStart, "tbAutoSampleTime").Text = "0.5";
				Click(main.Form.UserAutoStart, "btDownloadAutomatic_Click");
				Assert.True(main.Form.bUserAutoStartConfigStarted);
				Assert.Equal(1, main.Connection.WaitForAnswer("s0uA", "g0uA+", 300, false));
				// The same 0.5 entered on the user page is expected as 00000050 through s0uA.
				Assert.Equal("00000050", main.Form.sMoreAnswer);

				// The operator download's stop ends the user auto start and its read-out too.
				BufferingControl readOut = main.Form.UserAutoStartConfigBufferingControl;
				// The read-out is started first so that its stop by the operator download can be
				// seen in GetStatus.
				Click(readOut, "btStartSampledReadOut_Click");
				Click(main.Form.autoStart, "btDownloadAutomatic_Click");
				Assert.False(main.Form.bUserAutoStartConfigStarted);
				Assert.False(readOut.GetStatus());
			}
		}

		[Fact]
		public void DigitalInputModesDownloadAndTheInputIsRead()
		{
			using (MainWindow main = Connected("FLS_C", "--input 1"))
			{
				// Each of modes 1 to 9 is set, checked with UpdateDI1Check, downloaded and read
				// back as the same number.
				foreach (short mode in new short[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 })
				{
					main.Form.di.SetMode(mode);
					main.Form.di.UpdateDI1Check();
					Click(main.Form.di, "btDownloadDI1_Click");
					Assert.Equal(1, main.Connection.WaitForAnswer("s0DI1", "g0DI1+", 300, false));
					Assert.Equal(mode, int.Parse(main.Form.sMoreAnswer));
				}
				Click(main.Form.di, "btGetDI1_Click");
				// --input 1 makes the device report 1 for the input.
				Assert.Equal("1", Field<TextBox>(main.Form.di, "tbDI1Value").Text);

				// An empty sample time with mode 4 gives one error box, and the main tabs stay
				// enabled afterwards.
				Field<TextBox>(main.Form.di, "tbDI1SampleTime").Text = "";
				main.Form.di.SetMode(4);
				main.Form.di.UpdateDI1Check();
				Assert.Single(Answering(() => Click(main.Form.di, "btDownloadDI1_Click")));
				Assert.True(main.Form.tabMain.Enabled);
			}
		}

		[Fact]
		public void GeneralCommandsSwitchTheLaserAndShowTheTemperature()
		{
			using (MainWindow main = Connected("D_SERIES", "--temperature 235"))
			{
				Click(main.Form.formGeneralCmds, "BtLaserOnClick");
				// Each command is given 1.4 s to finish before the next one; the tabs must be
				// enabled again after laser off.
				main.Pump(1400);
				Assert.True(Traced(main, "> s0o"));
				Click(main.Form.formGeneralCmds, "BtLaserOffClick");
				main.Pump(1400);
				Assert.True(main.Form.tabMain.Enabled);
				Click(main.Form.formGeneralCmds, "BtTempClick");
				main.Pump(1600);
				// --temperature 235 is shown as 23.5, tenths of a degree.
				Assert.Equal("23.5", Field<TextBox>(main.Form.formGeneralCmds, "tbTemp").Text);
			}
		}
	}
}
