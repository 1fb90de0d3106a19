// Stand-in for NGUI's UILocalize: when enabled, it sets the UILabel on its object to the text of
// its key in the current language.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    public string key;

    void OnEnable()
    {
        GetComponent<UILabel>().text = Localization.Get(key);
    }
}
