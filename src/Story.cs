using UnityEngine;

/// <summary>
/// The story menu. Row i of pazzleStoryLists is course i's story. The rows are checked when the menu
/// starts and each time it opens; a story that became readable since then gets its new mark.
/// </summary>
public class Story : SingletonMonoBehaviourFast<Story> {

    [SerializeField] PazzleStoryList[] pazzleStoryLists;
    [SerializeField] ItemStoryList[] itemStoryLists;
    bool started;

    void Start() {
        // Stories readable before this run show no new mark.
        for (int i = 0; i < pazzleStoryLists.Length; i++) {
            pazzleStoryLists[i].initClearConfirm(false);
        }
        for (int i = 0; i < itemStoryLists.Length; i++) {
            itemStoryLists[i].initClearConfirm(false);
        }
        started = true;
    }

    void OnEnable() {
        if (!started) {
            return;
        }
        for (int i = 0; i < pazzleStoryLists.Length; i++) {
            pazzleStoryLists[i].clearConfirm(i, true);
        }
        for (int i = 0; i < itemStoryLists.Length; i++) {
            itemStoryLists[i].clearConfirm(true);
        }
    }

    public void showPazzleStory(int id) {
        StoryView.setPazzleStory(id);
    }

    public void showItemStory(int id) {
        StoryView.setItemStory(id);
    }
}
