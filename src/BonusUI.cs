/*
 * Runs a five-box coin bonus. OnEnable fades in a cut-in and slides in the start button.
 * startBonus then runs the Move coroutine, which reveals the amounts, deals new ones and swaps the
 * boxes around. OpenBox credits the chosen box's amount and calls Result after its reveal
 * animation. Result offers a double-up or retry dialog when an ad is ready; otherwise it calls
 * BonusEnd. selectNum, addCoin and openCount link these calls, so they must run in this order.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class BonusUI : MonoBehaviour
{
    /// <summary>
    /// Looping paths for the shuffle: vecsN starts at slot N, visits the other four slots in ring
    /// order, passes through center and returns to slot N, so each box ends where it began.
    /// </summary>
    Vector3[] vecs0;
    Vector3[] vecs1;
    Vector3[] vecs2;
    Vector3[] vecs3;
    Vector3[] vecs4;
    [SerializeField]
    Color disabledColor;
    [SerializeField]
    UISprite background;
    [SerializeField]
    UISprite[] boxTops;
    [SerializeField]
    Transform[] positions;
    [SerializeField]
    Transform[] flashs;
    [SerializeField]
    Transform center;
    [SerializeField]
    GameObject tap;
    [SerializeField]
    UISprite cutIn;
    [SerializeField]
    UIButton startBtn;
    /// <summary>
    /// coins is the amount table; tempCoins holds the amount currently assigned to each box index
    /// and is what OpenBox pays out.
    /// </summary>
    [SerializeField]
    int[] coins;
    [SerializeField]
    int[] tempCoins;
    /// <summary>
    /// Index of the last opened box, parsed from the pressed button's name; it is reused by Result,
    /// BonusEnd, the retry path and the double-up path.
    /// </summary>
    [SerializeField]
    private int selectNum;
    [SerializeField]
    private int addCoin;
    /// <summary>
    /// Number of boxes opened since startBonus; Result passes it to GetPazzleBonusRetry to decide
    /// whether a retry may be offered.
    /// </summary>
    [SerializeField]
    private int openCount;
    [SerializeField]
    private UIButton[] boxBtns;
    [SerializeField]
    private UILabel[] coinLBs;
    [SerializeField]
    private ParticleSystem particle;
    void OnEnable()
    {
        background.depth = 3;
        cutIn.gameObject.SetActive(true);
        cutIn.alpha = 0;
        // The start button is parked off to the right at x 855 and slides to 0 after the cut-in;
        // startBonus moves it out to -855.
        startBtn.transform.setLocalPositionX(855f);
        vecs0 = new Vector3[]{ positions[0].position, positions[1].position, positions[2].position, positions[3].position, positions[4].position, center.position, positions[0].position};
        vecs1 = new Vector3[] { positions[1].position, positions[2].position, positions[3].position, positions[4].position, positions[0].position, center.position, positions[1].position };
        vecs2 = new Vector3[] { positions[2].position, positions[3].position, positions[4].position, positions[0].position, positions[1].position, center.position, positions[2].position };
        vecs3 = new Vector3[] { positions[3].position, positions[4].position, positions[0].position, positions[1].position, positions[2].position, center.position, positions[3].position };
        vecs4 = new Vector3[] { positions[4].position, positions[0].position, positions[1].position, positions[2].position, positions[3].position, center.position, positions[4].position };
        // Boxes start at scale 0 and stay hidden until Move grows them to 0.5.
        boxBtns[0].transform.setScaleXY(0);
        boxBtns[1].transform.setScaleXY(0);
        boxBtns[2].transform.setScaleXY(0);
        boxBtns[3].transform.setScaleXY(0);
        boxBtns[4].transform.setScaleXY(0);
        boxBtns[0].isEnabled = true;
        boxBtns[1].isEnabled = true;
        boxBtns[2].isEnabled = true;
        boxBtns[3].isEnabled = true;
        boxBtns[4].isEnabled = true;
        // Random rotation of the coins table: box i gets coins[(i + offset) mod coins.Length], so
        // amounts stay in table order and only the starting offset changes.
        int offset = UnityEngine.Random.Range(0, coins.Length);
        for (int i = 0; i < positions.Length; i++)
        {
            // Scaling the positions to 0 hides the coin labels that sit under them until Move or
            // OpenBox scales them back up.
            positions[i].setScaleXY(0);
            boxTops[i].color = Color.white;
            // Mathf.Repeat wraps the index, e.g. with 5 coins, i = 4 and offset = 3 gives index 2.
            int c = coins[(int)Mathf.Repeat(i + offset, coins.Length)];
            tempCoins[i] = c;
            coinLBs[i].text = string.Format("+{0}", c);
            // A 250 amount is drawn in yellow; the same value makes Result offer the double-up
            // dialog.
            coinLBs[i].color = c == 250 ? Color.yellow : Color.white;
        }
        for (int i = 0; i < boxTops.Length; i++)
        {
            boxTops[i].spriteName = "gacha_box_close";
        }
        // The cut-in fades in over one second. The start button is enabled only once it reaches x
        // 0, so it cannot be pressed mid-slide.
        DOTween.To(
            () => cutIn.alpha,
            alpha => cutIn.alpha = alpha,
            1, 1).OnComplete(()=> {
            Sound.instance.DONE_SE();
            startBtn.transform.DOLocalMoveX(0, 0.75f).SetEase(Ease.OutBack).OnComplete(() => { startBtn.isEnabled = true; });
        });
    }
    IEnumerator Move()
    {
        // First every lid opens and its amount is shown for 1.25 s. The lids then close and the
        // amounts are dealt again out of sight before the shuffle.
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < boxTops.Length; i++)
        {
            boxTops[i].spriteName = "gacha_box_open";
            positions[i].DOScale(1, 0.2f).SetEase(Ease.OutBack);
            boxBtns[i].transform.DOScale(0.5f, 0.25f).SetEase(Ease.OutBack);
        }
        yield return new WaitForSeconds(1.25f);
        for (int i = 0; i < boxTops.Length; i++)
        {
            boxTops[i].spriteName = "gacha_box_close";
            positions[i].DOScale(0, 0.2f).SetEase(Ease.OutBack);
        }
        yield return new WaitForSeconds(0.5f);
        // The new offset gives a fresh rotation of the table while the labels are hidden, so the
        // amounts seen during the reveal need not match the payout.
        int offset = Random.Range(0, coins.Length);
        for (int i = 0; i < positions.Length; i++)
        {
            int c = coins[(int)Mathf.Repeat(i + offset, coins.Length)];
            tempCoins[i] = c;
            coinLBs[i].text = string.Format("+{0}", c);
            coinLBs[i].color = c == 250? Color.yellow: Color.white;
        }
        Sound.instance.SHUFFLE_SE();
        // All five boxes move along their paths for the same one second and land back on their own
        // slots, so box index i still matches tempCoins[i].
        boxBtns[0].transform.DOPath(vecs0, 1f, PathType.Linear);
        boxBtns[1].transform.DOPath(vecs1, 1f, PathType.Linear);
        boxBtns[2].transform.DOPath(vecs2, 1f, PathType.Linear);
        boxBtns[3].transform.DOPath(vecs3, 1f, PathType.Linear);
        boxBtns[4].transform.DOPath(vecs4, 1f, PathType.Linear);

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < boxBtns.Length; i++)
        {
            boxBtns[i].transform.DOScale(0.6f, 0.125f).SetEase(Ease.OutBack).SetDelay(0.1f);
        }
        yield return new WaitForSeconds(0.5f);
        // This clears the tap blocker that startBonus switched on, which lets the player pick a
        // box.
        Pazzle.Instance.pazzleUI.notTap.SetActive(false);
    }
    public void startBonus()
    {
        // The count is reset here, not in OnEnable, so each run of the bonus starts counting opens
        // from zero.
        openCount = 0;
        Sound.instance.DECISION_SE();
        Pazzle.Instance.pazzleUI.SetActiveClearCoin(false);
        startBtn.isEnabled = false;
        startBtn.transform.DOLocalMoveX(-855f, 0.75f).SetEase(Ease.InBack).OnComplete(() =>
        {
            cutIn.gameObject.SetActive(false);
            Pazzle.Instance.pazzleUI.notTap.SetActive(true);
            // Started by name; taps are blocked first so no box can be opened while the coroutine
            // is still animating.
            StartCoroutine("Move");
            background.depth = 0;
        });
    }
    //箱オープン
    public void OpenBox()
    {
        openCount++;
        background.depth = 3;
        // The pressed button's GameObject name must be a plain integer from 0 to 4 that matches
        // its index in boxBtns.
        selectNum = int.Parse(UIButton.current.name);
        addCoin = tempCoins[selectNum];

        // The coins are credited right away, before any animation or dialog, so a later cancel
        // keeps them.
        AppManager.Instance.AddCoin(addCoin);
        Sequence mySeq = DOTween.Sequence();
        // The box squashes to 0.3 and its lid opens, then it springs back to 0.6. After 0.25 s its
        // amount pops in, and Result runs one second later.
        mySeq.Append(boxBtns[selectNum].transform.
            DOScale(0.3f, 0.2f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                Sound.instance.OPEN_SE();
                boxTops[selectNum].spriteName = "gacha_box_open";
            })).
        Append(boxBtns[selectNum].transform.
            DOScale(0.6f, 0.2f).SetEase(Ease.OutBack)).
        Append(positions[selectNum].transform.
            DOScale(1, 0.2f).SetEase(Ease.OutBack).SetDelay(0.25f).OnComplete(() =>
            {
                Invoke("Result",1f);
            }));
    }
    void Result()
    {
        // Disabling the opened box means a retry has to pick one of the others.
        boxBtns[selectNum].isEnabled = false;
        boxTops[selectNum].color = disabledColor;
        // A 250 prize takes priority when an ad is ready: the double-up dialog is shown and the
        // coin effect waits for BonusEnd. Otherwise a ready ad plus GetPazzleBonusRetry(openCount)
        // offers a retry after the coin effect plays.
        if (addCoin == 250 && MovieAds.Instance.IsReadyMovie("coinBonus"))
        {
            Sound.instance.CHANCE_SE();
            Common.Instance.showBonusDoubleDialog();
            Analytics.Instance.LogEvent("パズルボーナス", "DOBLEUP", "視聴確認");
        }
        else if (MovieAds.Instance.IsReadyMovie("coinBonus") && AppValue.Instance.GetPazzleBonusRetry(openCount))
        {
            AppManager.Instance.UpdateCoinsEffect();
            GameManager.CallWaitForSeconds(1.25f, () => { 
                Sound.instance.CHANCE_SE();
                Common.Instance.showBonusRetryDialog();
                Analytics.Instance.LogEvent("パズルボーナス", "RETRY", "視聴確認");

            });
            

        }
        else
        {
            BonusEnd();
        }
    }
    public void BonusCancel()
    {
        // This is the ad-failure exit for a retry. The flash shrinks away and then goes back to
        // local origin and scale 1, ready for the next use.
        Sequence mySeq = DOTween.Sequence();
        mySeq.Append(flashs[selectNum].transform.
            DOScale(0, 0.75f)).SetDelay(0.25f).
            OnComplete(() =>
            {
                background.depth = 0;
                flashs[selectNum].transform.setLocalPositionXYZ(0);
                flashs[selectNum].transform.setScaleXYZ(1);
                Pazzle.Instance.pazzleUI.HideClearBonusUI();
            });
    }

    public void BonusEnd()
    {
        Sequence mySeq = DOTween.Sequence();
        // maxParticles is kept at 0 while the emitter is moved, so nothing spawns until the flight
        // to the coin frame starts and it is raised to 30.
        particle.maxParticles = 0;
        particle.transform.setPositionXY(flashs[selectNum].position);
        particle.transform.gameObject.SetActive(true);
        // The particle flight and the flash shrink are joined and run together, and the delay
        // applies to the whole sequence. The counter update and the UI hide wait until both have
        // finished.
        mySeq.Append(
         particle.transform.DOMove(AppManager.Instance.coinFrame.position, 0.5f)
            .OnStart(() => {
                particle.maxParticles = 30;
            })
        ).
        Join(
         flashs[selectNum].transform.
            DOScale(0, 0.75f)).SetDelay(0.25f).
            OnComplete(() =>{
                background.depth = 0;
                flashs[selectNum].transform.setLocalPositionXYZ(0);
                flashs[selectNum].transform.setScaleXYZ(1);
                AppManager.Instance.UpdateCoinsEffect();
                Pazzle.Instance.pazzleUI.HideClearBonusUI();
            });
    }

    public void RetryOpenBox()
    {
        Analytics.Instance.LogEvent("パズルボーナス", "RETRY", "見る");
        // Finishing the ad re-arms the board for another pick. If the ad fails, the bonus ends
        // through BonusCancel.
        MovieAds.Instance.ShowMovie("coinBonus",() => { RetryOpenBoxResult(); }, () => { BonusCancel(); });
    }

    public void RetryOpenBoxResult()
    {
        Debug.Log("ADDCOIN : " +  addCoin);
        Sequence mySeq = DOTween.Sequence();
        // The revealed amount pops to 1.25 and collapses, and the lid is shown closed again. The
        // box stays disabled from Result, so it cannot be picked again.
        mySeq.Append(
           positions[selectNum].transform.
            DOScale(1.25f, 0.2f).SetEase(Ease.OutBack)).
        Append(
           positions[selectNum].transform.
            DOScale(0, 0.2f).SetEase(Ease.OutBack)).
           OnComplete(() =>
           {
               positions[selectNum].transform.setScaleXYZ(0);
               background.depth = 0;
               boxTops[selectNum].spriteName = "gacha_box_close";
           });
    }

    public void DoubleUP()
    {
        Analytics.Instance.LogEvent("パズルボーナス", "DOBLEUP", "見る");
        // If the ad fails, BonusEnd still runs with the single payout that OpenBox already
        // credited.
        MovieAds.Instance.ShowMovie("coinBonus", () => { DoubleUPResult(); }, () => { BonusEnd(); });

    }

    public void DoubleUPResult()
    {
        // This second AddCoin doubles the payout; for example, 250 credited in OpenBox plus 250
        // here shows as "+500".
        AppManager.Instance.AddCoin(addCoin);
        coinLBs[selectNum].text = string.Format("+{0}", addCoin * 2);
        positions[selectNum].transform.
            DOScale(1.5f, 0.25f).SetDelay(0.75f).OnComplete(()=> { BonusEnd(); });
    }

}
