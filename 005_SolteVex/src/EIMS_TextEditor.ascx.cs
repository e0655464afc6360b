/*
 * Runs a rich-text editor user control with up to four tabs, one per entry in BindField, each made
 * of a KindEditor textarea and a hidden field that holds its value. Page_Load asks GetTabName
 * which device each field belongs to (by the M_, W_ or App_ prefix, else PC), shows a tab only
 * when IsOpened finds that device switched on in site settings, writes the editor script built by
 * GetJSCode, and on the first request copies BindValue into the textarea and hidden field. Save
 * later reads the hidden fields back, HTML-decodes them and puts them into BindValue. BindField
 * and BindValue must therefore be set before Page_Load runs. RegisterScript is a separate static
 * helper that adds a tag to a page header unless its file name is already there.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Shove;
using SolteVex.Site.Business;

using System.Text;

// 编辑器
public partial class EIMS_TextEditor : System.Web.UI.UserControl, SolteVex.Ajax.Admin.IUserControl
{
    # region apply value

    /// <summary>
    /// Stays empty unless a caller sets it; the control's ID too, so its fields post under it.
    /// </summary>
    private string _ID = string.Empty;
    private bool _Enabled = true; // 是否启用只读
    private int _MaxLength = 50;  // 设置字段的允许的最大长度
    /// <summary>
    /// One empty field by default, so Page_Load takes the Value branch for the first tab and hides
    /// tabs 2 to 4.
    /// </summary>
    private string[] _BindField = new string[1] { string.Empty };
    private int _ControlIndex = 0; // 标记控件内部的顺序，当同一表单中有多个独立控件时，有他来表示排序。
    /// <summary>
    /// Null until assigned; the BindValue getter then returns a fresh all-empty array.
    /// </summary>
    private string[] _BindValue = null;

    private int _Width = 785;
    /// <summary>
    /// A negative value means unset; the Height getter turns it into 300.
    /// </summary>
    private int _Height = -1; // 默认300
    private bool _AllowFileManager = false;
    private string _InitValue = string.Empty;

    # endregion

    # region property

    protected new global::System.Web.Profile.DefaultProfile Profile
    {
        get { return (global::System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    protected new global::System.Web.HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }

    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        StringBuilder work = new StringBuilder();

        int idx = 1;
        bool isReadonly = false;
        int dataType = Shove._Convert.StrToInt(Request["dataType"], 1);

        // GetTabName overwrites idx and isReadonly for each field, so their starting values are
        // never read.
        string name = GetTabName(this.BindField[0], out idx, out isReadonly);
        // When the first field's device is closed, tab 1 gets no script or values, and unlike tabs
        // 2 to 4 it is not hidden here.
        if (this.IsOpened(idx))
        {
            this.tabName1.InnerHtml = "<a><img src=\"../Images/eque" + GetDataImage(idx) + ".png\" />" + name + "</a>";
            this.Literal_KindEditor1.Text = GetJSCode(this.tabEditor1.ClientID, this.pcEditor.ClientID, this.dfEditorValue.ClientID, isReadonly);
            tabEditor1.Attributes.Add("editorId", pcEditor.ClientID);

            // An empty first field means the control is used without binding: the textarea is
            // loaded from Value, which reads the same hidden field, and the tab header is hidden.
            if (String.IsNullOrEmpty(this.BindField[0]))
            {
                this.pcEditor.Value = this.Value;
                this.dfEditorValue.Value = this.Value;
                this.tabName1.Visible = false;
            }
            else
            {
                // Only the first request loads bound values; on a postback the textarea and hidden
                // field keep what was posted, so edits survive.
                if (!this.IsPostBack)
                {
                    this.pcEditor.Value = this.BindValue[0];
                    this.dfEditorValue.Value = this.BindValue[0];
                }
            }
        }

        // Tabs 2 to 4 repeat the first tab's steps with their own textarea and hidden field, and
        // are hidden when BindField is too short or the device is closed; BindValue needs an entry
        // at every index used.
        if (this.BindField.Length > 1)
        {
            name = GetTabName(this.BindField[1], out idx, out isReadonly);
            if (this.IsOpened(idx))
            {
                this.tabName2.InnerHtml = "<a><img src=\"../Images/eque" + GetDataImage(idx) + ".png\" />" + name + "</a>";
                this.Literal_KindEditor2.Text = GetJSCode(this.tabEditor2.ClientID, this.mEditor.ClientID, this.dfMobileValue.ClientID, isReadonly);
                tabEditor2.Attributes.Add("editorId", mEditor.ClientID);
                
                if (!this.IsPostBack)
                {
                    this.mEditor.Value = this.BindValue[1];
                    this.dfMobileValue.Value = this.BindValue[1];
                }
            }
            else
            {
                this.tabName2.Visible = false;
                this.tabEditor2.Visible = false;
            }
        }
        else
        {
            this.tabName2.Visible = false;
            this.tabEditor2.Visible = false;
        }

        if (this.BindField.Length > 2)
        {
            name = GetTabName(this.BindField[2], out idx, out isReadonly);
            if (this.IsOpened(idx))
            {
                this.tabName3.InnerHtml = "<a><img src=\"../Images/eque" + GetDataImage(idx) + ".png\" />" + name + "</a>";
                this.Literal_KindEditor3.Text = GetJSCode(this.tabEditor3.ClientID, this.wxEditor.ClientID, this.dfWXValue.ClientID, isReadonly);
                tabEditor3.Attributes.Add("editorId", wxEditor.ClientID);

                if (!this.IsPostBack)
                {
                    this.wxEditor.Value = this.BindValue[2];
                    this.dfWXValue.Value = this.BindValue[2];
                }
            }
            else
            {
                this.tabName3.Visible = false;
                this.tabEditor3.Visible = false;
            }
        }
        else
        {
            this.tabName3.Visible = false;
            this.tabEditor3.Visible = false;
        }

        if (this.BindField.Length > 3)
        {
            name = GetTabName(this.BindField[3], out idx, out isReadonly);
            if (this.IsOpened(idx))
            {
                this.tabName4.InnerHtml = "<a><img src=\"../Images/eque" + GetDataImage(idx) + ".png\" />" + name + "</a>";
                this.Literal_KindEditor4.Text = GetJSCode(this.tabEditor4.ClientID, this.appEditor.ClientID, this.dfAppValue.ClientID, isReadonly);
                tabEditor4.Attributes.Add("editorId", appEditor.ClientID);

                if (!this.IsPostBack)
                {
                    this.appEditor.Value = this.BindValue[3];
                    this.dfAppValue.Value = this.BindValue[3];
                }
            }
            else
            {
                this.tabName4.Visible = false;
                this.tabEditor4.Visible = false;
            }
        }
        else
        {
            this.tabName4.Visible = false;
            this.tabEditor4.Visible = false;
        }

        // All four headers get a click handler, even hidden ones; each passes the clicked header
        // and its editor container id to the client-side ChangeEditTabli.
        this.tabName1.Attributes.Add("onclick", "ChangeEditTabli(this,'"+tabEditor1.ClientID+"',1)");
        this.tabName2.Attributes.Add("onclick", "ChangeEditTabli(this,'" + tabEditor2.ClientID + "',1)");
        this.tabName3.Attributes.Add("onclick", "ChangeEditTabli(this,'" + tabEditor3.ClientID + "',1)");
        this.tabName4.Attributes.Add("onclick", "ChangeEditTabli(this,'" + tabEditor4.ClientID + "',1)");
    }

    /// <summary>
    /// Returns a script block that declares a global JavaScript variable named after textID and,
    /// when the DOM is ready, creates a KindEditor on the element with that id; errors thrown while
    /// creating it are caught and ignored.
    /// </summary>
    protected string GetJSCode(string liID, string textID, string hddValueID, bool isReadonly)
    {
        StringBuilder work = new StringBuilder();

        work.Append("<script type=\"text/javascript\">");

        work.Append("var " + textID + ";");
        work.Append("$(function(){try{");
        // A root application path "/" becomes "" so URLs read "/kindEditor/…" rather than
        // "//kindEditor/…"; under "/site" they read "/site/kindEditor/…".
        work.Append("KindEditor.basePath = '" + (Request.ApplicationPath == "/" ? "" : Request.ApplicationPath) + "/kindEditor/';" + textID + " = KindEditor.create('#" + textID + "',{");
        work.Append(" themeType: 'simple',");

        work.Append(" cssPath : '" + (Request.ApplicationPath == "/" ? "" : Request.ApplicationPath) + "/kindEditor/plugins/code/prettify.css',");
        work.Append("  uploadJson: '" + (Request.ApplicationPath == "/" ? "" : Request.ApplicationPath) + "/kindEditor/upload_json.ashx',");
        work.Append("  fileManagerJson: '" + (Request.ApplicationPath == "/" ? "" : Request.ApplicationPath) + "/kindEditor/file_manager_json.ashx',");
        work.Append("  allowFileManager: true,");

        // IsShowTools always returns false, so the toolbar item list is always emptied and the
        // toolbar is hidden below.
        if (!this.IsShowTools)
        {
            work.Append("  items : {},");
        }

        work.Append(" resizeType:2,");
        work.Append(" height:'" + this.Height + "px',");
        work.Append(" width:'" + this.Width + "px',");

        // The flag comes from GetTabName for the field behind this tab.
        work.Append(" readonlyMode : " + (isReadonly ? "true" : "false") + ",");
        work.Append(" filterMode: false,");
        work.Append(" newlineTag: 'br',");
        // afterCreate loads the textarea's current value into the editor and syncs it back, so
        // bound or posted HTML shows up on load.
        work.Append(" afterCreate: function() {");
        work.Append("      var self = this;");
        work.Append("      self.html(document.getElementById('" + textID + "').value);");
        work.Append("      self.sync();");
        work.Append(" },");
        work.Append(" afterBlur: function(){");
        work.Append("},");
        // ComputeInputNums gets the hidden field and container ids on each change; any error it
        // throws is swallowed.
        work.Append(" afterChange:function(){ try{ComputeInputNums(this,'" + hddValueID + "', '" + liID + "');}catch(err){} }");
        work.Append("});");
        work.Append("}catch(err){}");

        if (!this.IsShowTools)
        {
            // Appended after the try block but still inside the ready callback, so it runs after
            // the editor is created and hides the toolbar inside the container liID.
            work.Append(";$('#"+liID+" .ke-toolbar').css('display','none')");
        }

        work.Append("});</script>");

        return work.ToString();
    }

    /// <summary>
    /// Returns the tab label and sets dataType to the device the field belongs to, checking
    /// prefixes in order; field must not be null. For example "M_Body" gives MobileDevice, and
    /// "Body" with query DataType equal to WechatDevice and option=type gives WechatDevice.
    /// isReadonly is set to false on every path.
    /// </summary>
    protected string GetTabName(string field, out int dataType, out bool isReadonly)
    {
        string option = (Request["option"] == null) ? string.Empty : Request["option"].ToString();
        // A missing or non-numeric DataType in the query string counts as PCDevice.
        int curDataType = Shove._Convert.StrToInt(Request["DataType"], (int)SolteVex.Site.Business.SitePublicEnum.ControlTemplateSelectType.PCDevice);

        dataType = (int)SolteVex.Site.Business.SitePublicEnum.ControlTemplateSelectType.PCDevice;
        isReadonly = false;

        if (field.StartsWith("M_"))
        {
            dataType = (int)SolteVex.Site.Business.SitePublicEnum.ControlTemplateSelectType.MobileDevice;
            return "手机数据";
        }
        else if ((curDataType == (int)SolteVex.Site.Business.SitePublicEnum.ControlTemplateSelectType.WechatDevice && option == "type") || field.StartsWith("W_"))
        {
            dataType = (int)SolteVex.Site.Business.SitePublicEnum.ControlTemplateSelectType.WechatDevice;
            return "微信数据";
        }
        else if (field.StartsWith("App_"))
        {
            dataType = (int)SolteVex.Site.Business.SitePublicEnum.ControlTemplateSelectType.AppDevice;
            return "App数据";
        }
        else
        {
            dataType = (int)SolteVex.Site.Business.SitePublicEnum.ControlTemplateSelectType.PCDevice;
        }

        return "PC数据";
    }

    /// <summary>
    /// Gives the suffix of the tab icon eque&lt;suffix&gt;.png, e.g. "2_1" for mobile; an unknown
    /// device gives "eque.png".
    /// </summary>
    protected string GetDataImage(int dataType)
    {
        if (dataType == (int)SolteVex.Site.Business.SitePublicEnum.ControlTemplateSelectType.PCDevice)
        {
            return "1_1";
        }
        else if (dataType == (int)SolteVex.Site.Business.SitePublicEnum.ControlTemplateSelectType.MobileDevice)
        {
            return "2_1";
        }
        else if (dataType == (int)SolteVex.Site.Business.SitePublicEnum.ControlTemplateSelectType.WechatDevice)
        {
            return "3_1";
        }
        else if (dataType == (int)SolteVex.Site.Business.SitePublicEnum.ControlTemplateSelectType.AppDevice)
        {
            return "4_1";
        }

        return string.Empty;
    }

    /// <summary>
    /// PC is always open; mobile, WeChat and App are open only when their site service flag is
    /// above zero; any other value is closed.
    /// </summary>
    protected bool IsOpened(int dataType)
    {
        if (dataType == (int)SolteVex.Site.Business.SitePublicEnum.ControlTemplateSelectType.PCDevice)
        {
            return true;
        }
        else if (dataType == (int)SolteVex.Site.Business.SitePublicEnum.ControlTemplateSelectType.MobileDevice)
        {
            if (SitePublicValue.Service.IsOpenMobile <= 0)
            {
                return false;
            }
            return true;
        }
        else if (dataType == (int)SolteVex.Site.Business.SitePublicEnum.ControlTemplateSelectType.WechatDevice)
        {
            if (SitePublicValue.Service.IsOpenWeChat <= 0)
            {
                return false;
            }
            return true;
        }
        else if (dataType == (int)SolteVex.Site.Business.SitePublicEnum.ControlTemplateSelectType.AppDevice)
        {
            if (SitePublicValue.Service.IsOpenApp <= 0)
            {
                return false;
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Adds a tag such as &lt;script src="/js/foo.js"&gt;&lt;/script&gt; to page.Header unless an
    /// existing LiteralControl in the header already contains its file name.
    /// </summary>
    public static void RegisterScript(Page page, string ResterLine)
    {
        bool flag = true;
        string sourec = ResterLine.ToLower();
        // Skips five characters past "src" (the attribute name, "=" and the quote); a tag without
        // "src" has IndexOf -1, so the cut starts at index 4.
        sourec = sourec.Substring(sourec.IndexOf("src") + 5);
        if (sourec.IndexOf(".js") >= 0)
        {
            sourec = sourec.Substring(0, sourec.IndexOf(".js"));
        }
        else if (sourec.IndexOf(".css") >= 0)
        {
            sourec = sourec.Substring(0, sourec.IndexOf(".css"));
        }
        // Keeps only the part after the last slash: "/js/foo.js" becomes "foo"; the check below is
        // a substring match on that.
        sourec = sourec.Substring(sourec.LastIndexOf("/") + 1);

        for (int i = 0; i < page.Header.Controls.Count; i++)
        {

            try
            {
                // Header children that are not LiteralControl throw on this cast and are skipped
                // by the empty catch.
                LiteralControl lh = (LiteralControl)page.Header.Controls[i];
                if (lh.Text.ToLower().Contains(sourec))
                {
                    flag = false;
                    break;
                }
            }
            catch (Exception)
            {

            }

        }
        if (flag)
        {
            try
            {
                LiteralControl l = new LiteralControl();
                l.Text = ResterLine;
                page.Header.Controls.Add(l);
            }
            catch (Exception ex)
            {
                // A failure while adding the tag is written into the response as text.
                page.Response.Write(ex.ToString());
            }
        }
    }

    #region IUserControl 成员

    /// <summary>
    /// The getter returns the stored _ID, not base.ID, so it is empty until a caller sets it.
    /// </summary>
    public override string ID
    {
        get
        {
            return _ID;
        }
        set
        {
            _ID = value;
            base.ID = value;
        }
    }

    public bool Enabled
    {
        set
        {
            _Enabled = value;
        }
        get { return _Enabled; }
    }

    public int ControlIndex
    {
        set
        {
            _ControlIndex = value;
        }
        get { return _ControlIndex; }
    }

    public int MaxLength
    {
        set
        {
            _MaxLength = value;
        }
        get { return _MaxLength; }
    }

    public string[] BindField
    {
        get { return _BindField; }
        // value must be a non-empty array, since value[0] is read.
        set {

            this._BindField = value;

            bool isHiddenTab = true;
            //如果当前绑定的属性是相同的，则隐藏tab
            string field = value[0];
            for (int i = 0; i < value.Length; i++)
            {
                if (field != value[i])
                {
                    isHiddenTab = false;
                    break;
                }
            }

            // When every entry equals the first (a single entry included), the tab strip is
            // hidden: {"Body","Body"} hides it, {"Body","M_Body"} does not.
            if (isHiddenTab)
            {
                this.tabName.Visible = false;
            }
        }
    }

    public string[] BindValue
    {
        get
        {
            // Unset values give a new array on each read, e.g. {"","",""} for three fields, so
            // writing into that array is lost; Save assigns a whole array instead.
            if (_BindValue != null) return _BindValue;

            string[] ret = new string[this.BindField.Length];
            for (int i = 0; i < ret.Length; i++)
            {
                ret[i] = string.Empty;
            }

            return ret;
        }
        set { _BindValue = value; }
    }

    public bool AllowFileManager { get { return this._AllowFileManager; } set { this._AllowFileManager = value; } }

    public int Width
    {
        get
        {
            return _Width;
        }
        set
        {
            _Width = value;
        }
    }

    /// <summary>
    /// -1 (unset) reads as 300, 100 reads as 130, and 400 stays 400.
    /// </summary>
    public int Height
    {
        get
        {
            if (_Height < 0) return 300;

            if (_Height < 130) return 130;

            return _Height;
        }
        set
        {
            _Height = value;
        }
    }

    public string InitValue
    {
        get { return _InitValue; }
        set { _InitValue = value; }
    }

    /// <summary>
    /// Reads and writes the first tab's hidden field directly, so after a postback it holds the
    /// posted HTML of that tab.
    /// </summary>
    public string Value
    {
        get
        {
            return dfEditorValue.Value;
        }
        set
        {
            dfEditorValue.Value = value;
        }
    }

    /// <summary>
    /// Always false, which hides the editor toolbar in GetJSCode.
    /// </summary>
    public bool IsShowTools { get { return false; } }

    /// <summary>
    /// Always empty; the setter discards its value.
    /// </summary>
    public string SaveFolder { get { return string.Empty; } set { } }

    /// <summary>
    /// Collects the posted HTML of each tab into a new array and stores it as BindValue; it always
    /// returns true.
    /// </summary>
    public bool Save()
    {
        int dataType = (int)SolteVex.Site.Business.SitePublicEnum.ControlTemplateSelectType.PCDevice;
        string[] binds = new string[this.BindField.Length];
        // Null when the page has no EquelData control found this way; then each open device keeps
        // its own tab's content.
        IEquelData iDevice = this.Page.FindControl("EquelData") as IEquelData;
        bool isReadonly = false;

        // The first tab is always read, whatever device or open state its field has.
        binds[0] = HttpUtility.HtmlDecode(this.dfEditorValue.Value);

        // Entries for closed devices stay null; for an open device, IsOverDevice true copies the
        // first tab's HTML instead of that device's own field.
        if (this.BindField.Length > 1)
        {
            this.GetTabName(this.BindField[1], out dataType, out isReadonly);
            if (isReadonly)
            {
                binds[1] = binds[1];
            }
            else if (this.IsOpened(dataType))
            {
                binds[1] = (iDevice != null && iDevice.IsOverDevice(dataType)) ? binds[0] : HttpUtility.HtmlDecode(dfMobileValue.Value);
            }
        }

        if (this.BindField.Length > 2)
        {
            this.GetTabName(this.BindField[2], out dataType, out isReadonly);
            if (isReadonly)
            {
                binds[2] = binds[2];
            }
            else if (this.IsOpened(dataType))
            {
                binds[2] = (iDevice != null && iDevice.IsOverDevice(dataType)) ? binds[0] : HttpUtility.HtmlDecode(dfWXValue.Value);
            }
        }

        if (this.BindField.Length > 3)
        {
            this.GetTabName(this.BindField[3], out dataType, out isReadonly);
            if (isReadonly)
            {
                binds[3] = binds[3];
            }
            else if (this.IsOpened(dataType))
            {
                binds[3] = (iDevice != null && iDevice.IsOverDevice(dataType)) ? binds[0] : HttpUtility.HtmlDecode(dfAppValue.Value);
            }
        }

        this.BindValue = binds;

        return true;
    }

    /// <summary>
    /// Does no work after saving: clears erMsg and returns true.
    /// </summary>
    public bool AfterSave(int nId, int dataType, SolteVex.Site.Business.SitePublicEnum.TableType type, long lineId, out string erMsg)
    {
        erMsg = string.Empty;
        return true;
    }

    #endregion
}
