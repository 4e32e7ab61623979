// Replacement for the AudioProcessor script the game used, written for this project: it sits beside
// the music's AudioSource and tells registered callbacks of each beat it detects in what is playing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AudioProcessor : MonoBehaviour
{
    public interface AudioCallbacks
    {
        void onOnbeatDetected();
        void onSpectrum(float[] spectrum);
    }

    // A frame is a beat when its energy is this many times the average of the last second's frames.
    public float beatThreshold = 2f;

    List<AudioCallbacks> callbacks = new List<AudioCallbacks>();
    Queue<float> recentEnergies = new Queue<float>();
    float[] samples = new float[1024];
    bool inBeat;

    public void addAudioCallback(AudioCallbacks callback)
    {
        callbacks.Add(callback);
    }

    void Update()
    {
        GetComponent<AudioSource>().GetOutputData(samples, 0);
        float energy = samples.Sum(s => s * s) / samples.Length;
        float average = recentEnergies.Count > 0 ? recentEnergies.Average() : 0;
        bool aboveAverage = energy > beatThreshold * average;

        // Only the frame that rises above the average counts, not those that stay above it.
        if (aboveAverage && !inBeat)
            foreach (AudioCallbacks callback in callbacks)
                callback.onOnbeatDetected();
        inBeat = aboveAverage;

        recentEnergies.Enqueue(energy);
        if (recentEnergies.Count > 1 / Time.deltaTime)
            recentEnergies.Dequeue();
    }
}
