/*
 * Plays a two-character dialogue scene. At start, two sets of stories are parsed from JSON text
 * assets, and a static entry point picks one story by index. A coroutine then opens the view and,
 * after a delay, begins the first line. Each line runs in two stages: first a DOTween sequence
 * jumps the speaking character and can pop an emotion icon, then its completion starts a
 * typewriter tween that fills the label. Next() is the single input handler. While either stage is
 * running it completes that stage instead of advancing, and once the line index reaches the array
 * length it closes the view. The state shared between these steps is talkNum, emotionFlag and
 * typeFlag.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class StoryView : MonoBehaviour
{
    [SerializeField] bool debugFlag;
    [SerializeField] int debugNum;
    /// <summary>
    /// Selects which emotion case OnEmotionTest plays on both characters at once; values outside
    /// 1–7 play only the two jumps.
    /// </summary>
    [SerializeField] int debugAnimeNum;

    /// <summary>
    /// Root transform that Start rescales to the screen's aspect ratio.
    /// </summary>
    [SerializeField] Transform stage;
    /// <summary>
    /// Assigned in Start; the static setPazzleStory and setItemStory dereference it, so they fail
    /// if called before this component's Start has run.
    /// </summary>
    static StoryView self;

    /// <summary>
    /// Overwritten in Start by data parsed from the story_item JSON asset, so values set in the
    /// inspector do not survive into play.
    /// </summary>
    [SerializeField] StoryDatas ItemStorys;
    [SerializeField] StoryDatas PazzleStorys;


    // TALK
    [SerializeField] int                talkNum;
    /// <summary>
    /// True from the moment an emotion sequence is built until its OnComplete runs; while true,
    /// Next completes the sequence instead of advancing.
    /// </summary>
    [SerializeField] bool               emotionFlag;
    /// <summary>
    /// True while the typewriter tween runs; it is cleared only in that tween's OnComplete.
    /// </summary>
    [SerializeField] bool               typeFlag;

    /// <summary>
    /// Lines of the current story, replaced by setStory; talkNum indexes it and reaches
    /// talkDatas.Length when every line has been shown.
    /// </summary>
    [SerializeField] TalkData[]         talkDatas;
    [SerializeField] UISprite           characterL;
    [SerializeField] UISprite           characterR;

    [SerializeField] GameObject         view;
    [SerializeField] GameObject         balloon;
    [SerializeField] GameObject         tailL;
    [SerializeField] GameObject         tailR;
    [SerializeField] GameObject         nextBtn;
    [SerializeField] UILabel            serifLB;
    /// <summary>
    /// Full text of the line being typed; serifTime is its typing duration.
    /// </summary>
    [HideInInspector] string            serifTxt;
    [HideInInspector] float             serifTime;

    /// <summary>
    /// Indexed directly by emotion codes 1–7 and index 0 is never touched, so both arrays need at
    /// least 8 entries for code 7 to work.
    /// </summary>
    [SerializeField] Transform[] emotionLs;
    [SerializeField] Transform[] emotionRs;

    void Start() {
        // Scale is the screen's width-to-height ratio divided by 0.56338, so a screen with exactly
        // that ratio gets 1. For example, 1080×1920 gives 0.5625 / 0.56338 ≈ 0.998.
        if (!AppManager.Instance.iPhone10) {
			float rate = (float)Screen.width / Screen.height;
			stage.setScaleXY (rate / 0.56338f);
		}

        // The loaded TextAsset is instantiated and its text is parsed by JsonUtility into
        // StoryDatas, whose storyDataArray the static setters index.
        TextAsset item = Instantiate(Resources.Load("Story_JP/story_item")) as TextAsset;
        ItemStorys = JsonUtility.FromJson<StoryDatas>(item.text);

        TextAsset pazzle = Instantiate(Resources.Load("Story_JP/story_pazzle")) as TextAsset;
        PazzleStorys = JsonUtility.FromJson<StoryDatas>(pazzle.text);

        self = GetComponent<StoryView>();
    }

    /// <summary>
    /// num indexes storyDataArray with no range check, so a value outside the parsed array throws
    /// before anything is shown.
    /// </summary>
    public static void setPazzleStory(int num) {
        self.setStory(self.PazzleStorys.storyDataArray[num]);
    }

    public static void setItemStory(int num) {
        self.setStory(self.ItemStorys.storyDataArray[num]);
    }

    /// <summary>
    /// Resets the line index, clears the label and balloon and picks sprites named "top_" plus the
    /// story's character names. The first line starts only through the StartStory coroutine.
    /// </summary>
    void setStory(StoryData story) {
        Loading.instance.OnLoading();
        view.SetActive(true);

        talkDatas = story.talkDataArray;
        talkNum = 0;

        serifLB.text = string.Empty;
        characterL.spriteName = "top_" + story.characterL;
        characterR.spriteName = "top_" + story.characterR;
        balloon.SetActive(false);
        tailL.SetActive(false);
        tailR.SetActive(false);
        // Started by name, so it runs as a Unity coroutine on this component.
        StartCoroutine("StartStory");
    }

    /// <summary>
    /// Called from Next once talkNum equals the number of lines.
    /// </summary>
    public void End() {
        StartCoroutine("FinishStory");
    }

    IEnumerator StartStory() {
        // The scene sits for 2.5 s before the first line. The next button appears only after Next
        // has started it, so no tap can arrive during the wait.
        yield return new WaitForSeconds(2.5f);
        Next();
        nextBtn.SetActive(true);
    }

    IEnumerator FinishStory() {
        Loading.instance.OnLoading();
        // Waits until the end of the current frame before hiding the button and the view.
        yield return new WaitForEndOfFrame();
        nextBtn.SetActive(false);
        view.SetActive(false);
    }



    #region TALK

    /// <summary>
    /// A tap has three outcomes. If an emotion is playing, it skips to the typing. If text is
    /// typing, it shows the full line. Otherwise it starts the next line or ends the story.
    /// </summary>
    public void Next() {
        if (emotionFlag) {
            // Completing the sequence runs its OnComplete, which clears emotionFlag and calls
            // TypeText, so this tap starts the typing at once.
            DOTween.Complete("EmotionAnime");
            return;
        }

        if (typeFlag) {
            // Completing the tween shows the whole line and runs its OnComplete, which clears
            // typeFlag and increments talkNum. The tap that finishes typing therefore never starts
            // the next line; the following tap does.
            DOTween.Complete("TypeText");
            return;
        }

        serifLB.text = string.Empty;
        balloon.SetActive(false);

        // With an empty talkDataArray the first call ends the story at once, because talkNum
        // starts at 0 and equals Length.
        if (talkNum != talkDatas.Length) {

            // Only the exact string "L" selects the left character; any other position value,
            // including lowercase, goes to the right.
            if (talkDatas[talkNum].position.Equals("L")) {
                OnEmotionL(talkDatas[talkNum].emotion);
            } else {
                OnEmotionR(talkDatas[talkNum].emotion);
            }

        } else {
            End();
        }
    }

    /// <summary>
    /// Runs only from an emotion sequence's OnComplete, so the balloon always appears after the
    /// character's jump and icon.
    /// </summary>
    void TypeText() {
        Sound.instance.BALLOON_SE();

        balloon.SetActive(true);
        // The tail points at the speaker, using the same "L" test as Next.
        if (talkDatas[talkNum].position.Equals("L")) {
            tailL.SetActive(true);
            tailR.SetActive(false);
        } else {
            tailL.SetActive(false);
            tailR.SetActive(true);
        }
        

        serifTxt = talkDatas[talkNum].serif;
        typeFlag = true;

        // Typing takes 0.08 s per character; a 25-character line types in 25 × 0.08 = 2.0 s, and
        // an empty line completes immediately.
        serifTime = (serifTxt.Length * 0.08f);


        // A string tween from empty to serifTxt reveals the line character by character through
        // the setter. The "TypeText" id lets Next complete it.
        DOTween.To(() => string.Empty, (txt) => serifLB.text = txt, serifTxt, serifTime).SetId("TypeText").OnComplete(
            () => {
                Debug.Log("complete txt:" + talkNum);
                typeFlag = false;
                // This is the only place talkNum advances, so an unfinished line is never skipped.
                talkNum++;
            }
        );

    }

    /// <summary>
    /// Builds the left character's reaction for one line, then types the text. The right-hand
    /// version mirrors it with characterR and emotionRs.
    /// </summary>
    void OnEmotionL(int emotion) {
        emotionFlag = true;
        // The "EmotionAnime" id is what Next passes to DOTween.Complete.
        Sequence seq = DOTween.Sequence().SetId("EmotionAnime");
        // Jumps to its own current local position, 50 units high, twice in 0.5 s, so the character
        // lands back where it started.
        seq.Append(characterL.transform.DOLocalJump(characterL.transform.localPosition, 50, 2, 0.5f));
        switch (emotion) {
            // Code 0, like any code outside 0–7, plays only the jump.
            case 0:

                break;
            case 1://！
                // The icon is set to scale 0 first so it does not flash at full size. OnStart
                // activates it only when its scale-up tween begins, after the jump.
                emotionLs[1].setScaleXYZ(0);
                seq.Append(emotionLs[1].DOScale(1, 0.2f).SetEase(Ease.OutBack).OnStart(() => emotionLs[1].gameObject.SetActive(true)));
                // After a 0.2 s hold the icon scales back to 0 and is deactivated.
                seq.Append(emotionLs[1].DOScale(0, 0.2f).SetDelay(0.2f).OnComplete(() => emotionLs[1].gameObject.SetActive(false)));
                break;
            case 2://？
                emotionLs[2].setScaleXYZ(0);
                seq.Append(emotionLs[2].DOScale(1, 0.25f).SetEase(Ease.OutBack).OnStart(() => emotionLs[2].gameObject.SetActive(true)));
                // Tilts the icon to −20° on z and back before hiding it.
                seq.Append(emotionLs[2].DOLocalRotate(new Vector3(0, 0, -20), 0.2f));
                seq.Append(emotionLs[2].DOLocalRotate(Vector3.zero, 0.2f).OnComplete(() => emotionLs[2].gameObject.SetActive(false)));
                break;
            case 3://怒り
                emotionLs[3].setScaleXYZ(0);
                seq.Append(emotionLs[3].DOScale(1, 0.3f).SetEase(Ease.OutBack).OnStart(() => emotionLs[3].gameObject.SetActive(true)));
                seq.Append(emotionLs[3].DOScale(0, 0.2f).SetDelay(0.2f).OnComplete(() => emotionLs[3].gameObject.SetActive(false)));
                break;
            case 4://困る
                emotionLs[4].setScaleXYZ(0);
                seq.Append(emotionLs[4].DOScale(1, 0.3f).SetEase(Ease.OutBack).OnStart(() => emotionLs[4].gameObject.SetActive(true)));
                seq.Append(emotionLs[4].DOScale(0, 0.2f).SetDelay(0.2f).OnComplete(() => emotionLs[4].gameObject.SetActive(false)));
                break;
            case 5://涙目・・・
                emotionLs[5].setScaleXYZ(0);
                seq.Append(emotionLs[5].DOScale(1, 0.5f).SetEase(Ease.OutBack).OnStart(() => emotionLs[5].gameObject.SetActive(true)));
                // Join starts the rotation together with the 0.5 s scale-up, so the sequence ends
                // 0.75 s after the jump, at 1.25 s. The icon is hidden when the 540° spin about
                // world Y finishes.
                seq.Join(emotionLs[5].DOLocalRotate(new Vector3(0, 540, 0), 0.75f, RotateMode.WorldAxisAdd).OnComplete(() => emotionLs[5].gameObject.SetActive(false)));
                break;
            case 6://ドキドキ
                emotionLs[6].setScaleXYZ(0);
                seq.Append(emotionLs[6].DOScale(1, 0.2f).SetEase(Ease.OutBack).OnStart(() => emotionLs[6].gameObject.SetActive(true)));
                seq.Append(emotionLs[6].DOScale(0, 0.1f).SetDelay(0.2f).OnComplete(() => emotionLs[6].gameObject.SetActive(false)));
                break;
            case 7://照れ
                emotionLs[7].setScaleXYZ(0);
                seq.Append(emotionLs[7].DOScale(1, 0.2f).SetEase(Ease.OutBack).OnStart(() => emotionLs[7].gameObject.SetActive(true)));
                seq.Append(emotionLs[7].DOScale(0, 0.2f).SetDelay(0.2f).OnComplete(() => emotionLs[7].gameObject.SetActive(false)));
                break;
        }
		// The sequence's completion is the hand-off to typing; clearing emotionFlag first lets
		// Next's typing branch take over from here.
		seq.OnComplete (() => {
			// Sequence動作完了時の処理
            Debug.Log("seqL Complete");
            emotionFlag = false;
            TypeText();
        });
    }

    /// <summary>
    /// Same reaction pipeline as OnEmotionL, driven by characterR and emotionRs.
    /// </summary>
    void OnEmotionR(int emotion) {
        emotionFlag = true;
        Sequence seq = DOTween.Sequence().SetId("EmotionAnime");
        seq.Append(characterR.transform.DOLocalJump(characterR.transform.localPosition, 50, 2, 0.5f));
        switch (emotion) {
            case 0:

                break;
            case 1://！
                emotionRs[1].setScaleXYZ(0);
                seq.Append(emotionRs[1].DOScale(1, 0.2f).SetEase(Ease.OutBack).OnStart(() => emotionRs[1].gameObject.SetActive(true)));
                seq.Append(emotionRs[1].DOScale(0, 0.2f).SetDelay(0.2f).OnComplete(() => emotionRs[1].gameObject.SetActive(false)));
                break;
            case 2://？
                emotionRs[2].setScaleXYZ(0);
                seq.Append(emotionRs[2].DOScale(1, 0.25f).SetEase(Ease.OutBack).OnStart(() => emotionRs[2].gameObject.SetActive(true)));
                seq.Append(emotionRs[2].DOLocalRotate(new Vector3(0, 0, -20), 0.2f));
                seq.Append(emotionRs[2].DOLocalRotate(Vector3.zero, 0.2f).OnComplete(() => emotionRs[2].gameObject.SetActive(false)));
                break;
            case 3://怒り
                emotionRs[3].setScaleXYZ(0);
                seq.Append(emotionRs[3].DOScale(1, 0.3f).SetEase(Ease.OutBack).OnStart(() => emotionRs[3].gameObject.SetActive(true)));
                seq.Append(emotionRs[3].DOScale(0, 0.2f).SetDelay(0.2f).OnComplete(() => emotionRs[3].gameObject.SetActive(false)));
                break;
            case 4://困る
                emotionRs[4].setScaleXYZ(0);
                seq.Append(emotionRs[4].DOScale(1, 0.3f).SetEase(Ease.OutBack).OnStart(() => emotionRs[4].gameObject.SetActive(true)));
                seq.Append(emotionRs[4].DOScale(0, 0.2f).SetDelay(0.2f).OnComplete(() => emotionRs[4].gameObject.SetActive(false)));
                break;
            case 5://涙目・・・
                emotionRs[5].setScaleXYZ(0);
                seq.Append(emotionRs[5].DOScale(1, 0.5f).SetEase(Ease.OutBack).OnStart(() => emotionRs[5].gameObject.SetActive(true)));
                seq.Join(emotionRs[5].DOLocalRotate(new Vector3(0, 540, 0), 0.75f, RotateMode.WorldAxisAdd).OnComplete(() => emotionRs[5].gameObject.SetActive(false)));
                break;
            case 6://ドキドキ
                emotionRs[6].setScaleXYZ(0);
                seq.Append(emotionRs[6].DOScale(1, 0.2f).SetEase(Ease.OutBack).OnStart(() => emotionRs[6].gameObject.SetActive(true)));
                seq.Append(emotionRs[6].DOScale(0, 0.1f).SetDelay(0.2f).OnComplete(() => emotionRs[6].gameObject.SetActive(false)));
                break;
            case 7://照れ
                emotionRs[7].setScaleXYZ(0);
                seq.Append(emotionRs[7].DOScale(1, 0.2f).SetEase(Ease.OutBack).OnStart(() => emotionRs[7].gameObject.SetActive(true)));
                seq.Append(emotionRs[7].DOScale(0, 0.2f).SetDelay(0.2f).OnComplete(() => emotionRs[7].gameObject.SetActive(false)));
                break;
        }
		seq.OnComplete (() => {
			// Sequence動作完了時の処理
            Debug.Log("seqR Complete");
            emotionFlag = false;
            TypeText();
        });
    }

    /// <summary>
    /// Plays debugAnimeNum's reaction on the right and left characters at once. These sequences
    /// have no id, set no flags and never call TypeText, so Next cannot complete them and no line
    /// advances.
    /// </summary>
    void OnEmotionTest() {
        // R
        Sequence seq = DOTween.Sequence();
        seq.Append(characterR.transform.DOLocalJump(characterR.transform.localPosition, 50, 2, 0.5f));
        switch (debugAnimeNum) {
            case 1://！
                emotionRs[1].setScaleXYZ(0);
                seq.Append(emotionRs[1].DOScale(1, 0.2f).SetEase(Ease.OutBack).OnStart(() => emotionRs[1].gameObject.SetActive(true)));
                seq.Append(emotionRs[1].DOScale(0, 0.2f).SetDelay(0.2f).OnComplete(() => emotionRs[1].gameObject.SetActive(false)));
                break;
            case 2://？
                emotionRs[2].setScaleXYZ(0);
                seq.Append(emotionRs[2].DOScale(1, 0.25f).SetEase(Ease.OutBack).OnStart(() => emotionRs[2].gameObject.SetActive(true)));
                seq.Append(emotionRs[2].DOLocalRotate(new Vector3(0, 0, -20), 0.2f));
                seq.Append(emotionRs[2].DOLocalRotate(Vector3.zero, 0.2f).OnComplete(() => emotionRs[2].gameObject.SetActive(false)));
                break;
            case 3://怒り
                emotionRs[3].setScaleXYZ(0);
                seq.Append(emotionRs[3].DOScale(1, 0.3f).SetEase(Ease.OutBack).OnStart(() => emotionRs[3].gameObject.SetActive(true)));
                // Unlike the talk versions, cases 3 and 4 here scale out with no 0.2 s hold.
                seq.Append(emotionRs[3].DOScale(0, 0.2f).OnComplete(() => emotionRs[3].gameObject.SetActive(false)));
                break;
            case 4://困る
                emotionRs[4].setScaleXYZ(0);
                seq.Append(emotionRs[4].DOScale(1, 0.3f).SetEase(Ease.OutBack).OnStart(() => emotionRs[4].gameObject.SetActive(true)));
                seq.Append(emotionRs[4].DOScale(0, 0.2f).OnComplete(() => emotionRs[4].gameObject.SetActive(false)));
                break;
            case 5://涙目・・・
                emotionRs[5].setScaleXYZ(0);
                seq.Append(emotionRs[5].DOScale(1, 0.5f).SetEase(Ease.OutBack).OnStart(() => emotionRs[5].gameObject.SetActive(true)));
                seq.Join(emotionRs[5].DOLocalRotate(new Vector3(0, 540, 0), 0.75f, RotateMode.WorldAxisAdd).OnComplete(() => emotionRs[5].gameObject.SetActive(false)));
                break;
            case 6://ドキドキ
                emotionRs[6].setScaleXYZ(0);
                seq.Append(emotionRs[6].DOScale(1, 0.2f).SetEase(Ease.OutBack).OnStart(() => emotionRs[6].gameObject.SetActive(true)));
                seq.Append(emotionRs[6].DOScale(0, 0.1f).SetDelay(0.2f).OnComplete(() => emotionRs[6].gameObject.SetActive(false)));
                break;
            case 7://照れ
                emotionRs[7].setScaleXYZ(0);
                seq.Append(emotionRs[7].DOScale(1, 0.2f).SetEase(Ease.OutBack).OnStart(() => emotionRs[7].gameObject.SetActive(true)));
                seq.Append(emotionRs[7].DOScale(0, 0.2f).SetDelay(0.2f).OnComplete(() => emotionRs[7].gameObject.SetActive(false)));
                break;
        }

        // L
        Sequence seq2 = DOTween.Sequence();
        seq2.Append(characterL.transform.DOLocalJump(characterL.transform.localPosition, 50, 2, 0.5f));
        switch (debugAnimeNum) {
            case 1://！
                emotionLs[1].setScaleXYZ(0);
                seq2.Append(emotionLs[1].DOScale(1, 0.2f).SetEase(Ease.OutBack).OnStart(() => emotionLs[1].gameObject.SetActive(true)));
                seq2.Append(emotionLs[1].DOScale(0, 0.2f).SetDelay(0.2f).OnComplete(() => emotionLs[1].gameObject.SetActive(false)));
                break;
            case 2://？
                emotionLs[2].setScaleXYZ(0);
                seq2.Append(emotionLs[2].DOScale(1, 0.25f).SetEase(Ease.OutBack).OnStart(() => emotionLs[2].gameObject.SetActive(true)));
                seq2.Append(emotionLs[2].DOLocalRotate(new Vector3(0, 0, -20), 0.2f));
                seq2.Append(emotionLs[2].DOLocalRotate(Vector3.zero, 0.2f).OnComplete(() => emotionLs[2].gameObject.SetActive(false)));
                break;
            case 3://怒り
                emotionLs[3].setScaleXYZ(0);
                seq2.Append(emotionLs[3].DOScale(1, 0.3f).SetEase(Ease.OutBack).OnStart(() => emotionLs[3].gameObject.SetActive(true)));
                seq2.Append(emotionLs[3].DOScale(0, 0.2f).OnComplete(() => emotionLs[3].gameObject.SetActive(false)));
                break;
            case 4://困る
                emotionLs[4].setScaleXYZ(0);
                seq2.Append(emotionLs[4].DOScale(1, 0.3f).SetEase(Ease.OutBack).OnStart(() => emotionLs[4].gameObject.SetActive(true)));
                seq2.Append(emotionLs[4].DOScale(0, 0.2f).OnComplete(() => emotionLs[4].gameObject.SetActive(false)));
                break;
            case 5://涙目・・・
                emotionLs[5].setScaleXYZ(0);
                seq2.Append(emotionLs[5].DOScale(1, 0.5f).SetEase(Ease.OutBack).OnStart(() => emotionLs[5].gameObject.SetActive(true)));
                seq2.Join(emotionLs[5].DOLocalRotate(new Vector3(0, 540, 0), 0.75f, RotateMode.WorldAxisAdd).OnComplete(() => emotionLs[5].gameObject.SetActive(false)));
                break;
            case 6://ドキドキ
                emotionLs[6].setScaleXYZ(0);
                seq2.Append(emotionLs[6].DOScale(1, 0.2f).SetEase(Ease.OutBack).OnStart(() => emotionLs[6].gameObject.SetActive(true)));
                seq2.Append(emotionLs[6].DOScale(0, 0.1f).SetDelay(0.2f).OnComplete(() => emotionLs[6].gameObject.SetActive(false)));
                break;
            case 7://照れ
                emotionLs[7].setScaleXYZ(0);
                seq2.Append(emotionLs[7].DOScale(1, 0.2f).SetEase(Ease.OutBack).OnStart(() => emotionLs[7].gameObject.SetActive(true)));
                seq2.Append(emotionLs[7].DOScale(0, 0.2f).SetDelay(0.2f).OnComplete(() => emotionLs[7].gameObject.SetActive(false)));
                break;
        }

        // Only the left sequence gets a completion callback, and it just logs.
        seq2.OnComplete(() => {
            // Sequence動作完了時の処理
            Debug.Log("seq Complete");
        });

    }

    #endregion
}
