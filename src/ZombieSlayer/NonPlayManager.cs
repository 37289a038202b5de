/*
 * Runs the menu scene. On Start, unless the boot load failed, it sets defaults for the static
 * settings and requests remote settings that overwrite them. It then restores the audio levels and
 * starts two polling loops that run until a play scene is requested: one refills the play count
 * over time, and the other asks both offerwall SDKs for credits. Credits come back through
 * HandelOfferWallReward and are added to gold or money. Static helpers wrap sign-in, leaderboard
 * reporting, toasts and the rate page for other screens, using the instance set in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace ZombieSlayer
{
	public class NonPlayManager : MonoBehaviour
	{
		public static NonPlayManager instance;

		/// <summary>
		/// Other screens read these static properties; Start fills them with the defaults below,
		/// and SetRemoteSettings replaces them when a fetch completes.
		/// </summary>
		public static string privacyPolicyURL1 { get; private set; }
		string defaultPrivacyPolicyURL1 = "https://privacy.zombiestudio.example/privacy-policy-zombie-battle.html";

		private int defaultAdmobRatio1;
		public static int admobRatio1 { get; private set; }
		public static int unlockEndlessLevel { get; private set; }
		private int defaultUnlockEndlessLevel = 2;

		private string defaultRateURLGoogle = "market://details?id=com.example.game1";
		public static string rateURLGoogle { get; private set; }

		private string defaultRateURLApple = "itms-apps://itunes.apple.com/app/idAPPLE_APP_ID";
		public static string rateURLApple { get; private set; }

		private string defaultShareTitleENG = "Dead Zombie Battle: Zombie Defense Warfare";
		private string defaultShareTitleKOR = "Dead Zombie Battle: 좀비 방어 전투";

		private string defaultShareTextENG1 = "Horror Zombie Shooting Game.\nKill the zombies and blow away your stress!\n\nhttps://play.google.com/store/apps/details?id=com.example.game1";
		private string defaultShareTextKOR1 = "3D 그래픽의 호러 좀비 슈팅(FPS) 게임.\n실감나는 타격감과 간단한 조작으로 스트레스를 날려버리세요!\n\nhttps://play.google.com/store/apps/details?id=com.example.game1";

		private string defaultShareTextENG2 = "Horror Zombie Shooting Game.\nKill the zombies and blow away your stress!\n\nhttps://itunes.apple.com/app/idAPPLE_APP_ID";
		private string defaultShareTextKOR2 = "3D 그래픽의 호러 좀비 슈팅(FPS) 게임.\n실감나는 타격감과 간단한 조작으로 스트레스를 날려버리세요!\n\nhttps://itunes.apple.com/app/idAPPLE_APP_ID";

		public static string shareTitleENG { get; private set; }
		public static string shareTitleKOR { get; private set; }

		public static string shareTextENG1 { get; private set; }
		public static string shareTextKOR1 { get; private set; }

		public static string shareTextENG2 { get; private set; }
		public static string shareTextKOR2 { get; private set; }

		private string defaultK1 = "YOUR_KEY";
		private string defaultK2 = "YOUR_KEY";

		/// <summary>
		/// When true, OpenRate opens a different store page instead of rateURLGoogle.
		/// </summary>
		public static bool m_isOnestore = false;

		/// <summary>
		/// Shared waits: 10 s between recharge checks, 0.5 s before auto sign-in, 1 s between
		/// offerwall polls and 0.1 s before crediting a reward.
		/// </summary>
		WaitForSeconds wait10 = new WaitForSeconds(10);

		WaitForSeconds wait05 = new WaitForSeconds(0.5f);
		WaitForSeconds wait1 = new WaitForSeconds(1);

		WaitForSeconds wait01 = new WaitForSeconds(0.1f);

		void Awake()
		{
			instance = this;

			// Tutorial state is cleared and checked again each time this scene loads.
			TutorialManager.ClearUIs();
			TutorialManager.Check();
		}


		void Start()
		{
			// After a failed boot load none of the setup runs, because the exit popup is already
			// showing.
			if (MainManager1.m_loadFailure)
				return;


			// Restores normal time speed on entering this scene.
			Time.timeScale = 1;
			StartCoroutine(SetRemainPlay());

			// Auto sign-in happens only when the saved flag records an earlier sign-in.
			if (PersistentData.login1 == 1)
			{
				StartCoroutine(ProcGPGSLogin());
			}

			// Defaults go in first, so every property has a value even if the remote fetch never
			// completes.
			privacyPolicyURL1 = defaultPrivacyPolicyURL1;
			admobRatio1 = defaultAdmobRatio1;
			unlockEndlessLevel = defaultUnlockEndlessLevel;
			rateURLGoogle = defaultRateURLGoogle;
			rateURLApple = defaultRateURLApple;
			shareTitleENG = defaultShareTitleENG;
			shareTitleKOR = defaultShareTitleKOR;
			shareTextENG1 = defaultShareTextENG1;
			shareTextKOR1 = defaultShareTextKOR1;
			shareTextENG2 = defaultShareTextENG2;
			shareTextKOR2 = defaultShareTextKOR2;

			// PurchaseItems.SetData runs now with the defaults and again in SetRemoteSettings with
			// the fetched values.
			PurchaseItems.k1 = defaultK1;
			PurchaseItems.k2 = defaultK2;
			PurchaseItems.SetData();


			// Set callback for remote settings update
			RemoteSettings.Completed += HandleRemoteSettings;
			// Tell Unity to check the Unity cloud and update the local configuration.
			RemoteSettings.ForceUpdate();

			// The reward handler is registered before polling starts, so credits reported by the
			// first poll reach it.
			AdManager1.onOfferwallReward(HandelOfferWallReward);
			StartCoroutine(ProcCheckOfferWallReward());

			// The saved levels pass through Audio1.GetVol before the music starts.
			Audio1.SetMusic(PersistentData.musicVolume);
			Audio1.SetFX(PersistentData.soundVolume);
			Audio1.PlayMusic();
		}

		void OnDestroy()
		{
			// The event is static: a handler left on it would keep this manager after its scene.
			RemoteSettings.Completed -= HandleRemoteSettings;
		}

		// Apply remote settings after fetch completes
		private void HandleRemoteSettings(bool wasUpdatedFromServer, bool settingsChanged, int serverResponse)
		{
			// The three arguments are ignored; every completion reads all the values again.
			SetRemoteSettings(); // Set remote settings values here
		}

		private void SetRemoteSettings()
		{
			// Each key falls back to its default when absent, except unlockEndlessLevel, which
			// falls back to its current value.
			privacyPolicyURL1 = RemoteSettings.GetString("privacy_policy1", defaultPrivacyPolicyURL1);
			admobRatio1 = RemoteSettings.GetInt("admob_ratio1", defaultAdmobRatio1);
			unlockEndlessLevel = RemoteSettings.GetInt("unlock_endless_level", unlockEndlessLevel);
			rateURLGoogle = RemoteSettings.GetString("rate_url_google", defaultRateURLGoogle);
			rateURLApple = RemoteSettings.GetString("rate_url_apple", defaultRateURLApple);
			shareTitleENG = RemoteSettings.GetString("share_title_eng", defaultShareTitleENG);
			shareTitleKOR = RemoteSettings.GetString("share_title_kor", defaultShareTitleKOR);
			shareTextENG1 = RemoteSettings.GetString("share_text_eng1", defaultShareTextENG1);
			shareTextKOR1 = RemoteSettings.GetString("share_text_kor1", defaultShareTextKOR1);
			shareTextENG2 = RemoteSettings.GetString("share_text_eng2", defaultShareTextENG2);
			shareTextKOR2 = RemoteSettings.GetString("share_text_kor2", defaultShareTextKOR2);

			PurchaseItems.k1 = RemoteSettings.GetString("s_k1", defaultK1);
			PurchaseItems.k2 = RemoteSettings.GetString("s_k2", defaultK2);

			// Remote strings carry line breaks as the "<enter>" marker, which is turned into real
			// newlines here.
			shareTextENG1 = shareTextENG1.Replace("<enter>", "\n");
			shareTextKOR1 = shareTextKOR1.Replace("<enter>", "\n");
			shareTextENG2 = shareTextENG2.Replace("<enter>", "\n");
			shareTextKOR2 = shareTextKOR2.Replace("<enter>", "\n");

			// Runs purchase setup again with the fetched k1 and k2.
			PurchaseItems.SetData();
		}

		public static void OpenRate()
		{
			if (m_isOnestore)
			{
				Application.OpenURL("https://onesto.re/ONESTORE_APP_ID");
			}
			else
			{
				Application.OpenURL(rateURLGoogle);
			}
		}

		IEnumerator SetRemainPlay()
		{
			int chargeCycle = 3; // HOURS

			// Until a play starts, checks the daily reward and the play recharge every 10 s.
			while (!MainManager1.isPlaying)
			{
				DailyReward1.CheckDailyReward();

				if (PersistentData.remainPlayCount >= PersistentData.maxRemainPlayCount)
				{
					yield return wait10;
				}
				else
				{
					DateTime dtPreTime;

					// A missing or unparseable date restarts the charge cycle from now.
					bool isDate = DateTime.TryParse(PersistentData.lastChargePlayDate, out dtPreTime);
					if (!isDate)
					{
						dtPreTime = DateTime.Now;
						PersistentData.lastChargePlayDate = dtPreTime.ToString("yyyy-MM-dd HH:mm:ss");
					}

					TimeSpan timeDiff = DateTime.Now - dtPreTime;
					if (timeDiff.TotalHours > chargeCycle)
					{
						// The cast applies before the division, so 7.5 hours gives 7 / 3 = 2
						// plays, capped at the maximum. The gap must be strictly over three hours,
						// and because the timestamp then moves to now, the leftover 1.5 hours does
						// not count toward the next play.
						int addCount = (int)timeDiff.TotalHours / chargeCycle;

						PersistentData.remainPlayCount = Mathf.Min(PersistentData.remainPlayCount + addCount, PersistentData.maxRemainPlayCount);
						PersistentData.lastChargePlayDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

						PersistentData.SaveBasicData();

						UIManager.ShowBarData();
					}
					yield return wait10;
				}
			}
		}

		ToastMessage toastMessage;
		/// <summary>
		/// Caches the ToastMessage on this object on first use; if there is none, the message is
		/// dropped.
		/// </summary>
		public static void ShowToastMessage1(string msg, int length = 0)
		{
			if (instance.toastMessage == null)
			{
				instance.toastMessage = instance.GetComponent<ToastMessage>();
			}

			if (instance.toastMessage != null)
			{
				instance.toastMessage.showToastOnUiThread(msg, length);
			}
		}

		/// <summary>
		/// Uses ToastMessage's own singleton rather than a component on this object.
		/// </summary>
		public static void ShowToastMessage(string msg, int length = 0)
		{
			ToastMessage.instance.showToastOnUiThread(msg, length);
		}

		///////////////////////////////////////////////////////
		/// GPGS
		///////////////////////////////////////////////////////

		IEnumerator ProcGPGSLogin()
		{
			// Waits 0.5 s and then signs in; on success the scores are reported, except on desktop
			// builds flagged as PC tests.
			yield return wait05;

			GPGSManager.instance.LoginGPGS(result =>
				{
					if (result == GPGSManager.LoginResultEnum.login)
					{
						if (MainManager1.isMobileTestPC)
							return;

						ReportScores();
					}
				});
		}

		public static void GPGSLogin(UnityAction<GPGSManager.LoginResultEnum> call)
		{
			// Converts the UnityAction into the sign-in delegate type.
			GPGSManager.OnLoginResult callback = call.Invoke;

			GPGSManager.instance.LoginGPGS(result =>
				{
					// The sign-in flag is saved as 1 whatever the result, so the next menu load
					// tries auto sign-in again; a failure also shows a popup after the caller's
					// callback has run.
					PersistentData.login1 = 1;
					PersistentData.SaveBasicData();

					callback(result);

					if (result == GPGSManager.LoginResultEnum.loginFailed)
					{
						MessageManager.ShowPopup("label_sign_in_failed", MessageManager.ButtonEnum.close, 30);
					}
				});
		}

		public static void GPGSLogInOut(UnityAction<GPGSManager.LoginResultEnum> call)
		{
			GPGSManager.OnLoginResult callback = call.Invoke;

			GPGSManager.GPGSLogInOut(result =>
				{
					// A login stores 1, and a logout or reserved logout stores 0. Any other result
					// keeps the flag and shows the failure popup. The caller's callback runs in
					// every case.
					switch (result)
					{
						case GPGSManager.LoginResultEnum.login:
							PersistentData.login1 = 1;
							PersistentData.SaveBasicData();
							break;
						case GPGSManager.LoginResultEnum.logout:
						case GPGSManager.LoginResultEnum.logoutReserved:
							PersistentData.login1 = 0;
							PersistentData.SaveBasicData();
							break;
						default:
							MessageManager.ShowPopup("label_sign_in_failed", MessageManager.ButtonEnum.close, 30);
							break;
					}


					callback(result);
				});
		}

		public static void ReportScores()
		{
			// An empty high-score board ID turns off all four reports.
			if (MainManager1.boardID_HighScore == string.Empty)
				return;

			// Scores are reported only for an authenticated user, and each value is sent only when
			// it is above zero, with no completion callback.
			if (Social.localUser.authenticated)
			{
				long score;
				string boardID;

				score = PersistentData.score;
				boardID = MainManager1.boardID_HighScore;
				if (score > 0)
				{
					Social.ReportScore(score, boardID, null);
				}

				score = PersistentData.endlessBestScore1;
				boardID = MainManager1.boardID_HighScoreEndless;
				if (score > 0)
				{
					Social.ReportScore(score, boardID, null);
				}

				score = PersistentData.endlessBestWave1;
				boardID = MainManager1.boardID_HighWaveEndless;
				if (score > 0)
				{
					Social.ReportScore(score, boardID, null);
				}

				score = PersistentData.level;
				boardID = MainManager1.boardID_HighLevel;
				if (score > 0)
				{
					Social.ReportScore(score, boardID, null);
				}
			}
		}

		IEnumerator ProcCheckOfferWallReward()
		{
			// Polls both offerwall SDKs once a second until play starts; any credits come back
			// through HandelOfferWallReward.
			while (!MainManager1.isPlaying)
			{
				TapjoyUnity.Tapjoy.GetCurrencyBalance();
				IronSource.Agent.getOfferwallCredits();

				yield return wait1;
			}
		}

		public static void CheckOfferWallReward()
		{
			TapjoyUnity.Tapjoy.GetCurrencyBalance();
			IronSource.Agent.getOfferwallCredits();
		}

		void HandelOfferWallReward(AdManager1.AdProvider provider, AdManager1.AdShowResult result, AdManager1.AdCreditKind creditKind, int offerWallCredits, string description)
		{
			// Only finished results give credits, and the grant runs 0.1 s later in a coroutine.
			if (result == AdManager1.AdShowResult.Finished)
			{
				StartCoroutine(procOfferWallAddGold(creditKind, offerWallCredits));
			}
		}

		IEnumerator procOfferWallAddGold(AdManager1.AdCreditKind creditKind, int offerWallCredits)
		{
			yield return wait01;

			Audio1.PlayProgressBuy1();

			// Gold credits are added to gold, and every other credit kind is added to money.
			if (creditKind == AdManager1.AdCreditKind.Gold)
			{
				PersistentData.gold += offerWallCredits;
			}
			else
			{
				PersistentData.money += offerWallCredits;
			}

			// Saves the data and refreshes the bar after each grant.
			PersistentData.SaveBasicData();

			UIManager.ShowBarData();
		}
	}
}
