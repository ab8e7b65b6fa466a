/*
 * Closing this dialog moves the puzzle to the next stage and then hides the dialog.
 */
using UnityEngine;

public class NextMovieDialog : MonoBehaviour {

    [SerializeField] UILabel titleLB;

    public void Hide() {
        Pazzle.Instance.OnNextStage();
        Common.Instance.hide();
    }
}
