/*
 * A serializable pair of a string key and a sprite, editable in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class KeySpriteReference {
	public string keySprite;
	public Sprite sprite;
}
