/*
 * Checks that a freshly reset game shows the lab front page with no overlay or tutorial, shows the
 * wallet, and runs in simulator mode.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void Boot_ShowsLabFrontAndTheWallet()
    {
        Player player = TestGame.Reset();

        string screen = player.Screen();

        Assert.Same(LabFront.s_Instance, TestGame.Manager().GetPage());
        Assert.StartsWith("page: LabFront  overlay: -  tutorial: -", screen);
        Assert.Contains("wallet: ", screen);
        Assert.True(GameMaster.s_Instance.GetSimulatorMode());
    }
}
