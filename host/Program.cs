// Starts one of the two games the way the Unity player would, and plays an input script
// (a file, or standard input) against it: dotnet run --project host -- catjump|park [script]
using System;
using System.IO;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.Error.WriteLine("usage: host catjump|park [script]");
				return 2;
			}
			Runner r;
			try { r = Games.Start(args[0]); }
			catch (ArgumentException e) { Console.Error.WriteLine(e.Message); return 2; }
			using (TextReader script = args.Length > 1 ? new StreamReader(args[1]) : Console.In)
				r.Run(script);
			return 0;
		}
	}
}
