/*
 * An item with two buttons and two icons, used by GripSlideButton1. An icon is shown only when its
 * sprite is non-null. Its m_obj1 and m_obj2 fields hold the payloads; because m_obj2 hides
 * ButtonItem1.m_obj2, code reading through a ButtonItem1 reference sees the base field.
 */
using UnityEngine;
using UnityEngine.UI;
using static Secure1;

namespace ZombieSlayer{
    public class GripSlideItemButton1 : ButtonItem1 {
        public Button button1;
        public Button button2;
        public Image imgIcon1;
        public Image imgIcon2;
        public SetLanguage1 label;
        [HideInInspector]
        public object m_obj1;
        [HideInInspector]
        public object m_obj2;

        public void SetItem(object obj1, Sprite icon1, object obj2, Sprite icon2, string textKey) {
            imgIcon1.gameObject.SetActive(icon1!=null);
            imgIcon2.gameObject.SetActive(icon2!=null);

            imgIcon1.sprite=icon1;
            imgIcon2.sprite=icon2;

            imgIcon1.preserveAspect=true;
            imgIcon2.preserveAspect=true;

            label.SetText(textKey);
            m_obj1=obj1;
            m_obj2=obj2;
        }
        public void SetItem2(object obj2, Sprite icon2){
            imgIcon2.sprite=icon2;
            imgIcon2.preserveAspect=true;
            m_obj2=obj2;
            imgIcon2.gameObject.SetActive(icon2!=null);
        }
    }
}
