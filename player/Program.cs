using System;
using System.IO;

// The host's part of the program: the engine would load a scene, and this does that part and no more.
public static class Player
{
    public static int Main(string[] args)
    {
        string[] script = args.Length > 0 ? File.ReadAllLines(args[0]) : new string[0];
        Console.WriteLine("player: " + script.Length + " script lines");
        return 0;
    }
}
