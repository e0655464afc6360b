/*
 * Builds edit controls inside table cells according to an edit-type string, reads each control's
 * field and value back, and runs post-save hooks. judgeControl either builds a built-in control
 * itself or hands the work to RegisterUserControl. RegisterUserControl looks up an .ascx file name
 * with GetUCFileName and loads that file through the stored Page. Every data control gets a
 * BaseClass attribute, plus an isMust attribute when the value is required. GetControlBindData
 * switches on that tag to cast the control back and pull out its field and value. AfterSaveData
 * walks the rendered table and calls AfterSave on the user controls, leaving two attribute editors
 * until last.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Web.UI.WebControls;
using static SolteVex.Web.UI.WebControls.Enums;
using SolteVex.BgControls;
using Shove;

/// <summary>
/// 动态生成编辑控件的类
/// </summary>
public class EIMS3_UniversalPage
{
    /// <summary>
    /// The only use of this page is LoadControl in RegisterUserControl, so user controls are
    /// created against the page passed to the constructor.
    /// </summary>
    Page _page;
    public EIMS3_UniversalPage(Page page)
    {
        _page = page;
    }

    /// <summary>
    /// 生成组件对象分析处理操作
    /// </summary>
    public bool judgeControl(int naviTypeID,
        SitePublicEnum.Model option,
        HtmlTableCell compotent,
        string editType,
        bool isAdd,
        string[] bindField,
        string[] value,
        string initValue,
        int maxLength,
        bool readOnly,
        bool isMust,
        int userCCount, string promptText)
    {
        // The method returns false for an unknown edit type or when a delegated user control
        // cannot be registered. It returns true after a built-in control has been added to the
        // cell. Delegating cases return RegisterUserControl's result unchanged.
        switch (editType)
        {
            case "关联数据":
                return RegisterUserControl(compotent, isAdd, "关联数据", bindField, value, initValue, maxLength, readOnly, isMust, userCCount);
            // 关联权限 passes the 关联会员组 alias, so both edit types load the same user control.
            case "关联权限":
                return RegisterUserControl(compotent, isAdd, "关联会员组", bindField, value, initValue, maxLength, readOnly, isMust, userCCount);
            case "关联会员组":
                return RegisterUserControl(compotent, isAdd, "关联会员组", bindField, value, initValue, maxLength, readOnly, isMust, userCCount);
            case "关联会员":
                return RegisterUserControl(compotent, isAdd, "关联会员", bindField, value, initValue, maxLength, readOnly, isMust, userCCount);
            case "多图上传":
                return RegisterUserControl(compotent, isAdd, "多图上传", bindField, value, initValue, maxLength, readOnly, isMust, userCCount);
            case "类别选择":
                return RegisterUserControl(compotent, isAdd, "类别选择", bindField, value, initValue, maxLength, readOnly, isMust, userCCount);
            // isOneField counts the bindings as one field only when every entry equals the first.
            // For example, {"Pic","Pic"} gets one upload control, while {"Pic","Thumb"} goes to
            // the 多字段上传 user control.
            case "图片上传":
                //如果是单字段上传，则使用一个fileUpload控件
                if (isOneField(bindField))
                {
                    EIMS3_BFileUpload textFileUpload = new EIMS3_BFileUpload();
                    textFileUpload.CssClass = "controls";
                    // IDs are a prefix plus userCCount, and every upload case shares the
                    // "FileUpload" prefix. Controls built in one cell set therefore need distinct
                    // userCCount values, or ASP.NET rejects the duplicate IDs.
                    textFileUpload.ID = "FileUpload" + userCCount;
                    // Only the first field and the first value are bound, so value needs at least
                    // one element.
                    textFileUpload.BindField = new string[] { bindField[0] };
                    textFileUpload.BindValue = new string[] { value[0] };
                    textFileUpload.Enabled = !readOnly;
                    textFileUpload.FileType = 1;//图片类型
                    // A positive navigation type decides the save folder through FileSaveFloter
                    // with the "图片" kind. Otherwise the raw initValue becomes the control's
                    // config.
                    if (naviTypeID >= 1)//如果是数据视图的编辑，则默认获取方法
                        textFileUpload.SaveFolder = NavigateType.Create(naviTypeID).FileSaveFloter(option, bindField[0], "图片");
                    else
                        textFileUpload.InitConfig = initValue;

                    // GetControlBindData matches this tag exactly. Only the presence of isMust is
                    // checked later, not its value.
                    textFileUpload.Attributes.Add("BaseClass", "EIMS3_BFileUpload");
                    if (isMust)
                        textFileUpload.Attributes.Add("isMust", "true");
                    compotent.Controls.Add(textFileUpload);
                }
                else//如果是多字段上传
                {
                    //如果数据完全没有配置，自动配置一个默认值
                    if (string.IsNullOrEmpty(initValue))
                        initValue = "<Config><Type>1</Type><SavePath>" + NavigateType.Create(naviTypeID).FileSaveFloter(option, bindField[0], "图片") + "</SavePath></Config>";
                    return RegisterUserControl(compotent, isAdd, "多字段上传", bindField, value, initValue, maxLength, readOnly, isMust, userCCount);
                }
                // Built-in controls break out of the switch and reach the final return true.
                break;
            // Same setup as the single-field image upload, but with FileType 2 and the "文件" folder
            // kind.
            case "视频上传":
                EIMS3_BFileUpload textFileUpload2 = new EIMS3_BFileUpload();
                textFileUpload2.CssClass = "controls";
                textFileUpload2.ID = "FileUpload" + userCCount;
                textFileUpload2.BindField = new string[] { bindField[0] };
                textFileUpload2.BindValue = new string[] { value[0] };
                textFileUpload2.Enabled = !readOnly;
                textFileUpload2.FileType = 2;//多媒体视频类型
                if (naviTypeID >= 1)//如果是数据视图的编辑，则默认获取方法
                    textFileUpload2.SaveFolder = NavigateType.Create(naviTypeID).FileSaveFloter(option, bindField[0], "文件");
                else
                    textFileUpload2.InitConfig = initValue;

                textFileUpload2.Attributes.Add("BaseClass", "EIMS3_BFileUpload");
                if (isMust)
                    textFileUpload2.Attributes.Add("isMust", "true");
                compotent.Controls.Add(textFileUpload2);
                break;
            // Same as the video upload, but with FileType 3.
            case "任意文件上传":
                EIMS3_BFileUpload textFileUpload3 = new EIMS3_BFileUpload();
                textFileUpload3.CssClass = "controls";
                textFileUpload3.ID = "FileUpload" + userCCount;
                textFileUpload3.BindField = new string[] { bindField[0] };
                textFileUpload3.BindValue = new string[] { value[0] };
                textFileUpload3.Enabled = !readOnly;
                textFileUpload3.FileType = 3;//文件类型
                if (naviTypeID >= 1)//如果是数据视图的编辑，则默认获取方法
                    textFileUpload3.SaveFolder = NavigateType.Create(naviTypeID).FileSaveFloter(option, bindField[0], "文件");
                else
                    textFileUpload3.InitConfig = initValue;

                textFileUpload3.Attributes.Add("BaseClass", "EIMS3_BFileUpload");
                if (isMust)
                    textFileUpload3.Attributes.Add("isMust", "true");
                compotent.Controls.Add(textFileUpload3);
                break;
            // This case sets no FileType and always uses initValue as the config, whatever
            // naviTypeID is.
            case "文件上传":
                EIMS3_BFileUpload textFileUpload4 = new EIMS3_BFileUpload();
                textFileUpload4.CssClass = "controls";
                textFileUpload4.ID = "FileUpload" + userCCount;
                textFileUpload4.BindField = new string[] { bindField[0] };
                textFileUpload4.BindValue = new string[] { value[0] };
                textFileUpload4.Enabled = !readOnly;
                textFileUpload4.InitConfig = initValue;
                textFileUpload4.Attributes.Add("BaseClass", "EIMS3_BFileUpload");
                if (isMust)
                    textFileUpload4.Attributes.Add("isMust", "true");
                compotent.Controls.Add(textFileUpload4);
                break;
            case "勾选(可以多选)":
                // initValue holds two parts joined by ';'. Part 0 is the group text and part 1 is
                // the selection used when adding. For example, "X;Y" gives GroupText "X" and
                // selects "Y" on add. With fewer than two parts nothing is added and false is
                // returned; parts after the second are ignored.
                string[] group = initValue.Split(';');
                if (group.Length <= 1)
                    return false;

                CyteNex_CheckBoxList checkBoxList = new CyteNex_CheckBoxList();
                checkBoxList.GroupText = group[0];
                // When editing, the stored value[0] replaces the default selection.
                checkBoxList.SelectedText = isAdd ? group[1] : value[0];
                checkBoxList.BindField = bindField[0];
                checkBoxList.Enabled = !readOnly;
                checkBoxList.CssClass = "checkBox";
                checkBoxList.ID = "CheckBoxList" + userCCount;
                checkBoxList.Attributes.Add("BaseClass", "CyteNex_CheckBoxList");
                if (isMust)
                    checkBoxList.Attributes.Add("isMust", "true");
                compotent.Controls.Add(checkBoxList);
                break;
            case "是否字段":
                CyteNex_CheckBox checkBox = new CyteNex_CheckBox();
                checkBox.BindField = bindField[0];
                checkBox.Enabled = !readOnly;
                checkBox.CssClass = "checkBox";
                checkBox.ID = "CheckBox" + userCCount;
                // ToLower is called on initValue when adding and on value[0] when editing, so
                // whichever one is used must be non-null. false is passed as StrToBool's fallback.
                if (isAdd)
                    checkBox.Checked = Shove._Convert.StrToBool(initValue.ToLower(), false);
                else
                    checkBox.Checked = Shove._Convert.StrToBool(value[0].ToLower(), false);
                checkBox.Attributes.Add("BaseClass", "CyteNex_CheckBox");
                if (isMust)
                    checkBox.Attributes.Add("isMust", "true");
                compotent.Controls.Add(checkBox);
                break;
            case "多选一":
                EIMS3_BRadioList radioList = new EIMS3_BRadioList();
                radioList.InitConfig = initValue;
                // A boolean column's value arrives as "True" or "False" (bool.ToString), which is
                // mapped to "1" or "0" to match the option values; anything else passes through.
                // Unlike the text inputs, the selection comes from value[0] even when adding,
                // because initValue is the option config.
                radioList.SelectValue = value[0] == "True" ? "1" : value[0] == "False" ? "0" : value[0];
                radioList.BindField = bindField[0];
                radioList.Enabled = !readOnly;
                radioList.ID = "RadioList" + userCCount;
                radioList.Attributes.Add("BaseClass", "EIMS3_BRadioList");
                if (isMust)
                    radioList.Attributes.Add("isMust", "true");
                compotent.Controls.Add(radioList);
                break;
            // The drop-down works like the radio list: initValue is the option config and value[0]
            // the selection, but there is no True/False mapping.
            case "下拉框":
                EIMS3_BDropDown bDropdown = new EIMS3_BDropDown();
                bDropdown.InitConfig = initValue;
                bDropdown.SelectValue = value[0];
                bDropdown.BindField = bindField[0];
                bDropdown.Enabled = !readOnly;
                bDropdown.ID = "BDropdown" + userCCount;
                bDropdown.Attributes.Add("BaseClass", "EIMS3_BDropDown");
                if (isMust)
                    bDropdown.Attributes.Add("isMust", "true");
                compotent.Controls.Add(bDropdown);
                break;
            case "日期输入":
                CyteNex_TextBox textBoxDate = new CyteNex_TextBox();
                textBoxDate.InputMode = TextboxInputMode.日期输入;
                if (isAdd)
                    textBoxDate.Text = initValue;
                else
                    textBoxDate.Text = value[0];
                textBoxDate.MaxLength = maxLength;
                textBoxDate.DefaultField = bindField[0];
                textBoxDate.Enabled = !readOnly;
                textBoxDate.CssClass = "inputText";
                textBoxDate.ID = "TextBox" + userCCount;
                // The tag is "DateTime" rather than the class name, so GetControlBindData parses
                // and reformats the text as a date instead of returning it raw.
                textBoxDate.Attributes.Add("BaseClass", "DateTime");
                if (isMust)
                    textBoxDate.Attributes.Add("isMust", "true");
                compotent.Controls.Add(textBoxDate);
                break;
            case "数值输入":
                CyteNex_TextBox textBoxNum = new CyteNex_TextBox();
                textBoxNum.InputMode = TextboxInputMode.单行输入;
                textBoxNum.InputLimit = TextBoxInputLimit.只能输入数字和小数点且最多两位小数;
                if (isAdd)
                    textBoxNum.Text = initValue;
                else
                    textBoxNum.Text = value[0];
                textBoxNum.MaxLength = maxLength;
                // The width is 2.5px per allowed character, capped at 450px. For example,
                // maxLength 20 gives 50px and 200 gives 450px (500 is capped). A maxLength of 0 or
                // less adds no width style.
                if (maxLength > 0)
                    textBoxNum.Style.Add("width", Math.Min(maxLength * 2.5,
                        450d /*最大不超过450px*/) + "px");
                textBoxNum.DefaultField = bindField[0];
                textBoxNum.Enabled = !readOnly;
                textBoxNum.CssClass = "inputText";
                textBoxNum.ID = "TextBox" + userCCount;
                textBoxNum.Attributes.Add("BaseClass", "CyteNex_TextBox");
                textBoxNum.PromptText = promptText;
                if (isMust)
                    textBoxNum.Attributes.Add("isMust", "true");

                compotent.Controls.Add(textBoxNum);
                break;
            case "单行输入":
                //如果绑定的是同一个字段，则生成单行输入文本框
                if (isOneField(bindField))
                {
                    CyteNex_TextBox textBox = new CyteNex_TextBox();
                    textBox.InputMode = TextboxInputMode.单行输入;
                    if (isAdd)
                        textBox.Text = initValue;
                    else
                        textBox.Text = value[0];
                    textBox.MaxLength = maxLength;
                    // The width is 8px per character, capped at 450px. For example, 30 gives 240px
                    // and 60 gives 450px (480 is capped).
                    if (maxLength > 0)
                        textBox.Style.Add("width", Math.Min(maxLength * 8,
                            450/*最大不超过450px*/) + "px");
                    textBox.DefaultField = bindField[0];
                    textBox.Enabled = !readOnly;
                    textBox.CssClass = "inputText";
                    textBox.ID = "TextBox" + userCCount;
                    textBox.Attributes.Add("BaseClass", "CyteNex_TextBox");
                    textBox.PromptText = promptText;
                    if (isMust)
                        textBox.Attributes.Add("isMust", "true");

                    compotent.Controls.Add(textBox);
                }
                else//如果是多字段编辑
                {
                    // Bindings to different fields are edited by the 多字段编辑 user control instead of
                    // one text box.
                    return RegisterUserControl(compotent, isAdd, "多字段编辑", bindField, value, initValue, maxLength, readOnly, isMust, userCCount);
                }
                break;
            // The multi-line box has a fixed size of 400 by 100, and the padding goes on the cell
            // rather than on the box.
            case "多行输入":
                CyteNex_TextBox textBoxMultiple = new CyteNex_TextBox();
                textBoxMultiple.InputMode = TextboxInputMode.多行输入;
                if (isAdd)
                    textBoxMultiple.Text = initValue;
                else
                    textBoxMultiple.Text = value[0];
                textBoxMultiple.MaxLength = maxLength;
                textBoxMultiple.DefaultField = bindField[0];
                textBoxMultiple.Height = 100;
                textBoxMultiple.Width = 400;
                textBoxMultiple.Enabled = !readOnly;
                compotent.Style.Add("padding-left", "15px");
                textBoxMultiple.ID = "TextBox" + userCCount;
                textBoxMultiple.Attributes.Add("BaseClass", "CyteNex_TextBox");
                textBoxMultiple.PromptText = promptText;
                if (isMust)
                    textBoxMultiple.Attributes.Add("isMust", "true");
                compotent.Controls.Add(textBoxMultiple);
                break;
            case "只读显示":
                // The label gets no BaseClass or isMust attribute. GetControlBindData therefore
                // finds no tag on the control itself and falls back to the parent cell.
                Label labelText = new Label();
                labelText.Text = value[0];
                compotent.Style.Add("padding-left", "15px");
                labelText.ID = "TextBox" + userCCount;
                compotent.Controls.Add(labelText);
                break;
            case "图文编辑器":
                return RegisterUserControl(compotent, isAdd, "图文编辑器", bindField, value, initValue, maxLength, readOnly, isMust, userCCount);
            case "文本编辑器":
                return RegisterUserControl(compotent, isAdd, "文本编辑器", bindField, value, initValue, maxLength, readOnly, isMust, userCCount);
            case "周期展示":
                return RegisterUserControl(compotent, isAdd, "周期展示", bindField, value, initValue, maxLength, readOnly, isMust, userCCount);
            case "图片水印":
                return RegisterUserControl(compotent, isAdd, "图片水印", bindField, value, initValue, maxLength, readOnly, isMust, userCCount);
            case "门店选择":
                return RegisterUserControl(compotent, isAdd, "门店选择", bindField, value, initValue, maxLength, readOnly, isMust, userCCount);
            case "销售属性":
                return RegisterUserControl(compotent, isAdd, "销售属性", bindField, value, initValue, maxLength, readOnly, isMust, userCCount);
            case "商品属性":
                return RegisterUserControl(compotent, isAdd, "商品属性", bindField, value, initValue, maxLength, readOnly, isMust, userCCount);
            default:
                return false;
        }
        return true;
    }
    /// <summary>
    /// 加载并注册用户控件
    /// </summary>
    public bool RegisterUserControl(HtmlTableCell compotent, bool isAdd, string controlName, string[] bindField, string[] value, string initValue, int maxLength, bool readOnly, bool isMust, int index)
    {
        // The alias is looked up in UserControl.xml. An unmapped alias returns false and adds
        // nothing to the cell.
        string control = GetUCFileName(controlName);
        if (control == null)
            return false;
        try
        {
            // Failures in loading or casting are logged by SysError and give false. That includes
            // a missing file, a control that is not an IUserControl, or a file name without
            // ".ascx" (the Substring throws). For example, "Editor.ascx" with index 3 gives the ID
            // "Editor3".
            UserControl userControl = (UserControl)_page.LoadControl("~/admin/Controls/" + control);
            userControl.ID = control.Substring(0, control.IndexOf(".ascx")) + index;
            // The "MyControl" tag makes GetControlBindData and AfterSaveData handle this control
            // through IUserControl.
            userControl.Attributes.Add("BaseClass", "MyControl");
            if (isMust)
                userControl.Attributes.Add("isMust", "true");
            IUserControl myControl = (IUserControl)userControl;
            // The control receives its alias ahead of the config, joined by '|', for example
            // "多字段上传|<Config>…".
            myControl.InitValue = controlName + "|" + initValue;
            myControl.BindField = bindField;
            myControl.BindValue = value;
            myControl.Enabled = !readOnly;
            myControl.ControlIndex = index;
            compotent.Controls.Add(userControl);
            compotent.Style.Add("padding-left", "15px");
        }
        catch (Exception e)
        {
            SitePublicFunction.SysError(e);
            return false;
        }

        return true;
    }
    /// <summary>
    /// 判断是否为同一字段
    /// </summary>
    private bool isOneField(string[] bindField)
    {
        // bindField must have at least one element. A one-element array counts as one field, and
        // the comparison is case-sensitive.
        string oneField = bindField[0];
        foreach (string s in bindField)
        {
            if (oneField != s)
                return false;
        }
        return true;
    }

    /// <summary>
    /// 根据用户控件名显示返回文件名
    /// </summary>
    public string GetUCFileName(string controlName)
    {
        DataSet ds = new DataSet();
        // The XML file is read again on every call. Its first table must have Alias and FileName
        // columns.
        string path = HttpContext.Current.Server.MapPath("~/Admin/") + "Controls\\UserControl.xml";
        ds.ReadXml(path);
        if (ds == null || ds.Tables[0].Rows.Count == 0)
            return null;
        // On duplicate aliases the first row wins. A missing match or an empty FileName returns
        // null.
        DataRow[] dr = ds.Tables[0].Select("Alias='" + controlName + "'");
        if (dr.Length <= 0)
            return null;
        if (String.IsNullOrEmpty(dr[0]["FileName"].ToString()))
            return null;
        return dr[0]["FileName"].ToString();
    }

    /// <summary>
    /// 获取用户控件绑定的值
    /// </summary>
    public int GetControlBindData(Control pageControl, out string[] bindField, out object[] bindValue)
    {
        // These defaults are what the caller sees when 0 is returned. Return codes: 1 means the
        // field and value are filled (or cleared for an id field); 0 means there is no
        // recognisable tag; -1 means an upload or user control failed to save; -2 means a required
        // value is empty.
        bindField = new string[] { string.Empty };
        bindValue = new string[] { string.Empty };
        string baseClass = string.Empty;
        bool isMust = false;
        try
        {
            // The tag is read from the control as a UserControl, then as a WebControl, then from
            // its parent. Failed casts are swallowed. isMust is read only from the control itself,
            // never from the parent.
            UserControl uc = (UserControl)pageControl;
            baseClass = uc.Attributes["BaseClass"];
            if (uc.Attributes["isMust"] != null)
                isMust = true;
        }
        catch
        {
        }
        if (string.IsNullOrEmpty(baseClass))
        {
            try
            {
                WebControl wc = (WebControl)pageControl;
                baseClass = wc.Attributes["BaseClass"];
                if (wc.Attributes["isMust"] != null)
                    isMust = true;
            }
            catch
            {
            }
        }
        if (string.IsNullOrEmpty(baseClass))
        {
            // The cast of Parent sits outside the try, so the parent has to be an HtmlControl such
            // as the HtmlTableCell that judgeControl fills.
            HtmlControl hc = (HtmlControl)pageControl.Parent;
            try
            {
                baseClass = hc.Attributes["BaseClass"];
            }
            catch
            {

            }
            if (string.IsNullOrEmpty(baseClass))
                return 0;
        }
        string _field = string.Empty;
        object _value = string.Empty;
        bool isFile = false;
        switch (baseClass)
        {
            case "CyteNex_TextBox":
                _field = ((CyteNex_TextBox)pageControl).DefaultField;
                // Only leading and trailing single quotes are stripped. For example, "'a'b'"
                // becomes "a'b".
                string tValue = ((TextBox)(CyteNex_TextBox)pageControl).Text.TrimStart(new char[] { '\'' });
                _value = tValue.TrimEnd(new char[] { '\'' });
                break;
            case "EIMS3_BFileUpload":
                EIMS3_BFileUpload bFile = (EIMS3_BFileUpload)pageControl;
                // The upload is saved here, before any required check, and a failed Save returns
                // -1. Because isFile is set, the control's own arrays are returned unchanged.
                if (!bFile.Save())
                    return -1;
                isFile = true;
                bindField = ((EIMS3_BFileUpload)pageControl).BindField;
                bindValue = ((EIMS3_BFileUpload)pageControl).BindValue;
                break;
            case "CyteNex_CheckBoxList":
                _field = ((CyteNex_CheckBoxList)pageControl).BindField;
                string temp = ((CyteNex_CheckBoxList)pageControl).SelectedText.TrimStart(new char[] { '\'' });
                // The selected text is quote-trimmed and then passed through FilteSqlInfusion.
                _value = Shove._Web.Utility.FilteSqlInfusion(temp.TrimEnd(new char[] { '\'' }));
                break;
            case "EIMS3_BRadioList":
                _field = ((EIMS3_BRadioList)pageControl).BindField;
                string temp2 = ((EIMS3_BRadioList)pageControl).BindValue.TrimStart(new char[] { '\'' });
                // StrToInt is given 0 as its fallback. The result is an int, so its string "0" is
                // never empty and the isMust check cannot return -2 here.
                _value = Shove._Convert.StrToInt(Shove._Web.Utility.FilteSqlInfusion(temp2.TrimEnd(new char[] { '\'' })), 0);
                break;
            case "EIMS3_BDropDown":
                _field = ((EIMS3_BDropDown)pageControl).BindField;
                string temp3 = ((EIMS3_BDropDown)pageControl).BindValue.TrimStart(new char[] { '\'' });
                _value = Shove._Web.Utility.FilteSqlInfusion(temp3.TrimEnd(new char[] { '\'' }));
                break;
            case "MyControl":
                // The user control saves itself first. Null entries in its value array become
                // empty strings, and the rest are converted to strings and quote-trimmed.
                if (!((IUserControl)pageControl).Save())
                    return -1;
                isFile = true;
                bindField = ((IUserControl)pageControl).BindField;
                bindValue = ((IUserControl)pageControl).BindValue;
                for (int i = 0; i < bindValue.Length; i++)
                {
                    if (bindValue[i] == null)
                        bindValue[i] = string.Empty;
                    else
                    {
                        string s2 = bindValue[i].ToString().TrimStart(new char[] { '\'' });
                        bindValue[i] = s2.TrimEnd(new char[] { '\'' });
                    }
                }
                break;
            case "DateTime":
                _field = ((CyteNex_TextBox)pageControl).DefaultField;
                // If the text does not parse, dt keeps the current time. An empty or invalid date
                // is therefore stored as the time of the call.
                DateTime dt = DateTime.Now;
                try
                {
                    dt = DateTime.Parse(((TextBox)(CyteNex_TextBox)pageControl).Text);
                }
                catch
                {
                }
                _value = SitePublicFunction.FormatDateTimeToString(dt);
                break;
            case "CyteNex_CheckBox":
                _field = ((CyteNex_CheckBox)pageControl).BindField;
                // The value is a boxed bool whose string is "True" or "False", so a required
                // checkbox never returns -2.
                _value = ((CheckBox)((CyteNex_CheckBox)pageControl)).Checked;
                break;
            default:
                return 0;
        }
        // A field named id, in any case, is cleared and reported as success, so the key column is
        // not written. Upload and user-control results leave _field empty and never match this
        // check.
        if (_field.ToLower() == "id")
        {
            bindField = new string[] { string.Empty };
            bindValue = new string[] { string.Empty };
            return 1;
        }
        // For upload and user-control results only the first bound value is checked.
        if (isMust)
        {
            if (isFile)
            {
                if (bindValue[0] == null || string.IsNullOrEmpty(bindValue[0].ToString()))
                    return -2;
            }
            else
            {
                if (_value == null || string.IsNullOrEmpty(_value.ToString()))
                    return -2;
            }
        }
        if (!isFile)
        {
            // Single-control results are wrapped in one-element arrays.
            bindField = new string[] { _field };
            bindValue = new object[] { _value };
        }
        return 1;
    }

    /// <summary>
    /// 数据保存之后处理
    /// </summary>
    /// <param name="nId">数据主键ID</param>
    /// <param name="dataType">数据类型</param>
    public bool AfterSaveData(PlaceHolder placeHolder, int nId, int dataType, SolteVex.Site.Business.SitePublicEnum.TableType tableType, long lineId, out string erMsg)
    {
        erMsg = string.Empty;
        // An empty placeholder counts as success. Otherwise its first control must be an
        // HtmlTable.
        if (!placeHolder.HasControls())
            return true;

        HtmlTable table = (HtmlTable)placeHolder.Controls[0];
        IUserControl ascxEmisAttribute = null;
        IUserControl ascxEmisAttributegoods = null;
        for (int i = 0; i < table.Rows.Count; i++)
        {
            // Each row must have a second cell whose first control is the editor for that row.
            Control pageControl = table.Rows[i].Cells[1].Controls[0];
            UserControl uc = null;
            try
            {
                uc = (UserControl)pageControl;
            }
            catch
            {
                // Rows whose editor is not a UserControl are skipped.
                continue;
            }
            // The two attribute editors are recognised by their generated type names and held
            // back. If either appears more than once, the last one found is kept.
            if (uc.GetType().Name== "admin_controls_eims_attributeedit_ascx")
            {
                ascxEmisAttribute = uc as IUserControl;
            }
            else if (uc.GetType().Name== "admin_controls_eims_attributegoodsedit_ascx")
            {
                ascxEmisAttributegoods = uc as IUserControl;
            }
            else
            {
                string baseClass = uc.Attributes["BaseClass"];
                if (baseClass == "MyControl")
                {
                    // Other MyControl editors run AfterSave in row order. The first failure
                    // returns false, with erMsg set by that control.
                    if (!((IUserControl)pageControl).AfterSave(nId, dataType, tableType, lineId, out erMsg))
                        return false;
                }
            }
        }

        //处理最后的属性选择框,需要最后处理
        if (ascxEmisAttributegoods != null)
        {
            if (!ascxEmisAttributegoods.AfterSave(nId, dataType, tableType, lineId, out erMsg))
                return false;
        }

        if (ascxEmisAttribute != null)
        {
            if (!ascxEmisAttribute.AfterSave(nId, dataType, tableType, lineId, out erMsg))
                return false;
        }
        return true;
    }
}
