/*
 * Turns the camera about its own y axis while the aim point sits in the outer tenth of the screen
 * on either side, and keeps the yaw within an arc around the starting direction.
 */
using UnityEngine;

namespace ZombieSlayer
{
    public class CaremaMove : MonoBehaviour 
    {
        float m_init_angle;
        public int m_rotateSpeed = 40;

        public float m_leftLimit = 50f;
        public float m_rightLimit = 50;

        void Start () 
        {
            m_init_angle = transform.eulerAngles.y;

            // Stores the left limit as 360 minus its value so both limits work on the 0..360
            // offset scale: a 50 degree left limit becomes 310.
            m_leftLimit = 360 - m_leftLimit;
        }

        void Update () 
        {
            // Horizontal aim position as a fraction of screen width, e.g. x 96 on a 1000 pixel
            // wide screen gives 0.096, which turns left.
            float rate = AimMove.position.x / Screen.width;

            if(rate < 0.1f || rate > 0.9f)
            {
                float angle = (transform.eulerAngles.y - m_init_angle + 360f) % 360f;

                // The offset from the start is taken in 0..360. With the defaults, an offset between
                // 50 and 310 degrees lies outside the allowed arc, so no turn is made from there.
                if(angle < m_leftLimit && angle > m_rightLimit)
                    return;

                if(rate < 0.1f)
                {
                    transform.Rotate(
                        0,
                        -m_rotateSpeed * Time.deltaTime,
                        0,
                        Space.Self
                    );

                    angle = (transform.eulerAngles.y - m_init_angle + 360f) % 360f;
                    
                    if(angle < m_leftLimit && angle > m_rightLimit)
                    {
                        // A turn that overshot into the blocked band is set back to just inside
                        // the left limit; the extra 0.1 degree keeps the offset out of the band so
                        // the check at the top does not stop the next turn.
                        transform.eulerAngles = new Vector3(
                            transform.eulerAngles.x,
                            m_leftLimit + m_init_angle + 0.1f,
                            transform.eulerAngles.z
                        );
                    }
                }

                if(rate > 0.9f)
                {
                    transform.Rotate(
                        0,
                        m_rotateSpeed * Time.deltaTime,
                        0,
                        Space.Self
                    );

                    angle = (transform.eulerAngles.y - m_init_angle + 360f) % 360f;
                    
                    if(angle < m_leftLimit && angle > m_rightLimit)
                    {
                        // The same correction on the right side, 0.1 degree inside the right
                        // limit.
                        transform.eulerAngles = new Vector3(
                            transform.eulerAngles.x,
                            m_rightLimit + m_init_angle - 0.1f,
                            transform.eulerAngles.z
                        );
                    }
                }
            }            
        }
    }
}
