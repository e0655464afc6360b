using System;
using System.Reflection;
using System.Windows.Forms;
using SolteVex.Tests.MessageClient;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// The list of accounts the user created (UC_MyCreate_UserList), shown in the user settings or
    /// in the system settings; the list comes from the cloud server (the stand-in).
    /// </summary>
    public class UserListTests
    {
        public UserListTests()
        {
            CloudFixture.Start();
        }

        [Fact]
        public void CreateAccountInTheSystemSettingsShowsTheAddUserPageThere()
        {
            long loggedIn = PublicValue.currentLoginedUser.ID;
            PublicValue.currentLoginedUser.ID = 10001;
            FrmDeskSystemSetting settings = new FrmDeskSystemSetting(null);
            try
            {
                UC_MyCreate_UserList list = new UC_MyCreate_UserList(settings, null);

                typeof(UC_MyCreate_UserList).GetMethod("bt_CreateEIMSID_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { null, EventArgs.Empty });

                Control right = (Control)typeof(FrmDeskSystemSetting).GetField("panel_right", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(settings);
                Assert.IsType<UC_AddUser>(Assert.Single(right.Controls));
            }
            finally
            {
                settings.Dispose();
                PublicValue.currentLoginedUser.ID = loggedIn;
            }
        }
    }
}
