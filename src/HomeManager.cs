/*
 * Drives the home screen: menu panels in menuObjs are indexed by HomeMenu, and OnMenu hides the
 * current panel before showing the new one. A horizontal field scroll is gated by barricades whose
 * cleared count is saved in PlayerPrefs; each clear lifts the next numbered field out from under
 * the scroll view's first child and onto the scroll view itself. A heart pickup reappears on a
 * timer and grants coins or opens the link dialog. A saved balloon setting enables or disables the
 * course how-to buttons.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;
using DG.Tweening;

public class HomeManager : MonoBehaviour
{
    public static HomeManager Instance;

    //home menu
    public enum HomeMenu
    {
        None, Build, Challenge, Story, Pazzle, Shop, BoxOpen
    }

    const string PLAYER_BARRICADENUM = "PLAYER_BARRICADENUM";
    const string PLAYER_BALLOON = "PLAYER_BALLOON";

    [SerializeField]
    bool validateFlag;
    [SerializeField]
    public bool balloonFlag;

    [SerializeField]
    GameObject homeObjs;
    [SerializeField]
    public HomeUI homeUI;

    [SerializeField]
    HomeMenu menu;
    [SerializeField]
    Transform menuBtnsTrans;

    [SerializeField]
    GameObject[] menuObjs;

    [SerializeField]
    UIButton[] courceBtns, courceHowtoBtns;

    [SerializeField]
    UIButton[] barricadeBtns;
    [SerializeField]
    Barricade[] barricades;
    [SerializeField]
    public int stopBarricadeNum;

    [SerializeField]
    public int fieldNum;
    [SerializeField]
    public UIScrollView fieldView;
    [SerializeField]
    UICenterOnChild center;
    [SerializeField]
    int barricadeNum;
    float dragStartX;

    public UIButton makeOverBtn, boxOpenBtn;

    //heart
    [SerializeField]
    UIButton heartBtn;
    [SerializeField]
    GameObject heart;

    private void Awake()
    {
        Instance = this;
        // Skips the last menu object; every other panel, index 0 included, is turned on for the
        // first frame before Start hides it.
        for (int i = 0; i < menuObjs.Length - 1; i++)
        {
            menuObjs[i].SetActive(true);
        }
    }

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < menuObjs.Length - 1; i++)
        {
            menuObjs[i].SetActive(false);
        }
        // Turns off the serialized menu's panel and turns on panel 0 for None.
        OnMenu(HomeMenu.None);

        fieldView.onDragStarted = OnScrollDragStart;
        fieldView.onStoppedMoving = OnScrollMoveFinish;

        barricadeNum = PlayerPrefs.GetInt(PLAYER_BARRICADENUM, 0);
        // Drag-finished handling exists only to block scrolling past a barricade, so it is hooked
        // only while one remains.
        if (barricadeNum < barricades.Length)
        {
            fieldView.onDragFinished = OnScrollDragFinish;
        }

        // Replays saved clears; with a count of 2, barricades 0 and 1 are hidden and fields "1"
        // and "2" are reparented, the same result RemoveBarricade leaves.
        for (int i = 0; i < barricadeNum; i++)
        {
            barricades[i].gameObject.SetActive(false);
            fieldView.transform.GetChild(0).Find((i + 1).ToString()).parent = fieldView.transform;
        }

        // Defaults to 1, so balloons start on before any setting is saved.
        balloonFlag = PlayerPrefs.GetInt(PLAYER_BALLOON,1) == 1;
        SwitchBalloon(balloonFlag);
    }

    public void OnBackHome()
    {
        StartCoroutine("ShowMenu");
        AppManager.Instance.OnCheckLogin();
        homeUI.SetActiveLoginBtn(true);
        OnMenu(HomeMenu.None);
        Sound.instance.TOPBGM();
        BannerManager.Instance.Show();
        AppManager.Instance.ConfirmQuestionnaire();
    }

    //戻ったときの表示
    IEnumerator ShowMenu()
    {
        // Buttons shrink to half size, wait one frame, then spring back to full size over 0.2 s.
        for (int i = 0; i < menuBtnsTrans.childCount; i++)
        {
            menuBtnsTrans.GetChild(i).setScaleXY(0.5f);
        }
        yield return null;
        for (int i = 0; i < menuBtnsTrans.childCount; i++)
        {
            menuBtnsTrans.GetChild(i).DOScale(1, 0.2f).SetEase(Ease.OutBack);
        }
    }

    public void OnBuild()
    {
        Analytics.Instance.Screen("ホーム", "模様替え");

        OnMenu(HomeMenu.Build);
        MakeOver.Instance.Show();
        homeUI.SetActiveLoginBtn(false);
        homeUI.SetActiveCoinFrame(false);
        homeUI.SetActiveSettingBtn(false);
        Pazzle.Instance.pazzleUI.SetActiveHintBtn(false);
        SetActiveFieldBtns(false);
        BannerManager.Instance.Hide();
    }

    public void OnChallenge()
    {
        Analytics.Instance.Screen("ホーム", "チャレンジ");
        OnMenu(HomeMenu.Challenge);
        BannerManager.Instance.Hide();
    }

    //ストーリー
    public void OnStory()
    {
        Analytics.Instance.Screen("ホーム", "ストーリー");
        OnMenu(HomeMenu.Story);
        BannerManager.Instance.Hide();
    }

    public void OnPazzle()
    {
        Analytics.Instance.Screen("ホーム", "パズル選択");
        Sound.instance.SELECTBGM();
        Sound.instance.STAGE_SE();
        homeUI.SetActiveLoginBtn(false);
        OnMenu(HomeMenu.Pazzle);
        BannerManager.Instance.Hide();
    }

    public void OnShop()
    {
        Analytics.Instance.Screen("ホーム", "ショップ");

        OnMenu(HomeMenu.Shop);
        BannerManager.Instance.Hide();
    }

    public void OnBoxOpen()
    {
        Analytics.Instance.Screen("ホーム", "ガチャ");

        Sound.instance.BOXOPENBGM();
        OnMenu(HomeMenu.BoxOpen);
        BannerManager.Instance.Hide();
    }

    void OnMenu(HomeMenu m)
    {
        // Must run before menu is reassigned, because SetActiveMenuObj indexes the panel by the
        // current menu.
        SetActiveMenuObj(false);
        menu = m;
        SetActiveMenuObj(true);
    }

    void SetActiveMenuObj(bool value)
    {
        menuObjs[(int)menu].SetActive(value);
    }

    //プレイ　選択後
    public void OnSelectStage(int lv,int num)
    {
        Debug.Log("ONSELECTSTAGE");
        homeObjs.SetActive(false);
        // menu is left unchanged, so OnBackStage reopens the same panel.
        SetActiveMenuObj(false);
        Pazzle.Instance.OnSelectStage(lv,num);
    }

    //プレイ　戻るボタン押下
    public void OnBackStage()
    {
        Debug.Log("ONBACKSTAGE");
        homeUI.SetActiveCoinFrame(true);
        homeObjs.SetActive(true);
        AppManager.Instance.OnCheckLogin();
        SetActiveMenuObj(true);
    }

    public void RemoveBarricade()
    {
        // Requires barricadeNum below barricades.Length, or the index on the next line is out of
        // range. From 0, barricades[0] animates away, the count becomes 1 and field "1" is moved.
        AppManager.Instance.RemoveCoin(AppValue.Instance.COIN_BARRICADE);
        barricades[barricadeNum].OnDeleteMove();
        barricadeNum++;
        PlayerPrefs.SetInt(PLAYER_BARRICADENUM, barricadeNum);

        fieldView.transform.GetChild(0).Find(barricadeNum.ToString()).parent = fieldView.transform;
        // Once every barricade is cleared, nothing remains to block, so the drag check is
        // unhooked.
        if(barricadeNum >= barricades.Length)
        {
            fieldView.onDragFinished = null;
        }
    }

    public void SetActiveFieldBtns(bool value)
    {
        heartBtn.isEnabled = value;
        for(int i = 0; i < courceBtns.Length; i++)
        {
            courceBtns[i].isEnabled = value;
        }

        for(int i = 0; i < barricades.Length; i++)
        {
            barricades[i].isEnabled(value);
        }
        Tutorial.Instance.SetActiveRockTutoBtn(value);
        // The balloon buttons follow the field buttons only while the player's balloon setting is
        // on, so a player who switched balloons off never has them re-enabled here.
        if (balloonFlag)
        {
            SwitchBalloon(value);
        }
    }

    #region HEART

    public void StartHeart()
    {
        Invoke("ShowHeart", AppValue.Instance.SHOW_HEAT_TIME);
    }

    public void ShowHeart()
    {
        // Leaves an already visible heart in place, so extra scheduled calls do not move it.
        if (heart.activeSelf) return;
        heart.SetActive(true);
        heart.transform.setTurnRotateY(UnityEngine.Random.Range(0, 2) == 1);
        // x lies within 270 of the current field's centre at 654 per field, for example 1038 to
        // 1578 on field 2; y lies between -800 and -180.
        heart.transform.setLocalPositionXY(UnityEngine.Random.Range(-270f, 270f) + 654f * fieldNum, UnityEngine.Random.Range(-180f, -800f));
    }

    //ハート押下 1/3でリンクダイアログ表示
    public void GetHeart()
    {
        // The next heart is scheduled before this one is hidden, whichever reward follows.
        Invoke("ShowHeart", AppValue.Instance.SHOW_HEAT_TIME);
        heart.SetActive(false);
        // Range(0, 3) returns 0, 1 or 2, so the coin branch below runs two times in three.
        if (UnityEngine.Random.Range(0, 3) == 1)
        {
            Common.Instance.showLinkDialog();        
        }
        else
        {
            AppManager.Instance.AddCoin(AppValue.Instance.COIN_HEART);
            AppManager.Instance.UpdateCoinsEffect();
        }
    }
    #endregion

    public void OnPlaceMove()
    {
        // Centres on the field matching the cleared count, which is the furthest reachable one.
        OnPlaceMove(barricadeNum);
    }

    public void OnPlaceMove(int num)
    {
        fieldNum = num;
        center.CenterOn(center.transform.GetChild(num));
    }

    private void OnScrollDragStart()
    {
        // Field objects must be named by their integer field number, since the name is parsed
        // here.
        fieldNum = int.Parse(center.centeredObject.name);
        dragStartX = fieldView.transform.localPosition.x;
    }

    private void OnScrollDragFinish()
    {
        // Only a drag that starts on the last unlocked field can hit a barricade.
        if (fieldNum != barricadeNum) return;

        // A leftward drag of more than 200 units counts as trying to pass; starting at -1308 and
        // ending at -1550 gives -242 and opens a dialog.
        if (fieldView.transform.localPosition.x - dragStartX < -200)
        {
            Sound.instance.ERROR_SE();
            if (barricadeNum < stopBarricadeNum)
            {
                Common.Instance.showBarricadeDialog();
            }
            else
            {
                Common.Instance.ComingSoonDialog();
            }
        }
        else
        {
            // A shorter drag snaps back to the current field.
            OnPlaceMove(fieldNum);
        }
    }

    private void OnScrollMoveFinish()
    {
        // Keeps fieldNum in step with the field the centring settles on, which ShowHeart uses for
        // placement.
        fieldNum = int.Parse(center.centeredObject.name);
    }

    public bool OnBALLOON()
    {
        // The new state is saved as 1 or 0 and also returned to the caller.
        balloonFlag = !balloonFlag;
        if (balloonFlag)
        {
            PlayerPrefs.SetInt(PLAYER_BALLOON, 1);
        }
        else
        {
            PlayerPrefs.SetInt(PLAYER_BALLOON, 0);
        }
        SwitchBalloon(balloonFlag);
        return balloonFlag;
    }

    void SwitchBalloon(bool value)
    {
        for (int i = 0; i < courceHowtoBtns.Length; i++)
        {
            courceHowtoBtns[i].isEnabled = value;
        }
    }
}
