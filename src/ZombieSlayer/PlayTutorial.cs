/*
 * Drives the first-play tutorial as a step machine polled every frame. Each step waits for a
 * player action, a change in game state or a timer, then shows or hides one TutorialUI prompt by
 * index. Timers compare Time.time against startTime plus waitTime, so they only advance while
 * timeScale is nonzero. Play and Close do nothing once TutorialManager.isTutorial is false, and
 * Update then hides this object.
 */
using UnityEngine;

namespace ZombieSlayer
{
public class PlayTutorial : MonoBehaviour {

	public	TutorialUI[] m_tutorialUIs;

	OwnedWeapons.Item 	ow;
	float				waitTime;
	float 				startTime;
	int					currAmmo;
	int					currBomb;
	int					m_step;
	string				currGun;

	void Start()
	{
		if(!TutorialManager.isTutorial)
		{
			gameObject.SetActive(false);
			return;
		}
		// Time stays frozen until the player first moves the aim, which step 0 waits for. Once
		// step 1 is saved, the next TutorialManager.Check takes its reset branch instead of
		// starting this tutorial again.
		Time.timeScale = 0;
		Play(0);
		PersistentData.tutorialStep = 1;
		PersistentData.SaveBasicData();
	}

	void Update()
	{
		if(!TutorialManager.isTutorial)
		{
			if(gameObject.activeInHierarchy)
			{
				gameObject.SetActive(false);
			}
			return;
		}

		switch (m_step)
		{
		case 0:
			if(GamePlayManager.instance.m_aimMove.m_isAimMoving)
			{
				m_step++;
				waitTime = 0.5f;
				startTime = Time.time;
				Time.timeScale = 1;
			}
			break;
		case 1:
			if((Time.time - startTime) > waitTime)
			{
				Play(1);
				m_step++;
			}
			break;
		case 2:
			// Only mobile fire input can advance this step; on other input the machine stays here.
			if(MainManager1.isMobile || MainManager1.isMobileTestPC)
			{
				if(MobileInputUI.isFire1 || MobileInputUI.isFire2)
				{
					Time.timeScale = 1;
					Close(1);
					waitTime = 10;
					startTime = Time.time;
					m_step++;
				}
			}
			break;
		case 3:
			
			if((Time.time - startTime) > waitTime)
			{
				Play(2);
				m_step++;
			}
			break;
		case 4:
			if(PlayUIManager.instance.m_addAmmoUI.gameObject.activeInHierarchy)
			{
				Play(3);
				ow = GamePlayManager.instance.m_playerWeaponShooting.m_equipedWeapon.oWeapon;
				currAmmo = ow.ammo;
				m_step++;
			}
			break;
		case 5:
			if(currAmmo != ow.ammo)
			{
				Play(4);
				m_step++;
			}
			break;
		case 6:
			if(!PlayUIManager.instance.m_addAmmoUI.gameObject.activeInHierarchy)
			{
				Close(4);
				m_step++;
				waitTime = 8;
				startTime = Time.time;
			}
			break;
		case 7:
			// Returning leaves startTime as it was, so the prompt shows as soon as reloading ends
			// if 8 seconds have already passed.
			if(GamePlayManager.instance.m_playerWeaponShooting.isReloading) return;
			if((Time.time - startTime) > waitTime)
			{
				currGun = GamePlayManager.instance.m_playerWeaponShooting.m_equipedWeapon.oWeapon.modelKey;
				Play(5);
				m_step++;
			}
			break;
		case 8:
			if(currGun != GamePlayManager.instance.m_playerWeaponShooting.m_equipedWeapon.oWeapon.modelKey)
			{
				Close(5);
				m_step++;
				waitTime = 15;
				startTime = Time.time;
			}
			break;
		case 9:
			if((Time.time - startTime) > waitTime)
			{
				// With fewer than 4 bombs, Play(6) is skipped and the machine jumps straight to
				// step 10.
				if(PersistentData.ownedBombCount < 4)
				{
					m_step = 10;
					break;
				}
				Play(6);
				m_step++;
				currBomb = PersistentData.ownedBombCount;
			}
			break;
		case 10:
			if(currBomb != PersistentData.ownedBombCount)
			{
				Close(6);
				m_step++;
			}
			break;
		case 11:
			m_step++;
			break;
		}

	}

	public	void Play(int index)
	{
		if(!TutorialManager.isTutorial) return;
		m_tutorialUIs[index].Init(TutorialManager.isTutorial);
	}

	public	void Close(int index)
	{
		if(!TutorialManager.isTutorial) return;
		m_tutorialUIs[index].gameObject.SetActive(false);
	}
}

}
