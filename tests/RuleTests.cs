// The rules the game rests on: course progress, quests, colours, rewards, coins, surveys, barricades, movies, taps, tutorials.
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
	/// <summary>
	/// Stage-level rules are driven straight through the course data here, with no taps: in a fresh
	/// game, stages 0 to 2 of level 0 start open and level 1 starts locked.
	/// </summary>
	[Fact]
	public void StageClearCountsOnceAndOpensTheNextStage()
	{
		using var p = new Play();
		var sp = Pazzle.Instance.GetCourseSPArray();
		Assert.Equal(new[] { true, true, true, false, false }, sp.stage[0].anlockStage);
		Assert.False(sp.isLvAnLock(1));

		// The first clear of a stage returns true, and a repeat returns false without adding to
		// the course count or the level count, so both stay at 1.
		Assert.True(sp.clear(0, 1));
		Assert.False(sp.clear(0, 1));
		Assert.Equal(1, sp.clearCount);
		Assert.Equal(1, sp.stage[0].clearCount);
		// ConfirmClearStage reports only stages already cleared, so stage 1 passes and the
		// untouched stage 0 does not.
		Assert.True(sp.ConfirmClearStage(0, 1));
		Assert.False(sp.ConfirmClearStage(0, 0));
		// Clearing one stage opens exactly one more, so the open stages of level 0 grow from three
		// to four.
		Assert.Equal(new[] { true, true, true, true, false }, sp.stage[0].anlockStage);

		// AnLockLevel on a level that is already open does not open its remaining stages, so stage
		// 4 stays shut.
		sp.AnLockLevel(0);
		Assert.False(sp.stage[0].anlockStage[4]);
	}

	[Fact]
	public void AllClearOpensTheNextLevelButNotPastTheLast()
	{
		using var p = new Play();
		var sp = Pazzle.Instance.GetCourseSPArray();
		// Four of the five stages of level 0 are cleared, which is not enough for ConfirmClearLv
		// or to open level 1.
		for (int s = 0; s < 4; s++) sp.clear(0, s);
		Assert.False(sp.isLvAnLock(1));
		Assert.False(sp.ConfirmClearLv(0));
		// confirmLastStage is true only for index 4, the fifth and last stage of a level.
		Assert.True(sp.confirmLastStage(0, 4));
		Assert.False(sp.confirmLastStage(0, 3));

		// The fifth clear completes level 0, which opens level 1 with its first three stages, as a
		// fresh level 0 starts, and still leaves level 2 shut.
		sp.clear(0, 4);
		Assert.True(sp.ConfirmClearLv(0));
		Assert.True(sp.isLvAnLock(1));
		Assert.Equal(new[] { true, true, true, false, false }, sp.stage[1].anlockStage);
		Assert.False(sp.isLvAnLock(2));

		// Level 2 is opened by hand, and then clearing all of level 1 does not change its open
		// count, which stays at 3.
		sp.AnLockLevel(2);
		for (int s = 0; s < 5; s++) sp.clear(1, s);
		Assert.Equal(3, sp.stage[2].anlockCount);
		for (int s = 0; s < 4; s++) sp.clear(2, s);
		// The course counts as cleared only after the last stage of the last level: 3 levels times
		// 5 stages gives the 15 clears checked at the end.
		Assert.False(sp.ConfirmCourseClear());
		Assert.True(sp.clear(2, 4));
		Assert.True(sp.ConfirmCourseClear());
		Assert.Equal(15, sp.clearCount);
	}

	[Fact]
	public void OneLargeGainClearsSeveralQuestsAndStatesAreReadBack()
	{
		using var p = Play.Home();
		// A single AddCoin of 5000 is enough to complete both A60 and A61 at once, while B6 rows
		// stay out of the grid.
		AppManager.Instance.AddCoin(5000);
		p.Do("tap Challenge");
		var rows = p.Show("QuestGrid");
		Assert.Contains("A60", rows);
		Assert.Contains("A61", rows);
		Assert.DoesNotContain("B6", rows);
		Assert.Contains("Badge", p.Show("Challenge"));

		// Collecting A60 raises the hint count to 4, and the badge stays on because A61 is still
		// waiting.
		p.Do("tap A60/Get", "wait 0.5", "tap QuestClose", "wait 0.3");
		Assert.Contains("HintCount \"4\"", p.Show("PazzleUI"));
		Assert.Contains("Badge", p.Show("Challenge"));

		// After a reopen, the grid is rebuilt from saved states: C60 and B00 now appear beside the
		// uncollected A61.
		p.Reopen();
		p.Do("tap Challenge");
		rows = p.Show("QuestGrid");
		Assert.Contains("C60", rows);
		Assert.Contains("A61", rows);
		Assert.Contains("B00", rows);
		Assert.Contains("Badge", p.Show("Challenge"));

		// Once A61 is collected and the game reopened, no reward is pending and the badge is gone,
		// and the coins read 5500.
		p.Do("tap A61/Get", "wait 0.5", "tap QuestClose", "wait 0.3");
		p.Reopen();
		Assert.DoesNotContain("Badge", p.Show("Challenge"));
		Assert.Contains("Coins \"5500\"", p.Show("HUD"));
	}

	[Fact]
	public void StarPalletMixesOnlyTwoPieces()
	{
		// Both barricades are already passed so that two drags reach the third field, and the
		// HOWTO4 flag is preset.
		using var p = Play.Home(("PLAYER_HOWTO4", 1), ("PLAYER_BARRICADENUM", 2));
		p.Do("drag Field -654", "wait 0.5", "drag Field -654", "wait 0.5", "tap Course5", "tap Easy1", "wait 1.5");
		// The first piece alone leaves the mix fully transparent, and the second turns it #59BF59.
		p.Do("press 3 -4", "move 1 0", "move 0 2", "release");
		Assert.Contains("Mix block #00000000", p.Show("Star"));
		p.Do("press 0 -4", "move 0 0", "move 0 2", "release");
		Assert.Contains("Mix block #59BF59", p.Show("Star"));
		// A third piece leaves the mix at #000000, and without a match to every star no NextStage
		// button appears.
		p.Do("press -3 -4", "move -2 0", "move -1 2", "release", "wait 1");
		Assert.Contains("Mix block #000000\n", p.Show("Star"));
		Assert.Contains("全てのスターと同じ色", p.Show("Talk"));
		Assert.DoesNotContain("NextStage", p.Show());

		var pallet = EngineHost.SceneObjects.Select(g => g.GetComponent<PazzlePallet>()).First(c => c != null);
		var mix = pallet.transform.Find("Mix").GetComponent<SpriteRenderer>();
		var value = AppValue.Instance;
		// The renderer starts white so that the check shows setStarColor(1) leaves the colour
		// untouched, while 101 sets STAR_ORANGE.
		mix.color = Color.white;
		pallet.setStarColor(1, mix);
		Assert.Equal(Color.white, mix.color);
		pallet.setStarColor(101, mix);
		Assert.Equal(value.STAR_ORANGE, mix.color);
	}

	[Fact]
	public void LoginBonusCycleStartsAgainAfterSevenDays()
	{
		// A count of 7 ends a cycle, so this login fills only Stamp0 again, shows Stamp1 at scale
		// 0, and stores 8.
		using var p = Play.Home(("PLAYER_LOGIN", 7));
		p.Do("tap Login", "wait 1");
		var stamps = p.Show("LoginDialog");
		Assert.Contains("Stamp0 sprite=login_stamp\n", stamps);
		Assert.Contains("Stamp1 sprite=login_stamp (scale 0)", stamps);
		Assert.Contains("Coins \"50\"", p.Show("HUD"));
		Assert.Contains("HintCount \"3\"", p.Show("PazzleUI"));
		Assert.Equal(8, PlayerPrefs.GetInt("PLAYER_LOGIN"));
	}

	[Fact]
	public void CoinsIgnoreNonPositiveAmounts()
	{
		using var p = Play.Home(("PLAYER_COINS", 300));
		var app = AppManager.Instance;
		// Zero and negative amounts are ignored by both AddCoin and RemoveCoin: the saved 300
		// stays, and quest B60 records no progress (0/1000).
		app.AddCoin(0);
		app.AddCoin(-5);
		app.RemoveCoin(0);
		app.RemoveCoin(-5);
		Assert.Equal(300, PlayerPrefs.GetInt("PLAYER_COINS"));
		p.Do("tap Challenge");
		Assert.Contains("\"0/1000\"", p.Show("B60"));
	}

	[Fact]
	public void SurveyStateIsReadBackSoEachSurveyShowsOnce()
	{
		// At 299 total clears no survey is offered, and at 300 only Q300Same appears, not Q150.
		using var p = Play.Home(("QUESTIONNAIRE", 1), ("PLAYER_TOTALCLEARSTAGE", 299));
		Assert.DoesNotContain("Question", p.Show("Dialogs"));

		PlayerPrefs.SetInt("PLAYER_TOTALCLEARSTAGE", 300);
		p.Reopen();
		var shown = p.Show("Dialogs");
		Assert.Contains("Q300Same", shown);
		Assert.DoesNotContain("Q150", shown);
		p.Do("tap Q300Same", "wait 0.3", "tap ReviewNo", "wait 0.3");

		// The answer is saved, so a later reopen offers no survey.
		p.Reopen();
		Assert.DoesNotContain("Question", p.Show("Dialogs"));
	}

	[Fact]
	public void OnlyTheLastOpenFieldMeetsTheBarricade()
	{
		// With one barricade passed, the first field can move on to the second (fieldNum 1)
		// without a dialog.
		using var p = Play.Home(("PLAYER_BARRICADENUM", 1));
		p.Do("drag Field -300", "wait 0.4");
		Assert.DoesNotContain("Barricade", p.Show("Dialogs"));
		p.Do("drag Field -654", "wait 0.4");
		Assert.Equal(1, HomeManager.Instance.fieldNum);
		Assert.DoesNotContain("Barricade", p.Show("Dialogs"));

		// Only a further drag from the second field, the last open one, meets the barricade
		// dialog.
		p.Do("drag Field -300", "wait 0.4");
		Assert.Contains("BarricadeDialog", p.Show("Dialogs"));
	}

	[Fact]
	public void WithoutAMovieWatchedToTheEndNothingIsGiven()
	{
		using var p = Play.Home(("PLAYER_HINTS", 0), ("PLAYER_HOWTO0", 1));
		// When no movie is ready, the hint button with 0 hints and the rock's movie button are
		// both disabled.
		MovieAdNetwork.Ready = false;
		p.Do("tap Course1", "wait 1", "tap Easy1", "wait 1.5", "tap Hint", "wait 1.1");
		Assert.Contains("Hint [button off]\n  HintCount \"0\"", p.Show("Hint"));
		p.Do("tap Back", "wait 1", "tap StageBack", "wait 1", "tap rock1", "wait 0.3");
		Assert.Contains("RockMovie \"動画を見てこわす\" [button off]", p.Show("RockDialog"));

		// A movie that is ready but skipped before its end leaves the rock standing and adds no
		// quest badge.
		MovieAdNetwork.Ready = true;
		MovieAdNetwork.WatchToEnd = false;
		p.Do("tap RockClose", "wait 0.5", "tap rock1", "wait 0.3");
		Assert.Contains("Movie skipped: breakRock", p.Do("tap RockMovie", "wait 3"));
		Assert.Contains("rock1 [button]", p.Show("Field"));
		Assert.DoesNotContain("Badge", p.Show("Challenge"));
	}

	[Fact]
	public void TapsReachNeitherAnotherPageNorWhatAnOpenDialogCovers()
	{
		using var p = Play.Home();
		p.Do("tap Course1", "wait 1");
		// A tap on Lock1, which stands on the next level page, is refused as out of sight and
		// opens no dialog.
		Assert.Contains("Lock1 is out of sight", p.Do("tap Lock1", "wait 0.5"));
		Assert.Equal("Dialogs\n", p.Show("Dialogs"));

		p.Do("tap StageBack", "wait 1", "tap Settings", "wait 0.3");
		// With the settings dialog open, its background covers Course1, so stage select does not
		// open.
		Assert.Contains("Course1 is under DialogBackground", p.Do("tap Course1", "wait 1"));
		Assert.Contains("no active object", p.Show("StageSelect"));
	}

	[Fact]
	public void EachTutorialStartsOnlyInItsState()
	{
		using var p = new Play();
		// The first Title tap in a fresh game makes the next launch start the puzzle tutorial.
		p.Do("tap Title", "wait 1.1");
		Assert.Contains("PazzleTutoStart", p.Reopen());

		// Once PAZZLE_TUTORIAL is 0, the launch skips it and the box tutorial runs instead, while
		// the rock tutorial stays off.
		PlayerPrefs.SetInt("PAZZLE_TUTORIAL", 0);
		Assert.DoesNotContain("PazzleTutoStart", p.Reopen());
		Assert.DoesNotContain("RockTuto", p.Show("Field"));
		p.Do("tap Box", "wait 1");
		Assert.Contains("あつめたコインで", p.Show("TutoCover"));
		Assert.Contains("Open1", p.Show("BoxMenu"));

		// Setting both the makeover and box-open flags to 0 moves the start to the rock tutorial,
		// and Build then shows no tutorial text.
		PlayerPrefs.SetInt("MAKEOVER_TUTORIAL", 0);
		PlayerPrefs.SetInt("BOXOPEN_TUTORIAL", 0);
		p.Reopen();
		Assert.Contains("Character", p.Show("RockTuto"));
		Assert.DoesNotContain("チュートリアル", p.Do("tap Build", "wait 1"));
	}
}
