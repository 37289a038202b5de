/*
 * Shows one owned soldier's stats with a preview of its next upgrade level, and lets the player
 * buy that level with cash or gold. Awake caches the child widgets by path and wires both buy
 * buttons to BuyItem. OnEnable and every successful purchase call SetDetail, which redraws
 * everything from m_OSoldier, so that field must be set before the panel is enabled. BuyItem
 * checks the balance in PersistentData, deducts the cost, raises the soldier's upgradeLevel, hands
 * the item to ItemManager.ownedSoldiers.Modify and saves. If the balance is short, it offers a
 * jump to the shop instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZombieSlayer;

namespace ZombieSlayer
{
	public class UpgradeMemberUI : MonoBehaviour
	{
		/// <summary>
		/// Level markers indexed from 0. SetDetail lights the first info.upgradeLevel of them, so
		/// the array needs at least as many entries as the highest level.
		/// </summary>
		public GameObject[] m_UpgradeProgresses;
		/// <summary>
		/// At most one of these is lit: the one at index info.upgradeLevel, and only while that
		/// index is below levelInfos.Count.
		/// </summary>
		public GameObject[] m_HUpgradeProgresses;

		[HideInInspector]
		public OwnedSoldiers.Item m_OSoldier;

		private Text TextSkill;
		private Text TextSkillUp;
		private Text TextMentality;
		private Text TextMentalityUp;
		private Slider slideMentality;
		private Slider slideSkill;
		private Slider slideMentalityUp;
		private Slider slideSkillUp;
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
			TextSkill = transform.Find ("Detail").Find ("Explanation").Find ("TextSkill").GetComponent<Text> ();
			TextSkillUp = transform.Find ("Detail").Find ("Explanation").Find ("TextSkillUp").GetComponent<Text> ();
			TextMentality = transform.Find ("Detail").Find ("Explanation").Find ("TextMentality").GetComponent<Text> ();
			TextMentalityUp = transform.Find ("Detail").Find ("Explanation").Find ("TextMentalityUp").GetComponent<Text> ();
			slideMentality = transform.Find ("Detail").Find ("Explanation").Find ("SlideMentality").GetComponent<Slider> ();
			slideSkill = transform.Find ("Detail").Find ("Explanation").Find ("SlideSkill").GetComponent<Slider> ();
			slideMentalityUp = transform.Find ("Detail").Find ("Explanation").Find ("SlideMentalityUp").GetComponent<Slider> ();
			slideSkillUp = transform.Find ("Detail").Find ("Explanation").Find ("SlideSkillUp").GetComponent<Slider> ();
			// Mentality and skill go into these bars unscaled, so the bars read them on a 0–100
			// range.
			slideMentality.maxValue = 100;
			slideSkill.maxValue = 100;
			slideMentalityUp.maxValue = 100;
			slideSkillUp.maxValue = 100;

			// buy button bottom right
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
		/// Runs on every activation, so the panel redraws for whatever soldier was assigned while
		/// it was hidden.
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

				if (PersistentData.money < nCost) {
						Audio1.PlayMenuSelected1 ();

						// On confirm, the shop opens with this panel as its parent, so
						// UIManager.NavBack can return here.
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

					// Reached only after the balance check passes. A short balance returns above
					// without deducting anything.
					Audio1.PlayProgressGun1 ();
					PersistentData.money -= nCost;

					break;
				case "gold":

				if (PersistentData.gold < nCost) {
						Audio1.PlayMenuSelected1 ();

						PopupUI popup = MessageManager.ShowPopup ("label_insufficient_gold1", MessageManager.ButtonEnum.yes_no, 25);
						popup.onConfirm (() => {
							Audio1.PlayMenuSelected1 ();

							ShopUI shopUI = UIManager.instance.shopUI.GetComponent<ShopUI> ();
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
				// Any tag other than "money" or "gold" returns before the level is raised or data
				// is saved.
				default:
					return;
			}

			// UPGRADE THE SOLDIER
			m_OSoldier.upgradeLevel++;

			//UPGRADE YOUR SOLDIER DATA
			ItemManager.ownedSoldiers.Modify (m_OSoldier);

			//SAVE DATA
			PersistentData.SaveBasicData ();

			//SHOW UPGRADED SOLDIER
			SetDetail ();
		}

		void SetDetail ()
		{
			SoldierInfo info = m_OSoldier.sInfo;
			int upgradeLevel = m_OSoldier.upgradeLevel;

			// upgradeLevel is the index of the next level to buy. With 5 levelInfos and
			// upgradeLevel 3, the costs come from levelInfos[3]. At upgradeLevel 5 both buttons
			// are hidden.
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

			ImageItem.sprite = info.m_soldierImage;

			slideMentality.value = info.mentality;
			slideSkill.value = info.skill;
			TextSkill.text = info.skill.ToString ();
			TextMentality.text = info.mentality.ToString ();

			// soldiers characteristic change due to growing
			// The preview bars are reset too, so at the top level they show empty.
			slideMentalityUp.value = 0;
			slideSkillUp.value = 0;
			TextSkillUp.text = string.Empty;
			TextMentalityUp.text = string.Empty;

			int nextLevel = upgradeLevel + 1;
			// This is the same test as above, written as Count >= upgradeLevel + 1. In the
			// example, the preview bars use GetUpLevelInfo(4) and the "+" texts use levelInfos[3].
			// Gains of zero or less leave the text empty.
			if (info.levelInfos.Count >= nextLevel) {
				SoldierInfo pInfo = info.GetUpLevelInfo (nextLevel);
				slideMentalityUp.value = pInfo.mentality;
				slideSkillUp.value = pInfo.skill;

				int nMentality = info.levelInfos [nextLevel - 1].m_mentality;
				int nSkill = info.levelInfos [nextLevel - 1].m_skill;
				if (nMentality > 0) {
					TextMentalityUp.text = "+ " + nMentality.ToString ();
				}
				if (nSkill > 0) {
					TextSkillUp.text = "+ " + nSkill.ToString ();
				}

			}

			// bottom left
			foreach (GameObject progress in m_UpgradeProgresses) {
				progress.SetActive (false);
			}

			// Lights markers 0 to info.upgradeLevel − 1, after all of them were switched off
			// above.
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


	}
}
