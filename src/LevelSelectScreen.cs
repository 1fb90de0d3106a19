/*
 * Runs the chapter and level selection screens. Initialize creates or reuses one ChapterButton per
 * chapter from LevelManager, and ShowChapters and ShowLevels switch between the two panels.
 * currentChapterIndex holds the shared state: -1 while the chapter list is shown, otherwise the
 * chapter number counted from 1. ShowLevels fills a reusable list of LevelButtons, hides the spare
 * ones and sets the next-chapter button from the player's unlocked levels. Centering runs in
 * coroutines that wait for the end of the frame, center a button, then release every chapter
 * button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Essa classe controla a tela de seleção de capítulos e levels
/// </summary>
public class LevelSelectScreen : MonoBehaviour, IScreen
{
    public GameObject ChapterPrefab;
    public GameObject LevelButtonPrefab;

    public GameObject chapters;
    public UIGrid chapterGrid;
    public GameObject levels;
    public UIGrid levelGrid;

    public List<ChapterButton> chapterButtons;
    public List<LevelButton> levelButtons;

    /// <summary>
    /// -1 while the chapter panel is shown; otherwise the ChapterID given to ShowLevels, which
    /// counts from 1 since it indexes chapters[ChapterID - 1].
    /// </summary>
    public int currentChapterIndex;

    public Sprite[] chapterImages;

    /// <summary>
    /// Set in both Awake and Initialize, to the most recent instance.
    /// </summary>
    public static LevelSelectScreen Instance;

    public ChapterScrollBehaviour chapterScrollBehaviour;
    public UICenterOnChild levelCenterOnChild;

    public GameObject LevelSelectGUI;

    public int currentPage = 0;

    public GameObject previousPageButton;
    public GameObject nextPageButton;

    public GameObject challengeLevels;

    public UISprite challengeButtonSprite;
    public GameObject challengeCadeado;
    public GameObject challengeIcon;
    public UILabel challengeLabel;
    public UILabel numberOfStarsLabel;
    public GameObject starCountObject;
    public UIButton challengeButton;


    public GameObject nextChapterButtonGameObject;
    public GameObject RescueButton;

    public UISprite nextChapterButtonSprite;
    public GameObject nextChapterCadeado;
    public UILabel nextChapterLabel;
    public UIButton nextChapterButton;
    /// <summary>
    /// Level buttons per page: ShowLevels moves challengeTitle into the level grid at the ninth
    /// button, and the challenge window height is measured from nine levels.
    /// </summary>
    private int pageSize = 9;
    public Transform challengeTitle;

    public List<PopupEvent> pendingEvents;
    public UISprite challengeWindow;
    public GameObject shopButton;
    public GameObject characterButton;
    /// <summary>
    /// Passed to SetNextChapterButton, where the chapter number must stay below it for the
    /// next-chapter button to show.
    /// </summary>
    private int totalNumberOfChapters = 4;

    public UILabel chapterTitle;
    public UISprite chapterIcon;
    public UISprite nextChapterIcon;

    /// <summary>
    /// Read once in Start; when false, the Pongo World button is hidden.
    /// </summary>
    public bool IsPongoWorldEnabled = false;
    public GameObject PongoWorldButton;

    #region MonoBehaviour

    void Awake()
    {
        // -1 makes the first Show open the chapter panel.
        currentChapterIndex = -1;
        Instance = this;

        pendingEvents = new List<PopupEvent>();
    }

    void Start()
    {
        if (!IsPongoWorldEnabled)
            PongoWorldButton.SetActive(false);

        Initialize();
    }

    #endregion
   
    /// <summary>
    /// Inicializar a lista de botões ou usar a já existente para montar a tela de seleção de capítulos
    /// </summary>
    private void Initialize()
    {
        currentChapterIndex = -1;
        Instance = this;
        // Buttons already in the list are reused; only chapters beyond its count get a new
        // instance. If the list holds more buttons than there are chapters, the extra ones are
        // left as they are.
        if (chapterButtons == null || chapterButtons.Count == 0)
        {
            chapterButtons = new List<ChapterButton>();
        }

        for (int i = 0; i < LevelManager.Instance.chapters.Length; i++)
        {
            ChapterButton ChapterBtn;
            if (i >= chapterButtons.Count)
            {
                GameObject obj = (GameObject)Instantiate(ChapterPrefab, chapterGrid.transform.position, Quaternion.identity);
                obj.transform.parent = chapterGrid.transform;
                // Instances are named with their chapter index, so the first gets " #0" appended.
                obj.name += " #" + i;
                ChapterBtn = obj.GetComponent<ChapterButton>();
                chapterButtons.Add(ChapterBtn);
            }
            else
            {
                ChapterBtn = chapterButtons[i];
            }
            ChapterBtn.Assign(LevelManager.Instance.chapters[i]);
        }
        // The grid is laid out again after all buttons are assigned, and the screen starts on the
        // chapter list.
        chapterGrid.Reposition();
        currentChapterIndex = -1;
    }


    /// <summary>
    /// Mudar o estado do botão de desafios
    /// </summary>
    /// <param name="unlocked">Indica se os desafios estão desbloqueados</param>
    /// <param name="currentStars">Quantidade de estrelas no capítulo</param>
    /// <param name="totalStarsRequired">Máximo de estrelas que pode ter no capítulo</param>
    public void SetChallengeButton(bool unlocked, int currentStars, int totalStarsRequired)
    {
        // When locked, the button gets a greyed sprite and a padlock, shows the star count as
        // current/required (12 and 27 give "12/27"), and routes clicks to a warning popup. When
        // unlocked, it gets the normal sprite and icon, hides the count and clears the click list,
        // so this method leaves no handler.
        if (!unlocked)
        {
            challengeButtonSprite.spriteName = "botao desabilitado";
            challengeCadeado.SetActive(true);
            challengeIcon.SetActive(false);
            challengeLabel.color = new Color(0.2509804f, 0.2509804f, 0.2509804f);
            numberOfStarsLabel.text = currentStars + "/" + totalStarsRequired;
            starCountObject.SetActive(true);
            EventDelegate.Set(challengeButton.onClick, ChallengeLevelsAreLocked);
        }
        else
        {
            challengeButtonSprite.spriteName = "square_round_button";
            challengeCadeado.SetActive(false);
            challengeIcon.SetActive(true);
            challengeLabel.color = new Color(0.4392157f, 0.15294118f, 0.11372549f);
            starCountObject.SetActive(false);
            challengeButton.onClick.Clear();
        }
    }

    /// <summary>
    /// Botão para o próximo capítulo é um botão desativado até comprar os anteriores
    /// </summary>
    /// <param name="unlocked">Liberado pode ser clicado</param>
    /// <param name="totalNumberOfChapters">total de capítulos</param>
    public void SetNextChapterButton(bool unlocked, int totalNumberOfChapters, string nextChapterCode)
    {
        // The totalNumberOfChapters parameter hides the field of the same name. When locked, both
        // the next-chapter and rescue buttons are hidden.
        print("Set " + unlocked);
        if (!unlocked)
        {
            nextChapterButtonGameObject.SetActive(false);
            RescueButton.SetActive(false);
        }
        else
        {
			
            if (currentChapterIndex < totalNumberOfChapters)
            {
                nextChapterButtonGameObject.gameObject.SetActive(true);
            }
            else
            {
                nextChapterButtonGameObject.gameObject.SetActive(false);
            }
			
			// With a total of 4, chapters 1 to 3 show the next-chapter button with its icon named
			// from nextChapterCode (for example ChapterIcon_03), and chapter 4 hides it. The
			// rescue button is shown in every unlocked case.
			if(currentChapterIndex < totalNumberOfChapters)
			{
				nextChapterButtonGameObject.gameObject.SetActive(true);
				nextChapterIcon.spriteName = "ChapterIcon_"+nextChapterCode;
			}
			else
			{
				nextChapterButtonGameObject.gameObject.SetActive(false);
			}

			RescueButton.SetActive(true);
            // EventDelegate.Set replaces any earlier click handlers with NextChapter.
            EventDelegate.Set(nextChapterButton.onClick, NextChapter);
        }
    }

    /// <summary>
    /// Próximo capítulo da lista de capítulos
    /// </summary>
    public void NextChapter()
    {
        // The index is read before ShowChapters resets it to -1. It counts from 1 while
        // chapterButtons counts from 0, so it already points at the following chapter: from
        // chapter 2, next is 2 and chapterButtons[2] is the third chapter.
        int next = currentChapterIndex;
        ShowChapters();
		StartCoroutine(ShowChapter(next));
    }

    private IEnumerator ShowChapter(int chapterID)
    {
        // Centering waits for the end of the frame in which the panels were switched.
        yield return new WaitForEndOfFrame();

        // The button is flagged Moving before centering, and every chapter button is released
        // afterwards.
        chapterButtons[chapterID].Moving();
        chapterButtons[chapterID].CenterOn();
        chapterScrollBehaviour.Center();
        ReleaseChapters();
    }


    /// <summary>
    /// Mensagem de aviso que indica que faltam estrelas para os desafios
    /// Interno: Método chamado pelo botão de desafios da tela de seleção de levels
    /// </summary>
    public void ChallengeLevelsAreLocked()
    {
        ScreenManager.Instance.popupScreen.ShowMessageOK(Localization.Get("no_stars"));
    }

    /// <summary>
    /// Mensagem de aviso que indica que a compra anterior precisa ser feita 
    /// Interno: Método chamado pelo botão de próximo capítulo da tela de seleção de capítulos
    /// </summary>
    public void NextChapterIsLocked()
    {
        ScreenManager.Instance.popupScreen.ShowMessageOK(Localization.Get("no_levels"));
    }

    /// <summary>
    /// Mostrar a tela de capítulo, ocultar a de seleção de níveis 
    /// Chamado: pelo botão de capítulo
    /// </summary>
    public void ShowChapters()
    {
        shopButton.SetActive(true);
        characterButton.SetActive(true);

        Header.Instance.SetCurrentLocation(Header.location.chapterSelect);
        chapters.gameObject.SetActive(true);
        levels.gameObject.SetActive(false);
        currentChapterIndex = -1;
    }

    private IEnumerator ShowLastUnlockedChapter()
    {
        yield return new WaitForEndOfFrame();

        chapterButtons[0].Moving();

        // Finds the last chapter in the unbroken run of chapters from the start that have unlocked
        // levels. unlockedLevels {9, 3, 0, 5} gives 1, since the scan stops at the first 0; a 0 in
        // the first entry leaves it at 0.
        int lastUnlockedChapter = 0;
        for (int i = 0; i < PlayerData.Instance.unlockedLevels.Length; i++)
        {
            if (PlayerData.Instance.unlockedLevels[i] > 0)
                lastUnlockedChapter = i;
            else
                break;
        }

        chapterButtons[lastUnlockedChapter].Moving();
        chapterButtons[lastUnlockedChapter].CenterOn();
        chapterScrollBehaviour.Center();

        ReleaseChapters();
    }

    private IEnumerator ShowLastUnlockedLevel()
    {
        yield return new WaitForEndOfFrame();

        int lastUnlockedLevel = 0;

        // Reads the unlocked level count of the current chapter, whose index counts from 1;
        // outside the array the count stays 0.
        if (currentChapterIndex - 1 > -1 && currentChapterIndex - 1 < PlayerData.Instance.unlockedLevels.Length)
        {
            lastUnlockedLevel = PlayerData.Instance.unlockedLevels[currentChapterIndex - 1];
        }
        lastUnlockedLevel--;
        // One is subtracted, and the result is clamped between 2 and two below the button count,
        // which includes hidden buttons. With 5 unlocked it centers button 4; with 1 or 0 it
        // centers button 2.
        lastUnlockedLevel = Mathf.Clamp(lastUnlockedLevel, 2, levelButtons.Count - 2);
        levelButtons[lastUnlockedLevel].CenterOn();
        chapterScrollBehaviour.Center();

        ReleaseChapters();
    }

    /// <summary>
    /// Mostra os levels de um capítulo
    /// </summary>
    /// <param name="ChapterID"></param>
    public void ShowLevels(int ChapterID)
    {
        shopButton.SetActive(false);
        characterButton.SetActive(false);
        Header.Instance.SetCurrentLocation(Header.location.levelSelect);

        LevelManager.Instance.currentChapterIndex = ChapterID;
        currentChapterIndex = ChapterID;

        // The title shows the chapter number as is. Icon names use two digits, so chapter 3 gives
        // ChapterIcon_03 and its next chapter 04, while 12 stays 12.
        chapterTitle.text = Localization.Get("Chapter") + " " + (currentChapterIndex);

        string chapterComplement =  string.Empty + currentChapterIndex ;

        if(currentChapterIndex < 10)
			chapterComplement = "0"+currentChapterIndex;

        string nextChapterComplement =  string.Empty + (currentChapterIndex + 1);

        if(currentChapterIndex + 1 < 10)
            nextChapterComplement = "0"+(currentChapterIndex + 1);
        
        chapterIcon.spriteName = "ChapterIcon_"+chapterComplement;

        Chapter selectedChapter = LevelManager.Instance.chapters[ChapterID - 1];

        // The next chapter counts as unlocked once 9 or more levels of this chapter are unlocked.
        SetNextChapterButton(PlayerData.Instance.unlockedLevels[(ChapterID - 1)] >= 9, totalNumberOfChapters, nextChapterComplement);
        int i = 0;
        for (i = 0; i < selectedChapter.levels.Length; i++)
        {
            // Existing buttons are reactivated and reassigned; missing ones are instantiated at
            // unit scale and added to the list for later chapters.
            if (i < levelButtons.Count)
            {
                levelButtons[i].gameObject.SetActive(true);
                levelButtons[i].Assign(selectedChapter.levels[i], ChapterID);
            }
            else
            {
                GameObject obj = (GameObject)Instantiate(LevelButtonPrefab, levelGrid.transform.position, Quaternion.identity);
                obj.transform.parent = levelGrid.transform;
                obj.transform.localScale = new Vector3(1, 1, 1);
                LevelButton lb = obj.GetComponent<LevelButton>();
                lb.Assign(selectedChapter.levels[i], ChapterID);
                levelButtons.Add(lb);
            }
            // i is 8 at the ninth button, the last of the first page.
            if (i == pageSize - 1)
            {
                challengeTitle.parent = levelGrid.transform;
            }
        }

        // 43 for nine levels plus 32 for each further one: 12 levels give 43 + 3 * 32 = 139.
        challengeWindow.height = 43 + (selectedChapter.levels.Length - 9) * 32;

        // i equals the level count here, so buttons left over from a longer chapter are hidden.
        for (int j = i; j < levelButtons.Count; j++)
        {
            levelButtons[j].gameObject.SetActive(false);
        }

        chapters.gameObject.SetActive(false);
        levels.gameObject.SetActive(true);
        levelGrid.Reposition();

        StartCoroutine(ShowLastUnlockedLevel());
    }

    private IEnumerator ShowLevelPrefabs(List<LevelButton> shuffledList)
    {
        // Plays the tween on the buttons in random order, one every 0.01 seconds, removing each
        // from the list passed in, so that list is empty at the end.
        for (int i = shuffledList.Count - 1; i >=0; i--)
        {
            if (shuffledList.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, shuffledList.Count);
                shuffledList[index].PlayTweenScale();
                shuffledList.Remove(shuffledList[index]);
                yield return new WaitForSeconds(.01f);
            }
            else
            {
                break;
            }
        }
    }

    public void Show()
    {
        // The time scale is reset to 1 whenever this screen is shown.
        Time.timeScale = 1;
        Header.Instance.Show();
        LevelSelectGUI.SetActive(true);
        AudioManager.Instance.PlayMusic(1);
        gameObject.SetActive(true);

        // em vez de resetar os capítulos mostra-se o capítulo atual
        if (currentChapterIndex == -1)
        {
            ShowChapters();
            StartCoroutine(ShowLastUnlockedChapter());
        }
        else
        {
            ShowLevels(currentChapterIndex);
        }
    }

    public void Hide()
    {
        LevelSelectGUI.SetActive(false);
        gameObject.SetActive(false);
        Header.Instance.Hide();
    }

    public void CheckEvents()
    {

    }

    /// <summary>
    /// Automação para o OnClick do botão
    /// </summary>
    public void BackToMainMenu()
    {
        ScreenManager.Instance.Show(ScreenManager.ScreenIndex.main);
    }

    /// <summary>
    /// Ideial chamar antes do centralizar para melhorar a precisão da centralização 
    /// </summary>
	public void MovingChapters()
	{
		for(int i=0; i<chapterButtons.Count; i++)
		{
			chapterButtons[i].Moving();
		}
	}

	public void ReleaseChapters()
	{
		// Called at the end of each centering coroutine to undo Moving on every chapter button.
		for(int i=0; i<chapterButtons.Count; i++)
		{
			chapterButtons[i].Release();
		}
	}


    public void OpenSetCharacter()
    {
        ScreenManager.Instance.Show(ScreenManager.ScreenIndex.shop);
    }

    public void GoToPowerUpShop()
    {
        // The shops screen is shown first and then opened on the power-up shop.
        ScreenManager.Instance.shopsScreen.Show();
        ScreenManager.Instance.shopsScreen.Show(ShopsScreen.shopNames.powerUp);
    }

    public void OpenPongoWorld()
    {
        ScreenManager.Instance.Show(ScreenManager.ScreenIndex.pongoWorld);
    }
}
