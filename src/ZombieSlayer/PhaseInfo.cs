/*
 * Models campaign stages and the enemy waves inside them, with most values held in Secure1 wrapper
 * fields behind plain properties. A CateItem1 owns PhaseInfo stages keyed by stage key and sums
 * them up: distinct locations, the share completed, and whether the boss was beaten. A PhaseInfo
 * is built from a key and scene names, then set up through its Set methods and AddWave. Each
 * EnemyWave holds SpawnPointInfo entries whose EnemyGroup turns type counts into named enemies,
 * which RandomSpawnEnemyName hands out one at a time. DonePhaseInfo records a finished play and is
 * linked to a stage as m_bestDoneInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace ZombieSlayer
{
	/// <summary>
	/// Category of stages, with summary properties computed afresh from m_phases on every read.
	/// </summary>
	public class CateItem1
	{
		private Secure1.string1 _key;

		public string key
		{
			get
			{
				return this._key.val;
			}
			set
			{
				this._key.val = value;
			}
		}

		private Secure1.int1 _index;

		public int index
		{
			get
			{
				return this._index.val;
			}
			set
			{
				this._index.val = value;
			}
		}

		private Secure1.string1 _label;

		public string label
		{
			get
			{
				return this._label.val;
			}
			set
			{
				this._label.val = value;
			}
		}

		private Secure1.string1 _locked;

		public string locked
		{
			get
			{
				return this._locked.val;
			}
			set
			{
				this._locked.val = value;
			}
		}

		private Secure1.int1 _levelMin;

		public int levelMin
		{
			get
			{
				return this._levelMin.val;
			}
			set
			{
				this._levelMin.val = value;
			}
		}

		private Secure1.bool1 _hidden;

		public bool hidden
		{
			get
			{
				return this._hidden.val;
			}
			set
			{
				this._hidden.val = value;
			}
		}

		/// <summary>
		/// Keyed by PhaseInfo.m_key; AddItem uses Dictionary.Add, so a second stage with the same
		/// key throws ArgumentException.
		/// </summary>
		public Dictionary<string, PhaseInfo> m_phases = new Dictionary<string, PhaseInfo>();

		/// <summary>
		/// Collects each stage's location once, in enumeration order, skipping stages whose scene
		/// name matches no known location and so yields an empty string.
		/// </summary>
		public List<string> locationList
		{
			get
			{
				List<string> list = new List<string>();
				foreach (PhaseInfo phaseInfo in this.m_phases.Values)
				{
					string location = phaseInfo.location;
					if (location != string.Empty)
					{
						if (!list.Contains(location))
						{
							list.Add(location);
						}
					}
				}
				return list;
			}
		}

		/// <summary>
		/// Fraction of stages whose best result has completedLevel above zero; stages never played
		/// (m_bestDoneInfo null) count as not done. With 2 of 5 done this gives 0.4, and an empty
		/// category gives 0.
		/// </summary>
		public float progress
		{
			get
			{
				if (this.m_phases.Count < 1)
				{
					return 0f;
				}
				int doneCount = 0;
				foreach (PhaseInfo phaseInfo in this.m_phases.Values)
				{
					if (phaseInfo.m_bestDoneInfo != null)
					{
						if (phaseInfo.m_bestDoneInfo.completedLevel > 0)
						{
							doneCount++;
						}
					}
				}
				if (doneCount == 0)
				{
					return 0f;
				}
				if (doneCount == this.m_phases.Count)
				{
					return 1f;
				}
				return (float)doneCount / this.m_phases.Count;
			}
		}

		/// <summary>
		/// Only the first boss stage met while enumerating decides the result: it returns true if
		/// that stage was completed and false otherwise, without looking at later boss stages. No
		/// boss stage, or no stages, gives false.
		/// </summary>
		public bool isBossCompleted
		{
			get
			{
				if (this.m_phases.Count < 1)
				{
					return false;
				}
				foreach (PhaseInfo phaseInfo in this.m_phases.Values)
				{
					if (phaseInfo.m_isBoss)
					{
						if (phaseInfo.m_bestDoneInfo != null && phaseInfo.m_bestDoneInfo.completedLevel > 0)
						{
							return true;
						}
						return false;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// New categories start locked, with the lock held as the string "true" rather than a bool.
		/// </summary>
		public CateItem1(string key, string label, int levelMin, bool hidden)
		{
			this.key = key;
			this.label = label;
			this.locked = "true";
			this.levelMin = levelMin;
			this.hidden = hidden;
		}

		/// <summary>
		/// Links the stage back to this category before storing it, which PhaseInfo.index relies
		/// on.
		/// </summary>
		public void AddItem(PhaseInfo item)
		{
			item.m_cate1 = this;
			this.m_phases.Add(item.m_key, item);
		}
	}
	/// <summary>
	/// One playable stage: scene, rewards, levels, the waves it spawns, and the best result
	/// recorded for it.
	/// </summary>
	public class PhaseInfo
	{
		/// <summary>
		/// AddWave reads this to pick the default gap between waves.
		/// </summary>
		public enum playTypeEnum
		{
			elimination,
			timeKeep
		}

		/// <summary>
		/// Values are full 0, basics 1, shorts 11, longs 12 (one past shorts), shorts_longs 21.
		/// </summary>
		public enum PointTypeEnum
		{
			full,
			basics,
			shorts = 11,
			longs,
			shorts_longs = 21
		}

		private Secure1.int1 _playType;

		public PhaseInfo.playTypeEnum m_playType
		{
			get
			{
				return (PhaseInfo.playTypeEnum)this._playType.val;
			}
			set
			{
				this._playType.val = (int)value;
			}
		}

		private Secure1.string1 _sceneName;

		public string m_sceneName
		{
			get
			{
				return this._sceneName.val;
			}
			set
			{
				this._sceneName.val = value;
			}
		}

		private Secure1.string1 _key;

		public string m_key
		{
			get
			{
				return this._key.val;
			}
			set
			{
				this._key.val = value;
			}
		}

		private Secure1.string1 _text;

		public string m_text
		{
			get
			{
				return this._text.val;
			}
			set
			{
				this._text.val = value;
			}
		}

		private Secure1.float1 _difficulty;

		public float m_difficulty
		{
			get
			{
				return this._difficulty.val;
			}
			set
			{
				this._difficulty.val = value;
			}
		}

		private Secure1.float1 _basicSpeedRate;

		public float m_basicSpeedRate
		{
			get
			{
				return this._basicSpeedRate.val;
			}
			set
			{
				this._basicSpeedRate.val = value;
			}
		}

		private Secure1.float1 _healthRate;

		public float m_healthRate
		{
			get
			{
				return this._healthRate.val;
			}
			set
			{
				this._healthRate.val = value;
			}
		}

		private Secure1.float1 _survivalTime;

		public float m_survivalTime
		{
			get
			{
				return this._survivalTime.val;
			}
			set
			{
				this._survivalTime.val = value;
			}
		}

		public string m_tag1 = string.Empty;

		private Secure1.string1 _playerPoint;

		public string m_playerPoint
		{
			get
			{
				return this._playerPoint.val;
			}
			set
			{
				this._playerPoint.val = value;
			}
		}

		private Secure1.string1 _locked;

		public string m_locked
		{
			get
			{
				return this._locked.val;
			}
			set
			{
				this._locked.val = value;
			}
		}

		private Secure1.bool1 _isNextPlay;

		public bool m_isNextPlay
		{
			get
			{
				return this._isNextPlay.val;
			}
			set
			{
				this._isNextPlay.val = value;
			}
		}

		public int[] selectedSpawnPointGroupIndexs;

		private Secure1.int1 _rewardCash;

		public int m_rewardCash
		{
			get
			{
				return this._rewardCash.val;
			}
			set
			{
				this._rewardCash.val = value;
			}
		}

		private Secure1.int1 _rewardGold;

		public int m_rewardGold
		{
			get
			{
				return this._rewardGold.val;
			}
			set
			{
				this._rewardGold.val = value;
			}
		}

		private Secure1.int1 _level;

		public int m_level
		{
			get
			{
				return this._level.val;
			}
			set
			{
				this._level.val = value;
			}
		}

		private Secure1.int1 _waveLevel;

		public int m_waveLevel
		{
			get
			{
				return this._waveLevel.val;
			}
			set
			{
				this._waveLevel.val = value;
			}
		}

		private Secure1.string1 _waveWay1;

		public string m_waveWay1
		{
			get
			{
				return this._waveWay1.val;
			}
			set
			{
				this._waveWay1.val = value;
			}
		}

		private Secure1.int1 _pointType1;

		public PhaseInfo.PointTypeEnum m_pointType1
		{
			get
			{
				return (PhaseInfo.PointTypeEnum)this._pointType1.val;
			}
			set
			{
				this._pointType1.val = (int)value;
			}
		}

		private Secure1.int1 _sizeType1;

		public int m_sizeType1
		{
			get
			{
				return this._sizeType1.val;
			}
			set
			{
				this._sizeType1.val = value;
			}
		}

		public Secure1.floatList1 m_spawnTimes = new Secure1.floatList1();

		private Secure1.int1 _bonusCash;

		public int m_bonusCash
		{
			get
			{
				return this._bonusCash.val;
			}
			set
			{
				this._bonusCash.val = value;
			}
		}

		private Secure1.int1 _bonusGold;

		public int m_bonusGold
		{
			get
			{
				return this._bonusGold.val;
			}
			set
			{
				this._bonusGold.val = value;
			}
		}

		private Secure1.bool1 _isLast;

		public bool m_isLast1
		{
			get
			{
				return this._isLast.val;
			}
			set
			{
				this._isLast.val = value;
			}
		}

		private Secure1.bool1 _isBoss;

		public bool m_isBoss
		{
			get
			{
				return this._isBoss.val;
			}
			set
			{
				this._isBoss.val = value;
			}
		}

		private Secure1.int1 _sortBig;

		public int m_sortBig
		{
			get
			{
				return this._sortBig.val;
			}
			set
			{
				this._sortBig.val = value;
			}
		}

		private Secure1.int1 _sortFast;

		public int m_sortFast
		{
			get
			{
				return this._sortFast.val;
			}
			set
			{
				this._sortFast.val = value;
			}
		}

		public EnemyTypes1 enemyTypes1 = new EnemyTypes1();

		private Secure1.int1 _addLevel;

		public int m_addLevel
		{
			get
			{
				return this._addLevel.val;
			}
			set
			{
				this._addLevel.val = value;
			}
		}

		private Secure1.int1 _addWaveLevel;

		public int m_addWaveLevel
		{
			get
			{
				return this._addWaveLevel.val;
			}
			set
			{
				this._addWaveLevel.val = value;
			}
		}

		private Secure1.float1 _waveDelay;

		public float m_waveDelay
		{
			get
			{
				return this._waveDelay.val;
			}
			set
			{
				this._waveDelay.val = value;
			}
		}

		/// <summary>
		/// Builds a new tally on each read by adding every spawn point's type counts from every
		/// wave, so a type used at several points is summed by AddEnemyType.
		/// </summary>
		public EnemyTypes1 DiployedEnemyTypes1
		{
			get
			{
				EnemyTypes1 enemyTypes = new EnemyTypes1();
				foreach (EnemyWave enemyWave in this.m_enemyWaves)
				{
					foreach (EnemyWave.SpawnPointInfo spawnPointInfo in enemyWave.m_pointInfos)
					{
						foreach (EnemyTypes1.Item item in spawnPointInfo.enemyTypes1.items1)
						{
							enemyTypes.AddEnemyType(item.m_name, item.m_count);
						}
					}
				}
				return enemyTypes;
			}
		}

		/// <summary>
		/// Looked up in the constructor from the map name alone; deploySize reads it.
		/// </summary>
		public SceneInfo sceneInfo;

		/// <summary>
		/// Filled through AddWave; the list reference never changes, but its contents do.
		/// </summary>
		public readonly List<EnemyWave> m_enemyWaves = new List<EnemyWave>();

		/// <summary>
		/// Set by CateItem1.AddItem; index reads it and needs it to be set.
		/// </summary>
		public CateItem1 m_cate1;

		/// <summary>
		/// Null until a result is recorded; completedLevel and the category summaries treat null as
		/// not done.
		/// </summary>
		public DonePhaseInfo m_bestDoneInfo;

		/// <summary>
		/// Distinct point groups used by any spawn point of any wave, in first-use order.
		/// </summary>
		public List<SceneInfo.EnemyPointGroup> enemyPointGroups
		{
			get
			{
				List<SceneInfo.EnemyPointGroup> list = new List<SceneInfo.EnemyPointGroup>();
				foreach (EnemyWave enemyWave in this.m_enemyWaves)
				{
					foreach (EnemyWave.SpawnPointInfo spawnPointInfo in enemyWave.m_pointInfos)
					{
						if (!list.Contains(spawnPointInfo.m_ePointGroup))
						{
							list.Add(spawnPointInfo.m_ePointGroup);
						}
					}
				}
				return list;
			}
		}

		public bool m_isTutorial;

		public EquipedWeapons m_bonusEquipedWeapons;

		public OwnedSoldiers m_bonusOwnedSoldiers;

		/// <summary>
		/// True only when the text contains "bonus" in any letter case and at least one of the
		/// bonus weapons or bonus soldiers is set.
		/// </summary>
		public bool isBonus
		{
			get
			{
				if (this.m_text.ToLower().Contains("bonus"))
				{
					if (this.m_bonusEquipedWeapons != null)
					{
						return true;
					}
					if (this.m_bonusOwnedSoldiers != null)
					{
						return true;
					}
				}
				return false;
			}
		}

		private List<string> m_enemyNames;

		private Secure1.int1 _enemyCount;

		/// <summary>
		/// Returns -1 when the stage has no recorded result, so callers can tell never-played from
		/// level 0.
		/// </summary>
		public int completedLevel
		{
			get
			{
				if (this.m_bestDoneInfo != null)
				{
					return this.m_bestDoneInfo.completedLevel;
				}
				return -1;
			}
		}

		/// <summary>
		/// Checks the scene name for each known scene in turn and returns the first match. A name
		/// with the suffix added by the constructor still matches, since Contains is used. No match
		/// gives an empty string.
		/// </summary>
		public string location
		{
			get
			{
				if (this.m_sceneName.Contains("ApocalypticCity1"))
				{
					return "City";
				}
				if (this.m_sceneName.Contains("Complex1"))
				{
					return "Complex";
				}
				if (this.m_sceneName.Contains("Hospital1"))
				{
					return "Hospital";
				}
				if (this.m_sceneName.Contains("Subway1"))
				{
					return "Subway";
				}
				if (this.m_sceneName.Contains("Warehouse1"))
				{
					return "Warehouse";
				}
				return string.Empty;
			}
		}

		public int _countSize1;

		private int m_enemyCount
		{
			get
			{
				return this._enemyCount.val;
			}
			set
			{
				this._enemyCount.val = value;
			}
		}

		/// <summary>
		/// Sums the total count of every spawn point's group and keeps that sum in m_enemyCount.
		/// Later reads return it without recounting once it is above zero. While the sum is zero it
		/// is recomputed on each read.
		/// </summary>
		public int enemyCount
		{
			get
			{
				if (this.m_enemyCount > 0)
				{
					return this.m_enemyCount;
				}
				foreach (EnemyWave enemyWave in this.m_enemyWaves)
				{
					foreach (EnemyWave.SpawnPointInfo spawnPointInfo in enemyWave.m_pointInfos)
					{
						this.m_enemyCount += spawnPointInfo.m_enemyGroup.m_totalCount;
					}
				}
				return this.m_enemyCount;
			}
		}

		/// <summary>
		/// Built once on first read and then returned as is, so waves or groups changed after that
		/// read are not reflected. Each enemy name appears once, in first-seen order.
		/// </summary>
		public List<string> enemyNames
		{
			get
			{
				if (this.m_enemyNames != null)
				{
					return this.m_enemyNames;
				}
				this.m_enemyNames = new List<string>();
				foreach (EnemyWave enemyWave in this.m_enemyWaves)
				{
					foreach (EnemyWave.SpawnPointInfo spawnPointInfo in enemyWave.m_pointInfos)
					{
						foreach (EnemyWave.SpawnPointInfo.EnemyGroup.Enemy enemy in spawnPointInfo.m_enemyGroup.m_enemys)
						{
							if (!this.m_enemyNames.Contains(enemy.m_name))
							{
								this.m_enemyNames.Add(enemy.m_name);
							}
						}
					}
				}
				return this.m_enemyNames;
			}
		}

		/// <summary>
		/// One less than the number of soldier points in the scene; needs sceneInfo to be set.
		/// </summary>
		public int deploySize
		{
			get
			{
				return this.sceneInfo.m_soldierPoints.Length - 1;
			}
		}

		/// <summary>
		/// Position of this stage among its category's stages in the dictionary's enumeration
		/// order, matched by key. If the key is not found the result equals the number of stages.
		/// </summary>
		public int index
		{
			get
			{
				int position = 0;
				foreach (PhaseInfo phaseInfo in this.m_cate1.m_phases.Values)
				{
					if (phaseInfo.m_key == this.m_key)
					{
						break;
					}
					position++;
				}
				return position;
			}
		}

		/// <summary>
		/// Gives fields their no-value markers (size type -99, wave delay -1), starts the stage
		/// locked as the string "true", and builds the scene name.
		/// </summary>
		public PhaseInfo(string key, string mapName, string mapName1, string text)
		{
			try
			{
				this.m_enemyCount = 0;
				this.m_sizeType1 = -99;
				this.m_pointType1 = PhaseInfo.PointTypeEnum.full;
				this.m_waveDelay = -1f;
				this.m_addLevel = 0;
				this.m_addWaveLevel = 0;
				this.m_key = key;
				// The lookup uses the bare map name, while m_sceneName below may carry a suffix.
				this.sceneInfo = MainManager1.mapInfos.GetSceneInfo(mapName);
				this.m_sceneName = mapName;
				// A non-empty second name is appended after an underscore, e.g. "Subway1" and "B"
				// give "Subway1_B".
				if (mapName1 != string.Empty)
				{
					this.m_sceneName = this.m_sceneName + "_" + mapName1;
				}
				this.m_text = text;
				this.m_locked = "true";
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Defaults match the constructor's markers: -99 for size type and -1 for speed rate.
		/// </summary>
		public void _SetInfoSub1(PhaseInfo.PointTypeEnum pointType1 = PhaseInfo.PointTypeEnum.full, string waveWay1 = "3:3:3", int enemySizeType1 = -99, float basicSpeedRate = -1f)
		{
			this.m_waveWay1 = waveWay1;
			this.m_pointType1 = pointType1;
			this.m_sizeType1 = enemySizeType1;
			this.m_basicSpeedRate = basicSpeedRate;
		}

		/// <summary>
		/// Writes the target ratios for the fast and dog types on the stage-level enemyTypes1, and
		/// also overwrites m_basicSpeedRate.
		/// </summary>
		public void SetInfoSub1(float fastRatio = -1f, float dogRatio = -1f, float basicSpeedRate = -1f)
		{
			this.enemyTypes1.m_fast.m_targetRatio = fastRatio;
			this.enemyTypes1.m_dog.m_targetRatio = dogRatio;
			this.m_basicSpeedRate = basicSpeedRate;
		}

		/// <summary>
		/// Sets absolute levels, while UpDownLevels below stores separate offsets; neither method
		/// changes the other's fields.
		/// </summary>
		public void SetLevels(int specificLevel = 0, int waveLevel = 0)
		{
			this.m_waveLevel = waveLevel;
			this.m_level = specificLevel;
		}

		public void UpDownLevels(int addLevel = 0, int addWaveLevel = 0)
		{
			this.m_addLevel = addLevel;
			this.m_addWaveLevel = addWaveLevel;
		}

		public void SetReward(int bonusCash, int bonusGold)
		{
			this.m_bonusCash = bonusCash;
			this.m_bonusGold = bonusGold;
		}

		/// <summary>
		/// A startDelay above zero is kept. Otherwise the first wave gets 0, and later waves get 3
		/// in timeKeep play or 10 in elimination play. The new wave is appended and returned so the
		/// caller can add spawn points to it.
		/// </summary>
		public EnemyWave AddWave(float startDelay = 0f)
		{
			if (startDelay <= 0f)
			{
				if (this.m_enemyWaves.Count < 1)
				{
					startDelay = 0f;
				}
				else if (this.m_playType == PhaseInfo.playTypeEnum.timeKeep)
				{
					startDelay = 3f;
				}
				else
				{
					startDelay = 10f;
				}
			}
			EnemyWave enemyWave = new EnemyWave();
			enemyWave.m_startDelay = startDelay;
			this.m_enemyWaves.Add(enemyWave);
			return enemyWave;
		}
	}
	/// <summary>
	/// One wave of a stage: a start delay, its spawn points and the wave-level enemy types whose
	/// power is split across them.
	/// </summary>
	public class EnemyWave
	{
		public EnemyTypes1 enemyTypes1 = new EnemyTypes1();

		private Secure1.float1 _startDelay;

		public float m_startDelay
		{
			get
			{
				return this._startDelay.val;
			}
			set
			{
				this._startDelay.val = value;
			}
		}

		private Secure1.float1 _activePointRatio1;

		public float m_activePointRatio1
		{
			get
			{
				return this._activePointRatio1.val;
			}
			set
			{
				this._activePointRatio1.val = value;
			}
		}

		public readonly List<EnemyWave.SpawnPointInfo> m_pointInfos = new List<EnemyWave.SpawnPointInfo>();

		private Secure1.bool1 _isWarning;

		public bool m_isWarning
		{
			get
			{
				return this._isWarning.val;
			}
			set
			{
				this._isWarning.val = value;
			}
		}

		/// <summary>
		/// Returns the spawn points ordered by their group's shortDistance, ascending, by sorting
		/// the distances and then picking a matching point for each one.
		/// </summary>
		public List<EnemyWave.SpawnPointInfo> _pointInfosSort
		{
			get
			{
				float[] distances = new float[this.m_pointInfos.Count];
				for (int i = 0; i < this.m_pointInfos.Count; i++)
				{
					distances[i] = this.m_pointInfos[i].m_ePointGroup.shortDistance;
				}
				Array.Sort<float>(distances);
				List<EnemyWave.SpawnPointInfo> list = new List<EnemyWave.SpawnPointInfo>();
				for (int j = 0; j < distances.Length; j++)
				{
					float distance = distances[j];
					foreach (EnemyWave.SpawnPointInfo spawnPointInfo in this.m_pointInfos)
					{
						// A point already listed is passed over, so points that tie on distance
						// each appear once.
						if (distance == spawnPointInfo.m_ePointGroup.shortDistance && !list.Contains(spawnPointInfo))
						{
							list.Add(spawnPointInfo);
							break;
						}
					}
				}
				return list;
			}
		}

		/// <summary>
		/// Returns the spawn points ordered by ascending m_ratioNormal1. The indexes already taken
		/// are tracked, so points with equal ratios are each listed once, in list order.
		/// </summary>
		public List<EnemyWave.SpawnPointInfo> pointInfos_SortByRatio
		{
			get
			{
				float[] ratios = new float[this.m_pointInfos.Count];
				for (int i = 0; i < this.m_pointInfos.Count; i++)
				{
					ratios[i] = this.m_pointInfos[i].enemyTypes1.m_ratioNormal1;
				}
				Array.Sort<float>(ratios);
				List<EnemyWave.SpawnPointInfo> list = new List<EnemyWave.SpawnPointInfo>();
				List<int> usedIndexes = new List<int>();
				for (int j = 0; j < ratios.Length; j++)
				{
					float ratio = ratios[j];
					for (int k = 0; k < ratios.Length; k++)
					{
						EnemyWave.SpawnPointInfo spawnPointInfo = this.m_pointInfos[k];
						if (ratio == spawnPointInfo.enemyTypes1.m_ratioNormal1 && !usedIndexes.Contains(k))
						{
							usedIndexes.Add(k);
							list.Add(spawnPointInfo);
							break;
						}
					}
				}
				return list;
			}
		}

		public EnemyWave()
		{
			this.m_startDelay = 0f;
			this.m_activePointRatio1 = 0f;
		}

		public void AddPointInfo(SceneInfo.EnemyPointGroup ePointGroup, float firstDelay = 0f, float spawnTime = 3.1f, float speedRate = 1f)
		{
			EnemyWave.SpawnPointInfo item = new EnemyWave.SpawnPointInfo(ePointGroup, firstDelay, spawnTime, speedRate);
			this.m_pointInfos.Add(item);
		}

		/// <summary>
		/// Splits the wave's total power across its spawn points. Each point gets a weight: 0.5 if
		/// big enemies are excluded there, else 0.7 if giants are excluded, else a random value
		/// from 1 to 1.5. The weights are then scaled to sum to 1. Example: 0.5, 0.7 and 1.2 become
		/// about 0.208, 0.292 and 0.5.
		/// </summary>
		public void SetSpawnPointInitPower()
		{
			float total = 0f;
			foreach (EnemyWave.SpawnPointInfo spawnPointInfo in this.m_pointInfos)
			{
				EnemyWave.SpawnPointInfo.EnemyGroup enemyGroup = spawnPointInfo.m_enemyGroup;
				// The big-exclusion test comes first, so a point excluding both big and giant gets
				// 0.5.
				if (spawnPointInfo.m_ePointGroup.isExcludeBig)
				{
					enemyGroup.enemyTypes1.m_ratioNormal1 = 0.5f;
				}
				else if (spawnPointInfo.m_ePointGroup.isExcludeGiant)
				{
					enemyGroup.enemyTypes1.m_ratioNormal1 = 0.7f;
				}
				else
				{
					enemyGroup.enemyTypes1.m_ratioNormal1 = UnityEngine.Random.Range(1f, 1.5f);
				}
				total += enemyGroup.enemyTypes1.m_ratioNormal1;
			}
			// Writes through the same object set above, since SpawnPointInfo.enemyTypes1 forwards
			// to its group's enemyTypes1. With no points the loop does nothing.
			foreach (EnemyWave.SpawnPointInfo spawnPointInfo in this.m_pointInfos)
			{
				spawnPointInfo.enemyTypes1.m_ratioNormal1 = spawnPointInfo.enemyTypes1.m_ratioNormal1 / total;
			}
			// Goes through points from smallest to largest share. Each gets its share of sumPower
			// cut to a whole number, and the last gets what is left, so the parts add up to
			// sumPower. Example: with sumPower 100 and the shares above, the points get 20, 29 and
			// 51.
			List<EnemyWave.SpawnPointInfo> list = this.pointInfos_SortByRatio;
			float sumPower = this.enemyTypes1.sumPower;
			total = 0f;
			for (int i = 0; i < list.Count; i++)
			{
				EnemyTypes1 enemyTypes = list[i].enemyTypes1;
				if (i == list.Count - 1)
				{
					enemyTypes.m_initPower = sumPower - total;
					break;
				}
				enemyTypes.m_initPower = (int)(enemyTypes.m_ratioNormal1 * sumPower);
				total += enemyTypes.m_initPower;
			}
		}

		/// <summary>
		/// Rebuilds the named enemy list of every spawn point in this wave from that point's type
		/// counts.
		/// </summary>
		public void SetEnemyGroups()
		{
			foreach (EnemyWave.SpawnPointInfo spawnPointInfo in this.m_pointInfos)
			{
				spawnPointInfo.m_enemyGroup.SetEnemyGroup();
			}
		}

		/// <summary>
		/// A spawn point group in the scene together with the enemy group that spawns there.
		/// </summary>
		public class SpawnPointInfo
		{
			public EnemyWave.SpawnPointInfo.EnemyGroup m_enemyGroup;

			public SceneInfo.EnemyPointGroup m_ePointGroup;

			/// <summary>
			/// Values stored in m_workingState.
			/// </summary>
			public static class WorkingState
			{
				public const int NONE = 0;
				public const int WAIT = 1;
			}

			private Secure1.int1 _workingState;

			public int m_workingState
			{
				get
				{
					return this._workingState.val;
				}
				set
				{
					this._workingState.val = value;
				}
			}

			/// <summary>
			/// Forwards to the enemy group, so reading or replacing it acts on
			/// m_enemyGroup.enemyTypes1.
			/// </summary>
			public EnemyTypes1 enemyTypes1
			{
				get
				{
					return this.m_enemyGroup.enemyTypes1;
				}
				set
				{
					this.m_enemyGroup.enemyTypes1 = value;
				}
			}

			/// <summary>
			/// Copies the point group's exclusions for big, giant, fast and dog onto the new
			/// group's type settings.
			/// </summary>
			public SpawnPointInfo(SceneInfo.EnemyPointGroup ePointGroup, float firstDelay, float spawnTime, float speedRate = 1f)
			{
				this.m_ePointGroup = ePointGroup;
				this.m_enemyGroup = new EnemyWave.SpawnPointInfo.EnemyGroup(firstDelay, spawnTime, speedRate);
				this.m_enemyGroup.enemyTypes1.m_big.m_isExclude = this.m_ePointGroup.isExcludeBig;
				this.m_enemyGroup.enemyTypes1.m_giant.m_isExclude = this.m_ePointGroup.isExcludeGiant;
				this.m_enemyGroup.enemyTypes1.m_fast.m_isExclude = this.m_ePointGroup.isExcludeFast;
				this.m_enemyGroup.enemyTypes1.m_dog.m_isExclude = this.m_ePointGroup.isExcludeDog;
			}

			/// <summary>
			/// Concrete enemies to spawn at one point, plus the remaining counts used while handing
			/// them out.
			/// </summary>
			public class EnemyGroup
			{
				private Secure1.float1 _firstDelay;

				public float m_firstDelay
				{
					get
					{
						return this._firstDelay.val;
					}
					set
					{
						this._firstDelay.val = value;
					}
				}

				private Secure1.float1 _spawnTime;

				public float m_spawnTime
				{
					get
					{
						return this._spawnTime.val;
					}
					set
					{
						this._spawnTime.val = value;
					}
				}

				private Secure1.int1 _totalCount;

				public int m_totalCount
				{
					get
					{
						return this._totalCount.val;
					}
					set
					{
						this._totalCount.val = value;
					}
				}

				private Secure1.int1 _remainCount;

				private int m_remainCount
				{
					get
					{
						return this._remainCount.val;
					}
					set
					{
						this._remainCount.val = value;
					}
				}

				private Secure1.float1 _speedRate;

				public float m_speedRate
				{
					get
					{
						return this._speedRate.val;
					}
					set
					{
						this._speedRate.val = value;
					}
				}

				public EnemyTypes1 enemyTypes1 = new EnemyTypes1();

				/// <summary>
				/// Set when the group runs out of enemies to hand out.
				/// </summary>
				public bool m_isCompleted;

				private bool m_isStarted;

				public List<EnemyWave.SpawnPointInfo.EnemyGroup.Enemy> m_enemys = new List<EnemyWave.SpawnPointInfo.EnemyGroup.Enemy>();

				/// <summary>
				/// One named enemy model with its type key, its planned count and how many are
				/// still to spawn.
				/// </summary>
				public class Enemy
				{
					public string m_name;

					public string m_type;

					public int m_count;

					public int m_remainCount;

					public Enemy(string name, string type, int count)
					{
						this.m_name = name;
						this.m_type = type;
						this.m_count = count;
						this.m_remainCount = count;
					}
				}

				public EnemyGroup(float firstDelay, float spawnTime, float speedRate = 1f)
				{
					this.m_firstDelay = firstDelay;
					this.m_spawnTime = spawnTime;
					this.m_speedRate = speedRate;
				}

				public EnemyGroup()
				{
				}

				/// <summary>
				/// Merges by name: an existing entry gets the extra count and keeps its original
				/// type. Either way the group total grows by count.
				/// </summary>
				public void Add(string enemyName, string enemyType, int count)
				{
					foreach (EnemyWave.SpawnPointInfo.EnemyGroup.Enemy enemy in this.m_enemys)
					{
						if (enemy.m_name == enemyName)
						{
							enemy.m_count += count;
							this.m_totalCount += count;
							return;
						}
					}
					EnemyWave.SpawnPointInfo.EnemyGroup.Enemy item = new EnemyWave.SpawnPointInfo.EnemyGroup.Enemy(enemyName, enemyType, count);
					this.m_enemys.Add(item);
					this.m_totalCount += count;
				}

				public void SetEnemyGroup()
				{
					// The name list is declared outside the loop, so an unknown name, or "crawl", adds
					// nothing unless an earlier item left a value in it. For "crawl" it is cleared
					// explicitly, so nothing is added.
					string[] names = null;
					// The enemy list and its total are rebuilt from enemyTypes1, so calling this
					// again replaces the earlier counts.
					this.m_enemys.Clear();
					this.m_totalCount = 0;
					this.m_enemys = new List<EnemyWave.SpawnPointInfo.EnemyGroup.Enemy>();
					foreach (EnemyTypes1.Item item in this.enemyTypes1.items1)
					{
						// Each unit of a type's count draws one name at random, so a "small" count
						// of 3 may spread over up to three different models.
						for (int i = 0; i < item.m_count; i++)
						{
							string kind = item.m_name;
							if (kind != null)
							{
								if (kind != "fast")
								{
									if (kind != "small")
									{
										if (kind != "big")
										{
											if (kind != "giant")
											{
												if (kind != "dog")
												{
													if (kind == "crawl")
													{
														names = null;
													}
												}
												else
												{
													names = new string[]
													{
														"DobermanZombie1"
													};
												}
											}
											else
											{
												names = new string[]
												{
													"Giant_ZombieABv1_Parts"
												};
											}
										}
										else
										{
											names = new string[]
											{
												"Strong_Slow_ZombieABv2_Parts",
												"Strong_Slow_ZombieAEv2_parts"
											};
										}
									}
									else
									{
										names = new string[]
										{
											"Normal_ZombieAA_v01_Parts",
											"Normal_ZombieAA_v02_Parts",
											"Normal_ZombieAD_A_Parts",
											"Normal_ZombieAEv1_parts"
										};
									}
								}
								else
								{
									names = new string[]
									{
										"Fast_Zombie1_1",
										"Fast_Zombie2_1"
									};
								}
							}
							if (names != null)
							{
								// The int overload of Random.Range excludes the upper bound, so
								// every name in the array can be drawn.
								int index = UnityEngine.Random.Range(0, names.Length);
								string enemyName = names[index];
								this.Add(enemyName, item.m_name, 1);
							}
						}
					}
				}

				/// <summary>
				/// On the first call of a round, the group and each enemy get their remaining
				/// counts reset to the full counts. Enemies need to be filled in by SetEnemyGroup
				/// or Add first.
				/// </summary>
				public string RandomSpawnEnemyName()
				{
					if (!this.m_isStarted)
					{
						this.m_remainCount = this.m_totalCount;
						foreach (EnemyWave.SpawnPointInfo.EnemyGroup.Enemy enemy in this.m_enemys)
						{
							enemy.m_remainCount = enemy.m_count;
						}
					}
					this.m_isStarted = true;
					// Any giant with spawns left is always handed out before other enemies.
					foreach (EnemyWave.SpawnPointInfo.EnemyGroup.Enemy enemy in this.m_enemys)
					{
						if (enemy.m_remainCount >= 1)
						{
							if (enemy.m_type == "giant")
							{
								return this.RandomSpawnEnemyNameSub(enemy);
							}
						}
					}
					// Weighted pick by remaining counts. With A at 3 left and B at 1 left, slot is
					// drawn from 0 to 3: 0 to 2 pick A and 3 picks B.
					int slot = UnityEngine.Random.Range(0, this.m_remainCount);
					foreach (EnemyWave.SpawnPointInfo.EnemyGroup.Enemy enemy in this.m_enemys)
					{
						if (enemy.m_remainCount >= 1)
						{
							if (slot < enemy.m_remainCount)
							{
								return this.RandomSpawnEnemyNameSub(enemy);
							}
							slot -= enemy.m_remainCount;
						}
					}
					// Reached when no enemy has spawns left; the group is marked completed and
					// null is returned.
					this.ResetSpawnWorking();
					return null;
				}

				/// <summary>
				/// Uses up one spawn of the given enemy. When the group's count reaches zero the
				/// round ends, so the next call starts a new round with full counts.
				/// </summary>
				public string RandomSpawnEnemyNameSub(EnemyWave.SpawnPointInfo.EnemyGroup.Enemy em)
				{
					this.m_remainCount--;
					em.m_remainCount--;
					if (this.m_remainCount < 1)
					{
						this.ResetSpawnWorking();
					}
					return em.m_name;
				}

				/// <summary>
				/// Clearing m_isStarted makes the next RandomSpawnEnemyName refill the remaining
				/// counts.
				/// </summary>
				private void ResetSpawnWorking()
				{
					this.m_isCompleted = true;
					this.m_isStarted = false;
				}
			}
		}
	}
	/// <summary>
	/// Same fields as DonePhaseInfo, with nothing added.
	/// </summary>
	public class CompletedPhaseInfo : DonePhaseInfo
	{
	}
	/// <summary>
	/// Result of a finished play of one stage, found by phaseKey.
	/// </summary>
	public class DonePhaseInfo
	{
		private Secure1.string1 _phaseKey;

		public string phaseKey
		{
			get
			{
				return this._phaseKey.val;
			}
			set
			{
				this._phaseKey.val = value;
			}
		}

		private Secure1.int1 _completedLevel;

		public int completedLevel
		{
			get
			{
				return this._completedLevel.val;
			}
			set
			{
				this._completedLevel.val = value;
			}
		}

		private Secure1.int1 _earnedScore;

		public int earnedScore
		{
			get
			{
				return this._earnedScore.val;
			}
			set
			{
				this._earnedScore.val = value;
			}
		}

		private Secure1.int1 _earnedXp;

		public int earnedXp
		{
			get
			{
				return this._earnedXp.val;
			}
			set
			{
				this._earnedXp.val = value;
			}
		}

		private Secure1.int1 _earnedCash;

		public int earnedCash
		{
			get
			{
				return this._earnedCash.val;
			}
			set
			{
				this._earnedCash.val = value;
			}
		}

		private Secure1.int1 _earnedGold;

		public int earnedGold
		{
			get
			{
				return this._earnedGold.val;
			}
			set
			{
				this._earnedGold.val = value;
			}
		}

		private Secure1.int1 _kills;

		public int kills
		{
			get
			{
				return this._kills.val;
			}
			set
			{
				this._kills.val = value;
			}
		}

		private Secure1.int1 _headshots;

		public int headshots
		{
			get
			{
				return this._headshots.val;
			}
			set
			{
				this._headshots.val = value;
			}
		}

		private Secure1.int1 _playCount;

		public int playCount
		{
			get
			{
				return this._playCount.val;
			}
			set
			{
				this._playCount.val = value;
			}
		}

		private Secure1.string1 _donePlayDate;

		public string donePlayDate
		{
			get
			{
				return this._donePlayDate.val;
			}
			set
			{
				this._donePlayDate.val = value;
			}
		}

		private Secure1.int1 _donePlayTime;

		public int donePlayTime
		{
			get
			{
				return this._donePlayTime.val;
			}
			set
			{
				this._donePlayTime.val = value;
			}
		}

		/// <summary>
		/// Plain serializable copy of a result; playCount has no field here.
		/// </summary>
		[Serializable]
		public class SaveItems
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

			public SaveItems(DonePhaseInfo doneInfo)
			{
				this.phaseKey = doneInfo.phaseKey;
				this.completedLevel = doneInfo.completedLevel;
				this.earnedScore = doneInfo.earnedScore;
				this.earnedXp = doneInfo.earnedXp;
				// The cash total is stored under the name earnedMoney.
				this.earnedMoney = doneInfo.earnedCash;
				this.earnedGold = doneInfo.earnedGold;
				this.kills = doneInfo.kills;
				this.headshots = doneInfo.headshots;
				this.donePlayDate = doneInfo.donePlayDate;
				this.donePlayTime = doneInfo.donePlayTime;
			}
		}
	}
}
