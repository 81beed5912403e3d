// The start: runs the game through the example host, one command a line from stdin (GUIDE.md), until quit.
using System;

public static class Program {

	public static void Main() {
		Host.Start();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string command = line.Trim();
			if (command.Length > 0 && !command.StartsWith("#")) {
				Console.WriteLine("> " + command);
			}
			if (command == "quit") {
				break;
			}
			Host.Command(command);
		}
	}
}
