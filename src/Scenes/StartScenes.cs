// Builds, in code, the scenes the engine would load from asset files at the start:
// _LoadingScene and _MainStartData, and the map layouts (SceneInfo) that MapInfos holds.
using UnityEngine;
using UnityEngine.Audio;
using static ZombieSlayer.SceneKit;

namespace ZombieSlayer
{
	static class StartScenes
	{
		/// <summary> The map scenes the phase table names. </summary>
		public static readonly string[] Maps = { "Warehouse1_a_day", "Hospital1_a_day", "Subway1_a_day", "Complex1_a_day", "ApocalypticCity1_a_day" };

		public static void Loading()
		{
			GameObject go = Go("LoadingScene");
			LoadingScene ls = go.AddComponent<LoadingScene>();
			Canvas canvas = Cnv("Canvas");
			GameObject progress = Ui("ProgressCircular", canvas.transform);
			ProgressCircular1 pc = progress.AddComponent<ProgressCircular1>();
			pc.m_imageBack = Img("ImageBack", progress.transform);
			pc.m_imageProgress1 = Img("ImageProgress1", progress.transform);
			pc.m_imageProgress2 = Img("ImageProgress2", progress.transform);
			pc.m_autoStart = true;
			ls.m_progress1 = pc;
		}

		public static void StartData()
		{
			Canvas canvas = Cnv("Canvas");
			Messages(canvas.transform);
			AudioObj();
			GameObject go = Go("MainStartData");
			go.AddComponent<LanguageData1>();
			MapInfos mi = go.AddComponent<MapInfos>();
			System.Collections.Generic.List<SceneInfo> infos = new System.Collections.Generic.List<SceneInfo>();
			foreach (string map in Maps)
				infos.Add(Load("Scenes/SceneInfo_" + map).GetComponent<SceneInfo>());
			mi.sceneInfos = infos.ToArray();
			go.AddComponent<SerialData1>();
			go.AddComponent<PersistentData>();
			go.AddComponent<ItemManager>();
			go.AddComponent<Phases>();
			go.AddComponent<MainManager1>();
		}

		/// <summary> The MessageManager of a scene, showing its popups on canvas. </summary>
		public static void Messages(Transform canvas)
		{
			MessageManager mm = Go("MessageManager").AddComponent<MessageManager>();
			mm.m_popupPrefab = Load("Prefabs/UI/PopupUI");
			mm.m_canvas = canvas;
		}

		/// <summary> The Audio1 of a scene: music and effects through one mixer. </summary>
		public static void AudioObj()
		{
			GameObject go = Go("Audio1");
			Audio1 a = go.AddComponent<Audio1>();
			AudioMixer mixer = new AudioMixer();
			mixer.name = "Mixer1";
			a.m_musicMixer = new AudioMixerGroup();
			a.m_musicMixer.name = "Music";
			a.m_musicMixer.audioMixer = mixer;
			a.m_music = Go("Music", go.transform).AddComponent<AudioSource>();
			a.m_fx = Go("FX", go.transform).AddComponent<AudioSource>();
			a.m_musicClip = Clip("music1", 60);
			a.m_menuSelected1 = Clip("menuSelected1");
			a.m_equip1 = Clip("equip1");
			a.m_failure1 = Clip("failure1");
			a.m_progressGun1 = Clip("progressGun1");
			a.m_progressBuy1 = Clip("progressBuy1");
		}

		/// <summary>
		/// A map's layout: SoldierPoints (DefensePoint, Point1 for the player, Point2-6 for the
		/// squad) and the zombies' routes (EnemyPonits/EnemyPointsN, each a WayPoints whose points
		/// lie under Paths), grouped as basic, full, short and long routes.
		/// </summary>
		public static GameObject Layout(string name)
		{
			GameObject go = Go(name);
			SceneInfo si = go.AddComponent<SceneInfo>();
			si.m_name = name;
			si.m_maxBigEnenmy = 3;
			Transform sp = Go("SoldierPoints", go.transform).transform;
			Go("DefensePoint", sp);
			si.m_soldierPoints = new Transform[6];
			for (int i = 1; i <= 6; i++)
			{
				GameObject p = Go("Point" + i, sp, new Vector3((i / 2) * (i % 2 == 0 ? -2f : 2f), 0, -(i / 2)));
				p.AddComponent<SoldierPoint>();
				si.m_soldierPoints[i - 1] = p.transform;
			}
			Transform ep = Go("EnemyPonits", go.transform).transform;
			Transform paths = Go("Paths", go.transform).transform;
			int n = 0;
			// groups of routes: count of groups, routes a group, spawn distance
			si.m_enemyPointBasicGroups = Groups(ep, paths, ref n, 3, 2, 35f);
			si.m_enemyPointFullGroups = Groups(ep, paths, ref n, 4, 2, 35f);
			si.m_enemyPointShortGroups1 = Groups(ep, paths, ref n, 3, 1, 20f);
			si.m_enemyPointLongGroups1 = Groups(ep, paths, ref n, 3, 1, 45f);
			return go;
		}

		static SceneInfo.EnemyPointGroup[] Groups(Transform ep, Transform paths, ref int n, int count, int routes, float dist)
		{
			SceneInfo.EnemyPointGroup[] groups = new SceneInfo.EnemyPointGroup[count];
			for (int g = 0; g < count; g++)
			{
				groups[g] = new SceneInfo.EnemyPointGroup();
				groups[g].wayPoints = new WayPoints[routes];
				for (int r = 0; r < routes; r++)
				{
					// Routes come from in front of the player, spread from -32 to 32 degrees.
					float angle = -32f + 64f * ((g * routes + r) + 0.5f) / (count * routes);
					Quaternion rot = Quaternion.Euler(0, angle, 0);
					Quaternion face = Quaternion.Euler(0, angle + 180f, 0);
					WayPoints wp = Go("EnemyPoints" + n, ep).AddComponent<WayPoints>();
					Transform path = Go("Path" + n, paths).transform;
					wp.m_spawnPoint = Point("Spawn", path, rot * new Vector3(0, 0, dist), face, 4f);
					wp.m_firstPoint = Way("First", path, rot * new Vector3(0, 0, dist * 0.7f), face);
					wp.m_wayPoints = new WayPoint[] { Way("Middle", path, rot * new Vector3(0, 0, dist * 0.4f), face) };
					wp.m_endPoint = Way("End", path, rot * new Vector3(0, 0, 3f), face, 0.5f);
					wp.m_isDog = routes > 1 && r == 0;
					wp.m_isGiant = dist > 30f;
					groups[g].wayPoints[r] = wp;
					n++;
				}
			}
			return groups;
		}

		static Transform Point(string name, Transform parent, Vector3 pos, Quaternion rot, float size)
		{
			Transform t = Go(name, parent, pos).transform;
			t.localRotation = rot;
			t.localScale = new Vector3(size, 1, size);
			return t;
		}

		/// <summary> A point of a route: the zombie heads for a random spot in its size. </summary>
		static WayPoint Way(string name, Transform parent, Vector3 pos, Quaternion rot, float size = 2f)
		{
			WayPoint w = new WayPoint();
			w.point = Point(name, parent, pos, rot, size);
			w.speed = 1f;
			return w;
		}
	}
}
