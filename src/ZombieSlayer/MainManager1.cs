/*
 * Bootstraps the game once per process and records the outcome in static flags that other screens
 * read. It picks the language and platform flags, loads saved data and then loads the phase list.
 * After an error, m_loadFailure stops NonPlayManager's setup. ProcInit runs these steps as a chain
 * of coroutines, and _SetData runs the same steps synchronously. StartPlay and StartPlayEndless
 * fill the deployed-soldier list and switch to the phase's scene; EndPlay returns to the non-play
 * scene with a parameter naming the mode that ended.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace ZombieSlayer
{
	public class MainManager1 : MonoBehaviour
	{
		public static bool isMobile;

		public static bool isMobileTestPC;
		private WaitForSeconds wait005 = new WaitForSeconds(0.05f);
		private WaitForSeconds wait002 = new WaitForSeconds(0.02f);

		/// <summary>
		/// Set when a play scene is requested; the menu's polling loops stop once it is true.
		/// </summary>
		public static bool isPlaying;
		public static MapInfos mapInfos;

		//------ ranking board
		public static string boardID_HighScoreEndless = "LEADERBOARD_ID_HIGH_SCORE_ENDLESS";
		public static string boardID_HighWaveEndless = "LEADERBOARD_ID_HIGH_WAVE_ENDLESS";
		public static string boardID_HighScore = "LEADERBOARD_ID_HIGH_SCORE";
		public static string boardID_HighLevel = "LEADERBOARD_ID_HIGH_LEVEL";
		public static bool m_loadFailure = false;

		/// <summary>
		/// Static, so it survives scene reloads and keeps a second MainManager1 from loading again.
		/// </summary>
		public static bool isInit = false;

		/// <summary>
		/// Becomes true only after the language, the saved data and the phases have all loaded.
		/// </summary>
		public static bool isLoaded = false;

		#region debug
		private float m_time;
		private float m_preTime;
		#endregion

		void Awake()
		{
			mapInfos = GetComponent<MapInfos>();
		}

		void Start()
		{
			StartCoroutine(ProcInit());
		}

		IEnumerator ProcInit()
		{
			// isInit is set before the first yield, so a second instance that starts while loading
			// is still in progress returns here.
			if (isInit)
				yield break;

			isInit = true;

			yield return StartCoroutine(ProcSetData());

			isLoaded = true;
		}

		IEnumerator ProcSetData()
		{
			#region debug
			m_time = Time.time;
			#endregion

			try
			{
				// The system language is only a first pick; the saved choice replaces it once
				// PersistentData has loaded.
				LanguageData1.SelectLanguage(Application.systemLanguage);

				if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
				{
					isMobile = true;
				}

				boardID_HighScoreEndless = "LEADERBOARD_ID_HIGH_SCORE_ENDLESS";
				boardID_HighWaveEndless = "LEADERBOARD_ID_HIGH_WAVE_ENDLESS";
				boardID_HighScore = "LEADERBOARD_ID_HIGH_SCORE";
				boardID_HighLevel = "LEADERBOARD_ID_HIGH_LEVEL";

				if (Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
				{
					isMobileTestPC = true;
				}
			}
			catch (Exception ex)
			{
				// Shows an exit-only popup and sets m_loadFailure, then rethrows, which ends the
				// coroutine chain and leaves isLoaded false.
				ProcError(ex);
				throw ex;
			}
			yield return wait002;
			#region debug
			TrackTime("ProcSetData 1: ");
			#endregion

			PersistentData persistentData = GetComponent<PersistentData>();
			// Saved data must load before the saved language can be applied and before the phases
			// are set up.
			yield return StartCoroutine(persistentData.ProcSetData());

			try
			{
				LanguageData1.SelectLanguage(PersistentData.language1);
			}
			catch (Exception ex)
			{
				ProcError(ex);
				throw ex;
			}

			Phases phases = GetComponent<Phases>();
			yield return StartCoroutine(phases.ProcSetPhases());
		}
		/// <summary>
		/// Logs the seconds since the previous mark; the first mark is taken at the start of
		/// ProcSetData.
		/// </summary>
		void TrackTime(string text)
		{
			m_preTime = m_time;
			m_time = Time.time;
			UnityEngine.Debug.Log(text + (m_time - m_preTime));
		}

		void ProcError(Exception ex)
		{
			// The confirm button quits the application; the cancel key is left empty.
			PopupUI popupUI = MessageManager.ShowPopup(ex.Message, "button_exit_game1", string.Empty);
			popupUI.onConfirm(() =>
				{
					Application.Quit();
				});

			m_loadFailure = true;
		}

		/// <summary>
		/// Returns true on success; on error it never returns false, but shows the popup and
		/// rethrows.
		/// </summary>
		public static bool _SetData()
		{
			try
			{
				LanguageData1.SelectLanguage(Application.systemLanguage);

				if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
				{
					isMobile = true;
				}

				boardID_HighScoreEndless = "LEADERBOARD_ID_HIGH_SCORE_ENDLESS";
				boardID_HighWaveEndless = "LEADERBOARD_ID_HIGH_WAVE_ENDLESS";
				boardID_HighScore = "LEADERBOARD_ID_HIGH_SCORE";
				boardID_HighLevel = "LEADERBOARD_ID_HIGH_LEVEL";

				if (Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
				{
					isMobileTestPC = true;
				}

				PersistentData._SetData();

				LanguageData1.SelectLanguage(PersistentData.language1);

				Phases._SetPhases();

				isLoaded = true;

				return true;
			}
			catch (Exception ex)
			{
				PopupUI popupUI = MessageManager.ShowPopup(ex.Message, "button_exit_game1", string.Empty);
				popupUI.onConfirm(() =>
					{
						Application.Quit();
					});

				m_loadFailure = true;

				throw ex;
			}
		}

		public static void StartPlay(PhaseInfo phase)
		{
			// When IsPlayable fails the method returns quietly, so the caller sees no error.
			if (!IsPlayable())
				return;

			Phases.m_selectedPhase = phase;

			PersistentData.itemManager.deployedSoldiers.Reset();

			Dictionary<int, OwnedSoldiers.Item> list;
			// Bonus phases and the tutorial use the phase's own roster, or an empty one when the
			// phase has none, instead of the player's; only soldiers marked selected are deployed.
			if (phase.isBonus || TutorialManager.isTutorial)
			{
				if (phase.m_bonusOwnedSoldiers != null)
				{
					list = phase.m_bonusOwnedSoldiers.list;
				}
				else
				{
					list = new Dictionary<int, OwnedSoldiers.Item>();
				}
			}
			else
			{
				list = ItemManager.ownedSoldiers.list;
			}

			foreach (OwnedSoldiers.Item soldierItem in list.Values)
			{
				if (soldierItem.selected)
				{
					PersistentData.itemManager.deployedSoldiers.Add(soldierItem);
				}
			}

			isPlaying = true;

			GamePlayManager.m_isEndless = false;
			GamePlayManager.m_endlessWave = 0;

			LoadingScene.SwitchScene(phase.m_sceneName);
		}

		public static void StartPlayEndless(int endlessWave, int score)
		{
			if (!IsPlayable())
				return;

			PersistentData.itemManager.deployedSoldiers.Reset();
			// Endless mode deploys every owned soldier, whether or not it is selected.
			foreach (OwnedSoldiers.Item soldierItem in ItemManager.ownedSoldiers.list.Values)
			{
				PersistentData.itemManager.deployedSoldiers.Add(soldierItem);
			}

			isPlaying = true;

			// The phase is chosen from the starting wave.
			PhaseInfo phase = Phases.GetPhaseseEndless(endlessWave);
			Phases.m_selectedPhase = phase;

			GamePlayManager.m_isEndless = true;
			GamePlayManager.m_endlessWave = endlessWave;
			GamePlayManager.m_endlessStartScore = score;

			LoadingScene.SwitchScene(phase.m_sceneName);
		}

		static bool IsPlayable()
		{
			// During the tutorial both checks are skipped; otherwise play needs at least one
			// remaining play and at least one equipped weapon.
			if (!TutorialManager.isTutorial)
			{
				if (PersistentData.remainPlayCount < 1)
				{
					return false;
				}

				if (PersistentData.itemManager.equipedWeapons.list.Count < 1)
				{
					return false;
				}
			}

			return true;
		}

		public static void EndPlay()		
		{
			// The parameter tells the non-play scene whether an endless run or a normal run ended.
			string loadParam = string.Empty;
			if (GamePlayManager.m_isEndless)
			{
				loadParam = "EndPlay_Endless";
			}
			else
			{
				loadParam = "EndPlay";
			}

			LoadingScene.SwitchScene("_Main_NonPlay", loadParam);
		}
	}
}
