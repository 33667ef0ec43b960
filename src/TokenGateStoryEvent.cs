/*
 * Checks the held tokens once on entry and then ends straight away, whether or not the check
 * passed. The check only decides whether giveTokenOnSuccess is granted. notHaveTokens is hidden in
 * the inspector but is still read by the check.
 */
using UnityEngine;

public class TokenGateStoryEvent : StoryEvent
{
    public string[] haveTokens;

    [HideInInspector]
    public string[] notHaveTokens;

    /// <summary>
    /// checkTokens does not set these back to zero; only OnRewind does, so a second entry adds to
    /// the earlier totals.
    /// </summary>
    int haveTokenAmount;
    bool allHaveTokens;
    int notHaveTokenAmount;
    bool allHaveNotTokens;
    int tokenAmount;

    public string giveTokenOnSuccess;

    public TokenGateStoryEvent()
    {

    }

    public override bool hasExitCondition
    {
        get
        {
            return true;
        }
    }

    public override string description
    {
        get
        {
            return haveTokens.Length + " tokens. Give '" + giveTokenOnSuccess + "'";
        }
    }
    
    public override void OnEventEnter()
    {
        checkTokens();

        manager.EndCurrentEvent(this);
    }

    public override void OnRewind()
    {
        haveTokenAmount = 0;
        notHaveTokenAmount = 0;
        allHaveTokens = false;
        allHaveNotTokens = false;
    }

    public override void OnEventUpdate()
    {
       
    }

    public void checkTokens()
    {
        foreach (string tkn in haveTokens)
        {
            if (TokenManager.instance.HasToken(tkn))
            {
                haveTokenAmount++;
                // Holding every token in haveTokens grants the success token here already,
                // whatever notHaveTokens holds.
                if(haveTokenAmount == haveTokens.Length)
                {
                    Debug.Log("all HAVE tokens");
                    allHaveTokens = true;
                    TokenManager.instance.AddToken(giveTokenOnSuccess);
                }
            }
        }

        foreach (string tkn in notHaveTokens)
        {
            if (!TokenManager.instance.HasToken(tkn))
            {
                notHaveTokenAmount++;
                if(notHaveTokenAmount == notHaveTokens.Length)
                {
                    allHaveNotTokens = true;
                    Debug.Log("all HAVENOT tokens");
                }
            }
        }

        // Both flags start false, so an empty notHaveTokens leaves allHaveNotTokens false and
        // skips this second grant. The grant above still applies when every token in haveTokens is
        // held.
        if(allHaveTokens && allHaveNotTokens)
        {
            TokenManager.instance.AddToken(giveTokenOnSuccess);
        }
    }

    public override void OnFastForward()
    {
        Debug.Log("you got all the tokens");
        TokenManager.instance.AddToken(giveTokenOnSuccess);
        manager.EndCurrentEvent(this);
    }
}
