/*
 * Spawns the selected phase's enemy waves and routes kill, headshot, combo and endless-mode
 * scoring into the shared point records. StartSpawn caches each named prefab from Resources and
 * starts ProcSpawn. ProcSpawn runs the waves in order, with one ProcPointSpawn coroutine per spawn
 * point, and waits until every point reports NONE before starting the next wave. Spawned zombies
 * are added to the static m_enemys list, and EnemyHealth.Death removes them. The static methods
 * all go through `instance`, which Awake sets. ProcZombieSound also plays groans whose volume
 * depends on the nearest living zombie.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZombieSlayer
{
    public class EnemyManager : MonoBehaviour
    {
        public AudioSource m_zombieAudio;
        public AudioClip[] m_zombieClips;
        /// <summary>
        /// Set in Awake and dereferenced by every static method below.
        /// </summary>
        public static EnemyManager instance;
        [HideInInspector]
        public PhaseInfo m_phaseInfo;

        private Dictionary<string, WayPoints> m_wayPointsList = new Dictionary<string, WayPoints>();
        /// <summary>
        /// Maps an enemy name to its prefab. ProcPointSpawn indexes this map, so each name a group
        /// can return must also appear in the phase's enemyNames.
        /// </summary>
        private Dictionary<string, GameObject> m_enemyPrefabs = new Dictionary<string, GameObject>();
        private Dictionary<string, ZombieTexturerData> m_zombieTexturerDatas = new Dictionary<string, ZombieTexturerData>();


        /// <summary>
        /// Static list that Awake clears and replaces, so each scene load starts with an empty
        /// list.
        /// </summary>
        public static List<EnemyHealth> m_enemys = new List<EnemyHealth>();

        public void Awake()
        {
            instance = this;
            phasePoints = GamePlayManager.phasePoints;
            totalPoints = GamePlayManager.totalPoints;
            m_wayPointsList = GamePlayManager.m_wayPointsList;
            m_enemys.Clear();
            m_enemys = new List<EnemyHealth>();
        }
        // Use this for initialization
        void Start()
        {
            // Puts the combo at its reset value of -1 and refreshes the combo display.
            ResetComboPoint();
            StartCoroutine(ProcZombieSound());
        }

        WaitForSeconds m_wait01 = new WaitForSeconds(0.1f);
        WaitForSeconds m_wait1 = new WaitForSeconds(1);
        WaitForSeconds m_wait2 = new WaitForSeconds(2);
        public void StartSpawn()
        {
            m_phaseInfo = Phases.m_selectedPhase;
            foreach (var name in m_phaseInfo.enemyNames)
            {
                if (!m_enemyPrefabs.ContainsKey(name))
                {
                    GameObject enemy = Resources.Load("Prefabs/Enemys/" + name) as GameObject;
                    m_enemyPrefabs.Add(name, enemy);
                }
            }

            // EnemyDeath ends the phase when this count drops below 1.
            instance.phasePoints.m_remainEnemy = m_phaseInfo.enemyCount; //剩的敌人
            if (Phases.m_selectedPhase.m_playType == PhaseInfo.playTypeEnum.elimination)
            {
                ShowMobileUI.ResetRemainEnemy(Phases.m_selectedPhase.enemyCount);
            }

            StartCoroutine(ProcSpawn());
        }

        WaitForSeconds wait1 = new WaitForSeconds(1);
        /// <summary>
        /// Each wave's start delay is split so that the warning appears at most three seconds
        /// before the wave. A delay of 5 waits 2 s, shows the warning, then waits 3 s. A delay of 1
        /// waits 0 s, then 1 s.
        /// </summary>
        IEnumerator ProcSpawn()
        {
            yield return wait1;

            for (int i = 0; i < m_phaseInfo.m_enemyWaves.Count; i++)
            {
                var eWave = m_phaseInfo.m_enemyWaves[i];

                float t = Mathf.Min(eWave.m_startDelay, 3.0f);
                yield return new WaitForSeconds(eWave.m_startDelay-t);
                if (GamePlayManager.isGamePlayEnd)
                {
                    break;
                }

                if (!GamePlayManager.m_isEndless && eWave.m_isWarning)
                {
                    PlayUIManager.SetMainText("Warning!!", 0, 1, 70,Color.red);
                }

                yield return new WaitForSeconds(t);
                // The last wave is not waited on, so ProcSpawn ends as soon as that wave's point
                // coroutines start.
                bool isLast = i >= m_phaseInfo.m_enemyWaves.Count - 1;
                yield return StartCoroutine(ProcWaveSpawn(eWave, isLast));
            }
        }

        bool isStop;
        PlayPoints1 phasePoints;
        PlayPoints1 totalPoints;
        /// <summary>
        /// StartCoroutine runs ProcPointSpawn up to its first yield, which sets the state to WAIT.
        /// The 0.1 s polling loop therefore cannot see NONE before a point has begun.
        /// </summary>
        IEnumerator ProcWaveSpawn(EnemyWave eWave, bool isLast)
        {
            foreach (var ePointInfo in eWave.m_pointInfos)
            {
                if (GamePlayManager.isGamePlayEnd)
                {
                    break;
                }
                StartCoroutine(ProcPointSpawn(ePointInfo));
            }
            if (isLast)
            {
                yield break;
            }

            while (true)
            {
                bool isWorking = false;
                yield return m_wait01;

                foreach (var pointInfo in eWave.m_pointInfos)
                {

                    if (pointInfo.m_workingState != EnemyWave.SpawnPointInfo.WorkingState.NONE)
                    {
                        isWorking = true;
                        break;
                    }
                }
                if (!isWorking)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Waits the group's first delay plus a random 0 to 0.5 s, then spawns m_totalCount
        /// enemies. Waypoint sets are used in turn, so with three sets the order is 0, 1, 2, 0, 1
        /// and so on. StopSpawn sets isStop, which every running point coroutine checks.
        /// </summary>
        IEnumerator ProcPointSpawn(EnemyWave.SpawnPointInfo espInfo)
        {
            espInfo.m_workingState = EnemyWave.SpawnPointInfo.WorkingState.WAIT;

            EnemyWave.SpawnPointInfo.EnemyGroup eGroup = espInfo.m_enemyGroup;
            float rv = Random.Range(0, 0.5f);
            yield return new WaitForSeconds(eGroup.m_firstDelay + rv);
            if (GamePlayManager.isGamePlayEnd)
            {
                StopSpawn();
            }

            if (isStop)
            {
                espInfo.m_workingState = EnemyWave.SpawnPointInfo.WorkingState.NONE;
                yield break;
            }

            int pointIdx = 0;
            WayPoints[] wayPointsList = espInfo.m_ePointGroup.wayPoints;

            bool isShortWait = false;
            int shortWaitCount = 0;
            for (int i = 0; i < eGroup.m_totalCount; i++)
            {
                if (GamePlayManager.isGamePlayEnd)
                {
                    StopSpawn();
                }
                if (isStop)
                {
                    espInfo.m_workingState = EnemyWave.SpawnPointInfo.WorkingState.NONE;
                    yield break;
                }

                string name = eGroup.RandomSpawnEnemyName();
                GameObject prefab = m_enemyPrefabs[name];
                WayPoints wayPoints = espInfo.m_ePointGroup.wayPoints[pointIdx];
                Spawn(prefab, wayPoints, eGroup.m_speedRate);

                // No wait follows the final enemy.
                if (i >= eGroup.m_totalCount - 1)
                {
                    break;
                }

                pointIdx++;
                if (pointIdx >= wayPointsList.Length)
                {
                    pointIdx = 0;
                }

                // While no burst has run, each step has a one-in-five chance to start a burst of 3
                // to halfCount quick spawns. This happens only when halfCount exceeds 2, that is,
                // when the total is at least 6. A total of 10 gives bursts of 3 to 5. isShortWait
                // is never reset, so each run has at most one burst.
                float wTime = 0;
                if (!isShortWait)
                {
                    int wVal = Random.Range(0, 5);
                    if (wVal == 0)
                    {
                        int halfCount = (int)(eGroup.m_totalCount * 0.5f);
                        if (halfCount > 2)
                        {
                            shortWaitCount = Random.Range(3, halfCount + 1);
                            isShortWait = true;
                        }
                    }
                }
                if (shortWaitCount > 0)
                {
                    wTime = Random.Range(0.91f, 1.7f);
                    shortWaitCount--;
                }
                else
                {
                    // Normal spacing is m_spawnTime ±0.27 s with a floor of 0.91. A spawn time of
                    // 2 gives 1.73 to 2.27 s, and 1 gives 0.91 to 1.27 s.
                    wTime = Random.Range(Mathf.Max(0.91f, eGroup.m_spawnTime - 0.27f), eGroup.m_spawnTime + 0.27f);
                }
                yield return new WaitForSeconds(wTime);
            }

            // NONE is what ProcWaveSpawn waits for before moving on.
            espInfo.m_workingState = EnemyWave.SpawnPointInfo.WorkingState.NONE;
        }

        /// <summary>
        /// Places the enemy at a random point in the rectangle given by half the spawn point's x
        /// and z scale, rotated to the spawn point's world rotation; a scale x of 4 gives ±2. Speed
        /// is the base rate × the group rate × 0.55, so 1 × 1 gives 0.55.
        /// </summary>
        void Spawn(GameObject enemyPrefab, WayPoints wayPoints, float groupSpeedRate)
        {
            Transform spawnPoint = wayPoints.m_spawnPoint;
            Vector3 posCenter = spawnPoint.position;
            Quaternion posRot = spawnPoint.localToWorldMatrix.rotation;

            float sizeX = spawnPoint.localScale.x / 2;
            float sizeZ = spawnPoint.localScale.z / 2;
            float posX = Random.Range(-sizeX, sizeX);
            float posZ = Random.Range(-sizeZ, sizeZ);


            Vector3 pos = new Vector3(posX, 0, posZ);
            Vector3 vRot = posRot * pos;
            Vector3 vWorld = vRot + posCenter;

            GameObject enemy = Instantiate(enemyPrefab, vWorld, spawnPoint.rotation);

            EnemyHealth eh = enemy.GetComponent<EnemyHealth>();
            m_enemys.Add(eh);
            EnemyMovement em = enemy.GetComponent<EnemyMovement>();
            em.m_wayPointsPrefab = wayPoints;
            em.m_speedRate = m_phaseInfo.m_basicSpeedRate * groupSpeedRate *0.55f;
        }

        /// <summary>
        /// Nothing in this class clears the flag again.
        /// </summary>
        public void StopSpawn()
        {
            isStop = true;
        }

        /// <summary>
        /// Cash is twice the points, so a value of 100 gives 200 cash. In endless mode it also adds
        /// 200 to the endless score, because AddEndlessScore doubles again.
        /// </summary>
        public static void EnemyDeath(int pointValue)
        {
            int cash = pointValue * 2;
            instance.phasePoints.KillEnemy(pointValue, cash);
            AddEndlessScore(pointValue);
            ShowMobileUI.ShowPlayData();

            if (instance.phasePoints.m_remainEnemy < 1)
            {
                GamePlayManager.instance.EndPhase(1, true);
            }
        }

        public static void AddHeadShotPoint(int pointValue, int cash)
        {
            instance.phasePoints.AddHeadShotPoint(pointValue, cash);
        }

        public static void AddEndlessScore(int pointValue)
        {
            if (GamePlayManager.m_isEndless)
            {
                int doublePoint = 2;
                pointValue *= doublePoint;
                instance.totalPoints.m_endlessScore += pointValue;
                EndlessPlayUI.SetEndlessScore(instance.totalPoints.m_endlessScore);
            }
        }

        /// <summary>
        /// Skipped once GamePlayManager.m_preDoneLevel is above 0. The values to display come back
        /// through the ref arguments.
        /// </summary>
        public static void AddComboPoint(int pointValue)
        {
            if (GamePlayManager.m_preDoneLevel > 0)
            {
                return;
            }

            int showValue = 0;
            int showCash = 0;
            instance.phasePoints.AddComboPoint(pointValue, ref showValue, ref showCash);

            EnemyUI.ShowCombo(instance.phasePoints.m_comboCount, showValue, showCash);
        }

        public static void ResetComboPoint()
        {
            instance.phasePoints.m_comboCount = -1;
            EnemyUI.ShowCombo(instance.phasePoints.m_comboCount, 0, 0);
        }

        /// <summary>
        /// Reaches only zombies still in m_enemys, because Death removes dead ones.
        /// </summary>
        public static void StopAllAnim()
        {
            foreach (var enemy in m_enemys)
            {
                enemy.m_enemyAnim.EndAnim();
                enemy.m_nav.enabled = false;
            }
        }

        class ZombieTexturerData
        {
            public Vector3[] m_Vertices;
            public Vector2[][] m_UVsList;
            public Color[][] m_meshColorsList;
        }

        class EnemyDistance
        {
            public EnemyHealth eh;
            public float distance;
        }

        /// <summary>
        /// Volume falls linearly with distance: A = −0.04 and B = 1.2, so 5 m gives 1.0, 15 m gives
        /// 0.6 and 25 m gives 0.2, clamped outside that range. Groans repeat every 1 to 2.5 s, and
        /// m_zombieClips must not be empty.
        /// </summary>
        IEnumerator ProcZombieSound()
        {
            yield return m_wait2;

            while (true)
            {
                if (GamePlayManager.isGamePlayEnd)
                {
                    yield return m_wait1;
                    continue;
                }

                EnemyDistance closestEnemy = GetClosestZombie();
                if (closestEnemy == null)
                {
                    yield return m_wait1;
                    continue;
                }

                float Vmax = 1.0f;
                float Vmin = 0.2f;
                float Dmax = 25;
                float Dmin = 5;
                float A = -(Vmax - Vmin) / (Dmax - Dmin);
                float B = (Vmax * Dmax - Vmin * Dmin) / (Dmax - Dmin);


                float volume = A * closestEnemy.distance + B;
                volume = Mathf.Clamp(volume, Vmin, Vmax);

                int index = Random.Range(0, m_zombieClips.Length);

                m_zombieAudio.volume = volume;
                m_zombieAudio.clip = m_zombieClips[index];
                m_zombieAudio.Play();
                float waitTime = Random.Range(1f, 2.5f);
                yield return new WaitForSeconds(waitTime);
            }
        }

        /// <summary>
        /// Measures from the player to each zombie's bounds centre and skips dead ones. Returns
        /// null when the list is empty or every zombie in it is dead.
        /// </summary>
        EnemyDistance GetClosestZombie()
        {
            if (m_enemys.Count < 1)
            {
                return null;
            }

            EnemyDistance  closest = null;
            foreach (var eh in m_enemys)
            {
                if (eh.m_isDead)
                {
                    continue;
                }
                Vector3 ppos = GamePlayManager.m_player.position;
                Vector3 npos = eh.center;
                float dist = (npos - ppos).magnitude; 
                if (closest == null)
                {
                    closest = new EnemyDistance();
                    closest.eh = eh;
                    closest.distance = dist;
                    continue;
                }
                if (dist < closest.distance)
                {
                    closest.eh = eh;
                    closest.distance = dist;
                }
            }
            return closest;
        }
    }
}
