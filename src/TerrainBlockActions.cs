/*
 * Static actions for terrain blocks, in the shape of TerrainBlock.TerrainAction, so a block can
 * store one as localTerrainAction and swap it as its state changes. They kill the units inside a
 * block, let a non-enemy unit win, push back or freeze units when a block is pressed, and step
 * switchable blocks through states with sounds, effects and appearance changes. The switchable
 * actions cast the block to SwitchableTerrainBlock and call NextState, so they suit only blocks of
 * that type.
 */
using UnityEngine;
using System.Collections.Generic;

public class TerrainBlockActions : MonoBehaviour {

    public static void Nothing(TerrainBlock t)
    {
    }

    /// <summary>
    /// Uses the block's own causeOfDeath; this one-argument overload is the one picked when
    /// KillUnit is cast to TerrainAction below.
    /// </summary>
    public static void KillUnit(TerrainBlock t)
    {
        KillUnit(t, t.causeOfDeath);
        
      
    }
    
    public static void KillUnit(TerrainBlock t, Util.CauseOfDeath causeOfDeath)
    {
          List<Unit> units = t.UnitsInside();
          // Every unit that UnitsInside returns dies, with no filter on type or side.
          for (int i = 0; i < units.Count; i++)
          {   
              units[i].Die(causeOfDeath);
          }
    }

    public static void KillUnit(TerrainBlock t, Util.CauseOfDeath causeOfDeath, List<Unit.unitType> victimTypes)
    {
        List<Unit> units = t.UnitsInside();
        for (int i = 0; i < units.Count; i++)
        {
            // Only units whose type is in victimTypes die; an empty list kills none.
            if (victimTypes.Contains( units[i].type))
            {
                units[i].Die(causeOfDeath);
            }
        }
    }


    public static void Win(TerrainBlock t)
    {
        // Reads t.unit directly, so the block must hold a unit; an enemy on it does nothing.
        if (!t.unit.enemy) {
            t.unit.Win();
        }
    }
    public static bool TryToFreeze(Unit u, TerrainBlock t) {
        // Freezing needs the player's item at index 1; otherwise the unit is left untouched and
        // false is returned.
        if (PlayerData.Instance.items[1])
        {
            return u.Freeze(t);
        }
        return false;

    }
    public static void Block(TerrainBlock t)
    {
        // freezing counts successful freezes, so at most one unit is frozen per call, tried in the
        // order unit on the block, entering unit, leaving unit.
        int freezing = 0;
        // pressed stops the action from running twice, but it is cleared again whenever a freeze
        // succeeds, so the block can act again.
        if (!t.pressed)
        {
            t.pressed = true;
            if (Util.isValidUnit(t.unit) && TryToFreeze(t.unit,t))
            {
				freezing++; 
                t.pressed = false;
            }
            if (Util.isValidUnit(t.unitEntering))
            {
                // A pushable entering unit is sent back and cleared from the block instead of
                // being frozen.
                if (t.unitEntering.movementController.Pushable(false))
                {
                    t.unitEntering.movementController.PushBack();
                    t.unitEntering = null;
                }
                else if (freezing==0 && TryToFreeze(t.unitEntering,t))
                {
					freezing++; 
                    t.pressed = false;
                }
            }

            if (Util.isValidUnit(t.unitLeaving))
            {
                // A pushable leaving unit is pushed on forward and cleared instead, with Pushable
                // asked with true for this case.
                if (t.unitLeaving.movementController.Pushable(true))
                {
                    t.unitLeaving.movementController.PushFoward();
                    t.unitLeaving = null;
                }
                else if (freezing==0 && TryToFreeze(t.unitLeaving,t))
                {
					freezing++; 
                    t.pressed = false;
                }
            }
        }
    }

    public static void SetSwitch(TerrainBlock t)
    {
        AudioManager.Instance.PlaySound("switch_click");

        SwitchableTerrainBlock s = (SwitchableTerrainBlock)t;
        // MatchManager receives the switch before the effect below is chosen from its state.
        MatchManager.Instance.ChangeSwitch(s);
        // Index 0 shows a yellow light and a spike sound at state 1 and a red light otherwise; any
        // other index shakes the camera instead.
        if (s.switchIndex == 0)
        {
            if (s.state == 1)
            {
                // Sorted at the block's topDepth plus all unit layers plus 10.
                EffectManager.Instance.SetEffect(EffectManager.effectName.switchLightYellow, t.transform.localPosition, t.terrainBlockAppearance.topDepth + UnitAppearance.numberOfLayers + 10);
                AudioManager.Instance.PlaySound("spike_rise");
            }
            else
            {
                EffectManager.Instance.SetEffect(EffectManager.effectName.switchLightRed, t.transform.localPosition, t.terrainBlockAppearance.topDepth + UnitAppearance.numberOfLayers + 10);
            }
        }
        else {
           MatchManager.Instance.cameraController.ScreenshakeDown();
        }
    }
    public static void SwitchAppearance(TerrainBlock t)
    {
        SwitchableTerrainBlock s = (SwitchableTerrainBlock)t;
        // Advances the state and redraws, with no effect on units.
        t.state = s.NextState(t.state);
        t.terrainBlockAppearance.SwitchAppearance();
    }
    public static void ChangeState(TerrainBlock t)
    {
        SwitchableTerrainBlock s = (SwitchableTerrainBlock)t;
        t.state = s.NextState(t.state);
        t.terrainBlockAppearance.SwitchAppearance();
		// State 1 makes the block deadly: units inside die now, and KillUnit is stored for later
		// triggers. Any other state stores Nothing.
		if (t.state==1){
            t.localTerrainAction = (TerrainBlock.TerrainAction)KillUnit;
			KillUnit(t);
		}else{
            t.localTerrainAction = (TerrainBlock.TerrainAction)Nothing;
		}
    }

    
    public static void ChangeStateShatter(TerrainBlock t)
    {
        SwitchableTerrainBlock s = (SwitchableTerrainBlock)t;
        // Leaving state 2 plays the snapping sound; every other state plays the cracking sound.
        if (t.state == 2)
        {
            AudioManager.Instance.PlaySound("352197__fieldrecorder__snapping-wooden-fence-k2");
        }
        else {
            AudioManager.Instance.PlaySound("333818__fieldrecorder__cracking-crunching-a2");
        }
        t.state = s.NextState(t.state);
        t.terrainBlockAppearance.SwitchAppearance();
        // Sprite layer 1 is hidden on each step and shown again only when the block reaches state
        // 3.
        t.terrainBlockAppearance.spriteLayers[1].gameObject.SetActive(false);
        // State 3 kills units now and stores KillUnit; before that the stored action stays
        // ChangeStateShatter, so each trigger advances the state again.
        if (t.state == 3)
        {
            t.localTerrainAction = (TerrainBlock.TerrainAction)KillUnit;
            KillUnit(t);
            t.terrainBlockAppearance.spriteLayers[1].gameObject.SetActive(true);
            EffectManager.Instance.SetEffect(EffectManager.effectName.impact, t.transform.position, t.terrainBlockAppearance.topDepth + UnitAppearance.numberOfLayers + 1);
        }
        else
        {
            t.localTerrainAction = (TerrainBlock.TerrainAction)ChangeStateShatter;
        }
    }

    public static void ChangeTempBlock(TerrainBlock t)
    {
        SwitchableTerrainBlock s = (SwitchableTerrainBlock)t;
        t.state = s.NextState(t.state);
        t.terrainBlockAppearance.SwitchAppearance();
        // State 1 makes the block an obstacle; any other state clears that flag and does nothing
        // else.
        if (t.state == 1)
        {
            t.obstacle = true;

            // A player block is removed before units are handled; the later check removes one
            // again, with an explosion, if t.playerBlock is still set then.
            if (t.playerBlock != null)
            {
                t.RemovePlayerBlock(true);   
            }

            if (Util.isValidUnit(t.unitEntering))
            {
                // Only units for which UnitInside returns false and that are pushable are pushed
                // out; KillUnit then kills every unit inside.
                bool isUnitOutside = !t.UnitInside(t.unitEntering, true);
                if (isUnitOutside && t.unitEntering.movementController.Pushable(false))
                {
                    t.unitEntering.movementController.PushBack();
                    t.unitEntering = null;
                }
            }

            if (Util.isValidUnit(t.unitLeaving))
            {
                bool isUnitOutside = !t.UnitInside(t.unitLeaving, false);
                if (isUnitOutside && t.unitLeaving.movementController.Pushable(true)) 
                {
                    t.unitLeaving.movementController.PushFoward();
                    t.unitLeaving = null;
                }
            }

            KillUnit(t);

            if (t.playerBlock != null) {
            
                // The explosion takes its sorting order from the player block's sprite, so it must
                // be set before the block is removed.
                EffectManager.Instance.SetEffect(EffectManager.effectName.explosion, t.transform.localPosition, t.playerBlock.GetComponent<PlayerBlockAppearance>().playerBlock.sortingOrder);

                t.RemovePlayerBlock(true);
            }
        }
        else {
            t.obstacle = false;
        }
    }
    public static void ShowImpact(TerrainBlock t) {
        
            // Sorted one above the block's topDepth plus all unit layers.
            EffectManager.Instance.SetEffect(EffectManager.effectName.impact, t.transform.localPosition, t.terrainBlockAppearance.topDepth + UnitAppearance.numberOfLayers + 1);
    }
	
}
