////////////////////////////////////////////////////////////////////////////////////////////////////
namespace Serial_IF
{
	using System;
	using System.Net.Sockets;
	using System.Text;

	////////////////////////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Serial link of the sensor utilities: a local COM port (System.IO.Ports.SerialPort) or a remote
	/// serial port reached over TCP. Text goes out and comes in one byte per character (Latin-1), so
	/// binary firmware blocks pass unchanged. What has arrived is kept in a receive buffer until a
	/// caller takes it.
	/// </summary>
	public class Serial_Class : IDisposable
	{
		#region public types
		public enum ConnectionTypes { SerialPortFixed, RS232 }
		public enum Parity { None, Odd, Even, NOPARITY = None, EVENPARITY = Even, p_even = Even }
		public enum Stop { One, OnePointFive, Two, s_1 = One }
		#endregion

		#region private attributes
		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
		private readonly ConnectionTypes connectionType;
		private System.IO.Ports.SerialPort port;
		private TcpClient client;
		private NetworkStream stream;
		private readonly StringBuilder received = new StringBuilder();
		#endregion

		#region Constructor, Open, Close
		public Serial_Class(ConnectionTypes type)
		{
			connectionType = type;
		}

		// ------------------------------------------------------------
		// Function:	Open
		// Description:	Opens the local port "COM<iPort>" with the given settings
		// ------------------------------------------------------------
		public void Open(int iPort, int iSpeed, int bits, Parity parity, Stop stop)
		{
			Close();
			System.IO.Ports.SerialPort newPort = new System.IO.Ports.SerialPort("COM" + iPort, iSpeed,
				parity == Parity.Even ? System.IO.Ports.Parity.Even : parity == Parity.Odd ? System.IO.Ports.Parity.Odd : System.IO.Ports.Parity.None,
				bits,
				stop == Stop.Two ? System.IO.Ports.StopBits.Two : stop == Stop.OnePointFive ? System.IO.Ports.StopBits.OnePointFive : System.IO.Ports.StopBits.One);
			newPort.Encoding = Latin1;
			newPort.Open();
			port = newPort;
			received.Length = 0;
		}

		// ------------------------------------------------------------
		// Function:	Open
		// Description:	Opens a remote serial port: a TCP connection to IPAdr:iPort. The line
		//				settings belong to the remote end and are not sent.
		// ------------------------------------------------------------
		public void Open(string IPAdr, int iPort, int iSpeed, int bits, Parity parity, Stop stop)
		{
			Close();
			TcpClient newClient = new TcpClient();
			newClient.Connect(IPAdr, iPort);
			client = newClient;
			stream = newClient.GetStream();
			received.Length = 0;
		}

		public void Close()
		{
			if (port != null)
			{
				port.Close();
				port = null;
			}
			if (client != null)
			{
				client.Close();
				client = null;
				stream = null;
			}
		}

		public void Dispose()
		{
			Close();
		}
		#endregion

		#region Send and receive
		public void SendString(string text, string terminator)
		{
			byte[] data = Latin1.GetBytes(text + terminator);
			if (port != null)
				port.Write(data, 0, data.Length);
			else if (stream != null)
				stream.Write(data, 0, data.Length);
			else
				throw new InvalidOperationException("Port " + connectionType + " not open");
		}

		/// <summary>Drops everything that has arrived so far.</summary>
		public void ClearBuffer()
		{
			Receive();
			received.Length = 0;
		}

		/// <summary>True when a line ending in terminator has arrived.</summary>
		public bool TestTerm(string terminator)
		{
			Receive();
			return received.ToString().IndexOf(terminator, StringComparison.Ordinal) >= 0;
		}

		/// <summary>
		/// Takes the first line ending in terminator, without the terminator. Gives "" while no whole
		/// line has arrived; a partial line stays in the buffer.
		/// </summary>
		public void GetString(out string line, string terminator)
		{
			Receive();
			string all = received.ToString();
			int end = all.IndexOf(terminator, StringComparison.Ordinal);
			if (end < 0)
			{
				line = "";
				return;
			}
			line = all.Substring(0, end);
			received.Remove(0, end + terminator.Length);
		}

		/// <summary>Takes everything that has arrived.</summary>
		public void GetBufferContent(out string content)
		{
			Receive();
			content = received.ToString();
			received.Length = 0;
		}

		private void Receive()
		{
			if (port != null && port.IsOpen && port.BytesToRead > 0)
			{
				byte[] data = new byte[port.BytesToRead];
				received.Append(Latin1.GetString(data, 0, port.Read(data, 0, data.Length)));
			}
			else if (stream != null && stream.DataAvailable)
			{
				byte[] data = new byte[client.Available];
				received.Append(Latin1.GetString(data, 0, stream.Read(data, 0, data.Length)));
			}
		}
		#endregion
	}
}
