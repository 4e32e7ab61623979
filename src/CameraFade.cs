using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//fades a blank overlay over the view, then lets the load manager load the next scene
public class CameraFade : MonoBehaviour
{
    public Image fadeOverlay;
    public float fadeTime = 0.5f;

    public void FadeSceneOut()
    {
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeOut()
    {
        Color c = fadeOverlay.color;
        for (float t = 0; t < fadeTime; t += Time.deltaTime)
        {
            c.a = t / fadeTime;
            fadeOverlay.color = c;
            yield return null;
        }

        c.a = 1.0f;
        fadeOverlay.color = c;
        LoadManager.instance.FinishLoad();
    }
}
