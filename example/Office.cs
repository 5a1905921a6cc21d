// The example: does Unity's part for the game and no more. It builds the scenes in code, runs the frames,
// feeds the keys typed and hands collisions on to the scripts. Start: dotnet run --project example
// The clips are placeholders with a name and a length; there is no art.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public static class Office
{
    /// <summary>
    /// Prints the opening status, then runs each line read from standard input as one command and
    /// prints its result, until input ends.
    /// </summary>
    static void Main()
    {
        Start();
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.WriteLine(Do(line));
    }

    // Registers the scenes, loads "Office Scene" and runs its first frames.
    public static void Start()
    {
        // Load calls the builder registered under a name. The three ending scenes share
        // BuildEnding, so a LoadScene of any of them from a script rebuilds the same button sound
        // and Ending script when it is applied at the end of a frame.
        SceneManager.scenes["Office Scene"] = BuildOffice;
        foreach (var name in new[] { "Winner", "Loser", "MainMenu" })
            SceneManager.scenes[name] = BuildEnding;
        SceneManager.Load("Office Scene");
        // Two frames run before the first status, so every script of the new scene has had its
        // Start call and its first Updates.
        SceneManager.Frame();
        SceneManager.Frame();
    }

    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    /// <summary>
    /// A new GameObject registers itself as a root. Giving it a parent moves it from the roots into
    /// the parent's children, so it is found and run through that parent. Returns the new component
    /// of type T.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        var g = new GameObject(name);
        if (parent != null)
            g.transform.parent = parent;
        return g.AddComponent<T>();
    }

    static void BuildEnding()
    {
        Add<AudioSource>("ButtonClickingSound").clip = Clip("Click", 0.3f);
        Add<EndingScript>("Ending");
    }

    /// <summary>
    /// names and clips are parallel arrays in the same order, and each clip is 60 long. The source
    /// starts on the first clip, so at least one name is needed. Status reports that clip until a
    /// script swaps it.
    /// </summary>
    static MusicChangeScript Switch(string name, params string[] clips)
    {
        var s = Add<MusicChangeScript>(name);
        s.names = clips;
        s.clips = clips.Select(c => Clip(c, 60)).ToArray();
        var source = s.gameObject.AddComponent<AudioSource>();
        source.clip = s.clips[0];
        source.Play();
        return s;
    }

    static void BuildOffice()
    {
        var main = Add<MainScript>("Main");
        var hud = new GameObject("HUD");
        main.dayCount = hud.AddComponent<DayCount>();
        main.dayCount.lblDay = Add<Text>("DayLabel", hud.transform);
        main.sneezeCount = hud.AddComponent<SneezeCount>();
        main.sneezeCount.lblSneezeCount = Add<Text>("SneezeLabel", hud.transform);
        var ambient = Switch("Ambient", "OfficeBackground", "Whoosh");
        var music = Switch("Music", "Spooky", "Epic");
        var crosshair = new GameObject("Crosshair");

        var ball = Add<sneeze_ball>("SneezeBall");
        // Taken out of the roots, the ball and its children are neither found by Find nor run by
        // Frame. It serves as a prefab: only a copy made by Instantiate, named SneezeBall(Clone),
        // takes part in play.
        SceneManager.roots.Remove(ball.gameObject);
        ball.gameObject.tag = TAG.sneeze_ball.ToString();
        ball.splats = new[] { Clip("Splat", 0.5f) };
        ball.gameObject.AddComponent<Rigidbody>();
        ball.gameObject.AddComponent<AudioSource>();
        ball.sneezeRenderer = ball.gameObject.AddComponent<Renderer>();
        ball.gameObject.AddComponent<Collider>();
        ball.splatEffect = Add<SplatEffect>("Splat", ball.transform).gameObject;
        var follow = Add<cameracentrescript>("BallCamera", ball.transform);
        follow.gameObject.AddComponent<Camera>();
        follow.CameraTarget = ball.gameObject;
        follow.Camsmooth = 5;

        // indexes pair with names by position: Person1 to Person3 get 1 to 3, and the Boss gets
        // 20. Each person stands 4 further along x and 6 further along z than the last, so the
        // Boss is at (12, 0, 18).
        var names = new[] { "Person1", "Person2", "Person3", "Boss" };
        var indexes = new[] { 1, 2, 3, 20 };
        main.people = new Person[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            var p = main.people[i] = Add<Person>(names[i]);
            p.Index = indexes[i];
            p.transform.position = new Vector3(4 * i, 0, 6 * i);
            p.gameObject.AddComponent<Collider>();
            p.gameObject.AddComponent<AudioSource>();
            // Each person starts with a disabled ContagiousPerson, a disabled controller and an
            // inactive camera 1.6 above its feet. After Start, Person1's set is the one enabled,
            // as the first test checks.
            var cp = p.gameObject.AddComponent<ContagiousPerson>();
            cp.enabled = false;
            cp.main = main;
            cp.sneezecount = main.sneezeCount;
            cp.ambientswitch = ambient;
            cp.musicswitch = music;
            cp.crosshair = crosshair;
            cp.sneezeBall = ball.gameObject;
            cp.sneezeSound = Clip("Sneeze", 1);
            cp.fpc = p.gameObject.AddComponent<FirstPersonController>();
            cp.fpc.enabled = false;
            cp.fpc_camera = Add<Camera>(names[i] + "Camera", p.transform);
            cp.fpc_camera.transform.localPosition = new Vector3(0, 1.6f, 0);
            cp.fpc_camera.gameObject.AddComponent<CameraSmooth>();
            cp.fpc_camera.gameObject.SetActive(false);
        }
        // Person3 is both the one on antibiotics and the one the mug targets.
        main.people[2].onAntiBiotics = true;
        // BossHead is a separate child collider, so a hit on it reaches the components on BossHead
        // rather than those on the Boss itself.
        Add<childCollision>("BossHead", main.people[3].transform).gameObject.AddComponent<Collider>();
        var mug = Add<PotentialInfectedItem>("Mug");
        mug.personToInfect = main.people[2];
        mug.gameObject.AddComponent<Collider>();
        // Fan and Vent differ only by their tags. Floor keeps the default tag Untagged.
        Add<Collider>("Fan").gameObject.tag = TAG.fan.ToString();
        Add<Collider>("Vent").gameObject.tag = TAG.vent.ToString();
        Add<Collider>("Floor");
    }

    // Runs one command; returns what the player sees and hears, or what was wrong with the command.
    public static string Do(string line)
    {
        // Any run of spaces separates words, and an empty or blank line just reports the status.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return Status();
        // Only a ball copy in flight counts, and Find sees only active objects.
        var ball = GameObject.Find("SneezeBall(Clone)");
        var target = w.Length > 1 ? GameObject.Find(w[1]) : null;
        switch (w[0])
        {
            case "wait":
                if (w.Length != 2 || !float.TryParse(w[1], out float seconds))
                    return "usage: wait SECONDS";
                // Frames last 0.02 s, so wait 3 gives 3 / 0.02 = 150 frames. Subtracting 0.001
                // keeps float error from rounding an exact multiple up to 151. No key is held
                // during the wait.
                Run((int)Math.Ceiling(seconds / Time.deltaTime - 0.001));
                break;
            case "hit":
            case "enter":
            case "look":
            case "send":
                // send works with no ball in flight, while hit and enter need both a ball and an
                // enabled collider on the target.
                if (w.Length != (w[0] == "send" ? 3 : 2))
                    return "usage: " + w[0] + (w[0] == "send" ? " NAME METHOD" : " NAME");
                if (target == null)
                    return "nothing called " + w[1] + " is here";
                if (w[0] == "look")
                {
                    var body = target.GetComponent<Rigidbody>();
                    return w[1] + ": position " + target.transform.position + ", rotation " + target.transform.eulerAngles
                        + (body != null ? ", velocity " + body.velocity : "");
                }
                if (w[0] == "send")
                    target.SendMessage(w[2]);
                else if (ball == null)
                    return "no ball in flight";
                else if (!(target.GetComponent<Collider>() is Collider c && c.enabled))
                    return w[1] + " has no enabled collider";
                else if (w[0] == "enter")
                    ball.SendMessage("OnTriggerEnter", c, SendMessageOptions.DontRequireReceiver);
                else
                {
                    // hit tells each side about the other, the ball first. Like enter, it runs no
                    // frame.
                    ball.SendMessage("OnCollisionEnter", new Collision { gameObject = target }, SendMessageOptions.DontRequireReceiver);
                    target.SendMessage("OnCollisionEnter", new Collision { gameObject = ball }, SendMessageOptions.DontRequireReceiver);
                }
                break;
            default:
                int frames = 1;
                // A trailing number is a frame count, so W 45 holds W for 45 frames. When the last
                // word is not a number, TryParse leaves frames at 0, so the reference check below
                // falls back to one frame for the whole word list.
                var names = w.Length > 1 && int.TryParse(w[^1], out frames) ? w[..^1] : w;
                var keys = new KeyCode[names.Length];
                for (int i = 0; i < names.Length; i++)
                {
                    // Key names match case-insensitively. IsDefined rejects numbers outside the
                    // enum, such as 45 given alone.
                    if (!Enum.TryParse(names[i], true, out keys[i]) || !Enum.IsDefined(keys[i]))
                        return "unknown command or key: " + names[i];
                }
                Run(names == w ? 1 : frames, keys);
                break;
        }
        return Status();
    }

    /// <summary>
    /// Each frame holds the same keys, so only the first frame sees them go down. The closing Hold
    /// with no keys releases them all, so the next command's first frame presses its keys anew,
    /// even a repeated key.
    /// </summary>
    static void Run(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++)
            SceneManager.Frame(keys);
        Input.Hold();
    }

    static string Status()
    {
        var s = "[" + SceneManager.current + "]";
        var hud = GameObject.Find("HUD");
        // The ending scenes have no HUD and no Main, so there the status is only the scene and the
        // cursor, for example [Winner] | cursor None.
        if (hud != null)
            s += " " + hud.GetComponent<DayCount>().lblDay.text + " | sneezes " + hud.GetComponent<SneezeCount>().lblSneezeCount.text;
        var main = GameObject.Find("Main")?.GetComponent<MainScript>();
        if (main != null)
            s += " | player " + main.people.FirstOrDefault(p => p.GetComponent<ContagiousPerson>().enabled)?.gameObject.name
                + " | points " + Fncs.POINTS + " | ambient " + Playing("Ambient") + " | music " + Playing("Music");
        return s + " | cursor " + Cursor.lockState;
    }

    /// <summary>
    /// Reports the clip assigned to the named object's source, whether or not it is playing. The
    /// object must be present and active.
    /// </summary>
    static string Playing(string name) => GameObject.Find(name).GetComponent<AudioSource>().clip.name;
}
