/*
 * Shows a speech-balloon hint from one of two characters, picked at random for each talk. The two
 * public show methods differ only in their text, and animeFlag blocks a new talk while one is
 * running. Each side's DOTween sequence is built once, paused at the end of every loop, and
 * resumed on the next talk until stopTalk kills it.
 */
using UnityEngine;
using DG.Tweening;

public class PazzleTalk : MonoBehaviour {
	#region SerializeField
	[SerializeField] bool dFlag, animeFlag;
	[SerializeField] Transform characterL, characterR;
	[SerializeField] Transform balloonL, balloonR;
	[SerializeField] UIButton charaBtnL, charaBtnR;
	[SerializeField] UILabel textL, textR;
	[SerializeField] Sequence seqL, seqR;
	#endregion

	public void showMovesTalk() {
		if(animeFlag) {
			return;
		}
		Sound.instance.TWINS_SE();
		charaBtnL.isEnabled = true;
		charaBtnR.isEnabled = true;
		animeFlag = true;
		// Integer Random.Range excludes its maximum, so this is 0 or 1 with even odds; stopTalk
		// later reads dFlag to know which sequence to kill.
		dFlag = Random.Range(0, 2) == 0;
		if (dFlag) {
			textL.text = "右上にヒントあるよ♪";
			showTalkL();
		} else {
			textR.text = "右上にヒントあるよ♪";
			showTalkR();
		}
	}

	public void showNoClearTalk() {
		if(animeFlag) {
			return;
		}
		Sound.instance.TWINS_SE();
		charaBtnL.isEnabled = true;
		charaBtnR.isEnabled = true;
		animeFlag = true;
		dFlag = Random.Range(0, 2) == 0;
		if (dFlag) {
			textL.text = "全てのスターと同じ色を作らないと\nクリアにならないよ！";
			showTalkL();
		} else {
			textR.text = "全てのスターと同じ色を作らないと\nクリアにならないよ！";
			showTalkR();
		}
	}

	public void stopTalk() {
		if (!animeFlag) {
			return;
		}
		Debug.Log ("stopTalk");

		animeFlag = false;
		charaBtnL.isEnabled = false;
		charaBtnR.isEnabled = false;
		if(dFlag) {
			// Killing without completing skips OnStepComplete, so the flag and buttons are reset
			// by hand above. Nulling the field makes the next talk rebuild the sequence.
			seqL.Kill(false);
			seqL = null;
			// The balloon may be partly scaled when the sequence is killed, so it is snapped shut.
			balloonL.setScaleXY (0f);
		} else {
			seqR.Kill(false);
			seqR = null;
			balloonR.setScaleXY (0f);
		}
		characterL.DOLocalMoveX(-120,0.1f);
		characterR.DOLocalMoveX(120,0.1f);
	}

	void showTalkL() {
		if(seqL != null) {
			seqL.Play();
		}else{
			seqL = DOTween.Sequence();
			// The characters slide in to x=0, the balloon pops open, holds 0.5 s and closes, and
			// after 0.25 s the characters slide back out to ±120.
			seqL
				.Append(characterL.DOLocalMoveX(0,0.2f))
				.Join(characterR.DOLocalMoveX(0,0.2f))
				.Append(balloonL.DOScale (1, 0.25f).SetEase (Ease.OutBack))
				.Append(balloonL.DOScale(0,0.2f).SetDelay(0.5f))
				.Append(characterL.DOLocalMoveX(-120,0.2f).SetDelay(0.25f))
				.Join(characterR.DOLocalMoveX(120,0.2f))
				.SetDelay (0.5f)
				.SetId ("PazzleTalk")
				.SetLoops(-1)
				.OnStepComplete (() => 
				{  
					animeFlag = false;
					Debug.Log ("PazzleTalk L Complete");
					charaBtnL.isEnabled = false;
					charaBtnR.isEnabled = false;
					seqL.Pause();
				}
				);
		}
	}

	void showTalkR() {
		if(seqR != null) {
			seqR.Play();
		}else{
			seqR = DOTween.Sequence();
			seqR
				.Append(characterL.DOLocalMoveX(0,0.2f))
				.Join(characterR.DOLocalMoveX(0,0.2f))
				.Append(balloonR.DOScale (1, 0.2f).SetEase (Ease.OutBack))
				.Append(balloonR.DOScale(0,0.2f).SetDelay(0.5f))
				.Append(characterL.DOLocalMoveX(-120,0.2f).SetDelay(0.25f))
				.Join(characterR.DOLocalMoveX(120,0.2f))
				.SetDelay (0.5f)
				.SetId ("PazzleTalk")
				.SetLoops(-1)
				.OnStepComplete (() => 
				{
					animeFlag = false;
					Debug.Log ("PazzleTalk R Complete");
					charaBtnL.isEnabled = false;
					charaBtnR.isEnabled = false;
					seqR.Pause();
				}
			);
		}
	}
}
