using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sprites and animator of a unit. spriteLayers[0] is the shadow, spriteRenderer the body, which sits under
/// a holder transform that rises during jumps. Sprites are picked by direction from DirectionalSprites.
/// </summary>
public class UnitAppearance : MonoBehaviour
{
    public static int numberOfLayers = 2;

    public Unit unit;
    public SpriteRenderer spriteRenderer;
    public SpriteRenderer[] spriteLayers;
    public Animator animator;
    public bool striking;

    public DirectionalSprite standingSprites;
    public DirectionalSprite walkingSprites;
    public DirectionalSprite peekingSprites;
    public Sprite eatingSprite;
    public float peekTime = 0.3f;

    void Awake()
    {
        unit = GetComponent<Unit>();
    }

    public void Reset()
    {
        StopAllCoroutines();
        striking = false;
        animator.Rebind();
        SetHunting(false);
        spriteRenderer.transform.parent.localPosition = Vector3.zero;
        spriteLayers[0].transform.localScale = Vector3.one;
        spriteLayers[0].color = new Color(spriteLayers[0].color.r, spriteLayers[0].color.g, spriteLayers[0].color.b, 1.0f);
    }

    /// <summary>
    /// The unit's layers sit above both terrain layers of its row.
    /// </summary>
    public void AdjustDepth(int line)
    {
        for (int i = 0; i < spriteLayers.Length; i++)
        {
            spriteLayers[i].sortingOrder = (MatchManager.Instance.currentLevel.height - line) * Util.LineLength() + TerrainBlockAppearance.numberOfLayers + numberOfLayers + i;
        }
    }

    public void UpdateSprite()
    {
        spriteRenderer.sprite = standingSprites.GetSprite(unit.currentDirection);
    }

    public void LookAtDirection(Util.direction direction)
    {
        spriteRenderer.sprite = standingSprites.GetSprite(direction);
    }

    public void Walk()
    {
        spriteRenderer.sprite = walkingSprites.GetSprite(unit.currentDirection);
    }

    public void Stop()
    {
        UpdateSprite();
    }

    public void SetHunting(bool hunting)
    {
        standingSprites.SetHunting(hunting);
        walkingSprites.SetHunting(hunting);
    }

    public void SetPushedSprite()
    {
        spriteRenderer.sprite = standingSprites.damageSprite;
    }

    public void SetEatingSprite()
    {
        spriteRenderer.sprite = eatingSprite;
    }

    /// <summary>
    /// The attack: jaws open and shut until the movement controller clears striking on landing.
    /// </summary>
    public IEnumerator Strike()
    {
        striking = true;
        bool open = true;
        while (striking)
        {
            spriteRenderer.sprite = open ? eatingSprite : standingSprites.GetSprite(unit.currentDirection);
            open = !open;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Looks toward the side for peekTime, turns the unit there when that cell is passable, then marks the
    /// side as tried on the decision tree.
    /// </summary>
    public IEnumerator PeekAtDirection(Util.relativeDirection direction, PongoDecisionTree_TryDirection caller, Animator decisionTree)
    {
        Util.direction side = Util.RelativeToAbsolute(unit.currentDirection, direction);
        spriteRenderer.sprite = peekingSprites.GetSprite(side);
        yield return new WaitForSeconds(peekTime);

        TerrainBlock block = unit.getBlock(1, side);
        if (!unit.outOfGame && block != null && block.Passable(new List<Unit.unitType>(), unit))
        {
            unit.ChangeDirection(side);
        }
        UpdateSprite();
        decisionTree.SetBool(caller.boolToMark, true);
    }

    /// <summary>
    /// Each sheet holds one block of sprites per direction, in Util.direction order.
    /// </summary>
    public void setSkin(Sprite[] regular, Sprite[] extra, Sprite[] lookAround, Sprite[] newWalk)
    {
        for (int d = 0; d < 4; d++)
        {
            standingSprites.sprites[d] = regular[d * regular.Length / 4];
            walkingSprites.sprites[d] = newWalk[d * newWalk.Length / 4];
            peekingSprites.sprites[d] = lookAround[d * lookAround.Length / 4];
        }
        standingSprites.damageSprite = extra[0];
        standingSprites.frozenSprite = extra[1];
        UpdateSprite();
    }

    public void setSkin(List<Sprite[]> skinFiles)
    {
        setSkin(skinFiles[0], skinFiles[1], skinFiles[2], skinFiles[3]);
    }
}
