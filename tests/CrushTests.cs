using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CrushTests {
    [Fact]
    public void NewPlayerCrushesAnItem() {
        Host host = new Host(null, new StringWriter());
        host.Execute("press ClickPlayButton");
        host.Execute("press ChooseItem 0");
        host.Execute("hold 6");
        Assert.False(host.game.gameOn);
    }
}
