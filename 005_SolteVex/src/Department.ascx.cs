/*
 * Renders a cascading set of drop-down lists for picking a department. There is a root list of
 * top-level department types. When a department id is already bound, it adds one list per level of
 * that department type's ancestry and a last list of the departments sharing that type. The bound
 * id travels through the hidden field hdDepartment, which BindValue reads once and caches.
 * BindData runs on every load and rebuilds the dynamic lists into areaList. The root list's
 * onchange calls Department.GetSubType with areaList's client id, and the IUserControl save hooks
 * do nothing but report success.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Shove;
using SolteVex.Site.Service;

public partial class Admin_Controls_EIMS_Department : System.Web.UI.UserControl, IUserControl
{
    private string[] _BindField = new string[] { string.Empty };

    /// <summary>
    /// Cache for BindValue; it stays null until the getter first reads the hidden field.
    /// </summary>
    private string[] _BindValue;

    private bool _Enabled = true;

    private int _ControlIndex = 1;

    private int _MaxLength = 1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so the dynamic lists in areaList are
        // recreated each time.
        BindData();
    }

    private void BindData()
    {
        string strKey = string.Empty;
        // Default chain when nothing is bound. The root list then tries to select "-1", which
        // matches no type, and the empty catch at the end leaves it unselected.
        string[] ids = new string[] { "-1" };

        if (!string.IsNullOrEmpty(this.BindValue[0]))
        {
            // A non-numeric bound value is turned into -1 before the lookup.
            SolteVex.Site.Service.Department department = SolteVex.Site.Service.Department.Create(_Convert.StrToInt(this.BindValue[0], -1));

            int index = 0;
            if (department != null)
            {
                // Gives the type chain root first, ending with the department's own type; for
                // example, type 7 under 3 under root 1 gives [1,3,7].
                ids = this.GetParentIds(department.TypeId, department.TypeId.ToString()).Split(new char[] { ','}, StringSplitOptions.RemoveEmptyEntries);
                // Each pass lists the children of ids[index] and selects the next id in the chain.
                // For [1,3,7] it shows the children of 1 selecting 3, then the children of 3
                // selecting 7. The loop stops early at a type with no children.
                for (; index < ids.Length - 1; index++)
                {
                    List<SolteVex.Site.Service.DepartmentType> list = SolteVex.Site.Service.DepartmentType.Create(_Convert.StrToLong(ids[index], -1)).Childrens;
                    if (list == null || list.Count == 0)
                    {
                        break;
                    }
                    DropDownList ddSub = new DropDownList();
                    ddSub.DataSource = list;

                    ddSub.DataTextField = "Name";
                    ddSub.DataValueField = "Id";
                    ddSub.DataBind();
                    ddSub.Attributes.Add("index", index.ToString());

                    // The empty catch ignores a chain id that is not among the list's values.
                    try
                    {
                        ddSub.SelectedValue = ids[index + 1];
                    }
                    catch
                    {

                    }
                    areaList.Controls.Add(ddSub);

                }


                // Lists every department with the same type id. Its index attribute continues from
                // where the loop stopped, so 2 for [1,3,7] without a break.
                List<SolteVex.Site.Service.Department> departments = DepartmentCollection.Create().ChildrensByObject("TypeId=" + department.TypeId, string.Empty, 0, 0, ref strKey);
                DropDownList ddSubDepartment = new DropDownList();
                ddSubDepartment.DataSource = departments;

                ddSubDepartment.DataTextField = "Name";
                ddSubDepartment.DataValueField = "Id";
                ddSubDepartment.DataBind();
                ddSubDepartment.Attributes.Add("index", index.ToString());

                try
                {
                    ddSubDepartment.SelectedValue = department.ID.ToString();
                }
                catch
                {

                }
                areaList.Controls.Add(ddSubDepartment);
            }
        }
        // The root types are bound after the chain is worked out, so ids[0] (the root type, or
        // "-1") can be selected in them.
        this.area.DataSource = DepartmentTypeCollection.Create().ChildrensByObject("ParentId=-1", string.Empty, 0, 0,out strKey);
        this.area.DataTextField = "Name";
        this.area.DataValueField = "Id";
        this.area.DataBind();
        // The placeholder has no explicit value, so its value is its own text.
        this.area.Items.Insert(0, new ListItem("请选择"));
        this.area.Attributes.Add("onchange", "Department.GetSubType(this,'" + this.areaList.ClientID + "')");
        try
        {
            this.area.SelectedValue = ids[0];
        }
        catch
        { }

    }

    /// <summary>
    /// Prepends each ancestor id to ids and recurses until a type is missing or has a ParentId
    /// below 1. The caller's seed stays at the end, so the result runs from the root down to the
    /// start type.
    /// </summary>
    private string GetParentIds(long id, string ids)
    {
        DepartmentType type = DepartmentType.Create(id);
        if (type == null)
        {
            return ids;
        }
        if (type.ParentId < 1)
        {
            return ids;
        }
        if (string.IsNullOrEmpty(ids))
        {
            ids = type.ParentId.ToString();
        }
        else
        {
            ids = type.ParentId + "," + ids;
        }
        return GetParentIds(type.ParentId, ids);
    }

    #region IUserControl 成员

    public string[] BindField
    {
        get
        {
            //获得当前阵型参数的一组字段名
            return _BindField;
        }
        set
        {
            //设置当前阵型参数的一组字段名
            _BindField = value;
        }
    }

    public string[] BindValue
    {
        get
        {
            //获得当前阵型参数的一组字段值
            if (_BindValue != null) return _BindValue;
            // Read once from the hidden field and cached; the setter below writes the hidden field
            // but leaves this cache as it is.
            _BindValue = new string[] { this.hdDepartment.Value };
            return _BindValue;
        }
        set
        {
            //设置当前阵型参数的一组字段名值
            this.hdDepartment.Value = value[0];
        }
    }

    public string InitValue
    {
        set
        {
            //用于初始化的特定参数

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

    /// <summary>
    /// Saves nothing itself, and AfterSave likewise returns true with an empty message.
    /// </summary>
    public bool Save()
    {
        return true;
    }

    public bool AfterSave(int nId, int dataType, SolteVex.Site.Business.SitePublicEnum.TableType type, long lineId, out string erMsg)
    {
        erMsg = string.Empty;
        return true;
    }

    #endregion IUserControl 成员

    protected DropDownList area;
    protected HtmlGenericControl areaList;
    protected HiddenField hdDepartment;
}
