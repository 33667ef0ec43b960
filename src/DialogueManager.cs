using UnityEngine;

/// <summary>
/// Runs one spoken line at a time: the text shows for the line's duration (scaled time), then the
/// line's onDone is called. A new line replaces the running one, whose onDone is still called.
/// A line started while DialogueNotPausingGame is false pauses the game: it holds a TouchManager
/// input token, released at the end of the frame the line ends in, so the tap that interrupts a
/// line does not also pick an object.
/// </summary>
public class DialogueManager : MonoBehaviour
{
    public static DialogueManager instance { get; private set; }

    /// <summary>
    /// Optional label the running line is written to.
    /// </summary>
    public UILabel label;

    public string currentLine { get; private set; }
    public Character currentSpeaker { get; private set; }

    /// <summary>
    /// Read live by TouchManager: while true a tap does not interrupt the running line.
    /// </summary>
    public bool DialogueNotPausingGame { get; set; }

    public bool IsRunningDialouge
    {
        get { return currentDialogue != null; }
    }

    Dialogue currentDialogue;
    float endTime;
    bool pausing;
    System.Action onDone;
    TokenCounter.Token inputToken;

    void Awake()
    {
        instance = this;
    }

    public void RunDialogue(Character speaker, Dialogue dialogue, System.Action onDone)
    {
        EndLine();
        if (dialogue == null)
        {
            if (onDone != null)
            {
                onDone();
            }
            return;
        }

        currentDialogue = dialogue;
        currentSpeaker = speaker;
        currentLine = dialogue.text;
        endTime = Time.time + dialogue.duration;
        this.onDone = onDone;

        if (label != null)
        {
            label.text = currentLine;
        }
        DuckMusic(true);
        if (!string.IsNullOrEmpty(dialogue.mood) && speaker != null)
        {
            TalkStateAnimator talk = speaker.GetComponent<TalkStateAnimator>();
            if (talk != null)
            {
                talk.currentMoodString = dialogue.mood;
            }
        }
        pausing = !DialogueNotPausingGame;
        if (pausing && inputToken == null && TouchManager.instance != null)
        {
            inputToken = TouchManager.instance.disabledTokenCounter.AddToken();
        }
    }

    /// <summary>
    /// Ends the running line now and calls its onDone.
    /// </summary>
    public void Interrupt()
    {
        EndLine();
    }

    void Update()
    {
        if (IsRunningDialouge && Time.time >= endTime)
        {
            EndLine();
        }
    }

    void LateUpdate()
    {
        if (inputToken != null && (!IsRunningDialouge || !pausing))
        {
            TouchManager.instance.disabledTokenCounter.RemoveToken(inputToken);
            inputToken = null;
        }
    }

    void DuckMusic(bool ducked)
    {
        if (MusicController.playingInstance != null)
        {
            MusicController.playingInstance.MusicDucked = ducked;
        }
    }

    void EndLine()
    {
        if (!IsRunningDialouge)
        {
            return;
        }
        System.Action done = onDone;
        currentDialogue = null;
        currentSpeaker = null;
        currentLine = null;
        onDone = null;
        if (label != null)
        {
            label.text = string.Empty;
        }
        DuckMusic(false);
        if (done != null)
        {
            done();
        }
    }
}
