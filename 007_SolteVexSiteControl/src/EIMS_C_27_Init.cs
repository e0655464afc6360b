/*
 * Prepares a submission form. It reads settings from an attribute-list control whose id is given
 * by the submit button, then optionally fills a task-type dropdown. It pre-fills a job name from
 * the query string and switches a verification row on or off. If the submit button is missing,
 * nothing runs. The navigate id and arrive id read in the first step are shared by the later
 * steps: the type dropdown loads from that navigate, and the verification settings are looked up
 * by both ids. If the button has no `AttributeControlID`, those ids stay -1 and the type flag
 * stays false.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Shove._Web;
using System.Data.SqlClient;
using System.Collections;

using Shove;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Others;

namespace SolteVex.Site.Control
{
    public class EIMS_C_27_Init : IControlRun
    {
        /// <summary>
        /// `version` is not kept; only the page and the name tag are stored.
        /// </summary>
        protected EIMS_C_27_Init(System.Web.UI.Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }
        private System.Web.UI.Page _Page;

        public static IControlRun Create(System.Web.UI.Page page, int version, string nameTag)
        { 
            return new EIMS_C_27_Init(page,version,nameTag);
        }
        //控件唯一名,
        private string _NameTag = string.Empty;

        public void Run()
        {
            int jobId = -1;
            int arriveId = -1;
            bool showType = false;
            int navigateId = -1;


            // A direct cast: a missing control gives null and an early return, but a control of
            // another type would throw.
            CyteNex_Button submitButton = (CyteNex_Button)this._Page.Form.FindControl(_NameTag + "_Submit");
            if (submitButton == null)
            {
                return;
            }


            string nameTag_isBack = submitButton.AttributeControlID;
            if (!String.IsNullOrEmpty(nameTag_isBack))
            {
                // Positional settings need at least six entries: 0 popup flag, 1 popup url, 2
                // navigate id, 3 arrive id, 5 show-type flag. Entry 4 is not read.
                CyteNex_IsPostBack ctl_isBack = (CyteNex_IsPostBack)this._Page.Form.FindControl(nameTag_isBack);
                ArrayList list_isBack = ctl_isBack.AttributeList;

                AttributeItem item = (AttributeItem)list_isBack[0];
                //是否弹出添加框
                bool isPop = item.Value.ToString().ToLower()=="true"?true:false;
                item = (AttributeItem)list_isBack[1];
                //弹出窗口的url
                string popUrl = item.Value.ToString();
                item = (AttributeItem)list_isBack[2];
                navigateId = PublicFunction.ParseToInt(item.Value.ToString(), -1);
                item = (AttributeItem)list_isBack[3];
                arriveId = PublicFunction.ParseToInt(item.Value.ToString(), -1);
                //其他属性-过滤条件
                item = (AttributeItem)list_isBack[5];

                //作业类型
                showType = PublicFunction.ParseToBool(item.Value.ToString(),false);
            }

            //作业类型
            HtmlTableRow showDom = (HtmlTableRow)this._Page.Form.FindControl(_NameTag + "_ShowType");
            CyteNex_DropDownList taskLevel = (CyteNex_DropDownList)this._Page.Form.FindControl(_NameTag + "_Type");
            // The dropdown is filled only when the flag is set and the dropdown exists; otherwise
            // the type row, if present, is hidden.
            if (showType==true && taskLevel!=null)
            {
                //作业类型
                Navigate navigate = Navigate.Create(navigateId);
                // Only top-level items are loaded, meaning `ParentId` is -1 or null, sorted by
                // `[Order]`.
                List<IDataContent> data = navigate.ContentCollection.ChildrensByObject("Navigate=" + navigate.ID + " and (ParentId=-1 or ParentId is null)","[Order]");
                //装载数据
                taskLevel.DataSource = data;
                taskLevel.DataTextField = "Name";
                taskLevel.DataValueField = "Id";
                taskLevel.DataBind();
                // The placeholder is inserted after `DataBind` so binding does not remove it; it
                // sits at index 0 with value -1.
                taskLevel.Items.Insert(0,new ListItem("请选择","-1"));
                // Exposes the navigate's type table id to client script as the `nTableId`
                // attribute.
                taskLevel.Attributes.Add("nTableId", navigate.TypeTableId.ToString());
            }
            else if(showDom!=null)
            {
                showDom.Visible = false;
            }
            
            //反显工作任务名称
            if (this._Page.Request["jobId"] != null)
            {
                // A non-numeric `jobId` becomes -1 and is still passed to `Job.Create`.
                jobId = PublicFunction.ParseToInt(this._Page.Request["jobId"].ToString(), -1);
                if (this._Page.Form.FindControl(_NameTag + "_Job") != null)
                {
                    CyteNex_TextBox txtJob = (CyteNex_TextBox)this._Page.Form.FindControl(_NameTag + "_Job");
                    Job job = Job.Create(jobId);
                    txtJob.Text = job.Name;
                }
            }


            #region 处理验证机制
            HtmlTableRow showChk = (HtmlTableRow)this._Page.Form.FindControl(_NameTag + "_CHK");

            if (showChk == null)
            {
                return;
            }

            bool isChk = false;
            // Both timing attributes start at "0", so they exist even when no settings record is
            // found or the lookup throws.
            showChk.Attributes.Add("iptime","0");
            showChk.Attributes.Add("usertime", "0");
            try
            {
                // Only the first returned record's settings are used.
                List<AdvisoryReceiveList> acData = AdvisoryReceiveList.Create(navigateId, arriveId);
                if (acData.Count > 0)
                {
                    isChk = PublicFunction.ParseToBool(acData[0].IsChk.ToString(), false);
                    showChk.Attributes["iptime"] = PublicFunction.ParseToInt(acData[0].IPTime.ToString(), 0).ToString();
                    showChk.Attributes["usertime"] = PublicFunction.ParseToInt(acData[0].UserTime.ToString(), 0).ToString();
                }

                // Client code can read the `check` attribute: "1" with the row shown, "0" with it
                // hidden.
                if (isChk)
                {
                    showChk.Style.Add(HtmlTextWriterStyle.Display, "block");
                    showChk.Attributes["check"] = "1";
                }
                else
                {
                    showChk.Style.Add(HtmlTextWriterStyle.Display, "none");
                    showChk.Attributes["check"] = "0";
                }
            }
            catch (Exception ex)
            {
                // On failure the error goes to `SysError` and the row keeps its "0" defaults
                // without a `check` attribute.
                SitePublicFunction.SysError(ex);
            }
            #endregion
        }
    }
}
