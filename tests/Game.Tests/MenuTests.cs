/*
 * Drives the menu scene and its shops end to end through the EngineTest helpers. Open starts a
 * scene, and Play feeds scripted clicks, pointer moves and waits. The assertions then read back
 * shown objects, texts, sprites, saved PlayerPrefs values and the shop balance. Most tests start
 * from 2000 coins, and their money arithmetic counts down from that. A few tests build objects by
 * hand to cover balance lookups, route generation over a 4 by 4 tile grid, waypoint creation and
 * how event listeners are added and removed.
 */
using System;
using System.Linq;
using BraroLia;
using BraroLia.LanridorShop;
using BraroLia.LanridorShop.SkillsShop;
using BraroLia.LANRIDORShop.ItemsShop;
using BraroLia.LANRIDORShop.SkinsShop;
using BraroLia.Localization;
using Example;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class MenuTests : EngineTest
	{
		/// <summary>
		/// Reads the coin count from the variables singleton, so it reflects spending before any
		/// text refresh.
		/// </summary>
		static int Money => LANRIDORVariables.Instance.GetInt("%MONEY%");

		/// <summary>
		/// Yields null rather than throwing when the image has no sprite.
		/// </summary>
		static string SpriteOf(string name) => Get<Image>(name).sprite?.name;

		[Fact]
		public void PlayOpensShopAndLaterVisitsSkipMainMenu()
		{
			Open();
			Assert.True(Shown("PanelMain"));
			Assert.False(Shown("PanelTop") || Shown("Shop"));
			Play("click Play");
			Assert.False(Shown("MainMenu"));
			Assert.True(Shown("PanelTop") && Shown("Shop"));
			// A second Open in the same run goes straight to the shop panels, so the first visit
			// leaves behind state that the menu checks.
			Open();
			Assert.False(Shown("MainMenu"));
			Assert.True(Shown("PanelTop") && Shown("SkillsShop"));
		}

		[Fact]
		public void SkillsShopUpgradesAndBuysSubmarine()
		{
			Open();
			Play("click Play", "click Upgrade1");
			// The first upgrade costs 100, so 2000 − 100 = 1900, and the next level's cost then
			// reads 150.
			Assert.Equal(1900, Money);
			Assert.Equal("level_active", SpriteOf("Skill1Level1"));
			Assert.Equal("level_available", SpriteOf("Skill1Level2"));
			Assert.Equal("150", TextOf("SkillCost1"));
			Play("click SkillsNext", "click BuySub2");
			// Buying the second submarine costs 1000, so 1900 − 1000 = 900.
			Assert.Equal(900, Money);
			Assert.Equal("buy", SoundMng.Instance.audioSource.played.Last().name);
			// Reopening proves the purchase and the upgrade were saved, not just displayed.
			Open();
			Assert.Equal("Barracuda", TextOf("SubName2"));
			Assert.False(Shown("BuySub2"));
			Assert.Equal("900", TextOf("Money"));
			Assert.Equal(1, PlayerPrefs.GetInt("Sub1_SKILL_STRUCTURE_LEVEL"));
		}

		[Fact]
		public void SkinsShopBuysAndPicksSkin()
		{
			Open();
			Play("click Play", "click SkinsOpen", "click SkinNext", "click SkinBuy", "click SkinsBack");
			// The second skin costs 300, so 2000 − 300 = 1700, and it becomes the picked skin.
			Assert.Equal(1700, Money);
			Assert.Equal(1, LanridorShopBalance.Instance.characters[0].skinId);
			Assert.Equal("sub1_skin2", SpriteOf("SubImage1"));
			// Going back to the first skin, which is already owned, picks it again without a
			// charge, and the choice is saved under the character index.
			Play("click SkinsOpen", "click SkinPrev", "click SkinsBack");
			Assert.Equal("sub1_skin1", SpriteOf("SubImage1"));
			Assert.Equal(0, PlayerPrefs.GetInt("SkinId_0", -1));
		}

		[Fact]
		public void PurchasesAndChoicesComeBackAfterARestart()
		{
			Open();
			Play("click Play", "click SkillsNext", "click BuySub2", "click SkinsOpen", "click SkinNext", "click SkinBuy", "click SkinsBack");
			// A new start: the persistent managers are built again from what was saved.
			UnityEngine.Object.DestroyImmediate(LANRIDORVariables.Instance.gameObject);
			Open();
			Play("click Play");
			// 2000 − 1000 for the submarine − 300 for its skin leaves 700, now rebuilt from saved
			// data.
			Assert.Equal("700", TextOf("Money"));
			Assert.True(Shown("Sub2"));
			Assert.False(Shown("BuySub2"));
			Assert.Equal("sub2_skin2", SpriteOf("SubImage2"));
			// Stepping away from the owned skin and back must not offer it for sale again.
			Play("click SkinsOpen", "click SkinPrev", "click SkinNext");
			Assert.False(Shown("SkinBuy"));
			Assert.Equal(1, LanridorShopBalance.Instance.characters[1].skinId);
		}

		[Fact]
		public void ItemsShopBuysAndPages()
		{
			Open();
			Play("click Play", "click ItemsOpen", "click BuyItem2");
			// The item costs 200, so 2000 − 200 = 1800, and ownership is saved as a flag keyed by
			// the item name.
			Assert.Equal(1800, Money);
			Assert.False(Shown("BuyItem2"));
			Assert.Equal(1, PlayerPrefs.GetInt("HAS Mine"));
			// The items list shows three slots at a time, and its first window holds items 1 to 3.
			Assert.True(Shown("Item3") && !Shown("Item4") && !Shown("ItemsPrev"));
			// Each Next shifts the window by one item, so two presses show items 3 to 5.
			Play("click ItemsNext", "click ItemsNext");
			Assert.False(Shown("Item2"));
			Assert.True(Shown("Item3") && Shown("Item5") && Shown("ItemsPrev"));
			Assert.False(Shown("Item6"));
		}

		[Fact]
		public void ShopsPageOnlyOverWhatTheBalanceHolds()
		{
			Open();
			LanridorShopBalance balance = LanridorShopBalance.Instance;
			// The balance lists are trimmed after Open but before the shops are shown, so paging
			// limits must come from the list lengths at display time: three characters, three
			// skins for the first one and four items.
			balance.characters.RemoveAt(3);
			balance.characters[0].skins.RemoveAt(3);
			balance.items.RemoveRange(4, 2);
			Play("click Play", "click SkillsNext", "click SkillsNext");
			Assert.True(Shown("Sub3") && Shown("SkillName1"));
			Assert.False(Shown("SkillsNext") || Shown("Sub4"));
			Play("click SkinsOpen", "click SkinNext", "click SkinNext");
			Assert.True(Shown("Skin1_3"));
			Assert.False(Shown("SkinNext") || Shown("Skin1_4"));
			Play("click SkinsBack", "click ItemsOpen", "click ItemsNext");
			// With four items, one Next reaches the last window (items 2 to 4) and hides Next.
			Assert.True(Shown("Item2") && Shown("Item4"));
			Assert.False(Shown("ItemsNext") || Shown("Item5") || Shown("Item6"));
		}

		[Fact]
		public void LocalizedTextsFollowVariables()
		{
			Open();
			Play("click Play", "click ItemsOpen");
			Assert.Equal("Mine", TextOf("ItemName2"));
			Assert.Equal("Distance 50", TextOf("ItemInfo2"));
			Assert.Equal("200", TextOf("ItemCost2"));
			Assert.Equal("2000", TextOf("Money"));
			LANRIDORVariables.Instance.SaveVariable("%MONEY%", 1234);
			// One engine step is needed before the money text picks up the saved variable.
			EngineHost.Step();
			Assert.Equal("1234", TextOf("Money"));
		}

		[Fact]
		public void LevelPanelSwipesWithinBordersAndLevelStarts()
		{
			PlayerPrefs.SetInt("countSelectLevel", 2);
			Open();
			Func<float> x = () => GameObject.Find("LevelPanel").transform.position.x;
			// The press starts at x 640 and the pointer moves 100 to the left, so after half a
			// second the panel has followed to about 540.
			Play("click Play", "mouse 640 360", "press LevelPanel", "mouse 540 360", "wait 0.5");
			Assert.InRange(x(), 540f, 545f);
			// Dragging far past the edge stops the panel at the left border, −640.
			Play("mouse -3000 360", "wait 1");
			Assert.Equal(-640f, x());
			// Past the right edge it stops at 640, and releasing the panel leaves it there even
			// though the pointer moves on.
			Play("mouse 3000 360", "wait 1", "release LevelPanel", "mouse 0 360", "wait 1");
			Assert.Equal(640f, x());
			Play("click Level2");
			Assert.Equal("Game", SceneManager.GetActiveScene().name);
			Assert.Equal(2, PlayerPrefs.GetInt("levelCurrent"));
			// Starting a level stores its number and raises the selection count, set to 2 before
			// Open, to 3.
			Assert.Equal(3, PlayerPrefs.GetInt("countSelectLevel"));
		}

		[Fact]
		public void DailyRewardShowsTodaysImage()
		{
			Open();
			Assert.Equal("reward_day1", SpriteOf("Today"));
		}

		[Fact]
		public void TextStylesApplyStyle()
		{
			Open();
			Text title = Get<Text>("Title"), play = Get<Text>("PlayLabel");
			Assert.Equal(48, title.fontSize);
			Outline outline = Assert.Single(title.GetComponents<Outline>());
			Assert.Equal(Color.grey, outline.effectColor);
			Assert.Equal(new Vector2(2, -2), outline.effectDistance);
			// Outline derives from Shadow in Unity UI, so GetComponents<Shadow> also returns
			// outlines, and the predicate keeps only the plain shadow. On the play label, the
			// single Shadow found is the Outline itself.
			Shadow shadow = Assert.Single(title.GetComponents<Shadow>(), s => !(s is Outline));
			Assert.Equal(Color.grey, shadow.effectColor);
			Assert.Equal(new Vector2(3, -3), shadow.effectDistance);
			Assert.Equal(36, play.fontSize);
			Assert.Equal(Color.yellow, play.color);
			Assert.IsType<Outline>(Assert.Single(play.GetComponents<Shadow>()));
			Play("click Play");
			Text money = Get<Text>("Money");
			Assert.Equal(28, money.fontSize);
			Assert.Null(money.GetComponent<Outline>());
			Assert.Equal(new Vector2(1, -1), money.GetComponent<Shadow>().effectDistance);
		}

		[Fact]
		public void BarUpgradeLightsSegments()
		{
			Open();
			Play("click Play");
			BarUpgrade bar = Get<BarUpgrade>("BarUpgrade");
			// A value of 3 lights segments 1 to 3 and leaves segment 4 dark, while 0 turns them
			// all off.
			bar.UpdateVisualBar(3);
			Assert.Equal("segment_on", SpriteOf("Segment3"));
			Assert.Equal("segment_off", SpriteOf("Segment4"));
			bar.UpdateVisualBar(0);
			Assert.Equal("segment_off", SpriteOf("Segment1"));
		}

		[Fact]
		public void LevelButtonsShowLockedOrStars()
		{
			Open();
			Play("click Play");
			LevelButton locked = Get<LevelButton>("Level3");
			// With the flag set and stars at −1, the button shows as locked, with no number, no
			// stars and no buy option.
			locked.needInfoFlags[2] = true;
			locked.SetStars(-1);
			Get<LevelButton>("Level2").SetStars(2);
			Assert.Equal("level_locked", SpriteOf("Level3"));
			Assert.Equal("", TextOf("LevelNumber3"));
			Assert.True(Shown("NeedInfo3") && !Shown("Stars3") && !Shown("BuyLevel3"));
			// Program.Do returns a message starting with "no active" when the click target can't
			// be used.
			Assert.StartsWith("no active", Program.Do("click Level3"));
			// Two stars means star 2 is on and star 3 is off.
			Assert.True(Shown("Star2On2") && Shown("Star2Off3"));
			Assert.False(Shown("Star2On3") || Shown("Star2Off2"));
			Assert.Equal("2", TextOf("LevelNumber2"));
		}

		[Fact]
		public void BalancesLookUpKeepFirstAndPrint()
		{
			ShopItemBalance mine = new ShopItemBalance { name = "Mine", price = 200, value = 50 };
			ShopBalance shop = new ShopBalance(new[] { mine, new ShopItemBalance { name = "Mine", price = 1 }, new ShopItemBalance { name = "Ram", price = 800 } });
			// Lookup returns the first item with a matching name, so the later duplicate priced 1
			// is ignored, and an unknown name gives null.
			Assert.Same(mine, shop.GetItem("Mine"));
			Assert.Equal(800, shop.GetItem("Ram").price);
			Assert.Null(shop.GetItem("Gun"));
			Assert.Equal("<color=green>ShopItem</color> Name:<color=yellow>Mine</color> Price:<color=yellow>200</color> Value:<color=yellow>50</color>", mine.ToString());
			Assert.Equal("<color=green>Level</color> index:<color=yellow>2</color> speed:<color=yellow>3</color> time:<color=yellow>60</color> score:<color=yellow>500</color>",
				new LevelBalance { index = 2, speed = 3, time = 60, score = 500 }.ToString());
		}

		[Fact]
		public void TestAdsScreenListsBookAndRestarts()
		{
			Open("TestAds");
			string info = TextOf("Info");
			Assert.Contains("Не загружены данные по Crosspromo и Youtube", info);
			Assert.Contains("Облако недоступно", info);
			Assert.Contains("0 - Captain (45) <color=red>100</color>", info);
			Assert.Contains("2 - Sonar operator (27)", info);
			Assert.False(Shown("LoadingPanel"));
			Play("click Restart");
			Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		}

		/// <summary>
		/// Builds a 4 by 4 grid of mission points numbered r * 4 + c, where each cell lists its up,
		/// down, left and right neighbours. TileData's rows must already hold four entries.
		/// </summary>
		static TileData Tiles()
		{
			TileData t = new GameObject("Tiles").AddComponent<TileData>();
			MissionPoint[] p = new MissionPoint[16];
			for (int i = 0; i < 16; i++) (p[i] = new GameObject("P" + i).AddComponent<MissionPoint>()).missionId = i;
			for (int r = 0; r < 4; r++)
			{
				t.rows[r].column = new TileData.columnData[4];
				for (int c = 0; c < 4; c++)
					t.rows[r].column[c] = new TileData.columnData { self = p[r * 4 + c], elem = p.Where(q => Near(q.missionId, r * 4 + c)).ToArray() };
			}
			return t;
		}

		/// <summary>
		/// Tests for a Manhattan distance of one on the grid. Near(5, 9) is true (rows 1 and 2,
		/// same column 1), while Near(3, 4) is false because columns 3 and 0 differ by 3, so rows
		/// don't wrap.
		/// </summary>
		static bool Near(int a, int b) => Math.Abs(a / 4 - b / 4) + Math.Abs(a % 4 - b % 4) == 1;

		[Fact]
		public void RouteTilesWalkNeighbours()
		{
			int[] route = Tiles().GetPointsByLength(8).Select(p => p.missionId).ToArray();
			// A length of 8 gives 9 distinct points, each adjacent to the one before it.
			Assert.Equal(9, route.Distinct().Count());
			for (int i = 1; i < route.Length; i++) Assert.True(Near(route[i - 1], route[i]), string.Join(",", route));
		}

		[Fact]
		public void RouteTilesNeverRepeatPoint()
		{
			// A length of 15 on 16 cells must cover every point exactly once.
			int[] route = Tiles().GetListPointsByLength(15).Select(p => p.missionId).ToArray();
			Assert.Equal(16, route.Distinct().Count());
			// Each point only has to touch some earlier point, not the one right before it, so the
			// route may branch.
			for (int i = 1; i < route.Length; i++) Assert.Contains(route.Take(i), p => Near(p, route[i]));
		}

		[Fact]
		public void CreateCubeAddsNextWaypoint()
		{
			GameObject route = new GameObject("Route"), a = new GameObject("A");
			a.transform.SetParent(route.transform);
			a.transform.position = new Vector3(1, 2, 3);
			WP wp = a.AddComponent<WP>();
			// One empty slot for CreateCube to fill with the new waypoint.
			wp.next_wps = new Transform[1];
			CreateCubes cubes = a.AddComponent<CreateCubes>();
			cubes.wpPrefab = EngineHost.MakePrefab("Cube");
			cubes.CreateCube();
			Transform node = wp.next_wps[0];
			Assert.Same(GameObject.Find("Node").transform, node);
			Assert.Same(route.transform, node.parent);
			// The new node sits at the source waypoint's position under the same parent.
			Assert.Equal(new Vector3(1, 2, 3), node.position);
		}

		[Fact]
		public void BuyingWithoutCoinsOrTwiceChangesNothing()
		{
			// Money is saved as a float, and 1500 − 1000 − 300 − 200 leaves exactly 0.
			PlayerPrefs.SetFloat("%MONEY%", 1500);
			Open();
			int noMoney = 0;
			LanridorEventManager.AddEventListener(LanridorEvent.NO_MONEY, () => noMoney++);
			Play("click Play", "click SkillsNext", "click BuySub2");
			// Calling the buy methods again on what was just bought neither charges coins nor
			// raises NO_MONEY.
			Get<LanridorCharacterSlot>("Sub2").BuyCharacter();
			Play("click SkinsOpen", "click SkinNext", "click SkinBuy");
			Get<LanridorSkinsShop>("Skins2").Buy();
			Play("click SkinsBack", "click ItemsOpen", "click BuyItem2");
			Get<LanridorItemSlot>("Item2").BuyItem();
			Assert.Equal(0, noMoney);
			Assert.Equal(0, Money);
			// At 0 coins, the four paid clicks (item 3, upgrade, submarine 3 and the skin) each
			// raise NO_MONEY once, while the navigation clicks between them don't.
			Play("click BuyItem3", "click ItemsBack", "click Upgrade1", "click SkillsNext", "click BuySub3", "click SkinsOpen", "click SkinNext", "click SkinBuy");
			Assert.Equal(4, noMoney);
			Assert.Equal(0, Money);
			Assert.True(Shown("SkinBuy"));
			Assert.Equal(0, PlayerPrefs.GetInt("HAS Sub3") + PlayerPrefs.GetInt("HAS DepthCharge") + PlayerPrefs.GetInt("Sub2_SKIN_CAMO_ISBUYING"));
		}

		[Fact]
		public void SkillAtMaxLevelCannotUpgrade()
		{
			PlayerPrefs.SetInt("Sub1_SKILL_RELOAD_LEVEL", 5);
			Open();
			// Scrolling by eight puts the reload skill into the second slot, and its saved level
			// of 5 leaves it with no upgrade button or price.
			Play("click Play", "click SkillOffset8");
			Assert.Equal("Reload", TextOf("SkillName2"));
			Assert.False(Shown("Upgrade2") || Shown("SkillPrice2"));
			Assert.Equal("level_disabled", SpriteOf("Skill2Level3"));
			// Calling Upgrade directly in this state spends nothing.
			Get<LanridorSkillSlot>("Skill2").Upgrade();
			Assert.Equal(2000, Money);
			Assert.Equal(2, LanridorShopBalance.Instance.characters[0].skills[9].currentLevel);
		}

		[Fact]
		public void SkillValuesAndCostsFollowLevel()
		{
			// A saved level of 3 makes the slot show levels 1 to 3 active, level 4 available and a
			// cost of 300.
			PlayerPrefs.SetInt("Sub1_SKILL_STRUCTURE_LEVEL", 3);
			Open();
			Play("click Play");
			LanridorShopBalance balance = LanridorShopBalance.Instance;
			// The ammo value grows with level, from 10 at level 0 to 16 at level 3.
			Assert.Equal(10, balance.GetSkillValue("SKILL_AMMO", 0));
			Assert.Equal(16, balance.GetSkillValue("SKILL_AMMO", 3));
			Assert.Equal(2, balance.characters[1].skills[0].currentLevel);
			Assert.Equal("300", TextOf("SkillCost1"));
			Assert.Equal("level_active", SpriteOf("Skill1Level3"));
			Assert.Equal("level_available", SpriteOf("Skill1Level4"));
		}

		[Fact]
		public void EventsNeedManagerAndStopAfterRemoval()
		{
			int calls = 0;
			UnityAction count = () => calls++;
			// A listener added and triggered before Open is never called, not even by the trigger
			// after Open, so it has to be added again once Open has run.
			LanridorEventManager.AddEventListener("e", count);
			LanridorEventManager.TriggerEvent("e");
			Open();
			LanridorEventManager.TriggerEvent("e");
			Assert.Equal(0, calls);
			LanridorEventManager.AddEventListener("e", count);
			LanridorEventManager.TriggerEvent("e");
			// After removal the same trigger is no longer counted, so calls stays at 1.
			LanridorEventManager.RemoveEventListener("e", count);
			LanridorEventManager.TriggerEvent("e");
			Assert.Equal(1, calls);
		}
	}
}
