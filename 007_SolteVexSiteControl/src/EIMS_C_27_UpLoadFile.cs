/*
 * Saves an uploaded resume under ~/Private/Files with a generated name, deletes the file named in
 * the hidden field, and writes the new name into that field. Run does the saving and bookkeeping.
 * GetFileUrl checks the extension and builds the name, returning empty when there is no file or
 * the extension is rejected.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Service;
using SolteVex.Site.Business;
using Shove;


namespace SolteVex.Site.Control
{
    public class EIMS_C_27_UpLoadFile : IControlRun
    {
        private Page _Page;

        #region 构造器
        public static IControlRun Create(Page page, int version, String nameTag)
        {
            return new EIMS_C_27_UpLoadFile(page, version, nameTag);
        }

        private string _NameTag = string.Empty;

        protected EIMS_C_27_UpLoadFile(Page page, int version,string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }
        #endregion

        #region  处理事件

        public void Run()
        {
            string FileUrl = "";

            // Nothing happens when the file input is not on this form.
            if (_Page.Form.FindControl(_NameTag+"_File") != null)
            {
                HtmlInputFile hfFile = (HtmlInputFile)_Page.Form.FindControl(_NameTag + "_File");
                FileUrl = GetFileUrl(hfFile, _Page);    //获取文件名
                // An empty name covers both "no file" and "rejected extension". In the rejected
                // case GetFileUrl has already alerted, so two alerts are shown.
                if (FileUrl != "")
                {
                    //---------保存文件
                    string path = _Page.Server.MapPath("~/Private/");
                    if (!Directory.Exists(path + "Files"))
                    {
                        Directory.CreateDirectory(path + "Files");
                    }
                    string filesPath = _Page.Server.MapPath("~/Private/Files/");
                    // A file with the same generated name is replaced.
                    if (File.Exists(filesPath + FileUrl))
                    {
                        File.Delete(filesPath + FileUrl);
                    }
                    hfFile.PostedFile.SaveAs(filesPath + FileUrl);
                    //---------删除原文件，写入新文件
                    HtmlInputHidden hfFileName = (HtmlInputHidden)_Page.Form.FindControl(_NameTag + "_hfFileUrl");
                    // The previous file is deleted only when the hidden value is a bare file name
                    // with no directory part, so only entries directly inside the Files folder are
                    // removed.
                    if (hfFileName.Value != "" && Path.GetFileName(hfFileName.Value) == hfFileName.Value && File.Exists(filesPath + hfFileName.Value))
                    {
                        File.Delete(filesPath + hfFileName.Value);
                    }
                    hfFileName.Value = FileUrl;

                    
                    PublicFunction.Alert(_Page,"个人简历上传成功");
                }
                else
                {
                    PublicFunction.Alert(_Page,"请先选择个人简历！");

                }
            }

        }

        private string GetFileUrl(HtmlInputFile hfFile, Page page)
        {
            string HFFileUrl = "";
            if (hfFile.PostedFile.ContentLength > 0)
            {//有上传文件
                string fileExt = System.IO.Path.GetExtension(hfFile.PostedFile.FileName).ToLower();  //扩展名
                // Only .doc, .txt and .xls are accepted. The extension is lower-cased first, so
                // ".DOC" passes.
                if (Array.IndexOf(new string[] { ".doc", ".txt", ".xls" }, fileExt) < 0)
                {
                    PublicFunction.Alert(page,"个人简历后缀名错误");
                    return "";
                }

                // Twelve digits of local time, then a random number from 0 to 199, then the
                // extension; for example, the twelve digits followed by "57.doc".
                HFFileUrl = DateTime.Now.ToString("yyMMddHHmmss") + new Random().Next(200) + fileExt;  //文件名称
            }
            return HFFileUrl;
        }

        #endregion

    }
}
