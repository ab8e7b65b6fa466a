/*
 * Keeps the player's item counts, the garden layout and the removed rocks in PlayerPrefs, and
 * drives the garden editing UI. Awake loads all three and rebuilds each item's installed count
 * from the saved squares. Mode buttons go through SetMode, which resets the pick, closes the list
 * and redraws the squares; OnSquare and OnItem then act on the current mode, with the selected
 * item in selectItemID. Square edits stay in memory until Save writes the garden; Undo reloads the
 * saved layout instead. Item counts and rock removals are saved as soon as they change.
 */
using UnityEngine;

/// <summary>
/// Garden mode and the owner of the items and the rocks: owned items, the squares on the field and
/// what stands on them (saved on Save, put back on Undo), and the rocks that can be broken.
/// </summary>
public class MakeOver : MonoBehaviour
{
    public static MakeOver Instance;

    enum Mode
    {
        None, Put, Move, Copy, Store
    }

    const string PLAYER_ITEM = "PLAYER_ITEM";
    const string PLAYER_GARDEN = "PLAYER_GARDEN";
    const string PLAYER_ROCK = "PLAYER_ROCK";

    [SerializeField]
    ItemState[] items;
    [SerializeField]
    int[] garden;
    [SerializeField]
    int[] rocks;
    [SerializeField]
    Mode mode;
    [SerializeField]
    int pick = -1;
    [SerializeField]
    int selectRock;
    public int selectItemID;

    //庭のマス
    [SerializeField]
    UIButton[] squareBtns;
    [SerializeField]
    UISprite[] squareItemSPs;

    //アイテムリスト
    [SerializeField]
    GameObject itemList;
    [SerializeField]
    UIGrid grid;
    [SerializeField]
    UIButton[] itemBtns;
    [SerializeField]
    UISprite[] itemSPs;
    [SerializeField]
    UILabel[] itemLBs;
    int[] listIDs;

    //岩
    [SerializeField]
    UIButton[] rockBtns;
    [SerializeField]
    bool[] bigRocks;
    [SerializeField]
    Rock rock;

    private void Awake()
    {
        Instance = this;
        listIDs = new int[itemBtns.Length];

        // The owned counts are indexed by item id, so the array matches the item list's length.
        int[] owned = PlayerPrefsX.GetIntArray(PLAYER_ITEM, 0, AppValue.Instance.itemData.Length);
        items = new ItemState[owned.Length];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = new ItemState();
            items[i].owned = owned[i];
        }
        // Must run after items is built, since it adds each saved square's item to
        // items[id].installed.
        LoadGarden();

        // 0 means the rock is still there, so its button stays active; RemoveRock stores 1.
        rocks = PlayerPrefsX.GetIntArray(PLAYER_ROCK, 0, rockBtns.Length);
        for (int i = 0; i < rockBtns.Length; i++)
        {
            rockBtns[i].gameObject.SetActive(rocks[i] == 0);
        }
    }

    #region Item
    /// <summary>
    /// Adds one owned item; an item new to the player counts for the item quest.
    /// </summary>
    public void AddItem(int id)
    {
        // Checked before addOwned, so it sees the item as it was before this addition.
        if (!items[id].confirmOwned())
        {
            Quest.Instance.OnItemGetQuest();
        }
        items[id].addOwned();

        // The whole owned array is written back on every addition, not just the changed entry.
        int[] owned = new int[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            owned[i] = items[i].owned;
        }
        PlayerPrefsX.SetIntArray(PLAYER_ITEM, owned);
        PlayerPrefs.Save();

        // An open list is rebuilt so its counts include the new item.
        if (itemList.activeSelf)
        {
            ShowList();
        }
    }

    //コピー
    public void AddItem()
    {
        // Uses the id last picked in the item list by OnItem.
        AddItem(selectItemID);
    }

    public bool ConfirmOwnedItem(int id)
    {
        return items[id].confirmOwned();
    }

    public bool EnoughOwnedItem(int id, int count)
    {
        return items[id].owned >= count;
    }
    #endregion

    #region Garden
    public void Show()
    {
        SetMode(Mode.None);
        for (int i = 0; i < squareBtns.Length; i++)
        {
            squareBtns[i].gameObject.SetActive(true);
        }
    }

    public void OnPut()
    {
        SetMode(Mode.Put);
        ShowList();
    }

    public void OnMove()
    {
        SetMode(Mode.Move);
    }

    public void OnCopy()
    {
        SetMode(Mode.Copy);
        ShowList();
    }

    public void OnStore()
    {
        SetMode(Mode.Store);
    }

    public void OnStoreAll()
    {
        SetMode(Mode.None);
        // Clears squares and installed counts in memory only; nothing is stored until Save.
        for (int i = 0; i < garden.Length; i++)
        {
            garden[i] = 0;
        }
        for (int i = 0; i < items.Length; i++)
        {
            items[i].installed = 0;
        }
        RefreshSquares();
    }

    public void OnFinish()
    {
        SetMode(Mode.None);
        Common.Instance.showSaveDialog();
    }

    public void OnClose()
    {
        itemList.SetActive(false);
    }

    void SetMode(Mode m)
    {
        Sound.instance.DECISION_SE();
        mode = m;
        // Dropping the pick here means a half-done move never carries into another mode.
        pick = -1;
        OnClose();
        RefreshSquares();
    }

    /// <summary>
    /// Put lists the items with some left to put, copy every owned item; row i shows listIDs[i].
    /// </summary>
    void ShowList()
    {
        int n = 0;
        // Starts at 1 because item 0 is "no item"; ids past the number of rows are not listed.
        // Example: if only ids 1 and 3 have a count above 0, listIDs gets {1, 3} and only the
        // first two rows show.
        for (int id = 1; id < items.Length && n < itemBtns.Length; id++)
        {
            int count = mode == Mode.Put ? items[id].getRemain() : items[id].owned;
            if (count <= 0)
            {
                continue;
            }
            listIDs[n] = id;
            itemSPs[n].spriteName = AppValue.Instance.GetItemSpriteName(id);
            itemLBs[n].text = count.ToString();
            n++;
        }
        for (int i = 0; i < itemBtns.Length; i++)
        {
            itemBtns[i].gameObject.SetActive(i < n);
        }
        itemList.SetActive(true);
        grid.Reposition();
    }

    //リストのアイテム押下
    public void OnItem()
    {
        Sound.instance.DECISION_SE();
        // The pressed row's index in itemBtns maps through listIDs to the item id it shows.
        selectItemID = listIDs[System.Array.IndexOf(itemBtns, UIButton.current)];
        if (mode == Mode.Copy)
        {
            Common.Instance.showCopyDialog();
        }
    }

    //マス押下
    public void OnSquare()
    {
        int num = System.Array.IndexOf(squareBtns, UIButton.current);
        switch (mode)
        {
            case Mode.Put:
                // Refuses an occupied square, no selection (id 0), or an item with nothing left to
                // put; selectItemID is not cleared by SetMode, so an earlier pick can still be in
                // place.
                if (garden[num] != 0 || selectItemID == 0 || items[selectItemID].getRemain() <= 0)
                {
                    return;
                }
                garden[num] = selectItemID;
                items[selectItemID].addInstalled();
                ShowList();
                break;
            case Mode.Move:
                // The first square picks an item; the second takes it, swapping with what stood there.
                if (pick < 0)
                {
                    if (garden[num] == 0)
                    {
                        return;
                    }
                    pick = num;
                }
                else
                {
                    // Swapping also moves onto an empty square, and picking the same square twice
                    // swaps it with itself and just clears the pick; installed counts are
                    // unchanged because the item stays in the garden.
                    int temp = garden[num];
                    garden[num] = garden[pick];
                    garden[pick] = temp;
                    pick = -1;
                }
                break;
            case Mode.Store:
                if (garden[num] == 0)
                {
                    return;
                }
                // Returns the item to the stock by lowering its installed count before the square
                // is emptied.
                items[garden[num]].exceptInstalled();
                garden[num] = 0;
                break;
            default:
                // None and Copy ignore square presses, with no sound or redraw.
                return;
        }
        Sound.instance.DECISION_SE();
        RefreshSquares();
    }

    void RefreshSquares()
    {
        for (int i = 0; i < squareBtns.Length; i++)
        {
            squareItemSPs[i].gameObject.SetActive(garden[i] != 0);
            // Set even for an empty square, which gets item 0's sprite but stays hidden by the
            // line above.
            squareItemSPs[i].spriteName = AppValue.Instance.GetItemSpriteName(garden[i]);
            // The picked square shows red; in Put mode empty squares show green as places to put;
            // all others show the plain frame.
            if (i == pick)
            {
                squareBtns[i].normalSprite = "makeover_red";
            }
            else if (mode == Mode.Put && garden[i] == 0)
            {
                squareBtns[i].normalSprite = "makeover_green";
            }
            else
            {
                squareBtns[i].normalSprite = "makeover_frame";
            }
        }
    }

    void LoadGarden()
    {
        garden = PlayerPrefsX.GetIntArray(PLAYER_GARDEN, 0, squareBtns.Length);
        // Installed counts are rebuilt from the loaded squares, so they always match what stands
        // in the garden.
        for (int i = 0; i < items.Length; i++)
        {
            items[i].installed = 0;
        }
        for (int i = 0; i < garden.Length; i++)
        {
            if (garden[i] != 0)
            {
                items[garden[i]].addInstalled();
            }
        }
        RefreshSquares();
    }

    public void Save()
    {
        PlayerPrefsX.SetIntArray(PLAYER_GARDEN, garden);
        PlayerPrefs.Save();
        BackHome();
    }

    /// <summary>
    /// Puts back the garden last saved; copies made meanwhile stay owned.
    /// </summary>
    public void Undo()
    {
        BackHome();
        // Loading after BackHome puts the saved layout back and recounts installed items, while
        // owned counts, saved by AddItem, are untouched.
        LoadGarden();
    }

    /// <summary>
    /// Leaves the mode and turns back on what HomeManager.OnBuild turned off.
    /// </summary>
    void BackHome()
    {
        mode = Mode.None;
        pick = -1;
        OnClose();
        for (int i = 0; i < squareBtns.Length; i++)
        {
            squareBtns[i].gameObject.SetActive(false);
        }
        HomeManager.Instance.OnBackHome();
        HomeManager.Instance.homeUI.SetActiveCoinFrame(true);
        HomeManager.Instance.homeUI.SetActiveSettingBtn(true);
        HomeManager.Instance.SetActiveFieldBtns(true);
        Pazzle.Instance.pazzleUI.SetActiveHintBtn(true);
    }
    #endregion

    #region Rock
    //岩押下
    public void OnRock()
    {
        // The index is kept for RemoveRock and RemoveRockDisplay, which both use selectRock.
        selectRock = System.Array.IndexOf(rockBtns, UIButton.current);
        Common.Instance.showRemoveRockDialog();
    }

    /// <summary>
    /// Saves the rock as removed and plays the break; its animation calls RemoveRockDisplay.
    /// </summary>
    public void RemoveRock()
    {
        // Saved before the animation plays, so the rock stays removed even if the display step
        // never runs.
        rocks[selectRock] = 1;
        PlayerPrefsX.SetIntArray(PLAYER_ROCK, rocks);
        PlayerPrefs.Save();
        rock.OnActive(bigRocks[selectRock], rockBtns[selectRock].transform.position);
    }

    public void RemoveRockDisplay()
    {
        // The button is hidden only here, after the break animation has played.
        rockBtns[selectRock].gameObject.SetActive(false);
    }
    #endregion
}
