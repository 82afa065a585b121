// The text host's command line: mono AndroidHost.exe [--log] path/to/App.dll
// Prints the screen after each command read from standard input; ends at quit or end of input.
// The app's own console output (Android's log) is shown on standard error with --log.
using System;
using System.IO;

namespace AndroidHost
{
	static class Program
	{
		static int Main(string[] args)
		{
			bool log = args.Length > 1 && args[0] == "--log";
			if (args.Length == 0) {
				Console.Error.WriteLine("usage: AndroidHost.exe [--log] path/to/App.dll");
				return 2;
			}
			TextWriter screen = Console.Out;
			Console.SetOut(log ? Console.Error : TextWriter.Null);
			try {
				Host host = Host.Start(args[args.Length - 1]);
				screen.Write(host.Screen());
				string line;
				while (host.Top != null && (line = Console.In.ReadLine()) != null && line.Trim() != "quit") {
					if (line.Trim() == "")
						continue;
					if (Console.IsInputRedirected)
						screen.WriteLine("> " + line.Trim());
					try {
						screen.Write(host.Run(line));
					} catch (CommandException e) {
						screen.WriteLine("? " + e.Message);
					}
				}
				return 0;
			} catch (Exception e) {
				screen.WriteLine("The app has stopped: " + e);
				return 1;
			}
		}
	}
}
