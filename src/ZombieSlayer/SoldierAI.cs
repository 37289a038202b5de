/*
 * Picks a target enemy and an aim point for an AI soldier. SetShootZombie scans living enemies and
 * keeps those that CheckPointBlank finds within weapon range with an unblocked ray. It prefers
 * enemies inside the soldier point's range, sorts them nearest first, and picks one with rolls
 * based on mentality. GetShootPoint then aims at the chosen enemy's head or body, and
 * CalcShootPoint scatters that point by distance, weapon spread and skill. m_selectedEh,
 * m_selectedPart and m_isFirstShot carry state between calls, so SetShootZombie comes before
 * GetShootPoint, and m_sInfo, m_wShooting and m_soldierPoint must be assigned beforehand.
 */
using UnityEngine; 
using UnityEngine.AI; 
using System.Collections.Generic; 

namespace ZombieSlayer{
    public class SoldierAI : MonoBehaviour
    {
        [HideInInspector]
        public SoldierInfo m_sInfo;
        Vector3 m_destinationPosition;
        [HideInInspector]
        public WeaponShooting m_wShooting;
        [HideInInspector]
        public SoldierPoint m_soldierPoint;
        [HideInInspector]
        public EnemyHealth m_selectedEh;

        /// <summary>
        /// Pairs an enemy with its distance. Sorting, comparison and equality all use the distance
        /// alone, so two different enemies at the same distance compare as equal.
        /// </summary>
        private class EnemyDistanceItem : System.IEquatable<EnemyDistanceItem>, System.IComparable<EnemyDistanceItem>
        {
            public EnemyHealth enemy { get; set; }
            public float distance { get; set; }

            public override string ToString()
            {
                return "Name: " + enemy.gameObject.name + "   Distance: " + distance;
            }

            /// <summary>
            /// Null or a non-item object is unequal; otherwise the typed overload decides.
            /// </summary>
            public override bool Equals(System.Object obj)
            {
                if (obj == null)
                {
                    return false;
                }
                EnemyDistanceItem other = obj as EnemyDistanceItem;
                if (other == null)
                {
                    return false;
                }
                return this.Equals(other);
            }

            /// <summary>
            /// 이름의 오름차순 정렬
            /// </summary>
            public int SortByNameAscending(string name1, string name2)
            {

                return name1.CompareTo(name2);
            }

            public int CompareTo(EnemyDistanceItem comparePart)
            {
                // A null value means that this object is greater.
                if (comparePart == null)
                {
                    return 1;
                }
                else
                {
                    return this.distance.CompareTo(comparePart.distance);
                }
            }

            public bool Equals(EnemyDistanceItem other)
            {
                if (other == null)
                    return false;

                return (this.distance.Equals(other.distance));
            }
        }



        
       public WeaponInfo wInfo { get { return m_wShooting.m_wInfo; } }

        Ray m_shootRay;
        int m_layermask;
        int m_maxVal = 100;
        float m_skillNormal = 0;
        /// <summary>
        /// Skill scaled to 0..1 by dividing by 100; for example, skill 70 gives 0.7. Zero also
        /// means not yet computed, so a skill of 0 is recomputed on every read.
        /// </summary>
        public float skillNormal { get {
                if (m_skillNormal == 0)
                {
                    m_skillNormal = (float)m_sInfo.skill / m_maxVal;
                }
                return m_skillNormal;
            } }
        public bool m_isFirstShot;
        [HideInInspector]
        public int m_selectedPart;
        Vector3 _center1 = Vector3.zero;
        /// <summary>
        /// The soldier's x and z at the gun end's height. It is computed on first read and then
        /// kept, so later movement of the soldier is not reflected.
        /// </summary>
        public Vector3 center1 { get {
                if (_center1 == Vector3.zero)
                {
                    _center1 = new Vector3(this.transform.position.x, m_wShooting.gunEnd.position.y, this.transform.position.z);
                }
                return _center1; } }
        void Awake()
		{ 
			m_shootRay = new Ray();
			// Rays hit only these layers, so a miss means nothing on them lies along the line.
			// Enemy colliders count as hits only if they sit on one of these layers.
			m_layermask = (1<<LayerMask.NameToLayer("Structure")) | (1<<LayerMask.NameToLayer("Floor")) | (1<<LayerMask.NameToLayer("Soldier")); 
            m_distList1 = new List<EnemyDistanceItem>();
            m_distList2 = new List<EnemyDistanceItem>();
        }

        /// <summary>
        /// Tests a top point and a bottom point on the enemy's vertical centre line, top first.
        /// Returns the enemy if a point is within weapon range and the ray to it either hits
        /// nothing or first hits a collider of this enemy; otherwise returns null.
        /// </summary>
        EnemyHealth CheckPointBlank(EnemyHealth eh)
        {
            Vector3 topPoint = new Vector3(eh.center.x, eh.maxExtents.y, eh.center.z);
            Vector3 bottomPoint = new Vector3(eh.center.x, eh.minExtents.y, eh.center.z);
            Vector3[] points = new Vector3[] { topPoint, bottomPoint };

            for (int i = 0, length = points.Length; i < length; ++i)
            {
                Vector3 dirc = (points[i] - center1).normalized;
                float dist = (points[i] - center1).magnitude;
                if(dist > wInfo.m_range )
                {
                    continue;
                }
                m_shootRay.origin = center1;
                m_shootRay.direction = dirc;

                RaycastHit shootHit;

                // The ray stops at the point, so anything behind the enemy is ignored.
                if (Physics.Raycast(m_shootRay, out shootHit, dist, m_layermask))
                {
                    EnemyHealth enemyHealth = shootHit.collider.GetComponentInParent<EnemyHealth>();
                    if (enemyHealth == eh)
                    {
                        return eh;
                    }
                }
                else
                {
                    return eh;
                }
            }
            return null;
        }

        List<EnemyDistanceItem> m_distList1;
        List<EnemyDistanceItem> m_distList2;

        public void SetShootZombie()
        {
            // Cleared first, so when no enemy qualifies the soldier is left with no target.
            m_selectedEh = null;
            if (EnemyManager.m_enemys.Count < 1)
                return;
            m_distList1.Clear(); 
            m_distList2.Clear(); 
            int length = EnemyManager.m_enemys.Count; 
            for(int i=0; i < length; ++i)
            {
                if (EnemyManager.m_enemys[i].m_isDead)
                {
                    continue;
                }

                EnemyHealth eh = CheckPointBlank(EnemyManager.m_enemys[i]);
                if (eh == null)
                {
                    continue;
                }
                Vector3 center2 = eh.center;
                float distance = (center2 - center1).magnitude; 
                Vector3 distVector = center2 - center1; 
                // Enemies inside the soldier point's range form the preferred list. Any of them
                // beats every enemy outside that range, even a nearer one.
                if (m_soldierPoint.WithinRange(distVector)) 
                {
                    m_distList1.Add(new EnemyDistanceItem { enemy = eh, distance = distance });
                }else
                {
                    m_distList2.Add(new EnemyDistanceItem { enemy = eh, distance = distance });
                }
            }
            List<EnemyDistanceItem> targetList;
            
            if (m_distList1.Count > 0)
            {
                targetList = m_distList1;
            }else if (m_distList2.Count > 0)
            {
                targetList = m_distList2;
            }else
            {
                return;
            }
            // Sorts by ascending distance through EnemyDistanceItem.CompareTo, so the nearest
            // comes first.
            targetList.Sort();

            length = targetList.Count; 
            for (int i = 0; i < length; ++i)
            {
                Debug.DrawRay(center1, targetList[i].enemy.center - center1, Color.green, 0.5f); 
            }
            // Walks from the nearest, giving each candidate a mentality / 100 chance; the roll is
            // 1..100 because the int upper bound is exclusive. With mentality 60 the nearest is
            // taken 60% of the time, the next 24%, and so on.
            for (int i = 0; i < length; ++i)
            {
                int mentalValue = Random.Range(1, m_maxVal + 1);
                if (mentalValue <= m_sInfo.mentality)
                {
                    m_selectedEh = targetList[i].enemy;
                    break;
                }
            }
            // If every roll fails, the farthest candidate is taken.
            if (m_selectedEh == null)
            {
                m_selectedEh = targetList[targetList.Count - 1].enemy;
            }
        }

        /// <summary>
        /// 각 파츠의 Collider의 bounds의 center를 가져온다. 
        /// </summary>
        /// <returns></returns>
        public Vector3 GetShootPoint()
        {
            // Returns the zero vector when there is no target.
            m_destinationPosition = Vector3.zero;
            EnemyHealth eh = m_selectedEh; 
            if (eh)
            {
                if (wInfo.m_projectileType == WeaponInfo.ProjectileTypeEnum.grenade || wInfo.m_projectileType == WeaponInfo.ProjectileTypeEnum.rocket)
                {
                    // Grenades and rockets always aim at the body and store that choice.
                    m_selectedPart = 2;
                }
              
                // A part chosen by an earlier call is reused. A new part is rolled only when
                // m_selectedPart is neither 1 nor 2.
                if (m_selectedPart == 1)
                {
                    m_destinationPosition = GetShootPointHead();
                    return m_destinationPosition;
                }
                else if (m_selectedPart == 2)
                {
                    m_destinationPosition = GetShootPointBody();
                    return m_destinationPosition;
                }
                Vector3 headPoint = GetShootPointHead();
                Vector3 bodyPoint = GetShootPointBody();
                // The roll runs from 0 to 80 after truncation, and the head is chosen when it is
                // at most mentality. With mentality 40, rolls 1..51 qualify, which is 51%;
                // mentality 80 or more always picks the head.
                int rand = (int)(Random.Range(1, m_maxVal + 1) * 0.8f);
                if (rand <= m_sInfo.mentality)
                {
                    m_selectedPart = 1;
                    m_destinationPosition = headPoint;
                }else
                {
                    m_selectedPart = 2;
                    m_destinationPosition = bodyPoint;
                }
            }
            return m_destinationPosition;
        }

        Vector3 GetShootPointHead() { 

            Vector3 point = Vector3.zero; 
            EnemyHealth eh = m_selectedEh;
            // Only the first head collider is used; with none, the zero vector is returned.
            int length = eh.m_headCollider.Length; 
            for (int i = 0; i < length; ++i)
            {
                point = CalcShootPoint(eh.m_headCollider[i], 0.01f); 
                break;
            }

            
            return point;
        }

        Vector3 GetShootPointBody()
        {

            Vector3 point = Vector3.zero;
            EnemyHealth eh = m_selectedEh;
            // Same as the head case, but with the first body collider and a wider 0.02 base
            // spread.
            int length = eh.m_bodyCollider.Length;
            for (int i = 0; i < length; ++i)
            {
                point = CalcShootPoint(eh.m_bodyCollider[i], 0.02f);
                break;
            }


            return point;
        }

        /// <summary>
        /// Returns a random point in a cube around the collider's centre. Its half-width is dist ×
        /// multiple × skillWeight, where dist is the distance from the gun end. Example: dist 20,
        /// multiple 0.02 with no added shot range, and skill 50 give weight 2.3 and half-width
        /// 0.92.
        /// </summary>
        Vector3 CalcShootPoint(Collider coll, float multiple)
        {
            // Measured from the gun end, not from the center1 property, which this local hides.
            Vector3 center1 = m_wShooting.gunEnd.position;
            Vector3 center2 = coll.bounds.center;
            float dist = (center2 - center1).magnitude;

            // Grenades aim higher by m_upAimRate × 2% of the distance and get no shot-range spread
            // added.
            if (wInfo.m_projectileType == WeaponInfo.ProjectileTypeEnum.grenade)
            {
                if (wInfo.m_projectileType == WeaponInfo.ProjectileTypeEnum.grenade)
                {
                    float h = dist * 0.02f;
                    center2 += new Vector3(0,wInfo.m_upAimRate * h,0);
                }
            }
            else if (wInfo.m_projectileCount <= 1)
            {
                // Single-projectile weapons widen the spread: the minimum range on the first shot,
                // which then clears m_isFirstShot, and the maximum range after that.
                // Multi-projectile weapons keep the base value.
                if (m_isFirstShot)
                {
                    multiple += wInfo.m_minShotRandomRange;
                    m_isFirstShot = false;
                }
                else
                {
                    multiple += wInfo.m_maxShotRandomRange;
                }
            }
            
            // Runs from 3.3 at skill 0 down to 1.3 at full skill, so lower skill scatters more.
            float skillWeight = (1 - skillNormal) * 2 + 1.3f;
            float range = dist * multiple * skillWeight;
            
            float x = center2.x; 
            float y = center2.y; 
            float z = center2.z;
            // Float Random.Range includes both ends.
            x = Random.Range(x - range, x + range);
            y = Random.Range(y - range, y + range);
            z = Random.Range(z - range, z + range); 

            return new Vector3(x,y,z);
        }
    }


}
