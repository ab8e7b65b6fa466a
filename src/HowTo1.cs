/*
 * Plays a looping tutorial in which a finger taps an item, drags to a point, and swings the item
 * left and right. The sequence is built once, cached in seq, resumed with Play on each enable, and
 * paused by its "Howto" id on disable.
 */
using UnityEngine;
using DG.Tweening;

public class HowTo1 : MonoBehaviour {

    [SerializeField]
    Transform finger1;

    [SerializeField]
    UISprite circleSP1;

    [SerializeField]
    Transform HowtoTrans1;

    [SerializeField]
    Transform HowtoPointTrans1;

    [SerializeField]
    Sequence seq;

	void OnEnable () {
        HowTo();
	}

    void OnDisable() {
        // This id is shared with the other HowTo panels, so their sequences pause too.
        DOTween.Pause("Howto");
    }

    void HowTo()
    {
        if (seq != null)
        {
            seq.Play();
        }
        else
        {
            seq = DOTween.Sequence();

            // The finger's world position at build time, reused as its return point on every loop.
            Vector3 defo_position = finger1.position;

            // The 0.9 scale pulse mimics a press. The item then pops to 1.1 before the finger
            // moves to the point.
            seq.Append(finger1.DOMove(HowtoTrans1.position, 0.35f))
               .Append(finger1.DOScale(0.9f, 0.1f).SetEase(Ease.OutSine)
                               .SetDelay(0.5f).OnComplete(() => finger1.setScaleXYZ(1.0f)))
               .Append(HowtoTrans1.DOScale(1.1f, 0.1f).SetEase(Ease.OutSine))
               .Append(finger1.DOMove(HowtoPointTrans1.position, 0.35f).SetDelay(0.5f)
                              .OnComplete(() => {
                                                    // Parenting the finger to the item makes it follow
                                                    // the item's rotation to local Z 90 and then -90,
                                                    // while the circle stays yellow.
                                                    finger1.parent = HowtoTrans1;
                                                    circleSP1.color = Color.yellow;
                                                }))
               .Append(HowtoTrans1.DOLocalRotate(new Vector3(0, 0, 90), 0.5f).SetDelay(0.25f))
               .Append(HowtoTrans1.DOLocalRotate(new Vector3(0, 0, -90), 0.5f).SetDelay(0.25f)
                                  .OnComplete(() => circleSP1.color = Color.white))
               .Append(finger1.DOMove(defo_position, 0.05f).SetDelay(0.35f)
                              .OnComplete(() => finger1.parent = HowtoTrans1.parent))
               .SetDelay(1.0f)
               .SetLoops(-1).SetId("Howto");
            }
    }
}
