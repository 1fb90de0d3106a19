/*
 * Handles press and release on the chapter scroller. Pressing plays a sound, notifies the level
 * select screen and shrinks the remembered centered chapter's first child to 0.8. Releasing plays
 * another sound and notifies release. Center records the newly centered chapter and restores full
 * scale.
 */
using UnityEngine;

public class ChapterScrollBehaviour : MonoBehaviour {

	public UICenterOnChild centerOnChild;
	public GameObject centeredObject;

	public void OnPress(bool pressed)
	{
		if (pressed) {
			AudioManager.Instance.PlaySound ("77936__benboncan__ropeswoosh-1-ICONIN");
			LevelSelectScreen.Instance.MovingChapters ();

			if (centeredObject != null)
			{
				centeredObject.transform.GetChild(0).localScale = new Vector3(0.8f,0.8f,0.8f);
			}
		} else {
			AudioManager.Instance.PlaySound ("77936__benboncan__ropeswoosh-1-ICONOUT");
			LevelSelectScreen.Instance.ReleaseChapters ();
		}
	}
		
	public void Center()
	{
		if (centerOnChild.centeredObject != null)
		{
			centeredObject = centerOnChild.centeredObject;
			centeredObject.transform.GetChild(0).localScale = new Vector3(1f,1f,1f);
		}
	}
}
