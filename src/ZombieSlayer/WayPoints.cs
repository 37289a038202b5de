/*
 * Describes an enemy path: a spawn point, a first point, ordered middle points and an end point.
 * Each WayPoint is an area given by a transform's position, rotation and scale. It picks one
 * random spot inside that area the first time its destination is read, keeps it, and counts as
 * reached within 0.8 units measured horizontally.
 */
using System;
using UnityEngine;

namespace ZombieSlayer
{
    #region class

    public class WayPoints : MonoBehaviour
    {
        public Transform m_spawnPoint;
        public WayPoint m_firstPoint;
        public WayPoint m_endPoint;
        public WayPoint[] m_wayPoints;
        public bool m_isDog;
        public bool m_isGiant = true;

        public float distanceEnd{
            get{
                return Mathf.Abs((m_firstPoint.position - m_endPoint.position).magnitude);
            }
        }
    }

	[Serializable]
    public class WayPoint
    {
        // point
        public Transform point;
        public float speed;
        public Vector3 destination{ get{
                // Cached after the first read, so Arrived and Distance always measure against the
                // same spot.
                if (m_destination == null)
                {
                    m_destination = GetDestination();
                }
                return m_destination.Value;
            } }

        public Vector3 position{ get{  return point.position;  } }
        Nullable<Vector3> m_destination;

        public Vector3 GetDestination()
        {
			float px = point.position.x;
			float pz = point.position.z;
			float py = point.position.y;


			Vector3 center = new Vector3 (px, py, pz);
			// Local scale sets the area size, rotated by the world rotation: scale x 4 and z 2
			// give offsets within ±2 on x and ±1 on z.
			Quaternion rotation = point.localToWorldMatrix.rotation;

			float scaleX = point.localScale.x;
			float scaleZ = point.localScale.z;
			float halfX = scaleX / 2.0f;
			float halfZ = scaleZ / 2.0f;
			
			float xm = UnityEngine.Random.Range(-halfX, halfX);
			float zm = UnityEngine.Random.Range(-halfZ, halfZ);

			Vector3 direction = new Vector3 (xm, 0.0f, zm);

			Vector3 rotateddirection = rotation * direction;

            return rotateddirection + center;
        }

        public bool Arrived(Vector3 position)
        {
            if (Distance(position) < 0.8f)
            {
                return true;
            }
            return false;
        }
        public float Distance(Vector3 position)
        {
            // The destination is moved to the given position's height, so only horizontal distance
            // counts.
            Vector3 dest = new Vector3(destination.x, position.y, destination.z);
            return Vector3.Distance(position, dest);
        }

        public float angleFromPlayer{
            get{
                Vector3 toStart = position - GamePlayManager.m_player.position;
                Quaternion currentRotation = Quaternion.FromToRotation(GamePlayManager.m_player.forward, toStart);
                float angle = currentRotation.eulerAngles.y;
                // Wraps the yaw into -180 to 180, so 270 becomes -90 and the sign gives the side
                // relative to the player's forward.
                if (angle > 180)
                    angle -= 360;
                return angle;
            }
        }
    }

    #endregion
}
