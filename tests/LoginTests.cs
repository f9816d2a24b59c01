/*
 * Tests the login view in three ways. A wrong password is followed by the right one, and an
 * unreachable server is followed by a retry. A final test checks whether the account and password
 * are filled back into the form after a restart. LogIn types the account and password and presses
 * the login button.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LoginTests
{
    static void LogIn(TestApp app, string password)
    {
        app.Type("LoginView/_Accout", "demo");
        app.Type("LoginView/_Password", password);
        app.Click("LoginView/_LoginBtn");
    }

    [Fact]
    public void WrongPasswordShowsTheServersErrorAndTheRightOneOpensHome()
    {
        using (TestApp app = new TestApp())
        {
            // A wrong password shows the server's message in the error group, and home stays
            // hidden.
            LogIn(app, "654321");
            Assert.True(app.IsShown("LoginView/_errowGroup"));
            Assert.Equal("wrong account or password", app.Text("LoginView/_errowText"));
            Assert.False(app.IsShown("HomeView"));

            LogIn(app, "123456");
            Assert.True(app.IsShown("HomeView"));
            // A successful login removes the login view from the scene entirely.
            Assert.Null(ShowroomScene.Find("LoginView"));
        }
    }

    [Fact]
    public void UnreachableServerShowsTheNetworkErrorAndALaterTryLogsIn()
    {
        using (TestApp app = new TestApp())
        {
            // With the server stopped, the login shows a non-empty error, hides the loading
            // overlay and stays on the login view.
            app.Server.Stop();
            LogIn(app, "123456");
            Assert.False(string.IsNullOrEmpty(app.Text("LoginView/_errowText")));
            Assert.False(app.IsShown("Loading"));
            Assert.False(app.IsShown("HomeView"));

            // Restarts the server on the same port with the same data folder, so the app's base
            // URL reaches it again. The form still holds the typed values, so a single click logs
            // in.
            app.Server.Start(new Uri(app.Server.BaseUrl).Port, Path.Combine(AppContext.BaseDirectory, "data"));
            app.Click("LoginView/_LoginBtn");
            Assert.True(app.IsShown("HomeView"));
        }
    }

    [Theory]
    [InlineData(true, "123456")]
    [InlineData(false, "")]
    public void SavedAccountFillsTheFormAtTheNextStart(bool remember, string password)
    {
        using (TestApp app = new TestApp())
        {
            // The remember toggle decides whether the password is kept. With it off, the account
            // name still comes back but the password is empty.
            app.Get<UIToggle>("LoginView/_RememberPassword").value = remember;
            app.Login();

            // Host.Reset followed by ShowroomScene.Build starts the app over, so the form can only
            // be filled from what was saved at login.
            Host.Reset();
            ShowroomScene.Build();
            app.Frames();
            Assert.Equal("demo", app.Get<UIInput>("LoginView/_Accout").value);
            Assert.Equal(password, app.Get<UIInput>("LoginView/_Password").value);
            Assert.Equal(remember, app.Get<UIToggle>("LoginView/_RememberPassword").value);
        }
    }
}
