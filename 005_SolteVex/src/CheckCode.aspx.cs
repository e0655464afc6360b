/*
 * On first load only, builds a random four-digit code, draws it as red text on a white 65x26 JPEG
 * written directly to the response stream, and stores the same string in session under
 * "MyValidateCode". GenCode supplies the text and GenImg both renders and records it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class CheckCode : System.Web.UI.Page
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Postbacks emit no image and leave the stored code unchanged.
            GenImg(GenCode(4));
        }
    }
    /// <summary>
    /// 随机生成数字
    /// </summary>
    private string GenCode(int num)
    {
        string[] code_array = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

        string code = "";
        using (System.Security.Cryptography.RNGCryptoServiceProvider rd = new System.Security.Cryptography.RNGCryptoServiceProvider())
        {
            byte[] buffer = new byte[4];
            for (int i = 0; i < num; i++)
            {
                rd.GetBytes(buffer);
                // Takes four random bytes as an unsigned value modulo 10 to choose a digit.
                int index = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)code_array.Length);
                // Each digit is followed by a space, so four digits give a string like "3 7 0 9 ",
                // and that spaced form is what goes into session.
                code += code_array[index] + " ";
            }
        }
        return code;
    }
    /// <summary>
    /// 生成图片验证码
    /// </summary>
    private void GenImg(string code)
    {
        System.Drawing.Bitmap bitImg = new System.Drawing.Bitmap(65, 26);
        System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitImg);
        System.Drawing.Rectangle r = new System.Drawing.Rectangle(0, 0, 65, 26);
        g.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.White), r);
        g.DrawString(code, new System.Drawing.Font("宋体", 12f, System.Drawing.FontStyle.Regular), new System.Drawing.SolidBrush(System.Drawing.Color.Red), r);
        bitImg.Save(HttpContext.Current.Response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);
        // Any earlier code is dropped, so only the most recently drawn code is kept.
        if (HttpContext.Current.Session["MyValidateCode"] != null)
        {
            HttpContext.Current.Session.Remove("MyValidateCode");
        }
        HttpContext.Current.Session["MyValidateCode"] = code;
        g.Dispose();
        bitImg.Dispose();
    }
}
