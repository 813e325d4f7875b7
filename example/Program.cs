/*
 * The game's start: builds the scene, runs the first frame (the loading bar opens) and then reads
 * commands from standard input, one a line, until quit or the end of input.
 */
using System;
using System.Text;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        GameScene.Build();
        Engine.Frame();
        Console.WriteLine(Host.Help);
        Console.Write(Host.Show());
        var host = new Host();
        string line;
        while ((line = Console.ReadLine()) != null && host.Run(line)) { }
    }
}
