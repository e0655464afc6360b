/*
 * Builds a page whose registered form holds the sign-up control's postback marker, four text
 * inputs and four tip spans, then runs EIMS_C_40001_Submit on it and reads back what the tips say.
 * The four validation tests need no database or check code, because their input is refused before
 * either is used. The last test first creates the member tables, then gives each sign-up a page of
 * its own from WithCheckCode, which sets the check-code cookie and input. Run joins three tips
 * with "|", so the position of a message shows which tip took it.
 */
using System;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using SolteVex.Site.Control;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Ajax;
using SolteVex.Web.UI.WebControls;
using Xunit;

namespace SolteVex.Tests.SiteControl
{
    /// <summary>
    /// The member sign-up control (EIMS_C_40001, its Submit run) on a page the test builds with the
    /// control's inputs and tip fields, as the generated page holds them.
    /// </summary>
    public class SignUpTests
    {
        /// <summary>
        /// Prefix of every control ID on the page; Submit.Create gets the same Tag, and Input and
        /// Tip add their suffix to it.
        /// </summary>
        private const string Tag = "EIMS_C_40001_1";

        /// <summary>
        /// xUnit makes a new instance for each fact, so each test starts with a fresh page and
        /// form.
        /// </summary>
        private readonly Page _Page = new Page();
        private readonly HtmlForm _Form = new HtmlForm();

        /// <summary>What the form does for its page when the page starts: it becomes the page's Form.</summary>
        internal static void RegisterForm(Page page, HtmlForm form)
        {
            // Looks for Page's non-public RegisterForm; where it is missing, the private _form
            // field is set directly, so either way page.Form returns this form.
            MethodInfo register = typeof(Page).GetMethod("RegisterForm", BindingFlags.Instance | BindingFlags.NonPublic);
            if (register != null)
            {
                register.Invoke(page, new object[] { form });
            }
            else
            {
                typeof(Page).GetField("_form", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, form);
            }
        }

        /// <summary>
        /// xUnit needs a public parameterless constructor; it passes no cookies, which the
        /// validation tests rely on.
        /// </summary>
        public SignUpTests() : this(null)
        {
        }

        private SignUpTests(string cookies)
        {
            // The request is created before any control is added, with the cookies when
            // WithCheckCode supplies them.
            FakeRequest.Create("EIMS_C_40001.aspx", "", "a=1", cookies);
            _Page.Controls.Add(_Form);
            // Registered after it joins the page's Controls, as a form is when the page starts.
            RegisterForm(_Page, _Form);

            // The postback marker carries one attribute whose value is the page to go to after a
            // sign-up.
            CyteNex_IsPostBack postBack = new CyteNex_IsPostBack();
            postBack.ID = Tag + "_IsPostBack";
            AttributeItem redirect = new AttributeItem();
            redirect.Value = "/EIMS_C_40002.aspx";
            postBack.AttributeList.Add(redirect);
            _Form.Controls.Add(postBack);
            // Name, password, repeated password and check code, in the order Run and WithCheckCode
            // fill them.
            foreach (string input in new string[] { "_txtName", "_txtpwd", "_txtpwdtrue", "_inCheckCode" })
            {
                _Form.Controls.Add(new HtmlInputText() { ID = Tag + input });
            }
            // Run reads the first three tips; the check-code tip is read only by the sign-up test.
            foreach (string tip in new string[] { "_Tip", "_pwdTip", "_pwdTips", "_checkCodeTip" })
            {
                _Form.Controls.Add(new HtmlGenericControl("span") { ID = Tag + tip });
            }
        }

        /// <summary>
        /// The site's database with the member tables the sign-up reads and writes: users, their
        /// groups with a default one, the register rows of both, and the refusal text 10003.
        /// </summary>
        internal static void CreateDatabase()
        {
            // Tables are dropped and created again, so each call starts with no users. Language
            // row 10003 is deleted before it is inserted, so repeated calls leave a single copy.
            // Group 1 is the only group and is marked [Default].
            NavigateDatabase.Create();
            NavigateDatabase.Execute("drop table if exists T_Users; drop table if exists T_UserInUGroup; drop table if exists T_UserGroup;"
                + "create table T_UserGroup (Id integer primary key, Name varchar(50), ParentId integer, Integral integer, [Order] integer, Discount float,"
                + " BackUGroupId integer, [Default] boolean, DetailPage varchar(100), ShoppingMoney money, PriceField varchar(50), ImageUrl varchar(200), Description text);"
                + "insert into T_UserGroup (Id, Name, ParentId, [Default]) values (1, '普通会员', 0, 1);"
                + "insert into T_Tables (Id, Name, AliasName) values (20, 'T_Users', '会员');"
                + "insert into T_Tables (Id, Name, AliasName) values (67, 'T_UserGroup', '会员组');"
                + "create table if not exists F8_Language (Id integer primary key autoincrement, Number integer, [Group] nvarchar(50), IsCustom integer, CH nvarchar(200), EN nvarchar(200));"
                + "delete from F8_Language where Number = 10003;"
                + "insert into F8_Language (Number, [Group], IsCustom, CH, EN) values (10003, '会员', 0, '该账户名已被注册', 'The name is taken');"
                + "create table T_Users (Id integer primary key autoincrement, [DateTime] timestamp, Name varchar(50), RealityName varchar(50), BirthDay timestamp,"
                + " QQ varchar(20), PostCode varchar(10), Password varchar(50), Address varchar(200), AutoLevelGroup boolean, Balance money, Email varchar(50),"
                + " IsEmailValided boolean, FreezeMoney money, Image varchar(200), Integral integer, isCanLogin boolean, LastLoginIp varchar(50), LastLoginTime timestamp,"
                + " LoginCount integer, Telephone varchar(20), Mobile varchar(20), IsMobileValided boolean, Sex varchar(4), TypeId integer, QQKey varchar(50),"
                + " SinaKey varchar(50), AlipayKey varchar(50), ProvinceId integer, CityId integer, AreaId integer, PayPassword varchar(50), ShoppingSumMoney money,"
                + " RegistFrom varchar(20));"
                + "create table T_UserInUGroup (Id integer primary key autoincrement, UserId integer, GroupId integer);");
        }

        /// <summary>
        /// The page as the browser posts it back after the check-code image was shown: with the
        /// check-code cookie (the code given) the image set, and the code typed in. A code is good
        /// for one sign-up, so each sign-up comes with its own.
        /// </summary>
        private static SignUpTests WithCheckCode(string typed)
        {
            // A request without cookies comes first, because the cookie name is built from
            // CachePage.RequestUrlKey and the site id; the constructor then creates the request
            // again with that cookie.
            FakeRequest.Create("EIMS_C_40001.aspx", "", "a=1");
            string name = "Code" + CachePage.RequestUrlKey + SitePublicFunction.GetSiteId();
            // Same "code,time" format that CheckCodeTests' Issued encrypts; the current time keeps
            // the code inside its five-minute life.
            string code = new Shove._Security.Encrypt().EncryptString(typed + "," + DateTime.Now.ToString());
            // The encrypted text is URL-encoded so it survives as a single cookie value.
            SignUpTests test = new SignUpTests(name + "=" + HttpUtility.UrlEncode(code));
            test.Input("_inCheckCode").Value = typed;
            // Only pages from WithCheckCode get the check-code control.
            test._Form.Controls.Add(new CyteNex_CheckCode() { ID = Tag + "_CheckCode" });
            return test;
        }

        /// <summary>
        /// Fills the three inputs, runs Submit, and returns "_Tip|_pwdTips|_pwdTip". For example, a
        /// short password yields "|密码至少为6位！|", so its message is in the middle slot.
        /// </summary>
        private string Run(string name, string password, string repeat)
        {
            Input("_txtName").Value = name;
            Input("_txtpwd").Value = password;
            Input("_txtpwdtrue").Value = repeat;
            EIMS_C_40001_Submit.Create(_Page, 1, Tag).Run();
            return Tip("_Tip") + "|" + Tip("_pwdTips") + "|" + Tip("_pwdTip");
        }

        private HtmlInputText Input(string suffix)
        {
            // FindControl returns null for an unknown suffix, so the cast gives null.
            return (HtmlInputText)_Form.FindControl(Tag + suffix);
        }

        private string Tip(string suffix)
        {
            return ((HtmlGenericControl)_Form.FindControl(Tag + suffix)).InnerText;
        }

        [Fact]
        public void ANameShorterThanFourIsRefused()
        {
            Assert.Equal("账户名最少需要填写4位数！||", Run("abc", "secret1", "secret1"));
        }

        [Fact]
        public void AMobileNumberOfAnotherFormIsRefused()
        {
            // The name is eleven digits starting with 199, and it is refused with the
            // mobile-format message in _Tip.
            Assert.Equal("手机号格式不正确，请重新输入！||", Run("19912345678", "secret1", "secret1"));
        }

        [Fact]
        public void APasswordShorterThanSixIsRefused()
        {
            Assert.Equal("|密码至少为6位！|", Run("member01", "abc", "abc"));
        }

        [Fact]
        public void TheRepeatedPasswordMustMatch()
        {
            // A mismatched repeat lands in the third slot, _pwdTip, not in _pwdTips.
            Assert.Equal("||两次输入的密码不一致，请重新输入！", Run("member01", "secret1", "secret2"));
        }

        [Fact]
        public void ASignUpWritesTheUserAndASecondOfTheSameNameIsRefused()
        {
            // Must run before the sign-ups, since Submit writes to and checks T_Users.
            CreateDatabase();
            SignUpTests first = WithCheckCode("4321");
            // The check-code tip is appended to Run's result, so "||" means all four tips stayed
            // empty.
            Assert.Equal("||", first.Run("member01", "secret1", "secret1") + first.Tip("_checkCodeTip"));
            Assert.Equal(1L, NavigateDatabase.Scalar("select count(*) from T_Users where Name='member01'"));

            // Each sign-up gets its own code, because a code is accepted only once (see
            // CheckCodeTests).
            SignUpTests second = WithCheckCode("5678");
            // The refusal is language row 10003's CH text in _Tip, and the count stays at 1.
            Assert.Equal("该账户名已被注册||", second.Run("member01", "secret2", "secret2"));
            Assert.Equal(1L, NavigateDatabase.Scalar("select count(*) from T_Users where Name='member01'"));
        }
    }
}
