// Starts a scene and does the host's part: `dotnet run --project play -- rocket|cup|fx`.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "rocket";
		switch (scene)
		{
			case "rocket":
				RocketScene.Build();
				break;
			case "cup":
				CupScene.Build();
				break;
			case "fx":
				FxScene.Build();
				break;
			default:
				Console.WriteLine("usage: dotnet run --project play -- rocket|cup|fx");
				return 1;
		}
		Console.WriteLine(Host.Usage);
		Host.Run(Console.In, Console.Out);
		return 0;
	}
}
