/*
 * Checks connecting to a device on port 13: the generation and title a connect gives, the answer
 * codes of WaitForAnswer, a distance arriving after WriteComm, a lost port and a disconnect. Each
 * test gets a fresh main window, which Dispose frees afterwards.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using BraveNo;
using Serial_IF;
using Xunit;
using static Tests.FormDriver;

namespace Tests
{
	public class ConnectionTests : IDisposable
	{
		readonly MainWindow main = new MainWindow(13);

		public void Dispose() { main.Dispose(); }

		[Fact]
		public void ConnectIdentifiesTheGenerationAndSetsTheTitle()
		{
			Assert.True(main.Connection.CheckConnection());
			Assert.Equal(PageEnable.DeviceGeneration.D_SERIES, main.Form.deviceGeneration);
			Assert.Contains("Connected with: D-Series (15001234)", main.Form.Text);
			Assert.True(main.Connection.ssiInterface);
			Assert.True(main.Form.bFWbtDownloadIndustrialEnabled);
		}

		[Fact]
		public void ConnectIdentifiesABareCommandGeneration()
		{
			using (DeviceStandIn lsm = new DeviceStandIn(14, "--generation LSM_3"))
			{
				// Index 13 selects the second device on port 14, so indices run one below the port
				// numbers. That device answers as LSM_3, and its interface firmware download stays
				// disabled.
				Field<ComboBox>(main.Connection, "cbPort").SelectedIndex = 13;
				Assert.True(main.Connection.CheckConnection());
				Assert.Equal(PageEnable.DeviceGeneration.LSM_3, main.Form.deviceGeneration);
				Assert.False(main.Form.bFWbtDownloadIFEnbaled);
			}
		}

		[Fact]
		public void NoDeviceOnThePortIsReportedAndLeavesTheProgramUnconnected()
		{
			// Index 18 is a port with no device. Connecting returns false with one message,
			// generation NONE, title "Not connected" and firmware download state FWDL_PORT_ERROR.
			Field<ComboBox>(main.Connection, "cbPort").SelectedIndex = 18;
			bool connected = true;
			Assert.Single(Answering(() => connected = main.Connection.CheckConnection()));
			Assert.False(connected);
			Assert.Equal(PageEnable.DeviceGeneration.NONE, main.Form.deviceGeneration);
			Assert.Contains("Not connected", main.Form.Text);
			Assert.Equal(Connection.FWDL_STATE.FWDL_PORT_ERROR, main.Connection.FWDLMode);
		}

		[Fact]
		public void WaitForAnswerTellsMatchErrorAndNoAnswer()
		{
			main.Connection.CheckConnection();
			// Code 1 means the expected answer arrived, with the rest in sMoreAnswer ("1" after
			// "g0vm+"). Code 2 is an error answer whose number GetPrevErrorCode gives (203), and 0
			// means nothing matching came in time.
			Assert.Equal(1, main.Connection.WaitForAnswer("s0vm+1", "g0vm?", 300, false));
			Assert.Equal(1, main.Connection.WaitForAnswer("s0vm", "g0vm+", 300, false));
			Assert.Equal("1", main.Form.sMoreAnswer);
			Assert.True(main.Connection.CheckAnswer(1));

			Assert.Equal(2, main.Connection.WaitForAnswer("s0xyz", "g0xyz?", 300, false));
			Assert.Equal(203, main.Connection.GetPrevErrorCode());
			Assert.False(main.Connection.CheckAnswer(2));

			Assert.Equal(0, main.Connection.WaitForAnswer("s0c", "g0zz", 200, false));
		}

		[Fact]
		public void ADistanceSentWithWriteCommReachesThePageThatAsked()
		{
			main.Connection.CheckConnection();
			// With bUserDist false the distance goes to the single measurement page, and pumping
			// lets the late answer arrive there.
			main.Connection.bUserDist = false;
			main.Connection.WriteComm("s0g", true);
			main.Pump(500);
			Assert.Equal("1234.5", Field<Label>(main.Form.singleMeas.measUnitControl_Single, "lbDist").Text);
		}

		[Fact]
		public void ALostPortEndsTheConnectionWithOneMessageAndConnectWorksAgain()
		{
			main.Connection.CheckConnection();
			// Disposing the device loses the port: within a second exactly one message appears and
			// the connection ends, and a new device on port 13 then connects again.
			main.Device.Dispose();
			Assert.Single(Answering(() => main.Pump(1000)));
			Assert.False(main.Connection.IsConnected());
			Assert.Contains("Not connected", main.Form.Text);
			using (new DeviceStandIn(13))
				Assert.True(main.Connection.CheckConnection());
		}

		[Fact]
		public void DisconnectFreesThePortAndKeepsTheSerialObject()
		{
			main.Connection.CheckConnection();
			Serial_Class serial = main.Connection.MyRS232;
			main.Connection.Disconnect();
			Assert.False(main.Connection.IsConnected());
			Assert.Equal(0, main.Connection.WaitForAnswer("s0c", "g0?", 200, false));

			// The firmware download opens the same object again on the same port.
			serial.Open(main.Connection.GetActivePort(), 19200, 7, Serial_Class.Parity.Even, Serial_Class.Stop.One);
			serial.SendString("s0c", "\r\n");
			Thread.Sleep(200);
			string line;
			serial.GetString(out line, "\r\n");
			Assert.Equal("g0?", line);
			serial.Close();
		}
	}
}
