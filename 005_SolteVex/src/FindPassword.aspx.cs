/*
 * Fills the password-recovery page on first load from two stored options, using option 11200 as
 * the remark text and option 11201 as the email subject and body.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Service;

public partial class FindPassword1 : System.Web.UI.Page
{
    /// <summary>
    /// 页面加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string msg = string.Empty;

            //找回密码页面签名信息
            string ShowMsg = Option.Create(11200).Value;
            //密码找回时发送邮件的信息
            string ShowEmail = Option.Create(11201).Value;

            if (!string.IsNullOrEmpty(ShowMsg))
            {
                this.msgRemark.Text = ShowMsg;
                this.msgRemark.Style.Add("color", "black");
                // The black colour and the removal of the isempty attribute make the stored text
                // display as real content.
                this.msgRemark.Attributes.Remove("isempty");
            }

            if (!string.IsNullOrEmpty(ShowEmail))
            {
                // The template is used only when splitting on "###" gives exactly two parts, the
                // subject and the editor body; otherwise both fields keep their markup values.
                string[] strSplit = Regex.Split(ShowEmail, "###");
                if (strSplit.Length == 2)
                {
                    this.txtEmailTitle.Value = strSplit[0].ToString();
                    this.KindEditor1.Value = strSplit[1].ToString();
                }
            }
        }
    }
}
