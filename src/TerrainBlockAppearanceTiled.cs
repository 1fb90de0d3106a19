/*
 * Picks which quarter sprites a tiled terrain block shows. Place uses checkerboard parity to
 * choose one of two tile sets and hides the other. It then tests the four neighbours for the same
 * terrain type and turns each of the four corners into an edge piece or a middle piece. For
 * obstacles with no straight neighbour on a side, diagonal checks create or reuse shared Connector
 * objects stored in BoardManager.connectors. Place is called with first = true, and it re-places
 * same-type neighbours with first = false, so each neighbour refreshes once without recursing
 * further.
 */
using UnityEngine;

public class TerrainBlockAppearanceTiled : TerrainBlockAppearance {

	public GameObject[] middleTiles1;
	public GameObject[] middleTiles2;
	public GameObject[] edges1;
	public GameObject[] edges2;

	private int variation;

	public bool topRightConnects;
	public bool topConnects;
	public bool topLeftConnects;
	public bool leftConnects;
	public bool leftTopConnects;
	public bool leftBotConnects;
	public bool botLeftConnects;
	public bool botConnects;
	public bool botRightConnects;
	public bool rightConnects;
	public bool rightTopConnects;
	public bool rightBotConnects;

	GameObject GetMiddleTiles(int index){
		if (variation == 0) {
			return middleTiles1 [index];
		}
		return middleTiles2 [index];
	}

	GameObject GetEdgeTiles(int index){
		if (variation == 0) {
			return edges1 [index];
		}
		return edges2 [index];
	}


	public void Place(int[] placementPosition, Level currentLevel, bool first){

		// Parity of x + y. For example, (2,3) gives (1+0)%2 = 1 and uses the second set, while
		// (3,3) gives 0 and uses the first.
		variation = (placementPosition [1] % 2 + placementPosition [0] % 2) % 2;


		// All four arrays need at least four elements, one per corner.
		if (variation == 0) {
			for (int i = 0; i < 4; i++) {
				middleTiles2 [i].SetActive (false);
				edges2 [i].SetActive (false);
			}
		} else {
			for (int i = 0; i < 4; i++) {
				middleTiles1 [i].SetActive (false);
				edges1 [i].SetActive (false);
			}
		}

		UpdateConnections (placementPosition, currentLevel, first);
		UpdateTiledAppearance ();


		// A connector left on an obstacle's own cell is hidden.
		if (BoardManager.connectors [placementPosition [0], placementPosition [1]] != null && terrainBlock.type == TerrainBlock.terrainType.obstacle) {
			BoardManager.connectors [placementPosition [0], placementPosition [1]].Hide ();
		}
	}

	/// <summary>
	/// After a bounds check, the neighbour is read from currentLevel.boardMap while the level
	/// design screen is active, and from BoardManager.board otherwise.
	/// </summary>
	bool CheckOrtogonalConnection(Level currentLevel, int xCoordinate, int yCoordinate, int xdir1, int ydir1, bool first) {

		if (xCoordinate + xdir1 < currentLevel.width && xCoordinate + xdir1 >= 0 && yCoordinate + ydir1 < currentLevel.height && yCoordinate + ydir1 >= 0) {
			TerrainBlock t;
			if ((ScreenManager.Instance._screens [0] as LevelDesignScreen).gameObject.activeInHierarchy) {
				if (currentLevel.boardMap [xCoordinate + xdir1, yCoordinate + ydir1] != null) {
					t = currentLevel.boardMap [xCoordinate + xdir1, yCoordinate + ydir1].terrainBlock;
				} else {
					t = null;
				}
			} else {
				if (BoardManager.board [xCoordinate + xdir1, yCoordinate + ydir1] != null) {
					t = BoardManager.board [xCoordinate + xdir1, yCoordinate + ydir1];
				} else {
					t = null;
				}
			}
			if (t != null) {
				return Connects (t, currentLevel, first);
			} else {
				return false;
			}
		} else {
			return false;
		}
	}

	void UpdateConnections(int[] placementPosition, Level currentLevel, bool first){

		// The diagonal checks run only for obstacles that lack a neighbour on that side. The last
		// argument tells the connector which corner to join.
		topConnects = CheckOrtogonalConnection (currentLevel, placementPosition [0], placementPosition [1], 0, 1, first);
		if (!topConnects && terrainBlock.type == TerrainBlock.terrainType.obstacle) {
			topRightConnects = CheckDiagonalConnection (currentLevel, placementPosition [0], placementPosition [1], 0, 1, 1, 0, 3);
			topLeftConnects = CheckDiagonalConnection (currentLevel, placementPosition [0], placementPosition [1], 0, 1, -1, 0, 2);
		}

		leftConnects = CheckOrtogonalConnection (currentLevel, placementPosition [0], placementPosition [1], -1, 0, first);
		if (!leftConnects && terrainBlock.type == TerrainBlock.terrainType.obstacle) {
			leftTopConnects = CheckDiagonalConnection (currentLevel, placementPosition [0], placementPosition [1], -1, 0, 0, 1, 1);
			leftBotConnects = CheckDiagonalConnection (currentLevel, placementPosition [0], placementPosition [1], -1, 0, 0, -1, 3);
		}

		botConnects = CheckOrtogonalConnection (currentLevel, placementPosition [0], placementPosition [1], 0, -1, first);
		if (!botConnects && terrainBlock.type == TerrainBlock.terrainType.obstacle) {
			botRightConnects = CheckDiagonalConnection (currentLevel, placementPosition [0], placementPosition [1], 0, -1, 1, 0, 1);
			botLeftConnects = CheckDiagonalConnection (currentLevel, placementPosition [0], placementPosition [1], 0, -1, -1, 0, 0);
		}

		rightConnects = CheckOrtogonalConnection (currentLevel, placementPosition [0], placementPosition [1], 1, 0, first);
		if (!rightConnects && terrainBlock.type == TerrainBlock.terrainType.obstacle) {
			rightTopConnects = CheckDiagonalConnection (currentLevel, placementPosition [0], placementPosition [1], 1, 0, 0, 1, 0);
			rightBotConnects = CheckDiagonalConnection (currentLevel, placementPosition [0], placementPosition [1], 1, 0, 0, -1, 2);
		}

	}

	/// <summary>
	/// Looks two steps away, at (x+xdir1+xdir2, y+ydir1+ydir2), and always in
	/// currentLevel.boardMap. The connector sits on the orthogonal cell in between. For example,
	/// the top-right check from (2,2) compares (3,3) and connects corner 3 of the connector at
	/// (2,3).
	/// </summary>
	bool CheckDiagonalConnection(Level currentLevel, int xCoordinate, int yCoordinate, int xdir1, int ydir1, int xdir2, int ydir2, int connectionIndex) {

		if (xCoordinate + xdir1 + xdir2 < currentLevel.width && xCoordinate + xdir1 + xdir2 >= 0 && yCoordinate + ydir1 + ydir2 < currentLevel.height && yCoordinate + ydir1 + ydir2 >= 0) {

			if (currentLevel.boardMap [xCoordinate + xdir1 + xdir2, yCoordinate + ydir1 + ydir2] != null) {

				if (currentLevel.boardMap [xCoordinate + xdir1 + xdir2, yCoordinate + ydir1 + ydir2].type == (int)terrainBlock.type) {
					bool returnValue = true;

					if (BoardManager.connectors [xCoordinate + xdir1, yCoordinate + ydir1] == null) {
						GameObject connectorJunction; 
						if ((ScreenManager.Instance._screens [0] as LevelDesignScreen).gameObject.activeInHierarchy) {
							connectorJunction = BoardManager.Instance.levelDesignConnectorPool.GetPooledObject ();
							connectorJunction.transform.parent = (ScreenManager.Instance._screens [0] as LevelDesignScreen).transform;
						} else {
							connectorJunction = BoardManager.Instance.connectorPool.GetPooledObject ();
							connectorJunction.transform.parent = (ScreenManager.Instance._screens [1] as MatchScreen).transform;
						}
						// Places the connector one unit from this block along the first direction,
						// which assumes one world unit per cell.
						connectorJunction.transform.position = new Vector3 (transform.position.x + xdir1, transform.position.y + ydir1);
						BoardManager.connectors [xCoordinate + xdir1, yCoordinate + ydir1] = connectorJunction.GetComponent<Connector>();
					}

					BoardManager.connectors [xCoordinate + xdir1, yCoordinate + ydir1].Connect (connectionIndex);

					return returnValue;
				}
			} 
		} 
		return false;

	}

	/// <summary>
	/// Corners are indexed 0 top-left, 1 top-right, 2 bottom-left and 3 bottom-right. A corner
	/// shows its edge piece only when none of its four related flags is set.
	/// </summary>
	void UpdateTiledAppearance() {

		if (!topConnects && !leftConnects && !topLeftConnects && !leftTopConnects) {
			GetEdgeTiles (0).SetActive (true);
			GetMiddleTiles (0).SetActive (false);
		} else {
			GetEdgeTiles (0).SetActive (false);
			GetMiddleTiles (0).SetActive (true);
		}

		if (!topConnects && !rightConnects && !topRightConnects && !rightTopConnects) {
			GetEdgeTiles (1).SetActive (true);
			GetMiddleTiles (1).SetActive (false);
		} else {
			GetEdgeTiles (1).SetActive (false);
			GetMiddleTiles (1).SetActive (true);
		}


		if (!botConnects && !leftConnects && !leftBotConnects && !botLeftConnects) {
			GetEdgeTiles (2).SetActive (true);
			GetMiddleTiles (2).SetActive (false);
		} else {
			GetEdgeTiles (2).SetActive (false);
			GetMiddleTiles (2).SetActive (true);
		}

		if (!botConnects && !rightConnects && !botRightConnects && !rightBotConnects) {
			GetEdgeTiles (3).SetActive (true);
			GetMiddleTiles (3).SetActive (false);
		} else {
			GetEdgeTiles (3).SetActive (false);
			GetMiddleTiles (3).SetActive (true);
		}

	}



	/// <summary>
	/// A missing block never connects. Neighbours are re-placed only on the first pass.
	/// </summary>
	bool Connects(TerrainBlock t, Level currentLevel, bool first) {

		bool terrainType;
		if (t == null) {
			terrainType = false;
		} else {
			terrainType = (t.type == terrainBlock.type);
		}

		if (terrainType && first) {
			t.GetComponent<TerrainBlockAppearanceTiled>().Place(new int[] {(int)t.position.x, (int)t.position.y }, currentLevel, false);

		}
		return (terrainType);
	}

	void Awake(){
		terrainBlock = GetComponent<TerrainBlock>();
		// Uses a single color: white normally, and white minus 27/255 on each channel when
		// pressed.
		regularColor = new Color[1];
		pressedColor = new Color[1];
		for (int i = 0; i < regularColor.Length; i++) {
			regularColor [i] = Color.white;
			pressedColor [i] = new Color (regularColor [i].r - 27.0f / 255.0f, regularColor [i].g - 27.0f / 255.0f, regularColor [i].b - 27.0f / 255.0f);
		}
	}

	//Set ordering layer
	public override void AdjustDepth(int line){
		int extra = 0;
		if (terrainBlock.type == TerrainBlock.terrainType.obstacle) {
			extra = 6;
		}
		for (int i = 0; i < 4; i++) {
			middleTiles1[i].GetComponent<SpriteRenderer> ().sortingOrder = (MatchManager.Instance.currentLevel.height - line) * Util.LineLength() + extra;
			middleTiles2[i].GetComponent<SpriteRenderer> ().sortingOrder = (MatchManager.Instance.currentLevel.height - line) * Util.LineLength() + extra;
			edges1[i].GetComponent<SpriteRenderer> ().sortingOrder = (MatchManager.Instance.currentLevel.height - line) * Util.LineLength() + extra;
			edges2[i].GetComponent<SpriteRenderer> ().sortingOrder = (MatchManager.Instance.currentLevel.height - line) * Util.LineLength() + extra;
			topDepth = middleTiles1 [i].GetComponent<SpriteRenderer> ().sortingOrder;
		}
	}

	//Darkens the block and lowers it slightly to show it is pressed
	public override void Press(){
		// Only the tiles of the current variation are changed.
		for (int i = 0; i < 4; i++) {
			GetMiddleTiles(i).GetComponent<SpriteRenderer> ().color = pressedColor [0];
			GetMiddleTiles(i).transform.localPosition = new Vector3 (0.0f, -0.03f, 0.0f);
		}
		for (int i = 0; i < 4; i++) {
			GetEdgeTiles(i).GetComponent<SpriteRenderer> ().color = pressedColor [0];
			GetEdgeTiles(i).transform.localPosition = new Vector3 (0.0f, -0.03f, 0.0f);
		}
	}

	//Reverts the block to its original color and position when nothing stands on it
	public override void Release(){
		if (regularColor != null) {
			// Stays pressed while any unit is inside or a playerBlock is present.
			if (terrainBlock.UnitsInside ().Count == 0 && terrainBlock.playerBlock == null) {
				for (int i = 0; i < 4; i++) {
					GetMiddleTiles(i).GetComponent<SpriteRenderer> ().color = regularColor [0];
					GetMiddleTiles(i).transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
				}
				for (int i = 0; i < 4; i++) {
					GetEdgeTiles(i).GetComponent<SpriteRenderer> ().color = regularColor [0];
					GetEdgeTiles(i).transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
				}
			}
		}
	}
}
