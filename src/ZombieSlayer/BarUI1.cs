/*
 * Drives the header bar: Awake finds its widgets by fixed child paths and wires the back, shop,
 * options and add-play buttons. The Show methods are called with current values. Each one compares
 * the value with its cached pre field and writes to the UI only when the value has changed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
    /// <summary>
    /// ゲームモードの各画面上部のタイトルメニューとかの表示管理
    /// </summary>
    public class BarUI1 : MonoBehaviour {
	    private Button btnBack;
	    private Button btnAddMoney;
	    private Button btnAddGold;
	    private Button btnRemainPlay;
	    private Button btnOption;
	    private Text txtPlayerLevel;
	    private Slider sliderRemainXP;
        private Text txtMoney;
        private Text txtGold;
        private Text txtRemainPlay;
        private Text txtLevelProgress;

	    /// <summary>
	    /// Cached last-shown values start at -1, so the first Show call with any real value
	    /// redraws.
	    /// </summary>
	    int preLevel = -1;
	    int preLevelXPScore = -1;
	    int preMaxNextLevelXPScore = -1;
	    int preGold = -1;
	    int preMoney = -1;
	    int preRemainPlayCount = -1;


	    void Awake () {
		    txtPlayerLevel = transform.Find("HUDLevel").Find("ImgBG").Find("Text").GetComponent<Text>();
		    sliderRemainXP = transform.Find("HUDLevel").Find("ImgBG").Find("SldLifebar").GetComponent<Slider>();
		    txtLevelProgress = transform.Find("HUDLevel").Find("ImgBG").Find("SldLifebar").Find("Fill Area").Find("TxtProgress").GetComponent<Text>();
		    txtMoney = transform.Find("HUDMoney").Find("ImgBG").Find("SldLifebar").Find("Fill Area").Find("Text").GetComponent<Text>();
		    txtGold = transform.Find("HUDGold").Find("ImgBG").Find("SldLifebar").Find("Fill Area").Find("Text").GetComponent<Text>();
		    txtRemainPlay = transform.Find("HUDRemainPlay").Find("ImgBG").Find("SldLifebar").Find("Fill Area").Find("Text").GetComponent<Text>();

		    btnBack = transform.Find("BtnHUDBack").GetComponent<Button>();

		    btnBack.onClick.AddListener(() => {
			    UIManager.instance.NavBack();
		    });

		    btnAddMoney = transform.Find("HUDMoney").Find("ImgBG").Find("BtnGetMore").GetComponent<Button>();
		    btnAddMoney.onClick.AddListener(() => {
			    Audio1.PlayMenuSelected1();
			    // Navigates to the shop first and then selects tab 3 on its ShopUI.
			    UIManager.instance.Nav(UIManager.instance.shopUI, UIManager.instance.m_CurrUI);
			    var shopUI = UIManager.instance.shopUI.GetComponent<ShopUI>();
			    shopUI.SelectTab(3);	// ShopÇÃCashÉ^ÉuïÒèÛ
		    });

		    btnAddGold = transform.Find("HUDGold").Find("ImgBG").Find("BtnGetMore").GetComponent<Button>();
		    btnAddGold.onClick.AddListener(() => {
			    Audio1.PlayMenuSelected1();
			    // Same flow as the money button, but it selects tab 4.
			    UIManager.instance.Nav(UIManager.instance.shopUI, UIManager.instance.m_CurrUI);
			    var shopUI = UIManager.instance.shopUI.GetComponent<ShopUI>();
			    shopUI.SelectTab(4);	// ShopÇÃGoldÉ^ÉuïÒèÛ
		    });

		    btnOption = transform.Find("BtnHUDOptions").GetComponent<Button>();
		    btnOption.onClick.AddListener(() => {
			    // Does nothing while the options screen is already the current UI, so it is not
			    // opened twice.
			    if (UIManager.instance.m_CurrUI.name == "OptionUI") return;
			    Audio1.PlayMenuSelected1();
			    UIManager.instance.Open(UIManager.instance.optionUI);
		    });

		    btnRemainPlay = transform.Find("HUDRemainPlay").Find("ImgBG").Find("BtnGetMore").GetComponent<Button>();
		    btnRemainPlay.onClick.AddListener(() => {
			    // Same limit as AddRemainPlayUI1: at or above the maximum only the failure sound
			    // plays, and the popup is not opened.
			    if (PersistentData.remainPlayCount > PersistentData.maxRemainPlayCount - 1)
			    {
				    Audio1.PlayFailure1();
				    return;
			    }

			    Audio1.PlayMenuSelected1();
			    UIManager.instance.Open(UIManager.instance.addRemainPlayUI);
		    });
	    }

	    /// <summary>
	    /// ÉvÉåÉCÉÑÅ[ÇÃÉåÉxÉãï\é¶
	    /// </summary>
	    /// <param name="level"></param>
	    /// <param name="value"></param>
	    /// <param name="maxValue"></param>
	    public void ShowPlayerLevel(int level, int value, int maxValue)
	    {
		    // Skips all UI writes when level, XP and the next-level target all match the previous
		    // call.
		    if (preLevel == level && preLevelXPScore == value && preMaxNextLevelXPScore == maxValue) return;

		    txtPlayerLevel.text = "LV: " + level;
		    // Max is set before value because a Unity Slider clamps value to its current range; in
		    // the reverse order, a value above the old max would be cut down.
		    sliderRemainXP.maxValue = maxValue;
		    sliderRemainXP.value = value;
		    // For example, 1250 of 3000 shows as "1,250 / 3,000" with the current culture's group
		    // separator.
		    txtLevelProgress.text = string.Format("{0:#,##0}", value) + " / " + string.Format("{0:#,##0}", maxValue);

		    preLevel = level;
		    preLevelXPScore = value;
		    preMaxNextLevelXPScore = maxValue;
	    }

        /// <summary>
        /// êªïiÉRÉCÉìÇÃï\é¶
        /// </summary>
        /// <param name="val"></param>
        public void ShowMoney(int val)
        {
	        if (preMoney == val) return;

	        txtMoney.text = string.Format("{0:#,##0}", val);
	        preMoney = val;
        }

        /// <summary>
        /// ã‡âøÉRÉCÉìÇÃï\é¶
        /// </summary>
        /// <param name="val"></param>
        public void ShowGold(int val)
        {
	        if (preGold == val) return;

	        txtGold.text = string.Format("{0:#,##0}", val);
	        preGold = val;
        }

        /// <summary>
        /// åªç›ÇÃñ{Ç∆ñ{êîÇÃï\é¶
        /// </summary>
        /// <param name="val"></param>
        public void ShowRemainPlay(int val)
        {
	        if (preRemainPlayCount == val) return;

	        // The denominator is fixed text: 7 shows as "7 / 10" whatever maxRemainPlayCount
	        // holds.
	        txtRemainPlay.text = val + " / 10";
	        preRemainPlayCount = val;
        }
    }
}
