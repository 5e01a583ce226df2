/*
 * Drives the BraveNo MainWindow and its Tools dialogs against a device answering on a numbered
 * port, using the FormDriver helpers to call private handlers and read private fields. The command
 * line string passed to MainWindow picks the device generation or a behaviour such as the errors
 * to report or a download that gets no answer. Each test first asserts the connection, then walks
 * a dialog and checks what its controls show, the files written and the connection state
 * afterwards. Answering runs a click that opens modal forms, lets a callback act on them and gives
 * back a list of what was shown.
 */
using System.IO;
using System.Windows.Forms;
using BraveNo;
using Xunit;
using static Tests.FormDriver;

namespace Tests
{
	/// <summary>The Tools dialogs against the stand-in.</summary>
	public class ToolsTests
	{
		/// <summary>
		/// Uses port 18 and appends the generation and any extra options, asserting the connection
		/// so each test starts from a device that answered.
		/// </summary>
		static MainWindow Connected(string generation, string more = "")
		{
			MainWindow main = new MainWindow(18, "--generation " + generation + " " + more);
			Assert.True(main.Connection.CheckConnection());
			return main;
		}

		[Theory]
		[InlineData("D_SERIES")]
		[InlineData("EDS_C")]
		public void ErrorStackShowsTheCodesAndClearEmptiesIt(string generation)
		{
			using (MainWindow main = Connected(generation, "--errors 234,255"))
			{
				Click(main.Form, "mIErrorStack_Click");
				Form dialog = Field<Form>(main.Form, "formErrorStack");
				ErrorStack page = Field<ErrorStack>(dialog, "errorStack");
				// The page must be hosted in the dialog, checked through the Cast extension at the
				// end of this file.
				Assert.Contains(page, dialog.Controls.Cast());
				Assert.True(Field<Button>(page, "btgetErrorStack").Visible);

				Click(page, "btgetErrorStack_Click");
				ListView rows = Field<ListView>(page, "lvErrors1");
				// Rows follow the order of the --errors option: row 0 holds 234 in column 1 and
				// its text in column 2, row 1 holds 255.
				Assert.Equal("234", rows.Items[0].SubItems[1].Text);
				Assert.Equal("Distance out of the measuring range", rows.Items[0].SubItems[2].Text);
				Assert.Equal("255", rows.Items[1].SubItems[1].Text);

				Click(page, "btClearErrorStack_Click");
				Click(page, "btgetErrorStack_Click");
				// After clearing, a fresh read shows 0 as the first code.
				Assert.Equal("0", rows.Items[0].SubItems[1].Text);
				dialog.Close();
			}
		}
	}

	public class ManualInputTests
	{
		[Fact]
		public void ManualInputSendsTypedLinesAndUserButtonsAndGivesThePortBack()
		{
			using (MainWindow main = new MainWindow(19))
			{
				Assert.True(main.Connection.CheckConnection());
				string buttons = Path.GetFullPath("UsrCmds.bin");
				string trace = Path.GetFullPath("COMTrace.txt");
				System.Collections.Generic.List<string> history = new System.Collections.Generic.List<string>();
				string copied = null;
				Answering(() => Click(main.Form, "miManCmdInp_Click"), dialog =>
				{
					ManualInput input = Field<ManualInput>(dialog, "manualInput");
					Assert.False(main.Connection.IsConnected());
					TextBox line = Field<TextBox>(input, "tBManCmdInput");
					line.Text = "s0vm";
					// A carriage return key press sends the typed line; Pump gives the reply time
					// to arrive and be added to the history.
					Call(input, "tBManCmdInput_KeyPress", line, new KeyPressEventArgs('\r'));
					main.Pump(400);

					// The button file holds ten name and command pairs written as length-prefixed
					// strings; button 1 gets "s0g<exe>", the rest "s0sn".
					using (BinaryWriter writer = new BinaryWriter(File.Create(buttons)))
						for (int i = 0; i < 10; i++)
						{
							writer.Write("B" + i);
							writer.Write(i == 0 ? "s0g<exe>" : "s0sn");
						}
					input.usrCmdEditor.LoadData(buttons);
					input.FillUsrCmd();
					// Button 1 ends in <exe>, so it is sent as s0g; button 2 has no <exe>, so its
					// text only lands in the input line, which copied records.
					Click(input, "btUsrCmd1_Click");
					main.Pump(400);
					Click(input, "btUsrCmd2_Click");
					copied = line.Text;

					input.SaveHistory(trace);
					foreach (ListViewItem item in Field<ListView>(input, "ManualInputHistorylistView").Items)
						history.Add(item.Text);
				});
				// History alternates each sent command with the reply, whose CR LF appears as the
				// text <\r\n>; the trace file saved by SaveHistory must hold the same lines.
				Assert.Equal(new[] { "s0vm", "g0vm+1<\\r\\n>", "s0g", "g0g+00012345<\\r\\n>" }, history);
				Assert.Equal("s0sn", copied);
				Assert.Equal(history, File.ReadAllLines(trace));
				Assert.True(main.Connection.IsConnected());
				File.Delete(buttons);
				File.Delete(trace);
			}
		}

		[Fact]
		public void UserCommandEditorSavesAndLoadsTheButtonFile()
		{
			// Init must run before the text boxes are used; btOK_Click takes their text, and index
			// 3 is the fourth button.
			UserCommandsEditor editor = new UserCommandsEditor();
			editor.Init();
			Field<TextBox[]>(editor, "tbNames")[3].Text = "Temp";
			Field<TextBox[]>(editor, "tbCmds")[3].Text = "s0t<exe>";
			Click(editor, "btOK_Click");
			string file = Path.GetFullPath("editor.bin");
			editor.SaveData(file);

			UserCommandsEditor other = new UserCommandsEditor();
			other.Init();
			other.LoadData(file);
			Assert.Equal("Temp", other.GetCmdName(3));
			Assert.Equal("s0t<exe>", other.GetCmdString(3));
			// Buttons left untouched keep default names, so index 0 reads "Cmd 1".
			Assert.Equal("Cmd 1", other.GetCmdName(0));
			File.Delete(file);
		}
	}

	public class ServiceFlowTests
	{
		[Theory]
		[InlineData("CALROREX_C", "formResetGuide")]
		[InlineData("D_SERIES", "formResetGuide_DSeries")]
		public void ServiceProcedureStepsAndTheResetGuideReconnectAtSetting7(string generation, string guide)
		{
			using (MainWindow main = new MainWindow(10, "--generation " + generation))
			{
				// The active settings are set to 1 before connecting; the reset guide must leave
				// them at 7 with the device connected again.
				main.Connection.SetActivePortSettings(1, false);
				Assert.True(main.Connection.CheckConnection());
				Click(main.Form, "mIServiceFlow_Click");
				frmServiceFlow flow = main.Form.formServiceFlow;
				Assert.Equal("The utility uses port COM10", Field<CheckBox>(flow, "cbCOMPort").Text);
				Field<CheckBox>(flow, "cbCabeling").Checked = true;
				Field<CheckBox>(flow, "cbCOMPort").Checked = true;
				// The problem status group stays disabled while cbReset is unchecked, even with
				// cabling and port checked.
				Assert.False(Field<GroupBox>(flow, "gbProblemStatus").Enabled);

				string title = null;
				Answering(() => Click(flow, "btResetWindow_Click"), form =>
				{
					title = Field<Label>(form, "lbResetTitle").Text;
					Click(form, "btOK_Click");
				});
				// The expected title comes from the resources, with the key chosen by which guide
				// the generation opens.
				Assert.Equal(main.Form.ResMsg.GetString(guide == "formResetGuide" ? "Reset_Title" : "Reset_Title_DSeries"), title);
				Assert.Equal(7, main.Connection.GetActivePortSettings());
				Assert.True(main.Connection.IsConnected());

				Field<CheckBox>(flow, "cbReset").Checked = true;
				Assert.True(Field<GroupBox>(flow, "gbProblemStatus").Enabled);
				Field<RadioButton>(flow, "rbStillProblem").Checked = true;
				Assert.True(Field<Button>(flow, "btDone").Visible);
				flow.Close();
			}
		}
	}

	public class FirmwareDownloadTests
	{
		/// <summary>
		/// Each byte is i*7 cut to a byte, so the pattern repeats every 256 bytes; for example byte
		/// 40 is 280 mod 256, 24.
		/// </summary>
		static string Image(string name, int length)
		{
			byte[] data = new byte[length];
			for (int i = 0; i < length; i++)
				data[i] = (byte)(i * 7);
			string file = Path.GetFullPath(name);
			File.WriteAllBytes(file, data);
			return file;
		}

		/// <summary>Clicks a download button of the Firmware download page and chooses the file; gives the titles of the boxes shown.</summary>
		static System.Collections.Generic.List<string> Download(MainWindow main, string button, string file)
		{
			FWDownload page = main.Form.formFwDownload.fwDownload;
			// Actualize refreshes the page for the current device before the button is clicked.
			main.Form.formFwDownload.Actualize();
			return Answering(() => Click(page, button), dialog => ChooseFile(dialog, file));
		}

		[Fact]
		public void ModuleFirmwareOfADSeriesRunsToItsEndAndTheDeviceIsCheckedAgain()
		{
			using (MainWindow main = new MainWindow(9))
			{
				Assert.True(main.Connection.CheckConnection());
				string file = Image("module.dlm", 4000);
				System.Collections.Generic.List<string> seen = Download(main, "buttonModule_Click", file);
				Assert.Equal(new[] { "Open", "Firmware download starts" }, seen);
				Assert.Equal(PageEnable.DeviceGeneration.D_SERIES, main.Form.deviceGeneration);
				Assert.True(main.Connection.IsConnected());
				File.Delete(file);
			}
		}

		[Fact]
		public void InterfaceFirmwareOfADSeriesRunsToItsEnd()
		{
			using (MainWindow main = new MainWindow(9))
			{
				Assert.True(main.Connection.CheckConnection());
				// Three blocks of 1030 bytes: the first holds the ASCII identifier and zero
				// padding, and a 16-bit sum of every byte from offset 1030 on, wrapping on
				// overflow, is stored low byte first at offsets 120 and 121.
				byte[] data = new byte[1030 * 3];
				for (int i = 1030; i < data.Length; i++)
					data[i] = (byte)(i * 7 + 1);
				System.Text.Encoding.ASCII.GetBytes("D-SERIES DG 12 IF FW 01.23 P 45").CopyTo(data, 0);
				ushort sum = 0;
				for (int i = 1030; i < data.Length; i++)
					sum += data[i];
				data[120] = (byte)sum;
				data[121] = (byte)(sum >> 8);
				data[100] = 3;
				string file = Path.GetFullPath("interface.eds");
				File.WriteAllBytes(file, data);
				System.Collections.Generic.List<string> seen = Download(main, "btDownloadIF_Click", file);
				Assert.Equal(new[] { "Open", "Firmware download starts" }, seen);
				Assert.Equal(PageEnable.DeviceGeneration.D_SERIES, main.Form.deviceGeneration);
				Assert.True(main.Connection.IsConnected());
				File.Delete(file);
			}
		}

		[Fact]
		public void CalrorexInterfaceFirmwareRunsToItsEnd()
		{
			using (MainWindow main = new MainWindow(9, "--generation CALROREX_C"))
			{
				Assert.True(main.Connection.CheckConnection());
				// Three blocks of 2048 bytes; the 16-bit sum of the bytes from offset 2048 on is
				// stored high byte first at offsets 100 and 101, the reverse of the D series
				// layout.
				byte[] data = new byte[2048 * 3];
				for (int i = 0; i < data.Length; i++)
					data[i] = (byte)(i * 7 + 1);
				System.Text.Encoding.ASCII.GetBytes("CALROREX-C IF SW 1.23 P 4.56").CopyTo(data, 0);
				ushort sum = 0;
				for (int i = 2048; i < data.Length; i++)
					sum += data[i];
				data[100] = (byte)(sum >> 8);
				data[101] = (byte)sum;
				data[256] = 3;
				string file = Path.GetFullPath("interface.calrorex");
				File.WriteAllBytes(file, data);
				System.Collections.Generic.List<string> seen = Download(main, "btDownloadIF_Click", file);
				Assert.Equal(new[] { "Open", "Firmware download starts" }, seen);
				Assert.Equal(PageEnable.DeviceGeneration.CALROREX_C, main.Form.deviceGeneration);
				File.Delete(file);
			}
		}

		[Theory]
		[InlineData("FLS_C", "buttonModule_Click")]
		[InlineData("EDS_C", "btDownloadIF_Click")]
		public void R8CFirmwareRunsToItsEnd(string generation, string button)
		{
			using (MainWindow main = new MainWindow(9, "--generation " + generation))
			{
				Assert.True(main.Connection.CheckConnection());
				// Bytes run 1 to 250 and repeat, so none is zero, and the last two bytes hold the
				// big-endian 16-bit sum of the 2298 bytes before them; for example byte 250 is 1.
				byte[] data = new byte[2300];
				for (int i = 0; i < data.Length - 2; i++)
					data[i] = (byte)(i % 250 + 1);
				ushort sum = 0;
				for (int i = 0; i < data.Length - 2; i++)
					sum += data[i];
				data[data.Length - 2] = (byte)(sum >> 8);
				data[data.Length - 1] = (byte)sum;
				string file = Path.GetFullPath("r8c.lsm");
				File.WriteAllBytes(file, data);
				System.Collections.Generic.List<string> seen = Download(main, button, file);
				Assert.Equal(new[] { "Open", "Firmware download starts" }, seen);
				Assert.Equal(generation, main.Form.deviceGeneration.ToString());
				Assert.True(main.Connection.IsConnected());
				File.Delete(file);
			}
		}

		[Fact]
		public void ADeviceThatDoesNotAnswerTheDownloadEndsItWithTheProgramsMessage()
		{
			// With --mute-download the device does not answer the download, so the program's own
			// error box must appear.
			using (MainWindow main = new MainWindow(9, "--mute-download"))
			{
				Assert.True(main.Connection.CheckConnection());
				string file = Image("module.dlm", 4000);
				System.Collections.Generic.List<string> seen = Download(main, "buttonModule_Click", file);
				Assert.Contains("Download error", seen);
				File.Delete(file);
			}
		}

		[Fact]
		public void AFileTooShortForFirmwareIsRefused()
		{
			using (MainWindow main = new MainWindow(9))
			{
				Assert.True(main.Connection.CheckConnection());
				// 100 bytes are too few for a firmware image; the refusal must leave the device
				// generation unchanged.
				string file = Image("short.dlm", 100);
				System.Collections.Generic.List<string> seen = Download(main, "buttonModule_Click", file);
				Assert.Contains("Flash file error", seen);
				Assert.Equal(PageEnable.DeviceGeneration.D_SERIES, main.Form.deviceGeneration);
				File.Delete(file);
			}
		}

		[Fact]
		public void IndustrialEthernetFirmwareSendsEveryByteAndChecksTheMd5()
		{
			using (MainWindow main = new MainWindow(9))
			{
				Assert.True(main.Connection.CheckConnection());
				// 27 blocks of 76 bytes and one byte more: the last block is a single byte.
				string file = Image("adapter.PN", 76 * 27 + 1);
				System.Collections.Generic.List<string> seen = Download(main, "btDownloadIndustrialEthernet_Click", file);
				// After a finished download the firmware form is disposed, and two Instruction
				// boxes follow the start message.
				Assert.True(main.Form.formFwDownload.IsDisposed);
				Assert.Equal(new[] { "Open", "Firmware download starts", "Instruction", "Instruction" }, seen);
				File.Delete(file);
			}
		}
	}

	static class Controls
	{
		/// <summary>
		/// Exposes the non-generic ControlCollection as IEnumerable&lt;Control&gt;, so
		/// Assert.Contains can search a form's child controls.
		/// </summary>
		public static System.Collections.Generic.IEnumerable<Control> Cast(this Control.ControlCollection controls)
		{
			foreach (Control c in controls)
				yield return c;
		}
	}
}
