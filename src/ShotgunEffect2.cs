/*
 * Plays a pump shotgun's firing, pumping, shell-by-shell reloading and shell ejection. ShootEffect
 * and ReloadEffect are coroutines that wait out their clips, so a caller can yield on them. Both
 * start Ejectshell, which waits a configured delay, takes a shell from the shared m_sells pool,
 * throws it, and returns it to the pool after one second. Apart from the fire sound and muzzle
 * flash, all of this happens only when m_isAni is set.
 */
using System.Collections;
using UnityEngine;

public class ShotgunEffect2 : MonoBehaviour
{
    [HideInInspector]
    public int m_clip = 10;

    public AudioClip pumpSound;
    public AudioClip reloadonceSound;
    public AudioClip reloadlastSound;

    public AnimationClip toreloadAnim;
    public AnimationClip reloadonceAnim;
    public AnimationClip reloadlastAnim;
    public AnimationClip pumpAnim;

    public Transform muzzleFlame;
    public Transform muzzlesmoke;
    public Transform handshell;
    [HideInInspector]
    public WaitForSeconds m_waitShellEject;
    [HideInInspector]
    public WaitForSeconds m_waitShellEject2;

    WaitForSeconds wait005 = new WaitForSeconds(0.05f);
    WaitForSeconds wait002 = new WaitForSeconds(0.02f);
    [HideInInspector]
    public AudioSource fireAudioSource;
    [HideInInspector]
    public AudioSource myAudioSource;

    [HideInInspector]
    public Animation myanimation;

    [HideInInspector]
    public ZombieSlayer.GenericShooter.ShellActive m_sells;
    [HideInInspector]
    public float m_fireVolume;
    [HideInInspector]
    public float m_etcVolume;

    [HideInInspector]
    public AnimationClip fireAnim;

    [HideInInspector]
    public float fireAnimSpeed;
    [HideInInspector]
    public AudioClip fireSound;
    [HideInInspector]
    public bool m_isAni;
    WaitForSeconds waitLastingShell = new WaitForSeconds(1f);
    private int activeSellsCount;

    void Awake()
    {
        // The hand-held shell starts hidden and is shown only during each load step of
        // ReloadEffect.
        handshell.gameObject.SetActive(false);
    }

    public IEnumerator ShootEffect(int currentammo)
    {
        StartCoroutine(flashthemuzzle());

        fireAudioSource.volume = m_fireVolume;
        fireAudioSource.clip = fireSound;
        fireAudioSource.pitch = 0.9f + 0.1f * Random.value;
        fireAudioSource.Play();

        if (m_isAni)
        {
            myanimation[fireAnim.name].speed = fireAnimSpeed;
            myanimation.Play(fireAnim.name);

            // length is the unscaled clip length, so this wait does not shorten when fireAnimSpeed
            // is raised.
            yield return new WaitForSeconds(myanimation[fireAnim.name].length);

            // Pumping, with its sound and shell ejection, is skipped when no ammo remains after
            // this shot.
            if (currentammo > 0)
            {
                myAudioSource.volume = m_etcVolume;
                myAudioSource.clip = pumpSound;
                myAudioSource.pitch = fireAnimSpeed;
                myAudioSource.Play();

                myanimation[pumpAnim.name].speed = fireAnimSpeed;
                myanimation.Play(pumpAnim.name);

                StartCoroutine(Ejectshell(0));

                yield return new WaitForSeconds(myanimation[pumpAnim.name].length);
            }
        }
    }

    IEnumerator flashthemuzzle()
    {

        muzzleFlame.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));


        muzzleFlame.gameObject.SetActive(true);
        yield return wait005;
        muzzleFlame.gameObject.SetActive(false);
    }


    public IEnumerator ReloadEffect(int currAmmo, int storeAmmo, float time)
    {
        if (m_isAni)
        {

            // Shells to load are the smaller of a full clip or everything available, minus what is
            // already loaded. With currAmmo 3, storeAmmo 20 and m_clip 10 that is 10 - 3 = 7; with
            // nothing in reserve it is 0.
            int reloadCount = Mathf.Min(currAmmo + storeAmmo, m_clip);
            reloadCount -= currAmmo;

            myAudioSource.volume = m_etcVolume;

            // The speed is sized as if a full clip were loaded, so loading fewer shells finishes
            // before time. Example: toreload 0.5 s, reloadonce 0.5 s and m_clip 10 give 5.5 s.
            // With time 2.75 the speed is 2 and each load takes 0.25 s, split into 0.1 s with the
            // shell shown and 0.15 s without.
            float totalAnimTime = toreloadAnim.length + (reloadonceAnim.length * m_clip);
            float reloadAnimSpeed = totalAnimTime / time;
            float loadTime = reloadonceAnim.length / reloadAnimSpeed;

            WaitForSeconds wait0 = new WaitForSeconds(toreloadAnim.length / reloadAnimSpeed);
            WaitForSeconds wait1 = new WaitForSeconds(loadTime * 0.4f);
            WaitForSeconds wait2 = new WaitForSeconds(loadTime * 0.6f);

            myanimation[toreloadAnim.name].speed = reloadAnimSpeed;
            myanimation.Play(toreloadAnim.name);

            myanimation[reloadonceAnim.name].speed = reloadAnimSpeed;
            yield return wait0;

            // Setting the default clip lets the parameterless Play in the loop restart
            // reloadonceAnim on every pass.
            myanimation.clip = reloadonceAnim;
            myAudioSource.clip = reloadonceSound;
            for (int i = 0; i < reloadCount; i++)
            {
                myAudioSource.Play();

                myanimation.Play();

                handshell.gameObject.SetActive(true);
                yield return wait1;

                handshell.gameObject.SetActive(false);
                yield return wait2;
            }

            myAudioSource.clip = reloadlastSound;
            myAudioSource.Play();

            myanimation.Play(reloadlastAnim.name);
            // Kind 1 selects m_waitShellEject2, the delay used at the end of a reload.
            StartCoroutine(Ejectshell(1));

            // This waits the unscaled length of reloadlastAnim, because its speed is not changed
            // here.
            yield return new WaitForSeconds(myanimation[reloadlastAnim.name].length);
        }
    }

    IEnumerator Ejectshell(int waitKind = 0)
    {
        // Kind 0 is the pump delay; any other value uses the end-of-reload delay.
        if (waitKind == 0)
        {
            yield return m_waitShellEject;
        }
        else
        {
            yield return m_waitShellEject2;
        }

        // The flag is checked after the delay, so clearing it during the wait still stops the
        // shell from being thrown.
        if (m_isAni == false)
        {
            yield break;
        }

        ZombieSlayer.GenericShooter.ShellActive.Item item = m_sells.GetShell(null);
        GameObject shellInstance = item.shell;

        // Force and torque act in the shell's local axes. The rotation then gets a random yaw of
        // up to 90 degrees either way from this object's local rotation.
        shellInstance.GetComponent<Rigidbody>().AddRelativeForce(60, 70, 0);
        shellInstance.GetComponent<Rigidbody>().AddRelativeTorque(500, 20, 800);

        shellInstance.transform.localRotation = transform.localRotation * Quaternion.Euler(0, Random.Range(-90f, 90f), 0);

        activeSellsCount++;

        yield return waitLastingShell;

        // The item index returns this shell to the pool one second after ejection.
        m_sells.Deactivate(item.index);
    }
}
