using System.Collections.Generic;

/// <summary>
/// A lock held while any token is outstanding. Removing a token twice is harmless.
/// </summary>
public class TokenCounter
{
    public class Token
    {
    }

    private List<Token> tokens = new List<Token>();

    public bool Empty { get { return tokens.Count == 0; } }

    public Token AddToken()
    {
        Token token = new Token();
        tokens.Add(token);
        return token;
    }

    public void RemoveToken(Token token)
    {
        tokens.Remove(token);
    }
}
