/*
 * Game-wide singleton with a serialized debug flag; Awake only runs the base setup.
 */
using UnityEngine;

/// <summary>
/// ゲーム共通処理
/// </summary>
public class GameManager : SingletonMonoBehaviourFast<GameManager>
{
    [SerializeField]
    private bool debugFlag;
    
    protected override void Awake()
    {
        base.Awake();
    }  
}
