/*
 * Builds a cascading type picker. A first list, fristType, holds root types, and typeList below it
 * gets one drop-down per level from the root down to the bound type, plus a list of that type's
 * children. The bound type id lives in the hidden field hdTypeValue, which BindValue reads and
 * writes directly, and a positive TypeId query value overrides it. Binding happens only on the
 * first request, with the query values nId, option and dataType choosing the navigate, the data
 * source and mobile filtering. An option equal to the UserExtend model switches to a tree of user
 * groups limited to those the current admin may see. InitValue reads display settings from an XML
 * fragment, and typeList carries them as attributes for client script.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Shove;

using System.Xml;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Service;

using DataHelper;

/// <summary>
/// 类型控件
/// </summary>
public partial class Admin_Controls_EIMS_Type : System.Web.UI.UserControl, IUserControl
{
    #region controlParam


    /// <summary>
    /// Only one field name is kept; BindField wraps it into and unwraps it from a one-element
    /// array.
    /// </summary>
    private string _BindField = string.Empty;


    private bool _Enabled = true;

    private bool _IsShowButton;

    private int _ControlIndex;

    /// <summary>
    /// Overwritten whenever InitValue receives a non-empty value.
    /// </summary>
    private int _SaveType = 1;

    private int _MaxLength = 50;


    private bool _RefreshPage;
    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding runs only on the first request, so the dynamic lists added to typeList are not
        // rebuilt on postback.
        if (!IsPostBack)
            BindData();
    }

    #region IUserControl 成员

    public string[] BindField
    {
        get
        {
            //获得当前阵型参数的一组字段名
            return new string[] { _BindField };
        }
        // Needs an array with at least one element; only the first element is kept.
        set
        {
            //设置当前阵型参数的一组字段名
            _BindField = value[0];
        }
    }

    public string[] BindValue
    {
        get
        {
            //获得当前阵型参数的一组字段值
            return new string[] { this.hdTypeValue.Value };
        }
        set
        {
            //设置当前阵型参数的一组字段名值
            this.hdTypeValue.Value = value[0];
        }
    }

    public string InitValue
    {
        set
        {
            //用于初始化的特定参数

            if (string.IsNullOrEmpty(value))
                return;
            // A non-empty value must contain '|', and the second '|'-separated segment is taken as
            // the XML. For example, "x|<Config><SaveType>2</SaveType></Config>" sets SaveType to
            // 2.
            string strValue = value.Split('|')[1];


            IsShowButton = _Convert.StrToBool(GetReleSetting(strValue, "IsShowButton"), false);

            SaveType = _Convert.StrToInt(GetReleSetting(strValue, "SaveType"), -1);

            RefreshPage = _Convert.StrToBool(GetReleSetting(strValue, "RefreshPage"), false);
        }
    }

    public bool Enabled
    {
        get
        {
            //获得参数是否可写
            return _Enabled;
        }
        set
        {
            //设置参数是否可写
            _Enabled = value;
        }
    }

    public int ControlIndex
    {
        get
        {
            //获得阵型控件所处的位置
            return _ControlIndex;
        }
        set
        {
            //设置阵型控件所处的位置
            _ControlIndex = value;
        }
    }

    public int MaxLength
    {
        get
        {
            //获得阵型控件可选取的最大条数
            return _MaxLength;
        }
        set
        {
            //设置阵型控件可选取的最大条数
            _MaxLength = value;
        }
    }

    public string SaveFolder
    {
        get
        {
            //返回文件保存目录
            return string.Empty;
        }
        set
        {
            //接收文件保存目录
        }
    }

    public bool Save()
    {
        // Clears the hidden field of selected ids before reporting success.
        hdSelectIds.Value = string.Empty;

        return true;
    }

    public bool AfterSave(int nId, int dataType, SolteVex.Site.Business.SitePublicEnum.TableType type,
      long lineId, out string erMsg)
    {
        erMsg = string.Empty;

        return true;
    }

    #endregion IUserControl 成员

    /// <summary>
    /// 绑定"按钮"
    /// </summary>
    public bool IsShowButton
    {
        get
        {
            // A missing dataType counts as PC data (the edit mode). For mobile data (the view
            // mode) the button is never shown, whatever was set.
            if (_Convert.StrToInt(Request["dataType"], (int)SitePublicEnum.DeviceDataType.PC数据) == (int)SitePublicEnum.DeviceDataType.手机数据)
                return false;
            return _IsShowButton;
        }
        set
        {
            _IsShowButton = value;
        }
    }

    /// <summary>
    /// Written into typeList's SaveType attribute when binding.
    /// </summary>
    public int SaveType
    {
        get
        {
            return _SaveType;
        }
        set
        {
            _SaveType = value;
        }
    }

    /// <summary>
    /// Save后,刷新当前页面
    /// </summary>
    public bool RefreshPage
    {
        get
        {
            // Same mobile-data rule as IsShowButton.
            if (_Convert.StrToInt(Request["dataType"], (int)SitePublicEnum.DeviceDataType.PC数据) == (int)SitePublicEnum.DeviceDataType.手机数据)
                return false;
            return _RefreshPage;
        }
        set
        {
            _RefreshPage = value;
        }
    }

    private void BindData()
    {
        // Goes through the getter, so on mobile data the button is always hidden.
        if (!IsShowButton)
            typeButton.Visible = false;
        // Hands client script the client id of the hidden field to fill and the save settings;
        // RefreshPage is written as "True" or "False".
        this.typeList.Attributes.Add("HdContainer", this.hdTypeValue.ClientID);
        this.typeList.Attributes.Add("SaveType", this.SaveType.ToString());
        this.typeList.Attributes.Add("RefreshPage", this.RefreshPage.ToString());

        // A missing option counts as 17; otherwise option is parsed with -1 as the fallback. A
        // missing nId also becomes -1.
        int nId = _Convert.StrToInt(Request["nId"], -1), option = Request["option"] == null ? 17 : _Convert.StrToInt(Request["option"], -1),
           dataType = _Convert.StrToInt(Request["dataType"], (int)SitePublicEnum.DeviceDataType.PC数据);

        if (option == (int)SitePublicEnum.Model.UserExtend)
        {
            BindUserType();
            return;
        }



        // A positive TypeId in the query replaces the value held in the hidden field.
        long typeId = _Convert.StrToLong(Request["TypeId"], -1);
        if (typeId > 0)
            BindValue = new string[] { typeId.ToString() };


        string strSqlKey = string.Empty;
        SolteVex.Site.Business.Navigate.Public.Navigate nav = SolteVex.Site.Business.Navigate.Public.Navigate.Create(nId);
        strSqlKey = "NavigateId=" + nId + " and ParentId=-1";
        // For mobile data, root types with IsEnbaledUrl set are left out.
        if (dataType == (int)SitePublicEnum.DeviceDataType.手机数据)
            strSqlKey += " and not IsEnbaledUrl";

        List<SolteVex.Site.Business.Navigate.Base.IDataType> lists = nav.TypeCollection.ChildrensByObject(strSqlKey, string.Empty, 0, 0);

        lists.ForEach(item =>
        {
            fristType.Items.Add(new ListItem(item.GetPropertyToString("Name"), item.GetPropertyToString("Id")));
        });

        // Runs before the placeholder is inserted, so item i still lines up with lists[i]; the
        // IsMobile attribute is "1" or "0".
        for (int i = 0; i < fristType.Items.Count; i++)
        {
            fristType.Items[i].Attributes.Add("IsMobile", lists[i].IsMobile ? "1" : "0");
        }

        fristType.Items.Insert(0, new ListItem("请选择", "-1"));

        fristType.Enabled = Enabled;

        SolteVex.Site.Business.Navigate.Base.IDataType curreDataType = nav.CreateType(_Convert.StrToLong(BindValue[0], -1));

        // An unknown or missing type leaves only the root list, which selects the bound value if
        // it is among its values.
        if (curreDataType == null || curreDataType.ID < 1)
        {
            try
            {

                fristType.SelectedValue = BindValue[0];
            }
            catch
            {
            }
            return;
        }

        // As the code reads it, ParentIDList runs from the nearest parent to the root, so
        // ids[Length - 1] is the root.
        string[] ids = curreDataType.ParentIDList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        int selectParentIdLength = ids.Length;

        // An empty list means the bound type is itself a root, so the root list selects it
        // directly.
        if (selectParentIdLength == 0)
        {
            try
            {

                fristType.SelectedValue = BindValue[0];
            }
            catch
            {
            }
        }
        else
        {
            try
            {
                fristType.SelectedValue = ids[ids.Length - 1];
            }
            catch
            {
            }

            // Walks from the root down. Each list shows the children of ids[i] and selects the
            // next step toward the bound type, or the bound type itself when i is 0. For type 9
            // with ParentIDList "4,1", the root list selects 1, the children of 1 select 4 (index
            // 1), and the children of 4 select 9 (index 2).
            for (int i = ids.Length - 1; i >= 0; i--)
            {
                DropDownList ddSub = new DropDownList();
                nav.CreateType(_Convert.StrToLong(ids[i], -1)).Childrens.ForEach(item =>
                {
                    ddSub.Items.Add(new ListItem(item.GetPropertyToString("Name"), item.GetPropertyToString("Id")));
                });

                ddSub.Items.Insert(0, new ListItem("请选择", "-1"));


                if (i == 0)
                {
                    ddSub.SelectedValue = BindValue[0];
                }
                else
                {
                    ddSub.SelectedValue = ids[i - 1];
                }

                ddSub.Attributes.Add("onchange", "TypeList.TypeChange(this)");
                ddSub.Attributes.Add("index", (selectParentIdLength - i).ToString());

                ddSub.Attributes.Add("class", "typeList");
                ddSub.Enabled = Enabled;
                typeList.Controls.Add(ddSub);
            }
        }

        // A last list of the bound type's children lets the user go one level deeper. Its index is
        // one past the deepest ancestor list: 3 in the example above, or 1 for a root type.
        List<SolteVex.Site.Business.Navigate.Base.IDataType> childrenList = curreDataType.Childrens;


        if (childrenList != null && childrenList.Count > 0)
        {
            DropDownList ddSub = new DropDownList();
            childrenList.ForEach(item =>
            {
                ddSub.Items.Add(new ListItem(item.GetPropertyToString("Name"), item.GetPropertyToString("Id")));
            });
            ddSub.Items.Insert(0, new ListItem("请选择", "-1"));
            ddSub.Attributes.Add("index", (selectParentIdLength + 1).ToString());
            ddSub.Attributes.Add("onchange", "TypeList.TypeChange(this)");
            ddSub.Attributes.Add("class", "typeList");
            typeList.Controls.Add(ddSub);
        }
    }

    /// <summary>
    /// Fills fristType with root user groups: all of them for the owner, otherwise those bound to
    /// the current admin's id or to none. It then rebuilds the chain to the bound group through
    /// SubUserType, which also adds the list that selects the bound group itself, and finally adds
    /// a list of its visible children.
    /// </summary>
    private void BindUserType()
    {

        string strSqlKey = string.Empty;
        List<SolteVex.Site.Service.UserGroup> lists = null;
        AdminUser loginUser = AdminUser.Current();
        if (loginUser.IsOwer)
        {
            lists = SolteVex.Site.Service.UserGroupCollection.Create().ChildrensByObject("ParentId=-1", string.Empty, 0, 0, out strSqlKey);
        }
        else
        {
            lists = SolteVex.Site.Service.UserGroupCollection.Create().ChildrensByObject("ParentId=-1 and (BackUGroupId=" + loginUser.ID + " or BackUGroupId is null)", string.Empty, 0, 0, out strSqlKey);
        }
        fristType.DataSource = lists;

        fristType.DataTextField = "Name";
        fristType.DataValueField = "Id";
        fristType.DataBind();

        fristType.Items.Insert(0, new ListItem("请选择", "-1"));

        fristType.Enabled = Enabled;

        // With nothing bound, only the root list is shown.
        if (string.IsNullOrEmpty(BindValue[0]))
            return;
        long typeId = _Convert.StrToLong(BindValue[0], -1);

        // SubUserType returns the id at the top of the bound group's chain, and the root list
        // selects it.
        fristType.SelectedValue = SubUserType(typeId, 0);

        // The owner is offered every child, other users the children bound to them or to no one, as
        // GetSubType offers them.
        List<SolteVex.Site.Service.UserGroup> children = SolteVex.Site.Service.UserGroup.Create(typeId).Childrens.FindAll(item =>
        {
            return loginUser.IsOwer || item.BackUGroupId < 1 || item.BackUGroupId == loginUser.ID;
        });

        if (children != null && children.Count > 0)
        {
            DropDownList ddSub = new DropDownList();
            ddSub.DataSource = children;
            ddSub.DataTextField = "Name";
            ddSub.DataValueField = "Id";
            ddSub.DataBind();
            ddSub.Items.Insert(0, new ListItem("请选择", "-1"));
            // The children list always gets index 1, whatever the depth of the bound group.
            ddSub.Attributes.Add("index", "1");
            ddSub.Attributes.Add("onchange", "TypeList.TypeChange(this)");
            ddSub.Attributes.Add("class", "typeList");
            typeList.Controls.Add(ddSub);
        }

    }

    /// <summary>
    /// Walks from id toward the root. Each step inserts a list of the parent's children that the
    /// user is offered, with id selected, then recurses on the parent. Each insert goes in front
    /// of the last, so lists end up root side first: 9 under 4 under root 1 adds the list selecting
    /// 4 before the one selecting 9 and returns "1".
    /// </summary>
    private string SubUserType(long id, int level)
    {
        // Caps the walk at six steps, and the id reached at that point is returned as the top of
        // the chain.
        if (level > 5)
            return id.ToString();

        SolteVex.Site.Service.UserGroup current = SolteVex.Site.Service.UserGroup.Create(id);
        // An id with no matching group ends the walk and is returned as it is.
        if (current.ID < 1)
            return id.ToString();

        // A root group needs no list of its own, because fristType selects it.
        if (current.ParentId < 1)
            return id.ToString();

        AdminUser loginUser = AdminUser.Current();
        List<SolteVex.Site.Service.UserGroup> childrens = current.Parent.Childrens.FindAll(item =>
        {
            return loginUser.IsOwer || item.BackUGroupId < 1 || item.BackUGroupId == loginUser.ID;
        });

        DropDownList ddSub = new DropDownList();
        ddSub.DataSource = childrens;
        ddSub.DataTextField = "Name";
        ddSub.DataValueField = "Id";
        ddSub.DataBind();
        ddSub.Items.Insert(0, new ListItem("请选择", "-1"));
        ddSub.SelectedValue = id.ToString();
        typeList.Controls.AddAt(2, ddSub);

        return SubUserType(current.Parent.ID, level + 1);
    }

    #region other method

    /// <summary>
    /// Returns the text of the first settingName element under a root Config element in releValue.
    /// A missing element or the text "null" gives an empty string. XML that cannot be parsed is
    /// logged through SysError and also gives an empty string.
    /// </summary>
    protected string GetReleSetting(string releValue, string settingName)
    {

        XmlDocument dom = new XmlDocument();
        // With no resolver, loading does not fetch external DTDs or entities.
        dom.XmlResolver = null;
        try
        {
            dom.LoadXml(releValue);
            XmlNodeList xNodelist = dom.SelectNodes("Config/" + settingName);
            if (xNodelist.Count == 0 || xNodelist[0].InnerText == "null")
            {
                return "";
            }
            else
            {
                return xNodelist[0].InnerText;
            }
        }
        catch (Exception ex)
        {
            SitePublicFunction.SysError(ex);
            return string.Empty;
        }
        finally
        {
            dom = null;
        }
    }

    #endregion

    protected DropDownList fristType;
    protected HtmlGenericControl typeList;
    protected HtmlGenericControl typeButton;
    protected HiddenField hdTypeValue;
    protected HiddenField hdSelectIds;
    protected HtmlGenericControl typeDiv;
}
