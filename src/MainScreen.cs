/*
 * Runs the game's main menu: it opens and closes the credits, settings and pet windows, handles
 * the Escape key, applies the language choice and volume sliders, and starts the three walking
 * pongo animations. Start picks a language from the saved index or the system language. Show turns
 * on the GUI, starts music, deals out the walking pongos and initializes the pet. The pet window
 * requests a rewarded video ahead of time, and RewardVideo makes the pet happy and refreshes its
 * sprites.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class MainScreen : MonoBehaviour, IScreen
{
    public GameObject creditsWindow;
    public GameObject settingsWindow;
    public GameObject pongoPetWindow;
    public UI2DSprite[] pongoPetIcon;
    public UI2DSprite pongoPetSprite;
    public Sprite[] pongoPetSprites;
    public PongoPet pongoPet;
    public UISlider musicVolumeBar;
    public UISlider soundFXVolumeBar;
    public GameObject MainScreenGUI;
    public Animator[] pongos;
    public AnimateSpriteRenderer[] pongoAnimators;
    public Transform selectFlag;
    public Transform[] flags;
    float pongoAnimationFrameLength = 0.125f;

    void Awake()
    {
        // Replaces whatever the field held with a fresh instance, which Show later initializes.
        pongoPet = new PongoPet();
    }

    void Start()
    {
        int index = 0;
        // A saved choice wins. Otherwise a Portuguese system language gives index 1 and every
        // other language falls back to 0 (English).
        if(ES2.Exists(SaveManager.identifier + "_languageIndex"))
        {
            index = ES2.Load<int>(SaveManager.identifier + "_languageIndex");
        }
        else if(Application.systemLanguage == SystemLanguage.Portuguese)
        {
            index = 1;
        }
        // SetLanguage also stores the index, so the first run writes the detected choice.
        SetLanguage(index);
    }

    void Update()
    {
        //check for android back button
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Only the credits and settings windows are checked, in that order. Any other state,
            // including an open pet window, brings up the quit confirmation.
            if(creditsWindow.activeInHierarchy)
            {
                //close credits
                HideCredits();
            }
            else if(settingsWindow.activeInHierarchy)
            {
                //close settings
                HideSettings();
            }
            else
            {
                //not on an open window, display quit game window
                ScreenManager.Instance.popupScreen.ShowMessageYesNo(Localization.Get("sure_leave"), Application.Quit);
            }
        }
    }

    public void Show()
    {
        MainScreenGUI.SetActive(true);
        gameObject.SetActive(true);
        AudioManager.Instance.PlayMusic(1);
        UpdateWalkingPongos();
        pongoPet.Initialize();
    }

    public void Hide()
    {
        MainScreenGUI.SetActive(false);
        gameObject.SetActive(false);
    }

    public void Play()
    {
        AudioManager.Instance.PlaySound("337032__clickmaker__toneclick-3");
        ScreenManager.Instance.Show(ScreenManager.ScreenIndex.levelSelect);
    }

    public void ShowCredits()
    {
        AudioManager.Instance.PlaySound("77936__swooshmaker__ropeswoosh-1-ICONIN");
        creditsWindow.SetActive(true);
    }

    public void HideCredits()
    {
        AudioManager.Instance.PlaySound("77936__swooshmaker__ropeswoosh-1-ICONOUT");
        creditsWindow.SetActive(false);
    }

    public void ShowSettings()
    {
        // The sliders are seeded from the live volumes so they open at the current values. Only
        // the first sound source is read for the effects bar.
        musicVolumeBar.value = AudioManager.Instance.musicSource.volume;
        soundFXVolumeBar.value = AudioManager.Instance.soundSources[0].volume;
        AudioManager.Instance.PlaySound("77936__swooshmaker__ropeswoosh-1-ICONIN");
        settingsWindow.SetActive(true);
    }

    public void HideSettings()
    {
        AudioManager.Instance.PlaySound("77936__swooshmaker__ropeswoosh-1-ICONOUT");
        settingsWindow.SetActive(false);
        // Volume changes from UpdateVolume are persisted only here, when the window closes.
        SaveManager.Instance.Save();
    }

    public void ShowPongoPet()
    {
        pongoPetWindow.SetActive(true);
        // The video is requested when the window opens so it can be ready by the time WatchVideo
        // asks to show it.
        MonetizationManager.Instance.RequestRewardBasedVideo();
    }

    public void HidePongoPet()
    {
        pongoPetWindow.SetActive(false);
    }

    public void UpdatePongoPet()
    {
        for(int i = 0; i < pongoPetIcon.Length; i++)
        {
            // The pet state's enum value indexes pongoPetSprites, so the array needs one sprite
            // per state, in enum order.
            pongoPetIcon[i].sprite2D = pongoPetSprites[(int)pongoPet.pongoPetState];
        }
        pongoPetSprite.sprite2D = pongoPetSprites[(int)pongoPet.pongoPetState];
    }

    public void WatchVideo()
    {
        MonetizationManager.Instance.ShowRewardBasedVideo(MonetizationManager.videoCaller.pongoPet);
    }

    public void RewardVideo()
    {
        pongoPet.SetEmotionalState(PongoPet.emotionalState.happy);
        UpdatePongoPet();
    }

    public void OpenLevelEditor()
    {
        AudioManager.Instance.PlaySound("ICONSLCT");
        ScreenManager.Instance.Show(ScreenManager.ScreenIndex.levelDesign);
    }

    public void UpdateVolume()
    {
        AudioManager.Instance.SetMusicVolume(musicVolumeBar.value);
        AudioManager.Instance.SetSoundVolume(soundFXVolumeBar.value);
        // The click plays on every slider change as audible feedback at the new level.
        AudioManager.Instance.PlaySound("337032__clickmaker__toneclick-3");
    }

    public void SetLanguage(int index)
    {
        // An index other than 0 or 1 leaves Localization.language unchanged, but it still indexes
        // flags and is saved.
        switch(index)
        {
            case 0:
                Localization.language = "English";
                break;
            case 1:
                Localization.language = "Portuguese";
                break;
        }
        SelectFlag(flags[index]);
        PlayerData.Instance.languageIndex = index;
        PlayerData.Instance.SaveLanguage();
    }

    public void SelectFlag(Transform t)
    {
        // The marker is reparented under the chosen flag, then reset to its origin and unit scale
        // so it sits centered on that flag.
        selectFlag.transform.parent = t;
        selectFlag.transform.localPosition = new Vector3(0, 0, 0);
        selectFlag.transform.localScale = new Vector3(1, 1, 1);
    }

    public void UpdateWalkingPongos()
    {
        if(PlayerData.Instance.randomPongo)
        {
            // The road numbers 0 to 2 index pongoAnimators.
            System.Collections.Generic.List<int> freeRoads = new System.Collections.Generic.List<int> { 0, 1, 2};
            System.Collections.Generic.List<int> availableSkins = new System.Collections.Generic.List<int>();
            for(int i = 0; i < PlayerData.Instance.boughtSkins.Length; i++)
            {
                if(PlayerData.Instance.boughtSkins[i])
                {
                    availableSkins.Add(i);
                }
            }
            // Each pass draws a random road and a random bought skin and removes both, so no skin
            // is shown twice. It stops after three passes or when roads or skins run out. For
            // example, with two bought skins two roads get them and one road is left over.
            for(int i = 3; freeRoads.Count > 0  && availableSkins.Count > 0 && i > 0; i--)
            {
                int randRoad = UnityEngine.Random.Range(0, freeRoads.Count);
                int randSkin = UnityEngine.Random.Range(0, availableSkins.Count);
                // Road 1 walks with direction 4 and the other roads with 0, matching the
                // fixed-skin branch below.
                int direction = (freeRoads[randRoad] == 1) ? 4 : 0;
                pongoAnimators[freeRoads[randRoad]].Animate(true, availableSkins[randSkin], direction, 8, 24);
                freeRoads.RemoveAt(randRoad);
                availableSkins.RemoveAt(randSkin);
            }
            if(freeRoads.Count > 0)
            {
                // Leftover roads fall back to skin 0.
                for(int i = 0; i < freeRoads.Count; i++)
                {
                    int direction = (freeRoads[i] == 1) ? 4 : 0;
                    pongoAnimators[freeRoads[i]].Animate(true, 0, direction, 8, 24);
                }
            }
        }
        else
        {
            // When random pongos are off, all three roads show the player's current skin.
            pongoAnimators[0].Animate(true, PlayerData.Instance.pongoCurrentSkin, 0, 8, 24);
            pongoAnimators[1].Animate(true, PlayerData.Instance.pongoCurrentSkin, 4, 8, 24);
            pongoAnimators[2].Animate(true, PlayerData.Instance.pongoCurrentSkin, 0, 8, 24);
        }
        
    }
}
