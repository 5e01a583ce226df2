/*
 * Checks frmMain's file, device and closing jobs against a DeviceStandIn on port 17, each test
 * building and disposing its own MainWindow. Configuration files are written by WriteConfigFile,
 * or byte by byte by WriteOldFormat, and are read back through ReadConfigFile or the download
 * handler. What reached the device is read back with Stored, which asks for a value and takes the
 * rest of the answer from sMoreAnswer. RunMain drives the static Main with a timer that closes its
 * windows, and it resets the static state Main leaves behind.
 */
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
		/// <summary>
		/// Port 17 with the chosen generation. CheckConnection must succeed before any test goes
		/// on.
		/// </summary>
		static MainWindow Connected(string generation)
		{
			MainWindow main = new MainWindow(17, "--generation " + generation);
			Assert.True(main.Connection.CheckConnection());
			return main;
		}

		/// <summary>
		/// Sends s0&lt;name&gt; and expects 1 from waiting for g0&lt;name&gt;. The text after that
		/// prefix, left in sMoreAnswer, is returned, for example +19 for SSI.
		/// </summary>
		static string Stored(MainWindow main, string name)
		{
			Assert.Equal(1, main.Connection.WaitForAnswer("s0" + name, "g0" + name, 300, false));
			return main.Form.sMoreAnswer;
		}

		[Fact]
		public void ConfigurationFileKeepsEveryPageAndTheDistanceJumpSwitch()
		{
			using (MainWindow main = Connected("D_SERIES"))
			{
				string file = Path.GetFullPath("test.cfg");
				// The additionalFeatures field is private and is reached by name. Both its
				// distance jump value and its off switch must survive a file.
				AdditionalFeatures jump = Field<AdditionalFeatures>(main.Form, "additionalFeatures");
				main.Form.analog.SetMinMaxDist(150, 2500);
				Field<Filter>(main.Form, "filter").SetFilter(20, 2, 3);
				main.Form.dOut.SetLevelOn1(1500);
				jump.SetDistanceJump(250);
				Call(main.Form, "WriteConfigFile", file);

				// Every value is zeroed between write and read, so the values checked afterwards
				// can only come from the file.
				main.Form.analog.SetMinMaxDist(0, 0);
				Field<Filter>(main.Form, "filter").SetFilter(0, 0, 0);
				main.Form.dOut.SetLevelOn1(0);
				jump.SetDistanceJump(0);
				Call(main.Form, "ReadConfigFile", file);
				Assert.Equal(2500f, main.Form.analog.GetMaxDist());
				Assert.Equal(20, Field<Filter>(main.Form, "filter").GetFilterLen());
				Assert.Equal(1500f, main.Form.dOut.GetLevelOn1());
				Assert.Equal(250, jump.GetDistanceJump());

				// Second round: the off radio choice itself must come back after a write and a
				// read.
				Field<RadioButton>(jump, "rbOffDistanceJump").Checked = true;
				Call(main.Form, "WriteConfigFile", file);
				Call(main.Form, "ReadConfigFile", file);
				Assert.True(Field<RadioButton>(jump, "rbOffDistanceJump").Checked);
				File.Delete(file);
			}
		}

		/// <summary>A file of format 1, 2 or 3 in the layout ReadConfigFile reads (format 1 has no marker).</summary>
		static void WriteOldFormat(string file, int format, int moduleId, int ssi, int ssiError)
		{
			// A BinaryWriter writes ints and floats as 4 bytes and bools and bytes as 1, so the
			// order and the width of every call fix the layout. Of these values the tests check
			// 2500 as max distance, 1000 as level on 1, and the last two as SSI config and SSI
			// error value.
			using (BinaryWriter w = new BinaryWriter(File.Create(file)))
			{
				// Format 1 starts straight with the module ID. Format 2 starts with 12345678 and
				// format 3 with 3.
				if (format > 1) w.Write(format == 2 ? 12345678 : 3);
				w.Write(moduleId);
				// Format 3 adds fields of its own at several places, each written only under
				// format == 3.
				if (format == 3) w.Write(0);
				w.Write(1); w.Write(7);
				w.Write((byte)2); w.Write((byte)2); w.Write((byte)2);
				if (format == 3) w.Write(0.5f);
				w.Write((byte)2);
				w.Write(1.5f); w.Write((byte)2); w.Write(false);
				// Format 1 has bools here that later formats drop.
				if (format == 1) w.Write(false);
				w.Write(2f);
				if (format > 1) { w.Write(1.5f); w.Write((byte)2); w.Write(false); w.Write(2f); }
				w.Write(0.5f); if (format == 1) w.Write(false); w.Write((byte)2); w.Write(2f);
				w.Write(0.5f); if (format == 1) w.Write(false); w.Write((byte)2); w.Write(2f);
				w.Write(true); w.Write(false); w.Write(3.5f); w.Write(150f); w.Write(2500f);
				if (format == 3) w.Write(0);
				w.Write(1000f); w.Write(900f); w.Write(2000f); w.Write(1900f);
				w.Write((short)0); w.Write(1f); w.Write(1f);
				// Five ints present from format 2 on; format 3 adds one more among them.
				if (format > 1) { w.Write(0); if (format == 3) w.Write(0); w.Write(20); w.Write(2); w.Write(3); }
				w.Write(1.5f); if (format == 3) w.Write(0f);
				w.Write(1); w.Write(1); if (format == 3) { w.Write(1); w.Write(1); }
				w.Write(0); if (format == 3) w.Write(0);
				w.Write(false); if (format == 3) w.Write(false);
				w.Write(1); if (format == 3) w.Write(1);
				w.Write(2); if (format == 3) w.Write(2);
				// Format 1 keeps SSI only as a bool, so just zero or nonzero survives; the callers
				// pass 1, which becomes true.
				if (format == 1) w.Write(ssi != 0); else w.Write(ssi);
				w.Write(ssiError);
			}
		}

		/// <summary>
		/// Format 2 is the one loaded with a chosen SSI value and sent to the device.
		/// </summary>
		static void WriteFormat2(string file, int moduleId, int ssi, int ssiError)
		{
			WriteOldFormat(file, 2, moduleId, ssi, ssiError);
		}

		[Theory]
		[InlineData(1)]
		[InlineData(3)]
		public void OlderFormatsLoadAsReadConfigFileReadsThem(int format)
		{
			using (MainWindow main = Connected("FLS_C"))
			{
				string file = Path.GetFullPath("format" + format + ".cfg");
				// Module ID 0, SSI 1 and error value 4321. Formats 1 and 3 are checked on max
				// distance, level on 1 and the error value.
				WriteOldFormat(file, format, 0, 1, 4321);
				Call(main.Form, "ReadConfigFile", file);
				Assert.Equal(2500f, main.Form.analog.GetMaxDist());
				Assert.Equal(1000f, main.Form.dOut.GetLevelOn1());
				Assert.Equal(4321, main.Form.ssi.GetSSIErrorValue());
				File.Delete(file);
			}
		}

		[Fact]
		public void Format2FileLoadsItsModuleIdAndSsiAndDownloadsToTheDevice()
		{
			using (MainWindow main = Connected("FLS_C"))
			{
				string file = Path.GetFullPath("format2.cfg");
				// 0x13 is 19, which is why the device later reports +19.
				WriteFormat2(file, 0, 0x13, 4321);
				Call(main.Form, "ReadConfigFile", file);
				Assert.Equal(0x13, main.Form.ssi.GetSSIConfig());
				Assert.Equal(4321, main.Form.ssi.GetSSIErrorValue());
				Assert.Equal(2500f, main.Form.analog.GetMaxDist());

				// The download handler opens a file dialog. Answering passes it to ChooseFile,
				// which types the path and presses Open.
				Answering(() => Click(main.Form, "dwnlFileToDevice_Click"), dialog => ChooseFile(dialog, file));
				Assert.Equal("+19", Stored(main, "SSI"));
				Assert.Equal("+4321", Stored(main, "SSIe"));

				// A format 2 file with module ID 5 sets the connection's ModuleID to 5, and the
				// text file below then must leave it at 5.
				WriteFormat2(file, 5, 1, 0);
				Call(main.Form, "ReadConfigFile", file);
				Assert.Equal(5, main.Connection.ModuleID);

				// A file that is no configuration: its first bytes are refused as a module ID.
				File.WriteAllText(file, "hello, this is no configuration");
				Call(main.Form, "ReadConfigFile", file);
				Assert.Equal(5, main.Connection.ModuleID);
				File.Delete(file);
			}
			// A D-Series takes the SSI of a format 2 file too, past its output protocol fields.
			using (MainWindow main = Connected("D_SERIES"))
			{
				string file = Path.GetFullPath("format2.cfg");
				WriteFormat2(file, 0, 0x13, 4321);
				Answering(() => Click(main.Form, "dwnlFileToDevice_Click"), dialog => ChooseFile(dialog, file));
				Assert.Equal("+19", Stored(main, "SSI"));
				Assert.Equal("+4321", Stored(main, "SSIe"));
				File.Delete(file);
			}
		}

		/// <summary>Runs Main with the arguments; gives the main window's state and the other windows' titles.</summary>
		static System.Collections.Generic.List<string> RunMain(string[] args, System.Action<frmMain> look)
		{
			// Titles of the closed windows other than the main one, returned to the caller.
			System.Collections.Generic.List<string> seen = new System.Collections.Generic.List<string>();
			string icon = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "LaserIcon.ico");
			File.Copy("LaserIcon.ico", icon, true);
			// Every 300 ms, each visible window other than frmMain is recorded and closed. The
			// first visible frmMain is handed to look and then closed.
			Timer timer = new Timer { Interval = 300 };
			bool closing = false;
			timer.Tick += delegate
			{
				foreach (Form f in new System.Collections.Generic.List<Form>(Forms()))
				{
					if (!f.Visible) continue;
					frmMain main = f as frmMain;
					if (main == null) { seen.Add(f.Text); f.Close(); }
					else if (!closing) { closing = true; look(main); main.BeginInvoke(new MethodInvoker(main.Close)); }
				}
			};
			timer.Start();
			// Main is static and non-public, so it is found by reflection and called on this
			// thread with the arguments.
			try { typeof(frmMain).GetMethod("Main", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, new object[] { args }); }
			finally
			{
				timer.Stop();
				File.Delete(icon);
				// The startup arguments stay in static fields and the "de" argument changes the UI
				// culture. Resetting them keeps one run from leaking into the next run or into
				// other tests.
				typeof(frmMain).GetField("sStartupConfig", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, "");
				typeof(frmMain).GetField("sStartupCmdButtonConfig", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, "");
				System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.InvariantCulture;
			}
			return seen;
		}

		static System.Collections.Generic.IEnumerable<Form> Forms()
		{
			foreach (Form f in Application.OpenForms)
				yield return f;
		}

		[Fact]
		public void CommandLineLoadsAConfigurationSelectsButtonsAndCulture()
		{
			// A DistanceLaser folder at the root of the current drive gets the file, and only its
			// name is passed to Main.
			string folder = Path.DirectorySeparatorChar + "DistanceLaser";
			Directory.CreateDirectory(folder);
			WriteFormat2(Path.Combine(folder, "cmdline.cfg"), 0, 1, 0);
			float maxDist = 0;
			string culture = null;
			System.Collections.Generic.List<string> seen = RunMain(new[] { "cmdline.cfg", "de" }, main =>
			{
				maxDist = main.analog.GetMaxDist();
				culture = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
			});
			Assert.Equal(2500f, maxDist);
			Assert.Equal("de", culture);
			// Besides the main window, only a box titled Save configuration opens and is closed by
			// the timer.
			Assert.Equal(new[] { "Save configuration" }, seen);
			File.Delete(Path.Combine(folder, "cmdline.cfg"));

			// The button file goes to DistanceLaser under the Personal folder, with its first
			// button named Go through the editor's own OK handler.
			string buttons = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "DistanceLaser", "buttons.bin");
			UserCommandsEditor editor = new UserCommandsEditor();
			editor.Init();
			Field<TextBox[]>(editor, "tbNames")[0].Text = "Go";
			Click(editor, "btOK_Click");
			editor.SaveData(buttons);
			string button = null;
			seen = RunMain(new[] { "buttons.bin", "xx" }, main =>
				button = Field<ManualInput>(main.formManCmdInp, "manualInput").usrCmdEditor.GetCmdName(0));
			Assert.Equal("Go", button);
			// With buttons.bin and xx, one untitled window opens besides the main one.
			Assert.Equal(new[] { "" }, seen);
			File.Delete(buttons);
		}

		[Fact]
		public void DownloadFileToDeviceSendsTheStoredFieldsAndSaves()
		{
			using (MainWindow main = Connected("D_SERIES"))
			{
				string file = Path.GetFullPath("download.cfg");
				// The expected answer +00000007+00025000 is 0.7 and 2500 each times ten, as a sign
				// and eight digits. The filter 20, 2, 3 comes back as two digits each.
				main.Form.analog.SetMinMaxDist(0.7f, 2500);
				Field<Filter>(main.Form, "filter").SetFilter(20, 2, 3);
				Call(main.Form, "WriteConfigFile", file);

				Answering(() => Click(main.Form, "dwnlFileToDevice_Click"), dialog => ChooseFile(dialog, file));
				Assert.Equal("+00000007+00025000", Stored(main, "v"));
				Assert.Equal("+20+02+03", Stored(main, "fi"));
				File.Delete(file);
			}
			// A refused command ends the download and gives the file back.
			using (MainWindow main = new MainWindow(17, "--generation D_SERIES --refuse uof"))
			{
				// --refuse uof makes the device refuse that command. Writing the file afterwards
				// checks that the refused download did not keep it open.
				Assert.True(main.Connection.CheckConnection());
				string file = Path.GetFullPath("download.cfg");
				Call(main.Form, "WriteConfigFile", file);
				Answering(() => Click(main.Form, "dwnlFileToDevice_Click"), dialog => ChooseFile(dialog, file));
				File.WriteAllText(file, "written again");
				File.Delete(file);
			}
		}

		[Fact]
		public void DownloadFileToDeviceSendsTheDSeriesGainUnscaledForGainAndOffsetAlone()
		{
			// Unit 2 and a uo of 200 are set as well, yet the gain is expected as +3+4, the two
			// numbers given to SetGain.
			const int uo = 200;
			const string gain = "+3+4";
			using (MainWindow main = Connected("D_SERIES"))
			{
				string file = Path.GetFullPath("gain.cfg");
				main.Form.outputProtocolDSeries.SetuoValue(uo);
				main.Form.outputProtocolDSeries.SetUnit(2);
				main.Form.outputProtocolDSeries.SetGain(3, 4);
				Call(main.Form, "WriteConfigFile", file);
				Answering(() => Click(main.Form, "dwnlFileToDevice_Click"), dialog => ChooseFile(dialog, file));
				Assert.Equal(gain, Stored(main, "uga"));
				File.Delete(file);
			}
		}

		[Fact]
		public void LoadFromDeviceWithoutAnswerReportsAndKeepsThePages()
		{
			using (MainWindow main = Connected("D_SERIES"))
			{
				main.Form.analog.SetMinMaxDist(150, 2500);
				// Disconnecting first means the load gets no answer. One message box appears and
				// the 2500 set before stays.
				main.Connection.Disconnect();
				Assert.Single(Answering(() => Click(main.Form, "mILoadfromDev_Click")));
				Assert.Equal(2500f, main.Form.analog.GetMaxDist());
			}
		}

		[Fact]
		public void SetDefaultConfigurationResetsThePages()
		{
			using (MainWindow main = Connected("D_SERIES"))
			{
				main.Form.analog.SetMinMaxDist(150, 2500);
				main.Connection.SetModuleID(4);
				// After defaults the test expects 10000 as max distance, module ID 0 and 7 from
				// GetActivePortSettings, whatever was set before.
				Click(main.Form, "mISetDefaultConfig_Click");
				Assert.Equal(10000f, main.Form.analog.GetMaxDist());
				Assert.Equal(0, main.Connection.ModuleID);
				Assert.Equal(7, main.Connection.GetActivePortSettings());
			}
		}

		[Fact]
		public void ResetButtonOfEdsCRestoresTheDefaultsAndReconnects()
		{
			using (MainWindow main = Connected("EDS_C"))
			{
				// vm is set to 0 first, so reading +1 after the reset shows the default was
				// written back. Pump gives the form 2.5 s of messages and timers to reconnect.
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
				// Only visible controls are counted, so the texts checked are the ones the box
				// shows.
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
				// Closing opens one box, answered by Answering. Afterwards a request gets 0 from
				// WaitForAnswer, since the port is closed.
				Assert.Single(Answering(() => main.Form.Close()));
				Assert.Equal(0, main.Connection.WaitForAnswer("s0c", "g0?", 200, false));
			}
		}
	}
}
