/*
 * Text box that adds designer properties for data binding, search metadata, input modes, input
 * limits and a prompt hint. The InputMode setter attaches a date-picker onclick or switches to
 * multi-line as soon as it is assigned. OnLoad clears echoed prompt text, registers the picker
 * script, applies password mode, wires Enter to a default button, and fills the text from the
 * logged-in user or redirects to login. Render adds the client-side limit and prompt handlers and
 * search attributes, then lets TextBox write the tag.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
namespace SolteVex.Web.UI.WebControls
{
    [ToolboxData("<{0}:CyteNex_TextBox runat=server></{0}:CyteNex_TextBox>")]
    public class CyteNex_TextBox : System.Web.UI.WebControls.TextBox
    {
        #region private fields

        private string _BindField = string.Empty;
        private string _DisplayName = string.Empty;
        private string _DefaultButton = string.Empty;
        private bool _DefaultBind = false;
        private bool _OnFocusShowDate = false;
        private string _DefaultField = string.Empty;
        string _DefaultLoginPage = string.Empty;
        /// <summary>
        /// Search field names, comma separated, written into a FoundField attribute in Render for a
        /// search control to read in the browser.
        /// </summary>
        string _FoundField = string.Empty;
        Enums.TextboxInputMode _InputMode;
        Enums.TextBoxInputLimit _InputLimit;
        /// <summary>
        /// Written as its integer value into the CompareWay attribute; defaults to 模糊比较.
        /// </summary>
        Enums.CompareWay _FoundCompareWay = Enums.CompareWay.模糊比较;
        /// <summary>
        /// Shown greyed when the box is empty; OnLoad treats a posted value equal to it as empty.
        /// </summary>
        string _PromptText = string.Empty;

        #endregion

        #region Public Property

        /// <summary>
        /// Hidden from the property grid because InputMode and OnLoad set the text mode.
        /// </summary>
        [Browsable(false)]
        public new TextBoxMode TextMode
        {
            get
            {
                return base.TextMode;
            }
            set
            {
                base.TextMode = value;
            }
        }

        /// <summary>
        /// 提交数据到表字段
        /// </summary>
        [Description("提交表单时,将数据提交到其对应的数据表的字段名"), Category("自定义属性")]
        [DisplayName("提交数据到表字段名")]
        [NotifyParentProperty(true)]
        public string BindField
        {
            get { return this._BindField; }
            set { this._BindField = value; }
        }

        [Description("发送邮件时此字段的名字/名称"), Category("自定义属性")]
        [DisplayName("发送邮件时此字段的名字/名称")]
        [NotifyParentProperty(true)]
        public string DisplayName
        {
            get { return this._DisplayName; }
            set { this._DisplayName = value; }
        }

        /// <summary>
        /// 默认按钮Id
        /// </summary>
        [Description("设置控件按回车时默认击发的按钮ID"), Category("自定义属性")]
        [DisplayName("默认按钮ID")]
        public virtual string DefaultButton
        {
            get { return _DefaultButton; }
            set { _DefaultButton = value; }
        }

        /// <summary>
        /// 默认数据是否绑定用户
        /// </summary>
        [Description("设置默认数据是否绑定登录用户相关信息"), Category("自定义属性")]
        [DisplayName("默认数据是否绑定登录用户")]
        public virtual bool DefaultBind
        {
            get { return _DefaultBind; }
            set { _DefaultBind = value; }
        }

        /// <summary>
        /// 焦点获得时显示日期
        /// </summary>
        [Description("设置控件获得焦点是显示日期"), Browsable(false)]
        [DisplayName("控件获得焦点时弹出日期"), Category("自定义属性")]
        public virtual bool OnFocusShowDate
        {
            // Setting true also forces InputMode to 日期输入, which adds the picker onclick; setting
            // false leaves InputMode as it was.
            set
            {
                _OnFocusShowDate = value;
                if (value)
                    this.InputMode = Enums.TextboxInputMode.日期输入;
            }
            get { return _OnFocusShowDate; }
        }

        /// <summary>
        /// 默认绑定表字段
        /// </summary>
        [Description("设置默认绑定登录用户信息的字段名"), Category("自定义属性")]
        [DisplayName("默认绑定表字段名")]
        public virtual string DefaultField
        {
            get { return _DefaultField; }
            set { _DefaultField = value; }
        }

        /// <summary>
        /// 默认登录页面
        /// </summary>
        [Description("设置登录页面"), Category("自定义属性")]
        [DisplayName("默认登录页面")]
        public virtual string DefaultLoginPage
        {
            get { return _DefaultLoginPage; }
            set { _DefaultLoginPage = value; }
        }

        /// <summary>
        /// 设置输入模式
        /// </summary>
        [Browsable(true), DisplayName("文本输入模式"), Description("文本框输入模式"), Category("自定义属性")]
        [NotifyParentProperty(true)]
        public Enums.TextboxInputMode InputMode
        {
            get { return _InputMode; }
            // The attributes are added when the value is assigned, so an onclick added for a date
            // mode stays if another mode is assigned later. 密码输入 is applied in OnLoad rather than
            // here.
            set
            {
                _InputMode = value;
                if (value == Enums.TextboxInputMode.日期输入)
                    this.Attributes.Add("onclick", "WdatePicker()");
                else if (value == Enums.TextboxInputMode.日期输入不带时间)
                    this.Attributes.Add("onclick", "WdatePicker({dateFmt:'yyyy-MM-dd'})");
                else if (value == Enums.TextboxInputMode.多行输入)
                    this.TextMode = TextBoxMode.MultiLine;
            }
        }

        /// <summary>
        /// 设置输入字符限制 
        /// </summary>
        [Description("设置本框只能输入内容的限制"), DisplayName("文本输入限制"), Category("自定义属性")]
        [NotifyParentProperty(true)]
        public virtual Enums.TextBoxInputLimit InputLimit
        {
            set
            {
                _InputLimit = value;
            }
            get { return _InputLimit; }
        }

        /// <summary>
        /// 搜索字段名
        /// </summary>
        [Description("设置搜索字段名,与搜索控件配合时使用,搜索多个字段以','隔开"), Category("自定义属性")]
        [DisplayName("搜索字段名")]
        public virtual string FoundField
        {
            get { return _FoundField; }
            set { _FoundField = value; }
        }

        /// <summary>
        /// 输入提示
        /// </summary>
        [Description("输入提示语,显示提示功能"), Category("自定义属性")]
        [DisplayName("输入提示语")]
        public virtual string PromptText
        {
            get { return _PromptText; }
            set { _PromptText = value; }
        }

        /// <summary>
        /// 搜索比较方式
        /// </summary>
        [Description("设置搜索比较方式"), Category("自定义属性")]
        [DisplayName("搜索比较方式")]
        public Enums.CompareWay FoundCompareWay
        {
            get { return _FoundCompareWay; }
            set { _FoundCompareWay = value; }
        }
        #endregion

        #region 事件
        protected override void OnLoad(EventArgs e)
        {
            // Render puts the prompt into Text when the box is empty, so a post back can return
            // the prompt itself, which is cleared here.
            if (this.Text == this.PromptText)
                this.Text = string.Empty;

            //时间控件
            if (this.InputMode == Enums.TextboxInputMode.日期输入 || this.InputMode == Enums.TextboxInputMode.日期输入不带时间)
            {
                // Both date modes need this script because their onclick calls WdatePicker.
                string timeScriptManagerCollection = "<script type=\"text/javascript\" src=\"/Admin/JScript/My97DatePicker/WdatePicker.js\"></script>";
                PublicFunction.RegisterScript(this.Page, timeScriptManagerCollection);
            }
            //密码控件
            else if (this.InputMode == Enums.TextboxInputMode.密码输入)
            {
                this.TextMode = TextBoxMode.Password;
            }
            //如果指定了按钮则添加
            if (!string.IsNullOrEmpty(this.DefaultButton))
            {
                // FindControl looks only within the form's naming container, so a button nested in
                // another naming container is not found and no handler is added.
                Control btn = this.Page.Form.FindControl(this.DefaultButton);
                if (btn != null)
                    this.Attributes.Add("onkeypress", "if (window.event.keyCode == 13) {document.getElementById('" + btn.ClientID + "').click();}");
            }

            //绑定用户
            if (this.DefaultBind)
            {
                // Runs on every load: a logged-in user's DefaultField value overwrites any posted
                // text, and an anonymous visitor is redirected, with true ending the response.
                User usr = User.Current();
                if (usr.IsLogin)
                {
                    this.Text = usr.GetPropertyToString(this.DefaultField);
                }
                else
                {
                    Page.Response.Redirect(this.DefaultLoginPage, true);
                }
            }
        }
        protected override void Render(HtmlTextWriter writer)
        {
            // In the designer nothing is rendered, not even the input tag.
            if (this.DesignMode)
                return;
            #region InputLimit
            string inputLimit = string.Empty;
            string inputPaste = string.Empty;
            string inputpress = string.Empty;

            // Both attributes are always written, even when FoundField is empty.
            this.Attributes.Add("FoundField", this.FoundField);
            this.Attributes.Add("CompareWay", ((int)this.FoundCompareWay).ToString());
            // Maps each limit to keyup, paste and keypress scripts. For example, the two-decimal
            // limit rejects keys other than digits and "." and, once the value ends in "." plus
            // two digits such as "3.14", rejects every further key.
            switch (this.InputLimit)
            {
                case Enums.TextBoxInputLimit.只能输入数字和小数点:
                    inputLimit = "if(isNaN(value))execCommand('undo')";
                    inputPaste = "if(isNaN(value))execCommand('undo')";
                    break;
                case Enums.TextBoxInputLimit.只能输入数字和小数点且最多两位小数:
                    inputpress = "if((event.keyCode<48 || event.keyCode>57) && event.keyCode!=46 || /\\.\\d\\d$/.test(value))event.returnValue=false";
                    break;
                case Enums.TextBoxInputLimit.只能输入数字且小数点不能:
                    inputLimit = "this.value=this.value.replace(/\\D/g,'')";
                    inputPaste = "this.value=this.value.replace(/\\D/g,'')";
                    break;
                case Enums.TextBoxInputLimit.只能输入英文字母和汉字:
                    inputLimit = "value=value.replace(/[\\d]/g,'') ";
                    inputPaste = "clipboardData.setData('text',clipboardData.getData('text').replace(/[\\d]/g,''))";
                    break;
                case Enums.TextBoxInputLimit.只能输入英文字母和数字:
                    inputLimit = "value=value.replace(/[^a-zA-Z\\d]/g,'')";
                    break;
            }
            // Only non-empty scripts become handlers, so InputLimit values not in the switch add
            // none.
            if (!string.IsNullOrEmpty(inputLimit))
                this.Attributes.Add("onKeyUp", inputLimit);
            if (!string.IsNullOrEmpty(inputPaste))
                this.Attributes.Add("onafterpaste", inputPaste);
            if (!string.IsNullOrEmpty(inputpress))
                this.Attributes.Add("onKeyPress", inputpress);

            #endregion
            #region PromptText
            // The prompt is stored as an attribute; focus clears it when the value still equals
            // it, and blur restores it in grey when the value is empty.
            if (!string.IsNullOrEmpty(PromptText))
            {
                this.Attributes.Add("PromptText", this.PromptText);
                this.Attributes.Add("onFocus", "if(this.value==this.getAttribute('PromptText')){this.value='';this.style.color='';}");
                this.Attributes.Add("onBlur", "if(IsNullOrEmpty(this.value)){this.value=this.getAttribute('PromptText');this.style.color='rgb(169, 169, 169)';}");
                // Only an empty box shows the prompt, so posted or bound text is never covered.
                if (string.IsNullOrEmpty(this.Text))
                {
                    this.Text = this.PromptText;
                    this.Style.Add("color", "rgb(169, 169, 169)");
                }
            }
            #endregion
            // TextBox writes no maxlength for a multi-line textarea, so it is added here before
            // base.Render, which places it on the tag.
            if (this.TextMode == TextBoxMode.MultiLine && this.MaxLength > 0)
                writer.AddAttribute("maxlength", this.MaxLength.ToString());
            base.Render(writer);
        }
        #endregion
    }
}
