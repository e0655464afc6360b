/*
 * A user control that lets an editor choose, for each device channel (PC, mobile, WeChat, app),
 * whether the record being edited also applies to that channel and under which type. On first load
 * InitData reads query parameters and the navigation node. It decides which channels are open and
 * allowed, hides the checkbox and type span of every other channel, and fills type dropdowns for
 * the rest. The BindValue setter keeps the incoming channel flags in hdDevice, and the type ids
 * sit in hdPC, hdMobile, hdWeixin and hdApp so they survive postbacks. BindValue, IsEquelDevice
 * and IsOverDevice later combine the request's own dataType with the checkbox states.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Shove;

using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;

using Navigation = SolteVex.Site.Business.Navigate.Public;
using NService = SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using IService = SolteVex.Site.Business.Navigate.Base.IService;

public partial class Admin_Controls_EIMS_EquelData : System.Web.UI.UserControl, IUserControl, IEquelData
{
    private bool _Enabled = true;

    #region 前台配置

    #region 设置

    /// <summary>
    /// Four fixed field names whose order matches the four values of BindValue; assignments are
    /// ignored.
    /// </summary>
    public string[] BindField
    {
        get
        {
            return new string[] { "IsPc", "IsMobile", "IsWeixin", "IsApp" };
        }
        set
        {

        }
    }
    /// <summary>
    /// Filled only by the BindValue getter from hdDevice. IsEquelDevice reads it, so it sees the
    /// stored flags only if BindValue was read earlier in the same request.
    /// </summary>
    private string[] initialDevice;
    public string[] BindValue
    {
        get
        {
            string isPC = string.Empty;
            string isMobile = "0";
            string isWeixin = "0";
            string isApp = "0";
            // The channel being edited comes from the dataType query value, defaulting to 1. Its
            // own flag is always "1".
            int dataType = _Convert.StrToInt(Request["dataType"], 1);
            initialDevice = hdDevice.Value.ToString().Split(new char[] { ',' });
            // When four stored flags exist, a channel whose stored flag reads as true stays "1"
            // even when its checkbox is unchecked or hidden. In that case a checkbox can only add
            // a channel, never remove one.
            if (initialDevice != null && initialDevice.Length >= 4)
            {
                isPC = dataType == 1 ? "1" : (equelPc.Checked || (initialDevice == null ? false : _Convert.StrToBool(initialDevice[0], false)) ? "1" : "0");
                isMobile = dataType == 2 ? "1" : (equelMobile.Checked || (initialDevice == null ? false : _Convert.StrToBool(initialDevice[1], false)) ? "1" : "0");
                isWeixin = dataType == 3 ? "1" : (equelWeixin.Checked || (initialDevice == null ? false : _Convert.StrToBool(initialDevice[2], false)) ? "1" : "0");
                isApp = dataType == 4 ? "1" : (equelApp.Checked || (initialDevice == null ? false : _Convert.StrToBool(initialDevice[3], false)) ? "1" : "0");
            }
            else
            {
                // Without stored flags, only the request's channel and the checked boxes count.
                isPC = dataType == 1 ? "1" : (equelPc.Checked ? "1" : "0");
                isMobile = dataType == 2 ? "1" : (equelMobile.Checked ? "1" : "0");
                isWeixin = dataType == 3 ? "1" : (equelWeixin.Checked ? "1" : "0");
                isApp = dataType == 4 ? "1" : (equelApp.Checked ? "1" : "0");
            }
            return new string[] { isPC, isMobile, isWeixin, isApp };
        }
        set
        {
            // Ignored on postback, so the checkbox states the user posted are not overwritten. On
            // first load the value must have four elements.
            if (IsPostBack)
            {
                return;
            }

            this.equelPc.Checked = _Convert.StrToBool(value[0], false);
            this.equelMobile.Checked = _Convert.StrToBool(value[1], false);
            this.equelWeixin.Checked = _Convert.StrToBool(value[2], false);
            this.equelApp.Checked = _Convert.StrToBool(value[3], false);
            // Keeps the incoming flags in the hidden field so the BindValue getter and
            // IsEquelDevice can still honour them after a postback.
            hdDevice.Value = value[0] + "," + value[1] + "," + value[2] + "," + value[3];
        }
    }

    public string InitValue
    {
        set
        {

        }
    }

    public bool Enabled
    {
        get
        {
            return this._Enabled;
        }
        set
        {
            this._Enabled = value;
        }
    }
    private int _ControlIndex;

    public int ControlIndex
    {
        get
        {
            return this._ControlIndex;
        }
        set
        {
            this._ControlIndex = value;
        }
    }
    private string _SaveFolder = string.Empty;

    public string SaveFolder
    {
        get
        {
            return this._SaveFolder;
        }
        set
        {
            this._SaveFolder = value;
        }
    }
    private int _MaxLength = 50;

    public int MaxLength
    {
        get
        {
            return this._MaxLength;
        }
        set
        {
            this._MaxLength = value;
        }
    }

    public bool Save()
    {
        return true;
    }

    /// <summary>
    /// 保存设置
    /// </summary>
    /// <param name="nId">节点Id</param>
    /// <param name="dataType">数据类型</param>
    /// <param name="type">栏目表类型</param>
    /// <param name="lineId">行Id</param>
    /// <param name="erMsg">错误信息</param>
    /// <returns>true 保存成功 false  保存失败</returns>
    public bool AfterSave(int nId, int dataType, SitePublicEnum.TableType type, long lineId, out string erMsg)
    {
        // Nothing is saved here; callers read the choices through BindValue, IsEquelDevice,
        // IsOverDevice and the type-id getters.
        erMsg = string.Empty;
        return true;
    }
    #endregion

    /// <summary>
    /// The getter reads the hidden field and returns -1 when its text does not convert. The setter
    /// only writes _WeixinTypeId, which InitData copies into the hidden field on first load, so it
    /// must be set before Page_Load. The PC, mobile and app properties below work the same way.
    /// </summary>
    public Int64 WeixinTypeId
    {
        get
        {
            return _Convert.StrToLong(hdWeixin.Value, -1);
        }
        set
        {
            _WeixinTypeId = value;
        }
    }

    public Int64 PCTypeId
    {
        get
        {
            return _Convert.StrToLong(hdPC.Value, -1);
        }
        set
        {
            _PCTypeId = value;
        }
    }

    public Int64 MobileTypeId
    {
        get
        {
            return _Convert.StrToLong(hdMobile.Value, -1);
        }
        set
        {
            _MobileTypeId = value;
        }
    }

    public Int64 AppTypeId
    {
        get
        {
            return _Convert.StrToLong(hdApp.Value, -1);
        }
        set
        {
            _AppTypeId = value;
        }
    }

    /// <summary>
    /// Defaults of -1 are written into the hidden fields when the host sets no type id.
    /// </summary>
    private long _WeixinTypeId = -1;
    private long _PCTypeId = -1;
    private long _MobileTypeId = -1;
    private long _AppTypeId = -1;

    #endregion

    #region 第一次加载

    protected void Page_Load(object sender, EventArgs e)
    {
        // InitData runs only on first load; after that the hidden fields and control visibility
        // carry over through postback state.
        if (!IsPostBack)
        {
            this.InitData();
        }
    }

    protected void InitData()
    {
        hdWeixin.Value = _WeixinTypeId.ToString();
        hdPC.Value = _PCTypeId.ToString();
        hdMobile.Value = _MobileTypeId.ToString();
        hdApp.Value = _AppTypeId.ToString();
        // Query values used here are option (the model), typeId, Id, dataType (default 1), nId
        // (the navigation node, default 1) and op.
        SitePublicEnum.Model model = (SitePublicEnum.Model)_Convert.StrToInt(Request["option"], -1);
        int typeId = _Convert.StrToInt(Request["typeId"], -1);
        int id = _Convert.StrToInt(Request["Id"], -1);
        SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(Request["dataType"], 1);
        int nId = _Convert.StrToInt(Request["nId"], 1);

        bool isNeedNew = false;
        // op 2 marks a new record; any other value leaves isNeedNew false.
        int op = _Convert.StrToInt(Request["op"], 1);
        Navigation.Navigate navigate = Navigation.Navigate.Create(nId);
        if (op == 1)
        {
            isNeedNew = false;
        }
        else if (op == 2)
        {
            isNeedNew = true;
        }

        string strWhere = "NavigateId=" + nId;


        #region 获取设备

        // A channel starts enabled only when the site has that channel open and the node enables
        // it.
        bool isPc = (SitePublicValue.Service.IsOpenPCSite > 0 ? navigate.IsPc : false);
        bool isMobile = (SitePublicValue.Service.IsOpenMobile > 0 ? navigate.IsMobile : false);
        bool isWeixin = (SitePublicValue.Service.IsOpenWeChat > 0 ? navigate.IsWeixin : false);
        bool isApp = (SitePublicValue.Service.IsOpenApp > 0 ? navigate.IsApp : false);

        // Later branches set Visible on this box without a null check, so the host form must
        // contain a CheckBox with the id advanceEqual.
        CheckBox chkAdvanceEqual = this.Page.Form.FindControl("advanceEqual") as CheckBox;
        int advanceNumber = 0;

        IDataType toType = null;
        long typesPCId = -1;

        // In the File model, a dataType of None hides the whole control.
        if (model == SitePublicEnum.Model.File)
        {
            if (dataType == SitePublicEnum.DeviceDataType.None || dataType == SitePublicEnum.DeviceDataType.None)
            {
                this.Visible = false;
            }
        }

        if (model == SitePublicEnum.Model.navigate)
        {
            if (!String.IsNullOrEmpty(navigate.TypeTable))
            {
                // For WeChat data, every other channel is switched off unless FieldDiffTag is 5,
                // which is also the default when the value is absent.
                if (dataType == SitePublicEnum.DeviceDataType.微信数据)
                {
                    if (_Convert.StrToInt(this.Page.Request["FieldDiffTag"], 5) != 5)
                    {
                        isPc = false;
                        isMobile = false;
                        isApp = false;
                    }
                }
                else
                {
                    // For other data, the type is taken from typeId when the record is new or
                    // typeId is positive, and otherwise from the type of content Id. The type's
                    // own channel flags then narrow the node's flags.
                    if (isNeedNew || typeId > 0)
                    {

                        toType = navigate.CreateType(typeId);
                    }
                    else
                    {
                        toType = navigate.CreateContent(id).Type;

                    }
                    if (toType != null && toType.ID > 0)
                    {
                        isPc = (isPc ? (toType as IService).IsPc : false);
                        isMobile = (isMobile ? (toType as IService).IsMobile : false);
                        isApp = (isApp ? (toType as IService).IsApp : false);
                        isWeixin = (isWeixin ? (toType as IService).IsWeixin : false);
                    }
                }
            }
        }
        else if (model == SitePublicEnum.Model.File)
        {
            // In the File model, Id names a type. For WeChat data, a type with a parent switches
            // off the other channels and hides the advance box. For other data, WeChat is switched
            // off when the type has a parent, or when the record is new and Id is positive.
            IDataType type1 = navigate.CreateType(id);

            if (dataType == SitePublicEnum.DeviceDataType.微信数据)
            {
                if (type1.ParentId > 0)
                {
                    isPc = false;
                    isMobile = false;
                    isApp = false;
                    chkAdvanceEqual.Visible = false;
                }
            }
            else
            {
                if (type1.ParentId > 0 || (isNeedNew && id > 0))
                {
                    isWeixin = false;
                }
            }
        }
        else
        {
            // Any other model switches off all channels and hides the advance box.
            isPc = false;
            isMobile = false;
            isWeixin = false;
            isApp = false;
            chkAdvanceEqual.Visible = false;
        }

        // Each enabled channel keeps its checkbox visible but unchecked and is counted. Each
        // disabled channel has its checkbox and type span hidden.
        if (isPc)
        {
            equelPc.Checked = false;
            advanceNumber++;
        }
        else
        {
            equelPc.Visible = false;
            equelPc.Checked = false;
            typesPCSpan.Visible = false;
        }
        if (isMobile)
        {
            equelMobile.Checked = false;
            advanceNumber++;
        }
        else
        {
            equelMobile.Visible = false;
            equelMobile.Checked = false;
            typesMobileSpan.Visible = false;
        }
        if (isWeixin)
        {
            equelWeixin.Checked = false;
            advanceNumber++;
        }
        else
        {
            equelWeixin.Visible = false;
            equelWeixin.Checked = false;
            typesWeixinSpan.Visible = false;
        }
        if (isApp)
        {
            equelApp.Checked = false;
            advanceNumber++;
        }
        else
        {
            equelApp.Visible = false;
            equelApp.Checked = false;
            typesAppSpan.Visible = false;
        }

        #endregion

        // With only one channel counted, there is nothing to choose between, so the advance box is
        // hidden.
        if (advanceNumber == 1)
        {
            chkAdvanceEqual.Visible = false;
        }
        // Type dropdowns are filled only in the navigate model and never for the request's own
        // channel. Each one preselects typeId for a new record, or otherwise the stored type id
        // for that channel. The client call passes channel numbers 1 to 4, which match the
        // dataType numbering.
        if (model == SitePublicEnum.Model.navigate)
        {
            if (isPc)
            {
                if (dataType != SitePublicEnum.DeviceDataType.PC数据)
                {
                    typesPCId = isNeedNew ? typeId : this.PCTypeId;
                    EIMS3_BPublicFunction.FillDropdownTypes(navigate.TypeTable, typesPCSpan, SitePublicEnum.DeviceDataType.PC数据, typesPCId, strWhere, "Name", "Id", "Types.GetSubType(this,'" + typesPCSpan.ClientID + "', SyncTypes, 1, 2)");
                }
            }
            if (isMobile)
            {
                if (dataType != SitePublicEnum.DeviceDataType.手机数据)
                {
                    typesPCId = isNeedNew ? typeId : this.MobileTypeId;
                    EIMS3_BPublicFunction.FillDropdownTypes(navigate.TypeTable, typesMobileSpan, SitePublicEnum.DeviceDataType.手机数据, typesPCId, strWhere, "Name", "Id", "Types.GetSubType(this,'" + typesMobileSpan.ClientID + "', SyncTypes, 2, 2)");
                }
            }
            if (isWeixin)
            {
                if (dataType != SitePublicEnum.DeviceDataType.微信数据)
                {
                    // The WeChat dropdown is filled only when the node's DataTypeId is 1 or 2.
                    if (navigate.DataTypeId == 1 || navigate.DataTypeId == 2)
                    {
                        typesPCId = isNeedNew ? typeId : this.WeixinTypeId;
                        EIMS3_BPublicFunction.FillDropdownTypes(navigate.TypeTable, typesWeixinSpan, SitePublicEnum.DeviceDataType.微信数据, typesPCId, strWhere, "Name", "Id", "Types.GetSubType(this,'" + typesWeixinSpan.ClientID + "', SyncTypes, 3, 2)");
                    }
                }
            }
            if (isApp)
            {
                if (dataType != SitePublicEnum.DeviceDataType.App)
                {
                    typesPCId = isNeedNew ? typeId : this.AppTypeId;
                    EIMS3_BPublicFunction.FillDropdownTypes(navigate.TypeTable, typesAppSpan, SitePublicEnum.DeviceDataType.App, typesPCId, strWhere, "Name", "Id", "Types.GetSubType(this,'" + typesAppSpan.ClientID + "', SyncTypes, 4, 2)");

                }
            }
        }

        // The request's own channel never offers a checkbox or dropdown. For PC data with no other
        // channel enabled, the whole control is hidden; other data types leave it visible.
        if (dataType == SitePublicEnum.DeviceDataType.PC数据)
        {
            equelPc.Visible = false;
            typesPCSpan.Visible = false;
            if (!isMobile &&
                !isWeixin &&
                !isApp)
            {
                this.Visible = false;
            }
        }
        else if (dataType == SitePublicEnum.DeviceDataType.手机数据)
        {
            equelMobile.Visible = false;
            typesMobileSpan.Visible = false;
        }
        else if (dataType == SitePublicEnum.DeviceDataType.微信数据)
        {
            equelWeixin.Visible = false;
            typesWeixinSpan.Visible = false;
        }
        else if (dataType == SitePublicEnum.DeviceDataType.App)
        {
            equelApp.Visible = false;
            typesAppSpan.Visible = false;
        }
    }
    #endregion

    #region IEquelData 成员


    /// <summary>
    /// 判断是否相同模块
    /// </summary>
    /// <param name="dataType">数据类型</param>
    /// <returns>true 继承 false 不继承</returns>
    public bool IsEquelDevice(int dataType)
    {
        // The request's own channel always counts as included. Other channels count when their
        // checkbox is checked or their stored flag in initialDevice reads as true, and numbers
        // outside 1 to 4 return false.
        if (_Convert.StrToInt(Request["dataType"], 1) == dataType)
        {
            return true;
        }
        bool hasDevice = initialDevice != null && initialDevice.Length >= 4;
        if (dataType == 1)
        {
            return this.equelPc.Checked || (hasDevice && _Convert.StrToBool(initialDevice[0], false));
        }
        else if (dataType == 2)
        {
            return this.equelMobile.Checked || (hasDevice && _Convert.StrToBool(initialDevice[1], false));
        }
        else if (dataType == 3)
        {
            return this.equelWeixin.Checked || (hasDevice && _Convert.StrToBool(initialDevice[2], false));
        }
        else if (dataType == 4)
        {
            return this.equelApp.Checked || (hasDevice && _Convert.StrToBool(initialDevice[3], false));
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 判断是否覆盖入下级
    /// </summary>
    /// <param name="dataType">数据类型</param>
    /// <returns>true 继承 false 不继承</returns>
    public bool IsOverDevice(int dataType)
    {
        // Same as IsEquelDevice, but only the checkboxes decide; the stored flags are not
        // consulted.
        if (_Convert.StrToInt(Request["dataType"], 1) == dataType)
        {
            return true;
        }
        if (dataType == 1)
        {
            return this.equelPc.Checked;
        }
        else if (dataType == 2)
        {
            return this.equelMobile.Checked;
        }
        else if (dataType == 3)
        {
            return this.equelWeixin.Checked;
        }
        else if (dataType == 4)
        {
            return this.equelApp.Checked;
        }
        else
        {
            return false;
        }
    }

    #endregion
}
