/*
 * Validates an image request, optionally generates and stores a verification code in Session, then
 * draws that code as a JPEG written to the response. Page_Load is the only path: it rejects bad
 * requests, reads the request parameters through Encrypt.UnEncryptString, and in generation mode
 * saves the new code under the Session key named by "key". It then sizes and paints the bitmap and
 * writes it out. The view state overrides keep nothing between requests, which the post-back check
 * relies on.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Web;
using SolteVex.Web.UI.WebControls.Attribute.PageRule;
using Shove;
using Shove._Security;
using SolteVex.Site.Business;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// 生成图片能逻辑类
    /// </summary>
    public class BuildImage : System.Web.UI.Page
    {
        #region 加载页方法
        /// <summary>
        /// 当加载页的时候执行的方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, EventArgs e)
        {
            //上一页为空时参数无效
            if (base.Request.UrlReferrer == null || (base.Request.UrlReferrer != null && String.IsNullOrEmpty(base.Request.UrlReferrer.ToString())))
            {
                // A request with no referring page gets an error and no image, because the method
                // returns before any drawing.
                SolteVex.Site.Business.SitePublicFunction.SysError(new Exception("无效的参数"));
                return;
            }
            //回发时带有ViewState则参数无效
            if (base.IsPostBack)
            {
                // A post back that carries a non-empty __VIEWSTATE field is refused, since this
                // page never saves view state of its own.
                string tempStr = base.Request.Form["__VIEWSTATE"];
                //如果不为空则该参数无效
                if (!string.IsNullOrEmpty(tempStr))
                {
                    SolteVex.Site.Business.SitePublicFunction.SysError(new Exception("无效的参数"));
                    return;
                }
            }
            // Every parameter below is read through ep.UnEncryptString. Width and height are then
            // lower-cased and stripped of "px", so "80PX" becomes "80".
            Encrypt ep = new Encrypt();
            //session中存的session变量  
            string sessionName = string.Empty;
            //验证码 
            string validateCode = string.Empty;
            //验证码的类型
            int validateType = 0;
            //宽
            string width = base.Request["Width"] != null ? ep.UnEncryptString(base.Request["Width"]).ToLower().Replace("px", "") : "";
            //高
            string height = base.Request["Height"] != null ? ep.UnEncryptString(base.Request["Height"]).ToLower().Replace("px", "") : "";
            #region 获取相应参数的处理
            // If key is missing or fails to decode, sessionName stays empty, and that turns off
            // the code-generation branch further down.
            try
            {
                sessionName = ep.UnEncryptString(base.Request["key"]);
            }
            catch
            {
            }
            try
            {
                // Only the text before the first comma is used, so "AB12,x" gives "AB12". A
                // failure leaves the code empty.
                validateCode = ep.UnEncryptString(base.Request["Code"]).Split(',')[0];
            }
            catch
            {
            }
            //验证码类型生成
            if (base.Request["Type"] != null)
            {
                //验证码类型生成
                validateType = Shove._Convert.StrToInt(ep.UnEncryptString(base.Request["Type"]), -1);
            }
            #endregion
            #region 以下是判断参数是否有效的处理
            // A width that is present but not numeric is rejected. An empty width is accepted and
            // later falls back to the 60-pixel minimum.
            if (!string.IsNullOrEmpty(width))
            {
                //判断宽是不是和整型
                if (Shove._Convert.StrToInt(width,-1)==-1)
                {
                    SolteVex.Site.Business.SitePublicFunction.SysError(new Exception("无效的参数"));
                    return;
                }
            }
            if (!string.IsNullOrEmpty(height))
            {
                //判断高是不是和整型
                if (Shove._Convert.StrToInt(height, -1) == -1)
                {
                    SolteVex.Site.Business.SitePublicFunction.SysError(new Exception("无效的参数"));
                    return;
                }
            }
            //验证类型不能为负数
            if (validateType < 0)
            {
                // A Type value that fails to parse becomes -1 and is rejected here. An absent Type
                // stays 0.
                SolteVex.Site.Business.SitePublicFunction.SysError(new Exception("无效的参数"));
                return;
            }
            #endregion
            #region 生成验证码的处理
            //如果sessionName不为空并且validateCode是空表示传入的是验证码生成
            if (!String.IsNullOrEmpty(sessionName) && String.IsNullOrEmpty(validateCode))
            {
                // Generation runs only when a key is given and no Code is supplied. A request that
                // carries Code just draws that text and leaves Session untouched.
                try
                {
                    string CharsetTemp = ep.UnEncryptString(base.Request["Charset"]);
                    SolteVex.Web.UI.WebControls.Enums.CharSet Charset = SolteVex.Web.UI.WebControls.Enums.CharSet.All;
                    // A charset name that is missing or not recognised falls back to All.
                    switch ((CharsetTemp))
                    {
                        case "All":
                            Charset = SolteVex.Web.UI.WebControls.Enums.CharSet.All;
                            break;
                        case "OnlyNumeric":
                            Charset = SolteVex.Web.UI.WebControls.Enums.CharSet.OnlyNumeric;
                            break;
                        case "OnlyLetterUpper":
                            Charset = SolteVex.Web.UI.WebControls.Enums.CharSet.OnlyLetterUpper;
                            break;
                        case "OnlyLetterLower":
                            Charset = SolteVex.Web.UI.WebControls.Enums.CharSet.OnlyLetterLower;
                            break;
                        case "OnlyLetter":
                            Charset = SolteVex.Web.UI.WebControls.Enums.CharSet.OnlyLetter;
                            break;
                        default:
                            Charset = SolteVex.Web.UI.WebControls.Enums.CharSet.All;
                            break;
                    }
                    //如果为口算题验证码
                    if (validateType == (int)Enums.CheckCodeType.数学运算问题)
                    {
                        // For the arithmetic type, the stored value is a number string. It is
                        // later split into two addends whose sum is this value.
                        validateCode = PublicFunction.GetRandNum(6);
                    }
                    else
                    {
                        validateCode = PublicFunction.GetRandNum(Charset, 6);
                    }
                }
                catch
                {
                    SolteVex.Site.Business.SitePublicFunction.SysError(new Exception("无效的参数"));
                    return;
                }
                // If generation produced nothing, a fixed code is stored and drawn instead, so the
                // image and the Session value still match.
                if (string.IsNullOrEmpty(validateCode))
                {
                    validateCode = "ABCD";
                }
                //保存验证码到Session
                base.Session[sessionName] = validateCode;
            }
            #endregion
            //默认颜色赋值
            Color ForeColor = System.Drawing.Color.Blue;
            Color BackColor = System.Drawing.Color.MistyRose;
            try
            {
                // If the colour parameter is missing or fails to decode, the defaults of Blue text
                // on MistyRose stay in place.
                ForeColor = System.Drawing.Color.FromName(ep.UnEncryptString(base.Request["ForeColor"]));
            }
            catch
            {

            }
            try
            {
                BackColor = System.Drawing.Color.FromName(ep.UnEncryptString(base.Request["BackColor"]));
            }
            catch
            {

            }
            #region 生成相应的图片
            //宽
            int imgWidth = 60;
            //高
            int imgHeight = 30;
            // The size can only grow past the minimum. An empty or invalid width gives -1, so the
            // width becomes 60; 40 also becomes 60, while 120 stays 120.
            try
            {
                //判断传入的宽度如果比最低宽度小的话则为60
                imgWidth = Math.Max(60, _Convert.StrToInt(width, -1));
            }
            catch
            {
            }
            try
            {
                //判断传入的高度如果比最低高度小的话则为30
                imgHeight = Math.Max(30, _Convert.StrToInt(height, -1));
            }
            catch
            {
            }
            // The font is fixed at 18 pt bold and is not scaled to the image size.
            Font font = new Font("宋体", 18, (System.Drawing.FontStyle.Bold)); //字体
            Random rand = new Random();//图片背景噪点数
            // Each request picks a random number of interference lines (4 to 7) and dots (15 to
            // 24).
            int lineNum = rand.Next(4, 8);
            int circleNum = rand.Next(15, 25);
            //生成图片
            if (validateType == (int)Enums.CheckCodeType.数学运算问题)
            {
                //算术
                DateTime currDateTime = System.DateTime.Now;
                Random randTemp = new Random(currDateTime.Millisecond);
                // The code is drawn as an addition whose answer is the stored value. For a stored
                // "500", firstTerm might be 120 and secondTerm 380, which draws "120+380=". A
                // value that does not parse gives 0, so the image shows "0+0=".
                int firstTerm = randTemp.Next(Shove._Convert.StrToInt(validateCode, 0));
                int secondTerm = Shove._Convert.StrToInt(validateCode, 0) - firstTerm;
                validateCode = firstTerm + "+" + secondTerm + "=";
                // Arithmetic images are made at least 90 by 40 pixels to fit the longer
                // expression, and they get 6 to 9 lines.
                imgWidth = Math.Max(imgWidth,90);
                imgHeight = Math.Max(imgHeight, 40);
                lineNum = rand.Next(6, 10);
            }
            //是否绘制干扰线
            bool isInterferenceBackgroup = true;
            try
            {
                if (base.Request["isInterferenceBackgroup"] != null)
                {
                    // Only text that bool.Parse accepts changes the setting. Anything else is
                    // caught and leaves the interference drawn.
                    isInterferenceBackgroup = bool.Parse(ep.UnEncryptString(base.Request["isInterferenceBackgroup"]));
                }
            }
            catch
            {

            }
            Bitmap pic = null;
            Graphics graph = null;
            //定义Bitmap对象
            pic = new Bitmap(imgWidth, imgHeight);
            graph = Graphics.FromImage(pic);
            SolidBrush brushFore = new System.Drawing.SolidBrush(ForeColor);
            SolidBrush brushBack = new System.Drawing.SolidBrush(BackColor);
            // The background fill covers the whole bitmap before the noise and the text are
            // painted over it.
            graph.FillRectangle(brushBack, 0, 0, imgWidth, imgHeight); //画一个矩形
            //添加噪点
            if (isInterferenceBackgroup)
            {
                Pen pen = new System.Drawing.Pen(brushFore);
                pen.DashStyle = DashStyle.Dash;
                Point lineStart = new Point();
                Point lineEnd = new Point();
                for (int i = 0; i < lineNum; i++)
                {
                    // Each dashed line joins two random points inside the image.
                    lineStart.X = rand.Next(imgWidth);
                    lineStart.Y = rand.Next(imgHeight);
                    lineEnd.X = rand.Next(imgWidth);
                    lineEnd.Y = rand.Next(imgHeight);
                    graph.DrawLine(pen, lineStart, lineEnd);
                }

                for (int i = 0; i < circleNum; i++)
                {
                    // Each dot is a one-pixel diagonal segment. Taking the start below width-1 and
                    // height-1 keeps the end point inside the bitmap.
                    lineStart.X = rand.Next(imgWidth - 1);
                    lineStart.Y = rand.Next(imgHeight - 1);
                    lineEnd.X = lineStart.X + 1;
                    lineEnd.Y = lineStart.Y + 1;
                    graph.DrawLine(pen, lineStart, lineEnd);
                }
            }
            // The text is laid out in a rectangle the size of the image, starting at the top-left
            // corner.
            graph.DrawString(validateCode, font, brushFore, new RectangleF(0, 0, imgWidth, imgHeight)); //画验证码
            //输出显示图片
            pic.Save(base.Response.OutputStream, ImageFormat.Jpeg);
            //释放资源
            graph.Dispose();
            // The JPEG has already been written to the output stream, so the GDI+ objects can be
            // released here.
            pic.Dispose();
            font.Dispose();
            brushFore.Dispose();
            brushBack.Dispose();
            #endregion
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// 重写ViewState函数
        /// </summary>
        /// <returns></returns>
        protected override object LoadPageStateFromPersistenceMedium()
        {
            // Returning null means no earlier page state is ever restored.
            return null;
        }

        /// <summary>
        /// Saved state is discarded, which is why a post back from this page has an empty
        /// __VIEWSTATE.
        /// </summary>
        protected override void SavePageStateToPersistenceMedium(object state)
        {
        }
        /// <summary>
        /// 重写OnInit方法
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent must run before base.OnInit so that Page_Load is attached to
            // Load before the page raises it.
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
