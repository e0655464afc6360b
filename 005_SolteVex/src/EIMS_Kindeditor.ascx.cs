/*
 * Renders up to four KindEditor rich-text editors in tabs, one per bound field, where each field's
 * prefix and the request decide whether it holds PC, mobile, WeChat or App data. Page_Load asks
 * GetTabName for each field's data type, IsOpened checks whether that channel is switched on in
 * the site settings, and GetJSCode emits the client script that creates the editor and copies its
 * HTML into a hidden field on every change. Save reads those hidden fields back into BindValue,
 * copying the first editor's content into a channel when the page's EquelData control reports
 * IsOverDevice for it. BindField must be set before Page_Load, since its length decides which tabs
 * show and an unset BindValue is sized from it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Text;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove;
using SolteVex.Site.Business;

public partial class EIMS_Kindeditor : System.Web.UI.UserControl, IUserControl
{
    /// <summary>
    /// Backs the overridden ID property, whose setter also passes the value on to base.ID.
    /// </summary>
    private string _ID = string.Empty;
    private bool _Enabled = true;
    private int _ControlIndex = 0;
    private int _MaxLength = 50;
    /// <summary>
    /// Defaults to one empty field, so a host that never sets BindField gets a single editor whose
    /// tab label is hidden and whose content comes from Value.
    /// </summary>
    private string[] _BindField = new string[1] { string.Empty };
    /// <summary>
    /// Stays null until assigned; the BindValue getter then hands out a new array of empty strings,
    /// one per bound field.
    /// </summary>
    private string[] _BindValue;
    private bool _AllowFileManager = true;
    private int _Width = 785;
    /// <summary>
    /// -1 means unset; the Height getter turns it into 300.
    /// </summary>
    private int _Height = -1;
    private string _InitValue = string.Empty;
    private bool _IsShowTools = true;
    /// <summary>
    /// Name of a client-side function that is called with the editor after each change.
    /// </summary>
    private string _OnChangeEvent = string.Empty;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Both variables are reused as out arguments for every one of the four tabs.
        int dataType = 1;
        bool isReadonly = false;
        string tabName = GetTabName(BindField[0], out dataType, out isReadonly);
        // If the first field's channel is closed, for example an M_ field while mobile is off, tab
        // 1 keeps its markup defaults and no editor script is emitted for it.
        if (IsOpened(dataType))
        {
            // GetDataImage picks the icon, so dataType 2 gives ../Images/eque2_1.png.
            this.tabName1.InnerHtml = "<a><img src=\"../Images/eque" + GetDataImage(dataType) + ".png\" />" + tabName + "</a>";
            // The script turns pcEditor into the editor and mirrors its HTML into dfEditorValue,
            // which is what Value and Save read.
            this.Literal_KindEditor1.Text = this.GetJSCode(tabEditor1.ClientID, pcEditor.ClientID, dfEditorValue.ClientID, isReadonly);
            if (string.IsNullOrEmpty(this.BindField[0]))
            {
                // Value reads and writes dfEditorValue, so the textarea is seeded from whatever
                // the host set through Value, and the next line writes that same value back.
                this.pcEditor.Value = this.Value;
                this.dfEditorValue.Value = this.Value;
                this.tabName1.Visible = false;
            }
            else
            {
                // In bound mode the first entry of BindValue seeds both the textarea and its
                // hidden copy; with BindValue never set this is an empty string.
                this.pcEditor.Value = this.BindValue[0];
                this.dfEditorValue.Value = this.BindValue[0];
            }
        }

        // Tabs 2 to 4 follow one pattern: a tab is shown only when BindField has that many entries
        // and its channel is open, otherwise its header and editor container are hidden.
        if (this.BindField.Length > 1)
        {
            tabName = GetTabName(BindField[1], out dataType, out isReadonly);
            if (IsOpened(dataType))
            {
                this.tabName2.InnerHtml = "<a><img src=\"../Images/eque" + GetDataImage(dataType) + ".png\" />" + tabName + "</a>";
                this.Literal_KindEditor2.Text = this.GetJSCode(tabEditor2.ClientID, mEditor.ClientID, dfMobileValue.ClientID, isReadonly);
                // BindValue must have at least as many entries as BindField here, or the index
                // throws IndexOutOfRangeException.
                this.mEditor.Value = this.BindValue[1];
                this.dfMobileValue.Value = this.BindValue[1];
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
            tabName = GetTabName(BindField[2], out dataType, out isReadonly);
            if (IsOpened(dataType))
            {
                this.tabName3.InnerHtml = "<a><img src=\"../Images/eque" + GetDataImage(dataType) + ".png\" />" + tabName + "</a>";
                this.Literal_KindEditor3.Text = this.GetJSCode(tabEditor3.ClientID, wxEditor.ClientID, dfWXValue.ClientID, isReadonly);
                this.wxEditor.Value = this.BindValue[2];
                this.dfWXValue.Value = this.BindValue[2];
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
            tabName = GetTabName(BindField[3], out dataType, out isReadonly);
            if (IsOpened(dataType))
            {
                this.tabName4.InnerHtml = "<a><img src=\"../Images/eque" + GetDataImage(dataType) + ".png\" />" + tabName + "</a>";
                this.Literal_KindEditor4.Text = this.GetJSCode(tabEditor4.ClientID, appEditor.ClientID, dfAppValue.ClientID, isReadonly);
                this.appEditor.Value = this.BindValue[3];
                this.dfAppValue.Value = this.BindValue[3];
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

        // Handlers go on all four headers; hidden controls are not rendered, so only visible tabs
        // carry them to the client, where ChangeEditTabli gets the clicked tab and its editor
        // container id.
        this.tabName1.Attributes.Add("onclick", "ChangeEditTabli(this,'" + this.tabEditor1.ClientID + "',1)");
        this.tabName2.Attributes.Add("onclick", "ChangeEditTabli(this,'" + this.tabEditor2.ClientID + "',1)");
        this.tabName3.Attributes.Add("onclick", "ChangeEditTabli(this,'" + this.tabEditor3.ClientID + "',1)");
        this.tabName4.Attributes.Add("onclick", "ChangeEditTabli(this,'" + this.tabEditor4.ClientID + "',1)");
    }

    /// <summary>
    /// 加载编辑器脚本
    /// </summary>
    /// <param name="liID">容器ID</param>
    /// <param name="textID">编辑器ID</param>
    /// <param name="hddValueID">存储编辑器Value值的控件ID</param>
    /// <param name="isReadonly">是否只读</param>
    /// <returns></returns>
    protected string GetJSCode(string liID, string textID, string hddValueID, bool isReadonly)
    {
        // Builds one inline script block per editor, run on jQuery's document ready.
        StringBuilder strJS = new StringBuilder();

        strJS.Append("<script type=\"text/javascript\">");
        // Declares a global JavaScript variable named after the textarea's client id, which then
        // holds the editor instance.
        strJS.Append("var " + textID + ";");
        // Editor creation sits in a try whose catch, appended further down, is empty, so a failure
        // leaves the plain textarea in place.
        strJS.Append("$(function(){try{");
        // At the site root ApplicationPath is "/" and becomes empty, giving "/kindEditor/"; under
        // a virtual directory "/app" the path is "/app/kindEditor/".
        strJS.Append("KindEditor.basePath = '" + (Request.ApplicationPath == "/" ? "" : Request.ApplicationPath) + "/kindEditor/';" + textID + " = KindEditor.create('#" + textID + "',{");
        strJS.Append(" themeType: 'simple',");
        strJS.Append(" cssPath : '" + (Request.ApplicationPath == "/" ? "" : Request.ApplicationPath) + "/kindEditor/plugins/code/prettify.css',");
        strJS.Append("  uploadJson: '" + (Request.ApplicationPath == "/" ? "" : Request.ApplicationPath) + "/kindEditor/upload_json.ashx',");
        strJS.Append("  fileManagerJson: '" + (Request.ApplicationPath == "/" ? "" : Request.ApplicationPath) + "/kindEditor/file_manager_json.ashx',");
        strJS.Append("  allowFileManager: " + (this.AllowFileManager ? "true" : "false") + ",");
        // With tools hidden the editor gets an empty items set, and the toolbar is also hidden by
        // jQuery inside container liID after creation.
        if (!this.IsShowTools)
        {
            strJS.Append("  items : {},");
        }
        strJS.Append(" resizeType:2,");
        // Height is already clamped by its getter, so a Height of 100 is written as '130px'.
        strJS.Append(" height:'" + this.Height + "px',");
        strJS.Append(" width:'" + this.Width + "px',");
        strJS.Append(" readonlyMode : " + (isReadonly ? "true" : "false") + ",");
        strJS.Append(" filterMode: false,");
        // After creation the editor loads the textarea's current value and sync writes the
        // editor's HTML back into the textarea.
        strJS.Append(" afterCreate: function() {");
        strJS.Append("      var self = this;");
        strJS.Append("      self.html(document.getElementById('" + textID + "').value);");
        strJS.Append("      self.sync();");
        strJS.Append(" },");
        strJS.Append(" afterBlur: function(){");
        strJS.Append("},");
        // Each change copies the editor's HTML into hidden field hddValueID; when OnChangeEvent is
        // set its text is placed into the script as is and called with the editor, with any error
        // ignored.
        strJS.Append(" afterChange:function(){ var self =this; document.getElementById('" + hddValueID + "').value= self.html();" + (string.IsNullOrEmpty(this.OnChangeEvent) ? string.Empty : (" try{" + this.OnChangeEvent + "(self);}catch(err){}")) + "}");
        strJS.Append("});");
        strJS.Append("}catch(err){}");
        if (!this.IsShowTools)
        {
            // Runs inside the same ready callback, after the try block, so the toolbar is hidden
            // even if creation failed.
            strJS.Append(";$('#" + liID + " .ke-toolbar').css('display','none')");
        }
        strJS.Append("});</script>");
        return strJS.ToString();
    }

    /// <summary>
    /// 根据绑定字段名称得到标签名称
    /// </summary>
    /// <param name="field">字段</param>
    /// <returns></returns>
    protected string GetTabName(string field, out int dataType, out bool isReadonly)
    {
        // Reads the option and DataType query values, with DataType given 1 as the fallback when
        // it is missing or not a number.
        string strOption = Request["option"] == null ? String.Empty : Request["option"].ToString();
        int theCurDataType = _Convert.StrToInt(Request["DataType"], 1);

        // isReadonly is set to false and never changed here, so every editor is created editable.
        dataType = 1;
        isReadonly = false;
        // Checks run in order: M_ beats everything; DataType=3 with option=type turns every other
        // field into WeChat data, so "App_Body" gives 3 on such a request; App_ gives 4; anything
        // else is PC data, 1.
        if (field.StartsWith("M_"))
        {
            dataType = 2;
            return "手机数据";
        }
        else if ((theCurDataType ==3 && strOption=="type") || field.StartsWith("W_"))
        {
            dataType = 3;
            return "微信数据";
        }
        else if (field.StartsWith("App_"))
        {
            dataType = 4;
            return "App数据";
        }
        else
        {
            dataType = 1;
            return "PC数据";
        }
    }

    /// <summary>
    /// Maps data types 1 to 4 to an icon suffix such as "3_1"; any other value gives an empty
    /// suffix and so the file name "eque.png".
    /// </summary>
    protected string GetDataImage(int dataType)
    {
        if (dataType == 1) return "1_1";
        else if (dataType == 2) return "2_1";
        else if (dataType == 3) return "3_1";
        else if (dataType == 4) return "4_1";
        return string.Empty;
    }

    /// <summary>
    /// PC data is always open; mobile, WeChat and App are open only while their site setting is
    /// above zero, and unknown types are closed.
    /// </summary>
    protected bool IsOpened(int dataType)
    {
        if (dataType == 1) return true;
        else if (dataType == 2)
        {
            if (SitePublicValue.Service.IsOpenMobile <= 0) return false;
            return true;
        }
        else if (dataType == 3)
        {
            if (SitePublicValue.Service.IsOpenWeChat <= 0) return false;
            return true;
        }
        else if (dataType == 4)
        {
            if (SitePublicValue.Service.IsOpenApp <= 0) return false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 防止重复加载JS和CSS
    /// </summary>
    public static void RegisterScript(System.Web.UI.Page page, string ResterLine)
    {
        // Adds a header tag unless a header literal already mentions the same file's base name.
        bool FindThisLine = true;
        string FileName = ResterLine.ToLower();
        // Skips past "src" and the two characters after it, the equals sign and the quote.
        FileName = FileName.Substring(FileName.IndexOf("src") + 5);

        // For '<script src="/js/jquery.min.js">' this keeps "/js/jquery.min", and the next step
        // cuts it to "jquery.min".
        if (FileName.IndexOf(".js") >= 0) FileName = FileName.Substring(0, FileName.IndexOf(".js"));
        else if (FileName.IndexOf(".css") >= 0) FileName = FileName.Substring(0, FileName.IndexOf(".css"));

        FileName = FileName.Substring(FileName.LastIndexOf("/") + 1);

        // Header controls that are not LiteralControl make the cast throw; the catch skips them.
        for (int i = 0; i < page.Header.Controls.Count; i++)
        {
            try
            {
                LiteralControl LC = (LiteralControl)page.Header.Controls[i];
                // A plain substring test, so any header literal containing the base name counts as
                // already registered.
                if (LC.Text.ToLower().Contains(FileName))
                {
                    FindThisLine = false;
                    break;
                }
            }
            catch (Exception)
            {
            }
        }

        if (FindThisLine)
        {
            try
            {
                LiteralControl LC = new LiteralControl();
                LC.Text = ResterLine;
                page.Header.Controls.Add(LC);
            }
            catch (Exception e)
            {
                // A failure to add the tag writes the exception text into the response.
                page.Response.Write(e.ToString());
            }
        }
    }

    /// <summary>
    /// ID
    /// </summary>
    public override string ID { get { return this._ID; } set { this._ID = value; base.ID = value; } }

    /// <summary>
    /// 是否启用
    /// </summary>
    public bool Enabled { get { return _Enabled; } set { _Enabled = value; } }

    /// <summary>
    /// 序号
    /// </summary>
    public int ControlIndex { get { return this._ControlIndex; } set { this._ControlIndex = value; } }

    /// <summary>
    /// 最大长度
    /// </summary>
    public int MaxLength { get { return this._MaxLength; } set { this._MaxLength = value; } }

    /// <summary>
    /// 绑定的字段
    /// </summary>
    public string[] BindField
    {
        get
        {
            return this._BindField;
        }
        set
        {
            // The array is stored first; the tab header list is then hidden when every entry
            // equals the first, which includes a single-entry array, so {"Body"} hides it and
            // {"Body","M_Body"} keeps it.
            this._BindField = value;

            bool isHave = true;
            // A null or empty array throws here.
            string strFirst = value[0];
            for (int i = 0; i < value.Length; i++)
            {
                if (strFirst != value[i])
                {
                    isHave = false;
                    break;
                }
            }
            if (isHave)
            {
                this.ulTabName.Visible = false;
            }
        }
    }

    public string[] BindValue
    {
        get
        {
            // Each call on an unset value returns a new array, so writes into it are lost unless
            // the array is assigned back to BindValue.
            if (_BindValue == null)
            {
                string[] value = new string[this.BindField.Length];
                for (int i = 0; i < value.Length; i++)
                {
                    value[i] = string.Empty;
                }
                return value;
            }
            else
            {
                return this._BindValue;
            }
        }
        set
        {
            this._BindValue = value;
        }
    }

    public bool AllowFileManager
    {
        get { return _AllowFileManager; }
        set { _AllowFileManager = value; }
    }

    public int Width
    {
        get { return this._Width; }
        set { this._Width = value; }
    }

    public int Height
    {
        get
        {
            // Negative means unset and gives 300; 0 to 129 are raised to 130; larger values are
            // used as set.
            if (this._Height >= 0)
            {
                if (this._Height < 130) return 130;
                return this._Height;
            }
            return 300;
        }
        set { this._Height = value; }
    }

    public string InitValue
    {
        get
        {
            return this._InitValue;
        }
        set
        {
            this._InitValue = value;
        }
    }

    /// <summary>
    /// 编辑器的值
    /// </summary>
    public string Value { get { return this.dfEditorValue.Value; } set { this.dfEditorValue.Value = value; } }

    /// <summary>
    /// 是否显示编辑器工具栏
    /// </summary>
    public bool IsShowTools { get { return this._IsShowTools; } set { this._IsShowTools = value; } }

    /// <summary>
    /// Change事件的函数
    /// </summary>
    public string OnChangeEvent { get { return this._OnChangeEvent; } set { this._OnChangeEvent = value; } }

    public string SaveFolder
    {
        get
        {
            return string.Empty;
        }
        set
        {
        }
    }

    /// <summary>
    /// Builds the values to store, one per bound field, from the hidden fields the client script
    /// keeps in step with each editor.
    /// </summary>
    public bool Save()
    {
        int dataType = 1;
        string[] theResult = new string[this.BindField.Length];
        // theCtrl is null when the page has no EquelData control or it does not implement
        // IEquelData; each channel then keeps its own editor's content.
        IEquelData theCtrl = this.Page.FindControl("EquelData") as IEquelData;
        bool isReadonly = false;
        // HtmlDecode turns entities back into markup, so "&lt;p&gt;" becomes "<p>".
        theResult[0] = HttpUtility.HtmlDecode(this.dfEditorValue.Value);
        if (this.BindField.Length > 1)
        {
            //手机数据
            this.GetTabName(this.BindField[1], out dataType, out isReadonly);
            if (isReadonly)
            {
                theResult[1] = theResult[1];
            }
            else
            {
                // A closed channel leaves its entry null in the result.
                if (this.IsOpened(dataType))
                {
                    // When IsOverDevice is true for this data type, the channel gets a copy of the
                    // PC content instead of its own editor's.
                    theResult[1] = (theCtrl != null && theCtrl.IsOverDevice(dataType)) ? theResult[0] : HttpUtility.HtmlDecode(this.dfMobileValue.Value);
                }
            }
        }

        if (this.BindField.Length > 2)
        {
            //微信数据
            this.GetTabName(this.BindField[2], out dataType, out isReadonly);
            if (isReadonly)
            {
                theResult[2] = theResult[2];
            }
            else
            {
                if (this.IsOpened(dataType))
                {
                    theResult[2] = (theCtrl != null && theCtrl.IsOverDevice(dataType)) ? theResult[0] : HttpUtility.HtmlDecode(this.dfWXValue.Value);
                }
            }
        }

        if (this.BindField.Length > 3)
        {
            //App
            this.GetTabName(this.BindField[3], out dataType, out isReadonly);
            if (isReadonly)
            {
                theResult[3] = theResult[3];
            }
            else
            {
                if (this.IsOpened(dataType))
                {
                    theResult[3] = (theCtrl != null && theCtrl.IsOverDevice(dataType)) ? theResult[0] : HttpUtility.HtmlDecode(this.dfAppValue.Value);
                }
            }
        }
        // Replaces BindValue, which is where the host reads the saved values after Save.
        this.BindValue = theResult;
        return true;
    }

    /// <summary>
    /// Does nothing after a save and always reports success with an empty message.
    /// </summary>
    public bool AfterSave(int nId, int dataType, SitePublicEnum.TableType type, long lineId, out string erMsg)
    {
        erMsg = string.Empty;
        return true;
    }
}
