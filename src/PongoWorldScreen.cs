/*
 * Shows this screen with the header set to the pongo world location, and hides it again.
 */
using UnityEngine;

public class PongoWorldScreen : MonoBehaviour, IScreen {


	public void Show() {
		this.gameObject.SetActive(true);
		Header.Instance.Show();
		Header.Instance.SetCurrentLocation(Header.location.pongoWorld);
	}


	public void Hide() {
		this.gameObject.SetActive(false);
	}

}
