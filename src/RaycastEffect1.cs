/*
 * Draws a brief tracer line for a hitscan shot and plays the impact effect that matches what was
 * hit. The component registers itself as the static instance in Start, which also preloads the
 * three hit effects. The static Shoot runs the coroutine on that instance, so Shoot needs that
 * Start to have run first.
 */
using System.Collections;
using UnityEngine;

public class RaycastEffect1 : MonoBehaviour
{
    WaitForSeconds m_wait001 = new WaitForSeconds(0.01f);

    public HitEffect m_hitEffectStructure;
    public HitEffect m_hitEffectBody;
    public HitEffect m_hitEffectHead;

    int m_layermask;

    public static RaycastEffect1 instance;
    void Start()
    {
        instance = this;

        m_layermask = (1 << LayerMask.NameToLayer("Structure")) |
                     (1 << LayerMask.NameToLayer("Floor")) |
                     (1 << LayerMask.NameToLayer("EnemyHead")) |
                     (1 << LayerMask.NameToLayer("EnemyBody"));

        m_hitEffectStructure.PreLoadParticles(50);
        m_hitEffectBody.PreLoadParticles(20);
        m_hitEffectHead.PreLoadParticles(15);
    }

    public static void Shoot(LineRenderer gunLine, Transform gunEnd, Ray shootRay, RaycastHit shootHit, string hitTag, float particleBaseSize)
    {
        instance.StartCoroutine(instance.ShootRay(gunLine, gunEnd, shootRay, shootHit, hitTag, particleBaseSize));
    }


    IEnumerator ShootRay(LineRenderer gunLine, Transform gunEnd, Ray shootRay, RaycastHit shootHit, string hitTag, float particleBaseSize)
    {
        Vector3 rayDest;

        // An empty tag means a miss. The tracer then ends 20 units along the ray instead of at
        // shootHit.point.
        if (hitTag == string.Empty)
        {
            rayDest = shootRay.origin + shootRay.direction * 20;
        }
        else
        {
            rayDest = shootHit.point;
        }

        StartCoroutine(ShowGunLine(gunLine, gunEnd.position, rayDest));

        // A tag other than these three still draws the tracer but plays no hit effect. A null tag
        // takes the hit-point branch above and lands here in default.
        switch (hitTag)
        {
            case "head1":
                m_hitEffectHead.HitShot(shootHit, particleBaseSize);
                break;
            case "body1":
                m_hitEffectBody.HitShot(shootHit, particleBaseSize);
                break;

            case "structure":
                m_hitEffectStructure.HitShot(shootHit, particleBaseSize);
                break;

            default:
                rayDest = shootRay.origin + shootRay.direction * 20;
                break;
        }

        yield return m_wait001;
    }

    /// <summary>
    /// Both endpoints are set before the line is enabled. It stays visible for one 0.01 second wait
    /// and is then hidden.
    /// </summary>
    IEnumerator ShowGunLine(LineRenderer gunLine, Vector3 origin, Vector3 dest)
    {
        gunLine.SetPosition(0, origin);
        gunLine.SetPosition(1, dest);
        gunLine.enabled = true;

        yield return m_wait001;

        gunLine.enabled = false;
    }
}
