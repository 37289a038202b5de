/*
 * Phase selection screen for the category in Phases.selectedCate1. Awake caches the detail widgets
 * and wires the buttons. Each OnEnable refreshes locks and rebuilds the list, then preselects the
 * first phase flagged m_isNextPlay. Selecting an item fills the detail panel through SetDetail.
 * The select button checks remaining plays and the lock, then hands the phase to the deployment
 * screen. OnGUI scrolls the list once after each enable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
    /// <summary>
    /// ÉeÅ[É}Ç≤Ç∆Ç…Ç≤Ç∆Ç…è‰å^ï∂éöóÒÇêÿÇËë÷Ç¶
    /// </summary>
    public class BattleSelectUI2 : MonoBehaviour
    {
        public SetLanguage1 m_textTitle;

        GripSlide1 gripSlide1;

        GripSlideItem1 selectedItem;

        Text textMission;
        /// <summary>
        /// ÉeÅ[É}Ç≤Ç∆ÇÃMissionèÑñº
        /// </summary>
        SetLanguage1 textMission_txtSub1;

        Text textMaxDeployment;
        Text textMoney;
        Text textGold;
        Slider slideDifficulty;
        GameObject imageMoney;
        GameObject imageGold;

        ScrollRect m_scrollRect;

        Transform reward;

        /// <summary>
        /// Set at the end of OnEnable and cleared by the first OnGUI call, so the scroll is applied
        /// once per enable.
        /// </summary>
        bool onEnabled;


        // Use this for initialization
        void Awake()
        {
            gripSlide1 = transform.Find("GrpItemList2").GetComponent<GripSlide1>();
            gripSlide1.Init(0, 1);
            gripSlide1.onClick1 += onMenuClick;
            m_scrollRect = gripSlide1.GetComponent<ScrollRect>();

            textMission = transform.Find("Detail").Find("TextMission").GetComponent<Text>();

            textMission_txtSub1 = transform.Find("Detail").Find("TextMission").Find("txtSub1").GetComponent<SetLanguage1>();

            textMaxDeployment = transform.Find("Detail").Find("TextMaxDeployment").GetComponent<Text>();
            slideDifficulty = transform.Find("Detail").Find("SlideDifficulty").GetComponent<Slider>();

            reward = transform.Find("Detail").Find("Reward");
            textMoney = reward.Find("TextMoney").GetComponent<Text>();
            textGold = reward.Find("TextGold").GetComponent<Text>();
            imageMoney = reward.Find("ImageMoney").gameObject;
            imageGold = reward.Find("ImageGold").gameObject;

            // The slider range is set once here; SetDetail only changes its value.
            slideDifficulty.maxValue = Phases.m_maxDifficulty;

            Button btnSelect = transform.Find("BtnSelect").GetComponent<Button>();

            btnSelect.onClick.AddListener(() =>
            {
                // The checks run in order: no selection, then no remaining plays, then the lock. A
                // locked phase with 0 plays therefore opens the add-play popup rather than
                // failing.
                if (gripSlide1.m_selectedItems.Count < 1)
                {
                    Audio1.PlayFailure1();
                    return;
                }

                GripSlideItem1 gItem = gripSlide1.m_selectedItems[0];
                if (gItem == null) return;

                if (PersistentData.remainPlayCount < 1)
                {
                    Audio1.PlayMenuSelected1();
                    UIManager.instance.Open(UIManager.instance.addRemainPlayUI);
                    return;
                }

                var playInfo = gItem.m_obj as PhaseInfo;

                if (playInfo.m_locked == "false")
                {
                    Audio1.PlayProgressGun1();
                    SelectPhase(playInfo);
                }
                else
                {
                    Audio1.PlayFailure1();
                }
            });

            Button btnShop = transform.Find("BtnShop").GetComponent<Button>();
            btnShop.onClick.AddListener(() =>
            {
                Audio1.PlayMenuSelected1();
                UIManager.instance.Nav(UIManager.instance.shopUI, gameObject);
            });

            Button btnEquipment = transform.Find("BtnEquipment").GetComponent<Button>();
            btnEquipment.onClick.AddListener(() =>
            {
                Audio1.PlayMenuSelected1();
                UIManager.instance.Nav(UIManager.instance.equipmentUI, gameObject);
            });


            // Each selection redraws the detail panel and remembers the item for OnGUI scrolling.
            gripSlide1.onSelect1 += (GripSlideItem1 item) =>
            {
                PhaseInfo pInfo = item.m_obj as PhaseInfo;

                SetDetail(pInfo);

                selectedItem = item;
            };
        }

        void OnEnable()
        {
            // The detail panel stays hidden until a selection makes SetDetail show it again.
            transform.Find("Detail").gameObject.SetActive(false);

            m_textTitle.SetText(Phases.selectedCate1.label);

            Phases.SetLocks();  // for unlock check

            AddItems();  // after lock setup

            SetItems();  // change locked state and progress

            // Selects the first phase marked m_isNextPlay. If none is marked, nothing is selected
            // and the detail panel stays hidden.
            int selectedIndex = 0;
            foreach (GripSlideItem1 item in gripSlide1.items)
            {
                // ç°âÒÇÃétçsêÊÇî≠å©
                PhaseInfo pinfo = item.m_obj as PhaseInfo;
                if (pinfo.m_isNextPlay)
                {
                    gripSlide1.SelectUniqueItem(selectedIndex);
                    break;
                }

                selectedIndex++;
            }

            onEnabled = true;
        }

        void SelectPhase(PhaseInfo pInfo)
        {
            // The deployment screen is navigated to first and then initialised with the chosen
            // phase.
            UIManager.instance.Nav(UIManager.instance.deploymentUI, gameObject);
            DeploymentUI1 deploymentUI = UIManager.instance.deploymentUI.GetComponent<DeploymentUI1>();
            deploymentUI.Init(pInfo);
        }

        void OnGUI()
        {
            if (onEnabled)
            {
                if (selectedItem)
                {
                    Vector2 pos = selectedItem.transform.GetComponent<RectTransform>().anchoredPosition;
                    Vector2 posv = m_scrollRect.content.anchoredPosition;

                    // Scrolls so the item sits about 200 units below the top: an item at y = -650
                    // gives 450, and one at y = -100 gives 0, so the list stays at the top.
                    float scrollY = Mathf.Max(-pos.y - 200, 0);
                    m_scrollRect.content.anchoredPosition = new Vector2(posv.x, scrollY);
                }

                // Cleared even when nothing is selected, so no scroll happens until the next
                // enable.
                onEnabled = false;
            }
        }

        /// <summary>
        /// Phase item  add to list
        /// </summary>
        void AddItems()
        {
            // The list is rebuilt from the current category on every enable.
            gripSlide1.ResetItems(true);

            foreach (PhaseInfo item in Phases.selectedCate1.m_phases.Values)
            {
                gripSlide1.AddItem1(string.Empty, item, null, item.m_text, string.Empty);
            }
        }
        /// <summary>
        /// Phase item  locked, progress SetUp
        /// </summary>
        void SetItems()
        {
            foreach (var gsItem in gripSlide1.items)
            {
                var pItem = gsItem.m_obj as PhaseInfo;

                // Maps completedLevel to a 3-step marker: below 0 gives 0, exactly 0 gives 1, and
                // above 0 gives 2.
                if (pItem.completedLevel < 0)
                {
                    gsItem.progress = 0;
                }
                else if (pItem.completedLevel > 0)
                {
                    gsItem.progress = 2;
                }
                else
                {
                    gsItem.progress = 1;
                }

                gsItem.Locked = (pItem.m_locked != "false");

            }
        }

        void SetDetail(PhaseInfo pi)
        {
            // Builds debug-only text; the Log call below writes the phase settings each time a
            // phase is selected.
            string excludes = pi.enemyTypes1.ToStringExcludes()==string.Empty ? string.Empty : "Excludes " + pi.enemyTypes1.ToStringExcludes();
            string sort = (pi.m_sortBig==0) ? string.Empty : "; sortBig [" + pi.m_sortBig + "]";
            sort = (pi.m_sortFast==0)? sort: sort + "; sortFast [" + pi.m_sortFast + "]";

            Debug.Log(pi.m_sceneName + "  [" + pi.m_level + " - "+ pi.m_waveLevel + "]; WaveWay (" + pi.m_waveWay1 + "); basicSpeedRate[" +pi.m_basicSpeedRate + "]; pointType[" 
                + pi.m_pointType1 + "]; healthRate[" + string.Format("{0:0.#0}", pi.m_healthRate) + "]; difficulty[" + string.Format("{0:0.#0}", pi.m_difficulty) + "]\n"
                + "SizeType1[" + pi.m_sizeType1 + "]; enemyTypes [" + pi.enemyTypes1.ToStringItems() + "]; " + excludes + sort
                );
            // Time-keep phases show the survival seconds; every other play type shows the number
            // of enemies to kill.
            if(pi.m_playType == PhaseInfo.playTypeEnum.timeKeep)
            {
                textMission_txtSub1.SetText("label_seconds1");
                textMission.text = pi.m_survivalTime.ToString();
            }
            else
            {
                textMission_txtSub1.SetText("lable_kills1");
                textMission.text = pi.enemyCount.ToString();
            }

            transform.Find("Detail").gameObject.SetActive(true);

            //TextMaxDeployment
            textMaxDeployment.text = pi.deploySize.ToString();

            // Difficulty
            slideDifficulty.value = pi.m_difficulty;

            // Rewards are shown only while completedLevel is below 1. The gold amount and icon are
            // hidden when the gold reward is 0.
            if (pi.completedLevel < 1)
            {
                reward.gameObject.SetActive(true);

                textMoney.text = string.Format("{0:#,##0}", pi.m_rewardCash);
                if(pi.m_rewardGold > 0)
                {
                    textGold.text = string.Format("{0:#,##0}", pi.m_rewardGold);
                    imageGold.gameObject.SetActive(true);
                    textGold.gameObject.SetActive(true);
                }
                else
                {
                    textGold.text = "0";
                    imageGold.gameObject.SetActive(false);
                    textGold.gameObject.SetActive(false);
                }
            }
            else
            {
                reward.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Phase item locked
        /// </summary>
        /// <param name="item"></param>
        void onMenuClick(GripSlideItem1 item)
        {
            // Only plays a sound; the detail panel is filled through onSelect1.
            Audio1.PlayMenuSelected1();
        }
    }

}
