// The device stand-in (no Android counterpart): the program that switches the phone on, starts the app
// and reads the user's commands from standard input, one a line, printing the screen after each.
//   dotnet run --project stubs/Device -- --device DIR [--share FILE...] [--app DIR]
using System;
using System.Collections.Generic;

namespace Phototastic.Device
{
	public static class Program
	{
		const string Usage = "usage: Phototastic.Device --device DIR [--share FILE...] [--app DIR]\n" +
			"commands: screen | tap ID [N|TEXT] | longtap ID | item LISTID[:N] POS [CHILDID] | type ID TEXT | seek ID VALUE |\n" +
			"  drag ID X1 Y1 X2 Y2 | pinch ID SCALE ANGLE | pick [FILE...] | grant | deny | back | push KEY=VALUE... |\n" +
			"  snap FILE.png | wait | quit";

		public static int Main(string[] args)
		{
			string device = null, app = AppContext.BaseDirectory;
			var share = new List<string>();
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--device" when i + 1 < args.Length: device = args[++i]; break;
					case "--app" when i + 1 < args.Length: app = args[++i]; break;
					case "--share":
						while (i + 1 < args.Length && !args[i + 1].StartsWith("--")) share.Add(args[++i]);
						break;
					default: Console.Error.WriteLine(Usage); return 2;
				}
			}
			if (device == null) { Console.Error.WriteLine(Usage); return 2; }

			DeviceSession session;
			try { session = DeviceSession.StartFrom(app, device, share.ToArray()); }
			catch (DeviceException e) { Console.Error.WriteLine("device: " + e.Message); return 1; }
			Console.Write(session.ScreenText());
			string line;
			while (!session.QuitRequested && (line = Console.ReadLine()) != null)
			{
				if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
				Console.Write(session.Run(line));
				Console.Out.Flush();
			}
			return 0;
		}
	}
}
