/*
 * Drives the in-game HUD for two modes, endless levels and a timed round. Start calls Init, which
 * caches the camera, player and defend-target references that Update reads. Each frame, Update
 * first advances the combo display. Unless the game is in nerve-gas or game-over state, it then
 * syncs the defend target's health bar and its on-screen position, latches the energy skill once
 * energy reaches 100, and in timing mode runs the Ready/Go intro and the countdown. Shared state
 * such as energy, combo count, game state and floor lives in static CommonDefine and UserDefine
 * fields. Pause-style panels save CurrentGameState into LastGameState and stop spawning; their
 * cancel handlers restore both. Coin and energy pickups fly as pooled UI images and are credited
 * only when their tween completes.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameRunPanel : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Awake, so the last panel to awake replaces it; ToggleGyro and this
    /// class's own handlers reach the panel through it.
    /// </summary>
    public static GameRunPanel instance;

    /// <summary>
    /// Seconds a combo of 3 or more stays on screen after the count last changed; copied into
    /// currentSliderValue each time the combo changes.
    /// </summary>
    public float sliderValue = 2f;//连击显示时间2s
    public float comboReduceInterval = 2f;//重置间隔

    public Image splash;
    public GameObject maskCollider;
    public Slider bloodSlider;//玩家血量
    public Slider energySlider;//能量条
    public Image skillMask;//大招条
    public Transform energyEffect;//能量满溢特效
    public Button releaseEnergySkillButton;//释放能量技能按钮

    /// <summary>
    /// Counts down from sliderValue; when it reaches 0 the combo is added to the score and the
    /// number is hidden, and it is then held at 0.
    /// </summary>
    private float currentSliderValue;//连击当前计时
    private float currentComboReduceInterval;//连击重置间隔
    /// <summary>
    /// Last seen value of CommonDefine.ComboNum, compared every frame to detect a change.
    /// </summary>
    private int comboCount;//连击

    public ImageNum comboNumImage;//连击图片数字

    //玩家脚本
    private PlayerControl playerMove;
    //玩家当前数值
    private PlayerInfo currentRole;
    //防御目标信息
    private DefendTargetInfo defendInfo;
    //防御目标脚本
    private DefendTarget defendTarget;
    //主相机
    private Camera mainCamera;

    public Text coinText;
    /// <summary>
    /// Container shared by the wave label in endless mode and the Time label in timing mode.
    /// </summary>
    public GameObject waveObj;
    public Text waveText;
    /// <summary>
    /// Parent for the flying coin and energy images; their start and end positions are in its local
    /// space.
    /// </summary>
    public Transform coinImageParent;//金币材质父物体，用来飞的
    public Transform coinImage;//金币图片预设
    public Transform energyPotImage;//能量图片预设

    public Transform toggleContent;    //toggle容器
    public Text nextZombieGroupTime;//下一波怪刷时间

    public GameObject upgradePanel;//一级按钮面板
    public GameObject botttomPanel;//二级按钮面板
    public GameObject gamePause;//游戏暂停界面
    public Transform upgradeLevelContent;
    public Text currentWaveText;//当前得分

    private bool isPause;//游戏暂停
    //CG
    private GameObject splashEffect;

    public Text countDownText;//倒计时文本
    /// <summary>
    /// Seconds left in the timed round; reset to 61 by Init and shown truncated to whole seconds,
    /// so 42.8 shows as Time:42.
    /// </summary>
    private float countDownTime = 61;//倒计时时间
    /// <summary>
    /// Next whole-second mark at which the countdown text is punched; starts at 10 and steps down
    /// by one at each mark (see NearlyGameOver). Init does not reset it.
    /// </summary>
    private float nearlyNoTime = 10;//倒计时停止时间
    private bool countDownOver;//倒计时结束

    /// <summary>
    /// Seconds the Ready text stays up; restored to 1 when it runs out.
    /// </summary>
    private float readyTime = 1;//ready计时
    /// <summary>
    /// Seconds the Go! text stays up; restored to 1 when it runs out.
    /// </summary>
    private float goTime = 1;//go计时
    /// <summary>
    /// Intro stage for timing mode: -1 shows Ready, 0 shows Go, 1 starts the countdown, 2 means the
    /// intro is finished.
    /// </summary>
    private int startIndex = -1;//开局动画索引

    public GameObject rebornPanel;//转生面板
    public Text totalAttack;//当前攻击力
    public Text currentAddition;//当前增益
    public Text addition;//提升后增益
    public Text nextAddition;//转生后增益
    public Text nextAttack;//转生后攻击力
    public Button ascendButton;//转生按钮
    public Text floorText;
    public Image lockImage;//转生锁

    public GameObject backToMain;//回到主界面信息确认面板
    public GameObject revive;//复活面板

    public Transform coinParent;//金币预设父物体
    public Transform adButton;//升级面板广告按钮
    public GameObject splashImage;//CG面板
    public GameObject splashText;//CG文字

    public Button backButton;//退出按钮

    //血条位置
    private Vector2 pos;

    //连击
    private bool isCalculate;
    //能否释放大招
    private bool canReleaseEnergySkill;

    //金币动画
    private Tween tweener;

    /// <summary>
    /// Set only when the open tween finishes and cleared only when the close tween finishes;
    /// OnLevelUpClick acts only while it is false, and OnCloseLevelUpPanelClick only while it is
    /// true.
    /// </summary>
    private bool upShow;//是否显示按钮升级界面

    //改陀螺仪按钮变量声明
    public Text controlText;//用来判断当前陀螺仪选项
    /// <summary>
    /// True while the player uses the 自动 control type; starts true and flips on each
    /// OnControlModeClick.
    /// </summary>
    private bool isAuto = true;

    /// <summary>
    /// Local Y of the splash image, captured in Init; the CG animations move the splash away and
    /// put it back here.
    /// </summary>
    private float splashPosY;//splash的原始位置

    public GameObject achieveRed;
    public GameObject ascendRed;
    public GameObject attributeRed;

    private void Awake()
    {
        // Clearing energy here, before Start runs Init, means Init sees 0 energy, so the skill bar
        // starts empty and the overflow effect starts hidden.
        instance = this;
        //启动清零能量
        CommonDefine.CurrentEnergy = 0;
    }

    private void Start()
    {
        Init();
        GameController.instance.InitSetRedImage();
    }

    private void OnEnable()
    {
        // Unity calls OnEnable before Start, so the first toggle child is shown before Init runs;
        // each later re-enable resets the selection to child 0.
        OnToggleChoose(0);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        splashImage.SetActive(false);
        CommonDefine.TempKillCount = 0;
        // Cached here and reused by the blood bar positioning, the coin and energy flights and the
        // level-up camera moves.
        mainCamera = Camera.main;//通过场景中带MainCamera tag获得

        ScoreManager.Instance.ClearSingleGameScore();
        ZombieBloodManager.instance.zombieBlood.gameObject.SetActive(false);
        countDownText.gameObject.SetActive(false);
        if(CommonDefine.CurrentGameType == GameType.EndlessLevelType)
        {
            // Shows the wave one-based, so CurrentWave 0 appears as wave 1.
            SetWave(CommonDefine.CurrentWave + 1);
        }
        //玩家获得
        playerMove = MonsterPointerManager.instance.player.GetComponent<PlayerControl>();
        currentRole = PlayerInfoManager.instance.GetPlayerInfoByID(UserDefine.UserID);
        defendInfo = DefendTargetManager.instance.GetDefendTargetByID(0);
        defendTarget = MonsterPointerManager.instance.defendTarget.GetComponent<DefendTarget>();
        upgradePanel.SetActive(false);
        botttomPanel.SetActive(true);
        maskCollider.SetActive(false);
        // Captured before HideCGMask below, which resets the splash to this Y.
        splashPosY = splash.transform.localPosition.y;
        ShowCurrentFloor();
        // The bar's range comes from the defend target's base HP; RefreshBlood then writes the
        // live value from CommonDefine.DefendTargetHP every frame.
        bloodSlider.maxValue = defendInfo.HP;
        bloodSlider.value = defendInfo.HP;
        // Energy runs 0 to 100 and maps to a fill of 0 to 1, so 40 energy gives 0.4.
        skillMask.fillAmount = CommonDefine.CurrentEnergy * 0.01f;
        currentSliderValue = sliderValue;
        comboNumImage.gameObject.SetActive(false);
        releaseEnergySkillButton.enabled = false;
        // The overflow effect is shown at full size only when energy is already at 100 or more.
        energyEffect.gameObject.SetActive(CommonDefine.CurrentEnergy >= 100 ? true : false);
        energyEffect.localScale = CommonDefine.CurrentEnergy >= 100 ? Vector3.one : Vector3.zero;
        SetCoins();
        HideCGMask();
        RefreshScoreShow(0);
        isPause = false;
        startIndex = -1;
        countDownTime = 61f;
        // Endless mode goes straight to Game_OpenCG. Timing mode parks in Game_MainMenu with
        // countDownOver set, so Update plays the Ready/Go intro before the clock starts.
        if(CommonDefine.CurrentGameType == GameType.EndlessLevelType)
        {
            defendTarget.whosyourdaddy = false;
            backButton.interactable = false;
            CommonDefine.CurrentGameState = Game_State.Game_OpenCG;
        }else if(CommonDefine.CurrentGameType == GameType.TimingMode)
        {
            defendTarget.whosyourdaddy = true;
            backButton.interactable = false;
            CommonDefine.CurrentGameState = Game_State.Game_MainMenu;
            countDownText.gameObject.SetActive(true);
            // Holds the countdown still until StartReadyGo clears this flag.
            countDownOver = true;
        }
    }

    #region 主界面显示按钮红点

    /// <summary>
    /// 设置退出按钮是否可用
    /// </summary>
    /// <param name="_isReady">按钮是否可用</param>
    public void SetBackButton(bool _isReady)
    {
        backButton.interactable = _isReady;
    }

    /// <summary>
    /// 设置成就红点
    /// </summary>
    /// <param name="_isShow">是否显示</param>
    public void SetAchieveRedShow(bool _isShow)
    {
        achieveRed.SetActive(_isShow);
    }

    /// <summary>
    /// 设置转生红点
    /// </summary>
    /// <param name="_isShow">是否显示</param>
    public void SetAscendRedShow(bool _isShow)
    {
        ascendRed.SetActive(_isShow);
    }
    
    /// <summary>
    /// 设置属性红点
    /// </summary>
    /// <param name="_isShow">是否显示</param>
    public void SetAttributeRedShow(bool _isShow)
    {
        attributeRed.SetActive(_isShow);
    }
    #endregion

    /// <summary>
    /// 是否暂停
    /// </summary>
    /// <param name="_isPause">true为暂停</param>
    public void SetPause(bool _isPause)
    {
        isPause = _isPause;
    }

    private void Update()
    {
        // Runs before the state check, so a pending combo still times out and is scored during
        // nerve gas or game over.
        CalculateCombo();
        // In these two states the blood bar, the energy latch and the countdown all stop updating.
        if (CommonDefine.CurrentGameState == Game_State.Game_NerveGas || CommonDefine.CurrentGameState == Game_State.Game_Over)
        {
            return;
        }
        RefreshBlood();
        RefreshPlayerBloodSliderPosition();
        EnergySkillLogic();

        if (CommonDefine.CurrentGameType == GameType.TimingMode)//定时模式倒计时
        {
            // Advances the intro each frame; once startIndex reaches 2 it does nothing.
            StartReadyGo();
            if (!countDownOver)
            {
                countDownTime -= Time.deltaTime;
                if (countDownTime <= 0)
                {
                    // Worked end: countDownTime hits 0 and nearlyNoTime becomes 11. The
                    // NearlyGameOver call below then sees 0 - 11 < 0.001, steps it to 10 and
                    // punches once more, leaving it at 10.
                    nearlyNoTime = 11;
                    countDownTime = 0;
                    countDownOver = true;
                    // The state is set before OnGameOver, so the next Update returns early.
                    CommonDefine.CurrentGameState = Game_State.Game_Over;
                    GameController.instance.OnGameOver();
                }
                NearlyGameOver(countDownTime);
                waveText.text = "Time:" + (int)countDownTime;
            }
        }
    }


    /// <summary>
    /// 开局动画
    /// </summary>
    private void StartReadyGo()
    {
        // Each stage lasts one second of scaled time, so the countdown starts about two seconds
        // after the intro begins.
        if (startIndex == -1)
        {
            countDownText.text = "Ready";
            readyTime -= Time.deltaTime;
            if (readyTime <= 0)
            {
                readyTime = 1;
                startIndex = 0;
            }
        }
        else if (startIndex == 0)
        {
            countDownText.text = "Go!";
            goTime -= Time.deltaTime;
            if (goTime <= 0)
            {
                goTime = 1;
                startIndex = 1;
            }
        }
        else if (startIndex == 1)
        {
            // Stage 1 runs once: it moves to Game_OpenCG, swaps the intro text for the Time
            // display, lets the countdown run and enables the back button.
            CommonDefine.CurrentGameState = Game_State.Game_OpenCG;
            countDownText.gameObject.SetActive(false);
            waveObj.SetActive(true);
            waveText.gameObject.SetActive(true);
            waveText.text = "Time:" + (int)countDownTime;
            countDownOver = false;
            backButton.interactable = true;
            startIndex = 2;
        }
    }

    /// <summary>
    /// 更新玩家血量显示
    /// </summary>
    public void RefreshPlayerBloodSliderPosition()
    {
        // Projects the defend target to screen pixels, rescales to a 720x1280 reference, then
        // shifts so the centre is 0,0 and lifts the bar 150 units. On a 1080x1920 screen, a point
        // at 540,960 scales to 360,640 and ends at 0,150.
        pos = mainCamera.WorldToScreenPoint(defendTarget.transform.position);
        pos.x *= 720.0f / Screen.width;
        pos.y *= 1280.0f / Screen.height;
        Vector3 posNew = new Vector2(pos.x - 720f/2, pos.y - 1280f/2 + 150);
        bloodSlider.gameObject.transform.localPosition = posNew;
    }

    /// <summary>
    /// 显示游戏结束面板
    /// </summary>
    public void ShowGameoverUI()
    {
        // Endless mode offers revive, while timing mode goes straight to the pause/end panel. The
        // level-up panel is then closed, which also restores time scale 1 if it was open.
        if (CommonDefine.CurrentGameType == GameType.EndlessLevelType)
        {
            revive.SetActive(true);
        }
        else if (CommonDefine.CurrentGameType == GameType.TimingMode)
        {
            gamePause.SetActive(true);
        }
        instance.OnCloseLevelUpPanelClick();
    }

    private void NearlyGameOver(float _time)
    {
        // Fires once per whole-second mark from 10 down to 1. With nearlyNoTime at 10, the first
        // call below 10.001 s steps it to 9 and punches the text; at the 0 mark it steps to -1 and
        // returns without a punch.
        if (_time - nearlyNoTime < 0.001f)
        {
            nearlyNoTime--;
            if (nearlyNoTime < 0)
            {
                return;
            }
            countDownText.transform.DOPunchScale(Vector3.one * 1.1f, 0.1f, 10, 1);
        }
    }

    /// <summary>
    /// 连击计算
    /// </summary>
    private void CalculateCombo()
    {
        // A combo only shows from 3 hits on. Trace: ComboNum goes from 2 to 3, so the timer
        // restarts at 2 s, 3 is drawn and isCalculate is set. If no further hit arrives for 2 s, 3
        // is added to the single-game score once and the number hides.
        if (CommonDefine.ComboNum >= 3 && comboCount != CommonDefine.ComboNum)
        {
            currentSliderValue = sliderValue;
            comboNumImage.gameObject.SetActive(true);
            comboNumImage.init(CommonDefine.ComboNum.ToString());
            isCalculate = true;
        }
        if (CommonDefine.ComboNum != comboCount)
        {
            comboCount = CommonDefine.ComboNum;
        }
        // Keeps counting down every frame, including while no combo is shown; at or below 0 it is
        // clamped back to 0.
        currentSliderValue -= Time.deltaTime;
        if (currentSliderValue <= 0)
        {
            // isCalculate stops the same combo from being added again on later frames while the
            // timer sits at 0.
            if (comboCount >= 3 && isCalculate)
            {
                UserDefine.UserSingleGameScore += comboCount;
                isCalculate = false;
            }
            currentSliderValue = 0;
            comboNumImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 重置能量
    /// </summary>
    public void RefreshEnergy()
    {
        // Clears energy and the ready state at once, without the shrink animation that
        // OnSkillEnergyClick plays.
        canReleaseEnergySkill = false;
        CommonDefine.CurrentEnergy = 0;
        skillMask.fillAmount = 0;
        releaseEnergySkillButton.enabled = false;
        energyEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// 能量技能逻辑
    /// </summary>
    private void EnergySkillLogic()
    {
        // Once latched, the bar is pinned full every frame, overriding the partial fill that
        // EnergyFly writes while energy refills from 0.
        if (canReleaseEnergySkill)
        {
            if (skillMask.fillAmount != 1)
            {
                skillMask.fillAmount = 1;
            }
            return;
        }
        // Reaching 100 spends the energy at once and latches the skill. For example, 99 plus 2
        // from a pot gives 101, which resets to 0 and enables the button and the growing overflow
        // effect.
        if (CommonDefine.CurrentEnergy >= 100)
        {
            CommonDefine.CurrentEnergy = 0;
            skillMask.fillAmount = 1;
            if (!canReleaseEnergySkill)
            {
                canReleaseEnergySkill = true;
                releaseEnergySkillButton.enabled = true;
                energyEffect.gameObject.SetActive(true);
                energyEffect.DOScale(Vector3.one, 0.3f);
            }
        }
    }

    /// <summary>
    /// 释放能量技能
    /// </summary>
    public void OnSkillEnergyClick()
    {
        // Ignored unless the skill is latched, so repeated clicks release it only once.
        if (canReleaseEnergySkill)
        {
            MusicManager.instance.PlayGameSound("FullScreen", false);
            canReleaseEnergySkill = false;
            Camera.main.transform.DOShakeRotation(1f, Vector3.one * 2, 10, 90);
            SkillManager.instance.ReleaseSkill(0);
            playerMove.explosionEffect.gameObject.SetActive(true);
            releaseEnergySkillButton.enabled = false;
            // The overflow effect and the player's explosion effect are both hidden only after the
            // 0.3 s shrink finishes.
            energyEffect.DOScale(Vector3.zero, 0.3f).OnComplete(() => {
                energyEffect.gameObject.SetActive(false);
                playerMove.explosionEffect.gameObject.SetActive(false);
            });
            // Also discards any energy gathered while the skill was waiting to be released.
            CommonDefine.CurrentEnergy = 0;
            skillMask.fillAmount = 0;
        }
    }

    /// <summary>
    /// 调整玩家血量
    /// </summary>
    public void RefreshBlood()
    {
        // Unity's Slider clamps this to the 0..maxValue range set in Init.
        bloodSlider.value = CommonDefine.DefendTargetHP;
    }

    /// <summary>
    /// 显示倒计时
    /// </summary>
    /// <param name="_text">倒计时文本</param>
    public void SetCountText(string _text)
    {
        countDownText.gameObject.SetActive(true);
        countDownText.text = _text;
    }

    /// <summary>
    /// 隐藏倒计时文本
    /// </summary>
    public void HideCountText()
    {
        countDownText.gameObject.SetActive(false);
        countDownText.text = string.Empty;
    }

    /// <summary>
    /// 隐藏波次
    /// </summary>
    public void HideWave()
    {
        waveObj.SetActive(false);
    }

    /// <summary>
    /// 设置波次
    /// </summary>
    /// <param name="_waveNum"></param>
    public void SetWave(int _waveNum)
    {
        waveObj.SetActive(true);
        // The total is TotalWaveInGroup + 1, so SetWave(3) with TotalWaveInGroup 4 shows Wave:
        // 3/5.
        waveText.text = "Wave: " + _waveNum + "/" + (CommonDefine.TotalWaveInGroup + 1);
    }

    /// <summary>
    /// 设置金币
    /// </summary>
    public void SetCoins()
    {
        coinText.text = string.Empty + Extension.BigValueToString(CoinManager.instance.ShowCurrentCoins());
        // Reset to unit scale before the previous punch is killed, so an interrupted punch does
        // not leave the coin icon enlarged.
        coinParent.transform.localScale = Vector3.one;
        //播放UI动画
        if (tweener != null)
        {
            tweener.Kill();
        }
        // Keeping the handle lets the next call stop this punch before starting a new one.
        tweener = coinParent.transform.DOPunchScale(Vector3.one * 0.5f, 0.1f, 10, 1);
    }

    /// <summary>
    /// 金币飞行
    /// </summary>
    /// <param name="_targetPos">飞行目标坐标</param>
    public void CoinFly(Vector3 _targetPos, double _coinNum)
    {
        // The spawn point is converted to screen pixels, then made centre-relative by subtracting
        // half the screen size; on 1080x1920, 900,400 becomes 360,-560.
        Vector3 coinPos = mainCamera.WorldToScreenPoint(_targetPos);
        GameObject coinSpawnObj = UResourceManager.Spawn("UI飞行", "CoinImage");
        if (coinSpawnObj == null)
        {
            // With no pooled image there is no flight and no coins are granted.
            return;
        }
        Transform tempCoinImage = coinSpawnObj.transform;
        tempCoinImage.parent = coinImageParent;
        tempCoinImage.localScale = Vector3.one;
        tempCoinImage.localPosition = new Vector3(coinPos.x - Screen.width / 2, coinPos.y - Screen.height / 2);
        // Coins are credited to the player, the coin manager and the coin achievement only when
        // the 1 s flight ends, after which the image returns to the pool.
        tempCoinImage.DOLocalMove(coinParent.transform.localPosition, 1f).SetEase(Ease.InBack).OnComplete(() =>
        {
            //金币飞行到玩家后，玩家金币增加
            playerMove.ApplyGetCoin(_coinNum);
            CoinManager.instance.AddSingleCoin(_coinNum);
            AchievementSystem.instance.CalculateCurrentAchieveProcess(AchievementType.Achievement_GetCoin, null);
            AchievementSystem.instance.AchievePouUps(AchievementType.Achievement_GetCoin);
            UResourceManager.ReSpawn(tempCoinImage.gameObject);
        });
    }

    public void ShowAcheieve()
    {
        GameController.instance.ShowAchieveComplete();
    }

    /// <summary>
    /// 能量飞行
    /// </summary>
    /// <param name="_targetPos">飞行目标坐标</param>
    public void EnergyFly(Vector3 _targetPos)
    {
        Vector3 energyPos = mainCamera.WorldToScreenPoint(_targetPos);
        GameObject energySpawnObj = UResourceManager.Spawn("UI飞行", "EnergyPot");
        if (energySpawnObj == null)
        {
            return;
        }
        Transform tempEnergyImage = energySpawnObj.transform;
        tempEnergyImage.parent = coinImageParent;
        tempEnergyImage.localScale = Vector3.one;
        tempEnergyImage.localPosition = new Vector3(energyPos.x - Screen.width / 2, energyPos.y - Screen.height / 2);
        // Energy lands only after the 1 s flight; until then the bar is unchanged.
        tempEnergyImage.DOLocalMove(skillMask.transform.localPosition, 1f).SetEase(Ease.InCubic).OnComplete(() =>
        {
            // Random.Range with ints excludes the upper bound, so each pot gives 1 to 3 energy.
            CommonDefine.CurrentEnergy += UnityEngine.Random.Range(1, 4);
            skillMask.fillAmount = CommonDefine.CurrentEnergy * 0.01f;
            UResourceManager.ReSpawn(tempEnergyImage.gameObject);
        });
    }

    /// <summary>
    /// 设置下一波怪出现倒计时
    /// </summary>
    /// <param name="_time">倒计时时间</param>
    public void SetNextZombieGroup(int _time)
    {
        nextZombieGroupTime.gameObject.SetActive(true);
        nextZombieGroupTime.text = "Time:" + _time;
    }

    /// <summary>
    /// 隐藏下一波怪出现倒计时
    /// </summary>
    public void HideZombieGroupTime()
    {
        nextZombieGroupTime.gameObject.SetActive(false);
    }

    /// <summary>
    /// 选择陀螺仪种类
    /// </summary>
    /// <param name="_index">当前种类的索引号</param>
    public void OnToggleChoose(int _index)
    {
        // Only the child at _index stays active; an index outside 0..childCount-1 hides them all.
        if (toggleContent.childCount > 0)
        {
            for (int i = 0; i < toggleContent.childCount; i++)
            {
                if (_index == i)
                {
                    toggleContent.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    toggleContent.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 升级按钮展现
    /// </summary>
    public void OnLevelUpClick()
    {
        // Opens by hiding the bottom panel, sliding the ad button and upgrade list in, and pushing
        // the camera 6 units along local Z over 0.3 s; game time is halved only after that move
        // ends.
        if (!upShow)
        {
            botttomPanel.SetActive(false);
            upgradePanel.SetActive(true);
            adButton.DOLocalMoveY(-197, 0.3f);
            upgradeLevelContent.DOLocalMoveY(158, 0.3f);
            mainCamera.transform.DOLocalMoveZ(mainCamera.transform.localPosition.z + 6, 0.3f).OnComplete(() =>
            {
                upShow = true;
                // CommonDefine.CurrentTimeScale is kept equal to Time.timeScale.
                Time.timeScale = 0.5f;
                CommonDefine.CurrentTimeScale = 0.5f;
            });
        }
    }

    /// <summary>
    /// 关闭et升级面板
    /// </summary>
    public void OnCloseLevelUpPanelClick()
    {
        // Time scale returns to 1 first, so the 0.15 s close tweens, which DOTween runs on scaled
        // time by default, are not slowed. The camera moves back 6 units from its current Z,
        // undoing the open move.
        if (upShow)
        {
            Time.timeScale = 1f;
            CommonDefine.CurrentTimeScale = 1f;
            adButton.DOLocalMoveY(-417, 0.15f);
            mainCamera.transform.DOLocalMoveZ(mainCamera.transform.localPosition.z - 6, 0.15f);
            upgradeLevelContent.DOLocalMoveY(-217f, 0.15f).OnComplete(() =>
            {
                upShow = false;
                // The bottom panel returns only after the upgrade list has slid out.
                ShowBottom();
            });
        }
    }

      /// <summary>
    /// 展示二级按钮面板
    /// </summary>
    private void ShowBottom()
    {
        botttomPanel.SetActive(true);
        upgradePanel.SetActive(false);
    }

    /// <summary>
    /// 玩家克隆
    /// </summary>
    public void OnCloneClick()
    {
        GameController.instance.PlayerClone(1);
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void OnContinueClick()
    {
        gamePause.SetActive(false);
        GameController.instance.OnContinueGame();
    }

    public void OnNextFloor()
    {
        isPause = false;
        GameController.instance.OnNextFloor();
    }


    /// <summary>
    /// 刷新当前分数
    /// </summary>
    /// <param name="_num">增加或减少数值</param>
    public void RefreshScoreShow(int _num)
    {
        // currentWaveText is shared: timing mode shows the kill count here, while endless mode
        // shows the floor through ShowCurrentFloor.
        if(CommonDefine.CurrentGameType == GameType.TimingMode)
        {
            currentWaveText.text = "Kill: " + CommonDefine.TempKillCount;
        }
    }

    /// <summary>
    /// 显示当前关卡
    /// </summary>
    public void ShowCurrentFloor()
    {
        if(CommonDefine.CurrentGameType == GameType.EndlessLevelType)
        {
            // CurrentFloor is zero-based, so floor index 0 shows Floor: 1.
            currentWaveText.text = "Floor: " + (CommonDefine.CurrentFloor + 1);
        }
    }

    /// <summary>
    /// 手自一体陀螺仪切换
    /// </summary>
    public void OnControlModeClick()
    {
        // Flips between the two control types and writes the matching label.
        if(isAuto)
        {
            isAuto = false;
            playerMove.controlType = EnumCharacterControlType.手动;
            controlText.text = "手动";
        }
        else
        {
            isAuto = true;
            playerMove.controlType = EnumCharacterControlType.自动;
            controlText.text = "自动";
        }
    }

    /// <summary>
    /// 关闭所有弹窗
    /// </summary>
    public void CloseAllOtherPanel()
    {
        // Only hides the panels; it does not restore the game state or spawning.
        if(rebornPanel.activeSelf)
        {
            rebornPanel.SetActive(false);
        }
        if(backToMain.activeSelf)
        {
            backToMain.SetActive(false);
        }
        if(revive.activeSelf)
        {
            revive.SetActive(false);
        }
    }

    /// <summary>
    /// 是否显示遮罩
    /// </summary>
    /// <param name="_show">遮罩开启</param>
    public void ShowBlock(bool _show)
    {
        maskCollider.SetActive(_show);
    }

    /// <summary>
    /// 切换显示CG
    /// </summary>
    public void NextFloorCG()
    {
        // Sequence: fade the splash to opaque over 0.2 s, slide it up 1720 units over 2 s, hide
        // the text, fade to transparent over 1 s, then hide it, drop the mask and put the splash
        // back at splashPosY. The mask stays on for the whole 3.2 s.
        splashImage.gameObject.SetActive(true);
        maskCollider.SetActive(true);
        splashText.SetActive(true);
        splash.DOColor(new Color32(255, 255, 255, 255), 0.2f).OnComplete(() =>
        {
            splash.transform.DOLocalMoveY(splashPosY + 1720f, 2f).OnComplete(() =>
            {
                splashText.SetActive(false);
                splash.DOColor(new Color(1, 1, 1, 0), 1f).OnComplete(() =>
                {
                    splashImage.gameObject.SetActive(false);
                    maskCollider.SetActive(false);
                    splash.transform.localPosition = new Vector3(splash.transform.localPosition.x, splashPosY, splash.transform.localPosition.z);
                });
            });
        });
    }

    /// <summary>
    /// 隐藏CG
    /// </summary>
    public void HideCGMask()
    {
        // Starts fully opaque at its original height with the mask on, then fades the alpha to 0
        // over 2 s before releasing the mask.
        splash.color = new Color32(255, 255, 255, 255);
        maskCollider.SetActive(true);
        splash.transform.localPosition = new Vector3(splash.transform.localPosition.x, splashPosY, splash.transform.localPosition.z);
        splash.DOColor(new Color32(1, 1, 1, 0), 2f).OnComplete(() =>
        {
            maskCollider.SetActive(false);
            splash.transform.localPosition = new Vector3(splash.transform.localPosition.x, splashPosY, splash.transform.localPosition.z);
        });
    }

    /// <summary>
    /// 显示成就面板
    /// </summary>
    public void OnAchievePanelClick()
    {
        //成就退出之后游戏回归上一可用CommonDefine.CurrentGameState状态
        CommonDefine.LastGameState = CommonDefine.CurrentGameState;
        MonsterPointerManager.instance.SetCanStaratSpawn(false);
        CommonDefine.CurrentGameState = Game_State.Game_Pause;
        GameController.instance.achievementPanel.SetActive(true);
        AchievementPanel.instance.Init();
    }

    /// <summary>
    /// 查看转生奖励提升
    /// </summary>
    public void OnRebornClick()
    {
        // Same pause pattern as the achievement panel: save the state, stop spawning and pause.
        // OnCancelRebornClick undoes all three.
        MonsterPointerManager.instance.SetCanStaratSpawn(false);
        CommonDefine.LastGameState = CommonDefine.CurrentGameState;
        CommonDefine.CurrentGameState = Game_State.Game_Pause;
        AscendButtonShow();
        // Attack is UserTotalAttack, stored as a string and parsed, times the current ratio. The
        // next values add the ratio that one reborn at floor CurrentFloor + 1 would grant, so a
        // ratio of 1 with a single ratio of 0.5 shows 100%, 50% and 150%.
        totalAttack.text = Extension.BigValueToString(double.Parse(UserDefine.UserTotalAttack) * CommonDefine.TotalAdditionRatio);
        currentAddition.text = CommonDefine.TotalAdditionRatio * 100 + "%";
        addition.text = Extension.SingleRebornRatio(CommonDefine.CurrentFloor + 1) * 100 + "%";
        nextAddition.text = (CommonDefine.TotalAdditionRatio + Extension.SingleRebornRatio(CommonDefine.CurrentFloor + 1)) * 100 + "%";
        nextAttack.text = Extension.BigValueToString(double.Parse(UserDefine.UserTotalAttack) * (CommonDefine.TotalAdditionRatio + Extension.SingleRebornRatio(CommonDefine.CurrentFloor + 1)));
        rebornPanel.SetActive(true);
    }

    /// <summary>
    /// 转生按钮显示
    /// </summary>
    public void AscendButtonShow()
    {
        // Reborn unlocks from floor index 50, shown as Floor: 51; below that the button is
        // disabled and the lock is shown.
        if (CommonDefine.CurrentFloor < 50)
        {
            ascendButton.interactable = false;
            floorText.gameObject.SetActive(false);
            lockImage.gameObject.SetActive(true);
        }
        else
        {
            ascendButton.interactable = true;
            floorText.gameObject.SetActive(true);
            lockImage.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// 确认转生
    /// </summary>
    public void OnRebornConfirmClick()
    {
        MusicManager.instance.PlayGameSound("Ascend", false);
        //设置怪物能够生成
        MonsterPointerManager.instance.SetCanStaratSpawn(true);
        //设置额外增益加成
        CommonDefine.TotalAdditionRatio += Extension.SingleRebornRatio(CommonDefine.CurrentFloor + 1);
        // Unlike cancel, this path does not restore LastGameState; spawning is re-enabled and the
        // level is handed to GameController.
        rebornPanel.SetActive(false);
        //手动拉动关卡回退至第一关
        GameController.instance.RebornEndlessGame();
        SetAscendRedShow(false);
    }

    /// <summary>
    /// 转生盟约取消
    /// </summary>
    public void OnCancelRebornClick()
    {
        // Uses the same threshold as AscendButtonShow, so the red dot stays on while reborn is
        // available.
        if(CommonDefine.CurrentFloor > 49)
        {
            SetAscendRedShow(true);
        }
        else
        {
            SetAscendRedShow(false);
        }
        MonsterPointerManager.instance.SetCanStaratSpawn(true);
        CommonDefine.CurrentGameState = CommonDefine.LastGameState;
        rebornPanel.SetActive(false);
    }

    /// <summary>
    /// 免费金币
    /// </summary>
    public void OnFreeCoinClick()
    {
        //看广告加金币
        IOSADManager.ShowVideo(PageID.游戏界面_视频, () => RewardCoin());
    }

    /// <summary>
    /// 免费奖励
    /// </summary>
    private void RewardCoin()
    {
        // The reward is 50 times GoldCoinOutput(10, floor + 1); it is shown in the tip and then
        // granted directly to the player, without a flying coin.
        UIManager.instance.ShowAlertTip("You get " + Extension.BigValueToString(Extension.GoldCoinOutput(10, CommonDefine.CurrentFloor + 1) * 50) + " coins reward!");
        playerMove.ApplyGetCoin(Extension.GoldCoinOutput(10, CommonDefine.CurrentFloor + 1) * 50);
        AchievementSystem.instance.CalculateCurrentAchieveProcess(AchievementType.Achievement_GetCoin, null);
        AchievementSystem.instance.AchievePouUps(AchievementType.Achievement_GetCoin);
    }

    /// <summary>
    /// 返回主界面按钮动画
    /// </summary>
    public void OnGoBackToMainPanelClick()
    {
        // Pauses like the other panels; OnCloseBackPanelClick restores the saved state.
        CommonDefine.LastGameState = CommonDefine.CurrentGameState;
        MonsterPointerManager.instance.SetCanStaratSpawn(false);
        CommonDefine.CurrentGameState = Game_State.Game_Pause;
        backToMain.SetActive(true);
    }

    public void OnConfirmBackToMainPanel()
    {
        // Spawning is re-enabled and the level-up panel is closed, restoring time scale 1, before
        // GameController leaves for the main panel.
        MonsterPointerManager.instance.SetCanStaratSpawn(true);
        backToMain.SetActive(false);
        instance.OnCloseLevelUpPanelClick();
        GameController.instance.BackToMainPanel();
    }

    /// <summary>
    /// 关闭回到主界面
    /// </summary>
    public void OnCloseBackPanelClick()
    {
        MonsterPointerManager.instance.SetCanStaratSpawn(true);
        CommonDefine.CurrentGameState = CommonDefine.LastGameState;
        backToMain.SetActive(false);
    }

    /// <summary>
    /// 观看视频复活
    /// </summary>
    public void OnReviveClick()
    {
        // OnRevive runs only from the video callback.
        IOSADManager.ShowVideo(PageID.复活界面_视频, () => OnRevive());
    }

    private void OnRevive()
    {
        revive.SetActive(false);
        UIManager.instance.ShowAlertTip("Revive succeed");
        GameController.instance.OnContinueGame();

    }

    /// <summary>
    /// 取消复活
    /// </summary>
    public void OnCancelReviveClick()
    {
        // Declining revive falls through to the pause/end panel, the same one timing mode shows on
        // game over.
        revive.SetActive(false);
        gamePause.SetActive(true);
    }
}
