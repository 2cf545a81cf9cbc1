// The start: builds the first scene and runs frames while it reads commands from standard input.
using System;

public static class Program
{
    public const int Seed = 1;

    public static int Main(string[] args)
    {
        // A second argument sets the screen size, WIDTHxHEIGHT (1920x1080 unless given).
        if (args.Length > 1)
        {
            string[] size = args[1].Split('x');
            if (size.Length != 2 || !int.TryParse(size[0], out int width) || !int.TryParse(size[1], out int height) || width <= 0 || height <= 0)
            {
                Console.Error.WriteLine("screen size: WIDTHxHEIGHT, e.g. 1024x768");
                return 1;
            }
            UnityEngine.Screen.SetResolution(width, height, true);
        }
        var host = new Host();
        host.Start(args.Length > 0 ? args[0] : "Home2", Seed);
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            host.Execute(line, Console.Out);
        }
        host.Quit();
        Console.Out.Flush();
        return 0;
    }
}
