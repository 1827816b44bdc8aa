using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheMainScreenAndTheBanner()
        {
            using (var game = new Session())
            {
                Assert.Contains("banner 320x50 Bottom loaded", game.Log());
                Assert.Equal("screen: UIMain\nclick: BtnStart", game.Run("show"));
            }
        }
    }
}
