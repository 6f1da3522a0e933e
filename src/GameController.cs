/*
 * Runs the game's top-level flow as a persistent singleton. Awake does first-run seeding and
 * caches the camera, player and attack tables. Update then branches on the shared
 * CommonDefine.CurrentGameState, and only the opening and next-floor sequences do work each frame.
 * These two form a loop: NextFloorCGLogic clears the floor, shows the completion tip and then sets
 * Game_OpenCG. OpenCGLogic then counts down, switches to Game_Run and starts spawning through
 * AlertTipCallBack. The public methods are called by UI and gameplay code to return to the menu,
 * restart, revive, spawn clones, shake the camera and pass counters to GameRunPanel.
 */
using UnityEngine;
using System;
using DG.Tweening;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public GameObject protectedObj;//保护目标
    /// <summary>
    /// Set in Awake; other scripts such as PlayerSeeker reach the controller through this field.
    /// </summary>
    public static GameController instance; //单例

    private PlayerControl player;
    private Camera maincamera;
    /// <summary>
    /// Must carry a DefendTarget, which Start reads. PlayerSeeker also uses it as the search origin
    /// and as its fallback target.
    /// </summary>
    public Transform watchTarget; //观察的对象
    private DefendTarget defendTarget;

    /// <summary>
    /// Guard so the setup block in NextFloorCGLogic runs once per transition; it is cleared when
    /// the sequence hands over to Game_OpenCG.
    /// </summary>
    private bool isNextFloorCG;

    /// <summary>
    /// The camera's resting rotation, captured in Awake, which ShakeCamera restores before each
    /// shake.
    /// </summary>
    private Quaternion cameraRotation;

    public GameObject mainMenu;
    public GameObject gameRunPanel;
    public GameObject gameOverPanel;
    public GameObject achievementPanel;

    public GameObject dayRewardPanel;
    public GameObject tutorPanel;

    private bool isOpenCG;
    /// <summary>
    /// Countdown for the opening sequence, reset to 0.9 each time it expires.
    /// </summary>
    private float openCgTime = 0.9f;

    /// <summary>
    /// Pairs the two branches of OnApplicationPause so that each branch only runs after the other
    /// one has run.
    /// </summary>
    private bool applicationPause;
    private bool isShowTip;
    /// <summary>
    /// Set by SetNextCG and read by the third phase of NextFloorCGLogic, which waits nextCGTime
    /// seconds.
    /// </summary>
    private bool isNextCG;
    private float nextCGTime = 2.0f;

    private List<AttackInfo> attackInfoList = new List<AttackInfo>();
    /// <summary>
    /// Base attack values keyed by attack ID; ShowAttackValue uses them for entries still at level
    /// 0.
    /// </summary>
    private Dictionary<int, float> attackValueDic = new Dictionary<int, float>();

    /// <summary>
    /// Holds only the most recently created clone, and that is the one RestoreClone destroys.
    /// </summary>
    private GameObject playerClone;

    /// <summary>
    /// Running sum for CalculateUserAttackValue, reset to 0 at the start of every call.
    /// </summary>
    private double tempValue;

    /// <summary>
    /// True while the protected object is at its raised position. HideProtectObj lowers it and
    /// clears this; ShowProtectObj sets it again once the rise tween finishes.
    /// </summary>
    public bool isProtectObjHide = true;
    public static Vector2 ScreenBaseScale = new Vector2(720,1280);

    void Awake()
    {
        instance = this;

        // Keeps the controller alive while LoadSceneManager loads and unloads level scenes around
        // it.
        DontDestroyOnLoad(this);
        GMGSDK.Init(new SDKCallbackImpl());
        CommonDefine.TempKillCount = 0;
        CommonDefine.CurrentTimeScale = 1.0f;
        attackInfoList = AttackInfoManager.instance.GetAttackInfoList();
        attackValueDic = AttackInfoManager.instance.GetAttackBasicValueDic();

        // The first-run block runs only until the "isFirstInGame" key holds 1. It seeds random
        // ranks, stores a timestamp, unlocks and equips player 0, grants items 1, 2 and 3 (counts
        // 1, 1 and 3, stored as strings), shows attacks 0 and 1 but unlocks only attack 0, and
        // starts at wave 0.
        if(PlayerPrefs.GetInt("isFirstInGame",0) != 1)
        {
            InitEndlessRank();
            PlayerPrefs.SetInt("DateTimeSpan",TimeManager.GetTimeStamp(DateTime.Now));
            PlayerPrefs.SetInt("isFirstInGame",1);

            PlayerInfo playerinfo = PlayerInfoManager.instance.GetPlayerInfoByID(0);
            playerinfo.IsUnlock = true;
            playerinfo.IsEquiped = true;

            ItemInfo itemInfo1 = ItemInfoManager.instance.GetItemInfoByID(1);
            ItemInfo itemInfo2 = ItemInfoManager.instance.GetItemInfoByID(2);
            ItemInfo itemInfo3 = ItemInfoManager.instance.GetItemInfoByID(3);

            itemInfo1.ItemCount = "1";
            itemInfo2.ItemCount = "1";
            itemInfo3.ItemCount = "3";

            AttackInfo attackInfo1 = AttackInfoManager.instance.GetAttackInfoByID(0);
            AttackInfo attackInfo2 = AttackInfoManager.instance.GetAttackInfoByID(1);
            attackInfo1.IsShow = true;
            attackInfo1.IsUnlock = true;
            attackInfo2.IsShow = true;

            CommonDefine.CurrentWave = 0;
        }

        maincamera = Camera.main;
        // The player comes from MonsterPointerManager, so that singleton must already be set up
        // when this Awake runs.
        player = MonsterPointerManager.instance.player.GetComponent<PlayerControl>();
        cameraRotation = maincamera.transform.rotation;

        ShowDayReward();

    }

    /// <summary>
    /// Unity passes true when the application pauses and false when it resumes. A true call with
    /// the flag clear records a timestamp and a base coin value; a later false call with the flag
    /// set turns the time away into a reward.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            if (!applicationPause)
            {
                applicationPause = true;
                CommonDefine.OfflineMoment = TimeManager.GetTimeStamp(System.DateTime.Now);
                // Stored as a string taken from Extension.GoldCoinOutput(10, CurrentFloor + 1); it
                // is parsed back when the reward is paid.
                CommonDefine.OfflineBaseCoin = Extension.GoldCoinOutput(10, CommonDefine.CurrentFloor + 1).ToString();
            }
        }
        else
        {
            if (applicationPause)
            {
                applicationPause = false;
                int timeInSecond = TimeManager.GetOffLineTimeInSecond();
                int rankAddValue = 0;
                int _reckonTime = timeInSecond;

                // Below 500 seconds nothing is paid. The flag is already cleared and the stored
                // base value stays as it is.
                if (timeInSecond < 500)
                {
                    return;
                }

                // Only the coin reward is capped at 21600 seconds; the rank bonus below uses the
                // uncapped time.
                if (timeInSecond > 21600)
                {
                    _reckonTime = 21600;
                }

                // The reward is base × 2 × minutes. For example, base 40 with 1200 s gives 40 × 2
                // × 20 = 1600; at 30000 s the time is capped to 21600, giving 40 × 2 × 360 =
                // 28800.
                double totalOfflineAward = double.Parse(CommonDefine.OfflineBaseCoin) * 2 * (_reckonTime * 1f / 60f);

                CoinManager.instance.AddCoins(totalOfflineAward);
                UIManager.instance.ShowAlertTip("Offline reward " + (int)double.Parse(CommonDefine.OfflineBaseCoin) * 2 * (_reckonTime * 1f / 60f) + "coins");
                // Resets the base value so that a later payout needs a fresh record from the other
                // branch.
                CommonDefine.OfflineBaseCoin = "0";

                // Rank bonus thresholds in seconds: above 3600000 adds 8, above 360000 adds 3,
                // above 36000 adds 1, otherwise 0, which leaves every rank unchanged.
                if (timeInSecond > 3600000)
                {
                    rankAddValue = 8;
                }
                else if (timeInSecond > 360000)
                {
                    rankAddValue = 3;
                }
                else if (timeInSecond > 36000)
                {
                    rankAddValue = 1;
                }

                AddEndlessRank(rankAddValue);
            }
        }
    }

    public void ShowTutorPanel()
    {
        // Closes the level-up panel before the tutorial opens on top.
        GameRunPanel.instance.OnCloseLevelUpPanelClick();
        tutorPanel.SetActive(true);
    }

    public void HideProtectObj()
    {
        GameObject obj = AddNewScene.instance.protectObj.gameObject;
        // Lowers the object at once by offsetY; the flag stops repeated calls from lowering it
        // again.
        if (isProtectObjHide && obj != null)
        {
            obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y - AddNewScene.instance.offsetY, obj.transform.position.z);
            isProtectObjHide = false;
        }
    }

    public void ShowProtectObj()
    {
        GameObject obj = AddNewScene.instance.protectObj.gameObject;
        // The sound plays on every call, even when the object is already raised.
        MusicManager.instance.PlayGameSound("DefendTargetAppear");
        if (!isProtectObjHide && obj != null)
        {
            // Raises the object by offsetY over 3 s. Only on completion does it restore the flag,
            // re-enable the back button that NextFloorCGLogic disabled, and set the player
            // running.
            obj.transform.DOMoveY(obj.transform.position.y + AddNewScene.instance.offsetY, 3.0f).OnComplete(() =>
            {
                isProtectObjHide = true;
                GameRunPanel.instance.SetBackButton(true);
                player.SetPlayerState(PlayerState.Run);
            });
        }
    }

    private void InitEndlessRank()
    {
        List<EndlessRankInfo> rankList = RankManager.instance.GetEnelessRankInfoList();
        for (int i = 0; i < rankList.Count; i++)
        {
            // The integer Random.Range excludes its upper bound, so each entry gets 0 to 25.
            rankList[i].highestLevel = UnityEngine.Random.Range(0, 26);
        }
    }

    private void AddEndlessRank(int _add)
    {
        List<EndlessRankInfo> rankList = RankManager.instance.GetEnelessRankInfoList();
        for (int i = 0; i < rankList.Count; i++)
        {
            // Adds the same amount to every rank entry; the list is changed in place.
            rankList[i].highestLevel += _add;
        }
    }

    private void ShowDayReward()
    {
        // Compares the stored day-of-year with today. When they differ it opens the reward panel
        // and appends the sign-in items.
        if(CommonDefine.LastSignInDay != System.DateTime.Now.DayOfYear)
        {
            dayRewardPanel.SetActive(true);
            SignInSevenDayManager.instance.AddSignItemList();
        }
    }

    void Start()
    {
        MusicManager.instance.PlayBgMusic("BGM");
        // Start runs after every Awake, so watchTarget's DefendTarget can be cached here for the
        // restart and continue methods.
        defendTarget = watchTarget.GetComponent<DefendTarget>();

        CommonDefine.CurrentGameState = Game_State.Game_MainMenu;

        UResourceManager.StartLoad(null, null);
    }

    public void InitSetRedImage()
    {
        AttackInfoManager.instance.RedImageShow();
        AchievementSystem.instance.CalculateCurrentAchieveProcess(AchievementType.Achievement_GetCoin, null);
        AchievementSystem.instance.CalculateCurrentAchieveProcess(AchievementType.Achievement_HighestFloor, null);
        AchievementSystem.instance.CalculateCurrentAchieveProcess(AchievementType.Achievement_HighestLevelOfAttack, null);
        AchievementSystem.instance.CalculateCurrentAchieveProcess(AchievementType.Achievement_KillBoss, null);
        AchievementSystem.instance.CalculateCurrentAchieveProcess(AchievementType.Achievement_KillZombie, null);
        AchievementSystem.instance.CalculateCurrentAchieveProcess(AchievementType.Achievement_ReleaseSkillCount, null);
        AchievementSystem.instance.CalculateCurrentAchieveProcess(AchievementType.Achievement_UpgradeCount, null);
        // The ascend indicator shows from floor index 50 onward, which is displayed as floor 51
        // because displays add 1.
        if (CommonDefine.CurrentFloor > 49)
        {
            GameRunPanel.instance.SetAscendRedShow(true);
        }
        else
        {
            GameRunPanel.instance.SetAscendRedShow(false);
        }
    }


    void OnResourceLoadOver()
    {
        CommonDefine.CurrentGameState = Game_State.Game_MainMenu;
    }

    void Update()
    {
        GameStateLogic();
    }

    private void GameStateLogic()
    {
        // Only the opening and next-floor sequences do work each frame. Pause, run and game-over
        // states rely on other components.
        switch (CommonDefine.CurrentGameState)
        {
            case Game_State.Game_OpenCG:
                {
                    OpenCGLogic();
                    break;
                }
            case Game_State.Game_Pause:
                {
                    break;
                }
            case Game_State.Game_Run:
                {
                    break;
                }
            case Game_State.Game_Over:
                {
                    break;
                }
            case Game_State.Game_NextFloorCG:
                {
                    NextFloorCGLogic();
                    break;
                }
        }
    }

    //Open CG 表现保护目标，允许玩家行动
    private void OpenCGLogic()
    {
        // Counts down 0.9 s, then switches to Game_Run and initialises the monster pointers.
        // Endless mode shows a "Floor N" tip and runs AlertTipCallBack when the tip ends; other
        // modes call it at once. Example: CurrentFloor 4 and CurrentWave 0 show "Floor 5" and wave
        // 1.
        openCgTime -= Time.deltaTime;
        if (openCgTime <= 0)
        {
            openCgTime = 0.9f;
            CommonDefine.CurrentGameState = Game_State.Game_Run;
            MonsterPointerManager.instance.Init();
            if (CommonDefine.CurrentGameType == GameType.EndlessLevelType)
            {
                UIManager.instance.ShowAlertTip("Floor " + (CommonDefine.CurrentFloor + 1), AlertTipCallBack);

                GameRunPanel.instance.SetWave(CommonDefine.CurrentWave + 1);
                GameRunPanel.instance.ShowCurrentFloor();
            }
            else
            {
                AlertTipCallBack();
            }

        }
    }

    public void SetPlayerState(PlayerState _state)
    {
        player.SetPlayerState(_state);
    }

    private void AlertTipCallBack()
    {
        // Recomputing the total attack ends in player.RefreshAttack, so the attack total is
        // current when player.Init runs.
        instance.CalculateUserAttackValue();
        player.Init();
        // Only timing mode starts the player running here; in endless mode the Run state is set
        // elsewhere, for example by ShowProtectObj's tween.
        if(CommonDefine.CurrentGameType == GameType.TimingMode)
        {
            player.SetPlayerState(PlayerState.Run);
        }
        MonsterPointerManager.instance.StartSpawn();
        MonsterPointerManager.instance.ResetCountDownTime();
    }

    private void CloseAllOtherPanel()
    {
        GameRunPanel.instance.CloseAllOtherPanel();
        if (achievementPanel.activeSelf)
        {
            achievementPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Delay before the floor-complete tip; the final phase of NextFloorCGLogic resets it.
    /// </summary>
    private float cgtime = 1.0f;

    private void NextFloorCGLogic()
    {
        // First frame of a transition: blocks input, closes panels, clears monsters, disables the
        // back button and starts the player's next-floor sequence, then arms the second phase.
        if (!isNextFloorCG)
        {
            isNextFloorCG = true;
            GameRunPanel.instance.ShowBlock(true);
            CloseAllOtherPanel();
            MonsterPointerManager.instance.ClearMonsterList();
            GameRunPanel.instance.OnCloseLevelUpPanelClick();
            GameRunPanel.instance.SetBackButton(false);
            player.EnterNextFloorCG();
            isShowTip = true;
            isNextCG = false;
        }

        if (isShowTip)
        {
            // After 1 s the tip is shown once. SetNextCG is its callback, so the third phase waits
            // until the tip finishes.
            cgtime -= Time.deltaTime;
            if (cgtime <= 0)
            {
                GameRunPanel.instance.OnCloseLevelUpPanelClick();
                isShowTip = false;
                MusicManager.instance.PlayGameSound("FloorComplete");
                UIManager.instance.ShowFloorCompleteTip("Floor Complete!", SetNextCG);
            }
        }

        if (isNextCG)
        {
            // Two seconds after SetNextCG, resets the combo and both timers for the next
            // transition, hands over to Game_OpenCG, refreshes the floor and lowers the protected
            // object.
            nextCGTime -= Time.deltaTime;
            if (nextCGTime < 0)
            {
                GameRunPanel.instance.OnCloseLevelUpPanelClick();
                CommonDefine.ComboNum = 0;
                nextCGTime = 2.0f;
                cgtime = 1.0f;
                CommonDefine.CurrentGameState = Game_State.Game_OpenCG;
                isNextFloorCG = false;
                MonsterPointerManager.instance.RefreshNextFloor();
                HideProtectObj(); //降下保护目标
            }
        }
    }

    private void SetNextCG()
    {
        isNextCG = true;
        // On the first floor, with TotalAdditionRatio exactly 1, the no-hurtable effect is also
        // hidden.
        if(CommonDefine.CurrentFloor == 0 && CommonDefine.TotalAdditionRatio == 1f)
        {
            SkillManager.instance.HideNoHurtable();
        }
        SkillManager.instance.RestoreSkill();
        GameRunPanel.instance.NextFloorCG();
        MonsterPointerManager.instance.NextFloor();
    }

    //横版CG，隐藏其他UI, 隐藏玩家操作
    public void HideUIInCG()
    {
        GameRunPanel.instance.gameObject.SetActive(false);
    }

    //横版CG，显示其他UI, 显示玩家操作
    public void ShowUIAfterCG()
    {
        GameRunPanel.instance.gameObject.SetActive(true);
    }

    public void UpdateCurrentLevel()
    {
        player.Init();
    }

    public void UpdateCoins()
    {
        GameRunPanel.instance.SetCoins();
    }

    public void ShowNextTime(int _time)
    {
        GameRunPanel.instance.SetNextZombieGroup(_time);
    }

    public void HideZombieSpawnTime()
    {
        GameRunPanel.instance.HideZombieGroupTime();
    }

    public void SetCountText(string _text)
    {
        GameRunPanel.instance.SetCountText(_text);
    }

    public void HideCountText()
    {
        GameRunPanel.instance.HideCountText();
    }

    public void ShowCurrentWave(int _waveNum)
    {
        GameRunPanel.instance.SetWave(_waveNum);
    }

    public void HideWave()
    {
        GameRunPanel.instance.HideWave();
    }

    public bool PlayerClone(int _num)
    {
        MusicManager.instance.PlayGameSound("SkillCloneBegin");
        SkillInfo info = SkillInfoManager.instance.GetSkillInfoByID(2);
        // Clone lifetime is skill 2's duration, scaled by that skill's current level.
        float duration = SkillInfoManager.instance.CalculateSkillValueByCurrentLevel(info.skillDuration, info.CurrentLevel, info.baseDuration);
        PlayerControl cloneControl;
        int cloneNum = 0;
        for (int i = 0; i < _num; i++)
        {
            playerClone = GameObject.Instantiate(player.gameObject) as GameObject;

            if (playerClone == null)
            {
                return false;
            }

            // A player more than 2 units from the vertical axis gets a clone mirrored through the
            // origin on X and Z. Example: a player at (3, y, 4) is 5 units away, so the clone goes
            // to (-3, y, -4).
            if (Vector3.Distance(player.transform.position, new Vector3(0, player.transform.position.y, 0)) > 2f)
            {
                playerClone.transform.position = new Vector3(-(player.transform.position.x), player.transform.position.y, -(player.transform.position.z));
            }
            else
            {
                // Near the centre, the clone position is drawn by
                // Extension.GetRandomFromNotContinueNum from the bounds shown, keeping the
                // player's height.
                playerClone.transform.position = new Vector3(Extension.GetRandomFromNotContinueNum(-7, -6, 6, 7), player.transform.position.y, Extension.GetRandomFromNotContinueNum(-11, -6, 6, 7));
            }

            cloneControl = playerClone.GetComponent<PlayerControl>();
            cloneControl.isClone = true;
            cloneControl.Init();
            cloneControl.SetPlayerState(PlayerState.Run);
            playerClone.AddComponent<PlayerCloneControl>().Init(duration);
            // The copy carries any WindCutSkill component from the player, so its effect is
            // destroyed on the clone.
            if (cloneControl.GetComponent<WindCutSkill>() != null)
            {
                cloneControl.GetComponent<WindCutSkill>().DestroyEffect();
            }
            playerClone.name = "ClonePlayer";
            cloneNum++;
            // Returns true once _num clones exist. A _num of 0 or less skips the loop and returns
            // false, and a null instantiate returns false while keeping the clones already made.
            if (cloneNum == _num)
            {
                return true;
            }
        }
        return false;
    }

    public void RestoreClone()
    {
        if (playerClone != null)
        {
            Destroy(playerClone);
        }
    }
    public void PauseGame(bool _isPause)
    {
        GameRunPanel.instance.SetPause(_isPause);
    }

    public void OnGameOver()
    {
        GameRunPanel.instance.ShowGameoverUI();
        // Sets only the pending state; PlayerControl carries out the change to Dead.
        player.nextState = PlayerState.Dead;
    }

    private Tween tween;
    public void ShakeCamera()
    {
        // Killing the running tween and restoring the stored rotation keeps overlapping shakes
        // from leaving the camera tilted. The shake lasts 0.5 s with strength 1.1 per axis,
        // vibrato 10 and randomness 90.
        if (tween != null)
        {
            tween.Kill();
        }
        maincamera.transform.rotation = cameraRotation;
        tween = maincamera.DOShakeRotation(0.5f, Vector3.one * 1.1f, 10, 90);
    }

    public void OnNextFloor()
    {
        CommonDefine.CurrentGameState = Game_State.Game_Run;
    }

    public void OnContinueGame()
    {
        CommonDefine.CurrentGameState = Game_State.Game_Run;
        player.Init();
        player.SetPlayerState(PlayerState.Run);
        defendTarget.Init();
    }

    public void BackoMainMenu()
    {
        // Spawning stops and monsters are cleared before the level scene is unloaded; the panels
        // are swapped last.
        MonsterPointerManager.instance.SetOpenSpawn(false);
        ScoreManager.Instance.ClearSingleGameScore();
        MonsterPointerManager.instance.ClearMonsterList();
        player.DestroyModel();
        CommonDefine.CurrentGameState = Game_State.Game_MainMenu;
        LoadSceneManager.instance.UnLoadScene(CommonDefine.CurrentSceneIndex);
        GameRunPanel.instance.RefreshEnergy();
        SkillUIManager.instance.RefreshSkillCD();
        mainMenu.SetActive(true);
        gameRunPanel.SetActive(false);
        gameOverPanel.SetActive(false);
    }

    public void RefreshTimingModeGame()
    {
        // Restarts timing mode without reloading a scene. After the shared teardown it resets the
        // kill counter and re-initialises the panel and monster manager.
        CommonDefine.TempKillCount = 0;
        SkillUIManager.instance.RefreshSkillCD();
        defendTarget.Init();
        GameRunPanel.instance.RefreshEnergy();
        player.DestroyModel();
        gameRunPanel.SetActive(true);
        gameOverPanel.SetActive(false);
        MonsterPointerManager.instance.ClearMonsterList();
        GameRunPanel.instance.Init();
        MonsterPointerManager.instance.Init();
    }

    public void RestartEndlessGame()
    {
        SkillUIManager.instance.RefreshSkillCD();
        GameRunPanel.instance.RefreshEnergy();
        defendTarget.Init();
        player.DestroyModel();
        gameRunPanel.SetActive(true);
        gameOverPanel.SetActive(false);
        MonsterPointerManager.instance.ClearMonsterList();
        // Endless mode unloads and asynchronously reloads the same scene index, resetting the wave
        // but keeping the floor, and RestartCallBack runs when loading ends. The state becomes
        // Game_OpenCG as soon as the load is requested.
        if (CommonDefine.CurrentGameType == GameType.EndlessLevelType)
        {
            LoadSceneManager.instance.UnLoadScene(CommonDefine.CurrentSceneIndex);
            CommonDefine.CurrentWave = 0;
            LoadSceneManager.instance.AsyncAddScenes(CommonDefine.CurrentSceneIndex, RestartCallBack);
            CommonDefine.CurrentGameState = Game_State.Game_OpenCG;
        }
        else if (CommonDefine.CurrentGameType == GameType.TimingMode)
        {
            RestartCallBack();
        }
    }
    public void RebornEndlessGame()
    {
        SkillUIManager.instance.RefreshSkillCD();
        GameRunPanel.instance.RefreshEnergy();
        defendTarget.Init();
        player.DestroyModel();
        gameRunPanel.SetActive(true);
        gameOverPanel.SetActive(false);
        MonsterPointerManager.instance.SetOpenSpawn(false);
        MonsterPointerManager.instance.ClearMonsterList();
        // Unlike a restart, endless mode here goes back to floor 0, wave 0 and scene index 1;
        // RestartCallBack starts the game again once the scene is loaded.
        if (CommonDefine.CurrentGameType == GameType.EndlessLevelType)
        {
            LoadSceneManager.instance.UnLoadScene(CommonDefine.CurrentSceneIndex);
            CommonDefine.CurrentWave = 0;
            CommonDefine.CurrentFloor = 0;
            CommonDefine.CurrentSceneIndex = 1;
            LoadSceneManager.instance.AsyncAddScenes(CommonDefine.CurrentSceneIndex, RestartCallBack);
        }
        else
        {
            RestartCallBack();
        }
    }


    private void RestartCallBack()
    {
        GameRunPanel.instance.Init();
    }

    public void PlayerInit()
    {
        player.Init();
    }

    public void PlayerAttackValue()
    {
        player.RefreshAttack();
    }


    public void ShowAchieveComplete()
    {
        UIManager.instance.ShowAlertTip("Reached top");
    }


    public void BackToMainPanel()
    {
        // A wider teardown than BackoMainMenu: it also restores skills, resets the wave and spawn
        // countdown, and sets isProtectObjHide back to true so the next HideProtectObj lowers the
        // object.
        CommonDefine.CurrentGameState = Game_State.Game_MainMenu;
        SkillManager.instance.RestoreSkill();
        // On floor 0, with TotalAdditionRatio exactly 1, it also clears whosyourdaddy and hides
        // the no-hurtable effect.
        if(CommonDefine.CurrentFloor == 0 && CommonDefine.TotalAdditionRatio == 1f)
        {
            defendTarget.whosyourdaddy = false;
            SkillManager.instance.HideNoHurtable();
        }
        GameRunPanel.instance.RefreshEnergy();
        isProtectObjHide = true;
        MonsterPointerManager.instance.SetOpenSpawn(false);
        SkillUIManager.instance.RefreshSkillCD();
        defendTarget.Init();
        player.DestroyModel();
        player.nextState = PlayerState.Dead;
        gameRunPanel.SetActive(false);
        mainMenu.SetActive(true);
        CommonDefine.CurrentWave = 0;
        MonsterPointerManager.instance.ResetCountDownTime();
        MonsterPointerManager.instance.ClearMonsterList();
        LoadSceneManager.instance.UnLoadScene(CommonDefine.CurrentSceneIndex);
    }

   
    public double ShowAttackValue(AttackInfo _info)
    {
        double value = 0;
        // Level-0 entries have CurentValue overwritten with their base value from attackValueDic.
        // A missing ID throws KeyNotFoundException, and a non-numeric string makes double.Parse
        // throw.
        if (_info.CurrentLevel == 0)
        {
            _info.CurentValue = attackValueDic[_info.ID].ToString();
        }
        value = double.Parse(_info.CurentValue);
        return value;
    }
    public void CalculateUserAttackValue()
    {
        // If no unlocked entry is reached, the total stays an empty string.
        UserDefine.UserTotalAttack = string.Empty;
        tempValue = 0;
        if (attackInfoList != null && attackInfoList.Count > 0)
        {
            for (int i = 0; i < attackInfoList.Count; i++)
            {
                ShowAttackValue(attackInfoList[i]);

                // Stops at the first entry that isn't shown, so list order matters. Example:
                // entries valued 5 (shown, unlocked), 8 (shown, locked) and 3 (not shown) give a
                // total of "5".
                if (!attackInfoList[i].IsShow)
                {
                    break;
                }
                if (attackInfoList[i].IsUnlock)
                {
                    tempValue += double.Parse(attackInfoList[i].CurentValue);
                    UserDefine.UserTotalAttack = tempValue.ToString();
                }
            }
        }
        // Pushes the new total to the player through RefreshAttack.
        PlayerAttackValue();
    }
}
