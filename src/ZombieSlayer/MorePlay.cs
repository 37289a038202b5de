/*
 * Offers a paid continue after the player dies. Buying costs 10 gold and resumes play. Cancelling
 * unpauses and ends the phase with -1. Start wires both actions. OnEnable brings the popup to the
 * front and puts the price on the buy button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace ZombieSlayer {
public class MorePlay : PopupUI
{
   public Button btnBuy;
   Button2 sBtnBuy;

   void Start() 
   {
      SetPopup();

      onCancel (() =>  {
         Audio1.PlayMenuSelected1();
         gameObject.SetActive(false);
         GamePlayManager.PausePlay(false);
         GamePlayManager.instance.EndPhase( -1, false);
      });   
      btnBuy.onClick.AddListener(()=>
      {
         BuyItem();
      });
      sBtnBuy = btnBuy.transform.GetComponent<Button2>();
      // OnEnable runs before Start on first activation, while sBtnBuy is still null, so it is
      // called again here to set the price and label.
      OnEnable();
   }

   void OnEnable()
   {
      if(GamePlayManager.instance == null) return;
      if(GamePlayManager.instance.m_playerWeaponShooting == null) return;

      transform.root.SetAsLastSibling();
      transform.SetAsLastSibling();
      if(sBtnBuy != null) {
         if(GamePlayManager.instance == null) return;

         var cost = 10;

         sBtnBuy.SetCost1(cost, 0);
         sBtnBuy.SetLable("btn_more_play");
      }
   }


   void BuyItem()
   {
      var cost = 10;

      // With less than 10 gold only the failure sound plays and the popup stays open.
      if(PersistentData.gold < cost ) {
         Audio1.PlayFailure1();
         return;
      }
      GamePlayManager.PausePlay(false);
      Audio1.PlayProgressGun1();

      gameObject.SetActive(false);

      PersistentData.gold -= cost;
      PersistentData.SaveBasicData();
      GamePlayManager.instance.DeathContinePlay();
   }


}
}
