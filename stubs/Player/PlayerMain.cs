// Stands in for the Unity player: loads the first scene, runs the frame loop in real time and
// feeds it the console's commands (GameConsole) from standard input.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PlayerMain
{
    public static int Main(string[] args)
    {
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = System.Console.ReadLine()) != null)
                lines.Add(line);
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        SceneManager.LoadScene(FENRARIXScene.LOGIN_SCENE);
        int waitFrames = 0;
        // Unlike the Unity player, this loop also ends on a quit command or when standard input
        // closes with no commands left.
        while (true)
        {
            if (waitFrames > 0)
                waitFrames--;
            else if (lines.TryTake(out string command))
            {
                float seconds = GameConsole.WaitSeconds(command);
                if (seconds >= 0f)
                    waitFrames = Mathf.RoundToInt(seconds / EngineLoop.FixedStep);
                else if (!GameConsole.Execute(command, System.Console.Out))
                    break;
            }
            else if (lines.IsCompleted)
                break;
            long start = Environment.TickCount64;
            EngineLoop.Step();
            if (Application.quitRequested)
                break;
            int rest = (int)(EngineLoop.FixedStep * 1000f) - (int)(Environment.TickCount64 - start);
            if (rest > 0)
                Thread.Sleep(rest);
        }
        return 0;
    }
}
