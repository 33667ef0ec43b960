/*
 * Two end-to-end tests run the game's own components inside the stub engine. The first builds a
 * pigeon prefab with idle and startled states and lets a spawner scatter a flock of three in a
 * polygon. It then walks Bertram into the flock and expects each bird to flip, fly three units up
 * and to the right and coo, and the flock to set a token and raise a counter once. The second
 * checks that several small effects run from their start: tweens on scaled and real time, constant
 * rotations, footstep dust from Spine events, time-scale keys, the placeholder flash and a line
 * drawn to a moved end.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in one xUnit collection never run in parallel, which these need because the stub engine
/// keeps static state such as Time and PlayerPrefs.
/// </summary>
[Collection("Engine")]
public class AnimalTests
{
    /// <summary>
    /// Passing false to SetParent keeps the new object's local position of zero, so the child lands
    /// on its parent's origin rather than staying at the world origin.
    /// </summary>
    static T Child<T>(Transform parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Builds one pigeon and turns it into a prefab for the spawner. The controller lists idle
    /// before startled, and the Startled child carries both the trigger collider and the startled
    /// state.
    /// </summary>
    static Transform Pigeon()
    {
        GameObject pigeon = new GameObject("Pigeon");
        pigeon.AddComponent<CharacterHeading>();
        pigeon.AddComponent<CharacterPerspectiveHandler>();
        Child<SpriteAnimator>(pigeon.transform, "Sprite");
        AnimalPropIdleState idle = Child<AnimalPropIdleState>(pigeon.transform, "Idle");
        idle.clipToTrigger = AnimationClip.Create("peck", 1);
        Child<BoxCollider>(pigeon.transform, "Startled").isTrigger = true;
        AnimalPropStartledState startled = pigeon.transform.Find("Startled").gameObject.AddComponent<AnimalPropStartledState>();
        startled.clipToPlay = AnimationClip.Create("fly", 0.5f);
        startled.interpolationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        startled.fleeHeight = 3;
        startled.startledSound = pigeon.AddComponent<SoundSource>();
        // The coo clip is counted by name at the end, once per pigeon.
        startled.startledSound.clipsToPlay = new[] { AudioClip.Create("coo", 1) };
        pigeon.AddComponent<AnimalPropController>().states = new AnimalPropState[] { idle, startled };
        pigeon.AddComponent<PigeonProp>();
        return EngineHost.MakePrefab(pigeon).transform;
    }

    [Fact]
    public void AFlockBertramWalksIntoFleesAndCountsOnce()
    {
        TestWorld.Begin();
        TestWorld.Load("Park", () =>
        {
            Program.BuildRoom();
            GameObject.Find("Managers").AddComponent<CounterManager>();
            Child<BoxCollider>(GameObject.Find("Bertram").transform, "Foot").tag = "FootCollider";
            GameObject area = new GameObject("Spawner");
            area.transform.position = new Vector3(2, -3, 0);
            // The polygon is a 2 by 1 rectangle around the object at (2, -3), so spawned pigeons
            // should lie in x 1..3 and y -3.5..-2.5, the bounds the first assertion checks.
            area.AddComponent<PolygonCollider2D>().SetPath(0, new[] { new Vector2(-1, -0.5f), new Vector2(1, -0.5f), new Vector2(1, 0.5f), new Vector2(-1, 0.5f) });
            PropSpawner spawner = area.AddComponent<PropSpawner>();
            // A curve flat at 3 gives three pigeons whatever point of it is sampled.
            spawner.propAmountProbability = AnimationCurve.Linear(0, 3, 1, 3);
            spawner.propToSpawn = Pigeon();
        });
        EngineHost.Step(TestWorld.frame);
        AnimalPropController[] flock = Object.FindObjectsOfType<AnimalPropController>();
        Vector3[] start = flock.Select(p => p.transform.position).ToArray();
        // Counts pigeons inside the rectangle that also have no other pigeon within 0.2; the inner
        // count includes the pigeon itself, hence == 1. All three must pass.
        Assert.Equal(3, start.Count(p => Mathf.Abs(p.x - 2) < 1 && Mathf.Abs(p.y + 3) < 0.5f && start.Count(q => Vector2.Distance(p, q) < 0.2f) == 1));
        Program.Tap(new Vector3(0, 5, 0));
        TestWorld.Seconds(1);
        // After a tap at (0, 5) and one second, Bertram is expected at (-5, -3) and every pigeon
        // still on its idle peck clip.
        Assert.Equal(new Vector2(-5, -3), (Vector2)GameObject.Find("Bertram").transform.position);
        Assert.All(flock, p => Assert.Equal("peck", p.GetComponentInChildren<SpriteAnimator>().currentClip));

        Program.Tap(new Vector3(5, -3, 0));
        TestWorld.Seconds(4);
        for (int i = 0; i < 3; i++)
        {
            Transform sprite = flock[i].transform.Find("Sprite");
            // Every bird's sprite must be mirrored on x and playing the fly clip.
            Assert.True(sprite.localScale.x < 0 && sprite.GetComponent<SpriteAnimator>().currentClip == "fly");
            // Each bird should have moved by (6, 9)/√13, about (1.66, 2.50). That vector has
            // length √117/√13 = 3, the fleeHeight, and points along (2, 3).
            Assert.True(Vector3.Distance(new Vector3(6, 9, 0) / Mathf.Sqrt(13), flock[i].transform.position - start[i]) < 0.01f);
        }
        Assert.Equal(3, Object.FindObjectsOfType<AudioPlayer>().Count(p => p.source.clip.name == "coo"));
        Assert.True(TokenManager.instance.HasToken("pigeonsKicked_Park"));
        // Three pigeons fled, yet the flock counter is expected to rise only once.
        Assert.Equal(1, CounterManager.instance.GetCounterAmount("Pigeon Flocks Kicked"));
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void SmallEffectsRunFromTheirStart()
    {
        TestWorld.Begin();
        float scaled = 0, real = 0;
        GameObject fx = null;
        TestWorld.Load("Fx", () =>
        {
            fx = new GameObject("Fx");
            ConstantRotation spin = fx.AddComponent<ConstantRotation>();
            spin.RotateX = true;
            spin.Xspeed = 30;
            foreach (string axis in new[] { "X", "Y" })
            {
                // Two objects tilted to (40, 0, 40), one spinning about its local x axis and one
                // about y, serve the spin-axis checks below.
                ConstantRotation tilted = new GameObject("Tilted" + axis).AddComponent<ConstantRotation>();
                tilted.transform.eulerAngles = new Vector3(40, 0, 40);
                tilted.RotateX = axis == "X";
                tilted.RotateY = axis == "Y";
                tilted.Xspeed = tilted.Yspeed = 30;
            }
            fx.AddComponent<SlowTime>();
            fx.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
            fx.AddComponent<PlaceholderAssetFlash>();
            fx.AddComponent<LineRenderer>();
            DrawLine line = fx.AddComponent<DrawLine>();
            line.origin = fx.transform;
            line.destination = new GameObject("End").transform;
            SkeletonAnimation body = new GameObject("Body").AddComponent<SkeletonAnimation>();
            // A one-second walk with footstep events at 0.25 and 0.75 and a hit event at 0.5
            // between them.
            body.skeletonDataAsset = SkeletonDataAsset.Create(new Spine.SkeletonData("B", new[] { "default" },
                new Spine.Animation("walk", 1, ("footstep", 0.25f), ("hit", 0.5f), ("footstep", 0.75f))));
            Child<ParticleSystem>(body.transform, "Dust").gameObject.AddComponent<FootDust>();
        });
        DrawLine host = fx.GetComponent<DrawLine>();
        // The assertions read these as tweens from 0 to 10 and from 0 to 1 over 2 seconds, the
        // first on scaled time and the second on real time.
        host.StartCoroutine(pTween.To(2, 0, 10, v => scaled = v));
        host.StartCoroutine(pTween.RealtimeTo(2, 0, 1, v => real = v));
        GameObject.Find("Body").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "walk", true);
        TestWorld.Seconds(1);
        // A precision of 0 digits compares after rounding to whole numbers. Half of 0..10 after
        // one of two seconds gives 5.
        Assert.Equal(5, scaled, 0);
        // Xspeed 30 over one second gives about 30 degrees; the range allows up to 1.5 degrees
        // more.
        Assert.InRange(fx.transform.eulerAngles.x, 30, 31.5f);
        // A spin about one local axis leaves that axis where it was.
        Quaternion tilt = Quaternion.Euler(40, 0, 40);
        Assert.True(Vector3.Distance(tilt * Vector3.right, GameObject.Find("TiltedX").transform.right) < 0.001f);
        Assert.True(Vector3.Distance(tilt * Vector3.up, GameObject.Find("TiltedY").transform.up) < 0.001f);
        // The x spinner's up vector, by contrast, has moved well away from the tilted one.
        Assert.True(Vector3.Distance(tilt * Vector3.up, GameObject.Find("TiltedX").transform.up) > 0.4f);
        // Looping the walk for one second passes two footstep events and one hit event, and only
        // the footsteps are expected to log.
        Assert.Equal(2, EngineHost.logs.Count(l => l == "foot splat"));
        EngineHost.SetKey(KeyCode.Alpha8, true);
        EngineHost.SetKey(KeyCode.Alpha2, true);
        // Afterwards the scaled tween must already sit at its end of 10. The real-time one is only
        // near 0.75, matching 1.5 of its 2 seconds, so the keys are expected to have raised the
        // time scale.
        TestWorld.Seconds(0.5f);
        Assert.Equal(10, scaled);
        Assert.InRange(real, 0.7f, 0.8f);
        // The flag is static, so it is switched off again after the one frame it is needed for.
        PlaceholderAssetFlash.FlashEnabled = true;
        GameObject.Find("End").transform.position = new Vector3(3, 4, 0);
        EngineHost.Step(TestWorld.frame);
        PlaceholderAssetFlash.FlashEnabled = false;
        Color c = fx.GetComponent<SpriteRenderer>().color;
        // The flash should tint toward red: red stays 1, green and blue drop by the same amount,
        // and the alpha of 0.5 is kept.
        Assert.True(c.r == 1 && c.g < 1 && c.g == c.b && c.a == 0.5f);
        // DrawLine should move the line's second point to the end object's new position within one
        // frame.
        Assert.Equal(new Vector3(3, 4, 0), host.GetComponent<LineRenderer>().GetPosition(1));
        Assert.Empty(EngineHost.errors);
    }
}
