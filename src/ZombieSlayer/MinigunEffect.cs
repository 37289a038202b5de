/*
 * Drives a minigun's looping fire sound, servo whine, muzzle particles, optional looping fire
 * animation and barrel spin on every frame. StartEffect and StopEffect only flip a flag. Update
 * passes each frame's delta time to Effect, which starts or stops the looping parts and spins the
 * barrels. When firing starts, spin speed and servo pitch jump straight to full. When it stops,
 * both ease toward zero over later frames, so the barrels keep turning and the servo keeps
 * sounding for a while.
 */
using UnityEngine;

namespace ZombieSlayer
{
    public class MinigunEffect : MonoBehaviour
    {
        [HideInInspector]
        public float fireAnimSpeed = 1.8f;
    
        public AudioClip servosound;
        public Transform barrels;
        public Vector3 barrelrotatedirection;
        public AudioSource servoAudioSource;
    
        private float barrelsrotatespeed;
        /// <summary>
        /// These hold the current spin in degrees per second along barrelrotatedirection and the
        /// servo pitch. Both persist between frames so they can ease down after firing stops.
        /// </summary>
        private float wantedspeed;
        private float wantedpitch;
        private float pitchspeed;
    
        [HideInInspector]
        public float m_soldierKind = 0;
        [HideInInspector]
        public GenericShooter m_genericShooter;
    
        private float m_detaTime = 0.02f;
        [HideInInspector]
        public float m_fireVolume;
        private float m_servovolume;
    
        private float fireAnimTerm = 0.06f;
        [HideInInspector]
        public Animation myanimation;
        [HideInInspector]
        public AnimationClip fireAnim;
        [HideInInspector]
        public Transform muzzle;
    
        [HideInInspector]
        public GameObject m_gunLight;
        [HideInInspector]
        public ParticleSystem m_gunParticles;
    
        [HideInInspector]
        public AudioSource fireAudioSource;
        [HideInInspector]
        public AudioClip fireSound;
    
        [HideInInspector]
        public WaitForSeconds m_waitShellEject;
        private WaitForSecondsRealtime m_waitDetaTimeReal;
        private float fireAnimTime;
        private bool m_isAni;
        private bool isEnd;
        private bool isShoot;
    
        void Start()
        {
            m_waitDetaTimeReal = new WaitForSecondsRealtime(m_detaTime);
            // Volumes are set only once, here, so m_fireVolume must be assigned before this
            // component's first frame; later changes to it are not applied.
            fireAudioSource.volume = m_fireVolume;
            servoAudioSource.volume = m_fireVolume;
            isEnd = false;
        }
    
        public void StartEffect(bool isAni)
        {
            // The animation flag is kept after StopEffect, so the stop branch still knows whether
            // to touch the animation.
            m_isAni = isAni;
            isShoot = true;
    
        }
        public void StopEffect()
        {
            isShoot = false;
        }
    
        void Update()
        {
            Effect(Time.deltaTime);
        }
    
        void Effect(float deltatime)
        {
            // Without a muzzle the whole effect is skipped, including the barrel spin.
            if (muzzle == null)
            {
                return;
            }
    
            // Pausing stops all sound and particles and clears isShoot. Firing then stays off
            // after the pause until StartEffect is called again.
            if (Time.timeScale == 0.0f)
            {
                m_gunParticles.Stop();
                fireAudioSource.Stop();
                servoAudioSource.Stop();
                isShoot = false;
            }
    
            if (isShoot)
            {
                barrelsrotatespeed = 2000;
                pitchspeed = 1.0f;
    
                wantedspeed = barrelsrotatespeed;
                wantedpitch = pitchspeed;
    
                // Each looping part starts only when it is not already playing, so calling this
                // every frame does not restart it.
                if (!servoAudioSource.isPlaying)
                {
                    servoAudioSource.clip = servosound;
                    servoAudioSource.loop = true;
                    servoAudioSource.Play();

                }
    
                if (!m_gunParticles.isPlaying)
                {
                    var main = m_gunParticles.main;
                    main.loop = true;
                    main.simulationSpeed = 3f;
    
                    m_gunParticles.Play();
                }
    
                if (m_isAni)
                {
                    if (!myanimation.isPlaying)
                    {
                        myanimation[fireAnim.name].speed = fireAnimSpeed;
                        myanimation.wrapMode = WrapMode.Loop;
                        myanimation.Play(fireAnim.name);
    
                        fireAnimTime = Time.time;
                    }
                }
    
                if (!fireAudioSource.isPlaying)
                {
                    fireAudioSource.clip = fireSound;
                    // A pitch of 7 plays the fire clip seven times faster, and looping turns it
                    // into continuous fire.
                    fireAudioSource.pitch = 7f;
                    fireAudioSource.loop = true;
                    fireAudioSource.Play();
                }
            }
            else
            {
                if (m_isAni)
                {
                    // The animation is not stopped while m_genericShooter reports a reload in
                    // progress.
                    if (m_genericShooter.m_isReloading == false)
                    {
                        myanimation.Stop();
                    }
                }
                    
    
                barrelsrotatespeed = 0;
                pitchspeed = 0;
    
                // The factor is fixed per frame, not based on delta time. Each frame removes 0.06
                // of the remaining spin and 0.08 of the remaining pitch: from 2000 the spin is
                // 1880 after one frame and about 1077 after ten. The slowdown is therefore faster
                // at higher frame rates.
                wantedspeed =Mathf.Lerp(wantedspeed, barrelsrotatespeed,m_detaTime * 3);
                wantedpitch = Mathf.Lerp(wantedpitch, pitchspeed,m_detaTime*4);
    
                fireAudioSource.Stop();
                if (m_isAni)
                {
                    // This second stop applies only when the component's default clip is fireAnim.
                    if (myanimation.clip == fireAnim)
                    {
                        myanimation.Stop();
                    }
                }
               
                m_gunParticles.Stop();
            }
    
            servoAudioSource.pitch = wantedpitch;
    
            // Rotate takes Euler degrees, so at full speed the barrels turn 2000 times the
            // direction vector each second, scaled by this frame's delta time.
            barrels.Rotate(barrelrotatedirection * deltatime * wantedspeed);
        }
    }
}
