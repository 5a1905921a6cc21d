/*
 * Plays the game through Office.Do as a user would at the console, and checks the status line and
 * the object state each job leaves. Each test gets its own JobTests instance, so the constructor
 * seeds the random source and reloads Office Scene first. Points and Time.time are static and
 * carry over between tests, so tests compare points with their value at the start. Some tests swap
 * in Draws to fix every random draw, and Log captures console output so messages from the scripts
 * can be searched.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

// The stand-in's scene, input and time are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of ../shared/jobs.md, played through the example's scenes and commands, then the rules they rest on.
public class JobTests
{
    public JobTests()
    {
        Fncs.rand = new System.Random(1);
        Office.Start();
    }

    /// <summary>
    /// Returns the status of the last line only, or null when no lines are given.
    /// </summary>
    static string Do(params string[] lines)
    {
        string status = null;
        foreach (var line in lines)
            status = Office.Do(line);
        return status;
    }

    static GameObject Find(string name) => GameObject.Find(name);
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Redirects the console, so text written by Debug.Log can be searched after the commands.
    /// </summary>
    static StringWriter Log()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        return log;
    }

    // Every draw is the same number, below the range given.
    class Draws : System.Random
    {
        readonly int value;
        public int count;
        public Draws(int value) { this.value = value; }
        /// <summary>
        /// Draws(99).Next(100) gives 99 and Draws(99).Next(50) gives 49. count tallies the calls,
        /// so a test can check how many draws were made.
        /// </summary>
        public override int Next(int maxValue) { count++; return Math.Min(value, maxValue - 1); }
    }

    [Fact]
    public void OfficeStartsWithTheFirstPersonAsPlayer()
    {
        Assert.True(Get<ContagiousPerson>("Person1").enabled);
        Assert.True(Get<FirstPersonController>("Person1").enabled);
        Assert.NotNull(Find("Person1Camera"));
        Assert.False(Get<ContagiousPerson>("Person2").enabled);
        // Start has already run two frames, so the first person is the player with two sneezes
        // left.
        Assert.Contains("Day: 01 | sneezes 2 | player Person1", Do(""));
    }

    [Fact]
    public void SneezeLaunchesTheBallFromTheCamera()
    {
        var player = Find("Person1");
        var camera = Find("Person1Camera").transform;
        // The player stands where Person2 was built, at (4, 0, 6), facing yaw 180. Holding W for
        // 45 frames then turns the camera to yaw 270.
        player.transform.position = new Vector3(4, 0, 6);
        player.transform.eulerAngles = new Vector3(0, 180, 0);
        Do("W 45");
        Assert.Equal(270, camera.eulerAngles.y, 0.1);
        var status = Do("Mouse0");
        var ball = Find("SneezeBall(Clone)");
        Assert.True((ball.transform.position - camera.position).magnitude < 1);
        Assert.Equal(90, ball.transform.eulerAngles.y, 0.1);
        Assert.True(ball.GetComponent<Rigidbody>().velocity.magnitude > 1);
        Assert.True((Find("Crosshair(Clone)").transform.position - new Vector3(4, 0, -4)).magnitude < 0.001);
        // Find returns null for the original crosshair, so it is inactive or gone while its clone
        // marks the target.
        Assert.Null(Find("Crosshair"));
        Assert.Equal("Sneeze", player.GetComponent<AudioSource>().clip.name);
        Assert.True(player.GetComponent<AudioSource>().isPlaying);
        Assert.False(player.activeInHierarchy);
        Assert.Contains("ambient Whoosh | music Epic | cursor None", status);
    }

    [Fact]
    public void KeysAndAirSteerTheBall()
    {
        // wait 0.1 is 5 frames, which gives the ball time in flight before steering.
        Do("Mouse0", "wait 0.1");
        var ball = Find("SneezeBall(Clone)");
        var body = ball.GetComponent<Rigidbody>();
        Do("A 10");
        Assert.Equal(172, ball.transform.eulerAngles.y, 0.1);
        Do("D 10");
        Assert.Equal(180, ball.transform.eulerAngles.y, 0.1);
        float z = body.velocity.z;
        Do("W 5");
        Assert.True(body.velocity.z > z);
        z = body.velocity.z;
        Do("S 5");
        Assert.True(body.velocity.z < z);
        // With maxSpeed lowered to 1, more W adds no forward speed.
        ball.GetComponent<sneeze_ball>().maxSpeed = 1;
        z = body.velocity.z;
        Do("W 5");
        Assert.Equal(z, body.velocity.z);
        float y = body.velocity.y;
        // enter runs no frame, so gravity leaves velocity.y alone. The fan's -10 and then the
        // vent's +5 show as exact differences from y.
        Do("enter Fan");
        Assert.Equal(y - 10, body.velocity.y, 0.001);
        Do("enter Vent");
        Assert.Equal(y - 5, body.velocity.y, 0.001);
    }

    [Fact]
    public void HitPersonIsInfectedAndScores()
    {
        int points = Fncs.POINTS;
        Do("Mouse0", "hit Person2");
        Assert.Equal(points + 10, Fncs.POINTS);
        Assert.True(Get<Person>("Person2").CalculateInfected());
        Assert.False(Get<Person>("Boss").CalculateInfected());
        // wait 3 is 150 frames between sneezes. A hit on the Boss's head collider scores a further
        // 10 and infects the Boss.
        Do("wait 3", "Mouse0", "hit BossHead");
        Assert.Equal(points + 20, Fncs.POINTS);
        Assert.True(Get<Person>("Boss").CalculateInfected());
    }

    [Fact]
    public void ItemAddsItsChanceOnlyOnce()
    {
        var draws = new Draws(99);
        Fncs.rand = draws;
        // Draws(99) makes every draw as high as its range allows. After two hits on the mug, a
        // single CalculateInfected uses exactly one draw.
        Do("Mouse0", "hit Mug", "wait 3", "Mouse0", "hit Mug");
        draws.count = 0;
        Assert.False(Get<Person>("Person3").CalculateInfected());
        Assert.Equal(1, draws.count);
    }

    [Fact]
    public void ChanceIsScaledByAntibioticsAndScores()
    {
        // Every draw is 30. With the same chance of 50, the untreated Person2 is infected and
        // scores 50, while Person3 on antibiotics is not.
        Fncs.rand = new Draws(30);
        Person healthy = Get<Person>("Person2"), treated = Get<Person>("Person3");
        healthy.AddInfectionProbability(50);
        treated.AddInfectionProbability(50);
        int points = Fncs.POINTS;
        Assert.False(treated.CalculateInfected());
        Assert.Equal(points, Fncs.POINTS);
        Assert.True(healthy.CalculateInfected());
        Assert.Equal(points + 50, Fncs.POINTS);
    }

    [Fact]
    public void BallSplatsThenThePlayerReturns()
    {
        Do("Mouse0", "hit Floor", "hit Floor");
        var ball = Find("SneezeBall(Clone)");
        Assert.False(ball.GetComponent<Renderer>().enabled);
        Assert.Equal("Splat", ball.GetComponent<AudioSource>().clip.name);
        // wait 2.3 is 115 frames, with the splat still present. The next 15 frames remove the
        // splat, the ball copy and the crosshair clone.
        Do("wait 2.3");
        Assert.NotNull(Find("Splat"));
        var status = Do("wait 0.3");
        Assert.Null(Find("Splat"));
        Assert.Null(Find("SneezeBall(Clone)"));
        Assert.Null(Find("Crosshair(Clone)"));
        Assert.NotNull(Find("Crosshair"));
        Assert.Contains("Day: 01 | sneezes 1 | player Person1", status);
        Assert.Contains("ambient OfficeBackground | music Spooky | cursor Locked", status);
    }

    [Fact]
    public void EndOfDayMakesTheHighestInfectedThePlayer()
    {
        // Two sneezes use up the day, and after 150 more frames the infected Person2 takes over
        // with a fresh count.
        Do("Mouse0", "hit Person2", "wait 3", "Mouse0", "hit Floor");
        Assert.Contains("Day: 02 | sneezes 2 | player Person2", Do("wait 3"));
        Assert.Null(Find("Person1Camera"));
        Assert.NotNull(Find("Person2Camera"));
    }

    [Fact]
    public void InfectingTheBossWins()
    {
        var log = Log();
        Do("Mouse0", "hit BossHead", "wait 3", "Mouse0", "hit Floor");
        // The Winner scene has no HUD and no Main, so only the scene and the cursor are reported.
        Assert.Equal("[Winner] | cursor None", Do("wait 3"));
        Assert.Contains("WIN!", log.ToString());
    }

    [Fact]
    public void TheLastDayLoses()
    {
        var log = Log();
        // Each pass spends both sneezes of one day, so 26 passes reach day 27, and the next day
        // ends in Loser.
        for (int day = 1; day < 27; day++)
            Do("Mouse0", "hit Floor", "wait 3", "Mouse0", "hit Floor", "wait 3");
        Assert.Contains("Day: 27", Do(""));
        Assert.Equal("[Loser] | cursor None", Do("Mouse0", "hit Floor", "wait 3", "Mouse0", "hit Floor", "wait 3"));
        Assert.Contains("Gameover", log.ToString());
    }

    [Fact]
    public void CheatInfectsTheNextPersonAndEndsTheDay()
    {
        // LeftControl with Mouse1 alone changes nothing; LeftAlt must be held as well.
        Assert.Contains("Day: 02 | sneezes 2 | player Person2", Do("LeftControl LeftAlt Mouse1"));
        Assert.Contains("Day: 02 | sneezes 2 | player Person2", Do("LeftControl Mouse1"));
        Assert.Contains("Day: 03 | sneezes 2 | player Person3", Do("LeftControl LeftAlt Mouse1"));
    }

    [Fact]
    public void EndingButtonsClickThenLoad()
    {
        foreach (var (button, scene) in new[] { ("ClickReplay", "Office Scene"), ("ClickMainMenu", "MainMenu") })
        {
            // Loads Winner directly. Each wait 0.2 is 10 frames: the scene is unchanged after the
            // first, and the chosen scene is loaded after the second.
            SceneManager.Load("Winner");
            Do("send Ending " + button);
            Assert.True(Get<AudioSource>("ButtonClickingSound").isPlaying);
            Assert.StartsWith("[Winner]", Do("wait 0.2"));
            Assert.StartsWith("[" + scene + "]", Do("wait 0.2"));
        }
    }

    [Fact]
    public void CamerasTurnResetAndFollow()
    {
        var camera = Find("Person1Camera").transform;
        // Holding W for 10 frames turns the camera to yaw 20, and M turns it back to 0.
        Do("W 10");
        Assert.Equal(20, camera.eulerAngles.y, 0.1);
        Do("M");
        Assert.Equal(0, camera.eulerAngles.y, 0.1);
        Do("Mouse0");
        var ball = Find("SneezeBall(Clone)").transform;
        var follow = Find("BallCamera").transform;
        follow.position = ball.position + Vector3.up;
        follow.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
        // wait 0.02 rounds to exactly one frame, in which the follow camera moves onto the ball
        // and turns from 90 to about 99.
        Do("wait 0.02");
        Assert.True((follow.position - ball.position).magnitude < 0.001);
        Assert.Equal(99, follow.eulerAngles.y, 0.5);
    }

    [Fact]
    public void SoundSwitchesOnlyToAKnownClip()
    {
        var music = Get<MusicChangeScript>("Music");
        var source = Get<AudioSource>("Music");
        music.SwitchAudio("Epic");
        Assert.Equal("Epic", source.clip.name);
        Assert.True(source.isPlaying);
        music.SwitchAudio("Whoosh");
        Assert.Equal("Epic", source.clip.name);
        var odd = new GameObject("Odd").AddComponent<MusicChangeScript>();
        odd.gameObject.AddComponent<AudioSource>();
        odd.names = new[] { "Epic", "Spooky" };
        odd.clips = new[] { source.clip };
        // One frame runs, so Frame gives the new script its Start call before the switch. A name
        // found in names but missing from clips leaves the clip null.
        Do("wait 0.02");
        odd.SwitchAudio("Epic");
        Assert.Null(odd.GetComponent<AudioSource>().clip);
    }
}
