/*
 * Draws one level button and starts its match when clicked. Assign decides locked or unlocked,
 * sets stars from the stored score and picks regular or challenge sprites. Click starts only
 * unlocked levels, storing the level and chapter in MatchManager and LevelManager before showing
 * the match screen.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {

    public UILabel levelLabel;
    public Level level;
    public TweenScale tweenScale;
    public GameObject locked;
    public int chapterID;
    public UISprite[] stars;
    public UISprite[] starBackgrounds;
    public UISprite energyBackground;
    public UISprite energyIcon;
    public UILabel energyCostLabel;
    
    public UISprite buttonSprite;
    public UIButton button;


    public void Assign(Level level, int chapterID)
    {
        this.level = level;
        this.chapterID = chapterID;
        // The cost label reads 1 for every level.
        energyCostLabel.text = string.Empty + 1;

        // chapterID is one-based. A level is open while its id is at or below the chapter's
        // unlocked count, so with 4 unlocked, levels 1 to 4 show and level 5 is locked.
        if (level.id <= PlayerData.Instance.unlockedLevels[chapterID-1])
        {
            levelLabel.text = string.Empty + level.id;
            levelLabel.gameObject.SetActive(true);
            locked.SetActive(false);

            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].gameObject.SetActive(true);
                
                // Star i shows only if the chapter's score row reaches this level and the score is
                // at least i+1. A score of 2 shows the first two stars, and a level past the row's
                // end shows none.
                if (PlayerData.Instance.levelScores[chapterID - 1].Length > level.id -1 && (i+1 <= PlayerData.Instance.levelScores[chapterID - 1][level.id - 1]))
                {
                    stars[i].gameObject.SetActive(true);
                }
                else
                {
                    stars[i].gameObject.SetActive(false);
                }
            }

            energyIcon.spriteName = "energy_icon_small";
            energyCostLabel.color = Color.white;
            // Levels with ids from 10 onward use the golden challenge look.
            if (level.id > 9)
            {
                buttonSprite.spriteName = "square_round_button_challenge";
                button.normalSprite = "square_round_button_challenge";
                energyBackground.spriteName = "window_indent_golden";
                // stars is indexed by the starBackgrounds count, so stars needs at least that many
                // entries.
                for (int i = 0; i < starBackgrounds.Length; i++)
                {
                    starBackgrounds[i].spriteName = "star_indent_golden";
                    stars[i].spriteName = "level_star_challenge";
                }

                levelLabel.color = Color.white;
            }
            else
            {
                buttonSprite.spriteName = "square_round_button";
                button.normalSprite = "square_round_button";
                energyBackground.spriteName = "window_indent";
                levelLabel.color = new Color(112f/255f, 39f/255f, 29f/255f);
                for (int i = 0; i < starBackgrounds.Length; i++)
                {
                    starBackgrounds[i].spriteName = "star_indent";
                    stars[i].spriteName = "level_star_" + (i + 1);
                }
            }
        }
        else
        {
            buttonSprite.spriteName = "botao desabilitado";
            button.normalSprite = "botao desabilitado";
            energyBackground.spriteName = "window_indent_disabled";
            energyIcon.spriteName = "energy_icon_small_disabled";
            energyCostLabel.color = new Color(0.6328125f, 0.6328125f, 0.6328125f);
            levelLabel.gameObject.SetActive(false);
            locked.SetActive(true);

            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < starBackgrounds.Length; i++)
            {
                starBackgrounds[i].spriteName = "star_indent_disabled";
            }
        }

        ResetTweenScale();
    }

    public void Click()
    {
        // The locked object's state, set by Assign, is the only gate on starting a level.
        if (!locked.activeInHierarchy)
        {
            MatchManager.Instance.currentLevel = level;
            MatchManager.Instance.currentChapter = chapterID;
            LevelManager.Instance.currentLevelIndex = level.id;
            ScreenManager.Instance.Show(ScreenManager.ScreenIndex.match);
        }
        
    }

    public void ResetTweenScale()
    {
    }    

    public void PlayTweenScale()
    {
    }

    public void CenterOn()
    {
        LevelSelectScreen.Instance.levelCenterOnChild.CenterOn(transform);
    }
}
