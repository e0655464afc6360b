/*
 * Saves a visitor's message from a form. It reads settings by position from the name-tagged
 * CyteNex_IsPostBack control. It then scans the direct children of the name-tagged "_Main"
 * container, collecting text box and drop-down values keyed by their BindField. From that map it
 * fills an Advisory, together with the time, a show flag, the client IP and a device flag, and
 * stores it through AdvisoryCollection. Every outcome, whether a missing control, a bad binding,
 * empty input, an exception or success, ends in a SitePublicFunction.Alert, and the configured url
 * goes with the success alert.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Cache;
using SolteVex.Site.Service;
using SolteVex.Web.UI;
using SolteVex.Web.UI.WebControls;

namespace SolteVex.Site.Control
{
    /// <summary>
    /// EIMS_C_10002 的摘要说明
    /// </summary>
    public class EIMS_C_10002_Submit : IControlRun
    {
        /// <summary>
        /// Page that Run searches for controls and shows alerts on; it is set once by the
        /// constructor.
        /// </summary>
        private Page _Page = null;
        #region 创建对象
        /// <summary>
        /// Factory used to obtain the control; version is accepted but not kept.
        /// </summary>
        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_10002_Submit(page, version, nameTag);
        }
        #endregion
        /// <summary>
        /// Prefix for the control IDs this class looks up, for example nameTag + "_IsPostBack" and
        /// nameTag + "_Main".
        /// </summary>
        string _NameTag = string.Empty;

        protected EIMS_C_10002_Submit(Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }

        public void Run()
        {
            // The postback control holds the configuration as an ordered attribute list; without
            // it the submit stops with an alert.
            CyteNex_IsPostBack iPostBack = (this._Page.FindControl(_NameTag + "_IsPostBack") as CyteNex_IsPostBack);//判断是否废弃
            if (null == iPostBack)
            {
                SitePublicFunction.Alert(this._Page, "出现错误，没有找到ID为\"" + _NameTag + "_IsPostBack\"的元素");
                return;
            }
            ArrayList alist = iPostBack.AttributeList;//获取某一个某个控件的属性

            // Attributes are read by position: 0 is the login flag, 2 the redirect flag, 3 the url
            // and 4 the type id. A list shorter than five entries makes the index throw.
            AttributeItem isLoginAttribute = (AttributeItem)alist[0];
            AttributeItem isTargetUrlAttribute = (AttributeItem)alist[2];
            AttributeItem urlAttribute = (AttributeItem)alist[3];
            AttributeItem typeIdAttribute = (AttributeItem)alist[4];


            bool isLogin = PublicFunction.ParseToBool(isLoginAttribute.Value, false);//是否登录提交

            bool isTargetUrl = PublicFunction.ParseToBool(isTargetUrlAttribute.Value, false);//是否需要跳转
            string url = urlAttribute.Value;//使用单个

            // Configured type id, with -1 when the attribute is null or not a number; a drop-down
            // below may replace it.
            int typeId = typeIdAttribute.Value != null ? Shove._Convert.StrToInt(typeIdAttribute.Value, -1) : -1;//咨询类型ID
            // Key the final type id is stored under; a drop-down replaces it with its own
            // BindField spelling.
            string typeIdField = @"TypeId";
            long id = -1;//用户合同意见反馈ID
            // Maps column names to raw string values; Add throws if two controls share a
            // BindField.
            Dictionary<string, string> bindFields = new Dictionary<string, string>();//提交表格字段

            Advisory advisory = Advisory.Create();
            User currentUser;
            // A UserId entry is added only when login submission is configured and the current
            // user is logged in.
            if (isLogin)
            {
                currentUser = User.Current();
                if (currentUser.IsLogin)
                {
                    bindFields.Add("UserId", id.ToString());
                }
            }
            // Without the container, Run returns silently and nothing is saved or shown.
            HtmlGenericControl form = this._Page.Form.FindControl(_NameTag + "_Main") as HtmlGenericControl;
            if (form == null) return;
            ControlCollection ctlList = form.Controls;
            string ctrlType = "";
            for (int i = 0; i < ctlList.Count; i++)
            {
                // Matching on the exact runtime type name means subclasses of these controls fall
                // through the switch and are ignored.
                ctrlType = ctlList[i].GetType().Name;//CyteNex_TextBox
                switch (ctrlType)
                {
                    case "CyteNex_TextBox":
                        CyteNex_TextBox txtBox = ctlList[i] as CyteNex_TextBox;
                        // Empty text or a box with no BindField is skipped, and continue moves on
                        // to the next control.
                        if (string.IsNullOrEmpty(txtBox.Text) || string.IsNullOrEmpty(txtBox.BindField)) continue;
                        bindFields.Add(txtBox.BindField, txtBox.Text);
                        break;

                    case "CyteNex_DropDownList":
                        CyteNex_DropDownList dropDownList = ctlList[i] as CyteNex_DropDownList;
                        // Any drop-down in the form must be bound to TypeId, ignoring case and
                        // surrounding spaces; otherwise the whole submit is aborted.
                        if (dropDownList.BindField.Trim().ToLower() != "typeid")
                        {
                            SitePublicFunction.Alert(this._Page, "请设置留言类型提交到数据表字段名");
                            return;
                        }
                        else
                        {
                            // The selection overrides the configured id only when it parses to a
                            // positive number. For example "3" gives typeId 3, while "0" or "abc"
                            // keeps the configured value.
                            int typeId2 = Shove._Convert.StrToInt(dropDownList.SelectedValue, -1);
                            if (typeId2 > 0)
                            {
                                typeId = typeId2;
                                typeIdField = dropDownList.BindField;
                                bindFields.Add(dropDownList.BindField, typeId.ToString());
                            }
                        }
                        break;
                }
            }
            #region 提交数据

            // An empty map means no field was filled in and no UserId entry was added, so nothing
            // is saved.
            if (bindFields.Count <= 0)
            {
                SitePublicFunction.Alert(this._Page, "留言提交失败,请检查提交到数据表对应字段设置！");
                return;
            }
            // Adds or overwrites the type entry. With no drop-down and a configured 5 this gives
            // TypeId=5; with nothing configured it gives -1.
            bindFields[typeIdField] = typeId.ToString();
            foreach (string key in bindFields.Keys)
            {
                // Each raw string is converted through the Field built for its key before it is
                // set on the advisory.
                advisory.SetProperty(key, Field.Create(2, key).ConvertData(bindFields[key]));
            }
            advisory.SetProperty("DateTime", DateTime.Now);
            advisory.SetProperty("isShow", true);
            advisory.SetProperty("ClientIp", PublicFunction.GetRealIP());
            // CurrentVisitDevice picks one flag by position: 1 IsPc, 2 IsMobile, 3 IsWeixin, 4
            // IsApp. A value above 4 throws.
            advisory.SetProperty(new string[] { "", "IsPc", "IsMobile", "IsWeixin", "IsApp" }[CachePage.CurrentVisitDevice], true);

            IDataContent content = null;
            string message = string.Empty;
            try
            {
                // Add returns the stored content and reports failure text through message. An
                // exception is logged and shown as a generic failure.
                content = AdvisoryCollection.Create().Add(advisory, out message);
            }
            catch (Exception e1)
            {
                SitePublicFunction.RecordError(e1);
                SitePublicFunction.Alert(this._Page, "留言提交失败");
                return;
            }
            // A positive ID means the record was stored. Otherwise the message from Add is logged
            // before the failure alert.
            if (content != null && content.ID > 0)
            {
                SitePublicFunction.Alert(this._Page, "留言提交成功", url);
            }
            else
            {
                SitePublicFunction.RecordMsg(message);
                SitePublicFunction.Alert(this._Page, "留言提交失败");
            }
            #endregion
        }
    }



}
