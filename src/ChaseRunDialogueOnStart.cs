/*
 * delay seconds after Start, plays a random dialogue from categoryName through the
 * CharacterDialogueContainer on this object.
 */
using UnityEngine;

public class ChaseRunDialogueOnStart : MonoBehaviour {

    public string categoryName;
    public float delay = 0.5f;

	void Start ()
	{
        Invoke("RunDialogue", delay);
	}

    void RunDialogue()
    {
        GetComponent<CharacterDialogueContainer>().RunRandomDialogue(categoryName);
    }
}
