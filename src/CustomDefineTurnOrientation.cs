/*
 * A singleton that sets a unit's turnOrientation to 1 or 2. In chapter index 2, units facing down
 * get 2; all other cases get 1. RandomTurnOrientation picks 1 or 2 with equal odds.
 */
using UnityEngine;

public class CustomDefineTurnOrientation : MonoBehaviour {

	public static CustomDefineTurnOrientation Instance;

	void Awake()
	{
		Instance = this;
	}

	public void DefineTurnOrientation(Unit u)
	{
		int orient = 1;

		if (LevelManager.Instance.currentChapterIndex == 2)
		{
			if (u.currentDirection == Util.direction.down)
			{
				orient = 2;
			}
			else
			{
				orient = 1;
			}
		}

		u.turnOrientation = orient;
	}

	public void RandomTurnOrientation(Unit u)
	{
		// Random.Range with integer bounds excludes the maximum, so this yields only 0 or 1.
		if (Random.Range (0,2) == 0)
		{
			u.turnOrientation = 1;
		} else
		{
			u.turnOrientation = 2;
		}
	}
}
