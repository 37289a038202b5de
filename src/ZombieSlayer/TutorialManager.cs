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


	/// <summary>
	/// Only steps 0 and 1 leave isTutorial true: 0 starts the tutorial phase, 1 resets the
	/// inventory of an interrupted run.
	/// </summary>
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
			// Five bombs clears the minimum of four that PlayTutorial needs to show the bomb
			// prompt.
			PersistentData.ownedBombCount = 5;
			PersistentData.remainPlayCount = 10;
			OwnedWeapons.Item ow1 = ItemManager.ownedWeapons.GetItemByModelKey("arms@smg");
			if(ow1 == null)
			{
				ItemManager.ownedWeapons.DeleteAll();
				WeaponInfo wInfo0 = ItemManager.sellWeapons["arms@smg"];
				ItemManager.ownedWeapons.Add(wInfo0, wInfo0.m_basicAmmo);	// smg
			}
			else
			{
				// Extra smg copies are cut to one; the refund is a single m_money however many
				// were removed.
				if(ow1.count > 1)
				{
					ow1.count = 1;
					ItemManager.ownedWeapons.Modify(ow1);
					PersistentData.money += ow1.wInfo.m_money;
				}
			}

			// All owned soldiers are removed and one Rebel1 price is refunded.
			if(ItemManager.ownedSoldiers.list.Count > 0)
			{
				ItemManager.ownedSoldiers.DeleteAll();
				SoldierInfo sInfo0 = ItemManager.sellSoldiers["Rebel1"];
				PersistentData.money += sInfo0.m_money;
			}

			if(PersistentData.itemManager.equipedWeapons.list.Count > 0)
			{
				PersistentData.itemManager.equipedWeapons.DeleteAll();
			}
			PersistentData.SaveBasicData();
			break;
		default : 
			return PersistentData.tutorialStep;
		}

		isTutorial = true;
		return PersistentData.tutorialStep;
	}

	public	static void StartPlayTutorial()
	{
		isTutorial = true;
		PhaseInfo pInfo1;
		CateItem1 tutorialCateItem = new CateItem1("Tutorial", string.Empty, 1, true);
        pInfo1 = Phases.AddPhase(ref tutorialCateItem, "Warehouse1_a_day", "Tutorial", 0, string.Empty, -2, PhaseInfo.PointTypeEnum.basics);
		pInfo1.SetInfoSub1(0, 0, -1);
		pInfo1.SetLevels(1, 3);
		pInfo1.m_waveDelay = 5.0f;
		pInfo1.m_spawnTimes.SetVal(new float[]{3, 3, 3});
		// Model keys and numbers are paired by index.
		pInfo1.m_bonusEquipedWeapons = ItemManager.GetExtraEquipedWeapons(new string[]{"arms@SCrifle", "arms@shotgun2"},
			new int[]{210, 100});
		Phases.SetPhaseInfo(ref pInfo1, false);
		MainManager1.StartPlay(pInfo1);
	}

	public	static void EndTutorial()
	{
		isTutorial = false;
		ClearUIs();
		// Any step above 1 makes Check skip the tutorial.
		PersistentData.tutorialStep = 100;
		PersistentData.SaveBasicData();
	}

	public	static void ClearUIs()
	{
		TutorialUI[] uIs = GameObject.FindObjectsOfType(typeof(TutorialUI)) as TutorialUI[];
		foreach (TutorialUI item1 in uIs)
		{
			if(item1.gameObject.activeInHierarchy)
			{
				item1.gameObject.SetActive(false);
			}
		}
	}

}

}
