// The host: does Unity's part for the scripts in src/ on the engine stand-in. It builds the scenes
// in code, runs frames and turns typed lines into the clicks and key presses a player makes.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The menu's character objects and the gameplay prefabs are both built from this list in the
    /// same order, so a character index saved in the menu picks the same fighter in gameplay.
    /// </summary>
    static string[] fighters = { "Kenji", "Mira", "Brock" };

    static void Main(string[] args)
    {
        // The optional first argument names a PlayerPrefs file; without it, saved values live only
        // in memory for this run.
        Start(args.Length > 0 ? args[0] : null);
        string line;
        // Stops at the end of input or once a script calls Application.Quit, which sets
        // Application.quit.
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            Do(line);
        }
    }

    // Registers the scenes by build index and opens scene 0.
    public static void Start(string prefsFile)
    {
        // Prefs load before any scene is built, so the menu's scripts read the saved values when
        // they wake.
        if (prefsFile != null)
        {
            PlayerPrefs.Load(prefsFile);
        }
        // The array position is the build index: 0 is Menu, 1 Gameplay and 2 Samples.
        Application.levels = new Action[] { Menu, Gameplay, Samples };
        Do("load 0");
    }

    // Carries out one command, then runs a frame and prints the screen.
    public static void Do(string line)
    {
        // The first word is the command and the trimmed remainder its argument: "wait 2.9" gives
        // "wait" and "2.9", while "Sound" gives an empty rest.
        var command = line.Split(' ')[0];
        var rest = line.Substring(command.Length).Trim();
        if (command == "key")
        {
            // The name must match a KeyCode member exactly or Enum.Parse throws; Engine.Frame
            // clears Input.pressed at its end, so the key is down only in the frame run below.
            Input.pressed.Add((KeyCode)Enum.Parse(typeof(KeyCode), rest));
        }
        else if (command == "wait")
        {
            // Counts fixed 1/32 s frames rather than deltaTime, so frames still run while
            // timeScale is 0; "wait 0.1" loops four times (0.1, 0.06875, 0.0375, 0.00625 are all
            // above 0), then one more frame follows below.
            for (float t = float.Parse(rest); t > 0; t -= Engine.frame)
            {
                Engine.Frame();
            }
        }
        else if (command == "load")
        {
            Application.LoadLevel(int.Parse(rest));
        }
        else if (command == "button")
        {
            // The GUILayout.Button with this exact label returns true in the next OnGUI pass, and
            // that frame then clears the click.
            GUILayout.clicked = rest;
        }
        // A UI button's click: the first behaviour that has the method takes it.
        else if (!Engine.Behaviours().Any(b => Engine.Call(b, command, rest == "" ? null : (object)int.Parse(rest))))
        {
            // Reached when no behaviour on an active object has a method of that name; a
            // non-numeric argument makes int.Parse throw instead. An unknown command runs no
            // frame.
            Console.WriteLine("Unknown command: " + line);
            return;
        }
        // Every accepted command ends with one frame, so the printout shows its effect.
        Engine.Frame();
        foreach (var root in Engine.roots.Where(go => go.activeSelf))
        {
            Print(root, "");
        }
        foreach (var drawn in GUILayout.lines)
        {
            Console.WriteLine("GUI: " + drawn);
        }
        Console.WriteLine();
    }

    /// <summary>
    /// One line per active object, indented two more spaces per level; parts are added only for the
    /// components the object has, and inactive subtrees are skipped.
    /// </summary>
    static void Print(GameObject go, string indent)
    {
        var line = indent + go.name;
        var text = go.GetComponent<Text>();
        var image = go.GetComponent<Image>();
        var health = go.GetComponent<HealthSystem>();
        if (text != null)
        {
            line += " \"" + text.text + "\"";
        }
        if (image != null)
        {
            // overrideSprite wins over sprite; with neither set, the brackets stay empty.
            line += " [" + (image.overrideSprite ?? image.sprite)?.name + "]";
        }
        if (health != null)
        {
            line += " hp " + health.CurrentHp;
        }
        // Transform values show only while a tween is on the object; a non-looping iTween removes
        // itself when it ends.
        if (go.GetComponent<iTween>() != null)
        {
            line += " at " + go.transform.position + " scale " + go.transform.localScale + " turned " + go.transform.eulerAngles;
        }
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            if (go.transform.GetChild(i).gameObject.activeSelf)
            {
                Print(go.transform.GetChild(i).gameObject, indent + "  ");
            }
        }
    }

    /// <summary>
    /// Each object starts in Engine.roots and leaves it once given a parent; z is always 0.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        go.SetActive(active);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static string[] Five(string prefix)
    {
        return Enumerable.Range(0, 5).Select(i => prefix + i).ToArray();
    }

    static GameObject[] Many(string prefix, GameObject parent, bool active)
    {
        return Five(prefix).Select(n => Make(n, parent, active)).ToArray();
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The lock marker is child 0, which the tests read to see whether a mode or level shows as
    /// locked.
    /// </summary>
    static GameObject Lockable(string name, GameObject parent)
    {
        var go = Make(name, parent);
        go.AddComponent<Button>();
        Make("Lock", go);
        return go;
    }

    static Sprite[] Art(params string[] names)
    {
        return names.Select(n => new Sprite { name = n }).ToArray();
    }

    /// <summary>
    /// Scene 0, the main menu.
    /// </summary>
    static void Menu()
    {
        Make("Main Camera").AddComponent<AudioListener>();
        Make("ExplosionMobile");
        Make("AdsManager").AddComponent<AdsManager>();
        Make("Googleleaderboard").AddComponent<Googleleaderboard>();
        var share = Make("Share").AddComponent<ShareAppScript>();
        share.GameName = "Street Brawl";
        share.BundleID = "com.example.streetbrawl";
        share.Description = "Fight your way through four modes.";
        // Fields set after AddComponent are in place before Mainmenu's Awake, since Engine.Load
        // holds every Awake until the builder returns.
        var canvas = Make("Canvas");
        var m = canvas.AddComponent<Mainmenu>();
        m.Musicobj = Make("Music");
        m.Audio = m.Musicobj.AddComponent<AudioSource>();
        m.Soundobj = Make("Click").AddComponent<AudioSource>();
        // Title, Play and Sound each start off their place and a matching Pos object marks the
        // end; the tests expect each on its Pos position after 2.9 s, e.g. Title from y 10 to y 3.
        m.Title = Make("Title", canvas, true, 0, 10);
        m.Titlepos = Make("TitlePos", canvas, true, 0, 3);
        m.Playbtn = Make("Play", canvas, true, 0, -10);
        m.Playbtnpos = Make("PlayPos", canvas, true, 0, -1);
        m.Soundbtn = Make("Sound", canvas, true, 8, -10);
        m.Soundbtn.AddComponent<Image>();
        m.Soundbtnpos = Make("SoundPos", canvas, true, 8, -4);
        m.onoff = Art("SoundOn", "SoundOff");
        m.coinstxt = Label("Coins", canvas);
        // Panels: 0 character, 1 mode/settings, 2 level, 3 loading, 4 exit confirm.
        m.Panels = new[] { "CharacterPanel", "ModePanel", "LevelPanel", "Loading", "ExitPanel" }.Select(n => Make(n, canvas, false)).ToArray();
        m.characters = m.Charanim = Make("Characters", canvas, false);
        m.charactersobj = fighters.Select(n => Make(n, m.characters, false)).ToArray();
        m.Characternames = fighters;
        m.Characterbio = new[] { "Boxer.", "Kicker.", "Wrestler." };
        // Prices follow the fighters order: Kenji 0, Mira 300, Brock 800.
        m.characterprice = new[] { 0, 300, 800 };
        m.Characternametxt = Label("Name", m.Panels[0]);
        m.Infocharacter = Label("Bio", m.Panels[0]);
        // Buybtn[0] is Select; Buybtn[1], also kept as Charbuy, is Buy, with the price label under
        // it.
        m.Buybtn = new[] { Make("Select", m.Panels[0]), Make("Buy", m.Panels[0]) };
        m.Charbuy = m.Buybtn[1];
        m.characterpricetxt = Label("Price", m.Buybtn[1]);
        m.Errortext = Label("Error", m.Panels[0], "Not enough coins").gameObject;
        m.Errortext.SetActive(false);
        m.Modes = Enumerable.Range(0, 4).Select(i => Lockable("Mode" + i, m.Panels[1])).ToArray();
        m.Levels = Five("Level").Select(n => Lockable(n, m.Panels[2])).ToArray();
        foreach (var level in m.Levels)
        {
            level.AddComponent<Image>();
        }
        m.Levels0 = Art(Five("Mode0-Level"));
        m.Levels1 = Art(Five("Mode1-Level"));
        m.Levels2 = Art(Five("Mode2-Level"));
        m.Levels3 = Art(Five("Mode3-Level"));
    }

    /// <summary>
    /// Scene 1, gameplay. Prefabs sit under an inactive "Assets" object, out of the scene as Unity
    /// keeps assets, so only their copies run.
    /// </summary>
    static void Gameplay()
    {
        // Objects under Assets are inactive in the hierarchy, so they never wake or update, and
        // Find and tag searches skip them; clones become roots with their own active flag.
        var assets = Make("Assets", null, false);
        var spawn = Make("PlayerSpawnPoint", null, true, -3, 0).AddComponent<PlayerSpawnPoint>();
        spawn.Players = fighters.Select(n => Make(n, assets)).ToArray();
        // The revive test reads the Animator on child 0 and finds the fighter by its Player tag.
        foreach (var fighter in spawn.Players)
        {
            fighter.tag = "Player";
            fighter.AddComponent<HealthSystem>().CurrentHp = 100;
            fighter.AddComponent<PlayerMovement>();
            fighter.AddComponent<UnitState>();
            Make("Model", fighter).AddComponent<Animator>();
        }
        spawn.PlayerAvatar = Art(fighters.Select(n => n + "Avatar").ToArray());
        var stages = Make("Stages");
        // Environments are inactive scene objects; Level pieces are prefabs marked active, so
        // their parentless clones run.
        spawn.Environments1 = Many("Environment1-", stages, false);
        spawn.Environments2 = Many("Environment2-", stages, false);
        spawn.Environments3 = Many("Environment3-", stages, false);
        spawn.Environments4 = Many("Environment4-", stages, false);
        spawn.Level1 = Many("Level1-", assets, true);
        spawn.Level2 = Many("Level2-", assets, true);
        spawn.Level3 = Many("Level3-", assets, true);
        spawn.Level4 = Many("Level4-", assets, true);
        spawn.Level = Make("Level", null, true, 0, -2);
        // The avatar is child 2 of the health bar's child 1.
        var bar = Make("PlayerHealthBar");
        // Back first makes Frame child 1, and Fill and Border first make Avatar its child 2.
        Make("Back", bar);
        var frame = Make("Frame", bar);
        Make("Fill", frame);
        Make("Border", frame);
        Make("Avatar", frame).AddComponent<Image>();
        var ui = Make("UI");
        // Scripts and tests find this by its tag; Controls is its child 0, with Joystick and
        // Attack as children 0 and 1.
        ui.tag = "UI";
        var controls = Make("Controls", ui);
        Make("Joystick", controls);
        Make("Attack", controls);
    }

    /// <summary>
    /// Scene 2, iTween's samples.
    /// </summary>
    static void Samples()
    {
        Make("MoveSample").AddComponent<MoveSample>();
        Make("RotateSample").AddComponent<RotateSample>();
        Make("SampleInfo").AddComponent<SampleInfo>();
    }
}
