/*
 * Serializable container holding every item data entry as one array field.
 */
using UnityEngine;
[System.Serializable]
public class ItemDatas {

    public ItemData[] itemDataArray;
}
