/*
 * Runs level 1 from a fresh run frame by frame and checks its beat-driven visuals. The Pulse
 * object's scale must peak on the music's beats and settle at rest once the music stops. The
 * wobbler's mesh must be pushed outward on a beat and then shrink back frame by frame. Reach, the
 * largest vertex distance from the mesh origin, measures the mesh.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BeatTests
{
    /// <summary>
    /// √3/2, the centre-to-corner distance of a cube of side 1, used as the mesh's reach at rest.
    /// </summary>
    const float restReach = 0.8660254f;

    static float Reach(Mesh mesh)
    {
        return mesh.vertices.Max(v => v.magnitude);
    }

    [Fact]
    public void ThePulseGrowsOnTheMusicsBeatsUpToItsCapAndDecaysInSilence()
    {
        Play.Fresh();
        SceneManager manager = Play.Enter(1, false);
        Transform pulse = GameObject.Find("Pulse").transform;
        float largest = 0;
        for (int frame = 0; frame < 150; frame++)
        {
            Host.Frame();
            largest = System.Math.Max(largest, pulse.localScale.x);
        }
        Assert.InRange(largest, 2.5f, 3f);
        Assert.Contains("Beat!!!", Play.output.ToString());

        manager.audioManager.mainMusicTrack.Stop();
        Host.Run(5);
        Assert.Equal(0.8f, pulse.localScale.x);
    }

    [Fact]
    public void TheMeshWobblesOnABeatWithSharedCornersAlikeAndShrinksBack()
    {
        Play.Fresh();
        SceneManager manager = Play.Enter(1, false);
        MeshWobblerToBeat wobbler = GameObject.Find("Wobbler").GetComponent<MeshWobblerToBeat>();
        Mesh mesh = wobbler.GetComponent<MeshFilter>().mesh;
        for (int frame = 0; frame < 150 && Reach(mesh) < 0.9f; frame++)
            Host.Frame();
        Vector3[] pushed = mesh.vertices;
        Assert.True(Reach(mesh) > 0.9f);
        // Vertices i, i+8 and i+16 stand for the same corner, so a beat must move them alike.
        for (int i = 0; i < 8; i++)
            Assert.True(pushed[i] == pushed[i + 8] && pushed[i] == pushed[i + 16]);

        // A beat alone changes nothing until the next frame runs.
        wobbler.onOnbeatDetected();
        Assert.Equal(pushed, mesh.vertices);
        Host.Frame();
        Vector3[] rest = Example.Cube().vertices;
        // A vertex already within rest reach stays put. One that 0.8× would pull inside rest reach
        // snaps to its rest vertex, and any other shrinks by 0.8. For example, reach 1.0 becomes
        // 0.8 < 0.866, which snaps to rest, while 1.2 becomes 0.96.
        Assert.Equal(pushed.Select((v, i) => v.magnitude <= restReach ? v : (v * 0.8f).magnitude < restReach ? rest[i] : v * 0.8f), mesh.vertices);

        manager.audioManager.mainMusicTrack.Stop();
        MeshWobblerToBeat auto = new GameObject("Auto").AddComponent<MeshWobblerToBeat>();
        Host.Set(auto, "initialMesh", Example.Cube());
        Host.Set(auto, "autoPulse", true);
        Host.Frame();
        Mesh autoMesh = auto.GetComponent<MeshFilter>().mesh;
        for (int frame = 0; frame < 30 && Reach(autoMesh) <= restReach; frame++)
            Host.Frame();
        Assert.True(Reach(autoMesh) > restReach);
    }
}
