/*
 * Plays a looping tutorial in which a finger taps an item and drags it horizontally, then
 * vertically, showing an arrow for each drag. The item mirrors on X and then on Y. The sequence is
 * built once, cached in seq, resumed on each enable, and paused by its "Howto" id on disable.
 */
using UnityEngine;
using DG.Tweening;

public class HowTo2 : MonoBehaviour {

    [SerializeField]
    Transform finger2;

    [SerializeField]
    UISprite circleSP2;

    [SerializeField]
    Transform HowtoTrans2;

    [SerializeField]
    Transform[] HowtoPointTrans2;

    [SerializeField]
    GameObject arrowH;
    [SerializeField] 
    GameObject arrowV;

    [SerializeField]
    Sequence seq;

	void OnEnable () {
        HowTo();
	}

    void OnDisable() {
        // The "Howto" id is shared with HowTo0 and HowTo1, so this pauses their sequences as well.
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

            // The world position at build time is where the finger returns at the end of each
            // loop.
            Vector3 defo_position = finger2.position;

            // The finger moves to the item and presses it, then goes to point 2, where the circle
            // turns yellow and the horizontal arrow appears.
            seq.Append(finger2.DOMove(HowtoTrans2.position, 0.35f))
               .Append(finger2.DOScale(0.9f, 0.1f).SetEase(Ease.OutSine)
                               .SetDelay(0.5f).OnComplete(() => finger2.setScaleXYZ(1.0f)))
               .Append(HowtoTrans2.DOScale(1.1f, 0.1f).SetEase(Ease.OutSine))
               .Append(finger2.DOMove(HowtoPointTrans2[2].position, 0.35f).SetDelay(0.5f)
                              .OnComplete(() => {                                                    
                                                    circleSP2.color = Color.yellow;
                                                    arrowH.SetActive(true);
                                                }))

               .Append(finger2.DOMove(HowtoPointTrans2[4].position, 0.35f).SetDelay(0.5f)
                              .OnComplete(() => {   circleSP2.color = Color.white;
                                                    // The joined DOScaleX(-1.1f) runs alongside the move
                                                    // to point 4 and mirrors the item horizontally while
                                                    // the arrow is hidden.
                                                    arrowH.SetActive(false);
                                                }))
               .Join(HowtoTrans2.DOScaleX(-1.1f, 0.075f).SetDelay(0.25f))
               .Append(finger2.DOMove(HowtoPointTrans2[1].position, 0.35f).SetDelay(0.5f)
                              .OnComplete(() =>
                                {
                                    // This opens the vertical drag, which goes from point 1 to
                                    // point 3.
                                    circleSP2.color = Color.yellow;
                                    arrowV.SetActive(true);
                                }))
               .Append(finger2.DOMove(HowtoPointTrans2[3].position, 0.35f).SetDelay(0.5f)
                              .OnComplete(() =>
                                {
                                    // The joined DOScaleY(-1.1f) mirrors the item vertically
                                    // during this move. The final setScaleXYZ(1.1f) clears both
                                    // flips before the next loop.
                                    circleSP2.color = Color.white;
                                    arrowV.SetActive(false);
                                }))
               .Join(HowtoTrans2.DOScaleY(-1.1f, 0.075f).SetDelay(0.25f))
               .Append(finger2.DOMove(defo_position, 0.05f).SetDelay(1.0f)
                              .OnComplete(() => HowtoTrans2.setScaleXYZ(1.1f))
                              )
               .SetDelay(1.0f)
               .SetLoops(-1).SetId("Howto");
            }
    }
}
