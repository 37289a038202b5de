/*
 * Tests whether a direction's yaw, measured from the facing captured by Init, lies within
 * MinimumY..MaximumY; Init must run first.
 */
using UnityEngine;

namespace ZombieSlayer
{
public class SoldierPoint : MonoBehaviour {

	Vector3	forward;
	public	float MinimumY = -90.0F;
	public	float MaximumY = 90.0F;
	float m_minY = 270.0F;
	float m_maxY = 90.0F;
	
	public	void Init()
	{
		forward = transform.forward;
		m_maxY = MaximumY;
		m_minY = MinimumY + 360;
	}

	public bool WithinRange(Vector3 direct)
	{
		direct = new Vector3(direct.x, 0, direct.z);
		var rot = Quaternion.FromToRotation(forward, direct);
		// Yaws strictly between m_maxY and m_minY fail; with the defaults, 90 < y < 270 is
		// rejected.
		float yAngle = rot.eulerAngles.y % 360;
		if(yAngle > m_maxY && yAngle < m_minY)
		{
			return false;
		}
		return true;
	}
}

}
