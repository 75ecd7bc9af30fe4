using UnityEngine;

/// <summary>
/// The player: hands the level's loader to the stand-in's host loop, which reads typed commands
/// from standard input. Money shows in dollars, as on the machine the game was made for.
/// </summary>
public static class Program
{
    static void Main()
    {
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
        Host.Run(Level.Build, System.Console.In);
    }
}
