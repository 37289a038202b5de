// Builds, in code, the menu scene _Main_NonPlay the engine would load from its asset file:
// UIManager with its bar (BarUI1), the main screen (MainUI1), NonPlayManager and the services
// the menu calls. The other menu screens stand as empty objects for UIManager to switch.
using UnityEngine;
using UnityEngine.UI;
using static ZombieSlayer.SceneKit;

namespace ZombieSlayer
{
	static class MenuScene
	{
		public static void Build()
		{
			GameObject ui = Cnv("UIManager").gameObject;
			GameObject services = Go("Services");
			services.AddComponent<GPGSManager>();
			services.AddComponent<UnityPurchaser>();
			services.AddComponent<PurchaseManager1>();
			StartScenes.AudioObj();
			StartScenes.Messages(ui.transform);
			Events();

			Bar(ui.transform);
			UIManager um = ui.AddComponent<UIManager>();
			um.mainUI = Main(ui.transform);
			um.battleSelectUI1 = MenuScreens.BattleSelect1(ui.transform);
			um.battleSelectUI2 = MenuScreens.BattleSelect2(ui.transform);
			um.shopUI = MenuShop.Shop(ui.transform);
			um.deploymentUI = MenuScreens.Deployment(ui.transform);
			um.equipmentUI = MenuShop.Equipment(ui.transform);
			um.addRemainPlayUI = MenuScreens.AddRemainPlay(ui.transform);
			um.optionUI = MenuScreens.Option(ui.transform);
			um.endlessUI = MenuScreens.Endless(ui.transform);
			um.backBlack = Img("BackBlack", ui.transform).gameObject;
			GameObject lv = Ui("LevelUpUI", ui.transform);
			LevelUpUI lu = lv.AddComponent<LevelUpUI>();
			lu.txtLevel = Txt("TxtLevel", lv.transform);
			lu.txtEarnedHeath = Txt("TxtEarnedHeath", lv.transform);
			lu.txtEarnedGold = Txt("TxtEarnedGold", lv.transform);
			lu.txtEarnedCash = Txt("TxtEarnedCash", lv.transform);
			lu.BtnContinue = Btn("BtnContinue", lv.transform, "button_continue");
			um.levelUpUI = lu;
			GameObject nr = Ui("NoticeRate", ui.transform);
			NoticeRate n = nr.AddComponent<NoticeRate>();
			Txt("TxtTitle", nr.transform, "", "label_rate1_title");
			Txt("TxtMessage", nr.transform, "", "label_rate1_message");
			n.btnRate = Btn("BtnRate", nr.transform, "button_rate");
			n.btnCancel = Btn("BtnCancel", nr.transform, "button_cancel");
			um.noticeRate = n;

			GameObject npm = Go("NonPlayManager");
			npm.AddComponent<ToastMessage>();
			npm.AddComponent<NonPlayManager>();
		}

		/// <summary> The bar: level and XP, money, gold and plays, each with its add button; back and options. </summary>
		static void Bar(Transform parent)
		{
			GameObject bar = Ui("BarUI", parent);
			Transform lv = R("ImgBG", R("HUDLevel", bar.transform));
			Txt("Text", lv);
			Txt("TxtProgress", R("Fill Area", Sld("SldLifebar", lv).transform));
			foreach (string hud in new string[] { "HUDMoney", "HUDGold", "HUDRemainPlay" })
			{
				Transform bg = R("ImgBG", R(hud, bar.transform));
				Txt("Text", R("Fill Area", Sld("SldLifebar", bg).transform));
				Btn("BtnGetMore", bg);
			}
			Btn("BtnHUDBack", bar.transform);
			Btn("BtnHUDOptions", bar.transform);
			bar.AddComponent<BarUI1>();
		}

		/// <summary> The main screen, MainUI1: its buttons, tutorial hints and the daily reward. </summary>
		static GameObject Main(Transform parent)
		{
			GameObject go = Ui("MainUI1", parent);
			Transform t = go.transform;
			Btn("BtnSelect", t, "button_play");
			Btn("BtnEndless", t, "button_endless_mode");
			Btn("BtnShop", t, "button_shop");
			Btn("BtnEquipment", t, "button_equipment");
			Btn("BtnRate", t, "button_rate");
			Button share = Btn("BtnShare", t, "button_share");
			Img("Image", share.transform);
			Txt("txtAddGold", share.transform, "+30");
			Btn("BtnRanking", t, "button_ranking1");
			MainUI main = go.AddComponent<MainUI>();
			TutorialUI[] hints = Tutorials(t, "TutorialUI", new string[] { "enter_shop", "fight_zombies_for_survival" });
			main.m_tutorialUI1 = hints[0];
			main.m_tutorialUI2 = hints[1];

			main.dailyReward = MenuScreens.DailyReward(t);
			return go;
		}
	}
}
