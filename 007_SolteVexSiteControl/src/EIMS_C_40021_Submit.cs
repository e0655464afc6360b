/*
 * Saves a download entry posted from a form. Run reads the download type from the settings control
 * and collects the title, introduction and file path from page controls. It then adds a new file
 * record through the file collection, flagged for PC only. On success it alerts and reloads the
 * page; on a null result or any exception it alerts an error.
 */
namespace SolteVex.Site.Control
{
    using Shove;
    using SolteVex.Site.Business;
    using SolteVex.Site.Service;
    using SolteVex.Web.UI.WebControls;
    using System;
    using System.Collections;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class EIMS_C_40021_Submit : IControlRun
    {
        #region Shove_ControlGenerator
// Web 窗体设计器生成的代码。
#region Web 窗体设计器生成的代码
//[LqsMemo] Control_Instance_Variable
#region 实例化变量
private System.Web.UI.Page _Page;
#endregion


public static IControlRun Create(System.Web.UI.Page page, int version, string nameTag) {
return new EIMS_C_40021_Submit(page, version, nameTag);
}

private string _NameTag = string.Empty;

protected EIMS_C_40021_Submit(System.Web.UI.Page page, int version, string nameTag)
{
#region Control_Begin
this._Page = page;
//[LqsMemo] Control_Instance_Assignment
#region 赋实例值
this._NameTag = nameTag;
#endregion
#endregion
}

#endregion
#endregion

        public void Run()
        {
            string downTitle = "";
            string downIntroduction = "";
            string filePath = "";
            int downTypeId = 1;


            CyteNex_IsPostBack isPostBack = (CyteNex_IsPostBack)_Page.Form.FindControl(_NameTag + "_IsPostBack");
            // Position 1 of the settings holds the download type id.
            ArrayList al = isPostBack.AttributeList;

            AttributeItem attr = (AttributeItem)al[1];
            if (attr.Value != null)
            {
                // A null value keeps type 1, and a non-numeric value also falls back to 1.
                downTypeId = _Convert.StrToInt(attr.Value, 1);
            }

            // The text boxes use "as", so a missing control leaves its field empty; the hidden
            // input uses a direct cast, which throws outside the try block if the control has
            // another type.
            TextBox tBox = _Page.Form.FindControl(_NameTag + "_DownTitle") as TextBox;
            TextBox tDescription = _Page.Form.FindControl(_NameTag + "_Introduction") as TextBox;
            HtmlInputHidden fileUrl = (HtmlInputHidden)_Page.Form.FindControl(_NameTag + "_FilePath");

            if (tBox != null)
            {
                downTitle = tBox.Text;
            }
            if (tDescription != null)
            {
                downIntroduction = tDescription.Text;
            }
            if (fileUrl != null)
            {
                filePath = fileUrl.Value;
            }

            try
            {
                SolteVex.Site.Business.Navigate.Public.File file = SolteVex.Site.Business.Navigate.Public.File.Create();

                // Stamped with the server's local time.
                file.SetProperty("DateTime", DateTime.Now);
                file.SetProperty("TypeId", downTypeId);
                file.SetProperty("Name", downTitle);
                file.SetProperty("Introduce", downIntroduction);
                file.SetProperty("FileUrl", filePath);
                file.SetProperty("IsPc", true);
                file.SetProperty("IsMobile", false);
                file.SetProperty("IsWeixin", false);
                file.SetProperty("IsApp", false);
                string innerError = string.Empty;
                // A null result from Add counts as failure; innerError is not passed to the user.
                if (SolteVex.Site.Business.Navigate.Public.FileCollection.Create().Add(file, out innerError) != null)
                {
                    Shove._Web.JavaScript.Alert(_Page, "上传成功！");
                    // The page reloads only after a successful add, because the script assigns the
                    // current address back to href.
                    SitePublicFunction.RunScript(_Page, "window.location.href = window.location.href");
                }
                else
                {
                    Shove._Web.JavaScript.Alert(_Page, "上传过程中发生意外错误！");
                }

            }
            catch (Exception)
            {
                // Any exception while creating or saving gets the same message as a failed add.
                Shove._Web.JavaScript.Alert(_Page, "上传过程中发生意外错误！");
            }
        }
    }
}
