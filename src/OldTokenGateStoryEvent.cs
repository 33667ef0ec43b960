/*
 * Holds a story chain until a token condition is met. DoContinue runs on entry and on every
 * update, latches which token tests have passed, and ends the event once the configured tests
 * hold. OnRewind clears the latches so the gate waits again; fast-forward ends the event
 * unconditionally.
 */
using UnityEngine;

public class OldTokenGateStoryEvent : StoryEvent
{
	[Header("Continue Tokens")]
	public string HaveTokenContinue;
	public string DoNotHaveTokenContinue;

	/// <summary>
	/// Latched flags: once set they stay true until OnRewind, even if the token changes later.
	/// </summary>
	bool HaveContinue;
	bool NotHaveContinue;



	[Header("Rewind Tokens")]
	public string HaveTokenRewind;
	public string DoNotHaveTokenRewind;
	bool HaveRewind;
	bool NotHaveRewind;

	[Header("Output")]
	public string[] GiveTokens;
	public string[] TakeTokens;

	private RewindStoryChainStoryEvent rewindEvent;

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
            return "stuff";
        }
    }

    public void DoContinue()
    {
		if (!string.IsNullOrEmpty(HaveTokenContinue))
		{
			if(TokenManager.instance.HasToken(HaveTokenContinue))
			{
				HaveContinue = true;

			}
		}

		if (!string.IsNullOrEmpty(DoNotHaveTokenContinue))
		{
			if(!TokenManager.instance.HasToken(DoNotHaveTokenContinue))
			{
				NotHaveContinue = true;
			}
		}


		// At most one of these three checks can pass: only a required token named and present,
		// only a forbidden token named and absent, or both named and both met. For example, with
		// HaveTokenContinue set and DoNotHaveTokenContinue empty, the event ends as soon as the
		// required token exists. With both names empty no check passes.
		if(HaveContinue && string.IsNullOrEmpty(DoNotHaveTokenContinue))
		{
			manager.EndCurrentEvent(this);
		}
		if(NotHaveContinue && string.IsNullOrEmpty(HaveTokenContinue))
		{
			manager.EndCurrentEvent(this);
		}

		if(HaveContinue && NotHaveContinue)
		{
			manager.EndCurrentEvent(this);
		}
    }

	public void DoRewind()
	{
		if (HaveTokenRewind != null)
		{
			if(TokenManager.instance.HasToken(HaveTokenRewind))
			{
				Debug.Log("rewind here");
			}
		}

		if (DoNotHaveTokenRewind != null)
		{
			if(!TokenManager.instance.HasToken(DoNotHaveTokenRewind))
			{
				Debug.Log("rewind here");
			}
		}
	}
    public override void OnEventEnter()
    {
        DoContinue();
    }

    public override void OnEventUpdate()
    {
        DoContinue();
    }

    public override void OnFastForward()
    {
        manager.EndCurrentEvent(this);
    }

    public override void OnRewind()
    {
        HaveContinue = false;
        NotHaveContinue = false;
    }
}
