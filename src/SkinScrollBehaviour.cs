/*
 * Plays a swoosh when the skin scroll view is pressed and released. On Center, it records the
 * centered child and resets that child's first child to scale 1.
 */
using UnityEngine;

public class SkinScrollBehaviour : MonoBehaviour {

	public UICenterOnChild centerOnChild;
	public GameObject centeredObject;


	public void OnPress(bool pressed) {
		if(pressed) {
			AudioManager.Instance.PlaySound("77936__soundartist__ropeswoosh-1-ICONIN");
		} else {
			AudioManager.Instance.PlaySound("77936__soundartist__ropeswoosh-1-ICONOUT");
		}
	}
	public void Center() {
		centeredObject = centerOnChild.centeredObject;
		centeredObject.transform.GetChild(0).localScale = new Vector3(1f, 1f, 1f);
	}

}
