/*
 * Checks game rules by calling the game's own classes inside the test process, without running the
 * example game. Most tests build GameObjects inactive or under an inactive parent, so no lifecycle
 * methods run. They then wire static instances and `CommonDefine` values by hand, call one method
 * and check the fields or texts it changes. Static state such as `GameRunPanel.instance`,
 * `CommonDefine` values and `Resources` registrations outlives each test. The "Engine" collection
 * keeps these tests in sequence with the engine tests that share that state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Rules the jobs rest on, called directly on the game's classes (in this process, so with the engine tests).</summary>
[Collection("Engine")]
public class RuleTests
{
    /// <summary>
    /// The same growth text is read three ways: `CalculateValueGrowByCurrentLevel` gives 5 at level
    /// 1 (the base passed in) and 14.6 at level 12, and `SkillInfo` and `PlayerInfo` must both read
    /// a max level of 20 from it.
    /// </summary>
    [Theory]
    [InlineData("10,0.8,20,1.2", 1, 5f, 20)]
    [InlineData("10,0.8,20,1.2", 12, 14.6f, 20)]
    public void LevelGrowthTextGivesValueAndMaxLevel(string text, int level, float expected, int maxLevel)
    {
        // The last argument compares to 3 decimal places, so float rounding in the formula does
        // not fail the check.
        Assert.Equal(expected, text.CalculateValueGrowByCurrentLevel(level, 5f), 3);
        Assert.Equal(maxLevel, new SkillInfo().GetMaxLevel(text));
        Assert.Equal(maxLevel, new PlayerInfo().GetAttrMaxLevel(text));
    }

    [Fact]
    public void TimeStampRoundTripsOnThisMachine()
    {
        DateTime now = DateTime.Now;
        // Drops the sub-second ticks, so the round trip is only required to keep whole seconds.
        now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
        Assert.Equal(now, TimeManager.GetDateTime(TimeManager.GetTimeStamp(now)));
    }

    [Fact]
    public void EconomyFormulasAndDisplayTexts()
    {
        // Fixed inputs with known outputs: 10 and 3 give 30 coins, and a 60 blood zombie at 2
        // gives 120.
        Assert.Equal(30d, Extension.GoldCoinOutput(10, 3));
        Assert.Equal(120d, Extension.NormalZombieBlood(60f, 2));
        // Boss blood at level 1 doubles the 300 base to 600.
        Assert.Equal(600d, 300f.GetBossBlood(1));
        // 51 maps to the ratio 0.51, compared to 4 decimal places.
        Assert.Equal(0.51f, Extension.SingleRebornRatio(51), 4);
        // Below a thousand the fraction is cut, not rounded: 999.9 shows as "999".
        Assert.Equal("999", 999.9d.BigValueToString());
        // Thousands and millions keep two decimals with a K or M suffix: 1234 gives "1.23K".
        Assert.Equal("1.23K", 1234d.BigValueToString());
        Assert.Equal("4.56M", 4560000d.BigValueToString());
        // The subtractive forms for 4 and 9 are checked along with plain sums like 14.
        Assert.Equal(new[] { "I", "IV", "IX", "XIV" }, new[] { 1, 4, 9, 14 }.Select(ArabitToRoman.Exchange));
        // The result is compared as doubles, in the text's order.
        Assert.Equal(new double[] { 0, 100, 2, 1 }, "0,100,2,1".ParseStringToIntArray());
    }

    [Fact]
    public void AchievementTiersMoveOneAtATimeAndReceivingClampsAtTheLast()
    {
        var go = new GameObject("achievements");
        AchievementManager manager = go.AddComponent<AchievementManager>();
        AchievementSystem system = go.AddComponent<AchievementSystem>();
        var hidden = new GameObject("panel");
        // The panel stays inactive so adding `GameRunPanel` runs none of its lifecycle; the static
        // instance stays set after this test.
        hidden.SetActive(false);
        GameRunPanel.instance = hidden.AddComponent<GameRunPanel>();
        GameRunPanel.instance.achieveRed = new GameObject("achieveRed");
        // Sixty boss kills is the progress the achievement calls read.
        CommonDefine.KillBossCount = 60;
        AchievementGather boss = manager.GetAchieveGroup(AchievementType.Achievement_KillBoss);

        // 60 kills pass the tiers 1, 5, 20 and 50, but a call completes only the current tier.
        system.CalculateCurrentAchieveProcess(AchievementType.Achievement_KillBoss);
        // A second calculation with the same kills still leaves the group on tier 0.
        system.CalculateCurrentAchieveProcess(AchievementType.Achievement_KillBoss);
        Assert.True(boss.isComplete);
        Assert.Equal(0, boss.currentIndex);
        // Receiving moves to tier 1, whose target is 5, and clears the complete flag until
        // progress is calculated again.
        system.OnReceive(boss);
        Assert.Equal(1, boss.currentIndex);
        Assert.Equal(5d, boss.nextItem.Count);
        Assert.False(boss.isComplete);
        // The kills still exceed tier 1's target, so one calculation completes it without moving
        // the index.
        system.CalculateCurrentAchieveProcess(AchievementType.Achievement_KillBoss);
        Assert.True(boss.isComplete);
        Assert.Equal(1, boss.currentIndex);

        // Five receives are more than the remaining tiers need, so the index stops at
        // `totalProcess`.
        for (int i = 0; i < 5; i++) system.OnReceive(boss);
        Assert.Equal(boss.totalProcess, boss.currentIndex);
        // `nextItem` stays on the last entry of `AchieveItems`, at index `totalProcess`, and both
        // the receive and complete flags stay true.
        Assert.Same(boss.achievementInfo.AchieveItems[boss.totalProcess], boss.nextItem);
        Assert.True(boss.isReceive);
        Assert.True(boss.isComplete);
    }

    /// <summary>A music table saved with Windows line ends and a blank line between entries still loads whole.</summary>
    [Fact]
    public void MusicTableWithCarriageReturnsAndABlankLineLoads()
    {
        // The real table is read from disk first, so it can be registered again after the test.
        string table = System.IO.File.ReadAllText(System.IO.Path.Combine(Resources.Root, "Audio", "MusicData.txt"));
        // The CRLF table with a blank line is registered before the manager is created, because
        // `AddComponent` on an active object runs its setup, which loads the table.
        Resources.Register("Audio/MusicData", new TextAsset("BGM:bgm\r\n\r\nCrit:crit\r\n"));
        MusicManager music = new GameObject("MusicManager").AddComponent<MusicManager>();
        // Puts the real table back for later tests; the manager has already loaded the test table.
        Resources.Register("Audio/MusicData", new TextAsset(table));
        // "Crit" comes after the blank line, so finding its clip shows the manager kept reading
        // past it.
        Assert.Equal("crit", music.GetAudioClip("Crit").name);
        UnityEngine.Object.Destroy(music.gameObject);
    }

    /// <summary>The snake's prison cast again on a held hero: the hero still walks again once the casts end.</summary>
    [Fact]
    public void PrisonCastAgainOnAHeldHeroStillEnds()
    {
        GameObject managers = new GameObject("managers");
        // Both managers sit on an inactive object, so only the static instances are set and
        // neither runs its lifecycle.
        managers.SetActive(false);
        MonsterPointerManager.instance = managers.AddComponent<MonsterPointerManager>();
        BossSkillInfoManager.instance = managers.AddComponent<BossSkillInfoManager>();
        // The prison effect prefab needs a `ParticleSetting` component for the skill to spawn it.
        Engine.BuildAssets(() => Resources.Register("Prefabs/EffectPrefabs/InPrison", new GameObject("InPrison", typeof(ParticleSetting))));
        GameObject hero = new GameObject("hero");
        hero.SetActive(false);
        PlayerControl player = hero.AddComponent<PlayerControl>();
        player.agent = hero.AddComponent<UnityEngine.AI.NavMeshAgent>();
        // 50 is the speed the hero must get back when the prison ends.
        player.agent.speed = 50;
        BossSkillManager skills = new GameObject("BossSkillManager").AddComponent<BossSkillManager>();

        skills.Skill_InPrison(player);
        LibraryTests.Run(2f);
        // The second cast lands while the speed is already 0.
        skills.Skill_InPrison(player);
        Assert.Equal(0f, player.agent.speed);
        LibraryTests.Run(6f);
        // The speed returns to 50, not the 0 in place at the second cast, so the hero is freed
        // once the casts end.
        Assert.Equal(50f, player.agent.speed);
        UnityEngine.Object.Destroy(skills.gameObject);
    }

    /// <summary>The clone skill copies a hero under wind cut; the copy's wind cut goes without touching its weapon or attack.</summary>
    [Fact]
    public void WindCutEndsOnACopyWithoutUndoingWhatItNeverDid()
    {
        GameObject hero = new GameObject("hero");
        hero.SetActive(false);
        PlayerControl player = hero.AddComponent<PlayerControl>();
        player.weaponCollider = new GameObject("weapon", typeof(BoxCollider));
        // The child order puts the weapon at index 0, the model at 1 and "WindCut" at 2, which
        // `GetChild(2)` relies on.
        foreach (GameObject child in new[] { player.weaponCollider, new GameObject("model"), new GameObject("WindCut") }) child.transform.SetParent(hero.transform);
        player.attackValue = 20;
        hero.AddComponent<WindCutSkill>().Init(5f, 1.5f, 1.5f, hero.transform.GetChild(2).gameObject);

        // `Instantiate` copies the hero along with its `WindCutSkill`; the copy's attack is then
        // set to 10.
        PlayerControl clone = UnityEngine.Object.Instantiate(hero).GetComponent<PlayerControl>();
        clone.attackValue = 10;
        clone.GetComponent<WindCutSkill>().DestroyEffect();
        // The copy's collider keeps the size it was copied with, and its attack stays at 10, so
        // ending its wind cut changed neither.
        Assert.Equal((new Vector3(1f, 1f, 1.5f), 10d), (clone.weaponCollider.GetComponent<BoxCollider>().size, clone.attackValue));
        hero.GetComponent<WindCutSkill>().DestroyEffect();
        // Ending the original's wind cut sets the collider back to `Vector3.one` and the attack
        // back to 20.
        Assert.Equal((Vector3.one, 20d), (player.weaponCollider.GetComponent<BoxCollider>().size, player.attackValue));
    }

    /// <summary>A component on a new child of the inactive panel, so no lifecycle runs.</summary>
    static T Part<T>(GameObject panel) where T : Component
    {
        // Each part gets its own GameObject, which also keeps `Image` and `Text`, both UI Graphic
        // components, off a shared object.
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.SetParent(panel.transform);
        return go.AddComponent<T>();
    }

    /// <summary>Row states as SIGN* (active), SIGNED or UNSIGN, for the current day and whether the last sign-in was today.</summary>
    [Theory]
    [InlineData(false, 1, "SIGN* UNSIGN UNSIGN UNSIGN UNSIGN UNSIGN UNSIGN")]
    [InlineData(false, 3, "SIGNED SIGNED SIGN* UNSIGN UNSIGN UNSIGN UNSIGN")]
    [InlineData(true, 3, "SIGNED SIGNED SIGN* UNSIGN UNSIGN UNSIGN UNSIGN")]
    [InlineData(true, 1, "SIGNED SIGNED SIGNED SIGNED SIGNED SIGNED SIGNED")]
    public void ShowSignDayMarksRowsAroundTheCurrentDay(bool signedToday, int currentDay, string expected)
    {
        // Per the data rows: with the current day at 3 the today flag makes no difference, while
        // signed today at day 1 marks all seven rows SIGNED.
        GameObject panel = new GameObject("panel");
        panel.SetActive(false);
        var rows = new List<SignInDayItem>();
        for (int i = 0; i < 7; i++)
        {
            SignInDayItem row = Part<SignInDayItem>(panel);
            row.greyButtonImage = Part<Image>(panel);
            row.signButton = Part<Button>(panel);
            row.signButtonText = Part<Text>(panel);
            rows.Add(row);
        }
        SignInSevenDayManager manager = panel.AddComponent<SignInSevenDayManager>();
        // `signItemList` is non-public, so reflection hands the manager the seven prepared rows.
        typeof(SignInSevenDayManager).GetField("signItemList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, rows);
        // Days are compared by day of year: today for "signed today", yesterday otherwise.
        CommonDefine.LastSignInDay = signedToday ? DateTime.Now.DayOfYear : DateTime.Now.AddDays(-1).DayOfYear;
        CommonDefine.CurrentSignInDay = currentDay;
        manager.Init();
        // Each row is written as its button text plus "*" when its button is enabled, joined by
        // spaces.
        Assert.Equal(expected, string.Join(" ", rows.Select(r => r.signButtonText.text + (r.signButton.enabled ? "*" : ""))));
    }
}
