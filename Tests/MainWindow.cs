using System;
using System.IO;
using System.Windows.Forms;
using BraveNo;
using static Tests.FormDriver;

namespace Tests
{
	/// <summary>
	/// BraveNo's main window as Main creates it, with the device stand-in on COM&lt;port&gt;,
	/// selected on the Connection page.
	/// </summary>
	public sealed class MainWindow : IDisposable
	{
		public readonly DeviceStandIn Device;
		public readonly frmMain Form;
		readonly string brandIcon = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "LaserIcon.ico");

		public MainWindow(int port, string standInArguments = "")
		{
			Device = new DeviceStandIn(port, standInArguments);
			// CompanyInfo reads the branding icon next to the running exe, here the test host.
			File.Copy("LaserIcon.ico", brandIcon, true);
			Form = new frmMain();
			Form.Show();
			Field<ComboBox>(Form.connection, "cbPort").SelectedIndex = port - 1;
		}

		public Connection Connection { get { return Form.connection; } }

		/// <summary>Lets the window handle its messages and timers for ms milliseconds.</summary>
		public void Pump(int ms)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		public void Dispose()
		{
			Connection.Disconnect();
			Form.Dispose();
			Device.Dispose();
			File.Delete(brandIcon);
		}
	}
}
