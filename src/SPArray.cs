/*
 * Tracks overall puzzle progress: which levels are unlocked and each level's StageProgress.
 * Clearing a stage for the first time raises clearCount. Completing every unlocked stage of a
 * level unlocks the next one, and the course counts as cleared once clearCount reaches the total
 * number of stages.
 */
using UnityEngine;
[System.Serializable]
public class SPArray {
    /// <summary>
    /// Counts first-time stage clears across all levels, compared in ConfirmCourseClear.
    /// </summary>
    public int clearCount;
    public bool[] anlockLv;
    public StageProgress[] stage;
    public bool clear(int level,int stageNum) {
        if (stage[level].clear(stageNum))
        {
            clearCount++;
            // The last index of anlockLv is the final level, so clearing it unlocks nothing. For
            // example, with 3 levels, finishing level 1 unlocks level 2, but finishing level 2
            // does not unlock anything further.
            if (confirmAllclear(level) && level != anlockLv.Length - 1) {
                AnLockLevel(level + 1);
            }
            return true;
        }
        else { 
            // A repeated clear returns false and leaves every counter unchanged.
            return false;
        }
    }    
    public bool ConfirmClearStage(int lv, int stageNum) {
        return stage[lv].clearStage[stageNum];
    }
    public bool ConfirmClearLv(int lv) {       
        return stage[lv].confirmClearLv();
    }
    public bool confirmAllclear(int level){       
        return stage[level].confirmAllClear();
    }
    public bool confirmLastStage(int level,int stageNum) {
        return stage[level].confirmLast(stageNum);
    }
    public bool ConfirmCourseClear()
    {
        int totalCount = 0;
        for (int i = 0; i < stage.Length; i++)
        {
            totalCount += stage[i].clearStage.Length;
        }
        // For example, 3 levels of 10 stages give a total of 30, so this becomes true once 30
        // first-time clears are recorded.
        return clearCount >= totalCount;
    }    
    public bool isLvAnLock(int level) {
        //解放されているレベルであるかを判定
        return anlockLv[level];
    }
    public void AnLockLevel(int level) {
        // The guard makes a repeated unlock a no-op, so anlock is not called again and extra
        // stages stay locked.
        if (anlockLv[level] == false)
        {
            anlockLv[level] = true;        //ステージ解放
            // Each anlock opens the next slot in order, so a new level starts with stages 0 to 2
            // playable.
            stage[level].anlock();         //ステージの1番目を解放
            stage[level].anlock();         //ステージの2番目を解放
            stage[level].anlock();         //ステージの3番目を解放
        }
    }
    public void AnLockStage(int level,int stage) {
       
    }   
    public void ALLAnLock(){//デバック用
        // Resetting to 0 first, then counting once per anlockStage entry, keeps the total
        // independent of clears made earlier.
        clearCount = 0;
        for (int i = 0; i < anlockLv.Length; i++)
        {
            anlockLv[i] = true;
            for (int j = 0; j < stage[i].anlockStage.Length; j++)
            {
                stage[i].clear(j);  
                clearCount++;
            }           
        }
    }
}
