/*
 * Applies a configured watermark in bulk to the product images of one column (navigate),
 * optionally limited to one type. Confirm_Click saves the Mark1 settings, validates the column,
 * type and watermark-image choices, then calls MarkImages. MarkImages collects the content items
 * and loads the watermark image once. For each unmarked item it overwrites the selected image
 * files in place through WaterMark, then records the config on the item. A DBFactory opened before
 * the loop is closed with true on every failure and with false only after all items succeed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using System.Collections;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Service.Base;
using Shove;
using SolteVex.Site.Business.Navigate.Base;
using System.Text;
using System.Drawing.Imaging;
using System.Drawing;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate;

public partial class Admin_ImageWaterMark : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The lists are filled only on the first load, so a postback keeps the user's selection.
        if (!IsPostBack)
        {
            BindData();
        }
    }

    private void BindData()
    {
        List<Navigate> navList = NavigateCollection.Create().ChildrensByObject("TypeId=1", "", 0, 0);
        if (navList == null || navList.Count == 0)
        {
            return;
        }
        navigateList.DataTextField = "Name";
        navigateList.DataValueField = "Id";
        navigateList.DataSource = navList;
        navigateList.DataBind();
        // The placeholder value -1 is what Confirm_Click rejects as an invalid column (navigateID
        // <= 0).
        navigateList.Items.Insert(0, new ListItem("请选择栏目", "-1"));
        if (navigateList.Items.Count == 0)
        {
            return;
        }
        navigateList.SelectedIndex = 0;
        // The onchange handler runs the client-side GetType function; the server only seeds
        // typeList with its placeholder.
        navigateList.Attributes.Add("onchange", "GetType(this)");
        typeList.Items.Add(new ListItem("请选择类别", "-1"));
    }

    /// <summary>
    /// 处理更新图片水印
    /// </summary>
    /// <param name="nId"></param>
    /// <param name="typeId"></param>
    /// <param name="config"></param>
    /// <param name="optionImage"></param>
    /// <param name="imgMark"></param>
    /// <returns></returns>
    public string MarkImages(int nId, int typeId, string config, string optionImage, string imgMark)
    {
        // An empty config means there is nothing to apply, and it counts as success.
        if (string.IsNullOrEmpty(config))
        {
            return "true";
        }
        Navigate navigate = Navigate.Create(nId);
        IList<IDataContent> contentArr = null;
        // -1 selects every type of the column through AllTypeIDS.
        if (typeId == -1)
        {

            contentArr = navigate.ContentCollection.ChildrensByObject("TypeId in (" + navigate.AllTypeIDS + ")", string.Empty, 0, 0);

        }
        else
        {
            //类型所有的子类及本身ID
            StringBuilder sbTypeExParameter = new StringBuilder(typeId.ToString());
            // The type and its Childrens form the filter: type 5 whose Childrens are 8 and 9 gives
            // "TypeId in (5,8,9)".
            foreach (var item in navigate.CreateType(typeId).Childrens)
            {
                sbTypeExParameter.Append(",").Append(item.ID);
            }
            contentArr = navigate.ContentCollection.ChildrensByObject("TypeId in (" + sbTypeExParameter.ToString() + ")", string.Empty, 0, 0);
        }
        if (contentArr == null || contentArr.Count == 0)
        {
            return "true";
        }
        DBFactory baseDBFactory;
        string bigPath = string.Empty;
        string bigPath_2 = string.Empty;
        string smallPath_2 = string.Empty;
        System.Drawing.Image waterImg = null;
        if (!string.IsNullOrEmpty(imgMark))
        {
            // "/" means no watermark image; WaterMark then returns false for any config of type 0,
            // since that type needs an image.
            if (imgMark == "/")
            {
                waterImg = null;
            }
            else
            {
                // A path to a file that does not exist or cannot be decoded as an image aborts the
                // whole run before any file or record is changed.
                if (!System.IO.File.Exists(imgMark))
                {
                    return "false";
                }
                try
                {
                    waterImg = System.Drawing.Image.FromFile(imgMark);
                }
                catch
                {
                    if (waterImg != null)
                    {
                        waterImg.Dispose();
                    }
                    return "false";
                }
            }
        }
        // The option picks the folder that image names are appended to. 大图和小图 uses two folders,
        // and 关联小图 reads the comma-separated RelatedImages from the Other folder. Any other value
        // returns "false".
        if (optionImage == "小图")
        {
            bigPath = Server.MapPath("~/Private/ProductImg/Small/");
        }
        else if (optionImage == "大图")
        {
            bigPath = Server.MapPath("~/Private/ProductImg/Big/");
        }
        else if (optionImage == "大图和小图")
        {
            bigPath_2 = Server.MapPath("~/Private/ProductImg/Big/");
            smallPath_2 = Server.MapPath("~/Private/ProductImg/Small/");
        }
        else if (optionImage == "关联小图")
        {
            bigPath = Server.MapPath("~/Private/ProductImg/Other/");
        }
        else
        {
            if (waterImg != null)
            {
                waterImg.Dispose();
            }
            return "false";
        }
        // The factory is opened only after every early return above, so those exits need no
        // CloseFactory call.
        baseDBFactory = DBFactory.Create(true);
        foreach (var item in contentArr)
        {
            // Items whose WaterMarkConfig is already set are skipped, so repeating the run does
            // not stamp the same image twice.
            if (string.IsNullOrEmpty(item.GetPropertyToString("WaterMarkConfig")) == true)
            {
                string fromImage = string.Empty;
                if (optionImage == "小图")
                {
                    if (string.IsNullOrEmpty(item.GetPropertyToString("SmallImageUrl")))
                    {
                        continue;
                    }
                    fromImage = bigPath + item.GetPropertyToString("SmallImageUrl");
                    // Source and target are the same path, so the image file is overwritten in
                    // place.
                    if (!this.WaterMark(config, fromImage, fromImage, waterImg))
                    {
                        baseDBFactory.CloseFactory(true);
                        if (waterImg != null)
                        {
                            waterImg.Dispose();
                        }
                        return "false";
                    }
                }
                else if (optionImage == "大图")
                {
                    if (string.IsNullOrEmpty(item.GetPropertyToString("BigImageUrl")))
                    {
                        continue;
                    }
                    fromImage = bigPath + item.GetPropertyToString("BigImageUrl");
                    if (!this.WaterMark(config, fromImage, fromImage, waterImg))
                    {
                        baseDBFactory.CloseFactory(true);
                        if (waterImg != null)
                        {
                            waterImg.Dispose();
                        }
                        return "false";
                    }
                }
                else if (optionImage == "大图和小图")
                {
                    // The small image is marked first; if it succeeds and the big one then fails,
                    // the small file stays watermarked while the item record is not updated.
                    if (!string.IsNullOrEmpty(item.GetPropertyToString("SmallImageUrl")))
                    {
                        fromImage = smallPath_2 + item.GetPropertyToString("SmallImageUrl"); ;
                        if (!this.WaterMark(config, fromImage, fromImage, waterImg))
                        {
                            baseDBFactory.CloseFactory(true);
                            if (waterImg != null)
                            {
                                waterImg.Dispose();
                            }
                            return "false";
                        }
                    }
                    if (!string.IsNullOrEmpty(item.GetPropertyToString("BigImageUrl")))
                    {
                        fromImage = bigPath_2 + item.GetPropertyToString("BigImageUrl");
                        if (!this.WaterMark(config, fromImage, fromImage, waterImg))
                        {
                            baseDBFactory.CloseFactory(true);
                            if (waterImg != null)
                            {
                                waterImg.Dispose();
                            }
                            return "false";
                        }
                    }
                }
                else if (optionImage == "关联小图")
                {
                    // Empty entries are dropped, so "a.jpg,,b.jpg" marks two files; an empty
                    // RelatedImages value marks none but still records the config.
                    string[] relateImages = item.GetPropertyToString("RelatedImages").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var relateImage in relateImages)
                    {
                        fromImage = bigPath + relateImage;
                        if (!this.WaterMark(config, fromImage, fromImage, waterImg))
                        {
                            baseDBFactory.CloseFactory(true);
                            if (waterImg != null)
                            {
                                waterImg.Dispose();
                            }
                            return "false";
                        }
                    }
                }
                // The config is stored only after every file of the item succeeded, which is what
                // makes the skip check above work on later runs.
                item.SetProperty("WaterMarkConfig", config);
                string error = string.Empty;
                if (!item.Update(out error))
                {
                    //回滚
                    baseDBFactory.CloseFactory(true);
                    return "false";
                }
            }
        }
        // Reached only when every item was marked and updated.
        baseDBFactory.CloseFactory(false);
        if (waterImg != null)
        {
            waterImg.Dispose();
        }
        return "true";
    }
    /// <summary>
    /// 把一个图像文件作为水印添加到指定的图像文件中
    /// </summary>
    /// <param name="config">水印配置参数，用分号区分：第2项为水印位置；第3项为水印类型(0:图片;1:文字)；其后为透明度，或字体、颜色、字号、粗体、文字、透明度</param>
    /// <param name="fromPath">源图像文件物理路径（包含文件名和扩展名）</param>
    /// <param name="toPath">目标图像文件物理路径（包含文件名和扩展名）</param>
    /// <param name="waterImg">用于作为水印的源图像对象</param>
    /// <returns></returns>
    private bool WaterMark(string config, string fromPath, string toPath, System.Drawing.Image waterImg)
    {
        // A missing source file counts as success, so content pointing at deleted images does not
        // stop the batch.
        if (!System.IO.File.Exists(fromPath))
        {
            return true;
        }
        // Fields are read by position: [1] is the position and [2] the type (0 image, 1 text). For
        // images, [3] is the alpha; for text, [3] to [8] are font, color, size, bold, text and
        // alpha. [0] is not read here. For example, "…;0;0.5" marks with the image at alpha 0.5.
        string[] configArr = config.Split(new char[] { ';' });
        if (configArr[2] == "0" && waterImg == null)
        {
            return false;
        }
        WaterMark waterMark = new WaterMark();

        //水印位置
        string waterPosition = configArr[1];
        //水印透明度
        float textAlpha = 0;
        // These defaults are used as-is for image watermarks, where only the alpha and position
        // come from the config.
        System.Drawing.FontFamily font = new System.Drawing.FontFamily("宋体");
        System.Drawing.Color fontColor = System.Drawing.Color.FromName("red");
        //字体大小
        int fontSize = 12;
        bool fontBlod = false;
        //文字水印
        string markText = string.Empty;
        System.Drawing.Image fromImg = null;
        try
        {
            // An unreadable image returns false, which aborts MarkImages.
            fromImg = System.Drawing.Image.FromFile(fromPath);
        }
        catch
        {
            return false;
        }
        System.Drawing.Image img = null;

        //保存目标图像文件前的格式
        System.Drawing.Imaging.ImageFormat imageType = null;
        // Any path containing .png after its first character is saved as PNG; everything else,
        // including GIF or BMP, is re-encoded as JPEG.
        if (fromPath.ToLower().IndexOf(".png") > 0)
        {
            imageType = System.Drawing.Imaging.ImageFormat.Png;
        }
        else
        {
            imageType = System.Drawing.Imaging.ImageFormat.Jpeg;
        }
        if (configArr[2] == "0")
        {
            textAlpha = _Convert.StrToFloat(configArr[3], 0);
            img = waterMark.Mark(fromImg, imageType, MarkType.Image, markText, waterImg, 0, 0, fontBlod, fontColor, textAlpha, font, fontSize, waterPosition);
        }
        else if (configArr[2] == "1")
        {
            font = new System.Drawing.FontFamily(configArr[3]);
            // Color.FromName with an unknown name gives a color whose ARGB value is 0 instead of
            // throwing.
            fontColor = System.Drawing.Color.FromName(configArr[4]);
            fontSize = _Convert.StrToInt(configArr[5], 12);
            fontBlod = _Convert.StrToBool(configArr[6], false);
            markText = configArr[7];
            textAlpha = _Convert.StrToFloat(configArr[8], 0);
            img = waterMark.Mark(fromImg, imageType, MarkType.Text, markText, waterImg, 0, 0, fontBlod, fontColor, textAlpha, font, fontSize, waterPosition);
        }
        // The source is disposed before saving because Image.FromFile keeps the file locked, and
        // toPath is the same file in every call from MarkImages.
        fromImg.Dispose();
        waterMark = null;
        // A type other than 0 or 1 leaves img null; that, or Mark returning null, counts as
        // success with the file unchanged.
        if (img == null)
        {
            return true;
        }
        try
        {
            img.Save(toPath, imageType);
        }
        catch (Exception ex)
        {
            // A save failure is logged and reported as false, which makes MarkImages close the
            // factory with true.
            SitePublicFunction.RecordError(ex);
            img.Dispose();
            return false;
        }
        //释放输出绘图图像对象
        img.Dispose();
        return true;

    }

    protected void Confirm_Click(object sender, EventArgs e)
    {
        Mark1.SaveFolder = "/Private/ProductImg/Other/";
        // The settings are saved before any validation, so they persist even when a check below
        // rejects the request.
        if (Mark1.Save() == false)
        {
            SitePublicFunction.Alert(this.Page, "保存配置失败");
            return;
        }
        string waterMarkImageURL = Mark1.WaterImage;
        int navigateID = _Convert.StrToInt(navigateList.SelectedValue, -1);
        int selectTypeId = _Convert.StrToInt(hdSelectTypeValue.Value, -1);
        int waterMarkType = _Convert.StrToInt(hdwaterMarkType.Value, -1);
        if (navigateID <= 0)
        {
            SitePublicFunction.Alert(this.Page, "请选择栏目");
            return;
        }
        // Only 0 is rejected; the default -1 from a missing or non-numeric hidden value selects
        // all types in MarkImages.
        if (selectTypeId == 0)
        {
            SitePublicFunction.Alert(this.Page, "请选择类别");
            return;
        }
        // An image watermark (type 0) with no image path is refused before any file is touched.
        if (waterMarkImageURL == "" && waterMarkType == 0)
        {
            SitePublicFunction.Alert(this.Page, "请选择水印图片路径");
            navigateList.SelectedValue = "-1";
            return;
        }

        // BindValue[0] is passed as the semicolon-separated config, and CurrentOption as the
        // image-set label that MarkImages matches.
        if (MarkImages(navigateID, selectTypeId, Mark1.BindValue[0], Mark1.CurrentOption, waterMarkImageURL) == "true")
        {
            SitePublicFunction.Alert(this.Page, "操作成功", this.Page.Request.Url.ToString());
        }
        else
        {
            // On failure the column selection is reset and the type list gets another placeholder
            // entry.
            SitePublicFunction.Alert(this.Page, "操作失败");
            navigateList.SelectedValue = "-1";
            typeList.Items.Add(new ListItem("请选择类别", "-1"));
        }
    }
}
