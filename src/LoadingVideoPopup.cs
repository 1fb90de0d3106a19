using UnityEngine;

/// <summary>
/// Stays open while a rewarded video loads. MonetizationManager calls ShowVideo once the video has
/// loaded, and the reward goes to the screen that opened this popup.
/// </summary>
public class LoadingVideoPopup : MonoBehaviour
{
    private MonetizationManager.videoCaller videoCaller;

    /// <summary>
    /// Called from the Watch button of the energy popup or of the energy shop. The energy popup is
    /// still open when it calls, the energy shop otherwise.
    /// </summary>
    public void Show()
    {
        if (ScreenManager.Instance.energyPopupScreen.gameObject.activeInHierarchy)
            videoCaller = MonetizationManager.videoCaller.energyPopup;
        else
            videoCaller = MonetizationManager.videoCaller.energyShop;

        gameObject.SetActive(true);
        MonetizationManager.Instance.RequestRewardBasedVideo();
    }

    public void ShowVideo()
    {
        MonetizationManager.Instance.ShowRewardBasedVideo(videoCaller);
        gameObject.SetActive(false);
    }
}
