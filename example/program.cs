// The host example does the engine's part: it reads gestures, one a line, from standard input and
// prints what the screen would show. PlayerPrefs are kept in playerprefs.txt in the working folder.
using System;

public static class program
{
	public static void Main()
	{
		var h = new host(Console.Out, "playerprefs.txt");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!h.run(line)) break;
		}
	}
}
