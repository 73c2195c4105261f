// The start: does the engine's part (services object, scenes, frame loop) and reads typed commands.
// Usage: dotnet run --project example [RuntimePlatform], e.g. IPhonePlayer or Android.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            Engine.Platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[0], true);
        }
        Scenes.Boot();
        Engine.Run(0.5f);
        Console.WriteLine(Commands.Usage);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Commands.Run(line)) break;
        }
    }
}
