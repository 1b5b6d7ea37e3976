/*
 * Sets the driver library's document folder from the first argument, or from a default folder
 * under the user profile, and creates it. It then logs the installation check and runs HostForm
 * until it closes, optionally opening the configuration file named by the second argument.
 */
using System;
using System.IO;
using System.Windows.Forms;

using ComSystem.IODriver.Library;

namespace norlatia.Example
{
	/// <summary>
	/// The example host: example.exe [document folder] [host configuration file to open].
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			IodManagerBase.DocumentRoot = (args.Length > 0) ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "norlatia-documents");
			// Creating a folder that already exists does nothing.
			Directory.CreateDirectory(IodManagerBase.DocumentRoot);
			Console.WriteLine("Document folder: " + IodManagerBase.DocumentRoot);
			Console.WriteLine("Installation check: " + (IodManager._CheckDriver() ? "passed" : "failed"));

			Application.EnableVisualStyles();
			Application.Run(new HostForm((args.Length > 1) ? args[1] : null));
			return 0;
		}
	}
}
