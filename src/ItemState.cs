/*
 * Tracks how many of one item are owned and how many are placed. getRemain returns the difference,
 * so 3 owned with 1 installed gives 2. confirmOwned is false only when owned is exactly 0.
 */
using UnityEngine;

[System.Serializable]
public class ItemState {
    public int owned;    //所持数
    public int installed;//配置済み数
    public void addOwned() {
        owned++;
    }
    public void addInstalled() {
        installed++;
    }
    public void exceptInstalled() {
        installed--;
    }
    public int getRemain() {
        return owned - installed;
    }
    public bool confirmOwned() {
        if (owned == 0) {
            return false;
        }
        return true;
    }   
}
