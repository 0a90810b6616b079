// The start: plays the engine's part. It builds the scene of the game's first level, sets the
// inspector values that a scene file would hold, then runs one frame after each typed command.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Acts as the host: Build sets up a scene without running a frame, Command runs one command and
/// then its frames, and Main feeds it input.
/// </summary>
public static class Scene
{
    // The store's paid answer comes only from the store, which answers unpaid here.
    private static readonly string[] storeOnly = { "UnlockPurchase", "UnlockBonusExPack", "amazonPurchaseSuccessfulEvent", "expack1", "GameControl.expack1" };

    /// <summary>A fresh engine and the first level's scene; each setting is "Type.field=value".</summary>
    public static GameControl Build(params string[] settings)
    {
        // This must come before any GameObject is made, since each new object registers in the
        // engine list that Reset clears, together with PlayerPrefs and the plug-in state.
        Engine.Reset("splash");
        WifiRemote.menu = "none";
        GameObject control = new GameObject("GameControl");
        // Order counts here: FindObjectOfType returns the first match in creation order, and on
        // the first frame Awake runs in this order too.
        GameControl game = ((GameControl) control.AddComponent(typeof(GameControl)));
        control.AddComponent(typeof(MenuControl));
        control.AddComponent(typeof(GamePrefs));
        control.AddComponent(typeof(FadeInOut));
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent(typeof(Camera));
        ((AudioSource) camera.AddComponent(typeof(AudioSource))).Play();
        new GameObject("SnowBoarder").AddComponent(typeof(Renderer));
        new GameObject("Board").AddComponent(typeof(Renderer));
        new GameObject("CrazyBoarder").AddComponent(typeof(Animation));
        new GameObject("Boarder").AddComponent(typeof(Boarder));
        MissionControl mission = ((MissionControl) new GameObject("MissionControl").AddComponent(typeof(MissionControl)));
        mission.pickupName = "snowflakes";
        mission.goldScore = 30000;
        mission.silverScore = 20000;
        mission.bronzeScore = 10000;
        new GameObject("RemoteControl").AddComponent(typeof(RemoteControl));
        // 12 missions (the first unlocked), 15 boards and outfits (0 equipped, 13 and 14 the
        // expansion), 16 grabs (the first four equipped in slots 1 to 4).
        game.missions = new int[12];
        game.missions[0] = 1;
        game.boards = new int[15];
        game.boards[0] = 10;
        game.outfits = new int[15];
        game.outfits[0] = 10;
        game.grabs = new int[16];
        game.grabs[0] = 10;
        game.grabs[1] = 20;
        game.grabs[2] = 30;
        game.grabs[3] = 40;
        game.scores = new int[12];
        game.medals = new int[12];
        game.grabNames = new string[] { "Indy", "Melon", "Method", "Mute", "Stalefish", "Tailgrab", "Nosegrab", "Roastbeef", "Japan", "Crail", "Seatbelt", "Slob", "Rocket", "Lien", "Stiffy", "Chicken" };
        game.activeGrabs = game.grabNames.Take(4).ToArray();
        game.introNames = Enumerable.Range(0, 15).Select(i => "intro" + i).ToArray();
        // Item i costs i times the step, so item 0 is free, board 4 costs 10000, outfit 4 costs
        // 8000 and grab 4 costs 6000.
        game.boardPrices = Enumerable.Range(0, 15).Select(i => i * 2500).ToArray();
        game.outfitPrices = Enumerable.Range(0, 15).Select(i => i * 2000).ToArray();
        game.grabPrices = Enumerable.Range(0, 16).Select(i => i * 1500).ToArray();
        game.soundBonus = ((AudioClip) Resources.Load("medal"));
        foreach (string setting in settings)
        {
            // Each setting splits at its first '=', and one with no '=' throws. Settings apply
            // after the defaults above and before any frame, so GamePrefs.Awake records them as a
            // new game's start values.
            Set(setting.Substring(0, setting.IndexOf('=')), setting.Substring(setting.IndexOf('=') + 1));
        }
        return game;
    }

    /// <summary>Runs one typed command and its frames, and returns what it shows.</summary>
    public static string Command(GameControl game, string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string shown = string.Empty;
        int frames = 1;
        if (words.Length == 0)
        {
        }
        else if (words[0] == "wait")
        {
            // Seconds become frames at 60 a second, rounding to even: wait 0.5 gives 30 frames,
            // while wait 0.0075 gives 0.45 and so no frame.
            frames = (int) Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) * 60);
        }
        else if (words[0] == "key")
        {
            // The words are joined again so that a name like joystick button 7 stays whole; Frame
            // clears the key after the next frame.
            Engine.Press(string.Join(" ", words.Skip(1)));
        }
        else if (words[0] == "set")
        {
            Set(words[1], string.Join(" ", words.Skip(2)));
        }
        else if (words[0] == "show")
        {
            (FieldInfo field, object owner) = Field(words[1]);
            object value = field.GetValue(owner);
            // Anything enumerable except a string prints comma-joined, so show missions gives
            // missions = 1,0,0 and so on.
            shown = words[1] + " = " + (value is IEnumerable list && !(value is string) ? string.Join(",", list.Cast<object>()) : value) + "\n";
        }
        else
        {
            Call(game, words[0], words.Skip(1).ToArray());
        }
        for (int f = 0; f < frames; f++)
        {
            Engine.Frame();
        }
        return shown + "menu=" + game.menu + " status=" + game.status + " tokens=" + game.tokens;
    }

    private static void Call(GameControl game, string name, string[] args)
    {
        // These names are refused before any lookup, and Set refuses the same list for field
        // names, with or without the GameControl prefix.
        if (storeOnly.Contains(name))
        {
            throw new ArgumentException(name + " is the store's answer alone");
        }
        // This takes the first public method, inherited ones included, that matches this name and
        // argument count.
        MethodInfo method = typeof(GameControl).GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
        if (method == null)
        {
            throw new ArgumentException("GameControl has no command " + name + " taking " + args.Length + " values");
        }
        object[] values = method.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray();
        // A method that returns an IEnumerator is started as a coroutine and runs to its first
        // yield at once.
        if (method.Invoke(game, values) is IEnumerator routine)
        {
            game.StartCoroutine_Auto(routine);
        }
    }

    private static void Set(string name, string value)
    {
        (FieldInfo field, object owner) = Field(name);
        if (storeOnly.Contains(name))
        {
            throw new ArgumentException(name + " is set by the store alone");
        }
        field.SetValue(owner, Parse(value, field.FieldType));
    }

    /// <summary>"Type.field", or "field" of GameControl; a static field has no owner.</summary>
    private static (FieldInfo, object) Field(string name)
    {
        // The name splits at the first dot only, so MissionControl.goldScore names a type and a
        // field, but a type inside a namespace cannot be named.
        string[] parts = name.Contains('.') ? name.Split('.', 2) : new string[] { "GameControl", name };
        Type type = typeof(GameControl).Assembly.GetType(parts[0]);
        FieldInfo field = type?.GetField(parts[1]);
        if (field == null)
        {
            throw new ArgumentException("no field " + name);
        }
        // An instance field belongs to the first component of its type; with none in the scene,
        // reading or setting it throws.
        return (field, field.IsStatic ? null : UnityEngine.Object.FindObjectOfType(type));
    }

    private static object Parse(string value, Type type)
    {
        if (type.IsArray)
        {
            // Empty items are dropped, so 1,,2 gives two elements and an empty value gives a
            // zero-length array.
            string[] items = value.Split(',', StringSplitOptions.RemoveEmptyEntries);
            Array list = Array.CreateInstance(type.GetElementType(), items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                list.SetValue(Parse(items[i], type.GetElementType()), i);
            }
            return list;
        }
        // Parsing uses the invariant culture, so 0.5 means a half; an enum type throws
        // InvalidCastException.
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    public static void Main(string[] args)
    {
        string prefsFile = Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt");
        GameControl game = Build(args);
        // Prefs load after Build, whose Reset empties PlayerPrefs, and before the first frame, so
        // GamePrefs.Awake in the first command reads the saved slot.
        PlayerPrefs.Load(prefsFile);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Console.WriteLine(Command(game, line));
            }
            catch (Exception e)
            {
                // Reflection wraps thrown errors in TargetInvocationException, so the inner
                // message is printed and the loop reads the next line.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
        PlayerPrefs.Save(prefsFile);
    }
}
