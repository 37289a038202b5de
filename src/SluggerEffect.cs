/*
 * Plays one shot of a projectile weapon. ShootEffect flashes the muzzle, spawns a projectile
 * prefab and launches it through ThrowProjectile, and plays the fire sound at a slightly random
 * pitch. When m_isAni is set, it also plays the fire animation and ejects a shell. ThrowProjectile
 * copies the damage fields held here onto the projectile's Explosion before calling Launch. The
 * muzzle and shell steps run as coroutines, so they finish over later frames after ShootEffect has
 * returned.
 */
using UnityEngine;
using System.Collections;

public class SluggerEffect : MonoBehaviour
{
	public Transform projectile;
	public Transform projectilePos;
	public Transform muzzleFlame;
	/// <summary>
	/// Magnitude of the launch velocity that ShootEffect passes to ThrowProjectile.
	/// </summary>
	public float m_speed;
	
	[HideInInspector]
	public Animation myanimation;
	
	//For weapon effect		
	[HideInInspector]
	public AudioSource fireAudioSource;
	[HideInInspector]
	public AudioClip fireSound;
	[HideInInspector]
	public float m_fireVolume;
	
	[HideInInspector]
	public ZombieSlayer.GenericShooter.ShellActive m_sells;
	[HideInInspector]
	public Transform clipShell;
	[HideInInspector]
	public WaitForSeconds m_waitShellEject;
	[HideInInspector]
	public AnimationClip fireAnim ;
		
	[HideInInspector]
	public float fireAnimSpeed = 1.1f;
	private int projectilesLoadCount = 10;
	
	[HideInInspector]
	public int m_maxDamage; //for weapon dmg info
	[HideInInspector]
	public float m_explosionScale; //for weapon dmg info
	[HideInInspector]
	public float m_explosionRadius; //for weapon dmg info
	[HideInInspector]
	public bool m_isAni;
	
	private WaitForSeconds waitLastingShell = new WaitForSeconds (1.0f);
	private WaitForSeconds wait005 = new WaitForSeconds (0.05f);
	private int activeSellsCount;

	public void ShootEffect (Vector3 direction)
	{
		StartCoroutine (flashthemuzzle ());
		
		// Instantiating a Transform returns the clone's Transform; ThrowProjectile then sets where
		// it starts and how fast it moves.
		Transform newProjectile  = Instantiate (projectile);
		
		ThrowProjectile(newProjectile, projectilePos.transform.position, direction, m_speed);
		
		fireAudioSource.volume = m_fireVolume;
		fireAudioSource.clip = fireSound;
		
		// Random.value lies in [0,1], so each shot's pitch falls between 0.9 and 1.0.
		fireAudioSource.pitch = 0.9f + 0.1f * UnityEngine.Random.value;
		fireAudioSource.Play();
		
		if(m_isAni) {
			StartCoroutine (Ejectshell ());
			// fireAnim must be a clip registered in myanimation; its speed is set before Play so
			// the new speed applies to this play.
			myanimation[fireAnim.name].speed = fireAnimSpeed;
			myanimation.Play(fireAnim.name);
		}
	}
	
	public void ThrowProjectile(Transform projectile, Vector3 position, Vector3 direction, float speed)
	{
		var normalizedDirection = direction.normalized;
		var rotation = Quaternion.Euler(normalizedDirection);
		// The speed is the velocity's magnitude, e.g. direction (0,0,5) with speed 20 gives
		// velocity (0,0,20).
		var velocity = normalizedDirection*speed;
		
		projectile.position = position;
		projectile.rotation = rotation;
		// The Rigidbody may sit on a child of the projectile, but the Explosion must be on the
		// projectile's root object.
		Rigidbody rb = projectile.GetComponentInChildren<Rigidbody>();
		rb.velocity = velocity;
		Explosion explosion = projectile.GetComponent<Explosion>();
		explosion.m_maxDamage = m_maxDamage;
		explosion.m_explosionScale = m_explosionScale;
		explosion.m_explosionRadius = m_explosionRadius;
		explosion.m_isDestroyable = true;
		explosion.Launch();
	}
	
	IEnumerator Ejectshell (){
		yield return m_waitShellEject;
		// m_isAni is checked again after the delay, so no shell is ejected if it was cleared while
		// waiting.
		if (!m_isAni) yield break;
		
		// The returned item carries the pooled shell and its index; the same index is handed back
		// to Deactivate one second later.
		var item = m_sells.GetShell(null);
		
		GameObject shellInstance = item.shell;
		
		yield return null;
	
		// Forces and rotation are applied one frame after the shell is taken from the pool.
		shellInstance.GetComponent<Rigidbody> ().AddRelativeForce (60.0f, 70.0f, 0.0f);
		shellInstance.GetComponent<Rigidbody> ().AddRelativeTorque (500.0f, 20.0f, 800.0f);
		// The shell keeps this object's local rotation, turned by a random yaw between -90 and 90
		// degrees.
		shellInstance.transform.localRotation = transform.localRotation * Quaternion.Euler(0, UnityEngine.Random.Range(-90.0f,90.0f), 0);
		activeSellsCount ++;
		
		yield return waitLastingShell;
		m_sells.Deactivate(item.index);
	}
	
	IEnumerator flashthemuzzle (){
		// A random roll between 0 and 360 degrees makes consecutive flashes look different; each
		// flash stays visible for 0.05 s.
		muzzleFlame.transform.localEulerAngles = new Vector3 (0, 0, UnityEngine.Random.Range (0.0f, 360.0f));
		muzzleFlame.gameObject.SetActive(true);
		
		yield return wait005;
		muzzleFlame.gameObject.SetActive(false);
	}

}
