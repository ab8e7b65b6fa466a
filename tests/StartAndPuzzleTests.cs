// The start, the login bonus and the puzzle: course and stage select, play, clear, colours, hints and the clear bonus.
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StartAndPuzzleTests
{
	// Plays the puzzle tutorial of a fresh game (course 1, Easy1, first clear) and ends in Easy2, ready to play.
	static void PlayTutorial(Play p)
	{
		// The three HowToNext taps step through the how-to pages, and the final wait lets the
		// start cut-in finish before pieces can be dragged.
		p.Do("tap Title", "wait 2", "tap Course1", "wait 1", "tap Easy1", "wait 1",
			"tap HowToNext", "wait 0.5", "tap HowToNext", "wait 0.5", "tap HowToNext", "wait 1.5");
		// Easy1 is cleared by the same two drags used for Easy2, and the two TutoNext taps close
		// the tutorial talk before NextStage.
		SolvePlain(p);
		p.Do("wait 1", "tap TutoNext", "wait 1", "tap TutoNext", "wait 1", "tap NextStage", "wait 1.5");
	}

	/// <summary>
	/// Each piece is pressed at its start slot at y = -4, passed through a midpoint, and released
	/// at y = 2, which clears both Easy1 and Easy2.
	/// </summary>
	static void SolvePlain(Play p)
	{
		p.Do("press -2 -4", "move -1.5 -1", "move -1 2", "release", "press 2 -4", "move 1.5 -1", "move 1 2", "release");
	}

	/// <summary>
	/// Returns the first quoted text in the object's output; with no quotes the failed match yields
	/// an empty string.
	/// </summary>
	static string Text(Play p, string name)
	{
		return Regex.Match(p.Show(name), "\"(.*?)\"").Groups[1].Value;
	}

	[Fact]
	public void TitleTapStartsTheGameWithTheSavedCounts()
	{
		using var p = new Play();
		// Restart reloads the HUD, so the counts shown come from the saved prefs and not from
		// defaults.
		PlayerPrefs.SetInt("PLAYER_COINS", 1234);
		PlayerPrefs.SetInt("PLAYER_HINTS", 7);
		p.Restart();
		Assert.Equal("1234", Text(p, "Coins"));
		Assert.Equal("7", Text(p, "HintCount"));

		p.Do("tap Title");
		Assert.Contains("no active object: Title", p.Show("Title"));
		Assert.Contains("Now Loading...", p.Show("LoadingCover"));
		p.Do("wait 2");
		Assert.Contains("no active object", p.Show("LoadingCover"));
		Assert.Contains("まずはパズルコース１をタップしましょう。", p.Show("TutoCover"));
		// Counted from the Title tap, the heart is still hidden at 29 s and is a live button at
		// 30.5 s.
		p.Do("wait 27");
		Assert.Contains("no active object", p.Show("Heart"));
		p.Do("wait 1.5");
		Assert.Contains("Heart [button]", p.Show("Heart"));
	}

	[Fact]
	public void LoginBonusOncePerDay()
	{
		using var p = new Play();
		PlayTutorial(p);
		p.Do("tap Back", "wait 1", "tap StageBack", "wait 1");
		Assert.Contains("Login [button]", p.Show("Login"));
		p.Do("tap Login", "wait 1");
		Assert.Contains("LoginClose \"とじる\" [button]", p.Show("LoginDialog"));
		// The tutorial leaves 1010 coins (1020 after one more +10 clear), so the bonus of 50 gives
		// 1060, and the next bonus day is saved as tomorrow.
		Assert.Equal("1060", Text(p, "Coins"));
		Assert.Equal(DateTime.Today.AddDays(1).ToString(), PlayerPrefs.GetString("PLAYER_DAY"));
		Assert.Equal(1, PlayerPrefs.GetInt("PLAYER_LOGIN"));

		// Neither leaving the page, pausing and resuming, nor a relaunch re-enables the button on
		// the same day.
		p.Do("tap LoginClose", "wait 0.5", "tap Course1", "wait 1", "tap StageBack", "wait 1", "pause", "resume");
		Assert.Contains("Login [button off]", p.Show("Login"));
		p.Reopen();
		Assert.Contains("Login [button off]", p.Show("Login"));

		// The next day, at the end of the cycle, the launch itself offers the bonus: hints, no coins.
		PlayerPrefs.SetString("PLAYER_DAY", DateTime.Today.ToString());
		// At count 6 the next bonus ends the cycle: coins stay at 1060 and hints go from the
		// tutorial's 3 to 6.
		PlayerPrefs.SetInt("PLAYER_LOGIN", 6);
		p.Reopen();
		Assert.Contains("Login [button]", p.Show("Login"));
		p.Do("tap Login", "wait 1", "tap LoginClose", "wait 0.5");
		Assert.Equal("1060", Text(p, "Coins"));
		Assert.Equal("6", Text(p, "HintCount"));
		Assert.Equal(7, PlayerPrefs.GetInt("PLAYER_LOGIN"));
	}

	[Fact]
	public void CourseAndStageSelect()
	{
		using var p = new Play();
		PlayTutorial(p);
		p.Do("tap Back", "wait 1");
		var select = p.Show("StageSelect");
		Assert.Contains("CourseName \"コース 1\"", select);
		// After the tutorial only Easy1 is cleared, which gives 1/5 and opens Easy4 as well as the
		// first three stages.
		Assert.Contains("Count0 \"1 / 5\"", select);
		Assert.Matches(@"Easy1 \[button\] course_easy\s+Cleared sprite=course_clear", select);
		Assert.Contains("Easy4 [button] course_easy", select);
		Assert.Contains("Easy5 [button off] course_lock", select);
		Assert.Contains("PrevLv \"まえ\" [button off]", select);
		Assert.DoesNotContain("Normal1", select);

		// NextLv pages to the locked Normal level, which shows Lock1, and the last page shows
		// Lock2 with the forward button disabled.
		p.Do("tap NextLv");
		select = p.Show("StageSelect");
		Assert.Contains("Count1 \"0 / 5\"", select);
		Assert.Contains("Normal1 [button off] course_lock", select);
		Assert.Contains("Lock1 \"カギ\" sprite=lock_normal [button]", select);
		Assert.DoesNotContain("Easy1", select);
		p.Do("tap NextLv");
		select = p.Show("StageSelect");
		Assert.Contains("Lock2 \"カギ\" sprite=lock_hard [button]", select);
		Assert.Contains("PrevLv \"まえ\" [button]", select);
		Assert.Contains("NextLv \"つぎ\" [button off]", select);

		// Course 2 is open but untouched, so only its first three stages can be tapped.
		p.Do("tap StageBack", "wait 1", "tap Course2", "wait 1");
		select = p.Show("StageSelect");
		Assert.Contains("CourseName \"コース 2\"", select);
		Assert.Contains("Count0 \"0 / 5\"", select);
		Assert.Contains("Easy3 [button] course_easy", select);
		Assert.Contains("Easy4 [button off] course_lock", select);

		// Course 6 stands on the third field, past both barricades.
		PlayerPrefs.SetInt("PLAYER_BARRICADENUM", 2);
		p.Reopen();
		// Course6 shows a coming-soon notice instead of opening stage select.
		p.Do("drag Field -654", "wait 0.5", "drag Field -654", "wait 0.5", "tap Course6", "wait 0.5");
		Assert.Contains("Coming soon", p.Show("Common"));
		Assert.Contains("no active object", p.Show("StageSelect"));
	}

	[Fact]
	public void UnlockALevelWithCoins()
	{
		using var p = new Play();
		PlayTutorial(p);
		p.Do("tap Back", "wait 1", "tap NextLv", "tap Lock1", "wait 0.5");
		var dialog = p.Show("AnLockLvDialog");
		Assert.Contains("300コインを消費して", dialog);
		Assert.Contains("AnLockYes \"YES\" [button]", dialog);
		// Unlocking Normal costs 300: 1010 - 300 = 710, saved across the reopen.
		p.Do("tap AnLockYes", "wait 1");
		Assert.Equal("710", Text(p, "Coins"));

		p.Reopen();
		p.Do("tap Course1", "wait 1");
		var select = p.Show("StageSelect");
		Assert.Equal("710", Text(p, "Coins"));
		Assert.Contains("Normal1 [button] course_normal", select);
		Assert.Contains("Normal3 [button] course_normal", select);
		Assert.Contains("Normal4 [button off] course_lock", select);
		Assert.DoesNotContain("Lock1", select);

		// With 499 coins the 500-coin Hard unlock keeps YES disabled, and NO leaves coins and lock
		// unchanged.
		PlayerPrefs.SetInt("PLAYER_COINS", 499);
		p.Reopen();
		p.Do("tap Course1", "wait 1", "tap NextLv", "tap NextLv", "tap Lock2", "wait 0.5");
		dialog = p.Show("AnLockLvDialog");
		Assert.Contains("500コインを消費して", dialog);
		Assert.Contains("AnLockYes \"YES\" [button off]", dialog);
		p.Do("tap AnLockNo", "wait 0.5");
		Assert.Equal("499", Text(p, "Coins"));
		Assert.Contains("Hard1 [button off] course_lock", p.Show("StageSelect"));
	}

	[Fact]
	public void PlayAStage()
	{
		using var p = new Play();
		PlayTutorial(p);
		p.Do("tap Back", "wait 1", "tap StageBack", "wait 1", "tap Course2", "wait 1", "tap Easy1", "wait 1");
		Assert.Contains("StageName \"コース2 かんたん 1\"", p.Show("StageUI"));
		Assert.Contains("リングを", p.Show("HowToDialog"));
		// The pieces stay at scale 0 until the how-to dialog is closed.
		Assert.Contains("(scale 0)", p.Show("Pieces"));

		p.Do("tap HowToNext", "wait 0.1");
		Assert.Contains("CutIn \"スタート！\"", p.Show("PazzleUI"));
		p.Do("wait 1.5");
		// Pieces wait at half scale in their slot, then show full scale once placed at (0,2).
		Assert.Contains("0 at (0,-4) rot=0 scale=(0.5,0.5)", p.Show("Pieces"));

		// The preview lives on the cloned Turn object while dragging, and Retry puts the piece
		// back in its slot.
		p.Do("press 0 -4", "move 0.5 -1", "move 0 2");
		Assert.Contains("Preview0", p.Show("Turn(Clone)"));
		p.Do("release");
		Assert.Contains("0 at (0,2) rot=0 scale=(1,1)", p.Show("Pieces"));
		p.Do("tap Retry", "wait 0.5");
		Assert.Contains("0 at (0,-4) rot=0 scale=(0.5,0.5)", p.Show("Pieces"));

		// A press and release without moving, followed by a drag from below the piece, leaves it
		// in its slot rotated 90.
		p.Do("press 0 -4", "release", "press 0 -5.5", "move 1.5 -4", "release", "wait 0.5");
		Assert.Contains("0 at (0,-4) rot=90", p.Show("Pieces"));

		// Going back removes the Turn clone and returns to this course's stage select.
		p.Do("tap Back", "wait 1");
		Assert.Contains("CourseName \"コース 2\"", p.Show("StageSelect"));
		Assert.Contains("no active object", p.Show("Turn(Clone)"));
	}

	[Fact]
	public void FirstClearPaysCountsAndOpensTheNextStage()
	{
		using var p = new Play();
		PlayTutorial(p);
		SolvePlain(p);
		p.Do("wait 1");
		// A first clear adds 10, so 1010 becomes 1020, and the total clear count of 2 is saved and
		// survives Restart.
		Assert.Equal("+10", Text(p, "ClearCoinLB"));
		Assert.Equal("1020", Text(p, "Coins"));

		p.Restart();
		Assert.Equal(2, PlayerPrefs.GetInt("PLAYER_TOTALCLEARSTAGE"));
		p.Do("tap Title", "wait 2", "tap Course1", "wait 1");
		var level = p.Show("Levels/0");
		Assert.Contains("Count0 \"2 / 5\"", level);
		Assert.Matches(@"Easy2 \[button\] course_easy\s+Cleared sprite=course_clear", level);
		// Clearing Easy2 opens Easy5.
		Assert.Contains("Easy5 [button] course_easy", level);
	}

	[Fact]
	public void StarNeedsItsMixedColour()
	{
		using var p = Play.Home(("PLAYER_BARRICADENUM", 2), ("PLAYER_TOTALCLEARSTAGE", 1));
		p.Do("drag Field -654", "wait 0.5", "drag Field -654", "wait 0.5", "tap Course5", "wait 1", "tap Easy1", "wait 1", "tap HowToNext", "wait 1.5");
		// Two pieces mixed to #F29933 do not match the star, so no clear follows.
		p.Do("press -3 -4", "move -2 -1", "move -1 2", "release", "press 3 -4", "move 2 -1", "move 0 2", "release", "wait 1");
		Assert.Contains("Mix block #F29933", p.Show("Pallets"));
		Assert.Contains("全てのスターと同じ色を作らないと", p.Show("Talk"));
		Assert.Contains("no active object", p.Show("ClearBackground"));

		// The right piece is dragged back to its slot and the middle one placed instead, giving
		// #9959CC, which clears for +10.
		p.Do("press 1 2", "move 2 -1", "move 3 -4", "release", "wait 0.5", "press 0 -4", "move 0.5 -1", "move 0 2", "release", "wait 0.5");
		Assert.Contains("Mix block #9959CC", p.Show("Pallets"));
		Assert.Equal("+10", Text(p, "ClearCoinLB"));
	}

	[Fact]
	public void HintFreeThenItemThenMovie()
	{
		using var p = new Play();
		PlayTutorial(p);
		// The first hint of a stage is free and leaves the saved 3; only the second use spends
		// one, going to 2.
		Assert.Equal("FREE", Text(p, "HintCount"));
		p.Do("tap Hint", "wait 1.1");
		Assert.Equal("3", Text(p, "HintCount"));
		Assert.Contains("Hint0", p.Show("Answer"));
		p.Do("tap Hint", "wait 1.1");
		Assert.Equal("2", Text(p, "HintCount"));
		Assert.Contains("Hint1", p.Show("Answer"));
		Assert.Equal(2, PlayerPrefs.GetInt("PLAYER_HINTS"));
		// A third tap on the same stage shows no further hint and spends nothing.
		p.Do("tap Hint", "wait 1.1");
		Assert.Equal("2", Text(p, "HintCount"));
		Assert.DoesNotContain("Hint2", p.Show("Answer"));

		// With 0 hints the free hint still comes first, then the button turns to MOVIE, and the
		// watched movie reveals Hint1 without changing the saved count.
		PlayerPrefs.SetInt("PLAYER_HINTS", 0);
		p.Reopen();
		p.Do("tap Course1", "wait 1", "tap Easy3", "wait 1.5");
		Assert.Equal("FREE", Text(p, "HintCount"));
		p.Do("tap Hint", "wait 1.1");
		Assert.Equal("MOVIE", Text(p, "HintCount"));
		Assert.DoesNotContain("Hint1", p.Show("Answer"));
		p.Do("tap Hint", "wait 2.5");
		Assert.Contains("Hint1", p.Show("Answer"));
		Assert.Equal(0, PlayerPrefs.GetInt("PLAYER_HINTS"));
	}

	[Fact]
	public void ClearBonusBoxAddsItsCoins()
	{
		using var p = new Play();
		PlayTutorial(p);
		SolvePlain(p);
		p.Do("wait 2", "tap BonusStart", "wait 1.5");
		var boxes = p.Show("Bonus");
		// All five prize amounts are shown first, then hidden after 3 s so the pick is blind.
		foreach (var coin in new[] { 10, 20, 50, 100, 250 })
			Assert.Contains("\"+" + coin + "\"", boxes);
		p.Do("wait 3");
		Assert.DoesNotContain("Coin2", p.Show("Bonus"));

		p.Do("tap Bonus/2", "wait 1.5");
		// The won amount is read from the opened box and saved at once: 1020 + won.
		var won = int.Parse(Regex.Match(p.Show("Pos2"), "\"\\+(\\d+)\"").Groups[1].Value);
		Assert.Equal(1020 + won, PlayerPrefs.GetInt("PLAYER_COINS"));
		// A 250 win leads to the double offer, and any other amount leads to the retry offer;
		// declining either keeps the coins.
		p.Do("wait 2", won == 250 ? "tap DoubleNo" : "tap RetryNo", "wait 1.5");
		Assert.Equal((1020 + won).ToString(), Text(p, "Coins"));
		Assert.Contains("NextStage \"つぎへ\" [button]", p.Show("ClearUI"));
		// NextStage moves on from Easy2 to Easy3.
		p.Do("tap NextStage", "wait 1.5");
		Assert.Contains("StageName \"コース1 かんたん 3\"", p.Show("StageUI"));
	}
}
