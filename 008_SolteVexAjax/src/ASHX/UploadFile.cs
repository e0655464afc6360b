/*
 * Serves two upload requests through the HttpContext given to the constructor. fileSaveAs takes
 * the posted "Filedata" file and rejects extensions on a fixed list. It saves accepted files under
 * a monthly folder with a time-based name and writes a JSON status reply. SaveFilesData stores the
 * filePath the request carries, together with a title, introduction, type and target device, as
 * one T_Files row. It then writes a reply built by AjaxMethod.BuildReturnMsg.
 */
using System;
using System.Web;
using System.IO;
using Shove.DatabaseFactory;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Cache;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Service.Base;

namespace SolteVex.Ajax.ASHX
{
    public class UploadFile
    {
        private HttpContext _context;
        /// <summary>
        /// Holds the reply text; every path through both methods sets it before writing, so a value
        /// left over from an earlier call is never sent.
        /// </summary>
        string erMsg = "";
        public UploadFile(HttpContext context)
        {
            this._context = context;
        }

        public void fileSaveAs()
        {

            // "Filedata" is the form field the file must be posted under; any other field name
            // leads to the "choose a file" reply.
            HttpPostedFile file = _context.Request.Files["Filedata"];

            if (file != null)
            {
                try
                {
                    //文件后缀
                    string fileExe = Path.GetExtension(file.FileName);
                    // A rejected extension writes its reply here and returns, because the shared
                    // write at the end is skipped; nothing is saved.
                    if (IsServerScriptExtension(fileExe))
                    {
                        erMsg = "{\"status\": 0, \"msg\": \"不允许上传该类型的文件！\"}";
                        _context.Response.Write(erMsg);
                        return;
                    }
                    //文件长度类型int
                    int size = file.ContentLength;
                    //文件名
                    string strname = file.FileName.Substring(file.FileName.LastIndexOf("\\") + 1);
                    //文件新名字
                    string filename1, filepath1, _tempFilePath, _tempFile;
                    // The name on disk is an 18-digit stamp down to ten-thousandths of a second
                    // plus the original extension; the client's own name appears only in the
                    // reply.
                    filename1 = DateTime.Now.ToString("yyyyMMddHHmmssffff") + fileExe;

                    // Uploads are grouped into one virtual folder per month; MapPath turns it into
                    // the physical directory, which is created on first use.
                    filepath1 = "/Private/upload/" + DateTime.Now.ToString("yyyyMM") + "/";
                    _tempFilePath = System.Web.HttpContext.Current.Server.MapPath(filepath1);
                    _tempFile = filepath1 + filename1;
                    //生成系统路径
                    if (!Directory.Exists(_tempFilePath))//如果不存在就创建file文件夹
                    {
                        Directory.CreateDirectory(_tempFilePath);
                    }
                    file.SaveAs(_tempFilePath + filename1);

                    erMsg = "{\"status\": 1, \"msg\": \"上传文件成功！\", \"name\": \"" + strname + "\", \"path\": \"" + _tempFile + "\", \"size\": " + size + ", \"ext\": \"" + fileExe + "\"}";
                }
                catch
                {
                    erMsg = "{\"status\": 0, \"msg\": \"上传过程中发生意外错误！\"}";
                }
            }
            else
            {
                erMsg = "{\"status\": 0, \"msg\": \"请选择要上传文件！\"}";
            }
            _context.Response.Write(erMsg);
        }

        private static bool IsServerScriptExtension(string ext)
        {
            string[] blocked = { ".aspx", ".asp", ".asa", ".cer", ".cdx", ".ashx", ".asmx", ".ascx", ".asax", ".axd", ".config", ".cshtml", ".vbhtml", ".svc", ".master", ".soap", ".rem", ".shtml", ".shtm", ".stm", ".php", ".jsp", ".cs", ".vb" };
            // Only the part before any ':' counts, and surrounding whitespace and trailing dots or
            // spaces are dropped, so ".ASPX. " becomes ".ASPX" and matches case-insensitively; a
            // null extension becomes an empty string and matches nothing.
            string e = (ext ?? "").Split(':')[0].Trim().TrimEnd('.', ' ');
            return Array.Exists(blocked, b => string.Equals(b, e, StringComparison.OrdinalIgnoreCase));
        }

        public void SaveFilesData() { 
            string title = this._context.Request["title"];
            string Introduction = this._context.Request["Introduction"];
            string filePath = this._context.Request["filePath"];
            int DeviceType= _Convert.StrToInt(this._context.Request["DeviceType"],1);
            int typeid = _Convert.StrToInt(this._context.Request["typeid"].ToString(),1);

            Factory dbFactory = new FactoryManager().factory;
            // These names must stay in the same order as the values in each array below: date,
            // type, name, introduction, URL, then the four device flags.
            string[] fields = {"DateTime","TypeId","[Name]","Introduce","FileUrl","DeviceP","DeviceM","DeviceW","DeviceApp"};
            int insertRow = 0;
            try
            {
                //设置数组
                Factory.FieldValueCollect value = null;
                // DeviceType sets exactly one flag to 1 (1 DeviceP, 2 DeviceM, 3 DeviceW, 4
                // DeviceApp); for any other number value is still null when Insert is called.
                switch (DeviceType)
                { 
                    case 1:
                        value = new Factory.FieldValueCollect(new object[] {SitePublicFunction.FormatDateTimeToString(DateTime.Now), typeid, title, Introduction, filePath, 1, 0, 0,0 });
                        break;
                    case 2:
                        value = new Factory.FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(DateTime.Now), typeid, title, Introduction, filePath, 0, 1, 0,0 });
                        break;
                    case 3:
                         value = new Factory.FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(DateTime.Now), typeid, title, Introduction, filePath, 0, 0, 1,0 });
                        break;
                    case 4:
                         value = new Factory.FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(DateTime.Now), typeid, title, Introduction, filePath, 0, 0, 0,1});
                        break;
                }
                // A positive return counts as success; zero or less and any exception give the
                // same error reply.
                insertRow = (int)dbFactory.Insert("T_Files",new Factory.FieldCollect(fields), value);
                if (insertRow > 0)
                {
                    erMsg = "上传成功！";
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(1, erMsg));
                }
                else
                {
                    erMsg = "上传过程中发生意外错误！";
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(0, erMsg));
                }
            }
            catch (Exception)
            {
                erMsg = "上传过程中发生意外错误！";
                _context.Response.Write(AjaxMethod.BuildReturnMsg(0, erMsg));
            }
        }
    }

    
}
