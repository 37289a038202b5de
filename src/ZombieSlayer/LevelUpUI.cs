/*
 * Shows a reward panel when the saved level has risen past the last level seen. The panel grants
 * gold and cash and reports the level to the leaderboard. Init must run first, because it stores
 * the static instance that CheckLevelUp uses and wires the continue button. Closing the panel
 * leads to the rate prompt and then a one-time sign-in prompt. When the level has not risen,
 * CheckLevelUp goes straight to that sign-in prompt.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Events;

namespace ZombieSlayer
{
    public class LevelUpUI : MonoBehaviour
    {

        public Text txtLevel;
        public Text txtEarnedHeath;
        public Text txtEarnedGold;
        public Text txtEarnedCash;

        public Button BtnContinue;


        public static LevelUpUI instance;

        public void Init()
        {
            instance = this;

            BtnContinue.onClick.AddListener(delegate () {
                Audio1.PlayProgressBuy1();
                this.gameObject.SetActive(false);
                NoticeRate.Check();
                CheckGPGS();
            });
        }

        public static void CheckLevelUp()
        {
            // m_preLevel is updated before the panel is shown, so each rise shows it once. A jump
            // of two levels also shows it once, with the reward for the new level only.
            if (PersistentData.level > PersistentData.m_preLevel)
            {
                PersistentData.m_preLevel = PersistentData.level;
                instance.ShowUI();

                if (Social.localUser.authenticated)
                {
                    // Report the player progress to Google Play Games / Apple Game Center.
                    long i_score = PersistentData.level;
                    string i_boardID = MainManager1.boardID_HighLevel;

                    Social.ReportScore(i_score, i_boardID, null);
                }
            }
            else
            {
                CheckGPGS();
            }
        }

        static void CheckGPGS()
        {
            // Prompts only above level 2, while signed out, and until isNoticeGPGSLogin is set.
            // The flag is set and saved when the popup closes, whatever the login result.
            if (PersistentData.level > 2 && PersistentData.isNoticeGPGSLogin == false && Social.localUser.authenticated == false)
            {
                var id = "label_gpgs_sign_in1";
                PopupUI pop = MessageManager.ShowPopup(id, MessageManager.ButtonEnum.confirm, 28, 650);
                pop.onClose(delegate () {
                    NonPlayManager.GPGSLogin(delegate (GPGSManager.LoginResultEnum result)
                    {
                        if (result != GPGSManager.LoginResultEnum.loginFailed)
                        {
                            NonPlayManager.ReportScores();
                        }
                    });

                    PersistentData.isNoticeGPGSLogin = true;
                    PersistentData.SaveBasicData();
                });
            }
        }


        public void ShowUI()
        {
            int gold = 5 + (PersistentData.level - 1) * 3;
            PersistentData.gold += gold;
            PersistentData.money += gold * 1000;
            PersistentData.SaveBasicData();

            txtLevel.text = "Level " + PersistentData.level;
            txtEarnedHeath.text = "+ " + 20;
            txtEarnedGold.text = "+ " + gold;
            txtEarnedCash.text = "+ " + string.Format("{0:#,##0}", gold * 1000);

            this.gameObject.SetActive(true);
        }

    }
}
