/*
 * Drives the store, rewarded ads, offerwalls, leaderboard sign-in, share and rate buttons by
 * tapping named UI paths, each test in a new game process, then checks the saved currencies, the
 * purchase list and the text the services print. Player builds the save every test starts from,
 * and Game.Output captures what a tap prints. Where a test returns its data, a second process
 * reopens that save, so what it asserts must have been written out.
 */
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

		/// <summary>A returning player (level 2) with 1000 cash and 20 gold, the SMG in hand.</summary>
		static string Player()
		{
			// 4600 XP is level 2 by the XP table, and that level is the score the high level board
			// receives on sign-in.
			return Game.ReturningPlayer(1000, 20, 4600, true);
		}

		[Fact]
		public void RewardedAdsPayInTheShop()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Game.Tap(UI + "BarUI/HUDMoney/ImgBG/BtnGetMore");
				Game.Tap(Cash + "BtnWatchingAds", 10);		// the free pack "ad1" is selected first
				// Cash goes from 1000 to 6000, so the ad pack pays 5000.
				Assert.Equal(6000, PersistentData.money);
				Game.Tap(UI + "ShopUI/Tabs1/TabGold");
				Game.Tap(Gold + "BtnWatchingAds", 10);
				// Gold goes from 20 to 25; neither ad reward is written to the purchase list, as
				// the next line checks.
				Assert.Equal(25, PersistentData.gold);
				Assert.Empty(ItemManager.purchasedItems.list);
			}, Player());
		}

		[Fact]
		public void OfferwallButtonsOpenTheirWallsAndCreditsArePaidAsGoldOrCash()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				IronSource.StandInOfferwallCredits = 40;	// earned on the wall outside the game: the menu's poll pays them
				// Forty frames of the menu let its poll pay the credits, so gold goes from 20 to
				// 60.
				EngineHost.Run(40);
				Assert.Equal(60, PersistentData.gold);
				Game.Tap(UI + "BarUI/HUDGold/ImgBG/BtnGetMore");
				string said = Game.Output(() => Game.Tap(Gold + "BtnOfferWall1", 10));
				Assert.Contains("offerwall IronSource Gold", said);
				Tapjoy.StandInCurrencyName = "Cash";
				Tapjoy.StandInCurrencyBalance = 7000;
				said = Game.Output(() => Game.Tap(Gold + "BtnOfferWall2", 10));
				Assert.Contains("offerwall Tapjoy Gold", said);
				// The wall's currency is named Cash, so its 7000 go to money (1000 to 8000) and
				// its balance is spent down to 0.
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
				Game.Tap(Game.Item(Cash, 1));
				// Without this flag the store answers unpaid and nothing is credited, as the cash
				// tab test in ShopTests shows.
				UnityPurchaser.TestApprovesNextPurchase = true;
				Game.Tap(Cash + "BtnBuy", 10);
				// Pack 1 pays 100000: 1000 becomes 101000.
				Assert.Equal(101000, PersistentData.money);
			}, Player());
			// Reopening the saved data shows that the purchase record and the money were written
			// out.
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
				// Signing in reports the player's level, 2, to the high level board.
				Assert.Equal(new long[] { 2 }, PlayGamesPlatform.StandInScores[MainManager1.boardID_HighLevel]);
				Game.Tap(UI + "OptionUI/BtnGPGS");
				Assert.Equal("Disconnected", Game.Text(UI + "OptionUI/BtnGPGS/TxtLabel"));
				Assert.Equal(0, PersistentData.login1);
				Game.Tap(UI + "OptionUI/BtnConfirm");

				Game.Tap(UI + "MainUI1/BtnRanking");			// signed out: the sign-in popup first
				string said = Game.Output(() => Game.Tap(UI + "PopupUI(Clone)/BtnConfirm"));
				Assert.True(Social.localUser.authenticated);
				Assert.Contains("leaderboard " + MainManager1.boardID_HighLevel + ": LocalPlayer 2", said);

				Game.Tap(UI + "MainUI1/BtnEndless");
				Assert.Equal("Connected", Game.Text(UI + "EndlessUI/BtnGPGS/TxtLabel"));
				Game.Tap(UI + "BarUI/BtnHUDOptions");			// signed out in the options: the endless button follows
				Game.Tap(UI + "OptionUI/BtnGPGS");
				Game.Tap(UI + "OptionUI/BtnConfirm", 20);
				Assert.Equal("Disconnected", Game.Text(UI + "EndlessUI/BtnGPGS/TxtLabel"));
				UnityEngine.UI.Image frame = Game.Find(UI + "EndlessUI/BtnGPGS/ImgFrame2").GetComponent<UnityEngine.UI.Image>();
				// Four frames after the tap the pulse has begun, so the frame's alpha has dropped
				// below 1.
				Game.Tap(UI + "EndlessUI/BtnRanking", 4);
				float alpha = frame.color.a;
				Assert.True(alpha < 1);		// signed out: the sign-in button pulses
				Game.Tap(UI + "EndlessUI/BtnRanking", 0);		// pressed again: the pulse is not started over
				Assert.Equal(alpha, frame.color.a);
				Game.Tap(UI + "EndlessUI/BtnGPGS");
				Assert.True(Social.localUser.authenticated);
				Assert.Equal("Connected", Game.Text(UI + "EndlessUI/BtnGPGS/TxtLabel"));
			}, Player());
		}

		[Fact]
		public void SharingPaysFiveTimesAndRateOpensTheDefaultLink()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				string said = Game.Output(() =>
				{
					// One share, then leaving the menu at once; each of the five shares after it
					// is given 20 frames.
					Game.Tap(UI + "MainUI1/BtnShare", 1);
					Game.Tap(UI + "MainUI1/BtnShop");		// the menu left at once: its gold still comes
					Game.Tap(UI + "BarUI/BtnHUDBack");
					for (int i = 0; i < 5; i++) Game.Tap(UI + "MainUI1/BtnShare", 20);
				});
				Assert.Equal(6, said.Split('\n').Count(l => l == "share " + NonPlayManager.shareTitleENG + ": Horror Zombie Shooting Game."));
				// Gold goes from 20 to 170, 150 over the six shares, and the extra-gold label on
				// the share button is hidden afterwards.
				Assert.Equal(170, PersistentData.gold);
				Assert.False(Game.Find(UI + "MainUI1/BtnShare/txtAddGold").activeSelf);
				said = Game.Output(() => Game.Tap(UI + "MainUI1/BtnRate"));
				Assert.Contains("url market://details?id=com.example.game1", said);
				// Opening the rate link sets isNoticeRate.
				Assert.True(PersistentData.isNoticeRate);
			}, Player());
		}
	}
}
