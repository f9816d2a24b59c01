/*
 * Tests the guest screens: adding a guest posts it to the test server and puts it first in the
 * customer list, while a guest without a mobile shows the server's error text.
 */
using com.sytelor;
using Xunit;

public class CustomerTests
{
    /// <summary>
    /// Makes the demo account official on the server and asserts that it worked, then logs in,
    /// waits a second, opens the add-guest form and fills it in without submitting.
    /// </summary>
    static void OpenAddGuest(TestApp app, string name, string mobile)
    {
        Assert.True(app.Server.MakeOfficial("demo"));
        app.Login();
        app.Wait(1f);
        app.Click("HomeView/_myClient");
        app.Click("CustomerView/_add");
        app.Type("AddGuestView/_name", name);
        app.Type("AddGuestView/_phoneNum", mobile);
    }

    [Fact]
    public void AddedGuestIsPostedAndListedFirst()
    {
        using (TestApp app = new TestApp())
        {
            OpenAddGuest(app, "Wang Fang", "13900000003");
            // Before the submit Item0 holds an existing guest; afterwards the new guest is Item0
            // and Han Meimei has moved down to Item2.
            Assert.Equal("Li Lei  13900000001", app.Text("CustomerView/_guestList/Item0"));
            app.Click("AddGuestView/_sex_girl");
            app.Click("AddGuestView/_submit");
            Assert.Null(ShowroomScene.Find("AddGuestView"));
            Assert.Equal("Wang Fang  13900000003", app.Text("CustomerView/_guestList/Item0"));
            Assert.Equal("Han Meimei  13900000002", app.Text("CustomerView/_guestList/Item2"));

            GuestItemModel saved = null;
            // The callback fires during the frames that follow, so saved is checked only after
            // app.Frames().
            ModelInfo.GetGuest(kv => saved = kv.Value.list.Find(g => g.guest_name == "Wang Fang"), true);
            app.Frames();
            Assert.Equal("13900000003", saved.guest_mobile);
            Assert.False(saved.IsMale());

            app.Click("CustomerView/_back");
            Assert.True(app.IsShown("HomeView"));
            Assert.Null(ShowroomScene.Find("CustomerView"));
        }
    }

    [Fact]
    public void GuestWithoutAMobileShowsTheServersErrorAndCloseLeaves()
    {
        using (TestApp app = new TestApp())
        {
            OpenAddGuest(app, "Wang Fang", "");
            app.Click("AddGuestView/_submit");
            Assert.Equal("missing field: guest_mobile", app.Text("AddGuestView/_waringText"));
            // No third row appears, so the rejected guest was not added to the list.
            Assert.Null(ShowroomScene.Find("CustomerView/_guestList/Item2"));

            app.Click("AddGuestView/_close");
            app.Wait(1.5f);
            Assert.Null(ShowroomScene.Find("AddGuestView"));
        }
    }
}
