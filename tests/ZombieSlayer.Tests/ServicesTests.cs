using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using TapjoyUnity;
using UnityEngine;
using Xunit;
using ZombieSlayer;

namespace ZombieSlayer.Tests
{
	/// <summary>Jobs 14, 15, 17 and 18: the store, ads and offerwalls, Google Play Games, share and rate.</summary>
	public class ServicesTests
	{
		const string UI = "UIManager/";
		const string Cash = UI + "ShopUI/ShopMoneyUI1/";
		const string Gold = UI + "ShopUI/ShopGoldUI1/";
		const string Result = "CanvasPopup/EndPlayUI/ResultPanel/";

		/// <summary>A returning player (level 2) with 1000 cash and 20 gold, the SMG in hand.</summary>
		static string Player()
		{
			return Game.ReturningPlayer(1000, 20, 4600, true);
		}

		/// <summary>Runs body with standard output caught; returns what was written.</summary>
		static string Output(Action body)
		{
			TextWriter old = Console.Out;
			StringWriter w = new StringWriter();
			Console.SetOut(w);
			try { body(); } finally { Console.SetOut(old); }
			return w.ToString();
		}

		/// <summary>Wins the first stage: its result screen open.</summary>
		static void WinFirstStage()
		{
			MainManager1.StartPlay(Phases.cates1.Values.First().m_phases.Values.First());
			EngineHost.Run(60);
			GamePlayManager.instance.EndPhase(1);
			EngineHost.Run(150);
		}

		[Fact]
		public void RewardedAdsPayInTheShopAndMultiplyTheStageResult()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Game.Tap(UI + "BarUI/HUDMoney/ImgBG/BtnGetMore");
				Game.Tap(Cash + "BtnWatchingAds", 10);		// the free pack "ad1" is selected first
				Assert.Equal(6000, PersistentData.money);
				Game.Tap(UI + "ShopUI/Tabs1/TabGold");
				Game.Tap(Gold + "BtnWatchingAds", 10);
				Assert.Equal(25, PersistentData.gold);
				Assert.Empty(ItemManager.purchasedItems.list);

				WinFirstStage();
				int cash = GamePlayManager.phasePoints.m_earnedCash;
				Game.Tap(Result + "BtnWatchingAD", 10);
				int times = GamePlayManager.phasePoints.m_earnedCash / cash;
				Assert.True(times == 2 || times == 3);
				Assert.Equal(cash * times, GamePlayManager.phasePoints.m_earnedCash);
				Game.Tap(Result + "BtnContinue", 1);
				Assert.Equal(6000 + cash * times, PersistentData.money);
			}, Player());
		}

		[Fact]
		public void OfferwallButtonsOpenTheirWallsAndCreditsArePaidAsGoldOrCash()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Game.Tap(UI + "BarUI/HUDGold/ImgBG/BtnGetMore");
				IronSource.StandInOfferwallCredits = 40;
				string said = Output(() => Game.Tap(Gold + "BtnOfferWall1", 10));
				Assert.Contains("offerwall IronSource Gold", said);
				Assert.Equal(60, PersistentData.gold);
				Tapjoy.StandInCurrencyName = "Cash";
				Tapjoy.StandInCurrencyBalance = 7000;
				said = Output(() => Game.Tap(Gold + "BtnOfferWall2", 10));
				Assert.Contains("offerwall Tapjoy Gold", said);
				Assert.Equal(8000, PersistentData.money);
				Assert.Equal(0, Tapjoy.StandInCurrencyBalance);
			}, Player());
		}

		[Fact]
		public void APurchasePaidByTheTestsOwnCallCreditsThePackAndRecordsIt()
		{
			string data = Game.InNewProcess(data =>
			{
				Game.Start(data);
				Game.Tap(UI + "BarUI/HUDMoney/ImgBG/BtnGetMore");
				Game.Tap(Cash + "GrpItemList/Viewport/Content/Item(Clone)[1]");
				UnityPurchaser.TestApprovesNextPurchase = true;
				Game.Tap(Cash + "BtnBuy", 10);
				Assert.Equal(101000, PersistentData.money);
				string said = Output(() => Game.Tap(Cash + "BtnBuy"));	// the approval was for one purchase
				Assert.Contains("billing cash00099: PurchasingUnavailable", said);
				Assert.Equal(101000, PersistentData.money);
			}, Player());
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Assert.Equal("cash00099", ItemManager.purchasedItems.list.Values.Single().productID);
				Assert.Equal(101000, PersistentData.money);
			}, data);
		}

		[Fact]
		public void SignInAndOutFromOptionsAndEndlessAndScoresAreReported()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Game.Tap(UI + "BarUI/BtnHUDOptions");
				Game.Tap(UI + "OptionUI/BtnGPGS");
				Assert.Equal("Connected", Game.Text(UI + "OptionUI/BtnGPGS/TxtLabel"));
				Assert.Equal(new long[] { 2 }, PlayGamesPlatform.StandInScores[MainManager1.boardID_HighLevel1]);
				Game.Tap(UI + "OptionUI/BtnGPGS");
				Assert.Equal("Disconnected", Game.Text(UI + "OptionUI/BtnGPGS/TxtLabel"));
				Assert.Equal(0, PersistentData.login1);
				Game.Tap(UI + "OptionUI/BtnConfirm");

				Game.Tap(UI + "MainUI1/BtnRanking");			// signed out: the sign-in popup first
				string said = Output(() => Game.Tap(UI + "PopupUI(Clone)/BtnConfirm"));
				Assert.True(Social.localUser.authenticated);
				Assert.Contains("leaderboard " + MainManager1.boardID_HighLevel1 + ": LocalPlayer 2", said);

				Game.Tap(UI + "MainUI1/BtnEndless");
				Game.Tap(UI + "EndlessUI/BtnGPGS");
				Assert.False(Social.localUser.authenticated);
				Game.Tap(UI + "EndlessUI/BtnGPGS");
				Assert.Equal("Connected", Game.Text(UI + "EndlessUI/BtnGPGS/TxtLabel"));
				Game.Tap(UI + "EndlessUI/BtnPlayNew", 60);
				GamePlayManager.instance.EndPhase(1);			// wave 1 won
				EngineHost.Run(30);
				Assert.Equal(1, PlayGamesPlatform.StandInScores[MainManager1.boardID_HighWaveEndless].Last());
				Assert.Equal(PersistentData.endlessBestScore1, PlayGamesPlatform.StandInScores[MainManager1.boardID_HighScoreEndless].Last());
				Assert.Equal(PersistentData.score, PlayGamesPlatform.StandInScores[MainManager1.boardID_HighScore1].Last());
			}, Player());
		}

		[Fact]
		public void SharingPaysFiveTimesAndRateOpensTheDefaultLink()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Assert.Equal(2, NonPlayManager.unlockEndlessLevel);		// RemoteSettings answers the code's defaults
				string said = Output(() => { for (int i = 0; i < 6; i++) Game.Tap(UI + "MainUI1/BtnShare", 20); });
				Assert.Equal(6, said.Split('\n').Count(l => l == "share " + NonPlayManager.shareTitleENG + ": Horror Zombie Shooting Game."));
				Assert.Equal(170, PersistentData.gold);
				Assert.False(Game.Find(UI + "MainUI1/BtnShare/txtAddGold").activeSelf);
				said = Output(() => Game.Tap(UI + "MainUI1/BtnRate"));
				Assert.Contains("url market://details?id=com.example.game1", said);
				Assert.True(PersistentData.isNoticeRate);
			}, Player());
		}
	}
}
