/*
 * Holds one quest type's entries. getQuestName formats questName with entry num's count, so "Place
 * {0}" with count 5 becomes "Place 5".
 */
using UnityEngine;
[System.Serializable]
public class QuestDatas {
    public QuestType questType;
    public string questName;
    public QuestData[] questArray;
    public string getQuestName(int num) {
        return string.Format(questName, questArray[num].count);

    }
}
