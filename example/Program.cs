// The start: builds the first scene and runs frames while it reads commands from standard input.
using System;

public static class Program
{
    public const int Seed = 1;

    public static int Main(string[] args)
    {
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
