/*
 * A singleton, found by the shared tag, that holds block and circle sprites assigned in the
 * inspector.
 */
using UnityEngine;

public class PazzleSprite : SingletonMonoBehaviourFast2<PazzleSprite> {
	[SerializeField] public Sprite block_n,block_r,block_m,block_rm;
	[SerializeField] public Sprite circle_r,circle_m,circle_rm;
}
