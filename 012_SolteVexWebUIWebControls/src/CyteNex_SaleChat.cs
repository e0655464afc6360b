/*
 * Renders a floating customer-service box that lists contact entries read from the content table
 * of a navigation item. RenderControl loads the navigation item from DS.NavigateId and builds a
 * filter from up to four type ids plus a device flag chosen by DS.DataType. It then fetches the
 * matching records and writes a stylesheet link, a box that is either open or revealed on hover,
 * one link block per record whose TypeId matches a configured id, and scripts that start the
 * floating behaviour. The nested DataFrom class holds all of these settings as one expandable
 * designer property. Any exception during rendering is caught, and a fixed fallback div is written
 * instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// 浮动客服
    /// </summary>
    [ToolboxData("<{0}:CyteNex_SaleChat runat=server></{0}:CyteNex_SaleChat>")]
    public class CyteNex_SaleChat: WebControl
    {
        #region 字段

        /// <summary>
        /// Created when the control is constructed and exposed read-only through DS, so the
        /// designer edits its members in place rather than replacing the object. Dispose sets it to
        /// null.
        /// </summary>
        private DataFrom _DS = new DataFrom();
        /// <summary>
        /// Compared against the exact string "true". Any other value, including "True" or an empty
        /// string, renders the collapsed hover version.
        /// </summary>
        private string _IsOpen = string.Empty;

        #endregion 字段

        #region 初始化

        /// <summary>
        /// 说明：构造函数
        /// </summary>
        public CyteNex_SaleChat()
        {

        }

        #endregion 初始化

        #region 属性

        /// <summary>
        /// Content serialization stores DataFrom's individual properties in the control tag instead
        /// of storing the object as a single value.
        /// </summary>
        [NotifyParentProperty(true)]
        [Description("设置数据来源")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("自定义属性")]
        [DisplayName("数据来源")]
        public DataFrom DS
        {
            get
            {
                return _DS;
            }
        }

        /// <summary>
        /// 说明：设置是否打开
        /// </summary>
        [DisplayName("浮动客服是否默认打开")]
        [Description("浮动客服是否默认打开")]
        [Category("自定义属性")]
        public virtual string IsOpen
        {
            get
            {
                return _IsOpen;
            }

            set
            {
                _IsOpen = value;
            }
        }

        #endregion 属性

        #region 方法

        /// <summary>
        /// 说明：输出控件
        /// </summary>
        /// <param name="output">HTML书写器，将服务器控件内容用HTML的格式输出</param>
        public override void RenderControl(HtmlTextWriter output)
        {
            // Because RenderControl itself is overridden, the Visible check that the base method
            // would normally perform is done here.
            if (!Visible)
            {
                return;
            }

            try
            {
                // Without a navigation id, nothing at all is written.
                if (string.IsNullOrEmpty(DS.NavigateId))
                {
                    return;
                }

                // The navigation item provides both the content table name checked next and the
                // content collection queried further down.
                Navigate Nav = Navigate.Create(Shove._Convert.StrToLong(DS.NavigateId, -1));
                if (string.IsNullOrEmpty(Nav.ContentTable))
                {
                    return;
                }

                // Joins the non-empty type ids with commas. For example, QQ "3", MSN empty, SKYPE
                // "5" and ALI empty give "3,5", which becomes "TypeId in (3,5)".
                string TypeIdSql = DS.QQTypeId;
                TypeIdSql += (string.IsNullOrEmpty(DS.MSNTypeId) ? string.Empty : "," + DS.MSNTypeId);
                TypeIdSql += (string.IsNullOrEmpty(DS.SKYPETypeId) ? string.Empty : "," + DS.SKYPETypeId);
                TypeIdSql += (string.IsNullOrEmpty(DS.ALITypeId) ? string.Empty : "," + DS.ALITypeId);
                // TrimStart removes the leading comma left when QQTypeId is empty; for example,
                // ",5" becomes "5". When all four ids are empty, the filter stays empty rather
                // than becoming "TypeId in ()".
                TypeIdSql = string.IsNullOrEmpty(TypeIdSql) ? string.Empty : "TypeId in (" + TypeIdSql.TrimStart(',') + ")";

                // Appends the device flag for the chosen data type, adding " and " only when a
                // type filter already exists. For example, "TypeId in (3,5)" with the PC member
                // becomes "TypeId in (3,5) and DeviceP=1", and with no type ids the filter is just
                // "DeviceP=1". Values not listed in the switch add no device condition.
                switch (DS.DataType)
                {
                    case Enums.DataType.PC数据:
                        TypeIdSql += (string.IsNullOrEmpty(TypeIdSql) ? "DeviceP=1" : " and DeviceP=1");
                        break;
                    case Enums.DataType.手机数据:
                        TypeIdSql += (string.IsNullOrEmpty(TypeIdSql) ? "DeviceM=1" : " and DeviceM=1");
                        break;
                    case Enums.DataType.微信数据:
                        TypeIdSql += (string.IsNullOrEmpty(TypeIdSql) ? "DeviceW=1" : " and DeviceW=1");
                        break;
                    case Enums.DataType.APP数据:
                        TypeIdSql += (string.IsNullOrEmpty(TypeIdSql) ? "DeviceApp=1" : " and DeviceApp=1");
                        break;
                    default:
                        break;
                }

                List<IDataContent> Li = Nav.ContentCollection.ChildrensByObject(TypeIdSql, "", 0, 0);

                // A null or empty result ends rendering before any markup is written, so the
                // stylesheet link is left out as well.
                if (Li == null || Li.Count < 1)
                {
                    return;
                }

                output.WriteLine(" <link rel=\"stylesheet\" type=\"text/css\" href=\"/Css/Control_SaleChat.css\" />");

                // Both are reassigned for each QQ record and only carry the built URLs from where
                // they are computed to that record's output line.
                string QQTalkTo = "";
                string QQTalkTo1 = "";

                // In open mode the panel is shown at once and there is no hover bar. Otherwise a
                // bar image calls SaleChat_show on mouseover, the panel starts hidden, and
                // SaleChat_hideMsgBox runs on mouseout. Every id is prefixed with ClientID so the
                // client functions address this instance's elements.
                if (IsOpen == "true")
                {
                    output.WriteLine(@"<div class=""SaleChat_qqbox"" id=""" + ClientID + @"divQQbox"">");
                    output.WriteLine(@"<div class=""SaleChat_qqkf"" style=""display: block;"" id=""" + ClientID + @"contentid"">");
                    output.WriteLine(@"<div class=""SaleChat_qqkfbt"" id=""" + ClientID + @"qq""></div>");

                }
                else
                {
                    output.WriteLine(@"<div class=""SaleChat_qqbox"" id=""" + ClientID + @"divQQbox"">");
                    output.WriteLine(@"<div class=""SaleChat_qqlv"" id=""" + ClientID + @"meumid"" onmouseover=""SaleChat_show('" + ClientID + @"meumid', '" + ClientID + @"contentid')""><img src=""/Images/Control/salechat_qqbar.png""></div>");
                    output.WriteLine(@"<div class=""SaleChat_qqkf"" style=""display: none;"" id=""" + ClientID + @"contentid"" onmouseout=""SaleChat_hideMsgBox(event, '" + ClientID + @"meumid', '" + ClientID + @"contentid')"">");
                    output.WriteLine(@"<div class=""SaleChat_qqkfbt"" id=""" + ClientID + @"qq""></div>");

                }

                // Each record's TypeId is read as a long and compared as text with each configured
                // id. So an id written as "03" never matches a record whose TypeId is 3.
                string TypeId;
                foreach (var item in Li)
                {
                    TypeId = item.GetPropertyToLong("TypeId").ToString();
                    // The four checks are separate ifs, not else-ifs. If two services are
                    // configured with the same id, a matching record is written once for each of
                    // them.
                    if (!string.IsNullOrEmpty(DS.QQTypeId) && TypeId == DS.QQTypeId)
                    {
                        // TableFiles names the column holding the account number and
                        // TableFilesTitle names the column for the display text; both are encoded
                        // before being inserted into links.
                        QQTalkTo1 = "http://wpa.qq.com/msgrd?v=1&uin=" + HttpUtility.UrlEncode(item.GetPropertyToString(DS.TableFiles)) + "&site=" + HttpUtility.UrlEncode(item.GetPropertyToString(DS.TableFilesTitle)) + "&menu=yes";
                        // The account value is URL-encoded for the query string here, and the
                        // whole URL is HTML-encoded again when it is placed in the attribute on
                        // the output line.
                        QQTalkTo = "http://wpa.qq.com/pa?p=1:" + HttpUtility.UrlEncode(item.GetPropertyToString(DS.TableFiles)) + ":4";

                        output.WriteLine(@"<div class=""SaleChat_qqkfhm SaleChat_bgdh"">");
                        output.WriteLine(@"<a target=""_blank"" href='" + HttpUtility.HtmlEncode(QQTalkTo1) + "' target='_blank'><img src='" + HttpUtility.HtmlEncode(QQTalkTo) + "'  border='0' alt='QQ' />" + HttpUtility.HtmlEncode(item.GetPropertyToString(DS.TableFilesTitle)) + "</a>");
                        output.WriteLine(@"</div>");

                    }
                    if (!string.IsNullOrEmpty(DS.MSNTypeId) && TypeId == DS.MSNTypeId)
                    {
                        output.WriteLine(@"<div class=""SaleChat_qqkfhm SaleChat_bgdh"">");
                        // MSN entries use a local icon image and an msnim chat link built from the
                        // account column, with the title column as the link text.
                        output.WriteLine(@"<img src=""/Images/Control/salechat_msn.gif"" width=""18"" height=""17"" border=""0"" alt=""MSN"" /><a href=""msnim:chat?contact=" + HttpUtility.HtmlEncode(item.GetPropertyToString(DS.TableFiles)) + @""">" + HttpUtility.HtmlEncode(item.GetPropertyToString(DS.TableFilesTitle)) + "</a>");
                        output.WriteLine(@"</div>");
                    }
                    if (!string.IsNullOrEmpty(DS.SKYPETypeId) && TypeId == DS.SKYPETypeId)
                    {
                        output.WriteLine(@"<div class=""SaleChat_qqkfhm SaleChat_bgdh"">");
                        // SKYPE entries show a status image inside a call link and do not use the
                        // title column.
                        output.WriteLine(@"<a href=""skype:" + HttpUtility.HtmlEncode(item.GetPropertyToString(DS.TableFiles)) + @"?call"" on-click=""return skypeCheck();""><img src=http://mystatus.skype.com/smallclassic/" + HttpUtility.UrlEncode(item.GetPropertyToString(DS.TableFiles)) + @" style=""border: none;"" alt=""Call me!"" /></a> ");
                        output.WriteLine(@"</div>");
                    }
                    if (!string.IsNullOrEmpty(DS.ALITypeId) && TypeId == DS.ALITypeId)
                    {
                        output.WriteLine(@"<div class=""SaleChat_qqkfhm SaleChat_bgdh"">");
                        // ALI entries use the account column in both the chat link and the status
                        // image, and the title column as both the alt text and the link text.
                        output.WriteLine(@"<a href=""http://amos1.taobao.com/msg.ww?v=2&uid=" + HttpUtility.UrlEncode(item.GetPropertyToString(DS.TableFiles)) + @"&s=2"" target=""_blank""><img src=""http://amos1.taobao.com/online.ww?v=2&uid=" + HttpUtility.UrlEncode(item.GetPropertyToString(DS.TableFiles)) + @"&s=2"" width=""16"" height=""16"" border=""0"" alt=""" + HttpUtility.HtmlEncode(item.GetPropertyToString(DS.TableFilesTitle)) + @""" />" + HttpUtility.HtmlEncode(item.GetPropertyToString(DS.TableFilesTitle)) + "</a>");
                        output.WriteLine(@"</div>");
                    }

                }

                // Closes the panel div that was opened in whichever branch ran above.
                output.WriteLine(@"</div>");
                // The script file is included once for each control instance, followed by an
                // inline call that binds the floating behaviour to this instance's box id.
                output.WriteLine(@"<script language=""javascript"" type=""text/javascript"" src=""/Js/Control_SaleChat.js""></script>");
                output.WriteLine(@"<script language=""javascript"" type=""text/javascript"">SaleChat_initFloatTips('" + ClientID + @"divQQbox');</script>");
                output.WriteLine(@"</div>");

            }
            catch
            {
                // Catches any exception from the lookup, the query or the writing. Markup already
                // written before the failure stays in the output, followed by this fixed div.
                output.WriteLine("<div>调取浮动客服</div>");
            }
        }
        public override void Dispose()
        {
            // After disposal DS returns null, so rendering again would throw inside the try block
            // and end in the fallback div.
            _DS = null;
            base.Dispose();
        }
        /// <summary>
        /// 浮动客服数据源
        /// </summary>
        [Serializable]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class DataFrom
        {
            /// <summary>
            /// 栏目ID
            /// </summary>
            [NotifyParentProperty(true)]
            [DisplayName("栏目ID")]
            [Description("设置绑定栏目的ID(栏目编号),号码取的是内容表")]
            public string NavigateId
            {
                get
                {
                    return _NavigateId;
                }
                set
                {
                    _NavigateId = value;
                }
            }

            /// <summary>
            /// Parsed to a number only at render time. An empty value makes the control render
            /// nothing.
            /// </summary>
            private string _NavigateId = "";

            /// <summary>
            /// 说明：设置栏目的QQ类别ID
            /// </summary>
            [NotifyParentProperty(true)]
            [Description("设置绑定栏目表的QQ类别ID")]
            [DisplayName("QQ类别ID")]
            public string QQTypeId
            {
                get
                {
                    return _QQTypeId;
                }
                set
                {
                    _QQTypeId = value;
                }
            }

            /// <summary>
            /// Each of the four type ids is inserted as-is into the "TypeId in (...)" list and is
            /// also compared as text with every record's TypeId.
            /// </summary>
            private string _QQTypeId = "";

            /// <summary>
            /// 说明：设置栏目的MSN类别ID
            /// </summary>
            [NotifyParentProperty(true)]
            [Description("设置绑定栏目表的MSN类别ID")]
            [DisplayName("MSN类别ID")]
            public string MSNTypeId
            {
                get
                {
                    return _MSNTypeId;
                }
                set
                {
                    _MSNTypeId = value;
                }
            }

            private string _MSNTypeId = "";

            /// <summary>
            /// 说明：设置栏目的SKYPE类别ID
            /// </summary>
            [NotifyParentProperty(true)]
            [Description("设置绑定栏目表的SKYPE类别ID")]
            [DisplayName("SKYPE类别ID")]
            public string SKYPETypeId
            {
                get
                {
                    return _SKYPETypeId;
                }
                set
                {
                    _SKYPETypeId = value;
                }
            }

            private string _SKYPETypeId = "";

            /// <summary>
            /// 说明：设置栏目的ALI类别ID
            /// </summary>
            [NotifyParentProperty(true)]
            [Description("设置绑定栏目表的ALI类别ID")]
            [DisplayName("ALI类别ID")]
            public string ALITypeId
            {
                get
                {
                    return _ALITypeId;
                }
                set
                {
                    _ALITypeId = value;
                }
            }

            private string _ALITypeId = "";

            /// <summary>
            /// 说明：设置绑定号码的字段
            /// </summary>
            [NotifyParentProperty(true)]
            [Description("设置绑定号码的字段")]
            [DisplayName("设置号码字段")]
            public string TableFiles
            {
                get
                {
                    return _TableFiles;
                }
                set
                {
                    _TableFiles = value;
                }
            }

            /// <summary>
            /// Holds the name of the record property that contains the account; each record is read
            /// through GetPropertyToString with this name.
            /// </summary>
            private string _TableFiles = "";

            /// <summary>
            /// 说明：设置绑定提示文字的字段
            /// </summary>
            [NotifyParentProperty(true)]
            [Description("设置绑定提示文字的字段")]
            [DisplayName("设置提示文字字段")]
            public string TableFilesTitle
            {
                get
                {
                    return _TableFilesTitle;
                }
                set
                {
                    _TableFilesTitle = value;
                }
            }

            /// <summary>
            /// Holds the name of the record property used for the display text, which appears as
            /// link text or alt text depending on the service.
            /// </summary>
            private string _TableFilesTitle = "";

            /// <summary>
            /// 说明：设置获取的数据类型
            /// </summary>
            [NotifyParentProperty(true)]
            [Description("设置获取的数据类型")]
            [DisplayName("数据类型")]
            public Enums.DataType DataType
            {
                get
                {
                    return _DataType;
                }
                set
                {
                    _DataType = value;
                }
            }

            /// <summary>
            /// Defaults to the PC member, so the DeviceP condition is added unless the setting is
            /// changed.
            /// </summary>
            private Enums.DataType _DataType = Enums.DataType.PC数据;
        }
        #endregion
    }
}
