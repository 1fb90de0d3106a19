using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
    #region Public Variables

    public Transform target;

    #endregion

    #region Unity Methods

    private void Start()
    {
        // Create a new sequence.
        Sequence test = DOTween.Sequence();
        
        // Tweens can be added either with Append which appends them in a serial way,
        // with Join which runs them together with the previously added tween,
        // or with Insert which inserts them at the given time
        test.Append(target.DOMoveY(2f, 1f));
        // 90 + 45 turns the target to 135 degrees on Y, alongside the upward move.
        test.Join(target.DORotate(new Vector3(0f, 90f + 45f, 0f), 1f));
        test.Append(target.DOScaleY(0.2f, 1f ));
        // At this point Duration() is 2 seconds, because Join adds no time. The X move therefore
        // spans the whole sequence.
        test.Insert(0, target.DOMoveX(4f, test.Duration()) .SetRelative());

        // Loop the Sequence 4 times back and forth
        test.SetLoops(4, LoopType.Yoyo);
    }

    #endregion
}
