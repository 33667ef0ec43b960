/*
 * Makes the Gavin or Robot character selectable as an inventory item: tapping it selects the item
 * keyed by gavinItemKey, turns it and Bertram to face each other and plays a random select line.
 * Deselecting that item sets the character idle, plays a deny line unless RunDialogueOnDeselect
 * was cleared, resets that flag and raises deselectedGavin. Each key registers one static
 * instance, which Interaction uses when a Gavin or Robot item is deselected.
 */
using UnityEngine;

public class SelectGavinInteraction : Interaction
{
    public static SelectGavinInteraction gavinInstance { get; private set; }
    public static SelectGavinInteraction robotInstance { get; private set; }
    public bool RunDialogueOnDeselect { get; set; }

    public CharacterDialogueContainer dialogueContainer;

    public int gavinSelectResponseCount = 3;

    public string gavinItemKey = "Gavin";
    public string bertramCharacterName = "Bertram";
    public string selectCategoryName = "SelectResponses";
    public string denyCategoryName = "DenyResponses";

    private Character gavin;
    private Character bertram;
    private int selectcounter;
    private int denyCounter;

    public delegate void GavinDeselected();

    public event GavinDeselected deselectedGavin;

    // Use this for initialization
    void Awake()
    {
        // Only the keys "Gavin" and "Robot" get a static instance; a second object with the same
        // key replaces the first.
        if (gavinItemKey == "Gavin")
        {
            gavinInstance = this;
        }
        else if(gavinItemKey == "Robot")
        {
            robotInstance = this;
        }
        else
        {
            Debug.LogError("SelectGavinInteraction is being used with an unknown item. This is likely to result in undesired behaviour.");
        }
        RunDialogueOnDeselect = true;
    }

    void OnDestroy()
    {
        if (gavinItemKey == "Gavin")
        {
            gavinInstance = null;
        }
        else if (gavinItemKey == "Robot")
        {
            robotInstance = null;
        }
    }

    protected override void Start()
    {
        base.Start();
        // Integer Random.Range excludes the upper bound, so each counter starts between 0 and 999.
        selectcounter = Random.Range(0, 1000);
        denyCounter = Random.Range(0, 1000);

        gavin = CharacterManager.instance.GetCharacter(gavinItemKey);
        bertram = CharacterManager.instance.GetCharacter(bertramCharacterName);

        // The handler runs for every deselected item and filters by key itself.
        InventoryManager.instance.OnItemDeselected += OnItemDeselected;
    }

    override protected void DoInteraction()
    {
        InventoryManager.instance.SelectItem(gavinItemKey);
        base.DoInteraction();

        Vector2 dirToBertram = bertram.transform.GetPosition2D() - gavin.transform.GetPosition2D();
        gavin.characterHeading.SetHeading(UVector2.GetHeading(dirToBertram));
        gavin.characterHeading.flipBody();

        // The negated vector turns Bertram back toward the first character.
        bertram.characterHeading.SetHeading(UVector2.GetHeading(-dirToBertram));
        bertram.characterHeading.flipBody();

        DialogueManager.instance.DialogueNotPausingGame = true;

        if (dialogueContainer != null)
        {
            dialogueContainer.RunRandomDialogue(selectCategoryName);
            selectcounter++;
        }
    }

    void OnItemDeselected(InventoryItem item)
    {
        if (item.nameLocalisationKey == gavinItemKey)
        {
            if (gavin.animationController != null)
                gavin.animationController.ChangeState(CharacterAnimationState.Idle);

            // Interaction.HandleGavinItemTouchEnd clears this flag before deselecting when the
            // item was accepted, which suppresses the deny line; resetting it below makes the next
            // deselection speak again.
            if (RunDialogueOnDeselect)
            {
                RunDenyDialogue();
            }
            DialogueManager.instance.DialogueNotPausingGame = false;

            RunDialogueOnDeselect = true;
            if (deselectedGavin != null)
            {
                deselectedGavin();
            }
        }
    }

    void RunDenyDialogue()
    {
        DialogueManager.instance.DialogueNotPausingGame = true;

        if (dialogueContainer != null)
        {
            dialogueContainer.RunRandomDialogue(denyCategoryName);
            denyCounter++;
        }
    }

    protected override void DoInteractionAfterActivated()
    {
        DoInteraction();
    }    
}
