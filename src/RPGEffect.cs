/*
 * Fires pooled rocket projectiles from a launcher, with muzzle flash, smoke, sound and an optional
 * fire animation. Awake fills a list of inactive projectiles. ShootEffect hides the loaded rocket
 * model and calls ThrowProjectile, which takes a projectile from that list or instantiates one
 * when the list is empty. ThrowProjectile then copies the damage settings onto the projectile's
 * Explosion and launches it. Each projectile's Explosion callbacks are registered once, when it is
 * created, and put it back into the list after it is deactivated, so firing and those callbacks
 * share the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RPGEffect : MonoBehaviour
{
    [HideInInspector]
    public float fireAnimSpeed = 1.1f;


    public Transform rocket;
    public Transform projectile;
    public Transform projectilePos;
    public float m_projectilesLoadCount = 2;
    public Transform muzzlesmoke;
    public float m_speed;

    [HideInInspector]
    public AudioSource fireAudioSource;
    [HideInInspector]
    public AudioClip fireSound;
    [HideInInspector]
    public float m_fireVolume;

    /// <summary>
    /// Holds idle, inactive projectiles. ThrowProjectile takes them from index 0, and the
    /// deactivation callback appends them.
    /// </summary>
    List<GameObject> m_projectiles = new List<GameObject>();

    [HideInInspector]
    public Transform m_gunFlash2;

    WaitForSeconds wait002 = new WaitForSeconds(0.02f);

    [HideInInspector]
    public AnimationClip fireAnim;
    [HideInInspector]
    public Animation myanimation;

    [HideInInspector]
    public int m_maxDamage;
    [HideInInspector]
    public float m_explosionScale;
    [HideInInspector]
    public float m_explosionRadius;
    [HideInInspector]
    public bool m_isAni;

    private void Awake()
    {
        // The count is a float, so a fractional value rounds up: 2 creates two projectiles, 2.5
        // creates three.
        for (int i = 0; i < m_projectilesLoadCount; i++)
        {
            GameObject go = InstProjectile();
            go.SetActive(false);

            m_projectiles.Add(go);
        }
    }

    public void ShootEffect(Vector3 direction)
    {
        // The rocket model on the launcher is hidden once it is fired; GenericShooter shows it
        // again at the reload.
        rocket.gameObject.SetActive(false);

        ThrowProjectile();

        StartCoroutine(flashthemuzzle());

        fireAudioSource.clip = fireSound;
        // Random.value lies between 0 and 1, so the pitch varies between 0.9 and 1.0 from shot to
        // shot.
        fireAudioSource.pitch = 0.9f + 0.1f * Random.value;
        fireAudioSource.Play();

        if (m_isAni)
        {

        myanimation[fireAnim.name].speed = fireAnimSpeed;
        myanimation.Play(fireAnim.name);
        }
    }


    IEnumerator flashthemuzzle()
    {
        var smoke = muzzlesmoke.GetComponent<ParticleSystem>();
        smoke.Emit(1);

        // The flash gets a random roll on each shot and stays visible for 0.05 seconds.
        m_gunFlash2.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
        m_gunFlash2.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.05f);
        m_gunFlash2.gameObject.SetActive(false);
    }

    GameObject InstProjectile()
    {
        GameObject newObject = Instantiate(projectile.gameObject, projectilePos.position, projectilePos.rotation);

        Explosion explosion = newObject.GetComponent<Explosion>();

        // On explosion the body is made kinematic so physics stops moving it, and child particles
        // are stopped and cleared at once.
        explosion.AddEventExploded((obj) =>
        {
            Rigidbody rigidBody = obj.GetComponent<Rigidbody>();
            rigidBody.isKinematic = true;

            ParticleSystem ps = obj.GetComponentInChildren<ParticleSystem>();
            if (ps)
            {
                ps.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            }
        });

        // Deactivation hides the object and returns it to the pool. These handlers are added only
        // here at creation, so a reused projectile is never registered twice.
        explosion.AddEventDeactivated((obj) =>
        {
            obj.SetActive(false);
            m_projectiles.Add(obj);
        });

        return newObject;
    }

    void ThrowProjectile()
    {
        GameObject rocket;

        // A reused projectile is moved back to the muzzle before launch. When the pool is empty a
        // fresh one is created, so under rapid fire the pool grows beyond the preload count.
        if (m_projectiles.Count > 0)
        {
            rocket = m_projectiles[0];
            rocket.transform.position = projectilePos.position;
            rocket.transform.rotation = projectilePos.rotation;
            m_projectiles.Remove(rocket);
        }
        else
        {
            rocket = InstProjectile();
        }

        Explosion explosion = rocket.GetComponent<Explosion>();

        // These values are copied on every launch, so changes to the launcher's damage fields
        // apply to the next shot, including shots from reused projectiles.
        explosion.m_maxDamage = m_maxDamage;
        explosion.m_explosionScale = m_explosionScale;
        explosion.m_explosionRadius = m_explosionRadius;

        rocket.GetComponent<Rocket1>().Launch();

        explosion.Launch();

        Rigidbody rigidBody = rocket.GetComponentInChildren<Rigidbody>();
        // Velocity is set last, after both Launch calls, along the muzzle's forward axis at
        // m_speed units per second.
        rigidBody.velocity = projectilePos.forward * m_speed;
    }
}
