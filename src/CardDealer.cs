/*
 * Plays queued card-deal animations. A single UI card image flies from startPos to each queued
 * target along an eased path with an arc, one request at a time. Animate only enqueues. Update
 * starts the next item when nothing is animating, building fresh x and y curves, and PlayAnimation
 * advances them until duration elapses, then hides the image and resets the dealt card's rotation.
 * The end-turn button stays disabled while an animation runs, and is re-enabled on the first idle
 * frame with an empty queue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardDealer : MonoBehaviour
{
    [SerializeField] float duration = 1f;
    [SerializeField] float parabelHeight = 50f;
    [SerializeField] Vector2 startPos;
    [SerializeField] Vector2 targetPos;
    [SerializeField] RectTransform cardTransform;
    [SerializeField] Button endTurnButton;
    AnimationCurve[] animationCurve2D;
    float time;
    Queue<KeyValuePair<Vector2, Transform>> queue = new Queue<KeyValuePair<Vector2, Transform>>();
    bool animate = false;
    Transform currentCard;
    Vector2 middlePoint = Vector2.zero;

    void Update()
    {
        if (animate)
        {
            PlayAnimation();
            return;
        }
        if(queue.Count > 0)
        {
            var item = queue.Dequeue();
            targetPos = item.Key;
            currentCard = item.Value;
            // Longer flights get shorter durations that approach 0.4 s: a 10-unit flight lasts 0.1
            // + 0.4 = 0.5 s, and a 2-unit flight lasts 0.9 s.
            duration = 1 / Vector2.Distance(startPos,targetPos) + 0.4f;
            cardTransform.gameObject.SetActive(true);
            // The curves are built after duration is set because their end keys sit at time
            // duration.
            animationCurve2D = CreateAnimationCurve2D();
            time = 0f;
            animate = true;
            endTurnButton.interactable = false;
            return;
        }
        endTurnButton.interactable = true;
    }

    void PlayAnimation()
    {
        endTurnButton.interactable = false;
        UpdatePosition(time);
        time += Time.deltaTime;

        // Until duration passes the card keeps moving. After that it snaps back to startPos and
        // hides, ready for the next queued item.
        if (time < duration)
            return;

        if (cardTransform != null)
            cardTransform.position = startPos;

        if (cardTransform != null)
            cardTransform.gameObject.SetActive(false);

        if (currentCard != null)
            currentCard.rotation = Quaternion.identity;

        animate = false;
    }

    /// <summary>
    /// The target for the card to animate to
    /// </summary>
    /// <param name="target"></param>
    public void Animate(Vector2 target, Transform card)
    {
        // Requests are only queued here; Update starts them one at a time.
        queue.Enqueue(new KeyValuePair<Vector2, Transform>(target, card));
    }

    void UpdatePosition(float value)
    {
        Vector2 pos = new Vector2(animationCurve2D[0].Evaluate(value), animationCurve2D[1].Evaluate(value));
        if (cardTransform != null)
            cardTransform.position = pos;
    }

    AnimationCurve[] CreateAnimationCurve2D()
    {
        var curves = new AnimationCurve[]
        {
            AnimationCurve.EaseInOut(0f, startPos.x, duration, targetPos.x),
            AnimationCurve.EaseInOut(0f, startPos.y, duration, targetPos.y)
        };

        // A middle key lifts the y curve by parabelHeight above its eased midpoint, turning the
        // straight ease into an arc. For example, y going from 0 to 100 with height 50 passes
        // through 100 at half time.
        float peak = curves[1].Evaluate(duration / 2);
        curves[1].AddKey(duration / 2, peak + parabelHeight);

        return curves;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.magenta;
        // Editor preview of the arc: two lines through the start-target midpoint raised by
        // parabelHeight.
        middlePoint = new Vector2((startPos.x + targetPos.x) / 2, (startPos.y + targetPos.y) / 2);
        middlePoint.y += parabelHeight;
        Gizmos.DrawLine(startPos, middlePoint);
        Gizmos.DrawLine(middlePoint, targetPos);
    }

}
