/*
 * Builds and maintains a UI list of staged quests per quest type, tracking each type's progress
 * count and a state per quest stage in PlayerPrefs. Start restores the saved values and adds one
 * row per reached stage, plus the first unreached one. The On* methods raise a type's progress and
 * call ConfirmQuest, which marks cleared stages and appends the next stage's row. A state of 1
 * counts toward newCount, which drives the home badge. ConfirmRewardItem pays out a reward and
 * sets the stage to 2, and GetRewardItem then plays the effect for the same shared data.
 */
using System.Collections.Generic;
using UnityEngine;

public class Quest : MonoBehaviour
{
	const string PLAYER_QUESTPROGRESS = "PLAYER_QUESTPROGRESS";
	const string PLAYER_QUESTSTATE = "PLAYER_QUESTSTATE";
	[SerializeField]
	int[] nowProgress;
	[SerializeField]
	int[] questStage;
	[SerializeField]
	int[][] questState;
	[SerializeField]
	int newCount;
	[SerializeField]
	UIGrid grid;
	[SerializeField]
	public QuestData data;
	[SerializeField]
	QuestDatas[] questDatas;
	[SerializeField]
	QuestRewardList[] questList;
	[SerializeField]
	GameObject questPrefab;
	[SerializeField]
	GameObject obj;

	[SerializeField]
	GameObject homeBadge;

	#region Singleton
	/// <summary>
	/// クエストの唯一のインスタンスです。
	/// </summary>
	public static Quest Instance { get; private set; }
	#endregion

	// Use this for initialization
	void Start()
	{
		Instance = this;

		// The serialized array's length fixes how many quest types are loaded; missing saved
		// values default to 0.
		nowProgress = PlayerPrefsX.GetIntArray(PLAYER_QUESTPROGRESS, 0, nowProgress.Length);
		questStage = new int[nowProgress.Length];
		questState = new int[nowProgress.Length][];
		//各種クエストを作成
		for (int j = 0; j < nowProgress.Length; j++)
		{
			// States per stage: 0 not yet cleared, 1 cleared with the reward waiting, 2 reward
			// taken.
			questState[j] = PlayerPrefsX.GetIntArray(PLAYER_QUESTSTATE + j, 0, questDatas[j].questArray.Length);
			//要素数チェック
			if (questState[j].Length != questDatas[j].questArray.Length)
			{
				// バックアップ作成
				int[] temp = new int[questDatas[j].questArray.Length];
				// Keeps the saved prefix when the quest table's length has changed, and pads any
				// new stages with 0.
				System.Array.Copy(questState[j], temp, System.Math.Min(questState[j].Length, temp.Length));
				questState[j] = new int[questDatas[j].questArray.Length];
				// 必要な部分を戻す
				temp.CopyTo(questState[j], 0);
			}

			bool isNextQuest = true;
			// Adds a row for each stage whose count has been reached and stops after the first
			// stage that is still short. For example, counts [1,5,10] and progress 6 give three
			// rows, with stage 2 left open.
			while (isNextQuest)
			{
				//UIにリスト表示
				obj = Instantiate(questPrefab);
				obj.transform.parent = grid.transform;
				obj.transform.setScaleXYZ(1f);
				//クエストの種類
				data = questDatas[j].questArray[questStage[j]];
				//前のクエストまで完了している場合は、ステートが0でも進捗判定をする
				if (questState[j][questStage[j]] == 1)
					newCount++;
				if (questState[j][questStage[j]] == 0 && nowProgress[j] >= data.count)
				{
					newCount++;
					questState[j][questStage[j]]++;
				}
				// Holds only the newest row per type; ConfirmQuestClear checks progress against
				// this row.
				questList[j] = obj.GetComponent<QuestRewardList>();
				//レワードクエストの取得
				questList[j].setReward(questState[j][questStage[j]], j, questStage[j], questDatas[j].getQuestName(questStage[j]), nowProgress[j], data.count, data.itemType, data.itemCount);
				//次のクエストも完了済みの場合は、表示を続ける処理
				if (questDatas[j].questArray.Length > questStage[j] + 1 && !(
					questDatas[j].questArray[questStage[j]].count > nowProgress[j]))
				{
					questStage[j]++;
				}
				else
				{
					isNextQuest = false;
				}
			}
		}
		grid.Reposition();
		confirmBadge();
	}

	void confirmBadge()
	{
		// The badge shows while any cleared reward is still unclaimed.
		homeBadge.SetActive(newCount > 0);
	}

	public void ConfirmRewardItem(int type, int id)
	{
		Sound.instance.GET_SE();
		questState[type][id] = 2;
		// Stores the claimed quest in the shared field; GetRewardItem relies on it, so call it
		// after this method.
		data = questDatas[type].questArray[id];
		if(data.itemType == 0)
            AppManager.Instance.AddCoin(data.itemCount);
        else
            AppManager.Instance.AddHint(data.itemCount);
        PlayerPrefsX.SetIntArray(PLAYER_QUESTSTATE+type, questState[type]);
        Common.Instance.showConfirmQuestDialog();
	}

	public void GetRewardItem()
	{
		if(data.itemType == 0)
			AppManager.Instance.UpdateCoinsEffect();
		else
			AppManager.Instance.UpdateHintEffect();
		grid.Reposition();
		// Pairs with the increment made when the stage reached state 1.
		newCount--;
		confirmBadge();
	}

	public void ConfirmQuest(int type)
	{
		PlayerPrefsX.SetIntArray(PLAYER_QUESTPROGRESS, nowProgress);
		int count = 0;
		// One progress jump can clear several stages in turn, as with OnBoxOpen10. At the last
		// stage no new row is added and the state is already 1, so the next check returns false
		// and the loop ends.
		while (ConfirmQuestClear(type))
		{
			count++;
			ConfirmNextQuest(type);
		}
		if(count > 0)
		{
			grid.Reposition();
			confirmBadge();
		}
	}

	/// <summary>
	/// クエスト完了判定処理
	/// </summary>
	/// <returns><c>true</c>, if quest clear was confirmed, <c>false</c> otherwise.</returns>
	/// <param name="type">クエストのタイプ。</param>
	public bool ConfirmQuestClear(int type)
	{
		// Only a stage that is not yet cleared can count, so a stage is never counted twice.
		if (questState[type][questStage[type]] == 0 && questList[type].setProgress(nowProgress[type]))
		{
			newCount++;
			questState[type][questStage[type]] = 1;
			PlayerPrefsX.SetIntArray(PLAYER_QUESTSTATE + type, questState[type]);
			return true;
		}
		return false;
	}

	void ConfirmNextQuest(int type)
	{
		int stage = questStage[type] + 1;
		if (stage < questDatas[type].questArray.Length)
		{
			obj = Instantiate(questPrefab);
			// The row name joins the type and stage digits, e.g. type 1 stage 2 gives "B12".
			obj.name = string.Format("B{0}{1}", type, stage);
			obj.transform.parent = grid.transform;
			obj.transform.setScaleXYZ(1f);
			data = questDatas[type].questArray[stage];
			questList[type] = obj.GetComponent<QuestRewardList>();
			// The new stage starts at state 0 with the current progress shown.
			questList[type].setReward(0, type, stage, questDatas[type].getQuestName(stage), nowProgress[type], data.count, data.itemType, data.itemCount);
			questStage[type]++;
		}
	}

	public void OnPazzleQuest()
	{
		nowProgress[(int)QuestType.PAZZLE]++;
		ConfirmQuest((int)QuestType.PAZZLE);
	}

	public void OnBoxOpen()
	{
		nowProgress[(int)QuestType.BOX]++;
		ConfirmQuest((int)QuestType.BOX);
	}

	public void OnBoxOpen10()
	{
		nowProgress[(int)QuestType.BOX] += 10;
		ConfirmQuest((int)QuestType.BOX);
	}

	public void OnMovieQuest()
	{
		nowProgress[(int)QuestType.MOVIE]++;
		ConfirmQuest((int)QuestType.MOVIE);
	}

	public void OnHintQuest()
	{
		nowProgress[(int)QuestType.HINT]++;
		ConfirmQuest((int)QuestType.HINT);
	}

	public void OnShareQuest()
	{
		nowProgress[(int)QuestType.SHARE]++;
		ConfirmQuest((int)QuestType.SHARE);
	}

	public void OnItemGetQuest()
	{
		nowProgress[(int)QuestType.ITEM]++;
		ConfirmQuest((int)QuestType.ITEM);
	}

	public void OnCoinQuest(int add)
	{
		// Unlike the other handlers, this adds a caller-given amount rather than one.
		nowProgress[(int)QuestType.COIN]+=add;
		ConfirmQuest((int)QuestType.COIN);
	}


}
