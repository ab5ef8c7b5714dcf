// The start: `dotnet run --project example` loads the main menu and plays the commands read from
// standard input, one a line, until the input ends or the game quits.
using System;

static class Program
{
    static void Main(string[] args)
    {
        GameHost.Start(args.Length > 0 ? args[0] : null);
        string line;
        while (!GameHost.HasQuit && (line = Console.ReadLine()) != null)
        {
            string output = GameHost.Execute(line);
            if (output.Length > 0)
                Console.Write(output.EndsWith("\n") ? output : output + "\n");
        }
    }
}
