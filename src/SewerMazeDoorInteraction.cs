/*
 * A door interaction that, while not accessible, plays a can't-reach dialogue from the scene's
 * SewerMazeDoorManager instead of interacting; its accessible flag is saved after the base tokens.
 */
using System.Text;
using UnityEngine;

public class SewerMazeDoorInteraction : Interaction
{
    public bool accessible = false;
    protected override void Start()
    {
        base.Start();
        SetAccessible(accessible);
    }
    public override void OnTouchEnd(OnTapData data)
    {
        // Clearing hasActivated makes every tap take the DoInteraction path in the base class.
        hasActivated = false;
        interactiveCharacter = CharacterManager.instance.interactiveCharacter;
        if (accessible == false)
        {
            SewerMazeDoorManager sewerManager = FindObjectOfType<SewerMazeDoorManager>();
            sewerManager.PlayCantReachDoorDialogue(interactiveCharacter);
        }
        else
        {
            base.OnTouchEnd(data);
        }
    }
    public void SetAccessible(bool accessible)
    {
        this.accessible = accessible;
    }
    override protected void DeserialiseTokens(string[] tokens)
    {
        base.DeserialiseTokens(tokens);
        // Index 7 is the first token after the seven the base class writes.
        accessible = SerialisationUtility.DeserialiseBool(tokens[7]);
    }

    override public void GetSerialisedString(StringBuilder sb)
    {
        base.GetSerialisedString(sb);
        sb.Append(serialisationSeparator);
        sb.Append(SerialisationUtility.Serialise(accessible));
    }
}
