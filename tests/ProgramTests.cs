using UnityEngine;
using Xunit;

/// <summary>
/// The start: typed commands play the example's scene.
/// </summary>
public class ProgramTests
{
    // Jobs 1, 7, 16 as a user types them: start, wave 1 comes, chat; an unknown command gets the usage.
    [Fact]
    public void TypedCommandsPlayTheGame()
    {
        PlayerPrefs.DeleteAll();
        string output = Play.Output(() =>
        {
            Program program = Program.Start();
            foreach (string line in new[] { "Space", "wait 430", "Return", "wait 30", "type hi", "jump" })
                program.Run(line);
        });
        Assert.Contains("screen: start screen hidden | Score: 0 | Lives: 3 / 3 | health 1.00", output);
        Assert.Matches(@"world: player \(0.00, 1.00, 0.00\) \| enemies \(.+\) \(.+\) \| camera", output);
        Assert.Contains("chat: Player 1: hi", output);
        Assert.Contains(Program.Usage, output);
    }
}
