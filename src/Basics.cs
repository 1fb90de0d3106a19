using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour
{
    #region Public Variables

    public Transform cubeA;
    public Transform cubeB;

    #endregion

    #region Unity Methods

    // Use this for initialization
    void Start()
    {
        // Init: alternate initialization mode.
        // You can call it to setup default settings that will be applied to all tweens, unless specified otherwise.
        DOTween.Init(
            recycleAllByDefault: false,
            useSafeMode: true,
            logBehaviour: LogBehaviour.ErrorsOnly
       );

        // Use transform properties
        cubeA.DOMove(new Vector3(-2f, 2f, 0f), 1f)
            .SetRelative()
            .SetLoops(-1, LoopType.Yoyo);

        // Same motion as cubeA, but built from a generic getter and setter. SetRelative makes the
        // target an offset, and -1 loops forever.
        DOTween.To(() => cubeB.position,
                x => cubeB.position = x, new Vector3(-2f, 2f, 0f), 1f)
                .SetRelative()
                .SetLoops(-1, LoopType.Yoyo);
    }

    #endregion
}
