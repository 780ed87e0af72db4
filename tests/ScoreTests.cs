using UnityEngine;
using Xunit;

public class ScoreTests : Scene
{
    [Fact]
    public void M10_Timer_counts_frame_seconds_only_while_canCount()
    {
        var score = Add<Score>(Make("Saving", "Saving"), s => s.canCount = true);
        Run(1.5f, 0.05f);
        Assert.Equal(1.5f, score.seconds, 3);
        score.canCount = false;
        Run(1f);
        Assert.Equal(1.5f, score.seconds, 3);
    }
}
