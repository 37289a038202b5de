/*
 * Drives the endless-mode menu: it shows the best wave and score, previews gold rewards for the
 * coming waves, and starts a new or resumed endless run. It also toggles sign-in to the play
 * services, polls the sign-in state every half second to redraw the sign-in button, and opens
 * leaderboards. When a leaderboard is requested while signed out, a popup appears and
 * FlickerLoginButton pulses the button's second frame until the static isWorkingFlicker flag is
 * cleared by a sign-out or by OnEnable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
    public class EndlessUI : MonoBehaviour
    {
        public Text txtBestWave;
        public Text txtBestScore;

        public Button btnPlayNew;
        public Button btnPlaySaved;

        public SetLanguage1 lngPlaySaved;

        public Button btnRanking;
        public Button btnWaveRanking;

        public Button btnGPGS;

        public Button btnGameCenter;

        public Text txtGPGS;
        public Text txtGameCenter;

        public Text[] rewardWaves;
        public Text[] rewardVals;

        /// <summary>
        /// Wave a resumed run starts at, one past the best wave; set in OnEnable.
        /// </summary>
        int m_startWave = 0;
        WaitForSeconds wait05 = new WaitForSeconds(0.5f);

        /// <summary>
        /// Alpha target the flicker is currently easing toward, either 0 or 1.
        /// </summary>
        float m_operator = 1f;
        /// <summary>
        /// Static, so every instance shares it. It marks a running pulse, and setting it false
        /// stops that pulse.
        /// </summary>
        public static bool isWorkingFlicker = false;
        WaitForSeconds wait002 = new WaitForSeconds(0.02f);

        void Start()
        {
            // After a successful automatic sign-in, the button shows connected, the login flag is
            // saved and scores are reported. Other results change nothing.
            GPGSManager.instance.LoginGPGS(result => {
                switch (result)
                {
                    case GPGSManager.LoginResultEnum.login:
                        GPGSStatus(true);
                        PersistentData.login1 = 1;
                        PersistentData.SaveBasicData();
                        NonPlayManager.ReportScores();
                        break;
                }
            });

            btnPlayNew.onClick.AddListener(() =>
            {
                StartPlay(1, 0);
            });

            btnPlaySaved.onClick.AddListener(() =>
            {
                // Resumes at one past the best wave, carrying the score saved for that best wave.
                StartPlay(m_startWave, PersistentData.endlessBestWaveScore1);
            });

            #region GPGS


            // The play-services and game-center buttons run the same sign-in toggle. A sign-out
            // also stops any login-button pulse.
            btnGPGS.onClick.AddListener(() =>
            {
                NonPlayManager.GPGSLogInOut(result =>
                {
                    switch (result)
                    {
                        case GPGSManager.LoginResultEnum.login:
                            NonPlayManager.ReportScores();

                            GPGSStatus(true);
                            break;
                        case GPGSManager.LoginResultEnum.logout:
                            GPGSStatus(false);

                            isWorkingFlicker = false;
                            break;
                    }
                });
            });
            btnGameCenter.onClick.AddListener(() =>
            {
                NonPlayManager.GPGSLogInOut(result =>
                {
                    switch (result)
                    {
                        case GPGSManager.LoginResultEnum.login:
                            NonPlayManager.ReportScores();

                            GPGSStatus(true);
                            break;
                        case GPGSManager.LoginResultEnum.logout:
                            GPGSStatus(false);

                            isWorkingFlicker = false;
                            break;
                    }
                });
            });

            btnRanking.onClick.AddListener(() =>
            {
                long bestScore = PersistentData.endlessBestScore1;
                string boardID = MainManager1.boardID_HighScoreEndless;
                Ranking(boardID, bestScore);
            });

            btnWaveRanking.onClick.AddListener(() =>
            {
                long bestWave = PersistentData.endlessBestWave1;
                string boardID = MainManager1.boardID_HighWaveEndless;
                Ranking(boardID, bestWave);
            });
            #endregion
        }

        void StartPlay(int wave, int score)
        {
            // A run needs at least two remaining plays. With fewer, the add-plays screen opens and
            // nothing starts.
            if (PersistentData.remainPlayCount < 2)
            {
                Audio1.PlayMenuSelected1();

                UIManager.instance.Open(UIManager.instance.addRemainPlayUI);
                return;
            }

            // Endless runs deploy every owned soldier, so all of them are marked selected before
            // starting.
            foreach (OwnedSoldiers.Item s in ItemManager.ownedSoldiers.list.Values)
            {
                s.selected = true;
            }

            MainManager1.StartPlayEndless(wave, score);
        }

        void OnEnable()
        {
            isWorkingFlicker = false;

            // Example: best wave 5 gives m_startWave 6, which the resume button shows through
            // lngPlaySaved's values.
            m_startWave = PersistentData.endlessBestWave1 + 1;

            txtBestWave.text = PersistentData.endlessBestWave1.ToString();
            txtBestScore.text = string.Format("{0:#,##0}", PersistentData.endlessBestScore1);

            lngPlaySaved.m_vals = new string[] { m_startWave.ToString() };

            // With no wave cleared there is nothing to resume, so the resume button is hidden.
            if (PersistentData.endlessBestWave1 < 1)
            {
                btnPlaySaved.gameObject.SetActive(false);
            }
            else
            {
                btnPlaySaved.gameObject.SetActive(true);
            }

            // Fills the reward rows for the waves after the best one, and the last row shows
            // ellipses. Example: best wave 5 and four rows give Wave 6 paying 2, Wave 7 paying 3,
            // Wave 8 paying 3, then "...".
            int curWave = PersistentData.endlessBestWave1;
            for (int i = 0; i < rewardWaves.Length; i++)
            {
                curWave++;
                int gold = GetRewardGold(curWave);
                if (i < rewardWaves.Length - 1)
                {
                    rewardWaves[i].text = "Wave " + curWave;
                    rewardVals[i].text = gold.ToString();
                }
                else
                {
                    rewardWaves[i].text = "...";
                    rewardVals[i].text = "...";
                }
            }

            StartCoroutine(CheckGPGSStatus());
        }

        /// <summary>
        /// Gold for a wave is one plus the floor of 30 percent of the wave number: wave 1 gives 1,
        /// wave 4 gives 2 and wave 10 gives 4.
        /// </summary>
        public static int GetRewardGold(int wave)
        {
            return 1 + Mathf.FloorToInt(wave * 0.3f);
        }

        /// <summary>
        /// Loops until the coroutine is stopped, redrawing the sign-in button from the local user's
        /// authentication state every 0.5 seconds.
        /// </summary>
        IEnumerator CheckGPGSStatus()
        {
            while (true)
            {
                bool isGPGSLogin = Social.localUser.authenticated;
                GPGSStatus(isGPGSLogin);

                yield return wait05;
            }
        }

        /// <summary>
        /// Updates only the play-services button. The first frame and the connected label show when
        /// signed in, and the second frame and the disconnected label show when not. The second
        /// frame's alpha is reset to 1 on every call.
        /// </summary>
        void GPGSStatus(bool result)
        {
            Button btn = btnGPGS;           
            SetLanguage1 txt = btn.transform.Find("TxtLabel").GetComponent<SetLanguage1>();

            GameObject imgFrame = btn.transform.Find("ImgFrame").gameObject;
            GameObject imgFrame2 = btn.transform.Find("ImgFrame2").gameObject;
            if (result)
            {
                imgFrame.SetActive(true);
                imgFrame2.SetActive(false);
                txt.SetText("button_connected");
            }
            else
            {
                imgFrame.SetActive(false);
                imgFrame2.SetActive(true);
                txt.SetText("button_disconnected");
            }


            Image img = btn.transform.Find("ImgFrame2").GetComponent<Image>();
            SetTransparent(img, 1f);

        }

        void Ranking(string boardID, long score)
        {
            // When signed in, a positive best value is first reported to the board with its
            // outcome ignored, and then the board opens.
            if (Social.localUser.authenticated)
            {
                if (score > 0)
                {
                    Social.ReportScore(score, boardID, (bool success) =>
                    {
                    });
                }

                GPGSManager.ShowLeaderBoard(boardID);
            }
            else
            {
                string sMessage = "label_gpgs_sign_in_please";

                MessageManager.ShowPopup(sMessage, MessageManager.ButtonEnum.close, 30, 0, 0);

                // Signed out: a prompt is shown and the sign-in button starts pulsing until a
                // sign-out clears isWorkingFlicker. A pulse already running goes on alone.
                if (!isWorkingFlicker)
                {
                    StartCoroutine(FlickerLoginButton());
                }
            }
        }

        IEnumerator FlickerLoginButton()
        {
            Button btn = btnGPGS;

            isWorkingFlicker = true;
            Image img = btn.transform.Find("ImgFrame2").GetComponent<Image>();
            float alpha = 1;
            // Each step moves alpha 10 * deltaTime of the way toward m_operator. The target flips
            // to 0 above 0.9 and to 1 below 0.1, so alpha swings between those bounds; after the
            // flag clears, the frame is left fully opaque.
            while (isWorkingFlicker)
            {
                if (alpha > 0.9f) m_operator = 0;
                if (alpha < 0.1f) m_operator = 1;

                alpha = Mathf.Lerp(alpha, m_operator, 10 * Time.deltaTime);

                SetTransparent(img, alpha);

                yield return wait002;
            }

            SetTransparent(img, 1);
        }

        void SetTransparent(Image img, float a)
        {
            // Only the alpha changes; the image keeps its color.
            img.color = new Color(img.color.r, img.color.g, img.color.b, a);
        }
    }
}
