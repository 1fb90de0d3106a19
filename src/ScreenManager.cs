/*
 * Switches between the game's screens, which are addressed by ScreenIndex values. The
 * inspector-filled screens array is cast to IScreen once in Awake, so its order must match the
 * enum and every entry must implement IScreen or the cast throws. Show hides the current screen
 * before showing the next and remembers the one left in previousScreen, which Return goes back to.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Assertions;

public class ScreenManager : MonoBehaviour
{
    public enum ScreenIndex
    {
        levelDesign,
        match,
        levelSelect,
        main,
        shop,
        logoScreen,
        shop2,
        newSkin,
        transition,
        goldshop,
        energyShop,
        shops,
        pongoWorld
    }


    public MonoBehaviour[] screens;
    public IScreen[] _screens;

    public MainScreen mainScreen;
    public PopupScreen popupScreen;
    public RefillPoupScreen refillPopupScreen;
    public NewSkinScreen newSkinScreen;
    public ShopsScreen shopsScreen;
    public GoldPopupScreen goldPopupScreen;
    public EnergyPopupScreen energyPopupScreen;
    public LoadingVideoPopup loadingVideoPopup;
    public PongoRescuePopup pongoRescuePopup;
    public Window slowFowardTuto;
    public Window freezeUnitTuto;

    /// <summary>
    /// Not serialized, and starts as the first enum value, levelDesign.
    /// </summary>
    ScreenManager.ScreenIndex previousScreen;
    public ScreenManager.ScreenIndex currentScreen;

    public static ScreenManager Instance;

    void Awake()
    {
        _screens = new IScreen[screens.Length];
        for (int i = 0; i < screens.Length; i++)
            _screens[i] = (IScreen)screens[i];
        Instance = this;
    }

    void Start()
    {
        // currentScreen starts at levelDesign, so this first Show hides that screen.
        Show(ScreenIndex.logoScreen);
        StartCoroutine(WaitandHide());
    }

    IEnumerator WaitandHide()
    {
        // Hiding waits until the end of the first frame.
        yield return new WaitForEndOfFrame();
        Hide(ScreenIndex.match);
        Hide(ScreenIndex.levelSelect);
    }

    public void Show(ScreenIndex screenName)
    {
        _screens[(int)currentScreen].Hide();
        IScreen s = _screens[(int)screenName];
        previousScreen = currentScreen;
        s.Show();
        currentScreen = screenName;
    }

    /// <summary>
    /// Leaves the current screen visible and shows the new one over it, still updating
    /// previousScreen.
    /// </summary>
    public void ShowWithoutHiding(ScreenIndex screenName)
    {
        previousScreen = currentScreen;
        currentScreen = screenName;
        _screens[(int)currentScreen].Show();
    }

    public void ShowWithoutHidingConfigurations(IScreen screen)
    {
        screen.Show();
    }

    public void ShowMenu(IScreen screen)
    {
        screen.Show();
    }

    public void Hide(ScreenIndex screenName)
    {
        _screens[(int)screenName].Hide();
    }

    public IScreen GetScreen(ScreenIndex screenName)
    {
        return _screens[(int)screenName];
    }

    public void Return()
    {
        // Show sets previousScreen to the screen being left, so two Returns in a row go back and
        // forth between the same two screens.
        Show(previousScreen);
    }

    public void Alter()
    {
        // 0 is levelDesign, so this toggles between the level designer and level select.
        if (currentScreen == 0)
        {
            Show(ScreenIndex.levelSelect);
        }
        else
        {
            Show(ScreenIndex.levelDesign);
        }
    }

}
