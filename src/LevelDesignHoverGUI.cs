/*
 * Mirrors hover over this element into the level design screen's OverGUI flag.
 */
using UnityEngine;

public class LevelDesignHoverGUI : MonoBehaviour
{
    public static LevelDesignScreen levelDesignScreen;

	private void Start()
    {
		if (levelDesignScreen == null)
        {
			// Shared by all instances and fetched once, from the first of ScreenManager's screens.
			levelDesignScreen = (LevelDesignScreen)ScreenManager.Instance._screens[0];
		}
	}

	private void OnHover(bool isOver)
    {
        levelDesignScreen.OverGUI = isOver;
	}

	public void IsOverGUI()
    {
		levelDesignScreen.OverGUI = true;
	}

	public void IsNotOverGUI()
    {
		levelDesignScreen.OverGUI = false;
	}
}
