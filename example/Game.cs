// The start: Unity's part for the game's one scene. It builds the scene in code, steps frames of 1/30 s,
// turns typed commands into taps, swipes, the Escape key and ball contacts, and prints what the screen shows.
using System;
using System.Linq;
using UnityEngine;

public class Game
{
    /// <summary>
    /// Each Frame advances the game clock by this much, so "wait 1" runs 30 frames and the default
    /// 0.2 s swipe runs 6 drag frames.
    /// </summary>
    const float FrameTime = 1 / 30f;
    /// <summary>
    /// Screen point, in pixels, where every swipe presses down; the swipe's DX and DY are added to
    /// it.
    /// </summary>
    static readonly Vector2 touchStart = new Vector2(240, 100);
    /// <summary>
    /// Tap lets these buttons through only while UI_Mode is shown.
    /// </summary>
    static readonly string[] modeButtons = { "Play", "Tutorial", "UmissUloose", "UnderMin", "LivesRemain", "Back" };

    public UIManager ui;
    public LevelManager level;
    public BasketBallPlayer2 player;
    public AudioController audio;
    public MyCamera view;
    Transform hoop;
    GameObject touchArea;
    Collider net, floor;
    Transform[] windows;

    /// <summary>
    /// The screen size is set before the scene is built so the scripts see it in their first calls.
    /// The one Frame then gives the active behaviours their Awake, OnEnable, Start and first Update
    /// before the first Show.
    /// </summary>
    public Game()
    {
        Screen.width = 480;
        Screen.height = 800;
        Application.Open(Build);
        Frame();
    }

    static void Main()
    {
        var game = new Game();
        Console.WriteLine(game.Show());
        // Reads commands until input ends, echoing each after "> " and printing the screen after
        // it.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine("> " + line);
            game.Run(line);
            Console.WriteLine(game.Show());
        }
    }

    /// <summary>
    /// Objects made inactive here are skipped by FindObjectsOfType, so their scripts get no Awake
    /// until something activates them.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, float z = 0, string tag = "Untagged", bool active = true)
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.position = new Vector3(x, y, z);
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// Runs again, through Application.Open, whenever a script reloads the level, so every field
    /// below then points at fresh objects and the ball pool starts empty.
    /// </summary>
    void Build()
    {
        PoolManager.Pools["Ball"] = new SpawnPool();
        audio = Make("tk2dCamera0").AddComponent<AudioController>();
        audio.mainSound = Make("Music").AddComponent<AudioSource>();
        audio.hitSound = Make("Hit sound").AddComponent<AudioSource>();
        // Frame tests ball paths against this position to detect a basket.
        hoop = Make("Hoop", 0, 10, 0).AddComponent<Target>().transform;
        net = Make("Net", 0, 10, 0, "Net").AddComponent<Collider>();
        floor = Make("Floor", tag: "Floor").AddComponent<Collider>();
        view = Make("Camera", 0, 7, -24).AddComponent<MyCamera>();
        touchArea = Make("Touch area");
        touchArea.AddComponent<TouchInput>().bestSwipe = 40;

        // Inactive and kinematic, so neither the physics step nor Frame moves or checks this
        // object itself.
        var ball = Make("Ball", active: false);
        ball.AddComponent<Rigidbody>().isKinematic = true;
        ball.AddComponent<BallScript>().ParticleEffect = Make("Effect", active: false);

        var body = Make("Player", tag: "BasketBallPlayer2");
        body.AddComponent<Animator>();
        body.AddComponent<Test>();
        player = body.AddComponent<BasketBallPlayer2>();
        player.initialBallTransform = Make("Ball in hand", 0, 3, -9).transform;
        player.Target = hoop;
        player.BBPlayerPositions = new[] { Make("Spot 0", 0, 0, -10), Make("Spot 1", 3, 0, -9), Make("Spot 2", -3, 0, -9), Make("Spot 3", 6, 0, -7), Make("Spot 4", -6, 0, -7) }
            .Select(spot => spot.transform).ToArray();
        player.powerSlider = Make("Power slider").AddComponent<UISlider>();
        player.ballRef = ball.transform;

        ui = Make("UIManager").AddComponent<UIManager>();
        // Only UI_Home starts active. The array order fixes the indices used below, and Tap and
        // Show look at these six objects only.
        windows = new[] { "UI_Home", "UI_Mode", "UI_Play", "UI_Pause", "UI_GameComplete", "Tute_Window" }
            .Select(name => Make(name, active: name == "UI_Home").transform).ToArray();
        ui.UI_Home = windows[0];
        ui.UI_Mode = windows[1];
        ui.UI_Play = windows[2];
        ui.UI_Pause = windows[3];
        ui.UI_GameComplete = windows[4];
        ui.Tute_Window = windows[5].gameObject;
        ui.textMiss = Make("textMiss").AddComponent<TextMesh>();
        ui.textUnder = Make("textUnder").AddComponent<TextMesh>();
        ui.textLives = Make("textLives").AddComponent<TextMesh>();
        ui.RealPlayer = body.transform;

        level = Make("LevelManager").AddComponent<LevelManager>();
        level.BallLeft = Make("BallLeft").AddComponent<TextMesh>();
        var time = Make("Time");
        // Parented under UI_Play so that Show can find it with FindChild.
        time.transform.parent = ui.UI_Play;
        level.TimerControl = time.AddComponent<TextMesh>();
        level.ballRef = ball.transform;
    }

    public void Run(string command)
    {
        // Empty words from repeated spaces are dropped. Number parses the word at an index with
        // float.Parse or falls back to the given default, so a word that is not a number throws.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int index, float otherwise) => words.Length > index ? float.Parse(words[index]) : otherwise;
        switch (words.FirstOrDefault())
        {
            // tap needs a name: without one, words[1] is out of range and throws.
            case "tap": Tap(words[1]); break;
            case "swipe": Swipe(Number(1, 0), Number(2, 0), Number(3, 0.2f)); break;
            case "wait": Wait(Number(1, 1)); break;
            // The key is held for exactly one frame, so only that frame's
            // Input.GetKey(KeyCode.Escape) sees it.
            case "escape":
                Input.heldKey = KeyCode.Escape;
                Frame();
                Input.heldKey = KeyCode.None;
                break;
            default: Console.WriteLine("commands: tap NAME, swipe DX DY [SECONDS], wait SECONDS, escape"); break;
        }
    }

    void Tap(string button)
    {
        // Maps each button to the windows it sits on. Restart, for example, works from UI_Pause,
        // UI_GameComplete or Tute_Window, and an unknown name gets an empty list and is never
        // sent.
        var on = modeButtons.Contains(button) ? new[] { "UI_Mode" } : button == "Pause" ? new[] { "UI_Play" } : button == "Continue" ? new[] { "UI_Pause" }
            : button is "Restart" or "Menu" ? new[] { "UI_Pause", "UI_GameComplete", "Tute_Window" } : new string[0];
        // The tap reaches UIManager as a message such as OnPlay only if one of those windows is
        // active.
        if (windows.Any(w => w.gameObject.activeSelf && on.Contains(w.gameObject.name)))
            ui.gameObject.SendMessage("On" + button);
        else
            Console.WriteLine(button + " is not on the screen");
        // Every tap, sent or not, is followed by 3 frames (0.1 s rounded to frames).
        Wait(0.1f);
    }

    void Swipe(float dx, float dy, float seconds)
    {
        Input.touch.position = touchStart;
        touchArea.SendMessage("OnPress", true);
        // There is at least one drag frame: 0.2 s gives 6, 1.5 s gives 45, and 0 gives 1.
        int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
        // Each frame comes before its drag, and each drag moves the touch to i/frames of the way,
        // so the deltas add up to exactly (dx, dy); swipe 0 320 over 6 frames sends about 53.3 per
        // drag.
        for (int i = 1; i <= frames; i++)
        {
            Frame();
            var last = Input.touch.position;
            Input.touch.position = touchStart + new Vector2(dx, dy) * ((float)i / frames);
            touchArea.SendMessage("OnDrag", Input.touch.position - last);
        }
        // The release is followed by one more frame so the scripts react to it before the command
        // ends.
        touchArea.SendMessage("OnPress", false);
        Frame();
    }

    void Wait(float seconds)
    {
        // Rounds to whole frames, so a wait under half a frame, such as 0.01 s, runs none.
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
            Frame();
    }

    void Frame()
    {
        // Positions of the bodies already in flight are taken before the step. This lets their
        // movement over the frame be checked for net and floor contacts, which the physics step
        // never produces. A body launched during this step is first checked on the next frame.
        var flying = UnityEngine.Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic).Select(b => (body: b, from: b.transform.position)).ToArray();
        Application.Step(FrameTime);
        foreach (var (body, from) in flying)
        {
            var to = body.transform.position;
            // Point where the straight line between the two positions crosses the hoop's height,
            // relative to the hoop. For example, from.y 10.5 and to.y 9.5 with the hoop at 10 give
            // t = 0.5, the midpoint.
            var through = Vector3.Lerp(from, to, (from.y - hoop.position.y) / (from.y - to.y)) - hoop.position;
            // Only a downward crossing within 0.75 of the hoop's centre, measured horizontally,
            // counts as a basket; a ball rising through the hoop does not.
            if (from.y >= hoop.position.y && to.y < hoop.position.y && Mathf.Sqrt(through.x * through.x + through.z * through.z) <= 0.75f)
                body.gameObject.SendMessage("OnTriggerEnter", net);
            // A body still above height 0 flies on; one at or below it is stopped, set on the
            // floor and sent a floor contact, even in the frame it scored.
            if (to.y > 0)
                continue;
            body.isKinematic = true;
            body.velocity = Vector3.zero;
            body.transform.position = new Vector3(to.x, 0, to.z);
            body.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = floor });
        }
    }

    public string Show()
    {
        // The timer is listed only while both UI_Play and its Time child are active.
        bool timer = ui.UI_Play.gameObject.activeSelf && ui.UI_Play.FindChild("Time").gameObject.activeSelf;
        var shown = string.Join(", ", windows.Where(w => w.gameObject.activeSelf).Select(w => w.gameObject.name));
        var text = $"{Time.time:F1} s | {shown}{(timer ? " + Time " + level.TimerControl.text : "")} | BallLeft {level.BallLeft.text} | power {player.powerSlider.sliderValue:F2}"
            + $" | music {(audio.mainSound.isPlaying ? "on" : "off")} | player at {player.transform.position}";
        // Best scores are shown only on the mode screen.
        if (ui.UI_Mode.gameObject.activeSelf)
            text += $"\n  best: textMiss {ui.textMiss.text}, textUnder {ui.textUnder.text}, textLives {ui.textLives.text}";
        return text;
    }
}
