/*
 * Keeps the player's saved progress (coins, hints, login-bonus day and count, sound switches and
 * survey stage) in PlayerPrefs and drives the start-up flow from the title screen into play. Awake
 * loads every saved value, and Start then pushes coins and hints to listeners, applies the sound
 * switches and starts the game at once if the title is already hidden. Coin and hint changes are
 * written to PlayerPrefs straight away, but the add methods fire no event, so the display only
 * changes when an Update method is called. Resuming the app checks the date to offer the daily
 * login bonus.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class AppManager : MonoBehaviour {
    public static AppManager Instance;
    /// <summary>
    /// Both events start with an empty handler, so they can be invoked without a null check even
    /// when nothing has subscribed.
    /// </summary>
    public static event Action<int> CoinsUpdated = _ => { };
    public static event Action<int> HintsUpdated = _ => { };

    #region SaveData
    [SerializeField] bool resetFlag;
    [SerializeField] public bool iPhone10;
    [SerializeField] public bool bgmFlag, seFlag;
    const string PLAYER_LOGIN = "PLAYER_LOGIN";
    const string PLAYER_DAY = "PLAYER_DAY";
    const string PLAYER_COINS = "PLAYER_COINS";
    const string PLAYER_HINTS = "PLAYER_HINTS";
    const string PLAYER_BGM = "PLAYER_BGM";
    const string PLAYER_SE = "PLAYER_SE";
    const string QUESTIONNAIRE = "QUESTIONNAIRE";
    #endregion

    [SerializeField] GameObject title;
    [SerializeField] Tutorial tutorial;

    //  ログインボーナス関連
    [SerializeField] string Day;
    public int Login;

    //  コイン与える関連
    [SerializeField] int _coin;
    [SerializeField] int _hint;
    [SerializeField] public Transform coinFrame;
    [SerializeField] ParticleSystem coinParticle, hintParticle;

    //  アンケート関連
    [SerializeField] int questionnaire;

    #region Coins and hints
    public int Coins {
        get { return _coin; }
        private set { _coin = value; }
    }

    public int Hints {
        get { return _hint; }
        private set { _hint = value; }
    }
    #endregion

    #region Reset
    /// <summary>
    /// Wipes SaveData and all PlayerPrefs, then reloads the "Game" scene so that every manager runs
    /// Awake again with default values.
    /// </summary>
    public void Reset() {
        SaveData.Clear();
        SaveData.Save();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        SceneManager.LoadScene("Game");
    }
    #endregion

    void Awake() {
        Application.targetFrameRate = 30;
        Input.multiTouchEnabled = false;
        Instance = this;

        questionnaire = PlayerPrefs.GetInt(QUESTIONNAIRE, 0);
        Day = PlayerPrefs.GetString(PLAYER_DAY, DateTime.Today.ToString());
        Login = PlayerPrefs.GetInt(PLAYER_LOGIN, 0);
        // The inspector value of the field is the default, so it only sets the coins on a first
        // run, before anything has been saved.
        Coins = PlayerPrefs.GetInt(PLAYER_COINS, Coins);
        Hints = PlayerPrefs.GetInt(PLAYER_HINTS, Hints);
        bgmFlag = PlayerPrefs.GetInt(PLAYER_BGM, 1) == 1;
        seFlag = PlayerPrefs.GetInt(PLAYER_SE, 1) == 1;
    }

    void Start() {
        CoinsUpdated(Coins);
        HintsUpdated(Hints);
        ConfirmBGM();
        ConfirmSE();

        // If the title is hidden in the scene, the game starts at once; otherwise OnStart, called
        // from the title, starts it through the loading screen.
        if (!title.activeSelf) {
            GameStart();
        }
    }

    public void OnStart() {
        Destroy(title);
        title = null;

        Loading.instance.OnLoading(GameStart);
        Pazzle.Instance.pazzleUI.notTap.SetActive(true);
    }

    public void GameStart() {
        if (!tutorial.ConfirmPazzleTuto()) {
            Pazzle.Instance.pazzleUI.notTap.SetActive(false);
        }

        // The survey check runs one frame later, not inside this call.
        GameManager.CallWaitForOneFrame(ConfirmQuestionnaire);

        HomeManager.Instance.StartHeart();
    }

    /// <summary>
    /// Shows each survey at most once, tracked by questionnaire (0 = none shown, 1 = 150 shown, 2 =
    /// 300 shown). With 200 clears at stage 0, the 150 dialog opens and the value becomes 1. With
    /// 350 clears at stage 0, the first test fails because 350 is not below 300, so only the 300
    /// dialog opens and the 150 survey is skipped.
    /// </summary>
    public void ConfirmQuestionnaire() {
        if (Tutorial.Instance.tutoFlag || questionnaire >= 2) {
            return;
        }

        if (questionnaire == 0 && 150 <= Pazzle.Instance.totalClearStage && Pazzle.Instance.totalClearStage < 300) {
            questionnaire = 1;
            PlayerPrefs.SetInt(QUESTIONNAIRE, 1);
            PlayerPrefs.Save();
            Common.Instance.Question150Dialog();
        }

        if (questionnaire != 2 && 300 <= Pazzle.Instance.totalClearStage) {
            questionnaire = 2;
            PlayerPrefs.SetInt(QUESTIONNAIRE, 2);
            PlayerPrefs.Save();
            Common.Instance.Question300Dialog();
        }
    }

    /// <summary>
    /// set149 to set300 store a clear count just below or at each survey threshold and reset the
    /// survey stage to 0, so ConfirmQuestionnaire can fire again.
    /// </summary>
    public void set149() {
        questionnaire = 0;
        Pazzle.Instance.totalClearStage = 149;
        PlayerPrefs.SetInt("PLAYER_TOTALCLEARSTAGE", 149);
        PlayerPrefs.SetInt(QUESTIONNAIRE, 0);
        PlayerPrefs.Save();
    }

    public void set150() {
        questionnaire = 0;
        Pazzle.Instance.totalClearStage = 150;
        PlayerPrefs.SetInt("PLAYER_TOTALCLEARSTAGE", 150);
        PlayerPrefs.SetInt(QUESTIONNAIRE, 0);
        PlayerPrefs.Save();
    }

    public void set299() {
        questionnaire = 0;
        Pazzle.Instance.totalClearStage = 299;
        PlayerPrefs.SetInt("PLAYER_TOTALCLEARSTAGE", 299);
        PlayerPrefs.SetInt(QUESTIONNAIRE, 0);
        PlayerPrefs.Save();
    }

    public void set300() {
        questionnaire = 0;
        Pazzle.Instance.totalClearStage = 300;
        PlayerPrefs.SetInt("PLAYER_TOTALCLEARSTAGE", 300);
        PlayerPrefs.SetInt(QUESTIONNAIRE, 0);
        PlayerPrefs.Save();
    }

    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            Debug.Log("OnApplicationPause : YES");
        } else {
            Debug.Log("OnApplicationPause : NO");
            OnCheckLogin();
        }
    }

    void OnApplicationQuit() {
        Debug.Log("OnApplicationQuit");
    }

    /// <summary>
    /// Does nothing while the login button is still showing. If the saved day is today or earlier,
    /// it moves Day to tomorrow in memory only and shows the button. Day is written to PlayerPrefs
    /// by LoginBonus, so a resume on the same day after claiming finds tomorrow's date and stays
    /// quiet. On a first run Day defaults to today, so the bonus is offered at once.
    /// </summary>
    public void OnCheckLogin() {
        //  まだログインボタン動いてたら
        if (HomeManager.Instance.homeUI.ConfirmLoginBtnEnabled()) {
            return;
        }

        // 保存済みのSTRING -> DATE
        DateTime d1 = DateTime.Parse(Day);
        // 今日のDATE
        DateTime d2 = DateTime.Today;

        // 保存済みが今日か過去だったら
        if (d1 <= d2) {
            //  システム的に未来から見た現在を入れとこう
            Day = d2.AddDays(1).ToString();

            Debug.Log("TODAY LOGIN : " + d2);
            //  次のログイン日
            Debug.Log("NEXT LOGIN  : " + Day); 

            // ログインボタンを表示する
            HomeManager.Instance.homeUI.SetEnabledLoginBtn(true);
        }
    }

    /// <summary>
    /// Coins and hints are picked by the login count before it is increased, then both the count
    /// and the next-login day are saved. The rewards reach the display later, through the login
    /// dialog's effect calls.
    /// </summary>
    public void LoginBonus() {
        Common.Instance.showLoginDialog();
        HomeManager.Instance.homeUI.SetEnabledLoginBtn(false);
        AddCoin(AppValue.Instance.GetLoginBonusCoin(Login));
        AddHint(AppValue.Instance.GetLoginBonusHint(Login));
        Login++;

        PlayerPrefs.SetString(PLAYER_DAY, Day.ToString());
        PlayerPrefs.SetInt(PLAYER_LOGIN, Login);
    }

    #region CoinManager
    public void SetCoinAction(Action<int> func) {
        CoinsUpdated += func;
    }

    public bool ConfirmCoin(int amount) {
        return Coins >= amount;
    }

    /// <summary>
    /// Zero or negative amounts are ignored, and quest progress gets the amount added. Listeners
    /// are not told; call UpdateCoins or UpdateCoinsEffect afterwards.
    /// </summary>
    public void AddCoin(int amount) {
        if (amount <= 0) {
            return;
        }

        Coins += amount;
        Quest.Instance.OnCoinQuest(amount);
        PlayerPrefs.SetInt(PLAYER_COINS, Coins);
    }

    /// <summary>
    /// Unlike AddCoin, this notifies listeners at once. It does not check the balance itself;
    /// ConfirmCoin does that.
    /// </summary>
    public void RemoveCoin(int amount) {
        if (amount <= 0) {
            return;
        }

        Coins -= amount;
        PlayerPrefs.SetInt(PLAYER_COINS, Coins);
        CoinsUpdated(Coins);
    }

    public void UpdateCoinsDelay(float time) {
        // Invoke finds the method by its name as a string, so renaming UpdateCoinsEffect would
        // stop this call from working without any compile error.
        Invoke("UpdateCoinsEffect", time);
    }

    public void UpdateCoins() {
        Sound.instance.COIN_SE();
        CoinsUpdated(Coins);
    }

    public void UpdateCoinsEffect() {
        Sound.instance.COIN_SE();
        coinParticle.Emit(8);
        CoinsUpdated(Coins);
    }
    #endregion

    #region HintManager
    public void SetHintAction(Action<int> func) {
        HintsUpdated += func;
    }

    public bool ConfirmHint() {
        return Hints > 0;
    }

    public void AddHint(int amount) {
        if (amount <= 0) {
            return;
        }

        Hints += amount;
        PlayerPrefs.SetInt(PLAYER_HINTS, Hints);
    }

    public void RemoveHint() {
        // Unlike the other methods, this takes away exactly one hint and has no guard on the
        // amount.
        Hints--;
        PlayerPrefs.SetInt(PLAYER_HINTS, Hints);
        HintsUpdated(Hints);
    }

    public void UpdateHints() {
        Sound.instance.COIN_SE();
        HintsUpdated(Hints);
    }

    public void UpdateHintEffect() {
        Sound.instance.COIN_SE();
        hintParticle.Emit(8);
        HintsUpdated(Hints);
    }
    #endregion

    #region Sound Toggle
    /// <summary>
    /// Flips the music switch, saves it as 1 or 0 (Awake reads 1 as on), passes the new flag to
    /// Sound and returns it so the settings screen can show it.
    /// </summary>
    public bool OnBGM() {
        bgmFlag = !bgmFlag;

        if (bgmFlag) {
            PlayerPrefs.SetInt(PLAYER_BGM, 1);
        } else {
            PlayerPrefs.SetInt(PLAYER_BGM, 0);
        }

        ConfirmBGM();

        return bgmFlag;
    }

    void ConfirmBGM() {
        Sound.instance.muteBgm(bgmFlag);
    }

    public bool OnSE() {
        seFlag = !seFlag;

        if (seFlag) {
            PlayerPrefs.SetInt(PLAYER_SE, 1);
        } else {
            PlayerPrefs.SetInt(PLAYER_SE, 0);
        }

        ConfirmSE();

        return seFlag;
    }

    void ConfirmSE() {
        Sound.instance.muteSE(seFlag);
    }
    #endregion
}
