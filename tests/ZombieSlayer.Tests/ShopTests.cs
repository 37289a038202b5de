using Xunit;
using ZombieSlayer;

namespace ZombieSlayer.Tests
{
	/// <summary>Jobs 11-14 and 16: the shop's tabs and the equipment screen, reached from the menu.</summary>
	public class ShopTests
	{
		const string Weapons = "UIManager/ShopUI/ShopWeaponUI1/";

		/// <summary>A returning player (tutorial done) with 200000 cash and 500 gold: the data folder.</summary>
		public static string Player()
		{
			return Game.InNewProcess(data =>
			{
				Game.Start(data);
				PersistentData.tutorialStep = 100;
				PersistentData.money = 200000;
				PersistentData.gold = 500;
				PersistentData.xpScore = 4600;	// level 2
				PersistentData.SaveBasicData();
			});
		}

		[Fact]
		public void Probe()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Game.Tap("UIManager/MainUI1/BtnShop");
			}, Player());
		}
	}
}
