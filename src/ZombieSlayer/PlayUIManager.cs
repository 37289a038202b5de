/*
 * Holds the play-scene UI as a static singleton. Awake records the instance, hides every popup and
 * the main text, and shows the endless panel only in endless mode. The static helpers reach that
 * instance, so none of them may run before Awake. SetMainText shows a banner with an optional
 * pulse and a timed hide, and PausePlay drives the pause popup. The Add and ShowMorePlay helpers
 * pause gameplay before opening their popup and leave that popup to resume it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

namespace ZombieSlayer {
public class PlayUIManager : MonoBehaviour
{

   static bool m_isPaused;
   public static PlayUIManager instance = null;

   public Transform m_playUICanvas;
   public Transform m_popupCanvas;
   public Transform m_addAmmoUI;
   public Transform m_addGrenadeUI;
   public Transform m_morePlayUI;
   public Transform m_pauseUI;
   public Transform m_endPlayUI;

   public Transform m_popup;
   public ShowMobileUI m_showMobileUI;
   public ScreenEffect m_screenEffect;
   public MobileInputUI m_mobileInput;
   public EndlessPlayUI m_endlessPlayUI;
   public Text m_txtMain;



   /// <summary>
   /// These cached yield instructions are reused by every step and pause of the main-text
   /// animation.
   /// </summary>
   WaitForSeconds wait002 = new WaitForSeconds(0.02f);
   WaitForSeconds waitMainText = new WaitForSeconds(0.8f);
   public void Awake() 
   {
      instance = this;

      m_playUICanvas.gameObject.SetActive(true);
      m_popupCanvas.gameObject.SetActive(true);

      m_morePlayUI.gameObject.SetActive(false);
      m_pauseUI.gameObject.SetActive(false);
      m_endPlayUI.gameObject.SetActive(false);
      m_addAmmoUI.gameObject.SetActive(false);
      m_addGrenadeUI.gameObject.SetActive(false);
      m_popup.gameObject.SetActive(false);
      m_txtMain.gameObject.SetActive(false);

      if(GamePlayManager.m_isEndless) {
         m_endlessPlayUI.gameObject.SetActive(true);
      } else {
         m_endlessPlayUI.gameObject.SetActive(false);
      }
      SetMainText(string.Empty, 0f);
   }
        

   /// <summary>
   /// An empty msg hides the text. Position 1 raises it 90 units and any other value centers it,
   /// and a null color means white. A time above zero hides the text after that many scaled
   /// seconds, and aniKind 1 plays the pulse.
   /// </summary>
   public static void SetMainText(string msg, float time, int position = 0, int size = 70,Color? color=null, int aniKind = 0)
   {
      var rect = instance.m_txtMain.gameObject.GetComponent<RectTransform>();
      var txt = instance.m_txtMain;
      if(msg != string.Empty) 
      {
         rect.gameObject.SetActive(true);
      }
      else 
      {
         rect.gameObject.SetActive(false);
      }
      switch(position)
      {
      case 1: rect.localPosition = new Vector3(0, 90, 0); break;
      default: rect.localPosition = new Vector3(0, 0, 0); break;
      }
      if(color != null) 
      {
         txt.color = (Color)color;
      }
      else 
      {
         txt.color = Color.white;
      }
      txt.fontSize = size;
      txt.text = msg;
      // Earlier animation and hide coroutines are stopped, so a timer left over from an earlier
      // message cannot clear this one.
      instance.StopAllCoroutines();
      switch(aniKind)
      {
      case 1: instance.StartCoroutine(instance.MainTextAni1(rect, txt)); break;
      }
      if(time > 0) 
      {
         instance.StartCoroutine(instance.DisappearMainText(time));
      }
   }
   IEnumerator DisappearMainText(float time)
   {
      yield return new WaitForSeconds(time);
      SetMainText(string.Empty, 0f);
   }

   /// <summary>
   /// Pulses the text three times, each pulse growing in from 1.5 times scale and 0.2 alpha, then
   /// clears the text after a final 0.8 s. Each step is scaled by the real frame time over 0.02 s.
   /// A 0.04 s frame gives delta 2, so the scale drops 0.1 and alpha rises 0.14, which keeps the
   /// pulse length close to steady at any frame rate.
   /// </summary>
   IEnumerator MainTextAni1(RectTransform rect, Text txt)
   {
      for(int i=0; i<3; i++) 
      {
         var preTime = Time.time;
         var deltaTime = 0f;
         var alpha = 0.2f;
         var x = 1.5f;
         rect.localScale = Vector3.one*x;

         while(x > 1f)
         {
            // The first step measures almost no time because preTime was just set, so each pulse
            // starts at full 1.5 scale.
            deltaTime = Time.time - preTime;
            preTime = Time.time;
            rect.localScale = Vector3.one*x;
            txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, alpha);

            var delta = deltaTime/0.02f;
            alpha += 0.07f*delta;
            alpha = Mathf.Min(1, alpha);

            x -= 0.05f*delta;
            yield return wait002;
         } 

         alpha = 1f;
         rect.localScale = Vector3.one;
         txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, alpha);
         yield return waitMainText;
      }

      yield return waitMainText;
      SetMainText(string.Empty, 0f);
   }
   public static void ShowDamageImage(int idx, float alpha)
   {

      instance.m_screenEffect.StartEffect(idx, alpha);
   }


   /// <summary>
   /// Every pause passes the popup texts and callbacks again. Cancel resumes play, and confirming
   /// the quit prompt closes the popup and ends the phase with 0. Unpausing skips the guard and
   /// only hides the popup. Both branches then pass the state on to GamePlayManager.
   /// </summary>
   public static void PausePlay ( bool isPause )
   {
      // A stage that has ended is not paused: its result is on the way.
      if (isPause && !MainManager1.isPlaying) return;

      m_isPaused = isPause;

      if(m_isPaused) {
         Audio1.PlayMenuSelected1();
         var tPopup = instance.m_pauseUI.GetComponent<PopupUI>();
         tPopup.ShowPopup("label_pause", "button_quit", "button_resume");
         tPopup.SetReaffirmPopup("label_exit1", "button_yes", "button_no", 0, 500, 350);

         tPopup.onConfirm (() =>  {
            Audio1.PlayMenuSelected1();
         });      

         tPopup.onCancel (() =>  {
            Audio1.PlayMenuSelected1();
            PlayUIManager.PausePlay(false);
         });      

         tPopup.onReaffirmConfirm  (() =>  {
            Audio1.PlayMenuSelected1();
            instance.m_pauseUI.gameObject.SetActive(false);
            GamePlayManager.instance.EndPhase(0, true);
         });      

         tPopup.onReaffirmCancel(() =>  {
            Audio1.PlayMenuSelected1();
         });      

      }

      instance.m_pauseUI.gameObject.SetActive(isPause);
      GamePlayManager.PausePlay(isPause);
   }

   public static void AddAmmo()
   {
      GamePlayManager.PausePlay(true);
      instance.m_addAmmoUI.gameObject.SetActive(true);
   }

   public static void AddGrenade()
   {
      GamePlayManager.PausePlay(true);
      instance.m_addGrenadeUI.gameObject.SetActive(true);
   }

   public static void ShowMorePlay()
   {
      GamePlayManager.PausePlay(true);
      instance.m_morePlayUI.gameObject.SetActive(true);
   }      

}
}
