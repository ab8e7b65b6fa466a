using UnityEngine;
/// <summary>
/// One talk line: position "L" or "R", emotion 0 (none) to 7, and the line itself.
/// </summary>
[System.Serializable]
public class TalkData {
    public string position;
    public int emotion;
    public string serif;
}
