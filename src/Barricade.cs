/*
 * Handles a barricade button. Selecting it opens the coming-soon dialog when rockFlag is set, and
 * the barricade dialog otherwise; removing it animates the button away.
 */
using UnityEngine;
using DG.Tweening;

public class Barricade : MonoBehaviour {
	#region SerializeField
	[SerializeField] bool validateFlag, rockFlag;
	[SerializeField] UIButton btn;
	#endregion
	public void isEnabled(bool value) {
		btn.isEnabled = value;
	}

	public void OnSelect() {
		if (rockFlag) {
			Common.Instance.ComingSoonDialog ();
		} else {
			Common.Instance.showBarricadeDialog ();
		}
	}

	public void OnDeleteMove() {
		btn.isEnabled = false;
		btn.transform
			.DOScale (0f, 0.5f)
			.SetEase (Ease.InOutBack)
			.OnComplete(() => {
			// Runs about one second after the call: a 0.5 s delay, then the 0.5 s shrink.
			Sound.instance.GET_SE ();
			this.gameObject.SetActive(false);
			HomeManager.Instance.OnPlaceMove();
		})
			.SetDelay (0.5f);
	}
}
