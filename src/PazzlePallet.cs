/*
 * Tints a pallet from the pieces on its point. OnMixColor adds the colorNum values of exactly two
 * overlapping pieces, and setBlockColor turns the sum into a color. Start tints the star from
 * answerNum, the target that ConfirmCorrect compares against.
 */
using UnityEngine;

public class PazzlePallet : MonoBehaviour {
	[SerializeField]
	bool colorFlag, posiFlag;
	[SerializeField]
	int count, answerNum, colorNum;
	[SerializeField]
	Collider2D[] colliders;
	[SerializeField]
	SpriteRenderer pallet, star;
	[HideInInspector]
	int pieceMaskNum;
	[SerializeField]
	LayerMask pieceLayerMask;
	[SerializeField]
	Color orange, violet;

	void Start() {
		pieceMaskNum = pieceLayerMask;
		setStarColor(answerNum, star);
	}

	public bool ConfirmCorrect() {
		return answerNum == colorNum;
	}

	public bool ConfirmNotChange() {
		return 0 == colorNum;
	}

	public void OnMixColor() {
		colliders = Physics2D.OverlapPointAll(transform.position, pieceMaskNum);
		if(colliders != null) {
			// The pallet is recomputed only when the overlap count changes. Fewer than two pieces
			// clears it and three or more turns it black, and both cases leave colorNum at 0.
			if(colliders.Length != count) {
				count = colliders.Length;
				colorNum = 0;
				if(count <= 1) {
					pallet.color = Color.clear;
					return;
				} else if(count >= 3) {
					pallet.color = Color.black;
					return;
				}

				for(int i = 0; i < colliders.Length; i++) {
					// For example, pieces with colorNum 1 and 10 give 11, which setBlockColor
					// paints VIOLET; an unlisted sum gives black.
					colorNum += colliders[i].GetComponent<PazzlePiece>().colorNum;
				}
				setBlockColor(colorNum, pallet);
			}
		}
	}

	public void setBlockColor(int colorNum, SpriteRenderer spr) {
		switch(colorNum) {
			case 1:
				spr.color = AppValue.Instance.RED;
				break;

			case 10:
				spr.color = AppValue.Instance.BLUE;
				break;

			case 100:
				spr.color = AppValue.Instance.YELLOW;
				break;

			case 11:
				spr.color = AppValue.Instance.VIOLET;
				break;

			case 101:
				spr.color = AppValue.Instance.ORANGE;
				break;

			case 110:
				spr.color = AppValue.Instance.GREEN;
				break;
			default:

				spr.color = Color.black;
				break;
		}
	}
	/// <summary>
	/// Only the sums 11, 101 and 110 change the star; any other target leaves its color unchanged.
	/// </summary>
	public void setStarColor(int colorNum, SpriteRenderer spr) {
		switch(colorNum) {
			case 11:
				spr.color = AppValue.Instance.STAR_VIOLET;
				break;

			case 101:
				spr.color = AppValue.Instance.STAR_ORANGE;
				break;

			case 110:
				spr.color = AppValue.Instance.STAR_GREEN;
				break;
		}
	}
}
