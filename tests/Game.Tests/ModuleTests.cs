using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ModuleTests : Play
{
    [Fact]
    public void TimerReportsProgressEachFrameAndCompletesAtTheEnd()
    {
        var progress = new List<float>();
        int completed = 0;
        Timer timer = Timer.createTimer("Timer");
        timer.startTiming(1, () => completed++, progress.Add, true, false, true);
        Wait(0.5f);
        Assert.Equal(0, completed);
        Assert.InRange(progress[progress.Count - 1], 0.45f, 0.51f);
        Wait(1);
        Assert.Equal(1, completed);
        Assert.Equal(1f, progress[progress.Count - 1]);
        Assert.True(timer == null);
    }
}
