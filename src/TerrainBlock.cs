/*
 * Models one board tile that tracks an arriving, a standing and a departing unit, runs its terrain
 * action when a unit settles, and decides whether a unit may pass. Clicking a free tile freezes it
 * into a pooled ice block registered with MatchManager by id, pushing pushable units off first or
 * else trying to freeze the blocking unit. Clicking a frozen tile removes the block, and Release
 * undoes pressed state. Some steps fire scripted events only in chapter 1, level 2.
 */
using UnityEngine;
using System.Collections.Generic;
public class TerrainBlock : MonoBehaviour {
	public enum terrainType{empty, obstacle, death, goal, button, spike, tempBlock, squareHole, shatter}
	public terrainType type;
	/// <summary>
	/// SetUnit and UnitLeave shift units between these three slots.
	/// </summary>
	public Unit unitEntering;
	public Unit unit;
	public Unit unitLeaving;
	public SpriteRenderer spriteRenderer;
	public Vector2 position;
	public delegate void TerrainAction(TerrainBlock t);
	public TerrainAction localPressAction;
	public TerrainAction localTerrainAction;
	public Util.CauseOfDeath causeOfDeath;
	public bool pressed;
	public GameObject effect;
	public bool obstacle;
	public bool effectOnEnter;
	public GameObject playerBlock;
	public int iceBlockID;
	public bool frozen;
	/// <summary>
	/// The largest positional difference, in world units, at which an entering or leaving unit
	/// still counts as inside; see UnitInside.
	/// </summary>
	public float insideThreshold = 0.5f;
	public TerrainBlockAppearance terrainBlockAppearance;
	public int variation;
	public int state;
	private int numberOfPongoTouches;
	public float speedModifier = 1.0f;
	public Thing thing;

	void Awake(){
		terrainBlockAppearance = GetComponent<TerrainBlockAppearance>();
	}

	/// <summary>
	/// Resets a reused tile. playerBlock is cleared before Release so the appearance reset, which
	/// restores colours only when no block remains, can untint it.
	/// </summary>
	public void OnEnable(){
		numberOfPongoTouches = 0;
		frozen = false;
		switch(type){
		case terrainType.death:
			localTerrainAction = TerrainBlockActions.KillUnit;
			break;
		case terrainType.goal:
			localTerrainAction = TerrainBlockActions.Win;
			break;
		case terrainType.squareHole:
			localTerrainAction = TerrainBlockActions.KillUnit;
			break;
		default:
			localTerrainAction = TerrainBlockActions.Nothing;
			break;
		}
		localPressAction = TerrainBlockActions.Nothing;
		unit = null;
		unitEntering = null;
		unitLeaving = null;
        playerBlock = null;
		Release();
		terrainBlockAppearance.Reset();
	}

	public void SetUnit(Unit unit, bool pushed){
		if(!unit.outOfGame){
			bool p = pushed;
			unitEntering = null;
			unitLeaving = null;
			this.unit = unit;
			// A pushed unit triggers the tile action only when it is KillUnit. Delegate equality
			// compares invocation lists, so a combined delegate containing KillUnit does not
			// match.
			if(!p || localTerrainAction == new TerrainAction(TerrainBlockActions.KillUnit)){
				localTerrainAction(this);
			}
			terrainBlockAppearance.Press();
			if(MatchManager.Instance.currentChapter == 1 && MatchManager.Instance.currentLevel.id == 2){
				numberOfPongoTouches++;
				// The counter is per tile, so this fires on the second settle onto tile (2,6).
				if(numberOfPongoTouches == 2 && position.x == 2 && position.y == 6){
					MatchManager.Instance.matchScreen.PlayEvent(1);
				}
			}
			// A pongo consumes the thing and clears the reference; other units hide it until
			// UnitLeave or Release shows it again.
			if(thing != null){
				if(unit.type == Unit.unitType.pongo){
					thing.CollisionAction(this);
					thing = null;
				}
				else{
					thing.Hide();
				}
			}
		}
	}
	
	public void UnitLeave(){
		unitLeaving = unit;
		unit = null;
		if(thing != null){
			thing.Show();
		}
	}

	public void Release(){
		if(thing != null){
			thing.Show();
		}
		pressed = false;
		if(effect != null){
			effect.SetActive(false);
			effect = null;
		}
		List<Unit> units = UnitsInside();
		for(int i = 0; i < units.Count; i++){
			units[i].Release();
		}
	}


	/// <summary>
	/// The tile passes only if every check holds: it is not pressed and the mover's AI accepts it.
	/// Any standing unit must be pass-through and any leaving unit walking or pass-through. Any
	/// entering unit must be pass-through, the mover itself, or still outside while Pressed.
	/// </summary>
	public bool Passable(List<Unit.unitType> passThroughTypes, Unit unitWhichPasses){
		bool s = !pressed && unitWhichPasses.AI.Passable(this);
		s = s && (!Util.isValidUnit(unit) || passThroughTypes.Contains(unit.type));
		s = s && (!Util.isValidUnit(unitLeaving) || unitLeaving.AI.actionTree.GetCurrentAnimatorStateInfo(0).IsName("Walking") || passThroughTypes.Contains(unitLeaving.type)); 
		s = s && (!Util.isValidUnit(unitEntering) || passThroughTypes.Contains(unitEntering.type) || (!UnitInside(unitEntering, true) && unitEntering.AI.actionTree.GetCurrentAnimatorStateInfo(0).IsName("Pressed")) || unitEntering == unitWhichPasses); 
		// A non-pass-through leaving unit blocks a mover heading the opposite way, so the two
		// cannot swap places head-on.
		if(Util.isValidUnit(unitLeaving) && passThroughTypes.Contains(unitLeaving.type) == false){
			s = s && !Util.Opposite(unitWhichPasses.currentDirection , unitLeaving.currentDirection);
		}
		return s;
	}

	public void SetEffect(){
		if(effect == null){

		}
	}
	public List<Unit> UnitsInside(){
		List<Unit> units = new List<Unit>();
		if(UnitInside(unitEntering, true)){
			units.Add(unitEntering);
		}
		if(Util.isValidUnit(unit)){
			units.Add(unit);
		}
		if(UnitInside(unitLeaving, false)){
			units.Add(unitLeaving);
		}
		return units;
	}

	/// <summary>
	/// Measures progress along the unit's direction relative to the tile. Example: entering upward
	/// into a tile at y=5 from y=4.6 gives 0.4, under the default 0.5, so inside. Leaving upward at
	/// y=5.6 gives 0.6, so not inside. An unmatched direction leaves both at 0, which counts as
	/// inside for any positive threshold.
	/// </summary>
	public bool UnitInside(Unit u, bool entering){
		bool inside = false;
		if(Util.isValidUnit(u)){
			float t1 = 0;
			float t2 = 0;
			switch(u.currentDirection){
			case Util.direction.up:
				if(entering){
					t1 = transform.position.y;
					t2 = u.transform.position.y;
				}
				else{
					t1 = u.transform.position.y;
					t2 = transform.position.y;
				}
				break;
			case Util.direction.down:
				if(!entering){
					t1 = transform.position.y;
					t2 = u.transform.position.y;
				}
				else{
					t1 = u.transform.position.y;
					t2 = transform.position.y;
				}
				break;
			case Util.direction.right:
				if(entering){
					t1 = transform.position.x;
					t2 = u.transform.position.x;
				}
				else{
					t1 = u.transform.position.x;
					t2 = transform.position.x;
				}
				break;
			case Util.direction.left:
				if(!entering){
					t1 = transform.position.x;
					t2 = u.transform.position.x;
				}
				else{
					t1 = u.transform.position.x;
					t2 = transform.position.x;
				}
				break;
			}
			inside = (t1 - t2) < insideThreshold;
		}
		return inside;
	}

	/// <summary>
	/// Obstacles ignore clicks. In chapter 1, level 2, freezing works only on tile (4,6) once
	/// beforeCutscene is false, and frozen tiles stay frozen.
	/// </summary>
	public virtual void Click(){
		if(!obstacle){
			if(Freezable()){
				if(MatchManager.Instance.currentChapter == 1 && MatchManager.Instance.currentLevel.id == 2){
					if(position.x == 4 && position.y == 6 && MatchManager.Instance.matchScreen.beforeCutscene == false){
						MatchManager.Instance.matchScreen.PlayEvent(2);
						AddPlayerBlock();
					}
				}
				else{
					AddPlayerBlock();
				}
			}
			else{
				if(frozen){
					if(MatchManager.Instance.currentChapter == 1 && MatchManager.Instance.currentLevel.id == 2 ){

					}
					else{
						RemovePlayerBlock(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// The tile must not be frozen. Each unit slot must be empty or not immune, except that an
	/// entering unit pushable back or a leaving unit pushable forward is also accepted.
	/// </summary>
	bool Freezable(){
		bool f = frozen == false;
		f = f && (!Util.isValidUnit(unit) || unit.immuneToFreezing == false);
		f = f && (!Util.isValidUnit(unitEntering) || unitEntering.immuneToFreezing == false || unitEntering.movementController.Pushable(false));
		f = f && (!Util.isValidUnit(unitLeaving) || unitLeaving.immuneToFreezing == false || unitLeaving.movementController.Pushable(true));
		return f;
	}

	public virtual void SetVariation(int nextVariation){
		terrainBlockAppearance.SetVariation(nextVariation);
	}

	public int NextVariation(){
		return (variation + 1)%terrainBlockAppearance.appearanceSprites.rows.Length;
	}

	public void AddPlayerBlock(){
		if(thing != null){
			thing.Hide();
		}
		List<Unit> units = UnitsInside();
		int n = units.Count;
		// && binds tighter than ||, so this reads: the tile is empty, or every occupied slot can
		// be pushed off, with the standing unit pushable either way.
		if(n == 0 || (Util.isValidUnit(unit) == false || unit.movementController.Pushable(false) || unit.movementController.Pushable(true)) && (Util.isValidUnit(unitEntering) == false || unitEntering.movementController.Pushable(false)) && (Util.isValidUnit(unitLeaving) == false || unitLeaving.movementController.Pushable(true))){
			frozen = true;
			MatchManager.Instance.cameraController.ScreenshakeDown();
			// An empty tile gets its block at once; otherwise occupants are pushed away first,
			// backward where possible for the standing unit.
			if(n == 0){
				CreatePlayerBlock();
			}
			else{
				if(Util.isValidUnit(unit)){
					if(unit.movementController.Pushable(false)){
						print ("Local unit is pushable. Let's push BACKWARDS");
						unit.movementController.PushBack();
						CreatePlayerBlock();
					}
					else if(unit.movementController.Pushable(true)){
						print ("Local unit is pushable. Let's push FOWARD");
						unit.movementController.PushFoward();
						CreatePlayerBlock();
					}
				}
				// One ice block for the tile, however many units were pushed off it.
				if(Util.isValidUnit(unitEntering)){
						unitEntering.movementController.PushBack();
						if(playerBlock == null) CreatePlayerBlock();
				}
				if(Util.isValidUnit(unitLeaving)){
						unitLeaving.movementController.PushFoward();
						if(playerBlock == null) CreatePlayerBlock();
				}
			}
			iceBlockID = MatchManager.Instance.AddPlayerBlock(this);
			if(playerBlock != null){
				playerBlock.GetComponent<PlayerBlockAppearance>().SetAppearance(iceBlockID);
			}

			TerrainBlockActions.Block(this);
			// The tile's press action only runs when nobody was on it.
			if(n == 0){
				localPressAction(this);
			}
			terrainBlockAppearance.Press();
			if(playerBlock != null){
				EffectManager.Instance.SetEffect(EffectManager.effectName.impact,transform.localPosition,playerBlock.GetComponent<PlayerBlockAppearance>().playerBlock.sortingOrder + 1);

			}

		}
		else{
			// The unit that stands in the way is the one frozen.
			Unit inTheWay = unit;
			if(Util.isValidUnit(unitEntering) && !unitEntering.movementController.Pushable(false)) inTheWay = unitEntering;
			else if(Util.isValidUnit(unitLeaving) && !unitLeaving.movementController.Pushable(true)) inTheWay = unitLeaving;
			if(TerrainBlockActions.TryToFreeze(inTheWay,this) == false){
				// The explosion's sort order adds the row offset (height minus row, times
				// LineLength) to constant layer offsets, so it draws over that row.
				EffectManager.Instance.SetEffect(EffectManager.effectName.explosion,transform.localPosition,2 + 1 + (MatchManager.Instance.currentLevel.height - (int)position.y) * Util.LineLength() + UnitAppearance.numberOfLayers);
			}
		}
	}

	void CreatePlayerBlock(){
		playerBlock = BoardManager.Instance.playerBlocks.GetPooledObject();
		playerBlock.transform.position = transform.position;
		playerBlock.GetComponent<PlayerBlockAppearance>().AdjustDepth(MatchManager.Instance.currentLevel.height - (int)position.y);
		playerBlock.GetComponent<PlayerBlockAppearance>().t = this;
		playerBlock.transform.parent = ((MatchScreen)ScreenManager.Instance.GetScreen(ScreenManager.ScreenIndex.match)).transform;
		MatchManager.Instance.playerBlocks.Add(playerBlock);
	}

	
	/// <summary>
	/// The pooled block is deactivated and untracked only when no unit remains inside, but the id
	/// is always unregistered. Nulling playerBlock before Release lets the appearance restore
	/// colours.
	/// </summary>
	public void RemovePlayerBlock(bool instantenous){
		if(playerBlock != null){
			EffectManager.Instance.SetEffect(EffectManager.effectName.explosion,transform.localPosition,playerBlock.GetComponent<PlayerBlockAppearance>().playerBlock.sortingOrder);
		}
		frozen = false;
		if(UnitsInside().Count == 0 && playerBlock != null){
			if(instantenous){
				playerBlock.SetActive(false);		
			}
			MatchManager.Instance.playerBlocks.Remove(playerBlock);
		}
		MatchManager.Instance.RemovePlayerBlock(iceBlockID,this);
		playerBlock = null;
		Release();
		terrainBlockAppearance.Release();
	}
}
