/*
 * Plays the example game end to end. It uses a fresh save folder and a loaded slot, then taps the
 * key item once and runs 400 frames. It then checks that Bertram stands by the key, owns it, holds
 * the token, has finished the story event and sees the key hidden. Reloading the room must keep
 * the token, the item, story index 3 and the hidden key.
 */
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ExampleTests
{
    [Fact]
    public void TappingTheKeyWalksBertramThereGivesHimTheKeyAndTheTokenAndTheSaveKeepsThem()
    {
        // A new GUID folder per run, so no earlier save is picked up.
        string folder = Path.Combine(Path.GetTempPath(), "example-test-" + System.Guid.NewGuid());
        Program.Start(folder);
        SaveGameInfoHandler.instance.LoadGame("UnusedSaveGame0");
        EngineHost.Step(Program.frameTime);
        Character bertram = CharacterManager.instance.interactiveCharacter;
        StoryEventManager story = GameObject.Find("Story").GetComponent<StoryEventManager>();

        Program.Tap(GameObject.Find(Program.itemKey).transform.position);
        EngineHost.Step(400, Program.frameTime);

        Assert.True(Vector2.Distance(bertram.transform.position, new Vector2(4, 0.5f)) < 0.01f);
        Assert.True(InventoryManager.instance.IsItemOwnedByCharacter(Program.itemKey, "Bertram"));
        Assert.True(TokenManager.instance.HasToken(Program.tokenName));
        Assert.Null(story.currentEvent);
        Assert.False(GameObject.Find(Program.itemKey).GetComponent<SpriteRenderer>().enabled);

        LevelLoadManager.LoadLevel(Program.roomScene);
        EngineHost.Step(2, Program.frameTime);
        Assert.True(TokenManager.instance.HasToken(Program.tokenName));
        Assert.True(InventoryManager.instance.IsItemOwnedByCharacter(Program.itemKey, "Bertram"));
        Assert.Equal(3, GameObject.Find("Story").GetComponent<StoryEventManager>().currentIndex);
        Assert.False(GameObject.Find(Program.itemKey).GetComponent<SpriteRenderer>().enabled);
    }
}
