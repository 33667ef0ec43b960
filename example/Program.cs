using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. It builds Bertram's room in code, loads it from the main menu's
/// first save slot, taps the key through the engine's input, and prints what the game did; then it
/// reloads the room and prints what came back from the save.
/// </summary>
public static class Program
{
    public const string roomScene = "BertramWifeRoom";
    public const string menuScene = "MainMenu";
    public const string itemKey = "Key";
    public const string tokenName = "FoundKey";
    public const float frameTime = 1f / 30f;

    public static void Main()
    {
        string dataFolder = Path.Combine(Path.GetTempPath(), "adventure-example");
        if (Directory.Exists(dataFolder))
        {
            Directory.Delete(dataFolder, true);
        }
        Start(dataFolder);
        SaveGameInfoHandler.instance.LoadGame("UnusedSaveGame0");
        EngineHost.Step(frameTime);
        Console.WriteLine("Loaded scene: " + ActiveSceneName());

        Character bertram = CharacterManager.instance.interactiveCharacter;
        StoryEventManager story = GameObject.Find("Story").GetComponent<StoryEventManager>();
        Console.WriteLine("Bertram stands at " + Print(bertram.transform.position));

        string lastStep = null;
        string lastLine = null;
        Vector3 lastPosition = bertram.transform.position;
        Tap(GameObject.Find(itemKey).transform.position);
        for (int frame = 0; frame < 600; frame++)
        {
            EngineHost.Step(frameTime);
            string step = story.currentEvent == null ? "(chain ended)" : story.currentEvent.GetType().Name;
            if (step != lastStep)
            {
                Console.WriteLine("Story step " + story.currentIndex + ": " + step);
                lastStep = step;
            }
            if (DialogueManager.instance.IsRunningDialouge && DialogueManager.instance.currentLine != lastLine)
            {
                lastLine = DialogueManager.instance.currentLine;
                Console.WriteLine("Bertram says: " + lastLine);
            }
            Vector3 position = bertram.transform.position;
            if (Vector3.Distance(position, lastPosition) > 0.001f && frame % 15 == 0)
            {
                Console.WriteLine("Bertram walks through " + Print(position));
            }
            lastPosition = position;
        }
        Console.WriteLine("Bertram stopped at " + Print(bertram.transform.position));
        PrintState();

        Console.WriteLine("Leaving and reloading " + roomScene + "...");
        LevelLoadManager.LoadLevel(roomScene);
        EngineHost.Step(frameTime);
        EngineHost.Step(frameTime);
        PrintState();
        Console.WriteLine("Key sprite shown after reload: " + GameObject.Find(itemKey).GetComponent<SpriteRenderer>().enabled);
    }

    /// <summary>
    /// Sets the data folder, registers the scenes and opens the main menu, as the game starts.
    /// </summary>
    public static void Start(string dataFolder)
    {
        EngineHost.Reset();
        EngineHost.SetDataPath(dataFolder);
        EngineHost.RegisterScene(menuScene, BuildMenu);
        EngineHost.RegisterScene(roomScene, BuildRoom);
        EngineHost.LoadScene(menuScene);
        EngineHost.Step(frameTime);
    }

    /// <summary>
    /// Presses and releases the pointer over a world point, one frame each.
    /// </summary>
    public static void Tap(Vector3 worldPoint)
    {
        Vector3 pixels = Camera.main.WorldToScreenPoint(worldPoint);
        EngineHost.SetPointer(pixels, true);
        EngineHost.Step(frameTime);
        EngineHost.SetPointer(pixels, false);
    }

    static void BuildMenu()
    {
        new GameObject("SaveGameInfoHandler").AddComponent<SaveGameInfoHandler>();
    }

    /// <summary>
    /// Bertram's room: cameras, the managers the scripts look up, an L-shaped floor, Bertram, the key
    /// on a shelf around the corner and a story chain that gives a token once the key is picked up.
    /// </summary>
    public static void BuildRoom()
    {
        BuildCameras();
        InventoryItem key = ScriptableObject.CreateInstance<InventoryItem>();
        key.nameLocalisationKey = itemKey;
        BuildManagers("Bertram").GetComponent<InventoryManager>().items.Add(key);
        BuildFloor(new Vector2(-6, -4), new Vector2(6, -4), new Vector2(6, 2),
            new Vector2(2, 2), new Vector2(2, -1), new Vector2(-6, -1));
        BuildCharacter("Bertram", new Vector2(-5, -3));

        GameObject keyObject = new GameObject(itemKey);
        keyObject.transform.position = new Vector3(4, 1, 0);
        keyObject.AddComponent<SpriteRenderer>().sprite = Sprite.Create("key");
        keyObject.AddComponent<BoxCollider2D>();
        keyObject.AddComponent<SpriteStateHandler>();
        PickUpItemInteraction pickUp = keyObject.AddComponent<PickUpItemInteraction>();
        pickUp.itemNameLocalisationKey = itemKey;
        pickUp.walkToBeforeInteracting = true;
        pickUp.pointToWalkToOffset = new Vector2(0, -0.5f);
        pickUp.dialogue = ScriptableObject.CreateInstance<Dialogue>();
        pickUp.dialogue.text = "The key to the cellar.";

        InteractionConditionStoryEvent pickedUp = new InteractionConditionStoryEvent();
        pickedUp.interaction = pickUp;
        GiveTokenStoryEvent giveToken = new GiveTokenStoryEvent();
        giveToken.token = tokenName;
        BuildStory("Story", pickedUp, giveToken, new UpdateSaveDataStoryEvent());
    }

    /// <summary>
    /// The main camera and the camera tagged "UICamera" that TouchManager looks up, both at z -10.
    /// </summary>
    public static void BuildCameras()
    {
        foreach (string name in new[] { "Main Camera", "UICamera" })
        {
            GameObject camera = new GameObject(name);
            camera.tag = name == "Main Camera" ? "MainCamera" : "UICamera";
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>();
        }
    }

    /// <summary>
    /// The save manager and the managers the scripts look up, with the given active character, and
    /// the inventory panel's item grid with its placeholder item widget.
    /// </summary>
    public static GameObject BuildManagers(string activeCharacter)
    {
        new GameObject("SerialisationManager").AddComponent<SerialisationManager>();
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<TokenManager>();
        managers.AddComponent<InventoryManager>();
        new GameObject("ItemGrid");
        managers.AddComponent<InventoryGUI>().itemPrefab = EngineHost.MakePrefab(new GameObject("ItemWidget")).AddComponent<InventoryGUIItem>();
        managers.AddComponent<HighlightManager>();
        managers.AddComponent<DialogueManager>();
        managers.AddComponent<CharacterManager>().StandardInteractiveCharacter = activeCharacter;
        TouchManager touch = managers.AddComponent<TouchManager>();
        touch.mask = 1;
        touch.guiMask = 0;
        return managers;
    }

    /// <summary>
    /// The floor: a "WalkableArea" polygon with its navigation graph. Build it before the characters.
    /// </summary>
    public static GameObject BuildFloor(params Vector2[] outline)
    {
        GameObject floor = new GameObject("WalkableArea");
        floor.AddComponent<PolygonCollider2D>().SetPath(0, outline);
        floor.AddComponent<PolygonGraphContainer>();
        return floor;
    }

    public static Character BuildCharacter(string name, Vector2 position)
    {
        GameObject body = new GameObject(name);
        body.transform.position = position;
        body.AddComponent<CharacterMover>();
        body.AddComponent<CharacterHeading>();
        body.AddComponent<CharacterPerspectiveHandler>();
        body.AddComponent<CharacterAnimationController>();
        return body.AddComponent<Character>();
    }

    public static StoryEventManager BuildStory(string name, params StoryEvent[] steps)
    {
        StoryEventManager story = new GameObject(name).AddComponent<StoryEventManager>();
        story.storyEvents = new List<StoryEvent>(steps);
        return story;
    }

    static void PrintState()
    {
        StoryEventManager story = GameObject.Find("Story").GetComponent<StoryEventManager>();
        Console.WriteLine("Token " + tokenName + " held: " + TokenManager.instance.HasToken(tokenName));
        Console.WriteLine("Item " + itemKey + " owned by Bertram: " + InventoryManager.instance.IsItemOwnedByCharacter(itemKey, "Bertram"));
        Console.WriteLine("Story chain at step " + story.currentIndex + " of " + story.storyEvents.Count);
    }

    static string ActiveSceneName()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }

    static string Print(Vector3 v)
    {
        return "(" + v.x.ToString("0.00") + ", " + v.y.ToString("0.00") + ")";
    }
}
