/*
 * Holds the player's progress, settings and counters as static values behind properties, and moves
 * them to and from one encoded save file through SerialData1. Setup runs once, guarded by
 * isSetData. It runs either as the ProcSetData coroutine on a game object or synchronously through
 * _SetData. Both zero the values with ResetBasicVariable, build the XP table from maxLevel,
 * acquire the serial data and item manager, then call SetBasicData to load or create the save.
 * Other code changes the properties and calls SaveBasicData to write a full snapshot, while level
 * and XP progress are derived on each read from xpScore and the table.
 */
using System;
using UnityEngine;
using System.Collections;
			 
namespace ZombieSlayer
{
	class PersistentData : MonoBehaviour
	{
		/// <summary>
		/// Each wrapped backing field is read and written only through its .val member by the
		/// matching public property, so callers never handle the Secure1 wrappers directly.
		/// </summary>
		private static Secure1.int1 _score 		= new Secure1.int1();	// overall score // 2014-04-05 비교 복호화 변수
		private static Secure1.int1 _xpScore 	= new Secure1.int1();	// s7 score for xp
		private static Secure1.int1 _money 		= new Secure1.int1();	// money
		private static Secure1.int1 _gold 		= new Secure1.int1();	// cash
		private static Secure1.int1 _kills 		= new Secure1.int1();	// number of zombie killed
		private static Secure1.int1 _headshots	= new Secure1.int1();	// number of head shots
		private static Secure1.int1 _maxRemainPlayCount	= new Secure1.int1();	// 최대 레마인 수...
		private static Secure1.int1 _remainPlayCount	= new Secure1.int1();	// 달려 횟수...
		/// <summary>
		/// The volume and sensitivity1 values are plain ints rather than wrapped ones, and they are
		/// written to the save file alongside the wrapped counters.
		/// </summary>
		public static int musicVolume			= 0;	// 0~100
		public static int soundVolume			= 0;	// 음향, 0~100
		public static int sensitivity1			= 0; // 민감도...
		private static Secure1.int1 _armorCapacity= new Secure1.int1();	// 방탄조끼 착용 체력
		private static Secure1.int1 _ownedBombCount= new Secure1.int1();	// 폭탄 소유 개수
		private static Secure1.int1 _maxLevel	= new Secure1.int1();	// 2013-08-15 : 최대 레벨
		private static Secure1.string1 _lastChargePlayDate= new Secure1.string1();	// play count를 채울 수 있는 시간이 됐을 때 마지막 채운 시점
		private static Secure1.string1 _installDate= new Secure1.string1();	// 깔은 날짜
		private static Secure1.int1 _totalPlayCount= new Secure1.int1();	// 총 게임 횟수
		private static Secure1.int1 _playCount	= new Secure1.int1();	// 플레이 횟수

		private static Secure1.int1 _language1	= new Secure1.int1();	// 2013-06-08 1차 수정 언어 설정 변수
		private static Secure1.int1 _rateCount	= new Secure1.int1();	// 평가한 횟수
		private static Secure1.int1 _shareCount	= new Secure1.int1();	// 공유한 횟수
		
		private static Secure1.int1 _preLevel	= new Secure1.int1();	// 레벨업 체크 할 때 사용된다...
		private static Secure1.int1 _tutorialStep = new Secure1.int1();	// 2013-06-08 2차 수정 현재 튜토리얼이 어떤 단계인지 나타낸다.

		private static Secure1.int1 _endlessBestWave1	= new Secure1.int1();	// 엔들리스 최고 기록 : 웨이브
		private static Secure1.int1 _endlessBestWaveScore1= new Secure1.int1();	// 엔들리스 최고 기록 : 횟수 점수
		private static Secure1.int1 _endlessBestScore1 = new Secure1.int1();	// 엔들리스 최고 기록 : 점수
        private static Secure1.int1 _login1 = new Secure1.int1();	// 로그인 정보...
        
		public static SerialData1 serialData	= null;	// 데이터  파일로 저장하기
		/// <summary>
		/// ProcSetData and _SetData set this to true before doing any work, so a second call of
		/// either returns at once, even while the first coroutine is still running.
		/// </summary>
		public static bool isSetData			= false;

		public static ItemManager itemManager	= null;

		public static bool isNoticeRate			= false;	// 평가하라는 창을 이미 내보냈다...
		public static bool isNoticeGPGSLogin	= false;		// 로그인 했다는 창을 이미 내보냈다...

		/// <summary>
		/// Cumulative XP thresholds, where entry i is the xpScore at which level i ends. The table
		/// has maxLevel + 1 entries and stays null until SetXpLevels runs, which the level getters
		/// rely on.
		/// </summary>
		private static int[] xpLevels			= null;	// 레벨, 경험치

		public static DonePhaseInfo[] donePhaseInfo = null;

        public static int score
        {
            get { return _score.val; }
			set { _score.val = value; }
        }

		public static int xpScore {
			get {
				return _xpScore.val;
			}
			set {
				_xpScore.val = value;
			}
		}

		public static int money {
			get {
				return _money.val;
			}
			set {
				_money.val = value;
			}
		}

		public static int gold {
			get {
				return _gold.val;
			}
			set {
				_gold.val = value;
			}
		}

		public static int kills {
			get {
				return _kills.val;
			}
			set {
				_kills.val = value;
			}
		}

		public static int headshots {
			get {
				return _headshots.val;
			}
			set {
				_headshots.val = value;
			}
		}

		public static int maxRemainPlayCount {
			get {
				return _maxRemainPlayCount.val;
			}
			set {
				_maxRemainPlayCount.val = value;
			}
		}

		public static int remainPlayCount {
			get {
				return _remainPlayCount.val;
			}
			set {
				_remainPlayCount.val = value;
			}
		}

		public static int armorCapacity {
			get {
				return _armorCapacity.val;
			}
			set {
				_armorCapacity.val = value;
			}
		}

		public static int ownedBombCount {
			get {
				return _ownedBombCount.val;
			}
			set {
				_ownedBombCount.val = value;
			}
		}

		public static int maxLevel {
			get {
				return _maxLevel.val;
			}
			set {
				_maxLevel.val = value;
			}
		}

		/// <summary>
		/// 마지막으로 플레이 횟수가 충전 된 시간
		/// </summary>
		public static string lastChargePlayDate {
			get {
				return _lastChargePlayDate.val;
			}
			set {
				_lastChargePlayDate.val = value;
			}
		}

		public static string installDate {
			get {
				return _installDate.val;
			}
			set {
				_installDate.val = value;
			}
		}

		public static int totalPlayCount {
			get {
				return _totalPlayCount.val;
			}
			set {
				_totalPlayCount.val = value;
			}
		}

		public static int playCount {
			get {
				return _playCount.val;
			}
			set {
				_playCount.val = value;
			}
		}

		public static int language1 {
			get {
				return _language1.val;
			}
			set {
				_language1.val = value;
			}
		}

		public static int rateCount {
			get {
				return _rateCount.val;
			}
			set {
				_rateCount.val = value;
			}
		}

		public static int shareCount {
			get {
				return _shareCount.val;
			}
			set {
				_shareCount.val = value;
			}
		}

		public static int m_preLevel {
			get {
				return _preLevel.val;
			}
			set {
				_preLevel.val = value;
			}
		}

		public static int tutorialStep {
			get {
				return _tutorialStep.val;
			}
			set {
				_tutorialStep.val = value;
			}
		}

		public static int endlessBestWave1 {
			get {
				return _endlessBestWave1.val;
			}
			set {
				_endlessBestWave1.val = value;
			}
		}

		public static int endlessBestWaveScore1 {
			get {
				return _endlessBestWaveScore1.val;
			}
			set {
				_endlessBestWaveScore1.val = value;
			}
		}

		public static int endlessBestScore1 {
			get {
				return _endlessBestScore1.val;
			}
			set {
				_endlessBestScore1.val = value;
			}
		}

        public static int login1
        {
            get
            {
                return _login1.val;
            }
            set
            {
                _login1.val = value;
            }
        }

        public static int level {
			get {
				// Scans from index 0 for the first threshold the xpScore has not reached. With
				// thresholds 1000 and 4600, an xpScore of 500 gives level 0 and 3000 gives level
				// 1; passing every checked threshold returns maxLevel.
				for (int i = 0; i < maxLevel; i++) {
					if (xpScore < xpLevels[i]) {
						return i;
					}
				}

				return maxLevel;
			}
		}

		/// <summary>
		/// 현재 경험치에서 다음 레벨과의 점수 차이를 나타낸다.
		/// </summary>
		public static int nextLevelXPScore {
			// Returns progress inside the current level, measured from the previous threshold. At
			// level 0 this is the raw xpScore, and at or beyond maxLevel it is a fixed 100.
			// Example: an xpScore of 3000 at level 1 gives 3000 - 1000 = 2000.
			get {
				int currentLevel = PersistentData.level;

				if (currentLevel < 1) {
					return xpScore;
				}
				else if (currentLevel >= maxLevel) {
					return 100;
				}

				return xpScore - xpLevels[currentLevel - 1];
			}
		}

		/// <summary>
		/// 최대한 받을 수 있는 경험치.
		/// </summary>
		public static int maxNextLevelXPScore {
			// Returns the width of the current level, the gap between its threshold and the
			// previous one. At maxLevel this and nextLevelXPScore both return 100. Example: level
			// 1 gives 4600 - 1000 = 3600.
			get {
				int currentLevel = PersistentData.level;

				if (currentLevel < 1) {
					// Level 0 has no previous threshold, so the whole first threshold (1000) is
					// the span.
					return xpLevels[currentLevel];
				}
				else if (currentLevel >= maxLevel) {
					return 100;
				}

				return xpLevels[currentLevel] - xpLevels[currentLevel - 1];
			}
		}

		/// <summary>
		/// Coroutine form of setup, which reads SerialData1 and ItemManager components from the
		/// same game object. It waits for ItemManager.ProcInit to finish before SetBasicData runs,
		/// because that method reads ItemManager.sellWeapons when no save exists.
		/// </summary>
		public IEnumerator ProcSetData() {
			if (PersistentData.isSetData) {
				yield break;
			}

			PersistentData.isSetData = true;

            this.m_time = Time.time;

			ResetBasicVariable();

			// maxLevel must be set before SetXpLevels, since the table size and its loop bound
			// come from it.
			PersistentData.maxRemainPlayCount = 10;
			PersistentData.maxLevel = 100;	// 100 레벨 최대

			PersistentData.SetXpLevels();

			PersistentData.serialData = GetComponent<SerialData1>();

            yield return this.wait002;

            TrackTime("SetData ResetBasicVariable: ");

			PersistentData.itemManager = GetComponent<ItemManager>();
			yield return StartCoroutine(PersistentData.itemManager.ProcInit());

            // Restarts the timer so that the next TrackTime covers only SetBasicData and the wait
            // after it.
            this.m_time = Time.time;
			
			PersistentData.SetBasicData();	// 기본 개발 데이터.

            yield return this.wait002;

            TrackTime("SetData SetBasicData: ");
		} // end function

        /// <summary>
        /// A single WaitForSeconds instance is reused by both yields instead of allocating a new
        /// one each time.
        /// </summary>
        WaitForSeconds wait002 = new WaitForSeconds(0.02f);
        float m_time;
        float m_preTime;

        /// <summary>
        /// Logs the seconds elapsed since m_time under the given label, then advances m_time, so
        /// consecutive calls measure consecutive stretches.
        /// </summary>
        void TrackTime(string text)
        {
            this.m_preTime = this.m_time;
            this.m_time = Time.time;

            Debug.Log(text + (this.m_time - this.m_preTime));
        }

        /// <summary>
        /// Synchronous form of setup. It creates SerialData1 and ItemManager with new instead of
        /// reading components, and calls ItemManager._Init in place of the coroutine. serialData is
        /// still assigned before SetBasicData reads the save.
        /// </summary>
        public static void _SetData()
        {
			if (PersistentData.isSetData) {
				return;
			}

			PersistentData.isSetData = true;

			ResetBasicVariable();

			PersistentData.serialData = new SerialData1();

			PersistentData.itemManager = new ItemManager();
            PersistentData.itemManager._Init();

			PersistentData.maxRemainPlayCount = 10;
			PersistentData.maxLevel = 100;	// 100 레벨 최대

			PersistentData.SetXpLevels();

            PersistentData.SetBasicData();	// 기본 개발 데이터.
        } // end function

		/// <summary>
		/// Decodes the basic save file named by the serial data's file table, and requires
		/// serialData to be set first. SetBasicData treats a null result as having no saved data.
		/// </summary>
		public static BasicSaveItems GetBasicSaveItems() {
			string file = PersistentData.serialData.saveFileTable.basicData;

			BasicSaveItems items = PersistentData.serialData.DecFile<BasicSaveItems>(file);

			return items;
		} // end function

		/// <summary>
		/// Loads the saved values into the statics, or on first run creates a save with starting
		/// values. ResetBasicVariable must run first, because the first-run branch saves every
		/// current value, not only the ones it sets here.
		/// </summary>
		public static void SetBasicData() {
			BasicSaveItems items = PersistentData.GetBasicSaveItems();

			if (items == null) {
				money = 15000;
				gold = 5;
				ownedBombCount = 5;
				remainPlayCount = 10;

				musicVolume = 100;
				soundVolume = 100;

				if (Application.systemLanguage == SystemLanguage.Korean) {
					language1 = (int)SystemLanguage.Korean;
				}
				else {
					language1 = (int)SystemLanguage.English;
				}

				// Writes the defaults, then reads the file back so the copy step below runs the
				// same way for new and existing saves.
				PersistentData.SaveBasicData();

				string file = PersistentData.serialData.saveFileTable.basicData;

				items = PersistentData.serialData.DecFile<BasicSaveItems>(file);

				WeaponInfo infoArms1 = ItemManager.sellWeapons["arms@smg"];

				// A new save starts out owning the weapon keyed "arms@smg", with that weapon's
				// basic ammo.
				ItemManager.ownedWeapons.Add(infoArms1, infoArms1.m_basicAmmo);
			}
			else {
				// A loaded save whose tutorialStep is below 1 is moved to step 100.
				if (items.tutorialStep < 1) {
					items.tutorialStep = 100;
				}
			}

			score = items.score;
			xpScore = items.xpScore;
			money = items.money;
			gold = items.gold;
			kills = items.kills;

			endlessBestWave1 = items.endlessBestWave1;
			endlessBestWaveScore1 = items.endlessBestWaveScore1;
			endlessBestScore1 = items.endlessBestScore1;

			headshots = items.headshots;
			// Example: a stored value of -3 loads as 0.
			remainPlayCount = Mathf.Max(items.remainPlayCount, 0);	// 0 보다 작을 수 없다.
			armorCapacity = items.armorCapacity;
			ownedBombCount = items.ownedBombCount;
			lastChargePlayDate = items.lastChargePlayDate;
			totalPlayCount = items.totalPlayCount;

			installDate = items.installDate;
			
			language1 = items.language1;
			rateCount = items.rateCount;
			shareCount = items.shareCount;

			musicVolume = items.musicVolume;
			soundVolume = items.soundVolume;

			// A stored sensitivity of 0 is treated as unset and replaced by 50 before it is
			// assigned.
			if (items.sensitivity1 == 0) {
				items.sensitivity1 = 50;	// 50
			}
			sensitivity1 = items.sensitivity1;

			tutorialStep = items.tutorialStep;

            login1 = items.login1;

            isNoticeRate = items.isNoticeRate;
			isNoticeGPGSLogin = items.isNoticeGPGSLogin;

			DailyReward1.m_dailyBonusDate = items.dailyBonusDate;
			DailyReward1.m_consecutiveConnect = items.consecutiveConnect;

			DailyReward1.m_dailyBonusVersion1 = items.dailyBonusVersion1;

			// Taken after xpScore is loaded, so the stored previous level matches the loaded XP.
			m_preLevel = level;

			// Any language other than Korean, including one loaded from the save, falls back to
			// English.
			if (language1 != (int)SystemLanguage.Korean) {
				language1 = (int)SystemLanguage.English;
			}
		} // end function

		/// <summary>
		/// Returns the in-memory values to their starting state without touching the file.
		/// maxLevel, maxRemainPlayCount, language1 and m_preLevel are left unchanged.
		/// </summary>
		public static void ResetBasicVariable() {
			score 			= 0;
			xpScore			= 0;
			money 			= 0;
			gold 			= 0;
			kills 			= 0;

			endlessBestWave1 = 0;
			endlessBestWaveScore1 = 0;
			endlessBestScore1 = 0;

			headshots		= 0;
			remainPlayCount = 0;	// 0 보다 작을 수 없다.
			armorCapacity   = 0;
			ownedBombCount  = 0;
			lastChargePlayDate = string.Empty;
			totalPlayCount		= 0;// 0
			installDate		= string.Empty;

			musicVolume			= 100;
			soundVolume			= 100;
			sensitivity1		= 50;
			playCount			= 0;

			rateCount			= 0;
			shareCount			= 0;

			tutorialStep		= 0;

            login1              = 0;

            isNoticeRate = false;
			isNoticeGPGSLogin = false;
		} // end function

		/// <summary>
		/// 모든 변수를 초기 상태로 돌리고 컴퓨터에 저장한다.
		/// </summary>
		public static void ResetBasicData() {
			PersistentData.ResetBasicVariable();

			// Set after the reset, so playCount ends at 10 rather than 0.
			playCount			= 10;

			PersistentData.SaveBasicData();
		} // end function

		/// <summary>
		/// 컴퓨터에 파일로 저장한다.
		/// </summary>
		public static void SaveBasicData() {
			// Builds a fresh snapshot of every saved field, including the daily reward statics
			// held by DailyReward1, so each call writes all fields together.
			BasicSaveItems items1 = new BasicSaveItems();

			items1.score		= score;
			items1.xpScore		= xpScore;
			items1.money		= money;
			items1.gold			= gold;
			items1.kills		= kills;
			items1.headshots	= headshots;

			items1.endlessBestWave1 = endlessBestWave1;
			items1.endlessBestWaveScore1 = endlessBestWaveScore1;
			items1.endlessBestScore1 = endlessBestScore1;

			items1.remainPlayCount = remainPlayCount;
			items1.armorCapacity = armorCapacity;
			items1.ownedBombCount = ownedBombCount;
			items1.lastChargePlayDate = lastChargePlayDate;
			items1.totalPlayCount = totalPlayCount;
			items1.installDate = installDate;

			items1.musicVolume	= musicVolume;
			items1.soundVolume	= soundVolume;
			items1.sensitivity1 = sensitivity1;

			items1.language1	= language1;
			items1.rateCount	= rateCount;
			items1.shareCount	= shareCount;

			items1.dailyBonusDate = DailyReward1.m_dailyBonusDate;
			items1.consecutiveConnect = DailyReward1.m_consecutiveConnect;

			items1.dailyBonusVersion1 = DailyReward1.m_dailyBonusVersion1;

			items1.tutorialStep = tutorialStep;

            items1.login1 = login1;

            items1.isNoticeRate = isNoticeRate;
			items1.isNoticeGPGSLogin = isNoticeGPGSLogin;
			
			string file = PersistentData.serialData.saveFileTable.basicData;
			PersistentData.serialData.EncFile(file, items1);

			// The UI bar is refreshed after every save.
			UIManager.ShowBarData();
		} // end function

		/// <summary>
		/// 레벨별 필요 경험치 테이블을 만든다.
		/// </summary>
		private static void SetXpLevels() {
			xpLevels = new int[maxLevel + 1];

			for (int i = 0; i < maxLevel + 1; i++) {
				int nextLevel = i + 1;
				// Quadratic in the next level number n, giving 824n² + 1056n - 880. For i = 0 (n =
				// 1) this is 1000, and for i = 1 (n = 2) it is 4528.
				int xp = 824 * (int)Mathf.Pow(nextLevel, 2f) + 1056 * nextLevel - 880;

				// 100 단위로 올림...
				if (xp % 100 > 0) {
					// Rounds up to the next hundred. For example, 4528 * 0.01 truncates to 45,
					// giving 4600, while 1000 has no remainder and stays as it is.
					xp = (int)(xp * 0.01f) * 100 + 100;
				}

				xpLevels[i] = xp;
			}
		} // end function

		/// <summary>
		/// Serializable snapshot written by SaveBasicData and read by SetBasicData. Its fields
		/// mirror the static properties, plus the daily reward values owned by DailyReward1.
		/// </summary>
		[Serializable]
		public class BasicSaveItems
		{
			public int score;		// overall score
			public int xpScore;		// score to level
			public int money;		// money
			public int gold;		// cash		
			public int kills;		// number of zombie killed
			public int headshots;	// number of head shots

			public int endlessBestWave1;	// 엔들리스 최고 기록 : 웨이브
			public int endlessBestWaveScore1;	// 엔들리스 최고 기록 : 횟수 점수
			public int endlessBestScore1;	// 엔들리스 최고 기록 : 점수

			public int remainPlayCount;	// 잔여 횟수
			public int musicVolume;	// 0~100
			public int soundVolume;	// 음향, 0~100
			public int sensitivity1; // 김감도...
			public int armorCapacity;	// 방탄조끼 착용 체력
			public int ownedBombCount;	// 폭탄 소유 개수
			public int language1;
			public string lastChargePlayDate;	// last charge date

			public string installDate;	// 설치 날짜
			public int totalPlayCount;	// 총 플레이시 횟수

			public int rateCount;	// 평가한 횟수
			public int shareCount;	// 공유한 횟수

			public string connectDate;	// 접속 날짜
			public string dailyBonusDate;		// 해당 날짜에 데일리 획득을 했는가

			public int consecutiveConnect;	// 연속 접속 체크

			public int dailyBonusVersion1;

			public int tutorialStep;	// 2013-06-08 1차 수정 튜토리얼 보여주기

		    public int login1;  // 로그인이 됐는가.

            public bool isNoticeRate = false;	// 평가하라는 창을 이미 내보냈다...
			public bool isNoticeGPGSLogin = false;	// 로그인 했다는 창을 이미 내보냈다...

        } // end class
	}
}
