// The start: does the host's part that the Unity player and editor would do, and no more. It builds
// the prefabs and scenes that the editor would hold (blank art), the camera and the persistent
// GameController object, runs frames at 1/30 s and delivers the player's input and the physics
// contacts that it is told of. Usage: Host [--save FILE] [--platform NAME] [--qa] < commands
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		bool qa = false;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--save") UnityEngine.PlayerPrefs.load(args[++i]);
			else if (args[i] == "--platform") UnityEngine.Application.platform = Enum.Parse<UnityEngine.RuntimePlatform>(args[++i], true);
			else if (args[i] == "--qa") qa = true;
			else { Console.Error.WriteLine("unknown option " + args[i]); return 2; }
		}
		GameHost.boot(qa);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				GameHost.run(line);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("bad command: " + line.Trim());
			}
		}
		UnityEngine.PlayerPrefs.Save();
		return 0;
	}
}
