/*
 * Holds the global tutorial flag and uses PersistentData.tutorialStep to decide whether to run the
 * tutorial. Step 0 launches a freshly built tutorial phase, step 1 resets the player's inventory
 * to the tutorial's starting state, and any other step leaves the flag off. EndTutorial stores
 * step 100, so later checks return early.
 */
using UnityEngine;

namespace ZombieSlayer
{
public class TutorialManager : MonoBehaviour {
	static Secure1.bool1 _isTutorial;
	public	static bool isTutorial
	{
		get
		{
			return _isTutorial.val;
		}
		set
		{
			_isTutorial.val = value;
		}
	}


	public static int Check()
	{
		isTutorial = false;
		if(PersistentData.tutorialStep > 1)
		{
			return PersistentData.tutorialStep;
		}

		switch (PersistentData.tutorialStep)
		{
		case 0:
			StartPlayTutorial();
			break;
		case 1:
			// Only one smg is kept: with more than one, count drops to 1 and a single weapon's
			// m_money is credited, whatever the extra count was.
			PersistentData.ownedBombCount = 5;
			PersistentData.remainPlayCount = 10;
			OwnedWeapons.Item ow = ItemManager.ownedWeapons.GetItemByModelKey("arms@smg");
			if(ow == null)
			{
				ItemManager.ownedWeapons.DeleteAll();
				WeaponInfo wInfo = ItemManager.sellWeapons["arms@smg"];
				ItemManager.ownedWeapons.Add(wInfo, wInfo.m_basicAmmo);	// smg
			}
			else
			{
				if(ow.count > 1)
				{
					ow.count = 1;
					ItemManager.ownedWeapons.Modify(ow);
					PersistentData.money += ow.wInfo.m_money;
				}
			}

			// All owned soldiers are deleted, and the price of one Rebel1 is credited however many
			// there were.
			if(ItemManager.ownedSoldiers.list.Count > 0)
			{
				ItemManager.ownedSoldiers.DeleteAll();
				SoldierInfo sInfo = ItemManager.sellSoldiers["Rebel1"];
				PersistentData.money += sInfo.m_money;
			}

			if(PersistentData.itemManager.equipedWeapons.list.Count > 0)
			{
				PersistentData.itemManager.equipedWeapons.DeleteAll();
			}
			PersistentData.SaveBasicData();
			break;
		// Negative steps also land here and return with the flag off.
		default : 
			return PersistentData.tutorialStep;
		}

		isTutorial = true;
		return PersistentData.tutorialStep;
	}

	public	static void StartPlayTutorial()
	{
		isTutorial = true;
		PhaseInfo pInfo;
		CateItem1 tutorialCateItem = new CateItem1("Tutorial", string.Empty, 1, true);
        // The phase is built from fixed arguments and started at once through
        // MainManager1.StartPlay.
        pInfo = Phases.AddPhase(ref tutorialCateItem, "Warehouse1_a_day", "Tutorial", 0, string.Empty, -2, PhaseInfo.PointTypeEnum.basics);
		pInfo.SetInfoSub1(0, 0, -1);
		pInfo.SetLevels(1, 3);
		pInfo.m_waveDelay = 5.0f;
		pInfo.m_spawnTimes.SetVal(new float[]{3, 3, 3});
		pInfo.m_bonusEquipedWeapons = ItemManager.GetExtraEquipedWeapons(new string[]{"arms@SCrifle", "arms@shotgun2"},
			new int[]{210, 100});
		Phases.SetPhaseInfo(ref pInfo, false);
		MainManager1.StartPlay(pInfo);
	}

	public	static void EndTutorial()
	{
		isTutorial = false;
		ClearUIs();
		PersistentData.tutorialStep = 100;
		PersistentData.SaveBasicData();
	}

	public	static void ClearUIs()
	{
		// FindObjectsOfType returns only active objects by default, so this hides each TutorialUI
		// currently showing.
		TutorialUI[] uIs = GameObject.FindObjectsOfType(typeof(TutorialUI)) as TutorialUI[];
		foreach (TutorialUI ui in uIs)
		{
			if(ui.gameObject.activeInHierarchy)
			{
				ui.gameObject.SetActive(false);
			}
		}
	}

}

}
