using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using System.Collections.Generic;

namespace ZombieSlayer
{
    /// <summary>
    /// Fires the air strike that ends a timed round: staggered explosions around the player, one
    /// explosion sound per child AudioSource, then every living enemy dies.
    /// </summary>
    public class Bombing1 : MonoBehaviour
    {
        public ParticleSystem m_explosionParticles; //폭발 파티클
        public AudioClip m_explosionClip;           //폭발 오디오
        AudioSource[] m_explosionAudios;            //폭발 오디오
        /// <summary>
        /// Set in Start and used by StartBombing, so only one Bombing1 can be live per scene, and
        /// calling StartBombing before Start runs throws.
        /// </summary>
        static Bombing1 instance;
        WaitForSeconds wait05 = new WaitForSeconds(0.5f);
        WaitForSeconds wait = new WaitForSeconds(0.12f);

        void Start()
        {
            instance = this;
            //폭발 소리는 여러개 나와야 하므로 전부 찾아서 리스트에 넣어둔다.
            m_explosionAudios = GetComponentsInChildren<AudioSource> ();
            // Every child AudioSource gets the same clip so Sound can play them one after another
            // and overlap.
            for (int i = 0; i < m_explosionAudios.Length; i++)
            {
                m_explosionAudios[i].clip = m_explosionClip;
                m_explosionAudios[i].volume = 0.7f;
            }
        }

        /// <summary>
        /// Static entry point so GamePlayManager can trigger the strike without holding a
        /// reference.
        /// </summary>
        public static void StartBombing()
        {
            instance.Bombing();
        }

        //기술 시작
        void Bombing()
        {
            // Running count across both loops; every explosion gets its own index, 0 to 13.
            int index = 0;

            //7번(기본 각도 -3 ~ 3) 정도의 반복
            for (int j = -3; j < 4; j++)
            {
                // Seven directions 45 degrees apart, from -135 to +135 around the player's forward
                // (j=-3 gives -135), leaving the area behind the player clear.
                var baseAngle = j * 45;
                float angle, distance;
                
                // Two explosions per direction, one near ring (7 to 13) and one far ring (13 to
                // 20), so the blasts spread across the field.
                for(int i = 0; i < 2; i++)
                {
                    // Up to 8 degrees of jitter so the blasts do not line up on exact 45-degree
                    // rays.
                    angle = baseAngle + UnityEngine.Random.Range(-8f, 8f);
                    if(i == 0)
                        distance = UnityEngine.Random.Range(7f, 13f);
                    else
                        distance = UnityEngine.Random.Range(13f, 20f);

                    StartCoroutine(Explosion(index, angle, distance));
                    index++;
                }
            }

            StartCoroutine(Sound());
            StartCoroutine (AllDie ());
        }
        
        
        /// <summary>
        /// Waits 0.5 seconds so the first explosions show before enemies drop. It walks the list
        /// backwards because Death may take the enemy out of EnemyManager.m_enemys.
        /// </summary>
        IEnumerator AllDie ()
        {
            yield return wait05;
            for (int i = EnemyManager.m_enemys.Count - 1; i > -1; i--)
            {
                var enemyHealth = EnemyManager.m_enemys[i];
                if (!enemyHealth.m_isDead)
                    enemyHealth.Death ();
            }
        }

        //폭발음 재생
        IEnumerator Sound()
        {
            // Plays sources 0.12 seconds apart; with N sources the last one starts about
            // 0.12*(N-1) seconds after the strike.
            for (int i = 0; i < m_explosionAudios.Length; i++)
            {
                m_explosionAudios[i].Play();
                yield return wait;
            }
        }


        /// <summary>
        /// Each explosion starts after its own random delay of 0 to 0.7 seconds. The position is
        /// measured from the player's start point, not from where the player now stands.
        /// </summary>
        IEnumerator Explosion(int index, float angle, float distance)
        {
            //약간의 딜레이 후 폭발
            float seconds = UnityEngine.Random.Range(0f, 0.7f);
            yield return new WaitForSeconds(seconds);

            Vector3 v3Distance = GamePlayManager.m_playerPoint.forward * distance;
            Quaternion qRotate = Quaternion.Euler(0, angle, 0);
            
            // Turning the forward offset about Y by angle; e.g. distance 10 and angle 45 puts the
            // blast about 7.07 forward and 7.07 to the side.
            Vector3 v3TargetPoint = qRotate * v3Distance;
            Vector3 position = GamePlayManager.m_playerPoint.position + v3TargetPoint;

            //폭발 프리팹을 생성하고 폭발시킨다.
            ParticleSystem explosionParticles = Instantiate (m_explosionParticles, position, Quaternion.identity);
            //오브젝트 풀링의 경우 부모로 등록시켜줄 경우 꺼진다.
            explosionParticles.transform.parent = null;
            explosionParticles.Play();
        }

        //지정 파티클의 영역 내부의 랜덤 좌표값 얻어온다.
        Vector3 _GetPosition(BoxCollider area)
        {
            //회전값을 구한다.
            Quaternion rot = area.transform.localToWorldMatrix.rotation;
            
            //사이즈의 절반 값을 구한다.
            float halfX = area.size.x / 2;
            float halfZ = area.size.z / 2;

            //랜덤된 월드좌표 포지션을 구한다.
            float rX1 = UnityEngine.Random.Range(-halfX, halfX);
            float rZ1 = UnityEngine.Random.Range(-halfZ, halfZ);
            // Offset is added to the world position before the rotation is applied below, so the
            // rotation also moves the box centre.
            Vector3 rPosXZ1 = new Vector3(rX1, 0f, rZ1) + area.transform.position;
            
            //로컬 좌표의 원점 0,0 0기준으로 X,Z 축의 범위의 랜덤값만큼 떨어진 월드 좌표를 구한다.
            //예를 들어 X轴: -4 ~ 4f , Z轴 : -4 ~ 4f 의 범위로 로컬 X : 3 , Z : -4 라는 로컬 좌표가 나왔다고 한다면,
            //원점 기준으로 3, -4 만큼 떨어진 월드 좌표가 약 -100,0,-220 정도라는 포지션을 구했다고 한다면,
            //이 월드 좌표를 회전 값을 곱해서 현재 회전된 등고선 방향으로 월드 좌표를 뱅겨준다.
            return rot * rPosXZ1;
        }
    }
}
