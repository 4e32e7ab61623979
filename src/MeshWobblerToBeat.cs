/*
 * Makes a mesh swell on musical beats and shrink back. Start gives this object the initial mesh,
 * records rest positions, groups vertices that share a position, optionally starts a timed pulse
 * loop and registers for beat callbacks a second later. A pulse scales each vertex group by one
 * random factor, at most once per pulseDebounce seconds, and every frame Update pulls enlarged
 * vertices back toward rest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class MeshWobblerToBeat : MonoBehaviour, AudioProcessor.AudioCallbacks {

    [SerializeField] private Mesh initialMesh;
    [SerializeField] private bool autoPulse;
    [SerializeField] private float autoPulseRate = 0.4f;
    [SerializeField] private float pulseMin = 1;
    [SerializeField] private float pulseMax = 5;
    [SerializeField] private float pulseReturnRate = 0.8f;
    [SerializeField] private float pulseDebounce = 0.25f;

    /// <summary>
    /// For each vertex, the indices of other vertices at the same rest position; null where none
    /// share it.
    /// </summary>
    private VertexConnection[] connections;
    private Mesh m_Mesh;
    private Vector3[] initialVectors;
    /// <summary>
    /// Marks vertices already written in the current pulse through a shared position; Update clears
    /// it each frame.
    /// </summary>
    private bool[] hitConnections;
    private bool canPulse = true;
    
    void Start () {
        MeshFilter mf = GetComponent<MeshFilter>();
        mf.sharedMesh = initialMesh;
        // Edits go to this object's own mesh instance from MeshFilter.mesh rather than to the
        // shared initialMesh asset.
        m_Mesh = mf.mesh;

        initialVectors = initialMesh.vertices;
        connections = new VertexConnection[initialVectors.Length];
        hitConnections = new bool[initialVectors.Length];
        print(m_Mesh.vertexCount);

        BuildMeshConnections();
        if (autoPulse)
        {
            PulseLoop();
        }

        StartCoroutine(AddLateCallback());
    }
	
	void Update () {
        hitConnections = new bool[initialVectors.Length];
        ReduceMeshToInitialDims();
    }

    public void ReduceMeshToInitialDims()
    {
        Vector3[] newPos = new Vector3[m_Mesh.vertexCount];

        for (int i = 0; i < newPos.Length; i++)
        {
            // Only vertices beyond their rest distance shrink, each frame by pulseReturnRate. With
            // 0.8, a vertex at 4x goes to 3.2x, then 2.56x. It stops at rest, so 1.1x ends at 1x.
            if (m_Mesh.vertices[i].magnitude > initialVectors[i].magnitude)
            {
                newPos[i] = m_Mesh.vertices[i] * pulseReturnRate;
                if (newPos[i].magnitude < initialVectors[i].magnitude)
                    newPos[i] = initialVectors[i];
            }
            else
            {
                newPos[i] = m_Mesh.vertices[i];
            }
        }
        m_Mesh.vertices = newPos;
        m_Mesh.RecalculateBounds();
    }

    public void PulseMeshSize()
    {
        if (!canPulse)
            return;

        StartCoroutine(Debounce());

        Vector3[] newPos = new Vector3[m_Mesh.vertexCount];

        for (var i = 0; i < newPos.Length; i++)
        {
            // A vertex already given its group's value is skipped, so coincident vertices keep one
            // shared position and seams stay closed.
            if (hitConnections[i])
                continue;

            // One factor between pulseMin and pulseMax per group; with the defaults a vertex at
            // distance 1 lands between 1 and 5.
            var newVert = m_Mesh.vertices[i] * Random.Range(pulseMin, pulseMax);
            newPos[i] = newVert;

            if (connections[i] == null)
                continue;

            for (var c = 0; c < connections[i].connections.Count; ++c)
            {
                newPos[connections[i].connections[c]] = newVert;
                hitConnections[connections[i].connections[c]] = true;
            }
        }
        m_Mesh.vertices = newPos;
        m_Mesh.RecalculateBounds();
    }

    private void PulseLoop()
    {
        StartCoroutine(LoopingPulse());
    }
    IEnumerator LoopingPulse()
    {
        yield return new WaitForSeconds(autoPulseRate);
        PulseMeshSize();
        PulseLoop();
    }

    
    private void BuildMeshConnections()
    {
        for (int i = 0; i < initialVectors.Length; i++)
        {
            var vert = initialVectors[i];
            var iConns = connections[i];

            // Each pair is compared once (j > i), and an exact match is recorded in both lists.
            // Example: if vertices 0, 5 and 9 coincide, 0 gets {5, 9}, 5 gets {0, 9} and 9 gets
            // {0, 5}; in a pulse vertex 0 writes all three, and 5 and 9 are then skipped.
            for (int j = i + 1; j < initialVectors.Length; j++)
            {
                if (vert == initialVectors[j])
                {
                    var jConns = connections[j];
                    if (jConns == null)
                    {
                        jConns = connections[j] = new VertexConnection();
                    }

                    if (iConns == null)
                    {
                        iConns = connections[i] = new VertexConnection();
                    }

                    iConns.connections.Add(j);
                    jConns.connections.Add(i);
                }
            }
        }
    }



    public void onOnbeatDetected()
    {
        PulseMeshSize();
    }
    public void onSpectrum(float[] spectrum)
    {
    }

    IEnumerator AddLateCallback()
    {
        // Waits a second before finding the AudioProcessor, so beats before registration are not
        // received.
        yield return new WaitForSeconds(1);
        var processor = FindObjectOfType<AudioProcessor>();
        processor.addAudioCallback(this);
    }


    IEnumerator Debounce()
    {
        // Blocks further pulses for pulseDebounce seconds; 0.25 allows at most four per second.
        canPulse = false;
        yield return new WaitForSeconds(pulseDebounce);
        canPulse = true;
    }
}
