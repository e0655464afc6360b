/*
 * Admin dialog page that turns static-HTML generation on or off for one navigation entry, chosen
 * by the "Id" request value. On first load it asks EimsToHtmlHelper whether generation is on and
 * whether it is running, then shows either the start panel, with the entry's saved HTML directory
 * filled in, or the stop panel. The start button checks the data provider, normalizes and
 * validates the directory name, enables generation, and then adds T_ColumnsConfig rows for the
 * HtmlFileName/UpdateHTML columns. Either stop button disables generation and removes those same
 * rows. Each handler that gets past its early checks ends by writing a script that calls the
 * parent window's JqueryDialog.SubmitCompleted.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using Shove;
using SolteVex.Ajax;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Service.Base;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

public partial class Admin_Edit_AspxToHtml : AdminBasePage,System.Web.SessionState.IRequiresSessionState
{
    #region 属性、变量
    /// <summary>
    /// Shared helper that every handler uses both for the on/running checks and for switching
    /// generation on or off.
    /// </summary>
    private EimsToHtmlHelper eims = new EimsToHtmlHelper();
    /// <summary>
    /// A new page instance is built for each request, so this state only lives for the duration of
    /// the first-load logic in Page_Load.
    /// </summary>
    private HtmlState m_HtmlState = HtmlState.Off;


    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }
    protected HttpApplication ApplicationInstance
    {
        get
        {
            return Context.ApplicationInstance;
        }
    }
    /// <summary>
    /// NavigateName and naviId are recomputed in each handler from Request["Id"] and the textbox,
    /// because field values do not survive between postbacks.
    /// </summary>
    private string NavigateName = "";
    private int naviId = -1;

    /// <summary>
    /// Page_Load maps the helper's answers onto Off, Stoped and Runing; no code in this class
    /// assigns On.
    /// </summary>
    public enum HtmlState
    {
        /// <summary>
        /// 开启静态化
        /// </summary>
        On,

        /// <summary>
        /// 关闭静态化
        /// </summary>
        Off,

        /// <summary>
        /// 正在生成静态化
        /// </summary>
        Runing,

        /// <summary>
        /// 静态化生成器正在关闭
        /// </summary>
        Stoped,
    }
    #endregion

    #region 页面加载
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // A missing or non-numeric Id becomes -1.
            naviId = Shove._Convert.StrToInt(Request["Id"], -1);

            m_HtmlState = HtmlState.Off;

            // On and running gives Runing, on but not running gives Stoped, and otherwise the
            // state stays Off.
            if (eims.CheckAspxToHtmlIsOn(naviId))
            {
                m_HtmlState = HtmlState.Stoped;
                if (eims.CheckAspxToHtmlIsRun(naviId))
                {
                    m_HtmlState = HtmlState.Runing;
                }
            }
            else
            {
                // The directory textbox is prefilled only when generation is off, so the start
                // form opens with the entry's current HtmlSaveDirectory.
                Navigate navigate = Navigate.Create(naviId);
                if (navigate != null)
                {
                    NavigateId.Value = navigate.HtmlSaveDirectory;
                }
            }


            // Every state other than Off shows the stop panel, so Stoped and Runing look the same
            // on this page.
            runToHtml.Visible = m_HtmlState == HtmlState.Off;
            stopToHtml.Visible = !(m_HtmlState == HtmlState.Off);
        }
    }
    #endregion

    protected void bt_Submit_Click(object sender, EventArgs e)
    {
        string error = string.Empty;
        // GetDataProvider reports problems through the out parameter, and any non-empty error
        // stops the handler before anything changes.
        string providerName = SitePublicFunction.GetDataProvider(out error);

        if (!String.IsNullOrEmpty(error))
        {
            SitePublicFunction.Alert(this.Page, error);
            return;
        }

        // Static generation is refused on a sqlite provider, and the dialog is closed with a
        // message.
        if (providerName == "sqlite")
        {
            EIMS3_BPublicFunction.CloseDialog("操作失败,开启静态化前请先将数据库转换成MySql或MsSql数据库", false);
            return;
        }

        naviId = Shove._Convert.StrToInt(Request["Id"], -1);
        NavigateName = NavigateId.Value.ToString();
        // Each trim runs once, in order. For example, "/news/" becomes "news", but "\/news" keeps
        // its "/" because the slash trim runs before the backslash trim.
        NavigateName = NavigateName.TrimStart('/').TrimStart('\\');
        NavigateName = NavigateName.TrimEnd('/').TrimEnd('\\');
        // When Id is not positive, validation and enabling are skipped. AddEditField then returns
        // at once, but the completion script is still written.
        if (naviId > 0)
        {
            // NavigateName is empty here, so the alert text begins with a space.
            if (string.IsNullOrEmpty(NavigateName))
            {
                Shove._Web.JavaScript.Alert(this.Page, NavigateName + " 请输入静态目录名称！");
                return;
            }
            // A directory name already used by this or another entry, as decided by the helper, is
            // rejected before anything is switched on.
            if (eims.CheckNavigateHtmlSaveDirectoryExists(naviId, NavigateName))
            {
                Shove._Web.JavaScript.Alert(this.Page, NavigateName + " 静态目录名称已存在，请更正。");
                return;
            }

            // Generation is enabled first, and only after that are the template field rows added.
            eims.OnAspxToHtml(naviId, NavigateName);
        }

        // AddEditField logs and swallows its own errors, so the completion script below is written
        // even if the config update failed.
        AddEditField();
        Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('', 'false', 'false');</script>");
    }

    protected void yesButton_Click(object sender, EventArgs e)
    {
        // Non-positive Ids return without writing the script, so the dialog is left open.
        naviId = Shove._Convert.StrToInt(Request["Id"], -1);

        if (naviId <= 0)
        {
            return;
        }
        NavigateName = NavigateId.Value.ToString();
        NavigateName = NavigateName.TrimStart('/').TrimStart('\\');
        NavigateName = NavigateName.TrimEnd('/').TrimEnd('\\');
        // This handler differs from noButton_Click only in the flag passed here. What the flag
        // does is decided inside OffAspxToHtml.
        eims.OffAspxToHtml(naviId, true);

        // Once generation is off, the config rows added by AddEditField are removed.
        DelEditField();
        Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('', 'false', 'false');</script>");
    }

    protected void noButton_Click(object sender, EventArgs e)
    {
        naviId = Shove._Convert.StrToInt(Request["Id"], -1);
        if (naviId <= 0)
        {
            return;
        }
        NavigateName = NavigateId.Value.ToString();
        NavigateName = NavigateName.TrimStart('/').TrimStart('\\');
        NavigateName = NavigateName.TrimEnd('/').TrimEnd('\\');
        eims.OffAspxToHtml(naviId, false);

        DelEditField();
        Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('', 'false', 'false');</script>");
    }

    /// <summary>
    ///页面静态化开启时,模板需更新的字段,方便在生成静态页面时赋值替换操作
    /// </summary>
    private void AddEditField()
    {
        // Both tables are reused across loop iterations and overwritten by each lookup.
        DataTable dt = null;
        DataTable dtcolconfig = null;
        int id = Shove._Convert.StrToInt(Request["Id"], -1);
        if (id <= 0)
        {
            return;
        }

        // Each path out of the try ends in CloseFactory: true from the catch, false after success.
        DBFactory service = DBFactory.Create(false);

        try
        {

            // The grouping returns one row per distinct Option/TypeId pair for this entry, because
            // NavigateId and DataType are fixed by the filter. An entry with no existing
            // type/content rows yields nothing, and no fields are added.
            DataTable dtNavigate = service.Factory.Open(
                "T_ColumnsConfig",
                new FieldCollect("Option", "TypeId", "NavigateId", "DataType"),
                "[Option] in ('type','content') and NavigateId =" + id + " and DataType=1"
                + " group by [Option],NavigateId,TypeId,DataType",
                "",
                0,
                0);


            foreach (DataRow drNavigate in dtNavigate.Rows)
            {
                 // The query fixes NavigateId, so this reassignment yields the same id that was
                 // filtered on.
                 id = Shove._Convert.StrToInt(drNavigate["NavigateId"].ToString(), -1);
                Navigate navigate = Navigate.Create(id);

                // Groups whose navigation cannot be built are skipped silently.
                if (navigate == null)
                {
                    continue;
                }
               
                if (drNavigate["Option"].ToString() == "type")
                {
                    // Finds the HtmlFileName column in the table named by the entry's RelatedType
                    // property; only the first matching row is used below.
                    dt = service.Factory.Open(
                          "T_TableColumns",
                          new FieldCollect("Id", "ColumnAliasName"),
                          "TableId=" + navigate.GetPropertyToString("RelatedType") + " and ColumnName='HtmlFileName'",
                          "",
                          0,
                          0);

                    #region 栏目配置表是否存在 HtmlFileName 的配置数据
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        //存在table的[HtmlFileName]字段的配置
                        //检查是否存在此字段的配置数据
                        {
                            // An insert happens only when no row exists for this column, TypeId
                            // and DataType, so enabling twice does not create duplicates.
                            dtcolconfig = service.Factory.Open("T_ColumnsConfig", new FieldCollect("Id"), "[Option]='type' and NavigateId=" + id + " and ColumnId=" + dt.Rows[0]["Id"].ToString() + " and TypeId=" + drNavigate["TypeId"].ToString() + " and DataType=" + drNavigate["DataType"].ToString(), "", 0, 0);
                            if (dtcolconfig == null || dtcolconfig.Rows.Count == 0)
                            {
                                // The new row is enabled but hidden from lists, with DataType 1 so
                                // it matches the grouping filter used by DelEditField.
                                service.Factory.Insert("T_ColumnsConfig",
                                    new FieldCollect("Option", "NavigateId", "ColumnId", "ColumnAliasName", "Enabled", "ShowInList", "TypeId", "DataType"),
                                    new FieldValueCollect("type", id, dt.Rows[0]["Id"].ToString(), dt.Rows[0]["ColumnAliasName"].ToString(), true, false, drNavigate["TypeId"].ToString(), 1));
                            }
                        }
                    }
                    #endregion

                }
                else if (drNavigate["Option"].ToString() == "content")//信息表字段需更新配置
                {
                    // Content tables can provide both HtmlFileName and UpdateHTML, so up to one
                    // row per matching column is added below.
                    dt = service.Factory.Open(
                           "T_TableColumns",
                           new FieldCollect("Id", "ColumnAliasName"),
                           "TableId=" + navigate.GetPropertyToString("RelatedContent") + " and ColumnName in ('HtmlFileName','UpdateHTML')",
                           "",
                           0,
                           0);
                    #region 栏目配置表是否存在 HtmlFileName 的配置数据
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            //存在table的[HtmlFileName]或者[UpdateHTML]字段的配置
                            //检查是否存在此字段的配置数据
                            {
                                dtcolconfig = service.Factory.Open(
                                   "T_ColumnsConfig",
                                   new FieldCollect("Id"),
                                   "[Option]='content' and NavigateId=" + id + " and ColumnId=" + dr["Id"].ToString() + " and TypeId=" + drNavigate["TypeId"].ToString() + " and DataType=" + drNavigate["DataType"].ToString(),
                                   "",
                                   0,
                                   0);
                                if (dtcolconfig == null || dtcolconfig.Rows.Count == 0)
                                {
                                    // Option is copied from the group row, which is "content" in
                                    // this branch.
                                    service.Factory.Insert("T_ColumnsConfig",
                                        new FieldCollect("Option", "NavigateId", "ColumnId", "ColumnAliasName", "Enabled", "ShowInList", "TypeId", "DataType"),
                                        new FieldValueCollect(drNavigate["Option"].ToString(), id, dr["Id"].ToString(), dr["ColumnAliasName"].ToString(), true, false, drNavigate["TypeId"].ToString(), 1));

                                }
                            }
                        }

                    }
                    #endregion

                }
            }
        }
        catch (Exception ex)
        {
            // On any error, the factory is closed with true, the exception is recorded, and the
            // method returns without rethrowing.
            service.CloseFactory(true);
            SitePublicFunction.RecordError(ex);
            return;
        }          
        service.CloseFactory(false); 
    
    }

    /// <summary>
    /// 页面静态化开启删除模板字段配置操作
    /// </summary>
    private void DelEditField()
    {
        // Mirrors AddEditField with deletes instead of inserts, so both methods must keep the same
        // lookups and key columns.
        DataTable dt = null;
        int id = Shove._Convert.StrToInt(Request["Id"], -1);
        if (id <= 0)
        {
            return;
        }

        DBFactory service = DBFactory.Create(false);
        try
        {

            // The same grouping query as AddEditField is used, so it reaches the groups whose rows
            // AddEditField worked on.
            DataTable dtNavigate = service.Factory.Open(
                "T_ColumnsConfig",
                new FieldCollect("Option", "TypeId", "NavigateId", "DataType"),
                "[Option] in ('type','content') and NavigateId =" + id + " and DataType=1"
                + " group by [Option],NavigateId,TypeId,DataType",
                "",
                0,
                0);


            foreach (DataRow drNavigate in dtNavigate.Rows)
            {
                id = Shove._Convert.StrToInt(drNavigate["NavigateId"].ToString(), -1);

                Navigate navigate = Navigate.Create(id);

                if (navigate == null)
                {
                    continue;
                }

                if (drNavigate["Option"].ToString() == "type")
                {
                    dt = service.Factory.Open(
                          "T_TableColumns",
                          new FieldCollect("Id","ColumnAliasName"),
                          "TableId=" + navigate.GetPropertyToString("RelatedType") + " and ColumnName='HtmlFileName'",
                          "",
                          0,
                          0);

                    #region 栏目配置表是否存在 HtmlFileName 的配置数据
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Deletes by the same Option/NavigateId/ColumnId/TypeId/DataType key that
                        // AddEditField checks before inserting, removing every matching row.
                        service.Factory.Delete("T_ColumnsConfig","[Option]='type' and NavigateId=" + id + " and ColumnId=" + dt.Rows[0]["Id"].ToString() + " and TypeId=" + drNavigate["TypeId"].ToString() + " and DataType=" + drNavigate["DataType"].ToString());//删除操作
                    }
                    #endregion

                }
                else if (drNavigate["Option"].ToString() == "content")//信息表字段需更新配置
                {
                    dt = service.Factory.Open(
                           "T_TableColumns",
                           new FieldCollect("Id", "ColumnAliasName"),
                           "TableId=" + navigate.GetPropertyToString("RelatedContent") + " and ColumnName in ('HtmlFileName','UpdateHTML')",
                           "",
                           0,
                           0);
                    #region 栏目配置表是否存在 HtmlFileName 的配置数据
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Runs once per HtmlFileName/UpdateHTML column found in the content
                            // table.
                            service.Factory.Delete("T_ColumnsConfig", "[Option]='content' and NavigateId=" + id + " and ColumnId=" + dr["Id"].ToString() + " and TypeId=" + drNavigate["TypeId"].ToString() + " and DataType=" + drNavigate["DataType"].ToString());//删除操作
                        }

                    }
                    #endregion

                }
            }
        }
        catch (Exception ex)
        {
            // Errors are recorded and swallowed, and the calling handler still writes the
            // completion script.
            service.CloseFactory(true);
            SitePublicFunction.RecordError(ex);
            return;
        }
        service.CloseFactory(false); 


     
    }
}
