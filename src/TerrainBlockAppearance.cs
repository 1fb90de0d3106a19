/*
 * Draws a terrain tile as stacked sprite layers or through an animator. Awake records each layer's
 * colour and a darker pressed tint. Press darkens and lowers the layers, and Release undoes that
 * only once no unit is inside and no ice block remains. AdjustDepth sorts layers by board row, and
 * SetAppearance or SetVariation picks the sprite from state and variation.
 */
using UnityEngine;

public class TerrainBlockAppearance : MonoBehaviour {
	public TerrainBlock terrainBlock;
	public SpriteRenderer spriteRenderer;
	protected Color[] pressedColor;
	protected Color[] regularColor;
	public Sprite[] sprites;
	public Animator animator;
	public int topDepth;
	public SpriteRenderer[] spriteLayers;
	public ArrayLayout appearanceSprites;
	public static int numberOfLayers = 2;

	void Awake(){
		terrainBlock = GetComponent<TerrainBlock>();
		regularColor = new Color[spriteLayers.Length];
		pressedColor = new Color[spriteLayers.Length];
		for(int i = 0; i < regularColor.Length; i ++){
			if(spriteLayers[i] != null){
				regularColor[i] = spriteLayers[i].color;
				// Each channel drops by the same amount, and this Color constructor sets alpha to
				// 1.
				pressedColor[i] = new Color(spriteLayers[i].color.r - 0.105882354f,spriteLayers[i].color.g - 0.105882354f,spriteLayers[i].color.b - 0.105882354f);
			}
		}
	}

	public virtual void AdjustDepth(int line){
		for(int i = 0; i < spriteLayers.Length; i++){
			if(spriteLayers[i] != null){
				spriteLayers[i].sortingOrder = i + (MatchManager.Instance.currentLevel.height - line) * Util.LineLength();
				if(i == 1){
					spriteLayers[i].sortingOrder += UnitAppearance.numberOfLayers;
					if(terrainBlock.type == TerrainBlock.terrainType.shatter){
						spriteLayers[i].gameObject.SetActive(false);
					}
				}
				topDepth = spriteLayers[i].sortingOrder;
			}
		}
	}

	public void SwitchAppearance(){
		SetAppearance(terrainBlock.state);
	}

	public void SetAppearance(int state){
		if(animator != null){							
			animator.SetBool("State",state == 1);
		}
		else{
			spriteRenderer.sprite = appearanceSprites.getSprite(state,terrainBlock.variation);
		}
	}

	public void SetVariation(int variation){
		int st = 0;
		// Only switchable blocks store the new variation; for others this does nothing.
		if(terrainBlock.GetComponent<SwitchableTerrainBlock>() != null){
			SwitchableTerrainBlock t = terrainBlock.GetComponent<SwitchableTerrainBlock>();
			st = t.state;
			terrainBlock.variation = variation;
			spriteRenderer.sprite = appearanceSprites.getSprite(st,terrainBlock.variation);
		}
	}

	public virtual void Press(){
		for(int i = 0; i < spriteLayers.Length; i ++){
			if(spriteLayers[i] != null){
				// Layer 2 keeps its colour but still shifts down.
				if(i != 2){
					spriteLayers[i].color = pressedColor[i];
				}
				spriteLayers[i].transform.localPosition = new Vector3(0,-0.03f,0);
			}
		}
	}

	public void Reset(){
		Release();
		if(animator != null){
			animator.SetBool("Reset",true);
		}
	}

	public void Initialize(){
		if(animator != null){
			animator.SetTrigger("Start");
		}
	}

	public virtual void Release(){
		// regularColor is null until Awake runs.
		if(regularColor != null){
			if(terrainBlock.UnitsInside().Count == 0 && terrainBlock.playerBlock == null){
				for(int i = 0; i < spriteLayers.Length; i ++){
					if(spriteLayers[i] != null){
						spriteLayers[i].color = regularColor[i];
						spriteLayers[i].transform.localPosition = new Vector3(0,0,0);
					}
				}
			}
		}
	}
}
