/*
 * Covers interaction, touch and story steps in a small room built by Room. The room has cameras,
 * managers with Bertram as the active character, three items whose default use line is the item
 * key plus "?", a rectangular floor, Bertram at (-4,-3), and then each test's own props. Tap waits
 * 0.4 s, taps an object's position and runs 0.01 s more. Use selects an item before tapping, so
 * the next tap uses that item. Said and Inv read the dialogue and inventory singletons, which lets
 * the assertions check what was said and what is selected after each step.
 */
using UnityEngine;
using Xunit;
using static TestWorld;

[Collection("Engine")]
public class InteractionMoreTests
{
    /// <summary>
    /// Static and replaced by every Room call. This works only because the Engine collection runs
    /// these tests one at a time.
    /// </summary>
    static Character Bertram;
    static InventoryManager Inv { get { return InventoryManager.instance; } }
    static string Said { get { return DialogueManager.instance.currentLine; } }

    static void Room(System.Action props)
    {
        TestWorld.Begin();
        TestWorld.Load("Room", () =>
        {
            Program.BuildCameras();
            GameObject m = Program.BuildManagers("Bertram");
            m.AddComponent<ConversationTimelineManager>();
            // Each item's default use line is the key plus "?", so a line such as "Key?" shows
            // that no more specific response applied.
            foreach (string k in new[] { "Key", "Coin", "Pen" })
            {
                InventoryItem i = ScriptableObject.CreateInstance<InventoryItem>();
                i.nameLocalisationKey = k;
                i.defaultUseDialogue.Add(Line(k + "?"));
                m.GetComponent<InventoryManager>().items.Add(i);
            }
            Program.BuildFloor(new Vector2(-6, -4), new Vector2(6, -4), new Vector2(6, 3), new Vector2(-6, 3));
            Bertram = Program.BuildCharacter("Bertram", new Vector2(-4, -3));
            props();
        });
    }

    static void Tap(string name)
    {
        // Unlike the Tap in InteractionTests, this one always waits 0.4 s first, so taps in a row
        // are spaced without extra Seconds calls.
        Seconds(0.4f);
        Program.Tap(GameObject.Find(name).transform.position);
        Seconds(0.01f);
    }

    static void Use(string key, string name)
    {
        Seconds(0.4f);
        Inv.SelectItem(key);
        Tap(name);
    }

    [Fact]
    public void UseMultipleItemStep()
    {
        StoryEventManager story = null;
        Room(() =>
        {
            Interaction vat = Place<SpeakInteraction>("Vat", 3);
            vat.pointToWalkToOffset = Vector2.down;
            Conversation talk = ScriptableObject.CreateInstance<Conversation>();
            talk.timelines.Add(new ConversationTimeline { characterName = "Bertram" });
            talk.timelines[0].events.Add(new ConversationTimelineEvent { dialogue = Line("Hmm"), duration = 0.3f });
            // Using Pen on the vat plays this 0.3 s "Hmm" conversation.
            vat.wrongItemConversationMappings.Add(new Interaction.Mapping { itemName = "Pen", conversation = talk });
            // Step 0 waits for the Bell. Step 1 waits for Key or Coin on the pot or the vat,
            // walking there first with walking disabled.
            story = Program.BuildStory("Story",
                new InteractionConditionStoryEvent { interaction = Place<SpeakInteraction>("Bell", -5) },
                new UseMultipleItemStoryEvent { character = Bertram, walkBefore = true, disableWalk = true, itemName = new[] { "Key", "Coin" },
                    interactions = new[] { Place<SpeakInteraction>("Pot", 0), vat } });
        });
        // Before the story reaches the item step, using Key on the vat only gives the item's
        // default line, and the story stays at step 0.
        Use("Key", "Vat");
        Assert.True(Said == "Key?" && story.currentIndex == 0);
        Tap("Bell");
        // Pen is a wrong item here: its mapped conversation plays, the selection is cleared, and
        // the story has moved on to step 1.
        Use("Pen", "Vat"); Seconds(0.05f);
        Assert.True(Said == "Hmm" && story.currentIndex == 1 && Inv.selectedItem == null);
        // Coin alone completes the step although Key was never used during it. Input is then
        // locked, nothing is said, and the selection is cleared.
        Use("Coin", "Vat");
        Assert.True(TouchManager.instance.InputDisabled && !TouchManager.instance.inputEnabled && Said == null && Inv.selectedItem == null);
        Seconds(4);
        // After 4 s Bertram has walked to (3,0), input is unlocked, and the story has finished.
        Assert.True((Vector2)Bertram.transform.position == new Vector2(3, 0) && !TouchManager.instance.InputDisabled && story.currentEvent == null);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void TouchExtras()
    {
        Room(() =>
        {
            // The proxy passes touches to Target, which sits well below the room.
            Place<BoxCollider2D>("Proxy", -4).gameObject.AddComponent<TouchEventProxy>().target = Place<TouchRecorder>("Target", 0, -9).gameObject;
            SwipeExample sw = Place<SwipeExample>("Swipe", 2);
            sw.gameObject.AddComponent<BoxCollider2D>();
            sw.deltaTouchMultiplier = 1;
            Place<SpriteRenderer>("Tint", 2).transform.SetParent(sw.transform);
            Place<SpeakInteraction>("Bell", 5, -2);
            Place<TouchPromptCircle>("BellHighlight", 0);
            Place<BoxCollider>("Gui", -4).gameObject.layer = 5;
        });
        // The Gui box lies on layer 5 at the proxy's position, so with this mask the first tap is
        // swallowed before reaching the proxy.
        TouchManager.instance.guiMask = 1 << 5;
        TouchRecorder target = Find<TouchRecorder>("Target");
        Color Tint() { return Find<Renderer>("Tint").material.color; }
        Tap("Proxy");
        Assert.Equal("", target.log);
        GameObject.Find("Gui").SetActive(false);
        // While a disable token is held, taps still reach nothing.
        TokenCounter.Token t = TouchManager.instance.disabledTokenCounter.AddToken();
        Tap("Proxy");
        Assert.Equal("", target.log);
        TouchManager.instance.disabledTokenCounter.RemoveToken(t);
        Tap("Proxy");
        // Only the touch end arrives through the proxy, whereas a direct tap on a recorder logs s,
        // h and e.
        Assert.Equal("e", target.log);
        // Pressing on the swipe object tints its child red.
        Pointer(2, 1, true);
        Assert.Equal(Color.red, Tint());
        // Dragging to (3,0.5) and releasing restores white, and with a multiplier of 1 the swipe
        // object ends at the release point.
        Pointer(3, 0.5f, true);
        Pointer(3, 0.5f, false);
        Assert.True(Tint() == Color.white && (Vector2)Find<Transform>("Swipe").position == new Vector2(3, 0.5f));
        // Holding Space for 0.3 s shows the highlight named after the Bell, and letting go hides
        // it again.
        EngineHost.SetKey(KeyCode.Space, true); Seconds(0.3f);
        Assert.True(Find<TouchPromptCircle>("BellHighlight").shown);
        EngineHost.SetKey(KeyCode.Space, false); Seconds(0.3f);
        Assert.False(Find<TouchPromptCircle>("BellHighlight").shown);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void MoreInteractionKinds()
    {
        Room(() =>
        {
            SwapViewInteraction swap = Place<SwapViewInteraction>("Swap", -3);
            swap.firstInteractionDialogue = Line("First");
            swap.subsequentInteractionDialogue = Line("Again");
            Place<GiveTakeItemInteraction>("Give", -1);
            Place<SewerMazeDoorManager>("Sewer", 0, -9).cantReachDoorDialogue = Line("Far");
            Place<SewerMazeDoorInteraction>("Door", 1);
            Place<AnimatorSetClickState>("Anim", 0, -9);
        });
        // One counter collects onDoneEvent from all three interactions.
        int done = 0;
        foreach (string n in new[] { "Swap", "Give", "Door" })
            Find<Interaction>(n).onDoneEvent += () => done++;
        // The swap interaction gives its first line once and the subsequent line after that, and
        // both taps count as done.
        Tap("Swap");
        Assert.True(Said == "First" && done == 1);
        Tap("Swap");
        Assert.True(Said == "Again" && done == 2);
        // The give/take interaction activates and clears the selection.
        Tap("Give");
        Assert.True(Find<Interaction>("Give").hasActivated && done == 3 && Inv.selectedItem == null);
        // While the door is not in the manager's accessible set, tapping it gives the manager's
        // "Far" line and does not count as done.
        Tap("Door");
        Assert.True(Said == "Far" && done == 3);
        // Once the door is made accessible, both taps complete it, which takes the count to 5.
        Find<SewerMazeDoorManager>("Sewer").UpdateAccessibleInteractions(new[] { Find<SewerMazeDoorInteraction>("Door") });
        Tap("Door"); Tap("Door");
        Assert.Equal(5, done);
        GameObject anim = GameObject.Find("Anim");
        // The three messages pick Swap, pass 0, and name the Clickable state.
        anim.SendMessage("InteractionFind", "Swap");
        anim.SendMessage("InteractionAffect", (object)0);
        anim.SendMessage("InteractionClickType", "Clickable");
        // The collider is still enabled straight after the messages and is off only after a short
        // run, together with clickable.
        Assert.True(Find<Collider2D>("Swap").enabled);
        Seconds(0.01f);
        Assert.True(!Find<Collider2D>("Swap").enabled && !Find<Interaction>("Swap").clickable);
        // A tap on the now unclickable Swap completes nothing.
        Tap("Swap");
        Assert.Equal(5, done);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void HintAndPrefabPopupSteps()
    {
        StoryEventManager story = null;
        Room(() =>
        {
            Hint hint = Place<Hint>("Hint", 0);
            hint.hintObject = new GameObject("Arrow");
            PrefabPopup popup = Place<PrefabPopup>("Popup", 0);
            popup.prefab = EngineHost.MakePrefab(new GameObject("Letter"));
            story = Program.BuildStory("Story",
                new HintStoryEvent { hint = hint },
                new TriggerPrefabInspectStoryEvent { inspectPopup = popup },
                new HintStoryEvent { hint = hint, setActive = false });
        });
        // After 0.1 s the hint is active with its arrow shown, and the story waits at the popup
        // step with one instantiated child under the popup.
        Seconds(0.1f);
        Transform popupT = Find<Transform>("Popup");
        Assert.True(Find<Hint>("Hint").Activated && Find<Hint>("Hint").hintObject.activeSelf && story.currentIndex == 1 && popupT.childCount == 1);
        // Close is sent upwards from the instantiated child, so the popup above it receives it.
        popupT.GetChild(0).gameObject.SendMessageUpwards("Close");
        Seconds(0.1f);
        // Closing removes the child, lets the story run its last step, which hides the arrow, and
        // finishes the story.
        Assert.True(story.currentEvent == null && popupT.childCount == 0 && !Find<Hint>("Hint").hintObject.activeSelf);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void PuzzleAndCarryStatesSetByTheStoryComeBackAfterAReload()
    {
        Begin();
        Load(Program.roomScene, () =>
        {
            Program.BuildRoom();
            InteractionStateStoryEvent step = new InteractionStateStoryEvent();
            // One entry affects both the puzzle and the carry state of the item key. The following
            // step saves the result.
            step.Interactions = new[] { new InteractionStateStoryEvent.interactionToAffect
            {
                interaction = Find<Interaction>(Program.itemKey), AffectPuzzle = true, AffectCarry = true
            } };
            Program.BuildStory("States", step, new UpdateSaveDataStoryEvent());
        });
        Seconds(0.2f);
        // After the level reloads, both states are false and the collider is disabled, so the
        // values set by the story were restored from the save.
        LevelLoadManager.LoadLevel(Program.roomScene);
        Seconds(0.2f);
        Interaction key = Find<Interaction>(Program.itemKey);
        Assert.True(!key.PuzzleActiveState && !key.CarryActiveState && !Find<Collider2D>(Program.itemKey).enabled);
        Assert.Empty(EngineHost.errors);
    }
}
