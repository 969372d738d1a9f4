/*
 * Runs the game's scripts without the editor, feeding them typed commands as player input. Main
 * sets the invariant culture, registers the Menu and Game builders with SceneManager, loads Menu
 * and runs one frame. It then passes each input line to Run. Most commands set Input state or call
 * into a script, then run one or more Engine frames. Each frame clears keys and the mouse button,
 * so a key or click lasts exactly one frame, while an axis value stays until it is set again. Show
 * prints what the scene holds now.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does Unity's part: builds the Menu and Game scenes as the editor would, reads typed commands as
/// the player's input, one a line, and runs the frames on the stand-in engine.
/// </summary>
public static class Program
{
    /// <summary>
    /// Layer number given to the floor. The player's ground mask is the single bit 1 &lt;&lt; 8 =
    /// 256, so the ground check sees the floor and no other collider.
    /// </summary>
    const int Ground = 8;

    public static void Main()
    {
        // Makes every number the scripts and Show format or parse use '.' as the decimal mark.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Start()
    {
        SceneManager.scenes["Menu"] = Menu;
        SceneManager.scenes["Game"] = Game;
        SceneManager.LoadScene("Menu");
        // This first frame runs Start on the menu scripts, after Menu has filled their fields and
        // before the first command is read.
        Frames(1);
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // A blank line splits into no words, so FirstOrDefault gives null and nothing happens.
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "key":
                    // Only names in the stub KeyCode enum parse. Engine.Frame clears keysDown at
                    // the end of this frame, so the key is seen as pressed once.
                    Input.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
                    Frames(1);
                    break;
                case "click":
                    Input.leftButtonDown = true;
                    Frames(1);
                    break;
                case "axis":
                    // The axis name is every word between the command and the last word, so "axis
                    // Mouse X 2" sets "Mouse X" to 2. No frame runs, and the value holds until it
                    // is changed.
                    Input.axes[string.Join(' ', words[1..^1])] = float.Parse(words[^1], CultureInfo.InvariantCulture);
                    break;
                case "wait":
                    // Turns seconds into frames of Time.deltaTime: "wait 0.5" gives 0.5 / 0.02 =
                    // 25 frames.
                    Frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime));
                    break;
                case "call":
                    Call(Find(words[1]), words[2], words[3..]);
                    Frames(1);
                    break;
                case "hover":
                    // Every enter handler on the object gets an empty event and no frame runs, so
                    // any change shows on the next frame or on show.
                    Array.ForEach(Find(words[1]).GetComponents<IPointerEnterHandler>(), h => h.OnPointerEnter(new PointerEventData()));
                    break;
                case "leave":
                    Array.ForEach(Find(words[1]).GetComponents<IPointerExitHandler>(), h => h.OnPointerExit(new PointerEventData()));
                    break;
                case "show":
                    Show();
                    break;
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }
        }
        catch (Exception e)
        {
            // Reflection calls in Call wrap a script's exception in an outer one, so the inner
            // message is printed when there is one. Any failure, including a missing word, is
            // reported and the read loop goes on.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// GameObject.Find sees only objects that are active in the hierarchy.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no object " + name);

    /// <summary>What a UI control does: sets the property, or calls the public method, of that name.</summary>
    static void Call(GameObject target, string member, string[] values)
    {
        // Picks the first component whose type has a public member of that name, in the order the
        // components were added.
        var component = target.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetMember(member).Length > 0)
            ?? throw new ArgumentException("no member " + member);
        // Converts the i-th word after the member name to the needed type; a missing word fails
        // with an index error that Run reports.
        object Value(int i, Type type) => Convert.ChangeType(values[i], type, CultureInfo.InvariantCulture);
        if (component.GetType().GetProperty(member) is { } property)
        {
            property.SetValue(component, Value(0, property.PropertyType));
            return;
        }
        var method = component.GetType().GetMethod(member);
        // Each parameter takes the next word in order; extra words are ignored.
        method.Invoke(component, method.GetParameters().Select((p, i) => Value(i, p.ParameterType)).ToArray());
    }

    static GameObject Place(string name, Vector3 position, Transform parent = null)
    {
        var g = new GameObject(name);
        // Uses Object's bool conversion, so a null parent leaves the object at the root.
        if (parent)
        {
            g.transform.SetParent(parent);
        }
        // Set after parenting, so the value is taken as a world position and turned into a local
        // one under the parent.
        g.transform.position = position;
        return g;
    }

    static T Solid<T>(string name, string tag, Vector3 position, Vector3 size) where T : Collider
    {
        var c = Place(name, position).AddComponent<T>();
        c.gameObject.tag = tag;
        c.size = size;
        return c;
    }

    static void Menu()
    {
        var menu = new GameObject("Menu").AddComponent<MenuManager>();
        // The mixer exposes only MasterVolume, so SetFloat on any other name returns false.
        menu.audioMixer = new AudioMixer("MasterVolume");
        menu.volumeSlider = new GameObject("Volume").AddComponent<Slider>();
        // AddComponent has already run Awake on MenuManager before these fields are set; its
        // Start, on the next frame, sees them filled.
        menu.volumeSlider.value = 1;
        menu.low = QualityToggle("Low", menu.ClickLow);
        menu.medium = QualityToggle("Medium", menu.ClickMedium);
        menu.high = QualityToggle("High", menu.ClickHigh);
        var play = new GameObject("Play").AddComponent<ButtonHighlighter>();
        play.hover = Place("Hover", Vector3.zero, play.transform);
        // Hidden at first, so GameObject.Find("Hover") returns null until a pointer-enter handler
        // shows it; Show reports this as "hover shown".
        play.hover.SetActive(false);
    }

    static Toggle QualityToggle(string name, Action click)
    {
        var toggle = new GameObject(name).AddComponent<Toggle>();
        // The listener ignores the new value: any change made through isOn calls click, but
        // SetIsOnWithoutNotify does not.
        toggle.onValueChanged.AddListener(_ => click());
        return toggle;
    }

    /// <summary>
    /// The player starts at the origin facing +Z, where the keys lie in a row at eye height, key 1
    /// nearest. Door 1 is a quarter turn right, door 2 behind and door 3 to the left; the drawer and
    /// the box lie on the floor before doors 1 and 3, and the exit is ahead beyond the keys.
    /// </summary>
    static void Game()
    {
        // Added first, so its Awake sets Main._instance before any later component is built.
        new GameObject("Main").AddComponent<global::Main>();
        var ui = new GameObject("UI").AddComponent<UIManager>();
        // Gives each private [SerializeField] field of UIManager its own object, carrying a new
        // component of the field's type. The field type must therefore be a Component.
        foreach (var field in typeof(UIManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.IsDefined(typeof(SerializeField))))
        {
            var part = new GameObject(field.Name);
            var component = part.AddComponent(field.FieldType);
            field.SetValue(ui, component);
            // pauseCanvas stays active but transparent and not interactable. Every other part is
            // deactivated.
            if (component is CanvasGroup canvas && field.Name == "pauseCanvas")
            {
                (canvas.alpha, canvas.interactable) = (0, false);
            }
            else
            {
                part.SetActive(false);
            }
        }

        // A 1 by 2 by 1 box centred at y = 1, so its bottom rests on the floor's top at y = 0.
        var player = Solid<CharacterController>("Player", "Player", new Vector3(0, 1, 0), new Vector3(1, 2, 1));
        var movement = player.gameObject.AddComponent<PlayerMovement>();
        movement.controller = player;
        // The ground check sits at world (0, 0, 0), the player's feet, and moves with the player
        // as a child.
        movement.groundCheck = Place("GroundCheck", Vector3.zero, player.transform).transform;
        movement.groundMask = 1 << Ground;
        // ~0 sets every bit, so interaction rays can hit colliders on any layer.
        player.gameObject.AddComponent<PlayerInteraction>().mask = ~0;
        // Eye height 1.6 as a child of the player, so the camera follows the body's moves and yaw;
        // MouseLook pitches it.
        var view = Place("Camera", new Vector3(0, 1.6f, 0), player.transform);
        view.tag = "MainCamera";
        view.AddComponent<Camera>();
        view.AddComponent<MouseLook>().playerBody = player.transform;
        // A 40 by 40 slab whose top face is at y = 0.
        Solid<BoxCollider>("Floor", "Untagged", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40)).gameObject.layer = Ground;

        var keys = new GameObject("KeyManager").AddComponent<KeyManager>();
        (keys.key1Prefab, keys.key2Prefab, keys.key3Prefab) = (KeyPrefab(1), KeyPrefab(2), KeyPrefab(3));
        (keys._1keyPos, keys._2keyPos, keys._3keyPos) = (KeySpots(1), KeySpots(2), KeySpots(3));

        // Door i uses entry i - 1: right (+X), behind (-Z), left (-X).
        var doorPositions = new[] { new Vector3(4, 1, 0), new Vector3(0, 1, -4), new Vector3(-4, 1, 0) };
        for (int i = 1; i <= 3; i++)
        {
            // keyIndex pairs door i with the key whose Key component holds the same index.
            var door = Solid<BoxCollider>("Door" + i, "Door", doorPositions[i - 1], new Vector3(1, 2, 1)).gameObject.AddComponent<DoorOpener>();
            door.keyIndex = i;
            door.doorRotator = Place("Rotator" + i, doorPositions[i - 1], door.transform);
            door.doorRotator.AddComponent<Animator>();
        }
        // The drawer sits on the floor halfway to door 1, and the box halfway to door 3.
        var drawer = Solid<BoxCollider>("Drawer", "Drawer", new Vector3(1.5f, 0.3f, 0), Vector3.one * 0.6f).gameObject;
        drawer.AddComponent<Animator>();
        drawer.AddComponent<Drawer>();
        // Each frame, the Engine moves the box by its Rigidbody velocity, stopping at solid boxes.
        var box = Solid<BoxCollider>("Box", "RigidBody", new Vector3(-1.5f, 0.3f, 0), Vector3.one * 0.6f).gameObject;
        box.AddComponent<Rigidbody>();
        box.AddComponent<RigidBodyInteract>();
        // A trigger: the player's CharacterController.Move sends it OnTriggerEnter when it enters
        // the box.
        var exit = Solid<BoxCollider>("Exit", "Untagged", new Vector3(0, 1, 10), new Vector3(2, 2, 1));
        exit.isTrigger = true;
        exit.gameObject.AddComponent<TriggerExit>();

        var clock = Place("Clock", new Vector3(0, 3, -5)).AddComponent<ClockBehavior>();
        clock.HourPointer = Place("HourPointer", clock.transform.position, clock.transform);
        clock.MinutePointer = Place("MinutePointer", clock.transform.position, clock.transform);
        new GameObject("FPS").AddComponent<FPSCounter>();
        Place("Spinner", new Vector3(3, 1, -3)).AddComponent<Rotate>().Y = 1;
    }

    static GameObject KeyPrefab(int index)
    {
        var key = Solid<BoxCollider>("Key" + index, "Key", Vector3.zero, Vector3.one * 0.3f);
        key.isTrigger = true;
        key.gameObject.AddComponent<Key>().keyIndex = index;
        // The template leaves the scene, so it is neither found nor updated. Its Awake has already
        // run, though.
        return Engine.Prefab(key.gameObject);
    }

    static List<GameObject> KeySpots(int index) =>
        Enumerable.Range(2 * index, 2).Select(z => Place("KeySpot" + index, new Vector3(0, 1.6f, z))).ToList();

    static void Show()
    {
        // The saved quality reads 0 until something stores it, since PlayerPrefs.GetInt defaults
        // to 0.
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, quality {QualitySettings.GetQualityLevel()}, saved {PlayerPrefs.GetInt("QualitySettingPreference")}, cursor {Cursor.lockState}, labels: {string.Join(", ", GUI.labels)}");
        // MenuManager exists only in the Menu scene and MouseLook only in Game, so each call
        // prints one scene's block.
        foreach (var menu in Object.FindObjectsOfType<MenuManager>())
        {
            // Prints the MasterVolume parameter as stored in the mixer, in decibels.
            menu.audioMixer.GetFloat("MasterVolume", out var volume);
            Console.WriteLine($"MasterVolume {volume:F2} dB, low {menu.low.isOn}, medium {menu.medium.isOn}, high {menu.high.isOn}, hover shown {GameObject.Find("Hover") != null}");
        }
        foreach (var look in Object.FindObjectsOfType<MouseLook>())
        {
            var body = look.playerBody;
            // Yaw is read from the player body and pitch from the camera, matching how MouseLook
            // splits the turn.
            Console.WriteLine($"player {body.position} yaw {body.localEulerAngles.y:F0} pitch {look.transform.localEulerAngles.x:F0}, sensitivity {look.mouseSensitivity}, paused {(global::Main._instance.pause)}");
            // Lists each active CanvasGroup with its alpha, and each active RawImage by name;
            // inactive objects are skipped by FindObjectsOfType.
            var shown = Object.FindObjectsOfType<CanvasGroup>().Select(c => $"{c.name} {c.alpha:F2}").Concat(Object.FindObjectsOfType<RawImage>().Select(r => r.name));
            Console.WriteLine("shown: " + string.Join(", ", shown));
            // An animator counts as open when either of the two bools names is true.
            var open = Object.FindObjectsOfType<Animator>().Where(a => a.GetBool("Open") || a.GetBool("isOpen")).Select(a => a.name);
            var clock = Object.FindObjectsOfType<ClockBehavior>()[0];
            Console.WriteLine($"open: {string.Join(", ", open)}; box {Object.FindObjectsOfType<Rigidbody>()[0].transform.position}; hands {clock.HourPointer.transform.localEulerAngles.z:F1} {clock.MinutePointer.transform.localEulerAngles.z:F1}; spinner {Object.FindObjectsOfType<Rotate>()[0].transform.localEulerAngles.y:F0}");
        }
    }
}
