/*
 * Drives one item box in the box screen. setItem stores a random item and its sprite and rearms
 * the button. OpenBox grants the item and plays an opening sequence tagged with a per-box ID.
 * StopTween and later opens use that ID to kill a running sequence. A "new" mark pulses when the
 * item was not already owned.
 */
using UnityEngine;
using DG.Tweening;

public class BoxBtn : MonoBehaviour
{
    [SerializeField]
    public int boxNum;
    [SerializeField]
    UIButton boxBtn;
    [SerializeField]
    UISprite itemSp;
    [SerializeField]
    int itemID;
    [SerializeField]
    Transform newMark;
    [SerializeField]
    Transform newMarkSp;

    public void setItem(int id)
    {
        itemID = id;
        itemSp.spriteName = AppValue.Instance.GetItemSpriteName(id);
        Reset();
    }

    public void Reset()
    {
        // An enabled button counts as already reset, so calling this twice in a row, as setItem
        // after OnReset does, is harmless.
        if (boxBtn.isEnabled)
        {
            return;
        }
        boxBtn.isEnabled = true;
        itemSp.gameObject.SetActive(false);
        newMark.gameObject.SetActive(false);
    }

    public void StopTween()
    {
        if (DOTween.IsTweening("OpenBox" + boxNum))
        {
            DOTween.Kill("OpenBox" + boxNum);
        }
    }

    public void NotOpen()
    {
        transform.setScaleXY(0.5f);
        transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack).SetDelay(0.1f);
    }

    public void OpenBox()
    {
        // Ownership is read before AddItem, so the new mark reflects whether the item was owned
        // before this draw.
        bool isOwned = MakeOver.Instance.ConfirmOwnedItem(itemID);
        boxBtn.isEnabled = false;
        MakeOver.Instance.AddItem(itemID);
        Quest.Instance.OnBoxOpen();
        if (DOTween.IsTweening("OpenBox" + boxNum))
        {
            DOTween.Kill("OpenBox" + boxNum);
        }
        Sequence mySeq = DOTween.Sequence();
        // The tag must be unique per box through boxNum; otherwise StopTween on one box would kill
        // the others' sequences.
        mySeq.SetId("OpenBox" + boxNum);
        mySeq.Append(transform.DOScale(0.1f, 0.2f).SetEase(Ease.Linear).OnComplete(() => {
            itemSp.gameObject.SetActive(true);
        }));
        mySeq.Append(transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack).SetDelay(0.1f));
        if (!isOwned)
        {
            // This OnStart is attached to the whole sequence, so the mark is activated at scale 0
            // as soon as the sequence starts. It then scales in after the box pops back.
            mySeq.Append(newMark.DOScale(0.4f, 0.2f).SetEase(Ease.OutBack).SetDelay(0.25f)).OnStart(() => {
                newMark.gameObject.SetActive(true);
                newMark.setScaleXY(0);
            });
            // Twelve yoyo loops make six grow-and-shrink pulses of 0.75 s each.
            mySeq.Append(newMarkSp.DOScale(1.25f, 0.75f).SetLoops(12, LoopType.Yoyo));
        }
    }
}
