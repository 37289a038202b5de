/*
 * Runs a one-prompt tutorial in phases flagged as tutorial. After m_waitTime1 seconds of play, it
 * shows a prompt to switch guns and closes it once the equipped weapon's modelKey changes. Update
 * also watches for a gun change from the start, and if the player switches before the prompt is
 * due, the prompt never shows.
 */
using UnityEngine;

namespace ZombieSlayer
{
public class PlayTutorialBonus1 : MonoBehaviour {

	public	TutorialUI[] m_tutorialUIs;
	
	bool				m_isTutorial;

	float 				startTime;
	public	float						m_waitTime1 = 45;
	int					m_step;
	bool				isGhangeGun;
	string				currGun = string.Empty;

	void Start()
	{
		m_isTutorial = Phases.m_selectedPhase.m_isTutorial;
		if(!Phases.m_selectedPhase.m_isTutorial)
		{
			gameObject.SetActive(false);
			return;
		}
	}

	void Update()
	{
		if(!m_isTutorial) return;
		
		if(!isGhangeGun)
		{
			// currGun takes the first modelKey seen once the shooting component exists; any later
			// differing key sets isGhangeGun.
			if(currGun == string.Empty)
			{
				if(GamePlayManager.instance.m_playerWeaponShooting)
				{
					currGun = GamePlayManager.instance.m_playerWeaponShooting.m_equipedWeapon.oWeapon.modelKey;
				}
			}
			else if(currGun != GamePlayManager.instance.m_playerWeaponShooting.m_equipedWeapon.oWeapon.modelKey)
			{
				isGhangeGun = true;
			}
		}

		switch (m_step)
		{
		case 0:
			Time.timeScale = 1;
			startTime = Time.time;
			m_step++;
			break;
		case 1:
			if(isGhangeGun) return;
			if(GamePlayManager.instance.m_playerWeaponShooting.isReloading) return;
			// With the default of 45, the prompt appears 45 seconds after step 0 runs, held back
			// while reloading.
			if((Time.time - startTime) > m_waitTime1)
			{
				currGun = GamePlayManager.instance.m_playerWeaponShooting.m_equipedWeapon.oWeapon.modelKey;
				Play(0);
				m_step++;
			}
			break;
		case 2:
			if(currGun != GamePlayManager.instance.m_playerWeaponShooting.m_equipedWeapon.oWeapon.modelKey)
			{
				Close(0);
				isGhangeGun = true;
				m_step++;
			}
			break;
		case 3:
			break;
		}
	}

	public	void Play(int index)
	{
		if(!m_isTutorial) return;
		m_tutorialUIs[index].Init(m_isTutorial);
	}

	public	void Close(int index)
	{
		if(!m_isTutorial) return;
		m_tutorialUIs[index].gameObject.SetActive(false);
	}
}

}
