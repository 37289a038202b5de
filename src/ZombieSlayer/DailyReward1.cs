/*
 * Daily login bonus. Its state is kept in static Secure1 wrappers and saved through
 * PersistentData. Init must run first to set instance and fill each reward row's items.
 * CheckDailyReward compares the saved date with today and calls Show when a new calendar day has
 * begun. Show picks a reward set, advances the consecutive-day counter and highlights the matching
 * item. The confirm button grants that item, runs the callback and closes through CloseUI, which
 * records the date.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace ZombieSlayer
{
    /// <summary>
    /// bonusëOâÒÇÃÉxÉìÉ`É}Å[ÉNì˙ïtÇÃç≈å„ï€ë∂óp
    /// </summary>
    public class DailyReward1 : MonoBehaviour
    {
        /// <summary>
        /// Set only by Init; CheckDailyReward calls Show on it.
        /// </summary>
        public static DailyReward1 instance = null;

        /// <summary>
        /// Written by CloseUI in "yyyy-MM-dd HH:mm:ss" form and read back by CheckDailyReward.
        /// </summary>
        static Secure1.string1 _dailyBonusDate;
        public static string m_dailyBonusDate
        {
            get
            {
                return _dailyBonusDate.val;
            }
            set
            {
                _dailyBonusDate.val = value;
            }
        }

        /// <summary>
        /// ò¢éOôÅìsÇ¡ÇΩperiodÇÃcounter
        /// </summary>
        static Secure1.int1 _consecutiveConnect;
        public static int m_consecutiveConnect
        {
            get
            {
                return _consecutiveConnect.val;
            }
            set
            {
                _consecutiveConnect.val = value;
            }
        }

        static Secure1.int1 _dailyBonusVersion1;
        public static int m_dailyBonusVersion1
        {
            get
            {
                return _dailyBonusVersion1.val;
            }
            set
            {
                _dailyBonusVersion1.val = value;
            }
        }

        /// <summary>
        /// ç°ÇÃÉAÉCÉeÉÄÉZÉbÉgÉoÅ[ÉWÉáÉìÅ@0:101, 1:102... RewardïsèEÇ≈óòópÇ∑ÇÈ
        /// </summary>
        static Secure1.int1 _currVersion;
        public static int m_currVersion
        {
            get
            {
                return _currVersion.val;
            }
            set
            {
                _currVersion.val = value;
            }
        }

        public Button btnConfirm;

        [Serializable]
        public class RewardItems
        {
            public int version;
            public Transform itemsForm;
            [HideInInspector] public DailyRewardItem1[] items;

            public void Init()
            {
                items = this.itemsForm.GetComponentsInChildren<DailyRewardItem1>();
            }
        }

        public RewardItems[] m_rewardItemsList;
        /// <summary>
        /// å°ç›ëIëï˚ñ@ RewardItemsÇÃå¸Ç”çÏÇ¡ÇƒÅAversionÇ©ÇÁÇÃí«â¡Ç≈ëÄçÏóeà’Ç…
        /// </summary>
        DailyReward1.RewardItems m_rewardItems;

        private DailyRewardItem1 m_selectedItem;
        /// <summary>
        /// The streak counter wraps after 10 days.
        /// </summary>
        private int m_maxIndex = 10;

        /// <summary>
        /// True from Show until CloseUI; while it is set, CheckDailyReward returns true without
        /// rechecking.
        /// </summary>
        public static bool isShow;

        public delegate void OnConfirm();
        private OnConfirm _onConfirm;

        /// <summary>
        /// awake()ÇÊÇËÇ‡êÊÇ…åƒÇ—èoÇ≥ÇÍÇÈÇÃÇ≈ÅAstart()Ç≠ÇÍÇ∑Ç™Ç≈Ç∫ÇÁÇµÇƒÇ› ManagerGUIRuntimeAttachment1.cs
        /// </summary>
        public void Init()
        {
            instance = this;

            foreach (RewardItems row in this.m_rewardItemsList)
            {
                row.Init();
            }
        }

        void Awake()
        {
            // Order matters: the reward is granted, then the callback runs, and then CloseUI saves
            // today's date so the bonus is not offered again the same day.
            btnConfirm.onClick.AddListener(() =>
            {
                m_selectedItem.Reward();

                if(_onConfirm != null)
                {
                    _onConfirm();
                }

                CloseUI();
            });
        }

        /// <summary>
        /// 前回の受け取り日から日付が変わっていればボーナスを表示する
        /// </summary>
        /// <returns></returns>
        public static bool CheckDailyReward()
        {
            if (isShow) return true;

            // The current version is fixed at 1 on every check.
            m_currVersion = 1;

            DateTime date;
            // An empty or unparsable saved date resets the streak and always shows the bonus.
            bool parsed = DateTime.TryParse(m_dailyBonusDate, out date);
            if (parsed)
            {
                // Formatting to a date and parsing it back drops the time of day, so a claim at
                // 23:50 and a check at 00:10 count as 1 day apart.
                string lastDayText = date.ToString("yyyy-MM-dd");
                string today = DateTime.Now.ToString("yyyy-MM-dd");


                DateTime lastDay = DateTime.Parse(lastDayText);
                DateTime thisDay = DateTime.Parse(today);
                TimeSpan elapsed = thisDay - lastDay;

                // Exactly 1 day continues the streak, more than 1 resets it, and 0 or a negative
                // span shows nothing, so the method returns false.
                if (elapsed.Days == 1)
                {
                    instance.Show();
                }
                else if (elapsed.Days > 1)
                {
                    m_consecutiveConnect = 0;
                    instance.Show();
                }

            }
            else
            {
                m_consecutiveConnect = 0;
                instance.Show();
            }

            return isShow;
        }


        /// <summary>
        /// 横一列のボーナス表示を行う
        /// </summary>
        private void Show()
        {
            isShow = true;

            this.transform.gameObject.SetActive(true);

            // バージョン切り替え
            if (m_rewardItemsList.Length > 1)           // 1以上の時はバージョン切り替え
            {
                // With several sets, set 0 is used only while a streak is running under an older
                // saved version; otherwise set 1 is used and the current version is recorded.
                if (m_currVersion != m_dailyBonusVersion1 && m_rewardItemsList.Length > 1 && m_consecutiveConnect > 0)
                {
                    m_rewardItems = m_rewardItemsList[0];
                }
                else
                {
                    m_rewardItems = m_rewardItemsList[1];
                    m_dailyBonusVersion1 = m_currVersion;
                }
            }
            else
            {
                m_rewardItems = m_rewardItemsList[0];
                m_dailyBonusVersion1 = m_currVersion;
            }

            // A counter of 10 or more restarts the streak, so the increment below lands on day 1
            // again.
            if (m_consecutiveConnect > m_maxIndex - 1)
            {
                m_consecutiveConnect = 0;
                m_dailyBonusVersion1 = m_currVersion;
            }

            // Counts from 1, so the counter matches the m_index values of the reward items.
            m_consecutiveConnect++;

            // Exactly the item whose m_index equals the new counter is highlighted and becomes the
            // one granted on confirm.
            foreach (DailyRewardItem1 row in m_rewardItems.items)
            {
                if (row.m_index == m_consecutiveConnect)
                {
                    row.selected = true;
                    m_selectedItem = row;
                }
                else
                {
                    row.selected = false;
                }
            }
        }

        private void CloseUI()
        {
            m_dailyBonusDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            PersistentData.SaveBasicData();

            this.transform.gameObject.SetActive(false);
            isShow = false;
        }

        public void onConfirm(OnConfirm callback)
        {
            // Keeps one callback only; a later call replaces the earlier one.
            _onConfirm = callback;
        }
    }


}
