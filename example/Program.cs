// The start: does the engine's part and no more. It builds the scenes in code, as the engine does from
// its scene files (setting the [SerializeField] fields by name), feeds the mouse, runs the frames on the
// stand-in engine in stubs/ and prints what is on screen as text. Every result comes from src/.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Card colliders go on this layer and drop-area colliders on DropLayer. BuildGame hands both
    /// to the DragSystem as one-bit masks, 1 &lt;&lt; 8 = 256 and 1 &lt;&lt; 9 = 512, so colliders
    /// left on layer 0 fall in neither mask.
    /// </summary>
    const int CardLayer = 8;
    const int DropLayer = 9;

    /// <summary>
    /// Prints the first screen, then answers each line read from standard input until input ends. A
    /// blank line reaches Run's default case.
    /// </summary>
    public static void Main()
    {
        System.Console.Write(Start());
        string line;
        while ((line = System.Console.ReadLine()) != null)
            System.Console.Write(Run(line));
    }

    /// <summary>
    /// Loads Game, runs its first frame and returns the screen.
    /// </summary>
    public static string Start()
    {
        Engine.scenes["Game"] = BuildGame;
        Engine.scenes["DeathScene"] = BuildDeathScene;
        Engine.scenes["WinScene"] = BuildMenu;
        // The mouse starts released at pixel (0, 0), which the camera maps to world (-8.889, -5),
        // the view's lower-left corner.
        Input.mouseHeld = false;
        Input.mousePosition = Vector3.zero;
        // LoadScene only builds and wakes the scene. The Frame after it sends Start and the first
        // Update, so the first screen already shows what those set.
        Engine.LoadScene("Game");
        Engine.Frame();
        return Screen();
    }

    /// <summary>
    /// Carries out one command and returns what it says, then the screen.
    /// </summary>
    public static string Run(string line)
    {
        var words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        // Arguments after the command word are read as floats with the invariant culture, so "1.5"
        // parses in any locale. A word that is not a number becomes NaN and makes count -1, which
        // no counted case matches, so "move 1 x" ends as an unknown command.
        var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
        int count = numbers.Any(float.IsNaN) ? -1 : numbers.Length;
        // Cases match the command word and the number count together, so "move 1" has count 1 and
        // falls to default. An empty line gives a null word and also falls to default.
        switch ((words.FirstOrDefault(), count))
        {
            case ("move", 2):
                Move(numbers[0], numbers[1]);
                break;
            case ("down", 0):
            case ("up", 0):
                Hold(words[0] == "down");
                break;
            // Move, press and release take three separate frames because GetMouseButtonDown needs
            // a frame with the button up before the frame with it down.
            case ("click", 2):
                Move(numbers[0], numbers[1]);
                Hold(true);
                Hold(false);
                break;
            // The button stays held while the pointer moves to the second point, so the release
            // frame happens there.
            case ("drag", 4):
                Move(numbers[0], numbers[1]);
                Hold(true);
                Move(numbers[2], numbers[3]);
                Hold(false);
                break;
            // Any second word matches here, since count is not checked. The button's listeners are
            // called directly, without the mouse, and then one frame runs.
            case ("press", _) when words.Length == 2:
                // Only an active object whose position lies inside the view counts, and the first
                // one with the name is taken. An object with that name but no Button component
                // also gives the message below.
                var button = Engine.objects.FirstOrDefault(o => o.name == words[1] && Shown(o))?.GetComponent<Button>();
                if (button == null)
                    return $"no button {words[1]} is shown\n" + Screen();
                button.onClick.Invoke();
                Frame();
                break;
            case ("wait", 1):
                // Half a frame is taken off the end so that float drift cannot add a frame. For
                // example, wait 1 at time 0.3 sets end to 1.25 and runs ten frames, ending at 1.3.
                // A zero or negative wait runs none.
                float end = Engine.time + numbers[0] - Engine.deltaTime / 2;
                while (Engine.time < end)
                    Frame();
                break;
            default:
                return $"unknown command: {line}\n" + Screen();
        }
        return Screen();
    }

    /// <summary>
    /// Commands give world units. The point is turned into screen pixels through the main camera,
    /// which is what Input.mousePosition holds, and one frame runs so hover messages follow the
    /// move.
    /// </summary>
    static void Move(float x, float y)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        Frame();
    }

    /// <summary>
    /// Each change of the button takes its own frame, since button-down and button-up are read
    /// against the previous frame's state.
    /// </summary>
    static void Hold(bool held)
    {
        Input.mouseHeld = held;
        Frame();
    }

    /// <summary>
    /// A scene loaded at the end of a frame is drawn after its own first frame.
    /// </summary>
    static void Frame()
    {
        // If the frame ended in a scene load, the new scene has only been built and woken. The
        // second frame runs its Start and first Update before the screen is printed.
        var scene = Engine.sceneName;
        Engine.Frame();
        if (Engine.sceneName != scene)
            Engine.Frame();
    }

    static bool Shown(GameObject obj)
    {
        // With the camera at the origin, size 5 and 1600 by 900 pixels, the view spans x from
        // -8.889 to 8.889 and y from -5 to 5. Only the object's position is tested, not its size,
        // so an object centred just outside the view is left out.
        var camera = Camera.main;
        var point = camera.WorldToScreenPoint(obj.transform.position);
        return obj.activeInHierarchy && point.x >= 0 && point.x <= camera.pixelWidth && point.y >= 0 && point.y <= camera.pixelHeight;
    }

    /// <summary>
    /// The scene's name, then a line for each object in view that shows something.
    /// </summary>
    static string Screen()
    {
        var screen = new StringBuilder($"== {Engine.sceneName} ==\n");
        foreach (var obj in Engine.objects.Where(Shown))
        {
            var shows = new List<string>();
            var sprite = obj.GetComponent<SpriteRenderer>();
            if (sprite != null)
            {
                var rotation = obj.transform.rotation;
                // Turns a rotation about z into clockwise degrees. Atan2 gives minus half the
                // counter-clockwise angle, 360 / π doubles it into degrees, and adding 360 before
                // the modulo keeps the result positive. A 90° counter-clockwise turn gives -90 +
                // 360 = 270. Rounding to one place comes first, so 359.96 reads as 0.
                float clockwise = System.MathF.Round(360 + System.MathF.Atan2(-rotation.z, rotation.w) * 360 / System.MathF.PI, 1) % 360;
                // Size is read from the x scale alone, so a stretched sprite reports only its
                // width factor.
                float size = obj.transform.localScale.x;
                shows.Add("sprite " + sprite.sprite.name + (clockwise != 0 ? $" turned {Number(clockwise)}" : "") + (size != 1 ? $" size {Number(size)}" : ""));
            }
            var text = obj.GetComponent<TMP_Text>();
            if (text != null)
                shows.Add($"\"{(text.text ?? "").Trim().Replace("\n", " / ")}\"");
            var image = obj.GetComponent<Image>();
            if (image != null)
                shows.Add("fill " + Number(image.fillAmount));
            var animation = obj.GetComponent<Animation>();
            // Animations and sounds are listed only while they play, which is measured against
            // Engine.time.
            if (animation != null && animation.isPlaying)
                shows.Add("plays " + animation.clip.name);
            var audio = obj.GetComponent<AudioSource>();
            if (audio != null && audio.isPlaying)
                shows.Add("sound " + audio.clip.name);
            if (obj.GetComponent<Button>() != null)
                shows.Add("button");
            var position = obj.transform.position;
            // Objects that show none of these, such as a bare holder, print no line. The position
            // printed is the world position.
            if (shows.Count > 0)
                screen.Append($"{obj.name} ({Number(position.x)}, {Number(position.y)}): {string.Join(", ", shows)}\n");
        }
        return screen.ToString();
    }

    /// <summary>
    /// Rounds to three places and drops trailing zeros, so 2.5000 prints as 2.5. Adding 0f turns -0
    /// into 0, so a value rounded from -0.0001 prints "0", not "-0".
    /// </summary>
    static string Number(float value) => (System.MathF.Round(value, 3) + 0f).ToString("0.###", CultureInfo.InvariantCulture);

    static void BuildGame()
    {
        BuildCamera();
        // Change's arguments run warmth, food, energy, shelter, minutes, hours, text. Burning
        // Firewood, for example, gives +30 warmth and takes 30 minutes.
        var cards = new List<ScriptableCard>
        {
            Card("Firewood", Change(30, 0, 0, 0, 30, 0, "The fire crackles."), Change(0, 1, 0, 0, 10, 0, "You chewed on firewood."),
                Change(0, 0, 0, 10, 0, 1, "You patched the wall with firewood.")),
            Card("Berries", Change(2, 0, 0, 0, 5, 0, "The berries sizzle."), Change(0, 20, 0, 0, 15, 0, "You ate the berries."),
                Change(0, 0, 0, 1, 10, 0, "Berries make poor mortar.")),
            Card("Plank", Change(15, 0, 0, 0, 30, 0, "The plank burns slowly."), Change(0, 0, 0, 0, 5, 0, "Splinters."),
                Change(0, 0, 0, 25, 0, 2, "You nailed the plank to the wall.")),
        };

        var clock = Sprite("Clock", 6, 3.5f);
        // Both hands are children at offset (0, 0), so they sit at the clock's position (6, 3.5).
        Set(clock.AddComponent<Clock>(), ("shortArrow", Sprite("ShortHand", 0, 0, clock.transform)),
            ("longArrow", Sprite("LongHand", 0, 0, clock.transform)), ("startHour", 8), ("daysToWin", 7));
        Text("DayCounter", 6, 2).gameObject.AddComponent<DayCounter>();
        Text("TextBox", -4, 4).gameObject.AddComponent<TextBox>();

        // The four bars stand at x = -7, one unit apart: Warmth at y 1.5, Food at 0.5, Energy at
        // -0.5 and Shelter at -1.5.
        var bars = new[] { "Warmth", "Food", "Energy", "Shelter" }.Select((stat, i) => Bar(stat, -7, 1.5f - i)).ToArray();
        Set(new GameObject("Player").AddComponent<PlayerManager>(),
            ("temperatureCapacity", 100f), ("hungerCapacity", 100f), ("energyCapacity", 100f), ("buildingHealthCapacity", 100f),
            ("startTemperature", 80f), ("startHunger", 80f), ("startEnergy", 80f), ("startBuildingHealth", 80f),
            ("temperatureProgressbar", bars[0]), ("hungerProgressbar", bars[1]), ("energyProgressbar", bars[2]),
            ("buildingHealthProgressbar", bars[3]), ("temperatureFallPerMinute", 0.02f), ("hungerFallPerMinute", 0.005f));

        // The card prefab lies under an inactive holder, so it never runs itself.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        // The card is a 0.8 by 1.2 box on CardLayer. Its picture, title and tooltip are children,
        // so any Instantiate of the card copies them too.
        var card = Make("Card", 0, 0, prefabs.transform);
        Box(card, 0.8f, 1.2f, CardLayer);
        var picture = Sprite("Picture", 0, 0, card.transform);
        var title = Text("Title", 0, 0.4f, picture.transform);
        var tooltip = Make("Tooltip", 0, 1.2f, card.transform);
        // The tooltip starts inactive and holds the "Time" text that CardTemplate gets as its text
        // field.
        tooltip.SetActive(false);
        var template = Set(card.AddComponent<CardTemplate>(), ("renderer", picture.GetComponent<SpriteRenderer>()),
            ("text", Text("Time", 0, 0, tooltip.transform)), ("titleText", title));
        Set(new GameObject("CardManager").AddComponent<CardManager>(), ("templateCard", template));

        // hand is declared before the scroll buttons so their click lambdas can capture it. It is
        // assigned in the next statement, before any command can run a click.
        HandSystem hand = null;
        var left = Button("ScrollLeft", -4, -3.5f, () => hand.Scroll(-1));
        var right = Button("ScrollRight", 1, -3.5f, () => hand.Scroll(1));
        hand = Set(Make("Hand", 0, -3.5f).AddComponent<HandSystem>(), ("debugStartingHand", cards), ("debugHand", true),
            ("scrollButtonLeft", left), ("scrollButtonRight", right));
        Set(new GameObject("DragSystem").AddComponent<DragSystem>(), ("dropLayer", (LayerMask)(1 << DropLayer)),
            ("cardLayer", (LayerMask)(1 << CardLayer)), ("handSystem", hand), ("hoverPlacement", new Vector2(0, -1.5f)), ("scaleChange", 1.5f));

        // The three drop areas are 2 by 2 boxes at y = 1 and x = -3, 0 and 3, so their edges meet
        // at x = -1 and x = 1. Each area plays its own one-second clip.
        DropArea("Fire", -3, Action.Burn, "Crackle");
        DropArea("Pot", 0, Action.Eat, "Slurp");
        DropArea("Wall", 3, Action.Fortify, "Hammer");

        // The pile, bed and teddy boxes lie on layer 0, outside both drag masks. They still get
        // mouse messages, because the engine tests the pointer against every layer.
        var pile = Sprite("Pile", 5, -1);
        Box(pile, 1.5f, 1.5f, 0);
        // The scavenge change takes 20 warmth and 5 energy and lasts one hour. cardTemplate is the
        // prefab object itself.
        Set(pile.AddComponent<ScavengeSystem>(), ("soundVolume", 1f), ("clip", new AudioClip { name = "Rustle", length = 0.5f }),
            ("possibleCards", cards), ("cardTemplate", card), ("handSystem", hand), ("minCardAmount", 1), ("maxCardAmount", 4),
            ("statsChange", Change(-20, 0, -5, 0, 0, 1, "You scavenged in the cold.")));

        var bed = Sprite("Bed", 5, -3);
        Box(bed, 1.5f, 1, 0);
        Set(bed.AddComponent<SleepSystem>(), ("soundVolume", 1f), ("clip", new AudioClip { name = "Snore", length = 2 }),
            ("statsChange", Change(15, 0, 50, 0, 0, 12, "You slept for twelve hours.")));

        // The light has no collider, so the pointer never lands on it; the teddy's script holds
        // both animations.
        var light = Sprite("Light", 7, 0);
        var teddy = Sprite("Teddy", 7, -2);
        Box(teddy, 1, 1, 0);
        Set(teddy.AddComponent<TeddyLegoEasterEgg>(), ("teddyAnimation", Animate(teddy, "Wave")), ("lightAnimation", Animate(light, "Flicker")));
    }

    static void BuildDeathScene()
    {
        // The death scene is the menu plus a DeathReason text at (0, 1), which its DeathReasonUI
        // gets as uiText.
        BuildMenu();
        var text = Text("DeathReason", 0, 1);
        Set(text.gameObject.AddComponent<DeathReasonUI>(), ("uiText", text));
    }

    static void BuildMenu()
    {
        BuildCamera();
        var menu = new GameObject("Menu").AddComponent<MenuManager>();
        Button("Retry", 0, -1, () => menu.LoadScene("Game"));
    }

    /// <summary>
    /// The camera sits at the origin with the default size, which fixes the view that Shown and
    /// Move rely on.
    /// </summary>
    static void BuildCamera() => new GameObject("Main Camera").AddComponent<Camera>();

    static ScriptableCard Card(string name, StatsChange burn, StatsChange eat, StatsChange fortify) =>
        new ScriptableCard { name = name, image = new Sprite { name = name }, burnAction = burn, eatAction = eat, fortifyAction = fortify };

    static StatsChange Change(int warmth, int food, int energy, int shelter, int minutes, int hours, string text) =>
        new StatsChange { TemperatureChange = warmth, HungerChange = food, EnergyChange = energy, BuildingChange = shelter,
            Minutes = minutes, Hours = hours, TextboxText = text };

    static Progressbar Bar(string stat, float x, float y)
    {
        // Each bar is a 2 by 0.6 box on layer 0, with an Image whose fill shows the stat.
        var bar = Make(stat + "Bar", x, y);
        Box(bar, 2, 0.6f, 0);
        var info = Text(stat + "Info", 0, 0, bar.transform);
        info.text = stat;
        // The label starts hidden and is handed to HoverText as its infoText, with offset (1,
        // 0.5).
        info.gameObject.SetActive(false);
        Set(bar.AddComponent<HoverText>(), ("infoText", info.transform), ("offset", new Vector2(1, 0.5f)));
        return Set(bar.AddComponent<Progressbar>(), ("image", bar.AddComponent<Image>()));
    }

    static void DropArea(string name, float x, Action action, string sound)
    {
        var area = Sprite(name, x, 1);
        Box(area, 2, 2, DropLayer);
        Set(area.AddComponent<DropArea>(), ("soundVolume", 1f), ("clip", new AudioClip { name = sound, length = 1 })).action = action;
    }

    /// <summary>
    /// Buttons get no collider or sprite, so the pointer never hits them. The press command calls
    /// their listeners directly.
    /// </summary>
    static GameObject Button(string name, float x, float y, System.Action click)
    {
        var button = Make(name, x, y);
        button.AddComponent<Button>().onClick.AddListener(click);
        return button;
    }

    static Animation Animate(GameObject obj, string clip)
    {
        var animation = obj.AddComponent<Animation>();
        animation.clip = new AnimationClip { name = clip, length = 1 };
        return animation;
    }

    static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        var obj = new GameObject(name);
        // parent is set before localPosition, so x and y are taken relative to the parent. With no
        // parent they are world coordinates.
        obj.transform.parent = parent;
        obj.transform.localPosition = new Vector3(x, y, 0);
        return obj;
    }

    static GameObject Sprite(string name, float x, float y, Transform parent = null)
    {
        var obj = Make(name, x, y, parent);
        obj.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return obj;
    }

    static TextMeshProUGUI Text(string name, float x, float y, Transform parent = null) =>
        Make(name, x, y, parent).AddComponent<TextMeshProUGUI>();

    /// <summary>
    /// The size is in local units, and the collider multiplies it by the object's scale when it
    /// tests overlap.
    /// </summary>
    static void Box(GameObject obj, float width, float height, int layer)
    {
        obj.layer = layer;
        obj.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    /// <summary>
    /// Sets fields by name, public or serialized, as the engine does when it loads a scene.
    /// </summary>
    static T Set<T>(T target, params (string field, object value)[] values)
    {
        // A name with no such instance field makes GetField return null, and the SetValue call
        // then throws. A value of the wrong type also makes SetValue throw. Either way the scene
        // build stops.
        foreach (var (field, value) in values)
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        return target;
    }
}
