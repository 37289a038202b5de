/*
 * Shows the soldiers available for a phase in a grid, pre-selects up to the phase's deploy size
 * and keeps a running count as the player taps. Init picks the roster, rebuilds the grid and runs
 * AutoSelect. Taps go through onMenuClick, which keeps m_selectCount matching the selected items
 * and enforces the cap. Play copies each item's selection onto its soldier and starts the phase,
 * and Cancel navigates back.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
    public class DeploymentUI1 : MonoBehaviour
    {
        [HideInInspector]
        public GripSlide1 gripSlide1;

        [HideInInspector]
        public PhaseInfo m_phase;

        /// <summary>
        /// Roster the grid is built from; chosen in Init.
        /// </summary>
        OwnedSoldiers oSoldiers;

        Text m_textCount;
        Text m_textMaxCount;

        /// <summary>
        /// Number of selected grid items, reset by AutoSelect and moved by one for each accepted
        /// tap.
        /// </summary>
        int m_selectCount = 0;

        void Awake()
        {
            m_textCount = transform.Find("TextCount").GetComponent<Text>();
            m_textMaxCount = transform.Find("TextCount1").GetComponent<Text>();

            gripSlide1 = transform.Find("GrpItemList2").GetComponent<GripSlide1>();
            gripSlide1.Init(1, 1);
            gripSlide1.onSelect1 += new GripSlide1.OnSelect1(onSelect);
            gripSlide1.onClick1 += new GripSlide1.OnClick1(onMenuClick);

            Button delpoyBtn = transform.Find("BtnPlay").GetComponent<Button>();
            // Selection lives only in the grid until Play; copying it onto each soldier's
            // selected here is what the mission start reads.
            delpoyBtn.onClick.AddListener(() =>
            {
                Audio1.PlayProgressGun1();

                foreach (GripSlideItem1 item in gripSlide1.items)
                {
                    // Each grid item's m_obj is the soldier record passed to AddItem, so the cast
                    // gets that record back.
                    OwnedSoldiers.Item oItem = item.m_obj as OwnedSoldiers.Item;

                    oItem.selected = item.Selected;
                }

                MainManager1.StartPlay(m_phase);
            });

            Button cancelBtn = transform.Find("BtnCancel").GetComponent<Button>();
            cancelBtn.onClick.AddListener(() =>
            {
                UIManager.instance.NavBack();
            });
        }

        public void Init(PhaseInfo phase)
        {
            m_phase = phase;

            // Bonus phases and the tutorial deploy from a roster stored on the phase instead of
            // the player's own soldiers.
            if (m_phase.isBonus || TutorialManager.isTutorial)
            {
                oSoldiers = m_phase.m_bonusOwnedSoldiers;
            }
            else
            {
                oSoldiers = ItemManager.ownedSoldiers;
            }

            AddMembersSlots();
            SetMembersSlots();
            AutoSelect();

            // The count is shown over the deploy size, as AutoSelect and a tap show it.
            if (m_phase != null)
            {
                m_textCount.text = m_selectCount + " / " + m_phase.deploySize;

                m_textMaxCount.text = m_phase.deploySize.ToString();
            }
        }

        void AddMembersSlots()
        {
            // The grid is cleared first, so calling Init again rebuilds it rather than appending
            // to it.
            gripSlide1.ResetItems(true);

            if (oSoldiers == null)
            {
                return;
            }

            foreach (OwnedSoldiers.Item item in oSoldiers.list.Values)
            {
                EquipedWeapons.Item eItem = item.equipedWeapon;
                // The soldier record is stored as the item's object for later casts. Its equipped
                // weapon is read without a null check, so each soldier listed here needs one.
                gripSlide1.AddItem(string.Empty, item, item.sInfo.m_soldierImage, eItem, eItem.oWeapon.wInfo.m_WeaponImage, item.sInfo.m_label, string.Empty);
            }
        }

        void onSelect(GripSlideItem1 item)
        {

        }
        void SetMembersSlots()
        {
            foreach (GripSlideItem1 item in gripSlide1.items)
            {
                SetSoldierSlot(item);
            }
        }

        void SetSoldierSlot(GripSlideItem1 item)
        {
            OwnedSoldiers.Item iOwnedSoldier = item.m_obj as OwnedSoldiers.Item;
            EquipedWeapons.Item iEquipedWeapon = iOwnedSoldier.equipedWeapon;

            Sprite img = null;
            if (iEquipedWeapon != null)
            {
                img = iEquipedWeapon.oWeapon.wInfo.m_WeaponImage;
            }
        }

        /// <summary>
        /// Clears every selection, then selects from the last grid item backwards until deploySize
        /// is reached. Example: five soldiers and deploySize 3 select items 4, 3 and 2, leaving the
        /// count at 3 and the text "3 / 3".
        /// </summary>
        void AutoSelect()
        {
            foreach (GripSlideItem1 item in gripSlide1.items)
            {
                gripSlide1.UnSelectItem(item);
            }
            m_selectCount = 0;

            for (int i = gripSlide1.items.Count - 1; i > -1; i--)
            {
                GripSlideItem1 item = gripSlide1.items[i];
                gripSlide1.SelectMultiItem(item);
                m_selectCount++;
                if (m_selectCount >= m_phase.deploySize)
                {
                    break;
                }

            }
            m_textCount.text = m_selectCount + " / " + m_phase.deploySize;
        }

        void onMenuClick(GripSlideItem1 item)
        {
            if (m_phase == null)
            {
                return;
            }

            // Selected already reflects the tap, so true means a soldier was just added. At the
            // cap the tap is undone by clearing Selected, a failure sound plays and the count is
            // unchanged. Example: with deploySize 3 and 3 selected, a fourth tap is turned back
            // off.
            if (item.Selected)
            {
                if (m_selectCount >= m_phase.deploySize)
                {
                    Audio1.PlayFailure1();
                    item.Selected = false;
                    return;
                }
                m_selectCount++;
            }
            else
            {
                // A tap that cleared Selected frees one deploy place.
                m_selectCount--;
            }
            Audio1.PlayMenuSelected1();

            m_textCount.text =
                m_selectCount + " / " + m_phase.deploySize;
        }


    }
}
