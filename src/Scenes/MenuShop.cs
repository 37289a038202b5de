// Builds, in code, the shop (ShopUI) and equipment (EquipmentUI) screens of the menu scene the
// engine would load from its asset file, with the list items they instantiate.
using UnityEngine;
using UnityEngine.UI;
using static ZombieSlayer.SceneKit;

namespace ZombieSlayer
{
	static class MenuShop
	{
		/// <summary>
		/// ShopUI: the tabs Weapons, Squads, Items, Cash and Gold over their screens, the upgrade
		/// pages the first two open, and the links to the equipment screen.
		/// </summary>
		public static GameObject Shop(Transform parent)
		{
			GameObject go = Ui("ShopUI", parent);
			Transform t = go.transform;
			// A single item template serves all five shop lists; it is whatever Load returns for
			// the path that Item was just registered under.
			GameObject item = Prefab("Prefabs/UI/GripSlideItem1", Item);

			// The two upgrade pages are built first, so that the weapon and member screens can
			// point m_upgradeUI at them and ShopUI can collect both in UIs at the end.
			GameObject upW = Ui("UpgradeWeaponUI", t);
			// Detail takes comma-separated names, so this call makes ten Texts and six Sliders
			// under Detail/Explanation.
			Detail(upW.transform, "TextSpeed,TextClip,TextDamage,TextAccuracy,TextRecoil,TextSpeedUp,TextClipUp,TextDamageUp,TextAccuracyUp,TextRecoilUp",
				"SlideDamage,SlideAccuracy,SlideRecoil,SlideDamageUp,SlideAccuracyUp,SlideRecoilUp");
			UpgradeWeaponUI uw = upW.AddComponent<UpgradeWeaponUI>();
			// Progresses and HProgresses are each five pips, Pip1 to Pip5.
			uw.m_UpgradeProgresses = Pips("Progresses", upW.transform);
			uw.m_HUpgradeProgresses = Pips("HProgresses", upW.transform);
			BuyButtons(upW.transform, "button_upgrade");

			GameObject upM = Ui("UpgradeMemberUI", t);
			Detail(upM.transform, "TextSkill,TextSkillUp,TextMentality,TextMentalityUp", "SlideMentality,SlideSkill,SlideMentalityUp,SlideSkillUp");
			UpgradeMemberUI um = upM.AddComponent<UpgradeMemberUI>();
			um.m_UpgradeProgresses = Pips("Progresses", upM.transform);
			um.m_HUpgradeProgresses = Pips("HProgresses", upM.transform);
			BuyButtons(upM.transform, "button_upgrade");

			GameObject weapons = Ui("ShopWeaponUI1", t);
			Detail(weapons.transform, "TextSpeed,TextClip,TextAmmo", "SlideDamage,SlideAccuracy,SlideRecoil");
			List(weapons.transform, item);
			BuyButtons(weapons.transform, "button_buy");
			// Besides the shared pair of buy buttons, the weapon screen gets an ammo button and a
			// link to its upgrade page.
			Btn2("BtnAmmo", weapons.transform, "button_ammo");
			Btn("BtnUpgrade", weapons.transform, "button_upgrade");
			ShopWeaponUI1 sw = weapons.AddComponent<ShopWeaponUI1>();
			sw.m_upgradeUI = upW;
			sw.m_UpgradeProgresses = Pips("Progresses", weapons.transform);
			// The three hints are assigned by index, so the order of the keys here decides which
			// field gets which hint.
			TutorialUI[] hints = Tutorials(weapons.transform, "TutorialUI", new string[] { "select_gun", "buy_this_gun", "recruit_squad_members" });
			sw.m_tutorialUI1 = hints[0]; sw.m_tutorialUI2 = hints[1]; sw.m_tutorialUI3 = hints[2];

			GameObject members = Ui("ShopMemberUI1", t);
			Detail(members.transform, "TextBasicWeapon", "SlideMentality,SlideSkill");
			List(members.transform, item);
			// The member screen's buy pair uses the btn_recruit key instead of button_buy.
			BuyButtons(members.transform, "btn_recruit");
			Btn("BtnUpgrade", members.transform, "button_upgrade");
			ShopMemberUI1 sm = members.AddComponent<ShopMemberUI1>();
			sm.m_upgradeUI = upM;
			sm.m_UpgradeProgresses = Pips("Progresses", members.transform);
			hints = Tutorials(members.transform, "TutorialUI", new string[] { "select_squad_members", "recruit_to_fight_together", "eqiup_gun" });
			sm.m_tutorialUI1 = hints[0]; sm.m_tutorialUI2 = hints[1]; sm.m_tutorialUI3 = hints[2];

			GameObject items = Ui("ShopItemsUI1", t);
			List(items.transform, item);
			BuyButtons(items.transform, "button_buy");
			ShopItemsUI1 si = items.AddComponent<ShopItemsUI1>();
			si.imgGrenade = Spr("grenade");
			si.imgArmor = Spr("armor");

			GameObject cash = Packs("ShopMoneyUI1", t, item);
			// The ten pack images are cash1 to cash10, made by Sprites.
			cash.AddComponent<ShopMoneyUI1>().images = Sprites("cash", 10);
			GameObject gold = Packs("ShopGoldUI1", t, item);
			// Both offer-wall buttons share one key, and only the second one carries a
			// ProgressCircular1 with a back image and two progress images.
			Btn("BtnOfferWall1", gold.transform, "butto_get_free_gold");
			GameObject wall = Btn("BtnOfferWall2", gold.transform, "butto_get_free_gold").gameObject;
			ProgressCircular1 pc = Ui("ProgressCircular1", wall.transform).AddComponent<ProgressCircular1>();
			pc.m_imageBack = Img("ImageBack", pc.transform);
			pc.m_imageProgress1 = Img("ImageProgress1", pc.transform);
			pc.m_imageProgress2 = Img("ImageProgress2", pc.transform);
			gold.AddComponent<ShopGoldUI1>().images = Sprites("gold", 10);

			// Each tab string is a button name and a language key split at '|', and it is paired
			// by index with the body it shows: TabWeapon with weapons, through TabGold with gold.
			Tabs(t, new string[] { "TabWeapon|weapons1", "TabMember|member1", "TabItems|items1", "TabCash|cash1", "TabGold|gold1" },
				new GameObject[] { weapons, members, items, cash, gold });
			// BtnEquipment and TabEquipment both lead to the equipment screen under the same key.
			Btn("BtnEquipment", t, "button_equipment");
			Btn("TabEquipment", t, "button_equipment");
			go.AddComponent<ShopUI>().UIs = new GameObject[] { upW, upM };
			return go;
		}

		/// <summary>
		/// EquipmentUI: the owned guns, the Player tab (two hands) and the Squads tab (a gun for
		/// each soldier), and the links to the shop.
		/// </summary>
		public static GameObject Equipment(Transform parent)
		{
			GameObject go = Ui("EquipmentUI", parent);
			Transform t = go.transform;
			// The list of owned guns registers and loads the same template path that the shop
			// uses.
			List(t, Prefab("Prefabs/UI/GripSlideItem1", Item));

			GameObject player = Ui("EquipmentPlayerUI", t);
			// There are two hand slots, Slot1 and Slot2, each with its hand image and with Equip
			// and Remove buttons numbered to match.
			for (int i = 1; i <= 2; i++)
			{
				Transform slot = R("Slot" + i, player.transform);
				Img("Image", Img("imgHand" + i, slot).transform);
				Btn("BtnEquip" + i, slot, "button_equip");
				Btn("BtnRemove" + i, slot);
			}
			EquipmentPlayerUI pu = player.AddComponent<EquipmentPlayerUI>();
			TutorialUI[] hints = Tutorials(player.transform, "TutorialUI", new string[] { "select_gun", "eqiup_gun1", "equip_gun_to_squads" });
			pu.m_tutorialUI1 = hints[0]; pu.m_tutorialUI2 = hints[1]; pu.m_tutorialUI3 = hints[2];

			GameObject member = Ui("EquipmentMemberUI", t);
			// The soldier list uses GripSlideButton1 with the ItemButton template, whose items
			// carry their own Equip and Remove buttons.
			GripSlideButton1 grip = Ui("GrpItemList", member.transform).AddComponent<GripSlideButton1>();
			R("Content", R("Viewport", grip.transform));
			grip.itemPrefab = Prefab("Prefabs/UI/GripSlideItemButton1", ItemButton);
			EquipmentMemberUI mu = member.AddComponent<EquipmentMemberUI>();
			hints = Tutorials(member.transform, "TutorialUI", new string[] { "select_gun", "equip_gun_to_squads", "equip_gun_to_squads1" });
			mu.m_tutorialUI1 = hints[0]; mu.m_tutorialUI2 = hints[1]; mu.m_tutorialUI3 = hints[2];

			Tabs(t, new string[] { "TabPlayer|player1", "TabMember|member1" }, new GameObject[] { player, member });
			Btn("BtnShop", t, "button_shop");
			Btn("TabShop", t, "button_shop");
			go.AddComponent<EquipmentUI>();
			return go;
		}

		static GameObject Prefab(string path, System.Func<GameObject> build)
		{
			// The builder is registered under the path, and the template returned is whatever Load
			// gives back for that same path.
			EngineHost.RegisterPrefab(path, build);
			return Load(path);
		}

		/// <summary> A list item: icon, label, and the bought, selected, equiped, badge and lock marks. </summary>
		static GameObject Item()
		{
			// A null parent leaves the template at the root instead of under a screen.
			Button b = Btn("Item", null);
			Transform t = b.transform;
			GripSlideItem1 it = b.gameObject.AddComponent<GripSlideItem1>();
			it.imgIcon = Img("ImgIcon", t);
			it.label = Txt("TxtLabel", t, "", "").GetComponent<SetLanguage1>();
			it.txtBought = Txt("TxtBought", t);
			it.imgBought = Img("ImgBought", t);
			it.imgSelected = Img("ImgSelected", t);
			it.imgEquiped = Img("ImgEquiped", t);
			Txt("Text", it.imgEquiped.transform, "", "label_equiped");
			it.imgEtc1 = Img("ImgEtc1", t);
			Txt("Text", it.imgEtc1.transform, "", "");
			it.imgLocked = Img("ImgLocked", t);
			// All six marks start hidden, so a fresh item shows only its icon and label.
			foreach (Component c in new Component[] { it.txtBought, it.imgBought, it.imgSelected, it.imgEquiped, it.imgEtc1, it.imgLocked })
				c.gameObject.SetActive(false);
			return b.gameObject;
		}

		/// <summary> A soldier's item: its icon and label, its gun's icon, Equip and Remove. </summary>
		static GameObject ItemButton()
		{
			GameObject go = Ui("Member", null);
			((RectTransform)go.transform).sizeDelta = new Vector2(160, 200);
			// Every soldier item has a fixed size of 160 by 200.
			GripSlideItemButton1 it = go.AddComponent<GripSlideItemButton1>();
			it.imgIcon1 = Img("ImgIcon1", go.transform);
			it.imgIcon2 = Img("ImgIcon2", go.transform);
			it.label = Txt("TxtLabel", go.transform, "", "").GetComponent<SetLanguage1>();
			it.button1 = Btn("BtnEquip", go.transform, "button_equip");
			it.button2 = Btn("BtnRemove", go.transform);
			return go;
		}

		static void List(Transform parent, GameObject item)
		{
			GripSlide1 grip = Ui("GrpItemList", parent).AddComponent<GripSlide1>();
			// Only name/Viewport/Content is made here, as the parent for the items made from the
			// template.
			R("Content", R("Viewport", grip.transform));
			grip.itemPrefab = item;
		}

		/// <summary> Detail: ImageItem, and the named Texts and Sliders under Explanation. </summary>
		static void Detail(Transform parent, string texts, string sliders)
		{
			Transform d = R("Detail", parent);
			Img("ImageItem", d);
			Transform e = R("Explanation", d);
			// Splitting on ',' makes one object per name, so "TextSkill,TextSkillUp" gives
			// TextSkill and TextSkillUp.
			foreach (string n in texts.Split(',')) Txt(n, e);
			foreach (string n in sliders.Split(',')) Sld(n, e);
		}

		static GameObject[] Pips(string name, Transform parent)
		{
			Transform p = R(name, parent);
			// The pips are always five, Pip1 to Pip5, returned in that order.
			GameObject[] pips = new GameObject[5];
			for (int i = 0; i < 5; i++) pips[i] = Img("Pip" + (i + 1), p).gameObject;
			return pips;
		}

		static void BuyButtons(Transform parent, string key)
		{
			// Both buy buttons carry the same key.
			Btn2("BtnBuy1", parent, key);
			Btn2("BtnBuy2", parent, key);
		}

		/// <summary> A pack list: the items, BtnBuy with its original price, BtnWatchingAds. </summary>
		static GameObject Packs(string name, Transform parent, GameObject item)
		{
			GameObject go = Ui(name, parent);
			List(go.transform, item);
			// txtOriginalCost is placed inside BtnBuy, and ImageEtc inside BtnWatchingAds.
			Txt("txtOriginalCost", Btn2("BtnBuy", go.transform).transform);
			Img("ImageEtc", Btn2("BtnWatchingAds", go.transform, "button_watching_ad").transform);
			return go;
		}

		static Sprite[] Sprites(string name, int count)
		{
			Sprite[] s = new Sprite[count];
			// Names count from 1, so Sprites("gold", 10) asks Spr for gold1 to gold10.
			for (int i = 0; i < count; i++) s[i] = Spr(name + (i + 1));
			return s;
		}

		static void Tabs(Transform parent, string[] tabs, GameObject[] bodies)
		{
			GameObject go = Ui("Tabs1", parent);
			Tabs1 t = go.AddComponent<Tabs1>();
			// Tabs and bodies are matched by index, so bodies needs at least as many entries as
			// tabs.
			t.items = new Tabs1.Item[tabs.Length];
			for (int i = 0; i < tabs.Length; i++)
			{
				string[] f = tabs[i].Split('|');
				t.items[i] = new Tabs1.Item();
				t.items[i].m_tab = Btn(f[0], go.transform, f[1]).transform;
				t.items[i].m_body = bodies[i].transform;
			}
		}
	}
}
