// The start: sets up the device from the options, loads the "Loader" scene and runs the player's
// typed commands, one a line, until "quit" or the game quits.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Host.Reset(false);
		try
		{
			Scenes.Configure(args);
		}
		catch (Exception e)
		{
			if (!(e is ArgumentException || e is FormatException || e is IndexOutOfRangeException))
				throw;
			Console.Error.WriteLine(e.Message);
			Console.Error.WriteLine("usage: dotnet run --project example -- [--language NAME] [--device MODEL] [--screen WxH] [--resources DIR]");
			return 2;
		}
		Host.LoadScene("Loader");
		string line;
		while (Host.Running && (line = Console.ReadLine()) != null)
			Commands.Run(line);
		return 0;
	}
}
