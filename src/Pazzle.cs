/*
 * Runs a course-based puzzle from stage select to clear. Awake loads each course's SPArray from
 * PlayerPrefs JSON. The select handlers pick a course and level. OnSelectStage instantiates the
 * stage prefab, then either opens the how-to dialog or starts the cut-in; the cut-in's end sets
 * playFlag, and from then on Update turns mouse presses into drags and ring rotations of the
 * selected piece. Each finished drag or accepted rotation runs Check, which ends in Clear once the
 * frame reports completion; Clear records progress, saves the course and pays coins. Hints are
 * paid with the stage's free hint, then a stored hint, then a rewarded movie.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the puzzle: course progress (one SPArray a course), stage select, the stage in play, clear and hints.
/// </summary>
public class Pazzle : MonoBehaviour {
    public static Pazzle Instance;

    /// <summary>
    /// Decides what held-button frames do: Move drags select, Rotate turns it by its ring, None
    /// ignores them.
    /// </summary>
    enum TouchMode {
        None, Move, Rotate
    }

    #region SaveData
    /// <summary>
    /// PLAYER_COURSE and PLAYER_HOWTO get the course index appended, e.g. PLAYER_COURSE + 2 gives
    /// the key "PLAYER_COURSE2".
    /// </summary>
    const string PLAYER_TOTALCLEARSTAGE = "PLAYER_TOTALCLEARSTAGE";
    const string PLAYER_COURSE = "PLAYER_COURSE";
    const string PLAYER_HOWTO = "PLAYER_HOWTO";
    #endregion

    [SerializeField] public PazzleUI pazzleUI;
    [SerializeField] public Stage stageSelect;
    [SerializeField] PazzleTalk pazzleTalk;
    [SerializeField] GameObject cutIn;
    [SerializeField] float cutInTime = 1.0f;
    [SerializeField] int courseCount = 5;
    [SerializeField] LayerMask pieceLayerMask;
    [SerializeField] LayerMask ringLayerMask;

    public int totalClearStage;
    public int selectCourse, selectLv, selectNum;
    public int anLockLv;
    public bool tutoFlag, howToFlag, playFlag;

    /// <summary>
    /// Replaced in Awake by one loaded or new SPArray per course, so inspector values are not kept;
    /// courseCount sets its length and the valid selectCourse range.
    /// </summary>
    [SerializeField] SPArray[] spArrays;

    //  プレイ中のステージ
    GameObject stage;
    PazzleFrame frame;
    PazzlePiece[] pieces;
    /// <summary>
    /// Starting world positions, index for index with pieces, which OnRetry puts the pieces back
    /// to.
    /// </summary>
    Vector3[] piecePos;
    PazzlePiece select;
    TouchMode touch;
    Vector2 downPoint;
    /// <summary>
    /// moved latches once the pointer leaves the press point, telling a drag from a tap; freeHint
    /// gives one free hint per loaded stage.
    /// </summary>
    bool moved, freeHint;
    int moves;

    void Awake() {
        Instance = this;

        totalClearStage = PlayerPrefs.GetInt(PLAYER_TOTALCLEARSTAGE, 0);
        spArrays = new SPArray[courseCount];
        for (int i = 0; i < courseCount; i++) {
            // An empty string means the course was never saved, so a fresh SPArray is built
            // instead of parsing JSON.
            string json = PlayerPrefs.GetString(PLAYER_COURSE + i, "");
            spArrays[i] = json == "" ? NewSPArray() : JsonUtility.FromJson<SPArray>(json);
        }
    }

    #region Progress
    //  最初のレベル（1〜3番目のステージ）だけ解放
    SPArray NewSPArray() {
        // Three levels are fixed here, so AppValue's LevelByStageCount needs at least three
        // entries; a course loaded from JSON keeps the array lengths it was saved with.
        SPArray sp = new SPArray();
        sp.anlockLv = new bool[3];
        sp.stage = new StageProgress[3];
        for (int i = 0; i < 3; i++) {
            sp.stage[i] = new StageProgress();
            sp.stage[i].clearStage = new bool[AppValue.Instance.LevelByStageCount[i]];
            sp.stage[i].anlockStage = new bool[AppValue.Instance.LevelByStageCount[i]];
        }
        sp.AnLockLevel(0);
        return sp;
    }

    void SaveCourse() {
        // Only the selected course is written, so selectCourse must be the course that changed;
        // Save also flushes values set earlier without a save, such as the total in Clear.
        PlayerPrefs.SetString(PLAYER_COURSE + selectCourse, JsonUtility.ToJson(spArrays[selectCourse]));
        PlayerPrefs.Save();
    }

    public SPArray GetCourseSPArray() {
        return spArrays[selectCourse];
    }

    public int GetLevelClearCount(int lv) {
        return GetCourseSPArray().stage[lv].clearCount;
    }

    public int GetClearCount(int course) {
        return spArrays[course].clearCount;
    }
    #endregion

    #region StageSelect
    public void OnSelectCourse(int course) {
        selectCourse = course;
        SPArray sp = GetCourseSPArray();
        // Walks down from the last level to the highest one isLvAnLock accepts, e.g. with levels 0
        // and 1 of three unlocked, lv goes 2 then 1 and the select opens on level 1.
        int lv = sp.anlockLv.Length - 1;
        while (!sp.isLvAnLock(lv)) {
            lv--;
        }
        stageSelect.SetStageSelect(course, lv, sp);
        for (int i = 0; i < sp.anlockLv.Length; i++) {
            stageSelect.SetAnLockLevel(i, sp.isLvAnLock(i));
        }
        HomeManager.Instance.OnPazzle();
    }

    //  ロックされたレベルのカギ（表示中のページのレベル）
    public void OnAnLockLv() {
        // Kept in a field because the unlock happens later in AnLockLv, after the dialog, which
        // reads it back.
        anLockLv = stageSelect.tempLv;
        Common.Instance.anLockLv();
    }

    //  レベル解放ダイアログでコインを払った後
    public void AnLockLv() {
        GetCourseSPArray().AnLockLevel(anLockLv);
        SaveCourse();
        stageSelect.AnLockLv(anLockLv);
        stageSelect.confirmAnLock(anLockLv);
    }

    public void OnSelectStage(int lv, int num) {
        selectLv = lv;
        selectNum = num;
        // The prefab path is Stage/course/level/stage, e.g. course 0, level 1, stage 2 loads
        // "Stage/0/1/2".
        stage = Instantiate(Resources.Load("Stage/" + selectCourse + "/" + lv + "/" + num) as GameObject);
        frame = stage.GetComponentInChildren<PazzleFrame>();
        pieces = stage.GetComponentsInChildren<PazzlePiece>();
        piecePos = new Vector3[pieces.Length];
        for (int i = 0; i < pieces.Length; i++) {
            piecePos[i] = pieces[i].transform.position;
        }
        select = null;
        touch = TouchMode.None;
        freeHint = true;
        moves = 0;
        playFlag = false;
        howToFlag = true;

        pazzleUI.SetStageUI();
        // Course and stage are shown 1-based but the level as it is, e.g. course 0, level 1, stage
        // 2 shows 1, 1, 3.
        pazzleUI.SetStageName(selectCourse + 1, lv, num + 1);

        //  コースの初回は遊び方から
        if (PlayerPrefs.GetInt(PLAYER_HOWTO + selectCourse, 0) == 0) {
            PlayerPrefs.SetInt(PLAYER_HOWTO + selectCourse, 1);
            PlayerPrefs.Save();
            // No cut-in starts on this path, and playFlag only becomes true at the end of CutIn,
            // so play begins once StartCutIn is called.
            tutoFlag = true;
            Common.Instance.showHowToDialog();
        } else {
            StartCutIn();
        }
    }

    public void StartCutIn() {
        StartCoroutine(CutIn());
    }

    IEnumerator CutIn() {
        pazzleUI.notTap.SetActive(true);
        cutIn.SetActive(true);
        yield return new WaitForSeconds(cutInTime);
        cutIn.SetActive(false);
        pazzleUI.StartPazzle();
        // Pieces appear only after the wait, and playFlag is set last so input starts after they
        // are shown.
        for (int i = 0; i < pieces.Length; i++) {
            pieces[i].ShowPiece();
        }
        playFlag = true;
    }

    public void OnNextStage() {
        Destroy(stage);
        pazzleUI.SetActiveClearCoin(false);
        // selectNum + 1 is not checked here, so this needs a further unlocked stage in the level,
        // which is what Clear reports as next.
        OnSelectStage(selectLv, selectNum + 1);
    }

    public void OnBack() {
        Destroy(stage);
        pazzleTalk.stopTalk();
        pazzleUI.HideUI();
        HomeManager.Instance.OnBackStage();
        howToFlag = false;
        playFlag = false;
    }

    public void OnRetry() {
        for (int i = 0; i < pieces.Length; i++) {
            // moves and freeHint are not reset, so a retry does not give the free hint back.
            pieces[i].Reset(piecePos[i]);
        }
        select = null;
        frame.ConfirmPalletColor();
    }
    #endregion

    #region Play
    void Update() {
        if (!playFlag) {
            return;
        }

        Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (Input.GetMouseButtonDown(0)) {
            TouchDown(point);
        } else if (Input.GetMouseButton(0)) {
            // Once the point has left downPoint every held frame drags; a press that never moves
            // leaves moved false.
            if (touch == TouchMode.Move && (moved || Vector2.Distance(point, downPoint) > 0)) {
                moved = true;
                select.MovePress(point);
            } else if (touch == TouchMode.Rotate) {
                select.RotatePress(point);
            }
        } else if (Input.GetMouseButtonUp(0)) {
            TouchUp();
        }
    }

    //  選択中のピース本体 → そのリング → 他のピースの順
    void TouchDown(Vector2 point) {
        // The selected piece's body is tested before its ring, so a point over both drags the
        // piece.
        Collider2D col = Physics2D.OverlapPoint(point, pieceLayerMask);
        PazzlePiece piece = col ? col.GetComponent<PazzlePiece>() : null;
        if (select != null && piece != select) {
            Collider2D ring = Physics2D.OverlapPoint(point, ringLayerMask);
            if (ring && ring.gameObject == select.circle) {
                pazzleTalk.stopTalk();
                // Type 1 rotates from the point alone; other types also get whether the press is
                // more sideways than vertical from the piece centre, e.g. an offset of (2, 1)
                // passes true.
                if (select.pieceType == 1) {
                    select.RotateDown(point);
                } else {
                    Vector2 d = point - (Vector2)select.transform.position;
                    select.RotateDown(Mathf.Abs(d.x) > Mathf.Abs(d.y), point);
                }
                touch = TouchMode.Rotate;
                return;
            }
        }
        // Empty space keeps the current selection.
        if (piece == null) {
            return;
        }

        pazzleTalk.stopTalk();
        if (select != null && select != piece) {
            select.Cancel();
        }
        select = piece;
        select.Select();
        select.MoveDown(point);
        downPoint = point;
        moved = false;
        touch = TouchMode.Move;
    }

    void TouchUp() {
        // A finished drag always ends the selection: a failed MoveUp sends the piece back and
        // cancels it. A tap without movement keeps the piece selected and runs no Check.
        if (touch == TouchMode.Move && moved) {
            if (select.MoveUp()) {
                select.Fit();
            } else {
                select.MoveDefPos();
                select.Cancel();
            }
            select = null;
            Check();
        } else if (touch == TouchMode.Rotate && select.RotateUp()) {
            Check();
        }
        touch = TouchMode.None;
    }

    void Check() {
        frame.ConfirmPalletColor();
        if (frame.ConfirmCompletePazzle()) {
            if (frame.ConfirmCompletePallet()) {
                Clear();
            } else {
                pazzleTalk.showNoClearTalk();
            }
            return;
        }
        moves++;
        // Every TALK_MOVES checks a talk is shown, e.g. with 10 the tenth check talks and resets
        // moves to 0.
        if (moves >= AppValue.Instance.TALK_MOVES) {
            moves = 0;
            pazzleTalk.showMovesTalk();
        }
    }
    #endregion

    #region Clear
    void Clear() {
        // Input stops first, and any selection is cancelled before the clear screen.
        playFlag = false;
        if (select != null) {
            select.Cancel();
            select = null;
        }
        pazzleTalk.stopTalk();
        pazzleUI.StageEndUI();

        SPArray sp = GetCourseSPArray();
        bool first = sp.clear(selectLv, selectNum);
        // The && keeps the index in range: clearing the last stage, e.g. index 4 of five, makes
        // next false without reading anlockStage[5].
        bool next = !sp.confirmLastStage(selectLv, selectNum) && sp.stage[selectLv].anlockStage[selectNum + 1];
        // A repeat clear shows only the clear UI, with no coins, counters or save.
        if (!first) {
            pazzleUI.StageClearUI(next);
            return;
        }

        totalClearStage++;
        // Set without Save here; SaveCourse below flushes it along with the course.
        PlayerPrefs.SetInt(PLAYER_TOTALCLEARSTAGE, totalClearStage);
        Quest.Instance.OnPazzleQuest();
        stageSelect.clear(selectNum, selectLv);
        //  レベル全クリアで次のレベルが解放された
        if (sp.confirmAllclear(selectLv) && selectLv < sp.anlockLv.Length - 1) {
            stageSelect.AnLockLv(selectLv + 1);
            stageSelect.confirmAnLock(selectLv + 1);
        }
        SaveCourse();

        int coin = AppValue.Instance.GetPazzleClearCoin(selectLv);
        pazzleUI.SetClearCoin(coin);
        // totalClearStage counts over all courses, so this branch runs only for the first stage
        // cleared anywhere.
        if (totalClearStage == 1) {
            //  初クリアはチュートリアルがコインを渡す
            Tutorial.Instance.PazzleClearTutoStart();
            pazzleUI.StageClearUI(next);
        } else {
            AppManager.Instance.AddCoin(coin);
            AppManager.Instance.UpdateCoinsEffect();
            pazzleUI.SetActiveClearCoin(true);
            if (sp.ConfirmCourseClear()) {
                pazzleUI.CourseClearUI(next);
            } else {
                pazzleUI.ClearBonusUI(next);
            }
        }
    }
    #endregion

    #region Hint
    public void OnHint() {
        if (frame.ConfirmPazzleHint()) {
            return;
        }

        // The free hint is spent first, then a stored hint, then a rewarded movie.
        if (freeHint) {
            freeHint = false;
            ShowHint();
        } else if (AppManager.Instance.ConfirmHint()) {
            AppManager.Instance.RemoveHint();
            Quest.Instance.OnHintQuest();
            ShowHint();
        } else {
            // onFail is null, so a movie that is not ready or not finished gives no hint; a
            // finished one calls ShowHint without using a stored hint.
            MovieAds.Instance.ShowMovie("hint", ShowHint, null);
        }
    }

    void ShowHint() {
        frame.PazzleHint();
        // After the hint the UI shows the stored count if any remain, otherwise the movie button.
        if (AppManager.Instance.ConfirmHint()) {
            pazzleUI.HintUpdate(AppManager.Instance.Hints);
        } else {
            pazzleUI.MovieHint();
        }
    }
    #endregion
}
