/*
 * Presents a newly obtained skin. Assign fills the number, name, description and sprite and fires
 * the hatch animation. Show restarts the fade tweens and runs two coroutines: a timed sound
 * sequence, and a collection bar stepping from the old count to the new. Hide stops both.
 */
using UnityEngine;
using System.Collections;

public class NewSkinScreen : MonoBehaviour, IScreen {

	public UILabel skinNumber;
	public UILabel skinName;
	public UILabel skinDescription;

	public SpriteRenderer pongoSprite;


	public GameObject nonGUI;

	public Animator eggHatch;

	public TweenAlpha[] tweens;

	public UILabel skinCompletionLabel;
	public UISlider skinCompletionBar;

	public void Show () {
		gameObject.SetActive(true);

		nonGUI.SetActive(true);

		for( int a=0; a <tweens.Length; a++) {
			tweens[a].ResetToBeginning();
			tweens[a].PlayForward();
		}

		StartCoroutine(FillCompletionBar());
		StartCoroutine(PlaySounds());
	}

	public void Hide () {
		gameObject.SetActive(false);
		nonGUI.SetActive(false);
		StopAllCoroutines();
	}

	public void Assign ( int skinIndex) {
		skinNumber.text = "#" + skinIndex;
		skinName.text = SkinData.Instance.library[skinIndex].name;
		skinDescription.text = SkinData.Instance.library[skinIndex].description;

		pongoSprite.sprite = PongoSkinsSprites.Instance.GetSprite(9, skinIndex);

		eggHatch.SetTrigger("Hatch");
	}

	/// <summary>
	/// Stops music and plays clips at 0, 0.5, 1.0 and 1.25 s, then switches to music track 1 and
	/// resumes it.
	/// </summary>
	public IEnumerator PlaySounds () {
		AudioManager.Instance.musicSource.Stop();
		AudioManager.Instance.PlaySound("Ooof1");
		yield return new WaitForSeconds(0.5f);
		AudioManager.Instance.PlaySound("Ooof1");
		yield return new WaitForSeconds(0.5f);
		AudioManager.Instance.PlaySound("94185__nbs-dark__explosion");
		yield return new WaitForSeconds(0.25f);
		AudioManager.Instance.PlaySound("Fanfare");
		AudioManager.Instance.PlayMusic(1);
		AudioManager.Instance.musicSource.Play();
	}

	/// <summary>
	/// Example: totalBoughtSkins 7 and a boughtSkins length of 11 give totalSkins 10. The bar
	/// starts at 5/10 = 0.5; after 1.25 s it rises in 20 steps of 0.005 over 0.25 s, then snaps to
	/// 6/10 = 0.6. WOW plays only when the final value equals 1.
	/// </summary>
	public IEnumerator FillCompletionBar () {
		int totalBoughtSkins = PlayerData.Instance.totalBoughtSkins();
		int totalSkins = PlayerData.Instance.boughtSkins.Length - 1;

		skinCompletionLabel.text = (totalBoughtSkins-2) + "/" + totalSkins;
		skinCompletionBar.value = (float)(totalBoughtSkins-2) / totalSkins;
		yield return new WaitForSeconds(1.25f);

		int numberOfSteps = 20;
		float stepLength = (1.0f / totalSkins) / numberOfSteps;
		float totalTime = 0.25f;
		float stepTime = totalTime / numberOfSteps;

		for (int i=0; i < numberOfSteps; i++) {
			skinCompletionBar.value += stepLength;
			yield return new WaitForSeconds (stepTime);
		}
		skinCompletionLabel.text = (totalBoughtSkins-1) + "/" + totalSkins;
		skinCompletionBar.value = (float)(totalBoughtSkins-1) / totalSkins;

		if( skinCompletionBar.value == 1) {
			AudioManager.Instance.PlaySound("WOW1");
		}
	}
}
