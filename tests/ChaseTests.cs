/*
 * Builds a small chase scene in code and drives it frame by frame to check the runner: the
 * scrolling background, pooled wave tiles, swipe lane changes, hits and failure with a scene
 * retry, difficulty and speed driven by dodges, and the finale beats. BuildChase is the scene
 * builder handed to TestWorld.Load. It reads the static layouts and configure fields, so Start
 * must set both before loading, and a test can reassign them to change what a later reload builds.
 * Every test ends by checking that the host logged no errors.
 */
using System.Collections.Generic;
using System.Linq;
using ChaseSequence;
using UnityEngine;
using Xunit;
using Category = CharacterDialogueContainer.Category;

[Collection("Engine")]
public class ChaseTests
{
    /// <summary>
    /// Scene name given both to TestWorld.Load and to the restart component, so a failed chase
    /// reloads this same builder.
    /// </summary>
    const string scene = "Chase";
    const float frame = TestWorld.frame;

    // Layouts per difficulty ('|' between them); a digit is a rock in lane 0, 1 or 2 (y 1, 0, -1), +5 a cart.
    static string layouts;
    /// <summary>
    /// Per-test adjustments that BuildChase applies last, after the defaults. Start replaces a null
    /// with a no-op, so the call there always has a delegate.
    /// </summary>
    static System.Action<ChaseProgressManager> configure;

    /// <summary>
    /// A curve with a single key gives the same value at every time, so these settings stay
    /// constant whatever dodge count or time they are read at.
    /// </summary>
    static AnimationCurve Flat(float value)
    {
        return new AnimationCurve(new Keyframe(0, value));
    }

    static Dialogue Line(string text)
    {
        Dialogue line = ScriptableObject.CreateInstance<Dialogue>();
        line.text = text;
        return line;
    }

    /// <summary>
    /// Tags the object with its own name, which is what the trigger and slowdown beats match
    /// against, and gives it a half-unit collider; trigger decides whether that collider is a
    /// trigger.
    /// </summary>
    static GameObject Box(GameObject body, bool trigger)
    {
        body.tag = body.name;
        BoxCollider2D box = body.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.5f, 0.5f);
        box.isTrigger = trigger;
        return body;
    }

    /// <summary>
    /// Creates a character at x on the centre lane with a collider, a mover and one dialogue
    /// category holding the given lines; only Bertram's collider is a trigger.
    /// </summary>
    static CharacterDialogueContainer Speaker(string name, float x, string category, params string[] lines)
    {
        GameObject body = Box(new GameObject(name), name == "Bertram");
        body.transform.position = new Vector3(x, 0, 0);
        body.AddComponent<ChaseCharacterMover>();
        body.AddComponent<Character>();
        CharacterDialogueContainer container = body.AddComponent<CharacterDialogueContainer>();
        container.categories = new List<Category> { new Category { name = category, dialogues = lines.Select(Line).ToList() } };
        return container;
    }

    /// <summary>
    /// Makes a one-tile tileset from a prefab; only the cart is a trigger and carries
    /// ChaseSolidObstacle.
    /// </summary>
    static ChaseWaveSpawner.Tileset Tiles(string name)
    {
        GameObject tile = Box(EngineHost.MakePrefab(new GameObject(name)), name == "Cart");
        tile.AddComponent<ZOrdering>();
        if (name == "Cart")
        {
            tile.AddComponent<ChaseSolidObstacle>();
        }
        return new ChaseWaveSpawner.Tileset { tiles = { tile.AddComponent<ChaseTile>() } };
    }

    static void BuildChase()
    {
        Program.BuildCameras();
        Program.BuildManagers("Bertram");
        CharacterDialogueContainer bertram = Speaker("Bertram", -2, "DodgeSuccess", "Phew!");
        CharacterDialogueContainer gavin = Speaker("Gavin", -3, "DodgeSuccess", "Run!");
        Speaker("Geoff", -6, "Start", "Stop!").gameObject.AddComponent<ChaseRunDialogueOnStart>().categoryName = "Start";
        GameObject runner = bertram.gameObject;
        ChaseCharacterMover mover = runner.GetComponent<ChaseCharacterMover>();
        ChaseSwitchSpritesOnCollision sprites = runner.AddComponent<ChaseSwitchSpritesOnCollision>();
        sprites.runRenderer = new GameObject("Run").AddComponent<SpriteRenderer>();
        sprites.hitRenderer = new GameObject("Hit").AddComponent<SpriteRenderer>();
        sprites.hitRenderer.enabled = false;
        new GameObject("TouchWall").AddComponent<ChaseTouchWall>().mover = mover;
        ChaseRestartSceneOnFailure restart = runner.AddComponent<ChaseRestartSceneOnFailure>();
        restart.sceneName = scene;
        restart.characterMover = mover;

        GameObject road = new GameObject("Road");
        road.AddComponent<ChaseSpeedController>();
        new GameObject("Background").AddComponent<ChaseRepeatingElement>().moveThreshold = 10;
        ChaseWaveSpawner spawner = road.AddComponent<ChaseWaveSpawner>();
        spawner.spawnPoint = new Vector3(3, 0, 0);
        // Obstacle is added before Cart, the same order as the marker kinds 0 and 1.
        spawner.tilesets.Add(Tiles("Obstacle"));
        spawner.tilesets.Add(Tiles("Cart"));
        // Each '|' part becomes one difficulty with its own parent transform, and each
        // space-separated layout in that part becomes a wave of length 10 under that parent.
        foreach (string difficulty in layouts.Split('|'))
        {
            Transform parent = new GameObject("Difficulty").transform;
            spawner.difficulties.Add(new ChaseWaveSpawner.Dificulty { waveDefinitionsParent = parent });
            foreach (string layout in difficulty.Split(' '))
            {
                ChaseWave wave = new GameObject("Wave" + spawner.difficulties.Count + layout).AddComponent<ChaseWave>();
                wave.length = 10;
                wave.transform.parent = parent;
                // Reads only the leading digits, so "-" gives an empty wave. Example "62": '6' /
                // '5' is 54 / 53 = 1, a cart at (2, 1 - 6 % 5 = 0); '2' / '5' is 0, a rock at (5,
                // -1).
                for (int m = 0; m < layout.Length && char.IsDigit(layout[m]); m++)
                {
                    ChaseObject marker = new GameObject("Marker").AddComponent<ChaseObject>();
                    marker.kind = layout[m] / '5';
                    marker.transform.parent = wave.transform;
                    marker.transform.localPosition = new Vector3(2 + 3 * m, 1 - (layout[m] - '0') % 5, 0);
                }
            }
        }

        // The progress manager sits on the road beside the spawner, so configure callbacks reach
        // the spawner through GetComponent.
        ChaseProgressManager progress = road.AddComponent<ChaseProgressManager>();
        progress.bertramObstacleCollision = runner.AddComponent<ChaseObstacleCollision>();
        progress.bertramDialogueContainer = bertram;
        progress.gavinDialogueContainer = gavin;
        progress.dodgeDurationThreshold = Flat(100);
        progress.speedVersusDodgeCount = Flat(1);
        progress.failedAttemptsCorelation = Flat(1);
        configure(progress);
    }

    /// <summary>
    /// Resets the world, stores the layouts and settings that BuildChase reads, loads the scene and
    /// returns Bertram's transform.
    /// </summary>
    static Transform Start(string waves, System.Action<ChaseProgressManager> settings = null)
    {
        TestWorld.Begin();
        layouts = waves;
        configure = settings ?? (p => { });
        TestWorld.Load(scene, BuildChase);
        return GameObject.Find("Bertram").transform;
    }

    /// <summary>
    /// Holds finger 3 at each y for one frame, so the points form one continuous touch at x 600,
    /// then lifts it and waits 0.3 s for the lane change to finish.
    /// </summary>
    static void Swipe(params float[] ys)
    {
        foreach (float y in ys)
        {
            EngineHost.SetTouches(new Touch { fingerId = 3, position = new Vector2(600, y) });
            EngineHost.Step(frame);
        }
        EngineHost.SetTouches();
        TestWorld.Seconds(0.3f);
    }

    [Fact]
    public void TheRoadScrollsAndWavesOfPooledTilesFollowBackToBack()
    {
        // One difficulty with three layouts: rocks in lanes 0 and 2, a single rock in lane 2, and
        // three rocks.
        Start("02 2 002");
        Transform background = GameObject.Find("Background").transform;
        float x = background.position.x;
        TestWorld.Seconds(1);
        ChaseSpeedController.instance.speed = 2;
        List<string> order = new List<string>();
        for (int i = 0; i < 225; i++)
        {
            EngineHost.Step(frame);
            // Waves sorted left to right, so waves.Last() is the one nearest the spawn point.
            ChaseWave[] waves = Object.FindObjectsOfType<ChaseWave>().OrderBy(w => w.transform.position.x).ToArray();
            for (int w = 1; w < waves.Length; w++)
            {
                // A reused layout moves on its spawn frame too: up to one step of overlap.
                Assert.InRange(waves[w].transform.position.x - waves[w - 1].EndValue, -waves[w].ActualSpeed - 0.001f, 0.001f);
            }
            // Records a layout name each time a different wave becomes the rightmost one.
            if (order.LastOrDefault() != waves.Last().name)
            {
                order.Add(waves.Last().name);
            }
            foreach (Transform tile in waves.SelectMany(w => w.GetComponentsInChildren<ChaseTile>()).Select(t => t.transform))
            {
                // Every live tile must sit within 0.001 of a marker in its own wave.
                Assert.Contains(tile.parent.GetComponentsInChildren<ChaseObject>(), m => Vector2.Distance(m.transform.position, tile.position) < 0.001f);
                // Once a wave has moved to x 0 or below, its tiles' z must equal their y.
                Assert.True(tile.parent.position.x > 0 || tile.position.z == tile.position.y);
            }
        }
        // 5 units at speed 1 and 75 at speed 2 to the left, wrapped four times by 20.
        Assert.Equal(x, background.position.x, 3);
        Assert.Equal(3, order.Distinct().Count());
        Assert.DoesNotContain(order.Zip(order.Skip(1), (a, b) => a == b), same => same);
        // Tiles are reused, so after many waves the number of tile objects stays between 4 and 9.
        Assert.InRange(EngineHost.objects.Count(o => o.GetComponent<ChaseTile>() != null), 4, 9);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void SwipingUpOrDownMovesTheRunnerOneLaneAndShortSwipesDoNothing()
    {
        // Two empty waves, so nothing blocks the runner.
        Transform bertram = Start("- -");
        // A 40-pixel upward swipe moves the runner one lane up; the 20-pixel swipe after it is too
        // short to count.
        Swipe(300, 340);
        Assert.Equal(1, bertram.position.y, 3);
        Swipe(400, 380);
        Assert.Equal(1, bertram.position.y, 3);
        // Two downward swipes take the runner from y 1 to -1; a further swipe down leaves it in
        // the bottom lane.
        Swipe(400, 350);
        Swipe(200, 100);
        Assert.Equal(-1, bertram.position.y, 3);
        Swipe(500, 400);
        Assert.Equal(-1, bertram.position.y, 3);
        // One long swipe with the same finger still moves one lane.
        Swipe(100, 140, 180, 220);
        Assert.Equal(0, bertram.position.y, 3);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void HitsCostDodgesUntilTheChaseFailsAndTheRetryMakesRockAndCartHitsCheaper()
    {
        // The settings closure captures this variable, so raising it before the retry changes the
        // starting dodges of the rebuilt scene.
        int start = 2;
        Transform bertram = Start("1 1 1", p =>
        {
            p.startDodgeCount = start;
            p.failedAttemptsCorelation = AnimationCurve.Linear(0, 1, 1, 0.5f);
            p.GetComponent<ChaseWaveSpawner>().waveSpeed = 8;
        });
        ChaseProgressManager first = ChaseProgressManager.instance;
        ChaseSwitchSpritesOnCollision sprites = bertram.GetComponent<ChaseSwitchSpritesOnCollision>();
        // Steps until the first counted hit takes a dodge.
        while (first.dodgeCount == 2)
        {
            EngineHost.Step(frame);
        }
        // A rock comes every 1.25 s; the grace time lets every third one count.
        Assert.True(sprites.hitRenderer.enabled && !sprites.runRenderer.enabled);
        TestWorld.Seconds(2);
        Assert.Equal(1, first.dodgeCount);
        Assert.True(!sprites.hitRenderer.enabled && sprites.runRenderer.enabled);
        TestWorld.Seconds(2);
        Assert.Equal(0, first.dodgeCount);
        Assert.Equal(1, ChaseFailureMessage.GetMessage().timesFailed);
        // After the failure a swipe no longer moves the runner, and no reload has happened yet.
        Swipe(300, 400);
        Assert.Equal(0, bertram.position.y, 3);
        Assert.Single(EngineHost.loadedScenes);
        // The retry brings carts in Bertram's lane, each with a rock in the lane below.
        layouts = "62 62 62";
        start = 20;
        // The restart reloads the scene within these 5 s, and BuildChase then reads the new
        // layouts and the start value of 20.
        TestWorld.Seconds(5);
        Assert.Equal(new[] { scene, scene }, EngineHost.loadedScenes);
        ChaseProgressManager second = ChaseProgressManager.instance;
        // The failure count survives the reload, and the failure message has been consumed.
        Assert.Equal(1, second.TimesFailed);
        Assert.True(ChaseFailureMessage.GetMessage() == null);
        TestWorld.Seconds(1);
        bertram = GameObject.Find("Bertram").transform;
        Assert.Equal(-1, bertram.position.y, 3);
        // With one failure, Linear(0, 1, 1, 0.5) evaluates to 0.5. The test expects 15 dodges here
        // and only half a dodge lost over the next 4 s.
        Assert.Equal(15, second.dodgeCount);
        TestWorld.Seconds(4);
        Assert.Equal(14.5f, second.dodgeCount);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void DodgesRaiseDifficultyAndSpeedAndTheTimeLimitForcesTheHardestWaves()
    {
        // Three difficulties of empty waves, so nothing is hit and only time changes the dodge
        // count.
        Start("- -|- -|- -", p =>
        {
            p.dodgeDurationThreshold = Flat(2);
            p.speedVersusDodgeCount = AnimationCurve.Linear(0, 1, 20, 3);
            p.waveDifficultyDodgeChanges = new List<int> { 0, 10, 15 };
            p.maxDurationTime = 5;
        });
        TestWorld.Seconds(4.1f);
        Assert.Equal(11, ChaseProgressManager.instance.dodgeCount);
        // Speed follows the dodge curve: 1 + 11 × (3 - 1) / 20 = 2.1.
        Assert.Equal(2.1f, ChaseSpeedController.instance.speed, 3);
        Assert.Contains(DialogueManager.instance.currentLine, new[] { "Phew!", "Run!" });
        // Eleven dodges pass the threshold of 10, which is index 1 in waveDifficultyDodgeChanges.
        Assert.Equal("setting difficulty 1", EngineHost.logs.Last(l => l.StartsWith("setting")));
        TestWorld.Seconds(1);
        // The 5 s time limit has passed, and difficulty 2, the last entry, is now set.
        Assert.Equal("setting difficulty 2", EngineHost.logs.Last(l => l.StartsWith("setting")));
        TestWorld.Seconds(7.5f);
        Assert.Equal(20, ChaseProgressManager.instance.dodgeCount);
        // Twenty dodges would give 3 on the curve, but the speed is expected to stay at 2.1.
        Assert.Equal(2.1f, ChaseSpeedController.instance.speed, 3);
        Assert.Empty(EngineHost.errors);
    }

    /// <summary>
    /// Adds a trigger child, named and tagged after T, at local x on the finale wave and returns
    /// the new T.
    /// </summary>
    static T Beat<T>(ChaseWave finale, float x) where T : Component
    {
        GameObject beat = Box(new GameObject(typeof(T).Name), true);
        beat.transform.parent = finale.transform;
        beat.transform.localPosition = new Vector3(x, 0, 0);
        return beat.AddComponent<T>();
    }

    [Fact]
    public void TheChaserReachingTheEndWindsTheRoadDownAndTheBeatsFireOnTheirTriggers()
    {
        ChaseTriggerAnimation gate = null;
        ChaseTriggerSound crash = null;
        Transform bertram = Start("- -", p =>
        {
            // A finale wave 20 long, set as the initial wave, with beats at local x 4 to 7.
            ChaseWave finale = new GameObject("Finale").AddComponent<ChaseWave>();
            finale.length = 20;
            p.GetComponent<ChaseWaveSpawner>().initialWave = finale;
            gate = Beat<ChaseTriggerAnimation>(finale, 4);
            gate.spriteAnimator = gate.gameObject.AddComponent<SpriteAnimator>();
            gate.clipToPlay = AnimationClip.Create("GateFalls", 1);
            ChaseTriggerDialogue say = Beat<ChaseTriggerDialogue>(finale, 5);
            say.tagToTriggerOn = "Bertram";
            say.characterName = "Gavin";
            say.dialogue = Line("Faster!");
            crash = Beat<ChaseTriggerSound>(finale, 6);
            crash.tagToTriggerOn = "Bertram";
            crash.soundSource = crash.gameObject.AddComponent<SoundSource>();
            crash.soundSource.clipsToPlay = new[] { AudioClip.Create("Crash", 1) };
            crash.soundSource.dontSerialise = true;
            ChaseSlowdownScroll end = Beat<ChaseSlowdownScroll>(finale, 7);
            end.tagsOfmoversToSpeedUp = new[] { "Geoff" };
            end.tagsOfmoversSpeedSlowDown = new[] { "Gavin" };
            end.speedDecrease = AnimationCurve.Linear(0, 1, 2, 0);
        });
        Transform gavin = GameObject.Find("Gavin").transform, geoff = GameObject.Find("Geoff").transform;
        // A -8° tilt, which ChaseRestrictRotation is expected to bring to 355, that is -5°.
        bertram.eulerAngles = new Vector3(0, 0, -8);
        bertram.gameObject.AddComponent<ChaseRestrictRotation>();
        TestWorld.Seconds(0.5f);
        // Geoff's start line comes from his "Start" category.
        Assert.Equal("Stop!", DialogueManager.instance.currentLine);
        Assert.Equal(355, bertram.eulerAngles.z, 3);
        TestWorld.Seconds(0.4f);
        // Bertram passed all beats; the gate and the end wait for Geoff.
        Assert.Equal("Faster!", DialogueManager.instance.currentLine);
        Assert.True(crash.soundSource.isPlaying);
        Assert.False(gate.spriteAnimator.isPlaying);

        TestWorld.Seconds(0.5f);
        // Geoff has reached the gate and the slowdown, and the progress manager is gone by then.
        Assert.Equal("GateFalls", gate.spriteAnimator.currentClip);
        Assert.True(ChaseProgressManager.instance == null);
        ChaseSpeedController road = ChaseSpeedController.instance;
        float speed = road.speed;
        TestWorld.Seconds(1);
        // speedDecrease falls from 1 to 0 over 2 s, so one second later the road is 0.5 slower,
        // and after 2.5 s it has stopped.
        Assert.Equal(speed - 0.5f, road.speed, 2);
        TestWorld.Seconds(1.5f);
        Assert.Equal(0, road.speed);
        Assert.True(geoff.position.x > -1);
        // Geoff started at -6 and Gavin at -3, so Geoff's forward gain must equal Gavin's backward
        // loss.
        Assert.Equal(geoff.position.x + 6, -3 - gavin.position.x, 3);
        Assert.Empty(EngineHost.errors);
    }
}
