/*
 * Moves an enemy along its own copy of a waypoint set with a NavMeshAgent, inside a coroutine that
 * wakes every 0.2 seconds. On each tick the coroutine ends if the enemy is dead and idles while
 * gameplay has ended. Otherwise it sets speed from the distance to the defense point and advances
 * a phase: first point, middle points in order, end point, then a stop on arrival. StartMovement,
 * StopMovement and ProcPauseMovement change the m_isStop and m_isEndMove flags that the loop and
 * SetSpeed check.
 */
using System.Collections;
using UnityEngine;

namespace ZombieSlayer
{
    public class EnemyMovement : MonoBehaviour
    {
        #region var & Awake
        /// <summary>
        /// Until a rate is assigned m_speedRate reads 1.0, so with m_basicSpeed 1.0 the walking
        /// speed is 1.0 and the sped-up speed 1.9.
        /// </summary>
        Secure1.float1 _speedRate;
        public float m_speedRate {
			get{ 
				if(_speedRate.HasValue) return _speedRate.val;
				return 1.0f;
			}
			set{
				_speedRate.val = value;  
			}
		}
        Secure1.float1 _currSpeed;
        public float m_currSpeed {
            get{
                return _currSpeed.val;
            }
            set{
                _currSpeed.val = value;  
            }
        }
		
        [HideInInspector]
        public WayPoints m_wayPointsPrefab;
        WayPoints m_wayPoints;

        [HideInInspector]
        public bool m_isEnterEnemyBoundrayArea;

        UnityEngine.AI.NavMeshAgent m_nav;
        Rigidbody rb;
        EnemyAnim m_enemyAnim;
        EnemyHealth m_enemyHealth;
        [HideInInspector]
        public bool m_isStop;

        WaitForSeconds wait1 = new WaitForSeconds(1.0f);
        WaitForSeconds wait002 = new WaitForSeconds(0.02f);
        /// <summary>
        /// Tick length of the movement loop: speed and phase change at most once per 0.2 seconds.
        /// </summary>
        WaitForSeconds waitDelta = new WaitForSeconds(0.2f);
        /// <summary>
        /// Stays null when m_hitPauseWlakTime is 0 or less, and ProcPauseMovement then returns
        /// without pausing.
        /// </summary>
        WaitForSeconds waitPauseWlak;
        [HideInInspector]
        public bool m_isStart;
        public float m_basicSpeed = 1.0f;
        public float m_speedUpRate = 1.9f;
        public float m_hitPauseWlakTime = 0.7f;
        /// <summary>
        /// StopMovement sets this flag and StartMovement clears it. While it is true, SetSpeed
        /// changes nothing and ProcPauseMovement returns at once.
        /// </summary>
        bool m_isEndMove = false;

        void Awake()
        {
            m_nav = GetComponentInChildren<UnityEngine.AI.NavMeshAgent>();
            m_enemyAnim = GetComponentInChildren<EnemyAnim>();
            m_enemyHealth = GetComponentInChildren<EnemyHealth>();
            rb = GetComponentInChildren<Rigidbody>();
        }

        void Start()
        {
            m_isStart = true;
            if (m_hitPauseWlakTime > 0)
            {
                waitPauseWlak = new WaitForSeconds(m_hitPauseWlakTime);
            }
            StartCoroutine(ControlMovement());
        }


        private WayPoints GetTestWayPoint()
        {
            // Finds the path by object names; if any of them is missing, a NullReferenceException
            // follows.
            return GameObject.Find("SceneInfo").transform.Find("EnemyPonits").Find("EnemyPoints0").GetComponent<WayPoints>();
        }

        #endregion


        #region movements
        float m_ProcStopMovementTime;
        IEnumerator ControlMovement()
        {
            // m_wayPointsPrefab is read only after this wait, so it can still be assigned in the
            // frames just after Start.
            yield return wait002;
            if (m_wayPointsPrefab == null)
            {
                m_wayPointsPrefab = GetTestWayPoint();
                // Enemies without a waypoint prefab fall back to the scene path and walk at 0.55
                // of the base speed.
                m_speedRate = 0.55f;
            }
            // The copy keeps its world positions under this enemy. Its WayPoint objects start with
            // no cached destination, so each enemy draws its own random targets.
            m_wayPoints = Instantiate(m_wayPointsPrefab, transform, true);

            int movingPhase = 0;
            int middlePhase = 0;


            Vector3 dp;
            // All distances are measured to this point, fixed for the enemy's whole walk: the
            // defense point, or the main camera when there is none.
            if (GamePlayManager.m_DefensePoint)
            {
                dp = GamePlayManager.m_DefensePoint.position;
            }
            else
            {
                dp = Camera.main.transform.position;
            }

            Vector3 fp = m_wayPoints.m_firstPoint.position;
            fp = new Vector3(fp.x, dp.y, fp.z);
            float firstPointDistance = Mathf.Abs((fp - dp).magnitude);
            // Speed-up radius is 65% of the first point's flat distance, capped at 10. A first
            // point 20 away gives min(10, 13) = 10; one 12 away gives 7.8.
            float speedUpDistance = Mathf.Min(10f, firstPointDistance * 0.65f);

            while (true)
            {
                yield return waitDelta;
                // On death the waypoint copy is destroyed, the agent disabled and any Rigidbody
                // frozen, and then the coroutine ends for good.
                if (m_enemyHealth.m_isDead)
                {
                    Destroy(m_wayPoints.gameObject);
                    m_nav.enabled = false;
                    if (rb)
                    {
                        rb.velocity = Vector3.zero;
                        rb.isKinematic = true;
                    }
                    yield break;
                }
                else if (GamePlayManager.isGamePlayEnd)
                {
                    // After gameplay ends the loop keeps ticking, but speed and phase stay as they
                    // were.
                    continue;
                }
                else if (!m_isStop)
                {
                    float speed = 0f;
                    Vector3 sp = transform.position;
                    sp = new Vector3(sp.x, dp.y, sp.z);
                    float pointDistance = Mathf.Abs((sp - dp).magnitude);

                    // The speed-up applies only once phase 0 has sent the first destination.
                    if (movingPhase != 0)
                    {
                        if (pointDistance < speedUpDistance)
                        {
                            speed = m_basicSpeed * m_speedRate * m_speedUpRate;
                        }
                        else
                        {
                            speed = m_basicSpeed * m_speedRate;
                        }
                    }
                    else
                    {
                        speed = m_basicSpeed * m_speedRate;
                    }

                    m_currSpeed = speed;
                    SetSpeed();
                }

                // The switch runs even while m_isStop is set; phases 0 to 3 then do nothing, but
                // phase 4 still checks arrival.
                switch (movingPhase)
                {
                    case 0:
                        if (m_isStop)
                        {
                        }
                        else
                        {
                            WayPoint wayPoint = m_wayPoints.m_firstPoint;
                            m_nav.SetDestination(wayPoint.destination);
                            movingPhase++;
                        }
                        break;
                    case 1:
                        if (m_isStop)
                        {
                        }
                        else
                        {
                            WayPoint wayPoint = m_wayPoints.m_firstPoint;
                            Debug.DrawLine(transform.position, wayPoint.destination, Color.yellow, 0.1f);

                            if (wayPoint.Arrived(transform.position))
                            {
                                movingPhase++;
                            }
                        }
                        break;
                    case 2:
                        if (m_isStop)
                        {
                        }
                        else
                        {
                            if (m_wayPoints == null)
                            {
                                movingPhase++;
                                break;
                            }
                            // Index 0 is sent without waiting, because phase 1 has already reached
                            // the first point; each later point, and the end point, waits for the
                            // point sent before it.
                            if (middlePhase > 0 && !m_wayPoints.m_wayPoints[middlePhase - 1].Arrived(transform.position))
                            {
                                break;
                            }
                            // An empty array sends the loop straight to phase 3. With three
                            // points, indices 0, 1 and 2 are sent, and phase 3 begins once point 2
                            // is reached.
                            if (middlePhase > m_wayPoints.m_wayPoints.Length - 1)
                            {
                                movingPhase++;
                                break;
                            }
                            WayPoint wayPoint = m_wayPoints.m_wayPoints[middlePhase];
                            m_nav.SetDestination(wayPoint.destination);
                            middlePhase++;
                        }
                        break;
                    case 3:
                        if (m_isStop)
                        {
                        }
                        else
                        {
                            WayPoint wayPoint = m_wayPoints.m_endPoint;
                            // Targets the end transform's exact position rather than a random spot
                            // inside its area.
                            m_nav.SetDestination(wayPoint.point.position);
                            movingPhase++;
                        }
                        break;
                    case 4:
                        {
                            WayPoint wayPoint = m_wayPoints.m_endPoint;
                            // Arrival is judged against the end point's cached random destination
                            // within 0.8 units. Phase 4 keeps ticking after the stop.
                            if (wayPoint.Arrived(transform.position))
                            {
                                StopMovement();
                            }
                        }
                        break;
                }
            }
        }

        private void SetSpeed()
        {
            // After StopMovement, speed changes are ignored, so the agent stays at 0.
            if (m_isEndMove) return;
            m_enemyAnim.SetAnimSpeed(m_currSpeed);
            m_nav.speed = m_currSpeed;
        }

        public void StartMovement()
        {
            m_enemyAnim.StartWalkingAnim();
            m_isEndMove = false;
            m_isStop = false;
        }

        public void StopMovement()
        {
            m_isEndMove = true;
            m_isStop = true;
            m_nav.speed = 0;
            m_enemyAnim.StopWalkingAnim();
        }

        public IEnumerator ProcPauseMovement()
        {
            if (waitPauseWlak == null)
            {
                yield break;
            }
            else if (m_isEndMove)
            {
                yield break;
            }
            m_isStop = true;
            m_nav.speed = 0;
            // Stamps this pause so that a later pause can supersede it.
            m_ProcStopMovementTime = Time.time; // set cur Time
            float ProcStopMovementTime = m_ProcStopMovementTime;
            yield return waitPauseWlak;

            if (GamePlayManager.isGamePlayEnd || m_enemyHealth.m_isDead)
            {
                yield break;
            }
            // A newer pause started during the wait has changed the stamp, so only the latest
            // pause resumes movement. Hits at 1.0 s and 1.5 s with a 0.7 s pause resume at 2.2 s,
            // not at 1.7 s.
            if (ProcStopMovementTime != m_ProcStopMovementTime)
            {
                yield break;
            }
            // Reapplies the speed set on the last tick; clearing m_isStop afterwards lets the
            // phases advance again.
            SetSpeed();
            m_isStop = false;
        }


        #endregion

    }
}
