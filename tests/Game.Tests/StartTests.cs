/*
 * Starts the game, waits one second and checks that the printed screen shows the version.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void LoginSceneStartsAndShowsTheVersion()
    {
        using (Play play = new Play())
        {
            string screen = play.Run("wait 1", "show");
            Assert.Contains("Ver 2.7", screen);
        }
    }
}
