/*
 * Equipment tab that lists the owned soldiers and lets the player give the weapon selected in
 * EquipmentUI's grid to a soldier, or take a soldier's weapon away. Each change goes through
 * oSoldiers.Modify, redraws that soldier's slot and refreshes the free-copy counts in the shared
 * weapon grid. equipmentUI must be assigned before Awake runs, because Awake reads its grid.
 * Tutorial steps advance on showing the tab, on a weapon tap once it has been shown, and after an
 * equip.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
    public class EquipmentMemberUI : MonoBehaviour
    {
        public TutorialUI m_tutorialUI1;
        public TutorialUI m_tutorialUI2;
        public TutorialUI m_tutorialUI3;

        [HideInInspector]
        public EquipmentUI equipmentUI;

        GripSlide1 gripWeapon;
        GripSlideButton1 gripMember;

        OwnedSoldiers oSoldiers;

        /// <summary>
        /// False until the first OnEnable, so weapon taps before the panel has been shown do not
        /// advance the tutorial.
        /// </summary>
        bool isInit;

        void Awake()
        {
            isInit = false;
            oSoldiers = ItemManager.ownedSoldiers;

            gripMember = transform.Find("GrpItemList").GetComponent<GripSlideButton1>();
            gripWeapon = equipmentUI.gripSlide1;
            gripMember.Init();
            gripMember.onClick1 += new GripSlideButton1.OnClick1(EquipToSoldier);
            gripMember.onClick2 += new GripSlideButton1.OnClick2(ResetToSoldier);

            equipmentUI.gripSlide1.onClick1 += new GripSlide1.OnClick1((GripSlideItem1 item) =>
            {
                if (isInit)
                {
                    m_tutorialUI2.Init(TutorialManager.isTutorial);
                }
            });
        }

        void OnEnable()
        {
            AddMembersGrip();
            SetMembersGrip();

            m_tutorialUI1.Init(TutorialManager.isTutorial);
            
            isInit = true;
        }

        void AddMembersGrip()
        {
            // Cleared and refilled on every enable so the list matches the current roster.
            gripMember.ResetItems();

            foreach (OwnedSoldiers.Item item in oSoldiers.list.Values)
            {
                gripMember.AddItem(item, item.sInfo.m_soldierImage, null, null, item.sInfo.m_label);
            }
        }

        void SetMembersGrip()
        {
            foreach (GripSlideItemButton1 item in gripMember.items)
            {
                SetSoldierSlot(item);
            }
        }

        void EquipToSoldier(GripSlideItemButton1 selectedItem)
        {
            if(selectedItem == null)
            {
                Audio1.PlayFailure1();
                return;
            }
            // The weapon used is the first item in the shared grid's selection at the moment of
            // the tap.
            GripSlideItem1 selectedWeapon = gripWeapon.m_selectedItems[0];
            OwnedWeapons.Item ow = selectedWeapon.m_obj as OwnedWeapons.Item;
            int equipedCount = equipmentUI.EquipedCound(ow.modelKey);

            // Free copies are the owned count minus those held by player hands and soldiers.
            // Owning 2 with 2 equipped leaves 0, so the equip fails.
            if (ow.count - equipedCount < 1)
            {                
                Audio1.PlayFailure1();
                return;
            }

            OwnedSoldiers.Item soldier = selectedItem.m_obj1 as OwnedSoldiers.Item;


            // A soldier cannot be given its own basic weapon or the weapon it already holds.
            if(soldier.sInfo.m_basicWeaponName == ow.modelKey)
            {
                Audio1.PlayFailure1();
                return;
            }

            if (soldier.ownedWeapon != null && soldier.ownedWeapon.modelKey ==ow.modelKey)
            {
                Audio1.PlayFailure1();
                return;
            }

            Audio1.PlayEquip1();

            soldier.ownedWeapon = ow;
            oSoldiers.Modify(soldier);

            SetSoldierSlot(selectedItem);
            m_tutorialUI3.Init(TutorialManager.isTutorial);            
        }

        void ResetToSoldier(GripSlideItemButton1 gripMemberItem)
        {
            Audio1.PlayEquip1();

            OwnedSoldiers.Item soldier = gripMemberItem.m_obj1 as OwnedSoldiers.Item;
            // There is nothing to remove when the soldier holds no extra weapon.
            if (soldier.ownedWeapon == null)
            {
                Audio1.PlayFailure1();
                return;
            }

            soldier.ownedWeapon = null;
            oSoldiers.Modify(soldier);

            SetSoldierSlot(gripMemberItem);
        }

        void SetSoldierSlot(GripSlideItemButton1 gripMemberItem)
        {
            OwnedSoldiers.Item iOwnedSoldier = gripMemberItem.m_obj1 as OwnedSoldiers.Item;
            // The slot shows equipedWeapon; when that is null, the slot is drawn with no image.
            EquipedWeapons.Item iEquipedWeapon = iOwnedSoldier.equipedWeapon;

            Sprite img = null;
            if (iEquipedWeapon != null)
            {
                img = iEquipedWeapon.oWeapon.wInfo.m_WeaponImage;
            }
                       
            gripMemberItem.SetItem2(iEquipedWeapon, img);

            // Counts on every weapon tile can change after an equip or a removal, so the whole
            // grid is refreshed.
            equipmentUI.UpdateGripEquipmentImge();
        }

    }
}
