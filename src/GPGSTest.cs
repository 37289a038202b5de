/*
 * A test screen that, in Start, wires named child buttons to login, ads, purchases, leaderboard,
 * sharing and a web link, and routes results from the managers' callbacks into one on-screen log
 * through the static ShowText. Awake stores the instance so the static ShowText can reach the Text
 * field; before that, or without a Text, messages are dropped. Remote settings start at their
 * defaults in Start and are overwritten whenever the settings update event fires; OnDestroy
 * removes that handler. After a successful login, a coroutine polls for the user's avatar and
 * places it in the child Image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.IO;
using System.Collections;
using System;

public class GPGSTest : MonoBehaviour
{
	/// <summary>
	/// Log target for ShowText; each message is appended as a new line and nothing here clears it.
	/// </summary>
	public Text m_txt;

	/// <summary>
	/// Assigned in Awake so static callers can reach m_txt; a later Awake on another instance
	/// replaces it.
	/// </summary>
	private static GPGSTest instance;

    /// <summary>
    /// Child "Image": Share1 encodes its sprite to PNG, and ProcSettingUser fills it with the
    /// player's avatar.
    /// </summary>
    private Image image;
	
	/// <summary>
	/// URL of Privacy policy
	/// </summary>
	public static string privacyPolicyURL1 { get; private set; }

	/// <summary>
	/// Fallback passed to RemoteSettings.GetString, so a missing key keeps this URL rather than
	/// null.
	/// </summary>
	private string defaultPrivacyPolicyURL1 = "https://privacy.example/zombie-battle-policy.html";
	
	/// <summary>
	/// ratio1 for AdMob
	/// </summary>
	public static int admobRatio1 { get; private set; }

	/// <summary>
	/// Fallback passed to RemoteSettings.GetInt for "admob_ratio1".
	/// </summary>
	private int defaultAdmobRatio1;


	private void Awake()
	{
		instance = this;
        // Awake runs before Start, so instance and image are set before any button listener can
        // fire; a missing child makes Find return null and the GetComponent call throw.
        image = transform.Find("Image").GetComponent<Image>();
    }

	// Use this for initialization
	void Start()
	{
		// <<<< Remote Setting

		privacyPolicyURL1 = defaultPrivacyPolicyURL1;
		// Until this runs, the static properties read as null and 0; they hold these defaults
		// until HandleRemoteUpdate replaces them.
		admobRatio1 = defaultAdmobRatio1;

		// カスタムパラメーターの値が更新された時に通知をもらう
		RemoteSettings.Updated += HandleRemoteUpdate;


		// >>>> Check GPGS , Login , Logout , ScoreBoard


		Button btnLogIn = transform.Find("ButtonLoginAnonymous").GetComponent<Button>();
		btnLogIn.onClick.AddListener(() =>
		{
		});


		// App exit.
		Button btnBack = transform.Find("btnBack").GetComponent<Button>();
		btnBack.onClick.AddListener(() =>
		{
			Application.Quit();
		});

		// When you log in to GPGS
		Button btnLoginGPGS = transform.Find("btnLoginGPGS").GetComponent<Button>();
		btnLoginGPGS.onClick.AddListener(() =>
		{
            // The result is logged with the current user's id and name first, and only a login
            // result starts the avatar coroutine.
            GPGSManager.instance.LoginGPGS((result) =>
            {
                string s = "[LoginCallBackGPGS] Result: " + result
                    + ", ID: " + Social.localUser.id
                    + ", Username: " + Social.localUser.userName;
                ShowText(s);

                if (result == GPGSManager.LoginResultEnum.login)
                {
                    SettingUser();
                }

            });
		});


		// Log out from GPGS.
		Button btnLogoutGPGS = transform.Find("btnLogoutGPGS").GetComponent<Button>();
		btnLogoutGPGS.onClick.AddListener(() =>
		{
			GPGSManager.instance.LogoutGPGS();
		});



		// >>>> Ads

		// On first ad (Reward Ads)
		Button btnAd1 = transform.Find("btnAd1").GetComponent<Button>();
		btnAd1.onClick.AddListener(() =>
		{
			// The result handler is registered just before each show, so HandleShowResult reports
			// how this ad ended.
			AdManager1.onShowResult(HandleShowResult);
			AdManager1.ShowRewardAD();
		});

		// On second ad (Interstitial Ad)
		Button btnAd2 = transform.Find("btnAd2").GetComponent<Button>();
		btnAd2.onClick.AddListener(() =>
		{
			AdManager1.onShowResult(HandleShowResult);
			AdManager1.ShowVideo();
		});


		// OfferWall Reward
		AdManager1.onOfferwallReward(HandelOfferWallReward);

		// OfferWall Ad --> on IronSource
		Button btnAd_admob_reward = transform.Find("btnAd_admob_reward").GetComponent<Button>();
		btnAd_admob_reward.onClick.AddListener(() =>
		{
			AdManager1.onShowResult(HandleShowResult);
			AdManager1.ShowOfferwall(AdManager1.AdProvider.IronSource, "Gold");
		});


		// OfferWall Ad --> on Tapjoy
		Button btnAd_admob_Interstitial = transform.Find("btnAd_admob_Interstitial").GetComponent<Button>();
		btnAd_admob_Interstitial.onClick.AddListener(() =>
		{
			AdManager1.onShowResult(HandleShowResult);
			AdManager1.ShowOfferwall(AdManager1.AdProvider.Tapjoy, "Gold");
		});



		// >>>> Purchase



		// Try making a purchase.
		Button btnConsumable = transform.Find("btnConsumable").GetComponent<Button>();
		btnConsumable.onClick.AddListener(() =>
		{
			PurchaseManager1.BuyProductID("gold00099");
		});


		// Try to sign up for Unity Purchase.
		Button btnIAPConnect = transform.Find("btnIAPConnect").GetComponent<Button>();
		btnIAPConnect.onClick.AddListener(() =>
		{
            PurchaseManager1 purchaseManager = GetComponent<PurchaseManager1>();
            purchaseManager.Init_Unity();
		});


		// >>>> Score Board

		// Try Posting Score.
		Button btnSetScore = transform.Find("btnSetScore").GetComponent<Button>();
		btnSetScore.onClick.AddListener(() =>
		{

			// The two score buttons send fixed values (1000 and 3000) to the same board so the two
			// reports can be compared; when not authenticated, nothing is sent and nothing is
			// logged.
			long score = 1000;
			string boardID = ZombieSlayer.MainManager1.boardID_HighScoreEndless;
			if (Social.localUser.authenticated)
			{
				Social.ReportScore(score, boardID, (bool success) =>
				{
					ShowText("ReportScore (" + boardID + "): " + score + " , " + success);			
				});
			}

		});

		// Second attempt to post.
		Button btnSetScore2 = transform.Find("btnSetScore2").GetComponent<Button>();
		btnSetScore2.onClick.AddListener(() =>
		{
			long score = 3000;
			string boardID = ZombieSlayer.MainManager1.boardID_HighScoreEndless;
			if (Social.localUser.authenticated)
			{
				Social.ReportScore(score, boardID, (bool success) =>
				{
					ShowText("ReportScore (" + boardID + "): " + score + " , " + success);
				});
			}

		});


		// Display the current score board.
		Button btnShowScore = transform.Find("btnShowScore").GetComponent<Button>();
		btnShowScore.onClick.AddListener(() =>
		{
			if (Social.localUser.authenticated)
			{
				string boardID = ZombieSlayer.MainManager1.boardID_HighScoreEndless;
				// Only reached when authenticated, like the score reports.
				GPGSManager.ShowLeaderBoard(boardID);
			}
		});
		
		


		// Social media sharing

		Button btnShare1 = transform.Find("btnShare1").GetComponent<Button>();
		btnShare1.onClick.AddListener(() =>
		{
			Share1();
		});

		Button btnShare2 = transform.Find("btnShare2").GetComponent<Button>();
		btnShare2.onClick.AddListener(() =>
		{
			Share2();
		});

		// Website
		Button btnPost1 = transform.Find("btnPost1").GetComponent<Button>();
		btnPost1.onClick.AddListener(() =>
		{
			string url = "https://privacy.example/zombie-battle-policy.html";
			Application.OpenURL(url);
		});



		// >>>> Receive events and process them.
		// Receive network communication response and process it.
		Http1.onReturnHttp((WWW result) => {
			// Math.Min keeps Substring within range: a 120-character body is shown whole, and a
			// 2000-character body is cut to its first 500.
			ShowText(result.text.Substring(0, Math.Min(500, result.text.Length)));
		});

		// Receiving settlement results
		PurchaseManager1.onProcessResult((medium, productId) =>
		{
			ShowText(string.Format("onProcessResult - medium:" + medium + ", Product: " + productId));
		});

		// Receive payment failure results and process.
		PurchaseManager1.onFailedResult((medium, productId, failureReason) =>
		{
			ShowText("onFailedResult - medium:" + medium + ", productId + " + productId + ", failureReason: " + failureReason);
		});

		// Receive a message from ad management and process it.
		AdManager1.onMessage((text) =>
		{
			ShowText(text);
		});

		// Receive a message from GPGS and process it.
		GPGSManager.onMessage((text) =>
		{
			ShowText(text);
		});


		// Logged last, after every callback has been registered.
		ShowText("device ID: " + SystemInfo.deviceUniqueIdentifier);
	}


	void OnDestroy()
	{
		// Removing the handler stops the static event from calling into this destroyed object.
		RemoteSettings.Updated -= HandleRemoteUpdate;
	}

	/// <summary>
	/// Each value is read with its default as the fallback, so a key absent from the remote
	/// settings restores the default rather than leaving null or 0; both results are then logged.
	/// </summary>
	void HandleRemoteUpdate()
	{
		// カスタムパラメーターの値を取得して変数にセット
		privacyPolicyURL1 = RemoteSettings.GetString("privacy_policy1", defaultPrivacyPolicyURL1);
		admobRatio1 = RemoteSettings.GetInt("admob_ratio1", defaultAdmobRatio1);
		ShowText("privacyPolicyURL1: " + privacyPolicyURL1);
		ShowText("admobRatio1: " + admobRatio1);
	}

	
	void Share1()
	{
		ShowText("Share1 Start");

		ShowText("UNITY_ANDROID");
		// The file in the temporary cache is overwritten on each call, and EncodeToPNG needs a
		// texture readable on the CPU.
		string movedFilename = Application.temporaryCachePath + "/" + "shared img.png";
		File.WriteAllBytes(movedFilename, image.sprite.texture.EncodeToPNG());

		ShowText("Share1");
	}

	void Share2()
	{
		// Share.
		String sharingText = String.Empty;
		String sharingDesc = String.Empty;

		sharingText = "Dead Battle: 좀비 배틀";
		sharingDesc = "실감나는 타격감의 1인칭 좀비 슈팅게임." + "\n" + "동료를 모집하고 전력을 강화하여 좀비를 물리치세요.";
		// The store link follows a blank line after the description.
		sharingDesc += "\n\n" + "https://play.google.com/store/apps/details?id=com.example.game1";


		// The title and the description with the link go to shareText as separate arguments.
		GeneralShare share = new GeneralShare();
		share.shareText(sharingText, sharingDesc);
	}



	void SettingUser()
	{
		StartCoroutine(ProcSettingUser());
	}

	/// <summary>
	/// One cached instance is reused on every loop pass instead of allocating a new wait each time.
	/// </summary>
	WaitForSeconds wait = new WaitForSeconds(0.1f);

	IEnumerator ProcSettingUser()
	{
		
		// Clearing the sprite makes the loop condition start true; the loop then polls every 0.1 s
		// with no limit until the avatar texture appears, and each login starts another such
		// coroutine.
		image.sprite = null;
		while (image.sprite == null)
		{
			if(Social.localUser.image != null)
			{
				Texture2D texture2D = Social.localUser.image;
				Rect rect = new Rect(0f, 0f, texture2D.width, texture2D.height);
				// The rect covers the whole texture and the pivot is centred.
				image.sprite = Sprite.Create(texture2D, rect, new Vector2(0.5f, 0.5f));
			}
			yield return wait;
		}

	}


	private void HandleShowResult(AdManager1.AdProvider provider, AdManager1.AdShowResult result)
	{
		switch (result)
		{
			case AdManager1.AdShowResult.Finished:
				Debug.Log("The ad was successfully shown.");
				ShowText("The ad was successfully shown.");
				break;
			case AdManager1.AdShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
				ShowText("The ad was skipped before reaching the end.");
				break;
			case AdManager1.AdShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
				ShowText("The ad failed to be shown.");
				break;
		}
	}

	private void HandelOfferWallReward(AdManager1.AdProvider provider, AdManager1.AdShowResult result, AdManager1.AdCreditKind creditKind, int offerWallCredits, string description)
	{
		// Any result other than Finished counts as a failure and shows the provider's description
		// instead of the credits.
		if (result == AdManager1.AdShowResult.Finished)
		{
			ShowText("OfferWall Sucess provider: " + provider + ", Credits: " + offerWallCredits);
		}
		else
		{
			ShowText("OfferWall Failed provider: " + provider + ", Description: " + description);
		}
	}
	

	public static void ShowToastMessage(string msg)
	{
	}

	/// <summary>
	/// Every exception is swallowed, so logging never throws back into a button or manager
	/// callback.
	/// </summary>
	public static void ShowText(string msg)
	{
		try
		{
			if (instance == null)
			{
				return;
			}
			if (instance.m_txt == null)
			{
				return;
			}
			// Continuation lines are indented under the "> " prefix: "a\nb" becomes "> a\n  b".
			msg = msg.Replace("\n", "\n  ");
			msg = "> " + msg;

			// The first message gets no leading newline, so the log never starts with a blank
			// line.
			if (instance.m_txt.text == string.Empty)
			{
				instance.m_txt.text = msg;
			}
			else
			{
				instance.m_txt.text = instance.m_txt.text + "\n" + msg;
			}

			// On Android the formatted message is also passed to ShowToastMessage.
			if (Application.platform == RuntimePlatform.Android)
			{
				ShowToastMessage(msg);
			}
		}
		catch (Exception)
		{

		}

	}
}
