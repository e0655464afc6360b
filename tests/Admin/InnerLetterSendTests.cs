/*
 * Seeds three members and builds the letter page with its form controls set by reflection. It then
 * invokes the page's private submit as a click would. The letter goes to member and member2 as
 * named receivers. InnerLetterCollection must then show it to each of them and show nothing to
 * member3.
 */
using System;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Site.Service;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// The back office's letter dialog (/Admin/Edit/InnerLetterSend.aspx) sends to members named in
    /// its receiver box; a member's letters (InnerLetterCollection) are the rows whose
    /// ReceiveUserIds hold the member's id.
    /// </summary>
    public class InnerLetterSendTests
    {
        /// <summary>
        /// This empty subclass gives a concrete page to fill.
        /// </summary>
        private class LetterPage : InnerLetterSend1
        {
        }

        /// <summary>
        /// Sets a private field of InnerLetterSend1 by name. A wrong name makes GetField return
        /// null, and the SetValue call then throws.
        /// </summary>
        private static void Set(Page page, string field, Control control)
        {
            typeof(InnerLetterSend1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, control);
        }

        [Fact]
        public void ALetterToNamedMembersIsAmongTheirLetters()
        {
            AddUserGroupTests.SchemaTables("F8_InnerLetter", "T_Users");
            NavigateDatabase.Execute("insert into T_Tables (Id, Name, AliasName) values (20, 'T_Users', '会员');"
                + "insert into T_Users (Id, Name) values (1, 'member'), (2, 'member2'), (3, 'member3')");

            LetterPage page = new LetterPage();
            HttpContext context = SolteVex.Tests.Ajax.FakeRequest.Create("Admin/Edit/InnerLetterSend.aspx", "", "");
            context.Handler = page;
            // Only the HttpContext field is set here, unlike the request and response fields.
            foreach (FieldInfo f in typeof(Page).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (f.FieldType == typeof(HttpContext)) f.SetValue(page, context);
            }
            DropDownList to = new DropDownList();
            to.Items.Add("所有会员");
            to.Items.Add("指定会员");
            // Index 1 selects 指定会员, so only the names in the receiver box get the letter.
            to.SelectedIndex = 1;
            Set(page, "selectUsers", to);
            // The names are comma-separated and match T_Users.Name of members 1 and 2.
            Set(page, "receiver", new TextBox { Text = "member,member2" });
            Set(page, "title", new TextBox { Text = "发货通知" });
            Set(page, "msgContent", new HtmlTextArea { Value = "您的订单已发货" });
            Set(page, "receiveType", new HtmlInputHidden { Value = "1" });
            Set(page, "saveIds", new HtmlInputHidden());
            typeof(InnerLetterSend1).GetMethod("submit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { page, EventArgs.Empty });

            string erMsg;
            // Assert.Single returns the member's only letter, so its Title can be compared.
            Assert.Equal("发货通知", Assert.Single(InnerLetterCollection.Create(User.Create(2)).ChildrensByObject("", "", 0, 0, out erMsg)).Title);
            Assert.Single(InnerLetterCollection.Create(User.Create(1)).ChildrensByObject("", "", 0, 0, out erMsg));
            // member3 was not named, so its list is empty.
            Assert.Empty(InnerLetterCollection.Create(User.Create(3)).ChildrensByObject("", "", 0, 0, out erMsg));
        }
    }
}
