/*
 * Exercises Serial_Class over two transports: a numbered local port served by a DeviceStandIn, and
 * a remote port reached over a loopback TCP listener, both directly and through
 * Flash_Download_Class. Tests frame commands with SendString and read replies through ReadLine,
 * which waits on TestTerm before GetString takes a line.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Serial_IF;
using Xunit;

namespace Tests
{
	public class SerialClassTests
	{
		/// <summary>
		/// Polls up to 200 times at 10 ms, about two seconds, for a CR LF terminator, then returns
		/// whatever GetString yields, so a timeout shows up as a failed comparison rather than an
		/// exception.
		/// </summary>
		static string ReadLine(Serial_Class serial)
		{
			for (int i = 0; i < 200 && !serial.TestTerm("\r\n"); i++)
				Thread.Sleep(10);
			string line;
			serial.GetString(out line, "\r\n");
			return line;
		}

		[Fact]
		public void CommandAnswerAndClearBufferThroughStandIn()
		{
			using (new DeviceStandIn(11))
			using (Serial_Class serial = new Serial_Class(Serial_Class.ConnectionTypes.SerialPortFixed))
			{
				serial.Open(11, 19200, 7, Serial_Class.Parity.Even, Serial_Class.Stop.One);
				serial.SendString("s0vm+1", "\r\n");
				Assert.Equal("g0vm?", ReadLine(serial));
				serial.SendString("s0vm", "\r\n");
				Assert.Equal("g0vm+1", ReadLine(serial));

				serial.SendString("s0c", "\r\n");
				// The pause lets the reply to s0c reach the buffer first, so ClearBuffer is shown
				// to drop data already received, not data still in flight.
				Thread.Sleep(300);
				serial.ClearBuffer();
				Assert.False(serial.TestTerm("\r\n"));
				string rest;
				serial.GetBufferContent(out rest);
				Assert.Equal("", rest);
			}
		}

		[Fact]
		public void OpeningAMissingPortFails()
		{
			using (Serial_Class serial = new Serial_Class(Serial_Class.ConnectionTypes.RS232))
				Assert.ThrowsAny<Exception>(() => serial.Open(99, 19200, 7, Serial_Class.Parity.p_even, Serial_Class.Stop.s_1));
		}

		[Fact]
		public void FlashDownloadOpensARemotePortOverTcp()
		{
			// Port 0 makes the system pick a free port, read back from LocalEndpoint.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Serial_Class serial = new Serial_Class(Serial_Class.ConnectionTypes.SerialPortFixed);
			Flash_Download.Flash_Download_Class flash = new Flash_Download.Flash_Download_Class();
			flash.SetSerialClassRef(ref serial);
			Assert.True(flash.OpenPort("127.0.0.1", port, 115200));
			using (TcpClient peer = listener.AcceptTcpClient())
			{
				serial.SendString("d", "");
				Assert.Equal((int)'d', peer.GetStream().ReadByte());
			}
			flash.ClosePort();
			listener.Stop();
			// Nothing listens any more, so this overload of OpenPort must report failure by
			// returning false.
			Assert.False(flash.OpenPort("127.0.0.1", port, 115200, 8, Serial_Class.Parity.None));
		}

		[Fact]
		public void RemotePortOverTcpGivesASplitLineOnlyWhenWhole()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			using (Serial_Class serial = new Serial_Class(Serial_Class.ConnectionTypes.SerialPortFixed))
			{
				serial.Open("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, 115200, 8, Serial_Class.Parity.None, Serial_Class.Stop.One);
				using (TcpClient peer = listener.AcceptTcpClient())
				{
					NetworkStream stream = peer.GetStream();
					serial.SendString("d", "");
					Assert.Equal((int)'d', stream.ReadByte());

					byte[] first = Encoding.ASCII.GetBytes("g0g+0001");
					stream.Write(first, 0, first.Length);
					Thread.Sleep(200);
					string line;
					// Only the first half has arrived and there is no CR LF yet, so no line is
					// given; the bytes must stay buffered so the second half completes
					// "g0g+00012345".
					serial.GetString(out line, "\r\n");
					Assert.Equal("", line);

					byte[] second = Encoding.ASCII.GetBytes("2345\r\n");
					stream.Write(second, 0, second.Length);
					Assert.Equal("g0g+00012345", ReadLine(serial));
				}
			}
			listener.Stop();
		}
	}
}
