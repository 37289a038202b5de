/*
 * Runs one play session and scores it. Awake resets the totals, charges the play counters, finds
 * the player and indexes the phase's waypoints by name. Start deploys the player and soldiers,
 * then StartPlay resets the phase counters, shows the intro text and starts enemy spawning. Update
 * counts elapsed time and, on timeKeep phases, triggers Bombing1 and EndPhase(1) once the survival
 * time passes. EndPhase either scores an endless wave and loops back to StartPlay for the next
 * wave, or ends the round through ProcEndPhase, CalcResult and ShowPlayResult. The static
 * PlayPoints1 instances and flags here are shared with other classes that read or add to them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZombieSlayer
{
    public class GamePlayManager : MonoBehaviour
    {
        /// <summary>
        /// Ambient loop; StartPlay starts it only when it is not already playing, so it carries on
        /// across endless waves without restarting.
        /// </summary>
        public AudioSource m_backgroundAmbient;
        public AudioClip m_backgroundAmbientClip;


        /// <summary>
        /// Cached waits that the coroutines below reuse instead of creating new ones each time.
        /// </summary>
        WaitForSeconds wait4 = new WaitForSeconds(4f);
        WaitForSeconds wait05 = new WaitForSeconds(0.5f);
        WaitForSeconds wait01 = new WaitForSeconds(0.1f);
        /// <summary>
        /// Both are copied from the selected phase at each StartPlay; Update reads them to drive
        /// the timeKeep countdown.
        /// </summary>
        public static PhaseInfo.playTypeEnum m_playType;
        public static float m_SurvivalTime;

        /// <summary>
        /// phasePoints is reset at every StartPlay and holds one wave or stage; totalPoints is
        /// reset only in Awake and collects every wave through CalcResult.
        /// </summary>
        public static PlayPoints1 phasePoints = new PlayPoints1();
        public static PlayPoints1 totalPoints = new PlayPoints1();
        
        /// <summary>
        /// Keyed by the waypoint's transform name, so two waypoints with the same name make
        /// Dictionary.Add throw in Awake.
        /// </summary>
        public static Dictionary<string, WayPoints> m_wayPointsList = new Dictionary<string, WayPoints>();

        /// <summary>
        /// Static values are kept in Secure1 wrappers and reached only through val; being static,
        /// they outlive this component, so endless wave and start score must already be set when
        /// Awake reads them.
        /// </summary>
        static Secure1.bool1 _isEndless;
        public static bool m_isEndless
        {
            get { return _isEndless.val; }
            set { _isEndless.val = value; }
        }

        static Secure1.int1 _endlessWave;
        public static int m_endlessWave
        {
            get { return _endlessWave.val; }
            set { _endlessWave.val = value; }
        }

        static Secure1.int1 _endlessStartScore;
        public static int m_endlessStartScore
        {
            get { return _endlessStartScore.val; }
            set { _endlessStartScore.val = value; }
        }

        /// <summary>
        /// -1 before a result; ProcEndPhase maps a result of -1 to 0, 0 to -1 and 1 to 1, and
        /// CalcResult turns it into a score multiplier.
        /// </summary>
        static Secure1.int1 _completedLevel;
        public static int m_completedLevel
        {
            get { return _completedLevel.val; }
            set { _completedLevel.val = value; }
        }

        /// <summary>
        /// Zeroed in Start and set to Time.time - startTime in EndPhase; stored as whole seconds by
        /// SavePhaseResult.
        /// </summary>
        static Secure1.float1 _playTime;
        public static float m_playTime
        {
            get { return _playTime.val; }
            set { _playTime.val = value; }
        }

        /// <summary>
        /// Best level previously reached on this phase; any value above 0 cuts the score rate in
        /// CalcResult and withholds the success cash, gold and endless reward.
        /// </summary>
        static Secure1.int1 _preDoneLevel;
        public static int m_preDoneLevel
        {
            get { return _preDoneLevel.val; }
            set { _preDoneLevel.val = value; }
        }
        

        /// <summary>
        /// Static scene references filled in Awake and Deploy; other classes reach them without
        /// holding this component.
        /// </summary>
        public static GamePlayManager instance;
        public static Canvas m_canvasEnemy; //적 UI 캔버스
        public static Transform m_DefensePoint; //원점 0,0,0 적들의 목표 타겟
        public static Transform m_player; //플레이어
        public static Transform m_playerPoint; //플레이어의 시작위치
        
        
        /// <summary>
        /// Found on the player object in Awake rather than set in the Inspector.
        /// </summary>
        [HideInInspector]
        public PlayerManager m_playerManager; //플레이어 매니저 스크립트
        //플레이어 매니저 스크립트가 가진 무기 스크립트
        [HideInInspector]
        public WeaponShooting m_playerWeaponShooting;
        //플레이어의 생명력 스크립트
        [HideInInspector]
        public PlayerHealth m_playerHealth;
        [HideInInspector]
        public AimMove m_aimMove;

        /// <summary>
        /// Taken once in Start and not reset between endless waves, so m_playTime covers the whole
        /// run.
        /// </summary>
        float startTime;
        Transform m_soldierPoints;
 
        /// <summary>
        /// Counts skipped frames for the throttling in Update.
        /// </summary>
        int m_SkipCount;
        /// <summary>
        /// While true Update does nothing; set by EndPhase and cleared by StartPlay and
        /// DeathContinePlay.
        /// </summary>
        static bool m_isGamePlayEnd;
        public static bool isGamePlayEnd
        {
            get { return m_isGamePlayEnd; }
            set { m_isGamePlayEnd = value; }
        }

        /// <summary>
        /// Unlike startTime, this restarts at each StartPlay, so the timeKeep countdown is per
        /// wave.
        /// </summary>
        float m_elapsedPlayTime;    //지나간 플레이 시간
                

        //플레이어 무기 볼륨
        public float m_playerWeaponVolume = 1f;
        //솔져들 전체 무기 볼륨
        public float m_soldierWeaponVolume = 0.55f;
        /// <summary>
        /// Result passed to EndPhase: -1 shows "Failed!", values above 0 show "Success!".
        /// </summary>
        int m_playResult;

        /// <summary>
        /// Needs Phases.m_selectedPhase and a "SceneInfo" object with a "Player" child to exist
        /// before it runs; everything Start and StartPlay use is prepared here.
        /// </summary>
        void Awake()
        { 
            //자기자신을 인스턴스로 참조
            instance = this;

            //이전에 완료한 플레이(0,1,2,3),fail(-1)
            m_completedLevel = -1;
            
            // Reset zeroes m_endlessScore too, so the carried-over endless score must be applied
            // after it.
            totalPoints.Reset();
            if (m_endlessWave > 1)
            {
                totalPoints.m_endlessScore = m_endlessStartScore;
            }

            //지금 플레이할 스테이지의 이전에 완료한 스테이지의 정보가 있다면
            //must node //-1(시작. 초기화), 0(fail), 1(full close)
            m_preDoneLevel = -1;
            // With no saved best, m_preDoneLevel stays -1 and the phase pays full rewards.
            if (Phases.m_selectedPhase.m_bestDoneInfo != null)
            {
                m_preDoneLevel = Phases.m_selectedPhase.m_bestDoneInfo.completedLevel;
            }

            //플레이어를 찾아
            m_player = GameObject.Find("SceneInfo").transform.Find("Player");
            //플레이어의 총도 찾아
            m_playerManager = m_player.GetComponent<PlayerManager>();
            // The weapon and health scripts sit on the same object as PlayerManager.
            m_playerWeaponShooting = m_player.GetComponent<WeaponShooting>();
            //플레이어 건강 상태 정보 스크립트도 찾아
            m_playerHealth = m_player.GetComponent<PlayerHealth>();

            // Looked up again by the same path, so it is on the same player object as the scripts
            // above.
            m_aimMove = GameObject.Find("SceneInfo").transform.Find("Player").GetComponent<AimMove>();


            //자식인 적 UI 캔버스를 캐싱
            m_canvasEnemy = transform.Find("CanvasEnemy").GetComponent<Canvas>();

            // An endless run uses two plays from the remaining count, any other run one.
            if (m_isEndless)
                PersistentData.remainPlayCount -= 2;
            else
                PersistentData.remainPlayCount--;

            // Counters are written out right away, so the play is counted even if the round is
            // abandoned.
            PersistentData.totalPlayCount++; 
            PersistentData.playCount++;
            PersistentData.SaveBasicData();

            //플레이어 초기화
            PlayerHealth.m_isDead = false;

            //죽어서 끝난게 아니다.
            isGamePlayEnd = false;

            //자식 스포너에서 사용할 웨이포인트들을 리스트에 저장
            m_wayPointsList.Clear();

            // Rebuilt from the selected phase's point groups after the Clear above, because the
            // static dictionary would otherwise keep the last scene's waypoints.
            foreach (var group in Phases.m_selectedPhase.enemyPointGroups)
            {
                foreach (var wayPoint in group.wayPoints)
                {
                    m_wayPointsList.Add(wayPoint.transform.name, wayPoint);
                }
            }
        }


        /// <summary>
        /// Deploy runs first because it sets m_playerPoint and positions the player, which later
        /// code such as Bombing1 relies on.
        /// </summary>
        void Start()
        {
            //솔저들 배치
            Deploy();
            
            m_playTime = 0f;
            //플레이한 시간만큼 흐른 시간
            startTime = Time.time;
            //페이즈 시작
            StartCoroutine(StartPlay());
        }

        /// <summary>
        /// isWait is passed as true only for the next endless wave, giving a 4 second pause between
        /// waves.
        /// </summary>
        IEnumerator StartPlay(bool isWait = false)
        {
            // Undoes the slow-down or pause that an earlier end or PausePlay may have left.
            Time.timeScale = 1f; //재생속도 정상

            if(isWait)
                yield return wait4; //4초간 대기

            isGamePlayEnd = false; //게임 재시작

            // Each wave or stage scores from zero; earlier waves are already in totalPoints.
            phasePoints.Reset();
            
            //스테이지 진행 staging, 진행문구
            if (m_isEndless)
            {
                PlayUIManager.SetMainText("Wave " + m_endlessWave, 3f, 1);

                // A wave at or below the saved best wave counts as already done, so it earns the
                // reduced rate and no reward gold.
                if (m_endlessWave <= PersistentData.endlessBestWave1)
                    m_preDoneLevel = 1;
                else
                    m_preDoneLevel = -1;
            }
            else
            {
                // Phases whose text contains "tutorial" in any letter case get no intro text.
                if (!Phases.m_selectedPhase.m_text.ToLower().Contains("tutorial"))
                    PlayUIManager.SetMainText(Phases.m_selectedPhase.m_text, 3f, 1);
            }


            //적용할 게임 방식의 변수를 읽어온다.
            //timeKeep 00초 버틸 때까지
            //countBase(a, s) Count Base Endless Stage Escape 시작하면 00 카운트의 스테이지가 시작한다
            m_playType = Phases.m_selectedPhase.m_playType;
            //방식에 따른 생존 시간 00초 버티기
            m_SurvivalTime = Phases.m_selectedPhase.m_survivalTime;
            m_elapsedPlayTime = 0f;
            
            //타이머 방식일 경우 전투 보다 먼저 남은 시간 입력 방식을 불러온다.
            if (Phases.m_selectedPhase.m_playType == PhaseInfo.playTypeEnum.timeKeep)
            {
                // The countdown display is reset before spawning so it shows the full time from
                // the start.
                ShowMobileUI.ResetRemainTime(m_SurvivalTime);
            }


            if (!m_backgroundAmbient.isPlaying)
            {
                m_backgroundAmbient.clip = m_backgroundAmbientClip;
                m_backgroundAmbient.loop = true;
                m_backgroundAmbient.Play();
            }

            // Spawning starts a tenth of a second after the setup above.
            yield return wait01;
            //적들이 나오는 스포너를 작동 시킨다.
            EnemyManager.instance.StartSpawn();
        }


        /// <summary>
        /// Stops all work once the round has ended; EndPhase sets the flag before anything else
        /// when the round ends.
        /// </summary>
        void Update()
        {
            //게임 진행이 끝났다면 탈출
            if (isGamePlayEnd)
                return;
            
            // Counted every frame, even skipped ones, so the skipping below does not lose time. It
            // starts again at each wave (StartPlay).
            m_elapsedPlayTime += Time.deltaTime;

            //이하는 5 프레임 스킵으로 실행함. 매 프레임마다 실행할 필요가 없거나 빡빡한 타이밍이 필요가 없는 코드들을 수행
            if (m_SkipCount < 5)
            {
                // The counter runs 0 to 4 while returning, then at 5 is reset and the code below
                // runs, so it runs once every six frames.
                m_SkipCount++;
                return;
            }
            m_SkipCount = 0;

            //시간 방식일 경우 생존 시간을 화면상에 표시해준다.
            if (m_playType == PhaseInfo.playTypeEnum.timeKeep)
            {
                //이번 플레이에 500초 주어졌다 쳤을 때, - 99초 간 플레이 했었다. 그럼 현재 남은 시간은 401초
                ShowMobileUI.SetRemainTime(m_SurvivalTime - m_elapsedPlayTime);

                //지나간 플레이 시간이 이미 500초가 지난 경우
                if (m_elapsedPlayTime > m_SurvivalTime)
                {
                    //폭발 실행
                    Bombing1.StartBombing();
                    // Ending here sets isGamePlayEnd, which stops Update from firing the bombing
                    // again on later frames.
                    EndPhase(1);
                }
            }
        }

        //배치
        void Deploy()
        {

            // Needs "SceneInfo/SoldierPoints/DefensePoint" in the scene; a missing object makes
            // the lookups below fail.
            var scene = GameObject.Find("SceneInfo").transform;
            m_soldierPoints = scene.Find("SoldierPoints");
            m_DefensePoint = m_soldierPoints.Find("DefensePoint");

            // A phase with an empty player point name defaults to "Point1" and is changed in
            // place.
            if (Phases.m_selectedPhase.m_playerPoint.Length < 1)
                Phases.m_selectedPhase.m_playerPoint = "Point1";


            // The player is placed 1.5 units above the point and turned to face the same way.
            m_playerPoint = m_soldierPoints.Find(Phases.m_selectedPhase.m_playerPoint);
            //플레이어를 지정 포인트 위치로 이동
            m_player.transform.position = m_playerPoint.position + new Vector3(0f, 1.5f, 0f);
            //플레이어를 지정 포인트의 Rotation으로 이동
            m_player.transform.rotation = m_playerPoint.rotation;


            //솔져 배치
            m_soldiers.Clear();
            // With no deployed soldiers this returns before the hiding loop as well, so no points
            // are hidden.
            if (PersistentData.itemManager.deployedSoldiers.list.Count < 1)
            {
                return;
            }

            // Numbering starts at Point1 and steps over the player's point once: with the player
            // on Point2 and three soldiers, they go to Point1, Point3 and Point4.
            int i = 1;
            foreach (var desoldier in PersistentData.itemManager.deployedSoldiers.list.Values)
            {
                var pointName = "Point" + i;
                if (pointName == Phases.m_selectedPhase.m_playerPoint)
                {
                    i++;
                    pointName = "Point" + i;
                }

                // A missing point moves on to the next soldier and the next index, so that soldier
                // is not placed.
                var point = m_soldierPoints.transform.Find(pointName);
                //i번 째 포인트가 비활성화이거나 널이라면 넘어간다
                if (point == null)
                {
                    i++;
                    continue;
                }

                // The first inactive point stops deployment for every soldier left in the list.
                if(point.gameObject.activeInHierarchy == false)
                {
                    break;
                }

                // Spawned as a child of the point, which the hiding loop below checks for.
                var soldierObj = Instantiate(desoldier.oSoldier.gObject, point);

                var soldierpoint = point.GetComponent<SoldierPoint>();
                var soldierManager = soldierObj.GetComponent<SoldierManager>();
                // The point is set up before the soldier, which receives it in its own Init.
                soldierpoint.Init();
                soldierManager.Init(desoldier.oSoldier, soldierpoint);
                            
                // Records only soldiers that were actually placed.
                m_soldiers.Add(desoldier);

                //다음 순서의 포지션을 찾는다.
                i++;
            }
        
            //사용하지 않는 포인트들은 숨긴다.
            for (i = 0; i < 10; i++)
            {
                // Covers Point0 to Point9; names outside that range are left untouched.
                var pointName = "Point" + i;
                var point = m_soldierPoints.transform.Find(pointName);
                if (point == null)
                {
                    continue;
                }

                var soldier = point.GetComponentInChildren<SoldierInfo>();
                // A point with no soldier under it is hidden, unless it is the player's point.
                if (soldier == null && pointName != Phases.m_selectedPhase.m_playerPoint)
                {
                    point.gameObject.SetActive(false);
                }
            }
        }


        /// <summary>
        /// Undoes a death so the same round can go on: clears the dead and ended flags, refills
        /// health and restores normal time.
        /// </summary>
        public void DeathContinePlay()
        {
            //플레이어 초기화
            PlayerHealth.m_isDead = false;

            //죽어서 끝난게 아니다.
            isGamePlayEnd = false;

            m_playerHealth.SetHelth();
            Time.timeScale = 1f;
        }

        /// <summary>
        /// isFirst lets a failure offer a continue only on the first call; a second call with false
        /// ends the round.
        /// </summary>
        public void EndPhase(int playResult, bool isFirst = true)
        {
            // A round that has already ended is not ended again.
            if (!MainManager1.isPlaying)
                return;

            if(m_isEndless)
            {
                // A won endless wave is scored and saved here and play moves to the next wave
                // without going through ProcEndPhase.
                if (playResult > 0)
                {
                    //게임 진행이 끝났다.
                    isGamePlayEnd = true;

                    // Wave 4: (int)4^1.5 = 8, plus 4 plus 1 gives 13, times 200 is 2600; capped at
                    // 1,000,000.
                    var endlessScore = ((int)Mathf.Pow(m_endlessWave, 1.5f) + m_endlessWave + 1) * 200;
                    endlessScore = Mathf.Min(endlessScore, 1000000);

                    var rewardGold = 0;
                    // Reward gold is paid only for a wave beyond the saved best wave.
                    if (m_preDoneLevel < 1)
                    {
                        rewardGold = EndlessUI.GetRewardGold(m_endlessWave);
                    }

                    phasePoints.m_earnedGold += rewardGold;

                    EndlessPlayUI.ShowSuccesSore(endlessScore, rewardGold);

                    totalPoints.m_endlessScore += endlessScore;
                    // Capped at 2,000,000,000, below int.MaxValue, so repeated waves cannot wrap
                    // the total.
                    totalPoints.m_endlessScore = Mathf.Min(totalPoints.m_endlessScore, 2000000000);
                    
                    
                    // The new best wave and its score are written out by SaveBasicData inside
                    // SavePhaseResult below.
                    if (m_endlessWave > PersistentData.endlessBestWave1)
                    {
                        PersistentData.endlessBestWave1 = m_endlessWave;
                        PersistentData.endlessBestWaveScore1 = totalPoints.m_endlessScore;

                        if (Social.localUser.authenticated)
                        {
                            Social.ReportScore(PersistentData.endlessBestWave1, MainManager1.boardID_HighWaveEndless, null);
                        }
                    }


                    if (totalPoints.m_endlessScore > PersistentData.endlessBestScore1)
                    {
                        PersistentData.endlessBestScore1 = totalPoints.m_endlessScore;

                        if (Social.localUser.authenticated)
                        {
                            Social.ReportScore(PersistentData.endlessBestScore1, MainManager1.boardID_HighScoreEndless, null);
                        }
                    }

                    // CalcResult must run before SavePhaseResult, which stores the earned values
                    // it computes.
                    m_completedLevel = 1;
                    CalcResult();

                    //스테이지별 정보와 플레이어 관련 정보를 저장합니다.
                    SavePhaseResult();

                    // The next wave's phase is selected before StartPlay reads its play type and
                    // survival time.
                    m_endlessWave++;
                    Phases.m_selectedPhase = Phases.GetPhaseseEndless(m_endlessWave);
                    StartCoroutine(StartPlay(true));
                    return;
                }
                else
                {
                    // A failed endless run keeps its best score, then falls through to the common
                    // end below.
                    if (totalPoints.m_endlessScore > PersistentData.endlessBestScore1)
                    {
                        PersistentData.endlessBestScore1 = totalPoints.m_endlessScore;
                        PersistentData.SaveBasicData();

                        if (Social.localUser.authenticated)
                        {
                            Social.ReportScore(PersistentData.endlessBestScore1, MainManager1.boardID_HighScoreEndless, null);
                        }
                    }
                }
            }
            else if (playResult == -1 && isFirst)
            {
                // Outside endless, a first failure with at least 10 gold shows the continue offer
                // and returns without ending; no gold is taken here.
                int gold = 10;
                if (PersistentData.gold >= gold)
                {
                    PlayUIManager.ShowMorePlay();
                    return;
                }
                
            }
            // Common end: stores the result, stops play, measures the time since Start and hands
            // off to ProcEndPhase.
            m_playResult = playResult;

            //게임 진행이 끝났다.
            isGamePlayEnd = true;
            MainManager1.isPlaying = false;
            m_playTime = Time.time - startTime;
            StartCoroutine(ProcEndPhase());
        }

        IEnumerator ProcEndPhase()
        {
            // Ammo left in each equipped weapon is added back onto its stored ammo.
            foreach(var equipedWeapon in m_playerWeaponShooting.m_equipedWeapons)
            {
                equipedWeapon.oWeapon.ammo = equipedWeapon.play.ammoRemain + equipedWeapon.oWeapon.ammo;
            }

            // Bonus and tutorial rounds do not write the weapon back to the owned weapons.
            if(!Phases.m_selectedPhase.isBonus && !TutorialManager.isTutorial)
            {
                ItemManager.ownedWeapons.Modify(m_playerWeaponShooting.m_equipedWeapon.oWeapon);
            }

            // Results other than -1, 0 and 1 leave m_completedLevel unchanged.
            switch (m_playResult)
            {
                case -1:
                    m_completedLevel = 0;
                    break;
                case 0:
                    m_completedLevel = -1;
                    break;
                case 1:
                    m_completedLevel = 1;
                    break;
            }

            //점수 계산합니다.
            CalcResult();

            // On success the game slows to 0.4 speed; a timeKeep win first waits one scaled second
            // so the bombing can play.
            if (m_playResult > 0)
            {
                if (Phases.m_selectedPhase.m_playType == PhaseInfo.playTypeEnum.timeKeep)
                {
                    yield return new WaitForSeconds(1);
                }

                Time.timeScale = 0.4f;
            }

            //스테이지 성공/실패, staging, 진행문구
            if (m_playResult > 0)
            {
                // Realtime waits are used so the slow-down does not stretch these pauses.
                yield return new WaitForSecondsRealtime(1);
                PlayUIManager.SetMainText("Success!", 0);

                yield return new WaitForSecondsRealtime(1);
            }
            else if (m_playResult == -1)
            {
                // This wait is scaled, but time still runs at the normal 1 on failure.
                yield return wait05;
                PlayUIManager.SetMainText("Failed!", 0);
            }


            //적들의 움직임(애니메이션)을 멈추게 합니다.
            EnemyManager.StopAllAnim();


            // The phase ambient loop is swapped for music.
            m_backgroundAmbient.Stop();
            Audio1.PlayMusic();

            //스테이지 결과 UI를 보여줍니다.
            StartCoroutine(ShowPlayResult());


            // Called only after the result UI is started, once the round has ended.
            ExplosionPool.Clear();
        }

        /// <summary>
        /// Waits for the result screen's own coroutine to finish, then clears the text and freezes
        /// time with timeScale 0.
        /// </summary>
        IEnumerator ShowPlayResult()
        {
            ShowEndPlayUI showEndPlayUI = PlayUIManager.instance.m_endPlayUI.GetComponent<ShowEndPlayUI>();
            yield return StartCoroutine(showEndPlayUI.ShowPlayResult(m_playResult));

            PlayUIManager.SetMainText(string.Empty, 0);
            Time.timeScale = 0f;
        }

        /// <summary>
        /// Shows the result whatever the ad result was.
        /// </summary>
        void AdResult(AdManager1.AdShowResult result)
        {
            StartCoroutine(ShowPlayResult());
        }

        /// <summary>
        /// Worked numbers: kill points 500 and headshot points 200 with level 1 and no earlier
        /// clear give rate 1 and score 700; after an earlier clear the rate is 0.3, giving 150 + 60
        /// = 210; a failure after an earlier clear gives rate 0.
        /// </summary>
        void CalcResult()
        {
            //점수 계산법에 사용하는 곱 수를 결정
            float rate = 0;
            // Levels outside 0 to 3, such as -1, leave the rate at 0.
            switch (m_completedLevel)
            {
                case 0:
                    rate = 0.3f;
                    break;
                case 1:
                    rate = 1f;
                    break;
                case 2:
                    rate = 1.5f;
                    break;
                case 3:
                    rate = 2;
                    break;
            }

            //이전에 났다면 곱 수를 변경.
            if (m_preDoneLevel > 0)
            {
                rate = 0f;
                if (m_completedLevel > 0)
                    rate = 0.3f;
            }


            //게임은 끝났고 점수 계산, 캐시는 점수는 따로 계산 x
            var killScore = (int)(phasePoints.m_killPoint * rate);
            phasePoints.m_earnedHeadShotScore = (int)(phasePoints.m_headshotPoint * rate);
            phasePoints.m_earnedScore = killScore + phasePoints.m_earnedHeadShotScore;
            phasePoints.m_earnedXP = phasePoints.m_earnedScore;
            // Kill cash is always paid in full; headshot and combo cash, stage cash and gold come
            // only with a first clear.
            phasePoints.m_earnedCash = phasePoints.m_killsCash;

            //성공 시 추가로 더 주는 코드
            if (m_completedLevel > 0 && m_preDoneLevel < 1)
            {
                phasePoints.m_earnedCash += phasePoints.m_headShotCash +
                    phasePoints.m_comboCash + Phases.m_selectedPhase.m_rewardCash;
                phasePoints.m_earnedGold += Phases.m_selectedPhase.m_rewardGold
                    + phasePoints.m_comboGold;
            }

            //전역 플레이어 정보에 플레이 결과를 추가합니다.
            totalPoints.m_headshotCount += phasePoints.m_headshotCount;
            totalPoints.m_headShotCash += phasePoints.m_headShotCash;
            totalPoints.m_KillsCount += phasePoints.m_KillsCount;
            totalPoints.m_killsCash += phasePoints.m_killsCash;
            totalPoints.m_comboGold += phasePoints.m_comboGold;
            totalPoints.m_comboCash += phasePoints.m_comboCash;
            totalPoints.m_sumComboCount += phasePoints.m_sumComboCount;
            totalPoints.m_earnedHeadShotScore += phasePoints.m_earnedHeadShotScore;
            totalPoints.m_earnedScore += phasePoints.m_earnedScore;
            totalPoints.m_earnedXP += phasePoints.m_earnedXP;
            totalPoints.m_earnedCash += phasePoints.m_earnedCash;
            totalPoints.m_earnedGold += phasePoints.m_earnedGold;
        }

        /// <summary>
        /// Adds this phase's earnings to the saved player totals, writes them out and reports the
        /// score when the player is signed in.
        /// </summary>
        public void SavePhaseResult()
        {
            //전역 플레이어 정보에 플레이 결과를 추가합니다.
            PersistentData.score = PersistentData.score + phasePoints.m_earnedScore;
            PersistentData.xpScore += phasePoints.m_earnedXP;
            PersistentData.money = PersistentData.money + phasePoints.m_earnedCash;
            PersistentData.gold = PersistentData.gold + phasePoints.m_earnedGold;
            PersistentData.kills += phasePoints.m_KillsCount;
            PersistentData.headshots += phasePoints.m_headshotCount;
            PersistentData.SaveBasicData();


            if (Social.localUser.authenticated)
            {
                Social.ReportScore(PersistentData.score, MainManager1.boardID_HighScore, null);
            }


            //엔들레스일 때는 저장 정보를 갱신하지 않음
            if (!m_isEndless)
            {
                //스테이지 별 최대 기록을 갱신합니다.
                DonePhaseInfo donePhaseInfo = new DonePhaseInfo();
                donePhaseInfo.phaseKey = Phases.m_selectedPhase.m_key;
                donePhaseInfo.completedLevel = m_completedLevel;
                donePhaseInfo.earnedScore = phasePoints.m_earnedScore;
                donePhaseInfo.earnedXp = phasePoints.m_earnedXP;
                donePhaseInfo.earnedCash = phasePoints.m_earnedCash;
                donePhaseInfo.earnedGold = phasePoints.m_earnedGold;
                donePhaseInfo.kills = phasePoints.m_KillsCount;
                donePhaseInfo.headshots = phasePoints.m_headshotCount;
                donePhaseInfo.donePlayTime = (int)m_playTime;
                // Local time, in 24-hour format.
                donePhaseInfo.donePlayDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                Phases.SaveBestDone(Phases.m_selectedPhase, donePhaseInfo);
            }
        }

        /// <summary>
        /// Pauses by stopping game time entirely; resuming always sets normal speed 1.
        /// </summary>
        public static void PausePlay(bool isPause)
        {
            if (isPause)
            {
                Time.timeScale = 0f;
            }
            else
            {
                Time.timeScale = 1f;
            }
        }

        /// <summary>
        /// Static list of the soldiers placed in this scene; Deploy clears it first.
        /// </summary>
        public static List<DeployedSoldiers.Item> m_soldiers = new List<DeployedSoldiers.Item>();
    }

    /// <summary>
    /// Score, cash and gold counters, each kept in a Secure1 wrapper and reached through a property
    /// of the same meaning.
    /// </summary>
    public class PlayPoints1
    {
        private Secure1.int1 _remainEnemy;
        private Secure1.int1 _headshotPoint;
        private Secure1.int1 _headshotCount;
        private Secure1.int1 _headShotCash;
        private Secure1.int1 _killPoint;
        private Secure1.int1 _killsCount;
        private Secure1.int1 _killsCash;
        private Secure1.int1 _comboGold;
        private Secure1.int1 _comboCash;
        private Secure1.int1 _comboCount;
        private Secure1.int1 _sumComboCount;
        private Secure1.int1 _earnedScore;
        private Secure1.int1 _earnedXP;
        private Secure1.int1 _earnedCash;
        private Secure1.int1 _earnedGold;
        private Secure1.int1 _earnedHeadShotScore;
        private Secure1.int1 _endlessScore;
        
        public int m_remainEnemy
        {
            get { return _remainEnemy.val; }
            set { _remainEnemy.val = value; }
        }
        
        public int m_headshotPoint
        {
            get { return _headshotPoint.val; }
            set { _headshotPoint.val = value; }
        }

        public int m_headshotCount
        {
            get { return _headshotCount.val; }
            set { _headshotCount.val = value; }
        }

        public int m_headShotCash
        {
            get { return _headShotCash.val; }
            set { _headShotCash.val = value; }
        }

        public int m_killPoint
        {
            get { return _killPoint.val; }
            set { _killPoint.val = value; }
        }

        public int m_KillsCount
        {
            get { return _killsCount.val; }
            set { _killsCount.val = value; }
        }

        public int m_killsCash
        {
            get { return _killsCash.val; }
            set { _killsCash.val = value; }
        }

        public int m_comboGold
        {
            get { return _comboGold.val; }
            set { _comboGold.val = value; }
        }

        public int m_comboCash
        {
            get { return _comboCash.val; }
            set { _comboCash.val = value; }
        }

        public int m_comboCount
        {
            get { return _comboCount.val; }
            set { _comboCount.val = value; }
        }

        public int m_sumComboCount
        {
            get { return _sumComboCount.val; }
            set { _sumComboCount.val = value; }
        }

        public int m_earnedScore
        {
            get { return _earnedScore.val; }
            set { _earnedScore.val = value; }
        }

        public int m_earnedXP
        {
            get { return _earnedXP.val; }
            set { _earnedXP.val = value; }
        }

        public int m_earnedCash
        {
            get { return _earnedCash.val; }
            set { _earnedCash.val = value; }
        }

        public int m_earnedGold
        {
            get { return _earnedGold.val; }
            set { _earnedGold.val = value; }
        }

        public int m_earnedHeadShotScore
        {
            get { return _earnedHeadShotScore.val; }
            set { _earnedHeadShotScore.val = value; }
        }

        public int m_endlessScore
        {
            get { return _endlessScore.val; }
            set { _endlessScore.val = value; }
        }

        /// <summary>
        /// One kill lowers the remaining count and adds the kill's score and cash.
        /// </summary>
        public void KillEnemy(int score, int cash)
        {
            m_remainEnemy--;
            m_KillsCount++;
            m_killPoint += score;
            m_killsCash += cash;
        }

        public void AddHeadShotPoint(int point, int cash)
        {
            m_headshotPoint += point;
            m_headShotCash += cash;
            m_headshotCount++;
        }

        /// <summary>
        /// m_comboCount starts at -1, so the first call makes it 0 and adds nothing. After that,
        /// every 15th combo adds 1 gold; any other adds point*3 cash plus a 5%-per-step bonus,
        /// capped at twice that base. E.g. point 10 at combo 20: 30 + 30 = 60.
        /// </summary>
        public void AddComboPoint(int point, ref int addCash, ref int addGold)
        {
            m_comboCount++;
            if (m_comboCount < 1)
                return;

            m_sumComboCount++;

            int bonusCash = 0;
            // The earlier return means m_comboCount is already at least 1 in both of these tests.
            if (m_comboCount > 0 && m_comboCount % 15 == 0)
            {
                addGold = 1;
            }
            else if (m_comboCount > 0)
            {
                addCash = point * 3;

                // Point 10 at combo 40: base 30, bonus 30 * 40 * 0.05 = 60, which equals the cap
                // of 60, so 90; at combo 50 the 75 bonus is also capped to 60.
                bonusCash = (int)(addCash * m_comboCount * 0.05f);
                bonusCash = Mathf.Min(addCash * 2, bonusCash);
                addCash += bonusCash;
            }
            // addCash and addGold are ref, so on a gold step addCash still holds whatever the
            // caller passed and is added as well.
            m_comboCash += addCash;
            m_comboGold += addGold;
        }

        /// <summary>
        /// m_comboCount goes back to -1 so the next combo only primes the counter; endless score is
        /// zeroed too.
        /// </summary>
        public void Reset()
        {
            m_remainEnemy = 0;
            m_headshotPoint = 0;
            m_headshotCount = 0;
            m_headShotCash = 0;
            m_killPoint = 0;
            m_KillsCount = 0;
            m_killsCash = 0;
            m_comboGold = 0;
            m_comboCash = 0;
            m_comboCount = -1;
            m_sumComboCount = 0;
            m_earnedScore = 0;
            m_earnedXP = 0;
            m_earnedCash = 0;
            m_earnedGold = 0;
            m_earnedHeadShotScore = 0;
            m_endlessScore = 0;
        }
    }
}
