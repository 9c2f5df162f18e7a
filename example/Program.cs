// Starts the game on the host and reads commands, one a line, from standard input until its end.
using System;

namespace Example
{
	public static class Program
	{
		public static void Main ()
		{
			Host host = new Host (Console.Out);
			string line;
			while ((line = Console.ReadLine ()) != null)
				host.Command (line);
		}
	}
}
