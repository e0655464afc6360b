/*
 * Checks the front-end form controls' Submit against the site database that the constructor
 * rebuilds from build/site-schema.sql and build/site-seed.sql; xUnit makes a new instance for each
 * test, so each test starts on a fresh file. NewPage builds a fake posted-back request and a Page
 * bound to it. Each test then adds a postback control, whose attribute values are the control's
 * settings in order, and inputs whose ids start with the control's tag. It runs the control's
 * Submit through Create(_Page, 1, Tag).Run() and reads the written rows back with SQL. Dispose
 * releases pooled connections before deleting the file.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Cache;
using SolteVex.Site.Control;
using SolteVex.Site.Service;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using SolteVex.Web.UI.WebControls;
using Xunit;

namespace SolteVex.Tests.SiteControl
{
    /// <summary>
    /// The front-end forms whose Submit writes (EIMS_C_63 the member's profile, EIMS_C_1 the message
    /// board, EIMS_C_27 the job application, EIMS_C_40021 the file link), each on a page the test
    /// builds with the ids and attributes that the site's page (Member/Profile.aspx,
    /// Message/index.aspx, Job/Apply.aspx, Download/Upload.aspx) gives it, posted back and run
    /// through the control's own Submit, on the site database that build/web.sh makes
    /// (build/site-schema.sql and build/site-seed.sql). The file is removed afterwards, so the
    /// other tests lay out their own tables again.
    /// </summary>
    public class FormSubmitTests : IDisposable
    {
        /// <summary>
        /// Replaced by each NewPage call; the helpers always add to the current _Form, so a test
        /// that calls NewPage must do so before adding any controls.
        /// </summary>
        private Page _Page;
        private HtmlForm _Form;

        public FormSubmitTests()
        {
            // The database must exist before NewPage, which opens a request the controls later
            // write through.
            SiteSeedTests.CreateSiteDatabase();
            NewPage();
        }

        /// <summary>A page posted back (a new request) with its form, as the site's page makes it.</summary>
        private void NewPage(string query = "")
        {
            HttpContext context = FakeRequest.Create("Form.aspx", query, "a=1");
            _Page = new Page();
            _Form = new HtmlForm();
            // The request the page serves.
            foreach (FieldInfo f in typeof(Page).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                // Sets every non-public instance field of Page typed HttpContext or HttpRequest,
                // so the page reads this fake request.
                if (f.FieldType == typeof(HttpContext)) f.SetValue(_Page, context);
                else if (f.FieldType == typeof(HttpRequest)) f.SetValue(_Page, context.Request);
            }
            _Page.Controls.Add(_Form);
            // The form is added to the page before it is registered.
            SignUpTests.RegisterForm(_Page, _Form);
        }

        public void Dispose()
        {
            // Pooled connections could still hold the file open, and the delete could then fail.
            SQLiteConnection.ClearAllPools();
            File.Delete(NavigateDatabase.File);
        }

        /// <summary>
        /// Each value becomes one AttributeItem in the order given; null values are kept as items,
        /// so the positions of the settings after them do not shift.
        /// </summary>
        private CyteNex_IsPostBack PostBack(string id, params string[] values)
        {
            CyteNex_IsPostBack postBack = new CyteNex_IsPostBack() { ID = id };
            foreach (string value in values)
            {
                postBack.AttributeList.Add(new AttributeItem() { Value = value });
            }
            _Form.Controls.Add(postBack);
            return postBack;
        }

        /// <summary>
        /// Adds the box straight to the form, not to any container div the test builds.
        /// </summary>
        private CyteNex_TextBox TextBox(string id, string bindField, string text)
        {
            CyteNex_TextBox box = new CyteNex_TextBox() { ID = id, BindField = bindField, Text = text };
            _Form.Controls.Add(box);
            return box;
        }

        [Fact]
        public void TheMemberSavesTheProfile()
        {
            // The member of the seed, signed in on this request.
            User member = User.Create(1);
            member.IsLogin = true;
            CacheRequest.Set("User.Current", member);

            const string Tag = "EIMS_C_63_1";
            // Ten settings for the profile control, two of them site paths.
            PostBack(Tag + "_IsPostBack", "", "/Login.aspx", "/Member/Profile.aspx", "", "0", "", "", "", "", "");
            HtmlGenericControl div = new HtmlGenericControl("div") { ID = Tag + "_DIV" };
            _Form.Controls.Add(div);
            div.Controls.Add(new HtmlInputText() { ID = Tag + "_Name", Value = "member" });
            div.Controls.Add(new HtmlInputHidden() { ID = "H" + Tag + "_Name", Value = "member" });
            div.Controls.Add(new CyteNex_TextBox() { ID = Tag + "_RealityName", BindField = "RealityName", Text = "张三" });
            div.Controls.Add(new CyteNex_TextBox() { ID = Tag + "_QQ", BindField = "QQ", Text = "10086" });
            // The mobile box has no BindField and sits outside the div, yet the assertion below
            // expects its value in T_Users.Mobile.
            TextBox(Tag + "_Mobile", null, "13900000001");

            EIMS_C_63_Submit.Create(_Page, 1, Tag).Run();

            // The member with Id 1 is expected to read "张三|10086|13900000001": the two bound boxes
            // in the div and the loose mobile box.
            Assert.Equal("张三|10086|13900000001", NavigateDatabase.Scalar("select RealityName || '|' || QQ || '|' || Mobile from T_Users where Id = @p0", 1));
        }

        [Fact]
        public void TheMemberSavesTheProfileWithANumberFieldLeftEmpty()
        {
            User member = User.Create(1);
            member.IsLogin = true;
            CacheRequest.Set("User.Current", member);

            const string Tag = "EIMS_C_63_1";
            PostBack(Tag + "_IsPostBack", "", "/Login.aspx", "/Member/Profile.aspx", "", "0", "", "", "", "", "");
            HtmlGenericControl div = new HtmlGenericControl("div") { ID = Tag + "_DIV" };
            _Form.Controls.Add(div);
            div.Controls.Add(new CyteNex_TextBox() { ID = Tag + "_RealityName", BindField = "RealityName", Text = "李四" });
            // An empty number field must not stop the save; the row reads "李四|0", so ProvinceId
            // ends as 0.
            div.Controls.Add(new CyteNex_TextBox() { ID = Tag + "_ProvinceId", BindField = "ProvinceId", Text = "" });

            EIMS_C_63_Submit.Create(_Page, 1, Tag).Run();

            Assert.Equal("李四|0", NavigateDatabase.Scalar("select RealityName || '|' || ProvinceId from T_Users where Id = @p0", 1));
        }

        [Fact]
        public void AMessageIsPostedOnTheBoard()
        {
            const string Tag = "EIMS_C_1_1";
            // Replaces the page the constructor made, so this test runs on its own request.
            NewPage();
            // The "10" in fourth place is the type id the second assertion looks for in
            // T_AdvisoryExtends.
            PostBack(Tag + "_IsPostBack", "false", "false", "false", "10", "", "提交留言成功", "提交留言失败", "请先登录", "", "#", "");
            _Form.Controls.Add(new CyteNex_Button() { ID = Tag + "_Submit", AttributeControlID = Tag + "_IsPostBack" });
            TextBox(Tag + "_AuthorName", "AuthorName", "李四");
            TextBox(Tag + "_Content", "Content", "第一条留言");
            EIMS_C_1_Submit.Create(_Page, 1, Tag).Run();

            Assert.Equal("李四:第一条留言", NavigateDatabase.Scalar("select group_concat(a.AuthorName || ':' || e.Content) from T_Advisorys a join T_AdvisoryExtends e on e.MasterId = a.Id"));
            Assert.Equal(1L, NavigateDatabase.Scalar("select count(*) from T_AdvisoryExtends where TypeId = @p0", 10));
        }

        [Fact]
        public void AMessageIsPostedWhenTheLoginSettingIsUnset()
        {
            const string Tag = "EIMS_C_1_1";
            NewPage();
            // The first setting is null where the previous test gives "false"; the message must
            // still be saved.
            PostBack(Tag + "_IsPostBack", null, "false", "false", "10", "", "提交留言成功", "提交留言失败", "请先登录", "", "#", "");
            // The container's id is the tag followed directly by "Panel", with no underscore.
            HtmlGenericControl panel = new HtmlGenericControl("div") { ID = Tag + "Panel" };
            _Form.Controls.Add(panel);
            panel.Controls.Add(new CyteNex_TextBox() { ID = Tag + "_AuthorName", BindField = "AuthorName", Text = "王五" });
            EIMS_C_1_Submit.Create(_Page, 1, Tag).Run();

            Assert.Equal(1L, NavigateDatabase.Scalar("select count(*) from T_Advisorys where AuthorName = @p0", "王五"));
        }

        [Fact]
        public void AnAdvisoryIsSavedUnderTheTypeChosenInTheForm()
        {
            const string Tag = "EIMS_C_10002_1";
            NewPage();
            // The trailing settings are "1", but the row is expected under type 10, the value
            // chosen in the drop-down.
            PostBack(Tag + "_IsPostBack", "false", "/Login.aspx", "false", "/Advisory/Form.aspx", "1", "1");
            HtmlGenericControl main = new HtmlGenericControl("div") { ID = Tag + "_Main" };
            _Form.Controls.Add(main);
            main.Controls.Add(new CyteNex_TextBox() { ID = Tag + "_AuthorName", BindField = "AuthorName", Text = "钱七" });
            CyteNex_DropDownList type = new CyteNex_DropDownList() { ID = Tag + "_Type", BindField = "TypeId" };
            type.Items.Add(new System.Web.UI.WebControls.ListItem("产品咨询", "1"));
            type.Items.Add(new System.Web.UI.WebControls.ListItem("留言管理", "10"));
            type.SelectedValue = "10";
            main.Controls.Add(type);
            EIMS_C_10002_Submit.Create(_Page, 1, Tag).Run();

            Assert.Equal(1L, NavigateDatabase.Scalar("select count(*) from T_Advisorys a join T_AdvisoryExtends e on e.MasterId = a.Id where a.AuthorName = @p0 and e.TypeId = @p1", "钱七", 10));
        }

        [Fact]
        public void AJobApplicationIsSent()
        {
            const string Tag = "EIMS_C_27_1";
            // The "10" in fourth place is the type id expected on the T_ResumeExtends row.
            PostBack(Tag + "_IsPostBack", "false", "", "", "10", "#", "false");
            _Form.Controls.Add(new CyteNex_Button() { ID = Tag + "_Submit", AttributeControlID = Tag + "_IsPostBack" });
            // None of these boxes has a BindField; the job name "销售" is expected in
            // T_Resumes.JobId.
            TextBox(Tag + "_Job", null, "销售");
            TextBox(Tag + "_Name", null, "赵六");
            TextBox(Tag + "_Work", null, "三年销售");
            TextBox(Tag + "_Email", null, "zhao@example.com");

            EIMS_C_27_Submit.Create(_Page, 1, Tag).Run();

            Assert.Equal("赵六|销售|zhao@example.com", NavigateDatabase.Scalar("select Name || '|' || JobId || '|' || Email from T_Resumes"));
            Assert.Equal("三年销售", NavigateDatabase.Scalar("select WorkEx from T_ResumeExtends where TypeId = @p0", 10));
        }

        [Fact]
        public void AJobApplicationWithoutASexChosenIsSent()
        {
            const string Tag = "EIMS_C_27_1";
            PostBack(Tag + "_IsPostBack", "false", "", "", "10", "#", "false");
            _Form.Controls.Add(new CyteNex_Button() { ID = Tag + "_Submit", AttributeControlID = Tag + "_IsPostBack" });
            TextBox(Tag + "_Name", null, "钱七");
            // No item is selected, so the application must still be saved; ifnull in the check
            // turns a null Sex into an empty string.
            System.Web.UI.WebControls.RadioButtonList sex = new System.Web.UI.WebControls.RadioButtonList() { ID = Tag + "_Sex" };
            sex.Items.Add("男");
            sex.Items.Add("女");
            _Form.Controls.Add(sex);

            EIMS_C_27_Submit.Create(_Page, 1, Tag).Run();

            Assert.Equal("钱七|", NavigateDatabase.Scalar("select Name || '|' || ifnull(Sex, '') from T_Resumes"));
        }

        [Fact]
        public void AnOrderOfANegativeCountIsRefused()
        {
            // Appointment/index.aspx opened for product 11 (stock 100), with the stock kept by the order.
            const string Tag = "EIMS_C_2_1";
            // The stock is set to a known 100, so an unchanged stock shows the order was refused.
            NavigateDatabase.Execute("update T_Products set Quantity = 100 where Id = @p0", 11);
            // The query string names product 11 as the page's id.
            NewPage("id=11");
            // This control's postback input ends in "_IPBonLoad" rather than "_IsPostBack".
            PostBack(Tag + "_IPBonLoad", "YY", "#", "0", "-1", "10", "0", "#", "true", "Quantity", "false", "", "false", "", "");
            // A count of -3 would raise the stock to 103 if it were subtracted.
            _Form.Controls.Add(new System.Web.UI.WebControls.TextBox() { ID = Tag + "_num", Text = "-3" });
            _Form.Controls.Add(new System.Web.UI.WebControls.TextBox() { ID = Tag + "_ordernum", Text = "YY-20240101000000" });

            EIMS_C_2_Submit.Create(_Page, 1, Tag).Run();

            // Expected "100|0": the stock is unchanged and T_OrderDetails has no rows.
            Assert.Equal("100|0", NavigateDatabase.Scalar("select Quantity || '|' || (select count(*) from T_OrderDetails) from T_Products where Id = @p0", 11));
        }

        [Fact]
        public void AFileIsEnteredForDownload()
        {
            const string Tag = "EIMS_C_40021_1";
            NewPage();
            // The "1" is the type id expected on the T_FileExtends row.
            PostBack(Tag + "_IsPostBack", "/Private/upload/", "1");
            _Form.Controls.Add(new System.Web.UI.WebControls.TextBox() { ID = Tag + "_DownTitle", Text = "资料一" });
            _Form.Controls.Add(new HtmlInputHidden() { ID = Tag + "_FilePath", Value = "/Private/upload/a.txt" });
            EIMS_C_40021_Submit.Create(_Page, 1, Tag).Run();

            Assert.Equal("资料一:/Private/upload/a.txt", NavigateDatabase.Scalar("select group_concat(Name || ':' || FileUrl) from T_Files"));
            // DeviceType is compared with the text '1'.
            Assert.Equal(1L, NavigateDatabase.Scalar("select count(*) from T_FileExtends where TypeId = @p0 and DeviceType = '1'", 1));
        }
    }
}
