/*
 * Runs the item box screen. Start registers Instance and loads the price and item count from
 * AppValue. A single draw deducts the price and raises the curtain. While the curtain rises, each
 * box gets a random item ID, and the box or boxes open once it is up. OnClose either returns home
 * or lowers the curtain and restores the choice buttons. The close button stays disabled from the
 * start of a draw until BoxOpen1End or BoxOpen10End runs.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Box : MonoBehaviour
{
    [SerializeField]
    BoxBtn boxBtn;
    [SerializeField]
    int maxItemCount;
    [SerializeField]
    int boxCoin;
    [SerializeField]
    GameObject select01BtnObj;
    [SerializeField]
    GameObject select10BtnObj;
    [SerializeField]
    public UIButton select01;
    [SerializeField]
    UIButton select10;
    [SerializeField]
    UIButton closeBtn;
    [SerializeField]
    UILabel label;
    [SerializeField]
    GameObject box10;
    [SerializeField]
    BoxBtn[] boxBtns;
    [SerializeField]
    Transform curtain;
    /// <summary>シングルトンに使用するインスタンス</summary>
    public static Box Instance { get; private set; }

    private void Start()
    {
        Instance = this;
        SetBoxItemData();
    }

    private void OnEnable()
    {
        // The single-draw button is enabled only if the player can afford COIN_BOXOPEN; this check
        // is repeated after every close and draw.
        select01.isEnabled = AppManager.Instance.ConfirmCoin(AppValue.Instance.COIN_BOXOPEN);
    }

    public void OnClose()
    {
        // Presses during a curtain tween are ignored, so a half-finished raise or lower cannot be
        // interrupted.
        if (DOTween.IsTweening(curtain)) 
        {
            return;
        }
        select01.isEnabled = AppManager.Instance.ConfirmCoin(AppValue.Instance.COIN_BOXOPEN);
        // If the ten-box button is visible, the screen is at its choice menu and closing goes
        // home. Otherwise a draw result is showing: its tweens are stopped, the curtain comes down
        // and the menu returns.
        if (select10BtnObj.activeSelf)
        {
            HomeManager.Instance.OnBackHome();
        }
        else
        {
            boxBtn.StopTween();
            for (int i = 0; i < boxBtns.Length; i++)
            {
                boxBtns[i].StopTween();
            }
            curtain.DOLocalMoveY(0f, 0.5f).OnComplete(() => {
                label.text = string.Format(AppValue.Instance.BOXOPEN_1BOX, boxCoin);
                box10.SetActive(false);
                select01BtnObj.transform.setLocalPositionX(-150f);
                select01BtnObj.SetActive(true);
                select10BtnObj.SetActive(true);
            });
        }
    }

    public void OnSelect1Box()
    {
        Analytics.Instance.LogEvent("ボックスオープン", "オープン", 1);
        closeBtn.isEnabled = false;
        select01BtnObj.SetActive(false);
        select10BtnObj.SetActive(false);
        AppManager.Instance.RemoveCoin(boxCoin);
        // Items are assigned in OnStart, as the curtain starts to rise, and the box opens only
        // after it reaches 650.
        curtain.DOLocalMoveY(650f, 0.75f).OnStart(() => {
            OnReset1Box();
            shuffleBox1();
            boxBtn.gameObject.SetActive(true);
            box10.SetActive(false);
        }).OnComplete(() => {
            Sound.instance.OPEN_SE();
            boxBtn.OpenBox();
            Invoke("BoxOpen1End", 1f);
        });
    }
    void BoxOpen1End()
    {
        closeBtn.isEnabled = true;
        label.text = string.Format(AppValue.Instance.BOXOPEN_RETRY_1BOX, boxCoin);
        select01BtnObj.SetActive(true);
        // After a single draw, only the single button comes back, centered at x 0. Because the
        // ten-box button stays hidden, the next OnClose lowers the curtain instead of going home.
        select01BtnObj.transform.setLocalPositionX(0f);
        select01.isEnabled = AppManager.Instance.ConfirmCoin(AppValue.Instance.COIN_BOXOPEN);

    }

    public void OnSelect10Box()
    {
        Analytics.Instance.LogEvent("ボックスオープン", "オープン", 10);
        closeBtn.isEnabled = false;
        select01BtnObj.SetActive(false);
        select10BtnObj.SetActive(false);
        curtain.DOLocalMoveY(650f, 0.75f).OnStart(() => {
            OnReset10Box();
            shuffleBox10();
            boxBtn.gameObject.SetActive(false);
            box10.SetActive(true);
        }).OnComplete(() => {
            ALLOpen();
            Sound.instance.OPEN_SE();
            Sound.instance.OPEN_SE();
            Invoke("BoxOpen10End",1.5f);
        });
    }

    void BoxOpen10End()
    {
        closeBtn.isEnabled = true;
    }

    void OnReset1Box()
    {
        boxBtn.Reset();
        boxBtn.gameObject.SetActive(true);
    }

    void OnReset10Box()
    {
        for (int i = 0; i < boxBtns.Length; i++)
        {
            boxBtns[i].Reset();
        }
    }
    public void shuffleBox1()
    {
        // The int overload of Random.Range excludes its upper bound, so IDs run from 1 to
        // maxItemCount - 1; with the tutorial's count of 2 the result is always 1.
        boxBtn.setItem(UnityEngine.Random.Range(1, maxItemCount));
    }
    public void shuffleBox10()
    {
        for (int i = 0; i < boxBtns.Length; i++)
        {
            boxBtns[i].setItem(UnityEngine.Random.Range(1, maxItemCount));
        }
    }
    
    public void SetBoxItemData()
    {
        maxItemCount = AppValue.Instance.itemData.Length;
        boxCoin = AppValue.Instance.COIN_BOXOPEN;
        label.text = string.Format(AppValue.Instance.BOXOPEN_1BOX, boxCoin);

    }

    public void SetTutoItemData()
    {
        // The tutorial setup makes the draw free and fixes the item to ID 1, and enables the
        // button regardless of coins.
        maxItemCount = 2;
        boxCoin = 0;
        label.text = string.Format(AppValue.Instance.BOXOPEN_1BOX, boxCoin);
        select01.isEnabled = true;
    }

    public void ALLOpen()
    {
        for (int i = 0; i < boxBtns.Length; i++)
        {
            boxBtns[i].OpenBox();
        }
    }
}
