/*
 * Handles one puzzle piece through select, drag, drop, roll and flip, using lowerTrans as a ghost
 * that snaps to whole-unit positions and hides when it would land on another piece. status picks
 * the scale a piece returns to, and only FIT pieces have a roll or flip undone when it ends
 * overlapping. pieceType gates the gestures: 0 shows no circle and skips ghost alignment, 1 cannot
 * flip and 2 cannot roll. Select saves the position and scale that MoveDefPos and the flips fall
 * back to, and MoveDown saves the grab offset MovePress uses, so each must come first.
 */
using UnityEngine;
using DG.Tweening;

using Color = UnityEngine.Color;

public class PazzlePiece : MonoBehaviour {
	enum PieceStatus {
		FIT,
		CHOICE
	}
	[SerializeField]
	bool compSettingFlag;
	[SerializeField]
	Color blockColor;
	[SerializeField]
	PieceStatus status = PieceStatus.CHOICE;
	public int colorNum;
	[SerializeField]
	public int pieceType;
	[HideInInspector]
	int count;
	[SerializeField]
	public GameObject circle;
	[SerializeField]
	public SpriteRenderer circleSPR;
	[SerializeField]
	Vector2 startPos;
	[SerializeField]
	Vector3 tempPos, tempScale, size, defAngle, fitRotate;
	[HideInInspector]
	float moveX, moveY, tempX, tempY;
	[SerializeField]
	public Transform blockTrans;
	[SerializeField]
	public Transform lowerTrans;
	[HideInInspector]
	Transform[] childs;
	[HideInInspector]
	int pieceMaskNum;
	[SerializeField]
	LayerMask pieceLayerMask;

	[SerializeField]
	float scaleSelect, scaleFit, scaleChoice;
	[SerializeField]
	bool reverseFlag, rollFlag, directionX;
	[HideInInspector]
	float rotate, fixRotate, diffRotate, tempRotate, distance;

	// Use this for initialization
	void Start() {
		childs = new Transform[lowerTrans.childCount];
		fitRotate = new Vector3(0.0f, 0.0f, 360.0f);
		for(count = 0; count < lowerTrans.childCount; count++)
			childs[count] = lowerTrans.GetChild(count);

		pieceMaskNum = pieceLayerMask;

		circle.SetActive(pieceType != 0);
		circleSPR.enabled = pieceType != 0;

		// The ghost copies the piece's placed rotation and scale before the piece shrinks to 0 to
		// wait for ShowPiece.
		lowerTrans.setRotateXYZ(transform.eulerAngles);
		lowerTrans.setScaleSXY(transform.localScale);
		defAngle = transform.eulerAngles;
		transform.setScaleXYZ(0.0f);

		#region color
		// colorNum 0 leaves the sprite colors untouched, and an unlisted value falls back to
		// blockColor. Ghost sprites get the same color at half alpha.
		if(colorNum != 0) {
			Color color = blockColor;
			switch(colorNum) {
				case 1:
					color = AppValue.Instance.RED;
					break;

				case 10:
					color = AppValue.Instance.BLUE;
					break;

				case 100:
					color = AppValue.Instance.YELLOW;
					break;

				case 11:
					color = AppValue.Instance.VIOLET;
					break;

				case 101:
					color = AppValue.Instance.ORANGE;
					break;

				case 110:
					color = AppValue.Instance.GREEN;
					break;
			}
			foreach(SpriteRenderer spr in blockTrans.GetComponentsInChildren<SpriteRenderer>())
				spr.color = color;

			foreach(SpriteRenderer spr in lowerTrans.GetComponentsInChildren<SpriteRenderer>())
				spr.color = new Color(color.r, color.g, color.b, 0.5f);
		}
		#endregion
	}

	public void ShowPiece() {
		// The sibling index staggers the pop-in; for example, the child at index 3 waits 0.15 s.
		transform.DOScale(scaleChoice, 0.35f).SetDelay(0.05f * transform.GetSiblingIndex()).SetEase(Ease.OutBack);
	}

	public void Reset(Vector3 vec) {
		if(pieceType != 0) {
			circleSPR.enabled = true;
			transform.setRotateXYZ(defAngle);
		}
		transform.setPositionXYZ(vec.x, vec.y, 0.0f);
		status = PieceStatus.CHOICE;
		transform.DOScale(scaleChoice, 0.15f).SetEase(Ease.OutBack);
	}

	public void Fit() {
		transform.setPositionZ(0.0f);
		lowerTrans.gameObject.SetActive(false);
		transform.setPositionXY(lowerTrans.position);
		circle.SetActive(false);
		circleSPR.enabled = false;
		status = PieceStatus.FIT;
		transform.DOScale(transform.getScaleRXY(scaleFit), 0.15f).SetEase(Ease.OutBack);
	}

	public void BackChoices() {
		transform.setPositionZ(0.0f);
		circle.SetActive(false);
		status = PieceStatus.CHOICE;
		transform.DOScale(transform.getScaleRXY(scaleChoice), 0.15f).SetEase(Ease.OutBack);
	}

	public void Cancel() {
		transform.setPositionZ(0.0f);
		circle.SetActive(false);
		if(status == PieceStatus.FIT) {
			circleSPR.enabled = false;
			transform.DOScale(transform.getScaleRXY(scaleFit), 0.15f).SetEase(Ease.OutBack);
		} else {
			transform.DOScale(transform.getScaleRXY(scaleChoice), 0.15f).SetEase(Ease.OutBack);
		}
	}

	public void Select() {
		tempPos = transform.position;
		tempScale = transform.localScale;
		transform.DOScale(transform.getScaleRXY(scaleSelect), 0.15f).SetEase(Ease.OutBack);
		// A z of -5 lifts the piece in front and puts it below the -3 minimum depth that
		// ConfirmOverLapPiece queries from.
		transform.setPositionZ(-5.0f);
		if(pieceType != 0) {
			circle.SetActive(true);
			circleSPR.enabled = true;
		}
	}

	public void MoveDown(Vector2 touchPos) {
		startPos = touchPos - (Vector2)transform.position;
		if(pieceType == 0)
			return;
		lowerTrans.setScaleSXY(transform.localScale, 1.0f);
		lowerTrans.setRotateXYZ(transform.eulerAngles);
	}

	public void MoveDefPos() {
		transform.position = tempPos;
	}

	public bool MoveUp() {
		if(lowerTrans.gameObject.activeSelf)
			return true;
		else
			return false;
	}

	public void MovePress(Vector2 touchPos) {
		transform.setPositionXY(touchPos - startPos);
		// Overlap is re-queried only when the rounded cell changes. For example, a piece at (2.4,
		// -0.6) puts the ghost at (2, -1).
		moveX = Mathf.Round(transform.position.x);
		moveY = Mathf.Round(transform.position.y);
		if(tempX != moveX || tempY != moveY) {
			tempX = moveX;
			tempY = moveY;
			lowerTrans.setPositionXY(tempX, tempY);
			if(ConfirmOverLapPiece(lowerTrans))
				lowerTrans.gameObject.SetActive(false);
			else
				lowerTrans.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Confirms the over lap piece.
	/// </summary>
	/// <returns><c>true</c>, if over lap piece was confirmed, <c>false</c> otherwise.</returns>
	/// <param name="trans">Trans.</param>
	bool ConfirmOverLapPiece(Transform trans) {
		// Tests each child point of trans. Any piece-layer collider at depth -3 or more that isn't
		// tagged PALLET counts as a clash.
		for(count = 0; count < trans.childCount; count++) {
			Collider2D target = Physics2D.OverlapPoint(trans.GetChild(count).position, pieceMaskNum, -3.0f);
			if(target && target.tag != "PALLET")
				return true;
		}
		return false;
	}

	public void RotateDown(bool direction, Vector2 point) {
		lowerTrans.gameObject.SetActive(false);
		// Starts an undecided gesture: rollFlag stays false so RotatePress can choose between
		// rolling and a single flip, and direction picks the flip axis.
		directionX = direction;

		reverseFlag = false;
		rollFlag = false;
		rotate = getAngle(point);
		fixRotate = rotate;
		// diffRotate keeps the offset between the finger angle and the piece angle, so a roll
		// follows the finger without a jump. tempRotate is the angle that RotateUp restores.
		diffRotate = rotate - transform.eulerAngles.z;
		tempRotate = transform.eulerAngles.z;
		circleSPR.DOColor(Color.yellow, 0.1f).SetDelay(0.1f);
	}

	public void RotateDown(Vector2 point) {
		if(pieceType == 2)
			return;
		lowerTrans.gameObject.SetActive(false);

		reverseFlag = false;
		rollFlag = true;
		rotate = getAngle(point);
		fixRotate = rotate;
		diffRotate = rotate - transform.eulerAngles.z;
		tempRotate = transform.eulerAngles.z;
		circleSPR.DOColor(Color.yellow, 0.1f).SetDelay(0.1f);
	}

	public void RotatePress(Vector2 point) {
		if(reverseFlag)
			return;
		rotate = getAngle(point);
		if(rollFlag) {
			transform.setRotateZ(rotate - diffRotate);
		} else {
			distance = Vector2.Distance(transform.position, point);
			// Moving more than 45° around the start angle while at least 2 units out commits to
			// rolling. Staying within 45° and within 1 unit flips once, and reverseFlag then
			// ignores further presses. At any other distance, nothing is decided yet.
			if(Mathf.Abs(Mathf.DeltaAngle(rotate, fixRotate)) > 45.0f) {
				if(distance < 2.0f)
					return;

				if(pieceType == 2)
					return;
				rollFlag = true;
			} else {
				if(distance > 1.0f)
					return;
				if(pieceType == 1)
					return;
				reverseFlag = true;

				if(directionX)
					ReverseX();
				else
					ReverseY();
			}
		}
	}

	public bool RotateUp() {
		if(rollFlag) {
			// Snaps to the nearest quarter turn; for example, 130° becomes 90°. A FIT piece that
			// then overlaps returns to tempRotate with a red flash and returns false.
			AdjustAngle();
			if(status == PieceStatus.FIT) {
				if(ConfirmOverLapPiece(blockTrans)) {
					transform.setRotateZ(tempRotate);
					circleSPR.color = Color.red;
					circleSPR.DOColor(Color.white, 0.1f).SetDelay(0.1f);
					return false;
				}
				circleSPR.DOColor(Color.white, 0.1f).SetDelay(0.1f);
				return true;
			}
		}

		// Otherwise the result is reverseFlag, so a roll of a CHOICE piece, or a gesture that did
		// nothing, returns false.
		circleSPR.DOColor(Color.white, 0.1f).SetDelay(0.1f);
		if(reverseFlag)
			return true;
		else
			return false;
	}

	public void ReverseX() {
		// Once the flip finishes, a FIT piece that now overlaps reverts to tempScale and flashes
		// red; otherwise the new scale becomes tempScale.
		transform.DOScaleX(-transform.localScale.x, 0.075f).OnComplete(() => {
			if(status == PieceStatus.FIT) {
				if(ConfirmOverLapPiece(blockTrans)) {
					transform.localScale = tempScale;
					circleSPR.color = Color.red;
				} else {
					tempScale = transform.localScale;
				}
			} else {
				tempScale = transform.localScale;
			}
		});
	}

	public void ReverseY() {
		transform.DOScaleY(-transform.localScale.y, 0.075f).OnComplete(() => {
			if(status == PieceStatus.FIT) {
				if(ConfirmOverLapPiece(blockTrans)) {
					transform.localScale = tempScale;
					circleSPR.color = Color.red;
				} else {
					tempScale = transform.localScale;
				}
			} else {
				tempScale = transform.localScale;
			}
		});
	}

	float getAngle(Vector2 vec) {
		// Angle in degrees from the piece center to vec, between -180 and 180.
		return Mathf.Atan2(vec.y - transform.position.y, vec.x - transform.position.x) * Mathf.Rad2Deg;
	}

	void AdjustAngle() {
		transform.setRotateZ(Mathf.Round(transform.eulerAngles.z / 90.0f) * 90.0f);
	}
}
