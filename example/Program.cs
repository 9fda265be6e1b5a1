// Starts the player as the app does, at initialEmptyBundleScene (or at the level after --start), and
// runs the commands of the file given, or of standard input.
using System;
using System.IO;

public static class Program
{
	public static void Main(string[] args)
	{
		string start = Scenes.BundleStart;
		string file = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--start")
				start = args[++i];
			else
				file = args[i];
		}
		Example.Start(start, Console.Out);
		Example.Run(file == null ? Console.In : new StreamReader(file));
	}
}
