using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Names the sprites an object can show, so the shown sprite can be saved by key.
/// </summary>
public class SpriteReferenceList : MonoBehaviour
{
    public List<KeySpriteReference> references = new List<KeySpriteReference>();

    /// <summary>
    /// The key of the sprite in the object's SpriteReferenceList, or null when there is none.
    /// </summary>
    public static string GetKeyFromReferenceList(GameObject go, Sprite sprite)
    {
        SpriteReferenceList list = go.GetComponent<SpriteReferenceList>();
        if (list == null)
        {
            return null;
        }
        KeySpriteReference reference = list.references.Find(r => r.sprite == sprite);
        return reference != null ? reference.keySprite : null;
    }

    public Sprite GetSprite(string key)
    {
        KeySpriteReference reference = references.Find(r => r.keySprite == key);
        return reference != null ? reference.sprite : null;
    }
}
