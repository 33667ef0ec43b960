using UnityEngine;
using Xunit;
using static TestWorld;

[Collection("Engine")]
public class InteractionMoreTests
{
    static Character B;
    static InventoryManager Inv { get { return InventoryManager.instance; } }
    static string Said { get { return DialogueManager.instance.currentLine; } }

    /// <summary>
    /// Builds a fresh world: managers, items Key, Coin and Pen whose default use line is
    /// "&lt;key&gt;?", a floor from (-6, -4) to (6, 3), then Bertram, then the test's props.
    /// </summary>
    static void Room(System.Action props)
    {
        TestWorld.Begin();
        TestWorld.Load("Room", () =>
        {
            Program.BuildCameras();
            GameObject m = Program.BuildManagers("Bertram");
            m.AddComponent<ConversationTimelineManager>();
            foreach (string k in new[] { "Key", "Coin", "Pen" })
            {
                InventoryItem i = ScriptableObject.CreateInstance<InventoryItem>();
                i.nameLocalisationKey = k;
                i.defaultUseDialogue.Add(L(k + "?"));
                m.GetComponent<InventoryManager>().items.Add(i);
            }
            Program.BuildFloor(new Vector2(-6, -4), new Vector2(6, -4), new Vector2(6, 3), new Vector2(-6, 3));
            B = Program.BuildCharacter("Bertram", new Vector2(-4, -3));
            props();
        });
    }

    static void S(float seconds) { TestWorld.Seconds(seconds); }

    /// <summary>
    /// Waits 0.4 s before tapping as well as 0.01 s after.
    /// </summary>
    static void Tap(string name)
    {
        S(0.4f);
        Program.Tap(GameObject.Find(name).transform.position);
        S(0.01f);
    }

    static void Use(string key, string name)
    {
        S(0.4f);
        Inv.SelectItem(key);
        Tap(name);
    }

    [Fact]
    public void UseMultipleItemStep()
    {
        StoryEventManager story = null;
        Room(() =>
        {
            Interaction vat = P<SpeakInteraction>("Vat", 3);
            vat.pointToWalkToOffset = Vector2.down;
            Conversation talk = ScriptableObject.CreateInstance<Conversation>();
            talk.timelines.Add(new ConversationTimeline { characterName = "Bertram" });
            talk.timelines[0].events.Add(new ConversationTimelineEvent { dialogue = L("Hmm"), duration = 0.3f });
            vat.wrongItemConversationMappings.Add(new Interaction.Mapping { itemName = "Pen", conversation = talk });
            story = Program.BuildStory("Story",
                new InteractionConditionStoryEvent { interaction = P<SpeakInteraction>("Bell", -5) },
                new UseMultipleItemStoryEvent { character = B, walkBefore = true, disableWalk = true, itemName = new[] { "Key", "Coin" },
                    interactions = new[] { P<SpeakInteraction>("Pot", 0), vat } });
        });
        // Before the bell step has passed, the key on the vat gives only the item's default line
        // and the story stays on step 0.
        Use("Key", "Vat");
        Assert.True(Said == "Key?" && story.currentIndex == 0);
        Tap("Bell");
        // The extra 0.05 s lets the wrong-item conversation start its line.
        Use("Pen", "Vat"); S(0.05f);
        Assert.True(Said == "Hmm" && story.currentIndex == 1 && Inv.selectedItem == null);
        // The coin on the vat is accepted: input locks for the walk and the item is put away.
        Use("Coin", "Vat");
        Assert.True(TouchManager.instance.InputDisabled && !TouchManager.instance.inputEnabled && Said == null && Inv.selectedItem == null);
        // Four seconds cover the walk from (-4, -3) to the vat's walk point.
        S(4);
        Assert.True((Vector2)B.transform.position == new Vector2(3, 0) && !TouchManager.instance.InputDisabled && story.currentEvent == null);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void TouchExtras()
    {
        Room(() =>
        {
            // The target sits at y -9, away from the tap, so anything it logs came through the
            // proxy.
            P<BoxCollider2D>("Proxy", -4).gameObject.AddComponent<TouchEventProxy>().target = P<Rec>("Target", 0, -9).gameObject;
            SwipeExample sw = P<SwipeExample>("Swipe", 2);
            sw.gameObject.AddComponent<BoxCollider2D>();
            sw.deltaTouchMultiplier = 1;
            P<SpriteRenderer>("Tint", 2).transform.SetParent(sw.transform);
            P<SpeakInteraction>("Bell", 5, -2);
            P<TouchPromptCircle>("BellHighlight", 0);
            // A 3D collider on layer 5 over the proxy; with guiMask set to that layer it swallows
            // the first tap.
            P<BoxCollider>("Gui", -4).gameObject.layer = 5;
        });
        // Bit 5 selects layer 5 (mask value 32).
        TouchManager.instance.guiMask = 1 << 5;
        Rec target = F<Rec>("Target");
        Color Tint() { return F<Renderer>("Tint").material.color; }
        Tap("Proxy");
        Assert.Equal("", target.log);
        GameObject.Find("Gui").SetActive(false);
        // While a disabled token is held the tap is ignored; removing it lets the next tap
        // through.
        TokenCounter.Token t = TouchManager.instance.disabledTokenCounter.AddToken();
        Tap("Proxy");
        Assert.Equal("", target.log);
        TouchManager.instance.disabledTokenCounter.RemoveToken(t);
        Tap("Proxy");
        Assert.Equal("e", target.log);
        Ptr(2, 1, true);
        Assert.Equal(Color.red, Tint());
        // With a multiplier of 1 the object moves by the drag itself, ending exactly at the
        // release point (3, 0.5).
        Ptr(3, 0.5f, true);
        Ptr(3, 0.5f, false);
        Assert.True(Tint() == Color.white && (Vector2)F<Transform>("Swipe").position == new Vector2(3, 0.5f));
        EngineHost.SetKey(KeyCode.Space, true); S(0.3f);
        Assert.True(F<TouchPromptCircle>("BellHighlight").shown);
        EngineHost.SetKey(KeyCode.Space, false); S(0.3f);
        Assert.False(F<TouchPromptCircle>("BellHighlight").shown);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void MoreInteractionKinds()
    {
        Room(() =>
        {
            SwapViewInteraction swap = P<SwapViewInteraction>("Swap", -3);
            swap.firstInteractionDialogue = L("First");
            swap.subsequentInteractionDialogue = L("Again");
            P<GiveTakeItemInteraction>("Give", -1);
            P<SewerMazeDoorManager>("Sewer", 0, -9).cantReachDoorDialogue = L("Far");
            P<SewerMazeDoorInteraction>("Door", 1);
            P<AnimatorSetClickState>("Anim", 0, -9);
        });
        // Counts onDoneEvent across Swap, Give and Door.
        int done = 0;
        foreach (string n in new[] { "Swap", "Give", "Door" })
            F<Interaction>(n).onDoneEvent += () => done++;
        Tap("Swap");
        Assert.True(Said == "First" && done == 1);
        Tap("Swap");
        Assert.True(Said == "Again" && done == 2);
        Tap("Give");
        Assert.True(F<Interaction>("Give").hasActivated && done == 3 && Inv.selectedItem == null);
        // The door is not yet reachable: the manager's line is said and done stays at 3.
        Tap("Door");
        Assert.True(Said == "Far" && done == 3);
        F<SewerMazeDoorManager>("Sewer").UpdateAccessibleInteractions(new[] { F<SewerMazeDoorInteraction>("Door") });
        Tap("Door"); Tap("Door");
        Assert.Equal(5, done);
        GameObject anim = GameObject.Find("Anim");
        anim.SendMessage("InteractionFind", "Swap");
        // The cast is needed: a bare literal 0 converts to SendMessageOptions and would pick the
        // overload that sends no argument.
        anim.SendMessage("InteractionAffect", (object)0);
        anim.SendMessage("InteractionClickType", "Clickable");
        Assert.True(F<Collider2D>("Swap").enabled);
        // The click state changes a frame later: the collider is still on before this step and off
        // after it.
        S(0.01f);
        Assert.True(!F<Collider2D>("Swap").enabled && !F<Interaction>("Swap").clickable);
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
            Hint hint = P<Hint>("Hint", 0);
            hint.hintObject = new GameObject("Arrow");
            PrefabPopup popup = P<PrefabPopup>("Popup", 0);
            popup.prefab = EngineHost.MakePrefab(new GameObject("Letter"));
            story = Program.BuildStory("Story",
                new HintStoryEvent { hint = hint },
                new TriggerPrefabInspectStoryEvent { inspectPopup = popup },
                new HintStoryEvent { hint = hint, setActive = false });
        });
        S(0.1f);
        Transform popupT = F<Transform>("Popup");
        Assert.True(F<Hint>("Hint").Activated && F<Hint>("Hint").hintObject.activeSelf && story.currentIndex == 1 && popupT.childCount == 1);
        popupT.GetChild(0).gameObject.SendMessageUpwards("Close");
        S(0.1f);
        Assert.True(story.currentEvent == null && popupT.childCount == 0 && !F<Hint>("Hint").hintObject.activeSelf);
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
            step.Interactions = new[] { new InteractionStateStoryEvent.interactionToAffect
            {
                interaction = F<Interaction>(Program.itemKey), AffectPuzzle = true, AffectCarry = true
            } };
            Program.BuildStory("States", step, new UpdateSaveDataStoryEvent());
        });
        // The 0.2 s run both steps, so the changed states are in the save before the reload.
        S(0.2f);
        LevelLoadManager.LoadLevel(Program.roomScene);
        S(0.2f);
        Interaction key = F<Interaction>(Program.itemKey);
        Assert.True(!key.PuzzleActiveState && !key.CarryActiveState && !F<Collider2D>(Program.itemKey).enabled);
        Assert.Empty(EngineHost.errors);
    }
}
