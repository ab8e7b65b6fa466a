/*
 * Loops a tutorial animation in which a finger taps a button, then the alph sprite fades out while
 * three pieces fly to their local origin and shrink to 0.35, and finally the pieces group scales
 * to zero. Building waits for Start after one frame, OnEnable only resumes an existing sequence,
 * and OnDisable pauses by the "Howto" id.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
public class HowTo6 : MonoBehaviour
{
    [SerializeField] private Transform[] piece;
    [SerializeField] private Transform finger, btn, pieces;

    [SerializeField] private UISprite alph;

    [SerializeField] private Sequence seq;
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        HowTo();
    }

    private void OnEnable()
    {
        // seq is null on the first activation because OnEnable precedes Start, so Start does the
        // first build.
        if (seq != null)
        {
            HowTo();
        }
    }

    private void OnDisable()
    {
        DOTween.Pause("Howto");
    }

    private void HowTo()
    {
        if (seq != null)
        {
            seq.Play();
        }
        else
        {
            seq = DOTween.Sequence();
            seq.Append(finger.DOMove(btn.position, 0.75f))
                .Append(finger.DOScale(0.9f, 0.1f).SetDelay(0.5f).SetEase(Ease.OutBack).OnComplete(() => {
                    finger.setScaleXYZ(1f);
                }))
                .Join(btn.DOScale(0.9f, 0.1f).SetDelay(0.2f).SetEase(Ease.OutBack).OnComplete(() => {
                    btn.setScaleXYZ(1f);
                }))
                .Append(DOTween.ToAlpha(() => alph.color, color => alph.color = color, 0f, 0.5f))
                .Join(piece[0].DOLocalMove(Vector2.zero, 0.35f))
                .Join(piece[0].DOScale(Vector3.one *0.35f, 0.35f).SetEase(Ease.OutBack))
                .Join(piece[1].DOLocalMove(Vector2.zero, 0.35f))
                .Join(piece[1].DOScale(Vector3.one * 0.35f, 0.35f).SetEase(Ease.OutBack))
                .Join(piece[2].DOLocalMove(Vector2.zero, 0.35f))
                .Join(piece[2].DOScale(Vector3.one * 0.35f, 0.35f).SetEase(Ease.OutBack))


                .SetLoops(-1).SetDelay(1f).SetId("Howto").OnStepComplete(() => {
                    
                    // Called at the end of each loop, after pieces has shrunk to zero, so the
                    // group is full size again when the next cycle begins.
                    pieces.setScaleXYZ(1f);
                }).Append(pieces.DOScale(Vector3.zero, 0.5f).SetDelay(1f).SetEase(Ease.OutBack));
        }
    }

   
}
