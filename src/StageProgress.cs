/*
 * Records one level's stages as clear and unlock flags. Stages unlock in order through
 * anlockCount: each first-time clear opens the next slot, not necessarily stageNum + 1.
 */
using UnityEngine;
[System.Serializable]
public class StageProgress{
    public int clearCount;
    public int anlockCount;
    public bool[] clearStage;
    public bool[] anlockStage;
    public bool clear(int stageNum) {
        if (clearStage[stageNum] == false)
        {
            clearCount++;
            clearStage[stageNum] = true;        //ステージクリア
            // With 5 stages and 3 already open, clearing any stage for the first time opens index
            // 3.
            anlock();                           //次のステージを解放する
            return true;
        }
        return false;
    }
    public bool confirmClearLv() {
        if (clearCount >= clearStage.Length)
            return true;
        
        return false;
    }
    public void anlock() {
        // Once every slot is open, further calls do nothing, which avoids writing past the array.
        if (anlockStage.Length <= anlockCount) {
            return;
        }
        anlockStage[anlockCount] = true;
        anlockCount++;
    }
    public bool confirmAllClear() {
        // This compares with anlockStage's length, while confirmClearLv uses clearStage's length
        // with >=.
        return clearCount == anlockStage.Length;
    }
    public bool confirmLast(int stageNum) {
        if (stageNum == anlockStage.Length-1) {
            return true;
        }
        return false;
    }
}
