using UnityEngine;
using System;
#if UNITY_5_3
using UnityEngine.SceneManagement;
#endif

public class Header : MonoBehaviour
{
    public UILabel playerMoneyLabel;
    public UILabel energyLabel;
    public UILabel energyTimeLabel;
    public enum location
    {
        chapterSelect,
        levelSelect,
        shops,
        skin,
        matchScreen,
        pongoWorld
    }
    public location previousLocation;
    public location currentLocation;

    public static Header Instance;

    public GameObject topLeaves;
    public GameObject backButton;
    public GameObject levelObject;
    public UILabel levelLabel;

    private void Awake()
    {
        Instance = this;
        Hide();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CellBackButton();
        }
    }

    public void CellBackButton()
    {
        if (ScreenManager.Instance.energyPopupScreen.gameObject.activeInHierarchy)
        {
            ScreenManager.Instance.energyPopupScreen.Hide();
        }
        else if (ScreenManager.Instance.goldPopupScreen.gameObject.activeInHierarchy)
        {
            ScreenManager.Instance.goldPopupScreen.Hide();
        }
        else
        {
            Back();
        }
    }

    public void SetCurrentLocation(location newLocation)
    {
        backButton.gameObject.SetActive(true);
        levelObject.gameObject.SetActive(false);

        if (newLocation != currentLocation)
        {
            previousLocation = currentLocation;
            currentLocation = newLocation;

            topLeaves.SetActive(true);
            switch (newLocation)
            {
                case location.chapterSelect:
                    topLeaves.SetActive(false);
                    break;
                case location.levelSelect:
                    topLeaves.SetActive(false);
                    break;
                case location.shops:
                    break;
                case location.skin:
                    break;
                case location.matchScreen:
                    break;
                default:
                    break;
            }
        }
    }

    public void SetLevelLabel(string text)
    {
        levelObject.SetActive(true);
        levelLabel.text = text;
    }

    public void DisableBackButton()
    {
        backButton.gameObject.SetActive(false);
    }

    public void RollbackLocation()
    {
        currentLocation = previousLocation;
    }

    public void Back()
    {
        switch (currentLocation)
        {
            case location.shops:
                ScreenManager.Instance.shopsScreen.Hide();
                break;
            case location.skin:
                ScreenManager.Instance.Show(ScreenManager.ScreenIndex.levelSelect);
                break;
            case location.chapterSelect:
                LevelSelectScreen.Instance.BackToMainMenu();
                break;
            case location.levelSelect:
                LevelSelectScreen.Instance.ShowChapters();
                break;
            case location.matchScreen:
                ScreenManager.Instance.Show(ScreenManager.ScreenIndex.levelSelect);
                break;
            case location.pongoWorld:
                ScreenManager.Instance.Show(ScreenManager.ScreenIndex.levelSelect);
                break;
            default:
                break;
        }
    }

    public void UpdatePlayerMoneyLabel()
    {
        playerMoneyLabel.text = PlayerData.Instance.dinheiro + string.Empty;
    }

    public void OpenGoldShop()
    {
        ScreenManager.Instance.shopsScreen.Show();
        ScreenManager.Instance.shopsScreen.Show(ShopsScreen.shopNames.gold);
    }

    public void OpenEnergyShop()
    {
        ScreenManager.Instance.shopsScreen.Show();
        ScreenManager.Instance.shopsScreen.Show(ShopsScreen.shopNames.energy);
    }

    public void UpdateEnergyLabel()
    {
        //UI Max energy
        string energy = PlayerData.Instance.currentEnergy + string.Empty;
        if(PlayerData.Instance.currentEnergy < 10)
        {
            energy = "0" + energy;
        }

        string maxEnergy = PlayerData.Instance.maxEnergy + string.Empty;
        if (PlayerData.Instance.maxEnergy < 10)
        {
            maxEnergy = "0" + maxEnergy;
        }

        energyLabel.text = energy + "/" + maxEnergy;
    }

    void UpdateTimeEnergy()
    {
        if(PlayerData.Instance.currentEnergy == PlayerData.Instance.maxEnergy)
        {
            energyTimeLabel.gameObject.SetActive(false);
        }
        else
        {
            energyTimeLabel.gameObject.SetActive(true);
            DateTime date = PlayerData.Instance.lastEnergyUpdateTime.Add(new TimeSpan(0, 0, PlayerData.Instance.recoverEnergyTime));
            TimeSpan teste = date.Subtract(System.DateTime.Now);

            if(teste.Minutes < 0 || teste.Seconds < 0)
            {
                PlayerData.Instance.SetEnergy(PlayerData.Instance.currentEnergy + 1);
            }

            string minutes = teste.Minutes + string.Empty;
            
            if(teste.Minutes < 10)
            {
                minutes = "0" + minutes;
            }

            string seconds = teste.Seconds + string.Empty;
            if (teste.Seconds < 10)
            {
                seconds = "0" + seconds;
            }

            energyTimeLabel.text = minutes + ":" + seconds;
        }
    }

    void FixedUpdate()
    {
        UpdateTimeEnergy();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        UpdateEnergyLabel();
        UpdatePlayerMoneyLabel();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
