/*
 * Covers the core interaction flow: touch input, tapping interactions, using held items, the
 * inventory panel, Gavin used as an item, the inventory and interaction-state story steps, and
 * timed dialogue. TouchRecorder writes a letter for each touch message it receives, and No and Yes
 * are conditions that always fail or always pass. Room builds the room with Bertram and Gavin and
 * three items, Key, Coin and Gavin; each item's default use line is its key plus "?" and its Gavin
 * use line is "G" plus the key. This Tap does not wait first, so tests add Seconds where a
 * previous action must settle. Barks gives Gavin a dialogue container whose categories each hold
 * "name!" and "name?".
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestWorld;
using N = CharacterNames.NamedCharacter;

public class TouchRecorder : MonoBehaviour
{
    public string log = "";
    void OnTouchStart(OnTapData d) { log += "s"; }
    /// <summary>
    /// Appends the first letter of the swipe direction's name.
    /// </summary>
    void OnCircularSwipe(OnCircularSwipeData d) { log += d.direction.ToString()[0]; }
    void OnTouchHold(OnTapData d) { log += "h"; }
    void OnTouchEnd(OnTapData d) { log += "e"; }
}

public class No : InteractionCondition
{
    public override bool OnCheckInteraction() { return false; }
}

public class Yes : InteractionCondition
{
    public override bool OnCheckInteraction() { return true; }
}

[Collection("Engine")]
public class InteractionTests
{
    static Character Bertram, Gavin;
    static InventoryManager Inv { get { return InventoryManager.instance; } }
    static string Said { get { return DialogueManager.instance.currentLine; } }
    static Character Who { get { return DialogueManager.instance.currentSpeaker; } }
    static bool Locked { get { return TouchManager.instance.InputDisabled; } }

    static SpeakInteraction Speaker(string name, float x) { return Place<SpeakInteraction>(name, x); }
    /// <summary>
    /// Whether an object's 2D collider is enabled, used here as the sign that its interaction is
    /// on.
    /// </summary>
    static bool On(string name) { return Find<Collider2D>(name).enabled; }

    static void Room(System.Action props)
    {
        TestWorld.Begin();
        TestWorld.Load("Room", () =>
        {
            Program.BuildCameras();
            GameObject m = Program.BuildManagers("Bertram");
            m.AddComponent<ConversationTimelineManager>();
            m.AddComponent<InventoryGUIDeadHeadPanel>();
            foreach (string k in new[] { "Key", "Coin", "Gavin" })
            {
                InventoryItem i = ScriptableObject.CreateInstance<InventoryItem>();
                i.nameLocalisationKey = k;
                i.defaultUseDialogue.Add(Line(k + "?"));
                i.defaultGavinUseDialogue.Add(Line("G" + k));
                m.GetComponent<InventoryManager>().items.Add(i);
            }
            Program.BuildFloor(new Vector2(-6, -4), new Vector2(6, -4), new Vector2(6, 3), new Vector2(-6, 3));
            Bertram = Program.BuildCharacter("Bertram", new Vector2(-4, -3));
            Gavin = Program.BuildCharacter("Gavin", new Vector2(-2, -3));
            props();
        });
    }

    static void Tap(string name)
    {
        Program.Tap(GameObject.Find(name).transform.position);
        Seconds(0.01f);
    }

    static void Use(string key, string name)
    {
        Seconds(0.4f);
        Inv.SelectItem(key);
        Tap(name);
    }

    static CharacterDialogueContainer Barks(params string[] names)
    {
        CharacterDialogueContainer box = Gavin.gameObject.AddComponent<CharacterDialogueContainer>();
        // Each category holds two lines, its name plus "!" and its name plus "?", in that order.
        box.categories = names.Select(n => new CharacterDialogueContainer.Category { name = n, dialogues = new[] { Line(n + "!"), Line(n + "?") }.ToList() }).ToList();
        return box;
    }

    [Fact]
    public void TapInput()
    {
        Room(() =>
        {
            Place<TouchRecorder>("Wheel", 0, 0).gameObject.AddComponent<BoxCollider2D>().size = new Vector2(6, 6);
            Find<TouchRecorder>("Wheel").gameObject.AddComponent<BoxCollider>();
            Place<SpeakInteraction>("Bell", 5, -2);
            Place<TouchPromptCircle>("BellHighlight", 0);
        });
        TouchRecorder wheel = Find<TouchRecorder>("Wheel");
        // The pointer is held down along a circle of radius 2, from 0° to -360° in 15° steps,
        // which gives 25 points.
        for (int a = 0; a >= -360; a -= 15)
            Pointer(2 * Mathf.Cos(a * Mathf.Deg2Rad), 2 * Mathf.Sin(a * Mathf.Deg2Rad), true);
        Pointer(0, 0, true); Pointer(0, 0, false);
        // One start, four circular-swipe reports and one end.
        Assert.Equal("scccche", wheel.log);
        // Holding for 1.2 s shows the Bell's highlight.
        Pointer(2, 0, true); Seconds(1.2f);
        Assert.True(Find<TouchPromptCircle>("BellHighlight").shown);
        Pointer(2, 0, false);
        wheel.log = "";
        // While Bertram's line runs, the first tap only ends the dialogue and the wheel receives
        // nothing. The next tap logs start, hold and end.
        Bertram.RunDialogue(Line("Hm"));
        Tap("Wheel");
        Assert.True(wheel.log == "" && !DialogueManager.instance.IsRunningDialouge);
        Tap("Wheel");
        Assert.Equal("she", wheel.log);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void TapToInteract()
    {
        StoryEventManager story = null;
        Room(() =>
        {
            SpeakInteraction clock = Speaker("Clock", -3);
            clock.dialogue = Line("Tick");
            // With walking first and an offset of one unit down, Bertram is expected to end at
            // (-3,0) before saying Tick.
            clock.walkToBeforeInteracting = true;
            clock.pointToWalkToOffset = Vector2.down;
            // The No condition blocks the gate, so the tap gives no line and leaves the gate
            // unactivated.
            Speaker("Gate", -5).conditions = new[] { Place<No>("No", 0) };
            InspectInteraction note = Place<InspectInteraction>("Note", 0);
            note.inspectPopup = Place<InspectPopup>("Popup", 0);
            PickUpItemInteraction key = Place<SpriteRenderer>("Key", 2).gameObject.AddComponent<PickUpItemInteraction>();
            key.itemNameLocalisationKey = "Key";
            MoveToPointInteraction stairs = Place<MoveToPointInteraction>("Stairs", 4);
            stairs.pointToWalkToOffset = Vector2.down;
            // The landing starts unclickable and is expected to be enabled only once the stairs
            // walk has finished.
            stairs.walkInteractionToActivate = Place<MoveToPointInteraction>("Landing", 4, 2.5f);
            stairs.walkInteractionToActivate.clickable = false;
            story = Program.BuildStory("Story", new InteractionConditionStoryEvent { interaction = note });
        });
        Tap("Clock"); Seconds(1.2f);
        Assert.True(Said == "Tick" && (Vector2)Bertram.transform.position == new Vector2(-3, 0));
        Seconds(0.4f); Tap("Gate"); Pointer(-1, -2, true); Pointer(-1, -2, false);
        Assert.True(Said == null && !Find<Interaction>("Gate").hasActivated);
        Tap("Note");
        // The note opens its popup, and the story stays at step 0 until the popup closes.
        Assert.True(GameObject.Find("Popup") != null && story.currentIndex == 0);
        Find<InspectPopup>("Popup").Close();
        // After the popup is closed the story has ended; picking up the key gives it to Bertram
        // and hides its sprite.
        Tap("Key"); Seconds(0.1f);
        Assert.True(story.currentEvent == null && Inv.IsItemOwnedByCharacter("Key", "Bertram") && !Find<Renderer>("Key").enabled);
        Tap("Stairs");
        // While Bertram walks, input is locked and the landing stays off. After 4 s he stands at
        // (4,0), the landing is on, and input is unlocked.
        Assert.True(Locked && !On("Landing"));
        Seconds(4);
        Assert.True((Vector2)Bertram.transform.position == new Vector2(4, 0) && On("Landing") && !Locked);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void UseHeldItem()
    {
        StoryEventManager story = null;
        Room(() =>
        {
            UseItemInteraction lockI = Place<UseItemInteraction>("Lock", -3);
            lockI.correctItemKey = "Key";
            lockI.correctItemDialogue = Line("Click");
            SpeakInteraction chest = Speaker("Chest", -1);
            chest.wrongItemDialogueMappings.Add(new KeyDialogueMapping { key = "Coin", dialogue = Line("No") });
            Speaker("Box", 1);
            EnterOtherSceneInteraction door = Place<EnterOtherSceneInteraction>("Door", 5);
            door.otherSceneName = "Hall";
            door.conditions = new[] { Place<Yes>("Yes", 0) };
            story = Program.BuildStory("Story", new UseItemStoryEvent { interaction = Speaker("Altar", 3), itemName = new[] { "Coin" } });
        });
        // The door loads Hall, so that scene is registered with cameras to build.
        EngineHost.RegisterScene("Hall", Program.BuildCameras);
        Inv.AddItemByName("Key", true);
        // Coin on the altar completes the UseItem step silently and clears the selection.
        Use("Coin", "Altar"); Seconds(0.01f);
        Assert.True(story.currentEvent == null && Said == null && Inv.selectedItem == null);
        // On the chest, Coin has a mapped wrong-item line.
        Use("Coin", "Chest");
        Assert.True(Said == "No" && Inv.selectedItem == null);
        int heard = 0, done = 0;
        // The handler counts calls and returns false (++heard is never below 0).
        Find<Interaction>("Lock").onItemUsed += k => ++heard < 0;
        Find<Interaction>("Lock").onDoneEvent += () => done++;
        // The wrong item raises onItemUsed once and clears the selection.
        Use("Coin", "Lock");
        Assert.True(heard == 1 && Inv.selectedItem == null);
        // The correct key gives its line, counts as done after 0.4 s, and the key is no longer
        // Bertram's.
        Use("Key", "Lock");
        Assert.Equal("Click", Said);
        Seconds(0.4f);
        Assert.True(done == 1 && !Inv.IsItemOwnedByCharacter("Key", "Bertram"));
        // With Gavin as the interactive character, the Gavin use line "GCoin" replaces the default
        // "Coin?".
        CharacterManager.instance.SetInteractiveCharacter(Gavin, false);
        Use("Coin", "Box");
        Assert.Equal("GCoin", Said);
        Use("Coin", "Door");
        // Its conditions pass, so the item is put away as the door is used.
        Assert.Null(Inv.selectedItem);
        Seconds(0.01f);
        Assert.Equal("Hall", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void InventoryPanelShowsTheItemsHeldAndItsWidgetSelectsTheItemToUse()
    {
        Room(() =>
        {
            Place<SpriteRenderer>("Key", 2).gameObject.AddComponent<PickUpItemInteraction>().itemNameLocalisationKey = "Key";
            Speaker("Lock", -3);
        });
        // Lists the item widgets currently under ItemGrid.
        InventoryGUIItem[] Shown() { return GameObject.Find("ItemGrid").GetComponentsInChildren<InventoryGUIItem>(); }
        string used = null;
        Find<Interaction>("Lock").onItemUsed += k => (used = k) != null;
        Tap("Key"); Seconds(0.4f);
        InventoryGUI.instance.Open();
        Assert.Equal("Key", Shown().Single().itemKey);
        // Clicking the widget selects its item, so the next tap uses Key on the lock.
        Shown()[0].SendMessage("OnClick");
        Tap("Lock");
        Assert.Equal("Key", used);
        // The panel then lists only Gavin's Coin, so it shows the items of the current interactive
        // character.
        Inv.AddItemByName("Coin", "Gavin", true);
        CharacterManager.instance.SetInteractiveCharacter(Gavin, false);
        Assert.Equal("Coin", Shown().Single().itemKey);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void GavinAsAnItem()
    {
        Room(() =>
        {
            Gavin.gameObject.AddComponent<SelectGavinInteraction>().dialogueContainer = Barks("SelectResponses", "DenyResponses");
            Speaker("Bell", 0).wrongItemDialogueMappings.Add(new KeyDialogueMapping { key = "Gavin", dialogue = Line("Ring") });
            Place<EnterOtherSceneInteraction>("Door", 4);
            Speaker("Pot", 2);
        });
        // Index 2 is the Gavin item. Its default lines are cleared, so only mapped lines or
        // Gavin's deny responses can follow.
        Inv.items[2].defaultUseDialogue.Clear();
        // Tapping Gavin selects him as the item, and he says a line from SelectResponses.
        Tap("Gavin");
        Assert.True(Inv.selectedItem.nameLocalisationKey == "Gavin" && Said[0] == 'S' && Who == Gavin);
        // The bell's mapped line for the Gavin item is spoken by Bertram, and the selection is
        // cleared.
        Tap("Bell");
        Assert.True(Said == "Ring" && Who == Bertram && Inv.selectedItem == null);
        // The door takes the Gavin item without any new line, so his select line is still showing.
        Seconds(0.4f); Tap("Gavin"); Tap("Door");
        Assert.True(Said[0] == 'S' && Inv.selectedItem == null);
        Assert.Empty(EngineHost.errors);
        // The pot has no mapping for him, so Gavin gives a DenyResponses line.
        Seconds(0.4f); Tap("Gavin"); Tap("Pot");
        Assert.True(Said[0] == 'D' && Who == Gavin && Inv.selectedItem == null);
    }

    [Fact]
    public void InventorySteps()
    {
        StoryEventManager story = null;
        // Steps by index: 0 give Key, 1 give the unknown Nope, 2 to 5 check and pass the key to
        // Gavin, 6 waits for Gavin to own Coin, 7 gates on Key without Coin, 8 takes Key, 9 and 10
        // wait for inventory actions, 11 gives head part 2.
        Room(() => story = Program.BuildStory("Story",
            new GiveItemStoryEvent { itemKey = "Key" },
            new GiveItemStoryEvent { itemKey = "Nope" },
            new OwnsItemConditionStoryEvent { itemName = "Key", owningCharacter = N.Bertram },
            new PassItemStoryEvent { itemKey = "Key", fromCharacter = N.Bertram, toCharacter = N.Gavin },
            new OwnsItemConditionStoryEvent { itemName = "Key", owningCharacter = N.Bertram, ownedByAnyone = true },
            new SuperItemGateStoryEvent { owningCharacter = N.Bertram, ownedByAnyone = true, haveItems = new[] { "Key" }, notHaveItems = new[] { "Coin" } },
            new OwnsItemConditionStoryEvent { itemName = "Coin", owningCharacter = N.Gavin },
            new SuperItemGateStoryEvent { owningCharacter = N.Gavin, haveItems = new[] { "Key" }, notHaveItems = new[] { "Coin" } },
            new TakeItemStoryEvent { itemName = "Key" },
            new InventorySelectItemConditionEvent(),
            new InventoryInteractionConditionStoryEvent(),
            new GiveHeadPartStoryEvent { bodyPartIndex = 2 }));
        Seconds(0.1f);
        // Gavin holds the key: both steps that take anyone's key passed.
        Assert.True(story.currentIndex == 6 && Inv.IsItemOwnedByCharacter("Key", "Gavin"));
        // The unknown item is reported and the story carries on past it.
        Assert.Equal(new[] { "InventoryManager: unknown item Nope" }, EngineHost.errors);
        // Skipping step 6 is expected to give Gavin the coin; the gate at step 7 then waits
        // because he holds it.
        story.FastForward(); Seconds(0.1f);
        Assert.True(story.currentIndex == 7 && Inv.IsItemOwnedByCharacter("Coin", "Gavin"));
        // The gate that passed on entry stopped listening then: the coin did not recount it.
        Assert.Equal("Have 0/1, NotHave 0/1", story.storyEvents[5].description);
        // Removing the coin opens gate 7, and step 8 takes the key.
        Inv.RemoveItemByName("Coin");
        Assert.True(story.currentIndex == 9 && !Inv.IsItemOwnedByCharacter("Key", "Gavin"));
        // Selecting an item passes step 9, and the panel is still closed at step 10.
        InventoryGUI.instance.SelectItem("Coin"); Seconds(0.1f);
        Assert.True(story.currentIndex == 10 && !InventoryGUIDeadHeadPanel.instance.opened);
        // Opening the inventory passes step 10, the head part is given, and the story finishes.
        InventoryGUI.instance.Open(); Seconds(0.1f);
        Assert.True(story.currentEvent == null && InventoryGUIDeadHeadPanel.instance.HasBodyPart(2));
    }

    [Fact]
    public void InteractionStateSteps()
    {
        StoryEventManager story = null;
        Room(() =>
        {
            // The objects A to E are placed at x -2 to 2 (the letter minus 'C'). A starts
            // unclickable and C inactive.
            Interaction[] i = "ABCDE".Select(n => (Interaction)Speaker(n.ToString(), n - 'C')).ToArray();
            i[0].clickable = i[2].activated = false;
            Place<TouchPromptCircle>("AHighlight", 0);
            Place<TouchPromptCircle>("BHighlight", 0);
            Place<BoxCollider2D>("Click", 5, -1).gameObject.AddComponent<OnClickContinueStoryChain>();
            // The null entries inside the state steps produce no error, as the final check on
            // errors shows.
            story = Program.BuildStory("Story",
                new InteractionClickStateStoryEvent { interaction = i[3], clickable = false },
                new InteractionStateStoryEvent { Interactions = new[] {
                    new InteractionStateStoryEvent.interactionToAffect { interaction = i[1], AffectActive = true },
                    new InteractionStateStoryEvent.interactionToAffect { AffectClickable = true } } },
                new MultipleInteractionActiveStateStoryEvent { ActivateInteractions = new[] { i[2] }, DeactivateInteractions = new[] { i[4], null } },
                new MultipleInteractionClickStateStoryEvent { EnableInteractions = new[] { i[0] }, DisableInteractions = new Interaction[0] },
                new InteractionConditionStoryEvent { interaction = i[0] },
                new OnModularClickConditionStoryEvent { clickListener = Find<OnClickContinueStoryChain>("Click") },
                new HighlightSomeInteractionsStoryEvent { interactionsToHighlight = new[] { i[0] }, highlightTime = 0.5f },
                new HighlightSomeInteractionsStoryEvent { interactionsToHighlight = new[] { i[1] }, highlightTime = 5 },
                new TriggerInspectStoryEvent { inspectPopup = Place<InspectPopup>("Pop", 0) });
        });
        Seconds(0.1f);
        // After the first four steps A is clickable again, B and E are off, C is on and D is
        // unclickable; the story waits at step 4 for A.
        Assert.Equal(new[] { true, false, true, false, false }, "ABCDE".Select(n => On(n.ToString())));
        Assert.Equal(4, story.currentIndex);
        // Tapping A and then the click listener passes steps 4 and 5. Step 6 highlights A with
        // input off.
        Tap("A"); Tap("Click");
        Assert.True(story.currentIndex == 6 && Find<TouchPromptCircle>("AHighlight").shown && !TouchManager.instance.inputEnabled);
        // After 0.8 s the 0.5 s highlight of A is over, and step 7 highlights B with input still
        // off.
        Seconds(0.8f);
        Assert.True(story.currentIndex == 7 && !Find<TouchPromptCircle>("AHighlight").shown && Find<TouchPromptCircle>("BHighlight").shown);
        Assert.False(TouchManager.instance.inputEnabled);
        // Skipping the second highlight hides it and gives back the input the first one restored.
        story.FastForward();
        Assert.True(story.currentIndex == 8 && TouchManager.instance.inputEnabled);
        Seconds(0.4f);
        Assert.False(Find<TouchPromptCircle>("BHighlight").shown);
        // Closing the inspect popup ends the story.
        Find<InspectPopup>("Pop").Close();
        Assert.Null(story.currentEvent);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void Dialogue()
    {
        CharacterDialogueContainer box = null;
        Room(() => box = Barks("AB"));
        // Three sequential requests give "AB!", "AB?" and then "AB!" again, so the category wraps
        // back to its first line.
        Assert.Equal("AB!AB?AB!", string.Concat("123".Select(n => { box.RunSequentialDialogue("AB"); return Said; })));

        Conversation talk = ScriptableObject.CreateInstance<Conversation>();
        foreach (string name in new[] { "Bertram", "Gavin" })
        {
            talk.timelines.Add(new ConversationTimeline { characterName = name });
            // Each timeline has one 0.3 s line that starts 0.2 s after talk.LastTime, before
            // AdjustTime(0.2, 0.5) changes the timing.
            talk.timelines.Last().events.Add(new ConversationTimelineEvent { dialogue = Line(name), startTime = talk.LastTime + 0.2f, duration = 0.3f });
        }
        talk.AdjustTime(0.2f, 0.5f);
        ConversationTimelineManager.instance.RunConversation(talk, null);
        // Bertram speaks at 0.25 s, nobody speaks at 0.65 s, and Gavin speaks at 1.25 s.
        Seconds(0.25f);
        Assert.True(Said == "Bertram" && Who == Bertram);
        Seconds(0.4f);
        Assert.Null(Said);
        Seconds(0.6f);
        Assert.True(Said == "Gavin" && Who == Gavin);
    }
}
