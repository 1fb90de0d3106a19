/*
 * Runs one match screen from entry to result. Show and Reset prepare the board, labels and tips.
 * GameStart spends one energy, and after a one-second coroutine RealGameStart starts MatchManager
 * and the clock; Win or ShowRestartInterface ends the round. While gameStart is true, FixedUpdate
 * turns the time since startTime into the mm:ss label and three draining star sliders, and
 * showWinWindow compares the same startTime-based endTime with the level's referenceTime to award
 * stars, coins and saved scores. Cutscene dialogs, time-scale buttons and powerup counters share
 * the screen's flags, and StopAllCoroutines in Hide and showWinWindow cancels any pending delayed
 * start or animation.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class MatchScreen : MonoBehaviour, IScreen {

	public UILabel levelNumber;

	public GameObject startMatch;
	public GameObject startMatchButton;
	public TweenAlpha darknessStart;

	public GameObject restartMatch;
	public GameObject restartMatchButton;
	public TweenAlpha darknessRestart;

	public GameObject restartButton;
	public GameObject backButton;

	public GameObject endWindow;
	public TweenAlpha darknessWin;

	public bool gameStart;
	private float startTime;
	private float endTime;

	public float numberOfIcesUsed;
	public bool currentSlowDownTime;
	public bool currentFreezing;
	public bool[] currentItems;

	public GameObject[] stars;
	public TweenScale tweenScale;

	public UILabel timeLabel;

	public GameObject MatchScreenGUI;

	public GameObject nextChapterButton;

	/// <summary>
	/// Counts qualifying wins modulo numberOfTimesToShowAd; an interstitial is attempted whenever
	/// it wraps to 0.
	/// </summary>
	int cont;


	int numberOfTimesToShowAd = 5;
	/// <summary>
	/// Number of losses counted by looseCount (cleared on Win) before ShowRestartInterface shows
	/// the power offer.
	/// </summary>
	int looseThreshold = 3;

	public GameObject spiritLeft;
	public GameObject balaoLeft;
	public UILabel dialogLeft;

	public GameObject spiritRight;
	public GameObject balaoRight;
	public UILabel dialogRight;

	public GameObject pressHere;

	/// <summary>
	/// Index of the next dialog PlayCutscene will show; ClickCutscene treats the entry just before
	/// it as the dialog on screen.
	/// </summary>
	public int CutsceneItemIndex;
	Cutscene currentCutscene;

	bool cutscenePlaying;
	bool showingDialog;

	public TweenScale tweenBalao1;
	public TweenScale tweenBalao2;

	/// <summary>
	/// Live star sliders: FixedUpdate drains index 2 during the first referenceTime, index 1 during
	/// the second and index 0 during the third.
	/// </summary>
	public UISlider[] timeProgress;

	public bool clickSingleLocation;

	public Transform YouWon;

	public GameObject newChapterObject;

	public GameObject challengeLabel;

	public Animator lockExplosionAnimator;

	public UISlider[] timeProgressWin;
	public UILabel[] coinsLabel;
	public StarChest[] starChests;

	/// <summary>
	/// Coins paid per newly earned star, also shown as "+100" on each new chest label.
	/// </summary>
	int starValue = 100;

	public CameraController GUICamera;

	/// <summary>
	/// While true, FixedUpdate leaves the timer and sliders untouched; lockedCount is how many more
	/// RealGameStart calls keep it locked.
	/// </summary>
	bool lockedTime;
	int lockedCount;

	public GameObject gameInterface;

	/// <summary>
	/// Seeding cont at 1 means the first interstitial comes on the fourth qualifying win
	/// (1→2→3→4→0), then every fifth.
	/// </summary>
	private void Awake () {
		cont = 1;
	}

	public bool beforeCutscene;

	/// <summary>
	/// Indexes chapterImages by currentChapter with no minus one, unlike the currentChapter - 1
	/// used for levelScores, so in chapter 1 it shows entry 1. Reset is triggered before Animate so
	/// the lock animation restarts from its first state.
	/// </summary>
	private void PlayUnlockingChapterAnimation () {
        nextChapterImage.sprite2D = LevelSelectScreen.Instance.chapterImages[MatchManager.Instance.currentChapter];
        newChapterObject.SetActive(true);
		lockExplosionAnimator.SetTrigger("Reset");
		lockExplosionAnimator.SetTrigger("Animate");
	}

	/// <summary>
	/// Closing the new-chapter panel continues into showWinWindow, which scores the level, pays
	/// coins and saves.
	/// </summary>
	public void CloseNewChapterObject () {
        newChapterObject.SetActive(false);
        showWinWindow();
	}

	public UISprite fastFowardSprite;
	public UISprite slowFowardSprite;


	#region Animations (Score and silly stuff)

	/// <summary>
	/// Works in two phases. First it drains timeProgressWin[index] to 0 over about 0.5 s by adding
	/// (0 - start) * deltaTime / 0.5 each frame; from 0.6 at 60 fps that is 0.01 per frame, and the
	/// value is then forced to 0 to absorb rounding. Next the star pops in at scale 1.5 and, over
	/// 0.25 s, eases to scale 1 and from startingPosition to endPosition along the database curves.
	/// It finishes by snapping both to the exact end values.
	/// </summary>
	public IEnumerator AnimateStarPoint ( int index, Vector3 startingPosition, Vector3 endPosition) {
		yield return new WaitForEndOfFrame();
		float totalTime = 0.5f;
		float startValue = timeProgressWin[index].value;
		float endValue = 0;
		float currentTime = totalTime;
		float timeStep, step;
		while (currentTime > 0) {
			yield return new WaitForEndOfFrame();
			timeStep = Time.deltaTime;
			step = (endValue - startValue) / (totalTime / timeStep);
			timeProgressWin[index].value += step;
			currentTime -= timeStep;
		}
		timeProgressWin[index].value = 0;

		stars[index].transform.localScale = new Vector3( 1.5f,1.5f,1.5f);
		stars[index].transform.localPosition = startingPosition;

		Vector3 startValueScale = stars[index].transform.localScale;
		Vector3 endValueScale = new Vector3 (1f, 1f, 1f);
		Vector3 startValuePosition = startingPosition;
		Vector3 endValuePosition = endPosition;
		totalTime = 0.25f;
		AnimationCurve scaleCurve = AnimationCurveDatabase.Instance.GetCurve(AnimationCurveDatabase.curve.InOutExpo);
		AnimationCurve positionCurve = AnimationCurveDatabase.Instance.GetCurve(AnimationCurveDatabase.curve.OutExpo);
		currentTime = totalTime;
		float moment = 0;
		while (currentTime > 0) {
			yield return new WaitForEndOfFrame();
			timeStep = Time.deltaTime;
			step = (endValue - startValue) / (totalTime / timeStep);
			moment = ( totalTime - currentTime) / totalTime;
			stars[index].transform.localScale = startValueScale + (endValueScale - startValueScale)*scaleCurve.Evaluate(moment);
			stars[index].transform.localPosition = startValuePosition + (endValuePosition - startValuePosition) * positionCurve.Evaluate(moment);
			currentTime -= timeStep;
		}
		stars[index].transform.localScale = endValueScale;
		stars[index].transform.localPosition = endValuePosition;
		timeProgressWin[index].value = 0;
	}

	/// <summary>
	/// All three stars start at scale 0 so only earned ones appear, and each star's animation
	/// finishes before the next begins. A score of 2 animates stars 0 and 1 and leaves star 2
	/// hidden; scores above 3 behave as 3.
	/// </summary>
	public IEnumerator AnimateStarPoints (int score) {
		stars[0].transform.localScale = new Vector3( 0,0,0);
		stars[1].transform.localScale = new Vector3( 0,0,0);
		stars[2].transform.localScale = new Vector3( 0,0,0);
		if (score > 0) {
			yield return StartCoroutine(AnimateStarPoint( 0, new Vector3(-60, 80,0), new Vector3(-40,50,0)));
			if (score > 1) {
				yield return StartCoroutine(AnimateStarPoint( 1, new Vector3(0, 100, 0), new Vector3(0,60,0)));
				if (score > 2) {
					yield return StartCoroutine(AnimateStarPoint( 2, new Vector3(60, 80, 0), new Vector3(40,50,0)));
				}
			}
		}
	}

	/// <summary>
	/// Copies the live slider values into the win sliders so the drain animation starts from where
	/// the match ended.
	/// </summary>
	public void AnimateEndScreen ( int score) {
		for( int a=0; a <timeProgressWin.Length; a++) {
			timeProgressWin [a].value = timeProgress [a].value;
		}
		StartCoroutine(AnimateStarPoints( score));
	}
	#endregion

	IEnumerator screenshakes () {
		yield return new WaitForSeconds(0.35f);
	}
	/// <summary>
	/// Gives one downward GUI camera shake per star: the first after 0.45 s, then one every 0.25 s,
	/// up to three.
	/// </summary>
	IEnumerator screenshakesScore(int score) {
		yield return new WaitForSeconds(0f);
		if( score > 0) {
			yield return new WaitForSeconds(0.45f);
			GUICamera.ScreenshakeDown();
			if( score > 1) {
				yield return new WaitForSeconds(0.25f);
				GUICamera.ScreenshakeDown();
				if( score > 2) {
					yield return new WaitForSeconds(0.25f);
					GUICamera.ScreenshakeDown();
				}
			}

		}
	}

	/// <summary>
	/// Brings the screen up for MatchManager's current level in its pre-game state. It restarts the
	/// match, hides the win window, zeroes the clock label and fills every star slider.
	/// beforeCutscene stays set until EndCutscene or PlayEvent clears it.
	/// </summary>
	public void Show () {
		clickSingleLocation = false;
		CutsceneItemIndex = 0;
		MatchScreenGUI.SetActive(true);

		AudioManager.Instance.PlayMusic(0);

		gameObject.SetActive(true);

		MatchManager.Instance.Restart();
		backButton.SetActive(true);
		restartButton.SetActive(false);

		endWindow.SetActive(false);
		darknessWin.gameObject.SetActive(false);

		MatchManager.Instance.paused = false;

		timeLabel.text = "00:00";
		gameStart = false;

		for( int a=0; a <timeProgress.Length; a++) {
			timeProgress [a].value = 1f;
		}

		beforeCutscene = true;
	}

	/// <summary>
	/// Needs at least one energy; with none, only NotEnoughEnergy runs and nothing else changes.
	/// Otherwise it spends one energy, re-arms the one-time slow-item charge and defers
	/// RealGameStart by one second. gameHasStarted is set at once, so Click cannot start a second
	/// round during that wait.
	/// </summary>
	public void GameStart (bool showDarkness) {
		if( PlayerData.Instance.currentEnergy >= 1) {

			firstTimeSlow = true;

			PlayerData.Instance.DecrementEnergy(1);

			startMatchButton.SetActive(false);
			gameInterface.SetActive(true);
			Header.Instance.Hide();
			// The start fade replays only when darknessRestart's sprite alpha is non-zero;
			// otherwise the tween is enabled but not rewound.
			if( showDarkness) {
				darknessStart.enabled = true;
				if( darknessRestart.GetComponent<UISprite>().color.a != 0) {
					darknessStart.ResetToBeginning();
					darknessStart.PlayForward();
					tipWindow.gameObject.SetActive(false);
				} else {
					print("Ahn?");
				}
			}
			StartCoroutine(WaitAndStartTheGame());
			MatchManager.Instance.gameHasStarted = true;
			MatchManager.Instance.iceBlockDeployed[0] = false;
			MatchManager.Instance.iceBlockDeployed[1] = false;
			timeLabel.text = "00:00";
			for( int a=0; a <timeProgress.Length; a++) {
				timeProgress [a].value = 1f;
			}
		} else {
			PlayerData.Instance.NotEnoughEnergy();
		}
	}

	/// <summary>
	/// Any StopAllCoroutines call during this second (Hide, showWinWindow, ClickCutscene) cancels
	/// the start, so RealGameStart never runs.
	/// </summary>
	IEnumerator WaitAndStartTheGame () {
		yield return new WaitForSeconds(1f);
		RealGameStart();
	}

	/// <summary>
	/// Starts the MatchManager match and logs a start event to Unity Analytics and to Firebase
	/// under "chapter_level" (for example "1_4"). It then unpauses and resets the start fade.
	/// </summary>
	public void RealGameStart () {
		MatchManager.Instance.StartMatch();

		startMatch.SetActive(false);

		string evt = "start level";
		var parameters = new Dictionary<string, object>();
		parameters.Add("chapter", MatchManager.Instance.currentChapter);
		parameters.Add("level", MatchManager.Instance.currentLevel.id);
		Analytics.CustomEvent(evt, parameters);
		FirebaseRecordEvent.Instance.FirebaseRecord("start level", "chapter_level", MatchManager.Instance.currentChapter+"_"+ MatchManager.Instance.currentLevel.id);

		darknessStart.ResetToBeginning();
		darknessStart.enabled = false;
		MatchManager.Instance.paused = false;
		UpdateLevel();

		restartButton.SetActive(true);

		// On chapter 1 level 2, Reset sets lockedCount to 2. The first start brings it to 1 and
		// stays locked; the second brings it to 0 and lets the timer run.
		if(lockedTime) {
			lockedCount--;
			if( lockedCount == 0) {
			lockedTime = false;
			}
		}

		// Set after all setup, so the one-second wait in GameStart is not counted in endTime or in
		// the sliders.
		startTime = Time.time;

		numberOfIcesUsed = 0;

		AudioManager.Instance.PlaySound("LETSGO1");
		gameStart = true;
	}

	/// <summary>
	/// Returns to the start prompt for the current level with the header shown, then applies
	/// per-level tutorial behaviour. On chapter 1 level 2 it calls GameStart(true) straight away,
	/// which also spends energy.
	/// </summary>
	public void Reset () {
		MonetizationManager.Instance.HideBanner();
		gameInterface.SetActive(false);
		Header.Instance.Show();
		Header.Instance.SetCurrentLocation(Header.location.matchScreen);
		Header.Instance.SetLevelLabel(Localization.Get("Level") + " " + MatchManager.Instance.currentLevel.id);
		clickSingleLocation = false;
		CutsceneItemIndex = 0;
		darknessStart.enabled = false;
		restartMatch.SetActive(false);
		startMatchButton.SetActive(true);
		startMatch.SetActive(true);
		UpdateLevel();
		timeLabel.text = "00:00";
		for( int a=0; a <timeProgress.Length; a++) {
			timeProgress [a].value = 1f;
		}
		gameStart = false;

		pressHere.SetActive(false);


		if( MatchManager.Instance.currentLevel.id == 2 && MatchManager.Instance.currentChapter == 1 ) {
			lockedCount = 2;
			lockedTime = true;
		} else {
			lockedCount = 0;
			lockedTime = false;
		}
		InputManager.Instance.blockClicks = false;
		tipWindow.gameObject.SetActive(false);


		// Tutorial tips are keyed by chapter and level id. Chapter 1 level 1 also blocks clicks;
		// StartCutscene is one place that clears blockClicks again.
		if (MatchManager.Instance.currentChapter == 1) {
			switch (MatchManager.Instance.currentLevel.id) {
			case 1:
				InputManager.Instance.blockClicks = true;
				
				tipWindow.ShowTip(1);

				break;
			case 2:
				GameStart(true);
				break;
			case 3:
				tipWindow.ShowTip(3);
				break;
			case 4:
				tipWindow.ShowTip(4);
				break;
			case 8:
				tipWindow.ShowTip(5);
				break;
			}
		} else if (MatchManager.Instance.currentChapter == 2) {
			switch (MatchManager.Instance.currentLevel.id) {
			case 1:
				tipWindow.ShowTip(6);
				break;
			}
		}

		beforeCutscene = true;

		// Puts timeScale back to 1 in case the previous round ended while sped up or slowed.
		ReturnToRegularSpeed();

		UpdatePowerups();
	}

	public GameObject slowFowardVisual;
	/// <summary>
	/// For each item slot, the counter is shown with the owned count only when the item flag is
	/// set. itemCounters and itemCounterLabels must be at least as long as PlayerData.items.
	/// </summary>
	public void UpdatePowerups() {
		for( int a=0; a <PlayerData.Instance.items.Length; a++) {
			if( PlayerData.Instance.items[a]) {
				itemCounters[a].SetActive(true);
				itemCounterLabels[a].text = "" + PlayerData.Instance.ownedItems[a];
			} else {
				itemCounters[a].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Stops coroutines first so a pending delayed start, star animation or chest opening cannot
	/// run on a hidden screen.
	/// </summary>
	public void Hide () {
		StopAllCoroutines();
		MatchScreenGUI.SetActive(false);
		gameObject.SetActive(false);
	}

	public void UpdateLevel () {
		levelNumber.text = Localization.Get("Level") + " " + MatchManager.Instance.currentLevel.id;
	}

	/// <summary>
	/// Escape leaves only before the match clock runs and while the header is not active in the
	/// hierarchy.
	/// </summary>
	private void Update () {
		if (!gameStart && Input.GetKeyDown(KeyCode.Escape) && !Header.Instance.gameObject.activeInHierarchy) {
			Back();
		}
	}

	public void Back () {
		ScreenManager.Instance.Show(ScreenManager.ScreenIndex.levelSelect);
	}

	#region Win Condition
	/// <summary>
	/// endTime is the number of seconds since startTime. The match is paused and the loss streak
	/// cleared before showWinWindow scores the round.
	/// </summary>
	public void Win () {
		looseCount = 0;

		ReturnToRegularSpeed();

		endTime = Time.time - startTime;

		AudioManager.Instance.PlaySoundAndSilenceMusic("Fanfare");

		MatchManager.Instance.paused = true;

		backButton.SetActive(false);
		restartButton.SetActive(false);
		gameStart = false;

		showWinWindow();
	}

	private void showWinWindow () {
		int score = 0;

		gameInterface.SetActive(false);
		Header.Instance.Show();
		Header.Instance.SetCurrentLocation(Header.location.matchScreen);
		Header.Instance.DisableBackButton();
		Header.Instance.SetLevelLabel(Localization.Get("Level") + " " + MatchManager.Instance.currentLevel.id);
		endWindow.SetActive(true);
		darknessWin.gameObject.SetActive(true);
		darknessWin.enabled = true;
		darknessWin.ResetToBeginning();
		darknessWin.PlayForward();

		// Example with refTime 30: endTime 25 gives 3 stars plus the extra sound, 45 gives 2, 80
		// gives 1 and 95 gives 0. Bounds are strict, so exactly 60 gives 1.
		float refTime = MatchManager.Instance.currentLevel.referenceTime;

		if (endTime < refTime) {
			score = 3;
			AudioManager.Instance.PlaySound("WOW1");
		}

		if (endTime < refTime + refTime && score == 0) {
			score = 2;
		}

		if (endTime < refTime*3 && score == 0) {
			score = 1;
		}

		string evt = "win level";
		var parameters = new Dictionary<string, object>();
		parameters.Add("chapter", MatchManager.Instance.currentChapter);
		parameters.Add("level", MatchManager.Instance.currentLevel.id);
		parameters.Add("score", score);
		Analytics.CustomEvent(evt, parameters);
		FirebaseRecordEvent.Instance.FirebaseRecord("win level", "chapter_level", MatchManager.Instance.currentChapter+"_"+ MatchManager.Instance.currentLevel.id);

		// A chapter's score array grows on demand. With length 3 and level id 5, a new array of 5
		// keeps the first three scores and zero-fills the rest, so index id - 1 below is valid.
		if( MatchManager.Instance.currentLevel.id > PlayerData.Instance.levelScores[MatchManager.Instance.currentChapter - 1].Length) {
			int[] aux = new int[MatchManager.Instance.currentLevel.id];
			for( int a=0; a< PlayerData.Instance.levelScores[MatchManager.Instance.currentChapter - 1].Length; a++) {
				aux[a] = PlayerData.Instance.levelScores[MatchManager.Instance.currentChapter - 1][a];
			}
			PlayerData.Instance.levelScores[MatchManager.Instance.currentChapter - 1] = aux;
		}

		// Chapters and level ids are 1-based, hence the - 1 offsets.
		int previousScore = PlayerData.Instance.levelScores[MatchManager.Instance.currentChapter - 1][MatchManager.Instance.currentLevel.id-1];

		// Chests for stars already earned show open and the rest closed. Coin labels appear only
		// for newly beaten stars: previous 1 and score 3 label chests 1 and 2 with "+100".
		for( int a=0; a < previousScore; a++) {
			starChests[a].Open();
			coinsLabel[a].transform.parent.gameObject.SetActive(false);
		}
		for( int a=previousScore; a < 3; a++) {
			starChests[a].Close();
			coinsLabel[a].transform.parent.gameObject.SetActive(false);
		}
		for( int a=previousScore; a < score; a++) {
			coinsLabel[a].transform.parent.gameObject.SetActive(true);
			coinsLabel[a].text = "+" + starValue;
		}
		// Coins picked up during the match are always paid. Star coins are paid only on
		// improvement: previous 1 and score 3 add (3 - 1) * 100 = 200.
		int coinsToAward = 0;
		coinsToAward += MatchManager.Instance.coinsAquired;
		if (PlayerData.Instance.levelScores[MatchManager.Instance.currentChapter - 1].Length > MatchManager.Instance.currentLevel.id-1
		    && score > PlayerData.Instance.levelScores[MatchManager.Instance.currentChapter - 1][MatchManager.Instance.currentLevel.id-1]) {
			coinsToAward += (score - previousScore) * starValue;
			PlayerData.Instance.levelScores[MatchManager.Instance.currentChapter - 1][MatchManager.Instance.currentLevel.id-1] = score;

			// Sums scores over the first unlockedLevels entries. Reaching levels × 3 (27 for nine
			// levels) triggers the chapter's all-stars reward.
			int starSum = 0;

			for( int a=0; a < PlayerData.Instance.unlockedLevels[MatchManager.Instance.currentChapter - 1]; a++) {
				starSum += PlayerData.Instance.levelScores[MatchManager.Instance.currentChapter-1][a];
			}

			if( starSum == LevelManager.Instance.chapters[MatchManager.Instance.currentChapter-1].levels.Length *3) {
				PlayerData.Instance.GetAllStarsFromAChapter(MatchManager.Instance.currentChapter - 1);
			}
		}

		// Money, save and header label are updated before any animation, so the reward is stored
		// even if Hide later stops the coroutines.
		PlayerData.Instance.AlterMoney(coinsToAward);
		SaveManager.Instance.Save();
		Header.Instance.UpdatePlayerMoneyLabel();

		// Clears anything still running from the match before the chest and star animations start.
		StopAllCoroutines();
		StartCoroutine (OpenChests (previousScore, score));

		AnimateEndScreen(score);

		challengeLabel.SetActive(false); 

		nextChapterButton.SetActive(false);
		// The ad counter advances only for levels above 2 that are past level 9 or in a later
		// chapter. Players with a real-money purchase get no interstitial, and any exception from
		// ShowInterstitial is caught and logged.
		if( MatchManager.Instance.currentLevel.id > 2) {
			if (MatchManager.Instance.currentLevel.id > 9 || MatchManager.Instance.currentChapter > 1) {
				cont = (cont + 1) % numberOfTimesToShowAd;
			}
		}


		if (cont == 0 && !PlayerData.Instance.hasBoughtRealMoneyItem) {
			try{ MonetizationManager.Instance.ShowInterstitial();
			}catch{
				Debug.Log ("Interstitial deu problema");
			}
			
		}
	}

	/// <summary>
	/// Closes every newly earned chest first, then opens them one by one 0.75 s apart.
	/// </summary>
	IEnumerator OpenChests (int previousScore, int score) {
		for( int a= previousScore; a < score; a++) {
			starChests[a].Close();
		}
		for( int a= previousScore; a < score; a++) {
			yield return new WaitForSeconds(0.75f);
			starChests[a].OpenAnimate();
		}
	}

	#endregion
	/// <summary>
	/// Treats level id 9 as the last of a chapter whatever the chapter's length.
	/// </summary>
	private bool IsChapterEnd () {
		return (MatchManager.Instance.currentLevel.id == 9);
	}

	/// <summary>
	/// currentLevelIndex is 1-based (levels[index - 1]) and advances only while it is below the
	/// chapter's level count. At level 9, or at the last level, it returns to level select instead.
	/// </summary>
	public void NextLevel () {
		if (IsChapterEnd()) {
			ScreenManager.Instance.Show(ScreenManager.ScreenIndex.levelSelect);
		} else {
			if (LevelManager.Instance.currentLevelIndex < LevelManager.Instance.chapters[LevelManager.Instance.currentChapterIndex - 1].levels.Length) {
				LevelManager.Instance.currentLevelIndex++;
				MatchManager.Instance.currentLevel = LevelManager.Instance.chapters[LevelManager.Instance.currentChapterIndex - 1].levels[LevelManager.Instance.currentLevelIndex - 1];
				Show();
			} else {
				ScreenManager.Instance.Show(ScreenManager.ScreenIndex.levelSelect);
			}
		}
	}

	/// <summary>
	/// Advances the LevelManager and MatchManager chapter counters together and starts at level
	/// index 1, that is, levels[0].
	/// </summary>
	public void NextChapter () {
		LevelManager.Instance.currentLevelIndex = 1;
		LevelManager.Instance.currentChapterIndex++;
		MatchManager.Instance.currentChapter++;
		MatchManager.Instance.currentLevel = LevelManager.Instance.chapters[LevelManager.Instance.currentChapterIndex - 1].levels[0];
		Show();
	}

	public void Restart () {
		Show();
	}

	/// <summary>
	/// Timer example: 125 s elapsed gives "02:05", and minutes clamp at 99. Slider example with
	/// refTime 30 and 40 s elapsed: slider 2 is 0, slider 1 is 1 - 10/30 ≈ 0.67 and slider 0 is 1.
	/// </summary>
	public void FixedUpdate () {
		if (gameStart && !lockedTime) {
			int actualSeconds = (int)(Time.time - startTime) % 60;
			string seconds = string.Empty;
			if (actualSeconds < 10) {
				seconds += "0";
			}
			seconds += actualSeconds;

			int actualNoMoreThanMinutes = Mathf.Clamp((int)(Time.time - startTime) / 60, 0, 99);
			string minutesNoMoreThan = string.Empty;
			if (actualNoMoreThanMinutes < 10) {
				minutesNoMoreThan += "0";
			}
			minutesNoMoreThan += actualNoMoreThanMinutes;
			timeLabel.text = minutesNoMoreThan + ":" + seconds;

			float refTime = MatchManager.Instance.currentLevel.referenceTime;

			//3 stars
			timeProgress[2].value = Mathf.Clamp((1 - (Time.time - startTime) / (refTime)), 0, 1) ;
			//2 stars
			timeProgress[1].value = Mathf.Clamp((1 - (Time.time - (startTime + refTime)) / (refTime)), 0, 1) ;
			//1 stars
			timeProgress[0].value = Mathf.Clamp((1 - (Time.time - (startTime + (refTime + refTime))) / (refTime)), 0, 1) ;
		}
	}

	/// <summary>
	/// Waits the cutscene's startTime in seconds, pauses the match through StartCutscene, then
	/// shows the dialog at CutsceneItemIndex.
	/// </summary>
	IEnumerator WaitAndPlayCutscene ( Cutscene c) {
		yield return new WaitForSeconds(c.startTime);
		StartCutscene();
		PlayCutscene(c);
	}

	/// <summary>
	/// Each call shows the dialog at CutsceneItemIndex and advances the index. Past the last dialog
	/// it ends the cutscene. On chapter 1 level 2 it then waits for a tap at pressHere with
	/// darknessStart made transparent; on any other level it starts the game with the fade.
	/// </summary>
	void PlayCutscene ( Cutscene c) {

		if (CutsceneItemIndex < c.dialogs.Count) {
			PlayDialog(c.dialogs[CutsceneItemIndex]);
			CutsceneItemIndex++;

		} else {
			EndCutscene();
			if( MatchManager.Instance.currentChapter == 1 && MatchManager.Instance.currentLevel.id == 2) {
				pressHere.SetActive(true);
				clickSingleLocation = true;
				darknessStart.GetComponent<UISprite>().color = new Color( 0, 0, 0, 0);
			} else {
				GameStart(true);
			}
		}
	}

	/// <summary>
	/// Character 0 uses the left label, spirit and bubble, and any other index uses the right set;
	/// the opposite side is hidden and the chosen side's scale tween restarts. The text is a
	/// Localization lookup of dialogID.
	/// </summary>
	void PlayDialog ( DialogCutscene d) {
		UILabel dialogLabel;
		if( d.characterIndex == 0) {
			dialogLeft.gameObject.SetActive(true);
			spiritLeft.SetActive(true);
			balaoLeft.SetActive(true);

			dialogRight.gameObject.SetActive(false);
			spiritRight.SetActive(false);
			balaoRight.SetActive(false);

			dialogLabel = dialogLeft;
			tweenBalao1.enabled = true;
			tweenBalao1.ResetToBeginning();
			tweenBalao1.PlayForward();
		} else {
			dialogRight.gameObject.SetActive(true);
			spiritRight.SetActive(true);
			balaoRight.SetActive(true);

			dialogLeft.gameObject.SetActive(false);
			spiritLeft.SetActive(false);
			balaoLeft.SetActive(false);

			dialogLabel = dialogRight;
			tweenBalao2.enabled = true;
			tweenBalao2.ResetToBeginning();
			tweenBalao2.PlayForward();
		}
		dialogLabel.text = string.Empty;
		string speech = Localization.Get(d.dialogID);
		dialogLabel.text = speech;
	}

	/// <summary>
	/// While showingDialog is set, a click stops coroutines and writes the full localized text of
	/// the dialog on screen (index - 1). Otherwise it advances to the next dialog.
	/// </summary>
	void ClickCutscene () {
		if (showingDialog) {
			StopAllCoroutines();
			DialogCutscene d = currentCutscene.dialogs[CutsceneItemIndex - 1];
			if (d.characterIndex == 0) {
				dialogLeft.text = Localization.Get(d.dialogID);
			} else {
				dialogRight.text = Localization.Get(d.dialogID);
			}

			showingDialog = false;
		} else {
			PlayCutscene(currentCutscene);
		}
	}

	/// <summary>
	/// Routes a tap in priority order: an active cutscene first, then a restart after a loss, then
	/// starting a match that has not begun.
	/// </summary>
	public void Click () {
		if(cutscenePlaying) {
			ClickCutscene();
		} else {
			if (MatchManager.Instance.lost) {
				MatchManager.Instance.Restart();
			} else if (!MatchManager.Instance.gameHasStarted) {
				GameStart(true);
			}
		}
	}

	/// <summary>
	/// Enabling, rewinding and then disabling darknessStart puts the fade back at its first frame
	/// without leaving it playing. Pause freezes the match while dialogs are shown.
	/// </summary>
	void StartCutscene () {
		InputManager.Instance.blockClicks = false;

		cutscenePlaying = true;
		startMatchButton.SetActive(false);
		MatchManager.Instance.gameHasStarted = false;
		startMatch.SetActive(true);
		print("Start Cutscene");
		darknessStart.enabled = true;
		darknessStart.ResetToBeginning();
		darknessStart.enabled = false;
		MatchManager.Instance.Pause();
	}

	void EndCutscene () {
		beforeCutscene = false;
		cutscenePlaying = false;
		dialogRight.gameObject.SetActive(false);
		spiritRight.SetActive(false);
		balaoRight.SetActive(false);

		dialogLeft.gameObject.SetActive(false);
		spiritLeft.SetActive(false);
		balaoLeft.SetActive(false);
		pressHere.SetActive(false);
	}

	/// <summary>
	/// Id 1 pauses the match, selects cutscene entry 1, shows tip 2 and waits for a tap at
	/// pressHere. Any other id hides the tip and calls GameStart(false), which spends energy but
	/// skips the fade.
	/// </summary>
	public void PlayEvent( int id) {
		if( id == 1)  {
			currentCutscene = CutsceneData.Instance.cutsceneLibrary[1];
			MatchManager.Instance.gameHasStarted = false;
			startMatch.SetActive(true);
			tipWindow.ShowTip(2);
			MatchManager.Instance.Pause();
			beforeCutscene = false;
			cutscenePlaying = false;

			pressHere.SetActive(true);
			clickSingleLocation = true;
			darknessStart.GetComponent<UISprite>().color = new Color( 0, 0, 0, 0);
		} else {
			tipWindow.gameObject.SetActive(false);
			pressHere.SetActive(false);
			GameStart(false);
		}

	}

	/// <summary>
	/// Acts as a toggle: above normal speed it returns to 1, otherwise it speeds up.
	/// </summary>
	public void PressFastFoward () {
		if (Time.timeScale > 1) {
			ReturnToRegularSpeed();
		} else {
			SpeedUp();
		}
	}

	/// <summary>
	/// Toggles slow motion. Item 0 is spent only on the first slow-down after each GameStart, so
	/// later slow-downs in the same round cost nothing; UpdatePowerups then refreshes the counters.
	/// </summary>
	public void PressSlowFoward () {
		if (Time.timeScale < 1) {
			ReturnToRegularSpeed();
		} else {
			AudioManager.Instance.PlaySound("heal & buff (1)");

			if( firstTimeSlow) {
				PlayerData.Instance.SpendItem(0);
				firstTimeSlow = false;
			}

			UpdatePowerups();
			SpeedDown();
			slowFowardVisual.SetActive(true);
		}
	}

	void UpdateSlowFowardSprite () {
		slowFowardSprite.transform.parent.gameObject.SetActive(PlayerData.Instance.items[0]);
	}

	/// <summary>
	/// Clears the slow-motion sprites and visual first, so switching straight from 0.5 to 4 leaves
	/// no slow state showing.
	/// </summary>
	void SpeedUp () {
		ReturnToRegularSpeed();
		fastFowardSprite.spriteName = "fast_foward_button_pressed";
		Time.timeScale = 4;
	}

	void SpeedDown () {
		fastFowardSprite.spriteName = "fast_foward_button";
		slowFowardSprite.spriteName = "slow_foward_button_pressed";
		Time.timeScale = 0.5f;
	}

	/// <summary>
	/// Restores timeScale 1 and both button sprites; the slow button stays visible only while item
	/// 0 is owned.
	/// </summary>
	void ReturnToRegularSpeed () {
		fastFowardSprite.spriteName = "fast_foward_button";
		slowFowardSprite.spriteName = "slow_foward_button";
		UpdateSlowFowardSprite();
		Time.timeScale = 1;

		slowFowardVisual.SetActive(false);
	}

	/// <summary>
	/// Counts losses since the last win. The third (looseThreshold 3) shows powerOffer and resets
	/// the count; earlier losses hide it.
	/// </summary>
	public void ShowRestartInterface () {
		looseCount++;
		restartMatch.SetActive(true);
		darknessRestart.ResetToBeginning();
		darknessRestart.PlayForward();
		gameStart = false;

		gameInterface.SetActive(false);
		Header.Instance.Show();
		Header.Instance.SetCurrentLocation(Header.location.matchScreen);
		Header.Instance.SetLevelLabel(Localization.Get("Level") + " " + MatchManager.Instance.currentLevel.id);

		if( looseCount >= looseThreshold) {
			powerOffer.Show();
			looseCount = 0;
		} else {
			powerOffer.Hide();
		}
	}

	#region BuySuggestions
	public GameObject BuySkinSuggestion;
	public GameObject BuyPowerUpSuggestion;

	int looseCount;

	public void GoToSkinShop () {
		ScreenManager.Instance.Show(ScreenManager.ScreenIndex.shop);
	}

	public void GoToPowerUpShop () {
		ScreenManager.Instance.Show(ScreenManager.ScreenIndex.shops);
		ScreenManager.Instance.shopsScreen.Show(ShopsScreen.shopNames.powerUp);
	}
	#endregion

	public GameObject[] itemCounters;
	public UILabel[] itemCounterLabels;

	public UI2DSprite nextChapterImage;

	public PowerOffer powerOffer;

	public bool firstTimeSlow;

	public TipWindow tipWindow;
}
