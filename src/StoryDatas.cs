using UnityEngine;
/// <summary>
/// Serializable so Unity can store and fill the story array.
/// </summary>
[System.Serializable]
public class StoryDatas {

    public StoryData[] storyDataArray;

}
