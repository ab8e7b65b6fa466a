/*
 * Loops a tutorial animation in which a finger sprite taps a piece and turns it a quarter turn.
 * The finger then moves between two points while an arrow shows and the piece flips vertically.
 * The DOTween sequence is built once on the first enable and kept in seq, later enables resume it,
 * and OnDisable pauses it by the "Howto" id.
 */
using UnityEngine;
using DG.Tweening;
public class HowTo3 : MonoBehaviour
{
    [SerializeField] private Transform finger3, HowtoTrans3;
    [SerializeField] private UISprite circleSP3;
    [SerializeField] private Transform[] HowtoPointTrans3;
    [SerializeField] private GameObject arrowH;

    /// <summary>
    /// Cached so that re-enabling resumes the same looping sequence instead of stacking a second
    /// one.
    /// </summary>
    [SerializeField] private Sequence seq;

    private void OnEnable()
    {
        HowTo();
    }

    private void OnDisable()
    {
        // The id is shared, so this pauses every tween tagged "Howto", including those of other
        // components.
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
            // Captured in world space on the first build. The last zero-length step snaps the
            // finger back here so each loop starts from the same spot.
            Vector3 defo_position = finger3.position;

            seq
                /////----- 1
                .Append(finger3.DOMove(HowtoTrans3.position, 0.35f))
                .Append(finger3.DOScale(0.9f, 0.1f).SetEase(Ease.OutBack).SetDelay(0.5f).OnComplete(() => {
                    finger3.setScaleXYZ(1f);
                }))
                .Append(HowtoTrans3.DOScale(Vector3.one * 1.1f, 0.1f).SetEase(Ease.OutBack))
                .Append(finger3.DOMove(HowtoPointTrans3[2].position, 0.35f).SetDelay(0.5f).OnComplete(() =>
                {
                    // While parented to the piece, the finger turns with it through the 90 degree
                    // rotation that follows.
                    finger3.parent = HowtoTrans3;
                    circleSP3.color = Color.yellow;
                })).Append(HowtoTrans3.DOLocalRotate(new Vector3(0, 0, 90), 0.5f).SetDelay(0.25f).OnComplete(() =>
                {
                    // Detached again because the following moves target world positions and must
                    // not follow the piece.
                    finger3.parent = HowtoTrans3.parent;
                    circleSP3.color = Color.white;
                }))
                /////----- 2
                .Append(finger3.DOMove(HowtoPointTrans3[4].position, 0.35f).SetDelay(0.5f).OnComplete(() =>
                {
                    circleSP3.color = Color.yellow;
                    arrowH.SetActive(true);
                })).Append(finger3.DOMove(HowtoPointTrans3[2].position, 0.35f).SetDelay(0.5f).OnComplete(() =>
                {
                    circleSP3.color = Color.white;
                    arrowH.SetActive(false);
                })).Join(HowtoTrans3.DOScaleY(-1.1f, 0.075f).SetDelay(0.25f))
                /////----- 3
                .Append(finger3.DOMove(defo_position, 0f).SetDelay(1f)).SetDelay(1f).SetLoops(-1).SetId("Howto");
        }
    }
}
