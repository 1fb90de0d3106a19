using UnityEngine;

/// <summary>
/// A tutorial window, such as the one that explains a power-up after its first purchase. Its close
/// button calls Hide.
/// </summary>
public class Window : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
