/*
 * Runs stubs/device.py, four folders above the test binaries, under python3 with the port and
 * arguments, and waits for its COM<port> file; Dispose kills the process if still running and
 * deletes that file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Tests
{
	/// <summary>Runs stubs/device.py in the test folder, linked as COM<port>, for one test class.</summary>
	public sealed class DeviceStandIn : IDisposable
	{
		private readonly Process process;
		public readonly int Port;

		public DeviceStandIn(int port, string arguments = "")
		{
			Port = port;
			string script = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "device.py"));
			process = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" --port " + port + " " + arguments)
				{ UseShellExecute = false, WorkingDirectory = Directory.GetCurrentDirectory() });
			// Gives up silently after 100 checks 50 ms apart, about five seconds.
			for (int i = 0; i < 100 && !File.Exists("COM" + port); i++)
				Thread.Sleep(50);
		}

		public void Dispose()
		{
			if (!process.HasExited)
				process.Kill();
			process.WaitForExit();
			File.Delete("COM" + Port);
		}
	}
}
