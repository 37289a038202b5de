/*
 * Shows one owned weapon's stats with a preview of its next upgrade level, and lets the player buy
 * that level with cash or gold. Awake caches the child widgets by path, wires both buy buttons to
 * BuyItem and sizes the damage bars from GetMaxDamage. That scale is computed once, so
 * ItemManager.sellWeapons must already be filled when the panel wakes. OnEnable and every
 * successful purchase call SetDetail, which redraws from m_OWeapon. BuyItem checks the balance in
 * PersistentData, deducts the cost, raises the weapon's upgradeLevel, passes it to
 * ItemManager.ownedWeapons.Modify and saves. A short balance offers a jump to the shop instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZombieSlayer;

namespace ZombieSlayer
{
	public class UpgradeWeaponUI : MonoBehaviour
	{
		/// <summary>
		/// Level markers indexed from 0. SetDetail lights the first info.upgradeLevel of them, so
		/// the array must be at least that long.
		/// </summary>
		public GameObject[] m_UpgradeProgresses;
		/// <summary>
		/// Only the entry at index info.upgradeLevel is lit, and only while that index is below
		/// levelInfos.Count.
		/// </summary>
		public GameObject[] m_HUpgradeProgresses;

		[HideInInspector]
		public OwnedWeapons.Item m_OWeapon;

		private Text TextSpeed;
		private Text TextClip;
		private Text TextDamage;
		private Text TextAccuracy;
		private Text TextRecoil;
		private Text TextSpeedUp;
		private Text TextClipUp;
		private Text TextDamageUp;
		private Text TextAccuracyUp;
		private Text TextRecoilUp;
		private Slider SlideDamage;
		private Slider SlideAccuracy;
		private Slider SlideRecoil;
		private Slider SlideDamageUp;
		private Slider SlideAccuracyUp;
		private Slider SlideRecoilUp;
		private Image ImageItem;
		private Button btnBuy1;
		private Button btnBuy2;
		private Button2 sBtnBuy1;
		private Button2 sBtnBuy2;

		private bool isInit;

		void Awake ()
		{
			isInit = false;

			// bottom left 
			ImageItem = transform.Find ("Detail").Find ("ImageItem").GetComponent<Image> ();
			TextSpeed = transform.Find ("Detail").Find ("Explanation").Find ("TextSpeed").GetComponent<Text> ();
			TextClip = transform.Find ("Detail").Find ("Explanation").Find ("TextClip").GetComponent<Text> ();
			TextDamage = transform.Find ("Detail").Find ("Explanation").Find ("TextDamage").GetComponent<Text> ();
			TextAccuracy = transform.Find ("Detail").Find ("Explanation").Find ("TextAccuracy").GetComponent<Text> ();
			TextRecoil = transform.Find ("Detail").Find ("Explanation").Find ("TextRecoil").GetComponent<Text> ();
			SlideDamage = transform.Find ("Detail").Find ("Explanation").Find ("SlideDamage").GetComponent<Slider> ();
			SlideAccuracy = transform.Find ("Detail").Find ("Explanation").Find ("SlideAccuracy").GetComponent<Slider> ();
			SlideRecoil = transform.Find ("Detail").Find ("Explanation").Find ("SlideRecoil").GetComponent<Slider> ();

			// bottom left variable upwards
			TextSpeedUp = transform.Find ("Detail").Find ("Explanation").Find ("TextSpeedUp").GetComponent<Text> ();
			TextClipUp = transform.Find ("Detail").Find ("Explanation").Find ("TextClipUp").GetComponent<Text> ();
			TextDamageUp = transform.Find ("Detail").Find ("Explanation").Find ("TextDamageUp").GetComponent<Text> ();
			TextAccuracyUp = transform.Find ("Detail").Find ("Explanation").Find ("TextAccuracyUp").GetComponent<Text> ();
			TextRecoilUp = transform.Find ("Detail").Find ("Explanation").Find ("TextRecoilUp").GetComponent<Text> ();
			SlideDamageUp = transform.Find ("Detail").Find ("Explanation").Find ("SlideDamageUp").GetComponent<Slider> ();
			SlideAccuracyUp = transform.Find ("Detail").Find ("Explanation").Find ("SlideAccuracyUp").GetComponent<Slider> ();
			SlideRecoilUp = transform.Find ("Detail").Find ("Explanation").Find ("SlideRecoilUp").GetComponent<Slider> ();
			// Both damage bars share one scale: the highest top-level damageDisplay among weapons
			// on sale. This lets bars for different weapons compare directly.
			float fMaxDamage = GetMaxDamage ();
			SlideDamage.maxValue = fMaxDamage;
			SlideAccuracy.maxValue = 100;
			SlideRecoil.maxValue = 100;
			SlideDamageUp.maxValue = fMaxDamage;
			SlideAccuracyUp.maxValue = 100;
			SlideRecoilUp.maxValue = 100;

			// buy buttons
			btnBuy1 = transform.Find ("BtnBuy1").GetComponent<Button> ();
			btnBuy2 = transform.Find ("BtnBuy2").GetComponent<Button> ();
			sBtnBuy1 = btnBuy1.transform.GetComponent<Button2> ();
			sBtnBuy2 = btnBuy2.transform.GetComponent<Button2> ();
			// on button clicked
			btnBuy1.onClick.AddListener (() => {
				BuyItem (sBtnBuy1.tag1 as string, sBtnBuy1.cost1);
			});

			btnBuy2.onClick.AddListener (() => {
				BuyItem (sBtnBuy2.tag1 as string, sBtnBuy2.cost1);
			});

		}

		/// <summary>
		/// Runs on every activation, so m_OWeapon must be assigned before the panel is shown.
		/// </summary>
		void OnEnable ()
		{
			SetDetail ();
			isInit = true;
		}

		private void BuyItem (string currency, decimal dCost)
		{
			// data type conversion
			int nCost = (int)dCost;

			switch (currency) {
				case "money":

				// show notice if the cash is short
				if (PersistentData.money < nCost) {
						Audio1.PlayMenuSelected1 ();

						// On confirm, the shop opens with this panel as its parent, so
						// UIManager.NavBack returns here.
						PopupUI popup = MessageManager.ShowPopup ("label_insufficient_cash1", MessageManager.ButtonEnum.yes_no, 25);
						popup.onConfirm (() => {
							Audio1.PlayMenuSelected1 ();

							ShopUI shopUI = UIManager.instance.shopUI.GetComponent<ShopUI> ();
							UIManager.instance.Nav (shopUI.gameObject, gameObject);
							shopUI.SelectTab (3);
						});
						popup.onCancel (() => {
							Audio1.PlayMenuSelected1 ();
						});
						return;
					}

					Audio1.PlayProgressGun1 ();
					PersistentData.money -= nCost;

					break;
				case "gold":

				// show notice if the gold is short
				if (PersistentData.gold < nCost) {
						Audio1.PlayMenuSelected1 ();

						PopupUI popup = MessageManager.ShowPopup ("label_insufficient_gold1", MessageManager.ButtonEnum.yes_no, 25);
						popup.onConfirm (() => {
						Audio1.PlayMenuSelected1 ();

						ShopUI shopUI = UIManager.instance.shopUI.GetComponent<ShopUI> ();
						// Unlike the cash branch, the tab is selected before the shop panel is
						// navigated to.
						shopUI.SelectTab (4);
						UIManager.instance.Nav (shopUI.gameObject, gameObject);
						});
						popup.onCancel (() => {
							Audio1.PlayMenuSelected1 ();
						});
						return;
					}

					Audio1.PlayProgressGun1 ();
					PersistentData.gold -= nCost;
					break;
				// Any other tag returns with balances, level and saved data untouched.
				default:
					return;
			}

			// UPGRADE THE WEAPON
			m_OWeapon.upgradeLevel++;

			//UPGRADE YOUR WEAPON DATA
			ItemManager.ownedWeapons.Modify (m_OWeapon);

			//SAVE DATA
			PersistentData.SaveBasicData ();

			//SHOW UPGRADED WEAPON
			SetDetail ();
		}

		/// <summary>
		/// show info in details
		/// </summary>
		void SetDetail ()
		{
			WeaponInfo info = m_OWeapon.wInfo;

			// nonlinear slider values
			int nMaxValue = (int)SlideDamage.maxValue;
			// Damage is drawn on a power curve. With a max of 100 and damageDisplay 25, the rate
			// is 0.25, 0.25^0.6 ≈ 0.435, and the bar shows 44, so weak weapons still get a visible
			// bar.
			float pow = 0.6f;
			float fValueRate = (float)info.damageDisplay / nMaxValue;
			int curData = (int)Mathf.Round (nMaxValue * Mathf.Pow (fValueRate, pow));


			// Up side
			int upgradeLevel = m_OWeapon.upgradeLevel;
			// upgradeLevel indexes the next level to buy. With 4 levelInfos and upgradeLevel 2,
			// the prices come from levelInfos[2]. At upgradeLevel 4 both buy buttons hide.
			if (info.levelInfos.Count > upgradeLevel) {
				int nCost1 = info.levelInfos [upgradeLevel].m_cash;
				int nCost2 = info.levelInfos [upgradeLevel].m_gold;
				sBtnBuy1.SetCost1 (nCost1, 0, "money");
				sBtnBuy2.SetCost1 (nCost2, 1, "gold");

				sBtnBuy1.gameObject.SetActive (true);
				sBtnBuy2.gameObject.SetActive (true);
			} else {
				sBtnBuy1.gameObject.SetActive (false);
				sBtnBuy2.gameObject.SetActive (false);
			}

			ImageItem.sprite = info.m_WeaponImage;
			TextClip.text = info.clip.ToString ();
			// Speed is shown with digit grouping and a per-minute suffix, e.g. 1200 gives "1,200 /
			// min". A speed of zero or less shows nothing.
			TextSpeed.text = info.speed > 0 ? string.Format ("{0:#,##0}", info.speed) + " / min" : string.Empty;
			TextDamage.text = string.Format ("{0:#,##0}", info.damagePerShot);
			TextAccuracy.text = string.Format ("{0:#,##0}", info.accuracy);
			TextRecoil.text = string.Format ("{0:#,##0}", info.recoilControl);

			// Damage uses the curved value, while accuracy and recoil are shown raw on their 0–100
			// bars.
			SlideDamage.value = curData;
			SlideAccuracy.value = info.accuracy;
			SlideRecoil.value = info.recoilControl;

			// Preview bars and "+" texts are cleared first, so at the top level they stay empty.
			SlideDamageUp.value = 0;
			SlideAccuracyUp.value = 0;
			SlideRecoilUp.value = 0;

			TextSpeedUp.text = string.Empty;
			TextClipUp.text = string.Empty;
			TextDamageUp.text = string.Empty;
			TextAccuracyUp.text = string.Empty;
			TextRecoilUp.text = string.Empty;
			int nextLevel = upgradeLevel + 1;
			// This is the same condition as the buy-button test. In the example, the preview uses
			// GetUpLevelInfo(3) and the gains come from levelInfos[2].
			if (info.levelInfos.Count >= nextLevel) {
				WeaponInfo pInfo = info.GetUpLevelInfo (nextLevel);
				// The preview uses the same max and exponent as the current bar, so the two bars
				// line up on one scale.
				fValueRate = (float)pInfo.damageDisplay / nMaxValue;
				int nextLevelData = (int)Mathf.Round (nMaxValue * Mathf.Pow (fValueRate, pow));
				SlideDamageUp.value = nextLevelData;
				SlideAccuracyUp.value = pInfo.accuracy;
				SlideRecoilUp.value = pInfo.recoilControl;

				int nSpeed = info.levelInfos [nextLevel - 1].m_speed;
				int nClip = info.levelInfos [nextLevel - 1].m_clip;
				int nDamage = info.levelInfos [nextLevel - 1].m_damagePerShot;
				int nAccuracy = info.levelInfos [nextLevel - 1].m_accuracy;
				int nRecoil = info.levelInfos [nextLevel - 1].m_recoilControl;
				// Only positive gains get a "+ n" label.
				if (nSpeed > 0) {
					TextSpeedUp.text = "+ " + nSpeed;
				}
				if (nClip > 0) {
					TextClipUp.text = "+ " + nClip;
				}
				if (nDamage > 0) {
					TextDamageUp.text = "+ " + nDamage;
				}
				if (nAccuracy > 0) {
					TextAccuracyUp.text = "+ " + nAccuracy;
				}
				if (nRecoil > 0) {
					TextRecoilUp.text = "+ " + nRecoil;
				}

			}

			// bottom left
			foreach (GameObject progress in m_UpgradeProgresses) {
				progress.SetActive (false);
			}

			// Lights markers 0 to info.upgradeLevel − 1 after the loop above switched them all
			// off.
			for (int progressNum = 0; progressNum < info.upgradeLevel; progressNum++) {
				m_UpgradeProgresses [progressNum].SetActive (true);
			}

			// bottom right
			for (int progressNum = 0; progressNum < m_HUpgradeProgresses.Length; progressNum++) {
				if (progressNum == info.upgradeLevel && progressNum < info.levelInfos.Count) {
					m_HUpgradeProgresses [progressNum].SetActive (true);
				} else {
					m_HUpgradeProgresses [progressNum].SetActive (false);
				}
			}
		}

		/// <summary>
		/// return the max value of damage data in weapon data
		/// </summary>
		/// <returns></returns>
		private float GetMaxDamage ()
		{
			// Starting at 0 means a list with no weapons on sale yields 0.
			float fMax = 0;
			// The highest top-level damage of any weapon on sale; 0 if none are on sale.
			foreach (WeaponInfo weaponInfo in ItemManager.sellWeapons.Values) {
				// Passing levelInfos.Count asks for the weapon's fully upgraded stats, so the
				// scale fits the strongest reachable damage.
				WeaponInfo pInfo = weaponInfo.GetUpLevelInfo (weaponInfo.levelInfos.Count);
				if (pInfo.damageDisplay > fMax) {
					fMax = pInfo.damageDisplay;
				}
			}

			return fMax;
		}

	}
}
