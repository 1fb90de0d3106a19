using UnityEngine;
using System.Collections;

public class AnimateSpriteRenderer : MonoBehaviour {

	public SpriteRenderer sprite;

	public string spriteName;
	public int frameStart;
	public int numberOfFrames;
	public int frameEnding;
	public float timePerFrame;
	public Sprite[] pongoWalkSprites;
	public int offset;
	public bool loop;

	private float timePassed;

	/// <summary>
	/// Any running coroutine is stopped first so two loops never write the sprite at once.
	/// </summary>
	public void Animate(bool loop, int skinIndex, int frameStart, int numberOfFrames, int offset)
	{
		StopAllCoroutines ();

		gameObject.SetActive (true);
		timePerFrame = 0.15f;
		               


		this.loop = loop;
		this.frameStart = frameStart;
		this.numberOfFrames = numberOfFrames;
		this.offset = offset;

		// Skin 0 uses the default walk set; other skins take entry 3 of that skin's files.
		if (skinIndex == 0)
			this.pongoWalkSprites = PongoSkinsSprites.Instance.skinDefaultNewWalk;
		else
			this.pongoWalkSprites = PongoSkinsSprites.Instance.GetSkinFiles(skinIndex)[3];

		timePerFrame = 0.125f;
		StartCoroutine (AnimateCoroutine ());
	}
			
	private IEnumerator AnimateCoroutine()
	{
		int current = frameStart;
		// Wrapped so offset + current stays within this skin's strip; numberOfFrames must not be
		// zero.
		current = current % numberOfFrames;

		timePassed = 0;

		sprite.sprite = pongoWalkSprites[offset + current];

		yield return new WaitForEndOfFrame ();


		do
		{
			timePassed += Time.deltaTime;
				//Se hizo con Floor, porque con una simulacion de 12 fps se redondeaba a arriba.
				//por ejemplo en el peor caso, digamos que se actualiza y van 3 frames. Debe ver 3/4 de un frame y va a pasar al frame 4,
				//Con mathf.Floor, el increment seria 1, y el res es 0 frames de entero (necesita un frame para cumplirlo, y son tres)
				//Pero con mathf.Ceil, el increment seria 2 por que 0.75 * 12 (son aprox 9 frames de 12 que leva el framerate) y frames enteros 0 (le falta un frame para llegar al segundo)

			int increment = (int)Mathf.Floor( timePassed / timePerFrame );
				//quitamos los frames "pasados"
			timePassed = timePassed % timePerFrame;
				//agregamos el enterl
			current = (current + increment) % numberOfFrames;

				//caso normal, le vmaos pasando 1 o dos frames.
			sprite.sprite = pongoWalkSprites[offset + current];

			yield return new WaitForEndOfFrame ();

		} while(loop);

	}

}
