/*
 * Runs a shooter's weapon each frame. Proc reads input for the player, or the externally set
 * trigger for other kinds. It blocks firing while a reload or weapon switch coroutine holds
 * m_isWating, starts reloads when the clip is empty, and calls Shoot at a rate limited by a
 * cooldown and by fixed time slots. Shoot spends ammo and builds the ray (a randomly jittered
 * screen point for the player, muzzle toward m_aimDerctionPoint otherwise). It then runs
 * GenericShooter effects and hitscan damage. Init must run first; its LoadGun call sets m_wInfo
 * and genericShooter, which nearly every method reads.
 */
using UnityEngine;
using System.Collections;
using System;

namespace ZombieSlayer
{
	/// <summary>
	/// Drives firing, reloading, bomb throws and weapon switching, both for the player (kind 0) and
	/// for the squad's soldiers.
	/// </summary>
	public class WeaponShooting : MonoBehaviour {
		
		[HideInInspector]
		public int m_soldierKind; // 0:player, 1:monster
		[HideInInspector]
		public WeaponInfo m_wInfo;
		
		private WaitForSeconds m_wait001 = new WaitForSeconds(0.01f);
		private WaitForSeconds m_wait002 = new WaitForSeconds(0.02f);
		private WaitForSeconds m_wait01 = new WaitForSeconds(0.1f);
		private WaitForSeconds m_wait03 = new WaitForSeconds(0.3f);
		private WaitForSeconds m_wait05 = new WaitForSeconds(0.5f);

		[HideInInspector]
		public GenericShooter genericShooter;
		[HideInInspector]
		public GameObject[] m_gunPrefabs;
		
		/// <summary> 현재 소유한 무기들 카테고리, 아이템, 사용횟수, 유효횟수 </summary>
		[HideInInspector]
		public EquipedWeapons.Item[] m_equipedWeapons; 
		[HideInInspector]
		public EquipedWeapons.Item m_equipedWeapon;

		[HideInInspector]
		public float m_volume;
		[HideInInspector]
		public GameObject[] m_bombs;
		/// <summary>
		/// Stored through _bombRemain.val.
		/// </summary>
		public int m_bombRemain {
			set {
				_bombRemain.val = value;
			}
			get {
				return _bombRemain.val;
			}
		}
		private Secure1.int1 _bombRemain;
		
		/// <summary>
		/// Shots fired since the trigger was last released. Shoot refuses further shots once this
		/// reaches m_consecutiveShot (when that is above 0), e.g. 3 gives a three-round burst per
		/// trigger pull.
		/// </summary>
		private int m_consecutiveShotCount;
		[HideInInspector]
		public GameObject m_selectedGun;
		/// <summary>
		/// Seconds since the last shot. Shoot zeroes it and Proc advances it; it drives the
		/// m_waitNextShot cooldown and the aim-spread recovery.
		/// </summary>
		private float m_lastShotTimer;
		private Ray  m_shootRay = new Ray();
		private RaycastHit m_shootHit;
		/// <summary>
		/// Spread as a fraction of screen height, refreshed every player frame by
		/// SetRandomAimPointer.
		/// </summary>
		private float m_randomRange;
		private float m_ShootTime;
		
		/// <summary>
		/// Index of the last Time.time slot in which a burst fired; LoadGun resets it to 0.
		/// </summary>
		private int m_shootMultiple;
		
		private GameObject m_bomb;
		/// <summary>
		/// Starts at 100 in Awake so the first bomb is not held back by the one-second throw
		/// cooldown.
		/// </summary>
		private float m_bombTimer;
		/// <summary>
		/// Damage per ray, i.e. damagePerShot split across pellets, computed in LoadGun.
		/// </summary>
		private int m_damage;
		/// <summary>
		/// One instantiated gun per equipped slot, created lazily by LoadGun and reused on later
		/// switches.
		/// </summary>
		private GameObject[] m_guns;
		
		[HideInInspector]
		public Vector3 m_aimDerctionPoint;
		[HideInInspector]
		public bool m_isTriger;
		[HideInInspector]
		public bool m_isWating;
		[HideInInspector]
		public bool m_onFire;
		
		/// <summary>
		/// Static, so every instance shares the mask the most recent Init wrote; raycasts hit only
		/// these four layers.
		/// </summary>
		public static int m_layermask;
		
		void Awake() {
			m_bombRemain = 0;
			m_consecutiveShotCount = 0;
			m_bombTimer = 100;
		}
		
		public Transform gunEnd {
			get {
				return genericShooter.m_muzzle;
			}
		}
		
		public bool isReloading {
			get {
				return genericShooter.m_isReloading;
			}
		}

		/// <summary>
		/// equipedWeapons must be non-empty, because LoadGun indexes it with the current slot (0 at
		/// first). Clips are filled before LoadGun so its UI call shows loaded counts. Each call
		/// adds another set of UI handlers to the four events.
		/// </summary>
		public void Init(EquipedWeapons.Item[] equipedWeapons, int soldierKind) {
			m_soldierKind = soldierKind;
			m_equipedWeapons = equipedWeapons;
			
			m_shootRay = new Ray();
			
			foreach(EquipedWeapons.Item equipedWeapon in equipedWeapons) {
				equipedWeapon.play.Init();
				ResetAmmo(equipedWeapon, equipedWeapon.oWeapon.wInfo.clip);
			}
			m_guns = new GameObject[m_equipedWeapons.Length];
			LoadGun();
			
			if (m_soldierKind == 0)	{
				LoadBomb(PersistentData.ownedBombCount);
				ShowMobileUI.SetRemainBomb(m_bombRemain);
			}
			
			m_layermask = (1<<LayerMask.NameToLayer("Structure"))|(1<<LayerMask.NameToLayer("Floor"))
						|(1<<LayerMask.NameToLayer("EnemyHead"))|(1<<LayerMask.NameToLayer("EnemyBody"));
			
			
			onSwitchWeapon += () => { ShowMobileUI.ShowPlayData(); };
			onThrowBomb += () => { ShowMobileUI.ShowPlayData(); };
			onShoot += () => { ShowMobileUI.ShowPlayData(); };
			onReload += () => { ShowMobileUI.ShowPlayData(); };
		}
		
		void Update ()
		{
			Proc (Time.deltaTime);
		}
		
		public delegate void OnShoot();
		public event OnShoot onShoot;
		
		public delegate void OnReload();
		public event OnReload onReload;
		
		/// <summary>
		/// The player's checks run in priority order. A bomb throw goes first and is allowed even
		/// during reload or switch. Then comes the busy check, then weapon switch, then manual
		/// reload, then the trigger state, then automatic reload.
		/// </summary>
		private void Proc(float deltaTime) {
			
			var curTime = Time.time;
			m_lastShotTimer += deltaTime;
			m_bombTimer += deltaTime;
			
			bool isFire1 = false;
			bool isFire2 = false;
			bool isBomb = false;
			bool isReload = false;
			bool isWeapon = false;
			
			if (m_soldierKind.Equals(0)) {
				SetRandomAimPointer();
				
				if (MainManager1.isMobile || MainManager1.isMobileTestPC) {
					isFire1 = MobileInputUI.isFire1;
					isFire2 = MobileInputUI.isFire2;
					isReload = MobileInputUI.isReload;
					isBomb = MobileInputUI.isBomb;
					isWeapon = MobileInputUI.isWeapon;
				}
				else {
					isFire1 = Input.GetButton("Fire1");
					isFire2 = isFire1;
					isReload = Input.GetButton("Fire2");
					isBomb = Input.GetKeyDown(KeyCode.B);
					isWeapon = Input.GetKeyDown(KeyCode.W);
				}
				
				if (isBomb) {
					ThrowBomb(AimMove.position);
					return;
				}
				
				if (IsExclusiveWorking()) {
					return;
				}
				
				if (isWeapon) {
					StartCoroutine(SwitchWeapon());
					return;
				}
				
				// A manual reload only happens when the clip is not full; if clip and reserve are
				// both empty, CheckEmptyShot plays an empty click instead.
				if (isReload && m_equipedWeapon.play.ammoRemain < m_wInfo.clip) {
					if (CheckEmptyShot()) {
						return;
					}
					ReloadGun();
					return;
				}
				
				if (isFire1 || isFire2) {
					m_isTriger = true;
				} else {
					m_isTriger = false;
					emptyShooted = false;
				}
				
				// An automatic reload needs reserve ammo; with none left, the trigger path reaches
				// CheckEmptyShot instead.
				if (m_equipedWeapon.play.ammoRemain <= 0 && m_equipedWeapon.oWeapon.ammo > 0 && !m_isWating) {
					ReloadGun();
					return;
				}
			}else{

				// For other kinds, Proc never sets m_isTriger; it is read as set elsewhere, and
				// ReloadGun clears it. Their reloads ignore reserve ammo.
				if(IsExclusiveWorking()) {
					return;
				}
				
				if (m_equipedWeapon.play.ammoRemain <= 0 && !m_isWating) {
					ReloadGun();
					return;	
				}
			}
			
			if (m_isTriger) {
				
				if (m_soldierKind.Equals(0) && CheckEmptyShot()) {//플레이어모드라면 체크
					return;
				}
				
				if (m_lastShotTimer < m_wInfo.m_waitNextShot) {
					return;
				}
				
				// Slot limiting: with an interval of 0.1 and Time.time 12.34, the slot is 123; a
				// burst fires only if 123 exceeds the last fired slot. This caps bursts per second
				// independently of frame rate.
				if (m_wInfo.m_timeBetweenBullets > 0) {
					int multiple = (int)(curTime / m_wInfo.m_timeBetweenBullets);
					if (multiple <= m_shootMultiple) {	
						return;
					} 
					
					m_shootMultiple = multiple;
				}
				
				int loopCount = m_wInfo.m_sameTimeShotCount;
				// The loop stops as soon as the clip empties, so the last burst may fire fewer
				// than m_sameTimeShotCount rounds.
				for (int i=0; i<loopCount; i++) {
					Shoot();	
					if (m_equipedWeapon.play.ammoRemain <= 0) break;
				}
				
				if (onShoot != null) onShoot();
				
				m_onFire = true;			
			} else if (m_onFire) {
				m_onFire = false;
				genericShooter.StopEffects();
				m_consecutiveShotCount = 0;
			}
		}
		
		/// <summary>
		/// Makes the empty click play once per trigger hold; it is cleared on trigger release or
		/// when ammo is available again.
		/// </summary>
		private bool emptyShooted;
		
		/// <summary>
		/// 총을 발사한다
		/// </summary>
		/// <returns>실제로 잘 발사했는지의 결과를 반환</returns>
		public bool Shoot() {
			
			if (PlayerHealth.m_isDead) {
				return false;
			}
			
			if (Time.timeScale == 0) {
				return false;
			}
			
			if (m_equipedWeapon.play.ammoRemain < 1) { //발사 못함 
				return false;
			}
			
			if (m_isWating) {
				return false;
			}
			
			// Enforces the burst limit described on m_consecutiveShotCount.
			if (m_wInfo.m_consecutiveShot > 0 && 
				m_consecutiveShotCount > m_wInfo.m_consecutiveShot-1) {
				return false;
			}
			
			m_lastShotTimer = 0;
			
			m_equipedWeapon.play.ammoRemain--;
			m_consecutiveShotCount++;
			
			float range = m_wInfo.m_range;
			
			if (m_soldierKind.Equals(0)) {
				m_aimDerctionPoint = AimMove.position;
				// Only single-projectile player shots get screen jitter; multi-pellet weapons get
				// their spread in ShootRayShotgun instead. Example: height 1080 and range 0.028
				// give randomWidth 30. The int overload of Random.Range then yields offsets from
				// -30 to 29 pixels.
				if (m_wInfo.m_projectileCount < 2) {
					int randomWidth = (int)(Screen.height*m_randomRange);
					float x = UnityEngine.Random.Range(-randomWidth, randomWidth); //좌우 에임 포인트를 이동합니다
					float y = UnityEngine.Random.Range(-randomWidth, randomWidth); //상하 에임 포인트를 이동합니다
					m_aimDerctionPoint = AimMove.position + new Vector3(x, y, 0);
				}
				m_shootRay = Camera.main.ScreenPointToRay(m_aimDerctionPoint);
			}else{
				// m_aimDerctionPoint must already hold a world-space target set by the caller; the
				// ray runs from the muzzle toward it.
				var start = gunEnd.position;
				var end = m_aimDerctionPoint;
				var shootDirection = (end - start).normalized;
				m_shootRay.origin = start;
				m_shootRay.direction = shootDirection;
				Debug.DrawRay(start, shootDirection*range, Color.red, 0.2f);
			}

			genericShooter.ShootEffects(m_equipedWeapon.play.ammoRemain, m_shootRay.direction);
			
			// Grenade and rocket shots do no raycast here; only ShootEffects runs for them.
			if (m_wInfo.m_projectileType.Equals(WeaponInfo.ProjectileTypeEnum.grenade)) {
				return true;
			} else if (m_wInfo.m_projectileType.Equals(WeaponInfo.ProjectileTypeEnum.rocket)) {
			}else{
				if (m_wInfo.m_projectileCount > 1) {
					ShootRayShotgun();									
				}else{
					ShootRay(m_shootRay, range);
				}
			}

			return true;
		}
		
		/// <summary>
		/// hitSection ends up as "head1", "body1" or "structure" on a hit and stays empty on a
		/// miss; ShootLineEffects receives it together with gunLineCount.
		/// </summary>
		private void ShootRay(Ray shootRay, float range, int gunLineCount=0) {
			
			string hitSection = string.Empty;
			bool isHeadshot = false;
			
			// Perform the raycast against gameobjects on the shootable layer and if it hits something...
			EnemyHealth enemyHealth = null;
			if (Physics.Raycast (shootRay, out m_shootHit, m_wInfo.m_range, m_layermask)) {
				enemyHealth = m_shootHit.collider.GetComponentInParent<EnemyHealth>();
				if (enemyHealth != null) {
					enemyHealth.HitArea(m_shootHit, out isHeadshot);
					if (isHeadshot) {
						hitSection = "head1";
					}else{
						hitSection = "body1";
					}
				}else{
					hitSection = "structure";
				}
			}
			
			//shootRay.origin에서 타격지점까지 레이를 그리게 된다
			genericShooter.ShootLineEffects(shootRay, m_shootHit, hitSection, gunLineCount); 
			
			// Check if the ray hit something...
			if (enemyHealth != null) {
				// ... the enemy should take damage...
				enemyHealth.TakeDamage(m_damage, m_shootHit, shootRay, m_soldierKind, isHeadshot);  
			}
			
		}
		
		/// <summary>
		/// Each pellet starts at the muzzle and is nudged along this object's up and right axes by
		/// up to ±spreadAim (0.02 by default, about 1.1 degrees). gunLineCount numbers the pellets
		/// for the line effects, and each pellet deals m_damage separately.
		/// </summary>
		private void ShootRayShotgun() {
			
			float range = m_wInfo.m_range;
			
			int projectileCount = m_wInfo.m_projectileCount;
			float spreadAim = m_wInfo.m_spreadAim;
			Vector3 direction = m_shootRay.direction;
			Vector3 upward = transform.up;
			Vector3 rightward = transform.right;
			
			int gunLineCount=0;
			for (int i=0; i<projectileCount; i++) {
				Vector3 pelletDirection = direction;
				pelletDirection += UnityEngine.Random.Range(-spreadAim, spreadAim) * upward 
								+ UnityEngine.Random.Range(-spreadAim, spreadAim) * rightward;
				
				Ray laserShootRay = new Ray(gunEnd.position, pelletDirection);
				
				ShootRay(laserShootRay, range, gunLineCount);
				
				gunLineCount++;
			}
		}

		/// <summary>
		/// Spread decays linearly from the maximum right after a shot to the minimum. With
		/// decRecoilReturn 1 and min/max 0.007/0.028, the spread is 0.028 at 0 s, 0.0175 at 0.5 s
		/// and 0.007 from 1 s on. Without an AimPointer, m_randomRange keeps its previous value.
		/// </summary>
		public void SetRandomAimPointer() {
			if (AimPointer.instance == null) return;
			
			float randomTimeFactor = Mathf.Max(1.0f - m_lastShotTimer * m_wInfo.m_decRecoilReturn, 0);
			
			m_randomRange = (m_wInfo.m_maxShotRandomRange - m_wInfo.m_minShotRandomRange) * randomTimeFactor + m_wInfo.m_minShotRandomRange;
			
			AimPointer.ExpendAim(m_randomRange);
		}
		
		public delegate void OnThrowBomb();
		public event OnThrowBomb onThrowBomb;
		
		/// <summary>
		/// destPoint is a screen position. A throw needs a bomb left, at least one second since the
		/// last throw and an unpaused game.
		/// </summary>
		public void ThrowBomb(Vector3 destPoint)
		{
			if (m_bombRemain < 1) {
				return;	
			}
			
			if (m_bombTimer < 1 || Time.timeScale == 0) {
				return;
			}
			
			StartCoroutine(ProcThrowBomb(destPoint));
		}
		
		/// <summary>
		/// LoadBomb must have run so that m_bomb is set; Init does this only for the player. The
		/// bomb starts at this object's position with the throw force from its own WeaponInfo. Both
		/// the saved count and m_bombRemain drop by one.
		/// </summary>
		IEnumerator ProcThrowBomb(Vector3 destPoint)
		{
			m_bombTimer = 0;
			
			Ray shootRay = Camera.main.ScreenPointToRay(destPoint);
			
			Transform bomb  = Instantiate (m_bomb).GetComponent<Transform>();
			WeaponInfo wInfo = bomb.GetComponent<WeaponInfo>();
			ThrowProjectile(bomb, transform.position, shootRay.direction, wInfo.m_throwForce);
			
			PersistentData.ownedBombCount--;
			PersistentData.SaveBasicData();
			m_bombRemain--;
			
			if (onThrowBomb != null) onThrowBomb();
			yield return m_wait01;
		}
		
		/// <summary>
		/// The y component is doubled and clamped to at least 0 before normalizing, so throws arc
		/// upward and never aim down. Example: (0,0.3,0.95) becomes about (0,0.53,0.85), and
		/// (0,-0.2,0.98) becomes (0,0,1). The projectile needs a Rigidbody in its children and an
		/// Explosion on its root.
		/// </summary>
		public static void ThrowProjectile(Transform projectile, Vector3 position, Vector3 direction, float force) {
			//방향
			var normalizedDirection = direction;	
			normalizedDirection = new Vector3(normalizedDirection.x, Mathf.Max(normalizedDirection.y*2f, 0f),normalizedDirection.z).normalized;		
			var rotation = Quaternion.LookRotation(normalizedDirection);
			
			var velocity = normalizedDirection*force;
	
			projectile.position = position;
			projectile.rotation = rotation;
			Rigidbody rb = projectile.GetComponentInChildren<Rigidbody>();
			rb.velocity = velocity;	
			Explosion explosion = projectile.GetComponent<Explosion>();
			explosion.m_isDestroyable = true;
			explosion.Launch();
		}
		
		/// <summary>
		/// StartCoroutine runs the coroutine up to its first yield immediately, so m_isWating is
		/// already true when this returns and the next frame is blocked.
		/// </summary>
		public void ReloadGun() {
			m_isTriger = false;
			genericShooter.StopEffects();
			if (m_soldierKind.Equals(0)) {
				StartCoroutine(CoGunReloadPlayer());
			} else {
				StartCoroutine(CoGunReloadSoldier());
			}
		}
		
		private IEnumerator CoGunReloadPlayer() {
			
			m_isWating = true;
			yield return m_wait03;
			// The 0.3 s already waited is subtracted, e.g. m_waitForReload 3 gives 0.3 s plus a
			// 2.7 s reload effect.
			float wait = m_wInfo.m_waitForReload - 0.3f;
			wait = Mathf.Max(wait, 0f);
			yield return genericShooter.ReloadEffect(m_equipedWeapon.play.ammoRemain, m_equipedWeapon.oWeapon.ammo, wait);
			ResetAmmo(m_equipedWeapon, m_wInfo.clip);
			m_isWating = false;
			
			//UI-노티
			if (onReload != null) onReload();
		}
		
		private IEnumerator CoGunReloadSoldier() {
			m_isWating = true;
			yield return m_wait03;
			
			yield return m_wait05;
			// 0.3+0.5+0.1 s of fixed waits plus this remainder keep the total at m_waitForReload,
			// with a floor of 0.9 s.
			float wait = m_wInfo.m_waitForReload-0.9f;
			wait = Mathf.Max(wait, 0f);
			yield return new WaitForSeconds(wait);
			
			yield return m_wait01;
			ResetAmmo(m_equipedWeapon, m_wInfo.clip);
			m_isWating = false;
		}
		
		/// <summary>
		/// Returns true only for the player when clip and reserve are both empty; the click counts
		/// as a consecutive shot.
		/// </summary>
		private bool CheckEmptyShot() {
			
			if (!m_soldierKind.Equals(0)) {
				return false;
			}
			
			if (m_equipedWeapon.play.ammoRemain < 1 && m_equipedWeapon.oWeapon.ammo < 1) {
				//이미 empty shooting 이라면 재 호출하지 않음
				if (emptyShooted) {
					return true;
				}
				
				genericShooter.StopEffects();
				m_consecutiveShotCount++;
				genericShooter.EmptyShot();
				
				emptyShooted = true;
				return true;
			} else {
				emptyShooted = false;
			}
			
			return false;
		}
		
		/// <summary>
		/// For the player, rounds left in the clip return to the reserve first, then min(clip size,
		/// reserve) is loaded. Example: clip 30, 5 left, reserve 20 gives reserve 25, then 25
		/// loaded and reserve 0. Other kinds are refilled to shootLimit with no reserve involved.
		/// </summary>
		public void ResetAmmo(EquipedWeapons.Item item, int shootLimit) {
			
			//몬스터가 들고 있는 총
			if (!m_soldierKind.Equals(0)) {
				item.play.ammoRemain = shootLimit;
				return;
			}
			
			item.oWeapon.ammo += item.play.ammoRemain;
			
			int loadAmmo = Mathf.Min(shootLimit, item.oWeapon.ammo);
			item.oWeapon.ammo -= loadAmmo;
			
			if (!Phases.m_selectedPhase.isBonus && !TutorialManager.isTutorial) {
				ItemManager.ownedWeapons.Modify(item.oWeapon);
			}

			item.play.ammoRemain = loadAmmo;
		}

		public delegate void OnSwitchWeapon();
		public event OnSwitchWeapon onSwitchWeapon;
		
		/// <summary>
		/// Moves to the next slot, wrapping to 0 after the last, and blocks firing for 0.5 s; it
		/// does nothing if a reload or switch is already running.
		/// </summary>
		public IEnumerator SwitchWeapon() {
			
			if (m_isWating) {
				yield break;
			}
			
			m_isWating = true;
		
			m_selectedWeaponIndex++;
			
			if (m_selectedWeaponIndex > m_equipedWeapons.Length-1) {
				m_selectedWeaponIndex = 0;
			}
			
			//이펙트 해제
			if (m_selectedGun != null) {
				m_selectedGun.SetActive(false);	
			}
			
			LoadGun();
			
			genericShooter.SwitchWeaponEffect();
			
			yield return m_wait05;
			m_isWating = false;
			
			if (onSwitchWeapon != null) onSwitchWeapon();
		}
		
		private bool m_isGunSelecting;
		
		private float m_rotateStartTime;
		
		private int m_selectedWeaponIndex;
		
		/// <summary>
		/// A cached gun is reactivated and its upgrade level reapplied, which recomputes its stats.
		/// A new gun is instantiated: under the main camera for the player, unparented otherwise
		/// with its body objects hidden. GenericShooter.Init runs only on first creation.
		/// </summary>
		public void LoadGun() {
			
			m_selectedGun = m_guns[m_selectedWeaponIndex];
			m_equipedWeapon = m_equipedWeapons[m_selectedWeaponIndex];
			
			if (m_selectedGun) {
				//이미 인게임에 생성되어 있다면 
				m_wInfo = m_selectedGun.GetComponentInChildren<WeaponInfo>();
				m_wInfo.upgradeLevel = m_equipedWeapon.oWeapon.upgradeLevel;
				genericShooter = m_selectedGun.GetComponentInChildren<GenericShooter>();
				
				m_selectedGun.SetActive(true);
			} else {
				GameObject go;
				GameObject orgGo = m_equipedWeapon.oWeapon.gObject;
				if (m_soldierKind == 0) {
					go = Instantiate(orgGo, Camera.main.transform);
				} else {
					go = Instantiate(orgGo);
				}
				
				//인게임에 생성 시키고 변수에 할당
				m_guns[m_selectedWeaponIndex] = go;
				m_selectedGun = m_guns[m_selectedWeaponIndex];		
				m_wInfo = m_selectedGun.GetComponentInChildren<WeaponInfo>();
				m_wInfo.upgradeLevel = m_equipedWeapon.oWeapon.upgradeLevel;
				genericShooter = m_selectedGun.GetComponentInChildren<GenericShooter>();
				genericShooter.Init(m_soldierKind, m_wInfo);
				
				if (!m_soldierKind.Equals(0)) {
					for (int i=0; i<genericShooter.m_bodyObjects.Length; i++) {
						genericShooter.m_bodyObjects[i].SetActive(false);
					}
				}
			}
			
			m_shootMultiple = 0;
			// Rounded up, e.g. 80 damage over 8 pellets gives 10 each, and 10 over 3 pellets gives
			// 4 each.
			m_damage = Mathf.CeilToInt((float) m_wInfo.damagePerShot / m_wInfo.m_projectileCount);
			
			
			//플레이어 모드 일 때만
			if (m_soldierKind.Equals(0)){
				ShowMobileUI.SetSelectedWeapon(m_wInfo.m_ImageWhite, m_wInfo.m_lable);
				ShowMobileUI.SetBullet(m_equipedWeapon.play.ammoRemain, m_equipedWeapon.oWeapon.ammo);
				AimPointer.SetAimPointer(m_wInfo.m_aimPointType);
			}
			
			ShowMobileUI.ShowPlayData();
		}
		
		/// <summary>
		/// Loads the bomb prefab from Resources under Prefabs/Weapons; the list currently holds a
		/// single name.
		/// </summary>
		public void LoadBomb(int bombCount) {

			string[] bpaths = new string[]{
				"Bomb"}
			;
			
			int maxBomb = bpaths.Length;
			m_bombs = new GameObject[maxBomb];
			
			for (int i=0; i<maxBomb; i++) {
				m_bombs[i] = Resources.Load("Prefabs/Weapons/"+bpaths[i]) as GameObject;
			}
			
			m_bomb = m_bombs[0]; // 현재 Bomb은 하나뿐
			m_bombRemain = bombCount;
		}

        /// <summary>
        /// True while a reload or weapon-switch coroutine holds m_isWating, or while
        /// m_isGunSelecting is set.
        /// </summary>
        public bool IsExclusiveWorking() {
			if (m_isGunSelecting) {
				return true;	
			}
			
			if (m_isWating) {
				return true;	
			}
			
			return false;
		}
	}

}
