/*
 * End-to-end tests of characters in rooms built by the test helpers. They cover walking on tapped
 * floors and round corners, pace set by story steps and double taps, doors that load another
 * scene, scale zones, head and skin swaps, skeleton loading, carrying and proximity zones. Each
 * test starts a fresh world and loads a scene from a builder. It drives the scene with taps, story
 * events or key presses, steps whole frames, then checks positions, component state and that no
 * error was logged. Many reload the scene and expect positions, skins, carry state or zone states
 * to come back, so saving across loads is part of what they check.
 */
using System.Threading.Tasks;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in one xUnit collection never run in parallel, which matters because the engine's state is
/// static.
/// </summary>
[Collection("Engine")]
public class CharacterTests
{
    /// <summary>
    /// The character the player currently controls, which changes when the door test hands control
    /// to Gavin.
    /// </summary>
    static Character Active { get { return CharacterManager.instance.interactiveCharacter; } }

    static Vector2 V(float x, float y)
    {
        return new Vector2(x, y);
    }

    /// <summary>
    /// Builds cameras, managers for Bertram and a rectangular floor spanning x -6..6 and y -4..2.
    /// </summary>
    static void Room()
    {
        Program.BuildCameras();
        // An inventory item keyed like the second character. The door test adds it to Bertram's
        // inventory by that name and removes it again before switching to Gavin.
        InventoryItem gavin = ScriptableObject.CreateInstance<InventoryItem>();
        gavin.nameLocalisationKey = "Gavin";
        Program.BuildManagers("Bertram").GetComponent<InventoryManager>().items.Add(gavin);
        Program.BuildFloor(V(-6, -4), V(6, -4), V(6, 2), V(-6, 2));
    }

    /// <summary>
    /// The parent setter keeps the world position, so localPosition is zeroed afterwards to put the
    /// child on its parent's origin.
    /// </summary>
    static GameObject Child(Component parent, string name)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent.transform;
        g.transform.localPosition = Vector3.zero;
        return g;
    }

    /// <summary>
    /// Builds a full character at (x, -3) tagged Player, with a Spine body, foot trigger, carry
    /// slot and swappable head.
    /// </summary>
    static Character Rig(string name, float x)
    {
        Character c = Program.BuildCharacter(name, V(x, -3));
        c.tag = "Player";
        c.gameObject.AddComponent<TalkStateAnimator>();
        SkeletonAnimation body = Child(c, "Body").AddComponent<SkeletonAnimation>();
        // Walk lasts 1 s with a footstep at 0.25; grab lasts 0.5 s with its GrabItem event at 0.3,
        // which the carry test needs to fire before 0.6 s.
        body.skeletonDataAsset = SkeletonDataAsset.Create(new Spine.SkeletonData("Bertram", new[] { "default", "coat" },
            new Spine.Animation("walk", 1f, ("footstep", 0.25f)), new Spine.Animation("grab", 0.5f, ("GrabItem", 0.3f))));
        body.loop = true;
        body.gameObject.AddComponent<CharacterSkinState>().currentSkin = "default";
        body.gameObject.AddComponent<SpineBodyAnimator>().animToPlay = "walk";
        GameObject foot = Child(c, "Foot");
        foot.tag = "FootCollider";
        foot.layer = 2;
        foot.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.2f, 1);
        // Builds CarryObject with a CarryObjectFlipper and its CarryObjectSprite child, the path
        // the carry test finds. The sprite starts hidden and knows the crate sprite by key.
        GameObject carried = Child(Child(c, "CarryObject").AddComponent<CarryObjectFlipper>(), "CarryObjectSprite");
        carried.AddComponent<SpriteStateHandler>().state = false;
        carried.AddComponent<SpriteRenderer>();
        carried.AddComponent<SpriteReferenceList>().references.Add(new KeySpriteReference { keySprite = "crate", sprite = Sprite.Create("crate") });
        FrontBackHead head = Child(c, "Head").AddComponent<FrontBackHead>();
        head.talkHead = Child(head, "Talk").AddComponent<SpriteRenderer>();
        head.talkHead.gameObject.AddComponent<Animator>();
        head.usingLayeredHeads = head.usingFrontHeads = true;
        head.character = c;
        // The neutral front head is the sprite named mood that the head test expects on the talk
        // head.
        head.frontHeads = new FrontBackHead.FrontHeads { Neutral = Sprite.Create("mood") };
        head.gameObject.AddComponent<SpineEventHeadSwap>().frontBackHead = head;
        return c;
    }

    static T Zone<T>(string name, Vector2 at, float width) where T : Component
    {
        GameObject zone = new GameObject(name);
        zone.layer = (int)Layers.WalkingArea;
        zone.transform.position = at;
        // Three quarters as deep as wide; the z size of 100 lets the box span any depth a
        // character may take.
        zone.AddComponent<BoxCollider>().size = new Vector3(width, width * 0.75f, 100);
        zone.GetComponent<BoxCollider>().isTrigger = true;
        return zone.AddComponent<T>();
    }

    static void Near(Vector2 expected, Vector3 actual)
    {
        // Only x and y are compared, within 0.001, and the message shows both points on failure.
        Assert.True(Vector2.Distance(expected, actual) < 0.001f, expected + " vs " + actual);
    }

    static float StepLength()
    {
        Vector2 before = Active.transform.position;
        EngineHost.Step(TestWorld.frame);
        // The distance walked in one frame, used to read a pace.
        return Vector2.Distance(before, Active.transform.position);
    }

    static void Reload(string scene)
    {
        LevelLoadManager.LoadLevel(scene);
        // Runs two frames after the request, so the asserts see the reloaded scene rather than the
        // old one.
        EngineHost.Step(2, TestWorld.frame);
    }

    [Fact]
    public void FloorTapWalksAroundTheCornerAndStopsOnThePoint()
    {
        TestWorld.Begin();
        TestWorld.Load(Program.roomScene, Program.BuildRoom);
        Program.Tap(V(0, 1));
        TestWorld.Seconds(1);
        // After a tap at (0, 1) Bertram is expected at (-5, -3), with z equal to his y of -3.
        Assert.Equal(new Vector3(-5, -3, -3), Active.transform.position);
        Program.Tap(V(5, 1));
        for (int i = 0; i < 240; i++)
        {
            EngineHost.Step(TestWorld.frame);
            Vector2 p = Active.transform.position;
            // Every frame the walker must stay either in the band y ≤ -1 or at x ≥ 1.99, and never
            // above 1.2. The path must therefore follow the bottom, then the right side, without
            // cutting the corner.
            Assert.True((p.y <= -1f || p.x >= 1.99f) && p.y <= 1.2f, "at " + p);
        }
        Near(V(5, 1), Active.transform.position);
        Assert.Equal(3, Active.characterHeading.heading);
        Reload(Program.roomScene);
        // The arrival point survives a reload.
        Near(V(5, 1), Active.transform.position);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void FloorTapRoundAnInnerCornerArrivesWithoutHangingAFrame()
    {
        TestWorld.Begin();
        TestWorld.Load("Corner", () =>
        {
            Program.BuildCameras();
            Program.BuildManagers("Bertram");
            // An L-shaped floor: a lower arm x 0..8, y 0..3 and an upper arm x 5..8 up to y 6.
            Program.BuildFloor(V(0, 0), V(8, 0), V(8, 6), V(5, 6), V(5, 3), V(0, 3));
            Program.BuildCharacter("Bertram", V(3, 2));
        });
        // The straight line from (3, 2) to (7, 5) crosses x = 5 at y = 3.5, above the lower arm's
        // top at 3, so the walk has to turn at the inner corner (5, 3).
        Program.Tap(V(7, 5));
        // A walk stuck at a corner spins inside one frame: the frames run where the wait can give up.
        Assert.True(Task.Run(() => TestWorld.Seconds(6)).Wait(10000), "a frame never ended");
        Near(V(7, 5), Active.transform.position);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void StepsSetPaceAndSavedGraphDoubleTapRunsTargetsAreClamped()
    {
        TestWorld.Begin();
        TestWorld.Load("Steps", () =>
        {
            Program.BuildRoom();
            // A second floor covering only x -6..0 and y -4..1, which the story makes the active
            // nav graph.
            GameObject upper = Program.BuildFloor(V(-6, -4), V(0, -4), V(0, 1), V(-6, 1));
            upper.name = "Upper";
            CharacterMover mover = GameObject.Find("Bertram").GetComponent<CharacterMover>();
            Child(mover, "Feet").AddComponent<FootstepContainer>();
            // The story first sets Bertram's speed to 2, then switches the nav graph to Upper.
            Program.BuildStory("Steps", new SetCharacterMoveSpeedStoryEvent { character = mover, speed = 2 },
                new SetNavGraphStoryEvent { navGraph = upper.GetComponent<GraphProvider>() });
        });
        Vector3 key = GameObject.Find(Program.itemKey).transform.position;
        // The step leaves footsteps off, as its footSteps flag says.
        Assert.False(GameObject.Find("Feet").GetComponent<FootstepContainer>().enabled);
        // At speed 2 the expected 2/30 per frame implies frames of 1/30 s. A second tap on the
        // same point is expected to run at three times that pace, 6/30.
        Program.Tap(key);
        Assert.Equal(2 / 30f, StepLength(), 3);
        Program.Tap(key);
        Assert.Equal(6 / 30f, StepLength(), 3);
        TestWorld.Seconds(3);
        // The walk toward the key ends at (-0.01, 0.5), just inside Upper's right edge at x = 0.
        Near(V(-0.01f, 0.5f), Active.transform.position);
        Reload("Steps");
        Active.stateMachine.RunAction(new MoveToPointCharacterAction(Active, V(4, -2), true, false));
        TestWorld.Seconds(5);
        // After a reload the saved graph still holds: a move toward (4, -2) stops at the same
        // edge, at (-0.01, -2).
        Near(V(-0.01f, -2), Active.transform.position);
        Assert.Empty(EngineHost.errors);
    }

    /// <summary>
    /// Builds Bertram at x -5 and Gavin at -4 in the room, with a door at (4, 1) leading to the
    /// other scene and its walk-to and arrival offsets.
    /// </summary>
    static void DoorScene(string other)
    {
        Room();
        Rig("Bertram", -5);
        Rig("Gavin", -4);
        GameObject d = new GameObject("Door");
        d.transform.position = V(4, 1);
        d.AddComponent<BoxCollider2D>();
        EnterOtherSceneInteraction door = d.AddComponent<EnterOtherSceneInteraction>();
        door.otherSceneName = other;
        door.walkToBeforeInteracting = true;
        door.pointToWalkToOffset = V(0, -1);
        door.OnEnterSceneWalkToOffset = V(-2, -1);
        door.OnEnterSceneGavinStartPoint = V(0, -2);
        door.OnEnterSceneGavinWalkToOffset = V(-3, -2);
        // Loading the other scene builds the same layout with a door leading back, Hall to Room
        // and Room to Hall, and registers the return scene in turn.
        EngineHost.RegisterScene(other, () => DoorScene(other == "Hall" ? "Room" : "Hall"));
    }

    [Fact]
    public void DoorsLoadTheSceneAndCharactersWalkInFromTheMatchingDoor()
    {
        TestWorld.Begin();
        TestWorld.Load("Room", () => DoorScene("Hall"));
        // With the Gavin item in Bertram's inventory, Gavin is expected to come through the door
        // too.
        InventoryManager.instance.AddItemByName("Gavin", "Bertram", true);
        Program.Tap(V(4, 1));
        TestWorld.Seconds(5);
        Character bertram = Active, gavin = CharacterManager.instance.GetCharacter("Gavin");
        // Arrivals are at the door plus its offsets: (4, 1) + (-2, -1) = (2, 0) for Bertram and
        // (4, 1) + (-3, -2) = (1, -1) for Gavin.
        Near(V(2, 0), bertram.transform.position);
        Near(V(1, -1), gavin.transform.position);
        // The came-from-scene message is expected to be gone once the characters have arrived.
        Assert.True(CameFromSceneMessage.GetMessage() == null);

        InventoryManager.instance.RemoveItemByName("Gavin");
        CharacterManager.instance.SetInteractiveCharacter(gavin, true);
        // Switching control to Gavin hides Bertram's talk head and switches the inventory to
        // Gavin's.
        Assert.False(bertram.GetComponentInChildren<FrontBackHead>().talkHead.enabled);
        Assert.Equal("Gavin", InventoryManager.instance.currentInventory);
        // A story event loads Room with an empty door name; Gavin is still expected at (2, 0).
        EngineHost.Build(() => Program.BuildStory("Go", new EnterSceneStoryEvent { sceneName = "Room", otherSceneDoor = "" }));
        TestWorld.Seconds(3);
        Assert.Equal("Gavin", Active.name);
        Near(V(2, 0), Active.transform.position);
        // A fixed path may run off the floor; the walk is not pulled back onto it at a corner.
        Active.stateMachine.RunAction(new FollowPathCharacterAction(Active, new[] { V(-2, 1), V(0, 3), V(2, 1) }));
        EngineHost.Step(TestWorld.frame);
        // The path's middle point (0, 3) lies above the floor's top at y = 2. Each frame must
        // still move less than 0.5, so the walk never jumps back onto the floor.
        for (int i = 0; i < 100; i++)
        {
            Vector2 at = Active.transform.position;
            EngineHost.Step(TestWorld.frame);
            Assert.True(Vector2.Distance(at, Active.transform.position) < 0.5f, at + " to " + Active.transform.position);
        }
        Near(V(2, 1), Active.transform.position);

        // Key 5 is expected to set the time scale to 3.
        EngineHost.SetKey(KeyCode.Alpha5, true);
        EngineHost.Step(TestWorld.frame);
        Assert.Equal(3f, Time.timeScale);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void ScaleZonesShrinkAndSlowTowardTheBackAndDepthFollowsY()
    {
        TestWorld.Begin();
        TestWorld.Load("Room", () =>
        {
            Room();
            Rig("Bertram", -5);
            // The first zone spans x -6..2 and y -4..2. Its scale runs from the near point at y -4
            // to 0.5 at the far point at y 2, and vertical moves inside it run at half speed.
            CharacterScaleZone z = Zone<CharacterScaleZone>("Zone", V(-2, -1), 8);
            z.farPoint = V(0, 2);
            z.nearPoint = V(0, -4);
            z.farScale = z.verticalSpeedModifier = 0.5f;
            GameObject second = new GameObject("Second");
            second.transform.position = V(3, 1);
            second.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 100);
            // A second zone spanning x 2..4 and y 0.25..1.75, with a fixed scale of 0.75 at both
            // ends.
            CharacterScaleZone z2 = second.AddComponent<CharacterScaleZone>();
            // As the editor does when the zone is added.
            z2.SendMessage("Reset");
            z2.farScale = z2.nearScale = 0.75f;
        });
        Program.Tap(V(-5, 1));
        // At y -3 the scale is 1 - 0.5 × 1/6 ≈ 0.917. A straight-up step of the base 0.1 per frame
        // is scaled by that and by the 0.5 vertical modifier.
        Assert.Equal(0.1f * 0.917f * 0.5f, StepLength(), 3);
        TestWorld.Seconds(4);
        // At y 1 the scale is 1 - 0.5 × 5/6 ≈ 0.583.
        Assert.Equal(0.583f, Active.transform.localScale.x, 3);
        // Depth follows y: at y 1 the z is 1.
        Assert.Equal(1f, Active.transform.position.z);
        Program.Tap(V(5, 1));
        // Walks right along y 1 until x reaches 3, past the first zone's right edge at 2 and
        // inside the second zone.
        while (Active.transform.position.x < 3)
        {
            EngineHost.Step(TestWorld.frame);
        }
        // Out of the first zone, still in the second one that it entered before.
        Assert.Same(GameObject.Find("Second").GetComponent<CharacterScaleZone>(), Active.perspectiveHandler.currentScaleZone);
        TestWorld.Seconds(7);
        // At (5, 1) the character is outside both zones, yet the last scale of 0.75 is kept, and
        // it survives a reload.
        Assert.Null(Active.perspectiveHandler.currentScaleZone);
        Assert.Equal(0.75f, Active.transform.localScale.x, 3);
        Reload("Room");
        Assert.Equal(0.75f, Active.perspectiveHandler.currentScale, 3);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void HeadsFollowHeadingAndStepsSetSkinsHeadsAndTint()
    {
        TestWorld.Begin();
        TestWorld.Load("Room", () =>
        {
            Room();
            Character b = Rig("Bertram", -5);
            new GameObject("Skins").AddComponent<SkinManager>().BertramSkin = "default";
            SpineEventHeadSwap swap = b.GetComponentInChildren<SpineEventHeadSwap>();
            // The story waits 0.1 s, sets the coat skin, swaps to the Spine head, tints red over
            // 0.5 s, then swaps back to the Unity head.
            Program.BuildStory("Look", new DelayStoryEvent { duration = 0.1f }, new SetSkinStoryEvent { character = b, skin = "coat" },
                new SpineHeadSwapStoryEvent { headSwap = swap },
                new TintCharacterStoryEvent { character = b, gradient = new Gradient { colorKeys = new[] { new GradientColorKey(Color.red, 1) } }, duration = 0.5f },
                new SpineHeadSwapStoryEvent { headSwap = swap, headState = SpineHeadSwapStoryEvent.HeadState.UnityHead });
        });
        FrontBackHead head = Active.GetComponentInChildren<FrontBackHead>();
        SkeletonAnimation body = Active.GetComponentInChildren<SkeletonAnimation>();
        // Before the story, the talk head shows the neutral mood sprite and the head animator is
        // off.
        Assert.Equal("mood", head.talkHead.sprite.name);
        Assert.False(head.FBHanimator.enabled);
        TestWorld.Seconds(0.2f);
        Assert.True(head.spineHead && !head.talkHead.enabled);
        TestWorld.Seconds(1);
        // After the story, the Unity head is back and the talk head is red. The skeleton's green
        // is 0 because the gradient's only key is red.
        Assert.True(!head.spineHead && head.talkHead.color == Color.red && body.skeleton.g == 0);

        // The tap is left of Bertram's x of -5, so one frame later the head animator should be on
        // and the body mirrored.
        Program.Tap(V(-6, -3));
        EngineHost.Step(TestWorld.frame);
        Assert.True(head.FBHanimator.enabled && body.transform.localScale.x < 0);
        // Caches a non-looping walk, which the reload should restore along with the coat skin.
        body.GetComponent<SpineBodyAnimator>().UpdateCachedAnim("walk", false);
        Reload("Room");
        body = Active.GetComponentInChildren<SkeletonAnimation>();
        Assert.Equal("coat", body.skeleton.Skin.Name);
        Assert.Equal("walk", body.state.GetCurrent(0).Animation.Name);
        Assert.False(body.state.GetCurrent(0).Loop);
        // The story's skin change leaves SkinManager's BertramSkin at default.
        Assert.Equal("default", Object.FindObjectOfType<SkinManager>().BertramSkin);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void CharactersTakeTheirSkeletonByNameFromTheFirstSkeletonManager()
    {
        TestWorld.Begin();
        // Skeleton data for Gavin with default and scarf skins, found by name through the
        // resources.
        EngineHost.AddResource("Gavin", SkeletonDataAsset.Create(new Spine.SkeletonData("Gavin", new[] { "default", "scarf" })));
        TestWorld.Load("Room", () => new GameObject("Skeletons").AddComponent<SkeletonManager>().preloadSkeletonNames = new[] { "Gavin" });
        // A second manager destroys itself and leaves the first one in charge.
        EngineHost.Build(() => new GameObject("Skeletons").AddComponent<SkeletonManager>().preloadSkeletonNames = new string[0]);
        EngineHost.Step(TestWorld.frame);
        SkeletonAnimation body = null;
        EngineHost.Build(() =>
        {
            body = new GameObject("Gavin").AddComponent<SkeletonAnimation>();
            // The skeleton is then expected to come from the manager's preloaded Gavin data, with
            // the scarf skin named by CharacterSkeletonState, after one frame.
            body.initOnAwake = false;
            CharacterSkeletonState state = body.gameObject.AddComponent<CharacterSkeletonState>();
            state.skeletonName = "Gavin";
            state.skinName = "scarf";
        });
        EngineHost.Step(TestWorld.frame);
        Assert.Equal("scarf", body.skeleton.Skin.Name);
        Assert.Single(Object.FindObjectsOfType<SkeletonManager>());
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void CarryPicksUpOnTheGrabEventAndFlipsByHeading()
    {
        TestWorld.Begin();
        // The grab anim runs 1 s in the story and sets the carried sprite to 0.8 scale. The unused
        // lists are empty arrays.
        SetCarryStateStoryEvent carry = new SetCarryStateStoryEvent { Anim = "grab", AnimDuration = 1, spriteScale = 0.8f, Sounds = new SoundSource[0],
            AnimParameters = new InternalAnimParam[0], enableSprites = new SpriteStateHandler[0], EnableInteractions = new Interaction[0] };
        TestWorld.Load("Room", () =>
        {
            Room();
            carry.character = Rig("Bertram", -5);
            carry.objectSprite = carry.character.GetComponentInChildren<SpriteReferenceList>().references[0].sprite;
            GameObject lift = new GameObject("Lift");
            lift.AddComponent<SpriteRenderer>();
            carry.disableSprites = new[] { lift.AddComponent<SpriteStateHandler>() };
            carry.DisableInteractions = new Interaction[] { lift.AddComponent<GiveTakeItemInteraction>() };
            Program.BuildStory("Carry", carry);
        });
        StoryEventManager story = GameObject.Find("Carry").GetComponent<StoryEventManager>();
        SpriteRenderer held = Active.transform.Find("CarryObject/CarryObjectSprite").GetComponent<SpriteRenderer>();
        // By 0.6 s the grab's GrabItem event at 0.3 has passed. The crate should be held, the
        // lift's interaction unclickable and its sprite state off.
        TestWorld.Seconds(0.6f);
        Assert.True(held.enabled && Active.isCarrying && Active.carrySpriteKey == "crate" && held.sprite.name == "crate");
        Assert.False(carry.DisableInteractions[0].CanClick || carry.disableSprites[0].state);
        // The story is still on its first event, since the 1 s anim has not yet ended.
        Assert.Equal(0, story.currentIndex);
        TestWorld.Seconds(1);
        Assert.Null(story.currentEvent);
        // Holding the crate with the story finished, the carry object sits at z 0.5.
        Assert.Equal(0.5f, held.transform.parent.localPosition.z);
        // A tap straight up from x -5 flips the carry object's z from 0.5 to -0.5.
        Program.Tap(V(-5, 1));
        TestWorld.Seconds(0.2f);
        Assert.Equal(-0.5f, held.transform.parent.localPosition.z);

        Reload("Room");
        held = Active.transform.Find("CarryObject/CarryObjectSprite").GetComponent<SpriteRenderer>();
        // After a reload the crate is still carried, shown and at the 0.8 scale.
        Assert.True(Active.isCarrying && held.enabled && held.sprite.name == "crate" && held.transform.localScale.x == 0.8f);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void ProximityZonesRunTheChainAndTheirStatesAreSaved()
    {
        TestWorld.Begin();
        ProximityTrigger near = null, inside = null;
        StoryEventManager story = null;
        TestWorld.Load("Room", () =>
        {
            Room();
            Rig("Bertram", -5);
            // Both zones cover x 3..5 and y -0.75..0.75 around (4, 0). Only Near starts active.
            near = Zone<ProximityTrigger>("Near", V(4, 0), 2);
            inside = Zone<ProximityTrigger>("Inside", V(4, 0), 2);
            near.tagToTriggerOn = inside.tagToTriggerOn = new[] { "Player" };
            near.ActiveState = true;
            // The story waits for Near to trigger, then enables Inside and disables Near, then
            // waits while the player stays inside.
            story = Program.BuildStory("S1", new ProximityConditionStoryEvent { proximityInteraction = near },
                new SetProximityStateStoryEvent { EnableProximities = new[] { inside }, DisableProximities = new[] { near } },
                new WhileInsideProximityStoryEvent { proximityInteraction = inside });
        });
        Program.Tap(V(4, 0));
        TestWorld.Seconds(5);
        Assert.Null(story.currentEvent);
        // Walking onto (4, 0) should finish the story, leave the states swapped and have Inside
        // report the player staying.
        Assert.True(!near.ActiveState && inside.ActiveState && inside.TriggerIsStaying);
        Reload("Room");
        // The swapped zone states survive a reload.
        Assert.True(GameObject.Find("Inside").GetComponent<ProximityTrigger>().ActiveState);
        Assert.False(GameObject.Find("Near").GetComponent<ProximityTrigger>().ActiveState);
        Assert.Empty(EngineHost.errors);
    }
}
