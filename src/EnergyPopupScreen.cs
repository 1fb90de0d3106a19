/*
 * Offers an energy refill for watching a reward video. Show activates the popup, asks
 * MonetizationManager to request a video, and fills the message with the energy amount of the
 * energy item at itemIndex. Watch opens the video-loading popup and hides this one, and Reward
 * adds that same amount of energy.
 */
using UnityEngine;

public class EnergyPopupScreen : MonoBehaviour {

	public UILabel message;
	public AnimateNGUISprite itemShine;
	public Animator iconAnimator;
    /// <summary>
    /// Never changed here, so the first energy item is always the one used.
    /// </summary>
    private int itemIndex = 0;

	public void Show () {
		gameObject.SetActive(true);
        MonetizationManager.Instance.RequestRewardBasedVideo();
		AudioManager.Instance.PlaySound("172660_boingmaker_boing-jump-cc-by-rawsampler-boing-raw-aif-7967");
        message.text = string.Format(Localization.Get("energy_refill"), ItemData.Instance.EnergyItemLibrary[itemIndex].energyAmount);
		itemShine.Animate();
		iconAnimator.SetTrigger("Select");
		
	}
	public void Hide () {
		AudioManager.Instance.PlaySound("77936__sampleauthor__ropeswoosh-1-ICONOUT");
		gameObject.SetActive(false);
	}


	public void Watch(){
		ScreenManager.Instance.loadingVideoPopup.Show();
		Hide();
    }

    public void Reward() {

		PlayerData.Instance.AddEnergyNoUpdate(ItemData.Instance.EnergyItemLibrary[itemIndex].energyAmount);
        
    }
}
