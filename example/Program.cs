using System;

// dotnet run --project example -- [--generate] [SCENE]; then commands on standard input (README).
public static class Program
{
	public static void Main(string[] args)
	{
		string scene = "Logo";
		foreach (string arg in args)
		{
			if (arg == "--generate") cBikeGlobal.m_isGenerateLevel = true;
			else scene = arg;
		}
		Host host = new Host("save");
		host.Load(scene);
		string line;
		while (!host.isOver && (line = Console.ReadLine()) != null) host.Command(line);
	}
}
