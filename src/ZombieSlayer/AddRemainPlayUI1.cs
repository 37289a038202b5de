/*
 * Shows a popup that adds plays to the remaining-play count, paid with gold or earned by watching
 * a rewarded ad. Start wires the buttons. Both gold buttons call AddRemainPlay and then close the
 * popup, even when AddRemainPlay returns early. The ad button registers HandleShowResult and
 * starts an ad. When the ad finishes, a short coroutine grants the free plays and then closes the
 * popup. AddRemainPlay alone changes and saves PersistentData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
    /// <summary>
    /// 追加ゲーム回数UI
    /// </summary>
    public class AddRemainPlayUI1 : MonoBehaviour {
	    public Button buttonPayGold5;
	    public Button buttonPayGold15;
	    public Button buttonWatchingAD;
	    PopupUI popupUI;
	    /// <summary>
	    /// Cached once and reused by each procAdDelay run.
	    /// </summary>
	    WaitForSeconds waitAdDelay = new WaitForSeconds(0.1f);
	
	    // Start is called before the first frame update
	    void Start () {
		    popupUI = GetComponent<PopupUI>();
		    popupUI.SetPopup();
		    popupUI.onCancel(() => {    // close
			    Audio1.PlayMenuSelected1();
		    });

		    buttonPayGold5.onClick.AddListener(() => {
			    AddRemainPlay(0);
			    popupUI.CloseUI(false);
		    });
		    buttonPayGold15.onClick.AddListener(() => {
			    AddRemainPlay(2);
			    popupUI.CloseUI(false);
		    });
		
		    buttonWatchingAD.onClick.AddListener(() => {
			    Audio1.PlayMenuSelected1();
			    AdManager1.onShowResult(HandleShowResult);
			    if(!AdManager1.ShowRewardAD())
			    {
				    MessageManager.ShowPopup("label_exceeded_ads",MessageManager.ButtonEnum.confirm);
			    }
		    });
	    }

	    void OnEnable () {
		    // Rechecked on every enable: the 15-gold option can be pressed only while 6 or fewer
		    // plays remain, so it is disabled from 7 up.
		    buttonPayGold15.interactable = PersistentData.remainPlayCount <= 6;
	    }

	    /// <summary>
	    /// ゲームを追加する
	    /// </summary>
	    /// <param name="kind">
	    ///		0: gold 5
	    ///     1: ad
	    ///     2: gold 15
	    /// </param>
	    void AddRemainPlay(int kind)
	    {
		    // This is remainPlayCount >= maxRemainPlayCount: with a max of 10 and 10 plays left,
		    // only the failure sound plays and no gold is taken.
		    if (PersistentData.remainPlayCount > PersistentData.maxRemainPlayCount - 1)
		    {
			    Audio1.PlayFailure1();
			    return;
		    }

		    // Defaults serve kind 1: 3 plays with no charge, because the gold step below is
		    // skipped for that kind. Kind 0 costs 5 gold for 3 plays, and kind 2 costs 15 gold for
		    // 10 plays.
		    int gold = 15;
		    int remainPlay = 3;
		    if (kind == 0)
		    {
			    gold = 5;
		    }
		    if (kind == 2)
		    {
			    remainPlay = 10;
		    }

		    if (kind != 1)
		    {
			    // When gold is short, nothing changes; the yes/no popup can open the shop on tab 4
			    // instead.
			    if (PersistentData.gold < gold)
			    {
				    Audio1.PlayMenuSelected1();
				    var popup = MessageManager.ShowPopup("label_insufficient_gold1", MessageManager.ButtonEnum.yes_no, 25);
				    popup.onConfirm(() =>
				    {
					    Audio1.PlayMenuSelected1();

					    var shopUI = UIManager.instance.shopUI.GetComponent<ShopUI>();
					    UIManager.instance.Nav(shopUI.gameObject, UIManager.instance.m_CurrUI);
					    shopUI.SelectTab(4); // Gold
				    });
				    popup.onCancel(() =>
				    {
					    Audio1.PlayMenuSelected1();
				    });
				    return;
			    }
			    else
			    {
				    PersistentData.gold -= gold;
			    }
		    }

		    Audio1.PlayProgressGun1();
		    PersistentData.remainPlayCount += remainPlay;
		    // Clamps an overshoot: with 5 plays left and a max of 10, kind 2 gives 15, which is
		    // cut back to 10.
		    PersistentData.remainPlayCount = Mathf.Min(PersistentData.remainPlayCount, PersistentData.maxRemainPlayCount);
		    PersistentData.SaveBasicData();
	    }

	    private void HandleShowResult(AdManager1.AdProvider provider, AdManager1.AdShowResult result)
	    {
		    if (result == AdManager1.AdShowResult.Finished)
		    {
			    Time.timeScale = 1;
			    StartCoroutine(procAdDelay());
			    return;
		    }
	    }

	    /// <summary>
	    /// 広告動画の終了処理　遅延させないと処理が重なる
	    /// </summary>
	    /// <returns></returns>
	    IEnumerator procAdDelay()
	    {
		    Time.timeScale = 1;
		    // The reward is granted only after this delay, once the time scale has been restored.
		    yield return waitAdDelay;
		    AddRemainPlay(1);
		    popupUI.CloseUI(false);
	    }
    }
}
