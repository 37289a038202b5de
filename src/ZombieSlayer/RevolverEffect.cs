/*
 * Animates a revolver reload: opening the cylinder, ejecting spent cases, loading rounds one at a
 * time into visible chambers, and closing it. ReloadEffect stretches every clip to fit the
 * requested reload time and starts Ejectshell partway through the opening. It then loads the empty
 * chambers, calling SetAmmoDrum to show how many rounds sit in the drum. Ejectshell starts one
 * ProcEjectshell per empty chamber, and each of those borrows a shell from the shared m_sells pool
 * for one second. A caller yielding on ReloadEffect waits out the whole reload time, even with
 * animation off.
 */
using System.Collections;
using UnityEngine;

namespace ZombieSlayer
{
    public class RevolverEffect : MonoBehaviour
    {
        public Transform bullet1;
        public Transform bullet2;
        public Transform bullet3;
        public Transform bullet4;
        public Transform bullet5;
        public Transform bullet6;

        public AudioClip toreloadSound;
        public AudioClip reloadonceSound;
        public AudioClip reloadlastSound;

        public AnimationClip toreloadAnim;
        public AnimationClip reloadonceAnim;
        public AnimationClip reloadlastAnim;
        public AnimationClip reloadB1Anim;
        public AnimationClip reloadB2Anim;
        public AnimationClip reloadB3Anim;
        public AnimationClip reloadB4Anim;
        public AnimationClip reloadB5Anim;
        public AnimationClip reloadB6Anim;
        [HideInInspector]
        public WaitForSeconds m_waitShellEject;
        [HideInInspector]
        public AudioSource myAudioSource;
        [HideInInspector]
        public Animation myanimation;
        [HideInInspector]
        public GenericShooter.ShellActive m_sells;
        /// <summary>
        /// Counts the chambers filled so far during a reload. It starts at the number of rounds
        /// left before reloading.
        /// </summary>
        private int bulletactivator;
        [HideInInspector]
        public float m_etcVolume;
        [HideInInspector]
        public bool m_isAni;
        WaitForSeconds waitLastingShell = new WaitForSeconds(1f);
        private int activeSellsCount;
        /// <summary>
        /// Caps how many rounds are loaded and sets how many cases are ejected. The drum display
        /// and loading branches cover six chambers.
        /// </summary>
        public int clipSize = 6;

        public IEnumerator ReloadEffect(int currAmmo, int storeAmmo, float time)
        {
            if (m_isAni == false)
            {
                // Without animation the coroutine still lasts the full reload time, so callers
                // waiting on it see the same timing.
                yield return new WaitForSeconds(time);
                yield break;
            }

            myAudioSource.volume = m_etcVolume;
            // Shows the rounds still loaded before the cylinder opens.
            SetAmmoDrum(currAmmo);

            //열리는 애니메이션
            float totalAnimTime = toreloadAnim.length + reloadB5Anim.length + reloadB6Anim.length
                                + reloadB3Anim.length + reloadB4Anim.length + reloadB2Anim.length
                                + reloadB1Anim.length + reloadlastAnim.length;

            // All clips share one speed so the whole sequence fits in time. Example: if the eight
            // clips total 3 seconds and time is 1.5, the speed is 2 and each wait is its clip
            // length divided by 2. The total counts all six load clips, so loading fewer rounds
            // ends early.
            float reloadAnimSpeed = totalAnimTime / time;
            // The sound pitch uses the same speed factor, so the reload sounds keep pace with the
            // faster clips.
            myAudioSource.pitch = reloadAnimSpeed;

            myAudioSource.clip = toreloadSound;
            myAudioSource.Play();
            myanimation[toreloadAnim.name].speed = reloadAnimSpeed;
            myanimation.Play(toreloadAnim.name);

            // The opening wait is split 60/40 so that case ejection starts partway through the
            // opening clip.
            yield return new WaitForSeconds(myanimation[toreloadAnim.name].length * 0.6f / reloadAnimSpeed);

            // Spent cases are the empty chambers: clipSize minus the rounds still loaded.
            StartCoroutine(Ejectshell(currAmmo));
            bulletactivator = currAmmo;


            yield return new WaitForSeconds(myanimation[toreloadAnim.name].length * 0.4f / reloadAnimSpeed);

            // Loading stops at whichever is smaller, six chambers or the rounds in the drum and in
            // reserve together. It starts from currAmmo, so only the empty chambers are filled.
            float ReloadCount = Mathf.Min(clipSize,currAmmo+storeAmmo);

            // With currAmmo 2 and storeAmmo 10 the limit is 6, so four passes load chambers 3 to
            // 6. If currAmmo already reaches the limit, nothing is loaded and only the closing
            // clip plays.
            while(bulletactivator < ReloadCount)
            {
                // The drum shows the new round as soon as its load clip starts.
                SetAmmoDrum(bulletactivator+1);

                // Each branch plays the clip for the chamber being filled and advances
                // bulletactivator by one. The clip order B5, B6, B3, B4, B2, B1 matches the order
                // in which SetAmmoDrum reveals bullets.
                if (bulletactivator == 0)
                {
                    myanimation[reloadB5Anim.name].speed = reloadAnimSpeed;
                    myanimation.Play(reloadB5Anim.name);
                    myAudioSource.clip = reloadonceSound;
                    myAudioSource.Play();

                    bulletactivator++;

                    yield return new WaitForSeconds(myanimation[reloadB5Anim.name].length / reloadAnimSpeed);
                }
                else if (bulletactivator == 1)
                {
                    myanimation[reloadB6Anim.name].speed = reloadAnimSpeed;
                    myanimation.Play(reloadB6Anim.name);
                    myAudioSource.clip = reloadonceSound;
                    myAudioSource.Play();

                    bulletactivator++;
                    yield return new WaitForSeconds(myanimation[reloadB6Anim.name].length / reloadAnimSpeed);
                }
                else if (bulletactivator == 2)
                {
                    myanimation[reloadB3Anim.name].speed = reloadAnimSpeed;
                    myanimation.Play(reloadB3Anim.name);
                    myAudioSource.clip = reloadonceSound;
                    myAudioSource.Play();

                    bulletactivator++;
                    yield return new WaitForSeconds(myanimation[reloadB3Anim.name].length / reloadAnimSpeed);
                }
                else if (bulletactivator == 3)
                {
                    myanimation[reloadB4Anim.name].speed = reloadAnimSpeed;
                    myanimation.Play(reloadB4Anim.name);
                    myAudioSource.clip = reloadonceSound;
                    myAudioSource.Play();

                    bulletactivator++;
                    yield return new WaitForSeconds(myanimation[reloadB4Anim.name].length / reloadAnimSpeed);
                }
                else if (bulletactivator == 4)
                {
                    myanimation[reloadB2Anim.name].speed = reloadAnimSpeed;
                    myanimation.Play(reloadB2Anim.name);
                    myAudioSource.clip = reloadonceSound;
                    myAudioSource.Play();

                    bulletactivator++;
                    yield return new WaitForSeconds(myanimation[reloadB2Anim.name].length / reloadAnimSpeed);
                }
                else if (bulletactivator == 5)
                {
                    myanimation[reloadB1Anim.name].speed = reloadAnimSpeed;
                    myanimation.Play(reloadB1Anim.name);
                    myAudioSource.clip = reloadonceSound;
                    myAudioSource.Play();

                    bulletactivator++;
                    yield return new WaitForSeconds(myanimation[reloadB1Anim.name].length / reloadAnimSpeed);
                }
            }

            // The closing clip plays after loading, however many rounds went in.
            myAudioSource.clip = reloadlastSound;
            myAudioSource.Play();
            myanimation[reloadlastAnim.name].speed = reloadAnimSpeed;
            myanimation.Play(reloadlastAnim.name);

            // This is the last wait, so the coroutine ends with the closing clip.
            yield return new WaitForSeconds(myanimation[reloadlastAnim.name].length / reloadAnimSpeed);
        }

        /// <summary>
        /// Rounds appear in a fixed order: 1 shows bullet5, 2 adds bullet6, 3 adds bullet3, 4 adds
        /// bullet4, 5 adds bullet2 and 6 adds bullet1. Any other value leaves every bullet as it
        /// was.
        /// </summary>
        public void SetAmmoDrum(int ammo)
        {
            if (ammo == 0)
            {
                bullet1.gameObject.SetActive(false);
                bullet2.gameObject.SetActive(false);
                bullet3.gameObject.SetActive(false);
                bullet4.gameObject.SetActive(false);
                bullet5.gameObject.SetActive(false);
                bullet6.gameObject.SetActive(false);
            }
            else if (ammo == 1)
            {
                bullet1.gameObject.SetActive(false);
                bullet2.gameObject.SetActive(false);
                bullet3.gameObject.SetActive(false);
                bullet4.gameObject.SetActive(false);
                bullet5.gameObject.SetActive(true);
                bullet6.gameObject.SetActive(false);
            }
            else if (ammo == 2)
            {
                bullet1.gameObject.SetActive(false);
                bullet2.gameObject.SetActive(false);
                bullet3.gameObject.SetActive(false);
                bullet4.gameObject.SetActive(false);
                bullet5.gameObject.SetActive(true);
                bullet6.gameObject.SetActive(true);
            }
            else if (ammo == 3)
            {
                bullet1.gameObject.SetActive(false);
                bullet2.gameObject.SetActive(false);
                bullet3.gameObject.SetActive(true);
                bullet4.gameObject.SetActive(false);
                bullet5.gameObject.SetActive(true);
                bullet6.gameObject.SetActive(true);
            }
            else if (ammo == 4)
            {
                bullet1.gameObject.SetActive(false);
                bullet2.gameObject.SetActive(false);
                bullet3.gameObject.SetActive(true);
                bullet4.gameObject.SetActive(true);
                bullet5.gameObject.SetActive(true);
                bullet6.gameObject.SetActive(true);
            }
            else if (ammo == 5)
            {
                bullet1.gameObject.SetActive(false);
                bullet2.gameObject.SetActive(true);
                bullet3.gameObject.SetActive(true);
                bullet4.gameObject.SetActive(true);
                bullet5.gameObject.SetActive(true);
                bullet6.gameObject.SetActive(true);
            }
            else if (ammo == 6)
            {
                bullet1.gameObject.SetActive(true);
                bullet2.gameObject.SetActive(true);
                bullet3.gameObject.SetActive(true);
                bullet4.gameObject.SetActive(true);
                bullet5.gameObject.SetActive(true);
                bullet6.gameObject.SetActive(true);
            }
        }

        IEnumerator Ejectshell(int ammo)
        {
            if (m_isAni == false)
            {
                yield break;
            }

            // This delay is added to the 60 percent of the opening wait that passed before this
            // coroutine started.
            yield return m_waitShellEject;
            // With 2 rounds left and clipSize 6, four cases are ejected. A count of zero or less
            // ejects none.
            int shellCount = clipSize - ammo;

            for (int a = 0; a < shellCount; a++)
            {
                // Each case runs its own coroutine, so all of them are taken from the pool
                // together and released together.
                StartCoroutine(ProcEjectshell());
            }
        }

        IEnumerator ProcEjectshell()
        {
            if (m_isAni == false)
            {
                yield break;
            }

            // GetShell returns the pooled shell with its index, and the index is used to hand it
            // back one second later.
            GenericShooter.ShellActive.Item item = m_sells.GetShell(null);

            activeSellsCount++;

            yield return waitLastingShell;

            m_sells.Deactivate(item.index);
        }
    }
}
