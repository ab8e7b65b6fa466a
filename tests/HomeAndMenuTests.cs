// The home menus, the field, the dialogs and the tutorials, played through the scene as a player does.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own game through Play, mostly Play.Home with the tutorials marked done, and
/// drives it with tap, wait, drag, press and move commands. It then checks the printed scene tree,
/// where a hidden object shows as "no active object". The tests run one at a time, as the assembly
/// attribute in Play sets, because PlayerPrefs and EngineHost.scene are static.
/// </summary>
public class HomeAndMenuTests
{
	/// <summary>
	/// Reads a saved int array of 12 entries, the length of the comma-separated item strings the
	/// tests seed. Index n holds the count of the item drawn with sprite item_0n, as item_03 and
	/// index 3 show below.
	/// </summary>
	static int[] Saved(string key) { return PlayerPrefsX.GetIntArray(key, 0, 12); }

	[Fact]
	public void ItemBoxOpensForCoinsAndGivesItems()
	{
		// 100 coins buy exactly one box: after it the coin label reads 0 and Open1 is off, and the
		// drawn item_03 appears as count 1 at index 3.
		using var p = Play.Home(("PLAYER_COINS", 100));
		p.Do("tap Box", "wait 0.5");
		Assert.Contains("Open1 \"1回オープン\" [button]", p.Show("BoxMenu"));
		p.Do("tap Open1", "wait 2");
		var menu = p.Show("BoxMenu");
		Assert.Contains("OneBox [button off]\n    Item sprite=item_03\n    New\n", menu);
		Assert.Contains("Open1 \"1回オープン\" [button off]", menu);
		Assert.Contains("Coins \"0\"", p.Show("Coins"));
		Assert.Equal(1, Saved("PLAYER_ITEM")[3]);
		Assert.Equal(1, Saved("PLAYER_QUESTPROGRESS")[1]);

		p.Do("tap BoxClose", "wait 1", "tap Open10", "wait 0.3", "tap BoxOpenYes", "wait 3");
		var ten = p.Show("Box10");
		Assert.Equal(10, ten.Split('\n').Count(l => l.Contains("Item sprite=item_")));
		// Eleven items in all: one from the first box plus ten from the Open10 batch.
		Assert.Equal(11, Saved("PLAYER_ITEM").Sum());
		// Item 2 came out of box 0 first, so box 7 shows it without the new mark.
		Assert.Contains("Box7 [button off]\n    Item sprite=item_02\n  Box8", ten);
		p.Do("tap BoxClose", "wait 1", "tap BoxClose", "wait 1");
		// The first BoxClose leaves the ten-box result, and the second closes the box menu itself.
		Assert.Contains("no active object", p.Show("BoxMenu"));
	}

	[Fact]
	public void GardenPutsMovesCopiesStoresAndSaves()
	{
		// Item 1 is owned twice and item 2 once, so the build list starts with item_01 at count 2.
		using var p = Play.Home(("PLAYER_COINS", 1000), ("PLAYER_ITEM", "0,2,1,0,0,0,0,0,0,0,0,0"));
		p.Do("tap Build", "tap put");
		Assert.Contains("icon0 sprite=item_01\n      count0 \"2\"", p.Show("ItemList"));
		Assert.Contains("0 [button] makeover_green", p.Show("Squares"));
		// item0 and item1 go on squares 0 and 1, then in move mode square 0 is picked, which turns
		// it red.
		p.Do("tap item0", "tap Squares/0", "tap item1", "tap Squares/1", "tap move", "tap Squares/0");
		Assert.Contains("0 [button] makeover_red", p.Show("Squares"));
		p.Do("tap Squares/1");
		// After moving square 0's item onto square 1, the garden lists item_02 first and item_01
		// second, so the two items have traded places.
		Assert.Contains("SqItem0 sprite=item_02\n  SqItem1 sprite=item_01", p.Show("Garden"));

		// Copying item0 (item_01) costs 50 coins, taking 1000 to 950, and raises item 1's count
		// from 2 to 3.
		p.Do("tap copy", "tap item0", "wait 0.3");
		Assert.Contains("50コイン消費して", p.Show("CopyDialog"));
		p.Do("tap CopyYes");
		Assert.Equal(950, PlayerPrefs.GetInt("PLAYER_COINS"));
		Assert.Equal(3, Saved("PLAYER_ITEM")[1]);

		// Storing square 1 and saving leaves only item_02 in the garden, and that layout survives
		// the restart.
		p.Do("tap store", "tap Squares/1", "tap finish", "wait 0.3", "tap SaveYes", "wait 0.5");
		p.Reopen();
		Assert.Equal("Garden\n  SqItem0 sprite=item_02\n", p.Show("Garden"));

		p.Do("tap Build", "tap put", "tap item0", "tap Squares/3", "tap storeAll");
		Assert.Equal("Garden\n", p.Show("Garden"));
		// storeAll emptied the garden, but SaveNo on finish puts back the last saved layout.
		p.Do("tap finish", "wait 0.3", "tap SaveNo", "wait 0.5");
		Assert.Equal("Garden\n  SqItem0 sprite=item_02\n", p.Show("Garden"));
		Assert.Contains("Build \"ハコニワ\" [button]", p.Show("MenuBtns"));
	}

	[Fact]
	public void RocksBreakForCoinsOrMovie()
	{
		// BARRICADENUM 1 marks the first barricade as bought, so the -654 drag below reaches the
		// next field and rock2, and 100 coins pay exactly for rock1.
		using var p = Play.Home(("PLAYER_COINS", 100), ("PLAYER_BARRICADENUM", 1));
		p.Do("tap rock1", "wait 0.3");
		Assert.Contains("RockCoin [button]\n    RockCoinText \"100コイン\"", p.Show("RockDialog"));
		p.Do("tap RockCoin", "wait 2");
		Assert.Contains("Coins \"0\"", p.Show("Coins"));
		Assert.Contains("no active object", p.Show("rock1"));

		// With no coins left the coin button is off, so rock2 is broken through the movie, which
		// Play's constructor sets as ready and watched to the end.
		p.Do("drag Field -654", "wait 0.5", "tap rock2", "wait 0.3");
		Assert.Contains("RockCoin [button off]", p.Show("RockDialog"));
		Assert.Contains("Movie: breakRock", p.Do("tap RockMovie", "wait 3"));
		Assert.Contains("no active object", p.Show("rock2"));

		// Broken rocks stay gone after a restart, on both fields.
		p.Reopen();
		Assert.DoesNotContain("rock", p.Show("Field"));
		p.Do("drag Field -654", "wait 0.5");
		Assert.DoesNotContain("rock", p.Show("Field"));
	}

	[Fact]
	public void BarricadeOpensTheNextFieldForCoins()
	{
		// 400 coins are not enough, since the barricade costs 500, as the drop from 1000 to 500
		// below shows.
		using var p = Play.Home(("PLAYER_COINS", 400));
		p.Do("drag Field -300", "wait 0.5");
		Assert.Contains("BarricadeYes \"YES\" [button off]", p.Show("BarricadeDialog"));
		p.Do("tap BarricadeNo");

		PlayerPrefs.SetInt("PLAYER_COINS", 1000);
		p.Reopen();
		// A 100-unit drag opens no dialog, while the 300-unit drag reaches the barricade.
		p.Do("drag Field -100", "wait 0.5");
		Assert.Equal("Dialogs\n", p.Show("Dialogs"));
		p.Do("drag Field -300", "wait 0.5");
		Assert.Contains("BarricadeYes \"YES\" [button]", p.Show("BarricadeDialog"));
		p.Do("tap BarricadeYes", "wait 1.5");
		Assert.Contains("Coins \"500\"", p.Show("Coins"));
		Assert.Matches("\n  1\n    Course3", p.Show("Field"));
		// Buying scrolls the field one step to -654, the same size as the drags used to move
		// between fields.
		Assert.Equal(-654, HomeManager.Instance.fieldView.transform.localPosition.x, 1);
		Assert.Equal(1, PlayerPrefs.GetInt("PLAYER_BARRICADENUM"));
		p.Do("drag Field 654", "wait 0.5");
		// Back on the first field, Course1 takes the tap, so no "tap ignored" is printed.
		Assert.DoesNotContain("tap ignored", p.Do("tap Course1"));
		p.Do("tap StageBack", "wait 0.5", "drag Field -654", "wait 0.5");

		// The second barricade is bought the same way, and the drag past it brings the coming-soon
		// dialog. After a restart, both barricades are gone and the third field shows Course5.
		p.Do("drag Field -300", "wait 0.5", "tap BarricadeYes", "wait 1.5", "drag Field -300", "wait 0.5");
		Assert.Contains("ComingSoonDialog", p.Show("Dialogs"));
		p.Reopen();
		Assert.DoesNotContain("Barricade1", p.Show("Field"));
		p.Do("drag Field -654", "wait 0.5", "drag Field -654", "wait 0.5");
		var field = p.Show("Field");
		Assert.Matches("\n  2\n    Course5", field);
		Assert.DoesNotContain("Barricade2", field);
	}

	[Fact]
	public void HeartShowsEveryThirtySecondsAndGivesCoinsOrTheLink()
	{
		using var p = Play.Home();
		// The heart appears at 30 seconds, not 29. Each tap hides it until the next 30 seconds,
		// and 30.1 keeps each wait just past that mark.
		p.Do("wait 29");
		Assert.Contains("no active object", p.Show("Heart"));
		p.Do("wait 1");
		Assert.Contains("Heart [button]", p.Show("Heart"));
		p.Do("tap Heart");
		Assert.Contains("Coins \"10\"", p.Show("Coins"));
		Assert.Contains("no active object", p.Show("Heart"));
		p.Do("wait 30.1", "tap Heart", "wait 30.1", "tap Heart", "wait 30.1", "tap Heart", "wait 0.3");
		// The seed gives coins three times, then the link dialog.
		Assert.Contains("Coins \"30\"", p.Show("Coins"));
		Assert.Contains("LinkDialog", p.Show("Dialogs"));
		Assert.Contains("OpenURL: https://example.com/apps/", p.Do("tap LinkYes"));
	}

	[Fact]
	public void QuestRewardIsTakenAndTheNextQuestFollows()
	{
		// Watching one movie through the rock's movie button clears quest A20, which puts a badge
		// on Challenge.
		using var p = Play.Home();
		Assert.DoesNotContain("Badge", p.Show("Challenge"));
		p.Do("tap rock1", "wait 0.3", "tap RockMovie", "wait 3");
		Assert.Contains("Badge sprite=badge", p.Show("Challenge"));
		p.Do("tap Challenge", "wait 0.3");
		Assert.Contains("A20\n      Get \"ゲット\" [button]\n      Cleared \"クリア！\"\n      Name \"動画を1回見よう\"", p.Show("ChallengeMenu"));
		// The reward is one hint, so the count rises from 3, what a new game shows in the reset
		// test, to 4. The cell then reads C20 with Get off, B21 follows, and the badge goes.
		p.Do("tap A20/Get", "wait 0.3");
		Assert.Contains("ヒントを1こ\\nゲットしました！", p.Show("QuestDialog"));
		p.Do("tap QuestClose", "wait 0.3");
		var menu = p.Show("ChallengeMenu");
		Assert.Contains("C20\n      Get \"ゲット\" [button off]\n      Acquired \"ゲット済み\"", menu);
		Assert.Contains("B21", menu);
		Assert.Contains("Progress \"1/3\"", menu);
		Assert.Contains("HintCount \"4\"", p.Show("HintCount"));
		p.Do("tap ChallengeBack");
		Assert.DoesNotContain("Badge", p.Show("Challenge"));

		// The taken quest and the next one are both still listed after a restart.
		p.Reopen();
		p.Do("tap Challenge", "wait 0.3");
		menu = p.Show("ChallengeMenu");
		Assert.Contains("C20", menu);
		Assert.Contains("B21", menu);

		// A state saved for more quests than the box line holds now is read to the line's length.
		using var longer = Play.Home(("PLAYER_QUESTSTATE1", "2,0,0,0,0"));
		longer.Do("tap Challenge", "wait 0.3");
		menu = longer.Show("QuestGrid");
		Assert.Contains("C10", menu);
		Assert.Contains("B60", menu);
	}

	[Fact]
	public void ItemStoryOpensWhenItsItemsAreOwnedAndPlaysToTheEnd()
	{
		// With items 1 and 2 owned, one story's Watch button is on and marked readable, while the
		// other stories' buttons stay off.
		using var p = Play.Home(("PLAYER_ITEM", "0,1,1,0,0,0,0,0,0,0,0,0"));
		p.Do("tap Story", "wait 0.3");
		var menu = p.Show("StoryMenu");
		Assert.Contains("Progress \"0/3\"\n    Title \"コース1のストーリー\"\n    Num \"1\"\n    Watch \"見る\" [button off]", menu);
		Assert.Contains("Num \"1\"\n    Watch \"見る\" [button] common_button\n    Open \"よめるよ！\"", menu);
		Assert.Contains("Count1 \"1\"\n    Num \"2\"\n    Watch \"見る\" [button off]", menu);

		// 0.2 s after the first StoryNext the line is still typing out. The next tap shows it
		// whole, and further taps step through the lines.
		p.Do("tap ItemStory1/Watch", "wait 2.6", "tap StoryNext", "wait 0.2");
		var typing = p.Show("Serif");
		Assert.DoesNotContain("お花がいっぱいそろったね！", typing);
		p.Do("tap StoryNext");
		Assert.Contains("Serif \"お花がいっぱいそろったね！\"", p.Show("Serif"));
		p.Do("tap StoryNext", "tap StoryNext", "tap StoryNext");
		Assert.Contains("Serif \"庭がいいにおい…\"", p.Show("Serif"));
		// The last taps run past the final line, which hides the story screen and leaves the story
		// menu.
		p.Do("tap StoryNext", "tap StoryNext", "tap StoryNext", "tap StoryNext", "wait 1");
		Assert.Contains("no active object", p.Show("StoryScreen"));
		Assert.Contains("StoryBack", p.Show("StoryMenu"));
	}

	[Fact]
	public void SettingsSwitchesAreSavedAndDialogsOpenAndClose()
	{
		// The three switches start on and are flipped off, and the restart below shows the off
		// state was saved.
		using var p = Play.Home();
		p.Do("tap Settings", "wait 0.3");
		var dialog = p.Show("SettingDialog");
		Assert.Contains("Version \"ver1.0\"", dialog);
		Assert.Contains("ScreenSize \"X1080 : Y1920\"", dialog);
		Assert.Contains("BGM sprite=switch_on", dialog);
		p.Do("tap BGM", "tap SE", "tap BalloonSwitch");
		dialog = p.Show("SettingDialog");
		Assert.Contains("BGM sprite=switch_off", dialog);
		Assert.Contains("SE sprite=switch_off", dialog);
		Assert.Contains("BalloonSwitch sprite=switch_off", dialog);

		p.Do("tap Twitter", "wait 0.3");
		Assert.Contains("OpenURL: https://example.com/twitter", p.Do("tap TwitterYes"));
		// TwitterYes opens the link but leaves the dialog open, and TwitterNo closes it back to
		// the settings dialog.
		p.Do("tap TwitterNo", "wait 0.3");
		Assert.Contains("SettingClose", p.Show("Dialogs"));
		foreach (var (open, close) in new[] { ("Credit", "CreditClose"), ("Term1", "Term1Close"), ("Term2", "Term2Close") })
		{
			p.Do("tap " + open, "wait 0.3");
			Assert.Contains(close, p.Show("Dialogs"));
			p.Do("tap " + close, "tap Settings", "wait 0.3");
		}

		p.Reopen();
		p.Do("tap Settings", "wait 0.3");
		dialog = p.Show("SettingDialog");
		Assert.Contains("BGM sprite=switch_off", dialog);
		Assert.Contains("SE sprite=switch_off", dialog);
		Assert.Contains("BalloonSwitch sprite=switch_off", dialog);
	}

	[Fact]
	public void HowToPagesFromHomeAndFromAStagePausePlay()
	{
		using var p = Play.Home();
		p.Do("tap Settings", "wait 0.3", "tap HowTo", "wait 0.3", "tap HowToMenu/1", "wait 3.5");
		var page = p.Show("HowToDialog");
		Assert.Contains("HowTo1\n    circleSP1 sprite=circleSP1 #FFEB04", page);
		Assert.Contains("リングを\\nつかむと回転できます。", page);
		// HowToNext on the last page returns to the page menu, and HowToClose then leaves no
		// dialog.
		p.Do("tap HowToNext", "wait 0.3");
		Assert.Contains("HowToMenu", p.Show("HowToDialog"));
		p.Do("tap HowToClose");
		Assert.Equal("Dialogs\n", p.Show("Dialogs"));

		// Three HowToNext taps dismiss the pages shown on entering the stage. While the how-to
		// opened from stage settings is up, a drag on piece 0 leaves it at (-2,-4). Once both
		// pages are dismissed, the same drag moves it to (-1,2).
		p.Do("tap Course1", "wait 0.5", "tap Easy1", "wait 2", "tap HowToNext", "tap HowToNext", "tap HowToNext", "wait 3");
		p.Do("tap StageSettings", "wait 0.3", "tap StageHowTo", "wait 0.3", "tap HowToMenu/0", "wait 0.3");
		p.Do("press -2 -4", "move -1 -1", "move -1 2", "release");
		Assert.Contains("0 at (-2,-4)", p.Show("Pieces"));
		p.Do("tap HowToNext", "wait 0.3", "tap HowToNext", "wait 0.3");
		Assert.Equal("Dialogs\n", p.Show("Dialogs"));
		p.Do("press -2 -4", "move -1 -1", "move -1 2", "release");
		Assert.Contains("0 at (-1,2)", p.Show("Pieces"));
	}

	[Fact]
	public void BoxMakeoverAndRockTutorialsRunOnce()
	{
		// A fresh game without Play.Home, so every tutorial but the puzzle one is still due.
		using var p = new Play();
		PlayerPrefs.SetInt("PAZZLE_TUTORIAL", 0);
		p.Reopen();
		p.Do("tap Build", "wait 1", "tap TutoNext", "tap Box", "wait 1", "tap TutoNext", "tap Open1", "wait 2");
		// The tutorial box opens with no coins and gives item_01 here.
		Assert.Contains("OneBox [button off]\n    Item sprite=item_01", p.Show("BoxMenu"));
		p.Do("tap TutoNext", "tap TutoNext", "tap BoxClose", "wait 1", "tap BoxClose", "wait 1");
		Assert.Contains("Coins \"0\"", p.Show("Coins"));
		Assert.Equal(1, Saved("PLAYER_ITEM")[1]);

		p.Do("tap Build", "wait 1", "tap put", "wait 0.5", "tap item0", "tap Squares/0", "tap TutoNext",
			"tap move", "tap Squares/0", "tap Squares/1", "tap TutoNext", "tap copy", "tap item0", "wait 0.5", "tap CopyYes", "tap TutoNext",
			"tap store", "tap Squares/1", "tap TutoNext", "tap finish", "wait 0.5", "tap SaveYes", "wait 0.5");
		// The makeover tutorial's end pays 500 coins and 5 hints (3 to 8). Item 1 ends at 2: one
		// from the box and one from the copy.
		Assert.Contains("TutoEndDialog", p.Show("Dialogs"));
		Assert.Contains("Coins \"500\"", p.Show("Coins"));
		Assert.Contains("HintCount \"8\"", p.Show("HintCount"));
		Assert.Equal(2, Saved("PLAYER_ITEM")[1]);
		// The tutorial rock costs 0 coins, so the 500 stay, and after the wait rock0 is gone.
		p.Do("tap TutoEndOK", "tap Character", "wait 1", "tap rock0", "wait 0.5");
		Assert.Contains("RockCoinText \"0コイン\"", p.Show("RockDialog"));
		p.Do("tap RockCoin", "wait 6");
		Assert.DoesNotContain("rock0", p.Show("Field"));
		Assert.Contains("Coins \"500\"", p.Show("Coins"));

		// After a restart no tutorial covers the screen, and the box label shows the normal
		// 100-coin price.
		p.Reopen();
		Assert.DoesNotContain("RockTuto", p.Show("Field"));
		p.Do("tap Build", "wait 1");
		Assert.Contains("no active object", p.Show("TutoCover"));
		Assert.Contains("put \"おく\" [button]", p.Show("BuildMenu"));
		p.Do("tap finish", "wait 0.3", "tap SaveNo", "wait 0.5", "tap Box", "wait 0.5");
		Assert.Contains("no active object", p.Show("TutoCover"));
		Assert.Contains("BoxLabel \"100コインで\\nボックスを1つオープン\"", p.Show("BoxMenu"));
	}

	[Fact]
	public void SurveysAtOneHundredFiftyAndThreeHundredLeadToReview()
	{
		using var p = Play.Home();
		// back taps a settings button, then goes to Story and back home, where a survey may show.
		// It returns the printed output followed by the open dialogs.
		string back(string set) { return p.Do("tap Settings", "wait 0.3", "tap " + set, "tap SettingClose", "tap Story", "tap StoryBack", "wait 0.3") + p.Show("Dialogs"); }
		Assert.DoesNotContain("Question", back("Set149"));
		// A count of 150 brings the first survey and 300 the second. Either answer leads to the
		// review dialog, and QUESTIONNAIRE ends at 2.
		Assert.Contains("Q150Yes", back("Set150"));
		Assert.Contains("Analytics event: アンケート150 楽しい=1", p.Do("tap Q150Yes", "wait 0.3"));
		Assert.Contains("ReviewYes", p.Show("Dialogs"));
		Assert.Contains("OpenURL: https://example.com/review", p.Do("tap ReviewYes"));
		Assert.Equal("Dialogs\n", p.Show("Dialogs"));

		Assert.DoesNotContain("Question300", back("Set299"));
		p.Do("tap Q150No");
		Assert.Contains("Q300Harder", back("Set300"));
		Assert.Contains("Analytics event: アンケート300 むずかしくして！=1", p.Do("tap Q300Harder", "wait 0.3"));
		Assert.Contains("ReviewNo", p.Show("Dialogs"));
		Assert.Equal(2, PlayerPrefs.GetInt("QUESTIONNAIRE"));
	}

	[Fact]
	public void ResetClearsEverySavedValueAndStartsAgain()
	{
		// Reset wipes the saved values: the game is back at the title with 0 coins, rock1 is
		// whole, there is no item array, and the puzzle tutorial starts on the next tap.
		using var p = Play.Home(("PLAYER_COINS", 1000), ("PLAYER_ITEM", "0,2,1,0,0,0,0,0,0,0,0,0"));
		p.Do("tap rock1", "wait 0.3", "tap RockCoin", "wait 2", "tap Settings", "wait 0.3", "tap Reset", "wait 1");
		Assert.Contains("Title \"タップしてスタート\"", p.Show("Title"));
		Assert.Contains("Coins \"0\"", p.Show("Coins"));
		Assert.Contains("rock1 [button]", p.Show("Field"));
		Assert.False(PlayerPrefs.HasKey("PLAYER_ITEM"));
		Assert.Contains("PazzleTutoStart", p.Do("tap Title", "wait 1"));

		// After a restart the welcome tutorial shows and the hint count is back at 3.
		p.Reopen();
		Assert.Contains("BalloonText \"アリスティアへようこそ！", p.Show("TutoCover"));
		Assert.Contains("HintCount \"3\"", p.Show("HintCount"));
	}

	[Fact]
	public void BannerAndAnalyticsFollowTheScreens()
	{
		// The analytics user id is the device id. The box screen hides the banner, leaving it
		// shows the banner again, and the host prints each screen and event.
		using var q = Play.Home(("PLAYER_COINS", 100));
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, Firebase.Analytics.FirebaseAnalytics.UserId);
		var open = q.Do("tap Box");
		Assert.Contains("Analytics screen: ホーム / ガチャ", open);
		Assert.Contains("Banner: hide", open);
		Assert.Contains("Analytics event: ボックスオープン オープン=1", q.Do("wait 0.5", "tap Open1", "wait 2"));
		Assert.Contains("Banner: show", q.Do("tap BoxClose", "wait 1", "tap BoxClose"));
		var stage = q.Do("tap Course1", "wait 0.5", "tap Easy1", "wait 1");
		Assert.Contains("Analytics screen: ホーム / パズル選択", stage);
		Assert.Contains("Analytics event: パズル ステージスタート=コース1 かんたん 1", stage);
	}
}
