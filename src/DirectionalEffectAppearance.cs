/*
 * Drives an effect's animation by passing a direction's numeric value to the Animator's Direction
 * integer.
 */
using UnityEngine;

public class DirectionalEffectAppearance : EffectAppearance
{
    public Animator animator;
    public void SetDirection(Util.direction direction)
    {
        animator.SetInteger("Direction", (int) direction);
    }
}
