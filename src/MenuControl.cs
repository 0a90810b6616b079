using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MenuControl : MonoBehaviour
{
    public bool mogaReady = true;
    public int outfitID;

    public virtual IEnumerator MogaWait()
    {
        // One controller press must not be read again by the menu it has just opened.
        mogaReady = false;
        yield return new WaitForSeconds(0.5f);
        mogaReady = true;
    }

    public virtual IEnumerator ResetMenu()
    {
        return MogaWait();
    }

    public virtual IEnumerator GameEnd()
    {
        // Steps through the win screens, one every two seconds, until winFinal (or a lose) shows.
        GameControl gameControl = ((GameControl) UnityEngine.Object.FindObjectOfType(typeof(GameControl)));
        while (gameControl.menu == "win" || gameControl.menu == "winMedal" || gameControl.menu == "winHighest" || gameControl.menu == "winUnlocked")
        {
            if (gameControl.endCounter > 2)
            {
                gameControl.NextWinMenu();
            }
            yield return null;
        }
    }
}
