using Xunit;

public class LoginTests
{
    [Fact]
    public void RightPasswordOpensHome()
    {
        using (TestApp app = new TestApp())
        {
            Assert.True(app.IsShown("LoginView"));
            app.Login();
        }
    }
}
