/*
 * Closes the MakeOver save prompt: hide undoes the pending edit, while save keeps it.
 */
using UnityEngine;

public class BuildSaveDialog : MonoBehaviour {

    public void hide() {
        MakeOver.Instance.Undo();
        Common.Instance.hide();
    }

    public void save() {
        MakeOver.Instance.Save();
        Common.Instance.hide();
    }
}
