/*
 * Handles a photo upload for a resume image. Run saves the posted file under ~/Private/ResumesImgs
 * with a name generated by GetBigImageUrl and shows it in the preview image. It also deletes the
 * file named in the hidden field, then stores the new name there so the next upload can replace
 * it. GetBigImageUrl returns an empty name when no file was posted or the extension is not
 * allowed, and Run then alerts and stops.
 */
using System;
using Shove;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SolteVex.Web.UI.WebControls;

namespace SolteVex.Site.Control
{
    #region 类名:图片上传预览类的实现
    /// <summary>
    /// 图片上传预览类的实现
    /// </summary>
    public class EIMS_C_27_UpLoadImg : IControlRun
    {
        #region 参数及构造函数
        private Page _Page;
        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_27_UpLoadImg(page, version, nameTag);
        }

        private string _NameTag = string.Empty;
        protected EIMS_C_27_UpLoadImg(Page page, int version, string nameTag)
        {
            _Page = page;
            _NameTag = nameTag;
        }
        #endregion
        #region Run:运行
        /// <summary>
        /// 运行
        /// </summary>
        public void Run()
        {
            string ImgName = "";
            // Without a _Picture input on the form, Run does nothing.
            if (_Page.Form.FindControl(_NameTag + "_Picture") != null)
            {
                HtmlInputFile PicImg = (HtmlInputFile)_Page.Form.FindControl(_NameTag + "_Picture");
                ImgName = GetBigImageUrl(PicImg, _Page);
                // An empty name means no file was posted or the extension was rejected; in the
                // second case the user sees two alerts, the extension error and then this one.
                if (ImgName != "")
                {
                    // The ResumesImgs folder is created on the first upload if it does not yet
                    // exist.
                    string Path = _Page.Server.MapPath("~/Private/");
                    if (!System.IO.Directory.Exists(Path + @"ResumesImgs"))
                        System.IO.Directory.CreateDirectory(Path + @"ResumesImgs");
                    //判断原理图片物理上是不是存在，如果存在则先物理上删除掉

                    string Path2 = _Page.Server.MapPath("~/Private/ResumesImgs/");
                    // Any existing file with the generated name is removed before SaveAs writes
                    // the new one.
                    string OldFile = Path2 + ImgName;
                    if (System.IO.File.Exists(OldFile))
                        System.IO.File.Delete(OldFile);
                    //上传文件，保存在服务器上的指定目录
                    PicImg.PostedFile.SaveAs(Path2 + ImgName);
                    HtmlImage ImgPreView = (HtmlImage)_Page.Form.FindControl(_NameTag + "_Img");
                    // Removing and then re-adding display replaces a hidden state, so the preview
                    // becomes visible.
                    ImgPreView.Style.Remove("display");
                    ImgPreView.Style.Add("display", "inline");
                    ImgPreView.Src = "~/Private/ResumesImgs/" + ImgName;//预览图片

                    HtmlInputHidden oldPicture = (HtmlInputHidden)_Page.Form.FindControl(_NameTag + "_hImgUrl");//用来保存修改时用的，如果是简历修改之前有一张相片时先删除原来的相片
                    // The old name has to be non-empty, hold no invalid file-name characters
                    // (which excludes path separators) and exist in the folder before it is
                    // deleted.
                    if ((oldPicture.Value != "") && oldPicture.Value.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0 && System.IO.File.Exists(Path2 + oldPicture.Value))
                    {
                        System.IO.File.Delete(Path2 + oldPicture.Value);
                    }
                    // Storing the new name lets the next upload find and delete this file.
                    oldPicture.Value = ImgName;
                }
                else
                {
                    PublicFunction.Alert(_Page, "请先选择照片！");
                    return;
                }

            }
        }
        #endregion
        #region GetBigImageUrl:获取大图
        /// <summary>
        /// 获取大图
        /// </summary>
        /// <param name="hifImage">HTML图片地址</param>
        /// <param name="page">页名称</param>
        /// <returns></returns>
        private string GetBigImageUrl(HtmlInputFile hifImage, Page page)
        {
            // Stays empty when the posted file has zero length.
            string image = "";
            //读取照片资料
            if (hifImage.PostedFile.ContentLength > 0)
            {
                //获取上传文件的物理路径
                string FilePath = hifImage.PostedFile.FileName;
                // The extension is lower-cased, so ".JPG" or ".Png" passes the check below.
                string ImageExtension = System.IO.Path.GetExtension(FilePath).ToLower();
                // Only .gif, .png, .jpg and .jpeg are accepted.
                if (Array.IndexOf(new string[] { ".gif", ".png", ".jpg", ".jpeg" }, ImageExtension) < 0)
                {
                    PublicFunction.Alert(page, "个人相片后缀名错误");
                    return "";
                }
                // The name is a 12-digit timestamp down to the second, then a random number from 0
                // to 199, then the extension; two uploads in the same second get the same name
                // only if the random numbers also match.
                image = DateTime.Now.ToString("yyMMddHHmmss") + new System.Random().Next(200).ToString() + ImageExtension;
            }
            return image;
        }
        #endregion


    }
    #endregion

}
