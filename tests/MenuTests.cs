/*
 * Drives the kiosk, credits, inventory panel, cutscene and expansion-file gate scenes, all built
 * in code, and uses the list of loaded scenes to see where each screen sends the player. The kiosk
 * test checks that each submission returns to the main menu and that a later long touch lists only
 * the valid addresses. The gate test changes GooglePlayDownloader's static platform flag, path and
 * request counter between GateAt calls, each of which reloads the gate and steps a given number of
 * frames.
 */
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MenuTests
{
    /// <summary>
    /// Set by the scene builders so the tests can reach the components after each load.
    /// </summary>
    static NewsletterSignupScreen kiosk;
    static DownloadObbExample gate;
    /// <summary>
    /// The scene loaded most recently.
    /// </summary>
    static string Last => EngineHost.loadedScenes[^1];

    static void BuildKiosk()
    {
        kiosk = new GameObject("Kiosk").AddComponent<NewsletterSignupScreen>();
        kiosk.inputField = kiosk.gameObject.AddComponent<UIInput>();
        kiosk.widget = new GameObject("Form");
        // The address label is the kiosk's own object, which is why the test later reads UILabel
        // from the kiosk.
        kiosk.emailLabel = kiosk.gameObject;
        kiosk.gameObject.AddComponent<UILabel>();
    }

    [Fact]
    public void KioskKeepsAddressesListsOnLongTouch()
    {
        TestWorld.Begin();
        EngineHost.RegisterScene("MainMenu", () => { });
        EngineHost.RegisterScene("Kiosk", BuildKiosk);
        TestWorld.Load("Room", () => new GameObject("Saves").AddComponent<SerialisationManager>());
        // The middle entry is not an address and must not appear in the final list.
        foreach (var typed in new[] { "ann@mail.org", "no address", "bob@mail.org" })
        {
            LevelLoadManager.LoadLevel("Kiosk");
            EngineHost.Step(TestWorld.frame);
            // Loading the kiosk leaves no SerialisationManager instance from the room.
            Assert.Null(SerialisationManager.instance);
            kiosk.inputField.value = typed;
            kiosk.Submit();
            EngineHost.Step(TestWorld.frame);
            Assert.Equal("MainMenu", Last);
        }
        // After the host reset only the kiosk is loaded, and the earlier addresses must still be
        // listed.
        EngineHost.Reset();
        TestWorld.Load("Kiosk", BuildKiosk);
        // A 4 s hold that is released must not count. The second hold still shows the form at 4.5
        // s and hides it by 5.1 s, when the label holds the list.
        EngineHost.SetTouches(new Touch());
        TestWorld.Seconds(4);
        EngineHost.SetTouches();
        EngineHost.Step(2, TestWorld.frame);
        EngineHost.SetTouches(new Touch());
        TestWorld.Seconds(4.5f);
        Assert.True(kiosk.widget.activeSelf);
        TestWorld.Seconds(0.6f);
        Assert.False(kiosk.widget.activeSelf);
        Assert.Equal("ann@mail.org bob@mail.org ", kiosk.GetComponent<UILabel>().text);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void CreditsInventorySizeCutscene()
    {
        TestWorld.Begin();
        EngineHost.RegisterScene("Chapter2", () => { });
        TestWorld.Load("Credits", () =>
        {
            new GameObject("Credits").AddComponent<CreditRoll>().scrollSpeed = 0.25f;
            var grid = new GameObject("ItemGrid");
            for (int i = 0; i < 5; i++)
            {
                new GameObject("Item" + i).AddComponent<InventoryGUIItem>().transform.SetParent(grid.transform);
            }
            var slide = new GameObject("Panel").AddComponent<TweenPosition>().gameObject.AddComponent<SetInventorySlideSize>();
            slide.oneRow = 100;
            slide.twoRows = 200;
        });
        var size = GameObject.Find("Panel").GetComponent<SetInventorySlideSize>();
        var tween = size.GetComponent<TweenPosition>();
        // Before any count the tween targets the one-row width; five items give two rows.
        Assert.Equal(100, tween.to.x);
        size.GetCurrentItemCount();
        Assert.Equal(200, tween.to.x);
        for (int i = 0; i < 3; i++)
        {
            Object.Destroy(GameObject.Find("Item" + i));
        }
        // A frame passes so the destroyed items are gone before the recount, which gives one row.
        EngineHost.Step(TestWorld.frame);
        size.GetCurrentItemCount();
        Assert.Equal(100, tween.to.x);
        Assert.Equal(0.5f, GameObject.Find("Credits").transform.position.y, 3);
        TestWorld.Load("Cutscene", () =>
        {
            var player = new GameObject("Player").AddComponent<CutscenePlayer>();
            player.moviePath = "intro.mp4";
            player.levelToGoTo = "Chapter2";
        });
        Assert.Equal(new[] { "intro.mp4" }, EngineHost.movies);
        Assert.Equal("Chapter2", Last);
        Assert.Empty(EngineHost.errors);
    }

    static string GateAt(int frames)
    {
        TestWorld.Load("Gate", () =>
        {
            gate = new GameObject("Gate").AddComponent<DownloadObbExample>();
            gate.explanationLabel = gate.gameObject.AddComponent<UILabel>().gameObject.AddComponent<UILocalize>();
            gate.button = new GameObject("Button");
        });
        EngineHost.Step(frames, TestWorld.frame);
        return Last;
    }

    [Fact]
    public void ObbGateWaitsForMainObb()
    {
        TestWorld.Begin();
        var obbs = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "obb")).FullName;
        EngineHost.RegisterScene("MainMenu", () => { });
        // The request counter is static, so it is zeroed before this test counts requests.
        GooglePlayDownloader.fetchRequests = 0;
        GooglePlayDownloader.isAndroid = false;
        Assert.Equal("MainMenu", GateAt(0));
        GooglePlayDownloader.isAndroid = true;
        GooglePlayDownloader.expansionPath = null;
        // On Android with no expansion path, the gate stays, shows the SD card error and hides the
        // button.
        Assert.Equal("Gate", GateAt(3));
        Assert.Equal("OBBSdCardError", gate.GetComponent<UILabel>().text);
        Assert.False(gate.button.activeSelf);
        GooglePlayDownloader.expansionPath = obbs;
        Assert.Equal("Gate", GateAt(0));
        Assert.Equal("OBBExplanation", gate.GetComponent<UILabel>().text);
        // The download request alone leaves the gate in place. Once the main .obb file exists in
        // the folder, the gate moves to the main menu within 3 frames, and a newly loaded gate
        // does too.
        gate.DownloadButtonHit();
        EngineHost.Step(3, TestWorld.frame);
        Assert.Equal(1, GooglePlayDownloader.fetchRequests);
        Assert.Equal("Gate", Last);
        File.WriteAllText(Path.Combine(obbs, "main.3.com.game.obb"), "data");
        EngineHost.Step(3, TestWorld.frame);
        Assert.Equal("MainMenu", Last);
        Assert.Equal("MainMenu", GateAt(3));
        Assert.Empty(EngineHost.errors);
    }
}
