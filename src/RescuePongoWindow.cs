/*
 * Panel for the two caged pongos of the current chapter: one is freed by clearing the chapter's
 * later levels, the other by collecting stars. For each pongo, a per-chapter counter in PlayerData
 * drives the view. Below 2, the cage, progress bar and rescue button show, and the button is
 * enabled only at 1. At 2, the freed pongo's skin and description show instead. Rescuing moves the
 * counter from 1 to 2, unlocks the skin, saves and redraws. The chapter index is 1-based, so every
 * array lookup uses currentChapterIndex - 1.
 */
using UnityEngine;

public class RescuePongoWindow : MonoBehaviour {


	public UILabel challengePongotext;
	public UILabel allStarsPongoText;

	public UISprite rescueButton1;
	public GameObject 	cage1;
	public UI2DSprite	pongo1;
	public GameObject	lock1;
	public UILabel rescueLabel1;

	public UISlider challengeProgress;
	public UILabel challengeProgressLabel;

	public UISprite rescueButton2;
	public GameObject 	cage2;
	public UI2DSprite	pongo2;
	public GameObject	lock2;
	public UILabel rescueLabel2;

	public UISlider starsProgress;
	public UILabel starsProgressLabel;


	public void Show () {
		this.gameObject.SetActive(true);
		UpdateRescue();
	}
	
	public void Hide () {
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Show() runs first so the shops screen resets its current shop to none, which lets the queued
	/// switch to the power-up shop go through.
	/// </summary>
	public void GoToPowerUpShop () {
		Hide();
		ScreenManager.Instance.shopsScreen.Show();
		ScreenManager.Instance.shopsScreen.Show(ShopsScreen.shopNames.powerUp);
	}

	public void UpdateRescue () {
		int pongoSkin = 0;
		
		if (PlayerData.Instance.pongoTrappedEvents[LevelSelectScreen.Instance.currentChapterIndex - 1] < 2) {
			challengePongotext.text = string.Format(Localization.Get("clear_to_rescue"), LevelSelectScreen.Instance.currentChapterIndex);
			rescueButton1.transform.parent.gameObject.SetActive(true);
			cage1.SetActive(true);
			pongo1.gameObject.SetActive(false);
			challengeProgress.gameObject.SetActive(true);
			
			// The cleared count is the unlocked levels beyond the first ten, clamped to 0..9: 15
			// unlocked gives 5, and 25 gives 9.
			int numberOfLevelsCleared = Mathf.Clamp( PlayerData.Instance.unlockedLevels[LevelSelectScreen.Instance.currentChapterIndex - 1] - 10, 0, 9);
			// This is the bar's denominator: a chapter with 20 levels gives 11.
			int numberOfLastTenLevels = LevelManager.Instance.chapters[LevelSelectScreen.Instance.currentChapterIndex - 1].levels.Length - 9;
			
			if(PlayerData.Instance.pongoTrappedEvents[LevelSelectScreen.Instance.currentChapterIndex-1] == 1) {
				lock1.SetActive(false);
				rescueButton1.spriteName = "square_round_button";
				rescueLabel1.color = new Color(112f/255f, 39f/255f, 29f/255f);
				
				// Once the rescue is available, the bar is shown full.
				numberOfLevelsCleared = numberOfLastTenLevels;
			} else {
				lock1.SetActive(true);
				rescueButton1.spriteName = "botao desabilitado";
				rescueLabel1.color = new Color(64f/255f, 64f/255f, 64f/255f);
			}
			
			challengeProgressLabel.text = numberOfLevelsCleared + "/" + numberOfLastTenLevels;
			challengeProgress.value = (float) numberOfLevelsCleared / (float) numberOfLastTenLevels;
		} else {
			// Skins pair up per chapter: the challenge pongo is chapter*2-1 and the stars pongo is
			// chapter*2, so chapter 3 gives skins 5 and 6.
			pongoSkin = LevelSelectScreen.Instance.currentChapterIndex*2-1;
			challengePongotext.text = Localization.Get("skin"+ pongoSkin +"_rescue_description");
			pongo1.sprite2D = PongoSkinsSprites.Instance.GetSprite(PongoSkinsSprites.Sprites.skins, pongoSkin);
			
			rescueButton1.transform.parent.gameObject.SetActive(false);
			cage1.SetActive(false);
			pongo1.gameObject.SetActive(true);
			challengeProgress.gameObject.SetActive(false);
		}
		
		
		if(PlayerData.Instance.pongo2TrappedEvents[LevelSelectScreen.Instance.currentChapterIndex - 1] < 2) {		
			allStarsPongoText.text = string.Format(Localization.Get("allStars_to_rescue"), LevelSelectScreen.Instance.currentChapterIndex);
			rescueButton2.transform.parent.gameObject.SetActive(true);
			cage2.SetActive(true);
			pongo2.gameObject.SetActive(false);			
			starsProgress.gameObject.SetActive(true);
			
			// Sums the stars earned on every level of the chapter. At three stars per level, a
			// 20-level chapter gives a total of 60.
			int numberOfStars = 0;
			for(int i = 0; i < LevelManager.Instance.chapters[LevelSelectScreen.Instance.currentChapterIndex - 1].levels.Length; i++) {
				numberOfStars += PlayerData.Instance.levelScores[LevelSelectScreen.Instance.currentChapterIndex-1][i];
			}
			int totalNumberOfStars = LevelManager.Instance.chapters[LevelSelectScreen.Instance.currentChapterIndex-1].levels.Length * 3;
			
			if(PlayerData.Instance.pongo2TrappedEvents[LevelSelectScreen.Instance.currentChapterIndex-1] == 1) {
				lock2.SetActive(false);
				rescueButton2.spriteName = "square_round_button";
				rescueLabel2.color = new Color(112f/255f, 39f/255f, 29f/255f);
			} else {
				lock2.SetActive(true);
				rescueButton2.spriteName = "botao desabilitado";
				rescueLabel2.color = new Color(64f/255f, 64f/255f, 64f/255f);
			}
			
			starsProgressLabel.text = numberOfStars + "/" + totalNumberOfStars;
			starsProgress.value = (float) numberOfStars / (float) totalNumberOfStars;
			
			
		}  else {
			pongoSkin = LevelSelectScreen.Instance.currentChapterIndex*2;
			allStarsPongoText.text = Localization.Get("skin"+ pongoSkin +"_rescue_description");
			pongo2.sprite2D = PongoSkinsSprites.Instance.GetSprite(PongoSkinsSprites.Sprites.skins, pongoSkin);
			
			rescueButton2.transform.parent.gameObject.SetActive(false);
			cage2.SetActive(false);
			pongo2.gameObject.SetActive(true);
			starsProgress.gameObject.SetActive(false);
		}
	}
		
	public void Rescue1 () {
		
		// Only a counter of exactly 1 can be rescued. Any other value shows the requirement
		// message, and the rescue button is hidden once the pongo is freed.
		if(PlayerData.Instance.pongoTrappedEvents[LevelSelectScreen.Instance.currentChapterIndex-1] == 1) {
			int pongoSkinIndex = LevelSelectScreen.Instance.currentChapterIndex*2 - 1;
			// Incrementing to 2 marks the pongo as freed, so UpdateRescue then shows it out of its
			// cage.
			PlayerData.Instance.pongoTrappedEvents[LevelSelectScreen.Instance.currentChapterIndex-1]++;
			ScreenManager.Instance.pongoRescuePopup.Show(new PopupEvent(pongoSkinIndex));
			PlayerData.Instance.boughtSkins[pongoSkinIndex] = true;
			PlayerData.Instance.Save();
			
			UpdateRescue();
		} else {
			ScreenManager.Instance.popupScreen.ShowMessageOK(string.Format(Localization.Get("clear_to_rescue"), LevelSelectScreen.Instance.currentChapterIndex));
		}
	}

	public void Rescue2 () {		
		// Mirrors Rescue1 for the stars pongo, using the second counter and skin chapter*2.
		if(PlayerData.Instance.pongo2TrappedEvents[LevelSelectScreen.Instance.currentChapterIndex-1] == 1) {
			int pongoSkinIndex = LevelSelectScreen.Instance.currentChapterIndex*2;
			PlayerData.Instance.pongo2TrappedEvents[LevelSelectScreen.Instance.currentChapterIndex-1]++;
			ScreenManager.Instance.pongoRescuePopup.Show(new PopupEvent(pongoSkinIndex));
			
			PlayerData.Instance.boughtSkins[pongoSkinIndex] = true;
			PlayerData.Instance.Save();
			
			UpdateRescue();
		} else {
			ScreenManager.Instance.popupScreen.ShowMessageOK(string.Format(Localization.Get("allStars_to_rescue"), LevelSelectScreen.Instance.currentChapterIndex));
		}
	}

}
