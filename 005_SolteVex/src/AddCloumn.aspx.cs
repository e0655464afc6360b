/*
 * An admin page that adds a new column to a navigation item's category table or content table, or
 * to the member table. On first load, BindData fills the editor-type dropdown from
 * Controls\EditType.xml and fills the table-type dropdown according to the option query value. On
 * confirm, confirm_Click checks the inputs and resolves the target table id from the chosen table
 * type. It then builds a configuration XML string for the editor type, using BuildXML for
 * multi-image and pipe-separated settings, and reads the data type and length for that editor type
 * from the same XML file. It passes all of this to TableFactory to add the column and reports the
 * result to the parent window's JqueryDialog.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using Shove;
using Shove.Database;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Public;

public partial class Edit_AddCloumn : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    /// <summary>
    /// 绑定编辑器类型列表
    /// </summary>
    private void BindData()
    {
        // create a dataset object
        DataSet ds = new DataSet();
        // target file 
        string strFileName = Server.MapPath("~/Admin/") + "Controls\\EditType.xml";

        // read from file
        ds.ReadXml(strFileName);
        // When the file yields no rows, nothing is bound and the table-type list is also left
        // empty, since the method returns before filling it.
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return;
        }

        int index = this.editType.SelectedIndex;//获取选定的索引
        this.editType.DataSource = ds.Tables[0];
        this.editType.DataTextField = "Name";
        this.editType.DataValueField = "Name";
        this.editType.DataBind();
        this.editType.Attributes.Add("onchange", "ChangeSelect()");

        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            // Item i matches row i because DataBind adds one item per row in order; each option
            // carries the row's Description as tip and "init_" plus the row's ID as init, rendered
            // as attributes for the browser.
            this.editType.Items[i].Attributes.Add("tip", ds.Tables[0].Rows[i]["Description"].ToString());
            this.editType.Items[i].Attributes.Add("init", "init_" + ds.Tables[0].Rows[i]["ID"].ToString());
        }
        this.editType.SelectedIndex = this.editType.Items.Count > index ? index : 0;

        // Without an Id in the request, the table-type dropdown stays empty.
        if (Request["Id"] == null)
        {
            return;
        }

        // A missing or non-numeric option falls back to SITE_82; only SITE_19 switches the page to
        // member-table mode.
        SitePublicEnum.Model modelId = (SitePublicEnum.Model)_Convert.StrToInt(Request["option"], (int)SitePublicEnum.Model.SITE_82);

        if (modelId == SitePublicEnum.Model.SITE_19)
        {
            // In confirm_Click, value "2" maps to the fixed member table id 20 with save path
            // Private/User.
            this.tableType.Items.Add(new ListItem("会员表", "2"));
            this.tableType.SelectedIndex = 0;
            Page.Title = "添加 会员数据表 字段";
            return;
        }

        // In confirm_Click, values "0" and "1" map to the extension tables of the navigation's
        // type table and content table; the content table is preselected.
        this.tableType.Items.Add(new ListItem("类别表", "0"));
        this.tableType.Items.Add(new ListItem("内容表", "1"));
        this.tableType.SelectedIndex = 1;
        // An unparsable Id becomes -1; the title changes only when the resolved navigation has a
        // non-empty name.
        int Id = _Convert.StrToInt(Request["Id"],-1);
        string navName = Navigate.Create(Id).Name;
        if (!string.IsNullOrEmpty(navName))
        {
            Page.Title = "添加 " + navName + " 栏目的数据表字段";
        }
    }

    /// <summary>
    /// 添加点击事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void confirm_Click(object sender, EventArgs e)
    {
        string config = string.Empty;
        string col = field.Text;
        string lab = label.Text;
        string colType = editType.SelectedValue;
        int typeId = _Convert.StrToInt(tableType.SelectedValue, -1);
        long TableId = -1;
        string savePath = string.Empty;

        // Each required value that is missing ends the handler without any message to the user.
        if (string.IsNullOrEmpty(col))
        {
            return;
        }

        if (string.IsNullOrEmpty(lab))
        {
            return;
        }

        if (string.IsNullOrEmpty(colType))
        {
            return;
        }

        if (HttpContext.Current.Request["Id"] == null)
        {
            return;
        }

        int navId = _Convert.StrToInt(Request["Id"], -1);
        Navigate navigate = Navigate.Create(navId);
        // Data-collect navigations refuse new fields: an alert is shown and nothing is added.
        if (navigate.DataTypeId == (int)SitePublicEnum.NavigateDataType.DataCollect)
        {
            EIMS3_BPublicFunction.Alert(Page, "当前栏目不能添加字段", HttpContext.Current.Request.Url.ToString());
            return;
        }

        if (typeId == 0)
        {

            // Only the category branch checks the resolved id; a value of 0 or below means the
            // navigation has no category extension table.
            TableId = TableRelation.GetExtendTable(navigate.TypeTableId);
            if (TableId <= 0)
            {
                EIMS3_BPublicFunction.Alert(Page, "当前栏目不存在类别表", HttpContext.Current.Request.Url.ToString());
                return;
            }

        }

        else if (typeId == 1)
        {
            TableId = TableRelation.GetExtendTable(navigate.ContentTableId);
        }
        else if (typeId == 2)
        {
            // savePath is set only here, so upload configs for category and content tables carry
            // an empty SavePath element.
            TableId = 20;
            savePath = "Private/User";
        }

        if (colType == "周期展示")
        {
            if (string.IsNullOrEmpty(this.releValue.Value))
            {
                SitePublicFunction.Alert(Page, "请设置周期展示选项");
                return;
            }
            // For example, navId 5 and releValue "1" give
            // <Config><NavID>5</NavID><IsInputPrice>1</IsInputPrice></Config>.
            config = "<Config><NavID>" + navId + "</NavID><IsInputPrice>" + this.releValue.Value + "</IsInputPrice></Config>";
        }
        else if (colType == "图片上传")
        {
            // The three upload editor types share one layout and differ only in Type: 1 for
            // images, 2 for video, 3 for any file.
            config = "<Config><Type>1</Type><SavePath>" + savePath + "</SavePath></Config>";
        }
        else if (colType == "视频上传")
        {
            config = "<Config><Type>2</Type><SavePath>" + savePath + "</SavePath></Config>";
        }
        else if (colType == "任意文件上传")
        {
            config = "<Config><Type>3</Type><SavePath>" + savePath + "</SavePath></Config>";
        }
        else
        {
            // Other editor types get a config only when releValue is set; an empty result from
            // BuildXML means it already showed an alert, so the handler stops without adding the
            // column.
            if (!string.IsNullOrEmpty(this.releValue.Value))
            {
                config = BuildXML(colType, this.releValue.Value);
                if (string.IsNullOrEmpty(config))
                {
                    return;
                }
            }

        }

        // create a dataset object
        DataSet ds = new DataSet();
        // target file 
        string strFileName = Server.MapPath("~/Admin/") + "Controls\\EditType.xml";

        // read from file
        ds.ReadXml(strFileName);
        // The file is read again to find DataType and MaxLength for the chosen editor type; if no
        // row's Name matches, dataType stays empty and maxLength stays 0.
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return;
        }

        string dataType = string.Empty;
        int maxLength = 0;
        foreach (DataRow row in ds.Tables[0].Rows)
        {
            if (row["Name"].ToString() == colType)
            {
                dataType = row["DataType"].ToString();
                maxLength = _Convert.StrToInt(row["MaxLength"].ToString(), 0);
                break;
            }
        }

        //数值输入字段类型设置
        if (colType == "数值输入")
        {
            // Numeric input replaces the XML type with the provider's integer type: INTEGER on
            // sqlite, bigint otherwise, with no length.
            dataType = SitePublicValue.DataProvider == "sqlite" ? "INTEGER" : "bigint";
            maxLength = 0;
        }
        //添加数据库字段
        string conn = null;
        // The long table id is narrowed to int here, and AddColumn's boolean result decides which
        // message the dialog receives.
        bool success = TableFactory.Create((int)TableId).AddColumn(col, lab, dataType, colType, maxLength, 0, config, false, false, conn, true, false);

        if (success)
        {
            // Both outcomes call the parent dialog's SubmitCompleted with the same two flags; only
            // the message text differs.
            Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('添加成功', 'true', 'true');</script>");
        }
        else
        {
            Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('添加失败', 'true', 'true');</script>");
        }
    }

    /// <summary>
    /// BuildXML turns releValue into config XML. For 多图上传, "img/a" becomes
    /// &lt;Config&gt;&lt;SaveFolder&gt;img/a&lt;/SaveFolder&gt;&lt;/Config&gt;. Any other type
    /// expects pipe-separated key=value pairs, so "type=x|table=T|field=F" becomes
    /// &lt;Relation&gt;&lt;table&gt;T&lt;/table&gt;&lt;field&gt;F&lt;/field&gt;&lt;/Relation&gt;.
    /// </summary>
    private string BuildXML(string colType, string setting)
    {
        XmlDocument xmldoc;
        XmlElement xmlelem;
        XmlElement xmlelem1;

        xmldoc = new XmlDocument();

        if (colType == "多图上传")
        {
            if (string.IsNullOrEmpty(setting))
            {
                SitePublicFunction.Alert(Page, "请设置保存路径(相对路径)");
                return string.Empty;
            }
            xmlelem = xmldoc.CreateElement("Config");

            xmlelem1 = xmldoc.CreateElement("SaveFolder");
            xmlelem1.InnerText = setting;
            xmlelem.AppendChild(xmlelem1);

            xmldoc.AppendChild(xmlelem);
            return xmldoc.InnerXml;
        }

        string[] settingValue = setting.Split('|');

        xmlelem = xmldoc.CreateElement("Relation");

        foreach (string str in settingValue)
        {
            // Each pair is split on '='; the key becomes the element name and the part after it
            // becomes the element's text.
            string[] stringSplit = str.Split('=');
            if (stringSplit[0].ToString() == "type")
            {
                // The type pair is dropped and never written into the Relation element.
                continue;
            }
            xmlelem1 = xmldoc.CreateElement(stringSplit[0].ToString());
            if (stringSplit[1] == null)
            {
                xmlelem1.InnerText = "";
            }
            else
            {
                xmlelem1.InnerText = stringSplit[1].ToString();
            }
            xmlelem.AppendChild(xmlelem1);
        }

        xmldoc.AppendChild(xmlelem);

        return xmldoc.InnerXml;
    }
}
