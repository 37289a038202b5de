/*
 * Runs an AI soldier. Init wires up its SoldierInfo, single weapon, animator and SoldierAI, then
 * StartAni attaches the gun to the hand and starts an endless firing loop. Each cycle asks
 * SoldierAI for a target and aim points, turns the gun through RotateGun, and holds or taps the
 * WeaponShooting trigger. Rotations are short coroutines that share m_currRotatation and the
 * m_rotateStartTime stamp, and RotateSub splits each turn between body yaw and the spine bone.
 */
using UnityEngine;
using System.Collections;

namespace ZombieSlayer
{
public class SoldierManager : MonoBehaviour {
	[HideInInspector]
	public	WeaponShooting	m_shooting;
	Transform			m_equipWeapon;
	SoldierInfo 		sInfo;
	Animator			animator;
	SoldierAI 			m_soldierAI;
	AniEvent			aniEvent;
		
	EquipedWeapons.Item[]	m_ews;
	float				m_skillWaitOffset;
	/// <summary>
	/// Step of 0.05 s, used by the firing loop's polling waits and by the rotation lerp.
	/// </summary>
	float				m_deltaTime = 5.0f / 100.0f;
	WaitForSeconds		m_deltaWait;
	Quaternion			m_currRotatation;
	int					m_rotateStartTime;

	public void Init(OwnedSoldiers.Item oSoldier, SoldierPoint soldierPoint)
	{
		EquipedWeapons.Item equipedWeapon = oSoldier.equipedWeapon;
		m_deltaWait = new WaitForSeconds(m_deltaTime);

		animator = GetComponentInChildren<Animator>();
		sInfo = GetComponent<SoldierInfo>();
		aniEvent = GetComponentInChildren<AniEvent>();
		sInfo.m_xp = oSoldier.xp;
		sInfo.upgradeLevel = oSoldier.upgradeLevel;

		m_ews = new EquipedWeapons.Item[]{equipedWeapon};
		m_shooting = GetComponent<WeaponShooting>();
		m_shooting.Init(m_ews, 1);
		// 버리지 무기를 주었을때에는 버리지 무기에 대한 board를 사용
		if(m_shooting.genericShooter.m_SoldierAC)
		{
			// Rebind resets the animator for the new controller, and Aim is then triggered on it.
			animator.runtimeAnimatorController = m_shooting.genericShooter.m_SoldierAC;
			animator.Rebind();
			int  aimHash = Animator.StringToHash("Aim");
			animator.SetTrigger(aimHash);
		}
		m_soldierAI = GetComponent<SoldierAI>();
		m_soldierAI.m_sInfo = sInfo;
		m_soldierAI.m_wShooting = m_shooting;
		m_soldierAI.m_soldierPoint = soldierPoint;

		// Lower skill gives a longer pause between bursts; e.g. skillNormal 0.5 adds 1.5 s, and 1
		// adds none.
		m_skillWaitOffset = (1 - m_soldierAI.skillNormal) * 3;
		StartCoroutine(StartAni());
	}

	/// <summary>
	/// SetWeaponTransform only starts StopAnim and does not wait for it, so firing begins about 0.4
	/// s after Init while the animator runs for 0.5 s more.
	/// </summary>
	IEnumerator StartAni()
	{
		yield return new WaitForSeconds(.3f);
		int  aimHash = Animator.StringToHash("Aim");
		animator.SetTrigger(aimHash);

		yield return StartCoroutine(SetWeaponTransform());
		StartCoroutine(SoldierShoot());
	}
	void EndAni()
	{
	}

	IEnumerator SetWeaponTransform()
	{
		yield return new WaitForSeconds(.1f);
		int  aimHash = Animator.StringToHash("Aim");
		animator.SetTrigger(aimHash);

		m_equipWeapon = m_shooting.m_selectedGun.transform;
		// directis setted!!!
		m_equipWeapon.forward = transform.forward;
		m_equipWeapon.parent = sInfo.m_equipPoint;
		// The gun is parented to the hand and then placed at hand + (pivot - grip), so its own
		// grip point lands on the hand.
		Vector3 weaponEquipPoint = m_shooting.genericShooter.m_equipPoint.position;
		Vector3 delta = m_equipWeapon.position - weaponEquipPoint;
		m_equipWeapon.position = sInfo.m_equipPoint.position + delta;

		StartCoroutine(StopAnim());
	}
	
	IEnumerator StopAnim()
	{
		yield return new WaitForSeconds(.5f);
		// With the animator off, it no longer drives the bones, so the spine changes made by
		// RotateSub hold.
		animator.enabled = false;
	}

	IEnumerator SoldierShoot()
	{
		while (true)
		{
			// While play has ended or the shooter is waiting, the loop polls every 0.05 s without
			// firing.
			if(GamePlayManager.isGamePlayEnd)
			{
				yield return m_deltaWait;
				continue;
			}
			if(m_shooting.m_isWating)
			{
				yield return m_deltaWait;
				continue;
			}
			m_soldierAI.SetShootZombie();
			if(m_soldierAI.m_selectedEh == null)
			{
				yield return new WaitForSeconds(UnityEngine.Random.Range(0.32f, 1.38f));
				continue;
			}
 
			if(m_soldierAI.m_selectedEh)
			{
				Vector3 destPoint = m_soldierAI.m_selectedEh.center;
				RotateGun(destPoint);
				float	shootTime = UnityEngine.Random.Range(0.1f, 1.53f);
				m_soldierAI.m_selectedPart = 0;
				m_soldierAI.m_isFirstShot = true;
				float	procTime = 0;
				// A burst lasts a random 0.1 to 1.53 s counted in procTime. It ends early if
				// GetShootPoint returns Vector3.zero or the shooter starts waiting.
				while(procTime < shootTime)
				{
					Vector3 shootPoint = m_soldierAI.GetShootPoint();
					if(shootPoint == Vector3.zero) break;
					RotateGun(shootPoint);
					m_shooting.m_aimDerctionPoint = shootPoint;
					m_shooting.m_isTriger = true;
					if(m_shooting.m_isWating) break;
					// Weapons with speed below 1 are tapped: the trigger is held 0.1 s and
					// released for 0.3 to 0.5 s, and both gaps count toward the burst.
					if(m_soldierAI.wInfo.speed < 1)
					{
						float gap = 0.1f;
						yield return new WaitForSeconds(gap);
						procTime += gap;

						m_shooting.m_isTriger = false;
						gap = Random.Range(0.3f, 0.5f);
						yield return new WaitForSeconds(gap);
						procTime += gap;
					}
					procTime += m_deltaTime;
					yield return m_deltaWait;
				}
				m_shooting.m_isTriger = false;
			}
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.15f, 1.51f) + m_skillWaitOffset);
		}

    }

	public	void RotateGun(Vector3 destPoint)
	{
		Vector3 gunPoint = m_shooting.gunEnd.position;
		// This vector points from the target to the gun, so it is negated to face the target.
		Vector3 direction = (gunPoint - destPoint).normalized;
		Quaternion gunRotateTo = Quaternion.LookRotation(-direction);
		// Each call starts a new lerp, and the stamp in RotateGunLerp stops the older ones.
		StartCoroutine(RotateGunLerp(gunRotateTo));
	}

	IEnumerator RotateGunLerp(Quaternion newRotatation, float rotateSpeed = 6)
	{
		while(m_currRotatation != newRotatation)
		{
			// Each step stamps the shared count with a new number; if another rotation stamps it
			// during the wait, even in the same frame, this one stops, so the newest target wins.
			m_rotateStartTime++;
			int 	rotateStartTime = m_rotateStartTime;
			// By default the factor is 0.05 * 6 = 0.3, so each step closes 30% of the remaining
			// turn.
			m_currRotatation =  Quaternion.Lerp(m_currRotatation, newRotatation, m_deltaTime * rotateSpeed);
			RotateSub(m_currRotatation);
			yield return m_deltaWait;
			if(rotateStartTime != m_rotateStartTime) break;
			if(m_shooting.IsExclusiveWorking()) break;
		}
	}
		
	void RotateSub(Quaternion newRotatation)
	{
		Vector3 newGunDir = newRotatation * Vector3.forward;
		Vector3 curGunDir = m_shooting.gunEnd.forward;

		Vector3 spineDir = sInfo.m_spine.forward;
		if(animator.enabled)
		{
        	Debug.Log("spineDir x = " + spineDir.x + ", y = " + spineDir.y + ", z = " + spineDir.z);
		}

        {
			// E.g. gun yaw 10 and body yaw 350 give (10 - 350 + 540) % 360 - 180 = 20.
			float	diffy = (m_shooting.gunEnd.rotation.eulerAngles.y - transform.eulerAngles.y + 540f) % 360f - 180f;

            // The gap is taken the short way round, in -180..180. The body yaws only by the excess
            // beyond 30 degrees; e.g. a 45 degree gap turns it 15.
            if (Mathf.Abs(diffy) > 30f)
            {
                float overAngle = (diffy > 0) ? diffy - 30 : diffy + 30;
                transform.eulerAngles = transform.eulerAngles + new Vector3(0, overAngle, 0);
            }
        }
			
        // The spine gets the same turn that would carry the gun's current forward onto the new
        // one.
        Quaternion spineTurn = Quaternion.FromToRotation(curGunDir, newGunDir);
		sInfo.m_spine.forward = spineTurn * spineDir;
	}

	void _StartShot()
	{
	}

	IEnumerator _InitSub()
	{
		yield return new WaitForSeconds(0.5f);
		StartAni();
	}

	IEnumerator _SetWeaponTransform()
	{
		float deltaTime = 0.02f;
		WaitForSeconds	wait = new WaitForSeconds(deltaTime);
		yield return wait;
		while(true)
		{
			yield return wait;
			if(!animator.isInitialized) continue;
			AnimatorStateInfo aniState = animator.GetCurrentAnimatorStateInfo(0);
			AnimationClip 	clip = animator.runtimeAnimatorController.animationClips[0];
    	}
	}
	
}

}
