/*
 * Shows a one-time prompt to rate the game. Init stores the static instance and wires both
 * buttons, and Check shows the prompt once the player is past level 1.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Events;

namespace ZombieSlayer
{
    public class NoticeRate : MonoBehaviour
    {
        public Button btnRate;
        public Button btnCancel;

        static NoticeRate instance;

        
        public void Init()
        {
            instance = this;

            btnRate.onClick.AddListener(delegate () {
                Audio1.PlayMenuSelected1();
                NonPlayManager.OpenRate();
                this.gameObject.SetActive(false);
            });

            btnCancel.onClick.AddListener(delegate () {
                this.gameObject.SetActive(false);
            });
        }

        public static void Check()
        {
            if (PersistentData.isNoticeRate == false && PersistentData.level > 1)
            {
                instance.gameObject.SetActive(true);

                // The flag is saved as soon as the prompt appears, so later Check calls skip it
                // whether the player rates or cancels.
                PersistentData.isNoticeRate = true;
                PersistentData.SaveBasicData();
            }
        }



    }
}
