/*
 * Drives enemy spawning through a static instance. In endless mode, Update walks the level data
 * for the current floor and wave: CreateMonsters spawns each pot of the wave in turn, and
 * SpawnMonsterLogic decides when the wave is done, counts down to the next one, and after the last
 * wave switches the game to the next-floor sequence. Between waves, filler enemies come from the
 * scene's spawn points in turn. Timing mode only spawns random enemies round-robin on a short
 * timer. monsterList holds every live enemy and groupMonsterList holds the current wave's enemies;
 * deaths are reported through RemoveInActiveMonster.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class MonsterPointerManager : MonoBehaviour {
    public static MonsterPointerManager instance;
    /// <summary>
    /// 自定义怪点列表
    /// </summary>
    private List<MonsterPoint> specialMonsterPoints = new List<MonsterPoint>();

    /// <summary>
    /// 控制是否生成怪物
    /// </summary>
    public bool openSpawn = true;

    /// <summary>
    /// 每组怪物，有几轮
    /// </summary>
    public int LevelIndex;

    /// <summary>
    /// prefab
    /// </summary>
    public Transform bloodParent, zombieBlood, player;

    //保护物体
    public Transform protect;

    /// <summary>
    /// 存放怪物的父物体
    /// </summary>
    public Transform monsterParent;

    /// <summary>
    /// 全部怪的数量上限,在此数量下才会开始生成
    ///根据设计师的调整，来调整场景中怪物的数量
    /// </summary>
    public int maxMonsterNum = 10;

    /// <summary>
    /// Seconds between single spawns within a wave. GetLevelManagerInfo overwrites it from the
    /// group's spawnZombieInterval.
    /// </summary>
    public float createInterval = 1.0f;

    private int maxFloorLength;

    /// <summary>
    /// Number of pots in the current wave that have spawned all their enemies.
    /// </summary>
    private int currentCreateNumOneGroup;

    /// <summary>
    /// Countdown in seconds before the next wave. It is set from globeCreateInterval once a wave
    /// has fully spawned.
    /// </summary>
    private float currentGlobeCreateInterval;

    /// <summary>
    /// GetLevelManagerInfo sets this to the pot count minus one, so a wave is fully out once
    /// currentCreateNumOneGroup exceeds it. Example: two pots give 1, and the count reaches 2 after
    /// both pots finish.
    /// </summary>
    public int createNumOneGroup = 10;
    public float globeCreateInterval = 5.0f;
    /// <summary>
    /// RemoveInActiveMonster increases this by one for each inactive entry it sweeps from
    /// monsterList.
    /// </summary>
    public int killMinsterNum;

    /// <summary>
    /// 存放所有怪物
    /// </summary>
    public List<GameObject> monsterList = new List<GameObject>(3);
    /// <summary>
    ///当前层有多少波怪，一波中有多少只怪，一波中有哪些怪
    /// </summary>
    public List<GameObject> groupMonsterList = new List<GameObject>();

	//僵尸出生时间的兼容
	public float Interval = 0.5f;

    /// <summary>
    /// 当前生成僵尸的间隔时间
    /// </summary>
    private float currentInterval;

    /// <summary>
    /// 当前关卡内的最大场景索引
    /// </summary>
    private int maxSceneIndex = 3;

    //场景孵化器的属性
    /// <summary>
    /// 当前生成顺序:生成一波怪，循环一周
    /// </summary>
    private int currentCreateOneIndex;
    private int currentNumInGroup = 0;
    /// <summary>
    /// 专门给孵化场景使用
    /// </summary>
    public GameObject gameRunPanel;
    public GameObject defendTarget;

    private bool isGameOver = false;

    /// <summary>
    /// Filler spawn timer used while canSpawnZombie is false. It is reloaded from Interval after
    /// each attempt.
    /// </summary>
    private float interval;
    private int createNum;
    private bool isReadZombieInfo;
    /// <summary>
    /// Round-robin index into specialMonsterPoints. Filler spawns and timing mode share it, and it
    /// wraps to 0 after the last point.
    /// </summary>
    private int monsterPointNum;
    public LevelManager levelManager;
    /// <summary>
    /// These wave-data fields are refilled together by GetLevelManagerInfo from the current floor
    /// and wave.
    /// </summary>
    private ZombieFloor singleZombieFloor;
    private ZombieFloor[] zombieFloor;
    private ZombieGroup[] zombieGroup;
    private ZombiePot[] zombiePot;
    private ZombiePot currentZombiePot;
    private ZombieGroup currentZombieGroup;
    private bool alreadySpawn;
    private bool isResetLevelProperty;
    /// <summary>
    /// True while the current wave's pots are spawning. False between waves, when only filler
    /// enemies appear and the next-wave countdown runs.
    /// </summary>
    private bool canSpawnZombie = true;
    /// <summary>
    /// Timing-mode spawn timer, reloaded to 0.1 seconds each time it runs out.
    /// </summary>
    private float timeModeInterval = 0.1f;
    public int currentGroup = 1;

    /// <summary>
    /// Sets the static instance and fills unassigned scene references through JudgeParent.
    /// </summary>
    void Awake() {
        instance = this;
        JudgeParent();

        if (!openSpawn) {
            return;
        }
    }

    public void AddMonsterPointList() {
        // Starts a fresh list, so a second call drops the points of the previous scene before
        // collecting the current one.
        specialMonsterPoints = new List<MonsterPoint>();
        AddMonsterPointToList();
    }

    /// <summary>
    /// Resets the wave counters and the start countdown, then reloads level data. This sets
    /// currentZombieGroup, which Update in endless mode reads.
    /// </summary>
    public void Init() {
        currentGlobeCreateInterval = 0;
        currentCreateNumOneGroup = 0;

        isResetLevelProperty = false;
        //重置为默认值
        isReadZombieInfo = false;
        currentCreateOneIndex = 0;
        zombieNum = 0;
        canSpawnZombie = true;
        ResetCountDownTime();
        GetLevelManagerInfo();
    }
    /// <summary>
    /// 用于收集预先在场景里创建好的怪物生成点
    /// </summary>
    private void AddMonsterPointToList() {
        if (AddNewScene.instance != null && AddNewScene.instance.monsterPointParent != null) {
            if (AddNewScene.instance.monsterPointParent.childCount > 0) {
                // Points are collected in child order, and GetMonsterPointByPointDirection depends
                // on that order: child 0 is Middle_Top and child 5 is Right_Bottom. A child
                // without a MonsterPoint adds a null entry.
                for (int i = 0; i < AddNewScene.instance.monsterPointParent.childCount; i++) {
                    MonsterPoint temp = null;
                    temp = AddNewScene.instance.monsterPointParent.GetChild(i).GetComponent<MonsterPoint>();
                    specialMonsterPoints.Add(temp);
                }
            }
        }
    }

    /// <summary>
    /// 判断父类是否为空
    /// </summary>
    private void JudgeParent() {
        if (monsterParent == null) {
            // Creates an empty parent when none is assigned, so enemies, effects and bullets
            // always have a parent to attach to.
            monsterParent = new GameObject("MonsterParent").transform;
        }

        // Each lookup by name runs only when the field is unassigned and the named object exists.
        // Otherwise the field stays as it was.
        if (player == null && GameObject.Find("Player")) {
            player = GameObject.Find("Player").transform;
        }

        if (bloodParent == null && GameObject.Find("MonsterBlood")) {
            bloodParent = GameObject.Find("MonsterBlood").transform;
        }
        if (gameRunPanel == null && GameObject.Find("GameRunPanel")) {
            gameRunPanel = GameObject.Find("GameRunPanel");
        }

        if (defendTarget == null && GameObject.Find("WatchTarget")) {
            defendTarget = GameObject.Find("WatchTarget");
        }
    }

    /// <summary>
    /// 获得当前在场景中最近的对象
    /// </summary>
    /// <returns></returns>
    public Transform GetNearestMonster(Vector3 pos, bool canUseSeeked=false) {
        // Picks the closest active, on-camera, living enemy that no caller has claimed, then marks
        // it beSeeked so the next request gets another one. If every candidate is already claimed,
        // it retries once with canUseSeeked true. That second call cannot recurse again, so null
        // is returned only when no enemy qualifies at all.
        if (monsterList==null) {
            return null;
        }

        float minValue = float.MaxValue;
        float currentValue = 0;
        Transform result = null;
        NavZombieControl temp = null;
        for (int i = 0; i < monsterList.Count; i++) {
            if (monsterList[i] == null) {
                continue;
            }

            if (!monsterList[i].activeSelf) {
                continue;
            }

            temp = monsterList[i].GetComponent<NavZombieControl>();

            if (temp == null) {
                continue;
            }

            if (!temp.inCamera) {
                continue;
            }

            if (temp.state == EnemyState.Dead) {
                continue;
            }
            if (temp.beSeeked && !canUseSeeked) {
                continue;
            }
            // Example: two unclaimed enemies at distance 3 and 5 from pos; the one at 3 is
            // returned.
            currentValue = Vector3.Distance(pos, monsterList[i].transform.position);

            if (currentValue < minValue) {
                minValue = currentValue;
                result = monsterList[i].transform;
            }
        }

        if (result != null) {
            result.GetComponent<NavZombieControl>().beSeeked = true;
        } else {
            if (!canUseSeeked) {
                result = GetNearestMonster(pos,true);
            
            }
        }

        return result;
    }

    void Update() {
        // Does nothing unless the state is Game_Run, so the pause during a boss warning also stops
        // every timer here.
        if (CommonDefine.CurrentGameState !=Game_State.Game_Run) {
            return;
        }
 
        if (CommonDefine.CurrentGameType == GameType.EndlessLevelType) {
            // Wave bookkeeping runs even while openSpawn is false. This lets the last wave finish
            // and the next-wave countdown tick while spawning is off.
            SpawnMonsterLogic();

            if (!openSpawn) {
                return; 
            }

            CreateMonsters();

        } else if (CommonDefine.CurrentGameType == GameType.TimingMode) {
            if (!openSpawn) {
                return;
            }

            CreateZombieInTimingMode();
        }
    }

    /// <summary>
    /// 进入下一层时候，切换场景
    /// </summary>
    public void ChangeScene() {
        //每到5 10 15 20 25层切场景
        if (CommonDefine.CurrentFloor>0 && ((CommonDefine.CurrentFloor+1) % 5)  == 0) {
            // Switches scene when CurrentFloor + 1 is a multiple of 5, that is CurrentFloor 4, 9,
            // 14 and so on. The old scene is unloaded first, and the index wraps past
            // maxSceneIndex, so scene 3 is followed by scene 1.
            LoadSceneManager.instance.UnLoadScene(CommonDefine.CurrentSceneIndex);
            CommonDefine.CurrentSceneIndex++;

            if (CommonDefine.CurrentSceneIndex > maxSceneIndex) {
                CommonDefine.CurrentSceneIndex = 1;
            }

            //加载一个新的场景到本层
            LoadSceneManager.instance.AsyncAddScenes(CommonDefine.CurrentSceneIndex);
        }
    }

    /// <summary>
    /// 设置生成开关
    /// </summary>
    /// <param name="_openSpawn"></param>
    public void SetOpenSpawn(bool _openSpawn=false) {
        openSpawn = _openSpawn;
    }

    /// <summary>
    /// 到达下一层，获取当地层的数据
    /// </summary>
    public void NextFloor() {
        // Stops spawning first, so Update only does wave bookkeeping until spawning is started
        // again.
        openSpawn = false;

        isResetLevelProperty = false; 

        CommonDefine.CurrentFloor++;
        // Floors above 49 turn on the ascend marker in the run panel; lower floors turn it off.
        if (CommonDefine.CurrentFloor > 49) {
            GameRunPanel.instance.SetAscendRedShow(true);
        } else {
            GameRunPanel.instance.SetAscendRedShow(false);
        }
        // HighestFloor is stored as CurrentFloor + 1 and only ever grows. Reaching CurrentFloor 6
        // records 7 unless 7 or more is already stored.
        if (CommonDefine.HighestFloor < (CommonDefine.CurrentFloor + 1)) {
            CommonDefine.HighestFloor = (CommonDefine.CurrentFloor + 1);
        }
        //获取最高纪录
        AchievementSystem.instance.CalculateCurrentAchieveProcess(AchievementType.Achievement_HighestFloor);
        AchievementSystem.instance.AchievePouUps(AchievementType.Achievement_HighestFloor);
        //重置为默认值
        isReadZombieInfo = false;
        currentCreateNumOneGroup = 0;
        currentCreateOneIndex = 0;
        // These resets, together with the wave going back to 0, make the next GetLevelManagerInfo
        // read the first wave of the new floor.
        zombieNum = 0;

        //重置本层第几波怪
        CommonDefine.CurrentWave = 0;
        ChangeScene();
    }

    /// <summary>
    /// //换新的场景
    /// </summary>
    public void RefreshNextFloor() {
        // Shows the wave number 1-based and resets the start countdown for the next StartSpawn. It
        // then reloads level data for the current floor and wave, and clears the defend target's
        // whosyourdaddy flag.
        GameController.instance.ShowCurrentWave(CommonDefine.CurrentWave + 1);
        
        //重置倒计时时间
        ResetCountDownTime();
        GetLevelManagerInfo();
        if (defendTarget.GetComponent<DefendTarget>().whosyourdaddy) {
            defendTarget.GetComponent<DefendTarget>().whosyourdaddy = false;
        }

        canSpawnZombie = true;
    }

    /// <summary>
    ///将所有对象设置为非激活状态
    /// </summary>
    public void ClearMonsterList() {
        if (monsterList != null && monsterList.Count > 0) {
            // Walks backward and re-checks the index, so the loop stays valid if entries leave
            // monsterList while they are cleared. Entries without NavZombieControl are skipped,
            // and this method removes nothing from monsterList itself.
            for (int i = monsterList.Count - 1; i >= 0; i--) {
                int index = i;

                if (index>(monsterList.Count-1) || index < 0) {
                    continue;
                }

                if (null == monsterList[index]) {
                    continue;
                }

                if (monsterList[index].GetComponent<NavZombieControl>() == null) {
                    continue;
                }
                //强制清理
                monsterList[index].GetComponent<NavZombieControl>().Clear();
            }
        }

        if (groupMonsterList != null && groupMonsterList.Count > 0) {
            for (int i = groupMonsterList.Count - 1; i >= 0; i--) {
                // Empties the current wave's list one entry at a time, starting from the end.
                groupMonsterList.Remove(groupMonsterList[i]);
            }
        }
    }


    /// <summary>
    /// 当怪物死亡后，从列表中移除
    /// </summary>
    /// <param name="_go"></param>
    public void RemoveInActiveMonster(GameObject _go) {
        if (groupMonsterList != null && groupMonsterList.Count > 0) {
            // Taking _go out of the wave list is what lets a wave that must be wiped out move on.
            for (int i = 0; i < groupMonsterList.Count; i++) {
                if (_go == groupMonsterList[i]) {
                    groupMonsterList.Remove(_go);
                }
            }
        }



        //删除所有失活物体
        if (monsterList != null && monsterList.Count > 0) {
            // Sweeps every inactive entry, not only _go, and each one adds a kill. Example: five
            // entries with two inactive leave three entries and add two kills. The walk is
            // backward so removals do not skip entries.
            for (int i = monsterList.Count - 1; i >= 0; i--) {
                if (monsterList[i].activeSelf == false) {
                    monsterList.Remove(monsterList[i]);
                    killMinsterNum++;
                }

            }
        }
    }

    /// <summary>
    /// 主角基类获得怪物列表
    /// </summary>
    /// <returns></returns>
    public List<GameObject> GetMonsterList() {
        return monsterList;
    }


    /// <summary>
    /// 在允许的时间间隔内创建怪物对象
    /// </summary>
    public void CreateMonsters() {
        // The flag makes level data reload once, on the next spawning frame after a wave change or
        // reset.
        if (!isReadZombieInfo) {
            isReadZombieInfo = true;
            GetLevelManagerInfo();
        }

        if (!canSpawnZombie) {
            // Between waves, a filler enemy is tried every Interval seconds instead of a wave pot.
            interval -= Time.deltaTime;

            if (interval < 0) {
                interval = Interval;
                CreateZombieInFrag();
            }
            return;
        }

        // During a wave, one pot spawn is tried every createInterval seconds. The timer resets
        // even when the cap blocks the spawn.
        currentInterval -= Time.deltaTime;
        if (currentInterval <= 0) {
            currentInterval = createInterval;
            CreateZombieByLevelManager();
        }
    }

    //检测怪物类型
    private void SpawnMonsterLogic() {
        // Needs currentZombieGroup already set by GetLevelManagerInfo. The first case waits until
        // the wave is killed before counting down to the next one. The second case starts the
        // countdown as soon as the wave has fully spawned.
        switch (currentZombieGroup.spawnType) {
            case (SpawnGroupMonsterType.本组全部消灭后开始):
                SpawnMonsterWhenMonsterListClear();
                break;
            case (SpawnGroupMonsterType.本组生成完毕后开始):
                SpawnMonster();
                break;
        }
    }

    /// <summary>
    /// 本组怪物全部消灭后，生成下一组怪物
    /// </summary>
    private void SpawnMonsterWhenMonsterListClear() {
        // Acts only once the wave has fully spawned. The canSpawnZombie guard makes the switch to
        // between-waves happen on one frame only, so the countdown is set once rather than every
        // frame.
        if (currentCreateNumOneGroup > createNumOneGroup) {

            if (canSpawnZombie) {
                canSpawnZombie = false;
                isReadZombieInfo = false;
                currentGlobeCreateInterval = globeCreateInterval;
            }
        } else {
            return;
        }

        //最后一组怪不要全灭也能通过
        if (CommonDefine.CurrentWave != (zombieGroup.Length - 1)) {
            // Before the last wave, waits until every enemy of this wave has been removed.
            if (groupMonsterList.Count > 0) {
                return;
            }
        } else {//如果是最后一波 那么别的怪死光就好了
            // On the last wave, spawning stops once the wave's own enemies are gone, which also
            // stops filler enemies. The floor then ends only when monsterList is empty too, at
            // which point openSpawn is set back to true.
            if (groupMonsterList.Count <= 0) {
                openSpawn = false;
            }

            if (monsterList.Count > 0) {
                return;
            }

            openSpawn = true;
        }

        SpawnGroupMonster();
    }

    /// <summary>
    /// 生成新一组怪物
    /// </summary>
    private void SpawnGroupMonster() {
        // After the last wave the floor is over, so the game state moves to the next-floor
        // sequence instead of starting a countdown.
        if (CommonDefine.CurrentWave == (zombieGroup.Length - 1)) {
            //最后一波的所有怪物死亡，更新游戏状态
            CommonDefine.CurrentGameState = Game_State.Game_NextFloorCG;
            return;
        }


        // Convert.ToInt32 rounds to the nearest integer with ties going to the even one, so 3.6
        // seconds shows 4 and 2.5 shows 2.
        GameController.instance.ShowNextTime(Convert.ToInt32(currentGlobeCreateInterval));
        currentGlobeCreateInterval -= Time.deltaTime;
        if (currentGlobeCreateInterval <= 0) {


            // When the countdown ends, moves to the next wave, wrapping to 0 past the last one. It
            // then re-enables wave spawning and marks level data for reload, so CreateMonsters
            // picks up the new wave's pots.
            if (!canSpawnZombie) {

                //读取下一波怪物的信息
                CommonDefine.CurrentWave++;
                if (CommonDefine.CurrentWave > (zombieGroup.Length - 1)) {
                    CommonDefine.CurrentWave = 0;
                }

                canSpawnZombie = true;
                isReadZombieInfo = false;
                currentCreateNumOneGroup = 0;
                GameController.instance.ShowCurrentWave(CommonDefine.CurrentWave + 1);

                GameController.instance.HideZombieSpawnTime();
            }

        }
    }

    /// <summary>
    /// 指定间隔生成下组怪物
    /// </summary>
    private void SpawnMonster() {
        // Same completion test as SpawnMonsterWhenMonsterListClear, but the countdown starts
        // without waiting for kills.
        if (currentCreateNumOneGroup > createNumOneGroup) {

            if (canSpawnZombie) {
                canSpawnZombie = false;
                isReadZombieInfo = false;
                currentGlobeCreateInterval = globeCreateInterval;
            }
        } else {
            return;
        }

        SpawnGroupMonster();
    }

    /// <summary>
    /// 创建僵尸，因为两波之间有冲突，暂时用两帧的方式区分
    /// </summary>
    private void CreateZombieInFrag() {
        // Respects the maxMonsterNum cap and needs at least one collected spawn point, because
        // monsterPointNum indexes specialMonsterPoints directly. Filler enemies go only into
        // monsterList, so they never hold up a wave that must be cleared.
        if (monsterList.Count >= maxMonsterNum) {
            return;
        }
        GameObject zombie = specialMonsterPoints[monsterPointNum].CreateMonster();

        if (zombie == null) {
            return;
        }
        zombie.transform.parent = monsterParent;
        // The enemy type comes from EnemyManager at random, and no level rates are passed.
        zombie.GetComponent<NavZombieControl>().Init(EnemyManager.instance.GetRandomEnemyId());
        monsterList.Add(zombie);

        monsterPointNum++;

        if (monsterPointNum > specialMonsterPoints.Count - 1) {
            monsterPointNum = 0;
        }
    }

    /// <summary>
    /// 在计时过程中出生僵尸
    /// </summary>
    private void CreateZombieInTimingMode() {
        if (specialMonsterPoints!=null && specialMonsterPoints.Count > 0) {
            // Runs only when spawn points exist. Every 0.1 seconds it tries one random enemy at
            // the next point in turn, and the timer resets even when the cap blocks the spawn.
            timeModeInterval -= Time.deltaTime;

            if (timeModeInterval <= 0) {
                timeModeInterval = 0.1f;
                if (monsterList.Count >= maxMonsterNum) {
                    return;
                }

                GameObject zombie = specialMonsterPoints[monsterPointNum].CreateMonster();

                if (zombie == null) {
                    return;
                }
                zombie.transform.parent = monsterParent;
                zombie.GetComponent<NavZombieControl>().Init(EnemyManager.instance.GetRandomEnemyId());
                monsterList.Add(zombie);

                monsterPointNum++;

                if (monsterPointNum > specialMonsterPoints.Count - 1) {
                    monsterPointNum = 0;
                }
            }
        }
    }

    /// <summary>
    /// 通过层数生成怪物
    /// </summary> 
    private void CreateZombieByFloor(MonsterPoint _point, int enemyId) {
        if (_point == null) {
            return;
        }
        GameObject zombie = _point.CreateMonster();

        if (zombie != null) {
            // Height is forced to 0, so enemies stand on the ground plane whatever the marker's
            // height.
            zombie.transform.position = new Vector3(zombie.transform.position.x, 0,
            zombie.transform.position.z);
            zombie.GetComponent<NavZombieControl>().Init(enemyId,
                currentZombieGroup.zombieBloodRates, currentZombieGroup.zombieAttackRates);

            zombie.transform.parent = monsterParent;
        
            // Added to both lists: monsterList for targeting and the cap, and groupMonsterList so
            // the wave waits for it.
            monsterList.Add(zombie);
            groupMonsterList.Add(zombie);
        }
    }

    /// <summary>
    /// 通过层数生成怪物
    /// </summary> 
    private void CreateBoss(MonsterPoint _point, int enemyId) {
        // Takes the boss from the boss pool and adds it to both lists like a wave enemy. The AI
        // component is then chosen by enemyId.
        GameObject zombie = _point.CreateMonster(true);

        if (zombie != null) {
            groupMonsterList.Add(zombie);
            monsterList.Add(zombie);
            zombie.transform.position = new Vector3(zombie.transform.position.x, 0,
            zombie.transform.position.z);
            CreateBossByType(zombie, enemyId);

            zombie.transform.parent = monsterParent;
        }
    }

    /// <summary>
    /// 根据BOSSID创建不同的BOSS类型
    /// </summary>
    /// <param name="_gameObject"></param>
    /// <param name="_enemyID"></param>
    private void CreateBossByType(GameObject _gameObject, int _enemyID) {
        // Id 101 gets OrcBossAI and 102 gets SnakeBossAI, both initialised with the group's rates.
        // Any other id adds no AI component.
        switch (_enemyID) {
            case 101:
                _gameObject.AddComponent<OrcBossAI>().Init(_enemyID, currentZombieGroup.zombieBloodRates, currentZombieGroup.zombieAttackRates);
                break;
            case 102:
                _gameObject.AddComponent<SnakeBossAI>().Init(_enemyID, currentZombieGroup.zombieBloodRates, currentZombieGroup.zombieAttackRates);
                break;
            default:
                break;
        }
    }

    //开始倒计时生成怪物
    public void StartSpawn() {
		if (CommonDefine.CurrentGameType == GameType.EndlessLevelType) {

            // alreadySpawn blocks a second start while the countdown coroutine runs;
            // DelaySpawnMonster clears it when done. StopAllCoroutines also ends a running minion
            // coroutine.
            if (!alreadySpawn) {    
                alreadySpawn = true;
                StopAllCoroutines();
                MusicManager.instance.PlayGameSound("FloorStart", false);
                UIManager.instance.ShowFight(delegate () { ShowProtectObj(); });
                StartCoroutine(DelaySpawnMonster());
            }

        } else if (CommonDefine.CurrentGameType == GameType.TimingMode) {
            // Timing mode starts spawning at once, with no countdown.
            openSpawn = true;
        }
    }

    private void ShowProtectObj() {
        GameController.instance.ShowProtectObj();
    }

    /// <summary>
    /// 用层管理器获得当前环境属性
    /// </summary>
    public void GetLevelManagerInfo() {
        // Reloads all wave data for CommonDefine.CurrentFloor and CurrentWave and resets the pot
        // indices, so the wave starts from its first pot.
        zombieFloor = levelManager.zombieFloor;

        maxFloorLength = zombieFloor.Length - 1;

        currentCreateOneIndex = 0;
        currentNumInGroup = 0;
        GetZombieFloor(CommonDefine.CurrentFloor);
        GetZombieGroup();
        // Spawn spacing and the gap between waves both come from the selected group.
        createInterval = currentZombieGroup.spawnZombieInterval;
        globeCreateInterval = currentZombieGroup.spawnGroupInterval;


        createNumOneGroup = zombiePot.Length - 1;

        //出生僵尸的下标
        zombieNum = 0;
    }

    private float delayTime = 3.0f;
    public void ResetCountDownTime() {
        delayTime = 3.0f;
    }

    private bool canStartSpawn = true;

    public void SetCanStaratSpawn(bool _canStart) {
        canStartSpawn = _canStart;
    }

    /// <summary>
    /// Counts delayTime from 3.0 down to 1.2, pausing while canStartSpawn is false. Below 1.5, each
    /// decrement spans two frames, so the last 0.3 of the count takes about 0.6 seconds, about 2.1
    /// seconds in all at a steady frame rate. It then opens spawning, allows StartSpawn again,
    /// hides the fight prompt and sets the player running.
    /// </summary>
    IEnumerator DelaySpawnMonster() {
 
        while (delayTime > 1.2f) {
            while (!canStartSpawn) {
                yield return 1;
            }

            delayTime -= Time.deltaTime;
            if (delayTime <= 1.5f) {
                yield return 1;
            }
            yield return 1;
        }
        openSpawn = true;
        alreadySpawn = false;
        UIManager.instance.HideFight();
        GameController.instance.SetPlayerState(PlayerState.Run);
        yield return null;
    }

    /// <summary>
    /// 获得一组中每个波数的数量
    /// </summary> 
    private void GetMaxInGroup() {
        for (int i = 0; i < zombiePot.Length; i++) {
            createNumOneGroup += zombiePot[i].maxZombieNum;
        }
    }

    /// <summary>
    /// 获得当前层的信息
    /// </summary>
    /// <param name="_index"></param>
    private void GetZombieFloor(int _index) {
        int index = 0;
        // Floor data repeats every five floors: CurrentFloor 7 uses zombieFloor[2]. If that index
        // is past the array's end, singleZombieFloor keeps its earlier value.
        index = CommonDefine.CurrentFloor % 5;
        for (int i = 0; i < zombieFloor.Length; i++) {
            if (index == i) {
                singleZombieFloor = zombieFloor[i];
            }
        }
    }

    /// <summary>
    /// //获得当前层，当前波所含有的怪物类型、数量、刷新时间
    /// </summary>
    private void GetZombieGroup() {
        //当层几波怪
        zombieGroup = singleZombieFloor.zombieGroups;
        // Stores the index of the last wave, not the count: three groups store 2.
        CommonDefine.TotalWaveInGroup = zombieGroup.Length - 1;
        //当前是第几波怪
        currentZombieGroup = zombieGroup[CommonDefine.CurrentWave];
        //当前层，当前波的怪物类型及数量，生成时间
        zombiePot = currentZombieGroup.zombiePots;

        //设置生成点信息
        SetZombiePotPosition();
    }

    private void SetZombiePotPosition() {
        // Each pot gets a spawn point: a random one among the group's pointDirects, or, with
        // bornOnTargetPoint, the point of its own pointDirect. The random pick is redone for each
        // pot, so pots in one wave can start at different points.
        for (int i = 0; i < currentZombieGroup.zombiePots.Length; i++) {

            currentZombieGroup.zombiePots[i].zombieBornPoint = null;

            if (!currentZombieGroup.zombiePots[i].bornOnTargetPoint) {
                //第n波n组的刷新顺序，出生点
                currentZombieGroup.spawnPoses = GetMonsterPointerListByDirectList(currentZombieGroup.pointDirects);
                // Random.Range with integer arguments excludes the upper bound, so the index stays
                // inside spawnPoses.
                currentZombieGroup.zombiePots[i].zombieBornPoint = currentZombieGroup.spawnPoses[UnityEngine.Random.Range(0, currentZombieGroup.spawnPoses.Length)];
            } else {

                currentZombieGroup.zombiePots[i].zombieBornPoint = GetMonsterPointByPointDirection(currentZombieGroup.zombiePots[i].pointDirect);
            }
        }
    }

    /// <summary>
    /// 根据层管理器，生成怪物
    /// </summary>
    private void CreateZombieByLevelManager() {
        // At the cap the whole step is skipped, so the pot counters do not move until there is
        // room.
        if (monsterList.Count >= maxMonsterNum) {
            return;
        }

        if (zombiePot != null && zombiePot.Length > 0) {
            int enemyId = zombiePot[zombieNum].enemyId;

            if (zombiePot[zombieNum].random) {
                enemyId = EnemyManager.instance.GetRandomEnemyId();
            }

            // An id over 100 marks a boss and is replaced by 101 or 102 at random. The game
            // pauses, and the boss is created only when the warning's callback runs, which also
            // resumes the game.
            if (enemyId > 100) {
                enemyId = 100 + UnityEngine.Random.Range(1, 3);
                CommonDefine.CurrentGameState = Game_State.Game_Pause;
                MusicManager.instance.PlayGameSound("BossCome", false);
                MonsterPoint bossBornPoint = zombiePot[zombieNum].zombieBornPoint;
                UIManager.instance.ShowBossComeTip("WARNING!BOSS APPEAR!", delegate (int _p) { BOSSCome(bossBornPoint, enemyId); }, enemyId);
            } else {
                CreateZombieByFloor(zombiePot[zombieNum].zombieBornPoint, enemyId);
            }

            // Counts spawns from the current pot. A pot with maxZombieNum 3 gives three spawns,
            // then currentCreateNumOneGroup rises and the next pot starts, wrapping back to the
            // first. A boss attempt counts here even before its callback has run.
            currentCreateOneIndex++;
            if (currentCreateOneIndex >= zombiePot[zombieNum].maxZombieNum) {
                currentCreateOneIndex = 0;
                //此处为一轮
                currentCreateNumOneGroup++;
                zombieNum++;

                if (zombieNum > (zombiePot.Length - 1)) {
                    zombieNum = 0;
                }
            }
        }
    }

    /// <summary>
    /// Callback for the boss warning. It restores Game_Run before creating the boss at the captured
    /// point.
    /// </summary>
    private void BOSSCome(MonsterPoint _bornPoint, int _id) {
        CommonDefine.CurrentGameState = Game_State.Game_Run;
        CreateBoss(_bornPoint, _id);
    }
    /// <summary>
    /// Index of the pot in zombiePot that is currently spawning; it wraps to 0 after the last pot.
    /// </summary>
    private int zombieNum;

    /// <summary>
    /// 已生成的小怪数量
    /// </summary>
    private int minionNum;
    /// <summary>
    /// 创建一只怪
    /// </summary>
    /// <param name="_num"></param>
    private void CreateMinion(int _num) {
        // Places the minion at a random ground position from
        // Extension.GetRandomFromNotContinueNum, using two ranges per axis. It is initialised as
        // enemy 3 with the current group's rates and joins monsterList only, so it never holds up
        // a wave.
        Vector3 pos = new Vector3(Extension.GetRandomFromNotContinueNum(-6f,-4f, 4f, 6f),
            0, Extension.GetRandomFromNotContinueNum(-12f , -4f, 4f,6f));
        GameObject zombie = UResourceManager.Spawn("怪物", "EnemyContain");

        if (zombie == null) {
            return;
        }
        monsterList.Add(zombie.gameObject);
        zombie.transform.parent = monsterParent;
		zombie.transform.position = pos;
        zombie.GetComponent<NavZombieControl>().Init(3, currentZombieGroup.zombieBloodRates, currentZombieGroup.zombieAttackRates);
    }

    //开始生产小怪
    public void StartMinion(int _num) {
        minionNum = 0;
        // StopAllCoroutines also ends a DelaySpawnMonster countdown still in progress, not only an
        // earlier minion run.
        StopAllCoroutines();
        StartCoroutine(StartCreateMinion(_num));
    }

    /// <summary>
    /// 开始生成怪物
    /// </summary>
    /// <returns></returns>
    IEnumerator StartCreateMinion(int _num) {
        while (true) {
            // Spawns one minion every 0.1 seconds until _num have been made, then keeps yielding
            // each frame until stopped.
            if (minionNum < _num) {
                CreateMinion(_num);
                minionNum++;
                yield return new WaitForSeconds(0.1f);
            }
            yield return null;
        }
    }

    /// <summary>
    /// 重置关卡属性
    /// </summary>
    public void ResetLevelProperty() {
        ZombieGroup group = null;

        if (singleZombieFloor != null) {
            // Each group on the current floor gets one random amount between 0.1 and 0.35 added to
            // both its attack and blood rates. The changes land on the level manager's data
            // objects, so repeated calls add up.
            for (int i = 0; i < singleZombieFloor.zombieGroups.Length; i++) {
                group = singleZombieFloor.zombieGroups[i];

                float value = UnityEngine.Random.Range(0.1f, 0.35f);
                group.zombieAttackRates += value;
                group.zombieBloodRates += value;
            }

            // Makes the last pot of the last wave a boss, 101 or 102, because ids above 100 take
            // the boss path.
            int enemyId = 100 + UnityEngine.Random.Range(1, 3);
            singleZombieFloor.zombieGroups[singleZombieFloor.zombieGroups.Length - 1]
                .zombiePots[singleZombieFloor.zombieGroups[singleZombieFloor.zombieGroups.Length - 1].zombiePots.Length - 1].enemyId = enemyId;
        }
    }

    /// <summary>
    /// 创建某个效果
    /// </summary>
    /// <param name="_targetPosition"></param>
    /// <param name="_prefabPath"></param>
    public void CreateEffect(Vector3 _targetPosition, string _prefabPath, float _duration) {
        // Loads the prefab from Resources on every call, parents it under monsterParent at scale
        // one, and passes the duration to its ParticleSetting.
        GameObject createObject = GameObject.Instantiate(Resources.Load(_prefabPath)) as GameObject;
        createObject.transform.parent = monsterParent;
        createObject.transform.localScale = Vector3.one;
        createObject.transform.position = _targetPosition;
        createObject.GetComponent<ParticleSetting>().Init(_duration);
    }

    public void CreateBullet(Transform _orginPosition, Vector3 _targetPosition, DefendTarget _defendTarget, float _damageValue) {
        // Bullets come from the pool; when the pool returns nothing, no bullet is fired.
        GameObject bullet = UResourceManager.Spawn("子弹", "SnakeBullet");

        if (bullet == null) {
            return;
        }

        bullet.transform.parent = monsterParent;
        bullet.transform.position = _orginPosition.position;
        bullet.transform.localScale = Vector3.one;
        bullet.GetComponent<RemoteAttack>().Init(_targetPosition, _defendTarget, _damageValue);
    }

    /// <summary>
    /// 根据当前出生点方位，获得对应出生点
    /// </summary>
    /// <param name="_direction"></param>
    public MonsterPoint GetMonsterPointByPointDirection(MonsterPointDirection _direction) {
        // Fixed mapping of the six directions to the first six collected points. An empty list or
        // a direction not listed gives null.
        MonsterPoint result = null;
        if (specialMonsterPoints.Count <=0) {
            return null;
        }

        switch (_direction) {
            case MonsterPointDirection.Middle_Top:
                result =specialMonsterPoints[0];
                break;
            case MonsterPointDirection.Middle_Bottom:
                result = specialMonsterPoints[1];
                break;
            case MonsterPointDirection.Left_Top:
                result = specialMonsterPoints[2];
                break;
            case MonsterPointDirection.Left_Bottom:
                result = specialMonsterPoints[3];
                break;
            case MonsterPointDirection.Right_Top:
                result = specialMonsterPoints[4];
                break;
            case MonsterPointDirection.Right_Bottom:
                result = specialMonsterPoints[5];
                break;
        }
        return result;
    }

    private MonsterPoint[] GetMonsterPointerListByDirectList(MonsterPointDirection[] _directs) {
        List<MonsterPoint> result = new List<MonsterPoint>();
        // Null or empty input gives an empty array; any direction without a point leaves a null
        // entry.
        if (_directs!=null && _directs.Length>0) {
            for (int i = 0; i < _directs.Length; i++) {
                result.Add(GetMonsterPointByPointDirection(_directs[i]));
            }
        }
        return result.ToArray();
    }
}
