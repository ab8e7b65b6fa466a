using UnityEngine;
/// <summary>
/// One quest of a quest line: the count to reach and its reward (itemType 0 coins, otherwise hints).
/// </summary>
[System.Serializable]
public class QuestData {
    public int count;
    public int itemType;
    public int itemCount;
}

/// <summary>
/// The quest lines, in the order of Quest's progress array.
/// </summary>
public enum QuestType {
    PAZZLE, BOX, MOVIE, HINT, SHARE, ITEM, COIN
}
