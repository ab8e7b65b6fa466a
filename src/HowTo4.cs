/*
 * Loops a tutorial animation in which six items fly in pairs to their local origin while growing
 * to full size, and each pair is followed by a pallet popping in and a star pulsing. After the
 * third pair, all three stars pulse together and the peases group shrinks to nothing. The sequence
 * is built on the first enable and cached in seq, later enables resume it, and OnDisable pauses
 * every tween tagged "Howto". With infinite loops, each cycle replays from the start values the
 * tweens first recorded, which returns the items to where they began.
 */
using UnityEngine;
using DG.Tweening;
public class HowTo4 : MonoBehaviour
{
    [SerializeField] private Transform[] HowToTrans4,Pallets,star;
    [SerializeField] private Transform peases;

    /// <summary>
    /// Kept so that a later enable resumes this sequence rather than building a second looping one.
    /// </summary>
    [SerializeField] private Sequence seq;

    private void OnEnable()
    {
        HowTo();
    }

    private void OnDisable()
    {
        // The id is shared, so this also pauses the sequences of any other component tagged
        // "Howto".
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
            seq.Append(HowToTrans4[0].DOScale(Vector3.one, 0.5f))
                .Join(HowToTrans4[0].DOLocalMove(Vector2.zero, 0.35f))
                .Append(HowToTrans4[1].DOScale(Vector3.one, 0.5f).SetDelay(0.25f))
                .Join(HowToTrans4[1].DOLocalMove(Vector2.zero, 0.35f))

                .Append(Pallets[0].DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack))
                .Join(star[0].DOScale(Vector3.one * 1.25f, 0.1f).SetEase(Ease.OutBack).OnComplete(() => {
                    // The 1.25 pop ends with setScaleXYZ(1f) on the star, so the joint pulse near
                    // the end starts from the same size.
                    star[0].setScaleXYZ(1f);
                }))

                .Append(HowToTrans4[2].DOScale(Vector3.one, 0.5f).SetDelay(0.5f))
                .Join(HowToTrans4[2].DOLocalMove(Vector2.zero, 0.35f))
                .Append(HowToTrans4[3].DOScale(Vector3.one, 0.5f).SetDelay(0.25f))
                .Join(HowToTrans4[3].DOLocalMove(Vector2.zero, 0.35f))


                .Append(Pallets[1].DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack))
                .Join(star[1].DOScale(Vector3.one * 1.25f, 0.1f).SetEase(Ease.OutBack).OnComplete(() => {
                    star[1].setScaleXYZ(1f);
                }))

                .Append(HowToTrans4[4].DOScale(Vector3.one, 0.5f).SetDelay(0.5f))
                .Join(HowToTrans4[4].DOLocalMove(Vector2.zero, 0.35f))
                .Append(HowToTrans4[5].DOScale(Vector3.one, 0.5f).SetDelay(0.25f))
                .Join(HowToTrans4[5].DOLocalMove(Vector2.zero, 0.35f))


                .Append(Pallets[2].DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack))
                .Join(star[2].DOScale(Vector3.one * 1.25f, 0.1f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    star[2].setScaleXYZ(1f);
                }))
                .Append(star[0].DOScale(Vector3.one * 1.25f, 0.1f).SetEase(Ease.OutBack).SetDelay(0.5f))
                .Join(star[1].DOScale(Vector3.one * 1.25f, 0.1f).SetEase(Ease.OutBack))
                .Join(star[2].DOScale(Vector3.one * 1.25f, 0.1f).SetEase(Ease.OutBack))
                .Append(peases.DOScale(Vector3.zero, 0.25f).SetEase(Ease.OutBack).SetDelay(0.25f))

                .OnComplete(() => {
                    star[0].setScaleXYZ(1f);
                    star[1].setScaleXYZ(1f);
                    star[2].setScaleXYZ(1f);
                })
                .SetDelay(1f).SetLoops(-1).SetId("Howto");
        }
    }
}
