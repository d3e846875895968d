// Stands in for the Unity player: it builds in code the root objects that the game's scenes hold
// (the launcher, level 0, and the game scene, as the scene files and the inspector did), runs
// frames until told to quit, and takes typed commands on standard input in place of touches and keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Player
{
    /// <summary>Milliseconds slept after each frame (about the game's 60 frames a second).</summary>
    public const int FrameSleep = 16;

    static readonly Assembly Game = typeof(MainScript).Assembly;
    static string s_DataDir;

    /// <summary>Reads the settings file (and any further setting lines given), registers the
    /// scenes and builds the first one.</summary>
    public static void Start(string settingsFile, string dataDir, params string[] settings)
    {
        Engine.Begin();
        s_DataDir = dataDir;
        s_Inspector.Clear();
        List<string> lines = new List<string>(File.ReadAllLines(settingsFile));
        lines.AddRange(settings);
        foreach (string line in lines) Setting(line);
        // Level 0 is the launcher scene, which ReturnLoginUI reloads for a new login; its
        // sdk37Login loads 1, or 2 with AssetProvider: both the game scene here.
        Engine.LevelLoader = index => { if (index == 0) BuildLauncherScene(); else BuildGameScene(); };
        // The provider of the separated model packages is made before the game scene and kept
        // across loads (sdk37Login loads level 2 when it exists); the NPCs are loaded through it.
        if (Find("AssetProvider") == null)
        {
            GameObject assets = new GameObject("AssetProvider");
            assets.AddComponent<AssetProvider>();
            UnityEngine.Object.DontDestroyOnLoad(assets);
        }
        // As the engine starts, level 0 is loaded: the first frame ends with the launcher built,
        // the second, in which the launcher starts, with the game scene built, the third, in which
        // the game scene's scripts start, with the login window standing.
        Application.LoadLevel(0);
        Engine.RunFrame();
        Engine.RunFrame();
        Engine.RunFrame();
    }

    // Inspector values: fields of the scene's scripts, set on each build of the scene.
    static readonly List<KeyValuePair<FieldInfo, object>> s_Inspector = new List<KeyValuePair<FieldInfo, object>>();

    // A setting line Class.field=value sets a static field of the game's code, or the field of
    // that script wherever the scene holds it (a value the scene's inspector kept); a class the game
    // does not hold is the engine's, whose settable properties the player sets (Application.platform).
    static void Setting(string line)
    {
        line = line.Trim();
        int dot = line.IndexOf('.'), eq = line.IndexOf('=');
        if (line.Length == 0 || line.StartsWith("#") || dot < 0 || eq < dot) return;
        string name = line.Substring(dot + 1, eq - dot - 1).Trim(), text = line.Substring(eq + 1).Trim();
        Type type = Game.GetType(line.Substring(0, dot)) ?? typeof(Application).Assembly.GetType("UnityEngine." + line.Substring(0, dot), true);
        FieldInfo field = type.GetField(name, BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (field == null)
        {
            PropertyInfo property = type.GetProperty(name, BindingFlags.Static | BindingFlags.Public);
            property.SetValue(null, Value(text, property.PropertyType));
        }
        else if (field.IsStatic) field.SetValue(null, Value(text, field.FieldType));
        else s_Inspector.Add(new KeyValuePair<FieldInfo, object>(field, Value(text, field.FieldType)));
    }

    static object Value(string text, Type type)
    {
        return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>The launcher scene, level 0: sdk37Login, which makes the Android object, keeps it
    /// across loads and loads the game scene.</summary>
    public static void BuildLauncherScene()
    {
        GameObject launcher = Root("Launcher");
        launcher.AddComponent<sdk37Login>();
        launcher.SetActive(true);
    }

    /// <summary>The scene's root objects: System (MainScript) with UICamera/Anchor (GameLoginHandle, MusicManager),
    /// ReceiveTest, and SceneRoot (DataBase with its tables, and the SceneCamera, Map and Battle
    /// that the scripts look up under it). They are built inactive and then turned on, so every
    /// Awake sees the whole scene, as in the engine.</summary>
    public static void BuildGameScene()
    {
        // ReceiveTest comes first, so its Start makes the queues for the servers' answers before
        // GameLoginHandle's Start connects (at once on a mobile platform).
        GameObject receive = Root("ReceiveTest");
        receive.AddComponent<ReceiveTest>();
        GameObject system = Root("System");
        system.AddComponent<MainScript>();
        GameObject camera = Child(system, "UICamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();
        GameObject anchor = Child(camera, "Anchor");
        anchor.AddComponent<GameLoginHandle>();
        anchor.AddComponent<MusicManager>();
        GameObject sceneRoot = Root("SceneRoot");
        DataBase dataBase = sceneRoot.AddComponent<DataBase>();
        // The scene's camera, its map tiles (the tables' maps are 2 x 2) and the battle backdrop.
        Child(sceneRoot, "SceneCamera").AddComponent<Camera>();
        GameObject map = Child(sceneRoot, "Map"), battle = Child(sceneRoot, "Battle");
        for (int i = 0; i < 4; i++)
        {
            Child(map, "Map_" + i).AddComponent<MeshRenderer>();
            Child(battle, "BattleScene1_" + i).AddComponent<MeshRenderer>();
        }
        foreach (FieldInfo field in typeof(DataBase).GetFields())
            if (field.FieldType == typeof(TextAsset))
            {
                // itemAsset -> item.csv, as the inspector's asset fields were filled.
                string table = field.Name.Substring(0, field.Name.Length - "Asset".Length);
                field.SetValue(dataBase, new TextAsset(File.ReadAllBytes(Path.Combine(s_DataDir, table + ".csv"))));
            }
        // The quit dialog hangs on the scene's UIAnchor, the window root.
        system.transform.FindChild("UICamera/Anchor").gameObject.AddComponent<UIAnchor>();
        // Played as Android, the scene also holds what the Android build's scene held: the
        // channel's login (Main37; made after the window root, so its Start finds the login window
        // that GameLoginHandle's Start loads) and the hot update (UpdateChecker) with its tip and
        // error windows, copies of the tip window's prefab, hidden until it shows them.
        if (Application.platform == RuntimePlatform.Android)
        {
            Child(system, "Main37").AddComponent<Main37>();
            GameObject update = Child(system, "UpdateChecker");
            UpdateChecker checker = update.AddComponent<UpdateChecker>();
            checker.tipWindow = Window(update, "TipWindow");
            checker.errorWindow = Window(update, "ErrorWindow");
        }
        foreach (KeyValuePair<FieldInfo, object> value in s_Inspector)
            foreach (GameObject root in new[] { system, receive, sceneRoot })
                foreach (Component script in root.GetComponentsInChildren(value.Key.DeclaringType, true)) value.Key.SetValue(script, value.Value);
        system.SetActive(true);
        receive.SetActive(true);
        sceneRoot.SetActive(true);
    }

    static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    static Transform Window(GameObject parent, string name)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Windows/TipPanel/ChooseTipPanel"));
        go.name = name;
        go.transform.parent = parent.transform;
        go.SetActive(false);
        return go.transform;
    }

    /// <summary>Runs one typed command; returns the number of frames to run before the next one.</summary>
    public static int Execute(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return 0;
        if (words[0] == "wait" && words.Length > 1)
        {
            // Frames until the object stands, ten seconds at the most.
            for (int i = 0; i < 600 && Find(words[1]) == null; i++)
            {
                Engine.RunFrame();
                Thread.Sleep(FrameSleep);
            }
            output.WriteLine(Find(words[1]) != null ? "shown " + words[1] : "no active object " + words[1]);
            return 0;
        }
        // frames and key take a count or a key name, not a path: no look-up, which would grow it on a
        // placeholder; show only looks, while an action reaches the part the prefab carried
        bool path = words.Length > 1 && words[0] != "frames" && words[0] != "key";
        GameObject target = !path ? null : words[0] == "show" ? Find(words[1]) : GameObject.Find(words[1]);
        if (path && target == null)
        {
            output.WriteLine("no active object " + words[1]);
            return 0;
        }
        switch (words[0])
        {
            case "click":
                output.WriteLine(UICamera.Click(target) ? "clicked " + words[1] : "not clickable: " + words[1]);
                return 0;
            case "type":
                UIInput input = target.GetComponent<UIInput>();
                if (input == null) { output.WriteLine("no UIInput on " + words[1]); return 0; }
                input.Submit(words.Length > 2 ? words[2] : "");
                return 0;
            case "send":
                if (words.Length < 3) break;
                string[] call = words[2].Split(new[] { ' ' }, 2);
                object arg = call.Length > 1 ? Argument(target, call[0], call[1]) : null;
                target.SendMessage(call[0], arg, SendMessageOptions.DontRequireReceiver);
                return 0;
            case "show":
                foreach (Transform root in target != null ? new[] { target.transform } : Roots()) Show(root, 0, output);
                return 0;
            case "frames":
                int count;
                if (words.Length > 1 && int.TryParse(words[1], out count)) return count;
                break;
            case "key":
                KeyCode key;
                if (words.Length < 2 || !Enum.TryParse(words[1], out key)) break;
                Input.PressKey(key);
                return 0;
            case "quit":
                Quit();
                return 0;
        }
        output.WriteLine("commands: click <path> | type <path> <text> | send <path> <method> [arg] | show [path] | frames N | wait <path> | key <KeyCode> | quit");
        return 0;
    }

    /// <summary>The active object at the path, as GameObject.Find takes it; the player's look-up
    /// finds what is there and grows no placeholder's part.</summary>
    public static GameObject Find(string path)
    {
        return Engine.Look(() => GameObject.Find(path));
    }

    // A message's argument in the type its receiver takes: an object by its path, a number, a text.
    static object Argument(GameObject target, string method, string text)
    {
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
            for (Type t = script.GetType(); t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] parameters = m.GetParameters();
                    if (m.Name != method || parameters.Length != 1) continue;
                    Type type = parameters[0].ParameterType;
                    if (type == typeof(GameObject)) return GameObject.Find(text);
                    if (type == typeof(Transform)) { GameObject go = GameObject.Find(text); return go != null ? go.transform : null; }
                    return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type);
                }
        return text;
    }

    static IEnumerable<Transform> Roots()
    {
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.parent == null) yield return t;
    }

    // One line per object: its name, "(inactive)" when turned off, its scripts, labels' and
    // inputs' text and sprites' names; children indented below.
    static void Show(Transform t, int depth, TextWriter output)
    {
        StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
        if (!t.gameObject.activeSelf) line.Append(" (inactive)");
        foreach (Component c in t.gameObject.GetComponents<Component>())
        {
            if (c is Transform) continue;
            line.Append(" [").Append(c.GetType().Name);
            if (c is UILabel) line.Append(" \"").Append(((UILabel)c).text).Append('"');
            else if (c is UISprite) line.Append(" ").Append(((UISprite)c).spriteName);
            else if (c is UIInput) line.Append(" \"").Append(((UIInput)c).text).Append('"');
            line.Append(']');
        }
        output.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, output);
    }

    /// <summary>Ends play: OnApplicationQuit goes to every running script.</summary>
    public static void Quit() { Engine.Quit(); }

    static int Main(string[] args)
    {
        string baseDir = AppDomain.CurrentDomain.BaseDirectory;
        string dataDir = baseDir;
        while (dataDir != null && !Directory.Exists(Path.Combine(dataDir, "src/Data"))) dataDir = Path.GetDirectoryName(dataDir.TrimEnd('/', '\\'));
        if (dataDir == null) { Console.Error.WriteLine("src/Data not found above " + baseDir); return 1; }
        // Player [settings file [Class.field=value ...]]
        string settings = args.Length > 0 ? args[0] : Path.Combine(baseDir, "player.settings");
        Start(settings, Path.Combine(dataDir, "src/Data"), args.Length > 1 ? args.Skip(1).ToArray() : new string[0]);

        // Lines are read on their own thread and run on the frame thread, one per frame.
        Queue<string> commands = new Queue<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lock (commands) commands.Enqueue(line);
            lock (commands) commands.Enqueue("quit");
        });
        reader.IsBackground = true;
        reader.Start();

        int wait = 0;
        while (!Engine.QuitRequested)
        {
            string line = null;
            if (wait > 0) wait--;
            else lock (commands) if (commands.Count > 0) line = commands.Dequeue();
            if (line != null)
            {
                Console.WriteLine("> " + line);
                wait = Execute(line, Console.Out);
                if (Engine.QuitRequested) break;
            }
            Engine.RunFrame();
            Thread.Sleep(FrameSleep);
        }
        Engine.Quit();
        // The game's socket threads are foreground threads; play is over, so the process ends.
        Environment.Exit(0);
        return 0;
    }
}
