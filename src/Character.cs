using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The root of a walking character. Finds its parts on the same GameObject, runs its actions
/// through stateMachine, and saves its position, carry state and visibility.
/// </summary>
public class Character : SerialisationBehaviour
{
    [HideInInspector]
    public CharacterMover mover;
    [HideInInspector]
    public CharacterHeading characterHeading;
    [HideInInspector]
    public CharacterPerspectiveHandler perspectiveHandler;
    /// <summary>
    /// Null on characters without a CharacterAnimationController.
    /// </summary>
    [HideInInspector]
    public CharacterAnimationController animationController;
    public CharacterStateMachine stateMachine;

    /// <summary>
    /// Whether the character should be shown; saved. RuntimeVisible says whether it is shown now.
    /// </summary>
    public bool visible = true;
    public bool RuntimeVisible { get; private set; }

    [HideInInspector]
    public Vector3 lastActivePosition;
    [HideInInspector]
    public bool isCarrying;
    [HideInInspector]
    public string carrySpriteKey;
    [HideInInspector]
    public float carrySpriteScale = 1f;

    // Renderers that hiding turned off, so showing turns back on only those.
    private List<Renderer> hiddenRenderers = new List<Renderer>();

    private void Awake()
    {
        mover = GetComponent<CharacterMover>();
        characterHeading = GetComponent<CharacterHeading>();
        perspectiveHandler = GetComponent<CharacterPerspectiveHandler>();
        animationController = GetComponent<CharacterAnimationController>();
        stateMachine = new CharacterStateMachine(this);
        lastActivePosition = transform.position;
        RuntimeVisible = true;
    }

    public override void Start()
    {
        base.Start();
        ApplyVisibility();
    }

    /// <summary>
    /// Shows or hides the character's renderers. The GameObject stays active, so its scripts keep
    /// running.
    /// </summary>
    public void SetActive(bool active)
    {
        visible = active;
        ApplyVisibility();
    }

    private void ApplyVisibility()
    {
        if (visible == RuntimeVisible)
        {
            return;
        }
        if (visible)
        {
            foreach (Renderer r in hiddenRenderers)
            {
                if (r != null)
                {
                    r.enabled = true;
                }
            }
            hiddenRenderers.Clear();
        }
        else
        {
            foreach (Renderer r in GetComponentsInChildren<Renderer>())
            {
                if (r.enabled)
                {
                    r.enabled = false;
                    hiddenRenderers.Add(r);
                }
            }
        }
        RuntimeVisible = visible;
    }

    /// <summary>
    /// Says the line with no completion callback; SpeakCharacterAction is the form with one.
    /// </summary>
    public void RunDialogue(Dialogue dialogue)
    {
        if (DialogueManager.instance != null)
        {
            DialogueManager.instance.RunDialogue(this, dialogue, null);
        }
    }

    public override bool IsSingleInstance { get { return false; } }

    /// <summary>
    /// Tokens: position, carrying, carry sprite key, carry sprite scale, visible.
    /// </summary>
    protected override void DeserialiseTokens(string[] tokens)
    {
        // A walk already started on scene entry (arriving through a door) keeps its position.
        if (stateMachine.currentAction == null)
        {
            transform.SetPosition2D(SerialisationUtility.DeserialiseVector2(tokens[0]));
        }
        lastActivePosition = transform.position;
        isCarrying = SerialisationUtility.DeserialiseBool(tokens[1]);
        carrySpriteKey = tokens[2];
        carrySpriteScale = SerialisationUtility.DeserialiseFloat(tokens[3]);
        visible = SerialisationUtility.DeserialiseBool(tokens[4]);

        // The carried sprite is found again from its key, as SetCarryStateStoryEvent set it.
        Transform carrySprite = transform.Find("CarryObject/CarryObjectSprite");
        if (isCarrying && !string.IsNullOrEmpty(carrySpriteKey) && carrySprite != null)
        {
            SpriteReferenceList references = carrySprite.GetComponent<SpriteReferenceList>();
            if (references != null)
            {
                carrySprite.GetComponent<SpriteRenderer>().sprite = references.GetSprite(carrySpriteKey);
            }
            carrySprite.localScale = new Vector3(carrySpriteScale, carrySpriteScale, 1);
        }
    }

    public override void GetSerialisedString(StringBuilder sb)
    {
        sb.Append(SerialisationUtility.Serialise((Vector2)lastActivePosition));
        sb.Append(serialisationSeparator);
        sb.Append(SerialisationUtility.Serialise(isCarrying));
        sb.Append(serialisationSeparator);
        sb.Append(carrySpriteKey);
        sb.Append(serialisationSeparator);
        sb.Append(SerialisationUtility.Serialise(carrySpriteScale));
        sb.Append(serialisationSeparator);
        sb.Append(SerialisationUtility.Serialise(visible));
    }
}
