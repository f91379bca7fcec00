using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ClockTests
{
    [Fact]
    public void Job18_Clock_CountsFromStartAndStops()
    {
        Host.NewScene();
        TextMeshProUGUI text = new GameObject("ClockText").AddComponent<TextMeshProUGUI>();
        GameClock clock = Host.Fill(new GameObject("Clock").AddComponent<GameClock>(), "timertext", text);
        Host.Play();
        Host.Frame();

        // StartTimer counts its first frame at once, as it does when the countdown calls it.
        clock.StartTimer();
        Host.Frames(29);

        Assert.Equal("0.50", text.text);
        Assert.Equal(0.5f, clock.StopTimer(), 3);
        Host.Frames(30);
        Assert.Equal("0.50", text.text);
    }
}
