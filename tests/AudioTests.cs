/*
 * Exercises the sound and music code in a scripted test world. Each test starts a fresh world with
 * TestWorld.Begin, builds its scene in the Load callback, advances time with Seconds or single
 * Step calls, and then inspects the AudioPlayer and MusicPlayer objects it finds. Sound builds a
 * SoundSource from given clips, while Sounding and Playing narrow the found players to those
 * currently playing the named clips or moods. Time.timeScale, NGUITools.soundVolume, PlayerPrefs
 * and MusicPlayer.musicEnabled are global, so a test that changes one sets it back. The Engine
 * collection keeps these tests from running at the same time as the others that share the engine.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class AudioTests
{
    /// <summary>
    /// Puts a SoundSource on a new GameObject with the given clips as its clip list; with no clips
    /// the list is empty.
    /// </summary>
    static SoundSource Sound(string name, params AudioClip[] clips)
    {
        SoundSource s = new GameObject(name).AddComponent<SoundSource>();
        s.clipsToPlay = clips;
        return s;
    }

    static AudioPlayer[] Sounding(params string[] clips)
    {
        // A player counts only while its source is playing one of the named clips, so finished or
        // idle pooled players are left out.
        return Object.FindObjectsOfType<AudioPlayer>().Where(p => p.source.isPlaying && clips.Contains(p.source.clip.name)).ToArray();
    }

    [Fact]
    public void StoryPlaysALoopingSoundThenStopsIt()
    {
        TestWorld.Begin();
        SoundSource bell = null;
        TestWorld.Load("Hall", () =>
        {
            // Two 1.2 s clips; the assertions accept either one being picked.
            bell = Sound("Bell", AudioClip.Create("ding", 1.2f), AudioClip.Create("dong", 1.2f));
            bell.loop = true;
            bell.transform.position = new Vector3(3, 2, 5);
            bell.minPitch = 0.8f;
            bell.maxPitch = 1.2f;
            Program.BuildStory("Story", new PlaySoundStoryEvent { source = bell }, new DelayStoryEvent { duration = 3 }, new StopSoundStoryEvent { source = bell });
        });
        TestWorld.Seconds(0.5f);
        AudioPlayer player = Sounding("ding", "dong").Single();
        float pitch = player.source.pitch;
        // The source sits at (3,2,5) but the player is expected at (3,2,0): x and y are kept and z
        // is set to 0.
        Assert.Equal(new Vector3(3, 2, 0), player.transform.position);
        // The pitch must differ from the default of 1 and lie within minPitch..maxPitch, which
        // shows a random pitch was applied.
        Assert.True(pitch != 1 && pitch >= 0.8f && pitch <= 1.2f);
        Time.timeScale = 0.5f;
        TestWorld.Seconds(0.1f);
        // Halving the time scale is expected to halve the pitch: a pitch of 1.1 would read 0.55,
        // compared to 4 decimal places.
        Assert.Equal(pitch * 0.5f, player.source.pitch, 4);
        Time.timeScale = 1;
        // At 2.6 s the loop is still sounding although each clip lasts 1.2 s. By 3.6 s the stop
        // step, which follows the 3 s delay, has silenced it.
        TestWorld.Seconds(2);
        Assert.Single(Sounding("ding", "dong"));
        TestWorld.Seconds(1);
        Assert.Empty(Sounding("ding", "dong"));
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void ASavedSoundResumesWhereItWas()
    {
        TestWorld.Begin();
        TestWorld.Load("Hall", () =>
        {
            // The reload further down is expected to restore the sound, so a SerialisationManager
            // is placed in the scene.
            new GameObject("SerialisationManager").AddComponent<SerialisationManager>();
            Program.BuildStory("Story", new PlaySoundStoryEvent { source = Sound("Clock", AudioClip.Create("tick", 4)) });
        });
        TestWorld.Seconds(1.5f);
        // Reloading the same level 1.5 s in; after one step the tick is playing again with its
        // time between 1.5 and 1.7 s, not from zero.
        LevelLoadManager.LoadLevel("Hall");
        EngineHost.Step(TestWorld.frame);
        Assert.InRange(Sounding("tick").Single().source.time, 1.5f, 1.7f);
        // Another 2.5 s brings the 4 s clip to its end (1.5 + 2.5 = 4), so the second reload has
        // nothing to resume.
        TestWorld.Seconds(2.5f);
        LevelLoadManager.LoadLevel("Hall");
        EngineHost.Step(TestWorld.frame);
        Assert.Empty(Sounding("tick"));
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void TriggersAndOneShotsUseThePoolUntilItIsFull()
    {
        TestWorld.Begin();
        GameObject shot = null, anim = null;
        TestWorld.Load("Road", () =>
        {
            SoundSource honk = Sound("Honk", AudioClip.Create("honk", 1));
            // The trigger box plays the honk source when a collider tagged Player enters it.
            ChaseTriggerSound trigger = new GameObject("Trigger").AddComponent<ChaseTriggerSound>();
            trigger.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            trigger.tagToTriggerOn = "Player";
            trigger.soundSource = honk;
            anim = new GameObject("Anim");
            anim.AddComponent<SoundSourceTrigger>().sources = new[] { honk, Sound("Bark", AudioClip.Create("bark", 5)) };
            anim.AddComponent<AnimTriggerSound>();
            shot = EngineHost.MakePrefab(new GameObject("Shot"));
            shot.AddComponent<PlayAudioOnAwake>().clip = AudioClip.Create("pop", 1);
        });
        // The runner is created after the load at the origin, inside the trigger's box, so one
        // step is enough to fire the honk.
        GameObject runner = new GameObject("Runner");
        runner.tag = "Player";
        runner.AddComponent<BoxCollider2D>();
        EngineHost.Step(TestWorld.frame);
        Assert.Single(Sounding("honk"));

        // The shot wakes while soundVolume is 0.5, and its pop is expected at 0.4. It keeps that
        // volume after the setting goes back to 1.
        NGUITools.soundVolume = 0.5f;
        Object.Instantiate(shot);
        EngineHost.Step(TestWorld.frame);
        NGUITools.soundVolume = 1;
        Assert.Equal(0.4f, Sounding("pop").Single().source.volume, 4);
        TestWorld.Seconds(1.1f);
        // After 1.1 s both 1 s clips have ended, freeing their two players.
        Assert.Empty(Sounding("pop", "honk"));
        Object.Instantiate(shot);
        anim.SendMessage("triggerSound", "Honk");
        EngineHost.Step(TestWorld.frame);
        // Every AudioPlayer in the world is busy with pop or honk, so the two finished players
        // were reused instead of new ones being added.
        Assert.Equal(Object.FindObjectsOfType<AudioPlayer>(), Sounding("pop", "honk"));

        // Each call plays the 5 s bark while pop and honk still hold two pool players. Only
        // poolSize - 2 barks get a player, and each of the other two calls logs the pool-full
        // error.
        for (int i = 0; i < AudioPool.poolSize; i++)
        {
            anim.SendMessage("PlaySoundSource", 1);
        }
        Assert.Equal(AudioPool.poolSize - 2, Sounding("bark").Length);
        Assert.Equal(2, EngineHost.errors.Count(e => e.Contains("MORE AUDIO THAN THE AUDIO POOL")));
    }

    [Fact]
    public void APooledPlayerIsHeldForItsClipAtItsPitchAndKeepsItsVolumeOnReplay()
    {
        TestWorld.Begin();
        TestWorld.Load("Road", () => { });
        AudioPlayer player, next;
        // Takes a player straight from the pool, with no SoundSource involved.
        AudioPool.GetAudioPlayer(out player);
        NGUITools.soundVolume = 0.5f;
        // Arguments 0.8 and 0.5 while soundVolume is 0.5; the later check expects 0.4, that is 0.8
        // × 0.5.
        player.Play(AudioClip.Create("slow", 1), 0.8f, 0.5f);
        TestWorld.Seconds(1.5f);
        // Play with no arguments replays the same clip at 1.5 s.
        player.Play();
        TestWorld.Seconds(1.5f);
        NGUITools.soundVolume = 1;
        // The volume is still 0.4 after soundVolume returns to 1, so the replay kept the volume
        // from the first call.
        Assert.Equal(0.4f, player.source.volume, 4);
        // Replayed at pitch 0.5, the clip lasts 2 s: the player is not handed out again before.
        AudioPool.GetAudioPlayer(out next);
        Assert.NotSame(player, next);
        // The player handed out instead is returned at once so that it is not held.
        AudioPool.ReleaseAudio(next);
        // At 3.6 s, 2.1 s after the replay, the 2 s clip is over and the pool hands the same
        // player back.
        TestWorld.Seconds(0.6f);
        AudioPool.GetAudioPlayer(out next);
        Assert.Same(player, next);
        Assert.Empty(EngineHost.errors);
    }

    static AudioSource[] Playing(string mood)
    {
        // GetComponents collects every AudioSource on each MusicPlayer of the mood, so a player
        // with several sources adds all of its playing ones.
        return Object.FindObjectsOfType<MusicPlayer>().Where(m => m.mood.name == mood)
            .SelectMany(m => m.GetComponents<AudioSource>()).Where(a => a.isPlaying).ToArray();
    }

    [Fact]
    public void MusicFadesShufflesDucksAndFollowsTheStory()
    {
        TestWorld.Begin();
        // A fixed seed makes the shuffled clip order repeat on every run.
        Random.InitState(1);
        TestWorld.Load("Hall", () =>
        {
            GameObject psai = EngineHost.MakePrefab(new GameObject("Psai"));
            psai.tag = "PsaiObject";
            psai.AddComponent<PsaiCoreManager>().volume = 0.8f;
            psai.AddComponent<PSAIMusicPlayer>();
            new GameObject("Check").AddComponent<CheckForPsaiObjectAndCreate>().PsaiObjectPrefab = psai;
            // Both checks get the same prefab, yet only one PsaiObject is expected afterwards, so
            // the second check must find the first one's instance.
            new GameObject("Check2").AddComponent<CheckForPsaiObjectAndCreate>().PsaiObjectPrefab = psai;
            MusicPlayer player = EngineHost.MakePrefab(new GameObject("MusicPlayer")).AddComponent<MusicPlayer>();
            player.fadeCurve = AnimationCurve.Linear(0, 0, 2, 1);
            MusicController music = new GameObject("Music").AddComponent<MusicController>();
            music.musicPlayerPrefab = player;
            music.startMood = "Calm";
            // Calm has three 1 s clips named a, b and c, with 0.5 s between clips.
            music.moods.Add(new MusicMood { name = "Calm", clips = "abc".Select(c => AudioClip.Create(c + "", 1)).ToArray(), timeBetweenClips = 0.5f });
            music.moods.Add(new MusicMood { name = "Sting", isStab = true, clips = new[] { AudioClip.Create("s", 2) }, volume = 0.5f });
            // The story sets theme 3, waits 14 s, switches to Sting, sets theme 5, then asks for
            // the misspelt mood Stnig, which must log the error checked below.
            Program.BuildStory("Story", new PlayMusicTrackStoryEvent { themeID = 3 }, new DelayStoryEvent { duration = 14 },
                new ChangeMusicMoodStoryEvent { moodName = "Sting" }, new PlayMusicTrackStoryEvent { themeID = 5 }, new ChangeMusicMoodStoryEvent { moodName = "Stnig" });
        });
        Assert.Single(GameObject.FindGameObjectsWithTag("PsaiObject"));
        Assert.Equal(3, psai.net.PsaiCore.Instance.themeId);
        string heard = Playing("Calm").Single().clip.name;
        for (int i = 0; i < 370; i++)
        {
            // Ducking is switched on from frame 241 onward.
            MusicController.playingInstance.MusicDucked = i > 240;
            EngineHost.Step(TestWorld.frame);
            AudioSource now = Playing("Calm").FirstOrDefault();
            // A start is recorded only on a frame where the clip's time is under 0.04 s, so each
            // clip start is added to heard once.
            heard += now != null && now.time < 0.04f ? now.clip.name : "";
            if (i == 14 || i == 140 || i == 369)
            {
                // Calm volume to one decimal: 0.15 while fading in, 0.6 at full level, 0.4 while
                // ducked.
                Assert.Equal(i == 14 ? 0.15f : i == 140 ? 0.6f : 0.4f, now.volume, 1);
                // The psai volume stays at 0.8 until ducked and then reads 0.48, which is 0.8
                // scaled by 0.6.
                Assert.Equal(i == 369 ? 0.48f : 0.8f, PsaiCoreManager.Instance.volume, 2);
            }
        }
        // Nine starts, with no clip twice in a row and no opening in plain order abc. Each run of
        // three holds a, b and c once, so the mood plays shuffled rounds of all its clips.
        Assert.Equal(9, heard.Length);
        Assert.DoesNotMatch("(.)\\1|^abc", heard);
        for (int i = 0; i < 9; i += 3)
        {
            Assert.Equal("abc", string.Concat(heard.Substring(i, 3).OrderBy(c => c)));
        }
        MusicController.playingInstance.MusicDucked = false;
        TestWorld.Seconds(2.1f);
        // The stab is expected at 0.6 × 0.5, its own volume of 0.5 scaled by 0.6.
        Assert.Equal(0.6f * 0.5f, Playing("Sting").Single().volume, 3);
        Assert.Equal(5, psai.net.PsaiCore.Instance.themeId);
        TestWorld.Seconds(2.1f);
        Assert.Empty(Playing("Calm"));
        Assert.Equal(new[] { "No music mood called Stnig" }, EngineHost.errors);

        // With the MusicEnabled preference at 0, a mood change gives zero psai volume and a silent
        // calm source.
        PlayerPrefs.SetInt("MusicEnabled", 0);
        MusicController.playingInstance.ChangeMood("Calm");
        TestWorld.Seconds(0.5f);
        Assert.Equal(0f, PsaiCoreManager.Instance.volume + Playing("Calm").Single().volume);
        // Sets the shared static flag back so later tests hear music.
        MusicPlayer.musicEnabled = true;
    }
}
