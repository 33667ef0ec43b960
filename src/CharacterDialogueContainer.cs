/*
 * Keeps named groups of Dialogue assets for the Character on the same object. It plays one entry
 * from a group, chosen either in turn or at random, and Awake must have cached the Character
 * first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(Character))]
public class CharacterDialogueContainer : MonoBehaviour 
{
    public List<Category> categories;

    private Character character;

    [Serializable]
	public class Category
    {
        public string name;
        public List<Dialogue> dialogues;
    }

    /// <summary>
    /// One counter is shared by all categories. After two calls on one category, the first call on
    /// a three-entry category plays index 2 % 3 = 2.
    /// </summary>
    int sequentialDialogueCounter;

	void Awake () 
	{
        character = GetComponent<Character>();
	}

    public void RunSequentialDialogue(string categoryName)
    {
        var category = categories.Find(c => c.name == categoryName);
        List<Dialogue> dialogues = category.dialogues;
        Dialogue dialog = dialogues[sequentialDialogueCounter % dialogues.Count];
        sequentialDialogueCounter++;
        
        character.RunDialogue(dialog);
    }

    public void RunRandomDialogue(string categoryName)
    {
        var category = categories.Find(c => c.name == categoryName);

        Dialogue dialogue = category.dialogues.GetRandom();
        character.RunDialogue(dialogue);
    }
}
