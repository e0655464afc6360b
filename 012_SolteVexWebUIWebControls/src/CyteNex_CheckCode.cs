/*
 * Renders a captcha image and checks answers typed against it. On render it builds a random code,
 * or an arithmetic answer for the 数学运算问题 type, joined with the current time. It encrypts that
 * value, saves it in a cookie keyed by the request URL key, and points the image at
 * BuildImage.aspx with encrypted drawing settings. A click script asks the server for a fresh code
 * and swaps it into the image URL. Valid decrypts the cookie value, rejects it after five minutes,
 * compares the input, then uses the runtime cache so each code passes only once.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Drawing;

using Shove;
using Shove._Security;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using SolteVex.Site.Business;
using System.Web.SessionState;
using System.Web.Caching;
using SolteVex.Site.Cache;

namespace SolteVex.Web.UI.WebControls
{
    [ToolboxData("<{0}:CyteNex_CheckCode runat=server></{0}:CyteNex_CheckCode>")]
    [DefaultProperty("Charset")]
    public class CyteNex_CheckCode : System.Web.UI.WebControls.Image
    {
        private Enums.CharSet _Charset;
        private Enums.CheckCodeType _CheckType;
        /// <summary>
        /// Prefixed to "/BuildImage.aspx" in Render, so an empty value gives a root-relative image
        /// path.
        /// </summary>
        private string _SupportDir = string.Empty;
        private bool _isInterferenceBackgroup = true;
        private string _BindCheckBox = string.Empty;	//绑定的验证码文本框
        /// <summary>
        /// FontName and FontSize are only passed, encrypted, in the image URL for the drawing page
        /// to use.
        /// </summary>
        private string _FontName = "Arial";
        private int _FontSize = 10;

        public CyteNex_CheckCode()
        {
            // These go through the overriding Width and Height setters, so they are clamped
            // against whatever CheckType holds now, which is still its default value.
            this.Width = 60;
            this.Height = 30;
            this.ForeColor = Color.Blue;
            this.BackColor = Color.MistyRose;
            // A pointer cursor because clicking the image runs the refresh script attached in
            // Render.
            this.Style.Add("cursor", "pointer");
        }

        /// <summary>
        /// 自定义文件路径
        /// </summary>
        [Category("自定义属性")]
        [DisplayName("自定义图片路径")]
        [DefaultValue("")]
        [
        Editor(typeof(FolderNameEditor), typeof(UITypeEditor)),
        Description("设置自定义验证码的图片,自定义代码页面\"BuildImage.aspx\""),
        Bindable(true)
        ]
        public string SupportDir
        {
            get
            {
                return _SupportDir;
            }

            set
            {
                _SupportDir = value;
            }
        }

        [Bindable(true)]
        [Category("自定义属性")]
        [DisplayName("验证码字符集")]
        [DefaultValue(Enums.CharSet.All)]
        [Description("设置验证码字符集")]
        [Browsable(true)]
        public Enums.CharSet Charset
        {
            get
            {
                return this._Charset;
            }

            set
            {
                this._Charset = value;
            }
        }

        /// <summary>
        /// 背景干扰
        /// </summary>		
        [Category("自定义属性")]
        [Bindable(true)]
        [DefaultValue(true)]
        [Description("是否需要画背景干扰线？")]
        [DisplayName("添加背景干扰线")]
        public bool isInterferenceBackgroup
        {
            get
            {
                return _isInterferenceBackgroup;
            }
            set
            {
                _isInterferenceBackgroup = value;
            }
        }

        /// <summary>
        /// 字体颜色
        /// </summary>
        [DisplayName("字体颜色")]
        [Category("自定义属性")]
        [Description("设置字体颜色")]
        [Browsable(true)]
        public override System.Drawing.Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        /// <summary>
        /// 宽度,对比输入类型最小60,数学运算问题最小90
        /// </summary>
        [Category("自定义属性")]
        [DisplayName("宽度")]
        [Description("设置宽度,对比输入类型最小60,数学运算问题最小90")]
        [Browsable(true)]
        public override System.Web.UI.WebControls.Unit Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                // With 对比输入 a width of 50 becomes 60, while other types raise it to 90 and leave
                // 120 as 120; the (int) result converts back to a pixel Unit, so fractions and
                // other unit types are lost.
                if (this.CheckType == SolteVex.Web.UI.WebControls.Enums.CheckCodeType.对比输入)
                    base.Width = Math.Max(60, (int)value.Value);
                else
                    base.Width = Math.Max(90, (int)value.Value);
            }
        }

        /// <summary>
        /// 高度,对比输入类型最小30,数学运算问题最小40
        /// </summary>
        [DisplayName("高度")]
        [Description("设置高度,对比输入类型最小30,数学运算问题最小40")]
        [Category("自定义属性")]
        [Browsable(true)]
        public override System.Web.UI.WebControls.Unit Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                // Same clamp as Width: with 对比输入 a height of 20 becomes 30, other types raise it
                // to 40.
                if (this.CheckType == SolteVex.Web.UI.WebControls.Enums.CheckCodeType.对比输入)
                    base.Height = Math.Max(30, (int)value.Value);
                else
                    base.Height = Math.Max(40, (int)value.Value);
            }
        }

        /// <summary>
        /// 绑定验证码文本框ID
        /// </summary>
        [Category("自定义属性")]
        [DisplayName("绑定文本框ID")]
        [Description("设置与本控件关联输入验证码的文本框")]
        [NotifyParentProperty(true)]
        [Browsable(true)]
        public string BindCheckBox
        {
            get { return _BindCheckBox; }
            set { _BindCheckBox = value; }
        }

        /// <summary>
        /// 字体名称
        /// </summary>
        [DisplayName("字体名称")]
        [Browsable(false)]
        [Category("自定义属性")]
        [Description("设置验证码字体名称")]
        [NotifyParentProperty(true)]
        public string FontName
        {
            get { return _FontName; }
            set { _FontName = value; }
        }

        /// <summary>
        /// 字体大小
        /// </summary>
        [Browsable(false)]
        [Category("自定义属性")]
        [DisplayName("字体大小")]
        [Description("设置验证码的字体大小")]
        [NotifyParentProperty(true)]
        public int FontSize
        {
            get { return _FontSize; }
            set { _FontSize = value; }
        }

        /// <summary>
        /// 当前控件验证码
        /// </summary>
        [Category("自定义属性")]
        [Description("获取新的验证码，第一次页面使用")]
        [NotifyParentProperty(true)]
        [Browsable(false)]
        [DisplayName("验证码")]
        public string CheckCode
        {
            get
            {
                Encrypt encDes = new Encrypt();
                // Seed for the random code; it stays 0 if reading the last character of ClientID
                // throws.
                int sedNum = 0;
                try
                {
                    // The char converts to its code, so a ClientID ending in '1' gives a seed of
                    // 49.
                    sedNum = base.ClientID[base.ClientID.Length - 1];
                }
                catch { }
                string strNum = string.Empty;
                // The arithmetic type ignores Charset; the part after the comma is the current
                // time, which Valid later parses back to enforce the five-minute limit.
                if (this.CheckType == SolteVex.Web.UI.WebControls.Enums.CheckCodeType.数学运算问题)
                    strNum = PublicFunction.GetRandNum(sedNum) + "," + System.DateTime.Now.ToString();
                else
                    strNum = PublicFunction.GetRandNum(this.Charset, sedNum) + "," + System.DateTime.Now.ToString();

                // Only this encrypted string reaches the cookie and the image URL, and every read
                // of this property makes a new code.
                strNum = encDes.EncryptString(strNum);

                return strNum;
            }
            //第一次使用验证码使用(第一次使用验证码,先调用此属性获取随机验证码)
        }

        [NotifyParentProperty(true)]
        [Browsable(true)]
        [Category("自定义属性")]
        [DisplayName("验证码类型")]
        [Description("设置验证码类型,数学运算问题不支持属性'验证码字符集'")]
        public SolteVex.Web.UI.WebControls.Enums.CheckCodeType CheckType
        {
            get
            {
                return this._CheckType;
            }

            set
            {
                // The field is set first so the Width and Height setters below read the new type
                // when clamping.
                this._CheckType = value;
                if (this.CheckType == SolteVex.Web.UI.WebControls.Enums.CheckCodeType.对比输入)
                {
                    // Re-clamps the current size, so switching from 对比输入 to 数学运算问题 raises a 60 by
                    // 30 image to 90 by 40; switching back never shrinks it.
                    this.Width = Math.Max(60, (int)this.Width.Value);
                    this.Height = Math.Max(30, (int)this.Height.Value);
                }
                else
                {
                    this.Width = Math.Max(90, (int)this.Width.Value);
                    this.Height = Math.Max(40, (int)this.Height.Value);
                }
            }
        }

        /// <summary>
        /// 验证输入值是否合法,验证码登录
        /// </summary>
        /// <param name="input">验证的字符</param>
        /// <returns>0:验证码无效(过期或已用过);1:验证码正确;-1:验证失败</returns>
        public int Valid(string input)
        {
            // Reads the cookie under the same "Code" plus RequestUrlKey name that Render saved it
            // under.
            return Valid(input, SitePublicFunction.GetCookieParas("Code" + CachePage.RequestUrlKey, false));
        }

        public int Valid(string input, string Code)
        {
            int tryNum = 0;
            try
            {
                Encrypt encDes = new Encrypt();
                // The decrypted text splits into the answer at index 0 and the creation time at
                // index 1. Bad ciphertext, a missing part, an unparsable time or null input all
                // land in the catch and give -1.
                string[] strCode = encDes.UnEncryptString(Code).Split(new char[] { ',' });
                TimeSpan ts = System.DateTime.Now.Subtract(DateTime.Parse(strCode[1]));
                encDes = null;
                // Age is checked before the answer, so any input against an expired code returns
                // 0.
                if (ts.TotalMinutes > 5)
                    return 0;
                //数学运算题
                if (this.CheckType == SolteVex.Web.UI.WebControls.Enums.CheckCodeType.数学运算问题)
                {

                    // Both sides go through StrToInt with a fallback of 0, so an input of " 12 "
                    // matches an answer of 12. Other types compare trimmed, lower-cased text,
                    // which makes the check case-insensitive.
                    if (_Convert.StrToInt(input.Trim().ToLower(), 0) == _Convert.StrToInt(strCode[0].ToLower(), 0))
                        return UseUp(Code);
                }
                else if (input.Trim().ToLower() == strCode[0].ToLower())
                    return UseUp(Code);
            }
            catch { }
            // Reached for a wrong answer or any exception.
            return -1;
        }

        /// <summary>
        /// 一个验证码只能用一次:第一次答对时记下(在它有效的5分钟内),再用时返回0
        /// </summary>
        private static int UseUp(string Code)
        {
            // Cache.Add stores the entry and returns null only when the key is absent, giving 1 on
            // the first correct use and 0 afterwards. The five-minute absolute expiry matches
            // Valid's time limit, and NotRemovable keeps the entry from being evicted early.
            return HttpRuntime.Cache.Add("CheckCode" + Code, true, null, DateTime.Now.AddMinutes(5), Cache.NoSlidingExpiration, CacheItemPriority.NotRemovable, null) == null ? 1 : 0;
        }

        protected override void Render(HtmlTextWriter output)
        {
            // The designer shows a text placeholder instead of generating a code or writing a
            // cookie.
            if (this.DesignMode)
            {
                output.Write("<span>验证码</span>");
                return;
            }
            Encrypt encDes = new Encrypt();
            string key = "Code" + CachePage.RequestUrlKey;
            // Read once, because each read makes a new code; the cookie and the image URL must
            // carry the same value.
            string v = CheckCode;
            SitePublicFunction.SaveCookieParas(key, v, false, true);

            //增加onclick事件
            StringBuilder sb = new StringBuilder();
            sb.Append("var checkImg=document.getElementById(\"").Append(base.ClientID.ToString()).Append("\");");
            sb.Append("try{");
            sb.Append("var src=checkImg.getAttribute(\"src\");");
            sb.Append("var locationUrl=window.location.toString();locationUrl=locationUrl.substring(0,locationUrl.indexOf(\"/\",7));");
            sb.Append("if(src.indexOf(\"http://\")!=0){src=locationUrl+src+\"&amp;random=\"+Math.random()+\"&amp;type=").Append(((int)this.CheckType)).Append("\";}");
            // For an absolute src, everything from "random" onward is replaced with a new random
            // value so the browser does not reuse a cached image.
            sb.Append("else if(src.indexOf(\"random\") >= 0){src=src.substring(0,src.indexOf(\"random\"))+\"random=\"+Math.random();}else{src +=\"&random=\"+Math.random();}");
            // The server call gets the type, the charset and the cookie key, so the new code can
            // be stored under the same key Valid reads.
            sb.Append("var r=AjaxMethod('Common','GetCheckCode',{type:").Append(((int)this.CheckType))
                .Append(",charSet:").Append(((int)this.Charset)).Append(",key:'").Append(key)
                .Append("'},function(data){if(data==null || data==undefined || data ==''){return;}")
                .Append("var bl=src.indexOf(\"Code\");src=src.substr(0,bl+5)+data+src.substring(src.indexOf(\"&\",bl));checkImg.setAttribute(\"src\",src);});}catch(err){};");

            Attributes.Add("onclick", sb.ToString());
            // Exposes the cookie key on the element for client script.
            Attributes.Add("data-key", key);
            sb = null;
            //输出验证码
            StringBuilder sbSrc = new StringBuilder();
            sbSrc.Append(SupportDir).Append("/BuildImage.aspx?");
            // The code is already encrypted; each setting after it is encrypted one by one.
            sbSrc.Append("Code=").Append(v);    //验证码
            sbSrc.Append("&Charset=").Append(encDes.EncryptString(this.Charset.ToString()));       //验证码字符集
            sbSrc.Append("&ForeColor=").Append(encDes.EncryptString(ForeColor.Name));               //前景色
            sbSrc.Append("&BackColor=").Append(encDes.EncryptString(BackColor.Name));                 //背景色
            sbSrc.Append("&Width=").Append(encDes.EncryptString(Width.ToString()));                 //宽度
            sbSrc.Append("&Height=").Append(encDes.EncryptString(Height.ToString()));               //高度
            sbSrc.Append("&FontName=").Append(encDes.EncryptString(FontName));                      //字体
            sbSrc.Append("&FontSize=").Append(encDes.EncryptString(FontSize.ToString()));           //字体大小
            sbSrc.Append("&isInterferenceBackgroup=").Append(encDes.EncryptString(isInterferenceBackgroup.ToString())); //是否添加背景干扰线
            sbSrc.Append("&Type=").Append(encDes.EncryptString(((int)CheckType).ToString())); //验证码类型
            // Set during Render so the begin tag written below carries this src.
            this.ImageUrl = sbSrc.ToString();
            sbSrc = null;


            // Marker comments wrap the rendered tag in the page source.
            output.WriteLine("\n<!-- Shove.Web.UI.ShoveCheckCode Start -->");	//加入版本提示信息
            this.RenderBeginTag(output);
            output.WriteLine();
            this.RenderChildren(output);
            output.WriteLine();
            this.RenderEndTag(output);
            output.WriteLine();
            output.WriteLine("<!-- Shove.Web.UI.ShoveCheckCode End -->");
            encDes = null;
        }
    }
}
