/*
 * Drives a PotionManager built in code through brewing, burner and catalyst steps, colour
 * blending, overfilling and its custom inspector. The checks cover colours, particle rates, tokens
 * and saved state. BuildBench first creates the serialisation and token managers the bench works
 * with, then a bench with three fill segments, three tubes, two effect particle systems, a
 * disabled marker prototype and two recipes. Two tests build the bench inside TestWorld.Load so
 * its components run a first frame; the inspector test loads its scene without one. Time moves
 * only through TestWorld.Seconds, so every colour and rate checked depends on those steps.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEditor;
using UnityEngine;
using Xunit;
using static EPotionColour;

/// <summary>
/// xUnit runs the tests of one collection one at a time, which these need because they share the
/// static engine host and singletons such as TokenManager.instance.
/// </summary>
[Collection("Engine")]
public class PotionTests
{
    /// <summary>
    /// Builds a recipe from its token, whether it needs the catalyst, and its ingredients in order;
    /// params lets the bench list parts inline.
    /// </summary>
    static PotionRecipe Recipe(string token, bool catalyst, params PotionIngredient[] parts)
    {
        return new PotionRecipe { potionToken = token, catalyst = catalyst, ingredientList = parts.ToList() };
    }

    /// <summary>
    /// Creates a named child under parent and returns the T added to it, so every bench part sits
    /// below the bench and can be found with GetComponentsInChildren.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    // A bench with tubes, fill segments, particle systems, a hidden marker and two recipes.
    static PotionManager BuildBench()
    {
        // Both managers exist before the bench: a finished recipe is checked through
        // TokenManager.instance, and the brewing test reloads the scene to see what was kept.
        new GameObject("SerialisationManager").AddComponent<SerialisationManager>();
        new GameObject("Tokens").AddComponent<TokenManager>();
        GameObject bench = new GameObject("Bench");
        PotionManager pm = bench.AddComponent<PotionManager>();
        pm.ingredientCurrent = new List<PotionIngredient>();
        // With a limit of 4 units, the brewing test's fourth Yellow unit is the one that sets off
        // the wrong-potion effect and empties the mix.
        pm.maxPotionSize = 4;
        // RedPotion takes two unheated Red units; HotPotion takes one heated Red and one unheated
        // Green and needs the catalyst. These amounts are what Total sums.
        pm.recipeList = new List<PotionRecipe>
        {
            Recipe("RedPotion", false, new PotionIngredient(Red, false, Color.white, 2)),
            Recipe("HotPotion", true, new PotionIngredient(Red, true, Color.white, 1), new PotionIngredient(Green, false, Color.white, 1)),
        };
        pm.finalPotionPS = Child<ParticleSystem>(bench, "Final");
        pm.wrongPotionPS = Child<ParticleSystem>(bench, "Wrong");
        // Three fill segments; the tests read segment 2 after a single unit, and segment 0 to see
        // whether the fill is shown or blended.
        pm.potionFillSRArray = new[] { Child<SpriteRenderer>(bench, "Fill0"), Child<SpriteRenderer>(bench, "Fill1"), Child<SpriteRenderer>(bench, "Fill2") };
        pm.debugSpritePrototype = Child<SpriteRenderer>(bench, "Marker");
        // The prototype starts disabled, so the inspector test counts only the enabled copies made
        // per ingredient unit.
        pm.debugSpritePrototype.enabled = false;
        PotionTube[] tubes = new PotionTube[3];
        // Each tube carries its own fill sprite and bubble system on one object, which the test
        // reads for burner colour and bubble rate.
        for (int i = 0; i < 3; i++)
        {
            tubes[i] = Child<PotionTube>(bench, "Tube" + i);
            tubes[i].fillSR = tubes[i].gameObject.AddComponent<SpriteRenderer>();
            tubes[i].bubblePS = tubes[i].gameObject.AddComponent<ParticleSystem>();
        }
        (pm.redTube, pm.greenTube, pm.yellowTube) = (tubes[0], tubes[1], tubes[2]);
        return pm;
    }

    /// <summary>
    /// Amounts in the current mix; 0 means a brew or a failure has cleared it.
    /// </summary>
    static int Total(PotionManager pm)
    {
        return pm.ingredientCurrent.Sum(i => i.amount);
    }

    [Fact]
    public void BrewingGivesTheTokenRunsTheBurnerAndCatalystStepsAndOverfillingFails()
    {
        TestWorld.Begin();
        // A current save slot is named before the scene loads; the reload at the end of the test
        // checks state kept across it.
        PlayerPrefs.SetString("currentSaveGame", "Slot");
        PotionManager pm = null;
        TestWorld.Load("Lab", () =>
        {
            pm = BuildBench();
            // The story waits for RedPotion, heats the red burner, runs a DelayStoryEvent at its
            // default duration, then toggles the catalyst.
            Program.BuildStory("Story", new SuperTokenGateStoryEvent { haveTokens = new[] { "RedPotion" }, notHaveTokens = new string[0] },
                new ToggleBunsen { mainPotionManager = pm, potionColour = Red }, new DelayStoryEvent(),
                new ToggleCatalyst { mainPotionManager = pm });
        });
        Assert.Equal(2, pm.redTube.bubblePS.emission.rate.constant);
        Assert.Equal(new Color(0, 0.75f, 0), pm.greenTube.fillSR.color);

        // One Red unit, then 0.3 s for the fill to fade to red.
        pm.AddPotionPart(Red);
        TestWorld.Seconds(0.3f);
        Assert.Equal(Color.red, pm.potionFillSRArray[2].color);
        // The second Red unit completes RedPotion, which gives the token and clears the mix.
        pm.AddPotionPart(Red);

        // The brew opened the chain, which lit the red burner.
        Assert.True(TokenManager.instance.HasToken("RedPotion"));
        Assert.Equal(0, Total(pm));
        Assert.False(pm.potionFillSRArray[0].gameObject.activeSelf);
        Assert.True(pm.GetBunsenHeatState(Red));
        // Heating raised the red bubble rate from 2 to 10; 0.3 s later the tube fill reads
        // half-bright red.
        Assert.Equal(10, pm.redTube.bubblePS.emission.rate.constant);
        TestWorld.Seconds(0.3f);
        Assert.Equal(new Color(0.5f, 0, 0), pm.redTube.fillSR.color);

        // Hot red and cold green wait for the chain's catalyst.
        pm.AddPotionPart(Red);
        pm.AddPotionPart(Green);
        // The cast value names no colour used here; the total staying at 2 shows it added nothing.
        pm.AddPotionPart((EPotionColour)7);
        Assert.Equal(2, Total(pm));
        // 1.2 s lets the chain's delay and catalyst step run; the held mix then matches HotPotion,
        // gives its token, clears, and sets the final effect to rate 20.
        TestWorld.Seconds(1.2f);
        Assert.True(TokenManager.instance.HasToken("HotPotion"));
        Assert.Equal(0, Total(pm));
        Assert.False(pm.potionFillSRArray[0].gameObject.activeSelf);
        Assert.Equal(20, pm.finalPotionPS.emission.rate.constant);

        // Three Yellow units match no recipe but stay under the limit, so the wrong effect is
        // still inactive.
        for (int i = 0; i < 3; i++)
        {
            pm.AddPotionPart(Yellow);
        }
        Assert.False(pm.wrongPotionPS.gameObject.activeSelf);
        // The fourth unit reaches maxPotionSize with no match: the wrong effect plays and the mix
        // is emptied.
        pm.AddPotionPart(Yellow);
        Assert.True(pm.wrongPotionPS.isPlaying);
        Assert.Equal(0, Total(pm));

        // After the reload the catalyst is still on, while the red burner is back off.
        LevelLoadManager.LoadLevel("Lab");
        TestWorld.Seconds(0.1f);
        pm = Object.FindObjectOfType<PotionManager>();
        Assert.True(pm.toggleCatalyst);
        Assert.False(pm.GetBunsenHeatState(Red));
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void ABlendFadesInAndAPotionAlreadyHeldPlaysTheWrongEffect()
    {
        TestWorld.Begin();
        PotionManager pm = null;
        TestWorld.Load("Lab", () => pm = BuildBench());
        // RedPotion is held before brewing, so brewing it again later counts as wrong.
        TokenManager.instance.AddToken("RedPotion");

        pm.AddPotionPart(Yellow);
        pm.AddPotionPart(Red);
        TestWorld.Seconds(0.5f);
        Color blend = pm.potionFillSRArray[0].color;
        // The blend is compared as a two-decimal string, so small float differences in the fade do
        // not fail the check.
        Assert.Equal("1.00 0.71 0.26 1.00", $"{blend.r:0.00} {blend.g:0.00} {blend.b:0.00} {blend.a:0.00}");
        Assert.True(pm.finalPotionPS.isPlaying);

        // Empties the mix before RedPotion is brewed a second time.
        pm.ResetPotionAndTable();
        pm.AddPotionPart(Red);
        pm.AddPotionPart(Red);
        Assert.Equal(0, Total(pm));
        Assert.True(pm.wrongPotionPS.isPlaying);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void OpeningTheEditorStacksOneMarkerPerIngredientUnit()
    {
        TestWorld.Begin();
        PotionManager pm = null;
        // Registers and loads the scene without stepping a frame, unlike TestWorld.Load;
        // ingredients are added afterwards.
        EngineHost.RegisterScene("Lab", () => pm = BuildBench());
        EngineHost.LoadScene("Lab");
        // Amounts 2, 0 and 1: the zero-amount Green makes no marker, so three markers come out,
        // red, red, yellow.
        pm.ingredientCurrent.AddRange(new[] { new PotionIngredient(Red, false, Color.red, 2),
            new PotionIngredient(Green, true, Color.green, 0), new PotionIngredient(Yellow, true, Color.yellow, 1) });
        pm.showDebugIndicators = true;

        // Creating the custom inspector places the markers, since showDebugIndicators is on.
        Editor.CreateEditor(pm, typeof(EDITOR_PotionManager));

        var markers = pm.GetComponentsInChildren<SpriteRenderer>().Where(m => m.name.StartsWith("Marker") && m.enabled);
        Assert.Equal(new[] { Color.red, Color.red, Color.yellow }, markers.Select(m => m.color));
        // Markers stack 0.3 apart in y starting at 0; rounding to one decimal makes the comparison
        // exact.
        Assert.Equal(new[] { 0f, 0.3f, 0.6f }, markers.Select(m => Mathf.Round(m.transform.position.y * 10) / 10));
        Assert.Empty(EngineHost.errors);
    }
}
