using UnityEngine;

/// <summary>
/// The player: hands the level's loader to the stand-in's host loop, which reads typed commands
/// from standard input.
/// </summary>
public static class Program
{
    static void Main()
    {
        Host.Run(Level.Build, System.Console.In);
    }
}
