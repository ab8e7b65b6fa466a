// The scene "Game": every object, component and serialized field value that the engine would read from the scene
// file, made by code (art is a blank placeholder: a sprite or clip is just its name). Registered as EngineHost.SceneBuilder.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Kit;

/// <summary>
/// Build is the only public entry. The private builders hand back the objects that later builders
/// wire into, and two static fields carry state from one builder to another. Because of that, the
/// calls in Build must keep their order.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Pieces go on layer 8 and their rings on layer 9. Every mask in this class is written as 1
	/// &lt;&lt; layer, so the piece mask is 256 and the ring mask is 512.
	/// </summary>
	public const int PieceLayer = 8, RingLayer = 9;
	/// <summary>
	/// Courses sizes Pazzle's courseCount, the story rows and the outer loop of RegisterStages.
	/// StagesPerLevel sets the number of buttons on each level page and the inner loop. With three
	/// levels, 5 × 3 × 5 = 75 stage paths are registered.
	/// </summary>
	public const int Courses = 5, StagesPerLevel = 5;

	/// <summary>
	/// The callbacks go straight on to Button. A UILabel is added only when text is not null, and
	/// that label is what Host's show prints. The barricades and RockCoin pass null and get no
	/// label here.
	/// </summary>
	static UIButton Btn(string name, object parent, string text, params EventDelegate.Callback[] on)
	{
		var b = Button(name, parent, on);
		if (text != null) b.gameObject.AddComponent<UILabel>().text = text;
		return b;
	}

	/// <summary>
	/// The name argument is never read. Host installs this method as EngineHost.SceneBuilder and
	/// then loads "Game".
	/// </summary>
	public static void Build(string name)
	{
		// Managers first: every Awake below finds what it reads (AppValue before Pazzle and MakeOver, AppManager
		// before HomeUI and PazzleUI). The menus wake when HomeManager.Awake turns them on.
		var cam = Go("Camera", null, true);
		// Unity's Camera.main returns the first enabled camera tagged MainCamera, so this tag is
		// what makes the camera reachable that way.
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		// With orthographicSize 8 the view is 16 world units tall. That covers both the stage
		// cells at y 2–3 and the piece tray at y -4.
		Add<Camera>(cam, "orthographicSize", 8f);

		var managers = Go("Managers");
		Fill(Add<AppValue>(Go("AppValue", managers)));
		Fill(Add<GameManager>(Go("GameManager", managers)));
		Fill(Add<Sound>(Go("Sound", managers)));
		var ui = Go("UI");
		var loadingCover = Go("LoadingCover", ui, false);
		Label("LoadingText", loadingCover, "Now Loading...");
		Add<Loading>(Go("Loading", managers), "cover", loadingCover);
		Add<Utilities>(Go("Utilities", managers));
		Add<MovieAds>(Go("MovieAds", managers));
		Add<Analytics>(Go("Analytics", managers));
		Fill(Add<BannerManager>(Go("BannerManager", managers)));
		// Play starts with 0 coins and 3 hints. The Coins label at 311 is built showing "0" to
		// match.
		var app = Add<AppManager>(Go("AppManager", managers), "_coin", 0, "_hint", 3);
		// These are the same masks MakeStage gives each PazzleFrame, PazzlePallet and PazzlePiece.
		// All of them therefore look at the layers the pieces and rings are actually put on.
		var pz = Add<Pazzle>(Go("Pazzle", managers), "courseCount", Courses, "cutInTime", 1f,
			"pieceLayerMask", 1 << PieceLayer, "ringLayerMask", 1 << RingLayer);
		var mo = Add<MakeOver>(Go("MakeOver", managers));
		var spr = Go("PazzleSprite", managers);
		spr.tag = "Sprite";
		Fill(Add<PazzleSprite>(spr));
		// HomeManager and Tutorial start as empty objects. BuildHome adds their components, and
		// BuildTutorial later fetches the Tutorial with GetComponent.
		var homeMgr = Go("HomeManager", managers);
		var tutoGo = Go("Tutorial", managers);

		// The title button lives under UI and calls app.OnStart. At 320 the same object is also
		// handed to AppManager as "title".
		var title = Btn("Title", ui, "タップしてスタート", app.OnStart);

		// HUD: coins (HomeUI), hints (PazzleUI), settings, login bonus.
		var hud = Go("HUD", ui);
		var coinFrame = Go("CoinFrame", hud);
		var coinFrameSP = coinFrame.AddComponent<UISprite>();
		coinFrameSP.spriteName = "common_coin_frame";
		var settings = Btn("Settings", hud, "せってい");
		// Login has no label and starts disabled, so Host's show lists it as "[button off]" next
		// to its mark sprite.
		var login = Button("Login", hud, app.LoginBonus);
		login.isEnabled = false;
		var homeUI = Fill(Add<HomeUI>(hud, "coinFrame", coinFrame, "settingBtn", settings, "coinFrameSP", coinFrameSP, "loginBtn", login,
			"loginBtnSPTrans", Sprite("LoginMark", login, "login_mark"), "coinLB", Label("Coins", coinFrame, "0")));
		// AppManager receives the coin frame's transform in addition to the HomeUI that holds the
		// frame itself.
		Set(app, "coinFrame", coinFrame.transform);

		// Drawn in this order: the puzzle UI's cover (NotTap) over home and the menus, Common's dialogs over it.
		var home = BuildHome(ui, homeMgr, homeUI, pz, mo, tutoGo, out var menus);
		// The puzzle UI has to come after Home. Host.Tap compares DrawKey sibling indices, so
		// NotTap only covers home and menu taps if it sorts later. BuildCommon also reads
		// pz.pazzleUI, so this call must come before it.
		var pazzleUI = BuildPazzleUI(ui, pz);
		// Common is created after the puzzle UI, which puts its dialog background later in draw
		// order, over the puzzle UI.
		var common = BuildCommon(ui, app, pz, menus);
		// The settings button gets its click handler only here, because until this line there is
		// no Common to call.
		settings.onClick.Add(new EventDelegate(common.showSettingDialog));
		// BuildTutorial reads stageButtons, which BuildHome sets, and paths under Common/Dialogs,
		// so it has to run after both of them.
		Fill(Set(app, "title", title.gameObject, "tutorial", BuildTutorial(tutoGo, home, menus, pazzleUI)));
		BuildStoryView(ui);
		// Stage prefabs get roots of their own rather than sitting under UI.
		RegisterStages();
	}

	#region Puzzle UI
	static PazzleUI BuildPazzleUI(GameObject ui, Pazzle pz)
	{
		var root = Go("PazzleUI", ui);
		// The hint button starts disabled. Its count label and the "無料" balloon are both its
		// children.
		var hint = Button("Hint", root, pz.OnHint);
		hint.isEnabled = false;
		var hintCount = Label("HintCount", hint, "0");
		var hintBalloon = Label("HintBalloon", hint, "無料", false);

		var stageUI = Go("StageUI", root, false);
		var stageLB = Label("StageName", stageUI);
		var stageBtns = Go("StageBtns", stageUI);
		Btn("Retry", stageBtns, "やりなおし", pz.OnRetry);
		Btn("Back", stageBtns, "もどる", pz.OnBack);
		// This lambda looks up Common.Instance only when the button is tapped. That matters
		// because Common is built after this UI.
		Btn("StageSettings", stageBtns, "せってい", () => Common.Instance.showSettingDialog());

		// The two characters who talk during play.
		var talkGo = Go("Talk", stageUI);
		var talk = talkGo.AddComponent<PazzleTalk>();
		// The local function returns name–value pairs ending in L or R. Each Set call can then
		// fill one side's character, balloon, button and text fields.
		object[] side(string s, float x)
		{
			var chara = Button("Chara" + s, talkGo, talk.stopTalk);
			chara.isEnabled = false;
			// Placing the two characters at x -120 and +120 puts one on each side of the talk
			// root.
			chara.transform.localPosition = new Vector3(x, 0, 0);
			var balloon = Go("TalkBalloon" + s, talkGo);
			// A balloon with zero scale counts as hidden in two ways: Host.Tap refuses taps under
			// it, and Host's show prints it as "(scale 0)" without its text.
			balloon.transform.localScale = Vector3.zero;
			return new object[] { "character" + s, chara.transform, "balloon" + s, balloon.transform, "charaBtn" + s, chara, "text" + s, Label("TalkText" + s, balloon) };
		}
		Set(talk, side("L", -120));
		Set(talk, side("R", 120));

		var cutIn = Label("CutIn", root, "スタート！", false);
		var background = Sprite("ClearBackground", root, "clear_background", false);
		var clearUI = Go("ClearUI", root, false);
		Label("ClearText", clearUI, "ステージクリア！");
		var clearBtns = Go("ClearBtns", clearUI);
		var next = Btn("NextStage", clearBtns, "つぎへ", pz.OnNextStage);
		var back = Btn("ClearBack", clearBtns, "もどる", pz.OnBack);
		var courseClear = Go("CourseClear", root, false);
		Label("CourseClearText", courseClear, "コースクリア！");
		var clearCoin = Go("ClearCoin", root, false);
		var clearCoinLB = Label("ClearCoinLB", clearCoin);
		var clearParticle = Go("ClearParticle", root, false);
		clearParticle.AddComponent<ParticleSystem>();
		var bonus = BuildBonus(root);
		// Host.Tap reads this object as Pazzle's notTap cover. Since it is the last child of the
		// root, it sorts after everything else in the puzzle UI and after Home.
		var notTap = Go("NotTap", root, false);

		var pazzleUI = Add<PazzleUI>(root, "stageUI", stageUI, "bonusUI", bonus, "courseClearUI", courseClear, "clearUI", clearUI,
			"background", background, "stageBtns", stageBtns, "clearCoin", clearCoin, "clearBtns", clearBtns, "notTap", notTap,
			"hintBtn", hint, "hintCountLB", hintCount, "clearCoinLB", clearCoinLB, "stageLB", stageLB, "nextBtn", next,
			"hintBalloon", hintBalloon, "backBtn", back, "clearParticle", clearParticle);
		// Pazzle keeps the PazzleUI. BuildCommon later searches under it for "Bonus", so the names
		// here and in BuildBonus must stay as they are.
		Set(pz, "pazzleUI", pazzleUI, "pazzleTalk", talk, "cutIn", cutIn);
		return pazzleUI;
	}

	// The clear bonus: five boxes "0".."4" with their coins.
	static GameObject BuildBonus(GameObject root)
	{
		var go = Go("Bonus", root, false);
		var bonus = go.AddComponent<BonusUI>();
		var start = Btn("BonusStart", go, "スタート", bonus.startBonus);
		start.isEnabled = false;
		var positions = new List<object>();
		var labels = new List<object>();
		var boxes = new List<object>();
		var tops = new List<object>();
		var flashs = new List<object>();
		// The five offsets (i - 2) * 200 work out to -400, -200, 0, 200 and 400, centred on zero.
		for (int i = 0; i < 5; i++)
		{
			var pos = Go("Pos" + i, go, true, (i - 2) * 200, 0);
			positions.Add(pos);
			labels.Add(Label("Coin" + i, pos));
			// Each box button is named with its digit, so Host addresses it as "Bonus/0" through
			// "Bonus/4".
			var box = Button(i.ToString(), go, bonus.OpenBox);
			// Each box copies the local position of its Pos object so it sits on top of that
			// slot's coin label.
			box.transform.localPosition = pos.transform.localPosition;
			boxes.Add(box);
			tops.Add(Sprite("Top" + i, box, "gacha_box_close"));
			flashs.Add(Go("Flash" + i, box));
		}
		// coins, tempCoins, boxTops, positions, flashs, boxBtns and coinLBs all hold five entries
		// each. They are paired up by index with box i.
		Set(bonus, "disabledColor", new Color(0.5f, 0.5f, 0.5f, 1), "background", Sprite("BonusBack", go, "bonus_background"),
			"boxTops", tops, "positions", positions, "flashs", flashs, "center", Go("BonusCenter", go, true, 0, -300),
			"tap", Label("TapHint", go, "ボックスをえらんでね"), "cutIn", Sprite("BonusCutIn", go, "bonus_cutin"), "startBtn", start,
			"coins", new[] { 10, 20, 50, 100, 250 }, "tempCoins", new int[5], "boxBtns", boxes, "coinLBs", labels);
		Fill(bonus);
		return go;
	}
	#endregion

	#region Home
	static GameObject BuildHome(GameObject ui, GameObject homeMgrGo, HomeUI homeUI, Pazzle pz, MakeOver mo, GameObject tutoGo, out GameObject[] menus)
	{
		var hm = homeMgrGo.AddComponent<HomeManager>();
		var home = Go("Home", ui);
		var menuBtns = Go("MenuBtns", home);
		var buildBtn = Btn("Build", menuBtns, "ハコニワ", hm.OnBuild);
		var challengeBtn = Btn("Challenge", menuBtns, "チャレンジ", hm.OnChallenge);
		Btn("Story", menuBtns, "ストーリー", hm.OnStory);
		Btn("Shop", menuBtns, "ショップ", hm.OnShop);
		var boxBtn = Btn("Box", menuBtns, "ボックス", hm.OnBoxOpen);

		// The field: fields "0".."3" 654 apart; "1".. sit under "0" until their barricade is removed.
		var fieldGo = Go("Field", home);
		// This scroll view is the target of Host's "drag Field DX" command.
		var view = fieldGo.AddComponent<UIScrollView>();
		// The panel shows one field at a time.
		fieldGo.AddComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 654, Screen.height);
		var center = fieldGo.AddComponent<UICenterOnChild>();
		var fields = new GameObject[4];
		fields[0] = Go("0", fieldGo);
		// Fields "1" to "3" are children of "0" at 654, 1308 and 1962. Moving "0" therefore moves
		// all four together.
		for (int i = 1; i < fields.Length; i++) fields[i] = Go(i.ToString(), fields[0], true, 654 * i, 0);
		center.centeredObject = fields[0];

		var courses = new List<UIButton>();
		var balloons = new List<UIButton>();
		// c / 2 places two courses on each field: courses 1–2 on field 0, 3–4 on field 1 and 5–6
		// on field 2. Field 3 gets no course. Only Course6 has rockFlag set.
		for (int c = 0; c < 6; c++)
		{
			var btn = Btn("Course" + (c + 1), fields[c / 2], "コース " + (c + 1));
			var sc = Add<SelectCourseButton>(btn, "courseID", c, "rockFlag", c == 5);
			btn.onClick.Add(new EventDelegate(sc.OnPush));
			courses.Add(btn);
			// Only the first five courses get a how-to balloon. The balloons are named "0" to "4".
			if (c < 5)
			{
				// The balloon over a course opens its how-to page; its name is the page number.
				var b = Button(c.ToString(), btn, () => Common.Instance.showHowToDialog(), () => howToDialog.HomeSelectShow());
				b.gameObject.AddComponent<UISprite>().spriteName = "balloon_howto";
				balloons.Add(b);
			}
		}

		var barricades = new List<Barricade>();
		for (int i = 0; i < 3; i++)
		{
			// The barricades take null text and so have no label. They sit at local x 327, half of
			// 654, on fields 0 to 2. Only the third one has rockFlag set.
			var b = Btn("Barricade" + (i + 1), fields[i], null);
			var bar = Add<Barricade>(b, "btn", b, "rockFlag", i == 2);
			b.onClick.Add(new EventDelegate(bar.OnSelect));
			b.transform.localPosition = new Vector3(327, 0, 0);
			barricades.Add(bar);
		}

		// Heart is built inactive. Its own object is handed to HomeManager twice, as both
		// "heartBtn" and "heart".
		var heartBtn = Button("Heart", fields[0]);
		heartBtn.gameObject.SetActive(false);
		var heart = Fill(heartBtn.gameObject.AddComponent<Heart>());
		heartBtn.onClick.Add(new EventDelegate(heart.GetHeart));

		// Garden squares (MakeOver) with the items standing on them, and the rocks.
		var squares = Go("Squares", fields[0]);
		var garden = Go("Garden", fields[0]);
		var squareBtns = new List<UIButton>();
		var squareItems = new List<UISprite>();
		// There are six squares named "0" to "5". Each is paired by index with an SqItem sprite
		// under Garden. BuildTutorial reaches squares 0 and 1 by path.
		for (int i = 0; i < 6; i++)
		{
			var sq = Off(Button(i.ToString(), squares, mo.OnSquare));
			sq.normalSprite = "makeover_frame";
			squareBtns.Add(sq);
			squareItems.Add(Sprite("SqItem" + i, garden, "none", false));
		}
		var rockTuto = Go("RockTuto", fields[0], false);
		var character = Button("Character", rockTuto);
		var charaBalloon = Go("CharaBalloon", character, false);
		// rock0 belongs to the rock tutorial, rock1 sits on field 0 and rock2 on field 1. bigRocks
		// is matched to them by index, so only rock2 is marked big.
		var rocks = new[] { Button("rock0", rockTuto, mo.OnRock), Button("rock1", fields[0], mo.OnRock), Button("rock2", fields[1], mo.OnRock) };
		var rockBreak = Go("RockBreak", home, false);
		var rock = Fill(rockBreak.AddComponent<Rock>());
		var events = rockBreak.AddComponent<AnimationEvents>();
		// These three events name their handlers as strings. Renaming the handler methods will not
		// produce a compile error here.
		events.Add(0.2f, "OnStarEmit");
		events.Add(0.5f, "OnRockEmit");
		events.Add(1f, "OnEndRockBreak");

		// The menus, in HomeMenu order.
		menus = new GameObject[7];
		menus[0] = Go("HomeTop", ui);
		menus[1] = BuildMakeOverMenu(ui, mo, hm);
		menus[2] = BuildQuestMenu(ui, hm, challengeBtn);
		menus[3] = BuildStoryMenu(ui, hm);
		menus[4] = BuildStageSelect(ui, pz, hm, out var stageBtns);
		menus[5] = Go("ShopMenu", ui, false);
		Label("ShopText", menus[5], "ショップ");
		Btn("ShopBack", menus[5], "もどる", hm.OnBackHome);
		menus[6] = BuildBoxMenu(ui);

		Set(mo, "squareBtns", squareBtns, "squareItemSPs", squareItems, "rockBtns", rocks, "bigRocks", new[] { false, false, true }, "rock", rock);
		// The barricade list is handed over under two field names. stopBarricadeNum is 2.
		Set(hm, "homeObjs", home, "homeUI", homeUI, "menuBtnsTrans", menuBtns.transform, "menuObjs", menus, "courceBtns", courses,
			"courceHowtoBtns", balloons, "barricadeBtns", barricades, "barricades", barricades, "stopBarricadeNum", 2, "fieldView", view,
			"center", center, "makeOverBtn", buildBtn, "boxOpenBtn", boxBtn, "heartBtn", heartBtn, "heart", heartBtn.gameObject);

		// The tutorial's rock-tutorial character lives on the field.
		var tuto = tutoGo.AddComponent<Tutorial>();
		character.onClick.Add(new EventDelegate(tuto.RockTutoStart));
		Set(tuto, "character", character.transform, "characterBtn", character, "characterLB", Label("CharaText", charaBalloon),
			"rockObj", rockTuto, "emotion", Go("Emotion", character), "balloon", charaBalloon);
		// Copied into the static field so that BuildTutorial can look up "Easy1".
		stageButtons = stageBtns;
		return home;
	}

	// Set while building: the how-to dialog (the course balloons open its pages) and the stage buttons by name.
	static HowToDialog howToDialog;
	static Dictionary<string, GameObject> stageButtons;

	/// <summary>
	/// BuildTutorial finds "put", "move", "copy", "store", "finish" and "ItemList/ItemGrid/item0"
	/// by path under this menu. Renaming any of them leaves a null in the tutorial's steps.
	/// </summary>
	static GameObject BuildMakeOverMenu(GameObject ui, MakeOver mo, HomeManager hm)
	{
		var menu = Go("BuildMenu", ui, false);
		Btn("put", menu, "おく", mo.OnPut);
		Btn("move", menu, "いどう", mo.OnMove);
		Btn("copy", menu, "ふやす", mo.OnCopy);
		Btn("store", menu, "しまう", mo.OnStore);
		Btn("storeAll", menu, "全てしまう", mo.OnStoreAll);
		Btn("finish", menu, "完了", mo.OnFinish);
		var list = Go("ItemList", menu, false);
		var grid = Go("ItemGrid", list).AddComponent<UIGrid>();
		var btns = new List<UIButton>();
		var sps = new List<UISprite>();
		var lbs = new List<UILabel>();
		// The item list has eleven slots. The button, icon and count lists line up by index.
		for (int i = 0; i < 11; i++)
		{
			var b = Button("item" + i, grid, mo.OnItem);
			btns.Add(b);
			sps.Add(Sprite("icon" + i, b, "none"));
			lbs.Add(Label("count" + i, b));
		}
		Btn("ListClose", list, "とじる", mo.OnClose);
		Set(mo, "itemList", list, "grid", grid, "itemBtns", btns, "itemSPs", sps, "itemLBs", lbs);
		return menu;
	}

	static GameObject BuildQuestMenu(GameObject ui, HomeManager hm, UIButton challengeBtn)
	{
		var menu = Go("ChallengeMenu", ui, false);
		var quest = menu.AddComponent<Quest>();
		var grid = Go("QuestGrid", menu).AddComponent<UIGrid>();
		grid.arrangement = UIGrid.Arrangement.Vertical;
		Btn("ChallengeBack", menu, "もどる", hm.OnBackHome);

		// One row a quest: a prefab cloned by Quest; its get button reaches its own row.
		var row = Go("QuestRow");
		// UIButton.current is the button being clicked. Walking up from it to QuestRewardList lets
		// each cloned row's Get button confirm only its own row, with no wiring per row.
		var get = Btn("Get", row, "ゲット", () => UIButton.current.GetComponentInParent<QuestRewardList>().confirmQuest());
		Add<QuestRewardList>(row, "acquire", Label("Acquired", row, "ゲット済み", false), "clear", Label("Cleared", row, "クリア！", false),
			"questNameLB", Label("Name", row), "rewardNum", Label("Reward", row), "progressLB", Label("Progress", row),
			"itemSP", Sprite("Icon", row), "itemFrame", Sprite("IconFrame", row, "item_frame"), "progressBar", Sprite("Bar", row, "progress_bar"),
			"getBtn", get);
		EngineHost.MakePrefab(row);

		// q is read as triples of count, item type and item count. The PAZZLE line has 12 numbers,
		// which gives 4 QuestData. Any leftover one or two numbers are dropped by the integer
		// division.
		QuestDatas line(QuestType t, string name, params int[] q)
		{
			var d = new QuestDatas { questType = t, questName = name, questArray = new QuestData[q.Length / 3] };
			for (int i = 0; i < q.Length / 3; i++) d.questArray[i] = new QuestData { count = q[i * 3], itemType = q[i * 3 + 1], itemCount = q[i * 3 + 2] };
			return d;
		}
		var datas = new[] {
			line(QuestType.PAZZLE, "パズルを{0}回クリアしよう", 1, 0, 100, 5, 1, 1, 10, 0, 300, 30, 1, 3),
			line(QuestType.BOX, "ボックスを{0}回オープンしよう", 1, 0, 100, 5, 1, 1, 10, 0, 300),
			line(QuestType.MOVIE, "動画を{0}回見よう", 1, 1, 1, 3, 0, 200),
			line(QuestType.HINT, "ヒントを{0}回使おう", 1, 0, 50, 5, 1, 2),
			line(QuestType.SHARE, "{0}回シェアしよう", 1, 1, 1),
			line(QuestType.ITEM, "アイテムを{0}種類あつめよう", 1, 0, 100, 5, 1, 2, 11, 0, 1000),
			line(QuestType.COIN, "コインを{0}枚ゲットしよう", 1000, 1, 1, 5000, 0, 500),
		};
		var badge = Sprite("Badge", challengeBtn, "badge", false);
		// nowProgress and questList are both sized from datas, giving seven slots each, one per
		// quest line.
		Set(quest, "nowProgress", new int[datas.Length], "grid", grid, "questDatas", datas, "questList", new QuestRewardList[datas.Length],
			"questPrefab", row, "homeBadge", badge);
		return menu;
	}

	static GameObject BuildStoryMenu(GameObject ui, HomeManager hm)
	{
		var menu = Go("StoryMenu", ui, false);
		var story = menu.AddComponent<Story>();
		UIButton watch(GameObject row, PazzleStoryList p, ItemStoryList it)
		{
			// Two method groups have no common type in a conditional expression, so the first one
			// is cast to EventDelegate.Callback.
			var w = Btn("Watch", row, "見る", p != null ? (EventDelegate.Callback)p.confirmStory : it.confirmStory);
			w.isEnabled = false;
			w.normalSprite = "common_button_off";
			return w;
		}
		var rows = new List<PazzleStoryList>();
		// There are five course story rows. Row i uses the same number as both its storyQuestID
		// and its courseID, and each has max 3.
		for (int i = 0; i < Courses; i++)
		{
			var row = Go("CourseStory" + (i + 1), menu);
			var p = row.AddComponent<PazzleStoryList>();
			Set(p, "storyQuestID", i, "courseID", i, "max", 3, "progressSP", Sprite("Bar", row, "progress_bar"),
				"courseSP", Sprite("Course", row, "story_course" + (i + 1)), "progressLB", Label("Progress", row),
				"titleLB", Label("Title", row, "コース" + (i + 1) + "のストーリー"), "numLB", Label("Num", row, (i + 1).ToString()),
				"watchBtn", watch(row, p, null), "label", Label("Open", row, "よめるよ！", false), "newMark", Sprite("New", row, "new", false));
			rows.Add(p);
		}
		var items = new List<ItemStoryList>();
		// ids and counts are paired by row. Row 2 asks for one each of items 2 and 3, and row 3
		// asks for three of item 1.
		int[][] ids = { new[] { 1 }, new[] { 2, 3 }, new[] { 1 } };
		int[][] counts = { new[] { 1 }, new[] { 1, 1 }, new[] { 3 } };
		for (int i = 0; i < ids.Length; i++)
		{
			var row = Go("ItemStory" + (i + 1), menu);
			var it = row.AddComponent<ItemStoryList>();
			var grid = Go("Items", row).AddComponent<UIGrid>();
			var checks = new List<object>();
			var sps = new List<object>();
			var nums = new List<object>();
			// Every row gets two slots, but a check is added only for slots that have an id. That
			// gives rows 1 and 3 one check each and row 2 two.
			for (int k = 0; k < 2; k++)
			{
				var slot = Sprite("Item" + k, grid, "none");
				sps.Add(slot);
				nums.Add(Label("Count" + k, slot));
				if (k < ids[i].Length) checks.Add(Sprite("Check" + k, slot, "check", false));
			}
			Set(it, "storyQuestID", i, "grid", grid, "numLB", Label("Num", row, (i + 1).ToString()), "itemIDs", ids[i], "itemCounts", counts[i],
				"checks", checks, "itemSPs", sps, "numLBs", nums, "watchBtn", watch(row, null, it),
				"label", Label("Open", row, "よめるよ！", false), "newMark", Sprite("New", row, "new", false));
			items.Add(it);
		}
		Set(story, "pazzleStoryLists", rows, "itemStoryLists", items);
		Btn("StoryBack", menu, "もどる", hm.OnBackHome);
		return menu;
	}

	// The stage select: level pages "0","1","2" with stage buttons Easy1.., Normal1.., Hard1.. and a lock over each level.
	static GameObject BuildStageSelect(GameObject ui, Pazzle pz, HomeManager hm, out Dictionary<string, GameObject> stageBtns)
	{
		var menu = Go("StageSelect", ui, false);
		var stage = menu.AddComponent<Stage>();
		var levels = Go("Levels", menu);
		var scroll = levels.AddComponent<UIScrollView>();
		// The panel shows one level page at a time.
		var panel = levels.AddComponent<UIPanel>();
		// Pages are 700 apart (0, 700, 1400), and the clip region is 700 wide, so each page fills
		// the view on its own.
		panel.baseClipRegion = new Vector4(0, 0, 700, Screen.height);
		var center = levels.AddComponent<UICenterOnChild>();
		string[] names = { "Easy", "Normal", "Hard" };
		var lvs = new List<object>();
		var locks = new List<object>();
		var counts = new List<object>();
		var btns = new List<StageButton>[3];
		stageBtns = new Dictionary<string, GameObject>();
		for (int lv = 0; lv < 3; lv++)
		{
			var page = Go(lv.ToString(), levels, true, 700 * lv, 0);
			lvs.Add(page);
			Label("Level" + lv, page, new[] { "かんたん", "ふつう", "むずかしい" }[lv]);
			counts.Add(Label("Count" + lv, page));
			btns[lv] = new List<StageButton>();
			for (int n = 0; n < StagesPerLevel; n++)
			{
				// The buttons are named Easy1 to Hard5. Those names are also the keys in
				// stageBtns, and the level and index pairs make every name unique.
				var b = Button(names[lv] + (n + 1), page);
				var sb = Add<StageButton>(b, "level", lv, "stageNum", n, "btn", b, "clearSP", Sprite("Cleared", b, "course_clear", false),
					"numLB", Label("Num", b, (n + 1).ToString()));
				b.onClick.Add(new EventDelegate(sb.OnPush));
				btns[lv].Add(sb);
				stageBtns[b.name] = b.gameObject;
			}
			var lk = Btn("Lock" + lv, page, "カギ", pz.OnAnLockLv);
			lk.gameObject.AddComponent<UISprite>().spriteName = "lock_" + names[lv].ToLower();
			// Only the Easy page starts without its lock showing. Normal and Hard each have a lock
			// button over them that calls pz.OnAnLockLv.
			lk.gameObject.SetActive(lv > 0);
			locks.Add(lk);
		}
		Set(stage, "stageLB", Label("CourseName", menu), "levelLB", Label("LevelName", menu), "clearLB", Label("ClearCount", menu),
			"lvClearCountLB", counts, "prevBtn", Btn("PrevLv", menu, "まえ", stage.OnPrevLv), "nextBtn", Btn("NextLv", menu, "つぎ", stage.OnNextLv),
			"lvs", lvs, "locks", locks, "lockObj", Go("LockObj", menu, false), "easy", btns[0], "normal", btns[1], "hard", btns[2],
			"center", center, "scroll", scroll, "panel", panel);
		Btn("StageBack", menu, "もどる", hm.OnBackHome);
		Set(pz, "stageSelect", stage);
		return menu;
	}

	static GameObject BuildBoxMenu(GameObject ui)
	{
		var menu = Go("BoxMenu", ui, false);
		var box = menu.AddComponent<Box>();
		BoxBtn boxButton(string name, object parent, int num)
		{
			var b = Button(name, parent);
			var item = Sprite("Item", b, "none", false);
			var mark = Go("New", b, false);
			// OneBox has boxNum 0 and the ten-box set uses 1 to 10, so each BoxBtn in this menu
			// gets a different number.
			return Add<BoxBtn>(b, "boxNum", num, "boxBtn", b, "itemSp", item, "newMark", mark, "newMarkSp", Sprite("NewSp", mark, "new").transform);
		}
		var one = boxButton("OneBox", menu, 0);
		var box10 = Go("Box10", menu, false);
		var ten = new List<BoxBtn>();
		for (int i = 0; i < 10; i++) ten.Add(boxButton("Box" + i, box10, i + 1));
		var open1 = Btn("Open1", menu, "1回オープン", box.OnSelect1Box);
		open1.transform.localPosition = new Vector3(-150, 0, 0);
		// Common does not exist yet when this is built, so the lambda looks it up only when
		// tapped.
		var open10 = Btn("Open10", menu, "10回オープン", () => Common.Instance.showConfirmBoxOpenDialog());
		Set(box, "boxBtn", one, "select01BtnObj", open1, "select10BtnObj", open10, "select01", open1, "select10", open10,
			"closeBtn", Btn("BoxClose", menu, "とじる", box.OnClose), "label", Label("BoxLabel", menu), "box10", box10,
			"boxBtns", ten, "curtain", Sprite("Curtain", menu, "box_curtain").transform);
		return menu;
	}
	#endregion

	#region Dialogs
	static Common BuildCommon(GameObject ui, AppManager app, Pazzle pz, GameObject[] menus)
	{
		var go = Go("Common", ui);
		var common = go.AddComponent<Common>();
		var background = Sprite("DialogBackground", go, "dialog_background", false);
		var frame = Sprite("DialogFrame", go, "dialog_frame", false);
		var dc = Go("Dialogs", go);
		Set(common, "dContents", dc.transform, "dFrame", frame, "background", background.gameObject);
		// Children in the order of Common.Contents.
		GameObject D(string name, string text = null)
		{
			var d = Go(name, dc, false);
			if (text != null) Label(name + "Text", d, text);
			return d;
		}
		// hide is stored once and reused by the many buttons that only close the current dialog,
		// or close it and then also call a second handler.
		EventDelegate.Callback hide = common.hide;
		// "None" fills the first slot and has no text or buttons.
		D("None");

		var copy = D("CopyDialog").AddComponent<CopyDialog>();
		Set(copy, "itemSP", Sprite("CopyItem", copy, "none"), "yesBtn", Btn("CopyYes", copy, "YES", copy.copy), "valueLB", Label("CopyText", copy));
		Btn("CopyNo", copy, "NO", copy.hide);

		var save = D("SaveDialog", "庭をセーブしますか？").AddComponent<BuildSaveDialog>();
		Btn("SaveYes", save, "YES", save.save);
		Btn("SaveNo", save, "NO", save.hide);

		var rockD = D("RockDialog", "岩をこわしますか？").AddComponent<RemoveRockDialog>();
		var coinBtn = Btn("RockCoin", rockD, null, rockD.coin);
		Set(rockD, "coinBtn", coinBtn, "movieBtn", Btn("RockMovie", rockD, "動画を見てこわす", rockD.movie), "coinBtnLB", Label("RockCoinText", coinBtn));
		Btn("RockClose", rockD, "とじる", rockD.hide);

		var setting = D("SettingDialog").AddComponent<SettingDialog>();
		var homeSetting = Go("HomeSetting", setting);
		Btn("Twitter", homeSetting, "Twitter", common.showTwitterDialog);
		Btn("Credit", homeSetting, "クレジット", common.showCreditDialog);
		Btn("Term1", homeSetting, "利用規約", common.showTerm1);
		Btn("Term2", homeSetting, "プライバシーポリシー", common.showTerm2);
		Btn("Bug", homeSetting, "不具合報告", common.showBugReportDialog);
		Btn("HowTo", homeSetting, "あそびかた", common.showHowToDialog);
		// The survey thresholds and the reset, as AppManager offers them for checking.
		var debug = Go("Debug", homeSetting);
		Btn("Set149", debug, "クリア数 149", app.set149);
		Btn("Set150", debug, "クリア数 150", app.set150);
		Btn("Set299", debug, "クリア数 299", app.set299);
		Btn("Set300", debug, "クリア数 300", app.set300);
		Btn("Reset", debug, "リセット", app.Reset);
		var pazzleSetting = Go("StageSetting", setting, false);
		Btn("StageHowTo", pazzleSetting, "あそびかた", common.showHowToDialog);
		UISprite sw(string name, EventDelegate.Callback cb)
		{
			var b = Button(name, setting, cb);
			var s = b.gameObject.AddComponent<UISprite>();
			s.spriteName = "switch_on";
			return s;
		}
		Set(setting, "bgmSP", sw("BGM", setting.switchBgm), "seSP", sw("SE", setting.switchSe), "BalloonSP", sw("BalloonSwitch", setting.switchBalloon),
			"homeSetting", homeSetting, "pazzleSetting", pazzleSetting, "version", Label("Version", setting), "screenSize", Label("ScreenSize", setting));
		Btn("SettingClose", setting, "とじる", setting.OnClose);

		var twitter = D("TwitterDialog", "Twitterをひらきますか？").AddComponent<TwitterDialog>();
		Btn("TwitterYes", twitter, "YES", twitter.OnYes);
		Btn("TwitterNo", twitter, "NO", twitter.OnNo);

		var loginD = D("LoginDialog", "ログインボーナス").AddComponent<LoginBonusDialog>();
		var stamps = new List<object>();
		for (int i = 0; i < 7; i++) stamps.Add(Sprite("Stamp" + i, loginD, "login_stamp"));
		Set(loginD, "gets", stamps, "closeBtn", Btn("LoginClose", loginD, "とじる", loginD.Hide));

		// This relies on BuildBoxMenu being stored at menus[6].
		var box = menus[6].GetComponent<Box>();
		var boxOpen = D("BoxOpenDialog", "10回オープンしますか？");
		Btn("BoxOpenYes", boxOpen, "YES", hide, box.OnSelect10Box);
		Btn("BoxOpenNo", boxOpen, "NO", hide);

		var questD = D("QuestDialog").AddComponent<QuestDialog>();
		Set(questD, "questTxt", Label("QuestText", questD));
		Btn("QuestClose", questD, "OK", questD.OnClose);

		// Transform.Find returns null when "Bonus" is missing, so renaming it in BuildBonus makes
		// this line throw NullReferenceException.
		var bonus = pz.pazzleUI.transform.Find("Bonus").GetComponent<BonusUI>();
		var retry = D("BonusRetryDialog", "動画を見てもう1回えらびますか？");
		Btn("RetryYes", retry, "YES", hide, bonus.RetryOpenBox);
		Btn("RetryNo", retry, "NO", hide, bonus.BonusCancel);
		var dbl = D("BonusDoubleDialog", "動画を見てコイン2倍にしますか？");
		Btn("DoubleYes", dbl, "YES", hide, bonus.DoubleUP);
		Btn("DoubleNo", dbl, "NO", hide, bonus.BonusEnd);

		var howTo = D("HowToDialog").AddComponent<HowToDialog>();
		BuildHowTo(howTo);
		// From here on, the course balloons' lambdas find the dialog.
		howToDialog = howTo;

		Btn("TutoEndOK", D("TutoEndDialog", "チュートリアル完了！\nヒント5こと500コインをプレゼント！"), "OK", hide);
		Btn("HintOK", D("HintDialog", "ヒントがありません"), "OK", hide);
		Btn("CreditClose", D("CreditDialog", "クレジット"), "とじる", hide);
		var bug = D("BugDialog", "不具合を報告しますか？");
		Btn("BugYes", bug, "YES", common.showConfirmMailDialog);
		Btn("BugNo", bug, "NO", hide);
		Btn("MailOK", D("MailDialog", "メールアプリをひらきます"), "OK", hide);
		Btn("Term1Close", D("Term1Dialog", "利用規約"), "とじる", hide);
		Btn("Term2Close", D("Term2Dialog", "プライバシーポリシー"), "とじる", hide);

		var anLock = D("AnLockLvDialog").AddComponent<AnLockLv>();
		Set(anLock, "sp", Sprite("AnLockSprite", anLock, "dialog_nomal_open"), "lb", Label("AnLockText", anLock), "yes", Btn("AnLockYes", anLock, "YES", anLock.OnYes));
		Btn("AnLockNo", anLock, "NO", anLock.OnNo);

		var barricade = D("BarricadeDialog", "コインを使ってバリケードをこわしますか？").AddComponent<BarricadeDialog>();
		Set(barricade, "yesBtn", Btn("BarricadeYes", barricade, "YES", barricade.OnYes));
		Btn("BarricadeNo", barricade, "NO", barricade.OnNo);

		var link = D("LinkDialog", "このアプリを見てみる？").AddComponent<LinkDialog>();
		Set(link, "appSP", Sprite("LinkApp", link, "dialog_seecapp0"));
		Btn("LinkYes", link, "YES", link.OnYes);
		Btn("LinkNo", link, "NO", link.OnNo);

		Btn("NetworkErrorOK", D("NetworkErrorDialog", "通信エラー"), "OK", hide);
		Btn("ComingSoonOK", D("ComingSoonDialog", "Coming soon"), "OK", hide);
		var prev = D("PrevMovieDialog").AddComponent<PrevMovieDialog>();
		Set(prev, "titleLB", Label("PrevMovieText", prev, "動画"));
		Btn("PrevMovieClose", prev, "とじる", hide);
		var nextD = D("NextMovieDialog").AddComponent<NextMovieDialog>();
		Set(nextD, "titleLB", Label("NextMovieText", nextD, "つぎのステージへ"));
		Btn("NextMovieOK", nextD, "OK", nextD.Hide);

		var q150 = D("Question150Dialog", "アリスティアは楽しいですか？").AddComponent<Questionnaire150>();
		Btn("Q150Yes", q150, "楽しい", q150.OnYes);
		Btn("Q150No", q150, "楽しくない", q150.OnNo);
		var q300 = D("Question300Dialog", "むずかしさはどうですか？").AddComponent<Questionnaire300>();
		Btn("Q300Same", q300, "同じくらい", q300.OnSelect1);
		Btn("Q300Harder", q300, "むずかしくして！", q300.OnSelect2);
		Btn("Q300Hardest", q300, "ゲキムズにして！", q300.OnSelect3);
		var review = D("ReviewDialog", "レビューを書いてくれますか？").AddComponent<ReviewDialog>();
		Btn("ReviewYes", review, "YES", review.OnYes);
		Btn("ReviewNo", review, "NO", review.OnNo);
		return common;
	}

	// The how-to dialog: a page menu ("0".."7") and the pages HowTo0..HowTo7, each page with its animated parts.
	static void BuildHowTo(HowToDialog howTo)
	{
		var menu = Go("HowToMenu", howTo);
		// The page menu has eight buttons named "0" to "7", with labels reading ページ1 to ページ8.
		for (int i = 0; i < 8; i++) Button(i.ToString(), menu, howTo.SelectShow).gameObject.AddComponent<UILabel>().text = "ページ" + (i + 1);
		var pages = new GameObject[8];
		for (int i = 0; i < 8; i++) pages[i] = Go("HowTo" + i, howTo, false);
		// For Transform the helper creates plain objects and returns their transforms. For any
		// other component it adds T. The cast goes through object because T cannot be converted to
		// Transform directly.
		T[] parts<T>(GameObject page, string prefix, int n) where T : Component
		{
			var a = new T[n];
			for (int i = 0; i < n; i++) a[i] = typeof(T) == typeof(Transform) ? (T)(object)Go(prefix + i, page).transform : Go(prefix + i, page).AddComponent<T>();
			return a;
		}
		Fill(Add<HowTo0>(pages[0], "HowtoTrans0", parts<Transform>(pages[0], "Piece", 3), "HowtoPointTrans0", parts<Transform>(pages[0], "Point", 2)));
		Fill(pages[1].AddComponent<HowTo1>());
		Fill(Add<HowTo2>(pages[2], "HowtoPointTrans2", parts<Transform>(pages[2], "Point", 5)));
		Fill(Add<HowTo3>(pages[3], "HowtoPointTrans3", parts<Transform>(pages[3], "Point", 5)));
		Fill(Add<HowTo4>(pages[4], "HowToTrans4", parts<Transform>(pages[4], "Piece", 6), "Pallets", parts<Transform>(pages[4], "Pallet", 3),
			"star", parts<Transform>(pages[4], "Star", 3)));
		Fill(Add<HowTo5>(pages[5], "hints", parts<Transform>(pages[5], "Hint", 4)));
		Fill(Add<HowTo6>(pages[6], "piece", parts<Transform>(pages[6], "Piece", 3)));
		Fill(pages[7].AddComponent<HowTo7>());
		// Course 1 shows pages 0, 6 and 5, and courses 2 to 5 show one page each. courseHowTo is
		// left empty.
		Set(howTo, "objs", pages, "lb", Label("HowToText", howTo), "menu", menu, "bottom", Go("HowToBottom", howTo),
			"nextBtn", Btn("HowToNext", howTo, "つぎへ", howTo.Next), "closeBtn", Btn("HowToClose", howTo, "とじる", howTo.Hide),
			"course1HowTo", new[] { 0, 6, 5 }, "course2HowTo", new[] { 1 }, "course3HowTo", new[] { 2 }, "course4HowTo", new[] { 3 },
			"course5HowTo", new[] { 4 }, "courseHowTo", new int[0]);
	}
	#endregion

	#region Tutorial and story
	static Tutorial BuildTutorial(GameObject tutoGo, GameObject home, GameObject[] menus, PazzleUI pazzleUI)
	{
		var tuto = tutoGo.GetComponent<Tutorial>();
		// The tutorial cover is a child of UI and is created after Common, so it sorts after the
		// dialogs.
		var cover = Go("TutoCover", Kit.T(home).parent, false);
		var finger = Go("Finger", cover);
		finger.transform.localScale = Vector3.zero;
		var flip = Sprite("FingerFlip", finger, "finger");
		var balloon = Go("Balloon", cover);
		balloon.transform.localScale = Vector3.zero;
		var next = Off(Btn("TutoNext", cover, "つぎへ", tuto.OnNext));
		// These paths must match the names made in BuildHome and BuildBoxMenu. Find returns null
		// on a mismatch, and that null can't be told apart from the deliberate nulls in the step
		// arrays.
		Transform sq(int i) { return Kit.T(home).Find("Field/0/Squares/" + i); }
		Transform inMenu(int m, string path) { return menus[m].transform.Find(path); }
		var dialogs = Kit.T(home).parent.Find("Common/Dialogs");
		Set(tuto, "Finger", finger.transform, "FingerFlip", flip.transform, "Balloon", balloon.transform,
			"BalloonLB", Label("BalloonText", balloon), "common", cover, "nextBtn", next.gameObject, "tapButtonName", "",
			"pazzleTutoBtns", new[] { Kit.T(home).Find("Field/0/Course1"), stageButtons["Easy1"].transform },
			"pazzleClearTutoBtns", new Transform[] { null, null, pazzleUI.transform.Find("ClearUI/ClearBtns/NextStage") },
			"maekTutoBtns", new[] { inMenu(1, "put"), inMenu(1, "ItemList/ItemGrid/item0"), sq(0), null, inMenu(1, "move"), sq(0), sq(1), null,
				inMenu(1, "copy"), inMenu(1, "ItemList/ItemGrid/item0"), dialogs.Find("CopyDialog/CopyYes"), null, inMenu(1, "store"), sq(1), null,
				inMenu(1, "finish"), dialogs.Find("SaveDialog/SaveYes") },
			"boxOpenTutoBtns", new[] { null, Kit.T(home).Find("MenuBtns/Box"), null, inMenu(6, "Open1"), null, null, inMenu(6, "BoxClose"), inMenu(6, "BoxClose") },
			"rockTutoBtns", new[] { Kit.T(home).Find("Field/0/RockTuto/rock0"), dialogs.Find("RockDialog/RockCoin"),
				Kit.T(home).Find("Field/0/RockTuto/Character"), Kit.T(home).Find("Field/0/RockTuto/Character") },
			"tutoBtns", new Transform[0]);
		return tuto;
	}

	static void BuildStoryView(GameObject ui)
	{
		var go = Go("StoryView", ui);
		var sv = go.AddComponent<StoryView>();
		var stage = Go("StoryStage", go);
		var view = Go("StoryScreen", stage, false);
		var left = Sprite("CharaL", view, "top_");
		var right = Sprite("CharaR", view, "top_");
		var balloon = Go("StoryBalloon", view, false);
		// Each character sprite holds eight emotion objects, built by the same call with prefix
		// EmoL or EmoR.
		var emoL = Many(8, "EmoL", left, false);
		var emoR = Many(8, "EmoR", right, false);
		var next = Off(Button("StoryNext", view, () => sv.Next()));
		next.gameObject.AddComponent<UILabel>().text = "▼";
		// talkDatas starts empty.
		Set(sv, "stage", stage.transform, "characterL", left, "characterR", right, "view", view, "balloon", balloon,
			"tailL", Go("TailL", balloon, false), "tailR", Go("TailR", balloon, false), "nextBtn", next, "serifLB", Label("Serif", balloon),
			"emotionLs", emoL, "emotionRs", emoR, "talkDatas", new TalkData[0]);
	}
	#endregion

	#region Stages
	// A piece: its blocks (local x,y pairs), colour number, type (0 fixed, 1 turns, 2 flips), where it waits in the tray,
	// and the cells its hint shows.
	sealed class P
	{
		public float[] blocks, hint;
		public int color, type;
		public float x, y;
	}

	static P Piece(int color, int type, float x, float y, float[] blocks, float[] hint)
	{
		return new P { color = color, type = type, x = x, y = y, blocks = blocks, hint = hint };
	}

	/// <summary>
	/// Indexed by P.color: 0 is light grey, 1 red, 2 blue and 3 yellow.
	/// </summary>
	static readonly Color[] Colors = { new Color(0.9f, 0.9f, 0.9f, 1), Color.red, Color.blue, Color.yellow };

	static GameObject MakeStage(string name, float[] cells, float[] star, int answer, params P[] pieces)
	{
		var root = Go(name);
		var frameGo = Go("Frame", root);
		var frame = frameGo.AddComponent<PazzleFrame>();
		var cellsGo = Go("Cells", frameGo);
		// Cells are tagged FRAME, which makes Host's show print their positions.
		for (int i = 0; i < cells.Length; i += 2) Renderer("Cell" + i / 2, cellsGo, cells[i], cells[i + 1], new Color(0.5f, 0.5f, 0.5f, 1)).gameObject.tag = "FRAME";
		var hints = Go("Answer", frameGo);
		var pallets = Go("Pallets", frameGo);
		// A star pallet is only built when star is given. Its answerNum is the number passed as
		// answer.
		if (star != null)
		{
			var p = Go("Star", pallets, true, star[0], star[1]);
			Add<PazzlePallet>(p, "pallet", Renderer("Mix", p, 0, 0, Color.clear), "star", Renderer("StarMark", p, 0, 0, Color.white),
				"pieceLayerMask", 1 << PieceLayer, "answerNum", answer, "orange", new Color(1, 0.5f, 0, 1), "violet", new Color(0.5f, 0, 0.5f, 1),
				"colliders", new Collider2D[0]);
		}
		Set(frame, "frameParent", cellsGo.transform, "hintParent", hints.transform, "paretParent", pallets.transform,
			"pieceLayerMask", 1 << PieceLayer, "hints", new Transform[0], "defaultStageName", name);
		var piecesGo = Go("Pieces", root);
		var previews = Go("Previews", root);
		for (int i = 0; i < pieces.Length; i++)
		{
			var d = pieces[i];
			// With an empty hint no Hint group is made. The loop below then runs zero times, so
			// the null group is never used.
			var hint = d.hint.Length > 0 ? Go("Hint" + i, hints) : null;
			for (int k = 0; k < d.hint.Length; k += 2) Renderer("h" + k / 2, hint, d.hint[k], d.hint[k + 1], new Color(1, 1, 1, 0.5f));
			var go = Go(i.ToString(), piecesGo, true, d.x, d.y);
			go.layer = PieceLayer;
			// Pieces are tagged PALLET only in stages that have a star.
			if (star != null) go.tag = "PALLET";
			var blocks = Go("Blocks", go);
			var lower = Go("Preview" + i, previews, false);
			for (int k = 0; k < d.blocks.Length; k += 2)
			{
				Renderer("b" + k / 2, blocks, d.blocks[k], d.blocks[k + 1], Colors[d.color]);
				Renderer("p" + k / 2, lower, d.blocks[k], d.blocks[k + 1], new Color(1, 1, 1, 0.5f));
				// The piece gets one BoxCollider2D for each block, offset to that block's x,y. A
				// three-block piece therefore has three colliders on its own layer.
				var col = go.AddComponent<BoxCollider2D>();
				col.offset = new Vector2(d.blocks[k], d.blocks[k + 1]);
			}
			var ring = Go("Ring", go);
			ring.layer = RingLayer;
			// The ring is on the ring layer and has its own 4 × 4 collider.
			ring.AddComponent<BoxCollider2D>().size = new Vector2(4, 4);
			var ringSPR = ring.AddComponent<SpriteRenderer>();
			ringSPR.sprite = new Sprite { name = "circle" };
			// The colour numbers are 0, 1, 10 and 100. In the star stage, answer 11 equals red's 1
			// plus blue's 10. Yellow's 100 is not part of it.
			Add<PazzlePiece>(go, "colorNum", new[] { 0, 1, 10, 100 }[d.color], "blockColor", Colors[d.color], "pieceType", d.type,
				"circle", ring, "circleSPR", ringSPR, "blockTrans", blocks.transform, "lowerTrans", lower.transform,
				"pieceLayerMask", 1 << PieceLayer, "scaleSelect", 1f, "scaleFit", 1f, "scaleChoice", 0.5f);
		}
		EngineHost.MakePrefab(root);
		return root;
	}

	// Four layouts, reused so that every "Stage/{course}/{level}/{stage}" path resolves: course 1 plain, course 2 a piece
	// that turns, course 3 a piece that flips, course 4 both by turns, course 5 a star that needs red and blue.
	static void RegisterStages()
	{
		// The row has cells at (-1,2), (0,2) and (1,2). The plain and star stages both use it.
		float[] row = { -1, 2, 0, 2, 1, 2 };
		// The first piece's hint covers cells (-1,2) and (0,2), and the second's covers (1,2).
		// Together they fill the row.
		var plain = MakeStage("Plain", row, null, 0,
			Piece(0, 0, -2, -4, new float[] { 0, 0, 1, 0 }, new float[] { -1, 2, 0, 2 }),
			Piece(0, 0, 2, -4, new float[] { 0, 0 }, new float[] { 1, 2 }));
		var turn = MakeStage("Turn", new float[] { 0, 2, 0, 3 }, null, 0,
			Piece(0, 1, 0, -4, new float[] { 0, 0, 1, 0 }, new float[] { 0, 2, 0, 3 }));
		var flip = MakeStage("Flip", new float[] { -1, 2, 0, 2, 0, 3 }, null, 0,
			Piece(0, 2, 0, -4, new float[] { 0, 0, 1, 0, 0, 1 }, new float[] { -1, 2, 0, 2, 0, 3 }));
		var star = MakeStage("Star", row, new float[] { 0, 2 }, 11,
			Piece(1, 0, -3, -4, new float[] { 0, 0, 1, 0 }, new float[] { -1, 2, 0, 2 }),
			Piece(2, 0, 0, -4, new float[] { 0, 0, 1, 0 }, new float[] { 0, 2, 1, 2 }),
			Piece(3, 0, 3, -4, new float[] { 0, 0, 1, 0 }, new float[0]));
		for (int c = 0; c < Courses; c++)
			for (int lv = 0; lv < 3; lv++)
				for (int n = 0; n < StagesPerLevel; n++)
				{
					// Course 4 alternates by stage index: 0, 2 and 4 use turn, while 1 and 3 use
					// flip. Course 5 always uses star.
					var s = c == 0 ? plain : c == 1 ? turn : c == 2 ? flip : c == 3 ? (n % 2 == 0 ? turn : flip) : star;
					// For example, c 1, lv 2, n 4 registers "Stage/1/2/4" as the Turn layout. The
					// same object is registered under all 15 paths of its course.
					EngineHost.RegisterResource("Stage/" + c + "/" + lv + "/" + n, s);
				}
	}
	#endregion
}
