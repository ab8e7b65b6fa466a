/*
 * Demonstrates DOTween calls. Start moves the object along X with start and end logs, reveals
 * messageTxt like a typewriter into messageLB, and moves the transform along a three-point
 * Catmull-Rom path. showLog collects further sample tweens.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class Test : MonoBehaviour {

    // Use this for initialization
    void Start () {

        this.transform.DOMoveX(10, 1.0f)
            .OnStart(()=>Debug.Log("移動開始"))
            .OnComplete(()=>Debug.Log("移動終了"));

        // The reveal time scales with length, so 20 characters at a display_speed of 0.05 take 1
        // second.
        float time = messageTxt.Length*display_speed;
        // Tweening from an empty string to messageTxt writes progressively longer text into the
        // label on each update.
        DOTween.To(() => string.Empty, (txt) => messageLB.text = txt, messageTxt, time).SetId("display_message");

        //path
        Vector3[] paths = new Vector3[] { new Vector3(0,0,1), new Vector3(2,2,1), new Vector3(5,5,1)};
        Tweener tweener = transform.DOPath(paths, 2, PathType.CatmullRom, PathMode.Full3D);
    }


    [SerializeField]
    private UILabel messageLB;

    //message表示速度
    [SerializeField]
    private float display_speed;

    [SerializeField]
    private string messageTxt;

    #region UseDotween

    private void showLog(string log)
    {
        Debug.Log(log);

        this.transform.DOMoveX(10, 1.0f);
        // From() makes the object start at local X 10 and animate back to its current position.
        this.transform.DOLocalMoveX(10, 1.0f).From();
        this.transform.DOScale(new Vector3(2, 2, 1), 1.0f);
        this.transform.DOScaleY(2, 1.0f);
        // LocalAxisAdd adds 90 degrees about the local Z axis instead of rotating to an absolute
        // angle.
        this.transform.DORotate(new Vector3(0, 0, 90), 1.0f, RotateMode.LocalAxisAdd);

        float time = messageTxt.Length*display_speed;
        DOTween.To(() => string.Empty, (txt) => messageLB.text = txt, messageTxt, time).SetId("display_message");
    }
    #endregion
}
