// The start: does the engine's part for the game's scripts. It builds the scenes of the build
// list with the real scripts on them, loads scene 0 and hands the player's commands, one a line
// on standard input, to the scripts, each inside a frame.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Seconds of game time per frame, scaled by Time.timeScale inside Engine.Frame; every command
    /// runs its frames with this step.
    /// </summary>
    public const float Step = 1 / 60f;

    // Fields named like these hold what a dialog or a job brings in later, so they start hidden.
    static readonly Regex Hidden = new Regex("Dialogue|Button|Spotlight|loading|Character|swipe|Fire|oilchangebox|inhand|onfloor|nearcar");

    // As the editor plays the open scene, a scene name given on the command line starts there.
    public static void Main(string[] args)
    {
        // Scenes must be registered before any LoadLevel, which looks names up in this list; the
        // order gives the indices: MainMenu 0, MissionSelection 1, LevelSelection 2, and level1 to
        // level20 as 3 to 22.
        AddScenes();
        Application.platform = RuntimePlatform.Android;
        // This only marks the scene pending. The first frame builds it and calls Awake at its end,
        // so the scripts' Start runs in the frame of the first command. An unknown name prints an
        // error and leaves no scene loaded.
        Application.LoadLevel(args.Length > 0 ? args[0] : "MainMenu");
        Engine.Frame(Step);
        string line;
        // Reading stops at the end of input or once a script calls Application.Quit.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void AddScenes()
    {
        Engine.AddScene("MainMenu", MainMenuScene);
        Engine.AddScene("MissionSelection", MissionSelectionScene);
        Engine.AddScene("LevelSelection", LevelSelectionScene);
        for (int i = 1; i <= 20; i++)
        {
            Engine.AddScene("level" + i, LevelScene);
        }
    }

    public static void Command(string line)
    {
        // Extra spaces give no empty words, and a blank line gives no words at all, so
        // FirstOrDefault yields null and the line is skipped.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The second word is the target of every command; it stays null when the line has only one
        // word.
        string name = words.Length > 1 ? words[1] : null;
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "click":
                // The click runs inside the frame, after new scripts' Start and before Update; a
                // third word, when given, becomes the argument passed to the method.
                Engine.Frame(Step, () => Click(name, words.Length > 2 ? words[2] : null));
                break;
            case "key":
                // Down in this frame, up in the next.
                Engine.Press(Enum.Parse<KeyCode>(name));
                Engine.Frame(Step);
                Engine.Frame(Step);
                break;
            case "wait":
                // Seconds become whole frames: "wait 0.5" gives 0.5 / Step = 30 frames, and "wait
                // 0.01" rounds 0.6 up to 1. The invariant culture makes the decimal separator a
                // dot, and a quit ends the wait early.
                for (int i = (int)Math.Round(float.Parse(name, CultureInfo.InvariantCulture) / Step); i > 0 && !Engine.quit; i--)
                {
                    Engine.Frame(Step);
                }
                break;
            case "enter":
            case "leave":
                // Only an active object with an enabled collider counts, and the first one made
                // wins when names repeat; so the second PaintParking, which LevelScene makes
                // inactive, is never picked while it stays hidden.
                GameObject spot = Find(name, o => o.GetComponent<Collider>() is Collider collider && collider.enabled);
                if (spot == null)
                    Console.WriteLine("nothing to " + words[0] + ": " + name);
                else
                    Engine.Frame(Step, () => Find("Mechanic").SendMessage(words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", spot.GetComponent<Collider>()));
                break;
            case "bump":
                // The hit names the object found by name, and each script on Mechanic that has the
                // method receives it within one frame; if no active object has that name, the
                // hit's gameObject is null.
                Engine.Frame(Step, () => Find("Mechanic").SendMessage("OnControllerColliderHit", new ControllerColliderHit { gameObject = Find(name) }));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// Searches in creation order and returns the first active match, or null; the optional test
    /// adds a further condition, as the collider check of enter and leave does.
    /// </summary>
    public static GameObject Find(string name, Func<GameObject, bool> also = null) =>
        Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && (also == null || also(o)));

    // A button named after the method (PaintButton for PaintButtonPressed) must be showing.
    static void Click(string method, string argument)
    {
        // The button is looked up whether it is shown or not, so a hidden one is reported instead
        // of passing as missing; if no object has that name, no showing check is made.
        GameObject button = Engine.objects.FirstOrDefault(o => o.name == method.Replace("Pressed", ""));
        foreach (MonoBehaviour script in Engine.Scripts())
        {
            // Only public instance methods declared on the script's own type count, and the first
            // active script in creation order that has one gets the click.
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (info == null)
                continue;
            // This check runs only once a script has the method, so a method that no script
            // declares reports that there is no button, even when a hidden button exists.
            if (button != null && !button.activeInHierarchy)
            {
                Console.WriteLine("the button is hidden: " + button.name);
                return;
            }
            // Every parameter gets the same third word converted to its type: a method taking an
            // int, clicked with "3", gets 3, and a method with no parameters ignores the word.
            Engine.Call(script, method, info.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            return;
        }
        Console.WriteLine("no button for " + method);
    }

    static void Show()
    {
        // Output is the scene name, then the active objects as an indented tree, then every saved
        // pref in the key order the sorted dictionary keeps.
        Console.WriteLine("scene " + Application.loadedLevelName);
        // Roots are the objects with no parent; their children print beneath them through the
        // recursive Show.
        foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null))
        {
            Show(root.transform, "  ");
        }
        foreach (var pref in PlayerPrefs.values)
        {
            Console.WriteLine("  pref " + pref.Key + " = " + pref.Value);
        }
    }

    static void Show(Transform shown, string indent)
    {
        // An inactive object is left out together with everything under it, since its children are
        // never reached.
        if (!shown.gameObject.activeSelf)
            return;
        string line = indent + shown.gameObject.name;
        // A position or rotation that is exactly zero is not printed.
        if (!shown.position.Equals(new Vector3()))
            line += " at " + shown.position;
        if (!shown.eulerAngles.Equals(new Vector3()))
            line += " turned " + shown.eulerAngles;
        // A UI Text wins over a TextMesh on the same object, and empty text prints nothing.
        string text = shown.GetComponent<Text>()?.text ?? shown.GetComponent<TextMesh>()?.text;
        if (!string.IsNullOrEmpty(text))
            line += ": " + text;
        Renderer renderer = shown.GetComponent<Renderer>();
        // The conversion of Object to bool makes this a null test.
        if (renderer && renderer.materials.Length > 0)
            line += " materials " + string.Join(", ", renderer.materials.Select(m => m.name));
        // Disabled behaviours, scripts included, are listed by their type names.
        string[] off = shown.gameObject.GetComponents<Behaviour>().Where(b => !b.enabled).Select(b => b.GetType().Name).ToArray();
        if (off.Length > 0)
            line += " (off: " + string.Join(", ", off) + ")";
        Console.WriteLine(line);
        for (int i = 0; i < shown.childCount; i++)
        {
            Show(shown.GetChild(i), indent + "  ");
        }
    }

    /// <summary>
    /// The GameObject constructor adds the object to Engine.objects, so inactive objects are listed
    /// too and can still be found by lookups that skip the active check, such as Click's button
    /// search.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject made = new GameObject(name);
        if (parent)
            made.transform.SetParent(parent.transform);
        made.SetActive(active);
        return made;
    }

    // Every public field of an engine type that the scene left empty: objects named after the
    // field, texts on their own objects, and blank clips and materials named after the field.
    static T Fill<T>(T script) where T : MonoBehaviour
    {
        // Reads the public fields of T, inherited ones included, on the type given at compile time
        // rather than on the script's runtime type.
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            // Fields that already hold a value, such as levelsContent or the objects LevelScene
            // assigns before the call, are kept. Fields of any other type, arrays among them, stay
            // as they are.
            if (field.GetValue(script) != null || type == typeof(Transform))
                continue;
            // A GameObject field gets a new root object named after it; the object starts inactive
            // when its name matches Hidden, so a field whose name contains Fire starts hidden.
            if (type == typeof(GameObject))
                field.SetValue(script, Make(field.Name, null, !Hidden.IsMatch(field.Name)));
            else if (typeof(Component).IsAssignableFrom(type))
                field.SetValue(script, Make(field.Name).AddComponent(type));
            else if (typeof(UnityEngine.Object).IsAssignableFrom(type))
                field.SetValue(script, Activator.CreateInstance(type));
            // Blank clips and materials have no name yet, and neither do the components added
            // above, so each takes the field's name; objects made by Make keep their own.
            if (field.GetValue(script) is UnityEngine.Object asset && asset.name == null)
                asset.name = field.Name;
        }
        return script;
    }

    // Five picker buttons, locked (child 0) until the picker opens them.
    static GameObject[] Buttons(string name) => Enumerable.Range(1, 5).Select(i =>
    {
        GameObject button = Make(name + i);
        // All five start with interactable off, each with a lock child; the names run from name1
        // to name5, so Mission1 to Mission5 or Level1 to Level5.
        button.AddComponent<Button>().interactable = false;
        Make("lock", button);
        return button;
    }).ToArray();

    static Animation Clips(GameObject owner, float length, params string[] names)
    {
        // Each name gets its own state of the given length, so Clips(mechanicObject, 10, ...)
        // yields three 10-second states; the default clip is a separate clip named after the first
        // name.
        Animation animation = owner.AddComponent<Animation>();
        foreach (string name in names)
        {
            animation.AddClip(new AnimationClip { name = name, length = length }, name);
        }
        animation.clip = new AnimationClip { name = names[0], length = length };
        return animation;
    }

    // A job spot: child 0 its marker, child 1 the stand point the mechanic snaps to.
    static GameObject Spot(string name, GameObject parent, int number)
    {
        GameObject spot = Make(name, parent);
        // Number n puts the spot at x = 4n: number 3 gives the spot at (12, 0, 10), its marker at
        // (12, 2, 10) and its stand at (13, 0.5, 9), turned 90 degrees. Children are placed by
        // hand because transforms keep world positions.
        spot.transform.position = new Vector3(4 * number, 0, 10);
        spot.AddComponent<MeshRenderer>();
        spot.AddComponent<BoxCollider>();
        GameObject marker = Make("marker", spot);
        marker.transform.position = spot.transform.position + Vector3.up * 2;
        // Only the markers of spots whose names start with Tyre get the destination tag.
        if (name.StartsWith("Tyre"))
            marker.tag = "destination";
        GameObject stand = Make("stand", spot);
        stand.transform.position = spot.transform.position + new Vector3(1, 0.5f, -1);
        stand.transform.rotation = Quaternion.Euler(0, 30 * number, 0);
        return spot;
    }

    public static void MainMenuScene()
    {
        // The menu scene is one object holding a sound source and the MainMenu script, with every
        // empty field filled.
        GameObject menu = Make("MainMenu");
        menu.AddComponent<AudioSource>();
        Fill(menu.AddComponent<MainMenu>());
    }

    public static void MissionSelectionScene()
    {
        GameObject picker = Make("MissionSelection");
        picker.AddComponent<AudioSource>();
        MissionSelection missions = picker.AddComponent<MissionSelection>();
        // Assigned before Fill, which leaves fields that hold a value alone and never fills
        // arrays.
        missions.levelsContent = Buttons("Mission");
        Fill(missions);
    }

    public static void LevelSelectionScene()
    {
        GameObject picker = Make("MissionFourSelection");
        picker.AddComponent<AudioSource>();
        MissionFourSelection levels = picker.AddComponent<MissionFourSelection>();
        levels.levelsContent = Buttons("Level");
        Fill(levels);
    }

    public static void LevelScene()
    {
        // Two paint spots at numbers 0 and 1, the second made inactive, and one head spot at 2;
        // the other spots follow as roots at numbers 3 to 10.
        GameObject paints = Make("PaintParkings");
        Spot("PaintParking", paints, 0);
        Spot("PaintParking", paints, 1).SetActive(false);
        GameObject heads = Make("HeadParkings");
        Spot("HeadParking", heads, 2);
        string[] spots = { "OilChangeParking", "BonnetParking", "TyreParking", "TyreDropParking", "TyrePickParking", "TyreFinalDropParking", "ToolParking", "HitCollider" };
        for (int i = 0; i < spots.Length; i++)
        {
            Spot(spots[i], null, 3 + i);
        }
        Make("tyre");
        // These tags let the scripts reach the objects through FindGameObjectWithTag, which skips
        // inactive objects.
        Make("instruments").tag = "instruments";
        GameObject paintSound = Make("paintsound");
        paintSound.tag = "paintsound";
        paintSound.AddComponent<AudioSource>().enabled = false;

        GameObject setupObject = Make("GameSetup");
        setupObject.AddComponent<AudioSource>();
        setupObject.AddComponent<TouchScreenController>();
        GameSetup setup = setupObject.AddComponent<GameSetup>();
        setup.statement = "Fix the car before the clock runs out.";
        // Assigned before Fill: the dialog starts hidden, and its text and the inactive btn_Play
        // are its children, so they show only together with it.
        setup.missionStatementDialogue = Make("missionStatementDialogue", null, false);
        setup.levelInstruction = Make("levelInstruction", setup.missionStatementDialogue).AddComponent<Text>();
        Make("btn_Play", setup.missionStatementDialogue, false);
        setup.pauseButton = Make("pauseButton");
        // Fill never fills arrays, so this one is assigned here.
        setup.GamePlayObjects = new[] { setup.pauseButton };
        Fill(setup);
        // _TimeAlarm exists only once Fill has made it, so these components must be added after
        // Fill.
        setup._TimeAlarm.AddComponent<Animator>().enabled = false;
        setup._TimeAlarm.AddComponent<Image>();

        GameObject mechanicObject = Make("Mechanic");
        // The kinematic limb rigidbody and the Animation that Clips adds below are what
        // RagdollEffectHandling switches.
        Make("limbs", mechanicObject).AddComponent<Rigidbody>().isKinematic = true;
        Make("model", mechanicObject);
        mechanicObject.AddComponent<CharacterController>();
        mechanicObject.AddComponent<RagdollEffectHandling>();
        Clips(mechanicObject, 10, "Idle", "Paint", "TyreIdleStanding");
        MechanicPlay mechanic = mechanicObject.AddComponent<MechanicPlay>();
        // Find returns the ToolParking spot made above because that spot is active.
        mechanic.toolparking = Find("ToolParking");
        mechanic.PaintParkings = paints;
        mechanic.HeadParkings = heads;
        Fill(mechanic);
        // AdvanceCharacter and TyrePickCharacter are objects that Fill has just made; each gets
        // its own 4-second clips.
        Clips(mechanic.AdvanceCharacter, 4, "LRStart", "LRepairloop", "LRRepair", "EngineCheck", "BonnetAnim", "OilPour", "Tyresitting", "TyreOpening");
        Clips(mechanic.TyrePickCharacter, 4, "Tyrelifting");
        mechanic.JoyStick.AddComponent<EasyJoystick>();
        // The car's three named materials appear in Show's output.
        mechanic.Car.AddComponent<MeshRenderer>().materials = new[] { new Material { name = "glass" }, new Material { name = "tyres" }, new Material { name = "crashed" } };
        mechanic.CarBonnet.AddComponent<TweenRotation>().enabled = false;
        mechanic.CarBonnet.AddComponent<Animation>().enabled = false;
        mechanic._TweenScale.AddComponent<TweenScale>().enabled = false;
        mechanic._TweenScale.AddComponent<TweenColor>().enabled = false;
        mechanic._arrow.AddComponent<LookAt>().maxCount = 4;

        GameObject camera = Make("MainCamera");
        // The tag lets the scripts find this camera by MainCamera, and CameraFollow is given the
        // mechanic's transform as its target.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 3, -6);
        camera.AddComponent<AudioSource>();
        camera.AddComponent<CameraFollow>().target = mechanicObject.transform;
    }
}
