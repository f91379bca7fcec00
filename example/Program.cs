/*
 * Console driver for the match scene: builds it, then reads commands from standard input until the
 * input ends, passes key presses and contacts to Host, and prints a status line after each frames
 * command.
 */
using System;
using System.Linq;
using UnityEngine;

// Reads commands, one a line: down KEY, up KEY, frames N, touch NAME, untouch NAME, enter NAME,
// exit NAME. The ball is the newest one spawned.
MatchScene scene = MatchScene.Build();
string line;
while ((line = Console.ReadLine()) != null)
{
    // Splits at the first space only, so an object name may contain spaces.
    string[] words = line.Trim().Split(' ', 2);
    string command = words[0], argument = words.Length > 1 ? words[1].Trim() : "";
    GameObject ball = Host.Find("Ball"), target = Host.Find(argument);
    if (command == "")
        continue;
    if (command == "down")
        Host.Press(argument);
    else if (command == "up")
        Host.Release(argument);
    else if (command == "frames" && int.TryParse(argument, out int count))
    {
        Host.Frames(count);
        Console.WriteLine(Status());
    }
    else if (!new[] { "touch", "untouch", "enter", "exit" }.Contains(command))
        Console.WriteLine("Unknown command: " + line);
    else if (ball == null || target == null)
        Console.WriteLine("No ball, or no object named " + argument);
    else if (command == "touch")
        Host.Touch(ball, target);
    else if (command == "untouch")
        Host.Untouch(ball, target);
    else if (command == "enter")
        Host.Enter(ball, target);
    else
        Host.Exit(ball, target);
}

string Status()
{
    GameObject ball = Host.Find("Ball");
    // The countdown part appears only while its text object is active; when there is no ball, - is
    // printed.
    return (scene.countdown.gameObject.activeSelf ? "countdown " + scene.countdown.text + " | " : "")
        + "clock " + scene.clockText.text
        + " | P1 " + scene.scoreP1.text + " best " + scene.bestP1.text + " | P2 " + scene.scoreP2.text + " best " + scene.bestP2.text
        + " | ball " + (ball == null ? "-" : ball.transform.position + " " + ball.GetComponent<Renderer>().materials[0].name)
        + " | ball camera " + View("BallCamera") + " | trap camera " + View("TrapCamera")
        + " | pause " + (scene.pauseMenu.activeSelf ? "shown" : "hidden")
        + " | end " + (scene.endMenu.activeSelf ? "shown: " + scene.endText.text : "hidden");
}

string View(string cameraName)
{
    GameObject camera = Host.Find(cameraName);
    // A camera gone from the scene prints - instead of its viewport and position.
    return camera == null ? "-" : camera.GetComponent<Camera>().rect + " at " + camera.transform.position;
}
