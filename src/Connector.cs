/*
 * Reveals connector tiles by index; enabling the object hides them all.
 */
using UnityEngine;

public class Connector: MonoBehaviour{
	
	public GameObject[] tiles;
	public TerrainBlock.terrainType type;

	void OnEnable(){
		Hide();
	}

	public void Connect(int index){
		int n = 0;
		// Indices above 1 sort five steps higher than indices 0 and 1 on the same row.
		if(index > 1){
			n = 5;
		}
		tiles[index].SetActive(true);
		tiles[index].GetComponent<SpriteRenderer>().sortingOrder = (MatchManager.Instance.currentLevel.height - (int)transform.position.y) * Util.LineLength() + 1 + n;
	}

	public void Hide(){
		for(int i = 0; i < tiles.Length; i ++){
			tiles[i].SetActive(false);
		}
	}
}
