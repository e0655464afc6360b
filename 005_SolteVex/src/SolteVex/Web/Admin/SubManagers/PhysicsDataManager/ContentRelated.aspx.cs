/*
 * Admin page that lists the contents of one navigation column that an item can be related to, and
 * preloads the relations the item already has. On first load, BindData reads nId and Id from the
 * query string and fills the column and category drop-downs. It binds the column's shown contents,
 * except the item itself, to the data control. It then reads T_NavigateRelation for that item and
 * packs each related entry into hiddList for the client.
 */
namespace SolteVex.Web.Admin.SubManagers.PhysicsDataManager
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Web;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using SolteVex.Site.Service.Base;
    using Shove;
    using Shove._Web;
    using Shove.DatabaseFactory;
    using System.Data.SqlClient;
    using SolteVex.Site.Business.Navigate.AdminRule;
    using SolteVex.Site.Business.Navigate.Base;
    using SolteVex.Site.Business.Navigate.Public;
    using SolteVex.Site.Business;
    
    public class AppContentRelated : AdminBasePage
    {
        protected global::System.Web.UI.WebControls.DropDownList dropNavigates;

        protected global::System.Web.UI.WebControls.DropDownList dropType;

        protected global::SolteVex.Web.UI.WebControls.CyteNex_Data ShoveWebContrl_Data;

        protected global::System.Web.UI.WebControls.HiddenField hiddList;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
			
				protected new global::System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected new global::System.Web.HttpApplication ApplicationInstance
        {
            get
            {
                return ((global::System.Web.HttpApplication)(this.Context.ApplicationInstance));
            }
        }

        /// <summary>
        /// Holds "Title" when the column's data type is 2 and "Name" otherwise; it stays empty when
        /// BindData returns before that point.
        /// </summary>
        public string titleFieldName = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                BindData();
            }
        }

        private void BindData()
        {
            // Both default to -1 when absent or non-numeric. Without nId nothing is bound; Id -1
            // excludes no content, and the relation lookup then uses ContentId=-1.
            int nId = Shove._Convert.StrToInt(Request["nId"], -1);
            int Id = Shove._Convert.StrToInt(Request["Id"], -1);
            if (nId == -1)
            {
                return;
            }

            // Each option carries the column's data type id in an ntype attribute beside its Id
            // value.
            List<SolteVex.Site.Business.Navigate.Public.Navigate> navs = NavigateCollection.Create().ChildrensByObject(SitePublicEnum.DeviceDataType.普通数据, "IsManage and IsShow", string.Empty, 0, 0);
            ListItem li;
            foreach (SolteVex.Site.Business.Navigate.Public.Navigate nav in navs)
            {
                li = new ListItem(nav.GetPropertyToString("Name"), nav.GetPropertyToString("Id"));
                li.Attributes.Add("ntype", (int)nav.DataTypeId + "");
                this.dropNavigates.Items.Add(li);
            }
            this.dropNavigates.Items.Insert(0, new ListItem("请选择栏目", "-1"));
            // SelectedValue expects nId to be among the listed columns, since a ListControl
            // rejects a value that is not in Items.
            this.dropNavigates.SelectedValue = nId + "";

            SolteVex.Site.Business.Navigate.Public.Navigate nvInstance = SolteVex.Site.Business.Navigate.Public.Navigate.Create(nId);
            string typetable = nvInstance.TypeTable;
            int nDataType = nvInstance.DataTypeId;
            // A column without a type table has no categories or contents to list, so binding
            // stops after the column list.
            if (string.IsNullOrEmpty(typetable))
            {
                return;
            }
            AdminUser loginUser = AdminUser.Current();

            // Only shown categories for which the current admin holds a navigate rule are offered;
            // when none remain, the method stops before listing contents.
            List<SolteVex.Site.Business.Navigate.Base.IDataType> types = nvInstance.TypeCollection.ChildrensByObject("IsShow", string.Empty, 0, 0).FindAll(delegate(IDataType item)
            {
                return loginUser.HasNavigateRule(item.NavigateId, item.ID);
            }
            );

            if (types == null || types.Count == 0)
            {
                return;
            }

            dropType.Items.Clear();
            dropType.Items.Add("请选择类别");
            dropType.Items[dropType.Items.Count - 1].Value = "-1";
            EIMS3_BPublicFunction.DropDownAddSubType<Site.Business.Navigate.Base.IDataType>(dropType, types, -1, 0, "Id", "Name");

            // With Id 12 and nId 5 the condition becomes "IsShow and Id!=12 and TypeId in (...)",
            // filled with column 5's AllTypeIDS.
            string condition = string.Empty;
            condition = "IsShow";
            if (Id != -1)
            {
                condition += " and Id!=" + Id;
            }

            // Always true here, since nId -1 returned earlier.
            if (nId != -1)
            {
                condition += " and TypeId in (" + SolteVex.Site.Business.Navigate.Public.Navigate.Create(nId).AllTypeIDS + ")";
            }
            List<IDataContent> infos = nvInstance.ContentCollection.ChildrensByObject(SitePublicEnum.DeviceDataType.普通数据, condition, string.Empty, 0, 0);

            titleFieldName = nDataType == 2 ? "Title" : "Name";

            int num = 1;
            foreach (IDataContent info in infos)
            {
                // Each item is tagged with the column id and a 1-based position under the
                // __NavigateId and __index property names.
                info.SetProperty("__NavigateId", nId);
                info.SetProperty("__index", num++);
            }

            this.ShoveWebContrl_Data.DataSource = infos;
            this.ShoveWebContrl_Data.DataBind();

            DataTable dt = null;
            string str = string.Empty;
                    
            DBFactory dbFactory = DBFactory.Create(false);

            try
            {
                dt = dbFactory.Factory.Open("T_NavigateRelation"
                    , new Factory.FieldCollect(new string[] { "RelaNavigateId", "RelaTypeId", "RelaContentId" })
                    , "NavigateId=" + nId + " and ContentId=" + Id, string.Empty, 0, 0);

                foreach (DataRow dr in dt.Rows)
                {
                    SolteVex.Site.Business.Navigate.Public.Navigate instance = SolteVex.Site.Business.Navigate.Public.Navigate.Create(Shove._Convert.StrToLong(dr["RelaNavigateId"].ToString(), -1));

                    string tmpFieldName = instance.DataTypeId == 2 ? "Title" : "Name";

                    string tmpName = instance.CreateContent(Shove._Convert.StrToLong(dr["RelaContentId"].ToString(), -1)).GetPropertyToString(SitePublicEnum.DeviceDataType.普通数据, tmpFieldName);
                    
                    // Entries have the form RelaNavigateId,RelaTypeId,RelaContentId,name and are
                    // joined by |, so two relations give "3,7,42,A|3,7,43,B".
                    str += string.IsNullOrEmpty(str) ? dr["RelaNavigateId"] + "," + dr["RelaTypeId"] + "," + dr["RelaContentId"] + "," + tmpName : "|" + dr["RelaNavigateId"] + "," + dr["RelaTypeId"] + "," + dr["RelaContentId"] + "," + tmpName;
                }
            }
            catch (Exception ex)
            {
                // On a read or lookup failure the error is logged and hiddList keeps its empty
                // value.
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }

            dbFactory.CloseFactory(false);

            this.hiddList.Value = str;
        }
    }
}
