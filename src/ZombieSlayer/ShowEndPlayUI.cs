/*
 * Shows the end-of-stage result screen: a title, rows of counts and earnings taken from
 * totalPoints, and an optional rewarded-ad button that multiplies the earned cash and gold. Awake
 * caches the child texts by name and wires the continue and ad buttons. The ShowPlayResult
 * coroutine fills the screen, and on its first run it fades in the backdrop and texts before it
 * reveals the result panel. After a finished ad, the multiplied rewards are written to both point
 * sets and the screen is redrawn with them in red.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer {
public class ShowEndPlayUI : MonoBehaviour 
{
    public Transform m_resultPanel;
    public Text txtHead;
    private Text txtScoreVal;
    private Text txtKillsVal;
    private Text txtHeadshotsVal;
    private Text txtEarnedXPVal;
    private Text txtEarnedMoneyVal;
    private Text txtEarnedGoldVal;
    private Text txtKillsCash;
    private Text txtHeadshotsCash;
    private Text txtComboCount;
    private Text txtComboCash;
    private Text txtComboGold;

    private Image imgEndBack;
    private Button btnContinue;
    private Button btnWatchingAD;
   

    public RectTransform m_score;
    public RectTransform m_kills;
    public RectTransform m_headshots;
    public RectTransform m_combo;
    public RectTransform m_earnedXP;
    public RectTransform m_rewards;
    


    /// <summary>
    /// This is the result code: above zero is a completed mission, -1 a failed one, and anything
    /// else an aborted one, as SetPlayResult titles them outside endless mode.
    /// </summary>
    Secure1.int1 _playRsult;
    int m_playRsult{get{return _playRsult.val;}set{_playRsult.val = value;}}
    Secure1.int1 _multiply;
    int m_multiply{get{return _multiply.val;}set{_multiply.val = value;}}


	/// <summary>
	/// These are taken from GamePlayManager in Awake. SetPlayResult reads totalPoints, and
	/// procAdResultDelay writes both sets.
	/// </summary>
	PlayPoints1 totalPoints;
	PlayPoints1 phasePoints;


    /// <summary>
    /// These hold the earnings captured on the first ShowPlayResult call and serve as the base for
    /// the ad multiplier.
    /// </summary>
    int m_initEarnedGold = 0;
    int m_initEarnedCash = 0;

    void Awake()
    {
	    totalPoints = GamePlayManager.totalPoints;
	    phasePoints = GamePlayManager.phasePoints;

        imgEndBack = transform.Find("imgEndBack").GetComponent<Image>();
        txtScoreVal = m_score.Find("txtVal").GetComponent<Text>();
        txtKillsVal = m_kills.Find("txtKillsVal").GetComponent<Text>();
        txtKillsCash = m_kills.Find("txtEarnedMoneyVal").GetComponent<Text>();
        txtHeadshotsVal = m_headshots.Find("txtHeadshotsVal").GetComponent<Text>();
        txtHeadshotsCash = m_headshots.Find("txtEarnedMoneyVal").GetComponent<Text>();
        txtComboCount = m_combo.Find("txtComboCount").GetComponent<Text>();
        txtComboCash = m_combo.Find("txtComboCash").GetComponent<Text>();
        txtComboGold = m_combo.Find("txtComboGold").GetComponent<Text>();
        txtEarnedXPVal = m_earnedXP.Find("txtEarnedXPVal").GetComponent<Text>();
        txtEarnedMoneyVal = m_rewards.Find("txtEarnedMoneyVal").GetComponent<Text>();
        txtEarnedGoldVal = m_rewards.Find("txtEarnedGoldVal").GetComponent<Text>();

        btnContinue = m_resultPanel.Find("BtnContinue").GetComponent<Button>();
        // The phase result is saved first. Winning the last phase loads the completion scene, and
        // every other outcome goes through MainManager1.EndPlay.
        btnContinue.onClick.AddListener(()=> {
            GamePlayManager.instance.SavePhaseResult();
            if(Phases.m_selectedPhase.m_isLast1 && m_playRsult > 0) 
            {
                LoadingScene.SwitchScene("_CompleteGame1");
            }
            else
            {
                MainManager1.EndPlay();
            }
        });
        btnWatchingAD = m_resultPanel.Find("BtnWatchingAD").GetComponent<Button>();
        // The ad button gets a handler only outside tutorials and endless mode. If no reward ad
        // can be shown, a message popup appears instead.
        if(!TutorialManager.isTutorial && !GamePlayManager.m_isEndless) 
        {
            btnWatchingAD.onClick.AddListener(()=> {
                Audio1.PlayMenuSelected1();

                AdManager1.onShowResult(AdResult);
                if(!AdManager1.ShowRewardAD())
                {
                    MessageManager.ShowPopup("label_exceeded_ads", MessageManager.ButtonEnum.confirm);
                }                   
            });
        }


        if(GamePlayManager.m_isEndless)
        {
            m_score.gameObject.SetActive(true);
        }
        else
        {
            m_score.gameObject.SetActive(false);
        }

    }


    /// <summary>
    /// Skipped or failed ads change nothing, and only a finished ad grants the multiplied reward.
    /// </summary>
    void AdResult(AdManager1.AdProvider provider, AdManager1.AdShowResult result)
    {
        if(result != AdManager1.AdShowResult.Finished) return;

        StartCoroutine(procAdResultDelay());
    }

    /// <summary>
    /// Waits 0.1 real seconds, which pass even with the time scale at zero, before applying the
    /// reward. Outside endless mode, cash and gold become the captured first-run values times
    /// m_multiply, so 150 cash at 3 times gives 450. The new values are set on both point sets and
    /// the ad button is then hidden.
    /// </summary>
    IEnumerator procAdResultDelay() {
        yield return new WaitForSecondsRealtime(0.1f);
        if(!GamePlayManager.m_isEndless) {
            phasePoints.m_earnedCash = m_initEarnedCash*m_multiply;
            phasePoints.m_earnedGold = m_initEarnedGold*m_multiply;

            totalPoints.m_earnedCash = phasePoints.m_earnedCash;
            totalPoints.m_earnedGold = phasePoints.m_earnedGold;
        }

        SetPlayResult(true);
        m_resultPanel.gameObject.SetActive(true);
        btnWatchingAD.gameObject.SetActive(false);
    }

    public void SetTitle(string val)
    {
        txtHead.text = val.ToString();
    }

    public void SetScore(int val)
    {
        txtScoreVal.text = string.Format("{0:#,##0}", val);
    }

    public void SetKills(int val, int cash)
    {
        txtKillsVal.text = string.Format("{0:#,##0}", val);
        txtKillsCash.text = string.Format("{0:#,##0}", cash);
        var imgMoney = m_kills.Find("ImageMoney").GetComponent<Image>();
        // Cash and the money icon are hidden when the row earned nothing.
        imgMoney.gameObject.SetActive(cash > 0); 
        txtKillsCash.gameObject.SetActive(cash > 0); 
    }


    public void SetHeadshots(int count, int cash)
    {
        txtHeadshotsVal.text = string.Format("{0:#,##0}", count);
        txtHeadshotsCash.text = string.Format("{0:#,##0}", cash);
        var imgMoney = m_headshots.Find("ImageMoney").GetComponent<Image>();
        imgMoney.gameObject.SetActive(cash > 0); 
        txtHeadshotsCash.gameObject.SetActive(cash > 0); 

    }

    public void SetCombo(int count, int cash, int gold)
    {
        m_combo.gameObject.SetActive(cash > 0 || gold > 0);
        txtComboCount.text = string.Format("{0:#,##0}", count);
        txtComboCash.text = string.Format("{0:#,##0}", cash);
        txtComboGold.text = string.Format("{0:#,##0}", gold);
    }

    public void SetEarnedXP( int val )
    {
        m_earnedXP.gameObject.SetActive(val > 0);
        txtEarnedXPVal.text = string.Format("{0:#,##0}", val);
    }


    /// <summary>
    /// isDouble marks the ad-multiplied reward in red. The rewards row hides when both amounts are
    /// zero or less.
    /// </summary>
    public void SetReward( int cash, int gold, bool isDouble = false)
    {
        if(isDouble) {
            txtEarnedMoneyVal.color = Color.red;
            txtEarnedGoldVal.color = Color.red;
        } 
        txtEarnedMoneyVal.text = string.Format("{0:#,##0}", cash);
        txtEarnedGoldVal.text = string.Format("{0:#,##0}", gold);
        m_rewards.gameObject.SetActive(cash > 0 || gold > 0);
    }

    public void _SetEarnedGold(int val, bool isDouble = false)
    {
        if(isDouble) {
            txtEarnedGoldVal.color = Color.red;
        }
        txtEarnedGoldVal.text = string.Format("{0:#,##0}", val);
    }

    public IEnumerator ShowPlayResult(int result)
    {
        bool _isFirst = false;
        m_playRsult = result;
        // Earnings and the multiplier are fixed on the first call only. If both earnings are below
        // 1, they are read again on every call and the fade replays.
        if(m_initEarnedCash < 1 && m_initEarnedGold < 1) {
            _isFirst = true;
            {
                m_initEarnedGold = totalPoints.m_earnedGold;
                m_initEarnedCash = totalPoints.m_earnedCash;
                m_multiply = 2;
                // Random.Range with ints excludes 3, so rand is 0, 1 or 2 and the multiplier is 3
                // one time in three, otherwise 2.
                var rand = UnityEngine.Random.Range(0, 3);
                if(rand == 1) {
                    m_multiply = 3;
                }
            }
        }

        var label = btnWatchingAD.transform.Find("TxtLabel").GetComponent<SetLanguage1>();
        label.m_vals = new string[]{m_multiply.ToString()};

        AimMove.point.gameObject.SetActive(false);
        gameObject.SetActive(true);
        // The ad offer is hidden for lost or aborted stages, when no ad is ready, in tutorials, in
        // endless mode, and when m_preDoneLevel is above 0.
        if(m_playRsult < 1 || !AdManager1.IsReady() || TutorialManager.isTutorial || 
            GamePlayManager.m_preDoneLevel > 0 || GamePlayManager.m_isEndless) 
        {
            btnWatchingAD.gameObject.SetActive(false);
        }

        SetPlayResult();

        // Later calls only redraw the values, because the fade and the panel reveal belong to the
        // first call.
        if(!_isFirst) yield break;

        var img = imgEndBack;
        Color flashColour;
        switch(m_playRsult)
        {
        case -1: flashColour = new Color(1f, 0f, 0f, 0.3f); break;
        default: flashColour = new Color(0f, 0f, 0f, 0.5f); break;
        } 
        // Every text under the result panel starts clear and fades back to its own colour. A text
        // that was already clear fades to opaque white instead, so it does not stay invisible.
        var txts = m_resultPanel.GetComponentsInChildren<Text>();
        var txtColours = new Color[txts.Length];
        img.color = Color.clear;
        for(var i=0; i<txts.Length; i++) 
        {
            txtColours[i] = txts[i].color;
            if(txtColours[i] == Color.clear) txtColours[i] = new Color(1,1,1, 1); 
            txts[i].color = Color.clear;
        }

        float flashSpeed = 5f;
        // Unscaled time keeps the fade running while gameplay is paused. Each 0.1 s step lerps
        // with t of 5 times the elapsed time, about 0.5, which halves the remaining distance.
        // Unity's approximate Color equality ends the loop once the backdrop is close enough to
        // flashColour.
        var preTime = Time.realtimeSinceStartup;
        var waitReal = new WaitForSecondsRealtime(0.1f);
        while(img.color != flashColour)
        {
            var time = Time.realtimeSinceStartup;
            var deltaTime = time - preTime;
            preTime = time;
            img.color = Color.Lerp(img.color, flashColour, flashSpeed*deltaTime);
            for(var i=0; i<txts.Length; i++) 
            {
                txts[i].color = Color.Lerp(txts[i].color, txtColours[i], flashSpeed*deltaTime);
            }
            yield return waitReal;
        } 
        m_resultPanel.gameObject.SetActive(true);
    }

    private void SetPlayResult(bool isDouble = false)
    {
        string msg = string.Empty;
        if(GamePlayManager.m_isEndless)
        {
            msg = "Wave "+GamePlayManager.m_endlessWave;
            SetScore(totalPoints.m_endlessScore);
        }
        else if(m_playRsult > 0)
        {
            msg = "Mission Complete";
            
        }
        else if(m_playRsult == -1 )
        {
            msg = "Mission Failed";
        }
        else 
        {
            msg = "Mission Abort";
        }
        // Rows are stacked 40 units apart from y -100, with the score row placed only when active
        // and 10 more units before the rewards row. Outside endless mode, kills sit at -100,
        // headshots at -140, combo at -180, XP at -220 and rewards at -270.
        float py = -100;
        if(m_score.gameObject.activeInHierarchy)
        {
            m_score.anchoredPosition = new Vector2(m_score.anchoredPosition.x, py);
            py -= 40;
        }
        m_kills.anchoredPosition = new Vector2(m_kills.anchoredPosition.x, py);
        py -= 40;
        m_headshots.anchoredPosition = new Vector2(m_headshots.anchoredPosition.x, py);
        py -=40;
        m_combo.anchoredPosition = new Vector2(m_combo.anchoredPosition.x, py);
        py -= 40;
        m_earnedXP.anchoredPosition = new Vector2(m_earnedXP.anchoredPosition.x, py);
        py -= 40;
        py -= 10;
        if(m_rewards.gameObject.activeInHierarchy)
        {
            m_rewards.anchoredPosition = new Vector2(m_rewards.anchoredPosition.x, py);
        }

        SetTitle(msg);
        SetKills(totalPoints.m_KillsCount, totalPoints.m_killsCash);
        SetHeadshots(totalPoints.m_headshotCount, totalPoints.m_headShotCash);
        SetCombo(totalPoints.m_sumComboCount, totalPoints.m_comboCash, totalPoints.m_comboGold);
        SetEarnedXP(totalPoints.m_earnedXP);
        SetReward(totalPoints.m_earnedCash, totalPoints.m_earnedGold, isDouble);
    }


}
}
