/*
 * Provides a single-line text editor with up to four text boxes, one per bound field, each
 * labelled with the platform (PC, mobile, WeChat or App) that its field name prefix or the request
 * selects. InitData runs on every load. It labels the tabs, fills the boxes from BindValue on the
 * first request, and hides the second to fourth boxes when their field is missing or their
 * platform is switched off. Save later rebuilds BindValue from the boxes in the same field order,
 * so BindField and BindValue must stay index-aligned, with entry 0 as the primary field. Both
 * steps use GetTabName and IsOpened to decide each field's platform and whether that platform is
 * active.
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
/// <summary>
/// 单行文本
/// </summary>
public class Admin_Controls_EIMS_LineInput : System.Web.UI.UserControl, IUserControl
{
    protected HtmlGenericControl tabName1;
    protected HtmlGenericControl tabName2;
    protected HtmlGenericControl tabName3;
    protected HtmlGenericControl tabName4;
    protected HtmlGenericControl tabName;
    protected TextBox input1;
    protected HtmlGenericControl liInput1;
    protected TextBox input2;
    protected HtmlGenericControl liInput2;
    protected TextBox input3;
    protected HtmlGenericControl liInput3;
    protected TextBox input4;
    protected HtmlGenericControl liInput4;

    /// <summary>
    /// Defaults to one empty field name, which GetTabName classes as PC data, so an unconfigured
    /// control shows only the first box. InitData and Save read index 0 unconditionally, so the
    /// array must not be empty.
    /// </summary>
    private string[] _BindField = new string[] { string.Empty };
    private string[] _BindValue = new string[] { string.Empty };
    private string _InitValue = string.Empty;
    private bool _Enabled = true;
    private string _SaveFolder = string.Empty;
    private int _MaxLength = 50;//最大字符长度
    #region 内置的一些属性
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)Context.Profile;
        }
    }
    protected HttpApplication ApplicationInstance
    {
        get
        {
            return Context.ApplicationInstance;
        }
    }
    #endregion
    /// <summary>
    /// Runs on every request, postbacks included, and writes BindValue into the inputs on the first load.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        InitData();
    }
    #region 接口方法
    public string[] BindField
    {
        get
        {
            return _BindField;
        }
        set
        {
            _BindField = value;
        }
    }
    public string[] BindValue
    {
        get
        {
            return _BindValue;
        }
        set
        {
            _BindValue = value;
        }
    }
    public string InitValue
    {
        get
        {
            return _InitValue;
        }
        set
        {
            _InitValue = value;
        }
    }
    public bool Enabled
    {
        get
        {
            return _Enabled;
        }
        set
        {
            _Enabled = value;
        }
    }
    private int _ControlIndex = 0;
    public int ControlIndex
    {
        set
        {
            _ControlIndex = value;
        }
        get
        {
            return _ControlIndex;
        }
    }
    public string SaveFolder
    {
        get
        {
            return _SaveFolder;
        }
        set
        {
            _SaveFolder = value;
        }
    }
    public int MaxLength
    {
        get
        {
            return _MaxLength;
        }
        set
        {
            _MaxLength = value;
        }
    }
    /// <summary>
    /// Builds a new array the length of BindField and assigns it to BindValue. The first entry is
    /// copied from input1 without checking its platform. Each further slot follows the same rule: a
    /// read-only field keeps its previous BindValue, a field whose platform is off is saved as
    /// empty, and an active field takes its own box unless EquelData says that platform reuses the
    /// first value. Slots past the fourth get no box and stay null.
    /// </summary>
    public bool Save()
    {
        int dataType = 1;
        string[] values = new string[BindField.Length];
        values[0] = input1.Text;
        // Looked up on the hosting page by id; when it is absent, every active field uses its own
        // box.
        IEquelData equeData = this.Page.FindControl("EquelData") as IEquelData;//PC平台
        bool isReadonly = false;
        if (BindField.Length > 1)
        {
            GetTabName(BindField[1], out dataType, out isReadonly);
            if (isReadonly)
            {
                values[1] = BindValue[1];
            }
            else
            {
                if (IsOpened(dataType))
                {
                    // E.g. for field M_Title with mobile switched on and IsOverDevice(2) true,
                    // values[1] becomes input1's text and input2 is ignored.
                    values[1] = (equeData != null && equeData.IsOverDevice(dataType)) ? values[0] : input2.Text;
                }
                else
                {
                    values[1] = string.Empty;
                }
            }
        }
        if (BindField.Length > 2)
        {
            GetTabName(BindField[2], out dataType, out isReadonly);
            if (isReadonly)
            {
                values[2] = BindValue[2];
            }
            else
            {
                if (IsOpened(dataType))
                {
                    values[2] = (equeData != null && equeData.IsOverDevice(dataType)) ? values[0] : input3.Text;
                }
                else
                {
                    values[2] = string.Empty;
                }
            }
        }
        if (BindField.Length > 3)
        {
            GetTabName(BindField[3], out dataType, out isReadonly);
            if (isReadonly)
            {
                values[3] = BindValue[3];
            }
            else
            {
                if (IsOpened(dataType))
                {
                    values[3] = (equeData != null && equeData.IsOverDevice(dataType)) ? values[0] : input4.Text;
                }
                else
                {
                    values[3] = string.Empty;
                }
            }
        }
        BindValue = values;
        return true;
    }
    /// <summary>
    /// Nothing happens after the record is stored; this always succeeds with an empty message.
    /// </summary>
    public bool AfterSave(int nId, int dataType, SitePublicEnum.TableType type, long lineId, out string erMsg)
    {
        erMsg = string.Empty;
        return true;
    }
    #endregion
    #region 自定义函数
    /// <summary>
    /// Returns the tab label and sets dataType to 1 PC, 2 mobile, 3 WeChat or 4 App, checking in a
    /// fixed order. The M_ prefix is checked first. Next, a request with DataType=3 and option=type
    /// forces WeChat for every other field, and only then are W_ and App_ checked. E.g. App_Title
    /// on such a request is reported as WeChat, while M_Title stays mobile.
    /// </summary>
    protected string GetTabName(string field, out int dataType, out bool isReadonly)
    {
        string option = Request["option"] == null ? string.Empty : Request["option"].ToString();
        int reqDataType = _Convert.StrToInt(Request["DataType"], 1);
        dataType = 1;
        isReadonly = false;
        if (field.StartsWith("M_"))
        {
            dataType = 2;
            return "手机数据";
        }
        if ((reqDataType == 3 && option == "type") || field.StartsWith("W_"))
        {
            dataType = 3;
            return "微信数据";
        }
        if (field.StartsWith("App_"))
        {
            dataType = 4;
            return "App数据";
        }
        dataType = 1;
        return "PC数据";
    }
    /// <summary>
    /// PC is always active; mobile, WeChat and App are active only while the matching site service
    /// flag is positive, and any other code counts as inactive.
    /// </summary>
    protected bool IsOpened(int dataType)
    {
        if (dataType == 1)
        {
            return true;
        }
        else if (dataType == 2)
        {
            if (SitePublicValue.Service.IsOpenMobile > 0)
            {
                return true;
            }
            return false;
        }
        else if (dataType == 3)
        {
            if (SitePublicValue.Service.IsOpenWeChat > 0)
            {
                return true;
            }
            return false;
        }
        else if (dataType == 4)
        {
            if (SitePublicValue.Service.IsOpenApp > 0)
            {
                return true;
            }
            return false;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Maps a platform code to the icon suffix that InitData places into
    /// ../Images/eque{suffix}.png; unknown codes give an empty suffix.
    /// </summary>
    protected string GetDataImage(int dataType)
    {
        if (dataType == 1)
        {
            return "1_1";
        }
        if (dataType == 2)
        {
            return "2_1";
        }
        if (dataType == 3)
        {
            return "3_1";
        }
        if (dataType == 4)
        {
            return "4_1";
        }
        return string.Empty;
    }
    #endregion
    /// <summary>
    /// Click handlers, read-only state, length limit and width are applied on every request. Text
    /// is copied only on the first request, so values the user posted back are not replaced by the
    /// stored ones.
    /// </summary>
    protected void InitData()
    {
        // Each tab passes the client id of its own list item to the client-side ChangeEditTabli,
        // so tab N switches to box N.
        tabName1.Attributes.Add("onclick", "ChangeEditTabli(this,'" + liInput1.ClientID + "',3)");
        tabName2.Attributes.Add("onclick", "ChangeEditTabli(this,'" + liInput2.ClientID + "',3)");
        tabName3.Attributes.Add("onclick", "ChangeEditTabli(this,'" + liInput3.ClientID + "',3)");
        tabName4.Attributes.Add("onclick", "ChangeEditTabli(this,'" + liInput4.ClientID + "',3)");
        int dataType = 1;
        bool isReadonly = false;
        // The first box has no hide branch: when its platform is off, its tab and box keep their
        // markup defaults and no text is loaded into it.
        string tabName = GetTabName(BindField[0], out dataType, out isReadonly);
        if (IsOpened(dataType))
        {
            tabName1.InnerHtml = "<a><img src=\"../Images/eque" + GetDataImage(dataType) + ".png\" />" + tabName + "</a>";
            if (!IsPostBack) input1.Text = BindValue[0];
            input1.ReadOnly = isReadonly;
            input1.MaxLength = MaxLength;
            // Width is MaxLength times 2.5, clamped to 300 to 450 px. MaxLength 50 gives 125,
            // raised to 300px; 150 gives 375px; 200 gives 500, capped at 450px.
            input1.Style.Add("width", Math.Min(Math.Max((MaxLength * 2.5), 300), 450) + "px");
        }
        // The second box is shown only when a second field exists and its platform is active;
        // otherwise its tab and list item are hidden.
        if (BindField.Length > 1)
        {
            tabName = GetTabName(BindField[1], out dataType, out isReadonly);
            if (IsOpened(dataType))
            {
                tabName2.InnerHtml = "<a><img src=\"../Images/eque" + GetDataImage(dataType) + ".png\" />" + tabName + "</a>";
                if (!IsPostBack) input2.Text = BindValue[1];
                input2.ReadOnly = isReadonly;
                input2.MaxLength = MaxLength;
                input2.Style.Add("width", Math.Min(Math.Max((MaxLength * 2.5), 300), 450) + "px");
                liInput2.Visible = true;
                tabName2.Visible = true;
            }
            else
            {
                liInput2.Visible = false;
                tabName2.Visible = false;
            }

        }
        else
        {
            liInput2.Visible = false;
            tabName2.Visible = false;
        }
        if (BindField.Length > 2)
        {
            tabName = GetTabName(BindField[2], out dataType, out isReadonly);
            if (IsOpened(dataType))
            {
                tabName3.InnerHtml = "<a><img src=\"../Images/eque" + GetDataImage(dataType) + ".png\" />" + tabName + "</a>";
                if (!IsPostBack) input3.Text = BindValue[2];
                input3.ReadOnly = isReadonly;
                input3.MaxLength = MaxLength;
                // Boxes three and four use a 250px floor instead, so MaxLength 50 gives 250px
                // here.
                input3.Style.Add("width", Math.Min(Math.Max((MaxLength * 2.5), 250), 450) + "px");
                liInput3.Visible = true;
                tabName3.Visible = true;
            }
            else
            {
                liInput3.Visible = false;
                tabName3.Visible = false;
            }

        }
        else
        {
            liInput3.Visible = false;
            tabName3.Visible = false;
        }
        if (BindField.Length > 3)
        {
            tabName = GetTabName(BindField[3], out dataType, out isReadonly);
            if (IsOpened(dataType))
            {
                tabName4.InnerHtml = "<a><img src=\"../Images/eque" + GetDataImage(dataType) + ".png\" />" + tabName + "</a>";
                if (!IsPostBack) input4.Text = BindValue[3];
                input4.ReadOnly = isReadonly;
                input4.MaxLength = MaxLength;
                input4.Style.Add("width", Math.Min(Math.Max((MaxLength * 2.5), 250), 450) + "px");
                liInput4.Visible = true;
                tabName4.Visible = true;
            }
            else
            {
                liInput4.Visible = false;
                tabName4.Visible = false;
            }
        }
        else
        {
            liInput4.Visible = false;
            tabName4.Visible = false;
        }
    }
}
