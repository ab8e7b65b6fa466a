/*
 * Runs four one-time guided tutorials (puzzle with a clear follow-up, box opening, makeover and
 * rock) over an NGUI home screen, each as a numbered run of steps. A start method resets count,
 * points tutoBtns at that tutorial's button array, assigns its step method to TutoNext and makes
 * this object UICamera.genericEventHandler. OnPress then filters taps against tapButtonName, and
 * OnClick advances through TutoNext. Each step method runs the case for count, places the finger
 * with MoveFinger and increments count; once count reaches the array length it releases the
 * handler and calls the matching end method. Whether a tutorial is pending comes from PlayerPrefs
 * keys read in Awake, where a missing key counts as pending.
 */
using UnityEngine;
using DG.Tweening;

public class Tutorial : MonoBehaviour
{
	/// <summary>
	/// Each key holds 1 while its tutorial is pending and 0 once it is written as finished; Awake's
	/// default of 1 makes a missing key pending.
	/// </summary>
	const string PAZZLE_TUTORIAL = "PAZZLE_TUTORIAL";
	const string BOXOPEN_TUTORIAL = "BOXOPEN_TUTORIAL";
	const string MAKEOVER_TUTORIAL = "MAKEOVER_TUTORIAL";
	const string ROCK_TUTORIAL = "ROCK_TUTORIAL";

	/// <summary>
	/// Starts as an empty lambda, so an OnClick before any tutorial starts calls nothing. Inside
	/// this class, assigning to it replaces every handler, so only the last assigned step method is
	/// attached.
	/// </summary>
	public event System.Action TutoNext = () => { };

	[SerializeField] public bool tutoPFlag = false;
	[SerializeField] public bool tutoBFlag = false;
	[SerializeField] public bool tutoMFlag = false;
	/// <summary>
	/// While true, OnPress clears the selection for every tap, including on the expected button;
	/// box step 4 and rock steps 2–3 set it during their timed waits.
	/// </summary>
	[SerializeField] public bool waitFlag = false;
	public bool tutoRFlag = false;
	public bool tutoFlag = false;

	[SerializeField] Transform Finger;
	[SerializeField] Transform FingerFlip;
	[SerializeField] Transform Balloon;
	[SerializeField] UILabel BalloonLB;
	[SerializeField] GameObject common;
	
	[SerializeField] GameObject nextBtn;
	[SerializeField] string tapButtonName;

	/// <summary>
	/// Index of the step the next TutoNext call shows; each step method reads it, then increments
	/// it, including on the call that ends the tutorial.
	/// </summary>
	[SerializeField] int count = 0;

	/// <summary>
	/// Holds a real coin cost that the rock or makeover tutorial sets to 0, so that tutorial's end
	/// method can restore it.
	/// </summary>
	[SerializeField] int tempValue = 0;

	[SerializeField] Transform[] tutoBtns;
	[SerializeField] Transform[] pazzleTutoBtns;
	[SerializeField] Transform[] pazzleClearTutoBtns;
	[SerializeField] Transform[] maekTutoBtns;
	[SerializeField] Transform[] boxOpenTutoBtns;
	[SerializeField] Transform[] rockTutoBtns;

	[SerializeField] EventDelegate tempMakeOverDelegate;
	[SerializeField] EventDelegate tempBoxOpenDelegate;
	[SerializeField] Transform character;
	[SerializeField] UILabel characterLB;
	[SerializeField] UIButton characterBtn;

	[SerializeField] GameObject rockObj;
	[SerializeField] GameObject emotion;
	[SerializeField] GameObject balloon;


	static System.Action hr;

	public static Tutorial Instance { get; private set; }

	void Awake()
	{
		Instance = this;
		tutoPFlag = PlayerPrefs.GetInt(PAZZLE_TUTORIAL, 1) == 1;
		tutoBFlag = PlayerPrefs.GetInt(BOXOPEN_TUTORIAL, 1) == 1;
		tutoMFlag = PlayerPrefs.GetInt(MAKEOVER_TUTORIAL, 1) == 1;
		tutoRFlag = PlayerPrefs.GetInt(ROCK_TUTORIAL, 1) == 1;
	}

	void Start()
	{
		// The makeover button is rerouted so its next press runs MakeOverTutoStart, which later
		// executes and restores the saved first delegate. The rock tutorial is set up here only
		// when makeover is already finished; otherwise MakeOverTutoEnd sets it up.
		if (tutoMFlag)
		{ 
			tempMakeOverDelegate = HomeManager.Instance.makeOverBtn.onClick[0];
			HomeManager.Instance.makeOverBtn.onClick.Clear();
			HomeManager.Instance.makeOverBtn.onClick.Add(new EventDelegate(MakeOverTutoStart));
		}
		else if (tutoRFlag)
			RockTutoSetting();

		// Unlike the makeover button, this list isn't cleared, so the saved delegate stays at
		// index 0 and BoxOpenSelectStart runs after it; BoxOpenSelectStart then leaves the saved
		// delegate as the only handler.
		if (tutoBFlag)
		{
			tempBoxOpenDelegate = HomeManager.Instance.boxOpenBtn.onClick[0];
			HomeManager.Instance.boxOpenBtn.onClick.Add(new EventDelegate(BoxOpenSelectStart));
		}
	}

	/// <summary>
	/// Returns true after starting the puzzle tutorial when it is pending, and false with no other
	/// effect otherwise.
	/// </summary>
	public bool ConfirmPazzleTuto()
	{
		if (tutoPFlag)
		{
			PazzleTutoStart();
			return true;
		}
		return false;
	}
 
	/// <summary>
	/// Gets presses while this object is UICamera.genericEventHandler. A press on any object not
	/// named tapButtonName, or any press while waitFlag is set, has UICamera.selectedObject
	/// cleared.
	/// </summary>
	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			string buttonName = UICamera.currentTouch.current.name;
			if (buttonName != tapButtonName || waitFlag)
			{
				Debug.Log("OnPress : " + buttonName);
				UICamera.selectedObject = null;
			}
		}
	}
	
	/// <summary>
	/// Each click received while this object is the generic handler advances the active tutorial by
	/// exactly one step.
	/// </summary>
	void OnClick()
	{
		Debug.Log("OnClick : " + UICamera.currentTouch.current.name);

		TutoNext();
	}

	/// <summary>
	/// Both are scaled to 0 first so each step pops them in again: the balloon after 0.5 s over
	/// 0.25 s, then the finger after a further 0.5 s. A null target shows nextBtn and makes it the
	/// expected tap instead of a finger target.
	/// </summary>
	void MoveFinger(Transform target)
	{
		Finger.setScaleXY(0f);
		Balloon.setScaleXY(0f);

		if (target == null)
		{
			tapButtonName = nextBtn.name;
			nextBtn.SetActive(true);
			Finger.gameObject.SetActive(false);
		}
		else
		{
			// Reads tutoBtns[count] rather than target; the two match because each start method
			// points tutoBtns at the array its step method indexes with the same count.
			tapButtonName = tutoBtns[count].name;
			Finger.gameObject.SetActive(true);
			Finger.setPositionXY(target.position);
		}

		Sequence sequence = DOTween.Sequence();
		sequence.Append(Balloon.DOScale(1, 0.25f).SetEase(Ease.OutBack).SetDelay(0.5f));
		if (Finger.gameObject.activeSelf)
			sequence.Append(Finger.DOScale(1, 0.25f).SetEase(Ease.OutBack).SetDelay(0.5f));
	}

	public void OnNext()
	{
		nextBtn.SetActive(false);
	}

	#region パズルの説明
	/// <summary>
	/// Unlike the box, rock and makeover starts, this calls TutoNext at once, so step 0 appears
	/// without a tap.
	/// </summary>
	public void PazzleTutoStart()
	{
		Debug.Log("PazzleTutoStart");

		Analytics.Instance.LogEvent("チュートリアル" , "パズル" , 0);

		count = 0;
		common.SetActive(true);
		tutoBtns = pazzleTutoBtns;
		TutoNext = PazzleTutoNext;
		UICamera.genericEventHandler = this.gameObject;
		TutoNext();

		HomeManager.Instance.fieldView.enabled = false;

		Pazzle.Instance.stageSelect.scroll.enabled = false;
		HomeManager.Instance.homeUI.SetActiveLoginBtn(false);

		Pazzle.Instance.pazzleUI.notTap.SetActive(false);
	}

	/// <summary>
	/// With two buttons: the start shows step 0 (count becomes 1), the first click shows step 1
	/// (count 2), the next click ends the tutorial (count 3).
	/// </summary>
	private void PazzleTutoNext()
	{
		if (count < pazzleTutoBtns.Length)
		{
			MoveFinger(pazzleTutoBtns[count]);
			switch (count)
			{
			case 0:
				BalloonLB.text = "アリスティアへようこそ！\nまずはパズルコース１をタップしましょう。";
				break;
			case 1:
				BalloonLB.text = "今回はEasy1を選択しましょう。\nチュートリアル後は好きなステージから\n遊ぶことができます。";
				break;
			}
		}
		else
		{
			UICamera.genericEventHandler = null;
			PazzleTutoEnd();
		}
		count++;
	}

	private void PazzleTutoEnd()
	{
		Debug.Log("PazzleTutoEnd");

		common.SetActive(false);

		// Only the in-memory flag is cleared here; the saved key becomes 0 at step 0 of the clear
		// tutorial, so until then Awake reads it as pending again.
		tutoPFlag = false;

		AppManager.Instance.GameStart();

		Analytics.Instance.LogEvent("チュートリアル" , "パズル" , 1);

		tutoBtns = new Transform[]{};
		TutoNext = null;

		HomeManager.Instance.fieldView.enabled = true;

		Pazzle.Instance.stageSelect.scroll.enabled = true;
	}
	#endregion

	#region パズルのクリア説明
	/// <summary>
	/// Like PazzleTutoStart, shows step 0 immediately by calling TutoNext.
	/// </summary>
	public void PazzleClearTutoStart()
	{
		Debug.Log("PazzleClearTutoStart");
		
		count = 0;
		common.SetActive(true);
		UICamera.genericEventHandler = this.gameObject;
		tutoBtns = pazzleClearTutoBtns;
		TutoNext = PazzleClearTutoNext;
		TutoNext();
	}
	
	private void PazzleClearTutoNext()
	{
		if (count < pazzleClearTutoBtns.Length)
		{
			MoveFinger(pazzleClearTutoBtns[count]);
			switch (count)
			{
			case 0:
				// Step 0 records puzzle completion and grants a fixed 1000 coins; step 1 adds the
				// level's clear coins from AppValue for Pazzle.Instance.selectLv.
				PlayerPrefs.SetInt(PAZZLE_TUTORIAL, 0);
				Balloon.setLocalPositionY(-400f);
				BalloonLB.text = "初クリアおめでとうございます！\n初回クリア特典として\n1000コインプレゼントしました！";
				AppManager.Instance.AddCoin(1000);
				AppManager.Instance.UpdateCoinsEffect();
				break;
			case 1:
				Pazzle.Instance.pazzleUI.SetActiveClearCoin(true);
				AppManager.Instance.AddCoin(AppValue.Instance.GetPazzleClearCoin(Pazzle.Instance.selectLv));
				AppManager.Instance.UpdateCoinsEffect();

				BalloonLB.text = "パズルをクリアすると\nクリアボーナスのコインがもらえます！";
				break;
			case 2:
				BalloonLB.text = "次のパズルをやりたいときは\n緑のボタンをタップして進んでね！";
				break;
			}
		}
		else
		{
			UICamera.genericEventHandler = null;
			PazzleClearTutoEnd();
		}
		count++;
	}
	
	private void PazzleClearTutoEnd()
	{
		Debug.Log("PazzleClearTutoEnd");
		common.SetActive(false);
		tutoBtns = null;
		TutoNext = null;
	}
	#endregion

	#region 箱の中身に無いときの説明
	/// <summary>
	/// Runs the box tutorial from step 0 and leaves the saved delegate as the box button's only
	/// handler. No step is shown until the next click.
	/// </summary>
	public void BoxOpenNoItemStart()
	{
		Debug.Log("BoxOpenNoItemStart");

		count = 0;
		BoxOpenTutoStart();
		HomeManager.Instance.boxOpenBtn.onClick.Clear();
		HomeManager.Instance.boxOpenBtn.onClick.Add(tempBoxOpenDelegate);
	}
	#endregion

	#region 箱の中から類似していないものを選択する
	public void BoxOpenSelectStart()
	{
		Debug.Log("BoxOpenSelectStart");
		
		// Starting at 2 skips the first two box steps.
		count = 2;
		
		BoxOpenTutoStart();
		HomeManager.Instance.boxOpenBtn.onClick.Clear();
		HomeManager.Instance.boxOpenBtn.onClick.Add(tempBoxOpenDelegate);
	}
	#endregion

	#region ボックスオープンの説明
	/// <summary>
	/// Does not call TutoNext, so the first step, chosen by the count its caller set, appears on
	/// the next click.
	/// </summary>
	public void BoxOpenTutoStart()
	{
		tutoFlag = true;

		Debug.Log("BoxOpenTutoStart");

		common.SetActive(true);
		UICamera.genericEventHandler = this.gameObject;
		tutoBtns = boxOpenTutoBtns;
		TutoNext = BoxOpenTutoNext;

		HomeManager.Instance.fieldView.enabled = false;

		HomeManager.Instance.homeUI.SetActiveLoginBtn(false);
	}

	private void BoxOpenTutoNext()
	{
		Debug.Log("BoxOpenTutoNext : " + count);
		if (count < boxOpenTutoBtns.Length)
		{
			MoveFinger(boxOpenTutoBtns[count]);
			switch (count)
			{
			case 0:
				BalloonLB.text = "「ハコニワ」では、アイテムをおいて\n庭をデコレーションすることができます！\nさっそくやってみましょう！";
				break;
			case 1:
				FingerFlip.setDirectionY(true);
				BalloonLB.text = "あっ！庭におけるアイテムがありません！\nボックスオープンで\nアイテムをゲットしましょう！";
				break;
			case 2:
				FingerFlip.setDirectionY(false);
				Balloon.setLocalPositionY(-410f);
				BalloonLB.text = "あつめたコインで\nボックスをオープンしましょう！";
				break;
			case 3:
				Box.Instance.SetTutoItemData();
				BalloonLB.text = "今回は無料でオープンできます。\nボタンをタップしてください！";
				break;
			case 4:
				// waitFlag blocks taps until BoxOpenTutoGetItem runs 1.25 s later and shows the item.
				waitFlag = true;
				Balloon.gameObject.SetActive(false);
				Box.Instance.select01.isEnabled = false;
				// Invoke looks the method up by name, so renaming BoxOpenTutoGetItem needs this
				// string changed too.
				Invoke("BoxOpenTutoGetItem" , 1.25f);
				break;
			case 5:
				FingerFlip.setDirectionY(true);
				BalloonLB.text = "アイテムをあつめることで\n読めるストーリーもあります！\nコンプリートめざして\nがんばってください♪";
				break;
			case 6:
				Balloon.gameObject.SetActive(false);
				Box.Instance.select01.isEnabled = true;
				break;
			case 7:
				Balloon.setLocalPositionY(-410f);
				Balloon.gameObject.SetActive(true);
				BalloonLB.text = "手に入れたアイテムは「ハコニワ」から\n庭におくことができるよ！\n自分好みに庭をかざっちゃおう！";
				break;
			}
		}
		else
		{
			UICamera.genericEventHandler = null;
			BoxOpenTutoEnd();
		}
		count++;
	}

	/// <summary>
	/// Called from step 4's Invoke; clears waitFlag so taps pass again, brings the balloon back and
	/// fills the box item data.
	/// </summary>
	void BoxOpenTutoGetItem()
	{
		waitFlag = false;
		Balloon.gameObject.SetActive(true);
		Box.Instance.SetBoxItemData();
		Balloon.setLocalPositionY(-235f);
		BalloonLB.text = "アイテムをゲットしました！";
	}
	
	private void BoxOpenTutoEnd()
	{
		tutoFlag = false;
		Debug.Log("BoxOpenTutoEnd");
		common.SetActive(false);
		tutoBFlag = false;
		// Persists completion and saves at once, so a restart no longer marks the box tutorial as
		// pending.
		PlayerPrefs.SetInt(BOXOPEN_TUTORIAL, 0);
		PlayerPrefs.Save();
		tutoBtns = null;
		TutoNext = null;
		
		HomeManager.Instance.fieldView.enabled = true;
		HomeManager.Instance.homeUI.SetActiveLoginBtn(true);
	}
	#endregion

	/// <summary>
	/// Has an effect only while the rock tutorial is pending; afterwards the character button is
	/// left as it is.
	/// </summary>
	public void SetActiveRockTutoBtn(bool value)
	{
		if (tutoRFlag)
			characterBtn.gameObject.SetActive(value);
	}

	public void RockTutoSetting()
	{
		rockObj.SetActive(true);
		
		// Jumps in place 50 units, twice in 0.5 s after a 1 s delay, looping forever until
		// RockTutoStart kills it.
		character.DOLocalJump(character.localPosition, 50, 2, 0.5f, false).SetDelay(1f).SetLoops(-1);
	}

	public void RockTutoStart()
	{
		Analytics.Instance.LogEvent("チュートリアル" , "岩" , 0);

		tutoRFlag = false;
		// DOKill(true) completes the jump tween before removing it, then the character is pinned
		// at local y 5.
		character.DOKill(true);
		character.setLocalPositionY(5f);
		count = 0;
		Finger.gameObject.SetActive(false);
		common.SetActive(true);
		UICamera.genericEventHandler = this.gameObject;
		tutoBtns = rockTutoBtns;
		TutoNext = RockTutoNext;

		HomeManager.Instance.fieldView.enabled = false;

		// Rock removal costs 0 during the tutorial; RockTutoEnd restores the saved value.
		tempValue = AppValue.Instance.COIN_REMOVEROCK;
		AppValue.Instance.COIN_REMOVEROCK = 0;

		HomeManager.Instance.homeUI.SetActiveLoginBtn(false);
	}

	public void RockTutoEnd()
	{
		Analytics.Instance.LogEvent("チュートリアル" , "岩" , 1);

		common.SetActive(false);
		tutoBtns = null;
		TutoNext = null;

		HomeManager.Instance.fieldView.enabled = true;

		AppValue.Instance.COIN_REMOVEROCK = tempValue;
		HomeManager.Instance.homeUI.SetActiveLoginBtn(true);
	}

	private void RockTutoNext()
	{
		if (count < rockTutoBtns.Length)
		{
			MoveFinger(rockTutoBtns[count]);
			switch (count)
			{
			case 0:
				balloon.SetActive(true);
				emotion.SetActive(false);
				Balloon.gameObject.SetActive(false);
				characterLB.text = "この岩をこわさなきゃ\nいけないんだ！\nてつだって！";
				break;
			case 1:
				balloon.SetActive(false);
				Balloon.gameObject.SetActive(true);
				Balloon.setLocalPositionY(-170f);
				BalloonLB.text = "今回は無料で\nこわすことができます！";
				break;
			case 2:
				// Completion is saved at step 2, before the timed steps finish.
				PlayerPrefs.SetInt(ROCK_TUTORIAL, 0);
				PlayerPrefs.Save();
				waitFlag = true;
				// RockTutoThanks advances to step 3 on its own after 2 s; waitFlag blocks taps until the
				// character tween finishes.
				Invoke("RockTutoThanks" , 2f);
				Balloon.gameObject.SetActive(false);
				break;
			case 3:
				// Step 3 waits 2 s, shrinks the character away, then advances once more without a
				// tap. From step 2 the run is RockTutoThanks to step 3, then this tween to step 4, which
				// ends the tutorial when there are four buttons.
				character.DOScale(0, 0.5f).SetEase(Ease.InBack).OnStart(() => characterBtn.isEnabled = false).OnComplete(
					() => 
					{
						waitFlag = false;
						RockTutoNext();
						// Deactivates the whole Tutorial object after the final rock step.
						this.gameObject.SetActive(false);
					}
				).SetDelay(2f);
				break;
			}
		}
		else
		{
			UICamera.genericEventHandler = null;
			RockTutoEnd();
		}
		count++;
	}

	/// <summary>
	/// Called by step 2's Invoke; shows the thank-you line and advances to step 3 without a tap.
	/// </summary>
	void RockTutoThanks()
	{
		balloon.SetActive(true);
		characterLB.text = "ありがとう！\n他の岩もこわして\nくれるとうれしいな！\nじゃあね！";
		RockTutoNext();
	}

	public void MakeOverTutoStart()
	{
		Debug.Log("MakeOverTutoStart");

		// While the box tutorial is pending, a makeover press runs the box tutorial from step 0
		// instead and leaves this method on the makeover button, so the next press checks again.
		if (tutoBFlag)
		{
			BoxOpenNoItemStart();
		}
		else
		{
			// Runs the saved delegate now so the press still does its normal action, then makes
			// that delegate the button's only handler again.
			tempMakeOverDelegate.Execute();

			HomeManager.Instance.makeOverBtn.onClick.Clear();
			HomeManager.Instance.makeOverBtn.onClick.Add(tempMakeOverDelegate);

			tutoFlag = true;

			Analytics.Instance.LogEvent("チュートリアル" , "模様替え" , 0);

			HomeManager.Instance.OnPlaceMove(0);

			// Item copying costs 0 during the tutorial; step 10's text shows the saved real cost.
			tempValue = AppValue.Instance.COIN_ITEMCOPY;
			AppValue.Instance.COIN_ITEMCOPY = 0;

			count = 0;
			common.SetActive(true);
			UICamera.genericEventHandler = this.gameObject;
			
			tutoBtns = maekTutoBtns;
			TutoNext = MakeOverTutoNext;
			
			HomeManager.Instance.fieldView.enabled = false;
		}
	}

	/// <summary>
	/// Cases 0–16 set the text; the tutorial ends once count reaches maekTutoBtns.Length, and a
	/// null entry puts nextBtn in place of a finger target.
	/// </summary>
	private void MakeOverTutoNext()
	{
		if (count < maekTutoBtns.Length)
		{
			MoveFinger(maekTutoBtns[count]);
			switch (count)
			{
			case 0:
				Balloon.setLocalPositionY(-270f);
				BalloonLB.text = "庭にアイテムをおきましょう！\n「おく」をタップすると\n庭におけるアイテムが表示されます。";
				break;
			case 1:
				BalloonLB.text = "ゲットしたアイテムを\n庭におくことができます。";
				break;
			case 2:
				BalloonLB.text = "アイテムは緑の四角が\n表示されている場所に\nおくことができます。";
				break;
			case 3:
				FingerFlip.setDirectionY(true);
				BalloonLB.text = "アイテムがおけました！\nアイテムをゲットしたら\nどんどんおいていきましょう♪";
				break;
			case 4:
				MakeOver.Instance.OnClose();
				FingerFlip.setDirectionY(false);
				BalloonLB.text = "アイテムは移動もできます。\n「いどう」をタップしてください。";
				break;
			case 5:
				BalloonLB.text = "移動させたいアイテムを選びましょう。";
				break;
			case 6:
				BalloonLB.text = "次は移動したい場所を選びましょう！\n※選択中の四角は赤色になります。";
				break;
			case 7:
				FingerFlip.setDirectionY(true);
				BalloonLB.text = "アイテムを移動させました！\nアイテム同士の場所を\n交換することもできます。";
				break;
			case 8:
				FingerFlip.setDirectionY(false);
				BalloonLB.text = "「このアイテムがもう１つあれば…」\nと思ったら、アイテムをふやそう！\n「ふやす」をタップしてください。";
				break;
			case 9:
				BalloonLB.text = "ふやしたいアイテムを選びましょう。\nゲットしているアイテムなら\nどれでも選べます。";
				break;
			case 10:
				Balloon.setLocalPositionY(-200f);
				BalloonLB.text = "アイテムをふやす時は\n" + tempValue + "コインを消費します。\nコインが足りないとふやせません。\n※今回はコインを消費しません！";
				break;
			case 11:
				FingerFlip.setDirectionY(true);
				BalloonLB.text = "選んだアイテムがふえましたね！\n庭に同じアイテムをならべたい時に\nふやしましょう！";
				break;
			case 12:
				FingerFlip.setDirectionY(false);
				BalloonLB.text = "おいたアイテムはしまうことができます。\n「しまう」をタップしてください。";
				break;
			case 13:
				BalloonLB.text = "しまいたいアイテムを選びましょう！";
				break;
			case 14:
				FingerFlip.setDirectionY(true);
				BalloonLB.text = "アイテムをしまいました！\n※「全てしまう」をタップすると\nおいてあるアイテムを全てしまえます。";
				break;
			case 15:
				BalloonLB.text = "これでさいごです！\n庭のセーブをしましょう！";
				break;
			case 16:
				FingerFlip.setDirectionY(false);
				BalloonLB.text = "庭をセーブするときは「YES」\n庭をセーブしないときは「NO」";
				break;
			}
		}
		else
		{
			UICamera.genericEventHandler = null;
			MakeOverTutoEnd();
		}
		count++;
	}

	private void MakeOverTutoEnd()
	{
		common.SetActive(false);
		Analytics.Instance.LogEvent("チュートリアル" , "模様替え" , 1);
		// Completion grants 5 hints and 500 coins, then restores the copy cost and saves the
		// finished flag.
		AppManager.Instance.AddHint(5);
		AppManager.Instance.AddCoin(500);
		AppManager.Instance.UpdateHintEffect();
		AppManager.Instance.UpdateCoinsEffect();

		Common.Instance.showTutorialEndDialog();
		
		AppValue.Instance.COIN_ITEMCOPY = tempValue;
		tutoFlag = false;
		tutoMFlag = false;
		PlayerPrefs.SetInt(MAKEOVER_TUTORIAL, 0);
		PlayerPrefs.Save();
		tutoBtns = null;
		TutoNext = null;
		
		HomeManager.Instance.fieldView.enabled = true;
		
		// Sets up the rock tutorial's idle state whatever tutoRFlag holds.
		RockTutoSetting();
	}
}
