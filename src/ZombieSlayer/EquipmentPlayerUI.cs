/*
 * Equipment tab for the player's two hand slots, indexes 0 and 1, which map to Slot1 and Slot2 in
 * the hierarchy. Equip puts the weapon selected in EquipmentUI's grid into a slot and Remove
 * empties it. Both update equipedWeapons, the slot image and the grid's free counts. equipmentUI
 * has to be set before Awake, which reads its grid.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
    public class EquipmentPlayerUI : MonoBehaviour
    {
        public TutorialUI m_tutorialUI2; 
        public TutorialUI m_tutorialUI3;

        public TutorialUI m_tutorialUI1; 

        [HideInInspector]
        public EquipmentUI equipmentUI;

        EquipedWeapons eWeapons;

        /// <summary>
        /// Set true after the first OnEnable, so grid taps advance the tutorial only once this
        /// panel has been shown.
        /// </summary>
        bool isInit;

        void Awake()
        {
            isInit = false;

            eWeapons = PersistentData.itemManager.equipedWeapons;

            Button btnEquip1 = transform.Find("Slot1").Find("BtnEquip1").GetComponent<Button>();
            // The selected weapon is read when the button is pressed, not when the listener is
            // added.
            btnEquip1.onClick.AddListener(() => Equip(0, equipmentUI.gripSlide1.m_selectedItems[0]));

            Button btnRemove1 = transform.Find("Slot1").Find("BtnRemove1").GetComponent<Button>();
            btnRemove1.onClick.AddListener(() => Remove(0));

            Button btnEquip2 = transform.Find("Slot2").Find("BtnEquip2").GetComponent<Button>();
            btnEquip2.onClick.AddListener(() => Equip(1, equipmentUI.gripSlide1.m_selectedItems[0]));

            Button btnRemove2 = transform.Find("Slot2").Find("BtnRemove2").GetComponent<Button>();
            btnRemove2.onClick.AddListener(() => Remove(1));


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
            SetHands();

            m_tutorialUI1.Init(TutorialManager.isTutorial);

            isInit = true;
        }

        void Equip(int index, GripSlideItem1 selectedItem)
        {
            if(selectedItem == null)
            {
                Audio1.PlayFailure1();
                return;
            }

            OwnedWeapons.Item ow = selectedItem.m_obj as OwnedWeapons.Item;

            int equipedCount = equipmentUI.EquipedCound(ow.modelKey);

            // At least one copy must be free, meaning not held by a hand or a soldier as counted
            // by EquipmentUI.EquipedCound.
            if (ow.count - equipedCount < 1)
            {
                Audio1.PlayFailure1();
                return;
            }
            
            // Putting the same model into a slot that already holds it is rejected.
            if(eWeapons.list.ContainsKey(index) && eWeapons.list[index].oWeapon.modelKey == ow.modelKey)
            {
                Audio1.PlayFailure1();
                return;
            }
            
            Audio1.PlayEquip1();

            selectedItem.Equiped = true;

            eWeapons.Modify(index, ow);
            SetEquipmentImge(index, ow);

            equipmentUI.UpdateGripEquipmentImge();

            m_tutorialUI3.Init(TutorialManager.isTutorial);
        }
       
        void Remove(int index)
        {
            // Remove does nothing on an empty slot.
            EquipedWeapons.Item eqi = eWeapons.GetItem(index);
            if(eqi == null)
            {
                return;
            }

            Audio1.PlayEquip1();
            eWeapons.Modify(index, null);
            SetEquipmentImge(index, null);

            equipmentUI.UpdateGripEquipmentImge();
        }

        void SetEquipmentImge(int index, OwnedWeapons.Item ow)
        {
            // Slot index 0 resolves to Slot1/imgHand1/Image and index 1 resolves to
            // Slot2/imgHand2/Image.
            Transform trHand = transform.Find("Slot" + (index + 1)).Find("imgHand" + (index + 1).ToString()).Find("Image");
            // With no weapon, the image object is hidden and its sprite cleared.
            trHand.gameObject.SetActive(ow != null);

            Image img = trHand.GetComponent<Image>();

            img.sprite = null;
            if (ow != null)
            {
                img.sprite = ow.wInfo.m_WeaponImage;
                img.preserveAspect = true;
            }
        }

        void SetHands()
        {
            // Both slots are cleared first, so a slot with no saved weapon shows empty. Each saved
            // entry is then drawn at its equipedLocation.
            ResetHands();

            foreach (EquipedWeapons.Item eqi in eWeapons.list.Values)
            {
                SetEquipmentImge(eqi.equipedLocation, eqi.oWeapon);
            }
        }

        void ResetHands()
        {
            for (int i = 0; i < 2; i++)
            {
                SetEquipmentImge(i, null);
            }
        }
    }
}
