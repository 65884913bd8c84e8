// Starts the example: dotnet run --project example -- SCENE < commands.txt
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: example SCENE < commands.txt (scenes: " + string.Join(", ", Scenes.Names) + ")");
            return 2;
        }
        Host host;
        try
        {
            host = new Host(args[0], Console.Out, Console.Error);
        }
        catch (ArgumentException e)
        {
            Console.Error.WriteLine(e.Message);
            return 2;
        }
        string line;
        while ((line = Console.ReadLine()) != null) host.Execute(line);
        return host.Errors > 0 ? 1 : 0;
    }
}
