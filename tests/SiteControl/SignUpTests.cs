using System.Reflection;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Control;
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
        private const string Tag = "EIMS_C_40001_1";

        private readonly Page _Page = new Page();
        private readonly HtmlForm _Form = new HtmlForm();

        public SignUpTests()
        {
            FakeRequest.Create("EIMS_C_40001.aspx", "", "a=1");
            _Page.Controls.Add(_Form);
            // What the form does for its page when the page starts: it becomes the page's Form.
            MethodInfo register = typeof(Page).GetMethod("RegisterForm", BindingFlags.Instance | BindingFlags.NonPublic);
            if (register != null)
            {
                register.Invoke(_Page, new object[] { _Form });
            }
            else
            {
                typeof(Page).GetField("_form", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_Page, _Form);
            }

            CyteNex_IsPostBack postBack = new CyteNex_IsPostBack();
            postBack.ID = Tag + "_IsPostBack";
            AttributeItem redirect = new AttributeItem();
            redirect.Value = "/EIMS_C_40002.aspx";
            postBack.AttributeList.Add(redirect);
            _Form.Controls.Add(postBack);
            foreach (string input in new string[] { "_txtName", "_txtpwd", "_txtpwdtrue", "_inCheckCode" })
            {
                _Form.Controls.Add(new HtmlInputText() { ID = Tag + input });
            }
            foreach (string tip in new string[] { "_Tip", "_pwdTip", "_pwdTips", "_checkCodeTip" })
            {
                _Form.Controls.Add(new HtmlGenericControl("span") { ID = Tag + tip });
            }
        }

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
            Assert.Equal("||两次输入的密码不一致，请重新输入！", Run("member01", "secret1", "secret2"));
        }
    }
}
