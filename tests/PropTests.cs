/*
 * Checks the story steps that change props, HUD, sky, camera and puzzles: each scene is built in
 * code, its chain is run for a set time, and component state is checked, often again after a
 * reload to see what the save keeps. Add creates a GameObject with its extra components before the
 * component under test, so that component's start-up finds them. Chain adds a SerialisationManager
 * and builds a story named Story. Step advances time, requires no errors and returns Story's
 * current index. Reload loads a scene again and runs two frames.
 */
using System;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class PropTests
{
    /// <summary>
    /// Component sets for a sprite prop and a UI prop, handed to Add before the handler is
    /// attached.
    /// </summary>
    static readonly Type[] sprite = { typeof(SpriteRenderer), typeof(BoxCollider2D) }, ui = { typeof(UI2DSprite), typeof(BoxCollider) };

    /// <summary>
    /// Parts are added in order and T last, so T lands on an object that already has its renderer
    /// or collider.
    /// </summary>
    static T Add<T>(string name, params Type[] parts) where T : Component
    {
        var go = new GameObject(name);
        Array.ForEach(parts, p => go.AddComponent(p));
        return go.AddComponent<T>();
    }

    /// <summary>
    /// GameObject.Find returns null when no active object has the name, and this then throws.
    /// </summary>
    static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// True when that Behaviour is enabled on the named object.
    /// </summary>
    static bool On<T>(string name) where T : Behaviour => Get<T>(name).enabled;

    /// <summary>
    /// Two keys, white at 0 and the given colour at 1; the tint tests expect sprites to end on that
    /// colour.
    /// </summary>
    static Gradient Fade(Color to) => new Gradient { colorKeys = new[] { new GradientColorKey(Color.white, 0), new GradientColorKey(to, 1) } };

    /// <summary>
    /// Each chain built here comes with a SerialisationManager, which the reload checks rely on.
    /// </summary>
    static void Chain(params StoryEvent[] steps)
    {
        Add<SerialisationManager>("Saves");
        Program.BuildStory("Story", steps);
    }

    /// <summary>
    /// Every call also asserts the step ran without errors; the returned index shows how far the
    /// chain got.
    /// </summary>
    static int Step(float seconds)
    {
        TestWorld.Seconds(seconds);
        Assert.Empty(EngineHost.errors);
        return Get<StoryEventManager>("Story").currentIndex;
    }

    static void Reload(string scene)
    {
        LevelLoadManager.LoadLevel(scene);
        // Two frames after the load let the new scene's objects start and restore saved state
        // before anything is checked.
        EngineHost.Step(2, TestWorld.frame);
        Assert.Empty(EngineHost.errors);
    }

    static void BuildProps()
    {
        var a = Add<SpriteStateHandler>("A", sprite);
        var b = Add<SpriteStateHandler>("B", sprite);
        b.state = false;
        // Anim carries AnimatorSetSpriteState, reached by SendMessage at the end of the test; its
        // animator is Door's, and Label names the bool it sets.
        var trigger = Add<AnimTriggerAnim>("Anim", typeof(AnimatorSetSpriteState));
        trigger.animator = Add<SpriteAnimationParamaters>("Door", typeof(Animator));
        trigger.Label = "open";
        // One step for each handler kind. The null entry in sprites must be passed over without an
        // error, since Step asserts none were logged.
        Chain(new SetSpriteStateStoryEvent { sprite = a, enable = false },
            new SetManySpriteStatesStoryEvent { EnableSprites = new[] { b }, DisableSprites = new[] { a } },
            new SetMultipleSpriteStatesStoryEvent { sprites = new[] { null, Add<SpriteStateHandler>("C", sprite) }, enable = false },
            new SetMeshStateStoryEvent { mesh = Add<MeshStateHandler>("M", typeof(MeshRenderer)), enable = false },
            new SetLineRendererStatesStoryEvent { EnableLines = new LineRendererStateHandler[0], DisableLines = new[] { Add<LineRendererStateHandler>("L", typeof(LineRenderer)) } },
            new SetParticleStateStoryEvent { EnableParticleSystems = new[] { Add<ParticleStateHandler>("F", typeof(ParticleSystem)) }, DisableParticleSystems = new ParticleStateHandler[0] },
            new SetUIbuttonStateStoryEvent { EnableUIs = new UI2DSprite[0], DisableUIs = new[] { Add<UIButtonStateHandler>("U", ui).GetComponent<UI2DSprite>() } },
            new TintAllSpritesStoryEvent { gradient = Fade(Color.grey), duration = 1 },
            new TintSpritesStoryEvent { spriteRenderers = new[] { Add<SerialiseSpriteTint>("W", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>() }, gradient = Fade(Color.red), duration = 2 },
            new EnableDisableGameObjectStoryEvent { gameObjectToEnableDisable = new GameObject("G") });
    }

    [Fact]
    public void PropStepsSetStateAndTintKeptBySave()
    {
        TestWorld.Begin();
        TestWorld.Load("Props", BuildProps);
        // Ten steps; 3.2 s covers the 1 s and 2 s tints, putting the chain at its last index, 9.
        Assert.Equal(9, Step(3.2f));
        Assert.Equal(Color.grey, Get<SpriteRenderer>("A").color);
        // GameObject.Find skips inactive objects, so the disabled G is not found.
        Assert.Null(GameObject.Find("G"));
        Reload("Props");
        // After the reload A stays off from the first two steps, C stays off, and each collider
        // follows its renderer.
        Assert.False(On<SpriteRenderer>("A") || On<Collider2D>("A") || On<SpriteRenderer>("C"));
        Assert.True(On<SpriteRenderer>("B") && On<Collider2D>("B") && Get<ParticleSystem>("F").isPlaying);
        Assert.False(On<MeshRenderer>("M") || On<LineRenderer>("L") || On<BoxCollider>("U"));
        // W keeps the red tint across the reload.
        Assert.Equal(Color.red, Get<SpriteRenderer>("W").color);

        var anim = GameObject.Find("Anim");
        // SwapSpriteState with "A" turns A's renderer and collider back on; TriggerOtherAnimation
        // sets the door's bool.
        anim.SendMessage("SwapSpriteState", "A");
        anim.SendMessage("TriggerOtherAnimation");
        Assert.True(On<SpriteRenderer>("A") && On<Collider2D>("A") && Get<Animator>("Door").GetBool("open"));
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void HudStepShowsKeptBySavePauseHides()
    {
        TestWorld.Begin();
        TestWorld.Load("Hud", () =>
        {
            // The pause menu sits under "UI Root"; only Map hides while paused.
            Add<PauseMenuController>("PauseMenu").transform.parent = new GameObject("UI Root").transform;
            var map = Add<SetUIVisibility>("Map", ui);
            var hints = Add<SetUIVisibility>("Hints", ui);
            map.hideOnPauseMenu = true;
            // Hints is in both lists and the test expects it to end disabled.
            Chain(new SetUIVisibilityStoryEvent { EnableUIs = new[] { map, hints }, DisableUIs = new[] { hints } });
        });
        var pause = Get<PauseMenuController>("PauseMenu");
        // Opening the pause menu turns Map's collider off and closing shows Map again.
        pause.Open();
        Assert.False(On<BoxCollider>("Map"));
        pause.Close();
        Assert.True(On<UI2DSprite>("Map"));
        pause.Open();
        // Reloading while paused still brings Map back visible and keeps Hints hidden.
        Reload("Hud");
        Assert.True(On<UI2DSprite>("Map"));
        Assert.False(On<BoxCollider>("Hints"));
    }

    /// <summary>
    /// With clouds the sky also gets a cloud system and the sky step; without, it is a bare sky
    /// with no chain.
    /// </summary>
    static void BuildSky(bool clouds)
    {
        var sky = Add<SkySettings>("Sky");
        sky.HasClouds = true;
        Add<SpriteRenderer>("SkySprite").transform.parent = sky.transform;
        if (clouds)
        {
            Add<ParticleSystem>("Clouds").transform.parent = sky.transform;
            Chain(new SetSkyPropertiesStoryEvent { newColour = Color.cyan });
        }
    }

    [Fact]
    public void SkyStepTintsKeptCloudsStart()
    {
        TestWorld.Begin();
        // Street is only registered; Park loads first, then Reload moves to Street, which has no
        // sky step yet is expected to show cyan.
        EngineHost.RegisterScene("Street", () => BuildSky(false));
        TestWorld.Load("Park", () => BuildSky(true));
        Assert.Equal(Color.cyan, Get<SpriteRenderer>("SkySprite").color);
        Assert.True(Get<ParticleSystem>("Clouds").isPlaying);
        Reload("Street");
        Assert.Equal(Color.cyan, Get<SpriteRenderer>("SkySprite").color);
    }

    [Fact]
    public void CameraStepsPanZoomWaitShake()
    {
        TestWorld.Begin();
        TestWorld.Load("Camera", () =>
        {
            Program.BuildCameras();
            GameObject.Find("Main Camera").AddComponent<CameraPanner>().gameObject.AddComponent<CameraZoomer>();
            new GameObject("Tower").transform.position = new Vector3(3, 2, 0);
            // First step: zoom to 3 and pan to Tower at (3, 2), waiting on the 1 s pan time. Then
            // a half-second shake at strength 0.5, then a pan with an empty target name, which the
            // test expects to end at the given coordinates (-1, 0).
            Chain(new CameraControlStoryEvent { ZoomCamera = true, PanCamera = true, FocusOnTarget = true, CameraTargetName = "Tower", zoom = 3, panTime = 1, waitType = CameraControlStoryEvent.WaitType.PanTime },
                new ShakeCameraStoryEvent { shakeCurve = AnimationCurve.Linear(0, 0.5f, 0.5f, 0.5f), endImmediadly = false },
                new CameraControlStoryEvent { PanCamera = true, FocusOnTarget = true, CameraTargetName = "", panCoordinates = new Vector2(-1, 0) });
        });
        var cam = Camera.main.transform;
        // At 0.6 s the first step is still waiting on its pan, while the zoom is already 3.
        Assert.Equal(0, Step(0.6f));
        Assert.Equal(3, Camera.main.orthographicSize);
        // By 1.1 s the shake is current and has moved the camera off Tower's position at z -10.
        Assert.Equal(1, Step(0.5f));
        Assert.NotEqual(new Vector3(3, 2, -10), cam.position);
        // Index 3 is one past the last step; the final pan ends within 0.001 of (-1, 0, -10).
        Assert.Equal(3, Step(1.2f));
        Assert.True(Vector3.Distance(new Vector3(-1, 0, -10), cam.position) < 0.001f);
    }

    static void BuildPuzzles()
    {
        var popup = Add<PopupPuzzle>("PP");
        popup.puzzleObject = new GameObject("Board");
        var board = Add<SwitchboardPuzzle>("SB", typeof(BoxCollider2D));
        board.customers = new[] { new GameObject("Ann"), new GameObject("Cid") };
        var ring = Add<SoundSource>("Ring");
        ring.clipsToPlay = new[] { AudioClip.Create("ring", 1) };
        // Show the popup, wait until it is solved, hide it, lock the switchboard and both cables,
        // cycle customers down with a ring, and make DoorA reachable.
        Chain(new SetPopupPuzzleStoryEvent { puzzle = popup },
            new SolvedPopUpPuzzleConditionStoryEvent { puzzle = popup },
            new SetPopupPuzzleStoryEvent { puzzle = popup, enable = false },
            new SetTelegramPuzzleStateStoryEvent { puzzle = board, affectors = SetTelegramPuzzleStateStoryEvent.Affectors.Both, cables = new[] { Add<telegramCable>("Red"), Add<telegramCable>("Blue") }, state = false },
            new CycleTelegramCustomersStoryEvent { switchboard = board, cycleType = CycleTelegramCustomersStoryEvent.CycleType.down, sound = ring },
            new UpdateAccessibleSewerDoorsStoryEvent { doorManager = Add<SewerMazeDoorManager>("Sewer"), accessibleInteractions = new[] { Add<SewerMazeDoorInteraction>("DoorA") } });
    }

    [Fact]
    public void PuzzleStepsWaitForSolution()
    {
        TestWorld.Begin();
        TestWorld.Load("Puzzles", BuildPuzzles);
        // After 1 s the popup has shown Board, and the chain waits on the solved condition at
        // index 1.
        Assert.True(Step(1) == 1 && GameObject.Find("Board"));
        Get<PopupPuzzle>("PP").SetCompleted();
        // Once completed, the remaining steps run in one short step, ending at index 6, one past
        // the last.
        Assert.Equal(6, Step(0.01f));
        Assert.Null(GameObject.Find("Board"));
        // Both affectors with state false: the switchboard collider is off and neither cable can
        // be grabbed.
        Assert.False(On<BoxCollider2D>("SB") || Get<telegramCable>("Red").canBeGrabbed || Get<telegramCable>("Blue").canBeGrabbed);
        // Cycling down moves the shown customer from Ann to Cid and plays the ring.
        Assert.True(GameObject.Find("Cid") && !GameObject.Find("Ann") && Get<SoundSource>("Ring").isPlaying);
        Assert.True(Get<SewerMazeDoorInteraction>("DoorA").accessible);
    }
}
