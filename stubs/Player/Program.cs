// The Player's start: `dotnet run --project stubs/Player [DATA_FOLDER]`, then one command a line
// on standard input (see README.md). The data folder defaults to ./data.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Player player = new Player((args.Length > 0) ? args[0] : "./data", Console.Out);
        player.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!player.Command(line))
                {
                    break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("bad command: " + line);
            }
        }
    }
}
