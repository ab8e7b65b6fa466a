/*
 * Plays a looping tutorial in which a finger sprite presses two items in turn and carries each to
 * its target point. The DOTween sequence is built on the first enable and cached in seq. Later
 * enables resume it with Play, and OnDisable pauses it by its shared "Howto" id.
 */
using UnityEngine;
using DG.Tweening;

public class HowTo0 : MonoBehaviour {


    [SerializeField]
    Transform finger0;

    [SerializeField]
    Transform[] HowtoTrans0;

    [SerializeField]
    Transform[] HowtoPointTrans0;

    [SerializeField]
    Sequence seq;

	void OnEnable () {
        HowTo();
	}

    void OnDisable() {
        // Pausing by id affects every tween tagged "Howto", so disabling this panel also pauses
        // the HowTo1 and HowTo2 sequences if they exist.
        DOTween.Pause("Howto");
    }

    void HowTo()
    {
        // SetLoops(-1) means the sequence never completes, so the cached reference can be resumed
        // instead of rebuilt.
        if (seq != null)
        {
            seq.Play();
        }
        else
        {
            seq = DOTween.Sequence();

            // Captured once at build time: the finger returns here at the end of every loop, and
            // OnStepComplete then snaps it to item 0's current position.
            Vector3 defo_position = HowtoTrans0[0].position;

            // Each press scales the finger to 0.9 and resets it to 1. The pressed item pops to 1.1
            // and becomes the finger's parent, so the finger travels with the item to its point.
            seq.Append(finger0.DOScale(0.9f, 0.1f).SetEase(Ease.OutSine)
                               .OnComplete(()=>finger0.setScaleXYZ(1.0f)))
               .Append(HowtoTrans0[0].DOScale(1.1f, 0.1f).SetEase(Ease.OutSine)
                                     .OnComplete(()=>finger0.parent = HowtoTrans0[0]))
               .Append(HowtoTrans0[0].DOMove(HowtoPointTrans0[0].position, 0.35f)
                                     .OnComplete(() =>{
                                                            // Reparenting to HowtoTrans0[2] detaches the finger
                                                            // so that the next DOMove moves it alone. Resetting
                                                            // the scale undoes the 1.1 pop.
                                                            finger0.parent = HowtoTrans0[2];
                                                            HowtoTrans0[0].setScaleXYZ(1.0f);}).SetDelay(0.25f))
               .Append(finger0.DOMove(HowtoTrans0[1].position, 0.35f).SetDelay(0.5f))
               .Append(finger0.DOScale(0.9f, 0.1f).SetEase(Ease.OutSine)
                               .OnComplete(()=>finger0.setScaleXYZ(1.0f)).SetDelay(0.25f))
               .Append(HowtoTrans0[1].DOScale(1.1f, 0.1f).SetEase(Ease.OutSine)
                                     .OnComplete(()=>finger0.parent = HowtoTrans0[1]))
               .Append(HowtoTrans0[1].DOMove(HowtoPointTrans0[1].position, 0.35f).SetDelay(0.25f)
                                     .OnComplete(() => {
                                                            finger0.parent = HowtoTrans0[2];
                                                            HowtoTrans0[1].setScaleXYZ(1.0f);}))
               .Append(finger0.DOMove(defo_position, 0.35f).SetDelay(0.5f))
               .SetDelay(0.5f)
               .OnStepComplete(()=>finger0.position = HowtoTrans0[0].position)
               .SetLoops(-1).SetId("Howto");
            }
    }
}
