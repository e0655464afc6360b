/*
 * Renders and saves a product's search attributes inside an edit form. On load, InitData finds the
 * product type, from the stored product or from typeId for a new one, and writes one drop-down per
 * search property key into screeningContent, preselecting values the product already has. After
 * the host form saves the record, AfterSave reads the hidden field's chosen pairs and reconciles
 * them with the product's stored search properties: it updates rows in place, then removes surplus
 * rows and adds new ones, all within one DBFactory. The other IUserControl members only hold
 * values or do nothing.
 */
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Log;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Data.SQLite;

public class Controls_EIMS_AttributeGoodsEdit : System.Web.UI.UserControl, IUserControl
{
    protected HtmlGenericControl screeningContent;
    protected HiddenField hiddAttribut;

    #region Web/Application 对象访问
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (global::System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    protected System.Web.HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }
    #endregion
    string[] _BindField;
    string[] _BindValue;
    DataTable _SaveData;
    protected void Page_Load(object sender, EventArgs e)
    {
        InitData();

    }

    protected void InitData()
    {
        // Missing or unparseable query values fall back to -1 for typeId and id; the early return
        // needs both to be missing, so either one is enough to render.
        int typeId = Shove._Convert.StrToInt(Request["typeId"], -1);
        int dataType = Shove._Convert.StrToInt(Request["dataType"], 1);
        long productId = Shove._Convert.StrToLong(Request["id"], -1);
        if (typeId == -1 && productId == -1)
        {
            return;
        }
        // A product id of -1, or one with no record, yields ID < 1 and is treated as a new product
        // whose type comes from typeId instead.
        Product product = Product.Create(productId);
        ProductType tag;
        if (product.ID < 1)
        {
            tag = ProductType.Create(typeId);
        }
        else
        {
            tag = product.Type;
        }
       
       
        StringBuilder html = new StringBuilder();
        List<ProductPropertyKey> propertyKeys = tag.SearchPropertys;
        // A new product has no stored values, so no option is marked selected and the browser
        // shows each list's first option.
        List<ProductSearchProperty> searchPropertys= 
                product.ID < 1 ? new List<ProductSearchProperty>():
                product.SearchPropertys;
        foreach (ProductPropertyKey pk in propertyKeys)
        {
            // The span's pId attribute holds the property key id, and each option's value holds a
            // child value id.
            html.Append("<li style='list-style-type:none; padding:0px; height:30px;'><span pId='" + pk.ID + "'>" + pk.Name + "：</span>");
            html.Append("<select style='width:100px;'>");
            List<ProductPropertyKey> propertyValues = pk.Childrens;
            if (propertyValues != null)
            {
                foreach (ProductPropertyKey pv in propertyValues)
                {
                    bool enable = false;
                    // An option is preselected when any stored search property of the product has
                    // the same PropertyValueId.
                    foreach (ProductSearchProperty item in searchPropertys)
                    {
                        if (pv.ID == item.PropertyValueId)
                        {
                            enable = true;
                            break;
                        }
                    }
                    if (enable)
                    {
                        html.Append("<option selected='selected' value='" + pv.ID + "'>" + pv.Name + "</option>");
                    }
                    else
                    {
                        html.Append("<option value='" + pv.ID + "'>" + pv.Name + "</option>");
                    }
                }
            }
            html.Append("</select>");
            html.Append("</li>");
        }
        if (html != null)
        {
            this.screeningContent.InnerHtml = html.ToString();
        }
    }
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
        set
        {
        }
    }
    private bool _Enabled = true;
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
    private int _ControlIndex = 1;
    public int ControlIndex
    {
        get
        {
            return _ControlIndex;
        }
        set
        {
            _ControlIndex = value;
        }
    }
    public int MaxLength { set { } get { return -1; } }
    public string SaveFolder { set { } get { return string.Empty; } }
    /// <summary>
    /// Save only reports success; the attribute rows are written in AfterSave, which uses lineId as
    /// the product id.
    /// </summary>
    public bool Save()
    {
        return true;
    }
    public bool AfterSave(int nId, int dataType, SolteVex.Site.Business.SitePublicEnum.TableType type, long lineId, out string erMsg)
    {
        erMsg = string.Empty;
        string attr = string.Empty;
        attr = this.hiddAttribut.Value;
        // An empty hidden field, or a product type with no search property ids, counts as nothing
        // to save and succeeds.
        if (string.IsNullOrEmpty(attr))
        {
            return true;
        }
        Product product = Product.Create(lineId);
        if (string.IsNullOrEmpty(product.Type.SearchPropertyIDS))
        {
            return true;
        }
         // attr holds 'propertyId,valueId' pairs split on '|', e.g. '3,12|5,20' gives two entries;
         // empty segments are dropped.
         string[] attrs = attr.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

         // Every failure path below calls CloseFactory(true) before returning false; only the
         // success path reaches CloseFactory(false).
         DBFactory dbFactory = DBFactory.Create(true);
         try
         {
             ProductSearchProperty search = null;
             List<ProductSearchProperty> searchPropertys = product.SearchPropertys;
             int index = 0;
             // ids snapshots the stored row ids so the rows left over after the update pass can be
             // found for removal.
             long[] ids = new long[product.SearchPropertys.Count];
             foreach (ProductSearchProperty item in searchPropertys)
             {
                 ids[index++] = item.ID;
             }
             index = 0;
             // Stored rows are reused in order, row n taking attrs[n], and the loop stops once
             // attrs runs out; with 3 stored rows and 2 entries, rows 0 and 1 are updated and
             // index ends at 2.
             foreach (ProductSearchProperty item in searchPropertys)
             {
                 string[] values = attrs[index].Split(new char[]{','});
                 // In this pass an entry without a comma aborts the whole save, whereas the add
                 // pass below silently skips such entries.
                 if (values.Length < 2)
                 {
                     dbFactory.CloseFactory(true);
                     erMsg = "商品属性参数格式错误";
                     return false;
                 }
                 // Parts that don't parse as numbers are stored as -1.
                 item.PropertyId = Shove._Convert.StrToLong(values[0].ToString(), -1);
                 item.PropertyValueId = Shove._Convert.StrToLong(values[1].ToString(), -1);
                 if (!item.Update(out erMsg))
                 {
                     dbFactory.CloseFactory(true);
                     return false;
                 }
                 ids[index++] = 0;
                 if (index >= attrs.Length)
                 {
                     break;
                 }
             }
             // Stored rows from position index onward got no entry and are removed; in the 3-rows,
             // 2-entries example only the third row goes.
             for (int i = index; i < ids.Length; i++)
             {
                 search = searchPropertys.Find(item => item.ID == ids[i]);
                 if (search != null && !search.Remove(out erMsg))
                 {
                     dbFactory.CloseFactory(true);
                     return false;
                 }
             }
             // Entries beyond the stored row count become new rows under the product's MasterId;
             // with 1 stored row and 3 entries, attrs[1] and attrs[2] are added.
             for (int i = index; i < attrs.Length; i++)
             {
                 if (!string.IsNullOrEmpty(attrs[i]))
                 {
                     var values = attrs[i].Split(new char[]{','});
                     if (values.Length >= 2)
                     {
                         search = ProductSearchProperty.Create();
                         search.ProductId = product.MasterId;
                         search.PropertyId = Shove._Convert.StrToLong(values[0].ToString(), -1);
                         search.PropertyValueId = Shove._Convert.StrToLong(values[1].ToString(), -1);
                         if (!search.Add(out erMsg))
                         {
                             dbFactory.CloseFactory(true);
                             return false;
                         }
                     }
                 }
             }
         }
         catch (Exception ex)
         {
             // Any exception closes the factory like the other failures, is logged, and its
             // message is returned in erMsg.
             dbFactory.CloseFactory(true);
             erMsg = "保存商品属性失败," + ex.Message;
             RuntimeLog.Write.Error("保存商品属性失败", ex);
             return false;
         }
         dbFactory.CloseFactory(false);
         return true;
    }
}
