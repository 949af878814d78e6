// The engine's part, in short: boots the persistent objects, builds each scene's objects in code as its
// scene file would, steps frames and presses the buttons typed on standard input, one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Every step of the loop advances the clock by this fixed sixtieth of a second; wait and run
    /// count time only in these steps.
    /// </summary>
    public const float frame = 1f / 60;
    /// <summary>
    /// Objects of the scene being built, by name: obj creates each name once, so every field and
    /// builder line using a name gets the same object until fill clears the map.
    /// </summary>
    static Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
    /// <summary>
    /// Components added by add while a scene builds; fill walks them to wire their empty fields and
    /// then empties the list.
    /// </summary>
    static List<MonoBehaviour> scripts = new List<MonoBehaviour>();

    /// <summary>
    /// Reads commands until standard input ends; an exception from a command prints its message
    /// after error: and the loop goes on with the next line.
    /// </summary>
    public static void Main()
    {
        boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try { Console.Write(run(line)); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }

    // Boots as the first scene would; the save folder is the stand-in's Application.persistentDataPath.
    public static void boot(string saveFolder = null)
    {
        // Invariant culture makes wait parse 0.5 with a dot and makes the 0.## fill format print a
        // dot on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // reset marks every object of an earlier boot destroyed and zeroes the clock, so boot can
        // run again, as the tests' restarts do.
        EngineLoop.reset();
        if (saveFolder != null) Application.persistentDataPath = saveFolder;
        // LoadScene reaches these builders through EngineLoop.load; GamePlay and Tutorial share
        // one builder and differ only in checkTutorial.
        EngineLoop.scenes["Lobby"] = lobby;
        EngineLoop.scenes["GamePlay"] = () => gamePlay(false);
        EngineLoop.scenes["Tutorial"] = () => gamePlay(true);
        EngineLoop.scenes["Store"] = store;
        EngineLoop.scenes["ResultScore"] = resultScore;
        // Boot has no builder: it names the scene in which only the persistent objects below
        // exist, until GameManager.Start loads Lobby.
        EngineLoop.scene = "Boot";

        // The three managers exist before any step, so all their Awakes run before
        // GameManager.Start, which reaches DataManager and SoundManager through their instance
        // lookups.
        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.amountChar = 7;
        manager.prefabObj = new GameObject[manager.amountChar];
        for (int i = 0; i < manager.amountChar; i++)
        {
            // Each character prefab is an inactive child of the manager, so its Player never
            // wakes, and it survives scene loads because load keeps objects by their root's flag.
            GameObject cat = prefab("Character" + i, manager.gameObject);
            cat.AddComponent<Spine.Unity.SkeletonAnimation>();
            cat.AddComponent<MeshRenderer>();
            cat.AddComponent<Player>();
            manager.prefabObj[i] = cat;
        }
        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        // Every public AudioClip field gets a clip named after the field, so show and the tests
        // see names such as loopTitle or jumpSound.
        foreach (FieldInfo f in typeof(SoundManager).GetFields())
            if (f.FieldType == typeof(AudioClip)) f.SetValue(sound, new AudioClip(f.Name));
        new GameObject("DataManager").AddComponent<DataManager>();
        // Two frames are needed: in the first, GameManager.Start loads Lobby and the new scene's
        // Awakes run inside that load; the Lobby scripts Start in the second.
        wait(2 * frame);
    }

    public static void wait(float seconds)
    {
        // The half-frame margin absorbs float drift, so a wait of n frames takes exactly n steps:
        // wait(2 * frame) steps at t = 0 and t = 1/60 and stops at 2/60, and zero or negative
        // seconds take none.
        for (float t = 0; t < seconds - frame / 2; t += frame) EngineLoop.step(frame);
    }

    // Runs one command, then one frame; returns what it prints.
    public static string run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string output = "";
        float seconds;
        // A blank line returns at once and, unlike every other line, runs no frame.
        if (words.Length == 0) return output;
        if (words[0] == "show" && words.Length == 1) output = show();
        else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out seconds)) wait(seconds);
        else if (words.Length == 1) output = press(words[0]);
        else output = "unknown command: " + line + "\n";
        // One frame after every command, including wait and unknown ones, lets Start and Update
        // see the press, so wait 1 runs 60 steps plus this one.
        EngineLoop.step(frame);
        return output;
    }

    // Presses the button wired to Type.method: that public method of the live component of that type.
    static string press(string command)
    {
        // Only Type.method with exactly one dot is accepted; the type is looked up by its plain
        // name in the assembly that holds GameManager and must be a MonoBehaviour.
        string[] parts = command.Split('.');
        Type type = parts.Length == 2 ? typeof(GameManager).Assembly.GetType(parts[0]) : null;
        if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type)) return "unknown command: " + command + "\n";
        // Only a public instance method with no parameters matches, so a method that takes
        // arguments is reported unknown.
        MethodInfo method = type.GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
        if (method == null) return "unknown method: " + command + "\n";
        // The first active component of that type in object order receives the call; one on an
        // inactive object is not found.
        Object target = Object.FindObjectOfType(type);
        if (target == null) return "no " + parts[0] + " in scene " + EngineLoop.scene + "\n";
        // DoNotWrapExceptions lets the method's own exception reach Main, so error: shows its
        // message rather than that of a TargetInvocationException.
        method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        return "";
    }

    static string show()
    {
        StringBuilder text = new StringBuilder("scene " + EngineLoop.scene + "\n");
        foreach (GameObject g in EngineLoop.objects)
        {
            // Objects that are inactive or under an inactive parent are left out, so shut panels
            // do not appear.
            if (!g.activeInHierarchy) continue;
            text.Append("  " + g.name);
            if (g.GetComponent<Text>() != null) text.Append(" text \"" + g.GetComponent<Text>().text + "\"");
            // 0.## prints at most two decimals and no trailing zeros: 0.5 prints as 0.5, and 1 as
            // 1.
            if (g.GetComponent<Image>() != null) text.Append(" fill " + g.GetComponent<Image>().fillAmount.ToString("0.##"));
            if (g.GetComponent<Button>() != null) text.Append(" button shown");
            text.Append("\n");
        }
        GameManager m = GameManager.instance;
        SoundManager s = SoundManager.instance;
        text.Append($"money {m.money} diamond {m.diamond} score {m.currentScore} high score {m.highScore}\n");
        // The null-conditional prints an empty name before any clip or one-shot has been set.
        text.Append($"music {s.audioLoop.clip?.name} mute {s.audioLoop.mute} pitch {s.audioLoop.pitch}\n");
        text.Append($"effect {s.audioFX.lastOneShot?.name} mute {s.audioFX.mute}\n");
        text.Append("banner " + (Advertisement.Banner.showing ? "shown" : "hidden") + "\n");
        return text.ToString();
    }

    static void lobby()
    {
        UIManager ui = add<UIManager>();
        // UIManager.character is set here, so fill leaves it alone.
        ui.character = add<ChangeChar>().gameObject;
        // DailyLogin shares the panelDaily object that fill shuts, so it does not wake until that
        // panel is shown.
        add<DailyLogin>(obj("panelDaily"));
        add<movingBackground>();
        fill("panelInterface", "panelDaily");
    }

    // GamePlay comes first, so its Start marks the game before ChangeChar places the characters.
    static void gamePlay(bool tutorial)
    {
        add<GamePlay>().checkTutorial = tutorial;
        add<TimeBar>();
        add<UIManager>().character = add<ChangeChar>().gameObject;
        // The named cache returns the same object on the next line, so one object carries both the
        // Text and the CurrentScore script.
        obj("CurrentScore").AddComponent<Text>();
        add<CurrentScore>(obj("CurrentScore"));
        ObjectPool pool = add<ObjectPool>();
        // One prefab per getObjectState name, in enum order, so prefabs[i] matches state i as
        // ObjectPool expects; each is tagged with its name so pooled objects are found by tag.
        string[] tags = Enum.GetNames(typeof(GamePlay.getObjectState));
        pool.prefabs = new GameObject[tags.Length];
        for (int i = 0; i < tags.Length; i++)
        {
            // Prefabs are inactive children of the pool, so their ObjectMove never runs, and
            // clones copy that inactive state.
            pool.prefabs[i] = prefab(tags[i], pool.gameObject);
            pool.prefabs[i].tag = tags[i];
            pool.prefabs[i].AddComponent<ObjectMove>();
        }
        // These objects get an Image here because fill adds a component only for a field typed as
        // one.
        obj("timeBar").AddComponent<Image>();
        obj("feverBar").AddComponent<Image>();
        fill("panelInterface", "panelDaily", "continuesPanel", "bgFever", "fakeX1", "fakeX2", "readyImage", "goImage");
    }

    static void store()
    {
        add<Store>();
        add<UIManager>().character = add<ChangeChar>().gameObject;
        fill("panelInterface", "panelDaily", "confrimPanelCat", "diamondPanel", "confrimPanelDiamond");
    }

    static void resultScore()
    {
        add<ResultScore>();
        add<UIManager>();
        fill("panelInterface", "panelDaily");
    }

    static GameObject obj(string name)
    {
        GameObject g;
        if (!named.TryGetValue(name, out g)) named[name] = g = new GameObject(name);
        return g;
    }

    /// <summary>
    /// With no object given, the script goes on an object named after its type, such as ChangeChar,
    /// which is the name the tests look up.
    /// </summary>
    static T add<T>(GameObject g = null) where T : MonoBehaviour, new()
    {
        T script = (g ?? obj(typeof(T).Name)).AddComponent<T>();
        scripts.Add(script);
        return script;
    }

    static GameObject prefab(string name, GameObject parent)
    {
        GameObject g = new GameObject(name);
        g.SetActive(false);
        g.transform.SetParent(parent.transform, false);
        return g;
    }

    // Each public engine-type field that the scene left empty gets the object named after the field,
    // shared by fields of that name; the panels and pop-ups named start shut.
    static void fill(params string[] shut)
    {
        foreach (MonoBehaviour script in scripts)
        {
            foreach (FieldInfo f in script.GetType().GetFields())
            {
                if (f.GetValue(script) != null) continue;
                if (f.FieldType == typeof(GameObject)) f.SetValue(script, obj(f.Name));
                else if (typeof(Component).IsAssignableFrom(f.FieldType))
                    f.SetValue(script, obj(f.Name).GetComponent(f.FieldType) ?? obj(f.Name).AddComponent(f.FieldType));
            }
        }
        foreach (string name in shut) obj(name).SetActive(false);
        scripts.Clear();
        named.Clear();
    }
}
