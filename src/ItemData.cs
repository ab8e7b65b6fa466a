using UnityEngine;
/// <summary>
/// One item of the item list; the id is its index in ItemDatas.itemDataArray.
/// </summary>
[System.Serializable]
public class ItemData {
    public string spriteName;
}
