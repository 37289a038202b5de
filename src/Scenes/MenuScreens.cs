// Builds, in code, the menu screens of _Main_NonPlay the engine would load from its asset file:
// the campaign, stage and squad lists, endless mode, options, plays and the daily reward.
using UnityEngine;
using UnityEngine.UI;
using static ZombieSlayer.SceneKit;

namespace ZombieSlayer
{
	static class MenuScreens
	{
		/// <summary>
		/// A GripSlide1 list: Viewport/Content with its layout, and the item it clones (kept under
		/// an inactive Prefab object, as a prefab asset would be).
		/// </summary>
		public static GripSlide1 List(string name, Transform parent, bool vertical)
		{
			GameObject go = Ui(name, parent);
			RectTransform content = R("Content", R("Viewport", go.transform));
			// A vertical list lays its items out in a grid and any other list in one horizontal
			// row; BattleSelect1 asks for the row, while BattleSelect2 and Deployment ask for the
			// grid.
			if (vertical) content.gameObject.AddComponent<GridLayoutGroup>();
			else content.gameObject.AddComponent<HorizontalLayoutGroup>();
			// The ScrollRect scrolls name/Viewport/Content, and GripSlide1 receives the item
			// template through itemPrefab at the end of the method.
			go.AddComponent<ScrollRect>().content = content;
			GripSlide1 gs = go.AddComponent<GripSlide1>();
			GameObject holder = Ui("Prefab", go.transform);
			// Deactivating the holder keeps the template item and all its children from showing as
			// a live list entry while it sits in the scene.
			holder.SetActive(false);
			GameObject item = Btn("Item", holder.transform).gameObject;
			GripSlideItem1 gi = item.AddComponent<GripSlideItem1>();
			gi.imgIcon = Img("ImgIcon", item.transform);
			gi.imgIcon2 = Img("ImgIcon2", item.transform);
			gi.label = Txt("TxtLabel", item.transform, "", "").GetComponent<SetLanguage1>();
			gi.imgSelected = Img("ImgSelected", item.transform);
			gi.imgLocked = Img("ImgLocked", item.transform);
			gi.m_progress = R("Progress", item.transform);
			// Progress holds three images, Image1 to Image3, and the two sprites give an image a
			// half or a full look.
			for (int i = 1; i <= 3; i++) Img("Image" + i, gi.m_progress);
			gi.m_progressImages = new Sprite[] { Spr("progress_half"), Spr("progress_full") };
			gs.itemPrefab = item;
			return gs;
		}

		/// <summary>
		/// Both battle-select screens share this pair of links to the shop and equipment screens,
		/// with their language keys.
		/// </summary>
		static void ShopEquipButtons(Transform t)
		{
			Btn("BtnShop", t, "button_shop");
			Btn("BtnEquipment", t, "button_equipment");
		}

		public static GameObject BattleSelect1(Transform parent)
		{
			GameObject go = Ui("BattleSelectUI1", parent);
			List("GrpItemList", go.transform, false);
			Btn("BtnSelect", go.transform, "button_select");
			ShopEquipButtons(go.transform);
			// The three sprites are week1 to week3, in that order.
			go.AddComponent<BattleSelectUI1>().Images = new Sprite[] { Spr("week1"), Spr("week2"), Spr("week3") };
			return go;
		}

		public static GameObject BattleSelect2(Transform parent)
		{
			GameObject go = Ui("BattleSelectUI2", parent);
			Transform t = go.transform;
			// The title text is kept so that BattleSelectUI2 can change it through m_textTitle.
			SetLanguage1 title = Txt("TxtTitle", t, "", "").GetComponent<SetLanguage1>();
			List("GrpItemList2", t, true);
			Transform detail = R("Detail", t);
			Txt("TxtMission", detail, "", "label_mission1");
			// txtSub1 is placed under the TextMission text, not directly under Detail.
			Txt("txtSub1", Txt("TextMission", detail).transform, "", "");
			Txt("TxtMaxDeployment", detail, "", "label_max_deployment");
			Txt("TextMaxDeployment", detail);
			Txt("TxtDifficulty", detail, "", "label_difficulty");
			Sld("SlideDifficulty", detail);
			Transform reward = R("Reward", detail);
			Txt("TxtRewards", reward, "", "label_rewards");
			// This gives ImageMoney with TextMoney, and ImageGold with TextGold, under Reward.
			foreach (string s in new string[] { "Money", "Gold" })
			{
				Img("Image" + s, reward);
				Txt("Text" + s, reward);
			}
			Btn("BtnSelect", t, "button_select");
			ShopEquipButtons(t);
			go.AddComponent<BattleSelectUI2>().m_textTitle = title;
			return go;
		}

		public static GameObject Deployment(Transform parent)
		{
			GameObject go = Ui("DeploymentUI", parent);
			Transform t = go.transform;
			Txt("TxtTitle", t, "", "label_deployment");
			Txt("TextCount", t);
			Txt("TxtMaxDeployment", t, "", "label_max_deployment");
			Txt("TextCount1", t);
			List("GrpItemList2", t, true);
			Btn("BtnPlay", t, "button_play1");
			Btn("BtnCancel", t, "button_cancel");
			go.AddComponent<DeploymentUI1>();
			return go;
		}

		/// <summary> The sign-in button: its label and the connected and disconnected frames. </summary>
		static Button Gpgs(Transform parent)
		{
			// The button starts with the disconnected label, and ImgFrame and ImgFrame2 are its
			// two frames.
			Button b = Btn("BtnGPGS", parent, "button_disconnected");
			Img("ImgFrame", b.transform);
			Img("ImgFrame2", b.transform);
			return b;
		}

		public static GameObject Endless(Transform parent)
		{
			GameObject go = Ui("EndlessUI", parent);
			Transform t = go.transform;
			EndlessUI e = go.AddComponent<EndlessUI>();
			Txt("TxtTitle", t, "", "label_endless_mode");
			Txt("TxtHighestWave", t, "", "label_highest_wave");
			e.txtBestWave = Txt("TxtBestWave", t);
			Txt("TxtHighestScore", t, "", "label_highest_score");
			e.txtBestScore = Txt("TxtBestScore", t);
			e.btnPlayNew = Btn("BtnPlayNew", t, "button_endless_playNew");
			e.btnPlaySaved = Btn("BtnPlaySaved", t, "button_endless_playSaved");
			// lngPlaySaved is the SetLanguage1 found on BtnPlaySaved or its children, so EndlessUI
			// can change that button's label.
			e.lngPlaySaved = e.btnPlaySaved.GetComponentInChildren<SetLanguage1>();
			e.btnRanking = Btn("BtnRanking", t, "button_score_ranking");
			e.btnWaveRanking = Btn("BtnWaveRanking", t, "button_wave_ranking");
			e.btnGPGS = Gpgs(t);
			e.btnGameCenter = Btn("BtnGameCenter", t, "label_gamecenter2");
			e.txtGPGS = Txt("TxtGPGS", t, "", "label_gpgs1");
			e.txtGameCenter = Txt("TxtGameCenter", t, "", "label_gamecenter1");
			Transform rewards = R("Rewards", t);
			Txt("TxtRewards", rewards, "", "label_rewards");
			// There are four reward rows, Reward0 to Reward3, and rewardWaves[i] and rewardVals[i]
			// are the wave and gold texts of the same row.
			e.rewardWaves = new Text[4];
			e.rewardVals = new Text[4];
			for (int i = 0; i < 4; i++)
			{
				Transform r = R("Reward" + i, rewards);
				e.rewardWaves[i] = Txt("TxtWave", r);
				Img("ImageGold", r);
				e.rewardVals[i] = Txt("TxtGold", r);
			}
			return go;
		}

		public static GameObject Option(Transform parent)
		{
			OptionUI1 o = Popup<OptionUI1>("OptionUI", parent);
			Transform t = o.transform;
			// Each entry is an object suffix and a language key split at '|':
			// "Music|label_music_volume" gives TxtMusic with label_music_volume and SliderMusic.
			// The order sets which slider lands in m_sliderMusic, m_sliderFX and
			// m_sliderSensitivity1.
			string[] names = { "Music|label_music_volume", "FX|label_fx_volume", "Sensitivity|label_sensitivity1" };
			Slider[] sliders = new Slider[3];
			for (int i = 0; i < 3; i++)
			{
				string[] n = names[i].Split('|');
				Txt("Txt" + n[0], t, "", n[1]);
				sliders[i] = Sld("Slider" + n[0], t);
				// Each slider runs from 0 to 100 in whole steps.
				sliders[i].maxValue = 100;
				sliders[i].wholeNumbers = true;
			}
			o.m_sliderMusic = sliders[0];
			o.m_sliderFX = sliders[1];
			o.m_sliderSensitivity1 = sliders[2];
			Txt("TxtLanguage", t, "", "label_language");
			Dropdown d = Ui("DropLanguage", t).AddComponent<Dropdown>();
			// Option 0 is English and option 1 is Korean; the caption starts as English so that it
			// matches option 0.
			d.options.Add(new Dropdown.OptionData("English"));
			d.options.Add(new Dropdown.OptionData("한국어"));
			d.captionText = Txt("Label", d.transform, "English");
			o.m_dropLanguage = d;
			o.btnPrivacyPolicy = Btn("BtnPrivacyPolicy", t, "button_privacy_policy");
			o.txtGPGS = Txt("TxtGPGS", t, "", "label_gpgs1");
			o.btnGPGS = Gpgs(t);
			o.txtGameCenter = Txt("TxtGameCenter", t, "", "label_gamecenter1");
			ImageToggle1 toggle = Ui("ToggleGameCenter", t).AddComponent<ImageToggle1>();
			// The Game Center toggle is two buttons, one for on and one for off, held by
			// ImageToggle1.
			toggle.btnSliderOn = Btn("BtnSliderOn", toggle.transform);
			toggle.btnSliderOff = Btn("BtnSliderOff", toggle.transform);
			o.imgToggleGameCenter = toggle;
			return o.gameObject;
		}

		/// <summary> More plays: 3 for 5 gold, 10 for 15 gold, 3 for an ad; and close. </summary>
		public static GameObject AddRemainPlay(Transform parent)
		{
			GameObject go = Ui("AddRemainPlayUI", parent);
			Transform t = go.transform;
			Txt("TxtTitle", t, "", "label_refill_energy");
			// PopupUI and AddRemainPlayUI1 share this object, and PopupUI gets BtnClose as its
			// cancel button.
			PopupUI p = go.AddComponent<PopupUI>();
			p.buttonCancel = Btn("BtnClose", t, "button_close");
			AddRemainPlayUI1 a = go.AddComponent<AddRemainPlayUI1>();
			a.buttonPayGold5 = PayButton("BtnPayGold5", t, "button_pay_gold_0", "5", "+3");
			a.buttonPayGold15 = PayButton("BtnPayGold15", t, "button_pay_gold_0", "15", "+10");
			a.buttonWatchingAD = PayButton("BtnWatchingAD", t, "button_watching_ad", "", "+3");
			return go;
		}

		static Button PayButton(string name, Transform parent, string key, string val, string plays)
		{
			Button b = Btn(name, parent, key);
			// The button's language label gets one value, the gold price "5" or "15" for the gold
			// buttons, while TxtPlays shows the plays it adds, such as "+3" or "+10".
			b.GetComponentInChildren<SetLanguage1>().m_vals = new string[] { val };
			Txt("TxtPlays", b.transform, plays);
			return b;
		}

		/// <summary>
		/// The daily bonus: ten days of rewards, matched to the streak (1 to 10) by m_index; kind
		/// 0 cash, 1 gold, 3 grenades.
		/// </summary>
		public static DailyReward1 DailyReward(Transform parent)
		{
			GameObject daily = Ui("DailyReward", parent);
			Txt("TxtTitle", daily.transform, "", "label_daily_bouse");
			DailyReward1 dr = daily.AddComponent<DailyReward1>();
			dr.btnConfirm = Btn("BtnConfirm", daily.transform, "button_confirm");
			DailyReward1.RewardItems items = new DailyReward1.RewardItems();
			items.version = 1;
			items.itemsForm = R("Items", daily.transform);
			// Each row is {kind, value}, and row i-1 is day i. Day 1, {0, 500}, gets cash1, kind 0
			// and value 500; day 2, {3, 1}, gets label_grenade, kind 3 and value 1.
			int[,] days = { { 0, 500 }, { 3, 1 }, { 0, 1000 }, { 1, 1 }, { 0, 2000 }, { 3, 2 }, { 1, 3 }, { 0, 3000 }, { 3, 3 }, { 1, 5 } };
			for (int i = 1; i <= 10; i++)
			{
				GameObject day = Ui("Day" + i, items.itemsForm);
				Txt("TxtDay", day.transform, "Day " + i);
				// Kind 0 picks the cash1 key, kind 1 picks gold1, and any other kind picks
				// label_grenade.
				Txt("TxtKind", day.transform, "", days[i - 1, 0] == 0 ? "cash1" : days[i - 1, 0] == 1 ? "gold1" : "label_grenade");
				DailyRewardItem1 item = day.AddComponent<DailyRewardItem1>();
				item.m_index = i;
				item.m_kind = (DailyRewardItem1.kindEnum)days[i - 1, 0];
				item.m_val = days[i - 1, 1];
				item.m_imgSelected = Img("ImgSelected", day.transform);
				item.m_label = Txt("TxtLabel", day.transform);
			}
			// Only one RewardItems set, version 1, is built, and it makes up the whole of
			// m_rewardItemsList.
			dr.m_rewardItemsList = new DailyReward1.RewardItems[] { items };
			return dr;
		}
	}
}
