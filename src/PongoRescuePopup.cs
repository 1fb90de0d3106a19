/*
 * Shows a popup for a pongo event. A trapped pongo gets a help sound, a help message and a
 * bouncing egg. Every other event type plays a fanfare and shows the localized rescue text and
 * skin sprite for the event's pongoID. Hide closes the popup and then asks LevelSelectScreen to
 * check events again.
 */
using UnityEngine;

public class PongoRescuePopup : MonoBehaviour {

    public UILabel titleLabel, messageLabel;
    public GameObject eggSprite;
    public UI2DSprite headerSprite;
    public UnityEngine.Animator eggAnimator, pongoAnimator;

    public void Show(PopupEvent popupEvent) {
        gameObject.SetActive(true);
        SetEvent(popupEvent);
        
    }
    void SetEvent(PopupEvent popupEvent) {
        if (popupEvent.type == PopupEvent.eventType.PongoTrapped) {
            AudioManager.Instance.PlaySound("HELP1");
            titleLabel.text = Localization.Get("Help!");
            messageLabel.text = Localization.Get("clear_to_rescue");
            eggSprite.SetActive(true);
            headerSprite.gameObject.SetActive(false);
            eggAnimator.SetTrigger("Boing");
        }
        else {
            AudioManager.Instance.PlaySoundAndSilenceMusic("Fanfare");
            PongoRescued(popupEvent.pongoID);
            pongoAnimator.SetTrigger("Boing");
        }
    }
    void PongoRescued(int pongoIndex) {
        // Keys are built from the index, so pongo 2 reads skin2_rescue_title and
        // skin2_rescue_description.
        titleLabel.text = Localization.Get("skin" + pongoIndex + "_rescue_title");
        messageLabel.text = Localization.Get("skin" + pongoIndex + "_rescue_description");
        eggSprite.SetActive(false);
        headerSprite.gameObject.SetActive(true);
        headerSprite.sprite2D = PongoSkinsSprites.Instance.GetSprite((int)(Unit.unitType.pongo), pongoIndex);
    }
    public void Hide() {
        gameObject.SetActive(false);
		LevelSelectScreen.Instance.CheckEvents();
    }
}
