using Xunit;

public class StartTests
{
    [Fact]
    public void FirstTimePlayerOpensTheFirstPuzzle()
    {
        string output = Game.Run(Game.NewData(), "wait 4\nshow glg\nshow ShopButton\nshow LetterContainer\nshow TutorialController\n", "Loader");
        Assert.Contains("| _ _ _ _ |", Game.After(output, "show glg"));
        Assert.Contains("\"200\"", Game.After(output, "show ShopButton"));
        Assert.Contains("\"K\"", Game.After(output, "show LetterContainer"));
        Assert.Contains("OKUL", Game.After(output, "show TutorialController"));
    }
}
