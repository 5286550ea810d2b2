namespace ValtaNix.FTP
{
	// Progress text of the FTP manager, written to the console.
	public static class Output
	{
		public static void Write(string format, params object[] args)
		{
			if (args.Length == 0) System.Console.Write(format); else System.Console.Write(format, args);
		}

		public static void WriteLine(string format, params object[] args)
		{
			if (args.Length == 0) System.Console.WriteLine(format); else System.Console.WriteLine(format, args);
		}
	}
}
