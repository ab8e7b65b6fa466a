using UnityEngine;
/// <summary>
/// One story: the two portraits ("top_" + name) and its talk lines.
/// </summary>
[System.Serializable]
public class StoryData {
    public string characterL;
    public string characterR;
    public TalkData[] talkDataArray;
}
