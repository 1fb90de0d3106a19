// The start's player: one action a line, as a player would do it on the scene GameScene builds.
//   tap X Y [left|right|middle]  a touch (mouse button) on board cell X,Y, through the camera
//                                (the editor's camera while the editor shows, else the match's)
//   key NAME                     a key pressed for one frame: a KeyCode name (Escape is Android's
//                                back) or an input name ("up"); wheelup / wheeldown turn the wheel
//   press Type.Method [args] [@name|@N]  the button wired to that handler: the method called on
//                                that component on an active object of the scene (@name picks one
//                                by object name, @N the N-th in hierarchy order). With a field or property and one
//                                value it sets it, e.g. `press UISlider.value 0.3 @musicVolumeBar`
//                                moves a slider, `press UILabel.text 2 @levelLabel` types in a field.
//   wait S                       S seconds of frames
//   show                         the current screen, the music playing, open windows, active labels
//                                and, in a match or the editor, the board
// After tap, key and press, Settle seconds of frames (0.5 s) run so the action takes effect.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public class Player
{
    public static float Settle = 0.5f;

    /// <summary>
    /// Runs one action and returns what it printed (the text of `show`, or an error).
    /// </summary>
    public string Do(string line)
    {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return "";
        try
        {
            return Run(words);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return "bad action: " + line + "\n";
        }
    }

    string Run(string[] words)
    {
        switch (words[0])
        {
            case "tap":
                Tap(int.Parse(words[1]), int.Parse(words[2]), words.Length > 3 ? words[3] : "left");
                break;
            case "key":
                Key(words[1]);
                break;
            case "press":
                string error = Press(words.Skip(1).ToArray());
                if (error != null)
                    return error + "\n";
                break;
            case "wait":
                EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return "";
            case "show":
                return Show();
            default:
                return "unknown action: " + words[0] + "\n";
        }
        EngineLoop.Run(Settle);
        return "";
    }

    // ---- tap ----

    void Tap(int x, int y, string button)
    {
        int b = button == "right" ? 1 : button == "middle" ? 2 : 0;
        Vector3 screen;
        if (ScreenManager.Instance.currentScreen == ScreenManager.ScreenIndex.levelDesign)
        {
            // The editor maps world to cell as (int)(wx - 0.5) + 5 and (int)(wy -/+ 0.5) + 2
            // (LevelDesignScreen.Update); this point lands in cell (x, y).
            LevelDesignScreen editor = (LevelDesignScreen)ScreenManager.Instance._screens[0];
            Vector3 world = new Vector3(x - 4.5f + (x >= 5 ? 0.5f : -0.5f), y - 2f, 0f);
            screen = editor.thisCamera.WorldToScreenPoint(world);
        }
        else
        {
            // Cell (x, y) is centred on world (x + 0.5, y + 0.5).
            screen = Camera.main.WorldToScreenPoint(new Vector3(x + 0.5f, y + 0.5f, 0f));
        }
        Input.ClickMouse(b, screen);
    }

    // ---- key ----

    void Key(string name)
    {
        string lower = name.ToLowerInvariant();
        if (lower == "wheelup" || lower == "wheeldown")
        {
            Input.SetAxis("Mouse ScrollWheel", lower == "wheelup" ? 0.1f : -0.1f);
            return;
        }
        KeyCode code;
        if (Enum.TryParse(name, true, out code))
            Input.PressKey(code);
        Input.PressKey(lower);
    }

    // ---- press ----

    string Press(string[] words)
    {
        if (words.Length == 0)
            return "press: Type.Method expected";
        string target = words[0];
        int dot = target.LastIndexOf('.');
        if (dot < 0)
            return "press: Type.Method expected";
        string typeName = target.Substring(0, dot);
        string memberName = target.Substring(dot + 1);
        string pick = null;
        List<string> args = new List<string>(words.Skip(1));
        if (args.Count > 0 && args[args.Count - 1].StartsWith("@"))
        {
            pick = args[args.Count - 1].Substring(1);
            args.RemoveAt(args.Count - 1);
        }

        Type type = FindType(typeName);
        if (type == null)
            return "press: no type " + typeName;
        Component component = Pick(type, pick);
        if (component == null)
            return "press: no active " + typeName + (pick != null ? " @" + pick : "");

        foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
        {
            ParameterInfo[] parameters = method.GetParameters();
            if (method.Name != memberName || parameters.Length != args.Count)
                continue;
            object[] values = new object[args.Count];
            bool ok = true;
            for (int i = 0; i < args.Count && ok; i++)
                ok = TryParse(args[i], parameters[i].ParameterType, out values[i]);
            if (!ok)
                continue;
            try
            {
                method.Invoke(method.IsStatic ? null : component, values);
            }
            catch (TargetInvocationException e)
            {
                // As Unity does with a button handler that throws: logged, and the game goes on.
                Debug.LogException(e.InnerException);
            }
            return null;
        }
        if (args.Count == 1)
        {
            object value;
            FieldInfo field = type.GetField(memberName, BindingFlags.Public | BindingFlags.Instance);
            if (field != null && TryParse(args[0], field.FieldType, out value))
            {
                field.SetValue(component, value);
                return null;
            }
            PropertyInfo property = type.GetProperty(memberName, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.CanWrite && TryParse(args[0], property.PropertyType, out value))
            {
                property.SetValue(component, value);
                return null;
            }
        }
        return "press: no " + typeName + "." + memberName + " taking " + args.Count + " value(s) like those";
    }

    static Type FindType(string name)
    {
        foreach (Assembly assembly in new[] { typeof(ScreenManager).Assembly, typeof(GameObject).Assembly })
            foreach (Type type in assembly.GetTypes())
                if ((type.Name == name || type.FullName == name) && typeof(Component).IsAssignableFrom(type))
                    return type;
        return null;
    }

    // A component of that type on an active object, or one a showing button is wired to (a player
    // presses only what shows); @N picks the N-th, @name the one on that object.
    static Component Pick(Type type, string pick)
    {
        List<Component> pool = Components(type).Where(c => c.gameObject.activeInHierarchy).ToList();
        foreach (KeyValuePair<GameObject, Component> button in GameScene.wired)
            if (button.Key.activeInHierarchy && type.IsInstanceOfType(button.Value) && !pool.Contains(button.Value))
                pool.Add(button.Value);
        if (pick == null)
            return pool.FirstOrDefault();
        int n;
        if (int.TryParse(pick, out n))
            return n >= 1 && n <= pool.Count ? pool[n - 1] : null;
        return pool.FirstOrDefault(c => c.gameObject.name == pick)
            ?? pool.FirstOrDefault(c => c.gameObject.name.Contains(pick));
    }

    static bool TryParse(string text, Type type, out object value)
    {
        value = null;
        CultureInfo inv = CultureInfo.InvariantCulture;
        if (type == typeof(string)) { value = text; return true; }
        if (type == typeof(int)) { int v; bool ok = int.TryParse(text, NumberStyles.Integer, inv, out v); value = v; return ok; }
        if (type == typeof(float)) { float v; bool ok = float.TryParse(text, NumberStyles.Float, inv, out v); value = v; return ok; }
        if (type == typeof(bool)) { bool v; bool ok = bool.TryParse(text, out v); value = v; return ok; }
        if (type.IsEnum)
        {
            try { value = Enum.Parse(type, text, true); return true; }
            catch (ArgumentException) { return false; }
        }
        return false;
    }

    // ---- the scene, walked in hierarchy order ----

    static IEnumerable<GameObject> Objects()
    {
        foreach (GameObject root in GameScene.Roots())
            foreach (GameObject go in Walk(root.transform))
                yield return go;
    }

    static IEnumerable<GameObject> Walk(Transform t)
    {
        yield return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
            foreach (GameObject go in Walk(t.GetChild(i)))
                yield return go;
    }

    static IEnumerable<Component> Components(Type type)
    {
        foreach (GameObject go in Objects())
            foreach (Component c in go.GetComponents<Component>())
                if (type.IsInstanceOfType(c))
                    yield return c;
    }

    // ---- show ----

    string Show()
    {
        StringBuilder text = new StringBuilder();
        text.Append("screen: ").Append(ScreenManager.Instance.currentScreen).Append('\n');
        AudioSource music = AudioManager.Instance.musicSource;
        if (music.isPlaying && music.clip != null)
            text.Append("music: ").Append(music.clip.name).Append('\n');
        List<string> open = GameScene.overlays.Where(o => o != null && o.activeInHierarchy).Select(o => o.name).ToList();
        if (open.Count > 0)
            text.Append("open: ").Append(string.Join(", ", open)).Append('\n');
        // Of the shops' pages only the one centred in view shows.
        ShopsScreen shops = ScreenManager.Instance.shopsScreen;
        List<Transform> hidden = shops.shops.Where((page, i) => i != (int)shops.currentShop).ToList();
        foreach (UILabel label in Components(typeof(UILabel)).Cast<UILabel>())
        {
            if (!label.gameObject.activeInHierarchy || string.IsNullOrEmpty(label.text) || hidden.Any(page => label.transform.IsChildOf(page)))
                continue;
            Transform parent = label.transform.parent;
            text.Append("  ").Append(parent != null ? parent.name + "/" : "").Append(label.name)
                .Append(": ").Append(label.text.Replace("\n", " | ")).Append('\n');
        }
        if (ScreenManager.Instance.currentScreen == ScreenManager.ScreenIndex.match)
            AppendBoard(text);
        else if (ScreenManager.Instance.currentScreen == ScreenManager.ScreenIndex.levelDesign)
            AppendEditorLevel(text);
        return text.ToString();
    }

    const string Legend = "  cell = terrain, state, * frozen, $ coin, unit (p pongo, c craw, b block, f firePongo), direction (^ v < >)\n"
        + "  terrain: . empty  # obstacle  X death  G goal  B button  S spike  T tempBlock  H squareHole  Z shatter\n";

    void AppendBoard(StringBuilder text)
    {
        TerrainBlock[,] board = BoardManager.board;
        if (board == null)
            return;
        int width = BoardManager.width, height = BoardManager.height;
        char[,] units = new char[width, height];
        char[,] directions = new char[width, height];
        foreach (Unit unit in MatchManager.Instance.playerUnits.Concat(MatchManager.Instance.enemyUnits))
        {
            int x = Mathf.RoundToInt(unit.position.x), y = Mathf.RoundToInt(unit.position.y);
            if (unit.outOfGame || x < 0 || y < 0 || x >= width || y >= height)
                continue;
            units[x, y] = UnitChar(unit.type);
            directions[x, y] = DirectionChar(unit.currentDirection);
        }
        text.Append("board ").Append(width).Append('x').Append(height).Append(", top row first:\n").Append(Legend);
        for (int y = height - 1; y >= 0; y--)
        {
            text.Append(y.ToString().PadLeft(3)).Append(' ');
            for (int x = 0; x < width; x++)
            {
                TerrainBlock t = board[x, y];
                if (t == null)
                {
                    text.Append(" ------");
                    continue;
                }
                bool switchable = t is SwitchableTerrainBlock;
                text.Append(' ').Append(TerrainChar((int)t.type))
                    .Append(switchable ? (char)('0' + t.state) : ' ')
                    .Append(t.frozen ? '*' : ' ')
                    .Append(t.thing != null && t.thing.gameObject.activeSelf && t.thing.sprite.enabled ? '$' : ' ')
                    .Append(units[x, y] == '\0' ? ' ' : units[x, y])
                    .Append(directions[x, y] == '\0' ? ' ' : directions[x, y]);
            }
            text.Append('\n');
        }
    }

    // The editor's level, from its maps (terrain index = TerrainBlock.terrainType, unit index =
    // Unit.unitType, thing 0 = coin).
    void AppendEditorLevel(StringBuilder text)
    {
        Level level = ((LevelDesignScreen)ScreenManager.Instance._screens[0]).currentLevel;
        if (level == null || level.boardMap == null)
            return;
        text.Append("level ").Append(level.width).Append('x').Append(level.height).Append(", top row first:\n").Append(Legend);
        for (int y = level.height - 1; y >= 0; y--)
        {
            text.Append(y.ToString().PadLeft(3)).Append(' ');
            for (int x = 0; x < level.width; x++)
            {
                BoardPiece piece = level.boardMap[x, y];
                BoardPiece unit = level.unitMap[x, y];
                if (piece == null || piece.type < 0)
                {
                    text.Append(" ------");
                    continue;
                }
                text.Append(' ').Append(TerrainChar(piece.type)).Append((char)('0' + piece.state)).Append(' ')
                    .Append(level.thingMap != null && level.thingMap[x, y] >= 0 ? '$' : ' ')
                    .Append(unit != null && unit.type >= 0 ? UnitChar((Unit.unitType)unit.type) : ' ')
                    .Append(unit != null && unit.type >= 0 ? DirectionChar(unit.direction) : ' ');
            }
            text.Append('\n');
        }
    }

    static char TerrainChar(int type)
    {
        const string chars = ".#XGBSTHZ";
        return type >= 0 && type < chars.Length ? chars[type] : '?';
    }

    static char UnitChar(Unit.unitType type)
    {
        switch (type)
        {
            case Unit.unitType.pongo: return 'p';
            case Unit.unitType.craw: return 'c';
            case Unit.unitType.block: return 'b';
            case Unit.unitType.firePongo: return 'f';
        }
        return '?';
    }

    static char DirectionChar(Util.direction direction)
    {
        switch (direction)
        {
            case Util.direction.up: return '^';
            case Util.direction.down: return 'v';
            case Util.direction.left: return '<';
        }
        return '>';
    }
}
