/*
 * Replays every alpha, scale and position tween on this object from the start each time the object
 * is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
public class ResetTweens : MonoBehaviour {

    public List<TweenAlpha> tweenAlphas = null;
    public List<TweenScale> tweenScales = null;
    public List<TweenPosition> tweenPositions = null;


    /// <summary>
    /// GetComponents fills the given lists in place, and only once, so tweens added later are not
    /// replayed.
    /// </summary>
    void Start () {
        this.GetComponents<TweenAlpha>(tweenAlphas);
        this.GetComponents<TweenScale>(tweenScales);
        this.GetComponents<TweenPosition>(tweenPositions);	
	}
	
    /// <summary>
    /// On first activation OnEnable runs before Start, so the lists may still be empty and nothing
    /// replays then.
    /// </summary>
    void OnEnable()
    {
        for (int i = 0; i < tweenAlphas.Count; i++)
        {
            tweenAlphas[i].ResetToBeginning();
            tweenAlphas[i].PlayForward();
        }

        for (int i = 0; i < tweenScales.Count; i++)
        {
            tweenScales[i].ResetToBeginning();
            tweenScales[i].PlayForward();
        }

        for (int i = 0; i < tweenPositions.Count; i++)
        {
            tweenPositions[i].ResetToBeginning();
            tweenPositions[i].PlayForward();
        }
    }

}
