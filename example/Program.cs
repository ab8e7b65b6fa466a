// The start: `dotnet run --project example [-- PREFS_FILE]` builds the scene "Game" and plays it from the commands
// read on stdin, one a line, printing what the game logs.
using System;
using System.Text;

public static class Program
{
	public static void Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		var host = new Host(args.Length > 0 ? args[0] : "game.prefs", 1);
		Console.Write(host.StartLog);
		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "") continue;
			Console.WriteLine("> " + line.Trim());
			Console.Write(host.Run(line));
		}
		if (!host.Quit) Console.Write(host.Run("quit"));
	}
}
