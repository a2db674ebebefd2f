// Does the engine's part for the client and no more: creates the Game object, calls Start, then
// runs frames until the game quits. It is also the screen and the input: between frames it reads
// commands on standard input:
//   show              the shown UIs' active objects as paths, with texts, toggles and buttons
//   click PATH        clicks a Button, or turns a Toggle on (the rest of the line is the path)
//   type PATH TEXT    sets an InputField's text and raises its onEndEdit
//   quit              ends the program
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using DorraTec.Client;
using Host;

var commands = new BlockingCollection<string>();
new Thread(() =>
{
    string line;
    while ((line = Console.ReadLine()) != null) commands.Add(line);
    commands.Add("quit");
}) { IsBackground = true }.Start();

bool running = true;
Application.quitting += () => running = false;
var game = new GameObject("Game").GetComponent<Game>();
game.Start();
var clock = Stopwatch.StartNew();
while (running)
{
    Thread.Sleep(20);
    Time.deltaTime = (float)clock.Elapsed.TotalSeconds;
    clock.Restart();
    game.Update();
    while (running && commands.TryTake(out var command))
    {
        var parts = command.Trim().Split(' ', 3);
        switch (parts[0])
        {
            case "show":
                Console.Write(Screen.Show());
                Console.WriteLine(".");
                break;
            case "click":
                var path = string.Join(" ", parts[1..]);
                if (!Screen.Click(path)) Console.WriteLine("no button or toggle: " + path);
                break;
            case "type":
                if (!Screen.Type(parts[1], parts.Length > 2 ? parts[2] : "")) Console.WriteLine("no input field: " + parts[1]);
                break;
            case "quit":
                running = false;
                break;
            case "":
                break;
            default:
                Console.WriteLine("commands: show, click PATH, type PATH TEXT, quit");
                break;
        }
        game.Update();
    }
}
Game.Quit();
