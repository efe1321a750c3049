/*
 * Checks the two ways into the game: a first-time player, starting in the Loader scene, opens the
 * OKUL puzzle with the tutorial and 200 coins, while a returning player at index 4 gets the
 * welcome screen and then plays İSTANBUL 5 without the tutorial.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstTimePlayerOpensTheFirstPuzzle()
    {
        // The slider is read twice, and the 0.67 check applies to the text that After returns for
        // "show slider".
        string output = Game.Run(Game.NewData(), "show slider\nwait 2.54\nshow slider\nwait 2\nshow glg\nshow ShopButton\nshow LetterContainer\nshow TutorialController\n", "Loader");
        Assert.Contains("value=0.67", Game.After(output, "show slider"));
        Assert.Contains("| _ _ _ _ |", Game.After(output, "show glg"));
        Assert.Contains("\"200\"", Game.After(output, "show ShopButton"));
        Assert.Contains("\"K\"", Game.After(output, "show LetterContainer"));
        Assert.Contains("OKUL", Game.After(output, "show TutorialController"));
    }

    [Fact]
    public void ReturningPlayerSeesTheWelcomeScreenAndPlaysOn()
    {
        string data = Game.NewData();
        // CurrentPuzzleIndex 4 is expected to open as İSTANBUL 5, one higher than the index.
        Game.SetPrefs(data, "{\"HighestPuzzleIndex\":4,\"CurrentPuzzleIndex\":4,\"isTimeToOpenDailyInformPanel\":1}");
        string output = Game.Run(data, "wait 3\nshow WellcomeScreen\nclick PlayButtonInMainScreen\nwait 3\nshow LevelNameText\nshow glg\n");
        string welcome = Game.After(output, "show WellcomeScreen");
        foreach (var button in new[] { "PlayButtonInMainScreen \"OYNA\" [button]", "DailyPuzzleButtonInMainScreen", "PassportButton", "ShopButtonInWelcomeScreen", "ScoreTextInMainScreen" })
            Assert.Contains(button, welcome);
        // The search starts at the first "> wait 3", so tutorial text printed before play begins
        // is ignored. If that command were missing, IndexOf would return -1 and Substring would
        // throw.
        Assert.DoesNotContain("TutorialController", output.Substring(output.IndexOf("> wait 3")));
        Assert.Contains("İSTANBUL 5", Game.After(output, "show LevelNameText"));
        Assert.Contains("| _ _ _ _ |", Game.After(output, "show glg"));
    }
}
