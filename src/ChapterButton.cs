/*
 * Drives one chapter entry of a chapter list. Assign stores the chapter, takes its image from
 * LevelSelectScreen by id and refreshes the look, and OnEnable refreshes it again each time the
 * object turns on. A chapter whose unlockedLevels entry is zero is tinted gray, shows the lock
 * object and hides its name. Click opens the chapter's levels only while that lock object is
 * inactive.
 */
using UnityEngine;

public class ChapterButton : MonoBehaviour {

	public UILabel chapterName, chapterTitle;
    public Chapter chapter;
    public TweenScale ts;
    public UI2DSprite chapterImage;
    public GameObject locked;
    public int chapterID;
    public Animator cadeadoAnimator;
    public UISlider chapterProgress;
    public UILabel progressLabel;


    public void Assign(Chapter chapter){
        this.chapter = chapter;
        // Ids start at 1, so chapter 3 uses chapterImages[2]; an id past the array keeps the
        // current sprite.
        if (chapter.id - 1 < LevelSelectScreen.Instance.chapterImages.Length)
        {
            chapterImage.sprite2D = LevelSelectScreen.Instance.chapterImages[chapter.id - 1];
        }
        this.chapterID = chapter.id;
        UpdateAppearance();
    }

    void OnEnable()
    {
        UpdateAppearance();
    }

    void UpdateAppearance() {
        // chapterID stays 0 until Assign runs, so an earlier OnEnable changes nothing.
        if (chapterID > 0)
        {
            chapterTitle.text = Localization.Get("Chapter") + " " + chapterID;
            UIButton button = GetComponent<UIButton>();
            if (PlayerData.Instance.unlockedLevels[chapterID - 1] > 0)
            {
               
                locked.SetActive(false);
                chapterImage.color = Color.white;
                button.defaultColor = Color.white;
                button.hover = Color.white;
                button.pressed = Color.white;
                
                chapterName.text = chapter.chapterName;
            }
            else
            {
                Color color = Color.gray;
                locked.SetActive(true);
                chapterImage.color = color;
                button.defaultColor = color;
                button.hover = color;
                button.pressed = color;

                chapterName.text = "????";
               
            }
        }

    }

    public void Click() {

        if (!locked.activeInHierarchy)
        {
            LevelSelectScreen.Instance.ShowLevels(this.chapter.id);
        }
    }

    public void Moving() {

        // Shrinks the first child to 0.8 and rewinds the tween so that Release can replay the
        // scale-up.
        transform.GetChild(0).localScale = new Vector3(0.8f, 0.8f, 0.8f);
        ts.ResetToBeginning();
    }

    public void Release() {
        ts.enabled = true;
        ts.PlayForward();
    }

    public void CenterOn() {
        LevelSelectScreen.Instance.chapterScrollBehaviour.centerOnChild.CenterOn(transform);
        Release();
    }
}
