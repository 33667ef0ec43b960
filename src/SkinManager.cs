/*
 * Holds the skin names for Bertram and Gavin, with the inspector values as defaults. Only changes
 * made through the update methods, or restored values, reach the stored fields, and only those are
 * saved.
 */
using UnityEngine;
using System.Text;


public class SkinManager : SerialisationBehaviour
{
    public static SkinManager instance { get; private set; }

    public string BertramSkin;
    public string GavinSkin;
    public void updateBertramSkin(string skin)
    {
        // Example: with BertramSkin set in the inspector and never updated, storedBskin stays
        // null, an empty token is saved, and loading keeps the inspector skin.
        if (skin != BertramSkin){
            BertramSkin = skin;
            storedBskin = BertramSkin;
        }
    }

    public void updateGavinSkin(string skin)
    {
        if (skin != GavinSkin)
        {
            GavinSkin = skin;
            storedGskin = GavinSkin;
        } 
    }

    string storedBskin;
    string storedGskin;

    public override bool IsSingleInstance { get { return true; } }


    protected override void DeserialiseTokens(string[] tokens)
    {
        // Expects two tokens, Bertram's skin then Gavin's, in the order GetSerialisedString writes
        // them; an empty one keeps the skin set in the inspector.
        storedBskin = tokens[0];
        storedGskin = tokens[1];

        if (!string.IsNullOrEmpty(storedBskin))
            BertramSkin = storedBskin;
        if (!string.IsNullOrEmpty(storedGskin))
            GavinSkin = storedGskin;
    }

    public override void GetSerialisedString(StringBuilder sb)
    {
        sb.Append(storedBskin);
        sb.Append(serialisationSeparator);
        sb.Append(storedGskin);
    }
}
