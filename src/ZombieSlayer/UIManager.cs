using System.Collections;
using UnityEngine;
using ZombieSlayer;

// navigation management for each UI
// UI page 
namespace ZombieSlayer
{
	/// <summary>
	/// Switches between full-screen menu pages, keeps a back stack in m_parentUIs, and handles the
	/// device back key and the quit prompt.
	/// </summary>
	public class UIManager : MonoBehaviour
	{
		public GameObject mainUI;
		public GameObject battleSelectUI1;
		public GameObject battleSelectUI2;
		public GameObject shopUI;
		public GameObject deploymentUI;//SelectMember
		public GameObject equipmentUI;
		public GameObject addRemainPlayUI;
		public GameObject optionUI;
		public GameObject backBlack;
		public LevelUpUI levelUpUI;
		public GameObject endlessUI;
		public NoticeRate noticeRate;

		[HideInInspector]
		public GameObject m_CurrUI;
		/// <summary>
		/// pair 
		/// </summary>
		public static GameObject m_OpenedMenu;
		public static GameObject m_OpenedMenuParent;
		/// <summary>
		/// UI order
		/// </summary>
		[HideInInspector]
		public ArrayList m_parentUIs = new ArrayList();
		private BarUI1 barUI;

		/// <summary>
		/// Set in Awake. Static callers such as ShowBarData and the upgrade pages' shop jumps
		/// depend on it being assigned.
		/// </summary>
		public static UIManager instance;

		private bool m_isShowExitPopup = false;

		public delegate void OnNavBack(); // Delegate creation


		public event OnNavBack onNavBack1;

		void Awake ()
		{
			instance = this;
			// Throws if the "BarUI" child or its BarUI1 component is missing.
			barUI = transform.Find ("BarUI").GetComponent<BarUI1> ();
			barUI.gameObject.SetActive (true);
			mainUI.SetActive (true);
			battleSelectUI1.SetActive (false);
			battleSelectUI2.SetActive (false);
			shopUI.SetActive (false);
			deploymentUI.SetActive (false);
			equipmentUI.SetActive (false);
			addRemainPlayUI.SetActive (false);
			optionUI.SetActive (false);
			levelUpUI.gameObject.SetActive (false);
			levelUpUI.Init ();
			noticeRate.gameObject.SetActive (false);
			noticeRate.Init ();
			backBlack.SetActive (false);
			endlessUI.SetActive (false);
		}

		void Start ()
		{
			m_CurrUI = mainUI;
			// On load failure the page stays as Awake left it, and option is not cleared.
			if (MainManager1.m_loadFailure) {
				return;
			}
			m_CurrUI.SetActive (true);
			ShowBarData ();

			// option is a static value set before this scene loads. It is cleared on every path
			// through here so that the same result is not handled twice.
			if (option == "EndPlay") {
				if (PersistentData.tutorialStep < 2) {
					// step<2 is mainUI
					Nav (mainUI);
					option = string.Empty;
					return;
				}
				// Phases.CheckNextCate1 runs before the battle select page opens. battleSelectUI1
				// is pushed as its parent, so back leads there.
				Phases.CheckNextCate1 ();
				Nav (battleSelectUI2, battleSelectUI1);
				LevelUpUI.CheckLevelUp ();
			} else if (option == "EndPlay_Endless") {
				Nav (endlessUI);
				LevelUpUI.CheckLevelUp ();
			}

			option = string.Empty;
		}


		void Update ()
		{
			// android back key
			if ((MainManager1.isMobile || MainManager1.isMobileTestPC) && Input.GetKeyDown (KeyCode.Escape) && !TutorialManager.isTutorial) {
				NavBack ();
			}
		}

		/// <summary>
		/// UI navigation
		/// </summary>
		/// <param name="navUI">what the panel shows</param>
		/// <param name="parentUI">to show a panel behind</param>
		// UI to be dispalyed, UI for parents(UI for later)
		public void Nav (GameObject navUI, GameObject parentUI = null)
		{

			// click the purchase button in the deployment soldiers, UI component pairing
			if (m_OpenedMenu != null) {
				// Passing true only hides the sub-menu. Its parent page stays hidden because the
				// whole page is about to change.
				UIManager.CloseOpenedMenu1 (true);
			}
			TapjoyUnity.Tapjoy.GetCurrencyBalance ();

			reservedNav = string.Empty;

			//UI to go back (if the same UI, returns)
			if (navUI == m_CurrUI) {
				return;
			}

			ActiveUI (navUI);

			if (parentUI && navUI != parentUI && !m_parentUIs.Contains (parentUI)) {
				m_parentUIs.Add (parentUI);
			}
		}

		/// <summary>
		/// back from the current UI to previous UI
		/// </summary>
		//method for clicking back button(or key)
		//For the back button, if the UI was opened with Nav,
		//search by name for UI indicated in m_parentUIs order
		public void NavBack ()
		{
			// for UI back button
			Audio1.PlayMenuSelected1 ();

			TapjoyUnity.Tapjoy.GetCurrencyBalance ();

			// click the purchase button in the deployment soldiers, UI component pairing
			if (m_OpenedMenu != null) {
				// Back with a sub-menu open only closes it and shows its parent again. The page
				// does not change and onNavBack1 is not raised.
				UIManager.CloseOpenedMenu1 ();
				return;
			}

			//if the current UI is MainUI
			if (m_CurrUI.name == "MainUI1") {
				ShowExitPopup ();

				if (onNavBack1 != null) {
					onNavBack1 ();
				}
				return;
			}

			//if you don't have the indicated UI in stack, returns to the first screen
			if (m_parentUIs.Count < 1) {
				m_CurrUI.SetActive (false);
				ActiveUI (mainUI);
				return;
			}

			// go back the stack to check previous UI
			GameObject prevUI = null;
			// Pops entries equal to the current page until a different one is on top. That entry
			// is left on the stack, so pressing back again from there pops it too.
			for (int a = m_parentUIs.Count - 1; a > -1; a--) {
				prevUI = (GameObject)m_parentUIs [m_parentUIs.Count - 1];
				//remove the second UIs
				if (m_CurrUI == prevUI) {
					m_parentUIs.RemoveAt (m_parentUIs.Count - 1);
					prevUI = null;
					continue;
				}
				break;
			}

			// in failure, return to mainUI
			if (prevUI == null) {
				prevUI = mainUI;
			}
			ActiveUI (prevUI);

			if (onNavBack1 != null) {
				onNavBack1 ();
			}

		}

		private void ActiveUI (GameObject UI)
		{
			//if the UI to be stashed is MainUI, BackBlack, otherwise there are two back 
			if (UI.name == "MainUI1") {
				backBlack.SetActive (false);
			} else {
				backBlack.SetActive (true);
			}
			UI.SetActive (true);
			// The new page is activated before the old one is hidden, so the screen is never
			// blank. If UI is already the current page, this leaves it hidden.
			m_CurrUI.SetActive (false);
			m_CurrUI = UI;
		}

		public static void CloseOpenedMenu1 (bool closeOlny = false)
		{

			if (m_OpenedMenu == null) {
				return;
			}

			m_OpenedMenu.SetActive (false);
			if (!closeOlny) {
				m_OpenedMenuParent.SetActive (true);
			}
			m_OpenedMenu = null;
			m_OpenedMenuParent = null;

		}

		/// <summary>
		/// Shows menu over menuParent and hides the parent. Calling again replaces the record
		/// without restoring the earlier parent.
		/// </summary>
		public static void OpenMenu1 (GameObject menu, GameObject menuParent)
		{

			menu.SetActive (true);
			menuParent.SetActive (false);
			m_OpenedMenu = menu;
			m_OpenedMenuParent = menuParent;

		}

		public static string reservedNav = string.Empty;
		public static string option = string.Empty;

		/// <summary>
		/// show a UI overlapping on the screen
		/// </summary>
		/// <param name="navUI"></param>
		// show notice, screen for pause
		public void Open (GameObject navUI)
		{
			Audio1.PlayMenuSelected1 ();
			// Drawn on top of its siblings and not recorded on the back stack, so NavBack does not
			// close it.
			navUI.transform.SetAsLastSibling ();
			navUI.SetActive (true);
		}

		public static void ShowBarData ()
		{
			if (instance == null) {
				return;
			}

			BarUI1 barUI = instance.barUI;
			if (barUI == null) {
				return;
			}

			barUI.ShowPlayerLevel (PersistentData.level, PersistentData.nextLevelXPScore, PersistentData.maxNextLevelXPScore);
			barUI.ShowGold (PersistentData.gold);
			barUI.ShowMoney (PersistentData.money);
			barUI.ShowRemainPlay (PersistentData.remainPlayCount);
		}


		/// <summary>
		/// show exit popup
		/// </summary>
		public void ShowExitPopup ()
		{
			// Guard so that repeated back presses do not stack several quit popups.
			if (m_isShowExitPopup) {
				return;
			}

			m_isShowExitPopup = true;

			PopupUI popup = MessageManager.ShowPopup ("label_exit_game1", MessageManager.ButtonEnum.yes_no);
			popup.onConfirm (() => {
				Audio1.PlayMenuSelected1 ();
				Application.Quit ();
				// On platforms where Application.Quit returns, the flag is reset so the prompt can
				// be shown again.
				m_isShowExitPopup = false;
			});
			popup.onCancel (() => {
				Audio1.PlayMenuSelected1 ();
				m_isShowExitPopup = false;
			});
		}

	}
}
