/*
 * Tracks one zombie's health, turns raycast hits into damage, and drives its floating health bar
 * and its headshot and critical markers. Awake measures the head and body colliders relative to
 * the object and hides the UI, and Start scales starting health by the selected phase's rate and
 * moves the bar onto the shared enemy canvas. The hit overload of TakeDamage applies the headshot
 * and critical multipliers and reports score and combo to EnemyManager. It then calls the plain
 * TakeDamage, HitForward and ProcHealthUI in that order. At zero health Death removes the zombie
 * from EnemyManager.m_enemys, reports the kill and destroys the object seven seconds later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZombieSlayer
{
    public class EnemyHealth : MonoBehaviour
    {
        public int m_startingHealth = 100;                            // The amount of health the zombie starts the game with.
        /// <summary>
        /// Passed to EnemyManager.EnemyDeath when the zombie dies.
        /// </summary>
        public int m_scoreValue = 100;
        /// <summary>
        /// Any collider listed here makes HitArea report a headshot. SetBounds takes the top of the
        /// zombie from these, and ShowHealthUI anchors the bar on element 0, so at least one entry
        /// is needed.
        /// </summary>
        public Collider[] m_headCollider;
        /// <summary>
        /// Gives the bottom and the horizontal spread of the zombie in SetBounds.
        /// </summary>
        public Collider[] m_bodyCollider;
        /// <summary>
        /// Damage multiplier for headshots, truncated to int: 40 × 3.5 = 140.
        /// </summary>
        public float m_HeadShotRate = 3.5f;
        public bool m_IsRotateByHit = true;

        /// <summary>
        /// Set by Death; once true, both TakeDamage overloads return before changing anything.
        /// </summary>
        [HideInInspector] public bool m_isDead;

        /// <summary>
        /// Each value is stored in a wrapper field and read or written only through its `.val`, via
        /// the properties below.
        /// </summary>
        private Secure1.int1 _maxHealth;
        private Secure1.int1 _currentHealth;
        private Secure1.float1 _healthRate;
        private Secure1.int1 _criticalChance;

        private int m_maxHealth { set { _maxHealth.val = value; } get { return _maxHealth.val; } }
        private int currentHealth { set { _currentHealth.val = value; } get { return _currentHealth.val; } }
        private float m_healthRate { set { _healthRate.val = value; } get { return _healthRate.val; } }
        private int m_criticalChance { set { _criticalChance.val = value; } get { return _criticalChance.val; } }

        Rigidbody rb;
        [HideInInspector] public NavMeshAgent m_nav;
        [HideInInspector] public EnemyAnim m_enemyAnim;

        //项胫前方生命
        public Transform m_ZombieHealthCanvas;
        private Slider m_zombieHealthSlider;
        /// <summary>
        /// Moved under GamePlayManager.m_canvasEnemy in Start, so it is no longer a child of the
        /// zombie and OnDestroy has to destroy it separately.
        /// </summary>
        private Transform m_healthUI;

        void Awake()
        {
            // Runs first, so the bounds are measured in the pose and position the zombie has when
            // it spawns.
            SetBounds();

            rb = GetComponent<Rigidbody>();
            m_nav = GetComponentInChildren<NavMeshAgent>();
            m_enemyAnim = GetComponent<EnemyAnim>();

            m_healthUI = m_ZombieHealthCanvas.Find("HealthUI");
            m_ZombieHealthCanvas.gameObject.SetActive(false);

            // Passing true also finds the slider while it is inactive; it stays hidden until the
            // first hit.
            m_zombieHealthSlider = m_healthUI.gameObject.GetComponentInChildren<Slider>(true);
            m_zombieHealthSlider.gameObject.SetActive(false);

        }
        // Use this for initialization
        void Start()
        {
            // A rate of 1 keeps m_startingHealth unchanged when no phase is selected.
            m_healthRate = 1;
            if (Phases.m_selectedPhase != null)
            {
                m_healthRate = Phases.m_selectedPhase.m_healthRate;
            }

            if (GamePlayManager.m_canvasEnemy != null)
            {
                m_healthUI.SetParent(GamePlayManager.m_canvasEnemy.transform);
            }

            // Truncated to int: a starting health of 100 with a rate of 1.5 gives 150, and 120 ×
            // 0.75 gives 90.
            m_maxHealth = (int)(m_startingHealth * m_healthRate);
            currentHealth = m_maxHealth;
            m_zombieHealthSlider.maxValue = m_maxHealth;
            m_zombieHealthSlider.value = currentHealth;

            m_criticalChance = 10;

            // These waits are created once here and reused by every coroutine below.
            wait002 = new WaitForSeconds(0.02f);
            wait005 = new WaitForSeconds(0.05f);
            wait01 = new WaitForSeconds(0.1f);
        }

        private float centerY;
        private float centerX;
        private Vector3 position { get { return transform.position; } }
        /// <summary>
        /// Offsets come from SetBounds. The x offset is also used for z, so the box is square in
        /// plan.
        /// </summary>
        public Vector3 center { get { return position + new Vector3(centerX, centerY, centerX); } }

        public Vector3 maxExtents { get { return position + new Vector3(maxX, maxY, maxX); } }

        public Vector3 minExtents { get { return position + new Vector3(minX, minY, minX); } }

        /// <summary>
        /// The sentinel values let the first collider always replace them. With empty collider
        /// arrays they stay at ±99999.
        /// </summary>
        private float maxY = -99999;
        private float minY = 99999;

        private float maxX = -99999;
        private float minX = 99999;

        /// <summary>
        /// Bounds are stored as offsets from transform.position. For example, a body collider
        /// centred at y 0.9 with extent 0.9 gives minY 0, and a head collider at y 1.7 with extent
        /// 0.15 gives maxY 1.85. That makes centerY 0.925.
        /// </summary>
        void SetBounds()
        {
            foreach (Collider col in m_headCollider)
            {
                Vector3 p = col.bounds.center - position;
                maxY = Mathf.Max(maxY, p.y + col.bounds.extents.y);
            }
            foreach (Collider col in m_bodyCollider)
            {
                Vector3 p = col.bounds.center - position;
                minY = Mathf.Min(minY, p.y - col.bounds.extents.y);
                maxX = Mathf.Max(maxX, p.x + col.bounds.extents.x);
                minX = Mathf.Min(minX, p.x - col.bounds.extents.x);
            }

            centerY = (maxY + minY) * 0.5f;
            centerX = (maxX + minX) * 0.5f;
        }

        /// <summary>
        /// Scans every head collider without stopping early. isHeadShot ends true if the hit
        /// collider matches any of them.
        /// </summary>
        public void HitArea(RaycastHit hit, out bool isHeadShot)
        {
            isHeadShot = false;
            for (int i = 0; i < m_headCollider.Length; i++)
            {
                if (hit.collider == m_headCollider[i])
                {
                    isHeadShot = true;
                }
            }
        }


        /// <summary>
        /// The headshot multiplier is applied first, then the critical one. A headshot of 40
        /// becomes 140, a critical triples it to 420, and the cap brings it to 400. The Max keeps
        /// large hits from shrinking: 500 becomes 1500, is capped to 400, and the Max restores 500.
        /// </summary>
        public void TakeDamage(int amount, RaycastHit hit, Ray ray, int soldierKind, bool isHeadShot = false)
        {
            if (isHeadShot)
            {
                amount = (int)(amount * m_HeadShotRate);
            }

            if (m_isDead)
            {
                return;
            }

            bool isCritical = false;
            if (soldierKind == 0)
            {
                // Range(0, 101) on ints yields 0 to 100, so a chance of 10 succeeds on 11 of 101
                // values.
                int criRdValue = Random.Range(0, 101);
                if (criRdValue <= m_criticalChance)
                {
                    isCritical = true;
                }
                if (isCritical)
                {
                    int damage = amount * 3;
                    damage = Mathf.Min(damage, 400);
                    amount = Mathf.Max(damage, amount);
                }
            }

            // Both stay 0 unless GamePlayManager.m_preDoneLevel is below 1. They feed the combo
            // count and the cash label on the headshot marker.
            var headShotPoint = 0;
            var headShotCash = 0;
            if (isHeadShot)
            {
                // Five percent of the final damage, with a minimum of 2: 140 gives 7, and 30 gives
                // 1, raised to 2.
                int addPoint = (int)(amount*0.05f);
                addPoint = Mathf.Max(addPoint, 2);
                EnemyManager.AddEndlessScore(addPoint);

                if (GamePlayManager.m_preDoneLevel < 1)
                {
                    headShotPoint = addPoint;
                    headShotCash = headShotPoint;
                }
                EnemyManager.AddHeadShotPoint(headShotPoint, headShotCash);
            }
            else if (soldierKind == 0)
            {
                EnemyManager.ResetComboPoint();
            }

            // Damage is applied before the hit reaction. A killing hit has already set m_isDead by
            // the check below, so no hit animation plays on it.
            TakeDamage(amount, ray);
            HitForward(ray);
            ProcHealthUI(headShotPoint, headShotCash, isHeadShot, isCritical, soldierKind);

            if (!m_isDead)
            {
                //向左，向右，向前
                int hitDir = 0;
                // The hit offset is rotated into a frame that faces the zombie, and its x is
                // divided by the collider's half-width. Beyond ±0.6 the direction becomes 1 or 2,
                // otherwise 0. An offset of -0.3 on a collider with extents.x 0.4 gives -0.75, so
                // the direction is 1.
                Quaternion localRotate = Quaternion.FromToRotation(transform.forward, Vector3.back);
                Vector3 hitVtc = hit.point - hit.collider.bounds.center; hitVtc = localRotate * hitVtc; //变换局部坐标系
                float vR = hitVtc.x / hit.collider.bounds.extents.x;
                if (vR < -0.6) { hitDir = 1; }
                else if (vR > 0.6) { hitDir = 2; }
                m_enemyAnim.HitAnim(isHeadShot, hitDir, ray);
            }
        }


        /// <summary>
        /// Clamps health at 0, updates the slider and calls Death when health reaches 0. Calls made
        /// after death change nothing.
        /// </summary>
        public void TakeDamage(int amount, Ray? ray = null)
        {
            if (m_isDead)
            {
                return;
            }
            currentHealth -= amount;
            currentHealth = Mathf.Max(currentHealth, 0);

            // Every hit starts a new ShowHealthUI. Older copies notice that m_DamageTime changed
            // and quit.
            StartCoroutine(ShowHealthUI());
            if (m_zombieHealthSlider)
            {
                m_zombieHealthSlider.value = currentHealth;
            }

            if (currentHealth <= 0)
            {
                Death();
            }
        }
        /// <summary>
        /// Turns the zombie toward the shooter by at most 15° per hit. The yaw between the reversed
        /// ray and forward lies in [0, 360). A yaw under 15 is used as is, and one above 345
        /// becomes a small negative angle. Anything else is clamped to +15, or to −15 when over
        /// 180. The result is subtracted from local Y, so 90 turns the zombie by −15 and 350 turns
        /// it by +10.
        /// </summary>
        private void HitForward(Ray ray)
        {
            if (!m_IsRotateByHit)
            {
                return;
            }
            Vector3 raydir = -ray.direction.normalized;
            Quaternion rot = Quaternion.FromToRotation(raydir, transform.forward);
            float rotEulerY = rot.eulerAngles.y;
            rotEulerY %= 360;

            float lowAngle = 15;
            if (rotEulerY < lowAngle)
            {
            }
            else if (rotEulerY - 360 > -lowAngle)
            {
                rotEulerY = rotEulerY - 360;
            }
            else if (rotEulerY > 180)
            {
                rotEulerY = -lowAngle;
            }
            else
            {
                rotEulerY = lowAngle;
            }
            Vector3 rotation = transform.localRotation.eulerAngles;
            transform.localRotation = Quaternion.Euler(rotation.x, rotation.y - rotEulerY, rotation.z);
        }
        /// <summary>
        /// The critical marker shows for any soldierKind. Combo bookkeeping and the headshot marker
        /// apply only to soldierKind 0.
        /// </summary>
        private void ProcHealthUI(int headShotPoint, int headShotCash, bool isHeadShot, bool isCritical, int soldierKind)
        {
            if (isCritical)
            {
                StartCoroutine(CriticalUIEffect());
            }

            if (soldierKind == 0)
            {
                if (isHeadShot)
                {
                    EnemyManager.AddComboPoint(headShotPoint);

                    StartCoroutine(HeadShotUIEffect(headShotCash));
                }
                else
                {
                    EnemyManager.ResetComboPoint();
                }
            }
        }

        /// <summary>
        /// Time of the latest hit. Each ShowHealthUI copy compares it with its own snapshot to find
        /// out whether it has been superseded.
        /// </summary>
        private float m_DamageTime;
        /// <summary>
        /// Limits the scale and anchor setup to the start of each display period.
        /// </summary>
        private bool isShowHealthUI;
        private Vector3 m_topHealthUI;
        private IEnumerator ShowHealthUI()
        {
            if (!isShowHealthUI)
            {
                isShowHealthUI = true;

                // The bar shrinks with distance. At distance 2.3 the scale is 1.5, at 10 it is
                // 0.73, at 1 it is 2.8 clamped to 2, and far away it clamps to 0.6.
                float dist = (transform.position - Camera.main.transform.position).magnitude;
                float scale = 2.3f / dist + 0.5f;
                scale = Mathf.Clamp(scale, 0.6f, 2);
                m_healthUI.localScale = new Vector3(scale, scale, 1);

                // Smaller bars are lifted more: a scale of 2 gives 0, and 0.6 gives about 0.58.
                // The world anchor is computed once per display period; after that only its screen
                // projection is refreshed each step.
                float offsetHeight = (1 / scale - 0.5f) * 0.5f;
                Collider col = m_headCollider[0];
                Vector3 worldPos = new Vector3(col.bounds.center.x, col.bounds.center.y, col.bounds.center.z);
                m_topHealthUI = worldPos + new Vector3(0, offsetHeight);

                KeepScreenPosition(m_topHealthUI);

                m_zombieHealthSlider.gameObject.SetActive(true);
            }

            //挨打时间更新
            m_DamageTime = Time.time;
            // A newer hit exits through yield break and leaves isShowHealthUI and the visible
            // slider to the newer coroutine. Only the last copy hides the slider, 0.5 s after the
            // final hit.
            float damageTime = m_DamageTime;

            while (true)
            {
                KeepScreenPosition(m_topHealthUI);
                if (damageTime != m_DamageTime)
                {
                    yield break;
                }
                if (Time.time - damageTime > 0.5f)
                {
                    break;
                }
                yield return wait002;
            }

            isShowHealthUI = false;
            // Skips hiding the slider if it has already been destroyed.
            if (!m_zombieHealthSlider.IsDestroyed())
            {
                m_zombieHealthSlider.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Hides the whole health UI when the point is off screen or behind the camera (z &lt; 0).
        /// Otherwise it writes the screen pixel coordinates directly as the UI's position.
        /// </summary>
        private void KeepScreenPosition(Vector3 posion)
        {
            Vector3 screenPos = Camera.main.WorldToScreenPoint(posion);
            if (screenPos.x > Screen.width || screenPos.x < 0 || screenPos.y > Screen.height || screenPos.y < 0 || screenPos.z < 0)
            {
                m_healthUI.gameObject.SetActive(false);
                return;
            }
            Vector3 localPos = new Vector3(screenPos.x, screenPos.y, 0);
            m_healthUI.transform.position = localPos;
            m_healthUI.gameObject.SetActive(true);
        }
        private WaitForSeconds wait002;
        private WaitForSeconds wait005;
        private WaitForSeconds wait01;

        private float m_ascendSpeed = 1;
        private WaitForSeconds wait1 = new WaitForSeconds(1);

        /// <summary>
        /// Takes a marker from EnemyUI and shows the cash label only when a cash value applies. The
        /// marker grows from 0.7 to full size, then rises in accelerating steps while fading, and
        /// is handed back through Deactivate. Steps are scaled by deltaTime × 50, so at 50 fps the
        /// size grows by 0.1 per step and the height goes 80, 80, 81, 83, 86 and so on. It passes
        /// 150 after 13 steps, with alpha near 0.35.
        /// </summary>
        private IEnumerator HeadShotUIEffect(int headShotCash)
        {
            var headShot = EnemyUI.ShowHeadShotUI();
            var rect = headShot.GetComponent<RectTransform>();

            if (GamePlayManager.m_preDoneLevel < 1 && headShotCash > 0)
            {
                var txtMoney = rect.Find("txtMoney").GetComponent<Text>();
                txtMoney.text = "+" + headShotCash;
                // A pooled marker whose cash an earlier headshot hid shows it again.
                txtMoney.gameObject.SetActive(true);
                rect.Find("imgMoney").gameObject.SetActive(true);
            }
            else
            {
                // Hides the cash label on a reused marker that still shows it.
                var txtMoney = rect.Find("txtMoney");
                if (txtMoney.gameObject.activeInHierarchy)
                {
                    txtMoney.gameObject.SetActive(false);
                    rect.Find("imgMoney").gameObject.SetActive(false);
                }
            }

            // Parenting the marker to the health UI makes it follow the bar on screen.
            rect.SetParent(m_healthUI);
            float offsetHeight = 80;
            float alpha = 1;
            float vTime = 0;

            Vector2 rectSize = new Vector2(300, 40);
            rect.localPosition = new Vector3(0, offsetHeight);
            rect.localScale = new Vector3(1, 1, 1);
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, offsetHeight);
            headShot.color = new Color(1, 1, 1, alpha);

            float preTime = Time.time;
            float deltaTime = 0;
            float sizeScale = 0.7f;
            while (sizeScale < 1)
            {
                deltaTime = Time.time - preTime;
                preTime = Time.time;

                rect.sizeDelta = rectSize * sizeScale;
                sizeScale += 0.1f * deltaTime * 50;
                yield return wait002;
            }

            yield return wait01;
            preTime = Time.time;

            rect.sizeDelta = rectSize;
            while (offsetHeight < 150)
            {
                deltaTime = Time.time - preTime;
                preTime = Time.time;

                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, offsetHeight);
                headShot.color = new Color(1, 1, 1, alpha);

                float delta = deltaTime * 50;
                offsetHeight += vTime * m_ascendSpeed * delta;
                alpha -= 0.05f * delta;
                vTime += 1;
                yield return wait002;
            }

            EnemyUI.Deactivate(rect);
        }

        /// <summary>
        /// Runs the same grow, rise and fade animation as HeadShotUIEffect, but smaller and
        /// starting at 30, and it changes only the alpha of the image's own colour. At 50 fps the
        /// height reaches exactly 150 after 16 steps, with alpha 0.2.
        /// </summary>
        private IEnumerator CriticalUIEffect()
        {
            var obj = EnemyUI.ShowCriticalUI();
            var rect = obj.GetComponent<RectTransform>();
            yield return wait002;
            rect.SetParent(m_healthUI);

            float offsetHeight = 30;
            float alpha = 1;
            float vTime = 0;

            Vector2 rectSize = new Vector2(250, 30);
            rect.localPosition = new Vector3(0, offsetHeight);
            rect.localScale = new Vector3(1, 1, 1);
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, offsetHeight);
            obj.color = new Color(obj.color.r, obj.color.g, obj.color.b, alpha);


            float preTime = Time.time;
            float deltaTime = 0;
            float sizeScale = 0.7f;
            while (sizeScale < 1)
            {
                deltaTime = Time.time - preTime;
                preTime = Time.time;

                rect.sizeDelta = rectSize * sizeScale;
                sizeScale += 0.1f * deltaTime * 50;
                yield return wait002;
            }

            yield return wait01;
            preTime = Time.time;

            rect.sizeDelta = rectSize;
            while (offsetHeight < 150)
            {
                deltaTime = Time.time - preTime;
                preTime = Time.time;

                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, offsetHeight);
                obj.color = new Color(obj.color.r, obj.color.g, obj.color.b, alpha);

                float delta = deltaTime * 50;
                offsetHeight += vTime * m_ascendSpeed * delta;
                alpha -= 0.05f * delta;
                vTime += 1;
                yield return wait002;
            }
            EnemyUI.Deactivate(rect);
        }


        /// <summary>
        /// Sets m_isDead first, so later hits are ignored. Removing the zombie from m_enemys takes
        /// it out of GetClosestZombie and StopAllAnim. EnemyDeath may end the phase.
        /// </summary>
        public void Death()
        {
            m_isDead = true;

            if (rb)
            {
                rb.velocity = new Vector3(0, 0);
                rb.isKinematic = true;
            }

            m_enemyAnim.DeathAnim(0);
            m_nav.enabled = false;
            EnemyManager.m_enemys.Remove(this);
            Destroy(transform.gameObject, 7);

            EnemyManager.EnemyDeath(m_scoreValue);
            StartCoroutine(DisableCollier());
        }
        /// <summary>
        /// The colliders stay enabled for one second after death; then every head and body collider
        /// is turned off.
        /// </summary>
        IEnumerator DisableCollier()
        {
            yield return wait1;
            foreach (var col in m_headCollider)
            {
                col.enabled = false;
            }
            foreach (var col in m_bodyCollider)
            {
                col.enabled = false;
            }
        }
        /// <summary>
        /// The reparented health UI is not destroyed along with this object, so it is destroyed
        /// here. Any exception, such as one from a UI object that is already gone, is swallowed.
        /// </summary>
        private void OnDestroy()
        {
            try
            {
                Destroy(m_healthUI.gameObject);
            }
            catch (System.Exception) { }
        }
    }
}
