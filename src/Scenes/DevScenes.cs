// Builds, in code, the developer's own test scenes, which nothing in the game loads (the host's
// `load NAME` does): each holds only what its scripts look up or read through their fields.
using UnityEngine;
using UnityEngine.UI;
using static ZombieSlayer.SceneKit;

namespace ZombieSlayer
{
	public static class DevScenes
	{
		/// <summary> The scene names; ProgressCircular1 runs in _LoadingScene already. </summary>
		public static readonly string[] Names = { "PhaseEditor1", "EnemyTest1", "Character1", "GPGSTest", "csTest", "CFX_Demo", "Object3DUI1" };

		public static void Register()
		{
			EngineHost.RegisterScene("PhaseEditor1", PhaseEditor);
			EngineHost.RegisterScene("EnemyTest1", EnemyTest);
			EngineHost.RegisterScene("Character1", Character);
			EngineHost.RegisterScene("GPGSTest", GpgsTest);
			EngineHost.RegisterScene("csTest", () => Go("csTest").AddComponent<csTest>());
			EngineHost.RegisterScene("CFX_Demo", CfxDemo);
			EngineHost.RegisterScene("Object3DUI1", Object3DUI);
		}

		/// <summary> An InputField showing its text in its child Text. </summary>
		static InputField Field(string name, Transform parent)
		{
			InputField f = Ui(name, parent).AddComponent<InputField>();
			f.textComponent = Txt("Text", f.transform);
			return f;
		}

		static Camera MainCamera(Vector3 pos)
		{
			GameObject go = Go("Main Camera", null, pos);
			go.tag = "MainCamera";
			return go.AddComponent<Camera>();
		}

		/// <summary> Lines of "scene TAB count TAB first week" in InputField1; Button1 places them. </summary>
		static void PhaseEditor()
		{
			Transform c = Cnv("Canvas").transform;
			PhaseEditor1 pe = c.gameObject.AddComponent<PhaseEditor1>();
			pe.m_textPhaseKind = Field("InputField1", c);
			Btn("Button1", c);
			Btn("Button2", c);
			pe.m_Result = Field("InputField2", c);
			pe.m_textResult = Txt("TextResult", c);
		}

		/// <summary> Three zombies on the test route (SceneInfo/EnemyPonits/EnemyPoints0) before the camera. </summary>
		static void EnemyTest()
		{
			MainCamera(new Vector3(0, 1.5f, 0));
			Object.Instantiate(Load("Scenes/SceneInfo_" + StartScenes.Maps[0])).name = "SceneInfo";
			for (int i = 0; i < 3; i++)
				Object.Instantiate(Load("Prefabs/Enemys/Normal_ZombieAA_v01_Parts"), new Vector3(i * 2 - 2, 0, 8), Quaternion.Euler(0, 180, 0));
			Transform c = Cnv("Canvas").transform;
			c.gameObject.AddComponent<EnemyTest1>();
			foreach (string b in new[] { "btnWalk1", "btnWalk2", "btnWalk3", "btnWalk4", "btnWalk5", "btnWalk6", "btnAttack1", "btnAttack2", "btnDeath1", "btnDeath2", "btnDeath3" })
				Btn(b, c);
		}

		/// <summary> The character, its animator (Idle, Fire, Reload), chest and the gun it attaches (which freezes the animator). </summary>
		static void Character()
		{
			GameObject go = Go("Character1");
			Character1 ch = go.AddComponent<Character1>();
			Animator an = Go("Model", go.transform).AddComponent<Animator>();
			RuntimeAnimatorController ac = new RuntimeAnimatorController();
			ac.animationClips = new[] { Anim("Idle", 1f), Anim("Fire", 0.3f), Anim("Reload", 1.5f) };
			an.runtimeAnimatorController = ac;
			ch.m_chest = Go("Chest", an.transform, new Vector3(0, 1.3f, 0)).transform;
			ch.m_equipPoint = Go("EquipPoint", ch.m_chest).transform;
			ch.m_equipWeaponPrefab = Load("Prefabs/Weapons/arms@smg");
		}

		/// <summary> The test panel with its buttons, log and Image, beside the services it calls. </summary>
		static void GpgsTest()
		{
			Go("GPGSManager").AddComponent<GPGSManager>();
			GameObject go = Ui("GPGSTest", Cnv("Canvas").transform);
			go.AddComponent<UnityPurchaser>();
			go.AddComponent<PurchaseManager1>();
			GPGSTest t = go.AddComponent<GPGSTest>();
			Img("Image", go.transform);
			foreach (string b in new[] { "ButtonLoginAnonymous", "btnBack", "btnLoginGPGS", "btnLogoutGPGS", "btnAd1", "btnAd2", "btnAd_admob_reward", "btnAd_admob_Interstitial", "btnConsumable", "btnIAPConnect", "btnSetScore", "btnSetScore2", "btnShowScore", "btnShare1", "btnShare2", "btnPost1" })
				Btn(b, go.transform);
			t.m_txt = Txt("TxtLog", go.transform);
		}

		/// <summary> A looped effect that flies and stops, a randomly turned one, and the camera circling them. </summary>
		static void CfxDemo()
		{
			Transform centre = Go("RotationCenter").transform;
			CFX_Demo_RotateCamera rc = MainCamera(new Vector3(0, 2, -10)).gameObject.AddComponent<CFX_Demo_RotateCamera>();
			rc.rotationCenter = centre;
			GameObject fx = Go("CFX_Effect", centre);
			fx.AddComponent<ParticleSystem>();
			fx.AddComponent<CFX_AutoStopLoopedEffect>();
			fx.AddComponent<CFX_Demo_Translate>();
			Go("CFX_RandomDir", centre).AddComponent<CFX_Demo_RandomDir>();
		}

		/// <summary> A world-space canvas 10 m before the camera; a 3D view camera sits in its Panel. </summary>
		static void Object3DUI()
		{
			MainCamera(Vector3.zero);
			RectTransform root = R("Canvas", null);
			root.gameObject.AddComponent<Canvas>();
			root.localPosition = new Vector3(0, 0, 10);
			root.localScale = Vector3.one * 0.01f;
			root.sizeDelta = new Vector2(1280, 720);
			RectTransform panel = R("Panel", root, 0, 0);
			panel.sizeDelta = new Vector2(320, 180);
			GameObject view = Go("Object3DView", panel);
			view.AddComponent<Camera>();
			view.AddComponent<Object3DUI1>();
		}
	}
}
