// The start's prefabs for the board: a terrain block per TerrainBlock.terrainType, the units with
// their animator controllers, the coin, prop, connector, ice block and effects.
using System;
using UnityEngine;

public static partial class GameScene
{
    static void BuildBoardPrefabs(BoardManager board, EffectManager effects, InputManager input)
    {
        BuildEffects(effects);
    }

    // One effect per EffectManager.effectName, in enum order: a sprite, and an animation that hides
    // the effect when it ends (pongoDeath also loses the match).
    static void BuildEffects(EffectManager effects)
    {
        string[] names = Enum.GetNames(typeof(EffectManager.effectName));
        effects.effectPrefabs = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            string name = names[i];
            bool directional = name == "dust" || name == "littleDust";
            GameObject prefab = Go(prefabs, name);
            EffectAppearance appearance = directional ? prefab.AddComponent<DirectionalEffectAppearance>() : prefab.AddComponent<EffectAppearance>();
            appearance.sprites = new SpriteRenderer[] { Add<SpriteRenderer>(prefab.transform, "sprite") };
            appearance.sprites[0].sprite = new Sprite(name);
            prefab.AddComponent<EffectAnimationEvent>().thisObject = prefab;

            AnimatorController controller = new AnimatorController();
            float length = name == "pongoDeath" ? 1f : name == "exclamation" ? 0.8f : name == "explosion" || name == "coinPlim" || name.StartsWith("switchLight") ? 0.5f : name == "dust" ? 0.4f : 0.3f;
            controller.AddState("Play", length).AddEvent(length, name == "pongoDeath" ? "HideAndLose" : "Hide");
            if (directional)
                controller.AddParameter("Direction", AnimatorControllerParameterType.Int);
            Animator animator = prefab.AddComponent<Animator>();
            animator.runtimeAnimatorController = controller;
            if (directional)
                ((DirectionalEffectAppearance)appearance).animator = animator;
            effects.effectPrefabs[i] = prefab;
        }
    }
}
