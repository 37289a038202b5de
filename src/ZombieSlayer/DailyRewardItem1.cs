/*
 * One slot in the daily bonus row. DailyReward1 matches m_index against the streak counter and
 * sets selected, which toggles the highlight image. On confirm it calls Reward, which applies
 * m_val according to m_kind.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
    /// <summary>
    /// DailyRewardé⁄ç◊object
    /// </summary>
    public class DailyRewardItem1 : MonoBehaviour
    {
        public int m_index;
        public enum kindEnum : int
        {
            cash = 0,
            gold = 1,
            grenade = 3,
            Vector9 = 101,
        }
        public kindEnum m_kind;

        public int m_val;

        public Image m_imgSelected;
        public Text m_label;

        private bool _selected;

        public bool selected
        {
            get { return _selected; }
            set
            {
                this._selected = value;
                // The highlight image follows the flag on every set.
                this.m_imgSelected.gameObject.SetActive(value);
            }
        }

        // Use this for initialization
        void Start()
        {
            // The label is written only for positive amounts, for example 1500 becomes "1,500";
            // otherwise the text set in the scene stays.
            if(m_val > 0)
            {
                m_label.text = string.Format("{0:#,##0}", m_val);
            }
        }

        /// <summary>
        /// 選択された場合
        /// </summary>
        public void Reward()
        {
            switch (m_kind)
            {
                // Gold, cash and grenade rewards each add m_val to their stored total and save.
                case kindEnum.gold:
                    Audio1.PlayProgressBuy1();
                    PersistentData.gold += m_val;
                    PersistentData.SaveBasicData();
                    break;

                case kindEnum.cash:
                    Audio1.PlayProgressBuy1();
                    PersistentData.money += m_val;
                    PersistentData.SaveBasicData();
                    break;

                case kindEnum.grenade:
                    Audio1.PlayProgressGun1();
                    PersistentData.ownedBombCount += m_val;
                    PersistentData.SaveBasicData();
                    break;

                case kindEnum.Vector9:
                    Audio1.PlayProgressGun1();
                    // The weapon is looked up in the shop list by key and added to the owned
                    // weapons with its basic ammo; m_val is not used.
                    var wItem = ItemManager.sellWeapons["arms@Vector"];
                    ItemManager.ownedWeapons.Add(wItem, wItem.m_basicAmmo);
                    break;

            }
        }

    }
}
