// Builds, in code, a map scene the engine would load from its asset file (one a map and variant,
// named as the phase table names them): the map's SceneInfo with the Player, the managers of the
// play, the HUD, the tutorial prompts, the result screen and the popups.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static ZombieSlayer.SceneKit;

namespace ZombieSlayer
{
	/// <summary>
	/// AddComponent wakes each component at once, so Build's order decides what exists when each
	/// Awake runs. Start runs later, before the first frame.
	/// </summary>
	static class MapScene
	{
		/// <summary>
		/// The map name picks the layout from StartScenes. The layout's root is renamed SceneInfo,
		/// the same name EnemyTest gives its copy, and the Player goes under it.
		/// </summary>
		public static void Build(string map)
		{
			// Managers first: the play is set up (GamePlayManager.Start) before the HUD starts.
			GameObject managers = Go("Managers");
			GamePlayManager gpm = managers.AddComponent<GamePlayManager>();
			gpm.m_backgroundAmbient = Go("Ambient", managers.transform).AddComponent<AudioSource>();
			gpm.m_backgroundAmbientClip = Clip("ambient1", 30);
			// One AudioSource is shared by the three zombie clips.
			EnemyManager em = managers.AddComponent<EnemyManager>();
			em.m_zombieAudio = Go("ZombieAudio", managers.transform).AddComponent<AudioSource>();
			em.m_zombieClips = new AudioClip[] { Clip("zombie1", 1), Clip("zombie2", 1), Clip("zombie3", 1) };
			// CanvasEnemy hangs under Managers and is wired to nothing here.
			Cnv("CanvasEnemy", managers.transform);

			GameObject scene = StartScenes.Layout(map);
			scene.name = "SceneInfo";
			Player(scene.transform);
			World();

			Canvas play = Cnv("CanvasPlay");
			AimPointer aim = Go("AimPointer", play.transform).AddComponent<AimPointer>();
			// There are three aim marks. Only the first gets the four direction pointers (up,
			// down, right, left).
			aim.aimPointers = new Transform[3];
			for (int i = 0; i < 3; i++)
			{
				Transform a = Img("Aim" + i, aim.transform).transform;
				if (i == 0)
					foreach (string p in new string[] { "PointUp", "PointDown", "PointRight", "PointLeft" }) Img(p, a);
				aim.aimPointers[i] = a;
			}
			Ui("DetectEnemy", play.transform).AddComponent<DetectEnemy>().m_detectImagePrefab = Load("Prefabs/UI/DetectImage");
			GameObject hud = Hud(play.transform);
			// ScreenEffect gets three sprite sets of three frames each; set 1, for example, is
			// blood1_0, blood1_1 and blood1_2.
			ScreenEffect se = Img("ScreenEffect", play.transform).gameObject.AddComponent<ScreenEffect>();
			se.m_spritesList = new ScreenEffect.Sprites[3];
			for (int i = 0; i < 3; i++)
			{
				se.m_spritesList[i] = new ScreenEffect.Sprites();
				se.m_spritesList[i].items = new Sprite[] { Spr("blood" + i + "_0"), Spr("blood" + i + "_1"), Spr("blood" + i + "_2") };
			}
			Text txtMain = Txt("TxtMain", play.transform);
			EnemyUi(play.transform);
			EndlessPlayUI endless = Ui("EndlessPlayUI", play.transform).AddComponent<EndlessPlayUI>();
			// The score text sits in a plain EndlessScore rect. The gold image nests under the
			// success score and the gold text under the image, so hiding the success score hides
			// the gold too.
			endless.m_txtEndlessScore = Txt("TxtEndlessScore", R("EndlessScore", endless.transform));
			endless.m_txtSuccessScore = Txt("TxtSuccessScore", endless.transform);
			endless.m_imgGold = Img("ImgGold", endless.m_txtSuccessScore.transform);
			endless.m_txtGold = Txt("TxtGold", endless.m_imgGold.transform);
			endless.m_waveSaved = Txt("TxtWaveSaved", endless.m_txtSuccessScore.transform, "", "label_waveSaved");
			// The prompts of the first mission, in PlayTutorial's order.
			string[] prompts = { "drag_screen_to_aim", "press_botton_to_shoot", "touch_to_buy_bullets", "touch_to_buy_bullets",
				"button_close", "touch_to_switch_guns", "touch_to_throw_grenede" };
			GameObject tutorial = Ui("Tutorial", play.transform);
			// Tutorials builds one UI per prompt in array order, and the same bullet prompt serves
			// two steps.
			tutorial.AddComponent<PlayTutorial>().m_tutorialUIs = Tutorials(tutorial.transform, "TutorialUI", prompts);
			GameObject bonus = Ui("TutorialBonus", play.transform);
			bonus.AddComponent<PlayTutorialBonus1>().m_tutorialUIs = Tutorials(bonus.transform, "BonusUI", new string[] { "switch_guns" });

			Canvas popups = Cnv("CanvasPopup");
			ShowEndPlayUI end = EndPlay(popups.transform);
			AddAmmoUI ammo = Popup<AddAmmoUI>("AddAmmoUI", popups.transform, "label_ammo");
			// Each buy popup gets its own buy button and a text, or only the button for MorePlay.
			ammo.btnAmmo = Btn2("BtnAmmo", ammo.transform, "button_ammo").GetComponent<Button>();
			ammo.txtAmmo = Txt("TxtAmmo", ammo.transform);
			AddBombUI bomb = Popup<AddBombUI>("AddBombUI", popups.transform, "label_grenade");
			bomb.btnBuy = Btn2("BtnBuy", bomb.transform, "button_grenade").GetComponent<Button>();
			bomb.txtCount = Txt("TxtCount", bomb.transform);
			MorePlay more = Popup<MorePlay>("MorePlay", popups.transform, "btn_more_play");
			more.btnBuy = Btn2("BtnBuy", more.transform, "btn_more_play").GetComponent<Button>();
			// The buy popups pay with their buy button or close with Cancel: no Confirm.
			foreach (PopupUI p in new PopupUI[] { ammo, bomb, more }) p.buttonConfirm.gameObject.SetActive(false);
			PopupUI pause = Popup<PopupUI>("PauseUI", popups.transform);
			pause.ConfirmPopupPrefab = Load("Prefabs/UI/PopupUI");
			PopupUI popup = Popup<PopupUI>("Popup", popups.transform);
			StartScenes.Messages(popups.transform);
			StartScenes.AudioObj();
			Events();

			// Last, so the screens it hides at its Awake have woken first.
			PlayUIManager pm = Go("PlayUIManager").AddComponent<PlayUIManager>();
			// PlayUIManager gets every screen built above. Its two HUD components both come from
			// the one HUD object.
			pm.m_playUICanvas = play.transform;
			pm.m_popupCanvas = popups.transform;
			pm.m_addAmmoUI = ammo.transform;
			pm.m_addGrenadeUI = bomb.transform;
			pm.m_morePlayUI = more.transform;
			pm.m_pauseUI = pause.transform;
			pm.m_endPlayUI = end.transform;
			pm.m_popup = popup.transform;
			pm.m_showMobileUI = hud.GetComponent<ShowMobileUI>();
			pm.m_screenEffect = se;
			pm.m_mobileInput = hud.GetComponent<MobileInputUI>();
			pm.m_endlessPlayUI = endless;
			pm.m_txtMain = txtMain;
		}

		/// <summary> The Player under SceneInfo, its head (PlayerSub) holding the main camera. </summary>
		static void Player(Transform scene)
		{
			// The Player stands 1.5 up under SceneInfo. The camera sits on PlayerSub, the child
			// AimMove is given, so the view follows it.
			GameObject player = Go("Player", scene, new Vector3(0, 1.5f, 0));
			player.AddComponent<AudioSource>();
			Transform sub = Go("PlayerSub", player.transform).transform;
			GameObject cam = Go("Main Camera", sub);
			cam.tag = "MainCamera";
			Camera camera = cam.AddComponent<Camera>();
			cam.AddComponent<AudioListener>();
			player.AddComponent<PlayerHealth>();
			player.AddComponent<WeaponShooting>();
			AimMove am = player.AddComponent<AimMove>();
			am.m_playerSub = sub;
			// AimMove gets three aim angles: 0, -60 and 60.
			am.m_aimAngles = new float[] { 0f, -60f, 60f };
			PlayerManager pm = player.AddComponent<PlayerManager>();
			pm.m_Cameras = new Camera[] { camera };
		}

		/// <summary> The ground and walls the shots and grenades meet, and the scene's effects. </summary>
		static void World()
		{
			GameObject world = Go("World");
			// The floor box is 200 by 1 by 200, centred 0.5 down, so its top is at y = 0. The wall
			// is 10 high and centred at y = 5, so it spans 0 to 10 at z = 60. Floor and Structure
			// are layers Explosion's raycast stops on.
			GameObject floor = Go("Floor", world.transform, new Vector3(0, -0.5f, 0));
			floor.layer = LayerMask.NameToLayer("Floor");
			floor.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
			GameObject wall = Go("Wall", world.transform, new Vector3(0, 5, 60));
			wall.layer = LayerMask.NameToLayer("Structure");
			wall.AddComponent<BoxCollider>().size = new Vector3(200, 10, 1);

			RaycastEffect1 re = Go("RaycastEffect1").AddComponent<RaycastEffect1>();
			// There is one HitEffect for each surface kind: structure, body and head.
			re.m_hitEffectStructure = Hit("HitStructure", re.transform);
			re.m_hitEffectBody = Hit("HitBody", re.transform);
			re.m_hitEffectHead = Hit("HitHead", re.transform);

			Bombing1 b = Go("Bombing1").AddComponent<Bombing1>();
			b.m_explosionParticles = Go("Explosion", b.transform).AddComponent<ParticleSystem>();
			b.m_explosionClip = Clip("explosion1", 2);
			// The three explosion AudioSources are children of Bombing1 and are not stored in its
			// fields.
			for (int i = 0; i < 3; i++) Go("ExplosionAudio" + i, b.transform).AddComponent<AudioSource>();
		}

		static HitEffect Hit(string name, Transform parent)
		{
			HitEffect h = Go(name, parent).AddComponent<HitEffect>();
			// The ParticleSystem child is only the template. HitEffect clones it under itself when
			// it preloads or plays.
			h.m_particle = Go("Particle", h.transform).AddComponent<ParticleSystem>();
			return h;
		}

		/// <summary> The HUD: ShowMobileUI and MobileInputUI read the same children. </summary>
		static GameObject Hud(Transform canvas)
		{
			GameObject hud = Ui("HUD", canvas);
			ShowMobileUI sm = hud.AddComponent<ShowMobileUI>();
			MobileInputUI mi = hud.AddComponent<MobileInputUI>();
			Transform t = hud.transform;
			sm.m_HUDMembers = new Image[5];
			// R gets -600 + 80 * i and -300, so the five members get x values of -600, -520, -440,
			// -360 and -280.
			for (int i = 0; i < 5; i++) sm.m_HUDMembers[i] = Img("Image", R("HUDMember" + i, t, -600 + 80 * i, -300));
			sm.m_txtRemainTime = Txt("TxtRemainTime", t);
			sm.m_hudBullet = R("HUDBullet", t, 500, -300);
			Img("ImgBullet", sm.m_hudBullet);
			sm.m_txtBullet = Txt("TxtBullet", sm.m_hudBullet);
			sm.m_btnAddAmmo = Btn("BtnAddAmmo", t, "button_ammo");
			sm.m_sliderArmor = Sld("SliderArmor", t);
			sm.m_sliderHealth = Sld("SliderHealth", t);
			sm.m_sliderEnemy = Sld("SliderEnemy", t);
			sm.m_txtEnemy = Txt("TxtEnemy", t);
			sm.m_enemyIcon1 = Img("EnemyIcon1", t).gameObject;
			sm.m_enemyIcon2 = Img("EnemyIcon2", t).gameObject;
			sm.m_imgSelectedWeapon = Img("ImgSelectedWeapon", t);
			Button bomb = Btn("BtnBomb", t);
			Txt("Text", bomb.transform);
			mi.btnBomb = bomb;
			// The add-grenade button is an Image inside BtnBomb with its own Button, separate from
			// the bomb button.
			mi.btnAddBomb = Img("ImageAdd", bomb.transform).gameObject.AddComponent<Button>();
			Btn("BtnHudPause", R("HUDPause", t));
			Btn("BtnReload", t);
			Btn("BtnSwitchWeapon", t);
			Btn("BtnSwitchAimPoint", t);
			// BtnFire gets an EventTrigger, the component the host's press and release commands
			// drive.
			Btn("BtnFire", t).gameObject.AddComponent<EventTrigger>();
			return hud;
		}

		static void EnemyUi(Transform canvas)
		{
			EnemyUI eu = Ui("EnemyUI", canvas).AddComponent<EnemyUI>();
			eu.m_enemyHeadShotPrefab = Load("Prefabs/UI/HeadShot");
			eu.m_enemyCriticalPrefab = Load("Prefabs/UI/Critical");
			eu.imgCash = Spr("icon_cash");
			eu.imgGold = Spr("icon_gold");
			RectTransform combo = R("Combo", eu.transform, 0, 200);
			// Combo1's own rect is the Combo rect that EnemyUI is also given, placed with 0 and
			// 200.
			Combo1 c = combo.gameObject.AddComponent<Combo1>();
			c.m_txtCombo = Txt("TxtCombo", combo);
			c.m_txtCombo1 = Txt("TxtCombo1", combo);
			c.m_rect = combo;
			c.imgCash = Img("ImgCash", combo);
			c.imgGold = Img("ImgGold", combo);
			c.txtCash = Txt("TxtCash", combo);
			c.txtGold = Txt("TxtGold", combo);
			eu.m_rectCombo = combo;
		}

		/// <summary> The result screen: one row a result, the Continue and the watch-an-ad buttons. </summary>
		static ShowEndPlayUI EndPlay(Transform canvas)
		{
			GameObject go = Ui("EndPlayUI", canvas);
			Img("imgEndBack", go.transform);
			Transform panel = R("ResultPanel", go.transform);
			ShowEndPlayUI e = go.AddComponent<ShowEndPlayUI>();
			e.m_resultPanel = panel;
			e.txtHead = Txt("TxtHead", panel, "", null, 0, 200);
			e.m_score = Row(panel, "Score", "label_score", "txtVal");
			// Kills and Headshots each hold their own txtEarnedMoneyVal and ImageMoney; the names
			// repeat only across rows.
			e.m_kills = Row(panel, "Kills", "label_kills", "txtKillsVal", "txtEarnedMoneyVal", "ImageMoney");
			e.m_headshots = Row(panel, "Headshots", "label_headshots", "txtHeadshotsVal", "txtEarnedMoneyVal", "ImageMoney");
			e.m_combo = Row(panel, "Combo", "label_combo_reward", "txtComboCount", "txtComboCash", "txtComboGold");
			e.m_earnedXP = Row(panel, "EarnedXP", "label_earned_xp", "txtEarnedXPVal");
			e.m_rewards = Row(panel, "Rewards", "label_rewards", "txtEarnedMoneyVal", "txtEarnedGoldVal");
			// Continue and the watch-an-ad button get ±150 and -250 and share the TxtLabel child
			// name.
			Btn("BtnContinue", panel, "button_continue", "TxtLabel", 150, -250);
			Btn("BtnWatchingAD", panel, "button_x2_reward", "TxtLabel", -150, -250);
			return e;
		}

		/// <summary> A result row: its label, then Texts (names starting "txt") or Images. </summary>
		static RectTransform Row(Transform panel, string name, string key, params string[] cells)
		{
			RectTransform row = R(name, panel);
			Txt("TxtLabel", row, "", key);
			foreach (string c in cells)
			{
				// The case-sensitive "txt" prefix picks the kind: txtKillsVal becomes a Text and
				// ImageMoney an Image, while a name like TxtX would become an Image.
				if (c.StartsWith("txt")) Txt(c, row);
				else Img(c, row);
			}
			return row;
		}
	}
}
