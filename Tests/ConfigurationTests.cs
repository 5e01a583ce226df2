/*
 * Checks the configuration pages against a connected device. Each test builds a main window on
 * port 16 whose device answers as a given generation, sets values on a page and presses its
 * download button. It then resets the page and reads everything back with LoadFromDevice,
 * comparing both the page and the value the device stored. Refusals are checked through the
 * messages Answering returns and through the status line and tab state afterwards. Options such as
 * --version and --refuse change the device's version answer or make it refuse the named commands.
 */
using System.Windows.Forms;
using BraveNo;
using Xunit;
using static Tests.FormDriver;

namespace Tests
{
	/// <summary>The configuration pages: download, read back with Load from device, refusals.</summary>
	public class ConfigurationTests
	{
		/// <summary>
		/// Passes "--generation &lt;name&gt; &lt;more&gt;" as the device options and fails the test
		/// at once when no connection is made, so no later step runs unconnected.
		/// </summary>
		static MainWindow Connected(string generation, string more = "")
		{
			MainWindow main = new MainWindow(16, "--generation " + generation + " " + more);
			Assert.True(main.Connection.CheckConnection());
			return main;
		}

		/// <summary>
		/// Reads one stored setting straight from the device. It sends "s&lt;id&gt;&lt;name&gt;",
		/// requires answer code 1 for the expected "g&lt;id&gt;&lt;name&gt;" and returns the text
		/// that followed, e.g. "+00000003" for "mc" after characteristic 3 was downloaded. The
		/// module id is read on each call, so it follows an id change.
		/// </summary>
		static string Stored(MainWindow main, string name)
		{
			string id = main.Connection.ModuleID.ToString();
			Assert.Equal(1, main.Connection.WaitForAnswer("s" + id + name, "g" + id + name, 300, false));
			return main.Form.sMoreAnswer;
		}

		/// <summary>
		/// Every listed generation must answer all the read requests LoadFromDevice makes for its
		/// pages.
		/// </summary>
		[Theory]
		[InlineData("D_SERIES")]
		[InlineData("FLS_C")]
		[InlineData("CALROREX_B")]
		[InlineData("EDS_C")]
		public void LoadFromDeviceReadsEveryPage(string generation)
		{
			using (MainWindow main = Connected(generation))
				Assert.True(main.Form.LoadFromDevice());
		}

		/// <summary>Downloads with the page's button, changes the page, reads back from the device.</summary>
		static void DownloadThenLoad(MainWindow main, object page, string download, System.Action change, int messages = 0)
		{
			// The download must raise exactly the given number of messages, none by default. The
			// change made afterwards ensures that the values checked later come from the device
			// and not from fields left untouched.
			Assert.Equal(messages, Answering(() => Click(page, download)).Count);
			change();
			Assert.True(main.Form.LoadFromDevice());
		}

		[Fact]
		public void CharacteristicDSeriesAndMovingTargetOfFlsC()
		{
			using (MainWindow main = Connected("D_SERIES"))
			{
				Field<MeasCharacteristics_DSeries>(main.Form, "characteristicDSeries").SetCharacteristic(3);
				DownloadThenLoad(main, Field<MeasCharacteristics_DSeries>(main.Form, "characteristicDSeries"), "btDownloadMeasChar_DSeries_Click", () => Field<MeasCharacteristics_DSeries>(main.Form, "characteristicDSeries").SetCharacteristic(0));
				// Characteristic 3 is held as "+00000003", and reading back puts 3 on the page
				// again although the page was set to 0 in between.
				Assert.Equal("+00000003", Stored(main, "mc"));
				Assert.Equal(3, Field<MeasCharacteristics_DSeries>(main.Form, "characteristicDSeries").GetCharacteristic());
			}
			using (MainWindow main = Connected("FLS_C"))
			{
				Assert.True(main.Form.LoadFromDevice());
				// LoadFromDevice must report the moving target mode as available before the page
				// is asked to show it.
				Assert.True(main.Form.bMovingTargetModeAvailabe);
				Field<MeasCharacteristics>(main.Form, "characteristic").ShowMovingTarget(true);
				Field<MeasCharacteristics>(main.Form, "characteristic").SetCharacteristic(32);
				DownloadThenLoad(main, Field<MeasCharacteristics>(main.Form, "characteristic"), "btDownloadMeasChar_Click", () => Field<MeasCharacteristics>(main.Form, "characteristic").SetCharacteristic(0));
				// Characteristic 32 with the moving target shown is stored as "+00000002+00000000"
				// and still reads back as 32.
				Assert.Equal("+00000002+00000000", Stored(main, "uc"));
				Assert.Equal(32, Field<MeasCharacteristics>(main.Form, "characteristic").GetCharacteristic());
			}
		}

		[Fact]
		public void FilterDownloadsAndRefusesSettingsThatBreakItsRule()
		{
			using (MainWindow main = Connected("D_SERIES"))
			{
				// Length 20, spike suppression 2 and error suppression 3 form a setting the filter
				// accepts.
				Field<Filter>(main.Form, "filter").SetFilter(20, 2, 3);
				DownloadThenLoad(main, Field<Filter>(main.Form, "filter"), "btDownloadFilter_Click", () => Field<Filter>(main.Form, "filter").SetFilter(0, 0, 0));
				Assert.Equal(20, Field<Filter>(main.Form, "filter").GetFilterLen());
				Assert.Equal(2, Field<Filter>(main.Form, "filter").GetFilterSpikeSuppr());
				Assert.Equal(3, Field<Filter>(main.Form, "filter").GetFilterErrorSuppr());

				// Length 10 with spike 2 and error 1 is refused with one message, and the device
				// keeps the earlier "+20+02+03".
				Field<Filter>(main.Form, "filter").SetFilter(10, 2, 1);
				Assert.Single(Answering(() => Click(Field<Filter>(main.Form, "filter"), "btDownloadFilter_Click")));
				Assert.Equal("+20+02+03", Stored(main, "fi"));
			}
		}

		[Fact]
		public void FilterOfOldModuleFirmwareIsSwitchedOff()
		{
			// With this version answer the filter download ends with bFilterActive false.
			using (MainWindow main = Connected("D_SERIES", "--version 00120450"))
			{
				Field<Filter>(main.Form, "filter").SetFilter(20, 2, 3);
				Answering(() => Click(Field<Filter>(main.Form, "filter"), "btDownloadFilter_Click"));
				Assert.False(main.Form.bFilterActive);
			}
			// No version answer after the refused filter: a download error, the tabs usable again.
			using (MainWindow main = Connected("D_SERIES", "--version 00120450 --refuse sv"))
			{
				Field<Filter>(main.Form, "filter").SetFilter(20, 2, 3);
				Assert.Equal(new[] { "Download error" }, Answering(() => Click(Field<Filter>(main.Form, "filter"), "btDownloadFilter_Click")));
				Assert.True(main.Form.bFilterActive);
				Assert.True(main.Form.tabMain.Enabled);
			}
			// A refused save is no success.
			using (MainWindow main = Connected("D_SERIES", "--refuse s"))
			{
				// The status line is emptied first, so the check below shows that the refused save
				// put no text there.
				Field<Control>(main.Form, "lbStatusLine").Text = "";
				Field<Filter>(main.Form, "filter").SetFilter(20, 2, 3);
				Click(Field<Filter>(main.Form, "filter"), "btDownloadFilter_Click");
				Assert.Equal("", Field<Control>(main.Form, "lbStatusLine").Text);
			}
		}

		[Fact]
		public void AnalogOutputDownloadsAndRefusesANonNumber()
		{
			using (MainWindow main = Connected("CALROREX_C"))
			{
				// Minimum level off, keep last value on, distances 150 and 2500. The device stores
				// "+00001500+00025000", ten times each distance in eight digits.
				main.Form.analog.CheckMinLevel(false);
				main.Form.analog.CheckKeepLastValue(true);
				main.Form.analog.SetMinMaxDist(150, 2500);
				DownloadThenLoad(main, main.Form.analog, "btDownloadAnalog_Click", () => main.Form.analog.SetMinMaxDist(0, 0));
				Assert.Equal("+00001500+00025000", Stored(main, "v"));
				Assert.False(main.Form.analog.GetCheckMinLevel());
				Assert.True(main.Form.analog.GetCheckKeepLastValue());
				Assert.Equal(2500f, main.Form.analog.GetMaxDist());

				// A text that is no number is refused with one message and the stored value stays
				// as it was. "1e12" parses but is refused with one message as well, and the tabs
				// must be enabled again afterwards.
				Field<TextBox>(main.Form.analog, "tbMaxDist").Text = "far";
				Assert.Single(Answering(() => Click(main.Form.analog, "btDownloadAnalog_Click")));
				Assert.Equal("+00001500+00025000", Stored(main, "v"));
				Field<TextBox>(main.Form.analog, "tbMaxDist").Text = "1e12";
				Assert.Single(Answering(() => Click(main.Form.analog, "btDownloadAnalog_Click")));
				Assert.True(main.Form.tabMain.Enabled);
			}
		}

		[Fact]
		public void NotYetSentMarkComesWithAChangeAndGoesWithTheDownload()
		{
			using (MainWindow main = Connected("D_SERIES"))
			{
				// Changing a radio button colours the page's download button Gold to mark unsent
				// changes, and a download resets that colour. The characteristic page below
				// follows the same rule.
				Button download = Field<Button>(main.Form.analog, "btDownloadAnalog");
				Field<RadioButton>(main.Form.analog, "rbMinLevel0").Checked = true;
				Assert.Equal(System.Drawing.Color.Gold, download.BackColor);
				Click(main.Form.analog, "btDownloadAnalog_Click");
				Assert.NotEqual(System.Drawing.Color.Gold, download.BackColor);

				MeasCharacteristics_DSeries characteristic = Field<MeasCharacteristics_DSeries>(main.Form, "characteristicDSeries");
				characteristic.SetCharacteristic(2);
				Button button = Field<Button>(characteristic, "btDownloadMeasChar_DSeries");
				Assert.Equal(System.Drawing.Color.Gold, button.BackColor);
				Click(characteristic, "btDownloadMeasChar_DSeries_Click");
				Assert.NotEqual(System.Drawing.Color.Gold, button.BackColor);
			}
		}

		[Fact]
		public void DigitalOutputsDownloadLevelsAdvancedSettingsAndOutputType()
		{
			using (MainWindow main = Connected("D_SERIES"))
			{
				main.Form.dOut.SetLevelOn1(1500);
				main.Form.dOut.SetLevelOff1(1400);
				main.Form.dOut.SetPulseWidth2(250);
				// Type 2 reads back from the device as "+2" under "ot", and the levels and pulse
				// width return to the page after LoadFromDevice.
				main.Form.dOut.DoType = 2;
				DownloadThenLoad(main, main.Form.dOut, "btDownloadDigital_Click", () => { main.Form.dOut.SetLevelOn1(0); main.Form.dOut.DoType = 0; });
				Assert.Equal("+00001500+00001400", Stored(main, "1"));
				Assert.Equal("+2", Stored(main, "ot"));
				Assert.Equal(1500f, main.Form.dOut.GetLevelOn1());
				Assert.Equal(250f, main.Form.dOut.GetPulseWidth2());
				Assert.Equal(2, main.Form.dOut.DoType);
			}
		}

		[Fact]
		public void SsiDownloadsAndTheReplacementValueIsRangeChecked()
		{
			using (MainWindow main = Connected("FLS_C"))
			{
				// Bits 0x01, 0x02 and 0x10 make 0x13. This download raises one message, which the
				// last argument to DownloadThenLoad allows.
				main.Form.ssi.SetSSIConfig(0x01 | 0x02 | 0x10);
				main.Form.ssi.SetSSIErrorValue(1234);
				DownloadThenLoad(main, main.Form.ssi, "btDownloadSSI_Click", () => main.Form.ssi.SetSSIConfig(1), 1);
				Assert.Equal(0x13, main.Form.ssi.GetSSIConfig());
				Assert.Equal(1234, main.Form.ssi.GetSSIErrorValue());

				// Typing 99999999 as the decimal replacement value raises one message, and the
				// field is set to 8388607 instead.
				Assert.Single(Answering(() => Field<TextBox>(main.Form.ssi, "tbSSIErrorDec").Text = "99999999"));
				Assert.Equal("8388607", Field<TextBox>(main.Form.ssi, "tbSSIErrorDec").Text);
			}
			// Refused error value and no version answer: a download error, the tabs usable again.
			using (MainWindow main = Connected("FLS_C", "--refuse SSIe,sv"))
			{
				// With both the error value write and the version request refused, the download
				// ends with a single "Download error" message and the tabs enabled.
				main.Form.ssi.SetSSIConfig(1);
				Assert.Equal(new[] { "Download error" }, Answering(() => Click(main.Form.ssi, "btDownloadSSI_Click")));
				Assert.True(main.Form.tabMain.Enabled);
			}
		}

		[Fact]
		public void OutputProtocolOffsetGainAndTheTestRead()
		{
			using (MainWindow main = Connected("FLS_C"))
			{
				main.Form.outputProtocol.SetuoValue(158);
				DownloadThenLoad(main, main.Form.outputProtocol, "btDownloadOutputProtocol_Click", () => main.Form.outputProtocol.SetuoValue(0));
				Assert.Equal(158, main.Form.outputProtocol.GetuoValue());

				// Offset and gain are downloaded with their own buttons, then only the offset is
				// reset. LoadFromDevice must therefore restore -12.5 and the gain 3/-4 from the
				// device.
				main.Form.offsetGain.SetOffset(-12.5f);
				Answering(() => Click(main.Form.offsetGain, "btDownloadConfOffset_Click"));
				main.Form.offsetGain.SetGain(3, -4);
				Answering(() => Click(main.Form.offsetGain, "btDownloadConfGain_Click"));
				main.Form.offsetGain.SetOffset(0);
				Assert.True(main.Form.LoadFromDevice());
				Assert.Equal(-12.5f, main.Form.offsetGain.GetOffset());
				Assert.Equal(3, main.Form.offsetGain.GetGainNum());
				Assert.Equal(-4, main.Form.offsetGain.GetGainDen());
				// A typed minus moves into the sign box; the other sign stays.
				Field<TextBox>(main.Form.offsetGain, "tbGainNum").Text = "-5";
				Assert.Equal(-5, main.Form.offsetGain.GetGainNum());
				Assert.Equal(-4, main.Form.offsetGain.GetGainDen());
				Field<TextBox>(main.Form.offsetGain, "tbGainDen").Text = "-6";
				Assert.Equal(-5, main.Form.offsetGain.GetGainNum());
				Assert.Equal(-6, main.Form.offsetGain.GetGainDen());

				// The test read is answered later, so the window is pumped for 400 ms before
				// digits 4 and 8 show 1 and 5.
				Click(main.Form.outputProtocol, "btGetMeas_Click");
				main.Pump(400);
				Assert.Equal("1", Field<TextBox>(main.Form.outputProtocol, "tbDigit4").Text);
				Assert.Equal("5", Field<TextBox>(main.Form.outputProtocol, "tbDigit8").Text);
				// More decimals than the present total, and a precision while no unit is chosen.
				main.Form.outputProtocol.SetuoValue(123);
				main.Form.outputProtocol.SetuoValue(149);
				Assert.Equal(149, main.Form.outputProtocol.GetuoValue());
				// Setting mode and precision while no unit is selected (index -1) must not fail
				// the test.
				Field<ComboBox>(main.Form.outputProtocol, "cbUnit").SelectedIndex = -1;
				main.Form.outputProtocol.SetMode(true);
				main.Form.outputProtocol.SetPrec(0);
			}
		}

		[Fact]
		public void OutputProtocolOfTheDSeriesAndItsTestRead()
		{
			using (MainWindow main = Connected("D_SERIES"))
			{
				// The D-Series protocol page repeats the checks above: download and read back,
				// test read, decimals beyond the total, and a minus moving into the sign box of
				// each gain part.
				OutputProtocol_DSeries page = main.Form.outputProtocolDSeries;
				page.SetuoValue(158);
				DownloadThenLoad(main, page, "btDownloadDisplayProtocol_Click", () => page.SetuoValue(0));
				Assert.Equal(158, page.GetuoValue());
				Click(page, "btGetMeas_Click");
				main.Pump(400);
				Assert.Equal("1", Field<TextBox>(page, "tbDigit4").Text);
				Assert.Equal("5", Field<TextBox>(page, "tbDigit8").Text);
				page.SetuoValue(123);
				page.SetuoValue(149);
				Assert.Equal(149, page.GetuoValue());
				page.SetGain(3, -4);
				Field<TextBox>(page, "tbGainNum").Text = "-5";
				Field<TextBox>(page, "tbGainDen").Text = "-6";
				Assert.Equal(-5, page.GetGainNum());
				Assert.Equal(-6, page.GetGainDen());
			}
		}

		[Fact]
		public void DeviceIdChangeMovesLaterCommandsToTheNewId()
		{
			using (MainWindow main = Connected("D_SERIES"))
			{
				// Index 7 selects new id 7. The download raises no message, ModuleID becomes 7,
				// and a command to id 7 gets answer code 1 for "g7?".
				Field<ComboBox>(Field<DeviceId>(main.Form, "deviceId"), "cbNewModuleID").SelectedIndex = 7;
				Assert.Empty(Answering(() => Click(Field<DeviceId>(main.Form, "deviceId"), "btDownloadDeviceId_Click")));
				Assert.Equal(7, main.Connection.ModuleID);
				Assert.Equal(1, main.Connection.WaitForAnswer("s7c", "g7?", 300, false));
			}
		}

		[Fact]
		public void NordeniaModeStartsRequestsAndStops()
		{
			using (MainWindow main = Connected("D_SERIES"))
			{
				// Starting the mode stores "+1" under "um". A request then shows 1234.5 in the
				// mode's own distance label, while the single measurement label keeps "-".
				Click(main.Form.nordeniaMode, "btStartHokuyMode_Click");
				Assert.Equal("+1", Stored(main, "um"));
				Click(main.Form.nordeniaMode, "btRQ_Click");
				main.Pump(400);
				Assert.Equal("1234.5", Field<Label>(main.Form.nordeniaMode.measUnitNordenia, "lbDist").Text);
				Assert.Equal("-", Field<Label>(main.Form.singleMeas.measUnitControl_Single, "lbDist").Text);
				Click(main.Form.nordeniaMode, "btStopNordeniaMode_Click");
			}
		}

		[Fact]
		public void AdditionalFeaturesDistanceJump()
		{
			using (MainWindow main = Connected("D_SERIES"))
			{
				// Distance jump 250 is downloaded, set to 0 on the page and read back from the
				// device.
				Field<AdditionalFeatures>(main.Form, "additionalFeatures").SetDistanceJump(250);
				DownloadThenLoad(main, Field<AdditionalFeatures>(main.Form, "additionalFeatures"), "btDownloadAdditionalFeatures_Click", () => Field<AdditionalFeatures>(main.Form, "additionalFeatures").SetDistanceJump(0));
				Assert.Equal(250, Field<AdditionalFeatures>(main.Form, "additionalFeatures").GetDistanceJump());
			}
		}
	}
}
