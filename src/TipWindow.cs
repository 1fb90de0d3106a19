using UnityEngine;

/// <summary>
/// The tip shown over a tutorial level. Tip n's text is the localized key "tip" + n. A tap on the
/// window (its button) calls Hide.
/// </summary>
public class TipWindow : MonoBehaviour
{
    public UILabel tipLabel;

    public void ShowTip(int tipIndex)
    {
        gameObject.SetActive(true);
        tipLabel.text = Localization.Get("tip" + tipIndex);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
