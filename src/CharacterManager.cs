/*
 * Tracks which Character the player controls, by name and by object, and saves that name through
 * the serialisation base class. Awake gathers the scene's Characters, and Start applies the
 * default name and then handles arrival from another scene. On arrival, a CameFromSceneMessage
 * picks the door used, and the character is switched to and walked in from that door. Gavin
 * follows when Bertram carries him. Number keys 1 to 9 change the game's time scale.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.Text;

public static class CharacterNames
{
    public enum NamedCharacter
    {
        Bertram,
        Gavin
    }

    /// <summary>
    /// Maps each enum value to its name as text; any value outside the enum gives "Unknown". The
    /// Bertram string is used as an inventory owner name when checking whether Gavin travels with
    /// him.
    /// </summary>
    public static string GetNameStringForCharacter(NamedCharacter character)
    {
        switch (character)
        {
            case NamedCharacter.Bertram:
                return "Bertram";
            case NamedCharacter.Gavin:
                return "Gavin";

            default:
                return "Unknown";
        }
    } 
}
public class CharacterManager : SerialisationBehaviour 
{
    public string StandardInteractiveCharacter;

    public delegate void CharacterAppearInScene();
    public event CharacterAppearInScene characterAppearInScene;

    /// <summary>
    /// Used both as an inventory item name and as a Character object name; the scene entry code
    /// uses it in both roles.
    /// </summary>
    public const string gavinItemName = "Gavin";

    private string _interactiveCharacterName;
    public string interactiveCharacterName
    {
        get
        {
            return _interactiveCharacterName;
        }

        // Setting the name also resolves the Character object, so the two change together; a name
        // with no matching Character leaves interactiveCharacter null.
        private set
        {
            _interactiveCharacterName = value;
            interactiveCharacter = GetCharacter(value);        
        }
    }

    [HideInInspector]
    public Character interactiveCharacter {get; private set;}

    public static CharacterManager instance { get; private set; }

    List<Character> characters = new List<Character>();
    private void Awake()
    {
        instance = this;

        // Only Characters found when this Awake runs are collected, so GetCharacter cannot find
        // ones created later.
        characters.AddRange((Character[])FindObjectsOfType(typeof(Character)));
    }

    public void SetInteractiveCharacter(Character character, bool hideLastCharacter)
    {
        // The outgoing character is hidden only when hideLastCharacter is true; the new one is
        // then resolved through the name setter, shown, and given its own inventory by name.
        interactiveCharacter.SetActive( !hideLastCharacter );
        interactiveCharacterName = character.name;
        interactiveCharacter.SetActive( true );

        InventoryManager.instance.ChangeCurrentInventory(character.name);
    }

    public override void Start() 
    {
        // The default name goes in before base.Start(); DeserialiseTokens, whenever it runs,
        // replaces it through the same setter.
        interactiveCharacterName = StandardInteractiveCharacter;
        base.Start();

        SetInteractiveCharacterOnSceneEnter();
    }

    public override bool IsSingleInstance {get{ return false;}}

    private void SetInteractiveCharacterOnSceneEnter()
    {
        CameFromSceneMessage msg = CameFromSceneMessage.GetMessage();

        // Without a message nothing is known about the arrival, so the interactive character stays
        // as set above.
        if (msg != null)
        {
            EnterOtherSceneInteraction[] doors = (EnterOtherSceneInteraction[])FindObjectsOfType(typeof(EnterOtherSceneInteraction));
            for (int i=0; i<doors.Length; ++i)
            {
                EnterOtherSceneInteraction door = doors[i];
                // A door matches when it leads to the scene named in the message; when
                // specificDoor is set its name must match too, otherwise the first matching door
                // in FindObjectsOfType order is used.
                if (door.otherSceneName == msg.sceneName)
                {
                    // check for specific door chosen
                    if ((door.name == msg.doorName && msg.specificDoor) 
                        || !msg.specificDoor)
                    {
                        Character c = GetCharacter(msg.activeCharacterName);
                        SetInteractiveCharacter(c, true);

                        // Both points are offsets from the door: for a door at (10, 2) with
                        // pointToWalkToOffset (1, 0) and OnEnterSceneWalkToOffset (-2, 0) the
                        // character walks from (11, 2) to (8, 2).
                        Vector2[] path = new Vector2[2];
                        path[0] = door.pointToWalkToOffset + door.transform.GetPosition2D();
                        path[1] = door.OnEnterSceneWalkToOffset + door.transform.GetPosition2D();

                        c.stateMachine.RunAction(new FollowPathCharacterAction(c, path));

                        if (characterAppearInScene != null)
                        {
                            characterAppearInScene();
                        }

                        // Gavin walks in too only while the Gavin item is owned by Bertram, along
                        // a path built the same way from the door's Gavin offsets.
                        if (InventoryManager.instance.IsItemOwnedByCharacter(CharacterManager.gavinItemName, CharacterNames.GetNameStringForCharacter(CharacterNames.NamedCharacter.Bertram)))
                        {
                            path[0] = door.OnEnterSceneGavinStartPoint + door.transform.GetPosition2D();
                            path[1] = door.OnEnterSceneGavinWalkToOffset + door.transform.GetPosition2D();

						    c = CharacterManager.instance.GetCharacter(CharacterManager.gavinItemName);
						    c.stateMachine.RunAction(new FollowPathCharacterAction(c, path));
					    }

                        // The message is destroyed once used, and the first matching door is the
                        // only one used.
                        Destroy(msg.gameObject); 
                        break;
                    }
                    else if (!msg.specificDoor)
                    {
                        // a message in a door is not required for this door
                        Destroy(msg.gameObject);
                    }
                }
            }
        }
    }

    protected override void DeserialiseTokens(string[] tokens)
    {
        interactiveCharacterName = tokens[0];
    }

    public override void GetSerialisedString(StringBuilder sb)
    {
        sb.Append(interactiveCharacterName);
    }

    public Character GetCharacter(string name)
    {
        // Matches on GameObject name and returns the first match; null, empty or unknown names
        // give null.
        if (!String.IsNullOrEmpty(name) && characters.Exists(c => c.name == name))
        {
            return characters.First(c => c.name == name);
        }
        return null;
    }

    private void Update()
    {
        // Keys 1 to 9 set Time.timeScale from 0.1 up to 7, which scales every time-based step such
        // as movement in CharacterMover.
        if (Input.GetKeyDown(KeyCode.Alpha1)) { SetGameSpeed(.1f); }
        if (Input.GetKeyDown(KeyCode.Alpha2)) { SetGameSpeed(.5f); }
        if (Input.GetKeyDown(KeyCode.Alpha3)) { SetGameSpeed( 1f); }
        if (Input.GetKeyDown(KeyCode.Alpha4)) { SetGameSpeed( 2f); }
        if (Input.GetKeyDown(KeyCode.Alpha5)) { SetGameSpeed( 3f); }
        if (Input.GetKeyDown(KeyCode.Alpha6)) { SetGameSpeed( 4f); }
        if (Input.GetKeyDown(KeyCode.Alpha7)) { SetGameSpeed( 5f); }
        if (Input.GetKeyDown(KeyCode.Alpha8)) { SetGameSpeed( 6f); }
        if (Input.GetKeyDown(KeyCode.Alpha9)) { SetGameSpeed( 7f); }

    }

    private void SetGameSpeed(float speed)
    {
        Time.timeScale = speed;
    }

}
