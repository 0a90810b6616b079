/*
 * Raises alpha to 1 over fadeTime seconds and lowers the listener volume to match, then loads the
 * level and calls GameControl.startMission. fadeIn brings alpha back to 0 but leaves the volume
 * where it was.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FadeInOut : MonoBehaviour
{
    public float fadeTime = 0.5f;
    public float alpha;

    public virtual void fadeOut(string level)
    {
        StartCoroutine_Auto(FadeOutAndLoad(level));
    }

    public virtual IEnumerator FadeOutAndLoad(string level)
    {
        // The screen and the sound fade out together, then the level loads and GameControl starts it.
        while (alpha < 1)
        {
            // At 60 frames a second with fadeTime 0.5, each frame adds 1/30, so the fade takes
            // about 30 frames, and a timeScale of 0 halts it.
            alpha = Mathf.Clamp(alpha + Time.deltaTime / fadeTime, 0, 1);
            AudioListener.volume = 1 - alpha;
            yield return null;
        }
        Application.LoadLevel(level);
        GameControl gameControl = ((GameControl) UnityEngine.Object.FindObjectOfType(typeof(GameControl)));
        gameControl.startMission();
    }

    public virtual void fadeIn()
    {
        StartCoroutine_Auto(FadeInScreen());
    }

    public virtual IEnumerator FadeInScreen()
    {
        while (alpha > 0)
        {
            alpha = Mathf.Clamp(alpha - Time.deltaTime / fadeTime, 0, 1);
            yield return null;
        }
    }
}
