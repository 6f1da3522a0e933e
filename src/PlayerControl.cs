/*
 * Drives a spinning player. Init loads the PlayerInfo for UserDefine.UserID, derives stats from
 * its levelled properties and, for non-clones, spawns the model. Update then syncs control type to
 * Follower, runs the state machine, ticks skill damage on registered enemies and turns finger
 * swipes into spin speed. currentSpinSpeed is the shared quantity: Follower and DragObj poll it
 * through GetCurrentSpinSpeed, StartSpin rotates the model by it, and it sets sound pitch. Awake
 * must run before Init, and Init must run before state handlers use playerAnimator or
 * maxSpinSpeed.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// state is the state whose entry actions have already run, while nextState is the requested
    /// one. Each handler compares the two, so entry actions fire once per change.
    /// </summary>
    private PlayerState state = PlayerState.Stop;
    public PlayerState nextState = PlayerState.Stop;

    /// <summary>
    /// Multiplier on the tilt direction in GravityMove.
    /// </summary>
    private float gravityMoveSpeed = 4;

    public float moveSpeed;

    // 噴射阻力
    private float restance;

    /// <summary>
    /// Parsed from UserDefine.UserTotalAttack by RefreshAttack; clones hold half of it after Init.
    /// </summary>
    [HideInInspector]
    public double attackValue;

    /// <summary>
    /// Copied from restance at every Update.
    /// </summary>
    private float spinRestance;
    private float moveSpeedRate = 1;

    // 受傷範圍
    private float damageRadius;

    // 受傷間隔
    private float damageMaxInterval;
    /// <summary>
    /// Reset to damageMaxInterval in Init.
    /// </summary>
    private float damageCurrentInterval;

    private PlayerInfo info;

    public CauseDamageType damageType;

    private CharacterController controller;

    public EnumCharacterControlType controlType = EnumCharacterControlType.自动;
    /// <summary>
    /// Last control type pushed to Follower. It starts at 无, so the first Update sees it differ
    /// from controlType and runs ResetControlType.
    /// </summary>
    private EnumCharacterControlType curControlType = EnumCharacterControlType.无;

    public bool autoChangeControl = true;

    private bool canShake = true;

    // 當前旋轉速度
    private float currentSpinSpeed;

    public Transform spinEffect;
    public Transform explosionEffect;
    public GameObject model;
    /// <summary>
    /// Cap on currentSpinSpeed in degrees per second, set in Init as 360 / AttackInterval. An
    /// interval of 0.5 gives 720, one full turn per attack interval.
    /// </summary>
    private float maxSpinSpeed;
    /// <summary>
    /// Scales the re-hit delay in CheckNavZombieList; a value of 1 keeps the base interval.
    /// </summary>
    public float spinSpeedRate;
    public float currentRestance;
    [HideInInspector]
    public bool gameStart;
    public float lastKillTime;
    public bool isClone;

    public GameObject weaponCollider;

    private DamageInfo damageInfo;

    /// <summary>
    /// Enemies registered for skill damage. CheckNavZombieList ticks each entry, and
    /// AddToActiveEnemyList does not check for duplicates.
    /// </summary>
    private List<NavZombieControl> currentNavZombie = new List<NavZombieControl>();
    private NavZombieControl lastDamageZombie;

    private Animator playerAnimator;
    Follower follow;
    [HideInInspector]
    public UnityEngine.AI.NavMeshAgent agent;

    private bool showEffect = false;

    private float lastTime;
    private float fingerMoveDistance;
    private Vector3 fingerStartPos;
    private float lastSpinSpeed;

    private float currentMoveSpeedRate;

    private Vector3 directiton;

    private bool isMusic;

    private float startPressTime;
    /// <summary>
    /// Hold time in seconds after which the delayed finger mode treats a touch as a long press.
    /// </summary>
    private float longPressTime = 0.2f;
    private bool longPress;
    private bool press;

    private void Awake()
    {
        follow = GetComponent<Follower>();
        controller = GetComponent<CharacterController>();
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        // One DamageInfo is created here and reused for every hit. Each damage path overwrites
        // damage and damageType before calling ApplyDamage.
        damageInfo = new DamageInfo(attackValue, DamageType.AttackDamage, this.gameObject);
    }

    /// <summary>
    /// Spawns the spin effect only once, under the model at local height 4. It stays hidden until
    /// the Run state shows it.
    /// </summary>
    private void LoadSpinEffect()
    {
        if (spinEffect != null)
        {
            return;
        }
        spinEffect = UResourceManager.Spawn("特效", info.SpinEffectName).transform;
        spinEffect.SetParent(model.transform);

        spinEffect.localScale = Vector3.one;
        spinEffect.localPosition = new Vector3(0, 4, 0);
        spinEffect.gameObject.SetActive(false);
    }

    private void ShowSpinEffect()
    {
        if (spinEffect == null)
        {
            return;
        }
        spinEffect.gameObject.SetActive(true);
    }

    private void HideSpinEffect()
    {
        Debug.LogError("spinEffect");
        if (spinEffect == null)
        {
            return;
        }
        spinEffect.gameObject.SetActive(false);
    }

    private void LoadModel()
    {
        // A previous model is detached and handed back to UResourceManager before a new one is
        // spawned from info.ModelID, so only one model hangs under this object.
        if (model != null)
        {
            model.transform.parent = null;
            UResourceManager.ReSpawn(model);
            model = null;
        }
        if (model == null)
        {
            model = UResourceManager.Spawn("人物", info.ModelID);
            if (model != null)
            {
                model.transform.parent = transform;
                model.transform.localPosition = Vector3.zero;
                model.transform.localScale = Vector3.one;
            }
        }
        playerAnimator = model.GetComponent<Animator>();
        // The model's PlayerModel supplies the weapon collider. Its WeaponDamage is added when
        // missing and is given this component through SetCharacter.
        weaponCollider = model.GetComponent<PlayerModel>().weaponCollider;
        if (weaponCollider != null)
        {
            WeaponDamage w = weaponCollider.GetComponent<WeaponDamage>();
            if (w == null)
            {
                w = weaponCollider.AddComponent<WeaponDamage>();
            }
            w.SetCharacter(this);
        }
        LoadSpinEffect();
    }

    public void Init()
    {
        // info must be loaded first, since every GetPropertyValue call reads it.
        info = PlayerInfoManager.instance.GetPlayerInfoByID(UserDefine.UserID);
        nextState = PlayerState.Stop;

        moveSpeed = GetPropertyValue(info.MoveSpeed);
        restance = GetPropertyValue(info.Restance);

        RefreshAttack();

        damageRadius = GetPropertyValue(info.DamageRadius);

        damageMaxInterval = GetPropertyValue(info.AttackInterval);
        damageCurrentInterval = damageMaxInterval;

        // Divides by damageMaxInterval; a zero interval yields infinity in float arithmetic.
        maxSpinSpeed = 360f * (1f / damageMaxInterval);

        agent.speed = 50;

        SetControlType(EnumCharacterControlType.自动);

        // Clones take half the total attack and skip LoadModel; every player starts in 自动.
        if (isClone)
        {
            attackValue = double.Parse(UserDefine.UserTotalAttack) * 0.5;
            Debug.LogError("attackValue: " + attackValue);
            damageMaxInterval = GetPropertyValue(info.AttackInterval);
            damageCurrentInterval = damageMaxInterval;
            controlType = EnumCharacterControlType.自动;
        }
        else
        {
            LoadModel();
        }
    }

    public void SetPlayerState(PlayerState _state)
    {
        nextState = _state;
    }

    public double RefreshAttack()
    {
        attackValue = double.Parse(UserDefine.UserTotalAttack);
        return attackValue;
    }

    /// <summary>
    /// Combines the property's ProGrow text, its level stored in PlayerPrefs (1 when never set) and
    /// its baseValue through PlayerInfoManager.
    /// </summary>
    private float GetPropertyValue(PlayerPropertity _property)
    {
        float value = PlayerInfoManager.instance.GetPropertyValueByCurrentLevel(
                    _property.ProGrow, info.GetPropertyCurrentLevel(_property), _property.baseValue);
        return value;
    }

    public float GetCurrentSpinSpeed()
    {
        return currentSpinSpeed;
    }

    /// <summary>
    /// Records the current controlType as applied and notifies Follower; it is called only when the
    /// type changed.
    /// </summary>
    private void ResetControlType()
    {
        curControlType = controlType;
        follow.ResetControlType();
    }

    private void CheckControlType()
    {
        if (curControlType != controlType)
        {
            ResetControlType();
        }
    }

    private void Update()
    {
        // During Game_OpenCG nothing below runs, so state, spin and model rotation stay frozen.
        if (CommonDefine.CurrentGameState == Game_State.Game_OpenCG)
        {
            return;
        }
        CheckControlType();

        PlayerStateLogic();

        spinRestance = restance;
        if (damageType == CauseDamageType.技能伤害)
        {
            CheckNavZombieList();
        }

        // A first touch over UI skips finger spin control for this frame; the earlier steps have
        // already run.
        if (Input.touchCount > 0)
        {
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
                return;
            }
        }
        ControlByFinger();
    }

    /// <summary>
    /// Hit from the weapon collider; skill damage mode and the states Game_None or Game_Over ignore
    /// hits. Damage trace for a clone with total attack 100: RefreshAttack resets attackValue to
    /// 100 and the damage is halved to 50. A crit (a random value not above CritRatio) triples it
    /// to 150 and shakes the camera, then CommonDefine.TotalAdditionRatio scales it. Non-clones use
    /// the stored attackValue unhalved.
    /// </summary>
    public void OnWeaponTriggerEnemy(GameObject go)
    {
        double attackValue = 0;
        if (CommonDefine.CurrentGameState == Game_State.Game_None || CommonDefine.CurrentGameState == Game_State.Game_Over)
        {
            return;
        }
        if (damageType == CauseDamageType.技能伤害)
        {
            return;
        }
        NavZombieControl nav = go.GetComponent<NavZombieControl>();
        if (nav == null)
        {
            return;
        }
        // For a clone this also overwrites the halved value Init stored with the full total.
        attackValue = isClone ? RefreshAttack() : this.attackValue;
        damageInfo.damage = attackValue;
        if (isClone)
        {
            damageInfo.damage = attackValue * 0.5;
        }
        damageInfo.damageType = DamageType.AttackDamage;
        if (Random.Range(0f, 1f) <= GetPropertyValue(info.CritRatio))
        {
            GameController.instance.ShakeCamera();
            damageInfo.damage *= 3;
            damageInfo.damageType = DamageType.CritDamage;
        }
        damageInfo.damage *= CommonDefine.TotalAdditionRatio;
        nav.ApplyDamage(damageInfo);

        // In 手动 the health bar target changes only when the previous target is dead or farther
        // than 5 units. The very first hit records the enemy without calling
        // SetCurrentAttackTarget.
        if (controlType == EnumCharacterControlType.手动)
        {
            if (lastDamageZombie == nav)
            {
                return;
            }
            if (lastDamageZombie != null)
            {
                if (lastDamageZombie.state == EnemyState.Dead || Vector3.Distance(lastDamageZombie.transform.position, transform.position) > 5)
                {
                    ZombieBloodManager.instance.SetCurrentAttackTarget(nav);
                    lastDamageZombie = nav;
                }
            }
            else
            {
                lastDamageZombie = nav;
            }
        }
    }

    private void PlayerStateLogic()
    {
        // Runs every Update on nextState; a value outside these five cases does nothing.
        switch (nextState)
        {
            case PlayerState.Birth:
                PlayerBirthState();
                break;
            case PlayerState.Run:
                PlayerRunState();
                break;
            case PlayerState.Stop:
                PlayerStopState();
                break;
            case PlayerState.Dead:
                PlayerDeadState();
                break;
            case PlayerState.Walk:
                PlayerWalkState();
                break;
        }
    }

    private void PlayerWalkState()
    {
        if (state != nextState)
        {
            state = nextState;
            playerAnimator.SetTrigger("Walk");
        }
    }

    /// <summary>
    /// Birth plays StartRotate once, then waits for Game_Run before requesting Run.
    /// </summary>
    private void PlayerBirthState()
    {
        if (state != nextState)
        {
            state = nextState;
            playerAnimator.SetTrigger("StartRotate");
        }
        if (CommonDefine.CurrentGameState == Game_State.Game_Run)
        {
            nextState = PlayerState.Run;
        }
    }

    /// <summary>
    /// Entering Run jumps spin straight to maxSpinSpeed; the model then turns every frame while in
    /// Run.
    /// </summary>
    private void PlayerRunState()
    {
        if (state != nextState)
        {
            ShowSpinEffect();
            state = nextState;
            currentSpinSpeed = maxSpinSpeed;
        }
        StartSpin();
    }

    /// <summary>
    /// Stop and Dead both zero the spin. Dead also sets agent.speed to 0, which Init restores to
    /// 50.
    /// </summary>
    private void PlayerStopState()
    {
        if (state != nextState)
        {
            HideSpinEffect();
            state = nextState;
            currentSpinSpeed = 0;
            playerAnimator.SetTrigger("Stop");
        }
    }

    private void PlayerDeadState()
    {
        if (state != nextState)
        {
            state = nextState;
            currentSpinSpeed = 0;
            agent.speed = 0;
            HideSpinEffect();
            playerAnimator.SetTrigger("Dead");
        }
    }

    /// <summary>
    /// Returns the model to UResourceManager and requests Stop; the Stop entry, if pending, runs on
    /// the next Update.
    /// </summary>
    public void DestroyModel()
    {
        nextState = PlayerState.Stop;
        if (model != null)
        {
            model.transform.parent = null;
            UResourceManager.ReSpawn(model);
            model = null;
        }
    }

    public bool GameStart()
    {
        return gameStart;
    }

    /// <summary>
    /// True once spin speed is zero or below.
    /// </summary>
    public bool GameEnd()
    {
        if (currentSpinSpeed > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 单指滑屏
    /// </summary>
    private void FingerSlideSpin()
    {
        // Swipe spin: the horizontal distance in pixels over the seconds since the touch began is
        // added on each frame the touch is stationary or ends. For example, 300 pixels in 0.5
        // seconds adds 600. The total is then capped at maxSpinSpeed.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                lastTime = Time.time;
                fingerStartPos = Input.GetTouch(0).position;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Stationary || Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                fingerMoveDistance = Mathf.Abs(Input.GetTouch(0).position.x - fingerStartPos.x);
                lastSpinSpeed = fingerMoveDistance / (Time.time - lastTime);
                currentSpinSpeed += lastSpinSpeed;
            }
        }
        if (currentSpinSpeed > maxSpinSpeed)
        {
            currentSpinSpeed = maxSpinSpeed;
        }
        StartSpin();
    }

    private void StartSpin()
    {
        if (model == null)
        {
            return;
        }
        // Rotation per frame is spin times deltaTime degrees about local y: 720 at 0.02 seconds
        // turns 14.4 degrees.
        model.transform.Rotate(new Vector3(0, 1, 0) * Time.deltaTime * currentSpinSpeed, Space.Self);
        SetSpinSound();
    }

    /// <summary>
    /// In the Windows editor the input axes drive movement; elsewhere accelerometer x and y map to
    /// world x and z. Each is scaled by 10, then by gravityMoveSpeed, then by a rate that is spin /
    /// 200 below 200. Tilt 0.5 at spin 100 gives 0.5 × 10 × 4 × 0.5 = 10 units per second on that
    /// axis. SimpleMove applies gravity itself.
    /// </summary>
    private void GravityMove()
    {
        directiton = Vector3.zero;
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            directiton.x = Input.GetAxis("Horizontal") * 10;
            directiton.z = Input.GetAxis("Vertical") * 10;
        }
        else
        {
            directiton.x = Input.acceleration.x * 10;
            directiton.z = Input.acceleration.y * 10;
        }
        if (currentSpinSpeed < 200)
        {
            currentMoveSpeedRate = currentSpinSpeed / 200;
        }
        else
        {
            currentMoveSpeedRate = moveSpeedRate;
        }
        if (currentSpinSpeed > 0.1f)
        {
            controller.SimpleMove(directiton * gravityMoveSpeed * currentMoveSpeedRate);
        }
    }

    /// <summary>
    /// Each click adds 500 degrees per second, capped at maxSpinSpeed, and marks the game as
    /// started.
    /// </summary>
    public void OnClick()
    {
        if (!gameStart)
        {
            gameStart = true;
        }
        currentSpinSpeed += 500;
        if (currentSpinSpeed >= maxSpinSpeed)
        {
            currentSpinSpeed = maxSpinSpeed;
        }
        if (!isMusic)
        {
            isMusic = true;
        }
    }

    private void SetSpinSound()
    {
        if (currentSpinSpeed > 0)
        {
            // Pitch grows with spin: 720 gives (720 + 500) / 1000 = 1.22, and zero spin sets pitch
            // 0.
            SetAudioPit((currentSpinSpeed + 500) / 1000f);
        }
        else
        {
            SetAudioPit(0);
        }
    }

    private void SetAudioPit(float _value)
    {
        MusicManager.instance.SetSoundTimes(_value);
    }

    /// <summary>
    /// Update uses only the default noDelay path. On release the drag target snaps back under the
    /// player and, unless a long press was flagged, the swipe speed is added. For example, 400
    /// pixels in 0.25 seconds adds 1600 before the cap. In this path longPress is only ever
    /// cleared, so every release adds swipe speed.
    /// </summary>
    private void ControlByFinger(bool noDelay = true)
    {
        if (noDelay)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    longPress = false;
                    startPressTime = Time.realtimeSinceStartup;
                    fingerStartPos = Input.GetTouch(0).position;
                    if (longPress)
                    {
                        longPress = false;
                    }
                    // Touch start enables dragging and release disables it, bracketing each touch.
                    if (!follow.target.canDrag)
                    {
                        follow.target.canDrag = true;
                    }
                }
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    if (follow.target.canDrag)
                    {
                        follow.target.canDrag = false;
                    }
                    follow.ResetTargetPos();
                    if (!longPress)
                    {
                        fingerMoveDistance = Mathf.Abs(Input.GetTouch(0).position.x - fingerStartPos.x);
                        lastSpinSpeed = fingerMoveDistance / (Time.realtimeSinceStartup - startPressTime);
                        currentSpinSpeed += lastSpinSpeed;
                    }
                }
            }
        }
        else
        {
            // Delayed mode: a touch held at least longPressTime becomes a long press, which
            // enables dragging and suppresses the swipe spin on release.
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    longPress = false;
                    startPressTime = Time.realtimeSinceStartup;
                    fingerStartPos = Input.GetTouch(0).position;
                    if (!press)
                    {
                        press = true;
                    }
                }
                if (press)
                {
                    if (Time.realtimeSinceStartup - startPressTime < longPressTime)
                    {
                        if (longPress)
                        {
                            longPress = false;
                        }
                    }
                    else
                    {
                        if (!longPress)
                        {
                            longPress = true;
                        }
                        if (!follow.target.canDrag)
                        {
                            follow.target.canDrag = true;
                        }
                    }
                }

                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    press = false;
                    if (follow.target.canDrag)
                    {
                        follow.target.canDrag = false;
                    }
                    follow.ResetTargetPos();

                    if (!longPress)
                    {
                        fingerMoveDistance = Mathf.Abs(Input.GetTouch(0).position.x - fingerStartPos.x);
                        lastSpinSpeed = fingerMoveDistance / (Time.realtimeSinceStartup - startPressTime);
                        currentSpinSpeed += lastSpinSpeed;
                    }
                }

            }
        }
        // Both modes clamp here, so swipes never push spin past maxSpinSpeed.
        if (currentSpinSpeed > maxSpinSpeed)
        {
            currentSpinSpeed = maxSpinSpeed;
        }
    }

    /// <summary>
    /// Skill damage applies only while spin exceeds 300. Each registered enemy carries its own
    /// countdown, which starts at 0 on registration, so the first qualifying frame hits at once.
    /// After a hit the countdown resets to damageMaxInterval × (2 − spinSpeedRate), e.g. 0.5 × 1.2
    /// = 0.6 seconds at rate 0.8. Skill hits use attackValue without crit or TotalAdditionRatio.
    /// </summary>
    private void CheckNavZombieList()
    {
        if (currentNavZombie == null || currentNavZombie.Count == 0)
        {
            return;
        }
        NavZombieControl n = null;
        for (int i = 0; i < currentNavZombie.Count; i++)
        {
            n = currentNavZombie[i];
            if (n == null)
            {
                continue;
            }
            if (currentSpinSpeed > 300)
            {
                n.currentInterval -= Time.deltaTime;
                if (n.currentInterval <= 0)
                {
                    damageInfo.damage = attackValue;
                    damageInfo.damageType = DamageType.AttackDamage;
                    n.ApplyDamage(damageInfo);
                    n.currentInterval = damageMaxInterval * (1 + (1 - spinSpeedRate));
                }
            }
        }
    }

    /// <summary>
    /// Hits every monster from MonsterPointerManager that has a NavZombieControl with attackValue ×
    /// TotalAdditionRatio + _damage, without crit. Attack 100, ratio 1.5 and _damage 20 give 170.
    /// </summary>
    public void TakeDamageToAllNavZombie(float _damage)
    {
        List<GameObject> list = MonsterPointerManager.instance.GetMonsterList();
        if (list != null && list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                NavZombieControl nav = list[i].GetComponent<NavZombieControl>();
                if (nav == null)
                {
                    continue;
                }
                damageInfo.damage = attackValue * CommonDefine.TotalAdditionRatio + _damage;
                damageInfo.damageType = DamageType.AttackDamage;
                nav.ApplyDamage(damageInfo);
            }
        }
    }

    public void AddToActiveEnemyList(NavZombieControl _enemy)
    {
        _enemy.currentInterval = 0;
        currentNavZombie.Add(_enemy);
    }

    public void RemoveFromActiveEnemyList(NavZombieControl _enemy)
    {
        // List.Remove drops only the first match, so an enemy added twice stays listed once.
        if (currentNavZombie != null && currentNavZombie.Count > 0)
        {
            if (currentNavZombie.Contains(_enemy))
            {
                currentNavZombie.Remove(_enemy);
            }
        }
    }

    public void ApplyGetCoin(double _coinNum)
    {
        // Adds coins, then asks GameController to refresh its coin display.
        CoinManager.instance.AddCoins(_coinNum);
        GameController.instance.UpdateCoins();
    }

    public void SetControlType(EnumCharacterControlType _controlType)
    {
        controlType = _controlType;
        // Switching to 手动 clears the seeker's target.
        if (controlType == EnumCharacterControlType.手动)
        {
            if (follow.seeker != null)
            {
                follow.seeker.ClearTarget();
            }
        }
    }

    public void EnterNextFloorCG()
    {
        // Stops spin immediately and requests Stop; the Stop entry runs on the next Update.
        currentSpinSpeed = 0;
        nextState = PlayerState.Stop;
    }
}
