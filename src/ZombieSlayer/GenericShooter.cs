using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ZombieSlayer
{
	/// <summary>
	/// The component on each gun prefab that plays the gun's effects: fire, tracer lines, reload,
	/// empty shot and weapon switch. A gun with its own effect class (RPGEffect, ShotgunEffect2,
	/// SluggerEffect, RevolverEffect, MinigunEffect) gets its hidden fields filled in Init, and
	/// the calls are handed to it; other guns use the flash, sound and clips set here.
	/// </summary>
	public class GenericShooter : MonoBehaviour {
		
		public Transform m_muzzle;
		/// <summary> The player's arms and hands, hidden when a soldier holds the gun. </summary>
		public GameObject[] m_bodyObjects;
		/// <summary> The soldier's animator controller for this gun, when it needs its own. </summary>
		public RuntimeAnimatorController m_SoldierAC;
		/// <summary> The point of the gun that goes into the soldier's hand. </summary>
		public Transform m_equipPoint;
		[HideInInspector]
		public bool m_isReloading;
		
		public Transform muzzleFlame;
		public ParticleSystem m_gunParticles;
		public GameObject m_gunLight;
		
		public AnimationClip fireAnim;
		public AnimationClip reloadAnim;
		public AnimationClip takeoutAnim;
		public float fireAnimSpeed = 1f;
		
		public AudioClip fireSound;
		public AudioClip reloadSound;
		public AudioClip emptySound;
		public AudioClip takeoutSound;
		public float m_fireVolume = 1f;
		public float m_etcVolume = 1f;
		
		/// <summary> Shell prefab (with a Rigidbody) ejected at the muzzle. </summary>
		public GameObject m_shell;
		public float m_shellEjectDelay = 0.1f;
		public float m_shellEjectDelay2 = 0.5f;
		
		/// <summary> Size of the impact particles of this gun's hitscan shots. </summary>
		public float m_particleBaseSize = 1f;
		
		// Clips play only in the player's hands; a soldier's gun has no arms to animate.
		private bool m_isAni;
		private Animation myanimation;
		private AudioSource fireAudioSource;
		private AudioSource myAudioSource;
		private ShellActive m_sells;
		private LineRenderer[] m_gunLines;
		private WaitForSeconds m_waitShellEject;
		private WaitForSeconds wait005 = new WaitForSeconds(0.05f);
		private WaitForSeconds waitLastingShell = new WaitForSeconds(1f);
		
		private RPGEffect m_rpgEffect;
		private ShotgunEffect2 m_shotgunEffect;
		private SluggerEffect m_sluggerEffect;
		private RevolverEffect m_revolverEffect;
		private MinigunEffect m_minigunEffect;
		
		/// <summary>
		/// Called once, right after the gun is made. soldierKind 0 is the player, other values a
		/// soldier of the squad.
		/// </summary>
		public void Init(int soldierKind, WeaponInfo wInfo) {
			myanimation = GetComponentInChildren<Animation>();
			m_isAni = soldierKind == 0 && myanimation != null;
			
			fireAudioSource = gameObject.AddComponent<AudioSource>();
			myAudioSource = gameObject.AddComponent<AudioSource>();
			fireAudioSource.volume = m_fireVolume;
			myAudioSource.volume = m_etcVolume;
			
			m_sells = new ShellActive(m_shell, m_muzzle);
			m_waitShellEject = new WaitForSeconds(m_shellEjectDelay);
			
			// One tracer line a projectile, so every pellet of a shotgun draws its own.
			m_gunLines = new LineRenderer[Mathf.Max(wInfo.m_projectileCount, 1)];
			for (int i=0; i<m_gunLines.Length; i++) {
				GameObject lineObject = new GameObject("GunLine" + i);
				lineObject.transform.SetParent(m_muzzle, false);
				m_gunLines[i] = lineObject.AddComponent<LineRenderer>();
				m_gunLines[i].enabled = false;
			}
			
			if (muzzleFlame != null) {
				muzzleFlame.gameObject.SetActive(false);
			}
			if (m_gunLight != null) {
				m_gunLight.SetActive(false);
			}
			
			m_rpgEffect = GetComponentInChildren<RPGEffect>();
			if (m_rpgEffect != null) {
				m_rpgEffect.fireAnimSpeed = fireAnimSpeed;
				m_rpgEffect.fireAudioSource = fireAudioSource;
				m_rpgEffect.fireSound = fireSound;
				m_rpgEffect.m_gunFlash2 = muzzleFlame;
				m_rpgEffect.fireAnim = fireAnim;
				m_rpgEffect.myanimation = myanimation;
				m_rpgEffect.m_maxDamage = wInfo.damagePerShot;
				m_rpgEffect.m_explosionScale = wInfo.m_explosionScale;
				m_rpgEffect.m_explosionRadius = wInfo.m_explosionRadius;
				m_rpgEffect.m_isAni = m_isAni;
			}
			
			m_shotgunEffect = GetComponentInChildren<ShotgunEffect2>();
			if (m_shotgunEffect != null) {
				m_shotgunEffect.m_clip = wInfo.clip;
				m_shotgunEffect.m_waitShellEject = m_waitShellEject;
				m_shotgunEffect.m_waitShellEject2 = new WaitForSeconds(m_shellEjectDelay2);
				m_shotgunEffect.fireAudioSource = fireAudioSource;
				m_shotgunEffect.myAudioSource = myAudioSource;
				m_shotgunEffect.myanimation = myanimation;
				m_shotgunEffect.m_sells = m_sells;
				m_shotgunEffect.m_fireVolume = m_fireVolume;
				m_shotgunEffect.m_etcVolume = m_etcVolume;
				m_shotgunEffect.fireAnim = fireAnim;
				m_shotgunEffect.fireAnimSpeed = fireAnimSpeed;
				m_shotgunEffect.fireSound = fireSound;
				m_shotgunEffect.m_isAni = m_isAni;
			}
			
			m_sluggerEffect = GetComponentInChildren<SluggerEffect>();
			if (m_sluggerEffect != null) {
				m_sluggerEffect.myanimation = myanimation;
				m_sluggerEffect.fireAudioSource = fireAudioSource;
				m_sluggerEffect.fireSound = fireSound;
				m_sluggerEffect.m_fireVolume = m_fireVolume;
				m_sluggerEffect.m_sells = m_sells;
				m_sluggerEffect.m_waitShellEject = m_waitShellEject;
				m_sluggerEffect.fireAnim = fireAnim;
				m_sluggerEffect.fireAnimSpeed = fireAnimSpeed;
				m_sluggerEffect.m_maxDamage = wInfo.damagePerShot;
				m_sluggerEffect.m_explosionScale = wInfo.m_explosionScale;
				m_sluggerEffect.m_explosionRadius = wInfo.m_explosionRadius;
				m_sluggerEffect.m_isAni = m_isAni;
			}
			
			m_revolverEffect = GetComponentInChildren<RevolverEffect>();
			if (m_revolverEffect != null) {
				m_revolverEffect.m_waitShellEject = m_waitShellEject;
				m_revolverEffect.myAudioSource = myAudioSource;
				m_revolverEffect.myanimation = myanimation;
				m_revolverEffect.m_sells = m_sells;
				m_revolverEffect.m_etcVolume = m_etcVolume;
				m_revolverEffect.m_isAni = m_isAni;
			}
			
			m_minigunEffect = GetComponentInChildren<MinigunEffect>();
			if (m_minigunEffect != null) {
				m_minigunEffect.m_genericShooter = this;
				m_minigunEffect.m_fireVolume = m_fireVolume;
				m_minigunEffect.myanimation = myanimation;
				m_minigunEffect.fireAnim = fireAnim;
				m_minigunEffect.muzzle = m_muzzle;
				m_minigunEffect.m_gunParticles = m_gunParticles;
				m_minigunEffect.fireAudioSource = fireAudioSource;
				m_minigunEffect.fireSound = fireSound;
			}
		}
		
		/// <summary>
		/// Ends the effects that last while the trigger is held (the minigun's spin and the gun
		/// particles).
		/// </summary>
		public void StopEffects() {
			if (m_minigunEffect != null) {
				m_minigunEffect.StopEffect();
				return;
			}
			if (m_gunParticles != null) {
				m_gunParticles.Stop();
			}
		}
		
		/// <summary>
		/// One shot's effects. ammoRemain is what the clip holds after the shot.
		/// </summary>
		public void ShootEffects(int ammoRemain, Vector3 direction) {
			if (m_rpgEffect != null) {
				m_rpgEffect.ShootEffect(direction);
			} else if (m_sluggerEffect != null) {
				m_sluggerEffect.ShootEffect(direction);
			} else if (m_shotgunEffect != null) {
				StartCoroutine(m_shotgunEffect.ShootEffect(ammoRemain));
			} else if (m_minigunEffect != null) {
				m_minigunEffect.StartEffect(m_isAni);
			} else {
				StartCoroutine(FlashTheMuzzle());
				
				fireAudioSource.volume = m_fireVolume;
				fireAudioSource.clip = fireSound;
				fireAudioSource.pitch = 0.9f + 0.1f * Random.value;
				fireAudioSource.Play();
				
				if (m_gunParticles != null) {
					m_gunParticles.Play();
				}
				
				if (m_isAni && fireAnim != null) {
					myanimation[fireAnim.name].speed = fireAnimSpeed;
					myanimation.Play(fireAnim.name);
				}
				// A revolver keeps its shells in the drum, which shows the rounds left, and drops
				// them at the reload.
				if (m_isAni && m_revolverEffect != null) {
					m_revolverEffect.SetAmmoDrum(ammoRemain);
				} else if (m_isAni && m_shell != null) {
					StartCoroutine(EjectShell());
				}
			}
		}
		
		/// <summary>
		/// Draws the tracer line of a hitscan shot and the impact at the hit, through the scene's
		/// RaycastEffect1. hitSection is "head1", "body1", "structure" or empty for a miss.
		/// </summary>
		public void ShootLineEffects(Ray shootRay, RaycastHit shootHit, string hitSection, int gunLineCount) {
			if (RaycastEffect1.instance == null) {
				return;
			}
			LineRenderer gunLine = m_gunLines[Mathf.Min(gunLineCount, m_gunLines.Length-1)];
			RaycastEffect1.Shoot(gunLine, m_muzzle, shootRay, shootHit, hitSection, m_particleBaseSize);
		}
		
		/// <summary>
		/// Plays the reload and takes about time seconds; the caller refills the clip after it.
		/// </summary>
		public IEnumerator ReloadEffect(int currAmmo, int storeAmmo, float time) {
			m_isReloading = true;
			StopEffects();
			
			if (m_revolverEffect != null) {
				yield return m_revolverEffect.ReloadEffect(currAmmo, storeAmmo, time);
			} else if (m_shotgunEffect != null && m_isAni) {
				yield return m_shotgunEffect.ReloadEffect(currAmmo, storeAmmo, time);
			} else {
				myAudioSource.volume = m_etcVolume;
				myAudioSource.clip = reloadSound;
				myAudioSource.Play();
				
				if (m_isAni && reloadAnim != null) {
					// The clip is sped up or slowed down to fill the reload time.
					myanimation[reloadAnim.name].speed = time > 0 ? reloadAnim.length / time : 1f;
					myanimation.Play(reloadAnim.name);
				}
				yield return new WaitForSeconds(time);
			}
			
			// The rocket model on the launcher comes back with the new round.
			if (m_rpgEffect != null) {
				m_rpgEffect.rocket.gameObject.SetActive(true);
			}
			m_isReloading = false;
		}
		
		/// <summary>
		/// The click of a trigger pulled with no ammo left.
		/// </summary>
		public void EmptyShot() {
			myAudioSource.volume = m_etcVolume;
			myAudioSource.clip = emptySound;
			myAudioSource.pitch = 1f;
			myAudioSource.Play();
		}
		
		/// <summary>
		/// The gun being taken out after a weapon switch.
		/// </summary>
		public void SwitchWeaponEffect() {
			myAudioSource.volume = m_etcVolume;
			myAudioSource.clip = takeoutSound;
			myAudioSource.pitch = 1f;
			myAudioSource.Play();
			
			if (m_isAni && takeoutAnim != null) {
				myanimation[takeoutAnim.name].speed = 1f;
				myanimation.Play(takeoutAnim.name);
			}
		}
		
		IEnumerator FlashTheMuzzle() {
			if (muzzleFlame == null) {
				yield break;
			}
			muzzleFlame.localEulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
			muzzleFlame.gameObject.SetActive(true);
			if (m_gunLight != null) {
				m_gunLight.SetActive(true);
			}
			
			yield return wait005;
			muzzleFlame.gameObject.SetActive(false);
			if (m_gunLight != null) {
				m_gunLight.SetActive(false);
			}
		}
		
		IEnumerator EjectShell() {
			yield return m_waitShellEject;
			
			ShellActive.Item item = m_sells.GetShell(null);
			Rigidbody shellBody = item.shell.GetComponent<Rigidbody>();
			shellBody.AddRelativeForce(60, 70, 0);
			shellBody.AddRelativeTorque(500, 20, 800);
			
			yield return waitLastingShell;
			m_sells.Deactivate(item.index);
		}
		
		/// <summary>
		/// The gun's pool of ejected shells. A shell is taken with GetShell, flies on its
		/// Rigidbody, and is handed back by its index with Deactivate.
		/// </summary>
		public class ShellActive {
			
			public class Item {
				public GameObject shell;
				public int index;
				public bool active;
			}
			
			private GameObject m_prefab;
			private Transform m_ejectPoint;
			private List<Item> m_items = new List<Item>();
			
			public ShellActive(GameObject prefab, Transform ejectPoint) {
				m_prefab = prefab;
				m_ejectPoint = ejectPoint;
			}
			
			/// <summary>
			/// A free shell (a new one when all are out), active at point, or at the gun's eject
			/// point when point is null.
			/// </summary>
			public Item GetShell(Transform point) {
				if (point == null) {
					point = m_ejectPoint;
				}
				
				Item item = m_items.Find(x => !x.active);
				if (item == null) {
					item = new Item();
					item.shell = Object.Instantiate(m_prefab);
					item.index = m_items.Count;
					m_items.Add(item);
				}
				
				item.active = true;
				item.shell.transform.position = point.position;
				item.shell.transform.rotation = point.rotation;
				item.shell.GetComponent<Rigidbody>().velocity = Vector3.zero;
				item.shell.SetActive(true);
				return item;
			}
			
			public void Deactivate(int index) {
				Item item = m_items[index];
				item.active = false;
				if (item.shell != null) {
					item.shell.SetActive(false);
				}
			}
		}
	}
}
