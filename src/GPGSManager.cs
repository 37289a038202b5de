/*
 * Wraps Google Play Games sign-in, sign-out and leaderboard display behind Unity's Social API.
 * Start activates the platform. The login methods turn the platform's bool authentication result
 * into a LoginResultEnum and pass it to an action supplied by the caller. Status and error text go
 * to one listener registered through the static onMessage, which reaches the object through the
 * static instance set in Awake.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class GPGSManager : MonoBehaviour {
	public static GPGSManager instance;
	
	private delegate void OnMessage(string text);
	public enum LoginResultEnum : int
	{
		loginFailed = -1,
		login = 1,
		logout = 2,
		logoutReserved = 3,
	}
	public delegate void OnLoginResult(LoginResultEnum result);
	/// <summary>
	/// LoginCallBackGPGS1 forwards results to this listener; each onLoginResult call replaces it
	/// rather than adding to it.
	/// </summary>
	private OnLoginResult _onLoginResult;
	private OnMessage _onMessage;

	void Awake () {
		// The last instance to wake becomes instance; onLoginResult and onMessage need it to be
		// set.
		instance = this;
	}
	
	void Start () {
		InitializeGPGS ();
	}
	
	public void InitializeGPGS() {
		try {
			// Activate puts Play Games behind Social.Active, which the PlayGamesPlatform casts in
			// the sign-out and leaderboard methods rely on.
			GooglePlayGames.PlayGamesPlatform.Activate ();
		} catch (Exception err) {
			RaiseMessage ("InitializeGPGS Err: "+err.Message);
		}
	}

	public void LoginGPGS(UnityAction<LoginResultEnum> call){
		// A null call throws here, before the try block starts.
		OnLoginResult callback = new OnLoginResult (call.Invoke);

		try {
			string log = string.Empty;
			if (!Social.localUser.authenticated) {
				log = "LoginGPGS Start";
				// Authenticate reports through this lambda, where true maps to login and false to
				// loginFailed.
				Social.localUser.Authenticate ((bool result) => {
					LoginResultEnum ret;
					if (result) { ret = LoginResultEnum.login; }
					else { ret = LoginResultEnum.loginFailed;}
					callback.Invoke(ret);
				});
			} else {
				log = "Already Logined GPGS";
				callback.Invoke(LoginResultEnum.login);
			}
			RaiseMessage (log);
		} catch(Exception err){
			// The catch block reports the user id and name with the error, and it never invokes
			// the callback.
			string log = "LoginGPGS ID:" + Social.localUser.id +", Username : " + Social.localUser.userName + " Err: " + err.Message;
			RaiseMessage (log);
		}
	}

	/// <summary>
	/// Toggles sign-in. When signed in, it signs out and reports logout at once; otherwise it
	/// reports login or loginFailed once authentication answers. It raises no messages.
	/// </summary>
	public static void GPGSLogInOut(UnityAction<LoginResultEnum> call){
		OnLoginResult callback = new OnLoginResult (call.Invoke);

		if (Social.localUser.authenticated) {
			((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut ();
			callback.Invoke(LoginResultEnum.logout);
			
		} else {
			Social.localUser.Authenticate ((bool result) => {
				LoginResultEnum ret;
				if (result) { ret = LoginResultEnum.login; }
				else { ret = LoginResultEnum.loginFailed;}
				callback.Invoke(ret);
			});
		}
	}

	public void LoginCallBackGPGS1(LoginResultEnum result){
		if (_onLoginResult != null) {
			_onLoginResult (result);
		}
	}

	public void LogoutGPGS() {
		if (Social.localUser.authenticated) {
			((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut ();
			RaiseMessage ("Logout");
		}
	}

	public static void ShowLeaderBoard(string boardID = "") {
	#pragma warning disable CS0618
		if ( Social.localUser.authenticated ) {
			// An empty boardID, the default, opens the general leaderboard UI; any other value is
			// passed to Play Games as a board id.
			if (boardID == string.Empty) {
				Social.Active.ShowLeaderboardUI ();
			} else {
				GooglePlayGames.PlayGamesPlatform platform = (GooglePlayGames.PlayGamesPlatform)Social.Active;
				platform.ShowLeaderboardUI (boardID);
			}
		}
	#pragma warning restore CS0618
	}

	public static void onLoginResult(UnityAction<LoginResultEnum> call){
		
		OnLoginResult callback = new OnLoginResult (call.Invoke);
		// Goes through instance, so Awake must have run first.
		instance._onLoginResult = callback;
	}

	public static void onMessage(UnityAction<string> call){
		
		OnMessage callback = new OnMessage (call.Invoke);
		instance._onMessage = callback;
	}

	void RaiseMessage(string text) {
		if (_onMessage != null) {
			_onMessage(text);
		}
	}
}
