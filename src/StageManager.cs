/*
 * Runs one play session of a block-breaking stage. StartGame resets the run and zooms the camera
 * in. Once the zoom finishes, UpdateCoroutine runs every frame: it counts down CurrentLeftTime,
 * calls LevelUp once currentLeftBlock drops below goalLeftBlock, and ends the run when the time
 * runs out or no balls remain. On each level-up the next stage block spawns, and the walls, balls,
 * bullets, paddle and both cameras tween to twice their scale over ScalingTime. CamScalingComplete
 * then snaps the camera back to its default size, halving every scale and restoring each object's
 * screen position. CurrentSpawnedBall, currentStageBlock/beforeStageBlock, isScaling and notNow
 * are the state these steps share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using DG.Tweening.Core;
using SA.Common.Pattern;
using EZ_Pooling;
using DG.Tweening.Plugins.Options;

public class StageManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to this component so other scripts can reach the stage through one static
    /// reference.
    /// </summary>
    public static StageManager Instance;
    [Header("Settings")]
    public Camera mainCam;
    /// <summary>
    /// Stage prefabs indexed by level. Levels past the end of this array reuse index % 20, or the
    /// boss prefab when the level is a multiple of 50.
    /// </summary>
    public BlockHead[] StageArrays;
    public BlockHead Stage50BossBlock;
    public Color BlockDeadColor;

    [Header("About Pet")]
    public Pet PetObj;

    public Transform NewBallObject;

    /// <summary>
    /// Looked up lazily in UpdateCoroutine as children of mainCam named after each wall, so they
    /// move with the camera.
    /// </summary>
    BoxCollider2D LeftWall;
    BoxCollider2D RightWall;
    BoxCollider2D UpWall;
    BoxCollider2D DownWall;
    [Header("Set WallScale")]
    Vector3 LeftViewPortPoint;
    /// <summary>
    /// World-space bottom-left corner of the view. FitWallsToScreen places the left wall at its x
    /// and the right wall at its negated x.
    /// </summary>
    Vector3 LeftBottomViewPort;
    Vector3 TopLeftViewPort;
    Vector3 TopRightViewPort;
    Vector3 TopWallScale;

    /// <summary>
    /// Compared with goalLeftBlock every frame. Once it falls below the goal and no scaling is
    /// running, LevelUp fires.
    /// </summary>
    public int currentLeftBlock;

    [System.Serializable]
    public class Waves
    {
        public List<Block> LevelBlockLists;
        public float OthographicSize;
        public float CamYPos;
    }

    /// <summary>
    /// Default only; Initialize and SpawnNextMap overwrite it from the current stage block.
    /// </summary>
    public int goalLeftBlock = 3;

    /// <summary>
    /// Scaled and moved along with everything else during a level-up, then restored in
    /// CamScalingComplete. Cleared in Initialize.
    /// </summary>
    public List<PetMissile> currentSpawnedBullet = new List<PetMissile>();

    /// <summary>
    /// Live balls. An empty list while the player is alive ends the run in UpdateCoroutine.
    /// </summary>
    public List<Ball> CurrentSpawnedBall = new List<Ball>();

    /// <summary>
    /// Every instantiated stage block. StartGame destroys whatever is left from the previous run.
    /// </summary>
    public List<GameObject> SpawnedBlock = new List<GameObject>();

    [Header("In Game")]

    public Player playerObject;

    public SpriteRenderer[] ballLevelTexts;

    public Transform[] SubBallArray;

    [Header("Skill Objects")]

    public FireBallSkill FireBallSplashObj;

    public LASERSkillBall LaserSkillObj;

    //스테이지 줄어드는 시간
    float SmoothDPScalingInTime = 2;

    /// <summary>
    /// CurrentLeftTime below is the countdown in seconds. It starts at Default_MaxTime plus the
    /// serve-time upgrade and loses Time.deltaTime each frame.
    /// </summary>
    [Header("About Count")]
    public float CurrentLeftTime;

    /// <summary>
    /// Keeps UpdateCoroutine from being started twice; later runs only call Initialize from
    /// OnCompleteDP.
    /// </summary>
    bool CoroutineIsRunning;
    public BlockHead currentStageBlock;
    public BlockHead beforeStageBlock;

    [Header("Scaling")]

    //비율 조정전에 쓸 각 요소들의 부모
    //그 다음부턴 다음번에 나올 블록의 부모에 넣어주면서 위치를 옮기고
    public Transform BallBackParent;

    public Transform CurrentBallScalingParents;

    public Transform BeforeBallScalingParents;

    //CurretBallScalingParents가 현재 부모에 들어있는 상태인지
    bool isInCurrentParents;

    [Header("OnStartDP")]
    public Transform DpObject;
    public DPObjectHead[] DpObjectHeads;

    //필요시 DP 자리 위치 보정
    public Ease DPEase;

    public SpriteRenderer[] GearsUpArray;

    public SpriteRenderer[] GearsDownArray;

    bool UpgearIsRunning;

    bool DowngearIsRunning;

    [Header("AboutSecond")]

    public Sprite[] Numbers;

    public SpriteRenderer[] NumberSpriteRenderArrays;

    public SpriteRenderer JJUM;

    public Transform LeftTimeObject;

    [Header("YESYES CAMERA")]
    //비율 조정 정확히 되고있는지 화면을 보여주는 카메라
    public Camera UICamera;

    //게임 처음 플레이시의 오쏘고널 사이즈 저장
    public float BestOrtho;

    //최초 플레이시의 게임카메라 Y축
    public float BestCamY;

    /// <summary>
    /// Gear alphas captured in OnEnable so GearsFade(true) can fade each gear back to its own
    /// original alpha.
    /// </summary>
    float[] GearSavedAlphaUp;

    float[] GearSavedAlphaDown;

    /// <summary>
    /// Makes the tick-tock sound and the pulsing timer start once per run; StartGame resets it.
    /// </summary>
    bool EndTickSound;

    /// <summary>
    /// Makes OnDelayDead play the end ring and stop the BGM once per run; StartGame resets it.
    /// </summary>
    bool TickSound;

    bool LeftTimeTick;

    /// <summary>
    /// Reallocated in ShootBallWhenStart2 to the length of GameManager.SkillBalls. Slot 0 feeds the
    /// fireball splash and slot 4 the laser.
    /// </summary>
    public int[] savedSkillDamages;

    float savedThunderballPercentage;

    int savedBallDamage;

    /// <summary>
    /// Camera Y and orthographic size that LodingAndStart tweens to, and that CamScalingComplete
    /// restores after each level-up.
    /// </summary>
    float defaultMinCamYPos = 5;

    float defaultCamOrthoSize = 7.2f;

    public float DPDuration = 3;

    /// <summary>
    /// When true, overrideLeftTime only swaps the digit sprites and leaves their fade and colour
    /// alone.
    /// </summary>
    [HideInInspector]
    public bool isAttachedGround;

    /// <summary>
    /// Keeps IamDead to a single run per death. OnPlayerDead and OnEnable clear it again.
    /// </summary>
    [HideInInspector]
    public bool notNow;

    [HideInInspector]
    public bool isLoading;

    public Transform BG_GEARS_SET;

    Ease ScalingEase = Ease.Linear;

    float ScalingTime = 0.8f;

    public bool isScaling;

    /// <summary>
    /// Every level-up multiplies scales, ball speed, HoldPosition and camera size by this factor,
    /// and CamScalingComplete divides by it again.
    /// </summary>
    float multiplePercent = 2f;

    float multipleMoveoffset = 5f;

    float multipleDownWallMoveoffset = 7.5f;

    float multipleUpWallMoveoffset = 6f;

    /// <summary>
    /// Camera size during a level-up is this times multiplePercent: 7.2 × 2 = 14.4, twice
    /// defaultCamOrthoSize.
    /// </summary>
    float multipleCamDefaultOffset = 7.2f;

    /// <summary>
    /// GetPaddlePos shrinks the paddle width by paddleDivisionOffset (12%) per level-up, but only
    /// while the shrunk width stays at or above this minimum.
    /// </summary>
    float paddleMinSize = 3f;

    float paddleDivisionOffset = 0.12f;

    public AnimationCurve customAc;

    /// <summary>
    /// Runs before any Start, so Instance is ready when other components read it.
    /// </summary>
    private void Awake()
    {
        Instance = this.GetComponent<StageManager>();

    }
    /// <summary>
    /// Shows UI panel 0 when the scene starts.
    /// </summary>
    void Start()
    {
        CoroutineIsRunning = false;
        UIManager.Instance.SetPanel(0, true);
    }

    /// <summary>
    /// Hides the DP object and snaps the camera to BestOrtho/BestCamY. It also records each gear's
    /// starting alpha, which StartGame later fades to zero.
    /// </summary>
    private void OnEnable()
    {
        SettingDPObject(false, true, 0);
        notNow = false;
        GearSavedAlphaUp = new float[GearsUpArray.Length];
        GearSavedAlphaDown = new float[GearsDownArray.Length];

        for (int i = 0; i < GearsUpArray.Length; i++)
            GearSavedAlphaUp[i] = GearsUpArray[i].color.a;

        for (int i = 0; i < GearsDownArray.Length; i++)
            GearSavedAlphaDown[i] = GearsDownArray[i].color.a;
    }
    /// <summary>
    /// Fades the gears back in (1 s) or out (0.5 s). SetUpdate(true) makes the fades ignore
    /// Time.timeScale, so they still play while IamDead has the game frozen.
    /// </summary>
    void GearsFade(bool tru)
    {
        if (tru)
        {
            for (int i = 0; i < GearsUpArray.Length; i++)
            {
                GearsUpArray[i].DOFade(GearSavedAlphaUp[i], 1f).SetUpdate(true);
            }

            for (int i = 0; i < GearsDownArray.Length; i++)
            {
                GearsDownArray[i].DOFade(GearSavedAlphaDown[i], 1f).SetUpdate(true);
            }
        }
        else
        {
            for (int i = 0; i < GearsUpArray.Length; i++)
            {
                GearsUpArray[i].DOFade(0f, 0.5f).SetUpdate(true);
            }

            for (int i = 0; i < GearsDownArray.Length; i++)
            {
                GearsDownArray[i].DOFade(0f, 0.5f).SetUpdate(true);
            }
        }
    }
    /// <summary>
    /// Kills the per-gear tweens only when the gear set is being turned on. The tweens on the set
    /// itself are killed in both cases.
    /// </summary>
    public void SetGears(bool tru)
    {

        if (tru)
        {
            for (int i = 0; i < GearsUpArray.Length; i++)
            {
                GearsUpArray[i].DOKill();
            }

            for (int i = 0; i < GearsDownArray.Length; i++)
            {
                GearsDownArray[i].DOKill();
            }
        }


        BG_GEARS_SET.DOKill();
        BG_GEARS_SET.gameObject.SetActive(tru);
    }

    public void StartGame()
    {
        playerObject.CanMove = false;
        isScaling = false;

        float ButtonScale = 0.4f;
        UIManager.Instance.Upgrade_PlayButton.DOKill();
        UIManager.Instance.Upgrade_PlayButton.transform.localScale = new Vector2(ButtonScale, ButtonScale);
        // With From(), the button jumps to 0.48 and shrinks back to the 0.4 just assigned.
        UIManager.Instance.Upgrade_PlayButton.transform.DOScale(new Vector2(ButtonScale * 1.2f, ButtonScale * 1.2f), 0.5f).From();

        SoundManager.Instance.SetBGM(true);

        //Currentlevel초기화
        //체인지씬에서 넘긴것들 초기화
        isLoading = true;

        EndTickSound = false;
        TickSound = false;
        isAttachedGround = false;

        //다시 뒤로 내려가는것
        GameManager.CurrentLevel = 0;

        UIManager.Instance.SetPanel(1, false);

        UIManager.Instance.GetedCoin = 0;

        BG_GEARS_SET.transform.localScale = Vector2.one;

        BG_GEARS_SET.transform.position = Vector2.zero;

        playerObject.speed = 1.1f;

        // HoldPosition becomes half the current view width, as computed by SetHoldPos.
        playerObject.HoldPosition = SetHoldPos();

        PetObj.OnPlayerDead();

        if (SpawnedBlock.Count > 0)
        {
            for (int i = 0; i < SpawnedBlock.Count; i++)
            {
                Destroy(SpawnedBlock[i].gameObject);
            }
        }

        SpawnedBlock.Clear();

        // Digit sprites and the separator are made invisible at once; overrideLeftTime fades them
        // back in during play.
        for (int i = 0; i < NumberSpriteRenderArrays.Length; i++)
        {
            NumberSpriteRenderArrays[i].DOFade(0f, 0f);
        }

        JJUM.DOFade(0f, 0f);

        // The rotation loops guard themselves with UpgearIsRunning/DowngearIsRunning, which are
        // only ever set to true, so calling StartGame again does not stack a second loop.
        StartCoroutine(StartTurnGears(GearsUpArray, true));

        StartCoroutine(StartTurnGears(GearsDownArray, false));

        // Gears start fully transparent; ShootBallWhenStart fades them back in through
        // GearsFade(true).
        for (int i = 0; i < GearsUpArray.Length; i++)
        {
            GearsUpArray[i].DOFade(0f, 0f);
        }

        for (int i = 0; i < GearsDownArray.Length; i++)
        {
            GearsDownArray[i].DOFade(0f, 0f);
        }


        playerObject.SetMyFade(false, 0f);

        // Besides showing the DP object, this clears isLoading, so the wait in LodingAndStart ends
        // on its first check.
        SettingDPObject(true, false, 0);

        StartCoroutine(LodingAndStart());
    }
    /// <summary>
    /// Spins until isLoading is false. It then tweens the paddle size, the camera size and the
    /// camera Y over SmoothDPScalingInTime (2 s) with a 0.1 s delay on customAc.
    /// </summary>
    IEnumerator LodingAndStart()
    {
        while (isLoading)
        {
            UIManager.Instance.LoadingPanel.gameObject.SetActive(true);
            yield return null;
        }

        UIManager.Instance.LoadingPanel.gameObject.SetActive(false);

        //DPUp
        float lastBarSize = GameManager.Default_BarSize + (int)GameManager.UPGRADE_BarSize;
        playerObject.SetMySize(lastBarSize, SmoothDPScalingInTime, customAc, BestOrtho / 10f);

        // The OnComplete assignment makes the camera land exactly on defaultCamOrthoSize.
        DOTween.To(() => mainCam.orthographicSize, x => mainCam.orthographicSize = x, defaultCamOrthoSize, SmoothDPScalingInTime).SetDelay(0.1f).SetEase(customAc).OnComplete(() =>
        {
            mainCam.orthographicSize = defaultCamOrthoSize;
        });

        // Only the completion of the camera move starts OnCompleteDP, so play begins after the
        // zoom-in has finished.
        mainCam.GetComponent<Transform>().DOMoveY(defaultMinCamYPos, SmoothDPScalingInTime).SetDelay(0.1f).SetEase(customAc).OnComplete(() =>
        {
            //DP 업 처음 스타트시에 쓰는거
            StartCoroutine(OnCompleteDP());
        });
    }
    /// <summary>
    /// Waits 0.2 s, detaches the player and recomputes HoldPosition for the new camera size. On the
    /// first run it starts the update loop, which calls Initialize itself; later runs call
    /// Initialize directly.
    /// </summary>
    public IEnumerator OnCompleteDP()
    {
        yield return new WaitForSeconds(0.2f);
        playerObject.gameObject.transform.SetParent(null);

        playerObject.HoldPosition = SetHoldPos();

        if (!CoroutineIsRunning)
        {
            StartCoroutine(UpdateCoroutine());
        }
        else
        {
            Initialize();
        }
    }
    /// <summary>
    /// Per-frame loop for the whole component lifetime. It handles level checks, the countdown,
    /// death checks and wall fitting.
    /// </summary>
    IEnumerator UpdateCoroutine()
    {
        CoroutineIsRunning = true;

        if (LeftWall == null)
        {
            LeftWall = mainCam.gameObject.transform.FindChild("LeftWall").gameObject.GetComponent<BoxCollider2D>();
        }

        if (RightWall == null)
        {
            RightWall = mainCam.gameObject.transform.FindChild("RightWall").gameObject.GetComponent<BoxCollider2D>();
        }

        if (UpWall == null)
        {
            UpWall = mainCam.gameObject.transform.FindChild("UpWall").gameObject.GetComponent<BoxCollider2D>();
        }

        if (DownWall == null)
        {
            DownWall = mainCam.gameObject.transform.FindChild("DownWall").gameObject.GetComponent<BoxCollider2D>();
        }

        Initialize();

        while (true)
        {

            // This check also runs while GameManager.IsWating is true. isScaling blocks a second
            // LevelUp until CamScalingComplete clears it, and SpawnNextMap resets the counts from
            // the new block.
            if (currentLeftBlock < goalLeftBlock)
            {
                if (!isScaling)
                {
                    LevelUp();
                }
            }


            if (GameManager.IsWating == false)
            {
                //레프트타임이 0보다 크면
                if (CurrentLeftTime > 0)
                {
                    // The countdown pauses while the player is not alive, but a non-positive time
                    // still reaches IamDead below.
                    if (GameManager.IsAlive)
                    {
                        Text LeftTime = UIManager.Instance.Ingame_LeftTimeText;
                        Transform WarningPanel = UIManager.Instance.WarningPanel;

                        CurrentLeftTime -= Time.deltaTime;

                        //5초이하가 되면 시계의 컬러를 바꿔줌
                        if (CurrentLeftTime <= 5 && CurrentLeftTime > 3)
                        {
                            // Between 3 and 5 s the timer text turns yellow, between 0 and 3 s
                            // red, and above 5 s it is reset to white. The colour tweens are
                            // restarted every frame inside those ranges.
                            LeftTime.DOColor(Color.yellow, 2f);
                        }
                        if (CurrentLeftTime <= 3 && CurrentLeftTime > 0)
                        {
                            LeftTime.DOColor(Color.red, 2f);
                        }

                        if (CurrentLeftTime > 5)
                        {
                            LeftTime.color = Color.white;
                        }
                        //레프트 타임이 5보다 작으면 부르르와 틱소리 보내줌

                        if (CurrentLeftTime < 5)
                        {
                            // Below 5 s the warning panel shows. The tick-tock and the endless
                            // yoyo pulse start once, guarded by EndTickSound.
                            if (WarningPanel.gameObject.activeInHierarchy == false)
                            {
                                WarningPanel.gameObject.SetActive(true);
                            }

                            if (EndTickSound == false)
                            {
                                SoundManager.Instance.SetTickTock(true);
                                // A loop count of -1 makes this pulse run until
                                // PlayerDeadCoroutine kills the text's transform tweens.
                                LeftTime.GetComponent<Transform>().DOScale(Vector3.one * 1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo);

                                EndTickSound = true;
                            }
                        }

                        // Runs after the decrement, so on the frame the time crosses zero it shows
                        // the dimmed zero display.
                        overrideLeftTime();

                    }
                }
                else
                {
                    // Reached whenever CurrentLeftTime is zero or below, whether or not the player
                    // is alive; notNow keeps repeats harmless.
                    IamDead();
                }

                if (GameManager.IsAlive && CurrentSpawnedBall.Count == 0)
                {
                    IamDead();
                }

                // While the camera size is tweening, the side walls are re-fitted every frame so
                // they track the growing view.
                if (isScaling)
                {
                    FitWallsToScreen();
                }
            }
            yield return null;
        }
    }

    //죽을때 한번만 실행한다
    void IamDead()
    {
        // The notNow guard keeps a death from being processed twice, for example when the timeout
        // and the empty-ball check fire on the same frame.
        if (notNow)
        {
            return;
        }

        notNow = true;

        CurrentLeftTime = 0f;

        // Freezing timeScale stops scaled tweens and scaled waits. OnDelayDead therefore waits in
        // real time, and PlayerDeadCoroutine sets timeScale back to 1.
        Time.timeScale = 0;

        playerObject.CanMove = false;

        NumberSpriteRenderArrays[0].sprite = Numbers[0];
        NumberSpriteRenderArrays[1].sprite = Numbers[0];
        NumberSpriteRenderArrays[2].sprite = Numbers[0];
        NumberSpriteRenderArrays[3].sprite = Numbers[0];

        SoundManager.Instance.SetTickTock(false);

        UIManager.Instance.OnPlayerDeadTimeCallback();

        StartCoroutine(OnDelayDead());
    }
    /// <summary>
    /// Plays the end ring and stops the BGM once per run, waits one real second while the game is
    /// frozen, then hands off to OnPlayerDead.
    /// </summary>
    IEnumerator OnDelayDead()
    {
        if (TickSound == false)
        {
            SoundManager.Instance.EndRing();
            TickSound = true;

            SoundManager.Instance.SetBGM(false);
        }
        yield return new WaitForSecondsRealtime(1f);
        OnPlayerDead();
    }

    //[벽 사이즈 조정]//

    public void FitWallsToScreen()
    {
        float inset = 1f;                        //can be negative to expand, and positive to contract 
        LeftViewPortPoint.Set(0.0f, 0.0f, inset);               //bottom-left of viewport 
        // ViewportToWorldPoint with z = inset gives the world point of the bottom-left view corner
        // at that distance from the camera.
        LeftBottomViewPort = mainCam.ViewportToWorldPoint(LeftViewPortPoint);

        LeftViewPortPoint.Set(0.03f, 1f, inset);

        TopLeftViewPort.Set(0, 0.03f, inset);

        TopRightViewPort.Set(1f, 0, inset);

        // Both side walls sit at the vertical middle of the view. Mirroring x puts the right wall
        // on the right edge only while the camera is centred on x = 0.
        LeftWall.transform.position = new Vector3(LeftBottomViewPort.x, mainCam.ViewportToWorldPoint(new Vector3(0f, 0.5f, 0)).y, 0f);
        RightWall.transform.position = new Vector3(-LeftBottomViewPort.x, mainCam.ViewportToWorldPoint(new Vector3(0f, 0.5f, 0)).y, 0f);
    }

    /// <summary>
    /// Builds a run: fits the walls, disables the bottom wall until the balls are spawned, and
    /// spawns the current level with firstShoot. That spawn also launches the balls through
    /// ShootBallWhenStart.
    /// </summary>
    void Initialize()
    {
        Debug.Log("Start Game");

        FitWallsToScreen();

        DownWall.enabled = false;

        UpWall.transform.localPosition = new Vector2(0f, multipleUpWallMoveoffset);
        DownWall.transform.localPosition = new Vector2(0f, -multipleDownWallMoveoffset);

        UIManager.Instance.Ingame_PauseButton.gameObject.GetComponent<Button>().enabled = true;

        currentSpawnedBullet.Clear();

        SpawnNextMap(GameManager.CurrentLevel, false, true);

        // The time upgrade is converted to int before it is added to Default_MaxTime.
        CurrentLeftTime = GameManager.Default_MaxTime + (int)GameManager.UPGRADE_ServeMaxTime;

        // Replaces the counts SpawnNextMap just set. For example, 40 blocks with Percentage 0.25
        // gives a goal of 10. A boss uses 1/1, so the level advances only when the count reaches
        // 0.
        if (!currentStageBlock.IsBoss)
        {
            currentLeftBlock = currentStageBlock.blockCount;
            goalLeftBlock = Mathf.RoundToInt(currentStageBlock.blockCount * currentStageBlock.Percentage);
        }
        else
        {
            currentLeftBlock = 1;
            goalLeftBlock = 1;
        }

        if ((int)GameManager.UPGRADE_PETLEVEL > 0)
        {
            SpawnPet();
        }

        playerObject.StartUpdateCoroutine();

    }

    /// <summary>
    /// Activates the pet and gives it the same level-based damage formula the balls use. For
    /// example, pet level 10 gives damage 3.
    /// </summary>
    void SpawnPet()
    {
        PetObj.gameObject.SetActive(true);

        int level = (int)GameManager.UPGRADE_PETLEVEL;

        int Damage = SetBallSkillDamage(level, 5);

        PetObj.Init(level, Damage);
    }
    /// <summary>
    /// The level number is raised first, so SpawnNextMap and SetLevelUp both see the new level.
    /// Setting isScaling stops the update loop from levelling up again mid-tween.
    /// </summary>
    public void LevelUp()
    {
        GameManager.CurrentLevel++;
        isScaling = true;

        UIManager.Instance.ResetCoinText();

        SpawnNextMap(GameManager.CurrentLevel, true, false);

        SetLevelUp();
    }

    //레벨업시 좌우상단 & 볼 크기 늘려주는 것
    void SetLevelUp()
    {
        // LURD codes for GetScale are 0 left, 1 up, 2 right and 3 down. Each wall is pushed
        // outward by its offset while doubling in scale.
        UIManager.Instance.CheckAndSetColor(GameManager.CurrentLevel);

        GetScale(LeftWall.transform, true, 0, multipleMoveoffset);
        GetScale(RightWall.transform, true, 2, multipleMoveoffset);
        GetScale(DownWall.transform, true, 3, multipleDownWallMoveoffset);
        GetScale(UpWall.transform, true, 1, multipleUpWallMoveoffset);

        GetScale(BG_GEARS_SET, true, 3, multipleMoveoffset);

        for (int i = 0; i < currentSpawnedBullet.Count; i++)
        {
            SetBulletScaleAndPos(currentSpawnedBullet[i].transform);
        }

        //Ball 사이즈 조절
        for (int i = 0; i < CurrentSpawnedBall.Count; i++)
        {
            // Each ball is flagged and gets twice its savedSpeed while the view is doubled.
            // CamScalingComplete puts back savedSpeed and clears the flag.
            CurrentSpawnedBall[i].CurrentlyScaling = true;

            CurrentSpawnedBall[i].speed = CurrentSpawnedBall[i].savedSpeed * multiplePercent;

            GetScale(CurrentSpawnedBall[i].transform, false, 0, 0f);

            CurrentSpawnedBall[i].SetMySpeed();
        }

        GetPaddlePos(playerObject.transform, multipleMoveoffset);

        float targetPlayerSpeed = 2.2f;

        // HoldPosition is targeted at twice the half-width, and the paddle speed at 2.2 (twice the
        // 1.1 set elsewhere), so paddle control keeps pace with the doubled view.
        float targetholdpos = SetHoldPos() * multiplePercent;

        DOTween.To(() => playerObject.speed, x => playerObject.speed = x, targetPlayerSpeed, ScalingTime).SetEase(ScalingEase);
        DOTween.To(() => playerObject.HoldPosition, x => playerObject.HoldPosition = x, targetholdpos, ScalingTime).SetEase(ScalingEase);

        // The UI camera follows the main camera to 14.4 so both views stay in step.
        DOTween.To(() => UICamera.orthographicSize, x => UICamera.orthographicSize = x, multipleCamDefaultOffset * multiplePercent, ScalingTime).SetEase(ScalingEase);

        // Only the main camera's completion triggers CamScalingComplete, which undoes this zoom.
        DOTween.To(() => mainCam.orthographicSize, x => mainCam.orthographicSize = x, multipleCamDefaultOffset * multiplePercent, ScalingTime).SetEase(ScalingEase).OnComplete(() =>
        {
            //원래 자리로 돌아가기(베스트 카메라, 배 자리 돌려주기, 블록들 원래자리, 배 원래자리 etc..)
            StartCoroutine(CamScalingComplete());
        });

        SoundManager.Instance.OnLevelUp(GameManager.CurrentLevel);

        GameManager.CheckStageAchivement();
    }
    /// <summary>
    /// Doubles the object's scale over ScalingTime. When movePos is set, it also moves the object
    /// by offset in the LURD direction, starting from its position at the time of the call.
    /// </summary>
    void GetScale(Transform obj, bool movePos, int LURD, float offset)
    {
        Ease S = ScalingEase;
        obj.DOScale(obj.localScale * multiplePercent, ScalingTime).SetEase(S);

        if (movePos)
        {
            switch (LURD)
            {
                case 0: //Left
                    obj.DOMoveX(obj.position.x - offset, ScalingTime).SetEase(S);
                    break;
                case 1: //Up  
                    obj.DOMoveY(obj.position.y + offset, ScalingTime).SetEase(S);
                    break;
                case 2: //Right
                    obj.DOMoveX(obj.position.x + offset, ScalingTime).SetEase(S);
                    break;
                case 3: //Down
                    obj.DOMoveY(obj.position.y - offset, ScalingTime).SetEase(S);
                    break;
            }
        }
    }
    /// <summary>
    /// Finds how far the bullet is horizontally from the viewport x of world x 0.5 and multiplies
    /// by 15, signed by which half of the viewport it is in. For example, viewport 0.7 against a
    /// pivot of 0.52 gives a local x of 2.7.
    /// </summary>
    void SetBulletScaleAndPos(Transform obj)
    {
        Ease S = ScalingEase;

        float Pos = mainCam.WorldToViewportPoint(obj.position).x;

        //정중앙 값이 바뀌니까 0.5f가 아니라 정중앙의 퍼센테이지 값을 구한다음 해줘야함
        float currentPivotValue = mainCam.WorldToViewportPoint(new Vector3(0.5f, 0f, 0f)).x;

        float localX = Vector2.Distance(new Vector2(currentPivotValue, 0), new Vector2(Pos, 0));

        localX = Pos < 0.5f ? -localX * 15f : localX * 15f;

        obj.DOScale(obj.localScale * multiplePercent, ScalingTime).SetEase(S);
        obj.DOLocalMoveX(localX, ScalingTime).SetEase(S);
    }

    /// <summary>
    /// Example: width 5 shrinks to 4.4, so the target is 8.8. Width 3.2 would shrink to 2.816,
    /// under paddleMinSize 3, so it simply doubles to 6.4. Height gets an extra ×0.9 only when the
    /// shrunk width is below Default_BarSize.
    /// </summary>
    void GetPaddlePos(Transform obj, float offset)
    {
        Ease S = ScalingEase;

        float scaleX = obj.localScale.x;
        float scaleY = obj.localScale.y;

        if (scaleX - scaleX * paddleDivisionOffset < paddleMinSize)
        {
            obj.DOScaleX(scaleX * multiplePercent, ScalingTime).SetEase(S);
            obj.DOScaleY(scaleY * multiplePercent, ScalingTime).SetEase(S);
        }
        else
        {
            obj.DOScaleX((scaleX - scaleX * paddleDivisionOffset) * multiplePercent, ScalingTime).SetEase(S);

            //현재 스케일의 x의 값이 디폴트 초기값과 일치하면 y는 가만히
            if ((scaleX - scaleX * paddleDivisionOffset) < GameManager.Default_BarSize)
            {
                obj.DOScaleY(scaleY * 0.9f * multiplePercent, ScalingTime).SetEase(S);
            }
            else
            {
                obj.DOScaleY(scaleY * multiplePercent, ScalingTime).SetEase(S);
            }
        }

        // The paddle also moves down by offset, in step with the bottom wall and the gear
        // background.
        obj.DOMoveY(obj.position.y - offset, ScalingTime).SetEase(S);
    }
    /// <summary>
    /// Turns a saved screen point back into a world point under the reset camera. The scale is
    /// divided by multiplePercent, with z set to 1 before the division.
    /// </summary>
    void SetReturnPaddlePos(Transform obj, Vector3 Positions)
    {
        obj.position = mainCam.ScreenToWorldPoint(Positions);
        obj.localScale = new Vector3(obj.localScale.x, obj.localScale.y, 1f) / multiplePercent;
    }
    void SetBallPos(Transform obj, Vector3 Positions)
    {
        obj.position = mainCam.ScreenToWorldPoint(Positions);
        obj.localScale = obj.localScale / multiplePercent;
    }
    void SetJustScale(Transform obj)
    {
        obj.localScale = obj.localScale / multiplePercent;
    }
    void SetReturnScale(Transform obj, Vector3 Positions)
    {
        obj.position = mainCam.ScreenToWorldPoint(Positions);
        obj.localScale = obj.localScale / multiplePercent;
    }
    /// <summary>
    /// Screen positions must be read before the camera size is reset. Converting them back
    /// afterwards keeps every object at the same place on screen while its scale is halved, so the
    /// snap back is not visible.
    /// </summary>
    IEnumerator CamScalingComplete()
    {
        //현재 포지션 저장
        if (!GameManager.IsAlive)
        {
            yield break;
        }

        // beforeStageBlock is read here without a null check, so a previous block must exist.
        // SpawnNextMap ensures this on every level-up after the first spawn.
        Vector3 currentStageBlockPos = mainCam.WorldToScreenPoint(currentStageBlock.transform.position);

        Vector3 DownWallPos = mainCam.WorldToScreenPoint(DownWall.transform.position);

        Vector3 UpWallPos = mainCam.WorldToScreenPoint(UpWall.transform.position);

        Vector3 BGSetPos = mainCam.WorldToScreenPoint(BG_GEARS_SET.transform.position);

        Vector3 beforeStagePos = mainCam.WorldToScreenPoint(beforeStageBlock.transform.position);

        Vector3[] BallPositions = new Vector3[CurrentSpawnedBall.Count];
        for (int i = 0; i < CurrentSpawnedBall.Count; i++)
        {
            BallPositions[i] = mainCam.WorldToScreenPoint(CurrentSpawnedBall[i].transform.position);
        }

        Vector3[] BulletPositions = new Vector3[currentSpawnedBullet.Count];
        for (int i = 0; i < currentSpawnedBullet.Count; i++)
        {
            BulletPositions[i] = mainCam.WorldToScreenPoint(currentSpawnedBullet[i].transform.position);
        }

        Vector3 PlayerBarPos = mainCam.WorldToScreenPoint(playerObject.transform.position);

        //unity에선 orthographic의 size 로 설정 , 2d는 orthographic 만 지원하고 원근법 x 이기 때문에
        mainCam.orthographicSize = defaultCamOrthoSize;
        // Both cameras jump straight back to the default size with no tween.
        UICamera.orthographicSize = defaultCamOrthoSize;

        playerObject.speed = 1.1f;

        playerObject.HoldPosition = SetHoldPos();

        SetJustScale(LeftWall.transform);
        SetJustScale(RightWall.transform);

        SetReturnScale(currentStageBlock.transform, currentStageBlockPos);
        SetReturnScale(DownWall.transform, DownWallPos);
        SetReturnScale(beforeStageBlock.transform, beforeStagePos);

        SetReturnScale(UpWall.transform, UpWallPos);

        // After the halving, the top and bottom walls get a y scale of exactly 1 on the spot.
        UpWall.transform.DOScaleY(1f, 0f);
        DownWall.transform.DOScaleY(1f, 0f);

        //set배경
        SetReturnScale(BG_GEARS_SET, BGSetPos);

        for (int i = 0; i < currentSpawnedBullet.Count; i++)
        {
            SetReturnScale(currentSpawnedBullet[i].transform, BulletPositions[i]);
        }

        SetReturnPaddlePos(playerObject.transform, PlayerBarPos);

        playerObject.OnButtonDown();

        // Walls are re-fitted to the restored view after the cameras are reset.
        FitWallsToScreen();

        for (int i = 0; i < CurrentSpawnedBall.Count; i++)
        {
            if (GameManager.IsAlive)
            {
                CurrentSpawnedBall[i].CurrentlyScaling = false;
                CurrentSpawnedBall[i].speed = CurrentSpawnedBall[i].savedSpeed;
                SetReturnScale(CurrentSpawnedBall[i].transform, BallPositions[i]);

                CurrentSpawnedBall[i].SetMySpeed();
            }
            else
            {
                CurrentSpawnedBall[i].TimeOverOut(isScaling ? 0.2f : 0.5f);
            }
        }

        // isScaling stays set a little longer, so the update loop does not start another level-up
        // in the same instant.
        yield return new WaitForSeconds(0.1f);
        isScaling = false;
    }

    /// <summary>
    /// Spawns one extra ball per serve-ball upgrade level, one every 0.1 s. The bottom wall is
    /// turned on at the end in every path.
    /// </summary>
    IEnumerator AddNewBall()
    {
        int subCount = (int)GameManager.UPGRADE_ServeBallCount;

        savedBallDamage = SetBallSkillDamage(subCount, 5);

        WaitForSeconds wait = new WaitForSeconds(0.1f);
        if (GameManager.IsAlive)
        {
            for (int i = 0; i < subCount; i++)
            {
                //레벨업에 따른 아이템증감시
                if (!isScaling)
                {
                    //여기서.... 서브 볼의 타입,, 과 데미지를 주자
                    var subball = EZ_PoolManager.Spawn(NewBallObject, Vector3.up, Quaternion.identity).GetComponent<Ball>();

                    // Damage comes from SetBallSkillDamage. For example, 10 upgrade levels give 3,
                    // and anything under 4 gives 1.
                    subball.InitSubBall(GameManager.Default_BallSize, savedBallDamage);

                    // Lifting the ball by the distance to its own attach point rests it on the
                    // paddle's AttachPoint.
                    float height = Vector2.Distance(subball.transform.position, subball.BallAttachPoint.position);

                    subball.transform.position = new Vector2(playerObject.AttachPoint.position.x, playerObject.AttachPoint.position.y + height);
                    subball.SubBallShoot(0f);

                    CurrentSpawnedBall.Add(subball);
                }
                yield return wait;
            }
        }
        else
        {
            DownWall.enabled = true;
            yield break;
        }
        DownWall.enabled = true;
    }

    /// <summary>
    /// Stored so PlayerDeadCoroutine can stop each skill-ball coroutine by its enumerator.
    /// ShootBallWhenStart2 fills one slot per SkillBalls entry, so there are six slots.
    /// </summary>
    IEnumerator[] addSkillBallCoroutines = new IEnumerator[6];
    /// <summary>
    /// Skill types start staggered by index × 0.15 s (type 4 waits 0.6 s). Index 3 sets the thunder
    /// percentage; every other index sets its damage slot. Every skill ball receives the current
    /// thunder percentage.
    /// </summary>
    IEnumerator AddSkillBall(int index)
    {
        float delayTime = index * 0.15f;
        yield return new WaitForSeconds(delayTime);

        WaitForSeconds wait = new WaitForSeconds(0.1f);

        int Count = (int)GameManager.SkillBalls[index];

        // Example: skill level 10 gives 0.1 + 0.05 × 3 = 0.25.
        if (index == 3)
        {
            savedThunderballPercentage = SetThunderBallPercentage((int)GameManager.SkillBalls[3], 5);
        }
        else
        {
            savedSkillDamages[index] = SetBallSkillDamage((int)GameManager.SkillBalls[index], 5);
        }

        for (int i = 0; i < Count; i++)
        {
            //레벨업에 따른 아이템증감시
            if (!isScaling)
            {
                //여기서.... 서브 볼의 타입,, 과 데미지를 주자
                var subball = EZ_PoolManager.Spawn(SubBallArray[index], Vector3.up, Quaternion.identity).GetComponent<Ball>();

                // While a level-up is running, the ball for this step is skipped, but the loop
                // still counts it and waits.
                subball.InitSkillBall(GameManager.Default_BallSize, savedSkillDamages[index], savedThunderballPercentage);

                float height = Vector2.Distance(subball.transform.position, subball.BallAttachPoint.position);

                subball.transform.position = new Vector2(playerObject.AttachPoint.position.x, playerObject.AttachPoint.position.y + height);
                subball.SubBallShoot(0f);

                CurrentSpawnedBall.Add(subball);
            }
            yield return wait;
        }
    }

    public void OnPlayerDead()
    {
        if (GameManager.IsAlive)
        {
            // Runs only for a live player, so the score is submitted and data saved once per run
            // before IsAlive is cleared.
            Singleton<UM_GameServiceManager>.Instance.SubmitScore("newleaderboard", (int)GameManager.BestLevel);

            GameManager.IsWating = true;
            GameManager.IsAlive = false;

            CountADMob();

            //체인지씬에서 넘긴것들 초기화
            Debug.Log("OnDead");

            GameManager.SaveAllData();

            SoundManager.Instance.OnPlayerDead();

            StartCoroutine(PlayerDeadCoroutine());

            // Cleared here so that IamDead works again in the next run.
            notNow = false;
        }
    }

    IEnumerator PlayerDeadCoroutine()
    {
        // Undoes the freeze from IamDead so the following waits and tweens run again.
        Time.timeScale = 1f;

        currentStageBlock.transform.DOKill();

        currentStageBlock.GetArrayBlockBroke();

        //플레이어가 죽으면 볼도 아래로
        for (int i = 0; i < CurrentSpawnedBall.Count; i++)
        {
            CurrentSpawnedBall[i].TimeOverOut(isScaling ? 0.2f : 0.5f);
        }

        playerObject.SetMyFade(true, 0.7f);

        if ((int)GameManager.UPGRADE_PETLEVEL > 0)
        {
            PetObj.OnPlayerDead();
        }

        // The string overload works because ShootBallWhenStart2 starts AddNewBall by name.
        StopCoroutine("AddNewBall");

        for (int i = 0; i < GameManager.SkillBalls.Length; i++)
        {
            StopCoroutine(addSkillBallCoroutines[i]);
        }

        if (beforeStageBlock != null)
        {
            Destroy(beforeStageBlock.gameObject);
        }

        GearsFade(false);

        // DOKill(true) completes the camera's running tweens before killing them.
        mainCam.DOKill(true);

        DOTween.Kill(mainCam);

        UIManager.Instance.Ingame_LeftTimeText.DOKill();
        UIManager.Instance.Ingame_LeftTimeText.transform.DOKill();

        UIManager.Instance.Ingame_LeftTimeText.DOColor(Color.white, 0.5f);

        // Panel 2 appears after 1.5 s. Three seconds later the paddle returns to the origin and
        // the last stage block is destroyed.
        yield return new WaitForSeconds(1.5f);

        UIManager.Instance.SetPanel(2, false);

        CurrentSpawnedBall.Clear();

        yield return new WaitForSeconds(3f);

        playerObject.transform.DOMove(Vector2.zero, 0.2f);

        if (currentStageBlock != null)
        {
            Destroy(currentStageBlock.gameObject);
        }
    }
    //[게임 시작시 세팅]//

    //onoff: DP 오브젝트 활성화 여부

    public void SettingDPObject(bool onOff, bool reset, int Lev)
    {
        // Every call clears isLoading. With onOff false and reset true, the camera is put back to
        // BestOrtho and BestCamY instantly.
        DpObject.gameObject.SetActive(onOff);

        if (onOff)
        {
            DpObject.gameObject.SetActive(true);
        }
        else
        {
            if (reset)
            {
                mainCam.orthographicSize = BestOrtho;
                mainCam.GetComponent<Transform>().DOMoveY(BestCamY, 0);
            }
        }

        Instance.isLoading = false;
    }

    /// <summary>
    /// Reparents the player under the DP object after a 0.2 s delay.
    /// </summary>
    IEnumerator OnDeadDomoveYFinished()
    {
        yield return new WaitForSeconds(0.2f);
        playerObject.transform.SetParent(DpObject.transform);
    }

    //맵에서 나갈 경우 왜 그런지 모르겠지만 다음 레벨로 넘어가지 못하는 달레마에 빠지는경우가 있다 SpawnedBall을 제가하고 fixed를 끝낸다

    public void RemoveBallOnList(Ball ball)
    {
        // Only balls still in the list are despawned, so a second call for the same ball does
        // nothing. Emptying the list ends the run on the next update.
        if (CurrentSpawnedBall.Contains(ball))
        {
            CurrentSpawnedBall.Remove(ball);

            EZ_PoolManager.Despawn(ball.transform);
        }
    }

    /// <summary>
    /// Pulls a splash from the pool with the fireball damage slot. It shows at alpha 0.4, fades to
    /// 0 over 1.5 s and then goes back to the pool.
    /// </summary>
    public void SetFireBallSplashImage(Vector2 Pos, float Range)
    {

        var SplashImageobj = EZ_PoolManager.Spawn(FireBallSplashObj.transform, transform.position, Quaternion.identity).GetComponent<FireBallSkill>();

        var ballRender = SplashImageobj.GetComponent<SpriteRenderer>();

        // A pooled splash may still carry a fade from earlier use, so its tweens are killed before
        // the new ones start.
        ballRender.DOKill();

        SplashImageobj.InitFireBall(savedSkillDamages[0]);

        ballRender.DOFade(0.4f, 0).OnComplete(() =>
        {
            ballRender.DOFade(0f, 1.5f).OnComplete(() =>
            {
                EZ_PoolManager.Despawn(SplashImageobj.transform);
            });
        });


        SplashImageobj.transform.position = Pos;
        SplashImageobj.transform.localScale = new Vector2(Range, Range);
    }

    public void SetThunderBall(Vector2 Pos)
    {
        //세로막대면 랜덤한 x값을 구해서 날라오는 Pos의 y값을 넣어줌
        //가로막대면 랜덤한 y값을 구해서 날라오는 Pos의 x값을 넣어줌
        int Num = UnityEngine.Random.Range(0, 2);

        // Spawns a laser with the slot-4 damage. Num 0 gives a 20×0.1 horizontal bar at x 0
        // through Pos.y; Num 1 gives a 0.1×20 vertical bar through Pos.x at y 5. It fades out over
        // 0.3 s and returns to the pool.
        var laserObj = EZ_PoolManager.Spawn(LaserSkillObj.transform, Vector3.one, Quaternion.identity).GetComponent<LASERSkillBall>();

        var laserRender = laserObj.GetComponent<SpriteRenderer>();

        laserObj.InitDamage(savedSkillDamages[4]);

        laserRender.DOFade(1f, 0);
        laserObj.transform.position = Num == 0 ? new Vector2(0f, Pos.y) : new Vector2(Pos.x, 5f);
        laserObj.transform.localScale = Num == 0 ? new Vector2(20f, 0.1f) : new Vector2(0.1f, 20f);

        laserRender.DOFade(0f, 0.3f).OnComplete(() =>
        {
            EZ_PoolManager.Despawn(laserObj.transform);
        });
    }

    void SpawnNextMap(int index, bool tru, bool firstShoot)
    {
        //현재로 나타날 블록이 null이 아니고(초기엔 null)
        if (currentStageBlock != null)
        {
            // Block rotation: the block from two levels ago is destroyed and the current one
            // becomes the previous one and shrinks away, so at most two stage blocks remain.
            if (beforeStageBlock != null)
            {
                DeleteBlock(beforeStageBlock, 0f);
            }

            beforeStageBlock = currentStageBlock;
            BlockOut(beforeStageBlock);
        }

        BlockHead headObj;

        // Example with 30 stage prefabs: level index 100 uses the boss prefab, and index 73 reuses
        // prefab 73 % 20 = 13. Each Init receives both index + 1 and index.
        if (index < StageArrays.Length)
        {
            headObj = Instantiate(StageArrays[index], transform.position, Quaternion.identity);

            headObj.Init(index + 1, index, BlockDeadColor);
        }
        else if (index % 50 == 0)
        {
            headObj = Instantiate(Stage50BossBlock, transform.position, Quaternion.identity);

            headObj.Init50BossBlock(index + 1, index, BlockDeadColor);
        }
        else
        {
            int lev = index % 20;

            headObj = Instantiate(StageArrays[lev], transform.position, Quaternion.identity);

            headObj.InitUpTo20(index + 1, index, BlockDeadColor);
        }

        currentStageBlock = headObj;

        SpawnedBlock.Add(headObj.gameObject);

        // The first spawn sits at the origin at scale 1. A level-up spawn starts at double scale
        // at y 10 and tweens down to y -5 in the zoomed-out view.
        if (firstShoot)
        {
            currentStageBlock.transform.localScale = Vector3.one;
            currentStageBlock.transform.position = new Vector3(0f, 0f);
        }
        else
        {
            currentStageBlock.transform.localScale = Vector3.one * multiplePercent;
            currentStageBlock.transform.position = new Vector3(0f, 10f);

            currentStageBlock.transform.DOMoveY(-5f, ScalingTime).SetEase(ScalingEase);
        }

        if (!headObj.IsBoss)
        {
            currentLeftBlock = currentStageBlock.blockCount;
            goalLeftBlock = Mathf.RoundToInt(currentStageBlock.GoalCount);
        }
        else
        {
            // Boss stages use 10/10, so the level advances once the count falls to 9.
            currentLeftBlock = 10;
            goalLeftBlock = 10;
        }

        if (firstShoot)
        {
            // Only the first spawn of a run launches balls. It does so after the counts are set,
            // and Initialize then overwrites those counts.
            ShootBallWhenStart();
        }
    }

    /// <summary>
    /// Scales a block in: instantly to 1 before launching balls on the first shot, or to double
    /// scale over ScalingTime otherwise.
    /// </summary>
    void BlockIn(BlockHead blockObj, int index, bool tru, bool firstShoot)
    {
        if (firstShoot)
        {
            blockObj.GetComponent<Transform>().DOScale(Vector3.one, 0).SetEase(ScalingEase).OnComplete(ShootBallWhenStart);
        }
        else
        {
            blockObj.GetComponent<Transform>().DOScale(Vector3.one * multiplePercent, ScalingTime).SetEase(ScalingEase);
        }
    }
    /// <summary>
    /// Puts the paddle at the origin, fades the gears in, enables movement and hides the DP object
    /// without touching the camera. The collider stays off until ShootBallWhenStart2 turns it back
    /// on.
    /// </summary>
    void ShootBallWhenStart()
    {
        DownWall.enabled = false;

        playerObject.transform.position = new Vector2(0, 0);

        GearsFade(true);

        playerObject.CanMove = true;

        SettingDPObject(false, false, 0);

        playerObject.gameObject.SetActive(true);

        playerObject.SetMyCollider(false);

        ShootBallWhenStart2();
    }

    /// <summary>
    /// Marks the player alive and starts the extra-ball coroutine by name so it can be stopped by
    /// name. It then starts one skill coroutine per skill type.
    /// </summary>
    void ShootBallWhenStart2()
    {
        GameManager.IsWating = false;
        GameManager.IsAlive = true;

        StartCoroutine("AddNewBall");

        // Allocated before the skill coroutines start, because each of them writes its own slot
        // after its delay.
        savedSkillDamages = new int[GameManager.SkillBalls.Length];

        for (int i = 0; i < GameManager.SkillBalls.Length; i++)
        {
            addSkillBallCoroutines[i] = AddSkillBall(i);
            StartCoroutine(addSkillBallCoroutines[i]);
        }

        playerObject.SetMyCollider(true);

        DownWall.enabled = true;

        UIManager.Instance.StartCountCurrentTime = true;
    }



    /// <summary>
    /// Spreads launch angles evenly from -3 across a range of 6. With 3 balls the offset is 2,
    /// giving -3, -1 and 1.
    /// </summary>
    IEnumerator ShakeShootRot()
    {
        float Min = -3;
        float Max = 3;
        float Range = Mathf.Abs(Min) + Max;

        float offset = Range / CurrentSpawnedBall.Count;

        for (int i = 0; i < CurrentSpawnedBall.Count; i++)
        {
            CurrentSpawnedBall[i].SubBallShoot(Min + offset * i);
        }

        yield return null;
    }

    /// <summary>
    /// Shrinks the outgoing block to 0.4 and drops it to y -3 over ScalingTime, then calls
    /// SetLevelZero on it.
    /// </summary>
    void BlockOut(BlockHead blockObj)
    {
        blockObj.transform.DOScale(Vector3.one * 0.4f, ScalingTime).SetEase(ScalingEase);


        blockObj.transform.DOMoveY(-3f, ScalingTime).SetEase(ScalingEase);

        //완전히 사라질때 다 비활성화 해준담에
        //올릴때 다 활성화해주자
        blockObj.SetLevelZero();
    }

    void SpawnInComplete(GameObject obj)
    {
        Destroy(obj);
    }

    /// <summary>
    /// Endless loop: each gear in turn gets a +30° local spin over 1 s, 0.05 s apart, then the
    /// cycle repeats. The flag check stops a second loop for the same gear row.
    /// </summary>
    IEnumerator StartTurnGears(SpriteRenderer[] Gears, bool isUpGear)
    {
        if (isUpGear ? UpgearIsRunning == false : DowngearIsRunning == false)
        {
            while (true)
            {
                if (isUpGear)
                {
                    UpgearIsRunning = true;
                    for (int i = 0; i < Gears.Length; i++)
                    {
                        Gears[i].GetComponent<Transform>().DOLocalRotate(new Vector3(0, 0, 30f), 1f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutExpo);
                        yield return new WaitForSeconds(0.05f);
                    }
                }
                else
                {
                    DowngearIsRunning = true;
                    for (int i = 0; i < Gears.Length; i++)
                    {
                        Gears[i].GetComponent<Transform>().DOLocalRotate(new Vector3(0, 0, 30f), 1f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutExpo);
                        yield return new WaitForSeconds(0.05f);
                    }
                }
                yield return null;
            }
        }
    }


    //0.00.(100,000 천 대 루피 단위로 나타내주기)

    void overrideLeftTime()
    {
        // Splits the time into four digits. For example, 12.345 s becomes 1234, giving 1, 2, 3 and
        // 4.
        if (CurrentLeftTime > 0)
        {
            int integerValue = Mathf.FloorToInt(CurrentLeftTime * 100);
            int tens = Mathf.FloorToInt(integerValue * 0.001f);
            int ones = Mathf.FloorToInt((integerValue - tens * 1000) * 0.01f);
            int tenths = Mathf.FloorToInt((integerValue - tens * 1000 - ones * 100) * 0.1f);
            int hundredths = integerValue - tens * 1000 - ones * 100 - tenths * 10;

            if (!isAttachedGround)
            {
                // Above 99 s only two digits cannot hold the value, so the digits fade out and are
                // set to 9 9 9 9.
                if (CurrentLeftTime > 99f)
                {
                    for (int i = 0; i < NumberSpriteRenderArrays.Length; i++)
                    {
                        NumberSpriteRenderArrays[i].DOFade(0f, 0.1f);
                    }
                    JJUM.DOFade(1f / CurrentLeftTime, 0.1f);
                    NumberSpriteRenderArrays[0].sprite = Numbers[9];
                    NumberSpriteRenderArrays[1].sprite = Numbers[9];
                    NumberSpriteRenderArrays[2].sprite = Numbers[9];
                    NumberSpriteRenderArrays[3].sprite = Numbers[9];
                }
                else
                {
                    for (int i = 0; i < NumberSpriteRenderArrays.Length; i++)
                    {
                        // Alpha is 1 / CurrentLeftTime, so the digits get brighter as time runs
                        // out: 10 s gives 0.1 and 2 s gives 0.5.
                        NumberSpriteRenderArrays[i].DOFade(1f / CurrentLeftTime, 0.1f);
                    }
                    JJUM.DOFade(1f / CurrentLeftTime, 0.1f);
                    NumberSpriteRenderArrays[0].sprite = Numbers[tens];
                    NumberSpriteRenderArrays[1].sprite = Numbers[ones];
                    NumberSpriteRenderArrays[2].sprite = Numbers[tenths];
                    NumberSpriteRenderArrays[3].sprite = Numbers[hundredths];
                }

                // Forces the colour back to white but keeps whatever alpha the fade has reached.
                NumberSpriteRenderArrays[0].color = new Color(1, 1, 1, NumberSpriteRenderArrays[0].color.a);

                NumberSpriteRenderArrays[1].color = new Color(1, 1, 1, NumberSpriteRenderArrays[1].color.a);
                NumberSpriteRenderArrays[2].color = new Color(1, 1, 1, NumberSpriteRenderArrays[2].color.a);
                NumberSpriteRenderArrays[3].color = new Color(1, 1, 1, NumberSpriteRenderArrays[3].color.a);

                JJUM.color = new Color(1, 1, 1, JJUM.color.a);
            }
            else
            {
                NumberSpriteRenderArrays[0].sprite = Numbers[tens];
                NumberSpriteRenderArrays[1].sprite = Numbers[ones];
                NumberSpriteRenderArrays[2].sprite = Numbers[tenths];
                NumberSpriteRenderArrays[3].sprite = Numbers[hundredths];
            }
        }
        else
        {
            // Reached when the time has hit zero: the display dims to 0.05 and shows 0 0 0 0.
            for (int i = 0; i < NumberSpriteRenderArrays.Length; i++)
            {
                NumberSpriteRenderArrays[i].DOFade(0.05f, 0.1f);
            }
            JJUM.DOFade(0.05f, 0.1f);
            NumberSpriteRenderArrays[0].sprite = Numbers[0];
            NumberSpriteRenderArrays[1].sprite = Numbers[0];
            NumberSpriteRenderArrays[2].sprite = Numbers[0];
            NumberSpriteRenderArrays[3].sprite = Numbers[0];
        }
    }


    #region ADMOB
    //admob count
    void CountADMob()
    {
        // Once the counter is reset to 6, five deaths count it down to 1 and the sixth shows an
        // interstitial ad and resets it.
        if (GameManager.AdmobCount > 1)
        {
            GameManager.AdmobCount -= 1;
        }
        else
        {
            GameManager.AdmobCount = 6;
            UM_AdManager.StartInterstitialAd();
        }
    }
    #endregion

    //나누는 아이템개수
    //나누어지는 데미지
    //ex ) 나누는 아이템개수 = 5 , 나누어지는 피해 = 1인 상태(5/5) 가 있을때
    //flaot 으로 아이템개수에 5를 나누고   5의 소수점 나머지 값도 구해준다
    //5나머지 값이 0일때 몫,,,(5로나누어진 몫(1)) 을 1을 더해준다 즉 2로만든다..
    //몫은 1이고 , 나머지는 0   1만나옴 (1이상이었으니까 1/5는 1)
    //만약 6이라면   1, 1 나옴 (1이상이었으니까 1/5는 1) 6-5는 나누어지는 값 5 빼줌 => 결과는 1
    //만약 10이라면
    //1, 5
    //1, 0   => 두개 다 1이 3번 반복되서 3이 나옴..
    int SetBallSkillDamage(int levelCount, int DiviedCount)
    {
        // Levels below 4 give 1. Otherwise the result is 1 plus levelCount / DiviedCount, rounded
        // down by the subtraction loop: 4 gives 1, 6 gives 2, 10 gives 3. DiviedCount must be
        // positive for the loop to end.
        if (levelCount < 4)
        {
            return 1;
        }

        int integerValue = levelCount;  //10
        int resValue = 1;  //초기 아이템 갯수1; //1/5  2/5 3/5 4/5...

        //5짜리 Diviedend
        int Dicimal = DiviedCount; //초기 Decimal 5

        // The inner check repeats the loop condition, so each pass removes one DiviedCount.
        while (integerValue >= Dicimal)
        {
            if (integerValue >= Dicimal)
            {
                integerValue -= Dicimal; //   10-1/5    5-1/5    
                resValue++; //2 3 4 5           3  4  5  6
            }
        }

        return resValue;
    }

    //5에 한번씩 10%에서 시작해서 추가 5% 습득
    float SetThunderBallPercentage(int levelCount, int DiviedCount)
    {
        //1~4레벨일땐 10%

        if (levelCount < 4)
        {
            // Levels 1–3 give 10%. Level 4 already gives 0.1 + 0.05 × 1 = 15%, because the base
            // count starts at 1.
            return 0.1f;
        }

        int integerValue = levelCount;  //10
        int resValue = 1;  //초기 아이템 갯수1; //1/5  2/5 3/5 4/5...

        //5짜리 Diviedend
        int Dicimal = DiviedCount; //초기 Decimal 5

        while (integerValue >= Dicimal)
        {
            if (integerValue >= Dicimal)
            {
                integerValue -= Dicimal; //   10-1/5    5-1/5    
                resValue++; //2 3 4 5           3  4  5  6
            }
        }

        return 0.1f + 0.05f * resValue;
    }

    //HoldPosition : 5 라면 바 너비 10인 동안
    //10이면 20

    float SetHoldPos()
    {
        // Width of the view at the bottom edge, from viewport (0,0) to (1,0), halved. For example,
        // an orthographic size of 7.2 at a 9:16 aspect gives a width of 8.1 and a result of 4.05.
        Vector2 centerVector = new Vector2(0, 0);
        Vector2 widthVector = new Vector2(1, 0);

        centerVector = mainCam.ViewportToWorldPoint(centerVector);
        widthVector = mainCam.ViewportToWorldPoint(widthVector);

        float width = Vector2.Distance(centerVector, widthVector);

        return width * 0.5f;
    }

    //[맵 지울때]//
    void DeleteBlock(BlockHead blockObj, float delayTime)
    {
        // Removes the block from SpawnedBlock before destroying it, so StartGame never tries to
        // destroy it a second time.
        if (SpawnedBlock.Contains(blockObj.gameObject))
        {
            SpawnedBlock.Remove(blockObj.gameObject);
        }
        Destroy(blockObj.gameObject, delayTime);
    }
}
