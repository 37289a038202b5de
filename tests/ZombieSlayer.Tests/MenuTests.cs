/*
 * Exercises the main menu as a returning player meets it. Each test starts the game in a fresh
 * process on a save made by Player, taps through UIManager's screens by path, and asserts on
 * displayed text, active screens, open popups and the PersistentData values behind them. Tests
 * that span days or restarts run several InNewProcess calls on one data folder, so what one
 * process saves is what the next one loads. Popups and Popup find open message boxes by exact
 * text, and TapItem clicks one entry of a GripSlide1 list.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZombieSlayer;

namespace ZombieSlayer.Tests
{
	/// <summary>Jobs 3-7: the menu, its bar and popups, plays, daily reward, options, stages and endless.</summary>
	public class MenuTests
	{
		/// <summary>
		/// Every menu screen path sits under this root.
		/// </summary>
		const string UI = "UIManager/";

		/// <summary>A returning player (tutorial done, level 2, 20 gold, the SMG in hand): the data folder.</summary>
		static string Player()
		{
			// Money 15000, gold 20, XP 4600 and the SMG in hand. Each call writes a new folder, so
			// no two tests share a save.
			return Game.ReturningPlayer(15000, 20, 4600, true);
		}

		/// <summary>The open popups saying text.</summary>
		static PopupUI[] Popups(string text)
		{
			// Only active popups whose message equals text exactly are counted; a closed popup
			// still in the scene is ignored.
			return UnityEngine.Object.FindObjectsOfType<PopupUI>().Where(p => p.gameObject.activeInHierarchy && p.TextMessage.text == text).ToArray();
		}

		static PopupUI Popup(string text)
		{
			PopupUI[] all = Popups(text);
			// Exactly one must match, so a duplicate popup for the same message fails the test.
			Assert.Single(all);
			return all[0];
		}

		static GripSlide1 List(string path) { return Game.Find(UI + path).GetComponent<GripSlide1>(); }

		static void TapItem(string list, int index)
		{
			// Invokes the entry's click directly, then runs two frames for the list to react.
			List(list).items[index].GetComponent<Button>().onClick.Invoke();
			EngineHost.Run(2);
		}

		[Fact]
		public void MenuBarShowsThePlayerAndNavigationGoesBack()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				const string bar = UI + "BarUI/";
				Assert.Equal("LV: 2", Game.Text(bar + "HUDLevel/ImgBG/Text"));
				Assert.Equal("0 / 5,200", Game.Text(bar + "HUDLevel/ImgBG/SldLifebar/Fill Area/TxtProgress"));	// 4600 XP: level 2 of 4600-9800
				Assert.Equal("15,000", Game.Text(bar + "HUDMoney/ImgBG/SldLifebar/Fill Area/Text"));
				Assert.Equal("20", Game.Text(bar + "HUDGold/ImgBG/SldLifebar/Fill Area/Text"));
				Assert.Equal("9 / 10", Game.Text(bar + "HUDRemainPlay/ImgBG/SldLifebar/Fill Area/Text"));
				UIManager um = UIManager.instance;
				// Going to the battle select and back twice checks that repeated round trips do
				// not stack parents.
				for (int i = 0; i < 2; i++)
				{
					Game.Tap(UI + "MainUI1/BtnSelect");
					Assert.True(Game.Active(UI + "BattleSelectUI1") && !Game.Active(UI + "MainUI1"));
					Game.Tap(bar + "BtnHUDBack");
					Assert.True(Game.Active(UI + "MainUI1") && !Game.Active(UI + "BattleSelectUI1"));
				}
				Assert.Single(um.m_parentUIs);	// the parent is kept once (UIManager:144)
				// Two screens deep, each back press goes up one level: first to the battle select,
				// then to the main screen.
				Game.Tap(UI + "MainUI1/BtnSelect");
				Game.Tap(UI + "BattleSelectUI1/BtnSelect");
				Game.Tap(bar + "BtnHUDBack");
				Assert.Same(um.battleSelectUI1, um.m_CurrUI);
				Game.Tap(bar + "BtnHUDBack");
				Assert.Same(um.mainUI, um.m_CurrUI);
			}, Player());
		}

		[Fact]
		public void EscapeOnTheMenuAsksBeforeExiting()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				// The popup is matched by its localized text, read from the same language table
				// the menu uses.
				string ask = LanguageData1.GetText("label_exit_game1");
				// Key holds Escape for one frame and releases it for one. Cancel closes the popup,
				// leaving none with this text.
				Game.Key(KeyCode.Escape, 1);
				Popup(ask).buttonCancel.onClick.Invoke();
				EngineHost.Run(2);
				Assert.Empty(Popups(ask));
				Game.Key(KeyCode.Escape, 1);
				Game.Key(KeyCode.Escape, 1);	// pressed again while open: still one popup
				// Quit is requested only by the confirm button, not by opening the popup.
				Assert.False(EngineHost.QuitRequested);
				Popup(ask).buttonConfirm.onClick.Invoke();
				Assert.True(EngineHost.QuitRequested);
			}, Player());
		}

		[Fact]
		public void StagesFromTheCampaignListToPlay()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Game.Tap(UI + "MainUI1/BtnSelect");
				Game.Tap(UI + "BattleSelectUI1/BtnSelect");
				Assert.True(Game.Active(UI + "BattleSelectUI2"));
				Assert.Equal("Week 1", Game.Text(UI + "BattleSelectUI2/TxtTitle"));
				// The first stage of Week 1 in the dictionary's order, which the stage list must
				// preselect.
				PhaseInfo first = Phases.cates1["Week 1"].m_phases.Values.First();
				Assert.Same(first, List("BattleSelectUI2/GrpItemList2").m_selectedItems[0].m_obj);
				Assert.Equal("13", Game.Text(UI + "BattleSelectUI2/Detail/TextMission"));
				Assert.Equal("750", Game.Text(UI + "BattleSelectUI2/Detail/Reward/TextMoney"));
				// Owning two soldiers before deployment opens makes the count start at 2.
				foreach (SoldierInfo si in ItemManager.sellSoldiers.Values.Take(2))
					ItemManager.ownedSoldiers.Add(si.name, si.m_label);
				Game.Tap(UI + "BattleSelectUI2/BtnSelect");
				Assert.True(Game.Active(UI + "DeploymentUI"));
				Assert.Equal(first.deploySize.ToString(), Game.Text(UI + "DeploymentUI/TextCount1"));
				Assert.Equal("2 / " + first.deploySize, Game.Text(UI + "DeploymentUI/TextCount"));	// over the deploy size, as after a tap
				// Tapping the first soldier drops the count to 1, so one soldier is deployed when
				// play begins.
				TapItem("DeploymentUI/GrpItemList2", 0);
				Assert.Equal("1 / " + first.deploySize, Game.Text(UI + "DeploymentUI/TextCount"));
				// Sixty frames let the stage scene load. The selected stage must then be running,
				// not endless mode.
				Game.Tap(UI + "DeploymentUI/BtnPlay", 60);
				Assert.Single(PersistentData.itemManager.deployedSoldiers.list);
				Assert.Equal(first.m_sceneName, Game.ActiveScene());
				Assert.Same(first, Phases.m_selectedPhase);
				Assert.False(GamePlayManager.m_isEndless);
			}, Player());
		}

		[Fact]
		public void LockedCampaignsAndStagesAndNoPlaysDoNotStart()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Game.Tap(UI + "MainUI1/BtnSelect");
				GripSlide1 cates = List("BattleSelectUI1/GrpItemList");
				// The content offset plus the item's own local x gives the selected campaign's
				// position within the viewport.
				float x = cates.GetComponent<ScrollRect>().content.localPosition.x + cates.m_selectedItems[0].transform.localPosition.x;
				Assert.Equal(200f, x);	// the list scrolled to put the selected campaign 200 in from the viewport's origin
				Assert.True(cates.items[1].Locked);
				// A locked campaign can be selected, but Select must not open its stages; the same
				// holds below for a locked stage.
				TapItem("BattleSelectUI1/GrpItemList", 1);
				Game.Tap(UI + "BattleSelectUI1/BtnSelect");
				Assert.False(Game.Active(UI + "BattleSelectUI2"));
				TapItem("BattleSelectUI1/GrpItemList", 0);
				Game.Tap(UI + "BattleSelectUI1/BtnSelect");
				TapItem("BattleSelectUI2/GrpItemList2", 1);
				Assert.True(List("BattleSelectUI2/GrpItemList2").items[1].Locked);
				Game.Tap(UI + "BattleSelectUI2/BtnSelect");
				Assert.False(Game.Active(UI + "DeploymentUI"));
				TapItem("BattleSelectUI2/GrpItemList2", 0);
				// With no plays left, Select on an open stage brings up the buy-plays popup
				// instead of deployment.
				PersistentData.remainPlayCount = 0;
				Game.Tap(UI + "BattleSelectUI2/BtnSelect");
				Assert.False(Game.Active(UI + "DeploymentUI"));
				Assert.True(Game.Active(UI + "AddRemainPlayUI"));
			}, Player());
		}

		[Fact]
		public void EndlessResumesFromTheBestWave()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				// Set after the start but before EndlessUI opens, so the screen reads these
				// values.
				PersistentData.endlessBestWave1 = 4;
				PersistentData.endlessBestWaveScore1 = 3000;
				PersistentData.endlessBestScore1 = 5000;
				Game.Tap(UI + "MainUI1/BtnEndless");
				const string e = UI + "EndlessUI/";
				Assert.Equal("4", Game.Text(e + "TxtBestWave"));
				Assert.Equal("5,000", Game.Text(e + "TxtBestScore"));
				// Resuming starts one past the best wave: 4 + 1 = 5.
				Assert.Equal("Play\nWave 5", Game.Text(e + "BtnPlaySaved/TxtLabel"));
				Assert.Equal("Wave 5", Game.Text(e + "Rewards/Reward0/TxtWave"));
				Assert.Equal("2", Game.Text(e + "Rewards/Reward0/TxtGold"));
				Assert.Equal("...", Game.Text(e + "Rewards/Reward3/TxtWave"));
				// The saved run continues from wave 5 with the score kept at the best wave, 3000,
				// not the best score.
				Game.Tap(e + "BtnPlaySaved", 60);
				Assert.Equal(Phases.m_selectedPhase.m_sceneName, Game.ActiveScene());
				Assert.True(GamePlayManager.m_isEndless);
				Assert.Equal(5, GamePlayManager.m_endlessWave);
				Assert.Equal(3000, GamePlayManager.m_endlessStartScore);
			}, Player());
		}

		[Fact]
		public void EndlessNeedsItsLevelAndTwoPlays()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				// XP 0 puts the player below level 2, so endless stays shut and the unlock popup
				// names level 2.
				PersistentData.xpScore = 0;
				Game.Tap(UI + "MainUI1/BtnEndless");
				Assert.False(Game.Active(UI + "EndlessUI"));
				Popup(LanguageData1.GetText("label_unlock_at", new string[] { "2" }));
				PersistentData.xpScore = 4600;
				Game.Tap(UI + "MainUI1/BtnEndless");
				// With no best wave set in this save, the resume button is not shown.
				Assert.False(Game.Active(UI + "EndlessUI/BtnPlaySaved"));
				// One play is not enough for a new endless run and opens the buy-plays popup. With
				// five, starting at wave 1 leaves 3, so a run costs two plays.
				PersistentData.remainPlayCount = 1;
				Game.Tap(UI + "EndlessUI/BtnPlayNew");
				Assert.True(Game.Active(UI + "AddRemainPlayUI"));
				PersistentData.remainPlayCount = 5;
				Game.Tap(UI + "EndlessUI/BtnPlayNew", 60);
				Assert.True(GamePlayManager.m_isEndless);
				Assert.Equal(1, GamePlayManager.m_endlessWave);
				Assert.Equal(3, PersistentData.remainPlayCount);
			}, Player());
		}

		[Fact]
		public void OptionsConfirmSavesAndCancelRestores()
		{
			string data = Game.InNewProcess(data =>
			{
				Game.Start(data);
				const string o = UI + "OptionUI/";
				Game.Tap(UI + "BarUI/BtnHUDOptions");
				// Slider and dropdown changes apply at once: two frames later the shop button
				// already shows the Korean label.
				Game.Find(o + "SliderMusic").GetComponent<Slider>().value = 40;
				Game.Find(o + "SliderFX").GetComponent<Slider>().value = 30;
				Game.Find(o + "SliderSensitivity").GetComponent<Slider>().value = 70;
				Game.Find(o + "DropLanguage").GetComponent<Dropdown>().value = 1;
				EngineHost.Run(2);
				Assert.Equal("상점", Game.Text(UI + "MainUI1/BtnShop/TxtLabel"));
				// Confirm closes the options and stores all four values, the language as its
				// SystemLanguage number.
				Game.Tap(o + "BtnConfirm");
				Assert.False(Game.Active(UI + "OptionUI"));
				Assert.Equal(new int[] { 40, 30, 70, (int)SystemLanguage.Korean }, new int[] { PersistentData.musicVolume, PersistentData.soundVolume, PersistentData.sensitivity1, PersistentData.language1 });

				Game.Tap(UI + "BarUI/BtnHUDOptions");
				Assert.Equal(40, Game.Find(o + "SliderMusic").GetComponent<Slider>().value);
				// Changes made this time stay live until Cancel. Cancel puts back the label, the
				// stored volume and the mixer's musicVol level for 40.
				Game.Find(o + "SliderMusic").GetComponent<Slider>().value = 10;
				Game.Find(o + "DropLanguage").GetComponent<Dropdown>().value = 0;
				EngineHost.Run(2);
				Assert.Equal("Shop", Game.Text(UI + "MainUI1/BtnShop/TxtLabel"));
				Game.Tap(o + "BtnCancel");
				Assert.Equal("상점", Game.Text(UI + "MainUI1/BtnShop/TxtLabel"));
				Assert.Equal(40, PersistentData.musicVolume);
				float vol;
				Audio1.instance.m_musicMixer.audioMixer.GetFloat("musicVol", out vol);
				Assert.Equal(Audio1.GetVol(40), vol);

				Game.Tap(UI + "BarUI/BtnHUDOptions");
				// Opening the privacy policy writes the URL after "url " to the output, where the
				// test reads it.
				string said = Game.Output(() => Game.Tap(o + "BtnPrivacyPolicy"));
				Assert.Contains("url " + NonPlayManager.privacyPolicyURL1, said);
			}, Player());
			// A new process on the same folder must load the confirmed volume and language.
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Assert.Equal(40, PersistentData.musicVolume);
				Assert.Equal("상점", Game.Text(UI + "MainUI1/BtnShop/TxtLabel"));
			}, data);
		}

		[Fact]
		public void DailyRewardPaysOnceADayAndTheStreakAdvances()
		{
			string data = Game.InNewProcess(data =>
			{
				Game.Start(data);
				// Day 1 of the streak is highlighted on the first start, and confirming pays 500
				// money and sets the streak to 1.
				int money = PersistentData.money;
				Assert.True(Game.Active(UI + "MainUI1/DailyReward/Items/Day1/ImgSelected"));
				Game.Tap(UI + "MainUI1/DailyReward/BtnConfirm");
				Assert.False(Game.Active(UI + "MainUI1/DailyReward"));
				Assert.Equal(money + 500, PersistentData.money);
				Assert.Equal(1, DailyReward1.m_consecutiveConnect);
			}, Player());
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Assert.False(Game.Active(UI + "MainUI1/DailyReward"));	// same day
				// Moves the last bonus date back a day and saves it, so the next start counts as a
				// new day.
				DailyReward1.m_dailyBonusDate = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss");
				PersistentData.SaveBasicData();
			}, data);
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				// Day 2 pays one bomb and advances the streak to 2.
				int bombs = PersistentData.ownedBombCount;
				Assert.True(Game.Active(UI + "MainUI1/DailyReward/Items/Day2/ImgSelected"));
				Game.Tap(UI + "MainUI1/DailyReward/BtnConfirm");
				Assert.Equal(bombs + 1, PersistentData.ownedBombCount);
				Assert.Equal(2, DailyReward1.m_consecutiveConnect);
			}, data);
		}

		[Fact]
		public void AMissedDayOrTheTenthDayStartsTheStreakAgain()
		{
			string data = Player();
			// A streak of 5 whose last visit was three days ago, and later one of 10 visited
			// yesterday: both must start over at day 1.
			Game.InNewProcess(d => { Game.Start(d); Streak(5, -3); }, data);
			// A named static method works here as well as a lambda, because InNewProcess finds the
			// delegate's method by its declaring type and name in the freshly loaded assembly.
			Game.InNewProcess(StartsAtDayOne, data);
			Game.InNewProcess(d => { Game.Start(d); Streak(10, -1); }, data);
			Game.InNewProcess(StartsAtDayOne, data);
		}

		static void Streak(int days, int lastVisit)
		{
			// Writes the streak and a last-visit date lastVisit days from now, then saves so the
			// next process loads them.
			DailyReward1.m_consecutiveConnect = days;
			DailyReward1.m_dailyBonusDate = DateTime.Now.AddDays(lastVisit).ToString("yyyy-MM-dd HH:mm:ss");
			PersistentData.SaveBasicData();
		}

		static void StartsAtDayOne(string data)
		{
			Game.Start(data);
			// After checking the restart, the reward is claimed too.
			Assert.Equal(1, DailyReward1.m_consecutiveConnect);
			Assert.True(Game.Active(UI + "MainUI1/DailyReward/Items/Day1/ImgSelected"));
			Game.Tap(UI + "MainUI1/DailyReward/BtnConfirm");
		}

		[Fact]
		public void PlaysBoughtWithGoldOrAnAd()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				// From 2 plays, 5 gold buys three, leaving 5 plays and 15 gold.
				PersistentData.remainPlayCount = 2;
				const string a = UI + "AddRemainPlayUI/";
				Game.Tap(UI + "BarUI/HUDRemainPlay/ImgBG/BtnGetMore");
				Game.Tap(a + "BtnPayGold5");
				Assert.False(Game.Active(UI + "AddRemainPlayUI"));
				Assert.Equal(5, PersistentData.remainPlayCount);
				Assert.Equal(15, PersistentData.gold);
				Assert.Equal("5 / 10", Game.Text(UI + "BarUI/HUDRemainPlay/ImgBG/SldLifebar/Fill Area/Text"));
				Game.Tap(UI + "BarUI/HUDRemainPlay/ImgBG/BtnGetMore");
				// The ad gives three more plays, 5 to 8, for no gold, after ten frames.
				Game.Tap(a + "BtnWatchingAD", 10);
				Assert.Equal(8, PersistentData.remainPlayCount);
				Assert.Equal(15, PersistentData.gold);
			}, Player());
		}

		[Fact]
		public void PlaysStopAtTheMaximumAndShortGoldOffersTheShop()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				const string a = UI + "AddRemainPlayUI/";
				PersistentData.remainPlayCount = 8;
				Game.Tap(UI + "BarUI/HUDRemainPlay/ImgBG/BtnGetMore");
				// At 8 plays the 15-gold button is disabled, while the 5-gold one still adds
				// plays, capped at the maximum of 10.
				Assert.False(Game.Find(a + "BtnPayGold15").GetComponent<Button>().interactable);
				Game.Tap(a + "BtnPayGold5");
				Assert.Equal(10, PersistentData.remainPlayCount);	// 11 capped
				Assert.Equal(15, PersistentData.gold);
				Game.Tap(UI + "BarUI/HUDRemainPlay/ImgBG/BtnGetMore");
				Assert.False(Game.Active(UI + "AddRemainPlayUI"));		// full: no popup

				PersistentData.remainPlayCount = 1;
				PersistentData.gold = 14;
				// With 14 gold the 15-gold purchase changes nothing and raises the
				// insufficient-gold popup, whose confirm opens the shop.
				Game.Tap(UI + "BarUI/HUDRemainPlay/ImgBG/BtnGetMore");
				Game.Tap(a + "BtnPayGold15");
				Assert.Equal(1, PersistentData.remainPlayCount);
				Assert.Equal(14, PersistentData.gold);
				Popup(LanguageData1.GetText("label_insufficient_gold1")).buttonConfirm.onClick.Invoke();
				EngineHost.Run(5);
				Assert.Same(UIManager.instance.shopUI, UIManager.instance.m_CurrUI);
				// With exactly 15 gold the purchase goes through, taking plays from 1 to the cap
				// of 10 and gold to 0.
				PersistentData.gold = 15;
				Game.Tap(UI + "BarUI/HUDRemainPlay/ImgBG/BtnGetMore");
				Game.Tap(a + "BtnPayGold15");
				Assert.Equal(10, PersistentData.remainPlayCount);
				Assert.Equal(0, PersistentData.gold);
			}, Player());
		}

		[Fact]
		public void APlayComesBackEveryThreeHours()
		{
			string data = Game.InNewProcess(data =>
			{
				Game.Start(data);
				PersistentData.remainPlayCount = 5;
				// Seven hours back with 5 plays: two whole three-hour periods add 2, giving 7 on
				// the next start.
				PersistentData.lastChargePlayDate = DateTime.Now.AddHours(-7).ToString("yyyy-MM-dd HH:mm:ss");
				PersistentData.SaveBasicData();
			}, Player());
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Assert.Equal(7, PersistentData.remainPlayCount);
				PersistentData.remainPlayCount = 9;
				// The same seven hours from 9 plays would give 11, which is held at 10.
				PersistentData.lastChargePlayDate = DateTime.Now.AddHours(-7).ToString("yyyy-MM-dd HH:mm:ss");
				PersistentData.SaveBasicData();
			}, data);
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Assert.Equal(10, PersistentData.remainPlayCount);
			}, data);
		}

		[Fact]
		public void LevelUpPaysOnceAndAsksForRateAndSignInOnce()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				while (PersistentData.level < 3) PersistentData.xpScore += 100;
				int gold = PersistentData.gold, money = PersistentData.money;
				// Ending play returns to the menu, and sixty frames are run for it to load.
				MainManager1.EndPlay();
				EngineHost.Run(60);
				// Completed is read by reflection from RemoteSettings' private static field and
				// must hold a single handler.
				var fetched = (Delegate)typeof(RemoteSettings).GetField("Completed", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				Assert.Single(fetched.GetInvocationList());	// the menu's second load: one handler of the remote settings
				Assert.True(Game.Active(UI + "LevelUpUI"));
				Assert.Equal("Level 3", Game.Text(UI + "LevelUpUI/TxtLevel"));
				// Reaching level 3 pays 11 gold and 11000 money once.
				Assert.Equal(gold + 11, PersistentData.gold);
				Assert.Equal(money + 11000, PersistentData.money);
				// Continuing shows the rate notice along with one sign-in popup.
				Game.Tap(UI + "LevelUpUI/BtnContinue");
				Assert.True(Game.Active(UI + "NoticeRate"));
				Popup(LanguageData1.GetText("label_gpgs_sign_in1"));
				string said = Game.Output(() => Game.Tap(UI + "NoticeRate/BtnRate"));
				// Rate must write exactly one line starting with "url ".
				Assert.Single(said.Split('\n'), l => l.StartsWith("url "));
				Assert.False(Game.Active(UI + "NoticeRate"));
			}, Player());
		}
	}
}
