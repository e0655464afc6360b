/*
 * Builds the cells of a GridView column at runtime: a constructor fixes the cell kind,
 * InstantiateIn creates the matching control for each row, and a DataBinding handler fills it
 * later from the row's DataItem, read as an IService. The kinds are a header literal, a label, two
 * checkbox styles, an order textbox, a set of command links or dropdowns, a tree-level image cell
 * and a plain textbox fallback. Most handlers also write the row's ID into a BindId attribute
 * through BindLineIdentify, for the client scripts named in the attributes (DataList.*). The
 * constructor fields are set once and shared by every row the template renders.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Ajax.Admin;
using SolteVex.Site.Service.Base;
using System.Text.RegularExpressions;
using DataHelper;
using SolteVex.Web.UI.WebControls;
using IService = SolteVex.Site.Service.Base.IService;

/// <summary>
/// GridView内置模板说明；
/// 其中对模板需要使用的参数可扩展
/// </summary>
public class GridViewItemTemplate : ITemplate
{
    /// <summary>
    /// Cell kind selector, compared in lower case in InstantiateIn and again in
    /// CheckBoxDataBinding; unrecognised values fall through to the plain textbox.
    /// </summary>
    private string obj;
    /// <summary>
    /// Only Header and DataRow produce controls; any other row type leaves the container empty.
    /// </summary>
    private DataControlRowType templateType;
    /// <summary>
    /// Header text in header mode; in data mode the property name read from each row item, and also
    /// embedded as a string literal in the client update scripts.
    /// </summary>
    private string colName;
    /// <summary>
    /// Used only by the option column; each entry becomes one dropdown or one link in the same
    /// cell.
    /// </summary>
    private DataListField.BindCommand[] command;
    /// <summary>
    /// Only changes how delete links behave.
    /// </summary>
    private bool ajaxCall;
    private bool colEnabled;//判断对象是否可用，值为FALSE则为灰色，不可用状态

    /// <summary>
    /// Data-row template for one field; enabled decides whether client hooks are attached and
    /// whether the control is interactive.
    /// </summary>
    public GridViewItemTemplate(string controlClass, string fieldName, bool enabled)
    {
        templateType = DataControlRowType.DataRow;
        colName = fieldName;
        obj = controlClass;
        colEnabled = enabled;
    }

    /// <summary>
    /// Option column template; colName stays null, so only the command entries drive the output.
    /// </summary>
    public GridViewItemTemplate(DataListField.BindCommand[] cmd, bool isAjaxCall, bool enabled)
    {
        templateType = DataControlRowType.DataRow;
        command = cmd;
        obj = "OptionColumn";
        ajaxCall = isAjaxCall;
        colEnabled = enabled;
    }

    /// <summary>
    /// For a DataRow type this gives obj "TextBox", which matches no named case and reaches the
    /// default textbox, with headerText then used as the property name; colEnabled stays false.
    /// </summary>
    public GridViewItemTemplate(DataControlRowType rtype, string headerText)
    {
        templateType = rtype;
        colName = headerText;
        obj = "TextBox";
    }
    //=====================构造模板============================================================
    public void InstantiateIn(System.Web.UI.Control container)
    {
        // Runs once per row while the grid builds it, before data exists, so each branch only
        // creates the control and attaches a handler; values arrive when the row is data-bound.
        switch (templateType)
        {
            case DataControlRowType.Header:
                Literal header = new Literal();
                header.Text = colName;
                container.Controls.Add(header);
                break;
            case DataControlRowType.DataRow:
                switch (obj.ToLower())
                {
                    case "htmlnormall":
                        Label text = new Label();
                        text.DataBinding += new EventHandler(this.LabelDataBinding);
                        container.Controls.Add(text);
                        return;
                    case "htmlcheckbox":
                        {
                            HtmlInputCheckBox check = new HtmlInputCheckBox();
                            check.ID = "HCheckBox";
                            // Client update hooks are added only for a named, enabled column;
                            // otherwise the box renders without them and is disabled when the
                            // column is disabled.
                            if (!string.IsNullOrEmpty(colName) && colEnabled)
                            {
                                check.Attributes.Add("bindevent", "DataList.ListCheckUpdate(this,'" + colName + "')");
                                check.Attributes.Add("class", "isDisplay");
                            }
                            check.Disabled = !colEnabled;

                            check.DataBinding += new EventHandler(this.CheckBoxDataBinding);
                            container.Controls.Add(check); 
                            return;
                        } 
                    case "checkbox":
                        CheckBox Ncheck = new CheckBox();
                        Ncheck.ID = "CheckBox";
                        Ncheck.Enabled = colEnabled;

                        Ncheck.DataBinding += new EventHandler(this.CheckBoxDataBinding);
                        container.Controls.Add(Ncheck);
                        return;
                    case "ordertextbox":          
                        TextBox textBox = new TextBox();
                        textBox.ID = "OrderText";
                        // Enabled order boxes get a client edit cycle: mouse down edits, key up
                        // checks, change sends the new value with the field name, blur restores
                        // the display style.
                        if (!string.IsNullOrEmpty(colName) && colEnabled)
                        {
                            textBox.Attributes.Add("onmousedown", "DataList.ListOrderEdit(this)");
                            textBox.Attributes.Add("onblur", "DataList.ListOrderShow(this)");
                            textBox.Attributes.Add("onchange", "DataList.ListOrderUpdate(this,'" + colName + "')");
                            textBox.Attributes.Add("onkeyup", "DataList.ListOrderCheck(this)");
                            textBox.CssClass = "dataList_OrderShow";
                            textBox.Attributes.Add("title", "");
                        }
                        textBox.Enabled = colEnabled;
                        textBox.BackColor = Color.Transparent;
                        textBox.DataBinding += new EventHandler(this.TextBoxDataBinding);
                        container.Controls.Add(textBox);
                        return;

                    case "optioncolumn":
                        // An entry without a DataSource is skipped unless it has both CommandName
                        // and CommandText; an entry with a DataSource always becomes a dropdown,
                        // whatever its name and text. Example: {CommandName="编辑", CommandText="",
                        // DataSource=null} produces nothing.
                        for (int i = 0; i < command.Length; i++)
                        {
                            if ((string.IsNullOrEmpty(command[i].CommandName) || string.IsNullOrEmpty(command[i].CommandText)) && command[i].DataSource == null) { continue; }
                            if (command[i].DataSource != null)
                            {
                                DropDownList dropdown = new DropDownList();
                                dropdown.ToolTip = command[i].CommandText;
                                // Without default text the list holds only the data source items;
                                // with it, that text comes first with an empty value, so picking
                                // it sends an empty string.
                                if (string.IsNullOrEmpty(command[i].DropDownDefaultText))
                                {
                                    if (command[i].DataSource != null)
                                        foreach (IService item in command[i].DataSource)
                                            dropdown.Items.Add(new ListItem(item.GetPropertyToString(command[i].DataTextField), item.GetPropertyToString(command[i].DataValueField)));
                                }
                                else
                                {
                                    dropdown.Items.Add(new ListItem(command[i].DropDownDefaultText, String.Empty));
                                    foreach (IService item in command[i].DataSource)
                                        dropdown.Items.Add(new ListItem(item.GetPropertyToString(command[i].DataTextField), item.GetPropertyToString(command[i].DataValueField)));
                                }
                                // The onchange script is attached only when the column is enabled;
                                // a disabled column still renders the filled list.
                                if (colEnabled && !string.IsNullOrEmpty(command[i].CommandHref))
                                {
                                    dropdown.Attributes.Add("onchange", command[i].CommandHref);
                                }
                                dropdown.DataBinding += new EventHandler(this.DropDownDataBinding);
                                dropdown.Style.Add("margin-left", "10px");
                                dropdown.Style.Add("height", "20px;");
                                container.Controls.Add(dropdown);
                            }
                            else
                            {

                                LinkButton link = new LinkButton();
                                link.Text = command[i].CommandText;
                                // The ID uses the loop index, skipped entries included, so IDs may
                                // jump (LinkBtn0, LinkBtn2) but stay unique within the cell; the
                                // left margin also depends on the index, so a link after a skipped
                                // first entry still gets it.
                                link.ID = "LinkBtn" + i;
                                link.CommandName = command[i].CommandName;
                                if (i > 0)
                                {
                                    link.Style.Add("margin-left", "10px");
                                }
                                // A disabled column adds the link with its text only: no click
                                // attributes and no DataBinding handler, so it gets no BindId and
                                // no placeholder substitution.
                                if (colEnabled)
                                {
                                    // Delete links without ajax show a confirm dialog, and
                                    // returning false stops the click; with ajax the command's
                                    // script runs instead.
                                    if (link.CommandName=="删除")
                                    {
                                        if (!ajaxCall)
                                            link.Attributes.Add("onclick", "return confirm('是否要删除记录?');");
                                        else
                                        {
                                            link.Attributes.Add("onclick", command[i].CommandHref);
                                            link.Style.Add("cursor", "pointer");
                                        }
                                    }
                                    else if (command[i].HrefOpenType == "ShowDialog")
                                    {
                                        link.Attributes.Add("onclick", command[i].CommandHref);
                                        link.Style.Add("cursor", "pointer");
                                    }
                                    else
                                    {
                                        // Plain navigation: the href is set here with placeholders
                                        // still in it, and the optional target is used as given.
                                        if (command[i].HrefOpenType != null)
                                        {
                                            link.Attributes.Add("target", command[i].HrefOpenType);
                                        }
                                        
                                        link.Attributes.Add("href", command[i].CommandHref);
                                    }

                                    // The handler is attached only for enabled links, since only
                                    // they carry an href or onclick to rewrite.
                                    link.DataBinding += new EventHandler(this.LinkButtonDataBinding);


                                }
                                container.Controls.Add(link);
                            }
                        }
                        return;
                    // Tree indentation cell; its children depend on row data, so they are all
                    // built in IndentImagesDataBinding.
                    case "showlevel":
                        HtmlGenericControl images = new HtmlGenericControl();//存放等级连接图片
                        images.ID = "levelField";
                        images.DataBinding += new EventHandler(this.IndentImagesDataBinding);
                        container.Controls.Add(images);
                        return;

                    default:
                        // Fallback for unrecognised kinds: an editable textbox with no client
                        // hooks.
                        TextBox tbx = new TextBox();
                        tbx.DataBinding += new EventHandler(this.TextBoxDataBinding);
                        container.Controls.Add(tbx);
                        break;
                }
                break;
        }

    }
    //=====================数据绑定============================================================
    #region DataBinding
    private void TextBoxDataBinding(object sender, EventArgs e)
    {
        // Controls inside a template cell have the GridViewRow as NamingContainer, which is how
        // each handler reaches the row's DataItem.
        TextBox box = (TextBox)sender;
        GridViewRow row = ((GridViewRow)(box.NamingContainer));
        if (colName != null && !string.IsNullOrEmpty(colName))
        {
            box.Text = ((IService)(row.DataItem)).GetProperty1ToString(colName);
        }
        #region//----传递行标识
        // Runs even when no field is named, so every textbox carries its row ID.
        BindLineIdentify(box, row);
        #endregion
    }

    private void CheckBoxDataBinding(object sender, EventArgs e)
    {
        GridViewRow row = null;
        // One handler serves both checkbox kinds, so obj picks the cast; any kind other than
        // htmlcheckbox is treated as a server CheckBox.
        switch (obj.ToLower())
        {
            case "htmlcheckbox"://兼容htmlcontrol
                HtmlInputCheckBox hbox = (HtmlInputCheckBox)sender;
                row = ((GridViewRow)(hbox.NamingContainer));
                IService iservice1 = (IService)(row.DataItem);
                if (colEnabled == false)
                {
                    hbox.Style.Add("enabled", "false");
                }
                if (colName != null && !string.IsNullOrEmpty(colName))
                {
                    // Value and Checked come from the same property, so the client update script
                    // can read the current value.
                    hbox.Value = iservice1.GetProperty1ToString(colName);
                    hbox.Checked = (iservice1.GetProperty1ToBool(colName));
                }
                BindLineIdentify(hbox, row);
                try
                {
                    // Visibility rule: an isShow box is disabled when the row is hidden, auditing
                    // is allowed and the row is not yet audited, so an unaudited row cannot be
                    // made visible here. Any exception from the property reads is swallowed and
                    // the box keeps its earlier state.
                    if (colName == "isShow" && !iservice1.GetPropertyToBool("isShow") && iservice1.GetPropertyToBool("__EnabledAllowAudit") && !iservice1.GetPropertyToBool("isAudited"))
                    {
                        hbox.Disabled = true;
                    }
                }
                catch { }
                // A row whose serial number is "合计" is a totals row: the box is still rendered and
                // bound, only hidden by style.
                if (iservice1.GetPropertyToString("__SerialNumber") == "合计")//合计行不显示复选框
                {
                    hbox.Style.Add("display", "none");
                }
                break;
            default:
                CheckBox box = (CheckBox)sender;
                row = ((GridViewRow)(box.NamingContainer));
                // colEnabled is applied again here; the audit rule below may then disable the box
                // for the current row.
                box.Enabled = colEnabled;
                IService iservice = (IService)(row.DataItem);
                if (colName != null && !string.IsNullOrEmpty(colName))
                {
                    box.Checked = iservice.GetProperty1ToBool(colName);
                }
                #region//----传递行标识
                BindLineIdentify(box, row);
                #endregion

                try
                {
                    if (colName == "isShow" && !iservice.GetPropertyToBool("isShow") && iservice.GetPropertyToBool("__EnabledAllowAudit") && !iservice.GetPropertyToBool("isAudited"))
                    {
                        box.Enabled = false;
                    }
                }
                catch { }
                break;
        }
    }

    private void LinkButtonDataBinding(object sender, EventArgs e)//初始化链接；
    {
        LinkButton lbtn = (LinkButton)sender;
        GridViewRow row = ((GridViewRow)(lbtn.NamingContainer));

        #region//----传递行标识
        BindLineIdentify(lbtn, row);
        #endregion

        IService iservice = (IService)(row.DataItem);
        // Only non-delete links get placeholder substitution; delete links just receive BindId.
        if (lbtn.CommandName != "删除")//非删除都是连接编辑
        {
            string str = "";
            string attri = "href";
            int tempInt = 1;
            // The link's URL is taken from href if present, otherwise from onclick, and the result
            // is written back to the same attribute; with neither set, or an empty value, the link
            // is left unchanged.
            if (lbtn.Attributes["href"] != null)
                str = lbtn.Attributes["href"].ToString();
            else if(lbtn.Attributes["onclick"] != null)
            {
                attri = "onclick";
                str = lbtn.Attributes["onclick"].ToString();
            }
            // With ID 12: "edit.aspx?Id=$Id" contains "=$Id" and becomes "edit.aspx?Id=12", while
            // "edit.aspx?$Id" becomes "edit.aspx?Id=12" through the second branch; "$pId" always
            // becomes "Id=12".
            if (string.IsNullOrEmpty(str))
            {
                return;
            }
            else if (str.Contains("=$Id"))
                str = str.Replace("$Id", iservice.ID.ToString()).Replace("$pId", "Id=" + iservice.ID);
            else
                str = str.Replace("$Id", "Id=" + iservice.ID).Replace("$pId", "Id=" + iservice.ID);
            // $typeId is replaced only when the row's TableID is a value in
            // TableRelation.TypeToContent, and $typeName only when it is a key; otherwise these
            // tokens stay in the string.
            if (TableRelation.TypeToContent.ContainsValue(iservice.TableID))
                str = str.Replace("$typeId", "typeId=" + iservice.GetPropertyToString("TypeId"));
            if (TableRelation.TypeToContent.ContainsKey(iservice.TableID))
                str = str.Replace("$typeName", iservice.GetPropertyToString("Name"));
            try
            {
                // Each pass finds the first #key# pair and replaces every copy of it with the
                // row's property. Example: "f(#Name#,#Code#)" with Name=A and Code=B becomes
                // "f(A,#Code#)", then "f(A,B)", and the loop ends once no # is left. A lone # with
                // no partner makes Substring throw; the catch keeps the replacements already done.
                while (tempInt > 0 && tempInt < str.Length)
                {
                    tempInt = str.IndexOf("#") + 1;
                    if (tempInt > 0)
                    {
                        string key = str.Substring(tempInt, str.IndexOf("#", tempInt) - tempInt);
                        str = str.Replace("#" + key + "#", iservice.GetProperty1ToString(key));
                    }
                }
            }
            catch { }
            // Adding an existing key replaces its value, so the original template string is
            // overwritten with the filled one.
            lbtn.Attributes.Add(attri, str);

        }
    }

    private void DropDownDataBinding(object sender, EventArgs e)
    {
        // Only stamps the row ID; the dropdown's selected item is not set from the row.
        DropDownList ddl = (DropDownList)sender;
        GridViewRow row = ((GridViewRow)(ddl.NamingContainer));
        BindLineIdentify(ddl, row);
    }

    private void LabelDataBinding(object sender, EventArgs e)
    {
        Label box = (Label)sender;
        GridViewRow row = ((GridViewRow)(box.NamingContainer));
        // Values over 800 characters first lose anything shaped like a tag (lazy "<.*?>"), then
        // all text is HTML-encoded. Example: a short "<b>x</b>" shows its tags as literal text,
        // while a 900-character HTML body shows only its text. Labels get no BindId.
        if (colName != null && !string.IsNullOrEmpty(colName))
        {
            box.Text = ((IService)(row.DataItem)).GetProperty1ToString(colName);
            if (box.Text.Length > 800)
            {
                box.Text = Regex.Replace(box.Text, "<.*?>", "");
            }
            box.Text = System.Web.HttpUtility.HtmlEncode(box.Text);
        }
    }

    private void LiteralDataBinding(object sender, EventArgs e)
    {
        // Same rules as LabelDataBinding, applied to the literal that IndentImagesDataBinding
        // places beside the tree images, using the same colName.
        Literal box = (Literal)sender;
        GridViewRow row = ((GridViewRow)(box.NamingContainer));
        if (colName != null && !string.IsNullOrEmpty(colName))
        {
            box.Text = ((IService)(row.DataItem)).GetProperty1ToString(colName);
            if (box.Text.Length > 800)
            {
                box.Text = Regex.Replace(box.Text, "<.*?>", "");
            }
            box.Text = System.Web.HttpUtility.HtmlEncode(box.Text);
        }
    }
    private void IndentImagesDataBinding(object sender, EventArgs e)//等级图片绑定
    {
        // Built at binding time because the image choice depends on row data; the cell gets an
        // image container and a label container, and isLevel marks it for the client script.
        HtmlGenericControl parentField = (HtmlGenericControl)sender;//父控件
        //structure:[[[img{Splus(0)parentID(1)isOpen(2)isEnd(3)}]usbIndex(n)][space]]\......[Label]
        HtmlGenericControl baseImages = new HtmlGenericControl();//父控件上下级图片
        HtmlGenericControl labelField = new HtmlGenericControl();//label的容器

        parentField.Controls.Add(baseImages);
        parentField.Controls.Add(labelField);

        parentField.Attributes.Add("isLevel", "true");

        GridViewRow row = ((GridViewRow)(parentField.NamingContainer));
        IService iservice = (IService)(row.DataItem);

        int index = 0;

        try
        {
            // A missing or failing __Index becomes -1, which renders the row flat: no images, only
            // a padded label.
            index = iservice.GetPropertyToInteger("__Index");
        }
        catch { index = -1; }

        if (index < 0)
        {
            baseImages.Attributes.Add("class", "LevelImage");
            labelField.Style.Add("padding-left", "5px");//添加padding边距
        }
        else
        {
            // Tree flags from the row item; __IsOpened and __IsEnd count as set only when equal to
            // 1.
            bool haveSub = iservice.GetPropertyToBool("__HaveSub");
            int parentID = iservice.GetPropertyToInteger("__ParentId");
            int isOpen = iservice.GetPropertyToInteger("__IsOpened");
            int isEnd = iservice.GetPropertyToInteger("__IsEnd");
            string indentation = iservice.GetPropertyToString("__indentation");

            #region getIndentinformation
            bool isHaveNext = false;
            // An empty __IsHaveNext value counts as false without calling the bool reader.
            if (!string.IsNullOrEmpty(iservice.GetPropertyToString("__IsHaveNext")))
            {
                isHaveNext = iservice.GetPropertyToBool("__IsHaveNext");
            }
            #endregion

            #region assembletep
            // Top-level row: one clickable image. A node with children uses the open or close
            // image in the _3 variant when a sibling follows, otherwise _5; a node without
            // children always uses the open variant. Example: haveSub true, isHaveNext false,
            // isOpen 0 gives line_close_5.gif.
            if (index == 0)
            {
                HtmlImage templeImages = new HtmlImage();
                if (haveSub)
                {
                    if (isHaveNext)
                    {
                        templeImages.Src = EIMS3_BPublicFunction.GetUrl() + "/Admin/Images/" + (isOpen == 1 ? "line_open_3.gif" : "line_close_3.gif");//普通节点状态图片
                    }
                    else
                    {
                        if (isOpen == 1)
                        {
                            templeImages.Src = EIMS3_BPublicFunction.GetUrl() + "/Admin/Images/" + "line_open_5.gif";//普通节点状态图片

                        }
                        else
                        {
                            templeImages.Src = EIMS3_BPublicFunction.GetUrl() + "/Admin/Images/" + "line_close_5.gif";//普通节点状态图片
                        }
                    }
                }
                else
                {
                    if (isHaveNext)
                    {
                        templeImages.Src = EIMS3_BPublicFunction.GetUrl() + "/Admin/Images/" + "line_open_3.gif";//普通节点状态图片
                    }
                    else
                    {
                        templeImages.Src = EIMS3_BPublicFunction.GetUrl() + "/Admin/Images/" + "line_open_5.gif";//普通节点状态图片
                    }
                }
                templeImages.Attributes.Add("class", "LevelImage");
                templeImages.Attributes.Add("onclick", "DataList.ListExpendeSub(this)");
                BindLineIdentify(templeImages, row);
                templeImages.Style.Add("cursor", "pointer");

                baseImages.Controls.Add(templeImages);
            }
            else
            {
                // One image per character of __indentation: '1' draws a vertical line and any
                // other character a blank. Example: "10" gives line_v then line_space, then the
                // row's own image.
                for (int i = 0; i < indentation.Length; i++)//拼装父节点连接线
                {
                    HtmlImage theImage = new HtmlImage();
                    char st = indentation[i];
                    if (st.ToString() == "1")
                        theImage.Src = EIMS3_BPublicFunction.GetUrl() + "/Admin/Images/" + "line_v.gif";
                    else
                        theImage.Src = EIMS3_BPublicFunction.GetUrl() + "/Admin/Images/" + "line_space.gif";

                    theImage.Attributes.Add("class", "LevelImage");
                    baseImages.Controls.Add(theImage);
                }
                HtmlImage selfImage = new HtmlImage();
                BindLineIdentify(selfImage, row);
                selfImage.Style.Add("cursor", "pointer");
                // Only nodes with children get the expand click; all own images use _2 when isEnd
                // is 1, else _1. A leaf keeps the pointer cursor and BindId but has no onclick.
                if (haveSub)
                {
                    selfImage.Attributes.Add("onclick", "DataList.ListExpendeSub(this)");
                    if (isOpen == 1)//展开
                    {
                        selfImage.Src = EIMS3_BPublicFunction.GetUrl() + "/Admin/Images/" + (isEnd == 1 ? "line_open_2.gif" : "line_open_1.gif");
                    }
                    else
                    {
                        selfImage.Src = EIMS3_BPublicFunction.GetUrl() + "/Admin/Images/" + (isEnd == 1 ? "line_close_2.gif" : "line_close_1.gif");
                    }
                }
                else
                    selfImage.Src = EIMS3_BPublicFunction.GetUrl() + "/Admin/Images/" + (isEnd == 1 ? "line_open_2.gif" : "line_open_1.gif");

                selfImage.Attributes.Add("class", "LevelImage");
                baseImages.Controls.Add(selfImage);
            }
            #endregion
        }
        // The parent runs this handler before binding its children, so the literal added here is
        // bound in the same pass and gets its text from LiteralDataBinding.
        Literal labelContent = new Literal();
        labelContent.DataBinding += new EventHandler(this.LiteralDataBinding);
        labelField.Controls.Add(labelContent);
        labelField.Attributes.Add("class", "LevelLabel");
    }


    /// <summary>
    /// WebControl and HtmlControl share no Attributes base, hence two overloads with the same body.
    /// If the DataItem is not an IService or reading ID fails, an alert is shown and the error
    /// logged, and the control is left without BindId; this can happen once per control per row.
    /// </summary>
    private void BindLineIdentify(WebControl control, GridViewRow row)
    {
        try
        {
            control.Attributes.Add("BindId", ((IService)(row.DataItem)).ID.ToString());//隐藏域（传递__Id）
        }
        catch (Exception err)
        {
            PublicFunction.Alert("错误：可能原因绑定数据表不带‘Id’行标识参数");
            SitePublicFunction.SysError(err);
        }
    }
    /// <summary>
    /// Used for the HTML checkbox and the tree images; behaves exactly like the WebControl
    /// overload.
    /// </summary>
    private void BindLineIdentify(HtmlControl control, GridViewRow row)
    {
        try
        {
            control.Attributes.Add("BindId", ((IService)(row.DataItem)).ID.ToString());//隐藏域（传递__Id）
        }
        catch (Exception err)
        {
            PublicFunction.Alert("错误：可能原因绑定数据表不带‘Id’行标识参数");
            SitePublicFunction.SysError(err);
        }
    }
    #endregion
}
