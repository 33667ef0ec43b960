/*
 * Scores the chase as a dodge count kept between zero and dodgeCountToSucceed. The count rises by
 * onSuccessDodgeChange whenever the player goes a threshold time without a hit, and falls on hits.
 * When the count reaches either end and that event has a subscriber, the chase concludes and
 * onChaseSuccesful or onChaseFailed is raised; otherwise progress goes out as a 0..1 fraction.
 * Each new highest count picks the wave spawner's difficulty and sets the shared scroll speed. A
 * failure count carried over from a previous attempt scales hit penalties through
 * failedAttemptsCorelation, and after maxDurationTime the last difficulty is forced.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ChaseSequence;

public class ChaseProgressManager : MonoBehaviour {

    /// <summary>
    /// Gives the seconds without a hit that count as one dodge, evaluated at the count as a 0..1
    /// fraction of dodgeCountToSucceed.
    /// </summary>
    public AnimationCurve dodgeDurationThreshold;

    public int startDodgeCount = 5;
    public int dodgeCountToSucceed = 20;
    public int onSuccessDodgeChange = 3;
    public int onFailedDodgeChange = 1;
    public AnimationCurve speedVersusDodgeCount;
    public float maxDurationTime = 120f;
    public float durationBetweenPossibleFails = 3f;

    public AnimationCurve failedAttemptsCorelation;

    public event Action<float> onDodgeSuccesful;
    public event Action<float> onDodgeFailed;
    public event Action onChaseSuccesful;
    public event Action onChaseFailed;

    public float dodgeCount { get; private set; }
    public int TimesFailed { get; private set; }

    private bool canFail = true;

    [SerializeField]
    public ChaseObstacleCollision bertramObstacleCollision;

    public List<int> waveDifficultyDodgeChanges = new List<int>();

    private float normalizedDodgeCount { get { return dodgeCount / dodgeCountToSucceed; } }

    private bool reachedConclusion;
    /// <summary>
    /// Starts at 0, so the first change to any positive count counts as a new high.
    /// </summary>
    private float highestDodgeCount;

    public static ChaseProgressManager instance { get; private set; }

    public CharacterDialogueContainer bertramDialogueContainer;
    public CharacterDialogueContainer gavinDialogueContainer;
    const string dodgeSuccessDialogueKey = "DodgeSuccess";

    public float progress
    {
        get { return dodgeCount / dodgeCountToSucceed; }
    }



	void Awake () 
	{
        // Set in Awake so that other components can subscribe to this instance's events from their
        // Start.
        instance = this;
        dodgeCount = startDodgeCount;
	}

    void Start()
    {
        bertramObstacleCollision.OnHitBadCollider += OnHit;

        // A message left by a failed attempt carries its failure count, and it is destroyed once
        // read.
        ChaseFailureMessage message = ChaseFailureMessage.GetMessage();
        if (message != null)
        {
            TimesFailed = message.timesFailed;
            Destroy(message.gameObject);
        }
        else
        {
            TimesFailed = 0;
        }

        // The penalty is computed after TimesFailed is known. With onFailedDodgeChange 1 and a
        // curve value of 0.5 at two failures, each collision hit costs 0.5.
        adjustedDodgeFailChange = - onFailedDodgeChange * failedAttemptsCorelation.Evaluate(TimesFailed);

        // A zero change still applies the starting difficulty and speed, because the default start
        // of 5 is a new high over 0.
        ChangeDodgeCount(0);

        StartCoroutine(DodgeCountdown());
        StartCoroutine(EndChaseAfterTime());
    }

    private void OnHit()
    {
        // Resets the dodge timer even when the cooldown then ignores the failure.
        timeToDodgeSuccess = 0;
        DodgeFailed();
    }

    private float adjustedDodgeFailChange;

    float timeToDodgeSuccess;

    IEnumerator DodgeCountdown()
    {
        print("triggered countdown");
        while (true)
        {
            // The timer counts up each frame against a threshold that is evaluated again every
            // frame. With a threshold of 2, two unhit seconds give one dodge.
            timeToDodgeSuccess += Time.deltaTime;
            float threshold = dodgeDurationThreshold.Evaluate(normalizedDodgeCount);
            if (timeToDodgeSuccess > threshold)
            {
                timeToDodgeSuccess = 0;
                DodgeSuccessful();

                // Stops the loop without dialogue once this dodge has ended the chase.
                if (reachedConclusion) break;

                // The integer Range excludes 10, so Gavin speaks on 1 draw in 10 and Bertram on
                // the rest.
                if (UnityEngine.Random.Range(0, 10) == 0)
                {
                    gavinDialogueContainer.RunSequentialDialogue(dodgeSuccessDialogueKey);
                }
                else 
                {
                    bertramDialogueContainer.RunSequentialDialogue(dodgeSuccessDialogueKey);
                }
            }
            yield return 0;
        }
    }

    void DodgeSuccessful()
    {
        if (reachedConclusion) return;
        ChangeDodgeCount(onSuccessDodgeChange);
        
        // Exact equality works because the count is clamped. From 5 in steps of 3, the values run
        // 5, 8, 11, 14, 17, 20. With no subscriber, the step is reported as an ordinary dodge.
        if (dodgeCount == dodgeCountToSucceed && onChaseSuccesful != null)
        {
            reachedConclusion = true;
            onChaseSuccesful();
        }
        else
        {
            if (onDodgeSuccesful != null)
            {
                onDodgeSuccesful(dodgeCount / dodgeCountToSucceed);
            }
        }
    }

    /// <summary>
    /// Used by solid obstacles, whose amount is scaled by the failure curve. It shares the cooldown
    /// with collision hits but leaves the dodge timer running.
    /// </summary>
    public  void DodgeFailed(int amount)
    {
        if (reachedConclusion) return;
        if (!canFail) return;

        // For durationBetweenPossibleFails seconds, both overloads return early.
        StartCoroutine(DisableFailForSomeTime());

        ChangeDodgeCount(-amount * failedAttemptsCorelation.Evaluate(TimesFailed));

        // The clamp makes zero reachable exactly, and the message stores TimesFailed + 1 for the
        // next attempt.
        if (dodgeCount == 0 && onChaseFailed != null)
        {
            reachedConclusion = true;
            ChaseFailureMessage.CreateMessage(TimesFailed + 1);
            onChaseFailed();
        }
        else if (onDodgeFailed != null)
        {
            onDodgeFailed(dodgeCount/ dodgeCountToSucceed);
        }
    }

    void DodgeFailed()
    {
        if (reachedConclusion) return;
        if (!canFail) return;

        StartCoroutine(DisableFailForSomeTime());

        ChangeDodgeCount(adjustedDodgeFailChange);

        if (dodgeCount == 0 && onChaseFailed != null)
        {
            reachedConclusion = true;
            ChaseFailureMessage.CreateMessage(TimesFailed + 1);
            onChaseFailed();
        }
        else if (onDodgeFailed != null)
        {
            onDodgeFailed(dodgeCount / dodgeCountToSucceed);
        }
    }

    IEnumerator DisableFailForSomeTime()
    {
        canFail = false;
        yield return new WaitForSeconds(durationBetweenPossibleFails);
        canFail = true;
    }

    void ChangeDodgeCount(float amount)
    {
        // 19 + 3 gives 22, which is clamped to 20.
        dodgeCount += amount;
        dodgeCount = Mathf.Clamp(dodgeCount, 0, dodgeCountToSucceed);

        // Only a new highest count changes difficulty and speed, so losing dodges never lowers
        // them.
        if (highestDodgeCount < dodgeCount)
        {
            // Reads the list as ascending thresholds: every reached index is set in turn and the
            // loop stops at the first one above the count. With [0, 8, 15] and a count of 10,
            // difficulty 0 and then 1 are set.
            for (int i = 0; i < waveDifficultyDodgeChanges.Count; i++)
            {
                if (waveDifficultyDodgeChanges[i] <= dodgeCount)
                {
                    ChaseWaveSpawner.instance.SetDifficulty(i);
                }
                else
                {
                    break;
                }
            }

            highestDodgeCount = dodgeCount;
            ChaseSpeedController.instance.speed = speedVersusDodgeCount.Evaluate(dodgeCount);
        }
    }

    IEnumerator EndChaseAfterTime()
    {
        yield return new WaitForSeconds(maxDurationTime);
        print("ended chase");

        // Raising the high mark to the maximum keeps later count changes from overriding the
        // forced difficulty or the speed.
        highestDodgeCount = dodgeCountToSucceed;

        int difficulty = waveDifficultyDodgeChanges.Count - 1;
        ChaseWaveSpawner.instance.SetDifficulty(difficulty);
    }
}
