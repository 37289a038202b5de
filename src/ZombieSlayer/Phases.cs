using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZombieSlayer
{
	/// <summary>
	/// The campaign and stage table and the player's choice in it. ProcSetPhases (or _SetPhases)
	/// reads the best results back, writes the table and builds each stage's waves from its map's
	/// SceneInfo; the locks follow the stages cleared.
	/// </summary>
	public class Phases : MonoBehaviour
	{
		/// <summary>
		/// Campaigns by key, in display order (the order they are added).
		/// </summary>
		public static Dictionary<string, CateItem1> cates1 = new Dictionary<string, CateItem1>();

		public static CateItem1 selectedCate1;

		public static PhaseInfo m_selectedPhase;

		/// <summary>
		/// Highest m_difficulty in the table; the maximum of the difficulty slider.
		/// </summary>
		public static float m_maxDifficulty = 1f;

		/// <summary>
		/// Best result per stage key, read from the save. Records of stages that are not in the
		/// table (the tutorial) are kept too, so they are written back.
		/// </summary>
		static Dictionary<string, DonePhaseInfo> m_bestDones = new Dictionary<string, DonePhaseInfo>();

		// Every endless wave is played in the one scene that the first wave loads.
		const string m_endlessMap = "Warehouse1_a_day";

		// Squad and loadout of a bonus stage, paired by index.
		static readonly string[] m_bonusSoldierNames = new string[] { "Soldier1_1", "Soldier2_1", "Rebel2", "Soldier1_2" };
		static readonly string[] m_bonusSoldierWeapons = new string[] { "arms@carbine", "arms@QK", "arms@PDR", "arms@Vector" };

		WaitForSeconds wait002 = new WaitForSeconds(0.02f);

		public IEnumerator ProcSetPhases()
		{
			LoadBestDone();
			yield return wait002;

			SetPhases();
			yield return wait002;

			SetLocks();
		}

		/// <summary>
		/// Same steps as ProcSetPhases in one call.
		/// </summary>
		public static void _SetPhases()
		{
			LoadBestDone();
			SetPhases();
			SetLocks();
		}

		/// <summary>
		/// The table. A stage is a map scene (PhaseInfo.m_sceneName); its level is its place in the
		/// table, the last stage of a campaign is its boss, and a number after the text makes it a
		/// survive-the-time stage of that many seconds.
		/// </summary>
		static void SetPhases()
		{
			cates1 = new Dictionary<string, CateItem1>();
			selectedCate1 = null;

			CateItem1 cate1;

			cate1 = AddCate1("Week 1");
			AddPhase(ref cate1, "Warehouse1_a_day");
			AddPhase(ref cate1, "ApocalypticCity1_a_day");
			AddPhase(ref cate1, "Warehouse1_a_day", "Hold Out", 60);
			AddPhase(ref cate1, "Complex1_a_day");

			cate1 = AddCate1("Week 2");
			AddPhase(ref cate1, "Hospital1_a_day");
			AddPhase(ref cate1, "Complex1_a_day");
			// The bonus mission's loaned guns come with the switch-gun prompt (PlayTutorialBonus1).
			AddPhase(ref cate1, "Hospital1_a_day", "Bonus Mission").m_isTutorial = true;
			AddPhase(ref cate1, "Subway1_a_day", "Hold Out", 90);
			AddPhase(ref cate1, "ApocalypticCity1_a_day");

			cate1 = AddCate1("Week 3");
			AddPhase(ref cate1, "Subway1_a_day");
			AddPhase(ref cate1, "Hospital1_a_day");
			AddPhase(ref cate1, "Warehouse1_a_day", "Hold Out", 120);
			AddPhase(ref cate1, "Complex1_a_day");
			AddPhase(ref cate1, "Subway1_a_day");

			SetTableInfos();
		}

		/// <summary>
		/// Levels, bosses and the last stage from the table's order, then each stage's waves.
		/// </summary>
		static void SetTableInfos()
		{
			int number = 0;
			PhaseInfo lastPhase = null;
			foreach (CateItem1 cate in cates1.Values)
			{
				int i = 0;
				foreach (PhaseInfo phase in cate.m_phases.Values)
				{
					number++;
					i++;
					if (phase.m_level < 1)
					{
						phase.SetLevels(number, phase.m_waveLevel);
					}
					phase.m_isBoss = (i == cate.m_phases.Count);
					lastPhase = phase;
				}
			}
			// Clearing the last stage leads to the game's end scene.
			if (lastPhase != null)
			{
				lastPhase.m_isLast1 = true;
			}

			m_maxDifficulty = 1f;
			foreach (CateItem1 cate in cates1.Values)
			{
				foreach (PhaseInfo phase in cate.m_phases.Values)
				{
					PhaseInfo pInfo = phase;
					SetPhaseInfo(ref pInfo, pInfo.m_text.ToLower().Contains("bonus"));
					m_maxDifficulty = Mathf.Max(m_maxDifficulty, pInfo.m_difficulty);
				}
			}
		}

		static CateItem1 AddCate1(string label)
		{
			CateItem1 cate1 = new CateItem1(label, label, 0, false);
			cate1.index = cates1.Count;
			cates1.Add(cate1.key, cate1);
			return cate1;
		}

		/// <summary>
		/// Adds a stage on the map to the campaign; its waves are built later by SetPhaseInfo.
		/// The key is the campaign key and the stage number ("Week 1-3"), and the best result
		/// saved under it is attached. survivalTime above 0 makes it a survive-the-time stage,
		/// mapName1 picks a variant scene (mapName + "_" + mapName1), enemySizeType1 -99 leaves
		/// the share of big enemies to the level.
		/// </summary>
		public static PhaseInfo AddPhase(ref CateItem1 cate1, string mapName, string text = "", int survivalTime = 0, string mapName1 = "", int enemySizeType1 = -99, PhaseInfo.PointTypeEnum pointType1 = PhaseInfo.PointTypeEnum.full)
		{
			int number = cate1.m_phases.Count + 1;
			if (text == string.Empty)
			{
				text = "Mission " + number;
			}

			PhaseInfo pInfo = new PhaseInfo(cate1.key + "-" + number, mapName, mapName1, text);
			pInfo._SetInfoSub1(pointType1, string.Empty, enemySizeType1);
			if (survivalTime > 0)
			{
				pInfo.m_playType = PhaseInfo.playTypeEnum.timeKeep;
				pInfo.m_survivalTime = survivalTime;
			}
			else
			{
				pInfo.m_playType = PhaseInfo.playTypeEnum.elimination;
			}

			cate1.AddItem(pInfo);

			if (m_bestDones.ContainsKey(pInfo.m_key))
			{
				pInfo.m_bestDoneInfo = m_bestDones[pInfo.m_key];
			}
			return pInfo;
		}

		static SceneInfo.EnemyPointGroup[] GetPointGroups(SceneInfo sceneInfo, PhaseInfo.PointTypeEnum pointType)
		{
			SceneInfo.EnemyPointGroup[] groups;
			switch (pointType)
			{
				case PhaseInfo.PointTypeEnum.basics:
					groups = sceneInfo.m_enemyPointBasicGroups;
					break;
				case PhaseInfo.PointTypeEnum.shorts:
					groups = sceneInfo.m_enemyPointShortGroups1;
					break;
				case PhaseInfo.PointTypeEnum.longs:
					groups = sceneInfo.m_enemyPointLongGroups1;
					break;
				case PhaseInfo.PointTypeEnum.shorts_longs:
					groups = sceneInfo.JoinEnemyPointGroup(sceneInfo.m_enemyPointShortGroups1, sceneInfo.m_enemyPointLongGroups1);
					break;
				default:
					groups = sceneInfo.m_enemyPointFullGroups;
					break;
			}
			// A map without groups of that kind uses all of its groups.
			if (groups == null || groups.Length < 1)
			{
				groups = sceneInfo.m_enemyPointFullGroups;
			}
			return groups;
		}

		/// <summary>
		/// Builds the stage's waves from its map's enemy point groups, its levels and its enemy
		/// mix. m_level (plus m_addLevel) sets the power of the waves, the enemies' health, speed
		/// and the reward; m_waveLevel (plus m_addWaveLevel) is the number of waves, or else the
		/// entries of m_waveWay1 ("3:3:3": points per wave), or else 2 and one more every fourth
		/// level. m_spawnTimes gives each wave's spawn gap. With isBonus the stage brings its own
		/// squad and loadout.
		/// </summary>
		public static void SetPhaseInfo(ref PhaseInfo pInfo, bool isBonus)
		{
			SceneInfo sceneInfo = pInfo.sceneInfo;
			if (sceneInfo == null)
			{
				throw new Exception("Phases - no SceneInfo for the map of " + pInfo.m_sceneName);
			}

			PhaseInfo.PointTypeEnum pointType = pInfo.m_pointType1;
			SceneInfo.EnemyPointGroup[] groups = GetPointGroups(sceneInfo, pointType);
			bool isDog = sceneInfo.IsDog(pointType);
			bool isGiant = sceneInfo.IsGiant(pointType);

			int level = Mathf.Max(1, pInfo.m_level + pInfo.m_addLevel);
			string[] ways = (pInfo.m_waveWay1 == string.Empty) ? new string[0] : pInfo.m_waveWay1.Split(':');
			int waveCount = pInfo.m_waveLevel + pInfo.m_addWaveLevel;
			if (waveCount < 1)
			{
				waveCount = (ways.Length > 0) ? ways.Length : Mathf.Min(2 + level / 4, 5);
			}

			if (pInfo.m_basicSpeedRate <= 0f)
			{
				pInfo.m_basicSpeedRate = 1f + Mathf.Min(level * 0.01f, 0.3f);
			}
			pInfo.m_healthRate = 1f + (level - 1) * 0.05f;

			// Enemy mix. Size type -2 gives small ones only, -1 few big ones; from 1 on giants come
			// where the map lets them. Fast and dog shares set by SetInfoSub1 (0 or more) are kept.
			int sizeType = (pInfo.m_sizeType1 == -99) ? (level - 1) / 3 : pInfo.m_sizeType1;
			float ratioBig = (sizeType < -1) ? 0f : Mathf.Clamp(0.1f + 0.04f * sizeType, 0f, 0.3f);
			float ratioGiant = (isGiant && sizeType >= 1) ? Mathf.Min(0.04f + 0.02f * (sizeType - 1), 0.12f) : 0f;
			float ratioFast = pInfo.enemyTypes1.m_fast.m_targetRatio;
			if (ratioFast < 0f)
			{
				ratioFast = Mathf.Min(0.05f * (level - 1), 0.3f);
			}
			float ratioDog = pInfo.enemyTypes1.m_dog.m_targetRatio;
			if (ratioDog < 0f)
			{
				ratioDog = (level >= 4) ? Mathf.Min(0.03f * (level - 3), 0.15f) : 0f;
			}
			if (!isDog)
			{
				ratioDog = 0f;
			}

			pInfo.m_enemyWaves.Clear();
			for (int w = 0; w < waveCount; w++)
			{
				float spawnTime = pInfo.m_spawnTimes.Value(w);
				if (spawnTime <= 0f)
				{
					spawnTime = Mathf.Max(1.5f, 3.6f - level * 0.1f);
				}

				int pointCount = 1 + (level + w) / 3;
				if (ways.Length > 0)
				{
					int.TryParse(ways[w % ways.Length], out pointCount);
				}
				pointCount = Mathf.Clamp(pointCount, 1, groups.Length);

				// Power is the budget of the wave (a small zombie is 1, a giant 11); it grows with the
				// level and with each wave.
				float power = (5f + level * 1.2f) * (1f + w * 0.25f);
				if (pInfo.m_isBoss)
				{
					power *= 1.3f;
				}
				// A survive-the-time stage keeps its points spawning for the whole time.
				if (pInfo.m_playType == PhaseInfo.playTypeEnum.timeKeep)
				{
					power = Mathf.Max(power, pointCount * (pInfo.m_survivalTime / waveCount) / spawnTime * 1.2f);
				}

				float ratioBigWave = ratioBig;
				if (sceneInfo.m_maxBigEnenmy > 0)
				{
					ratioBigWave = Mathf.Min(ratioBigWave, sceneInfo.m_maxBigEnenmy * 4f / power);
				}
				float ratioGiantWave = ratioGiant;
				// The boss stage ends with at least one giant.
				if (pInfo.m_isBoss && isGiant && w == waveCount - 1)
				{
					ratioGiantWave = Mathf.Max(ratioGiantWave, 12f / power);
				}
				float ratioSmall = Mathf.Max(1f - ratioBigWave - ratioGiantWave, 0f);

				EnemyWave eWave = pInfo.AddWave(pInfo.m_waveDelay);
				int j = 0;
				foreach (int index in Functions1.SuffleRandomInt(0, groups.Length - 1, pointCount, false))
				{
					// Points of a wave start one after another.
					eWave.AddPointInfo(groups[index], j * 1.5f, spawnTime, 1f);
					j++;
				}

				eWave.enemyTypes1.m_giant.m_isExclude = !isGiant;
				eWave.enemyTypes1.m_dog.m_isExclude = !isDog;
				eWave.enemyTypes1.SetRatio(ratioSmall, ratioBigWave, ratioGiantWave, ratioFast, ratioDog, 0f);
				eWave.enemyTypes1.SetEnemysByRatio(power);

				// The wave's power is shared out over its points, then its enemies are dealt to the
				// points, the heaviest kinds first, each to the point with the most power left that
				// takes that kind (its waypoints); a kind no point takes comes as small ones of the
				// same power.
				eWave.SetSpawnPointInitPower();
				int pointLength = eWave.m_pointInfos.Count;
				float[] remains = new float[pointLength];
				EnemyTypes1[] dealts = new EnemyTypes1[pointLength];
				for (int k = 0; k < pointLength; k++)
				{
					remains[k] = eWave.m_pointInfos[k].enemyTypes1.m_initPower;
					dealts[k] = new EnemyTypes1();
				}
				foreach (EnemyTypes1.Item item in eWave.enemyTypes1.items1)
				{
					for (int c = 0; c < item.m_count; c++)
					{
						int best = -1;
						int bestAny = 0;
						for (int k = 0; k < pointLength; k++)
						{
							if (remains[k] > remains[bestAny])
							{
								bestAny = k;
							}
							if (eWave.m_pointInfos[k].enemyTypes1.GetItem(item.m_name).m_isExclude)
								continue;
							if (best < 0 || remains[k] > remains[best])
							{
								best = k;
							}
						}
						if (best < 0)
						{
							dealts[bestAny].m_small.m_count += (int)item.m_unitPower;
							remains[bestAny] -= (int)item.m_unitPower;
						}
						else
						{
							dealts[best].GetItem(item.m_name).m_count++;
							remains[best] -= item.m_unitPower;
						}
					}
				}

				bool isHeavy = false;
				for (int k = 0; k < pointLength; k++)
				{
					EnemyTypes1 dealt = dealts[k];
					eWave.m_pointInfos[k].enemyTypes1.SetCounts(dealt.m_small.m_count, dealt.m_big.m_count, dealt.m_giant.m_count,
						dealt.m_fast.m_count, dealt.m_dog.m_count, dealt.m_crawl.m_count);
					isHeavy = isHeavy || dealt.m_giant.m_count > 0 || dealt.m_big.m_count > 0;
				}
				eWave.SetEnemyGroups();

				// Big and giant enemies are announced.
				eWave.m_isWarning = isHeavy;
			}

			// The stage's mix is what its waves hold.
			EnemyTypes1 deployed = pInfo.DiployedEnemyTypes1;
			pInfo.enemyTypes1.SetCounts(deployed.m_small.m_count, deployed.m_big.m_count, deployed.m_giant.m_count,
				deployed.m_fast.m_count, deployed.m_dog.m_count, deployed.m_crawl.m_count);
			pInfo.enemyTypes1.m_giant.m_isExclude = !isGiant;
			pInfo.enemyTypes1.m_dog.m_isExclude = !isDog;

			pInfo.m_difficulty = level + (pInfo.m_isBoss ? 1 : 0);
			pInfo.m_rewardCash = 500 + level * 250 + pInfo.m_bonusCash;
			pInfo.m_rewardGold = (pInfo.m_isBoss ? 3 : 0) + pInfo.m_bonusGold;

			if (isBonus)
			{
				if (pInfo.m_bonusEquipedWeapons == null)
				{
					pInfo.m_bonusEquipedWeapons = ItemManager.GetExtraEquipedWeapons(new string[] { "arms@HMG", "arms@rpg" }, new int[] { 1000, 20 });
				}
				if (pInfo.m_bonusOwnedSoldiers == null)
				{
					int size = Mathf.Clamp(pInfo.deploySize, 0, m_bonusSoldierNames.Length);
					string[] soldierNames = new string[size];
					Array.Copy(m_bonusSoldierNames, soldierNames, size);
					pInfo.m_bonusOwnedSoldiers = ItemManager.GetExtraOwnedSoldiers(soldierNames, m_bonusSoldierWeapons);
				}
			}
		}

		/// <summary>
		/// The first campaign is open; each next one opens when the one before has its boss
		/// stage cleared. In an open campaign the first stage is open and each next one opens
		/// when the one before is cleared (completedLevel above 0); the first open stage not yet
		/// cleared is the next to play.
		/// </summary>
		public static void SetLocks()
		{
			bool isCateOpen = true;
			foreach (CateItem1 cate in cates1.Values)
			{
				cate.locked = isCateOpen ? "false" : "true";

				bool isPhaseOpen = isCateOpen;
				bool isNextSet = false;
				foreach (PhaseInfo phase in cate.m_phases.Values)
				{
					phase.m_locked = isPhaseOpen ? "false" : "true";
					phase.m_isNextPlay = false;
					if (isPhaseOpen && !isNextSet && phase.completedLevel < 1)
					{
						phase.m_isNextPlay = true;
						isNextSet = true;
					}
					isPhaseOpen = isPhaseOpen && phase.completedLevel > 0;
				}

				isCateOpen = isCateOpen && (cate.isBossCompleted || cate.progress >= 1f);
			}
		}

		/// <summary>
		/// Called back from a stage: sets the locks, and picks the campaign to show. With no
		/// campaign chosen it is the last open one; when the stage just cleared was the boss of
		/// the chosen campaign, the campaign it opened.
		/// </summary>
		public static void CheckNextCate1()
		{
			SetLocks();

			CateItem1 lastOpen = null;
			CateItem1 next = null;
			bool isAfterSelected = false;
			foreach (CateItem1 cate in cates1.Values)
			{
				if (isAfterSelected && next == null)
				{
					next = cate;
				}
				if (cate == selectedCate1)
				{
					isAfterSelected = true;
				}
				if (cate.locked == "false")
				{
					lastOpen = cate;
				}
			}

			if (selectedCate1 == null || !isAfterSelected)
			{
				selectedCate1 = lastOpen;
				return;
			}

			if (next != null && next.locked == "false" && m_selectedPhase != null
				&& m_selectedPhase.m_cate1 == selectedCate1 && m_selectedPhase.m_isBoss && m_selectedPhase.completedLevel > 0)
			{
				selectedCate1 = next;
			}
		}

		/// <summary>
		/// Keeps the better of the stage's best result and this one (higher completedLevel, then
		/// higher score), counts the play, and saves every best result.
		/// </summary>
		public static void SaveBestDone(PhaseInfo pInfo, DonePhaseInfo doneInfo)
		{
			DonePhaseInfo best = pInfo.m_bestDoneInfo;
			if (best == null || doneInfo.completedLevel > best.completedLevel
				|| (doneInfo.completedLevel == best.completedLevel && doneInfo.earnedScore > best.earnedScore))
			{
				doneInfo.playCount = (best == null) ? 1 : best.playCount + 1;
				pInfo.m_bestDoneInfo = doneInfo;
				m_bestDones[pInfo.m_key] = doneInfo;
			}
			else
			{
				best.playCount++;
			}

			Dictionary<string, DonePhaseInfo.SaveItems> saveData = new Dictionary<string, DonePhaseInfo.SaveItems>();
			foreach (KeyValuePair<string, DonePhaseInfo> kv in m_bestDones)
			{
				saveData.Add(kv.Key, new DonePhaseInfo.SaveItems(kv.Value));
			}
			PersistentData.serialData.EncFile(PersistentData.serialData.saveFileTable.donePhases, saveData);
		}

		/// <summary>
		/// Reads the saved best results; no file means none yet.
		/// </summary>
		static void LoadBestDone()
		{
			m_bestDones = new Dictionary<string, DonePhaseInfo>();

			string file = PersistentData.serialData.saveFileTable.donePhases;
			Dictionary<string, DoneSaveItems> saveData = PersistentData.serialData.DecFile<Dictionary<string, DoneSaveItems>>(file);
			if (saveData == null)
				return;

			foreach (KeyValuePair<string, DoneSaveItems> kv in saveData)
			{
				DoneSaveItems si = kv.Value;
				DonePhaseInfo doneInfo = new DonePhaseInfo();
				doneInfo.phaseKey = si.phaseKey;
				doneInfo.completedLevel = si.completedLevel;
				doneInfo.earnedScore = si.earnedScore;
				doneInfo.earnedXp = si.earnedXp;
				doneInfo.earnedCash = si.earnedMoney;
				doneInfo.earnedGold = si.earnedGold;
				doneInfo.kills = si.kills;
				doneInfo.headshots = si.headshots;
				doneInfo.donePlayDate = si.donePlayDate;
				doneInfo.donePlayTime = si.donePlayTime;
				m_bestDones[kv.Key] = doneInfo;
			}
		}

		/// <summary>
		/// The endless stage for a wave: always on the same map, its level is the wave, with one
		/// more enemy wave every fourth wave up to four. It pays no stage reward (endless pays by
		/// its own rule).
		/// </summary>
		public static PhaseInfo GetPhaseseEndless(int wave)
		{
			wave = Mathf.Max(wave, 1);
			CateItem1 cate1 = new CateItem1("Endless", "Endless", 0, true);
			PhaseInfo pInfo = AddPhase(ref cate1, m_endlessMap, "Endless " + wave);
			pInfo.SetLevels(wave, 1 + Mathf.Min((wave - 1) / 4, 3));
			SetPhaseInfo(ref pInfo, false);
			pInfo.m_rewardCash = 0;
			pInfo.m_rewardGold = 0;
			return pInfo;
		}

		/// <summary>
		/// DonePhaseInfo.SaveItems as read back (it has no empty constructor to read into).
		/// </summary>
		[Serializable]
		private class DoneSaveItems
		{
			public string phaseKey;
			public int completedLevel;
			public int earnedScore;
			public int earnedXp;
			public int earnedMoney;
			public int earnedGold;
			public int kills;
			public int headshots;
			public string donePlayDate;
			public int donePlayTime;
		}
	}
}
