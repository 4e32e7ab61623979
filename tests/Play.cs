using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts a test on a new run of the example's game, on a fresh settings file, keeping what it prints.
static class Play
{
    public static StringWriter output;

    public static void Fresh()
    {
        Host.prefsFile = Path.Combine(Path.GetTempPath(), "game-tests-PlayerPrefs.txt");
        File.Delete(Host.prefsFile);
        Example.InstallScenes();
        Host.Reset();
        output = new StringWriter();
        Console.SetOut(output);
        Host.Start();
    }

    public static void Press(KeyCode key)
    {
        Host.Press(key);
        Host.Frame();
    }
}
