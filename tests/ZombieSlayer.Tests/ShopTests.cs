/*
 * Drives the shop's weapon, member, item, cash and gold tabs and the equipment screen by tapping
 * named UI paths, then checks money, gold, owned items and the labels the screens show. Every test
 * starts from the save Player builds; the path constants join into full object paths, and
 * Game.Item picks a list entry by its index on a tab. Where a test returns its data, a second
 * process reopens that save and checks that the purchases, upgrades and equipment were kept.
 */
using Xunit;
using ZombieSlayer;

namespace ZombieSlayer.Tests
{
	/// <summary>Jobs 11-14 and 16: the shop's tabs and the equipment screen, reached from the menu.</summary>
	public class ShopTests
	{
		const string Shop = "UIManager/ShopUI/";
		const string Guns = Shop + "ShopWeaponUI1/";
		const string Squad = Shop + "ShopMemberUI1/";
		const string Items = Shop + "ShopItemsUI1/";
		const string Equip = "UIManager/EquipmentUI/";
		const string Popup = "UIManager/PopupUI(Clone)/";

		/// <summary>A returning player (tutorial done, level 2) with 200000 cash and 500 gold.</summary>
		static string Player()
		{
			// 4600 XP is level 2, below the level 3 the heavy pistol needs, and 200000 cash covers
			// every cash price tried here.
			return Game.ReturningPlayer(200000, 500, 4600, false);
		}

		/// <summary>
		/// The path names the Member(Clone) entry; in these tests Rebel1 is the one soldier
		/// recruited, so it is that soldier's button.
		/// </summary>
		static string Soldier(string button)
		{
			return Equip + "EquipmentMemberUI/GrpItemList/Viewport/Content/Member(Clone)/" + button;
		}

		[Fact]
		public void WeaponsShopBuysAGunItsAmmoAndAnUpgrade()
		{
			string data = Game.InNewProcess(data =>
			{
				Game.Start(data);
				Game.Tap("UIManager/MainUI1/BtnShop");
				// Entry 1 on the weapon tab is the revolver, priced at 5000 cash.
				Game.Tap(Game.Item(Guns, 1));
				Assert.Equal("5,000", Game.Text(Guns + "BtnBuy1/Costs/Cost1/Text"));
				Game.Tap(Guns + "BtnBuy1");
				Assert.Equal(195000, PersistentData.money);
				Assert.Equal("1", Game.Text(Game.Item(Guns, 1) + "/TxtBought"));
				Game.Tap(Guns + "BtnAmmo");			// a clip's price (6 x 2) for three clips
				// Three clips at 6 x 2 cost 12, so 195000 becomes 194988, and the gun's ammo then
				// shows 78.
				Assert.Equal(194988, PersistentData.money);
				Assert.Equal("78", Game.Text(Guns + "Detail/Explanation/TextAmmo"));
				Game.Tap(Guns + "BtnUpgrade");
				Assert.True(Game.Active(Shop + "UpgradeWeaponUI"));
				Assert.Equal("+ 4", Game.Text(Shop + "UpgradeWeaponUI/Detail/Explanation/TextDamageUp"));
				Game.Tap(Shop + "UpgradeWeaponUI/BtnBuy1");
				// The first upgrade costs 7000 (194988 to 187988) and lifts the shown damage to
				// 39.
				Assert.Equal(187988, PersistentData.money);
				Assert.Equal("39", Game.Text(Shop + "UpgradeWeaponUI/Detail/Explanation/TextDamage"));
			}, Player());
			// Reopened from the saved data, the revolver keeps its 78 rounds and upgrade level 1,
			// and the money stays at 187988.
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				OwnedWeapons.Item revolver = ItemManager.ownedWeapons.GetItemByModelKey("arms@revolver");
				Assert.Equal(78, revolver.ammo);
				Assert.Equal(1, revolver.upgradeLevel);
				Assert.Equal(187988, PersistentData.money);
			}, data);
		}

		[Fact]
		public void WeaponsShopRefusesShortCashAndLockedGunsAndSellsGoldGunsAtTheirLevel()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				// One below the revolver's 5000, so the buy is refused and nothing changes.
				PersistentData.money = 4999;
				Game.Tap("UIManager/MainUI1/BtnShop");
				Game.Tap(Game.Item(Guns, 1));
				Game.Tap(Guns + "BtnBuy1");
				Assert.StartsWith("Cash is not Sufficient.", Game.Text(Popup + "TextMessage"));
				Assert.Equal(4999, PersistentData.money);
				Assert.False(ItemManager.ownedWeapons.ContainWeapon("arms@revolver"));
				Game.Tap(Popup + "BtnConfirm");		// Yes: to the cash tab
				Assert.True(Game.Active(Shop + "ShopMoneyUI1"));

				Game.Tap(Shop + "Tabs1/TabWeapon");
				Game.Tap(Game.Item(Guns, 3));				// the heavy pistol: level 3
				Assert.True(Game.Active(Game.Item(Guns, 3) + "/ImgLocked"));
				Assert.False(Game.Find(Guns + "BtnBuy1").GetComponent<UnityEngine.UI.Button>().interactable);

				PersistentData.xpScore = 1000000;	// level 14 and more: the RPG sells for gold
				Game.Tap(Shop + "Tabs1/TabItems");
				// Leaving the tab and coming back draws the list again with the raised level,
				// which unlocks the RPG.
				Game.Tap(Shop + "Tabs1/TabWeapon");
				Game.Tap(Game.Item(Guns, 12));
				Game.Tap(Guns + "BtnBuy1");
				// The RPG costs 150 gold: 500 becomes 350.
				Assert.Equal(350, PersistentData.gold);
				Assert.True(ItemManager.ownedWeapons.ContainWeapon("arms@rpg"));
			}, Player());
		}

		[Fact]
		public void SquadShopRecruitsOnceAndUpgradesByTheLevelTable()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Game.Tap("UIManager/MainUI1/BtnShop");
				Game.Tap(Shop + "Tabs1/TabMember");
				Game.Tap(Squad + "BtnBuy1");
				// Recruiting Rebel1 costs 8000 cash; after it the buy button is disabled, so a
				// soldier is recruited only once.
				Assert.Equal(192000, PersistentData.money);
				Assert.True(ItemManager.ownedSoldiers.ContainSoldier("Rebel1"));
				Assert.False(Game.Find(Squad + "BtnBuy1").GetComponent<UnityEngine.UI.Button>().interactable);
				Game.Tap(Squad + "BtnUpgrade");
				Assert.Equal("50", Game.Text(Shop + "UpgradeMemberUI/BtnBuy2/Costs/Cost1/Text"));
				Game.Tap(Shop + "UpgradeMemberUI/BtnBuy2");
				// A gold upgrade costs 50 at this level: 500 becomes 450, and the skill shown
				// rises to 44.
				Assert.Equal(450, PersistentData.gold);
				Assert.Equal(1, ItemManager.ownedSoldiers.GetItemByModelKey("Rebel1").upgradeLevel);
				Assert.Equal("44", Game.Text(Shop + "UpgradeMemberUI/Detail/Explanation/TextSkill"));
				// With 100 cash the cash upgrade is refused and the level stays at 1.
				PersistentData.money = 100;
				Game.Tap(Shop + "UpgradeMemberUI/BtnBuy1");
				Assert.StartsWith("Cash is not Sufficient.", Game.Text(Popup + "TextMessage"));
				Assert.Equal(1, ItemManager.ownedSoldiers.GetItemByModelKey("Rebel1").upgradeLevel);
				// Four more gold upgrades take Rebel1 from level 1 to 5.
				for (int i = 0; i < 4; i++) Game.Tap(Shop + "UpgradeMemberUI/BtnBuy2");
				Assert.Equal(5, ItemManager.ownedSoldiers.GetItemByModelKey("Rebel1").upgradeLevel);
				Assert.Equal(0, Game.Find(Shop + "UpgradeMemberUI/Detail/Explanation/SlideSkillUp").GetComponent<UnityEngine.UI.Slider>().value);	// the top level: no next level to preview
			}, Player());
		}

		[Fact]
		public void ItemsShopSellsGrenadesAndArmourAtADoublingPrice()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Game.Tap("UIManager/MainUI1/BtnShop");
				Game.Tap(Shop + "Tabs1/TabItems");
				Game.Tap(Items + "BtnBuy1");
				// The first item is grenades: one buy brings the bomb count to 6 for 5 gold (500
				// to 495).
				Assert.Equal(6, PersistentData.ownedBombCount);
				Assert.Equal(495, PersistentData.gold);
				Game.Tap(Game.Item(Items, 1));
				// Two armour buys cost 300 in all, so 495 becomes 195 and the capacity reaches
				// 200.
				Game.Tap(Items + "BtnBuy1");
				Game.Tap(Items + "BtnBuy1");
				Assert.Equal(200, PersistentData.armorCapacity);
				Assert.Equal(195, PersistentData.gold);	// 100, then 200
				Assert.Equal("400", Game.Text(Items + "BtnBuy1/Costs/Cost1/Text"));
				// The next price, 400, is above the 195 gold left, so the capacity stays at 200
				// and the shortage popup opens.
				Game.Tap(Items + "BtnBuy1");
				Assert.Equal(200, PersistentData.armorCapacity);
				Game.Tap(Popup + "BtnConfirm");		// Yes: to the gold tab
				Assert.True(Game.Active(Shop + "ShopGoldUI1"));
			}, Player());
		}

		[Fact]
		public void CashAndGoldTabsListTheirPacksAndTheStoreAnswersUnpaid()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Game.Tap("UIManager/BarUI/HUDMoney/ImgBG/BtnGetMore");	// to the cash tab
				Assert.Equal("Free!", Game.Text(Game.Item(Shop + "ShopMoneyUI1/", 0) + "/TxtLabel"));
				Assert.Equal("30,000,000", Game.Text(Game.Item(Shop + "ShopMoneyUI1/", 9) + "/TxtLabel"));
				// Pack 1 is the 0.99 pack; with no approval flag set the store answers unpaid, so
				// money stays at 200000 and no purchase is recorded.
				Game.Tap(Game.Item(Shop + "ShopMoneyUI1/", 1));
				Assert.Equal("$0.99", Game.Text(Shop + "ShopMoneyUI1/BtnBuy/Costs/Cost1/Text"));
				Game.Tap(Shop + "ShopMoneyUI1/BtnBuy");
				Assert.Equal(200000, PersistentData.money);
				Game.Tap(Shop + "Tabs1/TabGold");
				// Entry 9 is the largest gold pack, 30000 gold at 99.99; buying it also leaves
				// gold at 500.
				Game.Tap(Game.Item(Shop + "ShopGoldUI1/", 9));
				Assert.Equal("30,000", Game.Text(Game.Item(Shop + "ShopGoldUI1/", 9) + "/TxtLabel"));
				Assert.Equal("$99.99", Game.Text(Shop + "ShopGoldUI1/BtnBuy/Costs/Cost1/Text"));
				Game.Tap(Shop + "ShopGoldUI1/BtnBuy");
				Assert.Equal(500, PersistentData.gold);
				Assert.Empty(ItemManager.purchasedItems.list);
			}, Player());
		}

		[Fact]
		public void EquipmentPutsASpareGunInAHandOrWithASoldierAndTakesItBack()
		{
			string data = Game.InNewProcess(data =>
			{
				Game.Start(data);
				Game.Tap("UIManager/MainUI1/BtnShop");
				Game.Tap(Game.Item(Guns, 1));
				Game.Tap(Guns + "BtnBuy1");
				Game.Tap(Shop + "Tabs1/TabMember");
				Game.Tap(Squad + "BtnBuy1");
				Game.Tap(Shop + "BtnEquipment");
				EquipedWeapons hands = PersistentData.itemManager.equipedWeapons;
				// Entry 1 is the spare revolver; putting it in slot 2 (index 1 of hands) uses the
				// only copy, so its bought count drops to 0.
				Game.Tap(Game.Item(Equip, 1));
				Game.Tap(Equip + "EquipmentPlayerUI/Slot2/BtnEquip2");
				Assert.Equal("arms@revolver", hands.GetItem(1).oWeapon.modelKey);
				Assert.Equal("0", Game.Text(Game.Item(Equip, 1) + "/TxtBought"));
				Game.Tap(Equip + "Tabs1/TabMember");
				Game.Tap(Soldier("BtnEquip"));		// no spare revolver left
				OwnedSoldiers.Item rebel = ItemManager.ownedSoldiers.GetItemByModelKey("Rebel1");
				Assert.Null(rebel.ownedWeapon);
				Game.Tap(Equip + "Tabs1/TabPlayer");
				// Taking it out of the hand frees the revolver for the soldier.
				Game.Tap(Equip + "EquipmentPlayerUI/Slot2/BtnRemove2");
				Assert.Null(hands.GetItem(1));
				Game.Tap(Equip + "Tabs1/TabMember");
				Game.Tap(Game.Item(Equip, 0));			// the SMG is Rebel1's own gun
				Game.Tap(Soldier("BtnEquip"));
				Assert.Null(rebel.ownedWeapon);
				Game.Tap(Game.Item(Equip, 1));
				Game.Tap(Soldier("BtnEquip"));
				Assert.Equal("arms@revolver", rebel.ownedWeapon.modelKey);
			}, Player());
			// The second process reopens the save to check that the soldier kept the revolver,
			// then takes it back and opens the shop from the equipment screen.
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				Assert.Equal("arms@revolver", ItemManager.ownedSoldiers.GetItemByModelKey("Rebel1").ownedWeapon.modelKey);
				Game.Tap("UIManager/MainUI1/BtnEquipment");
				Game.Tap(Equip + "Tabs1/TabMember");
				Game.Tap(Soldier("BtnRemove"));
				Assert.Null(ItemManager.ownedSoldiers.GetItemByModelKey("Rebel1").ownedWeapon);
				Game.Tap(Equip + "TabShop");
				Assert.True(Game.Active("UIManager/ShopUI"));
			}, data);
		}
	}
}
