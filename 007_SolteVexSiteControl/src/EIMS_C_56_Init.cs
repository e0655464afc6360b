/*
 * Writes a Flash video player into the page. Default size, folder and player options are
 * overridden by positional attributes of the name-tagged postback control. One record is then read
 * from the configured table, T_Files by default. It is fetched by the Id query parameter, or else
 * it is the first file under the configured navigation scheme's file types. Its FileUrl, joined
 * with the folder, becomes the video path, all options are joined into one player query string,
 * and the object/embed markup replaces the contents of the name-tagged "_Paras" element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Web.UI.WebControls;

namespace SolteVex.Site.Control
{
    /// <summary>
    /// EIMS_C_56 的摘要说明
    /// </summary>
    public class EIMS_C_56_Init : IControlRun
    {
        private Page _Page = null;
        #region 创建对象
        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_56_Init(page, version, nameTag);
        }
        #endregion
        /// <summary>
        /// Prefix for the control IDs built in Run, for example nameTag + "_IsPostBack" and nameTag
        /// + "_Paras".
        /// </summary>
        string _NameTag = string.Empty;

        protected EIMS_C_56_Init(Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }

        public void Run()
        {
            //设置默认的配置属性
            string tableName = "";//表名
            // Width and height are copied as text into the width and height attributes of both the
            // object and embed tags.
            string swfWidth = "400";//Flash宽度
            string swfHight = "300";//Flash高度
            string filePath = "";//文件目录
            string navigateIdText = "";//导航方案ID
            string isAutoPlay = "true";//是否自动播放：FLV视频参数
            string isContinue = "true";//是否自动播放下一个视频
            string defaultVol = "75";//默认音量
            string isShowBar = "true";
            // Colors are kept in the 0x hex form the player reads; configured values are turned
            // into that form below.
            string barColor = "0x000033";//控制条颜色：
            string barTrans = "60";//控制栏背景透明度
            string glowColor = "0x66ff00";//播放按钮发光色
            string iconColor = "0xFFFFFF";//按钮符号颜色
            string textColor = "0xFFFFFF";//文字颜色
            string logoText = "";//播放器文字信息

            // -2 means no Id was given and selects the navigation-scheme query below; an Id that
            // cannot be parsed also yields -2.
            int navigateId = -2;

            if (_Page.Request["Id"] != null)
            {
                navigateId = PublicFunction.ParseToInt(_Page.Request["Id"], -2);
            }

            CyteNex_IsPostBack iPostBack;
            // Without the postback control every default stays. With it, the list must hold 17
            // entries, indexes 0 to 16, or the lookup throws.
            if (_Page.Form.FindControl(_NameTag + "_IsPostBack") != null)
            {
                iPostBack = (CyteNex_IsPostBack)_Page.Form.FindControl(_NameTag + "_IsPostBack");

                ArrayList alist = iPostBack.AttributeList;
                AttributeItem attibuteItem = (AttributeItem)alist[0];//单一文件化

                AttributeItem tableAttribute = (AttributeItem)alist[1];
                AttributeItem widthAttribute = (AttributeItem)alist[2];
                AttributeItem heightAttribute = (AttributeItem)alist[3];
                AttributeItem filePathAttribute = (AttributeItem)alist[4];
                AttributeItem urlAttribute = (AttributeItem)alist[5];//页面链接
                AttributeItem navigIdAttribute = (AttributeItem)alist[6];//导航方案ID
                AttributeItem isAutoPlayAttribute = (AttributeItem)alist[7];
                AttributeItem isConAttribute = (AttributeItem)alist[8];
                AttributeItem defaultVolPlayAttribute = (AttributeItem)alist[9];
                AttributeItem isShowBarAttribute = (AttributeItem)alist[10];
                AttributeItem barColorAttribute = (AttributeItem)alist[11];
                AttributeItem barTransAttribute = (AttributeItem)alist[12];
                AttributeItem glowColorAttribute = (AttributeItem)alist[13];
                AttributeItem iconColorAttribute = (AttributeItem)alist[14];
                AttributeItem textColorAttribute = (AttributeItem)alist[15];
                AttributeItem logoTextAttribute = (AttributeItem)alist[16];

                // Each setting replaces its default only when the attribute's Value is not null.
                if (tableAttribute.Value != null)
                {
                    tableName = tableAttribute.Value.ToString();
                }

                if (widthAttribute.Value != null)
                {
                    swfWidth = widthAttribute.Value.ToString();
                }

                if (heightAttribute.Value != null)
                {
                    swfHight = heightAttribute.Value.ToString();
                }

                if (filePathAttribute.Value != null)
                {
                    filePath = filePathAttribute.Value.ToString();
                }

                if (navigIdAttribute.Value != null)
                {
                    navigateIdText = navigIdAttribute.Value.ToString();
                }

                if (isAutoPlayAttribute.Value != null)
                {
                    isAutoPlay = isAutoPlayAttribute.Value.ToString();
                }

                if (isConAttribute.Value != null)
                {
                    isContinue = isConAttribute.Value.ToString();
                }

                if (defaultVolPlayAttribute.Value != null)
                {
                    defaultVol = defaultVolPlayAttribute.Value.ToString();
                }

                if (isShowBarAttribute.Value != null)
                {
                    isShowBar = isShowBarAttribute.Value.ToString();
                }

                if (barColorAttribute.Value != null)
                {
                    // A # color such as #000033 becomes 0x000033, the same form as the defaults.
                    barColor = barColorAttribute.Value.ToString().Replace("#", "0x");
                }

                if (barTransAttribute.Value != null)
                {
                    barTrans = barTransAttribute.Value.ToString();
                }

                if (glowColorAttribute.Value != null)
                {
                    glowColor = glowColorAttribute.Value.ToString().Replace("#", "0x");
                }

                if (iconColorAttribute.Value != null)
                {
                    iconColor = iconColorAttribute.Value.ToString().Replace("#", "0x");
                }

                if (textColorAttribute.Value != null)
                {
                    textColor = textColorAttribute.Value.ToString().Replace("#", "0x");
                }

                if (logoTextAttribute.Value != null)
                {
                    logoText = logoTextAttribute.Value.ToString();
                }
            }

            #region 获取配置的字段或者自动获取字段


            List<IDataContent> dataContents = null;
            //解析配置的字段
            Navigate.Create();
            // An empty or null table name falls back to T_Files.
            if (tableName == null || tableName == "")
            {
                // 默认为 导航侧边栏表T_Files
                tableName = "T_Files";
            }
            try
            {
                // With an Id the record is matched on [Id]. Otherwise navigateIdText goes into a
                // subquery on T_FileTypes.NavigateId, keeping rows that have a FileUrl, ordered by
                // [Order] and then newest DateTime.
                if (navigateId != -2)
                {
                    dataContents = DataCollectionFactory.CreateByTable(tableName).CreateContentCollection().ChildrensByObject(
                        "[Id] =" + navigateId + "", "", 0, 1);
                }
                else
                {
                    //根据导航方案取对应分类下的文件
                    dataContents = DataCollectionFactory.CreateByTable(tableName).CreateContentCollection().ChildrensByObject(
                        "TypeId in (select Id from  T_FileTypes where NavigateId = " + navigateIdText + ") and FileUrl IS NOT null", "[Order] asc,[DateTime] desc", 0, 1);
                }
            }
            catch (Exception Ex)
            {
                // A failed query is logged and Run returns, so no player markup is written.
                SitePublicFunction.RecordError(Ex);
                return;
            }

            string strAdvertiseMes = "";
            // The video path is "/" + folder + "/" + FileUrl, for example folder Video and FileUrl
            // a.flv give /Video/a.flv.
            if (dataContents != null && dataContents.Count > 0)
            {
                //取对应的视频路径及封面路径地址
                strAdvertiseMes = "/" + filePath.ToString() + "/" + dataContents[0].GetPropertyToString("FileUrl").ToString();//flv视频路径
                string imagePath = dataContents[0].GetPropertyToString("ImageUrl").ToString();//封面路径ImageUrl
            }
            else
            {
                // With no record, the path ends at the folder, for example "/Video/".
                strAdvertiseMes = "/" + filePath.ToString() + "/";
            }

            #endregion
            //拼接上下块
            StringBuilder strHtml = new StringBuilder();
            // The fixed tail of the string sets bar position, time display and buffer time in
            // addition to the configured options.
            string strFlashVars = "vcastr_file=" + strAdvertiseMes + "&IsAutoPlay=" + isAutoPlay + "&IsContinue=" + isContinue + "&IsShowBar=" + isShowBar + "&DefaultVolume=" + defaultVol
                + "&BarColor=" + barColor + "&BarTransparent=" + barTrans + "&GlowColor=" + glowColor + "&IconColor=" + iconColor + "&TextColor=" + textColor + "&LogoText=" + logoText
                + "&BarPosition=1&IsShowTime=1&BufferTime=2";
            // The object tag and the nested embed both load the same swf with the same option
            // string and size, so either form of plugin can play it.
            strHtml.Append("<object classid=\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\" codebase= \"http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,29,0\" width=\"" + swfWidth + "\" height=\"" + swfHight + "\"> ");
            strHtml.Append("<param name=\"movie\" value=\"/Flash/Contents/index/EIMS_CI_56_FlashPlay.swf?" + strFlashVars + "\"> ");
            strHtml.Append("<param name=\"quality\" value=\"high\"> ");
            strHtml.Append("<param name=\"WMode\" value=\"transparent\"> ");
            strHtml.Append("<param name=\"allowFullScreen\" value=\"true\" /> ");
            strHtml.Append("<embed src=\"/Flash/Contents/index/EIMS_CI_56_FlashPlay.swf?" + strFlashVars + "\" allowFullScreen=\"true\" quality=\"high\" pluginspage= \"http://www.macromedia.com/go/getflashplayer\" type=\"application/x-shockwave-flash\" wmode=\"transparent\"  width=\"" + swfWidth + "\" height=\"" + swfHight + "\"></embed>");
            strHtml.Append("</object>");
            //向页面输出播放器代码
            HtmlGenericControl scripts = (HtmlGenericControl)_Page.Form.FindControl(this._NameTag + "_Paras");
            // The "_Paras" element must exist, since the cast has no null check; its whole inner
            // HTML is replaced by the player markup.
            scripts.InnerHtml = strHtml.ToString();
        }
    }
}
