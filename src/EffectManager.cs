using UnityEngine;

/// <summary>
/// Shows short effects (dust, impacts, explosions...) from one pool per effect. Each effect hides
/// itself when its animation ends, through EffectAnimationEvent.
/// </summary>
public class EffectManager : MonoBehaviour
{
    /// <summary>
    /// Each value is an index into effectPrefabs, so the prefabs must follow this order.
    /// </summary>
    public enum effectName
    {
        impact,
        dust,
        littleDust,
        explosion,
        exclamation,
        pongoDeath,
        coinPlim,
        switchLightYellow,
        switchLightRed
    }

    public static EffectManager Instance;

    public GameObject[] effectPrefabs;
    public int pooledAmount = 3;

    private ObjectPool[] effectPools;

    void Awake()
    {
        Instance = this;
        effectPools = new ObjectPool[effectPrefabs.Length];
        for (int i = 0; i < effectPrefabs.Length; i++)
            effectPools[i] = new ObjectPool(effectPrefabs[i], pooledAmount, true, transform);
    }

    public void SetEffect(effectName effect, Vector3 position, int sortingOrder)
    {
        ShowEffect(effect, position, sortingOrder);
    }

    /// <summary>
    /// For effects that face a way, such as the dust a unit raises behind it.
    /// </summary>
    public void SetEffect(effectName effect, Vector3 position, int sortingOrder, Util.direction direction)
    {
        ((DirectionalEffectAppearance)ShowEffect(effect, position, sortingOrder)).SetDirection(direction);
    }

    private EffectAppearance ShowEffect(effectName effect, Vector3 position, int sortingOrder)
    {
        GameObject effectObject = effectPools[(int)effect].GetPooledObject();
        effectObject.transform.position = position;
        EffectAppearance appearance = effectObject.GetComponent<EffectAppearance>();
        // Sprites that were turned off when the effect last hid come back with it.
        if (appearance.disableSprites)
        {
            for (int i = 0; i < appearance.sprites.Length; i++)
                appearance.sprites[i].gameObject.SetActive(true);
        }
        appearance.AdjustDepth(sortingOrder);
        return appearance;
    }

    public void Clear()
    {
        for (int i = 0; i < effectPools.Length; i++)
            effectPools[i].Clear();
    }
}
