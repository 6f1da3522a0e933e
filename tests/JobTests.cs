using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>One short run of the example per job, checked on what it prints.</summary>
public class JobTests
{
    [Fact]
    public void J1_FirstRunSeedsAndOpensSignIn()
    {
        ExampleRun first = ExampleRun.Play("show; quit");
        Assert.Contains("mainMenu/OnEndLessModeClick: button interactable", first.Out);
        Assert.Contains("Day1/OnSignClick: button interactable", first.Out);
        Assert.Equal(6, Regex.Matches(first.Out, @"Day\d/OnSignClick: button disabled").Count);
        Assert.Contains("[audio] bgAudioSource: bgm", first.Err);
        Assert.Contains("int 0Hero=1", first.Prefs);
        Assert.Contains("string 3Wind Cut=3", first.Prefs);
        // The second run keeps what the first seeded and was changed since.
        File.WriteAllText(Path.Combine(first.DataDir, "PlayerPrefs.txt"), first.Prefs.Replace("string 3Wind Cut=3", "string 3Wind Cut=7"));
        ExampleRun second = ExampleRun.Play("quit", first.DataDir);
        Assert.DoesNotContain("Error", second.Err);
        Assert.Contains("string 3Wind Cut=7", second.Prefs);
    }
}
