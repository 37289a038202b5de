/*
 * Scene data component that holds a name, a big-enemy limit, soldier positions and four sets of
 * enemy point groups, each group being an array of WayPoints. IsDog and IsGiant read the full set
 * for the full point type and the basic set for every other type. They report whether any group in
 * that set contains a waypoint flagged for that enemy kind. JoinEnemyPointGroup builds new groups
 * by joining two sets index by index. The nested group class works out its flags and nearest end
 * distance from its waypoints on each read.
 */
using UnityEngine; 
using System.Collections.Generic;


namespace ZombieSlayer{
[System.Serializable]
public class SceneInfo : MonoBehaviour
{
	 
	public string m_name;
    public int m_maxBigEnenmy;
	public Transform[] m_soldierPoints;
	public EnemyPointGroup[] m_enemyPointBasicGroups;
    public EnemyPointGroup[] m_enemyPointFullGroups;
    public EnemyPointGroup[] m_enemyPointShortGroups1;
    public EnemyPointGroup[] m_enemyPointLongGroups1;

    /// <summary>
    /// Returns true at the first group holding a dog waypoint. An empty group set yields false, and
    /// a null one throws in the foreach.
    /// </summary>
    public bool IsDog(PhaseInfo.PointTypeEnum pointType)
    {
        EnemyPointGroup[] groups;
        if (pointType == PhaseInfo.PointTypeEnum.full)
        {
            groups = m_enemyPointFullGroups;
        }
        else
        {
            groups = m_enemyPointBasicGroups;
        }
        foreach (EnemyPointGroup group in groups)
        {
            if (!group.isExcludeDog)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Same set selection and scan as IsDog, but on the giant flags.
    /// </summary>
    public bool IsGiant(PhaseInfo.PointTypeEnum pointType)
    {
        EnemyPointGroup[] groups;
        if (pointType == PhaseInfo.PointTypeEnum.full)
        {
            groups = m_enemyPointFullGroups;
        }
        else
        {
            groups = m_enemyPointBasicGroups;
        }
        foreach (EnemyPointGroup group in groups)
        {
            if (!group.isExcludeGiant)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Pairs groups by index. The result has groups1.Length entries, so groups2 needs at least that
    /// many or indexing throws, and any extra groups2 entries are dropped. Example: 3 waypoints in
    /// groups1[0] and 2 in groups2[0] give 5, in slots 0-2 and then 3-4. The new groups share the
    /// same WayPoints references.
    /// </summary>
    public EnemyPointGroup[] JoinEnemyPointGroup(EnemyPointGroup[] groups1, EnemyPointGroup[] groups2)
    {
        EnemyPointGroup[] joinGroups = new EnemyPointGroup[groups1.Length]; 
        for(int i=0; i < groups1.Length; ++i)
        {
            EnemyPointGroup group1 = groups1[i];
            EnemyPointGroup group2 = groups2[i];
         
            int length = group1.wayPoints.Length + group2.wayPoints.Length;
            joinGroups[i] = new EnemyPointGroup();
            joinGroups[i].wayPoints = new WayPoints[length];

            group1.wayPoints.CopyTo(joinGroups[i].wayPoints, 0);
            group2.wayPoints.CopyTo(joinGroups[i].wayPoints, group1.wayPoints.Length);
        }
        return joinGroups;
    }

    [System.Serializable]
public class EnemyPointGroup
    { 
	public WayPoints[] wayPoints;
    float m_giantConstraint = 10;
    float m_bigConstraint = 6;
    float m_fastConstraint = 6;

    /// <summary>
    /// True when no waypoint is marked giant, including when the array is empty.
    /// </summary>
    public bool isExcludeGiant
    {
        get
        {
            foreach (WayPoints wayPoint in wayPoints)
            {
                if (wayPoint.m_isGiant)
                {
                    return false;
                }
            }
            return true;
        }
    }
    public bool isExcludeDog
    {
        get
        {
            foreach (WayPoints wayPoint in wayPoints)
            {
                if (wayPoint.m_isDog)
                {
                    return false;
                }
            }
            return true;
        }

    }
    public bool isExcludeBig
    {
        get
        {
            return false;
        }
        
    }
    public bool isExcludeFast
    {
        get
        {
            return false;
        }

    }
    /// <summary>
    /// Minimum distanceEnd over the waypoints. The first waypoint seeds the value so the starting 0
    /// is never taken as the minimum; for example 12, 5, 8 gives 5. An empty array gives 0.
    /// </summary>
    public float shortDistance
        {
            get
            {
                float distance = 0; 
                bool isFirst = true;
			foreach (WayPoints wayPoint in wayPoints)
                {
                    if (isFirst)
                    {
                        distance = wayPoint.distanceEnd;
                        isFirst = false;
                    }else
                    {
                        distance = Mathf.Min(distance, wayPoint.distanceEnd);
                    }
                }
                return distance;
            }
        }
	}

}
}
