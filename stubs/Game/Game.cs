// Stand-in for the game, which is not part of this repository: it reads config.ini from the working
// folder, as the launcher leaves it, and prints the settings it would start the game with.
using System;
using System.IO;

static class Game
{
	static void Main()
	{
		Console.WriteLine("Game starting with:");
		foreach (string line in File.ReadAllLines("config.ini"))
			Console.WriteLine("  " + line);
	}
}
