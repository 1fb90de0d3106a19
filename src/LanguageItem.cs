/*
 * Clicking applies index as the main screen's language, replays the scale tween from its start and
 * plays a sound.
 */
using UnityEngine;

public class LanguageItem : MonoBehaviour {

    public int index;
    public TweenScale tweenScale;

    public void Click()
    {
        ScreenManager.Instance.mainScreen.SetLanguage(index);
        tweenScale.enabled = true;
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();
        AudioManager.Instance.PlaySound("coins (5)");
    }
}
