/*
 * On the first entry of the tagged object, destroys the ChaseProgressManager component. It then
 * eases the shared scroll speed down along speedDecrease. Movers found by tag at that moment are
 * pushed sideways by the speed the scroll has lost: the speed-up group moves right and the
 * slow-down group moves left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ChaseSequence;

public class ChaseSlowdownScroll : MonoBehaviour
{
    public string tagToTriggerOn = "Geoff";
    public string[] tagsOfmoversToSpeedUp;
    public string[] tagsOfmoversSpeedSlowDown;
    public AnimationCurve speedDecrease;
    bool hasBeenHit;
    float horizontalSpeed;
    List<ChaseCharacterMover> moversToSpeedUp = new List<ChaseCharacterMover>();
    List<ChaseCharacterMover> moversToSlowDown = new List<ChaseCharacterMover>();
    float baseSpeed = 5f;

    void Update()
    {
        if (hasBeenHit)
        {
            foreach (ChaseCharacterMover mover in moversToSpeedUp) {
                // With horizontalSpeed 0.6 and baseSpeed 5, a mover travels 3 units per second.
                mover.transform.Translate(Vector3.right * horizontalSpeed * baseSpeed * Time.deltaTime);
            }
            foreach (ChaseCharacterMover mover in moversToSlowDown) {
                mover.transform.Translate(-(Vector3.right) * horizontalSpeed * baseSpeed * Time.deltaTime);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // hasBeenHit makes only the first entry count.
        if (other.tag == tagToTriggerOn && !hasBeenHit)
        {
            // Destroying the component rather than its object also stops its running coroutines.
            Destroy(ChaseProgressManager.instance);
            StartCoroutine(WaitThenGotoNextScene());
            foreach (string tag in tagsOfmoversToSpeedUp){
                GameObject otherGameObject = GameObject.FindGameObjectWithTag(tag);
                print(otherGameObject.name);
                moversToSpeedUp.Add(GameObject.FindGameObjectWithTag(tag).GetComponent<ChaseCharacterMover>());
            }
            foreach(string tag in tagsOfmoversSpeedSlowDown){
                moversToSlowDown.Add(GameObject.FindGameObjectWithTag(tag).GetComponent<ChaseCharacterMover>());
            }
            hasBeenHit = true;
        }
    }

    IEnumerator WaitThenGotoNextScene()
    {
        // Captures the speed at the moment of entry so the curve scales from it.
        float speed = ChaseSpeedController.instance.speed;

        print("start Speed : " + speed);

        yield return StartCoroutine(pTween.To(speedDecrease.lastTime(), 0, speedDecrease.lastTime(), (t) =>
        {
            // The two values always sum to the start speed. A start of 2 with a curve value of
            // 0.25 gives a scroll speed of 0.5 and a sideways speed of 1.5.
            ChaseSpeedController.instance.speed =  speed * speedDecrease.Evaluate(t);
            horizontalSpeed = speed * (1 - speedDecrease.Evaluate(t));
        }));
    }
}
