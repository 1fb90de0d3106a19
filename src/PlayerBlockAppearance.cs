/*
 * Controls the look of a placed player block: its sprite, its draw order against the board, a
 * pop-in scale tween each time it is enabled, and a melting animation driven by a Stage integer on
 * an Animator. Melt advances the stage on a timer and tells the owning TerrainBlock to remove the
 * block.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PlayerBlockAppearance : MonoBehaviour
{
    public SpriteRenderer playerBlock;

    public SpriteRenderer puddle;

    public TweenScale tweenScale;

    public Transform BlockAppearance;

    public Animator meltingAnimator;

    public float interval;

    public int currentStage;

    public TerrainBlock t;

    public Sprite[] spritesAppearance;

    void Awake()
    {
        // Overrides any inspector value for interval.
        interval = 1;
    }

    public void AdjustDepth(int line)
    {
        // The puddle sits one order below the block so the block draws over it, and both rise with
        // the board line.
        playerBlock.sortingOrder = 3 + line * Util.LineLength() + UnitAppearance.numberOfLayers;
        puddle.sortingOrder = 2 + line * Util.LineLength() + UnitAppearance.numberOfLayers;
    }

    void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(Animate());
        UpdateStage(0);
    }

    IEnumerator Animate()
    {
            tweenScale.enabled = true;
            tweenScale.ResetToBeginning();
            // Waits twice the tween's duration, then stops the tween and restores full scale.
            yield return new WaitForSeconds(tweenScale.duration * 2);
            tweenScale.enabled = false;
            BlockAppearance.localScale = new Vector3(1, 1, 1);
            yield return new WaitForSeconds(interval);
    }

    public void UpdateStage(int stage)
    {
        currentStage = stage;
        meltingAnimator.SetInteger("Stage", currentStage);
    }

    IEnumerator Melt()
    {
        // Stage 1 comes after three seconds; after three more the block is removed and stage 2 is
        // set.
        yield return new WaitForSeconds(3.0f);
        UpdateStage(1);

        yield return new WaitForSeconds(3.0f);
        t.RemovePlayerBlock(false);
        UpdateStage(2);
    }

    public void SetAppearance(int index)
    {
        playerBlock.sprite = spritesAppearance[index];
    }
}
