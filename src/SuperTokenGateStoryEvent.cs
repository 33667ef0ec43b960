/*
 * Gates the chain on TokenManager state: every name in haveTokens must be held and every name in
 * notHaveTokens must not be. checkTokens rebuilds its counts and the public MetHaveTokens and
 * MetNotHaveTokens lists from scratch. It runs on entry and on each checkTokenUpdate, and once
 * both sides pass it unsubscribes and ends. Fast-forward adds each required token, takes each
 * forbidden one, and ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperTokenGateStoryEvent : StoryEvent
{
    public string[] haveTokens;
    
    public string[] notHaveTokens;

    int haveTokenAmount;
    bool allHaveTokens;
    int notHaveTokenAmount;
    bool allHaveNotTokens;
    int tokenAmount;

    /// <summary>
    /// Hold the names that currently meet each side and are rebuilt on every check, so after a
    /// partial pass they show which requirements are already met.
    /// </summary>
    public List<string> MetHaveTokens = new List<string>();
    public List<string> MetNotHaveTokens = new List<string>();

    public SuperTokenGateStoryEvent()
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
            return "Have " + haveTokenAmount + "/" + haveTokens.Length + ", NotHave " + notHaveTokenAmount + "/" + notHaveTokens.Length;
        }
    }

    public override void OnEventEnter()
    {
        // Removing first keeps repeated entries down to a single subscription.
        TokenManager.instance.checkTokenUpdate -= checkTokens;

        TokenManager.instance.checkTokenUpdate += checkTokens;

        // Checked immediately so a gate that is already satisfied ends without waiting for a token
        // change; ending unsubscribes the handler added above.
        checkTokens();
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
        MetHaveTokens.Clear();
        MetNotHaveTokens.Clear();

        haveTokenAmount = 0;
        notHaveTokenAmount = 0;
        allHaveTokens = false;
        allHaveNotTokens = false;

        // An empty list counts as met. For example, three names in haveTokens with two held leaves
        // haveTokenAmount 2, MetHaveTokens holding those two, and allHaveTokens false.
        if (haveTokens.Length > 0)
        {
            foreach (string tkn in haveTokens)
            {
                if (TokenManager.instance.HasToken(tkn))
                {
                    haveTokenAmount++;
                    MetHaveTokens.Add(tkn);
                    if (haveTokenAmount == haveTokens.Length)
                    {
                        allHaveTokens = true;                       
                    }
                }
            }
        }
        else
        {
            allHaveTokens = true;
        }

        if (notHaveTokens.Length > 0)
        {
            foreach (string tkn in notHaveTokens)
            {
                // A forbidden token counts as met while it is absent, so this count grows with the
                // tokens that are missing.
                if (!TokenManager.instance.HasToken(tkn))
                {
                    notHaveTokenAmount++;
                    MetNotHaveTokens.Add(tkn);
                    if(notHaveTokenAmount > notHaveTokens.Length)
                    {
                        notHaveTokenAmount = 0;
                    }

                    if (notHaveTokenAmount == notHaveTokens.Length)
                    {
                        allHaveNotTokens = true;                      
                    }
                }
            }
        }
        else
        {
            allHaveNotTokens = true;
        }

        if (allHaveTokens && allHaveNotTokens)
        {
            // Counts are set to zero on success, so description reads 0 for both sides after the
            // gate passes.
            haveTokenAmount = 0;
            notHaveTokenAmount = 0;
            TokenManager.instance.checkTokenUpdate -= checkTokens;
            manager.EndCurrentEvent(this);
        }
    }

    public override void OnFastForward()
    {
        TokenManager.instance.checkTokenUpdate -= checkTokens;

        foreach(string tkn in haveTokens)
        {
            TokenManager.instance.AddToken(tkn);
        }

        foreach (string tkn in notHaveTokens)
        {
            TokenManager.instance.TakeToken(tkn);
        }

        checkTokens();

        manager.EndCurrentEvent(this);
    }
}
