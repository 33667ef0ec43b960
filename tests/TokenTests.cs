/*
 * Checks token gates, token animation events and counters as story steps. Wait, Count and When
 * build the gate, counter update and counter condition steps, and When always watches the flocks
 * counter. The tests cover a key pickup that opens three kinds of gate with the tokens kept across
 * a reload, gates that keep waiting or check only on entry, counter updates feeding a condition
 * and achievements, and each comparison the condition offers.
 */
using UnityEngine;
using Xunit;
using static CounterConditionStoryEvent;
using static UpdateCounterStoryEvent;

[Collection("Engine")]
public class TokenTests
{
    /// <summary>
    /// Counter that When watches; the counting test also expects a second achievement once it
    /// reaches 5.
    /// </summary>
    const string flocks = "Pigeon Flocks Kicked";

    static SuperTokenGateStoryEvent Wait(string[] have, params string[] notHave)
    {
        return new SuperTokenGateStoryEvent { haveTokens = have, notHaveTokens = notHave };
    }

    static UpdateCounterStoryEvent Count(string name, int amount, bool set = false)
    {
        // set chooses Set, which replaces the amount; otherwise Add changes it by amount, which
        // may be negative.
        return new UpdateCounterStoryEvent { counterName = name, updateAmount = amount, updateType = set ? UpdateType.Set : UpdateType.Add };
    }

    static CounterConditionStoryEvent When(Condition condition, int amount)
    {
        return new CounterConditionStoryEvent { counterName = flocks, condition = condition, amount = amount };
    }

    static int Amount(string name)
    {
        // Returns 0 for a name never counted, as the counting test checks.
        return CounterManager.instance.GetCounterAmount(name);
    }

    [Fact]
    public void PickingUpTheKeyOpensTheGatesAndTheTokensAreSaved()
    {
        TestWorld.Begin();
        PlayerPrefs.SetString("currentSaveGame", "Slot");
        string key = Program.tokenName;
        // Needs the key and not Lost; held in a variable so the test can check it is still the
        // current step.
        SuperTokenGateStoryEvent waitForKey = Wait(new[] { key }, "Lost");
        TestWorld.Load("Room", () =>
        {
            Program.BuildRoom();
            // The TokenGate gives DoorOpen, the old gate goes on with DoorOpen, the key is taken
            // back, and the empty token logs one error.
            Program.BuildStory("Gate", waitForKey,
                new TokenGateStoryEvent { haveTokens = new[] { key }, notHaveTokens = new[] { "Lost" }, giveTokenOnSuccess = "DoorOpen" },
                new OldTokenGateStoryEvent { HaveTokenContinue = "DoorOpen", DoNotHaveTokenContinue = "Lost" },
                new TakeTokenStoryEvent { token = key },
                new GiveTokenStoryEvent { token = "" });
        });
        StoryEventManager gate = GameObject.Find("Gate").GetComponent<StoryEventManager>();
        TestWorld.Seconds(1);
        Assert.Same(waitForKey, gate.currentEvent);

        // Taps the key item; 15 s is enough for the pickup and all five steps to finish.
        Program.Tap(GameObject.Find(Program.itemKey).transform.position);
        TestWorld.Seconds(15);

        Assert.Null(gate.currentEvent);
        Assert.True(TokenManager.instance.HasToken("DoorOpen"));
        Assert.False(TokenManager.instance.HasToken(key));
        Assert.Equal(new[] { "Tried to add empty token" }, EngineHost.errors);

        // The reload keeps DoorOpen and the key's removal.
        LevelLoadManager.LoadLevel("Room");
        TestWorld.Seconds(0.1f);
        Assert.True(TokenManager.instance.HasToken("DoorOpen"));
        Assert.False(TokenManager.instance.HasToken(key));
    }

    [Fact]
    public void GatesWaitWhileAForbiddenTokenIsHeldOrCheckOnceOnEntry()
    {
        TestWorld.Begin();
        StoryEventManager super = null, token = null, open = null;
        TestWorld.Load("Gates", () =>
        {
            // The token object also carries the animation handler that gives and takes tokens by
            // message.
            new GameObject("Tokens").AddComponent<TokenManager>().gameObject.AddComponent<AnimatorGiveTakeToken>();
            // Super needs a and b and waits while lost or cursed is held.
            super = Program.BuildStory("Super", Wait(new[] { "a", "b" }, "lost", "cursed"), new GiveTokenStoryEvent { token = "superDone" });
            token = Program.BuildStory("Token", new TokenGateStoryEvent { haveTokens = new[] { "a" }, notHaveTokens = new string[0], giveTokenOnSuccess = "early" });
            Program.BuildStory("Old", new OldTokenGateStoryEvent { HaveTokenContinue = "a", DoNotHaveTokenContinue = "lost" }, new GiveTokenStoryEvent { token = "oldDone" });
            // Only a forbidden token is named, so the gate opens at once because cursed is absent.
            Program.BuildStory("OldNot", new OldTokenGateStoryEvent { DoNotHaveTokenContinue = "cursed" }, new GiveTokenStoryEvent { token = "notCursed" });
            // Nothing required and nothing forbidden held, so it passes on entry.
            open = Program.BuildStory("Open", Wait(new string[0], "lost", "cursed"));
        });
        TokenManager tokens = TokenManager.instance;
        AnimatorGiveTakeToken animation = tokens.GetComponent<AnimatorGiveTakeToken>();

        // The TokenGate checked on entry only, without "a": it moved on giving nothing.
        Assert.Null(token.currentEvent);
        Assert.False(tokens.HasToken("early"));
        // An old gate with only a forbidden token opens while that token is missing.
        Assert.True(tokens.HasToken("notCursed"));

        // Gives lost, a, b and a again through the animation event.
        animation.GiveTokens = new[] { "lost", "a", "b", "a" };
        tokens.gameObject.SendMessage("GiveTheTokens");
        TestWorld.Seconds(0.2f);
        // Super keeps waiting while lost is held.
        Assert.NotNull(super.currentEvent);
        // The old gate latched "lost" missing on entry; "a" opens it.
        Assert.True(tokens.HasToken("oldDone"));
        // A gate that passed on entry stopped listening then: "lost" did not recount it.
        Assert.Equal("Have 0/0, NotHave 0/2", open.storyEvents[0].description);

        // a is taken directly, then lost through the animation event; never was not held and no
        // error is expected.
        tokens.TakeToken("a");
        animation.TakeTokens = new[] { "lost", "never" };
        tokens.gameObject.SendMessage("TakeTheTokens");
        // Recounted on each change: "lost" is gone, so is "a".
        Assert.NotNull(super.currentEvent);
        // Adding a back meets both requirements with nothing forbidden held: Super ends and gives
        // superDone.
        tokens.AddToken("a");
        Assert.Null(super.currentEvent);
        Assert.True(tokens.HasToken("superDone"));
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void CountingEndsTheConditionUnlocksTheStatAchievementOnceAndIsSaved()
    {
        TestWorld.Begin();
        PlayerPrefs.SetString("currentSaveGame", "Slot");
        StoryEventManager counting = null, waiting = null;
        TestWorld.Load("Park", () =>
        {
            new GameObject("SerialisationManager").AddComponent<SerialisationManager>();
            new GameObject("Counters").AddComponent<CounterManager>();
            // Flocks goes +1, +1, +1 with delays between, Doors is set to 4, then flocks +2,
            // flocks set to 5, Doors -1.
            counting = Program.BuildStory("Counting", Count(flocks, 1), new DelayStoryEvent(), Count(flocks, 1), new DelayStoryEvent(),
                Count(flocks, 1), Count("Doors", 4, true), new DelayStoryEvent(), Count(flocks, 2), Count(flocks, 5, true), Count("Doors", -1));
            waiting = Program.BuildStory("Waiting", When(Condition.MoreThanOrEqual, 3),
                new UnlockAchievementStoryEvent { achievementId = "Birdwatcher" }, new UnlockAchievementStoryEvent { achievementId = "Birdwatcher" });
        });
        // At 1.5 s flocks is 2, below 3, so Waiting still waits.
        TestWorld.Seconds(1.5f);
        Assert.Equal(2, Amount(flocks));
        Assert.NotNull(waiting.currentEvent);

        // The third add reaches 3 and Waiting ends; its two unlock steps leave the achievement
        // listed once.
        TestWorld.Seconds(1);
        Assert.Null(waiting.currentEvent);
        Assert.Equal(new[] { "Birdwatcher" }, EngineHost.achievements);

        TestWorld.Seconds(1.5f);
        Assert.Null(counting.currentEvent);
        // 3 + 2 = 5, then Set 5 keeps 5; Doors is 4 - 1 = 3.
        Assert.Equal(5, Amount(flocks));
        Assert.Equal(3, Amount("Doors"));
        Assert.Equal(0, Amount("Unknown"));
        Assert.Equal(new[] { "Birdwatcher", "PigeonFlocksKicked" }, EngineHost.achievements);

        // The reload brings back both counters as saved.
        LevelLoadManager.LoadLevel("Park");
        TestWorld.Seconds(0.1f);
        Assert.Equal(5, Amount(flocks));
        Assert.Equal(3, Amount("Doors"));
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void CounterConditionsCompareAsNamedAndNothingCountsWithoutACounterManager()
    {
        TestWorld.Begin();
        // Every Condition value gets its own chain named after it, all comparing flocks with 3.
        var conditions = (Condition[])System.Enum.GetValues(typeof(Condition));
        var chains = new StoryEventManager[conditions.Length];
        TestWorld.Load("Conditions", () =>
        {
            new GameObject("Counters").AddComponent<CounterManager>();
            // Sets flocks to 3 in the first frame.
            Program.BuildStory("Set", Count(flocks, 3, true));
            for (int i = 0; i < conditions.Length; i++)
            {
                chains[i] = Program.BuildStory(conditions[i].ToString(), When(conditions[i], 3));
            }
        });
        TestWorld.Seconds(0.2f);
        // <, <=, ==, >=, > 3 with the counter at 3.
        Assert.Equal(new[] { false, true, true, true, false }, System.Array.ConvertAll(chains, c => c.currentEvent == null));

        // A second world without a CounterManager: the update logs one error and the condition
        // never ends.
        TestWorld.Begin();
        StoryEventManager alone = null;
        TestWorld.Load("NoCounters", () => alone = Program.BuildStory("Alone", Count(flocks, 1), When(Condition.LessThan, 1)));
        TestWorld.Seconds(0.2f);
        Assert.IsType<CounterConditionStoryEvent>(alone.currentEvent);
        Assert.Single(EngineHost.errors);
        Assert.StartsWith("UpdateCounterStoryEvent called but there is no CounterManager", EngineHost.errors[0]);
    }
}
