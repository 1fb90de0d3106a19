/*
 * Animation-event hooks that hide a target object, and can also end the match as lost.
 */
using UnityEngine;

public class EffectAnimationEvent : MonoBehaviour
{
	public GameObject thisObject;
	
	public void Hide(){
		thisObject.SetActive( false );
	}
	public void HideAndLose(){
		thisObject.SetActive( false );
		
		if( !MatchManager.Instance.lost && MatchManager.unitsLost > 0 )
			MatchManager.Instance.Lose();
	}
}
