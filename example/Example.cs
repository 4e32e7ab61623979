// The example: the host's part that the Unity player, the scenes and the headset would play. It
// holds the build's scene list, builds each scene's objects (blank placeholder art, a generated
// mesh and a generated music clip with a steady beat), runs the frames, and takes typed lines on
// standard input: look NAME, tap, back, wait SECONDS, show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
    /// <summary>
    /// Reads commands until the game sets Host.quit or standard input ends, and skips a line whose
    /// first word is none of the five without any output. The wait command parses with the
    /// invariant culture, so 0.5 reads the same in any locale, and Host.Run turns the seconds into
    /// 0.02 s frames: wait 1 runs about 50 frames.
    /// </summary>
    public static void Main()
    {
        InstallScenes();
        Host.Start();
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            // Splitting into at most two parts keeps the rest of the line whole, so "look Level 1"
            // gives the name "Level 1" with its space.
            string[] words = line.Trim().Split(' ', 2);
            if (words[0] == "look")
                Look(words[1]);
            else if (words[0] == "tap" || words[0] == "back")
            {
                // Host clears pressed keys at the end of each frame, so the single Frame that
                // follows is the only frame that sees this tap or back key.
                Host.Press(words[0] == "tap" ? KeyCode.Mouse0 : KeyCode.Escape);
                Host.Frame();
            }
            else if (words[0] == "wait")
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            else if (words[0] == "show")
                Show();
        }
    }

    // Scores are kept by build index: the progress screen first, then the levels.
    public static void InstallScenes()
    {
        // Clearing first lets this run again without doubling the list. Each scene's build index
        // is its place in the order of the Add calls below: the progress scene is 0, Level 1 and
        // Level 2 are 1 and 2, and the two message scenes are 4 and 5.
        Host.scenes.Clear();
        Add("PROGRESS SCENE", Progress);
        Add("Level 1", () => Level(1));
        Add("Level 2", () => Level(2));
        Add("GAME NAME", () => Cameras(false));
        // The message scenes hold only a Text object 4 units ahead of the origin and build no
        // cameras of their own.
        Add("_EndOfLevelMessageScene", () => Make("End Of Level Message", null, 0, 1, 4).AddComponent<Text>());
        Add("_DeathMessageScene", () => Make("Death Message", null, 0, 1, 4).AddComponent<Text>());
    }

    /// <summary>
    /// Host.SceneIndex takes the first entry with a given name, so a repeated name would make loads
    /// by that name reach only its first scene.
    /// </summary>
    static void Add(string name, Action build)
    {
        Host.scenes.Add(new System.Collections.Generic.KeyValuePair<string, Action>(name, build));
    }

    // Aims the gaze at the named object.
    public static void Look(string name)
    {
        // GameObject.Find skips inactive objects, so an enemy not yet spawned, or one the gaze has
        // already disabled, cannot be aimed at.
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine("nothing active is named " + name);
            return;
        }
        // Turning the event camera's forward toward the target is all the aim does. On the frame
        // that follows, PlayerLookBehavior casts its ray along that forward and picks the target.
        // This needs an active PlayerCameras object in the loaded scenes.
        GameObject.Find("PlayerCameras").GetComponent<CanvasEventCameraController>().activeEventCamera.transform.LookAt(target.transform);
        Host.Frame();
    }

    static void Show()
    {
        Console.WriteLine("in " + Application.loadedLevelName + ":");
        foreach (GameObject g in Host.activeObjects)
        {
            string line = "  " + g.name + " at " + g.transform.position + " scale " + g.transform.localScale;
            Image image = g.GetComponent<Image>();
            if (image != null)
                line += image.enabled ? " image alpha " + image.color.a.ToString("0.00") : " image hidden";
            Text text = g.GetComponent<Text>();
            if (text != null)
                line += " text alpha " + text.color.a.ToString("0.00");
            MeshFilter filter = g.GetComponent<MeshFilter>();
            if (filter != null && filter.sharedMesh != null)
                line += " mesh reach " + filter.sharedMesh.vertices.Max(v => v.magnitude).ToString("0.00");
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// The position is set after parenting because the parent setter keeps the world position by
    /// rewriting localPosition. Setting it last makes x, y and z relative to the parent: chevron 2
    /// at (0, -1, 0) under the level 2 button at (1.5, 0, 5) ends up at (1.5, -1, 5).
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x, float y, float z)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
            g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    // A sound source with a blank placeholder clip, or the given one.
    static AudioSource Sound(GameObject g, float seconds, AudioClip clip = null)
    {
        AudioSource source = g.AddComponent<AudioSource>();
        // A placeholder clip holds seconds times 8000 samples at 8000 Hz, for example 1600 samples
        // for 0.2 s. When a clip is passed in, seconds is not used, which is why the music call
        // passes 0.
        source.clip = clip ?? AudioClip.Create(g.name, (int)(seconds * 8000), 1, 8000, false);
        return source;
    }

    /// <summary>
    /// Builds PlayerCameras &gt; Camera &gt; FadeOverlay, with the camera carrying both the gaze
    /// and the fade. The overlay starts fully transparent, so only CameraFade's ramp of alpha from
    /// 0 to 1 darkens the view. SpawnGroupManager.BeginSpawn looks up the names "PlayerCameras" and
    /// "AudioManager" when its fields are unset.
    /// </summary>
    static CanvasEventCameraController Cameras(bool withShield)
    {
        GameObject cameras = Make("PlayerCameras", null, 0, 0, 0);
        CanvasEventCameraController controller = cameras.AddComponent<CanvasEventCameraController>();
        controller.activeEventCamera = Make("Camera", cameras, 0, 0, 0);
        controller.activeEventCamera.AddComponent<PlayerLookBehavior>();
        controller.cameraFadeScript = controller.activeEventCamera.AddComponent<CameraFade>();
        controller.cameraFadeScript.fadeOverlay = Make("FadeOverlay", controller.activeEventCamera, 0, 0, 0.1f).AddComponent<Image>();
        controller.cameraFadeScript.fadeOverlay.color = new Color(0, 0, 0, 0);
        if (withShield)
        {
            // The shield sits at the player's origin, so ShieldSpherePulse's overlap test is a
            // sphere of its radius around the player. Its GUI stays inactive until PowerUp turns
            // it on.
            controller.shieldSphere = Make("ShieldSphere", cameras, 0, 0, 0);
            ShieldSpherePulse shield = controller.shieldSphere.AddComponent<ShieldSpherePulse>();
            shield.shieldGUI = Make("ShieldGUI", controller.shieldSphere, 0, -1, 1);
            shield.shieldGUI.AddComponent<Image>();
            shield.shieldGUI.SetActive(false);
        }
        return controller;
    }

    static void Progress()
    {
        Cameras(false);
        Make("GearManager", null, 0, 0, 0).AddComponent<GearManager>();
        for (int level = 1; level <= 2; level++)
        {
            // The buttons stand 5 units ahead, level 1 at x -1.5 and level 2 at x 1.5. The
            // collider gives the gaze ray something to hit.
            GameObject button = Make("Level " + level, null, level * 3 - 4.5f, 0, 5);
            button.AddComponent<Image>();
            button.AddComponent<SphereCollider>();
            Sound(button, 0.2f);
            button.AddComponent<LevelSelector>().levelNumber = level;
            // The lock and the three chevrons start inactive and show only once something
            // activates them.
            Make("Lock", button, 0, 0, 0).AddComponent<Image>().gameObject.SetActive(false);
            Make("Text 4", Make("InnerHex", button, 0, 0, 0).AddComponent<Image>().gameObject, 0, 0, 0).AddComponent<Text>();
            for (int chevron = 1; chevron <= 3; chevron++)
                Make("Chevron" + chevron, button, chevron - 2, -1, 0).AddComponent<Image>().gameObject.SetActive(false);
        }
    }

    static void Level(int number)
    {
        CanvasEventCameraController cameras = Cameras(true);
        GameObject audio = Make("AudioManager", null, 0, 0, 0);
        LevelAudioManager audioManager = audio.AddComponent<LevelAudioManager>();
        // The music comes from Music() rather than a placeholder. AudioProcessor goes on the same
        // object because it reads the AudioSource beside it.
        audioManager.mainMusicTrack = Sound(Make("MainMusicObject", audio, 0, 0, 0), 0, Music());
        audioManager.mainMusicTrack.gameObject.AddComponent<AudioProcessor>();
        audioManager.endSceneAudio = Sound(Make("EndSoundObject", audio, 0, 0, 0), 1);
        audioManager.deathSceneAudio = Sound(Make("DeathSoundObject", audio, 0, 0, 0), 1);
        audioManager.startButtonSound = Sound(Make("StartButtonSound", audio, 0, 0, 0), 0.3f);
        audioManager.ambientSources = new[] { Make("Ambient 1", audio, 0, 0, 0).transform, Make("Ambient 2", audio, 0, 0, 0).transform };
        audioManager.spawnSoundSources = new[] { Sound(Make("Spawn Sound 1", audio, 0, 0, 0), 0.3f), Sound(Make("Spawn Sound 2", audio, 0, 0, 0), 0.3f) };

        GameObject tutorial = Make("Tutorial", null, 0, 0, 4);
        tutorial.AddComponent<Image>();
        GameObject start = Make("StartButton", tutorial, 0, -1, 0);
        // The start button's image is disabled but its collider stays, so the button can still be
        // looked at and tapped while show lists it as "image hidden". At (0, -1, 0) under the
        // tutorial, it sits at (0, -1, 4).
        start.AddComponent<Image>().enabled = false;
        start.AddComponent<SphereCollider>();
        Sound(start, 0.2f);
        start.AddComponent<LevelStartButton>();

        // Each child of the spawner is a wave, each of its children an enemy, inactive until spawned.
        SpawnGroupManager spawner = Make("Spawner", null, 0, 0, 0).AddComponent<SpawnGroupManager>();
        // Wave w of level n holds w + n - 1 enemies: level 1 has 1, 2 and 3, and level 2 has 2, 3
        // and 4. Enemy i stands at x = 4i - 6 (-2, 2, 6, 10), in row y = wave - 2, and all enemies
        // are 12 units ahead.
        for (int wave = 1; wave <= 3; wave++)
        {
            GameObject group = Make("Wave " + wave, spawner.gameObject, 0, 0, 0);
            for (int i = 1; i <= wave + number - 1; i++)
            {
                GameObject enemy = Make("Enemy " + wave + "-" + i, group, i * 4 - 6, wave - 2, 12);
                // The gaze ray and the shield both check the Enemy tag before disabling an object.
                // Each enemy starts inactive, so SpawnGroupManager's SetActive(true) is what
                // spawns it.
                enemy.tag = "Enemy";
                enemy.AddComponent<MeshRenderer>();
                enemy.AddComponent<SphereCollider>();
                enemy.SetActive(false);
            }
        }

        // This is the game's own SceneManager, which ShieldSpherePulse and SpawnGroupManager reach
        // through FindObjectOfType, so a level needs one active. Its fields are wired here as the
        // inspector would.
        SceneManager manager = Make("Scene Manager", null, 0, 0, 0).AddComponent<SceneManager>();
        manager.levelNumber = number;
        manager.hasTutorialScreen = true;
        manager.spawnManager = spawner;
        manager.playerCameras = cameras;
        manager.tutorialGraphic = tutorial;
        manager.audioManager = audioManager;

        Make("Pulse", null, -2, 2, 6).AddComponent<PulseToBeat>();
        // Host.Set reaches the field by reflection, whether it is public or private.
        Host.Set(Make("Wobbler", null, 2, 2, 6).AddComponent<MeshWobblerToBeat>(), "initialMesh", Cube());
    }

    // A minute of music at 120 beats a minute: a short tone on each beat over a quiet hum.
    public static AudioClip Music()
    {
        const int rate = 44100;
        float[] data = new float[rate * 60];
        for (int i = 0; i < data.Length; i++)
        {
            // Gives the time since the last beat: samples modulo rate/2 = 22050 repeat every 0.5
            // s, which is 120 beats a minute, and are then turned into seconds. For example,
            // sample 23000 is 950 samples, or about 0.022 s, past a beat.
            float sinceBeat = i % (rate / 2) / (float)rate;
            // Plays a 220 Hz sine at 0.8 for the first 0.05 s after each beat and at 0.02
            // otherwise. The 40-fold amplitude is a 1600-fold energy jump, far above
            // AudioProcessor's default threshold of twice the average.
            data[i] = (float)Math.Sin(i * 2 * Math.PI * 220 / rate) * (sinceBeat < 0.05f ? 0.8f : 0.02f);
        }
        AudioClip clip = AudioClip.Create("Music", data.Length, 1, rate, false);
        clip.SetData(data, 0);
        return clip;
    }

    // A cube whose eight corners each stand three times, as a face-by-face mesh has them.
    public static Mesh Cube()
    {
        // Bits 0, 1 and 2 of i pick -0.5 or 0.5 for x, y and z, so i, i + 8 and i + 16 land on the
        // same corner; for example, 0, 8 and 16 are all at (-0.5, -0.5, -0.5). No triangles are
        // set.
        return new Mesh
        {
            name = "Cube",
            vertices = Enumerable.Range(0, 24).Select(i => new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f)).ToArray()
        };
    }
}
