/*
 * Moves an enemy along a route of waypoints toward the defence point with a Rigidbody, driven by
 * coroutines that tick every m_deltaTime seconds rather than by frame updates. Init must run
 * first: it reads components, the two named boundary areas and the waypoints under m_movePonits,
 * then starts ControlMovement. ControlMovement picks a target velocity from movingPhase and eases
 * the body toward it through SetVelocity, while ProcRandomDirection keeps changing m_direction to
 * make the wander zigzag. CheckEnemyBoundray holds the enemy inside the inner boundary area once
 * it has entered it.
 */
using UnityEngine;
using System.Collections;

namespace ZombieSlayer
{
    public class _EnemyMovement1 : MonoBehaviour 
    {
        /// <summary>
        /// A target with a speed: the destination is a random spot inside the box a marker
        /// Transform covers on the ground plane, and zDestination is the z line whose crossing ends
        /// a phase.
        /// </summary>
        [System.Serializable]
        public class ZombieMoveByBoundary
        {
            Transform point;
            public Vector3 Destination;
            public float zDestination;
            public float speed;

            public ZombieMoveByBoundary(Transform point, float speed)
            {
                this.point = point;
                this.speed = speed;
                Destination = GetDestination();
                zDestination = Destination.z;
            }

            /// <summary>
            /// Built from a position alone: only speed and zDestination are set, point stays null
            /// and Destination keeps its default.
            /// </summary>
            public ZombieMoveByBoundary(Vector3 position, float speed)
            {
                this.speed = speed;
                this.zDestination = position.z;
            }

            public Vector3 GetDestination()
            {
                // x and z are drawn separately within half the marker's localScale either side of
                // its position, e.g. position x 4 and scale x 2 give x between 3 and 5; y is
                // always 0.
                float x = point.position.x;
                float dx = point.localScale.x / 2f;
                x = Random.Range (x - dx, x + dx);

                float z = point.position.z;
                float dz = point.localScale.z / 2f;
                z = Random.Range (z - dz, z + dz);

                return new Vector3 (x, 0f, z);
            }

            public bool Arrived(Vector3 position)
            {
                // Distance is measured in 3D against a destination whose y is 0, so arrival within
                // 0.1 units also depends on the enemy's height.
                if(Vector3.Distance(position, Destination) < 0.1f)
                    return true;

                return false;
            }
        }

        public float m_minDirectionTime;
        public float m_maxDirectionTime;
        public float m_minAngleRange;
        public float m_maxAngleRange;
        [HideInInspector]
        public Rigidbody rb;
        [HideInInspector]
        public Transform m_movePonits;
        [HideInInspector]
        public bool m_isEnterEnemyBoundrayArea = false;

        private Transform m_wayPoint1;
        private Transform m_wayPoint2;
        private Transform m_wayPoint3;

        /// <summary>
        /// movingPhase is stored in and read from _movingPhase.val; 0 heads to waypoint 1, 1 and 2
        /// wander past waypoints 2 and 3, and any higher value goes to the defence point.
        /// </summary>
        private Secure1.int1 _movingPhase;
        private int movingPhase
        {
            set {_movingPhase.val = value;}
            get {return _movingPhase.val;}
        }

        private Animator m_anim;
        private EnemyHealth m_enemyHealth;
           
        private bool m_isStop = false;

        
        private ZombieMoveByBoundary b1;
        private ZombieMoveByBoundary b2;
        private ZombieMoveByBoundary b3;
        private ZombieMoveByBoundary b4;
        private Vector3 m_direction;

        private float m_minX, m_maxX, m_minZ, m_maxZ, m_LargeMinX, m_LargeMaxX, m_LargeMinZ, m_LargeMaxZ;
        

        public float m_basicSpeedRate = 1;
        public float m_animSpeedRate = 0.45f;

        private ZombieMoveByBoundary[] m_zombieMoveByBoundary;
        private float m_smoothing = 0.5f;

        /// <summary>
        /// Seconds between movement ticks; it also scales the easing in SetVelocity.
        /// </summary>
        private float m_deltaTime = 0.1f;

        public void Init()
        {
            m_anim = GetComponentInChildren<Animator>();
            m_enemyHealth = GetComponent <EnemyHealth>();
            rb = GetComponent<Rigidbody>();

            // Starts the body moving along its current facing at the base rate, so the first eased
            // update starts from that velocity rather than from rest.
            SetVelocity(m_basicSpeedRate);

            // Both areas are looked up by object name and must exist in the scene.
            Transform EnemyArea = GameObject.Find("EnemyBoundrayArea").transform;
            Transform EnemyAreaLarge = GameObject.Find("EnemyBoundrayAreaLarge").transform;

            m_wayPoint1 = m_movePonits.Find ("WayPoint1");
            m_wayPoint2 = m_movePonits.Find ("WayPoint2");
            m_wayPoint3 = m_movePonits.Find ("WayPoint3");

            // Waypoints 1 and 2 use speed 1, waypoint 3 uses 1.5 and the defence point 2.5, each
            // later multiplied by m_basicSpeedRate; every destination is drawn once here.
            b1 = new ZombieMoveByBoundary (m_wayPoint1, 1f);
            b2 = new ZombieMoveByBoundary (m_wayPoint2, 1f);
            b3 = new ZombieMoveByBoundary (m_wayPoint3, 1.5f);
            b4 = new ZombieMoveByBoundary (GamePlayManager.m_DefensePoint, 2.5f);

            // Each area is treated as a box whose full size is its localScale, centred on its
            // position: position x 0 with scale x 20 gives x from -10 to 10.
            m_minX = EnemyArea.position.x - EnemyArea.localScale.x / 2f;
            m_maxX = EnemyArea.position.x + EnemyArea.localScale.x / 2f;
            m_minZ = EnemyArea.position.z - EnemyArea.localScale.z / 2f;
            m_maxZ = EnemyArea.position.z + EnemyArea.localScale.z / 2f;

            m_LargeMinX = EnemyAreaLarge.position.x - EnemyAreaLarge.localScale.x / 2f;
            m_LargeMaxX = EnemyAreaLarge.position.x + EnemyAreaLarge.localScale.x / 2f;
            m_LargeMinZ = EnemyAreaLarge.position.z - EnemyAreaLarge.localScale.z / 2f;
            m_LargeMaxZ = EnemyAreaLarge.position.z + EnemyAreaLarge.localScale.z / 2f;

            StartCoroutine (ControlMovement ());
        }

        /// <summary>
        /// Checked every 0.1 s. The enemy goes straight to waypoint 1, then wanders toward the
        /// defence point until it passes waypoints 2 and 3 (their z, as enemies come along -z),
        /// then goes straight to the defence point.
        /// </summary>
        IEnumerator ControlMovement ()
        {            
            movingPhase = 0;
            while (true)
            {
                yield return new WaitForSeconds (m_deltaTime);

                // At game end the body stops, becomes kinematic, the animation freezes and the
                // loop ends; a dead enemy ends the loop without touching its velocity, and a
                // stopped one skips ticks without ending it.
                if(GamePlayManager.isGamePlayEnd)
                {
                    rb.velocity  = Vector3.zero;

                    m_anim.speed = 0;
                    rb.isKinematic = true;
                    break;
                }

                if(m_enemyHealth.m_isDead)
                    break;
                else if(m_isStop)
                    continue;
                
                Vector3 positionOf_rb = transform.position;
                Vector3 destination;
                float speed;
                Vector3 direction;
                Vector3 velocity;

                switch(movingPhase)
                {
                case 0:
                    {
                        // Target velocity is speed times m_animSpeedRate, e.g. 1 x 1 x 0.45 = 0.45
                        // units per second toward waypoint 1's random destination.
                        destination = b1.Destination;
                        speed = b1.speed * m_basicSpeedRate;
                        direction = (destination - positionOf_rb).normalized;
                        velocity = direction * speed * m_animSpeedRate;

                        // On arrival the phase advances and the zigzag toward the defence point
                        // begins; continue skips the velocity update for this tick.
                        if(b1.Arrived (transform.position))
                        {
                            movingPhase += 1;

                            StartCoroutine (ProcRandomDirection (GamePlayManager.m_DefensePoint.position));
                            continue;
                        }
                    }
                    break;

                case 1:
                    {
                        destination = b2.Destination;
                        speed = b2.speed * m_basicSpeedRate;
                        // The destination is assigned but only m_direction drives the velocity;
                        // the phase ends once z falls below waypoint 2's zDestination.
                        direction = m_direction;
                        velocity = direction * speed * m_animSpeedRate;

                        if(transform.position.z < b2.zDestination)
                        {
                            movingPhase += 1;
                            continue;
                        }

                    }
                    break;
                     
                case 2:
                    {
                        destination = b3.Destination;
                        speed = b3.speed * m_basicSpeedRate;
                        direction = m_direction;
                        velocity = direction * speed * m_animSpeedRate;

                        if(transform.position.z < b3.zDestination)
                        {
                            movingPhase += 1;
                            continue;
                        }
                    }
                    break;
                default:
                    {
                        destination = b4.Destination;
                        speed = b4.speed * m_basicSpeedRate;
                        // Final phase heads straight for the defence point destination, e.g.
                        // velocity 2.5 x 0.45 = 1.125 with rate 1.
                        direction = (destination - positionOf_rb).normalized;
                        velocity = direction * speed * m_animSpeedRate;
                    }
                    break;
                }

                SetVelocity(velocity, speed);

                // The boundary check uses the position read at the start of this tick.
                CheckEnemyBoundray (positionOf_rb);
            }
        }

        IEnumerator ProcRandomDirection (Vector3 destination)
        {
            // The destination is a copied Vector3, so the zigzag keeps aiming at where the defence
            // point was when this coroutine started.
            m_direction = (destination - transform.position).normalized;

            // Random.Range with ints excludes the upper bound and returns -1 or 0; 0 is mapped to
            // 1, so the side starts at -1 or 1 with equal chance.
            int side = Random.Range(-1, 1);
            if(side == 0) side = 1;

            while (true)
            {
                float deltaTime = Random.Range (m_minDirectionTime, m_maxDirectionTime);
                yield return new WaitForSeconds (deltaTime);

                if(GamePlayManager.isGamePlayEnd)
                    break;
                else if(m_isStop)
                    continue;

                // Each change flips the side, so the offset alternates left and right of the
                // straight line to the destination, e.g. +20 then -25 degrees, and is held for a
                // random time between m_minDirectionTime and m_maxDirectionTime. The loop ends
                // only at game end.
                float offSet = Random.Range (m_minAngleRange, m_maxAngleRange);

                side = -side;
                offSet *= side;
                Quaternion v3Rotation = Quaternion.Euler (0, offSet, 0);
                Vector3 direction = (destination - transform.position).normalized;
                Vector3 newDirection = v3Rotation * direction;
                m_direction = newDirection;
            }
        }

        private void SetVelocity(Vector3 velocity, float speed)
        {
            // With the default values velocity moves 0.5 x 0.1 = 5% of the way to the target each
            // tick; facing follows the eased velocity, not the target.
            Vector3 v3Velo = Vector3.Lerp (rb.velocity, velocity, m_smoothing * m_deltaTime);
            transform.forward = v3Velo.normalized;
            rb.velocity = v3Velo;

            // Animation speed eases toward the raw speed, not the scaled velocity, so with rate 1
            // the final phase animates toward 2.5.
            if(m_anim.speed == speed)
                return;

            m_anim.speed = Mathf.Lerp(m_anim.speed, speed, m_smoothing * m_deltaTime);
        }

        private void SetVelocity(float speed)
        {
            // Sets velocity and animation speed at once, with no easing.
            rb.velocity = transform.forward * speed * m_animSpeedRate;            

            m_anim.speed = speed;
        }

        public void StopMovement ()
        {
            // Both movement coroutines skip their updates while m_isStop is set.
            m_isStop = true;
            rb.velocity = transform.forward * 0;
        }

        public void CheckEnemyBoundray (Vector3 positionOf_rb)
        {
            // Until the enemy is strictly inside the inner area, its position is only tested,
            // never corrected.
            if(!m_isEnterEnemyBoundrayArea)
            {
                float x = positionOf_rb.x;
                float z = positionOf_rb.z;

                if(x < m_maxX && x > m_minX && z < m_maxZ && z > m_minZ)
                {
                    m_isEnterEnemyBoundrayArea = true;
                }

                return;
            }
            
            // After entry, x and z are clamped each tick and y is kept; with the inner area
            // spanning -10 to 10, an enemy at x 10.4 is put back at 10.
            transform.position = new Vector3(
                Mathf.Clamp (positionOf_rb.x, m_LargeMinX, m_LargeMaxX),
                positionOf_rb.y,
                Mathf.Clamp (positionOf_rb.z, m_LargeMinZ, m_LargeMaxZ)
            );

            transform.position = new Vector3(
                Mathf.Clamp (positionOf_rb.x, m_minX, m_maxX),
                positionOf_rb.y,
                Mathf.Clamp (positionOf_rb.z, m_minZ, m_maxZ)
            );

        }

        void _FixedUpdate ()
        {
            if(GamePlayManager.isGamePlayEnd)
            {
                m_anim.speed = 0;
                rb.isKinematic = true;
                SetVelocity(0);
                return;
            }
            else if(m_isStop == true)
                return;
            
            // Scans m_zombieMoveByBoundary from the last entry down and acts on the first whose
            // destination z is greater than the enemy's z.
            for(int i = m_zombieMoveByBoundary.Length - 1; i > -1 ; i--) 
            {
                if(m_enemyHealth.m_isDead)
                    break;

                Vector3 dest = m_zombieMoveByBoundary[i].Destination;

                if(transform.position.z < dest.z)
                {
                    float targetSpeed = m_zombieMoveByBoundary[i].speed * m_basicSpeedRate;
                    
                    // Nothing changes while the animation already runs at the target speed.
                    if(m_anim.speed == targetSpeed)
                        break;
                    
                    // Faces the defence point on the ground plane, with y dropped, then sets
                    // velocity and animation speed directly.
                    Vector3 v3Distance = GamePlayManager.m_DefensePoint.position - transform.position;
                    v3Distance = new Vector3(v3Distance.x, 0, v3Distance.z);
                    Vector3 offSet = v3Distance.normalized;
                    transform.forward = offSet;
                    SetVelocity(targetSpeed);

                    break;                    
                }
            }
        }

        IEnumerator _ControlMovement ()
        {            
            while (true)
            {
                yield return new WaitForSeconds (m_deltaTime);
                
                if(GamePlayManager.isGamePlayEnd)
                {
                    m_anim.speed = 0;
                    rb.isKinematic = true;
                    SetVelocity(0);
                    break;
                }

                if(m_enemyHealth.m_isDead)
                    break;
                else if(m_isStop)
                    continue;
                
                Vector3 positionOf_rb = transform.position;
                float speed;
                Vector3 destination;
                Vector3 direction;
                Vector3 velocity;

                switch(movingPhase)
                {
                case 0:
                {
                    speed = b1.speed * m_basicSpeedRate;
                    destination = b1.Destination;
                    direction = (destination - positionOf_rb).normalized;
                    velocity = direction * speed * m_animSpeedRate;

                    if(b1.Arrived (transform.position))
                    {
                        movingPhase += 1;
                        continue;
                    }
                }
                    break;

                case 1:
                {
                    speed = b2.speed * m_basicSpeedRate;
                    // Phases 1 and 2 here move straight along -z instead of following m_direction.
                    direction = Vector3.back;
                    velocity = direction * speed * m_animSpeedRate;

                    if(transform.position.z < b2.zDestination)
                    {
                        movingPhase += 1;
                        continue;
                    }
                }
                    break;
                    
                case 2:
                {
                    speed = b3.speed * m_basicSpeedRate;
                    direction = Vector3.back;
                    velocity = direction * speed * m_animSpeedRate;
                    
                    if(transform.position.z < b3.zDestination)
                    {
                        movingPhase += 1;
                        continue;
                    }
                }
                    break;

                default:
                {
                    speed = b4.speed * m_basicSpeedRate;
                    destination = b4.Destination;
                    direction = (destination - positionOf_rb).normalized;
                    velocity = direction * speed * m_animSpeedRate;
                }
                    break;
                }

                SetVelocity(velocity, speed);

                CheckEnemyBoundray (positionOf_rb);
            }
        }
    }
}
