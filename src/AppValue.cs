using UnityEngine;

/// <summary>
/// The game's settings in one place: prices, stage counts, colours, texts and the reward rules.
/// </summary>
public class AppValue : SingletonMonoBehaviourFast<AppValue> {

    const string ITEM_DATA = "item_data";

    #region Coin
    // Fields, not constants: the tutorials set COIN_ITEMCOPY and COIN_REMOVEROCK to 0 and back.
    public int COIN_BOXOPEN = 100;
    public int COIN_ITEMCOPY = 50;
    public int COIN_REMOVEROCK = 100;
    public int COIN_BARRICADE = 500;
    public int COIN_HEART = 10;
    public int COIN_ANLOCK_NORMAL = 300;
    public int COIN_ANLOCK_HARD = 500;
    // かんたん, ふつう, むずかしい の初クリアコイン
    public int[] PAZZLE_CLEAR_COIN = { 10, 20, 30 };
    // クリアボーナスで動画リトライできる回数
    public int PAZZLE_BONUS_RETRY = 1;
    #endregion

    #region Login bonus
    // One cycle of the stamp card (7 days); the day index is Login % 7.
    public int[] LOGIN_BONUS_COIN = { 50, 50, 100, 50, 50, 100, 0 };
    public int[] LOGIN_BONUS_HINT = { 0, 0, 0, 0, 0, 0, 3 };
    #endregion

    #region Pazzle
    public int LEVEL_EASY = 5;
    public int LEVEL_NORMAL = 5;
    public int LEVEL_HARD = 5;
    // Moves without a clear before a character talks.
    public int TALK_MOVES = 10;

    public Color RED = new Color(0.95f, 0.3f, 0.3f, 1f);
    public Color BLUE = new Color(0.3f, 0.5f, 0.95f, 1f);
    public Color YELLOW = new Color(0.95f, 0.85f, 0.2f, 1f);
    public Color VIOLET = new Color(0.6f, 0.35f, 0.8f, 1f);
    public Color ORANGE = new Color(0.95f, 0.6f, 0.2f, 1f);
    public Color GREEN = new Color(0.35f, 0.75f, 0.35f, 1f);
    public Color STAR_VIOLET = new Color(0.8f, 0.6f, 1f, 1f);
    public Color STAR_ORANGE = new Color(1f, 0.8f, 0.5f, 1f);
    public Color STAR_GREEN = new Color(0.6f, 0.95f, 0.6f, 1f);
    #endregion

    public float SHOW_HEAT_TIME = 30f;

    #region Text
    public string BOXOPEN_1BOX = "{0}コインで\nボックスを1つオープン";
    public string BOXOPEN_RETRY_1BOX = "もう1回！\n{0}コインでオープン";
    // コース番号とステージ番号 (1から)
    public string PAZZLE_EASY_STAGENAME = "コース{0} かんたん {1}";
    public string PAZZLE_NORMAL_STAGENAME = "コース{0} ふつう {1}";
    public string PAZZLE_HARD_STAGENAME = "コース{0} むずかしい {1}";
    public string CHALLENGE_GET_COIN = "{0}コインを\nゲットしました！";
    public string CHALLENGE_GET_HINT = "ヒントを{0}こ\nゲットしました！";
    #endregion

    #region Link
    public string[] APP_LINKS_APPLE = { "https://example.com/apps/1", "https://example.com/apps/2", "https://example.com/apps/3" };
    public string TWITTER_URL = "https://example.com/twitter";
    public string REVIEW_URL = "https://example.com/review";
    #endregion

    ItemData[] _itemData;

    /// <summary>
    /// Read from Resources/item_data (ItemDatas) on first use, so it is ready in any Awake. Item 0
    /// is "no item".
    /// </summary>
    public ItemData[] itemData {
        get {
            if (_itemData == null) {
                TextAsset txt = Resources.Load(ITEM_DATA) as TextAsset;
                _itemData = JsonUtility.FromJson<ItemDatas>(txt.text).itemDataArray;
            }
            return _itemData;
        }
    }

    /// <summary>
    /// The rock button's text with the rock's current price.
    /// </summary>
    public string ROCK_REMOVE_COIN {
        get { return string.Format("{0}コイン", COIN_REMOVEROCK); }
    }

    public int[] LevelByStageCount {
        get { return new int[] { LEVEL_EASY, LEVEL_NORMAL, LEVEL_HARD }; }
    }

    public string GetItemSpriteName(int id) {
        return itemData[id].spriteName;
    }

    /// <summary>
    /// The day of the stamp card for a login streak, 0 to 6.
    /// </summary>
    public int GetLoginBonusCycle(int login) {
        return login % LOGIN_BONUS_COIN.Length;
    }

    /// <summary>
    /// Takes the streak or the day of the cycle; both give that day's coins.
    /// </summary>
    public int GetLoginBonusCoin(int login) {
        return LOGIN_BONUS_COIN[GetLoginBonusCycle(login)];
    }

    public int GetLoginBonusHint(int login) {
        return LOGIN_BONUS_HINT[GetLoginBonusCycle(login)];
    }

    /// <summary>
    /// The first clear coins of a level (0 easy, 1 normal, 2 hard).
    /// </summary>
    public int GetPazzleClearCoin(int level) {
        return PAZZLE_CLEAR_COIN[level];
    }

    /// <summary>
    /// Whether a retry by movie is offered after openCount opens of the clear bonus.
    /// </summary>
    public bool GetPazzleBonusRetry(int openCount) {
        return openCount <= PAZZLE_BONUS_RETRY;
    }
}
