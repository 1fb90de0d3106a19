/*
 * Screen shown between levels with the current chapter's image, offering to go to the next level
 * or the next chapter. Chapter and level indices are 1-based, so every array lookup subtracts one.
 */
using UnityEngine;

public class TransitionScreen : MonoBehaviour, IScreen
{
	public UI2DSprite chapterImage;

	public void Show()
	{
		gameObject.SetActive(true);

		chapterImage.sprite2D = LevelSelectScreen.Instance.chapterImages[LevelManager.Instance.currentChapterIndex - 1];
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void NextLevel()
	{
		// True while a later level exists: with 5 levels, index 4 becomes 5 and loads levels[4],
		// while index 5 takes the else branch.
		if (LevelManager.Instance.currentLevelIndex < LevelManager.Instance.chapters[LevelManager.Instance.currentChapterIndex-1].levels.Length)
		{
		  LevelManager.Instance.currentLevelIndex++;

			MatchManager.Instance.currentLevel = LevelManager.Instance.chapters[LevelManager.Instance.currentChapterIndex-1].levels[LevelManager.Instance.currentLevelIndex-1];
		  ScreenManager.Instance.Show(ScreenManager.ScreenIndex.match);
		}
		else
		{
			ScreenManager.Instance.Show(ScreenManager.ScreenIndex.levelSelect);

			LevelSelectScreen.Instance.ShowChapters();
			// Runs only when a later chapter exists; with a 1-based chapter number, buttons
			// [currentChapter-1] and [currentChapter] are the finished chapter and the next one.
			if (MatchManager.Instance.currentChapter < LevelManager.Instance.chapters.Length)
			{
			LevelSelectScreen.Instance.chapterButtons[MatchManager.Instance.currentChapter-1].Moving();
			LevelSelectScreen.Instance.chapterButtons[MatchManager.Instance.currentChapter].CenterOn();
			LevelSelectScreen.Instance.chapterScrollBehaviour.Center();

			LevelSelectScreen.Instance.ReleaseChapters();
			}
		}
	}

	public void NextChapter()
	{
		// Resets to level 1 and advances both chapter counters together so LevelManager and
		// MatchManager stay in step, then starts that chapter's first level.
		LevelManager.Instance.currentLevelIndex = 1;

		LevelManager.Instance.currentChapterIndex++;

		MatchManager.Instance.currentChapter++;

		MatchManager.Instance.currentLevel = LevelManager.Instance.chapters[LevelManager.Instance.currentChapterIndex-1].levels[0];
		ScreenManager.Instance.Show(ScreenManager.ScreenIndex.match);
	}
}
