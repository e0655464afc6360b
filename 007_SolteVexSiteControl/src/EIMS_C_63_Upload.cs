/*
 * Replaces the logged-in member's avatar with an uploaded image. It reads a redirect link from the
 * postback attributes, requires a login, and checks the file's size and image type. It then saves
 * the file under /Private/User/ with a new name, deletes the old avatar file, updates the user
 * record and reloads the same page.
 */
using System;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Service;
using SolteVex.Site.Business;
using System.Web;

namespace SolteVex.Site.Control
{
    /// <summary>
    /// 会员修改头像
    /// </summary>
    public class EIMS_C_63_Upload : IControlRun
    {
        /// <summary>
        /// 当前页面对象
        /// </summary>
        private Page _Page;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="page">当前页面的实例对象</param>
        /// <param name="version">存储过程版本号</param>
        /// <param name="nameTag">控件名称</param>
        /// <returns></returns>
        public static IControlRun Create(Page page, int version, string nameTag)
        {
            // The version argument is accepted but not kept.
            return new EIMS_C_63_Upload(page, version, nameTag);
        }
        /// <summary>
        /// 控件名称
        /// </summary>
        private string _NameTag = string.Empty;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="page">当前页面的实例对象</param>
        /// <param name="nameTag">控件名</param>
        protected EIMS_C_63_Upload(Page page, int version, string nameTag)
        {
            _Page = page;
            _NameTag = nameTag;
        }

        /// <summary>
        /// 预留的外部接口。
        /// </summary>
        public void Run()
        {
            #region 仅调用一次
            // Without the postback control, Run ends quietly and does nothing.
            CyteNex_IsPostBack _IsPostBct = _Page.Form.FindControl(_NameTag + "_IsPostBack") as CyteNex_IsPostBack;
            if (_IsPostBct == null)
                return;
            System.Collections.ArrayList _al = _IsPostBct.AttributeList;

            // Only index 1 is read, so the attribute list needs at least two items; that link is
            // used only for the not-logged-in alert.
            AttributeItem _item = (AttributeItem)_al[1];
            string _Url = _item.Value == null ? string.Empty : _item.Value;
            #endregion

            User _user = User.Current();
            if (!_user.IsLogin)
            {
                SitePublicFunction.Alert(_Page, "未登录或登录超时，请先登录", _Url);
                return;
            }

            FileUpload ctrHeadUpload = _Page.Form.FindControl(_NameTag + "_Head_Upload") as FileUpload;

            ///判断有没有文件上传
            if (!ctrHeadUpload.HasFile)
            {
                // A postback with no chosen file ends quietly, without any alert.
                return;
            }

            ///判断文件的大小  
            if (ctrHeadUpload.PostedFile.ContentLength > 200 * 1024)
            {
                // The limit is 200 × 1024 = 204800 bytes, so a file of 204801 bytes is refused.
                SitePublicFunction.Alert(_Page,"图片大小不能超过200KB");
                return;
            }

            string _Message = string.Empty;
            string oldUrl = _user.Image;
            FileInfo file = new FileInfo(ctrHeadUpload.FileName);

            ///判断文件的类型
            if (string.IsNullOrEmpty(file.Extension) || !MimeMapping.GetMimeMapping(file.Name).StartsWith("image/", StringComparison.OrdinalIgnoreCase))
            {
                // The type is judged from the file name's extension through MimeMapping, not from
                // the file's content; "photo.PNG" passes, and a name with no extension is refused.
                SitePublicFunction.Alert(_Page, "只能上传图片文件");
                return;
            }

            // The new name is the current tick count, then a random non-negative integer, then the
            // original extension, which makes it unlikely to clash with an existing file.
            string imgName = System.DateTime.Now.Ticks.ToString() + new Random().Next().ToString() + file.Extension;
            ctrHeadUpload.SaveAs(Path.Combine(HttpContext.Current.Request.MapPath("/Private/User/"), imgName));

            // Path.GetFileName removes any folder part from the stored image value, so only a file
            // directly in /Private/User/ is deleted, and a failed delete is ignored.
            if (File.Exists(Path.Combine(HttpContext.Current.Request.MapPath("/Private/User/"), Path.GetFileName(oldUrl))))
            {
                try
                {
                    File.Delete(Path.Combine(HttpContext.Current.Request.MapPath("/Private/User/"), Path.GetFileName(oldUrl)));
                }
                catch { }
            }

            // Only the bare file name is stored, not the folder path.
            _user.Image = imgName;
            if (!_user.Update(out _Message))
            {
                SitePublicFunction.Alert(_Page, "更新会员头像失败！");
                return;
            }
            ///跳转到当前页面
            _Page.Response.Redirect(_Page.Request.Url.ToString());
        }
    }
}
