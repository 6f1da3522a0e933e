/*
 * Drives the example game from the outside: `ExampleRun.Play` takes a semicolon-separated command
 * script and, optionally, a data directory seeded with pref lines. Each test reads back the
 * printed output (`Out`), the error stream (`Err`) and the saved prefs (`Prefs`). `Answers` splits
 * the output at each "> " prompt, so index i holds what the i-th command printed and index 0 the
 * start-up output. Assertions index into that array, so adding or removing a command shifts every
 * later index. `Numbers` pulls numeric captures out of any text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Issues 7 and 9: attack upgrades, item and energy skills, video rewards (J8–J11), sign-in and role choice (J2, J15).</summary>
public class UpgradeAndSignInTests
{
    /// <summary>
    /// A pref line that sets the last sign-in to yesterday's day of year, so a run starts with
    /// today not yet signed.
    /// </summary>
    static string Yesterday { get { return "int _lastSignInDay=" + DateTime.Now.AddDays(-1).DayOfYear; } }

    /// <summary>What the example printed for each command, in order (index 0 is the start).</summary>
    static string[] Answers(ExampleRun run) { return Regex.Split(run.Out, "^> ", RegexOptions.Multiline); }

    /// <summary>
    /// Parses group 1 of each match with `double.Parse` in the current culture; a capture that is
    /// not a number throws.
    /// </summary>
    static double[] Numbers(string text, string pattern)
    {
        return Regex.Matches(text, pattern).Select(m => double.Parse(m.Groups[1].Value)).ToArray();
    }

    [Fact]
    public void J8_UpgradePanelUpgradesUnlocksAndHolds()
    {
        // Starts with 900 coins; answers run 1 to 19 in command order, so a[8] is the first grid
        // and a[16] the tip after the hold.
        ExampleRun run = ExampleRun.Play("click OnTimingModeClick; wait 3; show waveText; show attributeRed; click OnLevelUpClick; wait 10; show waveText; "
            + "show UpgradeAttackGrid; show coinParent; click UpgradeAttackItem#1/OnButtonClick; click UpgradeAttackItem#2/OnButtonClick; show UpgradeAttackGrid; "
            + "show coinParent; hold UpgradeAttackItem#1/OnButtonClick 3; show UpgradeAttackItem#1/levelText; show alertTipParent; "
            + "click OnCloseLevelUpPanelClick; wait 10; show waveText; quit", ExampleRun.DataDirWith("string _userCoin=900"));
        string[] a = Answers(run);
        double[] time = Numbers(run.Out, @"waveText: Time:(\d+)");
        // The first interval spans the 10-second wait with the upgrade panel open, yet the
        // countdown drops only 4 to 6; after the panel closes, 10 seconds drop it by 9 to 11.
        Assert.InRange(time[0] - time[1], 4, 6);
        Assert.InRange(time[1] - time[2], 9, 11);
        Assert.Contains("attributeRed: !", a[4]);
        Assert.Matches(@"#1/nameText: Sword\n.*levelText: Lv.1\n.*valueText: 20\n.*nextValueText: 40\n.*\n.*coinText: 40\n.*#2/nameText: Axe\n.*valueText: 60\n.*\n.*buttonText: UNLOCK\n.*coinText: 120", a[8]);
        Assert.Matches(@"#1/levelText: Lv.2\n.*valueText: 40\n.*nextValueText: 60\n.*\n.*coinText: 80\n.*#2/nameText: Axe\n.*levelText: Lv.1", a[12]);
        Assert.Contains("UpgradeAttackItem#3/nameText: Spear", a[12]);
        // 40 to upgrade the Sword plus 120 to unlock the Axe makes the 160 spent.
        Assert.Equal(160, Numbers(a[9], @"coinText: (\d+)")[0] - Numbers(a[13], @"coinText: (\d+)")[0]);
        double level = Numbers(a[15], @"Lv.(\d+)")[0];
        // Holding the button for 3 seconds upgrades repeatedly until coins run out, which the tip
        // below confirms.
        Assert.True(level >= 4);
        Assert.Contains("tipText: Lack of coins", a[16]);
        // Saved total attack is 20 per Sword level plus the Axe's 60; at level 4 that is 140.
        Assert.Contains("string _userTotalAttack=" + (20 * level + 60), run.Prefs);
    }

    [Fact]
    public void J9_ItemSkillsReleaseCoolDownAndRunOut()
    {
        // Seeded floor and scene; answers map to commands, so a[8] follows the three skill clicks
        // and a[18] to a[20] follow the 12-second wait.
        ExampleRun run = ExampleRun.Play("click OnEndLessModeClick; wait 22; show skills; click Skill1/OnSkillClick; click Skill2/OnSkillClick; click Skill3/OnSkillClick; "
            + "wait 0.5; show skills; show shieldEffect; show ClonePlayer; show Player/WindCut; show gameRunPanel/bloodSlider; wait 4; show FloatingTextManager; show gameRunPanel/bloodSlider; "
            + "wait 12; show gameRunPanel/bloodSlider; show shieldEffect; show ClonePlayer; show Player/WindCut; wait 7; show FloatingTextManager; click Skill1/OnSkillClick; show alertTipParent; "
            + "click OnCloneClick; show ClonePlayer; quit", ExampleRun.DataDirWith("int _currentFloor=7", "int _currentSceneIndex=2"));
        string[] a = Answers(run);
        Assert.Equal(new double[] { 1, 1, 3 }, Numbers(a[3], @"itemCountText: (\d+)"));
        // Each click uses one item: counts 1, 1, 3 become 0, 0, 2.
        Assert.Equal(new double[] { 0, 0, 2 }, Numbers(a[8], @"itemCountText: (\d+)"));
        Assert.Contains("shieldEffect: shield", a[9]);
        Assert.Contains("ClonePlayer: object", a[10]);
        Assert.Contains("Player/WindCut: object", a[11]);
        double[] hp = Numbers(run.Out, @"gameRunPanel/bloodSlider: slider ([\d.]+)/");
        // Under the shield, health is unchanged across the 4-second wait, then drops after the
        // next 12 seconds.
        Assert.Equal(hp[0], hp[1]);
        Assert.True(hp[2] < hp[1]);
        // No ": " in those answers means the shield, clone and wind cut printed nothing.
        Assert.DoesNotContain(": ", a[18] + a[19] + a[20]);
        // Wind cut doubles the hero's hits (20 attack) while the clone's stay at half; afterwards they are back to normal.
        double[] windCutHits = Numbers(a[14], @"FloatText[#\d]*/floatText: (\d+)");
        // During wind cut, hits above 30 and below 15 both occur.
        Assert.True(windCutHits.Max() > 30 && windCutHits.Min() < 15);
        Assert.True(Numbers(a[22], @"FloatText[#\d]*/floatText: (\d+)").Max() < 30);
        Assert.Contains("clicked Canvas/gameRunPanel/skills/Skill1/OnSkillClick", a[23]);
        // With no items left, Skill1 only shows the shortage tip.
        Assert.Contains("tipText: Number is not enough!", a[24]);
        Assert.Contains("ClonePlayer: object", a[26]);
        Assert.Contains("skill_clone_end", run.Err);
        Assert.Contains("int _releaseSkillCount=3", run.Prefs);
    }

    [Fact]
    public void J10_FullEnergyDamagesEveryZombie()
    {
        // Answers: a[3] at 3 seconds, a[5] after 47 more, and a[8] 0.1 seconds after the energy
        // click.
        ExampleRun run = ExampleRun.Play("click OnTimingModeClick; wait 3; show OnSkillEnergyClick; wait 47; show OnSkillEnergyClick; "
            + "click OnSkillEnergyClick; wait 0.1; show FloatingTextManager; show OnSkillEnergyClick; quit");
        string[] a = Answers(run);
        Assert.Contains("OnSkillEnergyClick: button disabled", a[3]);
        Assert.Contains("OnSkillEnergyClick: button interactable", a[5]);
        // At least three floating hits of 150 or more are needed to count as hitting several
        // zombies.
        Assert.True(Numbers(a[8], @"floatText: (\d+)").Count(d => d >= 150) >= 3);
        Assert.Contains("full_screen", run.Err);
    }

    [Fact]
    public void J11_VideosGiveItemsAndCoins()
    {
        ExampleRun run = ExampleRun.Play("click OnEndLessModeClick; wait 2; click OnLevelUpClick; wait 1; show UpgradeSkill; show coinParent; "
            + "click UpgradeSkillItem#1/OnBuyClick; click OnFreeCoinClick; show UpgradeSkill; show skills; show alertTipParent; show coinParent; quit");
        string[] a = Answers(run);
        // The first skill's owned count is read before and after the video buy: 1 becomes 4, the
        // others unchanged.
        Assert.Equal(new[] { "Owned:1", "Owned:1", "Owned:3" }, Regex.Matches(a[5], "Owned:\\d+").Select(m => m.Value));
        Assert.Equal(new[] { "Owned:4", "Owned:1", "Owned:3" }, Regex.Matches(a[9], "Owned:\\d+").Select(m => m.Value));
        Assert.Contains("Skill1/itemCountText: 4", a[10]);
        Assert.Contains("tipText: You get 3 Shield", a[11]);
        Assert.Contains("tipText: You get 500 coins reward!", a[11]);
        // Coins rise by exactly the 500 reward, so buying an item by video cost nothing.
        Assert.Equal(500, Numbers(a[12], @"coinText: (\d+)")[0] - Numbers(a[6], @"coinText: (\d+)")[0]);
    }

    [Fact]
    public void J2_SignInPaysUnlocksAndCycles()
    {
        ExampleRun closed = ExampleRun.Play("click OnCloseClick; show dayRewardPanel; quit");
        // Once closed, the reward panel prints no child lines.
        Assert.DoesNotContain("dayRewardPanel/", Answers(closed)[2]);

        ExampleRun day3 = ExampleRun.Play("show dayRewardPanel; click Day3/OnSignClick; wait 0.5; show alertTipParent; show dayRewardPanel; quit",
            ExampleRun.DataDirWith(Yesterday, "int _currentSignInDay=3", "int _signDayCycleTimes=2"));
        string[] a = Answers(day3);
        Assert.Matches(@"Day1/OnSignClick/signButtonText: SIGNED[\s\S]*Day2/OnSignClick/signButtonText: SIGNED[\s\S]*Day3/OnSignClick: button interactable", a[1]);
        Assert.Contains("tipText: Signed!\\nCoin +200\\nClone +1", a[4]);
        Assert.DoesNotContain("dayRewardPanel/", a[5]);
        // Coins after the 200 reward are 260.
        Assert.Contains("string _userCoin=260", day3.Prefs);
        Assert.Contains("string 2Clone=2", day3.Prefs);
        // The current day moves from 3 to 4.
        Assert.Contains("int _currentSignInDay=4", day3.Prefs);

        ExampleRun day7 = ExampleRun.Play("click Day7/OnSignClick; wait 0.5; show alertTipParent; quit", ExampleRun.DataDirWith(Yesterday, "int _currentSignInDay=7"));
        Assert.Contains("tipText: You unlock role men", day7.Out);
        Assert.Contains("int 2Men=1", day7.Prefs);
        // Signing day 7 wraps the current day back to 1.
        Assert.Contains("int _currentSignInDay=1", day7.Prefs);
        // The cycle count is 2 after finishing day 7.
        Assert.Contains("int _signDayCycleTimes=2", day7.Prefs);
    }

    [Fact]
    public void J15_SignedRoleIsChosenAndEquipped()
    {
        ExampleRun sign = ExampleRun.Play("show ChooseRoleControl; click Day2/OnSignClick; wait 0.5; show alertTipParent; quit",
            ExampleRun.DataDirWith(Yesterday, "int _currentSignInDay=2"));
        Assert.Contains("RoleItem#2/unlockTip/tips: Sign two days to unlock the role", sign.Out);
        Assert.Contains("RoleItem#3/unlockTip/tips: Sign seven days", sign.Out);
        Assert.Contains("tipText: You unlock role women", sign.Out);

        ExampleRun choose = ExampleRun.Play("show ChooseRoleControl; click RoleItem#2/OnClick; wait 0.5; click RoleItem#2/OnBuyClick; wait 0.5; "
            + "show ChooseRoleControl; show Player/WomenModel; quit", sign.DataDir);
        string[] a = Answers(choose);
        Assert.DoesNotContain("RoleItem#2/unlockTip", a[1]);
        Assert.Contains("RoleItem#2/OnBuyClick/equipText: USE", a[1]);
        // After buying role 2, role 1 now offers USE and role 2 shows no buy button.
        Assert.Contains("RoleItem#1/OnBuyClick/equipText: USE", a[6]);
        Assert.DoesNotContain("RoleItem#2/OnBuyClick", a[6]);
        Assert.Contains("Player/WomenModel: object", a[7]);
        // The chosen role's index is saved as the user ID.
        Assert.Contains("int _userID=1", choose.Prefs);
        Assert.Contains("int Women1=1", choose.Prefs);
        Assert.Contains("int Hero0=0", choose.Prefs);
    }

    [Theory]
    [InlineData(60f, 4, 600, 300)]
    public void UpgradePriceAndValueGrowWithLevel(float baseValue, int level, double price, double value)
    {
        // The base 60 plus the increments for levels 1 to 4 sums to 300, so those four increments
        // add 240.
        double total = baseValue;
        for (int l = 1; l <= level; l++) total += baseValue.UpgradeAttackValue(l);
        // From the base price derived from 60, level 4 costs 600.
        Assert.Equal(price, baseValue.BasicAttackPrice().UpgradeAttackPrice(level));
        Assert.Equal(value, total);
        // One level higher must cost more and still add a positive increment.
        Assert.True(baseValue.BasicAttackPrice().UpgradeAttackPrice(level + 1) > price && baseValue.UpgradeAttackValue(level + 1) > 0);
    }
}
