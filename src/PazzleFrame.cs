/*
 * Collects the frame cells tagged FRAME, the Hint objects and the pallets in Start, which must run
 * first because every other method reads those arrays. Completion is checked with Physics2D point
 * queries on the piece layer at each cell's position. Hints are revealed one per PazzleHint call,
 * sharing animeFlag and hintNum with ConfirmPazzleHint. SetPazzleHint builds half-transparent hint
 * blocks from the pieces lying on the cells.
 */
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class PazzleFrame : MonoBehaviour {

	public bool tutorialFlag;
	public string defaultStageName;

	[SerializeField]
	bool debug;
	[SerializeField]
	bool animeFlag;
	[SerializeField]
	Transform[] frameTrans;
	[SerializeField]
	Transform[] hintTrans;
	[SerializeField]
	Transform[] hints;
	[SerializeField]
	PazzlePallet[] pallets;
	[SerializeField]
	Vector3 size;
	[HideInInspector]
	int count, hintNum;
	[SerializeField]
	bool dFlag, vFlag, sFlag, lFlag;
	[SerializeField]
	public int x, y;
	[SerializeField]
	Transform frameParent;
	[SerializeField]
	Transform hintParent;
	[SerializeField]
	Transform paretParent;
	[SerializeField]
	GameObject blockPrefab, hintBlockPrefab;
	[SerializeField]
	int pieceMaskNum;
	[SerializeField]
	LayerMask pieceLayerMask;

	// Use this for initialization
	void Start() {
		frameTrans = frameParent.GetComponentsInChildren<Transform>(false).Where(c => c.tag == "FRAME").ToArray();
		if(debug)
			hintTrans = hintParent.GetComponentsInChildren<Transform>(false).Where(c => c.tag == "FRAME").ToArray();
		else {
			hints = hintParent.GetComponentsInChildren<Transform>(false).Where(c => c.name.StartsWith("Hint")).ToArray();
			// Hints start hidden at scale 1 and are shown later, one per PazzleHint call.
			for(int i = 0; i < hints.Length; i++) {
				hints[i].setScaleXY(1.0f);
				hints[i].gameObject.SetActive(false);
			}
		}
		pallets = paretParent.GetComponentsInChildren<PazzlePallet>();
		hintNum = 0;
		// The LayerMask is read once as the int bitmask Physics2D queries take.
		pieceMaskNum = pieceLayerMask;
	}

	/// <summary>
	/// True only when each cell has a piece collider under it; a frame with no cells counts as
	/// complete.
	/// </summary>
	public bool ConfirmCompletePazzle() {
		count = 0;
		while(count < frameTrans.Length) {
			if(!Physics2D.OverlapPoint(frameTrans[count].position, pieceMaskNum))
				return false;
			count++;
		}
		return true;
	}

	public bool ConfirmCompletePallet() {
		for(int i = 0; i < pallets.Length; i++)
			if(pallets[i].ConfirmCorrect() == false)
				return false;
		return true;
	}

	/// <summary>
	/// True only if no pallet has colorNum 0, and also when there are no pallets.
	/// </summary>
	public bool ConfirmNotChangePallet() {
		for(int i = 0; i < pallets.Length; i++)
			if(pallets[i].ConfirmNotChange())
				return false;
		return true;
	}

	/// <summary>
	/// PazzleHint indexes hints[hintNum], so call it only while this returns false.
	/// </summary>
	public bool ConfirmPazzleHint() {
		return animeFlag || hintNum == hints.Length;
	}

	public void PazzleHint() {
		animeFlag = true;
		hints[hintNum].setScaleXY(2.0f);
		// The hint jumps to scale 2, then after 0.5 s becomes active and settles to 1. hintNum
		// advances only on completion, so both lambdas read the same index.
		hints[hintNum].DOScale(1.0f, 0.5f).SetDelay(0.5f).SetEase(Ease.OutBack).OnStart(
			() => {
				hints[hintNum].gameObject.SetActive(true);
			}).OnComplete(
			() => {
				hintNum++;
				animeFlag = false;
				Sound.instance.DONE_SE();
			});
	}

	public void ConfirmPalletColor() {
		for(int i = 0; i < pallets.Length; i++)
			pallets[i].OnMixColor();
	}

	public void SetPazzleHint(int num) {
		for(int i = 0; i < num; i++)
			new GameObject("Hint" + i).transform.parent = hintParent;

		Color color = Color.white;
		count = 0;
		while(count < frameTrans.Length) {
			// Every piece collider at the cell adds one block. The block is parented under the
			// hint child whose index is the collider's name parsed as an int, so those names must
			// be numeric and valid child indices.
			foreach(Collider2D col in Physics2D.OverlapPointAll(frameTrans[count].position, pieceMaskNum)) {
				if(col) {
					GameObject block = Instantiate(hintBlockPrefab);
					block.name = "Block_Hint";
					block.transform.position = frameTrans[count].position;
					// colorNum 0 copies the color of the piece's first block sprite. An unlisted
					// value keeps the previous block's color, which is white at first.
					switch(col.GetComponent<PazzlePiece>().colorNum) {
						case 0:
							color = col.GetComponent<PazzlePiece>().blockTrans.GetChild(0).GetComponent<SpriteRenderer>().color;
							break;

						case 1:
							color = Color.red;
							break;

						case 10:
							color = Color.blue;
							break;

						case 100:
							color = Color.yellow;
							break;

						case 11:
							color = new Color(128.0f / 255.0f, 0.0f, 128.0f / 255.0f);
							break;

						case 101:
							color = new Color(1.0f, 128.0f / 255.0f, 0.0f);
							break;

						case 110:
							color = Color.green;
							break;
					}
					color.a = 0.5f;
					block.GetComponent<SpriteRenderer>().color = color;
					block.transform.parent = hintParent.GetChild(int.Parse(col.name));
				}
			}
			count++;
		}
	}
}
