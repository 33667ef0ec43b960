/*
 * Keeps the story tokens as a list without duplicates. After every add or take call with a
 * non-empty name, it notifies checkTokenUpdate subscribers, even if the list did not change. The
 * last instance to run Awake becomes the static instance that story events use. The tokens are
 * saved as one string with separators between them, and on load they are appended back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class TokenManager : SerialisationBehaviour
{
    List<string> tokens = new List<string>();

    public delegate void CheckTokenUpdate();
    public event CheckTokenUpdate checkTokenUpdate;

    public bool HasToken(string token)
    {
		// Null or empty names are logged and answered false.
		if(string.IsNullOrEmpty(token))
		{
			Debug.LogError("Tried to search for empty token");
			return false;
		}
        
		return tokens.Contains(token);
    }

    public void AddToken(string token)
    {
		if(string.IsNullOrEmpty(token))
		{
			Debug.LogError("Tried to add empty token");
			return;
		}
		if (!tokens.Contains(token))
        {
            tokens.Add(token);
        }

        if (checkTokenUpdate != null)
        {
            checkTokenUpdate();
        }
    }

    public void TakeToken(string token)
    {
		if(string.IsNullOrEmpty(token))
		{
			Debug.LogError("Tried to remove empty token");
			return;
		}
		if (tokens.Contains(token))
        {
            tokens.Remove(token);
        }

        if (checkTokenUpdate != null)
        {
            checkTokenUpdate();
        }
    }

    public static TokenManager instance { get; private set; }

    void Awake()
    {
        instance = this;
    }

    protected override void DeserialiseTokens(string[] tokens)
    {
        // An empty token list serialises to an empty string, so an empty first token means nothing
        // was saved.
        if(string.IsNullOrEmpty(tokens[0]))
        {
            return;
        }
        foreach (var item in tokens)
        {
            this.tokens.Add(item);
        }
    }

    public override void GetSerialisedString(StringBuilder sb)
    {
        // For example, tokens a and b give a, separator, b.
        foreach (var item in tokens)
        {
            sb.Append(item);
            sb.Append(serialisationSeparator);
        }
        //remove last separarator if we need to, based on the length of the stringbuilder
        if (sb.Length > 0)
        {
            sb.Remove(sb.Length - 1, 1);
        }
    }

    public override bool IsSingleInstance
    {
        get { return true; }
    }
}
