/*
 * Runs a single shared dialog: each public show method passes a content entry and a frame size to
 * confirm, which opens with show when nothing is displayed and otherwise swaps in place with
 * change. Contents values index the children of dContents, so those children must sit in the same
 * order as the enum, with child 0 standing for None. show pops the frame up from quarter scale and
 * reveals the content when the tween ends; size None skips the frame entirely. hide turns off the
 * current content, the frame and the background, and resets content to None.
 */
using UnityEngine;
using DG.Tweening;

public class Common : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several instances wake, the last one is the one callers reach.
    /// </summary>
    public static Common Instance;

    /// <summary>
    /// Each value is also a child index into dContents, so adding an entry means adding a child at
    /// the matching position.
    /// </summary>
    enum Contents
    {
        None,
        Copy,
        Save,
        Rock,
        Setting,
        Twitter,
        Login,
        BoxOpen,
        Quest,
        BonusRetry,
        BonusDouble,
        HowTo,
        TutoEnd,
        Hint,
        Credit,
        Bug,
        Mail,
        Term1,
        Term2,
        AnLockLv,
        Barricade,
        Link,
        NetworkError,
        ComingSoon,
        PrevMovie,
        NextMovie,
        Question150,
        Question300,
        Review
    }

    /// <summary>
    /// None means the content draws its own frame and the shared dFrame stays hidden.
    /// </summary>
    enum DialogSize
    {
        None,
        S,
        M,
        L
    }

    [SerializeField]
    Transform dContents;

    [SerializeField]
    UISprite dFrame;

    [SerializeField]
    public GameObject background;

    /// <summary>
    /// None marks that no dialog is open, which is what makes confirm choose show over change.
    /// </summary>
    [SerializeField]
    Contents content;

    [SerializeField]
    DialogSize dSize = DialogSize.S;

    private void Awake()
    {
        Instance = this;
    }

    void changeSize(DialogSize size)
    {
        // Dimensions are applied only when the size differs from the recorded one, so a repeat
        // request for the same size does no work.
        if (dSize == size) return;
        dSize = size;
        // None matches no case, so it only records the size and leaves the frame dimensions as
        // they were, forcing the next sized request to resize.
        switch (dSize)
        {
            case DialogSize.S:
                dFrame.SetDimensions(436, 543);
                break;
            case DialogSize.M:
                dFrame.SetDimensions(436, 629);
                break;
            case DialogSize.L:
                dFrame.SetDimensions(487, 773);
                break;
        }
    }

    void confirm(Contents c,DialogSize s)
    {
        if(content == Contents.None)
        {
            show(c,s);
        }
        else
        {
            change(c,s);
        }
    }

    void show(Contents c, DialogSize s)
    {
        content = c;
        background.SetActive(true);
        // dSize is set directly here rather than through changeSize, so a later S, M or L request
        // always resizes the frame.
        if(s==DialogSize.None)
        {
            dSize = DialogSize.None;
            dContents.GetChild((int)content).gameObject.SetActive(true);
        }
        else
        {
            changeSize(s);
            dFrame.transform.setScaleXYZ(0.25f);
            dFrame.gameObject.SetActive(true);
            // The lambda reads the content field when the tween finishes, not when it starts, so a
            // change made during the 0.25 s pop-up shows the newer content.
            dFrame.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack).OnComplete(() =>
              {
                  dContents.GetChild((int)content).gameObject.SetActive(true);
              });
        }
    }

    void change(Contents c,DialogSize s)
    {
        // The shared frame shows only behind a sized dialog.
        dContents.GetChild((int)content).gameObject.SetActive(false);
        content = c;
        dContents.GetChild((int)content).gameObject.SetActive(true);
        // The frame is resized in place without the pop-up tween used by show.
        changeSize(s);
        dFrame.gameObject.SetActive(s != DialogSize.None);
    }

    public void hide()
    {
        // Runs before content is reset, because the child to hide is found by the current value.
        dContents.GetChild((int)content).gameObject.SetActive(false);
        content = Contents.None;
        dFrame.gameObject.SetActive(false);
        background.SetActive(false);
    }

    public void showCopyDialog()
    {
        confirm(Contents.Copy, DialogSize.S);
    }

    public void showSaveDialog()
    {
        confirm(Contents.Save,DialogSize.S);
    }

    public void showRemoveRockDialog()
    {
        confirm(Contents.Rock, DialogSize.M);
    }

    public void showSettingDialog()
    {
        confirm(Contents.Setting, DialogSize.S);
    }

    public void showTwitterDialog()
    {
        confirm(Contents.Twitter, DialogSize.M);
    }

    public void showLoginDialog()
    {
        // Uses size None, so this content appears without the shared frame or its tween.
        confirm(Contents.Login, DialogSize.None);
    }

    public void showConfirmBoxOpenDialog()
    {
        confirm(Contents.BoxOpen, DialogSize.S);
    }

    public void showConfirmQuestDialog()
    {
        confirm(Contents.Quest, DialogSize.S);
    }

    public void showBonusRetryDialog()
    {
        confirm(Contents.BonusRetry,DialogSize.S);
    }

    public void showBonusDoubleDialog()
    {
        confirm(Contents.BonusDouble, DialogSize.S);
    }

    public void showHowToDialog()
    {
        confirm(Contents.HowTo, DialogSize.M);
    }

    public void showTutorialEndDialog()
    {
        confirm(Contents.TutoEnd, DialogSize.S);
    }

    public void showHintDialog()
    {
        confirm(Contents.Hint, DialogSize.S);
    }

    public void showCreditDialog()
    {
        confirm(Contents.Credit,DialogSize.M);
    }

    public void showBugReportDialog()
    {
        confirm(Contents.Bug , DialogSize.S);
    }

    public void showConfirmMailDialog()
    {
        // Size L sets the frame to 487 by 773.
        confirm(Contents.Mail, DialogSize.L);
    }

    public void showTerm1()
    {
        confirm(Contents.Term1, DialogSize.M);
    }

    public void showTerm2()
    {
        confirm(Contents.Term2,DialogSize.M);
    }

    public void anLockLv()
    {
        confirm(Contents.AnLockLv, DialogSize.S);
    }

    public void showBarricadeDialog()
    {
        confirm(Contents.Barricade,DialogSize.M);
    }

    public void showLinkDialog()
    {
        confirm(Contents.Link,DialogSize.M);
    }

    public void showNetworkErrorDialog()
    {
        confirm(Contents.NetworkError, DialogSize.S);
    }

    public void ComingSoonDialog()
    {
        confirm(Contents.ComingSoon,DialogSize.M);
    }

    public void PrevMovieDialog()
    {
        confirm(Contents.PrevMovie, DialogSize.S);
    }

    public void NextMovieDialog()
    {
        confirm(Contents.NextMovie, DialogSize.S);
    }

    public void Question150Dialog()
    {
        confirm(Contents.Question150, DialogSize.M);
    }

    public void Question300Dialog()
    {
        confirm(Contents.Question300, DialogSize.L);
    }

    public void ReviewDialog()
    {
        confirm(Contents.Review, DialogSize.M);
    }
}
