/*
 * Callbacks that turn moments of a unit's animation into game effects: camera shake, a win check
 * for non-enemy units, and a death sound with an effect.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour {

	public Unit unit;

	public void Fall()
	{
		MatchManager.Instance.cameraController.ScreenshakeDown ();
		// Truncates the unit's position to integer grid indices and releases the terrain block at
		// that cell.
		BoardManager.board [(int)unit.position.x, (int)unit.position.y].terrainBlockAppearance.Release ();
	}

	public void CheckIfWin()
	{
		if (!unit.enemy)
		{
			MatchManager.Instance.WinUnit ();
		}
	}

	public void ShowPongoDeath()
	{
		AudioManager.Instance.PlaySound ("94185__nbs-dark__explosion");
		EffectManager.Instance.SetEffect (EffectManager.effectName.pongoDeath ,unit.transform.position,unit.unitAppearance.spriteRenderer.sortingOrder+1);
	}

	public void ScreenShakeDown()
	{
		MatchManager.Instance.cameraController.ScreenshakeDown ();
	}

}
