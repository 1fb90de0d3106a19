// The start's prefabs for the board: a terrain block per TerrainBlock.terrainType, the units with
// their animator controllers, the coin, prop, connector, ice block and effects.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class GameScene
{
    /// <summary>
    /// Fills the board manager's prefab arrays (terrain, units, prop, coin, connector, ice block)
    /// and the effect manager's effect prefabs, each built from added components and sprites made
    /// by name.
    /// </summary>
    static void BuildBoardPrefabs(BoardManager board, EffectManager effects, InputManager input)
    {
        BuildEffects(effects);
        // Indexed by TerrainBlock.terrainType, as the levels' board cells hold it.
        board.boardPrefabs = new GameObject[9];
        // Terrain types 0 to 8 are built in enum order, the same nine indices Player's TerrainChar
        // reads as .#XGBSTHZ. BuildTerrain's branches rely on that order: types from button onward
        // are switchable, and types up to obstacle are tiled.
        for (int i = 0; i < 9; i++)
            board.boardPrefabs[i] = BuildTerrain((TerrainBlock.terrainType)i);
        // Indexed by Unit.unitType, as the levels' unit cells hold it.
        board.unitPrefabs = new GameObject[] { BuildUnit(false), BuildUnit(true) };

        // The unit prefabs just set put a Pongo at index 0 and a craw at 1, so a unit map holding
        // 0 builds a Pongo. The prop carries two bush sprite children.
        Prop prop = Go(prefabs, "Prop").AddComponent<Prop>();
        prop.sprites = new SpriteRenderer[] { SpriteChild(prop.transform, "bush0"), SpriteChild(prop.transform, "bush1") };
        board.propPrefabs = new GameObject[] { prop.gameObject };
        // Player's board dump prints $ for a cell's thing only while its object is active and this
        // sprite renderer is enabled.
        Thing coin = Go(prefabs, "Coin").AddComponent<Thing>();
        coin.sprite = SpriteChild(coin.transform, "coin");
        // There is one thing prefab, so thing index 0 is the coin, as the editor dump reads it.
        board.thingPrefabs = new GameObject[] { coin.gameObject };

        // The connector is typed as an obstacle and gets four tiles, junction0 to junction3, named
        // the same way as the terrain quadrants.
        Connector connector = Go(prefabs, "Connector").AddComponent<Connector>();
        connector.type = TerrainBlock.terrainType.obstacle;
        connector.tiles = new GameObject[4];
        for (int i = 0; i < 4; i++)
            connector.tiles[i] = SpriteChild(connector.transform, "junction" + i).gameObject;
        board.connectorPrefab = connector.gameObject;

        // The ice block: the block and its puddle, popping in with a scale tween, melting in stages.
        PlayerBlockAppearance ice = Go(prefabs, "IceBlock").AddComponent<PlayerBlockAppearance>();
        // BlockAppearance is a child, so the tween scales the ice sprite under it but not the
        // puddle, which hangs off the root.
        ice.BlockAppearance = Go(ice.transform, "BlockAppearance").transform;
        ice.tweenScale = ice.BlockAppearance.gameObject.AddComponent<TweenScale>();
        // The ice pops from half size to full size over 0.2, with z at 1 at both ends.
        ice.tweenScale.from = new Vector3(0.5f, 0.5f, 1f);
        ice.tweenScale.to = Vector3.one;
        ice.tweenScale.duration = 0.2f;
        ice.playerBlock = SpriteChild(ice.BlockAppearance, "ice");
        ice.puddle = SpriteChild(ice.transform, "puddle");
        ice.meltingAnimator = Animated(ice.gameObject);
        // There are two appearance sprites, ice0 and ice1, for the melting stages the root's
        // animator drives.
        ice.spritesAppearance = new Sprite[] { new Sprite("ice0"), new Sprite("ice1") };
        board.playerBlockPrefab = ice.gameObject;
    }

    // A terrain block: tiled quadrants for the floor and obstacles, else sprite layers whose sprite
    // is picked by state and variation (a switch's group).
    static GameObject BuildTerrain(TerrainBlock.terrainType type)
    {
        GameObject go = Go(prefabs, type.ToString());
        // Every type from button onward is switchable, which the Player legend lists as button,
        // spike, tempBlock, squareHole and shatter.
        bool switchable = type >= TerrainBlock.terrainType.button;
        TerrainBlock block = switchable ? go.AddComponent<SwitchableTerrainBlock>() : go.AddComponent<TerrainBlock>();
        block.type = type;
        block.obstacle = type == TerrainBlock.terrainType.obstacle;
        // Square holes and shatter tiles kill by falling. Every other type gets damage, including
        // empty and goal.
        block.causeOfDeath = type == TerrainBlock.terrainType.squareHole || type == TerrainBlock.terrainType.shatter
            ? Util.CauseOfDeath.falling : Util.CauseOfDeath.damage;
        // Shatter has 4 states, the other switchables have 2, and everything else has 1. For
        // example, tempBlock ends up with 2 states, loops, and uses switch index 1.
        int states = type == TerrainBlock.terrainType.shatter ? 4 : switchable ? 2 : 1;
        if (switchable)
        {
            SwitchableTerrainBlock s = (SwitchableTerrainBlock)block;
            s.numberOfStates = states;
            s.loopable = type != TerrainBlock.terrainType.shatter;
            // tempBlock alone gets switch index 1. Every other switchable type gets 0.
            s.switchIndex = type == TerrainBlock.terrainType.tempBlock ? 1 : 0;
        }
        // Empty and obstacle, the types up to obstacle, get the tiled look and return before any
        // sprite-layer appearance is added.
        if (type <= TerrainBlock.terrainType.obstacle)
        {
            TerrainBlockAppearanceTiled tiled = go.AddComponent<TerrainBlockAppearanceTiled>();
            // Each set holds four quadrant children, for example middle1_0 to middle1_3.
            tiled.middleTiles1 = Quadrants(go.transform, "middle1_");
            tiled.middleTiles2 = Quadrants(go.transform, "middle2_");
            tiled.edges1 = Quadrants(go.transform, "edge1_");
            tiled.edges2 = Quadrants(go.transform, "edge2_");
            return go;
        }
        TerrainBlockAppearance appearance = go.AddComponent<TerrainBlockAppearance>();
        appearance.spriteRenderer = SpriteChild(go.transform, "ground");
        // Spike and shatter draw a second top layer. Layer 0 is always the ground renderer.
        bool twoLayers = type == TerrainBlock.terrainType.spike || type == TerrainBlock.terrainType.shatter;
        appearance.spriteLayers = twoLayers
            ? new SpriteRenderer[] { appearance.spriteRenderer, SpriteChild(go.transform, "top") }
            : new SpriteRenderer[] { appearance.spriteRenderer };
        // rows[variation].row[state]; a button has a row per switch group.
        int variations = type == TerrainBlock.terrainType.button ? 2 : 1;
        // Button has 2 variations × 2 states, giving sprites button_0_0, button_0_1, button_1_0
        // and button_1_1. Shatter has 1 × 4, giving shatter_0_0 to shatter_0_3.
        appearance.appearanceSprites = new ArrayLayout { rows = new ArrayLayout.rowData[variations] };
        for (int v = 0; v < variations; v++)
        {
            appearance.appearanceSprites.rows[v].row = new Sprite[states];
            for (int st = 0; st < states; st++)
                appearance.appearanceSprites.rows[v].row[st] = new Sprite(type + "_" + v + "_" + st);
        }
        return go;
    }

    /// <summary>
    /// Returns four sprite children, name+0 to name+3, as GameObjects in index order.
    /// </summary>
    static GameObject[] Quadrants(Transform parent, string name)
    {
        GameObject[] tiles = new GameObject[4];
        for (int i = 0; i < 4; i++)
            tiles[i] = SpriteChild(parent, name + i).gameObject;
        return tiles;
    }

    // A child with a SpriteRenderer showing a blank sprite of that name.
    static SpriteRenderer SpriteChild(Transform parent, string name)
    {
        SpriteRenderer renderer = Add<SpriteRenderer>(parent, name);
        // The sprite carries the child's name, so one name identifies both the object and its
        // sprite.
        renderer.sprite = new Sprite(name);
        return renderer;
    }

    // A Pongo, or the craw: Unit, its AI, movement and appearance on the root; the AI's decision
    // and action trees on child Animators; a shadow, and the body sprite with the appearance
    // animator, whose clips call AnimationEvents.
    static GameObject BuildUnit(bool craw)
    {
        GameObject root = Go(prefabs, craw ? "Craw" : "Pongo");
        Unit unit = root.AddComponent<Unit>();
        unit.type = craw ? Unit.unitType.craw : Unit.unitType.pongo;
        // Only the craw is marked as an enemy.
        unit.enemy = craw;
        unit.turnOrientation = 1;
        // The craw gets the subclass AI and movement. The casts in the craw branch below depend on
        // these choices.
        UnitAI ai = craw ? root.AddComponent<AICraw>() : root.AddComponent<UnitAI>();
        UnitMovementController movement = craw ? root.AddComponent<CrawMovementController>() : root.AddComponent<UnitMovementController>();
        // Per step of the fixed loop (50 a second), where the unit animators are stepped (AnimatePhysics).
        movement.walkingSpeed = craw ? 0.024f : 0.03f;
        // The jump arc rises from 0 to 1 at mid-jump and falls back to 0. Jump speed stays flat at
        // 0.5 throughout.
        movement.jumpCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
        movement.jumpSpeedCurve = new AnimationCurve(new Keyframe(0f, 0.5f), new Keyframe(1f, 0.5f));
        UnitAppearance appearance = root.AddComponent<UnitAppearance>();

        // DecisionTree and ActionTree are separate child Animators, so each runs its own state
        // machine with its own parameters.
        ai.decisionTree = Add<Animator>(root.transform, "DecisionTree");
        ai.decisionTree.runtimeAnimatorController = DecisionTree(craw);
        ai.actionTree = Add<Animator>(root.transform, "ActionTree");
        ai.actionTree.runtimeAnimatorController = ActionTree();
        SpriteRenderer shadow = Add<SpriteRenderer>(root.transform, "Shadow");
        shadow.sprite = new Sprite("shadow");
        Transform body = Go(root.transform, "Body").transform;
        appearance.spriteRenderer = Add<SpriteRenderer>(body, "Sprite");
        appearance.spriteLayers = new SpriteRenderer[] { shadow, appearance.spriteRenderer };
        // The appearance animator sits on the Sprite object with AnimationEvents, so its clips'
        // events call methods on that component.
        appearance.animator = appearance.spriteRenderer.gameObject.AddComponent<Animator>();
        appearance.animator.runtimeAnimatorController = AppearanceClips(craw);
        // All three animators step with the physics loop, which matches the per-fixed-step walking
        // speeds set above.
        ai.decisionTree.updateMode = ai.actionTree.updateMode = appearance.animator.updateMode = AnimatorUpdateMode.AnimatePhysics;
        appearance.spriteRenderer.gameObject.AddComponent<AnimationEvents>().unit = unit;
        string name = craw ? "craw" : "pongo";
        // Sprite names look like pongo_stand_up. Only the craw's sets also get _hunt_ sprites.
        appearance.standingSprites = Directional(name + "_stand", craw);
        appearance.walkingSprites = Directional(name + "_walk", craw);
        appearance.peekingSprites = Directional(name + "_peek", craw);
        appearance.eatingSprite = new Sprite(name + "_eat");
        appearance.peekTime = 0.3f;

        // The craw runs at 0.06 a step, 2.5 times its 0.024 walk. It has sight distance 4 and eats
        // only Pongos.
        if (craw)
        {
            AICraw crawAI = (AICraw)ai;
            ((CrawMovementController)movement).runningSpeed = 0.06f;
            crawAI.sightDistance = 4;
            crawAI.diet = new List<Unit.unitType> { Unit.unitType.pongo };
            crawAI.targetPositionGraphics = Add<SpriteRenderer>(root.transform, "Target", false).gameObject;
            crawAI.sight = new GameObject[] { Add<SpriteRenderer>(root.transform, "Sight", false).gameObject };
        }
        return root;
    }

    // Four blank sprites a set, one per Util.direction in enum order (hunting ones for the craw).
    static DirectionalSprite Directional(string name, bool hunt)
    {
        // For a Pongo, hunt is an empty array rather than null.
        DirectionalSprite sprites = new DirectionalSprite { name = name, sprites = new Sprite[4], hunt = new Sprite[hunt ? 4 : 0] };
        for (int d = 0; d < 4; d++)
        {
            // Slot d holds direction (Util.direction)d, and the name uses the enum value's name,
            // for example craw_walk_left.
            sprites.sprites[d] = new Sprite(name + "_" + (Util.direction)d);
            if (hunt)
                sprites.hunt[d] = new Sprite(name + "_hunt_" + (Util.direction)d);
        }
        sprites.damageSprite = new Sprite(name + "_damage");
        sprites.frozenSprite = new Sprite(name + "_frozen");
        return sprites;
    }

    // The decision tree: stand by while a step is under way, decide the next, and when the way
    // ahead is blocked try the side the turn orientation names, then the other, then back.
    static AnimatorController DecisionTree(bool craw)
    {
        // The behaviours read and write these parameters by name. For example, each try state
        // marks triedLeft, triedRight or Decision made.
        AnimatorController c = new AnimatorController();
        Parameters(c, "Playing:Bool", "Decision made:Bool", "Checking:Bool", "Hunting:Bool", "Direction:Int", "triedLeft:Bool", "triedRight:Bool");
        AnimatorState idle = c.AddState("Idle");
        AnimatorState standby = c.AddState("Standby");
        standby.AddBehaviour<PongoDecisionTree_Standby>();
        AnimatorState deciding = c.AddState("Deciding");
        deciding.AddBehaviour<AIDeciding1>();
        AnimatorState turn = c.AddState("Turn");
        // When the way is blocked, the craw turns in a random direction and the Pongo in its
        // default one.
        if (craw)
            turn.AddBehaviour<RandomDirection>();
        else
            turn.AddBehaviour<DefaultDirection>();
        AnimatorState tryRight = Try(c, "TryRight", Util.relativeDirection.right, "triedRight");
        AnimatorState tryLeft = Try(c, "TryLeft", Util.relativeDirection.left, "triedLeft");
        // TurnBack marks Decision made instead of a tried flag, so it leads back to Standby rather
        // than to Deciding.
        AnimatorState turnBack = Try(c, "TurnBack", Util.relativeDirection.backward, "Decision made");
        AnimatorState checking = null;
        if (craw)
        {
            checking = c.AddState("Checking");
            checking.AddBehaviour<Checking>();
        }
        // An any-state link sends the tree to Idle whenever Playing is false.
        Link(c, null, idle, "Playing:IfNot");
        Link(c, idle, standby, "Playing:If");
        Link(c, standby, deciding, "Decision made:IfNot");
        Link(c, deciding, standby, "Decision made:If");
        if (craw)
            Link(c, deciding, checking, "Hunting:If");
        Link(c, deciding, turn, "Decision made:IfNot");
        // Routing from Turn: with Direction 0 and nothing tried, go right first. After triedRight,
        // try left. With both flags set, go to TurnBack. Direction 1 mirrors this, starting left.
        Link(c, turn, tryRight, "Direction:Equals:0", "triedRight:IfNot");
        Link(c, turn, tryLeft, "Direction:Equals:1", "triedLeft:IfNot");
        Link(c, turn, tryLeft, "triedRight:If", "triedLeft:IfNot");
        Link(c, turn, tryRight, "triedLeft:If", "triedRight:IfNot");
        Link(c, turn, turnBack, "triedLeft:If", "triedRight:If");
        // Each try returns to Deciding once its flag is set. If the move still isn't decided,
        // Deciding re-enters Turn with one more flag set.
        Link(c, tryRight, deciding, "triedRight:If");
        Link(c, tryLeft, deciding, "triedLeft:If");
        Link(c, turnBack, standby, "Decision made:If");
        if (craw)
        {
            // The craw leaves Checking for Deciding when Checking is set, and for Standby once
            // Hunting clears.
            Link(c, checking, deciding, "Checking:If");
            Link(c, checking, standby, "Hunting:IfNot");
        }
        return c;
    }

    static AnimatorState Try(AnimatorController c, string name, Util.relativeDirection direction, string mark)
    {
        AnimatorState state = c.AddState(name);
        PongoDecisionTree_TryDirection behaviour = state.AddBehaviour<PongoDecisionTree_TryDirection>();
        behaviour.directionToTry = direction;
        behaviour.boolToMark = mark;
        return state;
    }

    // The action tree: walking, being pushed, paused on a pressed tile, frozen.
    static AnimatorController ActionTree()
    {
        AnimatorController c = new AnimatorController();
        Parameters(c, "Walking:Bool", "Pressed:Bool", "Frozen:Bool", "Pushed:Trigger", "PausedTime:Float");
        AnimatorState idle = c.AddState("Idle");
        AnimatorState walking = c.AddState("Walking");
        walking.AddBehaviour<AIMoving1>();
        AnimatorState pushed = c.AddState("BeingPushed");
        pushed.AddBehaviour<BeingPushed>();
        pushed.AddBehaviour<PushedSprite>();
        pushed.AddBehaviour<ResetAnimation>();
        AnimatorState pressed = c.AddState("Pressed");
        pressed.AddBehaviour<ReleasePause>();
        AnimatorState frozen = c.AddState("Frozen");
        frozen.AddBehaviour<AutoRelease>();
        // Pushed and Frozen are any-state links, so they interrupt whatever action is running.
        Link(c, null, pushed, "Pushed:If");
        Link(c, null, frozen, "Frozen:If");
        // Pressed wins over Walking. From Idle, walking starts only when not pressed. Once
        // released, Pressed leads to Walking or Idle according to Walking.
        Link(c, idle, walking, "Walking:If", "Pressed:IfNot");
        Link(c, idle, pressed, "Pressed:If");
        Link(c, walking, pressed, "Pressed:If");
        Link(c, walking, idle, "Walking:IfNot");
        Link(c, pushed, pressed, "Pressed:If");
        Link(c, pressed, walking, "Pressed:IfNot", "Walking:If");
        Link(c, pressed, idle, "Pressed:IfNot", "Walking:IfNot");
        // Frozen can only lead back to Idle.
        Link(c, frozen, idle, "Frozen:IfNot");
        return c;
    }

    // The body's clips; their events call AnimationEvents (win count, death effect, fall shake).
    static AnimatorController AppearanceClips(bool craw)
    {
        AnimatorController c = new AnimatorController();
        Parameters(c, "Jumping:Bool", "Won:Bool", "Dead:Bool", "Falling:Bool");
        // Idle is the only state given the extra true argument. The Pongo's jump, win, death and
        // fall clips have lengths from 0.5 to 0.6.
        AnimatorState idle = c.AddState("Idle", 1f, true);
        // The craw has no Jumping or Win state. Every link naming them is added only for the
        // Pongo.
        AnimatorState jumping = craw ? null : c.AddState("Jumping", 0.5f);
        AnimatorState win = null;
        if (!craw)
        {
            win = c.AddState("Win", 0.5f);
            // At 0.4 in the 0.5 win clip, an event calls CheckIfWin on AnimationEvents.
            win.AddEvent(0.4f, "CheckIfWin");
        }
        AnimatorState death = c.AddState("Death", 0.6f);
        if (craw)
            death.AddEvent(0.1f, "ScreenShakeDown");
        // Death calls the craw's shake at 0.1, then ShowPongoDeath at 0.3. A fall calls Fall at
        // 0.2, then ShowPongoDeath at 0.4.
        death.AddEvent(0.3f, "ShowPongoDeath");
        AnimatorState fall = c.AddState("Fall", 0.6f);
        fall.AddEvent(0.2f, "Fall");
        fall.AddEvent(0.4f, "ShowPongoDeath");
        if (!craw)
            Link(c, null, win, "Won:If");
        Link(c, null, fall, "Falling:If");
        Link(c, null, death, "Dead:If");
        if (!craw)
        {
            Link(c, idle, jumping, "Jumping:If");
            Link(c, jumping, idle, "Jumping:IfNot");
            Link(c, win, idle, "Won:IfNot");
        }
        Link(c, death, idle, "Dead:IfNot");
        Link(c, fall, idle, "Falling:IfNot");
        return c;
    }

    // "name:Type" each.
    static void Parameters(AnimatorController c, params string[] parameters)
    {
        // Each entry takes the form name:Type, for example Direction:Int. A type name not in
        // AnimatorControllerParameterType makes Enum.Parse throw ArgumentException, and an entry
        // with no colon throws IndexOutOfRangeException.
        foreach (string p in parameters)
        {
            string[] parts = p.Split(':');
            c.AddParameter(parts[0], (AnimatorControllerParameterType)Enum.Parse(typeof(AnimatorControllerParameterType), parts[1]));
        }
    }

    // A transition without exit time (from null: any state), its conditions "parameter:Mode[:threshold]".
    static void Link(AnimatorController c, AnimatorState from, AnimatorState to, params string[] conditions)
    {
        AnimatorStateTransition transition = c.AddTransition(from, to);
        foreach (string condition in conditions)
        {
            string[] parts = condition.Split(':');
            // The condition Direction:Equals:0 becomes mode Equals, threshold 0 parsed with the
            // invariant culture, on parameter Direction. If and IfNot conditions get threshold 0.
            transition.AddCondition((AnimatorConditionMode)Enum.Parse(typeof(AnimatorConditionMode), parts[1]),
                parts.Length > 2 ? float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture) : 0f, parts[0]);
        }
    }

    // One effect per EffectManager.effectName, in enum order: a sprite, and an animation that hides
    // the effect when it ends (pongoDeath also loses the match).
    static void BuildEffects(EffectManager effects)
    {
        // Enum.GetNames lists names by their underlying value, so slot i holds the i-th effect
        // name in value order.
        string[] names = Enum.GetNames(typeof(EffectManager.effectName));
        effects.effectPrefabs = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            string name = names[i];
            // dust and littleDust get a directional appearance, an Int Direction parameter, and
            // their animator wired in.
            bool directional = name == "dust" || name == "littleDust";
            GameObject prefab = Go(prefabs, name);
            EffectAppearance appearance = directional ? prefab.AddComponent<DirectionalEffectAppearance>() : prefab.AddComponent<EffectAppearance>();
            appearance.sprites = new SpriteRenderer[] { Add<SpriteRenderer>(prefab.transform, "sprite") };
            appearance.sprites[0].sprite = new Sprite(name);
            prefab.AddComponent<EffectAnimationEvent>().thisObject = prefab;

            AnimatorController controller = new AnimatorController();
            // Clip lengths by name: pongoDeath 1, exclamation 0.8, explosion, coinPlim and every
            // switchLight name 0.5, dust 0.4, and all others, littleDust included, 0.3.
            float length = name == "pongoDeath" ? 1f : name == "exclamation" ? 0.8f : name == "explosion" || name == "coinPlim" || name.StartsWith("switchLight") ? 0.5f : name == "dust" ? 0.4f : 0.3f;
            // The single Play state fires its event at its own end: HideAndLose for pongoDeath,
            // Hide for every other effect. The event targets the prefab root, where the Animator
            // and EffectAnimationEvent sit.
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
