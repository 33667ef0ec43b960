using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Runs a story chain: one StoryEvent at a time, in list order. The chain enters its first (or
/// restored) step on its first Update, so every other component has restored its state by then.
/// A step moves the chain on only through EndCurrentEvent, and the next step is entered inside that
/// call. Saved as the current index followed, for each step, by its token count and its tokens.
/// </summary>
public class StoryEventManager : SerialisationBehaviour
{
	public List<StoryEvent> storyEvents = new List<StoryEvent>();

	/// <summary>
	/// Null once the chain has ended (currentIndex == storyEvents.Count).
	/// </summary>
	public StoryEvent currentEvent { get; private set; }
	public int currentIndex { get; private set; }
	/// <summary>
	/// The step the chain enters first after the scene loads, with or without saved data.
	/// </summary>
	public StoryEvent firstEventAfterLoad { get; private set; }

	/// <summary>
	/// Raised when the chain moves past its last step.
	/// </summary>
	public event System.Action onStoryEnded;

	// Enter currentEvent on the next Update.
	bool pendingEnter;

	public override void Start()
	{
		foreach ( StoryEvent storyEvent in storyEvents )
		{
			if ( storyEvent != null )
			{
				storyEvent.OnStart( this );
			}
		}

		currentIndex = 0;
		base.Start();
		MoveTo( currentIndex );

		firstEventAfterLoad = currentEvent;
		pendingEnter = true;
	}

	void Update()
	{
		if ( pendingEnter )
		{
			pendingEnter = false;
			if ( currentEvent != null )
			{
				currentEvent.OnEventEnter();
			}
			return;
		}

		if ( currentEvent != null )
		{
			currentEvent.OnEventUpdate();
		}
	}

	/// <summary>
	/// Ends storyEvent if it is the current step and enters the next one; any other step is ignored.
	/// </summary>
	public void EndCurrentEvent( StoryEvent storyEvent )
	{
		if ( storyEvent == null || storyEvent != currentEvent )
		{
			return;
		}

		pendingEnter = false;
		MoveTo( currentIndex + 1 );

		if ( currentEvent != null )
		{
			currentEvent.OnEventEnter();
		}
		else if ( onStoryEnded != null )
		{
			onStoryEnded();
		}
	}

	/// <summary>
	/// Skips the current step only (the step decides what skipping means).
	/// </summary>
	public void FastForward()
	{
		if ( currentEvent != null )
		{
			currentEvent.OnFastForward();
		}
	}

	/// <summary>
	/// Goes back from rewindPoint (null: from the last step) to the head of the chain, resetting
	/// every step passed, and enters the head on the next Update.
	/// </summary>
	public void Rewind( StoryEvent rewindPoint )
	{
		int i = rewindPoint == null ? storyEvents.Count - 1 : storyEvents.IndexOf( rewindPoint );
		for ( ; i >= 0; i-- )
		{
			if ( storyEvents[i] != null )
			{
				storyEvents[i].OnRewind();
			}
		}

		MoveTo( 0 );
		pendingEnter = true;
	}

	/// <summary>
	/// Makes the step at index current, skipping empty slots; past the end there is no current step.
	/// </summary>
	void MoveTo( int index )
	{
		currentIndex = System.Math.Max( 0, System.Math.Min( index, storyEvents.Count ) );
		while ( currentIndex < storyEvents.Count && storyEvents[currentIndex] == null )
		{
			Debug.LogError( "Missing story event " + currentIndex + " in " + name );
			currentIndex++;
		}
		currentEvent = currentIndex < storyEvents.Count ? storyEvents[currentIndex] : null;
	}

	#region Serialisation
	public override bool IsSingleInstance { get { return false; } }

	protected override void DeserialiseTokens( string[] tokens )
	{
		currentIndex = SerialisationUtility.DeserialiseInt( tokens[0] );

		// Each step's block is its token count, then its tokens.
		int position = 1;
		foreach ( StoryEvent storyEvent in storyEvents )
		{
			if ( position >= tokens.Length )
			{
				break;
			}
			int count = SerialisationUtility.DeserialiseInt( tokens[position++] );
			if ( position + count > tokens.Length )
			{
				break;
			}

			string[] eventTokens = new string[count];
			System.Array.Copy( tokens, position, eventTokens, 0, count );
			position += count;

			if ( storyEvent != null )
			{
				storyEvent.DeserialiseTokens( eventTokens );
			}
		}
	}

	public override void GetSerialisedString( StringBuilder sb )
	{
		sb.Append( currentIndex );
		foreach ( StoryEvent storyEvent in storyEvents )
		{
			string[] eventTokens = storyEvent != null ? storyEvent.GetSerialisedString().Split( serialisationSeparator ) : new string[0];
			sb.Append( serialisationSeparator );
			sb.Append( eventTokens.Length );
			foreach ( string token in eventTokens )
			{
				sb.Append( serialisationSeparator );
				sb.Append( token );
			}
		}
	}
	#endregion
}
