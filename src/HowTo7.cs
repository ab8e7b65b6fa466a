/*
 * Plays a looping tutorial hint: a finger moves onto a button, both shrink as if pressed and
 * spring back, then the finger fades out. The sequence is built once, after the first frame ends,
 * and tagged "Howto". Disabling the object pauses every tween with that id, and enabling it again
 * resumes the same sequence.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HowTo7 : MonoBehaviour {
    
    [SerializeField] Transform finger;
    [SerializeField] Transform btn;
    [SerializeField] UISprite fingerSP;

    [SerializeField] Sequence seq;

    IEnumerator Start() {
        yield return new WaitForEndOfFrame();
        HowTo();
    }

    void OnEnable() {
        // On the first enable the sequence does not exist yet, because Start has not run, so only
        // later enables replay it.
        if (seq != null) {
            HowTo();
        }
    }

    void OnDisable() {
        DOTween.Pause("Howto");
    }

    void HowTo() {
        if (seq != null) {
            seq.Play();
        } else {
            seq = DOTween.Sequence()
                .Append(finger.DOMove(btn.position, 0.75f))
                .Append(finger.DOScale(0.9f, 0.1f).SetEase(Ease.OutBack).SetDelay(0.5f).OnComplete(() => finger.setScaleXYZ(1)))
                .Join(btn.DOScale(0.9f, 0.1f).SetEase(Ease.OutBack).SetDelay(0.2f).OnComplete(() => btn.setScaleXYZ(1)))
                .Append(DOTween.ToAlpha(() => fingerSP.color, color => fingerSP.color = color, 0, 1f))
                .SetDelay(1f)
                .SetLoops(-1)
                .SetId("Howto");
        }
    }
}
