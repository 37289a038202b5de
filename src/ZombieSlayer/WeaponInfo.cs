/*
 * Holds one weapon's shop and combat stats and turns them into the values the firing code reads.
 * Each of the five core stats (damage, accuracy, fire rate, recoil control, clip) has an inspector
 * base value and a nullable override. The upgradeLevel setter rebuilds the overrides from the base
 * plus the summed per-level bonuses in levelInfos. Init then recomputes the fire interval, shots
 * per interval, aim spread and recoil recovery from the current stats. Awake runs Init once, so
 * the derived values exist before any upgrade. GetUpLevelInfo returns a copy at another level and
 * leaves this one unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZombieSlayer
{
	public class WeaponInfo : MonoBehaviour 
	{
		public int m_money; 
		public int m_gold; 
		public int m_AmmoMoney;
		public int m_basicAmmo;

		public int m_damagePerShot = 10;
		public int m_accuracy = 30;
		public int m_speed = 600;
		public int m_recoilControl = 30;
		public int m_clip = 30;

		public int m_consecutiveShot; 
		public float m_waitNextShot;
		public float m_waitForReload = 3f;

		public float m_throwForce = 3.5f;
		public float m_range = 100f;

		public int m_projectileCount = 1;
		/// <summary>
		/// Equals 0.02, the largest offset per axis that ShootRayShotgun adds to each pellet's
		/// direction.
		/// </summary>
		public float m_spreadAim = 20.0f * 0.001f;
		public float m_explosionScale = 1f;
		public float m_explosionRadius = 10f;
		public int m_aimPointType;
		
		public Sprite m_WeaponImage;

		public Sprite m_WeaponImageFull;

		public Sprite m_ImageWhite;

		public string m_lable;

		public int m_sellableLevel;

		
		public float m_upAimRate;
		
		public ProjectileTypeEnum m_projectileType;
		
		public enum ProjectileTypeEnum
		{
			bullet = 0,
			grenade = 1, 
			rocket= 2, 
		}
		
		
		private Secure1.bool1 _sellable;
		public bool m_sellable {
			set {
				_sellable.val = value;
			}
			get {
				return _sellable.val;
			}
		}
		
		
		[HideInInspector]
		public float m_decRecoilReturn;
		[HideInInspector] 
		public float m_minShotRandomRange;
		[HideInInspector] 
		public float m_maxShotRandomRange; 
		[HideInInspector] 
		public float m_timeBetweenBullets = 0;
		[HideInInspector]
		public int m_sameTimeShotCount = 0;


		/// <summary>
		/// A null override means the getter falls back to m_damagePerShot; accuracy, speed,
		/// recoilControl and clip follow the same pattern.
		/// </summary>
		public int? _damagePerShot;
		public int damagePerShot {
			set {
				_damagePerShot = value;
			}
			get {
				return _damagePerShot ?? m_damagePerShot;
			}
		}

		public int? _accuracy;
		public int accuracy {
			set {
				_accuracy = value;
			}
			get {
				return _accuracy ?? m_accuracy;
			}
		}
		
		public int? _speed;
		public int speed {
			set {
				_speed = value;
			}
			get {
				return _speed ?? m_speed;
			}
		}
		
		public int? _recoilControl;
		public int recoilControl {
			set {
				_recoilControl = value;
			}
			get {
				return _recoilControl ?? m_recoilControl;
			}
		}
		
		public int? _clip;
		public int clip {
			set {
				_clip = value;
			}
			get {
				return _clip ?? m_clip;
			}
		}

		/// <summary>
		/// Worked example: damagePerShot 10 with 8 projectiles gives 8. A grenade with 10 gives 7.
		/// If both rules apply, 10*0.8*0.7=5.6 rounds to 6.
		/// </summary>
		public int damageDisplay {
			get {
				float damage = damagePerShot;
				
				if (m_projectileCount > 1) {
					damage *= 0.8f;	
				}
				
				if (m_projectileType == ProjectileTypeEnum.grenade || m_projectileType == ProjectileTypeEnum.rocket) {
					damage *= 0.7f;	
				}
				
				return (int)Mathf.Round(damage);
			}
		}
		
		private Secure1.int1 _upgradeLevel;
		public int upgradeLevel {
			set {
				_upgradeLevel.val = value;
				if (levelInfos == null) return; // 업글정보가 없으면 리턴
				
				// Stats are rebuilt only for levels 1 to levelInfos.Count. Level 0, negative
				// levels or levels past the list are stored, but the current stats stay as they
				// are. Example: base damage 10 with bonuses +2 and +3 gives 15 at level 2.
				if (value > 0 && levelInfos.Count >= value) {
					damagePerShot = m_damagePerShot;
					accuracy = m_accuracy;
					speed = m_speed;
					recoilControl = m_recoilControl;
					clip = m_clip;

					for (int i=0; i<value; i++) {
						if (i > levelInfos.Count-1) break; // 업글보유 최대치
						damagePerShot += levelInfos[i].m_damagePerShot;
						accuracy += levelInfos[i].m_accuracy;
						speed += levelInfos[i].m_speed;
						recoilControl += levelInfos[i].m_recoilControl;
						clip += levelInfos[i].m_clip;
					}
					
					// The derived fire and spread values depend on the stats just rebuilt, so they
					// are recomputed here.
					Init();
				}
			}
			get {
				return _upgradeLevel.val;
			}
		}
		
		[System.Serializable]
		public class LevelInfo {
			public int m_damagePerShot; 
			public int m_accuracy; 
			public int m_speed; 
			public int m_recoilControl; 
			public int m_clip; 
			public int m_gold; 
			public int m_cash; 
		}
		
		/// <summary>
		/// Entry i holds the bonus for reaching level i+1; the upgradeLevel setter adds entries
		/// cumulatively from index 0.
		/// </summary>
		public List<LevelInfo> levelInfos;
		
		public void ResetLevelInfos() {
			if (levelInfos == null) levelInfos = new List<LevelInfo>();
			levelInfos.Clear();
		}
		
		/// <summary>
		/// levelInfos must already exist, either serialized or created by ResetLevelInfos.
		/// </summary>
		public LevelInfo AddLevelInfo(int damagePerShot, int accuracy, int speed, int recoilControl, int clip, int gold, int cash) {
			
			LevelInfo info = new LevelInfo();
			info.m_damagePerShot = damagePerShot;
			info.m_accuracy = accuracy;
			info.m_speed = speed;
			info.m_recoilControl = recoilControl;
			info.m_clip = clip;
			info.m_gold = gold;
			info.m_cash = cash;
			
			levelInfos.Add(info);
			
			return info;
		}

		void Awake ()
		{
			Init ();
		}
		
		void Init() {
			
			// At speed 600: (599)/1500+1 = 1 shot per 1/(600/60) = 0.1 s. At speed 3000: 2 shots
			// per 0.04 s slot, so rates above 1500 fire several rounds per slot.
			if (speed > 1) {
				m_sameTimeShotCount = (speed - 1) / 1500 + 1;
				m_timeBetweenBullets = 1.0f / (speed / 60.0f) * m_sameTimeShotCount;
			} else {
				m_sameTimeShotCount = 1;
				m_timeBetweenBullets = 0;
			}
    
			// Accuracy 30 gives a minimum spread of 70*0.0001 = 0.007; recoil control 30 adds
			// 70*0.0003 = 0.021, for a maximum of 0.028.
			m_minShotRandomRange = ((100 - accuracy) * 0.0001f);
			m_maxShotRandomRange = m_minShotRandomRange + ((100 - recoilControl) * 0.0003f);
			
			// Recoil control 30 gives decRecoil 1.0, so the spread shrinks from maximum to minimum
			// over 1 s after a shot; higher control gives faster recovery.
			float decRecoil = 0.3f + ((100 - recoilControl) * 0.01f);
			m_decRecoilReturn = 1 / decRecoil;
		}
		
		/// <summary>
		/// Gets a clone instance of a upgraded level
		/// </summary>
		public WeaponInfo GetUpLevelInfo(int upgradeLevel) {
			// MemberwiseClone is shallow, so the copy shares the levelInfos list. The stat fields
			// and overrides are copied, so upgrading the copy leaves this object's stats alone.
			WeaponInfo wInfo = (WeaponInfo)this.MemberwiseClone();
			wInfo.upgradeLevel = upgradeLevel;
			return wInfo;
		}
		
	}
	
}
