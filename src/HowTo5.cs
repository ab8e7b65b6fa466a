/*
 * Loops a tutorial animation in which a finger moves onto a button and taps it four times, and
 * each tap brings in the next hint at double size, which then settles to normal size. The pieces
 * group then shrinks away, and the step-complete callback hides the hints and restores pieces
 * before the next cycle. The sequence is first built in Start after one frame has ended, OnEnable
 * only resumes it once it exists, and OnDisable pauses by the shared "Howto" id.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
public class HowTo5 : MonoBehaviour
{
    [SerializeField] private Transform[] hints;
    [SerializeField] private Transform finger, btn,pieces;

    [SerializeField] private Sequence seq;
    /// <summary>
    /// Waiting for the end of the first frame means btn.position is read as the finger target only
    /// after that frame has run.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        HowTo();
    }
    private void OnEnable()
    {
        // On the first activation OnEnable runs before Start, so seq is still null here and
        // building is left to Start.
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
                .Append(finger.DOScale(0.9f, 0.1f).SetDelay(0.5f).SetEase(Ease.OutBack).OnComplete(()=> {
                    finger.setScaleXYZ(1f);
                }))
                .Join(btn.DOScale(0.9f, 0.1f).SetDelay(0.2f).SetEase(Ease.OutBack).OnComplete(() => {
                    btn.setScaleXYZ(1f);
                }))
                .Append(hints[0].DOScale(2f, 0.5f).OnComplete(() => {
                    // The hint is switched on only after its growth to 2 has run, so it appears at
                    // double size and then eases down to 1.
                    hints[0].gameObject.SetActive(true);
                })) .Append(hints[0].DOScale(1f, 0.5f).SetEase(Ease.OutBack))

                .Append(finger.DOScale(0.9f, 0.1f).SetDelay(0.5f).SetEase(Ease.OutBack).OnComplete(() => {
                    finger.setScaleXYZ(1f);
                }))
                .Join(btn.DOScale(0.9f, 0.1f).SetDelay(0.2f).SetEase(Ease.OutBack).OnComplete(() => {
                    btn.setScaleXYZ(1f);
                })).Append(hints[1].DOScale(2f, 0.5f).OnComplete(() => {
                    hints[1].gameObject.SetActive(true);
                })).Append(hints[1].DOScale(1f, 0.5f).SetEase(Ease.OutBack))

                .Append(finger.DOScale(0.9f, 0.1f).SetDelay(0.5f).SetEase(Ease.OutBack).OnComplete(() => {
                    finger.setScaleXYZ(1f);
                }))
                .Join(btn.DOScale(0.9f, 0.1f).SetDelay(0.2f).SetEase(Ease.OutBack).OnComplete(() => {
                    btn.setScaleXYZ(1f);
                })).Append(hints[2].DOScale(2f, 0.5f).OnComplete(() => {
                    hints[2].gameObject.SetActive(true);
                }))
                .Append(hints[2].DOScale(1f, 0.5f).SetEase(Ease.OutBack))

                .Append(finger.DOScale(0.9f, 0.1f).SetDelay(0.5f).SetEase(Ease.OutBack).OnComplete(() => {
                    finger.setScaleXYZ(1f);
                }))
                .Join(btn.DOScale(0.9f, 0.1f).SetDelay(0.2f).SetEase(Ease.OutBack).OnComplete(() => {
                    btn.setScaleXYZ(1f);
                })).Append(hints[3].DOScale(2f, 0.5f).OnComplete(() => {
                    hints[3].gameObject.SetActive(true);
                })).Append(hints[3].DOScale(1f, 0.5f).SetEase(Ease.OutBack))
                .SetLoops(-1).SetDelay(1f).SetId("Howto").OnStepComplete(()=> {
                    // Runs at the end of every loop cycle: it hides all hints so each tap reveals
                    // one again, and it undoes the final shrink of pieces.
                    foreach (var item in hints)
                    {
                        item.gameObject.SetActive(false);
                    }
                    pieces.setScaleXYZ(1f);
                }).Append(pieces.DOScale(Vector3.zero, 0.5f).SetDelay(1f).SetEase(Ease.OutBack));
        }
    }
}
