/*
 * Reads commands until input ends. A number plays that many frames, flap calls the penguin's
 * flapping sound without advancing a frame, and a KeyCode name presses that key for one frame.
 * Each known command prints one status line.
 */
using System;
using UnityEngine;

// The engine's part: loads the level, plays its first frame, then takes one command a line.
Level level = new Level();
int frames = 0;
Play(1);
string command;
while ((command = Console.ReadLine()) != null)
{
    // Numbers are tried first because Enum.TryParse also accepts digits, which would turn 5 into a
    // key press.
    if (int.TryParse(command, out int count))
    {
        Play(count);
    }
    else if (command == "flap")
    {
        level.Flapper.PlayFlappingSound();
        Report();
    }
    else if (Enum.TryParse(command, out KeyCode key))
    {
        // Frame clears pressed keys when it ends, so the key counts for this one frame only.
        Input.Press(key);
        Play(1);
    }
    else
    {
        Console.WriteLine("unknown command: " + command);
    }
}

void Play(int count)
{
    for (int i = 0; i < count; i++)
    {
        Engine.Frame();
        frames++;
    }
    Report();
}

void Report()
{
    Transform gazer = level.Gazer.transform;
    Console.WriteLine($"frames {frames} | paused {level.Manager.paused} | gazer x {gazer.position.x:0.00} facing {gazer.eulerAngles.z}"
        + $" | seen {level.Penguin.IsSeen} | pitch {level.Music.music.pitch} | penguin shown {level.PenguinFlip.renderer.enabled}"
        + $" | platform shown {level.PlatformFlip.renderer.enabled} | particles {level.PenguinFlip.particles.plays + level.PlatformFlip.particles.plays}"
        + $" | grounded {level.Penguin.m_Grounded} | air control {level.Penguin.m_AirControl} | triangles {level.View.Triangles.Length / 3}"
        + $" | flaps {level.Flapper.audioSource.played.Count}");
}
