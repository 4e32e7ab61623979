using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

    // Loads a level, with or without its tutorial screen, and looks up, away from the enemies.
    public static SceneManager Enter(int level, bool tutorial)
    {
        Action build = Host.scenes[level].Value;
        Host.scenes[level] = new KeyValuePair<string, Action>(Host.scenes[level].Key, () =>
        {
            build();
            GameObject.Find("Scene Manager").GetComponent<SceneManager>().hasTutorialScreen = tutorial;
        });
        GameObject camera = GameObject.Find("Camera");
        LoadManager.instance.StartLoad(level);
        while (GameObject.Find("Camera") == camera)
            Host.Frame();
        GameObject.Find("Camera").transform.forward = new Vector3(0, 1, 0);
        return GameObject.Find("Scene Manager").GetComponent<SceneManager>();
    }

    // Keeps the gaze on an active enemy, as a player would.
    public static void Defend(float seconds)
    {
        for (float t = 0; t < seconds; t += Host.frameTime)
        {
            GameObject enemy = Host.activeObjects.FirstOrDefault(g => g.tag == "Enemy");
            if (enemy != null)
                Example.Look(enemy.name);
            else
                Host.Frame();
        }
    }
}
