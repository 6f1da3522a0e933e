using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Controls, offline reward, quitting and the time test (J16, J17, J18) and the cross-promotion (J19), each one run of the example.</summary>
public class ControlsAndPromotionTests
{
    /// <summary>The world position (x, z) the n-th "where NAME" answer printed.</summary>
    static (float x, float z) Where(ExampleRun run, string name, int n)
    {
        Match m = Regex.Matches(run.Out, "^" + name + @" \[Main\]: (-?[\d.]+), [-\d.]+, (-?[\d.]+)$", RegexOptions.Multiline)[n - 1];
        return (float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture));
    }

    static float Distance((float x, float z) a, (float x, float z) b) { return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.z - b.z) * (a.z - b.z)); }

    [Fact]
    public void J16_ControlModeGyroSwipeAndFinger()
    {
        // Before the hero runs its spin is 0: a tap leaves it so, a swipe starts it and the drag target follows the finger.
        ExampleRun run = ExampleRun.Play("click dayRewardPanel/OnCloseClick; click OnEndLessModeClick; wait 2.5; touch 360 640 360 640 0.3; where target; "
            + "touch 360 640 600 300 0.5; where target; wait 3; click OnControlModeClick; show controlText; wait 2; where Player; "
            + "touch 360 640 100 1000 2; where Player; where target; click OnControlModeClick; show controlText; click gyroToggles/OnValueChange#2; show toggleContent; quit");
        Assert.Equal((0f, -3f), Where(run, "target", 1));
        Assert.True(Distance(Where(run, "target", 2), (0f, -3f)) > 10f);
        Assert.Contains("controlText: 手动", run.Out);
        Assert.True(Distance(Where(run, "Player", 1), Where(run, "target", 2)) < 1f);
        Assert.True(Distance(Where(run, "Player", 2), Where(run, "target", 3)) < 1f);
        Assert.Contains("controlText: 自动", run.Out);
        Assert.EndsWith("> show toggleContent\nCanvas/gameRunPanel/toggleContent: object\nCanvas/gameRunPanel/toggleContent/Gyro2: Gyro 2\n> quit\nquit\n", run.Out);
    }

    /// <summary>libfaketime (Debian's faketime package), preloaded to set the example's clock.</summary>
    static string FakeTime { get { return "LD_PRELOAD=" + Directory.GetDirectories("/usr/lib").Select(d => Path.Combine(d, "faketime", "libfaketime.so.1")).First(File.Exists); } }

    [Fact]
    public void J17_OfflineRewardAfterTimeAway()
    {
        string dir = ExampleRun.DataDirWith("int isFirstInGame=1", "int 0Ross=10");
        string clock = Path.Combine(dir, "faketime");
        File.WriteAllText(clock, "+0");
        // Paused and resumed at once: nothing; paused again, then resumed 40,000 s later: paid for the time away.
        ExampleRun run = ExampleRun.PlayInTwo("pause; resume; pause; show alertTipParent | resume; show alertTipParent; quit", "Canvas/alertTipParent: object",
            () => File.WriteAllText(clock, "+40000"), dir, "", FakeTime, "FAKETIME_TIMESTAMP_FILE=" + clock, "FAKETIME_NO_CACHE=1");
        Assert.Contains("> show alertTipParent\nCanvas/alertTipParent: object\n> resume\n", run.Out);
        Assert.Contains("AlertTip/tipText: Offline reward 7200coins", run.Out); // base 10 × 2 × 360 minutes (capped at 6 h)
        Assert.Contains("string _userCoin=7260", run.Prefs);
        Assert.Contains("int 0Ross=11", run.Prefs); // over 36,000 s away: every rank +1
    }

    [Fact]
    public void J18_QuitPanelAndTimeTest()
    {
        // The example's clock stands still at noon on 1 June 2026 (local time), saved 100 s before.
        int stamp = (int)(new DateTime(2026, 6, 1, 12, 0, 0) - new DateTime(1970, 1, 1, 8, 0, 0)).TotalSeconds - 100;
        ExampleRun run = ExampleRun.PlayInTwo("click OnQuitClick; show quitPanel; click OnCancelClick; click OnConfirmQuitClick; click OnTimeTestClick; "
            + "click OnQuitClick; click OnConfirmQuitClick; show", null, null, ExampleRun.DataDirWith("int isFirstInGame=1", "int DateTimeSpan=" + stamp), "",
            FakeTime, "FAKETIME=2026-06-01 12:00:00", "DONT_FAKE_MONOTONIC=1");
        Assert.Contains("quitPanel/OnConfirmQuitClick: button interactable", run.Out);
        Assert.Contains("hidden: OnConfirmQuitClick", run.Out);
        Assert.Contains(": 100秒", run.Err);
        Assert.Contains("int DateTimeSpan=" + (stamp + 100), run.Prefs);
        Assert.EndsWith("clicked Canvas/mainMenu/quitPanel/OnConfirmQuitClick\nquit\n", run.Out);
    }

    [Fact]
    public void J19_PromotionButtonDetailPanelAndAlert()
    {
        string dir = ExampleRun.NewDataDir();
        string icon = Path.Combine(dir, "icon.png");
        File.WriteAllBytes(icon, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAIAAAAmkwkpAAAAD0lEQVR4nGP4jwQYiOMAANuQL9FuRbCyAAAAAElFTkSuQmCC"));
        string promotion = Path.Combine(dir, "promotion.json");
        File.WriteAllText(promotion, "[{\"id\":7,\"icon\":\"" + icon + "\",\"img\":\"" + icon + "\",\"title\":\"Test Game\"}]");
        ExampleRun run = ExampleRun.Play("click LTAdDetilUI/OnClose; wait 1; show LTAdButton; click LTAdMoreButton/OnClick; wait 0.5; show LTAdDetilUI; "
            + "click LTAdDetilUI/OnClickAdButton; click LTAdDetilUI/OnClose; show LTAdDetilUI; quit", dir, "--promotion " + promotion);
        Assert.Contains("LTAdButton/OnClick/title: Test Game", run.Out);
        Assert.Contains("LTAdDetilUI/textDescribe: Test Game", run.Out);
        Assert.Contains("[sdk] open promotion 7 from ad position 208", run.Err);
        Assert.EndsWith("> show LTAdDetilUI\n> quit\nquit\n", run.Out);
        Assert.Equal(File.ReadAllBytes(icon), File.ReadAllBytes(Assert.Single(Directory.GetFiles(Path.Combine(dir, "ImageCache")))));
        File.Delete(icon); // next time the icon comes from the cache
        Assert.Contains("LTAdButton/OnClick/title: Test Game", ExampleRun.Play("wait 1; show LTAdButton; quit", dir, "--promotion " + promotion).Out);
        ExampleRun none = ExampleRun.Play("click LTAdMoreButton/OnClick; show alertTipParent; quit");
        Assert.Contains("AlertTip/tipText: Please check \\n the internet connection！", none.Out);
    }
}
