/*
 * Builds the main menu. Start finds child buttons by name and wires each to navigation, rating,
 * sharing or the leaderboard, then runs the daily-reward check before starting the first tutorial.
 * Sharing grants up to five delayed 30-gold rewards, counted in PersistentData.shareCount. Once
 * those are used, CheckShareRewardButton removes the gift label and moves the label and image.
 * OnEnable starts the second tutorial when the menu is shown again after the first tutorial was
 * initialized.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Events;


namespace ZombieSlayer
{

    public class MainUI : MonoBehaviour
    {
        public TutorialUI m_tutorialUI1;
        public TutorialUI m_tutorialUI2;
        GeneralShare generalShare;


        Button btnRate, btnShare;

        public DailyReward1 dailyReward;

        bool m_isNoReward = false;
        /// <summary>
        /// One cached wait instance is reused by every AddGold2 run instead of being allocated per
        /// share.
        /// </summary>
        WaitForSeconds wait = new WaitForSeconds(0.5f);
        WaitForSeconds wait9 = new WaitForSeconds(9);

        void Start()
        {
            generalShare = new GeneralShare();

            // Each child named in Start must exist: Find returns null for a missing name, and
            // calling GetComponent on that throws.
            Button btnSelect = transform.Find("BtnSelect").GetComponent<Button>();
            btnSelect.onClick.AddListener(delegate () {
                Audio1.PlayMenuSelected1();
                // Nav receives this menu's GameObject with the target page. Opening level select
                // also ends a running tutorial.
                UIManager.instance.Nav(UIManager.instance.battleSelectUI1, this.gameObject);
                if (TutorialManager.isTutorial)
                {
                    TutorialManager.EndTutorial();
                }
            });

            Button btnEndless = transform.Find("BtnEndless").GetComponent<Button>();
            btnEndless.onClick.AddListener(delegate () {
                int unlockLevel = NonPlayManager.unlockEndlessLevel;
                Audio1.PlayMenuSelected1();
                // Same as level >= unlockLevel. With unlockLevel 5, level 5 opens endless mode and
                // level 4 gets a popup with 5 filled into the label.
                if (PersistentData.level > unlockLevel - 1)
                {
                    UIManager.instance.Nav(UIManager.instance.endlessUI, this.gameObject);
                }
                else
                {
                    var label = LanguageData1.GetText("label_unlock_at", new string[] { unlockLevel.ToString() });
                    MessageManager.ShowPopup(label, MessageManager.ButtonEnum.close);
                }
            });

            Button btnShop = transform.Find("BtnShop").GetComponent<Button>();
            btnShop.onClick.AddListener(delegate () {
                Audio1.PlayMenuSelected1();
                UIManager.instance.Nav(UIManager.instance.shopUI, this.gameObject);
            });
            
            Button btnEquipment = transform.Find("BtnEquipment").GetComponent<Button>();
            btnEquipment.onClick.AddListener(delegate () {
                Audio1.PlayMenuSelected1();
                UIManager.instance.Nav(UIManager.instance.equipmentUI, this.gameObject);
            });


            btnRate = transform.Find("BtnRate").GetComponent<Button>();
            btnRate.onClick.AddListener(delegate () {
                Audio1.PlayMenuSelected1();
                NonPlayManager.OpenRate();
                // The rate notice flag is also set here, so NoticeRate.Check skips its prompt
                // after the player rated from this menu.
                PersistentData.isNoticeRate = true;
                PersistentData.SaveBasicData();
            });


            btnShare = transform.Find("BtnShare").GetComponent<Button>();
            btnShare.onClick.AddListener(delegate () {
                Audio1.PlayMenuSelected1();

                string shareTitle = string.Empty;
                string text = string.Empty;
                string shareTo = string.Empty;

                //  language 체크
                if (PersistentData.language1 == (int)SystemLanguage.Korean)
                {
                    shareTo = "공유";
                    shareTitle = NonPlayManager.shareTitleKOR;
                    text = NonPlayManager.shareTextKOR1;
                }
                else
                {
                    shareTo = "Share Via";
                    shareTitle = NonPlayManager.shareTitleENG;
                    text = NonPlayManager.shareTextENG1;
                }

                generalShare.m_chooserName = shareTo;
                generalShare.shareText(shareTitle, text);

                // Counts 0 to 4 pass, so rewards stop after the fifth share, giving at most 150
                // gold in total.
                if (PersistentData.shareCount < 5)
                {
                    PersistentData.shareCount++;
                    PersistentData.SaveBasicData();
                    // The count is saved before the delay. The gold arrives 0.5 s later, run by
                    // UIManager, which stays active when the player leaves this page.
                    UIManager.instance.StartCoroutine(AddGold2());
                }

                // Called after each share so the gift label disappears right after the share that
                // brings the count to 5.
                CheckShareRewardButton();
            });


            Button btnRanking = transform.Find("BtnRanking").GetComponent<Button>();
            btnRanking.onClick.AddListener(delegate () {
                // When signed out, the leaderboard opens only after the popup closes and the login
                // does not fail. In both branches scores are reported before the board is shown.
                if (Social.localUser.authenticated == false)
                {
                    var id = "label_gpgs_sign_in1";
                    PopupUI pop = MessageManager.ShowPopup(id, MessageManager.ButtonEnum.confirm, 28, 650);
                    pop.onClose(delegate () {
                        NonPlayManager.GPGSLogin(delegate (GPGSManager.LoginResultEnum result)
                        {
                            if (result != GPGSManager.LoginResultEnum.loginFailed)
                            {
                                NonPlayManager.ReportScores();
                                Social.ShowLeaderboardUI();
                            }
                        });
                    });
                }
                else
                {
                    NonPlayManager.ReportScores();
                    Social.ShowLeaderboardUI();
                }
            });


            TutorialManager.ClearUIs();

            dailyReward.gameObject.SetActive(false);
            dailyReward.Init();
            // When a daily reward is due, the first tutorial waits until the reward popup is
            // confirmed, so the two do not start together.
            if (DailyReward1.CheckDailyReward())
            {
                DailyReward1.instance.onConfirm(delegate () {
                    m_tutorialUI1.Init(TutorialManager.isTutorial);
                });
            }
            else
            {
                m_tutorialUI1.Init(TutorialManager.isTutorial);
            }

            //  For Debug
            if (transform.Find("btnResetAllData")) transform.Find("btnResetAllData").gameObject.SetActive(false);
            if (transform.Find("btnResetBasicData")) transform.Find("btnResetBasicData").gameObject.SetActive(false);
            if (transform.Find("btnFirebaseTest")) transform.Find("btnFirebaseTest").gameObject.SetActive(false);
            if (transform.Find("btnTest")) transform.Find("btnTest").gameObject.SetActive(false);
            if (transform.Find("btnResetUpgrade")) transform.Find("btnResetUpgrade").gameObject.SetActive(false);

            // Hides the gift label at startup when all five share rewards were earned in an
            // earlier session.
            CheckShareRewardButton();

            
            UIManager.ShowBarData();
            DailyReward1.CheckDailyReward();
        }

        void OnEnable()
        {
            // On first activation Unity calls OnEnable before Start, so this runs before
            // m_tutorialUI1.Init. The second tutorial therefore starts only when the menu is
            // enabled again later, for example after returning from another page.
            if (m_tutorialUI1.isInit)
            {
                m_tutorialUI2.Init(TutorialManager.isTutorial);
            }
        }

        void _OnGUI()
        {
            Debug.Log("MainUI OnGUI");
        }

        void CheckShareRewardButton()
        {
            // m_isNoReward makes the layout change below run at most once per instance.
            if (m_isNoReward) return;

            //  gift 버튼 꺼주기            
            if (btnShare.transform.Find("txtAddGold").gameObject.activeInHierarchy && PersistentData.shareCount > 4)   //  삭제 조건 if
            {
                btnShare.transform.Find("txtAddGold").gameObject.SetActive(false);

                //  share 버튼의 label 위치변경
                RectTransform rt = btnShare.transform.Find("TxtLabel").GetComponent<RectTransform>();
                // Adding minus y sets the anchored y to 0 and keeps x, so (12, 20) becomes (12, 0)
                // once the gift text is hidden.
                rt.anchoredPosition = rt.anchoredPosition + new Vector2(0, -rt.anchoredPosition.y);

                rt = btnShare.transform.Find("Image").GetComponent<RectTransform>();
                rt.anchoredPosition = rt.anchoredPosition + new Vector2(0, -rt.anchoredPosition.y);

                m_isNoReward = true;
            }
        }



        IEnumerator AddGold2()
        {
            // Gold is added and saved only after the delay, in a second save separate from the
            // share count.
            yield return wait;
            PersistentData.gold += 30;
            PersistentData.SaveBasicData();
            Audio1.PlayProgressBuy1();
        }


    }
}
