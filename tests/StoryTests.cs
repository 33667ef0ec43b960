/*
 * Exercises story chains: steps running in order, one chain starting, rewinding or waiting on
 * another, saving and restoring mid-chain, save slots across program restarts, and chains tied to
 * scene loads. Room builds the shared scene of cameras, managers, floor, the character and a Bell
 * whose PingCounter counts Ping messages, then runs the scene's chains action. Small builders make
 * steps through Step<T>, which creates a step and lets a lambda set its fields. Time moves only
 * through TestWorld, and Pings and Has read the results.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Counts the messages a SendMessageStoryEvent delivers.
/// </summary>
public class PingCounter : MonoBehaviour
{
    /// <summary>
    /// Pings received since this object was created; an object made by a new scene load starts at
    /// 0.
    /// </summary>
    public int pings;

    /// <summary>
    /// Private, reached by name through SendMessage.
    /// </summary>
    void Ping()
    {
        pings++;
    }
}

[Collection("Engine")]
public class StoryTests
{
    const string hall = "Hall";
    const string cellar = "Cellar";

    static StoryEventManager Story(string name)
    {
        return GameObject.Find(name).GetComponent<StoryEventManager>();
    }

    static int Pings()
    {
        return GameObject.Find("Bell").GetComponent<PingCounter>().pings;
    }

    static bool Has(string token)
    {
        return TokenManager.instance.HasToken(token);
    }

    /// <summary>
    /// Cameras, managers, floor, Bertram and a "Bell" that counts pings, then the scene's chains.
    /// </summary>
    static void Room(Action chains)
    {
        Program.BuildCameras();
        Program.BuildManagers("Bertram");
        Program.BuildFloor(new Vector2(-6, -4), new Vector2(6, -4), new Vector2(6, 2), new Vector2(-6, 2));
        Program.BuildCharacter("Bertram", new Vector2(-5, -3));
        new GameObject("Bell").AddComponent<PingCounter>();
        chains();
    }

    /// <summary>
    /// Creates the step with its parameterless constructor, lets set fill its fields and returns
    /// it, so a chain can be written as one expression.
    /// </summary>
    static T Step<T>(Action<T> set) where T : StoryEvent, new()
    {
        T step = new T();
        set(step);
        return step;
    }

    static GiveTokenStoryEvent Give(string token)
    {
        return Step<GiveTokenStoryEvent>(s => s.token = token);
    }

    static SendMessageStoryEvent Ping()
    {
        // Looks up Bell at build time, so it must be called inside Room's chains action, which
        // runs after Bell exists.
        return Step<SendMessageStoryEvent>(s => { s.reciever = GameObject.Find("Bell"); s.methodName = "Ping"; });
    }

    static DelayStoryEvent Delay(float seconds)
    {
        return Step<DelayStoryEvent>(s => s.duration = seconds);
    }

    static StartInactiveStoryEvent Start(StoryEventManager chain)
    {
        return Step<StartInactiveStoryEvent>(s => s.storyToStart = chain);
    }

    [Fact]
    public void AChainRunsItsStepsAndStartsAWaitingChain()
    {
        TestWorld.Begin();
        TestWorld.Load(hall, () => Room(() =>
        {
            // Second does not start on its own; First starts it after its ping.
            StoryEventManager second = Program.BuildStory("Second", new DontAutoStartStoryEvent(), Delay(0.5f), Give("b"));
            // Give("") is expected to log one error and let the chain go on.
            Program.BuildStory("First", Delay(1), Give("a"), Give(""), Ping(), Start(second),
                Step<StoryChainEndedConditionStoryEvent>(s => s.storyChain = second), Give("c"));
        }));

        // At 0.9 s First is still on its 1 s delay, and Second has not moved.
        TestWorld.Seconds(0.9f);
        Assert.False(Has("a"));
        Assert.Equal(0, Story("Second").currentIndex);
        Assert.Equal(0, Pings());

        // At 1.1 s First has run up to the ended-condition, and Second is on its 0.5 s delay.
        TestWorld.Seconds(0.2f);
        Assert.True(Has("a"));
        Assert.Equal(1, Pings());
        Assert.IsType<DelayStoryEvent>(Story("Second").currentEvent);
        Assert.IsType<StoryChainEndedConditionStoryEvent>(Story("First").currentEvent);

        // By 1.7 s Second has given b and ended, which lets First pass its condition, give c and
        // finish.
        TestWorld.Seconds(0.6f);
        Assert.True(Has("b"));
        Assert.True(Has("c"));
        Assert.Null(Story("First").currentEvent);
        Assert.Equal(new[] { "Tried to add empty token" }, EngineHost.errors);
    }

    [Fact]
    public void ASavedSceneComesBackAtTheSameStep()
    {
        TestWorld.Begin();
        TestWorld.Load(hall, () => Room(() =>
        {
            GameObject door = new GameObject("Door");
            door.AddComponent<SpriteRenderer>();
            SpriteStateHandler sprite = door.AddComponent<SpriteStateHandler>();
            // The null third step is logged as missing and passed over; the save step is index 5,
            // and the chain then waits at 6 on the 2 s delay.
            Program.BuildStory("Story", Give("x"), Give("y"), null, Step<SetSpriteStateStoryEvent>(s => { s.sprite = sprite; s.enable = false; }),
                Ping(), new UpdateSaveDataStoryEvent(), Delay(2), Give("z"));
        }));
        TestWorld.Seconds(1);
        Assert.Equal(6, Story("Story").currentIndex);
        Assert.Equal(1, Pings());
        Assert.Equal(new[] { "Missing story event 2 in Story" }, EngineHost.errors);

        LevelLoadManager.LoadLevel(hall);
        EngineHost.Step(2, TestWorld.frame);
        // The restored chain is back at 6 with its tokens and the door's disabled state, but
        // earlier steps are not run again: the new Bell has 0 pings.
        Assert.Equal(6, Story("Story").currentIndex);
        Assert.True(Has("x") && Has("y"));
        Assert.False(Has("z"));
        Assert.False(GameObject.Find("Door").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(0, Pings());
        // The delay goes on from the second it had reached.
        TestWorld.Seconds(0.8f);
        Assert.False(Has("z"));
        // 0.8 s more stays under the remaining delay; 0.3 s more passes it.
        TestWorld.Seconds(0.3f);
        Assert.True(Has("z"));
        // Still only the one error from before the reload.
        Assert.Single(EngineHost.errors);
    }

    /// <summary>
    /// The program as it starts, with a hall (the start scene) whose chain walks into the cellar.
    /// </summary>
    static void StartGame(string folder)
    {
        // Calling this twice with one folder acts as a restart that keeps the save files; the hall
        // chain gives hall, waits 1 s and enters the cellar.
        Program.Start(folder);
        EngineHost.RegisterScene(Program.roomScene, () => Room(() => Program.BuildStory("Story", Give("hall"), Delay(1),
            Step<EnterSceneStoryEvent>(s => s.sceneName = cellar))));
        EngineHost.RegisterScene(cellar, () => Room(() => Program.BuildStory("Story", Give("cellar"))));
    }

    static string Folder()
    {
        // A fresh folder per call keeps one test's saves out of another.
        return Path.Combine(Path.GetTempPath(), "story-test-" + Guid.NewGuid());
    }

    [Fact]
    public void FourSaveSlotsSurviveARestartAndAResetClearsOne()
    {
        string folder = Folder();
        StartGame(folder);
        Assert.Equal(4, SaveGameInfoHandler.instance.saveGameInfos.Count);
        // Slot 1 starts in the hall; 1.5 s covers the delay and the move to the cellar.
        SaveGameInfoHandler.instance.LoadGame("UnusedSaveGame1");
        TestWorld.Seconds(1.5f);
        Assert.Equal(cellar, SceneManager.GetActiveScene().name);
        Assert.True(Has("hall") && Has("cellar"));

        StartGame(folder);
        Assert.True(SaveGameInfoHandler.HasDefaultSaveGame());
        // An unknown slot continues the current one.
        SaveGameInfoHandler.instance.LoadGame("UnusedSaveGame9");
        EngineHost.Step(2, TestWorld.frame);
        Assert.Equal(cellar, SceneManager.GetActiveScene().name);
        Assert.True(Has("hall"));
        Assert.Null(Story("Story").currentEvent);

        // The reset message is created before going to the menu; afterwards there is no default
        // save, slot 1 shows progress -1 and the room scene, and its stored string is empty.
        ResetSaveGameMessage.CreateMessage();
        LevelLoadManager.LoadLevel(Program.menuScene);
        EngineHost.Step(TestWorld.frame);
        Assert.False(SaveGameInfoHandler.HasDefaultSaveGame());
        SaveGameInfoHandler.SaveGameInfo slot = SaveGameInfoHandler.instance.saveGameInfos[1];
        Assert.Equal(-1, slot.progress);
        Assert.Equal(Program.roomScene, slot.lastLevel);
        Assert.Equal("", PlayerPrefs.GetString("UnusedSaveGame1"));

        // The reset slot starts over in the room scene at index 1, just after giving hall.
        SaveGameInfoHandler.instance.LoadGame("UnusedSaveGame1");
        EngineHost.Step(2, TestWorld.frame);
        Assert.Equal(Program.roomScene, SceneManager.GetActiveScene().name);
        Assert.False(Has("cellar"));
        Assert.Equal(1, Story("Story").currentIndex);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void AnotherSlotStartsFreshAndLeavesTheFirstAsSaved()
    {
        StartGame(Folder());
        // Slot 0 starts fresh and is played into the cellar.
        SaveGameInfoHandler.instance.ResetAndLoadNewGame(0);
        TestWorld.Seconds(1.5f);
        LevelLoadManager.LoadLevel(Program.menuScene);
        EngineHost.Step(TestWorld.frame);
        Assert.Equal(cellar, SaveGameInfoHandler.instance.saveGameInfos[0].lastLevel);

        // Slot 2 starts fresh in the room scene without the cellar token.
        SaveGameInfoHandler.instance.ResetAndLoadNewGame(2);
        EngineHost.Step(2, TestWorld.frame);
        Assert.Equal(Program.roomScene, SceneManager.GetActiveScene().name);
        Assert.False(Has("cellar"));
        Assert.Equal(1, Story("Story").currentIndex);

        LevelLoadManager.LoadLevel(Program.menuScene);
        EngineHost.Step(TestWorld.frame);
        // Slot 0 comes back in the cellar with both tokens, and slot 2's info records the room
        // scene.
        SaveGameInfoHandler.instance.LoadGame("UnusedSaveGame0");
        EngineHost.Step(2, TestWorld.frame);
        Assert.Equal(cellar, SceneManager.GetActiveScene().name);
        Assert.True(Has("hall") && Has("cellar"));
        Assert.Equal(Program.roomScene, SaveGameInfoHandler.instance.saveGameInfos[2].lastLevel);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void RewindsLoopAChainAndRestartAnotherWhileStrayEndsAreIgnored()
    {
        TestWorld.Begin();
        TestWorld.Load(hall, () => Room(() =>
        {
            // Waits 0.5 s, pings, then goes back to its first step, so it pings once per pass.
            StoryEventManager loop = Program.BuildStory("Loop", Delay(0.5f), Ping(), new RewindStoryChainStoryEvent());
            // Sub waits to be started, with autoStartAfterFirstTime set; it gives sub after 0.3 s
            // and then sits on a 10 s delay.
            StoryEventManager sub = Program.BuildStory("Sub", Step<DontAutoStartStoryEvent>(s => s.autoStartAfterFirstTime = true),
                Delay(0.3f), Give("sub"), Delay(10));
            // Main starts both, waits 0.9 s, takes sub, then rewinds Sub so it gives sub again.
            Program.BuildStory("Main", Start(sub), Start(loop), Delay(0.9f), Step<TakeTokenStoryEvent>(s => s.token = "sub"),
                Step<RewindOtherStoryChainStoryEvent>(s => s.storyToRewind = sub));
        }));

        TestWorld.Seconds(0.5f);
        Assert.True(Has("sub"));
        // A step that is not current cannot move the chain on.
        StoryEventManager sub = Story("Sub");
        // Sub is at index 3 on its long delay, so ending step 0 leaves the index at 3.
        sub.EndCurrentEvent(sub.storyEvents[0]);
        Assert.Equal(3, sub.currentIndex);

        // By 1.1 s Main has taken sub, rewound Sub and ended.
        TestWorld.Seconds(0.6f);
        Assert.False(Has("sub"));
        Assert.Null(Story("Main").currentEvent);
        // 0.4 s later the rewound Sub has passed its 0.3 s delay again.
        TestWorld.Seconds(0.4f);
        Assert.True(Has("sub"));
        // Each pass waits the whole delay again: about one ping every 0.55 s.
        Assert.Equal(2, Pings());
        TestWorld.Seconds(1.2f);
        // 1.2 s more adds two pings, four in all.
        Assert.Equal(4, Pings());
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void AnOnLoadChainRunsOncePerLoadAndAStepWaitingForALoadEndsOnTheNext()
    {
        TestWorld.Begin();
        TestWorld.Load(hall, () => Room(() =>
        {
            // Waits for a load, pings, then rewinds to wait for the next load.
            Program.BuildStory("EveryLoad", new OnStoryLoadedStoryEvent(), Ping(), new RewindStoryChainStoryEvent());
            // Later reaches its load wait at 0.2 s, after the first load, so it can only end on
            // the next one.
            Program.BuildStory("Later", Delay(0.2f), new OnStoryLoadedStoryEvent(), Give("loaded"));
            // After 1 s Exit loads the scene at index 1 of its list, the hall again.
            Program.BuildStory("Exit", Delay(1), Step<EnterEitherScenesStoryEvent>(s => { s.sceneName = new[] { cellar, hall }; s.LevelToLoad = 1; }));
        }));
        TestWorld.Seconds(0.9f);
        Assert.Equal(1, Pings());
        Assert.False(Has("loaded"));

        TestWorld.Seconds(1.1f);
        // The hall has loaded twice; the new Bell shows one ping, and loaded is held.
        Assert.Equal(new[] { hall, hall }, EngineHost.loadedScenes);
        Assert.Equal(1, Pings());
        Assert.True(Has("loaded"));
        Assert.Null(Story("Exit").currentEvent);
        Assert.Empty(EngineHost.errors);
    }
}
