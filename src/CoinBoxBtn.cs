/*
 * Holds serialized references for one coin box, its number, button and label, plus a public
 * OpenBox hook.
 */
using UnityEngine;

public class CoinBoxBtn : MonoBehaviour
{
    [SerializeField]
    public int boxNum;
    [SerializeField]
    UIButton boxBtn;
    [SerializeField]
    UILabel coinLB;
    public void OpenBox()
    {

    }
}
