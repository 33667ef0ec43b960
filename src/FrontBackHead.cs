/*
 * Chooses which of a character's head sprites is visible: the talking front head, the quarter head
 * or the back head. When the character faces the front with usingFrontHeads set, it replaces the
 * animated talk sprite with a fixed sprite for the current mood. Update calls swapHeads every
 * frame unless a Spine head has taken over. showSpineHead hides every layered sprite, and
 * hideSpineHead hands control back and refreshes at once. swapHeadZ moves each head to one of two
 * local depths, based on a flip flag and the head's on-top setting, which changes which head draws
 * in front.
 */
using UnityEngine;

public class FrontBackHead : MonoBehaviour
{
    /// <summary>
    /// Gates the whole layered-head path; with it off, swapHeads only fetches the animator and
    /// showSpineHead only sets the flag.
    /// </summary>
    public bool usingLayeredHeads;
    public SpriteRenderer talkHead;
    private Vector3 cacheScale;

    public bool talkSpriteOnTop;
    public SpriteRenderer quarterHead;
    public bool quarterHeadOnTop;
    public SpriteRenderer backHead;
    public bool backHeadOnTop;

    /// <summary>
    /// The two local depths a head moves between; a head whose on-top flag is set gets frontZ.
    /// </summary>
    private float frontZ = 0.1f;
    private float backZ = -0.1f;

    public enum HeadState
    {
        front,
        quarter,
        back,
        none
    };
    /// <summary>
    /// Set from outside this class; swapHeads reads it to decide which sprite to enable, and none
    /// matches no branch, so every sprite stays as it was.
    /// </summary>
    public HeadState headstate;

    /// <summary>
    /// True while a Spine head is shown; it stops Update and swapHeads from re-enabling the layered
    /// sprites.
    /// </summary>
    public bool spineHead;

  public Character character;
  public bool usingFrontHeads;
  public FrontHeads frontHeads;
  [System.Serializable]
  public class FrontHeads
  {
      public Sprite Neutral;
      public Sprite Thinking;
      public Sprite Happy;
      public Sprite Excited;
      public Sprite Intrigued;
      public Sprite Relieved;
      public Sprite Sad;
      public Sprite Confused;
      public Sprite Scared;
      public Sprite Suspicious;
      public Sprite Angry;
  }
  /// <summary>
  /// Last sprite chosen for the front view; it keeps its value when the mood string matches no
  /// case.
  /// </summary>
  private Sprite frontSprite;
  [HideInInspector]
  public Animator FBHanimator;

  // Use this for initialization
  void Start () {
    swapHeads();
	}

	/// <summary>
	/// Caches the scale, finds three child sprites by name and places each at frontZ or backZ from
	/// its on-top flag; transform.Find returns null for a missing child, and the following
	/// .gameObject access then throws.
	/// </summary>
	private void awake()
	{
		cacheScale = transform.localScale;

        if (usingLayeredHeads)
        {
            talkHead = transform.Find("TalkSprite").gameObject.GetComponent<SpriteRenderer>();
            if (talkSpriteOnTop)
            {
                talkHead.transform.localPosition = new Vector3(talkHead.transform.localPosition.x, talkHead.transform.localPosition.y, frontZ);
            }
            if (!talkSpriteOnTop)
            {
                talkHead.transform.localPosition = new Vector3(talkHead.transform.localPosition.x, talkHead.transform.localPosition.y, backZ);
            }

            quarterHead = transform.Find("QuarterHead").gameObject.GetComponent<SpriteRenderer>();
            if (quarterHeadOnTop)
            {
                quarterHead.transform.localPosition = new Vector3(quarterHead.transform.localPosition.x, quarterHead.transform.localPosition.y, frontZ);
            }
            if (!quarterHeadOnTop)
            {
                quarterHead.transform.localPosition = new Vector3(quarterHead.transform.localPosition.x, quarterHead.transform.localPosition.y, backZ);
            }

            backHead = transform.Find("BackHead").gameObject.GetComponent<SpriteRenderer>();
            if (backHeadOnTop)
            {
                backHead.transform.localPosition = new Vector3(backHead.transform.localPosition.x, backHead.transform.localPosition.y, frontZ);
            }
            if (!backHeadOnTop)
            {
                backHead.transform.localPosition = new Vector3(backHead.transform.localPosition.x, backHead.transform.localPosition.y, frontZ);
            }

            Debug.Log(talkHead.transform.parent.name + "using new head");
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if (!spineHead)
        {
            swapHeads();
        }
    }

    /// <summary>
    /// When flipped is true, a head marked on-top goes to frontZ and any other head goes to backZ;
    /// when it is false the choice inverts, so flipping reverses the layer order. Example:
    /// talkSpriteOnTop true gives frontZ when flipped and backZ when not.
    /// </summary>
    public void swapHeadZ(bool flipped)
    {
        if (flipped)
        {
            if (talkSpriteOnTop)
            {
                talkHead.transform.localPosition = new Vector3(talkHead.transform.localPosition.x, talkHead.transform.localPosition.y, frontZ);
            }
            else
            {
                talkHead.transform.localPosition = new Vector3(talkHead.transform.localPosition.x, talkHead.transform.localPosition.y, backZ);
            }
        }
        else
        {
            if (!talkSpriteOnTop)
            {
                talkHead.transform.localPosition = new Vector3(talkHead.transform.localPosition.x, talkHead.transform.localPosition.y, frontZ);
            }
            else
            {
                talkHead.transform.localPosition = new Vector3(talkHead.transform.localPosition.x, talkHead.transform.localPosition.y, backZ);
            }
        }

        // The quarter and back heads are optional, but the talk head has no null check and must be
        // assigned.
        if (quarterHead != null)
        {

            if (flipped)
            {
                if (quarterHeadOnTop)
                {
                    quarterHead.transform.localPosition = new Vector3(quarterHead.transform.localPosition.x, quarterHead.transform.localPosition.y, frontZ);
                }
                else
                {
                    quarterHead.transform.localPosition = new Vector3(quarterHead.transform.localPosition.x, quarterHead.transform.localPosition.y, backZ);
                }
            }
            else
            {
                if (!quarterHeadOnTop)
                    quarterHead.transform.localPosition = new Vector3(quarterHead.transform.localPosition.x, quarterHead.transform.localPosition.y, frontZ);
                else
                    quarterHead.transform.localPosition = new Vector3(quarterHead.transform.localPosition.x, quarterHead.transform.localPosition.y, backZ);
            }
        }

        if (backHead != null)
        {

            if (flipped)
            {
                if (backHeadOnTop)
                {
                    backHead.transform.localPosition = new Vector3(backHead.transform.localPosition.x, backHead.transform.localPosition.y, frontZ);
                }
                else
                {
                    backHead.transform.localPosition = new Vector3(backHead.transform.localPosition.x, backHead.transform.localPosition.y, backZ);
                }

            }
            else
            {
                if (!backHeadOnTop)
                    backHead.transform.localPosition = new Vector3(backHead.transform.localPosition.x, backHead.transform.localPosition.y, frontZ);
                else
                    backHead.transform.localPosition = new Vector3(backHead.transform.localPosition.x, backHead.transform.localPosition.y, backZ);
            }
        }
    }

    public void showSpineHead(string affector)
    {
        // The flag is set first so the next Update does not turn the sprites back on.
        spineHead = true;
        if (usingLayeredHeads)
        {
            talkHead.enabled = false;

            if (quarterHead != null)
            {
                quarterHead.enabled = false;
            }
            if (backHead != null)
            {
                backHead.enabled = false;
            }
        }
    }

    public void hideSpineHead(string affector)
    {
        spineHead = false;
        // swapHeads runs right away, so the layered sprite for the current headstate reappears
        // without waiting a frame.
        swapHeads();
    }

    public void swapHeads()
    {
        if (talkHead != null)
        {
            // Refetched on each call, so it follows whichever renderer talkHead holds; it keeps
            // its last value when talkHead is null.
            FBHanimator = talkHead.transform.GetComponent<Animator>();
        }
        

        if (usingLayeredHeads == true && spineHead == false)
        {
            if (headstate == HeadState.front)
            {
                talkHead.enabled = true;

                if (quarterHead != null)
                {
                    quarterHead.enabled = false;
                }
                if (backHead != null)
                {
                    backHead.enabled = false;
                }

              // Captured before any change so the non-front branch can store the animated sprite
              // as frontSprite.
              Sprite currentTalkHead = talkHead.sprite;
              if (usingFrontHeads)
              {
                  // The character must have a CharacterHeading and, for heading 4, a
                  // TalkStateAnimator; only heading 4 uses the fixed mood sprites.
                  CharacterHeading direction = character.GetComponent<CharacterHeading>();
                  if (direction.heading == 4)
                  {
                      // Disabling the animator stops it from driving the talk sprite, so the mood
                      // sprite assigned below stays; this needs FBHanimator to have been found on
                      // talkHead.
                      FBHanimator.enabled = false;
                      string emotion = character.GetComponent<TalkStateAnimator>().currentMoodString;
                      // Matches are exact and case-sensitive: "Happy" selects frontHeads.Happy,
                      // while "happy" matches nothing and reuses the previous frontSprite.
                      if (emotion == "Neutral")
                      {
                          frontSprite = frontHeads.Neutral;
                      }
                      if (emotion == "Thinking")
                      {
                          frontSprite = frontHeads.Thinking;
                      }
                      if (emotion == "Happy")
                      {
                          frontSprite = frontHeads.Happy;
                      }
                      if (emotion == "Excited")
                      {
                          frontSprite = frontHeads.Excited;
                      }
                      if (emotion == "Intrigued")
                      {
                          frontSprite = frontHeads.Intrigued;
                      }
                      if (emotion == "Relieved")
                      {
                          frontSprite = frontHeads.Relieved;
                      }
                      if (emotion == "Sad")
                      {
                          frontSprite = frontHeads.Sad;
                      }
                      if (emotion == "Confused")
                      {
                          frontSprite = frontHeads.Confused;
                      }
                      if (emotion == "Scared")
                      {
                          frontSprite = frontHeads.Scared;
                      }
                      if (emotion == "Suspicious")
                      {
                          frontSprite = frontHeads.Suspicious;
                      }
                      if (emotion == "Angry")
                      {
                          frontSprite = frontHeads.Angry;
                      }
                      talkHead.sprite = frontSprite;
                  }
                  else
                  {
                      // Other headings re-enable the animator and leave talkHead.sprite as the
                      // animator sets it.
                      FBHanimator.enabled = true;
                      frontSprite = currentTalkHead;
                  }
              }
            }

            // Each head state enables one renderer and disables the others, skipping optional
            // heads that are null.
            if (headstate == HeadState.quarter)
            {
                talkHead.enabled = false;

                if (quarterHead != null)
                {
                    quarterHead.enabled = true;
                }
                if (backHead != null)
                {
                    backHead.enabled = false;
                }

            }

            if (headstate == HeadState.back)
            {
                talkHead.enabled = false;

                if (quarterHead != null)
                {
                    quarterHead.enabled = false;
                }
                if (backHead != null)
                {
                    backHead.enabled = true;
                }
            }
        }
    }
}
