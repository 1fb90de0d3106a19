/*
 * Gives a terrain tile numbered states with per-type behaviour. OnEnable runs the base reset, then
 * overrides the unit and press actions and fills two switch-action delegates. SetState applies a
 * state's effect, sound and sprite. Clicking a square hole cycles its state instead of freezing
 * it. Initialize sets state before variation because the variation sprite lookup reads the state.
 */
using UnityEngine;

public class SwitchableTerrainBlock : TerrainBlock {

	public TerrainAction setStateAction;
	public TerrainAction pressSwitchAction;
	public bool loopable = true;
	public int numberOfStates = 2;
	public bool switchAffects;
	public int switchIndex;

	void OnEnable(){
		// Runs first so the per-type assignments below replace the defaults it sets.
		base.OnEnable();
		switch(type){
		case terrainType.button:
			localTerrainAction = TerrainBlockActions.SetSwitch;
			localPressAction = TerrainBlockActions.SetSwitch;
			setStateAction = TerrainBlockActions.Nothing;
			pressSwitchAction = TerrainBlockActions.SwitchAppearance;
			break;
		case terrainType.spike:
			setStateAction = TerrainBlockActions.ChangeState;
			pressSwitchAction = setStateAction;
			// The += builds a multicast delegate, so invoking it runs ChangeState and then
			// ShowImpact.
			pressSwitchAction += TerrainBlockActions.ShowImpact;
			if(state == 1){
				localTerrainAction = TerrainBlockActions.KillUnit;
			}
			else{
				localTerrainAction = TerrainBlockActions.Nothing;
			}
			break;
		case terrainType.tempBlock:
			setStateAction = TerrainBlockActions.ChangeTempBlock;
			pressSwitchAction = setStateAction;
			pressSwitchAction += TerrainBlockActions.ShowImpact;
			localTerrainAction = TerrainBlockActions.Nothing;
			obstacle = (state == 1);
			break;
		case terrainType.shatter:
			localTerrainAction = TerrainBlockActions.ChangeStateShatter;
			localPressAction = TerrainBlockActions.ChangeStateShatter;
			setStateAction = TerrainBlockActions.Nothing;
			pressSwitchAction = TerrainBlockActions.Nothing;
			break;
		}
	}

	public void SetState(int state){
		switch(type){
		case terrainType.spike:
			AudioManager.Instance.PlaySound("switch_click");
			if(state == 1){
				AudioManager.Instance.PlaySound ("spike_rise");
				localTerrainAction = TerrainBlockActions.KillUnit;
			}
			else{
				localTerrainAction = TerrainBlockActions.Nothing;
			}
			break;
		case terrainType.tempBlock:
			obstacle = (state == 1);
			break;
		case terrainType.squareHole:
			// A square hole only reacts to a real change. State 1 covers it with a registered
			// player block; state 0 removes that block, makes the hole lethal again and applies
			// KillUnit at once.
			if(state != this.state){
				if(state == 1){
					iceBlockID = MatchManager.Instance.AddPlayerBlock(this);
					localTerrainAction = TerrainBlockActions.Nothing;
				}
				else{
					MatchManager.Instance.RemovePlayerBlock(iceBlockID, this);
					localTerrainAction = TerrainBlockActions.KillUnit;
					TerrainBlockActions.KillUnit(this);
				}
			}
			break;
		}
		// The parameter shadows the field, so this.state keeps the old value until here, which the
		// square-hole comparison above relies on.
		terrainBlockAppearance.SetAppearance(state);
		this.state = state;

	}

	public override void Click(){
		if(type == terrainType.squareHole){
			SetState(NextState(state));
		}
		else{
			base.Click();
		}
	}
	
	/// <summary>
	/// With numberOfStates 2 and current state 1, looping gives 2%2=0; without looping, 2 is
	/// clamped to 1, so the last state sticks.
	/// </summary>
	public int NextState(int currentState){
		int newState = currentState + 1;
		if(loopable){
			newState %= numberOfStates;
		}
		else{
			newState = Mathf.Clamp(newState,0,numberOfStates-1);
		}
		return newState;
	}

	public int NextStateLevelEditor(int currentState){
		int newState = currentState + 1;
		newState %= numberOfStates;
		return newState;
	}
	
	public int NextStateLevelDesign(int currentState){
		int newState = currentState + 1;
		newState %= numberOfStates;
		return newState;
	}

	public override void SetVariation(int nextVariation){
		base.SetVariation(nextVariation);
		if(type == terrainType.button){
			switchIndex = variation;
		}
	}

	public void Initialize(int state, int variation){
		SetState(state);
		SetVariation(variation);
		terrainBlockAppearance.Initialize();
	}
}
