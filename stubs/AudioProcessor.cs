// Replacement for the AudioProcessor script the game used, written for this project: it sits beside
// the music's AudioSource and tells registered callbacks of the beats it detects.
using System.Collections.Generic;
using UnityEngine;

public class AudioProcessor : MonoBehaviour
{
    public interface AudioCallbacks
    {
        void onOnbeatDetected();
        void onSpectrum(float[] spectrum);
    }

    List<AudioCallbacks> callbacks = new List<AudioCallbacks>();

    public void addAudioCallback(AudioCallbacks callback)
    {
        callbacks.Add(callback);
    }
}
