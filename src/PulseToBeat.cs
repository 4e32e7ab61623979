/*
 * Scales this object up on each beat reported by the AudioProcessor and lets it shrink back every
 * frame. A beat adds pulseRate up to maxScale, and Update subtracts decayRate per frame down to
 * minScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PulseToBeat : MonoBehaviour, AudioProcessor.AudioCallbacks {
	
	public float maxScale = 3;
    public float decayRate = .01f;
    public float pulseRate = 1;
    public float minScale = 0.8f;


    float currentScale = 1;

    // Use this for initialization
    void Start () {
        StartCoroutine(AddLateCallback());
    }
	
	// Update is called once per frame
	void Update () {
        // With the defaults a beat from 1 gives 2, which takes 120 frames at 0.01 per frame to
        // fall to 0.8.
        if (currentScale > minScale)
            currentScale -= decayRate;
        else
            currentScale = minScale;

        transform.localScale = new Vector3(currentScale, currentScale, currentScale);

    }

    public void onOnbeatDetected()
    {
        Debug.Log("Beat!!!");
        currentScale += pulseRate;
        if (currentScale > maxScale)
            currentScale = maxScale;
    }
    public void onSpectrum(float[] spectrum)
    {
    }

    IEnumerator AddLateCallback()
    {
        yield return new WaitForSeconds(1);
        var processor = FindObjectOfType<AudioProcessor>();
        processor.addAudioCallback(this);
    }
}
